/*
 * Drives the database upgrade wizard form in-process through a test subclass that shows it, lets
 * queued window messages run, records the text of every message box in order and returns a preset
 * answer. Tests find controls by name anywhere in the form's control tree, set values or click
 * buttons, then check labels, visibility, enablement and the recorded messages. Each click is
 * followed by Application.DoEvents so the click's handlers have run before the assertions. The
 * metadata tests connect to this machine's host name, so their results depend on what that machine
 * answers.
 */
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
using dbupgrade;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The upgrade wizard as Program.Main starts it: ServerWizard holding the DatabaseServer page.
	/// Its message boxes are recorded and answered instead of shown.
	/// </summary>
	public class DbUpgradeWizardTests
	{
		private class Wizard : ServerWizard
		{
			public readonly List<string> Messages = new List<string>();
			/// <summary>
			/// No is the default, so a cancel prompt leaves the form open unless a test sets Yes
			/// first.
			/// </summary>
			public DialogResult Answer = DialogResult.No;

			public Wizard()
			{
				// Showing the form and pumping messages creates the window and lets queued events
				// run before any test reads a control.
				Show();
				Application.DoEvents();
			}

			protected override DialogResult ShowMessage(string strText, MessageBoxButtons buttons, MessageBoxIcon icon)
			{
				Messages.Add(strText);
				return Answer;
			}

			/// <summary>
			/// Searches child controls recursively and takes the first match; an unknown name
			/// throws instead of returning null.
			/// </summary>
			public T Get<T>(string strName) where T : Control
			{
				return (T)Controls.Find(strName, true)[0];
			}

			public void Press(string strButton)
			{
				Get<Button>(strButton).PerformClick();
				Application.DoEvents();
			}

			/// <summary>
			/// Selects migrateUsers before filling the fields; the user id is fixed, so only the
			/// machine and password vary between calls.
			/// </summary>
			public void ConnectToMetadata(string strMachine, string strPassword)
			{
				Get<RadioButton>("migrateUsers").Checked = true;
				Get<TextBox>("MachineName").Text = strMachine;
				Get<TextBox>("UserId").Text = "sasadm";
				Get<TextBox>("Password").Text = strPassword;
				Press("Connect");
			}
		}

		/// <summary>
		/// Throws if nothing is selected or if the item is not a CMetaDataObject.
		/// </summary>
		private static string Selected(ComboBox combo)
		{
			return ((CMetaDataObject)combo.SelectedItem).Name;
		}

		[Fact]
		public void StartsOnThePageWithSqlServerAndThisMachine()
		{
			using (Wizard wizard = new Wizard())
			{
				Assert.Equal(Global.DB_UPGRADE_TITLE, wizard.Text);
				Assert.Equal(Global.DB_UPGRADE_TITLE, wizard.Get<Label>("lblBanner").Text);
				Assert.Equal(DbLocals.DB_NAME_SQLSERVER, wizard.Get<ComboBox>("cmbDbType").Text);
				Assert.Equal(Dns.GetHostName().ToUpper(), wizard.Get<TextBox>("txtDbServerName").Text);
				Assert.True(wizard.Get<RadioButton>("upgradeDB").Checked);
				Assert.False(wizard.Get<GroupBox>("MetadataGroup").Enabled);
			}
		}

		[Fact]
		public void OracleHidesTheDatabaseNamesAndAsksForTheAlias()
		{
			using (Wizard wizard = new Wizard())
			{
				wizard.Get<ComboBox>("cmbDbType").SelectedItem = DbLocals.DB_ORACLE;

				Assert.False(wizard.Get<TextBox>("txtAdminDbName").Visible);
				Assert.False(wizard.Get<TextBox>("txtModelDbName").Visible);
				Assert.Equal(DbLocals.TEXT_ALIAS, wizard.Get<Label>("lblServerName").Text);
			}
		}

		[Fact]
		public void FinishWithoutMachineShowsInvalidServerName()
		{
			using (Wizard wizard = new Wizard())
			{
				wizard.Get<TextBox>("txtDbServerName").Text = "";
				wizard.Press("btnFinish");

				// The <<>> placeholder is filled with the empty machine name, so the expected text
				// simply drops it.
				Assert.Equal(new[] { DbLocals.ERR_STR_INVALID_SERVER_NAME.Replace("<<>>", "") }, wizard.Messages);
				Assert.True(wizard.Visible);
			}
		}

		[Fact]
		public void FinishWithUnreachableServerShowsCouldNotConnect()
		{
			using (Wizard wizard = new Wizard())
			{
				wizard.Press("btnFinish");

				Assert.Single(wizard.Messages);
				// StartsWith allows the shown message to carry further detail after the formatted
				// prefix.
				Assert.StartsWith(DbLocals.ERR_STR_UNABLE_TO_CONNECT_TO_SERVER.Replace("<<>>", Dns.GetHostName().ToUpper()), wizard.Messages[0]);
				Assert.True(wizard.Visible);
			}
		}

		[Fact]
		public void ConnectListsRepositoriesAndDomainsWithTheDefaultsSelected()
		{
			using (Wizard wizard = new Wizard())
			{
				wizard.ConnectToMetadata(Dns.GetHostName(), "Metadata1");

				Assert.Empty(wizard.Messages);
				Assert.Equal(2, wizard.Get<ComboBox>("RepositoryCombo").Items.Count);
				Assert.Equal("Foundation", Selected(wizard.Get<ComboBox>("RepositoryCombo")));
				Assert.Equal("DefaultAuth", Selected(wizard.Get<ComboBox>("AuthDomainCombo")));
				Assert.True(wizard.Get<ComboBox>("AuthDomainCombo").Enabled);
			}
		}

		[Fact]
		public void ConnectWithBlankPasswordOrAnotherMachineShowsWhyAndListsNothing()
		{
			using (Wizard wizard = new Wizard())
			{
				// A single space counts as blank; both calls use the same form, so their messages
				// pile up in order.
				wizard.ConnectToMetadata(Dns.GetHostName(), " ");
				wizard.ConnectToMetadata("no-such-machine.invalid", "Metadata1");

				Assert.Equal("Password can't be blank. Please specify the password for the user", wizard.Messages[0]);
				Assert.Contains("no-such-machine.invalid", wizard.Messages[1]);
				Assert.Equal(2, wizard.Messages.Count);
				Assert.False(wizard.Get<ComboBox>("RepositoryCombo").Enabled);
			}
		}

		[Fact]
		public void CancelAsksAboutTheChosenStepAndClosesOnlyOnYes()
		{
			using (Wizard wizard = new Wizard())
			{
				wizard.Press("btnCancel");
				Assert.True(wizard.Visible);

				wizard.Get<RadioButton>("migrateUsers").Checked = true;
				wizard.Answer = DialogResult.Yes;
				wizard.Press("btnCancel");

				// The first press, answered No, left the form open; each prompt's text follows
				// whichever radio button was checked at that press.
				Assert.Equal(new[] { Global.CONFIRM_USER_CANCEL_DB, Global.CONFIRM_USER_CANCEL_UM }, wizard.Messages);
				Assert.False(wizard.Visible);
			}
		}
	}
}
