using UnityEngine;

/// <summary>
/// The bloom of the main camera: the quality setting turns it on and off (GameClient.SetQuality).
/// </summary>
public class MainCameraEffect : MonoBehaviour
{
}
