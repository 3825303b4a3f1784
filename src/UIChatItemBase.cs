/*
 * Shows one chat message row: a head, a name and title, an optional VIP badge, and a content
 * bubble that holds text, a voice-message bar or an expression. SetContent fills the row from a
 * ChatManager.ChatInfo and then calls SetLayout. SetLayout places own messages on the right and
 * other players' messages on the left, and sizes the bubble from the text's printed size.
 * ParaseEvent handles a tap at UICamera.lastWorldPosition by testing the voice bar first, then the
 * head, then URL links in the text. CalculateHeight measures the row from its widgets, and Release
 * restores the layout defaults so the row can be reused.
 */
using System;
using UnityEngine;

public class UIChatItemBase : UIPlayerHeadInfoBase
{
    public Transform mAbAndNameParent;
    public UISprite mChatContentBg;
    public UILabel mChatContent;
    public UISprite mIMSprite;
    public GameObject mUnKnowIMSprite;
    public UILabel mIMTimeLengthLabel;
    public Transform mOffsetObj;
    public UIChatExpressionItem mExpressionItem;
    public UISpriteAnimation mVipSprite;
    /// <summary>
    /// Layout settings a subclass may change before SetLayout runs, all restored by Release.
    /// mChatWidth is the label wrap width, mContentBgLimit is the minimum bubble size (zero means
    /// no minimum), mContentBgWidthOffset is padding added to the content width, a non-empty
    /// mContentBgSpriteName replaces both default bubble sprites, and mInvertContentBg mirrors the
    /// bubble.
    /// </summary>
    protected int mChatWidth = 310;
    protected Vector2 mContentBgLimit = Vector2.zero;
    protected int mContentBgWidthOffset = 42;
    protected string mContentBgSpriteName = "";
    protected bool mInvertContentBg = false;
    public string TargetName { get; protected set; }
    public int ChatIndex { get; protected set; }
    public int Height { get; protected set; }
    public ChannelType Channel { get; protected set; }
    /// <summary>
    /// Falls back to the current local time when no chat info is held, for example after Release.
    /// </summary>
    public System.DateTime CreateTime { get { if(mChatInfo != null)return mChatInfo.mCreateTime; return DateTime.Now; } }
    public bool IsSelf { get; protected set; }
    /// <summary>
    /// Time.time of the last team-join request sent from a link in this row, used for the 5-second
    /// limit.
    /// </summary>
    private float mProSendTime;
    protected ChatManager.ChatInfo mChatInfo;

    protected void SetBaseInfo(ChatManager.ChatInfo info)
    {
        mChatInfo = info;
        TargetName = info.mTarget;
        ChatIndex = info.mChatIndex;
        Channel = info.mChannelType;
        // Private chat decides ownership from the chat type; other channels compare the sender
        // name with the local player's name, so a missing player object means the message is not
        // treated as own.
        if (info.mChannelType == ChannelType.Private)
        {
            IsSelf = (info.mChatType == ChatManager.ChatType.SelfToOne);
        }
        else
        {
            IsSelf = (Player.me.GetNpc() != null) ? Player.me.GetNpc().name.Equals(info.mTarget) : false;
        }
    }

    public virtual void SetContent(ChatManager.ChatInfo info)
    {
        SetBaseInfo(info);
        // Own messages show the local player's current faction and level instead of the values
        // carried in the message.
        if (IsSelf)
        {
            SetHeadInfo(Player.me.GetFactionId(), Player.me.GetLevel());
        }
        else
        {
            SetHeadInfo(info.mFaction, info.mLvl);
        }
        string name = info.mTarget;
        // World chat appends mParam in parentheses; other channels append the server index with
        // "服" only when the sender's server index is positive and differs from the current server,
        // for example "name(3服)".
        if (info.mChannelType == ChannelType.World)
        {
            name = string.Format("{0}({1})", info.mTarget, info.mParam);
        }
        else if (info.mServerIndex > 0 && info.mServerIndex != ServerLstMgr.Instance.mCurServerInfo.nSvrIdx)
        {
            name = string.Format("{0}({1}服)", info.mTarget, info.mServerIndex);
        }

        // Own messages show the local player's live name and title level; without a player object
        // they show an empty name and level 0.
        SetNameAndABTitle(IsSelf ? (Player.me.GetNpc() != null ? Player.me.GetNpc().name : "") : name, IsSelf ? (Player.me.GetNpc() != null ? Player.me.GetNpc().GetCurABTitleLevel() : 0) : info.mABLvl);
        if(info.mDisplayVipLvl == 0)
        {
            mVipSprite.gameObject.SetActive(false);
        }
        else
        {
            mVipSprite.gameObject.SetActive(true);
            // The animation component is turned off so the badge shows one fixed sprite from the
            // emotion font's atlas, named "v" plus the level: level 5 gives "v5".
            mVipSprite.enabled = false;
            var sprite = mVipSprite.GetComponent<UISprite>();
            if (sprite)
            {
                sprite.atlas = UIManager.Instance.mFont.mEmotionFont.atlas;
                sprite.spriteName = string.Format("v{0}", info.mDisplayVipLvl);
                sprite.MakePixelPerfect();
            }
        }
        // The width is set before the text so that the printedSize read by SetLayout wraps at this
        // width.
        mChatContent.width = mChatWidth;
        if (info.mIsExpression)
        {
            // An expression replaces the text: the label is emptied and the bubble hidden, so only
            // the expression item shows.
            mExpressionItem.SetExpression(info.mEmoticonId, info.mExpressionData);
            mChatContent.text = string.Empty;
            mChatContentBg.enabled = false;
        }
        else
        {
            mChatContent.text = string.Format("[453833]{0}[-]",info.mChatContent);
            mChatContentBg.enabled = true;
        }

        if (info.mIsIM)
        {
            // Voice length is shown with a trailing double quote, so 12 shows as 12".
            mIMTimeLengthLabel.text = string.Format("{0}\"", info.mIMLength);
        }
        mNameLabel.color = new Color(38 / 255f, 40 / 255f, 42 / 255f);
        if (IsSelf)
        {
            // A custom bubble sprite is used on both sides when set; otherwise own and other
            // messages get different default sprites.
            mChatContentBg.spriteName = string.IsNullOrEmpty(mContentBgSpriteName) ? "hy_14" : mContentBgSpriteName;
        }
        else
        {
            mChatContentBg.spriteName = string.IsNullOrEmpty(mContentBgSpriteName) ? "hy_13" : mContentBgSpriteName;
        }
        SetLayout();
    }

    /// <summary>
    /// Needs SetContent to have run first, because it reads mChatInfo and the label's printed size.
    /// Own messages mirror the other layout: x positions change sign and the bubble pivot switches
    /// from TopLeft to TopRight so the bubble grows toward the centre.
    /// </summary>
    public virtual void SetLayout()
    {
        var size = mChatContent.printedSize;
        int width;
        int height = 0;
        if (IsSelf)
        {
            // Moves the name group left by the printed name width so its right end stays fixed;
            // for example, a name label at x 0 that prints 80 wide gives x 50.
            mAbAndNameParent.transform.localPosition = (-mNameLabel.transform.localPosition.x + 130 - (int)mNameLabel.printedSize.x) * Vector3.right;
            if (mChatInfo.mDisplayVipLvl > 0)
            {
                // The badge sits just left of the title background when the title is shown;
                // otherwise it is placed half its width left of the name label's x.
                if (mABTitleBgSpr.gameObject.activeSelf)
                {
                    mVipSprite.transform.localPosition = new Vector3(mABTitleBgSpr.transform.localPosition.x - mABTitleBgSpr.width / 2 - mVipSprite.GetComponent<UISprite>().width / 2 + 9, mABTitleBgSpr.transform.localPosition.y, 0);
                }
                else
                {
                    mVipSprite.transform.localPosition = new Vector3(mNameLabel.transform.localPosition.x - mVipSprite.GetComponent<UISprite>().width / 2, mNameLabel.transform.localPosition.y, 0);
                }
            }
            mHeadSpr.transform.parent.localPosition = new Vector3(193, -30f, 0);
            mChatContentBg.pivot = UIWidget.Pivot.TopRight;
            mChatContentBg.transform.localPosition = new Vector3(148, -12f, 0);
            if (mChatInfo.mIsIM)
            {
                mIMSprite.gameObject.SetActive(true);
                // The negative x scale flips the voice bar to face the right side; the length
                // label gets the same flip and is centred at half the bar width.
                mIMSprite.transform.localScale = new Vector3(-1, 1, 1);
                mIMSprite.transform.localPosition = new Vector3(120, -32, 0);
                // Bar width grows linearly with voice length, and Lerp clamps it: 0 s gives 100,
                // 15 s gives 150, and 30 s or more gives 200.
                mIMSprite.width = (int)Mathf.Lerp(100, 200, mChatInfo.mIMLength / 30f);
                mIMTimeLengthLabel.transform.localScale = new Vector3(-1, 1, 1);
                mIMTimeLengthLabel.transform.localPosition = new Vector3(mIMSprite.width / 2, 0, 0);
                if (mChatInfo.mIMIsRead)
                {
                    mUnKnowIMSprite.SetActive(false);
                }
                else
                {
                    mUnKnowIMSprite.SetActive(true);
                    // The unread marker sits at the bar's far end and top, inset by 6 units.
                    mUnKnowIMSprite.transform.localPosition = new Vector3(mIMSprite.width - 6, mIMSprite.height / 2 - 6, 0);
                }
                // The text goes under the bar, and its printed width is subtracted so that its
                // right edge stays at x 120.
                mChatContent.transform.localPosition = new Vector3(120 - (int)size.x, -52, 0);
                // The bubble takes the wider of text and bar plus padding, and stacks bar, text
                // and a 10-unit gap. For example, text 80x30 with a bar 150x40 and offset 42 gives
                // 192x80.
                width = ((size.x > mIMSprite.width) ? (int)size.x : mIMSprite.width) + mContentBgWidthOffset;
                height = mIMSprite.height + (int)size.y + 10;
            }
            else
            {
                mIMSprite.gameObject.SetActive(false);
                // Plain text gets width plus padding and height plus 20, so text printing 200x30
                // gives a 242x50 bubble.
                width = (int)size.x + mContentBgWidthOffset;
                height = (int)size.y + 20;
                mChatContent.transform.localPosition = new Vector3(117 - (int)size.x, -24, 0);
            }
        }
        else
        {
            if(mChatInfo.mDisplayVipLvl == 0)
            {
                mAbAndNameParent.transform.localPosition = Vector3.zero;
            }
            else
            {
                // The name group shifts right by half the badge width plus 15, and the badge goes
                // at -115 minus that shift: a 40-wide badge gives a shift of 35 and a badge x of
                // -150.
                var vipW = mVipSprite.GetComponent<UISprite>().width / 2 + 15;
                mAbAndNameParent.transform.localPosition = vipW * Vector3.right;
                mVipSprite.transform.localPosition = new Vector3(-115 - vipW, mNameLabel.transform.localPosition.y, 0);
            }
            mHeadSpr.transform.parent.localPosition = new Vector3(-193, -30f, 0);
            mChatContentBg.pivot = UIWidget.Pivot.TopLeft;
            mChatContentBg.transform.localPosition = new Vector3(-148, -12f, 0);
            if (mChatInfo.mIsIM)
            {
                mIMSprite.gameObject.SetActive(true);
                mIMSprite.transform.localScale = Vector3.one;
                mIMSprite.transform.localPosition = new Vector3(-114, -32, 0);
                mIMSprite.width = (int)Mathf.Lerp(100, 200, mChatInfo.mIMLength / 30f);
                mIMTimeLengthLabel.transform.localScale = Vector3.one;
                mIMTimeLengthLabel.transform.localPosition = new Vector3(mIMSprite.width / 2, 0, 0);
                if (mChatInfo.mIMIsRead)
                {
                    mUnKnowIMSprite.SetActive(false);
                }
                else
                {
                    mUnKnowIMSprite.SetActive(true);
                    mUnKnowIMSprite.transform.localPosition = new Vector3(mIMSprite.width - 6, mIMSprite.height / 2 - 6, 0);
                }
                mChatContent.transform.localPosition = new Vector3(-116, -52, 0);
                width = ((size.x > mIMSprite.width) ? (int)size.x : mIMSprite.width) + mContentBgWidthOffset;
                height = mIMSprite.height + (int)size.y + 10;
            }
            else
            {
                mIMSprite.gameObject.SetActive(false);
                width = (int)size.x + mContentBgWidthOffset;
                height = (int)size.y + 20;
                mChatContent.transform.localPosition = new Vector3(-116, -24, 0);
            }
        }
        // Width is raised first to mContentBgLimit.x and then to the sprite's minWidth, while
        // height is raised only to mContentBgLimit.y. For example, width 60 with limit 0 and
        // minWidth 80 becomes 80.
        width = (width < mContentBgLimit.x) ? (int)mContentBgLimit.x : width;
        var midWidth = mChatContentBg.minWidth;
        width = (width < midWidth) ? midWidth : width;
        mChatContentBg.SetDimensions(width, (height < mContentBgLimit.y) ? (int)mContentBgLimit.y : height);
        if (mInvertContentBg)
        {
            // A mirrored bubble is moved left by its own width to make up for the negative x
            // scale.
            var pos = mChatContentBg.transform.localPosition;
            mChatContentBg.transform.localPosition = new Vector3(pos.x - mChatContentBg.width, pos.y, pos.z);
            mChatContentBg.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            mChatContent.transform.localScale = Vector3.one;
        }

        if (mChatInfo.mIsExpression)
        {
            // The expression is drawn 60 units below the top, at x 60 for own messages and x -60
            // for others.
            mExpressionItem.transform.localPosition = new Vector3(60 * (IsSelf ? 1 : -1), -60, 0);
        }
    }

    public virtual void ParaseEvent()
    {
        string url = string.Empty;

        if (mChatInfo.mIsIM)
        {
            // Takes the last touch into the bar's local space; it counts as a hit when x lies
            // between 0 and the bar width and the absolute value of y is within the bar height.
            var moveCameraPos = mIMSprite.transform.worldToLocalMatrix.MultiplyPoint3x4(UICamera.lastWorldPosition + Vector3.zero);
            if (moveCameraPos.x >= 0 && moveCameraPos.x <= mIMSprite.width && Mathf.Abs(moveCameraPos.y) <= mIMSprite.height)
            {
                // Replay is refused until mIMLength seconds have passed since mLastPalyTime, so a
                // clip cannot be restarted while it may still be playing.
                if (mChatInfo == null || Time.realtimeSinceStartup - mChatInfo.mLastPalyTime < mChatInfo.mIMLength)
                    return;

                IMManager.Instance.IMPlayRecord(mChatInfo.mIMiD, mChatInfo.mIMUrl);
                mUnKnowIMSprite.SetActive(false);
                Debug.Log(mChatInfo.mIMUrl);
                // The play time is stored on the ChatInfo object rather than on the row, so the
                // replay limit still holds when the row is filled again from the same info.
                mChatInfo.mLastPalyTime = Time.realtimeSinceStartup;
                return;
            }
        }

        if (mHeadSpr.gameObject.activeInHierarchy)
        {
            // Head hit test: the point is taken into the head's parent space, made relative to the
            // head position, and compared with half the head's size.
            var moveCameraPos = mHeadSpr.transform.parent.InverseTransformPoint(UICamera.lastWorldPosition + Vector3.zero);
            moveCameraPos -= mHeadSpr.transform.localPosition;
            if (Mathf.Abs(moveCameraPos.x) <= mHeadSpr.width / 2 && Mathf.Abs(moveCameraPos.y) <= mHeadSpr.height / 2)
            {
                // The interaction window opens only for other players' messages; own messages and
                // SelfToOne messages are ignored, but the tap is still consumed and link handling
                // is skipped.
                if (Player.me.GetNpc() != null && !Player.me.GetNpc().name.Equals(TargetName) && mChatInfo.mChatType != ChatManager.ChatType.SelfToOne)
                {
                    if (mChatInfo.mChannelType == ChannelType.Private)
                    {
                        UIManager.Instance.OpenPlayerInteractUI(TargetName, eInteractCallUI.eCUIT_6);
                    }
                    else
                    {
                        UIManager.Instance.OpenPlayerInteractUI(TargetName, eInteractCallUI.eCUIT_3);
                    }
                }
                return;
            }
        }

        // The link payload is a command followed by comma-separated arguments, for example
        // "OnPosClick,mapId,x,y".
        url = mChatContent.GetUrlAtPosition(UICamera.lastWorldPosition);
        if (!string.IsNullOrEmpty(url))
        {
            Debug.Log(url);
            string[] str = url.Split(',');
            switch (str[0])
            {
                case "OnNameClick":
                    UIManager.Instance.OpenPlayerInteractUI(TargetName, eInteractCallUI.eCUIT_3);
                    break;
                case "OnItemClick":
                    {
                        int tipIndex = 0;
                        // The item index must parse and fall inside mViewItem, otherwise nothing
                        // happens.
                        if (int.TryParse(str[1], out tipIndex))
                        {
                            if (mChatInfo.mViewItem.Count > tipIndex)
                            {
                                UIManager.Instance.ShowTips(mChatInfo.mViewItem[tipIndex]);
                            }
                        }
                    }
                    break;
                case "OnPosClick":
                    {
                        if (str.Length != 4)
                            return;
                        int mapId = 0, x = 0, y = 0;
                        if (int.TryParse(str[1], out mapId))
                        {
                            if (int.TryParse(str[2], out x)
                                && int.TryParse(str[3], out y)
                                && MapManager.Instance.dicMapList.ContainsKey(mapId))
                            {
                                // Link coordinates are local to the map, and the map's offsets
                                // convert them before pathing: x 10 with offsetX 100 gives 110.
                                Vector3 pos = new Vector3(x, 0, y);
                                MapSettingInfo mapInfo = MapManager.Instance.dicMapList[mapId];
                                pos.x += mapInfo.offsetX;
                                pos.z += mapInfo.offsetY;

                                MapPos mapPos = new MapPos();
                                mapPos.mapId = mapId;
                                mapPos.posX = (int)pos.x;
                                mapPos.posY = (int)pos.z;
                                AutoPath.GotoPos(mapPos, null);
                            }
                        }
                    }
                    break;
                case "OnTeamInfoClick":
                    // Join requests are limited to one per 5 seconds of Time.time for each row,
                    // and are also refused when the player is already in a team or the link is the
                    // player's own.
                    if (Time.time - mProSendTime <= 5)
                    {
                        UIManager.Instance.PushScreenTip("您的入隊申請已經提交，請稍後再試");
                        return;
                    }
                    if (TeamMgr.Instance.IsInTheTeam())
                    {
                        UIManager.Instance.PushScreenTip("您已經在隊伍中");
                        return;
                    }
                    if (Player.me.GetNpc() != null && Player.me.GetNpc().name.Equals(TargetName))
                        return;

                    ProtocolFuns.JoinTeam(TargetName, 2);
                    mProSendTime = Time.time;
                    if (UIButton.current)
                    {
                        UIButton.current.audioResName = "4072";
                    }
                    break;
                case "OnRoleInfoClick":
                    {
                        UIProfile.ShowProfile(str[1]);
                        break;
                    }
                case "OnGuessGameClick":
                    {
                        if (Player.me.GetNpc() != null && Player.me.GetNpc().name.Equals(TargetName))
                            return;

                        // Help replies share the "OnGuessGameClick" cooldown key; the reply sends
                        // play id and rank back to the link's sender as link data.
                        if (!OperateCD.Operate("OnGuessGameClick", 10000))
                        {
                            UIManager.Instance.PushBottomTips(StringsMgr.GetString("GuessGame_HelpInterval"));
                            return;
                        }

                        int playId = 0, rank = 0;
                        if (!int.TryParse(str[1], out playId) || !int.TryParse(str[2], out rank))
                        {
                            return;
                        }
                        object[] objArray = { playId, rank };
                        byte[] arg = ChatManager.GetLinkData(eChatLinkType.guessGameHelpResp, objArray);
                        ProtocolFuns.SomeoneChat(TargetName, arg);
                        UIManager.Instance.PushBottomTips(StringsMgr.GetString("GuessGame_HelpOk"));
                        break;
                    }
                case "OnFamilyInfoClick":
                    {
                        if (str.Length == 1)
                        {
                            return;
                        }

                        // The family link works only when the player has no family (an Id above 0
                        // means one exists); an id of 0 or one that does not parse does nothing
                        // after the cooldown is taken.
                        if (FendeDex.FamilyManager.Instance.SelfFamily.Id > 0)
                        {
                            UIManager.Instance.PushScreenTip("你已經有家族了");
                            return;
                        }

                        if (!OperateCD.Operate("OnFamilyInfoClick", 10000))
                        {
                            UIManager.Instance.PushScreenTip("請稍後再試");
                            return;
                        }

                        uint FamilyId = 0;
                        uint.TryParse(str[1], out FamilyId);
                        if (FamilyId > 0)
                        {
                            InteractBtnManager.Instance.DoBtnEvent(eInteractBtnType.eInteractWndBtn_FamilyInfor, new object[] { "", FamilyId });
                        }                        
                        break;
                    }
                case "OnWardrobeClick":
                    {
                        if (str.Length != 3)
                        {
                            return;
                        }
	                
                        uint showId = 0;
                        uint.TryParse(str[1], out showId);
                        int showType = 0;
                        int.TryParse(str[2], out showType);
                        // Looks up the wardrobe entry by parsed type and id; an unknown entry
                        // opens nothing.
                        WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData((KE_WardrobeType)showType,showId);
                        if (data == null)
                        {
                            return;
                        }
                        
                        UIManager.Instance.OpenUI("UIWardrobeTip", new UIWardrobeTipData(data, (KE_WardrobeType)showType));
                        break;
                    }
                case "OnPetClick":
                    {
                        if (str.Length != 3)
                        {
                            return;
                        }

                        int petId = 0;
                        int.TryParse(str[1], out petId);

                        // Passes the sender's name together with the pet id, so the tips are
                        // fetched for the sender's pet.
                        PetsProxy.RequestChatPetTipsData(TargetName, petId);
                        break;
                    }

                case "OnStallClick":
                    {
                        if (str.Length != 4)
                            return;

                        int id = 0;
                        int.TryParse(str[1], out id);

                        // Needs exactly four fields, though only the id is read; trading opens in
                        // the Buy state for that id.
                        UIManager.Instance.OpenUI("UITrading", new UITradingData(eFunctionType.USEITEM_STALL, new object[] { Mall.eExchangeState.Buy, id }));
                        break;
                    }
                case "OnRedPacketClick":
                    {
                        var data = new UIRedPacketData();
                        UIManager.Instance.OpenUI("UIRedPacket", data, "");
                        break;
                    }
                case "OnFamilySeekHelp":
                    {
                        if (str.Length != 2)
                        {
                            return;
                        }

                        int memberId = 0;
                        int.TryParse(str[1], out memberId);

                        // A help request with the player's own member id shows a tip instead of
                        // opening the window.
                        if (memberId == FendeDex.FamilyManager.Instance.FamilyMemberId)
                        {
                            UIManager.Instance.PushScreenTip("無法幫助自己");
                            return;
                        }

                        var data = new UIFamilyBountySeekHelpData();
                        data.memberId = memberId;
                        UIManager.Instance.OpenUI("UIFamilyBountySeekHelp", data);
                        break;
                    }
            }
        }
    }

    public virtual void CalculateHeight()
    {
        // Height spans the highest top and lowest bottom of the active child widgets, in the row's
        // local space. For example, a top at 10 and a bottom at -120 give Height 130, and
        // mOffsetObj is moved to y -10.
        var widgets = GetComponentsInChildren<UIWidget>();
        var worldToLocal = transform.worldToLocalMatrix;
        var max = int.MinValue;
        var min = int.MaxValue;
        for (int i = 0; i < widgets.Length; ++i)
        {
            var worldCorners = widgets[i].worldCorners;
            var topLeft = worldToLocal.MultiplyPoint3x4(worldCorners[1]);
            var bottomLeft = worldToLocal.MultiplyPoint3x4(worldCorners[0]);
            if (max < (int)topLeft.y)
            {
                max = (int)topLeft.y;
            }

            if (min > (int)bottomLeft.y)
            {
                min = (int)bottomLeft.y;
            }
        }

        Height = max - min;
        mOffsetObj.localPosition = Vector3.down * max;
    }

    /// <summary>
    /// Returns the row to an empty state for reuse: ChatIndex -1 marks it unused, and the layout
    /// fields go back to their declared defaults so settings changed by a subclass do not carry
    /// over to the next message.
    /// </summary>
    public virtual void Release()
    {
        ChatIndex = -1;
        Height = 0;
        TargetName = "";
        mChatInfo = null;
        mOffsetObj.localPosition = Vector3.zero;
        mChatWidth = 310;
        mContentBgLimit = Vector2.zero;
        mContentBgWidthOffset = 42;
        mContentBgSpriteName = "";
        mInvertContentBg = false;
        mChatContentBg.transform.localScale = Vector3.one;
        mExpressionItem.Reset();
    }
}
