using System;

/// <summary>
/// Entries of an actor's skill data asset (ActorSkillData): what a named hit event of an
/// animation does. ActorSkillDataHolder keys them by name for ActorCallback.
/// </summary>
public static class ActorSkillSerializableClass
{
    [Serializable]
    public class WithKeyName
    {
        public string name;
    }

    /// <summary>
    /// Common to the hits: effect and sound on the hit, camera shake and time slow-down.
    /// </summary>
    [Serializable]
    public class HitBase : WithKeyName
    {
        public float radius;
        public string vfxHitName;
        public string sfxHitName;
        public int shakeCnt;
        public float shakeTime;
        public float shakeMag;
        public float timeSlowDuration;
        public float timeSlowPercent;
    }

    /// <summary>
    /// Hits the actor's current target when it is within reach.
    /// </summary>
    [Serializable]
    public class HitTarget : HitBase
    {
    }

    /// <summary>
    /// Hits every actor within radius of the caster.
    /// </summary>
    [Serializable]
    public class HitAll : HitBase
    {
    }

    [Serializable]
    public class DashToTarget : WithKeyName
    {
    }
}
