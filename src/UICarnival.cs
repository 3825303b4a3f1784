/*
 * Carnival event window with day tabs across the top, the selected day's tasks in a grid, a star
 * progress slider with step-reward markers, a 3D model on the left and a live countdown.
 * OpenWindow builds the tabs, step markers and model and reads the remaining time. RefreshUI
 * redraws tasks, tab red tips, the slider and step states; it runs on tab selection and on the
 * manager's progress-changed message. The countdown is decremented locally each frame, and
 * CloseWindow releases the model.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UICarnival : UIBase
{
    public UILabel timeLabel;
    public UICarnivalDayToggle[] topToggleList;
    public UICarnivalTaskItem templateTaskItem;
    public UIGrid grid;
    public UIScrollView scrollView;
    public RotateObj modelPos;
    public UITexture texture;
    public UICarnivalStepItem templateStepItem;
    public UISlider slider;
    public UILabel gotStarCount;
    public UILabel leftDescription;

    /// <summary>
    /// Only the tab being switched on changes the selection; selectDay_ is zero-based.
    /// </summary>
    public void OnToggleValueChange(UICarnivalDayToggle toggle)
    {
        if (toggle.ToggleValue())
        {
            selectDay_ = toggle.GetDay();
            RefreshUI();
        }
    }

    private void Awake()
    {
        RegMsg();
    }

    private void OnDestroy()
    {
        UnRegMsg();
    }

    private void RegMsg()
    { 
        Messenger.AddListener("Key_CarnivalTaskProgessChanged", RefreshUI);
    }

    private void UnRegMsg()
    {
        Messenger.RemoveListener("Key_CarnivalTaskProgessChanged", RefreshUI);
    }

    /// <summary>
    /// Assumes CarnivalManager and CarnivalSetting are already set up; the remaining time is read
    /// once here and counted down in Update.
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        InitDayToggle();

        InitGetRewardButton();

        InitStepRewards();

        InitLeftModel();

        InitGetRewardButton();
 
        leftTime_ = CarnivalManager.Instance.GetLeftTime();
    }

    /// <summary>
    /// Unlocks tabs for days already reached: on day 3, tabs 0 to 2 open and 3 to 6 stay locked.
    /// topToggleList needs at least MAX_DAY entries; tabs past that are unlocked but not activated
    /// here.
    /// </summary>
    private void InitDayToggle()
    {
        int theDay = CarnivalManager.Instance.GetCreateCharacterTime();
        int endDay = CarnivalManager.Instance.GetMaxDay();
        for (int i = 0; i < endDay; ++i)
        {
            topToggleList[i].gameObject.SetActive(true);
            if (i < theDay)
            {
                topToggleList[i].SetLocked(false);
            }
            else
            {
                topToggleList[i].SetLocked(true);
            }
            topToggleList[i].SetDay(i);
        }

        for (int i = endDay; i < topToggleList.Length; ++i)
        {
            topToggleList[i].SetLocked(false);
        }
        // Selects the first day by default.
        topToggleList[0].SetToggleValue(true);
    }

    private void InitGetRewardButton()
    {
    }
    /// <summary>
    /// Uses model config key 1; without it, the model and left description stay unset.
    /// </summary>
    private void InitLeftModel()
    {
        CarnivalModel model = CarnivalSetting.Instance.GetModelConfig(1);
        if (model == null)
        {
            return;
        }
        AvatarMesh mesh = new GameObject("AvatarMesh").AddComponent<AvatarMesh>();
        mesh.SetSkeletonPath(model.abName, model.resName, eAssetLoadQueue.Front);
        mesh.updateWhenOffscreen = true;
        // The animator may not exist until the mesh has loaded, so PlayAnim sets the trigger again
        // once the avatar is ready.
        if(mesh.GetAnimator() != null)
        {
            mesh.GetAnimator().SetTrigger("UIShow");
        }

        uiModelArgs_.avatarMesh = mesh;
        uiModelArgs_.texture = texture;
        uiModelArgs_.cameraPosition = model.cameraPos;
        uiModelArgs_.cameraRotation = model.cameraRotation;
        uiModelArgs_.fieldOfView = model.fieldOfView;
        uiModelArgs_.rotateObj = modelPos;
        UIHelper.ShowUIModel(uiModelArgs_);
        StartCoroutine(PlayAnim());
        leftDescription.text = model.description;
    }

    /// <summary>
    /// Polls once per frame until the avatar reports ready.
    /// </summary>
    private IEnumerator PlayAnim()
    { 
        AvatarMesh avatar = uiModelArgs_.avatarMesh;
        while(!avatar.IsReady())
        {
            yield return null;
        }
        if(avatar.GetAnimator() != null)
        {
            avatar.GetAnimator().SetTrigger("UIShow");
        }
    }

    /// <summary>
    /// Moves each tab 103 units right per day and raises odd days by 20 units: day 3 goes to (309,
    /// 20, 0).
    /// </summary>
    private void SetToggleLayout(UICarnivalDayToggle toggle, int day)
    {
        float xOffset = 103;
        float yOffset = 20;
        Vector3 yVector = new Vector3(0, yOffset, 0) * (day % 2);
        Vector3 xVector = new Vector3(xOffset, 0, 0) * day;
        toggle.transform.localPosition = yVector + xVector;
    }

    private void RefreshUI()
    {
        // Config days are 1-based while selectDay_ is 0-based; SortTaskID reorders the stored day
        // list in place.
        List<int> taskIds = CarnivalSetting.Instance.GetTaskIDByDay(selectDay_+1);
        CarnivalManager.Instance.SortTaskID(ref taskIds);
        UIHelper.GenerateItem<UICarnivalTaskItem>(taskItemList_, templateTaskItem, taskIds.Count);
        for (int i = 0; i < taskIds.Count; ++i)
        {
            CarnivalTask task = CarnivalSetting.Instance.GetTaskByID(taskIds[i]);
            CarnivalTaskProgess taskProgess = CarnivalManager.Instance.GetTaskProgessByID(taskIds[i]);
            taskItemList_[i].gameObject.SetActive(true);
            taskItemList_[i].SetData(task, taskProgess);
        }

        grid.Reposition();
        scrollView.ResetPosition();

        int maxDay = CarnivalManager.Instance.GetMaxDay();
        for(int i = 0; i < maxDay; ++i)
        {
            int redTipCount = CarnivalManager.Instance.GetRedTipCount(i);
            if(redTipCount > 0)
            {
                topToggleList[i].SetRedTip(true);
            }
            else
            {
                topToggleList[i].SetRedTip(false);
            }
        }

        int gotCount = CarnivalManager.Instance.GetGotCount();
        int allStarCount = CarnivalSetting.Instance.GetAllStarCount();
        // Fraction of all configured stars already claimed, e.g. 12 of 40 gives 0.3.
        slider.value = (gotCount * 1.0f) / allStarCount;
        gotStarCount.text = gotCount.ToString();

        int stepState = CarnivalManager.Instance.GetStepState();
        RefreshStepState(gotCount, stepState);

    }

    /// <summary>
    /// Step j counts as claimed when bit j+1 of stepState is set (a state of 6 marks steps 0 and 1)
    /// and as claimable once the claimed star total reaches its completeCount. stepRewards needs at
    /// least as many entries as stepList_.
    /// </summary>
    private void RefreshStepState(int gotStarCount, int stepState)
    {
        List<CarnivalStepReward> stepRewards = CarnivalSetting.Instance.GetStepRewards();
        for (int j = 0; j < stepList_.Count; ++j)
        {
            bool getted = (stepState & (1 << (j + 1))) > 0;
            bool canGet = gotStarCount >= stepRewards[j].completeCount;
            stepList_[j].SetState(getted, canGet);
        }
    }

    /// <summary>
    /// Places each step marker along the slider in proportion to its threshold: a width of 400, 40
    /// stars in all and a completeCount of 10 put it at positionX + 100.
    /// </summary>
    private void InitStepRewards()
    {
        int allStarCount = CarnivalSetting.Instance.GetAllStarCount();
        List<CarnivalStepReward> stepRewards = CarnivalSetting.Instance.GetStepRewards();
        float positionX = slider.transform.localPosition.x;
        int width = slider.foregroundWidget.width;
        UIHelper.GenerateItem<UICarnivalStepItem>(stepList_, templateStepItem, stepRewards.Count);
        for (int i = 0; i < stepRewards.Count; ++i )
        {
            stepList_[i].gameObject.SetActive(true);
            stepList_[i].InitUI(stepRewards[i], i + 1);
            stepList_[i].transform.localPosition = new Vector3(positionX + width * stepRewards[i].completeCount * 1.0f / allStarCount, stepList_[i].transform.localPosition.y, stepList_[i].transform.localPosition.z);
        }
    }

    /// <summary>
    /// Counts down by frame time, clamps at zero, then splits the whole seconds into days, hours,
    /// minutes and seconds by successive division and remainder.
    /// </summary>
    private void Update()
    {
        leftTime_ -= Time.deltaTime;
        if (leftTime_ <= 0)
        {
            leftTime_ = 0;
        }
        int time = (int)leftTime_;
        int day = time / 0x15180;
        time %= 0x15180;
        int hour = time / 0xe10;
        time %= 0xe10;
        int minute = time / 0x3c;
        time %= 0x3c;
        int second = time;
        timeLabel.text = string.Format("活動倒計時[7AEA0C]{0}[-]天[7AEA0C]{1:00}:{2:00}:{3:00}[-]", day, hour, minute, second);
    }

    /// <summary>
    /// Releases the model built in InitLeftModel and shows the main-screen carnival button again
    /// when the main UI exists.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        UIHelper.ReleaseUIModel(uiModelArgs_);

        if(UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.ShowCarnivaBtn();
        }

    }
    private int selectDay_;
    private double leftTime_;
    private List<UICarnivalTaskItem> taskItemList_ = new List<UICarnivalTaskItem>();
    private List<UICarnivalStepItem> stepList_ = new List<UICarnivalStepItem>();
    private UIModelArgs uiModelArgs_ = new UIModelArgs();
}
