/*
 * Bracket window showing every seat from FactionBattleMgr plus a title countdown for the current
 * phase. It redraws whenever the manager broadcasts Key_UpdateFactionBattleData, listening only
 * between OpenWindow and CloseWindow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFactionBattle : UIBase
{
    public UILabel mTitleLabel;
    public UIFactionBattleItem[] mArenas;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        Messenger.AddListener(MessengerKeyDefine.Key_UpdateFactionBattleData, Refresh);

        Refresh();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        Messenger.RemoveListener(MessengerKeyDefine.Key_UpdateFactionBattleData, Refresh);
    }

    void Refresh()
    {
		var datas = FactionBattleMgr.Instance.GetAllSeatDatas();
		// Seats arrive flattened round by round, so mArenas must be ordered the same way. Seats
		// beyond mArenas.Length are skipped.
		for(var i = 0 ; i < datas.Length; ++i)
		{
			if(i < mArenas.Length)
			{
				mArenas[i].SetInfo(datas[i].FirstPlayer, datas[i].SecondPlayer, datas[i].State);
			}
		}

        // Stopping first keeps only one countdown running after repeated updates.
        StopAllCoroutines();
        StartCoroutine(StartCountDown());
    }

    IEnumerator StartCountDown()
    {
        var msg = FactionBattleMgr.Instance.DisplayMsg;
        if(string.IsNullOrEmpty(msg))
        {
            mTitleLabel.text = string.Format("[f7d475]比賽還未開始[-]", msg);
        }
        else
        {
            while (true)
            {
                // RemainTime is an absolute deadline, so the seconds left are recomputed each
                // tick, clamped at 0 and shown as HH:MM:SS; for example, 3725 gives 01:02:05. The
                // loop ends once the value reaches 0.
                var remainTime = (int)(FactionBattleMgr.Instance.RemainTime - Time.realtimeSinceStartup);
                remainTime = remainTime < 0 ? 0 : remainTime;
                mTitleLabel.text = string.Format("[f7d475]{3}[-]\n{0:00}:{1:00}:{2:00}", remainTime / 3600, (remainTime % 3600) / 60, remainTime % 60, msg);
                if (remainTime <= 0) break;

                yield return new WaitForSeconds(1);
            }
        }
    }
}
