/*
 * Shows the marriage panel with both partners' 3D portraits, plus either a married view with names
 * and the wedding date or an unmarried view with preview rewards. Awake builds the player's
 * portrait from their current avatar. It then either builds a fixed partner skeleton or requests
 * the partner's profile, whose reply arrives through a static message event and builds the partner
 * portrait. Each portrait is an AvatarMesh on the UIMesh layer with its own camera, rendered into
 * a UITexture under modelPos. OnDestroy unsubscribes and destroys both portraits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMarry : MonoBehaviour
{
    public class MarryModel
    {
        public GameObject meshNode;
        public AvatarMesh mesh;
        public Camera modelCamera;
    }
    public UIGrid rewardGrid;
    public GameObject noMarried;
    public GameObject married;
    public UIButton transferBtn;
    /// <summary>
    /// Index 0 is the player and index 1 the partner, as in titleInfos and modelPos; items[2] shows
    /// the wedding date.
    /// </summary>
    public UIMainGeneralItem[] items;
    public RotateObj[] modelPos;
    public UITitleInfo[] titleInfos;
    public MarryModel model; 
    /// <summary>
    /// Shared by ShowOtherModel and ShowNpcModel; whichever runs first builds the partner portrait,
    /// and later calls do nothing.
    /// </summary>
    public MarryModel otherModel;

	/// <summary>
	/// Subscribing first registers OnGetProfileData before PlayerProfile requests its data. When
	/// the couple name equals the player's own NPC name, a fixed skeleton is shown and no profile
	/// is requested.
	/// </summary>
	void Awake () {
        GameMessage<Networking.ProfileInfo>.msgHandlers += OnGetProfileData;
        ShowModel();
        string lover = Player.me.GetCoupleName();

        if (lover.CompareTo(Player.me.GetNpc().name) == 0)
        {
            ShowNpcModel("actorskeleton/player_04/warp_hunli", "warp_hunli");
        }
        else
            ProtocolFuns.PlayerProfile(lover);
	}
    /// <summary>
    /// msgHandlers is a static event, so without this removal it would keep calling this destroyed
    /// component.
    /// </summary>
    void OnDestroy() {
        GameMessage<Networking.ProfileInfo>.msgHandlers -= OnGetProfileData;
        ResetModel();
    }

    /// <summary>
    /// Runs on every enable, so the view reflects the current couple state; only state 3 with a
    /// non-empty couple name shows the married view.
    /// </summary>
    void OnEnable()
    {
        int status = Player.me.GetCoupleState();
        if (status == 3 && !string.IsNullOrEmpty(Player.me.GetCoupleName()))
        {
            married.SetActive(true);
            noMarried.SetActive(false);
            items[0].mDes.text = Player.me.GetPlayerName();
            titleInfos[0].mNameLabel.text = Player.me.GetPlayerName();
            // The fixed partner gets a constant display name and no transfer button. Otherwise the
            // button is shown, enabled only when CoupleRingMgr reports the transfer skill.
            if (Player.me.GetCoupleName().CompareTo(Player.me.GetNpc().name) == 0)
            {
                items[1].mDes.text = "柳表妹";
                titleInfos[1].mNameLabel.text = "柳表妹";
                transferBtn.gameObject.SetActive(false);
            }
            else
            {
                items[1].mDes.text = Player.me.GetCoupleName();
                titleInfos[1].mNameLabel.text = Player.me.GetCoupleName();
                transferBtn.gameObject.SetActive(true);
                if (Singleton<CoupleRingMgr>.Instance.HaveTransferSkill())
                    transferBtn.isEnabled = true;
                else
                    transferBtn.isEnabled = false;
            }
            System.DateTime dt = GameUtils.UnixTimeToDateTime(Player.me.GetCoupleTime());
            items[2].mDes.text = GameUtils.ShowYMDTimeString(dt);
        }
        else
        {
            married.SetActive(false);
            noMarried.SetActive(true);
            InitRewards(ConstDefineMgr.Instance.MarryAwardPreview);
        }
    }

    /// <summary>
    /// Grows the grid to at least rewards.Count items, resets every child's click handling, fills
    /// the first rewards.Count items and hides the rest; children are never removed.
    /// </summary>
    void InitRewards(List<CommonMaterialData> rewards)
    {
        int childCount = rewardGrid.transform.childCount;
        // Post-increment tests before adding: with 2 children and 5 rewards the test passes at 2,
        // 3 and 4, creating 3 items; with 5 or more children nothing is created.
        while(childCount++ < rewards.Count)
        {
            UIPropItem newItem = UIPropItemMgr.Instance.GetPropItem(transform.parent.GetComponent<UIBase>(), rewardGrid.transform,Vector3.zero);
            newItem.gameObject.SetActive(true);
        }

        for(int i=0; i<rewardGrid.transform.childCount;i++)
        {
            UIPropItem item = rewardGrid.transform.GetChild(i).GetComponent<UIPropItem>();

            item.FastSetClickDefault();
        }
        childCount = rewards.Count;
        for (int i = 0; i < childCount; ++i)
        {
            UIPropItem item = rewardGrid.transform.GetChild(i).GetComponent<UIPropItem>();
            item.Init(rewards[i], 3u, 0, true);
        }
        // Surplus children stay hidden in the grid for reuse by a later, longer list.
        for (int i = childCount; i < rewardGrid.transform.childCount; ++i)
        {
            rewardGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        rewardGrid.repositionNow = true;
    }


    /// <summary>
    /// Runs for every ProfileInfo message while subscribed. A partner not on this server gets a
    /// fixed skeleton per faction, so faction 4 gives actorskeleton/player_04/warp_hunli; otherwise
    /// ShowOtherModel builds the full avatar.
    /// </summary>
    void OnGetProfileData(Networking.ProfileInfo info)
    {
        if (info.bOnthisServer != 1)
        {
            string name = "warp_hunli";
            string boneName = string.Format("actorskeleton/player_{0:D2}/{1}", info.baseData.faction, name.ToLower());

            ShowNpcModel(boneName, name);
        }
        else
        {
            ShowOtherModel(info);
        }
    }

    public void OnClickEvent(GameObject arg0)
    {
        switch (arg0.name)
        {
            case "GoBtn":
                PlayerManager.Instance.OnClickStopMainPlayerAI();
                NpcPosLink.OnClick("媒婆,20,1545");
                UIManager.Instance.CloseUI("UICoupleRing", true);
                break;
            case "DivorceBtn":
                // Sends ApplyDivorce without a type; UIDivorce sends the same command with the
                // chosen type as a second argument.
                Networking.RemoteProcedureCall.CallServerScript("RelationCoupleCmd", new object[] { "ApplyDivorce" });
                break;
            case "TransferBtn":
                UIManager.Instance.CloseUI("UICoupleRing",true);
                Networking.RemoteProcedureCall.CallServerScript("CoupleRingCmd", new object[] {"Transfer2Couple"});
                break;
        }
    }

    /// <summary>
    /// Polls IsReady once per frame, so the transform is set only after the avatar is ready; if
    /// that never happens, the coroutine ends with the component.
    /// </summary>
    IEnumerator loadModel(AvatarMesh role, AvatarMesh targetMesh = null)
    {
        while (!role.IsReady())
        {
            yield return null;
        }

        Transform ts = role.gameObject.transform;
        // Moves the node 0.76 along local forward, for example from (0,0,0) to (0,0,0.76), and
        // sets its rotation to 90 degrees about x.
        float offset = 0.76f;
        ts.localPosition = ts.localPosition + offset * Vector3.forward;
        ts.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
        // The player's clone copies the source avatar's scale, while partners get unit scale; the
        // animator transform is set to unit scale either way.
        if (targetMesh)
        {
            ts.transform.localScale = targetMesh.transform.localScale;
        }
        else
        {
            ts.transform.localScale = Vector3.one;
        }
        role.GetAnimator().transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Clones the player's current avatar mesh and skeleton into a new root on the UIMesh layer,
    /// hands it to modelPos[0] and starts loadModel.
    /// </summary>
    private void ShowModel()
    {
        if (model == null)
        {
            model = new MarryModel();
            model.meshNode = new GameObject("splayer");
            // Roots and cameras survive scene loads, so ResetModel has to destroy them explicitly.
            DontDestroyOnLoad(model.meshNode);
            model.mesh = model.meshNode.AddComponent<AvatarMesh>();
            AvatarMesh targetMesh = Player.me.GetNpc().GetActor().GetAvatarMesh();
            model.mesh.CopyMeshFrom(targetMesh);
            model.mesh.SetQuality(SkinQuality.Bone4);
            model.mesh.updateWhenOffscreen = true;
            model.mesh.CopySkeletonFrom(targetMesh);
            model.mesh.SetLayer(Layers.UIMesh);
            modelPos[0].mTarget = model.meshNode.transform;
            StartCoroutine(loadModel(model.mesh,targetMesh));
            // The camera sees only UIMesh, sits at the origin facing +z toward the model's 0.76
            // offset, and clears depth only.
            GameObject cameraNode = new GameObject("Camera");
            DontDestroyOnLoad(cameraNode);
            model.modelCamera = cameraNode.AddComponent<Camera>();
            model.modelCamera.cullingMask = LayerMask.GetMask("UIMesh");
            model.modelCamera.orthographic = false;
            model.modelCamera.transform.position = new Vector3(0f, 0f, 0f);
            model.modelCamera.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            model.modelCamera.fieldOfView = 60;
            model.modelCamera.clearFlags = CameraClearFlags.Depth;
            UIManager.Instance.SetUIModelCameraInfo(model.mesh.GetSkeletonAbName(), model.modelCamera);
            // Without a UITexture here, the camera is not bound to any texture and only an error
            // is logged.
            UITexture texture = modelPos[0].GetComponent<UITexture>();
            if (texture != null)
            {
                UIHelper.RenderToTexture(model.modelCamera, texture);
            }
            else
            {
                Debug.LogError(string.Format("No target texture found, please add UITexture component on {0} of {1}", modelPos[0].name, gameObject.name));
            }
        }
    }

    /// <summary>
    /// Builds the partner avatar from profile data. For each resource layer and each equipment part
    /// from Helm up to Max, it loads that part's mesh, skipping resource id -1, and then applies
    /// colours, skeleton and camera.
    /// </summary>
    private void ShowOtherModel(Networking.ProfileInfo info)
    {
        if (otherModel == null)
        {
            otherModel = new MarryModel();
            otherModel.meshNode = new GameObject("splayer");
            DontDestroyOnLoad(otherModel.meshNode);
            // The root sits at x 100, apart from the player's portrait at the origin; its camera
            // is shifted by the same 100 below.
            otherModel.meshNode.transform.position = new Vector3(100, 0, 0);
            otherModel.mesh = otherModel.meshNode.AddComponent<AvatarMesh>();
            AvatarMesh targetMesh = otherModel.mesh;
            // Hair is no equipment part: only its colour is set.
            targetMesh.HairColor = GameUtils.Uint2Color(info.sFeature.dwBaseHairColorScheme);
            for (int i = (int)eNpcResPartLayer.Layer_Base; i < (int)eNpcResPartLayer.Layer_Count; ++i)
            {
                for (int j = (int)ePlayerActorEquipPart.Helm; j < (int)ePlayerActorEquipPart.Max; ++j)
                {
                    {
                        Color color = GameUtils.Uint2Color(info.sFeature.dwArmorColorScheme);
                        targetMesh.ClothColor = color;
                        color = GameUtils.Uint2Color(info.sFeature.dwArmorColorScheme2);
                        targetMesh.SecondClothColor = color;
                        int resId = info.GetResInfo((eNpcResPartLayer)i, (ePlayerActorEquipPart)j).nResId;
                        if (resId != -1)
                        {
                            string meshName = ItemSetting.ResId2Name(resId, info.realData.nSex, j);

                            // Missing names fall back per faction, so Body for faction 3 becomes
                            // Body3_000.
                            if (string.IsNullOrEmpty(meshName))
                            {
                                //满足美术资源需求，使默认资源在这满足替换
                                if (j == (int)ePlayerActorEquipPart.Body)
                                    meshName = string.Format("Body{0}_000", info.baseData.faction);
                                else if (j == (int)ePlayerActorEquipPart.Weapon)
                                    meshName = string.Format("Weapon{0}_000", info.baseData.faction);
                            }
                            string bundleName = ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)info.baseData.faction, 1, (ePlayerActorEquipPart)j, meshName);
                            targetMesh.SetMesh(j, bundleName, meshName);
                        }
                    }
                }
            }
            otherModel.mesh.SetAllColor();
            otherModel.mesh.SetQuality(SkinQuality.Bone4);
            otherModel.mesh.updateWhenOffscreen = true;
            // Faction 4 gives the main name Class04 and the bundle
            // actorskeleton/player_04/class04, queued at the front of asset loading.
            string mainName = string.Format("Class{0:D2}", info.baseData.faction);
            string skeletonBuddle = string.Format("actorskeleton/player_{0:D2}/{1}", info.baseData.faction, mainName.ToLower());
            otherModel.mesh.SetSkeletonPath(skeletonBuddle, mainName, eAssetLoadQueue.Front);
            otherModel.mesh.SetLayer(Layers.UIMesh);
            modelPos[1].mTarget = otherModel.meshNode.transform;
            StartCoroutine(loadModel(otherModel.mesh));
            GameObject cameraNode = new GameObject("Camera");
            DontDestroyOnLoad(cameraNode);
            otherModel.modelCamera = cameraNode.AddComponent<Camera>();
            otherModel.modelCamera.cullingMask = LayerMask.GetMask("UIMesh");
            otherModel.modelCamera.orthographic = false;
            otherModel.modelCamera.fieldOfView = 60;
            otherModel.modelCamera.clearFlags = CameraClearFlags.Depth;
            UIManager.Instance.SetUIModelCameraInfo(otherModel.mesh.GetSkeletonAbName(), otherModel.modelCamera);
            // Applied after SetUIModelCameraInfo, this moves the camera 100 along x to line up
            // with this root.
            otherModel.modelCamera.transform.localPosition += new Vector3(100, 0, 0);

            UITexture texture = modelPos[1].GetComponent<UITexture>();
            if (texture != null)
            {
                UIHelper.RenderToTexture(otherModel.modelCamera, texture);
            }
            else
            {
                Debug.LogError(string.Format("No target texture found, please add UITexture component on {0} of {1}", modelPos[1].name, gameObject.name));
            }
        }
    }

    /// <summary>
    /// Builds the partner portrait from one skeleton with no parts or colours, then places,
    /// registers and renders it like ShowOtherModel; does nothing if a partner portrait already
    /// exists.
    /// </summary>
    private void ShowNpcModel(string skeletonBuddle, string skeletonName)
    {
        if (otherModel == null)
        {
            otherModel = new MarryModel();
            otherModel.meshNode = new GameObject("splayer");
            DontDestroyOnLoad(otherModel.meshNode);
            otherModel.meshNode.transform.position = new Vector3(100, 0, 0);
            otherModel.mesh = otherModel.meshNode.AddComponent<AvatarMesh>();
            otherModel.mesh.SetSkeletonPath(skeletonBuddle, skeletonName);
            otherModel.mesh.SetQuality(SkinQuality.Bone4);
            otherModel.mesh.updateWhenOffscreen = true;
            otherModel.mesh.SetLayer(Layers.UIMesh);
            modelPos[1].mTarget = otherModel.meshNode.transform;
            StartCoroutine(loadModel(otherModel.mesh));
            GameObject cameraNode = new GameObject("Camera");
            DontDestroyOnLoad(cameraNode);
            otherModel.modelCamera = cameraNode.AddComponent<Camera>();
            otherModel.modelCamera.cullingMask = LayerMask.GetMask("UIMesh");
            otherModel.modelCamera.orthographic = false;
            otherModel.modelCamera.fieldOfView = 60;
            otherModel.modelCamera.clearFlags = CameraClearFlags.Depth;
            UIManager.Instance.SetUIModelCameraInfo(otherModel.mesh.GetSkeletonAbName(), otherModel.modelCamera);
            otherModel.modelCamera.transform.localPosition += new Vector3(100, 0, 0);

            UITexture texture = modelPos[1].GetComponent<UITexture>();
            if (texture != null)
            {
                UIHelper.RenderToTexture(otherModel.modelCamera, texture);
            }
            else
            {
                Debug.LogError(string.Format("No target texture found, please add UITexture component on {0} of {1}", modelPos[1].name, gameObject.name));
            }
        }
    }

    /// <summary>
    /// Releases each built avatar before destroying its root and camera immediately; portraits that
    /// were never built are skipped.
    /// </summary>
    void ResetModel()
    {
        if (model != null)
        {
            model.mesh.ReleaseAll();
            DestroyImmediate(model.meshNode);
            DestroyImmediate(model.modelCamera.gameObject);
        }

        if (otherModel != null)
        {
            otherModel.mesh.ReleaseAll();
            DestroyImmediate(otherModel.meshNode);
            DestroyImmediate(otherModel.modelCamera.gameObject);
        }
    }
}
