/*
 * Drives the in-instance buff panel. It shows or hides each buff row as UIMaterialInfo decides and
 * keeps the score row's grade icon and countdown current. It also toggles the VIP, month-card,
 * life-card and demon-equipment hints and sends buff requests to the server. Task-value, VIP-level
 * and level-loaded messages are heard for the panel's whole lifetime, item additions only while it
 * is enabled. When the score row lacks its icon or label, a UIMaterialTips prefab is loaded
 * asynchronously, placed under the panel, tweened to the anchor and then handed to
 * materialScoreObj. mIsLoadingUI and mMaterialTips together block a second load and let ReleaseRes
 * return the prefab.
 */
using System;

using UnityEngine;
using ManyMgrs;

public class BuyBuffPanel : MonoBehaviour
{
    public UITable itemTable;
    public UIMainGeneralItem materialScoreObj;
    public Transform anchor;

    public GameObject VipObj;
    public GameObject MonthCardObj;
    public GameObject LifeCardObj;
    public GameObject LittleDemonObj;

    bool mIsLoadingUI;
    GameObject mMaterialTips;

    private void Awake()
    {
        // These three handlers are added in Awake and removed in OnDestroy, so they keep running
        // while the panel is disabled.
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        GameMessage<MSG_LevelLoaded>.msgHandlers += OnLevelLoaded;
        Messenger<int>.AddListener("Key_VIPLevelChange", OnVipChange);

        // The rows must be named BuyBuff_1 and BuyBuff_2 with a Sprite/Label child path; those
        // same names feed OnClickEvent, which reads the number after the underscore as the buff
        // type.
        UILabel buff1 = itemTable.transform.Find("BuyBuff_1/Sprite/Label").GetComponent<UILabel>();
        if (buff1)
        {
            buff1.text = "[b]點擊這裡 提高\"傷害\"[/b]";
            buff1.gradientTop = new Color32(251, 255, 210, 255);
            buff1.gradientBottom = new Color32(255, 186, 92, 255);
        }

        UILabel buff2 = itemTable.transform.Find("BuyBuff_2/Sprite/Label").GetComponent<UILabel>();
        if (buff2)
        {
            buff2.text = "[b]點擊這裡 提高\"經驗\"[/b]";
            buff2.gradientTop = new Color32(251, 255, 210, 255);
            buff2.gradientBottom = new Color32(255, 186, 92, 255);
        }
    }

    private void OnDestroy()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
        GameMessage<MSG_LevelLoaded>.msgHandlers -= OnLevelLoaded;
        Messenger<int>.RemoveListener("Key_VIPLevelChange", OnVipChange);
        ReleaseRes();
    }

    /// <summary>
    /// A RechargeVipLevel change refreshes only the recharge hints, while a SceneScore change
    /// rebuilds every row, which also refreshes the score countdown.
    /// </summary>
    void OnTaskValueChange(int groupId, int taskId)
    {
        if (groupId == (int)eTaskGroup.RechargeVipLevel)
        {
            ShowRechargeInfo();
        }
        if (groupId == (int)eTaskGroup.SceneScore)
        {
            InitInfo();
        }
    }

    void OnEnable()
    {
        InitInfo();
        ShowLittleDemon();
        // Item additions are only heard while the panel is visible; the ShowLittleDemon call just
        // above catches up on any missed while it was disabled.
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
    }

    void OnDisable()
    {
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
    }

    void OnAddItem(uint id, byte way)
    {
        Item item = ItemManager.instance.GetItemByID(id);
        // Only the two demon equipment detail types change the hint; every other item is ignored.
        if (item != null && item.IsEquip)
        {
            if (item.index.nDetailType == (int)eGoodsType.DemonAssassin
                || item.index.nDetailType == (int)eGoodsType.DemonRipper)
            {
                ShowLittleDemon();
            }
        }
    }

    /// <summary>
    /// Child order maps to material info type: child i is type i+1, so the first child is type 1.
    /// Hidden rows are deactivated, and repositionNow makes the UITable lay out the remaining rows
    /// again on its next update.
    /// </summary>
    void InitInfo()
    {
        for (int i = 0; i < itemTable.transform.childCount; i++)
        {
            UIMainGeneralItem item = itemTable.transform.GetChild(i).GetComponent<UIMainGeneralItem>();
            int type = i + 1;
            if (UIMaterialInfo.Instance.IsShow(type))
            {
                item.gameObject.SetActive(true);
                if (item.mIcon != null)
                {
                    item.mIcon.gameObject.SetActive(true);
                }
                // The score row's icon shows the current reward level, so level 2 gives sprite
                // score_2. Its text shows the time until the level falls, or from level 5 up the
                // time until leaving the instance.
                if (type == (int)eMaterialInfoType.Score)
                {
                    if (item.mIcon && item.mDes)
                    {
                        int score = UIMaterialInfo.Instance.GetCurRewardLevel();
                        item.mIcon.spriteName = string.Format("score_{0}", score);
                        int time = UIMaterialInfo.Instance.GetNextRewardLevelTime();
                        string strTime = UIHelper.Sec2Min24Format((uint)time);
                        if (score < 5)
                        {
                            // score + 1 is the level the text names; at level 2 it shows
                            // GetScoreString(3), which is A.
                            item.mDes.text = string.Format("[52428a]{0}後降為[fffdf3] {1} [-]級[-]", strTime, GetScoreString(score + 1));
                        }
                        else
                        {
                            item.mDes.text = string.Format("[52428a]{0}後,退出副本[-]", strTime);
                        }
                    }
                    else
                    {
                        // Without both widgets the row cannot be filled here, so the tips prefab
                        // is loaded; TweenPosOver later assigns the loaded icon and label to
                        // materialScoreObj, and LoadUI ignores repeat calls from later InitInfo
                        // runs.
                        LoadUI();
                    }
                }
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
        itemTable.repositionNow = true;
    }

    /// <summary>
    /// Maps levels 1 to 4 to SSS, S, A and B; every other value, including 0 and anything from 5
    /// up, yields C.
    /// </summary>
    string GetScoreString(int score)
    {
        switch(score)
        {
            case 1:
                return "SSS";
            case 2:
                return "S";
            case 3:
                return "A";
            case 4:
                return "B";
            default:
                return "C";
        }
        
    }

    public void OnClickEvent(GameObject obj)
    {
        string[] strArr = obj.name.Split('_');
        switch (strArr[0])
        {
            case "BuyBuff":
                // The suffix is parsed as the buff type, so BuyBuff_2 gives type 2.
                int nType = Convert.ToInt32(strArr[1]);
                BuyBuff(nType);
                break;
            default:
                break;
        }
    }

    void BuyBuff(int nType)
    {

        // Type n is child n-1, matching InitInfo's numbering; the row's icon is hidden on click,
        // and InitInfo shows it again on its next run if the row is still shown.
        UIMainGeneralItem buffSpr = itemTable.transform.GetChild(nType - 1).GetComponent<UIMainGeneralItem>();
        if (buffSpr.mIcon != null)
        {
            buffSpr.mIcon.gameObject.SetActive(false);
        }
        Networking.RemoteProcedureCall.CallServerScript("RequestMaterialCmd", "ApplyGetBuffInfo", nType);
    }
    void ShowRechargeInfo()
    {
        // All VIP hint children are hidden first, so only the one named after ShowVipInfo's value
        // is shown. A negative material type for the current map leaves every hint hidden,
        // including the month and life card objects.
        NGUITools.SetActiveChildren(VipObj, false);

        bool isShowMonth = false;
        bool isShowLife = false;

        int type = UIMaterialInfo.Instance.GetMaterialType(LevelManager.currentMapId);
        if (type >= 0)
        {
            int curValue = 0;
            if (UIMaterialInfo.Instance.ShowVipInfo(type, out curValue))
            {
                Transform vipType = VipObj.transform.Find(curValue.ToString());
                if (vipType)
                {
                    vipType.gameObject.SetActive(true);
                }
            }
            UIMaterialInfo.Instance.ShowMonthAndLifeCard(type, out isShowMonth, out isShowLife);
        }
        
        MonthCardObj.SetActive(isShowMonth);
        LifeCardObj.SetActive(isShowLife);
    }

    void ShowLittleDemon()
    {
        // Same pattern as ShowRechargeInfo: curValue 1 shows the child named tulong, 2 shows
        // yitian, and any other value leaves all children hidden.
        NGUITools.SetActiveChildren(LittleDemonObj, false);

        int type = UIMaterialInfo.Instance.GetMaterialType(LevelManager.currentMapId);
        if (type >= 0)
        {
            int curValue = 0;
            UIMaterialInfo.Instance.ShowLittleDemon(type, out curValue);
            string objName = "";
            if (curValue == 1)
            {
                objName = "tulong";
            }
            else if (curValue == 2)
            {
                objName = "yitian";
            }
            if (!string.IsNullOrEmpty(objName))
            {
                Transform vipType = LittleDemonObj.transform.Find(objName);
                if (vipType)
                {
                    vipType.gameObject.SetActive(true);
                }
            }
        }
    }

    void OnVipChange(int vip)
    {
        ShowRechargeInfo();
    }

    public void OpenRechargeUI()
    {
        UIManager.Instance.OpenUI("UIRecharge");
    }

    public void OpenVipCardUI()
    {
        UIManager.Instance.OpenUI("UIExclusiveCard");
    }

    /// <summary>
    /// The clicked object's name picks the demon type: tulong maps to DemonRipper and yitian to
    /// DemonAssassin. The tips window opens only if a level-1 equipment item of that type is found
    /// and UIManager.mTips exists.
    /// </summary>
    public void RenewDemonEquip(GameObject obj)
    {
        int type = 0;
        if (obj.name.Equals("tulong"))
        {
            type = (int)eGoodsType.DemonRipper;
        }
        else if (obj.name.Equals("yitian"))
        {
            type = (int)eGoodsType.DemonAssassin;
        }
        if (type != 0)
        {
            ItemIndex index = new ItemIndex();
            index.nGenre = (int)ITEM_GENRE.item_equip_general;
            index.nDetailType = type;
            index.nParticular = 1;
            index.nLevel = 1;//1级装备
            Item item = UIMaterialInfo.Instance.FindItem(index);

            UITips tips = UIManager.mTips;
            if (item != null && tips)
            {
                tips.ShowTips(item.id);
                tips.DoBtnEvent(UITips.eBtnType.RenewDemonEquip);
            }
        }
    }

    void OnLevelLoaded(MSG_LevelLoaded param)
    {
        if(LevelManager.loadMapInfo != null)
        {
            // Moving to a map whose type isn't resourcemission returns the loaded tips prefab,
            // while staying in that type keeps it. The recharge hints are refreshed either way,
            // even when loadMapInfo is null.
            if (!LevelManager.loadMapInfo.mapType.Equals("resourcemission"))
            {
                ReleaseRes();
            }
        }
        ShowRechargeInfo();
    }

    /// <summary>
    /// Returns the tips object to the resource manager if one is held, then clears both fields so
    /// that LoadUI can start a fresh load.
    /// </summary>
    void ReleaseRes()
    {
        if (mMaterialTips)
        {
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().
                Release("ui/uimaterialtips", "UIMaterialTips", mMaterialTips);
        }
        mMaterialTips = null;
        mIsLoadingUI = false;
    }

    void LoadUI()
    {
        // Blocks a second load while one is pending or once the prefab is held.
        if (!mMaterialTips && !mIsLoadingUI)
        {
            mIsLoadingUI = true;
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().
                Load("ui/uimaterialtips", "UIMaterialTips", OnUILoadCallback, this);
        }
    }

    /// <summary>
    /// The callback is static, so the panel comes back through rArg. The loaded object is kept only
    /// if it is a GameObject and the panel still exists and still expects it. ReleaseRes clears
    /// mIsLoadingUI, so an object arriving after a release goes back to the resource manager.
    /// </summary>
    static void OnUILoadCallback(UnityEngine.Object rObj, string rAssetBundleName, string rAssetName, System.Object rArg)
    {

        BuyBuffPanel mPanel = rArg as BuyBuffPanel;
        GameObject mTipsObj = rObj as GameObject;
        if (mTipsObj && mPanel && mPanel.mIsLoadingUI)
        {
            mPanel.LoadUIOver(rObj as GameObject);
        }
        else
        {
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().
                Release(rAssetBundleName, rAssetName, rObj);
        }
        mPanel.mIsLoadingUI = false;
    }

    void LoadUIOver(GameObject obj)
    {
        mMaterialTips = obj;
        // The position is read before reparenting, because setting parent keeps the world position
        // and would overwrite the prefab's authored localPosition.
        Vector3 result = mMaterialTips.transform.localPosition;
        mMaterialTips.transform.parent = this.transform;
        mMaterialTips.transform.localScale = Vector3.one;
        mMaterialTips.transform.localRotation = Quaternion.identity;

        var ui = UIManager.Instance.mUIMain;
        // The authored position is treated as relative to the main UI's center. It is converted to
        // world space and then into this panel's space with z zeroed, so the tips start at that
        // spot before tweening.
        result = ui.mCenter.transform.TransformPoint(result);
        result = transform.InverseTransformPoint(result);
        result.z = 0;
        mMaterialTips.transform.localPosition = result;

        // Passing true includes inactive children, so every label gets the UI manager's font.
        foreach (UILabel label in mMaterialTips.GetComponentsInChildren<UILabel>(true))
        {
            label.bitmapFont = UIManager.Instance.mFont;
        }

        {
            TweenTransform ttr = mMaterialTips.GetComponent<TweenTransform>();
            // The tween moves the tips to anchor and then calls TweenPosOver by its string name,
            // so that method must stay public and keep this exact name.
            ttr.onFinished.Add(new EventDelegate(this, "TweenPosOver"));
            ttr.to = anchor;
            ttr.enabled = true;
        }
    }

    /// <summary>
    /// Hands the tips' icon and label to materialScoreObj and moves the tips under it. It then
    /// removes only the tips' UIMainGeneralItem component at once with DestroyImmediate; the
    /// GameObject stays.
    /// </summary>
    public void TweenPosOver()
    {
        if (mMaterialTips)
        {
            UIMainGeneralItem mDestRef = mMaterialTips.GetComponent<UIMainGeneralItem>();
            materialScoreObj.mIcon = mDestRef.mIcon;
            materialScoreObj.mDes = mDestRef.mDes;
            mMaterialTips.transform.parent = materialScoreObj.transform;
            GameObject.DestroyImmediate(mDestRef);
        }
    }
}
