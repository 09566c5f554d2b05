using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ABMServer.XML.CubeCommand
{
	/// <summary>
	/// One cube of the command. Its type ("MSC", "SSC" or "RC") picks the class that builds it.
	/// </summary>
	public class Cube
	{
		/// <summary>
		/// The key under which the report records the cube's context statuses.
		/// </summary>
		[XmlAttribute("ItemId")]
		public int ItemId;

		/// <summary>
		/// The cube definition's id; MSC dimension names carry it to keep them apart per cube.
		/// </summary>
		[XmlAttribute("Id")]
		public int Id;

		[XmlAttribute("Name")]
		public string Name;

		[XmlAttribute("InternalCubeName")]
		public string InternalCubeName;

		[XmlAttribute("Type")]
		public string Type;

		/// <summary>
		/// Only a cube whose output is "cube" is built.
		/// </summary>
		[XmlAttribute("Output")]
		public string Output = "cube";

		/// <summary>
		/// The model view that holds the cube's fact rows.
		/// </summary>
		[XmlAttribute("PublicView")]
		public string PublicView;

		[XmlAttribute("AggregationPercentage")]
		public double AggregationPercentage;

		[XmlAttribute("EstimatedRows")]
		public long EstimatedRows;

		[XmlAttribute("IncrementalStatus")]
		public int IncrementalStatus;

		[XmlAttribute("DoNotProcessCube")]
		public bool doNotProcessCube;

		[XmlAttribute("DoNotDesignAggregations")]
		public bool doNotDesignAggregations;

		/// <summary>
		/// For an MSC cube: whether its dimensions are named by stage name rather than by stage
		/// reference number.
		/// </summary>
		[XmlAttribute("IsStageBased")]
		public bool IsStageBased;

		[XmlElement("Stage")]
		public List<Stage> Stages = new List<Stage>();

		[XmlArray("NumericAttributes")]
		[XmlArrayItem("NumericAttribute")]
		public List<NumericAttribute> NumericAttributes = new List<NumericAttribute>();

		[XmlElement("PeriodScenario")]
		public List<Context> Contexts = new List<Context>();

		public Cube() {}

		[XmlIgnore]
		public bool IsMSCCube
		{
			get { return Type == "MSC"; }
		}
	}

	/// <summary>
	/// A period/scenario pair of a cube, with the status of its data in the cube.
	/// </summary>
	public class Context
	{
		/// <summary>
		/// The status values follow Helpers.ECubeStatus; the SSAS classes name only Clean.
		/// </summary>
		public static class ContextStatus
		{
			public const int Clean = 0;
		}

		[XmlAttribute("PeriodId")]
		public int PeriodId;

		[XmlAttribute("ScenarioId")]
		public int ScenarioId;

		[XmlAttribute("Status")]
		public int Status;

		public Context() {}
	}

	/// <summary>
	/// A numeric attribute becomes a hidden measure "Attribute" + Id and a calculated measure
	/// scoped to the dimensions whose stage starts with one of its defining prefixes.
	/// </summary>
	public class NumericAttribute
	{
		[XmlAttribute("Id")]
		public int Id;

		[XmlAttribute("Name")]
		public string Name;

		[XmlElement("DefiningPrefix")]
		public List<string> DefiningPrefixes = new List<string>();

		public NumericAttribute() {}
	}
}
