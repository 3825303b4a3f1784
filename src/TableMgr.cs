/*
 * Loads the game's configuration tables from a settings asset bundle at startup, hands each one to
 * the system that owns it, and drives the loading-screen progress bar. StartLoad gets the bundle
 * either from a local file that passes an MD5 check or through the resource and asset bundle
 * managers. Each path that obtains the assets ends in ResourceReadyCallbackInOne, which indexes
 * the text assets by name and starts the ParseCfg coroutine. ParseCfg copies the bytes of the
 * mTables entries and parses them on a background thread through ResourceReadyCallback and
 * LoadTableData, polling the shared counter mCount until that thread has accounted for every
 * entry. It then loads the main-thread tables and calls the remaining systems' loaders one by one,
 * taking one off mCount per step so UpdateProgress can turn the remaining count into a fraction.
 * LoadTabFile separately exposes a cached setting file to Lua as nested tables.
 */
using UnityEngine;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// A MonoBehaviour so that ParseCfg can run as a coroutine and yield a frame between load steps;
/// the usual instance lives on the GameObject that Instance creates.
/// </summary>
public class TableMgr : MonoBehaviour
{
    #region singleton

    /// <summary>
    /// Remaining units of load work. It starts at m_maxCount and is counted down by one per table
    /// or per later step. The worker thread writes it inside LoadTableData and LoadJsonData, the
    /// coroutine writes it in ParseCfg, and the wait loop and UpdateProgress read it.
    /// </summary>
    public int mCount
    {
        // Only this class can change the count; other code can read it to follow progress.
        private set;
        get;
    }

    /// <summary>
    /// Total units of work, fixed in the constructor. It is a float so the division in
    /// UpdateProgress is done in floating point rather than as an integer quotient.
    /// </summary>
    public float m_maxCount = 0;
    /// <summary>
    /// Units set aside for the configuration steps that ParseCfg runs after the main-thread tables.
    /// The wait loop subtracts it, together with mMainThreadLoadTables.Length, to decide when the
    /// background tables are done, so changing this value moves that threshold.
    /// </summary>
    public int m_otherCfgCount = 21;

    /// <summary>
    /// Stays null until Instance is first read.
    /// </summary>
    private static TableMgr mInstance;
    /// <summary>
    /// Lazily created singleton. There is no lookup for a TableMgr already present in the scene, so
    /// the first read always builds a new one.
    /// </summary>
    public static TableMgr Instance
    {
        get
        {
            if (null == mInstance)
            {
                // Builds a GameObject named TableManager, parents it under GameClient.Instance's
                // transform, and adds this component to it, all in one expression.
                // GameClient.Instance is read at that moment.
                mInstance = new GameObject("TableManager")
                                { transform = { parent = GameClient.Instance.transform } }.
                                AddComponent<TableMgr>();

            }
            return mInstance;
        }
    }

    /// <summary>
    /// Field initializers run before this body, so mTables and mMainThreadLoadTables already hold
    /// their names when the total is computed.
    /// </summary>
    public TableMgr()
    {
        // The total is the number of background tables plus the reserved steps plus the
        // main-thread tables: mTables.Length + 21 + 2.
        m_maxCount = mTables.Length + m_otherCfgCount + mMainThreadLoadTables.Length;
        mCount = (int)m_maxCount;
    }

    #endregion

    /// <summary>
    /// Path of the table most recently parsed by the non-JSON branch of either
    /// ResourceReadyCallback overload. For background tables it is written on the worker thread,
    /// and during LoadTableData it holds the path of the table being dispatched.
    /// </summary>
    public string mCurFileName = string.Empty;

    /// <summary>
    /// These tables are parsed on the background thread, in this order. A name must match a case in
    /// LoadTableData exactly, or end in ".json" to go to LoadJsonData. Otherwise the table is
    /// parsed and counted but handed to no system. A name missing from the loaded assets is
    /// skipped but still counted.
    /// </summary>
    private string[] mTables = new string[]
    {
        "constDefine_c" ,
        "Level_Info",
        "protocol_size",
        "systemopen",
        "magicattrib",
        "task_def",
        "task_type",
        "skill",
        "skillenchant",
        "npc",
        "missile",
        "stateeffect",
        "scriptitem",
        "randomitemex",
        "meleeweapon",
        "rangeweapon",
        "armor",
        "medicine",
        "skillitem",
        "mapid_level",
        "mapid_camp",
        "transmit",
        "maplist",
        "revivepos",
        "forbiddenitem_mapstate",
        "stringtable",
        "talkCamFiled",
        "slTips",
        "specialstate",
        "objdata",
        //物品属性描述
        "goldequip",
        "goldinfo",
        "greenequip",
        "greeninfo",
        "equiplvldiff",
        "amulet",
        "belt",
        "boots",
        "cuff",
        "helm",
        "necklace",
        "pendant",
        "ring",
        "book",
        "zhen",
        "signet",
        "token",
        "gem",
        //物品属性描述
        "resnameid",
        "chuansongfu",
        "chuansongnpc",
        "nativeplace",
        "enhanceinfo",
        "attribgrow",
        "cdtype",
        "batchuse",
        "uimutex",
        "abilitytitle",
        "abilitymagic",
        "quicklyItem",
        "activitymaintype",
        "activity",
        "schedule",
        "activityawards",
        "skillsetting",
        "roleDescription",
        "BagSelectKindName",
        "BagSelectKind",
        "BagSort",
        "MallStructure",
        "warelist",
        "clearskillcost",
        "clearpotentialcost",
        "succinctinfo",
        "opensketcost",
        "gemuplevelcost",
		"taskquest",
        "npcgold",
        "YongzheAwardShow",
        "camprelationinfo",
        "npcnamecolor",
        "camp",
        "CampRelation",
        "SelfNpcRelation",
        "NeutralNpcRelation",
        "HostileNpcRelation",
        "AlliedNpcRelation", 
        "SelfPlayerRelation", 
        "NeutralPlayerRelation", 
        "HostilePlayerRelation",
        "AlliedPlayerRelation",
        "repairequip",
        "plotaudio",
        "npc_type",
        "continuouscharge",
        "todaycharge",
        "BankLevel",
        "BankBonus",
        "HallLevel",
        "HallMaintain",
        "HallMember",
        "MilitaryHouseLevel",
        "MilitaryHouseCultivate",
        "MilitaryHouseSkillSetting",
        "ShopLevel",
        "TavernLevel",
        "endlesstowerdaily",
        "roomsettings",
        "familybuilding",
        "targetrewards",
        "jumpsetting",
        "itemtrack",
        "commodities",
        "rank_menu",
        "rank_type",
        "automedicine",
        "opensystem",
        "daily_task_wuhuigu_group",
        "daily_task_wuhuigu_killnpc",
        "daily_task_family_group",
        "daily_task_family_target",
        "daily_task_group",
        "daily_task_target",
        "daily_task_target_process",
        "daily_task_team_group",
        "daily_task_team_target",
        "daily_task_team_target_process",
        "playerProfile",
        "sectiondata",
        "teamtarget",
        "predefinedteamtarget",
        "dodgesetting",
        "downreward",
        "guessgame_question",
        "forbidtransmitskill",
        "familyactivity",
        "chatfilter",
        "message_push.json",
        "leveldesign",
        "bagextend",
        "exchangecategorydes",
        "exchangecommodities",
        "exchangebasedefine",
        "BagAndDepot",
        "autopropertydata",
        "map_toolbar",
        "expressionname",
        "expressionlist",
        "wordmap",
        "offlineitem",
        "groupitemdata",
        "quickuseitemontips",
        "autofigntskilldata",
        "treasuremap_pos",
        "sectionprogress",
        "pointshopStructure",
        "ActiveEvent",
        "screeningdata",
        "WorldBoss",
        "weekmonthdata",
        "FastReminder",
        "familyTrasmitExperience",
        "gemShowData",
        "welfareItem",
        "taskguess",
        "screeningdata_box",
        "BankDonate",
        "helpKind",
        "helpProject",
        "FightPowerGrade",
        "actvitytrack",
        "exenchant_enhance", 
        "exenchant_gem",
        "weekranknumdata",
        "sfx",
        "anchorGift",
        "Rank_Award",
        "familybattlemap",
        "redpacket",
        "timermbbox",
        "vip_buynum",
        "vip",
        "cards",
        "cardmagics",
        "cardsolder",
        "helpPercent",
        "weekcalendar",
        "teammessagedata",
        "npcrefreshOne",
        "s2cProtocolName",
        "AttributeTips",
        "material",
        "materialaward",
        "materialtype",
        "PreLoadScene",
        "teamfollow2mission",
        "c_jumpwordtext",
        "cardshoprefreshtime",
        "c_showskilltips",
        "c_showuitips",
        "c_showuiactiviytips",
        "c_scensechangecfg",
        "uimodelcamerainfo",
        "task_teach_info",
        "carnivalmodel",
        "carnivalreward",
        "carnivaltask",
        "itemnpc",
        "cultivate",
        "fenjin_group",
        "fenjin_target",
        "fenjin_target_process",
        "familydaily_group",
        "familydaily_target",
        "familydaily_target_process",
        "singleworldboss",
        "smallworldboss",
        "homeworldboss",
        "homeworldboss_global",
        "equipinherit",
        "welfarelockbox",
        "erasepicture",
        "innertestcharge",
        "task_modeldisplay",
        "ranktypedata",
        "rankimprove",
        "surpriseRecharge",
        //新聊天
        "chatcost",
        "chatvipdiscount",
        "vipcount",
        "pushmsg",
        "dayrecharge",

        "quench",
        "quenchskill",
        "attriblevel",
        "attribtype",
        "familbattleshow",
        "familyModelShow",
        "familybattleawardshow",
        "ghostegg",
        "propose",
        "godrobotroll",
        "godrobotskill",
        "couplefight",
        "couplefightlaward",
        "godrideskill",
        "singlerecharge",
        "randawardname",
        "lockmonstertowerroom",//锁妖塔
        "lockmonstertoweraward",
        "lockmonsterdefine",
        "littledemon",     
        "warpitemshow",
        "expactivestatistics", 
        "changejob",
        "changejobmagic",
        "godrideenhant" ,
        "godrobotenhant",
        "godweaponenhant",
        "wingenhant",

        //大决战
        "fund_godequip",
        "fund_godweapon",
        "fund_ride",
        "profit_godequip",
        "profit_godweapon",
        "profit_ride",
        //聚贤庄
        "freevipexp",
        //套装
        "suitedefine",
        "suiteinfo",
        "suitemagic",
        "suitecost",

        //运营转盘活动
        "luckylotteryawards",       //运营转盘活动
        "luckylotteryconditions",   //运营转盘活动
        //增益活动
        "generalinspire",
        //金银塔
        "goldsilvertower",          //抽奖层数
        "goldsilvertowercost",      //抽奖层数消耗

        //新展示
        "mask",                     //"新展示-面具"
        "chop",                     //"新展示-印章"
        "mantle",                   //"新展示-佩饰"
        "horse",                    //"新展示-坐骑"
        "godrideequip",             //神兵坐骑装备it
        "SeriesLevelInfo",          //武魂称号文件
        "SeriesSkillInfo",          //武魂技能文件
        "SeriesShowItem",           //武魂材料文件
        "SeriesShowSkillIcom",      //武魂状态文件
        "wulintype",                //武林宝鉴类型
        "wulinrankmodel",           //武林宝鉴模型展示
        //金蛋
        "dasongtask",               //金蛋
        "eggrankmodel",             //金蛋
    };
    /// <summary>
    /// Tables parsed on the main thread by ParseCfg after the worker is finished, in this order,
    /// through the same ResourceReadyCallback and LoadTableData path. A name listed here that is
    /// absent from the loaded assets is skipped without taking one off mCount. The array's length
    /// is part of m_maxCount.
    /// </summary>
    private string[] mMainThreadLoadTables = new string[]
    {
        "newbieGuide",
        "specialmobile",
    };


    //--------------------
    Dictionary<string, TextAsset> m_allassets = new Dictionary<string, TextAsset>();
    /// <summary>
    /// Parallel lists: entry i of mTextNames names the bytes in entry i of mTextBytes. ParseCfg
    /// fills both on the main thread before starting the worker, which afterwards only reads them.
    /// </summary>
    private List<string> mTextNames = new List<string>();
    private List<byte[]> mTextBytes = new List<byte[]>();
    //--------------------
    public void StartLoad()
    {

		// Entry point of the load. It prefers a Settings.unity3D file under the document path,
		// used only when HttpDownLoad.compareMD5 accepts it. Otherwise it asks the resource
		// manager for the "settings" assets.
		string name = "Settings";
		string abName = "Settings.unity3d";
		byte[] data = null;
		if (HttpDownLoad.compareMD5(Utils.GetDocumentPath() + "Settings.unity3D"))
		{
			data = Utils.ReadFile(Utils.GetDocumentPath() + "Settings.unity3D");
		}
		// data stays null when the MD5 check fails, and that sends loading down the
		// resource-manager branch below.
		if ( data != null )
		{
			
			// The bundle is built from the bytes in memory. ResourceReadyCallbackInOne loads its
			// text assets, and StartCoroutine runs ParseCfg up to its first yield before
			// returning. By the next line the assets are indexed and the background tables' bytes
			// are already copied.
			AssetBundle ab = AssetBundle.LoadFromMemory(data);
			//遍历所有的资源  
			ResourceReadyCallbackInOne(abName, name, ab, string.Empty);
			// Unload(false) frees the bundle's own data but keeps the TextAssets already loaded
			// from it. m_allassets and the later ParseCfg steps still use those assets.
			ab.Unload(false);
			
		}
		else
		{
			

			// The callback receives the bundle name and the loaded objects. If the object array is
			// null, resourceReadyCallback falls back to downloading the bundle directly through
			// AssetBundleManager.
			ResourceManager<UnityEngine.Object,ManyMgrs.SimpleGeneralResMgr>
				.GetInstance()
				.LoadAllAssets("settings", new Action<string, UnityEngine.Object[]>( resourceReadyCallback ) );
		}




    }
    /// <summary>
    /// Completion handler for the download requested by the other resourceReadyCallback overload.
    /// When rRequest.error is set, nothing further happens, so ParseCfg is not started from this
    /// path.
    /// </summary>
    private void resourceReadyCallback( AssetRequestData rRequest )
    {
        if (string.IsNullOrEmpty(rRequest.error))
        {
            // try unload 
            Type t = AssetBundleManager.GetInstance().GetType();
            // GetLoadedAssetBundle is looked up by reflection among the non-public instance
            // methods of AssetBundleManager and invoked with the bundle name. InvokeMember throws
            // if no such method matches.
            var gotAssetBundleFunc = t.InvokeMember(@"GetLoadedAssetBundle",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.InvokeMethod
                , null, AssetBundleManager.GetInstance(), new object[] { rRequest.mAssetBundleName });

            // A null result means no loaded bundle came back under that name. In that case neither
            // parsing nor the release happens.
            if (gotAssetBundleFunc != null)
            {
                // The bundle name serves as both path and name. ResourceReadyCallbackInOne casts
                // the object back to AssetBundle and loads all of its TextAssets.
                ResourceReadyCallbackInOne(rRequest.mAssetBundleName, rRequest.mAssetBundleName, gotAssetBundleFunc as UnityEngine.Object, @"");
                // The release comes only after ResourceReadyCallbackInOne returns. By then
                // ParseCfg has indexed the assets and copied the background tables' bytes.
                AssetBundleManager.GetInstance().ReleaseBundle(rRequest.mAssetBundleName);
            }
        }
    }

    /// <summary>
    /// Handles the resource manager's LoadAllAssets result for "settings". When objects are
    /// supplied they are passed straight on; when the array is null the method falls back to
    /// requesting the bundle itself.
    /// </summary>
    private void resourceReadyCallback( string buddleName, UnityEngine.Object[] obj )
    {
        string settingName = "settings";

        if (obj == null)
        {
            // The request object is taken from CSPool rather than allocated. It is keyed by the
            // settings name and that name's StringToHashPool hash, and queued as
            // eAssetLoadQueue.Normal.
            AssetRequestData rRequest = CSPool<AssetRequestData>.GetInstance().Spawn();
            
            rRequest.Init(settingName,
                null,
                null,
                null,
                StringToHashPool.GetHash(settingName),
                0, eAssetLoadQueue.Normal);

            // The return skips the dispatch below. The work resumes in the AssetRequestData
            // overload once AssetBundleManager reports the download.
            AssetBundleManager.GetInstance().DownloadAssetBundle(rRequest, new AssetBundleLoadResultCallback(this.resourceReadyCallback));
            return;
        }

        // obj is null on this call, so ResourceReadyCallbackInOne takes its objs branch and casts
        // each element to TextAsset.
        ResourceReadyCallbackInOne( settingName, settingName, null, string.Empty, obj);
    }

    
    /// <summary>
    /// Parses one table from raw bytes and dispatches it. The worker thread calls it for every
    /// copied mTables entry, and ParseCfg calls it on the main thread for the main-thread tables.
    /// </summary>
    public void ResourceReadyCallback(string path, string name, byte[] data, string customData)
    {
        // Only the text path decodes the bytes as UTF-8. LoadTableData still receives the original
        // byte array unchanged.
        string txt = System.Text.Encoding.UTF8.GetString(data);

        // This uses Contains, not EndsWith, so any name with ".json" anywhere goes to
        // LoadJsonData. That method receives the decoded text with its quotes intact and is not
        // table-parsed.
        if (name.Contains(".json"))
        {
            LoadJsonData(name, txt, customData);
            return;
        }

        // Every double quote is stripped, including any inside field values, before TableFile
        // splits the text. Loaders that take data instead of lines still see the quotes, because
        // the bytes are not touched.
        txt = txt.Replace("\"", string.Empty);   //移除双引号
        // A fresh TableFile is made per table; AnalyzeString returns one string array per parsed
        // line.
        TableFile tableFile = new TableFile(name);
        List<string[]> lines = tableFile.AnalyzeString(txt);
        // Set after parsing and before dispatch, so it names the current table for the whole of
        // LoadTableData.
        mCurFileName = path;
        // Both the parsed rows and the raw bytes are passed on. Each case in LoadTableData picks
        // the form its loader takes.
        LoadTableData(name, lines, data, customData);
    }

    /// <summary>
    /// Same parse-and-dispatch as the byte overload, but for a TextAsset object and without the
    /// JSON branch. The text comes from TextAsset.text and the bytes from TextAsset.bytes.
    /// </summary>
    public void ResourceReadyCallback(string path, string name, UnityEngine.Object obj,string customData)
    {
        // obj must be a TextAsset: the as-cast yields null for any other object, and reading .text
        // on null throws.
        string txt = (obj as TextAsset).text;
        txt = txt.Replace("\"", string.Empty);   //移除双引号
        TableFile tableFile = new TableFile(name);
        List<string[]> lines = tableFile.AnalyzeString(txt);
        mCurFileName = path;
        // These bytes are read from the asset itself, so they still contain the quotes removed
        // from txt above.
        byte[] data= (obj as TextAsset).bytes;
        LoadTableData(name, lines, data, customData);
    }

    /// <summary>
    /// Builds the name-to-asset map that every later load step reads, then starts ParseCfg. When
    /// obj is given it is expected to be an AssetBundle; otherwise the objs array supplies the
    /// assets.
    /// </summary>
    public void ResourceReadyCallbackInOne(string path, string name, UnityEngine.Object obj, string customData, UnityEngine.Object[] objs = null)
    {
        // If both obj and objs are null, assets stays null and the map is left empty. ParseCfg
        // still runs and counts every mTables entry as missing.
        TextAsset[] assets = null;
        // obj takes priority: when both are given, objs is ignored.
        if (obj != null)
        {
            AssetBundle ab = obj as AssetBundle;
            assets = ab.LoadAllAssets<TextAsset>();
        }
        else if(objs!=null)
        {
            // Elements that are not TextAssets become null entries in this array.
            assets = new TextAsset[objs.Length];
            for (int i = 0; i < objs.Length; i++)
            {
                assets[i] = objs[i] as TextAsset;
            }
        
        }
        // The map is cleared before refilling, so a second load replaces the previous map rather
        // than merging with it.
        m_allassets.Clear();
        if (assets != null)
        {
            for (int i = 0; i < assets.Length; ++i)
            {
                string px = assets[i].name;
                // Keyed by asset name, which is the exact string that mTables,
                // mMainThreadLoadTables and the case labels are matched against. When two assets
                // share a name, the later one wins.
                m_allassets[px] = assets[i];
            }
        }
        // StartCoroutine runs ParseCfg immediately up to its first yield. The background tables'
        // bytes are therefore copied and the worker started before this method returns.
        StartCoroutine(ParseCfg());
    }
    #region 多线程加载配置表

    /// <summary>
    /// Body of the worker thread. It parses every copied table in mTables order, so each
    /// LoadTableData handler for those tables runs off the main thread. Moving a name between the
    /// two table arrays changes which thread runs its loader.
    /// </summary>
    void MulitThreadParseCgf()
    {
        for (int i = 0; i < mTextNames.Count; i++)
        {
            // The asset name is passed as both path and name. It matches the mTables entry because
            // the map is keyed by that name.
            ResourceReadyCallback( mTextNames[i], mTextNames[i], mTextBytes[i], string.Empty);
        }
    }


    #endregion

    /// <summary>
    /// Runs the whole load as a main-thread coroutine: copy the bytes, start the worker, wait, load
    /// the main-thread tables, then load the other systems. Each yield returns UpdateProgress(), a
    /// bool, which Unity treats as "resume next frame", so the progress bar is updated before every
    /// pause.
    /// </summary>
    IEnumerator ParseCfg()
    {
        // Copies only the bytes the worker needs, in mTables order, so the worker reads these
        // lists and never touches m_allassets or the TextAssets.
        for (int i = 0; i < mTables.Length; i++)
        {
            TextAsset asset = null;
            // Lookup is exact and case-sensitive, so a table whose asset name differs in case
            // counts as missing.
            if (m_allassets.TryGetValue(mTables[i], out asset))
            {
                mTextNames.Add(asset.name);
                mTextBytes.Add(asset.bytes);
            }
            else
            {
                // A missing table still uses up its unit of mCount, so the progress bar and the
                // wait below add up as if it had loaded.
                mCount -= 1;
            }
        }

        // No Join is used. The coroutine learns the worker has finished only through mCount.
        Thread thread = new Thread(MulitThreadParseCgf);
        // As a background thread, it does not keep the process alive on exit.
        thread.IsBackground = true;
        thread.Start();

        // Waits until one has been taken off mCount for every entry in mTables.
        // At that point only the main-thread tables and the other steps remain. For example, with
        // m_maxCount 323, the loop exits once mCount reaches 23 (23 - 2 = 21).
        while (mCount - mMainThreadLoadTables.Length > m_otherCfgCount)
        {
            // Each pass updates the bar and waits a frame, so the main thread keeps rendering
            // while the worker parses.
            yield return UpdateProgress();
        }

        // Called only once the wait has ended. By then the worker has handed MapManager its
        // tables, such as mapid_level, maplist, transmit and wordmap.
        MapManager.Instance.StartLoad();
        // Main-thread tables use the same parse and dispatch as the worker, with a frame yielded
        // after each one that is found.
        for (int i = 0; i < mMainThreadLoadTables.Length; ++i)
        {
            TextAsset asset = null;
            if (m_allassets.TryGetValue(mMainThreadLoadTables[i], out asset))
            {
                // Runs LoadTableData on the main thread, which takes this table's unit off mCount.
                ResourceReadyCallback(asset.name, asset.name, asset.bytes, string.Empty);
                yield return UpdateProgress();
            }
        }

        // From here on, each system receives the whole asset map and looks up its own files in it.
        // Each step is followed by one decrement and a frame yield.
        NpcCtrlManager.Instance.StartLoad(m_allassets);
        // These decrements use up the units reserved by m_otherCfgCount, moving the bar toward its
        // 0.9 ceiling.
        mCount -= 1;
        yield return UpdateProgress();


        FactionSetting.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        PlayerRandName.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        LifeSkillManager.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        PlayerSetting.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        TitleSetting.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        AchieveSetting.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        WardrobeSetting.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        PetsSetting.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        EngergyTipInfo.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        AuctionSetting.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        FamilyBountySetting.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        TelescopicPanelItemInfo.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        FamilyBossRankSetting.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        ModelLoadSetting.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        WingSystemSetting.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        // GrandceremonySettings has already received several tables from LoadTableData on the
        // worker. This call reads its rank configuration from the map.
        Singleton<GrandceremonySettings>.Instance.LoadRankConfigers(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        Singleton<CoupleRingMgr>.Instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

		// Same pattern as the steps above: load from the map, take off one unit, yield a frame.
		IAPManager.Instance.StartLoad (m_allassets);
		mCount -= 1;
		yield return UpdateProgress ();
        // Logged before the Lua and task steps, which still follow.
        Debug.Log("table load over");

        // useLua is copied from ConstDefineMgr, which was filled from constDefine_c on the worker.
        // That table is done by now because the wait loop only exits after its unit was taken. The
        // flag is set before LuaScriptBehaviour.StartLoad is called.
        LuaScriptMgr.Instance.useLua = ConstDefineMgr.Instance.mScSwitch;
        // LuaScriptBehaviour.instance is read directly here, so it must already be set when
        // ParseCfg reaches this step.
        LuaScriptBehaviour.instance.StartLoad(m_allassets);
        mCount -= 1;
        yield return UpdateProgress();

        // TaskManager loads without the asset map. task_def and task_type were already handed to
        // TaskSetting and TaskTypeSetting on the worker.
        TaskManager.Instance.StartLoad();
        mCount -= 1;
        yield return UpdateProgress();

        // Last step of the load. The coroutine ends after this frame yield.
        DailyTaskMgr.ReadTaskData();
        mCount -= 1;
        yield return UpdateProgress();
    }

    /// <summary>
    /// Maps the remaining work onto the 0 to 0.9 span of the loading screen and returns true, so
    /// ParseCfg can yield its result as a one-frame wait.
    /// </summary>
    bool UpdateProgress()
    {
        // Example: with m_maxCount 323 and mCount 23, (323 − 23) / 323 × 0.9 = 300 / 323 × 0.9 ≈
        // 0.836.
        SceneLoading.Instance.SetFakeProgress(((m_maxCount - mCount) / m_maxCount) * 0.9f);
        return true;
    }

    /// <summary>
    /// Hands one parsed table to its owner, chosen by exact, case-sensitive name. It runs on the
    /// worker thread for mTables entries and on the main thread for mMainThreadLoadTables entries.
    /// Each loader takes either the quote-stripped rows (lines) or the original bytes (data).
    /// </summary>
    private void LoadTableData(string name, List<string[]> lines,byte[] data,string customData)
    {
        // A new table needs its name both in one of the two table arrays and as a case here;
        // otherwise it is counted but never loaded.
        switch (name)
        {
            case "constDefine_c":
                ConstDefineMgr.Instance.InitData(lines);
                break;
            case "Level_Info":
                LevelData.instance.LoadLevelInfo(lines);
                break;
            case "protocol_size":
                Networking.GameServerProtocolSize.Load(lines);
                break;
            case "systemopen":
                //开启系统配置表加载
                UIManager.Instance.LoadTable(lines);
                break;
            case "task_def":
                TaskSetting.Instance.LoadTaskDef(data);
                break;
            case "task_type":
                TaskTypeSetting.Instance.LoadTaskType(data);
                break;
            case "skill":
                FightSkillManager.instance.Init(data);
                break;
            case "skillenchant":
                SkillEnhantManager.Instance.LoadConfig(data);
                break;
            case "skillsetting":
                FightSkillManager.instance.InitFightSkillSetting(data);
                break;
            case "npc":
                NpcSetting.InitNpcData(data);
                break;
            case "missile":
                MissileSetting.Init(data);
                break;
            case "stateeffect":
                StateEffectManager.instance.InitSetting(data);
                break;

            // Every item-related table goes to ItemSetting.Load together with its name, so that
            // loader must tell the tables apart by name.
            case "scriptitem":
            case "meleeweapon":
            case "rangeweapon":
            case "armor":
            case "medicine":
            case "skillitem":
            case "goldequip":
            case "goldinfo":
            case "greenequip":
            case "greeninfo":
            case "equiplvldiff":
            case "amulet":
            case "belt":
            case "boots":
            case "cuff":
            case "helm":
            case "necklace":
            case "pendant":
            case "ring":
            case "enhanceinfo":
            case "attribgrow":
            case "cdtype":
            case "succinctinfo":
            case "token":
            case "book":
            case "zhen":
            case "signet":
            case "gem":
            case "opensketcost":
            case "gemuplevelcost":
            case "taskquest":
            case "repairequip":
            case "batchuse":
            case "equipinherit":
            case "warpitemshow":
            case "mask":
            case "chop":
            case "mantle":
            case "horse":
                // Passing name is what lets this one call serve all of the labels above it.
                ItemSetting.Load(name, data);
                break;
            case "mapid_level":
                MapManager.Instance.LoadMapLevel(data);
                break;
            case "mapid_camp":
                MapManager.Instance.LoadMapCamp(data);
                break;
            case "map_toolbar":
                MapManager.Instance.LoadMapToolbar(data);
                break;
            case "transmit":

                MapManager.Instance.LoadTransmitData(data);

                break;
            case "maplist":
                MapManager.Instance.LoadMapList(data);
                break;
            case "revivepos":
                MapManager.Instance.LoadRevivePos(data);
                break;
            case "forbiddenitem_mapstate":
                MapManager.Instance.LoadMapForbitItem(data);
                break;
            case "chuansongfu":
                MapManager.Instance.LoadChuanSongFuData(data);
                break;
            case "chuansongnpc":
                MapManager.Instance.LoadCheFuData(data);
                break;
            case "nativeplace":
                MapManager.Instance.LoadNativeMapInfo(data);
                break;
            case "stringtable":
                StringsMgr.Init(lines);
                break;
            case "talkCamFiled":
                Singleton<CamFieldViewOfTalk>.Instance.Load(lines);
                break;
            case "slTips":
                Singleton<SLTipsDataMgr>.Instance.LoadData(lines);
                break;
            case "quicklyItem":
            case "roleDescription":
                TabLoader.Load(name, lines);
                break;
            case "specialstate":
                SpecialStateMgr.Instance.Init(data);
                break;
            case "objdata":
                ObjManager.Instance.Init(data);
                break;
            case "magicattrib":
                MagicDesc.MagicAttLoader(data);
                break;
            case "resnameid":
                ItemSetting.LoadResNameToId(lines);
                break;
            case "uimutex":
                UIManager.Instance.InitUIMutex(lines);
                break;
            case "abilitytitle":
                AbilityTitleMgr.Load(data);
                break;
            case "abilitymagic":
                AbilityTitleMgr.LoadMagic(data);
                break;
            case "expactivestatistics":
                ActivityMgr.Instance.LoadActivityNotice(lines);//联服活动
                break;
            case "activitymaintype":
                ActivityMgr.Instance.LoadActivityTitle(data);
                break;
            case "activity":
                ActivityMgr.Instance.LoadActivity(data);
                break;
            case "activityawards":
                ActivityMgr.Instance.LoadActivityValue(data);
                break;
            case "schedule":
                ActivityMgr.Instance.LoadActivityBaseInfo(data);
                break;
            // newbieGuide reaches this case from the main-thread pass in ParseCfg, not from the
            // worker.
            case "newbieGuide":
                NewbieGuideManager.Instance.LoadTable(lines);
                break;
            case "BagSelectKindName":
                BagInfo.Instance.LoadKindName(data);
                break;
            case "BagSelectKind":
                BagInfo.Instance.LoadKindIndex(data);
                break;
            case "BagSort":
                BagInfo.Instance.LoadBagSortData(data);
                break;
            case "MallStructure":
                Singleton<IIBShop.IBShopWareSettingMgr>.Instance.LoadBaseData(data);
                break;
            case "warelist":
                Singleton<IShop.ShopWareSettingDataMgr>.Instance.LoadWareList(data);
                break;
            case "clearskillcost":
                Singleton<ClearSkillCostMgr>.Instance.Load(data);
                break;
            case "clearpotentialcost":
                FactionSetting.Instance.LoadClearPotentialCost(data);
                break;
            case "npcgold":
                NpcSetting.LoadNpcGoldTemplate(data);
                break;
            case "YongzheAwardShow":
                Singleton<BraveEVESetting>.Instance.loadConfig(data);
                break;
            case "camprelationinfo":
                NpcSetting.LoadNpcRelationInfo(data);
                break;
            case "npcnamecolor":
                NpcSetting.LoadNpcNameColor(data);
                break;
            case "npc_type":
                NpcSetting.LoadNpcTypeInfo(data);
                break;
            case "camp":
                GalmeNo.CampManager.Instance.LoadCampBaseConfig(data);
                break;
            case "CampRelation":
                GalmeNo.CampManager.Instance.LoadCampRelationConfig(data);
                break;
            case "SelfNpcRelation":
                // One loader serves the four NPC relation tables, told apart by CampRelatonType.
                // The four player relation tables below follow the same pattern.
                GalmeNo.CampManager.Instance.LoadNpcRelationConfig(data, CampRelation.CampRelatonType.Self);
                break;
            case "NeutralNpcRelation":
                GalmeNo.CampManager.Instance.LoadNpcRelationConfig(data, CampRelation.CampRelatonType.Neutral);
                break;
            case "HostileNpcRelation":
                GalmeNo.CampManager.Instance.LoadNpcRelationConfig(data, CampRelation.CampRelatonType.Hostile);
                break;
            case "AlliedNpcRelation":
                GalmeNo.CampManager.Instance.LoadNpcRelationConfig(data, CampRelation.CampRelatonType.Allied);
                break;
            case "SelfPlayerRelation":
                GalmeNo.CampManager.Instance.LoadPlayerRelationConfig(data, CampRelation.CampRelatonType.Self);
                break;
            case "NeutralPlayerRelation":
                GalmeNo.CampManager.Instance.LoadPlayerRelationConfig(data, CampRelation.CampRelatonType.Neutral);
                break;
            case "HostilePlayerRelation":
                GalmeNo.CampManager.Instance.LoadPlayerRelationConfig(data, CampRelation.CampRelatonType.Hostile);
                break;
            case "AlliedPlayerRelation":
                GalmeNo.CampManager.Instance.LoadPlayerRelationConfig(data, CampRelation.CampRelatonType.Allied);
                break;
            case "plotaudio":
                TaskPlotManager.Instance.LoadPlotAudio(data);
                break;
            case "opensystem":
                OpenSystemManager.Instance.LoadOpenSystemData(data);
                break;
            case "targetrewards":
                OpenSystemManager.Instance.LoadTargetRewardData(data);
                break;
            case "BankLevel":
                // The level tables of the family buildings share LoadBaseSetting, keyed by
                // FamilyBuildingType.
                FendeDex.FamilySettingMgr.Instance.LoadBaseSetting(FendeDex.FamilyBuildingType.Bank, data);
                break;
            case "BankBonus":
                FendeDex.FamilySettingMgr.Instance.LoadBankBonus(data);
                break;
            case "HallLevel":
                FendeDex.FamilySettingMgr.Instance.LoadBaseSetting(FendeDex.FamilyBuildingType.Hall, data);
                break;
            case "HallMaintain":
                FendeDex.FamilySettingMgr.Instance.LoadHallMaintain(data);
                break;
            case "HallMember":
                FendeDex.FamilySettingMgr.Instance.LoadHallMemberSetting(data);
                break;
            case "MilitaryHouseLevel":
                FendeDex.FamilySettingMgr.Instance.LoadBaseSetting(FendeDex.FamilyBuildingType.MilitaryHouse, data);
                break;
            case "MilitaryHouseCultivate":
                FendeDex.FamilySettingMgr.Instance.LoadMilitaryHouseCultivate(data);
                break;
            case "MilitaryHouseSkillSetting":
                FendeDex.FamilySettingMgr.Instance.LoadMilitarySkillBaseSetting(data);
                break;
            case "ShopLevel":
                FendeDex.FamilySettingMgr.Instance.LoadBaseSetting(FendeDex.FamilyBuildingType.Shop, data);
                break;
            case "TavernLevel":
                FendeDex.FamilySettingMgr.Instance.LoadBaseSetting(FendeDex.FamilyBuildingType.Tavern, data);
                break;
            case "familyactivity":
                FendeDex.FamilySettingMgr.Instance.LoadFamilyActivity(data);
                break;
            case "familybuilding":
                FendeDex.FamilySettingMgr.Instance.LoadBuildingName(data);
                break;
            case "jumpsetting":
                JumpSetting.LoadData(data);
                break;
            case "itemtrack":
                ItemTrackDataMgr.Load(data);
                break;
            case "commodities":
                ITrading.TradingMarket.LoadItems(data);
                break;
            case "rank_menu":
                RankSetting.Instance.LoadRankMenu(data);
                break;
            case "rank_type":
                RankSetting.Instance.LoadRankType(data);
                break;
            case "automedicine":
                AutoMedicineDataMgr.Load(data);
                break;
            case "daily_task_wuhuigu_group":
                DailyWuhuiguTask.Instance.LoadGroupSetting(data);
                break;
            case "daily_task_wuhuigu_killnpc":
                DailyWuhuiguTask.Instance.LoadTargetSetting(data);
                break;
            case "daily_task_family_group":
                DailyFamilyTask.Instance.LoadGroupSetting(data);
                break;
            case "daily_task_family_target":
                DailyFamilyTask.Instance.LoadTargetSetting(data);
                break;
            case "daily_task_group":
                DailyTask.Instance.LoadGroupSetting(data);
                break;
            case "daily_task_target":
                DailyTask.Instance.LoadTargetSetting(data);
                break;
            case "daily_task_target_process":
                DailyTask.Instance.LoadTargetProcessSetting(data);
                break;
            case "daily_task_team_group":
                DailyTaskTeam.Instance.LoadGroupSetting(data);
                break;
            case "daily_task_team_target":
                DailyTaskTeam.Instance.LoadTargetSetting(data);
                break;
            case "daily_task_team_target_process":
                DailyTaskTeam.Instance.LoadTargetProcessSetting(data);
                break;
            case "playerProfile":
                PlayerProfileSettingMgr.Instance.Load(data);
                break;
            case "sectiondata":
                SectionDataMgr.Load(data);
                break;
            case "dodgesetting":
                DodgeSetting.LoadData(data);
                break;
            case "downreward":
                UIDownloadSubPackage.LoadData(data);
                break;
            case "teamtarget":
                TeamSetting.Instance.LoadTargetSetting(data);
                break;
            case "predefinedteamtarget":
                Singleton<TeamSetting>.Instance.LoadPredefinedTeamTarget(data);
                break;
            case "guessgame_question":
                GuessGameSetting.Load(data);
                break;
            case "forbidtransmitskill":
                FightSkillManager.instance.LoadForbidTransmitSkill(data);
                break;
            case "chatfilter":
                // chatfilter's rows go to two consumers, ChatManager first and then StringFilter,
                // and both receive the same list.
                ChatManager.LoadTable(lines);
                StringFilter.Load(lines);
                break;
            case "bagextend":
                BagInfo.Instance.LoadDepotData(data);
                break;
            case "leveldesign":
                LevelDesignDataMgr.Load(data);
                break;
            case "autopropertydata":
                AutoPropertyDataMgr.Load(data);
                break;
            case "exchangecategorydes":
                ExchangeMgr.Instance.LoadCategoryDes(data);
                break;
            case "exchangecommodities":
                ExchangeMgr.Instance.LoadCommodityData(data);
                break;
            case "exchangebasedefine":
                ExchangeMgr.Instance.LoadCommodityBaseInfo(data);
                break;
            case "BagAndDepot":
                DepotMgr.Instance.LoadDepotTipsData(data);
                break;
			case "expressionname":
				ChatExpressionMgr.Instance.LoadEmoticonNameData(data);
				break;
			case "expressionlist":
				ChatExpressionMgr.Instance.LoadExpressionData(data);
				break;
			case "wordmap":
				MapManager.Instance.LoadCityInfos(data);
				break;
            case "WorldBoss":
                Singleton<WorldBossSetting>.Instance.LoadWorldBoss(data);
                break;
            case "teamfollow2mission":
                TeamFollowBattle.Instance.LoadFile(data);
                break;
            case "erasepicture":
                ErasePictureSetting.Instance.LoadConfig(data);
                break;
            case "singleworldboss":
                Singleton<WorldBossSetting>.Instance.LoadPersonalBoss(data);
                break;
            case "smallworldboss":
                Singleton<WorldBossSetting>.Instance.LoadSmallWorldBoss(data);
                break;
            case "homeworldboss":
                Singleton<WorldBossSetting>.Instance.LoadHomeWorldBoss(data);
                break;
            case "homeworldboss_global":
                Singleton<WorldBossSetting>.Instance.LoadHomeWorldBossGlb(data);
                break;
            case "offlineitem":
                offlineitemDataMgr.Load(data);
                break;
            case "groupitemdata":
                GroupItemDataMgr.Load(data);
                break;
            case "quickuseitemontips":
                QuicklyUseItemMgr.Instance.LoadQuickUseItemData(lines);
                break;
            case "autofigntskilldata":
                AutoFigntSkillDataMgr.Load(data);
                break;
            case "treasuremap_pos":
                TreasureMap.Load(data);
                break;
            case "sectionprogress":
                TaskSectionSetting.LoadEx(data);
                break;
            case "pointshopStructure":
                IPointShop.PointShopSettingMgr.Instance.LoadBase(data);
                break;
            case "ActiveEvent":
                ActivityTipsSettingMgr.Load(data);
                break;
            case "screeningdata":
                ScreeningDataMgr.Load(data);
                break;
            case "FastReminder":
                FastReminderMgr.Instance.Load(data);
                break;
            case "familyTrasmitExperience":
                FendeDex.FamilySettingMgr.Instance.LoadFamilyTransmitInfo(data);
                break;
            case "gemShowData":
                GemManager.Instance.Load(data);
                break;
            case "welfareItem":
                Singleton<WealItemSetting>.Instance.Load(data);
                break;
            case "welfarelockbox":
                Singleton<WealItemSetting>.Instance.LoadWealBoxItems(data);
                break;
            case "taskguess":
                TaskGuessSetting.Load(data);
                break;
            case "screeningdata_box":
                ScreeningboxDataMgr.Load(data);
                break;
            case "BankDonate":
                FendeDex.FamilySettingMgr.Instance.LoadBackDonate(data);
                break;
            case "helpKind":
                HelpInfo.Instance.LoadKindName(data);
                break;
            case "helpProject":
                HelpInfo.Instance.LoadHelpProject(data);
                break;
            case "helpPercent":
                HelpInfo.Instance.LoadHelpPercent(data);
                break;
            case "FightPowerGrade":
                HelpInfo.Instance.LoadFightPowerGrade(data);
                break;
            case "actvitytrack":
                TrackActvityDataMgr.Load(data);
                break;
            case "exenchant_gem":
                BagInfo.Instance.LoadGemAward(data);
                break;
            case "exenchant_enhance":
                BagInfo.Instance.LoadEnhanceAward(data);
                break;
            case "weekranknumdata":
                WeekRankNumDataMgr.Load(data);
                break;
            case "weekmonthdata":
                Singleton<ExclusiveCardSetting>.Instance.LoadTable(data);
                break;
            case "carnivalmodel":
                CarnivalSetting.Instance.LoadModelConfig(data);
                break;
            case "carnivalreward":
                CarnivalSetting.Instance.LoadStepReward(data);
                break;
            case "carnivaltask":
                CarnivalSetting.Instance.LoadConfig(data);
                break;
            case "familybattlemap":
                FendeDex.FamilySettingMgr.Instance.LoadFamilyBattleMap(data);
                break;
            case "Rank_Award":
                RankSetting.Instance.LoadRanakAward(data);
                break;
            case "anchorGift":
                AnchorGiftSetting.Instance.Load(data);
                break;
            case "sfx":
                SfxSetting.Instance.LoadSfxSetting(data);
                break;
            case "redpacket":
                RedPacketMgr.Instance.Load(data);
                break;
                case "timermbbox":
                Singleton<RMBBoxSetting>.Instance.LoadConfig(data);
                break;
            case "vip_buynum":
                VipManager.Instance.LoadBuyNum(data);
                break;
            case "vip":
                VipManager.Instance.LoadVipLevelInfo(data);
                break;
            case "cards":
                Card.CardMgr.Instance.LoadCardInfo(data);
                break;
            case "cardmagics":
                Card.CardMgr.Instance.LoadCardMagic(data);
                break;
            case "cardsolder":
                Card.CardMgr.Instance.LoadSolder(data);
                break;
            case "weekcalendar":
                ActivityMgr.Instance.LoadWeekCalendar(data);
                break;
            case "teammessagedata":
                TeamMessageDataMgr.Load(data);
                break;
            case "npcrefreshOne":
                UIHongMengData.Load(data);
                break;
            case "s2cProtocolName":
                Networking.GameServerProtocolName.Load(data);
                break;
            case "AttributeTips":
                BagInfo.Instance.LoadWxInfo(data);
                break;
            case "material":
                UIMaterialInfo.Instance.LoadMaterialData(data);
                break;
            case "materialaward":
                UIMaterialInfo.Instance.LoadMaterialAward(data);
                break;
            case "materialtype":
                UIMaterialInfo.Instance.LoadMaterialType(data);
                break;
            case "PreLoadScene":
                ScenesPreLoadSetting.LoadScenePreloadSetting(data);
                break;
            case "c_jumpwordtext":
                c_jumpwordtext.Load(data);
                break;
            case "cardshoprefreshtime":
                Card.CardMgr.Instance.LoadShopRefreshTime(data);
                break;
            case "c_showskilltips":
                c_showskilltips.Load(data);
                break;
            case "c_showuitips":
                c_showuitips.Load(data);
                break;
            case "c_showuiactiviytips":
                c_showuiactiviytips.Load(data);
                break;
            case "c_scensechangecfg":
                c_scensechangecfg.Load(data);
                break;
            case "uimodelcamerainfo":
                UIManager.Instance.LoadModelCameraInfo(data);
                break;
            case "task_teach_info":
                TaskTypeSetting.Instance.LoadTeachTaskInfo(data);
                break;
            case "itemnpc":
                UIHongMengTwoData.LoadItemNpc(data);
                break;
            case "cultivate":
                UIHongMengTwoData.LoadCultivate(data);
                break;
            case "fenjin_group":
                DailyTask_two.Instance.LoadGroupSetting(data);
                break;
            case "fenjin_target":
                DailyTask_two.Instance.LoadTargetSetting(data);
                break;
            case "fenjin_target_process":
                DailyTask_two.Instance.LoadTargetProcessSetting(data);
                break;
            case "familydaily_group":
                DailyTask_Famlily.Instance.LoadGroupSetting(data);
                break;
            case "familydaily_target":
                DailyTask_Famlily.Instance.LoadTargetSetting(data);
                break;
            case "familydaily_target_process":
                DailyTask_Famlily.Instance.LoadTargetProcessSetting(data);
                break;
            case "randawardname":
                Singleton<TreasureHuntingSetting>.Instance.LoadTable(data);
                break;
            case "innertestcharge":
                Singleton<LtdRechargeSetting>.Instance.LoadTable(data);
                break;
            case "task_modeldisplay":
                TaskManager.Instance.LoadTaskModelDisplaySetting(data);
                break;
            case "ranktypedata":
                Singleton<GrandceremonySettings>.Instance.LoadRankTypeData(data);
                break;
            case "rankimprove":
                Singleton<GrandceremonySettings>.Instance.LoadRankImproveData(data);
                break;
            case "dayrecharge":
                Singleton<GrandceremonySettings>.Instance.LoadDayRechargeData(data);
                break;
            case "todaycharge":
                Singleton<ContinousRechargeSetting>.Instance.LoadTodayRecharge(data);
                break;
            case "continuouscharge":
                Singleton<ContinousRechargeSetting>.Instance.LoadTotalRecharge(data);
                break;
            case "surpriseRecharge":
                Singleton<ContinousRechargeSetting>.Instance.LoadSurpriseInfo(data);
                break;
            case "chatcost":
                ChatManager.instance.LoadChatCostData(data);
                break;
            case "chatvipdiscount":
                ChatManager.instance.LoadChatVipDiscountData(data);
                break;
            case "vipcount":
                Singleton<IShop.ShopWareSettingDataMgr>.Instance.LoadVipCount(data);
                break;
            case "pushmsg":
                PushMsgManager.Instance.LoadConfig(data);
                break;
            // specialmobile is the other main-thread table, so this loader runs from the coroutine
            // rather than the worker.
            case "specialmobile":
                UIManager.Instance.SpecialMobile(data);
                break;
            case "quench":
                Singleton<RoleRefineSetting>.Instance.LoadQuenchData(data);
                break;
            case "quenchskill":
                Singleton<RoleRefineSetting>.Instance.LoadQuenchSkillData(data);
                break;
            case "attriblevel":
                MagicDesc.AttribLevelLoader(data);
                break;
            case "attribtype":
                MagicDesc.AttribTypeLoader(data);
                break;
            case "familbattleshow":
                Singleton<FamilyBattleShowSetting>.Instance.LoadRewardTable(data);
                break;
            case "familyModelShow":
                Singleton<FamilyBattleShowSetting>.Instance.LoadModelSetting(data);
                break;
            case "familybattleawardshow":
                Singleton<FamilyBattleShowSetting>.Instance.LoadBattleRewardShow(data);
                break;
            case "randomitemex":
                Singleton<SaleTipSetting>.Instance.LoadConfig(data);
                break;
            case "ghostegg":
                GhostSoulManager.Instance.LoadConfig(data);
                break;
            case "propose":
                CoupleManager.Instance.LoadProposeData(data);
                break;
            case "couplefight":
                CoupleManager.Instance.LoadFightData(data);
                break;
            case "couplefightlaward":
                CoupleManager.Instance.LoadFightAward(data);
                break;
            case "endlesstowerdaily":
                Singleton<EndlessTowerSetting>.Instance.LoadDailyConfig(data);
                break;
            case "roomsettings":
                Singleton<EndlessTowerSetting>.Instance.LoadMissionConfig(data);
                break;
            case "godrobotroll":
                Singleton<GodEquipmentManager>.Instance.LoadRollData(data);
                break;
            case "godrobotskill":
                Singleton<GodEquipmentManager>.Instance.LoadGodEquipmentSkillData(data);
                break;
            case "godrideskill":
                GodRideManager.Instance.LoadGodRideSkillData(data);
                break;
            case "singlerecharge":
                Singleton<GrandceremonySettings>.Instance.LoadSingleRechargeData(data);
                break;
            case "lockmonstertowerroom":
                LockMonsterTowerSetting.Instance.LoadMissionConfig(data);
                break;
            case "lockmonsterdefine":
                LockMonsterTowerSetting.Instance.LoadMonsterDefine(data);
                break;
            case "lockmonstertoweraward":
                LockMonsterTowerSetting.Instance.LoadDailyConfig(data);
                break;
            case "littledemon":
                LittleDemonManager.Instance.LoadConfig(data);
                break;
            case "changejob":
                ChangeJobMgr.Instance.LoadChangeJobData(data);
                break;
            case "changejobmagic":
                ChangeJobMgr.Instance.LoadChangeJobAttribs(data);
                break;
            case "fund_godequip":
            case "fund_godweapon":
            case "fund_ride":
                // The three fund tables share one loader and pass their name so it can tell which
                // one is being loaded. The profit tables below do the same.
                Singleton<GrandceremonySettings>.Instance.LoadIvestFundData(name, data);
                break;
            case "profit_godequip":
            case "profit_godweapon":
            case "profit_ride":
                Singleton<GrandceremonySettings>.Instance.LoadIvestProfitData(name, data);
                break;
            case "freevipexp":
                Singleton<GrandceremonySettings>.Instance.LoadFreeVipData(data);
                break;
            case "suitedefine":
                Singleton<SuitManager>.Instance.LoadGroupBaseInfoTable(data);
                break;
            case "suiteinfo":
                Singleton<SuitManager>.Instance.LoadGroupLevelDataTable(data);
                break;
            case "suitemagic":
                Singleton<SuitManager>.Instance.LoadMagicAttribInfo(data);
                break;
            case "suitecost":
                Singleton<SuitManager>.Instance.LoadSuitCost(data);
                break;
            case "luckylotteryconditions":
                Singleton<TurnTableSetting>.Instance.LoadConditionData(data);
                break;
            case "luckylotteryawards":
                Singleton<TurnTableSetting>.Instance.LoadAwardData(data);
                break;
            case "generalinspire":
                ActivityMgr.Instance.LoadActivityBuff(data);
                break;
            case "goldsilvertower":
                GoldAndSilverTowerMgr.Instance.LoadDrawLayerData(data);
                break;
            case "goldsilvertowercost":
                GoldAndSilverTowerMgr.Instance.LoadDrawLevelData(data);
                break;
            case "godrideequip":
                Singleton<GodRideManager>.Instance.LoadRideEquipTable(data);
                break;
            case "SeriesLevelInfo":
                Singleton<SeriesMeridianMgr>.Instance.LoadSeriesLevelInfo(data);
                break;
            case "SeriesSkillInfo":
                Singleton<SeriesMeridianMgr>.Instance.LoadSeriesBookLevelInfo(data);
                break;
            case "SeriesShowItem":
                Singleton<SeriesMeridianMgr>.Instance.LoadMaterialItem(data);
                break;
            case "SeriesShowSkillIcom":
                Singleton<SeriesMeridianMgr>.Instance.LoadMeridianInfo(data);
                break;
                
            case "wulintype":
                Singleton<GrandceremonySettings>.Instance.LoadWulinTypeData(data);
                break;
            case "wulinrankmodel":
                Singleton<GrandceremonySettings>.Instance.LoadWulinRankModelInfo(data);
                break;
            case "dasongtask":
                ActivityMgr.Instance.LoadActTreasureInfo(data);
                break;
            case "eggrankmodel":
                GoldenEggMgr.Instance.LoadRankModelInfo(data);
                break;
            
        }

        // Reached for every name, matched or not. Each table passed in therefore takes one unit
        // off mCount once its loader returns, which the wait loop in ParseCfg relies on.
        mCount -= 1;
    }
    /// <summary>
    /// JSON files skip table parsing. Only message_push.json is kept, stored as raw text in
    /// GameData.Instance.mMessagePush; any other JSON name is only counted.
    /// </summary>
    private void LoadJsonData(string name,string txt,string customData)
    {
        switch(name)
        {
            case "message_push.json":
                GameData.Instance.mMessagePush = txt;
                break;
        }

        // The same single decrement as in LoadTableData, so JSON entries in mTables count toward
        // the wait in ParseCfg.
        mCount -= 1;
    }




    /// <summary>
    /// Exposes a cached setting file to Lua as a table of rows, each row a table of cell strings.
    /// Both levels are indexed from 1, as Lua expects. It returns null and logs an error when no
    /// file comes back for fileName.
    /// </summary>
    public LuaInterface.LuaTable LoadTabFile(string fileName)
    {
        LuaInterface.LuaTable t = null;
        // Comes from LuaScriptBehaviour's cache, so LuaScriptBehaviour.instance must be set before
        // this is called.
        TabFileEx tf = LuaScriptBehaviour.instance.CacheAndGetSettingData(fileName);
        if (tf != null)
        {
            t = LuaScriptMgr.Instance.NewLuaTable();
            // Example: a file with 2 rows and 3 columns gives t[1] and t[2], each holding entries
            // [1] to [3]. The same 1-based numbers are passed to GetString.
            for (int i = 1; i <= tf.rows; i++)
            {
                LuaInterface.LuaTable row = LuaScriptMgr.Instance.NewLuaTable();
                t[i] = row;
                for (int n = 1; n <= tf.columns; n++)
                {
                    // An empty string is the fallback passed to GetString for each cell.
                    string col = tf.GetString(i, n, "");
                    row[n] = col;
                }
            }
        }else
        {
            // The error names the file, and null is returned in that case.
            UnityEngine.Debug.LogError(string.Format("LoadTabFile {0} failed!!!",fileName));
        }

        // Callers get null on failure and need to check it before indexing.
        return t;
    }
}
