/*
 * Reads single settings from the database setup configuration XML and builds that XML from a
 * DbSettings object. Each public getter passes one tag-name constant to GetValueFromConfiguration,
 * which loads the SQL Server configuration when it exists and otherwise the Oracle one. It then
 * returns the text of the root's child with that name. BuildConfiguration writes the same tag
 * names, so each value it stores is read back by the matching getter.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;

namespace dbupgrade
{
	/// <summary>
	/// cDbHelpers gives access to the database settings of the configuration.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough,
		System.ComponentModel.DesignerCategory("code"),
		ClassInterface(ClassInterfaceType.None),
		Guid("43B9EA52-E927-491a-8875-FE58AB479F21")]
	public class cDbHelpers
	{
		//---------------------------------------------------------------------
		// Constants
		//---------------------------------------------------------------------

		private readonly string TEXT_SID = "SID";
		/// <summary>
		/// Each constant is an element name under the configuration root, used both by the getters
		/// and by BuildConfiguration, so renaming one stops files written under the old name from
		/// being read.
		/// </summary>
		private readonly string TEXT_ABM_LOGIN = "abm_login";
		private readonly string TEXT_SERVER_LOGIN = "server_login";
		private readonly string TEXT_DIALECT = "dialect";
		private readonly string TEXT_ABM_VERSION = "abm_version";
		private readonly string TEXT_ABM_DB_VERSION = "abm_db_version";
		private readonly string TEXT_ABM_SERVER = "abm_server";
        private readonly string TEXT_ABM_SCHEMA = "abm_schema";
        private readonly string TEXT_ABM_ADMIN_DB_NAME = "admin_db_name";
		private readonly string TEXT_ABM_MODEL_DB_NAME = "model_db_name";
		private readonly string TEXT_NET8_ALIAS			= "net8_alias";
		private readonly string TEXT_CONN_STRING	= "connection_string";

		//---------------------------------------------------------------------
		// Constructor
		//---------------------------------------------------------------------

		public cDbHelpers()
		{
		}
		
		//---------------------------------------------------------------------
		// Dispose
		//---------------------------------------------------------------------

		public void Dispose(bool disposing)
		{
		}
		//---------------------------------------------------------------------
		// Public Methods
		//---------------------------------------------------------------------
		public string GetCurrentPath()
		{	
			// StartupPath is the running executable's folder, and the trailing backslash is added
			// when absent so callers can append a file name directly.
			string currPath = System.Windows.Forms.Application.StartupPath;
			if (! currPath.EndsWith("\\"))
				currPath += "\\";
			return currPath;
		}
		public string GetTempFileName()
		{
			// Path.GetTempFileName creates an empty, uniquely named file on disk and returns its
			// full path.
			return Path.GetTempFileName();
		}		
		public string GetDbValueFromConfiguration(string strTagName)
		{
			return GetValueFromConfiguration(strTagName);
		}
        public string GetConnectionString() 
		{
			return GetValueFromConfiguration(TEXT_CONN_STRING);
		}
        public string GetABMVersion() 
		{
			return GetValueFromConfiguration(TEXT_ABM_VERSION);
		}
        public string GetABMDbVersion() 
		{
			return GetValueFromConfiguration(TEXT_ABM_DB_VERSION);
		}
        public string GetDialect() 
		{
			return GetValueFromConfiguration(TEXT_DIALECT);
		}
        public string GetABMLogin() 
		{
			return GetValueFromConfiguration(TEXT_ABM_LOGIN);
		}
        public string GetServerLogin() 
		{
			return GetValueFromConfiguration(TEXT_SERVER_LOGIN);
		}
        public string GetABMServerName() 
		{
			return GetValueFromConfiguration(TEXT_ABM_SERVER);
		}

        public string GetABMAdminDbName() 
		{
			return GetValueFromConfiguration(TEXT_ABM_ADMIN_DB_NAME);
		}		
		public string GetABMModelDbName()
		{
			return GetValueFromConfiguration(TEXT_ABM_MODEL_DB_NAME);
		}			
		public string GetABMSID() 
		{
			return GetValueFromConfiguration(TEXT_SID);
		}
		public string GetABMAlias()
		{
			return GetValueFromConfiguration(TEXT_NET8_ALIAS);
        }


        public string GetABMSchemaName()
        {
            return GetValueFromConfiguration(TEXT_ABM_SCHEMA);
        }
        //---------------------------------------------------------------------
        // Private Methods
        //---------------------------------------------------------------------
        /// <summary>
        /// Reads the tag from the configuration file that exists, SQL Server's first.
        /// </summary>
        private string GetValueFromConfiguration(string strTagName)
		{
			// The file is loaded again on every call, and nothing is kept between getters.
			XmlDocument oConfig = new XmlDocument();
			// SQL Server's configuration takes precedence when it exists, and otherwise the Oracle
			// settings' file is read.
			if (new DbSQLServerSettings().IsConfigurationExists(EDbType.eDbSQLServer))
				oConfig.LoadXml(new DbSQLServerSettings().ReadDbSetupConfigFromFile());
			else
				oConfig.LoadXml(new DbOracleSettings().ReadDbSetupConfigFromFile());
			// The indexer gives the first direct child of the root with that name, or null when
			// there is none. Null becomes an empty string, the same result a present but empty
			// element gives.
			XmlElement oValue = oConfig.DocumentElement[strTagName];
			return oValue == null ? "" : oValue.InnerText;
		}

		/// <summary>
		/// The configuration file's text: one element per tag, holding the connection string, the
		/// versions and the values of the settings.
		/// </summary>
		internal string BuildConfiguration(DbSettings oSettings, string strConn, string strABMVersion, string strDbVersion)
		{
			// Each row pairs a tag name with its value. The dialect tag holds the settings'
			// DbName, and the connection string and both versions come from the arguments.
			string[,] values = {
				{ TEXT_CONN_STRING, strConn }, { TEXT_ABM_SERVER, oSettings.GetServerName() },
				{ TEXT_SERVER_LOGIN, oSettings.ServerLogin }, { TEXT_ABM_LOGIN, oSettings.ABMLogin },
				{ TEXT_ABM_ADMIN_DB_NAME, oSettings.AdminDbName }, { TEXT_ABM_MODEL_DB_NAME, oSettings.ModelDbName },
				{ TEXT_ABM_SCHEMA, oSettings.GetABMSchema() }, { TEXT_NET8_ALIAS, oSettings.GetAlias() },
				{ TEXT_SID, oSettings.GetSID() }, { TEXT_DIALECT, oSettings.DbName },
				{ TEXT_ABM_VERSION, strABMVersion }, { TEXT_ABM_DB_VERSION, strDbVersion } };
			XmlDocument oConfig = new XmlDocument();
			oConfig.AppendChild(oConfig.CreateElement("configuration"));
			for (int i = 0; i < values.GetLength(0); i++)
				oConfig.DocumentElement.AppendChild(oConfig.CreateElement(values[i, 0])).InnerText = values[i, 1] ?? "";
			// No XML declaration is added, so the string starts with the configuration element.
			return oConfig.OuterXml;
		}
	}
}
