/*
 * Reparents a cut-scene actor under a given object and snaps it to that object's pivot, or
 * detaches it to the scene root when parent is null. The node finishes within OnBegin.
 */
using UnityEngine;
using UnityEngine.AI;
[System.Serializable]
public class ActionActorToObjectNode : ActionNodeGeneric<ActionActorToObjectNode, ActionActorToObject>
{
    public GameObject parent;
    public CutSceneActor actor;

    public ActionActorToObjectNode()
        : base("ActorToObject") { }

    protected override void OnBegin()
    {

        // actor itself is dereferenced without a check, so it must be assigned.
        if (actor.GetActor() != null)
        {
            NavMeshAgent nav = actor.GetActor().GetComponent<NavMeshAgent>();
            if (nav != null)
            {
                // With a parent set, the NavMeshAgent and the actor component are disabled; with
                // parent null, both are enabled again.
                nav.enabled = (parent == null);
            }
            actor.GetActor().transform.parent = parent != null ? parent.transform : null;
            // Zero local position and identity rotation put the actor exactly on the parent's
            // pivot; with no parent this becomes the world origin.
            actor.GetActor().transform.localPosition = Vector3.zero;
            actor.GetActor().transform.localRotation = Quaternion.identity;
            actor.GetActor().enabled = (parent == null);
        }
        EndAction();
        base.OnBegin();

    }
    public override void Save(ActionLoader loader)
    {
        loader.SaveActorRef(actor);
        loader.SaveObjectRef(parent);
    }

    public override void Load(ActionLoader loader)
    {
        actor = loader.LoadActorRef();
        parent = loader.LoadObjectRef();
    }
}
public class ActionActorToObject : ActionMonoGeneric<ActionActorToObjectNode, ActionActorToObject>
{
    public override string GetDescString()
    {
        return string.Format("設置actor動畫父節點{0}", node.parent == null ? "未設置" : node.parent.name);
    }
}
