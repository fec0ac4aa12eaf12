// Stand-in for UnityEngine (engine core): cameras, canvases, lights, renderers, materials, textures, sprites, written from the game's calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public class CanvasGroup : Behaviour
    {
        private float a = 1f;

        public float alpha
        {
            get => a;
            set => a = Mathf.Clamp01(value);
        }

        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public float planeDistance { get; set; } = 100f;
        public Camera worldCamera { get; set; }

        // The engine sizes a root screen-space canvas to the screen.
        private void Update()
        {
            if (renderMode != RenderMode.WorldSpace && transform is RectTransform rect && transform.parent?.GetComponentInParent<Canvas>() == null)
                rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // The first enabled camera, on an active object, tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Only the clear is done: a solid-colour camera leaves its background colour in its target.
        public void Render()
        {
            if (targetTexture != null)
            {
                targetTexture.clearColor = clearFlags == CameraClearFlags.SolidColor ? backgroundColor : Color.black;
            }
        }

        private float Aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hy = orthographic ? orthographicSize : p.z * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            if (MathF.Abs(hy) < 1e-8f)
            {
                hy = 1e-8f;
            }
            return new Vector3(0.5f + p.x / (hy * Aspect) / 2f, 0.5f + p.y / hy / 2f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        // The ray starts on the near plane.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float sx = pixelWidth > 0 ? pos.x / pixelWidth * 2f - 1f : 0f;
            float sy = pixelHeight > 0 ? pos.y / pixelHeight * 2f - 1f : 0f;
            Quaternion r = transform.rotation;
            if (orthographic)
            {
                Vector3 o = new Vector3(sx * orthographicSize * Aspect, sy * orthographicSize, nearClipPlane);
                return new Ray(transform.position + r * o, r * Vector3.forward);
            }
            float hy = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            Vector3 d = new Vector3(sx * hy * Aspect, sy * hy, 1f);
            return new Ray(transform.position + r * (d * nearClipPlane), r * d);
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public Color color { get; set; } = Color.white;
    }

    public class Shader : Object
    {
    }

    // Keeps every property value by name.
    public class Material : Object
    {
        private readonly Dictionary<string, object> props = new Dictionary<string, object>();
        private readonly HashSet<string> keywords = new HashSet<string>();

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            props = new Dictionary<string, object>(source.props);
            keywords = new HashSet<string>(source.keywords);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => props.TryGetValue("_MainTex", out object t) ? (Texture)t : null;
            set => SetTexture("_MainTex", value);
        }

        /// <summary>
        /// True only for names set on this material; Unity answers from the shader, so a property
        /// the shader declares counts even before it is set.
        /// </summary>
        public bool HasProperty(string name) => props.ContainsKey(name);

        private T Get<T>(string name) => props.TryGetValue(name, out object v) && v is T t ? t : default;

        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is int i ? i : Get<float>(name);
        public void SetInt(string name, int value) => props[name] = (float)value;
        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => Get<Color>(name);
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public Vector4 GetVector(string name) => Get<Vector4>(name);
        public void SetTexture(string name, Texture value) => props[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => props[name + "_ST.offset"] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public class Renderer : Component
    {
        private Material[] mats = new Material[0];

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set
            {
                mats = new[] { value };
                own = false;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])mats.Clone();
            set
            {
                mats = (Material[])value.Clone();
                own = false;
            }
        }

        // The first read gives this renderer its own copies of its materials.
        private bool own;

        public Material[] materials
        {
            get
            {
                if (!own)
                {
                    // The copies keep the source's name, unlike Unity, where an instanced material
                    // gets " (Instance)" added to its name.
                    mats = Array.ConvertAll(mats, m => m != null ? new Material(m) : null);
                    own = true;
                }
                return (Material[])mats.Clone();
            }
            set
            {
                mats = (Material[])value.Clone();
                own = true;
            }
        }

        public Material material
        {
            get
            {
                Material[] m = materials;
                return m.Length > 0 ? m[0] : null;
            }
            set => materials = new[] { value };
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        internal Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // The format and mip chain are ignored, so pixels keep their full Color with alpha
            // even for RGB24, where Unity gives back alpha 1.
            Resize(width, height);
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        private void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped in this stub, while Unity clamps or repeats
        /// them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        /// <summary>
        /// Unity uploads the pixel changes to the GPU here; this stub keeps pixels only in its
        /// array, so there is nothing to upload.
        /// </summary>
        public void Apply()
        {
        }

        // Copies from RenderTexture.active; nothing is rendered here, so a render texture holds its clear colour.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, rt != null ? rt.clearColor : Color.black);
                }
            }
        }

        // The pixels as an uncompressed 24-bit BMP image.
        public byte[] EncodeToJPG()
        {
            // Unity returns JPEG-compressed data instead.
            int row = (width * 3 + 3) & ~3;
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)'B');
            w.Write((byte)'M');
            w.Write(54 + row * height);
            w.Write(0);
            w.Write(54);
            w.Write(40);
            w.Write(width);
            w.Write(height);
            w.Write((short)1);
            w.Write((short)24);
            w.Write(new byte[24]);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    w.Write((byte)(Mathf.Clamp01(c.b) * 255f + 0.5f));
                    w.Write((byte)(Mathf.Clamp01(c.g) * 255f + 0.5f));
                    w.Write((byte)(Mathf.Clamp01(c.r) * 255f + 0.5f));
                }
                w.Write(new byte[row - width * 3]);
            }
            return ms.ToArray();
        }

        // Reads what EncodeToJPG writes, resizing the texture; false for any other data.
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage decodes PNG and JPG data, while this stub accepts only a 24-bit
            // BMP.
            if (data == null || data.Length < 54 || data[0] != 'B' || data[1] != 'M' || BitConverter.ToInt16(data, 28) != 24)
            {
                return false;
            }
            int w = BitConverter.ToInt32(data, 18), h = BitConverter.ToInt32(data, 22), off = BitConverter.ToInt32(data, 10);
            int row = (w * 3 + 3) & ~3;
            if (w <= 0 || h <= 0 || off + row * h > data.Length)
            {
                return false;
            }
            Resize(w, h);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int p = off + y * row + x * 3;
                    pixels[y * w + x] = new Color(data[p + 2] / 255f, data[p + 1] / 255f, data[p] / 255f, 1f);
                }
            }
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> pool = new List<RenderTexture>();

        internal RenderTexture() : this(256, 256, 0)
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }

        // What the last camera that rendered into it cleared it to; nothing else is drawn here.
        internal Color clearColor = Color.black;

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            // Reuse matches on size only and ignores the depth argument, whereas Unity matches
            // every argument when it reuses a temporary texture.
            RenderTexture rt = pool.Find(t => t.width == width && t.height == height);
            if (rt == null)
            {
                return new RenderTexture(width, height, depthBuffer);
            }
            pool.Remove(rt);
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !pool.Contains(temp))
            {
                pool.Add(temp);
            }
        }

        /// <summary>
        /// Frees nothing in this stub; in Unity, Release frees the texture's GPU memory while the
        /// object stays usable.
        /// </summary>
        public void Release()
        {
        }

        public void MarkRestoreExpected()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
    }

    public static class Graphics
    {
        // No pixels are drawn here.
        public static void Blit(Texture source, RenderTexture dest, Material mat = null, int pass = -1)
        {
        }
    }

    public static class Gizmos
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor { get; set; }
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
        public static Material skybox { get; set; }
    }

    public class LightmapData
    {
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    public static class DynamicGI
    {
        /// <summary>
        /// Empty in this stub; in Unity this call schedules an update of the environment lighting.
        /// </summary>
        public static void UpdateEnvironment()
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }
}
