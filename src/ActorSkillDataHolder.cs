/*
 * Runtime lookup tables built from an ActorSkillData asset. Init replaces all three dictionaries
 * with new ones and fills them by entry name, so it must run before any lookup.
 */
using System.Collections.Generic;

public class ActorSkillDataHolder
{
    public Dictionary<string, ActorSkillSerializableClass.HitTarget> hitTarget;
    public Dictionary<string, ActorSkillSerializableClass.DashToTarget> dashToTarget;
    public Dictionary<string, ActorSkillSerializableClass.HitAll> hitAll;

    public void Init( ActorSkillData data )
    {
        hitTarget = new Dictionary<string, ActorSkillSerializableClass.HitTarget>();
        dashToTarget = new Dictionary<string, ActorSkillSerializableClass.DashToTarget>();
        hitAll = new Dictionary<string, ActorSkillSerializableClass.HitAll>();

        data.ToDict( data.hitTarget, hitTarget );
        data.ToDict( data.dashToTarget, dashToTarget );
        data.ToDict( data.hitAll, hitAll );
    }
}
