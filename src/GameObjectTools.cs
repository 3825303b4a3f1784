/*
 * Static helpers for Unity scene objects. They destroy objects and their children, build
 * slash-separated name paths and find objects by those paths, reparent objects with an optional
 * reset of transform and layer, size a UIWidget to its parent UIGrid's cells, and capture the
 * screen or a camera into textures. Find and FindChild compare strings built by GetPath, so they
 * depend on its format: names joined by "/", root first, with no leading slash.
 */
using System;
using UnityEngine;

public static class GameObjectTools
{
    #region GameObject
    /// <summary>
    /// 把物体从场景中删除
    /// </summary>
    /// <param name="gameObject"></param>
    public static void Destroy(GameObject gameObject)
    {
        // Unity destroys the object at the end of the current frame, so it stays in the hierarchy
        // until then.
        UnityEngine.Object.Destroy(gameObject);
    }

    /// <summary>
    /// 删除Transform所在的物体
    /// </summary>
    /// <param name="transform"></param>
    public static void Destroy(Transform transform)
    {
        Destroy(transform.gameObject);
    }

    /// <summary>
    /// 把某个物体的子物体全部删除
    /// </summary>
    /// <param name="parent"></param>
    public static void DestroyChildren(GameObject parent)
    {
        DestroyChildren(parent.transform);
    }

    /// <summary>
    /// 把某个物体的子物体全部删除
    /// </summary>
    /// <param name="parent"></param>
    public static void DestroyChildren(Transform parent)
    {
        // Counting down keeps indices valid even if children leave the hierarchy during the loop.
        // Destroy is deferred, so childCount does not drop within this frame.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(i));
        }
    }

    /// <summary>
    /// 获取物体的路径
    /// </summary>
    /// <param name="gameObject"></param>
    /// <returns></returns>
    public static string GetPath(GameObject gameObject)
    {
        return GetPath(gameObject.transform);
    }

    /// <summary>
    /// 获取物体的路径
    /// </summary>
    /// <param name="transform"></param>
    /// <returns></returns>
    public static string GetPath(Transform transform)
    {
        string path;
        // Walks up to the scene root, prepending each name. For example, C under B under A gives
        // "A/B/C".
        path = transform.name;
        while (transform.parent != null)
        {
            transform = transform.parent;
            path = transform.name + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// 寻找场景物体
    /// </summary>
    /// <param name="path">查找用的路径 不需要首个斜杆</param>
    /// <returns></returns>
    public static GameObject Find(string path)
    {
        // A single-segment path goes straight to GameObject.Find, which only finds active objects.
        string[] patharr = path.Split('/');
        if (patharr.Length == 1)
            return GameObject.Find(path);

        string root = patharr[0];
        GameObject rootgo = GameObject.Find(root);
        // For "Root/Panel/Button", the root is "Root" and "Panel/Button" is matched below it.
        if (rootgo == null) return null;

        //截去第一个字符串
        return FindChild(rootgo, path.Substring(root.Length + 1));
    }

    /// <summary>
    /// 按相对路径寻找子物体
    /// </summary>
    /// <returns></returns>
    public static Transform FindChild(Transform root, string path)
    {
        // The list includes inactive descendants and the root itself, which the loop skips.
        Transform[] paths = root.GetComponentsInChildren<Transform>(true);
        string rootpath = GetPath(root);

        foreach (Transform transform in paths)
        {
            if (transform == root)
                continue;
            string p = GetPath(transform);
            // Removes the root's path plus its slash. For example, root "Root" and child
            // "Root/Panel/Button" give "Panel/Button". Each candidate rebuilds its full path up to
            // the scene root, so the cost grows with depth times the number of descendants.
            p = p.Substring(rootpath.Length + 1);
            // If several descendants share the same relative path, the first in
            // GetComponentsInChildren order is returned.
            if (p == path)
            {
                return transform;
            }
        }

        return null;
    }

    public static GameObject FindChild(GameObject root, string path)
    {
        Transform t = FindChild(root.transform, path);
        return t != null ? t.gameObject : null;
    }

    /// <summary>
    /// 添加子物体
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="go"></param>
    /// <param name="reset">是否重置位置旋转和缩放</param>
    public static void AddChild(GameObject parent, GameObject go, bool reset = false)
    {
        // Unity's bool conversion also treats destroyed objects as missing.
        if (!parent || !go)
            return;

        // Setting parent this way keeps the world pose, so the local values change.
        go.transform.parent = parent.transform;
        if (reset)
        {
            // A reset zeroes the local transform and copies the parent's layer to the whole
            // subtree. Without a reset, the layer is left as it was.
            InitializeTranform(go.transform);
            SetLayerRecursively(go, parent.layer);
        }
    }

    /// <summary>
    /// 得到或创建子物体
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="childName"></param>
    /// <returns></returns>
    public static GameObject GetOrCreateChild(GameObject parent, string childName)
    {
        // Transform.Find matches a direct child by name, or a relative path containing slashes.
        Transform chlidTransform = parent.transform.Find(childName);
        if (!chlidTransform)
        {
            // The new object is reparented with its world pose kept, so its local values are zero
            // only when the parent sits at the origin.
            chlidTransform = new GameObject(childName).transform;
            chlidTransform.parent = parent.transform;
        }
        return chlidTransform.gameObject;
    }

    /// <summary>
    /// 初始化一个transform
    /// </summary>
    /// <param name="trans"></param>
    public static void InitializeTranform(Transform trans)
    {
        if (!trans)
            return;

        // These values are relative to the parent, so the object takes the parent's pose.
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    /// <summary>
    /// 更改整个物体所有子物体GameObject的层
    /// </summary>
    /// <param name="go"></param>
    /// <param name="layer"></param>
    public static void SetLayerRecursively(GameObject go, int layer)
    {
        if (!go)
            return;

        // Includes inactive descendants and the object itself.
        Transform[] trans = go.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trans)
        {
            t.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// 摧毁gameobject列表
    /// </summary>
    /// <param name="objects"></param>
    public static void DestroyObjects(GameObject[] objects)
    {
        foreach (GameObject obj in objects)
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    /// <summary>
    /// 清除子节点数据，可选包含非激活状态
    /// </summary>
    /// <param name="go"></param>
    public static void ClearChildObjects(GameObject go, bool includeInactive = false)
    {
        // A delay of 0 destroys the children at the end of the current frame.
        ClearChildObjects(go, 0.0f, includeInactive);
    }

    /// <summary>
    /// 清除子节点数据，按时间设置，可选包含非激活状态
    /// </summary>
    /// <param name="go"></param>
    /// <param name="t"></param>
    public static void ClearChildObjects(GameObject go, float t, bool includeInactive = false)
    {
        if (!go)
            return;

        // The first entry is the object itself, which is why the loop starts at index 1. With
        // includeInactive false, inactive children and their subtrees are left alone.
        Transform[] trans = go.GetComponentsInChildren<Transform>(includeInactive);
        if (trans.Length > 1)
        {
            for (int ix = 1; ix < trans.Length; ++ix)
            {
                // Detaching removes each child from the hierarchy at once, even though Destroy
                // runs later or after t seconds. Grandchildren are also listed, so each one is
                // detached and destroyed on its own.
                trans[ix].parent = null;
                UnityEngine.Object.Destroy(trans[ix].gameObject, t);
            }
        }
    }

    public static void ResizeWidgetViaParentGrid(GameObject go)
    {
        if (go.transform.parent == null)
            return;

        UIGrid grid = go.transform.parent.GetComponent<UIGrid>();
        if (grid != null)
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            if (widget != null)
            {
                // The cast truncates the grid's float cell size. For example, 80.6 becomes 80.
                widget.width = (int)grid.cellWidth;
                widget.height = (int)grid.cellHeight;
            }
        }
    }

    public static GameObject FindChildByName(GameObject root, string name)
    {
        if (root == null)
            return null;
        // Searches only active objects, starting with the root itself. The first match in
        // depth-first order wins.
        Transform[] childrenTransforms = root.GetComponentsInChildren<Transform>();
        foreach (Transform transform in childrenTransforms)
        {
            if (transform.name == name)
            {
                return transform.gameObject;
            }
        }
        return null;
    }

    public static GameObject GetRootObject(GameObject go)
    {
        if (go == null)
            return null;
        Transform root = go.transform;
        Transform currentParent = go.transform.parent;
        // Climbs parents until one is null. The last transform reached is the scene root, or the
        // object itself if it has no parent.
        while (true)
        {
            if (currentParent == null)
            {
                return root.gameObject;
            }
            else
            {
                root = currentParent;
                currentParent = currentParent.transform.parent;
            }
        }
    }

    public static void SetParent(GameObject go, GameObject parent, bool keepLocal = false)
    {
        // With keepLocal, the local position, rotation and scale are restored after reparenting,
        // so the object keeps its offsets relative to the new parent. Without it, the world pose
        // is kept.
        if (keepLocal)
        {
            Vector3 localPosition = go.transform.localPosition;
            Quaternion localRotation = go.transform.localRotation;
            Vector3 localScale = go.transform.localScale;
            go.transform.parent = parent.transform;
            go.transform.localPosition = localPosition;
            go.transform.localRotation = localRotation;
            go.transform.localScale = localScale;
        }
        else
        {
            go.transform.parent = parent.transform;
        }
    }
    #endregion


    #region Texture2D
    /// <summary>
    /// 根据分辨率截一张图
    /// </summary>
    /// <param name="scale">范围[0, 1]</param>
    /// <returns></returns>
    public static Texture2D CaptureScreen(float scale)
    {
        // Clamping keeps the output size no larger than the screen.
        scale = Mathf.Clamp01(scale);

        Rect r = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        // Rounds up. For example, a width of 1920 at scale 0.5 gives 960.
        int w = Mathf.CeilToInt(Screen.width * scale);
        int h = Mathf.CeilToInt(Screen.height * scale);

        // ReadPixels copies from whatever render target is active when it is called.
        tex.ReadPixels(r, 0, 0);
        tex.Apply();

        if (scale == 1)
        {
            return tex;
        }
                
        Texture2D tex_new = new Texture2D(w, h, TextureFormat.RGB24, false);
        for (int y = 0; y < h; ++y)
        {
            for (int x = 0; x < w; ++x)
            {
                // Nearest-neighbour sampling: output pixel x reads source pixel x/scale,
                // truncated. At scale 0.5, x=3 reads source x=6.
                Color col = tex.GetPixel((int)(x / scale), (int)(y / scale));

                tex_new.SetPixel(x, y, col);
            }
        }

        tex_new.Apply();

        // Only the scaled copy is returned, so the full-size capture is freed. The caller owns the
        // returned texture.
        UnityEngine.Object.Destroy(tex);

        return tex_new;
    }

    /// <summary>
    /// 根据相机和相机截图范围截取一张图
    /// </summary>
    /// <param name="target"></param>
    /// <param name="rect"></param>
    /// <returns></returns>
    public static Texture2D CaptureCamera(Camera target, Rect rect)
    {
        // The current active render texture is saved so it can be restored after the read.
        RenderTexture current = RenderTexture.active;

        // 创建一个和预期捕捉到的图像一样大小的RenderTexture  
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 24);

        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        target.targetTexture = rt;
        // Render draws the camera into rt right away instead of waiting for the normal render
        // loop.
        target.Render();

        // 激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        // 重置相关参数  
        target.targetTexture = null;
        // Restores the camera target and the active render texture, so later rendering is
        // unaffected.
        RenderTexture.active = current;
        UnityEngine.Object.Destroy(rt);

        return screenShot;
    }

    #endregion

    /// <summary>
    /// 查找某个对象下的子对象名称，并设置其是否显示
    /// </summary>
    /// <param name="go"></param>
    /// <param name="name"></param>
    /// <param name="active"></param>
    public static void FindAndSetActive(GameObject go, string name, bool active)
    {
        // Searches direct children by name, or by a relative path. Nothing happens when no match
        // is found.
        Transform tr = go.transform.Find(name);
        if (tr)
        {
            tr.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// 获得某类型的component，如果不存在添加一个
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static T GetOrAddComponent<T>(GameObject obj) where T : Component
    {
        T t = obj.GetComponent<T>();
        // Uses Unity's null check, so a destroyed component also leads to a new one being added.
        if (t == null)
            t = obj.AddComponent<T>();
        return t;
    }
}
