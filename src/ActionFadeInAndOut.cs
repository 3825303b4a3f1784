/*
 * Cut-scene action that fades the cut-scene UI in or out, depending on one flag, and finishes in
 * the same step.
 */
using System;
using UnityEngine;

/// <summary>
/// 全屏淡入淡出
/// </summary>
public class ActionFadeInAndOut : ActionMonoGeneric<ActionFadeInAndOutNode, ActionFadeInAndOut>
{
    public override string GetDescString()
    {
        if (!node.fadeIn)
        {
            return "淡出黑幕";
        }
        return "淡入黑幕";
    }
}

[Serializable]
public class ActionFadeInAndOutNode : ActionNodeGeneric<ActionFadeInAndOutNode, ActionFadeInAndOut>
{
    public bool fadeIn;
    public ActionFadeInAndOutNode() : base("FadeInAndOut")
    {
    }
    protected override void OnBegin()
    {
        // The fade is started and the action ends at once, so later actions do not wait for the
        // fade to complete.
        if (fadeIn)
        {
            GetContext().cutScene.GetUI().FadeIn();
        }
        else
        {
            GetContext().cutScene.GetUI().FadeOut();
        }
        EndAction();
        base.OnBegin();
    }
    #region IActionImpl


    public override void Load(ActionLoader loader)
    {
        // Stored as an int. Any positive value loads as fade-in, and zero or negative loads as
        // fade-out.
        fadeIn = loader.LoadInt() > 0;
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveInt(fadeIn ? 1 : 0);
    }


    #endregion
}
