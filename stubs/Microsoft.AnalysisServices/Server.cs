// Stand-in for AMO's Server and traces (assembly Microsoft.AnalysisServices), written from the calls in
// ABMServer. Connect reaches an in-process server when the name is this machine; a server's databases,
// and the traces saved on it with Update, live as long as the process, so every Server connected to the same
// name sees its databases. Update and Process raise trace events to the started traces of that server, and
// CancelCommand stops a session's running command.
using System;
using System.Collections.Generic;
using System.Net;

namespace Microsoft.AnalysisServices
{
    public class Server : ModelComponent, IDisposable
    {
        /// <summary>
        /// What a server holds: its databases as last updated, its saved and its started traces, its edition,
        /// and the sessions running a command and those asked to cancel it.
        /// </summary>
        class Instance
        {
            public readonly ModelCollection<Database> Databases = new ModelCollection<Database>(null);
            public readonly ModelCollection<Trace> SavedTraces = new ModelCollection<Trace>(null);
            public readonly List<Trace> Traces = new List<Trace>();
            public readonly HashSet<string> Running = new HashSet<string>();
            public readonly HashSet<string> Cancelled = new HashSet<string>();
            public ServerEdition Edition = ServerEdition.Developer;
        }

        static readonly Dictionary<string, Instance> instances = new Dictionary<string, Instance>(StringComparer.OrdinalIgnoreCase);

        Instance instance;

        public Server()
        {
            Databases = new ModelCollection<Database>(this);
            Traces = new ModelCollection<Trace>(this);
        }

        public ModelCollection<Database> Databases { get; private set; }

        public ModelCollection<Trace> Traces { get; private set; }

        public string SessionID { get; private set; }

        public bool Connected
        {
            get { return instance != null; }
        }

        /// <summary>
        /// The server's edition, Developer unless set; throws when not connected.
        /// </summary>
        public ServerEdition Edition
        {
            get { return Connection.Edition; }
            set { Connection.Edition = value; }
        }

        Instance Connection
        {
            get
            {
                if (instance == null)
                    throw new AmoException("The server is not connected.");
                return instance;
            }
        }

        internal IModelCollection Deployed
        {
            get { return Connection.Databases; }
        }

        internal IModelCollection SavedTraces
        {
            get { return Connection.SavedTraces; }
        }

        /// <summary>
        /// Connects, in a new session, to this machine's server named localhost, 127.0.0.1 or the host name,
        /// optionally followed by a backslash and an instance name; the local databases are then the server's.
        /// </summary>
        public void Connect(string connectionString)
        {
            string[] parts = connectionString.Trim().Split('\\');
            string[] local = { "localhost", "127.0.0.1", Dns.GetHostName(), Environment.MachineName };
            if (parts.Length > 2 || !Array.Exists(local, name => string.Equals(name, parts[0], StringComparison.OrdinalIgnoreCase)))
                throw new AmoException("A connection cannot be made to '" + connectionString + "': it is not a server on this machine.");
            Instance server;
            lock (instances)
            {
                string key = parts.Length > 1 ? parts[1] : "";
                if (!instances.TryGetValue(key, out server))
                    instances[key] = server = new Instance();
            }
            lock (server)
            {
                Name = ID = connectionString;
                SessionID = Guid.NewGuid().ToString().ToUpperInvariant();
                Databases = new ModelCollection<Database>(this);
                foreach (Database database in server.Databases)
                    ((IModelCollection)Databases).Put(database);
                instance = server;
            }
        }

        public void Disconnect()
        {
            if (instance == null)
                return;
            foreach (Trace trace in Traces)
                if (trace.IsStarted)
                    trace.Stop();
            instance = null;
        }

        public void Dispose()
        {
            Disconnect();
        }

        /// <summary>
        /// Puts every local database with its parts on the server.
        /// </summary>
        public void Update()
        {
            foreach (Database database in Databases)
                database.Update();
        }

        /// <summary>
        /// Cancels the command the session is running; does nothing when it runs none.
        /// </summary>
        public void CancelCommand(string sessionId)
        {
            Instance server = Connection;
            lock (server)
                if (server.Running.Contains(sessionId))
                    server.Cancelled.Add(sessionId);
        }

        internal void Follow(Trace trace, bool start)
        {
            Instance server = Connection;
            lock (server)
            {
                server.Traces.Remove(trace);
                if (start)
                    server.Traces.Add(trace);
            }
        }

        /// <summary>
        /// Runs work on the server for this session. A named command raises the trace events CommandBegin
        /// and CommandEnd around it (and ProgressReportBegin and ProgressReportEnd for Process); a cancel asked
        /// for in the begin events stops it with an AmoException, whose message CommandEnd carries as Error.
        /// </summary>
        internal void Run(string command, ModelComponent target, Action work)
        {
            Instance server = Connection;
            lock (server)
            {
                if (command == null)
                {
                    work();
                    return;
                }
                DateTime start = DateTime.Now;
                string error = "";
                server.Running.Add(SessionID);
                try
                {
                    Raise(server, TraceEventClass.CommandBegin, command, target, start, error);
                    if (command == "Process")
                        Raise(server, TraceEventClass.ProgressReportBegin, command, target, start, error);
                    if (server.Cancelled.Contains(SessionID))
                        throw new AmoException("The operation was cancelled.");
                    work();
                }
                catch (Exception e)
                {
                    error = e.Message;
                    throw;
                }
                finally
                {
                    server.Running.Remove(SessionID);
                    server.Cancelled.Remove(SessionID);
                    if (command == "Process")
                        Raise(server, TraceEventClass.ProgressReportEnd, command, target, start, error);
                    Raise(server, TraceEventClass.CommandEnd, command, target, start, error);
                }
            }
        }

        void Raise(Instance server, TraceEventClass eventClass, string command, ModelComponent target, DateTime start, string error)
        {
            TraceEventArgs e = new TraceEventArgs(SessionID, eventClass, command, start, target.Name, error);
            foreach (Trace trace in server.Traces.ToArray())
                trace.Raise(e);
        }
    }

    public delegate void TraceEventHandler(object sender, TraceEventArgs e);

    /// <summary>
    /// A server trace: Update saves it on the server and Drop takes it off; once saved and started, it raises
    /// OnEvent for the events of the classes in Events, from every session of its server.
    /// </summary>
    public class Trace : MajorObject
    {
        public Trace()
        {
            Events = new List<TraceEvent>();
        }

        public List<TraceEvent> Events { get; private set; }

        public bool IsStarted { get; private set; }

        public event TraceEventHandler OnEvent;

        public void Start()
        {
            if (OnServer() == null)
                throw new AmoException("The trace '" + Name + "' is not on the server; update it before starting.");
            Server.Follow(this, true);
            IsStarted = true;
        }

        public void Stop()
        {
            Server.Follow(this, false);
            IsStarted = false;
        }

        internal void Raise(TraceEventArgs e)
        {
            TraceEventHandler handler = OnEvent;
            if (handler != null && Events.Exists(traced => traced.EventClass == e.EventClass))
                handler(this, e);
        }
    }

    public class TraceEvent
    {
        internal readonly TraceEventClass EventClass;

        public TraceEvent(TraceEventClass eventClass)
        {
            EventClass = eventClass;
            Columns = new List<TraceColumn>();
        }

        public List<TraceColumn> Columns { get; private set; }
    }

    public class TraceEventArgs : EventArgs
    {
        internal TraceEventArgs(string sessionId, TraceEventClass eventClass, string eventSubclass, DateTime start, string objectName, string error)
        {
            SessionID = sessionId;
            EventClass = eventClass;
            EventSubclass = eventSubclass;
            StartTime = start;
            CurrentTime = DateTime.Now;
            Duration = (long)(CurrentTime - start).TotalMilliseconds;
            ObjectName = objectName;
            Error = error;
        }

        public string SessionID { get; private set; }

        public TraceEventClass EventClass { get; private set; }

        /// <summary>
        /// The command the event belongs to: Update or Process.
        /// </summary>
        public string EventSubclass { get; private set; }

        public DateTime StartTime { get; private set; }

        public DateTime CurrentTime { get; private set; }

        /// <summary>
        /// Milliseconds since the command began.
        /// </summary>
        public long Duration { get; private set; }

        public string ObjectName { get; private set; }

        /// <summary>
        /// The error the command ended with, or empty.
        /// </summary>
        public string Error { get; private set; }
    }
}
