/*
 * Runs a multi-question quiz for a task. TaskGuessSetting.Load parses a tab table into the static
 * dicInfo, keyed by Idx, and OpenWindow looks up its entry and shows the questions one at a time.
 * A correct option click marks the answer and starts a one-second wait that FixedUpdate counts
 * down before SetNext moves on. Once the last question is answered, SetNext reports mParam as a
 * completed target and closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskGuessSetting
{
    public class GuessVal
    {
        public string mInfo;
        public int mExp;
        public int mMoney;
        /// <summary>
        /// One string array per question: element 0 is the question text and elements 1 to 4 are
        /// the option labels.
        /// </summary>
        public List<string[]> mMainInfos = new List<string[]>();
        /// <summary>
        /// The correct option for each question, 1-based to match the option button suffix.
        /// </summary>
        public List<int> mRightIdx = new List<int>();
    }
    public static Dictionary<int, GuessVal> dicInfo = new Dictionary<int, GuessVal>();

    public static void Load(byte[] data)
    {
        TabFileEx tabfile = new TabFileEx(data);
        int nMaxRow = tabfile.GetHeight();
        // 从2开始，忽略表头定义和注释
        for (int row = 2; row <= nMaxRow; ++row)
        {
            // Questions are separated by '@' and their parts by '#'; the Right column must hold
            // the same number of '@' entries, or the row is skipped.
            string[] sMains = tabfile.GetString(row, "Main").Split('@');
            if (sMains.Length < 1)
            {
                continue;
            }
            string[] sRights = tabfile.GetString(row, "Right").Split('@');
            if (sRights.Length != sMains.Length)
            {
                continue;
            }

            var guessVal = new GuessVal();
            for (int i = 0; i < sMains.Length; i++)
            {
                guessVal.mMainInfos.Add(sMains[i].Split('#'));
                // int.Parse throws on a non-numeric answer entry.
                guessVal.mRightIdx.Add(int.Parse(sRights[i]));
            }

            int idx = tabfile.GetInteger(row, "Idx");
            guessVal.mInfo = tabfile.GetString(row, "Info");
            guessVal.mExp = tabfile.GetInteger(row, "Exp");
            guessVal.mMoney = tabfile.GetInteger(row, "Money");
            // A repeated Idx makes Add throw, so each Idx must be unique across all rows ever
            // loaded into the static dictionary.
            dicInfo.Add(idx, guessVal);
        }
    }
}
public class UITaskGuess : UIBase
{
    public UILabel mLabTotalExp;
    public UILabel mLabTotalMoney;
    public UILabel mLabTitle;
    public UILabel mLabMain;
    public UILabel mLabInfo;
    public UILabel[] mLabBtns;
    public GameObject[] mRights;

    private int mCurIdx;
    private TaskGuessSetting.GuessVal mCurGuess;

    private bool mStartNext;
    private float mWaitTime;
    /// <summary>
    /// The target passed to SetCompleteTarget when no data overrides it.
    /// </summary>
    private int mParam = 4;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        var data = info.mUIData as UITaskGuessData;
        if (data != null)
        {
            this.SetUI(data.mIdx);
            mParam = data.mParam;
        }
    }

    private void SetUI(int idx)
    {
        if (!TaskGuessSetting.dicInfo.ContainsKey(idx))
        {
            return;
        }
        mCurGuess = TaskGuessSetting.dicInfo[idx];
        mLabInfo.text = mCurGuess.mInfo;
        mLabTotalExp.text = "0";
        mLabTotalMoney.text = "0";
        mCurIdx = 0;
        SetNext();
    }

    private void SetNext()
    {
        mLabTitle.text = string.Format("[572508FF]第 [572508FF]{0}[-]/{1} 題[-]", mCurIdx+1, mCurGuess.mMainInfos.Count); 

        if (mCurGuess.mMainInfos.Count <= mCurIdx)
        {
            TaskManager.Instance.SetCompleteTarget(mParam);
            Close();
            return;
        }

        // The running totals divide by the question count before multiplying, in integers: with
        // mExp 100 and 3 questions, the shown values are 0, 33 and 66.
        mLabTotalExp.text = (mCurGuess.mExp / mCurGuess.mMainInfos.Count * mCurIdx).ToString();
        mLabTotalMoney.text = (mCurGuess.mMoney / mCurGuess.mMainInfos.Count * mCurIdx).ToString();

        var strs = mCurGuess.mMainInfos[mCurIdx];
        mLabMain.text = strs[0];
        for (int i = 1; i <= 4; i++)
        {
            mLabBtns[i-1].text = strs[i];
            mRights[i - 1].SetActive(false);
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        AutoTask.mTaskChange = false;
    }

    public override void OnClickEvent(GameObject go)
    {
        var bb = go.name.Split('_');
        switch (bb[0])
        {
            case "closeBtn":
                this.Close();
                break;
            case "option":
                // Clicks during the post-answer wait are ignored.
                if (mStartNext)
                    return;
                // Option buttons are named option_N with N from 1 to 4, so N-1 indexes mRights.
                int idx = int.Parse(bb[1]);
                if (idx == mCurGuess.mRightIdx[mCurIdx])
                {
                    mStartNext = true;
                    mWaitTime = 1f;
                    mRights[idx-1].SetActive(true);
                    // The index advances now, but SetNext runs only after the wait in FixedUpdate,
                    // so the marked answer stays visible for about a second.
                    ++mCurIdx;                    
                }
                else
                {
                    UIManager.Instance.PushScreenTip("回答錯誤，請重新選擇!");
                }
                break;
        }
    }

    void FixedUpdate()
    {
        if (mStartNext)
        {
            if (mWaitTime <= 0f)
            {
                mStartNext = false;
                SetNext();
            }
            // The check comes before the decrement, so the next question appears on the first tick
            // after the timer reaches zero; inside FixedUpdate, Time.deltaTime returns the fixed
            // step.
            mWaitTime -= Time.deltaTime;
        }
    }
}
