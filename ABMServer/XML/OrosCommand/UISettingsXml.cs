/*
 * Window position, size and selected cube, serialized as XML attributes.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ABMServer.XML.OrosCommand
{
	public class UISettingsXml
	{
		[XmlAttribute("Top")]
		public int   top;

		[XmlAttribute("Left")]
		public int left;

		[XmlAttribute("Width")]
		public int width;

		[XmlAttribute("Height")]
		public int height;

		[XmlAttribute("CurrentCube")]
		public string  currentCube;

		public UISettingsXml() {}

		/// <summary>
		/// currentCube takes the cube's Type and stays null when no cube is given.
		/// </summary>
		public UISettingsXml(int top, int left, int width, int height, ABMServer.XML.OrosCommand.CubeXml current)
		{
			this.top = top;
			this.left = left;
			this.width = width;
			this.height = height;
			if ( current != null )
				currentCube = current.Type;
		}

		/// <summary>
		/// Copies the window geometry but resets the selected cube to "MSC" for a new model.
		/// </summary>
		public UISettingsXml NewModel()
		{
			UISettingsXml usxml = new UISettingsXml();
			usxml.top = top;
			usxml.left = left;
			usxml.width = width;
			usxml.height = height;
			usxml.currentCube = "MSC";
			return usxml;
		}
	}
}
