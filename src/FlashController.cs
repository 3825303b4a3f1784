/*
 * Pushes Brightness into the texture material's _Brightness float each time the component is
 * enabled, skipping a missing texture or material.
 */
using UnityEngine;

public class FlashController : MonoBehaviour {
    public UITexture Texture;
    public float Brightness;
    void OnEnable()
    {
        SetTextureBrightness();
    }
    void Update()
    {
    }

    void SetTextureBrightness()
    {
        if (Texture != null && Texture.material != null)
        {
            Texture.material.SetFloat("_Brightness", Brightness);
        }
    }
}
