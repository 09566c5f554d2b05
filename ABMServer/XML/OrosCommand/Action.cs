/*
 * Command action kinds and the three cube types a command can target.
 */
using System;

namespace ABMServer.XML.OrosCommand
{
	public enum Action
	{
		Unknown,
		Generate,
		CountRows
	}

	public enum ECubeType
	{
		SSC,
		RC,
		MSC
	}
}
