/*
 * Shows a tooltip for one wardrobe entry. OpenWindow takes the selected entry and its wardrobe
 * type from UIWardrobeTipData, builds a 3D preview, then fills the labels. The labels use the
 * player's owned copy of the entry to pick the magic level, list each condition with a non-zero
 * type in a grid, and show an expiry counted in minutes from now. Clothes, weapon and back
 * previews borrow the shared mesh camera and build their own avatar. Horse and mask previews go
 * through a model loader into a texture. CloseWindow tears the preview down and puts the borrowed
 * camera back as it was saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWardrobeTip : UIBase
{
    public UILabel labName;
    public UILabel labCharm;
    public UILabel labDesc;
    public UILabel labMagic;
    public UILabel labTime;

    public UIMainGeneralItem conditionItems;
    public UIGrid conditionGrid;

    public GameObject[] mRoleObjs;
    public RotateObj mRotateObj;

    WardrobeSetting.KWardrobeData mSelectWardrobe;
    KE_WardrobeType selectType;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        // Without UI data the two fields keep whatever they held from an earlier open.
        if (info.mUIData != null)
        {
            UIWardrobeTipData mData = info.mUIData as UIWardrobeTipData;
            mSelectWardrobe = mData.selectItem;
            selectType = mData.mSelectType;
        }
        // ShowModel and RefreshUIData both read mSelectWardrobe and selectType, so those fields
        // must be set above first.
        ShowModel(this);
        RefreshUIData();
    }

    public override void OnClickEvent(GameObject obj)
    {
        // "_"[0] is the underscore char; only the first segment of the button name is matched, so
        // "closeBtn" and "closeBtn_2" both close the window.
        string[] ss = obj.name.Split("_"[0]);
        switch (ss[0])
        {
            case "closeBtn":
                Close();
                break;
            default:
                break;
        }
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
        // ResetModle runs after the base close to give back the mesh camera and free the preview
        // meshes built for this tip.
        ResetModle();
    }
    private void RefreshUIData()
    {
        WardrobeSetting.KWardrobeData tempData = mSelectWardrobe;
        if (tempData == null)
            return;
        labName.text = ItemManager.GetColorStr(tempData.strName,tempData.mQlt,false);
        labDesc.text = tempData.szDesc;

        // The wardrobe for this tab is looked up by the type enum cast to byte.
        WardrobeBase wardBase = Player.me.mWardrobe.GetWardrobe((byte)selectType);
        //魔法属性
        WardrobeItem wardItem = wardBase.GetItem((uint)tempData.nId);
        // The level stays 0 when the player does not own the entry, so the magic text then shows
        // the level-0 attributes.
        byte wardLevel = 0 ;
        if (wardItem != null)
        {
            wardLevel = (byte)wardItem.GetLevel();
        }
        WardrobeSetting.KWardrobeMagicData mData = WardrobeSetting.GetMagicData(tempData.nMagicType, wardLevel);
        // Symbol markup is stripped from the description before it is wrapped in its own colour
        // tag.
        labMagic.text = string.Format("[5B5574]{0}[-]", NGUIText.StripSymbols(UIHelper.GetMagicDesc(mData.sMagicAttrib)));

        // The grid is cleared and rebuilt only when the entry has at least one condition.
        if (tempData.sReqActiveCond.Length>0)
        {
            NGUITools.DestroyChildren(conditionGrid.transform);
            for (int i = 0; i < tempData.sReqActiveCond.Length; i++)
            {
                // Conditions whose type is 0 are skipped, but i still names each child. Conditions
                // 0 and 2 with 1 skipped give children "0" and "2".
                if (tempData.sReqActiveCond[i].eType != 0)
                {
                    GameObject item = conditionGrid.AddChildFromTemplate(conditionItems.gameObject, i+"", false);
                    var general = item.GetComponent<UIMainGeneralItem>();
                    general.mDes.text = string.Format("[5B5574]{0}[-]",WardrobeSetting.GetAdditionDescString(tempData.sReqActiveCond[i]));
                }
            }
        }
        // A timeout of 0 means permanent. Any other value is added as minutes to the local clock,
        // so 1440 shows a date one day ahead.
        if (tempData.sTimeOut.dwTimeout <= 0)
            labTime.text = "有效期：永久";
        else
        {
            DateTime now = DateTime.Now;
            labTime.text = "有效期至"+ GameUtils.ShowYMDTimeString(now.AddMinutes(tempData.sTimeOut.dwTimeout) );
        }
    }
    /// <summary>
    /// Returns the current selection; callers below assume it is set.
    /// </summary>
    WardrobeSetting.KWardrobeData wardSetting
    {
        get {
            if (mSelectWardrobe == null)
                return null;
            return mSelectWardrobe;
        }
    }
    /// <summary>
    /// Picks the clothes entry for the selected entry's faction: the second in the list when there
    /// are two or more, else the first. At least one clothes entry must exist. The weapon preview
    /// takes its cloth colours from it.
    /// </summary>
    WardrobeSetting.KWardrobeData DefaultClothesSetting
    {
        get {
            Dictionary<uint, WardrobeSetting.KWardrobeData> clothesDic = WardrobeSetting.GetWardrobeByJob(KE_WardrobeType.emWARDROBE_CLOTHES, wardSetting.nFactionLimit);
            List<WardrobeSetting.KWardrobeData> clothesList = clothesDic.AsList<uint, WardrobeSetting.KWardrobeData>();
            if (clothesList.Count > 1)
                return clothesList[1];
            return clothesList[0];
        }
    }

    #region Model
    /// <summary>
    /// Holds the mesh camera's local position, euler rotation and scale, in that order, for
    /// ResetCamera to restore.
    /// </summary>
    Vector3[] mMeshCamera = new Vector3[3];
    /// <summary>
    /// A non-null root marks that ShowBodyMesh has borrowed the camera.
    /// </summary>
    GameObject mRoot = null;
    Rect mMeshCameraView;
    float mMeshCameraField;
    AvatarMesh _mMountMesh = null;
    AvatarMesh _mBodyMesh = null;
    AvatarMesh _mWingMesh = null;
    GameObject mRole;

    [SerializeField]
    UITexture mMountModelTex;
    [SerializeField]
    UIAddModelWithEffect mModelLoader;

    /// <summary>
    /// Does nothing without a RotateObj. Hair gets no preview, and any unlisted type returns with
    /// no model.
    /// </summary>
    public void ShowModel(UIBase ui)
    {
        if(!mRotateObj)
            return;
        switch (selectType)
        {
            case KE_WardrobeType.emWARDROBE_CLOTHES:
            case KE_WardrobeType.emWARDROBE_WEAPON:
            case KE_WardrobeType.emWARDROBE_BACK:
                ShowBodyMesh(selectType);
                break;
            case KE_WardrobeType.emWARDROBE_HAIR:
                break;
                
            case KE_WardrobeType.emWARDROBE_HORSE:
                ShowMount();
                break;
            case KE_WardrobeType.emWARDROBE_MASK:
                ShowMask();
                break;
            default:
                return;
        }
    }
    private void ShowBodyMesh(KE_WardrobeType type)
    {
        // The root is reused when it already exists. DontDestroyOnLoad keeps it, and the camera
        // parented under it, alive across scene loads.
        if (mRoot == null)
        {
            mRoot = new GameObject("BodyMeshRoot");
        }
        GameObject.DontDestroyOnLoad(mRoot);
        // The camera's local transform, viewport and field of view are saved before reparenting,
        // because local values change meaning under a new parent.
        Camera cam = UIManager.Instance.meshcamera;
        mMeshCamera[0] = cam.transform.localPosition;
        mMeshCamera[1] = cam.transform.localRotation.eulerAngles;
        mMeshCamera[2] = cam.transform.localScale;
        mMeshCameraView = cam.rect;

        Transform m_meshtransform = cam.transform;
        m_meshtransform.parent = mRoot.transform;
        // The camera is placed 0.93 up and 1.87 forward of the root and turned 180° about Y, so it
        // looks back at the avatar at the root's origin.
        m_meshtransform.localPosition = new Vector3(0f, 0.93f, 1.87f);
        m_meshtransform.localRotation = Quaternion.Euler(new Vector3(0f, -180f, 0f));
        mMeshCameraField = cam.fieldOfView;
        cam.fieldOfView = 75f;
        UIBaseWindow.setCamera(cam, mRotateObj.transform, mRotateObj.transform.parent);
        UIHelper.SetMeshCameraActive(true);

        // The new avatar sits at the root's origin and becomes the rotation target at the end.
        GameObject player = new GameObject("splayer");
        Transform tran = player.transform;
        tran.parent = mRoot.transform;
        mRole = player;
        _mBodyMesh = player.AddComponent<AvatarMesh>();
        _mBodyMesh.SetQuality(SkinQuality.Bone4);
        _mBodyMesh.updateWhenOffscreen = true;
        // For clothes, slot 1 holds the entry's body and slot 2 holds weapon number 1 of the
        // faction; faction 3 gives "Weapon3_001". The colours come from the entry's preview
        // colours.
        if (type==KE_WardrobeType.emWARDROBE_CLOTHES)
        {
            _mBodyMesh.SetMesh(1, 
                ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)wardSetting.nFactionLimit,1,ePlayerActorEquipPart.Body,wardSetting.szResMale), 
                wardSetting.szResMale);
            string weaponRes = string.Format("Weapon{0}_{1:D3}", wardSetting.nFactionLimit, 1);
            _mBodyMesh.SetMesh(2, 
                ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)wardSetting.nFactionLimit, 1, ePlayerActorEquipPart.Weapon, weaponRes), 
                weaponRes);
            _mBodyMesh.SetClothColor(wardSetting.previewColor[0]);
            _mBodyMesh.SetClothSecondColor(wardSetting.previewColor[1]);
            _mBodyMesh.SetHairColor(Color.black);
        }
        else if (type == KE_WardrobeType.emWARDROBE_WEAPON)
        {
            // For a weapon, slot 1 holds the faction's body number 1, for example "Body3_001", and
            // slot 2 holds the entry's weapon. The colours come from the default clothes.
            int mMainClothes = 1;
            string modeRes = string.Format("Body{0}_{1:D3}", wardSetting.nFactionLimit, mMainClothes);
            _mBodyMesh.SetMesh(1,
                ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)wardSetting.nFactionLimit, 1, ePlayerActorEquipPart.Body, modeRes),
                modeRes);
            _mBodyMesh.SetMesh(2,
                ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)wardSetting.nFactionLimit, 1, ePlayerActorEquipPart.Weapon, wardSetting.szResMale),
                wardSetting.szResMale);
            _mBodyMesh.SetClothColor(DefaultClothesSetting.previewColor[0]);
            _mBodyMesh.SetClothSecondColor(DefaultClothesSetting.previewColor[1]);
        }
        else if (type == KE_WardrobeType.emWARDROBE_BACK)
        {
            // For the back, the body and weapon are both number 1 of the faction. The wing is
            // attached later by the coroutine, once the skeleton exposes its wing bone.
            int mMainClothes = 1;
            string resName = string.Format("Body{0}_{1:D3}", wardSetting.nFactionLimit, mMainClothes);
            _mBodyMesh.SetMesh(1, 
                ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)wardSetting.nFactionLimit, 1, ePlayerActorEquipPart.Body, resName),
                resName);
            string weaponRes = string.Format("Weapon{0}_{1:D3}", wardSetting.nFactionLimit, 1);
            _mBodyMesh.SetMesh(2, 
                ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)wardSetting.nFactionLimit, 1, ePlayerActorEquipPart.Weapon, weaponRes),
                weaponRes);
            StartCoroutine(WaitForWingBone(wardSetting));
        }
        // Faction 3 gives class "Class03" and path "actorskeleton/player_03/class03".
        string modeClass = string.Format("Class{0:D2}", wardSetting.nFactionLimit);
        string modelPath = string.Format("actorskeleton/player_{0:D2}/{1}", wardSetting.nFactionLimit, modeClass.ToLower());
        _mBodyMesh.SetSkeletonPath(modelPath, modeClass);
        _mBodyMesh.SetLayer(Layers.UIMesh);

        mRotateObj.mTarget = tran;
    }
    /// <summary>
    /// True only once the body mesh exposes special bones that include a wing bind bone.
    /// </summary>
    bool IsWingBoneReady()
    {
        if (_mBodyMesh == null)
            return false;
        if (_mBodyMesh.GetSpecialBones() == null)
            return false;
        if (_mBodyMesh.GetSpecialBones().GetBindWingBone() == null)
            return false;
        return true;
    }
    /// <summary>
    /// Waits a frame at a time for the wing bone, creates or reuses a wing mesh beside the body,
    /// and loads it. Then, every frame, it copies the bone's world rotation and position onto the
    /// wing. The loop never ends by itself; it stops only when this component's coroutines stop.
    /// </summary>
    IEnumerator WaitForWingBone(WardrobeSetting.KWardrobeData data)
    {
        while (!IsWingBoneReady())
            yield return null;
        Transform trans = _mBodyMesh.GetSpecialBones().GetBindWingBone();
        if (_mWingMesh == null)
        {
            GameObject go = new GameObject("wing");
            go.transform.parent = _mBodyMesh.transform.parent;
            go.transform.localPosition = Vector3.zero;
            _mWingMesh = go.AddComponent<AvatarMesh>();
        }
        string szResMale = data.szResMale;
        // The wing bundle is resolved with no faction, so one wing resource serves every class.
        string skeletonpath = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Back, szResMale);
        _mWingMesh.SetLayer(Layers.UIMesh);
        // The wing's shadow follows the body's current shadow state.
        _mWingMesh.shadowMesh.Open(_mBodyMesh.shadowMesh.IsOpen());
        _mWingMesh.SetSkeletonPath(skeletonpath, szResMale);
        while (true)
        {
            if (_mWingMesh != null && _mBodyMesh != null)
            {
                var bone = _mBodyMesh.GetSpecialBones();
                if (bone != null && trans !=null)
                {
                    _mWingMesh.transform.rotation = trans.rotation;
                    _mWingMesh.transform.position = trans.position;
                }
            }
            yield return null;
        }
    }
    /// <summary>
    /// Horses render through the loader into the tooltip texture. The rotation target is read from
    /// the loader right after the call, so the loader's current model must exist by then.
    /// </summary>
    private void ShowMount()
    {
        mMountModelTex.gameObject.SetActive(true);
        string tempSkeletonPath = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Horse, wardSetting.szResMale);
        var data = new UIAddModelWithEffect.ModelWithEffectData();
        data.Pos = UIAddModelWithEffect.eModelDisplayPos.tips;
        data.ModelAbName = tempSkeletonPath;
        data.ModelResName = wardSetting.szResMale;
        data.ModelTex = mMountModelTex;
        mModelLoader.LoadModelAndEffect(data);
        mRotateObj.mTarget = mModelLoader.CurModelArgs.avatarMesh.transform;
    }
    private void ShowMask()
    {
        mMountModelTex.gameObject.SetActive(true);
        var data = new UIAddModelWithEffect.ModelWithEffectData();
        data.Pos = UIAddModelWithEffect.eModelDisplayPos.tips;
        data.ModelTex = mMountModelTex;
        data.ModelAbName = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Mask, wardSetting.szResMale);
        // The mask bundle uses the plain resource name, while the model inside it is named with a
        // "_ui" suffix.
        data.ModelResName = wardSetting.szResMale+"_ui";
        mModelLoader.LoadModelAndEffect(data);
        mRotateObj.mTarget = mModelLoader.CurModelArgs.avatarMesh.transform;
    }
    /// <summary>
    /// The camera must be restored before the root is destroyed. Otherwise the camera, still
    /// parented under the root, would be destroyed with it.
    /// </summary>
    public void ResetModle()
    {
        ResetCamera();
        if (_mMountMesh != null) _mMountMesh.ReleaseAll();
        if (_mBodyMesh != null) _mBodyMesh.ReleaseAll();
        if (_mWingMesh != null) _mWingMesh.ReleaseAll();
        if (mRoot != null) UnityEngine.Object.Destroy(mRoot);
        mModelLoader.ReleaseModelAndEffect();
    }

    /// <summary>
    /// Restores the mesh camera's saved state when ShowBodyMesh borrowed it and turns the mesh
    /// camera off.
    /// </summary>
    private void ResetCamera()
    {
        // Nothing to restore unless ShowBodyMesh borrowed the camera and saved its state.
        if (mRoot == null)
            return;
        Camera cam = UIManager.Instance.meshcamera;
        // The camera goes back under the GameData instance before its saved local values are
        // applied.
        cam.transform.parent = GameData.Instance.transform;
        cam.transform.localPosition = mMeshCamera[0];
        cam.transform.localRotation = Quaternion.Euler(mMeshCamera[1]);
        cam.transform.localScale = mMeshCamera[2];
        cam.rect = mMeshCameraView;
        cam.fieldOfView = mMeshCameraField;
        UIHelper.SetMeshCameraActive(false);
    }
    #endregion
}
