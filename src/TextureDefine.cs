/// <summary>
/// Asset bundle folders of the window textures.
/// </summary>
public static class TextureDefine
{
    public const string TEX_PATH_GCEREMONY = "textures/grandceremony/";
}
