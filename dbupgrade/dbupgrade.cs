/*
 * Defines role and database-type enumerations plus the contract that a wizard page implements.
 */
using System.Windows.Forms;

namespace dbupgrade {
	/// <summary>
	/// Members take the values 1, 2 and 3, so zero matches none of them.
	/// </summary>
	public enum ABMOperationalRole { eRoleAdmin = 1, eRoleModeler, eRoleBusinessUser }
	public enum EDbType { eDbNone = 0, eDbOracle, eDbSQLServer, eDbDB2, eDbFireBird, eDbMYSQL}
	
	public interface IWizardPage {
		string PageName { get;  set;}
		int OnNext();
		int OnBack();
		int OnCancel();
		int OkToFinish();
		int OnFinish();
	}
}
