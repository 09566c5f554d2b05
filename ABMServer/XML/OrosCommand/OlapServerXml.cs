/*
 * OLAP server connection settings serialized as XML. GenCmd builds a copy for a command and passes
 * the connection details through ConnectInfo.GenCmd. Summary labels the server for display.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SAS.Shared;

namespace ABMServer.XML.OrosCommand
{
	public class OlapServerXml
	{
		[XmlAttribute("type")]
		public string type = "";

		[XmlElement("ConnectionInfo")]
		public OlapConnectionInfoXml ConnectInfo = new OlapConnectionInfoXml();

		public OlapServerXml() {}

		public OlapServerXml GenCmd()
		{
			OlapServerXml cmd = new OlapServerXml();
			cmd.type = type;
			cmd.ConnectInfo = ConnectInfo.GenCmd();

			return cmd;
		}

		public string Summary
		{ 
			get
			{
				String buf = type + ":  ";
				// Only the exact, case-sensitive type names AS2000 and SASOLAP913 are recognized.
				// Any other type, including the empty default, gives the unknown marker.
				if ( String.Compare("AS2000", type) == 0 )
				{
					return buf + ConnectInfo.Server;
				}
				else if ( String.Compare("SASOLAP913", type) == 0 )
				{
					return buf + "<SASOLAP connection>";
				}

				return "? Unknown Server ?";
			}
		}
	}

	public class OlapConnectionInfoXml
	{
		[XmlAttribute("Server")]
		public String Server;

		[XmlAttribute("MetaDataServer")]
		public String MetaDataServer;

		[XmlAttribute("Port")]
		public String Port;

		[XmlAttribute("UserName")]
		public String UserName;

		[XmlAttribute("Password")]
		public String Password;

		[XmlAttribute("Protocol")]
		public String Protocol;

		[XmlAttribute("LibraryName")]
		public String LibraryName;

		[XmlAttribute("LibraryId")]
		public String LibraryId;

		[XmlAttribute("RepositoryName")]
		public String RepositoryName;

		[XmlAttribute("RepositoryId")]
		public String RepositoryId;

		[XmlAttribute("Schema")]
		public String Schema;

		[XmlAttribute("CubePath")]
		public String CubePath;

		[XmlAttribute("WorkPath")]
		public String WorkPath;

		public OlapConnectionInfoXml() {}

		public OlapConnectionInfoXml(String Server)
		{
			this.Server = Server;
		}

		public OlapConnectionInfoXml GenCmd()
		{
			OlapConnectionInfoXml cmd = new OlapConnectionInfoXml();
			// A server named exactly "localhost" keeps only Server. Otherwise the value moves to
			// MetaDataServer along with the login, repository, library and path fields, and Server
			// stays unset in the copy.
			if ( Server == "localhost" )
			{
				cmd.Server = Server;
			}
			else
			{
				cmd.MetaDataServer = Server;
				cmd.UserName = UserName;
				// The stored Password goes through UtilityFunctions.PWDecode, so the command
				// carries PWDecode's result rather than the stored value.
				cmd.Password = UtilityFunctions.PWDecode(Password);
				cmd.Port = Port;
				cmd.Protocol = Protocol;
				cmd.RepositoryName = RepositoryName;
				cmd.RepositoryId = RepositoryId;
				cmd.LibraryName = LibraryName;
				cmd.LibraryId = LibraryId;
				cmd.Schema = Schema;
				cmd.CubePath = CubePath;
				cmd.WorkPath = WorkPath;
			}
			return cmd;
		}
	}
}
