/// <summary>
/// Inputs an actor's animator takes as triggers; the index into
/// PlayeInputDefine.playerInputNameHashes.
/// </summary>
public enum ActorInputType
{
    INPUT_JUMP = 0,
}
