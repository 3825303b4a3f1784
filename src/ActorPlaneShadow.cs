using UnityEngine;

/// <summary>
/// The planar shadow actors cast on the ground: whether it is drawn and the direction of the
/// light, which each map sets from its settings when it is loaded.
/// </summary>
public static class ActorPlaneShadow
{
    public static bool open = true;

    /// <summary>
    /// Normalised; (0,-1,1) normalised until a map sets its own.
    /// </summary>
    public static Vector3 ShadowDirection = new Vector3(0f, -0.70710677f, 0.70710677f);

    public static void SetShadowDirection(Vector3 dir)
    {
        ShadowDirection = dir.normalized;
    }
}
