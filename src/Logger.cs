/*
 * Writes to the Unity console with the calling file, line and member attached, and filters the
 * main Log overload by the flags in GameConfig.LogLevel. Errors and exceptions always go through,
 * and warnings are muted only when the level is NONE.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

namespace Fenratro
{
    public static class Logger
    {
        /// <summary>
        /// Each level is a single bit, so levels combine as flags.
        /// </summary>
        public enum LogLevel
        {
            NONE = 0,
            MESSAGE = 1 << 0,
            INFORMATION = 1 << 1,
            NOTICE = 1 << 2,
            DEBUG = 1 << 3,
            WARNING = 1 << 4,
            ERROR = 1 << 5,
        }

        private static StringBuilder sb = new StringBuilder();

        public static void Log(object message, LogLevel level = LogLevel.MESSAGE, string color = "white",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            // A message passes only if all of its bits are enabled. With ERROR | DEBUG (40), DEBUG
            // gives 40 & 8 = 8 and passes, while MESSAGE gives 40 & 1 = 0 and is dropped.
            if ((GameConfig.LogLevel & level) != level)
                return;

            string _message = $" [{Path.GetFileName(sourceFilePath)}] [{sourceLineNumber}] [{memberName}] {message}";
            string log = $"<color=yellow>[{level.ToString()}]</color>" + $"<color={color}>{_message}</color>";

            Debug.Log(log);
        }

        /// <summary>
        /// Unfiltered; prints each argument on its own line, reusing one shared builder.
        /// </summary>
        public static void Log(params object[] message)
        {
            sb.Clear();
            for (int i = 0; i < message.Length; i++)
            {
                sb.AppendLine(message[i].ToString());
            }
            Debug.Log(sb.ToString());
        }

        public static void LogError(object message,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Debug.LogError($" [{Path.GetFileName(sourceFilePath)}] [{sourceLineNumber}] [{memberName}] {message}");
        }

        public static void LogException(Exception e)
        {
            Debug.LogException(e);
        }

        public static void LogWarning(object message,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (GameConfig.LogLevel == LogLevel.NONE)
                return;
            Debug.LogWarning($" [{Path.GetFileName(sourceFilePath)}] [{sourceLineNumber}] [{memberName}] {message}");
        }
    }
}
