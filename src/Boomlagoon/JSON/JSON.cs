/*
 * Adds a stack-style Pop to List<T> and sends JSON log and error messages to Unity's Debug.Log and
 * Debug.LogError.
 */
using System.Collections.Generic;

namespace Boomlagoon.JSON
{
    public static class Extensions
    {
        /// <summary>
        /// Removes and returns the last element; an empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public static T Pop<T>(this List<T> list)
        {
            T item = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            return item;
        }
    }

    internal static class JSONLogger
    {
        public static void Log(string str)
        {
            UnityEngine.Debug.Log(str);
        }

        public static void Error(string str)
        {
            UnityEngine.Debug.LogError(str);
        }
    }
}
