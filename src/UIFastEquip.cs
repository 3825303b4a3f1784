/*
 * Shows a popup that previews one wardrobe item (mount, clothes, back piece or mask) as a 3D model
 * rendered into a UI texture, with a title sprite chosen by the same type code. OpenWindow reads
 * the type and first id from UIFastEquipData, then the matching Show method builds a root far from
 * the scene, adds an AvatarMesh and a camera that sees only the UIMesh and Vfx layers, and sends
 * that camera's output to mModeltex. While open, a battle-point panel is lifted to sorting order
 * 300; CloseWindow restores it and destroys the meshes, camera and root. Coroutines wait for
 * skeletons to load before applying clothes colours or attaching effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UIFastEquip : UIBase
{

    public UITexture mModeltex;
    public UISprite mTitle;
    /// <summary>
    /// Type code from UIFastEquipData.bType: 2 mount, 3 clothes, 5 back (ShowWing), 6 mask; it
    /// picks both the Show method and the title sprite.
    /// </summary>
    private byte nType;
    /// <summary>
    /// Only the first entry of lstIDs is kept; it is cast to uint for WardrobeSetting.GetData.
    /// </summary>
    private int nId;
    private UIPanel mPanel;
    /// <summary>
    /// Sorting order of mPanel saved before it is raised, so CloseWindow can put it back.
    /// </summary>
    private int mPanelOrder;
    /// <summary>
    /// Shared parent for the preview mesh and camera; reused by later Show calls and destroyed only
    /// when ResetModle runs with clearAll.
    /// </summary>
    private GameObject mRoot;
    private Camera mModelCamera;
    private AvatarMesh _mMountMesh;
    private AvatarMesh _mBodyMesh;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        if (info.mUIData != null)
        {
            // mUIData must be a UIFastEquipData whose lstIDs holds at least one id, because
            // element 0 is read without a count check.
            var data = info.mUIData as UIFastEquipData;
            nType = data.bType;
            nId = data.lstIDs[0];

            ShowModel();
            mTitle.spriteName = GetTitleSpriteName(nType);
            mTitle.MakePixelPerfect();
        }
        // Runs whether or not data was given; order 300 puts this panel above any panel with a
        // lower order until CloseWindow restores it.
        mPanel = UIManager.Instance.mUIMain.mBattlePointAni.GetComponentInChildren<UIPanel>();
        if (mPanel != null)
        {
            mPanelOrder = mPanel.sortingOrder;
            mPanel.sortingOrder = 300;
        }
    }

    /// <summary>
    /// For type 4 and any code not listed the result is an empty sprite name.
    /// </summary>
    private string GetTitleSpriteName(int type)
    {
        switch (nType)
        {
            case 2:
                return "tbzm_23";
            case 3:
                return "tbzm_22";
            case 4:
                return "";
            case 5:
                return "cb_07";
            case 6:
                return "shenqijihuo";
        }
        return "";
    }

    /// <summary>
    /// Both buttons only close the window; no other action is taken on OK.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        if (obj.name.Equals("CancelButton"))
        {
            Close();
        }
        else if (obj.name.Equals("OKButton"))
        {
            Close();
        }
    }
        
    public override void CloseWindow()
    {
        base.CloseWindow();
        // Passing true also destroys mRoot, so the next open builds a fresh root.
        ResetModle(true);
        if (mPanel != null)
        {
            mPanel.sortingOrder = mPanelOrder;
        }
    }

    void ShowModel()
    {
        // Codes without a branch, such as 0 or 4, build no model and leave the texture as it is.
        if (nType == 2)
        {
            ShowMount();
        }
        else if (nType == 3)
        {
            ShowClothes();
        }
        else if (nType == 5)
        {
            ShowWing();
        }
        else if (nType == 6)
        {
            ShowMask();
        }
    }

    void ShowMask()
    {
        // The mask loads from a skeleton path built from the male resource name, with no player
        // class (ePlayerDefId.None).
        var data = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_MASK, (uint)nId);

        if (mRoot == null)
        {
            mRoot = new GameObject("MaskMeshRoot");
        }

        // Placing the root at (10000, 10000, 10000) keeps the preview away from the game world;
        // camera positions from the wardrobe data are relative to this root.
        this.mRoot.transform.localPosition = Vector3.one * 10000f;
        // Because the root survives scene loads, it stays alive until ResetModle destroys it
        // explicitly.
        DontDestroyOnLoad(this.mRoot);

        var meshRoot = new GameObject("mask").transform;
        meshRoot.parent = mRoot.transform;
        meshRoot.localPosition = Vector3.zero;
        var resName = data.szResMale;
        var abName = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Mask, resName);
        // The bundle name uses the plain resource name but the asset loaded gets a "_ui" suffix,
        // so resource "abc" loads "abc_ui" from the bundle for "abc".
        resName = string.Format("{0}_ui", resName);

        // Stored in _mBodyMesh so ResetModle releases and destroys it like the clothes mesh.
        _mBodyMesh = meshRoot.gameObject.AddComponent<AvatarMesh>();
        _mBodyMesh.SetLayer(Layers.UIMesh);
        _mBodyMesh.SetSkeletonPath(abName, resName);
        if (mModelCamera == null)
        {
            mModelCamera = new GameObject("Camera").AddComponent<Camera>();
        }
        mModelCamera.transform.parent = mRoot.transform;
        mModelCamera.transform.localPosition = data.m_activeModelCameraPos;
        mModelCamera.transform.localRotation = Quaternion.Euler(data.m_activeModelCameraRot);
        mModelCamera.fieldOfView = data.camField;
        // Only UIMesh and Vfx are drawn, which is why each mesh is moved to the UIMesh layer.
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        // Clears to a transparent colour each frame, so the UI behind the texture shows through.
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;
        UIHelper.RenderToTexture(mModelCamera, mModeltex);
    }

    private void ShowClothes()
    {
        // Clothes are shown on a copy of the local player's current avatar, so Player.me and its
        // actor must exist.
        var data = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_CLOTHES, (uint)nId);
        if (mRoot == null)
        {
            mRoot = new GameObject("BodyMeshRoot");
        }

        this.mRoot.transform.localPosition = Vector3.one * 10000f;
        DontDestroyOnLoad(this.mRoot);

        var meshRoot = new GameObject("splayer").transform;
        meshRoot.parent = mRoot.transform;
        meshRoot.localPosition = Vector3.zero;

        _mBodyMesh = meshRoot.gameObject.AddComponent<AvatarMesh>();
        _mBodyMesh.SetQuality(SkinQuality.Bone4);
        // Copying the player's mesh first lets slots 1 and 2 then be replaced: slot 2 with the
        // player's current weapon, slot 1 with the wardrobe body, both loaded on the front queue.
        _mBodyMesh.CopyMeshFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
        var jobId = (int)Player.me.GetNpc().job;
        var weaponRes = Player.me.GetNpc().mMeshInfo[ePlayerActorEquipPart.Weapon];
        _mBodyMesh.SetMesh(2, ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)jobId, 1, ePlayerActorEquipPart.Weapon, weaponRes), weaponRes, eAssetLoadQueue.Front);
        _mBodyMesh.SetMesh(1, ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)jobId, 1, ePlayerActorEquipPart.Body, data.szResMale), data.szResMale, eAssetLoadQueue.Front);
        // The skeleton is copied from the player as well, so the preview uses the player's own
        // rig.
        _mBodyMesh.CopySkeletonFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
        _mBodyMesh.SetLayer(Layers.UIMesh);
        // RotateObj on the texture receives the mesh root as its target.
        mModeltex.GetComponent<RotateObj>().mTarget = meshRoot;
        if (mModelCamera == null)
        {
            mModelCamera = new GameObject("mModelCamera").AddComponent<Camera>();
        }
        mModelCamera.transform.parent = mRoot.transform;
        mModelCamera.transform.localPosition = data.m_activeModelCameraPos;
        mModelCamera.transform.localRotation = Quaternion.Euler(data.m_activeModelCameraRot);
        mModelCamera.fieldOfView = data.camField;
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;
        UIHelper.RenderToTexture(mModelCamera, mModeltex);

        // 换色相关
        StartCoroutine(ChangeClothesColor(data));

    }

    private void ShowWing()
    {
        // Same setup as ShowMask but for the Back part, without the "_ui" suffix and without a
        // RotateObj target.
        var data = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_BACK, (uint)nId);
        if (mRoot == null)
        {
            mRoot = new GameObject("WingMeshRoot");
        }
        this.mRoot.transform.localPosition = Vector3.one * 10000f;
        DontDestroyOnLoad(this.mRoot);

        var meshRoot = new GameObject("wing").transform;
        meshRoot.parent = mRoot.transform;
        meshRoot.localPosition = Vector3.zero;
        var resName = data.szResMale;
        var abName = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Back, resName);

        _mBodyMesh = meshRoot.gameObject.AddComponent<AvatarMesh>();
        _mBodyMesh.SetLayer(Layers.UIMesh);
        _mBodyMesh.SetSkeletonPath(abName, resName);
        if (mModelCamera == null)
        {
            mModelCamera = new GameObject("Camera").AddComponent<Camera>();
        }
        mModelCamera.transform.parent = mRoot.transform;
        mModelCamera.transform.localPosition = data.m_activeModelCameraPos;
        mModelCamera.transform.localRotation = Quaternion.Euler(data.m_activeModelCameraRot);
        mModelCamera.fieldOfView = data.camField;
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;
        UIHelper.RenderToTexture(mModelCamera, mModeltex);

    }

    /// <summary>
    /// Polls once per frame until the skeleton exists, because colours are applied to the loaded
    /// body.
    /// </summary>
    IEnumerator ChangeClothesColor(WardrobeSetting.KWardrobeData data)
    {
        while (_mBodyMesh.GetSkeleton() == null)
        {
            yield return null;
        }

        // An owned item uses its stored colour schemes, each a uint turned into a Color by
        // GameUtils.Uint2Color.
        var wardrobe = Player.me.mWardrobe.GetWardrobe((int)KE_WardrobeType.emWARDROBE_CLOTHES);
        var item = wardrobe.GetItem((uint)(data.nId));

        if (item != null)
        {
            Color color = GameUtils.Uint2Color(item.GetColorScheme());
            _mBodyMesh.SetClothColor(color);

            color = GameUtils.Uint2Color(item.GetColorScheme2());
            _mBodyMesh.SetClothSecondColor(color);
        }
        else if (data.canColor && _mBodyMesh != null)
        {
            _mBodyMesh.SetClothColor(data.previewColor[0]);
            _mBodyMesh.SetClothSecondColor(data.previewColor[1]);
        }
    }

    void ShowMount()
    {
        var data = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_HORSE, (uint)nId);
        if (mRoot == null)
        {
            mRoot = new GameObject("mountRoot");
        }

        mRoot.transform.localPosition = Vector3.one * 10000f;
        DontDestroyOnLoad(mRoot.gameObject);

        GameObject modelRoot = new GameObject("MountMesh");
        modelRoot.transform.parent = mRoot.transform;
        modelRoot.transform.localPosition = Vector3.zero;
        _mMountMesh = modelRoot.AddComponent<AvatarMesh>();
        // The mount preview draws no shadow mesh.
        _mMountMesh.shadowMesh.Open(false);
        var resName = data.szResMale;
        string abName = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Horse, resName);
        _mMountMesh.SetSkeletonPath(abName, resName);
        // Effect and sound definitions share the model's bundle and add suffixes, so resource "h1"
        // uses "h1_Vfx" and "h1_Sfx".
        _mMountMesh.SetVfxDefine(abName, resName + "_Vfx", VisualEffectGroup.UI);
        _mMountMesh.SetSfxDefine(abName, resName + "_Sfx");
        // Kept updating when off-screen so animation continues even though the model sits far from
        // the main camera.
        _mMountMesh.updateWhenOffscreen = true;
        _mMountMesh.SetLayer(Layers.UIMesh);
        mModeltex.GetComponent<RotateObj>().mTarget = modelRoot.transform;

        if (mModelCamera == null)
        {
            mModelCamera = new GameObject("Camera").AddComponent<Camera>();
        }
        mModelCamera.transform.parent = mRoot.transform;
        mModelCamera.transform.localPosition = data.m_activeModelCameraPos;
        mModelCamera.transform.localRotation = Quaternion.Euler(data.m_activeModelCameraRot);
        mModelCamera.fieldOfView = data.camField;
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;
        UIHelper.RenderToTexture(mModelCamera, mModeltex);
    }

    /// <summary>
    /// Each mesh releases its loaded resources before its GameObject is destroyed at once; the
    /// camera is always destroyed, the root only with clearAll.
    /// </summary>
    public void ResetModle(bool clearAll = false)
    {
        if (_mMountMesh != null)
        {
            _mMountMesh.ReleaseAll();
            DestroyImmediate(_mMountMesh.gameObject);
        }

        if (_mBodyMesh != null)
        {
            _mBodyMesh.ReleaseAll();
            DestroyImmediate(_mBodyMesh.gameObject);
        }

        if (mModelCamera != null)
        {
            DestroyImmediate(mModelCamera.gameObject);
        }

        if (clearAll && mRoot != null)
        {
            DestroyImmediate(mRoot.gameObject);
        }
    }
    
    /// <summary>
    /// Checks direct children only, one level deep; a transform with no children gives false.
    /// </summary>
    private bool CheckChildIsActive(Transform _trans)
    {
        for (int i = 0; i < _trans.childCount; ++i)
        {
            if (_trans.GetChild(i).gameObject.activeSelf)
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Builds a model under mRoot, creating the root if needed, and records the mesh, rotation
    /// target and effect coroutine on modelNode.
    /// </summary>
    private void SetWeaponModel(string abName, string resName, Vector3 modelPos, Vector3 scale, Quaternion rotate, string effectAbName, string effectResName, ModelNode modelNode)
    {
        if (mRoot == null)
        {
            mRoot = new GameObject("ModelRoot");
            DontDestroyOnLoad(mRoot.gameObject);
        }

        GameObject modelObj = new GameObject("ShowModel");
        modelObj.transform.parent = mRoot.transform;

        AvatarMesh avatar = modelObj.gameObject.AddComponent<AvatarMesh>();

        modelNode.mesh = avatar;
        avatar.updateWhenOffscreen = true;
        avatar.SetSkeletonPath(abName, resName);
        avatar.SetLayer(Layers.UIMesh);
        modelNode.modelPos.mTarget = modelObj.transform;
        // modelPos is a world position, while scale and rotation are local to mRoot.
        avatar.transform.position = modelPos;
        avatar.transform.localScale = scale;
        avatar.transform.localRotation = rotate;
        // Cleared first so a node without effects holds no earlier coroutine handle.
        modelNode.loadEffectCoroutine = null;
        //优先等待骨骼加载完成
        if (effectAbName != null && effectResName != null)
        {
            // Effects are attached only when both effect names are given, and only after the
            // skeleton loads.
            modelNode.loadEffectCoroutine = StartCoroutine(WaitForModel(avatar, effectAbName, effectResName, modelNode.effect));
        }
    }

    IEnumerator WaitForModel(AvatarMesh avatar, string abName, string resName, List<GameObject> effects)
    {
        // Polls each frame until the skeleton is present, since the marker nodes searched below
        // belong to it.
        while (!avatar.IsHasSketon())
        {
            yield return null;
        }
        // Includes inactive descendants, and names are compared in lower case, so "Center" and
        // "CENTER" both match.
        var effetcTrans = avatar.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < effetcTrans.Length; i++)
        {
            if (effetcTrans[i].name.ToLower() == "center")
            {
                // 挂节点，可更换显示特效
                GameObject handGo = new GameObject("effect");
                // Each "center" node gets its own holder under the avatar, copying the node's
                // world position and rotation; the effect loads into it asynchronously and the
                // holder is added to effects.
                handGo.transform.parent = avatar.transform;
                handGo.transform.position = effetcTrans[i].transform.position;
                handGo.transform.rotation = effetcTrans[i].transform.rotation;
                handGo.transform.localScale = effetcTrans[i].transform.localScale;
                ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Load(abName, resName, OnEffectLoaded, handGo, false);
                effects.Add(handGo);
            }
            if (effetcTrans[i].name.ToLower() == "model")
            {
                // A "model" node adjusts the avatar: its rotation is replaced, its position offset
                // by the node's local position, and its scale multiplied per axis, so avatar scale
                // (2, 2, 2) with node scale (0.5, 1, 1) gives (1, 2, 2).
                avatar.gameObject.transform.localRotation = effetcTrans[i].transform.localRotation;
                avatar.gameObject.transform.position += effetcTrans[i].transform.localPosition;
                avatar.gameObject.transform.localScale = new Vector3(avatar.gameObject.transform.localScale.x * effetcTrans[i].transform.localScale.x,
                    avatar.gameObject.transform.localScale.y * effetcTrans[i].transform.localScale.y,
                    avatar.gameObject.transform.localScale.z * effetcTrans[i].transform.localScale.z);
            }

        }
        // Moves the avatar and every child to UIMesh so the preview camera draws them.
        GameObjectTools.SetLayerRecursively(avatar.gameObject, Layers.UIMesh);
    }

    static void OnEffectLoaded(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        var target = arg as GameObject;
        // If the holder is gone when loading ends, the loaded resource is released and nothing is
        // created.
        if (target == null)
        {
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(abName, resName, obj, false);
            return;
        }

        GameObject gObj = GameObject.Instantiate(obj as GameObject);
        gObj.transform.parent = target.transform;
        gObj.transform.localPosition = Vector3.zero;
        gObj.transform.localRotation = Quaternion.identity;
        // The layer is set again on the whole holder because the instance arrives after
        // WaitForModel already set layers.
        GameObjectTools.SetLayerRecursively(target, Layers.UIMesh);
    }
}

public class UIFastEquipData : UIData
{
    public byte bType; // 套装类型
    public List<int> lstIDs; // 模型ID

    public UIFastEquipData()
    {
    }

    public override void AnalyzeToData2(LuaInterface.LuaTable param)
    {
        // Lua numbers arrive as doubles, so they are cast to int and then narrowed to byte.
        int type = (int)(double)param["nType"];
        bType = (byte)type;

        LuaInterface.LuaTable lstIds = (LuaInterface.LuaTable)param["tbPetIds"];
        lstIDs = new List<int>();

        for (int i = 0; i < lstIds.Count; i++)
        {
            // Lua arrays start at 1, hence 1 + i; a table {101, 102} gives lstIDs [101, 102].
            lstIDs.Add((int)(double)lstIds[1 + i]);
        }
    }

    public UIFastEquipData(KE_WardrobeType type, int wardrobeId)
    {
        // Maps a wardrobe type to the window's type code; any type not listed gives 0, which shows
        // no model and an empty title.
        switch (type)
        {
            case KE_WardrobeType.emWARDROBE_HORSE:
                bType = 2;
                break;
            case KE_WardrobeType.emWARDROBE_MASK:
                bType = 6;
                break;
            case KE_WardrobeType.emWARDROBE_BACK:
                bType = 5;
                break;
            default:
                bType = 0;
                break;
        }

        lstIDs = new List<int>();
        lstIDs.Add(wardrobeId);
    }
}
