/*
 * Drives one animated character in the scene. It builds the body mesh and the optional mount, wing
 * and mask meshes, then sets up a NavMeshAgent and collider once the body has loaded, and after
 * that ticks through Update each frame. Each frame it maps the layer-0 animator state tag to an
 * ActorActionState, whose enter, update and leave callbacks move the character for walking,
 * jumping, dodging, knock-back, floating, flying and riding. Public calls such as JumpTo, DodgeTo,
 * KnockTo, Float and FlyTo fill a per-action state struct and fire a trigger, and the matching
 * callback uses that struct once the animator reaches the tagged state. InitActor must run before
 * Update does anything, and Reset returns the fields to their defaults so the component can be
 * loaded again.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CapsuleCollider))]
public class Actor : MonoBehaviour
{
    #region fields
    /// <summary>
    /// Tag hashes of the layer-0 animator states that have movement handlers. Awake pairs entry i
    /// with the i-th ActorActionState, and OnAnimatorStateChange indexes this array with
    /// (int)eActorAnimatorTag. The order here must therefore match both that array and the enum's
    /// values.
    /// </summary>
    public static readonly int[] stateTagHashes = new int[]
    {
        Animator.StringToHash("Move"),
        Animator.StringToHash("Skill"),
        Animator.StringToHash("Dead"),
        Animator.StringToHash("Jump"),
        Animator.StringToHash("Knock"),
        Animator.StringToHash("RushAttack"),
        Animator.StringToHash("RunAttack"),
        Animator.StringToHash("Mount"),
        Animator.StringToHash("MoveAttack"),
        Animator.StringToHash("Fly"),
        Animator.StringToHash("MountFly"),
        Animator.StringToHash("Dodge"),
        Animator.StringToHash("DodgeFall"),
        Animator.StringToHash("Float"),
    };

    /// <summary>
    /// Cached ground sample under the actor, refreshed by UpdateGroundInfo. The frame field counts
    /// calls, so most actors resample only on every fifth call.
    /// </summary>
    public struct GroundInfo
    {
        public int frame;
        public Vector3 groundPt;
        public Vector3 groundNormal;
        /// <summary>
        /// Height of the ground point. UpdateMeshShadow subtracts it from a mesh's y to get the
        /// height above the ground.
        /// </summary>
        public float flyHeight;
        
        public void Clear()
        {
            frame = 0;
            groundPt = Vector3.zero;
            groundNormal = Vector3.zero;
            flyHeight = 0;
        }
    }

    public struct MountInfo
    {
        public Actor rider;
        public string mountSkeletonPath;
    }

    /// <summary>
    /// Movement gate read by the walk, rush, move-attack and speed-parameter code. Awake sets
    /// canMove to true.
    /// </summary>
    public ActorStateFlag stateFlag;

    /// <summary>
    /// Step in normalized curve time that UpdateJumpState uses to estimate the slope of the jump
    /// curve at its end.
    /// </summary>
    public float delta = 0.01f;

    // ShadowRelated Start
    private bool _mEnabledActorPlaneShadow = false;

    /// <summary>
    /// When true, UpdateMeshShadow draws the planar shadow shader layer. Reset turns it off.
    /// </summary>
    public bool enableActorPlaneShadow
    {
        get { return _mEnabledActorPlaneShadow; }
        set { _mEnabledActorPlaneShadow = value; }
    }
    // ShadowRelated End

    private float _mbaseOffsetDamp;

    /// <summary>
    /// Requested visibility. It starts true, so a newly loaded actor stays hidden until
    /// HideModel(false) is called. Mount, SetWing and SetMask copy it onto the meshes they set up.
    /// </summary>
    private bool _mHide = true;

    /// <summary>
    /// True while FadeOutCoroutine is waiting to hide the model.
    /// </summary>
    public bool inFading = false;
    private Coroutine fadeOutCo = null;

    /// <summary>
    /// Bundle and resource names of the current mount, kept so FixMount and ForceFixMount can
    /// rebuild the mount mesh. When they are empty there is no mount to restore.
    /// </summary>
    private string mMountAbName = null;
    private string mMountResName = null;
    /// <summary>
    /// Names of the loaded wing. SetWing compares against them to skip reloading the same asset.
    /// </summary>
    private string _mWingAbName = null;
    private string _mWingResName = null;
    private string mMaskAbName = null;
    private string mMaskResName = null;

    private AIBaseController _mBaseController = null;
    private ActorSpecialEffect _mSpecialEffect = null;
    private eActorAuthority _mCurrAuthority = eActorAuthority.LocalControl;
    
    private AvatarMesh _mMesh = null;                // 主体Mesh
    private AvatarMesh _mMountMesh = null;
    /// <summary>
    /// Actor that owns the mount: this actor when it rides its own mount, another actor when this
    /// one is a passenger. Only the owner moves the mount and destroys it on dismount.
    /// </summary>
    private Actor _mMountOwner = null;              // 记录坐骑上的骑手
    /// <summary>
    /// Index into the Mount component's bindBoneNames that picks the bone the body mesh sits on.
    /// </summary>
    private int _mMountIdx = 0;                     // 骑手的骨骼绑定坐标
    private AvatarMesh _mWingMesh = null;
    private AvatarMesh _mMaskMesh = null;

    private AvatarShadow _mShadow = null;           // Mesh阴影
    private bool haveShadow_ = false;

    private NavMeshAgent _mController = null;
    /// <summary>
    /// Second NavMeshAgent on its own GameObject under the shared container. During flight its
    /// nextPosition gives the navmesh point the flying actor tracks.
    /// </summary>
    private NavMeshAgent _mNavGroundTest = null;
    private CapsuleCollider _mCollider = null;

    private ActorDesc _mDesc = null;
    private Vector3 _mScale = Vector3.one;         // 缩放比例
    private Vector3 _mTargetDir = Vector3.zero;
    private Vector3 _mLastTargetDir = Vector3.zero;
    private GameObject _mCurrTarget = null;
    private Npc _mNpc = null;
    private GroundInfo _mGroundInfo;

    /// <summary>
    /// Hash of the last trigger fired by ReceiveInput, kept so it can be reset when a different
    /// input or a state change arrives. 0 means no trigger is pending.
    /// </summary>
    private int _mLastTrigger = 0;
    /// <summary>
    /// fullPathHash of the layer-0 state seen last frame. A change runs OnAnimatorStateChange.
    /// </summary>
    private int _mLastNameHash = 0;
    /// <summary>
    /// Set when a move message has been sent for the main player, so MainPlayerStopMove sends one
    /// stop message per run of movement.
    /// </summary>
    private bool mIsMoving;
    private bool mIsSkillMoving;    //技能引导时移动
    private object _mUserData = null;
    /// <summary>
    /// Set by Init at the end of InitAll. Until then Update and ReceiveInput do nothing.
    /// </summary>
    private bool _mInit = false;
    private float mComboValue = 0;
    /// <summary>
    /// Layer the actor wants its meshes on. CheckAndCorrectLayer reapplies it to the whole
    /// hierarchy when the root's layer differs.
    /// </summary>
    private int _mLayer = Layers.Npc;

    /// <summary>
    /// Shared parent for every actor's flight test agent. InitAll creates it once, and it is kept
    /// across scene loads.
    /// </summary>
    static GameObject mNavPrepareContainer = null; //Change Nav Mask对象以空对象的形式存储在场景中
    /// <summary>
    /// Maps a state tag hash to its set of handlers. Awake fills it once.
    /// </summary>
    private Dictionary<int, ActorActionState> _mHash2Action = null;
    private ActorActionState _mCurrState = null;
    private ActorSkillDataHolder _mActorSkillData = null;
    
    /// <summary>
    /// The running InitAll coroutine, or null when none is pending. InitActor and Reset stop it, so
    /// two loads never overlap.
    /// </summary>
    private Coroutine initCoroutine_ = null;

    private const int maxJumpCnt = 4;
    private const float jumpCommonCooldown = 0.5f;

    public static int animParamSpeed = Animator.StringToHash("Speed");
    public static int animParamKill = Animator.StringToHash("Kill");
    public static int animParamDamage = Animator.StringToHash("Damage");
    public static int animParamCombo = Animator.StringToHash("Combo");
    public static int animParamStand = Animator.StringToHash("Stand");
    public static int animParamRevive = Animator.StringToHash("Revive");
    public static int animParamSit = Animator.StringToHash("Sit");
    public static int animParamPractice = Animator.StringToHash("Practice");
    public static int animParamJumpHeight = Animator.StringToHash("JumpHeight");
    public static int animParamJumpDist = Animator.StringToHash("JumpDist");
    public static int animParamHurt = Animator.StringToHash("Hurt");
    public static int animParamLand = Animator.StringToHash("Land");
    public static int animParamFlyUpDown = Animator.StringToHash("FlyUpDown");
    public static int animParamFlyHeightDiff = Animator.StringToHash("FlyHeightDiff");
    public static int animParamDstDistance = Animator.StringToHash("FlyHeightCur");
    public static int animParamFlyReach = Animator.StringToHash("FlyReach");
    public static int animParamMountFlyUpDown = Animator.StringToHash("MountFlyUpDown");
    public static int animParamMountFlyReach = Animator.StringToHash("MountFlyReach");
    #endregion

    #region receive msg
    /// <summary>
    /// Fires an input trigger on the body animator. If a different trigger from an earlier input is
    /// still set, it is reset first, so only the newest input can fire. For example, after a jump
    /// trigger, a skill input clears the jump before setting itself. Repeating the same input keeps
    /// its trigger set.
    /// </summary>
    public void ReceiveInput(int inputHash)
    {
        if (!_mInit)
            return;

        if (_mLastTrigger != 0 && _mLastTrigger != inputHash)
        {
            _mMesh.GetAnimator().ResetTrigger(_mLastTrigger);
        }
        _mMesh.GetAnimator().SetTrigger(inputHash);
        _mLastTrigger = inputHash;
    }
    #endregion
    #region interface
    public ActorActionState GetCurrActionState()
    {
        return _mCurrState;
    }
    /// <summary>
    /// Plays a hit reaction. In Fall or DodgeFall the hit is ignored, and in Dead the corpse is
    /// dismembered instead of triggering Damage. Otherwise the Damage trigger is set when an
    /// animator controller is present.
    /// </summary>
    public void Damage()
    {
        if (_mCurrState != null)
        {
            if (_mCurrState.tag == eActorAnimatorTag.Fall
                || _mCurrState.tag == eActorAnimatorTag.DodgeFall)
            {
                //被击飞后需要等击飞动作播完才能被击退(因击飞要常播特定bug animation的Normal layer上的动作)
                return;
            }
            else if (_mCurrState.tag == eActorAnimatorTag.Dead)
            {
                AvatarDismember ad = _mMesh.GetComponentInChildren<AvatarDismember>();
                if (ad != null)
                {
                    ad.Dismember();
                }
                return;
            }
        }
        if (_mMesh != null)
        {
            Animator anim = _mMesh.GetAnimator();
            if (anim != null && anim.runtimeAnimatorController != null)
                _mMesh.GetAnimator().SetTrigger(animParamDamage);
        }
    }
    /// <summary>
    /// Triggers death. It does nothing while layer 0 is in a transition, so a caller that needs the
    /// death must call again later. Before setting the trigger it dismembers the mesh if it has an
    /// AvatarDismember. Afterwards it clears the height lock, so FixHeight snaps the actor onto the
    /// navmesh again.
    /// </summary>
    public void Kill()
    {
        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            if (_mMesh.GetAnimator().runtimeAnimatorController != null)
            {
                if (_mMesh.GetAnimator().IsInTransition(0))
                {
                    return;
                }
            }

            AvatarDismember ad = _mMesh.GetComponentInChildren<AvatarDismember>();
            if (ad != null)
            {
                ad.Dismember();
            }

            if (_mMesh.GetAnimator().runtimeAnimatorController != null)
            {
                _mMesh.GetAnimator().SetTrigger(animParamKill);
            }
            SetHeightFixed(false);
            FixHeight();
        }
    }
    public void Hurt()
    {
        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            _mMesh.GetAnimator().SetTrigger(animParamHurt);
        }
    }
    public void ForceStand()
    {
        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            _mMesh.GetAnimator().Play(animParamStand);
        }
    }
    public void SetAnimFloat(string name, float value)
    {
        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            _mMesh.GetAnimator().SetFloat(name, value);
        }
    }
    public void SetAnimTrigger(string trigger)
    {
        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            _mMesh.GetAnimator().SetTrigger(trigger);
        }
    }
    public void SetAnimBool(string trigger, bool b)
    {
        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            _mMesh.GetAnimator().SetBool(trigger, b);
        }
    }
    /// <summary>
    /// Skipped while a mount mesh exists, so standing cannot cancel riding.
    /// </summary>
    public void Stand()
    {
        if (_mMountMesh != null)
            return;
        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            AnimatorStateInfo info = _mMesh.GetAnimator().GetCurrentAnimatorStateInfo(0);
            _mMesh.GetAnimator().SetTrigger(animParamStand);
        }
    }
    public void Sit()
    {
        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            AnimatorStateInfo info = _mMesh.GetAnimator().GetCurrentAnimatorStateInfo(0);
            // Sets the trigger only when the actor is not already in the Sit state, so repeated
            // calls do not queue another sit.
            if (!info.IsName("Sit"))
                _mMesh.GetAnimator().SetTrigger(animParamSit);
        }
    }
    public void Practice()
    {
        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            _mMesh.GetAnimator().SetTrigger(animParamPractice);
        }
    }
    public void Revive()
    {
        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            AnimatorStateInfo info = _mMesh.GetAnimator().GetCurrentAnimatorStateInfo(0);
            _mMesh.GetAnimator().SetTrigger(animParamRevive);
        }
    }

    public void SetMeshLayerEx(int layer)
    {
        // Puts only the skinned renderer at index 1 on the layer and leaves the rest of the body
        // mesh unchanged. _mMesh must exist.
        SkinnedMeshRenderer mr = _mMesh.AllocOrGetSkinnedMeshRendererAt(1);
        if (mr != null)
        {
            NGUITools.SetLayer(mr.gameObject, layer);
        }
    }

    public void SetMeshLayer(int layer)
    {
        NGUITools.SetLayer(_mMesh.gameObject, layer);
    }

    /// <summary>
    /// Records the layer and applies it to each mesh that exists. The allocators read _mLayer when
    /// they create a mesh later.
    /// </summary>
    public void SetLayer(int layer)
    {
        _mLayer = layer;
        if (_mMesh != null)
            _mMesh.SetLayer(layer);
        if (_mMountMesh != null)
            _mMountMesh.SetLayer(layer);
        if (_mWingMesh != null)
            _mWingMesh.SetLayer(layer);
        if (_mMaskMesh != null)
            _mMaskMesh.SetLayer(layer);
    }
    /// <summary>
    /// Starts or restarts loading the actor. classId 1 puts it on the Player layer and any other
    /// value on the Npc layer. _mInit is cleared, so Update idles until the new InitAll finishes.
    /// </summary>
    public void InitActor(ActorDesc initDesc, Vector3 scale)
    {
        _mDesc = initDesc;
        _mScale = scale;
        _mInit = false;

        if (_mDesc.classId == 1)
        {
            _mLayer = Layers.Player;
        }
        else
        {
            _mLayer = Layers.Npc;
        }

        if (initCoroutine_ != null)
        {
            StopCoroutine(initCoroutine_);
        }

        initCoroutine_ = StartCoroutine(InitAll());
    }

    /// <summary>
    /// Destroys the body, mount, wing and mask meshes. Each Delete method tolerates a missing mesh.
    /// </summary>
    public void ReleaseActor()
    {
        DeleteSelf();
        DeleteMount();
        DeleteWing();
        DeleteMask();
    }

    public int GetLayer()
    {
        return _mLayer;
    }

    /// <summary>
    /// Stores a flattened unit direction: y is dropped before normalizing, so (3, 5, 4) becomes
    /// (0.6, 0, 0.8). Vector3.zero stays zero, and the movement handlers treat it as no input.
    /// </summary>
    public void SetTargetDir(Vector3 dir)
    {
        _mTargetDir = dir;
        _mTargetDir.y = 0;
        _mTargetDir.Normalize();
    }

    public void SetTarget(Actor target)
    {
        _mCurrTarget = target.gameObject;
    }

    public Vector3 GetTargetDir()
    {
        return _mTargetDir;
    }

    public Actor GetTarget()
    {
        if (_mCurrTarget == null)
        {
            return null;
        }

        return _mCurrTarget.GetComponent<Actor>();
    }

    /// <summary>
    /// Returns the cached AI controller, adding the component if the GameObject has none. Update
    /// calls this every frame, so every loaded actor ends up with one.
    /// </summary>
    public AIBaseController AddOrRetrieveAIController()
    {
        if (_mBaseController != null)
            return _mBaseController;

        _mBaseController = GetComponent<AIBaseController>();
        if (_mBaseController == null)
        {
            _mBaseController = gameObject.AddComponent<AIBaseController>();
        }

        return _mBaseController;
    }

    /// <summary>
    /// Works like the AI getter but also re-enables the component, because Reset disables it.
    /// </summary>
    public ActorSpecialEffect AddOrRetrieveSpecialEffect()
    {
        if (_mSpecialEffect != null)
        {
            _mSpecialEffect.enabled = true;
            return _mSpecialEffect;
        }

        _mSpecialEffect = GetComponent<ActorSpecialEffect>();
        if (_mSpecialEffect == null)
        {
            _mSpecialEffect = gameObject.AddComponent<ActorSpecialEffect>();
        }
        else
        {
            _mSpecialEffect.enabled = true;
        }

        return _mSpecialEffect;
    }

    public eActorAuthority GetAuthority()
    {
        return _mCurrAuthority;
    }

    /// <summary>
    /// LocalControl turns shader layer 2 on, switches effects to the Player group and shows the
    /// model. Any other authority turns the layer off and uses the Other group. _mMesh and _mDesc
    /// must exist.
    /// </summary>
    public void SetAuthority(eActorAuthority authority)
    {
        _mCurrAuthority = authority;
        if (_mCurrAuthority == eActorAuthority.LocalControl)
        {
            _mMesh.ActivateShaderLayer(2, true);
            _mDesc.vfxGroup = VisualEffectGroup.Player;

            HideModel(false);
        }
        else
        {
            _mMesh.ActivateShaderLayer(2, false);
            _mDesc.vfxGroup = VisualEffectGroup.Other;
        }
    }

    /// <summary>
    /// When no map is loading and an agent exists, the point is snapped to the agent's navmesh
    /// areas. The agent is then disabled and re-enabled, so it re-attaches at the new position
    /// instead of the old one. Otherwise only x and z change, and the height lock is cleared so the
    /// next FixHeight sets y.
    /// </summary>
    public void TeleportTo(Vector3 pos)
    {
        if (!LevelManager.isLoadingMap && _mController)
        {
            pos = GameUtils.ToFixPosition(pos, _mController.areaMask);
            transform.position = pos;
            _mController.enabled = false;
            _mController.enabled = true;
            _mController.baseOffset = 0;
        }
        else
        {
            SetHeightFixed(false);
            transform.position = new Vector3(pos.x, transform.position.y, pos.z);
        }
    }

    /// <summary>
    /// Turns toward pos on the horizontal plane only, so a target above or below does not tilt the
    /// actor.
    /// </summary>
    public void FaceTo(Vector3 pos)
    {
        Vector3 dir = pos - transform.position;
        dir.y = 0;
        transform.LookAt(transform.position + dir.normalized);
    }

    /// <summary>
    /// Stores any user data and caches it as _mNpc when it is an Npc. Any other data leaves _mNpc
    /// as it was; Reset clears both.
    /// </summary>
    public void SetUserData(object userData)
    {
        _mUserData = userData;
        if (userData is Npc)
        {
            _mNpc = userData as Npc;
        }
    }

    public object GetUserData()
    {
        return _mUserData;
    }

    public AvatarMesh GetAvatarMesh()
    {
        return _mMesh;
    }

    public AvatarMesh GetMountAvatarMesh()
    {
        return _mMountMesh;
    }

    //翅膀模型
    public AvatarMesh GetWingMesh()
    {
        return _mWingMesh;
    }

    //脸部挂件
    public AvatarMesh GetMaskMesh()
    {
        return _mMaskMesh;
    }

    /// <summary>
    /// Releases the mesh's assets before destroying its GameObject, then clears the names so a
    /// later SetWing with the same names loads again. DeleteMount and DeleteMask follow the same
    /// steps.
    /// </summary>
    public void DeleteWing()
    {
        if (_mWingMesh != null)
        {
            _mWingMesh.ReleaseAll();
            GameObject.DestroyImmediate(_mWingMesh.gameObject);
        }

        _mWingMesh = null;
        _mWingAbName = string.Empty;
        _mWingResName = string.Empty;
    }

    public void DeleteMount()
    {
        if (_mMountMesh != null)
        {
            _mMountMesh.ReleaseAll();
            GameObject.DestroyImmediate(_mMountMesh.gameObject);
        }

        _mMountMesh = null;
        mMountAbName = string.Empty;
        mMountResName = string.Empty;
    }

    public void DeleteMask()
    {
        if (_mMaskMesh != null)
        {
            _mMaskMesh.ReleaseAll();
            GameObject.DestroyImmediate(_mMaskMesh.gameObject);
        }

        _mMaskMesh = null;
        mMaskAbName = string.Empty;
        mMaskResName = string.Empty;
    }

    public void DeleteSelf()
    {
        if (_mMesh != null)
        {
            _mMesh.ReleaseAll();
            GameObject.DestroyImmediate(_mMesh.gameObject);
        }

        _mMesh = null;
    }

    public bool IsPlayEndAttack()
    {
        if (_mMesh == null)
        {
            return false;
        }

        return _mMesh.GetAnimator().GetCurrentAnimatorStateInfo(0).IsTag("EndAttack");
    }

    public bool IsPlayPreEndAttack()
    {
        if (_mMesh == null)
        {
            return false;
        }

        Animator anim = _mMesh.GetAnimator();
        if (anim == null)
        {
            return false;
        }

        return _mMesh.GetAnimator().GetCurrentAnimatorStateInfo(0).IsTag("PreEndAttack");
    }

    public ActorDesc GetDesc()
    {
        return _mDesc;
    }

    public void SetDesc(ActorDesc desc)
    {
        _mDesc = desc;
    }

    /// <summary>
    /// Looks for a landing cell in direction dir, up to maxJumpDistance, on the grid map. If
    /// TestMovePos allows the move, jumPos is the reachable cell and the result is true. Otherwise
    /// jumPos stays at the current position, and the result is true only when the actor's own cell
    /// has layer 1.
    /// </summary>
    public bool GetJumPosIgnoreBarrier(Vector3 dir, float maxJumpDistance, out Vector3 jumPos)
    {
        GridMapMgr gridMapMgr = ResourceManager<TextAsset, GridMapMgr>.GetInstance();
        GridMap gridMap = gridMapMgr.GetCurrGridMap();
        int dstX, dstY;
        Vector3 currPos = transform.position;
        Vector3 dstPos = currPos + dir * maxJumpDistance;
        int tmpX, tmpY;
        gridMap.GetCellIndex(dstPos, out tmpX, out tmpY);
        Vector3 tmpPos = gridMap.GetCellPos(tmpX, tmpY);
        if (gridMap.TestMovePos(currPos, tmpPos, out dstX, out dstY))
        {
            jumPos = gridMap.GetCellPos(dstX, dstY);
            return true;
        }

        jumPos = currPos;
        int currX, currY;

        gridMap.GetCellIndex(currPos, out currX, out currY);
        var cell = gridMap.GetCellAt(currX, currY);
        if (cell.layer == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the same grid probe with TestDodgeMovePos. It returns the reachable cell, or the
    /// current position when the test fails.
    /// </summary>
    public Vector3 GetDodgeBarrier(Vector3 dir, float maxJumpDistance)
    {
        GridMapMgr gridMapMgr = ResourceManager<TextAsset, GridMapMgr>.GetInstance();
        GridMap gridMap = gridMapMgr.GetCurrGridMap();
        int dstX, dstY;
        Vector3 currPos = transform.position;
        Vector3 dstPos = currPos + dir * maxJumpDistance;
        int tmpX, tmpY;
        gridMap.GetCellIndex(dstPos, out tmpX, out tmpY);
        Vector3 tmpPos = gridMap.GetCellPos(tmpX, tmpY);
        if (gridMap.TestDodgeMovePos(currPos, tmpPos, out dstX, out dstY))
        {
            return gridMap.GetCellPos(dstX, dstY);
        }

        return currPos;
    }

    /// <summary>
    /// Picks a jump landing point jumpDistance ahead along dir on the grid map and draws the probed
    /// cells in the scene view for two seconds. A start cell whose layer is not 1 is first moved to
    /// the nearest walkable cell. If there is none, the actor jumps in place.
    /// </summary>
    public Vector3 GetJumpPos(Vector3 dir)
    {
        GridMapMgr gridMapMgr = ResourceManager<TextAsset, GridMapMgr>.GetInstance();
        GridMap gridMap = gridMapMgr.GetCurrGridMap();
        int dstX, dstY, nearestDstX, nearestDstY;
        Vector3 currPos = transform.position;

        int currIdxX, currIdxY;
        gridMap.GetCellIndex(currPos, out currIdxX, out currIdxY);

        var c = gridMap.GetCellAt(currIdxX, currIdxY);
        if (c.layer != 1)
        {
            int closestX, closestY;
            if (!gridMap.GetNearestWalkable(currIdxX, currIdxY, out closestX, out closestY))
            {
                return currPos;
            }
            currPos = gridMap.GetCellPos(closestX, closestY);
            currIdxX = closestX;
            currIdxY = closestY;
            gridMap.DrawAt(closestX, closestY, Color.green, 2.0f);
        }
        else
        {
            gridMap.DrawAt(currIdxX, currIdxY, Color.green, 2.0f);
        }
     
        Vector3 dstPos, finalDstPos;
        int tmpX, tmpY;
        // The target is the cell under the point jumpDistance ahead. dstPos and finalDstPos both
        // start at its centre, and tmpX and tmpY track the chosen cell for the final check.
        gridMap.GetCellIndex(currPos + dir * _mDesc.jumpDistance, out tmpX, out tmpY);
        gridMap.DrawAt(tmpX, tmpY, Color.green, 2.0f);
        dstPos = finalDstPos = gridMap.GetCellPos(tmpX, tmpY);
        // First grid ray, with argument 1. When it hits, dstX/dstY is the hit cell and
        // nearestDstX/nearestDstY is the nearest cell it reports.
        if (gridMap.RaycastGrid(currPos, finalDstPos, 1, out dstX, out dstY, out nearestDstX, out nearestDstY))
        {
            Vector3 intersectPos = gridMap.GetCellPos(dstX, dstY);
            Debug.DrawLine(transform.position + Vector3.up, intersectPos + Vector3.up, Color.red, 2.0f);
            int dstGridX, dstGridY;
            int dstNearestGridX, dstNearestGridY;
            
                // Casts again from the hit cell with argument 2. If that cast hits within
                // jumpDistance of the actor, the jump lands there. The check compares squared
                // lengths, so a jumpDistance of 5 is compared against 25. Farther hits fall back
                // to the first ray's nearest cell.
                if (gridMap.RaycastGrid(intersectPos, finalDstPos, 2, out dstGridX, out dstGridY, out dstNearestGridX, out dstNearestGridY))
                {
                    Vector3 nearestDstPosInObstacle = gridMap.GetCellPos(dstGridX, dstGridY);
                    if ((nearestDstPosInObstacle - transform.position).sqrMagnitude <= _mDesc.jumpDistance * _mDesc.jumpDistance)
                    {
                        dstPos = nearestDstPosInObstacle;
                        tmpX = dstGridX;
                        tmpY = dstGridY;
                    }
                    else
                    {
                        dstPos = gridMap.GetCellPos(nearestDstX, nearestDstY);
                        tmpX = nearestDstX;
                        tmpY = nearestDstY;
                    }
                     
                    Debug.DrawLine(intersectPos + Vector3.up, dstPos + Vector3.up, Color.yellow, 2.0f);
                }
                else
                {
                    // When the second cast misses, the first ray's nearest cell is used. If that
                    // cell's layer is not 1, the first ray is cast again, which refreshes
                    // nearestDstX and nearestDstY before they are read.
                    var cell = gridMap.GetCellAt(nearestDstX, nearestDstY);
                    if (cell.layer != 1)
                    {
                        Debug.LogError("Not walable");
                        gridMap.RaycastGrid(currPos, finalDstPos, 1, out dstX, out dstY, out nearestDstX, out nearestDstY);
                    }
                    dstPos = gridMap.GetCellPos(nearestDstX, nearestDstY);
                    tmpX = nearestDstX;
                    tmpY = nearestDstY;
                }
        }
        else
        {
            // No hit on the straight line: the target cell is kept unless its layer is not 1, in
            // which case the actor stays where it is.
            var cell = gridMap.GetCellAt(tmpX, tmpY);
            if (cell.layer != 1)
            {
                dstPos = currPos;
            }
        }

        // If the chosen cell has layer 0, the result falls back to the centre of the start cell,
        // which is the snapped cell when the start was moved.
        if (gridMap.GetCellAt(tmpX, tmpY).layer == 0)
        {
            dstPos = gridMap.GetCellPos(currIdxX, currIdxY);
        }
        return dstPos;
    }

    /// <summary>
    /// While the lock is set, FixHeight returns early. Clearing it lets the next FixHeight snap the
    /// actor onto the navmesh again.
    /// </summary>
    public void SetHeightFixed(bool fix)
    {
        _mHeightFixed = fix;
    }

    public void SetDefaultLayer(int layer)
    {
        SetLayer(layer);
    }

    public void FlashDmgColor(Color c)
    {
    }

    public void FadeIn()
    {
    }

    public void FadeOut(float t)
    {
    }

    //用于拍照功能隐藏角色的特效
    public void HideEffect()
    {
        // Shader layer 1 is registered by InitAvatarMeshMtrl as an Unlit/ObjectFadeAdd override.
        // Only meshes that exist are switched.
        _mMesh.ActivateShaderLayer(1, true);
        if (_mWingMesh != null)
        {
            _mWingMesh.ActivateShaderLayer(1, true);
        }
        if (_mMountMesh != null)
        {
            _mMountMesh.ActivateShaderLayer(1, true);
        }
        if (_mMaskMesh != null)
        {
            _mMaskMesh.ActivateShaderLayer(1, true);
        }
    }

    //用于拍照功能取消隐藏的角色的特效.
    public void UnHideEffect()
    {
        _mMesh.ActivateShaderLayer(1, false);
        if (_mWingMesh != null)
        {
            _mWingMesh.ActivateShaderLayer(1, false);
        }
        if (_mMountMesh != null)
        {
            _mMountMesh.ActivateShaderLayer(1, false);
        }
        if (_mMaskMesh != null)
        {
            _mMaskMesh.ActivateShaderLayer(1, false);
        }
    }

    /// <summary>
    /// Scales every existing mesh by scale times the base scale stored by InitActor. For a base of
    /// (2, 2, 2) and a scale of 1.5, each mesh gets (3, 3, 3). UnZoom restores the base.
    /// </summary>
    public void Zoom(float scale)
    {
        Vector3 actorbs = _mScale * scale;
        if (_mMesh != null)
        {
            _mMesh.SetScale(actorbs);
        }
        if (_mWingMesh != null)
        {
            _mWingMesh.SetScale(actorbs);
        }
        if (_mMountMesh != null)
        {
            _mMountMesh.SetScale(actorbs);
        }
        if (_mMaskMesh != null)
        {
            _mMaskMesh.SetScale(actorbs);
        }
    }

    public void UnZoom()
    {
        if (_mMesh != null)
        {
            _mMesh.SetScale(_mScale);
        }
        if (_mWingMesh != null)
        {
            _mWingMesh.SetScale(_mScale);
        }
        if (_mMountMesh != null)
        {
            _mMountMesh.SetScale(_mScale);
        }
        if (_mMaskMesh != null)
        {
            _mMaskMesh.SetScale(_mScale);
        }
    }

    public NavMeshAgent GetNavMeshAgent()
    {
        return _mController;
    }

    /// <summary>
    /// Loads the skill data asynchronously. _mActorSkillData keeps its old value until
    /// OnSkillDataLoaded runs.
    /// </summary>
    public void SetSkillData(string skillDataAb, string skillDataName)
    {
        ResourceManager<ScriptableObject, ActorSkillDataMgr>.GetInstance().Load(skillDataAb, skillDataName, OnSkillDataLoaded, this);
    }

    public ActorSkillDataHolder GetSkillDataHolder()
    {
        return _mActorSkillData;
    }

    public void OnFlyAniStart()
    {
        SetShadowEnabled(false);
    }

    public void OnFlyAniEnd()
    {
        SetShadowEnabled(true);
    }

    /// <summary>
    /// The AvatarShadow component is added only when enabling. Disabling with no component present
    /// does nothing.
    /// </summary>
    public void SetShadowEnabled(bool enabled)
    {
        if (enabled && _mShadow == null)
        {
            _mShadow = gameObject.AddComponent<AvatarShadow>();
        }

        if (_mShadow != null)
        {
            _mShadow.enabled = enabled;
        }
    }

    /// <summary>
    /// Only records the choice. InitAll applies it through SetShadowEnabled.
    /// </summary>
    public void WithShadow(bool haveShadow)
    {
        haveShadow_ = haveShadow;
    }

    /// <summary>
    /// Starts a knock-back toward pt over time seconds. When the agent can be used, pt takes its
    /// height from the navmesh-snapped point but keeps its own x and z. Dir -1 makes
    /// EnterKnockState face the actor opposite to its travel.
    /// </summary>
    public void KnockTo(Vector3 pt, float time)
    {
        if (!LevelManager.isLoadingMap && _mController)
        {
            Vector3 origPt = pt;
            pt = GameUtils.ToFixPosition(pt, _mController.areaMask);
            pt = new Vector3(origPt.x, pt.y, origPt.z);
        }

        _mFallState = new FallState();
        _mFallState.elapsedTime = 0f;
        _mFallState.givenTime = time;
        _mFallState.startPt = transform.position;
        _mFallState.targetPt = pt;
        _mFallState.stopMove = false;

        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            _mMesh.GetAnimator().SetTrigger("Knock");
            GetAvatarMesh().GetAnimator().SetFloat("Dir", -1f);
        }
    }

    /// <summary>
    /// Works like KnockTo, but the target height comes from a downward ray that starts 1000 units
    /// above pt and is tested against scene layers over 2000 units. Dir 1 faces the actor along its
    /// travel.
    /// </summary>
    public void DragTo(Vector3 pt, float time)
    {
        _mFallState = new FallState();
        _mFallState.elapsedTime = 0f;
        _mFallState.givenTime = time;
        _mFallState.startPt = transform.position;
        _mFallState.targetPt = pt;
        _mFallState.stopMove = false;

        RaycastHit hitInfo;
        if (Physics.Raycast(pt + Vector3.up * 1000f, -Vector3.up, out hitInfo, 2000f, LayerMasks.Scene))
        {
            _mFallState.targetPt = hitInfo.point;
        }

        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            _mMesh.GetAnimator().SetTrigger("Knock");
            GetAvatarMesh().GetAnimator().SetFloat("Dir", 1f);
        }
    }

    /// <summary>
    /// Sets a destination only when the agent is on a navmesh, because SetDestination needs one.
    /// </summary>
    public void RecalatePath(Vector3 dstPos)
    {
        if (_mController == null)
        {
            return;
        }

        if (_mController.isOnNavMesh)
        {
            _mController.SetDestination(dstPos);
        }
    }
    #endregion

    #region update
    /// <summary>
    /// Marks the actor ready. InitAll calls it last, after the mesh, agent and collider exist. An
    /// override that skips the base call leaves Update idle.
    /// </summary>
    protected virtual void Init()
    {
        _mInit = true;
    }

    /// <summary>
    /// Builds the handler table. Each enter or leave handler receives the state it replaces or is
    /// replaced by. A null slot means that tag only ends the previous handler.
    /// </summary>
    void Awake()
    {
        _mCurrAuthority = eActorAuthority.LocalControl;

        _mLastTrigger = 0;
        _mLastNameHash = 0;
        mIsMoving = false;
        mIsSkillMoving = false;

        stateFlag.canMove = true;
        // The order must match stateTagHashes entry by entry: the loop pairs them by index, and
        // Dictionary.Add throws on a repeated hash.
        ActorActionState[] states =
        {
            new ActorActionState(eActorAnimatorTag.StandMove, null, UpdateWalkState, UpdateWalkStateLeave),
            new ActorActionState(eActorAnimatorTag.Skill, null, null, null),
            new ActorActionState(eActorAnimatorTag.Dead, null, null, null),
            new ActorActionState(eActorAnimatorTag.Jump, EnterJumpState, UpdateJumpState, LeaveJumpState),
            new ActorActionState(eActorAnimatorTag.Fall, EnterKnockState, UpdateKnockState, null),
            new ActorActionState(eActorAnimatorTag.RushAttack, EnterRushAttackState, UpdateRushAttackState, LeaveRushAttackState),
            new ActorActionState(eActorAnimatorTag.RunAttack, EnterRushAttackState, UpdateRushAttackState, LeaveRushAttackState),
            new ActorActionState(eActorAnimatorTag.Mount, EnterMount, UpdateMount, EndMount),
            new ActorActionState(eActorAnimatorTag.MoveAttack, null, UpdateMoveAndAttackState, null),
            new ActorActionState(eActorAnimatorTag.Fly, EnterFlyState, UpdateFlyState, LeaveFlyState),
            new ActorActionState(eActorAnimatorTag.MountFly, EnterMountFlyState, UpdateMountFlyState, LeaveMountFlyState),
            new ActorActionState(eActorAnimatorTag.Dodge, EnterDodgeState, UpdateDodgeState, LeaveDodgeState),
            new ActorActionState(eActorAnimatorTag.DodgeFall, EnterKnockDodgeState, UpdateKnockDodgeState, null),
            new ActorActionState(eActorAnimatorTag.Float, EnterFloat, UpdateFloatState, LeaveFloatState),
        };

        _mHash2Action = new Dictionary<int, ActorActionState>();
        for (int i = 0; i != stateTagHashes.Length; i++)
        {
            _mHash2Action.Add(stateTagHashes[i], states[i]);
        }

        _mCurrState = null;
        // Photo options change the layers of matching actors. The listener is removed in
        // OnDestroy, so destroyed actors are not called back.
        Messenger<ePhtotoOption, bool>.AddListener("Key_PhotoOption", PhotoOption);
    }

    void OnDestroy()
    {
        // The flight test agent lives under the shared container, not under this actor, so it must
        // be destroyed here.
        if (_mNavGroundTest)
            GameObject.Destroy(_mNavGroundTest.gameObject);
        Messenger<ePhtotoOption, bool>.RemoveListener("Key_PhotoOption", PhotoOption);
    }

    /// <summary>
    /// Hides or shows this actor for photo mode by moving it to ObjHide or back to its normal
    /// layer. The Player option affects players other than the main one, Npc affects anything that
    /// is neither a player nor a pet, and Pet affects pets. After that, the whole hierarchy is
    /// forced onto _mLayer.
    /// </summary>
    void PhotoOption(ePhtotoOption option, bool hide)
    {
        Npc npc = GetUserData() as Npc;
        if (npc != null)
        {
            switch (option)
            {
                case ePhtotoOption.Player:
                    if(npc.kind == NpcKind.Player && !npc.IsMainPlayer())
                        SetDefaultLayer(hide ? Layers.ObjHide : Layers.Player);
                    break;
                case ePhtotoOption.Npc:
                    if (npc.kind != NpcKind.Player && npc.kind != NpcKind.Pet)
                        SetDefaultLayer(hide ? Layers.ObjHide : Layers.Npc);
                    break;
                case ePhtotoOption.Pet:
                    if (npc.kind == NpcKind.Pet)
                        SetDefaultLayer(hide ? Layers.ObjHide : Layers.Npc);
                    break;
            }
        }
        CheckAndCorrectLayer();
    }

    /// <summary>
    /// SetLayer only touches the meshes, so other children can differ. This compares the root's
    /// layer with _mLayer and relayers the whole tree when they differ.
    /// </summary>
    private void CheckAndCorrectLayer()
    {
        if(_mLayer != gameObject.layer)
        {
            GameObjectTools.SetLayerRecursively(gameObject, _mLayer);
        }
    }

    /// <summary>
    /// Registers override shaders on four layers. UpdateMeshShadow drives layer 5 and HideEffect
    /// drives layer 1.
    /// </summary>
    private void InitAvatarMeshMtrl(AvatarMesh m)
    {
        m.AddOverrideShader(new AvatarMeshMaterialLayer(3, Shader.Find("Custom/AdditiveColor"), true, false, true));
        m.AddOverrideShader(new AvatarMeshMaterialLayer(4, Shader.Find("Unlit/ObjectFadeAdd"), false, true, true));
        m.AddOverrideShader(new AvatarMeshMaterialLayer(1, Shader.Find("Unlit/ObjectFadeAdd"), false, false, true));
        m.AddOverrideShader(new AvatarMeshMaterialLayer(5, Shader.Find("Unlit/ActorShadow"), true, false, false));
    }

    private void InitMountAvatarMeshMtrl(AvatarMesh m)
    {
        m.AddOverrideShader(new AvatarMeshMaterialLayer(3, Shader.Find("Custom/AdditiveColor"), true, false, true));
        m.AddOverrideShader(new AvatarMeshMaterialLayer(4, Shader.Find("Unlit/ObjectFadeAdd"), false, true, true));
        m.AddOverrideShader(new AvatarMeshMaterialLayer(1, Shader.Find("Unlit/ObjectFadeAdd"), false, false, true));
        m.AddOverrideShader(new AvatarMeshMaterialLayer(5, Shader.Find("Unlit/ActorShadow"), true, false, false));
    }

    /// <summary>
    /// Loads the actor step by step. It creates the body mesh if needed and starts the skeleton,
    /// effect and sound loads with a priority queue. It then waits each frame until the mesh is
    /// ready and no map is loading. After that it places the actor at the server position, sets up
    /// the agent and collider, marks the actor ready, and shows it if visibility was requested.
    /// </summary>
    IEnumerator InitAll()
    {
        if (_mMesh == null)
        {
            GameObject mainGo = new GameObject("MainMesh");
            mainGo.transform.parent = transform;
            mainGo.transform.localPosition = Vector3.zero;
            mainGo.transform.localScale = Vector3.one;
            mainGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _mMesh = mainGo.AddComponent<AvatarMesh>();
            _mMesh.SetLayer(_mLayer);
        }

        Npc npcData = GetUserData() as Npc;
        if (npcData != null)
        {
            bool isHide = UIDataPhotoGraphic.IsHide(npcData);
            if(isHide)
            {
                SetDefaultLayer(Layers.ObjHide);
            }
        }

        SetShadowEnabled(haveShadow_);

        if (_mMesh)
        {
            // The base scale is applied only while the mesh is still at unit scale, so a reused
            // mesh that already has a scale keeps it.
            if (_mMesh.transform.localScale == Vector3.one)
            {
                _mMesh.SetScale(_mScale);
            }

            if (npcData == null)
            {
                _mMesh.SetQuality(SkinQuality.Bone4);
                _mMesh.SetSkeletonPath(_mDesc.skeletonBuddle, _mDesc.skeletonName, _mDesc.queue);
            }
            else
            {
                // Player meshes get the same set of override shaders as mounts.
                if (npcData.kind == NpcKind.Player)
                {
                    InitMountAvatarMeshMtrl(_mMesh);
                }
                // Load priority: the main player and dialog NPCs go Front. Pets go Back, unless
                // their ownerId matches the main player's, which moves them Front. Everything else
                // goes Normal.
                if (npcData.IsMainPlayer())
                {
                    _mMesh.SetQuality(SkinQuality.Bone4);
                    _mDesc.queue = eAssetLoadQueue.Front;
                }
                else if (npcData.kind == NpcKind.Dialoger)
                {
                    _mDesc.queue = eAssetLoadQueue.Front;
                }
                else if (npcData.kind == NpcKind.Pet)
                {
                    _mDesc.queue = eAssetLoadQueue.Back;
                    //自己的宠物优先级较高 其他宠物较低
                    if (npcData.ownerId == Player.me.GetNpc().ownerId)
                    {
                        _mDesc.queue = eAssetLoadQueue.Front;
                    }
                }
                else
                {
                    _mDesc.queue = eAssetLoadQueue.Normal;
                }

                // Optimized NPCs, and other players' pets when the pet display setting is 0, load
                // an empty skeleton instead of a model. The pet check compares ownerId with
                // Player.me.nId.
                if (npcData.IsOptimize() || npcData.kind == NpcKind.Pet && IndividualSetData.Instance.m_displayPetState == 0 && npcData.ownerId != Player.me.nId)
                {
                    _mMesh.SetEmptySkeletonPath();
                }
                else
                {
                    _mMesh.SetSkeletonPath(_mDesc.skeletonBuddle, _mDesc.skeletonName, _mDesc.queue);
                }
            }

            // Effects and sounds load only for actors that are not optimized, and only when both
            // the bundle and the name are set.
            if (null == npcData || !npcData.IsOptimize())
            {
                if (!string.IsNullOrEmpty(_mDesc.vfxDefCollectionBundle) && !string.IsNullOrEmpty(_mDesc.vfxDefCollectionName))
                    _mMesh.SetVfxDefine(_mDesc.vfxDefCollectionBundle, _mDesc.vfxDefCollectionName, _mDesc.vfxGroup);

                if (!string.IsNullOrEmpty(_mDesc.sfxDefCollectionBundle) && !string.IsNullOrEmpty(_mDesc.sfxDefCollectionName))
                    _mMesh.SetSfxDefine(_mDesc.sfxDefCollectionBundle, _mDesc.sfxDefCollectionName);
            }
        }

        // The body stays hidden while loading. It is shown again at the end only when _mHide is
        // false.
        _mMesh.hideRender = true;
        // Also waits while a map is loading, so placement and agent setup happen only afterwards.
        while (!_mMesh.IsReady() || LevelManager.isLoadingMap)
        {
            yield return null;
        }

        if (npcData != null && npcData.IsOptimize())
        {
            // Optimized NPCs do not animate, and UpdateAnimator returns early while the animator
            // is disabled.
            _mMesh.GetAnimator().enabled = false;
        }
        // The container is created once for all actors and survives scene loads.
        if (Actor.mNavPrepareContainer == null)
        {
            Actor.mNavPrepareContainer = new GameObject();
            Actor.mNavPrepareContainer.name = "NavPrepareContainer";
            GameObject.DontDestroyOnLoad(Actor.mNavPrepareContainer);
        }
        int pathMask = 1;
        if (npcData != null)
        {
            // Fly-mode NPCs use navmesh area mask 8 and all others use mask 1. The same mask snaps
            // the spawn point and becomes the agent's areaMask.
            pathMask = npcData.isFlyMode ? 8 : 1;
            Vector3 realPos = GameUtils.ToFixPosition(npcData.GetNpcServerPos(), pathMask);
            transform.position = realPos;
            SetHeightFixed(false);
        }
        if (_mController == null)
            _mController = gameObject.AddComponent<NavMeshAgent>();
        // The agent is used for Move and path queries only. The state handlers do the rotation,
        // the high acceleration makes speed changes take effect at once, and radius 0 keeps agents
        // from pushing each other.
        _mController.updateRotation = false;
        _mController.angularSpeed = 0;
        _mController.acceleration = 1000;
        _mController.baseOffset = 0;
        _mController.speed = _mDesc.moveSpeed;
        _mController.radius = 0f;
        _mController.areaMask = pathMask;
        _mCollider = GetComponent<CapsuleCollider>();
        _mCollider.radius = _mDesc.radius;
        _mCollider.height = 2;
        _mCollider.center = Vector3.up * 0.8f;
        if (!string.IsNullOrEmpty(_mDesc.skeletonName))
        {
            // Skeletons whose name contains Boss get a collider as tall as the skeleton's bounds.
            // For an extent of 3 on y the height is 6, centred 1.8 up.
            if (_mDesc.skeletonName.Contains("Boss") || _mDesc.skeletonName.Contains("boss"))
            {
                if (_mMesh != null)
                {
                    _mMesh.GetSkeletonSize();
                    _mCollider.height = _mMesh.GetSkeletonSize().extents.y * 2;
                    _mCollider.center = Vector3.up * 1.8f;
                }
            }
        }

        Init();

        CheckAndCorrectLayer();

        if (!_mHide)
        {
            _mMesh.hideRender = false;
            FadeIn();
        }

        initCoroutine_ = null;
    }

    /// <summary>
    /// Per-frame tick, idle until the actor is loaded. The AI updates first, so any direction or
    /// trigger it sets is seen by the animator handling in the same frame. If a mount exists but
    /// the animator is outside Mount and MountFly, the ride trigger is set every frame until the
    /// mount state is entered.
    /// </summary>
    public void Update()
    {
        if (!_mInit)
            return;
        AIBaseController aic = AddOrRetrieveAIController();
        if (aic != null)
            aic.OnUpdate();

        if (_mMesh.IsReady())
        {
            UpdateAnimator();

            if (_mMountMesh != null)
            {
                if (_mCurrState == null || (_mCurrState != null
                    && _mCurrState.tag != eActorAnimatorTag.Mount && _mCurrState.tag != eActorAnimatorTag.MountFly))
                {
                    string rideActionName = PlayerSetting.GetRideActionName(_mMountMesh.GetSkeletonResName());
                    if (string.IsNullOrEmpty(rideActionName))
                    {
                        Debug.LogError("RideActionName is null!!");
                    }
                    else
                    {
                        _mMesh.GetAnimator().SetTrigger(rideActionName);
                    }
                }
            }
        }

        // Shadow, height fix and attachment placement run after the state handlers have moved the
        // actor.
        UpdateMeshShadow(_mMesh);

        FixHeight();
        UpdateWing();
        UpdateMask();
    }

    /// <summary>
    /// The wing follows the special bones' wing pose each frame instead of being parented to a
    /// bone.
    /// </summary>
    private void UpdateWing()
    {
        if(_mWingMesh != null)
        {
            PlayerSpecialBones specialBones = _mMesh.GetSpecialBones();
            if(specialBones != null)
            {
                _mWingMesh.transform.rotation = specialBones.GetWingRotation();
                _mWingMesh.transform.position = specialBones.GetWingPosition();
            }
        }
    }

    /// <summary>
    /// Only the mask's position follows the bones; its rotation is left alone.
    /// </summary>
    private void UpdateMask()
    {
        if(_mMaskMesh != null)
        {
            PlayerSpecialBones specialBones = _mMesh.GetSpecialBones();
            if(specialBones != null)
            {
                _mMaskMesh.transform.position = specialBones.GetMaskPosition();
            }
        }
    }

    /// <summary>
    /// Rebuilds the mount mesh from the stored names. A mount mesh that already contains a Mount
    /// component is treated as loaded and left alone. _mNpc and _mMesh must be set.
    /// </summary>
    public void FixMount()
    {
        if (string.IsNullOrEmpty(mMountAbName) || string.IsNullOrEmpty(mMountResName))
        {
            return;
        }

        if (_mMountOwner != null)
        {
            _mMountMesh = AllocOrGetMountMesh();
        }

        if (_mMountMesh != null && _mMountMesh.GetComponentInChildren<Mount>() == null)
        {
            _mMountMesh.SetLayer(_mLayer);

            _mMountMesh.shadowMesh.Open(_mMesh.shadowMesh.IsOpen());
            eAssetLoadQueue queue = eAssetLoadQueue.Normal;
            if (_mNpc.IsMainPlayer())
            {
                queue = eAssetLoadQueue.Front;
            }

            _mMountMesh.SetSkeletonPath(mMountAbName, mMountResName, queue);
            _mMountMesh.SetVfxDefine(mMountAbName, mMountResName + "_Vfx", _mDesc.vfxGroup);
            _mMountMesh.SetSfxDefine(mMountAbName, mMountResName + "_Sfx");
            _mMountMesh.transform.localScale = PlayerSetting.GetRideScale(mMountResName);
            if (_mMesh != null)
            {
                _mMountMesh.SyncShaderLayer(_mMesh);
            }
        }
    }

    /// <summary>
    /// Runs the same steps as FixMount.
    /// </summary>
    public void ForceFixMount()
    {
        if (string.IsNullOrEmpty(mMountAbName) || string.IsNullOrEmpty(mMountResName))
        {
            return;
        }

        if (_mMountOwner != null)
        {
            _mMountMesh = AllocOrGetMountMesh();
        }

        if (_mMountMesh != null && _mMountMesh.GetComponentInChildren<Mount>() == null)
        {
            _mMountMesh.SetLayer(_mLayer);

            _mMountMesh.shadowMesh.Open(_mMesh.shadowMesh.IsOpen());
            eAssetLoadQueue queue = eAssetLoadQueue.Normal;
            if (_mNpc.IsMainPlayer())
            {
                queue = eAssetLoadQueue.Front;
            }

            _mMountMesh.SetSkeletonPath(mMountAbName, mMountResName, queue);
            _mMountMesh.SetVfxDefine(mMountAbName, mMountResName + "_Vfx", _mDesc.vfxGroup);
            _mMountMesh.SetSfxDefine(mMountAbName, mMountResName + "_Sfx");
            _mMountMesh.transform.localScale = PlayerSetting.GetRideScale(mMountResName);
            if (_mMesh != null)
            {
                _mMountMesh.SyncShaderLayer(_mMesh);
            }
        }
    }

    /// <summary>
    /// Snaps the actor to the sampled ground whenever the component is enabled. A forced sample is
    /// taken first, so groundPt is current.
    /// </summary>
    void OnEnable()
    {
        UpdateGroundInfo(true);
        KeepOverGround();
    }

    private void KeepOverGround()
    {
        // Moves the actor to the ground point and clears the agent's base offset.
        transform.position = _mGroundInfo.groundPt;
        if (_mController != null)
        {
            _mController.baseOffset = 0;
        }
    }

    /// <summary>
    /// Static load callback; arg carries the actor that asked for the data. If either the asset or
    /// the actor is missing, the asset is released and nothing is stored. Otherwise a new holder is
    /// built from the data, and the asset is released after that.
    /// </summary>
    private static void OnSkillDataLoaded(Object rObj, string abName, string resName, object arg)
    {
        ScriptableObject so = rObj as ScriptableObject;
        Actor ac = arg as Actor;
        if (so == null || ac == null)
        {
            ResourceManager<ScriptableObject, ActorSkillDataMgr>.GetInstance().Release(abName, resName, so);
            return;
        }

        ac._mActorSkillData = new ActorSkillDataHolder();
        ac._mActorSkillData.Init(so as ActorSkillData);
        ResourceManager<ScriptableObject, ActorSkillDataMgr>.GetInstance().Release(abName, resName, so);
    }

    /// <summary>
    /// 控制状态转换,由于控制动作状态分散在Move和Action两个层,可能的转化关系可多达九种
    /// 故采用每帧检测指定层状态来作出转换
    /// </summary>
    private void UpdateAnimator()
    {
        if (!_mMesh.GetAnimator().enabled)
        {
            return;
        }

        if (_mMesh.GetAnimator().runtimeAnimatorController == null)
        {
            return;
        }

        AnimatorStateInfo state;
        // While layer 0 is blending, the destination state is used, so the handlers switch at the
        // start of a transition rather than at its end.
        if (_mMesh.GetAnimator().IsInTransition(0))
        {
            state = _mMesh.GetAnimator().GetNextAnimatorStateInfo(0);
        }
        else
        {
            state = _mMesh.GetAnimator().GetCurrentAnimatorStateInfo(0);
        }

        // Handlers are checked only when the full state path changes, which also covers moving
        // between two states that share a tag.
        if (state.fullPathHash != _mLastNameHash)
        {
            OnAnimatorStateChange(state);
            _mLastNameHash = state.fullPathHash;
        }

        UpdateCurrState();

        // Only the Run state plays at the descriptor's moveRate; every other state plays at speed
        // 1. This check reads the current state, even during a transition.
        if (_mMesh.GetAnimator().GetCurrentAnimatorStateInfo(0).IsName("Run"))
        {
            _mMesh.GetAnimator().speed = _mDesc.moveRate;
        }
        else
        {
            _mMesh.GetAnimator().speed = 1f;
        }

        if (_mController != null)
        {
            object user = GetUserData();
            // The Speed parameter is moveSpeed while there is input, the agent is on a navmesh and
            // movement is allowed; otherwise it is 0.
            if (_mTargetDir != Vector3.zero && _mController.isOnNavMesh && stateFlag.canMove)
            {
                _mMesh.GetAnimator().SetFloat(animParamSpeed, _mDesc.moveSpeed);
            }
            else
            {
                _mMesh.GetAnimator().SetFloat(animParamSpeed, 0f);
            }
        }
    }

    /// <summary>
    /// 当Move层的状态发生转化时的相应动作
    /// </summary>
    /// <param name="state"></param>
    private void OnAnimatorStateChange(AnimatorStateInfo state)
    {
        //只有当有skill激活的时候状态切换才会打断当前trigger
        if (_mLastTrigger != 0)
            _mMesh.GetAnimator().ResetTrigger(_mLastTrigger);
        _mLastTrigger = 0;

        // An unknown tag leaves newState null. The current handler is still left, and none is
        // entered until a known tag appears.
        ActorActionState newState = null;
        if (_mHash2Action.ContainsKey(state.tagHash))
            newState = _mHash2Action[state.tagHash];

        ActorActionState prevState = _mCurrState;

        // The handler is left only when the tag really changes. A new state with the same tag
        // keeps the handler running without a fresh enter.
        if (_mCurrState != null && stateTagHashes[(int)_mCurrState.tag] != state.tagHash)
        {
            if (_mCurrState.onLeave != null)
                _mCurrState.onLeave(newState);
            _mCurrState = null;
        }

        // onEnter receives the previous handler, which is null when the actor came from an
        // untagged state.
        if (newState != null && _mCurrState == null)
        {
            _mCurrState = newState;
            if (_mCurrState.onEnter != null)

                _mCurrState.onEnter(prevState);
        }
    }

    private void UpdateCurrState()
    {
        if (_mCurrState != null && _mCurrState.onUpdate != null)
            _mCurrState.onUpdate();
    }

    /// <summary>
    /// The jump, dodge, float, rush and fly handlers turn the agent off on entry so that their
    /// direct transform moves are not overridden. Their leave handlers turn it back on.
    /// </summary>
    private void EnterJumpState(ActorActionState prevState)
    {
        _mController.enabled = false;
    }
    private void EnterDodgeState(ActorActionState prevState)
    {
        _mController.enabled = false;
    }

    /// <summary>
    /// Fraction of the jump's total time that has passed, clamped to 0..1, and 0 outside the Jump
    /// state. With totalTime 0.8 and curTime 0.2 it returns 0.25.
    /// </summary>
    public float GetJumpTravelPercent()
    {
        if (_mCurrState != null && _mCurrState.tag == eActorAnimatorTag.Jump)
        {
            return Mathf.Clamp(_mJumpState.curTime / _mJumpState.totalTime, 0, 1);
        }
        return 0f;
    }

    private void EnterFloat(ActorActionState preState)
    {
        _mController.enabled = false;
    }

    /// <summary>
    /// Sets y from the float curve each frame and leaves x and z unchanged. Once the time is up, it
    /// sets Stand every frame until the animator leaves Float.
    /// </summary>
    private void UpdateFloatState()
    {
        float perc = Mathf.Clamp(_mFloatState.curTime / _mFloatState.totalTime, 0, 1);
        float curHeight = _mFloatState.curve.Evaluate(perc);

        transform.position = new Vector3(transform.position.x, curHeight, transform.position.z);

        if (_mFloatState.curTime >= _mFloatState.totalTime)
        {
            GetAvatarMesh().GetAnimator().SetTrigger("Stand");
        }

        _mFloatState.curTime += Time.deltaTime;
    }

    /// <summary>
    /// Puts the actor at the curve's final height, which is the height it had when Float was
    /// called, and re-enables the agent.
    /// </summary>
    private void LeaveFloatState(ActorActionState nextState)
    {
        float lastHeight = _mFloatState.curve.Evaluate(1.0f);

        transform.position = new Vector3(transform.position.x, lastHeight, transform.position.z);

        _mController.enabled = true;
    }

    /// <summary>
    /// Moves the actor along a jump started by JumpTo. Up to the apex (normalized time up to
    /// heightInc) the speed uses speedScalePrev; after it, speedScalePost applies and the Fall
    /// trigger is set once. The transform eases toward a guide point, curPos, which moves sideways
    /// at that speed, at the height the curve gives.
    /// </summary>
    private void UpdateJumpState()
    {
        if (_mJumpState.curve == null)
        {
            return;
        }

        float curSpeed = _mJumpState.finalSpeed;
        float jumpHeight = 0f;

        if (!_mJumpState.reached)
        {
            float perc = GetJumpTravelPercent();
            jumpHeight = _mJumpState.curve.Evaluate(perc);
            // Once the planned time is over, the actor has either landed (it is at or below the
            // curve's end height) and snaps to the destination, or it keeps falling.
            if (_mJumpState.curTime > _mJumpState.totalTime)
            {
                //  是否已经着陆了
                if (transform.position.y <= jumpHeight)
                {
                    _mJumpState.reached = true;
                    GetAvatarMesh().GetAnimator().SetTrigger("Stand");
                    transform.position = _mJumpState.dst;
                    _mController.enabled = true;
                    return;
                }
                //若未算是着陆,人物受重力影响,还在下落
                float prevDiff = _mJumpState.curve.Evaluate(1) - _mJumpState.curve.Evaluate(1 - delta);
                // The fall continues at the curve's end slope, in world units per second. With
                // delta 0.01, a drop of 0.05 over the last 0.01 of the curve and a totalTime of
                // 0.5, the speed is -0.05 / 0.01 / 0.5 = -10, so a 0.02 s frame lowers y by 0.2.
                float dropSpeed = prevDiff / delta / _mJumpState.totalTime;

                float drop = dropSpeed * Time.deltaTime;
                float currY = transform.position.y;
                currY = currY + drop;
                // The clamp keeps y from going below the landing height, so the next frame's check
                // counts the actor as landed.
                currY = Mathf.Clamp(currY, jumpHeight, currY);

                transform.position = new Vector3(_mJumpState.dst.x, currY, _mJumpState.dst.z);
                return;
            }
            if (perc > _mJumpState.heightInc)
            {
                if (!_mJumpState.fall)
                {
                    _mJumpState.fall = true;
                    GetAvatarMesh().GetAnimator().SetTrigger("Fall");
                }
                curSpeed *= _mJumpState.speedScalePost;
            }
            else
            {
                curSpeed *= _mJumpState.speedScalePrev;
            }
            // The Lerp factor curSpeed * deltaTime makes the actor chase the guide point. Lerp
            // clamps a factor above 1, which puts the actor exactly on the point.
            transform.position =
                Vector3.Lerp(transform.position, new Vector3(_mJumpState.curPos.x, jumpHeight, _mJumpState.curPos.z), curSpeed * Time.deltaTime);
        }
        if (!_mJumpState.reached)
        {
            Vector2 p1 = new Vector2(transform.position.x, transform.position.z);
            Vector2 p2 = new Vector2(_mJumpState.dst.x, _mJumpState.dst.z);
            // The guide point stops moving once it is within 0.5 units of the destination
            // horizontally. For short jumps dir is Vector3.up, so the guide's x and z never change
            // and the sideways move happens in the final snap.
            if ((p2 - p1).magnitude > 0.5f)
            {
                _mJumpState.curPos = _mJumpState.curPos + _mJumpState.dir * curSpeed * Time.deltaTime;
            }
            _mJumpState.curTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Uses the same guide-point scheme as the jump, but the position is set on the guide point
    /// directly, with no easing. The dodge ends exactly at totalTime: it snaps to the destination,
    /// sets Stand, re-enables the agent and drops the curve, so later calls return at once.
    /// </summary>
    private void UpdateDodgeState()
    {
        if (_mDodgeState.curve == null)
        {
            return;
        }

        float curSpeed = _mDodgeState.finalSpeed;
        float jumpHeight = 0f;

        if (!_mDodgeState.reached)
        {
            float perc = Mathf.Clamp(_mDodgeState.curTime / _mDodgeState.totalTime, 0, 1);
            jumpHeight = _mDodgeState.curve.Evaluate(perc);
            if (_mDodgeState.curTime >= _mDodgeState.totalTime)
            {
                _mDodgeState.reached = true;
                GetAvatarMesh().GetAnimator().SetTrigger("Stand");
                transform.position = _mDodgeState.dst;
                _mController.enabled = true;
                _mDodgeState.curve = null;
                return;
            }
            if (perc > _mDodgeState.heightInc)
            {
                if (!_mDodgeState.fall)
                {
                    _mDodgeState.fall = true;
                }
                curSpeed *= _mDodgeState.speedScalePost;
            }
            else
            {
                curSpeed *= _mDodgeState.speedScalePrev;
            }

            transform.position =
                new Vector3(_mDodgeState.curPos.x, jumpHeight, _mDodgeState.curPos.z);
        }
        if (!_mDodgeState.reached)
        {
            Vector2 p1 = new Vector2(transform.position.x, transform.position.z);
            Vector2 p2 = new Vector2(_mDodgeState.dst.x, _mDodgeState.dst.z);
            if ((p2 - p1).magnitude > 0.5f)
            {
                _mDodgeState.curPos = _mDodgeState.curPos + _mDodgeState.dir * curSpeed * Time.deltaTime;
            }
            _mDodgeState.curTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Snaps to the jump destination whichever state follows, resets the jump counter and tells
    /// listeners that the jump is over.
    /// </summary>
    private void LeaveJumpState(ActorActionState nextState)
    {
        transform.position = _mJumpState.dst;
        _mController.enabled = true;
        _mJumpState.jumpCnt = 0;
        Messenger<Actor>.Broadcast("Key_LeaveJump", this);
    }
    private void LeaveDodgeState(ActorActionState nextState)
    {
        transform.position = _mDodgeState.dst;
        _mController.enabled = true;
    }
    /// <summary>
    /// 快速移动攻击
    /// </summary>
    /// <param name="prevState"></param>
    private void EnterRushAttackState(ActorActionState prevState)
    {
        _mController.enabled = false;
    }

    /// <summary>
    /// Acts only while the AI is in its rush state. It re-enables the agent if needed and pushes
    /// the actor along its facing at moveSpeed.
    /// </summary>
    private void UpdateRushAttackState()
    {
        if (_mController == null)
        {
            return;
        }

        if (_mBaseController.GetState() == AIBaseController.eAIState.rush)
        {
            if (!_mController.enabled)
            {
                _mController.enabled = true;
            }

            if (_mController.isOnNavMesh && stateFlag.canMove)
            {
                float moveDis = _mDesc.moveSpeed * Time.deltaTime;
                Vector3 move = transform.rotation * Vector3.forward * moveDis;
                _mController.Move(move);
            }
        }
    }

    private void LeaveRushAttackState(ActorActionState prevState)
    {
        _mController.enabled = true;
    }

    /// <summary>
    /// 追随移动攻击
    /// </summary>
    private void UpdateMoveAndAttackState()
    {
        if (_mController == null)
        {
            return;
        }

        // While there is input, the actor turns toward the input and moves along it. The main
        // player sends a skill-move message every frame, flagged as a turn when the direction
        // changed by more than 1 degree. When the input stops, one stop message is sent.
        if (_mTargetDir != Vector3.zero && _mController.isOnNavMesh && stateFlag.canMove)
        {
            // RotateTowards turns at most rotateSpeed degrees per second. With rotateSpeed 360 and
            // a 0.02 s frame, that is 7.2 degrees.
            float interval = Time.deltaTime * _mDesc.rotateSpeed * Mathf.Deg2Rad;
            Vector3 currDir = Vector3.RotateTowards(transform.forward, _mTargetDir, interval, 0);
            transform.LookAt(transform.position + currDir);
            float moveDis = _mDesc.moveSpeed * Time.deltaTime;
            Vector3 move = _mTargetDir * moveDis;
            _mController.Move(move);

            Vector3 destinationPos = move + transform.position;

            bool isChangedTargetDir = false;
            float angle = Mathf.Abs(Vector3.Angle(_mTargetDir, _mLastTargetDir));
            if (angle > 1.0f)
            {
                isChangedTargetDir = true;
            }

            mIsSkillMoving = true;
            _mLastTargetDir = _mTargetDir;
            if (Player.me != null && Player.me.GetNpc() != null && Player.me.GetNpc().GetActor() == this)
            {
                ProtocolFuns.SkillMoveTo(transform.position, destinationPos, isChangedTargetDir);
            }
        }
        else
        {
            if (mIsSkillMoving)
            {
                if (Player.me != null && Player.me.GetNpc() != null && Player.me.GetNpc().GetActor() == this)
                {
                    ProtocolFuns.StopSkillMove(transform.position);
                }
                mIsSkillMoving = false;
            }
        }
    }

    /// <summary>
    /// Walk handler. The main player waits until its Npc processes AI, then either follows the
    /// auto-path or moves straight along the input, sending move messages. Other actors only move
    /// locally. With no input, MainPlayerStopMove sends the stop.
    /// </summary>
    private void UpdateWalkState()
    {
        if (_mController == null)
        {
            return;
        }

        Actor mainActor = null;
        Npc npc = null;
        if (Player.me != null)
        {
            npc = Player.me.GetNpc();
        }
        if (npc != null)
        {
            mainActor = npc.GetActor();
        }

        if ((mainActor == this) && npc.isProcessAI == false)
        {//等待服务器层同步协议到达
            return;
        }

        //导航逻辑
        if (mainActor == this && Player.me.mAutoPathState.bAutoPathing)
        {
            if (!Player.me.ForbidCtrl && stateFlag.canMove && _mTargetDir != Vector3.zero)
            {
                // In auto-path mode, the agent's destination is set again only when it differs
                // from the path target, so the path is not recomputed every frame.
                if (_mController.destination != Player.me.mAutoPathState.vDesPos)
                {
                    mIsMoving = true;
                    RecalatePath(Player.me.mAutoPathState.vDesPos);
                }

                // Steers toward the agent's next corner and sends a move message. Within 4 units
                // of the corner, the corner itself is sent with time 0. Otherwise a point 15 units
                // ahead along that direction is sent with time 15/speed, so speed 6 gives 2.5 s.
                if (_mController.hasPath && _mController.isOnNavMesh)
                {
                    _mController.speed = _mDesc.moveSpeed;
                    Vector3 currPos = transform.position;
                    Vector3 nextPos;
                    nextPos = _mController.steeringTarget - currPos;
                    nextPos.y = 0;
                    float interval = Time.deltaTime * _mDesc.rotateSpeed * Mathf.Deg2Rad;
                    Vector3 currDir = Vector3.RotateTowards(transform.forward, nextPos, interval, 0);
                    transform.LookAt(transform.position + (currDir));

                    bool faceAngleChg = false;
                    float angle = Mathf.Abs(Vector3.Angle(nextPos, _mLastTargetDir));
                    if (angle > 1.0f)
                    {
                        faceAngleChg = true;
                    }
                    _mLastTargetDir = nextPos;
                    mIsMoving = true;
                    if (nextPos.magnitude < 4.0f)
                    {
                        ProtocolFuns.MoveTo(transform.position, _mController.steeringTarget, faceAngleChg, 0);
                    }
                    else
                    {
                        if (_mController.speed != 0)
                            ProtocolFuns.MoveTo(transform.position, transform.position + nextPos.normalized * 15f, faceAngleChg, 15f / _mController.speed);
                        else
                            ProtocolFuns.MoveTo(transform.position, transform.position + nextPos.normalized * 15f, faceAngleChg, 0);
                    }
                }
                return;

            }
            else
            {
                // In auto-path mode with movement blocked or no input, the path is cleared so the
                // agent does not keep going by itself.
                if (_mController.isOnNavMesh)
                {
                    _mController.ResetPath();
                }
                return;
            }
        }

        // Manual movement drives the agent with Move, so any leftover path is cleared first.
        if (_mController.isOnNavMesh)
        {
            _mController.ResetPath();
        }

        if (_mTargetDir != Vector3.zero && _mController.isOnNavMesh && stateFlag.canMove)
        {
            float moveDis = _mDesc.moveSpeed * Time.deltaTime;
            Vector3 nextPos = _mTargetDir * moveDis;
            _mController.Move(nextPos);

            float interval = Time.deltaTime * _mDesc.rotateSpeed * Mathf.Deg2Rad;
            Vector3 currDir = Vector3.RotateTowards(transform.forward, _mTargetDir, interval, 0);
            transform.LookAt(transform.position + (currDir.normalized));

            // The message target is 15 frames of movement ahead. With moveSpeed 6 and a 0.02 s
            // frame, the step is 0.12 and the target is 1.8 units ahead.
            Vector3 destinationPos = nextPos * 15f + transform.position;
            bool faceAngleChg = false;
            float angle = Mathf.Abs(Vector3.Angle(_mTargetDir, _mLastTargetDir));
            if (angle > 1.0f)
            {
                faceAngleChg = true;
            }
            _mLastTargetDir = _mTargetDir;

            if (mainActor == this)
            {
                mIsMoving = true;
                if (_mDesc.moveSpeed != 0)
                    ProtocolFuns.MoveTo(transform.position, destinationPos, faceAngleChg, 15f / _mDesc.moveSpeed);
                else
                    ProtocolFuns.MoveTo(transform.position, destinationPos, faceAngleChg, 0);
            }
        }
        else
        {
            MainPlayerStopMove();
        }
    }

    /// <summary>
    /// Sends one StopMove per run of movement, and only for the main player while it processes AI,
    /// outside map loads and world changes.
    /// </summary>
    private void MainPlayerStopMove()
    {
        if (mIsMoving && !LevelManager.isLoadingMap && !LevelManager.playerNewWorld && 
            Player.me != null && Player.me.GetNpc() != null && Player.me.GetNpc().GetActor() == this && Player.me.GetNpc().isProcessAI)
        {
            if (_mController.isOnNavMesh)
            {
                _mController.ResetPath();
            }
            mIsMoving = false;
            ProtocolFuns.StopMove(transform.position);
        }
    }

    private void UpdateWalkStateLeave(ActorActionState nextState)
    {
        MainPlayerStopMove();
    }

    /// <summary>
    /// Stops the main player at once from anywhere: it stands the Npc, sends StopMove and clears
    /// the path. Player.me must not be null.
    /// </summary>
    public static void MainPlayerStopImmediate()
    {
        Npc npc = Player.me.GetNpc();
        if(npc != null)
        {
            Actor mainActor = npc.GetActor();
            if (mainActor)
            {
                npc.DoStand();
                ProtocolFuns.StopMove(mainActor.transform.position);
                mainActor.mIsMoving = false;
                if (mainActor._mController != null && mainActor._mController.isOnNavMesh)
                {
                    mainActor._mController.ResetPath();
                }
            }
        }
    }

    /// <summary>
    /// Starts a jump to pos for the given step. The jump input trigger is fired first. Then a
    /// height curve is built with the start height at 0, a peak at heightInc and the destination
    /// height at 1. The peak is the step's max jump height above the higher end: with start y 0,
    /// destination y 3 and a setting of 2, the peak is 5, and 5 is passed to the fall-scale and
    /// time settings.
    /// </summary>
    public void JumpTo(Vector3 pos, int jumpStep)
    {
        if (!GetAvatarMesh().IsReady())
        {
            return;
        }

        ReceiveInput(PlayeInputDefine.playerInputNameHashes[(int)ActorInputType.INPUT_JUMP]);

        _mJumpState.finalSpeed = JumpSetting.GetSpeed(jumpStep);
        _mJumpState.speedScalePost = _mJumpState.speedScalePrev = 1f;

        //跳跃步数
        _mJumpState.jumpCnt++;

        float heightDiff = pos.y - transform.position.y;

        _mJumpState.src = transform.position;
        _mJumpState.dst = pos;
        Vector3 dirVec = pos - transform.position;
        dirVec.y = 0f;
        // Horizontal distances under 2 use Vector3.up as the direction, so the guide point never
        // moves sideways.
        if (dirVec.magnitude < 2.0f)
        {
            _mJumpState.dir = Vector3.up;
        }
        else
        {
            _mJumpState.dir = Vector3.Normalize(dirVec);
        }

        float jumpLen = dirVec.magnitude;
        GetAvatarMesh().GetAnimator().SetFloat(animParamJumpDist, jumpLen);
        GetAvatarMesh().GetAnimator().SetFloat(animParamJumpHeight, heightDiff);

        _mJumpState.heightInc = JumpSetting.GetHeightInc(jumpStep);
        _mJumpState.curTime = 0f;

        _mJumpState.curPos = _mJumpState.src;
        _mJumpState.reached = false;
        _mJumpState.fall = false;

        _mJumpState.curve = new AnimationCurve();
        _mJumpState.curve.AddKey(0, _mJumpState.src.y);
        _mJumpState.curve.AddKey(1, _mJumpState.dst.y);

        float maxJumpHeight = JumpSetting.GetMaxJumpHeight(jumpStep);
        maxJumpHeight += Mathf.Max(transform.position.y, _mJumpState.dst.y);
        _mJumpState.speedScalePost = JumpSetting.GetFallSpeedScale(jumpStep, maxJumpHeight - transform.position.y);
        _mJumpState.totalTime = JumpSetting.GetTotalTime(jumpStep, maxJumpHeight - transform.position.y);

        _mJumpState.curve.AddKey(_mJumpState.heightInc, maxJumpHeight);

        // The animator's jump count is jumpStep plus one.
        GetAvatarMesh().GetAnimator().SetInteger("JumpCnt", jumpStep + 1);
    }

    /// <summary>
    /// The actor rises 2 units over the first tenth of the time, holds, and comes back down in the
    /// last tenth. With time 2, the rise takes 0.2 s. A call made while already floating is
    /// ignored.
    /// </summary>
    public void Float(float time)
    {
        if (_mCurrState != null && _mCurrState.tag == eActorAnimatorTag.Float)
        {
            return;
        }

        _mFloatState.curve = new AnimationCurve();
        _mFloatState.curve.AddKey(0, transform.position.y);
        _mFloatState.curve.AddKey(0.1f, transform.position.y + 2.0f);
        _mFloatState.curve.AddKey(0.9f, transform.position.y + 2.0f);
        _mFloatState.curve.AddKey(1.0f, transform.position.y);

        _mFloatState.curTime = 0f;
        _mFloatState.totalTime = time;

        if (_mMesh != null && _mMesh.GetAnimator() != null && _mMesh.GetAnimator().runtimeAnimatorController != null)
        {
            _mMesh.GetAnimator().SetTrigger("Float");
        }
    }

    /// <summary>
    /// Starts a dodge to pos using the jump's guide-point scheme. Only the speed reads dodgeStep;
    /// the height increase, peak, fall scale and total time use step 0.
    /// </summary>
    public void DodgeTo(Vector3 pos, int dodgeStep)
    {
        if (!GetAvatarMesh().IsReady())
        {
            return;
        }
        mIsDodgeHMax = false;

        _mDodgeState.finalSpeed = DodgeSetting.GetSpeed(dodgeStep);
        _mDodgeState.speedScalePost = _mDodgeState.speedScalePrev = 1f;

        _mDodgeState.src = transform.position;
        _mDodgeState.dst = pos;
        Vector3 dirVec = pos - transform.position;
        dirVec.y = 0f;
        if (dirVec.magnitude < 2.0f)
        {
            _mDodgeState.dir = Vector3.up;
        }
        else
        {
            _mDodgeState.dir = Vector3.Normalize(dirVec);
        }

        _mDodgeState.heightInc = DodgeSetting.GetHeightInc(0);
        _mDodgeState.curTime = 0f;

        _mDodgeState.curPos = _mDodgeState.src;
        _mDodgeState.reached = false;
        _mDodgeState.fall = false;

        _mDodgeState.curve = new AnimationCurve();
        _mDodgeState.curve.AddKey(0, _mDodgeState.src.y);
        _mDodgeState.curve.AddKey(1, _mDodgeState.dst.y);

        float maxJumpHeight = DodgeSetting.GetMaxDodgeHeight(0);
        maxJumpHeight += Mathf.Max(transform.position.y, _mDodgeState.dst.y);
        _mDodgeState.speedScalePost = DodgeSetting.GetFallSpeedScale(0, maxJumpHeight - transform.position.y);
        _mDodgeState.totalTime = DodgeSetting.GetTotalTime(0, maxJumpHeight - transform.position.y);

        _mDodgeState.curve.AddKey(_mDodgeState.heightInc, maxJumpHeight);
    }

    /// <summary>
    /// Height from the current y to the dodge peak, using the same formula as DodgeTo and the
    /// stored destination.
    /// </summary>
    public float GetDodgeH()
    {
        float maxJumpHeight = DodgeSetting.GetMaxDodgeHeight(0);
        maxJumpHeight += Mathf.Max(transform.position.y, _mDodgeState.dst.y);
        return (maxJumpHeight - transform.position.y);
    }

    /// <summary>
    /// Snaps the height, then faces the actor along the knock path, or against it when the
    /// animator's Dir is negative as set by KnockTo. EnterKnockDodgeState does the same for
    /// DodgeFall.
    /// </summary>
    private void EnterKnockState(ActorActionState prevState)
    {
        SetHeightFixed(false);
        FixHeight();

        float dir = GetAvatarMesh().GetAnimator().GetFloat("Dir");
        Vector3 faceDir = _mFallState.targetPt - _mFallState.startPt;
        faceDir.y = 0;
        if (dir < 0)
        {
            faceDir = -faceDir;
        }

        faceDir.Normalize();
        transform.rotation = Quaternion.LookRotation(faceDir);
    }

    private void EnterKnockDodgeState(ActorActionState prevState)
    {
        SetHeightFixed(false);
        FixHeight();

        float dir = GetAvatarMesh().GetAnimator().GetFloat("Dir");
        Vector3 faceDir = _mFallState.targetPt - _mFallState.startPt;
        faceDir.y = 0;
        if (dir < 0)
        {
            faceDir = -faceDir;
        }

        faceDir.Normalize();
        transform.rotation = Quaternion.LookRotation(faceDir);
    }

    /// <summary>
    /// Moves the actor along a straight line from start to target over givenTime. The agent's Move
    /// applies the difference from the current position, so navmesh limits still apply. Time is
    /// advanced first: with givenTime 0.5 and 0.25 elapsed, the actor aims at the midpoint. After
    /// givenTime it stops moving.
    /// </summary>
    private void UpdateKnockState()
    {
        _mFallState.elapsedTime += Time.deltaTime;
        if (_mFallState.elapsedTime >= _mFallState.givenTime)
        {
            return;
        }

        Vector3 nextPt = Vector3.Lerp(_mFallState.startPt, _mFallState.targetPt, _mFallState.elapsedTime / _mFallState.givenTime);
        Vector3 ctrlVec = nextPt - transform.position;

        _mController.Move(ctrlVec);
    }

    private void UpdateKnockDodgeState()
    {
        _mFallState.elapsedTime += Time.deltaTime;
        if (_mFallState.elapsedTime >= _mFallState.givenTime)
        {
            return;
        }

        Vector3 nextPt = Vector3.Lerp(_mFallState.startPt, _mFallState.targetPt,
            _mFallState.elapsedTime / _mFallState.givenTime);
        Vector3 ctrlVec = nextPt - transform.position;

        _mController.Move(ctrlVec);
    }

    /// <summary>
    /// Snaps the actor onto the navmesh once and then locks; later calls do nothing until
    /// SetHeightFixed(false). It is skipped while a map loads. With an agent, it warps to the
    /// snapped point and re-enables the agent; without one, it snaps using mask 1.
    /// </summary>
    public void FixHeight()
    {
        if (LevelManager.isLoadingMap)
            return;

        if (_mHeightFixed)
        {
            return;
        }

        int pathMask = 1;
        if (_mController)
        {
            pathMask = _mController.areaMask;
            Vector3 realPos = GameUtils.ToFixPosition(transform.position, pathMask);
            _mController.Warp(realPos);
            _mController.enabled = false;
            _mController.enabled = true;
            _mController.baseOffset = 0;
        }
        else
        {
            transform.position = GameUtils.ToFixPosition(transform.position, pathMask);
        }

        _mHeightFixed = true;
    }

    /// <summary>
    /// Updates both the descriptor and the live agent, so the walk handler and the animator's speed
    /// agree.
    /// </summary>
    public void SetMoveSpeed(float speed)
    {
        _mDesc.moveSpeed = speed;
        if (_mController != null)
        {
            _mController.speed = speed;
        }
    }

    public void SetMoveRate(float rate)
    {
        _mDesc.moveRate = rate;
    }

    /// <summary>
    /// Changes visibility. The request is stored even when the mesh does not exist yet. An
    /// immediate change applies to every mesh at once. Otherwise, hiding fades out over 0.5 s, and
    /// showing cancels any fade and shows the model right away.
    /// </summary>
    public void HideModel(bool hide, bool immediate = false)
    {
        if (_mHide == hide)
        {
            return;
        }

        _mHide = hide;
        if (_mMesh == null)
        {
            return;
        }

        if (_mMesh.hideRender == hide)
        {
            return;
        }

        if (immediate)
        {
            _mMesh.hideRender = hide;
            if (_mWingMesh != null && hide != _mWingMesh.hideRender)
                _mWingMesh.hideRender = hide;
            if (_mMountMesh != null && hide != _mMountMesh.hideRender)
                _mMountMesh.hideRender = hide;
            if (_mMaskMesh != null && hide != _mMaskMesh.hideRender)
                _mMaskMesh.hideRender = hide;
        }
        else
        {
            if (hide)
            {
                fadeOutCo = StartCoroutine(FadeOutCoroutine());
            }
            else
            {
                if (fadeOutCo != null)
                {
                    StopCoroutine(fadeOutCo);
                    fadeOutCo = null;
                    inFading = false;
                }

                _mMesh.hideRender = hide;
                SetAttachmentsHidden(hide);
                FadeIn();
            }
        }
    }

    /// <summary>
    /// Marks the fade, waits 0.5 s, then hides the body and all attachments and clears the
    /// coroutine handle.
    /// </summary>
    private IEnumerator FadeOutCoroutine()
    {
        FadeOut(1.1f);
        inFading = true;
        yield return new WaitForSeconds(0.5f);
        if (_mMesh != null)
        {
            _mMesh.hideRender = true;
        }
        SetAttachmentsHidden(true);

        fadeOutCo = null;
        inFading = false;
    }

    /// <summary>
    /// Sets the hidden render of the wing, mount and mask meshes that exist.
    /// </summary>
    private void SetAttachmentsHidden(bool hide)
    {
        if (_mWingMesh != null)
            _mWingMesh.hideRender = hide;
        if (_mMountMesh != null)
            _mMountMesh.hideRender = hide;
        if (_mMaskMesh != null)
            _mMaskMesh.hideRender = hide;
    }

    /// <summary>
    /// frame tick one
    /// </summary>
    public void UpdateGroundInfo(bool forceUpdate=false)
    {
        //Player 一直强制update
        if (_mNpc != null && _mNpc.IsMainPlayer())
            forceUpdate = true;
        // The counter is post-incremented: the first call sees 0 and samples, and after that only
        // calls where the old count is a multiple of 5 sample, such as the 1st, 6th and 11th. The
        // main player and forced calls always sample.
        if ((_mGroundInfo.frame++) % 5 != 0 && !forceUpdate)
        {
            return;
        }

        // The ground is taken as the mask-1 navmesh point below the actor, with an upward normal.
        Vector3 actorPt = GameUtils.ToFixPosition(transform.position, 1);
        _mGroundInfo.groundPt = actorPt;
        _mGroundInfo.groundNormal = Vector3.up;

        _mGroundInfo.flyHeight = _mGroundInfo.groundPt.y;
    }

    /// <summary>
    /// Attaches a mount by resource names. Without an owner, the actor rides its own mount at bind
    /// index 0; with one, it is a passenger at riderIdx. The mount mesh gets the actor's layer,
    /// shadow state, load priority, effects, ride scale and visibility, and the rider gets the ride
    /// trigger. _mMesh and _mNpc must be set.
    /// </summary>
    public void Mount(string abName, string resName, Actor owner = null, int riderIdx = 0)
    {
        if (string.IsNullOrEmpty(abName) || string.IsNullOrEmpty(resName))
        {
            return;
        }

        mMountResName = resName;
        mMountAbName = abName;
        if (owner == null)
        {
            _mMountIdx = 0;
            _mMountOwner = this;
        }
        else
        {
            _mMountOwner = owner;
            _mMountIdx = riderIdx;
        }

        if (_mMountOwner != null)
        {
            _mMountMesh = AllocOrGetMountMesh();
        }

        _mMountMesh.SetLayer(_mLayer);

        _mMountMesh.shadowMesh.Open(_mMesh.shadowMesh.IsOpen());
        eAssetLoadQueue queue = eAssetLoadQueue.Normal;
        if (_mNpc.IsMainPlayer())
        {
            queue = eAssetLoadQueue.Front;
        }
        _mMountMesh.SetSkeletonPath(abName, resName, queue);
        _mMountMesh.SetVfxDefine(abName, resName + "_Vfx", _mDesc.vfxGroup);
        _mMountMesh.SetSfxDefine(abName, resName + "_Sfx");
        string rideActionName = PlayerSetting.GetRideActionName(resName);
        if (string.IsNullOrEmpty(rideActionName))
        {
            Debug.LogError("RideActionName is null!!!");
        }
        else
        {
            GetAvatarMesh().GetAnimator().SetTrigger(rideActionName);
        }
        _mMountMesh.hideRender = _mHide;
        _mMountMesh.transform.localScale = PlayerSetting.GetRideScale(resName);
        if (_mMesh != null)
        {
            _mMountMesh.SyncShaderLayer(_mMesh);
        }
    }

    public void Dismount()
    {
        GetAvatarMesh().GetAnimator().SetTrigger("Dismount");
    }

    /// <summary>
    /// A passenger's agent is switched off while riding, because the owner moves the mount.
    /// </summary>
    private void EnterMount(ActorActionState prevState)
    {
        if (_mMountOwner != this)
        {
            _mController.enabled = false;
        }
    }

    /// <summary>
    /// Per-frame riding. When the mount has a Mount component, the rider's bind bone is looked up,
    /// and the frame is skipped until that bone exists. The owner walks as usual, and the mount
    /// copies its transform with Speed set to 1 or 0. The body mesh is then placed on the bone.
    /// </summary>
    private void UpdateMount()
    {
        if (_mMountMesh != null && _mMountMesh.IsReady())
        {
            Transform bone = null;
            Mount mountCtrl = _mMountMesh.GetComponentInChildren<Mount>();
            if (mountCtrl != null)
            {
                bone = _mMountMesh.GetBone(mountCtrl.bindBoneNames[_mMountIdx]);
                if (bone == null)
                {
                    return;
                }
            }

            if (_mMountOwner == this)
            {
                UpdateWalkState();
                _mMountMesh.transform.position = transform.position;
                _mMountMesh.transform.rotation = transform.rotation;

                if (_mTargetDir != Vector3.zero)
                {
                    _mMountMesh.GetAnimator().SetFloat(animParamSpeed, 1f);
                }
                else
                {
                    _mMountMesh.GetAnimator().SetFloat(animParamSpeed, 0f);
                }
            }

            if (bone != null)
            {
                _mMesh.transform.position = bone.transform.position;
            }

            UpdateMeshShadow(_mMountMesh);
        }
    }

    /// <summary>
    /// Draws the planar shadow through shader layer 5 when it is enabled and the agent's mask does
    /// not include area 8. A height above 0.6 becomes -0.99 times the height, and anything else
    /// becomes 0.01. For a height of 2, the vector (0, -1.98, 1.98) is projected on the shadow
    /// direction and passed as _LocalPivot. In every other case layer 5 is switched off.
    /// </summary>
    private void UpdateMeshShadow(AvatarMesh avtarMesh)
    {
        if (_mEnabledActorPlaneShadow &&
            _mController != null &&
            ((_mController.areaMask & 8) == 0)) //尝试修复在天空之城顶部显示阴影的问题.
        {
            UpdateGroundInfo();
            float height = (avtarMesh.transform.position.y - _mGroundInfo.flyHeight);
            if (ActorPlaneShadow.open)
            {
                height = (height > 0.6f) ? -height * 0.99f : 0.01f; //根据文字描述修改阴影显示方式.

                avtarMesh.ActivateShaderLayer(5, true);
                Vector3 height_projected = Vector3.Project(new Vector3(0, height, -height), ActorPlaneShadow.ShadowDirection);
                avtarMesh.SetShaderVecParam("_LocalPivot", new Vector4(height_projected.x, height_projected.y, height_projected.z, 1f), 5);
                return;
            }
        }
        avtarMesh.ActivateShaderLayer(5, false);
    }

    /// <summary>
    /// Leave handler for Mount. Passengers get their agent back. When MountFly follows, the mount
    /// is kept. Otherwise the owner destroys its mount mesh and resets the body mesh's local pose,
    /// and movement is stopped.
    /// </summary>
    public void EndMount(ActorActionState nextState)
    {
        if (_mMountOwner != this && _mController != null)
        {
            _mController.enabled = true;
        }

        if (nextState != null && nextState.tag == eActorAnimatorTag.MountFly)
        {
            return;
        }

        if (_mMountMesh != null && _mMountOwner == this)
        {
            _mMountMesh.ReleaseAll();
            _mMesh.transform.localPosition = Vector3.zero;
            _mMesh.transform.localRotation = Quaternion.identity;
            GameObject.Destroy(_mMountMesh.gameObject);
        }

        _mMountMesh = null;
        MainPlayerStopMove();
    }

    /// <summary>
    /// Same teardown, without the MountFly exception or the stop message. For passengers,
    /// _mController must exist.
    /// </summary>
    public void ForceEndMount()
    {
        if (_mMountOwner != this)
        {
            _mController.enabled = true;
        }

        if (_mMountMesh != null && _mMountOwner == this)
        {
            _mMountMesh.ReleaseAll();
            _mMesh.transform.localPosition = Vector3.zero;
            _mMesh.transform.localRotation = Quaternion.identity;
            GameObject.Destroy(_mMountMesh.gameObject);
        }

        _mMountMesh = null;
    }

    /// <summary>
    /// Creates the mount mesh as a child of this actor on first use.
    /// </summary>
    private AvatarMesh AllocOrGetMountMesh()
    {
        if (_mMountMesh == null)
        {
            GameObject go = new GameObject("mount");
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            _mMountMesh = go.AddComponent<AvatarMesh>();
            InitMountAvatarMeshMtrl(_mMountMesh);
            _mMountMesh.SetLayer(_mLayer);
        }

        return _mMountMesh;
    }

    /// <summary>
    /// Knock or drag path: a straight line from startPt to targetPt over givenTime seconds.
    /// </summary>
    private struct FallState
    {
        public Vector3 startPt;
        public Vector3 targetPt;
        public float elapsedTime;
        public float givenTime;
        public Vector3 currSpeed;
        public bool stopMove;
    }

    private FallState _mFallState;

    /// <summary>
    /// Flight target. Once reached is set, UpdateFlyState and UpdateMountFlyState return at once.
    /// </summary>
    private struct FlyState
    {
        public Vector3 src;
        public Vector3 dst;
        public AnimationCurve curve;
        public bool reached;
        public bool up;
    }

    private FlyState _mFlyState;

    /// <summary>
    /// Starts a vertical flight toward pos. A rider needs a loaded mount; otherwise nothing
    /// happens. The trigger goes to both rider and mount, or to the body with the height difference
    /// set. CheckPreNav then warps the test agent to the target.
    /// </summary>
    public void FlyTo(Vector3 pos)
    {
        _mFlyState.src = transform.position;
        _mFlyState.dst = pos;
        Npc npc = GetUserData() as Npc;
        bool ridemounted = false;
        if (npc != null && npc.IsRideHorse())
        {
            if (_mMountMesh != null && _mMountMesh.IsReady())
            {
                ridemounted = true;
            }
            else
            {
                return;
            }
        }

        float heightDiff = _mFlyState.dst.y - transform.position.y;
        //拍照时NPC会飞人,只有当骑乘上坐骑才播放飞行特效
        if (ridemounted)
        {
            GetAvatarMesh().GetAnimator().SetTrigger(animParamMountFlyUpDown);
            _mMountMesh.GetAnimator().SetTrigger(animParamFlyUpDown);
        }
        else
        {
            GetAvatarMesh().GetAnimator().SetFloat(animParamFlyHeightDiff, heightDiff);
            GetAvatarMesh().GetAnimator().SetFloat(animParamDstDistance, heightDiff);
            GetAvatarMesh().GetAnimator().SetTrigger(animParamFlyUpDown);
        }
        
        if (heightDiff > 0)
        {
            _mFlyState.up = true;
        }
        else
        {
            _mFlyState.up = false;
        }

        if (_mFlyState.curve == null)
        {
            _mFlyState.curve = new AnimationCurve();
            _mFlyState.curve.AddKey(0, 6.0f);
            _mFlyState.curve.AddKey(0.2f, 10.0f);
            _mFlyState.curve.AddKey(0.8f, 10.0f);
            _mFlyState.curve.AddKey(1.0f, 6.0f);
        }

        _mFlyState.reached = false;

        CheckPreNav();
    }

    private void EnterFlyState(ActorActionState prevState)
    {
        _mController.enabled = false;

        CheckPreNav();
    }

    /// <summary>
    /// Moves y toward the test agent's height at 10 units per second, keeping x and z, and sets
    /// FlyReach once within 0.01. The target is refreshed from the test agent each frame.
    /// </summary>
    private void UpdateFlyState()
    {
        if (_mFlyState.reached)
        {
            return;
        }

        GetAvatarMesh().GetAnimator().ResetTrigger(animParamFlyUpDown);

        Vector3 currPos = transform.position;
        if (Mathf.Abs(currPos.y - _mFlyState.dst.y) < 0.01f)
        {
            _mFlyState.reached = true;
        }

        if (_mFlyState.reached)
        {
            _mFlyState.reached = true;
            GetAvatarMesh().GetAnimator().SetTrigger(animParamFlyReach);
            return;
        }

        float speed = 10;
        _mFlyState.dst = _mNavGroundTest.nextPosition;

        transform.position = Vector3.MoveTowards(currPos,
            new Vector3(currPos.x, _mNavGroundTest.nextPosition.y, currPos.z), Time.deltaTime * speed);

        GetAvatarMesh().GetAnimator().SetFloat(animParamDstDistance, (transform.position - _mFlyState.dst).magnitude);
    }

    private void EnterMountFlyState(ActorActionState prevState)
    {
        _mController.enabled = false;

        CheckPreNav();
    }

    /// <summary>
    /// Creates the flight test agent under the shared container on first use, then activates it and
    /// warps it to the flight target. InitAll must already have created the container.
    /// </summary>
    private void CheckPreNav()
    {
        if (_mNavGroundTest == null)
        {
            GameObject testGo = new GameObject();
            testGo.transform.parent = Actor.mNavPrepareContainer.transform;
            _mNavGroundTest = testGo.AddComponent<NavMeshAgent>();
            _mNavGroundTest.baseOffset = 0;
            _mNavGroundTest.speed = _mDesc.moveSpeed;
            _mNavGroundTest.radius = 0;
            _mNavGroundTest.updatePosition = true;
            _mNavGroundTest.updateRotation = false;
            _mNavGroundTest.autoBraking = false;
            _mNavGroundTest.autoRepath = false;
        }
        _mNavGroundTest.gameObject.SetActive(true);

        _mNavGroundTest.Warp(_mFlyState.dst);

        UpdateGroundInfo();
    }

    /// <summary>
    /// Mounted flight. The input moves the test agent, and the owner follows it, turning toward the
    /// input. The main player sends move messages from the test agent's position, with a target 15
    /// times the horizontal gap ahead and time 15/speed. When the gap is 0.1 or less, it sends a
    /// stop instead.
    /// </summary>
    private void UpdateMountFlyState()
    {
        if (_mFlyState.reached)
        {
            return;
        }

        GetAvatarMesh().GetAnimator().ResetTrigger(animParamMountFlyUpDown);

        if (_mTargetDir != Vector3.zero && _mNavGroundTest.isOnNavMesh)
        {
            Vector3 move = _mTargetDir * _mDesc.moveSpeed * Time.deltaTime;
            _mNavGroundTest.Move(move);
        }


        if (_mMountMesh != null && _mMountMesh.IsReady())
        {
            Transform bone = null;
            Mount mountCtrl = _mMountMesh.GetComponentInChildren<Mount>();
            if (mountCtrl != null)
            {
                bone = _mMountMesh.GetBone(mountCtrl.bindBoneNames[_mMountIdx]);
                if (bone == null)
                {
                    return;
                }
            }

            if (_mMountOwner == this)
            {
                Vector3 currPos = transform.position;
                _mMountMesh.transform.position = currPos;

                if (Mathf.Abs(currPos.y - _mFlyState.dst.y) < 0.01f)
                {
                    _mFlyState.reached = true;
                }

                if (_mFlyState.reached)
                {
                    _mFlyState.reached = true;
                    GetAvatarMesh().GetAnimator().SetTrigger(animParamMountFlyReach);
                    _mMountMesh.GetAnimator().SetTrigger(animParamFlyReach);
                    return;
                }

                float speed = 5;
                Vector3 nextPos = _mNavGroundTest.nextPosition - currPos;
                nextPos.y = 0;

                _mFlyState.dst = _mNavGroundTest.nextPosition;

                if (_mTargetDir != Vector3.zero)
                {
                    float interval = Time.deltaTime * _mDesc.rotateSpeed * Mathf.Deg2Rad;
                    Vector3 currDir = Vector3.RotateTowards(transform.forward, _mTargetDir, interval, 0);
                    transform.LookAt(currPos + (currDir));
                }

                // Height and ground position move separately: y at 5 units per second first, then
                // x and z at moveSpeed.
                currPos = Vector3.MoveTowards(currPos,
                    new Vector3(currPos.x, _mNavGroundTest.nextPosition.y, currPos.z), Time.deltaTime * speed);

                transform.position = Vector3.MoveTowards(currPos,
                    new Vector3(_mNavGroundTest.nextPosition.x, currPos.y, _mNavGroundTest.nextPosition.z), Time.deltaTime * _mDesc.moveSpeed);

                if (Player.me != null && Player.me.GetNpc() != null && Player.me.GetNpc().GetActor() == this)
                {
                    if (_mNavGroundTest.isOnNavMesh && nextPos.magnitude > 0.1f)
                    {
                        bool isChangedTargetDir = false;
                        float angle = Mathf.Abs(Vector3.Angle(_mTargetDir, _mLastTargetDir));
                        if (angle > 1.0f)
                        {
                            isChangedTargetDir = true;
                        }
                        _mLastTargetDir = _mTargetDir;

                        if (Player.me != null && Player.me.GetNpc() != null && Player.me.GetNpc().GetActor() == this)
                        {
                            mIsMoving = true;
                            if (_mNavGroundTest.speed != 0)
                                ProtocolFuns.MoveTo(_mNavGroundTest.nextPosition, _mNavGroundTest.nextPosition + nextPos * 15f, isChangedTargetDir, 15f / _mNavGroundTest.speed);
                            else
                                ProtocolFuns.MoveTo(_mNavGroundTest.nextPosition, _mNavGroundTest.nextPosition + nextPos * 15f, isChangedTargetDir, 0);
                        }
                    }
                    else
                    {
                        MainPlayerStopMove();
                    }
                }
            }

            if (bone != null)
            {
                _mMesh.transform.position = bone.transform.position;
            }

            UpdateMeshShadow(_mMountMesh);
        }
    }

    /// <summary>
    /// Clears the fly triggers so they do not fire later. It then snaps back onto the navmesh
    /// through the agent, re-enables the agent and deactivates the test agent.
    /// </summary>
    private void LeaveFlyState(ActorActionState nextState)
    {
        GetAvatarMesh().GetAnimator().ResetTrigger(animParamFlyUpDown);
        GetAvatarMesh().GetAnimator().ResetTrigger(animParamFlyReach);

        _mController.Warp(GameUtils.ToFixPosition(transform.position, _mController.areaMask));
        _mController.enabled = true;

        _mNavGroundTest.gameObject.SetActive(false);
    }

    /// <summary>
    /// Also clears the mount's fly triggers when this actor owns the mount. For the main player, it
    /// sends StopMove and recomputes the path.
    /// </summary>
    private void LeaveMountFlyState(ActorActionState nextState)
    {
        GetAvatarMesh().GetAnimator().ResetTrigger(animParamMountFlyUpDown);
        GetAvatarMesh().GetAnimator().ResetTrigger(animParamMountFlyReach);

        if (_mMountMesh && _mMountOwner == this)
        {
            _mMountMesh.GetAnimator().ResetTrigger(animParamFlyUpDown);
            _mMountMesh.GetAnimator().ResetTrigger(animParamFlyReach);
        }

        _mController.Warp(GameUtils.ToFixPosition(transform.position, _mController.areaMask));
        _mController.enabled = true;

        _mNavGroundTest.gameObject.SetActive(false);

        if (!LevelManager.isLoadingMap && (Player.me != null && Player.me.GetNpc() != null && Player.me.GetNpc().GetActor() == this))
        {
            ProtocolFuns.StopMove(transform.position);
            Player.me.ReCalcPath();
        }
    }

    public void OpenHighQualityShadow(bool b)
    {
        enableActorPlaneShadow = b;
    }

    /// <summary>
    /// True only when the agent is enabled, its mask overlaps navMask, it is on a navmesh, and a
    /// navMask position lies within 0.1 units.
    /// </summary>
    public bool IsOnNavmeshLayer(int navMask)
    {
        NavMeshHit hit;
        if (_mController &&
            _mController.enabled &&
            (_mController.areaMask & navMask) > 0 &&
            _mController.isOnNavMesh &&
            NavMesh.SamplePosition(_mController.transform.position, out hit, 0.1f, navMask))
        {
            return true;
        }

        return false;
    }

    //for ai using
    public bool ChangeNavLayer(int navMask, bool immediate = false)
    {
        // Returns true when the actor is already on the requested areas. Otherwise it switches the
        // agent's mask, then either flies to the snapped point or moves there at once, and returns
        // false.
        if(IsOnNavmeshLayer(navMask))
        {
            return true;
        }    
        
        if(_mController)
        {
            _mController.areaMask = navMask;
            if (!immediate)
            {
                FlyTo(GameUtils.ToFixPosition(_mController.transform.position, navMask, 200f));
            }
            else
            {
                Vector3 p = GameUtils.ToFixPosition(_mController.transform.position, navMask, 200f);
                _mController.transform.position = p;
            }
        }

        return false;
    }

    /// <summary>
    /// Loads a wing by names. It skips empty names, the wing that is already loaded, and bodies
    /// without a wing bind bone. The scale comes from the wing's NpcTypeInfo when there is one, and
    /// is unit scale otherwise.
    /// </summary>
    public void SetWing(string abName, string resName)
    {
        if(string.IsNullOrEmpty(abName) || string.IsNullOrEmpty(resName))
        {
            return;
        }

        if(abName == _mWingAbName && resName == _mWingResName)
        {
            return;
        }

        if(_mMesh.GetSpecialBones() == null)
        {
            return;
        }

        if(_mMesh.GetSpecialBones().GetBindWingBone() == null)
        {
            return;
        }

        _mWingResName = resName;
        _mWingAbName = abName;

        _mWingMesh = AllocOrGetWingMesh();

        NpcTypeInfo npcTypeInfo = NpcSetting.GetNpcTypeInfo(resName);

        if(npcTypeInfo != null)
        {
            Vector3 scale = new Vector3(npcTypeInfo.scaleX, npcTypeInfo.scaleY, npcTypeInfo.scaleZ);
            _mWingMesh.transform.localScale = scale;
        }
        else
        {
            _mWingMesh.transform.localScale = Vector3.one;
        }

        _mWingMesh.SetLayer(_mLayer);

        _mWingMesh.shadowMesh.Open(_mMesh.shadowMesh.IsOpen());
        eAssetLoadQueue queue = eAssetLoadQueue.Normal;
        if(_mNpc.IsMainPlayer())
        {
            queue = eAssetLoadQueue.Front;
        }
        _mWingMesh.SetSkeletonPath(abName, resName, queue);
        _mWingMesh.hideRender = _mHide;
    }

    private AvatarMesh AllocOrGetWingMesh()
    {
        if (_mWingMesh == null)
        {
            GameObject go = new GameObject("wing");
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            _mWingMesh = go.AddComponent<AvatarMesh>();
            InitAvatarMeshMtrl(_mWingMesh);
            _mWingMesh.SetLayer(_mLayer);
        }

        return _mWingMesh;
    }

    /// <summary>
    /// Same steps as SetWing, for the mask; it also requires the wing bind bone.
    /// </summary>
    public void SetMask(string abName, string resName)
    {
        if (string.IsNullOrEmpty(abName) || string.IsNullOrEmpty(resName))
        {
            return;
        }

        if (abName == mMaskAbName && resName == mMaskResName)
        {
            return;
        }

        if (_mMesh.GetSpecialBones() == null)
        {
            return;
        }

        if (_mMesh.GetSpecialBones().GetBindWingBone() == null)
        {
            return;
        }

        mMaskAbName = abName;
        mMaskResName = resName;

        _mMaskMesh = AllocOrGetMaskMesh();

        NpcTypeInfo npcTypeInfo = NpcSetting.GetNpcTypeInfo(resName);

        if (npcTypeInfo != null)
        {
            Vector3 scale = new Vector3(npcTypeInfo.scaleX, npcTypeInfo.scaleY, npcTypeInfo.scaleZ);
            _mMaskMesh.transform.localScale = scale;
        }
        else
        {
            _mMaskMesh.transform.localScale = Vector3.one;
        }

        _mMaskMesh.SetLayer(_mLayer);

        _mMaskMesh.shadowMesh.Open(_mMesh.shadowMesh.IsOpen());
        eAssetLoadQueue queue = eAssetLoadQueue.Normal;
        if (_mNpc.IsMainPlayer())
        {
            queue = eAssetLoadQueue.Front;
        }
        _mMaskMesh.SetSkeletonPath(abName, resName, queue);
        _mMaskMesh.hideRender = _mHide;
    }

    private AvatarMesh AllocOrGetMaskMesh()
    {
        if (_mMaskMesh == null)
        {
            GameObject go = new GameObject("mask");
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            _mMaskMesh = go.AddComponent<AvatarMesh>();
            InitAvatarMeshMtrl(_mMaskMesh);
            _mMaskMesh.SetLayer(_mLayer);
        }

        return _mMaskMesh;
    }

    /// <summary>
    /// Returns the actor to its first state so InitActor can load it again. It stops fades and
    /// loading, destroys all meshes, and clears every cached value and action state. It also
    /// disables the agent, special effects and shadow, and resets the AI controller rather than
    /// removing it.
    /// </summary>
    public void Reset()
    {
        inFading = false;
        if (fadeOutCo != null)
        {
            StopCoroutine(fadeOutCo);
            fadeOutCo = null;
        }

        _mHide = true;
        mMountAbName = string.Empty;
        mMountResName = string.Empty;

        ReleaseActor();

        _mMountOwner = null;
        _mMountIdx = 0;
        haveShadow_ = false;

        _mScale = Vector3.one;
        _mTargetDir = Vector3.zero;
        _mLastTargetDir = Vector3.zero;
        _mCurrTarget = null;
        _mNpc = null;
        _mGroundInfo.Clear();
        _mLastTrigger = 0;
        _mLastNameHash = 0;
        mIsMoving = false;
        mIsSkillMoving = false;
        _mUserData = null;
        _mInit = false;
        mComboValue = 0;
        _mLayer = Layers.Npc;

        _mCurrState = null;
        _mActorSkillData = null;
        if (initCoroutine_ != null)
        {
            StopCoroutine(initCoroutine_);
            initCoroutine_ = null;
        }

        if (_mController != null)
        {
            _mController.enabled = false;
        }

        if (_mBaseController != null)
        {
            _mBaseController.Reset();
        }

        if (_mSpecialEffect != null)
        {
            _mSpecialEffect.enabled = false;
        }

        if (_mShadow != null)
        {
            _mShadow.enabled = false;
        }

        _mEnabledActorPlaneShadow = false;

        _mJumpState = new JumpState();
        _mDodgeState = new JumpState();
        _mFloatState = new FloatState();
        mIsDodgeHMax = false;
        _mHeightFixed = false;
        _mFallState = new FallState();
        _mFlyState = new FlyState();
    }

    private struct FloatState
    {
        public float curTime;
        public float totalTime;

        public AnimationCurve curve;
    }

    private FloatState _mFloatState;

    #region jump
    private struct JumpState
    {
        public Vector3 src;
        public Vector3 dst;
        public Vector3 dir;
        public int jumpCnt;
        public float jumpElapsed;
        public float maxHeight;
        public float heightInc;
        public float speedScalePrev;
        public float speedScalePost;

        public float curTime;
        public Vector3 curPos;
        public bool reached;
        public bool fall;

        public AnimationCurve curve;
        public float finalSpeed;
        public float totalTime;
    }

    private JumpState _mJumpState;
    private JumpState _mDodgeState;
    #endregion jump

    /// <summary>
    /// Set false when a dodge starts and on Reset.
    /// </summary>
    private bool mIsDodgeHMax = false;      //是否已经到最大高度了
    /// <summary>
    /// Height lock used by FixHeight; it is public, so other code can read or set it.
    /// </summary>
    public bool _mHeightFixed = false;
    public Npc NPC
    {
        get { return _mNpc; }
    }
    #endregion
}
