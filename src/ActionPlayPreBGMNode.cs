/*
 * Cut-scene action that calls the map manager to play the current scene's background music and
 * finishes immediately.
 */
using System;
using UnityEngine;

/// <summary>
/// 恢复游戏背景音乐
/// </summary>
public class ActionPlayPreBGM : ActionMonoGeneric<ActionPlayPreBGMNode, ActionPlayPreBGM>
{
    public override string GetDescString()
    {
        return string.Format("還原背景音樂");
    }
}


[Serializable]
public class ActionPlayPreBGMNode : ActionNodeGeneric<ActionPlayPreBGMNode, ActionPlayPreBGM>
{
    #region IActionImpl
    public ActionPlayPreBGMNode() : base("ActionPlayPreBGM")
    {
    }

    protected override void OnBegin()
    {
        MapManager.Instance.PlayCurrSceneBGM(false);
        EndAction();

        base.OnBegin();
    }

    /// <summary>
    /// No data is stored for this action, so Load and Save read and write nothing.
    /// </summary>
    public override void Load(ActionLoader loader)
    {
    }

    public override void Save(ActionLoader loader)
    {
    }


    #endregion
}
