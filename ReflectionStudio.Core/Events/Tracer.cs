using System;
using System.Diagnostics;

namespace ReflectionStudio.Core.Events
{
    public static class Tracer
    {
        /// <summary>
        /// Writes the error and where it happened to System.Diagnostics.Trace.
        /// </summary>
        public static void Error(string message, Exception exception)
        {
            Trace.TraceError(exception.Message + Environment.NewLine + message);
        }
    }
}
