/*
 * Purchase confirmation panel for an exchange commodity. Open fills the item through SetItem and
 * reports how many the player already owns: pets are counted by matching pet ID, and props by
 * their count in the bag. Changing the quantity recomputes the cost as quantity times unit price.
 * OnOk checks that cost against the player's balance in the item's currency. If the balance covers
 * it, OnOk sends a buy request to ExchangeMgr; if not, it opens the direct-exchange screen with
 * the shortfall.
 */
using UnityEngine;

public class UIExchangeBuyTips : UIExchangeTipsBase
{
    public UILabel mHasLabel;
    public UIKeyboardInput mBuyInput;
    public UIMainGeneralItem mCostMoney;
    public UIMainGeneralItem mHasMoney;
    void Start()
    {
        if (mBuyInput)
        {
            mBuyInput.OnValueChange = OnBuyValueChange;
        }
    }

    void OnEnable()
    {
        // The panel listens only while enabled, and any buy result closes it, whether or not the
        // purchase succeeded.
        Messenger<bool, int>.AddListener("Key_ExchangeBuyCommodity", OnBuyCallBack);
    }

    void OnDisable()
    {
        Messenger<bool, int>.RemoveListener("Key_ExchangeBuyCommodity", OnBuyCallBack);
    }

    public override void Open(params object[] data)
    {
        base.Open(data);
        ShowUI(true);
        SetItem(data[0] as Mall.CommodityItem);
        int has = 0;
        if (mCurItemObj.CurItem.CommodityType == Mall.eCommodityType.PetItem)
        {
            // The loop breaks on the first pet with the same ID, so for pets has is only ever 0 or
            // 1.
            foreach (var item in Player.me.mPets.GetDicAllPetData())
            {
                if (item.Value.petID == mCurItemObj.CurItem.PetItem.petID)
                {
                    has++;
                    break;
                }
            }
        }
        else
        {
            has = ItemManager.instance.GetItemNumInBag(mCurItemObj.CurItem.PropItem.index);
        }
        if (has > 0)
        {
            mHasLabel.text = string.Format("[572508]擁有此物品:[ac0909]{0}[-]個[-]", has);
        }
        else
        {
			mHasLabel.text = "[572508]您還沒有該物品[-]"	;
        }
    }

    public override void SetItem(Mall.CommodityItem item, params object[] p)
    {
        base.SetItem(item, p);
        int hasNum = Player.me.GetMyECNum(item.eCurrencyType);
        if (item.CommodityType == Mall.eCommodityType.PetItem)
        {
            // Pets get all three input values set to 1, while props pass the listing's stack count
            // as the third value.
            mBuyInput.SetVal(1, 1, 1);
        }
        else
        {
            mBuyInput.SetVal(1, 1, item.PropItem.count);
        }
        // Fills the cost label for the starting quantity before the player edits it.
        OnBuyValueChange(mBuyInput);
        mCostMoney.mIcon.spriteName = UIHelper.GetEC_IconName(item.eCurrencyType);
        mHasMoney.mDes.text = hasNum.ToString();
        mHasMoney.mIcon.spriteName = UIHelper.GetEC_IconName(item.eCurrencyType);
    }

    void OnBuyValueChange(UIKeyboardInput input)
    {
        mCostMoney.mDes.text = (mBuyInput.CurValue * mCurItemObj.CurItem.Currency).ToString();
    }

    void OnBuyCallBack(bool succ, int id)
    {
        Close();
    }

    #region 按钮事件

    public void OnOk()
    {
        if (mCurItemObj.CurItem != null)
        {
            int hasNum = Player.me.GetMyECNum(mCurItemObj.CurItem.eCurrencyType);
            // For example, a unit price of 20 and a quantity of 3 give a cost of 60; with a
            // balance of 50 the shortfall is 10.
            int costNum = mCurItemObj.CurItem.Currency * mBuyInput.CurValue;
            if (hasNum >= costNum)
            {
                // Shows the wait object instead of the content until the Key_ExchangeBuyCommodity
                // message arrives and OnBuyCallBack closes the panel.
                ShowUI(false);
                Singleton<ExchangeMgr>.Instance.C2SBuyCommodity
                    (mCurItemObj.CurItem.CommodityId, mBuyInput.CurValue, mCurItemObj.CurItem.CommodityType);
            }
            else
            {
                //货币不足
                int needNum = costNum - hasNum; //差额
                UIManager.Instance.ShowDirectExchange(mCurItemObj.CurItem.eCurrencyType, needNum);
                Close();
            }
        }
        else
        {
            Close();
        }
    }

    #endregion
}
