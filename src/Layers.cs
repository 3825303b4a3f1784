/// <summary>
/// The engine layers the game puts objects on, by index; the same indices as the names MapManager
/// reads from a map's HideLayer ("PuckUp" is Pickup). ObjHide, UIDialogMesh and Vfx take free
/// indices of their own.
/// </summary>
public static class Layers
{
    public const int Default = 0;
    public const int Npc = 8;
    public const int NGUI = 9;
    public const int Top = 10;
    public const int UIMesh = 13;
    public const int Player = 14;
    public const int SceneShadow = 15;
    public const int Animal = 17;
    public const int Vfx = 18;
    public const int UIDialogMesh = 19;
    public const int ObjHide = 22;
    public const int SceneFly = 26;
    public const int Scene = 27;
    public const int CutScene = 28;
    public const int Pickup = 29;
}
