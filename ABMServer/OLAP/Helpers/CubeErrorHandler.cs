/*
 * Builds an XML report of information, warning, error and fatal messages inside a command
 * document, and writes statuses for each cube, period and scenario back into that same document.
 * CubeErrorHandler loads or creates the command root, finds or adds its report element, and seeds
 * four counters from the report's count attributes. Each public Add method bumps one counter,
 * mirrors it into its attribute, then merges the message into an element keyed by resource id and
 * level. CubeContextStatuses collects one CubeException per cube/period/scenario triple, and
 * AddCubeContextErrors copies those into matching PeriodScenario elements. GetCubeLog returns the
 * whole document as text.
 */
namespace ABMServer.OLAP.Helpers
{
    using ABMServer.XML;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// The constructor runs CommonSetup before anything else because every Add method writes
    /// through m_oReport and expects its four count attributes to exist.
    /// </summary>
    public class CubeErrorHandler
    {


        /// <summary>
        /// These four counters mirror the report's count attributes. They start from whatever
        /// values the loaded XML already held, so counting continues across handlers that share one
        /// command text.
        /// </summary>
        long m_nWarnings;
        long m_nErrors;
        long m_nFatalErrors;
        long m_nInformations;
        /// <summary>
        /// The cap on entries kept per message element, not on the report as a whole; -1 means no
        /// cap.
        /// </summary>
        long m_nMessageLimit = -1;

        /// <summary>
        /// Holds the whole command document, not just the report, so both the messages and the
        /// status updates end up in the text returned by GetCubeLog.
        /// </summary>
        XmlDocument m_CubeErrorReporterDoc;

        /// <summary>
        /// The report element directly under the command root; every new message element is
        /// appended here.
        /// </summary>
        XmlNode m_oReport;

        public CubeErrorHandler(string xml_command)
        {
            // Overrides the field's -1 default, so a new handler keeps at most 50 entries per
            // message unless SetMessageLimit changes it.
            this.m_nMessageLimit = 50;
            this.CommonSetup(xml_command);
        }



        /// <summary>
        /// Only later additions see the new limit, and counts already stored are left alone. With a
        /// limit of 0 the first call still creates the message element, but its entry count stays 0
        /// and no entry is added.
        /// </summary>
        public void SetMessageLimit(long nMessageLimit)
        {
            this.m_nMessageLimit = nMessageLimit;
        }

        public void AddInformationMessageEntry(
            long nMessageResourceId,
            string szEntryTitleDescription,
            string szEntryDetails)
        {
            // The report total rises on every call, even when the per-message limit later drops
            // the entry. Past the limit the totals keep growing while the per-message entry counts
            // stop.
            this.m_nInformations++;

            m_oReport.Attributes[AbmXmlTags.ABCXML_INFO_COUNT_ATTR].Value = this.m_nInformations.ToString(CultureInfo.InvariantCulture);

            this.AddMessageEntry(EErrorLevel.eErrInformation, nMessageResourceId, szEntryTitleDescription, szEntryDetails);
        }

        /// <summary>
        /// The context attributes are written only when a new message element is made. A later call
        /// with the same resource id and level but another cube, period or scenario reuses the
        /// first element, keeps its context, and only adds an entry.
        /// </summary>
        public void AddInformationMessageEntryWithContext(
            long nMessageResourceId,
            string szEntryTitleDescription,
            string szEntryDetails,
            int cubeId,
            int pId,
            int scId)
        {
            this.m_nInformations++;

            m_oReport.Attributes[AbmXmlTags.ABCXML_INFO_COUNT_ATTR].Value = this.m_nInformations.ToString(CultureInfo.InvariantCulture);

            this.AddMessageEntryWithContext(EErrorLevel.eErrInformation, nMessageResourceId, szEntryTitleDescription, szEntryDetails, cubeId, pId, scId);
        }

        public void AddWarningMessageEntry(
            long nMessageResourceId,
            string szEntryTitleDescription,
            string szEntryDetails)
        {
            this.m_nWarnings++;

            m_oReport.Attributes[AbmXmlTags.ABCXML_WARNING_COUNT_ATTR].Value = this.m_nWarnings.ToString(CultureInfo.InvariantCulture);
            this.AddMessageEntry(EErrorLevel.eErrWarning, nMessageResourceId, szEntryTitleDescription, szEntryDetails);
        }

        public void AddErrorMessageEntry(
            long nMessageResourceId,
            string szEntryTitleDescription,
            string szEntryDetails)
        {
            this.m_nErrors++;

            m_oReport.Attributes[AbmXmlTags.ABCXML_ERROR_COUNT_ATTR].Value = this.m_nErrors.ToString(CultureInfo.InvariantCulture);
            this.AddMessageEntry(EErrorLevel.eErrError, nMessageResourceId, szEntryTitleDescription, szEntryDetails);
        }

        public void AddErrorMessageEntryWithContext(
            long nMessageResourceId,
            string szEntryTitleDescription,
            string szEntryDetails,
            int cubeId,
            int pId,
            int scId)
        {
            this.m_nErrors++;

            m_oReport.Attributes[AbmXmlTags.ABCXML_ERROR_COUNT_ATTR].Value = this.m_nErrors.ToString(CultureInfo.InvariantCulture);
            this.AddMessageEntryWithContext(EErrorLevel.eErrError, nMessageResourceId, szEntryTitleDescription, szEntryDetails, cubeId, pId, scId);
        }


        /// <summary>
        /// Any call here also makes HasFatalErrors true for the rest of this handler's life.
        /// </summary>
        public void AddFatalErrorMessageEntry(
            long nMessageResourceId,
            string szEntryTitleDescription,
            string szEntryDetails)
        {
            this.m_nFatalErrors++;

            m_oReport.Attributes[AbmXmlTags.ABCXML_FATAL_COUNT_ATTR].Value = this.m_nFatalErrors.ToString(CultureInfo.InvariantCulture);
            this.AddMessageEntry(EErrorLevel.eErrFatal, nMessageResourceId, szEntryTitleDescription, szEntryDetails);
        }

        /// <summary>
        /// Every map entry is logged, but only entries with a period id above zero are written into
        /// the document. For example, a status held under cube 4, period 0 and scenario 1 shows up
        /// only in the log.
        /// </summary>
        public void AddCubeContextErrors(CubeContextStatuses statuses)
        {
            Dictionary<CubeContextStatus, CubeException> statusMap = statuses.GetMap();
            foreach(CubeContextStatus ccs in statusMap.Keys)
            {
                CubeException ex = statusMap[ccs];
                LogHelper.Log(string.Format("AddCubeContextErrors: p{0} s{1} - status {2} - msg {3}", ccs.periodId, ccs.scenarioId, ex.status, ex.strMessage));
                if(ccs.periodId > 0)
                    this.UpdateOrosCubeContext(ccs.cubeId, ccs.periodId, ccs.scenarioId, ex.GetStatus(), ex.strMessage);
            }
        }





        /// <summary>
        /// Returns the InnerXml of the whole command document, including all report counts, message
        /// elements and updated PeriodScenario attributes.
        /// </summary>
        public string GetCubeLog()
        {
            return m_CubeErrorReporterDoc.InnerXml;
        }
        /// <summary>
        /// Information messages count too, so a report holding only one information message gives
        /// true. Counts loaded from the input XML are included as well.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return this.m_nWarnings != 0 || this.m_nErrors != 0 || this.m_nFatalErrors != 0 || this.m_nInformations != 0;
            }
        }
        
        public bool HasFatalErrors
        {
            get
            {
                return this.m_nFatalErrors != 0;
            }
        }

        #region private methods
        /// <summary>
        /// Messages are merged by the pair of resource id and error level. For example, resource
        /// 1001 added as a warning and then as an error gives two elements, while a second warning
        /// for 1001 reuses the first element. The XPath starts with "//", so it searches the whole
        /// document rather than only the report element.
        /// </summary>
        private void AddMessageEntry(
            EErrorLevel eErrorLevel,
            long nMessageResourceId,
            string szEntryTitleDescription,
            string szEntryDetails)
        {
            bool bFound = false;
            //  Check if a message with this ID already exists.
            XmlNodeList oMessageList;
            XmlNode oNewNode = null;

            string xpath = "//" + AbmXmlTags.ABCXML_MESSAGE_TAG + "[@" + AbmXmlTags.ABCXML_RESOURCE_ID_ATTR + "='" + nMessageResourceId + "']";
            oMessageList = this.m_oReport.SelectNodes(xpath);
            // When no candidate has the wanted level, this loop leaves oNewNode on the last
            // candidate. The creation branch below then replaces it, so a mismatched element is
            // never updated.
            if (oMessageList.Count > 0)
            {
                for (int i = 0; i < oMessageList.Count; i++)
                {
                    oNewNode = oMessageList.Item(i);
                    string szErrorLevel = oNewNode.Attributes.GetNamedItem(AbmXmlTags.ABCXML_ERROR_LEVEL_ATTR).Value;
                    if (szErrorLevel == Convert.ToInt32(eErrorLevel).ToString())
                    {
                        bFound = true;
                        break;
                    }
                }
            }

            // A new element starts with an entry count of "0" so the shared counting code below
            // treats it the same way as an existing element.
            if (!bFound)
            {
                oNewNode = this.m_CubeErrorReporterDoc.CreateElement(AbmXmlTags.ABCXML_MESSAGE_TAG);
                XmlAttribute oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_RESOURCE_ID_ATTR);
                oNewAttribute.Value = nMessageResourceId.ToString(CultureInfo.InvariantCulture);
                oNewNode.Attributes.Append(oNewAttribute);

                oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_DESCRIPTION_ATTR);
                oNewAttribute.Value = szEntryTitleDescription;
                oNewNode.Attributes.Append(oNewAttribute);

                oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_ENTRY_COUNT_ATTR);
                oNewAttribute.Value = "0";
                oNewNode.Attributes.Append(oNewAttribute);

                oNewAttribute= this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_ERROR_LEVEL_ATTR);
                oNewAttribute.Value = Convert.ToInt32(eErrorLevel).ToString();
                oNewNode.Attributes.Append(oNewAttribute);

                this.m_oReport.AppendChild(oNewNode);
            }

            // Worked example: with the limit at 50 and an element already holding 50, nCnt becomes
            // 51 and fails the test, so the count stays 50 and no entry is added. The count rises
            // even when the details are null, so it counts accepted calls rather than entry
            // children.
            int nCnt = Convert.ToInt32(oNewNode.Attributes.GetNamedItem(AbmXmlTags.ABCXML_ENTRY_COUNT_ATTR).Value);
            nCnt++;	//  + count of new and existing subentries
            if (nCnt <= this.m_nMessageLimit || this.m_nMessageLimit == -1)
            {
                oNewNode.Attributes[AbmXmlTags.ABCXML_ENTRY_COUNT_ATTR].Value = nCnt.ToString(CultureInfo.InvariantCulture);

                //  Add new subentry.
                if (szEntryDetails != null)
                {
                    // Each entry wraps a single param element. Setting InnerText escapes any
                    // markup in the details instead of parsing it.
                    XmlNode oEntryNode = this.m_CubeErrorReporterDoc.CreateNode(XmlNodeType.Element, AbmXmlTags.ABCXML_ENTRY_TAG, "");
                    XmlNode oParamNode = this.m_CubeErrorReporterDoc.CreateNode(XmlNodeType.Element, AbmXmlTags.ABCXML_PARAM_TAG, "");
                    oParamNode.InnerText = szEntryDetails;
                    oEntryNode.AppendChild(oParamNode);
                    oNewNode.AppendChild(oEntryNode);
                }
            }

        }

        // with context info
        private void AddMessageEntryWithContext(
            EErrorLevel eErrorLevel,
            long nMessageResourceId,
            string szEntryTitleDescription,
            string szEntryDetails,
            int cubeId,
            int pId,
            int scId)
        {
            // Uses the same search, creation and limit rules as AddMessageEntry. The only
            // difference is the three context attributes, which are set only when the element is
            // new.
            bool bFound = false;
            //  Check if a message with this ID already exists.
            XmlNodeList oMessageList;
            XmlNode oNewNode = null;

            oMessageList = this.m_oReport.SelectNodes("//" + AbmXmlTags.ABCXML_MESSAGE_TAG + "[@" + AbmXmlTags.ABCXML_RESOURCE_ID_ATTR + "='" + nMessageResourceId + "']");
            if (oMessageList.Count > 0)
            {
                for (int i = 0; i < oMessageList.Count; i++)
                {
                    oNewNode = oMessageList.Item(i);
                    string szErrorLevel = oNewNode.Attributes.GetNamedItem(AbmXmlTags.ABCXML_ERROR_LEVEL_ATTR).Value;
                    if (szErrorLevel == Convert.ToInt32(eErrorLevel).ToString())
                    {
                        bFound = true;
                        break;
                    }
                }
            }

            if (!bFound)
            {
                oNewNode = this.m_CubeErrorReporterDoc.CreateElement(AbmXmlTags.ABCXML_MESSAGE_TAG);
                XmlAttribute oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_RESOURCE_ID_ATTR);
                oNewAttribute.Value = nMessageResourceId.ToString(CultureInfo.InvariantCulture);
                oNewNode.Attributes.Append(oNewAttribute);

                oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_DESCRIPTION_ATTR);
                oNewAttribute.Value = szEntryTitleDescription;
                oNewNode.Attributes.Append(oNewAttribute);

                oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_ENTRY_COUNT_ATTR);
                oNewAttribute.Value = "0";
                oNewNode.Attributes.Append(oNewAttribute);

                oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_ERROR_LEVEL_ATTR);
                oNewAttribute.Value = Convert.ToInt32(eErrorLevel).ToString();
                oNewNode.Attributes.Append(oNewAttribute);

                // context
                oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_CUBE_ID_TAG);
                oNewAttribute.Value = cubeId.ToString();
                oNewNode.Attributes.Append(oNewAttribute);

                // context
                oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_PERIOD_ID_ATTR);
                oNewAttribute.Value = pId.ToString();
                oNewNode.Attributes.Append(oNewAttribute);

                // context
                oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_SCENARIO_ID_ATTR);
                oNewAttribute.Value = scId.ToString();
                oNewNode.Attributes.Append(oNewAttribute);

                this.m_oReport.AppendChild(oNewNode);
            }

            // The limit rule here is the same as in AddMessageEntry: a null detail still raises
            // the count, but it adds no entry.
            int nCnt = Convert.ToInt32(oNewNode.Attributes.GetNamedItem(AbmXmlTags.ABCXML_ENTRY_COUNT_ATTR).Value);
            nCnt++;	//  + count of new and existing subentries
            if (nCnt <= this.m_nMessageLimit || this.m_nMessageLimit == -1)
            {
                oNewNode.Attributes[AbmXmlTags.ABCXML_ENTRY_COUNT_ATTR].Value = nCnt.ToString(CultureInfo.InvariantCulture);

                //  Add new subentry.
                if (szEntryDetails != null)
                {
                    XmlNode oEntryNode = this.m_CubeErrorReporterDoc.CreateNode(XmlNodeType.Element, AbmXmlTags.ABCXML_ENTRY_TAG, "");
                    XmlNode oParamNode = this.m_CubeErrorReporterDoc.CreateNode(XmlNodeType.Element, AbmXmlTags.ABCXML_PARAM_TAG, "");
                    oParamNode.InnerText = szEntryDetails;
                    oEntryNode.AppendChild(oParamNode);
                    oNewNode.AppendChild(oEntryNode);
                }
            }

        }

        /// <summary>
        /// The ids are not quoted in the XPath, so the attributes are compared as numbers. The
        /// first matching PeriodScenario under the matching Cube is updated. A missing node makes
        /// this a no-op, but a found node must already carry a Status attribute, while a Message
        /// attribute is created when absent.
        /// </summary>
        private void UpdateOrosCubeContext(int cube, int period, int scenario, ECubeStatus status, string msg)
        {
            string xpath = string.Format("//Cube[@ItemId={0}]//PeriodScenario[@PeriodId={1} and @ScenarioId={2}]", cube, period, scenario);
            XmlNode ccNode = m_CubeErrorReporterDoc.SelectSingleNode(xpath);
            if(ccNode == null)
                return;
            XmlAttribute stat = ccNode.Attributes["Status"];
            // Status is stored as the integer value of the enum, not its name.
            stat.Value = ((int)status).ToString();
            XmlAttribute message_attr = ccNode.Attributes["Message"];
            if(message_attr == null)
            {
                message_attr = m_CubeErrorReporterDoc.CreateAttribute("Message");
                ccNode.Attributes.Append(message_attr);
            }
            message_attr.Value = msg;
        }


        /// <summary>
        /// With null input, a fresh document gets an empty command root. Otherwise the text is
        /// parsed, and its root must be the command element, because the report is looked up and
        /// appended only as a direct child of that root. Each count attribute is either read into
        /// its counter or created as "0". A non-numeric count makes Convert.ToInt32 throw.
        /// </summary>
        void CommonSetup(string xml_command)
        {
            this.m_CubeErrorReporterDoc = new XmlDocument();
            if (xml_command != null)
            {
                this.m_CubeErrorReporterDoc.LoadXml(xml_command);
            }
            else
            {
                XmlNode oNode = this.m_CubeErrorReporterDoc.CreateNode(XmlNodeType.Element, AbmXmlTags.ABCXML_OROSCMD_TAG, "");
                this.m_CubeErrorReporterDoc.AppendChild(oNode);

            }
            this.m_oReport = this.m_CubeErrorReporterDoc.SelectSingleNode(AbmXmlTags.ABCXML_OROSCMD_TAG + "/" + AbmXmlTags.ABCXML_REPORT_TAG);
            if (this.m_oReport == null)
            {
                this.m_oReport = this.m_CubeErrorReporterDoc.CreateNode(XmlNodeType.Element, AbmXmlTags.ABCXML_REPORT_TAG, "");
                this.m_CubeErrorReporterDoc.SelectSingleNode(AbmXmlTags.ABCXML_OROSCMD_TAG).AppendChild(this.m_oReport);
            }
            if (this.m_oReport.Attributes.GetNamedItem(AbmXmlTags.ABCXML_INFO_COUNT_ATTR) == null)
            {
                XmlAttribute oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_INFO_COUNT_ATTR);
                oNewAttribute.Value = "0";
                this.m_oReport.Attributes.Append(oNewAttribute);
            }
            else
            {
                this.m_nInformations = Convert.ToInt32(this.m_oReport.Attributes.GetNamedItem(AbmXmlTags.ABCXML_INFO_COUNT_ATTR).Value);
            }
            if (this.m_oReport.Attributes.GetNamedItem(AbmXmlTags.ABCXML_WARNING_COUNT_ATTR) == null)
            {
                XmlAttribute oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_WARNING_COUNT_ATTR);
                oNewAttribute.Value = "0";
                this.m_oReport.Attributes.Append(oNewAttribute);
            }
            else
            {
                this.m_nWarnings = Convert.ToInt32(this.m_oReport.Attributes.GetNamedItem(AbmXmlTags.ABCXML_WARNING_COUNT_ATTR).Value);
            }
            if (this.m_oReport.Attributes.GetNamedItem(AbmXmlTags.ABCXML_ERROR_COUNT_ATTR) == null)
            {
                XmlAttribute oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_ERROR_COUNT_ATTR);
                oNewAttribute.Value = "0";
                this.m_oReport.Attributes.Append(oNewAttribute);
            }
            else
            {
                this.m_nErrors = Convert.ToInt32(this.m_oReport.Attributes.GetNamedItem(AbmXmlTags.ABCXML_ERROR_COUNT_ATTR).Value);
            }
            if (this.m_oReport.Attributes.GetNamedItem(AbmXmlTags.ABCXML_FATAL_COUNT_ATTR) == null)
            {
                XmlAttribute oNewAttribute = this.m_CubeErrorReporterDoc.CreateAttribute(AbmXmlTags.ABCXML_FATAL_COUNT_ATTR);
                oNewAttribute.Value = "0";
                this.m_oReport.Attributes.Append(oNewAttribute);
            }
            else
            {
                this.m_nFatalErrors = Convert.ToInt32(this.m_oReport.Attributes.GetNamedItem(AbmXmlTags.ABCXML_FATAL_COUNT_ATTR).Value);
            }
        }
        #endregion private methods
    }

    /// <summary>
    /// CubeContextStatus overrides neither Equals nor GetHashCode, so two keys with the same ids
    /// would be different dictionary keys. All lookups therefore go through GetKey's linear scan
    /// and reuse the stored key instance, which keeps each triple unique.
    /// </summary>
    public class CubeContextStatuses
    {
        private Dictionary<CubeContextStatus, CubeException> CubeContextStatusMap = new Dictionary<CubeContextStatus, CubeException>();

        /// <summary>
        /// Reading creates a missing entry, so asking about an unknown triple adds one with status
        /// eStructureDirty and an empty message.
        /// </summary>
        public ECubeStatus GetStatus(int cube, int period, int scenario)
        {
            CubeException ex = this.GetException(cube, period, scenario);
            return ex.GetStatus();
        }

        /// <summary>
        /// Passing a null exception clears the message, which makes HasException false for that
        /// triple while the new status is kept.
        /// </summary>
        public void SetStatus(int cube, int period, int scenario, ECubeStatus status, Exception ex)
        {
            CubeException e = this.GetException(cube, period, scenario);
            e.SetStatus(status);
            e.SetMessage(ex);
        }
        
        /// <summary>
        /// Returns the live dictionary, so callers see, and can change, the same entries this
        /// object holds.
        /// </summary>
        public Dictionary<CubeContextStatus, CubeException> GetMap()
        {
            return CubeContextStatusMap;
        }

        public bool HasException(int cube, int period, int scenario)
        {
            // A period of 0 acts as a wildcard: every entry for the cube is checked whatever its
            // period or scenario, and the scenario argument is ignored. For example, an entry for
            // cube 5, period 3 and scenario 1 with message "x" makes a call with cube 5 and period
            // 0 return true.
            if(period == 0)
            {
                foreach(CubeContextStatus ccs in this.CubeContextStatusMap.Keys)
                {
                    if(ccs.cubeId != cube)
                        continue;
                    // This key is taken from the map itself, so GetException finds it and adds
                    // nothing. That matters because inserting during this foreach would end the
                    // enumeration with an exception.
                    CubeException ex = this.GetException(cube, ccs.periodId, ccs.scenarioId);
                    if(ex.HasException())
                        return true;
                }
                return false;
            }
            // A specific period creates the entry when it is missing, so the check itself leaves a
            // default entry behind.
            return this.GetException(cube, period, scenario).HasException();
        }

        /// <summary>
        /// Find-or-create: a missing triple gets a new key and a default CubeException, so the
        /// return value is never null.
        /// </summary>
        private CubeException GetException(int cube, int period, int scenario)
        {
            CubeContextStatus key = this.GetKey(cube, period, scenario);
            if(key == null)
            {
                key = new CubeContextStatus(cube, period, scenario);
                this.CubeContextStatusMap[key] = new CubeException();
            }
            return this.CubeContextStatusMap[key];
        }

        private CubeContextStatus GetKey(int cube, int period, int scenario)
        {
            foreach(CubeContextStatus ccs in this.CubeContextStatusMap.Keys)
            {
                if(cube == ccs.cubeId &&
                    period == ccs.periodId &&
                    scenario == ccs.scenarioId)
                {
                    return ccs;
                }
            }
            return null;
        }

    }

    public class CubeContextStatus
    {
        public int cubeId;
        public int periodId;
        public int scenarioId;

        public CubeContextStatus(int cubeID, int perId, int scId)
        {
            this.cubeId = cubeID;
            this.periodId = perId;
            this.scenarioId = scId;
        }

    }

    /// <summary>
    /// Holds a status and a message text, and is not itself a System.Exception. A new default
    /// instance means status eStructureDirty with an empty message.
    /// </summary>
    public class CubeException
    {
        public ECubeStatus status;
        public string strMessage;

        public CubeException()
        {
            this.SetMessage("");
            this.SetStatus(ECubeStatus.eStructureDirty);
        }

        public CubeException(ECubeStatus stat, Exception ex)
        {
            this.SetStatus(stat);
            this.SetMessage(ex);
        }

        public ECubeStatus GetStatus()
        {
            return this.status;
        }

        public void SetStatus(ECubeStatus status)
        {
            this.status = status;
        }

        /// <summary>
        /// Only the exception's Message text is kept. An exception whose Message is empty therefore
        /// leaves HasException false.
        /// </summary>
        public void SetMessage(Exception ex)
        {
            if (ex != null)
            {
                this.strMessage = ex.Message;
            }
            else
            {
                this.strMessage = "";
            }
        }

        public void SetMessage(string msg)
        {
            this.strMessage = msg;
        }

        /// <summary>
        /// Any message other than the empty string counts, including a null set through
        /// SetMessage(string).
        /// </summary>
        public bool HasException()
        {
            return this.strMessage != "";
        }

    }
    
}
