// Stand-in for the Unity engine (UnityEngine): the parts that only hold their state (materials,
// renderers, textures, sprites, cloth, animator, audio, curves, canvas groups), a plain
// orthographic camera and a raycast against sphere and capsule colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Texture mainTexture;

        public Material() { name = "Material"; }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            mainTexture = source.mainTexture;
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : new Vector2(0f, 0f);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownsMaterial;

        /// <summary>The renderer's own copy, made on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterial = false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// rect and pivot are ignored, and the sprite keeps only the texture and its name, where
        /// Unity's sprite is cut by the rect and placed by the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, name = texture?.name };
    }

    public class Cloth : Component
    {
        public bool enabled = true;
        public float stretchingStiffness, bendingStiffness, damping, clothSolverFrequency;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1f;
        public string state = "";

        /// <summary>
        /// Parameters are only stored and no controller runs, so setting one never changes state
        /// the way transitions in Unity's animator would.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool mute, loop;
        bool playing;
        float startTime;
        AudioClip m_Clip;

        /// <summary>A new clip stops the one playing.</summary>
        public AudioClip clip
        {
            get => m_Clip;
            set
            {
                if (value != m_Clip) playing = false;
                m_Clip = value;
            }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() => playing = false;

        /// <summary>Until Stop, or the clip's end unless it loops.</summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>Linear between keys, held at the first and last.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            // Unity interpolates along the keys' tangents, so its value between two keys can
            // differ from this straight line.
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp01(value);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    /// <summary>
    /// Only point and distance are filled; Unity's hit also carries the collider, normal and
    /// transform.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }

    /// <summary>A straight orthographic camera looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public Ray ScreenPointToRay(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            Vector3 p = transform.position;
            var origin = new Vector3(p.x + (position.x - Screen.width / 2f) / pixelsPerUnit, p.y + (position.y - Screen.height / 2f) / pixelsPerUnit, p.z);
            return new Ray(origin, Vector3.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>
        /// Parents' scale is ignored and the largest local axis is taken, where Unity scales
        /// colliders by the lossy scale.
        /// </summary>
        internal float Scale => Math.Max(Math.Abs(transform.localScale.x), Math.Max(Math.Abs(transform.localScale.y), Math.Abs(transform.localScale.z)));

        /// <summary>The distance along the ray to the surface, or -1 for a miss.</summary>
        internal virtual float Intersect(Ray ray) => -1f;

        /// <summary>The nearest entry of a ray into a sphere, or -1.</summary>
        internal static float Sphere(Ray ray, Vector3 center, float radius)
        {
            Vector3 oc = ray.origin - center;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - radius * radius, disc = b * b - c;
            if (disc < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0f ? t : -1f;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>
        /// center is scaled but not rotated, unlike Unity, which also turns it with the transform's
        /// rotation.
        /// </summary>
        internal override float Intersect(Ray ray) => Sphere(ray, transform.position + center * Scale, radius * Scale);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;

        internal override float Intersect(Ray ray)
        {
            float r = radius * Scale, half = Math.Max(height * Scale / 2f - r, 0f);
            // The axis stays fixed to a world axis, whereas Unity turns the capsule with the
            // transform's rotation.
            Vector3 axis = direction == 0 ? new Vector3(1f, 0f, 0f) : direction == 1 ? Vector3.up : Vector3.forward;
            Vector3 c = transform.position + center * Scale, a = c - axis * half;
            var hits = new List<float> { Sphere(ray, a, r), Sphere(ray, c + axis * half, r) };
            Vector3 oc = ray.origin - a, dp = ray.direction - axis * Vector3.Dot(ray.direction, axis), op = oc - axis * Vector3.Dot(oc, axis);
            float qa = dp.sqrMagnitude, qb = 2f * Vector3.Dot(dp, op), qc = op.sqrMagnitude - r * r, disc = qb * qb - 4f * qa * qc;
            if (qa > 1e-8f && disc >= 0f)
            {
                float t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa), s = Vector3.Dot(oc + ray.direction * t, axis);
                if (t >= 0f && s >= 0f && s <= 2f * half) hits.Add(t);
            }
            return hits.Where(t => t >= 0f).DefaultIfEmpty(-1f).Min();
        }
    }

    public class Collision
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled sphere or capsule collider of an active object on the masked layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool hit = false;
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.components.OfType<Collider>())
                {
                    float t = c.enabled ? c.Intersect(ray) : -1f;
                    if (t < 0f || t > maxDistance || (hit && t >= hitInfo.distance)) continue;
                    hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t };
                    hit = true;
                }
            }
            return hit;
        }
    }
}
