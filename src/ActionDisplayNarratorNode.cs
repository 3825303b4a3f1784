/*
 * Cut-scene action that shows or hides the narrator UI when it begins and then finishes in the
 * same step. The text shown comes from the running cut scene's cutNarratir, and releasing the
 * node's resources closes the narrator.
 */
using System;
using UnityEngine;

// 显示旁白
[Serializable]
public class ActionDisplayNarratorNode : ActionNodeGeneric<ActionDisplayNarratorNode, ActionDisplayNarratorUI>
{
    // 旁白内容
    public string narratirContent;
    // 播放速度
    public float narratirSpeed;
    // 是否开启旁白
    public bool open;

    public ActionDisplayNarratorNode() : base("DisplayNarratorUI")
    {
    }

    protected override void OnBegin()
    {
        // 播放旁白
        DisplayNarrator(open);
        EndAction();
        base.OnBegin();
    }

    #region IActionImpl


    /// <summary>
    /// Fields are read in the order Save writes them. If a read throws, the exception is logged and
    /// the fields after it keep their previous values.
    /// </summary>
    public override void Load(ActionLoader loader)
    {
        try
        {
            narratirContent = loader.LoadString();
            narratirSpeed = loader.LoadFloat();
            open = loader.LoadBool();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveString(narratirContent);
        loader.SaveFloat(narratirSpeed);
        loader.SaveBool(open);
    }


    #endregion


    /// <summary>
    /// Closes the narrator on release, whether or not this node opened it.
    /// </summary>
    protected override void ReleaseResourceImpl()
    {
        UINarratorData.Close();
    }

    /// <summary>
    /// 显示旁白
    /// </summary>
    protected void DisplayNarrator(bool open)
    {
        if (open)
        {
            UINarratorData.Open(GetContext().cutScene.cutNarratir);
        }
        else
        {
            UINarratorData.Close();
        }
    }
}
