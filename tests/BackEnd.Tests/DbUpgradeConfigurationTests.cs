using System;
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
			Assert.False(File.Exists(DbLocals.GetDbScriptsPath(DbLocals.DB_NAME_SQLSERVER) + DbLocals.DB_NAME_SQLSERVER + DbLocals.CONFIG_FILE_NAME));
			SaveAndReadBack(DbLocals.DB_ORACLE, () => new UpgradedOracle(settings).Save(), helpers =>
			{
				Assert.Equal(settings.GetConnectionString(DbLocals.EDbCategory.eDbAdmin), helpers.GetConnectionString());
				Assert.Equal("ABMNET", helpers.GetABMAlias());
				Assert.Equal("ABMSCHEMA", helpers.GetABMSchemaName());
				Assert.Equal("1.50", helpers.GetABMDbVersion());
			});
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
			SaveAndReadBack(DbLocals.DB_NAME_SQLSERVER, () => UpgradedDb.Over(settings).Save(), helpers =>
			{
				Assert.Equal("Provider=sqloledb;Data Source=DBHOST;Initial Catalog=AbmAdmin;User Id=abm;Password=secret;", helpers.GetConnectionString());
				Assert.Equal("DBHOST", helpers.GetABMServerName());
				Assert.Equal("abm", helpers.GetABMLogin());
				Assert.Equal("AbmModel", helpers.GetABMModelDbName());
				Assert.Equal(DbLocals.DB_NAME_SQLSERVER, helpers.GetDialect());
				Assert.Equal("1.50", helpers.GetABMDbVersion());
			});
		}

		/// <summary>
		/// Saves with the type's scripts folder in place, then checks what cDbHelpers reads back.
		/// Under the test host the program folder is the host's, where no scripts folder ships, so
		/// the folder is removed afterwards unless it was there; else only the saved file is.
		/// </summary>
		private static void SaveAndReadBack(string strDbType, Action save, Action<cDbHelpers> check)
		{
			DirectoryInfo scripts = new DirectoryInfo(DbLocals.GetCurrentPath() + "DbScripts");
			bool bShipped = scripts.Exists;
			Directory.CreateDirectory(DbLocals.GetDbScriptsPath(strDbType));
			try
			{
				save();
				check(new cDbHelpers());
			}
			finally
			{
				if (bShipped)
					File.Delete(DbLocals.GetDbScriptsPath(strDbType) + strDbType + DbLocals.CONFIG_FILE_NAME);
				else
					scripts.Delete(true);
			}
		}
	}
}
