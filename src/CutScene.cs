/*
 * Drives one cut scene. Awake indexes its child action lists. Start then loads the child actors
 * and waits until their avatars and all action lists are ready, after which it opens the dialog
 * UI, runs the initial action and switches to the initial camera. DoNextDialog steps through the
 * dialogs in order, and SetCam swaps the active camera together with its lights and audio
 * listener. Release tears down actors, actions, UI, the boss view and asset data only once, and is
 * called from both OnDestroy and OnApplicationQuit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/////////////////////////////////////////////////////////////////////////////////////////////////
public class CutScene : MonoBehaviour
{
	public CutSceneDialog[] dialogs;
    public Narratir[] cutNarratir;
    public NarratirTwo[] cutNarratirTwo;
	public ActorDesc[] cutDynamicActorDesc;
	public CutSceneABData curAbData;
    public CutSceneUI cutSceneUI;
    public GameObject bossUI;

	//相机初始位置
	public ActionList initialAction;
	public Camera initialCam;
    public string missionName;
    public bool showPassBtn = true;
    /// <summary>
    /// Maps each child ActionList's GameObject name to the list; a later duplicate name overwrites
    /// an earlier one. It is built in Awake, so it is null before then.
    /// </summary>
    private Dictionary<string, ActionList> _mName2ActionLst;
	/// <summary>
	/// Keyed by actor name and filled in Start after each actor loads; it stays null until then,
	/// which lets GetCutSceneActor fall back to searching the children.
	/// </summary>
	private Dictionary<string, CutSceneActor> _mCutSceneActors;

	private bool _mReleased;
	private int _mCurrDialog;
	private GameObject _mCutSceneUICreated;
	private Camera _mCurrCam;
	private AudioListener _mCurrListener;
    private GameObject _mBossUICreated;

	/////////////////////////////////////////////////////////////////////////////////////////////////
	public ActionList GetActionListByName(string name)
    {
        if(_mName2ActionLst.TryGetValue(name, out ActionList act))
        {
            return act;
        }
        return null;
    }

	void Awake()
	{
		_mName2ActionLst = new Dictionary<string, ActionList>();
		ActionList[] actionList = this.GetComponentsInChildren<ActionList>();
		for(int i=0; i!=actionList.Length; ++i)
		{
			_mName2ActionLst[actionList[i].gameObject.name] = actionList[i];
		}

		_mReleased = false;
		_mCurrDialog = 0;
	}

	IEnumerator Start()
    {
        LevelManager.RegistWaitLoading("CutScene");

        if (Camera.main)
        {
            _mCurrCam = Camera.main;
            _mCurrListener = Camera.main.GetComponent<AudioListener>();
        }

        // Actor creation needs the local player view and the actor manager, so Start polls once
        // per frame until both exist.
        while (PlayerView.GetLocal() == null){ yield return null; }
		while (ClientActorMgr.GetInstance() == null){ yield return null; }

		_mCutSceneActors = new Dictionary<string, CutSceneActor>();
		// 创建actor
		CutSceneActor[] cutSceneActors = this.GetComponentsInChildren<CutSceneActor>();
		for(int i=0; i!=cutSceneActors.Length; ++i)
		{
			cutSceneActors[i].Load();
			// The name is read after Load, which renames the GameObject after the created actor;
			// Add throws if two actors end up with the same name.
			_mCutSceneActors.Add(cutSceneActors[i].name, cutSceneActors[i]);
		}
        
		// 等actor加载完成
		bool bLoaded = true;
		// Polls every frame until each actor has an avatar mesh that reports ready; an actor whose
		// creation failed keeps this loop waiting.
		while(true)
		{
			bLoaded = true;
			foreach(KeyValuePair<string, CutSceneActor> kvp in _mCutSceneActors)
			{
                // only wait avatar to be ready
                Actor actor = kvp.Value.GetActor();
                if (actor == null 
                    || actor.GetAvatarMesh() == null 
                    || !actor.GetAvatarMesh().IsReady())
				{
					bLoaded = false;
				}
			}
			if(bLoaded)
				break;
			yield return null;
		}

        
		// 创建完毕再初始化actionlist
		foreach(KeyValuePair<string, ActionList> kvp in _mName2ActionLst)
		{
			kvp.Value.InitAllActions();
		}

		while(true)
		{
			bool ready = true;
			foreach(KeyValuePair<string, ActionList> kvp in _mName2ActionLst)
			{
				if(!kvp.Value.IsReady())
				{
					ready = false;
					break;
				}
			}

			if(!ready)
				yield return null;
			else
				break;
		}

        LevelManager.UnRegistWaitLoading("CutScene");

        // The UI and the initial action wait until map loading and the new-world transition have
        // both finished.
        while (LevelManager.isLoadingMap || LevelManager.playerNewWorld)
        {
            yield return null;
        }

        OpenDialogUI();
        if (initialAction != null)
			initialAction.Execute(this);

		if (initialCam != null)
		{
			initialCam.enabled = true;
			_mCurrCam = initialCam;
		}
    }

	/////////////////////////////////////////////////////////////////////////////////////////////////
	public void SaveAllLists()
	{
		ActionList[] actionLists = this.GetComponentsInChildren<ActionList>();
		for(int i=0; i!=actionLists.Length; ++i)
		{
			actionLists[i].UpdateMonosToNodes();
			actionLists[i].Save();
			actionLists[i].cutScene = this;
		}
	}

	public void RemoveNodeMonos()
	{
		ActionList[] actionLists = this.GetComponentsInChildren<ActionList>();
		for(int i=0; i!=actionLists.Length; ++i)
			actionLists[i].RemoveActionMonos();
	}

	public void CreateNodeMonos()
	{
		ActionList[] actionLists = this.GetComponentsInChildren<ActionList>();
		for(int i=0; i!=actionLists.Length; ++i)
			actionLists[i].CreateActionMonos(this);
	}

	public void RemoveActorModels()
	{
		CutSceneActor[] cutSceneActors = this.GetComponentsInChildren<CutSceneActor>();
		for(int i=0; i!=cutSceneActors.Length; ++i)
			cutSceneActors[i].RemoveModels();
	}

	/// <summary>
	/// Once Start has built the name map it is used; before that, the child actors are scanned by
	/// name. An unknown name returns null either way.
	/// </summary>
	public CutSceneActor GetCutSceneActor(string name)
	{
		CutSceneActor actor = null;
		if(_mCutSceneActors != null)
		{
			_mCutSceneActors.TryGetValue(name, out actor);
			return actor;
		}

		CutSceneActor[] cutSceneActors = this.GetComponentsInChildren<CutSceneActor>();
		for(int i=0; i!=cutSceneActors.Length; ++i)
		{
			if(name == cutSceneActors[i].name)
			{
				return cutSceneActors[i];
			}
		}

		return null;
	}

	public void Release()
	{
		// This guard lets Release run only once, although OnDestroy and OnApplicationQuit both
		// call it.
		if(_mReleased)
			return;

		if(_mCutSceneActors != null)
		{
			foreach(KeyValuePair<string, CutSceneActor> kvp in _mCutSceneActors)
	        {
	            kvp.Value.Release();
	        }
		}

        foreach (KeyValuePair<string, ActionList> kvp in _mName2ActionLst)
		{
            kvp.Value.ReleaseAllActions();
		}

        if (_mCutSceneUICreated != null)
		{
			Destroy(_mCutSceneUICreated);
			_mCutSceneUICreated = null;
		}
        UIBossViewData.Close();
        // Re-enables the local player's camera and its audio listener, so the view and sound
        // return to the player after the cut scene.
        if (PlayerView.GetLocal() != null
			&& PlayerView.GetLocal().GetCamController().GetCam() != null)
		{
			Camera cam = PlayerView.GetLocal().GetCamController().GetCam();
			cam.enabled = true;
			AudioListener listener = cam.GetComponent<AudioListener>();
			if(listener != null)
				listener.enabled = true;
		}

        if (this.curAbData != null)
		{
			CutSceneMgr inst = ResourceManager<GameObject, CutSceneMgr>.GetInstance();
			if (inst!=null)
			{
                inst.DestroyCommonObj();
                inst.Release(this.curAbData.abName, this.curAbData.resName, this.curAbData.obj);
			}
		}

		_mReleased = true;
	}
	
	public CutSceneUI GetUI()
	{
		return _mCutSceneUICreated.GetComponent<CutSceneUI>();
	}

	public Camera GetCurrentCamera()
	{
		return _mCurrCam;
	}

	/// <summary>
	/// Returns the current entry's duration. It shows the text only when content is non-empty,
	/// switches the camera and crossfades the actor's animation when those are set, then advances
	/// the index. Returns 0 when there are no dialogs. Callers must stop after dialogs.Length
	/// calls.
	/// </summary>
	public float DoNextDialog()
	{
        if (this.dialogs == null || this.dialogs.Length == 0)
        {
            return 0;
        }
        float ret = dialogs[_mCurrDialog].duration;
		if(!string.IsNullOrEmpty(dialogs[_mCurrDialog].content))
			_mCutSceneUICreated.GetComponent<CutSceneUI>().SetDialog(dialogs[_mCurrDialog].content,
			                                          dialogs[_mCurrDialog].clip,
			                                          dialogs[_mCurrDialog].duration);

		if(dialogs[_mCurrDialog].cam != null)
			SetCam(dialogs[_mCurrDialog].cam);

		// use cutscene actor instead of actor
        if (dialogs[_mCurrDialog].actor != null)
        {
            // The dialog actor is cast to CutSceneActor. Its avatar animator crossfades on layer 0
            // to the given state, starting at transitTargetPercent of that state's normalized
            // time.
            AvatarMesh mesh = (dialogs[_mCurrDialog].actor as CutSceneActor).GetActor().GetAvatarMesh();
            mesh.GetAnimator().CrossFade(dialogs[_mCurrDialog].actorAnimState, dialogs[_mCurrDialog].transitDuration, 0, dialogs[_mCurrDialog].transitTargetPercent);
        }

		++_mCurrDialog;
		return ret;
	}
	
	public void OpenDialogUI()
	{
		// Instantiates a fresh copy of the UI prefab and gives it a back reference, so its skip
		// button can reach this cut scene.
		_mCutSceneUICreated = UnityEngine.Object.Instantiate(cutSceneUI.gameObject);
		_mCutSceneUICreated.SetActive(true);
		_mCutSceneUICreated.GetComponent<CutSceneUI>().ShowSkipBtn(showPassBtn);
        _mCutSceneUICreated.GetComponent<CutSceneUI>().cutSceneOwner = this;

	}

	/// <summary>
	/// Turns off the current camera, its child lights and the stored listener, then turns on the
	/// new camera, its lights and its listener if it has one. cam must not be null.
	/// </summary>
	public void SetCam(Camera cam)
	{
		if(_mCurrCam != null)
		{
			SetCamLight(_mCurrCam, false);
			_mCurrCam.enabled = false;
			_mCurrCam = null;
		}
		
		if(_mCurrListener != null)
		{
			_mCurrListener.enabled = false;
			_mCurrListener = null;
		}
		
		_mCurrCam = cam;
		SetCamLight(_mCurrCam, true);
		_mCurrCam.enabled = true;
		_mCurrListener = cam.GetComponent<AudioListener>();
		if(_mCurrListener != null)
		{
			_mCurrListener.enabled = true;
		}
	}

	private void SetCamLight(Camera cam, bool b)
	{
		Light[] light = cam.GetComponentsInChildren<Light>(true);
		foreach(Light li in light)
		{
			li.enabled = b;
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////////////////
	void OnDestroy()
	{
		Release();
	}

	void OnApplicationQuit()
	{
		Release();
	}

}
