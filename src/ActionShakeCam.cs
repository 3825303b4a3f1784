/*
 * Cut-scene action that shakes the cut scene's current camera through a CameraShake component. It
 * finishes in the same step, so the shake keeps running while later actions start.
 */
using System;
using UnityEngine;

/// <summary>
/// 晃动当前相机
/// </summary>
public class ActionShakeCam : ActionMonoGeneric<ActionShakeCamNode, ActionShakeCam>
{
    public override string GetDescString()
    {
        return "晃動當前鏡頭";
    }
}

[Serializable]
public class ActionShakeCamNode : ActionNodeGeneric<ActionShakeCamNode, ActionShakeCam>
{
    public float shakeMag;
    public float shakeDuration;
    public int shakeCnt;
    public float rotate;

    public ActionShakeCamNode() : base("ShakeCam")
    {
    }
    protected override void OnBegin()
    {
        Camera cam = GetContext().cutScene.GetCurrentCamera();
        // If there is no current camera, nothing shakes.
        if (cam != null)
        {
            // Reuses a CameraShake component already on the camera, or adds one on first use.
            CameraShake shake = cam.GetComponent<CameraShake>();
            if (shake == null)
            {
                shake = cam.gameObject.AddComponent<CameraShake>();
            }
            shake.SetCamera(cam);
            // Each shake uses a random direction inside the unit sphere, together with the node's
            // count, magnitude, rotation and duration.
            shake.Shake(UnityEngine.Random.insideUnitSphere, shakeCnt, shakeMag, rotate, shakeDuration);
        }
        EndAction();
        base.OnBegin();
    }
    #region IActionImpl


    /// <summary>
    /// Read order matches Save.
    /// </summary>
    public override void Load(ActionLoader loader)
    {
        shakeMag = loader.LoadFloat();
        shakeDuration = loader.LoadFloat();
        shakeCnt = loader.LoadInt();
        rotate = loader.LoadFloat();

    }

    public override void Save(ActionLoader loader)
    {
        loader.SaveFloat(shakeMag);
        loader.SaveFloat(shakeDuration);
        loader.SaveInt(shakeCnt);
        loader.SaveFloat(rotate);
    }


    #endregion
}
