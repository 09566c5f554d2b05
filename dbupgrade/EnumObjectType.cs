namespace dbupgrade
{
	/// <summary>
	/// Workspace folder and object types as stored in workspaceNode.FolderType and
	/// workspaceObject.Type.
	/// </summary>
	public enum EnumObjectType
	{
		Root = 1,
		ColumnLayout = 8
	}

	/// <summary>
	/// Kinds of model entity a column layout source can refer to (SourceId/@SourceType).
	/// </summary>
	public enum EnumEntityStructureType
	{
		Attribute = 1
	}
}
