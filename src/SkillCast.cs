using UnityEngine;

/// <summary>
/// What a skill does on this client when it goes off. The server decides hits, damage and the
/// states put on targets and syncs them; here passive and aura skills put their own state on
/// their caster, and the missiles the server announces are made from their skill's missile
/// template.
/// </summary>
public static class SkillCast
{
    /// <summary>
    /// A level below 0 takes the caster's own level of the skill.
    /// </summary>
    public static void Cast(uint launcherId, int skillId, CMD_PARAM param, int level, bool passive)
    {
        Npc npc = NpcSet.instance.GetNpc(launcherId);
        if (npc == null)
        {
            return;
        }
        if (level < 0)
        {
            level = npc.skillList.GetSkillLevel(skillId);
        }
        FightSkill skill = npc.skillList.GetFightSkill(skillId, level);
        if (skill == null)
        {
            return;
        }
        if (passive || skill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_PASSIVITYSTATE || skill.IsAura())
        {
            npc.SetStateSkillEffect((int)launcherId, skillId, level, skill.GetStateMagic());
        }
    }

    /// <summary>
    /// A skill a missile sets off (on start, flight or vanish).
    /// </summary>
    public static void CastEventSkill(uint launcherId, int skillId, int level, int missileId)
    {
        Cast(launcherId, skillId, new CMD_PARAM((int)launcherId), level, false);
    }

    public static void CreateMissile(MissileGenerateInfo info)
    {
        MissileBaseInfo baseInfo = new MissileBaseInfo();
        baseInfo.MissileID = info.nMissileId;
        baseInfo.LauncherID = info.nNpcId;
        baseInfo.SkillId = info.nSkillId;
        baseInfo.SkillLevel = info.nSkillLevel;
        baseInfo.MpsX = info.nSrcX;
        baseInfo.MpsY = info.nSrcY;
        baseInfo.Direction = info.vDirection;
        baseInfo.StartLifeTime = GameUtils.ServerToUnityTime(info.nWaitTime);
        // A cast on an NPC follows it.
        baseInfo.FollowNpcID = info.param.type == -1 ? (uint)info.param.x : 0;
        baseInfo.TemplateId = info.refSkill.GetMissileTemplateId();
        baseInfo.sRelation = info.refSkill.GetTargetRelation();
        MissileTemplate template = MissileManager.Get().GetMissileTemplate(baseInfo.TemplateId);
        if (template != null)
        {
            baseInfo.Speed = GameUtils.ServerToUnityPosition(template.nSpeed);
            baseInfo.CollidVanish = template.nCollidVanish;
        }
        MissileManager.Get().Add(baseInfo);
    }

    /// <summary>
    /// A missile already flying when the client first sees it.
    /// </summary>
    public static void CreateMissile(Networking.KfightskillKgSyncMissile data)
    {
        FightSkill skill = FightSkillManager.instance.GetSkill(data.nSkillId, data.nSkillLevel);
        if (skill == null)
        {
            return;
        }
        MissileBaseInfo baseInfo = new MissileBaseInfo();
        baseInfo.MissileID = data.dwMissileId;
        baseInfo.LauncherID = data.dwLauncherId;
        baseInfo.SkillId = data.nSkillId;
        baseInfo.SkillLevel = data.nSkillLevel;
        Vector3 src = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, data.nSrcX, data.nSrcY);
        baseInfo.MpsX = src.x;
        baseInfo.MpsY = src.z;
        baseInfo.Direction = GameUtils.ServerToUnityDirection(data.nDir);
        baseInfo.StartLifeTime = GameUtils.ServerToUnityTime(data.nWaitTime);
        baseInfo.Speed = GameUtils.ServerToUnityPosition(data.nSpeed);
        baseInfo.FollowNpcID = data.dwFollowNpcID;
        baseInfo.CollidVanish = data.bCollideVanish ? 1 : 0;
        baseInfo.TemplateId = skill.GetMissileTemplateId();
        baseInfo.sRelation = skill.GetTargetRelation();
        MissileManager.Get().Add(baseInfo);
    }
}
