using System;
using ABMServer.OLAP.Helpers;

namespace ABMServer
{
    /// <summary>
    /// The operation an OLAP control runs for its host. It keeps the operation's log, which goes
    /// to the trace listeners through LogHelper.
    /// </summary>
    public class abmOperation
    {
        public void Log(string message)
        {
            LogHelper.Log(message);
        }

        public void dump_exceptions(Exception e)
        {
            LogHelper.Dump_exceptions(e);
        }
    }
}
