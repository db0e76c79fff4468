// Stand-in for the report shell's (ReflectionStudio) tracer: writes errors to the error stream.
using System;

namespace ReflectionStudio.Core.Events
{
    public static class Tracer
    {
        public static void Error(string text, Exception ex)
        {
            Console.Error.WriteLine(ex.Message + Environment.NewLine + text);
        }
    }
}
