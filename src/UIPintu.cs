/*
 * Runs a puzzle window whose state lives in the Count property. Every assignment reapplies the
 * layout through setCount, and OnFinish is the step that lowers it. OpenWindow takes the task
 * target from UIPintuData before resetting Count to 2.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Puzzle panel counting down from 2. At 1 the moving piece is hidden, at 0 the reward is shown,
/// and closing once solved completes task target mId.
/// </summary>
public class UIPintu : UIBase
{
    /// <summary>
    /// Starts at 3, which no setCount branch handles, until Start or OpenWindow sets it to 2.
    /// </summary>
    private int count = 3;
    public int mId = 2;
    public UISprite fightTexture;
    public UIButton libao;
    private int index;
    public Transform jy;
    public UILabel title;

    void Start()
    {
        Count = 2;
    }
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        UIPintuData data = info.mUIData as UIPintuData;
        if (data != null)
        {
            mId = data.mId;
        }
        Count = 2;
    }


    public override void CloseWindow()
    {
        base.CloseWindow();
        // Runs only when the puzzle has been solved.
        if (count <= 0)
        {
            TaskManager.Instance.SetCompleteTarget(mId);
        }
    }
    

    public void OnFinish()
    {
        // Calls after the reward is shown push count below zero, where setCount does nothing.
        Count -= 1;
    }

    public int Count
    {
        get { return count; }
        // Every assignment reruns setCount even with an unchanged value, so setting 2 again
        // restarts the piece's tween.
        set 
        { 
            count = value;
            setCount();
        }
    }

    void setCount()
    {
        if (count == 2)
        {
            fightTexture.gameObject.SetActive(true);
            jy.gameObject.SetActive(false);
            libao.enabled = false;
            fightTexture.GetComponent<TweenPosition>().ResetToBeginning();
            fightTexture.GetComponent<TweenPosition>().enabled = true;
        }
        else if (count == 1)
        {
            fightTexture.GetComponent<TweenPosition>().enabled = false;
            fightTexture.gameObject.SetActive(false);
        }
        else if (count == 0)
        {
            StartCoroutine(ShowJy());
        }

    }

    /// <summary>
    /// Waits 0.05 seconds, then shows jy, enables the libao button, sets the title text and plays
    /// UI sound 4058.
    /// </summary>
    IEnumerator ShowJy()
    {
        yield return new WaitForSeconds(0.05f);
        jy.gameObject.SetActive(true);
        libao.enabled = true;
        if (title != null)
        {
            title.text = "拼圖完成，點擊任意地方關閉介面。";
        }
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4058);
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Any clicked object whose name contains bg closes the window.
        if (obj.name.Contains("bg"))
        {
            Close();
        }
    }
}
