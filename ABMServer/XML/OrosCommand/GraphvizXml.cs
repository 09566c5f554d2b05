/*
 * Graphviz output settings serialized as XML attributes. GenCmd copies enabled settings into a
 * fresh object for a command, and Summary renders the scope and flags as short text.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ABMServer.XML.OrosCommand
{
	public class GraphvizXml
	{
		public GraphvizXml()
		{
		}

		[XmlAttribute("Enabled")]
		public int Enabled;

		[XmlAttribute("File")]
		public String File;

		[XmlAttribute("IncludeAlphaOmega")]
		public String IncludeAlphaOmega;

		[XmlAttribute("Scope")]
		public int	nScope = 0;

		[XmlAttribute("EmphasizeAcctId")]
		public String EmphasizeAcctId = "";

		[XmlAttribute("CloseToAcctId")]
		public String	CloseToAcctId = "";

		[XmlAttribute("CloseDegreeSrc")]
		public int	CloseDegreeSrc = 2;

		[XmlAttribute("CloseDegreeDst")]
		public int	CloseDegreeDst = 2;

		/// <summary>
		/// Booleans are stored as 1/0 and "Yes"/"No" to match the attribute forms.
		/// </summary>
		public GraphvizXml(Boolean Enabled, String _file, Boolean InclAlphaOmega)
		{
			this.Enabled = Enabled ? 1 : 0;
			File = _file;
			IncludeAlphaOmega = InclAlphaOmega ? "Yes" : "No";
		}

		public GraphvizXml GenCmd()
		{
			// Disabled settings yield null instead of a copy.
			if ( Enabled == 0 )
				return null;

			GraphvizXml xml = new GraphvizXml();
			xml.Enabled = Enabled;
			xml.File = File;
			xml.IncludeAlphaOmega = IncludeAlphaOmega;
			xml.nScope = nScope;

			xml.EmphasizeAcctId = EmphasizeAcctId;
			xml.CloseToAcctId = CloseToAcctId;
			xml.CloseDegreeSrc = CloseDegreeSrc;
			xml.CloseDegreeDst = CloseDegreeDst;
			return xml;
		}

		public string Summary
		{
			get 
			{
				StringBuilder buf = new StringBuilder ();
				// Scope 0 prints "All", plus " [id]" when EmphasizeAcctId is set. Any other scope
				// prints, for example, "CloseTo X [2,2]" with the default degrees.
				if ( nScope == 0 )
				{
					buf.Append("All");
					if ( EmphasizeAcctId != null && EmphasizeAcctId.Length > 0 )
					{
						buf.Append(" [");
						buf.Append(EmphasizeAcctId);
						buf.Append("]");
					}
				}
				else
				{
					buf.Append("CloseTo ");
					buf.Append(CloseToAcctId);
					buf.Append(" [");
					buf.Append(CloseDegreeSrc);
					buf.Append(",");
					buf.Append(CloseDegreeDst);
					buf.Append("]");
				}

				if ( IncludeAlphaOmega != null )
				{
					// Accepts "1" or a case-insensitive "yes", so the "Yes" set by the constructor
					// matches.
					if ( IncludeAlphaOmega == "1" || String.Compare("yes", IncludeAlphaOmega, true) == 0 )
					{
						buf.Append(" -- InclAZ");
					}
				}
				return buf.ToString();
			}
		}
	}
}
