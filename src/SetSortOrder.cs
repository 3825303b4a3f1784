using UnityEngine;

/// <summary>
/// Draws the renderers of its object (an effect, say) in front of the NGUI panel they sit in:
/// their sorting order becomes the panel's plus offset (or offset itself when autoFindNGUIPanel is
/// off or no panel is found).
/// </summary>
public class SetSortOrder : MonoBehaviour
{
    public bool autoFindNGUIPanel;
    public int offset;

    // Start runs after the object has been put under its panel.
    void Start()
    {
        int order = offset;
        if (autoFindNGUIPanel)
        {
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            if (panel != null)
            {
                order += panel.sortingOrder;
            }
        }
        foreach (Renderer render in GetComponentsInChildren<Renderer>(true))
        {
            render.sortingOrder = order;
        }
    }
}
