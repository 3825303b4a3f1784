/// <summary>
/// Creates fresh TNode instances and reports their name, read once from a throwaway TNode when the
/// factory is constructed.
/// </summary>
public class ActionNodeFactory<TNode, TMono> : ActionNodeFactoryBase
    where TNode : ActionNodeGeneric<TNode, TMono>, new()
    where TMono : ActionMonoGeneric<TNode, TMono>
{
    private readonly string _mName = new TNode().GetName();

    public override string GetName()
    {
        return _mName;
    }

    public override ActionNode CreateNode()
    {
        return new TNode();
    }
}
