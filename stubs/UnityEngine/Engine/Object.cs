// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: objects and
// components live in memory; the frame loop and lifecycle are in Host.cs. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        internal virtual bool IsDestroyed => destroyed;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the name alone, while Unity's Object.ToString adds the type in brackets, as in
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Host.Clone(original, position, rotation);

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) Host.PendingDestroy.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            if (typeof(GameObject) == typeof(T)) return Host.ActiveObjects().FirstOrDefault() as T;
            return Host.ActiveObjects().SelectMany(x => x.Components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelfValue = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform as its first component, while Unity gives a plain
            // Transform to objects outside a canvas.
            Components.Add(new RectTransform { gameObject = this });
            Host.Roots.Add(this);
        }

        public Transform transform => (Transform)Components[0];
        /// <summary>
        /// Any tag can be set here, while Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => ActiveSelfValue;
        public bool activeInHierarchy => !destroyed && ActiveSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            if (ActiveSelfValue == value) return;
            var wasActive = activeInHierarchy;
            ActiveSelfValue = value;
            if (!wasActive && activeInHierarchy) Host.AwakeTree(this);
            if (wasActive && !activeInHierarchy) Host.StopCoroutinesTree(this);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = Components.OfType<T>().FirstOrDefault();
            return component != null;
        }

        /// <summary>
        /// The scene is not written, so a component the scene would hold is added when it is asked
        /// for and missing.
        /// </summary>
        public T GetComponent<T>()
        {
            if (TryGetComponent(out T found)) return found;
            if (typeof(T).IsAbstract || typeof(T).IsInterface || !typeof(Component).IsAssignableFrom(typeof(T))) return default(T);
            return (T)(object)AddComponent(typeof(T));
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!Components.Any(x => req.m_Type0.IsInstanceOfType(x))) AddComponent(req.m_Type0);
            }

            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            Components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.Behaviours.Add(behaviour);
                if (activeInHierarchy && !Host.Loading) Host.Awake(behaviour);
            }

            return component;
        }

        public static GameObject Find(string name)
        {
            // Compares the whole string with each name, so "Canvas/Panel" matches only an object
            // named exactly that, unlike Unity, which reads slashes as a hierarchy path.
            return Host.ActiveObjects().FirstOrDefault(x => x.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal override bool IsDestroyed => destroyed || gameObject == null || gameObject.destroyed;

        public new string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field that calls nothing when changed, unlike Unity, where it runs OnEnable or
        /// OnDisable on a MonoBehaviour.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine)
        {
            Host.Coroutines.Where(x => x.Owner == this && x.Routine == routine).ToList().ForEach(x => x.Stop());
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public static void print(object message) => Console.WriteLine(message);
    }
}
