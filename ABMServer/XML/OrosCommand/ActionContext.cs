/*
 * Scope a command acts on: the whole model or one cube type.
 */
namespace ABMServer.XML.OrosCommand
{
	public enum ActionContext
	{
		Model,
		SSC,
		RC,
		MSC
	}
}
