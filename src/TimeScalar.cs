using UnityEngine;

/// <summary>
/// Hit slow-down: SlowDown sets the time scale to a fraction for some real seconds, then puts the
/// scale from before back. A slow-down started during another one replaces its fraction and end.
/// Lives on its own object, made on first use.
/// </summary>
public class TimeScalar : MonoBehaviour
{
    static TimeScalar mSingleton;

    private float mRestoreScale = 1f;
    private float mRemain;
    private bool mSlowing;

    public static TimeScalar GetSingleton()
    {
        if (mSingleton == null)
        {
            GameObject go = new GameObject("TimeScalar");
            DontDestroyOnLoad(go);
            mSingleton = go.AddComponent<TimeScalar>();
        }
        return mSingleton;
    }

    /// <summary>
    /// percent is the time scale while slowed (0.2 runs the game at a fifth of its speed);
    /// duration is in real seconds.
    /// </summary>
    public void SlowDown(float duration, float percent)
    {
        if (!mSlowing)
        {
            mRestoreScale = Time.timeScale;
            mSlowing = true;
        }
        mRemain = duration;
        Time.timeScale = percent;
    }

    void Update()
    {
        if (!mSlowing)
            return;
        mRemain -= Time.unscaledDeltaTime;
        if (mRemain <= 0f)
        {
            mSlowing = false;
            Time.timeScale = mRestoreScale;
        }
    }
}
