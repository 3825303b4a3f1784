/*
 * Cut-scene action that holds the sequence for a set number of seconds.
 */
using System;
using UnityEngine;
/// <summary>
/// 等待指定秒数
/// </summary>
public class ActionWait : ActionMonoGeneric<ActionNodeWait, ActionWait>
{
    public override string GetDescString()
    {
        return string.Format("等待 {0} 秒", node.targetSeconds);
    }
}

[Serializable]
public class ActionNodeWait : ActionNodeGeneric<ActionNodeWait, ActionWait>
{
    public float targetSeconds;
    float elapsedSeconds;

    public ActionNodeWait() : base("wait")
    {
    }

    #region IActionImpl

    /// <summary>
    /// 更新
    /// </summary>
    protected override void OnUpdate()
    {
        // Uses scaled time, so changes to the time scale stretch the wait. A target of 1 second at
        // a time scale of 0.5 takes about 2 real seconds, and a target of zero or less ends on the
        // first update.
        elapsedSeconds += Time.deltaTime;
        if (elapsedSeconds >= targetSeconds)
        {
            EndAction();
        }
        base.OnUpdate();
    }

    public override void Load(ActionLoader loader)
    {
        targetSeconds = loader.LoadFloat();
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveFloat(targetSeconds);
    }
    #endregion
}
