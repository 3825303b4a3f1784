/*
 * Sits beside a CameraController, which adds it on wake, caches that controller in Start and
 * exposes a static auto-control switch.
 */
using UnityEngine;

/// <summary>
/// 镜头自动变换的组件
/// </summary>
[RequireComponent(typeof (CameraController))]
public class CameraAutoControl : MonoBehaviour
{
    private CameraController _mController;

    public static bool autoControlEnable = true;

    private void Start()
    {
        _mController = GetComponent<CameraController>();
    }


    private void Update()
    {
    }
}
