// Stand-in for the Unity engine: objects, game objects, components and behaviours, written from the
// project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// Copies the whole tree: names, active states and local transform values, and each
        /// component as a new instance of its type with its public fields copied. References into
        /// the copied tree point at their counterparts in the copy; a copied List is a new list.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, copies);

            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    // Unity also copies private serialized fields and calls OnEnable on the
                    // copies; this stub copies public fields only and calls only Awake.
                    foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
                    }
                }
            }

            foreach (Object item in copies.Values)
            {
                if (item is MonoBehaviour behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    Engine.Call(behaviour, "Awake");
                }
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            if (original.transform is RectTransform rect)
            {
                copy.AddComponent<RectTransform>().sizeDelta = rect.sizeDelta;
            }
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            copies.Add(original, copy);
            copies.Add(original.transform, copy.transform);

            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    copies.Add(component, copy.Attach((Component)Activator.CreateInstance(component.GetType())));
                }
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object reference && copies.ContainsKey(reference))
            {
                return copies[reference];
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, copies));
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Destroys at once; a destroyed object compares equal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity defers destruction to the end of the frame and removes a destroyed component
            // from its object; this stub marks it at once, detaches a game object from its parent
            // at once, and keeps components in the list.
            obj.destroyed = true;
            if (!(obj is GameObject gameObject))
            {
                return;
            }
            gameObject.transform.SetParent(null);
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return active; } }

        internal bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Unity runs OnEnable or OnDisable, and Awake on first activation, when the state
            // changes; this stub only stores the flag.
            active = value;
        }

        /// <summary>
        /// Calls the new behaviour's Awake when this object is active. A RectTransform becomes this
        /// object's transform.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (component is Transform newTransform)
            {
                components.Remove(transform);
                transform = newTransform;
            }
            if (component is MonoBehaviour && activeInHierarchy)
            {
                Engine.Call(component, "Awake");
            }
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Register(behaviour);
            }
            return component;
        }

        /// <summary>
        /// The first component of type T or of a subclass of it, or null.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Looks on this object first, then through its children depth first.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            // Unity's GetComponentInChildren skips inactive objects by default; this stub searches
            // them too.
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return gameObject.GetComponents<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield; Engine.Frame resumes it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }
}
