using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using ABMServer.OLAP.Helpers;
using ABMServer.XML.CubeCommand;

//
// Microsoft Analysis Services.
using Microsoft.AnalysisServices;

namespace ABMServer.OLAP
{
    /// <summary>
    /// CSSAS
    ///
    /// The OLAP control for SQL Server Analysis Services. It hands each job to an SSAS.Server,
    /// which works through AMO, and gives the SSAS classes what they ask of their control: the
    /// current command, its message handler and texts, the server edition, and the data source
    /// view that the cubes bind to.
    /// </summary>
    public class CSSAS : OLAPControl
    {
        /// <summary>
        /// Measure columns of the fact view, by cube type, as the MSC, SSC and RC cubes bind them.
        /// </summary>
        private static readonly Dictionary<string, string[]> sFactMeasures = new Dictionary<string, string[]>
        {
            { "MSC", new string[] { "Cost", "Revenue", "OutputQuantity", "SoldQuantity", "TotalDriverQuantity" } },
            { "RC", new string[] { "Cost", "Revenue_I", "OutputQuantity_I", "SoldQuantity_I", "TotalDriverQuantity_I" } },
            { "SSC", new string[] { "Cost", "Revenue_I", "OutputQuantity_I", "SoldQuantity_I", "DriverQuantityCalculated", "TotalDriverQuantity_I" } }
        };

        private SSAS.Server _server;
        private CubeCommand _command;
        private ABMServer.XML.Operation.OperationXml _operation = new ABMServer.XML.Operation.OperationXml();

        //
        // The account to run as on the OLAP server; none when the user name is empty.
        //
        private string _user;
        private string _password;
        private string _domain;
        private Impersonation _impersonation;

        //=============================================================================================================
        #region Create & Destroy
        //-------------------------------------------------------------------------------------------------------------
        public CSSAS() : this("", "", "")
        {
        }

        /// <summary>
        /// A control that connects as the given account.
        /// </summary>
        public CSSAS(string UserName, string Password, string MachineOrDomain)
        {
            _user = UserName;
            _password = Password;
            _domain = MachineOrDomain;
            _abmOperation = new abmOperation();

            //
            // Analysis Services names may not hold these characters.
            //
            sInvalidOLAPChar = ".,;'`:/\\*|?\"&%$!+=()[]{}<>";
            sInvalidDimChar = sInvalidOLAPChar;
            sInvalidLvlChar = sInvalidOLAPChar;
            nMaxDimensionNameLength = 100;

            sSrc = "Source ";
            sDst = "Destination ";
            sCmn = "Common";
            sUnbalancedTag = "Unbalanced";
            sRaggedTag = "Ragged";
            sAllLevel = "All";
            sAllName = "All";
            sOnObject = " on ";

            sDimPeriod = "Period";
            sDimPeriodPl = "Periods";
            sDimScenario = "Scenario";
            sDimScenarioPl = "Scenarios";
            sDimCEType = "Cost Element Type";
            sDimCETypePl = "Cost Element Types";
            sDimDriver = "Driver";
            sDimDriverPl = "Drivers";
            sDimModule = "Module";
            sDimModulePl = "Modules";
            sDimReciprocal = "Reciprocal";
            sDimReciprocalPl = "Reciprocals";
            sDimMeasure = "Measure";
            sDimMeasurePl = "Measures";

            sCubeSSC = "Single Stage Contribution";
            sCubeRC = "Resource Contribution";
            sCubeMSC = "Multi-Stage Contribution";

            sYes = "Yes";
            sNo = "No";
        }
        #endregion Create & Destroy

        //=============================================================================================================
        #region What the SSAS classes use
        //-------------------------------------------------------------------------------------------------------------
        public abmOperation ABMOperation
        {
            get { return _abmOperation; }
        }

        /// <summary>
        /// The report of the current cube command.
        /// </summary>
        public CubeErrorHandler CubeMessageHandler
        {
            get { return _CubeErrorHandler; }
        }

        /// <summary>
        /// The operation running, with the message texts of the cube build.
        /// </summary>
        public ABMServer.XML.Operation.OperationXml Operation
        {
            get { return _operation; }
        }

        /// <summary>
        /// The cube command being built.
        /// </summary>
        public CubeCommand Command
        {
            get { return _command; }
        }

        /// <summary>
        /// The model database's type: "eDbOracle" for an Oracle model.
        /// </summary>
        public string dbType
        {
            get { return _command == null ? "" : _command.DbType; }
        }

        /// <summary>
        /// 1 when the connected server is an Enterprise or Developer edition, else 0.
        /// </summary>
        public int IsEdition_EntORDev()
        {
            ServerEdition edition = _server._amoServer.Edition;
            return (edition == ServerEdition.Enterprise || edition == ServerEdition.Developer) ? 1 : 0;
        }

        /// <summary>
        /// Impersonates the account this control was given; does nothing when it was given none.
        /// </summary>
        public void SetupImpersonation()
        {
            if (string.IsNullOrEmpty(_user) || _impersonation != null)
                return;
            _impersonation = new Impersonation(_user, _password, _domain, this);
        }

        /// <summary>
        /// Quotes a table or column name for the model database's SQL.
        /// </summary>
        public static string QuotedName(string name)
        {
            return "\"" + (name ?? "").Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// A name as it comes from the command, without surrounding white space.
        /// </summary>
        public static string CleanString(string s)
        {
            return s == null ? "" : s.Trim();
        }

        /// <summary>
        /// A binding to a column of the view, typed from the view's column.
        /// </summary>
        public DataItem CreateDataItem(DataSourceView dsv, string table, string column)
        {
            DataTable dt = dsv.Schema.Tables[table];
            if (dt == null || !dt.Columns.Contains(column))
                throw new ArgumentException(string.Format("{0}.{1} is not in the data source view {2}", table, column, dsv.Name));
            OleDbType type;
            switch (Type.GetTypeCode(dt.Columns[column].DataType))
            {
                case TypeCode.Int32: type = OleDbType.Integer; break;
                case TypeCode.Double: type = OleDbType.Double; break;
                case TypeCode.DateTime: type = OleDbType.Date; break;
                default: type = OleDbType.WChar; break;
            }
            return new DataItem(table, column, type);
        }

        //
        // Nothing here reads the model database, so the view's tables are built from the command:
        // the columns each cube and dimension binds, typed as the model keeps them.
        //

        /// <summary>
        /// Adds the cube's fact view: its period and scenario columns, the measures of its type,
        /// one column per numeric attribute and the key of each dimension.
        /// </summary>
        public void AddFactTable(DataSourceView dsv, ABMServer.XML.CubeCommand.Cube cube, CubeCommand command)
        {
            DataTable fact = dsv.Schema.Tables[cube.PublicView] ?? dsv.Schema.Tables.Add(cube.PublicView);
            string prefix = cube.IsMSCCube ? "" : sCmn.Trim() + "_";
            add_column(fact, prefix + "PeriodId", typeof(int));
            add_column(fact, prefix + "ScenarioId", typeof(int));
            string[] measures;
            if (sFactMeasures.TryGetValue(cube.Type, out measures))
                foreach (string measure in measures)
                    add_column(fact, measure, typeof(double));
            foreach (NumericAttribute na in cube.NumericAttributes)
                add_column(fact, "Attribute" + na.Id, typeof(double));
            foreach (Stage stage in cube.Stages)
                foreach (ABMServer.XML.CubeCommand.Dimension dim in stage.Dimensions)
                    add_column(fact, dim.FactTableField, typeof(int));
        }

        /// <summary>
        /// Adds a dimension table under its alias, with the columns of each command dimension of
        /// that alias: keys, name, and per level its key, name and order columns.
        /// </summary>
        public void AddTable(DataSourceView dsv, string table, string alias, bool builtin)
        {
            DataTable dt = dsv.Schema.Tables[alias];
            if (dt == null)
            {
                dt = dsv.Schema.Tables.Add(alias);
                dt.ExtendedProperties["DbTableName"] = table;
            }
            foreach (ABMServer.XML.CubeCommand.Cube cube in _command.Cubes)
                foreach (Stage stage in cube.Stages)
                    foreach (ABMServer.XML.CubeCommand.Dimension dim in stage.Dimensions)
                    {
                        if (XlateSpace(dim.QualifiedAlias) != alias)
                            continue;
                        add_column(dt, "Id", typeof(int));
                        add_column(dt, "ParentId", typeof(int));
                        add_column(dt, dim.DimensionTableField, typeof(int));
                        add_column(dt, dim.DimensionTableNameField, typeof(string));
                        // User dimensions order their levels by display order, the period by date.
                        string order = !builtin ? "DisplayOrder" : (dim.Name == sDimPeriod ? "StartDate" : null);
                        foreach (ABMServer.XML.CubeCommand.Level level in dim.Levels)
                        {
                            add_column(dt, "Id_" + level.Id, typeof(int));
                            add_column(dt, XlateLevelName(level.Name), typeof(string));
                            if (order != null)
                                add_column(dt, order + "_" + level.Id, order == "StartDate" ? typeof(DateTime) : typeof(int));
                        }
                    }
        }

        /// <summary>
        /// Relates a fact view column to the key column of a dimension table.
        /// </summary>
        public void AddRelation(DataSourceView dsv, string fact_table, string fact_column, string dimension_table, string dimension_column)
        {
            string name = fact_table + "_" + fact_column + "_" + dimension_table;
            if (dsv.Schema.Relations.Contains(name))
                return;
            dsv.Schema.Relations.Add(name, dsv.Schema.Tables[dimension_table].Columns[dimension_column],
                dsv.Schema.Tables[fact_table].Columns[fact_column], false);
        }

        private static void add_column(DataTable table, string name, Type type)
        {
            if (!table.Columns.Contains(name))
                table.Columns.Add(name, type);
        }
        #endregion What the SSAS classes use

        //=============================================================================================================
        #region The jobs, handed to SSAS.Server
        //-------------------------------------------------------------------------------------------------------------
        public override string Status()
        {
            return _command_status ?? base.Status();
        }

        /// <summary>
        /// Asks the running command to stop; the build polls the status and cancels on the server.
        /// </summary>
        public override void Cancel()
        {
            _command_status = "eCmdCancelling";
        }

        public override bool IsServiceRunning
        {
            get { return _server != null && _server.IsServiceRunning; }
        }

        /// <summary>
        /// Connects to the named server. The first connection throws when the server can't be
        /// reached; a later one that fails leaves IsConnected false.
        /// </summary>
        public override void Connect(string ServerName)
        {
            _server_name = ServerName;
            if (_server == null)
                _server = new SSAS.Server(ServerName, true, this);
            else
                _server.Connect(ServerName);
        }

        public override void Connect()
        {
            Connect(_server_name);
        }

        public override void Disconnect()
        {
            if (_server != null)
                _server.Disconnect();
            if (_impersonation != null)
                _impersonation.Dispose();
            _impersonation = null;
        }

        public override bool IsConnected
        {
            get { return _server != null && _server.IsConnected; }
        }

        public override bool OLAPDatabaseExits(string dbName)
        {
            return _server.OlapDbExists(dbName);
        }

        public override List<string> ListOLAPDBs()
        {
            return _server.ListOlapDatabases();
        }

        public override List<string> ListCubes(string Database)
        {
            return _server.ListCubes(Database);
        }

        /// <summary>
        /// Builds the command's cubes. Their outcome, and each context's status, is in
        /// GetCubeGenerationErrorsXML afterwards.
        /// </summary>
        public override void CreateCubes(CubeCommand CubeCommand)
        {
            _command_status = "eCmdExecuting";
            _command = CubeCommand;
            _CubeErrorHandler = new CubeErrorHandler(CubeCommand.GetXmlString());
            _server.CreateCubes(CubeCommand);
            _command_status = (_command_status == "eCmdCancelling") ? "eCmdCancelled" : "eCmdComplete";
        }

        public override void DeleteCubes(int ModelId, string ModelRef, string CubeIds)
        {
            _server.DeleteCubes(ModelId, ModelRef, CubeIds);
        }

        public override void DeleteAllCubes(int ModelId, string ModelRef)
        {
            _server.DeleteAllCubes(ModelId, ModelRef);
        }

        public override void AddUsers(int ModelId, string ModelRef, string Users, string CubeNames)
        {
            _server.AddUsers(ModelId, ModelRef, Users, CubeNames);
        }

        public override void RemoveUsers(int ModelId, string ModelRef, string Users, string CubeNames)
        {
            _server.RemoveUsers(ModelId, ModelRef, Users, CubeNames);
        }

        public override void RenameCube(int ModelId, string ModelRef, string orgName, string newName)
        {
            _server.RenameCube(ModelId, ModelRef, orgName, newName);
        }

        public override int GetCubeState(int ModelId, string ModelRef, string cubeName)
        {
            return _server.GetCubeState(ModelId, ModelRef, cubeName);
        }

        public override string GetAuthorizedUsers(int ModelId, string ModelRef, string CubeName)
        {
            return _server.GetUsers(ModelId, ModelRef, CubeName);
        }

        /// <summary>
        /// The last cube command with its REPORT and each context's Status; "" before any.
        /// </summary>
        public override string GetCubeGenerationErrorsXML()
        {
            return _CubeErrorHandler == null ? "" : _CubeErrorHandler.GetCubeLog();
        }
        #endregion The jobs, handed to SSAS.Server
    }
}
