using UnityEngine;

/// <summary>
/// The part of the gem synthesis window that both its pages share; it sits at one place for the
/// normal page and at another for the quick page (both set on the view).
/// </summary>
public class UIGemCommonUI : MonoBehaviour
{
    public Vector3 mNormalPos;
    public Vector3 mFastPos;

    public void SetUiPosition(bool normal)
    {
        transform.localPosition = normal ? mNormalPos : mFastPos;
    }
}
