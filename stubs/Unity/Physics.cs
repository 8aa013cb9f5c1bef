// Plain stand-ins for what the engine does and is not rebuilt here: physics (each collider a sphere
// of its radius), Animator (clips given by the host, their events sent by name), AudioSource (kept,
// not heard) and Camera (a simple perspective projection).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
        public Vector3 center;
        internal Vector3 worldCenter { get { return transform.position + transform.rotation * center; } }
    }
    public class CapsuleCollider : Collider { }

    /// <summary>
    /// Nothing moves here: mass and drag are only stored, whereas a Unity Rigidbody is simulated
    /// under gravity and forces. In Step, a body only decides whether two solid colliders get
    /// OnCollisionEnter.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass = 1f, drag, angularDrag = 0.05f;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public ContactPoint[] contacts;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        internal static readonly HashSet<Tuple<Collider, Collider>> overlaps = new HashSet<Tuple<Collider, Collider>>();

        static List<Collider> Colliders()
        {
            return Engine.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
        }

        // OnTriggerEnter once when a trigger starts to overlap another collider; OnCollisionEnter for
        // two solid colliders of which one has a Rigidbody. Colliders of one hierarchy never meet.
        internal static void Step()
        {
            var all = Colliders();
            var roots = all.Select(Engine.RootOf).ToList();
            var now = new HashSet<Tuple<Collider, Collider>>();
            var entered = new List<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (roots[i] == roots[j]) continue;
                    if (Vector3.Distance(a.worldCenter, b.worldCenter) > a.radius + b.radius) continue;
                    var pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (!overlaps.Contains(pair)) entered.Add(pair);
                }
            overlaps.Clear();
            overlaps.UnionWith(now);
            foreach (var p in entered)
            {
                Collider a = p.Item1, b = p.Item2;
                if (!a || !b || !a.enabled || !b.enabled) continue;
                // Only the Enter messages are sent here, while Unity also sends Stay and Exit
                // messages. Unity also needs a Rigidbody on one side before triggers fire, which
                // this check does not ask for.
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                }
                else if (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
                {
                    Vector3 point = a.worldCenter + (b.worldCenter - a.worldCenter).normalized * a.radius;
                    var contacts = new[] { new ContactPoint { point = point } };
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = contacts }, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = contacts }, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        // The nearest solid collider that the ray enters within maxDistance; one holding the origin is passed over.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            // Triggers are passed over here, whereas Unity's Raycast hits trigger colliders by
            // default. There is also no layer mask.
            foreach (var c in Colliders().Where(c => !c.isTrigger))
            {
                Vector3 toCenter = c.worldCenter - ray.origin;
                if (toCenter.magnitude <= c.radius) continue;
                float along = Vector3.Dot(toCenter, ray.direction);
                float miss2 = toCenter.magnitude * toCenter.magnitude - along * along;
                if (along < 0 || miss2 > c.radius * c.radius) continue;
                float dist = along - (float)Math.Sqrt(c.radius * c.radius - miss2);
                if (dist > best) continue;
                best = dist;
                found = true;
                hitInfo = new RaycastHit { collider = c, distance = dist, point = ray.origin + ray.direction * dist };
            }
            return found;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f, pitch = 1f;
        [NonSerialized] public bool isPlaying;
        /// <summary>The clip most recently started, by Play or PlayOneShot; what the host shows.</summary>
        [NonSerialized] public AudioClip lastPlayed;
        public void Play() { isPlaying = true; lastPlayed = clip; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }

    public struct AnimatorStateInfo
    {
        public int nameHash;
    }

    /// <summary>One clip of an Animator: played while its bool is on, its events sent by name at their times.</summary>
    public class AnimationClip
    {
        public string flag, state;
        public float length;
        public List<Tuple<float, string, object>> events = new List<Tuple<float, string, object>>();
        public AnimationClip(string flag, string state, float length) { this.flag = flag; this.state = state; this.length = length; }
        public AnimationClip On(float time, string method, object arg = null)
        {
            events.Add(Tuple.Create(time, method, arg));
            return this;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>In priority order: the first clip whose bool is on plays.</summary>
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] AnimationClip current;
        [NonSerialized] float clipTime;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        /// <summary>
        /// layerIndex is ignored and the single list of clips stands for every layer, while Unity
        /// reads the state of the layer asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { nameHash = StringToHash("Base Layer." + (Playing() == null ? "idle" : Playing().state)) };
        }
        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        AnimationClip Playing() { return clips.FirstOrDefault(c => GetBool(c.flag)); }

        internal static void StepAll()
        {
            foreach (var a in Engine.Live().SelectMany(g => g.components.OfType<Animator>()).ToList())
                if (a.enabled && !a.destroyed) a.Step(Time.deltaTime);
        }
        void Step(float dt)
        {
            AnimationClip clip = Playing();
            float from = clipTime;
            if (clip != current) { current = clip; from = -1f; clipTime = 0f; }
            if (clip == null) return;
            clipTime += dt;
            foreach (var e in clip.events.ToList())
                if (e.Item1 > from && e.Item1 <= clipTime && Playing() == clip && !destroyed && gameObject.activeInHierarchy)
                    gameObject.SendMessage(e.Item2, e.Item3, SendMessageOptions.RequireReceiver);
            if (clip.length > 0 && clipTime >= clip.length && current == clip) clipTime -= clip.length;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, aspect = 16f / 9f;

        public static Camera main
        {
            get
            {
                // Only the first object tagged MainCamera is looked at, and its camera is not
                // checked for being enabled. Unity's Camera.main is the first enabled camera
                // tagged MainCamera.
                var tagged = GameObject.FindGameObjectWithTag("MainCamera");
                return tagged != null ? tagged.GetComponent<Camera>() : null;
            }
        }

        // x and y from 0 to 1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * Math.Abs(local.z);
            if (h < 1e-5f) h = 1e-5f;
            return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * Math.Abs(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
