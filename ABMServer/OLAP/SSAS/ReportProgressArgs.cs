/*
 * Event arguments with a read-only progress percent and message set at construction, plus an
 * AdjustPercentage flag.
 */
using System;

namespace ABMServer.OLAP.SSAS
{
    public class ReportProgressArgs : EventArgs
    {
        private int _percent;
        private string _message;

        public int Percent
        {
            get { return _percent; }
        }

        public string Message
        {
            get { return _message; }
        }
        /// <summary>
        /// Public field defaulting to true; only the three-argument constructor overrides it, and
        /// callers may still change it later.
        /// </summary>
        public bool AdjustPercentage = true;

        public ReportProgressArgs(int percent, string message)
        {
            _percent = percent;
            _message = message;
        }

        public ReportProgressArgs(int percent, string message,bool AdjustPercentage)
        {
            this.AdjustPercentage=AdjustPercentage;
            _percent = percent;
            _message = message;
        }
    }
}
