/*
 * Hides a limb by collapsing its bone to zero scale, turns on blood and spawns a detached copy of
 * the limb at the bone's pose. Disabling the component restores the limb and hides the template
 * again.
 */
using UnityEngine;

public class AvatarDismember : MonoBehaviour
{
    public GameObject offObject;
    public GameObject bloodObject;
    public GameObject breakBone;

    bool _dismembered = false;

    public void Dismember()
    {
        // Only the first call after each enable has an effect, because OnEnable clears the flag.
        if (_dismembered)
            return;

        GameObject go = GameObject.Instantiate(offObject);
        go.transform.position = breakBone.transform.position;
        go.transform.rotation = breakBone.transform.rotation;
        breakBone.transform.localScale = Vector3.zero;
        bloodObject.SetActive(true);
        go.SetActive(true);
        _dismembered = true;
    }

    void LateUpdate()
    {
        if (_dismembered)
        {
            // The zero scale is reapplied every frame so that scale written earlier in the frame,
            // such as by animation, cannot bring the bone back.
            breakBone.transform.localScale = Vector3.zero;
        }
    }

    void OnEnable()
    {
        _dismembered = false;
    }

    void OnDisable()
    {
        breakBone.transform.localScale = Vector3.one;
        bloodObject.SetActive(false);
        offObject.transform.position = transform.position;
        offObject.SetActive(false);
    }
}
