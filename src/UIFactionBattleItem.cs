/*
 * Draws one bracket match: the two seat labels, a mask over the loser's half, a connecting line
 * and, in the final, a champion effect. The mask argument is SeatData.State: 0 undecided, 1 first
 * player won, 2 second player won. An empty name shows a waiting placeholder.
 */
using UnityEngine;

public class UIFactionBattleItem : MonoBehaviour
{
    /// <summary>
    /// The value 1 marks the final arena, which uses white placeholder text, plain strike-through
    /// and the champion effect.
    /// </summary>
    public int mArenaNum;

    public UILabel mArenaName;
    public UILabel mUpSeat;//上座位置
    public UILabel mDownSeat;//下坐位置
    public UISprite mFailureMaskSpr;//负方蒙板
    public GameObject mLineObj;
    public GameObject mChampionEffect;

    public void SetInfo(string firstPlayer, string secondPlayer, int mask)
    {
        // The local player's name is recoloured green. The comparison runs on the raw name, before
        // any markup is added.
        if(Player.me.GetPlayerName().Equals(firstPlayer))
        {
            firstPlayer = ItemManager.GetColorStr(firstPlayer, PropQuality.Green, true);
        }
        if (Player.me.GetPlayerName().Equals(secondPlayer))
        {
            secondPlayer = ItemManager.GetColorStr(secondPlayer, PropQuality.Green, true);
        }

        if(string.IsNullOrEmpty(firstPlayer))
        {
            var color = IsLastRound? "[ffffff]" : "[c2a68d]";
            mUpSeat.text = string.Format("{0}{1}[-]", color, "虛位以待");
        }
        else
        {
            if(IsLastRound)
            {
                // In the final, the loser is struck through and the winner gets the champion
                // effect. Earlier rounds strike through the loser in a dimmer colour instead.
                mUpSeat.text = mask == 2 ? string.Format("[s]{0}[/s]", firstPlayer) : firstPlayer;
                if (mask == 1)
                {
                    PlayAnim(mUpSeat.transform);
                }
            }
            else
            {
                if(mask == 2)
                {
                    mUpSeat.text = string.Format("[s][9b5c25]{0}[-][/s]", firstPlayer);
                }
                else
                {
                    mUpSeat.text = string.Format("[572508]{0}[-]", firstPlayer);
                }
            }
        }

        if (string.IsNullOrEmpty(secondPlayer))
        {
            var color = IsLastRound ? "[ffffff]" : "[c2a68d]";
            mDownSeat.text = string.Format("{0}{1}[-]", color, "虛位以待");
        }
        else
        {
            if (IsLastRound)
            {
                mDownSeat.text = mask == 1 ? string.Format("[s]{0}[/s]", secondPlayer) : secondPlayer;
                if (mask == 2)
                {
                    PlayAnim(mDownSeat.transform);
                }
            }
            else
            {
                if (mask == 1)
                {
                    mDownSeat.text = string.Format("[s][9b5c25]{0}[-][/s]", secondPlayer);
                }
                else
                {
                    mDownSeat.text = string.Format("[572508]{0}[-]", secondPlayer);
                }
            }
        }

        if (mask > 0)
        {
            if (mFailureMaskSpr)
            {
                mFailureMaskSpr.gameObject.SetActive(true);
                // Placed over the losing seat. For mask 1 it moves down by half its height onto
                // the lower seat; for mask 2 it moves up onto the upper seat.
                mFailureMaskSpr.transform.localPosition = new Vector3(0, mask == 1? -mFailureMaskSpr.height / 2 : mFailureMaskSpr.height / 2);
            }
            if (mLineObj)
            {
                mLineObj.SetActive(true);
            }
        }
        else
        {
            if (mFailureMaskSpr)
            {
                mFailureMaskSpr.gameObject.SetActive(false);
            }

            if (mLineObj)
            {
                mLineObj.SetActive(false);
            }
        }

        // Set after the first draw. PlayAnim re-enables the tweens only on calls after that.
        IsInit = true;
    }

    /// <summary>
    /// Reparents the single champion effect under the winner's label, so a later call moves it
    /// rather than adding a second one.
    /// </summary>
    void PlayAnim(Transform parent)
    {
        if (mChampionEffect)
        {
            mChampionEffect.transform.parent = parent;
            mChampionEffect.transform.localPosition = Vector3.zero;
            mChampionEffect.SetActive(true);
            if (IsInit)
            {
                var tweens = mChampionEffect.GetComponents<UITweener>();
                foreach (var tween in tweens)
                {
                    tween.enabled = true;
                }
            }
        }
    }

    bool IsLastRound
	{
		get
		{
			return mArenaNum == 1 ;
		}
	}

    bool IsInit { get; set; }
}
