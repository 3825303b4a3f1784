/*
 * Shows one claimer row in a red-packet detail list: level, job head and icon, name, amount and a
 * best-claim marker. SetItem stores the entry, so a later click can open the interaction UI for
 * that player by name.
 */
using UnityEngine;
using FendeDex;

public class UIRedPacketPlayerInfoItem : MonoBehaviour {

    public UISprite mHeadSpr;
    public UISprite mJobSpr;
    public UILabel mLvlLabel;
    public UILabel mNameLabel;
    public UILabel mMoneyLabel;
    public GameObject mBestObj;

    public RedPacketMgr.PlayerRedPacketInfoData CurInfoData { get; private set; }

    private void SetHeadInfo(int faction, int lvl)
    {
        // Each widget is optional: a missing reference fails Unity's bool check and is skipped, so
        // prefabs without a level label or icons still work.
        if (mLvlLabel)
        {
            mLvlLabel.text = lvl.ToString();
        }

        if (mHeadSpr)
        {
            UIHelper.SetJobHeadSprite(mHeadSpr, faction);
        }

        if (mJobSpr)
        {
            UIHelper.SetJobSmallIcon(mJobSpr, faction);
        }
    }

    public void SetItem(RedPacketMgr.PlayerRedPacketInfoData infoData, bool best)
    {
        CurInfoData = infoData;
        SetHeadInfo(infoData.faction, infoData.level);
        mNameLabel.text = string.Format("[572508]{0}[-]", infoData.playerName);

        // A XIANYU amount is labelled with the LINGYU currency name, in the same way as the detail
        // panel.
        eCurrencyType type = infoData.currency == eCurrencyType.EC_TYPE_XIANYU ? eCurrencyType.EC_TYPE_LINGYU : infoData.currency;
        mMoneyLabel.text = string.Format("{1}{0}", UIHelper.ParseCurrency2LabelName((int)type), infoData.money);

        mBestObj.SetActive(best);
    }

    public void OnClick()
    {
        // Clicks before any SetItem call do nothing.
        if (CurInfoData != null)
        {
            UIManager.Instance.OpenPlayerInteractUI(CurInfoData.playerName, eInteractCallUI.eInteractCallUI_RealMan);
        }
    }
}
