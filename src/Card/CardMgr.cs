/*
 * Loads card, card-magic, solder and shop-refresh tables from tab-separated byte data into
 * dictionaries, then answers UI queries about them using the current player's cards, bag contents
 * and task values. LoadCardInfo must run before LoadSolder, because each solder row adds its id to
 * card entries that are already loaded. Card material parsing also records which currencies the
 * money-change event should react to. Game events all lead to ProcessTips, which recomputes a
 * single red-point flag from upgrade materials and ready-to-activate solders and broadcasts it.
 * Card images load on demand by one of two paths, and a repeating timer keyed to the refresh-hour
 * table sets the card shop's refresh state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Engine;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Card
{
    public class CardMgr : Singleton<CardMgr>
    {
        /// <summary>
        /// Card definitions by CardId, filled by LoadCardInfo; LoadSolder later appends solder ids
        /// into these same objects.
        /// </summary>
        private Dictionary<int, CardInfoSetData> mCardInfoSetDatas = new Dictionary<int, CardInfoSetData>();
        /// <summary>
        /// Magic entries keyed by MakeKey(card id, level), so each card has one entry per level.
        /// </summary>
        private Dictionary<int, CardMagicData> mCardMagics = new Dictionary<int, CardMagicData>();
        private Dictionary<int, CardSolderData> mCardSolderDatas = new Dictionary<int, CardSolderData>();

        /// <summary>
        /// Holds the last result built by SortCardInfoSetDataList; it is replaced on every read of
        /// that property.
        /// </summary>
        private List<CardInfoSetData> mSortCardInfoList;

        /// <summary>
        /// Non-item currency types found in any card's material lists; OnMoneyChange only
        /// recomputes tips for these types.
        /// </summary>
        private List<eCurrencyType> mUpgradeCurrency = new List<eCurrencyType>();
        public static int CardSolderTaskGroup = 3131;

        /// <summary>
        /// Set only on the fallback path, when the bundle had to be downloaded; LoadTexture then
        /// reads textures straight from the bundle.
        /// </summary>
        private AssetBundle mImgAssetObj;
        /// <summary>
        /// Set on the direct path, when LoadAllAssets returned objects; LoadTexture searches this
        /// array by name.
        /// </summary>
        private Object[] mLoadedAssetObj;

        /// <summary>
        /// Set by ReleaseBuddle and cleared when a load starts, so a load that finishes after a
        /// release is released at once instead of announced.
        /// </summary>
        private bool mAssetRelease;
        /// <summary>
        /// True from the start of a load until OnAssetLoadOver, blocking a second load request in
        /// the meantime.
        /// </summary>
        private bool mAssetLoading;

        #region load card data

        /// <summary>
        /// Rebuilds every card definition from the table, so links that LoadSolder added earlier
        /// are lost and LoadSolder has to run again after this.
        /// </summary>
        public void LoadCardInfo(byte[] data)
        {
            mCardInfoSetDatas.Clear();
            TabFileEx tabFile = new TabFileEx(data);

            // Data starts at row 2, so the first row is never read as a card.
            for (int row = 2; row <= tabFile.rows; ++row)
            {
                CardInfoSetData carddata = new CardInfoSetData();
                carddata.CardId = tabFile.GetInteger(row, "ID");
                carddata.Name = tabFile.GetString(row, "Name");
                carddata.Qlt = ItemManager.GetPropQuality(tabFile.GetString(row, "Color"));
                carddata.Rank = tabFile.GetInteger(row, "Order");
                carddata.SImg = tabFile.GetString(row, "SHeadImg");
                carddata.BImg = tabFile.GetString(row, "LHeadImg");
                carddata.Introduce = tabFile.GetString(row, "Story");
                // Index 0 holds the activation materials and indices 1 to 20 hold the materials
                // for reaching each star level, matching MaxStar; HasEnoughMaterail indexes this
                // list by target level.
                carddata.Materails = new List<CommonMaterialData[]>(21);
                carddata.Materails.Add(ParseMaterialData(tabFile.GetString(row, "ActivateStuff")));
                for (int i = 1; i <= 20; ++i)
                {
                    carddata.Materails.Add(ParseMaterialData(tabFile.GetString(row, string.Format("UpLevelStuff{0}", i))));
                }

                // GoodsIndex must contain at least four comma-separated integers, for example
                // "1,2,3,4", or the parsing below fails.
                string index = tabFile.GetString(row, "GoodsIndex");
                string[] indexItems = index.Split(',');
                carddata.m_index = ItemIndex.CreateNew(int.Parse(indexItems[0]), int.Parse(indexItems[1]), int.Parse(indexItems[2]),
                                           int.Parse(indexItems[3]));

                // When two rows share an ID, the later row replaces the earlier one.
                mCardInfoSetDatas[carddata.CardId] = carddata;
            }
        }

        /// <summary>
        /// Splits a material cell on ';' into entries and each entry on ',' into fields, for
        /// example "a,b,c;d,e,f" gives two materials. Empty entries, such as one left by a trailing
        /// ';', are skipped, and an empty cell gives an empty array.
        /// </summary>
        CommonMaterialData[] ParseMaterialData(string materails)
        {
            List<CommonMaterialData> data = new List<CommonMaterialData>();
            string[] Items = materails.Split(new char[] { ';' });
            for (int index = 0; index < Items.Length; index++)
            {
                if (!string.IsNullOrEmpty(Items[index]))
                {
                    CommonMaterialData itemdata = ItemSetting.ParseCommonMaterialData(Items[index].Split(new char[] { ',' }));
                    data.Add(itemdata);

                    // Every non-item material adds its currency to mUpgradeCurrency once, which is
                    // how OnMoneyChange knows which balance changes can affect upgrade tips.
                    if (itemdata.materialType != eRewardType.REWARD_Type_Item)
                    {
                        eCurrencyType currtype = UIHelper.RewardType2CurrencyType(itemdata.materialType);
                        if (!mUpgradeCurrency.Contains(currtype))
                        {
                            mUpgradeCurrency.Add(currtype);
                        }
                    }
                }
            }

            return data.ToArray();
        }

        /// <summary>
        /// Reads up to four magic attributes per row, each with three integer values taken from
        /// columns MagicNValue1 to MagicNValue3, and stores the row under the card id and level.
        /// </summary>
        public void LoadCardMagic(byte[] data)
        {
            mCardMagics.Clear();
            TabFileEx tabFile = new TabFileEx(data);

            for (int row = 2; row <= tabFile.rows; ++row)
            {
                int id = tabFile.GetInteger(row, "ID");
                int level = tabFile.GetInteger(row, "Level");

                List<MagicAttrib> attList = new List<MagicAttrib>();

                for (int i = 1; i <= 4; ++i)
                {
                    string name = string.Format("Magic{0}Name", i);

                    string magicname = tabFile.GetString(row, name);
                    // The first empty name ends the attribute list, so a gap in Magic2Name hides
                    // Magic3 and Magic4 even when they are filled.
                    if (string.IsNullOrEmpty(magicname))
                    {
                        break;
                    }

                    MagicAttrib tmpAtt = new MagicAttrib();
                    tmpAtt.attribType = MagicDesc.GetIdFormString(magicname);
                    tmpAtt.value = new int[3];
                    for (int valueIndex = 0; valueIndex < tmpAtt.value.Length; valueIndex++)
                    {
                        string columnName = string.Format("Magic{0}Value{1}", i, valueIndex + 1);
                        tmpAtt.value[valueIndex] = tabFile.GetInteger(row, columnName);
                    }

                    attList.Add(tmpAtt);
                }

                CardMagicData cardmagic = new CardMagicData();
                cardmagic.BattlePoint = tabFile.GetInteger(row, "BattlePoint");
                cardmagic.MagicAtts = attList.ToArray();

                mCardMagics[MakeKey(id, level)] = cardmagic;
            }
        }

        /// <summary>
        /// Builds solder entries and links them into the card entries, so LoadCardInfo must already
        /// have run for the SolderIds links to appear.
        /// </summary>
        public void LoadSolder(byte[] data)
        {
            mCardSolderDatas.Clear();
            TabFileEx tabFile = new TabFileEx(data);

            for (int row = 2; row <= tabFile.rows; ++row)
            {
                int solderid = tabFile.GetInteger(row, "SolderID");
                CardSolderData solderdata = new CardSolderData();
                solderdata.SolderId = solderid;
                solderdata.SolderName = tabFile.GetString(row, "SolderName");
                solderdata.SolderQlt = ItemManager.GetPropQuality(tabFile.GetString(row, "Color"));
                solderdata.BattlePoint = tabFile.GetInteger(row, "PowerPoint");
                List<int> cardIds = new List<int>();

                string needIds = tabFile.GetString(row, "CardIdNeed");
                // Non-numeric parts are skipped by TryParse, so "101;102;" yields [101, 102]. Ids
                // with no loaded card are still kept in CardNeedIds but get no back link.
                foreach (string id in needIds.Split(';'))
                {
                    int value = 0;

                    if (int.TryParse(id, out value))
                    {
                        cardIds.Add(value);
                        CardInfoSetData cardinfo = null;
                        if (mCardInfoSetDatas.TryGetValue(value, out cardinfo))
                        {
                            cardinfo.SolderIds.Add(solderid);
                        }
                    }
                }

                solderdata.CardNeedIds = cardIds.ToArray();
                solderdata.NeedLevel = tabFile.GetInteger(row, "StarNeed");


                solderdata.Rank = tabFile.GetInteger(row, "Order");
                List<MagicAttrib> attList = new List<MagicAttrib>();

                // Solders read at most three magic attributes, compared with four for card levels,
                // with the same rule of stopping at the first empty name.
                for (int i = 1; i <= 3; ++i)
                {
                    string name = string.Format("Magic{0}Name", i);

                    string magicname = tabFile.GetString(row, name);
                    if (string.IsNullOrEmpty(magicname))
                    {
                        break;
                    }

                    MagicAttrib tmpAtt = new MagicAttrib();
                    tmpAtt.attribType = MagicDesc.GetIdFormString(magicname);
                    tmpAtt.value = new int[3];
                    for (int valueIndex = 0; valueIndex < tmpAtt.value.Length; valueIndex++)
                    {
                        string columnName = string.Format("Magic{0}Value{1}", i, valueIndex + 1);
                        tmpAtt.value[valueIndex] = tabFile.GetInteger(row, columnName);
                    }

                    attList.Add(tmpAtt);
                }

                solderdata.MagicAtts = attList.ToArray();

                mCardSolderDatas[solderid] = solderdata;
            }
        }

        /// <summary>
        /// Hours of the day at which the card shop refreshes, in table order; GetNextTime relies on
        /// at least one entry being loaded.
        /// </summary>
        private List<int> m_timeList = new List<int>();

        public void LoadShopRefreshTime(byte[] data)
        {
            m_timeList.Clear();
            TabFileEx tabFile = new TabFileEx(data);
            for (int i = 2; i <= tabFile.rows; ++i)
            {
                m_timeList.Add(tabFile.GetInteger(i, "Time"));
            }
        }

        #endregion


        /// <summary>
        /// Packs the id into the upper bits and the level into the low 16 bits, for example id 5
        /// and level 3 give 5 * 65536 + 3 = 327683. Keys stay distinct only while the level is
        /// between 0 and 65535.
        /// </summary>
        private int MakeKey(int id, int lvl)
        {
            return id << 16 | lvl;
        }


        #region  handler

        public CardInfoSetData GetCardSetData(int id)
        {
            CardInfoSetData data = null;
            mCardInfoSetDatas.TryGetValue(id, out data);
            return data;
        }

        /// <summary>
        /// Rebuilds and re-sorts on every read, so the order reflects the player's current cards
        /// and materials each time it is read.
        /// </summary>
        public List<CardInfoSetData> SortCardInfoSetDataList
        {
            get
            {
                mSortCardInfoList = SortList(mCardInfoSetDatas.AsList());
                return mSortCardInfoList;
            }
        }

        /// <summary>
        /// Splits cards into three groups, then concatenates them: cards that can be upgraded or
        /// have a solder ready to activate, then owned cards, then unowned cards. Within each group
        /// higher Rank comes first and ties go to the lower CardId, so Rank 3 precedes Rank 1, and
        /// ids 10 and 12 of equal rank stay in that order.
        /// </summary>
        private List<CardInfoSetData> SortList(List<CardInfoSetData> mList)
        {
            List<CardInfoSetData> canUp = new List<CardInfoSetData>();
            List<CardInfoSetData> owern = new List<CardInfoSetData>();
            List<CardInfoSetData> notOwern = new List<CardInfoSetData>();

            for (int i = 0; i < mList.Count; i++)
            {
                PlayerCardData cardD = Player.me.mCard.GetCardData(mList[i].CardId);

                // An unowned card also counts as upgradable when its activation materials (index
                // 0) are in hand, so it can be placed ahead of owned cards.
                if (HasEnoughMaterail(mList[i], cardD) || SolderCanActive(mList[i].GetSolderDataList()))
                {
                    canUp.Add(mList[i]);
                }
                else if (cardD != null)
                {
                    owern.Add(mList[i]);
                }
                else
                {
                    notOwern.Add(mList[i]);
                }
            }

            canUp.Sort((x, y) =>
                {
                    if (x.Rank != y.Rank)
                    {
                        return -x.Rank.CompareTo(y.Rank);
                    }

                    return x.CardId.CompareTo(y.CardId);
                });
            owern.Sort((x, y) =>
                {
                    if (x.Rank != y.Rank)
                    {
                        return -x.Rank.CompareTo(y.Rank);
                    }

                    return x.CardId.CompareTo(y.CardId);
                });
            notOwern.Sort((x, y) =>
                {
                    if (x.Rank != y.Rank)
                    {
                        return -x.Rank.CompareTo(y.Rank);
                    }

                    return x.CardId.CompareTo(y.CardId);
                });
            canUp.AddRange(owern);
            canUp.AddRange(notOwern);
            return canUp;
        }

        public CardMagicData GetCardMagicData(int id, int level)
        {
            int key = MakeKey(id, level);
            CardMagicData data = null;
            mCardMagics.TryGetValue(key, out data);
            return data;
        }

        /// <summary>
        /// Returns the solders linked to this card whose NeedLevel this card meets and whose other
        /// required cards the player owns at NeedLevel or higher. The card passed in is judged by
        /// its own Level rather than looked up again. Returns null, not an empty list, when none
        /// qualify.
        /// </summary>
        public List<CardSolderData> GetActiveSolderDatas(PlayerCardData card)
        {
            List<CardSolderData> datas = null;
            CardInfoSetData cardInfoData = Singleton<CardMgr>.Instance.GetCardSetData(card.CardId);

            if (cardInfoData != null)
            {
                for (int i = 0; i < cardInfoData.SolderIds.Count; ++i)
                {
                    CardSolderData solderData = Singleton<CardMgr>.Instance.GetCardSolderData(cardInfoData.SolderIds[i]);
                    if (card.Level >= solderData.NeedLevel)
                    {
                        bool hasPre = false;
                        for (int j = 0; j < solderData.CardNeedIds.Length; ++j)
                        {
                            if ((solderData.CardNeedIds[j] != card.CardId))
                            {
                                PlayerCardData cardData = Player.me.mCard.GetCardData(solderData.CardNeedIds[j]);
                                if ((cardData == null || cardData.Level < solderData.NeedLevel))
                                {
                                    hasPre = true;
                                    break;
                                }
                            }
                        }

                        if (!hasPre)
                        {
                            if (datas == null)
                            {
                                datas = new List<CardSolderData>();
                            }

                            datas.Add(solderData);
                        }
                    }
                }
            }

            return datas;
        }

        /// <summary>
        /// Unlike GetActiveSolderDatas, this looks at every solder and also requires a positive
        /// task value in CardSolderTaskGroup. The result is a new list, so callers may modify it
        /// freely.
        /// </summary>
        public List<CardSolderData> GetAllActiveSolderDatas()
        {
            Dictionary<int, CardSolderData>.Enumerator iter = mCardSolderDatas.GetEnumerator();
            Dictionary<int, CardSolderData> datas = new Dictionary<int, CardSolderData>();

            while (iter.MoveNext())
            {
                CardSolderData solderData = iter.Current.Value;
                bool hasPre = false;
                for (int index = 0; index < solderData.CardNeedIds.Length; ++index)
                {
                    PlayerCardData cardData = Player.me.mCard.GetCardData(solderData.CardNeedIds[index]);
                    if ((cardData == null || cardData.Level < solderData.NeedLevel))
                    {
                        hasPre = true;
                        break;
                    }
                }

                bool HasFinish =
                    (Player.me.GetTaskValue(CardSolderTaskGroup, solderData.SolderId) > 0);

                if (!hasPre)
                {
                    if (HasFinish)
                    {
                        datas[solderData.SolderId] = solderData;
                    }
                }
            }

            return new List<CardSolderData>(datas.Values);
        }

        /// <summary>
        /// Returns a fresh copy of all solders on every read.
        /// </summary>
        public List<CardSolderData> CardSolderDataList
        {
            get { return new List<CardSolderData>(mCardSolderDatas.Values); }
        }

        public CardSolderData GetCardSolderData(int id)
        {
            CardSolderData data = null;
            mCardSolderDatas.TryGetValue(id, out data);
            return data;
        }

        #endregion

        #region  load  Texture

        public string AssetBuddleName
        {
            get { return "card"; }
        }

        /// <summary>
        /// Maps a star level to an icon name in bands of five: 1–5, 6–10, 11–15 and 16 or more.
        /// Zero or a negative level gives icon_star0, and level 7, for example, gives icon_star4.
        /// </summary>
        public static string GetStarName(int lv)
        {
            if (lv > 0 && lv <= 5)
            {
                return "icon_star2";
            }
            else if (lv >= 6 && lv <= 10)
            {
                return "icon_star4";
            }
            else if (lv >= 11 && lv <= 15)
            {
                return "icon_star6";
            }
            else if (lv >= 16)
            {
                return "icon_star8";
            }
            else
            {
                return "icon_star0";
            }
        }

        /// <summary>
        /// call this func before show card ui
        /// </summary>
        public void LoadCardBuddle()
        {
            // Starts a load only when neither result holder is set and no load is in progress, so
            // repeated calls while the card UI opens have no effect. Clearing mAssetRelease here
            // cancels any earlier release request.
            if ((mImgAssetObj == null) && (mLoadedAssetObj == null) && !mAssetLoading)
            {
                ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadAllAssets(AssetBuddleName,
                                       OnLoadAssetsCallBack);
                mAssetLoading = true;
                mAssetRelease = false;
            }
        }

        void OnLoadAssetsCallBack(string abName, Object[] objs)
        {
            // A null result from LoadAllAssets switches to downloading the bundle through
            // AssetBundleManager at the front of the queue, and AssetCallBack then finishes the
            // load.
            if ((objs == null))
            {
                AssetRequestData rRequest = CSPool<AssetRequestData>.GetInstance().Spawn();
                rRequest.Init(AssetBuddleName, null, null, null, StringToHashPool.GetHash(AssetBuddleName), 0, eAssetLoadQueue.Front);
                AssetBundleManager.GetInstance().DownloadAssetBundle(rRequest, AssetCallBack);
            }
            else
            {
                mLoadedAssetObj = objs;

                if (mLoadedAssetObj == null)
                {
                    Debug.LogError("Load Card Img Error");
                    return;
                }

                OnAssetLoadOver();
            }
        }

        /// <summary>
        /// call this func after card ui close
        /// </summary>
        public void ReleaseBuddle()
        {
            // Only the download path holds a bundle reference to give back to AssetBundleManager.
            // Setting mAssetRelease makes a load that is still in flight release itself when it
            // ends.
            if (mImgAssetObj != null)
            {
                AssetBundleManager.GetInstance().ReleaseBundle(AssetBuddleName);
            }

            mImgAssetObj = null;
            mLoadedAssetObj = null;

            mAssetRelease = true;
        }

        /// <summary>
        /// Reaches the manager's non-public GetLoadedAssetBundle through reflection to obtain the
        /// bundle that was just downloaded; a non-empty error string leaves every field unchanged.
        /// </summary>
        void AssetCallBack(AssetRequestData rRequest)
        {
            if (string.IsNullOrEmpty(rRequest.error))
            {
                Type m_Type = AssetBundleManager.GetInstance().GetType();
                mImgAssetObj =
                    m_Type.InvokeMember("GetLoadedAssetBundle", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod,
                                        null, AssetBundleManager.GetInstance(),
                                        new object[] { rRequest.mAssetBundleName }) as AssetBundle;

                if (mImgAssetObj == null)
                {
                    Debug.LogError("Load Card Img Error");
                    return;
                }

                OnAssetLoadOver();
            }
        }

        /// <summary>
        /// Runs after either load path succeeds. If ReleaseBuddle was called during the load, the
        /// result is dropped at once; otherwise listeners are told through Key_CardImgLoadOver that
        /// LoadTexture can now find images.
        /// </summary>
        void OnAssetLoadOver()
        {
            mAssetLoading = false;

            if (mAssetRelease)
            {
                ReleaseBuddle();
                return;
            }

            Messenger.Broadcast("Key_CardImgLoadOver");
        }

        /// <summary>
        /// Uses the bundle when the download path was taken, otherwise scans the loaded objects by
        /// name, and leaves the texture unchanged when nothing is loaded or the name is empty.
        /// </summary>
        public void LoadTexture(string resName, UITexture uiTextrue)
        {
            if (uiTextrue && !string.IsNullOrEmpty(resName))
            {
                if (mImgAssetObj != null)
                {
                    uiTextrue.mainTexture = mImgAssetObj.LoadAsset(resName) as Texture;
                }
                else if (mLoadedAssetObj != null)
                {
                    for (int i = 0; i < mLoadedAssetObj.Length; i++)
                    {
                        Texture tex = mLoadedAssetObj[i] as Texture;
                        // The scan does not stop at the first match, so when several objects share
                        // a name the last one wins.
                        if (tex.name.Equals(resName))
                        {
                            uiTextrue.mainTexture = tex;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Fills a solder row: a colored name, a list of required card names, a tips marker and an
        /// attribute list. With judgeActive false the requirement text always uses the quality
        /// color; otherwise it turns gray ([7f7f7f]) once any required card is missing or below
        /// NeedLevel.
        /// </summary>
        public void SetSolderItem(UIMainGeneralItem item, CardSolderData data, bool judgeActive = true)
        {
            item.mDes.text = ItemManager.GetColorStr(data.SolderName, data.SolderQlt);
            item.mIcon.color = ItemManager.GetQltColorRGB(data.SolderQlt);
            item.mExtSpr.color = item.mIcon.color;
            string needstr = string.Empty;

            bool active = true;
            for (int i = 0; i < data.CardNeedIds.Length; ++i)
            {
                CardInfoSetData cardInfo =
                Singleton<CardMgr>.Instance.GetCardSetData(data.CardNeedIds[i]);

                // Names are joined with a full-width comma, and ids without a loaded card are left
                // out of the text.
                if (cardInfo != null)
                {
                    if (string.IsNullOrEmpty(needstr))
                    {
                        needstr = cardInfo.Name;
                    }
                    else
                    {
                        needstr = string.Format("{0}，{1}", needstr, cardInfo.Name);
                    }
                }

                if (judgeActive)
                {
                    if (active)
                    {
                        PlayerCardData cardData = Player.me.mCard.GetCardData(data.CardNeedIds[i]);
                        if ((cardData == null || cardData.Level < data.NeedLevel))
                        {
                            active = false;
                        }
                    }
                }

            }

            if (!string.IsNullOrEmpty(needstr))
            {
                // A positive NeedLevel produces the star-requirement text, where the star count
                // comes from the localized G_NUMBER_n string, for example G_NUMBER_3; otherwise
                // the activation-requirement text is used.
                if (data.NeedLevel > 0)
                {
                    needstr = string.Format("{0}{1}均達到{2}星[-]", active ? ItemManager.GetColorStr(data.SolderQlt) : "[7f7f7f]", needstr, StringsMgr.GetString(string.Format("G_NUMBER_{0}", data.NeedLevel)));
                }
                else
                {
                    needstr = string.Format("{0}啟動英雄{1}[-]", active ? ItemManager.GetColorStr(data.SolderQlt) : "[7f7f7f]", needstr);
                }

            }
            item.mExtLabel.text = needstr;
            GameObject tips = null;
            // The "tips" child is optional and shows only when every required card meets
            // NeedLevel, whether or not the solder has been claimed.
            if (item.transform.Find("tips") != null)
            {
                tips = item.transform.Find("tips").gameObject;
            }
            if (tips != null)
            {
                if (CheckIsAllFinish(data))
                {
                    tips.SetActive(true);
                }
                else
                {
                    tips.SetActive(false);
                }
            }


            UILabel labAtt = null;

            if (item.transform.Find("att") != null)
            {
                labAtt = item.transform.Find("att").GetComponent<UILabel>();
            }
            if (labAtt != null)
            {
                if (data != null)
                {
                    string showAtt = string.Empty;
                    for (int i = 0; i < data.MagicAtts.Length; ++i)
                    {
                        string att = UIHelper.GetMagicDesc(data.MagicAtts[i], false);
                        att = NGUIText.StripSymbols(att);
                        // The text before the first space gets the label color and the rest,
                        // starting with that space, gets the value color, with one attribute per
                        // line.
                        int pos = att.IndexOf(' ');
                        att = string.Format("[9b5c25]{0}[-][ac0909]{1}[-]", att.Substring(0, pos), att.Substring(pos));
                        if (string.IsNullOrEmpty(showAtt))
                        {
                            showAtt = att;
                        }
                        else
                        {
                            showAtt = string.Format("{0}\n{1}", showAtt, att);
                        }

                    }

                    labAtt.text = showAtt;
                }
                else
                {
                    labAtt.text = string.Format("[9b5c25]{0}[-]", "無");
                }
            }
        }

        /// <summary>
        /// Returns true when every required card is owned at NeedLevel or higher, and also when
        /// CardNeedIds is empty; the local active actually marks an unmet requirement. A null
        /// solder gives false.
        /// </summary>
        public bool CheckIsAllFinish(CardSolderData data)
        {
            if (data == null) return false;
            bool HasFinish = false;
            bool active = false;
            for (int i = 0; i < data.CardNeedIds.Length; ++i)
            {
                PlayerCardData cardData = Player.me.mCard.GetCardData(data.CardNeedIds[i]);
                if ((cardData == null || cardData.Level < data.NeedLevel))
                {
                    active = true;
                    break;
                }

            }
            if (!active) HasFinish = true;
            return HasFinish;
        }

        /// <summary>
        /// True as soon as any solder has all its requirements met but no positive task value yet,
        /// meaning it is ready to activate and not yet done. A null or empty list gives false.
        /// </summary>
        public bool SolderCanActive(List<CardSolderData> data)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (CheckIsAllFinish(data[i]))
                    {
                        bool HasFinish = (Player.me.GetTaskValue(CardSolderTaskGroup, data[i].SolderId) > 0);

                        if (!HasFinish)
                        {
                            return true; 
                        }
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Highest star level. It matches the 20 upgrade material sets, so HasEnoughMaterail
        /// returns false for a card already at this level.
        /// </summary>
        public int MaxStar
        {
            get
            {
                return 20;
            }
        }

        #region  Event

        /// <summary>
        /// Listeners are registered when the singleton is first created, so game events reach the
        /// handlers below from then on.
        /// </summary>
        public CardMgr()
        {
            RegisterEvent();
            HasTips = false;
        }

        private void RegisterEvent()
        {
            Messenger.AddListener("Key_NetDisconnect", OnNetDisconnect);
            Messenger.AddListener("PlayerLoginEnd", OnLoginOver);
            Messenger.AddListener("Key_ExchangeServerOver", OnLoginOver);
            Messenger<uint, byte>.AddListener("AddItem", AddItem);
            Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
            Messenger<uint>.AddListener("RemoveItem", RemoveItem);
            Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", OnMoneyChange);
            Messenger<int>.AddListener("Key_CardDataUpdate", SyncCardInfo);
            Messenger<int, int>.AddListener("Key_TaskValueChange", SolderTaskChange);
        }

        /// <summary>
        /// Removes exactly the listeners that RegisterEvent adds, with the same keys and handlers.
        /// </summary>
        private void UnRegisterEvent()
        {
            Messenger.RemoveListener("Key_NetDisconnect", OnNetDisconnect);
            Messenger.RemoveListener("PlayerLoginEnd", OnLoginOver);
            Messenger.RemoveListener("Key_ExchangeServerOver", OnLoginOver);
            Messenger<uint, byte>.RemoveListener("AddItem", AddItem);
            Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
            Messenger<uint>.RemoveListener("RemoveItem", RemoveItem);
            Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", OnMoneyChange);
            Messenger<int>.RemoveListener("Key_CardDataUpdate", SyncCardInfo);
            Messenger<int, int>.RemoveListener("Key_TaskValueChange", SolderTaskChange);
        }

        /// <summary>
        /// Only tasks in the solder group can change solder activation state, so changes to other
        /// task groups are ignored.
        /// </summary>
        private void SolderTaskChange(int groupId, int taskId)
        {
            if (groupId == CardSolderTaskGroup)
            {
                ProcessTips(true);
            }
        }

        private void OnNetDisconnect()
        {
            HasTips = false;
        }

        private void OnLoginOver()
        {
            ProcessTips();
        }

        private void SyncCardInfo(int id)
        {
            ProcessTips(true);
        }

        /// <summary>
        /// Gaining an item can only turn the tip on, so the cheaper non-immediate check is used;
        /// count changes and removals can turn it off and force a recompute.
        /// </summary>
        private void AddItem(uint id, byte way)
        {
            ProcessTips();
        }

        private void ItemCount(uint id, ushort count)
        {
            ProcessTips(true);
        }

        private void RemoveItem(uint id)
        {
            ProcessTips(true);
        }

        /// <summary>
        /// Balance changes in currencies that no card material uses cannot affect upgrade tips, so
        /// they are ignored.
        /// </summary>
        private void OnMoneyChange(eCurrencyType type)
        {
            if (mUpgradeCurrency.Contains(type))
            {
                ProcessTips(true);
            }
        }

        /// <summary>
        /// Does nothing before login ends. A non-immediate call also returns while HasTips is
        /// already true, so only immediate calls can switch the tip off. Upgrade materials are
        /// checked first and solders only when no upgrade is possible; the result is broadcast on
        /// every call that gets that far.
        /// </summary>
        void ProcessTips(bool imme = false)
        {
            if (!GameClient.Instance.IsLoginEnd)
            {
                return;
            }

            if (!imme)
            {
                if (HasTips)
                {
                    return;
                }
            }

            bool tips = HasCardUpgrade();
            if (!tips)
            {
                tips = HasSolderActive();
            }

            HasTips = tips;

            Messenger<bool>.Broadcast("Key_CardTips", HasTips);
        }

        /// <summary>
        /// Stops at the first card whose next-level materials, or activation materials for an
        /// unowned card, are all present.
        /// </summary>
        public bool HasCardUpgrade()
        {
            Dictionary<int, CardInfoSetData>.Enumerator iter = mCardInfoSetDatas.GetEnumerator();
            bool upgrade = false;
            while (iter.MoveNext())
            {
                CardInfoSetData setData = iter.Current.Value;
                PlayerCardData cardData = Player.me.mCard.GetCardData(setData.CardId);

                upgrade = HasEnoughMaterail(setData, cardData);
                if (upgrade)
                {
                    break;
                }
            }

            return upgrade;
        }

        /// <summary>
        /// Builds each card's solder list from its SolderIds, skipping ids with no loaded solder,
        /// and returns true at the first card with a solder ready to activate. A solder shared by
        /// several cards may be checked more than once.
        /// </summary>
        public bool HasSolderActive()
        {
            Dictionary<int, CardInfoSetData>.Enumerator iter = mCardInfoSetDatas.GetEnumerator();

            while (iter.MoveNext())
            {
                CardInfoSetData setData = iter.Current.Value;

                List<int> solderids = setData.SolderIds;
                List<CardSolderData> solderDatas = new List<CardSolderData>();
                for (int i = 0; i < solderids.Count; ++i)
                {
                    CardSolderData solderData = Singleton<CardMgr>.Instance.GetCardSolderData(solderids[i]);
                    if (solderData != null)
                    {
                        solderDatas.Add(solderData);
                    }
                }
                if (SolderCanActive(solderDatas))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// The target level is Level + 1 for an owned card and 0 for an unowned one, so a level-4
        /// card checks Materails[5] and an unowned card checks its activation set. An empty set
        /// counts as enough. Items are compared with the bag count and other rewards with the
        /// player's balance for that type.
        /// </summary>
        public bool HasEnoughMaterail(CardInfoSetData setData, PlayerCardData cardData)
        {
            int nextLvl = (cardData != null ? cardData.Level + 1 : 0);
            if (nextLvl <= MaxStar)
            {
                bool enough = true;
                foreach (CommonMaterialData materail in setData.Materails[nextLvl])
                {
                    if (materail.materialType == eRewardType.REWARD_Type_Item)
                    {
                        int itemCountInBag = ItemManager.instance.GetItemNumInBag(materail.itemIndex);
                        if (itemCountInBag >= materail.materialNum)
                        {
                            continue;
                        }
                        else
                        {
                            enough = false;
                            break;
                        }
                    }
                    else
                    {
                        int owner = Player.me.GetNumOfRewardType(materail.materialType);
                        if (owner < materail.materialNum)
                        {
                            enough = false;
                            break;
                        }
                    }
                }

                if (enough)
                {
                    return true;
                }
            }

            return false;
        }

        #region tips

        /// <summary>
        /// Latest red-point result; it is cleared on network disconnect and recomputed by
        /// ProcessTips.
        /// </summary>
        public bool HasTips { get; private set; }

        public void UpdateRedPoint()
        {
            ProcessTips(true);
        }

        #endregion



        #region timer

        /// <summary>
        /// Restores the per-job refresh state saved in PlayerPrefs, where the key is the job value
        /// followed by "CardShopRefreshState", before arming the refresh timer.
        /// </summary>
        public void BeginTime()
        {
            if (PlayerPrefs.HasKey((Player.me.GetNpc().job).ToString() + "CardShopRefreshState"))
            {
                int isHasRefresh = PlayerPrefs.GetInt((Player.me.GetNpc().job).ToString() + "CardShopRefreshState");

                Singleton<CardShopMgr>.Instance.IsHasRefreshShop = isHasRefresh;
            }
            RegisterTimer();
        }

        /// <summary>
        /// Arms the refresh timer for the next refresh hour. If GetNextTime wrapped to the first
        /// entry, that hour is not later than now and the target moves to tomorrow. Example: with
        /// hours [9, 21] at 22:30, the target is 09:00 tomorrow, 10.5 hours away.
        /// </summary>
        public void RegisterTimer()
        {
            long time = GameUtils.GetTime();
            DateTime nowTime = GameUtils.UnixTimeToDateTime(time);
            DateTime endTime = DateTime.Now;
            int timeInter = GetNextTime();
            if (nowTime.Hour >= timeInter)
            {
                DateTime tomorrow = nowTime.AddDays(1);
                endTime = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, timeInter, 0, 0);

            }
            else
            {
                endTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, timeInter, 0, 0);
            }
            Singleton<TimeListener>.Instance.AddTimeListener("Key_CardShopRefreshTimer", OnTimerEnd, (float)(endTime - nowTime).TotalSeconds);
        }
        /// <summary>
        /// Returns the first table hour later than the current hour, or the first entry when none
        /// is later. This gives the nearest upcoming hour only when the table is in ascending
        /// order; at 10 with [9, 21] the result is 21.
        /// </summary>
        private int GetNextTime()
        {
            long time = GameUtils.GetTime();
            DateTime dateTimeOfCurrentDay = GameUtils.UnixTimeToDateTime(time);
            for (int i = 0; i < m_timeList.Count; i++)
            {
                if (dateTimeOfCurrentDay.Hour < m_timeList[i])
                {
                    return m_timeList[i];
                }
            }
            return m_timeList[0];
        }

        /// <summary>
        /// Marks the shop as refreshed, saves that state per job, updates the red point and rearms
        /// for the following refresh hour. Without a player NPC the state is set but neither saved
        /// nor rearmed.
        /// </summary>
        void OnTimerEnd()
        {
            Singleton<TimeListener>.Instance.RemoveListener("Key_CardShopRefreshTimer");
            Singleton<CardShopMgr>.Instance.IsHasRefreshShop = 1;
            if (Player.me.GetNpc() != null)
            {
                PlayerPrefs.SetInt((Player.me.GetNpc().job).ToString() + "CardShopRefreshState", 1);

                UpdateRedPoint();
                RegisterTimer();
            }
        }

        /// <summary>
        /// Runs the same scan as HasCardUpgrade and gives the same result.
        /// </summary>
        public bool CheckIsHasEnoughMaterailForAll()
        {
            Dictionary<int, CardInfoSetData>.Enumerator iter = mCardInfoSetDatas.GetEnumerator();
            bool upgrade = false;
            while (iter.MoveNext())
            {
                CardInfoSetData setData = iter.Current.Value;
                PlayerCardData cardData = Player.me.mCard.GetCardData(setData.CardId);

                upgrade = HasEnoughMaterail(setData, cardData);
                if (upgrade)
                {
                    break;
                }
            }

            return upgrade;
        }
        #endregion
    }

    /// <summary>
    /// Describes one card-shop entry: the goods slot and id, the item, two alternative prices
    /// (currency and amount), rare and sold flags, and the related card.
    /// </summary>
    public class CardShopItemData
    {
        public int GoodIndex;
        public int GoodId;
        public Item CurItem;
        public eCurrencyType WayOneCurType;
        public int WayOneNum;
        public eCurrencyType WayTwoCurType;
        public int WayTwoNum;
        public bool IsRare;
        public bool IsSelled;
        public int CardId;
    }
}
