/*
 * Shows or hides a cut-scene actor's GameObject in a single step. The paired component's
 * description names the actor, or a not-set placeholder when there is none. The node ends inside
 * OnBegin, so it needs no update, and a missing actor only logs an error.
 */
using UnityEngine;
using System;
[System.Serializable]
public class ActionNodeActorHideAndShow : ActionNodeGeneric<ActionNodeActorHideAndShow, ActionActorHideAndShow>
{
    public CutSceneActor actor;
    public bool show;

    public ActionNodeActorHideAndShow() : base("ActionActorHideAndShow") { }

    public override void Load(ActionLoader loader)
    {
        this.actor = loader.LoadActorRef();
        // Must keep the same order as Save: the actor reference first, then the bool.
        this.show = loader.LoadBool();
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveActorRef(this.actor);
        loader.SaveBool(this.show);
    }

    protected override void OnBegin()
    {
        if (actor != null && actor.GetActor() != null)
        {
            actor.GetActor().gameObject.SetActive(show);      
        }
        else
        {
            Debug.LogError("You Must Be Sure(actor != null && actor.GetActor() != null)!!!");
        }
        base.OnBegin();
        EndAction();
    }

    protected override void OnEnd()
    {
        base.OnEnd();
    }
}
public class ActionActorHideAndShow : ActionMonoGeneric<ActionNodeActorHideAndShow, ActionActorHideAndShow>
{
    public override string GetDescString()
    {
        bool isShow = node.show;
        string str = "";
        if (isShow)
           str =  "顯示{0}";
        else
           str =  "隱藏{0}";
        return string.Format(str, node.actor == null ? "未設置" : node.actor.name);
    }
}
