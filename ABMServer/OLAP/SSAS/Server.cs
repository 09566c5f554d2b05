using System;
using System.Collections.Generic;
using System.Security.Principal;
using Microsoft.AnalysisServices;
using ABMServer.OLAP.Helpers;
using ABMServer.XML.CubeCommand;

namespace ABMServer.OLAP.SSAS
{
    public class Server : IDisposable
    {
        string _server_name;
        CSSAS _parent;
        public Microsoft.AnalysisServices.Server _amoServer;
        Dictionary<string, DB> _dbs;
        private bool _canceling;

        public Server(string server_name, bool auto_connect, CSSAS parent)
        {
            _server_name = server_name;
            _parent = parent;
            DebugLog("ABMServer ctor");
            _amoServer = new Microsoft.AnalysisServices.Server();
            if (auto_connect) Connect();
            // Reading Edition throws when the AMO server is not connected, so a failed or skipped
            // connect surfaces here as an exception from the constructor.
            string tmp = _amoServer.Edition.ToString(); // this triggers an exception if we are not connected...
        }

        public Dictionary<string, DB> ABMDBs
        {
            get
            {
                // The database map is built lazily on first access, and Connect rebuilds it after
                // each fresh connection.
                if (_dbs == null)
                    get_db_objects();
                return _dbs;
            }
        }

        public bool IsServiceRunning
        {
            get
            {
                if (_amoServer != null && _amoServer.Connected)
                    return true;
                return false;
            }
        }

        public bool IsConnected
        {
            get { return _amoServer != null && _amoServer.Connected; }
        }

        public CSSAS Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// returns the connection string which is the server name
        /// </summary>
        public string ConnectionString
        {
            get { return _server_name; }
        }

        public bool Connect(string ServerName)
        {
            // An open session is dropped first, whether the name is the same or another, so
            // Connect() then connects to the server named here.
            if (IsConnected)
                Disconnect();
            _server_name = ServerName;
            return Connect();
        }

        public bool Connect()
        {
            DebugLog("connect to " + _server_name);
            try
            {
                if (_amoServer == null)
                    _amoServer = new Microsoft.AnalysisServices.Server();
                if (!_amoServer.Connected)
                {
                    // Impersonation must be set up before Connect so the AMO connection runs under
                    // that identity; the identity lines below log who it actually is.
                    _parent.SetupImpersonation();

                    DebugLog("Name: " + WindowsIdentity.GetCurrent().Name); // displays the identity name
                    DebugLog("IsAnonymous: " + WindowsIdentity.GetCurrent().IsAnonymous);
                    DebugLog("IsAuthenticated: " + WindowsIdentity.GetCurrent().IsAuthenticated);
                    DebugLog("IsGuest: " + WindowsIdentity.GetCurrent().IsGuest);
                    DebugLog("IsSystem: " + WindowsIdentity.GetCurrent().IsSystem);
                    DebugLog("AuthenticationType: " + WindowsIdentity.GetCurrent().AuthenticationType);
                    DebugLog("ImpersonationLevel: " + WindowsIdentity.GetCurrent().ImpersonationLevel);

                    // don't know why the chart machine name pops up, but if it is there - remove it.
                    string local_connection_str = this._server_name.Replace(@"\\", @"\");
                    // Any doubled backslash in the server name is collapsed to a single one before
                    // connecting.
                    _amoServer.Connect(local_connection_str);
                    DebugLog("session id: " + _amoServer.SessionID);

                    // The database map is refreshed right after a new connection so it matches
                    // what this session sees.
                    get_db_objects();
                }
                return true;
            }
            catch (Microsoft.AnalysisServices.AmoException e)
            {
                string msg_header = "Analysis Management Object Error";
                string msg_text = e.Message;
                // When no message handler is set the error only reaches the debug log, and the
                // method still returns false.
                if (Parent.CubeMessageHandler == null)
                    DebugLog("SSASControl.CubeMessageHandler is null");
                else Parent.CubeMessageHandler.AddFatalErrorMessageEntry(0, msg_header, msg_text);
                Parent.ABMOperation.dump_exceptions(e);
                return false;
            }
            catch (Exception e)
            {
                string msg_header = "Analysis Management Object Error";
                string msg_text = e.Message;
                if (Parent.CubeMessageHandler == null)
                    DebugLog("SSASControl.CubeMessageHandler is null");
                else Parent.CubeMessageHandler.AddFatalErrorMessageEntry(0, msg_header, msg_text);
                Parent.ABMOperation.dump_exceptions(e);
                return false;
            }
            finally
            {
                DebugLog("Exiting function - Connect");
            }
        }

        public void Disconnect()
        {
            if (_amoServer != null)
            {
                _amoServer.Disconnect();
                _amoServer.Dispose();
            }
            // Cleared even when already null, so a later Connect() builds a fresh AMO server.
            _amoServer = null;
        }

        public bool OlapDbExists(string name)
        {
            // Throws if the server has been disconnected, since _amoServer is then null.
            if (_amoServer.Databases.Find(name) != null)
                return true;
            return false;
        }

        public List<string> ListOlapDatabases()
        {
            List<string> ss = new List<string>();
            foreach (Database db in _amoServer.Databases)
                ss.Add(db.Name);
            return ss;
        }

        public List<string> ListCubes(string DBName)
        {
            // Returns null rather than an empty list when the database is unknown, so callers must
            // check for null.
            if (!_amoServer.Databases.Contains(DBName))
                return null;
            Database db = _amoServer.Databases[DBName];
            List<string> ss = new List<string>();
            foreach (Microsoft.AnalysisServices.Cube cube in db.Cubes)
                ss.Add(cube.Name);
            return ss;
        }

        public void DeleteCubes(int ModelId, string ModelRef, string CubeNames)
        {
            // cube names is a string list of models names
            //get the database for this model

            DB d = get_DB(ModelRef);

            // if it doesn't exist, we don't care
            if (d != null)
            {
                d.DeleteCubes(CubeNames);
                // A database left with no cubes is dropped and removed from the collection so no
                // empty database stays on the server.
                if (d.amoDB.Cubes.Count == 0)
                {
                    d.amoDB.Drop();
                    _amoServer.Databases.Remove(d.amoDB);
                    _dbs.Remove(d.Name);
                }
                // Update runs even when the database was kept, sending the cube deletions to the
                // server.
                _amoServer.Update();
            }
        }

        public void DeleteAllCubes(int ModelId, string ModelRef)
        {
            //get the database for this model

            DB d = get_DB(ModelRef);
            // if it doesn't exist, we don't care
            if (d != null)
            {
                d.amoDB.Drop();
                _amoServer.Databases.Remove(d.amoDB);
                _dbs.Remove(d.Name);
                _amoServer.Update();
            }
        }

        /// <summary>
        /// gets the named database and issues the add users command
        /// </summary>
        /// <param name="ModelId"></param>
        /// <param name="Users"></param>
        public void AddUsers(int ModelId, string ModelRef, string Users, string CubeNames)
        {
            // Users contains the new user name
            // CubeNames contains a comma delineated list of cubes to add the new users to
            //get the database for this model

            DB d = get_DB(ModelRef);

            // if it doesn't exist, we don't care
            if (d != null)
                d.AddUsers(Users, CubeNames);
        }


        /// <summary>
        /// gets the named database and issues the remove users command
        /// </summary>
        /// <param name="ModelId"></param>
        /// <param name="Users"></param>
        public void RemoveUsers(int ModelId, string ModelRef, string Users, string CubeNames)
        {
            // Users contains a comma delineated list of userid's to remove
            // CubeNames contains a comma delineated list of cubes ot all of the user to be removed from
            //get the database for this model

            DB d = get_DB(ModelRef);

            // if it doesn't exist, we don't care
            if (d != null)
                d.RemoveUsers(Users, CubeNames);

        }

        public void RenameCube(int ModelId, string ModelRef, string orgName, string newName)
        {
            DB d = get_DB(ModelRef);
            if (d != null)
                d.RenameCube(orgName, newName);
        }


        public int GetCubeState(int ModelId, string ModelRef, string cubeName)
        {
            DB db = get_DB(ModelRef);
            if (db != null)
                return db.GetCubeState(cubeName);
            // Zero is returned when the model's database is not in the map.
            return 0;
        }

        /// <summary>
        /// gets the named database and returns the users of the named cube
        /// </summary>
        /// <param name="ModelId"></param>
        public string GetUsers(int ModelId, string ModelRef, string CubeName)
        {
            //get the database for this model
            string s = null;
            DB d = get_DB(ModelRef);
            // if it exists, then get the role members else return a blank list
            if (d != null)
                s = d.GetUsers(CubeName);
            // Null, not an empty string, comes back when the database is not found.
            return s;
        }


        public void CreateCubes(CubeCommand cube_command)
        {
            string cubeCommandRequestXML = cube_command.GetXmlString();
            DebugLog("ABMServer - CreateCubes");

            // Building cubes reconnects on demand; if that fails the error has already been
            // reported by Connect.
            if (_amoServer == null || !_amoServer.Connected)
            {
                DebugLog("not connected");
                if (!Connect())
                    return;
            }

            // Reset per build so cancel_op can fire once for this run.
            _canceling = false;
            Tracer tracer = new Tracer(this);

            try
            {
                DebugLog("hooking into session trace");
                tracer.StartTrace(_amoServer);
            }
            catch (Exception ex)
            {
                Parent.ABMOperation.dump_exceptions(ex);
                Parent.CubeMessageHandler.AddFatalErrorMessageEntry(0, Parent.Operation.createCubesArgs.E_CUBE_GENERATION, ex.Message);
            }
            // A failure starting the trace, or any fatal error already queued, stops the build
            // before the database is touched.
            if (Parent.CubeMessageHandler.HasFatalErrors)
                return;

            try
            {
                DebugLog("setting up database");
                // Creates the DB wrapper and stores it under the command's internal name, or
                // updates the existing one to match the command.
                DB db = get_DB(cube_command); // where the magic happens
                // Cancellation is checked again after database setup, which may take long, so no
                // cubes are built for a cancelled command.
                if ("eCmdCancelling" == _parent.Status())
                {
                    tracer.StopTracer();
                    return;
                }
                db.OnReportProgress += new EventHandler<ReportProgressArgs>(db_OnReportProgress);
                DebugLog("creating cubes");
                if ("eCmdCancelling" != _parent.Status())
                {
                    // Only a return of exactly 1 takes the CreateCubes path; any other value
                    // builds through Create71Cubes.
                    if ((Parent.IsEdition_EntORDev() == 1))
                    {
                        db.CreateCubes();
                    }
                    else
                    {
                        db.Create71Cubes();
                    }
                }

                CubeContextStatuses cubeContextStatusMap = db.getCubeContextStatusMap();
                Parent.CubeMessageHandler.AddCubeContextErrors(cubeContextStatusMap);
            }
            catch (Exception ex)
            {
                Parent.ABMOperation.dump_exceptions(ex);
                Parent.CubeMessageHandler.AddFatalErrorMessageEntry(0, Parent.Operation.createCubesArgs.E_CUBE_GENERATION, ex.Message);
            }
            // The trace is stopped after both success and caught failure; the cancelled return
            // above stops it itself.
            tracer.StopTracer();
        }

        void get_db_objects()
        {
            DebugLog("get database objects: ");
            _dbs = new Dictionary<string, DB>();
            foreach (Database db in _amoServer.Databases)
            {
                DebugLog("add db : " + db.ID);
                DB tmpDB = new DB(db, this);
                // Keyed by DB.Name, which get_DB(string) looks up as the model reference; a
                // duplicate name overwrites the earlier entry.
                _dbs[tmpDB.Name] = tmpDB;
            }
        }

        DB get_DB(CubeCommand cube_command)
        {
            DB idb;
            if (!ABMDBs.TryGetValue(cube_command.InternalName, out idb))
            {
                idb = new DB(cube_command, this);
                ABMDBs[cube_command.InternalName] = idb; // add the service object to the hash in case there are more cubes to be made
            }
            else
                idb.UpdateUnderlyingDatabase(cube_command);
            return idb;
        }

        DB get_DB(int model_id)
        {
            // Database names for a model id take the form "M" plus the id, e.g. 42 gives "M42".
            string newDBname = string.Format("M{0}", model_id);
            DB db;
            ABMDBs.TryGetValue(newDBname, out db);
            return db;
        }

        DB get_DB(string modelRef)
        {
            DB db;
            ABMDBs.TryGetValue(modelRef, out db);
            return db;
        }


        void db_OnReportProgress(object sender, ReportProgressArgs e)
        {
            // Database progress is scaled into the last 70 percent of the bar: 50 percent becomes
            // 30 + 35 = 65.
            int progress = Convert.ToInt32(e.Percent * .70);
            Parent.FireProgress(30 + progress, e.Message);
            if ("eCmdCancelling" == _parent.Status())
            {
                cancel_op();
            }
        }

        /// <summary>
        /// Cancels the current operation on this SSAS connection to the server
        /// </summary>
        public void cancel_op()
        {
            // Guarded so repeated progress or trace events during cancellation send only one
            // CancelCommand.
            if (!_canceling)
            {
                _canceling = true;
                // Cancels whatever command is running on this connection's own session.
                _amoServer.CancelCommand(_amoServer.SessionID);
                DebugLog("Canceling last operation on session : " + _amoServer.SessionID);
                _parent.Cancel();
            }
        }

        private void DebugLog(String message)
        {
            _parent.ABMOperation.Log(message);
        }

        public void Dispose()
        {
            DebugLog("ABMServer dtor");
            if (_amoServer == null) return;
            // Like Disconnect, this also disposes the AMO server object.
            _amoServer.Disconnect();
            _amoServer.Dispose();
            _amoServer = null;
        }
    }
}
