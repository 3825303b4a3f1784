/*
 * Shows a dialog when the player lacks a currency and offers to buy the shortfall with other
 * currencies, at rates read from a Lua table. Show is the entry point: it stores the target
 * currency, the amount needed and a callback. It then either exchanges at once through a
 * remembered automatic choice, or fills the dialog's three sections. Exchange buttons carry their
 * action in their object names, which OnClickEvent parses before calling DoExchange. DoExchange
 * sends the request to the server and records or clears the automatic choice, and a later
 * exchange-success message runs the stored callback once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIExchangeTip : MonoBehaviour {

    /// <summary>
    /// Currency the player is short of; Show sets it, and every later refresh, click and save reads
    /// it.
    /// </summary>
    eCurrencyType mTargetType = eCurrencyType.EC_UnKnown;

    /// <summary>
    /// Amount of the target currency the caller needs.
    /// </summary>
    int nNeedNum = 0;

    /// <summary>
    /// Exchange rates keyed by target currency id, then by source currency id; Show and ShowBottom
    /// divide the needed amount by the rate to get the source cost.
    /// </summary>
    Dictionary<int, Dictionary<int, int>> mDicECNum = new Dictionary<int, Dictionary<int, int>>();

    /// <summary>
    /// Remembered source currency per target, which lets Show skip the dialog; an entry is kept
    /// only while the auto toggle is on.
    /// </summary>
    public Dictionary<eCurrencyType, eCurrencyType> dicAutoExchange = new Dictionary<eCurrencyType, eCurrencyType>();

    public GameObject boxPage;

    public UILabel mainContent;

    public UILabel needNum;

    public UISprite needMoneyIcon;

    public UIGrid myGrid;

    public UIMainGeneralItem[] myMoneyList;

    public UIGrid btnGrid;

    public UIMainGeneralItem[] mBtnList;

    public UIToggle mAutoToggle;

    /// <summary>
    /// Callback from Show, run once on exchange success and dropped on disable.
    /// </summary>
    DelegateMulti dirExchargeCallBack;

    object[] pramValues;

    void Awake()
    {
        // Publishes this instance on UIManager.
        UIManager.mExchangeTip = this;
        dirExchargeCallBack = null;
        Messenger.AddListener("Key_MoneyExchangeSuccess", OnExhcangeSuccess);
        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", GoldMoneyChage);
        mAutoToggle.value = false;
    }

    /// <summary>
    /// Runs the pending callback with its saved arguments, then clears it, so a second success
    /// message does nothing until Show sets a new one.
    /// </summary>
    void OnExhcangeSuccess()
    {
        if (dirExchargeCallBack != null)
        {
            dirExchargeCallBack(pramValues);
            dirExchargeCallBack = null;
        }
    }

    /// <summary>
    /// Only unticking acts here, forgetting the automatic choice for the current target at once;
    /// ticking is recorded later by SaveAutoExchange when an exchange is made.
    /// </summary>
    public void AutoToggle(UIToggle mToggle)
    {
        if(!mToggle.value)
        {
            if (dicAutoExchange.ContainsKey(mTargetType))
            {
                dicAutoExchange.Remove(mTargetType);
            }
        }
    }

    public void Show(eCurrencyType eTarget, int need,DelegateMulti callback,params object[] values)
    {
        mTargetType = eTarget;
        nNeedNum = need;
        dirExchargeCallBack = callback;
        pramValues = values;
        // This currency is never exchanged for; a shortfall of it opens the screen from
        // ShowEcNumNotEnough instead of the dialog.
        if (eTarget == eCurrencyType.EC_TYPE_XIANYU)
        {
            UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU);
            return;
        }
        // Rates are reloaded from Lua on every Show, so table changes take effect on the next
        // call.
        InitLuaConfig();

        // A target with no rate entry cannot be exchanged, so only a text tip is shown and the
        // dialog stays closed.
        if (!mDicECNum.ContainsKey((int)eTarget))
        {
            UIManager.Instance.PushScreenTip(StringsMgr.CurrencyName[(int)eTarget] + StringsMgr.MoneyNotEnoughTip[2]);
            return;
        }
        if (dicAutoExchange.ContainsKey(eTarget))
        {
            eCurrencyType select = dicAutoExchange[eTarget];
            if (mDicECNum[(int)eTarget].ContainsKey((int)select))
            {
				mAutoToggle.value = true;

                int rate = mDicECNum[(int)eTarget][(int)select];
                int my = Player.me.GetMyECNum(select);
                // Float division keeps the fraction: need 250 at rate 100 gives 2.5, so holding 2
                // fails, holding 3 passes, and CeilToInt below sends 3.
                float sourceNeed = (float)need / rate;
                //货币足够
                if (my >= sourceNeed)
                {
					DoExchange((int)select,Mathf.CeilToInt( sourceNeed));
                    return;
                }
                else
                {
					//仙玉不足时要显示充值界面
                    if (select == eCurrencyType.EC_TYPE_XIANYU)
					{
                        UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU);
						return;
					}				
                }
				
            }
        }
        // Reached when there is no remembered choice, when its rate is gone, or when the
        // remembered source is short and isn't that special currency; the full dialog is then
        // built.
        ShowTop();

        ShowMiddle();

        ShowBottom();

        boxPage.SetActive(true);
    }

    void GoldMoneyChage(eCurrencyType type)
    {
        // While the dialog is open, a currency change redraws balances and costs and then hides
        // the dialog.
        if (boxPage != null && boxPage.activeSelf)
        {
              ShowMiddle();

              ShowBottom();

              boxPage.SetActive(false);
        }
    }

    void OnDestroy()
    {
        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", GoldMoneyChage);
        Messenger.RemoveListener("Key_MoneyExchangeSuccess", OnExhcangeSuccess);
    }

    void OnDisable()
    {
        // Because the callback is dropped here, a success message that arrives after this
        // component is disabled runs nothing.
        dirExchargeCallBack = null;
    }

    void ShowTop()
    {
        mainContent.text = string.Format(StringsMgr.MoneyNotEnoughTip[1],GameUtils.GetECName((int)mTargetType) );
        needNum.text = nNeedNum.ToString();
        needMoneyIcon.spriteName = UIHelper.GetEC_IconName(mTargetType);
    }

    void InitLuaConfig()
    {
        // Cleared first so that removed Lua entries don't linger and Add below doesn't meet keys
        // from an earlier load.
        mDicECNum.Clear();

        LuaInterface.LuaTable list = LuaScriptMgr.Instance.CallTableFunction<LuaInterface.LuaTable>("ExchangeCoin", "RateDesc");

        // Lua numbers arrive as doubles, so keys and rates are cast to int.
        foreach (double key in list.Keys)
        {
            int target = (int)key;

            LuaInterface.LuaTable set = list[target] as LuaInterface.LuaTable;

            Dictionary<int, int> one = new Dictionary<int, int>();

            foreach (double SubKey in set.Keys)
            {
                int SubTarget = (int)SubKey;

                one.Add(SubTarget, (int)(double)set[SubTarget]);
            } 
            mDicECNum.Add(target, one);
        }
    }

    void ShowMiddle()
    {
        if(mDicECNum.ContainsKey((int)mTargetType))
        {
            Dictionary<int, int> one = mDicECNum[(int)mTargetType];
            
            // Only two balance slots are switched here: the second is shown when the target has
            // more than one source currency.
            if(one.Count > 1)
            {
                myMoneyList[0].gameObject.SetActive(true);
                myMoneyList[1].gameObject.SetActive(true);
            }
            else
            {
                myMoneyList[0].gameObject.SetActive(true);
                myMoneyList[1].gameObject.SetActive(false);
            }

            IEnumerator iter = one.Keys.GetEnumerator();

            int i = 0;

            // Slots are filled in the rate dictionary's key order, the same order ShowBottom uses
            // for the buttons, so balance i and button i refer to the same currency.
            while (iter.MoveNext())
            {
                UIMainGeneralItem item = myMoneyList[i].GetComponent<UIMainGeneralItem>();
                if (item.mDes != null)
                {
                    item.mDes.text = Player.me.GetMyECNum((eCurrencyType)iter.Current).ToString();
                    item.mIcon.spriteName = UIHelper.GetEC_IconName((eCurrencyType)iter.Current);
                    item.mIcon.MakePixelPerfect();
                }
                i++;
            }
            myGrid.enabled = true;
            myGrid.Reposition();
        }
    }

    void ShowBottom()
    {
        if (mDicECNum.ContainsKey((int)mTargetType))
        {
            Dictionary<int, int> one = mDicECNum[(int)mTargetType];

            if (one.Count > 1)
            {
                mBtnList[0].gameObject.SetActive(true);
                mBtnList[1].gameObject.SetActive(true);
            }
            else
            {
                mBtnList[0].gameObject.SetActive(true);
                mBtnList[1].gameObject.SetActive(false);
            }

            IEnumerator iter = one.Keys.GetEnumerator();

            int i = 0;

            while (iter.MoveNext())
            {
                UIMainGeneralItem item = mBtnList[i].GetComponent<UIMainGeneralItem>();
                if (item.mDes != null)
                {
                    int rate = one[(int)iter.Current];
                    int my = Player.me.GetMyECNum((eCurrencyType)iter.Current);
                    // Cost in the source currency is rounded up: need 250 at rate 100 costs 3.
                    float sourceNeed = Mathf.CeilToInt((float)nNeedNum / rate);
                    sourceNeed = Mathf.CeilToInt(sourceNeed);
                    if (my < sourceNeed)
                    {
                        // The name encodes the click action that OnClickEvent splits on '_':
                        // NotEnough_<source id> here, ExchangeBtn_<source id>_<cost> below; the
                        // cost shows in red when the player has too little.
                        item.name = "NotEnough_" + iter.Current;
                        item.mDes.text = string.Format("[ff0000]{0}[-]", sourceNeed);
                    }
                    else
                    {
                        item.mDes.text = string.Format("[5D0923]{0}[-]", sourceNeed);
                        item.name = string.Format("ExchangeBtn_{0}_{1}", iter.Current, sourceNeed);
                    }
                    item.mExtLabel.text = string.Format(StringsMgr.MoneyNotEnoughTip[4],GameUtils.GetECName((int)iter.Current) );
                    item.mIcon.spriteName = UIHelper.GetEC_IconName((eCurrencyType)iter.Current);
                    item.mIcon.MakePixelPerfect();
                }
                i++;
            }
            btnGrid.enabled = true;
            btnGrid.Reposition();
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // Field 0 selects the action; fields 1 and 2 are the source currency id and the cost
        // written by ShowBottom.
        string[] all = obj.name.Split('_');
        switch (all[0])
        {
            case "ExchangeBtn":
                {
                    DoExchange(int.Parse(all[1]), int.Parse(all[2]));
                }
                break;
            case "NotEnough":
                {
                    eCurrencyType CT = (eCurrencyType)int.Parse(all[1]);
                    // A shortage of that special currency opens its top-up screen and closes the
                    // dialog; any other shortage only shows a tip and leaves the dialog open.
                    if (CT == eCurrencyType.EC_TYPE_XIANYU)
                    {
                        UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU);
                        Close();
                        return;
                    }
                    UIManager.Instance.PushScreenTip(GameUtils.GetECName(int.Parse(all[1])) + StringsMgr.MoneyNotEnoughTip[2]);
                }
                break;
			case "close":
			{
					boxPage.SetActive(false);
                }
                break;
            default:
                break;
        }
    }

    void DoExchange(int select, int need)
    {
        // Sends source id, target id and source amount to the server; the dialog is not closed
        // here, and the stored callback runs only when the success message comes back.
        Networking.RemoteProcedureCall.CallServerScript("COrMExchange", "Exchange",select, (int)mTargetType,need);
        // The choice is saved or cleared on every exchange, so the toggle's state at click time
        // decides whether Show skips the dialog next time.
        SaveAutoExchange(mTargetType, (eCurrencyType)select);
    }

    /// <summary>
    /// Adds or overwrites the target-to-source pair when the auto toggle is on and removes it when
    /// off; Show turns the toggle on before an automatic exchange, so that pair is kept.
    /// </summary>
    public void SaveAutoExchange(eCurrencyType target,eCurrencyType select)
    {
        if (mAutoToggle.value)
        {
            if (dicAutoExchange.ContainsKey(target))
            {
                dicAutoExchange[target] = select;
            }
            else
            {
                dicAutoExchange.Add(target, select);
            }
        }
        else
        {
            if (dicAutoExchange.ContainsKey(target))
            {
                dicAutoExchange.Remove(target);
            }
        }
    }

    public void Close()
    {
        boxPage.SetActive(false);
    }
}
