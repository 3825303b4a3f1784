/*
 * Pool for avatar mesh objects whose ReleaseAsset does nothing when a cached prefab is dropped.
 */
using UnityEngine;

namespace Memory
{
	public class AvatarMeshPool : GameObjectPool<AvatarMeshPool>
    {
        #region Overrides
        protected override void ReleaseAsset(string abName, string resName, GameObject res)
        {
            
        }
        #endregion
    }    
}
