/*
 * Checks the library's smaller pieces one at a time: the settings classes' GenCmd and Summary, the
 * diagnostics reader, OLAPControl's registry reads and name translators, and CubeErrorHandler's
 * report. Most tests work in memory. The registry test writes keys under the local machine hive
 * and removes them in a finally block.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ABMServer.OLAP;
using ABMServer.OLAP.Helpers;
using ABMServer.XML.OrosCommand;
using Microsoft.Win32;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The library's smaller public jobs, and the rules the cube jobs rest on.
    /// </summary>
    [Collection("ABMServer")]
    public class ABMServerRulesTests
    {
        /// <summary>
        /// Base key of the server's settings; the registry test adds its OLAPServer and OLAP
        /// subkeys and deletes them afterwards.
        /// </summary>
        const string AbmKey = @"SOFTWARE\SAS Institute Inc.\Activity-Based Management\Server";

        [Fact]
        public void OlapServerXml_GenCmdSendsLocalhostAloneAndARemoteServerWithItsCredentials()
        {
            OlapServerXml local = new OlapServerXml { type = "AS2000" };
            // A new OlapServerXml already has a ConnectInfo, since its Server is set here without
            // creating one.
            local.ConnectInfo.Server = "localhost";
            OlapServerXml remote = new OlapServerXml { type = "SASOLAP913" };
            remote.ConnectInfo = new OlapConnectionInfoXml("meta") { UserName = "u", Password = "pw", Port = "8561" };

            // For localhost, GenCmd keeps only the server name. A remote server's command carries
            // the metadata server, user, password and port, and no server name.
            OlapConnectionInfoXml l = local.GenCmd().ConnectInfo, r = remote.GenCmd().ConnectInfo;

            Assert.Equal("localhost", l.Server);
            Assert.Null(l.UserName);
            Assert.Equal(new[] { null, "meta", "u", "pw", "8561" }, new[] { r.Server, r.MetaDataServer, r.UserName, r.Password, r.Port });
            // Summary puts two spaces after the type, does not spell out a remote server's
            // connection, and gives a fixed unknown text for a type it does not handle.
            Assert.Equal("AS2000:  localhost", local.Summary);
            Assert.Equal("SASOLAP913:  <SASOLAP connection>", remote.Summary);
            Assert.Equal("? Unknown Server ?", new OlapServerXml { type = "SSAS" }.Summary);
        }

        [Fact]
        public void UISettingsXml_TakesTheCurrentCubesTypeAndNewModelResetsItToMSC()
        {
            // The arguments are top, left, width and height, then the current cube, whose Type
            // becomes currentCube.
            UISettingsXml settings = new UISettingsXml(1, 2, 300, 400, new CubeXml { Type = "RC" });
            Assert.Equal("RC", settings.currentCube);

            // NewModel keeps the window's place and size and sets currentCube back to MSC.
            UISettingsXml fresh = settings.NewModel();
            Assert.Equal("MSC", fresh.currentCube);
            Assert.Equal(new[] { 1, 2, 300, 400 }, new[] { fresh.top, fresh.left, fresh.width, fresh.height });
        }

        [Fact]
        public void GraphvizXml_GenCmdCopiesAnEnabledSettingAndDropsADisabledOne()
        {
            GraphvizXml on = new GraphvizXml(true, "model.dot", true) { nScope = 1, CloseToAcctId = "A7" };

            // An enabled setting is sent as Enabled 1, its third argument as IncludeAlphaOmega
            // "Yes", and nScope and CloseToAcctId are copied.
            GraphvizXml cmd = on.GenCmd();

            Assert.Equal(new object[] { 1, "model.dot", "Yes", 1, "A7" }, new object[] { cmd.Enabled, cmd.File, cmd.IncludeAlphaOmega, cmd.nScope, cmd.CloseToAcctId });
            Assert.Equal("CloseTo A7 [2,2] -- InclAZ", on.Summary);
            Assert.Null(new GraphvizXml(false, "model.dot", true).GenCmd());
        }

        [Fact]
        public void ModelMetrics_FindsTheFactTableItemOfARead()
        {
            // The root element is spelled as the type's name; the reader picks the Item whose Type
            // is FactTable, whatever its place among the others.
            string xml = "<DiagnositicXml Version='1'><MODEL Name='m'><Item Type='Account' Count='3'/><Item Type='FactTable' Count='1' NumRows='42'/></MODEL></DiagnositicXml>";
            DiagnositicXml diag = (DiagnositicXml)new XmlSerializer(typeof(DiagnositicXml)).Deserialize(new StringReader(xml));

            Assert.Equal("42", diag.modelMetrics.FactTable.NumRows);
            Assert.Null(new ModelMetrics().FactTable);
        }

        [Fact]
        public void ServerTypeAndGetCubeAggLimit_ReadTheRegistry()
        {
            try
            {
                // An empty value name sets the key's default value, which ServerType returns.
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(AbmKey + @"\OLAPServer"))
                    k.SetValue("", "SSAS");
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(AbmKey + @"\OLAP"))
                    k.SetValue("CubeTimeLimit", "40");
                Assert.Equal("SSAS", OLAPControl.ServerType);
                Assert.Equal(40, OLAPControl.GetCubeAggLimit());

                // A value that is not a number falls back to 15, as does a missing key once the
                // finally block has removed it.
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(AbmKey + @"\OLAP"))
                    k.SetValue("CubeTimeLimit", "forty");
                Assert.Equal(15, OLAPControl.GetCubeAggLimit());
            }
            finally
            {
                // Passing false lets the delete go through without an error if the key was never
                // made.
                Registry.LocalMachine.DeleteSubKeyTree(AbmKey + @"\OLAPServer", false);
                Registry.LocalMachine.DeleteSubKeyTree(AbmKey + @"\OLAP", false);
            }
            Assert.Equal(15, OLAPControl.GetCubeAggLimit());
        }

        [Fact]
        public void NameTranslation_ReplacesTheServersInvalidCharactersAndCutsLongNames()
        {
            new CSSAS();

            // The slash, the spaces and both brackets each become an underscore, so "(USD)" ends
            // as "_USD_" and the name keeps its length.
            Assert.Equal("Cost_per_Unit__USD_", OLAPControl.XlateOLAPName("Cost/per Unit (USD)", true, false));
            // With these flags only the dot is replaced; the space stays.
            Assert.Equal("Cost_per Unit", OLAPControl.XlateDimensionName("Cost.per Unit", false, false));
            string cut = OLAPControl.XlateLevelName(new string('a', 20) + new string('b', 20), false, true);
            // The 40-character name is cut to 30 characters: its first 15, three underscores, then
            // its last 12.
            Assert.Equal(new string('a', 15) + "___" + new string('b', 12), cut);
            Assert.Null(OLAPControl.XlateSpace(null));
        }

        [Fact]
        public void CubeErrorHandler_GroupsMessagesByIdAndLevelUpToTheLimit()
        {
            CubeErrorHandler handler = new CubeErrorHandler(null);
            // With a limit of 2, all three errors are counted but their MESSAGE keeps only two
            // ENTRY elements.
            handler.SetMessageLimit(2);
            for (int i = 0; i < 3; i++)
                handler.AddErrorMessageEntry(7, "Bad user", "u" + i);
            // The same id at warning level is grouped apart, which gives the REPORT its second
            // child.
            handler.AddWarningMessageEntry(7, "Bad user", "w");

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(handler.GetCubeLog());
            XmlNode report = doc.SelectSingleNode("/OROSCOMMAND/REPORT");
            Assert.Equal("3", report.Attributes["ErrorCount"].Value);
            Assert.Equal(2, report.ChildNodes.Count);
            Assert.Equal(2, report.FirstChild.SelectNodes("ENTRY").Count);
            Assert.True(handler.HasErrors);
            Assert.False(handler.HasFatalErrors);

            // A handler made from an earlier log keeps that log's counts, so ErrorCount stays 3
            // after a fatal entry is added.
            CubeErrorHandler resumed = new CubeErrorHandler(handler.GetCubeLog());
            resumed.AddFatalErrorMessageEntry(0, "fatal", null);
            Assert.Contains("ErrorCount=\"3\"", resumed.GetCubeLog());
            Assert.True(resumed.HasFatalErrors);
        }

        [Fact]
        public void CubeErrorHandler_WritesEachContextStatusToItsCubesPeriodScenario()
        {
            CubeErrorHandler handler = new CubeErrorHandler(
                "<OROSCOMMAND><Cubes><Cube ItemId='5'><PeriodScenario PeriodId='1' ScenarioId='2' Status='2'/></Cube></Cubes></OROSCOMMAND>");
            CubeContextStatuses statuses = new CubeContextStatuses();
            statuses.SetStatus(5, 1, 2, ECubeStatus.eNotInCube, new InvalidOperationException("no partition"));
            statuses.SetStatus(5, 0, 0, ECubeStatus.eClean, null);

            // The status for cube 5, period 1, scenario 2 overwrites the matching PeriodScenario:
            // eNotInCube is written as Status 3, and the exception's message as Message.
            handler.AddCubeContextErrors(statuses);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(handler.GetCubeLog());
            XmlNode context = doc.SelectSingleNode("//PeriodScenario");
            Assert.Equal("3", context.Attributes["Status"].Value);
            Assert.Equal("no partition", context.Attributes["Message"].Value);
            Assert.True(statuses.HasException(5, 0, 0));
            // A cube with no recorded status has no exception.
            Assert.False(statuses.HasException(6, 0, 0));
        }
    }
}
