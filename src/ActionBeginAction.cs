/*
 * Starts another ActionList on the current cut scene when this node begins, and ends itself on its
 * next update. The target list is stored as a reference to its GameObject, and the ActionList
 * component is looked up again on load.
 */
using UnityEngine;
[System.Serializable]
public class ActionNodeBeginAction : ActionNodeGeneric<ActionNodeBeginAction,ActionBeginAction>
{
    public ActionList actionToBegin;

    public ActionNodeBeginAction()
        : base("BeginAction") { }

    protected override void OnBegin()
    {
        // actionToBegin must be set; Execute receives the cut scene taken from this node's
        // context.
        actionToBegin.Execute(GetContext().cutScene);
        base.OnBegin();
    }
    protected override void OnUpdate()
    {
        this.EndAction();
        base.OnUpdate();
    }
    public override void Save(ActionLoader loader)
    {
        loader.SaveObjectRef(actionToBegin == null ? null : actionToBegin.gameObject);
    }

    public override void Load(ActionLoader loader)
    {
        var obj = loader.LoadObjectRef();
        actionToBegin = obj == null ? null : obj.GetComponent<ActionList>();
    }
}
public class ActionBeginAction : ActionMonoGeneric<ActionNodeBeginAction, ActionBeginAction>
{
    public override string GetDescString()
    {
        return string.Format("開始動作：{0}",GetGameObjName(node.actionToBegin == null ? null : node.actionToBegin.gameObject));
    }
}
