using UnityEngine;

/// <summary>
/// The windows' all-purpose item view: an icon, a text, and an extra sprite, label and object
/// that each window uses as it needs (a button's lock text, a red dot, a selected mark...).
/// </summary>
public class UIMainGeneralItem : MonoBehaviour
{
    public UISprite mIcon;
    public UILabel mDes;
    public GameObject mExtObj;
    public UISprite mExtSpr;
    public UILabel mExtLabel;

    /// <summary>
    /// Used as a button: enables or disables the item's button and shows the text on it.
    /// </summary>
    public void SetBtnEnable(bool enable, string text)
    {
        UIButton btn = GetComponent<UIButton>();
        if (btn != null)
        {
            btn.isEnabled = enable;
        }
        if (mDes != null)
        {
            mDes.text = text;
        }
    }
}
