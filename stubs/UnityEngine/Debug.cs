// Stand-in for UnityEngine.Debug (Unity engine): log calls write one line each to standard output
// (warnings prefixed "Warning: ", errors "Error: ", exceptions "Exception: "); drawing is a no-op.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            var text = (message is null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " | ");
            Console.Out.WriteLine(prefix + text);
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        /// <summary>
        /// The context object is ignored here; Unity uses it to link the console entry to that
        /// object.
        /// </summary>
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context)
        {
            var e = exception is System.Reflection.TargetInvocationException t && t.InnerException != null ? t.InnerException : exception;
            var at = e.StackTrace?.Split('\n')[0].Trim();
            Write("Exception: ", $"{e.GetType().FullName}: {e.Message}" + (string.IsNullOrEmpty(at) ? "" : " (" + at + ")"));
        }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
    }
}
