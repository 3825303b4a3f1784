using System;
using UnityEngine;

/// <summary>
/// Names the parts of a list item (set in the view) so the window can reach them by name.
/// </summary>
public class UILink : MonoBehaviour
{
    /// <summary>One named part: the key it is reached by and its object.</summary>
    [Serializable]
    public class Link
    {
        public string name;
        public GameObject gameObject;
    }

    public Link[] links = new Link[0];

    /// <summary>The linked part of this name, else null.</summary>
    public GameObject Get(string name)
    {
        for (int i = 0; i < links.Length; i++)
        {
            if (links[i] != null && links[i].name == name)
            {
                return links[i].gameObject;
            }
        }
        return null;
    }

    /// <summary>The component of the given type name on the linked part of this name, else null.</summary>
    public Component Get(string name, string type)
    {
        GameObject go = Get(name);
        return go != null ? go.GetComponent(type) : null;
    }

    /// <summary>Logs the keys of the linked parts.</summary>
    public void ShowKeys()
    {
        for (int i = 0; i < links.Length; i++)
        {
            if (links[i] != null)
            {
                Debug.Log(links[i].name);
            }
        }
    }
}
