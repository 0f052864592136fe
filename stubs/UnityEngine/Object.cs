// Stand-in for the Unity engine, not Unity's code: the objects, components and behaviours that the
// game's scripts in src/ call, written from those callers. Host.cs runs them.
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

        public static implicit operator bool(Object obj)
        {
            // Destroyed objects test false here as in Unity, but obj == null stays false for them,
            // since == is not overloaded as Unity's is.
            return obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Clones a GameObject with its components; Inspector fields that referred to the
        /// original's own components refer to the clone's.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            clone.transform.position = position;
            Dictionary<object, object> copies = new Dictionary<object, object> { { source, clone }, { source.transform, clone.transform } };
            // Only this object and its public fields are copied, whereas Unity's Instantiate also
            // clones the children and private SerializeField fields.
            List<Component> components = source.components.Where(c => !(c is Transform)).ToList();
            foreach (Component component in components)
            {
                copies[component] = clone.Add((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Component component in components)
            {
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(component);
                    field.SetValue(copies[component], value != null && copies.ContainsKey(value) ? copies[value] : value);
                }
            }
            Host.Awake(clone);
            return clone;
        }

        public static void Destroy(Object obj)
        {
            // A component given here throws at the cast, whereas Unity's Destroy removes just that
            // component.
            Host.Doomed.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// The position is in world space and doesn't follow the parent, unlike Unity, where
        /// children move with their parent.
        /// </summary>
        public Vector3 position;
        public Transform parent;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Host.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal T Add<T>(T component) where T : Component
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return Add(new T());
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Looks on this object first, then on its children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return Host.Objects.Where(o => o.transform.parent == transform).Prepend(this).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public static GameObject Find(string name)
        {
            return Host.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs the routine to its first yield now; Host resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Step(new Host.Routine { Owner = this, Body = routine });
        }

        public void StartCoroutine(string methodName, object value)
        {
            StartCoroutine((IEnumerator)Host.Call(this, methodName, value));
        }

        public void StopAllCoroutines()
        {
            Host.Routines.RemoveAll(r => r.Owner == this);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
