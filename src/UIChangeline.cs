/*
 * Shows the current server line and lets the player switch lines. Opening the list disables the
 * button and asks the server for lines through MapCmd ApplyViewBranch, and the Key_BranchData
 * message then fills the grid from ChangeInfo.DataChangeTab. Picking an entry named showItem_N
 * closes the list and requests line N, unless the player is fighting or AI processing is off.
 * Closing destroys the entries and re-enables the button two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIChangeline : MonoBehaviour {
	public GameObject mChgelBtn;
	public UISprite mSpot;
	public GameObject mChgelList;
	public UILabel mChangeNumber;
	public UISprite mChangeSprite;
	public UIGrid mGrid;
	public GameObject mChangeItem;
	private BoxCollider boxBtn;
	public UISprite mBg;

	protected static UIChangeline _instance;
	public static UIChangeline Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
		Messenger.AddListener("Key_OnSceneLoaded",OnSceneLoaded);
		Messenger.AddListener("Key_BranchData",OnViewBranch);
		// Collider of the line button, disabled while the list is open so that requests are not
		// repeated.
		boxBtn =mChgelBtn.transform.GetComponent<BoxCollider>();
	}
	void OnDestroy()
	{
		Messenger.RemoveListener("Key_OnSceneLoaded",OnSceneLoaded);
		Messenger.RemoveListener("Key_BranchData",OnViewBranch);
	}

	void OnEnable()
	{
		ShowChange();
	}

	void OnSceneLoaded()
	{
		ShowChange();
	}

	void enabledboxBtn()
	{
		boxBtn.enabled = true;
	}

	//设置线路
	void ShowChange()
	{
		if(!mChgelBtn.activeSelf){
			mChgelBtn.SetActive(true);
		}
		int sID = LevelManager.currentServerId;
		mChangeNumber.text = string.Format(StringsMgr.GetString("C_UI_UIChange"),sID);
		mSpot.spriteName = ShowStatu(LevelManager.currentServerStatus.ToString());
		// Redrawing the label also closes any open list.
		CloseChangeline();
	}

	//设置按钮点击事件
	public void OnClickEvent(GameObject obj)
	{
		string[] tempStr = obj.name.Split('_');
		switch (tempStr[0])
		{
			case "changelineBtn":
				if(!mChgelList.activeSelf){
					mChgelList.SetActive(true);
					boxBtn.enabled = false;
					ApplyViewBranch();
				}
				break;
			case "changelineClose":
				CloseChangeline();
				break;
			case "showItem":
				CloseChangeline();
				// The number after '_' is the line number that OnViewBranch wrote into the item
				// name.
				ApplyNewBranch(int.Parse(tempStr[1]));
				break;
		}
	}

	void ApplyViewBranch(){
		Networking.RemoteProcedureCall.CallServerScript("MapCmd", new object[] { "ApplyViewBranch" });
	}

	/// 设置新线路
	void ApplyNewBranch(int branchId){
		Npc me = Player.me.GetNpc ();
		if (me == null) {
			return;
		}
		// Switching is refused in any non-zero fight state or while isProcessAI is false.
		if (me.fightState != 0 || !me.isProcessAI) {
			UIManager.Instance.PushScreenTip(StringsMgr.GetString("FORBITCHENGELINE"));
			return;
		}
		Networking.RemoteProcedureCall.CallServerScript("MapCmd", new object[]{ "ApplyNewBranch" ,branchId});
	}

	///循环显示线路
	void OnViewBranch(){
		// Replies that arrive after the list has closed are dropped.
		if (!mChgelList.activeSelf) {
			return;
		}
		foreach (KeyValuePair<int,DataChange> d in ChangeInfo.DataChangeTab) {
			GameObject go =NGUITools.AddChild (mGrid.gameObject,mChangeItem);
			go.GetComponent<ChangeItem>().mChangeLab.text = string.Format (StringsMgr.GetString("C_UI_UIChange"),d.Value.ChangeNum);
			go.name ="showItem_"+d.Value.ChangeNum;
			// A status of 0 or less keeps the template's sprite.
			if(d.Value.ChangeStatu>0)
				go.GetComponent<ChangeItem>().mChangeSpr.spriteName = ShowStatu(d.Value.ChangeStatu.ToString());
			go.transform.position = new Vector3 (0,0,-5);
			go.SetActive (true);
		}
		// The height is cell height times the child count plus 20, e.g. 3 rows of 40 give 140.
		mBg.height =(int)mGrid.cellHeight*mGrid.transform.childCount+20;
		mGrid.repositionNow = true;
	}
	// 删除线路列表
	void DeleteChangeList(){
		if (mGrid.transform.childCount > 0) {
			for (int i =0; i<mGrid.transform.childCount; i++) {
				Destroy (mGrid.transform.GetChild (i).gameObject);
			}
		}
	}

	private string ShowStatu(string StatuNum)
	{
		// Statuses 1 and 2 share one sprite, while 3 and any other value share the other.
		string str = "sg_q1";
		switch(StatuNum)
		{ 
		case "1":
			str = "sg_q1";
			break;
		case "2":
			str = "sg_q1";
			break;
		case "3":
			str = "sg_q4";
			break;
		default :
			str = "sg_q4";
				break;
		}
		return str;
	}
		
	public void CloseChangeline()
	{
		if(mChgelList.activeSelf){
			mChgelList.SetActive(false);
		}
		DeleteChangeList();
		// The button stays disabled for two seconds after every close, including those from
		// ShowChange on enable or scene load.
		Invoke("enabledboxBtn",2.0f);
	}
}
