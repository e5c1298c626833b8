// Stand-in for Unity's UnityEvent and UnityAction (UnityEngine.Events): persistent calls wired by the host the way a designer
// would (remapped by Instantiate as serialized data), then runtime listeners added by code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public UnityEngine.Object target;
        public string methodName;
        public string stringArgument;
        public int intArgument;
        public float floatArgument;
        public bool boolArgument;
        public UnityEngine.Object objectArgument;
        public int argumentKind;    // 0 none, 1 string, 2 int, 3 float, 4 bool, 5 object

        public object Argument()
        {
            switch (argumentKind)
            {
                case 1: return stringArgument;
                case 2: return intArgument;
                case 3: return floatArgument;
                case 4: return boolArgument;
                case 5: return objectArgument;
                default: return null;
            }
        }

        public void Invoke()
        {
            if (target == null || string.IsNullOrEmpty(methodName))
            {
                return;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            object arg = Argument();
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (argumentKind == 0 && ps.Length == 0)
                    {
                        Call(m, null);
                        return;
                    }
                    if (argumentKind != 0 && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(arg.GetType())))
                    {
                        Call(m, new object[] { arg });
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

        // Host only: what the editor's inspector does when a designer wires a method (0 or 1 argument).
        public void AddPersistentListener(UnityEngine.Object target, string method, object arg = null)
        {
            PersistentCall call = new PersistentCall();
            call.target = target;
            call.methodName = method;
            if (arg is string)
            {
                call.argumentKind = 1;
                call.stringArgument = (string)arg;
            }
            else if (arg is int)
            {
                call.argumentKind = 2;
                call.intArgument = (int)arg;
            }
            else if (arg is float)
            {
                call.argumentKind = 3;
                call.floatArgument = (float)arg;
            }
            else if (arg is bool)
            {
                call.argumentKind = 4;
                call.boolArgument = (bool)arg;
            }
            else if (arg is UnityEngine.Object)
            {
                call.argumentKind = 5;
                call.objectArgument = (UnityEngine.Object)arg;
            }
            else if (arg != null)
            {
                throw new ArgumentException("unsupported persistent argument type " + arg.GetType().Name);
            }
            persistentCalls.Add(call);
        }

        public int GetPersistentEventCount()
        {
            return persistentCalls.Count;
        }

        public UnityEngine.Object GetPersistentTarget(int index)
        {
            return persistentCalls[index].target;
        }

        public string GetPersistentMethodName(int index)
        {
            return persistentCalls[index].methodName;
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
        [NonSerialized]
        private List<UnityAction> listeners;

        private List<UnityAction> Listeners
        {
            get
            {
                if (listeners == null)
                {
                    listeners = new List<UnityAction>();
                }
                return listeners;
            }
        }

        public void AddListener(UnityAction call)
        {
            Listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in Listeners.ToArray())
            {
                call();
            }
        }
    }
}
