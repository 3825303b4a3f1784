/*
 * Fills one buff-purchase row from a BuyBuffData and handles its buy button. On a click it checks
 * the player's balance of the cost currency. If the balance is short it opens the direct-exchange
 * prompt. Otherwise it sends an ApplyBuyBuff server call and lowers the shown remaining count
 * locally. Init must run before any click, because BuyBuff reads the data and index that Init
 * stores.
 */
using System;

using UnityEngine;

public class BuyBuffInfo : MonoBehaviour
{
    public UIMainGeneralItem title;
    public UIMainGeneralItem[] infos;
    public UIMainGeneralItem cost;
    protected UIBase mUiBase;
    int mIndex;
    BuyBuffData mBuffData;

    public void Init(UIBase uiBase, BuyBuffData buffData, int index)
    {
        mUiBase = uiBase;
        mIndex = index;
        mBuffData = buffData;

        title.mDes.text = buffData.buffName;

        // infos[0] is left untouched; index 1 holds the description and index 2 the count, so the
        // array needs at least three entries.
        infos[1].mDes.text = buffData.buffDesc;

        infos[2].mDes.text = string.Format("[22eb48]{0}/{1}次[-]", buffData.curBuffCount, buffData.maxBuffCount);

        cost.mIcon.spriteName = UIHelper.GetEC_IconName(buffData.costType);

        cost.mDes.text = buffData.cost.ToString();
    }

    public void OnClickEvent(GameObject obj)
    {
        // Only the part before the first underscore is matched, so a button named BuyBtn or
        // BuyBtn_ followed by anything triggers the purchase.
        string[] strArr = obj.name.Split('_');
        switch(strArr[0])
        {
            case "BuyBtn":
                BuyBuff();
                break;
            default:
                break;
        }
    }

    void BuyBuff()
    {
        int own = Player.me.GetMyECNum(mBuffData.costType);
        if (own < mBuffData.cost)
        {
            UIManager.Instance.ShowDirectExchange(mBuffData.costType, mBuffData.cost);
            return;
        }
        
        Networking.RemoteProcedureCall.CallServerScript("RequestMaterialCmd", "ApplyBuyBuff", mBuffData.buffType, mIndex);
        // The count drops at once, without waiting for a server reply, and Mathf.Max keeps it at 0
        // or above: a row showing 0/3 stays 0/3.
        mBuffData.curBuffCount = Mathf.Max(0, mBuffData.curBuffCount-1);
        infos[2].mDes.text = string.Format("[22eb48]{0}/{1}次[-]", mBuffData.curBuffCount, mBuffData.maxBuffCount);
    }
}
