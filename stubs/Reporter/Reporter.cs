// Stands in for the Reporter asset-store script, the in-game log viewer (there is no screen to draw it
// on here): one component on its own object, which keeps whether its log view was asked to show.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    static Reporter instance;

    public bool show;

    public static Reporter Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("Reporter");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Reporter>();
            }
            return instance;
        }
    }

    public void ShowLog()
    {
        show = true;
    }
}
