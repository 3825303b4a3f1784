/*
 * In-arena notice with three labels describing the local player's standing in the faction battle.
 * Refresh picks the top and middle text by comparing MyRound with CurRound, and Update rewrites
 * the bottom countdown every frame. RefreshDamage overwrites the top two labels with damage totals
 * while the player is fighting. Listeners are registered in OnEnable and removed in OnDisable, so
 * a disabled notice gets no broadcasts.
 */
using UnityEngine;

public class UIFactionBattleNotice : MonoBehaviour
{
    public UILabel mTopLable;
    public UILabel mMidleLabel;
    public UILabel mBottomLabel;
	
	/// <summary>
	/// Start runs after the first OnEnable, so the first activation refreshes twice.
	/// </summary>
	void Start ()
    {
        Refresh();
	}

	void OnEnable()
    {
        RegEvent();
        Refresh();
    }

    void OnDisable()
    {
        UnRegEvent();
    }

    public void RegEvent()
    {
        Messenger.AddListener(MessengerKeyDefine.Key_UpdateFactionBattleData, Refresh);
        Messenger<int, int>.AddListener(MessengerKeyDefine.Key_UpdateFactionBattleDamage, RefreshDamage);
    }

    public void UnRegEvent()
    {
        Messenger.RemoveListener(MessengerKeyDefine.Key_UpdateFactionBattleData, Refresh);
        Messenger<int, int>.RemoveListener(MessengerKeyDefine.Key_UpdateFactionBattleDamage, RefreshDamage);
    }

    void Refresh()
    {
        var remainTime = (int)(FactionBattleMgr.Instance.RemainTime - Time.realtimeSinceStartup);
        remainTime = remainTime < 0 ? 0 : remainTime;

        // A finished event overrides every other case. The bottom label then shows the closing
        // countdown from Update.
        if(FactionBattleMgr.Instance.IsOver)
        {
            mTopLable.text = string.Format("武道會已圓滿結束");
            mMidleLabel.text = string.Format("會場關閉倒計時");
            SetLabelColorAndPosition(false);
            return;
        }

        var roundName = RoundName();

        // MyRound below CurRound means the player lost earlier or is not in the bracket, since
        // MyRound stays 0 then.
        if (FactionBattleMgr.Instance.MyRound < FactionBattleMgr.Instance.CurRound)
        {
            mTopLable.text = string.Format("您沒有獲得{0}參賽資格", roundName);
            mMidleLabel.text = string.Format("請在場內觀摩比賽");
            SetLabelColorAndPosition(false);
        }
        else if (FactionBattleMgr.Instance.MyRound == FactionBattleMgr.Instance.CurRound)
        {
            // Equal rounds mean the player's match is this round. Preparing shows the
            // qualification text, and fighting switches to battle colours and leaves the text to
            // RefreshDamage. A closed event shows the waiting-for-sign-up text.
            if (FactionBattleMgr.Instance.IsOpen)
            {
                if (FactionBattleMgr.Instance.IsPreparing)
                {
                    mTopLable.text = string.Format("您獲得了{0}參賽資格", roundName);
                    mMidleLabel.text = string.Format("請做好比賽准備");
                    SetLabelColorAndPosition(false);
                }
                else
                {
                    SetLabelColorAndPosition(true);
                }
            }
            else
            {
                SetLabelColorAndPosition(false);
                mTopLable.text = "";
                mMidleLabel.text = "等待報名中。。。";
            }
        }
        else
        {
            // MyRound above CurRound: the player has already won this round's match.
            mTopLable.text = "您晉級了下一輪";
            mMidleLabel.text = "請等待其他比賽場次結束";
            SetLabelColorAndPosition(false);
        }
    }

    /// <summary>
    /// Passing true gives the cyan and red gradients used during a fight, and false gives the
    /// orange default. Pivots and positions are the same in both cases.
    /// </summary>
    void SetLabelColorAndPosition(bool battle)
    {
        if(battle)
        {
            mTopLable.color = new Color32(128, 255, 255, 255);
            mTopLable.gradientTop = Color.white;
            mTopLable.gradientBottom = new Color32(0, 150, 255, 255);

            mMidleLabel.color = new Color32(255, 128, 128, 255);
            mMidleLabel.gradientTop = Color.white;
            mMidleLabel.gradientBottom = Color.red;

            mTopLable.pivot = UIWidget.Pivot.Center;
            mMidleLabel.pivot = UIWidget.Pivot.Center;
            mBottomLabel.pivot = UIWidget.Pivot.Center;

            mTopLable.transform.localPosition = new Vector3(0, 28f);
            mMidleLabel.transform.localPosition = new Vector3(0, -2f);
            mBottomLabel.transform.localPosition = new Vector3(0, -32);
        }
        else
        {
            mTopLable.color = Color.white;
            mTopLable.gradientTop = Color.white;
            mTopLable.gradientBottom = new Color32(255, 150, 0, 255);

            mMidleLabel.color = Color.white;
            mMidleLabel.gradientTop = Color.white;
            mMidleLabel.gradientBottom = mTopLable.gradientBottom;

            mTopLable.pivot = UIWidget.Pivot.Center;
            mMidleLabel.pivot = UIWidget.Pivot.Center;
            mBottomLabel.pivot = UIWidget.Pivot.Center;

            mTopLable.transform.localPosition = new Vector3(0, 28f);
            mMidleLabel.transform.localPosition = new Vector3(0, -2f);
            mBottomLabel.transform.localPosition = new Vector3(0, -32); 
        }
    }

    void RefreshDamage(int self, int other)
    {
        // Ignored unless the player is fighting in the current round, so spectators keep their
        // notice text.
        if (FactionBattleMgr.Instance.MyRound == FactionBattleMgr.Instance.CurRound && !FactionBattleMgr.Instance.IsPreparing)
        {
            mTopLable.text = string.Format("我方傷害量：{0}", self);
            mMidleLabel.text = string.Format("敵方傷害量：{0}", other);
        }
    }

    string RoundName()
    {
        // Rounds left after this one. CurRound 4 of 4 gives 0, the final, and 3 gives the
        // semifinal. Round 2 gives 1 << 2 = 4, and round 1 gives 8.
        var index = FactionBattleMgr.TotalRounds - FactionBattleMgr.Instance.CurRound;
        if (index <= 0)
            return "決賽";
        else if (index == 1)
            return "半決賽";
        else
            return string.Format("{0}強賽", 1 << index);
    }

    void Update()
    {
        // Recomputed every frame from the absolute deadline and clamped at 0.
        var remainTime = (int)(FactionBattleMgr.Instance.RemainTime - Time.realtimeSinceStartup);
        remainTime = remainTime < 0 ? 0 : remainTime;
        if (FactionBattleMgr.Instance.IsOver)
        {
            mBottomLabel.text = string.Format("{0:00}:{1:00}:{2:00}", remainTime / 3600, (remainTime % 3600) / 60, remainTime % 60);
            return;
        }
        var roundName = RoundName();
        // Same branches as Refresh. In the equal case nothing is written while the event is
        // closed, so the previous text stays.
        if (FactionBattleMgr.Instance.MyRound < FactionBattleMgr.Instance.CurRound)
        {
            mBottomLabel.text = string.Format("{0}{1} {2:00}:{3:00}:{4:00}", roundName, 
                FactionBattleMgr.Instance.IsPreparing ? "倒計時" : "進行中",   
                remainTime / 3600, (remainTime % 3600) / 60, remainTime % 60);
        }
        else if (FactionBattleMgr.Instance.MyRound == FactionBattleMgr.Instance.CurRound)
        {
            if (FactionBattleMgr.Instance.IsOpen)
            {
                if (FactionBattleMgr.Instance.IsPreparing)
                {
                    mBottomLabel.text = string.Format("{0}倒計時 {1:00}:{2:00}:{3:00}", roundName, remainTime / 3600, (remainTime % 3600) / 60, remainTime % 60);
                }
                else
                {
                    mBottomLabel.text = string.Format("{0}進行中 {1:00}:{2:00}:{3:00}", roundName, remainTime / 3600, (remainTime % 3600) / 60, remainTime % 60);
                }
            }
        }
        else
        {
            mBottomLabel.text = mBottomLabel.text = string.Format("{0:00}:{1:00}:{2:00}", remainTime / 3600, (remainTime % 3600) / 60, remainTime % 60);
        }
    }
}
