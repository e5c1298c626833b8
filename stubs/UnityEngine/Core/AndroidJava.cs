// Stand-in for Unity's AndroidJavaClass (UnityEngine): the Java side is absent, so a static call answers its type's default (false, null, 0).
namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }
    }
}
