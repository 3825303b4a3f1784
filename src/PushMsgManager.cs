/*
 * Queues server push notifications and opens their configured UI one at a time, pausing at least
 * mInterval between them. PushMsg enqueues ids, LoadConfig supplies the id-to-UI table read by
 * TryGetData, and Update opens the front item's UI once the player is logged in, no map is loading
 * and no newbie guide is showing. The item stays at the front until the "UIClose" message reports
 * that same UI closing; OnUIClosed then dequeues it and restarts the delay. Login, logout and
 * server-switch calls toggle the flags that gate this flow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PushMsgManager : IManager
{
    public static PushMsgManager Instance { get; private set; }

    private Dictionary<int, PushMsgData> mDicPushMsgDatas;

    /// <summary>
    /// Created lazily by the first PushMsg and cleared on logout.
    /// </summary>
    private Queue<PushMsgData> mMsgQueue;

    private bool mIsReady;

    private bool mIsChangingServer;

    private float mInterval = 1f;

    /// <summary>
    /// A value of 0 means no delay has started yet; the first Update that sees a non-empty queue
    /// only schedules it.
    /// </summary>
    private float mNextTime;

    public PushMsgManager()
    {
        Instance = this;
    }

    public string GetName()
    {
        return "PushMsgManager";
    }

    public bool Init()
    {
        Messenger<string>.AddListener("UIClose", OnUIClosed);
        return true;
    }

    public void UnInit()
    {
        Messenger<string>.RemoveListener("UIClose", OnUIClosed);
    }
    
    public void OnSwitchServer()
    {
        mIsChangingServer = true;
    }

    public void OnSwitchServerOver()
    {
        mIsChangingServer = false;
    }

    private void OnUIClosed(string uiname)
    {
        if (mIsReady == false)
            return;

        if (mMsgQueue == null || mMsgQueue.Count == 0)
            return;

        // Only a close of the UI belonging to the front item advances the queue; closes of other
        // windows are ignored.
        var queueData = mMsgQueue.Peek();
        PushMsgData pushMsgData;
        if (TryGetData(queueData.id, out pushMsgData) && uiname == pushMsgData.openUI)
        {
            mMsgQueue.Dequeue();
            mNextTime = Time.time + mInterval;
        }
    }

    public void Update()
    {
        if (mIsReady == false || LevelManager.isLoadingMap || LevelManager.playerNewWorld)
            return;

        if (UIManager.Instance.mNewbieGuide != null && UIManager.Instance.mNewbieGuide.gameObject.activeSelf)
            return;

        if (mMsgQueue == null || mMsgQueue.Count == 0)
            return;

        if (mNextTime == 0f)
        {
            mNextTime = Time.time + mInterval;
            return;
        }

        if (mNextTime > Time.time)
            return;

        var queueData = mMsgQueue.Peek();
        PushMsgData pushMsgData;
        // Ids with no config row are dropped so they cannot block the queue.
        if (!TryGetData(queueData.id, out pushMsgData))
        {
            mMsgQueue.Dequeue();
            return;
        }

        //如果ui已经打开，就等下一帧
        if (!UIManager.Instance.IsOpen(pushMsgData.openUI))
        {
            // The params passed here are the three values from PushMsg, not the OpenParam columns
            // in the config.
            OpenUI(pushMsgData.openUI, queueData.aryParams);
        }
    }

    private void OpenUI(string openUI, int[] aryParams)
    {
        switch (openUI)
        {
            case "UIWeal":
                UIManager.Instance.OpenUIWeal(aryParams[0]);
                break;
            case "UIGrandceremony":
                UIManager.Instance.OpenUIGrandceremony(aryParams[0]);
                break;
            case "UITimeLimitVip":
                UIManager.Instance.OpenUI(openUI, new UITimeLimitVipData(aryParams), "");
                break;
            case "UIDemonTimeOut":
                // The demon screens close every open UI first; the other cases open on top of
                // whatever is showing.
                UIManager.Instance.CloseAllUI(true);
                UIManager.Instance.OpenUI(openUI, new UIDemonTimeOutData(aryParams), "");
                break;
            case "UIDemonGot":
                UIManager.Instance.CloseAllUI(true);
                UIManager.Instance.OpenUI(openUI, new UIDemonGotData(aryParams), "");
                break;
            default:
                UIManager.Instance.OpenUI(openUI, null, "");
                break;
        }
    }

    public void OnLoginOver()
    {
        mIsReady = true;
    }

    public void OnLogout()
    {
        mIsReady = false;

        if (mMsgQueue != null)
            mMsgQueue.Clear();
    }

    public void ProtocolProcess(byte[] packet, int startIndex)
    {
    }

    public void PushMsg(int nId, int nParam1, int nParam2, int nParam3)
    {
        // Pushes that arrive while a server switch is in progress are discarded, not deferred.
        if (mIsChangingServer == true)
            return;

        if (mMsgQueue == null)
            mMsgQueue = new Queue<PushMsgData>();

        PushMsgData data = new PushMsgData();
        data.id = nId;
        data.aryParams = new int[] { nParam1, nParam2, nParam3 };
        // Queue.Contains uses the IEquatable Equals below, so a second push with an id already
        // queued is dropped even if its params differ.
        if (mMsgQueue.Contains(data))
            return;

        mMsgQueue.Enqueue(data);
    }

    public class PushMsgData : IEquatable<PushMsgData>
    {
        public string openUI;
        public int id;
        public int[] aryParams;

        /// <summary>
        /// Equality compares only the id; openUI and params are ignored.
        /// </summary>
        public bool Equals(PushMsgData other)
        {
            if (other == null)
                return false;

            return this.id == other.id;
        }
    }

    #region CsvSetting

    public void LoadConfig(byte[] bytes)
    {
        mDicPushMsgDatas = new Dictionary<int, PushMsgData>();
        TabFileEx tabFile = new TabFileEx(bytes);

        var height = tabFile.GetHeight();
        // Data rows start at row 3; Dictionary.Add throws on a repeated ID.
        for (var row = 3; row <= height; row++)
        {
            var data = new PushMsgData();
            var id = tabFile.GetInteger(row, "ID", 0);
            data.id = id;
            data.openUI = tabFile.GetString(row, "OpenUI", "");

            // Reads columns OpenParam1 to OpenParam3 into a fixed array of three.
            data.aryParams = new int[3];
            for (int i = 0; i < data.aryParams.Length; i++)
                data.aryParams[i] = tabFile.GetInteger(row, "OpenParam" + (i + 1), 0);

            mDicPushMsgDatas.Add(id, data);
        }
    }

    /// <summary>
    /// mDicPushMsgDatas is only created by LoadConfig, so this throws NullReferenceException if it
    /// is called before the config is loaded.
    /// </summary>
    public bool TryGetData(int nId, out PushMsgData data)
    {
        return mDicPushMsgDatas.TryGetValue(nId, out data);
    }

    #endregion
}
