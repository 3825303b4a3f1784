/*
 * Shows the bonus tiers for UpStar and Gem. OpenWindow reads the requested type and shows either a
 * text list of tiers or an effect page. The list is built from BagInfo data and coloured by
 * whether the player's equipment meets each tier. The effect page lists skill effects as buttons
 * after a leading "not activated" entry, renders a copy of the player's avatar into mRotateObj's
 * texture, and plays the selected effect on it through UIModelAddSpecialEffect. Button clicks
 * arrive through OnClickEvent and change the selection, and closing the window releases the model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAwardMagicTips : UIBase
{
    /// <summary>
    /// Count of equipped pieces a star tier needs to be fully met; it colours star rows, picks the
    /// default effect and is shown as the denominator.
    /// </summary>
    private const int MaxEquipCount = 8;//最大部份裝備

    public RotateObj mRotateObj;

    public UISprite mTitleSpr;

    #region AwardObj
    public GameObject mAwardObj;
    public UIScrollView mScrollView;
    public UIGrid mGrid;
    public UILabel mItemTemp;
    #endregion

    #region EffectObj
    public GameObject mEffectObj;
    public UIGrid mEffectGrid;
    public UIButton mEffectBtn;
    public GameObject mEffectActivateObj;
    public UILabel mEffectAwardLaebl;
    #endregion

    private List<string> mDisplayList;
    private int mEffectSelIndex;
    private List<AwardMagicEnhance> mEffectList;

    private UIModelAddSpecialEffect mEffectPlayObj;

    private UIModelArgs mCurModelArgs;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        // Without UIAwardMagicTipsData the star list is shown; any type other than Gem or UpStar
        // opens the effect page.
        UIAwardMagicTipsData data = info.mUIData as UIAwardMagicTipsData;
        if (data != null)
        {
            if (data.SelType == AwardMagicType.Gem)
            {
                DisplayGem();
            }
            else if (data.SelType == AwardMagicType.UpStar)
            {
                DisplayStar();
            }
            else
            {
                DisplayStarEffect();
            }
        }
        else
            DisplayStar();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        ReleaseModel();
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Effect buttons are named "effect_{index}" in OnBtnDisplayCallBack, so the part after the
        // underscore is the row in mEffectList; other names fall through the switch. Clicking the
        // already selected button does nothing.
        string[] datas = obj.name.Split('_');
        switch(datas[0])
        {
            case "effect":
                {
                    int index = int.Parse(datas[1]);
                    if (mEffectSelIndex != index)
                    {
                        SetSelEffectInfo(index);
                    }
                }
                break;
        }
    }

    private void DisplayGem()
    {
        mTitleSpr.spriteName = "font1_xiangqianjiangli";
        mAwardObj.SetActive(true);
        mEffectObj.SetActive(false);

        InitGemAward();
    }

    private void DisplayStar()
    {
        mTitleSpr.spriteName = "font1_shengxingjiangli";
        mAwardObj.SetActive(true);
        mEffectObj.SetActive(false);

        InitUpStarAward();
    }

    private void DisplayStarEffect()
    {
        mTitleSpr.spriteName = "font1_shengxingjiangli";
        mAwardObj.SetActive(false);
        mEffectObj.SetActive(true);

        // Order matters: InitEffectAward creates the buttons and picks mEffectSelIndex, LoadModel
        // creates mEffectPlayObj, and only then can SetSelEffectInfo mark the button and play the
        // effect.
        InitEffectAward();
        LoadModel();
        SetSelEffectInfo(mEffectSelIndex);
    }

    /// <summary>
    /// Adds one row per enhance entry whose attribute is not magic_invalid. The player's count for
    /// the entry's key comes from GetAllEquipEnhance and is 0 when the key is missing.
    /// </summary>
    private void InitUpStarAward()
    {
        mDisplayList = new List<string>();
        Dictionary<int, int> equipCountDic = AwardMagicTips.GetAllEquipEnhance();

        var enumerator = BagInfo.Instance.mAwardMagicEnhanceDatas.GetEnumerator();
        while (enumerator.MoveNext())
        {
            AwardMagicEnhance data = enumerator.Current.Value;
            int haveEquipCount = 0;
            if (equipCountDic.ContainsKey(enumerator.Current.Key))
            {
                haveEquipCount = equipCountDic[enumerator.Current.Key];
            }

            if (data.mAttribute.attribType != MAGIC_ATTRIB.magic_invalid)
                mDisplayList.Add(GetUpStarAwardString(haveEquipCount, data));
        }

        UIHelper.InitItem(mGrid.transform, mItemTemp, mDisplayList.Count, OnDisplayCallBack);
        mGrid.Reposition();
        mScrollView.ResetPosition();
    }

    private void InitGemAward()
    {
        mDisplayList = new List<string>();
        Dictionary<int, int> gemLevelDic = AwardMagicTips.GetAllEquipGemCount();

        var enumerator = BagInfo.Instance.mAwardMagicGemData.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Each gem tier is compared with the count GetGemAboveThisLevel returns for that
            // tier's gem level.
            int haveCount = AwardMagicTips.GetGemAboveThisLevel(gemLevelDic, enumerator.Current.Value.mGemLevel);

            mDisplayList.Add(GetGemAwardString(haveCount, enumerator.Current.Value));
        }

        UIHelper.InitItem(mGrid.transform, mItemTemp, mDisplayList.Count, OnDisplayCallBack);
        mGrid.Reposition();
        mScrollView.ResetPosition();
    }

    /// <summary>
    /// Row 0 is a null placeholder shown as not activated, followed by every enhance entry with a
    /// skill id above 0. The default selection is the last such entry, in enumeration order, whose
    /// equipped count reaches MaxEquipCount. For example, if the second and third added entries
    /// both reach 8, index 3 is chosen; with none, the placeholder stays selected.
    /// </summary>
    private void InitEffectAward()
    {
        mEffectList = new List<AwardMagicEnhance>();
        mEffectList.Add(null);
        mEffectSelIndex = 0;

        Dictionary<int, int> equipCountDic = AwardMagicTips.GetAllEquipEnhance();
        var enumerator = BagInfo.Instance.mAwardMagicEnhanceDatas.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var data = enumerator.Current;
            if (data.Value.mSkillId > 0)
            {
                int haveEquipCount = 0;
                equipCountDic.TryGetValue(enumerator.Current.Key, out haveEquipCount);
                if (haveEquipCount >= MaxEquipCount)
                {
                    mEffectSelIndex = mEffectList.Count;
                }

                mEffectList.Add(enumerator.Current.Value);
            }
        }

        UIHelper.InitItem(mEffectGrid.transform, mEffectBtn, mEffectList.Count, OnBtnDisplayCallBack);
        mEffectGrid.Reposition();

        AwardMagicEnhance selEffect = mEffectList[mEffectSelIndex];
        if (selEffect == null)
        {
            mEffectActivateObj.SetActive(false);
            return;
        }

        mEffectActivateObj.SetActive(true);
        // The activated marker is moved under the default button and placed at a fixed offset from
        // it.
        mEffectActivateObj.transform.parent = mEffectGrid.transform.GetChild(mEffectSelIndex);
        mEffectActivateObj.transform.localPosition = new Vector3(-58, 10, 0);
    }

    /// <summary>
    /// Each row shows its prepared string, and the last row's label hides its first child.
    /// </summary>
    private void OnDisplayCallBack(UILabel label, int index)
    {
        label.text = mDisplayList[index];
        if (index == mDisplayList.Count - 1)
        {
            label.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    private void OnBtnDisplayCallBack(UIButton btn, int index)
    {
        UILabel lbl = btn.GetComponentInChildren<UILabel>(true);
        if (mEffectList[index] == null)
        {
            lbl.text = "[878787]尚未啟動[-]";
        }
        else
        {
            lbl.text = mEffectList[index].mDisplayName;
        }

        btn.name = string.Format("effect_{0}", index);
    }

    private string GetUpStarAwardString(int haveEquipCount, AwardMagicEnhance awardData)
    {
        string desc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(awardData.mAttribute, false));
        string awardStr = GetUpStarAwardString(haveEquipCount, awardData.mEnhance);

        // Highlighted only when the count equals MaxEquipCount, grey otherwise.
        string colorStr = haveEquipCount == MaxEquipCount ? "[9b5c25]" : "[7f7f7f]";

        return string.Format("{0}{1}：{2}{3}", colorStr, awardStr, desc, "[-]");
    }

    /// <summary>
    /// ItemManager.GetStarInfo splits the enhance value into phase and star, which fill the
    /// localized "AwardMagicEnhance" format along with the owned and maximum counts.
    /// </summary>
    private string GetUpStarAwardString(int haveEquipCount, int targetEnhance)
    {
        int star, phase;
        ItemManager.GetStarInfo(targetEnhance, out phase, out star);

        return string.Format(StringsMgr.GetString("AwardMagicEnhance"), phase, star, haveEquipCount, MaxEquipCount);
    }

    /// <summary>
    /// For a tier needing 3 gems of level 5 with 2 owned, the parts are colour "[7f7f7f]", "3顆5級"
    /// and "2/3"; with 3 or more owned the colour is "[9b5c25]".
    /// </summary>
    private string GetGemAwardString(int rCount, AwardMagicGem rMagicGem)
    {
        string colorStr = rCount >= rMagicGem.mNeedGemCount ? "[9b5c25]" : "[7f7f7f]";
        string aboveLevelStr = string.Format("{0}顆{1}級", rMagicGem.mNeedGemCount, rMagicGem.mGemLevel);
        string awardCountStr = string.Format("{0}/{1}", rCount, rMagicGem.mNeedGemCount);
        string desc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(rMagicGem.mAttribute, false));
        return string.Format(StringsMgr.GetString("AwardMagicGem"), colorStr, aboveLevelStr, desc, awardCountStr);
    }

    /// <summary>
    /// Clones the local player's avatar mesh and skeleton into a new AvatarMesh and uses the camera
    /// info keyed by "enhance_" plus the player's skeleton bundle name. The rig hangs under an
    /// outer roleRoot at (1000, 1000, 1000), kept across scene loads, with the model offset 0.76
    /// forward and turned 90° about X.
    /// </summary>
    private void LoadModel()
    {
        ReleaseModel();
        Transform roleRoot = new GameObject("splayer").transform;
        Transform roleAnchor = new GameObject("anchor").transform;
        roleAnchor.parent = roleRoot;
        AvatarMesh avatarMesh = roleAnchor.gameObject.AddComponent<AvatarMesh>();

        AvatarMesh mainAvatarMesh = Player.me.GetNpc().GetActor().GetAvatarMesh();
        avatarMesh.CopyMeshFrom(mainAvatarMesh);
        avatarMesh.SetQuality(SkinQuality.Bone4);
        avatarMesh.updateWhenOffscreen = true;

        avatarMesh.CopySkeletonFrom(mainAvatarMesh);

        UIManager.UIModelCameraInfo modelCameraInfo = UIManager.Instance.GetUIModelCameraInfo(string.Format("enhance_{0}", mainAvatarMesh.GetSkeletonAbName()));

        mCurModelArgs = new UIModelArgs();
        mCurModelArgs.avatarMesh = avatarMesh;
        mCurModelArgs.texture = mRotateObj.GetComponent<UITexture>();
        mCurModelArgs.rotateObj = mRotateObj;
        mCurModelArgs.rootNode = roleRoot.gameObject;

        if (modelCameraInfo != null)
        {
            mCurModelArgs.fieldOfView = modelCameraInfo.fieldofview;
            mCurModelArgs.cameraPosition = modelCameraInfo.position;
            mCurModelArgs.cameraRotation = modelCameraInfo.rotation;
        }

        UIHelper.ShowUIModel(mCurModelArgs);
        mCurModelArgs.camera.cullingMask |= LayerMasks.Vfx;

        Transform realRoleRoot = new GameObject("roleRoot").transform;
        DontDestroyOnLoad(realRoleRoot);
        mCurModelArgs.camera.transform.parent = realRoleRoot;
        roleRoot.parent = realRoleRoot;
        roleRoot.localPosition = 0.76f * Vector3.forward;
        roleRoot.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
        mCurModelArgs.rootNode = realRoleRoot.gameObject;

        realRoleRoot.transform.localPosition = Vector3.one * 1000f;
        // Effects chosen in SetSelEffectInfo are played through this component on the copied
        // avatar.
        mEffectPlayObj = avatarMesh.gameObject.AddComponent<UIModelAddSpecialEffect>();
    }

    private void ReleaseModel()
    {
        if (mCurModelArgs != null)
        {
            UIHelper.ReleaseUIModel(mCurModelArgs);
            mCurModelArgs = null;
        }
    }

    /// <summary>
    /// The old button is reset before mEffectSelIndex changes; when sel equals the old index both
    /// lines hit the same button, which ends up checked. A null entry clears the effect and hides
    /// the label's parent. Otherwise the skill effect plays and the label shows the tier text with
    /// the current equipped count.
    /// </summary>
    private void SetSelEffectInfo(int sel)
    {
        mEffectGrid.transform.GetChild(mEffectSelIndex).GetComponent<UIButton>().normalSprite = "ty_chk01";
        mEffectGrid.transform.GetChild(sel).GetComponent<UIButton>().normalSprite = "ty_chk02";

        mEffectSelIndex = sel;
        AwardMagicEnhance data = mEffectList[mEffectSelIndex];
        if (data == null)
        {
            if(mEffectPlayObj != null)
                mEffectPlayObj.ClearSpecialEffect();
            mEffectAwardLaebl.transform.parent.gameObject.SetActive(false);
            return;
        }

        if (mEffectPlayObj != null)
            mEffectPlayObj.PlaySpecialEffectBySkillId(data.mSkillId);

        Dictionary<int, int> equipCountDic = AwardMagicTips.GetAllEquipEnhance();
        int haveEquipCount = 0;
        equipCountDic.TryGetValue(data.mAawardMagicID, out haveEquipCount);

        mEffectAwardLaebl.transform.parent.gameObject.SetActive(true);
        mEffectAwardLaebl.text = GetUpStarAwardString(haveEquipCount, data.mEnhance);
    }
}

public class UIAwardMagicTipsData : UIData
{
    public AwardMagicType SelType
    {
        get;
        private set;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="type">預計要進行的演示型別</param>
    public UIAwardMagicTipsData(AwardMagicType type)
    {
        SelType = type;
    }
}
