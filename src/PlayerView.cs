/*
 * Drives the local player's camera. Init(true) takes Camera.main, adds a CameraController, a
 * PlayerController and a CameraShake, records this view as the local one, and subscribes to shake,
 * level-load and flight events. SetActor must come after Init(true), because it passes the actor
 * to those controllers and runs the one-time InitCamera. The chosen lens indexes
 * _mCurSenceLenseInfo and is stored in PlayerPrefs under CurSceneLense.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerView : MonoBehaviour
{
	public enum eSceneLense
	{
		Near,
		Middle,
		Far,
		Num
	}

	internal class SceneLenseInfo
	{
		public string key;

		public PlayerView.eSceneLense val;
	}

	private GameObject cameraEffect_;

	public float hitCameraEffectInterval = 5f;

	/// <summary>
	/// Used as an index into _mCurSenceLenseInfo, so its value must stay between 0 and 2; Num is
	/// not a usable lens.
	/// </summary>
	public PlayerView.eSceneLense _mCurSceneLense = PlayerView.eSceneLense.Middle;

	private List<PlayerView.SceneLenseInfo> _mAllSceneLenseInfos = new List<PlayerView.SceneLenseInfo>();

	private CameraShake _mShakeCam;

	private CameraController _mCamController;

	private PlayerController _mActorController;

	private Actor _mActor;

	private Camera _mPlayerCam;

	private GameObject _mSceneCam;

	public bool _mCurSceneLenseSet;

	/// <summary>
	/// Holds one Vector2 per lens, filled in Near, Middle, Far order by Init(true); its x and y are
	/// passed to CameraController.Reset.
	/// </summary>
	public Vector2[] _mCurSenceLenseInfo;

	private static PlayerView _localView;

	public Vector3 cameraStartPosition;

	private bool _mIsInitCamera;

	public static PlayerView GetLocal()
	{
		return PlayerView._localView;
	}

	public void SetActor(Actor actor)
	{
		this._mActor = actor;
		this._mActorController.SetActor(actor);
		if (actor != null)
		{
			this._mCamController.SetTrackTarget(actor.gameObject);
			// The camera is set up only when the current map has a settings entry. The world angle
			// is the map's rotation plus 90, so a rotation of 45 gives 135. The camera is locked
			// only when the LockMapCamera preference, which defaults to 1, is 0.
			if (MapManager.Instance.dicMapList.ContainsKey(LevelManager.currentMapId))
			{
				MapSettingInfo mapSettingInfo = MapManager.Instance.dicMapList[LevelManager.currentMapId];
				int cameraRotation = mapSettingInfo.cameraRotation;
				int lockMapCamera = PlayerPrefs.GetInt("LockMapCamera", 1);
				this.InitCamera(cameraRotation + 90f, lockMapCamera == 0);
			}
		}
		else
		{
			this.ClearCameraTrack();
		}
	}

	public void LockCamre(bool doLock)
	{
		this._mCamController.lockCamera = doLock;
	}

	public Vector3 GetMoveAxisDir()
	{
		return this._mActorController.GetMoveAxisDir();
	}

	public void Init(bool local)
	{
		if (this._mPlayerCam == null)
		{
			// Only the first Init call takes Camera.main, keeps it across scene loads and sets its
			// depth to -1.
			this._mPlayerCam = Camera.main;
			UnityEngine.Object.DontDestroyOnLoad(this._mPlayerCam);
			this._mPlayerCam.depth = -1f;
		}
		// A non-local Init stops after taking the camera and adds no controllers or handlers.
		if (local)
		{
			this._mCurSenceLenseInfo = new Vector2[]
			{
				ConstDefineMgr.Instance.mNearScene,
				ConstDefineMgr.Instance.mMiddleScene,
				ConstDefineMgr.Instance.mFarScene
			};
			this._mCamController = base.gameObject.AddComponent<CameraController>();
			this._mActorController = base.gameObject.AddComponent<PlayerController>();
			this._mActorController.Init(this._mCamController);
			PlayerView._localView = this;
			this._mShakeCam = base.gameObject.AddComponent<CameraShake>();
			this._mShakeCam.SetCamera(this._mPlayerCam);
			GameMessage<MSG_SkillReqCamShake>.msgHandlers += new GameMessage<MSG_SkillReqCamShake>.OnGameMessageHandler(this.OnReqCamShake);
			GameMessage<MSG_LevelLoad>.msgHandlers += new GameMessage<MSG_LevelLoad>.OnGameMessageHandler(this.OnSceneLoaded);
			this.RegisterFlyEvts();
		}
	}

	private void RegisterFlyEvts()
	{
		Messenger<bool>.AddListener("Key_EnablePlayerView", new Callback<bool>(this.SetActive));
		Messenger.AddListener("Key_FlyAnimationOver", new Callback(this.OnFlyAnimationOver));
	}

	private void UnRegisterFlyEvts()
	{
		Messenger<bool>.RemoveListener("Key_EnablePlayerView", new Callback<bool>(this.SetActive));
		Messenger.RemoveListener("Key_FlyAnimationOver", new Callback(this.OnFlyAnimationOver));
	}

	private void SetActive(bool b)
	{
		base.enabled = b;
	}

	/// <summary>
	/// Returns the actor from flight to normal play under ClientActorMgr.
	/// </summary>
	private void OnFlyAnimationOver()
	{
		this._mCamController.Resume();
		this._mActor.transform.parent = ClientActorMgr.GetInstance().transform;
		base.enabled = true;
		this._mActor.enabled = true;
		this._mActor.GetNavMeshAgent().enabled = true;
		this._mActor.GetAvatarMesh().GetAnimator().SetTrigger("aniOver");
		this._mActor.SetHeightFixed(false);
		this._mActor.FixHeight();
	}

	public void ResetCamera()
	{
		this._mCamController.Reset(this._mPlayerCam, this._mCurSenceLenseInfo[(int)this._mCurSceneLense].x, this._mCurSenceLenseInfo[(int)this._mCurSceneLense].y);
	}

	public void ClearCameraTrack()
	{
		this._mCamController.ClearTrackTarget();
	}

	public void ResetAngle(float angle)
	{
		this._mCamController.SetWorldAngle(angle);
	}

	public void LockMapCamera(bool lockcam)
	{
		this._mCamController.lockCamera = lockcam;
	}

	public void InitCamera(float angle, bool LockCamera = false)
	{
		// Runs only once per view, so a later SetActor changes the camera target but not the lens,
		// lock or angle.
		if (this._mIsInitCamera)
		{
			return;
		}
		// The stored lens is read only on the first setup, and if none is stored the default of
		// Middle is saved. A stored value outside 0 to 2 would index past the three-element array.
		if (!this._mCurSceneLenseSet)
		{
			if (PlayerPrefs.HasKey("CurSceneLense"))
			{
				this._mCurSceneLense = (PlayerView.eSceneLense)PlayerPrefs.GetInt("CurSceneLense");
			}
			else
			{
				PlayerPrefs.SetInt("CurSceneLense", (int)this._mCurSceneLense);
			}
		}
		this._mCurSceneLenseSet = true;
		this._mCamController.Reset(this._mPlayerCam, this._mCurSenceLenseInfo[(int)this._mCurSceneLense].x, this._mCurSenceLenseInfo[(int)this._mCurSceneLense].y);
		this._mCamController.SetLock(LockCamera);
		this._mCamController.SetWorldAngle(angle);
		this._mIsInitCamera = true;
	}

	/// <summary>
	/// Cycles the lens Middle → Near → Far → Middle, saves the choice and applies it immediately.
	/// </summary>
	public void ChangeCameraLense()
	{
		if (this._mCurSceneLense == PlayerView.eSceneLense.Near)
		{
			this._mCurSceneLense = PlayerView.eSceneLense.Far;
		}
		else if (this._mCurSceneLense == PlayerView.eSceneLense.Middle)
		{
			this._mCurSceneLense = PlayerView.eSceneLense.Near;
		}
		else
		{
			this._mCurSceneLense = PlayerView.eSceneLense.Middle;
		}
		PlayerPrefs.SetInt("CurSceneLense", (int)this._mCurSceneLense);
		this.ResetCamera();
	}

	public Actor GetActor()
	{
		return this._mActor;
	}

	public CameraController GetCamController()
	{
		return this._mCamController;
	}

	private void OnReqCamShake(MSG_SkillReqCamShake shake)
	{
		if (shake.actor == this._mActor)
		{
			// Shakes only for this view's own actor, in a random direction inside the unit sphere;
			// shakeMag fills both magnitude arguments.
			Vector3 insideUnitSphere = UnityEngine.Random.insideUnitSphere;
			this._mShakeCam.Shake(insideUnitSphere, shake.shakeCnt, shake.shakeMag, shake.shakeMag, shake.shakeDuration);
		}
	}

	private void OnSceneLoaded(MSG_LevelLoad msg)
	{
		// End re-enables the camera and reattaches effects; Begin does the reverse.
		if (msg.operaType == MSG_LevelLoad.OperaType.End)
		{
			if (this._mPlayerCam != null)
			{
				this._mPlayerCam.enabled = true;
			}
			this.AttachCameraEffects();
		}
		else if (msg.operaType == MSG_LevelLoad.OperaType.Begin)
		{
			this._mPlayerCam.enabled = false;
			this.RemoveCameraEffects();
		}
	}

	private void OnDestroy()
	{
		base.StopAllCoroutines();
		this.UnRegisterFlyEvts();
		GameMessage<MSG_SkillReqCamShake>.msgHandlers -= new GameMessage<MSG_SkillReqCamShake>.OnGameMessageHandler(this.OnReqCamShake);
		GameMessage<MSG_LevelLoad>.msgHandlers -= new GameMessage<MSG_LevelLoad>.OnGameMessageHandler(this.OnSceneLoaded);
	}

	private void AttachCameraEffects()
	{
		// Parents the SceneCamera-tagged object to the player camera with zero local offset and
		// rotation, so it follows every camera move.
		this._mSceneCam = GameObject.FindGameObjectWithTag("SceneCamera");
		if (this._mSceneCam != null && this._mPlayerCam != null)
		{
			this._mSceneCam.transform.parent = this._mPlayerCam.transform;
			this._mSceneCam.transform.localPosition = Vector3.zero;
			this._mSceneCam.transform.localRotation = Quaternion.identity;
		}
	}

	private void RemoveCameraEffects()
	{
		// Detaching before a load stops the scene camera from staying under the player camera,
		// which is kept across loads.
		if (this._mSceneCam != null)
		{
			this._mSceneCam.transform.parent = null;
		}
	}
}
