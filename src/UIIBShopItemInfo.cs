using IShop;

/// <summary>
/// A ware cell of the mall (UIIBShop): besides what every ware cell shows, its currency, the
/// table price and the server's price, struck through as a discount when the server sells lower.
/// </summary>
public class UIIBShopItemInfo : UIWareShopItemInfoBase
{
    protected override void OnUpdateShow(ShopWareSettingData settingData, ShopWareServerData serverData)
    {
        mCurrencySp.spriteName = UIHelper.GetEC_IconName((eCurrencyType)settingData.CurrencyType);
        mServerPriceLab.text = serverData.ServerPrice.ToString();
        bool discount = serverData.ServerPrice < settingData.OrgPrice;
        mOrgPriceLab.text = settingData.OrgPrice.ToString();
        mOrgPriceLab.gameObject.SetActive(discount);
        disFlagSp.gameObject.SetActive(discount);
    }

    // A tap on the cell selects its ware in the shop window and in the other cells.
    void OnClick()
    {
        GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem() { sender = this, selectIdx = _mWareId });
    }
}
