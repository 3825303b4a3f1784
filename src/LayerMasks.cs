/// <summary>
/// Masks of single layers (1 &lt;&lt; Layers.X), for cameras' culling masks and ray casts.
/// </summary>
public static class LayerMasks
{
    public const int UIMesh = 1 << Layers.UIMesh;
    public const int Animal = 1 << Layers.Animal;
    public const int Vfx = 1 << Layers.Vfx;
    public const int SceneFly = 1 << Layers.SceneFly;
    public const int Scene = 1 << Layers.Scene;
}
