/*
 * Drives the small world boss panel. Init shows the entries left today and asks the server for
 * boss states. The reply builds one level tab per configured section and switches one on.
 * Switching a tab on fills the boss grid for that level, and building that grid clicks its first
 * entry. Object names carry data after an underscore (TabItem_<level>, BossItem_<id>), which the
 * handlers parse back. ShowTip and ShowBossTip mark a tab or boss only when the boss is alive, the
 * player is within 199 levels above the boss level and entries remain today.
 */
using System;
using System.Collections.Generic;

using Networking;
using UnityEngine;

public class WorldBossSmallItem : WorldBossItemBase
{

	public const int TASKGROUP = 3119;
	public const int TASKCOUNT = 12;
	
	private const int MAXDALYCOUNT = 3;
	
	
	public UILabel labKilledBy;
	public GameObject m_killByParent;
	
	public GameObject m_teamBtn;
	public GameObject m_goBtn;
	
	public GameObject ruleTips;
	
    public UIGrid mBossGrid;

    public UIScrollView mBossScrollView;

    public SmallBossItem mBossItem;

    public UIMainGeneralItem mDayCount;

    public UIMainGeneralItem[] mEnterLimit;

    /// <summary>
    /// Section levels in tab order, so a tab's index is also an index into this list.
    /// </summary>
    List<int> mSectionList = null;

    /// <summary>
    /// Bosses of the selected section; OnToggleChange fills it and OnBossItemCallBack reads it by
    /// entry index.
    /// </summary>
    List<WorldBossItemInfo> mBossList = null;

    public override eFunctionType GetFunctionType()
    {
        return eFunctionType.eFT_WorldBossSmall;
    }

    protected override void Init()
    {
        base.Init();

        // The task value counts entries used today. For example, 1 used leaves 2 and shows 2/3.
        int count=Player.me.GetTaskValue(TASKGROUP, TASKCOUNT);
        int dayLimit = MAXDALYCOUNT - count;

        this.mDayCount.mDes.text = string.Format("{0}/{1}", dayLimit, MAXDALYCOUNT);

        // The listener is added before the request so the reply is received; UnInit removes it
        // again.
        Messenger<List<BossStateInfo>>.AddListener("Key_GetSmallWorldBossStateInfo", S2cGetBossStateInfo);
        RemoteProcedureCall.CallServerScript("WorldBossCmd", "GetSmallBossState");
    }

    protected override void UnInit()
    {
        base.UnInit();

        Messenger<List<BossStateInfo>>.RemoveListener("Key_GetSmallWorldBossStateInfo", S2cGetBossStateInfo);

    }

    void S2cGetBossStateInfo(List<BossStateInfo> info)
    {
        mBossStateInfo = info;
        mSectionList = WorldBossSetting.Instance.GetBossLevelSectionList(eFunctionType.eFT_WorldBossSmall);
        // Creates one tab per section level and sets up each one through OnTabItemCallBack with
        // its index.
        UIHelper.InitItem<UIMainGeneralItem>(leftGrid.transform, leftBtnItem, mSectionList.Count,
                                             OnTabItemCallBack);

        leftGrid.Reposition();
		
		ShowTip();
    }

    void OnTabItemCallBack(UIMainGeneralItem item, int index)
    {
        int level = mSectionList[index];

        // OnToggleChange reads the level back from the part of this name after the underscore.
        item.name = "TabItem_" + level;
        item.mDes.text = string.Format("{0}級", level);

        item.mExtObj.GetComponent<UIToggle>().Set(false);
		
		
		
		// Selects the last section whose level is below the player's level; if none is, the first
		// section is selected.
		int jumpIndex=0;
		// Example: with sections 1, 100 and 200 and player level 150, jumpIndex becomes 1. At
		// player level 1 no section is lower, so it stays 0.
		for(int i=0; i<mSectionList.Count; i++)
		{
			if(mSectionList[i]<Player.me.GetLevel())
			{
				jumpIndex=i;
			}
		}
        if (index == jumpIndex)
        {
            item.mExtObj.GetComponent<UIToggle>().Set(true);
        }

    }

    public override void OnClickEvent(GameObject obj)
    {
		
        // For example, BossItem_5 splits into the tag BossItem and boss ID 5.
        string[] name = obj.name.Split('_');
        
        if (name[0]=="BossItem")
        {
            // Turns off the previous entry's highlight so that only one entry shows it.
            if (curSelectItem != null)
            {
                curSelectItem.mExtSpr.gameObject.SetActive(false);
            }

            UIMainGeneralItem item = obj.GetComponent<UIMainGeneralItem>();

            curSelectItem = item;

            curSelectItem.mExtSpr.gameObject.SetActive(true);


            int index = Int32.Parse(name[1]);
            ShowRightById(index);
        }
        else if (name[0] == "enterWar")
        {
            WorldBossSmallItemInfo targetInfo = (mInfo as WorldBossSmallItemInfo);
            UIManager.Instance.CloseUI("UIWorldBoss", true);
            RemoteProcedureCall.CallServerScript("WorldBossCmd", "ApplyInSmallBoss", targetInfo.index);
        }
		
		else if(name[0] == "fastMakeTeam")
		{
			DoMakeTeam();
		}
		
		else if(name[0] == "goshop")
		{
			UIManager.Instance.OpenUI("UIIBShop", new UIIBshopData(eFunctionType.eFT_JingLing, ""));
		}
		
    }

	void DoMakeTeam()
	{
		UIManager.Instance.CloseUI("UIWorldBoss",true);
		
		int makeTeamIndex = (int)eTEAM_TYPE.eTEAM_WorldBoss;
		int mapId = 0;

		// mapId stays 0 when there are no team targets; otherwise the first target's ID goes to
		// the team UI.
		List<TeamTargetInfo> iList = TeamSetting.Instance.GetTeamTargetInfos(makeTeamIndex);
		if (iList != null)
		{
			mapId = iList[0].mTargetId;
		}
		
		// A player outside a team and a captain each open the team UI with the target (the captain
		// also with true); any other member opens it with no data.
		if (!TeamMgr.Instance.IsInTheTeam())
		{
			UIManager.Instance.OpenUI("UITeam", new UITeamData(mapId));
			return;
		}
		
		if (TeamMgr.Instance.IsCaptain())
		{
			UIManager.Instance.OpenUI("UITeam", new UITeamData(true, mapId));
			return;
		}
		
		UIManager.Instance.OpenUI("UITeam");
	}

    public override void Init(WorldBossItemInfo info, BossStateInfo state)
    {
        base.Init(info, state);

        WorldBossSmallItemInfo subInfo = (info as WorldBossSmallItemInfo);

        // Slots 0 to 2 show the required battle points, the boss level and the first refresh time
        // in seconds.
        this.mEnterLimit[0].mDes.text = subInfo.reqBattlePoint.ToString();
        this.mEnterLimit[1].mDes.text = subInfo.bossLevel.ToString() + "級";
        this.mEnterLimit[2].mDes.text = subInfo.RefreshTimeList[0].ToString() + "秒";

        bool killed = !state.bLive;

        if (killed)
        {
			if(string.IsNullOrEmpty(state.killerName))
			{
				labKilledBy.text="";
			}
			else
			{
            	labKilledBy.text = state.killerName;
			}
			m_killByParent.SetActive(true);
			
            // curSelectItem is the entry last clicked in OnClickEvent; it stays greyed with its
            // extra label shown while the boss is dead.
            curSelectItem.mIcon.color = Color.grey;
            curSelectItem.mExtLabel.gameObject.SetActive(true);

            // Any revive time other than 0 leaves the label text as it was.
            if (state.nRevTime == 0)
            {
                curSelectItem.mExtLabel.text = "未刷新";
            }
            

        }
        else
        {
			labKilledBy.text="";
			m_killByParent.SetActive(false);
			
            curSelectItem.mExtLabel.gameObject.SetActive(false);
            curSelectItem.mIcon.color = Color.white;
        }
		
		m_teamBtn.SetActive(true);
		
		m_goBtn.GetComponent<Collider>().enabled=true;
		m_goBtn.transform.Find("Sprite").GetComponent<UISprite>().color=Color.white;
		
		InitBtnState(info,state);
    }
	
	protected override void ShowTip()
	{
		// Assumes the left grid's children match mSectionList in order and count.
		List<Transform> sectionList=leftGrid.GetChildList();
		for(int i=0; i<sectionList.Count; i++)
		{
			int level = mSectionList[i];
			List<WorldBossItemInfo> tempList = WorldBossSetting.Instance.GetBossList(level, eFunctionType.eFT_WorldBossSmall);
			bool show=false;
			
			for(int j=0; j<tempList.Count; j++)
			{
				BossStateInfo state=GetStateInfoById(tempList[j].index);
				int count=Player.me.GetTaskValue(TASKGROUP, TASKCOUNT);
        		int dayLimit = MAXDALYCOUNT - count;
				
				if(state.bLive && Player.me.GetLevel()>=tempList[j].bossLevel && Player.me.GetLevel()<=tempList[j].bossLevel+199 && dayLimit>0)
				{
					show=true;
					break;
				}
			}
			
			if(show)
			{
				sectionList[i].GetComponent<UIMainGeneralItem>().mIcon.gameObject.SetActive(true);
			}
			else
			{
				sectionList[i].GetComponent<UIMainGeneralItem>().mIcon.gameObject.SetActive(false);
			}
		}
		
		ShowBossTip();
	}
	
	protected void ShowBossTip()
	{
		List<Transform> bossList=mBossGrid.GetChildList();
		for(int i=0; i<bossList.Count; i++)
		{
			UIMainGeneralItem bossItem=bossList[i].GetComponent<UIMainGeneralItem>();
			// Every marker is hidden first, so only bosses that pass the check below show one.
			bossItem.mExtObj.SetActive(false);
			string[] itemName=bossList[i].name.Split('_');
			// Child names must have the form prefix_<id>, or Int32.Parse throws.
			int index = Int32.Parse(itemName[1]);
			WorldBossItemInfo itemInfo = WorldBossSetting.Instance.GetBossItemById(index, GetFunctionType());
			
			BossStateInfo state=GetStateInfoById(index);
			int count=Player.me.GetTaskValue(TASKGROUP, TASKCOUNT);
			int dayLimit = MAXDALYCOUNT - count;
			if(state.bLive && Player.me.GetLevel()>=itemInfo.bossLevel && Player.me.GetLevel()<=itemInfo.bossLevel+199 && dayLimit>0)
			{
				bossItem.mExtObj.SetActive(state.bLive);
			}
		}
	}
	
	void InitBtnState(WorldBossItemInfo info, BossStateInfo state)
	{
		int playerLvl=Player.me.GetLevel();
		
		// Same level window as the tips: a boss level of 100 accepts player levels 100 to 299.
		// mDes is hidden in both branches; only mExtObj depends on the level.
		if(playerLvl>=info.bossLevel && playerLvl<=info.bossLevel+199)
		{			
			btnInfo.mDes.gameObject.SetActive(false);
			btnInfo.mExtObj.SetActive(true);
		}
		else
		{
			btnInfo.mDes.gameObject.SetActive(false);
			btnInfo.mExtObj.SetActive(false);
		}
	}

    public void OnToggleChange()
    {
        // Toggle events also fire when a toggle switches off; only a toggle switching on rebuilds
        // the boss list.
        if (!this.enabled || null == UIToggle.current)
        {
            return;
        }

        if (UIToggle.current.value)
        {
            // The toggle sits under its tab, whose name TabItem_<level> holds the level.
            Transform tran = UIToggle.current.transform.parent;
            string[] name = tran.name.Split('_');
            int level = Convert.ToInt32(name[1]);

            mBossList = WorldBossSetting.Instance.GetBossList(level, eFunctionType.eFT_WorldBossSmall);


            UIHelper.InitItem<SmallBossItem>(mBossGrid.transform, mBossItem, mBossList.Count,
                                             OnBossItemCallBack);

            mBossGrid.Reposition();
            this.mBossScrollView.ResetPosition();
			ShowBossTip();
        }

    }
	
	public void ShowTips()
	{
		this.ruleTips.SetActive(true);
	}
	
	public void CloseTips()
	{
		this.ruleTips.SetActive(false);
	}


    void OnBossItemCallBack(SmallBossItem item, int index)
    {
        WorldBossItemInfo info = mBossList[index];
        BossStateInfo state = this.GetStateInfoById(info.index);

        item.InitBossState(info, state);

        // Passes the state's revive time minus GameUtils.GetTime().
        item.InitReviveTime(state.nRevTime - (int)GameUtils.GetTime());

        // Building entry 0 clicks it, so opening a section selects its first boss when the entry's
        // name starts with BossItem_.
        if (index == 0)
        {
            this.OnClickEvent(item.gameObject);
        }
    }

}
