// Stand-in for Unity's rendering classes (Renderer, Material, Shader, textures, Mesh, Camera, Light, LineRenderer, ...), written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum LightShadows { None, Hard, Soft }

    public class Shader : Object
    {
        /// Every shader is taken to exist: Find returns a shader of that name.
        public static Shader Find(string name) { return new Shader { name = name }; }
        /// Compiling shader variants has no counterpart here; nothing reads its result.
        public static void WarmupAllShaders() { }
    }

    /// Named shader properties (colours, textures, texture offsets) kept as plain values.
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; name = ""; }
        /// A copy of source with all its properties and name.
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        /// The renderer whose own instance this is (Renderer.material), if any.
        internal Renderer m_Owner;
        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : default(Color); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class Mesh : Object
    {
        public Mesh() { }
        internal Mesh(Mesh source) { name = source.name + " Instance"; bounds = source.bounds; }
        /// The filter whose own copy this is (MeshFilter.mesh), if any.
        internal MeshFilter m_Owner;
        public Bounds bounds { get; set; }
    }

    /// mesh gives this filter its own copy of the shared mesh on first read, as Unity does.
    public class MeshFilter : Component
    {
        Mesh m_Shared;
        public Mesh sharedMesh { get { return m_Shared; } set { m_Shared = value; } }
        public Mesh mesh
        {
            get
            {
                if (m_Shared != null && m_Shared.m_Owner != this) m_Shared = new Mesh(m_Shared) { m_Owner = this };
                return m_Shared;
            }
            set { m_Shared = value; }
        }
    }

    /// isVisible is true while the renderer is enabled and its object active. Each frame (before Update)
    /// renderers whose visibility changed get OnBecameVisible / OnBecameInvisible.
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        /// The renderer's own instance: on first read the shared material is copied, named "... (Instance)".
        public Material material
        {
            get { return m_Materials.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); }
        }

        Material Own(int i)
        {
            var m = m_Materials[i];
            if (m == null || m.m_Owner == this) return m;
            return m_Materials[i] = new Material(m) { name = m.name + " (Instance)", m_Owner = this };
        }

        static readonly HashSet<Renderer> visibleLastFrame = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);
        static Renderer()
        {
            Engine.Resetting += () => visibleLastFrame.Clear();
            Engine.BeforeUpdate += SendVisibilityMessages;
        }

        static void SendVisibilityMessages()
        {
            var now = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);
            foreach (var r in Object.FindObjectsOfType<Renderer>()) if (r.isVisible) now.Add(r);
            foreach (var r in new List<Renderer>(visibleLastFrame))
                if (!now.Contains(r))
                {
                    visibleLastFrame.Remove(r);
                    if (r != null) r.gameObject.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
                }
            foreach (var r in now)
                if (visibleLastFrame.Add(r)) r.gameObject.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public LightShadows shadows { get; set; }
    }

    public class Projector : Behaviour
    {
        public int ignoreLayers { get; set; }
    }

    public class LensFlare : Behaviour { }
    public class GUILayer : Behaviour { }

    /// A camera's view: it looks along its transform's forward axis; points project with its
    /// fieldOfView (vertical, degrees) or orthographicSize, its aspect, and its rect on the Screen.
    public class Camera : Behaviour
    {
        /// The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Color backgroundColor { get; set; } = new Color(49f / 255f, 77f / 255f, 121f / 255f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        float[] m_LayerCullDistances = new float[32];
        /// Per layer (32) the distance beyond which that layer is not drawn; 0 means the far plane. Copied in and out.
        public float[] layerCullDistances
        {
            get { return (float[])m_LayerCullDistances.Clone(); }
            set { var a = new float[32]; System.Array.Copy(value, a, Mathf.Min(32, value.Length)); m_LayerCullDistances = a; }
        }

        float pixelWidth { get { return rect.width * Screen.width; } }
        float pixelHeight { get { return rect.height * Screen.height; } }
        public float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

        /// x, y in 0..1 over the camera's rect; z is the distance in front of the camera in world units.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformDirection(position - transform.position);
            float halfH = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            if (halfH == 0f) return new Vector3(0.5f, 0.5f, p.z);
            return new Vector3(0.5f + 0.5f * p.x / halfW, 0.5f + 0.5f * p.y / halfH, p.z);
        }

        /// Pixels from the bottom-left of the screen; z as in WorldToViewportPoint.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public Font font { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    /// Immediate-mode drawing has no screen here: Label and DrawTexture draw nothing.
    public static class GUI
    {
        static GUI() { Engine.Resetting += () => color = Color.white; }
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
