// A plain stand-in for the host engine's UnityEngine assembly: only the members this library calls,
// so that it builds and runs outside the engine. It is not the engine.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Writes the exception to standard error.
        /// </summary>
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }
    }
}
