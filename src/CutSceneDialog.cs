using System;
using UnityEngine;

/// <summary>
/// One line of a cut scene's dialog, shown by CutScene.DoNextDialog: its text and voice, how long
/// it stays, the camera to cut to and the animator state the speaking actor crosses into.
/// </summary>
[Serializable]
public class CutSceneDialog
{
    public string content;
    public AudioClip clip;
    public float duration;
    public Camera cam;
    /// <summary>
    /// The speaking CutSceneActor, or null.
    /// </summary>
    public MonoBehaviour actor;
    public string actorAnimState;
    public float transitDuration;
    public float transitTargetPercent;
}
