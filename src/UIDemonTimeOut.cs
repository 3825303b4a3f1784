/*
 * Shows a little demon with its battle point, description and renewal cost, plus a rotatable 3D
 * model. The model uses the same mesh-camera save, reparent and restore scheme, with ShowModel and
 * ResetModle paired through the saved camera fields. The OK button either opens a currency
 * exchange for the shortfall or asks the server to renew the demon. Every click closes the window,
 * and CloseWindow then restores the camera.
 */
using System;
using Networking;
using UnityEngine;

public class UIDemonTimeOutData : UIData
{
    public int demonId;
    public int battlePoint;
    public UIDemonTimeOutData(int[] param)
    {
        demonId = param[0];
        // The param array needs at least two elements: the demon id, then the battle point.
        battlePoint = param[1];
    }
}
public class UIDemonTimeOut : UIBase
{
    public UIMainGeneralItem demonInfo;
    public UITexture modelTex;
    public RotateObj mRotateObj;
    public UILabel mDemonName;
    public UISprite DemonName;
    public UISprite DemonInfo;
    public UILabel mRenewCost;
    Rect mMeshCameraView;
    float mMeshCameraField;
    Transform BossRoot;
    GameObject mBossMesh;
    Vector3[] mMeshCamera = new Vector3[3];

    UIDemonTimeOutData mData;
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        mData = info.mUIData as UIDemonTimeOutData;
        if (mData == null)
            return;
        LittleDemonManager.LittleDemonData tData = LittleDemonManager.Instance.GetData(mData.demonId);
        if (tData == null)
            return;
        
        // The battle point comes from the opening parameters, not from the demon data.
        demonInfo.mDes.text = mData.battlePoint.ToString();
        demonInfo.mExtLabel.text = tData.desc;
        mDemonName.text = tData.name;
        DemonName.spriteName = "name_" + tData.name;
        DemonInfo.spriteName = "info_" + tData.name;
        // The cost label is the currency type's label name followed by the amount, for example
        // that label then "50".
        mRenewCost.text = string.Format("{0}{1}",UIHelper.ParseCurrency2LabelName((int)tData.reNewCostType),tData.cost);
        ShowModel();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        ResetModle();
    }

    public override void OnClickEvent(GameObject obj)
    {
        if (obj.name == "btnOk")
        {
            // mData is not checked here; the button assumes the window opened with valid data.
            LittleDemonManager.LittleDemonData tData = LittleDemonManager.Instance.GetData(mData.demonId);
            int mycoin = Player.me.GetMyECNum(tData.reNewCostType);
            // A shortfall opens the exchange for the missing amount: cost 100 with 30 owned asks
            // for 70.
            if(mycoin < tData.cost)
            {
                UIManager.Instance.ShowDirectExchange(tData.reNewCostType,tData.cost-mycoin);
            }
            else
            {
                // Renewal is requested from the server by demon id; the client deducts nothing
                // locally.
                RemoteProcedureCall.CallServerScript("LittleDemonCmd",
                    "ApplyReNewTime",mData.demonId);
            }
        }
        // Placed outside the btnOk branch, so every click, whatever its target, closes the window.
        Close();
    }

    void ShowModel()
    {
        if (mBossMesh != null)
        {
            // Tears down an existing model first, so the saved camera state below is the restored
            // original.
            ResetModle();
        }

        if (BossRoot == null)
        {
            BossRoot = new GameObject("PetRoot").transform;
        }
        UIHelper.SetMeshCameraActive(true);

        // Keeps the root across scene loads; ResetModle destroys it explicitly.
        DontDestroyOnLoad(BossRoot.gameObject);

        Camera _meshCamera = UIManager.Instance.meshcamera;
        //以旧缓存以后恢复
        mMeshCamera[0] = _meshCamera.transform.localPosition;
        mMeshCamera[1] = _meshCamera.transform.localRotation.eulerAngles;
        mMeshCamera[2] = _meshCamera.transform.localScale;

        mMeshCameraView = _meshCamera.rect;
        _meshCamera.transform.parent = BossRoot;
        mMeshCameraField = _meshCamera.fieldOfView;

        _meshCamera.fieldOfView = 60;
        if (modelTex != null)
        {
            UIHelper.RenderToTexture(_meshCamera, modelTex);
        }
        else
        {
            Debug.LogError(string.Format("No target texture found, please add UITexture component on {0} of {1}", mRotateObj.name, name));
        }

        // Builds root → unnamed mBossMesh → "anchor" with the AvatarMesh; ResetModle expects
        // anchor to be child 0.
        Transform _trans = new GameObject().transform;
        _trans.parent = BossRoot.transform;
        mBossMesh = _trans.gameObject;

        _trans = new GameObject("anchor").transform;
        _trans.parent = mBossMesh.transform;
        AvatarMesh _avatarMesh = _trans.gameObject.AddComponent<AvatarMesh>();
        _avatarMesh.updateWhenOffscreen = true;
        // tData is not null-checked; OpenWindow only calls ShowModel after confirming the data
        // exists.
        LittleDemonManager.LittleDemonData tData = LittleDemonManager.Instance.GetData(mData.demonId);
        var _skeletonPath = string.Format("actorskeleton/{0}", tData.modelName.ToLower());
        var _skinPath = string.Format("{0}", tData.modelName);
        // Uses the demon's plain camera pose rather than the Got pose.
        _meshCamera.transform.localPosition = tData.cameraPos;
        _meshCamera.transform.localEulerAngles = tData.cameraRot;

        _avatarMesh.SetSkeletonPath(_skeletonPath, _skinPath, eAssetLoadQueue.Front);
        _avatarMesh.SetLayer(Layers.UIMesh);
        mRotateObj.mTarget = _trans;
    }

    void ResetModle()
    {
        if (BossRoot != null)
        {
            AvatarMesh _avatarMesh = mBossMesh.transform.GetChild(0).GetComponent<AvatarMesh>();
            Animator anim = _avatarMesh.GetAnimator();
            _avatarMesh.ReleaseAll();
            if (anim)
            {
                anim.transform.localScale = Vector3.one;
            }

            Destroy(mBossMesh);
            Camera _meshCamera = UIManager.Instance.meshcamera;
            // Reparents the camera to GameData before destroying the root, so the shared camera is
            // not destroyed with it.
            _meshCamera.transform.parent = GameData.Instance.transform;
            _meshCamera.transform.localPosition = mMeshCamera[0];
            _meshCamera.transform.localRotation = Quaternion.Euler(mMeshCamera[1]);
            _meshCamera.transform.localScale = mMeshCamera[2];

            _meshCamera.rect = mMeshCameraView;
            _meshCamera.fieldOfView = mMeshCameraField;
            UIHelper.SetMeshCameraActive(false);
            Destroy(BossRoot.gameObject);
        }

        // Cleared unconditionally, so a repeated ResetModle does nothing.
        BossRoot = null;
        mBossMesh = null;
    }
}
