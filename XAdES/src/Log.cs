using System;
using System.Diagnostics;

namespace ExtUtils
{
    /// <summary>
    /// The signing steps' log: each line goes to the trace listeners with its time.
    /// </summary>
    public static class Log
    {
        public static void Add(string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message);
        }
    }
}
