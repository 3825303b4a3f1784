using UnityEngine;

/// <summary>
/// Turns what the camera it sits on shows grey (the player is dead): the grey fades in over
/// mGradientTime seconds after it is added, enabled or restarted.
/// </summary>
public class GreyScreen : MonoBehaviour
{
    public float mGradientTime = 1f;

    Material mMaterial;
    float mStartTime;

    void Awake()
    {
        mMaterial = new Material(Shader.Find("Hidden/GreyScreen"));
        ReStart();
    }

    void OnEnable()
    {
        mStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>Fades the grey in again from none.</summary>
    public void ReStart()
    {
        enabled = true;
        mStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>How grey the picture is now, from 0 to 1.</summary>
    float Amount
    {
        get { return mGradientTime <= 0f ? 1f : Mathf.Clamp01((Time.realtimeSinceStartup - mStartTime) / mGradientTime); }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        mMaterial.SetFloat("_Amount", Amount);
        Graphics.Blit(source, destination, mMaterial);
    }

    /// <summary>Takes the grey off the camera.</summary>
    public void Destroy()
    {
        Object.Destroy(this);
    }
}
