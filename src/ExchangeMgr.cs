using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Mall;

/// <summary>
/// The client side of the exchange (the players' market): its tables (the buy tabs and
/// categories, the commodities that can be traded, the limits that make a commodity valuable),
/// the requests the windows send through Mall.ExchangeManager and the data of the answers, which
/// it keeps for the windows and announces with Messenger ("Key_Exchange...").
/// A commodity kind goes to the server as one number (ToServerCommodityType): a pet's template id,
/// or an item's index as genre &lt;&lt; 48 | detail &lt;&lt; 32 | particular &lt;&lt; 16 | level.
/// </summary>
public class ExchangeMgr : Singleton<ExchangeMgr>
{
    const int MAX_SEARCH_HISTORY = 10;
    /// <summary>
    /// A query that is not immediate is not sent again while the same one is younger than this.
    /// </summary>
    const float SAME_QUERY_INTERVAL = 1f;

    class CategoryRow
    {
        public eExchangeBuyType mType;
        public int mId;
        public int mParentId;
        public string mDes;
    }

    List<CategoryRow> mCategoryRows = new List<CategoryRow>();
    Dictionary<int, ExchangeCommodityCategory> mCategories = new Dictionary<int, ExchangeCommodityCategory>();
    Dictionary<ulong, ExchangeCommodityData> mCommodities = new Dictionary<ulong, ExchangeCommodityData>();
    Dictionary<ExchangeCommodityData, int> mCategoryOfCommodity = new Dictionary<ExchangeCommodityData, int>();
    CommodityBaseDefineInfo mBaseInfo = new CommodityBaseDefineInfo();
    Dictionary<int, int> mSSConditionValues = new Dictionary<int, int>();
    string mLastQuery;
    float mLastQueryTime;

    public List<ExchangeCommodityData> AllExchangeCommodityData { get; private set; }
    public List<ExchangeCommodityData> HistorySearchList { get; private set; }
    public ExchangeStallData CurStallData { get; private set; }
    public ExchangeSellData CurSellData { get; private set; }
    public ExchangeQueryCommoditiesData CurQueryCommoditiesData { get; private set; }
    public CommodityItem CurLowestPriceCommodityItem { get; private set; }
    public string CurSelfTransactions { get; private set; }

    public ExchangeMgr()
    {
        AllExchangeCommodityData = new List<ExchangeCommodityData>();
        HistorySearchList = new List<ExchangeCommodityData>();
        CurQueryCommoditiesData = new ExchangeQueryCommoditiesData() { mCommodities = new List<CommodityItem>() };
        CurSelfTransactions = string.Empty;
    }

    #region Tables

    /// <summary>
    /// exchangecategorydes: Type (an eExchangeBuyType), Id, ParentId, Des. A row with ParentId 0 is
    /// a tab of the buy page (a fixed tab for Type below Custom, else the category Id); a Custom
    /// row with a ParentId is a sub category of that category.
    /// </summary>
    public void LoadCategoryDes(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        int height = file.GetHeight();
        // Data rows start at row 3 and the height is inclusive, as in the other tables.
        for (int i = 3; i <= height; i++)
        {
            CategoryRow row = new CategoryRow()
            {
                mType = (eExchangeBuyType)file.GetInteger(i, "Type", 0),
                mId = file.GetInteger(i, "Id", 0),
                mParentId = file.GetInteger(i, "ParentId", 0),
                mDes = file.GetString(i, "Des", string.Empty),
            };
            mCategoryRows.Add(row);
            if (row.mType == eExchangeBuyType.Custom)
            {
                GetOrAddCategory(row.mId).mCustomDes = row.mDes;
            }
        }
    }

    /// <summary>
    /// exchangecommodities: Category (the category id it is listed under), Type (an
    /// eCommodityType), PetId for a pet, Genre, Detail, Particular and Level for an item.
    /// </summary>
    public void LoadCommodityData(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        int height = file.GetHeight();
        for (int i = 3; i <= height; i++)
        {
            ExchangeCommodityData commodity = new ExchangeCommodityData();
            commodity.mType = (eCommodityType)file.GetInteger(i, "Type", 0);
            commodity.mPetId = file.GetInteger(i, "PetId", 0);
            commodity.mItemIndex = ItemIndex.CreateNew(file.GetInteger(i, "Genre", 0), file.GetInteger(i, "Detail", 0),
                file.GetInteger(i, "Particular", 0), file.GetInteger(i, "Level", 0));
            AllExchangeCommodityData.Add(commodity);
            mCommodities[ToServerCommodityType(commodity)] = commodity;
            int category = file.GetInteger(i, "Category", 0);
            if (category > 0)
            {
                mCategoryOfCommodity[commodity] = category;
                GetOrAddCategory(category).mSubItems.Add(commodity);
            }
        }
    }

    /// <summary>
    /// exchangebasedefine: one row, the limits from which a commodity is valuable.
    /// </summary>
    public void LoadCommodityBaseInfo(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        if (file.GetHeight() < 3)
            return;
        mBaseInfo.PetSkillNum = file.GetInteger(3, "PetSkillNum", 0);
        mBaseInfo.GrowLimit = file.GetInteger(3, "GrowLimit", 0);
        mBaseInfo.AptitudePercent = file.GetFloat(3, "AptitudePercent", 0);
        mBaseInfo.ItemSkillNum = file.GetInteger(3, "ItemSkillNum", 0);
    }

    ExchangeCommodityCategory GetOrAddCategory(int id)
    {
        ExchangeCommodityCategory category;
        if (!mCategories.TryGetValue(id, out category))
        {
            category = new ExchangeCommodityCategory() { mCustomId = id, mCustomDes = string.Empty, mSubItems = new List<ExchangeCommodityData>() };
            mCategories[id] = category;
        }
        return category;
    }

    #endregion

    #region Tabs and commodities

    /// <summary>
    /// The tabs of the buy page in table order: a fixed tab as its eExchangeBuyType, a category as
    /// its id.
    /// </summary>
    public List<int> GetBuyCustomMainTypeList()
    {
        List<int> list = new List<int>();
        for (int i = 0; i < mCategoryRows.Count; i++)
        {
            CategoryRow row = mCategoryRows[i];
            if (row.mParentId == 0)
                list.Add(row.mType == eExchangeBuyType.Custom ? row.mId : (int)row.mType);
        }
        return list;
    }

    /// <summary>
    /// The sub categories of a category (none: an empty list).
    /// </summary>
    public List<int> GetBuyCustomSubTypeList(int id)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < mCategoryRows.Count; i++)
        {
            CategoryRow row = mCategoryRows[i];
            if (row.mType == eExchangeBuyType.Custom && row.mParentId == id && id > 0)
                list.Add(row.mId);
        }
        return list;
    }

    public string GetBuyTypeStr(eExchangeBuyType buyType, int id)
    {
        for (int i = 0; i < mCategoryRows.Count; i++)
        {
            CategoryRow row = mCategoryRows[i];
            if (row.mType == buyType && (row.mId == id || (buyType != eExchangeBuyType.Custom && id == 0 && row.mParentId == 0)))
                return row.mDes;
        }
        return string.Empty;
    }

    /// <summary>
    /// The sub category the server is asked for: the category or sub tab id (a fixed tab has none).
    /// </summary>
    public int GetBuySubTypeId(eExchangeBuyType buyType, int id)
    {
        switch (buyType)
        {
            case eExchangeBuyType.Custom:
            case eExchangeBuyType.Equipment:
                return id;
            default:
                return 0;
        }
    }

    /// <summary>
    /// The tab a commodity is bought under: its category, else the pet or equipment tab.
    /// </summary>
    public void GetCategoryInfo(ExchangeCommodityData data, out eExchangeBuyType buyType, out int id)
    {
        int category;
        if (data != null && mCategoryOfCommodity.TryGetValue(data, out category))
        {
            buyType = eExchangeBuyType.Custom;
            id = category;
        }
        else if (data != null && data.mType == eCommodityType.PetItem)
        {
            buyType = eExchangeBuyType.Pet;
            id = 0;
        }
        else
        {
            buyType = eExchangeBuyType.Equipment;
            id = (int)eSpecialSearchType.NormalEquip;
        }
    }

    static ulong ToServerCommodityType(ItemIndex index)
    {
        return ((ulong)(ushort)index.nGenre << 48) | ((ulong)(ushort)index.nDetailType << 32)
            | ((ulong)(ushort)index.nParticular << 16) | (ushort)index.nLevel;
    }

    public ulong ToServerCommodityType(ExchangeCommodityData data)
    {
        return data.mType == eCommodityType.PetItem ? (ulong)data.mPetId : ToServerCommodityType(data.mItemIndex);
    }

    public ulong ToServerCommodityType(CommodityItem item)
    {
        if (item.CommodityType == eCommodityType.PetItem)
            return item.PetItem != null ? item.PetItem.petID : 0;
        return item.PropItem != null ? ToServerCommodityType(item.PropItem.index) : 0;
    }

    public ExchangeCommodityData GetCommodityData(ulong serverCommodityType)
    {
        ExchangeCommodityData data;
        mCommodities.TryGetValue(serverCommodityType, out data);
        return data;
    }

    public ExchangeCommodityData GetCommodityData(ItemIndex index)
    {
        return GetCommodityData(ToServerCommodityType(index));
    }

    /// <summary>
    /// The last searched commodities, the newest last; one search is kept once.
    /// </summary>
    public void AddSearchHistory(ExchangeCommodityData data)
    {
        if (data == null)
            return;
        HistorySearchList.Remove(data);
        HistorySearchList.Add(data);
        if (HistorySearchList.Count > MAX_SEARCH_HISTORY)
            HistorySearchList.RemoveAt(0);
        Messenger.Broadcast("Key_ExchangeUpdateSearchHistoryList", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// An item of the bag that can be put on sale: a traded kind, not bound.
    /// </summary>
    public bool CanSel(Item item)
    {
        return item != null && !item.bind && GetCommodityData(item.index) != null;
    }

    public bool CanSelForDisplay(Item item)
    {
        return CanSel(item);
    }

    public bool CanSelForDisplay(PetItem pet)
    {
        return pet != null && !pet.summoned && GetCommodityData(pet.petID) != null;
    }

    public bool IsValuableCommodity(CommodityItem item)
    {
        if (item == null)
            return false;
        if (item.IsValuable)
            return true;
        return item.CommodityType == eCommodityType.PetItem ? IsValuableCommodity(item.PetItem) : IsValuableCommodity(item.PropItem);
    }

    /// <summary>
    /// A pet with at least the set number of extra skills or the set growth is valuable.
    /// </summary>
    public bool IsValuableCommodity(PetItem pet)
    {
        if (pet == null)
            return false;
        return (mBaseInfo.PetSkillNum > 0 && pet.extraSkillNum >= mBaseInfo.PetSkillNum)
            || (mBaseInfo.GrowLimit > 0 && pet.growLimit >= mBaseInfo.GrowLimit);
    }

    /// <summary>
    /// An equipment with at least the set number of extra skills is valuable.
    /// </summary>
    public bool IsValuableCommodity(Item item)
    {
        if (item == null || item.tabExtraSkill == null || mBaseInfo.ItemSkillNum <= 0)
            return false;
        int skills = 0;
        for (int i = 0; i < item.tabExtraSkill.Length; i++)
        {
            if (item.tabExtraSkill[i].nSkillID > 0)
                skills++;
        }
        return skills >= mBaseInfo.ItemSkillNum;
    }

    public void SetPetItemIconAndBg(UIPropItem prop, PetItem pet)
    {
        if (prop == null || pet == null || pet.petData == null)
            return;
        UIPropItem.setIconBg(prop.mQltBg, pet.petData.qlt, true, prop);
        UIPropItem.setIcon(prop.mIcon, pet.petData.iconName);
    }

    /// <summary>
    /// The mark of a commodity that is not on sale (in publicity, under review or expired).
    /// </summary>
    public void SetCommodityStatusSpr(UISprite sprite, eCommodityStatus status)
    {
        if (sprite == null)
            return;
        sprite.gameObject.SetActive(status != eCommodityStatus.Valid);
        sprite.spriteName = string.Format("exchange_status_{0}", (int)status);
    }

    #endregion

    #region Special search

    public void SaveSSConditionValue(int condition, int value)
    {
        mSSConditionValues[condition] = value;
    }

    /// <summary>
    /// The value chosen for a condition, -1 for none yet.
    /// </summary>
    public int GetSSConditionValue(int condition)
    {
        int value;
        return mSSConditionValues.TryGetValue(condition, out value) ? value : -1;
    }

    /// <summary>
    /// The value a condition is searched with: the chosen one, or the condition's default (the
    /// player's level, the first part, the search's lowest quality, no pet).
    /// </summary>
    public int GetDefaultConditionValue(eSpecialSearchType type, eSpecialSearchConditionType condition)
    {
        int value = GetSSConditionValue((int)condition);
        switch (condition)
        {
            case eSpecialSearchConditionType.Lvl:
                return value == -1 ? Player.me.GetLevel() : value;
            case eSpecialSearchConditionType.Part:
                return value == -1 ? 1 : value;
            case eSpecialSearchConditionType.Quality:
                if (value != -1)
                    return value;
                return (int)(type == eSpecialSearchType.SpecialEquip ? PropQuality.Gold1 : PropQuality.Orange);
            case eSpecialSearchConditionType.PetName:
                return value == -1 ? 0 : value;
            case eSpecialSearchConditionType.PetLvl:
                return value == -1 ? Player.me.GetLevel() : value;
            default:
                return value;
        }
    }

    #endregion

    #region Requests

    /// <summary>
    /// Whether a query is sent: always when immediate, else not while the same one is pending.
    /// </summary>
    bool CanSendQuery(string key, bool imme)
    {
        if (!imme && key == mLastQuery && Time.realtimeSinceStartup - mLastQueryTime < SAME_QUERY_INTERVAL)
            return false;
        mLastQuery = key;
        mLastQueryTime = Time.realtimeSinceStartup;
        return true;
    }

    void SetQuery(eExchangeBuyType type, int subId, eCommodityStatus status, int sort, int page, ulong commodityType)
    {
        CurQueryCommoditiesData = new ExchangeQueryCommoditiesData()
        {
            mMainType = type,
            mSubId = subId,
            mSort = (ExchangeManager.SortOption)sort,
            mCommodityStatus = status,
            mCurPage = page,
            mCurMaxPage = page,
            mCommodityType = commodityType,
            mCommodities = new List<CommodityItem>(),
        };
    }

    public void C2SQueryItemCommodities(eExchangeBuyType type, int id, eCommodityStatus status, int sort, int page, ulong commodityType, bool imme)
    {
        int subId = GetBuySubTypeId(type, id);
        if (!CanSendQuery(string.Format("item_{0}_{1}_{2}_{3}_{4}_{5}", type, subId, status, sort, page, commodityType), imme))
            return;
        SetQuery(type, subId, status, sort, page, commodityType);
        int detailType = -1, quality = -1, attrNum = -1, level = -1, enhanceLevel = -1;
        if (type == eExchangeBuyType.Equipment)
        {
            // The equipment tabs search with the special search's conditions.
            eSpecialSearchType search = (eSpecialSearchType)id;
            detailType = GetDefaultConditionValue(search, eSpecialSearchConditionType.Part);
            quality = GetDefaultConditionValue(search, eSpecialSearchConditionType.Quality);
            attrNum = GetDefaultConditionValue(search, eSpecialSearchConditionType.AttNum);
            level = GetDefaultConditionValue(search, eSpecialSearchConditionType.Lvl);
            enhanceLevel = search == eSpecialSearchType.SpecialEquip ? GetDefaultConditionValue(search, eSpecialSearchConditionType.StarLvl) : -1;
        }
        ExchangeManager.Instance.RequestQueryItemCommodities((int)type, subId, (int)status, sort, page, commodityType,
            detailType, quality, attrNum, level, enhanceLevel, ExchangeManager.QueryOption.None);
    }

    public void C2SQueryPetCommodities(eExchangeBuyType type, int id, eCommodityStatus status, int sort, int page, ulong commodityType, bool imme)
    {
        int subId = GetBuySubTypeId(type, id);
        if (!CanSendQuery(string.Format("pet_{0}_{1}_{2}_{3}_{4}_{5}", type, subId, status, sort, page, commodityType), imme))
            return;
        SetQuery(type, subId, status, sort, page, commodityType);
        ExchangeManager.Instance.RequestQueryPetCommodities((int)type, subId, (int)status, sort, page, (int)commodityType,
            GetDefaultConditionValue(eSpecialSearchType.Pet, eSpecialSearchConditionType.PetSeries),
            GetDefaultConditionValue(eSpecialSearchType.Pet, eSpecialSearchConditionType.PetSkillNum),
            GetDefaultConditionValue(eSpecialSearchType.Pet, eSpecialSearchConditionType.PetLvl));
    }

    public void C2SQuerySelfFavoriteCommodities(int page, eCommodityStatus status, bool imme)
    {
        if (!CanSendQuery(string.Format("favorite_{0}_{1}", page, status), imme))
            return;
        SetQuery(eExchangeBuyType.Favorite, 0, status, 0, page, 0);
        ExchangeManager.Instance.RequestQuerySelfFavoriteCommodities(page, (int)status);
    }

    public void C2SQueryCommodity(int commodityId)
    {
        ExchangeManager.Instance.RequestQueryCommodity(commodityId);
    }

    public void C2SQuerySelfCommodities()
    {
        ExchangeManager.Instance.RequestQuerySelfCommodities();
    }

    public void C2SQuerySelfTransactions()
    {
        ExchangeManager.Instance.RequestQuerySelfTransactions();
    }

    public void C2SQueryPublishCommodityInfo(uint id, eCommodityType type)
    {
        ExchangeManager.Instance.RequestQueryPublishCommodityInfo(id, (int)type);
    }

    public void C2SPublishCommodity(uint id, eCommodityType type, int pricePerUnit, int num)
    {
        ExchangeManager.Instance.RequestPublishCommodity(id, (int)type, pricePerUnit, num);
    }

    public void C2SRevokeCommodity(int commodityId, eCommodityType type)
    {
        ExchangeManager.Instance.RequestRevokeCommodity(commodityId);
    }

    public void C2SBuyCommodity(int commodityId, int num, eCommodityType type)
    {
        ExchangeManager.Instance.RequestBuyCommodity(commodityId, num);
    }

    public void C2SFavoriteCommodityOperation(CommodityItem item)
    {
        if (item.IsFavorite)
            ExchangeManager.Instance.RequestRemoveFavoriteCommodity(item.CommodityId);
        else
            ExchangeManager.Instance.RequestAddFavoriteCommodity(item.CommodityId);
    }

    public void C2SOpenOneBox()
    {
        ExchangeManager.Instance.RequestOpenOneBox();
    }

    #endregion

    #region Answers

    static List<CommodityItem> ToCommodityItems(IList<ExchangeClient.Commodity> list)
    {
        List<CommodityItem> items = new List<CommodityItem>();
        for (int i = 0; i < list.Count; i++)
            items.Add(CommodityItem.CreateCommodityItem(list[i]));
        return items;
    }

    /// <summary>
    /// Whether the item or pet went on sale (Result 0); the stall is asked for again either way.
    /// </summary>
    public void S2CPublishCommodity(ExchangeClient.PublishCommodityResponse packet)
    {
        Messenger<bool>.Broadcast("Key_ExchangePublishCommodity", packet.Result == 0, MessengerMode.DONT_REQUIRE_LISTENER);
        C2SQuerySelfCommodities();
    }

    /// <summary>
    /// Whether the commodity was taken off sale (Result 0); the stall is asked for again either way.
    /// </summary>
    public void S2CRevokeCommodity(ExchangeClient.RevokeCommodityResponse packet)
    {
        Messenger<bool>.Broadcast("Key_ExchangeRevokeCommodity", packet.Result == 0, MessengerMode.DONT_REQUIRE_LISTENER);
        C2SQuerySelfCommodities();
    }

    /// <summary>
    /// Whether the purchase went through (Result 0); a refused one names in CommodityId a cheaper
    /// listing of the same kind, which UIExchange offers from CurLowestPriceCommodityItem.
    /// </summary>
    public void S2CBuyCommodity(ExchangeClient.BuyCommodityResponse packet)
    {
        Messenger<bool, int>.Broadcast("Key_ExchangeBuyCommodity", packet.Result == 0, packet.CommodityId, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void S2CFavoriteCommodityOperation(int result, int commodityId, bool add)
    {
        if (result != 0)
            return;
        for (int i = 0; i < CurQueryCommoditiesData.mCommodities.Count; i++)
        {
            if (CurQueryCommoditiesData.mCommodities[i].CommodityId == commodityId)
                CurQueryCommoditiesData.mCommodities[i].ChangeSelfFavorite(add);
        }
        Messenger<int>.Broadcast("Key_ExchangeFavoriteOperation", commodityId, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// One commodity (asked for from a chat link) becomes the query's only result.
    /// </summary>
    public void S2CQueryCommodity(ExchangeClient.QueryCommodityResponse packet)
    {
        if (packet.Result != 0 || !packet.HasCommodity)
            return;
        CommodityItem item = CommodityItem.CreateCommodityItem(packet.Commodity);
        CurQueryCommoditiesData = new ExchangeQueryCommoditiesData()
        {
            mMainType = eExchangeBuyType.Search,
            mCommodityStatus = item.CommodityStatus,
            mCurPage = 1,
            mCurMaxPage = 1,
            mCommodities = new List<CommodityItem>() { item },
        };
        Messenger<eCommodityStatus>.Broadcast("Key_ExchangeQueryCommodity", item.CommodityStatus, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void S2CQueryCommodities(ExchangeClient.QueryCommoditiesResponse packet)
    {
        if (packet.Result != 0)
            return;
        ExchangeQueryCommoditiesData data = CurQueryCommoditiesData;
        data.mCurPage = packet.Page;
        data.mCurMaxPage = Math.Max(packet.MaxPage, 1);
        data.mCommodities = ToCommodityItems(packet.CommoditiesList);
        data.mQueryItemData = packet.Option == 1 && packet.HasData ? ExchangeClient.QueryCommodityOptionsItem.ParseFrom(packet.Data) : null;
        data.mQueryPetData = packet.Option == 2 && packet.HasData ? ExchangeClient.QueryCommodityOptionsPet.ParseFrom(packet.Data) : null;
        CurLowestPriceCommodityItem = null;
        for (int i = 0; i < data.mCommodities.Count; i++)
        {
            CommodityItem item = data.mCommodities[i];
            if (item.CommodityStatus == eCommodityStatus.Valid
                && (CurLowestPriceCommodityItem == null || item.Currency < CurLowestPriceCommodityItem.Currency))
                CurLowestPriceCommodityItem = item;
        }
        mLastQuery = null;
        Messenger<eCommodityStatus>.Broadcast("Key_ExchangeQueryCommodities", (eCommodityStatus)packet.CommodityStatus, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void S2CQuerySelfCommodities(ExchangeClient.QuerySelfCommoditiesResponse packet)
    {
        if (packet.Result != 0)
            return;
        CurStallData = new ExchangeStallData()
        {
            mCurStallCount = packet.CurBoxNum,
            mTotalStallCount = packet.MaxBoxNum,
            mCommodites = ToCommodityItems(packet.CommoditiesList),
            mOpenBoxMoney = packet.OpenOneBoxCost,
            mOpenBoxMoneyType = (eCurrencyType)packet.OpenOneBoxCostType,
        };
        Messenger.Broadcast("Key_ExchangeQuerySelfCommodities", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void S2CQuerySelfFavoriteCommodities(ExchangeClient.QuerySelfFavoriteCommoditiesResponse packet)
    {
        if (packet.Result != 0)
            return;
        ExchangeQueryCommoditiesData data = CurQueryCommoditiesData;
        data.mMainType = eExchangeBuyType.Favorite;
        data.mCommodityStatus = (eCommodityStatus)packet.CommodityStatus;
        data.mCurPage = packet.Page;
        data.mCurMaxPage = Math.Max(packet.MaxPage, 1);
        data.mCommodities = ToCommodityItems(packet.CommoditiesList);
        mLastQuery = null;
        Messenger<eCommodityStatus>.Broadcast("Key_ExchangeQuerySelfFavorite", data.mCommodityStatus, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// The record of the player's sales and purchases, one line a transaction: the commodity's
    /// name and count, its unit price, seller and buyer, and the tax.
    /// </summary>
    public void S2CQuerySelfTransactions(ExchangeClient.QuerySelfTransactionsResponse packet)
    {
        if (packet.Result != 0)
            return;
        StringBuilder text = new StringBuilder();
        foreach (ExchangeClient.Transaction transaction in packet.TransactionsList)
        {
            CommodityItem item = CommodityItem.CreateCommodityItem(transaction.Commodity);
            if (text.Length > 0)
                text.Append('\n');
            text.AppendFormat("{0} x{1}  {2}{3}  {4} -> {5}  交易稅:{6}{7}", item.ColorName, item.Count,
                UIHelper.ParseCurrency2LabelName((int)item.eCurrencyType), item.Currency, transaction.SellerName,
                transaction.BuyerName, UIHelper.ParseCurrency2LabelName(transaction.TaxType), transaction.Tax);
        }
        CurSelfTransactions = text.ToString();
        Messenger.Broadcast("Key_ExchangeQuerySelfTransactions", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// What putting one's item or pet on sale takes: its reference price and the range around it,
    /// the tax, the fee and how long it stays; with the same kind others sell.
    /// </summary>
    public void S2CQueryPublishCommodityInfo(ExchangeClient.QueryPublishCommodityInfoResponse packet)
    {
        ItemSetting.BPT_RANGE range = new ItemSetting.BPT_RANGE();
        range.nMin = Math.Max(1, (int)(packet.Currency * (1 - packet.CurrencyLowerPercent)));
        range.nMax = Math.Max(range.nMin, (int)(packet.Currency * (1 + packet.CurrencyUpperPercent)));
        CurSellData = new ExchangeSellData()
        {
            mCommodity = CommodityItem.CreateCommodityItem(packet.Id, (eCommodityType)packet.Type, packet.Currency, (eCurrencyType)packet.CurrencyType),
            mUnitPriceRange = range,
            mTax = packet.Tax,
            mFee = packet.PublishCurrency,
            mFeeMoneyType = (eCurrencyType)packet.PublishCurrencyType,
            mValidTime = packet.ValidTime,
            mOtherSellCommodities = ToCommodityItems(packet.RecommendCommoditiesList),
        };
        Messenger.Broadcast("Key_ExchangeQueryPublishCommodityInfo", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void S2COpenOneBox(ExchangeClient.OpenOneBoxResponse packet)
    {
        C2SQuerySelfCommodities();
    }

    #endregion
}
