/*
 * Fills a skill tooltip (icon, name with level, static and level-specific descriptions) for a
 * skill id and opens it; Close hides it again.
 */
using UnityEngine;

public class UISklTips : MonoBehaviour
{
    public GameObject root;
    public UISprite sklIcon;
    public UILabel sklName;
    public UILabel sklDesc;
    public UILabel sklMagicDesc;
    public UIScrollView descScroll;

    public void Show(int sklId)
    {
        FightSkill sk = FightSkillManager.instance.GetSkill(sklId, 1);
        DynamicAtlasMgr.Instance.SetUISprite(sklIcon, sk.GetSkillIcon());
        int lv = Player.me.GetNpc().skillList.GetSkillLevel(sklId);
        // Clamped so a level of 0 or less is shown and described as level 1.
        lv = Mathf.Max(lv, 1);
        sklName.text = string.Format("[572508]{0}[-] [ac0909]{1}[-] [572508]{2}[-] ", sk.GetFightSkillName(), lv, StringsMgr.GetString("G_STR_LEVEL"));
        sklDesc.text = sk.GetStaticDes();
        sklMagicDesc.text = UIHelper.GetSklDescWithChild(sklId, lv);
        root.SetActive(true);
        // The scroll view is reset once the new text is in place, so it starts from its starting
        // position for each skill.
        descScroll.ResetPosition();
    }

    public void Close()
    {
        root.SetActive(false);
    }
}
