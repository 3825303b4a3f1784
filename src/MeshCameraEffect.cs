using UnityEngine;

/// <summary>
/// The effects of the UI model camera; a window that shows a model plainly closes them all.
/// </summary>
public class MeshCameraEffect : MonoBehaviour
{
    public void CloseAllEfffect()
    {
        enabled = false;
    }
}
