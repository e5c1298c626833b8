// Stand-in for Unity's GameObject (UnityEngine): tags, layer, activation, component lookup, Find*, SendMessage/BroadcastMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        internal bool isTemplate;
        internal bool dontDestroyOnLoad;
        internal long serial;

        /// <summary>
        /// Any string can be assigned here, unlike Unity, whose tag setter throws for a tag the
        /// project does not define.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : base(name)
        {
            Lifecycle.Register(this);
            transformField = new Transform();
            transformField.Attach(this);
            components.Add(transformField);
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfField)
                {
                    return false;
                }
                Transform p = transformField.parentField;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
            {
                return;
            }
            activeSelfField = value;
            Lifecycle.SyncHierarchy(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return transformField;
            }
            if (type == typeof(RectTransform))
            {
                return Lifecycle.EnsureRectTransform(this);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Lifecycle.AddComponent(this, c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components.ToArray())
            {
                if (c is T && !c.destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            foreach (Component c in Lifecycle.ComponentsInChildren(this, typeof(T)))
            {
                return (T)(object)c;
            }
            return (T)(object)null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in Lifecycle.ComponentsInChildren(this, typeof(T)))
            {
                list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transformField; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messages.Send(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(this, methodName, value, true, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            Messages.Broadcast(this, methodName, null, false, options);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Lifecycle.LiveObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Likewise, a tag that is not defined gives an empty array here instead of Unity's
        /// exception.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Lifecycle.LiveObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
