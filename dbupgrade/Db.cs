using System;
using System.Diagnostics;
using System.Data.OleDb;

namespace dbupgrade
{
	/// <summary>
	/// Base for the Oracle and SQL Server setup classes; every virtual here is a no-op or default
	/// that the subclasses override.
	/// </summary>
	public class Db
	{
		protected string m_strPath;
		protected string m_strSqlPath;

		/// <summary>
		/// This member has a list of model ids for this installation.
		/// It is used by functions to remove the cubing entries in the M<modelid>_CubeStatus
		/// table besides removing the use of ADO.
		/// </summary>
		protected int[]	m_colModelIds;

		/// <summary>
		/// Constructor
		/// </summary>
		public Db()
		{
		}
		public virtual void Init()
		{ 
		}
		public virtual void UnInit()
		{ 
		}
		public virtual void Install()
		{
		}
		public virtual void Upgrade()
		{
		}
		public virtual void Remove()
		{
		}
        public virtual void DbRevalidate()
        {
        }

		protected virtual void SaveConnectionString()
		{
		}
		protected virtual void SaveConnectionString(string strConn) { }

		/// <summary>
		/// Layouts are installed before the connection string is saved and the workspace folder
		/// type table is fixed; subclasses rely on this order.
		/// </summary>
		public virtual void RunPostInstallTasks()
		{
			InstallColumnLayouts();
			SaveConnectionString();
			FixWorkspaceFolderTypeTable();
		}
		protected virtual void InstallColumnLayouts() {}
		protected virtual void FixWorkspaceFolderTypeTable() {}
		public virtual void AddUsersAsModeler() { }
		
		/// <summary>
		/// The defaults report an upgrade as available, a database and table as valid, and no user
		/// as existing, so a subclass that does not override them never blocks setup.
		/// </summary>
		public virtual bool IsUpgradeAvailable() 
		{
			return true;
		}
		public virtual bool IsUserExists(string strUserName, string strDbName)
		{
			return false;
		}
		public virtual bool IsDbValid(string strDbName)
		{
			return true;
		}
        public virtual bool IsTableExists(string strTableName, string strDbName)
        {
            return true;
        }

		/// <summary>
		/// The trailing backslash matters because script and trace file names are appended directly
		/// to this path.
		/// </summary>
		public void SetDbScriptsPath(string strPath)
		{
			if (!strPath.EndsWith(@"\"))
			{
				strPath += @"\";
			}
			m_strPath = strPath;
		}
		/// <summary>
		/// Appends to DbSetupDebugTrace.txt in the scripts folder. DateTime.Today has no time part,
		/// so every entry from one day carries the same stamp.
		/// </summary>
		public void LogDebugInfo(string strMsg)
		{ 
			System.IO.StreamWriter dbgFile = new System.IO.StreamWriter(GetDbScriptsPath() + 
				"DbSetupDebugTrace.txt", true,	System.Text.Encoding.Default);

			dbgFile.WriteLine(DateTime.Today.ToString() + @":  " + strMsg);

			dbgFile.Close();
		}
		
		/// <summary>
		/// This function inserts the row into schema version table after schema script is run.
		/// </summary>
		/// <param Name="strConn">Connection string to be used for the database</param>
		/// <param Name="ver">Verison we have to log</param>
		public void LogSchemaVersion(string strConn, DbVersion ver)
		{ 
			// The build number is always written as 0; only major and minor come from the version.
			string strSQLInsert =	"INSERT INTO SchemaVersion(MajorVersion, MinorVersion, BuildNumber) " + 
									" VALUES(" + ver.GetMajor().ToString() +", " +
									ver.GetMinor().ToString() + ", " + 0.ToString() + ")";
			// The exception is rethrown with throw e, which resets its stack trace to this method.
			try
			{
				using (OleDbConnection dbConn = new OleDbConnection(strConn))
				{
					dbConn.Open();
					using (OleDbCommand dbCmd = new OleDbCommand(strSQLInsert, dbConn))
						dbCmd.ExecuteNonQuery();
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		
		/// <summary>
		/// This function builds the main db connection string to be used by other 
		/// helper classes and functions
		/// </summary>
		/// <returns>Connection string</returns>
		protected virtual string GetMainConnectionString()
		{
			return "";
		}
		protected virtual string GetConnectionString(DbLocals.EDbCategory eType)
		{
			if(eType == DbLocals.EDbCategory.eDbAdmin)
				return GetAdminConnectionString();
			if(eType == DbLocals.EDbCategory.eDbModel)
				return GetModelConnectionString();
			return "";
		}
		protected virtual string GetAdminConnectionString() {return "";}
		protected virtual string GetModelConnectionString() {return "";}
		protected virtual string GetCurrentPath () 
		{
			return DbLocals.GetCurrentPath();
		}
		protected virtual string GetDbScriptsPath()
		{
			return m_strPath;
		}
		public virtual string GetFullScriptPath(string strScriptName)
		{
			return GetDbScriptsPath() + strScriptName;
		}
		public virtual string GetFullScriptPath()
		{
			return GetDbScriptsPath();
		}
		public virtual DbVersion GetSchemaVersion(DbLocals.EDbCategory eType)
		{
			return new DbVersion();
		}
		protected virtual string GetABMDbVersion()
		{
			DbVersion defaultDbVer = new DbVersion();
			return defaultDbVer.GetMajor().ToString() + DbLocals.DB_DOT_SYMBOL + 
							defaultDbVer.GetMinor().ToString();
		}
		protected virtual int GetABMDbMajorVersion()
		{
			DbVersion defaultDbVer = new DbVersion();
			return defaultDbVer.GetMajor();
		}
		protected virtual int GetABMDbMinorVersion()
		{
			DbVersion defaultDbVer = new DbVersion();
			return defaultDbVer.GetMinor();
		}		
		/// <summary>
		/// Runs a script through sqlplus with no login (/nolog), so the script itself must connect.
		/// It blocks until sqlplus exits and ignores the exit code.
		/// </summary>
		public void RunSQL(string strFile)
		{
			Process proc = new Process();
			ProcessStartInfo procInfo = new ProcessStartInfo();
			
			procInfo.FileName = "sqlplus";
			procInfo.Arguments = "-S /nolog " + DbLocals.DB_AT_SYMBOL + strFile;
			// The working directory is the scripts folder, so relative paths inside a script
			// resolve from there.
			procInfo.WorkingDirectory = GetFullScriptPath("");
			procInfo.UseShellExecute = false;
			
			procInfo.CreateNoWindow = true;
			proc.StartInfo = procInfo;
			proc.Start();
			proc.WaitForExit();
			proc.Close();
		}
		public virtual string GetServerType() { return ""; }
		
		
		///<summary>
		/// This function removes the model's cube results entries from the m<modelid>_cubestatus
		/// table.
		///</summary>
		///<param>conn. Connection string representing who needs to be connected.</param>
		///<remarks>This function is used to enhance the performance of the db import module.
		///</remarks>
		public void RemoveCubeEntries(string conn)
		{
			// A null or empty id list deletes nothing and does not open a connection.
			if(m_colModelIds != null && m_colModelIds.Length > 0)
			{
				using(OleDbConnection dbConn = new OleDbConnection(conn))
				{
					dbConn.Open();
					foreach(int id in m_colModelIds)
					{
						// The first id of zero or less stops the whole loop, so ids listed after
						// it are never cleared.
						if(id <= 0)
							return;
						// Each model has its own table, for example id 12 gives M12_CubeStatus;
						// every row in it is deleted.
						using(OleDbCommand dbCmd = 
								new OleDbCommand("DELETE FROM M" + id.ToString() 
													+ "_CubeStatus", dbConn))
							dbCmd.ExecuteNonQuery();
					}
				}
			}
		}
	}
}
