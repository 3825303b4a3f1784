using UnityEngine;

/// <summary>
/// Marks a button of the quick use bar (set in the view); the bar holds them in mButtonPress.
/// </summary>
public class UIButtonPress : MonoBehaviour
{
}
