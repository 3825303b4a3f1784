/*
 * Cut-scene action that makes a given camera the cut scene's current camera and finishes
 * immediately.
 */
using System;
using UnityEngine;

/// <summary>
/// 指定当前摄像机到某个位置
/// </summary>
public class ActionSetCurrCamera : ActionMonoGeneric<ActionSetCurrCameraNode, ActionSetCurrCamera>
{
    public override string GetDescString()
    {
        return string.Format("設置相機到 {0}", node.cam == null ? "未設置" : node.cam.name);
    }
}

[Serializable]
public class ActionSetCurrCameraNode : ActionNodeGeneric<ActionSetCurrCameraNode, ActionSetCurrCamera>
{
    public Camera cam = null;

    public ActionSetCurrCameraNode() : base("SetCurrCamera")
    {
    }
    protected override void OnBegin()
    {
        // cam is passed to SetCam even when it is null.
        GetContext().cutScene.SetCam(cam);
        EndAction();
        base.OnBegin();
    }
    #region IActionImpl


    public override void Load(ActionLoader loader)
    {
        // A null saved reference loads as a null cam.
        var camObj = loader.LoadObjectRef();
        cam = camObj == null ? null : camObj.GetComponent<Camera>();
    }

    public override void Save(ActionLoader loader)
    {
        // The camera is stored as its GameObject. Load gets the Camera back with GetComponent, so
        // an object without a Camera loads as a null cam.
        loader.SaveObjectRef(cam == null ? null : cam.gameObject);
    }


    #endregion
}
