using System;

/// <summary>
/// What an actor is built from: its name, size and movement values, the skeleton to load and the
/// effect, sound and skill collections that go with it. NpcResManager fills one per player or
/// npc; cut scenes keep them in the scene.
/// </summary>
[Serializable]
public class ActorDesc
{
    public string name;
    public int id;
    public uint defId;
    /// <summary>
    /// 1 for players, 2 for npcs.
    /// </summary>
    public int classId;
    public float radius;
    public float moveSpeed;
    public float rotateSpeed;
    public float jumpDistance;
    public float jumpSpeed;
    /// <summary>
    /// Animator speed of the actor.
    /// </summary>
    public float moveRate = 1f;

    public string skeletonBuddle;
    public string skeletonName;
    public ActorPartMeshDesc[] allParts;

    public VisualEffectGroup vfxGroup;
    public string vfxDefCollectionBundle;
    public string vfxDefCollectionName;
    public string sfxDefCollectionBundle;
    public string sfxDefCollectionName;
    public string skillDataBundle;
    public string skillData;

    public eAssetLoadQueue queue;
}
