using System;

namespace dbupgrade
{
	/// <summary>
	/// A setup error whose message is shown to the user as it stands.
	/// </summary>
	public class DbSetupException : Exception
	{
		public DbSetupException(string strMessage) : base(strMessage)
		{
		}
	}
}
