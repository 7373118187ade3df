// Stand-in for the part of the Unity engine that hosts the scripts: the loaded scene, the
// lifecycle (Awake, Start, Update found by reflection), coroutines, Instantiate and the frame loop.
// The player (stubs/Player) builds the scene through it and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal bool Done;
        internal Coroutine WaitingOn;
        internal float ResumeAt;
        internal int ResumeFrame;
        internal readonly List<Coroutine> Waiters = new List<Coroutine>();

        internal void Stop()
        {
            Done = true;
            Host.Coroutines.Remove(this);
        }

        /// <summary>Runs up to the next yield; a finished nested coroutine resumes its waiters at once.</summary>
        internal void Step()
        {
            while (!Done)
            {
                bool more;
                try
                {
                    more = Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Host.Report(e);
                    more = false;
                }

                if (!more)
                {
                    Stop();
                    foreach (var waiter in Waiters.ToList()) waiter.Step();
                    return;
                }

                var current = Routine.Current;
                if (current is IEnumerator nested) current = Host.StartCoroutine(Owner, nested);
                WaitingOn = current as Coroutine;
                ResumeAt = current is WaitForSeconds wait ? Time.time + wait.Seconds : 0;
                // Any yield other than a coroutine still running, WaitForEndOfFrame included,
                // waits at least until the next Frame call, whereas Unity resumes
                // WaitForEndOfFrame at the end of the frame it was yielded in.
                ResumeFrame = Host.FrameCount + 1;
                if (WaitingOn == null || !WaitingOn.Done)
                {
                    WaitingOn?.Waiters.Add(this);
                    return;
                }
            }
        }
    }

    public static class Host
    {
        internal static List<GameObject> Roots = new List<GameObject>();
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static bool Loading;
        internal static bool ReloadRequested;
        internal static int FrameCount;
        public static bool QuitRequested;

        /// <summary>Exceptions thrown by the game's code during frames, clicks and taps, in order.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        private static Action _buildScene;
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Empties the scene, builds it with the given code, then wakes every active component before any Start.</summary>
        public static void LoadScene(Action buildScene)
        {
            _buildScene = buildScene;
            ReloadRequested = false;
            foreach (var c in Coroutines.ToList()) c.Stop();
            foreach (var root in Roots.ToList()) MarkDestroyed(root);
            Roots = new List<GameObject>();
            Behaviours = new List<MonoBehaviour>();
            Coroutines = new List<Coroutine>();
            PendingDestroy.Clear();
            Loading = true;
            try
            {
                buildScene();
            }
            finally
            {
                Loading = false;
            }

            foreach (var root in Roots.ToList()) AwakeTree(root);
        }

        public static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Errors.Add(e);
            Console.Error.WriteLine("[error] " + e);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(Enumerable.Reverse(Roots.Where(x => !x.destroyed)));
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                foreach (var child in Enumerable.Reverse(go.transform.Existing())) stack.Push(child.gameObject);
            }
        }

        internal static IEnumerable<GameObject> ActiveObjects() => AllObjects().Where(x => x.activeInHierarchy);

        private static MethodInfo Method(Type type, string name)
        {
            if (Methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }

            return Methods[(type, name)] = found;
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            try
            {
                // Call is the only sender of messages and is given just Awake, Start and Update,
                // so OnEnable, OnDisable, OnDestroy, LateUpdate and Unity's other messages never
                // run here.
                Method(behaviour.GetType(), name)?.Invoke(behaviour, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.Awoken) return;
            behaviour.Awoken = true;
            Call(behaviour, "Awake");
        }

        internal static void AwakeTree(GameObject root)
        {
            if (Loading) return;
            foreach (var go in Subtree(root).Where(x => x.activeInHierarchy).ToList())
            {
                foreach (var behaviour in go.Components.OfType<MonoBehaviour>().ToList())
                {
                    if (go.activeInHierarchy) Awake(behaviour);
                }
            }
        }

        internal static void StopCoroutinesTree(GameObject root)
        {
            var owners = new HashSet<GameObject>(Subtree(root));
            foreach (var c in Coroutines.Where(x => owners.Contains(x.Owner.gameObject)).ToList()) c.Stop();
        }

        private static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.Existing().SelectMany(x => Subtree(x.gameObject))) yield return child;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = owner, Routine = routine };
            Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>One frame: Start for new components, Update for active ones, coroutines, then the deferred destroys.</summary>
        public static void Frame()
        {
            if (ReloadRequested) LoadScene(_buildScene);
            FrameCount++;
            Time.time += Time.deltaTime;

            foreach (var b in Behaviours.Where(x => x.Awoken && !x.Started && x.enabled && x.gameObject.activeInHierarchy).ToList())
            {
                b.Started = true;
                // A Start declared to return IEnumerator is invoked but its iterator is dropped,
                // so its body never runs; Unity runs such a Start as a coroutine.
                Call(b, "Start");
            }

            foreach (var b in Behaviours.Where(x => x.Started && Method(x.GetType(), "Update") != null).ToList())
            {
                if (b.enabled && !b.IsDestroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
            }

            foreach (var c in Coroutines.ToList())
            {
                if (c.Done || c.WaitingOn != null || c.ResumeAt > Time.time || c.ResumeFrame > FrameCount) continue;
                c.Step();
            }

            EndFrame();
        }

        internal static void EndFrame()
        {
            Input.MouseDown = false;
            Input.KeysDown.Clear();
            foreach (var obj in PendingDestroy.ToList()) Apply(obj);
            PendingDestroy.Clear();
        }

        private static void Apply(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.Children.Remove(go.transform);
                else Roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.Components.Remove(component);
                component.destroyed = true;
                Behaviours.Remove(component as MonoBehaviour);
            }
        }

        private static void MarkDestroyed(GameObject root)
        {
            var all = Subtree(root).ToList();
            StopCoroutinesTree(root);
            foreach (var go in all)
            {
                go.destroyed = true;
                go.Components.OfType<MonoBehaviour>().ToList().ForEach(x => Behaviours.Remove(x));
            }
        }

        /// <summary>The player's input: a press at a screen point, the held pointer, whether it is over the UI, a key.</summary>
        public static void Pointer(Vector3 screenPosition, bool down, bool held, bool overUi = false)
        {
            Input.mousePosition = screenPosition;
            Input.MouseDown = down;
            Input.MouseHeld = held;
            EventSystems.EventSystem.current.PointerOverUi = overUi;
        }

        public static void Key(KeyCode key) => Input.KeysDown.Add(key);

        /// <summary>Every object of the scene, active or not, with its components, for the player's look-ups.</summary>
        public static IEnumerable<GameObject> SceneObjects() => AllObjects();
        public static IEnumerable<GameObject> RootObjects() => Roots.Where(x => !x.destroyed);
        public static IEnumerable<Component> ComponentsOf(GameObject go) => go.Components;
        public static IEnumerable<GameObject> ChildrenOf(GameObject go) => go.transform.Existing().Select(x => x.gameObject);

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            // Field values are set once the whole tree exists, so references inside it point at the copies.
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }

            if (position != null) copy.transform.position = position.Value;
            if (rotation != null) copy.transform.rotation = rotation.Value;
            AwakeTree(copy);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, ActiveSelfValue = source.ActiveSelfValue };
            map[source] = copy;
            var t = copy.transform;
            map[source.transform] = t;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            var wasLoading = Loading;
            Loading = true;
            foreach (var component in source.Components.Skip(1))
            {
                map[component] = copy.AddComponent(component.GetType());
            }

            foreach (var child in source.transform.Existing())
            {
                var childCopy = CloneTree(child.gameObject, map);
                Roots.Remove(childCopy);
                childCopy.transform.parent?.Children.Remove(childCopy.transform);
                SetParentRaw(childCopy.transform, t);
            }

            Loading = wasLoading;
            return copy;
        }

        private static void SetParentRaw(Transform child, Transform parent)
        {
            typeof(Transform).GetField("_parent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(child, parent);
            parent.Children.Add(child);
        }

        /// <summary>Public fields are copied as Unity serializes them; lists are copied, references inside the tree remapped.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Only public fields are copied: private fields marked SerializeField and
                    // UnityEvent fields keep the new component's defaults, and arrays and
                    // non-Object class values are shared with the original by reference, whereas
                    // Unity's Instantiate gives the copy its own values for all of these.
                    if (field.IsNotSerialized || field.IsInitOnly || typeof(UnityEvent).IsAssignableFrom(field.FieldType)) continue;
                    var value = field.GetValue(from);
                    if (value is IList list && field.FieldType.IsGenericType)
                    {
                        var newList = (IList)Activator.CreateInstance(field.FieldType);
                        foreach (var item in list) newList.Add(Remap(item, map));
                        value = newList;
                    }

                    field.SetValue(to, Remap(value, map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value;
        }
    }
}
