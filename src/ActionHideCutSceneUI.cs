/*
 * Cut-scene action that fires a Hide or Unhide trigger on the cut-scene UI's Animator and finishes
 * immediately. The editor label follows the same flag.
 */
using System;
using UnityEngine;

public class ActionHideCutSceneUI : ActionMonoGeneric<ActionHideCutSceneUINode, ActionHideCutSceneUI>
{
    public override string GetDescString()
    {
        return string.Format("{0}過場ui", node.hide ? "關閉" : "開啟");
    }
}

/// <summary>
/// 隐藏过场UI
/// </summary>
[Serializable]
public class ActionHideCutSceneUINode : ActionNodeGeneric<ActionHideCutSceneUINode, ActionHideCutSceneUI>
{
    public bool hide;

    public ActionHideCutSceneUINode() : base("HideCutsceneUI")
    {
    }

    #region IActionImpl


    public override void Load(ActionLoader loader)
    {
        hide = loader.LoadBool();

    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveBool(hide);
    }

    protected override void OnBegin()
    {
        // These trigger names must exist on the UI's Animator controller. The UI object needs an
        // Animator component, or GetComponent yields null before SetTrigger is reached.
        string anim = "Unhide";
        if (hide)
            anim = "Hide";
        GetContext().cutScene.GetUI().GetComponent<Animator>().SetTrigger(anim);
        EndAction();
        base.OnBegin();
    }

    #endregion
}
