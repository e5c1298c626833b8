// Stand-in for Unity's message dispatch (UnityEngine): lifecycle methods and SendMessage/BroadcastMessage by name via reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        // Every instance method named `name` on the type chain (most derived first), with at most one parameter.
        private static MethodInfo[] Find(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo[] found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        list.Add(m);
                    }
                }
            }
            found = list.ToArray();
            cache[key] = found;
            return found;
        }

        internal static bool Has(Type type, string name)
        {
            foreach (MethodInfo m in Find(type, name))
            {
                if (m.GetParameters().Length == 0)
                {
                    return true;
                }
            }
            return false;
        }

        internal static object CallLifecycle(Component c, string name)
        {
            foreach (MethodInfo m in Find(c.GetType(), name))
            {
                if (m.GetParameters().Length == 0)
                {
                    return Invoke(m, c, null);
                }
            }
            return null;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (value == null)
            {
                result = type.IsValueType ? Activator.CreateInstance(type) : null;
                return true;
            }
            if (type.IsInstanceOfType(value))
            {
                return true;
            }
            try
            {
                if (type.IsEnum)
                {
                    if (value is string)
                    {
                        result = Enum.Parse(type, (string)value);
                    }
                    else
                    {
                        result = Enum.ToObject(type, value);
                    }
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                {
                    result = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        // Calls the method named `name` on one component; true if the component had a receiver.
        internal static bool CallByName(Component c, string name, object value, bool hasValue)
        {
            MethodInfo[] methods = Find(c.GetType(), name);
            if (methods.Length == 0)
            {
                return false;
            }
            if (hasValue)
            {
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    object arg;
                    if (ps.Length == 1 && TryConvert(value, ps[0].ParameterType, out arg))
                    {
                        Invoke(m, c, new object[] { arg });
                        return true;
                    }
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    Invoke(m, c, null);
                    return true;
                }
            }
            foreach (MethodInfo m in methods)
            {
                ParameterInfo ps = m.GetParameters()[0];
                if (ps.HasDefaultValue)
                {
                    Invoke(m, c, new object[] { ps.DefaultValue });
                    return true;
                }
            }
            Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + (hasValue ? ": the argument does not fit its parameter" : ": it requires a parameter"));
            return true;
        }

        private static bool SendTo(GameObject go, string name, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || c is Transform)
                {
                    continue;
                }
                if (CallByName(c, name, value, hasValue))
                {
                    received = true;
                }
            }
            return received;
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = go != null && SendTo(go, name, value, hasValue);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go != null)
            {
                foreach (GameObject g in Lifecycle.Subtree(go))
                {
                    if (g != go && !g.activeInHierarchy)
                    {
                        continue;
                    }
                    if (SendTo(g, name, value, hasValue))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + name + " has no receiver!");
            }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
