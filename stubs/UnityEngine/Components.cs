// Stand-in for the Unity engine's components (a plain stand-in, not a rebuilt engine): cameras with real
// projections, colliders and raycasts, and components that only hold state (renderers, materials, audio).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        /// <summary>The shader SetReplacementShader gave, for every later frame; rendering itself is not
        /// stood in for.</summary>
        [NonSerialized] public Shader ReplacementShader;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.Objects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.live && go.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return Screen.width * rect.width / (Screen.height * rect.height); }
        }

        Vector2 HalfSize(float depth)
        {
            float h = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfSize(p.z);
            return new Vector3(0.5f + 0.5f * p.x / half.x, 0.5f + 0.5f * p.y / half.y, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfSize(position.z);
            Vector3 p = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * p;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, direction);
        }

        /// <summary>
        /// replacementTag is ignored here, while Unity uses it to decide which subshader of the
        /// replacement shader each object is drawn with.
        /// </summary>
        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            ReplacementShader = shader;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector2 textureCoord { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        /// <summary>Distance along the ray to this collider, or a negative number when it is missed.</summary>
        internal abstract float Intersect(Ray ray, out Vector2 textureCoord);

        /// <summary>Enters the ray into this collider's local space, where the ray parameter stays the world
        /// distance.</summary>
        internal void ToLocal(Ray ray, out Vector3 origin, out Vector3 direction)
        {
            origin = transform.InverseTransformPoint(ray.origin);
            direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override float Intersect(Ray ray, out Vector2 textureCoord)
        {
            textureCoord = Vector2.zero;
            ToLocal(ray, out Vector3 o, out Vector3 d);
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float min = center[i] - size[i] / 2f;
                float max = center[i] + size[i] / 2f;
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < min || o[i] > max)
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (min - o[i]) / d[i];
                float t2 = (max - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0f)
            {
                return -1f;
            }
            return near >= 0f ? near : 0f;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override float Intersect(Ray ray, out Vector2 textureCoord)
        {
            textureCoord = Vector2.zero;
            Vector3 scale = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            Vector3 toCenter = transform.TransformPoint(center) - ray.origin;
            float along = Vector3.Dot(toCenter, ray.direction);
            float miss = toCenter.sqrMagnitude - along * along;
            // Like the engine, a ray that starts inside the sphere (or on it, within float error) does not hit it.
            if (miss > r * r || toCenter.sqrMagnitude <= r * r * 1.0001f)
            {
                return -1f;
            }
            float half = (float)Math.Sqrt(r * r - miss);
            if (along + half < 0f)
            {
                return -1f;
            }
            return along - half >= 0f ? along - half : 0f;
        }
    }

    /// <summary>A unit quad in its object's local XY plane; a hit gives textureCoord 0..1.</summary>
    public class MeshCollider : Collider
    {
        internal override float Intersect(Ray ray, out Vector2 textureCoord)
        {
            textureCoord = Vector2.zero;
            ToLocal(ray, out Vector3 o, out Vector3 d);
            if (Math.Abs(d.z) < 1e-12f)
            {
                return -1f;
            }
            float t = -o.z / d.z;
            Vector3 p = o + d * t;
            if (t < 0f || Math.Abs(p.x) > 0.5f || Math.Abs(p.y) > 0.5f)
            {
                return -1f;
            }
            textureCoord = new Vector2(p.x + 0.5f, p.y + 0.5f);
            return t;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static void Reset()
        {
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest enabled collider on an active object in the mask along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in World.Objects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (!c.enabled)
                    {
                        continue;
                    }
                    float t = c.Intersect(ray, out Vector2 uv);
                    if (t >= 0f && t <= maxDistance && (!found || t < hitInfo.distance))
                    {
                        found = true;
                        hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c, textureCoord = uv };
                    }
                }
            }
            return found;
        }
    }

    public class Material : Object
    {
        public int renderQueue = 2000;
        public Color color = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material()
        {
        }

        /// <summary>
        /// The shader argument is ignored here, while Unity builds the material on that shader.
        /// </summary>
        public Material(Shader shader)
        {
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            return floats.TryGetValue(propertyName, out float v) ? v : 0f;
        }
    }

    public class Shader : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

        /// <summary>
        /// The getter hands back the shared material itself, so a change made through it reaches
        /// every renderer that shares it; in Unity, reading material first gives this renderer its
        /// own copy of the shared material.
        /// </summary>
        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>How many times the trail was cleared.</summary>
        public int Cleared;

        /// <summary>
        /// Only counts the call, as no trail points exist here, unlike Unity, where Clear erases
        /// the trail drawn so far.
        /// </summary>
        public void Clear()
        {
            Cleared++;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying turns true whenever a clip is set and stays so until Stop; in Unity it also
        /// turns false by itself once a non-looping clip has played to its end.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Projector : Behaviour
    {
        public Material material;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// The bytes are ignored, and the request is done at once and gives a null bundle, while
        /// Unity loads the bundle from the bytes and gives it through assetBundle once done.
        /// </summary>
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            return new AssetBundleCreateRequest { isDone = true };
        }

        /// <summary>
        /// Does nothing here; Unity frees the bundle's data and, when asked, the objects loaded
        /// from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle
        {
            get { return null; }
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

namespace UnityEngine.Audio
{
    /// <summary>Present so that the scripts' `using UnityEngine.Audio;` compiles; nothing uses it.</summary>
    public class AudioMixer : Object
    {
    }
}
