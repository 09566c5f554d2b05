/*
 * Runs CSSAS's cube jobs on the in-process server of this machine, using the command read from
 * cube_command.xml. Each test gives the command its own database name through InternalName,
 * connects to localhost and builds. It then reads back databases, cubes, states, roles and the
 * error report through the same or a fresh control. The ABMServer collection makes xUnit run these
 * tests one at a time with the collection's other classes, which matters because one test changes
 * the shared server's edition while it runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ABMServer.OLAP;
using ABMServer.XML.CubeCommand;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The cube jobs through CSSAS, as the example joins it, on the example's cube command.
    /// Each test builds its own database on the in-process server of this machine.
    /// </summary>
    [Collection("ABMServer")]
    public class ABMServerCubeJobsTests
    {
        /// <summary>
        /// The users the example command is expected to authorize; GetAuthorizedUsers returns them
        /// joined by a semicolon, in this order.
        /// </summary>
        const string Alice = @"EXAMPLE\alice", Bob = @"EXAMPLE\bob";

        /// <summary>
        /// Reads the file afresh on each call, so a test that edits its command (an added user,
        /// incremental flags) leaves the other tests' commands as shipped. InternalName picks the
        /// database the build goes to.
        /// </summary>
        static CubeCommand Command(string db)
        {
            CubeCommand command = CubeCommand.FromXml(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cube_command.xml")));
            command.InternalName = db;
            return command;
        }

        /// <summary>
        /// Connect comes before CreateCubes; the control is returned still connected so the test
        /// can query what was built.
        /// </summary>
        static CSSAS Built(string db)
        {
            CSSAS control = new CSSAS();
            control.Connect("localhost");
            control.CreateCubes(Command(db));
            return control;
        }

        [Fact]
        public void CreateCubes_BuildsAndProcessesBothCubesForTheModelUsers()
        {
            CSSAS control = Built("JobCreate");

            Assert.True(control.OLAPDatabaseExits("JobCreate"));
            Assert.Contains("JobCreate", control.ListOLAPDBs());
            Assert.Equal(new[] { "Profitability", "ActivityCost" }, control.ListCubes("JobCreate"));
            foreach (string cube in new[] { "Profitability", "ActivityCost" })
            {
                // A built and processed cube reports state 1 here; the delete and cancel tests
                // expect 0 for a cube that is gone or was never processed.
                Assert.Equal(1, control.GetCubeState(0, "JobCreate", cube));
                Assert.Equal(Alice + ";" + Bob, control.GetAuthorizedUsers(0, "JobCreate", cube));
            }
            Assert.Equal("eCmdComplete", control.Status());
        }

        [Fact]
        public void CreateCubes_ReportsEachContextCleanAndNoErrors()
        {
            XmlDocument report = new XmlDocument();
            report.LoadXml(Built("JobReport").GetCubeGenerationErrorsXML());

            XmlNodeList contexts = report.SelectNodes("/OROSCOMMAND/Cubes/Cube/PeriodScenario");
            // Four period and scenario contexts across the command's two cubes, each expected with
            // Status 0 after a clean build.
            Assert.Equal(4, contexts.Count);
            Assert.All(contexts.Cast<XmlNode>(), c => Assert.Equal("0", c.Attributes["Status"].Value));
            XmlNode counts = report.SelectSingleNode("/OROSCOMMAND/REPORT");
            Assert.Equal("0", counts.Attributes["ErrorCount"].Value);
            Assert.Equal("0", counts.Attributes["FatalCount"].Value);
        }

        [Fact]
        public void CreateCubes_ReportsARejectedUserAndKeepsTheOthers()
        {
            CubeCommand command = Command("JobBadUser");
            // An empty name goes in between the two real users; the build must reject it alone and
            // still add Alice and Bob.
            command.ModelUsers.Insert(1, "");
            CSSAS control = new CSSAS();
            control.Connect("localhost");

            control.CreateCubes(command);

            Assert.Equal(Alice + ";" + Bob, control.GetAuthorizedUsers(0, "JobBadUser", "ActivityCost"));
            XmlDocument report = new XmlDocument();
            report.LoadXml(control.GetCubeGenerationErrorsXML());
            // The doubled space is where the empty user name is written; last() takes the latest
            // Cube user entry, which the test expects to be ActivityCost's.
            Assert.Equal("The user  could not be added to the role of cube ActivityCost.",
                report.SelectSingleNode("//MESSAGE[@Description='Cube user']/ENTRY[last()]/PARAM").InnerText);
        }

        [Fact]
        public void CreateCubes_OnAStandardEditionBuildsEachCubeInOnePartition()
        {
            Microsoft.AnalysisServices.Server amo = new Microsoft.AnalysisServices.Server();
            amo.Connect("localhost");
            // Switches the shared server to Standard edition for this build; the finally block
            // puts Developer back so later tests do not build under Standard.
            amo.Edition = Microsoft.AnalysisServices.ServerEdition.Standard;
            try
            {
                CSSAS control = Built("JobStandard");

                Assert.Equal(1, control.GetCubeState(0, "JobStandard", "Profitability"));
                // Connects again so the lookup sees the database the build created after amo's
                // first connection.
                amo.Connect("localhost");
                Assert.Equal(1, amo.Databases["JobStandard"].Cubes["ActivityCost"].MeasureGroups[0].Partitions.Count);
            }
            finally
            {
                amo.Edition = Microsoft.AnalysisServices.ServerEdition.Developer;
            }
        }

        [Fact]
        public void CreateCubes_IncrementallyKeepsACleanCube()
        {
            // Builds, then renames ActivityCost to Kept, so the listing after the incremental run
            // shows by its name whether that cube was left in place.
            Built("JobIncremental").RenameCube(0, "JobIncremental", "ActivityCost", "Kept");
            CSSAS control = new CSSAS();
            control.Connect("localhost");
            CubeCommand command = Command("JobIncremental");
            // Marks the command and every cube incremental and every context Clean, the case in
            // which an existing cube is expected to be kept.
            command.IncrementalStatus = 1;
            foreach (Cube cube in command.Cubes)
            {
                cube.IncrementalStatus = 1;
                cube.Contexts.ForEach(c => c.Status = Context.ContextStatus.Clean);
            }

            control.CreateCubes(command);

            Assert.Equal(new[] { "Profitability", "Kept" }, control.ListCubes("JobIncremental"));
            Assert.Equal(1, control.GetCubeState(0, "JobIncremental", "ActivityCost"));
            // Runs the same command through SSAS.Server over this control so the partitions it
            // holds can be read: Profitability ends with partitions for period ids 1 and 2.
            ABMServer.OLAP.SSAS.Server server = new ABMServer.OLAP.SSAS.Server("localhost", true, control);
            server.CreateCubes(command);
            Assert.Equal(new[] { 1, 2 }, server.ABMDBs["JobIncremental"].abmCubes["Profitability"].GetPartitions().Select(p => p.periodId));
        }

        [Fact]
        public void AddUsersAndRemoveUsers_ChangeOnlyTheNamedCubesRoles()
        {
            CSSAS control = Built("JobUsers");

            control.AddUsers(0, "JobUsers", @"EXAMPLE\carol", "Profitability");
            // Upper-casing Alice's name and naming two cubes split by a semicolon show that
            // removal ignores case and acts on each listed cube.
            control.RemoveUsers(0, "JobUsers", Alice.ToUpper(), "Profitability;ActivityCost");
            // A cube that does not exist is passed over without an exception.
            control.RemoveUsers(0, "JobUsers", Bob, "NoSuchCube");
            control.Connect("localhost");

            Assert.Equal(Bob + @";EXAMPLE\carol", control.GetAuthorizedUsers(0, "JobUsers", "Profitability"));
            Assert.Equal(Bob, control.GetAuthorizedUsers(0, "JobUsers", "ActivityCost"));
            // An unknown cube in an existing database gives an empty string; once the database is
            // gone, the same call gives null, as the delete test shows.
            Assert.Equal("", control.GetAuthorizedUsers(0, "JobUsers", "NoSuchCube"));
        }

        [Fact]
        public void RenameCube_ChangesTheListedNameAndKeepsTheCube()
        {
            CSSAS control = Built("JobRename");

            control.RenameCube(0, "JobRename", "ActivityCost", "Activity Cost");

            Assert.Equal(new[] { "Profitability", "Activity Cost" }, control.ListCubes("JobRename"));
            // Renaming changes only the listed name; the state is still looked up by the old name
            // ActivityCost.
            Assert.Equal(1, control.GetCubeState(0, "JobRename", "ActivityCost"));
        }

        [Fact]
        public void DeleteCubes_DropsTheNamedCubeAndTheDatabaseWithItsLastCube()
        {
            CSSAS control = Built("JobDelete");

            control.DeleteCubes(0, "JobDelete", "Profitability");
            Assert.Equal(new[] { "ActivityCost" }, control.ListCubes("JobDelete"));

            // Deleting the last remaining cube drops the database too, after which
            // GetAuthorizedUsers returns null rather than an empty string.
            control.DeleteCubes(0, "JobDelete", "ActivityCost");
            Assert.DoesNotContain("JobDelete", control.ListOLAPDBs());
            Assert.Null(control.GetAuthorizedUsers(0, "JobDelete", "ActivityCost"));
        }

        [Fact]
        public void DeleteAllCubes_DropsTheModelsDatabase()
        {
            CSSAS control = Built("JobDeleteAll");

            control.DeleteAllCubes(0, "JobDeleteAll");

            // A cube of a dropped database reports state 0; after reconnecting, ListCubes gives
            // null for the missing database.
            Assert.Equal(0, control.GetCubeState(0, "JobDeleteAll", "ActivityCost"));
            control.Connect("localhost");
            Assert.False(control.OLAPDatabaseExits("JobDeleteAll"));
            Assert.Null(control.ListCubes("JobDeleteAll"));
        }

        [Fact]
        public void Cancel_StopsTheBuildBeforeTheCubesAreProcessed()
        {
            CSSAS control = new CSSAS();
            control.Connect("localhost");
            // The first progress report cancels the build, so the cubes are not processed:
            // CreateCubes returns without throwing, with status eCmdCancelled and state 0.
            control.OnCubeProgress += (percent, message) => control.Cancel();

            control.CreateCubes(Command("JobCancel"));

            Assert.Equal("eCmdCancelled", control.Status());
            Assert.Equal(0, control.GetCubeState(0, "JobCancel", "Profitability"));
        }

        [Fact]
        public void ConnectAndDisconnect_FollowTheServerOfThisMachine()
        {
            CSSAS control = new CSSAS();
            control.Connect("localhost");
            Assert.True(control.IsConnected && control.IsServiceRunning);

            control.Disconnect();
            Assert.False(control.IsConnected);
            Assert.ThrowsAny<Exception>(() => new CSSAS().Connect("olap.example.invalid"));

            control.Connect("localhost");
            // Unlike a fresh control, one that is already connected does not throw on a name that
            // does not resolve; it ends up disconnected instead.
            control.Connect("olap.example.invalid");
            Assert.False(control.IsConnected);
            // A user whose name is only part of this account's is not this account: a logon is
            // tried, and there is none to be had here.
            Assert.ThrowsAny<Exception>(() => new CSSAS(Environment.UserName.Substring(1), "pw", Environment.MachineName).Connect("localhost"));
        }
    }
}
