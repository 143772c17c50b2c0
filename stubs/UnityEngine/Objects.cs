// Stand-in for the Unity engine: objects, components and the transform hierarchy, only as far as
// the game's scripts and the host use them. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Clones the object, its components and its children, as a root.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = Clone(original, null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            var clone = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, self = original.self };
            var (from, to) = (original.transform, clone.transform);
            (to.parent, to.localPosition, to.localRotation, to.localScale) = (parent, from.localPosition, from.localRotation, from.localScale);
            // Components are shallow copies, so a field that refers to something inside the
            // original's hierarchy still refers to the original. Unity's Instantiate points such
            // references at the matching parts of the clone.
            foreach (var component in original.components) clone.Attach(component.Copy());
            foreach (var child in Engine.ChildrenOf(from)) Clone(child, to);
            return clone;
        }

        /// <summary>Takes effect at the end of the step, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.doomed.Add(((GameObject)obj, Time.fixedTime + t));

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).keep = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, keep;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => self = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // Awake and OnEnable run for every attached script, even on an inactive object, and
            // outside a scene build they run at once, so in Clone this happens before the children
            // are copied. Unity skips inactive objects and wakes an instantiated hierarchy only
            // once it is whole.
            if (component is MonoBehaviour script) Engine.Wake(script);
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);

        /// <summary>Removes the object and its children from the world.</summary>
        internal void Kill()
        {
            if (destroyed) return;
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(this);
            Engine.ChildrenOf(transform).ForEach(child => child.Kill());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour script) script.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public enum Space { World, Self }

    /// <summary>Position and rotation are world values, composed through the parent (its scale is left out).</summary>
    public class Transform : Component
    {
        public Transform parent { get; internal set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        internal Transform root => parent == null ? this : parent.root;

        /// <summary>Keeps the world position and rotation, as Unity's SetParent(parent) does.</summary>
        public void SetParent(Transform parent)
        {
            var (position, rotation) = (this.position, this.rotation);
            this.parent = parent;
            (this.position, this.rotation) = (position, rotation);
        }

        /// <summary>A direct child by name, inactive ones too.</summary>
        public Transform Find(string name) => Engine.ChildrenOf(this).Find(o => o.name == name)?.transform;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
    }
}
