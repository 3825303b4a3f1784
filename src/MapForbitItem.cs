/// <summary>
/// What a map type allows (MapManager.LoadMapForbitItem): calling in and out (any text allows it),
/// jumping and striking first.
/// </summary>
public class MapForbitItem
{
    public string CanCallIn;
    public string CanCallOut;
    public bool ForbitJump;
    public bool ForbitBattleFirst;
}
