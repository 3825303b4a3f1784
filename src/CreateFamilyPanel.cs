/*
 * Runs the create-family panel. OpenCreatePanel clears both inputs, reads the cost currency and
 * amount from the family table functions, shows the panel and plays its tween. On create, the name
 * must be non-empty and neither text may hit the string filter. If the player holds less than
 * mCurCost of that currency, a direct-exchange prompt opens for the shortfall, with CreateFamily
 * as its callback; otherwise CreateFamily sends the request at once.
 */
using FendeDex;
using System.Text.RegularExpressions;
using UnityEngine;

public class CreateFamilyPanel : MonoBehaviour {

    public UIInput mCreateClanNameInput;
    public UIInput mCreateClanNoticeInput;
    public UIScrollView mNoticeScrollView;
    public UISprite mCurrencyTypeSp;
    public UILabel mCreateCost;
    public UIPlayTween mPlayTween;
    /// <summary>
    /// Set only by SetCost and read by OnCreate, so OpenCreatePanel must run before the create
    /// button is used.
    /// </summary>
    protected int mCurCost;

    private void ResetInfo()
    {
        mCreateClanNameInput.value = string.Empty;
        mCreateClanNoticeInput.value = string.Empty;

        SetCostLabel();
        
    }

    public void OpenCreatePanel()
    {
        ResetInfo();
        gameObject.SetActive(true);
        mNoticeScrollView.ResetPosition();
        mPlayTween.Play(true);
    }

    /// <summary>
    /// Virtual so a subclass can supply another currency and cost; SetCostLabel shows whatever
    /// mCurCost holds afterwards.
    /// </summary>
    protected virtual void SetCost()
    {
        mCurrencyTypeSp.spriteName = UIHelper.GetMoneySpriteName(FamilyHelper.CallFamilyTabFunc<byte>("GetCreateFamilyCostMoneyType"));
        mCurCost = FamilyHelper.CallFamilyTabFunc<int>("GetCreateCost");
    }

    private void SetCostLabel()
    {
        SetCost();
        mCreateCost.text = mCurCost.ToString();
    }


    public void OnClickCreateBtn()
    {
        OnCreate();
        // The panel hides even when OnCreate returned early, for example after a filter tip or
        // with an empty name.
        gameObject.SetActive(false);
    }

    public void OnClickCancleBtn()
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnCreate()
    {
        if (!string.IsNullOrEmpty(mCreateClanNameInput.value))
        {
            if (StringFilter.StringInFilter(mCreateClanNameInput.value)
                || StringFilter.StringInFilter(mCreateClanNoticeInput.value))
            {
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_ProfileTips3"));// 注意你输入的字符;
                return;
            }
            byte currencyType = FamilyHelper.CallFamilyTabFunc<byte>("GetCreateFamilyCostMoneyType");

            int cost = Player.me.GetMyECNum((eCurrencyType)(int)currencyType);

            // The cost currency is read again here instead of being cached from SetCost.
            if (cost < mCurCost)
            {
                // The exchange asks for the shortfall. With mCurCost 500 and a balance of 320, it
                // requests 180, and CreateFamily runs as its callback.
                UIManager.Instance.ShowDirectExchange((eCurrencyType)currencyType, mCurCost-cost, CreateFamily);
                return;
            }

            CreateFamily();
           
        }
    }

    private void CreateFamily(params object[] rObj)
    {
        // Newline characters are stripped from the name only; the notice is sent as typed.
        var cName = Regex.Replace(mCreateClanNameInput.value, @"[\n]", "");
        FamilyManager.Instance.CreateFamily(cName, mCreateClanNoticeInput.value);
    }

}
