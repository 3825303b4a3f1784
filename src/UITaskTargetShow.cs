/*
 * Fills the task target panel for one entry of a section: icons, descriptions, progress, the
 * faction's item rewards and the claim button state. Show stores the section id, entry and index
 * that the claim button uses later. It then passes the index plus one to TaskTargetModelProxy as
 * the step number for a model or picture. A click on the claim button claims the reward if
 * allowed, closes UITaskTarget and broadcasts the entry's system name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITaskTargetShow : MonoBehaviour
{
	public UISprite sysiconsp;
	public UILabel sysdesclbl;
	public UISprite chapterconsp;
	public UILabel chapterdesclbl;
	public UILabel chapterprocesstxt;
	public UILabel chapterprocesslbl;
	public UILabel chapterrewardtxt;
	public UISprite ExpBar;
	public GameObject btntaskTargetGet;
	public UILabel taskTargettxt;
	public RotateObj rotateBtn;

	public GameObject[] itemlist;

	private int mCurSectionID = 0;
	TaskSectionSetting.TaskDesc mCurTaskDesc;
	int mcurrentidx;

	public LoadShowModel mModelCompent;
	public GameObject[] glist;
	void Awake()
	{
		chapterprocesstxt.text = StringsMgr.TaskTargetShow_txt1;
		chapterrewardtxt.text = StringsMgr.TaskTargetShow_txt2;
		taskTargettxt.text = StringsMgr.TaskTargetShow_txt3;
		mModelCompent = rotateBtn.transform.GetComponent<LoadShowModel>();
	}
	void Start()
	{
	}

	public void Show(int CurSectionID, TaskSectionSetting.TaskDesc desc, int currentidx)
	{
		gameObject.SetActive(true);

		mCurSectionID = CurSectionID;
		mCurTaskDesc = desc;
		mcurrentidx = currentidx;

		DynamicAtlasMgr.Instance.SetUISprite(sysiconsp, "Icon/chapter/" + mCurTaskDesc.sysicon);
		sysdesclbl.text = mCurTaskDesc.AwardDesc;

		DynamicAtlasMgr.Instance.SetUISprite(chapterconsp, "Icon/chapter/" + mCurTaskDesc.NameIcon);
		chapterdesclbl.text = mCurTaskDesc.Desc;

		ExpBar.fillAmount = 0f;
		// A percent of 45 shows "45%" and fills the bar to 0.45.
		int percent = TaskSection.GetCurSectionProgress(desc, currentidx, mCurSectionID);
		chapterprocesslbl.text = percent + "%";
		ExpBar.fillAmount = percent / 100f;

		int faction = Player.me.GetFactionId();

		List<TaskSectionSetting.ItemReward> itemlist = null;
		// If the player's faction has no entry, every reward slot is hidden. Otherwise slots fill
		// in order and the rest are hidden, so two rewards in four slots show slots 0 and 1.
		if (desc.faction2items.ContainsKey(faction))
		{
			itemlist = desc.faction2items[faction];
		}

		int i = 0;
		for (i = 0; i < this.itemlist.Length; i++)
		{
			if (itemlist == null)
			{
				this.itemlist[i].SetActive(false);
			}
			else if (i < itemlist.Count)
			{
				this.itemlist[i].SetActive(true);
				TaskSectionSetting.ItemReward item = itemlist[i];

				UIPropItem uiitems = this.itemlist[i].GetComponent<UIPropItem>();
				uiitems.Init(item.index, 2, item.num, null);
				uiitems.FastSetClickDefault();
			}
			else
			{
				this.itemlist[i].SetActive(false);
			}
		}

		if (mCurTaskDesc.btntype == 1)
		{
			taskTargettxt.text = StringsMgr.TaskTargetShow_txt3;
		}
		else if (mCurTaskDesc.btntype == 2)
		{
			taskTargettxt.text = StringsMgr.TaskTargetShow_txt4;
		}
		else
		{
			Debug.LogError("btntype error");
		}

		UIButton btn = btntaskTargetGet.GetComponent<UIButton>();
		// Disabling the collider stops clicks, and the black tint marks the button as unavailable.
		if (TaskSection.CanRcvAward(mCurSectionID, mcurrentidx))
		{
			btn.GetComponent<BoxCollider>().enabled = true;
			btn.GetComponent<UISprite>().color = Color.white;
		}
		else
		{
			btn.GetComponent<BoxCollider>().enabled = false;
			btn.GetComponent<UISprite>().color = Color.black;
		}

		// Entry index 0 maps to step 1, and index 3 maps to step 4 (TaskCompleteStep_Fourth).
		TaskTargetModelProxy.SetInit(mModelCompent, mcurrentidx + 1, rotateBtn, glist);
	}

	public void OnClickEvent(GameObject obj)
	{
		if (obj.name == "btntaskTargetGet")
		{
			ProcessBtnGet();
			// Turns off the button's own click sound only when this button is the current one; the
			// join sound below is played either way.
			if(UIButton.current && UIButton.current.gameObject == obj)
			UIButton.current.canPlayAudio = false;
			ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio((int)AudioConst.AudioSystem.UI_SYSTEM_JIA_RU);
		}
	}

	private void ProcessBtnGet()
	{
		TaskSectionSetting.Section section = TaskSectionSetting.Get(mCurSectionID);
		if (section == null){
			UIManager.Instance.CloseUI("UITaskTarget");
			return;
		}
		// The award is requested only when CanRcvAward allows it, and the window closes in both
		// cases.
		if (TaskSection.CanRcvAward(mCurSectionID, mcurrentidx))
		{
			TaskSection.RcvAward(mCurSectionID, mcurrentidx);
		}

		UIManager.Instance.CloseUI("UITaskTarget");

		// section.minfo is indexed with the entry index that Show stored.
		TaskSectionSetting.TaskDesc desc = section.minfo[mcurrentidx];

		string systemName = OpenSystemManager.Instance.GetUIName(desc.openSysId);
		if (desc != null && !string.IsNullOrEmpty(systemName))
		{
			Messenger<string>.Broadcast("Key_CheckBySysNameOpen", systemName);
		}
	}

	void OnDisable()
	{

	}
}
