/*
 * Drinks a chosen potion from the main bag when the player's life percentage falls to a saved
 * threshold, and keeps the potion id, on/off flag and threshold per character name and job in
 * PlayerPrefs. The static fields hold the settings: InitAutoMedicine loads them, the setters
 * change them, SaveAutoMedicine writes them back, and FixedUpdate reads them on each call to
 * decide whether to send a use-item request.
 */
using UnityEngine;

public class AutoMedicine
{	
	public static void Init()
	{
		InitAutoMedicine();
	}

	public static void FixedUpdate()
	{
		if(!mbAutoMedicine)
			return;

		if(Player.me.GetNpc().IsDead() || Player.me.GetNpc().currentLife <= 0)
			return;

		double CurLife = Player.me.GetNpc().currentLife;
		double MaxLife = Player.me.GetNpc().currentLifeMax;
		// Example: 600 of 1000 life gives 60, which is at or below the default 75, so a potion is
		// tried; full life gives 100 and returns below.
		double Percent = CurLife/MaxLife *100;

		if(Percent >mnMedicineNum || Percent>=100)
			return;

		ItemIndex Medicineindex ;
		Medicineindex = new ItemIndex();

		AutoMedicineData AuMeData = AutoMedicineDataMgr.Get(mMedicineId);
		if(AuMeData == null)
			return ;
		Medicineindex.nGenre = AuMeData.nGenre;
		Medicineindex.nDetailType = AuMeData.nDetailType;
		Medicineindex.nParticular = AuMeData.nParticular;
		Medicineindex.nLevel = AuMeData.nLevel;

		Item mItem = ItemManager.instance.GetItemByIndex(Medicineindex, ITEM_ROOM.MAINBAG);
		if(mItem == null)
			return;

		ItemSetting.BASICPROP_OTHER  baseProp = mItem.info as ItemSetting.BASICPROP_OTHER;
		// Items whose info is not BASICPROP_OTHER skip only the level check; a running Time_CD
		// cooldown blocks use either way.
		if((baseProp != null && Player.me.GetNpc().level < baseProp.nReqLevel) || ((mItem.timeOutType == (int)item_timeout_type.Time_CD && mItem.CurCDTime > 0.0f)))
			return;

		ItemPos mItempos = PlayerItem.GetItemPos(mItem.id);
		if (PlayerItem.GetRoom(mItempos.room).GetCell(mItempos.x, mItempos.y) == 0u)
            return;

		ProtocolFuns.UseItem(mItempos, Player.me.GetNpc().id, 1);
	}

	public static void SaveAutoMedicine()
	{
		string key = "AutoAutoMedicineData" + Player.me.GetNpc().name + ItemManager.GetJobString(Player.me.GetNpc().job);
		// Stored as id$flag$threshold, for example 12$1$75, in the order InitAutoMedicine splits
		// on '$'.
		PlayerPrefs.SetString(key, string.Format("{0}${1}${2}", mMedicineId, mbAutoMedicine?"1":"0" , mnMedicineNum));
		PlayerPrefs.Save();
	}

	public static short GetAutoMedicineNum()
	{
		if(mMedicineId <=0 )
			InitAutoMedicine();

		// 32767, which is short.MaxValue, is returned while the feature is off.
		if(!GetAutoMedicine())
			return 32767;

		ItemIndex Medicineindex ;
		Medicineindex = new ItemIndex();
	
		AutoMedicineData AuMeData = AutoMedicineDataMgr.Get(mMedicineId);
		if(AuMeData == null)
			return 0;
		Medicineindex.nGenre = AuMeData.nGenre;
		Medicineindex.nDetailType = AuMeData.nDetailType;
		Medicineindex.nParticular = AuMeData.nParticular;
		Medicineindex.nLevel = AuMeData.nLevel;
	
		int  Num = ItemManager.instance.GetItemNumInBag(Medicineindex);
		return (short)Num;
	}

	public static bool GetAutoMedicine()
	{
		return mbAutoMedicine;
	}
	
	public static void SetAutoMedicine()
	{
		// Only toggles the flag in memory; SaveAutoMedicine is what persists it.
		mbAutoMedicine = mbAutoMedicine?false:true;
	}

	public static int GetMedicineId()
	{
		return mMedicineId;
	}
	
	public static void SetMedicineId(int MedicineId)
	{
		mMedicineId = MedicineId;
	}

	public static int GetMedicineNum()
	{
		return mnMedicineNum;
	}
		
	public static void SetMedicineNum(int MedicineNum)
	{
		mnMedicineNum = MedicineNum;
	}
	
	private static void InitAutoMedicine()
	{
		string key = "AutoAutoMedicineData" + Player.me.GetNpc().name + ItemManager.GetJobString(Player.me.GetNpc().job);
		string saved = "";
		// A character with nothing saved starts enabled, with potion id 0 and a 75 percent
		// threshold.
		if (!PlayerPrefs.HasKey(key))
		{
			mbAutoMedicine = true;
			mMedicineId = 0;
			mnMedicineNum = 75;
			return;
		}
		string[] fields = new string[]{""};
		saved = PlayerPrefs.GetString(key, string.Empty);
		fields = saved.Split(new char[]{'$'});
		// Any flag text other than "1" means off.
		if(fields[1]=="1")
		{
		    mbAutoMedicine = true;
		}
		else
		{
			mbAutoMedicine = false;
		}
		mMedicineId = int.Parse(fields[0]);
		mnMedicineNum = int.Parse(fields[2]);
	
		return;
	}
	static bool mbAutoMedicine=false;
	static int  mMedicineId=0;
	static int  mnMedicineNum = 75;
}
