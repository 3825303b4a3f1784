/*
 * A row base for team listings that fills the head sprite, job icon and level text from a faction
 * and a level.
 */
using UnityEngine;

public class UITeamItemBase : MonoBehaviour
{
    public UISprite mHeadSpr;

    public UISprite mJobSpr;

    public UILabel mLvlLabel;

    public UIButton mBtn;

    public UILabel mBtnLabel;

    public void InitBaseInfo(int faction, int lvl)
    {
        UIHelper.SetJobHeadSprite(this.mHeadSpr, faction);
        UIHelper.SetJobSmallIcon(this.mJobSpr, faction);
        this.mLvlLabel.text = lvl.ToString();
    }
}
