/*
 * Cube state values and error severity levels, with eErrUnknown fixed at -1.
 */
namespace ABMServer.OLAP.Helpers
{
	public enum ECubeStatus
	{
		eClean,
		eStructureDirty,
		eDataDirty,
		eNotInCube
	};

	enum EErrorLevel
	{
		eErrInformation,
		eErrWarning,
		eErrError,
		eErrFatal,
		eErrMax,
		eErrUnknown = -1
	};

}
