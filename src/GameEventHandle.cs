/*
 * Loads a table of game triggers into memory and listens for UI open and close notifications. Each
 * table row names a trigger source, one or more events to fire, optional extra conditions and an
 * optional free text field. loadFromLine turns one row into a triggerInfo using the static parse
 * helpers. LoadFromLines groups the results by trigger source in mTriggers and records, in
 * mSystemOpenBy, which trigger first opens or creates each named system. It then re-subscribes its
 * UI handlers on GameEventTrigger, and the one shared instance is reached through Instance.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class GameEventHandle
{
    /// <summary>
    /// The single shared instance, created on the first read of Instance.
    /// </summary>
    static GameEventHandle ms_self;
    /// <summary>
    /// Parsed triggers keyed by trigger source. A negated source such as "!task" shares the list of
    /// its plain form, since only bMatch tells the two apart.
    /// </summary>
    Dictionary<enTriggerBy, List<triggerInfo>> mTriggers = new Dictionary<enTriggerBy, List<triggerInfo>>();

    List<triggerEventParam> delayEvents = new List<triggerEventParam>();

    /// <summary>
    /// Private, so the only instance is the one Instance creates.
    /// </summary>
    GameEventHandle()
    {
    }
    public static GameEventHandle Instance
    {
        get
        {
            if (ms_self == null)
            {
                ms_self = new GameEventHandle();
            }
            return ms_self;
        }
    }

    /// <summary>
    /// Maps a system name to the trigger source of the first loaded row whose event opens or
    /// creates that system.
    /// </summary>
    Dictionary<string, triggerByParam> mSystemOpenBy = new Dictionary<string,triggerByParam>();
    public string getSystemOpenBy(string sysname)
    {
        return string.Empty;
    }
    /// <summary>
    /// A leading "!" marks a negated trigger: "!levelup" gives false and "levelup" gives true.
    /// </summary>
    public static bool parseShouldMatch(string byStr)
    {
        if (byStr.StartsWith("!"))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Strips one leading "!" before matching, so "!levelup" and "levelup" both give etb_level_up;
    /// parseShouldMatch reads the negation separately. Matching is case sensitive, so "Task" falls
    /// through like any unknown name, which is logged and gives etb_none.
    /// </summary>
    public static enTriggerBy parseTriggerBy(string byStr)
    {
        if (byStr.StartsWith("!"))
        {
            byStr = byStr.Substring(1);
        }
        switch (byStr)
        {
            case "task":
                {
                    return enTriggerBy.etb_task;
                } 
            case "levelup":
                {
                    return enTriggerBy.etb_level_up;
                }
            case "levelat":
                {
                    return enTriggerBy.etb_level_at;
                }
            case "taskstate":
                {
                    return enTriggerBy.etb_task_state;
                }
            case "entermap":
                {
                    return enTriggerBy.etb_enter_map;
                }
            case "systemopened":
                {
                    return enTriggerBy.etb_system_opened;
                }
            case "firstingame":
                {
                    return enTriggerBy.etb_first_ingame;
                }
            case "systemflyfinish":
                {
                    return enTriggerBy.etb_system_open_finished;
                }
            case "cgfinished":
                {
                    return enTriggerBy.etb_cg_finished;
                }
            case "guidefinished":
                {
                    return enTriggerBy.etb_guide_finished;
                }
            case "obtain":
                {
                    return enTriggerBy.etb_obtain_item;
                }
            case "fpassdungeon":
                {
                    return enTriggerBy.etb_first_pass_dungeon;
                }
            case "battlestar":
                {
                    return enTriggerBy.etb_battle_start_count;
                }
            case "passed":
                {
                    return enTriggerBy.etb_passed_dungeon;
                }
            case "hasitem":
                {
                    return enTriggerBy.etb_has_item;
                }
			case "equiped":
			{
				return enTriggerBy.etb_equiped_item;
			}
			case "hasanyitem":
			{
				return enTriggerBy.etb_has_any_item;
			}
			case "equipedany":
			{
				return enTriggerBy.etb_equiped_any_item;
			}         
        }
        // The logged text is the name after any "!" was removed.
        MyDebug.LogError("error TrrgerBy " + byStr);
        return enTriggerBy.etb_none;
    }
    /// <summary>
    /// Unlike parseTriggerBy, this strips no "!" and does not log unknown names. An unknown or
    /// mistyped event name returns ete_none, so the row still loads with an event of type none.
    /// </summary>
    public static enTriggerEvent parseTriggerEvent(string eventStr)
    {
        switch (eventStr)
        {
            case "heroitem":
                {
                    return enTriggerEvent.ete_hero_dropitem;
                }
            case "strength":
                {
                    return enTriggerEvent.ete_strength_part;
                }
            case "ibshop":
                {
                    return enTriggerEvent.ete_ibshop;
                }
            case "dungeon":
                {
                    return enTriggerEvent.ete_dungeon;
                }
            case "dungeonid":
                {
                    return enTriggerEvent.ete_dungeonmap;
                }
            case "openuicity":
                {
                    return enTriggerEvent.ete_open_ui_within_city;
                }
            case "openui":
                {
                    return enTriggerEvent.ete_open_ui;
                }
            case "opensystem":
                {
                    return enTriggerEvent.ete_open_system;
                }
            case "playcg":
                {
                    return enTriggerEvent.ete_play_cg;
                }
            case "createsystem":
                {
                    return enTriggerEvent.ete_create_system;
                }
            case "systemstep":
                {
                    return enTriggerEvent.ete_system_step;
                }
            case "opensubsystem":
                {
                    return enTriggerEvent.ete_open_subsystem;
                }
            case "playguide":
                {
                    return enTriggerEvent.ete_play_guide;
                }
            case "opensubui":
                {
                    return enTriggerEvent.ete_open_subui;
                }
            case "learnskl":
                {
                    return enTriggerEvent.ete_notice_learn_skill;
                }
            case "equip":
                {
                    return enTriggerEvent.ete_notice_equip_item;
                }
            case "obtainres":
                {
                    return enTriggerEvent.ete_obtain_res;
                }
            case "obtaintype":
                {
                    return enTriggerEvent.ete_obtain_type;
                }
            case "notice":
                {
                    return enTriggerEvent.ete_guide_notice;
                }
			case "upgrade":
			{
				return enTriggerEvent.ete_upgrade_part;
			}
			case "ronglian":
			{
				return enTriggerEvent.ete_ronglian_part;
			}
			case "chuancheng":
			{
				return enTriggerEvent.ete_chuancheng_part;
			}
			case "myinlay":
			{
				return enTriggerEvent.ete_inlay_part;
			}         

        }
        return enTriggerEvent.ete_none;
    }

    /// <summary>
    /// Reads one table row. Column 0 is the trigger source, column 1 the events, column 2 optional
    /// conditions and column 3 optional free text. If Utils.ParseFunctionToken rejects any token,
    /// the whole row returns null and the events already parsed are discarded.
    /// </summary>
    private triggerInfo loadFromLine(string[] line)
    {
        triggerInfo info = new triggerInfo();
        //" 条件的触发		触发出发的事件	给下一步传递的参数
        //	system(function_reachlevel,10%;variable)						createsystem(function_reachlevel,newskill,1,0,0)	
        triggerByParam by = new triggerByParam();
        string strFunction = string.Empty;
        // The function name still carries its "!" at this point, and both parsers below read it
        // from the same string.
        if (Utils.ParseFunctionToken(line[0], ref strFunction, ref by.triggerByParams))
        {
            by.triggerBy = parseTriggerBy(strFunction);
            by.bMatch = parseShouldMatch(strFunction);
        }
        else
        {
            MyDebug.LogError("parse trigger line failed:" + line[0]);
            return null;
        }
        info.triggerBy = by;

        // Empty pieces are skipped, so "a;;b;" splits into four pieces but yields only the events
        // a and b.
        string[] event1s = line[1].Split(';');

        for (int i = 0; i < event1s.Length; ++i)
        {
            if (String.IsNullOrEmpty(event1s[i])) continue;
            triggerEventParam evt = new triggerEventParam();
            string strFunction2 = string.Empty;
            if (Utils.ParseFunctionToken(event1s[i], ref strFunction2, ref evt.eventParams))
            {
                evt.eventType = parseTriggerEvent(strFunction2);
            }
            else
            {
                MyDebug.LogError("parse trigger event failed:" + event1s[i]);
                return null;
            }

            info.triggerEvent.Add(evt);
        }
        // Columns 2 and 3 are read only when the row is long enough; shorter rows leave
        // triggerCondition empty and otherParam unset. Conditions use the same syntax and "!"
        // negation as the trigger in column 0.
        if (line.Length > 2)
        {
            string[] conditions = line[2].Split(';');

            for (int i = 0; i < conditions.Length; ++i)
            {
                if (String.IsNullOrEmpty(conditions[i])) continue;
                triggerByParam condition = new triggerByParam();
                string strFunction3 = string.Empty;
                if (Utils.ParseFunctionToken(conditions[i], ref strFunction3, ref condition.triggerByParams))
                {
                    condition.triggerBy = parseTriggerBy(strFunction3);
                    condition.bMatch = parseShouldMatch(strFunction3);
                }
                else
                {
                    MyDebug.LogError("parse trigger condition failed:" + conditions[i]);
                    return null;
                }
                info.triggerCondition.Add(condition);
            }
        }
        if (line.Length > 3)
        {
            info.otherParam = line[3];
        }
        return info;
    }
    /// <summary>
    /// Rebuilds mTriggers from a whole table and then re-subscribes the UI handlers. Returns true
    /// even when some rows were dropped.
    /// </summary>
    public bool LoadFromLines(List<string[]> lines)
    {
        // Only mTriggers is cleared. mSystemOpenBy keeps entries from earlier loads, so a system
        // name mapped by an earlier load keeps that first trigger.
        mTriggers.Clear();

        // Starts at 1, so row 0, the header, is never parsed.
        for (int i = 1; i < lines.Count; ++i )
        {
            triggerInfo Info = loadFromLine(lines[i]);
            // A row that fails to parse is skipped, and the load goes on with the next row.
            if (Info == null)
            {
                continue;
            }

            if (!mTriggers.ContainsKey(Info.triggerBy.triggerBy))
            {
                mTriggers.Add(Info.triggerBy.triggerBy, new List<triggerInfo>());
            }

            mTriggers[Info.triggerBy.triggerBy].Add(Info);


            for (int j = 0; j < Info.triggerEvent.Count; ++j )
            {
                if (Info.triggerEvent[j].eventType == enTriggerEvent.ete_create_system
                    || Info.triggerEvent[j].eventType == enTriggerEvent.ete_open_system)
                {
                    // The first event parameter is taken as the system name.
                    string sysname = Info.triggerEvent[j].eventParams[0];

                    // The first row wins; a later row that opens the same system does not replace
                    // the entry.
                    if (!mSystemOpenBy.ContainsKey(sysname))
                    {
                        mSystemOpenBy[sysname] = Info.triggerBy;
                    }
                }
            }

           

        }
		// Removing before adding means repeated loads do not stack subscriptions. A delegate built
		// from the same instance method compares equal, so the removal matches the earlier
		// addition.
		ReleaseEvent();
		InitEvent();
        return true;
    }
    public bool TriggerEventCheck(enTriggerBy eby,string param1, string param2)
    {
        return false;
    }

    /// <summary>
    /// Calling this more than once without ReleaseEvent adds the handlers again, and each
    /// notification then logs once per subscription.
    /// </summary>
    public void InitEvent()
    {
        GameEventTrigger.OnAfterUIOpenedEvent += new GameEventTrigger.AfterUIOpened(OnAfterUIOpened);
        GameEventTrigger.OnAfterUIClosedEvent += new GameEventTrigger.AfterUIClosed(OnAfterUIClosed);
    }
    
    void ReleaseEvent()
    {
        GameEventTrigger.OnAfterUIOpenedEvent -= new GameEventTrigger.AfterUIOpened(OnAfterUIOpened);
        GameEventTrigger.OnAfterUIClosedEvent -= new GameEventTrigger.AfterUIClosed(OnAfterUIClosed);
    }

    /// <summary>
    /// Writes the closed UI's name to the Unity log.
    /// </summary>
    void OnAfterUIClosed(string name)
    {
        Debug.Log(string.Format("close {0}", name));
    }

    /// <summary>
    /// Writes the opened UI's name to the Unity log.
    /// </summary>
    void OnAfterUIOpened(string name)
    {
        Debug.Log(string.Format("open {0}", name));
    }
}
