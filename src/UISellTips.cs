/*
 * Lets the player choose how many of an item to sell, then confirms either a sale or, for
 * advanceable equipment, a breakdown through a message box. Init registers the "sellTips" and
 * "breakUpTips" listeners once. It then shows the quantity picker when more than one item is held,
 * or goes straight to Sell. The quantity comes from the plus and minus buttons, the all button or
 * a sliding numeric keyboard, and RefreshUI clamps it to 1 through the item count before redrawing
 * prices. Sell stores the item id and quantity in static fields and shows the confirmation; IsSell
 * or BreakUp reads those fields, sends the request when confirmed, clears them and closes the
 * tips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using FendeDex;
using Google.ProtocolBuffers.Collections;
using equipment = ItemSetting.BASICPROP_EQUIPMENT;
using props = ItemSetting.BASICPROP_OTHER;

/// <summary>
/// 出售界面
/// </summary>

public class UISellTips : MonoBehaviour
{
    /// <summary>
    /// Pending item id and count, shared by all instances. They are read when the message box
    /// answers and reset to 0 afterwards; 0 means nothing is pending.
    /// </summary>
    private static uint CurSellId;
    private static int CurSellNum;

    public UITips mTips;
    public UIButton mAddBtn;
    public UIButton mReduceBtn;
    public UILabel mSellPrice;
    public UILabel mHasMoney;
    public UILabel mInputLabel;
    public GameObject mKeyboard;
    public GameObject mProp;

    private Item mCurItem;
    private int mCurNum;
    /// <summary>
    /// Guards listener registration so repeated Init calls do not add the message box listeners
    /// again.
    /// </summary>
    private bool mInit;
    private UIPropItem mPropItem;

    public void OnClickEvent(GameObject obj)
    {
        string[] strArr = obj.name.Split('_');
        if (strArr[0].Equals("reduceBtn"))
        {
            // While the keyboard is open, every button except the keyboard keys is ignored.
            if (mKeyboard.activeSelf) { return; }
            if (mCurNum > 1) mCurNum--;
            RefreshUI();
        }
        else if (strArr[0].Equals("addBtn"))
        {
            if (mKeyboard.activeSelf) { return; }
            if (mCurNum < mCurItem.count) mCurNum++;
            RefreshUI();
        }
        else if (strArr[0].Equals("sellBtn"))//出售
        {
            if (mKeyboard.activeSelf) { return; }
            Sell();
        }
        else if (strArr[0].Equals("allBtn"))//卖出背包中所有该类物品
        {
            if (mKeyboard.activeSelf) { return; }
            mCurNum = mCurItem.count;
            RefreshUI();
        }
        else if (strArr[0].Equals("inputBtn"))//输入
        {
            if (mKeyboard.activeSelf) { return; }
            ShowKeyboard(true);
        }
        else if (strArr[0].Equals("cancelBtn"))//关闭
        {
            if (mKeyboard.activeSelf) { return; }
            IsSell(false);
        }
        else if (strArr[0].Equals("keyboard"))//数字键
        {
            int num;
            // Digit keys are named like "keyboard_7", where the part after '_' is the digit.
            if (int.TryParse(strArr[1], out num))
                KeyboardInput(num);
        }
        else if (strArr[0].Equals("keyboardCancel"))//删除键
        {
            KeyboardInput(-1);
        }
        else if (strArr[0].Equals("keyboardOk"))//确定键
        {
            ShowKeyboard(false);
            // An empty label means every digit was deleted, and RefreshUI then restores the count
            // to 1.
            if (string.IsNullOrEmpty(mInputLabel.text))
            {
                RefreshUI();
            }
        }
    }

    private void KeyboardInput(int num)
    {
        // Appending a digit shifts the count left: 12 then 3 gives 123, which RefreshUI clamps to
        // the item count, for example 50 if only 50 are held.
        bool IsUp = true;
        if (num >= 0)
            mCurNum = mCurNum * 10 + num;
        else
        {
            // Delete drops the last digit, so 12 becomes 1. Reaching 0 clears the label and skips
            // RefreshUI, which would otherwise put 1 back, so the next digit starts a fresh
            // number.
            mCurNum = mCurNum / 10;
            if (mCurNum == 0)
            {
                IsUp = false;
                mInputLabel.text = "";
                mCurNum = 0;
            }
        }
        if (IsUp)
            RefreshUI();
    }

    public void Init(Item item, bool isGC = false)
    {
        if (!mInit)
        {
            mInit = true;
            UIManager.Instance.AddMessageBoxListener("sellTips", IsSell);
            UIManager.Instance.AddMessageBoxListener("breakUpTips", BreakUp);
        }
        // Each Init starts from a quantity of 1.
        mCurNum = 1;
        mCurItem = item;

        // A single item skips the picker and goes straight to the confirmation box.
        if (item.count > 1)
        {
            gameObject.SetActive(true);
            RefreshUI();
            // The item icon is placed 10 units above the mProp anchor and released to the pool in
            // Close.
            mPropItem = UIPropItemMgr.Instance.GetPropItem(mTips, mProp.transform, Vector3.up * 10, "item", "Top");
            mPropItem.Init(item, 0, 1);
        }
        else
        {
            Sell(isGC);
        }
    }

    private void RefreshUI()
    {
        // Keeps the count within 1 through the item count. Zero or negative counts left by
        // keyboard editing become 1.
        if (mCurNum <= 0) { mCurNum = 1; }
        else if (mCurNum > mCurItem.count) { mCurNum = mCurItem.count; }

        if (mCurNum == 1)
        {
            mReduceBtn.isEnabled = false;
        }
        else
        {
            mReduceBtn.isEnabled = true;
        }

        // Add is disabled at the count limit and reduce is disabled at 1, matching the clamp
        // above.
        if (mCurNum >= mCurItem.count)
        {
            mAddBtn.isEnabled = false;
        }
        else
        {
            mAddBtn.isEnabled = true;
        }

        var moneyLabel = GetMoneyLabel();
        var moneyType = GetMoneyType();

        mInputLabel.text = string.Format("[560011]{0}[-]", mCurNum);
        // Proceeds are the count times the unit price, in the currency from GetMoneyType: 5 items
        // at 20 give 100.
        mSellPrice.text = string.Format("[181A1E]獲得[-] {1}[560011]{0}[-]",
            mCurNum * mCurItem.info.nPrice, moneyLabel
            );
        mHasMoney.text = string.Format("[181A1E]擁有[-] {1}[560011]{0}[-]",
            Player.me.GetMyECNum((int)moneyType), moneyLabel
            );
    }

    private void Sell(bool isGC = false)
    {
        // Stored in statics because the answer arrives later through the message box listener.
        UISellTips.CurSellId = mCurItem.id;
        UISellTips.CurSellNum = mCurNum;
        // Advanceable equipment takes the breakdown path; everything else gets a plain sale
        // confirmation.
        if (mCurItem.IsEquip && mCurItem.CanBeAdvanced)
        {
            string content = "";
            string str = string.Empty;
            equipment info = (equipment)mCurItem.info;
            int i, curType, curNum;
            string strTmp;
            // There are two recovery currency slots. A slot with type -1 or a non-positive amount
            // is left out, and the rest are joined with commas, e.g. "100A,20B".
            for (i = 0; i < 2; i++)
            {
                curType = info.aryEquipRecoverCurrency[i, 0];
                curNum = ItemSetting.GetEquipSellPrice(info, i);
                if (curType != -1 && curNum > 0)
                {
                    strTmp = string.Format("{0}{1}", curNum, UIHelper.ParseCurrency2LabelName(curType));
                    if (string.IsNullOrEmpty(str))
                    {
                        str = strTmp;
                    }
                    else
                    {
                        str = string.Format("{0},{1}", str, strTmp);
                    }
                }
            }

            // isGC only changes the wording to a sale suggestion and skips the attribute check
            // below.
            if (isGC)
            {
                content = string.Format("建議出售無用的裝備{0}換取\n{2}{1}[-]？",
                    ItemManager.GetColorStr(mCurItem.info.szName, mCurItem.info.mPropQuality),
                    str, ItemManager.GetColorStr(PropQuality.Green, true)
                    );
            }
            else
            {
                content = string.Format("確認分解{0}換取\n{2}{1}[-]？",
                    ItemManager.GetColorStr(mCurItem.info.szName, mCurItem.info.mPropQuality),
                    str, ItemManager.GetColorStr(PropQuality.Green, true)
                    );
                bool haveMagic = false;
                if (mCurItem.randMaAtt != null)
                {
                    var mas = mCurItem.randMaAtt;
                    // For each active random attribute, diff is its level above the item's level.
                    // The first threshold in diffs that diff does not exceed picks an index, and
                    // an index of 2 or higher counts as a good attribute. Example: thresholds 0, 5
                    // and 10 with diff 7 give index 2, so a warning is prefixed. Diff 3 gives
                    // index 1 and no warning. A diff above every threshold counts as none.
                    var diffs = ItemSetting.GetEquipLvlDiff(mCurItem.index.nLevel);
                    for (int ii = 0; ii < mas.Length; ii++)
                    {
                        if (mas[ii].bActive)
                        {
                            var mlvl = mas[ii].nLvl;
                            var diff = mlvl - mCurItem.index.nLevel;
                            for (int jj = 0; jj < diffs.Count; jj++)
                            {
                                if (diff <= diffs[jj])
                                {
                                    if (jj < 2) { break; }
                                    haveMagic = true;
                                    break;
                                }
                            }
                        }
                        if (haveMagic) { break; }
                    }
                }
                if (haveMagic)
                {
                    content = string.Format("該裝備上還有一些不錯的洗鍊屬性，{0}", content);
                }
            }

            List<CommonMaterialData> list = null;
            // Only an item-type reward material is listed. Star materials for the current enhance
            // level are added after it.
            if (info.StuffMaterial.HasValue
                && info.StuffMaterial.Value.materialType == eRewardType.REWARD_Type_Item)
            {
                list = new List<CommonMaterialData>();
                list.Add(info.StuffMaterial.Value);
            }
            var starinfo = ItemSetting.GetEquipStarInfo(mCurItem.index.nDetailType, mCurItem.enhance);
            if (starinfo != null)
            {
                if (list == null)
                {
                    // With no stuff material, the star info's own list object is used directly.
                    list = starinfo.mCycleMaterials;
                }
                else
                {
                    list.AddRange(starinfo.mCycleMaterials);
                }
            }
            //升星材料
            if (list != null)
            {
                // When there are materials, an item tip box lists them; otherwise a plain message
                // box is shown. Both answer through "breakUpTips".
                var info2 = new ItmTipInfo();
                info2.content = string.Format("{0}\n剝離已鑲嵌寶石並返回如下升星道具：", content);
                info2.contentCallback = "breakUpTips";
                info2.mItems = list;
                UIManager.Instance.ShowItemTipBox(info2);
            }
            else
            {
                UIManager.Instance.ShowMessageBox(content, "breakUpTips", eBtnType.Both,
                    "確定", "取消", "提 示", null);
            }
        }
        else
        {
            // A plain sale shows the count, the coloured name and the total price in the item's
            // sale currency, and answers through "sellTips".
            UIManager.Instance.ShowMessageBox(string.Format("確認出售{3}{0}[-]個{1}\n換取{3}{2}[-]{4}？",
                mCurNum, ItemManager.GetColorStr(mCurItem.info.szName, mCurItem.info.mPropQuality),
                mCurItem.info.nPrice * mCurNum, ItemManager.GetColorStr(PropQuality.Green, true),
                GetMoneyLabel()
                ), "sellTips", eBtnType.Both, "確定", "取消", "提 示", null);
        }
        // The tooltip closes right after the box is shown, while the pending sale stays in the
        // statics.
        mTips.CloseTips();
    }

    private string GetMoneyLabel()
    {
        return UIHelper.ParseCurrency2LabelName((int)GetMoneyType());
    }

    private eCurrencyType GetMoneyType()
    {
        // Non-equipment "cardchip" items with a positive aryExtParam[1] sell for that currency;
        // everything else uses EC_TYPE_YINBI.
        if (!mCurItem.IsEquip && mCurItem.info.szClass.Equals("cardchip") && mCurItem.info.aryExtParam[1] > 0)
        {
            return (eCurrencyType)mCurItem.info.aryExtParam[1];
        }
        return eCurrencyType.EC_TYPE_YINBI;
    }

    private void IsSell(bool isOK)
    {
        // Sends only when confirmed and both pending values are positive. The count is narrowed to
        // UInt16 for the request.
        if (isOK && UISellTips.CurSellId > 0 && UISellTips.CurSellNum > 0)
            ProtocolFuns.SellItemToNpc(UISellTips.CurSellId, (UInt16)UISellTips.CurSellNum);
        // Cleared whether or not the player confirmed, so a later answer cannot resend the
        // request.
        UISellTips.CurSellId = 0;
        UISellTips.CurSellNum = 0;
        mTips.CloseTips();
    }

    private void BreakUp(bool isOK)
    {
        // A breakdown needs only the id; the pending count is not used.
        if (isOK && UISellTips.CurSellId > 0)
            PlayerItem.ApplyBreakUp(new List<uint>() { UISellTips.CurSellId });
        UISellTips.CurSellId = 0;
        UISellTips.CurSellNum = 0;
        mTips.CloseTips();
    }

    public void Close()
    {
        mCurItem = null;
        mCurNum = 1;
        gameObject.SetActive(false);
        // Returns the icon to the pool, then puts the keyboard back at its start position, hidden.
        if (mPropItem)
        {
            UIPropItemMgr.Instance.Release(mTips, mPropItem);
        }
        mPropItem = null;
        mKeyboard.transform.localPosition = Vector3.zero;
        mKeyboard.SetActive(false);
    }

    private void ShowKeyboard(bool show)
    {
        if (show)
        {
            if (mKeyboard.activeSelf) { }
            else
            {
                mKeyboard.SetActive(true);
                TweenPosition tp = mKeyboard.GetComponent<TweenPosition>();
                tp.from = Vector3.zero;
                // Slides the keyboard from the origin to 426 units right over 0.3 seconds. Showing
                // it again while it is visible does nothing.
                TweenPosition.Begin(mKeyboard, 0.3f, 426 * Vector3.right);
            }
        }
        else
        {
            if (mKeyboard.activeSelf)
            {
                TweenPosition tp = mKeyboard.GetComponent<TweenPosition>();
                // Hides the keyboard by sliding it back from its current position to the origin. A
                // keyboard that is already hidden is left alone.
                tp.from = mKeyboard.transform.localPosition;
                TweenPosition.Begin(mKeyboard, 0.3f, Vector3.zero);
            }
        }
    }

    public void KeyboardMoveOver()
    {
        // Deactivates the keyboard only when it sits near the origin, so it stays active at its
        // shown position of 426.
        if (mKeyboard.transform.localPosition.x < 10)
        {
            mKeyboard.SetActive(false);
        }
    }
}
