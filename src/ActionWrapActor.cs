/*
 * Cut-scene action that teleports an actor to a target object's position and rotation on begin and
 * ends on the first update. Releasing the node destroys the target object.
 */
using System;
using UnityEngine;

/// <summary>
/// 瞬移到指定位置
/// </summary>
public class ActionWrapActor : ActionMonoGeneric<ActionNodeWrapActor, ActionWrapActor>
{
    public override string GetDescString()
    {
        if (node.pos != null)
        {
            AttachCube(node.pos);
        }

        string cutSceneActor = GetMonoObjName(node.cutSceneActor);

        // A local-player actor is labelled 本地玩家 instead of by its object name.
        if (node.cutSceneActor != null && node.cutSceneActor.localPlayer)
        {
            cutSceneActor = "本地玩家";
        }

        string target = string.Format("傳送{0} 到 {1}", cutSceneActor, GetGameObjName(node.pos));


        return target;
    }
}

[Serializable]
public class ActionNodeWrapActor : ActionNodeGeneric<ActionNodeWrapActor, ActionWrapActor>
{
    public CutSceneActor cutSceneActor;
    public GameObject pos;

    public ActionNodeWrapActor() : base("WrapActor")
    {
    }


    #region IActionImpl
    protected override void OnBegin()
    {
        // With no actor or target set, nothing is moved.
        if (cutSceneActor == null || pos == null)
        {
            return;
        }
        Actor actor = cutSceneActor.GetActor();
        if (actor != null)
        {
            // Position is set through TeleportTo, while rotation is copied directly to the
            // transform.
            actor.TeleportTo(pos.transform.position);
            actor.transform.rotation = pos.transform.rotation;
        }
        base.OnBegin();
    }
    protected override void OnUpdate()
    {
        EndAction();
        base.OnUpdate();
    }

    public override void Load(ActionLoader loader)
    {
        cutSceneActor = loader.LoadActorRef();
        pos = loader.LoadTransform();
    }

    public override void Save(ActionLoader loader)
    {
        // Load must keep this order: actor first, then target transform.
        loader.SaveObjectRef(cutSceneActor == null ? null : cutSceneActor.gameObject);
        loader.SaveTransform(pos);
    }
    protected override void ReleaseResourceImpl()
    {
        if (pos != null)
        {
            // pos is destroyed on release, so it should not reference an object that is still
            // needed after this node is released.
            GameObject.Destroy(pos);
        }
        base.ReleaseResourceImpl();
    }
    #endregion

}
