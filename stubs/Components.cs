// Stand-in for the Unity engine (UnityEngine): the members the game's scripts call, run by the host in example/.
// This file: audio, animation, rendering, camera, light and navigation components and assets. They are plain:
// they remember what they were told (clip played, trigger set, volume...), which is what the host and tests read.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object { }
    public sealed class Sprite : Object { }
    public sealed class RenderTexture : Object { }

    public sealed class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
        public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out var v) ? v : default;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material shared;
        bool ownMaterial;

        /// <summary>The first read makes this renderer its own copy of the shared material, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    shared = shared is null ? new Material() : new Material(shared) { name = shared.name + " (Instance)" };
                    ownMaterial = true;
                }
                return shared;
            }
            set { shared = value; ownMaterial = true; }
        }
    }

    public sealed class TrailRenderer : Renderer { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() { }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) => lastTrigger = name;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    }

    public sealed class Animation : Behaviour
    {
        public string lastClip { get; private set; }

        public bool Play(string animation) { lastClip = animation; return true; }
        public void PlayQueued(string animation) { }
    }

    public sealed class Camera : Behaviour { }
    public sealed class Light : Behaviour { }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    /// <summary>
    /// The walkable ground is one flat rectangle, from groundMin to groundMax (both at the ground's
    /// height), as the scene sets it. A sampled point is the nearest point of the ground, found when
    /// it lies within maxDistance.
    /// </summary>
    public static class NavMesh
    {
        public static Vector3 groundMin, groundMax;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            Vector3 nearest = new Vector3(System.Math.Clamp(sourcePosition.x, groundMin.x, groundMax.x), groundMin.y,
                System.Math.Clamp(sourcePosition.z, groundMin.z, groundMax.z));
            bool found = Vector3.Distance(sourcePosition, nearest) <= maxDistance;
            hit = found ? new NavMeshHit { position = nearest } : default;
            return found;
        }
    }

    /// <summary>Walks straight toward its destination at speed each frame; the path ends on arrival.</summary>
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        Vector3 target;
        bool moving;

        public Vector3 destination { get => target; set => SetDestination(value); }
        public bool hasPath => moving;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            moving = true;
            return true;
        }

        void Update()
        {
            if (!moving) return;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, target) <= stoppingDistance + 1e-4f) moving = false;
        }
    }
}
