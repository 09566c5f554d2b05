using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ABMServer.XML.CubeCommand
{
	public class Stage
	{
		[XmlAttribute("Name")]
		public string Name;

		[XmlAttribute("RefNum")]
		public string RefNum;

		/// <summary>
		/// Id of the stage's final module, the default member of a destination Module dimension.
		/// </summary>
		[XmlAttribute("FinalModule")]
		public int FinalModule;

		[XmlElement("Dimension")]
		public List<Dimension> Dimensions = new List<Dimension>();

		public Stage() {}
	}

	/// <summary>
	/// A dimension of a stage: a model table joined to the cube's fact view.
	/// </summary>
	public class Dimension
	{
		[XmlAttribute("Name")]
		public string Name;

		[XmlAttribute("PluralName")]
		public string PluralName;

		[XmlAttribute("InternalName")]
		public string InternalName;

		[XmlAttribute("AllLevelName")]
		public string AllLevelName = "All";

		/// <summary>
		/// Built-in dimensions (Period, Scenario, Driver, Module ...) are built by their stage and
		/// name; every other dimension is a user dimension.
		/// </summary>
		[XmlAttribute("IsBuiltin")]
		public bool IsBuiltin;

		/// <summary>
		/// Number of rows in the dimension table.
		/// </summary>
		[XmlAttribute("Count")]
		public int Count;

		[XmlAttribute("QualifiedAlias")]
		public string QualifiedAlias;

		[XmlAttribute("DimensionTable")]
		public string DimensionTable;

		/// <summary>
		/// The dimension table's key column, which the fact view's FactTableField refers to.
		/// </summary>
		[XmlAttribute("DimensionTableField")]
		public string DimensionTableField = "Id";

		[XmlAttribute("DimensionTableNameField")]
		public string DimensionTableNameField = "Name";

		[XmlAttribute("FactTableField")]
		public string FactTableField;

		[XmlElement("Level")]
		public List<Level> Levels = new List<Level>();

		/// <summary>
		/// The cube and stage that hold this dimension, set when the command is read.
		/// </summary>
		[XmlIgnore]
		public Cube Cube;

		[XmlIgnore]
		public Stage Stage;

		public Dimension() {}
	}

	public class Level
	{
		[XmlAttribute("Id")]
		public int Id;

		[XmlAttribute("Name")]
		public string Name;

		public Level() {}
	}
}
