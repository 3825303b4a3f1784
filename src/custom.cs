/*
 * Lists the home world bosses for the current map section. On enable it subscribes to a state
 * message and asks the server script for the section's boss states. The reply fills the grid and
 * names each row so that it sorts by boss level and can be clicked. Each fixed step refreshes each
 * row's status, and a click sends the player to the boss position. The Glb subclass changes only
 * the function type, the message key and the server function.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using LuaInterface;
using Networking;

public class HomeWorldBossSelMenu : MonoBehaviour
{
    public UIGrid itemGrid;
    public UIMainGeneralItem itemTemp;

    /// <summary>
    /// Server reply that every other method reads. It stays null until the first reply, and
    /// FixedUpdate waits for it.
    /// </summary>
    protected List<BossStateInfo> mBossStateInfo;

    void OnEnable()
    {
        Init();
    }

    void OnDisable()
    {
        UnInit();
    }

    public virtual eFunctionType GetFunctionType()
    {
        return eFunctionType.eFunctionType_HomeWorldBossInfo;
    }

    /// <summary>
    /// The listener is added before the request is sent, so the reply cannot arrive unhandled.
    /// </summary>
    protected virtual void Init()
    {
        Messenger<List<BossStateInfo>>.AddListener("Key_GetHomeWorldBossStateInfo", S2cGetBossStateInfo);

        int section = Singleton<WorldBossSetting>.Instance.GetHomeBossLevelSection(LevelManager.currentMapId, GetFunctionType());
        RemoteProcedureCall.CallServerScript("WorldBossCmd", "GetHomeBossState", section);
    }

    protected virtual void UnInit()
    {
        Messenger<List<BossStateInfo>>.RemoveListener("Key_GetHomeWorldBossStateInfo", S2cGetBossStateInfo);
    }

    /// <summary>
    /// Existing grid children are reused first, extra rows are cloned from itemTemp, and leftover
    /// children are hidden.
    /// </summary>
    protected void S2cGetBossStateInfo(List<BossStateInfo> stateInfo)
    {
        mBossStateInfo = stateInfo;
        int childNum = itemGrid.transform.childCount;
        int childNumUsed = 0;

        for (int i = 0; i < mBossStateInfo.Count; ++i)
        {
            UIMainGeneralItem mainItem = null;

            if (childNumUsed < childNum)
            {
                mainItem = itemGrid.transform.GetChild(childNumUsed++).GetComponent<UIMainGeneralItem>();
            }
            else
            {
                mainItem = UIBase.Instantiate(itemTemp.gameObject, itemGrid.transform, i.ToString()).GetComponent<UIMainGeneralItem>();
            }

            // The nCount value of each state entry is the key passed to GetBossItemById.
            WorldBossItemInfo info = Singleton<WorldBossSetting>.Instance.GetBossItemById(mBossStateInfo[i].nCount, GetFunctionType());
            NpcTemplate template = NpcSet.instance.GetNpcTemplate(info.bossId, SERIES_TYPE.series_none, 0);
            mainItem.mDes.text = string.Format("{0}({1}級)", template.szName,info.bossLevel);

            // The zero-padded level makes the alphabetic sort follow boss level, and the part
            // after the underscore is the list index that the click handler reads. For example,
            // level 35 at index 2 gives "0035_2".
            mainItem.name = string.Format("{0:0000}_{1}", info.bossLevel, i);
            mainItem.gameObject.SetActive(true);
        }

        while (childNumUsed < childNum)
        {
            itemGrid.transform.GetChild(childNumUsed++).gameObject.SetActive(false);
        }

        // Alphabetic sorting uses the names set above.
        itemGrid.sorting = UIGrid.Sorting.Alphabetic;
        itemGrid.Reposition();
    }

    void FixedUpdate()
    {
        if(mBossStateInfo == null)
            return;

        for (int i = 0; i < mBossStateInfo.Count; ++i)
        {
            // The child at position i is taken as the row for entry i.
            UIMainGeneralItem mainItem = itemGrid.transform.GetChild(i).GetComponent<UIMainGeneralItem>();
            WorldBossItemInfo info = Singleton<WorldBossSetting>.Instance.GetBossItemById(mBossStateInfo[i].nCount, GetFunctionType());
            // A player more than 199 levels above the boss gets a fixed label. For example, boss
            // level 50 and player level 250 gives 250 > 249.
            if (Player.me.GetLevel() > info.bossLevel + 199)
            {
                mainItem.mExtObj.SetActive(false);
                mainItem.mExtLabel.gameObject.SetActive(true);
                mainItem.mExtLabel.text = "無收益";
            }
            else if (mBossStateInfo[i].bLive || mBossStateInfo[i].nRevTime - GameUtils.GetTime() < 0)
            {
                mainItem.mExtObj.SetActive(true);
                mainItem.mExtLabel.gameObject.SetActive(false);
            }
            else
            {
                mainItem.mExtObj.SetActive(false);
                mainItem.mExtLabel.gameObject.SetActive(true);
                mainItem.mExtLabel.text = UIHelper.ChangeTime(mBossStateInfo[i].nRevTime - GameUtils.GetTime());
            }
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // For "0035_2", the second part parses to index 2, which selects mBossStateInfo[2]. A name
        // without an underscore, or with a non-numeric index, only closes the menu.
        string[] str = obj.name.Split('_');

        if (str.Length > 1)
        {
            int index = 0;

            if (int.TryParse(str[1], out index))
            {
                PlayerManager.Instance.OnClickStopMainPlayerAI();
                WorldBossItemInfo info = Singleton<WorldBossSetting>.Instance.GetBossItemById(mBossStateInfo[index].nCount, GetFunctionType());             
                // The link string is ",mapId,x,y", built from the boss map and position.
                PosLink.OnClick(string.Format(",{0},{1},{2}", info.mapId, info.Pos.x, info.Pos.y), true);
            }
        }

        // The menu closes after every click, whether or not a link was followed.
        gameObject.SetActive(false);
    }
}

public class HomeWorldBossGlbSelMenu : HomeWorldBossSelMenu
{
    public override eFunctionType GetFunctionType()
    {
        return eFunctionType.eFunctionType_HomeWorldBossGlbInfo;
    }

    /// <summary>
    /// Same steps as the base Init, but with the Glb message key and server function.
    /// </summary>
    protected override void Init()
    {
        Messenger<List<BossStateInfo>>.AddListener("Key_GetHomeWorldBossGlbStateInfo", S2cGetBossStateInfo);

        int section = Singleton<WorldBossSetting>.Instance.GetHomeBossLevelSection(LevelManager.currentMapId, GetFunctionType());
        RemoteProcedureCall.CallServerScript("WorldBossCmd", "GetHomeBossStateGlb", section);
    }

    protected override void UnInit()
    {
        Messenger<List<BossStateInfo>>.RemoveListener("Key_GetHomeWorldBossGlbStateInfo", S2cGetBossStateInfo);
    }
}
