/*
 * Drives a pet batch-release window. A fixed pool of fifteen slots shows the pets picked for
 * release, and two grids show the items surely returned and the skill-learn items that may be
 * returned. The add button picks green pets that are not in the battle queue, plus blue ones when
 * the saved toggle is on, into m_curPetDic, then rebuilds all three panels. Each slot's GameObject
 * name holds its pet's nId, or "0" when empty, and the minus button, duplicate check and reset all
 * find pets by that name. Awake caches objects before Start's Init uses them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class UIPetBatchDelete : UIBase
{
	#region Const Value

	/// <summary>
	/// Sets how many slots are created and caps the selection. Green picks stop at this count and
	/// blue picks only fill up to it, so the dictionary never holds more pets than there are slots.
	/// </summary>
	private const int c_nAutoDeleteMaxUnitNum = 15;

	#endregion

	#region Member Variables
	private Transform m_transform;

	private UIScrollView m_deleteListScrollView;
	private UIGrid m_deleteListGrid;

	private GameObject m_autoAddBluePetBtn;
	private GameObject m_autoAddCheck;

	private GameObject m_deleteListItemTemplate;

	private UIScrollView m_ensureReturnGoodsScrollView;
	private UIGrid m_ensureReturnGoodsGrid;

	private GameObject m_ensureReturnGoodsTemplate;

	private UIScrollView m_possibleReturnGoodsScrollView;
	private UIGrid m_possibleReturnGoodsGrid;

	private GameObject m_possibleReturnGoodsTemplate;

	private GameObject m_batchAddBtn;
	private GameObject m_batchDeleteBtn;

	private List<PetBatchDeleteItem> m_deletePool;
	/// <summary>
	/// Holds an ENABLE_STATE value as an int and is saved in PlayerPrefs on every toggle.
	/// </summary>
	private int m_autoAddBluePetState;

	/// <summary>
	/// Stays null until the add button is first pressed, which is why the delete button checks for
	/// null.
	/// </summary>
	private Dictionary<int, PetItem> m_curPetDic;

	#endregion

	#region Mono

	private void Awake()
	{
		CacheObjects();

		BindCallBack();
	}

	void Start () 
	{
		Init();
	}

	/// <summary>
	/// Undoes the false broadcast sent by Init, but only while the parent pets window is still
	/// open.
	/// </summary>
	private void OnDestroy()
	{
		if (UIManager.Instance.IsOpen("UIPets"))
		{
			Messenger<bool>.Broadcast("HideParentUIPetModel", true);
		}
	}

	#endregion

	#region Init

	/// <summary>
	/// The paths must match the prefab hierarchy. A missing child makes Find return null, and the
	/// next GetComponent or gameObject access throws.
	/// </summary>
	private void CacheObjects()
	{
		m_transform = transform;
		m_deleteListScrollView = m_transform.Find("DeletePanel/dragobject/Panel").GetComponent<UIScrollView>();
		m_deleteListGrid = m_deleteListScrollView.transform.Find("grid").GetComponent<UIGrid>();
		m_deleteListItemTemplate = m_deleteListScrollView.transform.Find("item").gameObject;
		
		m_autoAddBluePetBtn = m_transform.Find("DeletePanel/autoAddBluePet/bg").gameObject;
		m_autoAddCheck = m_transform.Find("DeletePanel/autoAddBluePet/Check").gameObject;

		m_ensureReturnGoodsScrollView = m_transform.Find("EnsureReturnGoods/Goods/Panel").GetComponent<UIScrollView>();
		m_ensureReturnGoodsGrid = m_ensureReturnGoodsScrollView.transform.Find("grid").GetComponent<UIGrid>();
		m_ensureReturnGoodsTemplate = m_ensureReturnGoodsScrollView.transform.Find("item").gameObject;

		m_possibleReturnGoodsScrollView = m_transform.Find("PossibleReturnGoods/Goods/Panel").GetComponent<UIScrollView>();
		m_possibleReturnGoodsGrid = m_possibleReturnGoodsScrollView.transform.Find("grid").GetComponent<UIGrid>();
		m_possibleReturnGoodsTemplate = m_possibleReturnGoodsScrollView.transform.Find("item").gameObject;

		m_batchAddBtn = m_transform.transform.Find("BatchAdd/Background").gameObject;

		m_batchDeleteBtn = m_transform.Find("BatchDelete/Background").gameObject;
	}

	private void BindCallBack()
	{
		UIEventListener.Get(m_transform.Find("closeBtn").gameObject).onClick = OnClickCloseBtn;

		UIEventListener.Get(m_autoAddBluePetBtn).onClick = OnClickAutoAddBluePetBtn;

		UIEventListener.Get(m_batchAddBtn).onClick = OnClickBatchAddBtn;

		UIEventListener.Get(m_batchDeleteBtn).onClick = OnClickBatchDeleteBtn;
	}

	private void Init()
	{
		Messenger<bool>.Broadcast("HideParentUIPetModel", false);

		InitPetListPanel();

		// PlayerPrefs.GetInt returns 0 when the key has never been saved.
		m_autoAddBluePetState = PlayerPrefs.GetInt("BatchDeletePetAddBluePetState");
		RefreshAutoAddBluePetBtnState();
	}

	#endregion
	
	#region Func

	#region Child RefreshPanel

	/// <summary>
	/// The first call builds the pool. Later calls blank every slot instead, so the pool is never
	/// rebuilt. Both paths empty the two return grids.
	/// </summary>
	private void InitPetListPanel()
	{
		if (m_deletePool == null)
		{
			m_deletePool = new List<PetBatchDeleteItem>();

			for (int i = 0; i < c_nAutoDeleteMaxUnitNum; i++)
			{
				GameObject _petListItem = NGUITools.AddChild(m_deleteListGrid.gameObject, m_deleteListItemTemplate);
				_petListItem.SetActive(true);
				// The name "0" marks a free slot, and CheckIsHasBatchPetItem parses it as an id.
				_petListItem.name = "0";

				PetBatchDeleteItem _bachDeleteItem = new PetBatchDeleteItem(false, _petListItem.GetComponent<UIPropItem>());
				GameObject subutton = _bachDeleteItem.m_item.transform.Find("Minus").gameObject;
				UIEventListener.Get(subutton).onClick = OnClickBatchItemDeleteBtn;
				
				m_deletePool.Add(_bachDeleteItem);
			}

			m_deleteListGrid.Reposition();
			m_deleteListScrollView.ResetPosition();
		}
		else
		{
			for (int i = 0; i < m_deletePool.Count; i++)
			{
				m_deletePool[i].m_isFill = false;
				m_deletePool[i].m_item.ResetUI();
				m_deletePool[i].m_item.gameObject.name = "0";
				m_deletePool[i].m_item.transform.Find("Minus").gameObject.SetActive(false);
			}
		}

		// Uses DestroyImmediate so that childCount drops on each pass. With a deferred Destroy the
		// child would stay and this loop would never end.
		while (m_ensureReturnGoodsGrid.transform.childCount > 0)
		{
			GameObject child = m_ensureReturnGoodsGrid.transform.GetChild(0).gameObject;
			UnityEngine.Object.DestroyImmediate(child);
		}

		while (m_possibleReturnGoodsGrid.transform.childCount > 0)
		{
			GameObject child = m_possibleReturnGoodsGrid.transform.GetChild(0).gameObject;
			UnityEngine.Object.DestroyImmediate(child);
		}
	}

	/// <summary>
	/// Returns the first free slot in pool order, or null once all fifteen are filled.
	/// </summary>
	private PetBatchDeleteItem GetPetBatchDeleteItem()
	{
		for (int i = 0; i < m_deletePool.Count; i++)
		{
			if (!m_deletePool[i].m_isFill)
			{
				return m_deletePool[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Matches the slot by its name and resets only the first match. An id that no slot carries
	/// changes nothing.
	/// </summary>
	private void ResetPetBatchDeleteItem(string _id)
	{
		for (int i = 0; i < m_deletePool.Count; i++)
		{
			PetBatchDeleteItem _tempPBDI = m_deletePool[i];
			
			if (_id.Equals(_tempPBDI.m_item.gameObject.name))
			{
				_tempPBDI.m_isFill = false;
				_tempPBDI.m_item.ResetUI();
				_tempPBDI.m_item.gameObject.name = "0";
				_tempPBDI.m_item.transform.Find("Minus").gameObject.SetActive(false);
				break;
			}
		}
	}

	private void DeleteCurPetData(int _id)
	{
		if (m_curPetDic.ContainsKey(_id))
		{
			m_curPetDic.Remove(_id);
		}
	}

	#endregion

	#region Refresh

	private void RefreshAutoAddBluePetBtnState()
	{
		if (m_autoAddBluePetState == (int)ENABLE_STATE.ENABLE)
		{
			m_autoAddCheck.SetActive(true);
		}
		else
		{
			m_autoAddCheck.SetActive(false);
		}
	}

	/// <summary>
	/// After InitPetListPanel every slot name is "0", so the check below only skips a key of 0 or
	/// an nId already placed in this pass.
	/// </summary>
	private void RefreshPetListPanel()
	{
		InitPetListPanel();
		foreach (KeyValuePair<int, PetItem> pair in m_curPetDic)
		{
			PetItem _pi = pair.Value;
			if (!CheckIsHasBatchPetItem(pair.Key))
			{
				PetBatchDeleteItem _bachDeleteItem = GetPetBatchDeleteItem();
				// A null result means the pool is full, and any further pets stay in the
				// dictionary without a slot.
				if (_bachDeleteItem != null)
				{
					_bachDeleteItem.m_isFill = true;
					RefreshBatchPetItem(_bachDeleteItem.m_item, _pi);
				}
			}
		}
		
		m_deleteListGrid.Reposition();
		m_deleteListScrollView.ResetPosition();
	}

	private bool CheckIsHasBatchPetItem(int _id)
	{
		for (int i = 0; i < m_deletePool.Count; i++)
		{
			// Throws FormatException if a slot name is not numeric, so slot names must only ever
			// be set to "0" or an nId.
			int _petId = Convert.ToInt32(m_deletePool[i].m_item.name);
			if (_id == _petId)
			{
				return true;
			}
		}

		return false;
	}

	private void RefreshBatchPetItem(UIPropItem _item, PetItem _data)
	{
		PetsSetting.PetsData _pd = PetsSetting.GetDicPetBaseDataById(_data.petID);
		UIPropItem.setIconBg(_item.mQltBg, _pd.qlt, true);
		DynamicAtlasMgr.Instance.SetUISprite(_item.mIcon, _pd.iconName);
		// This name is what ties the slot to its pet for the minus button and
		// ResetPetBatchDeleteItem.
		_item.gameObject.name = _data.nId.ToString();
		// For example, level 5 shows as "5" followed by the localized level suffix.
		_item.mNumLabel.text = _data.level + StringsMgr.GetString("G_STR_LEVEL");
		_item.showCountBg(true);

		GameObject subutton = _item.transform.Find("Minus").gameObject;
		subutton.SetActive(true);
	}

	/// <summary>
	/// Rebuilds the grid from scratch on each call, so it reflects the current m_curPetDic after
	/// every add or removal.
	/// </summary>
	private void RefreshEnsureReturnGoodsPanel()
	{
		while (m_ensureReturnGoodsGrid.transform.childCount > 0)
		{
			GameObject child = m_ensureReturnGoodsGrid.transform.GetChild(0).gameObject;
			UnityEngine.Object.DestroyImmediate(child);
		}

		Dictionary<int, CommonMaterialData> _dicGoods = GetEnsureReturnGoods();
		foreach (KeyValuePair<int, CommonMaterialData> pair in _dicGoods)
		{
			GameObject go = m_ensureReturnGoodsGrid.AddChildFromTemplate(m_ensureReturnGoodsTemplate, pair.Value.itemIndex.ToString());
			go.SetActive(true);

			UIPropItem _prop = go.GetComponent<UIPropItem>();

			_prop.m_tipsIsCanBuy = false;
			_prop.FastSetClickDefault();
			_prop.Init(pair.Value, 3u);
			_prop.showCountBg(true);
		}
		
		m_ensureReturnGoodsGrid.Reposition();
		m_ensureReturnGoodsScrollView.ResetPosition();
	}
	
	/// <summary>
	/// Sums item counts across all selected pets. For example, one pet returning item A x2 and
	/// another returning item A x3 give a single entry A x5. The key is the hash of itemIndex, so
	/// indexes with equal hashes merge into one entry.
	/// </summary>
	private Dictionary<int, CommonMaterialData> GetEnsureReturnGoods()
	{
		List<CommonMaterialData> _goodsList = new List<CommonMaterialData>();
		Dictionary<int, CommonMaterialData> _goodsDic = new Dictionary<int, CommonMaterialData>();

		foreach (KeyValuePair<int, PetItem> pair in m_curPetDic)
		{
			PetItem _petItem = pair.Value;
			// The guaranteed return depends only on the pet's color and level.
			PetsSetting.PetDelete _petDelete = PetsSetting.GetPetDelete(_petItem.petData.color, _petItem.level);
			
			_goodsList.AddRange(_petDelete.itemList);
		}

		for (int i = 0; i < _goodsList.Count; i++)
		{
			int _hashcode = _goodsList[i].itemIndex.GetHashCode();
			if (_goodsDic.ContainsKey(_hashcode))
			{
				CommonMaterialData _temp = _goodsDic[_hashcode];
				_temp.materialNum += _goodsList[i].materialNum;
				// Reads the entry, adds to it and writes it back into the dictionary.
				_goodsDic[_hashcode] = _temp;
			}
			else
			{
				_goodsDic.Add(_hashcode, _goodsList[i]);
			}
		}
		
		return _goodsDic;
	}

	private void RefreshPossibleReturnGoodsPanel()
	{
		while (m_possibleReturnGoodsGrid.transform.childCount > 0)
		{
			GameObject child = m_possibleReturnGoodsGrid.transform.GetChild(0).gameObject;
			UnityEngine.Object.DestroyImmediate(child);
		}

		Dictionary<int, ItemIndex> _dicGoods = GetPossibleReturnGoods();
		foreach (KeyValuePair<int, ItemIndex> pair in _dicGoods)
		{
			GameObject go = m_possibleReturnGoodsGrid.AddChildFromTemplate(m_possibleReturnGoodsTemplate, pair.Value.ToString());
			go.SetActive(true);

			UIPropItem _prop = go.GetComponent<UIPropItem>();

			_prop.m_tipsIsCanBuy = false;
			_prop.FastSetClickDefault();

			Item _item = Item.CreateItem(pair.Value);
			_prop.Init(_item, 0, int.MaxValue);
			_prop.showCountBg(true);
		}

		m_possibleReturnGoodsGrid.Reposition();
		m_possibleReturnGoodsScrollView.ResetPosition();
	}

	/// <summary>
	/// Unlike the guaranteed goods, these are de-duplicated rather than summed. Only learnable
	/// extra skills whose learn item has nGenre above 0 contribute, and skills with no setting data
	/// are skipped.
	/// </summary>
	private Dictionary<int, ItemIndex> GetPossibleReturnGoods()
	{
		List<ItemIndex> _goodsList = new List<ItemIndex>();
		Dictionary<int, ItemIndex> _goodsDic = new Dictionary<int, ItemIndex>();

		foreach (KeyValuePair<int, PetItem> pair in m_curPetDic)
		{
			PetItem _petItem = pair.Value;

			for (int i = 0; i < _petItem.extraSkillsList.Count; i++)
			{
				PetsSetting.PetSkillSet _psSet = PetsSetting.GetPetSkillSetData(_petItem.extraSkillsList[i]);
				if (_psSet != null)
				{
					ItemIndex _learnItem = _psSet.mLearnItem;
					if (_psSet.nLearnable == (int) ENABLE_STATE.ENABLE && _learnItem.nGenre > 0)
					{
						_goodsList.Add(_psSet.mLearnItem);
					}
				}
			}
		}

		for (int i = 0; i < _goodsList.Count; i++)
		{
			int _hashcode = _goodsList[i].GetHashCode();
			if (!_goodsDic.ContainsKey(_hashcode))
			{
				_goodsDic.Add(_hashcode, _goodsList[i]);
			}
		}

		return _goodsDic;
	}

	#endregion

	#region OnClick

	private void OnClickCloseBtn(GameObject _go)
	{
		Close();
	}

	private void OnClickAutoAddBluePetBtn(GameObject _go)
	{
		// Any stored value other than ENABLE switches to ENABLE.
		m_autoAddBluePetState = m_autoAddBluePetState == (int)ENABLE_STATE.ENABLE ? (int)ENABLE_STATE.DISENABLE : (int)ENABLE_STATE.ENABLE;
		PlayerPrefs.SetInt("BatchDeletePetAddBluePetState", m_autoAddBluePetState);
		RefreshAutoAddBluePetBtnState();
	}

	private void OnClickBatchAddBtn(GameObject _go)
	{
		// 可批量清理的宠物
		m_curPetDic = GetDeletePetList();

		// Both branches rebuild the panels, and refreshing with an empty dictionary clears them.
		// The empty case also shows a tip.
		if (m_curPetDic == null || m_curPetDic.Count <= 0)
		{
			RefreshPetListPanel();
			RefreshEnsureReturnGoodsPanel();
			RefreshPossibleReturnGoodsPanel();

			string _tip = StringsMgr.GetString("BatchDeletePet_NonPet");
			UIManager.Instance.PushScreenTip(_tip);
		}
		else
		{
			RefreshPetListPanel();
			RefreshEnsureReturnGoodsPanel();
			RefreshPossibleReturnGoodsPanel();
		}
	}


	/// <summary>
	/// Hands the remaining selection to the pet store only when it is not empty, and closes the
	/// window either way.
	/// </summary>
	private void OnClickBatchDeleteBtn(GameObject _go)
	{
		if (m_curPetDic != null && m_curPetDic.Count > 0)
		{
			Player.me.mPets.DeletePets(m_curPetDic);
		}

		Close();
	}

	private void OnClickBatchItemDeleteBtn(GameObject _go)
	{
		// The minus button is a child of its slot, so the parent's name is the pet's nId.
		string _id = _go.transform.parent.name;
		int _curPetId = Convert.ToInt32(_id);
		// Frees the slot and drops the pet, then recomputes both return panels. The slot grid is
		// not repositioned, so the emptied slot stays where it was.
		ResetPetBatchDeleteItem(_id);
		DeleteCurPetData(_curPetId);

		RefreshEnsureReturnGoodsPanel();
		RefreshPossibleReturnGoodsPanel();
	}
	#endregion

	#region Util

	/// <summary>
	/// With 12 green pets picked, 3 blue ones are added. With 15 green pets picked, none are added.
	/// A pet has one quality, so the two sets share no key and Add never sees a duplicate.
	/// </summary>
	private Dictionary<int, PetItem> GetDeletePetList()
	{
		Dictionary<int, PetItem> _dicDeletePets = GetQualityPetList(PropQuality.Green, true);

		if (m_autoAddBluePetState == (int)ENABLE_STATE.ENABLE)
		{
			Dictionary<int, PetItem> _dicBluePets = GetQualityPetList(PropQuality.Blue, false);
			int _tempMinCount = _dicDeletePets.Count;
			foreach (KeyValuePair<int, PetItem> pair in _dicBluePets)
			{
				if (_tempMinCount < c_nAutoDeleteMaxUnitNum)
				{
					_dicDeletePets.Add(pair.Key, pair.Value);
					_tempMinCount++;
				}
			}
		}

		return _dicDeletePets;
	}

	/// <summary>
	/// Both modes skip pets with no base data and pets whose nId is in the battle queue. Only the
	/// capped mode stops at fifteen, and dictionary iteration order decides which pets make it in.
	/// </summary>
	private Dictionary<int, PetItem> GetQualityPetList(PropQuality _qlt, bool _isCheckLength)
	{
		Dictionary<int, PetItem> _dicQualityPets = new Dictionary<int, PetItem>();
		Dictionary<int, PetItem> _dicAllPets = Player.me.mPets.GetDicAllPetData();
		PetsSetting.PetsData _data = null;
		int _tempMinCount = 0;
		foreach (KeyValuePair<int, PetItem> pair in _dicAllPets)
		{
			if (_isCheckLength)
			{
				_data = PetsSetting.GetDicPetBaseDataById(pair.Value.petID);
				bool _isOut = Player.me.mPets.GetListBattleQueue().Contains(pair.Value.nId);
				if (_data != null && _qlt == _data.qlt && _tempMinCount < c_nAutoDeleteMaxUnitNum && !_isOut)
				{
					_dicQualityPets.Add(pair.Key, pair.Value);
					_tempMinCount++;
				}
			}
			else
			{
				_data = PetsSetting.GetDicPetBaseDataById(pair.Value.petID);
				bool _isOut = Player.me.mPets.GetListBattleQueue().Contains(pair.Value.nId);
				if (_data != null && _qlt == _data.qlt && !_isOut)
				{
					_dicQualityPets.Add(pair.Key, pair.Value);
				}
			}
		}

		return _dicQualityPets;
	}
	#endregion
	#endregion
}
