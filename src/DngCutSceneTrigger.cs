/*
 * Plays the dungeon cutscene whose id is this object's name the first time something enters its
 * trigger, then removes the trigger.
 */
using UnityEngine;

// 动画剧情触发器, Trap脚本不能用转啊转，所以新起一个类
public class DngCutSceneTrigger : DngEle
{
    #region OnStart
    public override void OnStart()
    {
        mCollider.isTrigger = true;
        // Unity sends trigger events only when a rigidbody is involved, and kinematic keeps
        // physics from moving it.
        Rigidbody rigdy = this.gameObject.AddComponent<Rigidbody>();
        rigdy.isKinematic = true;
        gameObject.layer = LayerMask.NameToLayer("Transmit");
    }
    #endregion

    #region OnTriggerEnter
    void OnTriggerEnter(Collider collider)
    {
        DngWorldManager mWorldMgr = ResourceManager<DngWorldData, DngWorldManager>.GetInstance();
        // The game object's name must parse as an integer, or int.Parse throws.
        mWorldMgr.PlayCurDngAni(int.Parse(name), null);
        GameObject.Destroy(this.gameObject);
    }
    #endregion
}
