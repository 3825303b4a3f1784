/*
 * Draws the player's experience as segment bars and animates changes to it. FixedUpdate polls
 * Player.me each tick and moves a displayed value toward the real one. Reaching the level's
 * maximum calls LevelUp, whose coroutine drains the bar while particles fly from each segment to
 * the top of the screen. FlyOver ends a segment's flight, starts the segment two further on and
 * plays a burst. BeginAnim waits until PlayBomb has counted down every burst, then snaps the bar
 * to the new level. Fly particles are pooled in a queue and returned when a segment is reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// For each segment, first carries it from its bar to the centre and second from the centre to the
/// top; effect is the pooled particle attached while it flies, and it is not serialized.
/// </summary>
[System.Serializable]
public class UIExpArrary
{
    public TweenPosition first;
    public TweenPosition second;
    [System.NonSerialized]
    public GameObject effect;
}

public class UIExpEffect : MonoBehaviour
{
    public UIExpArrary[] mExpArray;
    public GameObject mFlyObj;
    public GameObject mExpEffectSpr;
    public GameObject mExpEffectBomb;
    public GameObject mExpEffectFly;

    public UISprite mExpBg;
    public UISprite[] mExpBars;
    public UILabel mExpLabel;
    /// <summary>
    /// Holds idle fly particles. Start seeds it with the template, ResetFlyEffect refills it, and
    /// GetFlyEffect clones the template when it is empty.
    /// </summary>
    Queue<GameObject> mFlyEffectPool = new Queue<GameObject>();
    /// <summary>
    /// Bursts still expected during the level-up animation; BeginAnim waits for this to reach 0.
    /// </summary>
    int mBombCount;

    private bool mBeginAnim = false;
    /// <summary>
    /// mCurExp is the value shown, moving toward the real experience. mTotalExp and mCurLvl hold
    /// the level shown, and mCurLvl 0 means nothing has been read yet.
    /// </summary>
    long mCurExp;
    long mTotalExp;
    int mCurLvl = 0;
    int mWidth;
    /// <summary>
    /// Remaining fill while draining after a level-up, going from 1 down to 0.
    /// </summary>
    float mFillAmount = 1;

    void Start()
    {
        mFlyEffectPool.Enqueue(mExpEffectFly);
        mWidth = ScreenInfo.Instance.GetUIFullScreenWidth();
        int height = ScreenInfo.Instance.GetUIFullScreenHeight();
        mExpEffectBomb.transform.localPosition = Vector3.up * (height / 2 - 20);

        UIPanel parentPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        // Set one above the panel's sorting order so that the particles render over its widgets.
        SetEffectOrder(mExpEffectSpr, parentPanel.sortingOrder + 1);
        SetEffectOrder(mExpEffectBomb, parentPanel.sortingOrder + 1);
        SetEffectOrder(mExpEffectFly, parentPanel.sortingOrder + 1);

        UIBase.resetUIParticleSize(mExpEffectSpr.transform, 1f);
        UIBase.resetUIParticleSize(mExpEffectBomb.transform, 1f);
        UIBase.resetUIParticleSize(mExpEffectFly.transform, 1f);

        mExpBg.width = mWidth + 2;
        // 10个格
        int width = mWidth - 18;
        int num = width % 10;
        int cellWidth = width / 10;// 相等区域的长度
        if (num > 0)
            cellWidth++;
        num = 1; // 带黄移动的粒子的大小

        int left = -mWidth / 2;
        // Loops over mExpArray but also indexes mExpBars, so both arrays need at least that many
        // entries.
        for (int i = 0; i < mExpArray.Length; i++)
        {
            mExpBars[i].transform.localPosition = Vector3.right * left;
            if (i == mExpArray.Length - 1)
                cellWidth += num;
            mExpBars[i].width = cellWidth;
            // Each flight starts at its bar's centre, then rises from the centre to 20 below the
            // top edge.
            mExpArray[i].first.from = Vector3.right * (left + cellWidth / 2);
            mExpArray[i].first.to = Vector3.zero;

            left += cellWidth + num;

            mExpArray[i].second.from = Vector3.zero;
            mExpArray[i].second.to = Vector3.up * (height / 2 - 20);
        }
    }

    void SetEffectOrder(GameObject obj, int order)
    {
        foreach(Renderer render in obj.GetComponentsInChildren<Renderer>(true))
        {
            render.sortingOrder = order;
        }
    }

    void FixedUpdate()
    {
        long exp = Player.me.GetExp();
        long expMax = Player.me.GetNextLevelExp();
        int lvl = Player.me.GetLevel();
        // On the first read, the bar snaps to the player's values. On a later level change, the
        // target becomes the old maximum, so the bar fills to full before LevelUp.
        if (mCurLvl != lvl)
        {
            if (mCurLvl == 0)
            {
                SetSpriteImme();
            }
            else
            {
                exp = mTotalExp;
            }
        }
        if (mCurLvl != 0)
        {
            if (mCurExp != exp || mTotalExp != expMax)
            {
                if (!mBeginAnim)
                {
                    // A gap of over 30% of the level that ends exactly at the maximum is shown at
                    // once. Otherwise the value steps by a quarter of the level per second, with a
                    // minimum of 1. Example: a maximum of 1000 and a 0.02 s fixed step add 5 per
                    // tick, so an empty bar fills in 4 s.
                    float rate = (exp - mCurExp) / (float)mTotalExp;
                    if (rate > 0.3f && exp == mTotalExp)
                    {
                        // 差值比较大，又有到最大值的标记，就一次性显示
                        mCurExp = exp;
                    }
                    else
                    {
                        mCurExp += (long)Mathf.Max(mTotalExp * Time.fixedDeltaTime * 0.25f, 1);
                        // Reaching or passing the target clamps the value to it, which also snaps
                        // down at once when experience fell, and the glow is hidden.
                        if (mCurExp >= exp)
                        {
                            mCurExp = exp;
                            mExpEffectSpr.SetActive(false);
                        }
                        else
                        {
                            if (!mExpEffectSpr.activeSelf)
                            {
                                mExpEffectSpr.SetActive(true);
                            }
                            // The glow sits at the shown fraction across a bar centred on 0, so
                            // half full on a 1280-wide bar puts it at 0.
                            mExpEffectSpr.transform.localPosition = Vector3.right * (mWidth * (mCurExp / (float)mTotalExp) - mWidth / 2);
                        }
                    }
                    SetSprite(mCurExp / (float)mTotalExp);
                    mExpLabel.text = string.Format("{0}/{1}", mCurExp, mTotalExp);
                    // LevelUp is called on each tick while the bar is full, until the animation
                    // flag is set; its own check prevents a second start.
                    if (mCurExp == mTotalExp)
                    {
                        LevelUp();
                    }
                }
            }
            else
            {
                if (mExpEffectSpr.activeSelf)
                    mExpEffectSpr.SetActive(false);
            }
        }
        if (mBeginAnim)
        {
            // Drains 40% per second, about 2.5 s from full, clamped so that the fill stops at 0;
            // the glow tracks the drained part.
            float speed = Time.fixedDeltaTime * 0.4f;
            if (speed > mFillAmount)
                speed = mFillAmount;
            mFillAmount -= speed;
            SetSprite(mFillAmount, true);
            mExpEffectSpr.transform.localPosition = Vector3.right * (mWidth * (1 - mFillAmount) - mWidth / 2);
            if (mFillAmount <= 0)
            {
                mExpEffectSpr.SetActive(false);
            }
        }
    }

    void SetSprite(float fill, bool invert = false)
    {
        // Scales the fill to ten bars: full bars take the integer part and the next bar gets the
        // fraction. Example: 0.37 fills bars 0 to 2, sets bar 3 to 0.7 and leaves the rest empty.
        // Inverted, 0.37 becomes 6.3, so bars 0 to 5 get 0, bar 6 gets 0.7 and the rest get 1.
        fill = (invert ? 1 - fill : fill) * 10;
        int fullBars = (int)(fill / 1);
        // A fill of 1 gives fullBars 10 and mod 0, so every bar is full and none is partial.
        if (fullBars >= 10)
            fullBars = 10;
        float mod = fill % 1;
        mod = invert ? 1 - mod : mod;
        for (int i = 0; i < mExpBars.Length; i++)
        {
            if (i < fullBars)
            {
                mExpBars[i].fillAmount = invert ? 0 : 1;
            }
            else if (i == fullBars)
            {
                mExpBars[i].fillAmount = mod;
            }
            else
            {
                mExpBars[i].fillAmount = invert ? 1 : 0;
            }
        }
    }

    /// <summary>
    /// Reads experience, maximum and level straight from the player and draws them without
    /// animation; BeginAnim calls it last to adopt the new level.
    /// </summary>
    void SetSpriteImme()
    {
        mCurExp = Player.me.GetExp();
        mTotalExp = Player.me.GetNextLevelExp();
        mCurLvl = Player.me.GetLevel();
        mExpLabel.text = string.Format("{0}/{1}", mCurExp, mTotalExp);
        SetSprite(mCurExp / (float)mTotalExp);
    }

    void OnEnable()
    {
        // Clears any inverted state and the animation flag, because a level-up cut off by
        // deactivation never reaches its own reset.
        SetExpBarInvertFill(false);
        if (Player.me.GetNpc() != null)
        {
            SetSpriteImme();
        }
        mBeginAnim = false;
    }

    void OnDisable()
    {
        // Tears down any flight in progress and zeroes the burst count.
        if (mFlyObj.activeSelf)
        {
            for (int i = 0; i < mExpArray.Length; i++)
            {
                mExpArray[i].first.gameObject.SetActive(false);
            }
            mBombCount = 0;
            mExpEffectBomb.SetActive(false);
            mFlyObj.SetActive(false);
        }
        mExpEffectFly.SetActive(false);
        mExpEffectSpr.SetActive(false);
    }

    void FlyEffect(UIExpArrary ui)
    {
        // A segment keeps its particle across restarts. It takes one from the pool only when it
        // has none, and parents it to the second tween so that it rides along.
        if (!ui.effect)
        {
            ui.effect = GetFlyEffect();
            ui.effect.transform.parent = ui.second.transform;
            ui.effect.transform.localPosition = Vector3.zero;
            ui.effect.SetActive(true);
        }

        ui.second.enabled = true;
        ui.first.enabled = true;
        ui.first.gameObject.SetActive(true);
    }

    GameObject GetFlyEffect()
    {
        GameObject obj = null;
        if (mFlyEffectPool.Count > 0)
        {
            obj = mFlyEffectPool.Dequeue();
        }
        else
        {
            obj = GameObject.Instantiate(mExpEffectFly);
        }
        return obj;
    }

    void ResetFlyEffect(UIExpArrary ui)
    {
        // Returns the particle to the pool and rewinds both tweens so that the segment can fly
        // again.
        if (ui.effect)
        {
            ui.effect.gameObject.SetActive(false);
            mFlyEffectPool.Enqueue(ui.effect);
            ui.effect = null;
        }

        ui.first.enabled = false;
        ui.first.ResetToBeginning();
        ui.second.enabled = false;
        ui.second.ResetToBeginning();
        ui.first.gameObject.SetActive(false);
    }

    void SetExpBarInvertFill(bool fill)
    {
        for (int i = 0; i < mExpBars.Length; i++)
        {
            mExpBars[i].invert = fill;
        }
    }

    public void LevelUp()
    {

        // Skips the start when a drain is running or flights are still visible.
        if (!mBeginAnim && !mFlyObj.activeSelf)
        {
            StartCoroutine(BeginAnim());
        }
    }

    IEnumerator BeginAnim()
    {
        mBeginAnim = true;
        // One burst per segment; PlayBomb counts them down.
        mBombCount = mExpArray.Length;
        mFlyObj.SetActive(true);
        SetExpBarInvertFill(true);
        mExpEffectSpr.SetActive(true);
        mFillAmount = 1;
        // Segments 0 and 1 start 0.25 s apart, and FlyOver chains each one to the segment two
        // further on. With ten segments, the even and odd segments fly as two interleaved chains.
        FlyEffect(mExpArray[0]);
        // The delay uses Time.time, so it follows time scale.
        float curTime = Time.time + 0.25f;
        while (curTime - Time.time > 0)
        {
            yield return null;
        }
        FlyEffect(mExpArray[1]);
        while (mBombCount > 0)
        {
            yield return null;
        }
        // After the last burst, restores normal fill and snaps to the new level's values.
        mFlyObj.SetActive(false);
        mExpEffectSpr.SetActive(false);
        mBeginAnim = false;
        SetExpBarInvertFill(false);
        SetSpriteImme();
    }

    void PlayBomb(bool play)
    {
        if (play)
        {
            // Restarts the alpha tween. A burst that is still showing is first hidden and counted
            // as done, so overlapping bursts each decrement the count once.
            TweenAlpha comp = mExpEffectBomb.GetComponent<TweenAlpha>();
            comp.ResetToBeginning();
            comp.enabled = true;
            if (comp.gameObject.activeSelf)
            {
                comp.gameObject.SetActive(false);
                mBombCount--;
            }
            comp.gameObject.SetActive(true);
        }
        else
        {
            // A stop call hides the burst and counts it.
            mExpEffectBomb.SetActive(false);
            mBombCount--;
        }
    }

    public void FlyOver(GameObject obj)
    {
        // The index is the number after the first '_' in the object's name. For example, "x_3"
        // resets segment 3, starts segment 5 and plays a burst, while a negative index only ends
        // the current burst.
        string[] strs = obj.name.Split('_');
        int idx = int.Parse(strs[1]);
        if (idx >= 0)
        {
            ResetFlyEffect(mExpArray[idx]);
            if (idx + 2 < mExpArray.Length)
            {
                FlyEffect(mExpArray[idx + 2]);
            }
            PlayBomb(true);
        }
        else
        {
            PlayBomb(false);
        }
    }
}
