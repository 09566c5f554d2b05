/*
 * Starts the Windows Forms application with visual styles and runs a ServerWizard as its main
 * form.
 */
using System;
using System.Windows.Forms;

namespace dbupgrade
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			ServerWizard wiz = new ServerWizard();
			Application.Run(wiz);
		}
	}
}
