/*
 * Shows an activation popup with a 3D model preview, using one of two camera setups. `Show` saves
 * the shared UI mesh camera's state and moves it to the pose in `args.m_cfg`. `ShowEx` instead
 * creates its own camera under a given root and renders it into the `m_modelPos` texture. OK and
 * Cancel restore the mesh camera if it was saved; OK calls the confirm callback and then the close
 * callback, while Cancel calls only the close callback. Both hide the popup and clear the
 * callbacks, destroy any created camera and re-show `BaseUI`.
 */
using UnityEngine;
using Networking;
using System.Collections.Generic;

public class UIWardrobeActiveComponent : UIBase
{
	public GameObject BaseUI;
	public UISprite title;
	public Transform m_modelPos;

	System.Action<UIWingSystemFastEquipData> callBack_;
    UIWingSystemFastEquipData args_;
    System.Action closeFunc_;

    //using UI mesh camera params for record
    Rect meshCameraRect_;
    Vector3 meshCameraPosition_;
    Quaternion meshCameraRotation_;
    float meshCameraField_;
	CameraClearFlags meshCameraClearFlags_ = CameraClearFlags.Depth;
    bool meshCameraOrthographic_;
    bool meshCameraSaved_;
	TweenPosition tweenPosition_;
	Transform modelRoot_;
	List<GameObject> effect = new List<GameObject>();

    Coroutine loadEffectCoroutine;
	AvatarMesh mesh;
    public void Show(System.Action<UIWingSystemFastEquipData> callBack, UIWingSystemFastEquipData args,System.Action closeFunc = null)
    {
        args_ = args;
		callBack_ = callBack;
        closeFunc_ = closeFunc;

        base.gameObject.SetActive(true);
        // Unlisted type values give an empty sprite name.
        title.spriteName = GetTitleSpriteName(args.type);
        InitUIMeshCamera();
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4009);
    }
    Camera mModelCam;
    public void ShowEx(System.Action<UIWingSystemFastEquipData> callBack, UIWingSystemFastEquipData args, Transform mRoot,System.Action closeFunc = null)
    {
        args_ = args;
        callBack_ = callBack;
        closeFunc_ = closeFunc;

        base.gameObject.SetActive(true);
        title.spriteName = GetTitleSpriteName(args.type);

        mModelCam = new GameObject("ActiveCamera").AddComponent<Camera>();
        mModelCam.transform.parent = mRoot.transform;
        mModelCam.transform.localPosition = args.m_cfg.m_activeModelCameraPos;
        mModelCam.transform.localRotation = Quaternion.Euler(args.m_cfg.m_activeModelCameraRot);
        mModelCam.fieldOfView = args.m_cfg.camField;

        // The camera draws only UI-mesh and effect layers over a transparent clear colour, so just
        // the model appears in the texture.
        mModelCam.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        mModelCam.clearFlags = CameraClearFlags.SolidColor;
        mModelCam.backgroundColor = Color.clear;
        UIHelper.RenderToTexture(mModelCam, m_modelPos.GetComponent<UITexture>());

        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4009); 
    }

	public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "OKButton":
                OnOKButton();
                break;
            case "CancelButton":
                OnCancelButton();
                break;
        }
    }

    string GetTitleSpriteName(int type)
    {
        switch (type)
        {
            case 0:
                return "tbzm_22";
            case 2:
                return "tbzm_23";
            case 4:
                return "cb_07";
            case 3:
                return "cb_10";
        }
        return "";
    }

    void OnCancelButton()
    {
		ResetUIMeshCamera();
        if (closeFunc_ != null)
        {
            closeFunc_();
        }
        base.gameObject.SetActive(false);
        ResetAll();
    }

    void OnOKButton()
    {
		// The camera is restored before the callbacks run, so they see the mesh camera in its
		// normal state.
		ResetUIMeshCamera();
        if (callBack_ != null)
        {
            callBack_(args_);
        }
        if (closeFunc_ != null)
        {
            closeFunc_();
        }
        base.gameObject.SetActive(false);
        ResetAll();
    }

    void ResetAll()
    {
        callBack_ = null;
        args_ = null;
        closeFunc_ = null;
        // Only `ShowEx` creates this camera; after the `Show` path it stays null or refers to a
        // camera already destroyed.
        if (mModelCam != null)
        {
            DestroyImmediate(mModelCam.gameObject);
        }
        if (BaseUI != null)
        {
            BaseUI.SetActive(true);
        }
    }

	void InitUIMeshCamera()
	{
		// `BaseUI` is hidden while the preview is up and shown again in `ResetAll`.
		if (BaseUI != null)
		{
			BaseUI.SetActive(false);
		}
		
		SetMeshCameraActive(true);		
		Camera meshCamera = UIManager.Instance.meshcamera;
		if (meshCamera == null) 
		{
			return;
		}
		
		// Every value changed below is saved first, so `ResetUIMeshCamera` can put the camera back
		// exactly as it was.
		meshCameraRect_ = meshCamera.rect;
		meshCameraPosition_ = meshCamera.gameObject.transform.position;
		meshCameraRotation_ = meshCamera.gameObject.transform.rotation;
        meshCameraClearFlags_ = meshCamera.clearFlags;
        meshCameraField_ = meshCamera.fieldOfView;
        meshCameraOrthographic_ = meshCamera.orthographic;
        meshCameraSaved_ = true;
        meshCamera.orthographic = false;

        // The camera's world pose and field of view come from the same config fields `ShowEx` uses
        // for its local pose.
        meshCamera.transform.position = args_.m_cfg.m_activeModelCameraPos;
        meshCamera.transform.rotation = Quaternion.Euler(args_.m_cfg.m_activeModelCameraRot);
        meshCamera.fieldOfView = args_.m_cfg.camField;

		MeshCameraEffect mEffect = GameClient.Instance.GetMeshCameraEffect();
		if(mEffect != null)
		{
			mEffect.CloseAllEfffect();
		}

        // Clearing depth only keeps what earlier cameras drew and layers the model on top.
        meshCamera.clearFlags = CameraClearFlags.Depth;
		UIBaseWindow.setCamera(meshCamera, m_modelPos, m_modelPos.parent);
	}

	void ResetUIMeshCamera()
	{
		Camera meshCamera = UIManager.Instance.meshcamera;
		if (meshCamera == null) 
		{
			return;
		}

		// The `ShowEx` path never saves state, so this returns early and the shared camera is left
		// untouched.
		if (!meshCameraSaved_)
		{
			return;
		}
		meshCameraSaved_ = false;
		meshCamera.rect = meshCameraRect_;
		meshCamera.gameObject.transform.position = meshCameraPosition_;
		meshCamera.gameObject.transform.rotation = meshCameraRotation_;
		meshCamera.clearFlags = meshCameraClearFlags_;
        meshCamera.fieldOfView = meshCameraField_;
        meshCamera.orthographic = meshCameraOrthographic_;
	}
}
