using UnityEngine;

/// <summary>
/// Makes a camera draw into a render texture the size of a UI texture and shows it there
/// (UIHelper.RenderToTexture); Init again binds it to another UI texture.
/// </summary>
public class RenderToUITexture : MonoBehaviour
{
    private Camera mCamera;
    private UITexture mTexture;
    private RenderTexture mRenderTexture;

    public void Init(Camera camera, UITexture texture)
    {
        mCamera = camera;
        mTexture = texture;
        if (mRenderTexture == null || mRenderTexture.width != texture.width || mRenderTexture.height != texture.height)
        {
            mRenderTexture = new RenderTexture(texture.width, texture.height, 24);
        }
        mCamera.targetTexture = mRenderTexture;
        mCamera.enabled = true;
        mTexture.mainTexture = mRenderTexture;
    }

    void OnDestroy()
    {
        if (mCamera != null && mCamera.targetTexture == mRenderTexture) mCamera.targetTexture = null;
        if (mTexture != null && mTexture.mainTexture == mRenderTexture) mTexture.mainTexture = null;
    }
}
