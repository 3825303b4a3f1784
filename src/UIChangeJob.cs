/*
 * Runs the job-change window. On open it reads the current and next job data from ChangeJobMgr and
 * shows the active job-change task with its stage bar and one-key cost. It also fills a skill and
 * attribute comparison and loads the next job's model. While open it listens for task value
 * changes: the job-change task id switches to a success panel, and a stage task id refreshes the
 * task section. Clicks are dispatched on the part of the clicked object's name before the first
 * underscore.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIChangeJob : UIBase
{
    public UIGrid ChangeJobStageGrid;
    public UIMainGeneralItem ChangeJobStageBtn;
    public UILabel TaskTitleLabel;
    public UILabel TaskContentLabel;
    public UIButton OneKeyBtn;
    public UILabel OneKeyMoneyLabel;
    public GameObject ContentObj;
    public GameObject FinishObj;
    public UIAddModelWithEffect ChangeJobModelLoader;
    public UITexture ChangeJobModelTex;
    public UILabel CurJobNameLabel;
    public UILabel NextJobNameLabel;
    public UIMainGeneralItem CurJobSkillItem;
    public UIMainGeneralItem NextJobSkillItem;
    public UIGrid AttGrid;
    public UIWingSystemProperty AttItem;
    public UILabel GoToTaskLabel;

    [Header("succ")]
    public GameObject[] ChangeJobSuccHideObj;
    public GameObject ChangeJobSuccObj;
    public UILabel SuccCurJonNameLabel;
    public UIMainGeneralItem SuccCurJobSkillItem;
    public UIGrid SuccAttGrid;
    public UIWingSystemProperty SuccAttItem;
    public UITexture ChangeJobSuccModelTex;

    /// <summary>
    /// RefreshTask, RefreshDetailInfo and the callbacks dereference this without a null check, and
    /// only OnTaskValueChange returns early when it is null.
    /// </summary>
    private ChangeJobMgr.ChangeJobData mNextChangeJobData;
    /// <summary>
    /// May be null, and then the current job name falls back to the player's faction job string and
    /// the current values stay empty.
    /// </summary>
    private ChangeJobMgr.ChangeJobData mCurChangeJobData;
    private Task mCurTask;
    /// <summary>
    /// Stage index from ChangeJobMgr, used to index the one-key cost arrays and to mark the stage
    /// buttons.
    /// </summary>
    private int mCurTaskStage;


    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        // Both data objects are read before RefreshTask and RefreshDetailInfo, because both of
        // those use them.
        mCurChangeJobData = Singleton<ChangeJobMgr>.Instance.CurChangeJobData;
        mNextChangeJobData = Singleton<ChangeJobMgr>.Instance.NextChangeJobData;
        RefreshTask();
        RefreshDetailInfo();
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Releases the model and effect that LoadChangJobModel loaded on open.
        ChangeJobModelLoader.ReleaseModelAndEffect();
        // Removal here pairs with the AddListener in OpenWindow, so a closed window stops reacting
        // to task value messages.
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }

    public override void OnClickEvent(GameObject obj)
    {
        // A name like "stage_2" splits into "stage" and "2", and only the first part picks the
        // case, so names without an underscore match whole.
        string[] name = obj.name.Split('_');
        switch (name[0])
        {
            case "goToTask":
                //任务系统跳转是跳转到第一个还没完成的任务上
                if (Singleton<ChangeJobMgr>.Instance.IsAllStageFinish)
                {
                    if (mCanClick == false)
                        return;

                    mCanClick = false;
                    Networking.RemoteProcedureCall.CallServerScript("ChangeJobCmd", new object[]{ "ApplyChange" });
                    return;
                }
                // Otherwise the window closes and the main task list is scanned for the visible
                // row that holds mCurTask. Clicking that row's box starts the row's own task jump.
                Close();
                if (UIMainTaskContainer.Instance)
                {
                    Transform tr = UIMainTaskContainer.Instance.itemTable.transform;
                    for (int i = 0; i < tr.childCount; i++)
                    {
                        Transform task = tr.GetChild(i);
                        if (task.gameObject.activeSelf)
                        {
                            UITaskItem item = task.GetComponent<UITaskItem>();
                            if (item.curTask == mCurTask)
                            {
                                item.OnClickEvent(item.mTaskBoxSpr.gameObject);
                                break;
                            }
                        }
                    }
                }
                break;
            case "oneKeyBtn":
                // The balance check is local. If the player holds 300 of the stage currency
                // against a cost of 500, the not-enough tip shows and no request is sent.
                int costEcNum = Player.me.GetMyECNum(mNextChangeJobData.OneKeyCostCurrencies[mCurTaskStage]);
                if (costEcNum < mNextChangeJobData.OneKeyCosts[mCurTaskStage])
                {
                    UIManager.Instance.ShowEcNumNotEnough(mNextChangeJobData.OneKeyCostCurrencies[mCurTaskStage], "");
                    return;
                }
                Networking.RemoteProcedureCall.CallServerScript("ChangeJobCmd", new object[] { "ApplyOneKeyComplete" });
                break;
            case "curSkill":
                // Both skill tips read the next job's data, which holds both CurSkillId and
                // NextSkillId.
                UIManager.Instance.ShowSkillTips(mNextChangeJobData.CurSkillId);
                break;
            case "nextSkill":
                UIManager.Instance.ShowSkillTips(mNextChangeJobData.NextSkillId);
                break;
            default:
                break;
        }
    }

    bool mCanClick = true;
    private void OnTaskValueChange(int groupId, int taskId)
    {
        if (mNextChangeJobData == null) return;
        if (mNextChangeJobData.TaskGroupId != groupId) return;

        // The job-change task id shows the success panel, and any stage task id only refreshes the
        // task section. Other ids in the same group are ignored.
        if(taskId == Singleton<ChangeJobMgr>.Instance.ChangeJobTaskId)
        {
            DisplayChangeJobSuccObj();
        }
        else
        {
            for (int i = 0; i < mNextChangeJobData.TaskIds.Length; i++)
            {
                if (mNextChangeJobData.TaskIds[i] == taskId)
                {
                    RefreshTask();
                    break;
                }
            }
        }
    }

    private void RefreshTask()
    {
        // Reset first, so that with no job-type task the finished view shows and the title and
        // content labels are cleared.
        mCurTask = null;

        var d = TaskManager.Instance.GetPlayerTasks();
        // Takes the first player task of type emJob that the loop finds.
        foreach (var v in d)
        {
            if (TaskManager.Instance.GetTaskType(v.Key) == TaskManager.TASK_TYPE.emJob)
            {
                mCurTask = v.Value;
                break;
            }
        }
        mCurTaskStage = Singleton<ChangeJobMgr>.Instance.GetChangeJobStage(mNextChangeJobData);

        string desc = "";
        if (mCurTask != null)
        {
            List<TaskTarget> targets = mCurTask.curTargets;
            // With a positive step and targets, the text joins each target's static description
            // with newlines and skips a target when its dynamic or static text is empty. With step
            // -1 and a reply NPC, it uses the reply text or a template filled with that NPC's
            // name.
            if (mCurTask.curStep > 0 && targets.Count > 0)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    var t = targets[i];
                    if (!string.IsNullOrEmpty(t.GetDesc()) && !string.IsNullOrEmpty(t.GetStaticDesc()))
                    {
                        desc += t.GetStaticDesc();
                        if (i != targets.Count - 1)
                        {
                            desc += "\n";
                        }
                    }
                }
            }
            else if (mCurTask.curStep == -1 && mCurTask.referData.replyNpcId > 0)
            {
                if (!string.IsNullOrEmpty(mCurTask.referData.replyDesc))
                {
                    desc = mCurTask.referData.replyDesc;
                }
                else
                {
                    NpcTemplate npcTemp = NpcSet.instance.GetNpcTemplate(mCurTask.referData.replyNpcId, SERIES_TYPE.series_none);
                    if (npcTemp != null)
                    {
                        desc = string.Format(StringsMgr.GetString("C_STR_TASK_GETREWARDDESC"), npcTemp.szName);
                    }
                }
            }
            // The task's main description always comes first, followed by a newline and the step
            // text, which may be empty.
            desc = string.Format("{0}\n{1}", mCurTask.referData.taskDesc.mainDesc, desc);

        }

        FinishObj.SetActive(mCurTask == null);
        ContentObj.SetActive(mCurTask != null);
        TaskContentLabel.text = desc;
        TaskTitleLabel.text = mCurTask != null ? mCurTask.referData.name : "";

        // Builds one stage button per stage task id, each set up by OnInitStageBtnCallBack, which
        // needs mCurTaskStage already computed above.
        UIHelper.InitItem<UIMainGeneralItem>(ChangeJobStageGrid.transform, ChangeJobStageBtn, mNextChangeJobData.TaskIds.Length, OnInitStageBtnCallBack);
        ChangeJobStageGrid.Reposition();

        // mCurTaskStage indexes OneKeyCosts and OneKeyCostCurrencies directly, so both arrays need
        // an entry for every stage it can return. A cost of zero hides the one-key button and
        // clears its label.
        int costMoney = mNextChangeJobData.OneKeyCosts[mCurTaskStage];
        OneKeyBtn.gameObject.SetActive(costMoney > 0 ? true : false);
        OneKeyMoneyLabel.text = costMoney > 0 ? string.Format("{0}{1}", UIHelper.ParseCurrency2LabelName((int)mNextChangeJobData.OneKeyCostCurrencies[mCurTaskStage]), costMoney) : "";

        GoToTaskLabel.text = Singleton<ChangeJobMgr>.Instance.IsAllStageFinish ? "前往轉職" : "前往任務";
    }

    private void OnInitStageBtnCallBack(UIMainGeneralItem item, int index)
    {
        // Buttons are named "stage_0", "stage_1" and so on, and the label uses the localized
        // number for index + 1, so index 0 reads G_NUMBER_1.
        item.mDes.text = string.Format("階段{0}", StringsMgr.GetString(string.Format("G_NUMBER_{0}", (index + 1))));
        item.name = string.Format("stage_{0}", index);
        // Stages after the current one show the extra object. The current stage gets the light
        // frame and "jd_<index>", and the others get dark ones, so stage 2 with current stage 1
        // shows "jd_hei_2".
        item.mExtObj.SetActive(index > mCurTaskStage ? true : false);
        item.mIcon.spriteName = index == mCurTaskStage ? "qianse_kuang" : "qianse_kuanghei";
        item.mExtSpr.spriteName = index == mCurTaskStage ? ("jd_" + index) : ("jd_hei_" + index);
    }

    private void RefreshDetailInfo()
    {
        CurJobNameLabel.text = mCurChangeJobData == null ? ItemManager.GetJobString((Job)Player.me.GetFactionId()) : mCurChangeJobData.Title;
        NextJobNameLabel.text = mNextChangeJobData.Title;
        SetSkillItem(CurJobSkillItem, mNextChangeJobData.CurSkillId);
        SetSkillItem(NextJobSkillItem, mNextChangeJobData.NextSkillId);
        CurJobSkillItem.mExtLabel.text = mNextChangeJobData.SkillDes;

        // Builds one row more than the attribute count: row 0 shows battle power and row i shows
        // attribute i - 1.
        UIHelper.InitItem<UIWingSystemProperty>(AttGrid.transform, AttItem, mNextChangeJobData.Attribs.Length + 1, OnAttItemCallBack);
        AttGrid.Reposition();

        LoadChangJobModel();
    }

    private void OnAttItemCallBack(UIWingSystemProperty item, int index)
    {
        if (index == 0)
        {
            item.SetData("戰力",
                    mCurChangeJobData == null ? "" : mCurChangeJobData.BattlePoint.ToString(),
                    mNextChangeJobData.BattlePoint.ToString());
            return;
        }
        index -= 1;
        string attName = string.Empty;
        string curValue = string.Empty;
        string nextValue = string.Empty;
        // Each description is stripped of colour and split on '+', and only a two-part result is
        // used; the next job's name wins when both parse. For example, "Attack+120" gives the name
        // Attack and the value 120. A current job with fewer attributes leaves the current value
        // empty.
        string curStr = mCurChangeJobData == null || mCurChangeJobData.Attribs.Length <= index ? "" : UIHelper.GetMagicDesc(mCurChangeJobData.Attribs[index], false);
        curStr = UIHelper.ClearColorSymbol(curStr);
        string[] curStrs = curStr.Split('+');
        string nextStr = UIHelper.GetMagicDesc(mNextChangeJobData.Attribs[index], false);
        nextStr = UIHelper.ClearColorSymbol(nextStr);
        string[] nextStrs = nextStr.Split('+');
        if (curStrs.Length == 2)
        {
            attName = curStrs[0];
            curValue = curStrs[1];
        }
        if (nextStrs.Length == 2)
        {
            attName = nextStrs[0];
            nextValue = nextStrs[1];
        }
        item.SetData(attName, curValue, nextValue);
    }

    private void SetSkillItem(UIMainGeneralItem item, int skillId)
    {
        // Always reads level 1 of the skill for its name and icon.
        FightSkill fs = FightSkillManager.instance.GetSkill(skillId, 1);
        item.mDes.text = fs.GetFightSkillName();
        DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, fs.GetSkillIcon());
    }

    private void LoadChangJobModel()
    {
        UIAddModelWithEffect.ModelWithEffectData data = new UIAddModelWithEffect.ModelWithEffectData();
        data.ModelAbName = mNextChangeJobData.ModelAbName;
        data.ModelResName = mNextChangeJobData.ModelResName;
        data.ModelTex = ChangeJobModelTex;
        data.Pos = UIAddModelWithEffect.eModelDisplayPos.ChangeJob;
        // The loader calls back into SetChangeJobModelCameraInfo, so the preview camera uses the
        // next job's field of view, position and rotation.
        data.CameraInfoSetCallBack = SetChangeJobModelCameraInfo;
        ChangeJobModelLoader.LoadModelAndEffect(data);
    }

    private void SetChangeJobModelCameraInfo(UIModelArgs args)
    {
        args.fieldOfView = mNextChangeJobData.Fieldofview;
        args.cameraPosition = mNextChangeJobData.CameraPosition;
        args.cameraRotation = mNextChangeJobData.CameraRotation;
    }

    private void DisplayChangeJobSuccObj()
    {
        // Reuses the texture already rendered for the main preview instead of loading the model a
        // second time.
        ChangeJobSuccModelTex.mainTexture = ChangeJobModelTex.mainTexture;
        for(int i = 0;i < ChangeJobSuccHideObj.Length; i++)
        {
            ChangeJobSuccHideObj[i].SetActive(false);
        }

        
        SuccCurJonNameLabel.text = mNextChangeJobData.Title;
        SetSkillItem(SuccCurJobSkillItem, mNextChangeJobData.NextSkillId);

        // Uses the same row layout as the comparison grid, but shows only the new job's values
        // with an empty third column.
        UIHelper.InitItem<UIWingSystemProperty>(SuccAttGrid.transform, SuccAttItem, mNextChangeJobData.Attribs.Length + 1, OnSuccAttItemCallBack);
        SuccAttGrid.Reposition();
        ChangeJobSuccObj.SetActive(true);
    }

    private void OnSuccAttItemCallBack(UIWingSystemProperty item, int index)
    {
        if (index == 0)
        {
            item.SetData("戰力",mNextChangeJobData.BattlePoint.ToString(),"");
            return;
        }
        index -= 1;
        string attName = string.Empty;
        string value = string.Empty;
        string str = UIHelper.GetMagicDesc(mNextChangeJobData.Attribs[index], false);
        str = UIHelper.ClearColorSymbol(str);
        string[] strs = str.Split('+');
        if (strs.Length == 2)
        {
            attName = strs[0];
            value = strs[1];
        }
        item.SetData(attName, value,"");
    }
}
