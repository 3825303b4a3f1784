/*
 * Runs a step-by-step tutorial overlay that highlights a target with a circle or finger, shows a
 * text box and forwards the player's tap, press or drag to a real UI object. OnTrigger keeps its
 * own NewbieGuideInfo, and mGuideIndex selects the current entry of its mGuideContent list.
 * BeginShowContent starts ShowContent. Steps without text wait for their conditions and then act
 * at once through OnFinger. Steps with text draw the highlight and box in RefreshUI and wait for
 * input, which reaches OnFinger through PreseEvent and the press and drag handlers. OnFinger sends
 * the step's message to the receiver found by path and then moves on, or registers a wait with
 * NewbieGuideManager. FinishGuide saves, resets and hides everything, and mValidation stops
 * outdated RefreshUI runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class UINewbieGuide : UIBase
{
    /// <summary>
    /// Box layouts that RefreshUI searches by mBoxType; the first match is used, and if no entry
    /// matches the step's box type the guide finishes.
    /// </summary>
    public UINewbieGuideBoxInfo[] mBoxInfo;
    /// <summary>
    /// Anchored holder of the highlight; its activeSelf serves as the "highlight is showing" test
    /// in ClickEventCount and PreseEvent.
    /// </summary>
    public UIWidget mCircleParent;
    public UIWidget mContentParent;
    public UILabel mContentLabel;
    public UISprite mContentBg;
    public UISprite mHeadSpr;

    public UIPanel mCirclePanel;
    public UISprite mCircleSpr;
    public UINewbieFigerGuide mFigerObj;

    /// <summary>
    /// Its name carries the current step's mBtnName (set in UpdateGuideInfo), and the object itself
    /// is passed as the default message argument to receivers; some steps rename it for a moment or
    /// clear it.
    /// </summary>
    public GameObject mBtn;
    /// <summary>
    /// Full-screen mask texture; Awake gives it a shader loaded from Resources and sizes it to the
    /// full UI screen.
    /// </summary>
    public UITexture mMaskFull;
    public UIEventListener mEventListener;

    /// <summary>
    /// Every tweener under mContentParent, collected once in Awake; TweenerSet switches them off by
    /// tweenGroup before each forward or backward play.
    /// </summary>
    private List<UITweener> mTweeners = new List<UITweener>();

    /// <summary>
    /// Guide being shown, built in OnTrigger and set back to null by ResetSimpleData; most methods
    /// index into it directly, so they may only run while a guide is active.
    /// </summary>
    private NewbieGuideInfo mInfo;

    /// <summary>
    /// Index into mInfo.mGuideContent; OnFinger and Hide advance it and ResetSimpleData sets it
    /// back to 0.
    /// </summary>
    private int mGuideIndex;
    /// <summary>
    /// Counts text steps shown in this guide so that SaveStepData receives true only for the first
    /// one.
    /// </summary>
    private int mContentDisplayCount;

    /// <summary>
    /// Counts taps that miss the target; setting it has side effects, and ShowContent sets it back
    /// to 0 at each step.
    /// </summary>
    private int ClickEventCount
    {
        get
        {
            return mClickCount;
        }
        set
        {
            mClickCount = value;
            // Values 1 and 2 turn the guide mask back on, but only while a guide runs with its
            // highlight visible and the mask exists.
            if (mClickCount < 3 && mClickCount > 0 &&
                mInfo != null && mCircleParent.gameObject.activeSelf && 
                UIGuideMask.instance != null)
            {
                UIGuideMask.instance.SetEnable(true);
            }

            // Traced: first miss gives 1 (mask on); second gives 2 (mask on, warning tip); third
            // gives 3 and ends the guide.
            if (mClickCount == 2)
            {
                UIManager.Instance.PushScreenTip("再次點擊將結束引導");
            }
            else if (mClickCount == 3)
            {
                FinishGuide();
            }
        }
    }
    private int mClickCount;
    /// <summary>
    /// Effect instance from OnResLoadCallback; OnFinger and ResetSimpleData hand it back through
    /// EffectLoad.DiscardUsage and clear it.
    /// </summary>
    private GameObject mEffect;
    /// <summary>
    /// QTE timer state: StartQTE sets both fields, Update counts mCurQteTime down and clears the
    /// flag when time runs out.
    /// </summary>
    private bool mIsPlayQte;
    private float mCurQteTime;
    /// <summary>
    /// True from an accepted press on the circle during a drag-type step until the matching drag or
    /// release completes the step.
    /// </summary>
    private bool mIsPress;
	
	/// <summary>
	/// True while the content box is on screen; when set, RefreshUI first plays the retract tweens
	/// before showing the next box.
	/// </summary>
	private bool mLastBoxState;
    /// <summary>
    /// Generation counter: each RefreshUI run takes the next value and gives up once another run
    /// has taken a newer one.
    /// </summary>
    private int mValidation;

    /// <summary>
    /// Forward tweens belong to tweenGroup 0 and back tweens to any other group; RefreshUI rewrites
    /// their from/to values for each box.
    /// </summary>
    private TweenPosition mForwardTP;
    private TweenPosition mBackTP;

    private TweenWidth mForwardTW;
    private TweenWidth mBackTW;

    /// <summary>
    /// Registers this screen with UIManager, sorts the content tweens into forward and back by
    /// tweenGroup (if several share a group, the last one found wins), and sets up the mask;
    /// UIGuideMask.instance must already exist here.
    /// </summary>
    void Awake()
    {
        UIManager.Instance.mNewbieGuide = this;
        TweenPosition[] tmpTP = mContentParent.GetComponentsInChildren<TweenPosition>(true);
        TweenWidth[] tmpTW = mContentParent.GetComponentsInChildren<TweenWidth>(true);

        for (int i = 0; i < tmpTP.Length; ++i)
        {
            if (tmpTP[i].tweenGroup == 0) mForwardTP = tmpTP[i];
            else mBackTP = tmpTP[i];
        }

        for (int i = 0; i < tmpTW.Length; ++i)
        {
            if (tmpTW[i].tweenGroup == 0) mForwardTW = tmpTW[i];
            else mBackTW = tmpTW[i];
        }

        mTweeners.AddRange(mContentParent.GetComponentsInChildren<UITweener>(true));

        mMaskFull.shader = Resources.Load("Shaders/TeachMaskRT", typeof(Shader)) as Shader;
        mMaskFull.SetDimensions(ScreenInfo.Instance.GetUIFullScreenWidth(), ScreenInfo.Instance.GetUIFullScreenHeight());
        UIGuideMask.instance.Init(this);
    }

    /// <summary>
    /// Counts the QTE time down with unscaled delta, so it keeps running while the game's timeScale
    /// is 0; with 3 seconds, mIsPlayQte clears on the first frame after 3 real seconds pass.
    /// </summary>
    void Update()
    {
        if (!mIsPlayQte) return;
        if (mCurQteTime > 0)
        {
            mCurQteTime -= Time.unscaledDeltaTime;
            if (mCurQteTime < 0) mIsPlayQte = false;
        }
    }

    void OnDestroy()
    {
        if (UIGuideMask.instance != null)
        {
            UIGuideMask.instance.Deinit();
        }
    }
    
    /// <summary>
    /// Hiding the guide object, as FinishGuide does, switches the guide mask off here.
    /// </summary>
    void OnDisable()
    {
        if (UIGuideMask.instance != null &&
            UIGuideMask.instance != null)
        {
            UIGuideMask.instance.SetEnable(false);
        }
    }

    /// <summary>
    /// The window stays hidden after opening; only OnTrigger activates it. The listener handlers
    /// route raw press and drag input into this screen.
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        gameObject.SetActive(false);

        mEventListener.onDrag += OnDrag;
        mEventListener.onPress += OnPress;
    }

    

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    /// <summary>
    /// Plain clicks count only for click-type steps; other step types are driven by OnPress, OnDrag
    /// or OnLongPress.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        if (mInfo.mGuideContent[mGuideIndex].mPressType == NewbieGuideManager.NGPressType.NGPT_CLICK)
        {
            PreseEvent(obj);
        }
    }

    /// <summary>
    /// Long presses complete only long-press steps, through the same PreseEvent path as clicks.
    /// </summary>
    public void OnLongPress(GameObject obj)
    {
        if (mInfo.mGuideContent[mGuideIndex].mPressType == NewbieGuideManager.NGPressType.NGPT_LONGPRESS)
        {
            PreseEvent(obj);
        }
    }

    /// <summary>
    /// Works only after OnPress accepted a press on the circle. The first drag delta is forwarded
    /// to the receiver, then mIsPress is cleared and the step completes, so later deltas of the
    /// same gesture are ignored.
    /// </summary>
    public void OnDrag(GameObject go, Vector2 delta)
    {
        if (mIsPress)
        {
            NewbieGuideManager.NGPressType type = mInfo.mGuideContent[mGuideIndex].mPressType;
            
            if (type == NewbieGuideManager.NGPressType.NGPT_DRAG || type == NewbieGuideManager.NGPressType.NGPT_PressDrag)
            {
                var tmpReceiverObj = FindObjByPath(mInfo.mGuideContent[mGuideIndex].mReceiver);
                if (tmpReceiverObj)
                {
                    tmpReceiverObj.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
                }

                mIsPress = false;
                PreseEvent(mCircleSpr.gameObject);
            }
        }
    }

    /// <summary>
    /// Handles every non-click step type. A press inside the circle starts a drag-type step and
    /// forwards OnPress(true) to the receiver. Releasing after such a press forwards OnPress(false)
    /// and completes the step.
    /// </summary>
    public void OnPress(GameObject obj,bool press)
    {
        NewbieGuideManager.NGPressType type = mInfo.mGuideContent[mGuideIndex].mPressType;
        
        if (type != NewbieGuideManager.NGPressType.NGPT_CLICK)
        {
            if (press)
            {
                if (!mIsPress)
                {
                    // Hit test in mCirclePanel space, allowing a full width and height from the
                    // circle centre: with the circle at (0,0) and width 100, a touch at x=90
                    // counts and one at x=110 does not.
                    var tmpPos = mCirclePanel.transform.InverseTransformPoint(UICamera.lastWorldPosition);
                    if (Mathf.Abs(mCircleSpr.transform.localPosition.x - tmpPos.x) <= mCircleSpr.width && 
                        Mathf.Abs(mCircleSpr.transform.localPosition.y - tmpPos.y) <= mCircleSpr.height)
                    {
                        if (type == NewbieGuideManager.NGPressType.NGPT_DRAG || type == NewbieGuideManager.NGPressType.NGPT_PressDrag)
                        {
                            mIsPress = press;
                            var tmpReceiverObj = FindObjByPath(mInfo.mGuideContent[mGuideIndex].mReceiver);
                            if (tmpReceiverObj)
                            {
                                tmpReceiverObj.SendMessage("OnPress", press, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                }

                // mIsPress differs from press when the press was not accepted (outside the circle,
                // or a type that does not set mIsPress), so it counts as a miss unless the mask is
                // currently enabled.
                if (press != mIsPress && 
                    (UIGuideMask.instance == null || !UIGuideMask.instance.enabled))
                {
                    ++ClickEventCount;
                }
            }
            else
            {
                if (mIsPress)
                {
                    mIsPress = false;
                    var tmpReceiverObj = FindObjByPath(mInfo.mGuideContent[mGuideIndex].mReceiver);
                    if (tmpReceiverObj)
                    {
                        tmpReceiverObj.SendMessage("OnPress", press, SendMessageOptions.DontRequireReceiver);
                    }

                    PreseEvent(mCircleSpr.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Completes the current step from code: a drag step is treated as a release, which only
    /// advances if a press was accepted; any other step goes through PreseEvent as if the circle
    /// were clicked.
    /// </summary>
    public void FinishZeroGuide()
    {
        if (mInfo != null)
        {
            if (mInfo.mGuideContent[mGuideIndex].mPressType == NewbieGuideManager.NGPressType.NGPT_DRAG)
            {
                OnPress(mCircleSpr.gameObject, false);
            }
            else
            {
                PreseEvent(mCircleSpr.gameObject);
            }
        }
    }

    /// <summary>
    /// Sends a tap to an action based on the part of the object name before the first underscore.
    /// Every path except the cutscene return and the hidden-circle return ends by stopping the QTE.
    /// </summary>
    private void PreseEvent(GameObject obj)
    {
        // 有剧情执行中就消费此次点击
        if (ResourceManager<GameObject, CutSceneMgr>.GetInstance().GetCurrCutScene() != null) return;

        // For example "closeBg_2" splits to "closeBg"; a name without '_' is used whole.
        string[] tmpItemName = obj.name.Split('_');
        if (tmpItemName[0].Equals("closeBg"))
        {
            bool canFinish = true;
            // A background tap that lands inside the visible circle is handled again as a circle
            // tap, so the step still completes.
            if (mCircleParent.gameObject.activeSelf)
            {
                var tmpPos = mCirclePanel.transform.InverseTransformPoint(UICamera.lastWorldPosition);
                if (Mathf.Abs(mCircleSpr.transform.localPosition.x - tmpPos.x) <= mCircleSpr.width &&
                    Mathf.Abs(mCircleSpr.transform.localPosition.y - tmpPos.y) <= mCircleSpr.height)
                {
                    PreseEvent(mCircleSpr.gameObject);
                    canFinish = false;
                }
            }
            if(canFinish)
            {
                // Cancelable steps end the whole guide on a background tap; other steps count it
                // as a miss toward the third-tap finish.
                if (mInfo.mGuideContent[mGuideIndex].mCanCanel)
                {
                    NewbieGuideManager.Instance.FinishGuide();
                }
                else
                {
                    if (UIGuideMask.instance == null || !UIGuideMask.instance.enabled)
                    {
                        ++ClickEventCount;
                    }
                }
            }
        }
        else if (tmpItemName[0].Equals("quan"))
        {
            // Circle taps count only while the highlight is shown, so the steps without text in
            // ShowContent cannot be completed twice by a tap.
            if (!mCircleParent.gameObject.activeSelf) return;
            OnFinger();
        }
        StopQTE();
    }

    public void StopQTE()
    {
        mIsPlayQte = false;
    }
    
    /// <summary>
    /// BeginShowContent calls this only when the step's mQTETime is above 0.01, so Update always
    /// starts from a positive time.
    /// </summary>
    public void StartQTE(float qteTime)
    {
        mCurQteTime = qteTime;
        mIsPlayQte = true;
    }

    /// <summary>
    /// Performs the current step's action and advances. The mask is switched off first. For
    /// non-drag steps the receiver is looked up, given a message argument and sent
    /// mTriggerFunction; a missing receiver ends the guide. For drag steps the active touch is
    /// retargeted instead. Some trigger words run their own checks, any of which may end the guide.
    /// Afterwards the index either moves to the next content or the manager finishes the guide.
    /// </summary>
    private void OnFinger()
    {
        if (UIGuideMask.instance != null)
        {
            UIGuideMask.instance.SetEnable(false);
        }

        if (!string.IsNullOrEmpty(mInfo.mGuideContent[mGuideIndex].mReceiver))
        {
            Transform receiverObj = FindObjByPath(mInfo.mGuideContent[mGuideIndex].mReceiver);
            if (mInfo.mGuideContent[mGuideIndex].mPressType != NewbieGuideManager.NGPressType.NGPT_DRAG)
            {
                if (receiverObj != null)
                {
                    // The default message argument is mBtn, but only when mBtn has a name; later
                    // branches or Lua may replace it.
                    object tmpObj = !string.IsNullOrEmpty(mBtn.name) ? mBtn : null;
                    if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_KEYWORD)
                    {
                        if (mInfo.mTriggerWords.Equals("UIFamily"))
                        {
                            if (mGuideIndex == 0)
                            {
                                // At step 0 of this guide the chat is clicked with mBtn, and
                                // mBtn's name is cleared; tmpObj still refers to mBtn.
                                UIManager.Instance.mUIMain.mChat.OnClickEvent(mBtn);
                                mBtn.name = "";
                            }
                            else if (mGuideIndex == 2)
                            {
                                // Step 2 needs a chat channel button named after mBtn; if none
                                // exists the guide ends before any message is sent.
                                Transform tmpChannelBtn = UIManager.Instance.mUIMain.mChat.mChannelBtnGrid.transform.Find(mBtn.name);
                                if(tmpChannelBtn)
                                {
                                    tmpObj = tmpChannelBtn.gameObject;
                                }
                                else
                                {
                                    FinishGuide();
                                    return;
                                }
                            }
                        }
                        else if (mInfo.mTriggerWords.Equals("taskclick"))
                        {
                            // mParams must hold at least three comma-separated fields; the third
                            // names the target screen.
                            var tmpParms = mInfo.mParams.Split(',');
                            if (tmpParms[2].Equals("UIActivity"))
                            {
                                if (mGuideIndex == 4)
                                {
                                    // For this step the receiver gets the button name string
                                    // rather than the GameObject.
                                    tmpObj = mBtn.name;
                                }
                            }
                        }
                    }
                    else if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_PLAYER_LEVEL)
                    {
                        if (mInfo.mTriggerWords.Equals("EquipStudded"))
                        {
                            if (mGuideIndex == 4)
                            {
                                bool tmpIsActive = false;
                                // Step 4 targets the receiver's first child, and the guide ends
                                // unless that child exists and is active.
                                if (receiverObj.childCount > 0)
                                {
                                    receiverObj = receiverObj.GetChild(0);
                                    tmpIsActive = receiverObj.gameObject.activeSelf;
                                }
                                if (!tmpIsActive)
                                {
                                    FinishGuide();
                                    return;
                                }
                            }
                        }
                    }

                    // The Lua hook may override the message argument; only its first returned
                    // value is used.
                    var tmpValues = LuaScriptMgr.Instance.CallTableFunction(
                        "NewbieGuide", "GetMessageValue", mInfo, mGuideIndex);
                    if (tmpValues != null && tmpValues.Length > 0)
                    {
                        tmpObj = tmpValues[0];
                    }

                    if (mInfo.mGuideContent[mGuideIndex].mTriggerFunction.Equals("OnClick"))
                    {
                        // UIButton.current is cleared before an OnClick message is sent.
                        UIButton.current = null;
                    }

                    if (tmpObj == null && mInfo.mGuideContent[mGuideIndex].mTriggerFunction.Equals("OnClickEvent"))
                    {
                        Debug.LogError("Pls check your NebieGuid.txt " + mGuideIndex + "/" + mInfo.mId);
                    }

                    // DontRequireReceiver makes a missing method on the receiver silently do
                    // nothing rather than log an error.
                    receiverObj.SendMessage(mInfo.mGuideContent[mGuideIndex].mTriggerFunction, tmpObj, SendMessageOptions.DontRequireReceiver);

                    // After step 1 of these two guides, the stored equipment position is read from
                    // the manager; a negative value ends the guide, otherwise the develop screen
                    // is queued to open on enhance at that position.
                    if ((mInfo.mTriggerWords.Equals("EquipStudded") || mInfo.mTriggerWords.Equals("EquipUpStar")) && mGuideIndex == 1)
                    {
                        int tmpPos = (int)NewbieGuideManager.Instance.GetNewbieGuideData(mInfo.mTriggerWords)[0];
                        if (tmpPos < 0)
                        {
                            FinishGuide();
                            return;
                        }
                        UIEquipDevelopData tmpData = new UIEquipDevelopData(eFunctionType.UIEQUIPDEVELOP_ENHANCE, (KE_EQUIP_POSITION)tmpPos);
                        UIManager.Instance.AddUIData("UIEquipDevelop", tmpData);
                    }
                } 
                else 
                {
                    FinishGuide();
                    return;
                }
            }
            else if (receiverObj && UICamera.currentTouch != null)
            {
                UICamera.currentTouch.last = null;
                UICamera.currentTouch.current = receiverObj.gameObject;
                UICamera.currentTouch.pressed = receiverObj.gameObject;
                UICamera.currentTouch.dragged = receiverObj.gameObject;
            }
        }

        if (mEffect != null)
        {
            EffectLoad.Instance.DiscardUsage(mEffect);
            mEffect = null;
        }

        // With 5 contents at index 4, 4+1<5 is false, so the manager finishes the guide instead of
        // advancing.
        if (mGuideIndex + 1 < mInfo.mGuideContent.Count)
        {
            NewbieGuideManager.NGTriggerType tmpTriggerType = 
                mInfo.mGuideContent[mGuideIndex].mTriggerType;

            // When the step waits for a UI to open: if it is already open, the next content is
            // shown at once; otherwise the current content is registered with the manager and the
            // index is advanced, so OnTriggerCurrentContent later shows the new index.
            if(tmpTriggerType == NewbieGuideManager.NGTriggerType.NGTT_UI_OPEN)
            {
                if (UIManager.Instance.GetUIByName(mInfo.mGuideContent[mGuideIndex].mTriggerParams))
                {
                    // Pre-increment moves to the next content before showing it.
                    BeginShowContent(mInfo.mGuideContent[++mGuideIndex]);
                }
                else
                {
                    // Post-increment registers the content just finished, then moves the index on.
                    NewbieGuideManager.Instance.RegisterEvent(mInfo.mGuideContent[mGuideIndex++]);
                }
            }
            else if(tmpTriggerType == NewbieGuideManager.NGTriggerType.NGTT_SYSTEM_OPEN)
            {
                if (OpenSystemManager.Instance.IsOpened(mInfo.mGuideContent[mGuideIndex].mTriggerParams))
                {
                    BeginShowContent(mInfo.mGuideContent[++mGuideIndex]);
                }
                else
                {
                    NewbieGuideManager.Instance.RegisterEvent(mInfo.mGuideContent[mGuideIndex++]);
                }
            }
            else
            {
                BeginShowContent(mInfo.mGuideContent[++mGuideIndex]);
            }
        }
        else
        {
            NewbieGuideManager.Instance.FinishGuide();
        }
    }

    /// <summary>
    /// Starts a guide from its first content. When isPost is true, the guide currently held is
    /// saved and its per-guide state cleared first (this also stops its coroutines); otherwise
    /// mGuideIndex keeps whatever value the last reset left.
    /// </summary>
    public void OnTrigger(NewbieGuideInfo info, bool isPost = false)
    {
        if (info == null) return;

        UINewBieGuideData data = uq.mUIData as UINewBieGuideData;

        if (data != null)
        {
            data.mCurrentGuideInfo = info;
        }

        if (isPost)
        {
            //保存上一条数据
            SaveData();
            ResetSimpleData();
        }

        gameObject.SetActive(true);

        // Works on a NewbieGuideInfo built from info rather than on the passed object itself.
        mInfo = new NewbieGuideInfo(info);
        BeginShowContent(mInfo.mGuideContent[0]);
    }

    /// <summary>
    /// Shows the content at the current index again, which after a registered wait in OnFinger is
    /// the already advanced step.
    /// </summary>
    public void OnTriggerCurrentContent()
    {
        BeginShowContent(mInfo.mGuideContent[mGuideIndex]);
    }

    /// <summary>
    /// A null content ends the guide. Otherwise the display coroutine starts and, for steps with a
    /// QTE time above 0.01, the QTE timer starts.
    /// </summary>
    private void BeginShowContent(NewbieGuideContent content)
    {
        if (content == null)
        {
            FinishGuide();
            return;
        }
        StartCoroutine(ShowContent(content));

        if (content.mQTETime > 0.01f)
        {
            StartQTE(content.mQTETime);
        }
    }

    /// <summary>
    /// Shows one content after its delay. A step without text is automatic: it hides the highlight,
    /// waits for step-specific conditions and the Lua WaitUIEventOver poll, then acts through
    /// OnFinger. A step with text reopens the highlight, records the step and hands off to
    /// RefreshUI.
    /// </summary>
    private IEnumerator ShowContent(NewbieGuideContent content)
    {
        YieldInstruction itor = null;

        // Delays of 0 or at least 0.1 use WaitForSeconds; others, such as 0.05 or negative values,
        // leave itor null, and yielding null waits exactly one frame.
        if (content.mDelay >= 0.1f || content.mDelay == 0)
        {
            itor = new WaitForSeconds(content.mDelay);
        }

        // Each new step starts with a clean miss count.
        ClickEventCount = 0;

        if (string.IsNullOrEmpty(content.mContentText))
        {
            if (mCircleParent.gameObject.activeSelf)
            {
                mCircleParent.gameObject.SetActive(false);
            }

            mLastBoxState = false;

            yield return itor;

            if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_TASK_BEGIN)
            {
                if (mInfo.mTriggerWords.Equals("task_2"))
                {
                    if (mGuideIndex == 1)
                    {
                        // Each of these loops polls once per frame and keeps the step waiting
                        // until the game state it needs has appeared.
                        while (!ItemManager.instance.IsEquippedEquipment(true))
                        {
                            yield return null;
                        }
                    }
                }
                else if (mInfo.mTriggerWords.Equals("task_8"))
                {
                    if (mGuideIndex == 7)
                    {

                        // The cast result is used without a check, so this step needs the wing
                        // screen to be open.
                        UIWingSystem tmpUI = UIManager.Instance.GetUIByName("UIWingSystem") as UIWingSystem;
                        while (!tmpUI.fastEquip.gameObject.activeSelf)
                        {
                            yield return null;
                        }
                    }
                }
                else if (mInfo.mTriggerWords.Equals("task_16"))
                {
                    if (mGuideIndex == 8)
                    {
                        UIWardrobeEx tmpUI = UIManager.Instance.GetUIByName("UIWardrobe") as UIWardrobeEx;
                        while (!tmpUI.m_activeTips.gameObject.activeSelf)
                        {
                            yield return null;
                        }
                    }
                }
            }
            else if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_PLAYER_LEVEL)
            {
                if (mInfo.mTriggerWords.Equals("UIRelations"))
                {
                    if (mGuideIndex == 4)
                    {
                    }
                }
            }
            else if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_REWARD)
            {
                if (mInfo.mTriggerWords.Equals("UIPets"))
                {
                    if (mGuideIndex == 1)
                    {
                        while (Player.me.mPets.GetDicAllPetData().Count == 0)
                        {
                            yield return null;
                        }
                    }
                    else if (mGuideIndex == 7 || mGuideIndex == 11)
                    {
                        UIPets tmpUI = UIManager.Instance.GetUIByName("UIPets") as UIPets;
                        if (tmpUI)
                        {
                            // Step 7 waits until the save button becomes active and step 11 waits
                            // until it becomes inactive.
                            while (tmpUI.mPetRefreshPage.saveBtn.gameObject.activeSelf != (mGuideIndex == 7))
                            {
                                yield return null;
                            }
                        }
                    }
                }
            }

            // Polls Lua every frame; any non-null return means keep waiting, and null releases the
            // step.
            while (true)
            {
                var tmpValues = LuaScriptMgr.Instance.CallTableFunction(
                    "NewbieGuide", "WaitUIEventOver", mInfo, mGuideIndex);

                if (tmpValues == null)
                {
                    break;
                }

                yield return null;
            }

            UpdateGuideInfo();

            // UpdateGuideInfo may have ended the guide and deactivated this object, in which case
            // the step is not performed.
            if (gameObject.activeSelf)
            {
                OnFinger();
            }
        }
        else
        {
            yield return itor;

            if (!mCircleParent.gameObject.activeSelf)
            {
                mCircleParent.gameObject.SetActive(true);
            }

            // ++mContentDisplayCount == 1 is true only for the first text step shown since the
            // last reset.
            NewbieGuideManager.Instance.SaveStepData(mInfo, ++mContentDisplayCount == 1);

            StartCoroutine(RefreshUI(content));
        }
    }

    /// <summary>
    /// Disables the tweeners of the group that is not about to play: forward disables group 1,
    /// backward disables group 0. Nothing is enabled here; playing UIPlayTween does that.
    /// </summary>
    void TweenerSet(bool forward)
    {
        for (int i = 0; i < mTweeners.Count; ++i)
        {
            if (forward && mTweeners[i].tweenGroup == 1 ||
                !forward && mTweeners[i].tweenGroup == 0)
            {
                mTweeners[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Lays out and animates the highlight and text box for one step. An existing box is retracted
    /// first by playing group 1 and waiting twice the back tween duration. The circle is then
    /// anchored, layered, sized, placed and the box positioned beside it. A later run bumps
    /// mValidation, so this one stops at its next check.
    /// </summary>
    private IEnumerator RefreshUI(NewbieGuideContent content)
    {
        int tmpValidation = ++mValidation;
        UIPlayTween tmpTweenPos = mContentParent.GetComponent<UIPlayTween>();
        if (mLastBoxState)
        {
            //先回收
            TweenerSet(false);
            tmpTweenPos.tweenGroup = 1;
            tmpTweenPos.Play(true);
            // The back tweens are set to the mirror of the forward ones, so the retract runs from
            // the shown position and width back to the starting ones.
            mBackTP.from = mForwardTP.to;
            mBackTP.to = mForwardTP.from;

            mBackTW.from = mForwardTW.to;
            mBackTW.to = mForwardTW.from;

            yield return new WaitForSeconds(mBackTP.duration * 2);
        }

        // Another RefreshUI started during the retract wait; that newer run now owns the layout.
        if (tmpValidation != mValidation)
        {
            yield break;
        }
        TweenerSet(true);
        tmpTweenPos.tweenGroup = 0;
        SetSide(mCircleParent, content.mCircleAnchor);
        mCircleParent.Update();
        
        
        NGUITools.SetLayer(mCirclePanel.gameObject , content.mCircleLayer);

        mCirclePanel.sortingOrder = content.mCircleOrder;
        
        // Circle size comes from mCircleScale truncated to whole pixels, e.g. (120.7, 80.2)
        // becomes 120 by 80.
        mCircleSpr.SetDimensions((int)content.mCircleScale.x, (int)content.mCircleScale.y);

        string tmpSprName = "zjm_156";
        bool tmpActiveCir = true;
        bool tmpActiveFiger = false;
        // Default is the round sprite; Box swaps the sprite, None hides the circle, and both
        // finger types hide the circle and show the finger, mirrored for FlipFiger.
        switch (content.mCircleType)
        {
            case eNewBieGuideCircleType.Box:
                tmpSprName = "zjm_176";
                break;
            case eNewBieGuideCircleType.None:
                tmpActiveCir = false;
                break;
            case eNewBieGuideCircleType.Figer:
            case eNewBieGuideCircleType.FlipFiger:
                tmpActiveCir = false;
                tmpActiveFiger = true;
                break;
        }

        mCircleSpr.spriteName = tmpSprName;
        mCircleSpr.enabled = tmpActiveCir;

        TweenScale tmpTS = mCircleSpr.GetComponent<TweenScale>();
        if (tmpTS)
        {
            tmpTS.enabled = tmpActiveCir;
            if (!tmpActiveCir)
            {
                // With the pulse tween off, the scale is reset to one so the hidden circle does
                // not keep a scale from partway through the pulse.
                mCircleSpr.transform.localScale = Vector3.one;
            }
        }

        mFigerObj.SetState(tmpActiveFiger, content.mCircleType == eNewBieGuideCircleType.FlipFiger);

        // Position may come from UpdateGuideInfo; that call can also end the guide, which
        // deactivates the object and stops this run.
        Vector2 tmpCirclePos = UpdateGuideInfo();

        if (gameObject.activeSelf == false)
        {
            yield break;
        }

        // Vector2.zero means "no computed position", so a Lua result of (0,0) also falls through
        // to the configured position.
        if (tmpCirclePos == Vector2.zero)
        {
            if (string.IsNullOrEmpty(content.mCirclePath))
            {
                tmpCirclePos = content.mCirclePos;
            }
            else
            {
                // The holder is reset to its anchor origin, and the target's world position is
                // converted into circle-panel space plus the step offset: a target at (200,-50)
                // with mCirclePos (10,0) yields (210,-50).
                mCircleParent.transform.localPosition = Vector3.zero;
                var tmpPathObj = FindObjByPath(content.mCirclePath);
                if (tmpPathObj)
                {
                    Debug.Log(tmpPathObj.localPosition);
                    var tmpTargetPos = mCirclePanel.transform.worldToLocalMatrix.MultiplyPoint3x4(tmpPathObj.position);

                    tmpCirclePos.x = tmpTargetPos.x;
                    tmpCirclePos.y = tmpTargetPos.y;
                    tmpCirclePos += content.mCirclePos;
                }
                else
                {
                    FinishGuide();
                    yield break;
                }
            }
        }

        mCircleSpr.transform.localPosition = tmpCirclePos;

        UINewbieGuideBoxInfo tmpInfo = null;
        for (int i = 0; i < mBoxInfo.Length; ++i)
        {
            if (mBoxInfo[i].mBoxType == content.mBoxType)
            {
                tmpInfo = mBoxInfo[i];
                break;
            }
        }

        bool flipped = false;
        if (tmpInfo != null)
        {
            mContentLabel.text = content.mContentText;

            // Flip is the exclusive-or of the layout's and the step's flip flags: both true or
            // both false gives no flip.
            flipped = tmpInfo.mFilpBox != content.mFilpBox;
            // Head tween runs from x=-75 to the layout head x, both mirrored when flipped: with
            // head x 300, unflipped is -75 to 300 and flipped is 75 to -300.
            mForwardTP.from = 
                new Vector3(-75 * (flipped ? -1 : 1),
                tmpInfo.mHeadSprLocPos.y, tmpInfo.mHeadSprLocPos.z);
            mForwardTP.to = 
                new Vector3(tmpInfo.mHeadSprLocPos.x * (flipped ? -1 : 1),
                tmpInfo.mHeadSprLocPos.y, tmpInfo.mHeadSprLocPos.z);

            mContentBg.spriteName = tmpInfo.mBoxSpriteName;

            // Box starts 110 pixels wide and the forward width tween grows it to the layout width.
            mContentBg.SetDimensions(110, (int)tmpInfo.mBoxSize.y);

            mForwardTW.from = 110;
            mForwardTW.to = (int)tmpInfo.mBoxSize.x;

            if (flipped)
            {
                mContentBg.transform.localScale = new Vector3(-1, 1, 1);
                mContentLabel.pivot = UIWidget.Pivot.Right;
                mContentLabel.transform.localPosition = tmpInfo.mContentFlipLocPos;
                mHeadSpr.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                mContentBg.transform.localScale = Vector3.one;
                Vector3 tmpLocPos = tmpInfo.mContentLocPos;

                // A label taller than its font size keeps the configured position with right
                // pivot; a shorter one pivots left and shifts 102 pixels right.
                if (mContentLabel.height > mContentLabel.fontSize)
                {
                    mContentLabel.pivot = UIWidget.Pivot.Right;
                }
                else
                {
                    mContentLabel.pivot = UIWidget.Pivot.Left;
                    tmpLocPos.x += 102;
                }

                mContentLabel.transform.localPosition = tmpLocPos;
                mHeadSpr.transform.localScale = Vector3.one;
            }
        }
        else
        {
            FinishGuide();
            yield break;
        }
        
        Vector3 tmpPos =  Vector3.zero;
        // Image boxes sit beside the circle, half its width plus 10 away: circle x 0, width 100
        // unflipped gives x -60. Text boxes sit above or below with a small horizontal shift.
        switch (tmpInfo.mBoxType)
        {
            //Image
            case eNewbieGuideBoxType.Image_Left:
            case eNewbieGuideBoxType.Image_Right:

                tmpPos.x = mCircleSpr.transform.localPosition.x + (mCircleSpr.width / 2 + 10) * (flipped ? 1 : -1);
                tmpPos.y = mCircleSpr.transform.localPosition.y;

                break;
            //Text
            case eNewbieGuideBoxType.Text_Up:
            case eNewbieGuideBoxType.Text_Down:

                int tmpMulti = 1;
                if (tmpInfo.mBoxType == eNewbieGuideBoxType.Text_Up) tmpMulti = -1;

                // mBackTW.to holds the width copied from mForwardTW.from during a retract; with
                // 110 the shift is (110-112)/2 = -1 times the side sign.
                tmpPos.x = mCircleSpr.transform.localPosition.x + (mBackTW.to - 112) / 2 * (flipped ? 1 : -1);
                // Text_Up uses -1, so its box centre is placed at lower y: circle y 0, height 80,
                // box height 60 gives 0 - (40+30+10) = -80.
                tmpPos.y = (int)(mCircleSpr.transform.localPosition.y + (mCircleSpr.height / 2 + mContentBg.height / 2 + 10) * tmpMulti);

                break;
        }
        
        mContentParent.transform.localPosition = tmpPos;

        if (!string.IsNullOrEmpty(content.mAudioName))
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayDialogAudio(
                "audio/ui/voice/" + content.mAudioName, content.mAudioName, SoundEffectMgr.eDialogAduioType.NewbieGuide);
        }

        // Marks the box as shown so the next step retracts it, then plays the forward group.
        mLastBoxState = true;
        tmpTweenPos.Play(true);

        // Only step 2 of task_27 keeps watching: once per second it checks that the receiver is
        // still active in the hierarchy and ends the guide when it is gone. Every other step exits
        // here; a newer RefreshUI ends the loop through mValidation.
        while (tmpValidation == mValidation)
        {
            if (mInfo.mTriggerWords.Equals("task_27") && mGuideIndex == 2)
            {
                Transform tmpObj = FindObjByPath(content.mReceiver);
                if (tmpObj && tmpObj.gameObject.activeInHierarchy)
                {
                    yield return new WaitForSeconds(1);
                }
                else
                {
                    FinishGuide();
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }
    }

    private IEnumerator StartAnim(UINewbieGuideBoxInfo info, NewbieGuideContent content)
    {
        yield break;
    }

    /// <summary>
    /// Applies new from/to/duration, rewinds and plays forward, so a tween already running restarts
    /// from its new start.
    /// </summary>
    private void setTweenPos(TweenPosition tp, Vector3 from, Vector3 to, float sec)
    {
        tp.from = from;
        tp.to = to;
        tp.duration = sec;
        tp.ResetToBeginning();
        tp.Play(true);
    }

    private void setTweenAlpha(TweenAlpha ta, float from, float to, float sec)
    {
        ta.from = from;
        ta.to = to;
        ta.duration = sec;
        ta.ResetToBeginning();
        ta.Play(true);
    }

    private void setTweenScale(TweenScale ta, Vector3 from, Vector3 to, float sec)
    {
        ta.from = from;
        ta.to = to;
        ta.duration = sec;
        ta.ResetToBeginning();
        ta.Play(true);
    }

    /// <summary>
    /// Re-anchors a widget to a side and returns where its old origin lies in the new local space,
    /// or zero if the relative anchors did not change. With change false the old anchors are put
    /// back. Coordinates are truncated and odd values lowered by one: 7 gives 6, -3 gives -4, 4
    /// stays 4.
    /// </summary>
    private Vector3 adjustPos(UIWidget anchor, UIAnchor.Side side, bool change = true)
    {
        Matrix4x4 matrix = anchor.transform.localToWorldMatrix;
        Vector3 v = matrix.MultiplyPoint3x4(Vector3.zero);

        float leftAnchor = anchor.leftAnchor.relative;
        float rightAnchor = anchor.rightAnchor.relative;
        float topAnchor = anchor.topAnchor.relative;
        float bottomAnchor = anchor.bottomAnchor.relative;

        SetSide(anchor, side);
        if (anchor.leftAnchor.relative == leftAnchor && anchor.rightAnchor.relative == rightAnchor &&
            anchor.topAnchor.relative == topAnchor && anchor.bottomAnchor.relative == bottomAnchor)
        {
            return Vector3.zero;
        }
        v = anchor.transform.worldToLocalMatrix.MultiplyPoint3x4(v);
        if (!change)
        {
            SetSide(anchor, leftAnchor, rightAnchor, topAnchor, bottomAnchor);
        }
        v.x = Mathf.Abs((int)v.x % 2) == 1 ? (int)v.x - 1 : (int)v.x;
        v.y = Mathf.Abs((int)v.y % 2) == 1 ? (int)v.y - 1 : (int)v.y;
        return v;
    }

    /// <summary>
    /// Turns a side into relative anchor values, putting left and right on the same point and top
    /// and bottom on the same point with zero offsets, so the widget's rect shrinks to one point at
    /// that screen position; e.g. BottomRight is left=right=1, top=bottom=0. Center and unlisted
    /// sides stay at 0.5.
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
            case UIAnchor.Side.Bottom:
                top = 0;
                bottom = 0;
                break;
            case UIAnchor.Side.BottomLeft:
                left = 0;
                right = 0;
                top = 0;
                bottom = 0;
                break;
            case UIAnchor.Side.BottomRight:
                left = 1;
                right = 1;
                top = 0;
                bottom = 0;
                break;
            case UIAnchor.Side.Left:
                left = 0;
                right = 0;
                break;
            case UIAnchor.Side.Right:
                left = 1;
                right = 1;
                break;
            case UIAnchor.Side.Top:
                top = 1;
                bottom = 1;
                break;
            case UIAnchor.Side.TopLeft:
                left = 0;
                right = 0;
                top = 1;
                bottom = 1;
                break;
            case UIAnchor.Side.TopRight:
                left = 1;
                right = 1;
                top = 1;
                bottom = 1;
                break;
            case UIAnchor.Side.Center:
                break;
        }
        SetSide(anchor, left, right, top, bottom);
    }

    private void SetSide(UIWidget anchor, float left, float right, float top, float bottom)
    {
        anchor.leftAnchor.relative = left;
        anchor.leftAnchor.absolute = 0;
        anchor.rightAnchor.relative = right;
        anchor.rightAnchor.absolute = 0;
        anchor.topAnchor.relative = top;
        anchor.topAnchor.absolute = 0;
        anchor.bottomAnchor.relative = bottom;
        anchor.bottomAnchor.absolute = 0;
        // UpdateAnchors applies the new values at once, so positions measured right after this
        // call already use the new anchors.
        anchor.UpdateAnchors();
    }

    /// <summary>
    /// Resolves "UIName/child/path": the first segment names an open UI in UIManager, and the rest
    /// is searched under it with Transform.Find. For "UIBag/Grid/item_1" it finds "Grid/item_1"
    /// under UIBag. A path with one segment returns the UI's own transform; an unknown UI or child
    /// gives null.
    /// </summary>
    private Transform FindObjByPath(string path)
    {
        var tmpSplitPath = path.Split('/');
        UIBase tmpBase = UIManager.Instance.GetUIByName(tmpSplitPath[0]);
        Transform tmpTransform = null;
        if (tmpBase != null)
        {
            if (tmpSplitPath.Length > 1)
            {
                tmpTransform = tmpBase.transform.Find(path.Substring(tmpSplitPath[0].Length + 1));
            }
            else
            {
                tmpTransform = tmpBase.transform;
            }
        }

        return tmpTransform;
    }

    /// <summary>
    /// Prepares the current step and may return a highlight position. mBtn takes the step's button
    /// name, the main-screen operation runs on step 0, and a Lua hook may supply coordinates.
    /// Otherwise checks tied to each trigger scroll lists into view or end the guide. It returns
    /// Vector2.zero unless Lua or the task_3 skill case provides a position.
    /// </summary>
    private Vector2 UpdateGuideInfo()
    {
        mBtn.name = mInfo.mGuideContent[mGuideIndex].mBtnName;
        
        if (mGuideIndex == 0)
        {
            FigerNewbieGuideOperate();
        }

        var tmpValue = LuaScriptMgr.Instance.CallTableFunction(
            "NewbieGuide", "UpdateGuideInfo", mInfo, mGuideIndex);

        if (tmpValue != null && tmpValue.Length == 2)
        {
            // A two-value Lua result is parsed from its strings, such as "120" and "-40" to
            // (120,-40), and returned before any of the C# checks below run.
            return new Vector2(float.Parse(tmpValue[0].ToString()), float.Parse(tmpValue[1].ToString()));
        }

        if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_NEW_ROLE)
        {
        }
        else if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_PLAYER_LEVEL)
        {
            if (mGuideIndex == 0)
            {
                // Level-triggered guides close all screens and hide the chat before their first
                // step.
                CloseAllUI();
            }

            if (mInfo.mTriggerWords.Equals("UIMyRole") || 
                mInfo.mTriggerWords.Equals("UIEquipDevelop") || 
                mInfo.mTriggerWords.Equals("UISkill"))
            {
            }
            else if(mInfo.mTriggerWords.Equals("EquipUpStar"))
            {
                if (mGuideIndex == 0)
                {
                    // The third comma field of mParams must be an eFunctionType member name, or
                    // Enum.Parse throws.
                    eFunctionType tmpType = (eFunctionType)Enum.Parse(typeof(eFunctionType), mInfo.mParams.Split(',')[2]);
                    switch (tmpType)
                    {
                        case eFunctionType.UIEQUIPDEVELOP_ENHANCE:
                            {
                                List<object> tmpData = NewbieGuideManager.Instance.GetNewbieGuideData(mInfo.mTriggerWords);
                                // The first stored value is taken as an equipment position; a
                                // negative value means no usable position, and the guide ends.
                                int tmpPos = (int)tmpData[0];
                                if (tmpPos < 0)
                                {
                                    FinishGuide();
                                }
                                break;
                            }
                    }
                }
            }
            else if (mInfo.mTriggerWords.Equals("UIActivity"))
            {
                var tmpParms = mInfo.mParams.Split(',');
                if (tmpParms[2].Equals("UIActivity"))
                {
                    if (mGuideIndex == 3)
                    {
                        UIActivity tmpUI = UIManager.Instance.GetUIByName("UIActivity") as UIActivity;
                        if (tmpUI)
                        {
                            UIPanel tmpPanel = tmpUI.mActInfo.infoGrid.GetComponentInParent<UIPanel>();
                            // The activity entry is found as "actInfo_" plus the second parameter
                            // field and scrolled into the panel; if the entry or panel is missing
                            // the guide ends.
                            Transform tmpTrans = tmpUI.mActInfo.infoGrid.transform.Find(string.Format("actInfo_{0}", tmpParms[1]));
                            if (tmpPanel && tmpTrans)
                            {
                                tmpPanel.DragTargetToPanel(tmpTrans);
                            }
                            else
                            {
                                FinishGuide();
                            }
                        }
                        else
                        {
                            FinishGuide();
                        }
                    }
                }
            }
        }
        else if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_TASK_FINISH || 
            mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_UI_CLOSE)
        {
            
        }
        else if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_TASK_BEGIN)
        {
            //处理判断异常的情况
            //开始任务不检查UI
            if (mInfo.mTriggerWords.Equals("task_2"))
            {
                // Step 0 requires the main screen's better-equipment item holder to be active;
                // otherwise the guide ends.
                if (mGuideIndex == 0 && !UIManager.Instance.mUIMain.mBetterEquipItem.transform.parent.gameObject.activeSelf)
                {
                    FinishGuide();
                }
            }
            else if (mInfo.mTriggerWords.Equals("task_3"))
            {
                if (mGuideIndex == 3)
                {
                    // Step 3 highlights the first active skill in the skill list and uses its name
                    // as mBtn; an empty list or missing screen ends the guide.
                    UISkill tmpUI = UIManager.Instance.GetUIByName(mInfo.mGuideContent[mGuideIndex].mTriggerParams) as UISkill;
                    if (tmpUI != null)
                    {
                        UISkillPoint tmpSkillPoint = tmpUI.GetComponentInChildren<UISkillPoint> (true);
                        if (tmpSkillPoint)
                        {
                            Transform tmpTrans = tmpSkillPoint.mActiveSkillScrollViewEx.grid.transform;
                            if (tmpTrans.transform.childCount > 0)
                            {
                                Transform tmpSkill = tmpTrans.transform.GetChild(0);
                                var tmpPos = mCirclePanel.transform.worldToLocalMatrix.MultiplyPoint3x4(tmpSkill.position);
                                mBtn.name = tmpSkill.name;
                                return new Vector2((int)tmpPos.x, (int)tmpPos.y);
                            }
                        }
                    }
                    FinishGuide();
                }
            }
            else if (mInfo.mTriggerWords.Equals("task_5"))
            {
                if (mGuideIndex == 0)
                {
                    eFunctionType tmpType = (eFunctionType)Enum.Parse(typeof(eFunctionType), mInfo.mParams.Split(',')[2]);
                    switch (tmpType)
                    {
                        case eFunctionType.UIEQUIPDEVELOP_ENHANCE:
                            {
                                List<object> tmpData = NewbieGuideManager.Instance.GetNewbieGuideData(mInfo.mTriggerWords);
                                int tmpPos = (int)tmpData[0];
                                if (tmpPos < 0)
                                {
                                    FinishGuide();
                                }
                                break;
                            }
                    }
                }
            }
            else if (mInfo.mTriggerWords.Equals("task_8"))
            {
                if (mGuideIndex == 6)
                {
                    // Step 6 ends the guide unless the bag holds at least the amount of the item
                    // the current wing level requires, or if that level's data or item index
                    // cannot be found.
                    int tmpLevel = WingManager.Instance.GetLevel();
                    WingSystemSettingData settingData = WingSystemSetting.Instance.GetWingData(tmpLevel);
                    if (settingData != null)
                    {
                        ItemIndex itemIndex;
                        if (ItemIndex.TryGetItemIndex(settingData.GDPL, out itemIndex))
                        {
                            int haveNum = ItemManager.instance.GetItemNumInBag(itemIndex);
                            if (settingData.Count > haveNum)
                            {
                                FinishGuide();
                            }
                        }
                        else
                        {
                            FinishGuide();
                        }
                    }
                    else
                    {
                        FinishGuide();
                    }
                }
            }
            else if (mInfo.mTriggerWords.Equals("task_14"))
            {
                if (mGuideIndex == 3)
                {
                    string[] tmpParams = mInfo.mParams.Split(',');
                    UICard tmpUI = UIManager.Instance.GetUIByName("UICard") as UICard;
                    if (tmpUI)
                    {
                        // Searches the card screen's compose tab for "card_" plus the third
                        // parameter field and scrolls to it only when it has no CurCardData and
                        // enough materials; otherwise the guide ends.
                        List<UIBaseWindowInfo> tmpList = tmpUI.mBaseWindow.mTypeInfos;
                        bool tmpHasCard = false;
                        for (int i = 0; i < tmpList.Count; ++i)
                        {
                            if (tmpList[i].mType == eFunctionType.UICARDCOMPOSE)
                            {
                                UICardView tmpChild = tmpList[i].mTargetUI.GetComponent<UICardView>();
                                Transform tmpTrans = tmpChild.mCardGrid.transform.Find(string.Format("card_{0}", tmpParams[2]));
                                if (tmpTrans)
                                {
                                    UICardItem tmpCardItem = tmpTrans.GetComponent<UICardItem>();
                                    if ((tmpCardItem.CurCardData == null && 
                                        Singleton<Card.CardMgr>.Instance.HasEnoughMaterail(tmpCardItem.CurCardSetData, tmpCardItem.CurCardData)))
                                    {
                                        tmpChild.mCardScrollView.GetComponent<UIPanel>().DragTargetToPanel(tmpTrans);
                                        tmpHasCard = true;
                                    }
                                }
                                else
                                {
                                    FinishGuide();
                                }
                                break;
                            }
                        }

                        if (!tmpHasCard)
                        {
                            FinishGuide();
                        }
                        
                    }
                    else
                    {
                        FinishGuide();
                    }
                }
            }
            else if (mInfo.mTriggerWords.Equals("task_22") || 
                mInfo.mTriggerWords.Equals("task_28") || 
                mInfo.mTriggerWords.Equals("task_29") || 
                mInfo.mTriggerWords.Equals("task_30") || 
                mInfo.mTriggerWords.Equals("task_32"))
            {
                if (mGuideIndex == 3)
                {
                    // These tasks use the third parameter field as the activity id, unlike the
                    // other activity lookups in this method, which use the second.
                    var tmpParms = mInfo.mParams.Split(',');
                    UIActivity tmpUI = UIManager.Instance.GetUIByName("UIActivity") as UIActivity;
                    if (tmpUI)
                    {
                        UIPanel tmpPanel = tmpUI.mActInfo.infoGrid.GetComponentInParent<UIPanel>();
                        Transform tmpTrans = tmpUI.mActInfo.infoGrid.transform.Find(string.Format("actInfo_{0}", tmpParms[2]));
                        if (tmpPanel && tmpTrans)
                        {
                            tmpPanel.DragTargetToPanel(tmpTrans);
                        }
                        else
                        {
                            FinishGuide();
                        }
                    }
                    else
                    {
                        FinishGuide();
                    }
                }
            }
        }
        else if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_KEYWORD)
        {
            if (mInfo.mTriggerWords.Equals("UIFamily"))
            {
                if (mGuideIndex == 3)
                {
                    // Step 3 pre-fills the chat input. If the keyboard input is hidden, the chat
                    // is clicked with mBtn renamed to "chatMode" for that one call, and the name
                    // is then restored.
                    if (UIManager.Instance.mUIMain)
                    {
                        //如果当前为语音输入模式，先调回文本模式，不然会超过 限定字数
                        if (!UIManager.Instance.mUIMain.mChat.mKeyBoardInput.activeSelf)
                        {
                            string tmpCurBtnName = mBtn.name;
                            mBtn.name = "chatMode";
                            UIManager.Instance.mUIMain.mChat.OnClickEvent(mBtn);
                            mBtn.name = tmpCurBtnName;
                        }
                        
                        if (mInfo.mParams.Contains("[{0}]"))
                        {
                            UIManager.Instance.mUIMain.mChat.SetLinkToContent(eChatLinkType.roleInfo, null);
                        }

                        // mParams is used as a format string with the NPC's name when one exists:
                        // params "[{0}]" and NPC name "Ann" give "[Ann]"; without an NPC the raw
                        // params are used.
                        UIManager.Instance.mUIMain.mChat.mInput.value = Player.me.GetNpc() != null ?  
                            string.Format(mInfo.mParams, Player.me.GetNpc().name) : mInfo.mParams;
                    }
                    else
                    {
                        FinishGuide();
                    }
                }
            }
            else if (mInfo.mTriggerWords.Equals("taskclick"))
            {
                var tmpParms = mInfo.mParams.Split(',');
                if (tmpParms[2].Equals("UIActivity"))
                {
                    if (mGuideIndex == 3)
                    {
                        UIActivity tmpUI = UIManager.Instance.GetUIByName("UIActivity") as UIActivity;
                        if (tmpUI)
                        {
                            UIPanel tmpPanel = tmpUI.mActInfo.infoGrid.GetComponentInParent<UIPanel>();
                            Transform tmpTrans = tmpUI.mActInfo.infoGrid.transform.Find(string.Format("actInfo_{0}", tmpParms[1]));
                            if (tmpPanel && tmpTrans)
                            {
                                tmpPanel.DragTargetToPanel(tmpTrans);
                            }
                            else
                            {
                                FinishGuide();
                            }
                        }
                        else
                        {
                            FinishGuide();
                        }
                    }
                }
            }
        }
        else if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_REWARD)
        {
            if (mInfo.mTriggerWords.Equals("UIPets"))
            {
                if (mGuideIndex == 0)
                {
                    // Step 0 of this reward guide requires the main screen's better-equipment item
                    // holder to be active; otherwise the guide ends.
                    if (!UIManager.Instance.mUIMain.mBetterEquipItem.transform.parent.gameObject.activeSelf)
                    {
                        FinishGuide();
                    }
                }
            }
        }

        return Vector2.zero;
    }
    
    void FigerNewbieGuideOperate()
    {
        if (mInfo != null)
        {
            UIHelper.MainUIOperate(mInfo.mNewbieGuideOperate);
        }
    }

    /// <summary>
    /// Closes every screen and hides the chat if it is showing, so a level guide starts on a clear
    /// main screen.
    /// </summary>
    void CloseAllUI()
    {
        UIManager.Instance.CloseAllUI(false);
        if (UIManager.Instance.mUIMain)
        {
            if (UIManager.Instance.mUIMain.mChat.Hide == false)
            {
                UIManager.Instance.mUIMain.mChat.Hide = true;
            }
        }
    }

    /// <summary>
    /// Full reset: besides the per-guide state it hides the highlight, marks no box shown,
    /// re-centres the anchor and clears the manager's guide data.
    /// </summary>
    private void ResetData()
    {
        ResetSimpleData();
        mLastBoxState = false;
        mCircleParent.gameObject.SetActive(false);
        SetSide(mCircleParent, UIAnchor.Side.Center);

        NewbieGuideManager.Instance.ClearData();
    }

    /// <summary>
    /// Clears the per-guide state; StopAllCoroutines halts pending ShowContent and RefreshUI runs
    /// so an earlier step cannot resume after a reset.
    /// </summary>
    private void ResetSimpleData()
    {
        mInfo = null;
        mGuideIndex = 0;
        mContentDisplayCount = 0;

        mBtn.name = string.Empty;
        if (mEffect != null)
        {
            EffectLoad.Instance.DiscardUsage(mEffect);
            mEffect = null;
        }
        
        mIsPress = false;
        StopAllCoroutines();
    }

    private void SaveData()
    {
        NewbieGuideManager.Instance.SaveData(mInfo);
    }

    /// <summary>
    /// SaveData must run before ResetData, which sets mInfo to null. Deactivating the object then
    /// fires OnDisable, which switches the mask off.
    /// </summary>
    public void FinishGuide(bool saveData = true)
    {
        if(saveData) SaveData();
        ResetData();
        gameObject.SetActive(false);
        StopQTE();
    }

    /// <summary>
    /// Hides or shows the highlight through alpha without stopping the guide. On showing it again,
    /// step 0 of task_4 is advanced to step 1 without being displayed.
    /// </summary>
    public void Hide(bool hide)
    {
        if (hide)
        {
            if (gameObject.activeSelf)
            {
                mCircleParent.alpha = 0;
            }
        }
        else 
        {
            if (gameObject.activeSelf)
            {
                mCircleParent.alpha = 1;
                if (mInfo != null)
                {
                    if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_TASK_BEGIN)
                    {
                        if (mInfo.mTriggerWords.Equals("task_4") && mGuideIndex == 0)
                        {
                            ++mGuideIndex;
                        }
                    }
                }
            }
        }
    }

    public NewbieGuideInfo CurrentGuideInfo
    {
        get { return mInfo; }
    }

    /// <summary>
    /// True when the running guide waits for ui to close (the first parameter field names it) or
    /// when its trigger words equal ui; false when no guide runs.
    /// </summary>
    public bool IsGuideUI(string ui)
    {
        if (mInfo != null)
        {
            if (mInfo.mTriggerType == NewbieGuideManager.NGTriggerType.NGTT_UI_CLOSE)
            {
                if (mInfo.mParams.Split(',')[0].Equals(ui))
                {
                    return true;
                }
            }

            if (mInfo.mTriggerWords.Equals(ui))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false for every input.
    /// </summary>
    public bool IsblockedUI(string ui)
    {
        return false;
    }

    private void LoadEffect()
    {
        EffectLoad.Instance.InitLocalResource(this, Global.getUIEffectPath("ji_neng_tu_po"), "ji_neng_tu_po", 
            OnResLoadCallback, "ji_neng_tu_po", true);
    }

    /// <summary>
    /// The loaded effect is kept in mEffect, resized, reset to the origin with no rotation and unit
    /// scale, then hidden.
    /// </summary>
    private void OnResLoadCallback(string path, string szName, UnityEngine.Object obj, string customData)
    {
        mEffect = obj as GameObject;
        resetUIParticleSize(mEffect.transform, 1);
        mEffect.transform.localPosition = Vector3.zero;
        mEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
        mEffect.transform.localScale = Vector3.one;
        mEffect.SetActive(false);
    }
}
