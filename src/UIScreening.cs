/*
 * Drives a staged boss-challenge screen with ten stage entries built from ScreeningDataMgr.
 * Entries past the next stage after current progress (GetScreeningId) are drawn with a black icon.
 * Selecting a reached stage shows its battle-point requirement, experience, gold and item rewards,
 * and stores its index in mid for the challenge and sweep buttons. Connectors under mXianList are
 * recoloured up to the reached stage. Two reward boxes pulse in FixedUpdate once progress meets
 * their threshold and they are not yet applied. InitUI runs on enable and again on the
 * Key_UIScreeningUpdata message, which is subscribed only while enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScreening : UIBase
{


	//================UI
	public UILabel mTitle;
	public GameObject mList;
	public GameObject mXianList;
	public UILabel mExp;

	public UISprite mMoneySp;
	public UILabel mMoney;
	public GameObject[] mScreeningAward;
	public UILabel BattlePoint;//战斗力
	public UILabel mNum;

	public UIButton[] mAward;
	public GameObject mIsYinxingziSp;
	public GameObject mIsJinxingziSp;

	public GameObject[] mAwardTips;

	public GameObject mUiTips;

	public UITexture mTextureBg;
	public UISprite mSpTitle;

	public GameObject mbtnSweep;

	float[] mAwardTime = new float[2];
	bool[] mAwardTimeBool = new bool[2];
	float[] mAwardTimeEnd = new float[2];

	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow(font, info);
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
	}

	UITextureContext mTex = null;

	void OnEnable()
    {
		Messenger.AddListener("Key_UIScreeningUpdata", InitUI);
		mAwardTime [0] = Time.time;
		mAwardTime [1] = Time.time;
		mAwardTimeEnd [0] = 1f;
		mAwardTimeEnd [1] = 5f;
		mAwardTimeBool [0] = false;
		mAwardTimeBool [1] = false;

		// Releases any background texture still held before loading it again.
		if (mTex != null)
		{
			mTex.Release();
			mTex = null;
		}
		mTex = UIHelper.LoadTex("textures/screening/drboss_13", "drboss_13", mTextureBg );
       
		InitUI ();
    }

	void OnDisable()
	{
		Messenger.RemoveListener("Key_UIScreeningUpdata", InitUI);

		if (mTex != null)
		{
			mTex.Release();
			mTex = null;
		}
	}

	void FixedUpdate()
	{
			// Box 0 pulses and shows its tip only when it is not applied and progress is at or
			// past m_nYinXiangzi. For example, with a threshold of 5 and progress 6 and no claim,
			// the tween is enabled.
			if((Screening.instance.IsApplyYinXiangzi() || Screening.instance.GetScreeningId() < Screening.m_nYinXiangzi)){
				mAward[0].transform.GetComponent<TweenScale>().enabled = false;
				mAwardTips[0].gameObject.SetActive(false);
			}
			else if(Screening.instance.GetScreeningId() >= Screening.m_nYinXiangzi)
			{
				mAwardTips[0].gameObject.SetActive(true);
				mAward[0].transform.GetComponent<TweenScale>().enabled = true;
			}

			if((Screening.instance.IsApplyJinXiangzi() || Screening.instance.GetScreeningId() < Screening.m_nJinXiangzi)){
				mAwardTips[1].gameObject.SetActive(false);
				mAward[1].transform.GetComponent<TweenScale>().enabled = false;
			}
			else if(Screening.instance.GetScreeningId() >= Screening.m_nJinXiangzi)
			{
				mAwardTips[1].gameObject.SetActive(true);
				mAward[1].transform.GetComponent<TweenScale>().enabled = true;
			}
	}

	void InitUI()
	{
		int count = mList.transform.childCount;
		// Expects exactly ten stage entries; any other child count leaves the screen untouched.
		if(count != 10)
			return;

		mbtnSweep.SetActive(false);
		mTitle.text = ScreeningDataMgr.Get(Screening.instance.GetScreening(), 1).ScreeningName;
		mNum.text = Screening.instance.GetNumString();

		if(Screening.instance.IsApplyYinXiangzi())
		{
			mAward[0].GetComponent<UISprite>().spriteName = "shenqi_xuanyuanjian";

		}
		else
		{
			mAward[0].GetComponent<UISprite>().spriteName = "shenqi_xuanyuanjian";
		}

		if(Screening.instance.IsApplyJinXiangzi())
		{
			mAward[1].GetComponent<UISprite>().spriteName = "shenqi_xuanyuanjian";
		}
		else
		{
			mAward[1].GetComponent<UISprite>().spriteName = "shenqi_xuanyuanjian";
		}

		for(int i = 0; i < count; i++)
		{
			UIScreeningItem item = mList.transform.GetChild(i).GetComponent<UIScreeningItem>();
			if(item != null)
			{
				ScreeningData data = ScreeningDataMgr.Get(Screening.instance.GetScreening(), i + 1);
				if(data != null)
				{
					// The flag is true for stages beyond the next one. With progress 3, children 4
					// to 9 get true and children 0 to 3 get false.
					item.upDataItem(data, Screening.instance.GetScreeningId() + 1 <= i);
				}
			}
		}

		// Selects the stage at the current progress index, which is the next stage to challenge.
		SelctContactItem(Screening.instance.GetScreeningId());
		ActiveContactItemXian(Screening.instance.GetScreeningId());
	}

	public override void OnClickEvent (GameObject go)
	{
		string[] ss = go.name.Split ('_');

		switch (ss [0]) {
		case "closeBtn": 
			Close (); 
			break;
		case "item":
			// item_N selects stage N, and aitem_0 and aitem_1 are the two reward boxes.
			SelctContactItem(int.Parse(ss[1]));
			break;
		case "aitem":
			OpenUTips(int.Parse(ss[1]));
			break;
		case "btnInfo":
			Screening.instance.AccrssDaily(mid, false);
			Close();
			break;
		case "itemInfoTips":
			mUiTips.SetActive(false);
			break;
		case "btnSweep":
			Screening.instance.SweepGame(mid);
			break;
		}
	}

	void OpenUTips(int id)
	{
		// Before a box's threshold is reached, a click previews its contents using a 1-based box
		// id; after that, the click requests the box reward.
		if (id == 0)
		{
			if(Screening.instance.GetScreeningId() < Screening.m_nYinXiangzi)
			{
				mUiTips.GetComponent<UIScreeningTips>().Init(id + 1);
			}
			else
			{
				Screening.instance.GetBoxAward(id);
			}
		}
		else if (id == 1)
		{
			if(Screening.instance.GetScreeningId() < Screening.m_nJinXiangzi)
			{
				mUiTips.GetComponent<UIScreeningTips>().Init(id + 1);
			}
			else
			{
				Screening.instance.GetBoxAward(id);
			}
		}
	}

	int mid = 0;
	
	void SelctContactItem(int id)
	{
		// Sweep is offered only for stages already passed while challenge attempts remain.
		if(Screening.instance.IsHaveChallengeNum() && Screening.instance.GetScreeningId() > id)
		{
				mbtnSweep.SetActive(true);
		}
		else
		{
			mbtnSweep.SetActive(false);
		}

		// Stages beyond progress cannot be selected, and mid keeps its previous value.
		if(Screening.instance.GetScreeningId() < id)
			return;

		// Progress equal to m_nMaxNum means every stage is passed. It is clamped to the last
		// index, so with a maximum of 10 stage 9 is selected.
		if(id == Screening.m_nMaxNum)
			id --;

		mid = id;
		int count = mList.transform.childCount;
		if(count != Screening.m_nMaxNum)
			return;

		for(int i = 0; i < count; i++)
		{
			UIScreeningItem item = mList.transform.GetChild(i).GetComponent<UIScreeningItem>();
			if(item != null && i == id)
			{
				InitSelectItem(item, id);
			}
			else if(item != null)
			{
				item.SetSelectSp(false);
			}
		}
	}

	void ActiveContactItemXian(int id)
	{
		int count = mXianList.transform.childCount;
		// Nine connectors join ten stages. Connector i takes drboss_7 when i is below id and
		// drboss_8 otherwise.
		if(count != 9)
			return;
		
		string ss = "";
		for(int i = 0; i < count; i++)
		{
			GameObject xian = mXianList.transform.GetChild(i).gameObject;
			if(i < id)
			{
				ss = "drboss_7";
			}
			else
			{
				ss = "drboss_8";
			}

			for(int j = 0; j < xian.transform.childCount; j++)
			{
				xian.transform.GetChild(j).GetComponent<UISprite>().spriteName = ss;
			}
		}
	}
	
	void InitSelectItem(UIScreeningItem item, int id)
	{
		if (item == null) {
			return;
		}

		ScreeningData data = ScreeningDataMgr.Get(Screening.instance.GetScreening(), id + 1);
		if (data == null) {
			return;
		}
		
		// Shows the requirement in red when the player's battle point is below it, and in white
		// otherwise.
		BattlePoint.text = string.Format("{0}{1}[-]", Player.me.curBattlePoint < data.TJLevel ? "[ff0000]" : "[ffffff]",data.TJLevel);
		item.SetSelectSp(true);

		// szAward is split on ';'. Two-field entries are a currency type and an amount, and only
		// experience and gold are displayed. Every other entry is an item whose first four comma
		// fields are genre, detail type, particular and level.
		string[] ss = data.szAward.Split(';');
		System.Collections.Generic.List<string> aitem = new System.Collections.Generic.List<string>();
		for (int i = 0; i < ss.Length; i ++) {
			string[] items = ss[i].Split(',');
			if (items.Length == 2) {
				int type = System.Convert.ToInt32(items [0]);
				if (type == (int)eCurrencyType.EC_TYPE_Exp) {
					mExp.text = string.Format("+{0}", items[1]);
				} else if (type == (int)eCurrencyType.EC_TYPE_JINBI) {
					mMoney.text = string.Format("+{0}", items[1]);
				}
			} else {
				aitem.Add(ss [i]);
			}
		}
		mMoneySp.spriteName = UIHelper.GetMoneySpriteName ((int)eCurrencyType.EC_TYPE_JINBI);
		for (int i = 0; i < mScreeningAward.Length; i ++) {
			UIPropItem uip = null;
			// Each slot creates its prop item once and reuses child 0 on later selections.
			if (mScreeningAward[i].transform.childCount == 0) {
				uip = UIPropItemMgr.Instance.GetPropItem(this, mScreeningAward[i].transform, Vector3.zero , "", "NGUI", false);
			} else {
				uip = mScreeningAward[i].transform.GetChild(0).GetComponent<UIPropItem>();
			}

			// Slots beyond the number of item awards are hidden.
			if (i >= aitem.Count) {
				mScreeningAward[i].SetActive (false);
				continue;
			}

			mScreeningAward[i].SetActive (true);

			string[] awardFields = aitem[i].Split(',');
			
			Item award = ItemSetting.CreateItem(new ItemIndex() {nGenre = int.Parse(awardFields[0]), nDetailType = int.Parse(awardFields[1]), nParticular = int.Parse(awardFields[2]), nLevel = int.Parse(awardFields[3])});
			
			if (award != null)
			{
				award.count = 1;
				uip.Init(award, 0, (uint)UIPropItem.ITEM_SHOW_STATE.COUNT);
				uip.FastSetClickDefault();
			}
		}
	}
	
	void SetMoneySprite(eCurrencyType type)
	{
		mMoneySp.spriteName = UIHelper.GetMoneySpriteName ((int)type);
	}
}
