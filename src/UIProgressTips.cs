/*
 * Shows a titled progress bar that fills over a set time and can run a callback when the time runs
 * out. It is started either by a MSG_ProgressTips message or by a direct Show call. Show stores
 * the duration and the absolute end time, then enables the component so LateUpdate advances the
 * bar each frame. Once the end time passes, ProgressOver hides the bar and fires the callback. A
 * message of any type other than begin hides the bar without firing the callback.
 */
using UnityEngine;

public class UIProgressTips : MonSingleton<UIProgressTips>
{
    [SerializeField]
        private UIProgressBar mProgressBar;
    [SerializeField]
        private UILabel mProgressTitle;

    private UnityEngine.Events.UnityAction OnProgressOver;

    private float m_FillTime = 0f;
    private float m_TotalTime = 0f;

    protected override void Awake()
    {
        base.Awake();
        GameMessage<MSG_ProgressTips>.msgHandlers += OnProgressTips;
    }

    void OnDestroy()
    {
        GameMessage<MSG_ProgressTips>.msgHandlers -= OnProgressTips;
    }

    void OnProgressTips(MSG_ProgressTips tipsData)
    {
        switch (tipsData.type)
        {
            case MSG_ProgressTips.ProgressType.begin:
                {

                    Show(tipsData.tipsTitle, tipsData.totalTime);
                }
                break;
            default:
                {
                    // Show without a callback never resets OnProgressOver, so clearing it here
                    // stops an old callback from firing after a later begin message.
                    OnProgressOver = null;
                    ShowProgress(false);
                }
                break;
        }
    }

    public void Show(string progressTitle, float time)
    {
        m_TotalTime = time;
        // m_FillTime is the absolute Time.time at which the bar completes, not a fill amount.
        m_FillTime = Time.time + time;
        mProgressTitle.text = progressTitle;
        ShowProgress(true);
    }

    public void Show(string progressTitle, float time, UnityEngine.Events.UnityAction progressOverEvent)
    {
        OnProgressOver = progressOverEvent;
        Show(progressTitle, time);
    }

    void ShowProgress(bool show)
    {
        // Toggling enabled switches LateUpdate on and off, so the bar only ticks while it is
        // shown.
        enabled = show;
        mProgressBar.gameObject.SetActive(show);
        if (!show)
        {
            mProgressBar.value = 0;
        }
        else
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4093);
        }
    }

    void LateUpdate()
    {
        if (m_FillTime < Time.time)
        {
            ProgressOver();
        }
        else
        {
            // Elapsed fraction of the total: with m_TotalTime 4 and 1 second left (m_FillTime -
            // Time.time = 1), the value is (4 - 1) / 4 = 0.75.
            mProgressBar.value = (m_TotalTime - m_FillTime + Time.time) / m_TotalTime;
        }
    }

    public void SetTime(float rRemainTime)
    {
        // Only the end time moves while m_TotalTime stays the same, so the next LateUpdate jumps
        // the bar to match the new remaining time.
        m_FillTime = Time.time + rRemainTime;
    }

    void ProgressOver()
    {
        ShowProgress(false);

        if (OnProgressOver != null)
        {
            OnProgressOver();
            OnProgressOver = null;
        }
    }
}
