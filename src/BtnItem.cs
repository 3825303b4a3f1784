using UnityEngine;

/// <summary>
/// A sub category button of the achievement window (one achievement type under a system). Picking
/// it shows its selection mask, clears the other buttons of the same list and tells the window
/// above through OnBtnItemSelected(BtnItem).
/// </summary>
public class BtnItem : MonoBehaviour
{
    public int nTypeId;
    public UILabel mDesc;
    public UISprite mSelMask;

    /// <summary>
    /// Readies a button cloned from the (hidden) template: shown and not selected.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(true);
        if (mSelMask != null)
            mSelMask.enabled = false;
    }

    public void SelectThis(bool b)
    {
        if (mSelMask != null)
            mSelMask.enabled = b;
        if (!b)
            return;
        if (transform.parent != null)
        {
            BtnItem[] others = transform.parent.GetComponentsInChildren<BtnItem>();
            for (int i = 0; i < others.Length; i++)
            {
                if (others[i] != this)
                    others[i].SelectThis(false);
            }
        }
        SendMessageUpwards("OnBtnItemSelected", this, SendMessageOptions.DontRequireReceiver);
    }

    void OnClick()
    {
        SelectThis(true);
    }
}
