/*
 * Private chat panel for a single target player, built on the shared chat input module. SetTarget
 * stores the target in a static field, then rebuilds the bubbles once Start has run. Refresh
 * compares the shown bubbles with ChatManager's private history for that target. It keeps bubbles
 * that still match, releases the rest and appends new ones. Channel-update broadcasts, sends,
 * expression links and tracking requests all use the same static target.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ProtoBuf;
using Networking;
using Object = UnityEngine.Object;

public class UICommunicate : UIChatInputModule
{
    /// <summary>
    /// Task group and id whose value counts the tracks already used. ShowTrackInfo and
    /// OnTrackPlayer both compare it with 10.
    /// </summary>
    private const int trackPlayerTaskGroup = 1021;
    private const int trackPlayerTaskId = 9;

    public UIIMChat mIMChat;
    public GameObject trackBtn;
    public UILabel trackNumber;
    public GameObject mChatOperationMask;

    /// <summary>
    /// Static, so a target set before Start runs survives until Start applies it.
    /// </summary>
    public static string SelectTargetPlayer;

    private string mChatTarget = "";

    /// <summary>
    /// Stays false until Start runs; before that, SetTarget only records the target.
    /// </summary>
    private bool mIsInit = false;

    void OnEnable()
    {
        Messenger<ChannelType, string>.AddListener("Key_UpdateChatChannel", RefreshChatUI);
    }

    void OnDisable()
    {   
        Messenger<ChannelType, string>.RemoveListener("Key_UpdateChatChannel", RefreshChatUI);
    }

    void Awake()
    {
        mCurrChannelType = ChannelType.Private;
        // Visible chat height is the clip height minus the vertical soft edge, e.g. 600 - 20 =
        // 580.
        mDisplayAreaHeight = (int)(mChatPanel.baseClipRegion.w - mChatPanel.clipSoftness.y);

        Init();

        if (UIManager.Instance.mUIMain)
            mIMChat.mIMSendtips = UIManager.Instance.mUIMain.mIMTips;
    }

    void Start()
    {
        mIsInit = true;
        SetTarget(SelectTargetPlayer);
    }

    void OnDestroy()
    {
        // Closes the main chat's operation panel if this panel left it open.
        if (UIManager.Instance.mUIMain && UIManager.Instance.mUIMain.mChat.mOperation.gameObject.activeSelf)
            UIManager.Instance.mUIMain.mChat.ShowOperation(false, 0.3f);
    }

    public void ShowTrackInfo(bool show = true)
    {
        trackBtn.SetActive(show);

        if (show)
        {
            // A task value of 3 gives "7/10". A value of 12 gives -2, which is shown as 0.
            int count = 10 - Player.me.GetTaskValue(trackPlayerTaskGroup, trackPlayerTaskId);
            trackNumber.text = string.Format("追蹤次數：{0}/10", count < 0 ? 0 : count);
        }
    }

    public void SetTarget(string target)
    {
        // Start calls SetTarget again with the stored value, which completes the setup.
        if (!mIsInit)
        {
            SelectTargetPlayer = target;
            return;
        }
        SelectTargetPlayer = target;
        mChatTarget = target;
        mIMChat.mTarget = target;
        mChatContentBottomOffset = 0;
        Refresh();
        // Broadcast after every target change so listeners can recount private chat entries.
        Messenger.Broadcast(MessengerKeyDefine.PrivateChatNumChange);
    }

    public void RefreshChatUI(ChannelType channel, string target)
    {
        if (channel == ChannelType.Private)
        {
            // An empty target rebuilds for any private update; otherwise only the open
            // conversation rebuilds.
            if (string.IsNullOrEmpty(target) || SelectTargetPlayer == target)
            {
                Refresh();
                Messenger.Broadcast(MessengerKeyDefine.PrivateChatNumChange);
            }
        }
    }

    public override void Refresh()
    {
        // Copied into a new list, so the removals below do not alter ChatManager's data.
        List<ChatManager.ChatInfo> items = new List<ChatManager.ChatInfo>(ChatManager.instance.GetPrivateChatData(SelectTargetPlayer));

        List<int> removeIndexs = new List<int>();
        for (int i = 0; i < mUseItems.Count; ++i )
        {
            bool delete = false;
            for (int j = 0; j < items.Count; ++j)
            {
                if( items[j].mChatIndex == mUseItems[i].ChatIndex )
                {
                    delete = true;
                    // Removing the match pairs each chat entry with at most one shown bubble.
                    // Whatever remains in items afterwards is new.
                    items.RemoveAt(j);
                    break;
                }
            }

            if (!delete)
            {
                removeIndexs.Add(i);                
            }
        }

        // Released back to front so the stored indices still point at the right bubbles after each
        // RemoveAt.
        for (int i = removeIndexs.Count - 1; i >= 0; --i)
        {
            releaseChatItem(mUseItems[removeIndexs[i]]);
            mUseItems.RemoveAt(removeIndexs[i]);
        }

        DateTime minDataTime = DateTime.MinValue;
        // The last kept bubble's time is the starting point for the timestamp check on appended
        // bubbles.
        if (mUseItems.Count > 0) minDataTime = mUseItems[mUseItems.Count - 1].CreateTime;

        for (int i = 0; i < items.Count; ++i)
        {
            UIPrivateChatItem item = getChatItem() as UIPrivateChatItem;

            DateTime createTime = items[i].mCreateTime;
            // A timestamp is shown only when the minute changes. With a reference of 10:05, a
            // 10:05 message hides it; a 10:06 message shows it and becomes the new reference.
            if (minDataTime.Year == createTime.Year &&
                minDataTime.Month == createTime.Month &&
                minDataTime.Day == createTime.Day &&
                minDataTime.Hour == createTime.Hour &&
                minDataTime.Minute == createTime.Minute)
            {
                item.mShowDateTime = false;
            }
            else
            {
                minDataTime = createTime;
                item.mShowDateTime = true;
            }
            item.SetContent(items[i]);

            mUseItems.Add(item);
        }

        RefreshChatContent();
    }

    public void OnSendChat()
    {
        if (!ChatManager.instance.CanSend(ChannelType.Private, SelectTargetPlayer))
        {
            return;
        }

        // TrimEnd with an empty char array strips trailing white space.
        string content = mInput.value.TrimEnd(new char[0]);
        // The input is cleared only when SendChat accepts the message.
        if (ChatManager.instance.SendChat(ChannelType.Private, SelectTargetPlayer, content, mChatItemList))
        {
            resetInput();
        }

    }

    public void OnTrackPlayer()
    {
        int count = Player.me.GetTaskValue(trackPlayerTaskGroup, trackPlayerTaskId);
        // Allowed while fewer than 10 tracks are used. The server script gets the target's name
        // and the relations UI closes.
        if (count < 10)
        {
            RemoteProcedureCall.CallServerScript("TrackEnemyPlayer", new object[] { SelectTargetPlayer });
            UIManager.Instance.CloseUI("UIRelations");
            return;
        }
        UIManager.Instance.PushScreenTip("追蹤次數不足");
    }

    /// <summary>
    /// 更新超连接
    /// </summary>
    public override void SetLinkToContent(eChatLinkType type, object[] data = null)
    {
        UIMain uiMain = UIManager.Instance.mUIMain;
        // While the main chat's speaker is open, links go there instead of to this input.
        if (uiMain && uiMain.mChat.mChatSpeaker.activeSelf)
        {
            uiMain.mChat.SetLinkToContent(type, data);
        }
        else
        {
            base.SetLinkToContent(type, data);
        }
    }

    public override bool SendExpresstion(int emoctionId, int expressionId)
    {
        if (ChatManager.instance.CanSend(mCurrChannelType, SelectTargetPlayer))
        {
            var linkData = ChatManager.GetLinkData(eChatLinkType.expression, new object[] { emoctionId, expressionId });
            // One extra zero byte ends the content: a 5-byte link becomes 6 bytes with content[5]
            // = 0.
            var content = new byte[linkData.Length + 1];
            linkData.CopyTo(content, 0);
            content[linkData.Length] = 0;

            ProtocolFuns.SomeoneChat(SelectTargetPlayer, content);
            return true;
        }
        return false;
    }

    public void OnClickEvent(GameObject obj)
    {
        // Only the text before the first underscore is matched, so "speakerBtn_2" is handled as
        // "speakerBtn".
        string[] names = obj.name.Split('_');
        switch (names[0])
        {
            case "dragObject":
                chatEventParse();
                break;
            case "chatMode":
                SetChatMode();
                break;
            case "speakerBtn":
            {
                if (UIManager.Instance.mUIMain)
                {
                    UIManager.Instance.mUIMain.mChat.ShowSpeaker(true);
                }
                break;
            }
            case "otherBtn":
            {
                if (UIManager.Instance.mUIMain)
                    UIManager.Instance.mUIMain.mChat.ShowOperation(true, 0.3f);

                // The mask stays up so a click on it ("chatOperationMask") closes the operation
                // panel again.
                mChatOperationMask.SetActive(true);
                break;
            }
            case "chatOperationMask":
            {
                if (UIManager.Instance.mUIMain)
                    UIManager.Instance.mUIMain.mChat.ShowOperation(false, 0.3f);
                mChatOperationMask.SetActive(false);
                break;
            }
            case "btnDelMsg":
                if (!String.IsNullOrEmpty(SelectTargetPlayer))
                {
                    // The recent-contacts start target is cleared before this player's history is
                    // wiped.
                    UIFriendRecentContacts.InitTarget = null;
                    ChatManager.instance.ClearPrivateChatData(SelectTargetPlayer);
                }
                break;
        }
    }
}
