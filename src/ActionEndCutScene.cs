/*
 * Cut-scene action that asks the cut-scene manager to end the current cut scene when it begins.
 */
using System;
using UnityEngine;

public class ActionEndCutScene : ActionMonoGeneric<ActionNodeEndCutScene, ActionEndCutScene>
{
    public override string GetDescString()
    {
        return "結束當前過場動畫";
    }
}

[Serializable]
public class ActionNodeEndCutScene: ActionNodeGeneric<ActionNodeEndCutScene, ActionEndCutScene>
{
    public ActionNodeEndCutScene(): base("EndCutScene")
    {
    }
    /// <summary>
    /// Nothing is stored for this action.
    /// </summary>
    public override void Load(ActionLoader loader)
    {
    }

    public override void Save(ActionLoader loader)
    {
    }
    protected override void OnBegin()
    {
        CutSceneMgr.GetInstance().EndCurr();
        base.OnBegin();
    }
    /// <summary>
    /// The action finishes on its first update after the end request.
    /// </summary>
    protected override void OnUpdate()
    {
        EndAction();
        base.OnEnd();
    }
}
