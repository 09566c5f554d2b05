namespace ABMServer.OLAP.Helpers
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Writes the library's log lines to the trace listeners, each with its time.
    /// </summary>
    public static class LogHelper
    {
        public static void Log(string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message);
        }

        /// <summary>
        /// Logs the exception and each inner exception under it, with their stack traces.
        /// </summary>
        public static void Dump_exceptions(Exception e)
        {
            for (Exception ex = e; ex != null; ex = ex.InnerException)
            {
                Log(ex.GetType().FullName + ": " + ex.Message);
                Log(ex.StackTrace);
            }
        }
    }
}
