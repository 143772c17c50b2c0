// Stand-in for the Unity engine: the components and attributes the scripts use, kept plain.
// Not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>A sphere of radius around its object's world position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }

    public enum ForceMode { Force, Impulse }

    /// <summary>No gravity: it moves its object by velocity each step.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode) =>
            velocity += force * (mode == ForceMode.Impulse ? 1f : Time.deltaTime) / mass;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Prints the clip it plays, and plays for the clip's length.</summary>
    public class AudioSource : Component
    {
        float playingUntil;
        public bool isPlaying => Time.fixedTime < playingUntil;

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[audio] " + clip.name);
            playingUntil = Time.fixedTime + clip.length;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1f;
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>Only so that the scripts' `using UnityEngine.U2D;` resolves.</summary>
    internal class Namespace { }
}
