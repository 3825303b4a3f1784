using UnityEngine;

/// <summary>
/// The player's keyboard and mouse input on a PC, kept by the joystick beside the touch input.
/// Nothing is called on it yet.
/// </summary>
public class PlayerInputPC : MonoBehaviour
{
}
