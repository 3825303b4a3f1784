using UnityEngine;

/// <summary>
/// A money amount on the card shop: the currency's sprite and the number.
/// </summary>
public class UICardShopMoneyItem : MonoBehaviour
{
    public UISprite CurrencySpr;
    public UILabel MoneyNumLabel;
}
