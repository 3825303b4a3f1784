/*
 * Shows a confirmation box that displays either one item or a list of materials, with OK and
 * Cancel buttons. Callers pass an ItmTipInfo, either directly or built from ShowMessage arguments,
 * and each request is appended to a list and rendered at once. A button click goes through
 * OnClickEvent to Figer, which hands the stored callback string and the OK or cancel result to
 * UIManager, hides the box and drops the first list entry. The grid fills its slots through
 * OnItemCallBack, which reads from mShowInfo, the entry currently displayed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Describes one request: its text, button layout and labels, a callback string, and either a
/// single item or a material list; when mItems is non-null it takes precedence over mItem.
/// </summary>
public class ItmTipInfo
{
    public string content;
    public eBtnType type = eBtnType.Both;
    public string contentCallback;
    public string okBtnStr = "確定";
    public string cancelBtnStr = "取消";
    public string titleStr = "提 示";

    public string strLabNum;

    public eMessageType msgType;

    public ItemIndex mItem;
    public List<CommonMaterialData> mItems;

    public ItmTipInfo()
    {

    }
    public ItmTipInfo(string content,ItemIndex mItem ,
        eBtnType type = eBtnType.Both,
        string callback = "",
        string okBtnStr = "確定",
        string cancelBtnStr = "取消",
        string titleStr = "提 示",
        string numStr = "")
    {
        this.content = content;
        this.type = type;
        this.contentCallback = callback;
        this.okBtnStr = okBtnStr;
        this.cancelBtnStr = cancelBtnStr;
        this.titleStr = titleStr;
        this.mItem = mItem;
        this.strLabNum = numStr;
    }
}

public class UIItemTipBox : MonoBehaviour 
{
    public UIGrid mPropGrid;
    public UIPropItem mItem;


    public UILabel mContent;
    public UILabel mTitle;

    public GameObject mContentBox;
    public GameObject mOkBtn;
    public GameObject mCancelBtn;

    public UILabel mNumStr;//number 的内容。合成用到这个

    public UILabel mOkBtnStr;//OK 按钮的文字
    public UILabel mCancelBtnStr;//取消按钮文字

    private List<ItmTipInfo> msgBoxInfoList = new List<ItmTipInfo>();
    private ItmTipInfo mShowInfo;

    public string contentCallback;

    void Awake()
    {
        // Registers this instance as the box that UIManager uses.
        UIManager.mItemTipBox = this;
    }

    /// <summary>
    /// Empties the pending list and the callback but leaves the box visible; CloseBox adds the
    /// hiding step.
    /// </summary>
    public void ClearDate()
    {
        msgBoxInfoList.Clear();
        contentCallback = string.Empty;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseBox()
    {
        ClearDate();
        mContentBox.SetActive(false);
    }
    private void Figer(bool isOk)
    {
        // The callback is cleared right after dispatch, so a later click does not resend the same
        // callback string.
        UIManager.Instance.MessageBoxCallBack(contentCallback, isOk);
        contentCallback = string.Empty;

        mContentBox.SetActive(false);

        // The first list entry is removed, and its callback is nulled before it is dropped.
        if (msgBoxInfoList.Count > 0)
        {
            msgBoxInfoList[0].contentCallback = null;
            msgBoxInfoList.RemoveAt(0);
        }
    }
    /// <summary>
    /// 刷新提示消息界面
    /// </summary>
    private void RefreshMessagePanel(ItmTipInfo info = null)
    {
        // With nothing listed, the box is hidden and the displayed fields keep their old values.
        if (msgBoxInfoList.Count < 1)
        {
            mContentBox.SetActive(false);
            return;
        }

        ItmTipInfo showInfo = info;
        if (info == null)
        {
            showInfo = msgBoxInfoList[0];
        }
        
        mTitle.text = showInfo.titleStr;

        // The content is wrapped in an NGUI color tag, so it always shows in that fixed color.
        mContent.text = string.Format("[9b5c25]{0}[-]", showInfo.content);
        mOkBtnStr.text = showInfo.okBtnStr;
        mCancelBtnStr.text = showInfo.cancelBtnStr;
        contentCallback = showInfo.contentCallback;
        mShowInfo = showInfo;

        // A material list gets one grid slot per entry and hides the number label; otherwise a
        // single slot shows mItem together with the number label.
        if (showInfo.mItems != null)
        {
            mNumStr.gameObject.SetActive(false);
            UIHelper.InitItem(mPropGrid.transform, mItem, showInfo.mItems.Count, OnItemCallBack);
        }
        else
        {
            mNumStr.gameObject.SetActive(true);
            UIHelper.InitItem(mPropGrid.transform, mItem, 1, OnItemCallBack);
        }
        ReCalcSize(showInfo.type);
        mPropGrid.Reposition();
    }

    void OnItemCallBack(UIPropItem item, int index)
    {
        // Slot contents are read from the displayed entry.
        ItmTipInfo info = mShowInfo;

        if (info.mItems != null)
        {
            // Each slot reads the material at its own index in mItems.
            item.Init(info.mItems[index], 2u, 0);
        }
        else
        {
            item.Init(Item.CreateItem(info.mItem), 0, 0);
            mNumStr.text = info.strLabNum;
        }
        item.FastSetClickDefault(null);
    }

    public void ShowMessage(string content,ItemIndex mItem, 
        eBtnType type = eBtnType.Both,
        string callback = "", 
        string okBtnStr = "確定",
        string cancelBtnStr = "取消",
        string titleStr = "提 示",
        string strNum = "")
    {
        ItmTipInfo info = new ItmTipInfo(content, mItem, type, callback, okBtnStr, cancelBtnStr, titleStr, strNum);
        ShowMessage(info);
    }

    public void OnClickEvent(GameObject obj)
    {
        // Buttons are told apart by the part of the trimmed object name before the first
        // underscore, so a name like okBtn_1 counts as okBtn.
        string[] name = obj.name.Trim().Split('_');
        if (name[0] == "okBtn")
        {
            Figer(true);
        }
        else if (name[0] == "cancelBtn")
        {
            Figer(false);
        }
        else if (name[0] == "ItemClick" && msgBoxInfoList.Count > 0)
        {
            // Item details are only offered while an entry is listed, and they use mShowInfo.mItem
            // rather than the material list.
            UIManager.Instance.ShowTips(Item.CreateItem(mShowInfo.mItem));
        }
    }

    public void ShowMessage(ItmTipInfo info)
    {
        msgBoxInfoList.Add(info);
        // The new entry is shown immediately, even if older entries are still listed.
        RefreshMessagePanel(info);
    }
    private void ReCalcSize(eBtnType type)
    {
        // Single centers the OK button at x 0; Both puts OK at x 102 and Cancel at x -102; other
        // types leave the buttons untouched, but the box is shown in every case.
        switch (type)
        {
            case eBtnType.Single:
                {
                    mOkBtn.SetActive(true);
                    mCancelBtn.SetActive(false);


                    mOkBtn.transform.localPosition = new Vector3(0, mOkBtn.transform.localPosition.y, mOkBtn.transform.localPosition.z);
                }
                break;
            case eBtnType.Both:
                {
                    mOkBtn.SetActive(true);
                    mCancelBtn.SetActive(true);

                    mOkBtn.transform.localPosition = new Vector3(102, mOkBtn.transform.localPosition.y, mOkBtn.transform.localPosition.z);
                    mCancelBtn.transform.localPosition = new Vector3(-102, mCancelBtn.transform.localPosition.y, mCancelBtn.transform.localPosition.z);
                }
                break;
            default:
                break;
        }

        mContentBox.SetActive(true);
    }
}
