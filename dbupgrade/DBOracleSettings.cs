/*
 * Supplies the Oracle form of the DbSettings operations. One alias is the data source for every
 * OLE DB connection string, and one schema name fills the login and both database names. The
 * existence checks call one another in a chain: IsTableExists calls IsABMDbValid, which calls
 * IsABMDbExists, which first runs IsSchemaExists. Each check opens its own short-lived connection,
 * so one call can open several connections. Private helpers cut SID, host and service values out
 * of a text block, and a config file under the Oracle scripts path can be written and read back
 * whole.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using System.ServiceProcess;

namespace dbupgrade
{
    public class DbOracleSettings : DbSettings
    {
        /// <summary>
        /// Alias used as the data source in every connection string; the server-name accessors read
        /// and write this same field.
        /// </summary>
        string m_strAlias;

        /// <summary>
        /// Starts with an empty alias, so the parameterless TestABMDbConnection rejects these
        /// settings until SetAlias or SetServerName is called. It also points ABMDbScriptsPath at
        /// the Oracle scripts folder under the current path.
        /// </summary>
        public DbOracleSettings() : base()
        {

            m_strAlias = String.Empty;
            this.UseExistingObjects = true;
            m_bUseServerLogin = false;
            this.ABMDbScriptsPath = DbLocals.GetCurrentPath() + DbLocals.DB_PATH_ORACLE_SCRIPTS;

        }
        public override void SetAlias(string strAlias)
        {
            m_strAlias = strAlias;
        }

        public override string GetAlias()
        {
            return m_strAlias;
        }

        /// <summary>
        /// The SID is the admin database name, which SetABMSchema and SetSID fill; after
        /// SetABMSchema("ABM1"), GetSID returns "ABM1".
        /// </summary>
        public override string GetSID()
        {
            return this.AdminDbName;
        }

        /// <summary>
        /// Same as SetAlias, so the server name and the alias can never differ.
        /// </summary>
        public override void SetServerName(string strValue)
        {
            SetAlias(strValue);
        }

        public override string GetServerName()
        {
            return GetAlias();
        }

        /// <summary>
        /// In Oracle a schema and its user share one name, so one value fills all three properties:
        /// SetABMSchema("ABM1") makes ABMLogin, AdminDbName and ModelDbName all "ABM1".
        /// </summary>
        public override void SetABMSchema(string strABMSchema)
        {
            this.ABMLogin = strABMSchema;
            this.AdminDbName = strABMSchema;
            this.ModelDbName = strABMSchema;
        }

        /// <summary>
        /// Reads ABMLogin rather than a database name, so it no longer matches GetSID if SetSID is
        /// called later.
        /// </summary>
        public override string GetABMSchema()
        {
            return (this.ABMLogin);
        }

        public override void SetABMSchemaPwd(string strABMSchemaPwd)
        {
            this.ABMLoginPwd = strABMSchemaPwd;
        }

        public override string GetABMSchemaPwd()
        {
            return (this.ABMLoginPwd);
        }

        /// <summary>
        /// Only the admin and model categories produce a string; any other category, such as
        /// eDbMaster, yields an empty string, which is why the master connections go through
        /// GetServerConnectionString instead.
        /// </summary>
        public override string GetConnectionString(DbLocals.EDbCategory eType)
        {
            if (eType == DbLocals.EDbCategory.eDbAdmin)
            {
                return (GetAdminConnectionString());
            }
            else if (eType == DbLocals.EDbCategory.eDbModel)
            {
                return (GetModelConnectionString());
            }
            else
                return ("");
        }

        /// <summary>
        /// Appends either OS authentication or the schema's user id and password to the provider
        /// and alias. For example, alias "ORCL", schema "ABM1" and password "p" with
        /// UseCurrentWinLogin false give "...data source=ORCL; User Id=ABM1;Password=p; OSAuthent =
        /// 0".
        /// </summary>
        public override string GetAdminConnectionString()
        {
            string strAdminConnection = "Provider=OraOLEDb.Oracle;OLEDb.NET=true;PLSQLRSet=true; data source=" + GetAlias();
            if (UseCurrentWinLogin)
            {
                strAdminConnection = strAdminConnection + "; OSAuthent = 1";
            }
            else
            {
                strAdminConnection = strAdminConnection + "; User Id=" + GetABMSchema() + ";Password=" + GetABMSchemaPwd() + "; OSAuthent = 0";
            }
            return (strAdminConnection);
        }

        /// <summary>
        /// Built the same way as the admin string from the same alias and schema, so both
        /// categories reach the same schema with identical text.
        /// </summary>
        public override string GetModelConnectionString()
        {
            string strModelConnection = "Provider=OraOLEDb.Oracle;OLEDb.NET=true;PLSQLRSet=true; data source=" + GetAlias();
            if (UseCurrentWinLogin)
            {
                strModelConnection = strModelConnection + "; OSAuthent = 1";
            }
            else
            {
                strModelConnection = strModelConnection + "; User Id=" + GetABMSchema() + ";Password=" + GetABMSchemaPwd() + "; OSAuthent = 0";
            }
            return (strModelConnection);

        }

        /// <summary>
        /// eType is ignored, and because GetServerName returns the alias, this string matches the
        /// admin and model strings.
        /// </summary>
        public override string GetServerConnectionString(DbLocals.EDbCategory eType)
        {
            string strConn = "Provider=OraOLEDb.Oracle;OLEDb.NET=true;PLSQLRSet=true; data source=" + GetServerName();
            if (UseCurrentWinLogin)
            {
                strConn = strConn + "; OSAuthent = 1";
            }
            else
            {
                strConn = strConn + "; User Id=" + GetABMSchema() + ";Password=" + GetABMSchemaPwd() + "; OSAuthent = 0";
            }
            return (strConn);
        }

        /// <summary>
        /// Returns true only if the schema exists and also holds at least one object of the listed
        /// types. eType reaches only IsSchemaExists, which ignores it, and the count itself always
        /// uses the admin connection.
        /// </summary>
        public override bool IsABMDbExists(DbLocals.EDbCategory eType)
        {
            bool bReturn = false;
            if (IsSchemaExists(eType))
            {
                string strConn = GetConnectionString(DbLocals.EDbCategory.eDbAdmin);

                // The single named object is excluded from the count, so a schema holding only
                // that object still counts as empty.
                string strProc = "SELECT COUNT(*) FROM user_objects WHERE object_name <> 'SASABM_DELETE_ALL_OBJECTS'";
                strProc = strProc + " AND object_type in ('INDEX', 'PACKAGE', 'PROCEDURE', 'SEQUENCE', 'TABLE', 'TRIGGER', 'VIEW')";
                try
                {
                    using (OleDbConnection oConn = new OleDbConnection(strConn))
                    {
                        oConn.Open();
                        using (OleDbCommand oCmd = new OleDbCommand())
                        {
                            oCmd.Connection = oConn;
                            oCmd.CommandText = strProc;

                            using (OleDbDataReader oRdr = oCmd.ExecuteReader())
                            {
                                // COUNT(*) yields one row. Oracle NUMBER values come back through
                                // OLE DB as decimal, hence GetDecimal.
                                while (oRdr.Read())
                                {
                                    //If all the ABM objects don't exist, ABM Schema will be empty
                                    if (oRdr.GetDecimal(0) > 0)
                                    {
                                        bReturn = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    throw exp;
                }
            }
            return (bReturn);
        }

        /// <summary>
        /// Uses AdminDbName for the admin category and ModelDbName for any other. It never returns
        /// false: an empty name throws DbSetupException, with the empty name placed into the
        /// &lt;&lt;&gt;&gt; slot of the message.
        /// </summary>
        public override bool ValidateABMDbName(DbLocals.EDbCategory eType)
        {
            string strMsg = String.Empty;
            string strDbName = String.Empty;
            if (eType == DbLocals.EDbCategory.eDbAdmin)
            {
                strDbName = this.AdminDbName;
                strMsg = DbLocals.ERR_STR_INVALID_ABM_SCHEMA_NAME.Replace("<<>>", strDbName);
            }
            else
            {
                strDbName = this.ModelDbName;
                strMsg = DbLocals.ERR_STR_INVALID_ABM_SCHEMA_NAME.Replace("<<>>", strDbName);
            }

            if (strDbName.Length <= 0)
            {
                throw (new DbSetupException(strMsg));
            }
            return (true);
        }

        /// <summary>
        /// The login is checked only when exactly one of UseCurrentWinLogin and UseServerLogin is
        /// set. When both or neither are set, the method returns true without looking at ABMLogin.
        /// </summary>
        public override bool ValidateABMLoginName()
        {
            if ((UseCurrentWinLogin && !UseServerLogin) || (!UseCurrentWinLogin && UseServerLogin))
            {
                if (ABMLogin.Length <= 0)
                    throw (new DbSetupException(DbLocals.ERR_STR_INVALID_ABM_SCHEMA_NAME.Replace("<<>>", this.ABMLogin)));
            }
            return (true);
        }

        /// <summary>
        /// Reads every privilege in SESSION_PRIVS over the admin connection and compares the
        /// required list against it. It returns normally only when all 17 required privileges are
        /// present; otherwise it throws DbSetupException listing the missing ones.
        /// </summary>
        public override void TestForRequiredPrivileges()
        {
            bool bMissing = false;
            int iCount = 0;
            string strError = String.Empty;
            // Matching uses exact, case-sensitive string equality, so these names must be spelled
            // as SESSION_PRIVS reports them, in upper case with single spaces.
            string[] strRequiredPrivileges =   {"ALTER ANY PROCEDURE", "ALTER ANY SEQUENCE", "ALTER ANY TABLE", "ALTER ANY TRIGGER",
                                                    "CREATE ANY INDEX", "CREATE PROCEDURE", "CREATE SEQUENCE", "CREATE TABLE",
                                                    "CREATE TRIGGER", "CREATE VIEW", "DROP ANY PROCEDURE", "DROP ANY SEQUENCE",
                                                    "DROP ANY TRIGGER", "DROP ANY VIEW", "DROP ANY TABLE",
                                                    "QUERY REWRITE", "UNLIMITED TABLESPACE" };
            // The buffer starts at 250 entries and doubles whenever the session has more
            // privileges, as a broad role such as DBA gives.
            string[] strSessionPrivileges = new string[250];
            string strConn = this.GetConnectionString(DbLocals.EDbCategory.eDbAdmin);
            try
            {
                using (OleDbConnection oConn = new OleDbConnection(strConn))
                {
                    oConn.Open();
                    using (OleDbCommand oCmd = new OleDbCommand())
                    {
                        oCmd.Connection = oConn;
                        oCmd.CommandText = "SELECT * FROM SESSION_PRIVS";
                        using (OleDbDataReader oRdr = oCmd.ExecuteReader())
                        {
                            while (oRdr.Read())
                            {
                                if (iCount == strSessionPrivileges.Length)
                                    Array.Resize(ref strSessionPrivileges, iCount * 2);
                                strSessionPrivileges[iCount++] = oRdr.GetString(0);
                            }
                        }
                    }
                }

                // Zero rows means the session holds no privileges at all, so one fixed message
                // replaces a list of all 17 names.
                if (iCount > 0)
                {
                    strError = "The following System Privileges are missing for SAS ABM Schema: ";
                    bool bGranted = false;
                    for (int i = 0; i < strRequiredPrivileges.Length; i++)
                    {
                        bGranted = false;
                        // Only the first iCount slots are searched; the unfilled null slots past
                        // them are never compared.
                        for (int j = 0; j < iCount; j++)
                        {
                            if (strRequiredPrivileges[i] == strSessionPrivileges[j])
                            {
                                bGranted = true;
                                break;
                            }
                        }
                        if (!bGranted)
                        {
                            // bMissing tells both whether a comma is needed and whether anything is
                            // missing. For example, with two privileges missing the message ends
                            // "ALTER ANY TABLE, QUERY REWRITE".
                            if (bMissing == true)
                                strError += ", ";
                            strError += strRequiredPrivileges[i];
                            bMissing = true;
                        }
                    }
                }
                else
                {
                    bMissing = true;
                    strError = "All the required System Privileges are missing for SAS ABM Schema";
                }

                // This throw happens inside the try, so the catch below rethrows the
                // DbSetupException unchanged.
                if (bMissing == true)
                {
                    throw (new DbSetupException(strError));
                }
                return;
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// The category is ignored; this looks up ABMLogin in all_users. Oracle stores unquoted
        /// usernames in upper case, so the login is looked up in upper case too.
        /// </summary>
        public override bool IsSchemaExists(DbLocals.EDbCategory eType)
        {
            bool bFlag = false;
            try
            {
                // Connects with the server connection string, which logs in as the schema itself
                // unless OS authentication is on, and counts matching rows in all_users.
                using (OleDbConnection oConn = new OleDbConnection(GetServerConnectionString(DbLocals.EDbCategory.eDbMaster)))
                {
                    oConn.Open();
                    using (OleDbCommand oCmd = new OleDbCommand())
                    {
                        oCmd.CommandType = CommandType.Text;
                        oCmd.CommandText = "SELECT count(*) FROM all_users WHERE username = ?";
                        // A null ABMLogin is bound as DBNull; "username = NULL" matches no row, so
                        // the count is 0 and the result is false.
                        oCmd.Parameters.AddWithValue("?", (object)ABMLogin?.ToUpperInvariant() ?? DBNull.Value);
                        oCmd.Connection = oConn;

                        // ExecuteScalar returns the count as a decimal; its text form, such as
                        // "1", is parsed back to an int.
                        if (Int32.Parse(oCmd.ExecuteScalar().ToString()) > 0)
                        {
                            bFlag = true;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return (bFlag);

        }

        /// <summary>
        /// A schema counts as valid only when it already has objects and owns a table named
        /// SCHEMAVERSION; no version value is read from that table.
        /// </summary>
        public override bool IsABMDbValid(DbLocals.EDbCategory eType)
        {
            bool bFlag = false;
            if (IsABMDbExists(eType))
            {
                try
                {
                    using (OleDbConnection oConn = new OleDbConnection(GetConnectionString(eType)))
                    {
                        oConn.Open();
                        using (OleDbCommand oCmd = new OleDbCommand())
                        {
                            oCmd.CommandType = CommandType.Text;
                            oCmd.CommandText = "SELECT count(*) FROM user_tables WHERE TABLE_NAME = 'SCHEMAVERSION'";
                            oCmd.Connection = oConn;

                            if (Int32.Parse(oCmd.ExecuteScalar().ToString()) > 0)
                            {
                                bFlag = true;
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    throw (exp);
                }
            }
            return (bFlag);
        }

        public override bool IsLoginExists(string strLoginName)
        {
            return true;
        }


        /// <summary>
        /// Runs IsSchemaExists only for its exceptions and discards its result, so this returns
        /// true whenever the schema query itself succeeds.
        /// </summary>
        public override bool IsUserExists(string strUserName)
        {
            this.IsSchemaExists(GetDbType());
            return true;
        }

        /// <summary>
        /// The IsABMDbValid result is discarded, but its chain can open up to three extra
        /// connections and throws if any of them fails. The table name is compared exactly as
        /// given: unlike IsSchemaExists it is not upper-cased, and Oracle stores unquoted names in
        /// upper case.
        /// </summary>
        public override bool IsTableExists(DbLocals.EDbCategory eType, string strTableName)
        {
            bool bFlag = false;

            this.IsABMDbValid(eType);

            try
            {
                using (OleDbConnection oConn = new OleDbConnection(GetConnectionString(eType)))
                {
                    oConn.Open();
                    using (OleDbCommand oCmd = new OleDbCommand())
                    {
                        oCmd.CommandType = CommandType.Text;
                        oCmd.CommandText = "SELECT count(*) FROM user_tables WHERE table_name = ?";
                        oCmd.Parameters.AddWithValue("?", (object)strTableName ?? DBNull.Value);
                        oCmd.Connection = oConn;

                        using (OleDbDataReader oRdr = oCmd.ExecuteReader())
                        {
                            while (oRdr.Read())
                            {
                                if (Int32.Parse(oRdr.GetDecimal(0).ToString()) > 0)
                                {
                                    bFlag = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return (bFlag);
        }

        /// <summary>
        /// Delegates to the generic object check with the type "TABLE", using the caller's
        /// connection string rather than this object's settings.
        /// </summary>
        public override bool IsTableExists(string strTableName, string strConn)
        {
            return (IsDbObjectExists(strTableName, "TABLE", strConn));
        }


        /// <summary>
        /// Handles only the exact strings "TABLE" and "PROCEDURE". Any other type leaves strTable
        /// empty, so no connection is opened and the method returns false.
        /// </summary>
        public override bool IsDbObjectExists(string strDbObjectName, string strDbObjectType, string strConn)
        {
            bool bFlag = false;
            string strQuery = String.Empty;
            string strTable = String.Empty;
            string strCol = String.Empty;
            try
            {
                if (strDbObjectType == "TABLE")
                {
                    strTable = "USER_TABLES";
                    strCol = strDbObjectType + "_NAME";
                }
                else if (strDbObjectType == "PROCEDURE")
                {
                    strTable = "USER_PROCEDURES";
                    // USER_PROCEDURES fills PROCEDURE_NAME only for procedures inside a package;
                    // a standalone procedure is listed by its OBJECT_NAME.
                    strCol = "OBJECT_NAME";
                }

                if (strTable.Length > 0)
                {
                    // The table and column come only from the fixed strings above, and the name is
                    // bound as a parameter. For example, "PROCEDURE" gives "SELECT COUNT(*) COUNT
                    // FROM USER_PROCEDURES WHERE OBJECT_NAME = ?".
                    strQuery = "SELECT COUNT(*) COUNT FROM " + strTable + " WHERE " + strCol + " = ?";
                    using (OleDbConnection oConn = new OleDbConnection(strConn))
                    {
                        oConn.Open();
                        using (OleDbCommand oCmd = new OleDbCommand())
                        {
                            oCmd.CommandType = CommandType.Text;
                            oCmd.CommandText = strQuery;
                            oCmd.Parameters.AddWithValue("?", (object)strDbObjectName ?? DBNull.Value);
                            oCmd.Connection = oConn;

                            using (OleDbDataReader oRdr = oCmd.ExecuteReader())
                            {
                                while (oRdr.Read())
                                {
                                    if (Int32.Parse(oRdr.GetDecimal(0).ToString()) > 0)
                                    {
                                        bFlag = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return (bFlag);
        }


        /// <summary>
        /// Builds the DROP statement by joining the type and name as given, for example ("T1",
        /// "TABLE") gives "DROP TABLE T1 CASCADE CONSTRAINTS". CASCADE CONSTRAINTS also drops
        /// foreign keys in other tables that refer to the table, which would otherwise block the
        /// drop.
        /// </summary>
        public override void DeleteDbObject(string strDbObjectName, string strDbObjectType, string strConn)
        {
            string strQuery = "DROP " + strDbObjectType + " " + strDbObjectName;
            try
            {
                if (strDbObjectType == "TABLE")
                {
                    strQuery += " CASCADE CONSTRAINTS";
                }
                using (OleDbConnection oConn = new OleDbConnection(strConn))
                {
                    oConn.Open();
                    using (OleDbCommand oCmd = new OleDbCommand())
                    {
                        oCmd.CommandType = CommandType.Text;
                        oCmd.CommandText = strQuery;
                        oCmd.Connection = oConn;
                        oCmd.ExecuteNonQuery();                    
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }


        /// <summary>
        /// Uses the same exactly-one-flag condition as ValidateABMLoginName; an empty password
        /// throws, with the empty value placed into the message.
        /// </summary>
        public override bool ValidateABMLoginPwd()
        {
            if ((UseCurrentWinLogin && !UseServerLogin) || (!UseCurrentWinLogin && UseServerLogin))
            {
                if (ABMLoginPwd.Length <= 0)
                    throw (new DbSetupException(DbLocals.ERR_STR_INVALID_ABM_SCHEMA_PWD.Replace("<<>>", this.ABMLoginPwd)));
            }
            return (true);
        }


        /// <summary>
        /// Only opens and closes a connection. Any failure, including one caused by the empty
        /// string returned for an unsupported category, is replaced by a DbSetupException that
        /// names ABMLogin, so the provider's own message is dropped.
        /// </summary>
        public override bool TestABMDbConnection(DbLocals.EDbCategory eType)
        {
            try
            {
                using (OleDbConnection oConn = new OleDbConnection(GetConnectionString(eType)))
                {
                    oConn.Open();
                }
            }
            catch (Exception)
            {
                throw (new DbSetupException(DbLocals.ERR_STR_UNABLE_TO_CONNECT_TO_ABM_SCHEMA.Replace("<<>>", this.ABMLogin)));
            }
            return (true);
        }

        public override bool CheckABMDbObjectsExistence()
        {
            return (true);
        }

        /// <summary>
        /// Checks the alias before any connection is tried and uses the server connection string.
        /// Unlike the category overload, provider errors pass through unchanged.
        /// </summary>
        public override bool TestABMDbConnection()
        {
            if (GetAlias().Length <= 0)
            {
                throw (new DbSetupException("Invalid Alias. Enter valid Alias"));
            }
            try
            {
                using (OleDbConnection oConn = new OleDbConnection(GetServerConnectionString(DbLocals.EDbCategory.eDbMaster)))
                {
                    oConn.Open();
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return (true);
        }

        /// <summary>
        /// The file path joins the Oracle scripts path, DbLocals.DB_ORACLE and CONFIG_FILE_NAME.
        /// Any existing file is deleted, and the whole string is then written in Encoding.Default,
        /// replacing any earlier content.
        /// </summary>
        internal void WriteDbSetupConfigToFile(string strDbSetupConfig)
        {
            string strDbSetupConfigFile = DbLocals.GetDbScriptsPath(DbLocals.DB_ORACLE) + DbLocals.DB_ORACLE + DbLocals.CONFIG_FILE_NAME;
            FileInfo oConfigFile = new FileInfo(strDbSetupConfigFile);
            try
            {

                if (oConfigFile.Exists)
                {
                    oConfigFile.Delete();
                }
                // Using block is used to dispose writer automatically when does of block reached
                using (StreamWriter fsOutput = new StreamWriter(strDbSetupConfigFile,
                    false, System.Text.Encoding.Default))
                {
                    // Write text direct to the file
                    fsOutput.Write(strDbSetupConfig);
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Reads back the whole file that WriteDbSetupConfigToFile wrote; if the file is missing,
        /// the FileNotFoundException is rethrown.
        /// </summary>
        internal string ReadDbSetupConfigFromFile()
        {
            string strDbSetupConfigFile = DbLocals.GetDbScriptsPath(DbLocals.DB_ORACLE) + DbLocals.DB_ORACLE + DbLocals.CONFIG_FILE_NAME;
            string strDbConfig = String.Empty;

            try
            {

                // Using block is used to dispose reader automatically when does of block reached
                using (StreamReader fsInput = new StreamReader(strDbSetupConfigFile))
                {
                    strDbConfig = fsInput.ReadToEnd();
                }

            }
            catch (Exception exp)
            {
                throw exp;
            }
            return (strDbConfig);
        }

        /// <summary>
        /// eType is ignored; every category maps to the single schema, ABMLogin.
        /// </summary>
        public string GetSchema(DbLocals.EDbCategory eType)
        {
            return (this.ABMLogin);
        }

        /// <summary>
        /// Sets both database names but leaves ABMLogin alone, unlike SetABMSchema, so GetSID and
        /// GetABMSchema can differ afterwards.
        /// </summary>
        private void SetSID(string strSID)
        {
            this.AdminDbName = strSID;
            this.ModelDbName = strSID;
        }

        /// <summary>
        /// Takes the text that starts just after the first DB_NET_CONFIG_SID marker and runs up to
        /// the next DB_BRACKET_CLOSE. If either is absent, strSID keeps its incoming value, so a
        /// non-empty value passed in still yields true. strBlock is never modified.
        /// </summary>
        private bool CheckForSID(ref string strBlock, ref string strSID)
        {
            int iFirstAddressStringIndex = 0;
            if ((iFirstAddressStringIndex = strBlock.IndexOf(DbLocals.DB_NET_CONFIG_SID)) >= 0)
            {
                int iFirstBrackectClosingIndex = 0;
                if ((iFirstBrackectClosingIndex = strBlock.IndexOf(DbLocals.DB_BRACKET_CLOSE, iFirstAddressStringIndex)) >= 0)
                {
                    strSID = strBlock.Substring(iFirstAddressStringIndex + DbLocals.DB_NET_CONFIG_SID.Length, iFirstBrackectClosingIndex - (iFirstAddressStringIndex + DbLocals.DB_NET_CONFIG_SID.Length));
                }
            }
            if (strSID.Length <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Same extraction as CheckForSID, using the host marker; strHostName is changed only when
        /// both the marker and a closing bracket are found.
        /// </summary>
        private bool CheckForHostName(ref string strBlock, ref string strHostName)
        {
            int iFirstAddressStringIndex = 0;
            if ((iFirstAddressStringIndex = strBlock.IndexOf(DbLocals.DB_NET_CONFIG_HOST)) >= 0)
            {
                int iFirstBrackectClosingIndex = 0;
                if ((iFirstBrackectClosingIndex = strBlock.IndexOf(DbLocals.DB_BRACKET_CLOSE, iFirstAddressStringIndex)) >= 0)
                {
                    strHostName = strBlock.Substring(iFirstAddressStringIndex + DbLocals.DB_NET_CONFIG_HOST.Length, iFirstBrackectClosingIndex - (iFirstAddressStringIndex + DbLocals.DB_NET_CONFIG_HOST.Length));
                }
            }
            if (strHostName.Length <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Unlike CheckForSID, this always overwrites strSID, with an empty string when no
        /// service-name value is found. Calling it after CheckForSID can therefore clear a SID that
        /// was already extracted.
        /// </summary>
        private bool CheckForServiceName(ref string strBlock, ref string strSID)
        {
            int iFirstAddressStringIndex = 0;
            string strServiceName = String.Empty;
            if ((iFirstAddressStringIndex = strBlock.IndexOf(DbLocals.DB_NET_CONFIG_SERVICE_NAME)) >= 0)
            {
                int iFirstBrackectClosingIndex = 0;
                if ((iFirstBrackectClosingIndex = strBlock.IndexOf(DbLocals.DB_BRACKET_CLOSE, iFirstAddressStringIndex)) >= 0)
                {
                    strServiceName = strBlock.Substring(iFirstAddressStringIndex + DbLocals.DB_NET_CONFIG_SERVICE_NAME.Length, iFirstBrackectClosingIndex - (iFirstAddressStringIndex + DbLocals.DB_NET_CONFIG_SERVICE_NAME.Length));
                }
            }
            strSID = strServiceName;
            if (strServiceName.Length <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Reads only the first V$VERSION banner row over the admin connection and returns the
        /// number between "Release " and the banner's first dot. It returns 0 when there are no
        /// rows or the banner does not have that shape.
        /// </summary>
        public override int GetProductVersion()
        {
            int iMajorVersion = 0;
            try
            {
                using (OleDbConnection oConn = new OleDbConnection(GetAdminConnectionString()))
                {
                    oConn.Open();
                    using (OleDbCommand oCmd = new OleDbCommand())
                    {
                        oCmd.Connection = oConn;
                        oCmd.CommandText = "SELECT BANNER FROM V$VERSION";
                        using (OleDbDataReader oRdr = oCmd.ExecuteReader())
                        {
                            if (oRdr.HasRows && oRdr.Read())
                            {
                                //Oracle 11g
                                //Banner: "Oracle Database 11g Enterprise Edition Release 11.2.0.1.0 - 64bit Production"
                                //Oracle 12c 
                                //Banner: "Oracle Database 12c Enterprise Edition Release 12.1.0.1.0 - 64bit Production
                                //With the Partitioning, OLAP, Advanced Analytics and Real Application Testing options"
                                int iIndex = 0;
                                int iDotIndex = 0;
                                string strBanner = oRdr.GetString(0);

                                // The first dot in the whole banner must come after "Release ". A
                                // dot earlier in the banner would make iIndex not less than
                                // iDotIndex and leave the version at 0.
                                iDotIndex = strBanner.IndexOf(".");
                                if ((iDotIndex > 0) && (iDotIndex <= strBanner.Length))
                                {
                                    iIndex = strBanner.IndexOf("Release ");
                                    if ((iIndex > 0) && (iIndex <= strBanner.Length))
                                    {
                                        iIndex = iIndex + "Release ".Length;
                                        // For the 11g banner above, "Release " ends where "11"
                                        // begins and the first dot follows it, so the substring is
                                        // "11" and the result is 11. Non-digit text in this span
                                        // makes Int32.Parse throw FormatException, which is
                                        // rethrown.
                                        if (iIndex < iDotIndex)
                                            iMajorVersion = Int32.Parse(strBanner.Substring(iIndex, iDotIndex - iIndex));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return (iMajorVersion);
        }
    }
}
