using System;
using System.Xml.Serialization;

namespace ABMServer.XML.Operation
{
	/// <summary>
	/// An operation of the OLAP control and what it reports back. It carries the message texts
	/// of the cube build, which the host may replace with its own.
	/// </summary>
	public class OperationXml
	{
		[XmlElement("CreateCubes")]
		public CreateCubesArgs createCubesArgs = new CreateCubesArgs();

		public OperationXml() {}
	}

	/// <summary>
	/// Message texts used while cubes are built. E_CUBE_BADUSER takes the user as {0} and the
	/// cube as {1}.
	/// </summary>
	public class CreateCubesArgs
	{
		public string E_CUBE_GENERATION = "Cube generation failed";
		public string E_CUBE_BADUSER = "The user {0} could not be added to the role of cube {1}.";
		public string E_CUBE_BADUSER_CATEGORY = "Cube user";
		public string I_ALGO_SAVE_DATA = "Saving";
		public string I_CUBE_CREATE_MSC_CUBE = "Creating multi-stage contribution cube";
		public string I_CUBE_CREATE_SSC_CUBE = "Creating single-stage contribution cube";
		public string I_CUBE_CREATE_RC_CUBE = "Creating resource contribution cube";
		public string I_CUBE_CREATE_DIMENSIONS = "Creating dimensions";
		public string I_CUB_MEASURE_PL = "Creating measures";
		public string I_CUBE_GRANT_USER_RIGHTS = "Granting user rights";
		public string I_CUBE_OLAP_SSAS_CUBE_NO_USERS = "The cube has no users";
		public string I_CUBE_CONTROL_DESIGNING_AGGREGATIONS = "Designing aggregations";
		public string I_CUBE_CREATE_PROCESSING_DIMENSION = "Processing dimension";
		public string I_CUBE_CREATE_PROCESSING_CUBE = "Processing cube";

		public CreateCubesArgs() {}
	}
}
