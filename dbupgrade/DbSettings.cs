using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace dbupgrade
{
	/// <summary>
	/// Holds the SQL Server connection settings for the ABM admin and model databases and does the
	/// checks, creation and script steps for setup or upgrade. The Oracle-related members are stubs
	/// that derived classes override.
	/// </summary>
	public class DbSettings
	{
		/// <summary>
		/// Server name
		/// </summary>
		protected string m_strServerName;

		/// <summary>
		/// Server Login
		/// </summary>
		protected string m_strServerLogin;

		/// <summary>
		/// Server login password
		/// </summary>
		protected string m_strServerLoginPwd;

		/// <summary>
		/// ABM Login
		/// </summary>
		protected string m_strABMLogin;

		/// <summary>
		/// ABM login password
		/// </summary>
		protected string m_strABMLoginPwd;

		/// <summary>
		/// ABM Admin database name
		/// </summary>
		protected string m_strAdminDbName;

		/// <summary>
		///  ABM Model database name 
		/// </summary>
		protected string m_strModelDbName;

		/// <summary>
		/// database name
		/// </summary>
		protected string m_strDbName;

		/// <summary>
		/// Connection String
		/// </summary>
		protected string m_strConnectionString;

		/// <summary>
		/// Use the current windows logon - default value is FALSE
		/// </summary>
		protected bool m_bUseCurrentWinLogin;

		/// <summary>
		/// Use the server login instead of ABM login - default value is FALSE
		/// </summary>
		protected bool m_bUseServerLogin;

		/// <summary>
		/// To Use existing database objects instead of creating - default value FALSE
		/// </summary>
		protected bool m_bUseExistingObjects;
		
		/// <summary>
		/// If admin database exists then TRUE else FALSE
		/// </summary>
		protected bool m_bExistingAdminDb;

		/// <summary>
		/// If model database exists then TRUE else FALSE
		/// </summary>
		protected bool m_bExistingModelDb;

		/// <summary>
		/// If ABM User exists then TRUE else FALSE
		/// </summary>
		protected bool m_bExistingABMUser;

		/// <summary>
		/// If configuration settings loaded - default value is FALSE
		/// </summary>
		protected bool m_bConfigurationLoaded;

		/// <summary>
		/// ABM Db Creation scripts Path.
		/// </summary>
		protected string m_strABMDbScriptsPath;

		/// <summary>
		/// Domain User - True (Domain\User)
		/// </summary>
		protected bool m_bDomainUser;

		/// <summary>
		/// Domain Name
		/// </summary>
		protected string m_strDomainName;

		/// <summary>
		/// Domain user n ame
		/// </summary>
		protected string  m_strDomainUserName;

		/// <summary>
		/// Admin db or Model db
		/// </summary>
		protected DbLocals.EDbCategory m_eDbType;

		/// <summary>
		/// Registry key path for required programs
		/// </summary>
		protected const string requiredProgramsKeyPath = "SOFTWARE\\GARRETRA Institute Inc.\\Activity-Based Management\\Server\\RequiredProgramsFound";

		/// <summary>
		/// CLSIDFromProgID API.
		/// </summary>
		/// <param name="lpszProgID"></param>
		/// <param name="uuid"></param>
		/// <returns>CLSID of program.</returns>
		[DllImport("ole32.dll", CharSet = CharSet.Unicode)]
		public static extern int CLSIDFromProgID (string lpszProgID, ref Guid uuid);

		#region constructor/destructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public DbSettings()
		{
			this.ServerName				= string.Empty;
			this.ServerLogin			= string.Empty;
			this.ServerLoginPwd			= string.Empty;
			this.ABMLogin				= string.Empty;
			this.ABMLoginPwd			= string.Empty;
			this.AdminDbName			= string.Empty;
			this.ModelDbName			= string.Empty;
			this.UseExistingObjects		= false;
			this.ExistingAdminDb		= false;
			this.ExistingModelDb		= false;
			this.ExistingABMUser		= false;
			// This is a chained assignment, so both m_bDomainUser and ConfigurationLoaded start as
			// false.
			this.m_bDomainUser			= 
			this.ConfigurationLoaded	= false;
			// The scripts path is fixed at construction, so a derived class that needs another
			// location must set ABMDbScriptsPath afterwards.
			this.m_strABMDbScriptsPath	= DbLocals.GetCurrentPath() + DbLocals.DB_PATH_SQLSERVER_SCRIPTS;
		}
		#endregion constructor/destructor
		
		#region Getter and Setter Methods

		public string ServerName
		{
			get { return m_strServerName;		}
			set { m_strServerName = value;		}
		}
				
		public string ServerLogin
		{
			get { return m_strServerLogin;		}
			set { m_strServerLogin = value;		}
		}
	
		public string ServerLoginPwd
		{
			get { return m_strServerLoginPwd;	}
			set { m_strServerLoginPwd = value;	}
		}
	
		public string ABMLogin
		{
			get { return m_strABMLogin;	}
			set { m_strABMLogin = value;}
		}
	
		public string ABMLoginPwd
		{
			get { return m_strABMLoginPwd;	}
			set { m_strABMLoginPwd = value; }
		}
		
		public string AdminDbName
		{
			get { return m_strAdminDbName;	}
			set { m_strAdminDbName = value;	}
		}
		
		public string ModelDbName
		{
			get { return m_strModelDbName;	}
			set { m_strModelDbName = value;	}
		}

		public string DbName
		{
			get { return m_strDbName;		}
			set { m_strDbName = value;		}
		}
		
		public string ConnectionString
		{
			get { return m_strConnectionString;	}
			set { m_strConnectionString = value;}
		}
		
		public string ABMDbScriptsPath
		{
			get { return m_strABMDbScriptsPath;		}
			set { m_strABMDbScriptsPath = value;	}
		}
		
		public bool UseCurrentWinLogin
		{
			get { return m_bUseCurrentWinLogin;	}
			set { m_bUseCurrentWinLogin = value;}
		}
		
		public bool UseServerLogin
		{
			get { return m_bUseServerLogin;	}
			set { m_bUseServerLogin = value;}
		}

		public bool UseExistingObjects
		{
			get { return m_bUseExistingObjects;		}
			set { m_bUseExistingObjects = value;	}
		}
		
		public bool ExistingAdminDb
		{
			get { return m_bExistingAdminDb;	}
			set { m_bExistingAdminDb = value;	}
		}
		
		public bool ExistingModelDb
		{
			get { return m_bExistingModelDb;	}
			set { m_bExistingModelDb = value;	}
		}
		
		public bool ExistingABMUser
		{
			get { return m_bExistingABMUser;	}
			set { m_bExistingABMUser = value;	}
		}

		public bool ConfigurationLoaded
		{
			get { return m_bConfigurationLoaded;	}
			set { m_bConfigurationLoaded = value;	}
		}
		#endregion Getter and Setter Methods
	
		#region General functions

		/// <summary>
		/// Although named ABM Login, it is actually the ABM User name.
		/// A DOMAIN\USER name also sets the domain name and the domain user name.
		/// </summary>
		public virtual void SetABMLogin(string strName)
		{
			int nIndex = 0;
			this.ABMLogin = strName;
			// The domain is only split off when the backslash is past position 0. "CORP\jsmith"
			// gives domain "CORP" and user "jsmith", while "\jsmith" is kept as a plain name. A
			// null name throws here, after ABMLogin has already been set. A later plain name
			// clears the earlier domain values.
			if( (nIndex = strName.IndexOf(@"\", 0)) > 0 ) 
			{
				m_bDomainUser	 = true;
				m_strDomainName  = strName.Substring(0, nIndex);
				m_strDomainUserName = strName.Substring(nIndex+1);
			}
			else
			{
				m_bDomainUser	 = false;
				m_strDomainName  = m_strDomainUserName = null;
			}
		}

		/// <summary>
		/// Match the server name with the UI Labels
		/// </summary>
		/// <returns>server name</returns>
		public virtual string GetServerName()
		{
			return ServerName;
		}

		/// <summary>
		/// Set Server name 
		/// </summary>
		/// <param name="strValue"></param>
		public virtual void SetServerName(string strValue)
		{
			ServerName = strValue;
		}

		/// <summary>
		/// empty string for unsupported db types.
		/// </summary>
		/// <returns></returns>
		public virtual string GetSID()
		{
			return "";
		}

		/// <summary>
		/// Set empty string.
		/// </summary>
		public virtual void SetABMSchema(string strAdminSchema)
		{
			return;
		}

		/// <summary>
		/// Empty string.
		/// </summary>
		public virtual string GetABMSchema()
		{
			return "";
		}

		/// <summary>
		/// Set empty string.
		/// </summary>
		public virtual void SetABMSchemaPwd(string strAdminSchemaPwd)
		{
			return;
		}
		
		/// <summary>
		/// Empty string
		/// </summary>
		public virtual string GetABMSchemaPwd()
		{
			return "";
		}
		
		public virtual void SetAlias(string strAlias)
		{
			return ;
		}
		
		public virtual string GetAlias()
		{
			return "";
		}
		
		/// <summary>
		/// The connection string should be should be constructed out of the parameters set by the calling program.
		/// It will be called by a number of API to set and run DB sql queries.
		/// </summary>
		/// <param name="eType">Type of database, Admin or Model</param>
		/// <returns>Connection string</returns>
		public virtual string GetConnectionString(DbLocals.EDbCategory eType)
		{
			string strConn = string.Empty;
			// Any category other than admin or model gives an empty string, and opening a
			// connection with it fails.
			if(eType == DbLocals.EDbCategory.eDbAdmin)
				strConn = GetAdminConnectionString();

			else if(eType == DbLocals.EDbCategory.eDbModel)
				strConn =  GetModelConnectionString();
			
			return strConn;
		}

		/// <summary>
		/// The connection string for the ABM Amdin database.
		/// Do not use this function directly. Use GetConnectionString(eType) instead.
		/// </summary>
		/// <returns>Connection string</returns>
		public virtual string GetAdminConnectionString()
		{
			string strConn = "";
			// Integrated Security uses the Windows account running this process and ignores
			// ABMLogin and ABMLoginPwd.
			if(UseCurrentWinLogin)
				strConn = "Provider=SqlOleDb; data source="+ ServerName + "; database="+ AdminDbName + "; " + 
							"Integrated Security=SSPI";
			else
				strConn = "Provider=SqlOleDb; data source="+ ServerName + "; database="+ AdminDbName + "; " + 
							"uid="+ ABMLogin + ";" +"pwd=" + ABMLoginPwd;

			return strConn;
		}

		/// <summary>
		/// The connection string to the ABM Model database.
		/// Do not call this function directly. Use GetConnectionString(eType) insstead.
		/// </summary>
		/// <returns>ABM Model database</returns>
		public virtual string GetModelConnectionString()
		{
			string strConn = "";
			if(UseCurrentWinLogin)
				strConn = "Provider=SqlOleDb; data source="+ ServerName + "; database="+ ModelDbName + "; " + 
							"Integrated Security=SSPI";
			else
				strConn = "Provider=SqlOleDb; data source="+ ServerName + "; database="+ ModelDbName + "; " + 
							"uid="+ ABMLogin + ";" +"pwd=" + ABMLoginPwd;

			return  strConn;
		}

		/// <summary>
		/// It will the connection string to the Server.
		/// </summary>
		/// <param name="eType">Type of server AdminDb/ModelDb/ or MasterDb</param>
		/// <returns>Connection string to the Server</returns>
		public virtual string GetServerConnectionString(DbLocals.EDbCategory eType)
		{
			string strDbName = string.Empty;
			// Admin and model put that database in the string, and master forces "master". Any
			// other category leaves the database out, so the login's default database is used.
			if( eType == DbLocals.EDbCategory.eDbModel || eType == DbLocals.EDbCategory.eDbAdmin)
				strDbName ="; database=" + GetDbName(eType);
			else if( eType == DbLocals.EDbCategory.eDbMaster)
				strDbName = "; database=master";

			string strConn = "";
			if(UseCurrentWinLogin)
				strConn = "Provider=SqlOleDb; data source="+ ServerName + strDbName + "; " + 
							"Integrated Security=SSPI";
			else
				strConn = "Provider=SqlOleDb; data source="+ ServerName  + strDbName + "; " + 
							"uid="+ ServerLogin + ";" +"pwd=" + ServerLoginPwd;

			return strConn;
		}		

		/// <summary>
		/// It returns the database name configured for ABM.
		/// </summary>
		/// <param name="eType">Admin or Model</param>
		/// <returns>Database name</returns>
		public virtual string GetDbName(DbLocals.EDbCategory eType)
		{
			string strDbName = string.Empty;
			if(eType == DbLocals.EDbCategory.eDbAdmin)
				strDbName = AdminDbName;

			if(eType == DbLocals.EDbCategory.eDbModel)
				strDbName = ModelDbName;

			// Master is the server's own database, as GetServerConnectionString names it.
			if(eType == DbLocals.EDbCategory.eDbMaster)
				strDbName = "master";

			return strDbName;
		}

		/// <summary>
		/// Returns the type of database to be configured, Admin or Model.
		/// </summary>
		/// <returns></returns>
		public virtual DbLocals.EDbCategory GetDbType()
		{
			return m_eDbType;
		}

		public virtual string GetDatabaseType(EDbType eType)
		{
			string strType = string.Empty;
			switch(eType)
			{
				case EDbType.eDbOracle:
					strType = DbLocals.DB_ORACLE;
					break;

				case EDbType.eDbSQLServer:
					strType = DbLocals.DB_NAME_SQLSERVER;
					break;
			}

			return strType;
		}
		/// <summary>
		/// To determine what a the type of database to be configured.
		/// Admin or Model.
		/// </summary>
		/// <param name="eType"></param>
		public virtual void SetDbType(DbLocals.EDbCategory eType)
		{
			m_eDbType = eType;
		}

		/// <summary>
		/// Gets the ABM schema major version.
		/// </summary>
		/// <returns>MajorVersion of schema</returns>
		public virtual int GetABMDbMajorVersion()
		{
			string strSQL = string.Empty;
			int nMajorVer = 0;
			try
			{
				// Rows are sorted newest ID first and only the first row is read, so the latest
				// version row wins. An empty table returns 0, and a column type other than int
				// makes GetInt32 throw.
				strSQL = "SELECT MajorVersion FROM dbo.SchemaVersion ORDER BY ID DESC";
				using(OleDbConnection conn = new OleDbConnection(GetConnectionString(DbLocals.EDbCategory.eDbModel)))
				{
					conn.Open();
					using(OleDbCommand cmd = new OleDbCommand())
					{
						cmd.Connection = conn;
						cmd.CommandText = strSQL;
						using(OleDbDataReader rs = cmd.ExecuteReader())
						{
							while( rs.Read() )
							{
								nMajorVer = rs.GetInt32(0);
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
			return nMajorVer;
		}

		/// <summary>
		/// Get the MinorVersion of the exisiting Database.
		/// </summary>
		/// <returns>Minor version</returns>
		public virtual int GetABMDbMinorVersion()
		{
			string strSQL = string.Empty;
			int nMinorVer = 0;
			try
			{
				// Same rule as the major version: the highest ID row is used, and an empty table
				// gives 0.
				strSQL = "SELECT MinorVersion FROM dbo.SchemaVersion ORDER BY ID DESC";
				using(OleDbConnection conn = new OleDbConnection(GetConnectionString(DbLocals.EDbCategory.eDbModel)))
				{
					conn.Open();
					using(OleDbCommand cmd = new OleDbCommand())
					{
						cmd.Connection = conn;
						cmd.CommandText = strSQL;
						using(OleDbDataReader rs = cmd.ExecuteReader())
						{
							while( rs.Read() )
							{
								nMinorVer = rs.GetInt32(0);
								break;
							}
						}
					}
				}
			}
			catch( Exception ex)
			{
				throw ex;
			}
			return nMinorVer;
		}
		
		/// <summary>
		/// configuration status is true, if the configuration file has been loaded.
		/// </summary>
		/// <returns>True if configuration file is loaded else false</returns>
		public virtual bool IsConfigurationLoaded()
		{
			return m_bConfigurationLoaded;
		}
		
		/// <summary>
		/// This function should be overriden in the derived class.
		/// </summary>
		/// <returns>TRUE by default</returns>
		public virtual bool IsSIDExists()
		{
			return true;
		}

		/// <summary>
		/// configuration status is true, if the configuration file has been loaded.
		/// </summary>
		/// <param name="bFlag">TRUE if configuration file is loaded else FALSE</param>
		public virtual void SetConfigurationLoaded(bool bFlag)
		{
			m_bConfigurationLoaded = bFlag;
		}

		/// <summary>
		/// Loading the configuration is vendor specific. So this function needs to be overwritten 
		/// in the derived class.
		/// </summary>
		public virtual void LoadConfiguration()
		{
		}
		#endregion  general functions

		#region Validation functions

		public virtual bool ValidateServer()
		{
			ValidateServerName();
			return true;
		}
		
		public virtual bool ValidateServerLogin()
		{
			ValidateServerName();
			ValidateServerLoginName();
			ValidateServerLoginPwd();
			// This opens a real connection to master, so the checks above must pass first or the
			// failure shows up as a connection error.
			TestServerConnection();

			return true;
		}
		
		public virtual bool ValidateABMDb()
		{
			ValidateServer();
			ValidateServerLogin();
			ValidateABMDbName();
			// The result is ignored. The call only brings up connection or query errors as
			// exceptions.
			IsABMDbExists();

			return true;
		}
		
		/// <summary>
		/// This function will Validate and Test ABM login.
		/// </summary>
		/// <returns>TRUE or FALSE</returns>
		public virtual bool ValidateABMLogin()
		{	
			ValidateABMDb();
			ValidateABMLoginName();
			ValidateABMLoginPwd();
			ValidateABMDb();
			TestABMDbConnection();
			TestForRequiredPrivileges();

			return true;
		}
		
		public virtual bool ValidateServerName()
		{
			// A null server name throws a NullReferenceException here instead of the setup error.
			if(GetServerName().Length <= 0)
				throw new DbSetupException(DbLocals.ERR_STR_INVALID_SERVER_NAME.Replace("<<>>", GetServerName()));

			return true;
		}

		/// <summary>
		/// Do validate login on the Server
		/// </summary>
		public virtual bool ValidateServerLoginName()
		{
			if(!UseCurrentWinLogin && (ServerLogin.IndexOf(@"\", 0) > 0))
				throw new DbSetupException(DbLocals.ERR_STR_INVALID_DOMAIN_USER);

			if(!UseCurrentWinLogin && ServerLogin.Length <= 0 )
				throw new DbSetupException(DbLocals.ERR_STR_INVALID_SERVER_LOGIN_NAME.Replace("<<>>", ServerLogin));

			return true;
		}

		/// <summary>
		/// Do validate pwd on the Server
		/// </summary>
		public virtual bool ValidateServerLoginPwd()
		{
			if(!UseCurrentWinLogin && ServerLoginPwd.Length <= 0)
				throw new DbSetupException(DbLocals.ERR_STR_INVALID_SERVER_LOGIN_PWD.Replace("<<>>", ServerLoginPwd));
            
			return true;
		}

		/// <summary>
		/// Validate ABM DB name
		/// </summary>
		public virtual bool ValidateABMDbName()
		{
			ValidateABMDbName(DbLocals.EDbCategory.eDbAdmin);
			ValidateABMDbName(DbLocals.EDbCategory.eDbModel);
			
			return true;
		}

		/// <summary>
		///  valdiate the ABM Db Name
		/// </summary>
		public virtual bool ValidateABMDbName(DbLocals.EDbCategory eType)
		{
			if( eType == DbLocals.EDbCategory.eDbAdmin ) 
			{
				// admin table
				if(AdminDbName.Length <= 0)
					throw new DbSetupException(DbLocals.ERR_STR_INVALID_ABM_ADMIN_DB_NAME.Replace("<<>>", AdminDbName));
			}
			else 
			{
				// model tables
				if(ModelDbName.Length <= 0)
					throw new DbSetupException(DbLocals.ERR_STR_INVALID_ABM_MODEL_DB_NAME.Replace("<<>>", ModelDbName));
			}

			return true;
		}	

		/// <summary>
		/// validate the ABM Login name
		/// </summary>
		public virtual bool ValidateABMLoginName()
		{
			// The name is required only when exactly one of UseCurrentWinLogin and UseServerLogin
			// is true. When both are true or both are false, an empty name passes.
			if( (UseCurrentWinLogin && !UseServerLogin) || (!UseCurrentWinLogin && UseServerLogin) ) 
			{
				if(ABMLogin.Length <= 0)
					throw new DbSetupException(DbLocals.ERR_STR_INVALID_ABM_LOGIN_NAME.Replace("<<>>", ABMLogin));
			}

			return true;
		}

		/// <summary>
		/// validate the ABM Login password
		/// </summary>
		public virtual bool ValidateABMLoginPwd()
		{
			// This uses the same exactly-one-flag rule as the login name check.
			if( (UseCurrentWinLogin && !UseServerLogin) || (!UseCurrentWinLogin && UseServerLogin) ) 
			{
				if(ABMLoginPwd.Length <= 0)
					throw new DbSetupException(DbLocals.ERR_STR_INVALID_ABM_LOGIN_PWD.Replace("<<>>", ABMLoginPwd));
			}
			
			return true;
		}

		/// <summary>
		/// This function need to be overwritten in the derived class (if necessary).
		/// </summary>
		public virtual void TestForRequiredPrivileges()
		{
		}
		#endregion Validation functions

		#region Test Connection fucntions

		/// <summary>Test login for the server.</summary>
		/// <returns>Status of login</returns>
		public virtual bool TestServerConnection()
		{
			try
			{
				using(OleDbConnection conn = new OleDbConnection(GetServerConnectionString( DbLocals.EDbCategory.eDbMaster ) ) )
					conn.Open();
			}
			catch( Exception ex)
			{
				// The provider message is added after the server name, so the user sees the reason
				// the connection failed.
				throw new DbSetupException(DbLocals.ERR_STR_UNABLE_TO_CONNECT_TO_SERVER.Replace("<<>>", GetServerName() + " " + ex.Message));
			}

			return true;
		}
		
		public virtual bool TestABMDbConnection()
		{
			TestABMDbConnection(DbLocals.EDbCategory.eDbAdmin);
			TestABMDbConnection(DbLocals.EDbCategory.eDbModel);

			return true;
		}

		public virtual bool TestABMDbConnection(DbLocals.EDbCategory eType)
		{
			// A database that does not exist yet is not an error. The test passes, so a fresh
			// install can continue and create it.
			if( IsABMDbExists(eType) )
			{
				string strConn = GetConnectionString(eType);
				try 
				{
					using(OleDbConnection conn = new OleDbConnection(strConn) )
						conn.Open();
				}
				catch(Exception)
				{
					string strErrMessage = string.Empty;
					if( eType == DbLocals.EDbCategory.eDbAdmin )
						strErrMessage = DbLocals.ERR_STR_UNABLE_TO_CONNECT_TO_ABM_ADMIN_DB.Replace("<<>>", AdminDbName );
					else
						strErrMessage = DbLocals.ERR_STR_UNABLE_TO_CONNECT_TO_ABM_MODEL_DB.Replace("<<>>", ModelDbName );
					throw new DbSetupException(strErrMessage);
				}
			}

			return true;
		}
		#endregion Test connection functions

		#region ABM Db functions
		
		/// <summary>
		/// TRUE if ABM db objects are exists otherwise false.
		/// </summary>
		/// <returns>TRUE/FALSE</returns>
		public virtual bool IsABMDbExists()
		{
			bool bFlag = false;

			// This is true if either database exists. Compare IsABMDbValid, which needs both.
			if( IsABMDbExists(DbLocals.EDbCategory.eDbAdmin) || IsABMDbExists(DbLocals.EDbCategory.eDbModel) )
				bFlag = true;
			
			return bFlag;
		}

		/// <summary>
		/// This function test's whether the database is exists or not.
		/// </summary>
		/// <param name="eType">Admin or Model</param>
		/// <returns>TRUE if exists FALSE otherwise.</returns>
		public virtual bool IsABMDbExists(DbLocals.EDbCategory eType)
		{
			bool bFlag = false;

			try 
			{
				using(OleDbConnection conn = new OleDbConnection( GetServerConnectionString(DbLocals.EDbCategory.eDbMaster )))
				{
					conn.Open();
					using(OleDbCommand cmd = new OleDbCommand())
					{
						cmd.Connection = conn;
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = "SELECT count(*) Count FROM sysdatabases WHERE name = ?";
						// OLE DB binds ? markers by position. The parameter name is only a label,
						// so the order of Add calls must match the markers.
						cmd.Parameters.Add(new OleDbParameter("@name", GetDbName(eType) ?? string.Empty));
						if( int.Parse(cmd.ExecuteScalar().ToString()) > 0 )
							bFlag = true;
					}
				}
			}
			catch(Exception ex ) 
			{
				throw ex;
			}
	
			return bFlag;
		}

		/// <summary>
		/// TRUE if valid ABM db objects are exists otherwise false.
		/// </summary>
		/// <returns>TRUE or FALSE</returns>
		public virtual bool IsABMDbValid()
		{
			bool bFlag = false;

			if( IsABMDbValid(DbLocals.EDbCategory.eDbAdmin) && IsABMDbValid(DbLocals.EDbCategory.eDbModel) )
				bFlag = true;
			
			return bFlag;
		}

		/// <summary>
		///  test whether ABM db objects are valid or not.
		/// </summary>
		/// <param name="eType">Admin or Model database</param>
		/// <returns>TRUE Or FALSE</returns>
		public virtual bool IsABMDbValid(DbLocals.EDbCategory eType)
		{
			bool bFlag = false;
			if( IsABMDbExists(eType) ) 
			{
				// When existing objects are reused, the database only has to exist. The
				// SchemaVersion table is not checked.
				if( !UseExistingObjects )
				{
					string strConn = GetConnectionString(eType);
					try 
					{
						using(OleDbConnection conn = new OleDbConnection(strConn))
						{
							conn.Open();
							using(OleDbCommand cmd = new OleDbCommand())
							{
								cmd.Connection = conn;
								cmd.CommandType = CommandType.Text;
								// This checks for a user table named SchemaVersion in the
								// connected database, the same table the version queries read.
								cmd.CommandText = "SELECT count(*) FROM sysobjects WHERE id = object_id(N'SchemaVersion') and OBJECTPROPERTY(id, N'IsUserTable') = 1";
								if( int.Parse(cmd.ExecuteScalar().ToString()) > 0 )
									bFlag = true;				
							}
						}
					}
					catch(Exception ex)
					{
						throw ex;
					}
				}
				else
					bFlag = true;
			}

			return bFlag;
		}
		#endregion ABM DB functions

		#region Oracle DB/SQLServer DB functions

		public virtual bool IsLoginExists(string strLoginName)
		{
			return IsLoginExists(strLoginName, DbLocals.EDbCategory.eDbMaster);
		}

		/// <summary>
		/// Checks whether the login exists on the server.
		/// </summary>
		/// <param name="strLoginName">login name to validate</param>
		/// <param name="eDbType">database type</param>
		/// <returns></returns>
		public virtual bool IsLoginExists(string strLoginName, DbLocals.EDbCategory eDbType)
		{
			bool bFlag = false;
			try
			{
				using(OleDbConnection conn = new OleDbConnection(GetServerConnectionString(eDbType)))
				{
					conn.Open();
					using(OleDbCommand cmd = new OleDbCommand())
					{
						cmd.Connection = conn;
						cmd.CommandText = "SELECT count(*) FROM dbo.syslogins WHERE loginname = ?";
						cmd.Parameters.Add(new OleDbParameter("@loginname", strLoginName ?? string.Empty));
						// COUNT(*) comes back as an int, so the cast is direct. The other methods
						// parse through ToString instead.
						if( (int)cmd.ExecuteScalar() > 0 )
							bFlag = true;
					}
				}
			}
			catch( Exception ex )
			{
				throw ex;
			}
		
			return bFlag;
		}

		public virtual bool IsUserExists(string strUserName)
		{
			return IsUserExists(strUserName, DbLocals.EDbCategory.eDbMaster );
		}
		
		/// <summary>
		/// This API check's whether the user exists in the database.
		/// </summary>
		/// <param name="strUserName">userna,e to search</param>
		/// <param name="eDbType">Type of database</param>
		/// <returns></returns>
		public virtual bool IsUserExists(string strUserName, DbLocals.EDbCategory eDbType)
		{
			bool bFlag = false;

			string strExpression = " name = ?";
			// For a domain user, a match on either the full name or the bare user name counts. The
			// second ? is bound to m_strDomainUserName, so it must be added second.
			if( m_bDomainUser )
				strExpression += " OR name = ?";

			// When the database does not exist, the query is not run and the result is false.
			if(IsABMDbExists(eDbType))
			{
				// The server connection for this category uses the server login, and sysusers is
				// read in that database. For master, that means master's users.
				string strConn = GetServerConnectionString(eDbType);
				try 
				{
					using(OleDbConnection conn = new OleDbConnection(strConn) ) 
					{
						conn.Open();
						using(OleDbCommand cmd = new OleDbCommand())
						{
							cmd.CommandType = CommandType.Text;
							cmd.CommandText = "SELECT count(*) FROM sysusers WHERE "+ strExpression;
							cmd.Parameters.Add(new OleDbParameter("@name", strUserName ?? string.Empty));
							if( m_bDomainUser )
								cmd.Parameters.Add(new OleDbParameter("@domainUserName", m_strDomainUserName ?? string.Empty));
							cmd.Connection = conn;
							if(int.Parse(cmd.ExecuteScalar().ToString()) > 0)
								bFlag = true;
						}
					}
				}
				catch(Exception ex)
				{
					throw ex;
				}
			}

			return bFlag;
		}


		/// <summary>
		/// TRUE if Table exists else FALSE
		/// It tests whether a table is exists in the given database as defined in the configuration file.
		/// </summary>
		/// <param name="eType">Admin or Model Db type</param>
		/// <param name="strTableName">Table name to search</param>
		/// <returns>TRUE if exists FALSE otherwise</returns>
		public virtual bool IsTableExists(DbLocals.EDbCategory eType, string strTableName)
		{
			return IsDbObjectExists(eType, strTableName, "IsUserTable");
		}

		/// <summary>
		/// It tests whether a table is exists in the given database connection string.
		/// </summary>
		/// <param name="strTableName">table name to search</param>
		/// <param name="strConn">connection string</param>
		/// <returns>True if table exists else False</returns>
		public virtual bool IsTableExists(string strTableName, string strConn)
		{
			return IsDbObjectExists(strTableName, "IsUserTable", strConn);
		}
		
		/// <summary>
		/// It tests whether a db object exists or not. 
		/// TRUE if Object exists else FALSE
		/// </summary>
		/// <param name="eType">Admin or Model Db type</param>
		/// <param name="strDbObjectName">Object name</param>
		/// <param name="strDbObjectType">Object type - table, view, index</param>
		/// <returns></returns>
		public virtual bool IsDbObjectExists(DbLocals.EDbCategory eType, string strDbObjectName, string strDbObjectType)
		{
			bool bFlag = false;
			// validate the ABM db
			IsABMDbValid(eType);

			try 
			{
				using(OleDbConnection conn = new OleDbConnection(GetConnectionString(eType)))
				{
					conn.Open();
					using(OleDbCommand cmd = new OleDbCommand())
					{
						cmd.CommandType = CommandType.Text;
						// object_id resolves the name in the connected database. OBJECTPROPERTY
						// then tests the given property name, for example "IsUserTable". An
						// unknown property gives NULL, which counts as not found.
						cmd.CommandText = "SELECT count(*) FROM sysobjects WHERE id = object_id(?) and " +
										"OBJECTPROPERTY(id, ?) = 1";
						cmd.Parameters.Add(new OleDbParameter("@objectName", strDbObjectName ?? string.Empty));
						cmd.Parameters.Add(new OleDbParameter("@objectType", strDbObjectType ?? string.Empty));
						cmd.Connection = conn;
						if(int.Parse(cmd.ExecuteScalar().ToString()) > 0)
							bFlag = true;
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return bFlag;
		}

		/// <summary>
		/// TRUE if Object exists else FALSE in the given database connection.
		/// </summary>
		///<param name="strDbObjectName">Object name</param>
		/// <param name="strDbObjectType">Object type - table, view, index</param>
		/// <param name="strConn">Database connection string</param>
		/// <returns>True(Table exists) or False </returns>
		public virtual bool IsDbObjectExists(string strDbObjectName, string strDbObjectType, string strConn)
		{
			bool bFlag = false;
				
			try 
			{
				using(OleDbConnection conn = new OleDbConnection(strConn))
				{
					conn.Open();
					using(OleDbCommand cmd = new OleDbCommand())
					{
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = "SELECT count(*) FROM sysobjects WHERE id = object_id(?) and " +
							"OBJECTPROPERTY(id, ?) = 1";
						cmd.Parameters.Add(new OleDbParameter("@objectName", strDbObjectName ?? string.Empty));
						cmd.Parameters.Add(new OleDbParameter("@objectType", strDbObjectType ?? string.Empty));
						cmd.Connection = conn;
						if(int.Parse(cmd.ExecuteScalar().ToString()) > 0)
							bFlag = true;
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
			return bFlag;
		}

		/// <summary>
		/// It checks whether the ABM database objects like Admin db, model db exists or not.
		/// </summary>
		/// <returns>TRUE if exists FALSE otherwise.</returns>
		public virtual bool CheckABMDbObjectsExistence()
		{
			// Checks run only when existing objects will be reused. Otherwise the databases are
			// created later, so their absence is expected.
			if( UseExistingObjects )
			{
				ValidateServerLogin();
				// Validate that the admin db exists.
				if( !IsABMDbExists(DbLocals.EDbCategory.eDbAdmin))
					throw new DbSetupException(DbLocals.ERR_STR_ABM_ADMIN_DB_NOT_EXIST.Replace("<<>>", AdminDbName));

				// Validate that the model db exists.
				if( !IsABMDbExists(DbLocals.EDbCategory.eDbModel))
					throw new DbSetupException(DbLocals.ERR_STR_ABM_MODEL_DB_NOT_EXIST.Replace("<<>>", ModelDbName));
			}

			return true;
		}

		/// <summary>
		/// Test's whether an ABM configuration file is exists for the given database type.
		/// </summary>
		/// <param name="eType">Oracle or SQLServerr</param>
		/// <returns> TRUE if exists else FALSE</returns>
		public virtual bool IsConfigurationExists(EDbType eType)
		{
			// The path is the scripts folder for the type, then the type name, then the config
			// file name. An unmatched EDbType gives empty strings for both parts.
			FileInfo fileInfo = new FileInfo(DbLocals.GetDbScriptsPath(GetDatabaseType(eType)) + GetDatabaseType(eType) + DbLocals.CONFIG_FILE_NAME );
			return fileInfo.Exists;
		}
		#endregion Oracle DB/SQLServer DB functions
		
		#region Dbo related function
		
		/// <summary>
		/// It returns true For SQGL Server If Schema were created instead of Db.
		/// </summary>
		/// <param name="eType"></param>
		/// <returns></returns>
		public virtual bool IsSchemaExists(DbLocals.EDbCategory eType)
		{
			return true;
		}

		/// <summary>
		/// Returns false by default.
		/// </summary>
		/// <param name="strName"></param>
		/// <returns></returns> 
		public virtual bool IsDatabaseExists(string strName)
		{
			return false;
		}

		/// <summary>
		/// It deletes a table from a given db connection.
		/// </summary>
		/// <param name="strTableName">table name</param>
		/// <param name="strConn">connection string</param>		
		public virtual void DeleteTable(string strTableName, string strConn)
		{
			DeleteDbObject(strTableName, "TABLE", strConn);
		}
		
		/// <summary>
		/// Deletes a database object from a given database connection based on the database object type.
		/// </summary>
		/// <param name="strDbObjectName">name of the db object</param>
		/// <param name="strDbObjectType">Database object type - TABLE/ VIEW /INDEX</param>
		/// <param name="strConn">Connection string</param>
		public virtual void DeleteDbObject(string strDbObjectName, string strDbObjectType, string strConn)
		{
			// The type and name are placed straight into the DROP text, so they must be valid SQL
			// identifiers, for example "TABLE" and "dbo.Temp".
			string strSQL = "DROP " + strDbObjectType + " " + strDbObjectName;
			try
			{
				using(OleDbConnection conn = new OleDbConnection(strConn) )
				{
					conn.Open();
					using(OleDbCommand cmd = new OleDbCommand())
					{
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = strSQL;
						cmd.Connection = conn;
						cmd.ExecuteNonQuery();
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// Executes the given SQL sentence on the provided database connection.
		/// </summary>
		///<param name="strSQL">Sql Sentence</param>
		/// <param name="strConn">database connstring</param>
		public virtual void ExecuteQuery(string strSQL, string strConn)
		{
			try
			{
				using(OleDbConnection conn = new OleDbConnection(strConn))
				{
					conn.Open();
					using(OleDbCommand cmd = new OleDbCommand())
					{
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = strSQL;
						cmd.Connection = conn;
						cmd.ExecuteNonQuery();
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// Test the given dataase connection string,
		/// </summary>
		/// <param name="strConn">database connection string</param>
		/// <returns>Status</returns>
		public virtual bool IsConnectionStringValid(string strConn)
		{
			bool bFlag = true;

			try 
			{
				using(OleDbConnection conn = new OleDbConnection(strConn))
					conn.Open();
			}
			catch( Exception ex ) 
			{
				// Any failure to open that has a message counts as invalid. The method never
				// throws on a bad connection string.
				if( ex.Message.Length > 0 )
					bFlag = false;
			}
			return bFlag;
		}
		
		/// <summary>
		/// It returns the product version.
		/// </summary>
		/// <returns></returns>
		public virtual int GetProductVersion()
		{
			return 0;
		}

		/// <summary>
		/// It directly creates database in the given Server.
		/// </summary>
		/// <param name="strName">Database name to be created</param>
		public virtual void CreateDatabase(string strName)
		{
			// When existing objects are reused, nothing is created and no error is raised.
			if( !this.UseExistingObjects ) 
			{
				string strInitSize = "2MB";
				string strFileGrowth = "1MB";
				string strSQL = string.Empty;
				string strSQLDataFilePath = string.Empty;
				
				// Note: Production ready values for MDF:100MB  LDF: 20MB 
				strInitSize = "100MB";
				strFileGrowth = "20MB";
				
				// The base GetProductVersion returns 0, so unless a derived class overrides it, a
				// plain CREATE DATABASE with server default files is used.
				if( this.GetProductVersion() >= 9 ) 
				{
					// The files are placed in the folder that holds master.mdf. sys.master_files
					// is available only from version 9 onwards, which is why this is behind the
					// same check.
					strSQLDataFilePath = GetDataFilePath();
					strSQL = "CREATE DATABASE " + strName + " ON ( NAME = " + strName + "_dat," + 
						"  FILENAME = '" + strSQLDataFilePath + strName + "_dat.mdf', SIZE = " + strInitSize + ", MAXSIZE = UNLIMITED, FILEGROWTH = " + strFileGrowth + ") " + 
						"LOG ON ( NAME = " + strName + "_log," + "  FILENAME = '" + strSQLDataFilePath + strName + "_log.ldf', SIZE = " + strInitSize + ", MAXSIZE = UNLIMITED, FILEGROWTH = 20MB)";
					
				}
				else 
				{
					strSQL = "CREATE DATABASE " + strName;
				}
				
				try 
				{
					using(OleDbConnection conn = new OleDbConnection(GetServerConnectionString(DbLocals.EDbCategory.eDbMaster)))
					{
						conn.Open();
						using(OleDbCommand cmd = new OleDbCommand(strSQL, conn))
						{
							cmd.CommandType = CommandType.Text;
							// Allocating 100MB data and log files can take longer than the default
							// 30 seconds, so the timeout is raised to 600 seconds.
							cmd.CommandTimeout = 600;
							cmd.ExecuteNonQuery();
						}
					}
				}
				catch(Exception ex)
				{
					throw ex;
				}
			}
		}

		/// <summary>
		/// Removes the ABM user from the database.
		/// </summary>
		public virtual void RemoveABMUsersFromDb()
		{
			// With Windows authentication plus the server login, the current Windows user's login
			// is revoked. In every other case the ABM login is dropped by name.
			if( UseCurrentWinLogin && UseServerLogin )
				RevokeLogin();
			else 
				DropLogin(ABMLogin);
		}
		
		/// <summary>
		/// Create all database(tables, views, triggers, sp) objects for the ABM configuration file.
		/// Execute the DDL script.
		/// </summary>
		public virtual void CreateABMDatabaseObjects(string strFilePath)
		{
			RunSQLScript( strFilePath );
		}

		/// <summary>
		/// Populate the lookup tables based on the database type.
		/// </summary>
		///
		public virtual void PopulateData( string strFilePath ) 
		{
			string strQuery = string.Empty;

			try  
			{	
				strQuery = DbLocals.ReadFileToString( strFilePath );
				// Every GO terminator becomes a space, so the whole file goes to the server as one
				// batch. Statements that must start a batch cannot appear after the first one.
				strQuery = strQuery.Replace( DbLocals.SQLSCRIPT_SQL_STATEMENT_TERMINATOR_GO, DbLocals.SINGLE_SPACE_STRING );

				// The target database comes from SetDbType, so it must be set before this call.
				using(OleDbConnection conn = new OleDbConnection( GetConnectionString(this.GetDbType())))
				{
					conn.Open();
					using(OleDbCommand cmd = new OleDbCommand(strQuery, conn))
						cmd.ExecuteNonQuery();
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// Execute the script for the given db. 
		/// </summary>
		/// <param name="strFilePath">Execute script</param>
		public virtual void RunSQLScript(string strFilePath ) 
		{
			string strLine =  string.Empty;
			string strQuery = string.Empty;
			try  
			{
				// Encoding.Default is the system ANSI code page, so scripts saved in another
				// encoding may decode differently.
				using(StreamReader sRead = new StreamReader(strFilePath, Encoding.Default))
				{
					using(OleDbConnection conn = new OleDbConnection(GetConnectionString(this.GetDbType())))
					{
						conn.Open();
						using(OleDbCommand cmd = new OleDbCommand())
						{
							cmd.Connection = conn;
							while( ( strLine = sRead.ReadLine() ) != null )
							{
								strLine = strLine.Trim();
								// A trimmed line that equals the GO terminator ends the batch, but
								// only if the batch has text, so a repeated GO is skipped. Only
								// text followed by a GO line is sent to the server.
								if(strQuery.Length > 0 && strLine == DbLocals.SQLSCRIPT_SQL_STATEMENT_TERMINATOR_GO )
								{
									// The database name placeholders are replaced per batch, just
									// before it runs, so every statement targets the configured
									// names.
									strQuery = strQuery.Replace(DbLocals.MODEL_DB, ModelDbName );
									strQuery = strQuery.Replace(DbLocals.ADMIN_DB, AdminDbName);
									cmd.CommandText = strQuery;
									cmd.ExecuteNonQuery();
									strQuery = string.Empty;
								}
								else if( !strLine.StartsWith(DbLocals.SQLSCRIPT_COMMENT_DOUBLE_DASH ) && !strLine.StartsWith(DbLocals.SQLSCRIPT_COMMENT_REM))
									strQuery = strQuery + strLine + "\n";
							}
						}
					}
				}				
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion Dbo related functions

		#region Private Functions		
	
		/// <summary>
		/// drop the login for Windows server
		/// </summary>
		/// <param name="strLoginName"></param>
		private void DropLogin(string strLoginName)
		{
			// Nothing is dropped when existing objects are reused or the login is not found on
			// master.
			if(!UseExistingObjects && IsLoginExists(strLoginName))
			{
				try
				{
					using(OleDbConnection conn = new OleDbConnection(GetServerConnectionString( DbLocals.EDbCategory.eDbMaster )) )
					{
						conn.Open();
						using(OleDbCommand cmd = new OleDbCommand())
						{
							cmd.Connection = conn;
							if( GetProductVersion() >= 9 ) 
							{
								cmd.CommandText = "DROP LOGIN " + strLoginName;
								cmd.CommandType = CommandType.Text;
							}
							else 
							{
								cmd.CommandText = "sp_droplogin";
								cmd.CommandType = CommandType.StoredProcedure;
								cmd.Parameters.Add( new OleDbParameter("@loginame", strLoginName));
							}
							cmd.ExecuteNonQuery();
						}
					} 
				}
				catch( Exception )
				{
					// A failed drop shows a message and does not throw, so the caller's cleanup
					// continues.
					MessageBox.Show("Failed to delete database user. It is possible the user may be in use."
						, "Delete database user", MessageBoxButtons.OK,  MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// It grants access to the current logged in user to the SQLServer. 
		/// </summary>
		private void GrantLogin()
		{
			string strUser = DbLocals.GetCurrentUser();
			if( !IsLoginExists(strUser) )
			{
				try
				{
					using(OleDbConnection conn = new OleDbConnection(GetServerConnectionString( DbLocals.EDbCategory.eDbMaster )))
					{
						conn.Open();
						using(OleDbCommand cmd = new OleDbCommand("sp_grantlogin", conn))
						{
							cmd.CommandType = CommandType.StoredProcedure;
							cmd.Parameters.Add(new OleDbParameter("@loginame", strUser));
							cmd.ExecuteNonQuery();
						}
					}
				}
				catch(Exception ex)
				{
					throw ex;
				}
			}
		}

		/// <summary>
		/// It revokes the current logged in user to the SQLServer.
		/// </summary>
		private void RevokeLogin()
		{
			string strUser = DbLocals.GetCurrentUser();
			// The revoke runs only when the server login mode is on and the current Windows user
			// has a login.
			if(UseServerLogin && IsLoginExists(strUser) )
			{
				try
				{
					using(OleDbConnection conn = new OleDbConnection(GetServerConnectionString( DbLocals.EDbCategory.eDbMaster )))
					{
						conn.Open();
						using(OleDbCommand cmd = new OleDbCommand("sp_revokelogin", conn))
						{
							cmd.CommandType = CommandType.StoredProcedure;
							cmd.Parameters.Add(new OleDbParameter("@loginame", strUser));
							cmd.ExecuteNonQuery();
						}
					}
				}
				catch(Exception ex)
				{
					throw ex;
				}
			}
		}

		/// <summary>
		/// It find the Default Data path from the system.
		/// </summary>
		/// <returns></returns>
		private string GetDataFilePath()
		{
			string strDataFilePath = string.Empty;
			try
			{
				// This takes the path of master's data file up to "master.mdf". For example,
				// "C:\SQL\DATA\master.mdf" gives "C:\SQL\DATA\", with the trailing backslash that
				// the CREATE DATABASE file names need. Database 1 with file 1 is master's primary
				// data file.
				string strSQL = "SELECT SUBSTRING(physical_name, 1, CHARINDEX(N'master.mdf', LOWER(physical_name)) - 1) FilePath\n" +
								"\t\t\t\t\t\t\t\t\t\t\t\t\t\tFROM master.sys.master_files\n" +
								"\t\t\t\t\t\t\t\t\t\t\t\t\t\tWHERE database_id = 1 AND file_id = 1";
				using(OleDbConnection conn = new OleDbConnection(GetServerConnectionString( DbLocals.EDbCategory.eDbMaster)))
				{
					conn.Open();
					using(OleDbCommand cmd = new OleDbCommand(strSQL, conn))
					{
						cmd.CommandType = CommandType.Text;
						cmd.CommandTimeout = 30;
						using(OleDbDataReader rdr = cmd.ExecuteReader())
						{
							while( rdr.Read() )
							{
								// Only the first row is used. With no rows, the path stays empty
								// and the files are named relative to the server's working folder.
								strDataFilePath = rdr.GetString(0);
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

			return strDataFilePath;
		}
		#endregion Private Functions

		#region static functions
		/// <summary>
		/// This function starts the Service if it is stopped or paused.
		/// </summary>
		/// <param name="services">Collection of services</param>
		/// <param name="serviceName">Name of the service</param>
		/// <returns>true if service is running, false if it stopped</returns>
		public static bool ServiceStatus( ServiceController[] services, string serviceName)
		{
			bool bStatus = false;

			for(int i=0; i < services.Length; i++) 
			{
				// The service name comparison ignores case, and the loop stops at the first match.
				// An unmatched name returns false.
				if( services[i].ServiceName.ToLower() == serviceName.ToLower() ) 
				{
					switch(services[i].Status)
					{
						case ServiceControllerStatus.Running:
							bStatus = true;
							break;
						case ServiceControllerStatus.Stopped:
							System.Console.WriteLine(serviceName + " service is stopped.");
							// Start is only requested and not waited for, so the method returns
							// false even when the service then starts.
							services[i].Start();
							bStatus = false;
							break;
						case ServiceControllerStatus.Paused:
							System.Console.WriteLine(serviceName + " service is paused.");
							// A paused service is resumed, which is also not waited for.
							services[i].Continue();
							bStatus=false;
							break;
					}
					break;
				}
			}
			return bStatus;
		}
		#endregion static functions	
	}
}
