/*
 * Draws a phone-style status bar: an analog and digital clock, a three-segment battery gauge and a
 * signal icon. They refresh every mTimeUpdateInterval seconds once GameData's ntModule exists.
 */
using UnityEngine;

public class UIMobileInfo : MonoBehaviour {

    public UILabel mTimeLabel;
    public UISprite mHourHandSpr;
    public UISprite mMinuteHandSpr;
    public UISprite[] mPowerSprs;
    public UISprite mSignalSpr;

    public float mTimeUpdateInterval = 5.0f;
    float mStartTime;

    void FixedUpdate()
    {
        if(GameData.Instance.ntModule == null)
        {
            return;
        }
        if(Time.time - mStartTime >= mTimeUpdateInterval)
        {
            SetCurTime();
            SetCurBatteryLevel();
            SetCurSignal();

            mStartTime = Time.time;
        }
    }

    void SetCurTime()
    {
        System.DateTime dt = Utils.dateTime1970;
        // Game time in seconds since 1970, shifted by the time-zone hours. The hour hand turns 30
        // degrees per hour plus half a degree per minute, with integer division; 3:45 gives 90 +
        // 22 = 112. The minute hand turns 6 degrees per minute, so 270.
        dt = dt.AddSeconds(GameUtils.GetTime() + Utils.TimeZone * 3600);
        int h = dt.Hour % 12;
        int m = dt.Minute;
        mHourHandSpr.transform.localRotation = Quaternion.Euler(Vector3.back * (h * 30 + m / 2));
        mMinuteHandSpr.transform.localRotation = Quaternion.Euler(Vector3.back * (m * 6));
        mTimeLabel.text = string.Format("{0:00}:{1:00}", dt.Hour, m);
    }

    void SetCurBatteryLevel()
    {
        float levelRatio = GameData.Instance.ntModule.GetCurBatteryLevel();
        // The battery ratio is split into segments 0-0.4, 0.4-0.7 and 0.7-1. At 0.55 the fills are
        // 1, 0.5, and a value below zero.
        mPowerSprs[0].fillAmount = System.Math.Min(1f, levelRatio / 0.4f);
        mPowerSprs[1].fillAmount = System.Math.Min(1f, (levelRatio - 0.4f) / 0.3f);
        mPowerSprs[2].fillAmount = System.Math.Min(1f, (levelRatio - 0.7f) / 0.3f);
    }

    void SetCurSignal()
    {
        float perLevel = 0f;
        switch(Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                perLevel = GameData.Instance.ntModule.GetCurSignalLevel(true);
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                perLevel = GameData.Instance.ntModule.GetCurSignalLevel(false);
                break;
            case NetworkReachability.NotReachable:
            default:
                break;
        }
        // 0无、1弱、2好、3优
        int levelMobile = 0;
        if (perLevel >= 70f)
        {
            levelMobile = 3;
        }
        else if (perLevel >= 40f)
        {
            levelMobile = 2;
        }
        else if (perLevel >= 10f)
        {
            levelMobile = 1;
        }

        // 显示/隐藏
        mSignalSpr.gameObject.SetActive(levelMobile > 0);

        // 颜色
        if (levelMobile > 0)
        {
            mSignalSpr.spriteName = string.Format("zjm_{0}", 52 + levelMobile);
            mSignalSpr.color = Color.white;
        }
        else
        {
            mSignalSpr.spriteName = "zjm_55";
            mSignalSpr.color = new Color(0.3f, 0.3f, 0.3f);
        }
    }
}
