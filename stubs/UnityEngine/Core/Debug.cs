// Stand-in for Unity's Debug (UnityEngine): Log prints `log: `, LogError/LogException print `error: `.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Print("log: " + message);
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
    }
}
