/*
 * Holds the utility's shared constants as public static fields: window titles, registry key paths,
 * short registry codes for OLAP providers, and user-facing prompts, errors and progress messages.
 * Entries containing {0}, {1} or {2} are format templates meant for string.Format with that many
 * arguments. The registry paths are hive-relative subkeys under SOFTWARE, so the hive has to be
 * chosen where they are opened. None of the fields are readonly or const, so any code can reassign
 * them at run time, and every reader sees the change.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Diagnostics;

namespace dbupgrade
{
    public class Global
    {
        /// <summary>
        /// Every member is static, so this constructor does nothing and an instance is never needed
        /// to reach the values.
        /// </summary>
        public Global()
        {
        }

        /// <summary>
        /// Display titles, one per server type set up by the utility plus the utility's own title.
        /// </summary>
        public static string METADATA_TITLE = "Metadata Server";
        public static string CONTRIB_TITLE = "Contribution Server";
        public static string OLAP_TITLE = "OLAP Server";
        public static string CALCUALTE_TITLE = "Calculate Server";
        public static string DB_UPGRADE_TITLE = "Activity-Based Management Upgrade Utility";

        //calculate
        public static string CALCULATE_KEY = @"SOFTWARE\SAS Institute Inc.\Activity-Based Management\Server\CalculateServer";
        /// <summary>
        /// The calculate, metadata and OLAP error strings are complete sentences, shown as they are
        /// without formatting.
        /// </summary>
        public static string CALCULATE_ERR_INVALID_PARAMS = "Invalid repository/ server specified. Please check the input parameters.";

        //metadata
        public static string METADATA_KEY = @"SOFTWARE\SAS Institute Inc.\Activity-Based Management\Server\MetadataServer";
        public static string METADATA_ERR_INVALID_PARAMS = "Invalid parameters specified. Please check the input parameters.";
        public static string METADATA_ERR_FAILTOCONNECT = "Could not connect to the metadata server. Please check the input parameters.";

        //olap
        public static string OLAP_MSAS = "Microsoft Analysis Services (2000)";
        /// <summary>
        /// The display names here pair in order with the REG_ codes below: the MSAS, SSAS and SAS
        /// OLAP entries in each group belong together.
        /// </summary>
        public static string OLAP_SSAS = "SQL Server Analysis Services (2005)";
        public static string SAS_OLAP = "SAS OLAP";

        /// <summary>
        /// Short codes stored in place of the longer display names.
        /// </summary>
        public static string REG_OLAP_MSAS = "MSAS";
        public static string REG_OLAP_SSAS = "SSAS";
        public static string REG_SAS_OLAP = "SASOLAP";

        /// <summary>
        /// The leading ampersand marks the accelerator key of a Windows Forms control caption, and
        /// {0} takes a machine name.
        /// </summary>
        public static string OLAP_STR1 = "&Use SAS ABM Server user (* applies only when the machine name is localhost or {0})";
        public static string OLAP_STR2 = "Browse to folder where you want to create cubes. Make sure that the path you select is relative to Workspace server and metadata user has full access to it.";

        public static string OLAP_KEY = @"SOFTWARE\SAS Institute Inc.\Activity-Based Management\Server\OlapServer";
        public static string OLAP_ERR_INVALID_MACHINE = "Invalid machine name specified.";
        /// <summary>
        /// {0} takes the same machine name as OLAP_STR1, so the label and this error name the same
        /// allowed host.
        /// </summary>
        public static string OLAP_ERR_MACHINE_NAME_DIFFERENT = "The machine name must be localhost or {0} when SAS ABM server is used to connect to Analysis services.";
        public static string OLAP_ERR_INVALID_USER_NAME = "Invalid user name specified.";
        public static string OLAP_ERR_INVALID_PASSWORD = "Invalid password specified.";
        public static string OLAP_ERR_INVALID_REPOSITORY = "Invalid repository specified.";
        public static string OLAP_ERR_INVALID_SCHEMA = "Invalid OLAP schema specified.";
        public static string Olap_ERR_INVALID_CUBE_PATH = "Invalid cube path specified.";

        // Contribution
        public static string CONTRIB_STR1 = "Browse for Tomcat location on the local machine";
        /// <summary>
        /// {0} is meant to receive CONTRIB_SERVER_PORT below.
        /// </summary>
        public static string CONTRIB_STR2 = "* The default contribution server port is {0}. If you change the port, refer to documentation for additional steps required.";
        /// <summary>
        /// Stored as an int, so it must be converted to text when placed into CONTRIB_STR2.
        /// </summary>
        public static int CONTRIB_SERVER_PORT = 6799;
        public static string CONTRIB_KEY = @"SOFTWARE\SAS Institute Inc.\Activity-Based Management\Server\ContributionServer";
        /// <summary>
        /// Name of the environment variable that conventionally holds the Tomcat install root, not
        /// a path itself.
        /// </summary>
        public static string TOMCAT_ENV = "CATALINA_HOME";

        /// <summary>
        /// These three contribution errors are worded as yes/no questions, so they suit a
        /// confirmation dialog rather than a plain error box.
        /// </summary>
        public static string CONTRIB_ERR_INVALID_PATH = "Invalid path specified for Tomcat. Do you want to continue without installing contribution server?";
        public static string CONTRIB_ERR_INVALID_PORT = "Invalid port specified for Tomcat. Do you want to continue without installing contribution server?";
        public static string CONTRIB_ERR_INVALID_PORT_SERVER = "Invalid port specified for Contribution server. Do you want to continue without installing contribution server?";

        public static string WS_LOCATION = @"SOFTWARE\SAS Institute Inc.\Activity-Based Management\Server\WebServicesUrl";
        /// <summary>
        /// The double newline leaves a blank line between the warning and the question in a message
        /// box.
        /// </summary>
        public static string CONFIRM_USER_CANCEL = "You have not set up servers for Activity Based Management. This may prevent you from running the application or certain features might be disabled.\n\nAre you sure you want to continue?";
        public static string CONFIRM_USER_CANCEL_DB = "Database server for Activity Based Management has not been upgraded. \nAre you sure you want to continue?";
        public static string CONFIRM_USER_CANCEL_UM = "Activity Based Management users have not been migrated. \nAre you sure you want to continue?";
        public static string STR_OK = "OK";

        //CalculateServer
        public static string DONE_MSG = "Done";
        public static string CALCULTE_SAVING_MSG = "Saving calculate server information...";

        //contribution
        public static string CONTRIB_DEPLOY_MSG = "Deploying contribution server files...";
        /// <summary>
        /// Takes the source path, the destination path and the exception text, in that order.
        /// </summary>
        public static string CONTRIB_DEPLOY_ERR_MSG = "Could not copy {0} to {1} Exception: {2}";

        public static string CONTRIB_SAVING_MSG = "Saving contribution server information...";

        //metadata
        public static string METADATA_SAVING_MSG = "Saving Metadata server information...";

        //olap
        public static string OLAP_SAVING_MSG = "Saving OLAP server information...";

        //olap updates
        public static string OLAP_FIX_OLAP_VIEWS = "Updating existing OLAP views...";

        /// <summary>
        /// Stop and start messages come as a pair for the steps around restarting the remoting
        /// service.
        /// </summary>
        public static string REMOTING_STOP_MSG = "Stopping SAS Remoting Service...";
        public static string REMOTING_START_MSG = "Starting SAS Remoting Service...";
    }
}
