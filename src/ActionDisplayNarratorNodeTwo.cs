/*
 * Second narrator action that matches the first one field for field but takes its text from the
 * cut scene's cutNarratirTwo. The editor class labels a node by whether it opens or closes the
 * narrator. The runtime node toggles the shared narrator UI on begin, finishes at once and closes
 * the UI on release.
 */
using System;
using UnityEngine;

/// <summary>
/// 显示旁白二
/// </summary>
public class ActionDisplayNarratorUITwo : ActionMonoGeneric<ActionDisplayNarratorNodeTwo, ActionDisplayNarratorUITwo>
{
    public override string GetDescString()
    {
        // Shows 打開 when openTwo is true and 關閉 otherwise.
        return string.Format("{0}旁白二", node.openTwo ? "打開" : "關閉");
    }
}


// 显示旁白
[Serializable]
public class ActionDisplayNarratorNodeTwo : ActionNodeGeneric<ActionDisplayNarratorNodeTwo, ActionDisplayNarratorUITwo>
{
    // 旁白内容
    public string narratirContentTwo;
    // 播放速度
    public float narratirSpeedTwo;
    // 是否开启旁白
    public bool openTwo;

    public ActionDisplayNarratorNodeTwo() : base("DisplayNarratorUITwo")
    {
    }

    protected override void OnBegin()
    {
        // 播放旁白
        DisplayNarratorTwo(openTwo);
        EndAction();
        base.OnBegin();
    }

    #region IActionImpl


    /// <summary>
    /// Reads in the same order as Save. An exception is logged rather than rethrown.
    /// </summary>
    public override void Load(ActionLoader loader)
    {
        try
        {
            narratirContentTwo = loader.LoadString();
            narratirSpeedTwo = loader.LoadFloat();
            openTwo = loader.LoadBool();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveString(narratirContentTwo);
        loader.SaveFloat(narratirSpeedTwo);
        loader.SaveBool(openTwo);
    }


    #endregion


    /// <summary>
    /// Closes the same narrator UI that the first narrator node uses.
    /// </summary>
    protected override void ReleaseResourceImpl()
    {
        UINarratorData.Close();
    }

    /// <summary>
    /// 显示旁白
    /// </summary>
    protected void DisplayNarratorTwo(bool openTwo)
    {
        if (openTwo)
        {
            UINarratorData.Open(GetContext().cutScene.cutNarratirTwo);
        }
        else
        {
            UINarratorData.Close();
        }
    }
}
