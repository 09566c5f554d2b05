/*
 * Sets up an Analysis Services trace tied to one session, listening for command, notification and
 * progress events. Each event from that session becomes a point to check whether the owning
 * operation is being cancelled. StartTrace must be called first: it saves the AMO server, replaces
 * any leftover trace of the same name, registers six event classes, then saves and starts the
 * trace. t_OnEvent compares session IDs and hands cancellation to the parent Server's cancel_op.
 * StopTracer stops the trace, drops it on the server and removes it from the collection.
 */
using System;
using Microsoft.AnalysisServices;

namespace ABMServer.OLAP.SSAS
{
    public class Tracer
    {
        Server _parent;
        Trace trace;
        Microsoft.AnalysisServices.Server server;

        public Tracer(Server parent)
        {
            _parent = parent;
        }

        public void StartTrace(Microsoft.AnalysisServices.Server server)
        {
            this.server = server;
            // The session ID in the name gives each session its own trace, so a trace of this name
            // can only be left from an earlier run on the same session; it is stopped and removed
            // before a new one is added.
            string trace_name = "ABMTracer " + server.SessionID;
            trace = server.Traces.Find(trace_name);
            if (trace != null)
            {
                if (trace.IsStarted)
                    trace.Stop();
                server.Traces.Remove(trace_name);
            }

            // The same string serves as both the trace name and its ID.
            trace = server.Traces.Add(trace_name, trace_name);
            trace.Events.Add(setup_trace_event(TraceEventClass.CommandBegin));
            trace.Events.Add(setup_trace_event(TraceEventClass.CommandEnd));
            trace.Events.Add(setup_trace_event(TraceEventClass.Notification));
            trace.Events.Add(setup_trace_event(TraceEventClass.ProgressReportBegin));
            trace.Events.Add(setup_trace_event(TraceEventClass.ProgressReportCurrent));
            trace.Events.Add(setup_trace_event(TraceEventClass.ProgressReportEnd));
            // The handler is attached before Start, so no event from the started trace is missed.
            trace.OnEvent += new TraceEventHandler(t_OnEvent);
            // The trace is saved to the server before it is started.
            trace.Update();
            trace.Start();
        }

        public void StopTracer()
        {
            if (trace == null)
                return;
            if (trace.IsStarted)
                trace.Stop();
            // Uses the server saved by StartTrace; calling this without StartTrace returns at the
            // null check. The trace is dropped on the server, then taken out of the collection.
            trace.Drop();
            server.Traces.Remove(trace);
        }

        /// <summary>
        /// Logs only the columns that setup_trace_event adds for each event class, so the two
        /// methods' column rules must stay in step or unset columns would be read.
        /// </summary>
        void DumpTraceEventArgs(TraceEventArgs e)
        {
            DebugLog("--------------- trace ---------------------");
            DebugLog("   SessionID       : " + e.SessionID);
            DebugLog("   EventClass      : " + e.EventClass);
            DebugLog("   EventSubclass   : " + e.EventSubclass);
            DebugLog("   StartTime       : " + e.StartTime);
            DebugLog("   CurrentTime     : " + e.CurrentTime);
            if (e.EventClass == TraceEventClass.CommandEnd ||
                e.EventClass == TraceEventClass.Notification ||
                e.EventClass == TraceEventClass.ProgressReportEnd)
                DebugLog("   Duration        : " + e.Duration);
            if (e.EventClass == TraceEventClass.Notification ||
                e.EventClass == TraceEventClass.ProgressReportBegin ||
                e.EventClass == TraceEventClass.ProgressReportCurrent ||
                e.EventClass == TraceEventClass.ProgressReportEnd)
                DebugLog("   ObjectName      : " + e.ObjectName);
            if (e.EventClass == TraceEventClass.CommandEnd ||
                e.EventClass == TraceEventClass.ProgressReportEnd)
                DebugLog("   Error           : " + e.Error);
            DebugLog("--------------- end trace ------------------");
        }

        /// <summary>
        /// Every event gets the five common columns. Duration goes to CommandEnd, Notification and
        /// ProgressReportEnd; ObjectName goes to Notification and the three progress report
        /// classes; Error goes to CommandEnd and ProgressReportEnd. For example, ProgressReportEnd
        /// ends with eight columns and CommandBegin with five.
        /// </summary>
        TraceEvent setup_trace_event(TraceEventClass tec)
        {
            TraceEvent te = new TraceEvent(tec);
            te.Columns.Add(TraceColumn.SessionID);
            te.Columns.Add(TraceColumn.EventClass);
            te.Columns.Add(TraceColumn.EventSubclass);
            te.Columns.Add(TraceColumn.StartTime);
            te.Columns.Add(TraceColumn.CurrentTime);
            switch (tec)
            {
                case TraceEventClass.CommandEnd:
                case TraceEventClass.Notification:
                case TraceEventClass.ProgressReportEnd:
                    te.Columns.Add(TraceColumn.Duration);
                    break;
            }
            switch (tec)
            {
                case TraceEventClass.Notification:
                case TraceEventClass.ProgressReportBegin:
                case TraceEventClass.ProgressReportCurrent:
                case TraceEventClass.ProgressReportEnd:
                    te.Columns.Add(TraceColumn.ObjectName);
                    break;
            }
            switch (tec)
            {
                case TraceEventClass.CommandEnd:
                case TraceEventClass.ProgressReportEnd:
                    te.Columns.Add(TraceColumn.Error);
                    break;
            }
            return te;
        }

        void t_OnEvent(object sender, TraceEventArgs e)
        {
            // Events from other sessions on the same server are ignored; this reads the server
            // saved by StartTrace.
            if (e.SessionID != server.SessionID)
                return;
            // cancel_op checks its own flag, so a burst of events during cancellation sends the
            // cancel command only once.
            if ("eCmdCancelling" == _parent.Parent.Status())
                _parent.cancel_op();
        }


        private void DebugLog(String message)
        {
            _parent.Parent.ABMOperation.Log(message);
        }

    }
}
