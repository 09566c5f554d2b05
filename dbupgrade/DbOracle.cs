using System;
using System.IO;
using System.Text;
using System.Data.OleDb;

namespace dbupgrade
{
	/// <summary>
	/// Oracle counterpart of DbSQLServer. Admin and model data share one schema, so each upgrade
	/// step has a single script, run through sqlplus.
	/// </summary>
	public class DbOracle : Db
	{
		protected DbOracleSettings m_oDbSettings;

		public DbOracle(ref DbSettings settings)
		{
			m_oDbSettings = (DbOracleSettings)settings;
			Init();
		}

		public override void Init()
		{
			// Up to 1000 model ids; an unused slot stays 0 and ends the list.
			m_colModelIds = new int[1000];
			SetDbScriptsPath(GetCurrentPath() + DbLocals.DB_PATH_ORACLE_SCRIPTS);
		}

		/// <summary>
		/// Runs the upgrade script of each step after the installed version up to the version this
		/// setup ships, then records that version. A step without a script is skipped.
		/// </summary>
		public override void Upgrade()
		{
			DbVersion verNew = DbLocals.GetNewSchemaVersion(DbLocals.DB_ORACLE);
			DbVersion verInstalled = GetSchemaVersion(DbLocals.EDbCategory.eDbAdmin);
			if (verNew.IsOlderThan(verInstalled))
				throw (new DbSetupException(DbLocals.ERR_DATABASE_HAS_LATER_VERSION));
			if (!verInstalled.IsOlderThan(verNew))
				return;

			// From 1.47 to 1.50 the steps are 1.48, 1.49 and 1.50.
			for (int nMinor = verInstalled.GetMinor() + 1; nMinor <= verNew.GetMinor(); nMinor++)
			{
				string strScript = DbLocals.ADMIN_UPGRADE_SQL_NAME.Replace("#Major", verNew.GetMajor().ToString())
					.Replace("#Minor", nMinor.ToString());
				if (File.Exists(GetFullScriptPath(strScript)))
					RunStepScript(strScript);
			}
			LogSchemaVersion(m_oDbSettings.GetConnectionString(DbLocals.EDbCategory.eDbAdmin), verNew);
		}

		/// <summary>
		/// sqlplus starts with /nolog, so a wrapper script connects to the schema first, runs the
		/// step's script and exits. The wrapper holds the password and is deleted afterwards.
		/// </summary>
		private void RunStepScript(string strScript)
		{
			string strLogin = m_oDbSettings.UseCurrentWinLogin ? "/"
				: m_oDbSettings.GetABMSchema() + "/" + m_oDbSettings.GetABMSchemaPwd();
			string strWrapper = "OEUpgradeStep.sql";
			using (StreamWriter oWriter = new StreamWriter(GetFullScriptPath(strWrapper), false, Encoding.Default))
			{
				oWriter.WriteLine("CONNECT " + strLogin + DbLocals.DB_AT_SYMBOL + m_oDbSettings.GetAlias());
				oWriter.WriteLine(DbLocals.DB_AT_SYMBOL + strScript);
				oWriter.WriteLine("EXIT");
			}
			try
			{
				RunSQL(strWrapper);
			}
			finally
			{
				File.Delete(GetFullScriptPath(strWrapper));
			}
		}

		/// <summary>
		/// The newest SCHEMAVERSION row. Oracle returns NUMBER columns as decimal.
		/// </summary>
		public override DbVersion GetSchemaVersion(DbLocals.EDbCategory eType)
		{
			DbVersion oSchemaVersion = new DbVersion();
			using (OleDbConnection oConn = new OleDbConnection(m_oDbSettings.GetConnectionString(eType)))
			{
				oConn.Open();
				using (OleDbCommand oCmd = new OleDbCommand("SELECT MajorVersion, MinorVersion FROM SCHEMAVERSION ORDER BY ID DESC", oConn))
				{
					using (OleDbDataReader oRdr = oCmd.ExecuteReader())
					{
						if (oRdr.Read())
							oSchemaVersion.SetVersion(Decimal.ToInt32(oRdr.GetDecimal(0)), Decimal.ToInt32(oRdr.GetDecimal(1)));
					}
				}
			}
			return oSchemaVersion;
		}

		/// <summary>
		/// Writes the configuration file that cDbHelpers reads: the admin connection string with
		/// the settings and versions of this schema.
		/// </summary>
		protected override void SaveConnectionString()
		{
			SaveConnectionString(m_oDbSettings.GetConnectionString(DbLocals.EDbCategory.eDbAdmin));
		}

		protected override void SaveConnectionString(string strConn)
		{
			m_oDbSettings.WriteDbSetupConfigToFile(new cDbHelpers().BuildConfiguration(m_oDbSettings, strConn,
				DbLocals.GetNewSchemaVersion(DbLocals.DB_ORACLE).String(), GetSchemaVersion(DbLocals.EDbCategory.eDbAdmin).String()));
		}

		protected override void InstallColumnLayouts()
		{
			string strLayoutPath = DbLocals.GetCurrentPath() + "..\\SystemColumnLayouts";
			InstallSystemLayouts installer = new InstallSystemLayouts(
				m_oDbSettings.GetConnectionString(DbLocals.EDbCategory.eDbModel),
				strLayoutPath);
			// A layout install failure is only shown to the user; it does not stop the operation.
			if (installer.Start() == false)
				System.Windows.Forms.MessageBox.Show(installer.Error);
		}
	}
}
