/*
 * Drives one pooled projectile from spawn to removal. MissileManager spawns it, then Load reads
 * template data into it and CopyFromBaseInfo sets its heading and life time. Each frame Update
 * runs four steps in a fixed order: the chain-lightning tick, the handler for the current status,
 * the start-of-flight check and the life-time clock. Once BaseInfo.CurLifeTime reaches
 * StartLifeTime, ProcessDoing switches the missile to flight. During flight ProcessFly adds a step
 * for the current move kind to an accumulated offset, places the object at a reference point plus
 * that offset, and snaps it to the terrain. A collision, a cell whose layer is not 1, or the
 * life-time timer leads to DoVanishImpl, which may cast vanish event skills and hands the object
 * back to MissileManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class Missile : MonoBehaviour
{
    /// <summary>
    /// Effect shown while the missile waits. MissileManager sets it, DoWait plays it, and
    /// DoVanishImpl stops it and clears the reference.
    /// </summary>
    public VisualEffect vfxHold = null;
    /// <summary>
    /// Effect shown while the missile flies. DoFly plays it, and DoVanishImpl stops it and clears
    /// the reference.
    /// </summary>
    public VisualEffect vfxFly = null;
	
	public float destPosX;
    public float destPosY;
    public int CollideRange { get; set; }
    public bool IsAutoExplode { get; set; }
    public float LifeTime { get; set; }
    /// <summary>
    /// Reads and writes the transform's rotation directly, so setting it turns the GameObject. The
    /// movement code takes Direction * Vector3.forward as the heading.
    /// </summary>
    public Quaternion Direction { get { return transform.rotation; } set { transform.rotation = value; } }
    public MissileDefine.eMissileMoveKind MoveKind { get; set; }
    public int MapX { get; set; }
    public int MapY { get; set; }
    public int MapZ { get; set; }
    public int Param1 { get; set; }
    public int Param2 { get; set; }
    /// <summary>
    /// Scratch value for the current flight. For RollBack it marks the turn as done. For Circle and
    /// Helix, a positive value makes Angle turn the other way.
    /// </summary>
    public float TempParam1 { get; set; }
    /// <summary>
    /// RollBack turn time, measured in CurLifeTime seconds and set by IniFlyStatus.
    /// </summary>
    public float TempParam2 { get; set; }
    /// <summary>
    /// Current world position, read live from the transform. Follow compares these values with the
    /// target's position.
    /// </summary>
    public float MpsX { get { return gameObject.transform.position.x; } }
    public float MpsY { get { return gameObject.transform.position.y; } }
    public float MpsZ { get { return gameObject.transform.position.z; } }
    public int m_nRestHitCount { get; set; }
    public int m_nTotleHitCount { get; set; }
    public bool m_bCanReapetDamage { get; set; }
	/// <summary>
	/// Selects the chain-lightning tick in Activate.
	/// </summary>
	bool isChainLighttingSkill = false;
    /// <summary>
    /// Latch for ProcessDoing so that the flight starts only once per life. Init clears it.
    /// </summary>
    bool isStartLifeTimeCondition = false;
    KMISSILE_CHAINLIGHTTING_DATA m_sChainLighttingData = new KMISSILE_CHAINLIGHTTING_DATA();
    KMISSILE_SHAREDAMAGE_DATA m_sShareDamageData = new KMISSILE_SHAREDAMAGE_DATA();
    public MissileBaseInfo BaseInfo = new MissileBaseInfo();
    /// <summary>
    /// Phase rotation for Circle and Helix. It starts from BaseInfo.Direction and turns by 101.25
    /// degrees per second on each flying frame.
    /// </summary>
    public Quaternion Angle = Quaternion.identity;
    /// <summary>
    /// Displacement gathered since the flight began. ProcessFly adds each frame's step and places
    /// the missile at GetRelativePos() plus this sum, so the path stays relative to a launcher that
    /// moves.
    /// </summary>
    Vector3 m_MissileTotalPos = Vector3.zero;
    ParticleSystem.Particle[] m_DestroyParticles = null;
    public MissileRes arrMissileRes = new MissileRes();
    /// <summary>
    /// Clears only per-flight scratch state. TempParam2, LifeTime and the hit counters survive a
    /// pool reuse.
    /// </summary>
    private void Init()
    {
        Param1 = 0;
        Param2 = 0;
        TempParam1 = 0;
        isStartLifeTimeCondition = false;
        m_MissileTotalPos = Vector3.zero;
    }
    /// <summary>
    /// Unity runs this when it creates the component, so a new component starts with the same
    /// scratch state that a reset one gets.
    /// </summary>
    public Missile()
    {
        Init();
    }
    /// <summary>
    /// Prepares a pooled instance for reuse. Besides the scratch state, it stops coroutines, resets
    /// BaseInfo and cancels pending Invoke calls, so a DoVanish scheduled in the previous life
    /// cannot fire on the new missile.
    /// </summary>
    public void ResetData()
    {
        Init();
        StopAllCoroutines();
        CancelInvoke();
        BaseInfo.Reset();
    }
    /// <summary>
    /// Reads the BaseInfo field, which Load has just pointed at the object MissileManager passes
    /// in, so this call comes after Load. LifeTime, already set from the template, is extended by
    /// the time already elapsed: a 2 s template with CurLifeTime 0.5 gives 2.5 s.
    /// </summary>
    public void CopyFromBaseInfo(MissileBaseInfo baseInfo)
    {
        Init();
        Angle = BaseInfo.Direction;
        Direction = BaseInfo.Direction;
        LifeTime += BaseInfo.CurLifeTime;
    }
    /// <summary>
    /// Keeps x and z and sets y to the average height of the grid cell under the missile, or to 0
    /// when there is no cell. With no current map it does nothing.
    /// </summary>
    public void PutOnTerrain()
    {
        GridMapMgr mapMgr = ResourceManager<TextAsset, GridMapMgr>.GetInstance();
        GridMap map = mapMgr.GetCurrGridMap();

        if (map == null)
        {
            return;
        }
        Vector3 pos = transform.position;
        GridData data = map.GetCellAt(pos);
        float height = (data != null) ? data.avgHeight : 0;
        transform.position = new Vector3(pos.x, height, pos.z);
    }
    /// <summary>
    /// Only ids 1 to 2999 get through: this check rejects negatives and values from
    /// MAX_MISSILESTYLE up, and LoadDataFromTemplate rejects 0. BaseInfo is replaced before the
    /// template loads, so the new BaseInfo stays in place even when template loading fails.
    /// </summary>
    public bool Load(MissileBaseInfo baseInfo)
    {
        if (baseInfo.TemplateId < 0 || baseInfo.TemplateId >= MissileDefine.MAX_MISSILESTYLE)
        {
            Debug.LogError("nTemplateId < 0 || nTemplateId >= MissileDefine.MAX_MISSILESTYLEE");
            return false;
        }
        BaseInfo = baseInfo;
        return LoadDataFromTemplate(baseInfo.TemplateId);
    }
    private bool LoadDataFromTemplate(int nTemplateId)
    {
        if (nTemplateId <= 0)
        {
            return false;
        }
        MissileTemplate templateData = MissileManager.Get().GetMissileTemplate(nTemplateId);
        if (templateData == null)
        {
            Debug.LogError("templateData == null");
            return false;
        }
        // Template speed converted to Unity units and scaled by 18. ProcessFly uses it as a
        // per-second speed and multiplies it by Time.deltaTime.
        BaseInfo.Speed = GameUtils.ServerToUnityPosition(templateData.nSpeed) * 18;
        MoveKind = templateData.eMoveKind;
        // Number of seconds after DoFly before the scheduled DoVanish runs.
        LifeTime = GameUtils.ServerToUnityTime(templateData.nLifeTime);
        CollideRange = templateData.nCollidRange;
        m_bCanReapetDamage = templateData.m_bCanReapetDamage;
		BaseInfo.CollidVanish = templateData.nCollidVanish;
        float collideRange = GameUtils.ServerToUnityPosition(CollideRange);
        SphereCollider sphereCollider = GetComponent<SphereCollider>();
        // Both collider shapes become triggers. A CollideRange of 0 keeps whatever size the prefab
        // already has.
        if (sphereCollider != null)
        {
            sphereCollider.isTrigger = true;
            if (CollideRange != 0)
            {
                sphereCollider.radius = collideRange;
            }
        }
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.isTrigger = true;
            if (CollideRange != 0)
            {
                // The range is a half-extent, as it is the sphere's radius, so the box edge is
                // twice the range.
                boxCollider.size = new Vector3(collideRange * 2, collideRange * 2, collideRange * 2);
            }
        }
        return true;
    }
    bool Activate()
    {
        // Missiles that are not chain lightning report success without doing any work.
        if (isChainLighttingSkill)
        {
            return ActivateChainLightting();
        }
        return true;
    }
    void Update()
    {
        // Order matters here. ProcessStatus moves a missile that was already flying before
        // ProcessDoing can start a new flight, so the first movement step comes on the frame after
        // DoFly. CurLifeTime advances last, so every check in this frame uses the old value.
        Activate();
        ProcessStatus();
        ProcessDoing();
        AddCurLifeTime();
    }
    private void AddCurLifeTime()
    {
        BaseInfo.CurLifeTime += Time.deltaTime;
    }
    private void ProcessDoing()
    {
        // A missile with no launcher never starts flying through this path.
        if (BaseInfo.LauncherID == 0)
        {
            return;
        }
        if (IsOverdue()) 
        {
            return;
        }
        // Fires once per life, as soon as CurLifeTime reaches StartLifeTime, unless the missile
        // has already vanished. With StartLifeTime 0 the flight starts on the first Update.
        if (!isStartLifeTimeCondition && BaseInfo.CurLifeTime >= BaseInfo.StartLifeTime && BaseInfo.MissileStatus != MissileDefine.eMissileStatus.MS_DoVanish)
        {
            isStartLifeTimeCondition = true;
            if (IniFlyStatus())
            {
                DoFly();
            }
        }
    }
    private bool IniFlyStatus()
    {
        if (MoveKind == MissileDefine.eMissileMoveKind.MISSILE_MMK_RollBack)
        {
            // Turn time halfway through the flight window. StartLifeTime 1 and LifeTime 3 give 1 +
            // (3 - 1) / 2 = 2, so the missile reverses when CurLifeTime reaches 2.
            TempParam2 = BaseInfo.StartLifeTime + (LifeTime - BaseInfo.StartLifeTime) / 2;
        }
        return true;
    }
    private bool IsOverdue() 
    {
        return false;
    }
    private void ProcessStatus()
    {
        switch (BaseInfo.MissileStatus)
        {
            case MissileDefine.eMissileStatus.MS_DoWait:
                OnWait();
                break;
            case MissileDefine.eMissileStatus.MS_DoFly:
                OnFly();
                break;
            case MissileDefine.eMissileStatus.MS_DoCollision:
                OnCollision();
                break;
            case MissileDefine.eMissileStatus.MS_DoVanish:
                OnVanish();
                break;
        }
    }
    private void ProcessFly()
    {
        switch (MoveKind)
        {
            case MissileDefine.eMissileMoveKind.MISSILE_MMK_Line:
            case MissileDefine.eMissileMoveKind.MISSILE_MMK_Parabola:
                {
                    // Straight travel along the heading at Speed units per second. Parabola moves
                    // the same way in this code.
                    Vector3 dir = Direction * Vector3.forward;
                    m_MissileTotalPos += BaseInfo.Speed * dir * Time.deltaTime;
                    break;
                }
            case MissileDefine.eMissileMoveKind.MISSILE_MMK_RollBack:
                {
                    // TempParam1 marks the turn as done so the 180 degree flip happens only once.
                    if (TempParam1 <= 0 && TempParam2 <= BaseInfo.CurLifeTime)
                    {
                        TempParam1 = 1;
                        Direction *= Quaternion.AngleAxis(180, Vector3.up);
                    }
                    Vector3 dir = Direction * Vector3.forward;
                    m_MissileTotalPos += BaseInfo.Speed * dir * Time.deltaTime;
                    break;
                }
            case MissileDefine.eMissileMoveKind.MISSILE_MMK_Circle:
                {
                    // For Circle, angle is Angle rotated back by this frame's turn, and the new
                    // heading is 90 degrees from it. The step is r times the difference between
                    // the heading vector and angle's forward vector, scaled by Time.deltaTime,
                    // where r = Speed + ServerToUnityPosition(50). TempParam1 then decides which
                    // way Angle turns.
                    Quaternion angle = Angle * Quaternion.AngleAxis(-101.25f * Time.deltaTime, Vector3.up);
                    Direction = angle * Quaternion.AngleAxis(90, Vector3.up);
                    Vector3 oldDir = angle * Vector3.forward;
                    Vector3 newDir = Direction * Vector3.forward;
                    Vector3 oldPos = (BaseInfo.Speed + GameUtils.ServerToUnityPosition(50)) * oldDir;
                    m_MissileTotalPos += ((BaseInfo.Speed + GameUtils.ServerToUnityPosition(50)) * newDir - oldPos) * Time.deltaTime;
                    if (TempParam1 > 0)
                    {
                        Angle *= Quaternion.AngleAxis(101.25f * Time.deltaTime, Vector3.up);
                    }
                    else
                    {
                        Angle *= Quaternion.AngleAxis(-101.25f * Time.deltaTime, Vector3.up);
                    }
                }
                break;
            case MissileDefine.eMissileMoveKind.MISSILE_MMK_Helix:
                {
                    Quaternion angle = Angle * Quaternion.AngleAxis(-101.25f * Time.deltaTime, Vector3.up);
                    Direction = angle * Quaternion.AngleAxis(90, Vector3.up);
                    Vector3 oldDir = angle * Vector3.forward;
                    Vector3 newDir = Direction * Vector3.forward;
                    // Helix repeats the Circle step, but r grows over time by 18 * CurLifeTime /
                    // 128. At CurLifeTime 64 that adds 9 units.
                    Vector3 oldPos = (BaseInfo.Speed + GameUtils.ServerToUnityPosition(50) + 18 * BaseInfo.CurLifeTime / 128) * oldDir;
                    m_MissileTotalPos += ((BaseInfo.Speed + GameUtils.ServerToUnityPosition(50) + 18 * BaseInfo.CurLifeTime / 128) * newDir - oldPos) * Time.deltaTime;
                    if (TempParam1 > 0)
                    {
                        Angle *= Quaternion.AngleAxis(101.25f * Time.deltaTime, Vector3.up);
                    }
                    else
                    {
                        Angle *= Quaternion.AngleAxis(-101.25f * Time.deltaTime, Vector3.up);
                    }
                }
                break;
            case MissileDefine.eMissileMoveKind.MISSILE_MMK_Follow:
                {
                    // Steers on the ground plane toward BaseInfo.FollowNpcID every frame. Within
                    // 0.5 units of the target it returns before moving or re-placing the missile.
                    // If the target is gone, the missile keeps its last heading.
                    Param1 = 0;
                    Npc target = NpcSet.instance.GetNpc(BaseInfo.FollowNpcID);
                    if (target != null)
                    {
                        Vector3 dir = new Vector3(target.MpsX - MpsX, 0, target.MpsZ - MpsZ);
                        Direction = Quaternion.LookRotation(dir);
                        if (dir.magnitude <= 0.5f)
                        {
                            return;
                        }
                    }
                    Vector3 diff = Direction * Vector3.forward;
                    m_MissileTotalPos += BaseInfo.Speed * diff * Time.deltaTime;
                    break;
                }
            // These kinds add no step. The position below is still rebuilt from GetRelativePos, so
            // a missile placed relative to its launcher still moves with the launcher.
            case MissileDefine.eMissileMoveKind.MISSILE_MMK_Stand:
                break;
            case MissileDefine.eMissileMoveKind.MISSILE_MMK_Random:
                break;
            case MissileDefine.eMissileMoveKind.MISSILE_MMK_Motion:
                break;
            case MissileDefine.eMissileMoveKind.MISSILE_MMK_SingleLine:
                break;
        }
        // The position is set outright each frame rather than added to, so m_MissileTotalPos is
        // the only state that carries the path.
        transform.position = (GetRelativePos() + m_MissileTotalPos);
        GridMapMgr mapMgr = ResourceManager<TextAsset, GridMapMgr>.GetInstance();
        GridMap map = mapMgr.GetCurrGridMap();
        // Without a map the missile vanishes and is not placed on the terrain.
        if (map == null)
        {
            DoVanish();
            return;
        }
        Vector3 ps = transform.position;
        int n, m;
        map.GetCellIndex(ps, out n, out m);
        GridData data = map.GetCellAt(n, m);
        // A cell whose layer is not 1 ends the flight, but the terrain snap below still runs on
        // this frame.
        if (data.layer != 1)
        {
            DoVanish();
        }
        PutOnTerrain();
    }
    /// <summary>
    /// MissileManager calls this once the hold effect exists. The effect plays half a unit above
    /// the missile.
    /// </summary>
    public void DoWait()
    {
        BaseInfo.MissileStatus = MissileDefine.eMissileStatus.MS_DoWait;
        PutOnTerrain();
        if (vfxHold != null)
        {
            vfxHold.PlayOn(gameObject, Vector3.up * 0.5f);
        }
    }
    void OnWait()
    {
    }
    void DoFly()
    {
        // Guard so that a repeated call does not restart the effect or the timer.
        if (BaseInfo.MissileStatus == MissileDefine.eMissileStatus.MS_DoFly)
        {
            return;
        }
        BaseInfo.MissileStatus = MissileDefine.eMissileStatus.MS_DoFly;
        PutOnTerrain();
        if (vfxFly != null)
        {
            vfxFly.PlayOn(gameObject, Vector3.up * 0.5f);
        }
        // Drops any DoVanish scheduled earlier and arms a new one LifeTime seconds from now.
        // Invoke finds the method by its name string, so renaming DoVanish breaks this timer.
        CancelInvoke();
        Invoke("DoVanish", LifeTime);
    }
    void OnFly()
    {
        ProcessFly();
    }
    public void DoCollision()
    {
        // A repeated hit while already in the collision state is ignored. CollidVanish 1 vanishes
        // after 0.1 s and 2 vanishes at once. Any other value sets the status to flying directly,
        // without DoFly's effect or timer.
        if (BaseInfo.MissileStatus == MissileDefine.eMissileStatus.MS_DoCollision)
        {
            return;
        }
        if (BaseInfo.CollidVanish == 1)//撞到怪物消失
        {
            BaseInfo.MissileStatus = MissileDefine.eMissileStatus.MS_DoCollision;
            CancelInvoke();
            Invoke("DoVanish", 0.1f);
        }
        else if (BaseInfo.CollidVanish == 2)//撞到怪物爆炸
        {
            BaseInfo.MissileStatus = MissileDefine.eMissileStatus.MS_DoCollision;
            CancelInvoke();
            DoVanishImpl(0);
        }
        else
        {
            BaseInfo.MissileStatus = MissileDefine.eMissileStatus.MS_DoFly;
        }
    }
    void OnCollision()
    {
    }
    void DoVanish()
    {
        DoVanishImpl(0.1f);
    }
    void DoVanishImpl(float delayTime)
    {
        // Runs once per life. Any call after the status becomes MS_DoVanish returns here,
        // whichever of the timer, the collision or the map check came first.
        if (BaseInfo.MissileStatus == MissileDefine.eMissileStatus.MS_DoVanish)
        {
            return;
        }
        Npc launcher = NpcSet.instance.GetNpc(BaseInfo.LauncherID);
        if (launcher != null)
        {
            int vanishId = launcher.skillList.skillAddition.GetVanishSkillAddtionId(BaseInfo.SkillId);
            int vanishLevel = launcher.skillList.skillAddition.GetVanishSkillAdditionLevel(BaseInfo.SkillId);
            // Vanish events are cast only while the launcher still exists, and only if the base
            // info asks for them or the launcher has a vanish addition with a positive id and
            // level.
            if (BaseInfo.IsVanishedEvent || (vanishId > 0 && vanishLevel > 0))
            {
                OnMissileVanish();
            }
        }
        // Effects are stopped and their references dropped, so a reused pooled object starts
        // without them.
        if (vfxFly != null)
        {
            vfxFly.Stop();
            vfxFly = null;
        }
        if (vfxHold != null)
        {
            vfxHold.Stop();
            vfxHold = null;
        }
        BaseInfo.MissileStatus = MissileDefine.eMissileStatus.MS_DoVanish;
        // MissileManager sends the object back to the pool after a 2 second delay. DirectLoadRes
        // later finds this component on it and resets it.
        MissileManager.Get().Remove(BaseInfo.MissileID);
    }
    void OnVanish()
    {
    }
    void OnTriggerEnter(Collider other)
    {
    }
    private void OnMissileVanish()
    {
        // Can cast up to two event skills: first the skill's own vanished skill, then the
        // launcher's vanish addition. Each needs a nonzero id and level, and MissileID is passed
        // as an int.
        Npc launcher = NpcSet.instance.GetNpc(BaseInfo.LauncherID);
        if (launcher == null)
        {
            return;
        }
        FightSkill skill = launcher.skillList.GetFightSkill(BaseInfo.SkillId, BaseInfo.SkillLevel);
        if (skill == null)
        {
            return;
        }
        int eventSkillId = skill.GetVanishedSkillId();
        int eventSkillLevel = skill.GetEventSkillLevel();
        if (eventSkillId != 0 && eventSkillLevel != 0)
        {
            SkillCast.CastEventSkill(BaseInfo.LauncherID, eventSkillId, eventSkillLevel, (int)BaseInfo.MissileID);
        }
        eventSkillId = launcher.skillList.skillAddition.GetVanishSkillAddtionId(BaseInfo.SkillId);
        eventSkillLevel = launcher.skillList.skillAddition.GetVanishSkillAdditionLevel(BaseInfo.SkillId);
        if (eventSkillId != 0 && eventSkillLevel != 0)
        {
            SkillCast.CastEventSkill(BaseInfo.LauncherID, eventSkillId, eventSkillLevel, (int)BaseInfo.MissileID);
        }
    }
    private Vector3 GetRelativePos()
    {
        // Reference point for the flight offset. Born position uses BaseInfo.MpsX and MpsY as
        // world x and z with the current y. Launcher position follows the launcher, and any other
        // type or a missing launcher falls back to the born position.
        if (BaseInfo.MissileRelativeType == eMissileRelativeType.TYPE_BORNPOS)
        {
            return new Vector3(BaseInfo.MpsX, transform.position.y, BaseInfo.MpsY);
        }
        else if (BaseInfo.MissileRelativeType == eMissileRelativeType.TYPE_LAUNCHERPOS)
        {
            Npc NpcLauncher = NpcSet.instance.GetNpc(BaseInfo.LauncherID);
            if (NpcLauncher != null)
            {
                return NpcLauncher.GetPosition();
            }
        }
        return new Vector3(BaseInfo.MpsX, transform.position.y, BaseInfo.MpsY); ;
    }
    private List<uint> __GetNpcSearcher(float nRange)
    {
        return new List<uint>();
    }
    bool StartChainLightting(uint dwFirstColNpc)
    {
        __ColChainLighttingColNpcList(dwFirstColNpc);
        return true;
    }
    bool __ColChainLighttingColNpcList(uint dwFirstColNpc)
    {
        return true;
    }
    bool ActivateChainLightting()
    {
        // Counts down frames. At zero it reloads nInterval, and with one target or none left the
        // chain ends by vanishing.
        m_sChainLighttingData.nRestFrame--;
        if (m_sChainLighttingData.nRestFrame == 0)
        {
            m_sChainLighttingData.nRestFrame = m_sChainLighttingData.nInterval;
            if (m_sChainLighttingData.nRestColNpcCount <= 1)
            {
                DoVanish();
                return true;
            }
            __LighttingLinkPair();
        }
        return true;
    }
    bool __LighttingLinkPair()
    {
        return true;
    }
    public void OnFlyEffectLoaded(GameObject ef)
    {
        // Callback for when the fly effect finishes loading. It hands the launcher's actor to each
        // ClientMissile and ClientMagicField in the effect's hierarchy and enables them, and each
        // ClientMissile also gets this missile. If the launcher is gone, nothing is enabled.
        Npc npc = NpcSet.instance.GetNpc(BaseInfo.LauncherID);
        if (npc == null)
        {
            return;
        }
        ClientMissile[] missle = ef.GetComponentsInChildren<ClientMissile>();
        ClientMagicField[] cmf = ef.GetComponentsInChildren<ClientMagicField>();
        for (int i = 0; i != missle.Length; ++i)
        {
            missle[i].Launcher = npc.GetActor();
            missle[i].enabled = true;
            missle[i].missle = this;
        }
        for (int i = 0; i != cmf.Length; ++i)
        {
            cmf[i].Launcher = npc.GetActor();
            cmf[i].enabled = true;
        }
    }

    /// <summary>
    /// Chain-lightning state: frame countdown and interval, target counts, the ends of the current
    /// link, and room for 10 hit NPC ids.
    /// </summary>
    private class KMISSILE_CHAINLIGHTTING_DATA
    {
        public int nInterval;
        public int nRestColNpcCount;
        public int nTotleNpcCount;
        public int nRestFrame;
        public uint dwCurStartNpcId;
        public uint dwCurEndNpcId;
        public uint[] anColNpc = new uint[10];
    }

    /// <summary>
    /// Shared-damage counterpart of the chain-lightning state, with room for 12 NPC ids.
    /// </summary>
    private class KMISSILE_SHAREDAMAGE_DATA
    {
        public int nInterval;
        public int nRestColNpcCount;
        public int nTotleNpcCount;
        public int nRestFrame;
        public uint[] anColNpc = new uint[12];
    }
}
