/// <summary>
/// What an actor's current state allows it to do; a value kept in Actor.stateFlag.
/// </summary>
public struct ActorStateFlag
{
    public bool canMove;
}
