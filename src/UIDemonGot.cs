/*
 * Shows a newly obtained little demon: its name and description, name and info sprites, and a
 * rotatable 3D model rendered into a texture by the shared mesh camera. OpenWindow looks up the
 * demon's data by id and calls ShowModel. ShowModel saves the mesh camera's local transform, rect
 * and field of view, reparents the camera under a root that survives scene loads, and builds an
 * avatar. ResetModle undoes all of this. CloseWindow always resets the model, then calls
 * ClientProxy.ShowFiveStar once per stored key for the demon named tulongdao.
 */
using UnityEngine;

public class UIDemonGotData : UIData
{
    public int demonId;
    public UIDemonGotData(int[] param)
    {
        // The param array needs at least one element; index 0 is the demon id, and an empty array
        // throws.
        demonId = param[0];
    }
}
public class UIDemonGot : UIBase
{
    public UIMainGeneralItem titleInfo;
    public UIMainGeneralItem descInfo;
    public UISprite DemonName;
    public UISprite DemonInfo;
    public UITexture modelTex;
    public RotateObj mRotateObj;
    Rect mMeshCameraView;
    float mMeshCameraField;
    Transform BossRoot;
    GameObject mBossMesh;
    /// <summary>
    /// Holds the mesh camera's local position, Euler rotation and scale in that index order.
    /// ShowModel fills them and ResetModle reads them back.
    /// </summary>
    Vector3[] mMeshCamera = new Vector3[3];
    
    UIDemonGotData mData;
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        mData = info.mUIData as UIDemonGotData;
        // With missing data or an unknown id, the window keeps the prefab's texts and shows no
        // model.
        if (mData == null)
            return;
        LittleDemonManager.LittleDemonData tData = LittleDemonManager.Instance.GetData(mData.demonId);
        if (tData == null)
            return;
        
        titleInfo.mDes.text = tData.name;
        descInfo.mDes.text = tData.desc;
        // Sprite names come from the demon's name; a demon named abc needs sprites "name_abc" and
        // "info_abc" in the atlas.
        DemonName.spriteName = "name_" + tData.name;
        DemonInfo.spriteName = "info_" + tData.name;
        ShowModel();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Runs before the data checks, so the camera is restored even when the window opened
        // without data.
        ResetModle();
        // A window opened without demon data has nothing more to do on close.
        if (mData == null)
            return;
        LittleDemonManager.LittleDemonData tData = LittleDemonManager.Instance.GetData(mData.demonId);
        if (tData == null)
            return;
        string key = ClientProxy.StarKey("tulongdao");
        // The HasKey check followed by SetInt makes the call fire only once for as long as the key
        // stays in PlayerPrefs.
        if (tData.name.Equals("tulongdao") && !PlayerPrefs.HasKey(key))
        {
            ClientProxy.ShowFiveStar();
            PlayerPrefs.SetInt(key, 1);
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        if (obj.name == "OKButton")
        {
            Close();
        }
    }


    void ShowModel()
    {
        // Tears down an existing model first, so the camera state saved below is the restored
        // original and not the pose of the previous model.
        if (mBossMesh != null)
        {
            ResetModle();
        }

        if (BossRoot == null)
        {
            BossRoot = new GameObject("PetRoot").transform;
        }
        UIHelper.SetMeshCameraActive(true);

        // Keeps the root alive across scene loads; ResetModle destroys it explicitly.
        DontDestroyOnLoad(BossRoot.gameObject);

        Camera _meshCamera = UIManager.Instance.meshcamera;
        //以旧缓存以后恢复
        mMeshCamera[0] = _meshCamera.transform.localPosition;
        mMeshCamera[1] = _meshCamera.transform.localRotation.eulerAngles;
        mMeshCamera[2] = _meshCamera.transform.localScale;

        mMeshCameraView = _meshCamera.rect;
        _meshCamera.transform.parent = BossRoot;
        mMeshCameraField = _meshCamera.fieldOfView;

        // A fixed 60-degree field of view is used while the model shows; the saved value is
        // restored in ResetModle.
        _meshCamera.fieldOfView = 60;
        if (modelTex != null)
        {
            UIHelper.RenderToTexture(_meshCamera, modelTex);
        }
        else
        {
            Debug.LogError(string.Format("No target texture found, please add UITexture component on {0} of {1}", mRotateObj.name, name));
        }

        // Builds BossRoot → unnamed mBossMesh → "anchor" with the AvatarMesh. ResetModle relies on
        // anchor being child 0 of mBossMesh.
        Transform _trans = new GameObject().transform;
        _trans.parent = BossRoot.transform;
        mBossMesh = _trans.gameObject;

        _trans = new GameObject("anchor").transform;
        _trans.parent = mBossMesh.transform;
        AvatarMesh _avatarMesh = _trans.gameObject.AddComponent<AvatarMesh>();
        _avatarMesh.updateWhenOffscreen = true;
        // No null checks here; ShowModel is only reached from OpenWindow after mData and tData
        // have both been checked.
        LittleDemonManager.LittleDemonData tData = LittleDemonManager.Instance.GetData(mData.demonId);
        var _skeletonPath = string.Format("actorskeleton/{0}", tData.modelName.ToLower());
        var _skinPath = string.Format("{0}", tData.modelName);
        // Uses the Got camera pose from the demon's data.
        _meshCamera.transform.localPosition = tData.cameraPosGot;
        _meshCamera.transform.localEulerAngles = tData.cameraRotGot;

        _avatarMesh.SetSkeletonPath(_skeletonPath, _skinPath, eAssetLoadQueue.Front);
        _avatarMesh.SetLayer(Layers.UIMesh);
        // The rotate control turns the anchor, not the root or the camera.
        mRotateObj.mTarget = _trans;
    }

    void ResetModle()
    {
        if (BossRoot != null)
        {
            AvatarMesh _avatarMesh = mBossMesh.transform.GetChild(0).GetComponent<AvatarMesh>();
            // The animator is fetched before ReleaseAll so its scale can still be reset to one
            // afterwards.
            Animator anim = _avatarMesh.GetAnimator();
            _avatarMesh.ReleaseAll();
            if (anim)
            {
                anim.transform.localScale = Vector3.one;
            }

            Destroy(mBossMesh);
            Camera _meshCamera = UIManager.Instance.meshcamera;
            // The camera goes back under GameData before the root is destroyed; otherwise
            // destroying the root would also destroy the shared camera parented under it.
            _meshCamera.transform.parent = GameData.Instance.transform;
            _meshCamera.transform.localPosition = mMeshCamera[0];
            _meshCamera.transform.localRotation = Quaternion.Euler(mMeshCamera[1]);
            _meshCamera.transform.localScale = mMeshCamera[2];

            _meshCamera.rect = mMeshCameraView;
            _meshCamera.fieldOfView = mMeshCameraField;
            UIHelper.SetMeshCameraActive(false);
            Destroy(BossRoot.gameObject);
        }

        // Cleared unconditionally, so calling ResetModle again does nothing.
        BossRoot = null;
        mBossMesh = null;
    }
}
