/*
 * Runs the skill-slot setup panel. Awake sorts the player's learned skills into four lists: route
 * skills and other skills, each split into active and passive. It leaves out normal skills, skills
 * below level 1 and ids excluded by a Lua-supplied list. Tab toggles fill two grids with pooled
 * item rows. Page buttons pick which five shortcut slots the sklIcons row shows. Clicks are routed
 * by GameObject name prefixes set by the rows. Picking a slot and then a skill writes to
 * FightSkillShortCut. Messenger broadcasts keep each row's position label and select button in
 * sync.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISkillPosition : MonoBehaviour
{
    public UIMainGeneralItem[] sklIcons;
    public UISprite tabSp;
    public UISklPositionItem temp;
    public UIGrid itemGrid1;
    public UIGrid itemGrid2;
    
    private List<int> _mPlayerActiveSklList = new List<int>();
    private List<int> _mActiveSklList = new List<int>();
    private List<int> _mPlayerPassiveSklList = new List<int>();
    private List<int> _mPassiveSklList = new List<int>();
    /// <summary>
    /// The pool is built from the temp template under itemGrid1 with 8 passed as its size argument.
    /// InitSkillItems reparents each row to whichever grid it fills.
    /// </summary>
    private ItemObjectPool<UISklPositionItem> _mPool;
    private int _btnPageIndex = 0;           // 标签 
    /// <summary>
    /// This is a 1-based slot position on the current page, or -1 for none. sklIcons is indexed
    /// with this value minus one.
    /// </summary>
    private int _currentSelectIndex = -1;    // 当前选中位置
    /// <summary>
    /// A global slot is the position plus page times five. For example, position 3 on page 1 gives
    /// slot 8.
    /// </summary>
    private int _pageSklNum = 5;            // 每一页选技能数
    private List<int> _mLimitSkillIds = new List<int>();  // 不可显示的技能列表

    void Awake()
    {
        CacheSkillId();
        if (null == _mPool)
        {
            _mPool = new ItemObjectPool<UISklPositionItem>(temp.gameObject, itemGrid1.transform, 8);
        }
    }

    void OnEnable()
    {
        // Every enable returns the panel to page 0 with no slot selected.
        UpdateUseSkl(0);
        Messenger.AddListener("Key_UpdatePlayerSkillSetting", RefreshSkillSetting);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("Key_UpdatePlayerSkillSetting", RefreshSkillSetting);
    }

    private void RefreshSkillSetting()
    {
        UpdateUseSkl(_btnPageIndex);
    }

    public void OnClickEvent(GameObject arg0)
    {
        // Names look like "ps_3". The part before the underscore picks the action and the part
        // after is parsed as the number, so a name without a numeric second part makes int.Parse
        // throw.
        var val = arg0.name.Split('_');
        switch (val[0])
        {
            case "ps":
                OnClickPlayerSkl(int.Parse(val[1]));
                break;
            case "select":
                UpdatePlayerSkl(int.Parse(val[1]), arg0);
                break;
            case "tips":
                UIManager.Instance.ShowSkillTips(int.Parse(val[1]));
                break;
        }
    }
    //切换页签事件
    public void OnToggleValueChange(UIToggle toggle)
    {
        if (toggle.value)
        {
            var str = toggle.name.Split('_');
            // Toggle names look like "skl_1" or "btn_0". For "skl", index 1 shows the active
            // lists. Any other index shows the passive lists with their select buttons disabled.
            byte index = byte.Parse(str[1]);
            switch (str[0])
            {
                case "skl":
                    // All pooled rows are returned first so rows from the previous tab do not stay
                    // in the grids.
                    _mPool.ReleaseAll();
                    if (1 == index)
                    {
                        InitSkillItems(_mPlayerActiveSklList, itemGrid1);
                        InitSkillItems(_mActiveSklList, itemGrid2);
                    }
                    else
                    {
                        InitSkillItems(_mPlayerPassiveSklList, itemGrid1, false);
                        InitSkillItems(_mPassiveSklList, itemGrid2, false);
                    }
                    // Passing the current index back deselects any selected slot. With none
                    // selected it only broadcasts false, which hides the select buttons.
                    OnClickPlayerSkl(_currentSelectIndex);
                    // The new rows start with empty position labels, so the slot assignments are
                    // broadcast again to fill them.
                    NotifyUseSkl();
                    break;
                case "btn":
                    UpdateUseSkl(index);
                    OnClickPlayerSkl(_currentSelectIndex);
                    break;
            }
        }
    }
    //选中技能
    private void OnClickPlayerSkl(int index)
    {
        // Clicking a different position moves the highlight to it, and clicking the selected
        // position again clears it. The broadcast tells every row whether its select button may
        // show.
        if (_currentSelectIndex != index)
        {
            if (_currentSelectIndex != -1)
            {
                sklIcons[_currentSelectIndex - 1].mExtObj.SetActive(false);
            }
            _currentSelectIndex = index;
            sklIcons[_currentSelectIndex - 1].mExtObj.SetActive(true);
        }
        else if (_currentSelectIndex >= 1)
        {
            sklIcons[_currentSelectIndex - 1].mExtObj.SetActive(false);
            _currentSelectIndex = -1;
        }
        Messenger<bool>.Broadcast("Key_OnSelectSklPos", _currentSelectIndex != -1);
    }
    //更新技能
    private void UpdatePlayerSkl(int sklId, GameObject arg)
    {
        if (_currentSelectIndex != -1)
        {
            // For example, selected position 2 on page 1 writes the skill into slot 2 + 1 * 5 = 7.
            int slot = _currentSelectIndex + _btnPageIndex * _pageSklNum;
            FightSkillShortCut.Instance.SetSkill2Slot(sklId, slot);
            // Re-clicking the same position clears the selection after the skill is assigned.
            OnClickPlayerSkl(_currentSelectIndex);
        }
    }

    private void CacheSkillId()
    {
        _mPlayerActiveSklList.Clear();
        _mPlayerPassiveSklList.Clear();
        _mActiveSklList.Clear();
        _mPassiveSklList.Clear();
        // The exclusion list is fetched only while it is empty, so it loads once per component.
        // Entries are trimmed and non-numeric ones are skipped: "101, 102,x" yields 101 and 102.
        if (0 == _mLimitSkillIds.Count)
        {
            string allSkillIds = LuaScriptMgr.Instance.CallTableFunction<string>("UISkillPosition", "GetNotShowIds");
            var skills = allSkillIds.Split(',');
            int id;
            foreach (var skill in skills)
            {
                if (int.TryParse(skill.Trim(), out id))
                {
                    _mLimitSkillIds.Add(id);
                }
            }
        }
  
        var playerList = FactionSetting.Instance.GetRouteSkill(Player.me.GetFactionId(), 1);    //玩家所拥有技能
        {
            var skllList = Player.me.GetNpc().skillList;
            foreach (var fightSkill in skllList.dicFightSkill)
            {
                var skill = FightSkillManager.instance.GetSkill(fightSkill.Key, 1);
                // Unknown skills, skills below level 1, normal skills and excluded ids are
                // skipped.
                if (null == skill || skill.GetLevel() < 1 || skill.IsNormal() || _mLimitSkillIds.Contains(fightSkill.Key)) // 普通技不出现
                    continue;
                if (playerList.Contains(fightSkill.Key))
                {
                    // Passivity-state and instant-missile skill types both go to the passive
                    // lists. Every other type counts as active.
                    if (KE_SKILL_TYPE.emKSKILL_TYPE_PASSIVITYSTATE == skill.GetSkillType() || KE_SKILL_TYPE.emKSKILL_TYPE_INSTANTMISSILE == skill.GetSkillType())
                        _mPlayerPassiveSklList.Add(fightSkill.Key);  // 被动技能
                    else
                        _mPlayerActiveSklList.Add(fightSkill.Key);   // 主动技能
                }
                else
                {
                    if (KE_SKILL_TYPE.emKSKILL_TYPE_PASSIVITYSTATE == skill.GetSkillType() || KE_SKILL_TYPE.emKSKILL_TYPE_INSTANTMISSILE == skill.GetSkillType())
                        _mPassiveSklList.Add(fightSkill.Key);  // 被动技能
                    else
                        _mActiveSklList.Add(fightSkill.Key);   // 主动技能
                }
            }
        }
    }

    private void InitSkillItems(List<int> playerList, UIGrid grid, bool showSelectBtn = true)
    {
        
        // Ids that FightSkillManager cannot resolve get no row.
        for (int i = 0; i < playerList.Count; i++)
        {
            var skill = FightSkillManager.instance.GetSkill(playerList[i], 1);
            if (null != skill)
            {
                var item = _mPool.Get();
                
                item.transform.SetParent(grid.transform);
                item.transform.localPosition = Vector3.zero;
                // Only inUsing is passed and param stays -1, so GetPositionDesc returns an empty
                // string. The actual position text arrives through the Key_UpdatePlayerUseSkill
                // broadcast.
                item.UpdateShow(playerList[i], showSelectBtn, FightSkillShortCut.Instance.IsSkillInSlot(playerList[i]));
            }
        }
        grid.repositionNow = true;
        // The grid is repositioned and its parent scroll view reset so the new rows start at the
        // top.
        var scrollView = NGUITools.FindInParents<UIScrollView>(grid.gameObject);
        scrollView.ResetPosition();
        scrollView.panel.RebuildAllDrawCalls();
	}
    //更新现在已选择的技能
    private void UpdateUseSkl(int page)
    {

        _btnPageIndex = page;
        _currentSelectIndex = -1;
        // Icons from index 1 upward are cleared and unhighlighted. Index 0 is set from the first
        // normal skill only when there is more than one normal skill, and cleared otherwise.
        for (int i = 1; i < sklIcons.Length; i++)
        {
            sklIcons[i].mIcon.atlas = null;
            sklIcons[i].mExtObj.SetActive(false);
        }
        FightSkill skill = null;
        if (Player.me.normalSkills.Count > 1)
        {
            skill = FightSkillManager.instance.GetSkill(Player.me.normalSkills[0], 1);
            DynamicAtlasMgr.Instance.SetUISprite(sklIcons[0].mIcon, skill.GetSkillIcon());
        }
        else
        {
            sklIcons[0].mIcon.atlas = null;
        }
        var skllList = FightSkillShortCut.Instance.GetSkillList();                   // 玩家技能列表
        foreach (var fightSkill in skllList)
        {
            skill = FightSkillManager.instance.GetSkill(fightSkill.Value,1);
            if (skill != null)
            {
                // This maps a global slot key to an icon on this page. For example, key 7 on page
                // 1 gives 7 - 5 - 1 = 1. Keys outside 0..4 after mapping belong to other pages.
                var index = fightSkill.Key - page * _pageSklNum - 1;
                if (index >= 0 && index <= 4 && skill != null)
                {
                    DynamicAtlasMgr.Instance.SetUISprite(sklIcons[index].mIcon , skill.GetSkillIcon());
                }
            }
            // Every slot is broadcast whether or not it is on this page or its skill resolves, so
            // rows in both grids update their labels.
            Messenger<int, int>.Broadcast("Key_UpdatePlayerUseSkill", fightSkill.Key, fightSkill.Value);
        }
		// The tab sprite is "jn_4" for page 0 and "jn_6" for any other page.
		tabSp.spriteName = string.Format("jn_{0}", 0 == page ? 4 : 6);
	}

    // 选技能界面更新技能位置
    private void NotifyUseSkl()
    {
        var skllList = FightSkillShortCut.Instance.GetSkillList();                   // 玩家技能列表
        foreach (var fightSkill in skllList)
        {
            Messenger<int, int>.Broadcast("Key_UpdatePlayerUseSkill", fightSkill.Key, fightSkill.Value);
        }
    }
}
