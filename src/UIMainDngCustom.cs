/*
 * Keeps at most one of the UILink's linked panels visible, picking it by a MapType's name.
 */
using UnityEngine;

public class UIMainDngCustom : MonoBehaviour
{
    UILink uilink;
    void Awake()
    {
        uilink = gameObject.GetComponent<UILink>();
    }

    public void CloseAll()
    {
        if (uilink == null)
            return;
        
        for (int i = 0; i < uilink.links.Length; i++)
        {
            uilink.links[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The lookup key is mt.ToString(), so a panel's link name must equal the enum member name.
    /// </summary>
    public bool ContainsCustom(MapType mt)
    {
        return uilink.Get(mt.ToString()) != null;
    }

    public void OpenCustom(MapType mt)
    {
        GameObject targetGo = uilink.Get(mt.ToString());
        // Unknown types leave every panel as it is and only log an error.
        if (targetGo)
        {
            targetGo.SetActive(true);
            for (int i = 0; i < uilink.links.Length; i++)
            {
                GameObject go = uilink.links[i].gameObject;
                if (go.activeSelf && go != targetGo)
                {
                    go.SetActive(false);
                }
            }
            return;
        }

        Debug.LogError("UIMainDngCustom:OpenCustom Failed , " + mt.ToString());
    }
}
