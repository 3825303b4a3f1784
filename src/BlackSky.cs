using UnityEngine;

/// <summary>
/// Darkens the scene while a task plot asks for night, by turning the ambient light down, and
/// gives the scene its light back after.
/// </summary>
public static class BlackSky
{
    static bool mDark;
    static Color mSavedAmbient;

    public static void BeginDark()
    {
        if (mDark)
        {
            return;
        }
        mDark = true;
        mSavedAmbient = RenderSettings.ambientLight;
        RenderSettings.ambientLight = Color.black;
    }

    public static void EndDark()
    {
        if (!mDark)
        {
            return;
        }
        mDark = false;
        RenderSettings.ambientLight = mSavedAmbient;
    }
}
