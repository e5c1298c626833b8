// Stand-in for Unity's Debug (UnityEngine): Log/LogWarning print `log: `, LogError/LogException print `error: `.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Print("log: " + message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            EngineHost.Print("log: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            EngineHost.Print("error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        // The stack goes to standard error so the printed run stays one line an effect.
        public static void LogException(Exception exception)
        {
            EngineHost.Print("error: " + exception.GetType().Name + ": " + exception.Message);
            Console.Error.WriteLine(exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }
    }
}
