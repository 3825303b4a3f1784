/*
 * Fills one stall slot. A listed commodity shows its price, status sprite and recoloured name. An
 * empty slot shows either the free-stall tip or the unlock price.
 */
using UnityEngine;

public class UIExchangeSellItem : UIExchangePriceItem {
	
	public UILabel mTipsLabel;
	
	public bool IsUnLock{get;private set;}
	
	public override void SetItem (Mall.CommodityItem item, params object[] p) 
	{
		if(item != null)
		{
			mPriceLabel.gameObject.SetActive(true);
			mTipsLabel.gameObject.SetActive(false);
			IsUnLock = true;
			base.SetItem (item, p);
			Singleton<ExchangeMgr>.Instance.SetCommodityStatusSpr(mProp.mEquipedSpr.GetComponent<UISprite>(), item.CommodityStatus);
			// The name's existing colour markup is stripped before the fixed colour is applied.
			mProp.mPropName.text = string.Format("[9B5C25FF]{0}[-]", NGUIText.StripSymbols(mProp.mPropName.text));
		}
		else
		{
			CurItem = null;
			// Without a commodity, the first extra argument must be the unlock flag. Locked slots
			// also need the currency type in p[1] and the price in p[2].
			bool unLock = (bool)p[0];
			IsUnLock = unLock;
			mProp.ResetUI();
			mTipsLabel.gameObject.SetActive(true);
			if(unLock)
			{
				UIPropItem.setIconBg(mProp.mQltBg, PropQuality.Null, true, mProp);
				mPriceLabel.gameObject.SetActive(false);
				mTipsLabel.text = string.Format("[00ff08]{0}[-]", "可用攤位");
				mTipsLabel.effectStyle = UILabel.Effect.Outline;
				mTipsLabel.transform.localPosition = Vector3.right * 48;
				DynamicAtlasMgr.Instance.SetUISprite(mProp.mIcon, "zjm_171", UIManager.ms_uicommon_atlas);
			}
			else
			{
				UIPropItem.setIconBg(mProp.mQltBg, PropQuality.Locked, true, mProp);
				mPriceLabel.gameObject.SetActive(true);
				mTipsLabel.text = string.Format("[572508]{0}[-]", "解鎖攤位");
				mTipsLabel.effectStyle = UILabel.Effect.None;
				mTipsLabel.transform.localPosition = new Vector3(48, 18, 0);
				
				mPriceLabel.text = p[2].ToString();
				mMoneySpr.spriteName = UIHelper.GetEC_IconName((eCurrencyType)p[1]);
			}
		}
	}
}
