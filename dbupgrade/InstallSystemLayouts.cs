/*
 * Reinstalls the built-in column layouts from SystemColumnLayouts.xml in a given directory. Start
 * opens a connection and loads the file, then DeleteSystemNamedViews runs. It finds the first
 * folder under the root node whose UserId is '-1' or '-2', deletes each item directly inside it
 * through WS_Item_Delete, and returns the folder's id. Each ColumnLayout element is then created
 * in that folder through WS_Item_Create. Failures are not thrown: Start returns false and leaves
 * the message in Error.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Xml.Xsl;

namespace dbupgrade
{
	public class InstallSystemLayouts
	{
		private string csError;
		private const string SYSTEM_NAMED_VIEW_FILE = "SystemColumnLayouts.xml";

		private string				m_csFileName;
		private OleDbConnection		m_oConn;
		private string				m_strConnection;

		/// <summary>
		/// A backslash is added only when missing, so "dir" and "dir\" give the same file path.
		/// </summary>
		public InstallSystemLayouts( string strConnection, string csFileLocation )
		{
			m_strConnection = strConnection;

			m_csFileName = csFileLocation;
			if ( ! m_csFileName.EndsWith("\\") )
			{
				m_csFileName += "\\";
			}
			m_csFileName += SYSTEM_NAMED_VIEW_FILE;
		}

		public bool Start()
		{
			// Reset on each call, so Error only describes the latest run.
			csError = "";
			bool bReturn = true;

			m_oConn = new OleDbConnection();
			m_oConn.ConnectionString = m_strConnection;

			try
			{
				m_oConn.Open();

				XmlDataDocument	doc = new XmlDataDocument();
				// The file is loaded before anything is deleted, so a missing or malformed file
				// leaves the existing layouts in place.
				doc.Load(m_csFileName);


				// When no folder is found this returns -1, and the new layouts are then created
				// with -1 as their parent id.
				int nSystemFolderId = DeleteSystemNamedViews();

				XmlNodeList layouts = doc.GetElementsByTagName("ColumnLayout");
				for( int nIndex = 0; nIndex < layouts.Count; nIndex++ )
				{
					// Layouts with a positive IsDefault get UserId "-2" and all others "-1"; these
					// are the same two values the delete step searches for.
					string csUserID = "-1";

					// Name and Description are required; a missing one throws and stops the
					// import, and layouts created so far stay.
					string csName = layouts[nIndex].Attributes["Name"].Value;
					string csDescription = layouts[nIndex].Attributes["Description"].Value;

					XmlAttribute isDefaultAttr = layouts[nIndex].Attributes["IsDefault"];
					if ( isDefaultAttr != null && Int32.Parse(isDefaultAttr.Value) > 0 )
					{
						csUserID = "-2";
					}

					OleDbCommand cmdCreateObject = new OleDbCommand("WS_Item_Create", m_oConn);
					cmdCreateObject.CommandType = CommandType.StoredProcedure;
					OleDbParameter	param;
					param = cmdCreateObject.Parameters.Add("@Type", OleDbType.Integer);
					param.Value = (int)EnumObjectType.ColumnLayout;
					param = cmdCreateObject.Parameters.Add("@Name", OleDbType.VarChar, 128);
					param.Value = csName;
					param = cmdCreateObject.Parameters.Add("@Description", OleDbType.VarChar, csDescription.Length);
					param.Value = csDescription;
					// Only the element's inner XML is stored, so the ColumnLayout wrapper and its
					// attributes are not part of the definition.
					param = cmdCreateObject.Parameters.Add("@Definition", OleDbType.LongVarWChar, layouts[nIndex].InnerXml.Length);
					param.Value = layouts[nIndex].InnerXml;
					param = cmdCreateObject.Parameters.Add("@DefaultModel", OleDbType.Integer);
					param.Value = 0;
					param = cmdCreateObject.Parameters.Add("@ExistingObjectId", OleDbType.Integer);
					param.Value = -1;
					param = cmdCreateObject.Parameters.Add("@ParentId", OleDbType.Integer);
					param.Value = nSystemFolderId;
					param = cmdCreateObject.Parameters.Add("@UserId", OleDbType.VarChar, csUserID.Length);
					param.Value = csUserID;
					param = cmdCreateObject.Parameters.Add("@NewNodeId", OleDbType.Integer);
					param.Direction = ParameterDirection.Output;

					cmdCreateObject.ExecuteNonQuery();

				}
			}
			catch(Exception e)
			{
				csError = e.Message;
				// An exception with an empty message still leaves readable error text.
				if ( csError == string.Empty )
				{
					csError = "Error creating system column layouts.";
				}
				bReturn = false;
			}
			finally
			{
				// The connection is closed on success and failure alike.
				m_oConn.Close();
			}

			return bReturn;
		}

		/// <summary>
		/// Returns the first matching folder's id, or -1 when none is found; items are deleted only
		/// when an id above 0 was found.
		/// </summary>
		private int DeleteSystemNamedViews()
		{
			int nSystemFolderId = -1;

			OleDbCommand cmdReadSystemFolder = new System.Data.OleDb.OleDbCommand("select Id from workspaceNode where ObjectId is null and (UserId = '-1' or UserId = '-2') and ParentId = (select Id from workspaceNode where FolderType = " + (int)EnumObjectType.Root + " AND ParentId = 0)");
			cmdReadSystemFolder.Connection = m_oConn;
			cmdReadSystemFolder.CommandType = CommandType.Text;

			OleDbDataReader readerFolders = null;
			try
			{
				readerFolders = cmdReadSystemFolder.ExecuteReader();
				while( readerFolders.Read() )
				{
					nSystemFolderId = Int32.Parse(readerFolders[0].ToString());
					break;
				}
			}
			catch ( Exception ex )
			{
				throw ex;
			}
			finally
			{
				if ( readerFolders != null )
				{
					readerFolders.Close();
					readerFolders = null;
				}
			}
	
			ArrayList oLayouts = new ArrayList();
			if ( nSystemFolderId > 0 )
			{
				// The same command object is reused with new text, and only direct children with
				// those UserIds are collected.
				cmdReadSystemFolder.CommandText = "select Id from workspaceNode where ParentId =" + nSystemFolderId.ToString() + " and (UserId = '-1' or UserId = '-2')";
				try
				{
					// All ids are read and the reader is closed before any delete runs, so the
					// deletes never share the connection with an open reader.
					readerFolders = cmdReadSystemFolder.ExecuteReader();
					while( readerFolders.Read() )
					{
						oLayouts.Add(Int32.Parse(readerFolders[0].ToString()));
					}
				}
				catch ( Exception ex )
				{
					throw ex;
				}
				finally
				{
					if ( readerFolders != null )
					{
						readerFolders.Close();
						readerFolders = null;
					}

				}
	
				for(int n = 0; n < oLayouts.Count; n++)
				{
					OleDbCommand cmdDeleteItem = new OleDbCommand("WS_Item_Delete", m_oConn);
					cmdDeleteItem.CommandType = CommandType.StoredProcedure;
					OleDbParameter	paramDeleteItem;
					paramDeleteItem = cmdDeleteItem.Parameters.Add("@ItemId", OleDbType.Integer);
					paramDeleteItem.Value = (int)oLayouts[n];
					cmdDeleteItem.ExecuteNonQuery();
				}
			}

			return nSystemFolderId;
		}

		/// <summary>
		/// Holds the message of the last failed Start, or an empty string after a successful one.
		/// </summary>
		public string Error
		{
			get { return csError; }
		}
	}
}
