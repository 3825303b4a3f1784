using System;

/// <summary>
/// How a visual effect plays: whether it loops or for how many seconds, and whether it follows
/// its bound object's visibility and rotation.
/// </summary>
[Serializable]
public struct VfxDesc
{
    public bool loop;
    // Seconds; 0 for an effect that does not loop takes the length of its particle system.
    public float duration;
    public bool bindActive;
    public bool bindRotate;
}
