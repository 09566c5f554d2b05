/*
 * Installs, upgrades and removes the two SQL Server databases of the ABM setup, the Admin database
 * and the Model database, over OLE DB. An install creates each database where needed, runs its
 * create and stocking scripts and registers the current user, then records the new schema version
 * in both databases. An upgrade walks every minor version between the installed schema and the
 * shipped one. It appends the matching upgrade templates to a per-database script file, repeating
 * model templates once per collected model id, then replays that file batch by batch at each GO
 * and sets sp_addsrvrolemember lines aside to run after the batches. ABMDbCategory is the shared
 * state that picks the database, version field, script file and templates the private helpers use,
 * so Initialize must set it before any of them run. Removal either drops each database through a
 * drop template or, when existing objects are kept, drops its tables, views, procedures and
 * triggers one by one.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;

namespace dbupgrade
{
    /// <summary>
    /// Implements the Db operations for SQL Server. The private members from Initialize through
    /// CommitTransUpgrade share the connection, transaction, script writer and category fields, so
    /// calls into them follow the order that CreateABMDb and UpgradeABMDatabase use.
    /// </summary>
    public class DbSQLServer : Db
    {
        /// <summary>
        /// Creates fresh DbSQLServerSettings and then runs Init, which resets every connection
        /// field, the model id buffer and both stored versions to 0.0.
        /// </summary>
        public DbSQLServer()
        {
            m_oDbSettings = new DbSQLServerSettings();
            Init();
        }

        /// <summary>
        /// Uses the caller's settings object, which must be a DbSQLServerSettings: the cast throws
        /// InvalidCastException for any other DbSettings type. The parameter itself is not
        /// reassigned here.
        /// </summary>
        public DbSQLServer(ref DbSettings settings)
        {
            m_oDbSettings = (DbSQLServerSettings)settings;
            Init();
        }

        ~DbSQLServer()
        {
        }

        #region Public Member Functions

        /// <summary>
        /// Resets the object to its starting state. m_colModelIds gets 1000 zeroed slots and
        /// m_Index starts at 0, so CollectModelIds fills from the start and the first 0 marks the
        /// end of the list. Both stored versions start at 0.0, which GetABMVersion keeps reporting
        /// for a database that Initialize finds missing or invalid. Every script and template below
        /// is resolved against the scripts path set here.
        /// </summary>
        public override void Init()
        {
            m_oConn = null;
            m_oCmd = null;
            m_oFileWriter = null;
            m_Index = 0;

            m_colModelIds = new int[1000];
            m_oAdminVersion = new DbVersion();
            m_oModelVersion = new DbVersion();
            m_oAdminVersion.SetMajor(0);
            m_oAdminVersion.SetMinor(0);
            m_oModelVersion.SetMajor(0);
            m_oModelVersion.SetMinor(0);

            SetDbScriptsPath(GetCurrentPath() + DbLocals.DB_PATH_SQLSERVER_SCRIPTS);

            // A connection and a command are created here because BeginTransUpgrade and
            // ExecuteTransUpgrade only do their work while both fields are non-null.
            m_oConn = new OleDbConnection();
            m_oCmd = new OleDbCommand();
        }

        /// <summary>
        /// Releases what Init and an upgrade opened: the shared connection is closed, and closing
        /// the script writer flushes any lines still buffered for the upgrade script file. Each
        /// field is nulled, so a second call finds nothing to close.
        /// </summary>
        public override void UnInit()
        {
            if (null != m_oConn)
            {
                m_oConn.Close();
                m_oConn = null;
            }

            m_oCmd = null;

            if (null != m_oFileWriter)
            {
                m_oFileWriter.Close();
                m_oFileWriter = null;
            }
        }

        /// <summary>
        /// Installs the databases, the tables, the procedures, the functions, etc.,
        /// needed by OpenEdge for a new installation.
        /// </summary>
        public override void Install()
        {
            // Admin is created first: CreateABMDb for Model compares the Model name with the Admin
            // name to decide whether a separate database is needed, and the Admin pass writes the
            // ModelDatabase row that names the Model database.
            CreateABMDb(DbLocals.EDbCategory.eDbAdmin);
            CreateABMDb(DbLocals.EDbCategory.eDbModel);

            // Writes the shipped schema version into the SchemaVersion table of both databases
            // once both are built.
            FinalizeOperation(DbLocals.EDbAction.eDbActionInstall);
        }

        /// <summary>
        /// Brings both databases from the installed schema version, read from the Admin database,
        /// up to the version shipped for SQL Server, then runs the version-specific extras and
        /// records the new version.
        /// </summary>
        public override void Upgrade()
        {
            DbVersion verNew = new DbVersion();
            DbVersion verInstalled = new DbVersion();

            verNew.CopyFrom(DbLocals.GetNewSchemaVersion(DbLocals.DB_NAME_SQLSERVER));
            // verInstalled is read before any script runs, so the 1.49 and fast-load checks below
            // test the version the databases had when Upgrade began.
            verInstalled.CopyFrom(GetSchemaVersion(DbLocals.EDbCategory.eDbAdmin));
            // The minor versions count only when the majors are equal, so 1.50 to 2.0 upgrades.
            if (verNew.IsOlderThan(verInstalled))
                throw (new DbSetupException(DbLocals.ERR_DATABASE_HAS_LATER_VERSION));

            if (IsUpgradeAvailable())
            {
                if (verNew > verInstalled)
                {
                    // Model ids are collected once, before either database is upgraded, because
                    // the Model pass repeats every model template for each collected id.
                    CollectModelIds();
                    UpgradeABMDatabase(DbLocals.EDbCategory.eDbAdmin);
                    UpgradeABMDatabase(DbLocals.EDbCategory.eDbModel);
                }

                // Only the exact step from 1.49 to 1.50 runs ColumnLayoutUpgrade against the Model
                // database; an upgrade from 1.48 to 1.50, for example, does not.
                if ((verInstalled.GetMajor() == 1)
                    && (verInstalled.GetMinor() == 49)
                    && (verNew.GetMajor() == 1)
                    && (verNew.GetMinor() == 50))
                {
                    ColumnLayoutUpgrade update = new ColumnLayoutUpgrade(
                        GetDbSettings().GetConnectionString(DbLocals.EDbCategory.eDbModel));
                    update.Start();
                }
                // Any installed 1.x version whose minor is below DB_USER_MIGRATE_VERSION also gets
                // the FastLoadOption row, after the upgrade scripts have run.
                if ((verInstalled.GetMajor() == 1)
                    && (verInstalled.GetMinor() < DbLocals.DB_USER_MIGRATE_VERSION)
                    )
                {
                    PopulateFastLoadOption();
                }
            }

            // FinalizeOperation runs even when no upgrade was available, and UnInit then closes
            // the shared connection and the script writer.
            FinalizeOperation(DbLocals.EDbAction.eDbActionUpgrade);

            // Shut down
            this.UnInit();
        }

        /// <summary>
        /// Removes both databases, or only their objects when existing objects are kept (see
        /// DeleteSQLServerDb), and then calls RemoveABMUsersFromDb on the settings.
        /// </summary>
        public override void Remove()
        {
            DeleteSQLServerDb(DbLocals.EDbCategory.eDbAdmin);
            DeleteSQLServerDb(DbLocals.EDbCategory.eDbModel);

            this.GetDbSettings().RemoveABMUsersFromDb();
        }

        /// <summary>
        /// Has no work to do for SQL Server.
        /// </summary>
        public override void DbRevalidate()
        {
        }

        /// <summary>
        /// Check to see if there is an update to the current OpenEdge ABM Admin
        /// database schema and/or OpenEdge ABM Model database schema.
        /// </summary>
        /// <returns>
        /// true if there is an update
        /// false if there is not
        /// </returns>
        public override bool IsUpgradeAvailable()
        {
            // Both versions are only created when the Admin database has a SchemaVersion table; on
            // the other paths the comparison at the end receives them as null.
            DbVersion oVersionCurrent = null;
            DbVersion oVersionInstalled = null;
            bool bReturn = false;

            if (true == GetDbSettings().IsABMDbExists())
            {
                if (true == IsTableExists("SchemaVersion",
                    GetDbName(DbLocals.EDbCategory.eDbAdmin)))
                {
                    int nMinor = 0;
                    int nMajor = 0;
                    string strSQL = string.Empty;

                    oVersionCurrent = new DbVersion();
                    oVersionInstalled = new DbVersion();

                    // ISNULL turns an empty SchemaVersion table into 0 and 0, so the installed
                    // version reads as 0.0 instead of failing on a NULL value. Each MAX is taken
                    // over its own column.
                    strSQL = "SELECT ISNULL(MAX(MajorVersion), 0) MajorVersion"
                        + ", ISNULL(MAX(MinorVersion), 0) MinorVersion"
                        + " FROM [" + GetDbSettings().GetDbName(DbLocals.EDbCategory.eDbAdmin) + "].[dbo].[SchemaVersion]";
                    try
                    {
                        oVersionCurrent.CopyFrom(DbLocals.GetNewSchemaVersion(DbLocals.DB_NAME_SQLSERVER));

                        // A separate short-lived connection is opened on the admin connection
                        // string with ';Connection Lifetime=10' appended, independent of the
                        // shared m_oConn.
                        using (OleDbConnection OleDbCon = new OleDbConnection(
                            GetDbSettings().GetAdminConnectionString() +
                            ";Connection Lifetime=10"))
                        {
                            OleDbCon.Open();

                            using (OleDbCommand oCmd = new OleDbCommand(strSQL, OleDbCon))
                            {
                                using (OleDbDataReader oDr = oCmd.ExecuteReader())
                                {
                                    // The aggregate query returns one row, so the loop body runs
                                    // once.
                                    while (oDr.Read())
                                    {
                                        nMajor = oDr.GetInt32(0);
                                        nMinor = oDr.GetInt32(1);
                                    }
                                }
                            }
                        }
                        oVersionInstalled.SetMajor(nMajor);
                        oVersionInstalled.SetMinor(nMinor);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
                else
                {
                    // When the Admin database exists without a SchemaVersion table and existing
                    // objects are in use, no upgrade is reported.
                    if (true == this.GetDbSettings().UseExistingObjects)
                        return (false);
                }
            }

            // An upgrade is available when the shipped version compares greater than the installed
            // one, for example installed 1.49 and shipped 1.50.
            bReturn = (oVersionCurrent > oVersionInstalled);
            return (bReturn);
        }

        /// <summary>
        /// Returns the version held in the newest SchemaVersion row, by highest ID, of the database
        /// for eType. Only the first row is read; when the table is empty the returned DbVersion
        /// keeps the values its constructor gave it. The connection string chooses the database, so
        /// the query names dbo.SchemaVersion without a database prefix.
        /// </summary>
        public override DbVersion GetSchemaVersion(DbLocals.EDbCategory eType)
        {
            string strQuery = string.Empty;
            DbVersion oSchemaVersion = new DbVersion();

            try
            {
                strQuery = "SELECT MajorVersion, MinorVersion FROM dbo.SchemaVersion ORDER BY ID DESC";

                using (OleDbConnection oOleDbConnection = new OleDbConnection(GetDbSettings().GetConnectionString(eType)))
                {
                    oOleDbConnection.Open();

                    using (OleDbCommand oOleDbCommand = new OleDbCommand())
                    {
                        oOleDbCommand.Connection = oOleDbConnection;
                        oOleDbCommand.CommandText = strQuery;

                        using (OleDbDataReader dr = oOleDbCommand.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                oSchemaVersion.SetVersion(dr.GetInt32(0), dr.GetInt32(1));
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return oSchemaVersion;
        }
        #endregion

        #region Private Member Variables

        /// <summary>
        /// Reader reused by BeginTransUpgrade for its setup commands; it is closed right after each
        /// one.
        /// </summary>
        private OleDbDataReader m_oDr;
        /// <summary>
        /// Command bound to m_oConn. AbortTransUpgrade sets it to null, after which
        /// BeginTransUpgrade and ExecuteTransUpgrade skip their work until Init creates a new one.
        /// </summary>
        private OleDbCommand m_oCmd;
        /// <summary>
        /// Connection that BeginTransUpgrade opens on the Admin connection string and that carries
        /// m_oTrans until CommitTransUpgrade or AbortTransUpgrade closes it.
        /// </summary>
        private OleDbConnection m_oConn;
        /// <summary>
        /// Transaction begun by BeginTransUpgrade only when UseTransactionsInUpgrade is true.
        /// </summary>
        private OleDbTransaction m_oTrans;
        /// <summary>
        /// Writer for the upgrade script file of the current category; it is created by the first
        /// AppendUpgradeScript call and must be closed before the file is read back.
        /// </summary>
        private StreamWriter m_oFileWriter;
        /// <summary>
        /// Next free slot in m_colModelIds; in this class only Init sets it back to 0.
        /// </summary>
        private int m_Index;

        private DbLocals.EDbCategory m_eDbCat;
        private DbLocals.EDbUpgradeType m_eUpgradeType;

        /// <summary>
        /// When true, BeginTransUpgrade wraps the replay in a transaction and lines that cannot run
        /// inside one are diverted to NonTransUpgradeScript.
        /// </summary>
        private bool m_bUseTransactionsInUpgrade;
        /// <summary>
        /// Statements collected by ExecuteTransUpgrade that ExecuteNonTransUpgrade runs as one
        /// command after the batches.
        /// </summary>
        private string m_strNonTransUpgradeScript;
        /// <summary>
        /// Statements that BeginTransUpgrade runs before it begins the transaction, such as the
        /// ModelOptionsInternal table queued for step 1.15.
        /// </summary>
        private string m_strPreTransUpgradeScript;

        /// <summary>
        /// Installed versions of the Admin and Model databases, filled by Initialize and reached
        /// through GetABMVersion according to ABMDbCategory.
        /// </summary>
        protected DbVersion m_oAdminVersion;
        protected DbVersion m_oModelVersion;
        protected DbSQLServerSettings m_oDbSettings;

        #endregion

        #region Private Member Properties

        /// <summary>
        /// Category the helpers work on. GetScriptFilePath, GetCreateSQL, GetDataStockingScript and
        /// the version accessors all read it, so Initialize must set it before any of them run.
        /// </summary>
        private DbLocals.EDbCategory ABMDbCategory
        {
            get
            {
                return (m_eDbCat);
            }
            set
            {
                m_eDbCat = value;
            }
        }

        private bool UseTransactionsInUpgrade
        {
            get
            {
                return (m_bUseTransactionsInUpgrade);
            }
            set
            {
                m_bUseTransactionsInUpgrade = value;
            }
        }
        private string NonTransUpgradeScript
        {
            get
            {
                return (m_strNonTransUpgradeScript);
            }
            set
            {
                m_strNonTransUpgradeScript = value;
            }
        }
        private string PreTransUpgradeScript
        {
            get
            {
                return (m_strPreTransUpgradeScript);
            }
            set
            {
                m_strPreTransUpgradeScript = value;
            }
        }

        #endregion

        #region Private Member Functions

        /// <summary>
        /// Builds an sqloledb connection string for the Admin database from the server name, Admin
        /// database name, ABM login and password, then writes it through the string overload.
        /// Example: server S, database A, login U and password P give Provider=sqloledb;Data
        /// Source=S;Initial Catalog=A;User Id=U;Password=P;
        /// </summary>
        protected override void SaveConnectionString()
        {
            string strConnectionString =
                "Provider=sqloledb;"
                + "Data Source=" + GetDbSettings().ServerName;

            strConnectionString += ";Initial Catalog=" + GetDbSettings().AdminDbName
                + ";User Id=" + GetDbSettings().ABMLogin
                + ";Password=" + GetDbSettings().ABMLoginPwd + ";";

            try
            {
                SaveConnectionString(strConnectionString);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Writes the configuration file that cDbHelpers reads: the connection string with the
        /// settings and versions of this database.
        /// </summary>
        protected override void SaveConnectionString(string strConn)
        {
            // GetABMDbVersion queries the Admin SchemaVersion table, so the configuration is only
            // written once that table can be read; the shipped version is passed as a string
            // alongside it.
            GetDbSettings().WriteDbSetupConfigToFile(new cDbHelpers().BuildConfiguration(GetDbSettings(), strConn,
                DbLocals.GetNewSchemaVersion(DbLocals.DB_NAME_SQLSERVER).String(), GetABMDbVersion()));
        }

        /// <summary>
        /// Formats the newest Admin SchemaVersion row as major, DB_DOT_SYMBOL and minor joined; a
        /// minor of 5 prints as 5, not 05.
        /// </summary>
        protected override string GetABMDbVersion()
        {
            DbVersion dbVersion = new DbVersion();
            dbVersion.CopyFrom(GetSchemaVersion(DbLocals.EDbCategory.eDbAdmin));
            return (dbVersion.GetMajor().ToString() + DbLocals.DB_DOT_SYMBOL
                + dbVersion.GetMinor().ToString());
        }

        /// <summary>
        /// Loads the system column layouts from the SystemColumnLayouts folder one level above the
        /// current path into the Model database. A failed run shows installer.Error in a message
        /// box instead of throwing.
        /// </summary>
        protected override void InstallColumnLayouts()
        {
            string strLayoutPath = DbLocals.GetCurrentPath() + "..\\SystemColumnLayouts";
            InstallSystemLayouts installer = new InstallSystemLayouts(
                GetDbSettings().GetConnectionString(DbLocals.EDbCategory.eDbModel),
                strLayoutPath);
            System.Boolean bRetCode = installer.Start();
            if (bRetCode == false)
                MessageBox.Show(installer.Error);
        }

        /// <summary>
        /// Creates an ABM database (Admin or Model).
        /// </summary>
        ///
        /// <param name="eType">Specifies which ABM database this is.</param>
        ///
        /// <returns>
        /// <value>true</value> if operation is successful; otherwise, <value>false</value>.
        /// </returns>
        private bool CreateABMDb(DbLocals.EDbCategory eType)
        {
            try
            {
                this.Initialize(eType);

                if ((eType == DbLocals.EDbCategory.eDbAdmin)
                    || ((eType == DbLocals.EDbCategory.eDbModel)
                        && (GetDbName(DbLocals.EDbCategory.eDbModel) != GetDbName(DbLocals.EDbCategory.eDbAdmin))))
                {
                    GetDbSettings().CreateDatabase(GetDbName(eType));
                }

                GetDbSettings().CreateABMDatabaseObjects(GetFullScriptPath(GetCreateSQL()));
                GetDbSettings().PopulateData(GetFullScriptPath(GetDataStockingScript()));

                AddCurrentUserAsAdmin(eType);
                AddUpgradingUserAsAdmin(eType);
                AddBulkAdminRoleToLogin(eType);
                AddDefaultModelDatabaseEntry(eType);
            }
            catch (System.Exception e)
            {
                throw e;
            }

            return (true);
        }

        private void SetDbSettings(DbSQLServerSettings oDbSettings)
        {
            m_oDbSettings = oDbSettings;
        }
        private DbSQLServerSettings GetDbSettings()
        {
            return (m_oDbSettings);
        }

        /// <summary>
        /// Returns the stored version object itself for the current category, so callers that want
        /// their own value use CopyFrom, as UpgradeABMDatabase does; any other category gets a new
        /// DbVersion.
        /// </summary>
        private DbVersion GetABMVersion()
        {
            DbVersion dbVersion = new DbVersion();

            if (ABMDbCategory == DbLocals.EDbCategory.eDbAdmin)
            {
                return (m_oAdminVersion);
            }
            else if (ABMDbCategory == DbLocals.EDbCategory.eDbModel)
            {
                return (m_oModelVersion);
            }

            return (dbVersion);
        }
        /// <summary>
        /// Stores oVersion into the field for the current category through CopyFrom; other
        /// categories are ignored.
        /// </summary>
        private void SetABMVersion(DbVersion oVersion)
        {
            if (ABMDbCategory == DbLocals.EDbCategory.eDbAdmin)
            {
                m_oAdminVersion.CopyFrom(oVersion);
            }
            else if (ABMDbCategory == DbLocals.EDbCategory.eDbModel)
            {
                m_oModelVersion.CopyFrom(oVersion);
            }

        }

        /// <summary>
        /// Finalize an install, upgrade operation.
        /// </summary>
        ///
        /// <param name="eOp">Type of operation.</param>
        private void FinalizeOperation(DbLocals.EDbAction eOp)
        {
            DbVersion newVer = new DbVersion();
            DbVersion curVer = new DbVersion();

            newVer.CopyFrom(DbLocals.GetNewSchemaVersion(DbLocals.DB_NAME_SQLSERVER));
            curVer.CopyFrom(GetSchemaVersion(DbLocals.EDbCategory.eDbAdmin));

            if ((eOp == DbLocals.EDbAction.eDbActionInstall) || ((eOp == DbLocals.EDbAction.eDbActionUpgrade)
                    && ((newVer.GetMajor() >= curVer.GetMajor())
                        || (newVer.GetMinor() >= curVer.GetMinor()))))
            {
                LogSchemaVersion(
                    GetDbSettings().GetConnectionString(DbLocals.EDbCategory.eDbAdmin),
                    newVer);
                LogSchemaVersion(
                    GetDbSettings().GetConnectionString(DbLocals.EDbCategory.eDbModel),
                    newVer);
            }
        }
        /// <summary>
        /// Initializes an ABM (Admin or Model) object.
        /// </summary>
        ///
        /// <param name="eType">Specifies which ABM database this is.</param>
        private void Initialize(DbLocals.EDbCategory eType)
        {
            DeleteTemporaryDbCreateScripts();

            this.ABMDbCategory = eType;
            GetDbSettings().SetDbType(eType);
            FileInfo oFile = new FileInfo(GetScriptFilePath());
            if (oFile.Exists)
            {
                oFile.Delete();
            }

            if (true == GetDbSettings().IsABMDbExists(eType)
                && true == GetDbSettings().IsABMDbValid(eType))
            {
                this.SetABMVersion(GetSchemaVersion(this.ABMDbCategory));
            }
        }

        private DbLocals.EDbUpgradeType GetUpgradeType()
        {
            return (m_eUpgradeType);
        }
        /// <summary>
        /// Records the upgrade type and points m_strSqlPath at the matching upgrade template in the
        /// scripts folder; any other value leaves m_strSqlPath unchanged.
        /// </summary>
        private void SetUpgradeType(DbLocals.EDbUpgradeType eType)
        {
            m_eUpgradeType = eType;
            switch (eType)
            {
                case DbLocals.EDbUpgradeType.eDbUpgradeAdmin:
                    m_strSqlPath = GetDbScriptsPath() + DbLocals.ADMIN_UPGRADE_SQL_NAME;
                    break;
                case DbLocals.EDbUpgradeType.eDbUpgradeMeta:
                    m_strSqlPath = GetDbScriptsPath() + DbLocals.META_UPGRADE_SQL_NAME;
                    break;
                case DbLocals.EDbUpgradeType.eDbUpgradeModel:
                    m_strSqlPath = GetDbScriptsPath() + DbLocals.MODEL_UPGRADE_SQL_NAME;
                    break;
            }
        }

        /// <summary>
        /// Upgrades (one step) an ABM database (Admin or Model).
        /// </summary>
        ///
        /// <param name="ver">the version to upgrade.</param>
        private void OneStepUpgrade(DbVersion ver)
        {
            if (ver > GetABMVersion())
            {
                switch (ABMDbCategory)
                {
                    case DbLocals.EDbCategory.eDbAdmin:
                        ProcessOneStepUpgrade(DbLocals.EDbUpgradeType.eDbUpgradeAdmin, ver);
                        break;
                    case DbLocals.EDbCategory.eDbModel:
                        // For step 1.15 under transactions, the ModelOptionsInternal table goes
                        // into PreTransUpgradeScript so it is created before BeginTransUpgrade
                        // opens the transaction.
                        if (UseTransactionsInUpgrade && ver.GetMajor() == 1 && ver.GetMinor() == 15)
                        {
                            CreateModelOptionsTableOutsideTransaction();
                        }
                        ProcessOneStepUpgrade(DbLocals.EDbUpgradeType.eDbUpgradeMeta, ver);
                        ProcessOneStepUpgrade(DbLocals.EDbUpgradeType.eDbUpgradeModel, ver);
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the template for eUType at version ver and appends it to the upgrade script. For
        /// Model templates, BeforeOneStepModelUpgrade first runs for every collected model id, and
        /// the template is then appended once per id with its model placeholders filled in. A
        /// missing template file yields an empty string, and the step adds nothing.
        /// </summary>
        private void ProcessOneStepUpgrade(DbLocals.EDbUpgradeType eUType, DbVersion ver)
        {
            string strScript = string.Empty;
            string strFinalScript = string.Empty;
            Int32 nModelId = 0;

            if (eUType == DbLocals.EDbUpgradeType.eDbUpgradeModel)
            {
                for (int i = 0; i < m_colModelIds.Length; i++)
                {
                    nModelId = m_colModelIds[i];

                    // m_colModelIds is zero-terminated: slots after the last collected id stay 0
                    // from Init, so the first 0 ends the walk.
                    if (nModelId == 0)
                        break;

                    BeforeOneStepModelUpgrade(ver, nModelId);
                }
            }

            strScript = GetUpgradeSql(eUType, ver);
            if (strScript != string.Empty)
            {
                // The MODEL_DB and ADMIN_DB placeholders are filled with the configured database
                // names before the script is appended.
                strScript = strScript.Replace(DbLocals.MODEL_DB, GetDbSettings().ModelDbName);
                strScript = strScript.Replace(DbLocals.ADMIN_DB, GetDbSettings().AdminDbName);
                switch (eUType)
                {
                    case DbLocals.EDbUpgradeType.eDbUpgradeAdmin:
                        AppendUpgradeScript(strScript);
                        break;
                    case DbLocals.EDbUpgradeType.eDbUpgradeMeta:
                        AppendUpgradeScript(strScript);
                        break;
                    case DbLocals.EDbUpgradeType.eDbUpgradeModel:
                        for (int i = 0; i < m_colModelIds.Length; i++)
                        {
                            nModelId = m_colModelIds[i];

                            if (nModelId <= 0)
                                break;

                            // Table prefixes of model 0 become those of the current model and
                            // ##MODEL_ID becomes its number; for id 7, M0_Dimension becomes
                            // M7_Dimension and ##MODEL_ID becomes 7.
                            strFinalScript = strScript.Replace(
                                    "M0_",
                                    "M" + nModelId.ToString() + "_");

                            strFinalScript = strFinalScript.Replace(
                                "##MODEL_ID", nModelId.ToString());

                            AppendUpgradeScript(strFinalScript);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Runs work that must be done before a model template is appended: at the step whose minor
        /// is one past DB_USER_MIGRATE_VERSION, it adds the IsSystemDim columns for this model.
        /// </summary>
        private void BeforeOneStepModelUpgrade(DbVersion ver, Int32 nModelId)
        {
            if (ver.GetMinor() == DbLocals.DB_USER_MIGRATE_VERSION + 1)
            {
                AddIsSystemColumns(nModelId);
            }
        }

        /// <summary>
        /// Reads every dimension Id from the model's dimension table and adds one IsSystemDim
        /// column per dimension to its AccountCenter table. The columns are added at once through
        /// ExecuteQuery during the version walk, not through the script file, so they exist before
        /// the queued scripts are replayed. Example: model 7 with dimensions 1 and 3 gets
        /// IsSystemDim1 and IsSystemDim3 on M7_AccountCenter.
        /// </summary>
        private void AddIsSystemColumns(Int32 nModelId)
        {
            string strQuery = "SELECT Id FROM M" + nModelId.ToString() + "_Dimension";

            using (OleDbConnection OleDbCon = new OleDbConnection(
                GetDbSettings().GetServerConnectionString(DbLocals.EDbCategory.eDbModel)))
            {
                OleDbCon.Open();

                using (OleDbCommand oCmd = new OleDbCommand(strQuery, OleDbCon))
                {
                    using (OleDbDataReader oDr = oCmd.ExecuteReader())
                    {
                        while (oDr.Read())
                        {
                            Int32 nDimId = oDr.GetInt32(0);
                            AddIsSystemColumn(nModelId, nDimId);
                        }
                    }
                }
            }
        }
        private void AddIsSystemColumn(Int32 nModelId, Int32 nDimId)
        {
            string strTable = "M" + nModelId.ToString() + "_AccountCenter";
            string strColumn = "IsSystemDim" + nDimId.ToString();
            // Existing rows take the default 0, which lets a NOT NULL column be added to a table
            // that already holds rows.
            string strColumnType = "smallint NOT NULL DEFAULT 0";
            AddColumn(strTable, strColumn, strColumnType);
        }
        /// <summary>
        /// Adds the column only when syscolumns has no column of that name on the table, so running
        /// a step again does not fail on a column that already exists. The names are concatenated
        /// into the SQL text.
        /// </summary>
        private void AddColumn(string sTable, string sColumn, string sColumnType)
        {
            string strQuery =
                "IF NOT EXISTS (SELECT name FROM dbo.syscolumns WHERE name = '" + sColumn + "'" +
                " AND id = object_id(N'[dbo].[" + sTable + "]')) " +
                " ALTER TABLE [dbo].[" + sTable + "]" + " ADD [" + sColumn + "] " + sColumnType;
            ExecuteQuery(DbLocals.EDbCategory.eDbModel, strQuery);
        }

        /// <summary>
        /// Updates the SchemaVersion table.
        /// </summary>
        private void LogUpgrade(DbVersion verNew)
        {
            string strScript = string.Empty;

            if (GetABMVersion() == verNew || GetABMVersion() > verNew)
                return;

            strScript = "USE " + GetDbSettings().GetDbName(this.ABMDbCategory);
            AppendUpgradeScript(strScript);

            strScript = " GO ";
            AppendUpgradeScript(strScript);
            strScript = "INSERT SchemaVersion("
                + "MajorVersion, MinorVersion, BuildNumber) "
                + " VALUES(" + verNew.GetMajor().ToString()
                + ", " + verNew.GetMinor().ToString() + ", 0)";
            AppendUpgradeScript(strScript);
        }
        /// <summary>
        /// Queues ALTER DATABASE ... SET RECOVERY SIMPLE for the current database in the upgrade
        /// script rather than running it now.
        /// </summary>
        private void SetSimpleRecoveryModel()
        {
            string strScript = string.Empty;
            strScript = "ALTER DATABASE " + GetDbSettings().GetDbName(this.ABMDbCategory)
                + " SET RECOVERY SIMPLE";
            AppendUpgradeScript(strScript);
        }

        /// <summary>
        /// Begins upgrade transaction.
        /// </summary>
        private void BeginTransUpgrade()
        {
            try
            {
                if (m_oFileWriter != null)
                {
                    m_oFileWriter.Close();
                    m_oFileWriter = null;
                }

                string strScript = GetScriptFilePath();
                if (m_oConn == null)
                {
                    m_oConn = new OleDbConnection();
                }
                if (true == new FileInfo(strScript).Exists
                    && null != m_oConn && null != m_oCmd)
                {
                    m_oConn.ConnectionString = GetDbSettings().GetConnectionString(DbLocals.EDbCategory.eDbAdmin);
                    m_oConn.Open();
                    m_oCmd.Connection = m_oConn;
                    // A timeout of 0 lets these commands run without a time limit.
                    m_oCmd.CommandTimeout = 0;
                    m_oCmd.CommandText = "SET DATEFORMAT mdy";
                    m_oCmd.CommandType = CommandType.Text;
                    m_oDr = m_oCmd.ExecuteReader();
                    m_oDr.Close();
                    if (UseTransactionsInUpgrade)
                    {
                        if (PreTransUpgradeScript.Length > 0)
                        {
                            m_oCmd.CommandText = PreTransUpgradeScript;
                            m_oCmd.CommandType = CommandType.Text;
                            m_oDr = m_oCmd.ExecuteReader();
                            m_oDr.Close();
                        }
                        m_oTrans = m_oConn.BeginTransaction();
                        m_oCmd.Transaction = m_oTrans;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Executes the commands in the upgrade transaction.
        /// </summary>
        private void ExecuteTransUpgrade()
        {
            bool bInMultiLineScript = false;
            string strScriptField = string.Empty;
            string strScriptLine = string.Empty;
            int nIndex = 0;

            string strScript = string.Empty;
            try
            {
                using (OleDbConnection oOleDbConnection
                        = new OleDbConnection(GetDbSettings().GetConnectionString(this.ABMDbCategory)))
                {
                    oOleDbConnection.Open();
                    using (OleDbCommand oOleDbCommand = new OleDbCommand())
                    {
                        oOleDbCommand.Connection = oOleDbConnection;
                        oOleDbCommand.CommandTimeout = 0;

                        strScript = GetScriptFilePath();
                        if (true == new FileInfo(strScript).Exists
                            && null != m_oConn && null != m_oCmd)
                        {
                            // StreamReader detects the byte order mark that StreamWriter writes at
                            // the start of a new Unicode file, so the script from
                            // AppendUpgradeScript is decoded as Unicode despite Encoding.Default.
                            using (StreamReader strRead = new StreamReader(strScript, Encoding.Default))
                            {
                                while (null != strRead && null != (strScriptLine = strRead.ReadLine()))
                                {
                                    if (strScriptLine.StartsWith(DbLocals.SQLSCRIPT_COMMENT_DOUBLE_DASH)
                                        || strScriptLine.StartsWith(DbLocals.SQLSCRIPT_COMMENT_REM)
                                        || strScriptLine.Trim().Length <= 0)
                                        strScriptLine = string.Empty;
                                    else
                                    {
                                        // Lets the Windows Forms message loop run between lines so
                                        // the window stays responsive during long replays.
                                        Application.DoEvents();

                                        // Comments are not allowed inside a statement terminator - Execute() is OK with that but ADODB.Execute() chokes.
                                        if (bInMultiLineScript == true)
                                        {
                                            nIndex = strScriptLine.IndexOf(DbLocals.SQLSCRIPT_CSTYPE_COMMENT_END, 0);	// look for */
                                            // When the end marker is found, the text after it
                                            // still passes through RemoveComments below, so a
                                            // second comment on the same line is stripped too.
                                            if (nIndex > 0)
                                            {
                                                // End of multi-line comment.
                                                bInMultiLineScript = false; // turn off multi-line sequence flag
                                                strScriptLine = strScriptLine.Substring(nIndex + 2);	// get everything after the comment end
                                            }
                                            else
                                            {
                                                strScriptLine = string.Empty;
                                            }
                                        }

                                        if (bInMultiLineScript == false)	// see if this is a multi-line script
                                        {
                                            bInMultiLineScript = (RemoveComments(ref strScriptLine) ? false : true);   // a /* not closed on this line starts a multi-line sequence
                                        }

                                        // A line holding the upgrade progress token after its
                                        // first character is dropped and never sent to the server.
                                        if (strScriptLine.IndexOf(DbLocals.STR_UPGRADE_PROGRESS_TOKEN, 0) > 0)
                                            strScriptLine = string.Empty;

                                        // The diverted statement is saved for
                                        // ExecuteNonTransUpgrade and replaced in the batch by a --
                                        // comment, so the batch still runs and the statement runs
                                        // once, later.
                                        if (UseTransactionsInUpgrade && !IsTransactionFriendly(strScriptLine))
                                        {
                                            this.NonTransUpgradeScript = this.NonTransUpgradeScript + strScriptLine +
                                                DbLocals.SINGLE_SPACE_STRING;
                                            strScriptLine = "-- SKIP UNTIL THE END -- " + strScriptLine;
                                        }

                                        // Example: the lines CREATE TABLE T (A int) and GO send
                                        // one batch holding the CREATE; the GO line itself is
                                        // never sent.
                                        if (strScriptLine.Trim() != DbLocals.SQLSCRIPT_SQL_STATEMENT_TERMINATOR_GO)
                                        {
                                            strScriptField = strScriptField + "\n" + strScriptLine +
                                                DbLocals.SINGLE_SPACE_STRING;
                                        }
                                        else
                                        {
                                            // SuperTrim removes the leading newline that every
                                            // gathered line adds, so a batch of only whitespace
                                            // ends up empty and is not executed.
                                            strScriptField = SuperTrim(strScriptField);
                                            if (strScriptField.Length > 0)
                                            {
                                                oOleDbCommand.CommandText = strScriptField;
                                                oOleDbCommand.ExecuteNonQuery();
                                            }
                                            strScriptField = string.Empty;
                                        }
                                    }
                                }
                            }
                        }

                        // Text after the last GO is still executed, so a script need not end with
                        // a terminator.
                        if (strScriptField.Length > 0)
                        {
                            strScriptField = SuperTrim(strScriptField);
                            if (strScriptField.Length > 0)
                            {
                                oOleDbCommand.CommandText = strScriptField;
                                oOleDbCommand.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Commits upgrade transaction.
        /// </summary>
        private void CommitTransUpgrade()
        {
            try
            {
                if (true == UseTransactionsInUpgrade && null != m_oConn && null != m_oTrans)
                {
                    m_oTrans.Commit();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                FileInfo fileScript = new FileInfo(GetScriptFilePath());
                if (true == fileScript.Exists)
                {
                    fileScript.Delete();
                }
                if (null != m_oConn)
                {
                    m_oConn.Close();
                    m_oConn = null;
                }
            }
        }
        /// <summary>
        /// Rolls back m_oTrans when transactions are on and a connection exists, closes the shared
        /// connection and clears the transaction and the command. With m_oCmd null, later
        /// BeginTransUpgrade and ExecuteTransUpgrade calls skip their work until Init runs again.
        /// </summary>
        private void AbortTransUpgrade(DbLocals.EDbCategory eType)
        {
            if (UseTransactionsInUpgrade && null != m_oConn)
            {
                this.m_oTrans.Rollback();
            }
            if (null != m_oConn)
            {
                m_oConn.Close();
            }
            m_oTrans = null;
            m_oCmd = null;
        }

        /// <summary>
        /// Runs the statements ExecuteTransUpgrade diverted, joined with spaces, as one command on
        /// a new Admin connection, after all batches and before CommitTransUpgrade. Nothing runs
        /// when transactions are off or nothing was diverted.
        /// </summary>
        private void ExecuteNonTransUpgrade()
        {
            if (UseTransactionsInUpgrade)
            {
                try
                {
                    using (OleDbConnection oOleDbConnection
                        = new OleDbConnection(GetDbSettings().GetConnectionString(DbLocals.EDbCategory.eDbAdmin)))
                    {
                        this.NonTransUpgradeScript = this.SuperTrim(this.NonTransUpgradeScript);
                        if (this.NonTransUpgradeScript.Length > 0)
                        {
                            oOleDbConnection.Open();
                            using (OleDbCommand oOleDbCommand
                                = new OleDbCommand(this.NonTransUpgradeScript, oOleDbConnection))
                            {
                                oOleDbCommand.ExecuteNonQuery();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Adds, rather than executes, a guarded CREATE TABLE for ModelOptionsInternal to
        /// PreTransUpgradeScript; the IF NOT EXISTS test lets it run against a database that
        /// already has the table.
        /// </summary>
        private void CreateModelOptionsTableOutsideTransaction()
        {
            string strTable = string.Empty;


            strTable =
@"if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[ModelOptionsInternal]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
  BEGIN
    CREATE TABLE [dbo].[ModelOptionsInternal] (
    [ModelId] [int] NOT NULL ,
    [DefaultOutputQty] [float] NOT NULL ,
    CONSTRAINT [PK_ModelOptionsInternal] PRIMARY KEY  NONCLUSTERED
      (
        [ModelId]
      )  ON [PRIMARY]
    ) ON [PRIMARY]
  End
";
            PreTransUpgradeScript = PreTransUpgradeScript + strTable + "\n";
        }

        private bool IsTransactionFriendly(string strLine)
        {
            // sp_addsrvrolemember cannot run inside a transaction, so this returns false only
            // when the line begins with it.
            return strLine.IndexOf("sp_addsrvrolemember") != 0;
        }
        /// <summary>
        /// This function is called to remove the comments from the string. It returns false when
        /// a comment opens and does not close on this line.
        /// </summary>
        private bool RemoveComments(ref string strScript)
        {
            int pos = 0;
            int start = 0;
            string strNewScript = String.Empty;

            if (strScript.Length > 0)
            {
                pos = strScript.IndexOf(DbLocals.SQLSCRIPT_CSTYPE_COMMENT_START, 0);	// look for /*
                while (pos > 0)
                {
                    strNewScript += strScript.Substring(start, pos - start);		// get the stuff prior to the /*

                    start = strScript.IndexOf(DbLocals.SQLSCRIPT_CSTYPE_COMMENT_END, pos + 2);	// look for */
                    if (start > 1)	// the comment ends on this line
                    {
                        // Skips the two characters of the end marker so the next search and the
                        // kept tail both start after the comment.
                        start += 2;
                        pos = strScript.IndexOf(DbLocals.SQLSCRIPT_CSTYPE_COMMENT_START, start);
                    }
                    else
                    {
                        strScript = strNewScript;
                        return false;	// return false indicating that we are in a multi-line comment
                    }
                }
                strScript = strNewScript + strScript.Substring(start);
            }
            return true;
        }
        /// <summary>
        /// Appends one piece of SQL to the current category's script file. The first call after the
        /// writer is closed opens the file in append mode as UTF-16 and writes SET DATEFORMAT mdy
        /// and GO, so every replay starts with that setting. The ADMIN_DB and MODEL_DB placeholders
        /// are replaced with the names for each category, and a space is added to the end of every
        /// piece.
        /// </summary>
        private void AppendUpgradeScript(string strSubScript)
        {
            if (m_oFileWriter == null)
            {
                m_oFileWriter = new StreamWriter(GetScriptFilePath(), true, Encoding.Unicode);
                m_oFileWriter.WriteLine("SET DATEFORMAT mdy");
                m_oFileWriter.WriteLine("GO");
            }

            strSubScript = strSubScript.Replace(DbLocals.ADMIN_DB, GetDbSettings().GetDbName(DbLocals.EDbCategory.eDbAdmin));
            strSubScript = strSubScript.Replace(DbLocals.MODEL_DB, GetDbSettings().GetDbName(DbLocals.EDbCategory.eDbModel));
            m_oFileWriter.WriteLine(strSubScript + DbLocals.SINGLE_SPACE_STRING);
        }

        /// <summary>
        /// Adds the ABM login to the bulkadmin server role through sp_addsrvrolemember on a server
        /// connection, skipped when existing objects are kept. OLE DB binds the two parameters by
        /// position, login first and role second.
        /// </summary>
        private void AddBulkAdminRoleToLogin(DbLocals.EDbCategory eType)
        {
            if (true == GetDbSettings().UseExistingObjects)
                return;

            using (OleDbConnection oOleDbConnection
                = new OleDbConnection(GetDbSettings().GetServerConnectionString(eType)))
            {
                try
                {
                    oOleDbConnection.Open();

                    using (OleDbCommand cmd = new OleDbCommand("sp_addsrvrolemember", oOleDbConnection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new OleDbParameter("@loginame", GetDbSettings().ABMLogin));
                        cmd.Parameters.Add(new OleDbParameter("@rolename", "bulkadmin"));

                        cmd.ExecuteNonQuery();
                    }
                }
                catch (System.Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Does the actual upgrade of an ABM database (Admin or Model).
        /// </summary>
        ///
        /// <param name="eType">Type of ABM database to upgrade.</param>
        ///
        /// <returns>
        /// <value>true</value> if operation is successful; otherwise, <value>false</value>.
        /// </returns>
        private bool UpgradeABMDatabase(DbLocals.EDbCategory eType)
        {
            bool bReturn = true;
            DbVersion verFinal = DbLocals.GetNewSchemaVersion(DbLocals.DB_NAME_SQLSERVER);
            DbVersion verCurr = new DbVersion();
            try
            {
                this.Initialize(eType);
                // verCurr is a separate object, so advancing its major below leaves the stored
                // version unchanged.
                verCurr.CopyFrom(GetABMVersion());

                if (verFinal > verCurr)
                {
                    // Loop through all schema versions in current major setup for the upgrade
                    // Example: (2.1 -> 3.0)(2.2 -> 3.0)(2.3 -> 3.0)
                    while (verFinal.GetMajor() > verCurr.GetMajor())
                    {
                        DbVersion verTempUp = new DbVersion();
                        // verTempUp marks the last minor of the current major, the end of the walk
                        // for that major.
                        verTempUp.SetVersion(verCurr.GetMajor(), verCurr.GetLastMinorVersionNumber());
                        this.MinorUpgradeDatabases(verCurr, verTempUp);
                        verCurr.IncrementMajor();
                    }

                    // Upgrade (last time, or only time) - Get us to the final result
                    this.MinorUpgradeDatabases(verCurr, verFinal);

                    // Model databases whose stored version is older than the simple-recovery
                    // version get SET RECOVERY SIMPLE queued after every version step.
                    if (eType == DbLocals.EDbCategory.eDbModel)
                    {
                        DbVersion verSimpleRecovery = new DbVersion();
                        verSimpleRecovery.SetVersion(DbLocals.DB_SET_SIMPLE_RECOVERY_VERSION_MAJOR,
                            DbLocals.DB_SET_SIMPLE_RECOVERY_VERSION_MINOR);
                        if (GetABMVersion().IsOlderThan(verSimpleRecovery))
                        {
                            SetSimpleRecoveryModel();
                        }
                    }
                    BeginTransUpgrade();
                    ExecuteTransUpgrade();
                    ExecuteNonTransUpgrade();
                    CommitTransUpgrade();
                }
            }
            catch (System.Exception e)
            {
                AbortTransUpgrade(eType);
                throw e;
            }
            return (bReturn);
        }
        /// <summary>
        /// Deletes ABM databases (Admin and Model).
        /// </summary>
        ///
        /// <param name="eType">Type of ABM database to delete.</param>
        private void DeleteABMDatabase(DbLocals.EDbCategory eType)
        {
            string strSQL = string.Empty;

            try
            {
                using (StreamReader textStreamReader = new StreamReader(GetDbScriptsPath() +
                                        "Delete_" +
                                        GetDbName(eType) + ".sql", Encoding.Default))
                {
                    strSQL = textStreamReader.ReadToEnd();
                }

                using (OleDbConnection OleDbCon = new OleDbConnection(GetDbSettings().GetServerConnectionString(DbLocals.EDbCategory.eDbMaster)))
                {
                    OleDbCon.Open();
                    using (OleDbCommand oCmd = new OleDbCommand(strSQL, OleDbCon))
                    {
                        oCmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Adds the current user as an Admin to the ABM database.
        /// </summary>
        ///
        /// <param name="eType">Type of ABM database.</param>
        private void AddCurrentUserAsAdmin(DbLocals.EDbCategory eType)
        {
            if (DbLocals.EDbCategory.eDbAdmin == eType)
            {
                string strQuery = string.Empty;

                try
                {
                    using (OleDbConnection OleDbCon = new OleDbConnection(GetDbSettings().GetAdminConnectionString()))
                    {
                        OleDbCon.Open();

                        using (OleDbCommand oCmd = new OleDbCommand())
                        {
                            oCmd.Connection = OleDbCon;

                            strQuery = "IF NOT EXISTS(SELECT * FROM OrosUser WHERE NTUserSID = ?)"
                                + " BEGIN "
                                + "INSERT INTO OrosUser(NTUserSID) VALUES(?)"
                                + " END";
                            oCmd.CommandText = strQuery;
                            oCmd.Parameters.Clear();
                            oCmd.Parameters.Add(new OleDbParameter("@sid1", DbLocals.GetCurrentUserSID()));
                            oCmd.Parameters.Add(new OleDbParameter("@sid2", DbLocals.GetCurrentUserSID()));

                            // The empty using block only executes the statement and disposes the
                            // reader.
                            using (OleDbDataReader oDr = oCmd.ExecuteReader())
                            {
                            }

                            strQuery = "IF NOT EXISTS(SELECT * FROM OperationalRoleUser ORU"
                                + ", OrosUser OU"
                                + " WHERE ORU.UserId=OU.Id AND OU.NTUserSID = ?)"
                                + " BEGIN "
                                + "INSERT INTO  OperationalRoleUser(OpRoleId, UserId)"
                                + " SELECT 1, Id"
                                + " FROM OrosUser"
                                + " WHERE NTUserSID = ?"
                                + " END";
                            oCmd.CommandText = strQuery;
                            oCmd.Parameters.Clear();
                            oCmd.Parameters.Add(new OleDbParameter("@sid1", DbLocals.GetCurrentUserSID()));
                            oCmd.Parameters.Add(new OleDbParameter("@sid2", DbLocals.GetCurrentUserSID()));

                            using (OleDbDataReader oDr = oCmd.ExecuteReader())
                            { }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// For the Admin database only, inserts a default ModelDatabase row naming the server and
        /// the Model database, with a single space as login and password and IsDefault 1. Each call
        /// adds one row.
        /// </summary>
        private void AddDefaultModelDatabaseEntry(DbLocals.EDbCategory eType)
        {
            string strQuery = string.Empty;
            try
            {
                if (DbLocals.EDbCategory.eDbAdmin == eType)
                {
                    using (OleDbConnection OleDbCon = new OleDbConnection(
                        GetDbSettings().GetAdminConnectionString()))
                    {
                        OleDbCon.Open();

                        strQuery = "INSERT INTO ModelDatabase("
                            + "ServerName, Name, Login, Password, IsDefault)"
                            + " VALUES(?, ?, ' ', ' ', " + "1"
                            + ")";

                        using (OleDbCommand oCmd = new OleDbCommand())
                        {
                            oCmd.Connection = OleDbCon;
                            oCmd.CommandText = strQuery;
                            oCmd.Parameters.Add(new OleDbParameter("@servername", GetDbSettings().GetServerName()));
                            oCmd.Parameters.Add(new OleDbParameter("@databasename", GetDbSettings().ModelDbName));
                            oCmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Deletes every file in the scripts folder whose name starts with OEModel or OEAdmin;
        /// Initialize calls this before each database is built or upgraded.
        /// </summary>
        private void DeleteTemporaryDbCreateScripts()
        {
            DirectoryInfo di = new DirectoryInfo(GetDbScriptsPath());
            FileInfo[] files = di.GetFiles();
            foreach (FileInfo fi in files)
            {
                if (fi.Name.StartsWith("OEModel"))
                    fi.Delete();
                if (fi.Name.StartsWith("OEAdmin"))
                    fi.Delete();
            }
        }
        /// <summary>
        /// Runs the stocking script for eType as a single batch: every GO in the text is replaced
        /// with a space and the whole script goes in one command on the connection for eType.
        /// </summary>
        private void PopulateData(DbLocals.EDbCategory eType)
        {
            string strScript = string.Empty;

            try
            {
                strScript = DbLocals.ReadFileToString(GetFullScriptPath(GetDataStockingScript()));
                strScript = strScript.Replace(DbLocals.SQLSCRIPT_SQL_STATEMENT_TERMINATOR_GO,
                    DbLocals.SINGLE_SPACE_STRING);

                using (OleDbConnection OleDbCon = new OleDbConnection(
                    GetDbSettings().GetConnectionString(eType)))
                {
                    OleDbCon.Open();

                    using (OleDbCommand oCmd = new OleDbCommand(strScript, OleDbCon))
                    {
                        oCmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Adds user performing upgrade as Admin User to local ABM Admin database.
        /// </summary>
        ///
        /// <param name="eType">Type of ABM database to upgrade.</param>
        private void AddUpgradingUserAsAdmin(DbLocals.EDbCategory eType)
        {
            if (DbLocals.EDbCategory.eDbAdmin == eType)
            {
                string uSid = DbLocals.GetCurrentUserSID();
                string strADOConnection = GetDbSettings().GetConnectionString(
                    DbLocals.EDbCategory.eDbAdmin);

                try
                {
                    using (OleDbConnection OleDbCon = new OleDbConnection(strADOConnection))
                    {
                        OleDbCon.Open();

                        using (OleDbCommand oCmd = new OleDbCommand())
                        {
                            oCmd.Connection = OleDbCon;
                            oCmd.CommandText =
                                "IF NOT "
                                + " (SELECT COUNT('x') FROM OrosUser WHERE NTUserSID = ?) > 0"
                                + "INSERT OrosUser(NTUserSID) VALUES(?)";
                            oCmd.Parameters.Clear();
                            oCmd.Parameters.Add(new OleDbParameter("@sid1", uSid));
                            oCmd.Parameters.Add(new OleDbParameter("@sid2", uSid));
                            using (OleDbDataReader oDr = oCmd.ExecuteReader())
                            { }

                            oCmd.CommandText =
                                "IF NOT "
                                + " (SELECT COUNT('x') FROM OperationalRoleUser"
                                + " WHERE OpRoleId = 1 AND UserId IN"
                                + " (SELECT Id"
                                + " FROM OrosUser"
                                + " WHERE NTUserSID = ?)) > 0 "
                                + "INSERT OperationalRoleUser(OpRoleId, UserId)"
                                + " SELECT 1, Id"
                                + " FROM OrosUser"
                                + " WHERE NTUserSID = ?";
                            oCmd.Parameters.Clear();
                            oCmd.Parameters.Add(new OleDbParameter("@sid1", uSid));
                            oCmd.Parameters.Add(new OleDbParameter("@sid2", uSid));
                            using (OleDbDataReader oDr = oCmd.ExecuteReader())
                            { }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Renames ModelDatabase entries stored under MODEL_DB_NAME to the configured Model name,
        /// on the connection of the current category; returns true or throws.
        /// </summary>
        private bool RenameModelDatabase()
        {
            string strSQL = string.Empty;

            try
            {
                strSQL = "UPDATE ModelDatabase "
                    + " SET Name = ?"
                    + " WHERE Name = ?";

                using (OleDbConnection OleDbCon = new OleDbConnection(GetDbSettings().GetConnectionString(this.ABMDbCategory)))
                {
                    OleDbCon.Open();

                    using (OleDbCommand cmd = new OleDbCommand(strSQL, OleDbCon))
                    {
                        cmd.Connection = OleDbCon;
                        cmd.Parameters.Add(new OleDbParameter("@newname", GetDbSettings().ModelDbName));
                        cmd.Parameters.Add(new OleDbParameter("@oldname", DbLocals.MODEL_DB_NAME));
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return (true);
        }

        /// <summary>
        /// Fills m_colModelIds from the Model table in the Admin database. Model schemas older than
        /// 1.2 take every model, newer ones only Type 1 models. Ids go into consecutive slots
        /// starting at m_Index, and untouched slots stay 0, which ProcessOneStepUpgrade reads as
        /// the end of the list. The buffer from Init has 1000 slots.
        /// </summary>
        private void CollectModelIds()
        {
            string strSQL = string.Empty;
            DbVersion verModelUpgradeDone = new DbVersion(1, 2);

            try
            {

                if (GetSchemaVersion(DbLocals.EDbCategory.eDbModel).IsOlderThan(verModelUpgradeDone))
                {
                    strSQL = "SELECT DISTINCT Id FROM Model";
                }
                else
                {
                    strSQL = "SELECT DISTINCT Id FROM Model WHERE Type = 1";
                }

                using (OleDbConnection OleDbCon = new OleDbConnection(GetDbSettings().GetConnectionString(DbLocals.EDbCategory.eDbAdmin)))
                {
                    OleDbCon.Open();

                    using (OleDbCommand oCmd = new OleDbCommand())
                    {
                        oCmd.Connection = OleDbCon;
                        oCmd.CommandText = strSQL;
                        using (OleDbDataReader dr = oCmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                m_colModelIds.SetValue(dr.GetInt32(0), m_Index++);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Runs OneStepUpgrade for each minor after the old one up to and including the new one,
        /// keeping the old major. Example: 1.47 to 1.50 runs 1.48, 1.49 and 1.50; equal minors run
        /// nothing. verLoop is one object changed in place on each pass.
        /// </summary>
        private bool MinorUpgradeDatabases(DbVersion verOldSchema, DbVersion verNewSchema)
        {
            DbVersion verLoop = new DbVersion();

            verLoop.CopyFrom(verOldSchema);
            for (int nCounter = verOldSchema.GetMinor() + 1; nCounter <= verNewSchema.GetMinor();
                nCounter++)
            {
                verLoop.SetMinor(nCounter);
                OneStepUpgrade(verLoop);
            }
            return (true);
        }

        /// <summary>
        /// Creates a database named strDbName on the master connection unless existing objects are
        /// kept. The Admin and Model categories get 100MB files growing by 20MB, others 2MB growing
        /// by 1MB. From product version 9 the data and log files go into the folder of master.mdf
        /// from GetDataFilePath, for example X_dat.mdf and X_log.ldf for X; earlier versions get a
        /// plain CREATE DATABASE. The command may take up to 600 seconds.
        /// </summary>
        private bool CreateSQLServerDb(string strDbName)
        {
            if (true == this.GetDbSettings().UseExistingObjects)
                return (true);

            // Create Database and Object Qualifier
            string strInitSize = "2MB";
            string strFileGrowth = "1MB";
            string strQuery = string.Empty;
            string strFilePath = string.Empty;

            if (this.ABMDbCategory == DbLocals.EDbCategory.eDbAdmin
                || this.ABMDbCategory == DbLocals.EDbCategory.eDbModel)
            {
                strInitSize = "100MB";
                strFileGrowth = "20MB";
            }

            if (GetDbSettings().GetProductVersion() >= 9)
            {
                strFilePath = GetDataFilePath();
                strQuery = "CREATE DATABASE " + strDbName
                    + " ON ("
                    + " NAME = " + strDbName + "_dat, "
                    + " FILENAME = '" + strFilePath + strDbName + "_dat.mdf'"
                    + ", SIZE = " + strInitSize
                    + ", MAXSIZE = UNLIMITED"
                    + ", FILEGROWTH = " + strFileGrowth
                    + ")"
                    + " LOG ON ("
                    + " NAME = " + strDbName + "_log, "
                    + " FILENAME = '" + strFilePath + strDbName + "_log.ldf'"
                    + ", SIZE = " + strInitSize
                    + ", MAXSIZE = UNLIMITED"
                    + ", FILEGROWTH = 20MB"
                    + ")";
            }
            else
            {
                strQuery = "CREATE DATABASE " + strDbName;
            }

            try
            {
                using (OleDbConnection OleDbCon = new OleDbConnection(GetDbSettings().GetServerConnectionString(DbLocals.EDbCategory.eDbMaster)))
                {
                    OleDbCon.Open();


                    using (OleDbCommand cmd = new OleDbCommand(strQuery, OleDbCon))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandTimeout = 600;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return (true);
        }

        /// <summary>
        /// When existing objects are not kept and the database exists, the drop template is read,
        /// &lt;&lt;DB_NAME&gt;&gt; is replaced with the database name and the result runs on the
        /// master connection. When existing objects are kept and the database exists, only its
        /// objects are removed through ClearSQLServerDb. A missing database is left alone. Returns
        /// true or throws.
        /// </summary>
        private bool DeleteSQLServerDb(DbLocals.EDbCategory eType)
        {
            string strSQL = string.Empty;
            string strDbName = GetDbName(eType);

            if (false == GetDbSettings().UseExistingObjects
                && true == GetDbSettings().IsDatabaseExists(GetDbName(eType)))
            {
                try
                {
                    using (StreamReader textStreamReader = new StreamReader(GetDbScriptsPath()
                                + DbLocals.DB_SQL_SERVER_DB_DROP_FILE, Encoding.Default))
                    {
                        strSQL = textStreamReader.ReadToEnd();
                    }

                    strSQL = strSQL.Replace("<<DB_NAME>>", strDbName);

                    using (OleDbConnection OleDbCon = new OleDbConnection(GetDbSettings().GetServerConnectionString(DbLocals.EDbCategory.eDbMaster)))
                    {
                        OleDbCon.Open();

                        using (OleDbCommand oCmd = new OleDbCommand(strSQL, OleDbCon))
                        {
                            oCmd.CommandType = CommandType.Text;
                            oCmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else if (GetDbSettings().IsDatabaseExists(GetDbName(eType)))
            {
                ClearSQLServerDb(eType);
            }
            return (true);
        }

        /// <summary>
        /// Installs the DropTableConstraints helper, removes objects by kind and drops the helper
        /// in finally, also after a failure. The IsProcedure pass drops the helper too, since it is
        /// a user procedure like the others, which is why DeleteDropConstraintsProcedure first
        /// checks that it still exists.
        /// </summary>
        private void ClearSQLServerDb(DbLocals.EDbCategory eType)
        {
            try
            {
                CreateDropConstraintsProcedure(eType);

                // Drop constraints and tables first, then, views, procedures and triggers
                DeleteABMObjects(eType, "IsUserTable");
                DeleteABMObjects(eType, "IsView");
                DeleteABMObjects(eType, "IsProcedure");
                DeleteABMObjects(eType, "IsTrigger");
            }
            finally
            {
                DeleteDropConstraintsProcedure(eType);
            }
        }

        /// <summary>
        /// Drops every object of one kind that is not shipped with SQL Server. strObjectType is
        /// both the OBJECTPROPERTY name in the query and the key that picks TABLE, VIEW, PROCEDURE
        /// or TRIGGER for the template; another value leaves the placeholders in place. For tables,
        /// DropConstraints first removes the table's keys and the foreign keys pointing at it so
        /// DROP TABLE is not blocked. Names are bracket-quoted with ] doubled, so a]b becomes
        /// [a]]b].
        /// </summary>
        private void DeleteABMObjects(DbLocals.EDbCategory eType, string strObjectType)
        {
            try
            {
                string strObjectSQL = string.Empty;
                string strDelSQL = "DROP <<OBJECT_TYPE>> <<OBJECT_NAME>> <<OPTIONS>>";

                if (strObjectType == "IsUserTable")
                {
                    strDelSQL = strDelSQL.Replace("<<OBJECT_TYPE>>",
                        "TABLE");
                    strDelSQL = strDelSQL.Replace("<<OPTIONS>>",
                        string.Empty);
                }
                else if (strObjectType == "IsView")
                {
                    strDelSQL = strDelSQL.Replace("<<OBJECT_TYPE>>",
                        "VIEW");
                    strDelSQL = strDelSQL.Replace("<<OPTIONS>>",
                        string.Empty);
                }
                else if (strObjectType == "IsProcedure")
                {
                    strDelSQL = strDelSQL.Replace("<<OBJECT_TYPE>>",
                        "PROCEDURE");
                    strDelSQL = strDelSQL.Replace("<<OPTIONS>>",
                        string.Empty);
                }
                else if (strObjectType == "IsTrigger")
                {
                    strDelSQL = strDelSQL.Replace("<<OBJECT_TYPE>>",
                        "TRIGGER");
                    strDelSQL = strDelSQL.Replace("<<OPTIONS>>",
                        string.Empty);
                }

                string strQuery = "SELECT name FROM sysobjects WHERE OBJECTPROPERTY(id, N'IsMSShipped') = 0"
                    + " AND OBJECTPROPERTY(id, N'" + strObjectType + "') = 1 ORDER BY name DESC";

                using (OleDbConnection OleDbCon = new OleDbConnection(GetDbSettings().GetConnectionString(eType)))
                {
                    OleDbCon.Open();

                    using (OleDbCommand oCmd = new OleDbCommand(strQuery, OleDbCon))
                    {
                        oCmd.CommandType = CommandType.Text;

                        // The reader stays open while each DROP runs; ExecuteQuery and
                        // DropConstraints open their own connections for that.
                        using (OleDbDataReader oDr = oCmd.ExecuteReader())
                        {
                            while (oDr.Read())
                            {
                                if (strObjectType == "IsUserTable")
                                {
                                    DropConstraints(eType, oDr.GetString(0));
                                }
                                strObjectSQL = strDelSQL.Replace("<<OBJECT_NAME>>",
                                   "[" + oDr.GetString(0).Replace("]", "]]") + "]");
                                ExecuteQuery(eType, strObjectSQL);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Runs one statement on a new connection to the database for eType, with no command
        /// timeout.
        /// </summary>
        private void ExecuteQuery(DbLocals.EDbCategory eType, string strQuery)
        {
            try
            {
                using (OleDbConnection OleDbCon = new OleDbConnection(GetDbSettings().GetConnectionString(eType)))
                {
                    OleDbCon.Open();

                    using (OleDbCommand cmd = new OleDbCommand(strQuery, OleDbCon))
                    {
                        cmd.CommandTimeout = 0;
                        cmd.CommandType = CommandType.Text;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Creates dbo.DropTableConstraints when absent. For a table it builds ALTER TABLE ... DROP
        /// CONSTRAINT text for the table's own primary key and unique constraints and for every
        /// foreign key that references the table, and EXECs each in turn. SQL Server sorts NULLs
        /// lowest, so FC.TABLE_NAME DESC puts foreign key rows, which have a referenced table,
        /// before the table's own keys; references are dropped before the keys they point at.
        /// </summary>
        private void CreateDropConstraintsProcedure(DbLocals.EDbCategory eType)
        {
            if (!GetDbSettings().IsDbObjectExists(eType, "DropTableConstraints",
                        "IsProcedure"))
            {
                string SQLQuery =
@"CREATE PROCEDURE dbo.DropTableConstraints
	@TableName VARCHAR(100)
AS

DECLARE @ConsName varchar(1024)

DECLARE CONS_cursor CURSOR
LOCAL
FAST_FORWARD FOR 
	SELECT 'ALTER TABLE [' + TC.TABLE_SCHEMA + '].[' + TC.TABLE_NAME + ']' + CHAR(13)+CHAR(10)+ 
		'DROP CONSTRAINT [' + TC.CONSTRAINT_NAME + ']' + CHAR(13)+CHAR(10)+CHAR(13)+CHAR(10) 
		AS [DropConstraints]
	FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS TC
	LEFT JOIN INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS RC ON RC.CONSTRAINT_NAME = TC.CONSTRAINT_NAME
	LEFT JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS FC ON FC.CONSTRAINT_NAME = RC.UNIQUE_CONSTRAINT_NAME
	WHERE (TC.CONSTRAINT_TYPE IN ('PRIMARY KEY', 'UNIQUE') AND TC.TABLE_NAME = @TableName)
		OR (TC.CONSTRAINT_TYPE = 'FOREIGN KEY' AND FC.TABLE_NAME = @TableName)
	ORDER BY FC.TABLE_NAME DESC,
		INDEXPROPERTY(OBJECT_ID(TC.TABLE_NAME), TC.CONSTRAINT_NAME, 'IsClustered') ASC

OPEN CONS_cursor

FETCH NEXT FROM CONS_cursor INTO @ConsName

WHILE @@FETCH_STATUS = 0
BEGIN 
EXEC( @ConsName )

FETCH NEXT FROM CONS_cursor INTO @ConsName
END
CLOSE CONS_cursor
DEALLOCATE CONS_cursor";

                ExecuteQuery(eType, SQLQuery);
            }
        }
        /// <summary>
        /// Drops the helper only if it still exists.
        /// </summary>
        private void DeleteDropConstraintsProcedure(DbLocals.EDbCategory eType)
        {
            if (GetDbSettings().IsDbObjectExists(eType, "DropTableConstraints",
                        "IsProcedure"))
            {
                string SQLQuery = "DROP PROCEDURE dbo.DropTableConstraints";

                ExecuteQuery(eType, SQLQuery);
            }
        }
        /// <summary>
        /// Calls the helper for one table, passing its name as a VarChar parameter.
        /// </summary>
        private void DropConstraints(DbLocals.EDbCategory eType, string strTableName)
        {
            try
            {
                using (OleDbConnection OleDbCon = new OleDbConnection(GetDbSettings().GetConnectionString(eType)))
                {
                    OleDbCon.Open();

                    using (OleDbCommand oCmd = new OleDbCommand("dbo.DropTableConstraints", OleDbCon))
                    {
                        oCmd.CommandType = CommandType.StoredProcedure;
                        oCmd.Parameters.Add("TableName", OleDbType.VarChar).Value = strTableName;
                        oCmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Builds the per-database upgrade script path from the scripts folder, the database name
        /// of the current category and UpgradeScript.sql; a database named X uses
        /// XUpgradeScript.sql.
        /// </summary>
        private string GetScriptFilePath()
        {
            return (GetDbScriptsPath() + GetDbSettings().GetDbName(ABMDbCategory) + "UpgradeScript.sql");
        }

        /// <summary>
        /// Maps the upgrade type to its template name; any other type gives an empty name.
        /// </summary>
        private string GetUpgradeScriptTemplateName(DbLocals.EDbUpgradeType eUType)
        {
            if (eUType == DbLocals.EDbUpgradeType.eDbUpgradeAdmin)
            {
                return (DbLocals.ADMIN_UPGRADE_SQL_NAME);
            }
            else if (eUType == DbLocals.EDbUpgradeType.eDbUpgradeModel)
            {
                return (DbLocals.MODEL_UPGRADE_SQL_NAME);
            }
            else if (eUType == DbLocals.EDbUpgradeType.eDbUpgradeMeta)
            {
                return (DbLocals.META_UPGRADE_SQL_NAME);
            }

            return ("");
        }

        /// <summary>
        /// Fills #Major and #Minor in the template name from ver, for example 2 and 5 for version
        /// 2.5, and returns that file's text from the scripts folder, or an empty string when no
        /// file exists for the step, which makes the step add nothing.
        /// </summary>
        private string GetUpgradeSql(DbLocals.EDbUpgradeType eUpgradeType, DbVersion ver)
        {
            string strSqlFilePath = string.Empty;
            string strRes = string.Empty;

            try
            {
                strSqlFilePath = GetUpgradeScriptTemplateName(eUpgradeType);
                strSqlFilePath = strSqlFilePath.Replace("#Major", ver.GetMajor().ToString());
                strSqlFilePath = strSqlFilePath.Replace("#Minor", ver.GetMinor().ToString());

                FileInfo file = new FileInfo(GetDbScriptsPath() + strSqlFilePath);
                if (true == file.Exists)
                {
                    strRes = DbLocals.ReadFileToString(GetDbScriptsPath() + strSqlFilePath);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return strRes;
        }
        /// <summary>
        /// Returns the create script for the current category, or an empty name for any other.
        /// </summary>
        private string GetCreateSQL()
        {
            if (ABMDbCategory == DbLocals.EDbCategory.eDbAdmin)
            {
                return (DbLocals.ADMIN_SQL_NAME);
            }
            else if (ABMDbCategory == DbLocals.EDbCategory.eDbModel)
            {
                return (DbLocals.MODEL_SQL_NAME);
            }
            return ("");
        }
        /// <summary>
        /// Returns the configured Admin or Model name, or an empty string for any other category.
        /// </summary>
        private string GetDbName(DbLocals.EDbCategory eType)
        {
            if (eType == DbLocals.EDbCategory.eDbAdmin)
            {
                return (GetDbSettings().AdminDbName);
            }
            else if (eType == DbLocals.EDbCategory.eDbModel)
            {
                return (GetDbSettings().ModelDbName);
            }
            return ("");
        }

        /// <summary>
        /// User defined function that trims the string passed to it.
        /// </summary>
        ///
        /// <param name="str">The string to trim the explicit characters from.</param>
        ///
        /// <returns>The trimmed string.</returns>
        private string SuperTrim(string str)
        {
            string strNewString = string.Empty;
            bool exitflag;
            int len = 0;

            len = "\n".Length;

            strNewString = str;
            exitflag = false;
            while (exitflag == false)
            {
                strNewString = strNewString.Trim();
                exitflag = true;
                if (strNewString.Length >= len && strNewString.Substring(0, len) ==
                    "\n")
                {
                    exitflag = false;
                    strNewString = strNewString.Substring(strNewString.Length - (strNewString.Length - len));
                }
                if (strNewString.Length >= len && strNewString.Substring(strNewString.Length - len) == "\n")
                {
                    exitflag = false;
                    strNewString = strNewString.Substring(0, strNewString.Length - len);
                }
            }

            return strNewString;
        }

        /// <summary>
        /// Returns the stocking script for the current category, or an empty name for any other.
        /// </summary>
        private string GetDataStockingScript()
        {
            if (this.ABMDbCategory == DbLocals.EDbCategory.eDbAdmin)
            {
                return (DbLocals.ADMIN_STOCKING_SCRIPT_NAME);
            }
            else if (this.ABMDbCategory == DbLocals.EDbCategory.eDbModel)
            {
                return (DbLocals.MODEL_STOCKING_SCRIPT_NAME);
            }

            return ("");
        }

        /// <summary>
        /// Returns the folder of the master database's primary data file, from the
        /// master.sys.master_files row for database 1, file 1, cut just before master.mdf; a path
        /// ending in Data\master.mdf yields the text up to and including Data\. Empty when no row
        /// comes back.
        /// </summary>
        private string GetDataFilePath()
        {
            string strFilePath = string.Empty;
            try
            {
                string strQuery = "SELECT SUBSTRING(physical_name, 1, CHARINDEX(N'master.mdf', LOWER(physical_name)) - 1) FilePath"
                                    + " FROM master.sys.master_files"
                                    + " WHERE database_id = 1 AND file_id = 1";
                using (OleDbConnection OleDbCon = new OleDbConnection(GetDbSettings().GetServerConnectionString(DbLocals.EDbCategory.eDbMaster)))
                {
                    OleDbCon.Open();

                    using (OleDbCommand oCmd = new OleDbCommand(strQuery, OleDbCon))
                    {
                        oCmd.CommandType = CommandType.Text;
                        oCmd.CommandTimeout = 30;

                        using (OleDbDataReader oDr = oCmd.ExecuteReader())
                        {
                            while (oDr.Read())
                            {
                                strFilePath = oDr.GetString(0);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return strFilePath;
        }

        /// <summary>
        /// Parses a server version banner: after the text Microsoft SQL Server it finds the SP3
        /// major and a dot, then the SP3 minor and a dot, and returns the number that follows up to
        /// the next space. With major M and minor N, a banner holding M.N.760 followed by a space
        /// returns 760. Returns -1 when any part is not found.
        /// </summary>
        private int GetVersionLittle(string strVersion)
        {
            int nStart = 0;
            int nEnd = 0;
            string strVerMajor = string.Empty;
            string strVerMinor = string.Empty;

            strVerMajor = DbLocals.SQL_SERVER_2000_SP3_MAJOR.ToString() + DbLocals.DB_DOT_SYMBOL;
            strVerMinor = DbLocals.SQL_SERVER_2000_SP3_MINOR.ToString() + DbLocals.DB_DOT_SYMBOL;

            nStart = strVersion.IndexOf("Microsoft SQL Server", 0);
            if (nStart > 0)
            {
                nStart = strVersion.IndexOf(strVerMajor, nStart);
                if (nStart > 0)
                {
                    nStart = strVersion.IndexOf(strVerMinor, nStart + strVerMajor.Length);
                    if (nStart > 0)
                    {
                        nStart += strVerMinor.Length;
                        nEnd = strVersion.IndexOf(DbLocals.SINGLE_SPACE_STRING,
                            nStart);
                        return (int.Parse(strVersion.Substring(nStart, (nEnd - nStart))));
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Inserts one FastLoadOption row of 1, the server name and the Model database name on the
        /// Model server connection; both values are bound by position to the two ? markers.
        /// </summary>
        private void PopulateFastLoadOption()
        {
            string strQuery = "INSERT FastLoadOption VALUES(1, ?, ?)";

            using (OleDbConnection oOleDbConn =
                new OleDbConnection(GetDbSettings().GetServerConnectionString(DbLocals.EDbCategory.eDbModel)))
            {
                try
                {
                    oOleDbConn.Open();

                    using (OleDbCommand oCmd = new OleDbCommand(strQuery, oOleDbConn))
                    {
                        oCmd.CommandType = CommandType.Text;
                        oCmd.Parameters.Add(new OleDbParameter("@servername", GetDbSettings().GetServerName()));
                        oCmd.Parameters.Add(new OleDbParameter("@databasename", GetDbSettings().ModelDbName));

                        oCmd.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        #endregion
    }

}
