using UnityEngine;

/// <summary>
/// A player's head in a list (chat, rankings): the class head sprite, the level, the name and the
/// ability title sprite beside it (hidden for level 0).
/// </summary>
public class UIPlayerHeadInfoBase : MonoBehaviour
{
    public UISprite mHeadSpr;
    public UILabel mLevelLabel;
    public UILabel mNameLabel;
    public UISprite mABTitleBgSpr;

    public void SetHeadInfo(int faction, int level)
    {
        UIHelper.SetJobHeadSprite(mHeadSpr, faction);
        if (mLevelLabel != null)
            mLevelLabel.text = level.ToString();
    }

    public void SetNameAndABTitle(string name, int abLevel)
    {
        mNameLabel.text = name;
        if (mABTitleBgSpr != null)
        {
            bool show = false;
            if (abLevel > 0)
            {
                AbilityTitle abData = AbilityTitleMgr.Get(abLevel);
                if (abData != null)
                {
                    UIHelper.SetABTitle(mABTitleBgSpr, abData);
                    show = true;
                }
            }
            mABTitleBgSpr.gameObject.SetActive(show);
        }
    }
}
