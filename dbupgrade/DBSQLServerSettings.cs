/*
 * Supplies the SQL Server form of the DbSettings operations. The constructor fills in default
 * database names only where the base constructor left them empty, while LoadConfiguration resets
 * every setting to defaults for the local machine. The database check and the version query go
 * through the server connection for the master category, and the config file helpers mirror the
 * Oracle ones under the SQL Server scripts path.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Net;

namespace dbupgrade
{
    public class DbSQLServerSettings : DbSettings
    {

        /// <summary>
        /// Only null or empty names are replaced, so names already set by the base constructor
        /// survive; DbName is always set.
        /// </summary>
        public DbSQLServerSettings()
            : base()
        {

            if (AdminDbName == null || AdminDbName.Length <= 0)
                this.AdminDbName = DbLocals.ADMIN_DB_NAME;
            if (ModelDbName == null || ModelDbName.Length <= 0)
                this.ModelDbName = DbLocals.MODEL_DB_NAME;
            this.DbName = DbLocals.DB_NAME_SQLSERVER;
        }
        /// <summary>
        /// Overwrites every setting unconditionally, unlike the constructor. The server becomes the
        /// upper-cased local host name, Windows authentication is turned on, and the login and
        /// password are reset to their defaults.
        /// </summary>
        public override void LoadConfiguration()
        {
            SetServerName(Dns.GetHostName().ToUpper());
            this.AdminDbName = DbLocals.ADMIN_DB_NAME;
            this.ModelDbName = DbLocals.MODEL_DB_NAME;
            this.UseCurrentWinLogin = true;
            this.UseServerLogin = false;
            this.ABMLogin = DbLocals.O2KUSER_LOGIN;
            this.ABMLoginPwd = DbLocals.O2KUSER_DEFAULT_PASSWORD;
        }

        /// <summary>
        /// Counts rows in sysdatabases with the given name; a null name is bound as DBNull, matches
        /// no row, and gives false.
        /// </summary>
        public override bool IsDatabaseExists(string strName)
        {
            bool bFlag = false;
            try
            {
                using (OleDbConnection oConn = new OleDbConnection(GetServerConnectionString(DbLocals.EDbCategory.eDbMaster)))
                {
                    oConn.Open();
                    using (OleDbCommand oCmd = new OleDbCommand())
                    {
                        oCmd.CommandType = CommandType.Text;
                        oCmd.CommandText = "SELECT count(*) Count FROM sysdatabases WHERE name = ?";
                        oCmd.Parameters.AddWithValue("?", (object)strName ?? DBNull.Value);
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
                throw exp;
            }
            return (bFlag);
        }

        /// <summary>
        /// Deletes any existing file, then writes the whole string in Encoding.Default to the SQL
        /// Server scripts path, DB_NAME_SQLSERVER plus CONFIG_FILE_NAME.
        /// </summary>
        internal void WriteDbSetupConfigToFile(string strDbSetupConfig)
        {
            string strDbSetupConfigFile = DbLocals.GetDbScriptsPath(DbLocals.DB_NAME_SQLSERVER) + DbLocals.DB_NAME_SQLSERVER + DbLocals.CONFIG_FILE_NAME;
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
        /// Reads back the whole file that WriteDbSetupConfigToFile wrote; if it is missing, the
        /// exception is rethrown.
        /// </summary>
        internal string ReadDbSetupConfigFromFile()
        {
            string strDbSetupConfigFile = DbLocals.GetDbScriptsPath(DbLocals.DB_NAME_SQLSERVER) + DbLocals.DB_NAME_SQLSERVER + DbLocals.CONFIG_FILE_NAME;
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
        /// Returns the text before the first dot of the product version: "15.0.2000.5" has its
        /// first dot at index 2, giving "15" and the result 15. A version with no dot is parsed
        /// whole, and no row leaves 0.
        /// </summary>
        public override int GetProductVersion()
        {
            int iMajorVersion = 0;
            try
            {
                using (OleDbConnection oConn = new OleDbConnection(GetServerConnectionString(DbLocals.EDbCategory.eDbMaster)))
                {
                    oConn.Open();
                    using (OleDbCommand oCmd = new OleDbCommand())
                    {
                        oCmd.Connection = oConn;
                        oCmd.CommandText = "SELECT SERVERPROPERTY('productversion')";
                        using (OleDbDataReader oRdr = oCmd.ExecuteReader())
                        {
                            if (oRdr.HasRows && oRdr.Read())
                            {
                                string strVersion = oRdr.GetString(0);
                                int iDot = strVersion.IndexOf('.');
                                iMajorVersion = Int32.Parse(iDot > 0 ? strVersion.Substring(0, iDot) : strVersion);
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
