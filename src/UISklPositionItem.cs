/*
 * Shows one skill row in the slot setup list: level, name, icon and the shortcut position the
 * skill occupies. The icon is named "tips_<id>" and the select button "select_<id>" so the parent
 * panel's name-based click handler can parse them. While enabled, the row listens for slot updates
 * to refresh its position label and for selection changes to show or hide its select button.
 */
using UnityEngine;

public class UISklPositionItem : MonoBehaviour
{
    public UILabel lblLv;
    public UILabel sklName;
    public UILabel lblPosition;
    public UISprite sklIcon;
    public GameObject selectBtn;

    private int _sklId;
    private bool _canShowSelectBtn;
    private int _index = -1;//技能对应快捷面板的哪一个位置

    void OnShowSelectBtn(bool show)
    {
        // The button appears only when a slot is selected and this row was filled with selection
        // allowed.
        if(show && _canShowSelectBtn)
            selectBtn.SetActive(true);
        else
            selectBtn.SetActive(false);
    }
    public void UpdateShow(int sklId, bool showSelectBtn, bool inUsing = false, int param = -1)
    {
        _sklId = sklId;
        var skill = FightSkillManager.instance.GetSkill(sklId, 1);

        int level = Player.me.GetNpc().skillList.GetSkillLevel(sklId);

        if (level > 0)
        {
            // The bracketed hex codes are NGUI colour markup: a green level number followed by the
            // level word.
            lblLv.text = string.Format("[009500]{0}[-][3B437A]{1}[-]", level, StringsMgr.GetString("G_STR_LEVEL"));
        }
        else
        {
            // Level 0 or below shows fixed red text instead of a level.
            lblLv.text = "[ff0000]未生效[-]";
        }
        sklName.text = skill.GetFightSkillName();
        DynamicAtlasMgr.Instance.SetUISprite(sklIcon, skill.GetSkillIcon());
        sklIcon.name = string.Format("tips_{0}", sklId);
        if (showSelectBtn)
            selectBtn.name = string.Format("select_{0}", sklId);
        _canShowSelectBtn = showSelectBtn;
        if (inUsing)
            lblPosition.text = GetPositionDesc(param);
        else
            lblPosition.text = "";
        gameObject.SetActive(true);
    }

    private string GetPositionDesc(int index)
    {
        // Slots 1 to 10 map to a row and column in rows of five. For example, 7 becomes 6, giving
        // row 2 and column 2. Anything outside 1 to 10 gives an empty string.
        if (index > 0 && index <= 10)
        {
            index--;
            int row = index / 5 + 1;
            int column = index % 5 + 1;
            return string.Format(StringsMgr.GetString("UISKILLPOSITION"), row, column);
        }
        return "";
    }

    void OnEnable()
    {
        // Subscriptions last only while the row is enabled, so inactive pooled rows receive no
        // broadcasts.
        Messenger<int, int>.AddListener("Key_UpdatePlayerUseSkill", OnUpdateUseSkill);    
        Messenger<bool>.AddListener("Key_OnSelectSklPos", OnShowSelectBtn);
    }

    private void OnUpdateUseSkill(int arg0, int arg1)
    {
        // arg0 is the slot and arg1 is the skill id. A slot holding this skill shows its position.
        // If the slot this row last showed now holds another skill, the label is cleared.
        if (arg1 == _sklId)
        {
            lblPosition.text = GetPositionDesc(arg0);
            _index = arg0;
        }
        else
        {
            if (_index == arg0)
            {
                lblPosition.text = "";
                _index = -1;
            }
        }
    }

    void OnDisable()
    {
        Messenger<int, int>.RemoveListener("Key_UpdatePlayerUseSkill", OnUpdateUseSkill);
        Messenger<bool>.RemoveListener("Key_OnSelectSklPos", OnShowSelectBtn);
    }
}
