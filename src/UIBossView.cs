/*
 * Plays a two-stage boss intro. UIBossViewData.Open sets a static flag and opens the window with
 * the boss name and description. Start then plays tween group 0, waits mWaitTime seconds and plays
 * group 1. IsOpen stops a second Open from opening another window while one is shown, and
 * UIBossViewData.Close clears it.
 */
using System.Collections;
using UnityEngine;

public class UIBossView : UIBase
{
    public float mWaitTime = 2.5f;
    public UIPlayTween mPlayTween;
    public GameObject mSpriteScale;
    public UILabel mBossName;
    public UILabel mBossDes;
    public UILabel mBattlePoint;

    private IEnumerator Start()
    {
        // If UIBossViewData.Close ran before Start, the flag is already false and the window
        // closes itself at once.
        if (!UIBossViewData.IsOpen)
        {
            Close();
            yield break ;
        }
        UIBossViewData data = uq.mUIData as UIBossViewData;
        if (data != null)
        {
            mBossName.text = data.mBossName;
            // The description is used as a format string with a newline as argument 0, so each {0}
            // in it becomes a line break.
            mBossDes.text = string.Format(data.mBossDes, '\n');
        }
        // Scales the sprite's parent uniformly in x and y by the ratio of the current screen width
        // to the design width.
        float screenScale = ScreenInfo.Instance.mScreenWidth / ScreenInfo.mDevelopWidth;
        mSpriteScale.transform.parent.localScale = new Vector3(screenScale, screenScale, 1);

        mPlayTween.tweenGroup = 0;
        mPlayTween.Play(true);
        yield return new WaitForSeconds(mWaitTime);
        mPlayTween.tweenGroup = 1;
        mPlayTween.Play(true);
    }

    public void TweenOver(GameObject obj)
    {
        obj.SetActive(false);
    }
}


public class UIBossViewData : UIData
{
    public static bool IsOpen = false;
    public string mBossName;
    public string mBossDes;

    public static void Open(string bossName, string bossDes)
    {
        if (!IsOpen)
        {
            IsOpen = true;
            UIManager.Instance.OpenUI("UIBossView", new UIBossViewData(bossName, bossDes));
        }
    }

    public static void Close()
    {
        IsOpen = false;
        UIBase ui = UIManager.Instance.GetUIByName("UIBossView");
        if (ui)
        {
            ui.Close();
        }
    }

    public UIBossViewData(string bossName, string bossDes)
    {
        mBossName = bossName;
        mBossDes = bossDes;
    }
}
