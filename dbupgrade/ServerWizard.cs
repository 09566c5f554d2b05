using System;
using System.Drawing;
using System.Windows.Forms;

namespace dbupgrade
{
	/// <summary>
	/// The main window: a banner with the page's name, the database page, a status box and the
	/// Finish and Cancel buttons. The page is driven through IWizardPage, where 1 goes on and -1
	/// stays on the page.
	/// </summary>
	public class ServerWizard : Form
	{
		private System.Windows.Forms.Panel pnlBanner;
		private System.Windows.Forms.Label lblBanner;
		private DatabaseServer page;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.Button btnFinish;
		private System.Windows.Forms.Button btnCancel;

		public ServerWizard()
		{
			InitializeComponent();
			lblBanner.Text = page.PageName;
		}

		private void InitializeComponent()
		{
			this.pnlBanner = new System.Windows.Forms.Panel();
			this.lblBanner = new System.Windows.Forms.Label();
			this.page = new DatabaseServer(this);
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.btnFinish = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlBanner.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBanner
			// 
			this.pnlBanner.BackColor = System.Drawing.Color.White;
			this.pnlBanner.Controls.Add(this.lblBanner);
			this.pnlBanner.Location = new System.Drawing.Point(0, 0);
			this.pnlBanner.Name = "pnlBanner";
			this.pnlBanner.Size = new System.Drawing.Size(686, 50);
			this.pnlBanner.TabIndex = 4;
			// 
			// lblBanner
			// 
			this.lblBanner.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblBanner.Location = new System.Drawing.Point(12, 14);
			this.lblBanner.Name = "lblBanner";
			this.lblBanner.Size = new System.Drawing.Size(660, 24);
			this.lblBanner.TabIndex = 0;
			// 
			// page
			// 
			this.page.Location = new System.Drawing.Point(0, 50);
			this.page.Name = "page";
			this.page.TabIndex = 0;
			// 
			// txtStatus
			// 
			this.txtStatus.Location = new System.Drawing.Point(7, 430);
			this.txtStatus.Multiline = true;
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtStatus.Size = new System.Drawing.Size(664, 80);
			this.txtStatus.TabIndex = 1;
			// 
			// btnFinish
			// 
			this.btnFinish.Location = new System.Drawing.Point(515, 520);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(75, 23);
			this.btnFinish.TabIndex = 2;
			this.btnFinish.Text = "&Finish";
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(596, 520);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ServerWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(686, 555);
			this.Controls.Add(this.page);
			this.Controls.Add(this.txtStatus);
			this.Controls.Add(this.btnFinish);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.pnlBanner);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "ServerWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = Global.DB_UPGRADE_TITLE;
			this.pnlBanner.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			if (page.OkToFinish() == 1 && page.OnFinish() == 1)
			{
				Close();
			}
		}

		/// <summary>
		/// Asks before leaving, naming what has not been done: the database upgrade or the user
		/// migration, as chosen on the page.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if (page.OnCancel() != 1)
				return;

			string strQuestion = page.UpgradingDatabase ? Global.CONFIRM_USER_CANCEL_DB : Global.CONFIRM_USER_CANCEL_UM;
			if (ShowMessage(strQuestion, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				Close();
			}
		}

		public void ShowError(string strMessage)
		{
			ShowMessage(strMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Adds a line to the status box. A line may start with a tab to indent it under the one
		/// before.
		/// </summary>
		public void AppendStatus(string strMessage)
		{
			txtStatus.AppendText(strMessage + Environment.NewLine);
		}

		/// <summary>
		/// Every message box of the wizard is shown here.
		/// </summary>
		protected virtual DialogResult ShowMessage(string strText, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(this, strText, Text, buttons, icon);
		}
	}
}
