/*
 * On each UICamera custom input pass, raycasts from the mouse position through the current UI
 * camera and stores the hit collider's GameObject in rayHitObj. UISkillJoystick reads that value
 * to detect the cancel button.
 */
using UnityEngine;

public class UISklBtnRaycast : MonoBehaviour
{
    [HideInInspector]
    public GameObject rayHitObj = null;

    Ray ray;
    RaycastHit lastHit;

    void Start()
    {
        UICamera.onCustomInput += ProcessInput;
    }

    void ProcessInput()
    {
        // Reset first, so every early return leaves null.
        rayHitObj = null;

        Vector3 pos = Input.mousePosition;
        Camera cam = UICamera.currentCamera;
        if (cam == null)    return;

        Vector3 vp = cam.ScreenToViewportPoint(pos);
        if (float.IsNaN(vp.x) || float.IsNaN(vp.y))   return;

        // Positions outside the camera's viewport are ignored.
        if (vp.x < 0.0f || vp.x > 1.0f || vp.y < 0.0f || vp.y > 1.0f)  return;

        ray = cam.ScreenPointToRay(pos);
        if (UICamera.current == null) return;
        // Only layers that the camera renders and that UICamera accepts are hit. The range is
        // rangeDistance when positive, otherwise the span between the clip planes.
        int mask = cam.cullingMask & (int)UICamera.current.eventReceiverMask;
        float range = UICamera.current.rangeDistance > 0f ? UICamera.current.rangeDistance : cam.farClipPlane - cam.nearClipPlane;

        if (Physics.Raycast(ray, out lastHit, range, mask))
        {
            rayHitObj = lastHit.collider.gameObject;
        }
    }
}
