/*
 * Runs a chat panel with channel tabs, a quick-chat strip shown while the panel is hidden, an
 * operation area that slides up from below, and a separate speaker input that sends its text
 * through ProtocolFuns.SendAds. Start lays out the panel from the screen height and builds the
 * channel buttons. Init subscribes to new-message and quick-tip events, and DeInit removes them.
 * Each new message updates a four-entry queue of recent lines, the unread dots and the visible
 * content. Per-channel send cooldowns live in mSendTimeLimit, and the remaining time is redrawn
 * while OnUpdate keeps being called. Slide tweens report back through AnimOver and
 * ShowMoreOperationOver, which deactivate whatever finished off-screen and complete a hide that
 * was put off.
 */
using System;
using System.Collections.Generic;
using Engine;
using UnityEngine;

public class UIChat : UIChatInputModule
{
	/// <summary>
	/// Sprite names are swapped onto a channel button's normalSprite when it gains or loses
	/// selection; the ChatRoom button never uses either.
	/// </summary>
	private string mSelectChannelSpriteName = "c_38";

	private string mUnSelectChannelSpriteName = "c_39";

	public UIGrid mChannelBtnGrid;

	public UISprite[] mChatBgs;

	/// <summary>
	/// Channel order here sets the tab order and the index parsed from each "channelBtn_i" click
	/// name.
	/// </summary>
	public List<ChannelType> mChannels;

	/// <summary>
	/// Starts as the template cloned for extra channel buttons; Start and setChannelBtn then
	/// reassign it to the selected button so its sprite can be reset on the next switch.
	/// </summary>
	public UIButton mChannelBtn;

	public UIPanel mInputLablePanel;

	public GameObject mInputObj;

	public GameObject mChatTips;

	public TweenPosition mMoveArea;

	public UIChatOperation mOperation;

	/// <summary>
	/// Cooldown entries are matched by type; a channel with no entry has no cooldown.
	/// </summary>
	public List<ChatSendTimeLimit> mSendTimeLimit;

	public GameObject mQuickChat;

	public GameObject mQuickArrowBtn;

	public UILabel mQuickChatLabel;

	public UIChatSet mChatSet;

	public GameObject mChatSpeaker;

	public UIInput mSpeakerInput;

	public UILabel mSpeakerDes;

	public UILabel mSpeakInputNum;

	public UILabel mSpeakCount;

	/// <summary>
	/// A channel listed here must also have a button in mChannelBtns, because RefreshNewMsgTips
	/// indexes that dictionary directly.
	/// </summary>
	public List<ChannelType> mNewMsgTipOnChatUI;

	public List<ChatNewMsgTipInfo> mNewMsgTipOnQuickChatUI;

	public UIGrid mQuickChatUIGrid;

	private Dictionary<ChannelType, UIButton> mChannelBtns = new Dictionary<ChannelType, UIButton>();

	private List<ChatInputLinkInfo> mChatSpeakerItemList = new List<ChatInputLinkInfo>();

	/// <summary>
	/// Holds at most four recent messages; when full, the oldest ChatInfo object is dequeued and
	/// reused rather than allocated.
	/// </summary>
	private Queue<ChatManager.ChatInfo> mLastDisplayInfo = new Queue<ChatManager.ChatInfo>(4);

	/// <summary>
	/// Last speaker text that passed the length check; OnSpearkerChange restores it when a new edit
	/// is rejected.
	/// </summary>
	private string mSpeakerValue = "";

	/// <summary>
	/// When false, hiding the panel leaves the quick-chat strip where it is; HideQuickUI sets it.
	/// </summary>
	private bool mQuickUIState = true;

	/// <summary>
	/// Set when a hide has to wait for the operation area to close; ShowMoreOperationOver then
	/// applies Hide again.
	/// </summary>
	private bool mDelayHide;

	/// <summary>
	/// Tells OnUpdate a cooldown countdown is still running and the button label needs redrawing.
	/// </summary>
	private bool mRefreshLeftTime;

	private void Awake()
	{
		// This calls the base class Init explicitly, not this class's public Init, which adds the
		// event listeners.
		base.Init();
		mSpeakerInput.onValidate = OnSpeakerInputValidate;
	}

	private void OnDisable()
	{
		// The operation area is turned off with the panel; OnEnable turns it back on if the move
		// area is still raised.
		if (mOperation.gameObject.activeSelf)
		{
			mOperation.gameObject.SetActive(false);
		}
		Messenger.RemoveListener("Key_PlayerLevelUp", RefreshBtnState);
	}

	private void OnEnable()
	{
		if (mMoveArea.transform.localPosition.y > 0f && !mOperation.gameObject.activeSelf)
		{
			mOperation.gameObject.SetActive(true);
		}
		Messenger.AddListener("Key_PlayerLevelUp", RefreshBtnState);
	}

	/// <summary>
	/// SetChatBtnState is on the base class; the cooldown label is redrawn only when it returns
	/// true.
	/// </summary>
	private void RefreshBtnState()
	{
		if (SetChatBtnState())
		{
			SetBtnLabel();
		}
	}

	/// <summary>
	/// With a screen height of 720, the display area is 600, the drag object sits at y 393, the
	/// item offset at y 296, the channel grid parent at y 682, and the four backgrounds get heights
	/// 460, 920, 626 and 610.
	/// </summary>
	private void Start()
	{
		int screenHeight = ScreenInfo.Instance.GetUIFullScreenHeight();
		mDisplayAreaHeight = screenHeight - 120;
		Vector3 localPosition = mDragObject.transform.localPosition;
		mDragObject.transform.localPosition = new Vector3(localPosition.x, screenHeight / 2 + 33, localPosition.z);
		BoxCollider dragCollider = mDragObject.GetComponent<BoxCollider>();
		dragCollider.size = new Vector3(dragCollider.size.x, mDisplayAreaHeight, dragCollider.size.z);
		mChatPanel.baseClipRegion = new Vector4(0f, 0f, dragCollider.size.x, mDisplayAreaHeight);
		localPosition = mChatItemOffset.localPosition;
		mChatItemOffset.localPosition = new Vector3(localPosition.x, mDisplayAreaHeight / 2 - 4, localPosition.z);
		localPosition = mChannelBtnGrid.transform.parent.localPosition;
		mChannelBtnGrid.transform.parent.localPosition = new Vector3(localPosition.x, screenHeight - 38, localPosition.z);
		mChatBgs[0].height = screenHeight / 2 + 100;
		mChatBgs[1].height = screenHeight + 200;
		mChatBgs[2].height = screenHeight - 94;
		mChatBgs[3].height = mDisplayAreaHeight + 10;
		localPosition = mChatBgs[0].transform.localPosition;
		mChatBgs[0].transform.localPosition = new Vector3(localPosition.x, screenHeight / 2 + 25, localPosition.z);
		bool hasCurrentChannel = false;
		string channelName = string.Empty;
		// Existing grid children are reused in order, and only channels past the child count get a
		// clone of the template.
		int childCount = mChannelBtnGrid.transform.childCount;
		for (int i = 0; i < mChannels.Count; i++)
		{
			getChannelInfo(mChannels[i], out channelName);
			UIButton button = null;
			if (i < childCount)
			{
				button = mChannelBtnGrid.transform.GetChild(i).GetComponent<UIButton>();
			}
			else
			{
				GameObject buttonObj = UIBase.Instantiate(mChannelBtn.gameObject, mChannelBtnGrid.transform, "");
				button = buttonObj.GetComponent<UIButton>();
			}
			// The name must keep the "channelBtn_i" form, because OnClickEvent splits on '_' and
			// reads i as an index into mChannels.
			button.name = $"channelBtn_{i}";
			UILabel label = button.transform.GetChild(0).GetComponent<UILabel>();
			// The ChatRoom button keeps a fixed sprite, and its label is pushed down 5 units. It
			// is never recorded as mChannelBtn, so switching away from it never resets a sprite.
			if (mChannels[i] != ChannelType.ChatRoom)
			{
				if (mCurrChannelType == mChannels[i])
				{
					hasCurrentChannel = true;
					button.normalSprite = mSelectChannelSpriteName;
					mChannelBtn = button;
				}
				else
				{
					button.normalSprite = mUnSelectChannelSpriteName;
				}
			}
			else
			{
				button.normalSprite = "lt_6";
				if (mCurrChannelType == mChannels[i])
				{
					hasCurrentChannel = true;
				}
				label.transform.localPosition = Vector3.down * 5f;
			}
			label.text = channelName;
			if (!button.gameObject.activeSelf)
			{
				button.gameObject.SetActive(true);
			}
			mChannelBtns[mChannels[i]] = button;
		}
		mChannelBtnGrid.Reposition();
		// If the saved current channel has no button in this list, the panel falls back to
		// ChannelType.Current.
		if (!hasCurrentChannel)
		{
			mCurrChannelType = ChannelType.Current;
		}
	}

	/// <summary>
	/// Switches the active tab. A null selectChannel is looked up in mChannelBtns, and a channel
	/// without a button is ignored. Before any buttons exist, the channel is simply adopted, and
	/// the method returns through the equality check.
	/// </summary>
	private void setChannelBtn(ChannelType channel, UIButton selectChannel)
	{
		ChatManager.instance.CheckChannelCanUse(channel, "");
		if (mChannelBtns.Count == 0)
		{
			mCurrChannelType = channel;
		}
		if (mCurrChannelType == channel)
		{
			return;
		}
		if (selectChannel == null)
		{
			if (!mChannelBtns.ContainsKey(channel))
			{
				return;
			}
			selectChannel = mChannelBtns[channel];
		}
		string channelName = string.Empty;
		// Only non-ChatRoom tabs carry the select and unselect sprites, so both sprite swaps are
		// skipped for ChatRoom.
		if (mCurrChannelType != ChannelType.ChatRoom)
		{
			getChannelInfo(mCurrChannelType, out channelName);
			mChannelBtn.normalSprite = mUnSelectChannelSpriteName;
		}
		mChannelBtn = selectChannel;
		mCurrChannelType = channel;
		if (mCurrChannelType != ChannelType.ChatRoom)
		{
			getChannelInfo(mCurrChannelType, out channelName);
			mChannelBtn.normalSprite = mSelectChannelSpriteName;
		}
		// The Systerm and Recruit channels hide the input row and show the tips object instead;
		// every other channel does the reverse.
		if (channel == ChannelType.Systerm || channel == ChannelType.Recruit)
		{
			if (mInputObj.activeSelf)
			{
				mInputObj.SetActive(false);
			}
			if (!mChatTips.activeSelf)
			{
				mChatTips.SetActive(true);
			}
		}
		else
		{
			if (!mInputObj.activeSelf)
			{
				mInputObj.SetActive(true);
			}
			if (mChatTips.activeSelf)
			{
				mChatTips.SetActive(false);
			}
		}
		RefreshNewMsgTips(mCurrChannelType);
		// The scroll offset is reset so the new channel's content is shown from the bottom.
		mChatContentBottomOffset = 0;
		Refresh();
		if (SetChatBtnState())
		{
			SetBtnLabel();
		}
	}

	/// <summary>
	/// A message enters the quick-chat queue only if mChatSet allows its channel. Unread tips are
	/// updated either way.
	/// </summary>
	private void OnNewMsg(ChannelType channel)
	{
		if (mChatSet.CanDisplayChatMsg(channel))
		{
			setLastDisplayMsgInfo();
		}
		RefreshNewMsgTips(channel);
		if (Hide)
		{
			RefreshQuickChat();
		}
		else
		{
			// When the panel is visible, content is redrawn only when World or the message's own
			// channel is being viewed. The early return then also skips the speaker count refresh.
			if (mCurrChannelType != ChannelType.World && channel != mCurrChannelType)
			{
				return;
			}
			Refresh();
		}
		RefreshSpeakerCount();
	}

	/// <summary>
	/// There are three cases. While another channel is viewed, the unread dot is set and private
	/// messages from others get a quick-chat tip. While the panel is visible on World or the same
	/// channel, the tips are cleared. While it is hidden on World or the same channel, a private
	/// tip is added only if the quick-chat strip is active.
	/// </summary>
	private void RefreshNewMsgTips(ChannelType newMsgChannel)
	{
		if (mCurrChannelType != ChannelType.World && mCurrChannelType != newMsgChannel)
		{
			if (mNewMsgTipOnChatUI.Contains(newMsgChannel))
			{
				// The dot is the button child named "unknow"; Find returns null if that child is
				// missing.
				mChannelBtns[newMsgChannel].transform.Find("unknow").gameObject.SetActive(value: true);
			}
			// The private quick tip is added only for an incoming message (OneToSelf) and only
			// while no "UIRelations" UI is open.
			if (newMsgChannel == ChannelType.Private && ChatManager.instance.LastChatInfo.mChatType == ChatManager.ChatType.OneToSelf && UIManager.Instance.GetUIByName("UIRelations") == null)
			{
				AddQuickChatUITip(ChannelType.Private);
			}
		}
		else if (!Hide)
		{
			if (mCurrChannelType == ChannelType.World)
			{
				ClearAllChatNewMsgTip();
				RemoveQuickChatUITip(ChannelType.Private);
			}
			else
			{
				if (mNewMsgTipOnChatUI.Contains(newMsgChannel))
				{
					mChannelBtns[newMsgChannel].transform.Find("unknow").gameObject.SetActive(value: false);
				}
				if (newMsgChannel == ChannelType.Private)
				{
					RemoveQuickChatUITip(ChannelType.Private);
				}
			}
		}
		else if (mQuickChat.activeSelf && newMsgChannel == ChannelType.Private && ChatManager.instance.LastChatInfo.mChatType == ChatManager.ChatType.OneToSelf && UIManager.Instance.GetUIByName("UIRelations") == null)
		{
			AddQuickChatUITip(ChannelType.Private);
		}
	}

	private void ClearAllChatNewMsgTip()
	{
		for (int i = 0; i < mNewMsgTipOnChatUI.Count; i++)
		{
			if (mChannelBtns.ContainsKey(mNewMsgTipOnChatUI[i]))
			{
				mChannelBtns[mNewMsgTipOnChatUI[i]].transform.Find("unknow").gameObject.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// Handler for "Key_QuickChatMsgHandle" events, which show or hide a quick-chat tip for the
	/// given channel.
	/// </summary>
	private void HandleQuickMsg(ChannelType type, bool show)
	{
		if (show)
		{
			AddQuickChatUITip(type);
		}
		else
		{
			RemoveQuickChatUITip(type);
		}
	}

	/// <summary>
	/// Only the first entry with a matching type is changed. The grid is repositioned at once when
	/// the strip is visible; otherwise repositionNow is set for later.
	/// </summary>
	public void AddQuickChatUITip(ChannelType newMsgChannel)
	{
		for (int i = 0; i < mNewMsgTipOnQuickChatUI.Count; i++)
		{
			if (mNewMsgTipOnQuickChatUI[i].type == newMsgChannel)
			{
				if (!mNewMsgTipOnQuickChatUI[i].tipObj.activeSelf)
				{
					mNewMsgTipOnQuickChatUI[i].tipObj.SetActive(value: true);
					if (mQuickChat.activeSelf)
					{
						mQuickChatUIGrid.Reposition();
					}
					else
					{
						mQuickChatUIGrid.repositionNow = true;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Mirrors AddQuickChatUITip: the first matching tip is hidden, and the layout follows the same
	/// immediate-or-deferred rule.
	/// </summary>
	public void RemoveQuickChatUITip(ChannelType channel)
	{
		for (int i = 0; i < mNewMsgTipOnQuickChatUI.Count; i++)
		{
			if (mNewMsgTipOnQuickChatUI[i].type == channel)
			{
				if (mNewMsgTipOnQuickChatUI[i].tipObj.activeSelf)
				{
					mNewMsgTipOnQuickChatUI[i].tipObj.SetActive(value: false);
					if (mQuickChat.activeSelf)
					{
						mQuickChatUIGrid.Reposition();
					}
					else
					{
						mQuickChatUIGrid.repositionNow = true;
					}
				}
				break;
			}
		}
	}

	private void setLastDisplayMsgInfo()
	{
		ChatManager.ChatInfo chatInfo = null;
		if (mLastDisplayInfo.Count == 4)
		{
			chatInfo = mLastDisplayInfo.Dequeue();
		}
		else
		{
			chatInfo = new ChatManager.ChatInfo();
		}
		// Clone writes into the recycled or new object, and re-enqueueing puts it last, so the
		// queue stays in arrival order.
		ChatManager.instance.LastChatInfo.Clone(ref chatInfo);
		mLastDisplayInfo.Enqueue(chatInfo);
	}

	private void RefreshQuickChat()
	{
		string str;
		// An empty queue shows a single placeholder line in the Systerm channel color.
		if (mLastDisplayInfo.Count == 0)
		{
			str = $"{getChannelColor(ChannelType.Systerm)}{StringsMgr.GetString("G_UiChat_NoBody")}[-]";
			mQuickChatLabel.text = str;
		}
		else
		{
			str = "";
			Queue<ChatManager.ChatInfo>.Enumerator enumerator = mLastDisplayInfo.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ChatManager.ChatInfo current = enumerator.Current;
				string channelName = "";
				getChannelInfo(current.mChannelType, out channelName);
				string channelColor = getChannelColor(current.mChannelType);
				string roleColor = getRoleNameColor(current);
				// An empty or null target is kept as it is; any other target is wrapped in
				// brackets.
				string target = string.IsNullOrEmpty(current.mTarget) ? current.mTarget : ("[" + current.mTarget + "]");
				string line = "";
				// Private lines use separate localized formats for incoming (OneToSelf) and
				// outgoing (SelfToOne) messages. Any other chat type leaves the line empty.
				if (current.mChannelType == ChannelType.Private)
				{
					if (current.mChatType == ChatManager.ChatType.OneToSelf)
					{
						line = string.Format(StringsMgr.GetString("G_UiChatPhrase_9"), roleColor, channelColor, target, current.mChatContent);
					}
					else if (current.mChatType == ChatManager.ChatType.SelfToOne)
					{
						line = string.Format(StringsMgr.GetString("G_UiChatPhrase_10"), roleColor, channelColor, target, current.mChatContent);
					}
				}
				else
				{
					// A red packet is shown as a "<redp>" tag followed by its mParam, in place of
					// the text.
					string content = ((current.mChatMsgType != ChatManager.eChatMsgType.RedPacket) ? current.mChatContent : $"<redp>{current.mParam}");
					// The order is channel color, a "<chl_N>" tag holding the channel's integer
					// value, a reset, the role color, an optional "<vipN>" tag when mDisplayVipLvl
					// is nonzero, the target, a reset, then the content in the channel color.
					line = string.Format("{1}<chl_{3}>[-]{0}{5}{2}[-]{1}{4}[-]", roleColor, channelColor, target, (int)current.mChannelType, content, (current.mDisplayVipLvl == 0) ? "" : $"<vip{current.mDisplayVipLvl}>");
				}
				str = ((!string.IsNullOrEmpty(str)) ? string.Format("{0}\n{1}", str, line) : line);
			}
			mQuickChatLabel.text = str;
		}
		UIWidget.Pivot pivot = mQuickChatLabel.pivot;
		// Above 100 units of height, the label is anchored bottom-left at y 14; otherwise it is
		// anchored top-left at y 114.
		if (mQuickChatLabel.height > 100)
		{
			mQuickChatLabel.pivot = UIWidget.Pivot.BottomLeft;
			mQuickChatLabel.transform.localPosition = new Vector3(-190f, 14f, 0f);
		}
		else
		{
			mQuickChatLabel.pivot = UIWidget.Pivot.TopLeft;
			mQuickChatLabel.transform.localPosition = new Vector3(-190f, 114f, 0f);
		}
		// canAutoAdjustEmotionSize is toggled off and back on only when this call changed the
		// pivot.
		if (pivot != mQuickChatLabel.pivot)
		{
			mQuickChatLabel.canAutoAdjustEmotionSize = false;
			mQuickChatLabel.canAutoAdjustEmotionSize = true;
		}
	}

	public void Init()
	{
		Messenger<ChannelType>.AddListener("Key_NewChatMsg", OnNewMsg);
		Messenger<ChannelType, bool>.AddListener("Key_QuickChatMsgHandle", HandleQuickMsg);
		// Runs the new-message path once so the quick chat or panel, the tips and the speaker
		// count match the current state. This can also queue ChatManager's last message.
		OnNewMsg(ChannelType.Current);
		mSpeakerInput.defaultText = StringsMgr.GetString("G_UiChatPhrase_11");
	}

	public void DeInit()
	{
		Messenger<ChannelType>.RemoveListener("Key_NewChatMsg", OnNewMsg);
		Messenger<ChannelType, bool>.RemoveListener("Key_QuickChatMsgHandle", HandleQuickMsg);
	}

	public void OnClickEvent(GameObject obj)
	{
		// Click names are "prefix_suffix". The prefix picks the action, and the suffix holds an
		// index, an id or an enum name.
		string[] parts = obj.name.Split('_');
		switch (parts[0])
		{
		case "dragObject":
			if (!mChatSpeaker.activeSelf && !mOperation.gameObject.activeSelf)
			{
				// A tap on the chat area is parsed as a chat event only while neither the speaker
				// input nor the operation area is open.
				chatEventParse();
			}
			break;
		case "channelBtn":
		{
			int index = 0;
			if (int.TryParse(parts[1], out index) && mChannels.Count > index)
			{
				setChannelBtn(mChannels[index], obj.GetComponent<UIButton>());
			}
			break;
		}
		case "arrowBtn":
			Hide = true;
			break;
		case "quickChat":
			Hide = false;
			break;
		case "otherBtn":
// The ChatRoom channel refuses the extra operations and shows a screen tip.
if (mCurrChannelType == ChannelType.ChatRoom)
{
    UIManager.Instance.PushScreenTip("主播頻道不支援");
    break;
}
				ShowMoreOperation();
				break;
		case "chatBg":
			// While the operation area is open and the move area is not tweening, a background tap
			// closes the operation area. Otherwise the tap hides the whole panel.
			if (mOperation.gameObject.activeSelf && !mMoveArea.enabled)
			{
				ShowMoreOperation();
			}
			else
			{
				Hide = true;
			}
			break;
		case "chatMode":
			SetChatMode();
			break;
		case "OperateBtn":
			// The suffix must be a member name of eChatOperateType, or Enum.Parse throws.
			mOperation.Init((eChatOperateType)Enum.Parse(typeof(eChatOperateType), parts[1]));
			break;
		case "chatOperateItem":
		{
			uint itemId = 0u;
			if (uint.TryParse(parts[1], out itemId))
			{
				SetLinkToContent(eChatLinkType.item, new object[] { itemId });
			}
			break;
		}
		case "history":
		{
			int historyIndex = 0;
			// The index counts back from the newest entry: with five history entries, "history_1"
			// selects element 4 and "history_5" selects element 0.
			if (int.TryParse(parts[1], out historyIndex))
			{
				int count = ChatManager.instance.HistoryInput.Count;
				if (count >= historyIndex)
				{
					SetHistoryInput(ChatManager.instance.HistoryInput[count - historyIndex]);
				}
			}
			break;
		}
		case "chatSetBtn":
			// Opening the settings closes the operation area first and hides the speaker input.
			if (!mChatSet.gameObject.activeSelf && mOperation.gameObject.activeSelf)
			{
				ShowMoreOperation();
			}
			mChatSet.gameObject.SetActive(!mChatSet.gameObject.activeSelf);
			if (mChatSet.gameObject.activeSelf && mChatSpeaker.activeSelf)
			{
				mChatSpeaker.SetActive(false);
			}
			break;
		case "speakerBtn":
			ShowSpeaker(show: true);
			break;
		case "speakerCloseBtn":
			ShowSpeaker(show: false);
			break;
		case "addSpeakerBtn":
			// Asks for a quick buy of the item type that RefreshSpeakerCount counts, then closes
			// the speaker input.
			UITips.RequestQuickbuy(18, 4, 1, 1);
			ShowSpeaker(show: false);
			break;
		case "speakerAddBtn":
		{
			// While UIRelations is open, its operation mask is shown and the operation area is
			// opened directly. Otherwise the operation area is opened only if it is closed.
			UIRelations relations = UIManager.Instance.GetUIByName("UIRelations") as UIRelations;
			if (relations != null)
			{
				relations.mUIRelationsMain.FriendsPage.communicate.mChatOperationMask.SetActive(value: true);
				ShowOperation(show: true, 0.3f);
			}
			else if (!mOperation.gameObject.activeSelf)
			{
				ShowMoreOperation();
			}
			break;
		}
		case "speakerSendBtn":
			OnSendSpeaker();
			break;
		case "quickChatKinBtn":
			break;
		case "quickChatTeamBtn":
			RemoveQuickChatUITip(ChannelType.Team);
			UIManager.Instance.OpenUI("UITeam", new UITeamData(UITeamInfo.eTeamInfoFun.applyInfo));
			break;
		case "quickChatMailBtn":
			break;
		case "quickChatPrivateBtn":
		{
			RemoveQuickChatUITip(ChannelType.Private);
			// The recent-contacts page opens on the last private message's sender, using that
			// sender's level, faction and name, with online fixed to 1.
			ChatManager.ChatInfo lastPrivateInfo = ChatManager.instance.GetLastPrivateInfo();
			RelationContactData contactData = new RelationContactData();
			contactData.abLevel = lastPrivateInfo.mABLvl;
			contactData.faction = lastPrivateInfo.mFaction;
			contactData.level = lastPrivateInfo.mLvl;
			contactData.name = lastPrivateInfo.mTarget;
			contactData.online = 1;
			UIRelations.ShowPage(UIRelationsData.RelationState.Friends_RecentContacts, contactData);
			break;
		}
		case "quickChatActivityBtn":
			break;
		case "quickRepairEquipBtn":
			UIDurTips.Instance.OpenRepairUI();
			break;
		case "quickCheckBagFilled":
			UIManager.Instance.OpenUI("UIMyRole", new UIMyRoleData(eFunctionType.Bag));
			break;
		case "quickCheckMakePointFilled":
			UIManager.Instance.OpenUI("UILifeSkill");
			break;
		case "quickCheckAutoMedicineCount":
			UIManager.Instance.OpenUI("UISetting", new UISetingInfo(eFunctionType.SysUse));
			break;
		case "quickCheckPetLife":
			UIManager.Instance.OpenUI("UIPets");
			break;
		}
	}

	public void OnSendChat()
	{
		// The input is cleared only when ChatManager reports the send succeeded, so a failed send
		// keeps the typed text.
		if (!string.IsNullOrEmpty(mInput.value))
		{
			if (ChatManager.instance.SendChat(mCurrChannelType, "", mInput.value, mChatItemList))
			{
				resetInput();
			}
		}
		else
		{
			UIManager.Instance.PushScreenTip("先輸入消息");
		}
	}

	public void QuickSendCoordinate(ChannelType type)
	{
		// The player's display position is cut to whole x and z values, packed with the current
		// map id into a position link, and sent as "[description]". Nothing is sent if GetLinkInfo
		// returns null.
		Vector3 displayPos = Player.me.GetNpc().DisplayPos;
		int x = (int)displayPos.x;
		int z = (int)displayPos.z;
		object[] infos = new object[3]
		{
			LevelManager.currentMapId,
			x,
			z
		};
		ChatInputLinkInfo linkInfo = ChatManager.GetLinkInfo(eChatLinkType.rolePos, infos);
		if (linkInfo != null)
		{
			string info = $"[{ChatManager.GetChatLinkDes(linkInfo)}]";
			SendChat(type, "", info, linkInfo);
		}
	}

	public void SendChat(ChannelType channel, string target, string text, ChatInputLinkInfo info = null)
	{
		// An absent link gives an empty list, never null.
		List<ChatInputLinkInfo> list = new List<ChatInputLinkInfo>();
		if (info != null)
		{
			list.Add(info);
		}
		ChatManager.instance.SendChat(channel, target, text, list);
	}

	/// <summary>
	/// Sends an expression link on the current channel and starts that channel's cooldown. It
	/// returns false without sending when ChatManager.CanSend refuses.
	/// </summary>
	public override bool SendExpresstion(int emoctionId, int expressionId)
	{
		if (ChatManager.instance.CanSend(mCurrChannelType, ""))
		{
			object[] infos = new object[2]
			{
				emoctionId,
				expressionId
			};
			byte[] linkData = ChatManager.GetLinkData(eChatLinkType.expression, infos);
			// The packet is the link bytes plus one trailing zero byte.
			byte[] sendData = new byte[linkData.Length + 1];
			linkData.CopyTo(sendData, 0);
			sendData[linkData.Length] = 0;
			ProtocolFuns.SendToChannel(sendData, ChatManager.ChannelType2ChatChannel(mCurrChannelType));
			SetSendTime(mCurrChannelType);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Must be called every frame from outside; it redraws the label only while a countdown is
	/// running.
	/// </summary>
	public void OnUpdate()
	{
		if (base.gameObject.activeSelf && mRefreshLeftTime)
		{
			SetBtnLabel();
		}
	}

	/// <summary>
	/// Remaining time is clamped to at least 1 while cooling down, so 0.4 seconds left still shows
	/// 1, and 2.7 is cut to 2. mRefreshLeftTime stays true until the time runs out.
	/// </summary>
	protected void SetBtnLabel()
	{
		ChatSendTimeLimit chatSendTimeLimit = null;
		for (int i = 0; i < mSendTimeLimit.Count; i++)
		{
			if (mSendTimeLimit[i].type == mCurrChannelType)
			{
				chatSendTimeLimit = mSendTimeLimit[i];
				break;
			}
		}
		float leftTime = 0f;
		if (chatSendTimeLimit != null && chatSendTimeLimit.lastTime - Time.time > 0f)
		{
			mRefreshLeftTime = true;
			leftTime = chatSendTimeLimit.lastTime - Time.time;
			if (leftTime < 1f)
			{
				leftTime = 1f;
			}
		}
		if (leftTime <= 0f)
		{
			mRefreshLeftTime = false;
		}
		SetTimeLabelDes((int)leftTime);
	}

	/// <summary>
	/// ChannelType.Current stands for the channel being viewed. An entry with time 0 or less starts
	/// no cooldown; otherwise lastTime becomes now plus time.
	/// </summary>
	public void SetSendTime(ChannelType type = ChannelType.Current)
	{
		if (type == ChannelType.Current)
		{
			type = mCurrChannelType;
		}
		ChatSendTimeLimit chatSendTimeLimit = null;
		for (int i = 0; i < mSendTimeLimit.Count; i++)
		{
			if (mSendTimeLimit[i].type == type)
			{
				chatSendTimeLimit = mSendTimeLimit[i];
				break;
			}
		}
		if (chatSendTimeLimit != null && chatSendTimeLimit.time > 0f)
		{
			chatSendTimeLimit.lastTime = Time.time + chatSendTimeLimit.time;
			mRefreshLeftTime = true;
		}
	}

	/// <summary>
	/// Returns false only while a matching cooldown entry still has lastTime in the future;
	/// channels without an entry can always send.
	/// </summary>
	public bool CanSend(ChannelType channel = ChannelType.Current)
	{
		if (channel == ChannelType.Current)
		{
			channel = mCurrChannelType;
		}
		ChatSendTimeLimit chatSendTimeLimit = null;
		for (int i = 0; i < mSendTimeLimit.Count; i++)
		{
			if (mSendTimeLimit[i].type == channel)
			{
				chatSendTimeLimit = mSendTimeLimit[i];
				break;
			}
		}
		if (chatSendTimeLimit != null && chatSendTimeLimit.lastTime - Time.time > 0f)
		{
			return false;
		}
		return true;
	}

	private void RefreshSpeakerCount()
	{
		// This item index (18, 4, 1, 1) is the same one that OnSendSpeaker requires and that
		// "addSpeakerBtn" quick-buys.
		ItemIndex idtx = new ItemIndex
		{
			nGenre = 18,
			nDetailType = 4,
			nParticular = 1,
			nLevel = 1
		};
		int itemNumInBag = ItemManager.instance.GetItemNumInBag(idtx);
		mSpeakCount.text = $"x{itemNumInBag}";
	}

	public void ShowSpeaker(bool show)
	{
		if (show)
		{
			mChatSpeaker.gameObject.SetActive(value: true);
			mSpeakerDes.text = string.Format(StringsMgr.GetString("G_UiChat_Dalaba"), 1);
			RefreshSpeakerCount();
		}
		else
		{
			mChatSpeaker.gameObject.SetActive(value: false);
		}
	}

	public void OnSendSpeaker()
	{
		ItemIndex idtx = new ItemIndex
		{
			nGenre = 18,
			nDetailType = 4,
			nParticular = 1,
			nLevel = 1
		};
		// At least one such item must be in the main bag. Otherwise a tip names the item, built
		// from a new Item only to read its name and quality.
		if (ItemManager.instance.GetItemByIndex(idtx, ITEM_ROOM.MAINBAG) != null)
		{
			if (string.IsNullOrEmpty(mSpeakerInput.value))
			{
				UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_UiChat_NoContent"));
				return;
			}
			// mChatSpeakerItemList is passed by ref, so GetChatData may replace it before
			// resetSpeakerInput clears it.
			ProtocolFuns.SendAds(Player.me.GetNpc().name, ChatManager.GetChatData(mSpeakerInput.value, ref mChatSpeakerItemList));
			resetSpeakerInput();
			return;
		}
		Item item = Item.CreateItem(idtx);
		if (item != null)
		{
			UIManager.Instance.PushScreenTip($"缺少{ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality)},點擊+前往購買");
		}
	}

	private void SetSpeakerContent(string content, bool addToEnd = true)
	{
		// The validator is detached while text is set from code, then attached again, so inserted
		// content is not filtered by OnSpeakerInputValidate.
		mSpeakerInput.onValidate = null;
		if (addToEnd)
		{
			mSpeakerInput.value = $"{mSpeakerInput.value}{content}";
		}
		else
		{
			mSpeakerInput.value = content;
		}
		mSpeakerInput.onValidate = OnSpeakerInputValidate;
	}

	private char OnSpeakerInputValidate(string text, int charIndex, char addedChar)
	{
		// Returning '\0' rejects newline and carriage-return characters typed into the speaker
		// input.
		if (addedChar == '\n' || addedChar == '\r')
		{
			return '\0';
		}
		return addedChar;
	}

	public void OnSpearkerChange()
	{
		string text = mSpeakerInput.value;
		// Works on a copy. Each link's bracketed description must still appear in the text, and
		// each match is cut from a scratch copy, so two links sharing "[A]" need two occurrences.
		// The first missing link is dropped and the loop stops, so one edit drops at most one
		// link.
		List<ChatInputLinkInfo> updatedChatList = new List<ChatInputLinkInfo>(mChatSpeakerItemList);
		for (int i = 0; i < updatedChatList.Count; i++)
		{
			string chatLinkDes = ChatManager.GetChatLinkDes(updatedChatList[i]);
			chatLinkDes = $"[{chatLinkDes}]";
			if (!text.Contains(chatLinkDes))
			{
				updatedChatList.RemoveAt(i);
				break;
			}
			text = text.Remove(text.IndexOf(chatLinkDes), chatLinkDes.Length);
		}
		int inputLength = GetInputLength(mSpeakerInput.value, updatedChatList);
		// An accepted edit keeps the updated link list and becomes the new fallback value. A
		// rejected edit restores the last accepted text.
		if (CanAddInput(mSpeakerInput.value, inputLength, mSpeakerInput.characterLimit))
		{
			mChatSpeakerItemList = updatedChatList;
			SetSpeakerNumTips(inputLength);
			mSpeakerValue = mSpeakerInput.value;
		}
		else
		{
			mSpeakerInput.value = mSpeakerValue;
		}
	}

	private void SetSpeakerNumTips(int curLength)
	{
		// Every 3 units of measured length counts as one character out of 151, capped by 50 minus
		// the raw character count. A length of 31 gives 40; with 20 raw characters the cap is 30,
		// so 30 is shown.
		int leftCount = (151 - curLength) / 3;
		if (leftCount < 0)
		{
			leftCount = 0;
		}
		int length = mSpeakerInput.value.Length;
		if (leftCount > 50 - length)
		{
			leftCount = 50 - length;
		}
		mSpeakInputNum.text = ($"[262835]您還可以輸入{(leftCount == 0 ? "[cc1a1a]" : "[2da919]")}{leftCount}[-]個字[-]");
	}

	public override void SetHistoryInput(ChatInputHistory info)
	{
		// While the speaker input is open, history text is appended to it and the entry's link
		// data is added to the speaker's own link list.
		if (mChatSpeaker.activeSelf)
		{
			SetSpeakerContent(info.mDisplayStr);
			mChatSpeakerItemList.AddRange(info.mData);
		}
		else
		{
			base.SetHistoryInput(info);
		}
	}

	public override void SetLinkToContent(eChatLinkType type, params object[] data)
	{
		if (mChatSpeaker.activeSelf)
		{
			// The length check includes the link about to be added. When it passes, the base
			// overload inserts the link with SetSpeakerContent as its text setter.
			int inputLength = GetInputLength(mSpeakerInput.value, mChatSpeakerItemList, type, data);
			if (CanAddInput(mLinkTempStr, inputLength, mSpeakerInput.characterLimit))
			{
				SetLinkToContent(mChatSpeakerItemList, SetSpeakerContent, type, data);
			}
			else
			{
				UIManager.Instance.PushScreenTip("您不能添加更多連結了");
			}
		}
		else
		{
			base.SetLinkToContent(type, data);
		}
	}

	/// <summary>
	/// Hidden means the GameObject is inactive. During the hide tween the panel is still active, so
	/// this reads false until AnimOver deactivates it.
	/// </summary>
	public bool Hide
	{
		get
		{
			return !base.gameObject.activeSelf;
		}
		set
		{
			if (value)
			{
				// While the operation area is open, it is closed first and the hide is put off
				// until ShowMoreOperationOver.
				if (mOperation.gameObject.activeSelf)
				{
					ShowMoreOperation();
					mDelayHide = true;
					return;
				}
				Vector3 position = new Vector3(-730f, 0f, -10f);
				TweenPosition.Begin(base.gameObject, 0.5f, position);
				if (mChatSpeaker.activeSelf)
				{
					mChatSpeaker.SetActive(value: false);
				}
				// The quick-chat strip slides to y 0 with its label transparent. AnimOver fades
				// the label in once the slide ends.
				if (mQuickUIState)
				{
					if (!mQuickChat.activeSelf)
					{
						mQuickChat.SetActive(value: true);
					}
					position = mQuickChat.transform.localPosition.z * Vector3.forward;
					TweenPosition.Begin(mQuickChat, 0.5f, position);
					mQuickChatLabel.alpha = 0f;
				}
			}
			else
			{
				if (!base.gameObject.activeSelf)
				{
					base.gameObject.SetActive(value: true);
				}
				// Showing the panel slides it to z -10 and drops the strip to y -150, where
				// AnimOver deactivates it because it is below -10.
				Vector3 position2 = Vector3.back * 10f;
				TweenPosition.Begin(base.gameObject, 0.5f, position2);
				position2 = new Vector3(0f, -150f, mQuickChat.transform.localPosition.z);
				TweenPosition.Begin(mQuickChat, 0.5f, position2);
			}
		}
	}

	/// <summary>
	/// true hides the quick strip and also hides the panel if it is showing. false brings the strip
	/// back only if it is inactive or parked below y -100.
	/// </summary>
	public void HideQuickUI(bool state)
	{
		mQuickUIState = !state;
		if (state)
		{
			if (!Hide)
			{
				Hide = true;
			}
			if (mQuickChat.activeSelf)
			{
				Vector3 position = new Vector3(0f, -150f, mQuickChat.transform.localPosition.z);
				TweenPosition.Begin(mQuickChat, 0.5f, position);
			}
		}
		else if (!mQuickChat.activeInHierarchy || mQuickChat.transform.localPosition.y < -100f)
		{
			mQuickChat.SetActive(value: true);
			Vector3 position2 = mQuickChat.transform.localPosition.z * Vector3.forward;
			TweenPosition.Begin(mQuickChat, 0.3f, position2);
			// The running fade is stopped and alpha is set to 0, so the fade started by AnimOver
			// begins from transparent.
			mQuickChatLabel.GetComponent<TweenAlpha>().enabled = false;
			mQuickChatLabel.alpha = 0f;
		}
	}

	/// <summary>
	/// Tween-finished callback. A panel left at negative x is deactivated; otherwise its content
	/// and tips are refreshed. A strip below y -10 is deactivated; otherwise it is refilled and
	/// faded in.
	/// </summary>
	public void AnimOver(GameObject obj)
	{
		if (obj == base.gameObject)
		{
			if (base.transform.localPosition.x < 0f)
			{
				obj.SetActive(value: false);
			}
			else
			{
				mChatContentBottomOffset = 0;
				Refresh();
				RefreshNewMsgTips(mCurrChannelType);
			}
			mDelayHide = false;
		}
		else if (obj == mQuickChat)
		{
			if (mQuickChat.transform.localPosition.y < -10f)
			{
				obj.SetActive(value: false);
				return;
			}
			RefreshQuickChat();
			TweenAlpha.Begin(mQuickChatLabel.gameObject, 0.3f, 1f);
		}
	}

	private void ShowMoreOperation()
	{
		float duration = 0.3f;
		if (mOperation.gameObject.activeSelf)
		{
			// Closing time scales with the current height out of 245: at y 122.5 it takes 0.15
			// seconds, so the speed stays the same.
			float backDuration = mMoveArea.transform.localPosition.y / 245f * duration;
			TweenPosition.Begin(mMoveArea.gameObject, backDuration, Vector3.zero);
			ShowOperation(show: false, backDuration);
		}
		else
		{
			TweenPosition.Begin(mMoveArea.gameObject, duration, Vector3.up * 245f);
			ShowOperation(show: true, duration);
		}
	}

	public void ShowOperation(bool show, float time)
	{
		if (show)
		{
			mOperation.gameObject.SetActive(value: true);
			TweenPosition.Begin(mOperation.gameObject, time, Vector3.zero);
			// Every opening resets the operation area to its Bag page.
			mOperation.Init(eChatOperateType.Bag);
		}
		else
		{
			TweenPosition.Begin(mOperation.gameObject, time, Vector3.down * 245f);
		}
	}

	public void ShowMoreOperationOver()
	{
		// The operation area is deactivated only once it has slid below -200, then any hide put
		// off by the Hide setter is completed.
		if (mOperation.transform.localPosition.y < -200f)
		{
			mOperation.gameObject.SetActive(value: false);
		}
		if (mDelayHide)
		{
			Hide = true;
		}
	}

	private void resetSpeakerInput()
	{
		mSpeakerInput.value = string.Empty;
		mChatSpeakerItemList.Clear();
		SetSpeakerNumTips(0);
	}

	public static string getRoleNameColor(ChatManager.ChatInfo info)
	{
		// Every message gets the same name color, whatever its content.
		return "[00ffff]";
	}

	public static string getChannelColor(ChannelType type)
	{
		// Returns an opening color tag, closed elsewhere by "[-]". Channels not listed here share
		// the default color.
		return type switch
		{
			ChannelType.World => "[fff468]", 
			ChannelType.Screen => "[9294FF]", 
			ChannelType.Systerm => "[37adff]", 
			ChannelType.Private => "[ff00ff]", 
			ChannelType.Team => "[2ce6b2]", 
			ChannelType.Family => "[FF7C89]", 
			_ => "[fff0e0]", 
		};
	}

	public static void getChannelInfo(ChannelType channel, out string channelName)
	{
		switch (channel)
		{
		case ChannelType.World:
			channelName = StringsMgr.GetString("K_CHANNEL_WORLDCHAT");
			break;
		case ChannelType.Systerm:
			channelName = StringsMgr.GetString("K_SYSTEM_MSG_SENDER_NAME");
			break;
		case ChannelType.Screen:
			channelName = StringsMgr.GetString("K_CHANNEL_NEARBY");
			break;
		case ChannelType.Family:
			channelName = StringsMgr.GetString("KD_STR_KIN");
			break;
		case ChannelType.Team:
			channelName = StringsMgr.GetString("K_CHANNEL_TEAM");
			break;
		case ChannelType.Private:
			channelName = StringsMgr.GetString("K_CHANNEL_Private");
			break;
		case ChannelType.ChannelTypeLeague:
			channelName = StringsMgr.GetString("KD_STR_TONG");
			break;
		case ChannelType.ChatRoom:
			channelName = "主播";
			break;
		case ChannelType.ChannelTypeCamp:
			channelName = "陣營";
			break;
		case ChannelType.Recruit:
			channelName = StringsMgr.GetString("K_CHANNEL_RECRUIT");
			break;
		// Unknown channels produce an empty name and a logged warning rather than an exception.
		default:
			channelName = string.Empty;
			UnityEngine.Debug.LogWarningFormat("the channelType:{0} channelName", channel);
			break;
		}
	}
}
