/// <summary>
/// Actor animator state tags; Num, last, equals the fourteen tags before it.
/// </summary>
public enum eActorAnimatorTag
{
    StandMove,
    Skill,
    Dead,
    Jump,
    Fall,
    RushAttack,
    RunAttack,
    Mount,
    MoveAttack,
    Fly,
    MountFly,
    Dodge,
    DodgeFall,
    Float,
    Num,
}
