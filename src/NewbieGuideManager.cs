/*
 * Drives the first-time-player guide system: it loads guide definitions from a table, listens for
 * game events, and decides which guide the guide UI (UIManager.Instance.mNewbieGuide) should show.
 * LoadTable groups guide records by trigger type and attaches their ordered content steps. Each
 * event handler scans the guides of its trigger type and hands the first one that passes
 * canTrigger to OnTrigger, so at most one guide starts per event. canTrigger queues guides in
 * mDelayData while login, scene loading, an open-system animation or player death blocks them, and
 * DelayDetectionInfo replays that queue later. Completed one-time guides are recorded either as
 * player task values or as PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FendeDex;
using Google.ProtocolBuffers;

public class NewbieGuideManager
{
    /// <summary>
    /// Pairs a guide with the event payload it had when canTrigger had to defer it, so
    /// DelayDetectionInfo can re-check it with the same data.
    /// </summary>
    private class NewbieGuideDelayData
    {
        public NewbieGuideInfo info;
        public object data;
    }

    /// <summary>
    /// Read from the table as an integer and cast, so the member order must match the numbers used
    /// in the press-type column.
    /// </summary>
    public enum NGPressType
    {
        NGPT_CLICK,
        NGPT_LONGPRESS,
        NGPT_DRAG,
        NGPT_PressDrag
    }

    /// <summary>
    /// Read from the table as integers and cast, so the explicit values must match the table; the
    /// type keys mNewbieGuide and also names the event a content step waits for in
    /// DetectionContent.
    /// </summary>
    public enum NGTriggerType
    {
        NGTT_UNKNOWN = -1,
        NGTT_NEW_PLAYER = 0,                //新手进入游戏
        NGTT_UI_OPEN = 1,                   //某个UI开启
        NGTT_NEWDUNGEON_OPEN = 2,           //新地牢开启
        NGTT_TASK_BEGIN = 3,                //任务开始接受
        NGTT_TASK_FINISH = 4,               //任务结束
        NGTT_STORY_BEGIN = 5,               //剧情对话开始
        NGTT_STORY_END = 6,                 //剧情对话结束
        NGTT_TIME_BEGIN = 7,                //某个时间
        NGTT_TIME_END = 8,                  //某个时间结束
        NGTT_PLAYER_CLICK_END = 9,          //点击某个UI结束
        NGTT_PLAYER_LEVEL = 10,               //人物等级  
        NGTT_KEYWORD = 11,
        NGTT_ID = 12,
        NGTT_REWARD = 13,         //领取奖励后自动触发
        NGTT_UI_CLOSE = 14,      //某个UI关闭
        NGTT_NEW_ROLE = 15,      //创建角色后
        NGTT_PLAYER_LEVEL_DUNGEON = 16,
        NGTT_SYSTEM_OPEN = 17,
    }

    /// <summary>
    /// Task-value group for server-persisted one-time guides: IsRecord reads and SaveData writes
    /// the value at index mId inside this group.
    /// </summary>
    private const int NewbieGuideGroupId = 4407;

    /// <summary>
    /// Per-trigger-word cache for GetNewbieGuideData; time is compared with Time.time to decide
    /// whether tempData must be rebuilt, and tempData is the list handed back to callers.
    /// </summary>
    public class NewbieGuideData
    {
        public float time = 0f;
        public List<object> tempData = new List<object>();
    }

    private static NewbieGuideManager m_Self = null;
    /// <summary>
    /// Created lazily on first access; because the constructor subscribes the event handlers,
    /// nothing is heard until something first reads Instance.
    /// </summary>
    public static NewbieGuideManager Instance
    {
        get
        {
            if (m_Self == null)
            {
                m_Self = new NewbieGuideManager();
            }
            return m_Self;
        }
    }

    /// <summary>
    /// Shared with the guide UI: holds the guide being shown and the content step currently
    /// awaiting an event; it is assigned outside this class and every use here checks it for null.
    /// </summary>
    public UINewBieGuideData mUIData;

    /// <summary>
    /// Guides grouped by trigger type, in table order; stays null until LoadTable runs, and most
    /// handlers call ContainsKey before indexing because a type may have no guides.
    /// </summary>
    Dictionary<NGTriggerType, List<NewbieGuideInfo>> mNewbieGuide;
    /// <summary>
    /// Keyed by trigger words; LoadTable adds one entry per distinct word, so GetNewbieGuideData
    /// returns a fresh empty list for any word not in the table.
    /// </summary>
    Dictionary<string, NewbieGuideData> mNewbieGuideData = new Dictionary<string, NewbieGuideData>();
    /// <summary>
    /// Holds the UI to reopen, with its open data, once a listened UI closes; DoListenQueryEvent
    /// consumes it.
    /// </summary>
    QueryJumpInfo mQueryJumpInfo = null;
    /// <summary>
    /// Set by OnPlayerLoginEnd and reset by Clear; while false, canTrigger defers guides and
    /// DelayDetectionInfo keeps its queue untouched.
    /// </summary>
    bool mPlayerLogined = false;
    /// <summary>
    /// True between the Begin and End phases of a level load; it blocks triggering the same way an
    /// unfinished login does.
    /// </summary>
    bool mSceneLoading = false;
    /// <summary>
    /// Guides deferred by canTrigger, with at most one entry per guide id; emptied by
    /// DelayDetectionInfo.
    /// </summary>
    List<NewbieGuideDelayData> mDelayData = new List<NewbieGuideDelayData>();
   
    /// <summary>
    /// Subscribes every trigger source; each handler routes its event into a scan over mNewbieGuide
    /// or into DetectionContent.
    /// </summary>
    public NewbieGuideManager()
    {
        Messenger<string>.AddListener("UIOpen", OnUIOpened);
        Messenger<string>.AddListener("UIClose", OnUIClosed);
        GameMessage<MSG_LevelLoad>.msgHandlers += OnSceneLoaded;
        Messenger.AddListener("Key_PlayerLevelUp", OnLevelUp);
        GameMessage<MSG_TaskRefresh>.msgHandlers += OnTaskChange;
        Messenger.AddListener("PlayerLoginEnd", OnPlayerLoginEnd);
        Messenger<int>.AddListener("Key_OpenSystem", OnSystemOpen);
        Messenger<string>.AddListener("Key_BattleNewBieGuid", OnBattleNewBieGuid);
        GameMessage<MSG_StartPlayCutScene>.msgHandlers += OnCutSceneStart;
        GameMessage<MSG_EndPlayCutScene>.msgHandlers += OnCutSceneEnd;
        Messenger<string>.AddListener("Key_NewbieGuideKeyWord", OnNormalKeyWord);
        Messenger.AddListener("FamilyMsg_FamilyDataChange", OnFamilyStateChange);
        Messenger<Item>.AddListener("Key_NewbieGuideAddItem", OnAddItem);
        Messenger<int, int>.AddListener("Key_ChangeSkillLv", OnSkillLvChange);
        Messenger.AddListener("Key_PlayerDeadChange", OnPlayerDeadChange);
        Messenger.AddListener("Key_PlayerLevelUpShowTipsEnd", OnTipsEnd);
    }

	/// <summary>
	/// Finalizer that detaches the handlers the constructor registered.
	/// </summary>
	~NewbieGuideManager() 
	{
        Messenger<string>.RemoveListener("UIOpen", OnUIOpened);
        Messenger<string>.RemoveListener("UIClose", OnUIClosed);
        GameMessage<MSG_LevelLoad>.msgHandlers -= OnSceneLoaded;
        Messenger.RemoveListener("Key_PlayerLevelUp", OnLevelUp);
        GameMessage<MSG_TaskRefresh>.msgHandlers -= OnTaskChange;
        Messenger.RemoveListener("PlayerLoginEnd", OnPlayerLoginEnd);
        Messenger<int>.RemoveListener("Key_OpenSystem", OnSystemOpen);
        GameMessage<MSG_StartPlayCutScene>.msgHandlers -= OnCutSceneStart;
        GameMessage<MSG_EndPlayCutScene>.msgHandlers -= OnCutSceneEnd;
        Messenger<string>.RemoveListener("Key_NewbieGuideKeyWord", OnNormalKeyWord);
        Messenger.RemoveListener("FamilyMsg_FamilyDataChange", OnFamilyStateChange);
        Messenger<Item>.RemoveListener("Key_NewbieGuideAddItem", OnAddItem);
        Messenger<int, int>.RemoveListener("Key_ChangeSkillLv", OnSkillLvChange);
        Messenger.RemoveListener("Key_PlayerDeadChange", OnPlayerDeadChange);
        Messenger.RemoveListener("Key_PlayerLevelUpShowTipsEnd", OnTipsEnd);
	}

    void Init()
    {
        mNewbieGuide.Clear();
    }

    /// <summary>
    /// Resets the login flag so guides are queued again until the next PlayerLoginEnd; the deferred
    /// queue is left as it is.
    /// </summary>
    public void Clear() 
    {
        mPlayerLogined = false;
    }

    /// <summary>
    /// Drops the current guide and the awaited step from the shared UI data without telling the
    /// guide UI to finish.
    /// </summary>
    public void ClearData()
    {
        if (mUIData != null)
        {
            mUIData.mCurrentGuideInfo = null;
            mUIData.mCurrentDetectionConent = null;
        }
    }

    public QueryJumpInfo sgJumpInfo
    {
        get { return mQueryJumpInfo; }
        set
        {
            mQueryJumpInfo = value;
        }
    }

    /// <summary>
    /// Ends the current guide, or chains to its follow-up guide (mPoId) when it has one. The
    /// follow-up is searched first in the list of the same trigger type, then in the other lists,
    /// and started with OnTrigger(..., true) without canTrigger checks. Example: guide 12 with
    /// mPoId 13, both of type NGTT_UI_OPEN, hands over directly to guide 13. With no UI component
    /// the method returns before touching any state.
    /// </summary>
    public void FinishGuide()
    {
        if (UIManager.Instance.mNewbieGuide == null)
        {
            return;
        }
        if (mUIData != null)
        {
            // The current guide and the awaited step are cleared before the follow-up starts, so
            // the follow-up begins from a clean state.
            NewbieGuideInfo guide = mUIData.mCurrentGuideInfo;
            mUIData.mCurrentGuideInfo = null;
            mUIData.mCurrentDetectionConent = null;

            if (guide != null && guide.mPoId != 0)
            {
                // Indexed without ContainsKey; the current guide came from this table, so its
                // trigger type has a list.
                List<NewbieGuideInfo> array = mNewbieGuide[guide.mTriggerType];
                for (int j = 0; j < array.Count; ++j)
                {
                    if (array[j].mId == guide.mPoId)
                    {
                        UIManager.Instance.mNewbieGuide.OnTrigger(array[j], true);
                        return;
                    }
                }
                // 没有找同类型的，再找非同类型的
                foreach (var caches in mNewbieGuide.Values)
                {
                    array = caches;
                    for (int i = 0; i < array.Count; ++i)
                    {
                        // Each list holds guides of one trigger type, so meeting the current
                        // guide's type means this list was already searched above and it is left
                        // at once.
                        if (array[i].mTriggerType == guide.mTriggerType)
                        {
                            break;
                        }
                        if (array[i].mId == guide.mPoId)
                        {
                            UIManager.Instance.mNewbieGuide.OnTrigger(array[i], true);
                            return;
                        }
                    }
                }
            }
        }
        // Reached when there is no current guide, when it has no follow-up (mPoId 0), or when the
        // follow-up id is not in the table.
        UIManager.Instance.mNewbieGuide.FinishGuide(true);
    }

    /// <summary>
    /// Runs on any change of death state: a visible guide is ended, and if the player is now alive
    /// the guides queued while dead are re-checked.
    /// </summary>
    void OnPlayerDeadChange()
    {
        if (UIManager.Instance.mNewbieGuide && UIManager.Instance.mNewbieGuide.CurrentGuideInfo != null)
        {
            UIManager.Instance.mNewbieGuide.FinishGuide(true);
        }

        Npc npc = Player.me.GetNpc();
        if (npc != null && !npc.IsDead())
        {
            DelayDetectionInfo();
        }
    }

    /// <summary>
    /// Reopens the original UI with its saved data and clears the jump info so it fires once; when
    /// the listened UI is "UIActivityBackground" the reopen is skipped and the info is kept.
    /// </summary>
    void DoListenQueryEvent()
    {
        if (mQueryJumpInfo != null && !mQueryJumpInfo.mListenCloseUI.Equals("UIActivityBackground"))
        {
            UIManager.Instance.OpenUI(mQueryJumpInfo.mOriginalUI, mQueryJumpInfo.mOriginalUIData);
            mQueryJumpInfo = null;
        }
    }

    /// <summary>
    /// Hides the visible guide while a cutscene plays; the guide stays current, so canTrigger keeps
    /// refusing new guides meanwhile.
    /// </summary>
    void OnCutSceneStart(MSG_StartPlayCutScene start)
    {
        if (UIManager.Instance.mNewbieGuide && UIManager.Instance.mNewbieGuide.CurrentGuideInfo != null)
        {
            UIManager.Instance.mNewbieGuide.Hide(true);
        }
    }

    /// <summary>
    /// Shows the hidden guide again once the cutscene ends.
    /// </summary>
    void OnCutSceneEnd(MSG_EndPlayCutScene end)
    {
        if (UIManager.Instance.mNewbieGuide && UIManager.Instance.mNewbieGuide.CurrentGuideInfo != null)
        {
            UIManager.Instance.mNewbieGuide.Hide(false);
        }
    }

    /// <summary>
    /// The flag must be set before the replay, since DelayDetectionInfo returns at once while it is
    /// false.
    /// </summary>
    void OnPlayerLoginEnd()
    {
        mPlayerLogined = true;
        DelayDetectionInfo();
    }

    /// <summary>
    /// System-open events only advance an awaited content step; they do not start new guides. Ids
    /// whose name comes back empty are ignored.
    /// </summary>
    void OnSystemOpen(int sysId)
    {
        string sysName = OpenSystemManager.Instance.GetSysName(sysId);
        if (!string.IsNullOrEmpty(sysName))
        {
            DetectionContent(NGTriggerType.NGTT_SYSTEM_OPEN, sysName);
        }
    }

    /// <summary>
    /// An open that satisfies the awaited step is consumed there; otherwise the first UI_OPEN guide
    /// whose trigger words equal the UI name and that passes canTrigger is started.
    /// </summary>
    void OnUIOpened(string uiname)
    {
        if(DetectionContent(NGTriggerType.NGTT_UI_OPEN, uiname))
        {
            return ;
        }

        if (mNewbieGuide.ContainsKey(NGTriggerType.NGTT_UI_OPEN))
        {
            List<NewbieGuideInfo> array = mNewbieGuide[NGTriggerType.NGTT_UI_OPEN];
            for (int i = 0; i < array.Count; ++i)
            {
                if (array[i].mTriggerWords.Equals(uiname) && canTrigger(array[i]))
                {
                    UIManager.Instance.mNewbieGuide.OnTrigger(array[i], false);
                    return;
                }
            }
        }

    }

    /// <summary>
    /// Same flow as OnUIOpened but for UI_CLOSE guides: the awaited step gets the event first, then
    /// the first matching guide that passes canTrigger starts.
    /// </summary>
    void OnUIClosed(string uiname)
    {
        if (DetectionContent(NGTriggerType.NGTT_UI_CLOSE, uiname))
        {
            return;
        }

        if (mNewbieGuide.ContainsKey(NGTriggerType.NGTT_UI_CLOSE))
        {
            List<NewbieGuideInfo> array = mNewbieGuide[NGTriggerType.NGTT_UI_CLOSE];
            for (int i = 0; i < array.Count; ++i)
            {
                if (array[i].mTriggerWords.Equals(uiname) && canTrigger(array[i]))
                {
                    UIManager.Instance.mNewbieGuide.OnTrigger(array[i], false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Begin blocks triggering for the whole load; End lifts the block and replays guides queued
    /// during the load.
    /// </summary>
    void OnSceneLoaded(MSG_LevelLoad load)
    {
        if (MSG_LevelLoad.OperaType.Begin == load.operaType)
        {
            mSceneLoading = true;
        }
        else if (MSG_LevelLoad.OperaType.End == load.operaType)
        {
            mSceneLoading = false;
            DelayDetectionInfo();
        }
    }

    /// <summary>
    /// Matches the keyword exactly. A visible keyword guide is finished first, even if the new
    /// guide then fails canTrigger, and the scan stops at the first guide whose words match,
    /// whatever canTrigger returns.
    /// </summary>
    void OnBattleNewBieGuid(string szKeyWord)
    {
        if (mNewbieGuide.ContainsKey(NGTriggerType.NGTT_KEYWORD))
        {
            List<NewbieGuideInfo> array = mNewbieGuide[NGTriggerType.NGTT_KEYWORD];
            for (int i = 0; i < array.Count; ++i)
            {
                if (array[i].mTriggerWords.Equals(szKeyWord))
                {
                    if (UIManager.Instance.mNewbieGuide && UIManager.Instance.mNewbieGuide.CurrentGuideInfo != null && UIManager.Instance.mNewbieGuide.CurrentGuideInfo.mTriggerType == NGTriggerType.NGTT_KEYWORD)
                    {
                        UIManager.Instance.mNewbieGuide.FinishZeroGuide();
                    }
                    if (!canTrigger(array[i]))
                    {
                        return;
                    }
                    UIManager.Instance.mNewbieGuide.OnTrigger(array[i], false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Splits the event at '_': the first part is matched as a prefix of each guide's trigger words
    /// and the second part is passed to canTrigger as data. Example: "targetreward_3" gives keyword
    /// "targetreward", which matches "targetreward_EquipRefinement", with value "3"; "a_b_c" keeps
    /// only "b". Without an underscore the value is null.
    /// </summary>
    void OnNormalKeyWord(string keyword)
    {
        if (mNewbieGuide.ContainsKey(NGTriggerType.NGTT_KEYWORD))
        {
            List<NewbieGuideInfo> array = mNewbieGuide[NGTriggerType.NGTT_KEYWORD];
            object value = null;
            string[] words = keyword.Split('_');
            keyword = words[0];
            if(words.Length > 1)
            {
                value = words[1];
            }
            for (int i = 0; i < array.Count; ++i)
            {
                if (array[i].mTriggerWords.StartsWith(keyword) && canTrigger(array[i], value))
                {
                    UIManager.Instance.mNewbieGuide.OnTrigger(array[i], false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Family data changes are fed through the keyword path as "UIFamily" with no value; canTrigger
    /// then checks membership.
    /// </summary>
    void OnFamilyStateChange()
    {
        OnNormalKeyWord("UIFamily");
    }

    /// <summary>
    /// Replays guides queued while the open-system tips animation was playing.
    /// </summary>
    void OnTipsEnd()
    {
        DelayDetectionInfo();
    }

    /// <summary>
    /// At level 1, NEW_PLAYER guides are checked ahead of PLAYER_LEVEL guides; the first that
    /// passes canTrigger starts.
    /// </summary>
    void OnLevelUp()
    {
        List<NewbieGuideInfo> listNewBieGuide = new List<NewbieGuideInfo>();
        if(Player.me.GetLevel() == 1 && mNewbieGuide.ContainsKey(NGTriggerType.NGTT_NEW_PLAYER))
        {
            listNewBieGuide.AddRange(mNewbieGuide[NGTriggerType.NGTT_NEW_PLAYER]);
        }

        if (mNewbieGuide.ContainsKey(NGTriggerType.NGTT_PLAYER_LEVEL))
        {
            listNewBieGuide.AddRange(mNewbieGuide[NGTriggerType.NGTT_PLAYER_LEVEL]);
        }

        for (int i = 0; i < listNewBieGuide.Count; ++i)
        {
            if (canTrigger(listNewBieGuide[i]))
            {
                UIManager.Instance.mNewbieGuide.OnTrigger(listNewBieGuide[i], false);
                return;
            }
        }
    }

    /// <summary>
    /// A nonzero param means a task began, zero means one finished. Each guide's first comma field
    /// in mParams is the refer id to match, e.g. mParams "305,2" matches referId 305; the event is
    /// passed on so canTrigger can check the task step.
    /// </summary>
    void OnTaskChange(MSG_TaskRefresh data)
    {
        NGTriggerType ngtt = NGTriggerType.NGTT_UNKNOWN;
        if(data.param != 0)
        {
            ngtt = NGTriggerType.NGTT_TASK_BEGIN;
        }
        else
        {
            ngtt = NGTriggerType.NGTT_TASK_FINISH;
        }
        if (ngtt != NGTriggerType.NGTT_UNKNOWN && mNewbieGuide.ContainsKey(ngtt))
        {
            List<NewbieGuideInfo> array = mNewbieGuide[ngtt];
            for (int i = 0; i < array.Count; ++i)
            {
                string[] parms = array[i].mParams.Split(',');
                int referId = 0;
                if(parms.Length > 0 && int.TryParse(parms[0], out referId) && referId == data.referId && canTrigger(array[i], data))
                {
                    UIManager.Instance.mNewbieGuide.OnTrigger(array[i], false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The received item is the canTrigger data; REWARD guides compare it with the item list in
    /// their mParams.
    /// </summary>
    void OnAddItem(Item item)
    {
        if(mNewbieGuide.ContainsKey(NGTriggerType.NGTT_REWARD))
        {
            List<NewbieGuideInfo> array = mNewbieGuide[NGTriggerType.NGTT_REWARD];
            for (int i = 0; i < array.Count; ++i)
            {
                if(canTrigger(array[i], item))
                {
                    UIManager.Instance.mNewbieGuide.OnTrigger(array[i], false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Encodes the change as a keyword event: skill 101 at level 3 becomes "skilllvchange_101,3",
    /// and canTrigger compares the value "101,3" with the guide's mParams.
    /// </summary>
    void OnSkillLvChange(int skillId, int lvl)
    {
        OnNormalKeyWord(string.Format("skilllvchange_{0},{1}", skillId, lvl));
    }

    /// <summary>
    /// Only one-time guides are ever recorded; others return false and can repeat. Server-written
    /// guides check the task value; local ones check a PlayerPrefs key built as
    /// "serverId_serverName_characterName_guideId", which needs a character and a current server.
    /// </summary>
    public bool IsRecord(NewbieGuideInfo info)
    {
        if (info.mOneTime)
        {
            if (info.mWriteToServer)
            {
                return Player.me.GetTaskValue(NewbieGuideGroupId, info.mId) != 0;
            }
            else if(Player.me.GetNpc() != null && ServerLstMgr.Instance.mCurServerInfo != null)
            {
                if(PlayerPrefs.HasKey(string.Format("{0}_{1}_{2}_{3}", ServerLstMgr.Instance.mCurServerInfo.nSvrId,
                                     ServerLstMgr.Instance.mCurServerInfo.sName, Player.me.GetNpc().name, info.mId)))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Resolves a guide id to its record state by scanning every list; an id not in the table
    /// counts as not recorded.
    /// </summary>
    bool IsRecord(int id)
    {
        foreach (var caches in mNewbieGuide.Values)
        {
            List<NewbieGuideInfo> array = caches;
            for (int i = 0; i < array.Count; ++i)
            {
                if (array[i].mId == id)
                {
                    return IsRecord(array[i]);
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Mirror of IsRecord: sets the task value to 1 when still 0, or writes a PlayerPrefs key whose
    /// format must stay identical to the one IsRecord checks.
    /// </summary>
    public void SaveData(NewbieGuideInfo info)
    {
        if (info.mOneTime)
        {
            if (info.mWriteToServer)
            {
                if(Player.me.GetTaskValue(NewbieGuideGroupId, info.mId) == 0)
                {
                    Player.me.SetTaskValue(NewbieGuideGroupId, info.mId, 1);
                }
            }
            else if(Player.me.GetNpc() != null)
            {
                ServerInfo svr = ServerLstMgr.Instance.mCurServerInfo;
                if (info != null)
                {
                    PlayerPrefs.SetInt(string.Format("{0}_{1}_{2}_{3}", svr.nSvrId, svr.sName, Player.me.GetNpc().name, info.mId), 1);
                }
            }
        }
    }
    
    /// <summary>
    /// Reports a step to the server script "NewbieGuidCmd" with the guide id, 1 when starting and 0
    /// otherwise, and the first content step's text, or "UnKnown" when the guide has no steps.
    /// </summary>
    public void SaveStepData(NewbieGuideInfo info, bool start = false)
    {
        //新手引导步骤日志（上传数据到服务器）
        if (info.mGuideContent.Count >= 1)
        {
            Networking.RemoteProcedureCall.CallServerScript("NewbieGuidCmd", info.mId, start ? 1 : 0, info.mGuideContent[0].mContentText);
        }
        else
        {
            Networking.RemoteProcedureCall.CallServerScript("NewbieGuidCmd", info.mId, start ? 1 : 0, "UnKnown");
        }
    }

    /// <summary>
    /// Decides whether a guide may start now. Order matters: blocking conditions are checked first,
    /// so a guide that arrives during login, loading, an animation or death is queued with its data
    /// rather than judged. Then a visible guide, the level limit and the record state are checked,
    /// then Lua or the per-trigger-type rules.
    /// </summary>
    bool canTrigger(NewbieGuideInfo info, object data = null)
    {
        if (info == null)
        {
            return false;
        }

        if(Player.me.GetNpc() == null)
        {
            return false;
        }

        if(!mPlayerLogined || mSceneLoading || OpenSysTipsManager.Instance.IsAnimationPlaying || Player.me.GetNpc().IsDead())
        {
            // Deduplicates the queue by guide id; a repeated event keeps the data captured first.
            bool bAdd = false;
            for(int i = 0; i < mDelayData.Count; ++i)
            {
                if(mDelayData[i].info.mId == info.mId)
                {
                    bAdd = true;
                    break;
                }
            }
            if(!bAdd)
            {
                mDelayData.Add(new NewbieGuideDelayData(){info = info, data = data});
            }
            return false;
        }

        // Only one guide runs at a time: while one is current, new ones are refused without being
        // queued.
        if (UIManager.Instance.mNewbieGuide == null || UIManager.Instance.mNewbieGuide.CurrentGuideInfo != null)
        {
            return false;
        }

        // The limit is an upper bound: with limit 10, a level-11 player is refused and a level-9
        // player passes this check.
        if (info.mLevelLimit < Player.me.GetLevel())
        {
            return false;
        }

        if(IsRecord(info))
        {
            return false;
        }

        // When set, the Lua function NewbieGuide.CanTrigger decides alone and the per-type rules
        // below are skipped; a missing or empty result counts as false.
        if (info.mUseLua)
        {
            object[] objs = LuaScriptMgr.Instance.CallTableFunction("NewbieGuide", "CanTrigger", info, data);
            if (objs != null && objs.Length > 0 && (bool)objs[0])
            {
                return true;
            }

            return false;
        }

        if (info.mTriggerType == NGTriggerType.NGTT_NEW_PLAYER)
        {
            return true;
        }

        // Fires only when the player's level equals the limit; any other level falls through to
        // the final false. Per trigger word, UISkill also needs unspent skill points, EquipUpStar
        // and EquipStudded need a cached equipment position of zero or more, and FashionPanel
        // needs an unowned, activatable clothes entry.
        if(info.mTriggerType == NGTriggerType.NGTT_PLAYER_LEVEL)
        {
            if(info.mLevelLimit == Player.me.GetLevel())
            {
                if (info.mTriggerWords.Equals("UISkill"))
                {
                    if (Player.me.GetRemainSkillPoint() == 0)
                    {
                        return false;
                    }
                }
                else if (info.mTriggerWords.Equals("EquipUpStar") || info.mTriggerWords.Equals("EquipStudded"))
                {
                    int pos = (int)GetNewbieGuideData(info.mTriggerWords)[0];
                    if (pos < 0)
                    {
                        return false;
                    }
                }
                else if (info.mTriggerWords.Equals("FashionPanel"))
                {
                    int val = (int)GetNewbieGuideData(info.mTriggerWords)[0];
                    if (val == -1)
                    {
                        return false;
                    }

                    // The cached value is the wardrobe id of the job's second clothes entry; it
                    // must exist, not yet be owned and be activatable.
                    WardrobeSetting.KWardrobeData wdata = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_CLOTHES, (uint)val);
                    if (wdata == null)
                    {
                        return false;
                    }
                    WardrobeBase wbase = Player.me.mWardrobe.GetWardrobe((int)KE_WardrobeType.emWARDROBE_CLOTHES);
                    if (wbase.GetItem((uint)val) != null)
                    {
                        return false;
                    }
                    if (!WardrobeSetting.wardItemCanActive(wdata))
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        else if (info.mTriggerType == NGTriggerType.NGTT_TASK_BEGIN)
        {
            bool checkRet = false;
            string[] pars = info.mParams.Split(',');

            if(pars.Length > 1)
            {
                MSG_TaskRefresh tinfo = (MSG_TaskRefresh)data;
 
                int val = int.Parse(pars[1]);
                if (val == 0 && tinfo.isNewTask)
                {
                    var tips = GetNewbieGuideData(info.mTriggerWords);
                    checkRet = true;
                }
                else
                {
                    int taskStep = Player.me.GetTaskValue(tinfo.param, Task.SaveIdCurStep);
                    if (taskStep != 0 && taskStep == val)
                    {
                        var tips = GetNewbieGuideData(info.mTriggerWords);
                        checkRet = true;
                    }
                }
            }

            if (!checkRet)
            {
                return checkRet;
            }

            if (info.mTriggerWords.Equals("task_1"))
            {
                int checkContentId;
                // task_1 names another guide id in the third field and passes only if that guide
                // is not recorded; with no valid third field it passes.
                if(pars.Length > 2 && int.TryParse(pars[2], out checkContentId))
                {
                    return !IsRecord(checkContentId);
                }
            }
            else if (info.mTriggerWords.Equals("task_3"))
            {
                if (Player.me.GetRemainSkillPoint() == 0)
                {
                    return false;
                }
            }
            else if (info.mTriggerWords.Equals("task_6"))
            {
                // Every field from the third on is an underscore-separated item index, and each
                // item must be in the main bag; fields without exactly four parts become a default
                // index through ParseItemIndex.
                for (int i = 2; i < pars.Length; i++)
                {
                    if (ItemManager.instance.GetItemByIndex(ParseItemIndex(pars[i].Split('_')), ITEM_ROOM.MAINBAG) == null)
                    {
                        return false;
                    }
                }
            }
            else if (info.mTriggerWords.Equals("task_5"))
            {
                int pos = (int)GetNewbieGuideData(info.mTriggerWords)[0];
                if (pos < 0)
                {
                    return false;
                }
            }
            else if (info.mTriggerWords.Equals("task_4"))
            {
                // Fields 2–5 name a required bag item, with fields 10–13 as an alternative when
                // there are at least 14 fields; with at least 10 fields, the item in fields 6–9 is
                // required as well.
                if (ItemManager.instance.GetItemByIndex(new ItemIndex() { nGenre = int.Parse(pars[2]), nDetailType = int.Parse(pars[3]), nParticular = int.Parse(pars[4]), nLevel = int.Parse(pars[5]) }, ITEM_ROOM.MAINBAG) == null)
                {
                    if (pars.Length >= 14)
                    {
                        if (ItemManager.instance.GetItemByIndex(new ItemIndex() { nGenre = int.Parse(pars[10]), nDetailType = int.Parse(pars[11]), nParticular = int.Parse(pars[12]), nLevel = int.Parse(pars[13]) }, ITEM_ROOM.MAINBAG) == null)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                if (pars.Length >= 10)
                {
                    if (ItemManager.instance.GetItemByIndex(new ItemIndex() { nGenre = int.Parse(pars[6]), nDetailType = int.Parse(pars[7]), nParticular = int.Parse(pars[8]), nLevel = int.Parse(pars[9]) }, ITEM_ROOM.MAINBAG) == null)
                    {
                        return false;
                    }
                }
            }
            else if (info.mTriggerWords.Equals("task_7") || info.mTriggerWords.Equals("task_8") || info.mTriggerWords.Equals("task_9"))
            {
                // The award task configuration must equal fields 2 and 3; with fewer than four
                // fields this check is skipped and the guide passes.
                if (pars.Length > 3)
                {
                    int arm, alv;
                    if (TaskSection.GetAwardTaskConfig(out arm, out alv))
                    {
                        int carm = int.Parse(pars[2]);
                        int calv = int.Parse(pars[3]);
                        if (arm != carm || alv != calv)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                }
            }
            else if (info.mTriggerWords.Equals("task_16"))
            {
                // Field 2 is a horse wardrobe id that must exist, be unowned and be activatable.
                int ID = 0;
                if (!int.TryParse(pars[2], out ID))
                {
                    return false;
                }

                WardrobeSetting.KWardrobeData wdata = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_HORSE, (uint)ID);
                if (wdata == null)
                {
                    return false;
                }
                WardrobeBase wbase = Player.me.mWardrobe.GetWardrobe((int)KE_WardrobeType.emWARDROBE_HORSE);
                if (wbase.GetItem((uint)ID) != null)
                {
                    return false;
                }
                if (!WardrobeSetting.wardItemCanActive(wdata))
                {
                    return false;
                }
            }
            else if (info.mTriggerWords.Equals("task_selectview"))
            {
                // Passes until the PlayerPrefs key "UISelectView" is set to something other than
                // 0.
                var havedata = PlayerPrefs.GetInt("UISelectView", 0);
                return havedata == 0;
            }
            
            return checkRet;
        }
        else if (info.mTriggerType == NGTriggerType.NGTT_TASK_FINISH)
        {
            // For finished tasks, the refer-id match in OnTaskChange is the whole condition.
            return true;
        }
        else if (info.mTriggerType == NGTriggerType.NGTT_KEYWORD)
        {
            if (info.mTriggerWords.Equals("UIFamily"))
            {
                // Players with no family and family visitors do not get the family guide.
                if (FamilyManager.Instance.FamilyMemberId == 0 || FamilyManager.Instance.SelfPosition == FamilyPosition.Visitor)
                {
                    return false;
                }
            }
            else if (info.mTriggerWords.Equals("taskclick"))
            {
                //taskclick_1,0,ui_task,UIBottomTalk,2
                string[] pars = info.mParams.Split(',');
                // The first params field is "referId" or "referId_step", and its refer id must
                // equal the keyword value. Example: mParams "7_2,..." with event "taskclick_7"
                // finds the task for refer 7 and passes only at current step 2; with no step part
                // it passes on the id match alone.
                string[] clickPath = pars[0].Split('_');
                if (!clickPath[0].Equals((string)data))
                {
                    return false;
                }

                if(clickPath.Length > 1)
                {
                    ReferData rd = new ReferData();
                    int referId = 0;
                    int.TryParse(clickPath[0], out referId);
                    if(TaskManager.Instance.dicReferDatas.TryGetValue(referId, out rd))
                    {
                        Task t = TaskManager.Instance.GetTask(rd.taskId);
                        if(t != null)
                        {
                            int taskStep = 0;
                            int.TryParse(clickPath[1], out taskStep);
                            int curTask = Player.me.GetTaskValue(t.saveGroup, Task.SaveIdCurStep);
                            return taskStep == curTask;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else if(info.mTriggerWords.StartsWith("targetreward"))
            {
                // Passes when the stage in the first params field equals the numeric keyword
                // value, e.g. mParams "3" with event "targetreward_3"; the refinement variant also
                // needs a cached equipment position of zero or more.
                string[] pars = info.mParams.Split(',');
                int stage = int.Parse(pars[0]);
                int want = int.Parse((string)data);
                bool ret = (stage == want);
                if(ret && info.mTriggerWords.Equals("targetreward_EquipRefinement"))
                {
                    int pos = (int)GetNewbieGuideData(info.mTriggerWords)[0];
                    ret = pos >= 0;
                }
                return ret;
            }
            else if (info.mTriggerWords.Equals("skilllvchange"))
            {
                // Exact string match, e.g. mParams "101,3" against the value built by
                // OnSkillLvChange.
                return info.mParams.Equals(data);
            }

            // Keywords without a rule of their own pass once the common checks have passed.
            return true;
        }
        else if (info.mTriggerType == NGTriggerType.NGTT_REWARD)
        {
            // mParams is "items received|items kept", each list ";"-separated with
            // "genre,detail,particular,level" entries. Any received entry fuzzy-matching the new
            // item qualifies, and every kept entry must then be in the main bag; entries without
            // four fields are skipped, and no match falls to the final false.
            string[] array = info.mParams.Split('|');
            string[] gdp = array[0].Split(';');
            Item get = data as Item;
            bool ret = false;
            if(get != null)
            {
                for(int i = 0; i < gdp.Length; ++i)
                {
                    string[] gdpl = gdp[i].Split(',');
                    if(gdpl.Length == 4)
                    {
                        ItemIndex itemIndex = ParseItemIndex(gdpl);
                        if(ItemIndex.FuzzyMatch(itemIndex, get.index))
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }

            if(ret)
            {
                if(array.Length > 1)
                {
                    string[] keeps = array[1].Split(';');
                    for(int i = 0; i < keeps.Length; ++i)
                    {
                        string[] gdpl = keeps[i].Split(',');
                        if(gdpl.Length == 4)
                        {
                            ItemIndex itemIndex = ParseItemIndex(gdpl);
                            if(ItemManager.instance.GetItemByIndex(itemIndex, ITEM_ROOM.MAINBAG) == null)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
        }
        else if (info.mTriggerType == NGTriggerType.NGTT_UI_CLOSE)
        {
            return true;
        }
        else if (info.mTriggerType == NGTriggerType.NGTT_UI_OPEN)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the cached list for a trigger word and rebuilds it when more than one second has
    /// passed since its stored time. The same list object is reused, so a list a caller holds is
    /// cleared on the next rebuild. Callers read element [0]; each branch below adds at least one
    /// element, -1 meaning nothing qualifies.
    /// </summary>
    public List<object> GetNewbieGuideData(string key)
    {
        if (mNewbieGuideData.ContainsKey(key) == true)
        {
            if (Time.time - mNewbieGuideData[key].time > 1f)
            {
                NewbieGuideData cache = mNewbieGuideData[key];
                cache.tempData.Clear();

                if (key.Equals("task_5") || key.Equals("EquipUpStar"))
                {
                    //特别处理，3号位升星。
                    ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
                    // Only equipment slot 3 is checked: the result is 3 when the item there can
                    // reach its next enhance level below its enhance limit and the materials are
                    // at hand, otherwise -1.
                    int pos = 3;
                    uint id = room.GetCell(pos, 0);
                    if (id > 0)
                    {
                        var item = ItemManager.instance.GetItemByID(id);
                        ItemSetting.EquipStarInfo esi = ItemSetting.GetEquipStarInfo(item.index.nDetailType, item.enhance + 1);
                        if (esi != null && item.enhance < (item.info as ItemSetting.BASICPROP_EQUIPMENT).nEnhanceLimit &&
                            UIEquipDevelopData.checkEnhanceMaterials(id))
                        {
                            cache.tempData.Add(pos);
                        }
                    }

                    if (cache.tempData.Count == 0)
                    {
                        cache.tempData.Add(-1);
                    }
                }
                else if (key.StartsWith("task_"))
                {
                    // Other task_ words need no lookup; a 1 is stored so index [0] exists.
                    cache.tempData.Add(1);
                }
                else if (key.Equals("FashionPanel"))
                {
                    // Takes the second entry of the job's clothes wardrobe, in the dictionary's
                    // value order; with no data or fewer than two entries the result is -1.
                    var wardData = WardrobeSetting.GetWardrobeByJob(KE_WardrobeType.emWARDROBE_CLOTHES, (int)Player.me.GetNpc().job);
                    if (wardData == null)
                    {
                        cache.tempData.Add(-1);
                    }
                    else
                    {
                        List<WardrobeSetting.KWardrobeData> wdata = new List<WardrobeSetting.KWardrobeData>(wardData.Values);
                        if (wdata.Count < 2)
                        {
                            cache.tempData.Add(-1);
                        }
                        else
                        {
                            cache.tempData.Add(wdata[1].nId);
                        }
                    }
                }
                else if (key.Equals("EquipStudded"))
                {
                    // The inner break ends only the slot scan, so the result is the equipment
                    // position of the last equipped item with an open empty gem slot while gems to
                    // insert are on hand, or -1.
                    List<uint> equipRoom = UIEquipDevelopData.GetCurEquipment();
                    List<Item> items = null;
                    int pos = -1;

                    for (int i = 0; i < equipRoom.Count; i++)
                    {
                        Item itemE = ItemManager.instance.GetItemByID(equipRoom[i]);
                        int nSlotMax = (itemE.info as ItemSetting.BASICPROP_EQUIPMENT).slotNum.nMax;
                        for (int j = 0; j < nSlotMax; j++)
                        {
                            if (itemE.gemData[j].mGem == null && itemE.gemData[j].mGemSlotState == EquipGemSlotState.Open && UIEquipDevelopData.HasGemToStudded(itemE, ref items))
                            {
                                pos = ItemManager.GetEquipPos(itemE.index.nDetailType);
                                break;
                            }
                        }
                    }

                    cache.tempData.Add(pos);
                }
                else if (key.Equals("targetreward_EquipRefinement"))
                {
                    List<uint> equipRoom = UIEquipDevelopData.GetCurEquipment();
                    ItemRoom bag = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
                    List<Item> valItems = null;
                    bool findIt = false;
                    int pos = -1;
                    // Finds the first equipped item whose genre and detail type match a bag
                    // equipment piece with random attributes whose requirements the player meets.
                    // The bag is scanned once, on the first equipped item, collecting candidates
                    // until a match; later equipped items are compared with that collected list.
                    // The result is that item's equipment position, or -1.
                    for (int i = 0; i < equipRoom.Count; i++)
                    {
                        Item itemE = ItemManager.instance.GetItemByID(equipRoom[i]);
                        if (valItems == null)
                        {
                            valItems = new List<Item>();
                            for (int j = 0; j < bag.width; j++)
                            {
                                for (int k = 0; k < bag.height; k++)
                                {
                                    uint id = bag.GetCell(j, k);
                                    if(id > 0)
                                    {
                                        Item valItem = ItemManager.instance.GetItemByID(bag.GetCell(j, k));
                                        if (valItem != null && valItem.IsEquip && valItem.randMaAtt.Length > 0 && ItemManager.IsMatchReq((valItem.info as ItemSetting.BASICPROP_EQUIPMENT).aryReq, null))
                                        {
                                            valItems.Add(valItem);
                                            if (itemE.index.nDetailType == valItem.index.nDetailType && itemE.index.nGenre == valItem.index.nGenre)
                                            {
                                                findIt = true;
                                                break;
                                            }
                                        }
                                    }

                                }

                                if (findIt)
                                {
                                    break;
                                }
                            }

                        }
                        else
                        {
                            for (int j = 0; j < valItems.Count; j++)
                            {
                                if (itemE.index.nDetailType == valItems[j].index.nDetailType && itemE.index.nGenre == valItems[j].index.nGenre)
                                {
                                    findIt = true;
                                    break;
                                }
                            }
                        }

                        if (findIt)
                        {
                            pos = ItemManager.GetEquipPos(itemE.index.nDetailType);
                            break;
                        }
                    }

                    cache.tempData.Add(pos);
                }

                return cache.tempData;
            }
            else
            {
                return mNewbieGuideData[key].tempData;
            }
        }
        return new List<object>();
    }


    /// <summary>
    /// Does nothing while not logged in or loading, and keeps the queue. Otherwise queued guides
    /// are re-checked in order and the first that passes starts; the whole queue is then cleared,
    /// so entries not started here need their event again.
    /// </summary>
    bool DelayDetectionInfo()
    {
        if(!mPlayerLogined || mSceneLoading)
        {
            return false;
        }

        bool ret = false;
        for (int i = 0; i < mDelayData.Count; i++)
        {
            if(canTrigger(mDelayData[i].info, mDelayData[i].data))
            {
                UIManager.Instance.mNewbieGuide.OnTrigger(mDelayData[i].info, false);
                ret = true;
                break;
            }
        }
        mDelayData.Clear();
        return ret;
    }

    /// <summary>
    /// Checks an event against the step set by RegisterEvent: for SYSTEM_OPEN with no words,
    /// whether the system named in the step's params is open; otherwise an exact match of params
    /// and words. On a match the UI moves past that step, the step is cleared, and true tells the
    /// caller the event was used up.
    /// </summary>
    bool DetectionContent(NGTriggerType nt, string triggerWords)
    {
        if(mUIData != null && mUIData.mCurrentDetectionConent != null && mUIData.mCurrentDetectionConent.mTriggerType == nt)
        {
            bool detection = false;
            if(nt == NGTriggerType.NGTT_SYSTEM_OPEN && string.IsNullOrEmpty(triggerWords))
            {
                if(OpenSystemManager.Instance.IsOpened(mUIData.mCurrentDetectionConent.mTriggerParams))
                {
                    detection = true;
                }
            }
            else if(mUIData.mCurrentDetectionConent.mTriggerParams.Equals(triggerWords))
            {
                detection = true;
            }

            if(detection)
            {
                UIManager.Instance.mNewbieGuide.OnTriggerCurrentContent();
                mUIData.mCurrentDetectionConent = null;
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Expects exactly four fields in genre, detail type, particular, level order; any other count
    /// gives a default index, and an unparsable field is left at 0.
    /// </summary>
    public ItemIndex ParseItemIndex(string[] gdpl)
    {
        ItemIndex itemIndex = new ItemIndex();
        if (gdpl.Length == 4)
        {
            int.TryParse(gdpl[0], out itemIndex.nGenre);
            int.TryParse(gdpl[1], out itemIndex.nDetailType);
            int.TryParse(gdpl[2], out itemIndex.nParticular);
            int.TryParse(gdpl[3], out itemIndex.nLevel);
        }
        return itemIndex;
    }
    /// <summary>
    /// Sets the step whose event DetectionContent waits for; ignored while there is no shared UI
    /// data.
    /// </summary>
    public void RegisterEvent(NewbieGuideContent content)
    {
        if (mUIData != null)
        {
            mUIData.mCurrentDetectionConent = content;
        }
    }

    /// <summary>
    /// Rebuilds the guide table from rows, skipping the first row as a header. Column 0 is the
    /// guide id and column 1 the row kind: 0 is a guide header, any other value is a content step
    /// added to the guide with that id. A header for an id already seen is ignored, and a step row
    /// before its header is dropped. mNewbieGuideData is kept across reloads.
    /// </summary>
    public void LoadTable(List<string[]> lines)
    {
        mNewbieGuide = new Dictionary<NGTriggerType, List<NewbieGuideInfo>>();
        for (int j = 1; j < lines.Count; ++j)
        {
            if (lines.Count > 1)
            {
                string[] array = lines[j];
                NewbieGuideInfo guide = null;
                int id = int.Parse(array[0]);
                // Looks up an existing guide with this id across every trigger list, so step rows
                // attach to their header whatever its type.
                foreach (var caches in mNewbieGuide.Values)
                {
                    bool last = false;
                    for (int i = 0; i < caches.Count; ++i)
                    {
                        if (caches[i].mId == id)
                        {
                            guide = caches[i];
                            last = true;
                            break;
                        }
                    }
                    if (last)
                    {
                        break;
                    }
                }
                int idx = int.Parse(array[1]);
                int index = 2;
                if (idx == 0)
                {
                    if (guide == null)
                    {
                        guide = new NewbieGuideInfo();
                        guide.mId = id;
                        // Header columns in order: follow-up id, trigger type, trigger words,
                        // level limit, one-time flag, params, operate, Lua flag, server-write
                        // flag.
                        guide.mPoId = int.Parse(array[index++]);
                        guide.mTriggerType = (NGTriggerType)int.Parse(array[index++]);
                        guide.mTriggerWords = array[index++];
                        guide.mLevelLimit = int.Parse(array[index++]);
                        guide.mOneTime = int.Parse(array[index++]) == 0 ? false : true;
                        guide.mParams = array[index++];
                        guide.mNewbieGuideOperate = int.Parse(array[index++]);
                        guide.mUseLua = (int.Parse(array[index++]) > 0) ? true : false;
                        guide.mWriteToServer = (int.Parse(array[index++]) > 0) ? true : false;
                        if (!mNewbieGuide.ContainsKey(guide.mTriggerType))
                        {
                            mNewbieGuide[guide.mTriggerType] = new List<NewbieGuideInfo>();
                        }
                        mNewbieGuide[guide.mTriggerType].Add(guide);
                        // Registers the trigger words as a cache key; without it
                        // GetNewbieGuideData returns an empty list for them.
                        if (!mNewbieGuideData.ContainsKey(guide.mTriggerWords))
                        {
                            mNewbieGuideData[guide.mTriggerWords] = new NewbieGuideData();
                        }
                    }
                }
                else
                {
                    if (guide != null)
                    {
                        if (guide.mGuideContent == null)
                        {
                            guide.mGuideContent = new List<NewbieGuideContent>();
                        }

                        NewbieGuideContent content = new NewbieGuideContent();
                        // Steps are numbered by arrival order, 0, 1, 2…, so step rows must follow
                        // their header in display order.
                        content.mStep = guide.mGuideContent.Count;
                        // The column is inverted: 0 makes the step cancelable, any other value
                        // does not.
                        content.mCanCanel = (int.Parse(array[index++]) == 0) ? true : false;
                        content.mTriggerType = (NGTriggerType)int.Parse(array[index++]);
                        content.mTriggerParams = array[index++];
                        // Invariant culture keeps "0.5" parsing the same whatever the device
                        // locale.
                        content.mDelay = float.Parse(array[index++], System.Globalization.CultureInfo.InvariantCulture);
                        content.mCircleAnchor = (UIAnchor.Side)int.Parse(array[index++]);
                        // The box column is "type,flip[,circle type]"; the circle type defaults to
                        // Circle when the third field is missing.
                        string[] boxPars = array[index++].Split(',');
                        content.mBoxType = (eNewbieGuideBoxType)int.Parse(boxPars[0]);
                        content.mFilpBox = int.Parse(boxPars[1]) > 0;
                        if(boxPars.Length > 2)
                        {
                            content.mCircleType = (eNewBieGuideCircleType)int.Parse(boxPars[2]);
                        }
                        else
                        {
                            content.mCircleType = eNewBieGuideCircleType.Circle;
                        }
                        string[] zPars = array[index++].Split(',');
                        // The layer column is "layer,order": 0 puts the circle on Layers.Top, any
                        // other value on Layers.NGUI.
                        content.mCircleLayer = (int.Parse(zPars[0]) == 0) ? Layers.Top : Layers.NGUI;
                        content.mCircleOrder = int.Parse(zPars[1]);
                        content.mCirclePath = array[index++];
                        string[] pPars = array[index++].Split(',');
                        // Position and scale columns are "x,y" pairs parsed with invariant
                        // culture.
                        content.mCirclePos = new Vector2(float.Parse(pPars[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(pPars[1], System.Globalization.CultureInfo.InvariantCulture));
                        string[] sPars = array[index++].Split(',');
                        content.mCircleScale = new Vector2(float.Parse(sPars[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(sPars[1], System.Globalization.CultureInfo.InvariantCulture));
                        content.mPressType = (NGPressType)int.Parse(array[index++]);
                        content.mReceiver = array[index++];
                        content.mBtnName = array[index++];
                        content.mTriggerFunction = array[index++];
                        content.mAudioName = array[index++];
                        // The '\n' argument turns each "{0}" in the table text into a line break,
                        // e.g. "Tap here{0}to continue" becomes two lines.
                        content.mContentText = string.Format(array[index++], '\n');
                        guide.mGuideContent.Add(content);
                        // Set after Add, but content is the same object now in the list, so the
                        // stored step receives the value.
                        content.mQTETime = float.Parse(array[index++], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

            }
        }
    }
}
