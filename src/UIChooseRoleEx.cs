/*
 * Runs the login role-selection screen. Init parses the server's character list, sorts it, spawns
 * one login model per job, and waits for all meshes before selecting a default role. Clicks on
 * models arrive through OnClickItem, and button clicks arrive through OnClickEvent. Both go
 * through OnClickRoleItem (empty job slot) or OnChooseRoleItem (existing role), which swap models,
 * camera clips and panels. The shared fields _mCurSelectJob, _mCurSelectRole, mNeedJump and the
 * animation lock must be read and written in the order shown. Create and enter requests go to the
 * gateway.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Networking;
using Engine;
using UnityEngine;

public class UIChooseRoleEx : UIBase {

	#region 界面上的组件
	public UISprite[] rightSprites;

	public GameObject[] showWhenOldRole;
	public GameObject[] showWhenNewRole;
	public GameObject reChooseCamp;

	public LoginChooseCamp mChooseCamp;

	public UIInput mNameInput;
	public UILabel mAccountLabel;

	public SpinWithMouse mSpinWithMouse;
	public BoxCollider mSpinWithMouseCollider;

	public RoleList mRoleInfoList;

	public RoleDesc mRoleDescPage;

	public TweenAlpha alpha;

	public UISprite mJobNameSpr;
	public UISprite mJobAtrSpr;
	public UISprite mJobPropertySpr;
	public UILabel mJobDescLabel;

	public UISprite[] campSps;

	public GameObject randomCampShow;

	public GameObject notSelectCamp;

	public Transform mBg;

	public Actor[] mAllActors;

	public UIButton ChooseRoleNameBtn;
	public GameObject ChooseRoleNameObj;
	public UIScrollView ChooseRoleNameView;
	public UIGrid ChooseRoleNameGrid;
	public UIMainGeneralItem ChooseRoleNameItem;

	public GameObject showCampPageBtn;

	#endregion

	/// <summary>
	/// Current job number, starting at -1. InitDefaultRole sets it to 0 to mark the first display.
	/// Jobs 1..5 map to mAllActors slots 0..4.
	/// </summary>
	private int _mCurSelectJob = -1;

	/// <summary>
	/// Jobs whose empty slot has been clicked before. A repeat click sets mNeedJump so the intro
	/// animation is skipped.
	/// </summary>
	private Dictionary<int, bool> selected = new Dictionary<int, bool>();

	/// <summary>
	/// When true, selection skips the "start" animation and shows the model idle with the panel
	/// updated at once. OnClickItem clears it after each click.
	/// </summary>
	private bool mNeedJump = false;

	/// <summary>
	/// Setting this also enables or disables the spin collider, so the model can't be rotated while
	/// an animation runs.
	/// </summary>
	public bool RoleAnimationOver {
		set {
			_mRoleAnimationOver = value;
			if (mSpinWithMouseCollider == null)
				mSpinWithMouseCollider = mSpinWithMouse.GetComponent<BoxCollider> ();
			mSpinWithMouseCollider.enabled = value;
		}
	}

	private bool _mRoleAnimationOver = true;

	/// <summary>
	/// Null means an empty job slot is selected for a new role. A value means an existing
	/// character.
	/// </summary>
	private RoleBaseInfo? _mCurSelectRole = null;

	private List<RoleBaseInfo> mRoleList;

	/// <summary>
	/// Absolute Time.time at which Update fires the next "random" idle trigger.
	/// </summary>
	private float _mRandomTime;
	private bool _mRandomAni;
	
	private void Awake() {
        mRoleInfoList.mChooseRoleEx = this;

		// Five slots, one per job, all filled by CreateAllActor.
		mAllActors = new Actor[5];

		RoleAnimationOver = false;
		for (int i = 0; i < rightSprites.Length; i++) {
			// Each side sprite covers half the screen height plus 5 pixels.
			rightSprites[i].height = (int)((ScreenInfo.Instance.mScreenHeight + 10) * 0.5f);
		}

		ClickRoleModel clickModel = GetComponentInChildren<ClickRoleModel>(true);
		if (clickModel != null)
			clickModel.onClickRoleModel += OnClickItem;
	}

	public override void OpenWindow (UIFont font, UIInfo info)
	{
		base.OpenWindow (font, info);
		// Subscribed here and removed in CloseWindow, so reopening the window does not stack
		// handlers.
		GameReturn.Instance.noneReturnBtn += OnClickBack;
	}

	public override void CloseWindow ()
	{
		base.CloseWindow ();
		GameReturn.Instance.noneReturnBtn -= OnClickBack;
	}
	
	/// <summary>
	/// 按返回键的处理,返回登录界面
	/// </summary>
	private void OnClickBack()
	{
		Return2LoginState();
	}

	/// <summary>
	/// 播放随机动画
	/// </summary>
	private void Update()
	{
		if (Time.time > _mRandomTime && _mRandomAni) {
			// Job n is stored at slot n-1. _mRandomAni is only set by StartLoginAni once a job is
			// showing.
			Actor actor = mAllActors[_mCurSelectJob - 1];
			if(actor != null)
			{
				AvatarMesh avatar = actor.GetAvatarMesh();
				if (avatar != null && avatar.IsReady())
                {
                		avatar.GetAnimator().SetTrigger("random");
                		_mRandomTime = GetRandomTime();
				}
			}
		}
	}

	private void OnDisable() {
		// Removes every model and stops coroutines and the camera clip, so nothing touches the
		// destroyed actors afterwards.
		for(int i=0; i < mAllActors.Length; i++) {
			ClientActorMgr.GetInstance().RemoveImmediate(mAllActors[i]);
		}
		StopAllCoroutines();
		StopCameraAni ();
		GameMessage<MSG_AssetBundleLoadCount>.Call(new MSG_AssetBundleLoadCount() { mType = MSG_AssetBundleLoadCount.ChangeType.End });
	}

	/// <summary>
	/// 初始化角色列表
	/// </summary>
	/// <param name="data"></param>
	public void Init(CharactersListData data)
	{
        // Reads data.count fixed 85-byte records, advancing data.initialOffset on the caller's
        // object.
        mRoleList = new List<RoleBaseInfo>();
		for (int i = 0; i < data.count; ++i)
		{
			RoleBaseInfo info = new RoleBaseInfo();
			info.SetValue(data.raw, data.initialOffset);
			data.initialOffset += 85;
			mRoleList.Add(info);
		}

        // Sorts by level, highest first, because of the negated comparison.
        mRoleList.Sort((x, y) => { return -x.level.CompareTo(y.level); });

        for (int i = 0; i < mRoleList.Count; i++)
        {
            RoleBaseInfo info = mRoleList[i];
            // RoleIndex records the sorted position. That position is later used in
            // "roleName_{RoleIndex}" and collider names. The element is written back because the
            // nullable use shows RoleBaseInfo is a struct.
            info.RoleIndex = i;
            mRoleList[i] = info;
        }

		CreateAllActor(mRoleList);

		InitRoleList();

		// Defaults are chosen only after every mesh is ready, so animator triggers are not lost.
		StartCoroutine(WaitForAllMeshLoad());
	}

	/// <summary>
	/// 初始化角色列表
	/// </summary>
	private void InitRoleList()
	{
		mRoleInfoList.InitRoleLst(mRoleList);
		_mCurSelectRole = null;
	}

	private IEnumerator WaitForAllMeshLoad()
	{
		float _lastTime = 0;
		bool _meshReady = false;
		while(!_meshReady)
		{
			yield return new WaitForEndOfFrame();
			_lastTime = 0;
			// Counts ready actors in order until the first one that is not ready. Each ready actor
			// adds 1/5.
			foreach(Actor item in mAllActors)
			{
				_meshReady = item.GetAvatarMesh().IsReady();
				if (!_meshReady)
					break;
				_lastTime += 1f / mAllActors.Length;
			}
			
			// Maps mesh progress onto the last third of the loading bar. For example, 3 ready
			// gives (0.6+2)/3 ≈ 0.87.
			SceneLoading.Instance.SetProgress((_lastTime + 2) / 3);
		}

		InitDefaultRole();

		yield return new WaitForEndOfFrame();
		SceneLoading.Instance.rootObject.SetActive(false);
		SceneLoading.Instance.enabled = true;

		SetThreedCollider();
	}

#region 点击事件处理

	/// <summary>
	/// Renames each collider of the clickable-model prefab. Names start as job numbers and must
	/// parse as ints. A collider becomes "new_{job}", or becomes the list index of the first role
	/// with that faction. These are the names OnClickItem splits.
	/// </summary>
	private void SetThreedCollider()
	{
		GameObject col = Resources.Load<GameObject>("RoleModelCollider");
		if (col != null)
		{
			GameObject newcol = GameObject.Instantiate(col);
			newcol.transform.position = Vector3.zero;
			Collider[] arr = newcol.GetComponentsInChildren<Collider> (true);
			for (int i = 0; i < arr.Length; i++) {
				int index = int.Parse(arr[i].name);
				arr[i].name = string.Format("new_{0}", index);
				for (int j = 0, n = mRoleList.Count; j < n; j++) 
				{
					if(index == mRoleList[j].faction)
					{
						arr[i].name = j.ToString();
						break;
					}
				}
			}
		}
	}
	private void InitDefaultRole() {
		// Unlocked first because both selection methods ignore calls while locked.
		RoleAnimationOver = true;
		if (mRoleList.Count > 0) {
			// A value of 0 marks the first display. StartLoginAni then plays idle and the "+10"
			// camera clip, and OnChooseRoleItem updates the panel at once.
			_mCurSelectJob = 0;
			int idx;
			if(OnChooseRoleItem(GetLastRoleInfo(out idx)))
            {
				Messenger<string>.Broadcast("ClickLoginRoleItem", idx.ToString());
            }
		}
		else {
			// With no characters, the job 1 empty slot is preselected. Marking it lets a later
			// click on it jump straight in.
			selected[1] = true;
			if(OnClickRoleItem(1))
            {
				Messenger<string>.Broadcast("ClickLoginRoleItem", string.Format("new_{0}", 1));
            }
		}

	}

	/// <summary>
	/// 已选的职业
	/// </summary>
	/// <returns></returns>
	private RoleBaseInfo GetLastRoleInfo(out int idx)
	{
		// The third '$'-separated field of this stored record is read as a faction number. If no
		// role has that faction, or the record is missing or short, it falls back to role 0. The
		// caller guarantees that mRoleList is not empty.
		string record_playerdata = PlayerPrefs.GetString ("RecordPlayerData", string.Empty);
		if (!string.IsNullOrEmpty(record_playerdata))
		{
			string[] arr = record_playerdata.Split('$');
			if (arr.Length >= 3)
			{
				int faction = int.Parse(arr[2]);
				for (int i = 0; i < mRoleList.Count; i++) 
				{
					if(mRoleList[i].faction == faction)
					{
						idx = i;
						return mRoleList[i];
					}
				}
			}
		}
		idx = 0;
		return mRoleList[0];
	}

	/// <summary>
	/// 点击角色的
	/// </summary>
	/// <param name="obj"></param>
	public void OnClickItem(GameObject obj)
	{
		string name = obj.name;
		// 点击空位，表示新角色
        string[] info = name.Split('_');
        // "new_{job}" is an empty job slot. Any other name is an index into mRoleList, and that
        // path always skips the intro.
        if (info[0].Equals("new"))
        {
            int job = int.Parse(info[1]);

            if (selected.ContainsKey(job))
                mNeedJump = true;

            selected[job] = true;
            if(OnClickRoleItem(job))
            {
				Messenger<string>.Broadcast("ClickLoginRoleItem", name);
            }
        }
        else
        {
			int idx = int.Parse(name);
			mNeedJump = true;
			if(OnChooseRoleItem(mRoleList[idx]))
            {
				Messenger<string>.Broadcast("ClickLoginRoleItem", name);
            }
        }
        mNeedJump = false;
	}
	private bool OnClickRoleItem(int job)
	{
		// Ignored while an animation runs or when the same job is clicked again.
		if(_mRoleAnimationOver && _mCurSelectJob != job)
		{
			RoleAnimationOver = false;
			HideAvatarMesh(_mCurSelectJob - 1);
			// StartLoginAni must run before _mCurSelectJob changes, because it reads the old value
			// to choose idle or "start".
			StartLoginAni(job - 1);
			_mCurSelectJob = job;
			RandomName();

			// Clearing the role switches the panel to new-role mode. OnAvatarMeshAniOver is only
			// called here when skipping the intro.
			_mCurSelectRole = null;
			if(mNeedJump)
				OnAvatarMeshAniOver();
			// Passing true hides reChooseCamp, since the method inverts its argument.
			ShowChooseCampPageBtn(true);
			RefreshRoleNameSelectBtn();
			return true;
		}
		return false;
	}
	private bool OnChooseRoleItem(RoleBaseInfo data)
	{
		if(_mRoleAnimationOver)
        {
		    // Re-choosing the role already shown, compared by name, does nothing and returns
		    // false.
		    if (!_mCurSelectRole.HasValue || !_mCurSelectRole.Value.roleName.Equals(data.roleName))
            {
                // A different job swaps models. The same job keeps the model and only refreshes
                // the list entry.
                if (_mCurSelectJob != data.faction)
                {
                    HideAvatarMesh(_mCurSelectJob - 1);
                    RoleAnimationOver = false;
                    StartLoginAni(data.faction - 1);
                }
                else
                {
	                mRoleInfoList.RefreshRoleItem(data);
                }

                // Set before OnAvatarMeshAniOver, which reads it to pick old-role widgets.
                _mCurSelectRole = data;
                if (_mCurSelectJob == 0 || mNeedJump)
                    OnAvatarMeshAniOver();
                _mCurSelectJob = data.faction;

                reChooseCamp.SetActive(false);

                RefreshRoleNameSelectBtn();
                return true;
            }
        }
		return false;
	}
	/// <summary>
	/// Fills the info panel for either the selected character or the new-role slot. It then plays
	/// the alpha tween in reverse after 0.4 s. The one-shot finish callback unlocks input.
	/// </summary>
	public void OnAvatarMeshAniOver()
	{
		UpdateJobDesc(_mCurSelectJob);

		bool isNewRole = !_mCurSelectRole.HasValue;
		ShowGameobjects(isNewRole);
		if(!isNewRole) {
			UpdateJobDesc(_mCurSelectRole.Value.faction);
			UpdateCampSpr(_mCurSelectRole.Value.byCampId);
			notSelectCamp.SetActive(false);
			mAccountLabel.text = _mCurSelectRole.Value.roleName;
		}else {
			UpdateCampSpr(mChooseCamp.GetSelectCampId());
			randomCampShow.SetActive(false);
			notSelectCamp.SetActive(true);
			mNameInput.gameObject.SetActive(true);
			UpdateJobDesc(_mCurSelectJob);
		}

		mAccountLabel.transform.parent.gameObject.SetActive(!isNewRole);

		alpha.delay = 0.4f;
		alpha.Play(false);
		EventDelegate.Add(alpha.onFinished, delegate() {
			RoleAnimationOver = true;
		}, true);
	}

	private void ShowChooseCampPageBtn(bool show) {
		reChooseCamp.SetActive( !show );
	}

	private void UpdateJobDesc(int job) {
		mJobNameSpr.spriteName = string.Format ("name_{0}", job);
		mJobAtrSpr.spriteName = string.Format ("atr_{0}", job);
		mJobPropertySpr.spriteName = string.Format ("prop_{0}", job);
		roleDescription data = TabItemMgr<roleDescription>.Get (job);
		if (data != null) {
			// The table text stores newlines as a literal backslash-n, which is converted here.
			mJobDescLabel.text = data.desc.Replace ("\\n", "\n");
		}
	}

	private void ShowGameobjects(bool newRole)
	{
		for(int i=0; i < showWhenOldRole.Length; i++) {
			showWhenOldRole[i].SetActive(!newRole);
		}
		for(int i=0; i < showWhenNewRole.Length; i++) {
			showWhenNewRole[i].SetActive(newRole);
		}
	}

	/// <summary>
	/// 更改阵营图片
	/// </summary>
	/// <param name="camp"></param>
	private void UpdateCampSpr(int camp) {
		// A camp of 0 or less means none chosen: the random-camp marker shows and the camp sprites
		// are hidden. For example, camp 2 gives "dl_camp_2", "dl_c2" and "dl_c21", so campSps
		// needs at least three entries.
		bool chosen = camp > 0;
		if(chosen) {
			campSps[0].spriteName = string.Format("dl_camp_{0}", camp);
			campSps[1].spriteName = string.Format("dl_c{0}", camp);
			campSps[2].spriteName = string.Format("dl_c{0}1", camp);
		}

		randomCampShow.SetActive(!chosen);
		for(int i=0; i < campSps.Length; i++) {
			campSps[i].enabled = chosen;
		}
	}
#endregion

#region 动画设定
	/// <summary>
	/// /创建角色模型
	/// </summary>
	/// <param name="roleList"></param>
	private void CreateAllActor(List<RoleBaseInfo> roleList)
	{
		// One model per character faction, at slot faction-1. Factions outside 1..5 and repeated
		// factions are logged and skipped.
		if(roleList != null) {
            int index;
            Actor actor;
            AvatarMesh mesh;
			foreach(RoleBaseInfo item in roleList) {
				index = item.faction - 1;
				if(index >= 0 && index < mAllActors.Length && mAllActors[index] == null) {
                    actor = NpcResManager.instance.CreateLoginPlayerActor((ePlayerDefId)item.faction, new Vector3(309.79f, 60.9f, 733.7f), Vector3.one * 4, 0, null);
					actor.HideModel(false);
                    mesh = actor.GetAvatarMesh();
					mesh.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
					mesh.gameObject.AddComponent<LoginAniCallProxy>().chooseRole = this;
				    
				    mAllActors[index] = actor;
				} else {
					if (index < 0 || index >= mAllActors.Length)
						Debug.LogError(string.Format("Role Faction[{0}] Error!", item.faction));
					else if (mAllActors[index] != null)
						Debug.LogError(string.Format("Duplicate RoleData!-{0}", item.faction));
				}
			}
		}

        // Fills every job not owned by a character, so all five models exist for new-role
        // selection.
        for (int i = 1, n = 6; i < n; i++)
        {
            if (mAllActors[i - 1] == null)
            {
                Actor actor = NpcResManager.instance.CreateLoginPlayerActor((ePlayerDefId)i, new Vector3(309.79f, 60.9f, 733.7f), Vector3.one * 4, 0, null);
                actor.HideModel(false);
                AvatarMesh mesh = actor.GetAvatarMesh();
				mesh.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
				mesh.gameObject.AddComponent<LoginAniCallProxy>().chooseRole = this;
                mAllActors[i - 1] = actor;
            }
        }
	}

	private void StartLoginAni(int idx)
	{
		if(idx >= 0)
		{
			Actor actor = mAllActors[idx];
			if(actor != null) {

				// On first display or when skipping, the model goes straight to idle and input
				// unlocks. Otherwise "start" plays and the alpha tween runs forward, with input
				// staying locked.
				if(_mCurSelectJob == 0 || mNeedJump)
				{
	                AvatarMesh mesh = actor.GetAvatarMesh();
					mesh.GetAnimator().SetTrigger("idle");
	                mSpinWithMouse.target = mesh.transform;
	                RoleAnimationOver = true;
				}
				else
				{
	                AvatarMesh mesh = actor.GetAvatarMesh();
	                mesh.GetAnimator().SetTrigger("start");
	                mSpinWithMouse.target = mesh.transform;
	                alpha.delay = 0.0f;
	                alpha.Play(true);
				}
			
				actor.enableActorPlaneShadow = true;

				// The camera clip is "loAni_{job}", or job+10 for the direct version. For example,
				// job 3 skipping gives "loAni_13".
				PlayCameraAni(idx + 1 + ((_mCurSelectJob == 0 || mNeedJump )? 10:0));
				// Delays the first random idle an extra 4 s, so it lands 10–13 s from now.
				_mRandomTime = 4 + GetRandomTime();
				_mRandomAni = true;
			}
		}
	}

	private void PlayCameraAni(int idx) {
		Camera cam = Camera.main;
		if(cam != null) {
			Animation ani = cam.GetComponentInChildren<Animation>(true);
			if(ani != null) {
				ani.Play(string.Format("loAni_{0}", idx));
			}
		}
	}
	private void StopCameraAni() {
		Camera cam = Camera.main;
		if (cam != null) {
			Animation ani = cam.GetComponentInChildren<Animation>(true);
			if(ani != null) {
				ani.Stop();
			}
		}
	}

	/// <summary>
	/// Fades the previous model out, plays its dissolve effect and clears its weapon effect. It
	/// then restores it in the background so it is ready when picked again. Skipping uses the
	/// shorter 0.5 s restore.
	/// </summary>
	private void HideAvatarMesh(int idx) {
		if(idx >= 0)
		{
			Actor actor = mAllActors[idx];
			if(actor != null) {
				AvatarMesh avatar = actor.GetAvatarMesh();
				avatar.GetAnimator().SetTrigger("fadeOut");
			
				ParticleSystem[] arr = avatar.gameObject.GetComponentsInChildren<ParticleSystem>(true);
				foreach(ParticleSystem item in arr) {
					if(item.name.Equals("effect_xiao_san_01")) {
						item.Play(true);
					}
					else if(item.name.Equals("effect_wuqi")) {
						item.Stop(true);
						item.Clear(true);
					}
				}
				actor.enableActorPlaneShadow = false;

				if(!mNeedJump)
					StartCoroutine (ShowAvatarMesh(actor));
				else
					StartCoroutine(ShowAvatarMeshEx(actor));
			}
		}
	}
	
	private IEnumerator ShowAvatarMeshEx(Actor actor) {
		yield return new WaitForSeconds(0.5f);
		if (actor != null) {
			actor.GetAvatarMesh().GetAnimator().SetTrigger("sleep");
			actor.GetAvatarMesh().GetAnimator().SetTrigger("fadeIn");
			// Resets the rotation left by mouse spinning.
			actor.GetAvatarMesh().transform.localRotation = Quaternion.Euler(0, 90, 0);
		}
	}

	/// <summary>
	/// Puts the model to sleep after 1.1 s, fades it back in 0.3 s later, and restarts the "_02"
	/// and weapon effects.
	/// </summary>
	private IEnumerator ShowAvatarMesh(Actor actor) {
		yield return new WaitForSeconds(1.1f);
		if (actor != null) {
			actor.GetAvatarMesh().GetAnimator().SetTrigger("sleep");
			actor.GetAvatarMesh().transform.localRotation = Quaternion.Euler(0, 90, 0);
		}
		yield return new WaitForSeconds(0.3f);
		if(actor != null) {
			actor.GetAvatarMesh().GetAnimator().SetTrigger("fadeIn");
		}

		ParticleSystem[] arr = actor.GetAvatarMesh().gameObject.GetComponentsInChildren<ParticleSystem>(true);
		foreach(ParticleSystem item in arr) {
			if(item.name.Equals("effect_xiao_san_02")) {
				item.Play(true);
			}
			else if(item.name.Equals("effect_wuqi")) {
				item.Play(true);
			}
		}
	}
#endregion 动画设定
	/// <summary>
	/// 是否是游戏中的职业
	/// </summary>
	/// <param name="job"></param>
	/// <returns></returns>
	private bool CheckJob(int job)
	{
		// True only for jobs 1..5.
		int min = 0;
		int max = 6;
		if (min < job && job < max)
			return true;
		return false;
	}
	
	/// <summary>
	/// 界面返回
	/// </summary>
	public void Return2LoginState()
	{
		// Shows loading at full progress, points the login flow back to the server list, drops the
		// connection and then switches state.
		SceneLoading.Instance.EnableLoading();
		SceneLoading.Instance.SetFakeProgress(1);

		GameClient.Instance.gameLogin.mLoginUIPart = eLoginUI.ServerLst;

		KgNetAgent.Instance.Close();

		StateManager.Instance.ChangeState("LoginState");
	}

	/// <summary>
	/// 检查角色是否已经限定
	/// </summary>
	/// <param name="job"></param>
	/// <returns></returns>
	private bool CheckJobInLimited(int job)
	{
		// The Lua table decides. True means the job is limited, and creation is refused.
		return LuaScriptMgr.Instance.CallTableFunction<bool>("UIChooseRole", "CheckLimit", job);
	}

	private float GetRandomTime()
	{
		// Returns an absolute time. The int Range excludes 10, so the delay is 6–9 whole seconds.
		return Time.time + UnityEngine.Random.Range (6, 10);
	}

	/// <summary>
	/// 界面按钮点击事件处理
	/// </summary>
	override public void OnClickEvent(GameObject go)
	{
		// All buttons are ignored until the current animation finishes.
		if(!_mRoleAnimationOver)
			return;

		// Buttons are identified by the name text before the first '_'. "roleName" items carry a
		// RoleIndex after it.
		string[] info = go.name.Split('_');
		switch (info[0])
		{
		case "random":
			RandomName();
			break;
		case "return":
			Return2LoginState();
			break;
		case "enter":
			OnEnterGame();
			break;
		case "chooseCamp":
			OnShowChooseCampPage();
			break;

		case "create" :
			if (!CheckJobInLimited(_mCurSelectJob))
			{
                JSONObject j = new JSONObject();
                j.AddField("CreateCount", 0);
                j.AddField("step", "CreateRole");
                j.AddField("zoneId", ServerLstMgr.Instance.mCurServerInfo.nSvrId.ToString());
                GameData.Instance.ntModule.handleExtraData(j.ToString());

                // The camp is passed as 1 and a random native map is chosen.
                OnCreateRole(mNameInput.value, _mCurSelectJob,
                    1,
                    (ushort)MapManager.Instance.GetRandomNaviveMap());
			}
			else
			{
				UIManager.Instance.PushScreenTip(StringsMgr.GetString("L_STR_ROLELIMITED"));
			}
			break;
		case "selectCamp" :
			SelectCurrentCamp();
			break;
		case "randomCamp" :
			SelectRandomCamp();
			break;
		case "selectRoleBtn":
			RefreshNameItem();
			break;
		case "roleName":
			if(mRoleList != null)
			{
				// The index is the RoleIndex set in Init, which equals the list position.
				int idx = int.Parse(info[1]);
				if(idx >=0 && idx < mRoleList.Count)
				{
					mNeedJump = true;
					OnChooseRoleItem(mRoleList[idx]);
				}
			}
			ChooseRoleNameObj.SetActive(false);
			break;
		default :
			break;
		}
	}

	private void RandomName() {
		mNameInput.value = PlayerRandName.Instance.GetName(-1);
	}

	private void OnCreateRole(string sName, int job, sbyte campId, ushort mapId) {
		// An empty name sends nothing and shows no tip.
		if (!string.IsNullOrEmpty(sName)) {
			if (StringFilter.StringInFilter(sName)) {
				UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_ProfileTips3"));
				return;
			}
			//长度验证发送控制
			//一个汉字按三个字符计算
			if (GetNameLength(sName) > 21 || GetNameLength(sName) < 4) {
				UIManager.Instance.PushScreenTip(StringsMgr.GetString("CreateRoleNameError"));
				return;
			}
			UIManager.Instance.ShowConnectTips(StringsMgr.GetString("G_RECONNETMSG_3"));
			// Camp 0 is sent as 1.
			if (campId == 0)
				campId = 1;
			NEW_PLAYER_COMMAND cmd = new NEW_PLAYER_COMMAND();
			cmd.wNativePlaceId = 1101;
			cmd.szRoleName = sName;
			cmd.byProfession = (byte)job;
			cmd.sbCmap = campId;
			cmd.wNativePlaceId = mapId;
			cmd.byRoleNo = (byte)FactionSetting.Instance.Faction2Sex(job);
			KgNetAgent.Instance.Send2GateWay(cmd);
		}
	}
	
	/// <summary>
	/// Characters in U+4E00–U+9FA5 count 3, and every other character counts 1.
	/// </summary>
	private int GetNameLength(string sName) {
		int count = 0;
		for (int i = 0; i < sName.Length; i++) {
			if (System.Text.RegularExpressions.Regex.IsMatch(sName[i].ToString(), "[\\u4e00-\\u9fa5]"))
				count += 3;
			else
				count++;
		}
		return count;
	}
	
	private void OnEnterGame() {
		// Only an existing character can enter. The request identifies it by name.
		if (_mCurSelectRole.HasValue) {
			UIManager.Instance.ShowConnectTips(StringsMgr.GetString("G_RECONNETMSG_3"));
			tagDBSelPlayer req = new tagDBSelPlayer();
			req.szRoleName = _mCurSelectRole.Value.roleName;
			KgNetAgent.Instance.Send2GateWay(req);
		}
	}

	/// <summary>
	/// The last committed camp, used to open the chooser at that choice.
	/// </summary>
	private sbyte _mSelectCamp = 0;
	private void OnShowChooseCampPage() {
		mChooseCamp.OpenChooseCampPage(_mSelectCamp);
	}
	private void SelectRandomCamp() {
		mChooseCamp.SelectDefaultCamp();
		SelectCurrentCamp();
	}
	private void SelectCurrentCamp() {
		_mSelectCamp = mChooseCamp.GetSelectCampId();
		UpdateCampSpr(_mSelectCamp);
		mChooseCamp.gameObject.SetActive(false);
		// Passing false shows reChooseCamp, so the camp can be changed later.
		ShowChooseCampPageBtn(false);
		
		notSelectCamp.SetActive(false);
		mNameInput.gameObject.SetActive(true);
	}

	private void RefreshRoleNameSelectBtn()
	{
        if (_mCurSelectRole.HasValue)
        {
            // The switch-name button shows only when another character shares the selected role's
            // faction.
            List<RoleBaseInfo> tRoleInfos = mRoleList.FindAll(x => x.faction == _mCurSelectRole.Value.faction);
            ChooseRoleNameBtn.gameObject.SetActive(tRoleInfos.Count > 1);
        }
        else
        {
			ChooseRoleNameBtn.gameObject.SetActive(false);
        }

		ChooseRoleNameObj.SetActive(false);
	}

	/// <summary>
	/// Lists every character of the selected role's faction in the popup. It reuses existing grid
	/// children, instantiates more when needed and hides the rest. For example, 3 children and 2
	/// roles reuses 2 and hides 1.
	/// </summary>
	private void RefreshNameItem()
	{
		if(_mCurSelectRole.HasValue)
		{
			List<RoleBaseInfo> tRoleInfos = mRoleList.FindAll(x => x.faction == _mCurSelectRole.Value.faction);
			ChooseRoleNameObj.SetActive(tRoleInfos.Count > 1);
			if(tRoleInfos.Count > 1)
			{
				var childCount = ChooseRoleNameGrid.transform.childCount;

				int index = 0;
				for(int i = 0; i< tRoleInfos.Count; i++)
				{
					UIMainGeneralItem item = null;
					if(index < childCount)
					{
						item = ChooseRoleNameGrid.transform.GetChild(index++).GetComponent<UIMainGeneralItem>();
						item.gameObject.SetActive(true);
					}
					else
					{
						item = UIBase.Instantiate(ChooseRoleNameItem.gameObject, ChooseRoleNameGrid.transform, "").GetComponent<UIMainGeneralItem>();
					}
					RoleBaseInfo data = tRoleInfos[i];
					item.mDes.text = data.roleName;
					// The name routes a click back through OnClickEvent's "roleName" case.
					item.name = string.Format("roleName_{0}", data.RoleIndex);
				}
	
				while(index < childCount)
				{
					ChooseRoleNameGrid.transform.GetChild(index++).gameObject.SetActive(false);
				}
				ChooseRoleNameGrid.Reposition();
				ChooseRoleNameView.ResetPosition();
			}
		}
		else
		{
			ChooseRoleNameObj.SetActive(false);
		}
	}
}
