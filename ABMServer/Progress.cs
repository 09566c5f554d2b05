/*
 * Delegate signatures for progress updates and completion notifications, each with its own
 * argument type.
 */
namespace ABMServer
{
	public delegate void ProgressHandler(object sender, ProgressEventArgs e);

	public delegate void CompleteHandler(object sender, ProgressCompleteArgs e);
}
