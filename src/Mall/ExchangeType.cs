/*
 * Plain data holders for the exchange and market screens. A CommodityItem wraps either a pet or a
 * prop item, chosen by eCommodityType. Its seller, price, favorite and time fields are copied from
 * a server commodity record, or it is built locally from the player's own pets and items.
 * ExchangeCommodityData looks up its display name and quality from the pet or item settings tables
 * on first read and caches them. The stall, sell and query classes bundle CommodityItem lists with
 * paging, sorting, fee and price data for the views to read.
 */
using System.Collections.Generic;

namespace Mall
{
    /// <summary>
    /// Groups entries under one custom id and description.
    /// </summary>
    public class ExchangeCommodityCategory
    {
        public int mCustomId;
        public string mCustomDes;
        public List<ExchangeCommodityData> mSubItems;
    }

    public class ExchangeCommodityData
    {
        public eCommodityType mType;
        public int mPetId;
        public ItemIndex mItemIndex;
        /// <summary>
        /// Looks the name up once, from the pet table when the type is PetItem and from the item
        /// table by mItemIndex otherwise, and caches it in mName. A failed lookup returns an empty
        /// string. Because IsNullOrEmpty treats that as unset, every later read tries the lookup
        /// again.
        /// </summary>
        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(mName))
                {
                    if (mType == eCommodityType.PetItem)
                    {
                        PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById((uint)mPetId);
                        if (petData != null)
                        {
                            mName = petData.petName;
                        }
                    }
                    else
                    {
                        ItemSetting.BASICPROP_BASEDATA pData = ItemSetting.Get<ItemSetting.BASICPROP_BASEDATA>(mItemIndex);
                        if (null != pData)
                        {
                            mName = pData.szName;
                        }
                    }
                }

                if (mName == null)
                {
                    mName = string.Empty;
                }

                return mName;
            }
        }
        private string mName;
        /// <summary>
        /// Wraps Name in the color prefix for its quality and the NGUI "[-]" tag that ends the
        /// color.
        /// </summary>
        public string ColorName
        {
            get
            {
                return string.Format("{0}{1}[-]",ItemManager.GetColorStr(PQuality),Name);
            }
        }

        /// <summary>
        /// Uses the same lazy lookup as Name, with PropQuality.Null marking "not yet resolved".
        /// Unlike Name, a failed lookup falls back to Normal, and that value is cached. So a
        /// missing table row is never retried and always shows as Normal.
        /// </summary>
        public PropQuality PQuality
        {
            get
            {
                if (mQlt == PropQuality.Null)
                {
                    if (mType == eCommodityType.PetItem)
                    {
                        PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById((uint)mPetId);
                        if (petData != null)
                        {
                            mQlt = petData.qlt;
                        }
                    }
                    else
                    {
                        ItemSetting.BASICPROP_BASEDATA pData = ItemSetting.Get<ItemSetting.BASICPROP_BASEDATA>(mItemIndex);
                        if (null != pData)
                        {
                            mQlt =  pData.mPropQuality;
                        }
                    }
                }

                if (mQlt == PropQuality.Null)
                {
                    mQlt = PropQuality.Normal;
                }

                return mQlt;
            }
        }

        /// <summary>
        /// Null is the unresolved marker that PQuality tests for.
        /// </summary>
        private PropQuality mQlt = PropQuality.Null;
    }

    public class CommodityItem
    {
        public int CommodityId { get; private set; }
        public eCurrencyType eCurrencyType { get; private set; }
        public int Currency { get; private set; }
        public int FavoriteCount { get; private set; }
        public bool IsFavorite { get; private set; }
        public eCommodityStatus CommodityStatus { get; private set; }
        public float LeftTime { get; private set; }
        public bool IsValuable { get; private set; }
        public string Seller { get; private set; }
        public int SellerLevel { get; private set; }
        public int SellerFaction { get; private set; }
        public int SellerAbLvl { get; private set; }

        public eCommodityType CommodityType { get; private set; }
        public Item PropItem { get; private set; }
        public PetItem PetItem { get; private set; }

        /// <summary>
        /// Makes no change when the item is already in the requested state. For example, count 3
        /// and not a favorite: add gives 4 and true, and a second add stays at 4. Removing never
        /// takes the count below zero.
        /// </summary>
        public void ChangeSelfFavorite(bool add)
        {
            if (add)
            {
                if (!IsFavorite)
                {
                    IsFavorite = true;
                    ++FavoriteCount;
                }
            }
            else
            {
                if (IsFavorite)
                {
                    IsFavorite = false;
                    if (FavoriteCount > 0)
                    {
                        --FavoriteCount;
                    }
                }
            }
        }

        public string ColorName
        {
            get
            {
                // Reads the live PetItem or PropItem, not the settings tables, so the object that
                // matches CommodityType must be set.
                if (CommodityType == eCommodityType.PetItem)
                {
                    return string.Format("{0}{1}[-]", ItemManager.GetColorStr(PetItem.petData.qlt), PetItem.petName);
                }
                else
                {
                    return string.Format("{0}{1}[-]", ItemManager.GetColorStr(PropItem.info.mPropQuality),
                        PropItem.info.szName);
                }
            }
        }

        /// <summary>
        /// A pet always counts as one. A prop reports its stack count.
        /// </summary>
        public int Count
        {
            get
            {
                if (CommodityType == eCommodityType.PetItem)
                {
                    return 1;
                }
                else
                {
                    return PropItem.count;
                }
            }
        }

        /// <summary>
        /// Builds an entry from a server record. The integer flags become booleans when greater
        /// than zero.
        /// </summary>
        public static CommodityItem CreateCommodityItem(ExchangeClient.Commodity commodity)
        {
            CommodityItem item = new CommodityItem();
            item.CommodityId = commodity.Id;
            item.eCurrencyType = (eCurrencyType)commodity.CurrencyType;
            item.Currency = commodity.Currency;
            item.FavoriteCount = commodity.FavoriteCount;
            item.CommodityStatus = (eCommodityStatus)commodity.Status;
            item.IsFavorite = (commodity.IsMyFavorite > 0);
            // Stores an absolute deadline on the realtimeSinceStartup clock. For example, TimeLeft
            // 60 received at 100 s gives LeftTime 160, and the time remaining at any moment is
            // LeftTime minus the current realtime.
            item.LeftTime = commodity.TimeLeft + UnityEngine.Time.realtimeSinceStartup;
            item.IsValuable = (commodity.Valuable > 0);
            item.Seller = commodity.SellerName;
            item.SellerLevel = commodity.Level;
            item.SellerFaction = commodity.Faction;
            item.SellerAbLvl = commodity.AbilityTitle;

            // If the manager classifies the record as neither pet nor item, CommodityType keeps
            // its default value and both PetItem and PropItem stay null.
            if (ExchangeManager.Instance.IsPet(commodity))
            {
                item.CommodityType = eCommodityType.PetItem;
                item.PetItem = global::PetItem.CreatItem(ExchangeManager.Instance.GetPet(commodity));
            }
            else if (ExchangeManager.Instance.IsItem(commodity))
            {
                item.CommodityType = eCommodityType.PropItem;
                item.PropItem = Item.CreateItem(ExchangeManager.Instance.GetItem(commodity));
            }

            return item;
        }

        /// <summary>
        /// Local wrapper for one of the player's own pets, with no id, price or seller set.
        /// </summary>
        public static CommodityItem CreateCommodityItem(PetItem petItem)
        {
            return new CommodityItem()
            {
                CommodityType = eCommodityType.PetItem,
                PetItem = petItem,
            };
        }

        public static CommodityItem CreateCommodityItem(Item propItem)
        {
            return new CommodityItem()
            {
                CommodityType = eCommodityType.PropItem,
                PropItem = propItem,
            };
        }

        /// <summary>
        /// Resolves an id against the player's own data. Pets are matched by nId among the player's
        /// pets, and props are fetched from ItemManager by id.
        /// </summary>
        public static CommodityItem CreateCommodityItem(uint id, eCommodityType type, int price,eCurrencyType moneyType)
        {
            CommodityItem item = new CommodityItem();
            item.CommodityId = (int)id;
            item.CommodityType = type;
            item.Currency = price;
            item.eCurrencyType = moneyType;

            if (item.CommodityType == eCommodityType.PetItem)
            {
                // Scans linearly and stops at the first pet whose nId matches. The using block
                // disposes the enumerator when the scan ends.
                using (Dictionary<int, PetItem>.Enumerator petIter = Player.me.mPets.GetDicAllPetData().GetEnumerator())
                {
                    while (petIter.MoveNext())
                    {
                        if (petIter.Current.Value.nId == item.CommodityId)
                        {
                            item.PetItem = petIter.Current.Value;
                            break;
                        }
                    }
                    // When no pet matches, the error is logged and the entry is still returned,
                    // with PetItem left null.
                    if (item.PetItem == null)
                    {
                        UnityEngine.Debug.LogErrorFormat("exchange not find pet id {0}",id);
                    }
                }
            }
            else
            {
                item.PropItem = ItemManager.instance.GetItemByID(id);
            }

            return item;
        }
    }

    /// <summary>
    /// Stall usage counts, the player's listed commodities, and the currency and amount shown for
    /// opening a box.
    /// </summary>
    public class ExchangeStallData
    {
        public int mCurStallCount;
        public int mTotalStallCount;
        public List<CommodityItem> mCommodites;

        public eCurrencyType mOpenBoxMoneyType;
        public int mOpenBoxMoney;
    }

    /// <summary>
    /// Input for listing a commodity: the allowed unit price range, the tax, the listing fee with
    /// its currency, and the valid time.
    /// </summary>
    public class ExchangeSellData
    {
        public CommodityItem mCommodity;
        public ItemSetting.BPT_RANGE mUnitPriceRange;
        public float mTax;
        public int mFee;
        public eCurrencyType mFeeMoneyType;
        public int mValidTime;

        //  其他玩家寄售的商品
        public List<CommodityItem> mOtherSellCommodities;
    }

    /// <summary>
    /// Holds one query result. The main type, sub id, status and commodity type are the fields the
    /// list view compares against its own request before it shows the result.
    /// </summary>
    public class ExchangeQueryCommoditiesData
    {
        public eExchangeBuyType mMainType;
        public int mSubId;
        public ExchangeManager.SortOption mSort;
        public eCommodityStatus mCommodityStatus;
        public int mCurPage;
        public int mCurMaxPage;
        public ulong mCommodityType;

        public List<CommodityItem> mCommodities;

        public ExchangeClient.QueryCommodityOptionsItem mQueryItemData;
        public ExchangeClient.QueryCommodityOptionsPet mQueryPetData;
    }

    public class CommodityBaseDefineInfo
    {
        public int PetSkillNum;
        public int GrowLimit;
        public float AptitudePercent;
        public int ItemSkillNum;
    }
}
