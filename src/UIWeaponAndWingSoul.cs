/*
 * Shows a window listing each soul of one type, with each row built by SoulItem showing its cost
 * item, level bar, attributes and battle point. The window registers bag listeners on open and
 * removes them on close, and any item add, remove or count change rebuilds the whole list.
 * SoulItem keeps its button state in the button's GameObject name: Init writes it from the bag
 * count, and OnUseBtnClick reads it to either use the item or show where to find it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoulItem: MonoBehaviour
{
	public UIPropItem	mItem;
	public UISlider mSlider;
	public UILabel mSliderValueLab;
    public UILabel mBattlePoint;
	public UIGrid attrGrid;
	public UILabel attrLabTemp;


	public UIButton mBtn;

	GhostSoulManager.GhostSoulInfo curInfo;
	public void OnUseBtnClick()
	{
		// The name set in Init decides the branch: with a cost item in the bag it uses one on the
		// player's Npc, otherwise it opens the item search tip.
		if(mBtn.name.Equals("CanUSeBtn"))
		{
			Item item = ItemManager.instance.GetItemByIndex(curInfo.mCostItem, ITEM_ROOM.MAINBAG);
			if (item != null)
			{
				ItemPos ip = PlayerItem.GetItemPos(item.id);
				ProtocolFuns.UseItem(ip, Player.me.GetNpc().id, 1);
			}
			else
			{
                UIManager.Instance.PushScreenTip("道具不足！");
			}
		}
		else {
			UIManager.Instance.ShowSearchItemTip(curInfo.mCostItem);
		}
	}

	public void Init(GhostSoulManager.GhostSoulInfo info)
	{
		curInfo = info;
		mItem.Init (info.mCostItem, 0x7fffffff, 0, null);
		mItem.FastSetClickDefault();

		int level = Player.me.GetTaskValue( GhostSoulManager.GhostSoulTaskGroup, info.nId );
		// The fill fraction is level over maxLevel, e.g. level 3 of 10 gives 0.3 and the label
		// reads 3/10.
		mSlider.value = (float)level/info.maxLevel;
		mSliderValueLab.text = string.Format ("{0}/{1}", level, info.maxLevel);

		mItem.mPropName.text = info.strName;

		attrGrid.ShowChildren (false);

		bool isActive = false;
		// Level 1 or more counts as active and turns every attribute line green; level 0 keeps
		// them grey.
		if (level > 0) {
			isActive = true;
		}

		int num = ItemManager.instance.GetItemNumInBag (info.mCostItem);
		// The label compares the bag count with the single item one use consumes, showing the
		// count in red when it is 0.
		if (num < 1) {
			mItem.mCDSpr.gameObject.SetActive(true);
			mItem.mNumLabel.text = string.Format("[232323][BF0E00]0[-]/1[-]");
			mBtn.gameObject.name = "NoUSeBtn";
		} else {
			mItem.mCDSpr.gameObject.SetActive(false);
			mItem.mNumLabel.text = string.Format("[232323]{0}/1[-]",num);
			mBtn.gameObject.name = "CanUSeBtn";
		}

		for (int i = 0; i < info.MagicAttrList.Length; i++) {
			GameObject attrItem = attrGrid.AddChildFromTemplate (attrLabTemp.gameObject, i.ToString (), false);
			UILabel itemAttrLab = attrItem.GetComponent<UILabel> ();
			MagicAttrib attrib ;
			attrib.attribType     = info.MagicAttrList[i].attribType;
			int[] values = new int[]{info.MagicAttrList[i].value[0], info.MagicAttrList[i].value[1],info.MagicAttrList[i].value[2]};
			// At level 0, base values are shown greyed out. From level 1, only value[0] is
			// scaled by the level. The manager scales only value[0].
			if(level > 0)
			{
				values[0] *= level;
			}
			attrib.value = values;
			string attrStr = UIHelper.GetMagicDesc(attrib);
			if(isActive)
			{
				itemAttrLab.text = string.Format("[00FF00]{0}[-]", UIHelper.ClearColorSymbol(attrStr));
			}
			else
			{
				itemAttrLab.text = string.Format("[ABABAB]{0}[-]", UIHelper.ClearColorSymbol(attrStr));
			}
		}

        if (info.nBattlePoint > 0)
        {
            mBattlePoint.bitmapFont = UIManager.Instance.mFightFont;
            // Battle point scales linearly with level, e.g. 50 per level at level 4 passes 200 for
            // conversion; level 0 gives 0.
            mBattlePoint.text = Global.BattlePointChange(info.nBattlePoint * level);
        }
        else
        {
            mBattlePoint.text = "";
        }

		attrGrid.Reposition ();
	}


}

public class UIWeaponAndWingSoul : UIBase 
{
	public GameObject InfoObjs;
	public SoulItem tempItem;
	public UIGrid mGrid;

	GhostSoulManager.eGhostSoulType mSelectType = GhostSoulManager.eGhostSoulType.eWingSoul;

	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
		if (info.mUIData != null) {
			UIWeaponAndWingSoulData _data = info.mUIData as UIWeaponAndWingSoulData;
			mSelectType = _data.mCurType;
		}
		// Children of InfoObjs follow the enum order: eWingSoul (1) uses child 0, eWeaponSoul
		// child 1, eBeastSoul child 2.
		InfoObjs.transform.GetChild ((int)mSelectType - 1).gameObject.SetActive (true);

		Messenger<uint, byte>.AddListener( "AddItem", OnAddItem );
		Messenger<uint, ushort>.AddListener( "Key_SyncItemCount", ItemCount);
		Messenger<uint>.AddListener( "RemoveItem", RemoveItem );

		ShowUI ();
	}
	public void RemoveItem(uint id)
	{
		ShowUI ();
	}
	private void OnAddItem(uint itemId, byte way)
	{
		ShowUI ();
	}
	private void ItemCount(uint id, ushort count)
	{
		ShowUI ();
	}

	public void ShowUI()
	{
		// Hides existing rows before adding one per soul, named by the soul id.
		mGrid.ShowChildren (false);
		Dictionary<int, GhostSoulManager.GhostSoulInfo> dic = GhostSoulManager.Instance.GetGhostSoulByType (mSelectType);
		if (dic.Count > 0) {
			foreach(KeyValuePair<int, GhostSoulManager.GhostSoulInfo> iter in dic)
			{
				GameObject go = mGrid.AddChildFromTemplate(tempItem.gameObject, iter.Key.ToString(),false);
				SoulItem si = go.GetComponent<SoulItem>();
				si.Init(iter.Value);
			}
			mGrid.Reposition();
		}
	}

	public override void OnClickEvent(GameObject obj)
	{
		base.OnClickEvent (obj);
		// Button names are split on underscores and only the first part selects a case; closeTip
		// adds nothing beyond the base handling.
		string[] paras = obj.name.Split (new char[]{ '_' });
		switch (paras [0]) {
		case "closeTip":
			break;
		}
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		Messenger<uint, byte>.RemoveListener( "AddItem", OnAddItem );
		Messenger<uint, ushort>.RemoveListener( "Key_SyncItemCount", ItemCount);
		Messenger<uint>.RemoveListener( "RemoveItem", RemoveItem );
	}
}

public class UIWeaponAndWingSoulData : UIData
{
	/// <summary>
	/// Defaults to wing souls; the constructor always overrides it.
	/// </summary>
	public GhostSoulManager.eGhostSoulType mCurType = GhostSoulManager.eGhostSoulType.eWingSoul;

	public UIWeaponAndWingSoulData (GhostSoulManager.eGhostSoulType nType)
	{
		mCurType = nType;
	}
}
