// Stand-in for the engine, not the engine: animation, sound, the plain 2D physics, renderers and UI
// as data. It draws nothing, plays no sound and detects no collisions: the host tells contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) => this.state = state;

        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, string> states = new Dictionary<int, string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // Layer -1 means layer 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => states[Math.Max(layer, 0)] = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(states.GetValueOrDefault(layerIndex));

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] double startedAt = double.NegativeInfinity;

        public AudioClip clip;
        public float volume = 1;

        public void Play() => startedAt = Host.time;

        // From Play until the clip's length has passed.
        public bool isPlaying => clip != null && Host.time - startedAt < clip.length;
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float drag;
        public RigidbodyConstraints2D constraints;

        public bool IsTouchingLayers(int layerMask = -1) =>
            Host.contacts.Any(c => c.a.live && c.b.live && (c.a == gameObject && (layerMask & 1 << c.b.layer) != 0 || c.b == gameObject && (layerMask & 1 << c.a.layer) != 0));

        // Once a frame: gravity, then drag, then the move.
        internal void Step(float deltaTime)
        {
            if ((constraints & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition)
                return;
            velocity.y -= 9.81f * gravityScale * deltaTime;
            velocity.x /= 1 + drag * deltaTime;
            velocity.y /= 1 + drag * deltaTime;
            if (constraints.HasFlag(RigidbodyConstraints2D.FreezePositionX))
                velocity.x = 0;
            if (constraints.HasFlag(RigidbodyConstraints2D.FreezePositionY))
                velocity.y = 0;
            transform.position += new Vector3(velocity.x * deltaTime, velocity.y * deltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D { point = point } };
        }

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;

        public ContactPoint2D[] contacts { get; }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) => Array.IndexOf(Host.layers, layerName);

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(layer => layer >= 0).Aggregate(0, (mask, layer) => mask | 1 << layer);
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class ParticleRenderer : Renderer
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke() => calls.ToList().ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize, spacing;
    }
}
