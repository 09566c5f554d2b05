using System;
using System.Xml.Serialization;

namespace ABMServer.XML.OrosCommand
{
	/// <summary>
	/// A cube of the model as the user interface settings name it; Type is one of the ECubeType
	/// names.
	/// </summary>
	public class CubeXml
	{
		[XmlAttribute("Type")]
		public string Type;

		public CubeXml() {}
	}
}
