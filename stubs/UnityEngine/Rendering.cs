// Stands in for the Unity engine (no Unity here): cameras, renderers, meshes, materials, shaders, textures — plain holders; a camera renders a blank frame (nothing is drawn) between its callbacks, and a texture encodes to a real PNG.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Engine rendering types kept as plain holders: cameras sit in one static list and do their
    /// viewport and ray maths from their transform and the screen size, materials keep their
    /// properties in a dictionary keyed by name, and textures keep a pixel array that is made only
    /// when first needed.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, ETC_RGB4 = 34, PVRTC_RGBA4 = 33 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        public delegate void CameraCallback(Camera cam);
        public static CameraCallback onPreCull, onPreRender, onPostRender;

        public Camera() { cameras.Add(this); }
        public static Camera main
        {
            get { foreach (Camera c in cameras) if (c && c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c; return null; }
        }
        /// <summary>
        /// Always gives main in this stub, unlike Unity, where it is the camera now rendering and
        /// null outside rendering.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return cameras.FindAll(c => c && c.isActiveAndEnabled).ToArray(); } }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        /// <summary>
        /// Setting aspect is ignored in this stub, unlike Unity, where a set value replaces the
        /// screen ratio until it is reset.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Setting pixelRect is ignored here, unlike Unity, where it changes rect.
        /// </summary>
        public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } set { } }
        public RenderTexture targetTexture { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; } = true;
        Matrix4x4? projection;
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (projection.HasValue) return projection.Value;
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                float h = orthographicSize, w = h * aspect;
                return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
            }
            set { projection = value; }
        }
        public Matrix4x4 worldToCameraMatrix { get { return transform.worldToLocalMatrix; } }
        public Matrix4x4 cameraToWorldMatrix { get { return transform.localToWorldMatrix; } }

        // Nothing is drawn (the renderer is not rebuilt): a render is a blank frame, with the camera callbacks around it.
        public void Render() { onPreCull?.Invoke(this); onPreRender?.Invoke(this); onPostRender?.Invoke(this); }
        // Each frame's render: every active camera, from the lowest depth up.
        internal static void RenderAll()
        {
            Camera[] all = allCameras;
            Array.Sort(all, (a, b) => a.depth.CompareTo(b.depth));
            foreach (Camera c in all) EngineLoop.Safe(c.Render);
        }

        // A simple pinhole (or orthographic) projection with the camera looking along its forward axis.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * l.z;
            float halfW = halfH * aspect;
            if (halfH == 0f) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(0.5f + l.x / (2f * halfW), 0.5f + l.y / (2f * halfH), l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
            float halfW = halfH * aspect;
            var l = new Vector3((v.x - 0.5f) * 2f * halfW, (v.y - 0.5f) * 2f * halfH, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, 1f));
            Vector3 origin = orthographic ? ViewportToWorldPoint(new Vector3(v.x, v.y, 0f)) : transform.position;
            return new Ray(origin, orthographic ? transform.forward : far - origin);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        /// <summary>
        /// Returns a new shader for any name, unlike Unity, which returns null when no shader has
        /// that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1; return id; }
        public static void SetGlobalVector(string name, Vector4 v) { globals[name] = v; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); renderQueue = source.renderQueue; name = source.name; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return props.TryGetValue("_MainTex#scale", out object o) ? (Vector2)o : Vector2.one; } set { props["_MainTex#scale"] = value; } }
        static string Key(int id) { return "#" + id; }
        /// <summary>
        /// True only once a value was set under this exact key, and int IDs use other keys than
        /// names; in Unity both ask whether the shader has the property.
        /// </summary>
        public bool HasProperty(string name) { return props.ContainsKey(name); }
        public bool HasProperty(int id) { return props.ContainsKey(Key(id)); }
        public void SetColor(string name, Color c) { props[name] = c; }
        public void SetColor(int id, Color c) { props[Key(id)] = c; }
        public Color GetColor(string name) { return props.TryGetValue(name, out object o) && o is Color c ? c : Color.white; }
        public void SetFloat(string name, float f) { props[name] = f; }
        public float GetFloat(string name) { return props.TryGetValue(name, out object o) && o is float f ? f : 0f; }
        public void SetInt(string name, int v) { props[name] = (float)v; }
        public void SetVector(string name, Vector4 v) { props[name] = v; }
        public void SetTexture(string name, Texture t) { props[name] = t; }
        public void SetTexture(int id, Texture t) { props[Key(id)] = t; }
        public Texture GetTexture(string name) { return props.TryGetValue(name, out object o) ? o as Texture : null; }
        public Texture GetTexture(int id) { return GetTexture(Key(id)); }
        public void SetTextureOffset(string name, Vector2 v) { props[name + "#offset"] = v; }
        public Vector2 GetTextureOffset(string name) { return props.TryGetValue(name + "#offset", out object o) ? (Vector2)o : Vector2.zero; }
        public void SetPass(int pass) { }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixelData;
        Color[] pixels { get { return pixelData ?? (pixelData = new Color[Math.Max(0, width * height)]); } }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
        }
        public TextureFormat format { get; private set; }
        public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : Color.clear; }
        /// <summary>
        /// Takes the nearest pixel with no blending, and coordinates outside the texture give clear
        /// rather than wrapping by wrapMode as in Unity.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * width), (int)(v * height)); }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public void Apply() { }
        public bool Resize(int w, int h) { width = w; height = h; pixelData = null; return true; }
        /// <summary>
        /// Copies nothing in this stub, unlike Unity, which reads the pixels from the active render
        /// target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        // Shelf packing: textures go left to right in rows; returns each one's place in UV space, in input order.
        public Rect[] PackTextures(Texture2D[] textures, int padding) { return PackTextures(textures, padding, 2048); }
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            int size = 1;
            var places = new (int x, int y)[textures.Length];
            while (true)
            {
                int x = 0, y = 0, row = 0; bool fits = true;
                for (int i = 0; i < textures.Length && fits; i++)
                {
                    int w = textures[i] != null ? textures[i].width : 0, h = textures[i] != null ? textures[i].height : 0;
                    if (x + w > size) { x = 0; y += row + padding; row = 0; }
                    if (w > size || y + h > size) fits = false;
                    places[i] = (x, y); x += w + padding; row = Math.Max(row, h);
                }
                if (fits || size >= maximumAtlasSize) break;
                size *= 2;
            }
            Resize(size, size);
            var rects = new Rect[textures.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                Texture2D t = textures[i];
                if (t == null) continue;
                if (t.pixelData != null)
                    for (int py = 0; py < t.height; py++) for (int px = 0; px < t.width; px++) SetPixel(places[i].x + px, places[i].y + py, t.GetPixel(px, py));
                rects[i] = new Rect((float)places[i].x / size, (float)places[i].y / size, (float)t.width / size, (float)t.height / size);
            }
            return rects;
        }
        // Nothing is decoded: a PNG gives its size from its header and the pixels stay blank.
        public bool LoadImage(byte[] data)
        {
            // A JPEG gives false here, though Unity's LoadImage also reads JPEG.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') return false;
            Resize((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
            return true;
        }
        // The pixels as a PNG (Unity's rows go up from the bottom, a PNG's down), written by the BigGustave package.
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
            var png = BigGustave.PngBuilder.Create(width, height, alpha);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = GetPixel(x, height - 1 - y);
                    png.SetPixel(new BigGustave.Pixel(Byte(c.r), Byte(c.g), Byte(c.b), alpha ? Byte(c.a) : (byte)255, false), x, y);
                }
            var bytes = new System.IO.MemoryStream();
            png.Save(bytes);
            return bytes.ToArray();
        }
        static byte Byte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public int depth { get; set; }
        public static RenderTexture active { get; set; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        /// <summary>
        /// pixelsPerUnit is ignored in this stub, while Unity uses it to size the sprite in world
        /// units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" }; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        /// <summary>
        /// Setting vertices leaves bounds as they were here, unlike Unity, which recalculates them.
        /// </summary>
        public Bounds bounds { get; set; }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        /// <summary>
        /// material and sharedMaterial give the same object here, while Unity's material getter
        /// first makes a copy for this renderer.
        /// </summary>
        public Material material { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }
        public int sortingOrder { get; set; }
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool useLightProbes { get; set; }
        public Rendering.LightProbeUsage lightProbeUsage { get; set; } = Rendering.LightProbeUsage.BlendProbes;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; } = Rendering.ReflectionProbeUsage.BlendProbes;
        /// <summary>
        /// Always an empty box at the position, unlike Unity, which gives the world bounds of the
        /// drawn geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public bool updateWhenOffscreen { get; set; }
        public bool skinnedMotionVectors { get; set; } = true;
        public SkinQuality quality { get; set; }
    }
    public class TrailRenderer : Renderer { public float time { get; set; } = 5f; }
    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }
    public sealed class Light : Behaviour { }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static Rendering.AmbientMode ambientMode { get; set; }
    }

    // Immediate-mode drawing: nothing is drawn; the matrices set are kept.
    public static class GL
    {
        public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1, LINE_STRIP = 2;
        static readonly Stack<Matrix4x4> stack = new Stack<Matrix4x4>();
        public static Matrix4x4 modelview { get; set; } = Matrix4x4.identity;
        static Matrix4x4 projection = Matrix4x4.identity;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void PushMatrix() { stack.Push(modelview); stack.Push(projection); }
        public static void PopMatrix() { if (stack.Count >= 2) { projection = stack.Pop(); modelview = stack.Pop(); } }
        public static void LoadProjectionMatrix(Matrix4x4 mat) { projection = mat; }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which draws source into dest through the
        /// material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
    public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2 }
    public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
}
