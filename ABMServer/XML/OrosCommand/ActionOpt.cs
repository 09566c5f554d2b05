/*
 * Action options whose values are powers of two, so they can be ORed, plus enter/exit markers.
 */
namespace ABMServer.XML.OrosCommand
{
	public enum ActionOpt
	{
		None,
		GenFact,
		GenCube,
		Graphviz = 4,
		Trace = 8,
		Validate = 16
	}

	public enum EEnterExit
	{
		Enter,
		Exit
	};
}
