/*
 * Projectile hit handler that damages an actor when its trigger touches one. A hit counts only if
 * the contact happens between startDelay and duration and the target is a live enemy of the
 * launcher. Each hit can flash the target, play a hit effect and report the collision to the
 * attached Missile. Update counts elapsed time and disables the component once it passes duration.
 * At most once per frame, Update turns the hits since the last Update into one camera shake
 * request and one hit sound.
 */
using UnityEngine;

public class ClientMissile : MonoBehaviour
{    
    public eActorTargetRelation relation = eActorTargetRelation.Enemy;

    public int camShakeCnt;
    public float camShakeMag;
    public float camShakeDuration;

    public float startDelay;
    public float duration;
    
    public string vanishVfx;
    public string hitVfx;
    public string hitSfx;
    public Actor Launcher
    {
        get;
        set;
    }

    public Missile missle
    {
        get;
        set;
    }
    private float elapsedTime = 0;
    /// <summary>
    /// Hits since the last Update; it is reset at the end of every Update that gets past the
    /// duration check.
    /// </summary>
    private int actorDmgOneUpdate = 0;
    

    void OnEnable()
    {
        elapsedTime = 0;
        actorDmgOneUpdate = 0;
    }

    void OnDisable()
    {
        Launcher = null;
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

    void OnTriggerEnter(Collider other)
    {
        // Contacts during the start delay or after the duration are ignored and are not caught up
        // later.
        if (elapsedTime < startDelay || elapsedTime > duration)
        {
            return;
        }

        Actor actor = other.GetComponent<Actor>();

        if (actor != null && Launcher != null)
        {
            Npc npcActor = actor.GetUserData() as Npc;
            Npc npcLauncher = Launcher.GetUserData() as Npc;

            if (npcActor != null && npcActor.IsDead() == false)
            {
                // Only the Enemy relation deals damage here; with any other relation the missile
                // hits nobody.
                if (NpcRelation.IsEnemy(npcActor, npcLauncher) && relation == eActorTargetRelation.Enemy)
                {
                    DoActorDamageResponse(actor, NeedDmgColor(npcLauncher, npcActor));
                }
            }
        }
    }

    void DoActorDamageResponse(Actor actor, bool showDmgCol)
    {
        actor.Damage();
        if (showDmgCol)
        {
            actor.FlashDmgColor(Color.red);
        }
        actorDmgOneUpdate++;

        if (!string.IsNullOrEmpty(hitVfx))
        {
            Launcher.GetAvatarMesh().PlayVfxOnTarget(hitVfx, actor.gameObject, Vector3.up * 0.5f, null);
        }

        // Lets the Missile react to the hit; with no Missile attached, the damage still applies.
        if (missle != null)
        {
            missle.DoCollision();
        }
    }

    void OnLoadedHitEffect(GameObject o)
    {
        if (o != null)
        {
            ClientMagicField[] fs = o.GetComponentsInChildren<ClientMagicField>(true);
            for (int i = 0; i != fs.Length; ++i)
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

    void Update()
    {
        elapsedTime += Time.deltaTime;

        // Returning here skips the shake and sound, so hits counted since the last full Update
        // trigger neither.
        if (elapsedTime > duration)
        {
            enabled = false;
            return;
        }

        // A shake is requested only when camShakeCnt is positive, and at most once per Update
        // however many actors were hit.
        if (actorDmgOneUpdate > 0 && camShakeCnt > 0)
        {
            MSG_SkillReqCamShake req = new MSG_SkillReqCamShake();
            req.actor = Launcher;
            req.shakeCnt = camShakeCnt;
            req.shakeDuration = camShakeDuration;
            req.shakeMag = camShakeMag;
            GameMessage<MSG_SkillReqCamShake>.Call(req);
        }

        if (actorDmgOneUpdate > 0 && !string.IsNullOrEmpty(hitSfx))
        {
            var inst = Launcher.GetAvatarMesh().GetClonedSfxInstance(hitSfx);
            if (inst != null)
            {
                inst.PlayOn(gameObject, true);
            }
        }

        actorDmgOneUpdate = 0;
        return;
    }
}
