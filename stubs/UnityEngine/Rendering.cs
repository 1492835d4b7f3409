// Part of the Unity engine stand-in: rendering (renderers, materials, textures, sprites, cameras, particle systems,
// trails, RectTransformUtility, GUIStyle). Nothing is drawn: these keep the state the game sets and reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] protected int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    // A blank texture of the given size.
    public class Texture2D : Texture
    {
        public Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D size must not be negative");
            m_Width = width;
            m_Height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }          // in pixels, from the rect's bottom-left
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        // pivot is normalised (0..1 of the rect). The rect must lie inside the texture.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            if (rect.x < 0 || rect.y < 0 || rect.width < 0 || rect.height < 0 ||
                rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Could not create sprite: the rectangle lies outside the texture");
                return null;
            }
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
            };
        }
    }

    // Named properties of each kind; color is "_Color", mainTexture is "_MainTex". A new material is white.
    public class Material : Object
    {
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        [NonSerialized] internal Renderer m_Owner;   // the renderer this is the per-renderer instance of

        public Material() { m_Colors["_Color"] = Color.white; }

        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            name = source.name;
            foreach (var kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
            foreach (var kv in source.m_Textures) m_Textures[kv.Key] = kv.Value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public void SetColor(string name, Color value) => m_Colors[name] = value;
        public Color GetColor(string name) => m_Colors.TryGetValue(name, out var c) ? c : new Color(0f, 0f, 0f, 0f);
        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
        public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out var t) ? t : null;
    }

    // sharedMaterial(s) are the assigned materials. Reading material first replaces it with a copy that belongs
    // to this renderer (named "... (Instance)"), so changes through it affect this renderer only; later reads give
    // the same copy. A renderer with no material gets a blank one.
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[1];

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
        }

        public Material material
        {
            get { if (m_Materials.Length == 0) m_Materials = new Material[1]; return Instance(0); }
            set => sharedMaterial = value;
        }

        private Material Instance(int i)
        {
            var m = m_Materials[i];
            if (m != null && ReferenceEquals(m.m_Owner, this)) return m;
            var copy = m != null ? new Material(m) { name = m.name + " (Instance)" } : new Material { name = "Default-Material (Instance)" };
            copy.m_Owner = this;
            m_Materials[i] = copy;
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    // No trail points are simulated, so Clear has nothing to remove.
    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    // Playing from Play until Stop. Play and Stop act on the child particle systems too unless told not to.
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => Play(true);
        public void Play(bool withChildren) => ForEach(withChildren, ps => ps.isPlaying = true);
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => ForEach(withChildren, ps => ps.isPlaying = false);

        private void ForEach(bool withChildren, Action<ParticleSystem> act)
        {
            act(this);
            if (withChildren) Children(transform, act);
        }

        private static void Children(Transform t, Action<ParticleSystem> act)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                var child = t.GetChild(i);
                var ps = child.GetComponent<ParticleSystem>();
                if (ps != null) act(ps);
                Children(child, act);
            }
        }
    }

    // A perspective pinhole camera looking down its local +z onto the Screen (pixels, origin bottom-left).
    // Camera.main is the enabled Camera on the active object tagged "MainCamera".
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;      // vertical, degrees

        public static Camera main
        {
            get
            {
                var go = GameObject.FindGameObjectWithTag("MainCamera");
                if (go == null) return null;
                var cam = go.GetComponent<Camera>();
                return cam != null && cam.enabled ? cam : null;
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        // z of the result is the distance along the view direction.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            if (local.z == 0f) return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, 0f);
            float nx = local.x / (local.z * halfW), ny = local.y / (local.z * halfH);
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, local.z);
        }

        // The point z units in front of the camera that shows at screen position (x, y).
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfH = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            float nx = position.x / pixelWidth * 2f - 1f, ny = position.y / pixelHeight * 2f - 1f;
            var local = new Vector3(nx * halfW * position.z, ny * halfH * position.z, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public static class RectTransformUtility
    {
        // The screen point is cast onto the rectangle's plane: with no camera (an overlay canvas) straight along +z from
        // the pixel position, otherwise along the camera's ray. The hit is given in the rectangle's local space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            Vector3 origin, direction;
            if (cam == null)
            {
                origin = new Vector3(screenPoint.x, screenPoint.y, -100f);
                direction = new Vector3(0f, 0f, 1f);
            }
            else
            {
                origin = cam.transform.position;
                direction = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f)) - origin;
            }
            Vector3 normal = rect.rotation * new Vector3(0f, 0f, -1f);
            float denom = Dot(normal, direction);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float distance = Dot(normal, rect.position - origin) / denom;
            if (distance < 0f) return false;
            Vector3 hit = origin + direction * distance;
            Vector3 local = rect.InverseTransformPoint(hit);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        private static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    }

    public class GUIStyle
    {
        public GUIStyle() { }
    }
}
