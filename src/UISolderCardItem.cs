/*
 * Card item variant that also carries solder data: setting it shows the card info object and hides
 * the default one, and resetting reverses that. The tip state is on when no solder data is set,
 * off when the player has no card data, and otherwise on once the card's level reaches the
 * solder's required level.
 */
using UnityEngine;
using Card;

/// <summary>
/// 士兵卡片item
/// </summary>
public class UISolderCardItem : UICardItem
{
    public CardSolderData CurSolderData { get; private set; }

    public GameObject mCardInfoObj;
    public GameObject mDefaultObj;

    protected override bool GetTipsState()
    {
        if (CurSolderData == null)
        {
            return true;
        }
        if (CurCardData == null)
        {
            return false;
        }
        return CurCardData.Level >= CurSolderData.NeedLevel;
    }

    public void SetItem(CardInfoSetData setData, PlayerCardData cardData, CardSolderData solderData)
    {
        CurSolderData = solderData;
        mCardInfoObj.SetActive(true);
        mDefaultObj.SetActive(false);
        SetItem(setData, cardData);
    }
    public override void ResetItem()
    {
        base.ResetItem();
        CurSolderData = null;
        mCardInfoObj.SetActive(false);
        mDefaultObj.SetActive(true);
    }
}
