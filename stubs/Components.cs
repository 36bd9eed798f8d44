// Stand-in for the Unity engine's plain components (UnityEngine, Unity 4 API): audio, animation,
// text, renderers, lights, cameras, particles, colliders and rigidbodies keep state only. Physics
// is not simulated: Physics.Contact reports a contact as the physics engine would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class GUISkin : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool ignoreListenerPause, isPlaying;
        /// <summary>The clip last started by Play or PlayOneShot.</summary>
        public AudioClip lastPlayed;
        public void Play() { isPlaying = true; lastPlayed = clip; }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        /// <summary>The clip played when none is named.</summary>
        public string clip = "default";
        public string lastPlayed;
        public bool isPlaying;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        public bool Play() => Play(clip);
        public bool Play(string animation) { lastPlayed = animation; return isPlaying = true; }
        public void Stop() => isPlaying = false;
        public void Rewind() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        internal bool instanced;
        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!instanced) sharedMaterial = (Material)sharedMaterial?.Copy() ?? new Material();
                instanced = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class GUITexture : Behaviour
    {
        public Color color = Color.white;
        public Rect pixelInset;
    }

    public class Camera : Behaviour
    {
        /// <summary>The part of the screen it draws to, from 0 to 1.</summary>
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
                return null;
            }
        }
    }

    public class BoxCollider : Collider { }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public RigidbodyConstraints constraints;
        public float mass = 1;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>A force over one physics step of 1/60 s.</summary>
        public void AddForce(Vector3 force) => velocity = velocity + force * (1 / (60f * mass));
        public bool IsSleeping() => velocity.sqrMagnitude < 0.005f && angularVelocity.sqrMagnitude < 0.005f;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }

        /// <summary>
        /// Reports a contact between two colliders as the physics engine would: OnTriggerEnter when
        /// either is a trigger (phase "Enter" only), else OnCollision + phase ("Enter", "Stay" or
        /// "Exit") on both sides. Pairs given to IgnoreCollision are skipped.
        /// </summary>
        public static void Contact(Collider a, Collider b, string phase = "Enter")
        {
            if (ignored.Contains((a, b))) return;
            if (a.isTrigger || b.isTrigger)
            {
                if (phase != "Enter") return;
                Engine.Send(a.gameObject, "OnTriggerEnter", new object[] { b }, false);
                Engine.Send(b.gameObject, "OnTriggerEnter", new object[] { a }, false);
                return;
            }
            var point = new[] { new ContactPoint { point = (a.transform.position + b.transform.position) * 0.5f } };
            Engine.Send(a.gameObject, "OnCollision" + phase, new object[] { new Collision { collider = b, contacts = point } }, false);
            Engine.Send(b.gameObject, "OnCollision" + phase, new object[] { new Collision { collider = a, contacts = point } }, false);
        }
    }
}
