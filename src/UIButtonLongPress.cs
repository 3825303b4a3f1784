using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Button that triggers the onLongPress notification when it is held.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button With LongPress")]
public class UIButtonLongPress : MonoBehaviour
{
    /// <summary>
    /// Event delegates called when the button is long-pressed.
    /// </summary>

    public List<EventDelegate> onLongPress;

    /// <summary>
    /// Called when the button is long-pressed.
    /// </summary>

    protected virtual void OnLongPress()
    {       
        // Runs every delegate in onLongPress in list order.
        EventDelegate.Execute(onLongPress);       
    }
}
