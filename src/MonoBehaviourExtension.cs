using UnityEngine;

/// <summary>
/// Makes a new copy of a template (an item kept hidden in a list, say) under a parent.
/// </summary>
public static class MonoBehaviourExtension
{
    /// <summary>
    /// Copies the template's object under parent (beside the template when parent is null), with the
    /// template's local place, turn and scale, shown, and returns the copy's component of the
    /// template's kind.
    /// </summary>
    public static Component Clone(this Component template, GameObject parent)
    {
        Transform templateTrans = template.transform;
        Component clone = Object.Instantiate(template, parent != null ? parent.transform : templateTrans.parent);
        Transform t = clone.transform;
        t.localPosition = templateTrans.localPosition;
        t.localRotation = templateTrans.localRotation;
        t.localScale = templateTrans.localScale;
        clone.gameObject.SetActive(true);
        return clone;
    }
}
