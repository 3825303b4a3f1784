/// <summary>
/// Editor component of a step type; node is the step it shows and edits.
/// </summary>
public abstract class ActionMonoGeneric<TNode, TMono> : ActionMono
    where TNode : ActionNodeGeneric<TNode, TMono>, new()
    where TMono : ActionMonoGeneric<TNode, TMono>
{
    public TNode node;

    public override ActionNode GetNode()
    {
        return node;
    }
}
