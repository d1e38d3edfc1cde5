// Stand-in for the Unity engine (UnityEngine): console logging through Engine.Log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always false in this stub; Unity gives true in the Editor.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) => Engine.Write(Format(message));
        public static void LogError(object message) => Engine.Write("Error: " + Format(message));
        public static void LogException(Exception exception) => Engine.Write("Exception: " + exception);

        private static string Format(object message) => message == null ? "Null" : message.ToString();
    }
}
