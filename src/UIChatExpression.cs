/*
 * Shows a picker of expression packs: a row of buttons, one per emoticon id from
 * ChatExpressionMgr, above a grid of the selected pack's expressions. Open builds the button row
 * once and selects the first pack. A button click parses the id back out of its "emoticonId_" name
 * and calls SelEmoticon, which moves the highlight through the mBtns map and rebuilds the grid
 * from GetExpressionDatas. Clicking an expression sends it through the current chat input module,
 * limited to one send per mSendInterval. Disabling resets every grid item, and re-enabling
 * rebuilds the grid for the remembered pack.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIChatExpression : MonoBehaviour
{
    public UIGrid mBtnGrid;
    public UIButton mEmoticonBtn;
    public UIGrid mExpressionGrid;
    public UIChatExpressionItem mItem;
    public UIScrollView mView;
    bool mInit;
    int mCurSelEmoticon;
    List<int> mEmoticons;
    List<ChatExpressionMgr.ChatExpressionData> mCurExpressionData;

    public void Open()
    {
        mExpressionGrid.gameObject.SetActive(true);
        gameObject.SetActive(true);
        // The button row is built only on the first Open; later opens keep the buttons and the
        // selection, and OnEnable refreshes the grid.
        if (!mInit)
        {
            mInit = true;
            mEmoticons = ChatExpressionMgr.Instance.GetAllEmoticonId();
            UIHelper.InitItem(mBtnGrid.transform, mEmoticonBtn, mEmoticons.Count, OnEmoticonBtnCallBack);
            mBtnGrid.Reposition();

            if (mEmoticons.Count > 0)
            {
                SelEmoticon(mEmoticons[0]);
            }
        }
    }

    /// <summary>
    /// Maps each emoticon id to its button so SelEmoticon can restore the old highlight and set the
    /// new one; OnEmoticonBtnCallBack fills it.
    /// </summary>
    private Dictionary<int, UIButton> mBtns = new Dictionary<int, UIButton>();
    void OnEmoticonBtnCallBack(UIButton btn, int index)
    {
        int emoticonId = mEmoticons[index];
        btn.normalSprite = "shaixuan2";
        // The name carries the id so OnClickEvent can recover it by splitting on '_':
        // "emoticonId_3" gives 3.
        btn.name = string.Format("emoticonId_{0}", emoticonId);
        btn.transform.GetChild(0).GetComponent<UILabel>().text = ChatExpressionMgr.Instance.GetEmoticonName(emoticonId);
        mBtns[emoticonId] = btn;
    }

    public void OnClickEvent(GameObject obj)
    {
        string[] strs = obj.name.Split('_');
        int tempEmoticonId = int.Parse(strs[1]);
        // Clicking the pack that is already selected does nothing, so the grid is not rebuilt.
        if (tempEmoticonId != mCurSelEmoticon)
        {
            SelEmoticon(tempEmoticonId);
        }
    }

    void SelEmoticon(int emoticonId)
    {
        // Before the first selection mCurSelEmoticon is 0; the ContainsKey checks skip the sprite
        // change when no button has that id.
        if (mBtns.ContainsKey(mCurSelEmoticon))
        {
            mBtns[mCurSelEmoticon].normalSprite = "shaixuan2";
        }
        mCurSelEmoticon = emoticonId;
        if (mBtns.ContainsKey(mCurSelEmoticon))
        {
            mBtns[mCurSelEmoticon].normalSprite = "shaixuan1";
        }
        mCurExpressionData = ChatExpressionMgr.Instance.GetExpressionDatas(mCurSelEmoticon);
        // A null data list builds zero items and leaves the grid empty.
        UIHelper.InitItem<UIChatExpressionItem>(mExpressionGrid.transform, mItem, mCurExpressionData == null ? 0 : mCurExpressionData.Count, OnExpressionCallBack);
        mExpressionGrid.Reposition();
        mView.ResetPosition();
    }

    void OnExpressionCallBack(UIChatExpressionItem item, int index)
    {
        var data = mCurExpressionData[index];
        item.name = string.Format("expitem_{0}_{1}", mCurSelEmoticon, data.mExpId);
        item.SetExpression(mCurSelEmoticon, data);
    }

    /// <summary>
    /// Minimum number of seconds between expression sends; mSendTime holds the realtime of the last
    /// successful send, and 0 lets the first send through.
    /// </summary>
    public float mSendInterval = 15;
    float mSendTime = 0;
    public void OnExpressionClick(UIChatExpressionItem item)
    {
        var chatModule = GetChatModule();
        // Non-private channels must also pass ChatManager.CanSend; private chat is limited only by
        // the local interval.
        if (chatModule.GetCurChannelType() != ChannelType.Private
            && ChatManager.instance.CanSend(chatModule.GetCurChannelType(), "") == false)
            return;

        if ((Time.realtimeSinceStartup - mSendTime) >= mSendInterval)
        {
            if (chatModule.SendExpresstion(item.CurEmoticonId, item.CurExpressionData.mExpId))
            {
                // Only a successful send restarts the cooldown, so a rejected send can be tried
                // again at once.
                mSendTime = Time.realtimeSinceStartup;
            }
        }
        else
        {
            // The remaining wait is truncated. For example, a last send at 100 s with interval 15
            // and now at 114.4 gives (int)0.6 = 0, which is shown as 1 so the tip never says 0
            // seconds.
            int waitSeconds = (int)(mSendTime + mSendInterval - Time.realtimeSinceStartup);
            if (waitSeconds == 0)
            {
                waitSeconds = 1;
            }

            UIManager.Instance.PushScreenTip(string.Format("請等待{0}秒後重試", waitSeconds));
        }
    }

    UIChatInputModule GetChatModule()
    {
        // Uses the relations window's communicate module while that UI exists, otherwise the main
        // UI's chat module, and null if neither exists.
        var relations = UIManager.Instance.GetUIByName("UIRelations") as UIRelations;
        UIChatInputModule chatModule = null;
        if (relations)
        {
            chatModule = relations.mUIRelationsMain.FriendsPage.communicate;
        }
        else if (UIManager.Instance.mUIMain)
        {
            chatModule = UIManager.Instance.mUIMain.mChat;
        }

        return chatModule;
    }

    public void Close()
    {
        gameObject.SetActive(false);
        mExpressionGrid.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Each grid child is reset, which clears its atlas and data and deactivates it, so hidden
        // items keep no expression.
        int count = mExpressionGrid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            var item = mExpressionGrid.transform.GetChild(i).GetComponent<UIChatExpressionItem>();
            if (item)
            {
                item.Reset();
            }
        }

    }

    void OnEnable()
    {
        if (mInit)
        {
            // Rebuilds the grid for the last selected pack, because OnDisable cleared the items.
            SelEmoticon(mCurSelEmoticon);
        }
    }
}
