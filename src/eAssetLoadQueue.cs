/// <summary>
/// Queue an asset bundle request waits in. AssetBundleManager serves Front before Normal and
/// Normal before Back: the local player, dialog NPCs and what an open window shows go in front,
/// other players' parts and pets and background sounds go last.
/// </summary>
public enum eAssetLoadQueue
{
    Front,
    Normal,
    Back,
}
