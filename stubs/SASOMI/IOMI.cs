// Stand-in for the metadata server's COM client library SASOMI (interface IOMI), which can't be
// had here. Written from the calls of dbupgrade/SasMetadataManager.cs only.
namespace SASOMI
{
	/// <summary>
	/// The metadata server interface. Every call returns 0 on success and throws on an error.
	/// </summary>
	public interface IOMI
	{
		int GetRepositories(out string Repositories, int Flags, string Options);
		int GetMetadataObjects(string ReposId, string Type, out string Objects, string NS, int Flags, string Options);
		int AddMetadata(string InMetadata, string ReposId, out string OutMetadata, string NS, int Flags, string Options);
		int UpdateMetadata(string InMetadata, out string OutMetadata, string NS, int Flags, string Options);
	}
}
