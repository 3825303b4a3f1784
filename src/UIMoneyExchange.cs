/*
 * Runs a currency exchange window: the player picks a source currency with a toggle, types an
 * amount on an on-screen keypad, and sends an exchange request to the server for the static target
 * currency. On opening, the window reads exchange options from the Lua ExchangeCoin table into
 * mDicECNum, writes each option's source id and rate into a toggle's name, and selects the first
 * toggle, which sets mEc_SelectType and mRate. The buyNum property keeps the amount within the
 * player's balance and refreshes both amount labels. mTargetType must be set before opening;
 * closing resets it and removes the money-change listener.
 */
using ManyMgrs;
using Networking;
using System;
using System.Collections.Generic;
using UnityEngine;
using IIBShop;

public class UIMoneyExchange : UIBase
{

    public UISprite mTitle;                     //标题
    public UILabel mMyECNumLab;                 //左侧上方显示
    public UILabel myGoldMoney;                 //货币__充值数量
    public UILabel mGetECNumLab;                //右侧上方显示
    public UILabel mGetNum;                     //货币乙_兑换数量
    public UISprite myECIcon;                   //货币甲_充值图标
    public UISprite numIcon;
    public UISprite targetECIcon;               //货币乙_兑换图标

    public UIMainGeneralItem mLeftTempItem;     //Info文本
    public UIGrid mLeftGrid;            //Info文本

    public UILabel[] rateLabs;          //比率文字

    public UIToggle[] mToggles;
    public UILabel mExchangeNum;            //兑换数量
    public UIKeyboard mKeyBoard;            //自定义键盘

    eCurrencyType mEc_SelectType = eCurrencyType.EC_UnKnown;    //来源
    public static eCurrencyType mTargetType = eCurrencyType.EC_UnKnown;//目标
    /// <summary>
    /// Units of target currency received per unit of source currency, taken from the selected
    /// toggle's name.
    /// </summary>
    int mRate = 1;      //比率

    int _mBuyNum = 0;
    /// <summary>
    /// Keyed first by target currency id, then by source currency id, with the rate as the value.
    /// </summary>
    Dictionary<int, Dictionary<int, int>> mDicECNum;

    private bool preCameraState;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        // Keeps the balance label current while the window is open; CloseWindow removes this
        // listener.
        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", GoldMoneyChage);

        mKeyBoard.onClickNumKey = OnClickNumKey;
        mKeyBoard.onClickSureBtn = OnSureBtn;
        mKeyBoard.onClickDelBtn = OnClickDelKey;

        mLeftTempItem.gameObject.SetActive(false);

        InitPage();
    }
    void GoldMoneyChage(eCurrencyType type)
    {
        // The changed currency type is ignored; only the selected source balance is shown.
        myGoldMoney.text = Player.me.GetMyECNum(mEc_SelectType).ToString();
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", GoldMoneyChage);
        mTargetType = eCurrencyType.EC_UnKnown;
    }
    #region 键盘

    public void OnClickNumKey(KeyChar s)
    {
        int digit;
        if (int.TryParse(s.value, out digit))
        {
            // The first digit is always accepted, with a shortage tip when it reaches the balance;
            // the setter then caps it at the balance.
            if (this.buyNum == 0)
            {
                if (digit >= Player.me.GetMyECNum(mEc_SelectType))
                {
                    UIManager.Instance.PushScreenTip(GameUtils.GetECName((int)mEc_SelectType) + "不足");
                }

                this.buyNum = digit;
                return;
            }
            // Later digits are appended: with a balance of 50, typing 4 then 5 gives 45, and a
            // further 7 would make 457, which exceeds the balance and is rejected with a tip.
            if (this.buyNum * 10 + digit > Player.me.GetMyECNum(mEc_SelectType))
            {
                UIManager.Instance.PushScreenTip(GameUtils.GetECName((int)mEc_SelectType) + StringsMgr.MoneyNotEnoughTip[2]);
                return;
            }
            else if (mRate * (this.buyNum * 10 + digit) > 200000000)
            {
                UIManager.Instance.PushScreenTip("每次兌換不能超過2億");
                return;
            }
            else
            {
                this.buyNum = this.buyNum * 10 + digit;
            }
        }
    }
    public void OnClickDelKey()
    {
        // Integer division drops the last digit, so 457 becomes 45, and 0 stays 0.
        this.buyNum /= 10;
    }
    public void OnSureBtn()
    {
        ShowKeyBoard(false);
    }
    #endregion
    /// <summary>
    /// Setting the value clamps it to the current source balance and rewrites both the amount label
    /// and the received label, which shows the rate times the amount.
    /// </summary>
    public int buyNum
    {
        get
        {
            return this._mBuyNum;
        }
        set
        {
            this._mBuyNum = value;
            if (this._mBuyNum >= Player.me.GetMyECNum(mEc_SelectType))
            {
                this._mBuyNum = Player.me.GetMyECNum(mEc_SelectType);
            }
            this.mExchangeNum.text = this._mBuyNum.ToString();
            this.mGetNum.text = (this.mRate * this._mBuyNum).ToString();
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        // The action is chosen by the part of the object name before the first underscore.
        string[] strArray1 = obj.name.Split('_');
        switch (strArray1[0])
        {
            case "btnCloseSureInfo":
                UIManager.Instance.CloseUI(this.name);
                break;
            case "OpenKeyBoard":
                this.ShowKeyBoard(true);
                break;
            case "CancelBtn":
                this.ShowKeyBoard(false);
                UIManager.Instance.CloseUI(this.name);
                break;
            case "ExchangeBtn":
                this.DoExchange();
                break;
            case "closeKey":
                this.ShowKeyBoard(false);
                break;
        }
    }
    void DoExchange()
    {
        if (this.buyNum == 0)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.MoneyNotEnoughTip[3]);
            return;
        }

        int ownedNum = Player.me.GetMyECNum(mTargetType);
        // Blocks the request when the target balance would reach 900,000,000 or more after the
        // exchange.
        if (ownedNum + _mBuyNum * mRate >= 900000000)
        {
            UIManager.Instance.PushScreenTip("貨幣已達上限");
            return;
        }
        // Sends the source id, target id and amount to the server script; no balance is changed on
        // the client in this method.
        RemoteProcedureCall.CallServerScript("COrMExchange", new object[] { "Exchange", (int)mEc_SelectType, (int)mTargetType, this.buyNum });
    }
    public void ShowKeyBoard(bool show)
    {
        if (show)
        {
            // Opening the keypad starts a fresh amount from 0.
            this.buyNum = 0;
        }
        this.mKeyBoard.gameObject.SetActive(show);
    }


    void InitPage()
    {
        // RefreshLeftRanLabs builds mDicECNum and then calls ShowRateLabs and InitTitle, which
        // selects the source currency and rate.
        ShowKeyBoard(false);
        RefreshLeftRanLabs();
        RefreshLeftTop();
    }

    void InitTitle()
    {
        DynamicAtlasMgr.Instance.SetUISprite(mTitle, "icon/moneyexchange/font1_" + (int)mTargetType);
        this.mGetECNumLab.text = string.Format(StringsMgr.GetString("UIMoneyExchange_GetECNum"), GameUtils.GetECName((int)mTargetType));
        targetECIcon.spriteName = UIHelper.GetEC_IconName(mTargetType);
        // An unknown target type leaves the toggles as they were, but the first toggle is still
        // selected below.
        if (mDicECNum.ContainsKey((int)mTargetType))
        {
            Dictionary<int, int> dic = mDicECNum[(int)mTargetType];
            // Only the first two toggles are managed here; the second one is shown when the target
            // has more than one source.
            if (dic.Count > 1)
            {
                mToggles[0].gameObject.SetActive(true);
                mToggles[1].gameObject.SetActive(true);
            }
            else
            {
                mToggles[0].gameObject.SetActive(true);
                mToggles[1].gameObject.SetActive(false);
            }
            var iter = dic.Keys.GetEnumerator();
            int i = 0;
            while (iter.MoveNext())
            {
                // The toggle name carries the source id and the rate; for example, Toggle_3_100
                // means source 3 at rate 100, and OnToggleChange parses it back.
                mToggles[i].name = string.Format("Toggle_{0}_{1}", iter.Current, dic[iter.Current]);

                var item = mToggles[i].GetComponent<UIMainGeneralItem>();
                if (item.mDes != null)
                {
                    item.mDes.text = GameUtils.GetECName(iter.Current);
                }
                item.mIcon.spriteName = UIHelper.GetEC_IconName((eCurrencyType)iter.Current);
                i++;
            }
        }
        // Calling OnToggleChange directly applies the first option even when that toggle was
        // already on.
        mToggles[0].value = true;
        OnToggleChange(mToggles[0].gameObject);
    }

    /// <summary>
    /// 设置转换比率
    /// </summary>
    public void RefreshLeftRanLabs()
    {
        LuaInterface.LuaTable luataleEc = LuaScriptMgr.Instance.CallTableFunction<LuaInterface.LuaTable>("ExchangeCoin", "RateDesc");
        var iter = luataleEc.Keys.GetEnumerator();

        mDicECNum = new Dictionary<int, Dictionary<int, int>>();
        while (iter.MoveNext())
        {
            // Lua numbers arrive as double, so keys and rates are cast through double to int.
            int key = (int)(double)iter.Current;
            Dictionary<int, int> rates = new Dictionary<int, int>();
            LuaInterface.LuaTable rateTable = luataleEc[key] as LuaInterface.LuaTable;
            var rateIter = rateTable.Keys.GetEnumerator();
            int j = 0;
            while (rateIter.MoveNext())
            {
                int k = (int)(double)rateIter.Current;
                int value = (int)(double)rateTable[k];
                rates.Add(k, value);
                j++;
            }
            mDicECNum.Add(key, rates);
        }
        ShowRateLabs();
        InitTitle();
    }
    void ShowRateLabs()
    {
        LuaInterface.LuaTable luataleEc = LuaScriptMgr.Instance.CallTableFunction<LuaInterface.LuaTable>("ExchangeCoin", "GetRateDesc", (int)mTargetType);
        var iter = luataleEc.Values.GetEnumerator();

        int i = 0;
        while (iter.MoveNext())
        {
            if (i < rateLabs.Length)
            {
                rateLabs[i].text = (string)iter.Current;
            }
            else
            {
                Debug.LogError("顯示不下啦");
            }
            i++;
        }
        // Labels beyond the number of Lua entries are blanked, so unused labels show nothing.
        for (int j = luataleEc.Count; j < rateLabs.Length; j++)
        {
            rateLabs[j].text = string.Empty;
        }
    }

    /// <summary>
    /// 左侧顶部提示文字
    /// </summary>
    public void RefreshLeftTop()
    {
        LuaInterface.LuaTable luataleLeft = LuaScriptMgr.Instance.CallTableFunction<LuaInterface.LuaTable>("ExchangeCoin", "LeftDesc", (int)mTargetType);
        var iter = luataleLeft.Values.GetEnumerator();

        int i = 0;
        while (iter.MoveNext())
        {
            // One child per Lua string is created from the hidden template, named by its index,
            // and then activated.
            GameObject textObj = mLeftGrid.AddChildFromTemplate(mLeftTempItem.gameObject, i.ToString(), false);
            var item = textObj.GetComponent<UIMainGeneralItem>();
            item.mDes.text = (string)iter.Current;
            item.gameObject.SetActive(true);
            i++;
        }
        mLeftGrid.repositionNow = true;
    }

    #region Toggle
    public void OnToggleChange(GameObject obj)
    {
        var toggle = obj.GetComponent<UIToggle>();
        if (toggle.value)
        {
            string[] des = obj.name.Split('_');
            // The source id and rate come from name parts 1 and 2; resetting buyNum afterwards
            // recomputes the labels with the new rate and balance.
            mEc_SelectType = (eCurrencyType)(int.Parse(des[1]));
            mRate = int.Parse(des[2]);

            this.buyNum = 0;

            this.mMyECNumLab.text = string.Format(StringsMgr.GetString("UIMoneyExchange_MyECNum"), GameUtils.GetECName((int)mEc_SelectType));
            myGoldMoney.text = Player.me.GetMyECNum(mEc_SelectType).ToString();
            myECIcon.spriteName = UIHelper.GetEC_IconName(mEc_SelectType);
            numIcon.spriteName = UIHelper.GetEC_IconName(mEc_SelectType);
        }
    }

    void SetToggles(UIToggle go)
    {
        // Turns off whichever of the two toggles is not go.
        if (go == mToggles[0])
        {
            mToggles[1].value = false;
        }
        else
        {
            mToggles[0].value = false;
        }
    }

    #endregion
}
