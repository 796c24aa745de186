// Stand-in for Unity's rendering types (Unity 4.6), plain: nothing is drawn. Camera projects
// (perspective, fieldOfView 60, over Screen.width x Screen.height); Renderer.isVisible and bounds;
// Mesh, MeshFilter, Material, Texture2D, Sprite, Light, RenderSettings, GUITexture, GUIText and
// TextMesh hold their values.
using System.Collections.Generic;

namespace UnityEngine {

    public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Camera : Behaviour {
        public float fieldOfView = 60f, orthographicSize = 5f, depth;
        public bool orthographic;
        public TransparencySortMode transparencySortMode;

        public static Camera main {
            get {
                foreach (GameObject go in Engine.Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && !go.m_Destroyed) {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(l.z);
            if (Mathf.Abs(h) < 1e-8f) h = 1e-8f;
            return new Vector3(0.5f + l.x / (2f * h * aspect), 0.5f + l.y / (2f * h), l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position) {
            float h = HalfHeight(position.z);
            Vector3 l = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
        public Ray ScreenPointToRay(Vector3 position) {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return orthographic ? new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward) : new Ray(transform.position, near - transform.position);
        }
    }

    public class Shader : Object {
        /// <summary>
        /// Any name gives a new Shader here, while Unity's Shader.Find gives null when no shader
        /// has that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object {
        internal int m_Width = 1, m_Height = 1;
        public int width { get { return m_Width; } set { m_Width = value; } }
        public int height { get { return m_Height; } set { m_Height = value; } }
    }
    public class Texture2D : Texture {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        /// <summary>
        /// The format and mipmap arguments are ignored, and only the size is kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
    }

    public class Material : Object {
        Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = Vector2.one;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale; name = source.name; m_Values = new Dictionary<string, object>(source.m_Values); }
        T Get<T>(string n) { object v; return m_Values.TryGetValue(n, out v) ? (T)v : default(T); }
        public void SetFloat(string propertyName, float value) { m_Values[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get<float>(propertyName); }
        public void SetVector(string propertyName, Vector4 value) { m_Values[propertyName] = value; }
        public Vector4 GetVector(string propertyName) { return Get<Vector4>(propertyName); }
    }

    public struct BoneWeight { }
    public class Mesh : Object {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv1 = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
        public BoneWeight[] boneWeights = new BoneWeight[0];
        public Matrix4x4[] bindposes = new Matrix4x4[0];
        Bounds m_Bounds;
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }
        public int vertexCount { get { return vertices.Length; } }
        /// <summary>
        /// Unlike Unity's Mesh.Clear, this keeps uv1, uv2, boneWeights, bindposes and bounds as
        /// they were.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
    }
    public class MeshFilter : Component {
        public Mesh sharedMesh;
        /// <summary>
        /// Unity's mesh getter gives this filter its own copy of the mesh, but here it is the same
        /// Mesh as sharedMesh.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Renderer : Component {
        internal bool m_Enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material material {
            // Unity's getter makes this renderer its own copy of the shared material, but here the
            // shared one itself is returned, created without a shader when null.
            get { if (sharedMaterial == null) sharedMaterial = new Material((Shader)null); return sharedMaterial; }
            set { sharedMaterial = value; }
        }
        public Bounds bounds {
            get {
                Collider c = GetComponent<Collider>();
                // Unity gives the world box of what is drawn, but here it is the collider's
                // bounds, or else a box at the position sized by lossyScale.
                return c != null ? c.bounds : new Bounds(transform.position, transform.lossyScale);
            }
        }
        public bool isVisible {
            get {
                Camera cam = Camera.main;
                if (!m_Enabled || !gameObject.activeInHierarchy || cam == null) return false;
                Vector3 v = cam.WorldToViewportPoint(bounds.center);
                // Unity counts any camera, but here only Camera.main is checked, and only whether
                // the bounds centre lies in front of it within its viewport.
                return v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; public Transform[] bones = new Transform[0]; }

    public class Sprite : Object {
        public Texture2D texture;
        public Bounds bounds;
    }
    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Light : Behaviour {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f, range = 10f;
    }
    public static class RenderSettings {
        public static bool fog;
    }

    public class GUIElement : Behaviour { }
    public class GUITexture : GUIElement {
        public Rect pixelInset;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
    }
    public class GUIText : GUIElement {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
        public Vector2 pixelOffset;
    }
    public class TextMesh : Component {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
}
