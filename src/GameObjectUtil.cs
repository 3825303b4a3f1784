/*
 * Captures the screen or a camera into a Texture2D, plus small GameObject helpers. CaptureScreen
 * copies the whole screen and, for a scale below 1, crops a centered window out of it.
 * CaptureCamera renders one camera into a temporary render texture and reads it into the static
 * mScreenTex, which later calls reuse and overwrite.
 */
using UnityEngine;

public static class GameObjectUtil
{
    /// <summary>
    /// Reused by CaptureCamera while the requested size stays the same, so every caller gets this
    /// same instance back.
    /// </summary>
    public static Texture2D mScreenTex;

    /// <summary>
    /// 截取屏幕
    /// @param scale 0~1
    /// </summary>
    static public Texture2D CaptureScreen(float scale , int offsetX = 0 ,int offsetY = 0)
    {
        scale = Mathf.Clamp01(scale);
        Rect full = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D full_texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // Crop size. For example, 1920x1080 at scale 0.5 gives 960x540, with startX 480 and startY
        // 270 below.
        int width = Mathf.CeilToInt(Screen.width * scale);
        int height = Mathf.CeilToInt(Screen.height * scale);
        full_texture.ReadPixels(full, 0, 0);
        full_texture.Apply();
        // At scale 1 the caller receives the full texture and owns it. Otherwise it is destroyed
        // once the crop is copied.
        if (scale == 1)
            return full_texture;
        Texture2D scaled_texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        Color[] full_texture_pixels = full_texture.GetPixels();
        int startX = Screen.width / 2 - width / 2;
        int startY = Screen.height / 2 - height / 2;
        //截取屏幕中心区域
        for (int row = 0; row < height; row++)
        {
            for (int col = 0; col < width; col++)
            {
                // GetPixels is row-major from the bottom-left, so pixel (x, y) sits at
                // Screen.width * y + x. offsetX and offsetY shift the centered window.
                Color color = full_texture_pixels[Screen.width * (startY + row + offsetY) + (startX + col + offsetX)];
                scaled_texture.SetPixel(col, row, color);
            }
        }
        scaled_texture.Apply();
        GameObject.Destroy(full_texture);
        return scaled_texture;
    }

    /// <summary>
    /// 摄像机截图
    /// @param target 指定截屏的摄像机
    /// @param rect 截屏的矩形
    /// </summary>
    static public Texture2D CaptureCamera(Camera target, Rect rect)
    {
        //将照相机的内容拷贝到纹理图片里
        RenderTexture currentActiveRT = RenderTexture.active;
        // The previously active render texture is saved above so it can be restored after reading.
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 24);
        target.targetTexture = rt;
        target.Render();

        RenderTexture.active = rt;

        //第一个参数要截取的矩形，范围在0至width-1 , 0至height-1.
        if (mScreenTex == null || mScreenTex.width != (int)rect.width || mScreenTex.height != (int)rect.height)
        {
            mScreenTex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        }
        // ReadPixels reads from RenderTexture.active, which is why rt was made active first.
        mScreenTex.ReadPixels(rect, 0, 0);
        mScreenTex.Apply();

        // The camera is detached and the old target restored before rt is destroyed, so neither
        // points at a destroyed texture.
        target.targetTexture = null;
        RenderTexture.active = currentActiveRT;
        GameObject.Destroy(rt);
        return mScreenTex;
    }

    //有所输入类型的对象生成方法
    static public T CreateGameobjectWithT<T>() where T : Component
    {
        GameObject go = new GameObject();
        return go.AddComponent<T>();
    }

    //获得模型大小，会遍历所有Mesh,会导致遍历所有顶点数据，要慎用
    public static Vector3 GetMeshSize(this GameObject g)
    {
        // Returns the per-axis maximum of each mesh's local bounds, including inactive children.
        // This is not a combined bound and ignores transform scale. Meshes sized 1x4x2 and 3x1x1
        // give 3x4x2, and no meshes give zero.
        float x = 0;
        float y = 0;
        float z = 0;

        Vector3 size = Vector3.zero;
        foreach (MeshFilter component in g.GetComponentsInChildren<MeshFilter>(true))
        {
            size = component.sharedMesh.bounds.size;
            x = Mathf.Max(x, size.x);
            y = Mathf.Max(y, size.y);
            z = Mathf.Max(z, size.z);
        }

        size = new Vector3(x, y, z);
        return size;
    }
}
