// Stand-in for the metadata server behind SASOMI.IOMI: the server's repositories are held in
// memory, as an XML document whose root holds one Repository element per repository, each
// holding its metadata objects (elements with an Id) and their associations.
using System;
using System.Xml;

namespace SASOMI
{
	public class InMemoryOMI : IOMI
	{
		/// <summary>
		/// The flag that makes GetMetadataObjects apply the XMLSelect search of its options.
		/// </summary>
		private const int OMI_XMLSELECT = 0x08;

		private XmlDocument m_oServer;
		private int m_nLastId = 0;

		public InMemoryOMI(XmlDocument oServer)
		{
			m_oServer = oServer;
		}

		public int GetRepositories(out string Repositories, int Flags, string Options)
		{
			XmlDocument oResult = new XmlDocument();
			XmlElement oRepositories = oResult.CreateElement("Repositories");
			oResult.AppendChild(oRepositories);
			foreach (XmlElement oRepository in m_oServer.DocumentElement.SelectNodes("Repository"))
			{
				XmlElement oItem = oResult.CreateElement("Repository");
				oItem.SetAttribute("Id", oRepository.GetAttribute("Id"));
				oItem.SetAttribute("Name", oRepository.GetAttribute("Name"));
				oRepositories.AppendChild(oItem);
			}
			Repositories = oResult.OuterXml;
			return 0;
		}

		/// <summary>
		/// Returns the objects of the type, nested ones included, under an Objects element. With
		/// OMI_XMLSELECT the search of the options' XMLSelect element is applied as an XPath to
		/// that element, so "*[@Name='x']" keeps the objects named x.
		/// </summary>
		public int GetMetadataObjects(string ReposId, string Type, out string Objects, string NS, int Flags, string Options)
		{
			XmlElement oRepository = GetRepository(ReposId);
			XmlDocument oResult = new XmlDocument();
			XmlElement oObjects = oResult.CreateElement("Objects");
			oResult.AppendChild(oObjects);
			foreach (XmlElement oObject in oRepository.SelectNodes(".//" + Type + "[@Id]"))
			{
				oObjects.AppendChild(oResult.ImportNode(oObject, true));
			}

			if ((Flags & OMI_XMLSELECT) != 0)
			{
				XmlDocument oOptions = new XmlDocument();
				oOptions.LoadXml("<Options>" + Options + "</Options>");
				XmlElement oSelect = oOptions.DocumentElement["XMLSelect"];
				if (oSelect != null)
				{
					XmlElement oFound = oResult.CreateElement("Objects");
					foreach (XmlNode oObject in oObjects.SelectNodes(oSelect.GetAttribute("search")))
					{
						oFound.AppendChild(oObject.Clone());
					}
					oResult.ReplaceChild(oFound, oObjects);
				}
			}
			Objects = oResult.OuterXml;
			return 0;
		}

		/// <summary>
		/// Stores the object in the repository. It and every object nested in its associations
		/// get a new Id; elements with ObjRef only refer to objects already stored.
		/// </summary>
		public int AddMetadata(string InMetadata, string ReposId, out string OutMetadata, string NS, int Flags, string Options)
		{
			XmlElement oRepository = GetRepository(ReposId);
			XmlDocument oIn = new XmlDocument();
			oIn.LoadXml(InMetadata);
			XmlElement oObject = (XmlElement)m_oServer.ImportNode(oIn.DocumentElement, true);
			string strPrefix = ReposId.Substring(ReposId.IndexOf('.') + 1);
			AssignIds(oObject, strPrefix);
			oRepository.AppendChild(oObject);
			OutMetadata = oObject.OuterXml;
			return 0;
		}

		/// <summary>
		/// Adds the associations given under the object named by Id to the stored object.
		/// </summary>
		public int UpdateMetadata(string InMetadata, out string OutMetadata, string NS, int Flags, string Options)
		{
			XmlDocument oIn = new XmlDocument();
			oIn.LoadXml(InMetadata);
			string strId = oIn.DocumentElement.GetAttribute("Id");
			XmlElement oTarget = null;
			foreach (XmlElement oObject in m_oServer.GetElementsByTagName(oIn.DocumentElement.Name))
			{
				if (oObject.GetAttribute("Id") == strId)
					oTarget = oObject;
			}
			if (oTarget == null)
				throw new Exception("The object " + strId + " does not exist.");

			foreach (XmlNode oAssociation in oIn.DocumentElement.ChildNodes)
			{
				if (!(oAssociation is XmlElement))
					continue;
				XmlElement oStored = oTarget[oAssociation.Name];
				if (oStored == null)
					oStored = (XmlElement)oTarget.AppendChild(m_oServer.CreateElement(oAssociation.Name));
				foreach (XmlNode oChild in oAssociation.ChildNodes)
				{
					if (oChild is XmlElement)
						oStored.AppendChild(m_oServer.ImportNode(oChild, true));
				}
			}
			OutMetadata = oTarget.OuterXml;
			return 0;
		}

		private XmlElement GetRepository(string strReposId)
		{
			foreach (XmlElement oRepository in m_oServer.DocumentElement.SelectNodes("Repository"))
			{
				if (oRepository.GetAttribute("Id") == strReposId)
					return oRepository;
			}
			throw new Exception("The repository " + strReposId + " does not exist.");
		}

		private void AssignIds(XmlElement oObject, string strPrefix)
		{
			oObject.SetAttribute("Id", strPrefix + ".N" + (++m_nLastId).ToString("D7"));
			foreach (XmlNode oAssociation in oObject.ChildNodes)
			{
				foreach (XmlNode oChild in oAssociation.ChildNodes)
				{
					if (oChild is XmlElement && !((XmlElement)oChild).HasAttribute("ObjRef"))
						AssignIds((XmlElement)oChild, strPrefix);
				}
			}
		}
	}
}
