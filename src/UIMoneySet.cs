/*
 * Keeps four currency labels in line with the player's balances. Each Key_PlayerMoneyChange
 * message redraws the label for that currency type, and Start draws all four once. The buttons
 * open the money exchange window with a target currency, or the payment window. A
 * Key_MoneySetGoRechargeUI message opens payment when its flag is true.
 */
using System;
using UnityEngine;

public class UIMoneySet : MonoBehaviour
{
    public UILabel mBindGoldMoney; //玩家绑定元宝
    public UILabel mGoldMoney;//玩家元宝
    public UILabel mBindMoney;//玩家绑定银两
    public UILabel mMoney;//玩家银两

    void Awake()
    {
        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", OnMoneyChange);
        Messenger<bool>.AddListener("Key_MoneySetGoRechargeUI", GoRecharge);
    }

    void Start()
    {
        OnMoneyChange(eCurrencyType.EC_TYPE_JINBI);
        OnMoneyChange(eCurrencyType.EC_TYPE_XIANYU);
        OnMoneyChange(eCurrencyType.EC_TYPE_YINBI);
        OnMoneyChange(eCurrencyType.EC_TYPE_LINGYU);
        
    }

    void GoRecharge(bool ok)
    {
        if (ok)
        {
            UIManager.Instance.OpenPayUI(string.Empty);
        }
    }

    void OnDestroy()
    {
        Messenger<bool>.RemoveListener("Key_MoneySetGoRechargeUI", GoRecharge);
        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", OnMoneyChange);
    }

    void OnMoneyChange(eCurrencyType type)
    {
        // Only XIANYU reads Player.me.goldMoney. The other three read task values: LINGYU into the
        // bound-gold label, JINBI into the money label, and YINBI into the bound-money label. A
        // missing label skips its type.
        switch (type)
        {
            case eCurrencyType.EC_TYPE_XIANYU:
                if (mGoldMoney)
                {
                    mGoldMoney.text = UIHelper.NormalizeCountFor8(Player.me.goldMoney);
                }
                break;
            case eCurrencyType.EC_TYPE_LINGYU:
                if (mBindGoldMoney)
                {
                    int value = Player.me.mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDCOIN);                    
                    mBindGoldMoney.text = UIHelper.NormalizeCountFor8(value);
                }
                break;
            case eCurrencyType.EC_TYPE_JINBI:
                if (mMoney)
                {
                    int value = Player.me.mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_MONEY);
                    mMoney.text = UIHelper.NormalizeCountFor8(value);
                }
                break;
            case eCurrencyType.EC_TYPE_YINBI:
                if (mBindMoney)
                {
                    int value = Player.me.mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDMONEY);
                    mBindMoney.text = UIHelper.NormalizeCountFor8(value);
                }
                break;
            default: 
                break;
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // The part of the button name before the first '_' picks the action; unknown names do
        // nothing.
        string[] strs = obj.name.Split('_');
        switch (strs[0])
        {
            case "addMoney" :
                {
                    // The target currency is set on UIMoneyExchange before the window opens; the
                    // gold button opens payment directly instead.
                    UIMoneyExchange.mTargetType = eCurrencyType.EC_TYPE_JINBI;
                    UIManager.Instance.OpenUI("UIMoneyExchange");
                }
                break;
            case "addBindMoney":
                {
                    UIMoneyExchange.mTargetType = eCurrencyType.EC_TYPE_YINBI;
                    UIManager.Instance.OpenUI("UIMoneyExchange");
                }
                break;
            case "addGoldMoney" :
                {
                    UIManager.Instance.OpenPayUI(string.Empty);
                }
                break;
            case "addBindGoldMoney":
                {
                    UIMoneyExchange.mTargetType = eCurrencyType.EC_TYPE_LINGYU;
                    UIManager.Instance.OpenUI("UIMoneyExchange");
                }
                break;
            default:
                break;
        }        
    }
}
