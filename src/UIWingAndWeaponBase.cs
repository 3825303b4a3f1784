/*
 * Holds the widgets, state and drawing helpers shared by the wing and god weapon panels, while
 * subclasses supply data by overriding Upgrade, RefreshUI, OnUpGradeResult, SetModel and
 * FastEquip. Clicks route into Upgrade, gated by isAutoBuy_, isAutoUpgrade_ and isMaterialEnough_.
 * SetCost is what keeps item_ and isMaterialEnough_ current. SetExp only records a target fill,
 * and Update animates the bar and its optional effect toward that target each frame. The star
 * count and the displayed model names are remembered between draws, so changes can trigger the
 * star effect and change tips.
 */
using UnityEngine;
using System.Collections.Generic;
using WingSettingData = WingSystemSettingData;

/// <summary>
/// 翅膀 & 神兵 基类
/// </summary>
public class UIWingAndWeaponBase : UIBase
{
    // inspector data

    public UILabel expLabel;                                                // 经验值
    public UISprite expBar;                                                 // 经验值

    public UILabel costCountLabel;                                          // 消耗数量label
    public UILabel xiuweiLabel;                                             // 战斗力label

    public UISprite costItem;                                               // 消耗item icon
    public UISprite checkBox;                                               // 自动购买checkBox

    public GameObject itemPos;                                              // item节点
    public List<UISprite> stars = new List<UISprite>();                     // 星级
    public List<UIWingSystemProperty> propertys = new List<UIWingSystemProperty>(); // 属性
    public UITable table;                                                   // UITable
    public UIScrollView scrollView;                                         // scrollview

    public UIWingSystemBase uiWingSystem;                                   // 翅膀系统
    public UILabel autoUpgradeLabel;                                        // 自动进阶label
    public UILabel requireLevelLabel;                                       // 需要等级label
    public string levelTips;

    public GameObject costNode;
    public GameObject upgradeNode;
    public GameObject maxLevelLabel;

    public GameObject m_redPoint;


    /// <summary>
    /// Starts at -1 and is reset to -1 on disable, so the first SetStars after showing the panel
    /// records the count without playing the effect.
    /// </summary>
    protected int lastStar_ = -1;                                               // 最后一次星级(-1表示没有进入)


    protected ItemIndex itemIndex_;
    protected Item item_;
    protected UIPropItem propItem;

    protected bool isAutoBuy_;
    protected bool isAutoUpgrade_;


    // cached resource name
    protected string currentModelAbName;
    /// <summary>
    /// These stay null until a subclass first draws a model. IsModelChanged and IsEffectChanged
    /// treat null as nothing to compare against.
    /// </summary>
    protected string currentModelResName;
    protected string currentEffectAbName;
    protected string currentEffectResName;


    /// <summary>
    /// Set only by SetCost from the bag count. When it is false and auto buy is off, the upgrade
    /// button shows item tips instead of upgrading.
    /// </summary>
    protected bool isMaterialEnough_;


    protected int AddProgessAudioID;
    protected int AddStarAudioID;
    protected int AddLevelAudioID;
    protected int dressAudioID;


    public virtual void Init()
    {
    }


    /// <summary>
    /// Preloads three of the four sounds at the front of the load queue. ReleaseAudio releases the
    /// same three, so dressAudioID is stored but never preloaded or released.
    /// </summary>
    public void InitAudio(int AddProgessAudioID, int AddStarAudioID, int AddLevelAudioID, int dressAudioID)
    {

        this.AddProgessAudioID = AddProgessAudioID;
        this.AddStarAudioID = AddStarAudioID;
        this.AddLevelAudioID = AddLevelAudioID;
        this.dressAudioID = dressAudioID;

        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PreloadAudio(AddProgessAudioID, eAssetLoadQueue.Front);
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PreloadAudio(AddStarAudioID, eAssetLoadQueue.Front);
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PreloadAudio(AddLevelAudioID, eAssetLoadQueue.Front);
    }


    private void ReleaseAudio()
    {
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().ReleaseById(AddProgessAudioID);
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().ReleaseById(AddStarAudioID);
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().ReleaseById(AddLevelAudioID);
    }


    /// <summary>
    /// 点击事件
    /// </summary>
    /// <param name="obj"></param>
    public override void OnClickEvent(GameObject obj)
    {
        // Dispatch is by the clicked object's name, so these strings must match the widget names.
        // Any other name does nothing.
        switch (obj.name)
        {
            case"CheckBox":
                OnCheckBox(!isAutoBuy_);
                break;

            case "ButtonUpgrade":
                // A shortage blocks the request only when auto buy is off. With auto buy on, the
                // request goes through and the result handler decides the outcome.
                if (!isMaterialEnough_ && !isAutoBuy_)
                {
                    UIManager.Instance.ShowTips(item_);
                    return;
                }
                Upgrade(isAutoBuy_);
                break;

            case "ButtonAutoUpgrade":
                AutoUpgrade(!isAutoUpgrade_);
                break;
        }
    }


    /// <summary>
    /// 进阶
    /// </summary>
    protected virtual void Upgrade(bool isAutoBuy)
    {
    }


    protected void OnCheckBox(bool isAutoBuy)
    {
        isAutoBuy_ = isAutoBuy;
        checkBox.gameObject.SetActive(isAutoBuy);
    }


    /// <summary>
    /// Turning auto upgrade on sends the first request immediately, and later ones come from the
    /// subclass's success handler. Turning it off sends nothing and only stops the chain.
    /// </summary>
    protected void AutoUpgrade(bool isAutoUpgrade)
    {
        isAutoUpgrade_ = isAutoUpgrade;
        if (isAutoUpgrade_)
        {
            Upgrade(isAutoBuy_);
        }
        UpdateAutoUpgradeLabel();
    }


    // 设置星级
    protected void SetStars(int star)
    {
        // star must not exceed stars.Count or indexing throws. With star 3 and five sprites,
        // elements 0 to 2 are shown and 3 and 4 hidden.
        for (int i = 0; i < star; ++i)
        {
            stars[i].gameObject.SetActive(true);
        }

        for (int i = star; i < stars.Count; ++i)
        {
            stars[i].gameObject.SetActive(false);
        }

        // The effect plays on any change, down as well as up, but never on the first call after
        // the panel is shown.
        if (lastStar_ >= 0 && lastStar_ != star)
        {
            PlayEffect();
        }

        lastStar_ = star;
    }


    // 设置经验值
    protected void SetExp(int exp, int maxExp)
    {
        // The bar snaps to the target only on the first call, while mCurExpFillMount is still -1;
        // after that, Update animates the change. For exp 30 and maxExp 120 the target is 0.25.
        expLabel.text = string.Format("{0}/{1}", exp, maxExp);

        mNextExpFillMount = (float)exp / maxExp;
        if (mCurExpFillMount < 0f)
        {
            expBar.fillAmount = mNextExpFillMount;
            mCurExpFillMount = mNextExpFillMount;
        }

    }


    // 设置等级限制
    protected virtual void SetRequireLevel(int level)
    {
        // levelTips is a format string that takes the required level as {0}. The label hides once
        // the player's level reaches the requirement.
        int userLevel = Player.me.GetNpc().level;
        if (level > userLevel)
        {
            requireLevelLabel.gameObject.SetActive(true);
            requireLevelLabel.text = string.Format(levelTips, level);
        }
        else
        {
            requireLevelLabel.gameObject.SetActive(false);
        }
    }


    // 播放升星效果
    protected void PlayEffect()
    {
        // Scans from the end for the highest active star, which is the last one SetStars lit. With
        // zero stars neither the effect nor the sound plays.
        Transform starTransform = null;
        for (int i = stars.Count - 1; i >= 0; --i)
        {
            if (stars[i].gameObject.activeSelf)
            {
                starTransform = stars[i].gameObject.transform;
                break;
            }
        }

        if (starTransform == null)
        {
            return;
        }

        uiWingSystem.PlayEffect(starTransform);

        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayAudioById(AddStarAudioID);
    }


    /// <summary>
    /// 设置属性
    /// </summary>
    protected void SetPropertys(WingSettingData currentCofig, WingSettingData nextConfig, MagicAttrib[] curMagicAttrib, MagicAttrib[] nextMagicAttrib) {
        if(currentCofig == null) {
            return;
        }

        if(nextConfig == null) {
            SetMaxLevelPropertys(currentCofig);
            return;
        }

        // Assumes both arrays share the same order, with propertys and nextMagicAttrib at least as
        // long as curMagicAttrib. A stat that is zero both now and next is hidden.
        for(int i = 0; i < curMagicAttrib.Length; ++i) {
            if(curMagicAttrib[i].value[0] == 0 && nextMagicAttrib[i].value[0] == 0) {
                propertys[i].gameObject.SetActive(false);
            }
            else {
                string propertyName = string.Empty;
                string currentProperty = string.Empty;
                string nextProperty = string.Empty;      

                string currentDesc = UIHelper.GetMagicDesc(curMagicAttrib[i], false);
                currentDesc = UIHelper.ClearColorSymbol(currentDesc);
                // Descriptions are split as name+value once color codes are stripped, and a side
                // that does not split into exactly two parts stays blank. When both sides split,
                // the name from the next description is used.
                string[] currentDescArray = currentDesc.Split('+');

                string nextDesc = UIHelper.GetMagicDesc(nextMagicAttrib[i], false);
                nextDesc = UIHelper.ClearColorSymbol(nextDesc);
                string[] nextDescArray = nextDesc.Split('+');

                if(currentDescArray.Length == 2) {
                    propertyName = currentDescArray[0];
                    currentProperty = currentDescArray[1];
                }

                if(nextDescArray.Length == 2) {
                    propertyName = nextDescArray[0];
                    nextProperty = nextDescArray[1];
                }

                propertys[i].gameObject.SetActive(true);
                propertys[i].SetData(propertyName, currentProperty, nextProperty);
            }
        }
    }


    protected void SetMaxLevelPropertys(WingSettingData config) {

        // Only the first value decides visibility. A description that does not split into two
        // parts leaves its row as it was.
        for(int i = 0; i < config.magicAttrib.Length; ++i) {
            if(config.magicAttrib[i].value[0] == 0) {
                propertys[i].gameObject.SetActive(false);
            }
            else {
                string currentDesc = UIHelper.GetMagicDesc(config.magicAttrib[i], false);
                currentDesc = UIHelper.ClearColorSymbol(currentDesc);
                string[] currentDescArray = currentDesc.Split('+');

                if(currentDescArray.Length == 2) {
                    propertys[i].gameObject.SetActive(true);
                    propertys[i].SetData(currentDescArray[0], currentDescArray[1], string.Empty);
                }
            }
        }

    }


    // 设置消耗
    protected void SetCost(WingSettingData config) {

        // A null row means there is no next level. The cost and upgrade controls hide and the max
        // label shows, while item_ and isMaterialEnough_ keep their last values.
        if(config == null) {
            costNode.SetActive(false);
            upgradeNode.SetActive(false);
            maxLevelLabel.SetActive(true);
            return;
        }

        if(!costNode.activeSelf) {
            costNode.SetActive(true);
        }

        if(!upgradeNode.activeSelf) {
            upgradeNode.SetActive(true);
        }

        if(maxLevelLabel.activeSelf) {
            maxLevelLabel.SetActive(false);
        }

        // GDPL must be four comma-separated integers. Any other count logs and returns before
        // item_ and isMaterialEnough_ update, and a non-numeric part makes Convert.ToInt32 throw.
        string[] itemString = config.GDPL.Split(',');
        if(itemString.Length != 4) {
            Debug.Log("GDPL setting is invalid");
            return;
        }

        ItemIndex cost = ItemIndex.CreateNew(
            System.Convert.ToInt32(itemString[0]), 
            System.Convert.ToInt32(itemString[1]), 
            System.Convert.ToInt32(itemString[2]), 
            System.Convert.ToInt32(itemString[3])
        );
        Item costItem = Item.CreateItem(cost);
        itemIndex_ = cost;
        item_ = costItem;
        // The prop widget is created once under itemPos; later calls only reinitialize it with the
        // new item.
        if(propItem == null) {
            propItem = UIPropItemMgr.Instance.GetPropItem(this, itemPos.transform, Vector3.zero, "item", "NGUI");
        }
        costItem.IsTrak = true;
        propItem.Init(costItem, 5, 0);
        propItem.FastSetClickDefault();

        // 消耗数量
        int currentCount = ItemManager.instance.GetItemNumInBag(cost);
        // An owned count below config.Count is drawn in red and blocks manual upgrades without
        // auto buy. For 3 owned and 5 needed, the label reads 3/5 in red.
        if(currentCount < config.Count) {
            costCountLabel.text = string.Format("[FF0000]{0}/{1}[-]", currentCount, config.Count);
            isMaterialEnough_ = false;
        }
        else {
            costCountLabel.text = string.Format("[FFFFFF]{0}/{1}[-]", currentCount, config.Count);
            isMaterialEnough_ = true;
        }
    }


    // 设置3D形象
    protected virtual void SetModel(int level, WingSettingData currentConfig, WingSettingData nextConfig)
    {

    }


    // 设置战斗力
    protected void SetFightPower(int fightPower)
    {
        xiuweiLabel.bitmapFont = UIManager.Instance.mFightFont;
        xiuweiLabel.text = Global.BattlePointChange(fightPower);
    }


    // 刷新UI
    protected virtual void RefreshUI(int level, int exp)
    {
    }


    /// <summary>
    /// 响应进阶结果
    /// </summary>
    protected virtual void OnUpGradeResult(bool result, int level, int exp)
    {
    }

    /// <summary>
    /// 刷新自动进阶button上的文字
    /// </summary>
    protected void UpdateAutoUpgradeLabel()
    {
        if (isAutoUpgrade_)
        {
            autoUpgradeLabel.text = "停止進階";
        }
        else
        {
            autoUpgradeLabel.text = "自動進階";
        }
    }


    /// <summary>
    /// 模型是否改变
    /// </summary>
    protected bool IsModelChanged(string abName, string resName)
    {
        // Null cached names count as no change. After that, any difference in either name counts
        // as a change, including a change from empty strings to real names.
        if (currentModelAbName == null)
        {
            return false;
        }

        if (currentModelResName == null)
        {
            return false;
        }

        if (currentModelAbName == abName && currentModelResName == resName)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// 特效是否改变
    /// </summary>
    protected bool IsEffectChanged(string abName, string resName)
    {
        // Applies the same rule as IsModelChanged to the cached effect names.
        if (currentEffectAbName == null)
        {
            return false;
        }

        if (currentEffectResName == null)
        {
            return false;
        }

        if (currentEffectAbName == abName && currentEffectResName == resName)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// 快速装备
    /// </summary>
    protected virtual void FastEquip(UIWingSystemFastEquipData args)
    {

    }


    private void OnDisable()
    {
        lastStar_ = -1;
    }


    private void OnDestroy()
    {
        // Sounds are released only when the object is destroyed, not when it is disabled.
        ReleaseAudio();
    }


    /// <summary>
    /// Starts below zero so the first SetExp snaps the bar instead of animating it from empty.
    /// </summary>
    private float mCurExpFillMount = -1;
    private float mNextExpFillMount;
    private GameObject mExpEffect;
    /// <summary>
    /// Parenting the effect under the bar lets Update place it by a local x offset along the fill.
    /// </summary>
    public void SetExpEffect(GameObject gobj)
    {
        mExpEffect = gobj;
        mExpEffect.transform.parent = expBar.transform;
    }
    protected virtual void Update()
    {
        // The fill moves toward the target at 0.85 per second. A target below the current fill is
        // treated as a wrap: the bar climbs to 1, restarts at one step, then climbs to the target.
        // For example, from 0.8 to 0.2 it rises to 1, restarts near zero and stops at 0.2.
        if (mCurExpFillMount != mNextExpFillMount)
        {
            float step = Time.deltaTime * 0.85f;
            if (mCurExpFillMount >= 1)
            {
                mCurExpFillMount = step;
                mCurExpFillMount = mCurExpFillMount > mNextExpFillMount ? mNextExpFillMount : mCurExpFillMount;
            }
            else if (mCurExpFillMount > mNextExpFillMount) 
            {
                mCurExpFillMount += step;
                mCurExpFillMount = mCurExpFillMount > 1 ? 1 : mCurExpFillMount;
            }
            else
            {
                mCurExpFillMount += step;
                mCurExpFillMount = mCurExpFillMount > mNextExpFillMount ? mNextExpFillMount : mCurExpFillMount;
            }
            expBar.fillAmount = mCurExpFillMount;

            if (mExpEffect)
            {
                if (!mExpEffect.activeSelf)
                {
                    mExpEffect.SetActive(true);
                }
                // The effect follows the fill edge: at fill 0.5 on a bar 200 wide, it sits 100
                // units right of the bar's origin.
                mExpEffect.transform.localPosition = Vector3.right * mCurExpFillMount * expBar.width;
            }
        }
        else
        {
            // Once the fill reaches its target, the effect stays hidden until the next change.
            if(mExpEffect && mExpEffect.activeSelf)
                mExpEffect.SetActive(false);
        }
        
    }
}
