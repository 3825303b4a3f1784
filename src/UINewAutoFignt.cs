/*
 * Runs the auto-fight settings panel. Each time the panel is enabled it loads the nearest-target
 * and auto-resurgence toggles from AutoFight and fills a row of skill entries from the player's
 * first normal skill and the shortcut bar. When saved, it writes the clicked skill's check state
 * and both toggles back through AutoFight. Entry index i is the key in both directions, so
 * AutoFight's skill list and mSkillObjs line up by position.
 */
using UnityEngine;

public class UINewAutoFignt : MonoBehaviour {

    /// <summary>
    /// Entries 0 and 5 show the first normal skill, and entries 1–4 and 6–9 show shortcut slots.
    /// InitUIAutoFight indexes up to 9, so the array needs at least ten entries.
    /// </summary>
    public UIMainGeneralItem[] mSkillObjs;

    public UIToggle mNearesButton;
    public UIToggle mAutoResurgence;

    private void Start()
    {
    }

    private void OnEnable()
    {
        InitUIAutoFight();
    }

    public void InitUIAutoFight()
    {
        mNearesButton.value = AutoFight.GetNeares();
        mAutoResurgence.value = AutoFight.GetAutoResurgence();

        Npc player = GameClient.Instance.mainPlayerNpc;
        FactionSetting setting = FactionSetting.Instance;
        var skillid = setting.GetRouteSkill(player.factionId, 1);

        UIMainGeneralItem skillItem = null;

        if (Player.me.normalSkills.Count > 0)
        {
            // Only the first normal skill is looked up, at level 1. Its icon goes into both entry
            // 0 and entry 5, and neither entry gets a check state here.
            FightSkill s = FightSkillManager.instance.GetSkill(Player.me.normalSkills[0], 1);
            if (s != null)
            {
                skillItem = mSkillObjs[0];
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, s.GetSkillIcon());

                skillItem = mSkillObjs[5];
                DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, s.GetSkillIcon());
            }
        }

        // Shortcut slots start at 2, so entry i shows slot i + 1. Slot 6, the first place of the
        // second page, is skipped as slot 1 is, leaving entry 5 for the normal skill.
        for (int i = 1; i < 10; i++)
        {
            int slotSkillId = FightSkillShortCut.Instance.GetSkillIdBySlot(i + 1);
            FightSkill skill = FightSkillManager.instance.GetSkill(slotSkillId, 1);
            if (skill != null)
            {
                // This test sits inside the skill check, so entry 5 keeps the normal skill icon
                // set above even when slot 6 holds a skill.
                if (i == 5)
                    continue;

                skillItem = mSkillObjs[i];
                // Child 1 of each entry holds its check toggle. A missing toggle returns from the
                // whole method, so the entries after it keep their previous state.
                UIToggle toggle = skillItem.transform.GetChild(1).GetComponent<UIToggle>();
                if (toggle == null) return;

                if (Player.me.GetNpc().skillList.HasLearnSkill(slotSkillId))
                {
                    DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, skill.GetSkillIcon());

                    // The stored check state is restored only while AutoFight's list is shorter
                    // than the entry count; otherwise the toggle keeps whatever value it already
                    // had.
                    if (AutoFight.GetSkillListLen() < mSkillObjs.Length)
                    {
                        if (AutoFight.GetSkillList(i) == 1)
                            toggle.value = true;
                        else
                            toggle.value = false;
                    }
                    skillItem.gameObject.SetActive(true);
                }
                else
                {
                    // An unlearned skill is hidden and unchecked. An entry whose slot has no skill
                    // at all is not touched by this loop.
                    skillItem.gameObject.SetActive(false);
                    toggle.value = false;
                }
            }

        }
    }

    public void OnClickSkillSave()
    {
        UIMainGeneralItem skillItem = null;
        // Scanning starts at 1, so entry 0, the normal skill, is never written to AutoFight's
        // list.
        for (int i = 1; i < mSkillObjs.Length; i++)
        {
            skillItem = mSkillObjs[i];
            if (skillItem.transform.childCount > 1)
            {
                UIToggle toggle = skillItem.transform.GetChild(1).GetComponent<UIToggle>();
                if (toggle == null) return;

                // Only the toggle that raised the current click is stored, and the loop stops at
                // it. For example, checking entry 3 calls SetSkillList(3, 1).
                if (UIButton.current && UIButton.current.gameObject == toggle.gameObject)
                {
                    if (toggle.value)
                    {
                        AutoFight.SetSkillList(i, 1);
                        break;
                    }
                    else
                    {
                        AutoFight.SetSkillList(i, 0);
                        break;
                    }
                }
            }
        }
        // The saves run whether or not a toggle matched, so nearest and auto-resurgence are also
        // stored on every skill click.
        AutoFight.SaveSkillList();

        AutoFight.SetNeares(mNearesButton.value);
        AutoFight.SaveNeares();

        AutoFight.SetAutoResurgence(mAutoResurgence.value);
        AutoFight.SaveAutoResurgence();
    }
}
