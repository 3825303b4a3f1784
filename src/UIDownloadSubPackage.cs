/*
 * Shows the progress of a resource download and the rewards for finishing each of three download
 * stages. Static LoadData fills gDownloadReward from a table, with three rewards per stage.
 * DownloadSubState reads how many stages the player has claimed, asks SubPackageDownloadProxy
 * about the next stage, and uses SetItem and ShowItem to show that stage's rewards and whether
 * they can be claimed. While the widget is active, FixedUpdate polls the proxy once a second to
 * refresh the percentage, the tips text and the bar. Progress counts from gAlwaysDownloadSize, a
 * static baseline that OnEndDownloadPackage moves to the finished total so that the next stage
 * starts from zero.
 */
using UnityEngine;
using System;
using Engine;
using System.Collections.Generic;

/// <summary>
/// 小包的 下载提示 
/// </summary>
public class UIDownloadSubPackage : MonoBehaviour
{
    public UILabel mCurDownloadPro;
    /// <summary>
    /// Real time of the last refresh; FixedUpdate redraws only when at least one second has passed
    /// since it.
    /// </summary>
    float mLastRefreshTime = 0;

    public GameObject mRedPoint;

    public GameObject mTips;
    /// <summary>
    /// 进度条上方提示
    /// </summary>
    public UILabel mTipsShowFont;
    public UILabel mTipsPro;
    public UILabel mTipsSpeed;
    public UISprite mTipsProLine;

    public GameObject mTipsLimSpeed;//限速模式

    // 需要下载的大小
    long mNeedDownloadSize;

    // 小包 先行下载的大小
    public static long gAlwaysDownloadSize;

    public UIPropItem[] mPropItem; //下载Item
    public UILabel mBtnName;

    /// <summary>
    /// True while a finished stage's reward waits to be claimed. SetItem sets it and the claim
    /// click clears it; it switches FixedUpdate and the tips to the finished view.
    /// </summary>
    public bool mHasReward = false;

    public UISprite mGotReward;

    /// <summary>
    /// Stage whose rewards the items currently show; it starts at -1 so that the first SetItem
    /// always fills them.
    /// </summary>
    int mLvl = -1;//当前等级

    /// <summary>
    /// Reads rows 2 to 4 of the table, one per stage; each Rewards cell is a ';'-separated list
    /// whose entries are split on ',' and parsed. Entries are appended in row order, so ShowItem
    /// expects three per stage: stage 1's rewards start at index 3.
    /// </summary>
    public static void LoadData(byte[] data)
    {
        TabFileEx table = new TabFileEx(data);
        for (int i = 2; i < 5; i++)
        {
            string rewards = table.GetString(i, "Rewards");
            foreach (string rewardStr in rewards.Split(';'))
            {
                CommonMaterialData reward = ItemSetting.ParseCommonMaterialData(rewardStr.Split(','));
                gDownloadReward.Add(reward);
            }
        }
    }
    public static List<CommonMaterialData> gDownloadReward = new List<CommonMaterialData>();

    void Awake()
    {
        // Listeners are added here and removed in OnDestroy rather than in OnEnable and OnDisable,
        // so they stay registered while the object is hidden and the begin message can show it
        // again.
        gameObject.SetActive(SubPackageDownloadProxy.IsDownloading);
        Messenger.AddListener("Key_SubPackageDownloadBegin", OnBeginDownloadPackage);
        Messenger.AddListener("Key_SubPackageDownloadOver", OnEndDownloadPackage);

        mCurDownloadPro.fontSize = 16;
        mTipsProLine.width = 1;
        mHasReward = false;
        mTips.transform.localPosition = new Vector3(0, 40, -50);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("Key_SubPackageDownloadBegin", OnBeginDownloadPackage);
        Messenger.RemoveListener("Key_SubPackageDownloadOver", OnEndDownloadPackage);
    }

    void OnEnable()
    {
        // The speed-limit marker mirrors the proxy's current limit; SetLimSpeed later treats this
        // marker as the toggle state.
        mTipsLimSpeed.SetActive(SubPackageDownloadProxy.Instance.mDownloadSpeedLimit == SubPackageDownloadProxy.gMobileSpeed);
        SetTipsFont();
    }

    void OnBeginDownloadPackage()
    {
        gameObject.SetActive(true);
    }

    void SetTipsFont()
    {
        // Cached so that FixedUpdate can tell when the proxy's total changes and rebuild the text.
        // Example: 300 MiB needed with a 100 MiB baseline shows 200.00Mb.
        mNeedDownloadSize = SubPackageDownloadProxy.Instance.NeedDownloadBytes;
        mTipsShowFont.text = string.Format("[232323]正在下載[0095FF]{0:N2}Mb[-]的遊戲擴展資源，您處於[0095FF]WIFI[-]環境中，如果覺得有網路卡頓情況，請勾上[0095FF]限速模式[-]，完成下載將會獲得下列獎勵。"
            , (mNeedDownloadSize - gAlwaysDownloadSize) / 1048576.0);
    }

    void OnEndDownloadPackage()
    {
        gameObject.SetActive(false);
        // Moves the baseline to this stage's total, so sizes and percentages for a later stage
        // count only the new bytes.
        gAlwaysDownloadSize = SubPackageDownloadProxy.Instance.NeedDownloadBytes;
        FinishDownload();
    }

    public void ShowRedPoint()
    {
        mRedPoint.SetActive(true);
    }

    void ShowItem(int lvl)
    {
        // Only lvl is checked against the count. Each item i reads index i + lvl*3, so stage 2
        // with three items reads 6, 7 and 8.
        if (lvl >= gDownloadReward.Count)
            return;
        for (int i = 0; i < mPropItem.Length; i++)
        {
            mPropItem[i].Init(gDownloadReward[i+lvl*3], 3);
            mPropItem[i].FastSetClickDefault();
        }
    }

    void FinishDownload()
    {
        mTipsShowFont.text = "[232323]恭喜您已經完成此階段擴展資源下載，可以領取獎勵啦！[-]";
        mTipsPro.text = "已完成";
        mTipsSpeed.text = "";
        // 310 is the full bar width, the same scale FixedUpdate uses for partial progress.
        mTipsProLine.width = 310;
    }

    void FixedUpdate()
    {
        // Uses realtimeSinceStartup, so the one-second throttle ignores time scale.
        if (Time.realtimeSinceStartup - mLastRefreshTime >= 1)
        {
            mLastRefreshTime = Time.realtimeSinceStartup;
            if (!mHasReward)
            {
                // Both values are relative to the baseline: with 150 MiB downloaded, 300 MiB
                // needed and a 100 MiB baseline, it shows 25.0%. If the need equals the baseline,
                // the double division gives NaN or infinity rather than an exception.
                double curDownload = SubPackageDownloadProxy.Instance.TotalDownloadBytes - gAlwaysDownloadSize;
                double needDownloadBytes = SubPackageDownloadProxy.Instance.NeedDownloadBytes - gAlwaysDownloadSize;
                mCurDownloadPro.text = string.Format("{0:N1}%", curDownload / needDownloadBytes * 100);
            }
            else
            {//需领取奖励
                mCurDownloadPro.text = "領取\n獎勵";
            }
            if (mTips.activeSelf)
            {
                if (!mHasReward)
                {
                    // Rebuilds the size text when the proxy reports a different total than the
                    // cached one.
                    if (mNeedDownloadSize != SubPackageDownloadProxy.Instance.NeedDownloadBytes)
                    {
                        SetTipsFont();
                    }
                    double curDownload = SubPackageDownloadProxy.Instance.TotalDownloadBytes - gAlwaysDownloadSize;
                    double needDownloadBytes = mNeedDownloadSize - gAlwaysDownloadSize;
                    mTipsPro.text = string.Format("{0:N2}Mb/{1:N2}Mb", curDownload / 1048576.0, needDownloadBytes / 1048576.0);
                    mTipsSpeed.text = string.Format("({0:N2}Mb/s)", SubPackageDownloadProxy.Instance.DownLoadSpeed / 1048576.0);
                    // The same ratio scaled to the 310-pixel bar; 25% gives 77, because the cast
                    // truncates 77.5.
                    mTipsProLine.width = (int)(curDownload / needDownloadBytes * 310);
                }
                else
                {//需领取奖励
                    FinishDownload();
                }
            }
        }
    }

    void SetLimSpeed()
    {
        // The marker is the only toggle state. Visible means limited, so a click clears the limit
        // with 0; otherwise it sets the mobile speed.
        if (mTipsLimSpeed.activeSelf)
        {
            mTipsLimSpeed.SetActive(false);
            SubPackageDownloadProxy.Instance.SetDownloadSpeed(0);
        }
        else
        {
            mTipsLimSpeed.SetActive(true);
            SubPackageDownloadProxy.Instance.SetDownloadSpeed(SubPackageDownloadProxy.gMobileSpeed);
        }
    }

    /**
     * “领取奖励”或者“确定”按钮
     */
    public void OnClickEvent(GameObject obj)
    {
        // Dispatches on the clicked object's name; other names are ignored.
        if (obj.name == "downloadBall")
        {
            mTips.SetActive(true);
        }
        else if (obj.name == "lim")
        {
            SetLimSpeed();
        }
        else if (obj.name == "btn")
        {
            mTips.SetActive(false);
            if (mHasReward)
            {//领取奖励
                // Task value (2018, 1) counts claimed stages. It is raised locally, the new count
                // is sent to the server as the reward id, and then the widget hides.
                int val = Player.me.GetTaskValue(2018, 1);
                Player.me.SetTaskValue(2018, 1, val + 1);
                object[] args = new object[2];
                // args[0] 约定字符串，将该字符串传回server的GM脚本来做对应奖励的回调处理  
                // args[1] 奖励id
                args[0] = "ApplyAward";
                args[1] = val + 1;
                Networking.RemoteProcedureCall.CallServerScript("DownRewardCmd", args);
                mHasReward = false;
                mRedPoint.SetActive(false);
                gameObject.SetActive(false);
            }
        }
    }
    void SetItem(int lvl, bool btnShow)
    {
        // Items are refilled only when the stage changes, while the button label follows the
        // reward flag on every call.
        if (mLvl != lvl)
        {
            ShowItem(lvl);
        }
        mLvl = lvl;
        mHasReward = btnShow;
        mBtnName.text = mHasReward ? "領取獎勵" : "確 定";
    }
    public void DownloadSubState()
    {
        // val is the number of stages already claimed; 3 or more means all of them are done.
        int val = Player.me.GetTaskValue(2018, 1);
        if (val < 3)
        {
            // Per-stage thresholds, each passed with threshold+1 to the proxy's HasDownLoaded; the
            // small-package build uses lower ones.
            int[] mEquipLimit = new int[3] { 5, 70, 180 };
            if (GameInit.instance.SubPackageSmallVer)
            {
                mEquipLimit[0] = 1;
                mEquipLimit[1] = 5;
                mEquipLimit[2] = 70;
            }
            bool canGetReward = false;
            // Checks stages up to val. If an earlier stage is not yet downloaded, it shows stage
            // val without a claim and returns. Otherwise the loop breaks at i == val, which always
            // happens since val < 3, leaving canGetReward for stage val. Example: val 1 checks
            // stage 0, then stage 1's result decides the button.
            for (int i = 0; i < mEquipLimit.Length; i++)
            {
                canGetReward = SubPackageDownloadProxy.Instance.HasDownLoaded(mEquipLimit[i], mEquipLimit[i] + 1);
                if (val <= i)
                {
                    break;
                }
                else if (!canGetReward)
                {
                    SetItem(val, false);
                    mGotReward.gameObject.SetActive(true);
                    return;
                }
            }
            SetItem(val, canGetReward);
            mGotReward.gameObject.SetActive(false);
        }
        else if(gameObject.activeSelf)
        {
            // All stages are claimed: it shows the last stage's rewards with mGotReward visible,
            // but only while the widget is active.
            SetItem(2, false);
            mGotReward.gameObject.SetActive(true);
        }
    }
}
