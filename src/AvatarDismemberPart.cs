/*
 * Detached limb piece that is launched upward with a spin. It fades once it comes to rest after
 * activeTime and destroys itself activeTime + fadeTime seconds after it starts.
 */
using UnityEngine;

public class AvatarDismemberPart : MonoBehaviour
{
    public SkinnedMeshRenderer rFade;
    public Rigidbody rigid;
    public float fly;
    public float torque;

    public float activeTime = 5f;
    public float fadeTime = 2f;

    float elapsedTime = 0f;
    bool  fade = false;

    void Start()
    {
        rigid.AddForce(Vector3.up * fly, ForceMode.VelocityChange);
        rigid.AddTorque(Vector3.left * torque, ForceMode.VelocityChange);
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        if (activeTime < elapsedTime)
        {
            if (rigid.velocity.magnitude < 0.1f)
            {
                fade = true;
            }
        }

        if (fade)
        {
            // With activeTime 5 and fadeTime 2, Blend is 0.5 at 6 s and 0 at 7 s, when the piece
            // is destroyed. A piece that is still moving is destroyed without fading.
            rFade.material.SetFloat("Blend", 1f - (elapsedTime - activeTime) / fadeTime);
        }

        if (elapsedTime > fadeTime + activeTime)
        {
            Destroy(gameObject);
        }
    }
}
