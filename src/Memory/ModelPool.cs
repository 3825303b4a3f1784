/*
 * Pool for model objects that returns released prefabs to the model resource manager.
 */
using UnityEngine;

namespace Memory
{
	public class ModelPool : GameObjectPool<ModelPool>
    {
        #region Overrides
        protected override void ReleaseAsset(string abName, string resName, GameObject res)
        {
            ResourceManager<GameObject, ManyMgrs.ModelManager>.GetInstance().Release(abName, resName, res);
        }
        #endregion
    }
}
