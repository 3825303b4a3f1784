/*
 * Shows the field world-boss panel. Init registers for the state reply and requests it; the reply
 * stores the states, redraws the selected boss and refreshes the tips. Clicking enter closes the
 * panel, walks the player to the boss position and starts auto-fight on arrival.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldBossItem : WorldBossItemBase
{
    public UILabel labKilledBy;
    public GameObject m_killByParent;
    public GameObject m_teamBtn;
    public GameObject m_goBtn;

    public override eFunctionType GetFunctionType()
    {
        return eFunctionType.WorldBoss;
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        // base.OnClickEvent handles the click first; then the full object name is matched, not a
        // split prefix.
        switch (obj.name)
        {
            case "enterWar":
                {
                    UIManager.Instance.CloseUI("UIWorldBoss");
                    // The player's AI is stopped before pathing. When the path to the boss's map
                    // and position completes, AutoEnterWar turns on auto-fight and the main UI
                    // fight mode.
                    PlayerManager.Instance.OnClickStopMainPlayerAI();
                    MapPos pos = new MapPos()
                    {
                        mapId = mInfo.mapId,
                        posX = mInfo.Pos.x,
                        posY = mInfo.Pos.y
                    };
                    AutoPath.GotoPos(pos, new AutoPathCallBack(this.AutoEnterWar, 0, eAutoPathTargetType.pos));
                    break;
                }
            case "fastMakeTeam":
                {
                    DoMakeTeam();
                    break;
                }
            case "goshop":
                {
                    UIManager.Instance.OpenUI("UIIBShop", new UIIBshopData(eFunctionType.IBShop_Boss, ""));
                    break;
                }
        }
    }

    protected override void Init()
    {
        base.Init();
        Messenger<List<BossStateInfo>>.AddListener("Key_GetWorldBossStateInfo", S2cGetBossStateInfo);
        Networking.RemoteProcedureCall.CallServerScript("WorldBossCmd", "GetBossState");
    }

    protected override void UnInit()
    {
        base.UnInit();
        Messenger<List<BossStateInfo>>.RemoveListener("Key_GetWorldBossStateInfo", S2cGetBossStateInfo);
    }

    /// <summary>
    /// Stores the states and redraws curSelectItem before ShowTip, so both use the new data.
    /// </summary>
    private void S2cGetBossStateInfo(List<BossStateInfo> info)
    {
        mBossStateInfo = info;
        Init(curSelectItem);
        ShowTip();
    }

    /// <summary>
    /// Closes the panel and opens the team UI preset to the first type-16 team target. The form
    /// depends on whether the player is outside a team, a captain or a member.
    /// </summary>
    private void DoMakeTeam()
    {
        UIManager.Instance.CloseUI("UIWorldBoss");

        int targetType = 16;
        int targetId = 0;
        List<TeamTargetInfo> teamTargetList = Singleton<TeamSetting>.Instance.GetTeamTargetInfos(targetType);
        if (teamTargetList != null)
        {
            targetId = teamTargetList[0].mTargetId;
        }

        if (false == TeamMgr.Instance.IsInTheTeam())
        {
            UIManager.Instance.OpenUI("UITeam", new UITeamData(targetId));
        }
        else if (TeamMgr.Instance.IsCaptain())
        {
            UIManager.Instance.OpenUI("UITeam", new UITeamData(true, targetId));
        }
        else
        {
            UIManager.Instance.OpenUI("UITeam");
        }
    }

    private void AutoEnterWar(int parm)
    {
        AutoFight.instance.StartFight();
        UIManager.Instance.mUIMain.SwitchFight(true);
    }


    public override void Init(WorldBossItemInfo info, BossStateInfo state)
    {
        base.Init(info, state);

        // For a dead boss (bOpen true) the killer name is shown, or an empty label if there is
        // none; a live boss shows a dash placeholder.
        bool bOpen = !state.bLive;
        if (bOpen)
        {
            if (string.IsNullOrEmpty(state.killerName))
            {
                labKilledBy.text = "";
            }
            else
            {
                labKilledBy.text = state.killerName;
            }
        }
        else
        {
            labKilledBy.text = "- - - - - - -";
        }

        m_teamBtn.SetActive(true);
        m_goBtn.GetComponent<Collider>().enabled = true;
        m_goBtn.transform.Find("Sprite").GetComponent<UISprite>().color = Color.white;

        InitBtnState(info, state);
    }

    private void InitBtnState(WorldBossItemInfo info, BossStateInfo state)
    {
        // A dead boss hides the button. A live one shows it while the level is at most bossLevel +
        // 199, with no lower bound: bossLevel 100 allows any level up to 299.
        if (!state.bLive)
        {
            btnInfo.mDes.gameObject.SetActive(false);
            btnInfo.mExtObj.SetActive(false);
            return;
        }

        int level = Player.me.GetLevel();
        if (level <= info.bossLevel + 199)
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

}
