/*
 * Lists publicity commodities with price and time sort toggles and live countdowns. Open and the
 * sort setters keep the arrow sprites in step with the sort fields. ProSend picks one of three
 * queries by mCurType. Listeners registered while the list is enabled refresh it when query
 * results or favourite changes arrive. FixedUpdate hides entries whose time has run out and asks
 * for the page again.
 */
using UnityEngine;
using Mall;

public class UIExchangePublicityList : UIExchangeCommodityView {
	
	public UISprite mPriceSortArrow;
	public UISprite mTimeSortArrow;
	
	public Mall.ExchangeManager.SortOption mCurTimeSort = Mall.ExchangeManager.SortOption.LowerTimeLeft;
	
	void OnEnable()
	{
		Messenger<eCommodityStatus>.AddListener("Key_ExchangeQuerySelfFavorite", RefreshItemList);
		Messenger<eCommodityStatus>.AddListener("Key_ExchangeQueryCommodities", RefreshItemList);
		Messenger<int>.AddListener("Key_ExchangeFavoriteOperation", OnFavoriteOperation);
	}
	
	void OnDisable()
	{
		Messenger<eCommodityStatus>.RemoveListener("Key_ExchangeQuerySelfFavorite", RefreshItemList);
		Messenger<eCommodityStatus>.RemoveListener("Key_ExchangeQueryCommodities", RefreshItemList);
		Messenger<int>.RemoveListener("Key_ExchangeFavoriteOperation", OnFavoriteOperation);
	}
	
	public override void Open (params object[] data)
	{
		// The arrow's y scale is 1 for UpperPrice or LowerTimeLeft and -1 otherwise, which flips
		// the sprite to show the direction.
		mPriceSortArrow.transform.localScale = new Vector3(1,mCurPriceSort == Mall.ExchangeManager.SortOption.UpperPrice ? 1 : -1, 1) ;
		mTimeSortArrow.transform.localScale = new Vector3(1,mCurTimeSort == Mall.ExchangeManager.SortOption.LowerTimeLeft ? 1 : -1, 1) ;
		
		base.Open(data);
		// mCurType is read after base.Open, so the sort headers follow the type just opened.
		// AllPublicity hides both headers.
		if(mCurType == eExchangeBuyType.AllPublicity)
		{
			mPriceSortArrow.transform.parent.gameObject.SetActive(false);
			mTimeSortArrow.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			mPriceSortArrow.transform.parent.gameObject.SetActive(true);
			mTimeSortArrow.transform.parent.gameObject.SetActive(true);
		}
	}
	
	public void SetPriceSort()
	{
		// Each toggle is throttled under its own key with 2000. A throttled tap leaves the sort
		// unchanged and shows a tip.
		if(OperateCD.Operate("exchangebuycommonlist", 2000))
		{
			if(mCurPriceSort == Mall.ExchangeManager.SortOption.UpperPrice)
			{
				mCurPriceSort = Mall.ExchangeManager.SortOption.LowerPrice;
			}
			else
			{
				mCurPriceSort = Mall.ExchangeManager.SortOption.UpperPrice;
			}
			mPriceSortArrow.transform.localScale = new Vector3(1,mCurPriceSort == Mall.ExchangeManager.SortOption.UpperPrice ? 1 : -1, 1) ;
			// Passes imme as true, unlike the request sent from FixedUpdate.
			ProSend(true);
		}
		else
		{
			UIManager.Instance.PushScreenTip("您操作過於頻繁，請稍後再試");
		}
	}
	
	public void SetTimeSort()
	{
		if(OperateCD.Operate("exchangepublicitylist", 2000))
		{
			if(mCurTimeSort == Mall.ExchangeManager.SortOption.LowerTimeLeft)
			{
				mCurTimeSort = Mall.ExchangeManager.SortOption.UpperTimeLeft;
			}
			else
			{
				mCurTimeSort = Mall.ExchangeManager.SortOption.LowerTimeLeft;
			}
			mTimeSortArrow.transform.localScale = new Vector3(1,mCurTimeSort == Mall.ExchangeManager.SortOption.LowerTimeLeft ? 1 : -1, 1) ;
			ProSend(true);
		}
		else
		{
			UIManager.Instance.PushScreenTip("您操作過於頻繁，請稍後再試");
		}
	}
	
	protected override void ProSend(bool imme = false)
	{
		if(mCurType == eExchangeBuyType.AllPublicity)
		{
			Singleton<ExchangeMgr>.Instance.C2SQuerySelfFavoriteCommodities(mCurPage, mCurStatus, imme);
		}
		else if(mCurType == eExchangeBuyType.Pet)
		{
			// An unset commodity type takes the default pet name condition, and the query sends it.
			ulong commType = mCurCommodityType;
			if(mCurCommodityType == 0)
			{
				commType = mCurCommodityType = (ulong)Singleton<ExchangeMgr>.Instance.GetDefaultConditionValue(eSpecialSearchType.Pet, eSpecialSearchConditionType.PetName);
			}
			// The price and time options are merged with a bitwise OR into the single sort value
			// that is sent.
			Singleton<ExchangeMgr>.Instance.C2SQueryPetCommodities(mCurType, mCurId, mCurStatus, (int)mCurPriceSort | (int)mCurTimeSort, mCurPage, commType,imme );
		}
		else
		{
			Singleton<ExchangeMgr>.Instance.C2SQueryItemCommodities(mCurType, mCurId, mCurStatus, (int)mCurPriceSort | (int)mCurTimeSort,mCurPage, mCurCommodityType, imme);
		}
	}
	
	void FixedUpdate()
	{
		int count = mPropGrid.transform.childCount;
		bool needRequest = false;
		for(int i = 0; i < count; i++)
		{
			UIExchangePublicityItem item = mPropGrid.transform.GetChild(i).GetComponent<UIExchangePublicityItem>();
			// Only active items are checked, so an expired item that is already hidden does not
			// trigger another request on later steps.
			if(item && item.CurItem != null && item.gameObject.activeSelf)
			{
				if(item.CurItem.LeftTime < Time.realtimeSinceStartup)
				{
					item.gameObject.SetActive(false);
					needRequest = true;
				}
				else
				{
					item.SetLeftTime();
				}
			}
		}
		// Several items expiring in the same step still send just one query, without the immediate
		// flag.
		if(needRequest)
		{
			ProSend();
		}
	}
}
