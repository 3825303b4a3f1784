using UnityEngine;

/// <summary>
/// The ability title shown beside a player's name: its sprite from the title atlas (the label
/// stays hidden), nothing for level 0.
/// </summary>
public class ABTitleLabel : MonoBehaviour
{
    public UILabel mLabel;
    public UISprite mSprite;

    public void UpdateABTitle(int abLevel)
    {
        bool show = abLevel > 0 && UIHelper.SetABTitle(mLabel, mSprite, abLevel);
        mSprite.gameObject.SetActive(show);
    }
}
