/// <summary>
/// Shader layers of an AvatarMesh's materials by index: the base material, and the layer that
/// flashes when the actor is hit.
/// </summary>
public enum RenderLayer
{
    Base = 0,
    Flash = 1,
}
