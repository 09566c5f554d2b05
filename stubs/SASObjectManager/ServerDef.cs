// Stand-in for the metadata server's COM client library SASObjectManager (ServerDef), which can't
// be had here. Written from the calls of dbupgrade/SasMetadataManager.cs only.
namespace SASObjectManager
{
	public enum Protocols
	{
		ProtocolBridge
	}

	/// <summary>
	/// Where a server runs and which kind of server it is.
	/// </summary>
	public interface ServerDef
	{
		string MachineDNSName { get; set; }
		int Port { get; set; }
		Protocols Protocol { get; set; }
		string ClassIdentifier { get; set; }
	}

	public class ServerDefClass : ServerDef
	{
		public string MachineDNSName { get; set; }
		public int Port { get; set; }
		public Protocols Protocol { get; set; }
		public string ClassIdentifier { get; set; }
	}
}
