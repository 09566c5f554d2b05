using System.IO;
using System.Runtime.Serialization;
using dbupgrade;
using Xunit;

namespace BackEnd.Tests
{
	public class DbUpgradeConfigurationTests
	{
		/// <summary>
		/// DbSQLServer after an upgrade. Its constructor opens Mono's OleDb, which throws, so it is
		/// created without it; the installed schema version is given instead of queried.
		/// </summary>
		private class UpgradedDb : DbSQLServer
		{
			public static UpgradedDb Over(DbSQLServerSettings settings)
			{
				UpgradedDb db = (UpgradedDb)FormatterServices.GetUninitializedObject(typeof(UpgradedDb));
				db.m_oDbSettings = settings;
				return db;
			}

			protected override string GetABMDbVersion()
			{
				return "1.50";
			}

			public void Save()
			{
				SaveConnectionString();
			}
		}

		/// <summary>DbOracle after an upgrade; the installed schema version is given instead of queried.</summary>
		private class UpgradedOracle : DbOracle
		{
			public UpgradedOracle(DbSettings settings) : base(ref settings) { }

			public override DbVersion GetSchemaVersion(DbLocals.EDbCategory eType)
			{
				return DbLocals.GetNewSchemaVersion(DbLocals.DB_ORACLE);
			}

			public void Save()
			{
				SaveConnectionString();
			}
		}

		/// <summary>
		/// Without SQL Server's configuration cDbHelpers reads Oracle's, which DbOracle saves.
		/// </summary>
		[Fact]
		public void WhatOracleSavesCDbHelpersReadsBackWhenItIsTheOnlyConfiguration()
		{
			DbOracleSettings settings = new DbOracleSettings();
			settings.SetAlias("ABMNET");
			settings.SetABMSchema("ABMSCHEMA");
			settings.SetABMSchemaPwd("secret");
			DirectoryInfo scripts = new DirectoryInfo(DbLocals.GetCurrentPath() + "DbScripts");
			bool bShipped = scripts.Exists;
			Directory.CreateDirectory(DbLocals.GetDbScriptsPath(DbLocals.DB_ORACLE));
			string strFile = DbLocals.GetDbScriptsPath(DbLocals.DB_ORACLE) + DbLocals.DB_ORACLE + DbLocals.CONFIG_FILE_NAME;
			try
			{
				Assert.False(File.Exists(DbLocals.GetDbScriptsPath(DbLocals.DB_NAME_SQLSERVER) + DbLocals.DB_NAME_SQLSERVER + DbLocals.CONFIG_FILE_NAME));
				new UpgradedOracle(settings).Save();

				cDbHelpers helpers = new cDbHelpers();
				Assert.Equal(settings.GetConnectionString(DbLocals.EDbCategory.eDbAdmin), helpers.GetConnectionString());
				Assert.Equal("ABMNET", helpers.GetABMAlias());
				Assert.Equal("ABMSCHEMA", helpers.GetABMSchemaName());
				Assert.Equal("1.50", helpers.GetABMDbVersion());
			}
			finally
			{
				if (bShipped)
					File.Delete(strFile);
				else
					scripts.Delete(true);
			}
		}

		[Fact]
		public void WhatTheDbSavesCDbHelpersReadsBack()
		{
			DbSQLServerSettings settings = new DbSQLServerSettings();
			settings.ServerName = "DBHOST";
			settings.AdminDbName = "AbmAdmin";
			settings.ModelDbName = "AbmModel";
			settings.SetABMLogin("abm");
			settings.ABMLoginPwd = "secret";
			string strFile = DbLocals.GetDbScriptsPath(DbLocals.DB_NAME_SQLSERVER) + DbLocals.DB_NAME_SQLSERVER + DbLocals.CONFIG_FILE_NAME;
			// Under the test host the program folder is the host's, where no scripts folder ships.
			DirectoryInfo scripts = new DirectoryInfo(DbLocals.GetCurrentPath() + "DbScripts");
			bool bShipped = scripts.Exists;
			Directory.CreateDirectory(DbLocals.GetDbScriptsPath(DbLocals.DB_NAME_SQLSERVER));
			try
			{
				UpgradedDb.Over(settings).Save();

				cDbHelpers helpers = new cDbHelpers();
				Assert.Equal("Provider=sqloledb;Data Source=DBHOST;Initial Catalog=AbmAdmin;User Id=abm;Password=secret;", helpers.GetConnectionString());
				Assert.Equal("DBHOST", helpers.GetABMServerName());
				Assert.Equal("abm", helpers.GetABMLogin());
				Assert.Equal("AbmModel", helpers.GetABMModelDbName());
				Assert.Equal(DbLocals.DB_NAME_SQLSERVER, helpers.GetDialect());
				Assert.Equal("1.50", helpers.GetABMDbVersion());
			}
			finally
			{
				if (bShipped)
					File.Delete(strFile);
				else
					scripts.Delete(true);
			}
		}
	}
}
