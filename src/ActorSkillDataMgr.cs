/*
 * Resource manager for skill data assets; initialisation sets its zero-reference count limit to
 * 32.
 */
using UnityEngine;

public class ActorSkillDataMgr : ResourceManager<ScriptableObject, ActorSkillDataMgr> {

    protected override void OnInitManager( out ResManagerInitDesc desc )
    {
        desc = new ResManagerInitDesc();
        desc.maxZeroRefCnt = 32;
    }

}
