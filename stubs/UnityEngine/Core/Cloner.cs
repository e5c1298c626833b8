// Stand-in for Unity's Instantiate copy (UnityEngine): copies a hierarchy and its serialized fields, remapping references inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private sealed class RefComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Object o)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            Component sourceComp = original as Component;
            if (ReferenceEquals(sourceGo, null) && !ReferenceEquals(sourceComp, null))
            {
                sourceGo = sourceComp.gameObject;
            }
            if (ReferenceEquals(sourceGo, null))
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefComparer());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            Lifecycle.BeginBuild(false);
            GameObject root;
            try
            {
                root = CopyObject(sourceGo, null, map, pairs);
                root.name = sourceGo.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs)
                {
                    CopyFields(p.Key, p.Value, map);
                }
                if (parent != null)
                {
                    root.transform.SetParent(parent, false);
                }
            }
            finally
            {
                Lifecycle.EndBuild();
            }
            if (!ReferenceEquals(sourceComp, null))
            {
                Object mapped;
                return map.TryGetValue(sourceComp, out mapped) ? mapped : null;
            }
            return root;
        }

        private static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfField = src.activeSelfField;
            map[src] = go;
            RectTransform srcRect = src.transformField as RectTransform;
            if (srcRect != null)
            {
                Lifecycle.EnsureRectTransform(go).CopyRectFrom(srcRect);
            }
            go.transformField.CopyPlacementFrom(src.transformField);
            map[src.transformField] = go.transformField;
            if (parent != null)
            {
                Lifecycle.RemoveRoot(go);
                go.transformField.parentField = parent;
                parent.children.Add(go.transformField);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)copy).SetEnabledRaw(b.enabled);
                }
                Lifecycle.Attach(go, copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transformField.children)
            {
                CopyObject(child.owner, go.transformField, map, pairs);
            }
            return go;
        }

        private static bool IsStubType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        private static bool Serialized(FieldInfo f, bool stub)
        {
            if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            // Classes of these stubs copy every instance field, private and readonly ones too.
            // Unity copies a built-in component's state natively instead.
            if (stub)
            {
                return true;
            }
            if (f.IsInitOnly)
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            Type t = f.FieldType;
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                return false;
            }
            return true;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool stub = IsStubType(t);
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (!Serialized(f, stub))
                    {
                        continue;
                    }
                    object value = f.GetValue(src);
                    object copied;
                    if (CopyValue(value, f.FieldType, map, stub, 0, out copied))
                    {
                        f.SetValue(dst, copied);
                    }
                }
            }
        }

        // false: leave the destination's own value (Unity would not serialize this value).
        private static bool CopyValue(object value, Type declared, Dictionary<Object, Object> map, bool stub, int depth, out object result)
        {
            result = value;
            // A null value stays null here. Unity gives a null field of a serializable class a
            // fresh default instance when it copies.
            if (value == null)
            {
                return true;
            }
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Delegate).IsAssignableFrom(t))
            {
                return true;
            }
            if (depth > 10)
            {
                return stub;
            }
            if (t.IsArray)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    CopyValue(a.GetValue(i), t.GetElementType(), map, stub, depth + 1, out e);
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            // A list of lists is copied here as well, though Unity does not serialize nested
            // lists.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    object e;
                    CopyValue(item, t.GetGenericArguments()[0], map, stub, depth + 1, out e);
                    copy.Add(e);
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                if (!stub)
                {
                    return false;
                }
                result = Activator.CreateInstance(t, value);
                return true;
            }
            // The copy takes the runtime type of the value. Unity serializes such a field by its
            // declared type, and skips an interface-typed field unless SerializeReference marks
            // it.
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass)
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(t, true);
                }
                catch (MissingMethodException)
                {
                    copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                }
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    bool s = IsStubType(bt);
                    foreach (FieldInfo f in bt.GetFields(Flags))
                    {
                        if (!Serialized(f, s))
                        {
                            continue;
                        }
                        object v;
                        if (CopyValue(f.GetValue(value), f.FieldType, map, s, depth + 1, out v))
                        {
                            f.SetValue(copy, v);
                        }
                    }
                }
                result = copy;
                return true;
            }
            return stub;
        }
    }
}
