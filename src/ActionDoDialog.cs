/*
 * Cut-scene action that advances the dialog and stays active for the time the cut scene returns.
 */
using System;
using UnityEngine;

public class ActionDoDialog : ActionMonoGeneric<ActionDoDialogNode, ActionDoDialog>
{
    public override string GetDescString()
    {
        return string.Format("進行下一個對話");
    }
}

[Serializable]
public class ActionDoDialogNode : ActionNodeGeneric<ActionDoDialogNode, ActionDoDialog>
{
    private float dur;

    public ActionDoDialogNode() : base("DoDialog")
    {
    }

    #region IActionImpl

    protected override void OnBegin()
    {
        // The value DoNextDialog returns becomes the time this action stays active.
        dur = GetContext().cutScene.DoNextDialog();
        base.OnBegin();
    }

    protected override void OnUpdate()
    {
        // Counts down with scaled time: a dur of 1.5 ends after about 1.5 seconds at a time scale
        // of 1, and a value of zero or less ends on the first update.
        dur -= Time.deltaTime;
        if (dur <= 0)
        {
            EndAction();
        }
        base.OnUpdate();
    }

    public override void Load(ActionLoader loader)
    {
        
    }

    public override void Save(ActionLoader loader)
    {
        
    }
    #endregion
}
