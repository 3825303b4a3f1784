/*
 * Shows the interaction panel for a selected player: a header with level, name, class and family,
 * and the filtered action buttons below it. The target data comes from a local Npc or from a
 * server reply and is kept in mCurSelPlayerInfo until Close. InteractBtnManager uses it both to
 * build the buttons and to run a click, with the argument shaped for each button type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Relations;

public class UIInteract : UIInteractBase
{
    public GameObject mTargetObj;
    public UIPlayerHeadInfoBase mHeadInfo;
    public UILabel mFactionTongLabel;

    private PlayerInteractInfo mCurSelPlayerInfo;

    #region Open/Close

    public void Open(Npc npc, eInteractCallUI callUI)
    {
        mCurSelPlayerInfo = new PlayerInteractInfo();
        mCurSelPlayerInfo.playerName = npc.name;
        mCurSelPlayerInfo.level = npc.level;
        mCurSelPlayerInfo.faction = npc.factionId;
        mCurSelPlayerInfo.camp = npc.camp;
        mCurSelPlayerInfo.honorLevel = npc.honorLevel;
        mCurSelPlayerInfo.familyId = npc.FamilyId;
        mCurSelPlayerInfo.familyStr = npc.KinTongCall;
        mCurSelPlayerInfo.teamState = npc.teamState;
        mCurSelPlayerInfo.callUI = callUI;
        mCurSelPlayerInfo.playerId = npc.ownerId;

        OpenUI();
    }

    public void Open(PlayerInteractInfo info)
    {
        mCurSelPlayerInfo = info;
        OpenUI();
    }

    /// <summary>
    /// With no buttons the panel stays hidden and the target is dropped. Otherwise the header,
    /// buttons, open animation and positions are set in that order, since ResetUIPos reads the
    /// background height that SetBtns computes.
    /// </summary>
    private void OpenUI()
    {
        List<eInteractBtnType> btns = InteractBtnManager.Instance.MakeInteractBtnList(mCurSelPlayerInfo);
        gameObject.SetActive(btns.Count > 0);

        if (btns.Count > 0)
        {
            InitBaseInfo();
            SetBtns(btns);
            TweenScale tween = GetComponent<TweenScale>();
            tween.ResetToBeginning();
            tween.enabled = true;
            ResetUIPos();
        }
        else
        {
            mCurSelPlayerInfo = null;
        }
    }
    #endregion

    #region private funcs
    private void InitBaseInfo()
    {
        mHeadInfo.SetHeadInfo(mCurSelPlayerInfo.faction, mCurSelPlayerInfo.level);
        mHeadInfo.SetNameAndABTitle(mCurSelPlayerInfo.playerName, mCurSelPlayerInfo.honorLevel);

        string factionName = ItemManager.GetJobString((Job)mCurSelPlayerInfo.faction);
        mFactionTongLabel.text = string.Format("[262835]{0}{1}\n{2}{3}[-]",
            "職業：", factionName, "家族：", mCurSelPlayerInfo.familyId > 0 ? mCurSelPlayerInfo.familyStr : "[7f7f7f]未加入家族[-]");
    }

    /// <summary>
    /// 调整UI坐标
    /// </summary>
    private void ResetUIPos()
    {
        // The head info sits 136 units up, and the grid's y follows the background height: a
        // height of 220 gives 110 - 182 = -72.
        mTargetObj.transform.localPosition = Vector3.up * 136;
        mBtnGrid.transform.localPosition = new Vector3(-86, mUIBg.height / 2 - 182, 0);
    }
    #endregion

    #region Events

    //按鈕事件
    public void OnClickEvent(GameObject obj)
    {
        if (mCurSelPlayerInfo != null)
        {
            // Splitting into at most two parts keeps enum names that contain underscores whole, so
            // btn_Channel_World gives Channel_World.
            string[] names = obj.name.Split(new[] { '_' }, 2);
            eInteractBtnType btnType = (eInteractBtnType)Enum.Parse(typeof(eInteractBtnType), names[1]);
            object param = null;
            // Chat gets a contact record marked online, the transmit types get id and level, and
            // every other type gets the plain name.
            if (btnType == eInteractBtnType.Chat)
            {
                param = new RelationContactData()
                {
                    abLevel = mCurSelPlayerInfo.honorLevel,
                    faction = mCurSelPlayerInfo.faction,
                    level = mCurSelPlayerInfo.level,
                    name = mCurSelPlayerInfo.playerName,
                    online = 1
                };
            }
            else if (btnType == eInteractBtnType.Transmit || btnType == eInteractBtnType.TransmitBuga)
            {
                param = new FamilyTransmitData()
                {
                    mPlayerID = mCurSelPlayerInfo.playerId,
                    mPlayerLevel = mCurSelPlayerInfo.level
                };
            }
            else
            {
                param = mCurSelPlayerInfo.playerName;
            }
            string callStr = GetCallUIName(mCurSelPlayerInfo.callUI);
            // The family id and the calling screen name go along as data[1] and data[2], which
            // FamilyApply and Profile read.
            InteractBtnManager.Instance.DoBtnEvent(btnType, param, mCurSelPlayerInfo.familyId, callStr);
            Close();
            // Sets the click sound on UIButton.current for this button type.
            PlayAudio(btnType);
        }
    }

    private string GetCallUIName(eInteractCallUI callUI)
    {
        switch (callUI)
        {
            case eInteractCallUI.UIRank:
                return "UIRank";

            case eInteractCallUI.UIFamily:
                return "UIFamily";

            case eInteractCallUI.UIRelations:
                return "UIRelations";
        }
        return "";
    }

    #endregion

    #region 

    public override void Close()
    {
        base.Close();
        gameObject.SetActive(false);
        mCurSelPlayerInfo = null;
    }

    #endregion
}
