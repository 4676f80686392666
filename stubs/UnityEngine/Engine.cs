// A stand-in for the Unity engine: the live scene that the host loads, Instantiate and Destroy,
// and the frame that the host runs with its deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Engine
    {
        private const float Epsilon = 1e-4f;
        private static readonly List<GameObject> live = new List<GameObject>();
        private static readonly Dictionary<GameObject, float> destroyTimes = new Dictionary<GameObject, float>();
        private static float time;

        public static IReadOnlyList<GameObject> Live => live;

        // Unloads the scene before, then puts these objects and their children live under their own names, and calls Awake.
        public static void Load(params GameObject[] roots)
        {
            live.Clear();
            destroyTimes.Clear();
            time = 0f;
            Input.Set(new KeyCode[0], 0f, 0f);
            Input.EndFrame();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            GoLive(roots);
        }

        // Start once before the first Update, Update, the Animators, physics, then the objects whose time to go has come.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            foreach (MonoBehaviour behaviour in Components<MonoBehaviour>())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                // Only Awake, Start and Update reach behaviours here, plus the collision messages
                // from Physics; Unity also sends FixedUpdate, LateUpdate, OnEnable and OnDestroy.
                Send(behaviour, "Update");
            }
            foreach (Animator animator in Components<Animator>())
            {
                animator.Step();
            }
            // Physics steps once per frame with the frame's deltaTime, after Update and the
            // Animators; Unity steps it on its own fixed timestep, before Update.
            Physics.Step(deltaTime);
            foreach (GameObject gone in destroyTimes.Where(d => d.Value <= time + Epsilon).Select(d => d.Key).ToList())
            {
                destroyTimes.Remove(gone);
                gone.transform.SetParentKeepingLocal(null);
                live.RemoveAll(new HashSet<GameObject>(Hierarchy(gone)).Contains);
            }
            Input.EndFrame();
        }

        internal static List<T> Components<T>() => live.SelectMany(o => o.components).OfType<T>().ToList();

        // Unity's message methods are found by name, private ones too.
        internal static void Send(Component component, string message, params object[] args) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal static void Destroy(GameObject obj, float t)
        {
            destroyTimes[obj] = Math.Min(destroyTimes.GetValueOrDefault(obj, float.MaxValue), time + t);
        }

        // The copy is named "<name>(Clone)", goes live and gets Awake at once.
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, copies);
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, copies);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            GoLive(copy);
            return copy;
        }

        // Copies the public and [SerializeField] fields as Unity's serialization does: a list is copied, not shared,
        // and a reference into the copied hierarchy points at the copy.
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), copies));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object original && copies.TryGetValue(original, out Object copy))
            {
                return copy;
            }
            if (value is IList list)
            {
                var listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    listCopy.Add(CopyValue(item, copies));
                }
                return listCopy;
            }
            // Any other value, including an instance of a plain [Serializable] class, is shared by
            // reference, while Unity's serialization gives the copy its own instance.
            return value;
        }

        private static GameObject Clone(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                var componentCopy = (Component)Activator.CreateInstance(component.GetType());
                copy.components.Add(componentCopy.Attach(copy));
                copies[component] = componentCopy;
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copies).transform.SetParentKeepingLocal(copy.transform);
            }
            return copy;
        }

        private static void GoLive(params GameObject[] roots)
        {
            List<GameObject> objects = roots.SelectMany(Hierarchy).ToList();
            live.AddRange(objects);
            foreach (MonoBehaviour behaviour in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, "Awake");
            }
        }

        private static IEnumerable<GameObject> Hierarchy(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(child => Hierarchy(child.gameObject)));
    }
}
