using UnityEngine;

/// <summary>
/// A table whose rows are copies of a template, kept for reuse: ShowChildren hides (or shows) every
/// row, AddChildFromTemplate gives back the row of a name, made from the template the first time.
/// </summary>
public class UITableEx : UITable
{
    public void ShowChildren(bool show)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(show);
        }
    }

    /// <summary>The row called name (a new copy of template when there is none yet), hidden.</summary>
    public GameObject AddChildFromTemplate(GameObject template, string name)
    {
        Transform child = transform.Find(name);
        GameObject go = child != null ? child.gameObject : UIBase.Instantiate(template, transform, name);
        go.SetActive(false);
        return go;
    }
}
