/*
 * Carries the spawn data of one missile. MissileManager fills it in, Missile reads it every frame,
 * and Missile updates CurLifeTime and MissileStatus as it flies.
 */
using UnityEngine;

public class MissileBaseInfo
{
    public uint MissileID { get; set; }
    public MissileDefine.eMissileStatus MissileStatus { get; set; }
    public eMissileRelativeType MissileRelativeType { get; set; }
    public float CurLifeTime { get; set; }
    public float StartLifeTime { get; set; }
	public uint LauncherID { get; set; }
    public uint FollowNpcID { get; set; }
	public int TemplateId { get; set; }
    public int CollidVanish { get; set; }
	public float Speed { get; set; }
    public int SkillId { get; set; }//技能Id
    public int SkillLevel { get; set; }//技能等级
    public bool IsVanishedEvent { get; set; }
    public Quaternion Direction { get; set; }
    /// <summary>
    /// Born position on the ground plane: MpsX is world x, and MpsY is used as world z.
    /// </summary>
    public float MpsX { get; set; }
    public float MpsY { get; set; }

	public KNPC_RELATION_SET sRelation { get; set; }
    public MissileBaseInfo()
    {
        Reset();
    }
    /// <summary>
    /// Returns the record to a waiting missile with no id, launcher or skill. MpsX and MpsY keep
    /// their values.
    /// </summary>
    public void Reset()
    {
        MissileID = 0;
        CurLifeTime = 0;
        StartLifeTime = 0;
        LauncherID = 0;
        FollowNpcID = 0;
        TemplateId = 0;
        CollidVanish = 0;
        IsVanishedEvent = false;
        Speed = 0.0f;
        SkillId = 0;
        SkillLevel = 0;
        Direction = Quaternion.identity;
        sRelation = default(KNPC_RELATION_SET);
        MissileStatus = MissileDefine.eMissileStatus.MS_DoWait;
        MissileRelativeType = eMissileRelativeType.TYPE_NONE;
    }
}
