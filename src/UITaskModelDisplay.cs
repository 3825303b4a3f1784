/*
 * Shows a popup model and description for a task. OpenWindow reads the data passed in through
 * UITaskModelDisplayData, loads the model into a texture placed by anchor side and offset, and
 * fills two labels. If TriggerOperate has bit 2 set, it also remembers the current auto task. Each
 * frame after the avatar mesh is ready, DoAction steps through the event list, firing each
 * animation trigger and effect for its real-time duration. After the last event, CloseAnim starts
 * the texture tween and loads a trail effect. When called, OnTexTweenOver sends the trail to the
 * end anchor and OnTweenPosOver starts a countdown that closes the window. CloseWindow releases
 * the model and resumes the remembered auto task if none is running.
 */
using UnityEngine;

public class UITaskModelDisplayData : UIData
{
    /// <summary>
    /// Set only by the constructor.
    /// </summary>
    public TaskManager.TaskModelDisplayOnUIData CurModelDisplayData { get; private set; }

    public UITaskModelDisplayData(TaskManager.TaskModelDisplayOnUIData taskModelData)
    {
        CurModelDisplayData = taskModelData;
    }
}

public class UITaskModelDisplay : UIBase
{

    public UITexture mModelTex;
    public GameObject mDesParent;
    public UILabel mDesLabel1;
    public UILabel mDesLabel2;
    public UIWidget mAnchor;
    public TweenPosition mEffectTween;
    private TaskManager.TaskModelDisplayOnUIData mModelDisplayData;
    private float mDurationTime = 0;
    /// <summary>
    /// Index of the current event. It runs one past the list end after CloseAnim so that the close
    /// does not repeat.
    /// </summary>
    private int mEventIndex = 0;
    public UIAddModelWithEffect mModel;
    private GameObject mEffect;
    /// <summary>
    /// -1 means the close countdown has not started; OnTweenPosOver sets it to 0.
    /// </summary>
    private int mCloseCount = -1;
    /// <summary>
    /// Nullable, so "nothing captured" is kept apart from a captured but empty task.
    /// </summary>
    private AutoTaskInfo? mCurTaskInfo = null;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        mModelDisplayData = (info.mUIData as UITaskModelDisplayData).CurModelDisplayData;
        LoadModel();
        // "A;B" fills both labels. Without a ';', the second label keeps the text it already had.
        string[] args = mModelDisplayData.Description.Split(';');
        mDesLabel1.text = args[0];
        if (args.Length > 1)
        {
            mDesLabel2.text = args[1];
        }
        // The description sits 220 units right of and 70 units below the model texture.
        mDesParent.transform.localPosition = mModelTex.transform.localPosition + new Vector3(220, -70, 0);
        if ((mModelDisplayData.TriggerOperate & 2) > 0)
        {
            mCurTaskInfo = AutoTask.GetAutoTaskInfo();
        }
        UIHelper.MainUIOperate(mModelDisplayData.TriggerOperate);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        mModel.ReleaseModelAndEffect();
        // Resumes the auto task only if the captured task is not empty and no auto task is running
        // now.
        if ((mModelDisplayData.TriggerOperate & 2) > 0 &&
            mCurTaskInfo != null)
        {
            var curInfo = mCurTaskInfo.Value;
            if (!curInfo.IsEmpty() && AutoTask.GetAutoTaskInfo().IsEmpty())
            {
                AutoTask.StartTask(mCurTaskInfo.Value);
            }
        }
    }

    /// <summary>
    /// Points all four edges at one relative point with zero offsets, pinning the widget there. For
    /// example, TopLeft gives left and right 0 and top and bottom 1. Sides not listed stay at 0.5.
    /// </summary>
    private void SetSide(UIWidget anchor, UIAnchor.Side side)
    {
        float middle = 0.5f;
        float left = middle;
        float right = middle;
        float top = middle;
        float bottom = middle;

        switch (side)
        {
            case UIAnchor.Side.Center:
                {
                    left = right = middle;
                    top = bottom = middle;
                }
                break;
            case UIAnchor.Side.TopLeft:
                {
                    const float zero = 0.0F;
                    bottom = 1F;
                    top = 1F;
                    right = zero;
                    left = zero;
                }
                break;
            case UIAnchor.Side.BottomRight:
                {
                    top = bottom = 0F;
                }
                break;
            case UIAnchor.Side.Right:
                {
                    right = left = 1F;
                    top = bottom = 0F;
                }
                break;
            case UIAnchor.Side.Left:
                {
                    right = left = 0F;
                }
                break;
            case UIAnchor.Side.TopRight:
                {
                    right = left = 1F;
                }
                break;
            case UIAnchor.Side.Top:
                {
                    top = bottom = 1F;
                }
                break;
            case UIAnchor.Side.BottomLeft:
                {
                    right = left = 0F;
                    bottom = top = 1F;
                }
                break;
            case UIAnchor.Side.Bottom:
                {
                    const float one = 1.0F;
                    bottom = one;
                    top = one;
                    right = one;
                    left = one;
                }
                break;
        }
        anchor.leftAnchor.relative = left;
        anchor.leftAnchor.absolute = 0;
        anchor.rightAnchor.relative = right;
        anchor.rightAnchor.absolute = 0;
        anchor.topAnchor.relative = top;
        anchor.topAnchor.absolute = 0;
        anchor.bottomAnchor.relative = bottom;
        anchor.bottomAnchor.absolute = 0;
        anchor.ResetAndUpdateAnchors();
    }

    private void LoadModel()
    {
        UIAddModelWithEffect.ModelWithEffectData modelArgs = new UIAddModelWithEffect.ModelWithEffectData();
        modelArgs.ModelAbName = mModelDisplayData.ModelAbName;
        modelArgs.ModelResName = mModelDisplayData.ModelResName;
        modelArgs.Pos = UIAddModelWithEffect.eModelDisplayPos.TaskDisplay;
        modelArgs.ModelTex = mModelTex;
        mModel.LoadModelAndEffect(modelArgs);
        SetSide(mAnchor, mModelDisplayData.TexDisplaySide);
        // The offset is converted from anchor space to world space, then into this window's local
        // space, so the texture follows the chosen side.
        Vector3 worldPos = mAnchor.transform.TransformPoint(mModelDisplayData.TexDisplayLocalPos);
        mModelTex.transform.localPosition = transform.InverseTransformPoint(worldPos);
    }

	// Update is called once per frame
	void Update () {

        if (mModel.CurModelArgs != null)
        {
            AvatarMesh meshScript = mModel.CurModelArgs.avatarMesh;
            //只有当avatarMesh准备完毕后，当下动作才算播放完毕，而不是按DurationTime
            if (meshScript.IsReady())
            {
                DoAction();
            }
        }

        // Post-increment means the checks see the values 0 to 5, so Close runs on the sixth Update
        // after the countdown starts.
        if (mCloseCount >= 0 && (mCloseCount++) >= 5)
        {
            Close();
        }
	}

    private void DoAction()
    {
        int length = mModelDisplayData.mEventDatas.Count;
        if (mEventIndex < length)
        {
            // Zero means the current event has not started yet; any other value is its absolute
            // real-time deadline.
            if (mDurationTime == 0)
            {
                TaskManager.TaskModelEventData eventData = mModelDisplayData.mEventDatas[mEventIndex];
                AvatarMesh meshScript = mModel.CurModelArgs.avatarMesh;
                meshScript.GetAnimator().SetTrigger(eventData.AnimEvent);
                mModel.SwitchEffect(eventData.EffectAbName, eventData.EffectResName);
                // Starting at 10.0 s with DurationTime 2 gives a deadline of 12.0 s.
                mDurationTime = Time.realtimeSinceStartup + eventData.DurationTime;

                if (mEventIndex == length - 1)
                {
                    // The description is hidden as soon as the last event starts.
                    mDesParent.SetActive(false);
                }
            }
            else if (mDurationTime <= Time.realtimeSinceStartup)
            {
                ++mEventIndex;
                mDurationTime = 0;
                // The recursion starts the next event in the same frame the previous one expires.
                DoAction();
            }
        }
        else if (mEventIndex == mModelDisplayData.mEventDatas.Count)
        {
            // Runs once when the index equals the count, and the increment moves past it.
            CloseAnim();
            ++mEventIndex;
        }
    }

    void CloseAnim()
    {
        UITweener tw = mModelTex.GetComponent<UITweener>();
        tw.ResetToBeginning();
        tw.enabled = true;
        if (!mEffect)
        {
            ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(
                this,
                "effects/ui/ui_tuowei",
                "ui_tuowei",
                OnLoadEffect,
                this
                );
        }
        mDesParent.SetActive(false);
    }

    public void OnClickTex()
    {
        if (mModel.CurModelArgs != null)
        {
            if (mModel.CurModelArgs.avatarMesh.IsReady())
            {
                // With the model ready, a click jumps to the last event. If the mesh is not ready
                // or there is no model, the click goes straight to CloseAnim.
                if (mEventIndex < mModelDisplayData.mEventDatas.Count - 1)
                {
                    mEventIndex = mModelDisplayData.mEventDatas.Count - 1;
                    mDurationTime = 0;
                }
            }
            else
            {
                CloseAnim();
            }
        }
        else
        {
            CloseAnim();
        }
    }

    public void OnTexTweenOver()
    {
        // The trail moves from where the texture now is to the end point, resolved the same way as
        // the start position.
        mEffectTween.from = mModelTex.transform.localPosition;
        SetSide(mAnchor, mModelDisplayData.AnimEndSide);
        Vector3 worldPos = mAnchor.transform.TransformPoint(mModelDisplayData.AnimEndLocalPos);
        mEffectTween.to = transform.InverseTransformPoint(worldPos);
		mEffectTween.enabled = true;
        mEffectTween.gameObject.SetActive(true);
    }

    public void OnTweenPosOver()
    {
        mCloseCount = 0;
    }

    static void OnLoadEffect(Object rObj, string rAssetBundleName, string rAssetName, object rArg)
    {
        UITaskModelDisplay self = rArg as UITaskModelDisplay;
        GameObject go = rObj as GameObject;
        self.mEffect = go;
        self.mEffect.transform.parent = self.mEffectTween.transform;
        self.mEffect.transform.localPosition = Vector3.zero;
        self.mEffect.transform.localScale = Vector3.one;
        self.mEffect.transform.localRotation = Quaternion.identity;
        resetUIParticleSize(self.mEffect.transform, 1.0f);
        Renderer[] renderers = self.mEffect.GetComponentsInChildren<Renderer>(true);
        foreach (var r in renderers)
        {
            // Trail renderers draw one order above the first panel so they appear over the window.
            r.sortingOrder = self.mPanels[0].mPanel.sortingOrder + 1;
        }
    }
}
