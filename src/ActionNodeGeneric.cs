using System;
using UnityEngine;

/// <summary>
/// Base of each step type; TMono is the component that shows the step in the editor.
/// </summary>
[Serializable]
public abstract class ActionNodeGeneric<TNode, TMono> : ActionNode
    where TNode : ActionNodeGeneric<TNode, TMono>, new()
    where TMono : ActionMonoGeneric<TNode, TMono>
{
    protected ActionNodeGeneric(string name) : base(name)
    {
    }

    public override ActionMono CreateMono(GameObject go)
    {
        TMono mono = go.AddComponent<TMono>();
        mono.node = (TNode)this;
        return mono;
    }
}
