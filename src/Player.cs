/*
 * Keeps the client-side state of a player together with the Npc it controls: base and current
 * attribute points, make points, experience, currencies, VIP values, local skill cooldowns and the
 * selected target. Changes to attributes, level and potential are turned into deltas through
 * PlayerSetting tables. Only those differences between old and new table values are added to the
 * Npc's combat stats, so every change must pass through the Change* methods to keep the two in
 * step. Each tick, FixedUpdate runs the automation singletons and then either fires a pending
 * skill or advances auto-pathing. Auto-pathing rests on a destination that MoveToPosition checks
 * against the NavMesh and stores in mAutoPathState, and ProcessAutoPath steers toward it. Server
 * sync handlers overwrite fields and broadcast Messenger keys for UI listeners, and SetNpc must
 * come before most calls because many methods use mNpc without a null check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Networking;
using Relations;

/// <summary>
/// Several members read the static instance me instead of this, so on any other Player instance
/// those members act on me's Npc and state.
/// </summary>
public class Player
{
    /// <summary>
    /// Search radius for FindNearestEnemy and FindNearestNpc, in the units GameUtils.GetNpcDistance
    /// returns; the comparison is strict, so an Npc at exactly 15 is not found.
    /// </summary>
    public const float AttackMaxDistance = 15.000000f;
    public Npc lastDialogNpc { get; set; }
    private Npc _target;
    /// <summary>
    /// An assignment that equals the current value returns at once, so the selection marker is
    /// rebuilt only on a real change. Assigning the player's own Npc stores it without calling
    /// OnSetMyTarget, so no marker update and no Key_SetMyTarget broadcast happen in that case.
    /// </summary>
    public Npc target    {
        get { return _target; }
        set
        {
            if (_target == value)
            {
                return;
            }
            _target = value;
            if (mNpc != value)
            {
                OnSetMyTarget(value);
            }
        }
    }
    /// <summary>
    /// Set only by the constructor; nId exposes it read-only.
    /// </summary>
    private int mId;
    public int nId    {
        get { return mId; }
    }
    /// <summary>
    /// The Npc this player drives; it is null until SetNpc is called.
    /// </summary>
    private Npc mNpc;
    /// <summary>
    /// Skill waiting to be cast once the target is in range; UseClickSkill writes it and
    /// ProcessActiveSkill and InterruptMoveSkill reset it to 0 after use.
    /// </summary>
    public int activeSkillID { get; set; }
    public int communication;
    public bool isFamilyTransPower { get; set; }
    public bool isNewBieJump;
    public bool isNewBieDodge;
    /// <summary>
    /// Ordered list of combo steps for the normal attack. AjustNormalSkill takes the modulo of its
    /// Count and GetCurNormalSkillId indexes into it, so the list must not be empty when either
    /// runs outside the domain-change state.
    /// </summary>
    public List<int> normalSkills = new List<int>();
    /// <summary>
    /// Destination, stop distance, map id and active flag; MoveToPosition writes them and
    /// ProcessAutoPath reads them every tick.
    /// </summary>
    public AutoPathState mAutoPathState = new AutoPathState(1);
    public PlayerTaskValue mTaskValue = new PlayerTaskValue();
    public PlayerTitle mTitle = new PlayerTitle();
    public PlayerWardrobe mWardrobe = new PlayerWardrobe();
    public PlayerPets mPets = new PlayerPets();
    public PlayerCard mCard = new PlayerCard();
    /// <summary>
    /// One NavMeshPath shared by CalculatePath and MoveToPosition and created on first use; each
    /// calculation overwrites the previous result.
    /// </summary>
    NavMeshPath path;
    public List<Vector3> listTargetPosition;
    /// <summary>
    /// Index of the current combo step in normalSkills, paired with the skill id of the step that
    /// was last advanced past (mLastNormalSkillId).
    /// </summary>
    private int mCurNoramlSkillIdx;
    private int mLastNormalSkillId;
    protected long mExp;
    protected long mNextLevelExp;
    protected int mRemainPotential;
    protected int mBagExtendCount;
    protected int mRepExtendCount;
    protected int mMakePoint;
    protected int mMakePointMax;
    private int _mRemainFightSkillPoint;
    /// <summary>
    /// Every assignment broadcasts, including the += in ChangeLevel and the direct writes in
    /// S2CSyncCurPlayer, so listeners fire on each change.
    /// </summary>
    protected int mRemainFightSkillPoint {
        get { return _mRemainFightSkillPoint; }
        set {
            _mRemainFightSkillPoint = value;
            Messenger.Broadcast("Key_RemainFightSkillPoint");
        }
    }
    protected string mGuidString;
    protected int mServerId;
    protected int mGlobalServerGroup;
    protected int mStrength;
    protected int mDexterity;
    protected int mVitality;
    protected int mEnergy;
    protected int mCurStrength;
    protected int mCurDexterity;
    protected int mCurVitality;
    protected int mCurEnergy;
    /// <summary>
    /// Local cooldown end times in seconds of Time.time, keyed by skill id; when an id is present
    /// here, CheckCooldown lets this entry override the skill list's own next-cast time.
    /// </summary>
    private Dictionary<int, float> mCooldownDicts = new Dictionary<int, float>();
    /// <summary>
    /// Ground position for the next UseSkill; UseSkill clears it after each attempt that reaches
    /// the skill list.
    /// </summary>
    private Vector3? mSelectPos;
    public int cashMoney { get; private set; }
    public int saveMoney { get; private set; }
    public int goldMoney { get; private set; }
    public int vipExp { get; private set; }
    public int vipLevel { get; private set; }
    /// <summary>
    /// Non-zero only while the time-limited VIP level from task values is above the permanent
    /// vipLevel.
    /// </summary>
    public int vipTime {	get {
        if (vipTimeLimitLevel > vipLevel)
            return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_VIPTIME);
        return 0;
    } }
    public int vipTimeLimitLevel {
        get { return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_VIPTIMELIMITLEVEL); }
    }
    /// <summary>
    /// The higher of the two VIP levels: permanent 3 with time-limited 5 gives 5, and permanent 5
    /// with time-limited 3 gives 5.
    /// </summary>
    public int curVipLevel {
        get {
            if (vipTimeLimitLevel > vipLevel)
                return vipTimeLimitLevel;
            return vipLevel;
        }
    }
    public int strength           {
        get   { return mStrength           ; }
    }
    public int dexterity          {
        get   { return mDexterity          ; }
    }
    public int vitality           {
        get   { return mVitality           ; }
    }
    public int energy             {
        get   { return mEnergy             ; }
    }
    public int curStrength        {
        get   { return mCurStrength        ; }
    }
    public int curDexterity       {
        get   { return mCurDexterity       ; }
    }
    public int curVitality        {
        get   { return mCurVitality        ; }
    }
    public int curEnergy          {
        get   { return mCurEnergy          ; }
    }
    public int curBattlePoint { get; set; }
    public int mProtectNPC { get; private set; }
    /// <summary>
    /// Fetched on first access. It stays null, and the lookup is retried on each access, until both
    /// the Npc and its actor exist.
    /// </summary>
    private AIBaseController mAIBaseController_;    
    public AIBaseController AIBaseController {
        get
        {
            if (mAIBaseController_ == null)
            {
                Npc npc = GetNpc();
                if (npc != null)
                {

                    var actor = npc.GetActor();
                    if (actor != null)
                    {
                        mAIBaseController_ = actor.AddOrRetrieveAIController();
                    }
                }
            }
            return mAIBaseController_;
        }
        
    }
    public bool IsRide {
        get { return mNpc != null && mNpc.IsRideHorse(); }
    }
    /// <summary>
    /// Player control is blocked while a cut scene plays or a map is loading.
    /// </summary>
    public bool ForbidCtrl {
        get { return CutSceneMgr.GetInstance().IsPlaying || LevelManager.isLoadingMap; }
    }
    private PlayerLifeSkill mLifeSkill = new PlayerLifeSkill();
    public Player(int nId) {
        mId = nId;
    }
    public Npc GetNpc() {
        return mNpc;
    }
    public void SetNpc(Npc npc) {
        mNpc = npc;
    }
    public PlayerLifeSkill GetLifeSkill() {
        return mLifeSkill;
    }
    /// <summary>
    /// Requires an Npc; clears the pending skill as well as the Npc's own command.
    /// </summary>
    public void ClearCommand() {
        activeSkillID = 0;
        GetNpc().ClearCommand();
    }
    /// <summary>
    /// isProcessAI as it was on the previous tick, so FixedUpdate can detect the switch from false
    /// to true.
    /// </summary>
    bool lastPorcessAI = false;
    public float lastAskCheckDeathTime = 0f;
    private bool mIsPlayQte;
    /// <summary>
    /// Resets only the player-side counters and the VIP level. The Npc's derived stats keep
    /// whatever the earlier Change* calls added to them.
    /// </summary>
    public void Release() {
        mStrength = 0;
        mDexterity = 0;
        mVitality = 0;
        mEnergy = 0;
        mCurStrength = 0;
        mCurDexterity = 0;
        mCurVitality = 0;
        mCurEnergy = 0;
        vipLevel = 0;
    }
    /// <summary>
    /// Always passes 0 as the fourth argument to the task value store.
    /// </summary>
    public void SetTaskValue(int groupId, int taskId, int taskValue) {
        mTaskValue.SetTaskValue(groupId, taskId, taskValue, 0);
    }
    /// <summary>
    /// Every player's Npc gets the HUD title data, but only the main player's title record is
    /// updated and the UI is notified.
    /// </summary>
    public void SetCurTitle(byte byGenre, byte byDetail, byte byLevel, uint dwParam) {
        TitleSetting.TitleLevelAttr _titleLevel = TitleSetting.GetTitleLevelAttr(byGenre, byDetail, byLevel);

        mNpc.hudTitleData = _titleLevel;
        if (mNpc.IsMainPlayer())
        {
            mTitle.SetCurTitle(byGenre, byDetail, byLevel, dwParam);
            Messenger.Broadcast("ChangeUIPlayerInfo");
        }
    }
    public int GetTaskValue(int groupId, int taskId) {
        return mTaskValue.GetTaskValue(groupId, taskId);
    }
    public void SetProtectNPC(int npcid) {
        mProtectNPC = npcid;
    }
    public int GetCurMakePoint() {
        return mMakePoint;
    }
    public int GetMaxMakePoint() {
        return mMakePointMax;
    }
    /// <summary>
    /// Keeps the current make points within [0, max]. For example, with current 10 and max 50, a
    /// delta of -15 gives 0 and a delta of +45 gives 55, which is clipped to 50.
    /// </summary>
    public int ChangeCurMakePoint(int delta) {
        if (delta < 0 && -delta > mMakePoint)
            return mMakePoint = 0;
        mMakePoint += delta;
        if (mMakePoint > GetMaxMakePoint())
            mMakePoint = GetMaxMakePoint();
        return mMakePoint;
    }
    /// <summary>
    /// The max can drop to 0 but has no upper bound. When the max goes below the current value, the
    /// current value is lowered to match: max 50 and current 40 with delta -20 give max 30 and
    /// current 30.
    /// </summary>
    public int ChangeMaxMakePoint(int delta) {
        if (delta < 0 && -delta > mMakePointMax)
            return mMakePointMax = 0;
        mMakePointMax += delta;
        if (mMakePoint > mMakePointMax)
            mMakePoint = mMakePointMax;
        return mMakePointMax;
    }
    /// <summary>
    /// Plain assignment; unlike AssignPotential, it sends no UI broadcast.
    /// </summary>
    public void SerRemainPotential(int remain) {
        mRemainPotential = remain;
    }
    public int GetRemainPotential() {
        return mRemainPotential;
    }
    public int GetmBagExtendCount() {
        return mBagExtendCount;
    }
    public int GetRepExtendCount() {
        return mRepExtendCount;
    }
    /// <summary>
    /// The property setter already broadcasts this key, so each call raises
    /// Key_RemainFightSkillPoint twice.
    /// </summary>
    public void SetRemainSkillPoint(int point) {
        mRemainFightSkillPoint = point;
        Messenger.Broadcast("Key_RemainFightSkillPoint");
    }
    public int GetRemainSkillPoint() {
        return mRemainFightSkillPoint;
    }
    /// <summary>
    /// Clamps the base value at zero and passes the delta actually applied to the current value.
    /// For example, with strength 5, a change of -8 becomes -5, leaving base 0 and calling
    /// ChangeCurStrength(-5). The other three base attributes below follow the same pattern.
    /// </summary>
    public void ChangeStrength(int valueChange) {
        if (valueChange == 0)
        {
            return;
        }
        if (valueChange < 0 && -valueChange > mStrength)
        {
            valueChange = -mStrength;
        }
        mStrength += valueChange;
        ChangeCurStrength(valueChange);
    }
    public void ChangeDexterity(int valueChange) {
        if (valueChange == 0)
        {
            return;
        }
        if (valueChange < 0 && -valueChange > mDexterity)
        {
            valueChange = -mDexterity;
        }
        mDexterity += valueChange;
        ChangeCurDexterity(valueChange);
    }
    public void ChangeVitality(int valueChange) {
        if (valueChange == 0)
        {
            return;
        }
        if (valueChange < 0 && -valueChange > mVitality)
        {
            valueChange = -mVitality;
        }
        mVitality += valueChange;
        ChangeCurVitality(valueChange);
    }
    public void ChangeEnergy(int valueChange) {
        if (valueChange == 0)
        {
            return;
        }
        if (valueChange < 0 && -valueChange > mEnergy)
        {
            valueChange = -mEnergy;
        }
        mEnergy += valueChange;
        ChangeCurEnergy(valueChange);
    }

    /// <summary>
    /// Converts the old and new current strength through the faction table, where the level
    /// argument is fixed at 1, and adds only the difference to physical damage. If the table gives
    /// 20 at strength 10 and 30 at 15, raising 10 to 15 adds 10. The lookup uses mCurStrength
    /// before it is overwritten, so the assignment must stay last.
    /// </summary>
    public void ChangeCurStrength(int valueChange) {
        if (valueChange == 0)
        {
            return;
        }
        int curValue = mCurStrength + valueChange;
        if (curValue < 0)
        {
            curValue = 0;
        }
        int changedPhysicsDamage = (int)PlayerSetting.GetStrength2DamagePhysics((byte)mNpc.factionId, 1, curValue) - (int)PlayerSetting.GetStrength2DamagePhysics((byte)mNpc.factionId, 1, mCurStrength);
        mNpc.currentAddPhysicsDamage += changedPhysicsDamage;
        mCurStrength = curValue;
    }
    /// <summary>
    /// Dexterity feeds both defence and a resist bonus shared by all damage types, each as a
    /// difference between table values at the new and old current dexterity.
    /// </summary>
    public void ChangeCurDexterity(int valueChange) {
        if (valueChange == 0)
        {
            return;
        }
        int curValue = mCurDexterity + valueChange;
        if (curValue < 0)
        {
            curValue = 0;
        }
        int changedDefence = (int)PlayerSetting.GetDexterity2Defence((byte)mNpc.factionId, 1, curValue) - (int)PlayerSetting.GetDexterity2Defence((byte)mNpc.factionId, 1, mCurDexterity);
        mNpc.ChangeDefend(changedDefence);
        int changedAllResist = (int)PlayerSetting.GetDexterity2AllResist((byte)mNpc.factionId, 1, curValue) - (int)PlayerSetting.GetDexterity2AllResist((byte)mNpc.factionId, 1, mCurDexterity);
        // Adds the same resist delta to each damage type whose enum value is 0 to 6.
        for (int i= 0; i < 7; ++i)
        {
            mNpc.AddCurResist((DAMAGE_TYPE)i, changedAllResist);
        }
        mCurDexterity = curValue;
    }
    /// <summary>
    /// Energy changes attack rating and the first deadly strike entry, each by the table difference
    /// between the new and old current energy.
    /// </summary>
    public void ChangeCurEnergy(int valueChange) {
        if (valueChange == 0)
        {
            return;
        }
        int curValue = mCurEnergy + valueChange;
        if (curValue < 0)
        {
            curValue = 0;
        }
        int changedAttackRate = (int)PlayerSetting.GetEnergy2AttackRate((byte)mNpc.factionId, 1, curValue) - (int)PlayerSetting.GetEnergy2AttackRate((byte)mNpc.factionId, 1, mCurEnergy);
        mNpc.ChangeAttackRating(changedAttackRate);
        int changedDeadlyStrike = (int)PlayerSetting.GetEnergy2DeadlyStrike((byte)mNpc.factionId, 1, curValue) - (int)PlayerSetting.GetEnergy2DeadlyStrike((byte)mNpc.factionId, 1, mCurEnergy);
        mNpc.deadlyStrike[0].nCurrentDeadlyStrike += changedDeadlyStrike;
        mCurEnergy = curValue;
    }
    /// <summary>
    /// Vitality changes only the Npc's maximum life, by the table difference.
    /// </summary>
    public void ChangeCurVitality(int valueChange) {
        if (valueChange == 0)
        {
            return;
        }
        int curValue = mCurVitality + valueChange;
        if (curValue < 0)
        {
            curValue = 0;
        }
        int changeLifeMax = (int)PlayerSetting.GetVitality2Life((byte)mNpc.factionId, 1, curValue) - (int)PlayerSetting.GetVitality2Life((byte)mNpc.factionId, 1, mCurVitality);
        mNpc.ChangeLifeMax(changeLifeMax);
        mCurVitality = curValue;
    }
    /// <summary>
    /// Linear scan over all known Npcs for the closest living enemy within AttackMaxDistance. It
    /// returns null when none qualifies. On equal distances, the first one met in dictionary order
    /// is kept.
    /// </summary>
    public Npc FindNearestEnemy() {
        Npc enemy = null;
        float minDist = AttackMaxDistance;
        Npc npc;
        foreach (KeyValuePair<uint, Npc> pair in NpcSet.instance.Npcs)
        {
            npc = pair.Value;
            if (NpcRelation.IsEnemy(mNpc, npc) && !npc.IsDead())
            {
                var dist = GameUtils.GetNpcDistance(mNpc, npc);
                if (dist < minDist)
                {
                    minDist = dist;
                    enemy = npc;
                }
            }
        }
        return enemy;
    }
    /// <summary>
    /// Unlike FindNearestEnemy, this excludes the player's own Npc explicitly and does not skip
    /// dead Npcs; the relation set decides alone.
    /// </summary>
    public Npc FindNearestNpc(KNPC_RELATION_SET relation) {
        Npc npcFind = null;
        float minDist = AttackMaxDistance;
        Npc npc;
        foreach (KeyValuePair<uint, Npc> pair in NpcSet.instance.Npcs)
        {
            npc = pair.Value;
            if (npc != mNpc && NpcRelation.CheckRelationSet(mNpc, npc, relation))
            {
                var dist = GameUtils.GetNpcDistance(mNpc, npc);
                if (dist < minDist)
                {
                    minDist = dist;
                    npcFind = npc;
                }
            }
        }
        return npcFind;
    }
    /// <summary>
    /// Same nearest-match scan with a caller-supplied filter that receives (own Npc, candidate),
    /// and with no distance limit.
    /// </summary>
    public Npc FindNpc(System.Func<Npc, Npc, bool> checkFun) {
        Npc npcFind = null;
        float minDist = float.MaxValue;
        Npc npc;
        foreach (KeyValuePair<uint, Npc> pair in NpcSet.instance.Npcs)
        {
            npc = pair.Value;
            if (npc != mNpc && checkFun(mNpc, npc))
            {
                var dist = GameUtils.GetNpcDistance(mNpc, npc);
                if (dist < minDist)
                {
                    minDist = dist;
                    npcFind = npc;
                }
            }
        }
        return npcFind;
    }
    /// <summary>
    /// Restores normal time only if it was slowed, then marks the QTE as playing; StopBulletTime
    /// does the same steps in reverse order.
    /// </summary>
    public void StartBulletTime() {
        if (Time.timeScale < 1f)
        {
            Time.timeScale = 1f;
        }
        mIsPlayQte = true;
    }
    public void StopBulletTime() {
        mIsPlayQte = false;
        if (Time.timeScale < 1f)
        {
            Time.timeScale = 1f;
        }
    }
    /// <summary>
    /// Without an Npc or during a cut scene, nothing runs, not even the automation updates.
    /// </summary>
    public void FixedUpdate() {
        if (mNpc == null)
        {
            return;
        }
        if (CutSceneMgr.GetInstance().IsPlaying)
        {
            return;
        }

        // Goes through the target setter, so a target that is no longer initialised also hides the
        // selection marker.
        if (target != null && !target.IsInit)
        {
            target = null;
        }

        AutoFight.instance.FixedUpdate();
        AutoTask.FixedUpdate();
        AutoMedicine.FixedUpdate();
        AutoAi.instance.FixedUpdate();
        AutoCollect.instance.FixedUpdate();
        AutoProtect.instance.FixedUpdate();
        AutoForcePath.instance.FixedUpdate();
        // A pending skill has priority. The task resumes and the path advances only when
        // ProcessActiveSkill reports that nothing was fired, which includes the tick where it has
        // just called MoveToPosition toward the target.
        if (mNpc.isProcessAI)
        {
            var done = ProcessActiveSkill();
            if (!done)
            {
                //no active skill 
                AutoTask.PauseTask(false);
                ProcessAutoPath();
            }
        }
        else
        {
            AutoTask.PauseTask(true);
        }
        // On the switch from manual control back to AI, MoveToPosition is issued again for the
        // stored destination, so the path is checked from the current position.
        if (lastPorcessAI != mNpc.isProcessAI)
        {
            if (mNpc.isProcessAI)
            {
                ReCalcPath();
            }
            lastPorcessAI = mNpc.isProcessAI;
        }
    }
    /// <summary>
    /// Returns true only when UseSkill was called, whatever UseSkill returned. A target that is
    /// dead or more than 20 units away is dropped; this limit is separate from AttackMaxDistance.
    /// </summary>
    public bool ProcessActiveSkill() {
        if (target != null)
        {
            if (target.IsDead() || GameUtils.GetNpcDistance(mNpc, target) > 20)
            {
                target = null;
                return false;
            }

            FightSkill pSkill = mNpc.skillList.GetFightSkill(activeSkillID);
            if (pSkill != null)
            {
                var dist = GameUtils.GetNpcDistance(mNpc, target);
                var rad = GameUtils.ServerToUnityPosition(pSkill.GetAttackRadius());
                // Fires when the target is inside the radius with a 0.1 margin, or whenever the
                // radius is below 1. With radius 5, a distance of 4.8 fires (4.9 < 5), while a
                // distance of 6 moves toward the target with a stop distance of 4.9 and keeps
                // activeSkillID for the next tick.
                if (dist + 0.1f < rad || rad < 1f)
                {
                    UseSkill(activeSkillID);
                    activeSkillID = 0;
                    AutoTask.PauseTask();
                    return true;
                }
                else
                {
                    MoveToPosition(target.GetPosition(), Mathf.Max(rad - 0.1f, 1f));
                    return false;
                }
            }
        }
        else
        {
            // With no target, any known pending skill fires at once.
            FightSkill pSkill = mNpc.skillList.GetFightSkill(activeSkillID);
            if (pSkill != null)
            {
                UseSkill(activeSkillID);
                AutoTask.PauseTask();
                activeSkillID = 0;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Sends the chosen option index through the dialog selection message.
    /// </summary>
    public void AnswerQuestion(int nIndex) {
        PLAYER_SELECTUI_COMMAND select = new PLAYER_SELECTUI_COMMAND();
        select.nSelectIndex = nIndex;
        SelectFromUi(select, UI_INFO.SELECTDIALOG);
    }
    /// <summary>
    /// Index -1 with type 0 is sent through the face-talk branch of SelectFromUi.
    /// </summary>
    public void EndTalk() {
        PLAYER_SELECTUI_COMMAND select = new PLAYER_SELECTUI_COMMAND();
        select.nSelectIndex = -1;
        select.nSelectType = 0;
        SelectFromUi(select, UI_INFO.FACETALK);
    }
    /// <summary>
    /// Stops auto fight and leaves the fight UI, then paths to the Npc's map position, mapping
    /// world x and z to posX and posY. The callback carries the Npc's tempID so the Npc can be
    /// handled on arrival.
    /// </summary>
    public void TalkTo(Npc npc) {
        AutoFight.instance.StopFight();
        UIManager.Instance.mUIMain.SwitchFight(false);
        MapPos pos = new MapPos();
        pos.mapId = npc.mapId;
        Vector3 vec = npc.GetPosition();
        pos.posX = vec.x;
        pos.posY = vec.z;
        AutoPath.GotoPos(pos, new AutoPathCallBack(AutoPath.CBNpc, npc.tempID, eAutoPathTargetType.npc));
    }
    /// <summary>
    /// NavMesh.AllAreas is -1, so the default mask also takes the negative branch, which picks area
    /// mask 8 in fly mode and 1 otherwise from me's Npc. A partial or invalid path returns an empty
    /// array rather than null.
    /// </summary>
    public Vector3[] CalculatePath(Vector3 vecStartPosition, Vector3 vecEndPosition, int areaMask = NavMesh.AllAreas)
    {
        if (path == null)
        {
            path = new NavMeshPath();

        }
        if (areaMask < 0)
        {
            var npc = me.GetNpc();
            if (npc != null)
            {
                areaMask = npc.isFlyMode ? 8 : 1;
            }
            
        }
        NavMesh.CalculatePath(vecStartPosition, vecEndPosition, areaMask, path);

        var status = path.status;
        if (status != NavMeshPathStatus.PathComplete)
        {
            return new Vector3[0];
        }
        else
        {
            return path.corners;
        }
    }
    public void ReCalcPath()
    {
        if (mAutoPathState.bAutoPathing)
        {
            MoveToPosition(mAutoPathState.vDesPos, mAutoPathState.nStopDist);
        }
    }
    /// <summary>
    /// The default areaMask of -1 is resolved as in CalculatePath. Both ends are snapped with
    /// ToFixPosition before the NavMesh check.
    /// </summary>
    public void MoveToPosition(Vector3 dstPos, float stopDist = 0.0100000f, int areaMask = -1) {
        if (areaMask < 0)
        {
            var npc = me.GetNpc();
            if (npc != null)
            {
                areaMask = npc.isFlyMode ? 8 : 1;
            }
            
        }
        // check path first
        Vector3 npcPos = GameUtils.ToFixPosition(mNpc.GetPosition(), areaMask);
        Vector3 fixedDstPos = GameUtils.ToFixPosition(dstPos, areaMask);

        if (path == null)
        {
            path = new NavMeshPath();
        }
            NavMesh.CalculatePath(npcPos, fixedDstPos, areaMask, path);
        // now you know which route it's gonna take, before it starts. 
        if (path.status != NavMeshPathStatus.PathComplete) {
            //非主角图不做提示
            if (LevelManager.IsCurInDynMap() == false)
            {
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("Player_0"));  
            }

            if (AutoTask.autoTask)
            {
                AutoTask.StopTask();
            }

            AutoPath.OnStop("failed");
            return;
        }
        // The computed path serves only as a reachability check. Actual movement comes from
        // ProcessAutoPath, which steers by the actor's NavMeshAgent toward the stored fixed
        // destination.
        mNpc.ForceProcessCommand();
        mAutoPathState.bAutoPathing = true;
        mAutoPathState.vDesPos = fixedDstPos;
        mAutoPathState.nMapId = LevelManager.currentMapId;
        mAutoPathState.nStopDist = stopDist;
    }
    /// <summary>
    /// Clears the pathing flag first, so ProcessAutoPath stops steering even when there is no Npc
    /// to receive the stand command.
    /// </summary>
    public void StopMove(string reason)
    {
        mAutoPathState.bAutoPathing = false;
        if (mNpc != null)
        {
            mNpc.SendCommand(NPC_DOING.do_stand);
        }
    }
    /// <summary>
    /// If AutoPath is active, it is notified with the reason before movement stops; otherwise
    /// movement stops only when local pathing was on. The UI tween label is stopped in both cases.
    /// </summary>
    public void StopAutoPath(string reason)
    {
        if (UIManager.Instance.mUIMain)
        {
            UIManager.Instance.mUIMain.StopAutoTweenLabel();
        }

        if (AutoPath.isAutoPath)
        {
            AutoPath.OnStop(reason);
            StopMove(reason);
        }
        else if (mAutoPathState.bAutoPathing)
        {
            StopMove(reason);
        }
    }
    /// <summary>
    /// Does nothing while no path is active. It also pauses without clearing state while the
    /// current map differs from the stored one, so pathing resumes if that map id matches again.
    /// </summary>
    public void ProcessAutoPath(bool reCalPath = false)
    {
        if (mAutoPathState.bAutoPathing == false)
        {
            return;
        }

        if (LevelManager.currentMapId != mAutoPathState.nMapId)
        {
            return;
        }
        // With bEndNear, arrival uses the stored stop distance; otherwise the fixed 0.01 tolerance
        // applies and nStopDist is ignored.
        if (mAutoPathState.bEndNear)
        {
            float fDis;
            bool bEnterDist;
            fDis = mAutoPathState.nStopDist;

            bEnterDist = GameUtils.InDistance(mNpc.MpsX, mNpc.MpsZ, mAutoPathState.vDesPos.x, mAutoPathState.vDesPos.z, fDis);
            if (bEnterDist)
            {
                // When AutoPath still waits for an Npc to appear, only movement stops and AutoPath
                // stays active; otherwise the whole auto path ends with "Finish".
                if (AutoPath.NeedWaitNpcAppear())
                {
                    StopMove("wait"); return;
                }
                StopAutoPath("Finish");
                return;
            }
        }
        else
        {
            if (GameUtils.InDistance(mNpc.MpsX, mNpc.MpsZ, mAutoPathState.vDesPos.x, mAutoPathState.vDesPos.z, 0.010000f))
            {
                if (AutoPath.NeedWaitNpcAppear())
                {
                    StopMove("wait"); return;
                }

                StopAutoPath("Finish");
                return;
            }
        }
        if (reCalPath)
        {
            mNpc.GetActor().RecalatePath(mAutoPathState.vDesPos);
        }
        // Runs toward the agent's next steering point. Without an agent path, it runs one unit
        // ahead along the actor's facing, so the Npc keeps moving while a path is pending.
        NavMeshAgent compNav = GetNpc().GetActor().GetNavMeshAgent();
        if (compNav != null && compNav.hasPath)
        {
            mNpc.SendCommand(NPC_DOING.do_run, 0, 0, 0, compNav.steeringTarget);
        }
        else
        {
            mNpc.SendCommand(NPC_DOING.do_run, 0, 0, 0, mNpc.GetActor().transform.position + mNpc.GetActor().transform.forward);
        }
    }
    /// <summary>
    /// Both supported UI kinds set protocol type 95 on the same command and send it; any other
    /// UI_INFO value sends nothing.
    /// </summary>
    private void SelectFromUi(PLAYER_SELECTUI_COMMAND refSelect, UI_INFO eUiInfo) {
        switch (eUiInfo)
        {
            case UI_INFO.SELECTDIALOG:
                {
                    refSelect.ProtocolType = 95;
                    KgNetAgent.Instance.Send(refSelect);
                    break;
                }
            case UI_INFO.FACETALK:
                {
                    refSelect.ProtocolType = 95;
                    KgNetAgent.Instance.Send(refSelect);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }
    /// <summary>
    /// The unsigned id is cast to int for the command, and protocol type 106 is used.
    /// </summary>
    public void DialogNpc(uint nId) {
        PLAYER_DIALOG_NPC_COMMAND cmd = new PLAYER_DIALOG_NPC_COMMAND();
        cmd.nNpcId = (int)nId;
        cmd.ProtocolType = 106;
        KgNetAgent.Instance.Send(cmd);
    }
    /// <summary>
    /// Reports false for a skill id found in neither source. The skill list stores next-cast times
    /// in milliseconds, so Time.time is scaled: at 12.5 s, a next-cast time of 12000 ms is ready. A
    /// local entry, when present, replaces that answer.
    /// </summary>
    public bool CheckCooldown(int skillId) {
        bool isCdCompleted = false;
        if (mNpc.skillList.dicFightSkill.ContainsKey(skillId))
        {
            isCdCompleted = mNpc.skillList.dicFightSkill[skillId].dwNextCastTime <= Time.time * 1000;
        }
        if (mCooldownDicts.ContainsKey(skillId))
        {
            isCdCompleted = mCooldownDicts[skillId] <= Time.time;
        }
        return isCdCompleted;
    }
    /// <summary>
    /// Stores an absolute end time; with Time.time at 40 and t of 5, the skill is ready from 45.
    /// </summary>
    public void SklCooldown(int sklId, float t) {
        mCooldownDicts[sklId] = Time.time + t;
    }
    /// <summary>
    /// Shortens only existing entries. The end time can fall into the past, and CheckCooldown then
    /// treats the skill as ready.
    /// </summary>
    public void SklCooldownDec(int sklId, float t) {
        if (mCooldownDicts.ContainsKey(sklId))
        {
            mCooldownDicts[sklId] -= t;
        }
    }
    /// <summary>
    /// Covers only local cooldowns: it returns 0 for unknown ids and a negative value once the end
    /// time has passed.
    /// </summary>
    public float GetCoolDownLeftTime(int sklId) {
        if (mCooldownDicts.ContainsKey(sklId))
        {
            return mCooldownDicts[sklId] - Time.time;
        }
        return 0f;
    }
    /// <summary>
    /// Static flag shared by all instances. It lets the "too far" tip show once, and UseSkill sets
    /// it back to true on every call.
    /// </summary>
    static bool faraway = true;
    /// <summary>
    /// Returns true once the skill is found and processed, even when the cast was only queued in
    /// activeSkillID.
    /// </summary>
    public bool UseClickSkill(int skillID, Vector3? selectPos = null){
        //请求寻路中 不可以使用任何技能
        if(AutoForcePath.instance.IsForcePath){
            return false;
        }
        if (mNpc.forbitSkill > 0)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("FORBITSKILLMSG"));
            return false;
        }
        // Automation is paused before the skill lookup, so an unknown skill id still pauses
        // fighting, team follow and dungeon tasks.
        AutoFight.instance.StopFightForSeconds(0.3f);
        TeamFollowBattle.Instance.CancelFollowingBattleForSeconds(3);
        AutoTask.StopDngTaskForSeconds(0.3f);
        FightSkill pSkill = FightSkillManager.instance.GetSkill(skillID);
        if (pSkill == null)
        {
            return false;
        }
        // Target selection runs only for run-to-target skills without an explicit ground position.
        if (selectPos == null)
        {
            KNPC_RELATION_SET canUseOnRelation = pSkill.GetTargetRelation();
            if (pSkill.IsRunToTarget())
            {
                if (target != null)
                {
                    // Setting 1 always switches to the nearest valid Npc. Otherwise the current
                    // target is kept when its relation suits the skill. FindNearestNpc can return
                    // null, which clears the target.
                    if(IndividualSetData.Instance.m_atkNearTargetState == 1)
                    {
                        //绝对 最近敌方目标
                        target = FindNearestNpc(canUseOnRelation);
                    }
                    else
                    {
                        //优先 当前目标
                        if(!NpcRelation.CheckRelationSet(mNpc,target,canUseOnRelation))
                        {
                            target = FindNearestNpc(canUseOnRelation);
                        }
                    }
                }
                else
                {
                    target = FindNearestNpc(canUseOnRelation);
                }
                if (target != null)
                {
                    float dis = GameUtils.GetNpcDistance(mNpc,target);
                    float nRange = GameUtils.ServerToUnityPosition(pSkill.GetAttackRadius());
                    if(dis > nRange && faraway)
                    {
                        faraway = false;
                        UIManager.Instance.PushScreenTip(StringsMgr.GetString("FIGHTSKILLTOFAR"));
                    }
                }
                // Queued even when no target was found; ProcessActiveSkill's no-target branch then
                // fires it directly.
                activeSkillID = skillID;
            }
        }

        mSelectPos = selectPos;
        // Ground-targeted and non-run skills fire now. Run-to-target normal attacks are left to
        // ProcessActiveSkill in FixedUpdate, and other run-to-target skills get one
        // ProcessActiveSkill pass immediately.
        if (selectPos.HasValue || !pSkill.IsRunToTarget())
        {
            UseSkill(skillID);
            AutoTask.PauseTask();
        }
        else if (!IsNormalSkill(activeSkillID))
        {
            ProcessActiveSkill();
        }
        return true;
    }
    /// <summary>
    /// A normal attack is replaced by the current combo step and refused when that step equals the
    /// last one advanced past. With normalSkills [101], one AjustNormalSkill sets last and current
    /// both to 101, so every normal attack is refused until ResetNormalSkill.
    /// </summary>
    public bool UseSkill(int skillID){
        faraway = true;
        if (mNpc.IsCanSkill(skillID))
        {
            //普攻连贯
            if (IsNormalSkill(skillID))
            {
                skillID = GetCurNormalSkillId();
                if (skillID == GetLastNormalSkillId())
                {
                    return false;
                }
            }
        }
        else
        {
            return false;
        }
        // mSelectPos is cleared after the skill list attempt whether it succeeds or fails, but not
        // when IsCanSkill or the combo check refuses earlier.
        if (!mNpc.skillList.UseSkill(skillID, mSelectPos))
        {
            if (mSelectPos != null)
            {
                mSelectPos = null;

            }
            return false;
        }
        if (mSelectPos != null)
        {
            mSelectPos = null;

        }
        return true;
    }
    /// <summary>
    /// Records the current step as last, then moves forward with wrap-around: with three entries
    /// and index 2, the last step becomes the third id and the index becomes 0.
    /// </summary>
    public void AjustNormalSkill(){
        mLastNormalSkillId = GetCurNormalSkillId();
        ++mCurNoramlSkillIdx;
        mCurNoramlSkillIdx %= normalSkills.Count;
    }
    public void ResetNormalSkill(){
        mCurNoramlSkillIdx = 0;
        mLastNormalSkillId = 0;
    }
    /// <summary>
    /// In the domain-change state, the whole list is scanned and the last entry of the
    /// domain-enable kind wins, or -1 if none matches. The lookup reads me.normalSkills while the
    /// count and result use this list.
    /// </summary>
    public int GetCurNormalSkillId() {
        int skillID = -1;
        if (mNpc.isInDomainChangeState)//镜域普攻typeid 多次数造成判定断层问题
        {
            for (int i = 0; i < normalSkills.Count; i++)
            {
                FightSkill curSkill = FightSkillManager.instance.GetSkill(me.normalSkills[i]);
                if (curSkill != null && curSkill.GetSkillKind() == KE_FIGHTSKILL_KIND.emKNPCFIGHTSKILLKIND_DOMAINENABLE)
                {
                    skillID = normalSkills[i];
                }
            }
        }
        else
        {
            skillID = normalSkills[mCurNoramlSkillIdx];
        }
        return skillID;
    }
    /// <summary>
    /// Returns -1 in the domain-change state. The combo check in UseSkill therefore blocks only
    /// when no domain skill was found and the current id is also -1.
    /// </summary>
    public int GetLastNormalSkillId() {
        if (mNpc.isInDomainChangeState)
        {
            return -1;
        }
        else
        {
            return mLastNormalSkillId;
        }
    }
    public int GetServerId() {
        return mServerId;
    }
    public int GetGlobalServerGroup() {
        return mGlobalServerGroup;
    }
    public string GetGuidString() {
        return mGuidString;
    }
    /// <summary>
    /// Linear search through normalSkills; a duplicate id still matches.
    /// </summary>
    public bool IsNormalSkill(int skillId) {
        foreach (int id in normalSkills)
            if (id == skillId)
                return true;
        return false;
    }

    /// <summary>
    /// Rebuilds the derived stats from scratch. Level and maxima are zeroed, then
    /// ChangeLevel(oldLevel) re-adds every table delta from level 0. A player at level 10 thus gets
    /// the stats for level 10, unless that level exceeds the cap, in which case the level is
    /// clamped.
    /// </summary>
    public void S2CSyncCurPlayer(CURPLAYER_SYNC info) {
        if (mNpc != null)
        {
			if(mNpc.IsOptimize())//如果优化则恢复正常
			{
				mNpc.UnOptimize();
			}
            int oldLevel = mNpc.level;
            mNpc.level = 0;
            mNpc.currentLifeMax = mNpc.lifeMax = 0;
            mNpc.currentManaMax = mNpc.manaMax = 0;
            mNpc.currentStaminaMax = mNpc.staminaMax = 0;
            mNpc.currentRunSpeed = 0;
            mNpc.sex = info.bySex;
            ChangeLevel(oldLevel, false);
            // The attribute deltas are taken after ChangeLevel has added the level bonuses, so the
            // base values end exactly at the server's values.
            ChangeStrength(info.wStrength - mStrength);
            ChangeDexterity(info.wDexterity - mDexterity);
            ChangeVitality(info.wVitality - mVitality);
            ChangeEnergy(info.wEnergy - mEnergy);
            mServerId = info.nServerId;
            mGlobalServerGroup = info.byGlobalServerGroup;
            mGuidString = info.szGuid;
            // Potential and skill points that ChangeLevel accumulated are overwritten here by the
            // server values; make points are set without the max clamp.
            mRemainPotential = info.wRemainPotential;
            mRemainFightSkillPoint = info.wRemainFightSkillPoint;
            mExp = info.nExp;
            mBagExtendCount = info.nBagExtendCount;
            mRepExtendCount = info.nRepExtendCount;
            mMakePoint = (int)info.dwMakePoint;
            Messenger<bool>.Broadcast("Key_RemainPotentialTipRed", mRemainPotential > 0 ? true : false);
        }
    }
    public void S2CSetCount(RoomSizeRest info) {
        mBagExtendCount = info.nRoom;
    }
    public void S2CSetDepot(RoomSizeRest info) {
        mRepExtendCount = info.nRoom;
    }
    /// <summary>
    /// The gain tip shows only for positive changes and uses the variant with a bonus percentage
    /// when that percentage is positive. The stored experience is always replaced by the server
    /// total.
    /// </summary>
    public void S2CSetExp(PLAYER_EXP_SYNC info) {
        if (info.nTotleChangeExp > 0)
        {
            if (info.nEnhancePercent > 0)
            {
                string tip = string.Format(StringsMgr.GetString("Player_1"), info.nTotleChangeExp, info.nEnhancePercent);
                UIManager.Instance.PushExpTip(tip);
            }
            else
            {
                string tip = string.Format(StringsMgr.GetString("Player_2"), info.nTotleChangeExp);
                UIManager.Instance.PushExpTip(tip);
            }
        }
        mExp = info.nExp;
        Messenger.Broadcast("Key_PlayerExp");
    }
    //同步角色气劲值
    //on sync whole players mkp
    public void S2CSyncMakePoint(PLAYER_MKP_SYNC info) {
        mMakePoint = (int) info.dwValue;
        Messenger<bool>.Broadcast("Key_CheckPlayerMakePoint", CheckPlayerMakePoint(mMakePoint));
        Messenger.Broadcast("Key_PlayerMkpChange");
    }
    /// <summary>
    /// Compares against the table for me's level and faction rather than this instance's own.
    /// </summary>
    public bool CheckPlayerMakePoint(int rMakePoint) {
        if (rMakePoint >= PlayerSetting.GetLevelMakePoint(me.GetLevel(), me.GetNpc().factionId))
            return true;

        return false;
    }
    /// <summary>
    /// Sets current and max directly, without clamping and without the threshold broadcast.
    /// </summary>
    public void S2CSyncMakePointEx(PLAYER_MKP_SYNC_EX info) {
        mMakePoint = (int) info.dwMakePoint;
        mMakePointMax = (int) info.dwMakePointMax;
        Messenger.Broadcast("Key_PlayerMkpChange");
    }
    /// <summary>
    /// Does nothing at the level cap. Experience resets to 0 and current life, stamina and mana are
    /// refilled to their raised maxima.
    /// </summary>
    public bool LevelUp() {
        if (mNpc.level >= PlayerSetting.GetMaxPlayerLevel())
        {
            return false;
        }
        mExp = 0;
        ChangeLevel(1, false);
        // Read after ChangeLevel, so it already holds the raised level: going from 29 to 30 sends
        // 30 and makes the threshold broadcast true.
        int oldLevel = mNpc.level;
        mNpc.currentLife = mNpc.currentLifeMax;
        mNpc.currentStamina = mNpc.currentStaminaMax;
        mNpc.currentMana = mNpc.currentManaMax;
        Messenger.Broadcast("Key_OnSkillChange");
        Messenger<int>.Broadcast("Key_PlayerUpdateLevel", oldLevel);
        Messenger<bool>.Broadcast("Key_RemainPotentialTipRedUp", oldLevel >= 30 ? true : false);
        return true;
    }
    /// <summary>
    /// Always returns true, and a zero change does nothing. The new level is clamped to at least 0
    /// and, unless force is set, to the cap. Every stat gains the table value at the new level
    /// minus the one at the old level: if life is 900 at level 9 and 1000 at level 10, one level
    /// adds 100 to max life.
    /// </summary>
    public bool ChangeLevel(int levelChange, bool force = false) {
        if (levelChange == 0)
        {
            return true;
        }
        int oldLevel = mNpc.level;
        int newLevel = mNpc.level + levelChange;
        if (newLevel < 0)
        {
            newLevel = 0;
        }
        else if (!force && newLevel > PlayerSetting.GetMaxPlayerLevel())
        {
            newLevel = PlayerSetting.GetMaxPlayerLevel();
        }
        mNpc.level = newLevel;
        int factionId = mNpc.factionId;
        mNextLevelExp = PlayerSetting.GetLevelExp(newLevel, factionId);
        // Potential and skill points also move by table difference, so lowering the level takes
        // points back.
        mRemainPotential += PlayerSetting.GetLevelPotential(newLevel, factionId) - PlayerSetting.GetLevelPotential(oldLevel, factionId);
        mRemainFightSkillPoint += PlayerSetting.GetLevelFightSkillPoint(newLevel, factionId) - PlayerSetting.GetLevelFightSkillPoint(oldLevel, factionId);
        ChangeStrength(PlayerSetting.GetLevelStrength(newLevel, factionId) - PlayerSetting.GetLevelStrength(oldLevel, factionId));
        ChangeDexterity(PlayerSetting.GetLevelDexterity(newLevel, factionId) - PlayerSetting.GetLevelDexterity(oldLevel, factionId));
        ChangeVitality(PlayerSetting.GetLevelVitality(newLevel, factionId) - PlayerSetting.GetLevelVitality(oldLevel, factionId));
        ChangeEnergy(PlayerSetting.GetLevelEnergy(newLevel, factionId) - PlayerSetting.GetLevelEnergy(oldLevel, factionId));
        int changeLifeMax = PlayerSetting.GetLevelLife(newLevel, factionId) - PlayerSetting.GetLevelLife(oldLevel, factionId);
        mNpc.ChangeLifeMax(changeLifeMax);
        int changeManaMax = PlayerSetting.GetLevelMana(newLevel, factionId) - PlayerSetting.GetLevelMana(oldLevel, factionId);
        mNpc.ChangeManaMax(changeManaMax);
        int changeStaminaMax = PlayerSetting.GetLevelStamina(newLevel, factionId) - PlayerSetting.GetLevelStamina(oldLevel, factionId);
        mNpc.ChangeStaminaMax(changeStaminaMax);
        int changeMakePoint = PlayerSetting.GetLevelMakePoint(newLevel, factionId) - PlayerSetting.GetLevelMakePoint(oldLevel, factionId);
        ChangeMaxMakePoint(changeMakePoint);
        int changeRunSpeed = PlayerSetting.GetLevelRunSpeed(newLevel, factionId) - PlayerSetting.GetLevelRunSpeed(oldLevel, factionId);
        mNpc.ChangeRunSpeed(changeRunSpeed);
        int changeMoveSpeedP = PlayerSetting.GetLevelMoveSpeedAddP(newLevel, factionId) - PlayerSetting.GetLevelMoveSpeedAddP(oldLevel, factionId);
        // Integer arithmetic truncates: with a run speed of 150 and +3 percent, 450/100 adds 4.
        mNpc.currentRunSpeed += mNpc.runSpeed * changeMoveSpeedP / 100;
        int changeAttackSpeed = PlayerSetting.GetLevelAttackSpeed(newLevel, factionId) - PlayerSetting.GetLevelAttackSpeed(oldLevel, factionId);
        mNpc.attackSpeed += changeAttackSpeed;
        mNpc.currentAttackSpeed += changeAttackSpeed;
        int changeAttackRate = PlayerSetting.GetLevelAttackRate(newLevel, factionId) - PlayerSetting.GetLevelAttackRate(oldLevel, factionId);
        mNpc.ChangeAttackRating(changeAttackRate);
        int changeDefence = PlayerSetting.GetLevelDefence(newLevel, factionId) - PlayerSetting.GetLevelDefence(oldLevel, factionId);
        mNpc.ChangeDefend(changeDefence);
        int changePhysicsDamage = PlayerSetting.GetLevelDamagePhysics(newLevel, factionId) - PlayerSetting.GetLevelDamagePhysics(oldLevel, factionId);
        mNpc.currentAddPhysicsDamage += changePhysicsDamage;
        int changeMagicDamage = PlayerSetting.GetLevelDamageMagic(newLevel, factionId) - PlayerSetting.GetLevelDamageMagic(oldLevel, factionId);
        mNpc.ChangeMagicDamage(changeMagicDamage);
        //Resist
        int changeGoldResist = PlayerSetting.GetLevelResist(SERIES_TYPE.series_metal, newLevel, factionId, mNpc.series) - PlayerSetting.GetLevelResist(SERIES_TYPE.series_metal, oldLevel, factionId, mNpc.series);
        mNpc.AddResist(DAMAGE_TYPE.damage_gold, changeGoldResist);
        int changeWoodResist = PlayerSetting.GetLevelResist(SERIES_TYPE.series_wood, newLevel, factionId, mNpc.series) - PlayerSetting.GetLevelResist(SERIES_TYPE.series_wood, oldLevel, factionId, mNpc.series);
        mNpc.AddResist(DAMAGE_TYPE.damage_wood, changeWoodResist);
        int changeWaterResist = PlayerSetting.GetLevelResist(SERIES_TYPE.series_water, newLevel, factionId, mNpc.series) - PlayerSetting.GetLevelResist(SERIES_TYPE.series_water, oldLevel, factionId, mNpc.series);
        mNpc.AddResist(DAMAGE_TYPE.damage_cold, changeWaterResist);
        int changeFireResist = PlayerSetting.GetLevelResist(SERIES_TYPE.series_fire, newLevel, factionId, mNpc.series) - PlayerSetting.GetLevelResist(SERIES_TYPE.series_fire, oldLevel, factionId, mNpc.series);
        mNpc.AddResist(DAMAGE_TYPE.damage_fire, changeFireResist);
        int changeEarthResist = PlayerSetting.GetLevelResist(SERIES_TYPE.series_earth, newLevel, factionId, mNpc.series) - PlayerSetting.GetLevelResist(SERIES_TYPE.series_earth, oldLevel, factionId, mNpc.series);
        mNpc.AddResist(DAMAGE_TYPE.damage_light, changeEarthResist);
        Messenger.Broadcast("UpdateRoleAtt");

        string createrTime;
        JSONObject createrData;

        // Task value group 2, id 2 is read as the creation time. While it is non-zero, a JSON
        // record is handed to the ntModule on every level change, including the rebuild in
        // S2CSyncCurPlayer.
        int val = me.GetTaskValue(2, 2);
        createrTime = val.ToString();

        if (!createrTime.Equals("0"))
        {
            Debug.Log("LevelUp_creatTime:" + createrTime); createrData = new JSONObject();
            createrData.AddField("step", "LevelUp");//升级
            createrData.AddField("roleId", mGuidString);//当前角色ID
            createrData.AddField("roleName", mNpc.name);//当前角色昵称
            createrData.AddField("roleLevel", mNpc.level + "");//当前角色等级
            createrData.AddField("roleGoldMoney", goldMoney + "");//当前角色拥有的仙玉数额
            createrData.AddField("roleVipLevel", me.vipLevel + "");//当前角色VIP等级
            createrData.AddField("roleGuildName", mNpc.FamilyName);//当前角色所属公会名称

            createrData.AddField("zoneName", ServerLstMgr.Instance.mCurServerInfo.sName);//当前角色登录游戏的区服名
            createrData.AddField("zoneId", ServerLstMgr.Instance.mCurServerInfo.nSvrId + "");//当前角色登录游戏的区服ID



            createrData.AddField("roleCTime", createrTime + "");//当前角色创建时间(单位ms)
            //扩展字段
            createrData.AddField("extra", createrTime);//当前角色创建时间(单位ms)透传任意信息

            GameData.Instance.ntModule.handleExtraData(createrData.ToString());
        }
        return true;
    }
    /// <summary>
    /// Always returns true. The full assigned total is subtracted from the remaining potential,
    /// which can go below zero. Each Change* call clamps its base attribute at zero, so a negative
    /// amount can credit more potential than the attribute loses.
    /// </summary>
    public bool AssignPotential(short nStrengthAssign, short nDexterityAssign, short nVitalityAssign, short nEnergyAssign, bool bNegativePermit = false) {
        int remain = mRemainPotential - nStrengthAssign - nDexterityAssign - nVitalityAssign - nEnergyAssign;
        mRemainPotential = remain;
        ChangeStrength(nStrengthAssign);
        ChangeDexterity(nDexterityAssign);
        ChangeVitality(nVitalityAssign);
        ChangeEnergy(nEnergyAssign);
        int count = nStrengthAssign + nDexterityAssign + nVitalityAssign + nEnergyAssign;
        Messenger<int>.Broadcast("Key_UIPropertyPanelUpdata", count);
        Messenger.Broadcast("Key_UIPropertyPanelTipsUpdata");
        Messenger<int>.Broadcast("Key_UIPropertyPanelTipsRed", mRemainPotential);
        return true;
    }
    /// <summary>
    /// When no Npc is set, these getters fall back to level 1, the literal name and faction 1.
    /// </summary>
    public int GetLevel() {
        if (mNpc != null)
        {
            return mNpc.level;
        }
        return 1;
    }
    public string GetPlayerName() {
        if (mNpc != null)
        {
            return mNpc.name;
        }
        return "PlayerName";
    }
    public int GetFactionId() {
        if (mNpc != null)
        {
            return mNpc.factionId;
        }
        return 1;
    }
    public long GetExp() {
        return mExp;
    }
    public long GetNextLevelExp() {
        return mNextLevelExp;
    }
    /// <summary>
    /// A positive total replaces the balance; otherwise the change is added, so total 0 with change
    /// 50 adds 50. The sound plays only for a gain when the previous balance was non-zero, and that
    /// balance is read from me.
    /// </summary>
    public void OnChangeGoldMoney(int change,int total) {
        int curValue = me.goldMoney;
        if (total > 0)
        {
            goldMoney = total;
        }
        else
        {
            goldMoney += change;
        }
        if (change > 0 && curValue != 0)
        {
            SoundEffectMgr.GetInstance().PlayUIAudio(4088);
        }
        Messenger<eCurrencyType>.Broadcast("Key_PlayerMoneyChange", eCurrencyType.EC_TYPE_XIANYU);
    }
    public void OnVipExpChange(int curValue) {
        vipExp = curValue;
        Messenger<int>.Broadcast("Key_VIPExpChange", vipExp);
    }
    /// <summary>
    /// The broadcast carries curVipLevel, which can differ from the value just stored while a
    /// time-limited VIP level is higher.
    /// </summary>
    public void OnVipLevelChange(int curValue) {
        vipLevel = curValue;
        Messenger<int>.Broadcast("Key_VIPLevelChange", curVipLevel);
    }
    /// <summary>
    /// Fires the pending skill when in range with a margin of 1 unit, when the target is the
    /// player's own Npc, or when there is no valid target. The pending skill is cleared in every
    /// case, even when nothing fired.
    /// </summary>
    public void InterruptMoveSkill() {
        if (mNpc == null)
        {
            return;
        }
        FightSkill pSkill = mNpc.skillList.GetFightSkill(activeSkillID);
        if (pSkill != null && mNpc.isProcessAI)
        {
            if (target != null && target.IsInit)
            {
                float dis = GameUtils.GetNpcDistance(mNpc, target);
                float nRange = GameUtils.ServerToUnityPosition(pSkill.GetAttackRadius());
                if (mNpc == target || dis + 1 < nRange)
                {

                    UseSkill(activeSkillID);
                }
            }
            else
            {
                UseSkill(activeSkillID);
            }
        }
        activeSkillID = 0;
    }
    /// <summary>
    /// Two cached marker objects: slot 0 for enemies and Normal-kind Npcs, slot 1 for all others.
    /// Each is loaded from Resources on first need and then reparented to each new target.
    /// </summary>
    private GameObject[] _mTargetSignObj = new GameObject[2];
    private void OnSetMyTarget(Npc _target) {

        // Empty-template Npcs are ignored completely: the markers stay as they were and no
        // broadcast is sent.
        if (_target != null && _target.templateData != null && _target.templateData.bIsEmptyNpc)
        {
            return;   
        }


        for (int i = 0; i < _mTargetSignObj.Length; ++i)
        {
            if (_mTargetSignObj[i] != null)
            {
                _mTargetSignObj[i].SetActive(false);
            }
        }
        // Both markers are hidden first; a marker is shown again only for a target with an actor
        // that is not the main player. The marker sits at the actor's origin on the Player or Npc
        // layer to match the target's kind.
        if (_target != null && _target.GetActor() != null && !_target.IsMainPlayer())
        {
            bool bEnemy = NpcRelation.IsEnemy(me.GetNpc(), _target) || _target.kind == NpcKind.Normal;
            GameObject lockAccount = bEnemy ? _mTargetSignObj[0] : _mTargetSignObj[1];
            if (lockAccount == null)
            {
                lockAccount = GameObject.Instantiate(Resources.Load<GameObject>(bEnemy ? "NpcSign/NpcSign_2" : "NpcSign/NpcSign"));
                if (bEnemy)
                {
                    _mTargetSignObj[0] = lockAccount;
                }
                else
                {
                    _mTargetSignObj[1] = lockAccount;
                }
            }

            lockAccount.transform.parent = _target.GetActor().transform;
            if (_target.kind == NpcKind.Player)
            {
                NGUITools.SetLayer(lockAccount, Layers.Player);

            }
            else
            {
                NGUITools.SetLayer(lockAccount, Layers.Npc);
            }
            lockAccount.transform.localPosition = Vector3.zero;
            lockAccount.SetActive(true);
        }
        Messenger.Broadcast("Key_SetMyTarget");
    }
    /// <summary>
    /// Reapplies the avatar meshes, then either fixes the mount or dismounts and ends it, according
    /// to the current riding state.
    /// </summary>
    public void SetCurRoleMesh() {
        if (mNpc.GetActor())
        {
            SetAllRoleMesh(mNpc.GetActor().GetAvatarMesh());
            if (mNpc.IsRideHorse())
            {
                mNpc.GetActor().ForceFixMount();
            }
            else
            {
                mNpc.GetActor().Dismount();
                mNpc.GetActor().ForceEndMount();
            }
        }
    }
    public void ResetCurRoleColor() {
        if (mNpc != null)
        {
            if (mNpc.GetActor())
            {
            }
        }
    }
    /// <summary>
    /// Does nothing without an Npc or when the default mesh info check fails. Otherwise colours are
    /// reset and every part in mMeshInfo is loaded from its faction bundle on the front load queue.
    /// </summary>
    public void SetAllRoleMesh(AvatarMesh mesh) {
        if (mNpc == null || !mNpc.checkDefaultMeshInfo())
        {
            return;
        }
        if (mesh)
        {
            mesh.SetAllColor();
            Dictionary<ePlayerActorEquipPart, string>.Enumerator iter = mNpc.mMeshInfo.GetEnumerator();
            while (iter.MoveNext())
            {
                mesh.SetMesh((int)iter.Current.Key,
                    ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)mNpc.factionId, 1, iter.Current.Key, iter.Current.Value),
                    iter.Current.Value, eAssetLoadQueue.Front);
            }
        }
    }
    /// <summary>
    /// Parts missing from mMeshInfo are left untouched.
    /// </summary>
    public void SetRoleMeshPart(AvatarMesh mesh, ePlayerActorEquipPart part) {
        if (!mNpc.checkDefaultMeshInfo() || mesh == false)
        {
            return;
        }
        if (mNpc.mMeshInfo.ContainsKey(part))
        {
            mesh.SetMesh((int)part,
                ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)mNpc.factionId, 1, part,
                mNpc.mMeshInfo[part]),
                mNpc.mMeshInfo[part], eAssetLoadQueue.Front);
        }
    }
    /// <summary>
    /// The broadcast carries the delta, not the new total.
    /// </summary>
    public void ChangeBattlePoint(int change, bool broadcast = false) {
        curBattlePoint += change;
        if (broadcast)
        {
            Messenger<int>.Broadcast("Key_BattlePointChange", change);
        }
    }

    /// <summary>
    /// Returns 0 when the area has no map for the Npc's camp; otherwise returns the map id from
    /// AutoPath.
    /// </summary>
    public int GetCampMap(string area)
    {
        var mapName = MapManager.Instance.GetCampMap(area, GetNpc().camp);
        if (string.IsNullOrEmpty(mapName))
        {
            return 0;
        }
        return AutoPath.GetMapId(mapName);
    }
    //获取坐骑和骑乘相关设置
    public bool DoRideHorse(emRIDEMODE eRideMode) {
        // Asking for the current mode returns false. While riding in any of the three modes, only
        // RM_NULL is accepted: RM_SINGLE to RM_MULTI_DRIVER returns false.
        emRIDEMODE curMode = this.mNpc.GetRideMode();
        if (curMode == eRideMode)
        {
            return false;
        }
        switch (curMode)
        {
            case emRIDEMODE.RM_SINGLE:
            case emRIDEMODE.RM_MULTI_DRIVER:
            case emRIDEMODE.RM_MULTI_PASSENGER:
                {
                    //单人或车主☆在上坐骑就返回，不同换车主其他逻辑和进入坐骑一样，会清除上一个的车主
                    if (eRideMode != emRIDEMODE.RM_NULL)
                    {
                        return false;
                    }
                }
                break;
        }

        PlayerItem.UpdateRideHorse(eRideMode, this.mNpc);

        // Passenger and dismount changes are applied without the success broadcast.
        if (eRideMode == emRIDEMODE.RM_SINGLE || eRideMode == emRIDEMODE.RM_MULTI_DRIVER)
        {
            Messenger.Broadcast("Key_RideHorseSucess");
        }
        return true;
    }
    /// <summary>
    /// Checks run in order: not learned, limited, then map-limited or in combat, where the jump
    /// goes through UseClickSkill with skill 513 and its result is returned.
    /// </summary>
    public bool DoJump() {
        JumpLimitMsgType msgType = mNpc.CheckJump();
        if (msgType == JumpLimitMsgType.NoLearn)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("FORBITJUMPMSG2"));
            return false;
        }
        if (msgType == JumpLimitMsgType.Limited)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("FORBITJUMPMSG1"));
            return false;
        }
        if (msgType == JumpLimitMsgType.LimitedByMap || mNpc.fightState == NpcFightState.eNFS_FIGHT)
        {
            return UseClickSkill(513);
        }
        if (msgType == JumpLimitMsgType.Ok)
        {
            if (isNewBieJump)
            {
                //-----新人跳跃-------
                if (mNpc.jumpStep > 0 && UnityEngine.Time.timeScale > 0)
                {
                    return false;
                }
                if (mNpc.jumpStep != 3)
                {
                    StartBulletTime();
                }
                else
                {
                    StopBulletTime();
                }
                Vector3 targetPos = JumpSetting.GetTargetPos(mNpc.jumpStep);
                mNpc.JumpTarget(targetPos);
            }
            else
            {
                //------通用跳跃---------
                Vector3 dir = PlayerView.GetLocal().GetMoveAxisDir();
                if (dir == Vector3.zero)
                {
                    mNpc.Jump(mNpc.GetActor().transform.forward);
                }
                else
                {
                    mNpc.Jump(dir);
                }
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Renminbi always reports 1, Xianyu comes from goldMoney, the other known types read task
    /// values, and unknown types give 0.
    /// </summary>
    public int GetMyECNum(eCurrencyType type) {
        switch (type)
        {
            case eCurrencyType.EC_TYPE_RENMINBI:
                return 1;
            case eCurrencyType.EC_TYPE_JINBI:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_MONEY);
            case eCurrencyType.EC_TYPE_LINGYU:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDCOIN);
            case eCurrencyType.EC_TYPE_XIANYU:
                return goldMoney;
            case eCurrencyType.EC_TYPE_YINBI:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDMONEY);
            case eCurrencyType.EC_Type_WUXUN:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_WUXUN);
            case eCurrencyType.EC_Type_XIAYI:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_XIAYI);
            case eCurrencyType.EC_Type_FAMILYDONATE:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_FAMILYDONATE);
            case eCurrencyType.EC_TYPE_JiangHun:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_JIANGHUN);
            case eCurrencyType.EC_TYPE_CuLian:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_CULIAN);
            case eCurrencyType.EC_TYPE_JiangXin:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_JIANGXIN);
            case eCurrencyType.EC_TYPE_XunBaoBi:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_ZHUANPAN);
            case eCurrencyType.EC_TYPE_FAMLITYBATTLEPOINT:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_FAMILYBATTLEPOINT);
            default:
                return 0;
        }
    }
    public int GetMyECNum(int type) {
        eCurrencyType eType = (eCurrencyType) type;
        return GetMyECNum(eType);
    }

    /// <summary>
    /// Same mapping as GetMyECNum except that it has no JiangHun case, so that type returns 0 here.
    /// </summary>
    public int GetMyLuaECNum(int ntype) {
        eCurrencyType eType = (eCurrencyType) ntype;

        switch (eType)
        {
            case eCurrencyType.EC_TYPE_RENMINBI:
                return 1;
            case eCurrencyType.EC_TYPE_JINBI:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_MONEY);
            case eCurrencyType.EC_TYPE_LINGYU:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDCOIN);
            case eCurrencyType.EC_TYPE_XIANYU:
                return goldMoney;
            case eCurrencyType.EC_TYPE_YINBI:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDMONEY);
            case eCurrencyType.EC_Type_WUXUN:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_WUXUN);
            case eCurrencyType.EC_Type_XIAYI:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_XIAYI);
            case eCurrencyType.EC_Type_FAMILYDONATE:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_FAMILYDONATE);
            case eCurrencyType.EC_TYPE_CuLian:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_CULIAN);
            case eCurrencyType.EC_TYPE_JiangXin:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_JIANGXIN);
            case eCurrencyType.EC_TYPE_XunBaoBi:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_ZHUANPAN);
            case eCurrencyType.EC_TYPE_FAMLITYBATTLEPOINT:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_FAMILYBATTLEPOINT);
            default:
                return 0;
        }
    }

    /// <summary>
    /// The four reward types read the same sources as their matching currencies; any other type
    /// gives 0.
    /// </summary>
    public int GetNumOfRewardType(eRewardType type) {
        switch (type)
        {
            case eRewardType.REWARD_Type_Jinbi:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_MONEY);
            case eRewardType.REWARD_Type_Yinbi:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDMONEY);
            case eRewardType.REWARD_Type_Xianyu:
                return goldMoney;
            case eRewardType.REWARD_Type_Lingyu:
                return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDCOIN);
            default:
                break;
        }
        return 0;
    }
    public int GetCharmValue() {
        return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_CHARMVALUE);
    }

    public int GetCharmLevel() {
        return mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_CHARMLEVEL);
    }
    /// <summary>
    /// Channel numbers outside Current..Recruit are ignored. Team and family channels first
    /// require membership. The send time is recorded so the chat cooldown applies.
    /// </summary>
    public void GuessGameHelp(int channelType, int questionId) {
        if(channelType < (int)ChannelType.Current || channelType > (int)ChannelType.Recruit) return;
        ChannelType channel = (ChannelType)channelType;
        if (channel == ChannelType.Team)
        {
            if (!TeamMgr.Instance.IsInTheTeam())
            {
                UIManager.Instance.PushBottomTips(StringsMgr.GetString("G_UiChatPhrase_14"));
                return;
            }
        }
        else if (channel == ChannelType.Family)
        {
            if (me.GetNpc().FamilyId == 0)
            {
                UIManager.Instance.PushBottomTips(StringsMgr.GetString("G_UiChatPhrase_15"));
                return;
            }
        }
        // Compares the channel's cooldown end time with now. The remaining seconds are truncated
        // for the tip: an end time of 105.7 at 100 shows 5.
        float cdTime = GetChatCoolDownTime((int)channel);
        if (cdTime > Time.time)
        {
            UIManager.Instance.PushBottomTips(string.Format(StringsMgr.GetString("GuessGame_HelpCant"), (int)(cdTime - Time.time)));
            return;
        }
        // The question id travels inside a guess-game help link sent to the matching chat channel.
        object[] param = { questionId };
        var linkData = ChatManager.GetLinkData(eChatLinkType.guessGameHelpReq, param);
        ProtocolFuns.SendToChannel(linkData, ChatManager.ChannelType2ChatChannel(channel));
        if (UIManager.Instance.mUIMain) 
            UIManager.Instance.mUIMain.mChat.SetSendTime(channel);
    }

    /// <summary>
    /// Channel numbers out of range give 0, which callers comparing against Time.time treat as no
    /// cooldown.
    /// </summary>
    public float GetChatCoolDownTime(int channelType) {
        if(channelType < (int)ChannelType.Current || channelType > (int)ChannelType.Recruit) return 0f;
        ChannelType channel = (ChannelType) channelType;
        return ChatManager.instance.GetChatCoolDownTime(channel);
    }
    /// <summary>
    /// Charm changes only broadcast, since charm is read from task values. VIP experience and level
    /// are stored through their handlers, and other child types are ignored.
    /// </summary>
    public void SetSyncPlayerValue(Networking.SYNC_PLAYER_VALUE syncValue) {
        switch ((emSYNC_PLAYER_VALUE)syncValue.byChildType)
        {
            case emSYNC_PLAYER_VALUE.SPV_CHARM_VALUE:
                Messenger.Broadcast("Key_CharmValueChange");
                break;
            case emSYNC_PLAYER_VALUE.SPV_CHARM_LEVEL:
                Messenger.Broadcast("Key_CharmLevelChange");
                break;
            case emSYNC_PLAYER_VALUE.SPV_VIP_EXP:
                OnVipExpChange((int)syncValue.dwValue);
                break;
            case emSYNC_PLAYER_VALUE.SPV_VIP_LEVEL:
                OnVipLevelChange((int)syncValue.dwValue);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reads the table base experience for the current level and faction, using the fallbacks of
    /// level 1 and faction 1 when no Npc is set.
    /// </summary>
    public long GetBaseAwardExp()
    {
        return PlayerSetting.GetLevelBaseExp(GetLevel(), GetFactionId());
    }  
    
    /// <summary>
    /// Returns the relation name of the first couple entry, or an empty string when the list is
    /// empty.
    /// </summary>
    public string GetCoupleName()
    {
        var list = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_COUPLE);
        if (list.Count > 0)
        {
            return list[0].info.szRelation;
        }
        return string.Empty;
    }

    /// <summary>
    /// Both couple values come from the Lua Relations table rather than from this class.
    /// </summary>
    public int GetCoupleState()
    {
        return LuaScriptMgr.Instance.CallTableFunction<int>("Relations", "GetCoupleState");
    }

    public int GetCoupleTime()
    {
        return LuaScriptMgr.Instance.CallTableFunction<int>("Relations", "GetCoupleTime");
    }

    /// <summary>
    /// Created with id 0 when the type is initialised. It is the instance that CalculatePath,
    /// MoveToPosition, ChangeLevel, GetCurNormalSkillId and several other members read in place of
    /// this.
    /// </summary>
    public static Player me = new Player(0);
}
