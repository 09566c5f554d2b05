using System;
using System.IO;
using System.Security.Principal;
using System.Text;

namespace dbupgrade
{
	/// <summary>
	/// Names, texts and helpers shared by the database setup classes. All members are static.
	/// </summary>
	public class DbLocals
	{
		public enum EDbCategory { eDbAdmin, eDbModel, eDbMaster }
		public enum EDbAction { eDbActionInstall, eDbActionUpgrade }
		public enum EDbUpgradeType { eDbUpgradeAdmin, eDbUpgradeMeta, eDbUpgradeModel }

		/// <summary>
		/// Database types: the texts of the type combo and the first part of the configuration
		/// file names.
		/// </summary>
		public const string DB_ORACLE = "Oracle";
		public const string DB_NAME_SQLSERVER = "SQL Server";

		/// <summary>
		/// Script folders under the program folder, one per database type.
		/// </summary>
		public const string DB_PATH_SQLSERVER_SCRIPTS = "DbScripts\\SQLServer";
		public const string DB_PATH_ORACLE_SCRIPTS = "DbScripts\\Oracle";
		public const string CONFIG_FILE_NAME = "_DbSetupConfig.xml";

		/// <summary>
		/// Default database names. The temporary upgrade scripts are named after the database, so
		/// they start with these names and are cleared with them.
		/// </summary>
		public const string ADMIN_DB_NAME = "OEAdmin";
		public const string MODEL_DB_NAME = "OEModel";
		public const string O2KUSER_LOGIN = "O2KUser";
		public const string O2KUSER_DEFAULT_PASSWORD = "";

		/// <summary>
		/// Script names. In the upgrade templates #Major and #Minor are replaced by the step's
		/// version, so step 1.50 of the admin database reads AdminUpgrade1_50.sql.
		/// </summary>
		public const string ADMIN_SQL_NAME = "CreateAdmin.sql";
		public const string MODEL_SQL_NAME = "CreateModel.sql";
		public const string ADMIN_STOCKING_SCRIPT_NAME = "AdminData.sql";
		public const string MODEL_STOCKING_SCRIPT_NAME = "ModelData.sql";
		public const string ADMIN_UPGRADE_SQL_NAME = "AdminUpgrade#Major_#Minor.sql";
		public const string META_UPGRADE_SQL_NAME = "MetaUpgrade#Major_#Minor.sql";
		public const string MODEL_UPGRADE_SQL_NAME = "ModelUpgrade#Major_#Minor.sql";
		public const string DB_SQL_SERVER_DB_DROP_FILE = "DropDatabase.sql";

		/// <summary>
		/// Tokens in the scripts: database name placeholders, comments, the batch terminator and
		/// the progress marker.
		/// </summary>
		public const string ADMIN_DB = "<<ADMIN_DB>>";
		public const string MODEL_DB = "<<MODEL_DB>>";
		public const string SQLSCRIPT_COMMENT_DOUBLE_DASH = "--";
		public const string SQLSCRIPT_COMMENT_REM = "REM";
		public const string SQLSCRIPT_CSTYPE_COMMENT_START = "/*";
		public const string SQLSCRIPT_CSTYPE_COMMENT_END = "*/";
		public const string SQLSCRIPT_SQL_STATEMENT_TERMINATOR_GO = "GO";
		public const string STR_UPGRADE_PROGRESS_TOKEN = "<<PROGRESS>>";
		public const string SINGLE_SPACE_STRING = " ";
		public const string DB_DOT_SYMBOL = ".";
		public const string DB_AT_SYMBOL = "@";

		/// <summary>
		/// Tokens of an Oracle net service entry, e.g. (HOST=dbhost) or (SID=ORCL).
		/// </summary>
		public const string DB_NET_CONFIG_HOST = "(HOST=";
		public const string DB_NET_CONFIG_SID = "(SID=";
		public const string DB_NET_CONFIG_SERVICE_NAME = "(SERVICE_NAME=";
		public const string DB_BRACKET_CLOSE = ")";

		/// <summary>
		/// Schema versions. This setup ships 1.50 (GetNewSchemaVersion); users can be migrated
		/// from schema 1.49 on.
		/// </summary>
		public const int DB_USER_MIGRATE_VERSION = 49;
		public const int DB_MIN_VERSION_MAJOR = 1;
		public const int DB_MIN_VERSION_MINOR = 0;
		public const int DB_NOSCORE_VERSION_MAJOR = 1;
		public const int DB_NOSCORE_VERSION_MINOR = 10;
		public const int DB_SET_SIMPLE_RECOVERY_VERSION_MAJOR = 1;
		public const int DB_SET_SIMPLE_RECOVERY_VERSION_MINOR = 20;
		public const int SQL_SERVER_2000_SP3_MAJOR = 8;
		public const int SQL_SERVER_2000_SP3_MINOR = 0;

		// Page texts
		public const string DB_SQLSERVER_DBSETUP_STEP = "Specify the SQL Server database to upgrade.";
		public const string DB_ORA_DBSETUP_STEP_1 = "Specify the Oracle schema to upgrade.";
		public const string TEXT_NAME_TAG = "Machi&ne:";
		public const string TEXT_ALIAS = "&Alias:";

		// Status texts
		public const string MSG_DELETING = "Deleting the existing database...";
		public const string MSG_CREATING = "Creating the database...";
		public const string MSG_UPGRADING = "Upgrading the database...";
		public const string MSG_REVALIDATING = "Revalidating the database...";
		public const string MSG_POST_INSTALL_STEPS = "Running the post-install steps...";
		public const string MSG_MIGRATING_USERS = "Migrating users to the metadata server...";

		/// <summary>
		/// Error texts. The callers replace &lt;&lt;&gt;&gt; with the name or value in question.
		/// </summary>
		public const string ERR_DB_NOT_EXISTS = "The ABM database does not exist.";
		public const string ERR_INVALID_DB = "The ABM database is not valid.";
		public const string ERR_DATABASE_HAS_LATER_VERSION = "The database has a later schema version than this upgrade.";
		public const string ERR_STR_INVALID_SERVER_NAME = "Invalid server name '<<>>'. Enter a valid server name.";
		public const string ERR_STR_INVALID_DOMAIN_USER = "A domain user can't be used as server login. Log in using your current credentials instead.";
		public const string ERR_STR_INVALID_SERVER_LOGIN_NAME = "Invalid server login '<<>>'. Enter a valid login.";
		public const string ERR_STR_INVALID_SERVER_LOGIN_PWD = "Invalid server login password '<<>>'. Enter a valid password.";
		public const string ERR_STR_INVALID_ABM_ADMIN_DB_NAME = "Invalid admin database name '<<>>'.";
		public const string ERR_STR_INVALID_ABM_MODEL_DB_NAME = "Invalid model database name '<<>>'.";
		public const string ERR_STR_INVALID_ABM_LOGIN_NAME = "Invalid ABM login '<<>>'.";
		public const string ERR_STR_INVALID_ABM_LOGIN_PWD = "Invalid ABM login password '<<>>'.";
		public const string ERR_STR_INVALID_ABM_SCHEMA_NAME = "Invalid ABM schema '<<>>'.";
		public const string ERR_STR_INVALID_ABM_SCHEMA_PWD = "Invalid ABM schema password '<<>>'.";
		public const string ERR_STR_UNABLE_TO_CONNECT_TO_SERVER = "Could not connect to the database server <<>>";
		public const string ERR_STR_UNABLE_TO_CONNECT_TO_ABM_ADMIN_DB = "Could not connect to the admin database '<<>>'.";
		public const string ERR_STR_UNABLE_TO_CONNECT_TO_ABM_MODEL_DB = "Could not connect to the model database '<<>>'.";
		public const string ERR_STR_UNABLE_TO_CONNECT_TO_ABM_SCHEMA = "Could not connect to the ABM schema '<<>>'.";
		public const string ERR_STR_ABM_ADMIN_DB_NOT_EXIST = "The admin database '<<>>' does not exist.";
		public const string ERR_STR_ABM_MODEL_DB_NOT_EXIST = "The model database '<<>>' does not exist.";

		/// <summary>
		/// The program folder with a trailing backslash, so file names can be appended directly.
		/// </summary>
		public static string GetCurrentPath()
		{
			return new cDbHelpers().GetCurrentPath();
		}

		/// <summary>
		/// The scripts folder of the type, ending in a backslash. Any type other than Oracle uses
		/// the SQL Server folder.
		/// </summary>
		public static string GetDbScriptsPath(string strDbType)
		{
			if (strDbType == DB_ORACLE)
				return GetCurrentPath() + DB_PATH_ORACLE_SCRIPTS + "\\";
			return GetCurrentPath() + DB_PATH_SQLSERVER_SCRIPTS + "\\";
		}

		/// <summary>
		/// The schema version this setup ships; a new instance on every call.
		/// </summary>
		public static DbVersion GetNewSchemaVersion(string strDbType)
		{
			DbVersion ver = new DbVersion();
			ver.SetVersion(1, 50);
			return ver;
		}

		/// <summary>
		/// The current Windows user as DOMAIN\user.
		/// </summary>
		public static string GetCurrentUser()
		{
			return WindowsIdentity.GetCurrent().Name;
		}

		/// <summary>
		/// The current Windows user's SID in its text form, "S-1-5-...".
		/// </summary>
		public static string GetCurrentUserSID()
		{
			return WindowsIdentity.GetCurrent().User.Value;
		}

		public static string ReadFileToString(string strPath)
		{
			using (StreamReader sRead = new StreamReader(strPath, Encoding.Default))
			{
				return sRead.ReadToEnd();
			}
		}
	}
}
