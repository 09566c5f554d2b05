using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ABMServer.XML.CubeCommand
{
	/// <summary>
	/// The command that asks the OLAP control to build the cubes of one model. It travels as an
	/// OROSCOMMAND document, and CubeErrorHandler writes its report and the context statuses into
	/// a copy of that document.
	/// </summary>
	[XmlRoot("OROSCOMMAND")]
	public class CubeCommand
	{
		/// <summary>
		/// The model's name, used in the database description.
		/// </summary>
		[XmlAttribute("Name")]
		public string Name;

		/// <summary>
		/// The name of the OLAP database that holds the model's cubes.
		/// </summary>
		[XmlAttribute("InternalName")]
		public string InternalName;

		[XmlAttribute("ModelConnectionString")]
		public string ModelConnectionString;

		/// <summary>
		/// The model database's type, "eDbSqlServer" or "eDbOracle".
		/// </summary>
		[XmlAttribute("DbType")]
		public string DbType = "eDbSqlServer";

		/// <summary>
		/// 0 rebuilds every cube in full; any other value lets each cube's own status decide.
		/// </summary>
		[XmlAttribute("IncrementalStatus")]
		public int IncrementalStatus;

		[XmlArray("Users")]
		[XmlArrayItem("User")]
		public List<string> ModelUsers = new List<string>();

		/// <summary>
		/// The model's period/scenario pairs; a cube built anew gets one partition for each.
		/// </summary>
		[XmlElement("PeriodScenario")]
		public List<Context> Contexts = new List<Context>();

		[XmlArray("Cubes")]
		[XmlArrayItem("Cube")]
		public List<Cube> Cubes = new List<Cube>();

		public CubeCommand() {}

		/// <summary>
		/// Reads a command and links each dimension to its cube and stage.
		/// </summary>
		public static CubeCommand FromXml(string xml)
		{
			CubeCommand command;
			using (StringReader reader = new StringReader(xml))
			{
				command = (CubeCommand)new XmlSerializer(typeof(CubeCommand)).Deserialize(reader);
			}
			foreach (Cube cube in command.Cubes)
			{
				foreach (Stage stage in cube.Stages)
				{
					foreach (Dimension dimension in stage.Dimensions)
					{
						dimension.Cube = cube;
						dimension.Stage = stage;
					}
				}
			}
			return command;
		}

		public string GetXmlString()
		{
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			ns.Add("", "");
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			StringWriter text = new StringWriter();
			using (XmlWriter writer = XmlWriter.Create(text, settings))
			{
				new XmlSerializer(typeof(CubeCommand)).Serialize(writer, this, ns);
			}
			return text.ToString();
		}
	}
}
