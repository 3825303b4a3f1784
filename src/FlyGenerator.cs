using UnityEngine;

/// <summary>
/// Plays one flight (light-foot) sequence on an actor. Start readies a generator on the owner's
/// game object and sets off the flight; while it runs the owner's Npc is in its fly state and its
/// shadow is off. OnAnimationOver ends it: the state and shadow come back, OnFinish is called with
/// the owner and the flight id, and the component removes itself.
/// </summary>
public class FlyGenerator : MonoBehaviour
{
    public enum ActorType
    {
        Player,
        Other,
    }

    /// <summary>
    /// Id of the last flight that was started.
    /// </summary>
    public static int start;

    /// <summary>
    /// Called once when the flight ends; OnCallBack unless a caller sets another.
    /// </summary>
    public Callback<Actor, int> OnFinish;

    private uint mSkillId;
    private Actor mOwner;
    private ActorType mOwnerType;
    private int mTargetId;
    private int mTargetType;
    private bool mFlying;

    /// <summary>
    /// With no owner the local player flies.
    /// </summary>
    public static FlyGenerator Start(uint skillId, Actor owner = null)
    {
        ActorType ownerType = ActorType.Other;
        if (owner == null && PlayerView.GetLocal() != null)
        {
            owner = PlayerView.GetLocal().GetActor();
            ownerType = ActorType.Player;
        }
        return Start(skillId, owner, ownerType, 0, 0);
    }

    /// <summary>
    /// The owner is looked up by its npc id.
    /// </summary>
    public static FlyGenerator Start(uint skillId, int ownerID, int targetID)
    {
        Npc npc = NpcSet.instance.GetNpc((uint)ownerID);
        Actor owner = npc != null ? npc.GetActor() : null;
        ActorType ownerType = npc != null && npc == Player.me.GetNpc() ? ActorType.Player : ActorType.Other;
        return Start(skillId, owner, ownerType, targetID, 0);
    }

    public static FlyGenerator Start(uint skillId, Actor owner, ActorType ownerType, int targetID, int targetType)
    {
        FlyGenerator generator = ReadyForFly(skillId, owner, ownerType, targetID, targetType);
        if (generator != null)
        {
            generator.Fly();
        }
        return generator;
    }

    public static FlyGenerator ReadyForFly(uint skillId, int targetID, int targetType)
    {
        Actor owner = PlayerView.GetLocal() != null ? PlayerView.GetLocal().GetActor() : null;
        return ReadyForFly(skillId, owner, ActorType.Player, targetID, targetType);
    }

    /// <summary>
    /// Sets up the generator on the owner without starting the flight. Returns null when there is
    /// no owner.
    /// </summary>
    public static FlyGenerator ReadyForFly(uint skillId, Actor owner, ActorType ownerType, int targetID, int targetType)
    {
        if (owner == null)
        {
            return null;
        }
        FlyGenerator generator = owner.GetComponent<FlyGenerator>();
        if (generator == null)
        {
            generator = owner.gameObject.AddComponent<FlyGenerator>();
        }
        generator.mSkillId = skillId;
        generator.mOwner = owner;
        generator.mOwnerType = ownerType;
        generator.mTargetId = targetID;
        generator.mTargetType = targetType;
        generator.OnFinish = OnCallBack;
        return generator;
    }

    /// <summary>
    /// The default end of a flight: the actor leaves its fly state.
    /// </summary>
    public static void OnCallBack(Actor actor, int skillId)
    {
        SetNpcInFlyState(actor, false);
    }

    public static void SetNpcInFlyState(Actor actor, bool inFly)
    {
        if (actor == null)
        {
            return;
        }
        Npc npc = actor.GetUserData() as Npc;
        if (npc != null)
        {
            npc.playerInFlyState = inFly;
        }
    }

    private void Fly()
    {
        mFlying = true;
        start = (int)mSkillId;
        SetNpcInFlyState(mOwner, true);
        mOwner.OnFlyAniStart();
    }

    /// <summary>
    /// Landing: the owner plays its land animation.
    /// </summary>
    public void PlayDropEft()
    {
        if (mOwner != null)
        {
            mOwner.ReceiveInput(Actor.animParamLand);
        }
    }

    /// <summary>
    /// Shows or hides the owner's child object of that name (searched through the whole tree).
    /// </summary>
    public void PlayEffectAtPart(string part, bool show)
    {
        if (mOwner == null)
        {
            return;
        }
        Transform child = null;
        foreach (Transform t in mOwner.GetComponentsInChildren<Transform>(true))
            if (t != mOwner.transform && t.name == part) { child = t; break; }
        if (child != null)
        {
            child.gameObject.SetActive(show);
        }
    }

    public void OnAnimationOver()
    {
        if (!mFlying)
        {
            return;
        }
        mFlying = false;
        if (mOwner != null)
        {
            mOwner.OnFlyAniEnd();
        }
        SetNpcInFlyState(mOwner, false);
        if (OnFinish != null)
        {
            OnFinish(mOwner, (int)mSkillId);
        }
        Destroy(this);
    }

    public void OpenShadow(bool open)
    {
        if (mOwner != null)
        {
            mOwner.SetShadowEnabled(open);
        }
    }
}
