using System;

/// <summary>
/// One animator state of an actor (found by its tag) with the handlers the actor runs when the
/// animator enters it, on each frame in it, and when it leaves it.
/// </summary>
public class ActorActionState
{
    public eActorAnimatorTag tag;
    /// <summary>
    /// Gets the state left, or null.
    /// </summary>
    public Action<ActorActionState> onEnter;
    public Action onUpdate;
    /// <summary>
    /// Gets the state entered next, or null when the new tag is not registered.
    /// </summary>
    public Action<ActorActionState> onLeave;

    public ActorActionState(eActorAnimatorTag tag, Action<ActorActionState> onEnter, Action onUpdate, Action<ActorActionState> onLeave)
    {
        this.tag = tag;
        this.onEnter = onEnter;
        this.onUpdate = onUpdate;
        this.onLeave = onLeave;
    }
}
