/*
 * Rewrites stored column-layout definitions and then renames a clashing folder. Every
 * workspaceObject row of type 8 has its Definition XML parsed. Each PeriodId or ScenarioId element
 * becomes a PeriodRef or ScenarioRef element holding the Refnum from the matching definition
 * table. Each attribute-typed SourceId gets Reference and Type attributes from the model's
 * attribute table. The changed rows go back through one adapter Update, and then a "System" folder
 * directly under the root is renamed to the first free "SystemN" name. Start opens the one
 * connection all helpers share, closes it afterward, and shows errors in message boxes.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Xml;

namespace dbupgrade
{
	public class ColumnLayoutUpgrade
	{
		/// <summary>
		/// Shared by every helper; it is opened only inside Start and is null outside a Start call.
		/// </summary>
		private OleDbConnection m_oConn;
		private string			m_strConnection;

		public ColumnLayoutUpgrade( string strConnection )
		{
			m_oConn = null;
			m_strConnection = strConnection;
		}

		public void Start()
		{
			// A connection left from an earlier run is closed before a new one is made.
			if ( m_oConn != null ) 
			{
				m_oConn.Close();
				m_oConn = null;
			}
			m_oConn = new OleDbConnection();
			m_oConn.ConnectionString = m_strConnection;

			// FixLayouts catches its own errors, so a failed layout pass still lets the folder
			// rename run.
			try
			{
				m_oConn.Open();
				FixLayouts();
				RenameSystemFolder();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
			finally
			{
				// Runs on success and failure alike, so the next Start always begins from a null
				// connection.
				if ( m_oConn != null ) 
				{
					m_oConn.Close();
					m_oConn = null;
				}
			}
		}

		private void FixLayouts()
		{
			string strSQL = "select Id, DefaultModelId, Definition from workspaceObject where type = 8";
			OleDbDataAdapter da = new OleDbDataAdapter(strSQL, m_oConn);
			// AddWithKey also loads column schema, which supplies the Definition MaxLength used to
			// size the update parameter.
			da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
			DataSet ds = new DataSet();

			try
			{
				da.Fill(ds);
				// OleDb parameters bind by position, so Definition must be added before Id to
				// match the two question marks.
				OleDbCommand updateCommand = new OleDbCommand("update workspaceObject set Definition = ? where Id = ?", m_oConn);
				updateCommand.Parameters.Add("@Definition", OleDbType.VarChar, ds.Tables[0].Columns["Definition"].MaxLength, "Definition");
				updateCommand.Parameters.Add("@Id", OleDbType.Integer, 4, "Id");
				da.UpdateCommand = updateCommand;
				int nCount = ds.Tables[0].Rows.Count;
				for(int nRowIndex = 0; nRowIndex < nCount; nRowIndex++)
				{
					DataRow dsRow = ds.Tables[0].Rows[nRowIndex];
					string strDefinition = dsRow["Definition"].ToString();
					// The casts need non-null integers; a DBNull throws, and the catch below then
					// skips the whole batch.
					int nModelId = (int)dsRow["DefaultModelId"];
					int nViewId = (int)dsRow["Id"];


					XmlDataDocument oDoc = new XmlDataDocument();
					// Definition text that is not well-formed XML throws here, which also ends the
					// loop before any row is saved.
					oDoc.LoadXml(strDefinition);

					FixColumnLayoutsForPeriodScenario("Period", oDoc);
					FixColumnLayoutsForPeriodScenario("Scenario", oDoc);
					FixColumnLayoutsForAttributes(nModelId, oDoc);

					// Assigning the field marks the row as modified, so da.Update sends it through
					// the update command.
					dsRow["Definition"] = oDoc.InnerXml;
				}

				// Update runs once, after every row is transformed, so an exception anywhere
				// earlier leaves the table untouched.
				if ( nCount > 0 )
				{
					da.Update(ds);
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Replaces each {itemType}Id element with an empty {itemType}Ref element, then fills the
		/// ones whose id was positive. For "Period", PeriodId 12 becomes a PeriodRef holding the
		/// Refnum of row 12 in PeriodDefinition. An id of 0 or below leaves the PeriodRef empty.
		/// </summary>
		private void FixColumnLayoutsForPeriodScenario( string itemType, XmlDataDocument oDoc )
		{
			ArrayList oIdList = new ArrayList();
			ArrayList oNodeList = new ArrayList();
			string nodeName = itemType + "Id";
			XmlNodeList oNodes = oDoc.GetElementsByTagName(nodeName);
			// GetElementsByTagName returns a live list that shrinks on each replacement, so
			// walking from the end keeps the remaining indices valid.
			for( int nIndex = oNodes.Count - 1; nIndex >= 0; nIndex-- )
			{
				int nId = Int32.Parse(oNodes[nIndex].InnerText);
				XmlNode oParent = oNodes[nIndex].ParentNode;

				XmlElement oNewElement = oDoc.CreateElement(itemType + "Ref");
				oParent.ReplaceChild(oNewElement, oNodes[nIndex]);

				// oIdList and oNodeList stay parallel: entry i of one belongs to entry i of the
				// other.
				if ( nId > 0 )
				{
					oIdList.Add(nId);
					oNodeList.Add(oNewElement);
				}
			}

			if ( oIdList.Count > 0 )
			{
				// Ids go into the IN list as plain numbers, so ids 12 and 7 give "where Id in (
				// 12, 7 )".
				string strSQL = "select Id, Refnum from " + itemType + "Definition where Id in ( ";
				for(int nIndex = 0; nIndex < oIdList.Count; nIndex++)
				{
					strSQL += oIdList[nIndex];
					if ( nIndex < oIdList.Count - 1 )
					{
						strSQL += ", ";	
					}
				}
				strSQL += " )";

				OleDbCommand selectCmd = new System.Data.OleDb.OleDbCommand();
				selectCmd.Connection = m_oConn;
				selectCmd.CommandText = strSQL;
				OleDbDataReader reader = null;
				try
				{
					reader = selectCmd.ExecuteReader();
					while( reader.Read() )
					{
						string strId = reader["Id"].ToString();
						string strRef = reader["Refnum"].ToString();
						// Every new element with a matching id receives the Refnum, so duplicate
						// ids are all filled; an id with no row stays empty.
						for( int nIndex = 0; nIndex < oIdList.Count; nIndex++ )
						{
							if( strId == oIdList[nIndex].ToString())
							{
								((XmlElement)oNodeList[nIndex]).InnerText = strRef;
							}
						}
					}
				}
				finally
				{
					if ( reader != null )
					{
						reader.Close();
					}
				}
			}
		}

		/// <summary>
		/// Models with id 0 or less are skipped, since the attribute table name is built from the
		/// model id.
		/// </summary>
		private void FixColumnLayoutsForAttributes( int nModelId, XmlDataDocument oDoc )
		{
			if ( nModelId <= 0 )
			{
				return;
			}

			ArrayList oIdList = new ArrayList();
			ArrayList oNodeList = new ArrayList();
			XmlNodeList oNodes = oDoc.GetElementsByTagName("SourceId");
			for( int nIndex = oNodes.Count - 1; nIndex >= 0; nIndex-- )
			{
				// Every SourceId needs a SourceType attribute and integer text; otherwise parsing
				// throws and the whole layout batch is abandoned.
				int nType = Int32.Parse(oNodes[nIndex].Attributes["SourceType"].Value);
				int nId = Int32.Parse(oNodes[nIndex].InnerText);

				if ( nType == (int)EnumEntityStructureType.Attribute && nId > 0 )
				{
					oIdList.Add(nId);
					oNodeList.Add(oNodes[nIndex]);

					// The id is set to -1 before the lookup, so the Reference and Type attributes
					// added below become the only link to the attribute.
					oNodes[nIndex].InnerText = "-1";
				}
			}

			if ( oIdList.Count > 0 )
			{
				// The table name is M plus the model id, so model 3 queries M3_Attribute.
				string strSQL = "select Id, Refnum, Type from M" + nModelId.ToString() + "_Attribute where Id in ( ";
				for(int nIndex = 0; nIndex < oIdList.Count; nIndex++)
				{
					strSQL += oIdList[nIndex].ToString();
					if ( nIndex < oIdList.Count - 1 )
					{
						strSQL += ", ";	
					}
				}
				strSQL += " )";

				OleDbCommand selectCmd = new System.Data.OleDb.OleDbCommand();
				selectCmd.Connection = m_oConn;
				selectCmd.CommandText = strSQL;
				OleDbDataReader reader = null;
				try
				{
					reader = selectCmd.ExecuteReader();
					while( reader.Read() )
					{
						int nId = Int32.Parse(reader["Id"].ToString());
						string strRef = reader["Refnum"].ToString();
						string strType = reader["Type"].ToString();
						for( int nIndex = 0; nIndex < oIdList.Count; nIndex++ )
						{
							// oIdList holds boxed ints, and unboxing makes this a comparison by
							// value.
							if( nId == (int)oIdList[nIndex])
							{
								XmlElement oNode = (XmlElement)oNodeList[nIndex];
								oNode.SetAttribute("Reference", strRef);
								oNode.SetAttribute("Type", strType);
							}
						}
					}
				}
				catch( Exception e )
				{
					// The ids are already reset to -1, so the layouts must not be written back:
					// FixLayouts shows the error and updates nothing.
					throw e;
				}
				finally
				{
					if ( reader != null )
					{
						reader.Close();
					}
				}
			}
		}

		/// <summary>
		/// Looks for a folder (ObjectId null) named "System" with UserId of at least 0 whose parent
		/// is the root node, found by FolderType and ParentId 0. Only the first matching row is
		/// renamed.
		/// </summary>
		private void RenameSystemFolder()
		{
			string strSQL = "select Id, ParentId, Name from workspaceNode where ObjectId is null and Name = 'System' and UserId >= 0 and ParentId = (select Id from workspaceNode where FolderType = " + (int)EnumObjectType.Root + " AND ParentId = 0)";
			OleDbDataAdapter da = new OleDbDataAdapter(strSQL, m_oConn);
			da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
			DataSet ds = new DataSet();

			try
			{
				da.Fill(ds);
				if ( ds.Tables[0].Rows.Count > 0 )
				{
					OleDbCommand updateCommand = new OleDbCommand("update workspaceNode set Name = ? where Id = ?", m_oConn);
					// Although it is named @Definition, this parameter fills the Name placeholder;
					// binding is by position.
					updateCommand.Parameters.Add("@Definition", OleDbType.VarChar, ds.Tables[0].Columns["Name"].MaxLength, "Name");
					updateCommand.Parameters.Add("@Id", OleDbType.Integer, 4, "Id");
					da.UpdateCommand = updateCommand;

					string csParentId = ds.Tables[0].Rows[0]["ParentId"].ToString();
					string csBaseName = "System";
					string csNewName = GetUniqueFolderName(csParentId, csBaseName);
					ds.Tables[0].Rows[0]["Name"] = csNewName;
					da.Update(ds);

					// The message appears only after the update has succeeded.
					MessageBox.Show("The folder named \"System\" under Column Layouts has been renamed to \"" + csNewName + "\"");
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Tries System2, System3 and so on up to System10000, returning the first name with no
		/// folder under the same parent. If every name is taken, the loop ends and System10000 is
		/// returned anyway.
		/// </summary>
		private string GetUniqueFolderName(string csParentId, string strBaseName)
		{
			string strUniqueName = String.Empty;
			for(int n = 2; n <= 10000; n++)
			{
				strUniqueName = strBaseName + n.ToString();

				string strSQL = "select Id from workspaceNode where ObjectId is null and Name = ? and ParentId = ?";
				OleDbCommand selectCmd = new System.Data.OleDb.OleDbCommand();
				selectCmd.Connection = m_oConn;
				selectCmd.CommandText = strSQL;
				selectCmd.Parameters.Add("@Name", OleDbType.VarChar, strUniqueName.Length).Value = strUniqueName;
				// The parent id is passed as the text read from the row and bound as VarChar sized
				// to its length.
				selectCmd.Parameters.Add("@ParentId", OleDbType.VarChar, csParentId == null ? 0 : csParentId.Length).Value = (object)csParentId ?? DBNull.Value;

				OleDbDataReader reader = null;
				try
				{
					reader = selectCmd.ExecuteReader();
					if ( ! reader.HasRows )
					{
						// Leaving the loop keeps this round's name as the result, and the finally
						// still closes the reader.
						break;
					}
				}
				finally
				{
					if ( reader != null )
					{
						reader.Close();
					}
				}
			}

			return strUniqueName;
		}
	}
}
