/// <summary>
/// Target relations Self, Enemy and All, numbered zero to two.
/// </summary>
public enum eActorTargetRelation
{
    Self,
    Enemy,
    All,
}
