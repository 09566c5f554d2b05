// Stand-in for the metadata server's COM client library SASObjectManager (ObjectFactory), which
// can't be had here. Written from the calls of dbupgrade/SasMetadataManager.cs only.
// The server is the one on this machine: its content is read from an XML data file, which the
// appSettings key SASMetadataServerData names (relative to the program folder; the default is the
// SASMetadataServer.xml this project ships there).
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;

namespace SASObjectManager
{
	public interface ObjectFactory
	{
		bool UseXMLInErrorInfo { get; set; }
		object CreateObjectByServer(string Name, bool Synchronous, ServerDef ServerDef, string Login, string Password);
	}

	public class ObjectFactoryClass : ObjectFactory
	{
		public bool UseXMLInErrorInfo { get; set; }

		/// <summary>
		/// Connects to the server: a SASOMI.IOMI over the data file's repositories. The machine
		/// must be this one, and a user the data file lists must give its password.
		/// </summary>
		public object CreateObjectByServer(string Name, bool Synchronous, ServerDef ServerDef, string Login, string Password)
		{
			if (!IsThisMachine(ServerDef.MachineDNSName))
				throw new Exception("Could not connect to the metadata server on " + ServerDef.MachineDNSName + ".");

			string strFile = ConfigurationManager.AppSettings["SASMetadataServerData"] ?? "SASMetadataServer.xml";
			XmlDocument oServer = new XmlDocument();
			oServer.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strFile));
			foreach (XmlElement oUser in oServer.DocumentElement.SelectNodes("Users/User"))
			{
				if (oUser.GetAttribute("Name") == Login && oUser.GetAttribute("Password") != Password)
					throw new Exception("Access denied: the user ID or password is not valid.");
			}
			return new SASOMI.InMemoryOMI(oServer);
		}

		private static bool IsThisMachine(string strMachine)
		{
			try
			{
				IPAddress[] localAddresses = Dns.GetHostAddresses(Dns.GetHostName());
				foreach (IPAddress oAddress in Dns.GetHostAddresses(strMachine))
				{
					if (IPAddress.IsLoopback(oAddress) || Array.IndexOf(localAddresses, oAddress) >= 0)
						return true;
				}
			}
			catch (SocketException)
			{
				// A name that does not resolve is not this machine.
			}
			return false;
		}
	}
}
