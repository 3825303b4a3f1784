/*
 * Cut-scene action that sets the global time scale for a number of real seconds and restores the
 * previous scale when it ends.
 */
using System;
using UnityEngine;

/// <summary>
/// 改变添加时间缩放
/// </summary>
public class ActionSetTimeScalar : ActionMonoGeneric<ActionSetTimeScalarNode, ActionSetTimeScalar>
{
    public override string GetDescString()
    {
        string target = string.Format("設置時間縮放為{0}, 持續{1}秒", node.scalarFactor, node.duration);

        return target;
    }
}

[Serializable]
public class ActionSetTimeScalarNode : ActionNodeGeneric<ActionSetTimeScalarNode, ActionSetTimeScalar>
{
    public float scalarFactor;
    public float duration;


    private float elapsedTime = 0;
    private float prevScalar = 0;

    public ActionSetTimeScalarNode() : base("SetTimeScalar")
    {
    }


    #region IActionImpl


    public override void Load(ActionLoader loader)
    {
        scalarFactor = loader.LoadFloat();
        duration = loader.LoadFloat();
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveFloat(scalarFactor);
        loader.SaveFloat(duration);
    }

    protected override void OnBegin()
    {
        elapsedTime = 0;
        // The old scale is kept so that OnEnd can restore it.
        prevScalar = Time.timeScale;
        Time.timeScale = scalarFactor;
        base.OnBegin();
    }
    protected override void OnUpdate()
    {
        // Counts unscaled time because the new scale would otherwise slow or stop this timer. With
        // a scalarFactor of 0.5 and a duration of 2, the action ends after just over 2 real
        // seconds, since the test is strictly greater than.
        elapsedTime += Time.unscaledDeltaTime;
        if( elapsedTime > duration)
        {
            EndAction();
        }
        base.OnUpdate();
    }
    protected override void OnEnd()
    {
        Time.timeScale = prevScalar;
        base.OnEnd();
    }

    #endregion
}
