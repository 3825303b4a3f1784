/*
 * Drives a chat panel's input bar and its scrolling message list. Refresh syncs pooled item views
 * with the manager's messages for the current channel, and RefreshChatContent stacks them and
 * keeps the view pinned to the bottom. Links are inserted as bracketed descriptions, and their
 * info is kept in mChatItemList alongside the input text. OnInputChange and CanAddLinkToInput
 * weigh text and links against a shared budget, and OnInputChange reverts edits that exceed it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIChatInputModule : MonoBehaviour {

	public UIInput mInput;
	public UIChatItemBase mChatItemTemp;
	public Transform mChatItemOffset;
	public UIDragScrollView mDragObject;
	public UIPanel mChatPanel;
	public UIButton mIMButton;
	public GameObject mKeyBoardInput;
	public GameObject mIMInput;
	public UILabel mKeyBoardSendBtnLabel;
	public UILabel mIMInputSendBtnLabel;

	public int mChatContentInterval = 10;

	protected ChannelType mCurrChannelType = ChannelType.Screen;
	/// <summary>
	/// Pool of hidden, released item views waiting for reuse; mUseItems holds the ones currently
	/// shown.
	/// </summary>
	protected Queue<UIChatItemBase> mChatItems = new Queue<UIChatItemBase>();
	protected List<UIChatItemBase> mUseItems = new List<UIChatItemBase>();
	protected UIChatItemBase mCurClickChatItem;

	protected List<ChatInputLinkInfo> mChatItemList = new List<ChatInputLinkInfo>();
	protected int mDisplayAreaHeight;
	protected SpringPanel mSpringPanel;
	/// <summary>
	/// How far the panel must scroll up for the last item to sit at the bottom of the display area;
	/// 0 when everything fits.
	/// </summary>
	protected int mChatContentBottomOffset;
	protected bool mIsChatContentBottomNow;
	protected string mLinkTempStr = "";
	private string mInputValue = "";

	#region 初始化
	// Use this for initialization
	protected void Init () {
		mChatItemTemp.Release();
		mSpringPanel = mChatPanel.GetComponent<SpringPanel>();
		mInput.defaultText = "點擊輸入";
		if (SetChatBtnState())
			SetTimeLabelDes(0f);
		mInput.onValidate = OnInputValidate;
	}

	char OnInputValidate (string text, int charIndex, char addedChar) {
		if (addedChar == '\n' || addedChar == '\r')
			return '\0';
		return addedChar;
	}

	bool mIMMode = false;
	protected void SetChatMode() {
		// The flag flips before the channel check, so in ChatRoom switching to voice only shows a
		// tip and leaves the panels as they were.
		mIMMode = !mIMMode;
		if(mIMMode && mCurrChannelType == ChannelType.ChatRoom)
		{
			UIManager.Instance.PushScreenTip("主播頻道不支援語音噢");
			return;
		}
		mIMInput.SetActive(mIMMode);
		mKeyBoardInput.SetActive(!mIMMode);
		mIMButton.normalSprite = mIMMode ? "c_135" : "c_136";
	}

	protected void SetTimeLabelDes(float leftTime) {
		if (leftTime <= 0) {
			mIMInputSendBtnLabel.text = "按住說話";
			mKeyBoardSendBtnLabel.text = "發 送";
			return;
		}
		string des = string.Format("{0}秒", leftTime);
		if (mIMMode)
			mIMInputSendBtnLabel.text = des;
		else
			mKeyBoardSendBtnLabel.text = des;
	}

	protected bool SetChatBtnState() {
		// A negative result carries the required level: -10 shows "10級可用" on both send labels and
		// returns false.
		int enableLv = ChatManager.instance.GetChatCostInfo(mCurrChannelType);
		if (enableLv < 0) {
			string des = string.Format("{0}級可用", Mathf.Abs(enableLv));
			mIMInputSendBtnLabel.text = des;
			mKeyBoardSendBtnLabel.text = des;
			return false;
		} else {
			return true;
		}
	}
	#endregion

	public virtual void Refresh() {
		List<ChatManager.ChatInfo> data = ChatManager.instance.GetChat(mCurrChannelType);
		List<int> removeItems = new List<int>();
		// Each shown item is matched to a message by ChatIndex, and the match is removed from
		// data, so what remains afterwards are only new messages.
		for (int i = 0; i < mUseItems.Count; i++) {
			bool hasItem = false;
			for (int j = 0; j < data.Count; j++) {
				if (data[j].mChatIndex == mUseItems[i].ChatIndex) {
					hasItem = true;
					data.RemoveAt(j);
					break;
				}
			}
			if (!hasItem)
				removeItems.Add(i);
		}
		// Removed in descending index order so earlier indices in removeItems still point at the
		// right items.
		for (int i = removeItems.Count - 1; i >= 0; i--) {
			releaseChatItem(mUseItems[removeItems[i]]);
			mUseItems.RemoveAt(removeItems[i]);
		}
		for (int i = 0; i < data.Count; i++) {
			UIChatItemBase chatItem = getChatItem();
			chatItem.SetContent(data[i]);
            mUseItems.Add(chatItem);
        }
		RefreshChatContent();
	}

	protected void RefreshChatContent() {
		// Uses the offset from the previous layout: the view counts as at the bottom if nothing
		// overflowed, or the panel is within one interval of the old bottom, so a reader scrolled
		// up is not pulled down.
		if (mChatContentBottomOffset == 0 || (mChatContentBottomOffset != 0 && (Mathf.Abs(mChatContentBottomOffset - mChatPanel.transform.localPosition.y) < mChatContentInterval)))
			mIsChatContentBottomNow = true;
		else
			mIsChatContentBottomNow = false;
		mUseItems.Sort((UIChatItemBase x, UIChatItemBase y) => x.ChatIndex.CompareTo(y.ChatIndex));
		int height = 0;
		for (int i = 0; i < mUseItems.Count; i++) {
			UIChatItemBase item = mUseItems[i];
			// Items stack downward. With heights 40 and 60 and interval 10, they land at y 0 and
			// -50, and the total becomes 110 once the trailing interval is dropped.
			item.transform.localPosition = Vector3.down * height;
			height += item.Height + mChatContentInterval;
		}
		height = height > 0 ? height - mChatContentInterval : 0;
		// Continuing the example with a display height of 80, the offset becomes 30 and the spring
		// target below becomes 30 + 5 = 35.
		if (height > mDisplayAreaHeight)
			mChatContentBottomOffset = height - mDisplayAreaHeight;
		else
			mChatContentBottomOffset = 0;

		if (mIsChatContentBottomNow) {
			// Scrolls when content overflows, or when it now fits but the panel is still scrolled
			// up by more than one interval, in which case the target is zero.
			if (mChatContentBottomOffset > 0 || (mChatContentBottomOffset == 0  && mChatPanel.transform.localPosition.y > mChatContentInterval)) {
                if (mSpringPanel != null) {
                    mSpringPanel.target = mChatContentBottomOffset == 0 ? Vector3.zero : Vector3.up * (mChatContentBottomOffset + mChatContentInterval / 2);
					mDragObject.scrollView.MoveRelative(mSpringPanel.target - mChatPanel.transform.localPosition);
                }
            }
		}
	}

	public void OnSendIMChat() {
		string str = mInput.value;
		if (!string.IsNullOrEmpty(str)) {
			ProtocolFuns.SendToChannel(str, ChatManager.ChatChannel.World);
			resetInput();
		}
	}

	void SetChatContent(string content,bool addToEnd = true) {
		// The validator is detached while the value is assigned in code and reattached afterward.
		mInput.onValidate = null;
		if (addToEnd)
			mInput.value = string.Format("{0}{1}", mInput.value, content);
		else
			mInput.value = content;
		mInput.onValidate = OnInputValidate;
	}

	public ChannelType GetCurChannelType() {
		return mCurrChannelType;
	}

	public virtual void SetHistoryInput(ChatInputHistory info) {
		mInput.value = info.mDisplayStr;
		mChatItemList.Clear();
		if (info.mData != null)
			mChatItemList.AddRange(info.mData);
	}

	public virtual void SetLinkToContent(eChatLinkType type, params object[] data) {
		if (CanAddLinkToInput(type,data)) {
			SetLinkToContent(mChatItemList, SetChatContent, type, data);
		}
	}

	/// <summary>
	/// Builds the link info for the given type and its bracketed description, then adds the info to
	/// list and passes the text to callback only when info is not null.
	/// </summary>
	protected void SetLinkToContent(List<ChatInputLinkInfo> list, Callback<string, bool> callback, eChatLinkType type, object[] data = null) {
		string ss = string.Empty;
		ChatInputLinkInfo info = null;
		if (type == eChatLinkType.item) {
			info = ChatManager.GetLinkInfo(type, data);
            
            if (info != null) {
				ss = string.Format("[{0}]", ChatManager.GetChatLinkDes(info));
			}
		} else if (type == eChatLinkType.rolePos) {
			var pos = Player.me.GetNpc().DisplayPos;
			var posX = (int)pos.x;
			var posZ = (int)pos.z;
			// For position links the caller's data is replaced by the current map id and the
			// player's x and z truncated to integers.
			data = new object[] { LevelManager.currentMapId, posX, posZ };
			info = ChatManager.GetLinkInfo(type, data);
			ss = string.Format("[{0}]", ChatManager.GetChatLinkDes(info));
		} else if (type == eChatLinkType.roleInfo) {
			info = ChatManager.GetLinkInfo(type, data);
			ss = string.Format("[{0}]", ChatManager.GetChatLinkDes(info));
		} else if (type == eChatLinkType.wardrobe) {
			info = ChatManager.GetLinkInfo(type, data);
			var setting = WardrobeSetting.GetData((KE_WardrobeType)(int)data[1], (uint)data[0]);
			if (setting != null) {
				ss = string.Format("[{0}]", ChatManager.GetChatLinkDes(info));
			}
		} else if (type == eChatLinkType.pet) {
			info = ChatManager.GetLinkInfo(type, data);
			ss = string.Format("[{0}]", ChatManager.GetChatLinkDes(info));
		} else if (type == eChatLinkType.exchangesell) {
			info = ChatManager.GetLinkInfo(eChatLinkType.exchangesell, data);
			var item = data[0] as Mall.CommodityItem;
			if (item != null)
				ss = string.Format("[{0}]", ChatManager.GetChatLinkDes(info));
		}
		if (info != null) {
			list.Add(info);
			if (callback != null)
				callback(ss, true);
		}
	}

	protected int GetInputLength(string text, List<ChatInputLinkInfo> linkInfos) {
		// Every character counts as 3. Each link whose bracketed text is found is cut out once and
		// counted at its link length instead, and the larger of the two totals wins. For "ab[X]"
		// the first total is 15, and the second is 6 plus the link length.
		int normalStrNum = text.Length * 3;
		int linkNum = 0;
		for (int i = 0; i < linkInfos.Count; i++) {
			string desStr = string.Format("[{0}]", ChatManager.GetChatLinkDes(linkInfos[i]));
			int index = text.IndexOf(desStr);
			if (index >= 0) {
				text = text.Remove(index, desStr.Length);
				linkNum += ChatManager.GetLinkLength(linkInfos[i].linkType);
			}
		}
		int linkStrNum = text.Length * 3 + linkNum;
		return Mathf.Max(normalStrNum, linkStrNum);
	}
	protected int GetInputLength(string text, List<ChatInputLinkInfo> linkInfos,eChatLinkType type,object[] data = null) {
		// Works on a copy, so mChatItemList stays unchanged. SetDes appends the would-be link text
		// to mLinkTempStr, and CanAddLinkToInput reads that trial string afterwards.
		List<ChatInputLinkInfo> list = new List<ChatInputLinkInfo>(linkInfos);
		mLinkTempStr = text;
		SetLinkToContent(list, SetDes, type, data);
		return GetInputLength(mLinkTempStr, list);
	}


	void SetDes(string content, bool addToEnd = true) {
		mLinkTempStr = string.Format("{0}{1}", mLinkTempStr, content);
	}

	/// <summary>
	/// Rejects text longer than maxChar or a weighted length above 150.
	/// </summary>
	protected bool CanAddInput(string text, int dataLength, int maxChar) {
		if (text.Length > maxChar)
			return false;
		int leftByteNum = 150 - dataLength;
		if (leftByteNum < 0)
			return false;
		return true;
	}

	//子类继承
	/// <summary>
	/// 发送表情
	/// </summary>
	/// <param name="emoctionId">表情的emoction 值</param>
	public virtual bool SendExpresstion(int emoctionId, int expressionId)
    {
        return false;
    }

	public void OnInputChange() {

		// Drops tracked links whose bracketed text is no longer in the input. Each match is cut
		// from a working copy so that duplicates need separate occurrences.
		List<ChatInputLinkInfo> list = new List<ChatInputLinkInfo>(mChatItemList);
		if (mChatItemList.Count > 0) {
			string inputValue = mInput.value;
			for (int i = 0; i< list.Count; i++) {
				string desStr = ChatManager.GetChatLinkDes(list[i]);

				desStr = string.Format("[{0}]", desStr);
				if (!inputValue.Contains(desStr)) {
					list.RemoveAt(i);
                    break;
				}
				else
					inputValue = inputValue.Remove(inputValue.IndexOf(desStr), desStr.Length);
			}

		}
		int inputLength = GetInputLength(mInput.value, list);


		if (CanAddInput(mInput.value, inputLength, mInput.characterLimit)) {
			mChatItemList = list;
			mInputValue = mInput.value;
		} else {
			// An over-budget edit is undone by restoring the last accepted value.
			mInput.value = mInputValue;
		}
	}

	bool CanAddLinkToInput(eChatLinkType type,  object[] data = null) {
		int inputLength = GetInputLength(mInput.value, mChatItemList,type,data);
		if (!CanAddInput(mLinkTempStr, inputLength, mInput.characterLimit)) {
			UIManager.Instance.PushScreenTip("您不能添加更多連結了");
			return false;
		}
		return true;
	}

	protected void chatEventParse() {
		if (UIButton.current)
			UIButton.current.audioResName = "";
		// Converts the last touch point into the item container's space and picks the item whose
		// vertical span, from its top y down by its Height, contains it.
		Vector3 pos = mChatItemOffset.worldToLocalMatrix.MultiplyPoint3x4(UICamera.lastWorldPosition);
		for (int i = 0; i < mUseItems.Count; i++) {
			int ty = (int)mUseItems[i].transform.localPosition.y;
			if ( pos.y <= ty && pos.y >= ty - mUseItems[i].Height) {
				mCurClickChatItem = mUseItems[i];
				mUseItems[i].ParaseEvent();
				break;
			}
		}
	}

	protected void resetInput() {
		mInput.value = string.Empty;
		mChatItemList.Clear();
	}

	#region chatItem管理

	protected UIChatItemBase getChatItem() {
		if (mChatItems.Count > 0) {
			UIChatItemBase chatItem = mChatItems.Dequeue();
			chatItem.gameObject.SetActive(true);
			return chatItem;
		} else {
			// When the pool is empty, a new view is cloned from the template under the template's
			// parent and released before use.
			UIChatItemBase chatItem = UIBase.Instantiate(mChatItemTemp.gameObject, mChatItemTemp.transform.parent, mChatItemTemp.name)
                .GetComponent<UIChatItemBase>();
			chatItem.Release();
			return chatItem;
		}
	}

	protected void releaseChatItem(UIChatItemBase item) {
		item.gameObject.SetActive(false);
		item.Release();
		mChatItems.Enqueue(item);
	}
	#endregion
}
