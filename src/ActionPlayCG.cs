/*
 * Cut-scene action that hands CG playback to a PlayCG component added to a bound object and then
 * ends at once. The editor label shows 未知 when no CG name is set.
 */
using System;
using UnityEngine;

/// <summary>
/// 动态播放CG
/// </summary>
public class ActionPlayCG : ActionMonoGeneric<ActionPlayCGNode, ActionPlayCG>
{
    public override string GetDescString()
    {
        return string.Format("播放CG:{0}", string.IsNullOrEmpty(node.cgName) ? "未知" : node.cgName);
    }
}

[Serializable]
public class ActionPlayCGNode : ActionNodeGeneric<ActionPlayCGNode, ActionPlayCG>
{
    public string cgName;
    public GameObject CGBind;

    public ActionPlayCGNode() : base("ActionPlayCGNode")
    {
    }

    #region IActionImpl

    protected override void OnBegin()
    {
        base.OnBegin();

        if (CGBind != null)
        {
            // A new PlayCG component is added on each begin. With no bound object, no CG is
            // started.
            var play = CGBind.AddComponent<PlayCG>();
            play.CGName = cgName;
        }
        EndAction();
    }


    /// <summary>
    /// Read order matches Save: bound object first, then CG name.
    /// </summary>
    public override void Load(ActionLoader loader)
    {
        CGBind = loader.LoadObjectRef();
        cgName = loader.LoadString();
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveObjectRef(CGBind);
        loader.SaveString(cgName);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnEnd()
    {
        base.OnEnd();
    }


    #endregion
}
