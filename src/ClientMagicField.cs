/*
 * Area damage zone that repeatedly damages actors standing inside its trigger collider. Trigger
 * enter and exit keep a list of overlapping objects. After startDelay, Update works out how many
 * damage ticks of dmgDelta seconds are due and applies each missing tick to every live actor in
 * the list that matches the relation to the launcher. A tick that hits anyone can request a camera
 * shake and play a hit sound, and each hit can flash the victim and play a hit effect. Enabling
 * resets the timers and disabling clears the launcher and the list, so Launcher must be set again
 * after each enable.
 */
using UnityEngine;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class ClientMagicField : MonoBehaviour
{
    public eActorTargetRelation relation = eActorTargetRelation.Enemy;
    
    public string       hitVfxName;
    public string       hitSfxName;
    public float        duration;
    public float        startDelay;
    public float        dmgDelta;

    public eCamShakeType camShakeType;
    public float camShakeMag;
    public float camShakeDuration;
    public int camShakeCnt;

    public Actor Launcher { get; set; }

    private float elapsedTime = 0;
    /// <summary>
    /// Number of ticks due so far, counting the tick that lands exactly at startDelay.
    /// </summary>
    private int dmgCnt = 0;
    /// <summary>
    /// Ticks already applied; Update applies the ticks from here up to dmgCnt.
    /// </summary>
    private int dmgDone = 0;
    /// <summary>
    /// Actors damaged in the current Update; the camera shake and hit sound checks read it.
    /// </summary>
    private int dmgActorOneLoop = 0;
    private List<GameObject> _mAllCollided;

    void Start()
    {
        _mAllCollided = new List<GameObject>();
    }
    
    void OnTriggerEnter(Collider other)
    {
        if(_mAllCollided == null)
        {
            _mAllCollided = new List<GameObject>();
        }

        _mAllCollided.Add(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        if (_mAllCollided.Count == 0)
        {
            return;
        }

        _mAllCollided.Remove(other.gameObject);
    }

    /// <summary>
    /// Damage colour is shown only when the local player's Npc is the launcher or the target.
    /// </summary>
    private bool NeedDmgColor(Npc npcLauncher, Npc npcActor)
    {
        if (npcLauncher == Player.me.GetNpc())
            return true;

        if (npcActor == Player.me.GetNpc())
            return true;
        return false;
    }

    void Update()
    {
        if (_mAllCollided == null)
        {
            return;
        }

        elapsedTime += Time.deltaTime;

        // Past the duration the component disables itself, but the rest of this Update still runs,
        // so one last round of due ticks can still land.
        if (elapsedTime > duration)
        {
            enabled = false;
        }

        if (elapsedTime < startDelay)
        {
            return;
        }

        // With startDelay 0.5 and dmgDelta 0.2, an elapsedTime of 0.95 gives 0.45 / 0.2 = 2 after
        // truncation, plus 1, so 3 ticks are due.
        dmgCnt = (int)((elapsedTime - startDelay) / dmgDelta) + 1;

        dmgActorOneLoop = 0;

        // When one frame spans several tick intervals, each missed tick is applied in turn, so an
        // actor inside is damaged once per tick.
        for (int i = dmgDone; i < dmgCnt; i++)
        {
            if (_mAllCollided == null)
            {
                return;
            }

            for (int j = 0; j != _mAllCollided.Count; ++j)
            {
                if (_mAllCollided[j] == null)
                {
                    continue;
                }

                Actor actor = _mAllCollided[j].GetComponent<Actor>();

                if (actor == null || Launcher == null)
                {
                    continue;
                }
                
                Npc npcActor = actor.GetUserData() as Npc;
                Npc npcLauncher = Launcher.GetUserData() as Npc;

                // Targets that are dead or are not an Npc are skipped, and so is every target when
                // the launcher has no Npc.
                if (npcActor != null && npcActor.IsDead() == false && npcLauncher != null)
                {
                    //我让敌方
                    if (relation == eActorTargetRelation.Enemy && NpcRelation.IsEnemy(npcLauncher, npcActor) == true)
                    {
                        DoActorDamageResponse(actor, NeedDmgColor(npcLauncher, npcActor));
                    }
                    //我让自己和友方
                    else if (relation == eActorTargetRelation.Self && NpcRelation.IsSelf(npcLauncher, npcActor) == true)
                    {
                        DoActorDamageResponse(actor, NeedDmgColor(npcLauncher, npcActor));
                    }
                    else if (relation == eActorTargetRelation.All)
                    {
                        DoActorDamageResponse(actor, NeedDmgColor(npcLauncher, npcActor));
                    }
                }
            }
        }
        dmgDone = dmgCnt;

        // Always shakes on every Update once past the start delay, even with no tick due; OnlyHit
        // shakes only when this Update damaged someone.
        if (camShakeType == eCamShakeType.Always || ((dmgActorOneLoop > 0) && (camShakeType == eCamShakeType.OnlyHit)))
        {
            MSG_SkillReqCamShake req = new MSG_SkillReqCamShake();
            req.actor = Launcher;
            req.shakeCnt = camShakeCnt;
            req.shakeDuration = camShakeDuration;
            req.shakeMag = camShakeMag;
            GameMessage<MSG_SkillReqCamShake>.Call(req);
        }

        // The hit sound plays at most once per Update, on the field itself, however many actors
        // were hit.
        if (dmgActorOneLoop > 0 && !string.IsNullOrEmpty(hitSfxName))
        {
            var inst = Launcher.GetAvatarMesh().GetClonedSfxInstance(hitSfxName);
            if (inst != null)
            {
                inst.PlayOn(gameObject, true);
            }
        }

        dmgActorOneLoop = 0;
    }

    void DoActorDamageResponse(Actor actor, bool showDmgColor)
    {
        actor.Damage();
        if (showDmgColor)
        {
            actor.FlashDmgColor(Color.red);
        }
        dmgActorOneLoop++;
        
        if (!string.IsNullOrEmpty(hitVfxName))
        {
            // The effect is placed half a unit above the target; once it loads, OnLoadedHitEffect
            // passes this launcher on to it.
            Launcher.GetAvatarMesh().PlayVfxOnTarget(hitVfxName, actor.gameObject, Vector3.up*0.5f, OnLoadedHitEffect);
        }
    }

    /// <summary>
    /// Gives every field and missile nested in the loaded effect, inactive ones included, this
    /// field's launcher, so their hits count as coming from it.
    /// </summary>
    void OnLoadedHitEffect(GameObject o)
    {
        if(o!=null)
        {
            ClientMagicField[] fs = o.GetComponentsInChildren<ClientMagicField>(true);
            for (int i=0;i!=fs.Length;++i)
            {
                fs[i].Launcher = Launcher;
            }

            ClientMissile[] ms = o.GetComponentsInChildren<ClientMissile>(true);
            for (int i = 0; i != ms.Length; ++i)
            {
                ms[i].Launcher = Launcher;
            }
        }
    }
    
    /// <summary>
    /// Restarting the timers on enable makes the tick schedule count from zero again.
    /// </summary>
    void OnEnable()
    {
        dmgDone = 0;
        dmgCnt = 0;
        elapsedTime = 0;
    }

    /// <summary>
    /// With Launcher null, Update skips every target, so no damage is dealt until the launcher is
    /// set again.
    /// </summary>
    void OnDisable()
    {
        Launcher = null;

        if (_mAllCollided != null)
        {
            _mAllCollided.Clear();
        }
    }
}
