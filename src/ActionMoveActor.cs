/*
 * Cut-scene action that orders an actor to walk to a target object and stays active until it
 * arrives. OnBegin issues the first move order through the actor's AI controller, and OnUpdate
 * repeats the order each frame and checks the distance. Releasing the node destroys the target
 * object.
 */
using System;
using UnityEngine;

/// <summary>
/// 移動到指定位置
/// </summary>
public class ActionMoveActor : ActionMonoGeneric<ActionNodeMoveActor, ActionMoveActor>
{
    /// <summary>
    /// Besides building the label, this calls AttachCube on the target when one is set.
    /// </summary>
    public override string GetDescString()
    {
        if (node.movePos != null)
        {
            AttachCube(node.movePos);
        }

        string target = string.Format("命令{0}移動到{1}", GetMonoObjName(node.cutSceneActor), GetGameObjName(node.movePos));

        return target;
    }
}

[Serializable]
public class ActionNodeMoveActor : ActionNodeGeneric<ActionNodeMoveActor, ActionMoveActor>
{
    public CutSceneActor cutSceneActor;
    public GameObject movePos;


    public ActionNodeMoveActor() : base("ActorMove")
    {
    }

    #region IActionImpl
    public override void Load(ActionLoader loader)
    {
        cutSceneActor = loader.LoadActorRef();
        movePos = loader.LoadTransform();
    }

    /// <summary>
    /// Load must keep this order: actor first, then target transform.
    /// </summary>
    public override void Save(ActionLoader loader)
    {
        loader.SaveObjectRef(cutSceneActor == null ? null : cutSceneActor.gameObject);
        loader.SaveTransform(movePos);
    }
    protected override void OnBegin()
    {
        if (cutSceneActor == null || movePos == null)
        {
            return;
        }
        Actor actor = cutSceneActor.GetActor();
        if (actor != null)
        {
            AIBaseController controller = actor.AddOrRetrieveAIController();
            controller.OrderMoveTo(movePos.transform.position);
        }
        base.OnBegin();
    }

    protected override void OnUpdate()
    {
        if (cutSceneActor == null || movePos == null)
        {
            EndAction();
            return;
        }
        // Reissuing the order each frame keeps the actor heading for the target if the target's
        // position changes.
        if (cutSceneActor.GetActor() != null)
        {
            cutSceneActor.GetActor().AddOrRetrieveAIController().OrderMoveTo(movePos.transform.position);
            float dis = (movePos.transform.position - cutSceneActor.GetActor().transform.position).magnitude;
            // Arrival means being within twice the actor's radius. With a radius of 0.5, the
            // action ends once the distance is 1 or less.
            if (dis <= cutSceneActor.actorDesc.radius * 2)
            {
                EndAction();
            }
        }
        else
        {
            EndAction();
        }
        base.OnUpdate();
    }
    #endregion

    protected override void ReleaseResourceImpl()
    {
        if (movePos != null)
        {
            // movePos is destroyed here, so it should not reference an object that is needed after
            // this node is released.
            GameObject.Destroy(movePos);
        }
        base.ReleaseResourceImpl();
    }
}
