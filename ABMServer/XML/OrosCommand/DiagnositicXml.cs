/*
 * XML-serialized diagnostic report: a Version attribute and a MODEL element whose Item children
 * carry Type, Count and NumRows. FactTable returns the item whose type is "FactTable".
 */
using System;
using System.Xml.Serialization;

namespace ABMServer.XML.OrosCommand
{
	public class DiagnositicXml
	{
		[XmlAttribute("Version")]
		public string version;

		[XmlElement("MODEL")]
		public ModelMetrics modelMetrics;

		public DiagnositicXml() {}
	}

	public class ModelMetrics
	{
		[XmlElement("Item", typeof(MetricItem))]
		public System.Collections.ArrayList ItemList = new System.Collections.ArrayList();

		[XmlAttribute("Name")]
		public string  Name;

		public ModelMetrics() {}

		public MetricItem FactTable
		{
			get
			{
				return find("FactTable");
			}
		}

		/// <summary>
		/// Linear, case-sensitive scan that returns the first item whose Type matches, or null when
		/// none does.
		/// </summary>
		protected MetricItem find(String type)
		{
			MetricItem item = null;
			foreach ( MetricItem itm in ItemList )
			{
				if ( String.Compare(type, itm.Type) == 0 )
				{
					item = itm;
					break;
				}
			}

			return item;
		}
	}

	public class MetricItem
	{
		[XmlAttribute("Type")]
		public string Type;

		[XmlAttribute("Count")]
		public String Count;

		[XmlAttribute("NumRows")]
		public String NumRows;

		public MetricItem() {}
	}
}
