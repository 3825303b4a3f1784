/*
 * Plain settings record for one material layer: its index, its shader, and flags for additive
 * blending and for reusing the base colour or texture.
 */
using UnityEngine;


public class AvatarMeshMaterialLayer
{
    public const int baseLayer = 0;
    public int index;
    public Shader shader;
    public bool additive;
    public bool baseColor;
    public bool baseTexture;
    internal bool isActive;

    public bool GetActive()
    {
        return isActive;
    }

    public AvatarMeshMaterialLayer(int idx, Shader s, bool isAdditive = false, bool useBaseColor = false, bool useBaseTexture = false)
    {
        if (s == null)
        {
            // A null shader is only logged, and the layer is still built with it.
            Debug.LogError("No shader on layer " + idx);
        }
        index = idx;
        shader = s;
        additive = isAdditive;
        isActive = false;
        baseColor = useBaseColor;
        baseTexture = useBaseTexture;
    }
}
