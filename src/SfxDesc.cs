using System;

/// <summary>
/// How a sound plays: volume, 2D/3D blend and distances, looping, how many copies of it may play
/// at once and how soon it may play again, and whether it follows its bound object.
/// </summary>
[Serializable]
public struct SfxDesc
{
    public float volume;
    // 0 plays it flat (2D), 1 fully placed in the world with min and max distance.
    public float spatialBlend;
    public float minDistance;
    public float maxDistance;
    public bool loop;
    public int maxPlayCnt;
    // Seconds before the same sound may start again.
    public float cooldown;
    // Stop the sound when its bound object is hidden.
    public bool bindActive;
    public bool bindRotation;
    // Start the sound once its clip arrives when Play came before the clip was loaded.
    public bool playEventIfNotLoad;
}
