/*
 * Proposal window that shows one proposal option at a time (token, rewards and title) and lets the
 * player browse, send, accept or refuse. OpenWindow reads UIProposeData: with a given proposal it
 * shows only that one with accept and refuse buttons, otherwise it loads the list for the couple
 * type and shows the propose button. Browsing and opening only set mRefreshUI, and Update redraws
 * once on the next frame. Server calls go to RelationCoupleCmd with the proposal id and a name.
 */
using System.Collections.Generic;

using UnityEngine;


using LuaInterface;
using Prosper = Networking.RemoteProcedureCall;
using Text = UnityEngine.UI.Text;
using WindowData = UIProposeData;

public class UIPropose : UIBase
{
    public UIGrid       tokenGrid;
    public UIGrid       rewardGrid;
    public UIButton     preBtn;
    public UIButton     nextBtn;
    public UIButton     acceptBtn;
    public UIButton     refuseBtn;
    public UIButton     proposeBtn;

    public UIMainGeneralItem    theme;
    public UIMainGeneralItem    desc;

    public ProposeSelect        proposeSelect;

    List<CoupleProposeData> mProposeDatas;
    int                     mCurSel;
    /// <summary>
    /// Dirty flag read by Update, so several changes in one frame cause one redraw.
    /// </summary>
    bool                    mRefreshUI;

    /// <summary>
    /// Name of the other party, taken from the window data; accept and refuse send it.
    /// </summary>
    public string           mTargetName;

    CoupleType               mCurType;
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        WindowData data = info.mUIData as WindowData;
        // With no UIProposeData the rest of the setup is skipped.
        if (data == null)
        {
            return;
        }
        // For the player type, a given proposal shows the proposer's name in the text, and no
        // proposal shows the name picker instead; the right-hand type shows fixed text with no
        // picker.
        if (data.coupleType == CoupleType.emType_Player)
        {
            if (data.data != null)
            {
                desc.gameObject.SetActive(true);

                desc.mDes.text = string.Format("{0}向你求婚，快答應他吧~~",data.szTargetName);
            }
            else
            {
                desc.gameObject.SetActive(false);
                proposeSelect.gameObject.SetActive(true);
            }
        }
        else if (data.coupleType == CoupleType.emType_RightHand)
        {
            proposeSelect.gameObject.SetActive(false);
            desc.gameObject.SetActive(true);

            desc.mDes.text = "與柳表妹結為夫妻";
        }

        // A given proposal becomes a one-entry list with accept and refuse; otherwise the list
        // comes from CoupleManager by type with the propose button.
        if (data.data != null)
        {
            mProposeDatas = new List<CoupleProposeData>();
            mProposeDatas.Add(data.data);

            proposeBtn.gameObject.SetActive(false);
            acceptBtn.gameObject.SetActive(true);
            refuseBtn.gameObject.SetActive(true);

            proposeSelect.gameObject.SetActive(false);
        }
        else
        {
            mProposeDatas = CoupleManager.Instance.GetProposeDataList((int)data.coupleType);

            proposeBtn.gameObject.SetActive(true);
            acceptBtn.gameObject.SetActive(false);
            refuseBtn.gameObject.SetActive(false);
        }

        mTargetName = data.szTargetName;
        mCurSel = 0;
        mCurType = data.coupleType;
        mRefreshUI = true;
    }

    public override void OnClickEvent(GameObject obj)
    {
        switch(obj.name)
        {
        case "closeBtn":
            Close();
            break;
        case "PreBtn":
            LastToken();
            break;

        case "NextBtn":
            NextToken();
            break;
        case "DoPropose":
            DoPropose();
            break;

        case "AcceptPropose":
            AcceptPropose();
            break;

        case "RefusePropose":
            RefusePropose();
            break;
        }
    }

    void Update()
    {
        if (mRefreshUI)
        {
            mRefreshUI = false;
            RefreshUI();
        }
    }

    void RefreshUI()
    {
        // Skips any out-of-range selection, which also covers an empty list.
        if ( mCurSel >= mProposeDatas.Count || mCurSel < 0)
        {
            return;
        }

        CoupleProposeData data = mProposeDatas[mCurSel];
        InitToken(data.token);
        InitRewards(data.awardList);
        InitSelBtns();

        theme.mDes.text = data.title;
    }

    /// <summary>
    /// Keeps exactly one visible token item: creates one if the grid is empty, resets clicks on all
    /// children, fills child 0 and hides the others.
    /// </summary>
    void InitToken(CommonMaterialData token)
    {
        var childCount = tokenGrid.transform.childCount;
        if(childCount < 1)
        {
            var propItem = UIPropItemMgr.Instance.GetPropItem(this, tokenGrid.transform, Vector3.zero, "prop", "NGUI", false);
            propItem.gameObject.SetActive(true);
        }

        for (int i = 0; i < tokenGrid.transform.childCount; ++i)
        {
            UIPropItem pi = tokenGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            pi.FastSetClickDefault(null);
        }

        childCount = 1;
        for (int i = 0; i < childCount; ++ i)
        {
            UIPropItem pi = tokenGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            pi.gameObject.SetActive(true);
            pi.Init(token, 3);
        }

        for (int i = childCount; i < tokenGrid.transform.childCount; ++ i)
        {
            tokenGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        tokenGrid.repositionNow = true;
    }

    /// <summary>
    /// Same pool pattern as InitToken, but sized to rewards.Count: with 3 children and 1 reward
    /// nothing is created, child 0 is filled and children 1 and 2 are hidden.
    /// </summary>
    void InitRewards(List<CommonMaterialData> rewards)
    {
        int childCount = rewardGrid.transform.childCount;
        while (childCount++ < rewards.Count)
        {
            var propItem = UIPropItemMgr.Instance.GetPropItem(this, rewardGrid.transform, Vector3.zero, "prop", "NGUI", false);
            propItem.gameObject.SetActive(true);
        }

        for (int i = 0; i < rewardGrid.transform.childCount; ++i)
        {
            UIPropItem pi = rewardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            pi.FastSetClickDefault(null);
        }

        childCount = rewards.Count;
        for (int i = 0; i < childCount; ++i)
        {
            UIPropItem pi = rewardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            pi.gameObject.SetActive(true);
            pi.Init(rewards[i], 3);
        }

        for (int i = childCount; i < rewardGrid.transform.childCount; ++i)
        {
            rewardGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        rewardGrid.repositionNow = true;
    }

    /// <summary>
    /// Previous is hidden on the first entry and next on the last, so with one entry both are
    /// hidden.
    /// </summary>
    void InitSelBtns()
    {
        if (mCurSel <= 0)
        {
            preBtn.gameObject.SetActive(false);
        }
        else
        {
            preBtn.gameObject.SetActive(true);
        }

        if (mCurSel < mProposeDatas.Count - 1)
        {
            nextBtn.gameObject.SetActive(true);
        }
        else
        {
            nextBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clamped to the last index; with an empty list it becomes -1, which RefreshUI and DoPropose
    /// both reject.
    /// </summary>
    public void NextToken()
    {
        mCurSel++;
        if (mCurSel >= mProposeDatas.Count)
        {
            mCurSel = mProposeDatas.Count - 1;
        }

        mRefreshUI = true;
    }

    public void LastToken()
    {
        mCurSel--;
        if (mCurSel < 0)
        {
            mCurSel = 0;
        }

        mRefreshUI = true;
    }

    /// <summary>
    /// The player type needs a name from the picker; for other types the picker's result is sent as
    /// it is.
    /// </summary>
    public void DoPropose()
    {
        if ( mCurSel >= mProposeDatas.Count || mCurSel < 0)
        {
            return;
        }

        string playerName = proposeSelect.GetProposeName();
        if (mCurType == CoupleType.emType_Player && string.IsNullOrEmpty(playerName))
        {
            return;
        }
        CoupleProposeData data = mProposeDatas[mCurSel];
        Prosper.CallServerScript("RelationCoupleCmd", new object[] { "ApplyPropose", data.id, playerName});
    }

    /// <summary>
    /// Uses entry 0, the only entry when the window was opened with a given proposal.
    /// </summary>
    public void AcceptPropose()
    {
        Prosper.CallServerScript("RelationCoupleCmd", new object[] { "ApplyAcceptPropose", mTargetName, mProposeDatas[0].id });
    }

    public void RefusePropose()
    {
        Prosper.CallServerScript("RelationCoupleCmd", new object[] { "ApplyRefusePropose", mTargetName });
    }
};
