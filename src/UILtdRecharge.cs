/*
 * Shows the limited-time recharge window: the total recharged, one row per configured tier with
 * its button state, the time left, and a model from the first tier. Every figure comes from task
 * values in group 4421, and any change in that group rebuilds the whole view until the window
 * closes.
 */
using UnityEngine;

/// <summary>
/// 时限特惠
/// </summary>
public class UILtdRecharge : UIBase
{
    public const int TASKGROUPID = 4421;
    public const int TASKTOTALID = 400;

    /// <summary>
    /// Task ids holding each row's button state, in row order: row 0 reads 401 and row 1 reads 402.
    /// </summary>
    public static int[] TASKITEMID = new int[] { 401 , 402 };

    public UILabel myRechargeLab;
    public UILabel mLeftTime;
    public LtdRechargeItem[] mLtdRechargeList;
    public UITexture mModelText;
    public UIAddModelWithEffect uiModel;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        InitUI();

        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);

    }

    private void OnTaskValueChange(int groupId,int taskId)
    {
        // Changes in other task groups are ignored; a match redraws everything, not just the
        // changed row.
        if (groupId != UILtdRecharge.TASKGROUPID)
            return;

        InitUI();
    }

    private void InitUI()
    {
        int totalMount = Player.me.GetTaskValue(UILtdRecharge.TASKGROUPID, UILtdRecharge.TASKTOTALID);
        myRechargeLab.text = "已儲值：" + totalMount;

        //--初始化奖励--
        var dicLtdRecharge = LtdRechargeSetting.Instance.GetDicLtdRecharge();
        int i;
        int nState;
        for (i = 0; i < mLtdRechargeList.Length && i < dicLtdRecharge.Count; ++i)
        {
            nState = Player.me.GetTaskValue(UILtdRecharge.TASKGROUPID, UILtdRecharge.TASKITEMID[i]);
            // Rows map to keys 1, 2, and so on, so table Types must run from 1 without gaps. The
            // row count is the smaller of the prefab rows and the table rows.
            mLtdRechargeList[i].Init(dicLtdRecharge[i + 1], nState);
        }
        //--活动结束--
        int nEndTime = UIHelper.GetActEndTime(3, 3);
        // Seconds left are the end time minus now; zero or less shows the ended text.
        int nLeftTimeSecond = nEndTime - (int)GameUtils.GetTime();
        if (nLeftTimeSecond <= 0)
        {
            mLeftTime.text = "已結束";
        }
        else
        {
            mLeftTime.text = "剩餘時間：" + UIHelper.ChangeTimeSencond(nLeftTimeSecond);
        }
        ShowModel(dicLtdRecharge[1]);
    }

    public void ShowModel(LtdRechargeSetting.LtdRechargeInfo info)
    {
        UIAddModelWithEffect.ModelWithEffectData data = new UIAddModelWithEffect.ModelWithEffectData();
        data.ModelAbName = info.abName;
        data.ModelResName = info.resName;
        data.EffectAbName = info.effectAbName;
        data.EffectResName = info.effectResName;
        data.EffectBindObj = info.bindObjName;
        data.EffectBindOffset = info.bindOffset;
        data.Pos = UIAddModelWithEffect.eModelDisplayPos.LtdRecharge;
        data.ModelTex = mModelText;
        uiModel.LoadModelAndEffect(data);
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        // Releases the model and removes the listener added in OpenWindow, so a closed window gets
        // no task updates.
        uiModel.ReleaseModelAndEffect();

        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }
}
