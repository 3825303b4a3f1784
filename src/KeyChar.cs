using UnityEngine;

/// <summary>
/// One key of the pop-up number keypad (IIBShop.UIKeyboard); value is what it types.
/// </summary>
public class KeyChar : MonoBehaviour
{
    public string value;
}
