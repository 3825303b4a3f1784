/*
 * Shows event stats taken from Key_TheBraveTxt broadcasts: kill and score texts and two boss
 * health bars. It also has a help tip toggled by button name and a countdown label driven by a
 * TimeListener timer. The Messenger listener added in Awake and the timer keyed by mTime are both
 * removed in OnDestroy.
 */
using UnityEngine;

public class UItianbofu : MonoBehaviour 
{
    public static string mTime = "C_STR_TIMEDESC_FIVE";
    public GameObject mUItianbofu;
    public UIButton mBtntip;
    public GameObject mTip;
    public UILabel mUITime;

    /// <summary>
    /// 伤害值
    /// </summary>
    public UILabel mKillNum;   

    /// <summary>
    /// 积分
    /// </summary>
    public UILabel mIntegral;    

    /// <summary>
    /// 青龙和朱雀使者boss 血条
    /// </summary>
    public UISprite mBossHpRosefinch;

    public UISprite mBossHpQinglong;

    public UILabel mBossHpRosefinchTxt;

    public UILabel mBossHpQinglongTxt;


    void Awake()
    {
        Messenger<TheBraveTxt>.AddListener("Key_TheBraveTxt", ShowTipl);
    }

    void ShowTipl(TheBraveTxt info)
    {
        AllTxt(info.Kill, info.Integral);

        // Values arrive as strings and are parsed as integers, so non-numeric text throws.
        // Dividing by 200 gives the fill, so "150" fills 0.75 of the bar.
        mBossHpRosefinch.fillAmount = int.Parse(info.Rosefinch) / 200f;
        mBossHpQinglong.fillAmount = int.Parse(info.Qinglong) / 200f;

        mBossHpRosefinchTxt.text = info.Rosefinch;
        mBossHpQinglongTxt.text = info.Qinglong;

    }


    void Start()
    {
    }
    void OnDestroy()
    {
        Messenger<TheBraveTxt>.RemoveListener("Key_TheBraveTxt", ShowTipl);
        Singleton<TimeListener>.Instance.RemoveListener(mTime);
    }


    public void OnClickEvent(GameObject obj)
    {
        string _name = obj.name;
        // Matches on the clicked object's name, so the buttons must be named exactly Btntip and
        // close; any other name does nothing.
        switch (_name)
        {
            case "Btntip":
                if (!mTip.activeSelf)
                {
                    mTip.SetActive(true);
                }
                break;
            case "close":
                if (mTip.activeSelf)
                {
                    mTip.SetActive(false);
                }
                break;
        }
      
    }

    void AllTxt(string kill, string integral)
    {
        mKillNum.text = kill;
        mIntegral.text = integral;
       
    }
    void ShowTime(int nLeftTime)
    {
        // Registers under the mTime key, which OnTimerEnd and OnDestroy use to remove it;
        // OnUpdateTimer gets a time value on each update.
        Singleton<TimeListener>.Instance.AddTimeListener(mTime, OnTimerEnd, nLeftTime, OnUpdateTimer);
    }
    /// <summary>
    /// 倒计时结束
    /// </summary>
    void OnTimerEnd()
    {
        Singleton<TimeListener>.Instance.RemoveListener(mTime);
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    void OnUpdateTimer(float f)
    {
        // The value is truncated to whole seconds before formatting.
        string time = string.Format(UIHelper.ChangeTimeSencond((long)f));
        mUITime.text = time;
    }
}
