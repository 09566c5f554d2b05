/*
 * Carries one progress report: an id, a percentage and a status message. Values are set only in
 * the constructor and exposed through read-only properties. The Serializable attribute lets the
 * runtime serialize instances.
 */
using System;
using System.Security.Principal;
using ABMServer.OLAP.SSAS;
using ABMServer.XML.ModelRoleList;
using Microsoft.AnalysisServices;
using SAS.Shared.AddIn;
using ABMServer.XML.Cube71Request;
using ABMServer.XML.ModelRoleList.Validators;

namespace ABMServer
{
    /// <summary>
    ///   ProgressEventArgs class
    /// </summary>
    [Serializable]
    public class ProgressEventArgs : EventArgs
    {
        string id;
        int progress;
        string status;

        /// <summary>
        /// Values are stored as given; percent is not range-checked, so any int passes through to
        /// Progress.
        /// </summary>
        public ProgressEventArgs(string id, int percent, string message)
        {
            this.id = id;
            this.progress = percent;
            this.status = message;
        }

        public string Id
        {
            get { return id; }
        }

        public int Progress
        {
            get { return progress; }
        }

        public string Status
        {
            get { return status; }
        }
    }
}
