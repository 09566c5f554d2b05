using System;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Collections.Generic;

//
// Microsoft Analysis Services.
using Microsoft.AnalysisServices;

namespace ABMServer.OLAP
{
    /// <summary>
    /// OLAPControl
    /// 
    /// The base class which is derived from multidimensional iterators that diver specific code for an OLAP implementation.
    /// The derived classes are; 
    ///                          MSSASControl ie. MSAS2000Control and SSAS2005Control
    ///                          SASCONTROL   ie. SASControl
    ///                              
    /// This class creates a DataModel which records all the tables used and their relationships and is passed to the OLAP server when generating cubes.
    /// This DataModel is used to create a Virtual Cube, which is run on the OLAP server, that contains all the neccessary measures for the Software Suite.
    /// These measure can then be used by each specific application with the Software suite.
    /// </summary>
    public class OLAPControl : MarshalByRefObject
    {
        public const string sDatasourceName = "Oros Enterprise Database";
        private const string sPrefKey = @"SOFTWARE\SAS Institute Inc.\Activity-Based Management\Server\OLAP";
        private const string sPrefCubeTimeLimit = "CubeTimeLimit";
        private const string sInstallPathKey = @"SOFTWARE\SAS Institute Inc.\Activity-Based Management\Server\InstallPath";
        public const string sOrosRole = "OrosUsers";
        public const short nDriverNoneId = -2;
        public const short nModuleNoneId = -2;
        public const string sStagesDimRefnum = "Stages"; 
        /// <summary>
        /// These are HTML fragments used to format messages that are built up for display.
        /// </summary>
        public const string nl = "<BR>";
        public const string li = "<LI>";
        public const string ul = "<UL>";
        public const string lu = "</UL>";
        public const string BoldOn = "<B>";
        public const string BoldOff = "</B>";

        public const short TOTAL_PERCENT_WITHOUT_CUBE_GENERATION = 85;
        

        /// <summary>
        /// CubeUsage
        /// </summary>
        public enum CubeUsage
        {
            /// <summary>
            /// Each value must stay a distinct power of two for the flag combinations to work.
            /// </summary>
            fCU_SSC = 1,
            fCU_RC = 2,
            fCU_MSC = 4,
            /// <summary>
            /// The usages are bit flags and can be OR-combined. ~0 sets every bit, so fCU_All
            /// contains any combination, including flags added later.
            /// </summary>
            fCU_All = ~0
        }

        public const string sPublic = "Public";

        //
        // Some databases restrict the length of various database objects such as names.
        // This is a hint to other classes regarding what the minimum required length for
        // such objects ought to be.
        //
        public const short nMaxDBObjectLength = 30;

        //
        // Some characters must be converted from SAS's native naming convention (plus-signs
        // for spaces, etc.) to something more acceptable to the OLAP server.
        //
        public const string SASCodeLineFeed = "\r\n";
        public const string STAGES = "stages";
        public const string MODULES = "modules";
        public const string SAS_HIDDEN_MEASURE_STRING = "__";
        public const string SAS_MEASURE_FORMAT_22_2 = "comma22.2";

        public const string DIMENSION_NAME = "DIMENSION";
        public const string CUBE_NAME = "CUBE";
        public const string LEVEL_NAME = "LEVEL";
        public const string MEASURE_NAME = "MEASURE";
        public const string CAPTION_NAME = "CAPTION";
        public const string RESOURCE_STRING_FORMATTER = "||";


        /// <summary>
        /// OlapTypeEnum constant strings
        /// </summary>
        
        public const string OLAP_TYPE_SASOLAP_STRING = "SASOLAP";
        public const string OLAP_TYPE_MSAS_STRING = "MSAS";
        public const string OLAP_TYPE_SSAS_STRING = "SSAS";

        /// <summary>
        /// The operation object that DebugLog writes to. Derived classes must assign it before
        /// logging.
        /// </summary>
        protected abmOperation _abmOperation;

        //
        // Characters which are invalid for identifiers in the OLAP server
        //
        public static string sInvalidOLAPChar;

        //
        // Characters which are invalid for identifiers in the OLAP server
        //
        public static string sInvalidDimChar;
        public static string sInvalidLvlChar;

        //
        // Maximum length of dimension names.
        //
        public static short nMaxDimensionNameLength;

        //
        // Source path.
        //
        public static string sSrc;

        //
        // Destination path.
        //
        public static string sDst;

        //
        // A holder for shared resource stuff.
        //
        public static string sCmn;

        public static string sUnbalancedTag;
        public static string sRaggedTag;

        //
        // This is used for Rate Variance/usage calculations currently.
        //
        public static string sAllLevel;
        public static string sAllName;

        //
        // These are all the dimensions that are currently dealt with.
        //
        public static string sDimPeriod;
        public static string sDimPeriodPl;
        public static string sDimScenario;
        public static string sDimScenarioPl;
        public static string sDimCEType;
        public static string sDimCETypePl;
        public static string sDimDriver;
        public static string sDimDriverPl;
        public static string sDimModule;
        public static string sDimModulePl;
        public static string sDimReciprocal;
        public static string sDimReciprocalPl;
        public static string sDimMeasure;
        public static string sDimMeasurePl;

        //
        // These are all the cubes that are currently dealt with.
        //
        public static string sCubeSSC;
        public static string sCubeRC;
        public static string sCubeMSC;

        public static string sYes;
        public static string sNo;

        /// <summary>
        /// CubeErrorHandler.
        /// </summary>
        public ABMServer.OLAP.Helpers.CubeErrorHandler _CubeErrorHandler;

        //
        // A common event handler that all derived classes can emit to and decorates the message being passed back.
        //
        public delegate void ProgressEventHandler(int percent, string message);

        //=============================================================================================================
        #region Some common names.
        //=============================================================================================================
        protected static string sOnObject;

        /// <summary>
        /// Hold on to the name of the server.
        /// </summary>
        protected static string _server_name;

        /// <summary>
        /// Set to one of the known server types.
        /// </summary>
        protected static string _server_type = "MSAS2000";

        /// <summary>
        /// Server status after the most recent command has been issued to the server.
        /// </summary>
        protected static string _command_status;

        protected string _ConnectionInfo;

        //=============================================================================================================
        #endregion Some common names.
        //=============================================================================================================




        //=============================================================================================================
        #region Methods & Events
        //=============================================================================================================
        //=============================================================================================================
        #region Create & Destroy
        //-------------------------------------------------------------------------------------------------------------
        public OLAPControl()
        {

        }
        #endregion Create & Destroy


        /// <summary>
        /// The base class knows no command state, so it reports an unknown command.
        /// </summary>
        public virtual string Status()
        {
            return "eCmdUnknown";
        }

        public virtual void Cancel()
        {
        }


        /// <summary>
        /// No longer used but kept in for "future use"
        /// </summary>
        /// <returns></returns>
        public virtual bool IsDefault()
        {
            return false;
        }

        /// <summary>
        /// Tells whether the OLAP service is running.
        /// </summary>
        public virtual bool IsServiceRunning
        {
            get
            {
                // The base implementation always reports not running. Derived classes supply the
                // real check.
                return false;
            }
        }


        /// <summary>
        /// Connects to the OLAP Server via the newly passed ServerName. Calls the method to find out if the server is running and if not, will start it up.
        /// </summary>
        public virtual void Connect(string ServerName)
        {
        }

        /// <summary>
        /// Connects to the OLAP Server.
        /// </summary>
        public virtual void Connect()
        {
        }

        /// <summary>
        /// Disconnects from the OLAP Server
        /// </summary>
        public virtual void Disconnect()
        {
        }

        /// <summary>
        /// Tells some folks whether we are connected to an OLAP Server or not.
        /// </summary>
        public virtual bool IsConnected
        {
            get
            {
                // The base implementation always reports not connected.
                return false;
            }
        }


        /// <summary>
        /// A method that inspects the OLAP Server and returns true if a database pointed to by the dbName exists.
        /// </summary>
        /// <returns>Success-False otherwise</returns>
        public virtual bool OLAPDatabaseExits(string dbName)
        {
            return false;
        }

        /// <summary>
        /// ListOLAPDBs
        /// </summary>
        public virtual List<string> ListOLAPDBs()
        {
            // The base implementation returns null, not an empty list, so callers must handle
            // null.
            return null;
        }



        /// <summary>
        /// A method to cause the generation of cubes.
        /// </summary>
        public virtual void CreateCubes(ABMServer.XML.CubeCommand.CubeCommand CubeCommand)
        {
            return;
        }

     

        /// <summary>
        /// Delete cubes.
        /// </summary>
        public virtual void DeleteCubes(int ModelId, string ModelRef, string CubeIds)
        {
            return;
        }

        /// <summary>
        /// Delete all cubes
        /// </summary>
        public virtual void DeleteAllCubes(int ModelId, string ModelRef)
        {
            return;
        }

        /// <summary>
        /// List cubes.
        /// </summary>
        public virtual List<string> ListCubes(string Database)
        {
            // The base implementation returns null, not an empty list, so callers must handle
            // null.
            return null;
        }

        /// <summary>
        /// A method that causes users to become authorized on cubes.
        /// </summary>
        public virtual void AddUsers(int ModelId, string ModelRef, string Users, string CubeNames)
        {
            return;
        }

        /// <summary>
        /// A method that causes previously authorized users to become unauthorized.
        /// </summary>
        public virtual void RemoveUsers(int ModelId, string ModelRef, string Users, string CubeNames)
        {
            return;
        }

        /// <summary>
        /// Rename a cube.
        /// </summary>
        public virtual void RenameCube(int ModelId, string ModelRef, string orgName, string newName)
        {
            return;
        }

        /// <summary>
        /// GetCubeState returns the current state that a cube is in.
        /// </summary>
        public virtual int GetCubeState(int ModelId, string ModelRef, string cubeName)
        {
            // The base implementation always reports state 0.
            return 0;
        }


        /// <summary>
        /// Get the Authorized users on a cube.
        /// </summary>
        public virtual string GetAuthorizedUsers(int ModelId, string ModelRef, string CubeName)
        {
            // The base implementation returns null when no derived class supplies the users.
            return null;
        }

        /// <summary>
        /// Connection information for the OLAP server.
        /// </summary>
        public string ConnectionInfo
        {
            get { return _ConnectionInfo; }
            set { _ConnectionInfo = value; }
        }


        public virtual string getModelInfoAsXml(string licModels, bool bXnor)
        {
            // The base implementation returns an empty string instead of XML.
            return "";
        }


        public virtual string GetCubeGenerationErrorsXML()
        {
            return "";
        }

        //
        // A method that "Runs" the do_sol, and gets the results out of it.
        //
        public virtual ABMServer.XML.Operation.OperationXml DoOperations()
        {
            // The base implementation returns null, so callers must handle the case with no
            // operation result.
            return null;
        }

        private ProgressEventHandler _progressHandler;
        /// <summary>
        /// Thread-safe subscription point for cube build progress. Derived classes report through
        /// FireProgress.
        /// </summary>
        public event ProgressEventHandler OnCubeProgress
        {
            add
            {
                ProgressEventHandler wasHandler, updatedHandler;
                // This is a lock-free add. Delegates are immutable, so a new combined delegate is
                // built and swapped in only if the field still holds the value that was read. If
                // another thread changed the field in between, the loop retries, so neither
                // subscription is lost.
                do
                {
                    wasHandler = _progressHandler;
                    updatedHandler = (ProgressEventHandler)
                       Delegate.Combine(wasHandler, value);
                } while (wasHandler !=
                         Interlocked.CompareExchange<ProgressEventHandler>
                              (ref _progressHandler, updatedHandler, wasHandler));
            }
            remove
            {
                ProgressEventHandler wasHandler, updatedHandler;
                // This removal uses the same compare-and-swap retry as the add accessor. Removing
                // a handler that was never added leaves the list unchanged. Removing the last
                // handler sets the field back to null.
                do
                {
                    wasHandler = _progressHandler;
                    updatedHandler = (ProgressEventHandler)
                       Delegate.Remove(wasHandler, value);
                } while (wasHandler !=
                         Interlocked.CompareExchange<ProgressEventHandler>
                              (ref _progressHandler, updatedHandler, wasHandler));
            }
        }

        private ProgressEventHandler _debugProgressHandler;
        /// <summary>
        /// Thread-safe subscription point for debug output during cube builds. Derived classes
        /// report through FireDebugProgress and DebugLog.
        /// </summary>
        public event ProgressEventHandler OnCubeDebugProgress
        {
            add
            {
                ProgressEventHandler wasHandler, updatedHandler;
                do
                {
                    // The debug event uses the same lock-free combine and retry scheme as
                    // OnCubeProgress. It is a separate field, so debug and normal progress
                    // subscribers are independent.
                    wasHandler = _debugProgressHandler;
                    updatedHandler = (ProgressEventHandler)
                       Delegate.Combine(wasHandler, value);
                } while (wasHandler !=
                         Interlocked.CompareExchange<ProgressEventHandler>
                              (ref _debugProgressHandler, updatedHandler, wasHandler));
            }
            remove
            {
                ProgressEventHandler wasHandler, updatedHandler;
                do
                {
                    wasHandler = _debugProgressHandler;
                    updatedHandler = (ProgressEventHandler)
                       Delegate.Remove(wasHandler, value);
                } while (wasHandler !=
                         Interlocked.CompareExchange<ProgressEventHandler>
                              (ref _debugProgressHandler, updatedHandler, wasHandler));
            }
        }



        //=============================================================================================================
        #endregion Methods & Events
        //=============================================================================================================

        //
        // Helper methods.
        //

        public static string ServerType
        {
            get
            {
                string sKeyPath = @"SOFTWARE\SAS Institute Inc.\Activity-Based Management\Server\OLAPServer";
                string sType = "";
                // The default (unnamed) value of this key selects the server type, and the
                // registry is read again on every get. A missing key or an unrecognised value
                // leaves the static _server_type as it was, which starts as "MSAS2000". That is
                // why a previous successful read keeps being returned. The result is written to
                // shared static state, so every instance sees it.
                Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKeyPath);
                if (k != null)
                {
                    sType = Convert.ToString(k.GetValue(""));
                    // The short registry codes map to the internal server type names. SSAS is the
                    // only code kept unchanged.
                    if (sType == OLAP_TYPE_MSAS_STRING)
                    {
                        _server_type = "MSAS2000";
                    }
                    else if (sType == OLAP_TYPE_SASOLAP_STRING)
                    {
                        _server_type = "SASOLAP913";
                    }
                    else if (sType == OLAP_TYPE_SSAS_STRING)
                    {
                        _server_type = OLAP_TYPE_SSAS_STRING;
                    }
                    k.Close();
                }
                return _server_type;
            }
        }

        public static string CommandStatus
        {
            get
            {
                return _command_status;
            }
        }

        /// <summary>
        /// check_len()
        /// 
        /// Check if the length is greated then the max, then truncate it
        /// </summary>
        private static string check_len(string input, int max, string elipses)
        {
            if (input.Length <= max)
            {
                return input;
            }

            //
            // We need to truncate in order to make this fit.
            //
            int nOverMax = input.Length - max;
            // Keep the first half of the allowed length, then the ellipsis, then as much of the
            // tail as still fits. For a 40-character name with max 30 and "___": nOverMax = 10, lh
            // = 15, cutLen = 28, so the result is 15 head characters, "___" and the last 12
            // characters, which is exactly 30. The result always comes out at max characters, but
            // only when max - max/2 is at least the ellipsis length; otherwise cutLen passes the
            // end of the string and Substring throws. A null input throws at the Length check.
            int lh = max / 2;
            int cutLen = lh + nOverMax + elipses.Length;

            string output = input.Substring(0, lh) + elipses + input.Substring(cutLen, input.Length - cutLen);
            return output;
        }

        /// <summary>
        /// Xlate all of the Invalid chars in a name.
        /// </summary>
        public static string XlateName(string sName, string sInvalidChars)
        {
            string sOut = sName;

            //
            // Check for illegal characters and replace with underscores.
            //
            for (int i = 0; i < sInvalidChars.Length; i++)
            {
                char sChar = sInvalidChars[i];
                sOut = sOut.Replace(sChar, '_');
            }

            return sOut;
        }

        public static string XlateSpace(string sName)
        {
            // A null name is passed back as null instead of throwing inside Regex.Replace.
            if (sName == null)
                return sName;

            // \s matches every whitespace character, including tabs and line breaks, not only the
            // plain space. Each one becomes a single underscore.
            string sOut = Regex.Replace(sName, @"\s", "_");

            return sOut;
        }

        /// <summary>
        /// Higher Level OLAP Name mess menu.
        /// </summary>
        public static string XlateOLAPName(string sName, bool do_spaces, bool do_length)
        {
            //
            // Check for illegal characters.
            //
            string sOut = XlateName(sName, sInvalidOLAPChar);

            //
            // SAS OLAP server doesn't allow spaces in form names.
            //
            if (do_spaces)
            {
                sOut = XlateSpace(sOut);
            }

            //
            // Some OLAP servers ie. MS, have a limit to names.
            //
            if (do_length)
            {
                // The ellipsis is three underscores, which keeps the truncated name within the
                // same valid character set.
                sOut = check_len(sOut, nMaxDBObjectLength, "___");
            }

            return sOut;
        }

        /// <summary>
        /// Higher Level Dimension Name mess.
        /// </summary>
        public static string XlateDimensionName(string sName)
        {
            // By default spaces are replaced but length is not enforced.
            return XlateDimensionName(sName, true, false);
        }

        public static string XlateDimensionName(string sName, bool do_spaces, bool do_length)
        {
            // Dimension names use their own invalid-character set and nMaxDimensionNameLength,
            // unlike the general OLAP and level names, which are capped at nMaxDBObjectLength.
            string sOut = XlateName(sName, sInvalidDimChar);

            //
            // SAS OLAP server doesn't allow spaces in form names.
            //
            if (do_spaces == true)
            {
                sOut = XlateSpace(sOut);
            }

            //
            // Some OLAP servers ie. MS, have a limit to names.
            //
            if (do_length == true)
            {
                // The ellipsis is three underscores, which keeps the truncated name within the
                // same valid character set.
                sOut = check_len(sOut, nMaxDimensionNameLength, "___");
            }

            return sOut;
        }

        /// <summary>
        /// Get level name xlate mess menu.
        /// </summary>
        public static string XlateLevelName(string sName)
        {
            // By default spaces are replaced but length is not enforced.
            return XlateLevelName(sName, true, false);
        }

        public static string XlateLevelName(string sName, bool do_spaces, bool do_length)
        {
            string sOut = XlateName(sName, sInvalidLvlChar);

            //
            // SAS OLAP server doesn't allow spaces in form names.
            //
            if (do_spaces == true)
            {
                sOut = XlateSpace(sOut);
            }

            //
            // Some OLAP servers ie. MS, have a limit to names.
            //
            if (do_length == true)
            {
                // Level names share the general database object limit, not the dimension name
                // limit.
                sOut = check_len(sOut, nMaxDBObjectLength, "___");
            }

            return sOut;
        }

        /// <summary>
        /// GetCubeAggLimit()
        /// Gets the cube agg limit out from the registry.
        /// </summary>
        /// <returns>The Cube Agg limit-Default otherwise</returns>
        public static int GetCubeAggLimit()
        {
            // The default is 15 and is returned when the key or the value is missing. It is also
            // returned when the value cannot be converted to an int.
            int cube_agg_limit = 15;
            Microsoft.Win32.RegistryKey regsk = Microsoft.Win32.Registry.LocalMachine;
            // The lookup is under HKEY_LOCAL_MACHINE, so the setting is per machine, not per user.
            regsk = regsk.OpenSubKey(OLAPControl.sPrefKey);
            if (regsk != null)
            {
                object reg_obj = regsk.GetValue(OLAPControl.sPrefCubeTimeLimit);
                if (reg_obj != null)
                {
                    try
                    {
                        // Conversion failures are swallowed on purpose so that a bad registry
                        // entry falls back to the default instead of stopping cube generation.
                        cube_agg_limit = Convert.ToInt32(reg_obj);
                    }
                    catch
                    { }
                }
                regsk.Close();
            }
            return cube_agg_limit;
        }




        /// <summary>
        /// Builds the MDX formula that divides one measure by another, yielding null or zero for a null or zero denominator.
        /// </summary>
        public static string UnitFormula(string sNumerator, string sDenominator)
        {
            // The nested IIF gives null for a null denominator and 0 for a zero denominator, so
            // the division is only evaluated when the denominator is non-zero.
            return "IIF( [Measures].[" + sDenominator + "] is null, null, IIF( [Measures].[" + sDenominator + "] = 0, 0, [Measures].["
                                 + sNumerator + "] / [Measures].["
                                 + sDenominator
                                 + "]))";
        }


        //=============================================================================================================
        #region Helpers...
        //-------------------------------------------------------------------------------------------------------------
        public void FireProgress(int percentage, string message)
        {
            // Raises the event only when at least one handler is subscribed. A handler that throws
            // will propagate out to the caller of FireProgress.
            // The field is copied first, so an unsubscribe on another thread cannot empty it
            // between the check and the call.
            ProgressEventHandler handler = _progressHandler;
            if (handler != null)
            {
                //
                // Call the event.
                //
                handler(percentage, message);
            }
        }

        public void FireDebugProgress(int percentage, string debug_message)
        {
            // Debug messages are raised only when there is a subscriber. They travel on a separate
            // channel from normal progress.
            ProgressEventHandler handler = _debugProgressHandler;
            if (handler != null)
            {
                //
                // Call the event.
                //
                handler(percentage, debug_message);
            }
        }

        public void DebugLog(string message)
        {
            // The debug event is raised with 0 percent because this is a log line, not a progress
            // step. _abmOperation must be set before this is called, or the Log call throws.
            FireDebugProgress(0, message);
            _abmOperation.Log(message);
        }

        //=============================================================================================================
        #endregion Helpers...
        //=============================================================================================================

    }
}
