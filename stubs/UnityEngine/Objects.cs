// Stand-in for the Unity engine's core: objects, components, behaviours and the frame loop that
// the host drives. It holds the members that the game's scripts call and what a host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        /// <summary>
        /// Destruction takes effect at once here; Unity delays it until the end of the current
        /// frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o)
            {
                o.Remove();
            }
        }

        internal virtual void Remove()
        {
            destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject g = o as GameObject ?? ((Component)o).gameObject;
            g.kept = true;
        }

        /// <summary>Components of type T on the active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// Only an exact name matches here; Unity also accepts a hierarchy path with slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>This object's components first, then each child's, depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !active)
            {
                return;
            }
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        internal override void Remove()
        {
            base.Remove();
            all.Remove(this);
            transform.parent = null;
            foreach (Component c in components.ToArray())
            {
                c.Remove();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Remove();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal override void Remove()
        {
            base.Remove();
            gameObject.components.Remove(this);
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: moving a parent does not move its children, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Quaternion localRotation
        {
            get { return new Quaternion { eulerAngles = eulerAngles }; }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public IEnumerator body;
            public float wake;
        }

        List<Routine> routines = new List<Routine>();
        internal bool started;

        public void StartCoroutine(IEnumerator body)
        {
            Resume(new Routine { body = body });
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Call(methodName));
        }

        void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (routine.body.MoveNext())
            {
                // Any yielded value other than WaitForSeconds, including a nested routine, only
                // waits a frame here; Unity waits for a nested routine to finish.
                WaitForSeconds wait = routine.body.Current as WaitForSeconds;
                routine.wake = Time.time + (wait == null ? Time.deltaTime : wait.seconds);
                routines.Add(routine);
            }
        }

        internal void RunCoroutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                // An inactive object's routines pause here and resume on reactivation; Unity stops
                // them for good when the object is deactivated.
                if (this && gameObject.activeInHierarchy && Time.time >= routine.wake - 0.0001f)
                {
                    Resume(routine);
                }
            }
        }

        /// <summary>
        /// Calls a method of the script by name, as Unity calls Awake, Start and Update: the most
        /// derived class's, private ones of base classes too.
        /// </summary>
        internal object Call(string methodName)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
            return null;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime = 0.02f;
    }

    /// <summary>The host's part of the player loop.</summary>
    public static class Engine
    {
        /// <summary>Runs one frame: Start where it is due, then Update, then the coroutines.</summary>
        public static void RunFrame()
        {
            // Only Start, Update and coroutines run here; LateUpdate, FixedUpdate and OnEnable are
            // never called, unlike Unity.
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
            {
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    if (b.Call("Start") is IEnumerator body)
                    {
                        b.StartCoroutine(body);
                    }
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Runs(b))
                {
                    b.Call("Update");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                b.RunCoroutines();
            }
        }

        static bool Runs(MonoBehaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }
    }
}
