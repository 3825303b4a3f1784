/*
 * Pool for visual effects that returns released prefabs to the effect resource manager.
 */
using UnityEngine;

namespace Memory
{
	public class VisualEffectPool : GameObjectPool<VisualEffectPool>
    {
        #region Overrides
        protected override void ReleaseAsset(string abName, string resName, GameObject res)
        {
            ResourceManager<GameObject, VisualEffectManager>.GetInstance().Release(abName, resName, res);
        }
        #endregion
    }
}
