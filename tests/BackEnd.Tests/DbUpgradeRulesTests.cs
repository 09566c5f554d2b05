/*
 * Tests the rules behind the upgrade wizard's jobs without a database: subclasses return a set
 * installed schema version, and DbSQLServer objects are made without running their constructor.
 * Private script helpers are reached by reflection. The metadata tests connect SasMetadataManager
 * by this machine's host name to the server that ObjectFactory serves from its XML data file. They
 * then read the stored objects back to see what the migration wrote.
 */
using System;
using System.Collections;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using dbupgrade;
using SASOMI;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The rules the wizard's jobs rest on: the version checks of the upgrade, the server login
	/// checks of Finish, and the metadata steps of the user migration against the stand-in server.
	/// </summary>
	public class DbUpgradeRulesTests
	{
		/// <summary>
		/// The repository the migration writes to and the checks read back from.
		/// </summary>
		const string Foundation = "A0000001.A5FOUND1";

		/// <summary>The wizard as the metadata steps' parent; its message boxes are recorded.</summary>
		private class Parent : ServerWizard
		{
			/// <summary>
			/// The text of each message box the wizard would have shown; the migration test expects
			/// it to stay empty.
			/// </summary>
			public readonly ArrayList Messages = new ArrayList();

			protected override DialogResult ShowMessage(string strText, MessageBoxButtons buttons, MessageBoxIcon icon)
			{
				Messages.Add(strText);
				return DialogResult.OK;
			}
		}

		private class InstalledOracle : DbOracle
		{
			public DbVersion Installed = new DbVersion();
			public InstalledOracle(DbSettings settings) : base(ref settings) { }
			/// <summary>
			/// Every category gets the same version, which each case sets before calling Upgrade.
			/// </summary>
			public override DbVersion GetSchemaVersion(DbLocals.EDbCategory eType) { return Installed; }
		}

		private class InstalledSQLServer : DbSQLServer
		{
			public DbVersion Installed = new DbVersion();
			public override DbVersion GetSchemaVersion(DbLocals.EDbCategory eType) { return Installed; }
		}

		[Fact]
		public void UpgradeRefusesASchemaNewerThanShippedAndLeavesTheShippedOneAlone()
		{
			InstalledOracle oracle = new InstalledOracle(new DbOracleSettings());
			// DbSQLServer's constructor opens Mono's OleDb, which throws, so it is made without it.
			InstalledSQLServer sqlServer = (InstalledSQLServer)FormatterServices.GetUninitializedObject(typeof(InstalledSQLServer));
			// A field initializer does not run on an object made without its constructor, so
			// Installed is created here.
			sqlServer.Installed = new DbVersion();
			foreach (Db db in new Db[] { oracle, sqlServer })
			{
				// 1.51 is newer than the shipped 1.50 in its minor part, and 2.0 in its major
				// part; both must be refused by both database types.
				foreach (int[] newer in new[] { new[] { 1, 51 }, new[] { 2, 0 } })
				{
					oracle.Installed.SetVersion(newer[0], newer[1]);
					sqlServer.Installed.SetVersion(newer[0], newer[1]);
					Assert.Equal(DbLocals.ERR_DATABASE_HAS_LATER_VERSION, Assert.Throws<DbSetupException>(() => db.Upgrade()).Message);
				}
			}

			// An older major is upgraded whatever its minor: SQL Server goes on to the database.
			sqlServer.Installed.SetVersion(0, 99);
			// Record.Exception gives null when nothing is thrown, hence the ?. operator. The test
			// passes on success or on any other failure, showing only that the version check let
			// 0.99 through.
			Assert.NotEqual(DbLocals.ERR_DATABASE_HAS_LATER_VERSION, Record.Exception(() => sqlServer.Upgrade())?.Message);

			// The shipped version is left alone; an older one goes on to record the new version,
			// which needs OleDb.
			oracle.Installed.SetVersion(1, 50);
			oracle.Upgrade();
			oracle.Installed.SetVersion(1, 49);
			Assert.Throws<NotImplementedException>(() => oracle.Upgrade());
		}

		[Fact]
		public void AStepRunsOnlyPastTheVersionTheDatabaseRecords()
		{
			DbVersion recorded = new DbVersion(1, 47), step = new DbVersion();

			step.SetVersion(1, 48);
			Assert.True(step > recorded);
			step.SetVersion(1, 47);
			Assert.False(step > recorded);
			// == compares the values of two separate instances, so a step at the recorded version
			// does not count as later.
			Assert.True(step == recorded);
			step.SetVersion(1, 46);
			Assert.False(step > recorded);
		}

		[Fact]
		public void UpgradeScriptLinesDropTheirCommentsAndOnlyTheServerRoleCallWaitsForTheTransaction()
		{
			DbSQLServer sqlServer = (DbSQLServer)FormatterServices.GetUninitializedObject(typeof(DbSQLServer));
			Func<string, object[]> removeComments = line =>
			{
				object[] args = { line };
				// RemoveComments takes its line by reference: after the call, args[0] holds the
				// changed line, and the result tells whether the comment was closed.
				bool bClosed = (bool)typeof(DbSQLServer).GetMethod("RemoveComments", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sqlServer, args);
				return new object[] { bClosed, args[0] };
			};
			Func<string, bool> friendly = line =>
				(bool)typeof(DbSQLServer).GetMethod("IsTransactionFriendly", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sqlServer, new object[] { line });

			// An inline comment is cut out and the spaces on both sides of it stay, leaving two.
			Assert.Equal(new object[] { true, "SELECT 1  FROM t" }, removeComments("SELECT 1 /* one */ FROM t"));
			// A comment that is left open cuts the rest of the line, and the call returns false.
			Assert.Equal(new object[] { false, "SELECT 1 " }, removeComments("SELECT 1 /* runs on"));
			Assert.Equal(new object[] { true, "GO" }, removeComments("GO"));
			Assert.True(friendly("GO"));
			Assert.True(friendly("CREATE TABLE t (x int)"));
			// GO and CREATE TABLE may run inside the transaction; adding a server role member may
			// not.
			Assert.False(friendly("sp_addsrvrolemember 'abm', 'bulkadmin'"));
		}

		[Fact]
		public void FinishRefusesADomainServerLoginAndAnEmptyLoginOrPassword()
		{
			DbSQLServerSettings settings = new DbSQLServerSettings();
			settings.ServerName = "DBHOST";
			settings.ServerLogin = @"CORP\sa";
			// A backslash in the login is refused first, then an empty login, then a missing
			// password; each message has its <<>> filled with the empty value.
			Assert.Equal(DbLocals.ERR_STR_INVALID_DOMAIN_USER, Assert.Throws<DbSetupException>(() => settings.ValidateServerLogin()).Message);
			settings.ServerLogin = "";
			Assert.Equal(DbLocals.ERR_STR_INVALID_SERVER_LOGIN_NAME.Replace("<<>>", ""), Assert.Throws<DbSetupException>(() => settings.ValidateServerLogin()).Message);
			settings.ServerLogin = "sa";
			Assert.Equal(DbLocals.ERR_STR_INVALID_SERVER_LOGIN_PWD.Replace("<<>>", ""), Assert.Throws<DbSetupException>(() => settings.ValidateServerLogin()).Message);
		}

		private static SasMetadataManager Connect(ServerWizard parent, string strRepository)
		{
			// This machine's host name passes ObjectFactory's machine check, and sasadm with
			// Metadata1 is checked against the data file's users.
			SasMetadataManager meta = new SasMetadataManager(parent, new SasServerDef(Dns.GetHostName(), 8561, 0, "sasadm", "Metadata1"));
			// The second value turns up later as the authentication domain of the logins the
			// migration makes.
			meta.SetUserSelection(strRepository, "A5FOUND1.AK000001");
			Assert.True(meta.Open());
			return meta;
		}

		[Fact]
		public void RepositorySettingsGiveTheCubeFolderTheServerTypeAndTheUmbrellaGroup()
		{
			using (Parent parent = new Parent())
			{
				SasMetadataManager foundation = Connect(parent, Foundation);
				SasMetadataManager project = Connect(parent, "A0000001.A5PROJ01");

				Assert.Equal("/Shared Data/ABM/Cubes", foundation.GetDefaultMetadataPathForCubes());
				Assert.True(foundation.AreWeUsingSASOLAP());
				// The project repository gives no cube folder and a false AreWeUsingSASOLAP, and
				// it has no ABMGroup, so loading its group information throws.
				Assert.Equal("", project.GetDefaultMetadataPathForCubes());
				Assert.False(project.AreWeUsingSASOLAP());
				Assert.Equal("Unable to locate ABMGroup.", Assert.Throws<Exception>(() => project.LoadGroupInfo()).Message);

				// Connect failed: an upgrade then runs without the metadata server.
				SasMetadataManager offline = new SasMetadataManager(parent, new SasServerDef("no-such-machine.invalid", 8561, 0, "sasadm", "Metadata1"));
				// Open reports failure instead of throwing, and the getters then give the same
				// empty answers as a repository without these settings.
				Assert.False(offline.Open());
				Assert.Equal("", offline.GetDefaultMetadataPathForCubes());
				Assert.False(offline.AreWeUsingSASOLAP());
			}
		}

		[Fact]
		public void MigrationFindsOrCreatesGroupsRolesAndPersonsAndJoinsThem()
		{
			using (Parent parent = new Parent())
			{
				SasMetadataManager meta = Connect(parent, Foundation);
				// Groups are keyed by number: 4 and 5 are ordinary groups, and the negative keys
				// are the member groups of the three roles. Each role is keyed by its
				// ABMOperationalRole value, 1 to 3.
				Hashtable groups = new Hashtable(), roles = new Hashtable(), users = new Hashtable();
				groups[4] = new GroupInfo("sasusers");
				groups[5] = new GroupInfo("Activity-Based Management - Finance");
				// Administer, Create Models and View Models, as the data file numbers them.
				string[] actions = { "A5FOUND1.AG000003", "A5FOUND1.AG000001", "A5FOUND1.AG000002" };
				for (int i = 1; i <= 3; i++)
				{
					groups[-i] = new GroupInfo("Group " + i);
					roles[(ABMOperationalRole)i] = new RoleInfo("Role " + i);
				}
				UserInfo user = new UserInfo("S-1-5-21-7", @"CORP\JSmith");
				// The user belongs to the Finance group and to the member group of role 2.
				user.listABMGroupIds.AddRange(new[] { 5, -2 });
				users[9] = user;

				// The calls run in the order in which later steps use earlier ids: the roles take
				// the groups' metaGroupId, and the associations take the users' personId.
				meta.LoadGroupInfo();
				meta.FindOrCreateGroups(groups);
				meta.FindOrCreateRoles(roles, groups);
				meta.FindOrCreateUsers(users);
				meta.AssociateUsersWithGroups(users, groups);

				// What the server now holds, read on the manager's own connection.
				IOMI omi = (IOMI)typeof(SasMetadataManager).GetField("omi", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(meta);
				Func<string, string, XmlElement> stored = (type, id) =>
				{
					string strXml;
					omi.GetMetadataObjects(Foundation, type, out strXml, "SAS", 0, "");
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(strXml);
					return (XmlElement)doc.SelectSingleNode("//" + type + "[@Id='" + id + "']");
				};
				Func<string, XmlElement> find = id => stored("IdentityGroup", id);

				// sasusers comes back with the fixed id A5FOUND1.A1000002, while Finance gets
				// whatever id was assigned, so that id is read from its GroupInfo.
				Assert.Equal("A5FOUND1.A1000002", ((GroupInfo)groups[4]).metaGroupId);
				string strFinance = ((GroupInfo)groups[5]).metaGroupId;
				// The new Finance group is placed inside A5FOUND1.A1000001, which the user also
				// ends up in below.
				Assert.Equal("A5FOUND1.A1000001", find(strFinance).SelectSingleNode("IdentityGroups/IdentityGroup/@ObjRef").Value);
				for (int i = 1; i <= 3; i++)
				{
					XmlElement role = find(((RoleInfo)roles[(ABMOperationalRole)i]).metaRoleId);
					Assert.Equal("Role", role.GetAttribute("PublicType"));
					Assert.Equal(((GroupInfo)groups[-i]).metaGroupId, role.SelectSingleNode("MemberIdentities/IdentityGroup/@ObjRef").Value);
					// Each role gets the same Permission, plus the ApplicationAction listed for it
					// in actions.
					Assert.Equal("A5FOUND1.AF000001", role.SelectSingleNode(".//Permission/@ObjRef").Value);
					Assert.Equal(actions[i - 1], role.SelectSingleNode(".//ApplicationAction/@ObjRef").Value);
				}
				// The person must be a member of both its groups and of A5FOUND1.A1000001 as well.
				foreach (string strGroup in new[] { strFinance, ((GroupInfo)groups[-2]).metaGroupId, "A5FOUND1.A1000001" })
					Assert.Equal(user.personId, find(strGroup).SelectSingleNode("MemberIdentities/Person/@ObjRef").Value);
				XmlNode login = stored("Person", user.personId).SelectSingleNode("Logins/Login");
				// The login is stored in lower case.
				Assert.Equal(@"corp\jsmith", login.Attributes["UserID"].Value);
				Assert.Equal("A5FOUND1.AK000001", login.SelectSingleNode("Domain/AuthenticationDomain/@ObjRef").Value);
				// A name with a quote is searched for as it is, and its person is then made.
				Hashtable quoted = new Hashtable();
				quoted[10] = new UserInfo("S-1-5-21-8", @"CORP\O'Brien");
				// A quote in the name goes through the search unchanged, and the person is made
				// with the name in lower case.
				meta.FindOrCreateUsers(quoted);
				Assert.Equal(@"corp\o'brien", stored("Person", ((UserInfo)quoted[10]).personId).GetAttribute("Name"));
				Assert.Empty(parent.Messages);
			}
		}
	}
}
