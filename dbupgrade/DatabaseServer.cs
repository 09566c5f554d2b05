/*
 * Wizard page that collects connection details for an existing database and, optionally, for a
 * metadata server, then either upgrades that database or migrates its users. On load the page
 * fills the database-type list. Each type selection runs Init, which builds a fresh DbSettings for
 * that type, and then runs the type's handler, which loads saved configuration into the fields.
 * OnNext and OkToFinish call ValidateData, which copies the fields into the settings and validates
 * both logins. OkToFinish then creates m_oDb, checks the database, and marks it for upgrade.
 * OnFinish relies on that m_oDb to run RunDbSetup or MigrateUsers, whichever radio button is
 * chosen.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;

using System.Windows.Forms;
using System.Xml;
using System.Threading;

namespace dbupgrade
{
	/// <summary>
	/// Summary description for DatabaseServer.
	/// </summary>
    public class DatabaseServer : UserControl, IWizardPage
	{
		private System.ComponentModel.Container components;
		/// <summary>
		/// Page title shown by the wizard; the second constructor or the PageName setter replaces
		/// this default.
		/// </summary>
		private string csPageName = Global.DB_UPGRADE_TITLE;
		/// <summary>
		/// Schema name and password for the DB_ORACLE branch. The login-field Leave handlers, the
		/// configuration load and ValidateData keep them equal to the server login, and
		/// ValidateData passes them to SetABMSchema and SetABMSchemaPwd.
		/// </summary>
		private string strABMSchema = "";
		private string strABMSchemaPwd = "";
		/// <summary>
		/// Owning wizard, used here for ShowError, AppendStatus and Activate, and handed on to
		/// MigrateUsers and SasMetadataManager.
		/// </summary>
		private ServerWizard parentWindow;
		private System.Windows.Forms.GroupBox OracleGroup;
		internal System.Windows.Forms.GroupBox GroupBox1;
		internal System.Windows.Forms.CheckBox chkWindowsLogin;
		internal System.Windows.Forms.TextBox txtDbLoginPwd;
		internal System.Windows.Forms.Label lblDbLoginPwd;
		internal System.Windows.Forms.Label lblDbLoginName;
		internal System.Windows.Forms.TextBox txtDbLoginName;
		internal System.Windows.Forms.ComboBox cmbDbType;
		internal System.Windows.Forms.Label lblDbType;
		internal System.Windows.Forms.TextBox txtDbServerName;
		internal System.Windows.Forms.Label lblServerName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtAdminDbName;
		private System.Windows.Forms.TextBox txtModelDbName;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox txtABMLogin;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtABMLoginPwd;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox MetadataGroup;
		// Class specific private data members
		public static String m_strDlgResult;
		/// <summary>
		/// Built in OkToFinish from m_oDbSettings; UnInit drops it, so it is null again after every
		/// database-type change.
		/// </summary>
		private Db m_oDb = null; 
		/// <summary>
		/// Created by Init for the selected database type; GetDbSettings returns it and is null
		/// only until the first type selection.
		/// </summary>
		private DbSettings m_oDbSettings = null;
		/// <summary>
		/// Id of the chosen repository, or empty when none is chosen; ValidateData rejects empty in
		/// migrate mode, and PopulateAuthDomains also uses it to skip reloading the same
		/// repository.
		/// </summary>
		private String selectedRepository = "";
		/// <summary>
		/// Id of the chosen auth domain; empty means none and fails ValidateData in migrate mode.
		/// </summary>
		private String selectedAuthDomain = "";
		enum EInstallOption { eNone, eInstall, eReInstall, eUpgrade };
		/// <summary>
		/// Starts as eNone, for which RunDbSetup does nothing; OkToFinish sets eUpgrade once the
		/// database checks pass.
		/// </summary>
		EInstallOption m_eInstallOption = EInstallOption.eNone;
		// SAS Metadata Server Controls
		private System.Windows.Forms.Button Connect;
		private System.Windows.Forms.ComboBox AuthDomainCombo;
		private System.Windows.Forms.Label AuthDomainLbl;
		private System.Windows.Forms.Label MachineNameLbl;
		private System.Windows.Forms.ComboBox RepositoryCombo;
		private System.Windows.Forms.TextBox MachineName;
		private System.Windows.Forms.Label RepositoryLbl;
		private System.Windows.Forms.Label UserIdLbl;
		private System.Windows.Forms.TextBox UserId;
		private System.Windows.Forms.Label PasswordLbl;
		private System.Windows.Forms.TextBox Password;
		private System.Windows.Forms.TextBox Port;
		private System.Windows.Forms.Label PortLbl;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label lblTitleText;
		/// <summary>
		/// Null until Connect is pressed with valid input; each such press replaces it, even if
		/// Open then fails.
		/// </summary>
		private SasMetadataManager metaServer;

		public DatabaseServer(ServerWizard parent):base()
		{
			InitializeComponent();
			parentWindow = parent;
		}

		/// <summary>
		/// Same as the first constructor but also overrides the default page title.
		/// </summary>
		public DatabaseServer(ServerWizard parent, String pageName):base()
		{
			InitializeComponent();
			parentWindow = parent;
			csPageName = pageName;
		}

		#region IWizardPage Members

        public string PageName { get => csPageName; set => csPageName = value; }

        /// <summary>
        /// Returns -1 to keep the wizard on this page and 1 to advance. ValidateData only ever
        /// returns true or throws, so in practice the catch is the sole failure path, and it shows
        /// the exception text.
        /// </summary>
        public int OnNext()
		{
			Boolean bSucceeded = false;

			try
			{
				bSucceeded = ValidateData();
			}
			catch (Exception ex)
			{
				parentWindow.ShowError(ex.Message);
				bSucceeded = false;
			}

			if (bSucceeded == false)
			{
				return -1; // prevent moving to the next page
			}

			return 1; // move to the next page
		}

		/// <summary>
		/// Going back is always allowed; nothing on this page needs undoing.
		/// </summary>
		public int OnBack()
		{
			return 1;
		}

		/// <summary>
		/// Order matters. ValidateData first writes the fields into m_oDbSettings, so the Db built
		/// next uses them. Init must run before the existence check. Existence is tested before
		/// validity, so a missing database reports ERR_DB_NOT_EXISTS rather than ERR_INVALID_DB.
		/// Any exception keeps the wizard open and returns -1.
		/// </summary>
		public int OkToFinish()
		{
			// Validate any data on this page.		
			try
			{
				ValidateData();

				// m_oDbSettings is passed by ref, so the factory may replace it, and later
				// GetDbSettings calls return whatever object it leaves there.
				m_oDb = DbObjectFactory.CreateDb(cmbDbType.Text, ref m_oDbSettings);

				GetDb().Init();

				// Check if the ABM exist, is complete and valid for upgrade.
				GetDbSettings().CheckABMDbObjectsExistence();
				if (GetDbSettings().IsABMDbExists() != true)
				{
					throw new Exception(DbLocals.ERR_DB_NOT_EXISTS);
				}

				if (GetDbSettings().IsABMDbValid() != true)
				{
					throw new Exception(DbLocals.ERR_INVALID_DB);	
				}

				m_eInstallOption = EInstallOption.eUpgrade;
			}

			catch(Exception ex)
			{
				parentWindow.ShowError(ex.Message);
				return -1; // prevent finishing the wizard
			}

			return 1; // finish
		}



		public int OnCancel()
		{
			return 1; // finish
		}

		/// <summary>
		/// With upgradeDB checked, this runs the full setup. Otherwise it migrates users, but only
		/// if the admin schema is at major version 1 and at least minor DB_USER_MIGRATE_VERSION. A
		/// major-2 version or a lower minor version is refused with a message and -1. m_oDb is the
		/// object OkToFinish created.
		/// </summary>
		public int OnFinish()
		{
            try
            {
                if(upgradeDB.Checked == true)
                {
                    RunDbSetup();
                }
                else
                {
                    DbVersion databaseVersion = m_oDb.GetSchemaVersion(DbLocals.EDbCategory.eDbAdmin);

                    if (databaseVersion.GetMajor() == 1 &&
                        databaseVersion.GetMinor() >= DbLocals.DB_USER_MIGRATE_VERSION)
                    {
                        parentWindow.AppendStatus(DbLocals.MSG_MIGRATING_USERS);
                        MigrateUsers migration = new MigrateUsers(parentWindow, GetDbSettings());
                        // metaServer already holds the repository and auth domain that
                        // ValidateData passed to SetUserSelection.
                        migration.Start(metaServer);
                    }
                    else
                    {
                        parentWindow.ShowError("You must upgrade the database before migrating users.");
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // RunDbSetup shows its own errors; a failed migration is shown here.
                if (upgradeDB.Checked == false)
                    parentWindow.ShowError(ex.Message);
                return -1;
            }

            return 1; // finish
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Besides the designer container, UnInit drops the Db and settings references when
			// disposing.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

				UnInit();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.OracleGroup = new System.Windows.Forms.GroupBox();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkWindowsLogin = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDbLoginPwd = new System.Windows.Forms.TextBox();
            this.txtAdminDbName = new System.Windows.Forms.TextBox();
            this.lblDbLoginPwd = new System.Windows.Forms.Label();
            this.txtModelDbName = new System.Windows.Forms.TextBox();
            this.lblDbLoginName = new System.Windows.Forms.Label();
            this.txtDbLoginName = new System.Windows.Forms.TextBox();
            this.cmbDbType = new System.Windows.Forms.ComboBox();
            this.lblDbType = new System.Windows.Forms.Label();
            this.txtDbServerName = new System.Windows.Forms.TextBox();
            this.lblServerName = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtABMLogin = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtABMLoginPwd = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.MetadataGroup = new System.Windows.Forms.GroupBox();
            this.Connect = new System.Windows.Forms.Button();
            this.AuthDomainCombo = new System.Windows.Forms.ComboBox();
            this.lblTitleText = new System.Windows.Forms.Label();
            this.AuthDomainLbl = new System.Windows.Forms.Label();
            this.MachineNameLbl = new System.Windows.Forms.Label();
            this.RepositoryCombo = new System.Windows.Forms.ComboBox();
            this.MachineName = new System.Windows.Forms.TextBox();
            this.RepositoryLbl = new System.Windows.Forms.Label();
            this.UserIdLbl = new System.Windows.Forms.Label();
            this.UserId = new System.Windows.Forms.TextBox();
            this.PasswordLbl = new System.Windows.Forms.Label();
            this.Password = new System.Windows.Forms.TextBox();
            this.Port = new System.Windows.Forms.TextBox();
            this.PortLbl = new System.Windows.Forms.Label();
            this.grpUpgradeChoice = new System.Windows.Forms.GroupBox();
            this.migrateUsers = new System.Windows.Forms.RadioButton();
            this.upgradeDB = new System.Windows.Forms.RadioButton();
            this.GroupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.MetadataGroup.SuspendLayout();
            this.grpUpgradeChoice.SuspendLayout();
            this.SuspendLayout();
            // 
            // OracleGroup
            // 
            this.OracleGroup.Location = new System.Drawing.Point(8, 8);
            this.OracleGroup.Name = "OracleGroup";
            this.OracleGroup.Size = new System.Drawing.Size(312, 216);
            this.OracleGroup.TabIndex = 4;
            this.OracleGroup.TabStop = false;
            this.OracleGroup.Text = "Options for Oracle";
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.label2);
            this.GroupBox1.Controls.Add(this.chkWindowsLogin);
            this.GroupBox1.Controls.Add(this.label5);
            this.GroupBox1.Controls.Add(this.label1);
            this.GroupBox1.Controls.Add(this.txtDbLoginPwd);
            this.GroupBox1.Controls.Add(this.txtAdminDbName);
            this.GroupBox1.Controls.Add(this.lblDbLoginPwd);
            this.GroupBox1.Controls.Add(this.txtModelDbName);
            this.GroupBox1.Controls.Add(this.lblDbLoginName);
            this.GroupBox1.Controls.Add(this.txtDbLoginName);
            this.GroupBox1.Controls.Add(this.cmbDbType);
            this.GroupBox1.Controls.Add(this.lblDbType);
            this.GroupBox1.Controls.Add(this.txtDbServerName);
            this.GroupBox1.Controls.Add(this.lblServerName);
            this.GroupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.GroupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.GroupBox1.Location = new System.Drawing.Point(7, 95);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new System.Drawing.Size(324, 257);
            this.GroupBox1.TabIndex = 4;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Text = "Database Server";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label2.Location = new System.Drawing.Point(16, 224);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 16);
            this.label2.TabIndex = 17;
            this.label2.Text = "Mode&l Database:";
            // 
            // chkWindowsLogin
            // 
            this.chkWindowsLogin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkWindowsLogin.Location = new System.Drawing.Point(19, 163);
            this.chkWindowsLogin.Name = "chkWindowsLogin";
            this.chkWindowsLogin.Size = new System.Drawing.Size(208, 18);
            this.chkWindowsLogin.TabIndex = 14;
            this.chkWindowsLogin.Text = "Lo&g in using my current credentials";
            this.chkWindowsLogin.CheckedChanged += new System.EventHandler(this.chkWindowsLogin_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(297, 41);
            this.label5.TabIndex = 5;
            this.label5.Text = "Please specify the old database and connection information.";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label1.Location = new System.Drawing.Point(16, 199);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 16);
            this.label1.TabIndex = 15;
            this.label1.Text = "Admin &Database:";
            // 
            // txtDbLoginPwd
            // 
            this.txtDbLoginPwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtDbLoginPwd.Location = new System.Drawing.Point(111, 133);
            this.txtDbLoginPwd.MaxLength = 64;
            this.txtDbLoginPwd.Name = "txtDbLoginPwd";
            this.txtDbLoginPwd.PasswordChar = '*';
            this.txtDbLoginPwd.Size = new System.Drawing.Size(197, 20);
            this.txtDbLoginPwd.TabIndex = 13;
            this.txtDbLoginPwd.Leave += new System.EventHandler(this.txtDbLoginPwd_Leave);
            // 
            // txtAdminDbName
            // 
            this.txtAdminDbName.Location = new System.Drawing.Point(111, 197);
            this.txtAdminDbName.Name = "txtAdminDbName";
            this.txtAdminDbName.Size = new System.Drawing.Size(197, 20);
            this.txtAdminDbName.TabIndex = 16;
            // 
            // lblDbLoginPwd
            // 
            this.lblDbLoginPwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblDbLoginPwd.Location = new System.Drawing.Point(16, 137);
            this.lblDbLoginPwd.Name = "lblDbLoginPwd";
            this.lblDbLoginPwd.Size = new System.Drawing.Size(56, 16);
            this.lblDbLoginPwd.TabIndex = 12;
            this.lblDbLoginPwd.Text = "&Password:";
            // 
            // txtModelDbName
            // 
            this.txtModelDbName.Location = new System.Drawing.Point(111, 222);
            this.txtModelDbName.Name = "txtModelDbName";
            this.txtModelDbName.Size = new System.Drawing.Size(197, 20);
            this.txtModelDbName.TabIndex = 18;
            // 
            // lblDbLoginName
            // 
            this.lblDbLoginName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblDbLoginName.Location = new System.Drawing.Point(16, 112);
            this.lblDbLoginName.Name = "lblDbLoginName";
            this.lblDbLoginName.Size = new System.Drawing.Size(40, 16);
            this.lblDbLoginName.TabIndex = 10;
            this.lblDbLoginName.Text = "Us&er:";
            // 
            // txtDbLoginName
            // 
            this.txtDbLoginName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtDbLoginName.Location = new System.Drawing.Point(111, 108);
            this.txtDbLoginName.MaxLength = 64;
            this.txtDbLoginName.Name = "txtDbLoginName";
            this.txtDbLoginName.Size = new System.Drawing.Size(197, 20);
            this.txtDbLoginName.TabIndex = 11;
            this.txtDbLoginName.Leave += new System.EventHandler(this.txtDbLoginName_Leave);
            // 
            // cmbDbType
            // 
            this.cmbDbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDbType.Location = new System.Drawing.Point(111, 57);
            this.cmbDbType.Name = "cmbDbType";
            this.cmbDbType.Size = new System.Drawing.Size(197, 21);
            this.cmbDbType.TabIndex = 7;
            this.cmbDbType.SelectedIndexChanged += new System.EventHandler(this.cmbDbType_SelectedIndexChanged);
            // 
            // lblDbType
            // 
            this.lblDbType.Location = new System.Drawing.Point(16, 62);
            this.lblDbType.Name = "lblDbType";
            this.lblDbType.Size = new System.Drawing.Size(40, 16);
            this.lblDbType.TabIndex = 6;
            this.lblDbType.Text = "&Type:";
            // 
            // txtDbServerName
            // 
            this.txtDbServerName.Location = new System.Drawing.Point(111, 83);
            this.txtDbServerName.MaxLength = 64;
            this.txtDbServerName.Name = "txtDbServerName";
            this.txtDbServerName.Size = new System.Drawing.Size(197, 20);
            this.txtDbServerName.TabIndex = 9;
            // 
            // lblServerName
            // 
            this.lblServerName.Location = new System.Drawing.Point(16, 87);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new System.Drawing.Size(66, 15);
            this.lblServerName.TabIndex = 8;
            this.lblServerName.Text = "Machi&ne:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtABMLogin);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.txtABMLoginPwd);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBox4.Location = new System.Drawing.Point(16, 84);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(383, 75);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "ABM User";
            // 
            // txtABMLogin
            // 
            this.txtABMLogin.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtABMLogin.Location = new System.Drawing.Point(88, 18);
            this.txtABMLogin.Name = "txtABMLogin";
            this.txtABMLogin.Size = new System.Drawing.Size(280, 22);
            this.txtABMLogin.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label4.Location = new System.Drawing.Point(16, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 16);
            this.label4.TabIndex = 3;
            this.label4.Text = "Pass&word:";
            // 
            // txtABMLoginPwd
            // 
            this.txtABMLoginPwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtABMLoginPwd.Location = new System.Drawing.Point(88, 45);
            this.txtABMLoginPwd.Name = "txtABMLoginPwd";
            this.txtABMLoginPwd.PasswordChar = '*';
            this.txtABMLoginPwd.Size = new System.Drawing.Size(280, 22);
            this.txtABMLoginPwd.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label3.Location = new System.Drawing.Point(16, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 16);
            this.label3.TabIndex = 1;
            this.label3.Text = "Nam&e:";
            // 
            // MetadataGroup
            // 
            this.MetadataGroup.Controls.Add(this.Connect);
            this.MetadataGroup.Controls.Add(this.AuthDomainCombo);
            this.MetadataGroup.Controls.Add(this.lblTitleText);
            this.MetadataGroup.Controls.Add(this.AuthDomainLbl);
            this.MetadataGroup.Controls.Add(this.MachineNameLbl);
            this.MetadataGroup.Controls.Add(this.RepositoryCombo);
            this.MetadataGroup.Controls.Add(this.MachineName);
            this.MetadataGroup.Controls.Add(this.RepositoryLbl);
            this.MetadataGroup.Controls.Add(this.UserIdLbl);
            this.MetadataGroup.Controls.Add(this.UserId);
            this.MetadataGroup.Controls.Add(this.PasswordLbl);
            this.MetadataGroup.Controls.Add(this.Password);
            this.MetadataGroup.Controls.Add(this.Port);
            this.MetadataGroup.Controls.Add(this.PortLbl);
            this.MetadataGroup.Location = new System.Drawing.Point(347, 96);
            this.MetadataGroup.Name = "MetadataGroup";
            this.MetadataGroup.Size = new System.Drawing.Size(324, 257);
            this.MetadataGroup.TabIndex = 19;
            this.MetadataGroup.TabStop = false;
            this.MetadataGroup.Text = "Metadata Server";
            // 
            // Connect
            // 
            this.Connect.Location = new System.Drawing.Point(233, 159);
            this.Connect.Name = "Connect";
            this.Connect.Size = new System.Drawing.Size(75, 23);
            this.Connect.TabIndex = 29;
            this.Connect.Text = "&Connect";
            this.Connect.UseVisualStyleBackColor = true;
            this.Connect.Click += new System.EventHandler(this.Connect_Click);
            // 
            // AuthDomainCombo
            // 
            this.AuthDomainCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AuthDomainCombo.FormattingEnabled = true;
            this.AuthDomainCombo.Location = new System.Drawing.Point(88, 223);
            this.AuthDomainCombo.Name = "AuthDomainCombo";
            this.AuthDomainCombo.Size = new System.Drawing.Size(220, 21);
            this.AuthDomainCombo.TabIndex = 33;
            this.AuthDomainCombo.SelectedIndexChanged += new System.EventHandler(this.AuthDomainCombo_SelectedIndexChanged);
            // 
            // lblTitleText
            // 
            this.lblTitleText.Location = new System.Drawing.Point(11, 16);
            this.lblTitleText.Name = "lblTitleText";
            this.lblTitleText.Size = new System.Drawing.Size(297, 41);
            this.lblTitleText.TabIndex = 20;
            this.lblTitleText.Text = "Please make sure that the user specified to connect to Metadata server has admin " +
    "privileges.";
            // 
            // AuthDomainLbl
            // 
            this.AuthDomainLbl.AutoSize = true;
            this.AuthDomainLbl.Location = new System.Drawing.Point(14, 226);
            this.AuthDomainLbl.Name = "AuthDomainLbl";
            this.AuthDomainLbl.Size = new System.Drawing.Size(68, 13);
            this.AuthDomainLbl.TabIndex = 32;
            this.AuthDomainLbl.Text = "&AuthDomain:";
            // 
            // MachineNameLbl
            // 
            this.MachineNameLbl.Location = new System.Drawing.Point(11, 62);
            this.MachineNameLbl.Name = "MachineNameLbl";
            this.MachineNameLbl.Size = new System.Drawing.Size(63, 16);
            this.MachineNameLbl.TabIndex = 21;
            this.MachineNameLbl.Text = "&Machine:";
            // 
            // RepositoryCombo
            // 
            this.RepositoryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RepositoryCombo.FormattingEnabled = true;
            this.RepositoryCombo.ItemHeight = 13;
            this.RepositoryCombo.Location = new System.Drawing.Point(88, 195);
            this.RepositoryCombo.Name = "RepositoryCombo";
            this.RepositoryCombo.Size = new System.Drawing.Size(220, 21);
            this.RepositoryCombo.TabIndex = 13;
            this.RepositoryCombo.SelectedIndexChanged += new System.EventHandler(this.RepositoryCombo_SelectedIndexChanged);
            // 
            // MachineName
            // 
            this.MachineName.Location = new System.Drawing.Point(88, 58);
            this.MachineName.Name = "MachineName";
            this.MachineName.Size = new System.Drawing.Size(220, 20);
            this.MachineName.TabIndex = 22;
            // 
            // RepositoryLbl
            // 
            this.RepositoryLbl.AutoSize = true;
            this.RepositoryLbl.Location = new System.Drawing.Point(14, 198);
            this.RepositoryLbl.Name = "RepositoryLbl";
            this.RepositoryLbl.Size = new System.Drawing.Size(60, 13);
            this.RepositoryLbl.TabIndex = 30;
            this.RepositoryLbl.Text = "&Repository:";
            // 
            // UserIdLbl
            // 
            this.UserIdLbl.Location = new System.Drawing.Point(11, 111);
            this.UserIdLbl.Name = "UserIdLbl";
            this.UserIdLbl.Size = new System.Drawing.Size(48, 16);
            this.UserIdLbl.TabIndex = 25;
            this.UserIdLbl.Text = "&User:";
            // 
            // UserId
            // 
            this.UserId.Location = new System.Drawing.Point(88, 108);
            this.UserId.Name = "UserId";
            this.UserId.Size = new System.Drawing.Size(220, 20);
            this.UserId.TabIndex = 26;
            // 
            // PasswordLbl
            // 
            this.PasswordLbl.Location = new System.Drawing.Point(11, 135);
            this.PasswordLbl.Name = "PasswordLbl";
            this.PasswordLbl.Size = new System.Drawing.Size(64, 16);
            this.PasswordLbl.TabIndex = 27;
            this.PasswordLbl.Text = "Pass&word:";
            // 
            // Password
            // 
            this.Password.Location = new System.Drawing.Point(88, 133);
            this.Password.Name = "Password";
            this.Password.PasswordChar = '*';
            this.Password.Size = new System.Drawing.Size(220, 20);
            this.Password.TabIndex = 28;
            // 
            // Port
            // 
            this.Port.Location = new System.Drawing.Point(88, 83);
            this.Port.Name = "Port";
            this.Port.Size = new System.Drawing.Size(220, 20);
            this.Port.TabIndex = 24;
            this.Port.Text = "8561";
            // 
            // PortLbl
            // 
            this.PortLbl.Location = new System.Drawing.Point(11, 86);
            this.PortLbl.Name = "PortLbl";
            this.PortLbl.Size = new System.Drawing.Size(40, 16);
            this.PortLbl.TabIndex = 23;
            this.PortLbl.Text = "P&ort:";
            // 
            // grpUpgradeChoice
            // 
            this.grpUpgradeChoice.Controls.Add(this.migrateUsers);
            this.grpUpgradeChoice.Controls.Add(this.upgradeDB);
            this.grpUpgradeChoice.Location = new System.Drawing.Point(7, 14);
            this.grpUpgradeChoice.Name = "grpUpgradeChoice";
            this.grpUpgradeChoice.Size = new System.Drawing.Size(664, 73);
            this.grpUpgradeChoice.TabIndex = 1;
            this.grpUpgradeChoice.TabStop = false;
            this.grpUpgradeChoice.Text = "Upgrade Type";
            // 
            // migrateUsers
            // 
            this.migrateUsers.AutoSize = true;
            this.migrateUsers.Location = new System.Drawing.Point(19, 40);
            this.migrateUsers.Name = "migrateUsers";
            this.migrateUsers.Size = new System.Drawing.Size(463, 17);
            this.migrateUsers.TabIndex = 3;
            this.migrateUsers.TabStop = true;
            this.migrateUsers.Text = "Migrate existing SAS Activity-Based Management users to Metadata Server (post-inst" +
    "all step) ";
            this.migrateUsers.UseVisualStyleBackColor = true;
            this.migrateUsers.CheckedChanged += new System.EventHandler(this.userSelectionChanged);
            // 
            // upgradeDB
            // 
            this.upgradeDB.AutoSize = true;
            this.upgradeDB.Location = new System.Drawing.Point(19, 19);
            this.upgradeDB.Name = "upgradeDB";
            this.upgradeDB.Size = new System.Drawing.Size(379, 17);
            this.upgradeDB.TabIndex = 2;
            this.upgradeDB.TabStop = true;
            this.upgradeDB.Text = "Upgrade database to SAS Activity-Based Management 8.4 (Pre-install step)";
            this.upgradeDB.UseVisualStyleBackColor = true;
            this.upgradeDB.CheckedChanged += new System.EventHandler(this.userSelectionChanged);
            // 
            // DatabaseServer
            // 
            this.Controls.Add(this.grpUpgradeChoice);
            this.Controls.Add(this.GroupBox1);
            this.Controls.Add(this.MetadataGroup);
            this.Name = "DatabaseServer";
            this.Size = new System.Drawing.Size(686, 370);
            this.Load += new System.EventHandler(this.DatabaseServer_Load);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.MetadataGroup.ResumeLayout(false);
            this.MetadataGroup.PerformLayout();
            this.grpUpgradeChoice.ResumeLayout(false);
            this.grpUpgradeChoice.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Metadata combos stay disabled until a successful Connect fills them. The ABM User group
		/// is hidden, but ValidateData still reads its fields; the Leave handlers and the
		/// configuration load keep them filled. FillDbTypes runs last because setting SelectedIndex
		/// raises cmbDbType_SelectedIndexChanged, which creates the settings and loads the saved
		/// configuration.
		/// </summary>
		private void DatabaseServer_Load(object sender, System.EventArgs e)
		{
			// Adjust for the banner displayed on the parent window.
			Height = Height + 5;
			EnableMetadataControls(false);

            groupBox4.Enabled = false;
            groupBox4.Visible = false;

            FillDbTypes();
        }

		/// <summary>
		/// Discards the previous Db and settings so that switching database type never reuses the
		/// other type's settings or its loaded-configuration state.
		/// </summary>
		private void Init()
		{
			UnInit();
			m_oDbSettings = DbObjectFactory.CreateDbSettings(cmbDbType.Text);
		}
		private void UnInit()
		{

			if (m_oDb != null)
			{
				m_oDb = null;
			}

			if (m_oDbSettings != null)
			{			
				m_oDbSettings = null;
			}
		}
		private DbSettings GetDbSettings()
		{
			return m_oDbSettings;
		}
		private Db GetDb()
		{
			return m_oDb;
		}

		/// <summary>
		/// Prefers the SQL Server entry. FindString returns -1 when no item starts with that text,
		/// and index 0 is used in that case.
		/// </summary>
		private void FillDbTypes()
		{
			cmbDbType.Items.Add(DbLocals.DB_ORACLE);
			cmbDbType.Items.Add(DbLocals.DB_NAME_SQLSERVER);

			int nIndex = cmbDbType.FindString(DbLocals.DB_NAME_SQLSERVER);

			if (nIndex < 0)
			{
				nIndex = 0;
			}

			cmbDbType.SelectedIndex = nIndex;
		}

		/// <summary>
		/// Any other text leaves the fields as they are.
		/// </summary>
		private void OnDbSelectionChange()
		{
			if (cmbDbType.Text == DbLocals.DB_ORACLE)
			{
				OnDbOracleSelection();
				return;
			}

			if (cmbDbType.Text == DbLocals.DB_NAME_SQLSERVER)
			{
				OnDbSQLServerSelection();
			}
		}

		/// <summary>
		/// The admin and model database fields apply only to the SQL Server branch, so they are
		/// shown and enabled together.
		/// </summary>
		private void ShowSqlServerOptions(Boolean bShow)
		{	
			label1.Enabled = bShow;
			label1.Visible = bShow;
			txtAdminDbName.Enabled = bShow;
			txtAdminDbName.Visible = bShow;
			label2.Enabled = bShow;
			label2.Visible = bShow;
			txtModelDbName.Enabled = bShow;
			txtModelDbName.Visible = bShow;
		} 

		/// <summary>
		/// Windows login is unchecked and hidden here, so the four login controls below always end
		/// up enabled. The server name is cleared when it equals the uppercased host name, which
		/// the SQL Server branch fills in by default. Saved configuration is loaded only when the
		/// settings report none loaded. Schema and password are then set from the login fields, not
		/// from GetABMSchema.
		/// </summary>
		private void OnDbOracleSelection()
		{
			ShowSqlServerOptions(false);

			// Force authentication to use a password.
			chkWindowsLogin.Checked = false;
			chkWindowsLogin.Enabled = false;
			chkWindowsLogin.Visible = false;

			lblDbLoginName.Enabled = chkWindowsLogin.CheckState != CheckState.Checked;
			txtDbLoginName.Enabled = chkWindowsLogin.CheckState != CheckState.Checked;
			lblDbLoginPwd.Enabled = chkWindowsLogin.CheckState != CheckState.Checked;
			txtDbLoginPwd.Enabled = chkWindowsLogin.CheckState != CheckState.Checked;

			// Clear the server name if equal to the local host name.
			if (txtDbServerName.Text == System.Net.Dns.GetHostName().ToUpper())
			{
				txtDbServerName.Text = "";
			}

			lblServerName.Text = DbLocals.TEXT_ALIAS;
			Text = DbLocals.DB_ORA_DBSETUP_STEP_1;

			// Load Oracle specific information.
			if(GetDbSettings().IsConfigurationLoaded() == false)
			{
				chkWindowsLogin.CheckState = CheckState.Unchecked;
				GetDbSettings().LoadConfiguration();

				txtDbServerName.Text = GetDbSettings().GetAlias().ToUpper();

                txtDbLoginName.Text = GetDbSettings().ServerLogin.ToUpper();
				txtDbLoginPwd.Text = GetDbSettings().ServerLoginPwd;
				strABMSchema = GetDbSettings().GetABMSchema().ToUpper();

				if (GetDbSettings().UseCurrentWinLogin == true)
				{
					chkWindowsLogin.CheckState = CheckState.Checked;
				}

				// Load the ABM specific settings.
				strABMSchema = txtDbLoginName.Text;
				strABMSchemaPwd = txtDbLoginPwd.Text;
			}
		}

		/// <summary>
		/// The login fields are cleared first, so the check at 821 always finds both empty and
		/// checks Windows login by default. The configuration load then unchecks it and re-checks
		/// it only if UseCurrentWinLogin is set. Each change raises CheckedChanged, which keeps the
		/// login controls' enabled state in step.
		/// </summary>
		private void OnDbSQLServerSelection()
		{
			ShowSqlServerOptions(true);

			// initialize the login credentials initially before loading existing configs
			txtDbLoginName.Text = "";
			txtDbLoginPwd.Text = "";
			if (txtDbServerName.Text.Length <= 0)
			{
				txtDbServerName.Text = System.Net.Dns.GetHostName().ToUpper();
			}

			// Allow authentication using Windows or a login name & password.
			chkWindowsLogin.Enabled = true;
			chkWindowsLogin.Enabled = true;
			chkWindowsLogin.Visible = true;

			Text = DbLocals.DB_SQLSERVER_DBSETUP_STEP;
			lblServerName.Text = DbLocals.TEXT_NAME_TAG;
			if (txtDbLoginName.Text.Length <= 0 &&
				txtDbLoginPwd.Text.Length <= 0)
			{
				chkWindowsLogin.CheckState = CheckState.Checked;
			}

			lblDbLoginName.Enabled = chkWindowsLogin.CheckState != CheckState.Checked;
			txtDbLoginName.Enabled = chkWindowsLogin.CheckState != CheckState.Checked;
			lblDbLoginPwd.Enabled = chkWindowsLogin.CheckState != CheckState.Checked;
			txtDbLoginPwd.Enabled = chkWindowsLogin.CheckState != CheckState.Checked;
			Text = DbLocals.DB_SQLSERVER_DBSETUP_STEP;

			// Load SQL Server specific information.
			if (GetDbSettings().IsConfigurationLoaded() == false)
			{
				chkWindowsLogin.CheckState = CheckState.Unchecked;

				GetDbSettings().LoadConfiguration();

				txtDbServerName.Text = GetDbSettings().ServerName;
				txtDbLoginName.Text = GetDbSettings().ServerLogin;
				txtDbLoginPwd.Text = GetDbSettings().ServerLoginPwd;

				if (GetDbSettings().UseCurrentWinLogin == true)
				{
					chkWindowsLogin.CheckState = CheckState.Checked;
				}

				// If using the server login displayes the server login
				// otherwise display the abm login.
				if (GetDbSettings().UseServerLogin)
				{
					txtABMLogin.Text = txtDbLoginName.Text;
					txtABMLoginPwd.Text = txtDbLoginPwd.Text;
				}
				else
				{
					txtABMLogin.Text = GetDbSettings().ABMLogin;
					txtABMLoginPwd.Text = GetDbSettings().ABMLoginPwd;
				}

				txtAdminDbName.Text = GetDbSettings().AdminDbName;
				txtModelDbName.Text = GetDbSettings().ModelDbName;
			}
		}

		private void UpdateServerLoginInfo()
		{
			Boolean bCheck = chkWindowsLogin.CheckState == CheckState.Checked;
			lblDbLoginName.Enabled = !bCheck;
			txtDbLoginName.Enabled = !bCheck;
			lblDbLoginPwd.Enabled = !bCheck;
			txtDbLoginPwd.Enabled = !bCheck;
		}

		/// <summary>
		/// Returns true or throws; nothing returns false. In migrate mode the repository is checked
		/// before the auth domain, so only the first missing one is reported. The DB_ORACLE branch
		/// uppercases the server name, the alias and the login, and sets server name and alias to
		/// the same text. The other branch trims the admin and model names and the ABM login, but
		/// not the server login.
		/// </summary>
		private Boolean ValidateData()
		{
			Boolean bSucceeded = true;

			try
			{
                if (migrateUsers.Checked)
                {
                    string errorMessage = "";
                    if(selectedRepository == "")
                    {
                        errorMessage = "Invalid repository.";
                    }
                    else if(selectedAuthDomain == "")
                    {
                        errorMessage = "Invalid autherization domain.";
                    }

                    if(errorMessage != "")
                    {
                        throw new Exception(errorMessage);
                    }

                    // metaServer is non-null here: selectedRepository becomes non-empty only in
                    // PopulateAuthDomains, which runs only after MetaConnect assigns metaServer.
                    metaServer.SetUserSelection(selectedRepository, selectedAuthDomain);
                }

				if (cmbDbType.Text == DbLocals.DB_ORACLE)
				{
					strABMSchema = txtDbLoginName.Text;
					strABMSchemaPwd = txtDbLoginPwd.Text;
					GetDbSettings().SetServerName(txtDbServerName.Text.ToUpper());
					GetDbSettings().SetAlias(txtDbServerName.Text.ToUpper());

					GetDbSettings().UseCurrentWinLogin = chkWindowsLogin.CheckState == CheckState.Checked;
					GetDbSettings().UseServerLogin = true;
					GetDbSettings().ServerLogin = txtDbLoginName.Text.ToUpper();
					GetDbSettings().ServerLoginPwd = txtDbLoginPwd.Text;
					GetDbSettings().SetABMSchema(strABMSchema.ToUpper());
					GetDbSettings().SetABMSchemaPwd(strABMSchemaPwd);

					// The AB Core Account must be able to login to the database and
					// be dba for the database so that we can check for the database existence.
					GetDbSettings().ValidateABMLogin();
					GetDbSettings().ValidateServerLogin();
				}
				else
				{
					GetDbSettings().SetServerName(txtDbServerName.Text);
					GetDbSettings().UseCurrentWinLogin = chkWindowsLogin.CheckState == CheckState.Checked;
					GetDbSettings().ServerLogin = txtDbLoginName.Text;
					GetDbSettings().ServerLoginPwd = txtDbLoginPwd.Text;
					GetDbSettings().AdminDbName = txtAdminDbName.Text.Trim();
					GetDbSettings().ModelDbName = txtModelDbName.Text.Trim();
					GetDbSettings().SetABMLogin(txtABMLogin.Text.Trim());
					GetDbSettings().ABMLoginPwd = txtABMLoginPwd.Text.Trim();
					GetDbSettings().UseServerLogin = true;
					GetDbSettings().UseExistingObjects = true;

					// The Windows User must be able to login to the database server and
					// have permission to query for the existance of ABM databases.
					GetDbSettings().ValidateServerLogin();

					// The AB Core Account must be able to login to the database and
					// have data reader access to the database. 
					GetDbSettings().ValidateABMLogin();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
	
			// Pass validation
			return bSucceeded;
		}

		private void chkWindowsLogin_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateServerLoginInfo();
		}

		private void cmbDbType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Init();
			OnDbSelectionChange();
		}

		/// <summary>
		/// The original cursor is restored on both paths. On failure the error is appended to the
		/// status, shown, and rethrown; OnFinish then returns -1 without showing it again. The
		/// revalidation and post-install steps run after any install, reinstall or upgrade, and
		/// eNone skips every step.
		/// </summary>
		public void RunDbSetup()
		{
			Cursor c = Cursor;

			try
			{
				Cursor = Cursors.WaitCursor;

				// Delete any existing objects if requested.
				if (m_eInstallOption == EInstallOption.eReInstall)
				{
					parentWindow.AppendStatus(DbLocals.MSG_DELETING);
					m_oDb.Remove();
					//Wait for database manager thread to be stopped
					Thread.Sleep(10000);
				}

				// Create the ABM repository if request.
				if (m_eInstallOption == EInstallOption.eReInstall || m_eInstallOption == EInstallOption.eInstall)
				{
					parentWindow.AppendStatus(DbLocals.MSG_CREATING);
					Cursor = Cursors.WaitCursor;							
					m_oDb.Install();
				}
				else if (m_eInstallOption == EInstallOption.eUpgrade)
				{
					parentWindow.AppendStatus(DbLocals.MSG_UPGRADING);
					DbVersion oDatabaseVersion = m_oDb.GetSchemaVersion(DbLocals.EDbCategory.eDbAdmin);

					// The version is read before Upgrade changes it. Cube configurations are
					// rewritten only for databases that started at major 1 below
					// DB_USER_MIGRATE_VERSION.
					bool upgradeCubeConfigurations = oDatabaseVersion.GetMajor() == 1 &&
									oDatabaseVersion.GetMinor() < DbLocals.DB_USER_MIGRATE_VERSION;
					m_oDb.Upgrade();

					if (upgradeCubeConfigurations)
					{
						// Its errors are shown but not rethrown, so the steps after it still run.
						UpgradeCubeConfigurations();

                        // only drop cube entries if we are using SAS OLAP and NOT SSAS
                        if (metaServer != null && metaServer.AreWeUsingSASOLAP()) {
                            m_oDb.RemoveCubeEntries(GetDbSettings().GetModelConnectionString());
                        }
					}
				}

				// Re-validate the database. 
				if (m_eInstallOption != EInstallOption.eNone)
				{
					parentWindow.AppendStatus(DbLocals.MSG_REVALIDATING);
					m_oDb.DbRevalidate();

					parentWindow.AppendStatus(DbLocals.MSG_POST_INSTALL_STEPS);
					m_oDb.RunPostInstallTasks();
				}
			}
			catch (Exception e)
			{
				Cursor = c;
				parentWindow.AppendStatus(e.Message);
				parentWindow.ShowError(e.Message);
				throw e;
			}

			Cursor = c;
			parentWindow.Activate();
		}

		/// <summary>
		/// Copies the login as the field is left: into strABMSchema for DB_ORACLE, or into the
		/// hidden ABM login box for SQL Server, so the ABM credentials follow the server login.
		/// </summary>
		private void txtDbLoginName_Leave(object sender, System.EventArgs e)
		{
			if (cmbDbType.Text == DbLocals.DB_ORACLE)
			{
				strABMSchema = txtDbLoginName.Text;
				return;
			}

			if (cmbDbType.Text == DbLocals.DB_NAME_SQLSERVER)
			{
				txtABMLogin.Text = txtDbLoginName.Text;
				return;
			}
		}

		/// <summary>
		/// Same mirroring as the login-name handler, for the password.
		/// </summary>
		private void txtDbLoginPwd_Leave(object sender, System.EventArgs e)
		{
			if (cmbDbType.Text == DbLocals.DB_ORACLE)
			{
				strABMSchemaPwd = txtDbLoginPwd.Text;
				return;
			}

			if (cmbDbType.Text == DbLocals.DB_NAME_SQLSERVER)
			{
				txtABMLoginPwd.Text = txtDbLoginPwd.Text;
				return;
			}
		}

		private void EnableMetadataControls(Boolean bEnable)
		{
			RepositoryLbl.Enabled = bEnable;
			RepositoryCombo.Enabled = bEnable;
			AuthDomainLbl.Enabled = bEnable;
			AuthDomainCombo.Enabled = bEnable;
		}

        private void Connect_Click(object sender, System.EventArgs e)
        {
            MetaConnect();
        }

		/// <summary>
		/// The combos are disabled first, so a rejected or failed attempt leaves them unusable. The
		/// port falls back to 0 when parsing fails, and 0 or a negative value is then rejected. For
		/// example, "abc" or "-5" both give "valid port number". Checks run in the order machine,
		/// port, user, password, and only the first failure is shown. Trimming means a password of
		/// only spaces counts as blank.
		/// </summary>
		private void MetaConnect() 
        {
			EnableMetadataControls(false);

			string machineName = MachineName.Text.Trim();
			string userId = UserId.Text.Trim();
			string password = Password.Text.Trim();

			int port = 0;
			try 
			{
				port = Int32.Parse(Port.Text.Trim());
			}
			catch(System.Exception){}

			string errorMessage = "";
			if (machineName == "") 
			{
				errorMessage = "Please specify a valid machine name";
			} 
			else if (port <= 0) 
			{
				errorMessage = "Please specify a valid port number";

			} 
			else if (userId == "") 
			{
				errorMessage = "Please specify a valid user name";

			} 
			else if (password == "") 
			{
				errorMessage = "Password can't be blank. Please specify the password for the user";

			}

			if (errorMessage != "") 
			{
				parentWindow.ShowError(errorMessage);
				return;
			}

			// Protocol 0 is passed to SasServerDef.
			int protocol = 0;
			metaServer = new SasMetadataManager(parentWindow, new SasServerDef(machineName, port, protocol, userId, password));

			// When Open fails the lists are not refreshed, and the combos stay disabled.
			if (!metaServer.Open())
				return;

			PopulateRepositories();
		}

		/// <summary>
		/// Binds the list of CMetaDataObject items and shows their Name. A repository named
		/// "foundation" is preselected, compared case-insensitively. Changing the selection raises
		/// RepositoryCombo_SelectedIndexChanged, which loads that repository's auth domains. An
		/// empty list leaves the combo disabled.
		/// </summary>
		private void PopulateRepositories() 
		{
			// Once bound, the combo takes its items from DataSource alone, which the new list
			// below replaces; its Items may be cleared only while it is unbound.
			if (RepositoryCombo.DataSource == null)
				RepositoryCombo.Items.Clear();
			ArrayList reps = metaServer.GetRepositories();			
			RepositoryCombo.DataSource = reps;
			RepositoryCombo.DisplayMember = "Name";

			foreach (CMetaDataObject rep in reps)
			{
				if(rep.Name.ToLower() == "foundation")
				{
					RepositoryCombo.SelectedItem = rep;
					break;
				}
			}



			Boolean hasItems = RepositoryCombo.Items.Count > 0;
			RepositoryLbl.Enabled = hasItems;
			RepositoryCombo.Enabled = hasItems;
		}

		/// <summary>
		/// Reloads only when repId differs from the last loaded repository, so reselecting the same
		/// one keeps its domain list and choice. "defaultauth" is preselected, compared
		/// case-insensitively. selectedRepository is set only after the domains are loaded.
		/// </summary>
		private void PopulateAuthDomains(String repId) 
		{
			if (selectedRepository != repId) 
			{
				// As for the repositories, Items are cleared only while the combo is unbound.
				if (AuthDomainCombo.DataSource == null)
					AuthDomainCombo.Items.Clear();
				ArrayList domains = metaServer.GetAuthDomains(repId);
				AuthDomainCombo.DataSource = domains;
				AuthDomainCombo.DisplayMember = "Name";

				foreach (CMetaDataObject domain in domains)
				{
					if(domain.Name.ToLower() == "defaultauth")
					{
						AuthDomainCombo.SelectedItem = domain;
						break;
					}
				}

				Boolean hasItems = AuthDomainCombo.Items.Count > 0;
				AuthDomainLbl.Enabled = hasItems;
				AuthDomainCombo.Enabled = hasItems;
				selectedRepository = repId;
			}
		}



        private void RepositoryCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Each selection change reloads the auth domains for the newly chosen repository's Id.
            CMetaDataObject rep = (CMetaDataObject)RepositoryCombo.SelectedItem;
            PopulateAuthDomains(rep.Id);
        }

        private void AuthDomainCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            CMetaDataObject domain = (CMetaDataObject)AuthDomainCombo.SelectedItem;

			// Records the chosen domain's Id, which ValidateData later requires to be non-empty.
			if (selectedAuthDomain != domain.Id) 
			{
				selectedAuthDomain = domain.Id;
			}
        }

        /// <summary>
        /// Reads every workspaceObject row of type 32 from the model database, rewrites each XML
        /// Definition, and writes the rows back in a single adapter Update. The root's
        /// AggregationPercentage moves into a new SSAS child, defaulting to "20" when absent, so a
        /// root value of "35" becomes SSAS AggregationPercentage="35". Version is set to "8.4", and
        /// a SASOLAP child is added with empty options and the metadata cube folder path, empty
        /// when metaServer is null. Errors are shown, not thrown.
        /// </summary>
        private void UpgradeCubeConfigurations() {

            #region constants
            const string ssasTag = "SSAS";
            const string aggregationDesign = "AggregationDesign";
            const string aggregationPercentage = "AggregationPercentage";
            const string processCube = "ProcessCube";

            const string sasolapTag = "SASOLAP";
            const string optionsStatement = "OptionsStatement";
            const string sasOlapOptions = "ProcOLAPOptions";
            const string metaDataServerCubeFolderPath = "MetaDataServerCubeFolderPath";

            const string version = "Version";

            const string cubeType = "Type";

            // Filter is an element and not an attribute.
            const string filterTagName = "Filter";

            const string idAttribute = "Id";
            #endregion

            string sql = "select Id, Definition from workspaceObject where type = 32";

            OleDbConnection connection = null;
            try
            {
                string sasOLAPInputGenerator_txtAggregationPercent_Value = "20";
                string sasOLAPInputGenerator_bolASODefinition_Value = "1";
                string sasOLAPInputGenerator_bolAggregation_Value = "1";
                string sasOLAPInputGenerator_txtBuildOptions_Value = "";
                string sasOLAPInputGenerator_txtOlapOptions_Value = "";
                string sasOLAPInputGenerator_txtServerLocation_Value = metaServer == null ? "" : metaServer.GetDefaultMetadataPathForCubes();
                string cubeTypeValue = "RC";
                string cubeVersion = "8.4";

                connection = new OleDbConnection();
                connection.ConnectionString = GetDbSettings().GetModelConnectionString();
                connection.Open();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(sql, connection);
                // AddWithKey loads key and column schema, which supplies the Definition column
                // MaxLength used for the update parameter.
                dataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);

                OleDbCommand updateCommand = new OleDbCommand("update workspaceObject set Definition = ? where Id = ?", connection);
                // OleDb binds "?" placeholders by position, so Definition must be added before Id
                // to match the statement.
                updateCommand.Parameters.Add("@Definition", OleDbType.VarChar, dataSet.Tables[0].Columns["Definition"].MaxLength, "Definition");
                updateCommand.Parameters.Add("@Id", OleDbType.Integer, 4, "Id");
                dataAdapter.UpdateCommand = updateCommand;

                int noOfRows = dataSet.Tables[0].Rows.Count;
                for (int i = 0; i < noOfRows; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];
                    String oldCubeDefinition = row["Definition"].ToString();
                    int cubeId = int.Parse(row["Id"].ToString());

                    XmlDataDocument doc = new XmlDataDocument();
                    doc.LoadXml(oldCubeDefinition);
                    XmlElement root = doc.DocumentElement;

                    // These are no longer used in 8.3 in the definition.
                    String percentToUse = sasOLAPInputGenerator_txtAggregationPercent_Value;
                    XmlAttribute oldPercent = (XmlAttribute)(root.Attributes.GetNamedItem(aggregationPercentage));
                    if (oldPercent != null)
                    {
                        percentToUse = oldPercent.Value;
                        root.Attributes.Remove(oldPercent);
                    }

                    root.SetAttribute(version, cubeVersion);

                    XmlElement sasOlapNode = doc.CreateElement(sasolapTag);
                    root.AppendChild(sasOlapNode);
                    sasOlapNode.SetAttribute(optionsStatement, sasOLAPInputGenerator_txtOlapOptions_Value);
                    sasOlapNode.SetAttribute(sasOlapOptions, sasOLAPInputGenerator_txtBuildOptions_Value);
                    sasOlapNode.SetAttribute(metaDataServerCubeFolderPath, sasOLAPInputGenerator_txtServerLocation_Value);

                    XmlElement ssasElement = doc.CreateElement(ssasTag);
                    root.AppendChild(ssasElement);
                    ssasElement.SetAttribute(aggregationDesign, sasOLAPInputGenerator_bolASODefinition_Value);
                    ssasElement.SetAttribute(aggregationPercentage, percentToUse);
                    ssasElement.SetAttribute(processCube, sasOLAPInputGenerator_bolAggregation_Value);

                    // For type "RC", every Filter element anywhere below the root is numbered 1,
                    // 2, 3, … in document order, replacing any existing Id.
                    if (root.GetAttribute(cubeType) == cubeTypeValue)
                    {
                        XmlNodeList filterList = root.GetElementsByTagName(filterTagName);
                        int x = 1;
                        foreach (XmlElement filterNode in filterList)
                        {
                            filterNode.SetAttribute(idAttribute, x.ToString());
                            x++;
                        }
                    }

                    // The assignment marks the row Modified, so Update sends it through
                    // updateCommand.
                    row["Definition"] = doc.InnerXml;
                }

                // With no matching rows there is nothing to write, and the Update call is skipped.
                if (noOfRows > 0)
                {
                    dataAdapter.Update(dataSet);
                }
            }
            catch (Exception e)
            {
                parentWindow.ShowError(e.Message);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Both radio buttons share this handler, and the metadata fields are usable only in
        /// migrate mode.
        /// </summary>
        private void userSelectionChanged(object sender, EventArgs e)
        {
            MetadataGroup.Enabled = migrateUsers.Checked;
        }

        /// <summary>
        /// Lets the wizard know which mode was chosen; true means the database-upgrade path.
        /// </summary>
        public Boolean UpgradingDatabase { get { return upgradeDB.Checked; } }

        private System.Windows.Forms.GroupBox grpUpgradeChoice;
        private RadioButton migrateUsers;
        private RadioButton upgradeDB;
    }
}
