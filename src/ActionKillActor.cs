/*
 * Cut-scene action that kills a referenced cut-scene actor on begin and ends in the same step. The
 * editor label shows 未設置 when no actor is set.
 */
using System;
using UnityEngine;

/// <summary>
/// 杀死角色
/// </summary>
public class ActionKillActor : ActionMonoGeneric<ActionKillActorNode, ActionKillActor>
{
    public override string GetDescString()
    {
        return string.Format("殺死 {0}", node.actor == null ? "未設置" : node.actor.name );
    }
}

[Serializable]
public class ActionKillActorNode : ActionNodeGeneric<ActionKillActorNode, ActionKillActor>
{
    public CutSceneActor actor;

    public ActionKillActorNode() : base("KillActor")
    {
    }

    #region IActionImpl

    protected override void OnBegin()
    {
        // Requires actor to be assigned and GetActor to return an actor.
        actor.GetActor().Kill();
        EndAction();
        base.OnBegin();
    }


    public override void Load(ActionLoader loader)
    {
        actor = loader.LoadActorRef();
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveActorRef(actor);
    }


    #endregion
}
