/*
 * Builds ActorDesc records naming the skeleton, effect, sound and skill asset bundles for player
 * and Npc actors, and hands them to ClientActorMgr to create actors. Player descriptions derive
 * every asset name from the two-digit class id. Npc descriptions derive them from the resource
 * name NpcSetting returns for the template. InitRes separately clones a default NpcRes prefab for
 * an npc whose template lacks resource data.
 */
using UnityEngine;

public class NpcResManager
{
    /// <summary>
    /// Single shared instance, created together with the class.
    /// </summary>
    public static readonly NpcResManager instance = new NpcResManager();
    Object mOriEmptyNpc;

    //用于Npc模版中本身不包含资源信息时取得默认资源
    public NpcRes InitRes(Npc npc)
    {
        // Loads the prefab named "NpcRes" from Resources and clones it. When the Unity truth test
        // on the clone fails, parenting and attaching are skipped and the result is still
        // returned.
        NpcRes res = Object.Instantiate<NpcRes>(Resources.Load<NpcRes>("NpcRes"));
		if (res)
		{
			res.transform.parent = GameClient.Instance.GetSceneActorRoot().transform;
			npc.SetNpcRes(res.gameObject);
		}

        return res;
    }

	/// <summary>
	/// Login variant: uses the "SClass" prefix and the front load queue, and sets no movement or
	/// skill data. E.g. classId 3 gives skeleton "SClass03" in bundle
	/// "actorskeleton/player_03/sclass03", with "SClass03_Vfx" and "SClass03_Sfx" read from that
	/// same bundle.
	/// </summary>
	public ActorDesc CreateLoginPlayerActorDesc(ePlayerDefId classId)
	{
		ActorDesc desc = new ActorDesc();
		desc.name = "localPlayer";
		desc.radius = 0.5f;
		desc.defId = (uint)classId;
        desc.classId = 1;
        string meshName = string.Format("SClass{0:D2}", desc.defId);
		desc.skeletonBuddle = string.Format("actorskeleton/player_{0:D2}/{1}", desc.defId, meshName.ToLower());
        desc.skeletonName = meshName;
		desc.vfxGroup = VisualEffectGroup.Player;
		desc.vfxDefCollectionBundle = desc.skeletonBuddle;
		desc.vfxDefCollectionName = string.Format("SClass{0:D2}_Vfx", desc.defId);
		desc.sfxDefCollectionBundle = desc.skeletonBuddle;
		desc.sfxDefCollectionName = string.Format("SClass{0:D2}_Sfx", desc.defId);
		desc.queue = eAssetLoadQueue.Front;
		return desc;
	}

	public Actor CreateLoginPlayerActor(ePlayerDefId classId, Vector3 pos, Vector3 scale, float deg, object userData = null)
	{
		return ClientActorMgr.GetInstance().Create(CreateLoginPlayerActorDesc(classId), pos, scale, deg, userData, true);
	}

    /// <summary>
    /// In-game variant with movement values, a fixed id of 1 and skill data; e.g. defId 7 gives
    /// "Class07", bundle "actorskeleton/player_07/class07" and skill data "Class07_Skill".
    /// </summary>
    public ActorDesc CreatePlayerActorDesc(ePlayerDefId classId)
    {
        ActorDesc desc = new ActorDesc();
        desc.name = "localPlayer";
        desc.radius = 0.5f;
        desc.moveSpeed = 8;
        desc.rotateSpeed = 720;
        desc.jumpDistance = 24;
        desc.jumpSpeed = 13;
        desc.id = 1;
        desc.defId = (uint)classId;
        desc.classId = 1;
        string meshName = string.Format("Class{0:D2}", desc.defId);
        desc.skeletonBuddle = string.Format("actorskeleton/player_{0:D2}/{1}", desc.defId, meshName.ToLower());
        desc.skeletonName = meshName;
        desc.vfxGroup = VisualEffectGroup.Player;
        desc.vfxDefCollectionBundle = desc.skeletonBuddle;
        desc.vfxDefCollectionName = string.Format("Class{0:D2}_Vfx", desc.defId);
        desc.sfxDefCollectionBundle = desc.skeletonBuddle;
        desc.sfxDefCollectionName = string.Format("Class{0:D2}_Sfx", desc.defId);
        desc.skillDataBundle = desc.skeletonBuddle;
        desc.skillData = string.Format("Class{0:D2}_Skill", desc.defId);
        return desc;
    }

    public Actor CreatePlayerActor(ePlayerDefId classId, Vector3 pos, Vector3 scale, float deg, object userData = null)
    {
        return ClientActorMgr.GetInstance().Create(CreatePlayerActorDesc(classId), pos, scale, deg, userData, true);
    }

    public ActorDesc CreateNpcActorDesc(NpcTemplate template)
    {
        NpcTypeInfo info = NpcSetting.GetNpcTypeInfo(template.res);
        string res = info.resName;

        ActorDesc desc = new ActorDesc();
        desc.name = "npc";
        desc.radius = 0.5f;
        desc.moveSpeed = 8;
        desc.jumpDistance = 1;
        desc.rotateSpeed = 720;
        desc.classId = 2;
        string[] splitNames = res.Split(new char[] { '_' });
        // A name like "Player_05" (case-insensitive prefix, exactly one underscore) gets a
        // per-name folder: bundle "actorskeleton/player_05/player_05_mesh" and skeleton
        // "Player_05_Mesh". Any other name, such as "Wolf", gives bundle "actorskeleton/wolf" and
        // skeleton "Wolf_Mesh".
        if (res.ToLower().StartsWith("player") && splitNames.Length == 2)
        {
            desc.skeletonBuddle = string.Format("actorskeleton/{0}/{1}_mesh", res.ToLower(), res.ToLower());
            desc.skeletonName = string.Format("{0}_Mesh", res);
            desc.name = "robotPlayer";
        }
        else
        {
            desc.skeletonBuddle = "actorskeleton/" + res.ToLower();
            desc.skeletonName = res + "_Mesh";
        }
        desc.allParts = new ActorPartMeshDesc[] { };
        desc.sfxDefCollectionBundle = desc.skeletonBuddle;
        // An empty sfx, vfx or skill entry leaves that collection name null; the others are read
        // from the skeleton bundle.
        desc.sfxDefCollectionName = string.IsNullOrEmpty(info.sfx) ? null : info.sfx + "_Sfx";
        desc.vfxDefCollectionBundle = desc.skeletonBuddle;
        desc.vfxDefCollectionName = string.IsNullOrEmpty(info.vfx) ? null : info.vfx + "_Vfx";
        desc.skillDataBundle = desc.skeletonBuddle;
        desc.skillData = string.IsNullOrEmpty(info.skill) ? null : info.skill + "_Skill";
        desc.vfxGroup = VisualEffectGroup.Npc;
        return desc;
    }

    public Actor CreateNpcActor(Npc npc, Vector3 pos, Vector3 scale, float deg)
    {
        // The npc itself is passed as user data, and the final flag is true unless the template is
        // marked bIsEmptyNpc.
        return ClientActorMgr.GetInstance().Create(CreateNpcActorDesc(npc.templateData), pos, scale, deg, npc, !npc.templateData.bIsEmptyNpc);
    }
}
