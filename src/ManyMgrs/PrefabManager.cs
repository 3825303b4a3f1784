using UnityEngine;

namespace ManyMgrs
{
    /// <summary>
    /// Loads prefabs from asset bundles for the windows that place them themselves (skill tiles,
    /// fly-to-target effects), counting their users like the other resource managers.
    /// </summary>
    public class PrefabManager : ResourceManager<GameObject, PrefabManager>
    {
    }
}
