/*
 * Shows the goals of one task section and chooses which goal the detail view focuses on.
 * OpenWindow takes the section either from the passed UITaskTargetData or from TaskSection's focus
 * section. UpdateView then fills one label and one texture per goal and sets currentidx, which the
 * tips labels and mUITaskTargetShow.Show both use. A "Key_TaskValueChange" message for one task
 * group runs UpdateView again, and clicks are routed by the text of the object name before its
 * first underscore. The listener added in Awake is removed in OnDestroy, which also releases the
 * shown model and picture.
 */
using UnityEngine;
public class UITaskTargetData : UIData
{
    /// <summary>
    /// The section to open and the goal index to focus. OpenWindow applies currentidx after
    /// UpdateView has run, so it overrides the goal UpdateView would pick.
    /// </summary>
    public int mCurSectionID;
    public int currentidx;
    public UITaskTargetData(int mCurID, int curid)
    {
        mCurSectionID = mCurID;
        currentidx = curid;
    }
};


/// <summary>
/// Chapter goals panel: lists the goals of one section and picks which goal to focus on and show
/// rewards for.
/// </summary>
public class UITaskTarget : UIBase
{

    public UISprite[] mRoke;
    public UITexture[] mTexture;
    public UILabel[] mSectionInfo;

    public UIGrid mItemGrid;
    public GameObject mShowTips;
    public UILabel mTips1;
    public UILabel mTips2;
    public GameObject goRcvTemplate;
    /// <summary>
    /// The section whose goals are listed. When TaskSectionSetting.Get gives null for it,
    /// UpdateView returns early and leaves the labels and currentidx untouched.
    /// </summary>
    int mCurSectionID = 0;
    /// <summary>
    /// Fixed size of 5; a section is expected to have at most that many goals.
    /// </summary>
    UIPropItem[] mUIPropItems = new UIPropItem[5];
    GameObject[] goRcvMarkList = new GameObject[5];

    /// <summary>
    /// An index into the section's goal list, where -1 means no goal is chosen. UpdateView resets
    /// it to -1 before choosing, so an earlier choice never carries over.
    /// </summary>
    int currentidx = -1;

    public GameObject mAllTaskObj;

    public UITaskTargetShow mUITaskTargetShow;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        // Hides any prop items left from an earlier opening; empty slots are skipped.
        for (int i = 0; i < mUIPropItems.Length; ++i)
        {
            if (mUIPropItems[i] != null)
            {
                mUIPropItems[i].gameObject.SetActive(false);
            }
        }

        mAllTaskObj.SetActive(false);
        mItemGrid.gameObject.SetActive(false);

        // Without window data, Init takes the section from TaskSection.GetFocusSectionId, and the
        // goal shown is the one UpdateView picks.
        if (info.mUIData == null)
        {
            Init();
            TaskSectionSetting.Section section = TaskSectionSetting.Get(mCurSectionID);
            mUITaskTargetShow.Show(mCurSectionID, section.minfo[currentidx], currentidx);
        }
        else
        {
            UITaskTargetData data = info.mUIData as UITaskTargetData;
            mCurSectionID = data.mCurSectionID;
            // UpdateView must run before currentidx is set, because it overwrites currentidx. In
            // this order the passed goal reaches mUITaskTargetShow, while mTips1 and mTips2 still
            // describe the goal UpdateView chose.
            UpdateView();
            currentidx = data.currentidx;
            TaskSectionSetting.Section section = TaskSectionSetting.Get(mCurSectionID);
            mUITaskTargetShow.Show(mCurSectionID, section.minfo[currentidx], currentidx);
            // Clearing the data makes a later OpenWindow with the same info take the Init branch.
            info.mUIData = null;
        }
    }

    void Awake()
    {
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskVlueChange);
    }

    void OnDestroy()
    {
        TaskTargetModelProxy.ReleasePic();
        mUITaskTargetShow.mModelCompent.ResAll();
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskVlueChange);

        for (int i = 0; i < goRcvMarkList.Length; ++i)
        {
            if (goRcvMarkList[i])
                GameObject.Destroy(goRcvMarkList[i]);
        }
    }

    void OnTaskVlueChange(int taskGroup, int taskValue)
    {
        // Only changes to task group 4416 refresh this panel.
        if (taskGroup == 4416)
        {
            UpdateView();
        }
    }

    public void UpdateView()
    {
        TaskSectionSetting.Section section = TaskSectionSetting.Get(mCurSectionID);
        if (section == null)
            return;

        //主线名称，条件，opactiy
        for (int i = 0; i < mSectionInfo.Length; ++i)
            mSectionInfo[i].text = "";
        currentidx = -1;

        //根据 当前进度 获取 taskld,index
        for (int i = 0; i < section.minfo.Count; ++i)
        {
            TaskSectionSetting.TaskDesc des = section.minfo[i];
            // Only a name containing a space gets the done or not-done label and can take the
            // focus, and only its second word is shown: "a b c" shows b. A name without a space is
            // shown whole.
            string[] strs = des.name.Split(' ');

            if (strs.Length > 1)
            {
                if (TaskSection.IsPass(mCurSectionID, i))
                    mSectionInfo[i].text = string.Format("[46C347]已完成:{0}[-]", strs[1]);
                else
                    mSectionInfo[i].text = string.Format("完成主線:{0}", strs[1]);

                // Focus goes to the first goal with a reward to claim; a claimable goal always
                // wins over a later unfinished one.
                if (TaskSection.CanRcvAward(mCurSectionID, i) && currentidx == -1)
                {
                    currentidx = i;
                }

                // An unpassed goal earlier in the list still wins over a later claimable one. With
                // goal 0 unpassed and goal 1 claimable, the focus is goal 0.
                if ((!TaskSection.IsPass(mCurSectionID, i)) && currentidx == -1)
                {
                    currentidx = i;
                }
            }
            else
            {
                mSectionInfo[i].text = des.name;
            }

            // Color.white leaves a passed goal's texture as drawn; Color.black tints an unpassed
            // one fully dark.
            mTexture[i].color = TaskSection.IsPass(mCurSectionID, i) ? Color.white : Color.black;

            int myFaction = Player.me.GetFactionId();
        }

        // With every goal passed and claimed, focus stays on the last goal.
        if (-1 == currentidx)
        {
            currentidx = section.minfo.Count - 1;
        }

        TaskSectionSetting.TaskDesc currentDesc = section.minfo[currentidx];
        mTips2.text = currentDesc.AwardDesc;
        mTips1.text = currentDesc.Desc;
    }

    void Init()
    {
        goRcvTemplate.SetActive(false);
        mCurSectionID = TaskSection.GetFocusSectionId();
        UpdateView();
    }

    public override void OnClickEvent(GameObject obj)
    {
        // The text before the first underscore picks the action; a name without an underscore is
        // matched whole.
        string[] args = obj.name.Split('_');

        if (args[0].Equals("btnClose"))
        {
            Close();
        }

        else if (args[0].Equals("btnShow"))
        {
            mShowTips.SetActive(true);
        }

        else if (args[0].Equals("closeShow"))
        {
            mShowTips.SetActive(false);
        }

        else if (args[0].Equals("item"))
        {
            // Item buttons are named "item_<index>", with the index starting at 0.
            int id = int.Parse(args[1]);
            TaskSectionSetting.Section section = TaskSectionSetting.Get(mCurSectionID);

            // The panel is not redrawn here; UpdateView runs again only on the task value message
            // or a new opening.
            if (TaskSection.CanRcvAward(mCurSectionID, id))
            {
                TaskSection.RcvAward(mCurSectionID, id);
            }
        }
        else if (args[0].Equals("btnreturn"))
        {
            // Goes back from the detail view to the goal list and releases the model and picture,
            // the same release OnDestroy does.
            mAllTaskObj.SetActive(true);
            mUITaskTargetShow.gameObject.SetActive(false);
            mUITaskTargetShow.mModelCompent.ReleaseModel();
            TaskTargetModelProxy.ReleasePic();
        }
        else if (args[0].Equals("roke"))
        {
            // Roke buttons are named "roke_<n>" with n starting at 1, so 1 is subtracted to get
            // the goal index.
            int index = int.Parse(args[1]) - 1;
            // Hides the goal list before showing the chosen goal; btnreturn shows it again.
            mAllTaskObj.SetActive(false);
            TaskSectionSetting.Section section = TaskSectionSetting.Get(mCurSectionID);
            mUITaskTargetShow.Show(mCurSectionID, section.minfo[index], index);
        }
    }
}
