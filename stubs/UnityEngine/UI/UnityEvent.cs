// Stand-in for Unity's UnityEvent (UnityEngine.Events): persistent calls wired by the host the way a designer would (remapped
// by Instantiate as serialized data); no script adds runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public UnityEngine.Object target;
        public string methodName;
        public string stringArgument;    // null: the method takes no argument

        public void Invoke()
        {
            if (target == null || string.IsNullOrEmpty(methodName))
            {
                return;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (stringArgument == null && ps.Length == 0)
                    {
                        Call(m, null);
                        return;
                    }
                    if (stringArgument != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(string)))
                    {
                        Call(m, new object[] { stringArgument });
                        return;
                    }
                }
            }
            throw new MissingMethodException(target.GetType().Name, methodName);
        }

        private void Call(MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // Host only: what the editor's inspector does when a designer wires a method (no argument or one string).
        public void AddPersistentListener(UnityEngine.Object target, string method, object arg = null)
        {
            if (arg != null && !(arg is string))
            {
                throw new ArgumentException("unsupported persistent argument type " + arg.GetType().Name);
            }
            PersistentCall call = new PersistentCall();
            call.target = target;
            call.methodName = method;
            call.stringArgument = (string)arg;
            persistentCalls.Add(call);
        }

        protected void InvokePersistent()
        {
            // A copy, so a call that rewires the event does not disturb this round.
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                call.Invoke();
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke()
        {
            InvokePersistent();
        }
    }
}
