/*
 * Shows overhead name titles for NPCs, players, pets and dropped items, drawing from pooled UI
 * objects. AddActorTitle and AddItemName, also fired through Messenger events, take a free
 * TitleInfo from a pool of 20 and queue it. LateUpdate turns at most five queued requests per
 * frame into live ActorTitleInfo entries through CreateActorTitle or CreateItemTitle. These are
 * keyed in mActorTitles by NPC id or "i"+item id. Each frame it then projects every live title to
 * screen space, placing or hiding it. Release and GetActorTitleInfo's reclaim path return entries
 * to the pools.
 */
using GalmeNo;
using Engine;
using System;
using UnityEngine;
using System.Collections.Generic;

public class ActorTitleShowMgr : MonoBehaviour
{
	#region members
	/// <summary>
	/// Set in Awake only after InitTitleObject fills the pools, so Instance never exposes a manager
	/// with empty pools.
	/// </summary>
	private static ActorTitleShowMgr mInstance;
	public static ActorTitleShowMgr Instance { get { return mInstance; } }

	public bool mHideFriendPet;
	public bool mHidePlayerName;

	public UITitleInfo mTitleTemp;
	public UIPlayTween mNpcDialogBtn;
	public GameObject mPanel;
	/// <summary>
	/// Live titles keyed by NPC id string or "i"+item id; a key here means the title exists, and
	/// queued requests for it are dropped.
	/// </summary>
	private Dictionary<string, ActorTitleInfo> mActorTitles = new Dictionary<string, ActorTitleInfo>();
	/// <summary>
	/// Cap on the player pool's growth, read from ConstDefineMgr per hardware level in InitConfig;
	/// the NPC pool never grows.
	/// </summary>
	public int enableOptimizeLimit_ = int.MaxValue;
	public float mMaxDistance = 24f;
	public float mMinDistance = 24f;
	public float mMaxCheckDialogNpcDistance = 2f; //对话按钮的最大检查距离
	public Vector2 mAlphaDisRange = new Vector2(5f, 10f); //距离渐变
	private Camera mUICamera;
	/// <summary>
	/// Panels that host player, pet and monster titles; mPanelsNpc hosts all other NPC and item
	/// titles.
	/// </summary>
	private List<GameObject> mPanels = new List<GameObject>();
	private List<GameObject> mPanelsNpc = new List<GameObject>();

	/// <summary>
	/// Entry being processed by the LateUpdate loop; CheckTitleDisplayCondition and GetNpcPos read
	/// it instead of taking a parameter.
	/// </summary>
	private ActorTitleInfo mTmpItem;
	private List<ActorTitleInfo> mActorTitleInfoArray = new List<ActorTitleInfo>();
	private List<ActorTitleInfo> mActorTitleInfoArrayNpc = new List<ActorTitleInfo>();

	/// <summary>
	/// Fixed pool of request records; an entry with an empty mKey counts as free in GetTitleInfo.
	/// </summary>
	private List<TitleInfo> mTitleInfoArray = new List<TitleInfo>();
	/// <summary>
	/// FIFO of pending title requests, drained by LateUpdate.
	/// </summary>
	private LinkedList<TitleInfo> mTitleInfoLists = new LinkedList<TitleInfo>();

	private int mPerframeCreateCount = 5; //每帧创建数量。

	private int mCurHideFrameInterval;


	private Npc mDialogNpc;    //是对话按钮对应的NPC
	private UIWidget mAlphaWidget;

	public UIMainGeneralItem mNpcDialogBtnItem;

	private Bounds mTempaabb;

	private bool isHideName = true;
	#endregion

	/// <summary>
	/// Deactivates the item's parent panel only when every sibling is named "wait", the same name
	/// GetActorTitleInfo treats as a free slot; one busy child returns early and keeps the panel
	/// on.
	/// </summary>
	public void HidePanel(GameObject item)
	{
		Transform parent = item.transform.parent;
		for (int i = 0; i < parent.childCount; i++)
		{
			if (parent.GetChild (i).name != "wait")
			{
				return;
			}
		}
		parent.gameObject.SetActive (false);
	}

	#region public
	/**
	* get an usable title obj
	*/
	public ActorTitleInfo GetActorTitleInfo(Npc npc = null)
	{
		// Monsters (Normal) share the player/pet pool; other NPCs and items (npc null) use the NPC
		// pool.
		bool isPlayer = npc != null && (npc.kind == NpcKind.Player || npc.kind == NpcKind.Pet || npc.kind == NpcKind.Normal);
		if (!isPlayer)
		{
			for (int i = 0; i < mActorTitleInfoArrayNpc.Count; i++)
			{
				// First pass: a slot with no UI object yet or one named "wait" is free.
				if (mActorTitleInfoArrayNpc[i].mShowItem == null || mActorTitleInfoArrayNpc [i].mShowItem.name == "wait")
				{
					mActorTitleInfoArrayNpc[i].AddWaitTime();
					return mActorTitleInfoArrayNpc[i];
				}
			}

			// Second pass reclaims a hidden title whose wait time has passed: it is unregistered,
			// cleared, purged from the queue and handed out. With neither found the NPC pool
			// returns null, since it never grows.
			for (int i = 0; i < mActorTitleInfoArrayNpc.Count; i++) //can't find , try to release some
			{
				//release time reached
				if (mActorTitleInfoArrayNpc[i].mShowItem.IsHide() && mActorTitleInfoArrayNpc[i].mWaitTime <= Time.time)
				{
					string key = mActorTitleInfoArrayNpc[i].mKey;
					if (mActorTitles.ContainsKey(key)) { mActorTitles.Remove(key); }
					mActorTitleInfoArrayNpc[i].ClearAllData();
					if (mActorTitleInfoArrayNpc [i].mShowItem != null) {
						HidePanel (mActorTitleInfoArrayNpc [i].mShowItem.gameObject);
					}
					RemoveTitleInfoFromList(key);
					mActorTitleInfoArrayNpc [i].AddWaitTime ();
					
					return mActorTitleInfoArrayNpc[i];
				}
			}
		}
		if (isPlayer)
		{
			for (int i = 0; i < mActorTitleInfoArray.Count; i++)
			{
				if (mActorTitleInfoArray[i].mShowItem == null || mActorTitleInfoArray [i].mShowItem.name == "wait")
				{
					return mActorTitleInfoArray[i];
				}
			}

			// Player pool grows by one entry per call until enableOptimizeLimit_; past that the
			// caller gets null and the creation fails.
			if (mActorTitleInfoArray.Count < enableOptimizeLimit_)
			{
				var titleInfo = new ActorTitleInfo();
				mActorTitleInfoArray.Add(titleInfo);
				return titleInfo;
			}
		}
		return null;
	}

	public TitleInfo GetTitleInfo()
	{
		// Linear scan; null means all 20 request records are queued, so the add request is dropped
		// silently.
		for (int i = 0; i < mTitleInfoArray.Count; i++)
		{
			if (string.IsNullOrEmpty(mTitleInfoArray[i].mKey))
			{
				return mTitleInfoArray[i];
			}
		}

		return null;
	}
	/**
	* add an item title
	*/
	public void AddItemName(uint itemID, string itemName, Transform itemObj)
	{
		if (itemObj == null) { return; }

		// The "i" prefix keeps item keys apart from NPC keys, which are bare ids.
		String key = string.Format("i{0}", itemID);
		// Already-live keys are skipped here, but a key still in the queue can be queued twice;
		// LateUpdate drops the second copy once the first is live.
		if (mActorTitles.ContainsKey(key)) { return; }

		var titleInfo = GetTitleInfo();
		if (titleInfo == null) return;

		titleInfo.mItemID = itemID;
		titleInfo.mItemName = itemName;
		titleInfo.mItemObj = itemObj;
		titleInfo.mKey = key;
		mTitleInfoLists.AddLast(titleInfo);
	}

	public void AddActorTitle(Npc npc, NpcKind kind)
	{
		if (npc == null) { return; }

		String key = npc.id.ToString();
		if (mActorTitles.ContainsKey(key)) { return; }

		var titleInfo = GetTitleInfo();
		if (titleInfo == null) return;
	
		titleInfo.mKey = key;
		titleInfo.mNpc = npc;
		mTitleInfoLists.AddLast(titleInfo);
	}
	#endregion

	#region local functions

	private bool CheckOptimize(Npc npc, NpcKind kind)
	{
		if (mInstance == null)
		{
			return false;
		}

		//  自己不优化
		if (npc.IsMainPlayer())
			return false;

		// Players and pets are checked against the main player's team.
		if (kind == NpcKind.Player || kind == NpcKind.Pet)
		{
			if (Player.me == null || Player.me.GetNpc() == null)
				return false;

			// 组队中的队友不优化
			if (Player.me.GetNpc().teamId != 0 && npc.teamId == Player.me.GetNpc().teamId)
				return false;
		}

		return false;
	}

	/**
	* create an item title
	*/
	private bool CreateItemTitle(uint itemID, string itemName, Transform itemObj, string key)
	{
		// Called with no NPC, so items always take from the NPC pool.
		ActorTitleInfo actorTitleInfo = GetActorTitleInfo();
		if (actorTitleInfo == null) { return false; }
		// A pooled entry gets its UI object lazily on first use; later reuse keeps the same object
		// and just re-enables it.
		if (mInstance != null && actorTitleInfo.mShowItem == null)
		{
			AddActorNameInPanels(null, actorTitleInfo, itemName);
		}
		
		// The panel may have been switched off by HidePanel when all its titles were free.
		GameObject panel = actorTitleInfo.mShowItem.transform.parent.gameObject;
		if (panel.activeSelf == false)
			panel.SetActive (true);
		// mHideTime -1 keeps the 10 s auto-hide in LateUpdate from applying to item titles.
		actorTitleInfo.mHideTime = -1;
		// A name other than "wait" marks the slot busy for GetActorTitleInfo and HidePanel.
		actorTitleInfo.mShowItem.name = string.Format("dorpItem_{0}",itemID);
		actorTitleInfo.mShowItem.gameObject.SetActive(true);
		actorTitleInfo.mShowItem.TrickShow();
		actorTitleInfo.mShowItem.SetBloodState(false,"",45, false);
		actorTitleInfo.mShowItem.SetRelationState(false);
		actorTitleInfo.mShowItem.SetTopSpr(false,"",false);

		// Blood, relation, top sprite and HUD title are cleared because the reused object may last
		// have shown an NPC.
		actorTitleInfo.mShowItem.mSecondObj.transform.transform.localPosition = Vector3.zero;
		actorTitleInfo.mShowItem.mHudTitle.gameObject.SetActive(false);
		actorTitleInfo.mNpc = null;
		actorTitleInfo.mKey = key;
		actorTitleInfo.mItemGobj = itemObj;
		actorTitleInfo.mShowItem.SetItemName(itemName);
		mActorTitles[key] = actorTitleInfo;
		
		return true;
	}

	/**
	* create an actor title
	*/
	private bool CreateActorTitle(Npc npc, string key)
	{
		// Returning true for NPCs that get no title lets LateUpdate consume the request and keep
		// draining; only false (pool exhausted) stops the frame's loop.
		if (npc == null)
			return true;

		if (npc.kind == NpcKind.SilencerNonamePeace || npc.kind == NpcKind.SilencerNoname)
			return true;

		if (npc.id == 0)
			return true;
		
		ActorTitleInfo actorTitleInfo = GetActorTitleInfo(npc);
		if (actorTitleInfo == null) { return false; }

		if (mInstance != null && actorTitleInfo.mShowItem == null)
		{
			AddActorNameInPanels(npc, actorTitleInfo, null);
		}
		
		GameObject panel = actorTitleInfo.mShowItem.transform.parent.gameObject;
		if (panel.activeSelf == false)
			panel.SetActive (true);

		// Named name_id, never "wait", so the slot reads as busy.
		actorTitleInfo.mShowItem.name = GetTitleItemName(npc);
		actorTitleInfo.mShowItem.gameObject.SetActive(true);
		actorTitleInfo.mShowItem.TrickShow();

		actorTitleInfo.mNpc = npc;
		actorTitleInfo.mKey = key;
		mActorTitles[key] = actorTitleInfo;

		if (npc.kind == NpcKind.Normal)
		{
			// Example: life 450 of 500 gives 0.9; HandleBlood later reshows the title only when
			// the fill falls below this stored value.
			actorTitleInfo.mBloodFill = (float)npc.currentLife / npc.currentLifeMax;
			// Monsters get a timestamp, so LateUpdate hides them 10 s later unless HandleBlood
			// restarts the timer; other kinds use -1 and never time out.
			actorTitleInfo.mHideTime = Time.time;
			if (actorTitleInfo.mBloodFill < 0.95f)
				actorTitleInfo.mShowItem.TrickShow();
		}
		else
		{
			actorTitleInfo.mHideTime = -1;
			actorTitleInfo.mShowItem.TrickShow();
		}

		// force rebuilds the name even if cached camp and fight state match values left by a
		// previous occupant of this pooled entry.
		setNameAndBlood(actorTitleInfo, true);
		HandleBlood(actorTitleInfo);
		// Default 2 units above the NPC until updateOffset can measure the mesh; needRefresh asks
		// it to measure.
		mActorTitles[key].mTitleOffset.y = 2f;
		mActorTitles [key].needRefresh = true;
		updateOffset(mActorTitles[key]);
		return true;
	}

	/// <summary>
	/// 按NPC类型分面板
	/// </summary>
	private void AddActorNameInPanels(Npc rNpc, ActorTitleInfo rActorInfo, string rItemName)
	{
		GameObject rFitPanel = null;
		bool isPlayer = rNpc != null && (rNpc.kind == NpcKind.Player || rNpc.kind == NpcKind.Pet || rNpc.kind == NpcKind.Normal);
		// Fills the first panel with room below ConstDefineMgr's per-panel count, creating and
		// registering a new panel named normalPanel_N or otherPanel_N when all are full.
		List<GameObject> list = isPlayer? mInstance.mPanels : mInstance.mPanelsNpc;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].transform.childCount < ConstDefineMgr.Instance.mTitlePerPanelCount)
			{
				rFitPanel = list[i];
				break;
			}
		}
		if (rFitPanel == null)
		{
			rFitPanel = UIBase.Instantiate(mInstance.mPanel, mInstance.transform, string.Format("{0}Panel_{1}",isPlayer ? "normal" : "other", list.Count));
			list.Add(rFitPanel);
		}
		// Items have no NPC, so the item name becomes the GameObject name until CreateItemTitle
		// renames it.
		rActorInfo.mShowItem = UIBase.Instantiate(mInstance.mTitleTemp.gameObject, rFitPanel.transform, rNpc != null ? GetTitleItemName(rNpc) : rItemName).GetComponent<UITitleInfo>();
	}

	public void RefreshActorTitle(Npc npc)
	{
		if (npc == null || npc.GetActor() == null) { return; }

		String key = npc.id.ToString();
	
		ActorTitleInfo item = null;
		// An NPC without a live title is queued only when it is on the main player's nonzero team;
		// others are ignored here.
		if (!mActorTitles.TryGetValue(key, out item))
		{
			if (Player.me.GetNpc().teamId != 0 && npc.teamId == Player.me.GetNpc().teamId)
			{
				AddActorTitle(npc, npc.kind);
			}

			return;
		}

		setNameAndBlood(item, true);
		HandleBlood(item);
		mActorTitles[key].mTitleOffset.y = 2f;
		mActorTitles[key].needRefresh = true;
		updateOffset(mActorTitles[key]);
	}

	public void RefreshActorHudTitle(Npc npc)
	{
		if (npc == null) { return; }
		
		ActorTitleInfo item = null;
		if (!mActorTitles.TryGetValue(npc.id.ToString(), out item))
		{
			return;
		}
		
		RefreshActorHudTitle(item);
	}

	public void Release(string key)
	{
		// Release runs even when mInstance is null, but then the UI object is left untouched and
		// only the key is dropped.
		if (mActorTitles.ContainsKey(key))
		{
			if (mInstance != null)
			{
				ActorTitleInfo item = mActorTitles [key];
				item.ClearAllData();
				if (item.mShowItem != null) {
					HidePanel (mActorTitles [key].mShowItem.gameObject);
				}
			}

			mActorTitles.Remove(key);
		}

		// Also purges queued requests so a pending one cannot recreate the title next frame.
		RemoveTitleInfoFromList(key);
	}

	private void RemoveTitleInfoFromList(string key)
	{
		LinkedListNode<TitleInfo> currentNode = mTitleInfoLists.First;
		while (currentNode != null)
		{
			// Next is read before Remove, which detaches the node and clears its Next link.
			LinkedListNode<TitleInfo> nextNode = currentNode.Next;
			if (currentNode.Value.mKey.Equals(key))
			{
				currentNode.Value.ClearAllData();
				mTitleInfoLists.Remove(currentNode);
			}
			currentNode = nextNode;
		}
	}

	
	public Npc DialogNpc
	{
		get { return mDialogNpc; }
	}
	#endregion
	private void Awake()
	{
		// Pools are filled before mInstance is set so GetActorTitleInfo never sees empty pools
		// through Instance.
		InitTitleObject();
		mInstance = this;

		UIBase.resetUIParticleSize(mNpcDialogBtn.transform, 1.0f);
		mAlphaWidget = GetComponent<UIWidget>();

		InitConfig();

		// These handlers feed the request queue and refresh live titles from game events;
		// OnDestroy unregisters each one.
		Messenger<Npc>.AddListener("Key_UpdateABTitle", new Callback<Npc>(AddActorTitle));

		Messenger<ChatManager.TitelCharText>.AddListener ("Key_SetTitelCharText", new Callback<ChatManager.TitelCharText>(SetTitelCharTextEmo));
		Messenger<string>.AddListener ("Key_SyncNpc", new Callback<string>(UpdateAll));

		Messenger<uint>.AddListener ("Key_SyncNpcLife", new Callback<uint>(UpdateBlood));
	}

	private void AddActorTitle(Npc npc)
	{
		AddActorTitle(npc, npc.kind);
	}

	private void OnDestroy()
	{
		//ab is over current, should not keep this data! 
		mActorTitles.Clear();
		// A new delegate for the same instance method compares equal to the one added in Awake, so
		// removal matches.
		Messenger<Npc>.RemoveListener("Key_UpdateABTitle", new Callback<Npc>(AddActorTitle));
		Messenger<ChatManager.TitelCharText>.RemoveListener ("Key_SetTitelCharText", new Callback<ChatManager.TitelCharText>(SetTitelCharTextEmo));
		Messenger<string>.RemoveListener ("Key_SyncNpc", new Callback<string>(UpdateAll));

		Messenger<uint>.RemoveListener ("Key_SyncNpcLife", new Callback<uint>(UpdateBlood));
	}

	private void InitConfig()
	{
		HardWareLevel level = ModelLoadSetting.Instance.GetHardWareLevel();
		// The hardware level casts to an index into optimizeTitleCount, so each level needs an
		// entry there.
		enableOptimizeLimit_ = ConstDefineMgr.Instance.optimizeTitleCount[(int)level];
	}

	public void LateUpdate()
	{
		// Titles are neither created nor placed while a map loads or before the camera and main
		// player's actor exist; queued requests wait.
		if (LevelManager.isLoadingMap == true)
			return;

		if (Camera.main == null || GameClient.Instance.mainPlayerNpc == null || !GameClient.Instance.mainPlayerNpc.GetActor())
			return;

		#region fill, top
		LinkedListNode<TitleInfo> currentNode = mTitleInfoLists.First;
		int createdCount = 0;
		bool needBreak = false;
		// Only requests that actually create count toward the per-frame limit. Example: seven new
		// keys queued gives five titles this frame and two the next; duplicates of live keys are
		// dropped without counting.
		while (currentNode != null && createdCount < mPerframeCreateCount)
		{
			if(!mActorTitles.ContainsKey(currentNode.Value.mKey)) {
				TitleInfo item = currentNode.Value;
				// An empty item name marks an NPC request; a request with neither name nor NPC is
				// just discarded.
				if (string.IsNullOrEmpty(currentNode.Value.mItemName))
				{
					if (item.mNpc != null)
						needBreak = !CreateActorTitle(item.mNpc, item.mKey);
				}
				else
					needBreak = !CreateItemTitle(item.mItemID,
						item.mItemName, item.mItemObj, item.mKey);

				createdCount++;
			}

			// The node is cleared and unlinked whether or not creation succeeded, so a request
			// that failed for lack of a pooled entry is lost, not retried.
			LinkedListNode<TitleInfo> nextNode = currentNode.Next;
			currentNode.Value.ClearAllData();
			mTitleInfoLists.Remove(currentNode);
			currentNode = nextNode;

			if (needBreak)
			{
				break;
			}
		}
		#endregion

		//update item maxdistance
		FixDistance();

		Vector3 scenePos;
		Vector3 playerPos = GameClient.Instance.mainPlayerNpc.GetActor().transform.position;
		foreach (KeyValuePair<string, ActorTitleInfo> item in mActorTitles)
		{
			mTmpItem = item.Value;
			if (mTmpItem == null)
			{
				// Returning right after Remove stops the foreach before it advances the enumerator
				// over the changed dictionary; the rest of the titles wait for the next frame.
				mActorTitles.Remove(item.Key);
				return;
			}
			if (mTmpItem.mShowItem != null)
			{
				// Drops entries whose target is gone, or whose NPC object now carries a different
				// id than the key it was registered under.
				if ((mTmpItem.mNpc == null && mTmpItem.mItemGobj == null) || (mTmpItem.mNpc != null && String.Compare(mTmpItem.mNpc.id.ToString(), mTmpItem.mKey) != 0))
				{
					mTmpItem.ClearAllData();
					mActorTitles.Remove(item.Key);
					return;
				}

				//hide over time
				if (mTmpItem.mHideTime > 0 && Time.time - mTmpItem.mHideTime > 10f)
				{
					mTmpItem.mShowItem.TrickHide();
				}

				// A hidden monster title stays hidden until HandleBlood shows it again; every other
				// hidden title goes through the checks below, so it is shown again back in range.
				if (mTmpItem.mShowItem.IsHide() && mTmpItem.mNpc != null && mTmpItem.mNpc.kind == NpcKind.Normal)
				{
					continue;
				}
				// 角色屏蔽玩家名字
				if (IndividualSetData.Instance.m_hidePlayerNameState == 1 && CheckIsPlayerOrPlayerPet (mTmpItem)) 
				{
					mTmpItem.mShowItem.TrickHide();
					continue;
				}

				// Sets scenePos for UpdatePosition, which is only meaningful when the check
				// returns true.
				var isShow = CheckTitleDisplayCondition(playerPos, out scenePos);
				if (isShow)
				{
					mTmpItem.mShowItem.TrickShow();
					UpdatePosition(mTmpItem, scenePos);
				}
				else
				{
					mTmpItem.mShowItem.TrickHide();
				}
			}
		}
	}

	private void UpdateAll(string npcId)
	{
		ActorTitleInfo item = null;
		// Handler for Key_SyncNpc; the string is looked up directly as a key, so only NPC titles
		// match, not "i" item keys.
		if (!mActorTitles.TryGetValue(npcId, out item))
		{
			return;
		}

		setNameAndBlood(item);
		HandleBlood(item);
		updateOffset(item);
		updateState(item);
		updateCharText(item);
	}

	private void UpdateBlood(uint npcId)
	{
		Npc npc = NpcSet.instance.GetNpc(npcId);
		if (npc == null) { return; }
	
		ActorTitleInfo item = null;
		// An NPC whose life changes without a title gets one queued, whatever its kind.
		if (!mActorTitles.TryGetValue(npc.idString, out item))
		{
			AddActorTitle(npc, npc.kind);
			return;
		}
		
		HandleBlood(item);
	}

	private void UpdatePosition(ActorTitleInfo titleInfo, Vector3 sceneScreenPosition)
	{
		if (UIManager.Instance == null || UIManager.Instance.uicamera == null || UIManager.Instance.mUIRoot == null)
		{
			return;
		}

		if (titleInfo.mShowItem == null) { return; }
		//setup the text position.
		var uiPos = UIManager.Instance.uicamera.ScreenToWorldPoint(sceneScreenPosition);
		var transformPos = UIManager.Instance.mUIRoot.transform.InverseTransformPoint(uiPos);
		transformPos.z = 0;
		transformPos.y = transformPos.y + 40f;
		titleInfo.mShowItem.transform.localPosition = transformPos;
	}

	public void InitTitleObject()
	{
		// 20 request records and 20 entries in each title pool; the NPC pool stays this size, the
		// player pool can grow.
		for (int i = 0; i < 20; i++)
		{
			mTitleInfoArray.Add(new TitleInfo());
		}
		for (int i = 0; i < 20; i++)
		{
			mActorTitleInfoArrayNpc.Add(new ActorTitleInfo());
			mActorTitleInfoArray.Add(new ActorTitleInfo());
		}
	}

	//title不显示条件判断
	private bool CheckTitleDisplayCondition(Vector3 playerPos, out Vector3 ret)
	{
		ret = Vector3.zero;

		Vector3 npcPos = GetNpcPos();
		// A zero height is read as no position, since GetNpcPos returns Vector3.zero when an
		// item's transform is missing; an NPC standing exactly at y 0 is hidden too.
		if (npcPos.y == 0) { return false; }

		ret = Camera.main.WorldToScreenPoint(npcPos + mTmpItem.mTitleOffset);

		// Negative z means the point is behind the camera.
		if (ret.z < 0) { return false; }

		// Horizontal distance only. Example: 20 units along x and 15 along z give 25, beyond 24,
		// so the title hides whatever the height difference.
		float distanceTo = Vector3.ProjectOnPlane(npcPos - playerPos, Vector3.up).magnitude;
		if (distanceTo > mMaxDistance) { return false; }

		if (distanceTo < mMaxDistance && mTmpItem.mNpc != null)
		{
			bool isOptimize = CheckOptimize(mTmpItem.mNpc, mTmpItem.mNpc.kind);
			if (isOptimize) { return false; }

			// Dead non-player NPCs lose their title; dead players keep theirs.
			if (mTmpItem.mNpc.kind != NpcKind.Player && mTmpItem.mNpc.IsDead()) { return false; }

			if (mTmpItem.mNpc.IsMainPlayer() || IndividualSetData.Instance.m_hidePlayerNameState == 0)
			{
				return true;
			}
		}

		return true;
	}

	public void RefreshNameState(Npc npc, bool state)
	{
		// Only touches live titles; the key is rebuilt from npc.id on each lookup.
		if (!mActorTitles.ContainsKey(npc.id.ToString()))
			return;

		if (mActorTitles[npc.id.ToString()].mShowItem == null)
			return;

		if (state)
		{
			if (mActorTitles[npc.id.ToString()].mShowItem.IsHide())
			{
				mActorTitles[npc.id.ToString()].mShowItem.TrickShow();
			}

			isHideName = true;
		}
		else
		{
			if (!mActorTitles[npc.id.ToString()].mShowItem.IsHide())
			{
				mActorTitles[npc.id.ToString()].mShowItem.TrickHide();
			}

			isHideName = false;
		}
	}

	private Vector3 GetNpcPos()
	{
		Vector3 npcPos = Vector3.zero;
		// Items use their transform; NPCs use GetPosition; with neither the zero vector comes
		// back.
		if (mTmpItem.mNpc == null)
		{
			if (mTmpItem.mItemGobj != null)
			{
				npcPos = mTmpItem.mItemGobj.position;
			}
		} else
		{
			npcPos = mTmpItem.mNpc.GetPosition();

		}
		return npcPos;
	}

	public void ShowCollectionBoxTips(Npc npc, bool isShow = true)
	{
		if (isShow)
		{
			UIBoxTips.instance.Show(npc.templateData.szTipsTitle, npc.templateData.szPortrait, OnClickBoxTips_Collection, null, npc.templateData.szTipsShowName);
		} else
		{
			UIBoxTips.instance.CloseBoxTips();
		}
	}

	private void OnClickBoxTips_Collection()
	{
		// Picks the first Dialoger-kind NPC Player.me.FindNpc returns and starts a talk with it.
		Npc npc = Player.me.FindNpc((_mainNpc, _npc) =>
		{
			return _npc.kind == NpcKind.Dialoger;
		});

		if (npc != null)
		{
			Player.me.target = npc;
			Player.me.activeSkillID = 0;
			Player.me.TalkTo(npc);
		}
	}

	private void ShowUseTaskItemBoxTips(Item item, bool isShow = true)
	{
		if (isShow)
		{
			UIBoxTips.instance.Show(item.info.szName, item.info.szIconImage, OnClickBoxTips_UseTaskItem, null, "使用");
		} else
		{
			UIBoxTips.instance.CloseBoxTips();
		}
	}

	private void OnClickBoxTips_UseTaskItem()
	{

	}

	private void HandleBlood(ActorTitleInfo info)
	{
		if (info == null) { return; }
		
		var item = info.mShowItem;
		if (item == null) { return; }
	
		Npc npc = info.mNpc;
		if (npc == null) { return; }
	
		bool isDead = npc.IsDead();
		// Dead NPCs show an empty bar and skip the hit-driven reshow below.
		if (isDead)
		{
			item.SetBloodSprFill(0, true);
			return;
		}

		float bloodFill = (float)npc.currentLife / npc.currentLifeMax;
		// A hit on a timed (monster) title reshows it and restarts its 10 s timer. Example: stored
		// 0.9, now 0.8, so it shows, the timer resets and 0.8 is stored; healing back up never
		// triggers a reshow.
		if (info.mHideTime > 0 && bloodFill < info.mBloodFill)
		{
			info.mShowItem.TrickShow();
			info.mHideTime = Time.time;
			info.mBloodFill = bloodFill;
		}

		item.SetBloodSprFill(bloodFill, false);
	}

	void setNameAndBlood(ActorTitleInfo info, bool force = false)
	{
		if (info.mShowItem == null || info.mNpc == null) { return; }

		var npc = info.mNpc;
		var titleItem = info.mShowItem;

		var mainNpc = Player.me.GetNpc();
	
		titleItem.IsMainPlayer = npc == mainNpc;
		CampRelation.CampRelatonType campRelation = CampManager.Instance.DetermineCampRelation (mainNpc, npc);
	
		bool isEnemy = NpcRelation.IsEnemy(mainNpc, npc);
		bool isCaptain = npc.teamState == enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_CAPTAIN;
		if(npc.IsHideName == false)
		{
			// The name label is rebuilt only when camp, fight state, captain flag or enemy flag
			// changed, or when forced, to avoid regenerating markup every sync.
			if (campRelation != info.mCampRelation
			    || info.mFightState != npc.curFightState
			    || info.mIsCaptain != isCaptain
			    || isEnemy != info.mIsEnemy
			    || force)
			{
				info.mCampRelation = campRelation;
				info.mFightState = npc.curFightState;
				info.mIsCaptain = isCaptain;
				if (info.mIsEnemy != isEnemy)
				{
					force = true;
					info.mIsEnemy = isEnemy;
				}

				string name = getDisplayName(info);
				// Monsters get their element appended as a colored tag in NGUI [RRGGBB]...[-]
				// markup.
				if (npc.kind == NpcKind.Normal)
				{
					if (npc.series == SERIES_TYPE.series_metal)
					{
						titleItem.SetName(string.Format("{0} [E0D363][金][-]", name));
					}
					else if (npc.series == SERIES_TYPE.series_wood)
					{
						titleItem.SetName(string.Format("{0} [C0DF00][木][-]", name));
					}
					else if (npc.series == SERIES_TYPE.series_water)
					{
						titleItem.SetName(string.Format("{0} [0095FF][水][-]", name));
					}
					else if (npc.series == SERIES_TYPE.series_fire)
					{
						titleItem.SetName(string.Format("{0} [FF0000][火][-]", name));
					}
					else if (npc.series == SERIES_TYPE.series_earth)
					{
						titleItem.SetName(string.Format("{0} [FFB006][土][-]", name));
					}
					else
					{
						titleItem.SetName(name);
					}
				} else if (npc.kind == NpcKind.Pet)
				{
					titleItem.SetPetName(name, npc, isCaptain);
				} else
				{
					titleItem.SetName(name, npc.GetCurABInfo(), isCaptain, info.mNpc.KinTongCall);
				}
			}
		}
		// Blood bars show for monsters, pets, guards and players other than the main one, unless
		// the NPC hides its blood; the sprite comes from GetNpcBlood by enemy status.
		if ((!npc.IsHideBlood) && (npc.kind == NpcKind.Normal || npc.kind == NpcKind.Pet || npc.kind == NpcKind.Guard || (npc.kind == NpcKind.Player && !titleItem.IsMainPlayer)))
		{
			titleItem.SetBloodState(true, GetNpcBlood(isEnemy),45,false);
		}
		else
		{
			titleItem.SetBloodState(false,"",45, false);
		}

		RefreshActorHudTitle(npc);

		// The relation label shows for players with a KinTongCall, any pet, or any NPC with a
		// template or own title.
		if (ShowNpcSocialRelation(npc))
		{
			titleItem.SetRelationLabel(GetNpcSocialRelation(mainNpc, info.mNpc));
			titleItem.SetRelationState(true);
		}
		else
		{
			titleItem.SetRelationState(false);
		}
	}

	private string getDisplayName(ActorTitleInfo info)
	{
		Npc npc = info.mNpc;
		Npc mainNpc = Player.me.GetNpc();
		bool isEnemy = NpcRelation.IsEnemy(mainNpc, npc);
		String name = npc.name;
		// The gold type's name is appended directly to the NPC name.
		NpcGoldTemplateInfo npcGoldTemplateInfo = npc.npcGold.GetGoldTypeInfo();
		if (npcGoldTemplateInfo != null)
		{
			name = string.Format("{0}{1}",name, npcGoldTemplateInfo.mName);
		}
		// The enemy color applies only while the NPC is fighting or is a player, so a peaceful
		// hostile monster keeps its normal name color.
		String str = (string.Format("{0}{1}[-]",NpcSetting.GetNpcNameColor (mainNpc, npc, isEnemy && (info.mFightState == NpcFightState.eNFS_FIGHT || npc.kind == NpcKind.Player)) , name)); //add (info.mFightState == NpcFightState.eNFS_FIGHT && ) to fix the NPC can't hit become enemy
		return str;
	}

	
	private void RefreshActorHudTitle(ActorTitleInfo info)
	{
		Npc npc = info.mNpc;

		if (npc == null)
		{
			return;
		}
		
		UITitleInfo item = info.mShowItem;
		if (item == null)
		{
			return;
		}

		// No HUD data hides the HUD title object, so a reused entry never keeps an old NPC's
		// title.
		if (npc.hudTitleData == null)
		{
			UIHelper.SetActive(item.mHudTitle.gameObject, false);
			return;
		}
		item.mHudTitle.SetTitleInfo(info.mNpc.hudTitleData.szTitleName, info.mNpc.hudTitleData.szTitleImage);
		UIHelper.SetActive(item.mHudTitle.gameObject, true);
	}
	private void FixDistance()
	{
		if (mActorTitles.Count < 100)
		{
			mMaxDistance = 24f;
		}
		else if (mActorTitles.Count < 200)
		{
			mMaxDistance = 24f;
		}
		else
		{
			mMaxDistance = 24f;
		}
	}

	private void updateState(ActorTitleInfo info) 
	{
		Npc mainNpc = Player.me.GetNpc();
		if (info.mShowItem == null && mainNpc == null) {
			return;
		}

		var npc = info.mNpc;
		if (npc != null && npc.kind == NpcKind.Dialoger)
		{
			// The top sprite changes only when the task state differs from the cached
			// mTopSprState; any positive state shows the marker.
			int _stateState = TaskManager.Instance.CheckTaskOnNpc(npc.tempID);
			if (_stateState != info.mTopSprState)
			{
				info.mTopSprState = _stateState;
				if (_stateState > 0)
				{
					info.mShowItem.SetTopSpr(true, "zjm_171", true);
				}
				else
				{
					info.mShowItem.SetTopSpr(false,"",false);
				}
			}
		}
		else
		{
			info.mShowItem.SetTopSpr(false,"",false);
		}
	}

	private void updateOffset(ActorTitleInfo info)
	{
		// Returns while needRefresh is false, so measurement happens once after each refresh
		// request unless the mesh is not ready.
		if (info.mNpc == null || info.mNpc.GetActor () == null || info.needRefresh == false) {
			return;
		}

		Actor actor = info.mNpc.GetActor ();
		Vector3 rideTitleOffest = Vector3.zero;
		if (actor.GetAvatarMesh () != null) {

			if (actor.GetAvatarMesh ().IsReady () == true) {
				NpcTypeInfo typeInfo = info.mNpc.templateData == null ? null : NpcSetting.GetNpcTypeInfo (info.mNpc.templateData.res);
				// Optimized NPCs keep this 2-unit height and never clear needRefresh, so they are
				// re-evaluated on every call.
				float offset = 2f;

				if (!info.mNpc.IsOptimize ()) {
					Bounds rMeshSize = actor.GetAvatarMesh ().GetSkeletonSize ();
					// A zero-size skeleton or a mount that is not ready yet returns early, leaving
					// needRefresh set so a later refresh can retry.
					if (rMeshSize.size == Vector3.zero) {
						return;
					}
					// Starting from a zero box at the origin makes Encapsulate include the origin,
					// so size.y spans from the actor's origin level up to the skeleton's top
					// (mount included when riding).
					mTempaabb.center = Vector3.zero;
					mTempaabb.size = Vector3.zero;
					mTempaabb.Encapsulate (rMeshSize);

					if (info.mNpc.isInDomainChangeState == false && info.mNpc.GetRideMode () != emRIDEMODE.RM_NULL) {
						if (actor.GetMountAvatarMesh () == null || actor.GetMountAvatarMesh ().IsReady () == false) {
							return;
						}
						mTempaabb.Encapsulate (actor.GetMountAvatarMesh ().GetSkeletonSize ());
						rideTitleOffest = PlayerSetting.GetRideTitleOffset (actor.GetMountAvatarMesh ().GetSkeletonResName ());
					}

					offset = mTempaabb.size.y;
					// Cleared only after a full measurement, so later UpdateAll calls skip the
					// mesh work.
					info.needRefresh = false;
				}
				info.mTitleOffset.x = 0f;
				info.mTitleOffset.y = offset;
				info.mTitleOffset.z = 0f;
				// Ride offset for the mount's skeleton and the NPC type's name offset are added on
				// top of the measured height.
				info.mTitleOffset += rideTitleOffest;
				info.mTitleOffset += typeInfo == null ? Vector3.zero : typeInfo.npcNameOffest;
			}
		}
	}

	private void updateCharText(ActorTitleInfo info)
	{
		
		Npc mainNpc = Player.me.GetNpc();
		if (info.mShowItem == null && mainNpc == null)
		{
			return;
		}
		
		if (info.mNpc != null)
		{
			info.mShowItem.UpDataCharText(info.mNpc.name);
		}
	}

	private NPC_RELATION GetNpcRelation(Npc npc)
	{
		if (NpcRelation.IsEnemy(npc, Player.me.GetNpc()))
		{
			return NPC_RELATION.relation_enemy;
		}
		else if (npc.kind != NpcKind.Player)
		{
			return NPC_RELATION.relation_ally;
		}
		else
		{
			return NPC_RELATION.relation_self;
		}
	}

	private string GetNpcName(NPC_RELATION relation, NpcFightState fightState, Npc npc)
	{
		if (relation == NPC_RELATION.relation_enemy)
		{
			// Peaceful enemy monsters keep an uncolored name; other enemies are red, allies green,
			// everyone else cyan.
			if (npc.kind == NpcKind.Normal && fightState == NpcFightState.eNFS_PEACE)
			{
				return npc.name;
			}
			return string.Format("[ff0000]{0}[-]", npc.name);
		}
		else if (relation == NPC_RELATION.relation_ally)
		{
			return string.Format("[00ff00]{0}[-]", npc.name);
		}
		else 
		{
			return string.Format("[00ffff]{0}[-]", npc.name);
		}
	}

	private string GetNpcBlood(bool isEnemy)
	{
		if (isEnemy)
		{
			return "zjm_220";	
		}
		else
		{
			return "zjm_231";
		}
	}

	private bool ShowNpcSocialRelation(Npc npc)
	{
		if ((npc.kind == NpcKind.Player && !string.IsNullOrEmpty(npc.KinTongCall)) || npc.kind == NpcKind.Pet ||
			(npc.templateData != null && !string.IsNullOrEmpty(npc.templateData.npcTitle)) || !string.IsNullOrEmpty(npc.title))
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Gets the npc social relation.
	/// </summary>
	/// <returns>The npc social relation.</returns>
	/// <param name="player">Player.</param>
	/// <param name="npc">Npc.</param>
	private string GetNpcSocialRelation(Npc player, Npc npc)
	{
		if (npc.kind == NpcKind.Player)
		{
			// For players the title wins over KinTongCall; both get the same color markup.
			if (!string.IsNullOrEmpty(npc.title))
			{
				return string.Format("[00B5FF]{0}[-]", npc.title);
			}

			if (!string.IsNullOrEmpty(npc.KinTongCall))
			{
				return string.Format("[00B5FF]{0}[-]", npc.KinTongCall);
			}

			return string.Empty;
		}

		if (!string.IsNullOrEmpty(npc.title))
		{
			return string.Format("[00B5FF]{0}[-]", npc.title);
		}
		
		// A template title is returned as stored, without the color markup added to the NPC's own
		// title.
		if (npc.templateData != null)
		{
			return npc.templateData.npcTitle;
		}
		
		return string.Empty;
	}
	
	#region other
	private string GetTitleItemName(Npc npc)
	{
		// Gives a busy UI object a name that differs from "wait", which marks free slots.
		return string.Format("{0}_{1}", npc.name, npc.id);
	}
	#endregion

	public void SetTitelCharText(Npc npc, string text)
	{
		if (npc == null || npc.GetActor() == null) 
		{ 
			return; 
		}
		
		ActorTitleInfo item = null;
		if (!mActorTitles.TryGetValue(npc.id.ToString(), out item)) 
		{
			return;
		}
		
		item.mShowItem.SetCharText (text, 0, 0);
	}

	private void SetTitelCharTextEmo(ChatManager.TitelCharText TitelCharText)
	{
		if (string.IsNullOrEmpty(TitelCharText.name)) 
		{
			return;
		}

		// Matches by display name, not id, and only the first live title with that name gets the
		// chat text.
		Dictionary<string, ActorTitleInfo>.Enumerator enumerator = mActorTitles.GetEnumerator();
		while (enumerator.MoveNext())
		{
			ActorTitleInfo tempItem = enumerator.Current.Value;
			if (tempItem.mShowItem != null && tempItem.mNpc != null && tempItem.mNpc.name.Equals(TitelCharText.name))
			{
				tempItem.mShowItem.SetCharText (TitelCharText.text, TitelCharText.emoticonId, TitelCharText.expressionId);
				return;
			}
		}
	}
	// 屏蔽名字
	public void HidePlayerName(bool _state)
	{
		foreach (KeyValuePair<string, ActorTitleInfo> item in mActorTitles)
		{
			if (item.Value != null)
			{
				if (item.Value.mShowItem == null) continue;

				// true hides other players' titles and other players' pets; false shows every
				// hidden title, including ones hidden by distance or timeout, until LateUpdate
				// reapplies its checks next frame.
				if (_state && CheckIsPlayerOrPlayerPet (item.Value))
				{
					if (!item.Value.mShowItem.IsHide())
					{
						item.Value.mShowItem.TrickHide();
					}
				} 
				else 
				{
					if (item.Value.mShowItem.IsHide())
					{
						item.Value.mShowItem.TrickShow();
					}
				}
			}
		}
	}

	private bool CheckIsPlayerOrPlayerPet(ActorTitleInfo _data)
	{
		if (_data == null)
			return false;
		
		if (_data.mNpc == null)
			return false;

		if (_data.mNpc.kind == NpcKind.Player && _data.mNpc.IsMainPlayer() == false) 
		{
			return true;
		}

		if (_data.mNpc.kind == NpcKind.Pet)
		{
			// A pet counts only when its owner's id is found (index not 0) and the owner is not
			// the main player.
			int index = PlayerManager.Instance.SearchInPlayerID(_data.mNpc.ownerId); 
			if ( index != 0 && _data.mNpc.ownerId != Player.me.nId)
			{
				return true;
			}
		}

		return false;
	}
}
