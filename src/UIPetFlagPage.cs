/*
 * Shows one flag slot of the selected pet: a left grid of flags of that slot type held in the bag,
 * each with an equip or replace button; the equipped flag's current and next-level stats on the
 * right; and an upgrade cost at the bottom. InitPage fixes the pet and slot type and draws the
 * page. Flag activate, deactivate and upgrade events redraw the left and right sides, while item
 * events redraw only the bottom. Clicks are routed by button object name into pet flag requests.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 器靈窗口
/// </summary>
public class UIPetFlagPage : MonoBehaviour
{
	#region member variables

	public UIGrid leftGrid;//左邊戒指網格
	/// <summary>
	/// Slot type, 1-based: it indexes the pet's flag list as nSelectType - 1, so type 1 reads
	/// element 0.
	/// </summary>
	int nSelectType = 1;
	/// <summary>
	/// Stays -1 until InitPage copies the selected pet id, and every redraw reads the pet through
	/// it.
	/// </summary>
	int nSelectPetId = -1;
	public UIMainGeneralItem mTempItem;
	public UISprite leftFlagIcon;

	public UIPropItem curFlagItem;//戒指图片
	public UILabel curPetBattlePoint;
	public UILabel curPetAttrLab;

	public UILabel nextPetBattlePoint;
	public UILabel nextPetAttrLab;

	public UILabel curMasterBattlePoint;
	public UILabel curMasterAttrLab;

	public UILabel nextMasterBattlePoint;
	public UILabel nextMasterAttrLab;

	public UIPropItem mCostItem;//进阶消耗
	public UIMainGeneralItem mBtn;//进阶；装备按钮


	public GameObject noCurFlag;
	public GameObject noMaxFlag;
	public GameObject nullInBag;


	#endregion

	#region common_evts

	/// <summary>
	/// Listeners are removed in OnDisable with the same handlers, so they exist only while the page
	/// is active.
	/// </summary>
	void OnEnable()
	{
		//绑定相关监听
		Messenger.AddListener("Key_PetFlagActive", ActiveFlagCallBack);
		Messenger.AddListener("Key_PetFlagUnActive", ActiveFlagCallBack);
		Messenger.AddListener("Key_PetFlagUpGrade", ActiveFlagCallBack);

		Messenger<uint, byte>.AddListener("AddItem", AddItem);
		Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
		Messenger<uint>.AddListener("RemoveItem", RemoveItem);
	}

	void OnDisable()
	{
		//释放相关监听
		Messenger.RemoveListener("Key_PetFlagActive", ActiveFlagCallBack);
		Messenger.RemoveListener("Key_PetFlagUnActive", ActiveFlagCallBack);
		Messenger.RemoveListener("Key_PetFlagUpGrade", ActiveFlagCallBack);

		Messenger<uint, byte>.RemoveListener("AddItem", AddItem);
		Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
		Messenger<uint>.RemoveListener("RemoveItem", RemoveItem);
	}


	/// <summary>
	/// Bag counts are read only by the bottom cost label, so item events redraw just the bottom.
	/// </summary>
	void AddItem(uint id, byte way)
	{
		ShowBottom();
	}
	void ItemCount(uint id, ushort count)
	{
		ShowBottom();
	}
	void RemoveItem(uint id)
	{
		ShowBottom();
	}
	/// <summary>
	/// Equipping, removing or upgrading changes both the slot's flag id and whether grid buttons
	/// read equip or replace, so both sides are redrawn; ShowRight also redraws the bottom.
	/// </summary>
	void ActiveFlagCallBack()
	{
		//右边戒指介绍刷新
		ShowLeft(nSelectType);

		ShowRight();
	}
	#endregion

	/// <summary>
	/// Reads the pet selected in UIPets, stores the slot type, and picks the header sprite by type:
	/// type 2 gives FlagIcon_2.
	/// </summary>
	public void InitPage(int flagType)
	{
		nSelectPetId = UIPets.selectPetId;
		nSelectType = flagType;
		leftFlagIcon.spriteName = "FlagIcon_" + flagType;
		ShowLeft(nSelectType);
		ShowRight();
	}

	#region private methods

	/// <summary>
	/// 左边戒指
	/// </summary>
	void ShowLeft(int nType)
	{
		PetItem mPetItem = Player.me.mPets.GetPetItemData(nSelectPetId);
		List<PetsSetting.PetFlag> allFlagList = PetsSetting.GetFlagListInBag(nType);

		// Children from an earlier draw are hidden first, then one child per bag flag is added
		// from the template, named by its index.
		leftGrid.ShowChildren(false);

		nullInBag.SetActive(allFlagList.Count <= 0);

		for (int i = 0; i < allFlagList.Count; i++)
		{
			GameObject mObj = leftGrid.AddChildFromTemplate(mTempItem.gameObject, i.ToString(), false);
			UIMainGeneralItem mItem = mObj.GetComponent<UIMainGeneralItem>();
			UIPropItem mPropItem = mItem.mExtObj.GetComponent<UIPropItem>();

			mPropItem.Init(allFlagList[i].mCostItem, 1);
			// The count given to Init is overwritten with the number held in the bag, and its
			// background is turned on to show that count.
			mPropItem.mNumLabel.text = ItemManager.instance.GetItemNumInBag(allFlagList[i].mCostItem.itemIndex) + "";

			//物品框显示重设为已拥有个数显示
			mPropItem.mNumLabel.transform.parent.gameObject.SetActive(true);
			mPropItem.showCountBg(true);

			mPropItem.FastSetClickDefault();

			Item item = ItemManager.instance.GetItemByIndex(allFlagList[i].mCostItem.itemIndex);

			UILabel label = mItem.mIcon.transform.GetChild(0).GetComponent<UILabel>();
			// A nonzero flag id in the slot makes the button a replace. The button name encodes
			// type and item id for OnClickEvent: replaceBtn_2_1005 is split into type 2 and item
			// 1005.
			if (mPetItem.mFlagList[nType - 1] > 0)
			{
				label.text = "替換";
				mItem.mIcon.gameObject.name = string.Format("replaceBtn_{0}_{1}", nType, item.id);
			}
			else
			{
				mItem.mIcon.gameObject.name = string.Format("euipBtn_{0}_{1}", nType, item.id);
				label.text = "裝備";
			}
		}
		leftGrid.Reposition();
		leftGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// 右边戒指介绍
	/// </summary>
	void ShowRight()
	{
		PetItem mPetItem = Player.me.mPets.GetPetItemData(nSelectPetId);

		int nFlagId = mPetItem.mFlagList[nSelectType - 1];

		// Cleared first; only ShowNextPetFlagAttr turns it back on, so with no flag equipped it
		// stays off.
		noMaxFlag.SetActive(false);
		if (nFlagId > 0)
		{
			curPetAttrLab.transform.parent.parent.gameObject.SetActive(true);
			curMasterAttrLab.transform.parent.parent.gameObject.SetActive(true);

			noCurFlag.SetActive(false);

			ShowCurPetFlagAttr(nFlagId);
			ShowNextPetFlagAttr(nFlagId);
		}
		else
		{
			noCurFlag.SetActive(true);
			//屬性欄位關掉
			curPetAttrLab.transform.parent.parent.gameObject.SetActive(false);
			curMasterAttrLab.transform.parent.parent.gameObject.SetActive(false);

			curFlagItem.mIcon.color = UIHelper.GrayColor;
			curFlagItem.ResetUI();
			curFlagItem.mPropName.text = "[515151]未裝備本命武器[-]";
		}

		ShowBottom();
	}

	void ShowBottom()
	{
		PetItem mPetItem = Player.me.mPets.GetPetItemData(nSelectPetId);
		int nFlagId = mPetItem.mFlagList[nSelectType - 1];

		// The button area shows only while a flag is equipped. The cost comes from the equipped
		// flag's own entry: nNeedValue 0 marks it as maxed, otherwise the bag count is shown
		// against nNeedValue minus one, so 5 is shown as a need of 4.
		if (nFlagId > 0)
		{
			mBtn.transform.parent.gameObject.SetActive(true);
			PetsSetting.PetFlag nextFlag = PetsSetting.GetPetFlagById(nFlagId);

			mCostItem.Init(nextFlag.mCostItem, 0);
			mCostItem.FastSetClickDefault();

			if (nextFlag.nNeedValue == 0)
			{
				mCostItem.mNumLabel.text = "已滿級";
			}
			else
			{
				mCostItem.mNumLabel.text = UIHelper.NotEnoughWhiteAndRedString(ItemManager.instance.GetItemNumInBag(nextFlag.mCostItem.itemIndex), nextFlag.nNeedValue - 1);
			}
			mCostItem.gameObject.SetActive(true);
		}
		else
		{
			mBtn.transform.parent.gameObject.SetActive(false);
		}
	}

	void ShowNextPetFlagAttr(int flagId)
	{
		PetsSetting.PetFlag curFlag = PetsSetting.GetPetFlagById(flagId);
		// The next level is found through the current flag's nLevelUpTo id; a null lookup shows
		// the max notice and hides both next-stat panels.
		PetsSetting.PetFlag nextFlag = PetsSetting.GetPetFlagById(curFlag.nLevelUpTo);//下一级的属性id
		if (nextFlag != null)
		{
			nextPetBattlePoint.text = "上陣戰力：" + nextFlag.nPetFightPower;
			nextMasterBattlePoint.text = "護主戰力：" + nextFlag.nMasterFightPower;

			string sAttr = "";
			List<MagicAttrib> magicList = nextFlag.listPetMagic;
			for (int i = 0; i < magicList.Count; i++)
			{
				// Each description is split at its first space and a tab is put before the rest,
				// which keeps its space, so Attack +50 becomes Attack, tab, space, +50. Lines are
				// joined with newlines, and an empty list gives an empty label. A description
				// needs a space: otherwise IndexOf returns -1 and Substring throws.
				string attrDesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(magicList[i]));
				int id = attrDesc.IndexOf(' '); attrDesc = string.Format("{0}\t{1}", attrDesc.Substring(0, id), attrDesc.Substring(id));
				if (sAttr == "")
				{
					sAttr = attrDesc;
				}
				else
				{
					sAttr = string.Format("{0}\n{1}", sAttr, attrDesc);
				}
			}
			nextPetAttrLab.text = sAttr;


			sAttr = "";
			magicList = nextFlag.listMasterMagic;
			for (int i = 0; i < magicList.Count; i++)
			{
				string attrDesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(magicList[i]));
				int id = attrDesc.IndexOf(' '); attrDesc = string.Format("{0}\t{1}", attrDesc.Substring(0, id), attrDesc.Substring(id));
				if (sAttr == "")
				{
					sAttr = attrDesc;
				}
				else
				{
					sAttr = string.Format("{0}\n{1}", sAttr, attrDesc);
				}
			}
			nextMasterAttrLab.text = sAttr;

			nextPetAttrLab.transform.parent.gameObject.SetActive(true);
			nextMasterAttrLab.transform.parent.gameObject.SetActive(true);
			noMaxFlag.SetActive(false);
		}
		else
		{
			noMaxFlag.SetActive(true);
			//屬性欄位關掉
			nextPetAttrLab.transform.parent.gameObject.SetActive(false);
			nextMasterAttrLab.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 当前属性
	/// </summary>
	/// <param name="flagId"></param>
	void ShowCurPetFlagAttr(int flagId)
	{
		PetsSetting.PetFlag curFlag = PetsSetting.GetPetFlagById(flagId);
		// Reset to white because the empty-slot branch of ShowRight greys the icon.
		curFlagItem.mIcon.color = Color.white;
		curFlagItem.Init(curFlag.mCostItem, 1);
		curFlagItem.FastSetClickDefault();

		curPetBattlePoint.text = "上陣戰力：" + curFlag.nPetFightPower.ToString();

		curMasterBattlePoint.text = "護主戰力：" + curFlag.nMasterFightPower.ToString();

		string sAttr = "";
		List<MagicAttrib> magicList = curFlag.listPetMagic;
		for (int i = 0; i < magicList.Count; i++)
		{
			string attrDesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(magicList[i]));
			int id = attrDesc.IndexOf(' '); attrDesc = string.Format("{0}\t{1}", attrDesc.Substring(0, id), attrDesc.Substring(id));
			if (sAttr == "")
			{
				sAttr = attrDesc;
			}
			else
			{
				sAttr = string.Format("{0}\n{1}", sAttr, attrDesc);
			}
		}
		curPetAttrLab.text = sAttr;

		sAttr = "";
		magicList = curFlag.listMasterMagic;
		for (int i = 0; i < magicList.Count; i++)
		{
			string attrDesc = NGUIText.StripSymbols(UIHelper.GetMagicDesc(magicList[i]));
			int id = attrDesc.IndexOf(' '); attrDesc = string.Format("{0}\t{1}", attrDesc.Substring(0, id), attrDesc.Substring(id));
			if (sAttr == "")
			{
				sAttr = attrDesc;
			}
			else
			{
				sAttr = string.Format("{0}\n{1}", sAttr, attrDesc);
			}
		}
		curMasterAttrLab.text = sAttr;
	}

	#endregion

	#region cmd_evts

	/// <summary>
	/// 按下装备按钮
	/// </summary>
	/// <param name="obj"></param>
	public void OnClickEvent(GameObject obj)
	{
		// Dispatch uses the part before the first underscore. The euipBtn and replaceBtn names
		// must carry type and item id as parts 1 and 2, or int.Parse throws. Replace sends a
		// deactivate for the slot before the activate.
		string[] strArray = obj.name.Split('_');
		switch (strArray[0])
		{
			case "euipBtn":
				Player.me.mPets.DoPetActiveFlag(nSelectPetId, int.Parse(strArray[1]), int.Parse(strArray[2]));
				break;

			case "replaceBtn":
				Player.me.mPets.DoPetUnActiveFlag(nSelectPetId, nSelectType);
				Player.me.mPets.DoPetActiveFlag(nSelectPetId, int.Parse(strArray[1]), int.Parse(strArray[2]));
				break;

			case "DoAdvance":
				Player.me.mPets.DoPetFlagUpgrade(nSelectPetId, nSelectType);
				break;

			case "btnUnEquip":
				Player.me.mPets.DoPetUnActiveFlag(nSelectPetId, nSelectType);
				break;
		}
	}
	#endregion

	public void ClosePage()
	{
		// Deactivating runs OnDisable, which removes every listener.
		gameObject.SetActive(false);
	}
}
