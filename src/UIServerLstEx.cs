/*
 * Runs the login screen's server picker. The left column lists server groups through a
 * ScrollViewExtension: group 0 holds recent logins, and group n covers server indexes
 * (n-1)*mServerGroupCount+1 to n*mServerGroupCount. The right column lists the servers of the
 * selected group and reuses grid children between refreshes. A server is hidden when its version
 * string parses higher than the client's. Picking a server or closing the list writes the chosen
 * id back to ServerLstMgr and hands control to mLoginUI.ShowSelectServer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIServerLstEx : MonoBehaviour
{
    public UILogin mLoginUI;

    public UIScrollView mServerGroupView;
    public UIGrid mServerGroupGrid;
    public UIMainGeneralItem mServerGroupTemp;
    /// <summary>
    /// Servers per group. It drives the group count, the range labels and the per-group list limit.
    /// The scroll view's showCount of 10 is set separately in Display.
    /// </summary>
    public int mServerGroupCount = 10;

    /// <summary>
    /// 选择组icon name
    /// </summary>
    string mSelGroupIconName = "ts_btn01";

    /// <summary>
    /// 未选择组icon name
    /// </summary>	
    string mUnSelGroupIconName = "ts_btn02_zi";

    public UIScrollView  mServerView;
    public UIGrid        mServerGrid;
    public UIMainGeneralItem mServerTemp;

    public GameObject mSeverItemSelObj;

    /// <summary>
    /// Group 0 means recent logins. The value persists between Display calls unless
    /// RefreshGroupList finds it out of range.
    /// </summary>
    int mCurSelGroupId;
    int mCurSelServerId;

    /// <summary>
    /// 分组数目列表
    /// </summary>
    List<int> mGroupList = new List<int>();

    /// <summary>
    /// Created on the first Display call. It builds and recycles the group buttons and calls
    /// OnRefreshGroupItem for each one.
    /// </summary>
    ScrollViewExtension mExtension;

    bool mInit;

    void Awake()
    {
        // Awake sets mInit and nothing here clears it; the scroll extension in Display is built
        // once, whenever it does not yet exist.
        mInit = true;
    }

	void OnEnable () 
    {
        // While the list is open, the no-return-button event closes it. OnDisable removes the
        // handler again.
        Singleton<GameReturn>.Instance.noneReturnBtn += CloseServerLst;
	}

    void OnDisable()
    {
        Singleton<GameReturn>.Instance.noneReturnBtn -= CloseServerLst;
    }

    void Start()
    {
        // Looks up a nested label by child path and sets its text. The step is skipped silently if
        // either the child or the label is missing.
        Transform tan = this.transform.Find("stateDes/state (1)");
        if (tan != null)
        {
            UILabel des = tan.gameObject.GetComponentInChildren<UILabel>(true);
            if(des != null)
            {
                des.text = "火爆";
            }
        }
    }
	
    /// <summary>
    /// 打开服务器列表
    /// </summary>
    public void Display()
    {
        // Added only once, so repeated Display calls do not stack extensions or handlers.
        if (!mExtension)
        {
            mExtension = mServerGroupView.gameObject.AddComponent<ScrollViewExtension>();
            mExtension.grid = mServerGroupGrid;
            mExtension.mScrollView = mServerGroupView;
            mExtension.itemTemp = mServerGroupTemp.gameObject;

            mExtension.scrollData = new SViewItem.Data() { showCount = 10 };

            mExtension.onUpdateItem += OnRefreshGroupItem;
        }

        // Deactivating the template while the grid hides inactive children keeps the template out
        // of the layout.
        mServerGroupGrid.hideInactive = true;
        mServerGroupTemp.gameObject.SetActive(false);

        gameObject.SetActive(true);
        // Starts from the server index stored in ServerLstMgr, so reopening the list marks the
        // current choice.
        mCurSelServerId = ServerLstMgr.Instance.mServerLstIdx;
        // The group list is built first because it may reset mCurSelGroupId to 0 before the server
        // list reads it.
        RefreshGroupList();
        RefreshServerLst();
    }

    /// <summary>
    /// 响应函数
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        // Buttons are named like serverGroupId_3 or server_05, and the text after '_' is the id.
        string[] subStr = obj.name.Split('_');
        switch(subStr[0])
        {
            case "serverGroupId":
                {
                    int result = 0;
                    if (!int.TryParse(subStr[1],out result))
                        break;

                    // Clicking the group that is already selected does nothing.
                    if (mCurSelGroupId == result)
                    {
                        break;
                    }

                    //更换分组按钮背景
                    Transform pre = mServerGroupGrid.transform.Find(string.Format("serverGroupId_{0}", mCurSelGroupId));
                    // The previously selected button may no longer exist under that name after
                    // scroll recycling, so the old sprite is only reset when it is found.
                    if (pre)
                    {
                        pre.GetComponent<UIButton>().normalSprite = mUnSelGroupIconName;
                    }

                    obj.GetComponent<UIButton>().normalSprite = mSelGroupIconName;

                    mCurSelGroupId = result;

                    //刷新服务器列表
                    RefreshServerLst();
                }
                break;

            case "server":
                {
                    int result = 0;
                    if (!int.TryParse(subStr[1],out result))
                        break;
                    
                    // The id comes from the object name, so "server_05" gives 5.
                    mCurSelServerId = result;

                    mSeverItemSelObj.transform.localPosition = obj.transform.localPosition;
                    mSeverItemSelObj.gameObject.SetActive(true);

                    // Picking a server closes the list at once, which commits the selection.
                    CloseServerLst();
                }
                break;
            case "btnCloseServerLst":
                CloseServerLst();
                break;
        }
    }

    /// <summary>
    /// 关闭服务器列表
    /// </summary>
    public void CloseServerLst()
    {
        // The guard makes a second call a no-op, so a server click and the return button cannot
        // commit twice.
        if(gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            // The chosen server is stored before SetRecommendServer and the login screen update
            // run.
            ServerLstMgr.Instance.mServerLstIdx = mCurSelServerId;
            ServerLstMgr.Instance.SetRecommendServer();
            mLoginUI.ShowSelectServer();
        }
    }

    /// <summary>
    /// Converts "a.b.c" to a*10000+b*100+c, so "1.2.3" gives 10203. A string without exactly three
    /// parts, or with a non-numeric part, gives 99999999.
    /// </summary>
    int VersionParse(string info)
    {
        string [] version = info.Split('.');
        if(version.Length != 3)
        {
            return 99999999;
        }

        try
        {
            return int.Parse(version[0])*10000 + int.Parse(version[1])*100 + int.Parse(version[2]);
        }
        catch
        {
            return 99999999;
        }
    }

    bool enableDisplayServer(ServerInfo info)
    {
        // A server is shown only if its version is at or below the client's. An unparsable server
        // version is hidden unless the client version is also unparsable, because 99999999 <=
        // 99999999.
        return VersionParse(info.verInfo) <= VersionParse(GameData.Instance.mVersion);
    }

    /// <summary>
    /// 刷新组列表数据
    /// </summary>
    void RefreshGroupList()
    {
        // Collects the nSvrIdx of each displayable server into indexDic and tracks the largest
        // one.
        Dictionary<int, ServerInfo>.Enumerator itr = ServerLstMgr.Instance.mServerInfoLst.GetEnumerator();

        int MaxGroupID = 0;

        Dictionary<int, bool> indexDic = new Dictionary<int, bool>();
        
        while (itr.MoveNext())
        {
            if(!enableDisplayServer(itr.Current.Value))
                continue;
            
            indexDic[itr.Current.Value.nSvrIdx] = true;
            if (itr.Current.Value.nSvrIdx > MaxGroupID)
            {
                MaxGroupID = itr.Current.Value.nSvrIdx;
            }
        }

        // This is ceiling division. A highest index of 23 with groups of 10 gives 2, plus 1 for
        // the remainder, makes 3. Adding the recent group gives 4 ids, 0 to 3.
        int CurGroupCount = MaxGroupID / mServerGroupCount;

        if (MaxGroupID % mServerGroupCount != 0)
        {
            CurGroupCount += 1;
        }

        //加上最近登录
        CurGroupCount += 1;

        // A previously selected group that no longer exists falls back to recent logins.
        if (mCurSelGroupId >= CurGroupCount)
        {           
            mCurSelGroupId = 0;
        }

        mGroupList.Clear();
        // The recent group is always first. The numbered groups follow from highest to lowest, and
        // only groups containing at least one displayable index are added. For example, indexes 3
        // and 23 give the list 0, 3, 1.
        mGroupList.Add(0);
        for (int i = CurGroupCount-1; i >= 1; i--)
        {
            int index = i;
            bool haveServer = false;
            int minSvrId = (index - 1) * mServerGroupCount + 1;
            int maxSvrId = index * mServerGroupCount;
            for(int j =minSvrId; j <= maxSvrId; ++j)
            {
                if(indexDic.ContainsKey(j))
                {
                    haveServer = true;
                    break;
                }
            }
            if(haveServer)
            {
                mGroupList.Add(i);
            }                    
        }

        // Rebuilds the scroll items for the new count. The extension exists only after Display has
        // run once.
        if (mExtension)
            mExtension.Init(mGroupList.Count, true);
    }

    void OnRefreshGroupItem(GameObject obj, int index)
    {
        UIMainGeneralItem gen = obj.GetComponent<UIMainGeneralItem>();

        // index is the scroll position, and mGroupList maps it to the group id.
        int id = mGroupList[index];

        gen.name = string.Format("serverGroupId_{0}", id);

        if (id == 0)
        {
            gen.mDes.text = "最近登入";
            gen.mExtSpr.gameObject.SetActive(false);
        }
        else
        {
            gen.mExtSpr.gameObject.SetActive(false);
            // For example, id 2 with groups of 10 shows "11~20服".
            gen.mDes.text = string.Format("{0}~{1}服", (id - 1) * mServerGroupCount + 1, id * mServerGroupCount);
        }

        // Recycled buttons get their sprite reset here to match the current selection.
        gen.GetComponent<UIButton>().normalSprite = (id == mCurSelGroupId ? mSelGroupIconName : mUnSelGroupIconName);
    }

    /// <summary>
    /// 刷新服务器列表
    /// </summary>
    void RefreshServerLst()
    {
        // Existing grid children are reused in order. Extra items are instantiated from
        // mServerTemp, and leftovers are hidden at the end.
        int childCount = mServerGrid.transform.childCount;
        int curChildCount = 0;
        UIMainGeneralItem selItem = null;

        // Recent logins are listed in their stored order. Ids unknown to ServerLstMgr and
        // version-filtered servers are skipped.
        if(mCurSelGroupId == 0)
        {
            if (ServerLstMgr.Instance.mLastLoginInfo != null)
            {
                List<CRecordServerItem> srvItem = ServerLstMgr.Instance.mLastLoginInfo.mLocalSvrLst;

                for (int i = 0; i < srvItem.Count; ++i)
                {
                    ServerInfo info = ServerLstMgr.Instance.getServerInfo(srvItem[i].mSvrId);
                    if (info == null)
                        continue;
                    if (!enableDisplayServer(info))
                        continue;

                    UIMainGeneralItem uitem = null;

                    if (curChildCount < childCount)
                    {
                        uitem = mServerGrid.transform.GetChild(curChildCount++).
                            GetComponent<UIMainGeneralItem>();
                        uitem.gameObject.SetActive(true);
                    }
                    else
                    {
                        GameObject obj = UIBase.Instantiate(mServerTemp.gameObject, mServerGrid.transform, "");

                        uitem = obj.GetComponent<UIMainGeneralItem>();
                    }

                    uitem.mDes.text = info.sName;
                    // The {0:00} format pads the id to two digits, so 5 becomes server_05, and
                    // OnClickEvent parses it back to 5.
                    uitem.name = string.Format("server_{0:00}", info.nSvrId);
                    uitem.mExtObj.SetActive(false);
                    uitem.mExtSpr.spriteName = GetSrvState(info.eState);

                    // The first listed item that matches the stored server id becomes the marker
                    // target.
                    if (selItem == null && mCurSelServerId == info.nSvrId)
                    {
                        selItem = uitem;
                    }
                }
            }
        }
        else if(mCurSelGroupId > 0)
        {
            // For example, group 2 with groups of 10 covers indexes 11 to 20.
            int maxID = mCurSelGroupId * mServerGroupCount;

            int minID = (mCurSelGroupId -1) * mServerGroupCount + 1;

            // At most one group's worth of servers is listed. The loop stops once that many have
            // been placed, in dictionary enumeration order.
            int emptyCount = mServerGroupCount;

            Dictionary<int, ServerInfo>.Enumerator itr = ServerLstMgr.Instance.mServerInfoLst.GetEnumerator();

            while (itr.MoveNext()  && emptyCount > 0)
            {
                if(!enableDisplayServer(itr.Current.Value))
                    continue;

                // The range test uses nSvrIdx, while the item name and the selection comparison
                // use the dictionary key.
                if((itr.Current.Value.nSvrIdx >=minID) && (itr.Current.Value.nSvrIdx <=maxID))
                {
                    --emptyCount;

                    UIMainGeneralItem uitem = null;

                    if (curChildCount < childCount)
                    {
                        uitem = mServerGrid.transform.GetChild(curChildCount++).
                            GetComponent<UIMainGeneralItem>();
                        uitem.gameObject.SetActive(true);
                    }
                    else
                    {
                        GameObject obj = UIBase.Instantiate(mServerTemp.gameObject, mServerGrid.transform, "");

                        uitem = obj.GetComponent<UIMainGeneralItem>();
                    }

                    uitem.mDes.text = itr.Current.Value.sName;
                    uitem.name = string.Format("server_{0:00}",itr.Current.Key );
                    uitem.mExtSpr.spriteName = GetSrvState(itr.Current.Value.eState);
                    uitem.mExtObj.SetActive(false);

                    if(selItem == null)
                    {
                        if(mCurSelServerId ==  itr.Current.Key)
                        {
                            selItem = uitem;
                        }
                    }
                }
            }
        }

        // Hides reused children left over from a longer previous list.
        while (curChildCount < childCount)
        {
            mServerGrid.transform.GetChild(curChildCount++).gameObject.SetActive(false);
            
        }

        mServerGrid.Reposition();

        //刷新选择服务器动画
        if (selItem)
        {
            mSeverItemSelObj.transform.localPosition = selItem.transform.localPosition;
        }

        // Implicit UnityEngine.Object truth: the marker is shown only when the selected server
        // appears in the current list.
        mSeverItemSelObj.gameObject.SetActive(selItem);
    }

    string GetSrvState(eServerState state)
    {
        // States not listed below keep the good-state icon.
        string spriteName = "icon_serverStateGood";

        switch (state)
        {
            case eServerState.Server_State_Busy:
                spriteName = "icon_serverStateBusy";
                break;
            case eServerState.Server_State_Good:
            case eServerState.Server_State_New:
            case eServerState.Server_State_Recommend:
                spriteName = "icon_serverStateGood";
                break;
            case eServerState.Server_State_Hot:
                spriteName = "icon_serverStateHot";
                break;
            case eServerState.Server_State_Close:
                spriteName = "icon_serverStateClose";
                break;
        }

        return spriteName;
    }
}
