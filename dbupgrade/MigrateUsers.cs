/*
 * Moves users and groups from an ABM admin database into a SAS metadata server and then rewrites
 * the model database so its permissions and workspace nodes refer to metadata ids. Start opens one
 * admin connection and fills three shared hashtables in a fixed order: users keyed by database id,
 * groups keyed by role id plus three reserved negative keys, and their memberships. Then it hands
 * the tables to the metadata manager. Group and user ids there are expected to be filled in place
 * before UpdateModelDatabase reads them. Any failure appends a status line to the wizard and is
 * rethrown, and the admin connection is always closed.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Security.Principal;

namespace dbupgrade
{
    public class MigrateUsers
    {
        /// <summary>
        /// Admin connection opened in Start and shared by all the Get* readers. It is null outside
        /// a Start call.
        /// </summary>
        OleDbConnection m_oConn = null;
        ServerWizard parentWindow = null;

        string m_csAdminConnection = "";
        string m_csModelConnection = "";
        /// <summary>
        /// The user and group tables are keyed by boxed int ids; the role table is keyed by
        /// ABMOperationalRole values.
        /// </summary>
        Hashtable abmUsers = new Hashtable();
        Hashtable abmGroups = new Hashtable();
        Hashtable abmRoles = new Hashtable();
        string ABM_ADMIN_GROUP = "Activity-Based Management Administrators";
        string ABM_MODELER_GROUP = "Activity-Based Management Modelers";
        string ABM_BUSINESS_USER_GROUP = "Activity-Based Management Viewers";

        string ABM_ADMIN_GROUP_ROLE = "Activity-Based Management: Administration";
        string ABM_MODELER_GROUP_ROLE = "Activity-Based Management: Create Models";
        string ABM_BUSINESS_USER_GROUP_ROLE = "Activity-Based Management: View Models";
        /// <summary>
        /// Prefixed to each organization role name to form its metadata group name.
        /// </summary>
        string ABM_USER_GROUP_PREFIX = "Activity-Based Management - ";
        

        /// <summary>
        /// Takes both connection strings once here; nothing connects until Start.
        /// </summary>
        public MigrateUsers(ServerWizard parent, DbSettings dbSettings)
        {
            parentWindow = parent;
            m_csAdminConnection = dbSettings.GetAdminConnectionString();
            m_csModelConnection = dbSettings.GetModelConnectionString();
        }

        /// <summary>
        /// The order matters: groups must be loaded before associations, because the association
        /// readers look up groups and users by id, and the metadata calls expect all four tables to
        /// be filled.
        /// </summary>
        public void Start(SasMetadataManager metaServer)
        {
            try
            {
                m_oConn = new OleDbConnection();
                m_oConn.ConnectionString = m_csAdminConnection;
                m_oConn.Open();

                GetUsersFromDatabase();
                GetGroupsFromDatabase();
                GetUserGroupAssociation();
                GetOperationalRoleAssociation();
                metaServer.LoadGroupInfo();
                metaServer.FindOrCreateGroups(abmGroups);
                metaServer.FindOrCreateRoles(abmRoles, abmGroups);
                metaServer.FindOrCreateUsers(abmUsers);
                metaServer.AssociateUsersWithGroups(abmUsers, abmGroups);

                UpdateModelDatabase();
            }
            catch (Exception ex)
            {
                parentWindow.AppendStatus("Problem with migrating users and groups");
                // The status line is added before the exception goes on to the caller; the finally
                // block still closes the connection.
                throw ex;
            }
            finally
            {
                if (m_oConn != null)
                {
                    m_oConn.Close();
                    m_oConn = null;
                }
            }
        }

        private void GetUsersFromDatabase()
        {
            abmUsers.Clear();
            OleDbDataReader oRS = null;
            
            try
            {
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = m_oConn;

                string sql = "select Id, NTUserSID from OrosUser";
                cmd.CommandText = sql;
                oRS = cmd.ExecuteReader();
                while (oRS.Read())
                {
                    // A non-numeric Id throws FormatException, which ends the whole migration
                    // through Start's catch.
                    int iId = Int32.Parse(oRS[0].ToString());    
                    string userSid = oRS[1].ToString();
                    try
                    {
                        // A malformed SID or one that no longer maps to an account throws, and the
                        // user is left out of abmUsers.
                        string userName = new SecurityIdentifier(userSid).Translate(typeof(NTAccount)).ToString();
                        abmUsers[iId] = new UserInfo(userSid, userName);
                    }
                    catch (Exception)
                    {
                        // skipping users whose SID cannot be resolved
                    }
                }
            }
            finally
            {
                if (oRS != null)
                {
                    oRS.Close();
                }
            }
        }

        private void GetGroupsFromDatabase()
        {
            abmGroups.Clear();
            OleDbDataReader oRS = null;

            try
            {
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = m_oConn;

                string sql = "select Id, Name from OrganizationRole";
                cmd.CommandText = sql;
                oRS = cmd.ExecuteReader();
                while (oRS.Read())
                {
                    int groupId = Int32.Parse(oRS[0].ToString());
                    string group = oRS[1].ToString();
                    // A role named Finance with Id 7 becomes abmGroups[7] named "Activity-Based
                    // Management - Finance".
                    abmGroups[groupId] = new GroupInfo(ABM_USER_GROUP_PREFIX + group);
                }
                // Negative keys hold the three fixed groups; GetOperationalRoleAssociation relies
                // on them being present.
                abmGroups[-1] = new GroupInfo(ABM_ADMIN_GROUP);
                abmGroups[-2] = new GroupInfo(ABM_MODELER_GROUP);
                abmGroups[-3] = new GroupInfo(ABM_BUSINESS_USER_GROUP);
            }
            finally
            {
                if (oRS != null)
                {
                    oRS.Close();
                }
            }
        }

        private void GetUserGroupAssociation()
        {
            OleDbDataReader oRS = null;

            try
            {
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = m_oConn;
                string sql = "select OrgRoleId, UserId from OrganizationRoleUser";
                cmd.CommandText = sql;
                oRS = cmd.ExecuteReader();
                while (oRS.Read())
                {
                    int groupId = Int32.Parse(oRS[0].ToString());
                    int userId = Int32.Parse(oRS[1].ToString());
                    // Each side is recorded on its own: a skipped user still appears in its
                    // group's user id list.
                    if (abmGroups.Contains(groupId))
                    {
                        ((GroupInfo)abmGroups[groupId]).listABMUserIds.Add(userId);
                    }
                    if (abmUsers.Contains(userId))
                    {
                        ((UserInfo)abmUsers[userId]).listABMGroupIds.Add(groupId);
                    }
                }
                // The three role entries are set on every call, whatever rows were read.
                abmRoles[ABMOperationalRole.eRoleAdmin] = new RoleInfo(ABM_ADMIN_GROUP_ROLE);
                abmRoles[ABMOperationalRole.eRoleModeler] = new RoleInfo(ABM_MODELER_GROUP_ROLE);
                abmRoles[ABMOperationalRole.eRoleBusinessUser] = new RoleInfo(ABM_BUSINESS_USER_GROUP_ROLE);
            }
            finally
            {
                if (oRS != null)
                {
                    oRS.Close();
                }
            }
        }

        private void GetOperationalRoleAssociation()
        {
            OleDbDataReader oRS = null;

            try
            {
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = m_oConn;
                string sql = "select OpRoleId, UserId from OperationalRoleUser";
                cmd.CommandText = sql;
                oRS = cmd.ExecuteReader();
                while (oRS.Read())
                {
                    // Negating the operational role id picks the fixed group, so OpRoleId 2
                    // becomes key -2, the modeler group; any other value finds no group.
                    int groupId = -Int32.Parse(oRS[0].ToString());
                    int userId = Int32.Parse(oRS[1].ToString());
                    ((GroupInfo)abmGroups[groupId]).listABMUserIds.Add(userId);
                    if (abmUsers.Contains(userId))
                    {
                        ((UserInfo)abmUsers[userId]).listABMGroupIds.Add(groupId);
                    }
                }
            }
            finally
            {
                if (oRS != null)
                {
                    oRS.Close();
                }
            }
        }

        /// <summary>
        /// Opens its own model connection. It runs after the metadata calls so that metaGroupId and
        /// personId hold the new ids.
        /// </summary>
        private void UpdateModelDatabase()
        {
            OleDbConnection oModelConn = null;
            try
            {
                oModelConn = new OleDbConnection();
                oModelConn.ConnectionString = m_csModelConnection;
                oModelConn.Open();

                string updatePermissions = "update WorkspacePermissions set GroupId = ? where GroupId = ?";
                string updateWorkspaceNodes = "update WorkspaceNode set UserId = ? where UserId = ?";
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = oModelConn;

                foreach (System.Collections.DictionaryEntry entry in abmGroups)
                {
                    GroupInfo groupInfo = (GroupInfo)entry.Value;
                    int abmGroupId = (int)entry.Key;
                    string metaGroupId = groupInfo.metaGroupId;

                    // Groups whose metaGroupId is still empty are skipped; a null value passes
                    // this check and is written as an empty string.
                    if (metaGroupId != "")
                    {
                        cmd.CommandText = updatePermissions;
                        cmd.Parameters.Clear();
                        // OleDb binds ? placeholders by position, so the new id must be added
                        // before the old one whatever the names say.
                        cmd.Parameters.AddWithValue("@newGroupId", metaGroupId ?? "");
                        cmd.Parameters.AddWithValue("@oldGroupId", abmGroupId.ToString());
                        cmd.ExecuteNonQuery();
                    }
                }

                // Users are rewritten even when personId is empty, which sets their nodes' UserId
                // to an empty string.
                foreach (System.Collections.DictionaryEntry entry in abmUsers)
                {
                    UserInfo userInfo = (UserInfo)entry.Value;
                    int abmUserId = (int)entry.Key;
                    string metaUserId = userInfo.personId;

                    cmd.CommandText = updateWorkspaceNodes;
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@newUserId", metaUserId ?? "");
                    cmd.Parameters.AddWithValue("@oldUserId", abmUserId.ToString());
                    cmd.ExecuteNonQuery();

                    // Runs after the UserId rewrite, so the folder is found by the new metadata
                    // id.
                    DeleteMyShortcutsFolderForUser(cmd, metaUserId);
                }
            }
            finally
            {
                if (oModelConn != null)
                {
                    oModelConn.Close();
                }
            }
        }

        /// <summary>
        /// Finds the user's lowest-Id root folder of type 10 and deletes that one row. If none
        /// matches, id stays 0 and the delete targets Id 0.
        /// </summary>
        private void DeleteMyShortcutsFolderForUser(OleDbCommand oCmd, string strUserId)
        {
            int id = 0;
            string sWhere = " WHERE FolderType=10 AND ParentId=0 " + " AND UserId=?";
            oCmd.CommandText = "SELECT Id FROM WorkspaceNode " + sWhere + " ORDER BY Id";
            oCmd.Parameters.Clear();
            oCmd.Parameters.AddWithValue("@userId", strUserId ?? "");
            OleDbDataReader oRS = oCmd.ExecuteReader();
            if (oRS.Read())
            {
                id = int.Parse(oRS[0].ToString());
            }
            // The reader must be closed before the same command runs the delete on this
            // connection.
            oRS.Close();
            oCmd.Parameters.Clear();
            oCmd.CommandText = "DELETE FROM WorkspaceNode WHERE Id=" + id.ToString();
            oCmd.ExecuteNonQuery();
        }
	}

    /// <summary>
    /// One migrated user; the user name is stored in lower case.
    /// </summary>
    public class UserInfo
    {
        public string userName = "";
        public string userSID = "";
        /// <summary>
        /// New metadata person id, later written into WorkspaceNode.UserId.
        /// </summary>
        public string personId = "";
        public ArrayList listABMGroupIds = new ArrayList();
        public ArrayList listABMRoleIds = new ArrayList();
    
        public UserInfo(string userSID, string userName)
        {
            this.userSID = userSID;
            this.userName = userName.ToLower();
            this.personId = "";
        }
    }

    public class GroupInfo
    {
        public string groupName = "";
        /// <summary>
        /// An empty value makes UpdateModelDatabase skip this group.
        /// </summary>
        public string metaGroupId = "";
        public ArrayList listABMUserIds = new ArrayList();

        public GroupInfo(string groupName)
        {
            this.groupName = groupName;
        }
    }

    public class RoleInfo
    {
        public string roleName = "";
        public string metaRoleId = "";
        public ArrayList listABMUserIds = new ArrayList();

        public RoleInfo(string roleName)
        {
            this.roleName = roleName;
        }
    }
}
