using UnityEngine;

/// <summary>
/// The country treasure hunt's progress panel at the top right (TelescopicPanelItem.mCountryGuarding):
/// shows the activity state, the player's country and rank, and the reward of that rank.
/// </summary>
public class CountryGuarding : MonoBehaviour
{
    public UILabel mState;
    public UILabel mCountry;
    public UILabel mRank;
    public UILabel mReward;

    public void Refresh(CountryGuardingData rData, string rState)
    {
        if (mState != null)
            mState.text = rState;
        if (rData == null)
            return;
        if (mCountry != null)
            mCountry.text = rData.country;
        if (mRank != null)
            mRank.text = rData.rank.ToString();
        if (mReward != null)
            mReward.text = rData.rwContent;
    }
}
