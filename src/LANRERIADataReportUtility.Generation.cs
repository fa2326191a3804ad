/*
 * Builds and runs the SQL for a configured data report and turns scheduler rows into SMS message
 * text. GenerateDataSetForDataReport is the entry point. It reads the XML report parameters,
 * stores the database names, user, division, info cluster and data access on the instance, and
 * loads any configuration the caller did not pass. It then calls GenerateDataSet, which uses
 * GenerateQuery and GenerateSelectClause to assemble the query text and executes it on the data
 * database. m_QueryParameters is written while GenerateQuery builds the where clause and is read
 * afterwards when the final query is built, so those steps must run in that order.
 * GetSMSSchedulerMessage stands apart: it fills a caller-supplied dictionary of message text keyed
 * by cell number.
 */
#region NameSpaces

using CaltaNiaUtility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FCAGetQueryType = CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType;
using FCAGetQuerySubType = CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType;

#endregion NameSpaces

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        #region Constructors

        /// <summary>
        /// Sets nothing; all working state is stored by GenerateDataSetForDataReport on each call,
        /// so the other generation methods depend on it having run first.
        /// </summary>
        public LANRERIADataReportUtility()
        {
        }

        #endregion Constructors

        #region Variables

        /// <summary>
        /// Query parameter values produced by CreateWhereClause in GenerateQuery and passed to
        /// FCAQueryUtility.BuildQuery in GenerateDataSet. It is replaced on every generation, so a
        /// later report built on the same instance overwrites the values of an earlier one.
        /// </summary>
        private List<object> m_QueryParameters = new List<object>();

        #endregion Variables

        #region Functions

        #region Common related Functions

        /// <summary>
        /// Each of these four getters returns a string field of the instance without computing
        /// anything, so the value is whatever another member of the class last stored there.
        /// </summary>
        public string GetReportHeading()
        {
            return m_ReportHeading;
        }

        public string GetReportSubHeading()
        {
            return m_ReportSubHeading;
        }

        public string GetReportDetailString()
        {
            return m_ReportDetailString;
        }

        public string GetReportPrintExtraInfoString()
        {
            return m_ReportPrintExtraInfoString;
        }

        /// <summary>
        /// Reads one scheduler's configuration, runs its stored query and adds message text to
        /// CellNoWiseMessage. It returns false when either dataset fails FCAValidateData. When no
        /// usable send-to column exists, it adds one entry keyed by the configured cell numbers.
        /// Otherwise it adds one entry per distinct send-to value, and each entry gathers that
        /// value's rows.
        /// </summary>
        public bool GetSMSSchedulerMessage(Guid ShedulerID, IFCAUtilityDataAccess iUtilityDataAccess, string companyDBName, Dictionary<string, string> CellNoWiseMessage, out string DBName)
        {
            #region Variables

            string CellNo = string.Empty;
            string Message = string.Empty;
            // DBName is an out parameter, so it is set here to make sure the caller gets a value
            // even on the early false returns.
            DBName = string.Empty;

            #endregion Variables

            // The scheduler reuses its email columns. EmailSubject holds the message template,
            // EmailBodyText holds the SQL to run and EmailIds holds the cell numbers. The left
            // join keeps the master row even when no detail row gives a period.
            string strMessageConfigurationQuery = " Select S.EmailSubject as Message, S.EmailBodyText as Query, S.EmailIds as CellNos, SD.PeriodFrom, SD.PeriodTo," +
                                                    "S.DBName, S.SendToField " +
                                                    " From ConSchedulerMaster S " +
                                                    " LEFT OUTER JOIN ConSchedulerDetail SD ON SD.SchedulerID = S.ID " +
                                                    " Where S.ID = '" + ShedulerID + "' ";

            DataSet dsMessageConfiguration = iUtilityDataAccess.GetData(FCAGetQueryType.DDL, FCAGetQuerySubType.SMS, companyDBName, strMessageConfigurationQuery);

            if (FCAValidateData.IsNotValidDataSet(dsMessageConfiguration))
            {
                return false;
            }

            // Only the first row is read, so if the join yields several detail rows, only the
            // first period is used.
            DataRow drMessageConfiguration = dsMessageConfiguration.Tables[0].Rows[0];
            CellNo = FCAConvert.ToString(drMessageConfiguration["CellNos"]);
            Message = FCAConvert.ToString(drMessageConfiguration["Message"]);
            DBName = FCAConvert.ToString(drMessageConfiguration["DBName"]);
            // Send To Field indicates to whom the message is sent.
            string strSendToField = FCAConvert.ToString(drMessageConfiguration["SendToField"]);
            string strMessageQuery = FCAConvert.ToString(drMessageConfiguration["Query"]);

            // The stored query marks its period bounds with these two fixed date literals. Each
            // literal is replaced by a Convert(DateTime, ..., 103) call built from PeriodFrom or
            // PeriodTo, so the query filters on the scheduler's period.
            strMessageQuery = strMessageQuery.Replace("'01/01/1753'", "Convert(DateTime, '" + FCAConvert.ToDateTimeString(FCAConvert.ToDateTime(drMessageConfiguration["PeriodFrom"])) + "', 103)");
            strMessageQuery = strMessageQuery.Replace("'01/01/1754'", "Convert(DateTime, '" + FCAConvert.ToDateTimeString(FCAConvert.ToDateTime(drMessageConfiguration["PeriodTo"])) + "', 103)");

            // The message query runs against the database named in the scheduler row, not against
            // companyDBName.
            DataSet dsResult = iUtilityDataAccess.GetData(FCAGetQueryType.DDL, FCAGetQuerySubType.SMS, DBName, strMessageQuery);

            if (FCAValidateData.IsNotValidDataSet(dsResult))
            {
                return false;
            }

            // Table ColumnHeading for Message
            string ColumnHeading = string.Empty;

            // Builds one heading from every column except the send-to column, separated by " * ".
            // For example, columns Party, Amount and SendTo with SendTo as the send-to field give
            // "Party * Amount => ".
            foreach (DataColumn column in dsResult.Tables[0].Columns)
            {
                if (column.ColumnName != strSendToField)
                    ColumnHeading += column.ColumnName + " * ";
            }

            // Strips the trailing " * " left by the loop before "=> " is appended.
            ColumnHeading = ColumnHeading.Remove(ColumnHeading.Length - 3);
            ColumnHeading += "=> ";

            // If no Send To Field is found, all table values are recorded once in a single message.
            if (string.IsNullOrWhiteSpace(strSendToField) || !strMessageQuery.Contains(strSendToField))
            {
                // In this branch every column, including any send-to column, is written for each
                // row. Values are joined by " * " and each row ends with "; ", so two rows give "A
                // * 10; B * 20; ".
                string ResultTableValues = string.Empty;

                foreach (DataRow row in dsResult.Tables[0].Rows)
                {
                    foreach (DataColumn column in dsResult.Tables[0].Columns)
                    {
                        ResultTableValues += FCAConvert.ToString(row[column.ColumnName]) + " * ";
                    }

                    ResultTableValues = ResultTableValues.Remove(ResultTableValues.Length - 3);
                    ResultTableValues += "; ";
                }

                // The "<Query>" token in the template is replaced by the heading followed by all
                // row values.
                Message = Message.Replace("<Query>", ColumnHeading + ResultTableValues);
                // Dictionary.Add throws if CellNo is already a key, so in this branch the caller's
                // dictionary must not already hold this scheduler's cell numbers.
                CellNoWiseMessage.Add(CellNo, Message);
                return true;
            }

            // Table Values for Message
            foreach (DataRow row in dsResult.Tables[0].Rows)
            {
                // The key joins the row's send-to value and the configured cell numbers with a
                // comma. For example, a send-to value "9000" and cell numbers "8000" give
                // "9000,8000". All rows with the same send-to value therefore gather under one
                // key.
                string strKey = FCAConvert.ToString(row[strSendToField]) + "," + CellNo;

                // The first row for a key seeds its entry with the column heading. Later rows only
                // append values, so the heading appears once per recipient.
                if (!CellNoWiseMessage.ContainsKey(strKey))
                {
                    CellNoWiseMessage.Add(strKey, ColumnHeading);
                }

                string ResultTableValues = string.Empty;

                foreach (DataColumn column in dsResult.Tables[0].Columns)
                {
                    if (column.ColumnName != strSendToField)
                        ResultTableValues += FCAConvert.ToString(row[column.ColumnName]) + " * ";
                }

                // As in the heading, the trailing " * " is removed and "; " closes the row before
                // it is appended to that recipient's text.
                ResultTableValues = ResultTableValues.Remove(ResultTableValues.Length - 3);
                ResultTableValues += "; ";

                // Unlike the single-message branch, the "<Query>" template is not applied here, so
                // entries hold only the heading and row values.
                CellNoWiseMessage[strKey] += ResultTableValues;
            }

            return true;
        }

        /// <summary>
        /// Parsing the query message, and Parses the strings in [ ]
        /// </summary>
        /// <param name="message"> Message wuth String in [ ] to Parase </param>
        /// <param name="drValues"></param>
        /// <returns></returns>
        private string ParseMessage(string message, DataRow drValues)
        {
            #region Variables

            // Replaces each "[Column]" placeholder in the message with that column's value from
            // drValues. For example, "Qty [Qty] due" with Qty = 5 becomes "Qty 5 due". A name that
            // is not a column of the row is replaced by an empty string.
            int iIndexOfFirstOpenSquareBracket = 0;
            int iIndexOfFirstCloseSquareBracket = 0;
            string strColumName = string.Empty;
            string strReplaceValue = string.Empty;

            #endregion Variables

            // Search for '[' and ']'
            // Parse The strings in Brackets with Column Values from drValues
            while (message.Contains('[') && message.Contains(']'))
            {
                #region Variables

                strColumName = string.Empty;
                strReplaceValue = string.Empty;

                #endregion Variables

                iIndexOfFirstOpenSquareBracket = message.IndexOf('[');
                iIndexOfFirstCloseSquareBracket = message.IndexOf(']');

                // If the first ']' comes before the first '[', the text is returned as it stands,
                // which ends the loop when the brackets cannot pair.
                if (iIndexOfFirstCloseSquareBracket > iIndexOfFirstOpenSquareBracket)
                {
                    strColumName = message.Substring(iIndexOfFirstOpenSquareBracket + 1, iIndexOfFirstCloseSquareBracket - iIndexOfFirstOpenSquareBracket - 1);
                }
                else
                {
                    return message;
                }

                if (drValues.Table.Columns.Contains(strColumName))
                {
                    strReplaceValue = FCAConvert.ToString(drValues[strColumName]);
                }

                // Replace removes every occurrence of this placeholder at once, and each pass
                // removes at least the pair it found, so the loop always finishes.
                message = message.Replace("[" + strColumName + "]", strReplaceValue);
            }

            return message;
        }

        /// <summary>
        /// Generates the dataset for the data report/ Reportobject.
        /// </summary>
        /// <param name="reportObjectID"> Data Report/ Report ID </param>
        /// <param name="strDataReportParameter">
        /// Parameters that user supplied in the Report UI. These parameters are saved along with
        /// the report definition.
        /// </param>
        /// <param name="strCompanyDBName"></param>
        /// <param name="strDataDBName"></param>
        /// <param name="dsDataReportReportDetail"> Data Report Detail Configurations. </param>
        /// <param name="dsDataReportObjectWiseReportName"></param>
        /// <param name="dicReportColumnConfiguration"></param>
        /// <returns></returns>
        public DataSet GenerateDataSetForDataReport(FCAMenuMaster menuMaster,
                                                    FCAInfoCluster infoCluster,
                                                    string strDataReportParameter,
                                                    string strCompanyDBName,
                                                    string strDataDBName,
                                                    IFCAUtilityDataAccess iUtilityDataAccess,
                                                    ref int iLedgerIndex,
                                                    DataSet dsDataReportReportDetail = null,
                                                    DataSet dsDataReportObjectWiseReportName = null,
                                                    List<FCAReportFilterDetail> lstReportFilterDetails = null,
                                                    Dictionary<string, FCAReportColumnConfiguration> dicReportColumnConfiguration = null,
                                                    string selectedIDs = "")
        {
            // Any exception during setup or generation is logged under this method's name and
            // turned into a null result, so callers see null for both invalid input and runtime
            // failure.
            try
            {
                // The data access object is stored first because every later lookup and the query
                // execution in GenerateDataSet go through m_iUtilityDataAccess.
                m_iUtilityDataAccess = iUtilityDataAccess;

                if (m_iUtilityDataAccess == null)
                {
                    return null;
                }

                // Parse parameters.
                FCADataReportParameters reportParameters = FCAXMLUtility.ReadObjectFromString(typeof(FCADataReportParameters), strDataReportParameter) as FCADataReportParameters;

                if (reportParameters == null)
                {
                    return null;
                }

                FCADataReportParameterInfo paramteterValue = reportParameters.GetParamInfo(FCADataReportParameterNameEnum.UserType);

                if (paramteterValue == null)
                {
                    return null;
                }

                m_UserID = FCAConvert.ToGuid(reportParameters.GetParamValue(FCADataReportParameterNameEnum.UserID));
                m_UserType = (FCAServiceUserType)FCAConvert.ToInt32(paramteterValue.Value);

                Guid iReportID = FCAConvert.ToGuid(reportParameters.GetParamValue(FCADataReportParameterNameEnum.ReportID));
                m_strCompanyDBName = strCompanyDBName;
                m_strDataDBName = strDataDBName;
                m_LoginDivisionID = FCAConvert.ToGuid(reportParameters.GetParamValue(FCADataReportParameterNameEnum.LoginDivisionID));

                Guid iLoginBranchCode = FCAConvert.ToGuid(reportParameters.GetParamValue(FCADataReportParameterNameEnum.LoginBranchCode));

                m_InfoCluster = infoCluster;
                // The data retrieval helper is created from the infoCluster argument as passed,
                // before CreateOrFillInfoCluster returns the filled cluster that m_InfoCluster
                // then holds.
                m_DataRetrivals = new FCADataRetrivals2(infoCluster, iUtilityDataAccess);

                // Fill info cluster.
                m_InfoCluster = FCAInfoCluster.CreateOrFillInfoCluster(infoCluster,
                    m_strCompanyDBName,
                    m_strDataDBName,
                    iLoginBranchCode,
                    m_LoginDivisionID,
                    m_UserID,
                    m_UserType,
                    m_iUtilityDataAccess);

                // Each of the four optional arguments is loaded from the company database only
                // when the caller passed null. A caller that already holds them can pass them in
                // and avoid these round trips.
                if (dsDataReportReportDetail == null)
                {
                    dsDataReportReportDetail = m_iUtilityDataAccess.GetData(FCAGetQueryType.DDL, FCAGetQuerySubType.ReportDetail, m_strCompanyDBName, " And RptDataReportDetail.ReportID = '" + iReportID + "'");
                }

                if (dsDataReportObjectWiseReportName == null)
                {
                    dsDataReportObjectWiseReportName = m_iUtilityDataAccess.GetData(FCAGetQueryType.DDL, FCAGetQuerySubType.ObjectWiseReportName, m_strCompanyDBName,
                        "and CompanyID IS NULL or CompanyID= '" + m_InfoCluster.CompanyInfo.Basic.ID + "' and Inactive=0");
                }

                if (dicReportColumnConfiguration == null)
                {
                    dicReportColumnConfiguration = FCAReportColumnConfiguration.ConvertDSToReportColumnConfigration(
                        m_iUtilityDataAccess.GetData(FCAGetQueryType.DML, FCAGetQuerySubType.ReportObjectColumn, strCompanyDBName, iReportID));
                }

                if (lstReportFilterDetails == null)
                {
                    lstReportFilterDetails = FCAReportFilterDetail.ConvertDSToReportFilterDeatil(
                        m_iUtilityDataAccess.GetData(FCAGetQueryType.DML, FCAGetQuerySubType.ObjectWiseReportFilters, strCompanyDBName, (int)menuMaster));
                }

                // FillControlDetail supplies the filter controls used by CreateWhereClause; a null
                // list stops generation with null.
                List<PrintControlProperty> lstPrintControlProperty = FillControlDetail(strDataDBName, lstReportFilterDetails, m_InfoCluster, menuMaster, m_iUtilityDataAccess);

                if (lstPrintControlProperty == null)
                {
                    return null;
                }

                return GenerateDataSet(menuMaster, iReportID, reportParameters, dsDataReportReportDetail,
                    dsDataReportObjectWiseReportName, dicReportColumnConfiguration, lstPrintControlProperty, selectedIDs, ref iLedgerIndex);
            }
            catch (Exception exception)
            {
                FCAMessageLogger.LogMessageException("FCADataReportUtility.GenerateDataSetForDataReport", exception);
                return null;
            }
        }

        /// <summary>
        /// V-Types For Which Valuation Date is Considered Are Formed in this Method
        /// </summary>
        /// <returns></returns>
        public static string GetExcludeVTypeForValuation(FCAInfoCluster InfoCluster)
        {
            #region Variables

            string strExcludeValuationDate = string.Empty;
            List<FCAMenuMaster> listFCAMenuMasters = new List<FCAMenuMaster>();

            listFCAMenuMasters.Add(FCAMenuMaster.OpeningBalance);
            listFCAMenuMasters.Add(FCAMenuMaster.IssueForProduction);
            listFCAMenuMasters.Add(FCAMenuMaster.ReceiptFromProduction);
            listFCAMenuMasters.Add(FCAMenuMaster.Consume);
            listFCAMenuMasters.Add(FCAMenuMaster.ReceiptOfByProduct);
            listFCAMenuMasters.Add(FCAMenuMaster.BatchProcessCost);

            #endregion Variables

            foreach (FCAMenuMaster FCAMenuMaster in listFCAMenuMasters)
            {
                if (InfoCluster.DocumentSetup.GetValue(FCAMenuMaster, FCADocumentSetupType.LeftOutFromValuation) == "1")
                {
                    strExcludeValuationDate = strExcludeValuationDate + FCAMenuMaster.GetHashCode().ToString() + ",";

                    if (FCAMenuMaster == FCAMenuMaster.Consume)
                    {
                        strExcludeValuationDate = strExcludeValuationDate + FCAMenuMaster.PongaForCapital.GetHashCode().ToString() + ",";
                    }
                }
            }

            strExcludeValuationDate += "0";
            return strExcludeValuationDate;
        }

        #endregion Common related Functions
        
        /// <summary>
        /// Generate dataset by executing query.
        /// </summary>
        /// <param name="ReportID"></param>
        /// <param name="reportParameters"></param>
        /// <param name="dsDataReportReportDetail"></param>
        /// <param name="dsDataReportObjectWiseReportName"></param>
        /// <param name="dicReportColumnConfiguration"></param>
        /// <param name="lstPrintControlProperty"></param>
        /// <returns></returns>
        private DataSet GenerateDataSet(FCAMenuMaster ReportType,
            Guid ReportID,
            FCADataReportParameters reportParameters,
            DataSet dsDataReportReportDetail,
            DataSet dsDataReportObjectWiseReportName,
            Dictionary<string, FCAReportColumnConfiguration> dicReportColumnConfiguration,
            List<PrintControlProperty> lstPrintControlProperty,
            string selectedIDs,
            ref int iLedgerIndex)
        {

            // Checks the inputs needed to build the query and logs only the first problem found in
            // this order. For example, an empty ReportID is reported even when the database names
            // are also empty.
            if (ReportID == Guid.Empty
                || string.IsNullOrWhiteSpace(m_strCompanyDBName)
                || string.IsNullOrWhiteSpace(m_strDataDBName)
                || reportParameters == null
                || FCAValidateData.IsNotValidDataSet(dsDataReportReportDetail)
               )
            {
                if (ReportID == Guid.Empty)
                {
                    FCAMessageLogger.LogMessage("GenerateDataSet", "Invalid report ID", System.Diagnostics.EventLogEntryType.Error);
                }
                else if (string.IsNullOrWhiteSpace(m_strCompanyDBName))
                {
                    FCAMessageLogger.LogMessage("GenerateDataSet", "Invalid Company DB Name", System.Diagnostics.EventLogEntryType.Error);
                }
                else if (string.IsNullOrWhiteSpace(m_strDataDBName))
                {
                    FCAMessageLogger.LogMessage("GenerateDataSet", "Invalid Data DB Name", System.Diagnostics.EventLogEntryType.Error);
                }
                else if (reportParameters == null)
                {
                    FCAMessageLogger.LogMessage("GenerateDataSet", "Invalid report parameters", System.Diagnostics.EventLogEntryType.Error);
                }
                else if (FCAValidateData.IsNotValidDataSet(dsDataReportReportDetail))
                {
                    FCAMessageLogger.LogMessage("GenerateDataSet", "Invalid Data Report report detail", System.Diagnostics.EventLogEntryType.Error);
                }
                else
                {
                    FCAMessageLogger.LogMessage("GenerateDataSet", "Invalid itemRateValuationInput parameters", System.Diagnostics.EventLogEntryType.Error);
                }

                return null;
            }

            // GenerateQuery also sets m_QueryParameters, which is why it must run before
            // BuildQuery below.
            string strQuery = GenerateQuery(ReportType, ReportID, reportParameters, dsDataReportReportDetail, dsDataReportObjectWiseReportName, dicReportColumnConfiguration, lstPrintControlProperty, selectedIDs);

            if (string.IsNullOrWhiteSpace(strQuery))
            {
                FCAMessageLogger.LogMessage("GenerateDataSet", string.Format("Unable to generate query for report ID {0}", ReportID), System.Diagnostics.EventLogEntryType.Error);
                return null;
            }

            // Replace Company DB name.
            strQuery = strQuery.Replace("FCA_REPORT_COMPANYNAME", m_strCompanyDBName);

            string[] strTableNames = null;
            // BuildQuery also fills strTableNames through the ref argument, and those names are
            // passed to GetData to name the result tables.
            strQuery = FCAQueryUtility.BuildQuery(string.Empty, strQuery, ref strTableNames, m_QueryParameters.ToArray());

            // Report Header.
            ReportHeading(ReportType, ReportID, dsDataReportObjectWiseReportName, reportParameters);

            strQuery = FCAConvert.RemoveFCAParams(strQuery, m_strCompanyDBName);

            // The query runs on the data database, not the company database.
            DataSet dsDataReport = m_iUtilityDataAccess.GetData(strQuery, m_strDataDBName, strTableNames);

            if (dsDataReport == null)
            {
                FCAMessageLogger.LogMessage("GenerateDataSet", string.Format("Unable to generate dataser for query ID {0}", strQuery), System.Diagnostics.EventLogEntryType.Error);
                return null;
            }
            
            // ModifyDataSet takes the dataset by ref and may replace it, so the validity check
            // below looks at the modified result.
            ModifyDataSet(ref dsDataReport, ReportType, ReportID, reportParameters, dicReportColumnConfiguration, dsDataReportObjectWiseReportName, ref iLedgerIndex);
            
            // An empty result is logged only for menu values whose hash code is below 5000 and
            // that are not in the case list. The dataset is returned either way, so callers must
            // check for empty tables themselves.
            if (FCAValidateData.IsNotValidDataSet(dsDataReport) && ReportType.GetHashCode() < 5000)
            {
                switch (ReportType)
                {
                   case FCAMenuMaster.StockDetail:
                   case FCAMenuMaster.GeneralLedger:
                   case FCAMenuMaster.AccountComparison:
                   case FCAMenuMaster.StockLedger:
                   case FCAMenuMaster.PartyLedger:
                   case FCAMenuMaster.SubPartyLedger:
                   case FCAMenuMaster.MaterialBalanceConfirmationSendReceive:
                   case FCAMenuMaster.AdvanceRequestFIFOMonitoring:
                   case FCAMenuMaster.PartyWiseHoldingAndSuggestedLedgerAccount:
                   case FCAMenuMaster.PartyWiseHoldingAndSuggestedLedgerAccounting:
                   case FCAMenuMaster.AdvanceAdjustmentDetail:
                   case FCAMenuMaster.CompareBalanceandPODueDetails:
                   case FCAMenuMaster.SuggestionView:
                   case FCAMenuMaster.BalanceConfirmationLetterDetail:
                     break;
                    default:
                        FCAMessageLogger.LogMessage("GenerateDataSet", "No record exists for given criteria", System.Diagnostics.EventLogEntryType.Error);
                        break;
                }
            }

            return dsDataReport;
        }

        /// <summary>
        /// Generates query from user defined query and with specific fields.
        /// </summary>
        /// <returns></returns>
        private string GenerateQuery(FCAMenuMaster menuMaster,
            Guid ReportID,
            FCADataReportParameters reportParameters,
            DataSet dsDataReportReportDetail,
            DataSet dsDataReportObjectWiseReportName,
            Dictionary<string, FCAReportColumnConfiguration> dicReportColumnConfiguration,
            List<PrintControlProperty> lstPrintControlProperty,
            string selectedIDs)
        {
            // The full query is the select clause followed by the stored DataQuery text. If no
            // select clause can be built, an empty string is returned, which GenerateDataSet logs
            // and turns into null.
            string strSelectClause = GenerateSelectClause(menuMaster, ReportID, dsDataReportReportDetail, dsDataReportObjectWiseReportName, dicReportColumnConfiguration);

            if (string.IsNullOrWhiteSpace(strSelectClause))
            {
                return string.Empty;
            }

            // Create complete query.
            string strDataQuery = strSelectClause + " " + FCAConvert.ToString(dsDataReportReportDetail.Tables[0].Rows[0]["DataQuery"]);

            // customize query.
            strDataQuery = CustomizeDataQuery(menuMaster, ReportID, strDataQuery, reportParameters, m_InfoCluster);

            // Add conditions.
            Dictionary<string, string> Filters = CreateWhereClause(strDataQuery, reportParameters, lstPrintControlProperty, m_strDataDBName, m_iUtilityDataAccess, m_InfoCluster, out m_QueryParameters);

            // When the report configures a WhereInColumn, that column is placed before the filter
            // text of the first placeholder found. For example, column "V.ID" and filter "IN
            // (1,2)" give "V.ID IN (1,2)".
            if (Filters.ContainsKey("LANRERIA_REPORT_PARAM1"))
            {
                Filters["LANRERIA_REPORT_PARAM1"] = FCAConvert.ToString(dsDataReportReportDetail.Tables[0].Rows[0]["WhereInColumn"]) + " " + Filters["LANRERIA_REPORT_PARAM1"];
            }
            else if (Filters.ContainsKey("LANRERIA_REPORT_PARAM_A"))
            {
                Filters["LANRERIA_REPORT_PARAM_A"] = FCAConvert.ToString(dsDataReportReportDetail.Tables[0].Rows[0]["WhereInColumn"]) + " " + Filters["LANRERIA_REPORT_PARAM_A"];
            }
            else if (FCAConvert.ToString(dsDataReportReportDetail.Tables[0].Rows[0]["WhereInColumn"]) != string.Empty)
            {  
               // With explicit selected IDs, the placeholder is replaced directly by " And
               // <column> IN " plus selectedIDs as given. selectedIDs must therefore already be a
               // parenthesized SQL list.
               if (!string.IsNullOrWhiteSpace(selectedIDs))
                {
                    strDataQuery = strDataQuery.Replace("LANRERIA_REPORT_PARAM1", " And " + FCAConvert.ToString(dsDataReportReportDetail.Tables[0].Rows[0]["WhereInColumn"]) + " IN " + selectedIDs);
                }
                else
                {
                    // Without selected IDs, the bare column name becomes the placeholder's
                    // replacement text.
                    Filters.Add("LANRERIA_REPORT_PARAM1", FCAConvert.ToString(dsDataReportReportDetail.Tables[0].Rows[0]["WhereInColumn"]));
                }
            }

            // replace parameters in query.
            foreach (string keyword in Filters.Keys)
            {
                // Keys are replaced in dictionary order. An empty key is skipped because
                // String.Replace throws on an empty search string.
                if (keyword != string.Empty)
                {
                    strDataQuery = strDataQuery.Replace(keyword, Filters[keyword]);
                }
            }
            
            // Parameters nested inside other parameters are only fully replaced by a second pass.
            foreach (string keyword in Filters.Keys)
            {
                if (keyword != string.Empty)
                {
                    strDataQuery = strDataQuery.Replace(keyword, Filters[keyword]);
                }
            }

            return strDataQuery;
        }

        /// <summary>
        /// Appends the key column that the given report type needs, unless the select clause
        /// already contains it as " column,". For example, a GeneralLedger clause without " FGLID,"
        /// gets " FGLID," added at its end. Report types not listed add nothing.
        /// </summary>
        private void AddCompulsoryColumns(FCAMenuMaster reportObjectID, ref string strSelectClause)
        {
            // Some columns needed in report query result.
            List<string> compulsoryColumns = new List<string>();

            switch (reportObjectID)
            {
                case FCAMenuMaster.GeneralLedger:
                case FCAMenuMaster.AccountComparison:
                    compulsoryColumns.Add(@"FGLID");
                    break;

                case FCAMenuMaster.StockLedger:
                    compulsoryColumns.Add(@"FSLID");
                    break;

                case FCAMenuMaster.SubPartyLedger:
                    compulsoryColumns.Add(@"FSubPartyID");
                    break;

                case FCAMenuMaster.PartyLedger:
                    compulsoryColumns.Add(@"FPartyID");
                    break;

                case FCAMenuMaster.StockDetail:
                    compulsoryColumns.Add(@"FItemID");
                    break;

                case FCAMenuMaster.MaterialBalanceConfirmationSendReceive:
                case FCAMenuMaster.AdvanceRequestFIFOMonitoring:
                    compulsoryColumns.Add(@"PartyID");
                    break;
            }

            foreach (string column in compulsoryColumns)
            {
                // The match needs a leading space and a trailing comma, which is the form
                // GenerateSelectClause writes for each column. An aliased expression ending "As
                // FGLID," also counts as present.
                if (!strSelectClause.Contains(" " + column + ","))
                {
                    strSelectClause = strSelectClause + " " + column + ",";
                }
            }
        }

        private string GenerateSelectClause(FCAMenuMaster menuMaster,
            Guid ReportID,
            DataSet dsDataReportReportDetail,
            DataSet dsDataReportObjectWiseReportName,
            Dictionary<string, FCAReportColumnConfiguration> dicReportColumnConfiguration)
        {
            string strSelectClause = string.Empty;

            // In Normal design mode, the stored select clause is used exactly as configured. In
            // that mode, no drill-down, dependent or compulsory columns are added.
            if (FCAConvert.ToInt32(dsDataReportReportDetail.Tables[0].Rows[0]["QueryExecutionType"]) == (int)FCAReportDesignMode.Normal)
            {
                strSelectClause = FCAConvert.ToString(dsDataReportReportDetail.Tables[0].Rows[0]["DataQuerySelectClause"]);
            }
            else
            {
                strSelectClause += @"Select   ";

                // Distinct is added only when this report's row in the report-name table has
                // DistinctRecord equal to 1.
                if (FCAConvert.ToInt32(FCAApplicationMethod.GetColumnValue(dsDataReportObjectWiseReportName, "ID",
                                                                      ReportID.ToString(), "DistinctRecord")) == 1)
                {
                    strSelectClause += @" Distinct ";
                }

                // Holds the names already written, so a column shared by several configurations,
                // or also used as a drill-down column, is selected only once.
                List<string> colAdded = new List<string>();
                
                // Add drilldown columns at start. This columns are needed for drill down report to work.
                DataRow[] arrReportDetail = dsDataReportObjectWiseReportName.Tables[0].Select(@"ID='" + ReportID + @"'");

                // The report-level drill-down columns go first in the select list, ahead of the
                // user's columns.
                if (arrReportDetail != null && arrReportDetail.Length > 0)
                {
                    string DrillDataColumnName = FCAConvert.ToString(arrReportDetail[0]["DrillDataColumnName"]);
                    string DrillObjectColumnName = FCAConvert.ToString(arrReportDetail[0]["DrillObjectColumnName"]);
                    if (!string.IsNullOrWhiteSpace(DrillDataColumnName))
                    {
                        strSelectClause = strSelectClause + " " + DrillDataColumnName + @",";
                        colAdded.Add(DrillDataColumnName);
                    }
                    if (!string.IsNullOrWhiteSpace(DrillObjectColumnName))
                    {
                        strSelectClause = strSelectClause + " " + DrillObjectColumnName + @",";
                        colAdded.Add(DrillObjectColumnName);
                    }
                }

                // Get selected columns.
                if (dicReportColumnConfiguration != null)
                {
                    foreach (FCAReportColumnConfiguration reportColumnConfiguration in dicReportColumnConfiguration.Values)
                    {
                        // Report object wise mandatory columns will add at the end.
                        if (reportColumnConfiguration.IsAddedByFCACustomize)
                        {
                            continue;
                        }

                        string strColumnName = reportColumnConfiguration.ColumnName;
                        string strDataTypeDepCol = reportColumnConfiguration.DataTypeDepCol;
                        string strSummaryDependentColumn = reportColumnConfiguration.SummaryDependentColumn;
                        string strDrillDataColumn = reportColumnConfiguration.DrillDataColumnName;
                        string strDrillObjectColumn = reportColumnConfiguration.DrillObjectColumnName;

                        if (!colAdded.Contains(strColumnName))
                        {
                            // A column with an Expression is selected as "expression As name", so
                            // the result keeps the configured column name. Otherwise the name is
                            // selected directly.
                            if (string.IsNullOrWhiteSpace(reportColumnConfiguration.Expression))
                            {
                                strSelectClause = strSelectClause + " " + strColumnName + @",";
                            }
                            else
                            {
                                strSelectClause = strSelectClause + " " + reportColumnConfiguration.Expression + " As " + strColumnName + @",";
                            }

                            colAdded.Add(strColumnName);
                        }

                        // Columns that drive data type, summary or drill-down behaviour are also
                        // selected, so the result holds them even if the user did not choose them.
                        if (!string.IsNullOrWhiteSpace(strDataTypeDepCol)
                            && !colAdded.Contains(strDataTypeDepCol))
                        {
                            strSelectClause = strSelectClause + " " + strDataTypeDepCol + @",";
                            colAdded.Add(strDataTypeDepCol);
                        }

                        if (!string.IsNullOrWhiteSpace(strSummaryDependentColumn)
                            && !colAdded.Contains(strSummaryDependentColumn))
                        {
                            strSelectClause = strSelectClause + " " + strSummaryDependentColumn + @",";
                            colAdded.Add(strSummaryDependentColumn);
                        }

                        // To drill down data, underlying drill down data needed. for that columns added.
                        if (!string.IsNullOrWhiteSpace(strDrillDataColumn)
                            && !colAdded.Contains(strDrillDataColumn))
                        {
                            strSelectClause = strSelectClause + " " + strDrillDataColumn + @",";
                            colAdded.Add(strDrillDataColumn);
                        }

                        if (!string.IsNullOrWhiteSpace(strDrillObjectColumn)
                            && !colAdded.Contains(strDrillObjectColumn))
                        {
                            strSelectClause = strSelectClause + " " + strDrillObjectColumn + @",";
                            colAdded.Add(strDrillObjectColumn);
                        }
                    }
                }

                // Some columns for oarticular object is needed all the time though user doesnt include those columns. code must add it.
                AddCompulsoryColumns(menuMaster, ref strSelectClause);

                // Remove last comma.
                strSelectClause = strSelectClause.Remove(strSelectClause.Length - 1);
            }

            // A clause that is only the Select keyword becomes empty. For example, "Select  "
            // trims to "SELECT" and is returned as "", which GenerateQuery treats as failure.
            if (strSelectClause.Trim().ToUpper() == @"SELECT")
            {
                strSelectClause = string.Empty;
            }

            return strSelectClause;
        }

        /// <summary>
        /// Builds the payroll period that ends in the given month. PayrollCalculateUpto is the
        /// cutoff day, and 0 or 32 means the whole calendar month. A month or year of 0 returns a
        /// new FCAPeriod with its dates left unset.
        /// </summary>
        private static FCAPeriod GetPayrollMonthPeriod(int month, int year, int PayrollCalculateUpto)
        {
            FCAPeriod fcaPeriod = new FCAPeriod();

            if (month == 0 || year == 0)
            {
                return fcaPeriod;
            }

            DateTime DateStart = new DateTime(year, month, 1);
            DateTime DateEnd = DateStart.AddMonths(1).AddDays(-1);

            if (PayrollCalculateUpto == 0)
            {
                PayrollCalculateUpto = 32;
            }

            // Monthly or Period greater than total days, then calculate full month.
            if (PayrollCalculateUpto == 32 || PayrollCalculateUpto > DateEnd.Day)
            {
                fcaPeriod.FromDate = DateStart;
                fcaPeriod.ToDate = DateEnd;
            }
            else
            {
                // Otherwise the period ends on the cutoff day and starts the day after the same
                // day in the previous month. For example, cutoff 25 runs from the 26th of the
                // previous month to the 25th. AddMonths clamps to a shorter month's end, so cutoff
                // 30 after a 28-day month gives a start on the 1st.
                fcaPeriod.ToDate = new DateTime(year, month, PayrollCalculateUpto);
                fcaPeriod.FromDate = fcaPeriod.ToDate.AddMonths(-1).AddDays(1);
            }

            return fcaPeriod;
        }

        #endregion Functions
    }
}
