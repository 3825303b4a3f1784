/*
 * Drives a quick gem synthesis panel that works out how many lower-level gems of the target gem's
 * kind are needed to make it, and where they come from. Every amount is counted in level-1 units:
 * a gem of level L is worth NextGemNeedGemCount^(L-1) units, and the target needs the same power
 * taken at its own level. Init resets all state, collects matching gems from the main bag, from
 * equipped items and from trading-market listings, and fills the requirement greedily from the
 * bag. It then sends a price-list request; UpdateShopGem handles the reply and tops up the
 * remainder with shop purchases. Template events then adjust the totals one gem at a time, and the
 * confirm dialog sends the positive counts to the server.
 */
using Engine;
using Mall;
using System.Collections.Generic;
using UnityEngine;

public class GemFastSynthesis : MonoBehaviour
{
    public UIGrid LeftGrid;
    public UIGrid RightGrid;
    public UISprite BlueSprite;
	public UISprite GreenSprite;
	public UISprite BuyGemCostSprite;
    public GameObject LeftGemTempalte;
	public GameObject RightGemTemplate;
	public UILabel BuyGemCost;
	public UILabel CenterGemLabel;
	public UILabel CenterGemTotalCount;
	public UILabel NoGemRemind;
	public UILabel GemTitle;
    public UILabel GemCountBeyoundNeed;
    public UITable GemTitleTable;
    public UIScrollView LeftScrollView;
    public UIScrollView RightScrollView;
    public ScrollViewExtension LeftScrollExtension;
    public ScrollViewExtension RightScrollExtension;
    public UIGemSynthesis GemSynthesis;
    public GemMaterial NeedMaterial;

    private int mCurGemIndex;
    /// <summary>
    /// Units supplied by bag gems only. The blue fill uses it to separate the shop share from the
    /// overall total.
    /// </summary>
    private float mGemCountInBag;
    [HideInInspector]
    public static string ShopExpendCostSprite;
    [HideInInspector]
    public float mNeedGemTotalCount;
    [HideInInspector]
    public float mCurCalGemCount;
    /// <summary>
    /// Total price of the shop gems currently chosen. It goes up or down with each shop gem added,
    /// removed or culled.
    /// </summary>
    private double mCurBuyShopGemCost;
    private List<Item> mGemInBag = new List<Item>();
    private List<GemAndEquipment> mGemInEquip = new List<GemAndEquipment>();
    /// <summary>
    /// After CalculateNeedGemCountInBag runs, it holds one entry per mGemInBag item in the same
    /// order, and UpdateSelfGem relies on those shared indices.
    /// </summary>
    private List<ItemAndCount> mNeedSelfGemCounts = new List<ItemAndCount>();
    /// <summary>
    /// Filled in mMarketGems order by the first shop pass. UpdateShopGem, CullSurplusGem and the
    /// row callback all index it in step with mMarketGems.
    /// </summary>
    private List<MarketItemAndCount> mNeedMarketGemCounts = new List<MarketItemAndCount>();
    private List<MarketItem> mMarketGems = new List<MarketItem>();
    /// <summary>
    /// Last fill ratio. It gates whether SetSpriteFillAmount still updates the sprites once the
    /// ratio has reached 1.
    /// </summary>
    private float mCurGemFillPercent;
    /// <summary>
    /// Stays 0 after a reset if the target gem has no market listing. OnUpgrateButtonClick casts it
    /// to eCurrencyType.
    /// </summary>
    private byte mCurrencyType;
    /// <summary>
    /// Target gem of the panel. Init with no argument falls back to it, so it has to be set before
    /// the panel is enabled.
    /// </summary>
    private Item mCurItem;
    /// <summary>
    /// Commodity ids sent in the price-list request. RequestMarketPriceList sends the same set
    /// again.
    /// </summary>
    private List<int> mMarketCommondityIDs = new List<int>();

    //移除事件
    public void UnRegisterEvent()
    {
        // Each removal has to mirror an add in RigisterEvent. Otherwise a disabled panel would
        // keep getting slider, refresh and price messages.
        UIManager.Instance.RemoveMessageBoxListener("AgreeUpgradeGem",new Callback<bool>(AgreeUpgradeGem));
        Messenger<bool, bool, object>.RemoveListener("Key_GemUpdateSlider", new Callback<bool, bool, object>(UpdateSpriteFillAmount));
        Messenger<Item>.RemoveListener("Key_GemFastPanelUpdate", new Callback<Item>(Init));
        GameMessage<ChamberClient.PriceListResponse>.msgHandlers -= new GameMessage<ChamberClient.PriceListResponse>.OnGameMessageHandler(UpdateShopGem);
        LeftScrollExtension.onUpdateItem -= UpdateSelfGem;
        RightScrollExtension.onUpdateItem -= UpdateShopGem;
        GameMessage<string>.msgHandlers -= new GameMessage<string>.OnGameMessageHandler(RequestMarketPriceList);
    }

    /// <summary>
    /// Registers before Init so the price-list reply triggered inside Init is caught by
    /// UpdateShopGem.
    /// </summary>
    void OnEnable()
    {
        RigisterEvent();
        Init();
    }

    void OnDisable()
    {
        UnRegisterEvent();
    }

    /// <summary>
    /// A non-null argument replaces the stored target, and null reuses it. The call order matters:
    /// bag allocation must come before the shop pass, and counts must be in place before the scroll
    /// lists build rows that read them.
    /// </summary>
    public void Init(Item rItem = null)
    {
        if (rItem == null)
        {
            rItem = mCurItem;
        }
        else
        {
            mCurItem = rItem;
        }
        // The gem lists are appended to rather than replaced, so they must be cleared first or a
        // refresh would duplicate every entry.
        Ininvariable();

        GetAllGemsFromRoom(rItem, mGemInBag, ITEM_ROOM.MAINBAG);
        GetAllGemFromEquip(rItem, mGemInEquip, ITEM_ROOM.EQUIP);
        // Market gems come back without fresh prices, and this call also sends the price request.
        // Shop amounts are only worked out when the reply arrives.
        mMarketGems.AddRange(GetAllGemFromShop(rItem));
        CalculateNeedGemCountInBag();
        // First pass only gives every market gem a zero-count entry. Nothing is bought until
        // prices are known.
        CalculateShopNeedGemCount(false);
        SetNextGemName(mCurItem);
        SetGemTitle();
        SetGemSynthesisCost();
        SetScrollViewCanScroll();
        // The left list shows bag gems first and then socketed gems, so its length is the sum of
        // both lists.
        SetScrollExtension(LeftScrollExtension, (mGemInBag.Count + mGemInEquip.Count));
        SetScrollExtension(RightScrollExtension, mMarketGems.Count);
        SetGemCountAndCost();
        // Shows the no-gem hint only when neither the bag nor equipment holds a lower-level gem of
        // this kind.
        NotGemInBag(mGemInBag.Count + mGemInEquip.Count <= 0);
        SetRemind();
        SetMaterial();
    }



    private void SetMaterial()
    {
        NeedMaterial.SetMaterial(mCurItem, 0);
    }


    //添加事件
    public void RigisterEvent()
    {
        // The "AgreeUpgradeGem" key ties the confirmation box opened in OnUpgrateButtonClick to
        // AgreeUpgradeGem.
        UIManager.Instance.AddMessageBoxListener("AgreeUpgradeGem", new Callback<bool>(AgreeUpgradeGem));
        Messenger<bool, bool, object>.AddListener("Key_GemUpdateSlider", new Callback<bool, bool, object>(UpdateSpriteFillAmount));
        Messenger<Item>.AddListener("Key_GemFastPanelUpdate", new Callback<Item>(Init));
        // Picks the UpdateShopGem overload that takes a PriceListResponse. The scroll extension on
        // the next lines uses the (GameObject, int) overload.
        GameMessage<ChamberClient.PriceListResponse>.msgHandlers += new GameMessage<ChamberClient.PriceListResponse>.OnGameMessageHandler(UpdateShopGem);
        LeftScrollExtension.onUpdateItem += UpdateSelfGem;
        RightScrollExtension.onUpdateItem += UpdateShopGem;
        GameMessage<string>.msgHandlers += new GameMessage<string>.OnGameMessageHandler(RequestMarketPriceList);
    }

    void SetRemind()
    {
        GemCountBeyoundNeed.text = StringsMgr.GetString("WhenGemCountBeyoundNeed");
    }

	private void GridReposition()
	{
		LeftGrid.Reposition();
		RightGrid.Reposition();
        LeftScrollView.ResetPosition();
        RightScrollView.ResetPosition();
	}

    private void SetScrollViewCanScroll()
    {
        // With four or more own gems on the left, or more than four shop gems on the right,
        // dragging stays enabled. With fewer, NGUI may turn dragging off when the content fits.
        if ((mGemInBag.Count + mGemInEquip.Count) >= 4)
        {
            LeftScrollView.disableDragIfFits = false;
        }
        else
        {
            LeftScrollView.disableDragIfFits = true;
        }
        if (mMarketGems.Count > 4)
        {
            RightScrollView.disableDragIfFits = false;
        }
        else
        {
            RightScrollView.disableDragIfFits = true;
        }
    }

    private void SetGemTitle()
    {
        GemTitle.text = StringsMgr.GetString("PleaseChooseGem");
        GemTitleTable.Reposition();
    }

    //初始化不变量
    private void Ininvariable()
    {
        // mCurGemFillPercent returns to 0 as well, so the first SetSpriteFillAmount after a
        // refresh always updates the sprites.
        mCurGemIndex = 0;
        mGemCountInBag = 0;
        mNeedGemTotalCount = 0;
        mCurCalGemCount = 0;
        mCurGemFillPercent = 0;
        mCurBuyShopGemCost = 0;
        mGemInBag.Clear();
        mGemInEquip.Clear();
        mNeedSelfGemCounts.Clear();
        mNeedMarketGemCounts.Clear();
        mMarketGems.Clear();
        mMarketCommondityIDs.Clear();
    }

    private void NotGemInBag(bool show)
    {
        if (show)
        {
            NoGemRemind.gameObject.SetActive(true);
            NoGemRemind.text = StringsMgr.GetString("FastSynthesisNoGem");
        }
        else
        {
            NoGemRemind.gameObject.SetActive(false);
        }
    }

    public void UpdateBagGem()
    {
        Init(mCurItem);
    }

    private void UpdateShopGem(ChamberClient.PriceListResponse response)
    {
        // Reply handler for the price request sent from GetAllGemFromShop. It copies the price, id
        // and daily limit of each listed commodity into the matching market gem.
        for (int i = 0; i < response.PriceListList.Count; i++)
        {
            ITrading.MarketCommodityData rCommodityData = new ITrading.MarketCommodityData();
            rCommodityData.CommodityId = response.PriceListList[i].CommodityId;
            rCommodityData.Price = response.PriceListList[i].Price;
            rCommodityData.DailyLimit = response.PriceListList[i].DailyLimit;
            MarketItem rMarketItem = mMarketGems.Find(data => data.mCommdityID == response.PriceListList[i].CommodityId);
            // A gem with no price data gets the new data only if it already has a count entry.
            // Gems that already had data are always refreshed.
            if (rMarketItem != null && rMarketItem.mCommdityData == null)
            {
                MarketItemAndCount rItemAndCount = mNeedMarketGemCounts.Find(item => item.mMarketItem.mCommdityID == rMarketItem.mCommdityID);
                if (rItemAndCount != null)
                {
                    rMarketItem.mCommdityData = rCommodityData;
                }
            }
            else if (rMarketItem != null && rMarketItem.mCommdityData != null)
            {
				rMarketItem.mCommdityData = rCommodityData;
            }
        }
        // Second pass: with prices known, it buys from the shop whatever the bag did not cover,
        // adding to the current unit total and cost.
        CalculateShopNeedGemCount(true);
        SetGemCountAndCost();

        for (int i = 0; i < mMarketGems.Count; i++)
        {
            // Sends each shop row its gem and count. Index i in mNeedMarketGemCounts is taken to
            // be the same gem as in mMarketGems.
            Messenger<MarketItem, int>.Broadcast("UpdateGemFromShopTemplate", mMarketGems[i], (int)mNeedMarketGemCounts[i].mNeedCount);
        }
    }

    private void SetNextGemName(Item rItem)
    {
        // Looks up the static data for the target gem and shows its kind name in its quality
        // colour.
        ItemSetting.BASICPROP_BASEDATA mMessage = ItemSetting.Get<ItemSetting.BASICPROP_BASEDATA>(rItem.index);
        string mItemName = ItemManager.GetColorStr(mMessage.szKind, mMessage.mPropQuality);
        CenterGemLabel.text = mItemName;
    }

    private void SetGemSynthesisCost()
    {
        // Finds the market listing for the target's genre, detail type and particular, ignoring
        // level. If none exists, the currency type and sprite stay as they were.
        ITrading.TradingMarketItem mItem = ITrading.TradingMarket.FindItemByGDP(mCurItem.index.nGenre, mCurItem.index.nDetailType, mCurItem.index.nParticular);
        if (mItem != null)
        {
            mCurrencyType = mItem.currencyType;
			ShopExpendCostSprite = UIHelper.GetMoneySpriteName(mItem.currencyType);
			BuyGemCostSprite.spriteName = ShopExpendCostSprite;
        }
    }

    private void SetGemTotalCountShow()
    {
        // Shows chosen units over required units, for example "7/9".
        CenterGemTotalCount.text = mCurCalGemCount + "/" + mNeedGemTotalCount;
    }

    //先计算出包里可以提供的宝石个数
    private void CalculateNeedGemCountInBag()
    {
        // Example: if NextGemNeedGemCount were 3, a level-3 target would need 3^2 = 9 units, and
        // each level-2 gem would give 3.
        mNeedGemTotalCount = (int)Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (mCurItem.info.nLevel - 1));
        mCurCalGemCount = 0;
        for (int i = 0; i < mGemInBag.Count; i++)
        {
            // Once the need is met, later stacks still get a zero entry so the list keeps one
            // entry per bag item.
            if (mCurCalGemCount >= mNeedGemTotalCount)
            {
                ItemAndCount rItemAndCount = ItemAndCount.CreateItemAndCount(mGemInBag[i], 0);
                mNeedSelfGemCounts.Add(rItemAndCount);
            }
            else if ((mCurCalGemCount + (mGemInBag[i].count * (int)Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (mGemInBag[i].info.nLevel - 1)))) <= mNeedGemTotalCount)
            {
                // The whole stack fits without going over the need, so all of it is taken.
                ItemAndCount rItemAndCount = ItemAndCount.CreateItemAndCount(mGemInBag[i], mGemInBag[i].count);
                mNeedSelfGemCounts.Add(rItemAndCount);
                mCurCalGemCount += (mGemInBag[i].count * (int)Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (mGemInBag[i].info.nLevel - 1)));
            }
            else
            {
                // Takes the smallest number j from the stack that reaches the need, and this may
                // overshoot. Example: need 9, current 7, level-2 units of 3. At j = 1 the total is
                // 10, which is at least 9, so one gem is taken and the total becomes 10. A match
                // is always found because this branch only runs when the full stack would exceed
                // the need.
                for (int j = 1; j < mGemInBag[i].count + 1; j++)
                {
                    int p = (int)Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (mGemInBag[i].info.nLevel - 1)) * j;
                    if (mCurCalGemCount + p >= mNeedGemTotalCount)
                    {
                        ItemAndCount rItemAndCount = ItemAndCount.CreateItemAndCount(mGemInBag[i], j);
                        mNeedSelfGemCounts.Add(rItemAndCount);
                        mCurCalGemCount += p;
                        break;
                    }
                }
            }
        }
        // Keeps the bag's share separate so the blue fill can show what the shop supplies.
        mGemCountInBag = mCurCalGemCount;
    }

    //计算商店里需要买多少宝石,如果算过了就只计算库存变化
    private void CalculateShopNeedGemCount(bool rCalculate)
    {
        if (!rCalculate)
        {
            // Reuses an entry with the same commodity id if there is one, so repeated calls do not
            // duplicate entries and all counts end at zero.
            for (int i = 0; i < mMarketGems.Count; i++)
            {
                MarketItemAndCount rItemAndCount = MarketItemAndCount.CreateMarketItemAndCount(mMarketGems[i], 0);
                MarketItemAndCount rCacheItemAndCount = mNeedMarketGemCounts.Find(Item => Item.mMarketItem.mCommdityID == rItemAndCount.mMarketItem.mCommdityID);
                if (rCacheItemAndCount == null)
                {
                    mNeedMarketGemCounts.Add(rItemAndCount);
                }
                else
                {
                    rCacheItemAndCount.mNeedCount = 0;
				}
			}
		}
        else
        {
			for (int market_index = 0; market_index < mMarketGems.Count; market_index++)
			{
				// When the need is already covered, only a missing entry is added. An existing
				// count is left as it is.
				if (mCurCalGemCount >= mNeedGemTotalCount)
				{
					MarketItemAndCount rItemAndCount = MarketItemAndCount.CreateMarketItemAndCount(mMarketGems[market_index], 0);
					if (mNeedMarketGemCounts.Find(Item => Item.mMarketItem.mCommdityID == rItemAndCount.mMarketItem.mCommdityID) == null)
					{
						mNeedMarketGemCounts.Add(rItemAndCount);
					}
				}
				else
				{
					// No price data counts as a limit of 0, and a daily limit of -1 means
					// unlimited and becomes int.MaxValue.
					double DailyLimit = mMarketGems[market_index].mCommdityData == null ? 0 : 
										(mMarketGems[market_index].mCommdityData.DailyLimit == -1 ? int.MaxValue : mMarketGems[market_index].mCommdityData.DailyLimit);
					if (mMarketGems[market_index].mCommdityData != null)
					{
						// Buying the whole daily limit stays within the need, so all of it is
						// bought and its full price is added to the cost.
						if (mCurCalGemCount + (DailyLimit * (int)Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (mMarketGems[market_index].mItem.info.nLevel - 1))) <= mNeedGemTotalCount)
						{
							MarketItemAndCount mi = mNeedMarketGemCounts.Find(Item => Item.mMarketItem.mCommdityID == mMarketGems[market_index].mCommdityID);
							mCurBuyShopGemCost += (float)(DailyLimit * mMarketGems[market_index].mCommdityData.Price);
							if (mi == null)
							{
								MarketItemAndCount rItemAndCount = MarketItemAndCount.CreateMarketItemAndCount(mMarketGems[market_index], mMarketGems[market_index].mCommdityData.DailyLimit);
								mNeedMarketGemCounts.Add(rItemAndCount);
							}
							else
							{
								mi.mNeedCount = mMarketGems[market_index].mCommdityData.DailyLimit;
							}
							mCurCalGemCount += (float)(DailyLimit * (int)Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (mMarketGems[market_index].mItem.info.nLevel - 1)));
						}
						else
						{
							// Otherwise it buys the smallest j up to the limit that reaches the
							// need. Example: need 9, current 7, level-2 units of 3. j = 0 gives 7
							// and j = 1 gives 10, so one gem is bought.
							for (int j = 0; j <= DailyLimit; j++)
							{
								int p = (int)Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (mMarketGems[market_index].mItem.info.nLevel - 1)) * j;
								if (mCurCalGemCount + p >= mNeedGemTotalCount)
								{
									mCurBuyShopGemCost += (mMarketGems[market_index].mCommdityData.Price * j);
									MarketItemAndCount mi = mNeedMarketGemCounts.Find(Item => Item.mMarketItem.mCommdityID == mMarketGems[market_index].mCommdityID);
									if (mi == null)
									{
										MarketItemAndCount rItemAndCount = MarketItemAndCount.CreateMarketItemAndCount(mMarketGems[market_index], j);
										mNeedMarketGemCounts.Add(rItemAndCount);
									}
									else
									{
										mi.mNeedCount = j;
									}
									mCurCalGemCount += p;
									break;
								}
							}
							// The last purchase can overshoot, so surplus gems are trimmed from
							// every shop entry in list order.
							CullSurplusGem();
						}
					}
					else
					{
						// Without price data the gem cannot be priced, so its count is forced to
						// zero.
						MarketItemAndCount rCacheItemAndCount = mNeedMarketGemCounts.Find(Item => Item.mMarketItem.mCommdityID == mMarketGems[market_index].mCommdityID);
						if (rCacheItemAndCount == null)
						{
							MarketItemAndCount rItemAndCount = MarketItemAndCount.CreateMarketItemAndCount(mMarketGems[market_index], 0);
							mNeedMarketGemCounts.Add(rItemAndCount);
						}
						else
						{
							rCacheItemAndCount.mNeedCount = 0;
						}

					}
				}
			}
		}
    }

	private void CullSurplusGem()
	{
		// For each shop entry in order, it removes the largest count j whose units can go while
		// the total stays at or above the need. Example: need 9, total 10, a level-1 entry of 3. j
		// = 1 leaves 9 and j = 2 leaves 8, so one gem is removed and its price is refunded.
		if (mCurCalGemCount > mNeedGemTotalCount)
		{
			for (int i = 0; i < mNeedMarketGemCounts.Count; i++)
			{
				int surplus_count = 0;
				for (int j = 0; j <= mNeedMarketGemCounts[i].mNeedCount; j++)
				{
					// Loops from j = 0, which always passes when the total is at or above the
					// need, so the surplus is at least 0.
					if (mCurCalGemCount - j * (int)Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (mMarketGems[i].mItem.info.nLevel - 1)) >= mNeedGemTotalCount)
					{
						surplus_count = j;
					}
					else
					{
						break;
					}
				}
				mNeedMarketGemCounts[i].mNeedCount -= surplus_count;
				mCurCalGemCount -= surplus_count * (int)Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (mMarketGems[i].mItem.info.nLevel - 1)); ;
				if (mMarketGems[i].mCommdityData != null)
					mCurBuyShopGemCost -= surplus_count * mMarketGems[i].mCommdityData.Price;
			}
		}
	}

    public void UpdateSelfGem(GameObject rGO, int index)
    {
        Item rItem;
        GemShowTemplate rGST = rGO.GetComponent<GemShowTemplate>();
        if (rGST != null)
        {
            if (index < mGemInBag.Count)
            {
                rItem = mGemInBag[index];
                rGST.SetItem(rItem, mNeedSelfGemCounts[index], null);
            }
            else
            {
                rItem = mGemInEquip[index - mGemInBag.Count].mGem;
                rGST.SetItem(rItem, null, mGemInEquip[index - mGemInBag.Count].mEquip);
            }
        }
    }

    public void UpdateShopGem(GameObject rGO, int index)
    {
        GemTemplateFromShop rGST = rGO.GetComponent<GemTemplateFromShop>();
        if (rGST != null)
            rGST.SetItem(mMarketGems[index].mItem, mNeedMarketGemCounts[index]);
    }

    private void SetScrollExtension(ScrollViewExtension rScrollExtension, int rItemCount)
    {
        // The old rows are released before itemMax changes, and Init rebuilds rows for the new
        // count.
        rScrollExtension.Release();
        rScrollExtension.itemMax = rItemCount;
        rScrollExtension.Init();
    }

    private List<MarketItem> GetAllGemFromShop(Item rItem)
    {
        List<MarketItem> rItems = new List<MarketItem>();
        int curPlayerLevel = Player.me.GetLevel();
        int playerLevelByPitch = ItemSetting.GetGemLevelByPlayerLevel(curPlayerLevel);

        // Looks for a market listing at each level from 1 up to one below the target, so market
        // gems end up in ascending level order.
        for (int i = 1; i < rItem.info.nLevel; i++)
        {
            ItemIndex mItemIndex = ItemIndex.CreateNew(rItem.index.nGenre, rItem.index.nDetailType, rItem.index.nParticular, i);
            ITrading.TradingMarketItem tradMarketItem = ITrading.TradingMarket.FindItem(mItemIndex.nGenre, mItemIndex.nDetailType, mItemIndex.nParticular, mItemIndex.nLevel);
            if (tradMarketItem != null)
            {
                // Cached commodity data may be missing at this point. It is filled in later by the
                // price reply.
                ITrading.MarketCommodityData mCommdityData = ITrading.UITradingMarketData.Instance.GetCommodityData(tradMarketItem.id);
                mMarketCommondityIDs.Add(tradMarketItem.id);
                MarketItem mMarketItem = new MarketItem();
                mMarketItem.mItem = ItemSetting.CreateItem(mItemIndex);
                mMarketItem.mCommdityData = mCommdityData;
                mMarketItem.mCommdityID = tradMarketItem.id;
                rItems.Add(mMarketItem);
            }
        }
        // One request covers every listing found. The reply arrives through the PriceListResponse
        // handler.
        Mall.ChamberManager.Instance.RequestPriceList(mMarketCommondityIDs);
        return rItems;
    }

    private void RequestMarketPriceList(string callBackString)
    {
        Mall.ChamberManager.Instance.RequestPriceList(mMarketCommondityIDs);
    }

    //获取背包里的宝石信息
    private void GetAllGemsFromRoom(Item rItem, List<Item> rBagItem, ITEM_ROOM rRoomType)
    {
        // Scans every cell of the room grid. Cells with no item are skipped, and only gems of the
        // same genre, detail type and particular at a lower level are kept.
        ItemRoom rRoom = PlayerItem.GetRoom(rRoomType);
        for (int x = 0; x < rRoom.width; x++)
        {
            for (int y = 0; y < rRoom.height; y++)
            {
                uint mItemID = rRoom.GetCell(x, y);
                Item bagItem = ItemManager.instance.GetItemByID(mItemID);
                if (bagItem != null && bagItem.index.nGenre == rItem.index.nGenre && bagItem.index.nDetailType == rItem.index.nDetailType && bagItem.index.nParticular == rItem.index.nParticular && bagItem.index.nLevel < rItem.index.nLevel)
                {
                    rBagItem.Add(bagItem);
                }
            }
        }
    }

    public void GetDeFaultGem(Item rSelectItem)
    {
        // With no selection, it falls back in this order: first upgradable bag gem, then first
        // upgradable socketed gem, then the first entry in GemManager's show list. This path only
        // sets mCurItem and does not refresh the panel.
        if (rSelectItem == null)
        {
            Item rDefaultItem = GetFirstGemInBag();
            if (rDefaultItem == null)
            {
                rDefaultItem = GetFirstEquipGem();
                if(rDefaultItem != null)
                {
                    // The target is one level above the source if the player's gem level cap is
                    // higher, and it is capped at the maximum gem level. Example: source level 3
                    // with cap 5 gives 4, and with cap 3 it stays at 3.
                    int nLevel = ItemSetting.GetGemLevelByPlayerLevel(Player.me.GetLevel()) > rDefaultItem.index.nLevel ? (rDefaultItem.index.nLevel + 1) : rDefaultItem.index.nLevel;
                    ItemIndex defaultGemIndex = ItemIndex.CreateNew(rDefaultItem.index.nGenre, rDefaultItem.index.nDetailType, rDefaultItem.index.nParticular, nLevel >= ConstDefineMgr.Instance.mGemMaxLevel ? ConstDefineMgr.Instance.mGemMaxLevel : nLevel);
                    rDefaultItem = ItemSetting.CreateItem(defaultGemIndex);
                }
                else
                {
                    rDefaultItem = ItemSetting.CreateItem(GemManager.Instance.mGemShowDataList[0].Index);
                }
            }
            else
            {
                int nLevel = ItemSetting.GetGemLevelByPlayerLevel(Player.me.GetLevel()) > rDefaultItem.index.nLevel ? (rDefaultItem.index.nLevel + 1) : rDefaultItem.index.nLevel;
                ItemIndex defaultGemIndex = ItemIndex.CreateNew(rDefaultItem.index.nGenre, rDefaultItem.index.nDetailType, rDefaultItem.index.nParticular, nLevel >= ConstDefineMgr.Instance.mGemMaxLevel ? ConstDefineMgr.Instance.mGemMaxLevel : nLevel);
                rDefaultItem = ItemSetting.CreateItem(defaultGemIndex);
            }
            mCurItem = rDefaultItem;
        }
        else
        {
            // A chosen gem gets the same level rule and then an immediate refresh through Init.
            int nLevel = ItemSetting.GetGemLevelByPlayerLevel(Player.me.GetLevel()) > rSelectItem.index.nLevel ? (rSelectItem.index.nLevel + 1) : rSelectItem.index.nLevel;
            ItemIndex defaultGemIndex = ItemIndex.CreateNew(rSelectItem.index.nGenre, rSelectItem.index.nDetailType, rSelectItem.index.nParticular, nLevel >= ConstDefineMgr.Instance.mGemMaxLevel ? ConstDefineMgr.Instance.mGemMaxLevel : nLevel);
            mCurItem = ItemSetting.CreateItem(defaultGemIndex);
            Init();
        }
    }
    private Item GetFirstGemInBag()
    {
        ItemRoom rRoom = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
        for (int x = 0; x < rRoom.width; x++)
        {
            for (int y = 0; y < rRoom.height; y++)
            {
                uint mItemID = rRoom.GetCell(x, y);
                Item item = ItemManager.instance.GetItemByID(mItemID);
                if (item != null)
                {
                    ItemIndex itemindex = ItemIndex.CreateNew(item.index.nGenre, item.index.nDetailType, item.index.nParticular, item.index.nLevel + 1);
                    // The gem genre is checked for bag items only. The player's level must reach the
                    // unlock level for the next gem level.
                    if (item.info.nLevel < ConstDefineMgr.Instance.mGemMaxLevel && item.index.nGenre == (int)ITEM_GENRE.item_Gem && Player.me.GetLevel() >= ItemSetting.GetGemUpgradeLvlLimit(itemindex))
                    {
                        return item;
                    }
                }
            }
        }
        return null;
    }
    private Item GetFirstEquipGem()
    {
        ItemRoom rRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        for (int x = 0; x < rRoom.width; x++)
        {
            for (int y = 0; y < rRoom.height; y++)
            {
                uint mItemID = rRoom.GetCell(x, y);
                Item equip = ItemManager.instance.GetItemByID(mItemID);
                if (equip != null)
                {
                    for (int i = 0; i < equip.gemData.Length; i++)
                    {

                        if (equip.gemData[i] != null && equip.gemData[i].mGem != null && equip.gemData[i].mGem.info.nLevel < ConstDefineMgr.Instance.mGemMaxLevel)
                        {
                            Item gem = equip.gemData[i].mGem;
                            ItemIndex itemindex = ItemIndex.CreateNew(gem.index.nGenre, gem.index.nDetailType, gem.index.nParticular, gem.index.nLevel + 1);
                            if (Player.me.GetLevel() >= ItemSetting.GetGemUpgradeLvlLimit(itemindex))
                            {
                                return gem;
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    private void GetAllGemFromEquip(Item rItem, List<GemAndEquipment> rBagItem, ITEM_ROOM rRoomType)
    {
        ItemRoom rRoom = PlayerItem.GetRoom(rRoomType);
        for (int x = 0; x < rRoom.width; x++)
        {
            for (int y = 0; y < rRoom.height; y++)
            {
                uint mItemID = rRoom.GetCell(x, y);
                Item equip = ItemManager.instance.GetItemByID(mItemID);
                if (equip != null)
                {
                    for (int i = 0; i < equip.gemData.Length; i++)
                    {
                        if (equip.gemData[i] != null && equip.gemData[i].mGem != null && equip.gemData[i].mGem.index.nGenre == rItem.index.nGenre && equip.gemData[i].mGem.index.nDetailType == rItem.index.nDetailType && equip.gemData[i].mGem.index.nParticular == rItem.index.nParticular && equip.gemData[i].mGem.index.nLevel < rItem.index.nLevel)
                        {
                            GemAndEquipment mGemAndEquipment = new GemAndEquipment();
                            mGemAndEquipment.mGem = equip.gemData[i].mGem;
                            mGemAndEquipment.mEquip = equip;
                            rBagItem.Add(mGemAndEquipment);
                        }
                    }
                }
            }
        }
    }

    private void SetSpriteFillAmount()
    {
        // The ratio only refreshes mCurGemFillPercent while it is below 1. So once a full ratio
        // has been drawn, later calls that stay at or above 1 leave the sprites untouched.
        if ((mCurCalGemCount / mNeedGemTotalCount) < 1.0f)
        {
            mCurGemFillPercent = (mCurCalGemCount / mNeedGemTotalCount);
        }
        if (mCurGemFillPercent < 1.0f)
        {
            mCurGemFillPercent = (mCurCalGemCount / mNeedGemTotalCount);
            GreenSprite.fillAmount = (mCurCalGemCount / mNeedGemTotalCount);
            // Blue covers only the units bought from the shop: the total minus the bag share, over
            // the need.
            BlueSprite.fillAmount = ((mCurCalGemCount - mGemCountInBag) / mNeedGemTotalCount);
        }
    }

    public void UpdateSpriteFillAmount(bool AddOrDecrease, bool BagOrShop, object rItem)
    {
        float tCount = ChangeGemCount(BagOrShop, rItem, AddOrDecrease);
        SetGemCount(AddOrDecrease, BagOrShop, tCount);
        BuyGemCost.text = mCurBuyShopGemCost.ToString();
        SetSpriteFillAmount();
        SetGemTotalCountShow();
    }

    /// <summary>
    /// bagOrShop set to false means a shop gem. Shop entries are matched by gem level, bag entries
    /// by their stack, and the caller's object replaces the cached one. The return value is the
    /// number of level-1 units one gem of that level is worth.
    /// </summary>
    private float ChangeGemCount(bool bagOrShop, object rItem, bool addOrDecrease)
    {
        float rGemSynthesisLevelGemCount = 0;
        if (!bagOrShop)
        {
            MarketItemAndCount rMarketItem = rItem as MarketItemAndCount;
            // Shop entries are matched by gem level and not by commodity id. Adding or removing a
            // gem shifts the cost by one unit price.
            int mGemItemIndexInList = mNeedMarketGemCounts.FindIndex(gem => gem.mMarketItem.mItem.info.nLevel == rMarketItem.mMarketItem.mItem.info.nLevel);
            if (mGemItemIndexInList == -1)
            {
                mNeedMarketGemCounts.Add(rMarketItem);
            }
            else
            {
                mNeedMarketGemCounts[mGemItemIndexInList] = rMarketItem;
            }
            if (addOrDecrease)
            {
                mCurBuyShopGemCost += rMarketItem.mMarketItem.mCommdityData.Price;
            }
            else
            {
                mCurBuyShopGemCost -= rMarketItem.mMarketItem.mCommdityData.Price;
            }
            // Example: if NextGemNeedGemCount were 3, one level-2 shop gem would be worth 3 units.
            rGemSynthesisLevelGemCount = Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (rMarketItem.mMarketItem.mItem.info.nLevel - 1));
        }
        else
        {
            ItemAndCount rSelfItem = rItem as ItemAndCount;
            // Bag entries are matched by the Item reference, so a stack not allocated in Init is
            // appended as a new entry.
            int mGemItemIndexInList = mNeedSelfGemCounts.FindIndex(gem => gem.mItem == rSelfItem.mItem);
            if (mGemItemIndexInList == -1)
            {
                mNeedSelfGemCounts.Add(rSelfItem);
            }
            else
            {
                mNeedSelfGemCounts[mGemItemIndexInList] = rSelfItem;
            }
            rGemSynthesisLevelGemCount = Mathf.Pow(UIGemSynthesis.NextGemNeedGemCount, (rSelfItem.mItem.info.nLevel - 1));
        }
        return rGemSynthesisLevelGemCount;
    }

    private void SetGemCount(bool addOrDecrease, bool bagOrShop, float count)
    {
        // A bag change moves both the bag share and the total, while a shop change moves only the
        // total. This keeps the blue fill equal to the shop share.
        if (bagOrShop)
        {
            if (addOrDecrease)
            {
                mGemCountInBag += count;
                mCurCalGemCount += count;
            }
            else
            {
                mGemCountInBag -= count;
                mCurCalGemCount -= count;
            }
        }
        else
        {
            if (addOrDecrease)
            {
                mCurCalGemCount += count;
            }
            else
            {
                mCurCalGemCount -= count;
            }
        }
    }

    private void SetGemCountAndCost()
    {
        // Redraws the cost label, fill and count from the current fields without changing them.
        BuyGemCost.text = mCurBuyShopGemCost.ToString();
        SetSpriteFillAmount();
        SetGemTotalCountShow();
    }

    //UI事件
    public void ChooseGemClick()
    {
        GemSynthesis.ShowChooseTip(mCurItem);
    }

    private void OnUpgrateButtonClick()
    {
        if (gameObject.activeSelf)
        {
            if (UIMyBag.BagIsFilled())
            {
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("MSG_SHOP_NO_ROOM"));
            }
            else if (mNeedGemTotalCount > mCurCalGemCount)
            {
                UIScreenTips.Instance.AddScreenMsg(string.Format(StringsMgr.GetString("SynthesisConditionNotENoughRemind"), GemManager.Instance.GetGemNameByGDP(mCurItem.index)));
            }
            else
            {
                int mMyECNum = Player.me.GetMyECNum((eCurrencyType)mCurrencyType);
               
                // Example: a cost of 250 with 100 on hand opens the direct exchange for the 150
                // missing.
                if (mMyECNum < mCurBuyShopGemCost)
                {
					UIManager.Instance.ShowDirectExchange((eCurrencyType)mCurrencyType, (int)(mCurBuyShopGemCost - mMyECNum));
                }
                else
                {
					string strContent = string.Format(StringsMgr.GetString("AgreeUpgradeGem"), ItemManager.GetColorStr(mCurItem.info.szName, mCurItem.info.mPropQuality), UIHelper.GetMoneyLableSprite(eRewardType.REWARD_Type_Yinbi), (int)mCurBuyShopGemCost);
                    // The box's answer comes back through the "AgreeUpgradeGem" listener added in
                    // RigisterEvent.
                    UIManager.Instance.ShowMessageBox(strContent, "AgreeUpgradeGem", eBtnType.Both, "確定", "取消", "提 示");
                }
            }
        }
    }

	private void AgreeUpgradeGem(bool rIsOk)
	{
		if (rIsOk)
		{
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4051);
            // Sends the target's particular and level with the bag and shop entries to the server.
            // The filters drop zero-count entries.
            ProtocolFuns.GemCompose(mCurItem.index.nParticular, mCurItem.index.nLevel, FilterBagItem(), FilterMarketItem());
        }
    }

    private List<MarketItemAndCount> FilterMarketItem()
    {
        List<MarketItemAndCount> rFilterMarketItem = new List<MarketItemAndCount>();
        for (int i = 0; i < mNeedMarketGemCounts.Count; i++)
        {
            if (mNeedMarketGemCounts[i].mNeedCount > 0)
            {
                rFilterMarketItem.Add(mNeedMarketGemCounts[i]);
            }
        }
        return rFilterMarketItem;
    }

    private List<ItemAndCount> FilterBagItem()
    {
        List<ItemAndCount> rFilterBagItem = new List<ItemAndCount>();
        for (int i = 0; i < mNeedSelfGemCounts.Count; i++)
        {
            if (mNeedSelfGemCounts[i].mNeedCount > 0)
            {
                rFilterBagItem.Add(mNeedSelfGemCounts[i]);
            }
        }
        return rFilterBagItem;
    }
	
}
