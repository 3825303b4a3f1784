/*
 * Displays one chat expression on an NGUI sprite, either as a single still frame or as a looping
 * frame animation. SetExpression stores the pack id and data, activates the object and restarts at
 * frame 1. Sprite names are built as "exp_{pack}_{expId}_{frame}" and loaded through
 * DynamicAtlasMgr. Animated expressions run in a coroutine that starts only while the object is
 * active in the hierarchy, and OnEnable restarts it after reactivation. Reset clears the data and
 * hides the item.
 */
using System.Collections;
using UnityEngine;

public class UIChatExpressionItem : MonoBehaviour
{
    public UISprite mExpressionSpr;

    public int CurEmoticonId { get; private set; }
    public ChatExpressionMgr.ChatExpressionData CurExpressionData{ get; private set; }

    void Start()
    {
        if (!mExpressionSpr)
        {
            // Falls back to a UISprite on the same object when none is assigned.
            mExpressionSpr = GetComponent<UISprite>();
        }
    }

    void OnEnable()
    {
        SetExpression();
    }

    public void SetExpression(int emoticonId, int expressionId)
    {
        SetExpression(emoticonId, ChatExpressionMgr.Instance.GetExpressionData(emoticonId, expressionId));
    }

    public void SetExpression(int emoticonId, ChatExpressionMgr.ChatExpressionData expressionData)
    {
        CurEmoticonId = emoticonId;
        // Activating the object can fire OnEnable with the previous data; the SetExpression call
        // below stops that run and starts again with the new data.
        gameObject.SetActive(true);
        CurExpressionData = expressionData;
        mExpressionIndex = 1;
        SetExpression();
    }

    void SetExpression()
    {
        // Stops any earlier animation so that two coroutines never drive the same sprite.
        StopAllCoroutines();
        if (mExpressionSpr && CurExpressionData != null)
        {
            if (CurExpressionData.mExpNum > 1)
            {
                // Coroutines cannot start on an inactive object, so an inactive item waits for
                // OnEnable to start its animation.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(StartAnimation());
                }
            }
            else
            {
                // Still expressions show frame mExpressionIndex, which is 1 after SetExpression or
                // Reset.
                DynamicAtlasMgr.Instance.SetUISprite(mExpressionSpr, string.Format("exp_{0}_{1}_{2}", CurEmoticonId, CurExpressionData.mExpId, mExpressionIndex));
            }
        }
    }

    int mExpressionIndex = 1;
    IEnumerator StartAnimation()
    {
        if (mExpressionSpr && CurExpressionData != null)
        {
            if (CurExpressionData.mExpNum > 1)
            {
                mExpressionIndex = 1;
                float sec = CurExpressionData.mFrameCountPerSec;
                // A zero frame rate falls back to mExpNum frames per second, so one loop lasts one
                // second: 4 frames give 0.25 s per frame, while mFrameCountPerSec 8 gives 0.125 s.
                sec = (sec == 0) ? CurExpressionData.mExpNum : sec;
                sec = 1f / sec;
                // Keeps cycling until the coroutine is stopped, for example by StopAllCoroutines
                // in SetExpression or by the object being deactivated.
                while (CurExpressionData.mExpNum > 1)
                {
                    DynamicAtlasMgr.Instance.SetUISprite(mExpressionSpr, string.Format("exp_{0}_{1}_{2}", CurEmoticonId, CurExpressionData.mExpId, mExpressionIndex));
                    yield return new WaitForSeconds(sec);
                    // Frames are 1-based and wrap after mExpNum, so 3 frames play 1, 2, 3, 1 and
                    // so on.
                    if (++mExpressionIndex > CurExpressionData.mExpNum)
                    {
                        mExpressionIndex = 1;
                    }
                }
            }
        }
    }

    public void Reset()
    {
        if (mExpressionSpr)
        {
            // Clearing the atlas blanks the sprite, so a reused item shows nothing until it is set
            // again.
            mExpressionSpr.atlas = null;
        }
        CurExpressionData = null;
        CurEmoticonId = 0;
        mExpressionIndex = 1;
        gameObject.SetActive(false);
    }
}
