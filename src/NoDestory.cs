using UnityEngine;

/// <summary>
/// Keeps its object when another level is loaded.
/// </summary>
public class NoDestory : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
