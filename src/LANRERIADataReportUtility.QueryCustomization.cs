/*
 * Rewrites a report's SQL text before it runs, replacing placeholder tokens and sentinel date
 * literals with filters, column lists and dates taken from the report parameters and the company
 * setup. CustomizeDataQuery reads most parameter values up front, then one switch on the menu runs
 * the branch that edits the text for that report. Most branches call string.Replace on tokens such
 * as LANRERIA_REPORT_PARAM2, so a token the template lacks is ignored and a token the branch does
 * not fill stays in the text. A few branches query the database through GetMisDataset to decide
 * what to insert. After the switch, any '01/01/1753' and '01/01/1754' literals still present
 * become the from- and to-dates, so a branch that wants other dates there must replace them first
 * or change dtFromDate and dtToDate.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CaltaNiaUtility;

namespace NorlaRex
{
    #region public class LANRERIADataReportUtility
    public partial class LANRERIADataReportUtility
    {
        #region Customize Query
        /// <summary>
        /// menuMaster picks the branch, and in some branches ReportID picks a variant within it.
        /// strQuery is the template text, which is returned edited. InfoCluster supplies accounting
        /// periods, default ledgers and setup options. Each Replace call swaps every occurrence of
        /// its token, so a template that repeats a token gets the same text in each spot. Branches
        /// never undo one another's work because only one branch runs per call.
        /// </summary>
        public static string CustomizeDataQuery(LANRERIAMenuMaster menuMaster, Guid ReportID, String strQuery, LANRERIADataReportParameters reportParameters, LANRERIAInfoCluster InfoCluster)
        {
            // With no parameters nothing is replaced, not even the sentinel dates handled at the
            // end, so the template comes back exactly as it was given.
            if (reportParameters == null)
            {
                // Returning here also skips the ReportID fallback and any database lookups the
                // branches would make.
                return strQuery;
            }

            // sWhere is shared by many branches. Only one branch runs per call, so it is still
            // empty when that branch starts, and the branches that build it with += depend on
            // that.
            string sWhere = string.Empty;

            // Dates arrive as strings and are parsed once here. Several branches recompute
            // dtFromDate or dtToDate, and the replacements after the switch then use the
            // recomputed values rather than the parsed ones.
            string strFromDate = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.FromDate);
            string strToDate = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ToDate);

            DateTime dtFromDate = LANRERIAConvert.ToDateTimeFromString(strFromDate);
            DateTime dtToDate = LANRERIAConvert.ToDateTimeFromString(strToDate);

            // Branches use this flag as an "only non-zero rows" switch, for example closing stock,
            // balance or movement not equal to zero. In some outstanding reports it narrows "not
            // zero" to "greater than zero".
            bool includeOpeningBalance = LANRERIAConvert.ToBoolean(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.IncludeZeroOpeningBalance));
            // Month and year numbers feed the payroll, full-and-final, monthly and accounting-year
            // branches. Where a DateTime is built from them, a month outside 1–12 or an invalid
            // year makes the constructor throw.
            int iMonth = LANRERIAConvert.ToInt32(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AcctMonth));
            int iYear = LANRERIAConvert.ToInt32(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AcctYear));
            // style, order and lot are kept as text. Each branch that uses order converts it
            // itself: to an int when it is a count or a day offset, and to a double when it is a
            // ratio limit.
            string style = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.Style);
            string order = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.Order);
            string lot = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.Lot);
            string divisionIDs = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.DivisionLedger);
            string multidetvalue4 = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.MultiDetValue4);
            // The ClassType parameter carries the project id list that the production plan branch
            // filters on.
            string projectMultiID = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ClassType);
            // Most branches read the EmployeeType value as a three-way selector. Usually 0 and 1
            // pick opposite conditions, such as pending > 0 versus <= 0, and any other value
            // clears the token. Some branches read it instead as a day count, a mapping type, a
            // ledger choice or an item type.
            int iEmpTypeSearch = LANRERIAConvert.ToInt32(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.EmployeeType));

            // Both values are used as selectors, not as counts. NoOfDays picks row-status,
            // date-column, attribute or ageing options, and PresentDays picks the TNA status
            // filter.
            int iFromOperationStatus = LANRERIAConvert.ToInt32(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.NoOfDays));
            int iConcernedTNADays = LANRERIAConvert.ToInt32(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.PresentDays));
            // Only the lab reports branch uses the amount range, and there a range of 0 to 0 means
            // no amount filter.
            double dTransactionAmountFrom = LANRERIAConvert.ToDouble(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.FromAmount));
            double dTransactionAmountTo = LANRERIAConvert.ToDouble(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ToAmount));

            // These hold the whole parameter object rather than just its value, because the
            // campaign branch also needs ListItemCount and ListState. divisionID wraps the same
            // DivisionLedger parameter whose plain value is also read into divisionIDs.
            LANRERIADataReportParameterInfo docTypeParam = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.DocType);
            LANRERIADataReportParameterInfo ledgerParam = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Ledger);
            LANRERIADataReportParameterInfo divisionID = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.DivisionLedger);
            LANRERIADataReportParameterInfo branchID = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchLedger);
            // The clearance flag turns on extra conditions or sub-party detail in the camera
            // count, non-productive and outstanding branches.
            bool clearance = LANRERIAConvert.ToBoolean(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.Clearance));
            // A caller may pass Guid.Empty and let the parameters carry the report id. Every
            // branch that compares ReportID sees the resolved value.
            if (ReportID == Guid.Empty)
            {
                ReportID = LANRERIAConvert.ToGuid(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportID));
            }

            // Holds a comma list after it is rewritten as quoted SQL values, for example a,b
            // becoming 'a','b'.
            string sIDList = string.Empty;

            // Result of the letter of credit sequence lookup, the only branch that keeps a lookup
            // result.
            DataSet dsMis = null;

            // Scratch strings for the stock register branches, which assemble an appended UNION
            // block, a level-specific select list, a detail select list and ORDER BY text.
            string sNewClause = string.Empty;
            string sSubClause = string.Empty;
            string sOrderBy = string.Empty;
            string sNewFromClause = string.Empty;
            string sNewSelectClause = string.Empty;

            // Besides table names, this variable is reused for other text: a month-end SQL
            // expression and an MMDD date string.
            string sTableName = string.Empty;

            switch (menuMaster)
            {
                case LANRERIAMenuMaster.Menu4758_LetterOfCreditSchedule:
                    // Reads one Sequence value from the attribute configuration rows that match
                    // this type and document type. GetHashCode on these enum values gives their
                    // integer codes, which is what the Type and DocumentType columns are compared
                    // with here and throughout the method.
                    dsMis = GetMisDataset("Select Top 1 Sequence From ConAttributeConfig Where Type = " + LANRERIAMenuMaster.Menu1013_STPAttribute.GetHashCode() + " And DocumentType = " + LANRERIAMenuMaster.Menu2136_STPLetterofCreditRegister.GetHashCode() + "");
                    // This default is used when the lookup returns no usable rows. Otherwise the
                    // value is the stored sequence plus one, so Sequence 7 gives 8.
                    int documentSr = 10;

                    if (!LANRERIAValidateData.IsNotValidDataSet(dsMis))
                        documentSr = LANRERIAConvert.ToInt32(dsMis.Tables[0].Rows[0]["Sequence"]) + 1;

                    // This template marks the spot with the token in square brackets, so the
                    // brackets are removed together with the name.
                    strQuery = strQuery.Replace("[LANRERIA_REPORT_PARAM3]", documentSr.ToString());
                    break;

                case LANRERIAMenuMaster.Menu4326_MisGrid:
                    // A null style becomes empty, and each single quote is doubled so the value
                    // stays inside the SQL string literal. The same value is matched against
                    // either MultiDetValue1 or MultiDetValue2.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And (IME.MultiDetValue1 = '" + (style ?? string.Empty).Replace("'", "''") + "' OR IME.MultiDetValue2 = '" + (style ?? string.Empty).Replace("'", "''") + "')");
                    break;

                case LANRERIAMenuMaster.Menu4760_TransferProductionToWarehouseWise:
                case LANRERIAMenuMaster.Menu4761_TransferProductionCompanyWise:
                    // The @0 and @1 markers are plain text replacements, not command parameters.
                    // The month and year numbers are written straight into the SQL text.
                    strQuery = strQuery.Replace("@0", iMonth.ToString());
                    strQuery = strQuery.Replace("@1", iYear.ToString());
                    break;

                #region ProductionBom
                case LANRERIAMenuMaster.Menu4343_ProductionBom:
                    // Collects extra select-list columns, each written as ",'' as Name", which is
                    // inserted at PARAM2 below.
                    string strFind1 = string.Empty;

                    // Only this one report id, compared as lowercase text, gets the broad column
                    // list. Every other report under this menu gets only the UserWise_ columns.
                    if (ReportID.ToString() == "c93e7367-f7ce-45b5-a685-76890c29c055")
                    {
                        // Each qualifying enum member adds an empty-string column named after the
                        // member. With members P, UserGrid and UserWise_Q, only ",'' as P" is
                        // added here.
                        foreach (int ha1 in Enum.GetValues(typeof(LANRERIADocumentSetupType)))
                        {
                            if (ha1 != LANRERIADocumentSetupType.EtDocumentExtin.GetHashCode() && ha1 != LANRERIADocumentSetupType.UserGrid.GetHashCode() && !((LANRERIADocumentSetupType)ha1).ToString().StartsWith("UserWise_"))
                            {
                                // The cast back to the enum makes string concatenation write the
                                // member name, not its number.
                                strFind1 += ",'' as " + ((LANRERIADocumentSetupType)ha1);
                            }
                        }
                    }
                    else
                    {
                        // This loop is the complement of the one above and keeps only members
                        // whose names start with UserWise_. With the same members P, UserGrid and
                        // UserWise_Q, it adds ",'' as UserWise_Q".
                        foreach (int ha1 in Enum.GetValues(typeof(LANRERIADocumentSetupType)))
                        {
                            if (((LANRERIADocumentSetupType)ha1).ToString().StartsWith("UserWise_"))
                            {
                                strFind1 += ",'' as " + ((LANRERIADocumentSetupType)ha1);
                            }
                        }
                    }


                    // If neither loop found a matching member, the token is replaced with nothing
                    // and the select list is unchanged.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", strFind1);

                    break;
                #endregion

                #region PPC_AllotmentQty
                case LANRERIAMenuMaster.Menu4701_PackingAdvice:
                    //Allotment Qty
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " " + LANRERIAConvert.ToInt32(order) + " ");
                    break;
                #endregion

                #region Marketing
                case LANRERIAMenuMaster.Menu4713_CustomerInvoiceReportPendingQty:
                    //BalanceStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And Balance > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And Balance <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4710_OrderAndDispatchDue:
                    //DispatchStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And SizeOrderQty - SizeAllocatedQty > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And SizeOrderQty - SizeAllocatedQty <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4711_OrderAndDispatchDueBalanceToAdvise:
                    //DispatchStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And SizeOrderQty - SizePackingAdviceQty > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And SizeOrderQty - SizePackingAdviceQty <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4017_ReceiptsNotConvertedToSalesOrder:
                    //PendingQty
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(PendingQty, 0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(PendingQty, 0) <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion

                #region StoreRequisition
                case LANRERIAMenuMaster.Menu4690_StoreRequisitionSlip:
                    //M2021090004
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ReqDet.StockQty - ISNULL((Select Sum(DocQty) From EtLinkage Where VType = 194 And ReqItemID = ReqDet.ID), 0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ReqDet.StockQty - ISNULL((Select Sum(DocQty) From EtLinkage Where VType = 194 And ReqItemID = ReqDet.ID), 0) <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4553_MaterialRequisitionSlip:
                    //M2021090030
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And RecDet.StockQty - ISNULL((Select Sum(DocQty) From EtLinkage Where MRIItemID = RecDet.ID And VType IN (236, 24)), 0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And RecDet.StockQty - ISNULL((Select Sum(DocQty) From EtLinkage Where MRIItemID = RecDet.ID And VType IN (236, 24)), 0) <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion

                #region Stock And Sales Analysis
                case LANRERIAMenuMaster.Menu4683_StockAnalysisBranchWise:
                case LANRERIAMenuMaster.Menu4685_StockAnalysisCompanyWise:
                    //Accounting Periods
                    dtFromDate = new DateTime(iYear, InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom.Month, InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom.Day);

                    // A period that ends in the same calendar year it starts ends in iYear.
                    // Otherwise it ends in iYear + 1: a period from month 4 to month 3 of the next
                    // year, with iYear Y, ends in month 3 of Y + 1.
                    if (InfoCluster.CompanyInfo.Accounting.AcctPeriodTo.Year == InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom.Year)
                    {
                        dtToDate = new DateTime(iYear, InfoCluster.CompanyInfo.Accounting.AcctPeriodTo.Month, InfoCluster.CompanyInfo.Accounting.AcctPeriodTo.Day);
                    }
                    else
                    {
                        dtToDate = new DateTime(iYear + 1, InfoCluster.CompanyInfo.Accounting.AcctPeriodTo.Month, InfoCluster.CompanyInfo.Accounting.AcctPeriodTo.Day);
                    }
                    break;
                #endregion

                #region Job Work Issue
                case LANRERIAMenuMaster.Menu4623_JobWorkIssuePendingStatusDetails:
                    //PendingQty
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(A.TotalQty,0) - ISNULL(A.CreditedQty,0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(A.TotalQty,0) - ISNULL(A.CreditedQty,0) <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion

                #region Job Work Receive
                case LANRERIAMenuMaster.Menu4688_JobWorkReceivePendingStatusDetails:
                    //PendingQty
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(A.PendingQty,0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(A.PendingQty,0) <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion

                #region  BlockCutting
                case LANRERIAMenuMaster.Menu4666_BlockCuttingAverageFactor:

                    // order and lot are inserted as integers with no surrounding spaces, so the
                    // template must supply its own spacing around PARAM8 and PARAM9.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM8", "" + LANRERIAConvert.ToInt32(order) + "");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM9", "" + LANRERIAConvert.ToInt32(lot) + "");
                    break;

                #endregion

                #region FabricStitchVsGate
                case LANRERIAMenuMaster.Menu4565_FabricStitchingMasterVsGateEntry:
                    //UsedStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(TotalWt,0) - ISNULL(A.UsedWt,0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(TotalWt,0) - ISNULL(A.UsedWt,0) <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion

                #region Camera Count and Workers
                case LANRERIAMenuMaster.Menu4643_CameraCount:
                    // The two literals written here are the same sentinel dates handled after the
                    // switch, so they end up as the report's from- and to-dates. With clearance
                    // on, rows whose RemarkDate is NULL or falls within that range are kept.
                    if (clearance)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And (H.RemarkDate IS NULL OR (H.RemarkDate >= '01/01/1753' And H.RemarkDate <= '01/01/1754'))");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4644_DailyWorkersInOut:
                    // Here 1 and 2 are the active choices and every other value, 0 included,
                    // clears the token, unlike the usual 0/1 pattern. This branch fills PARAM3,
                    // not PARAM2.
                    if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And ISNULL(A.MovementToday,0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 2)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And ISNULL(A.MovementDuring,0) > 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "");
                    }
                    break;
                #endregion

                #region Marketing
                case LANRERIAMenuMaster.Menu4641_ExportOSToSubParty:
                    //PendingQty
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(A1.PendingAmount,0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(A1.PendingAmount,0) <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion

                #region RG 1
                case LANRERIAMenuMaster.Menu4626_PendingAtOperation:
                    //OperationST
                    if (iEmpTypeSearch == 0)
                    {
                        // The Ledger parameter value is parsed as a Guid and written in quotes. 0
                        // filters on the operation the rows are going to (RITag 1), and any other
                        // value filters on the operation they came from (RITag 0).
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And T.RITag = 1 And T.ForOperationID = '" + LANRERIAConvert.ToGuid(ledgerParam.Value) + "'");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And T.RITag = 0 And T.FromOperationID = '" + LANRERIAConvert.ToGuid(ledgerParam.Value) + "' ");
                    }

                    // A second selector, independent of the first, comes from the NoOfDays
                    // parameter and picks open (0) or closed (1) production order lines. Any other
                    // value clears PARAM3.
                    if (iFromOperationStatus == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And PODet.RowStatus = 0 ");
                    }
                    else if (iFromOperationStatus == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And PODet.RowStatus = 1 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4645_PendingProductionFromLastOperation:
                    //OperationStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And PODet.RowStatus = 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And PODet.RowStatus = 1 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4635_TransitOrReworkPendingReport:
                    //OperationStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And PODet.RowStatus = 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And PODet.RowStatus = 1 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4637_JobWorkReceivablePendingReport:
                    //OperationStatus
                    if (iFromOperationStatus == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And PODet.RowStatus = 0 ");
                    }
                    else if (iFromOperationStatus == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And PODet.RowStatus = 1 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "");
                    }
                    break;
                #endregion

                #region Finance
                case LANRERIAMenuMaster.Menu4615_CreditNoteLetter:
                    //PendingQty
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And A.Shortage - A.DebitNoteQty > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And A.Shortage - A.DebitNoteQty <= 0 ");
                    }
                    else if (iEmpTypeSearch == 2)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4614_Balance:

                    //BalanceStatus
                    if (iEmpTypeSearch == 0)
                    {
                        // These conditions use Having because they filter on the summed signed
                        // amount, with debits counting positive and credits negative. Debits of
                        // 500 and credits of 300 give 200, which passes > 0.
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " Having Sum(Case When TM.DebitCredit = 0 then TM.Amount else -TM.Amount end) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " Having Sum(Case When TM.DebitCredit = 0 then TM.Amount else -TM.Amount end) <= 0 ");
                    }
                    else if (iEmpTypeSearch == 2)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }

                    // PARAM2 must be replaced before this step. If it put a Having clause in, this
                    // condition is joined with And; otherwise it opens its own Having. Selector 0
                    // with the flag on yields "Having ... > 0 And Sum(...) <> 0". The check looks
                    // for "Having " anywhere in the text and is case-sensitive, so a Having
                    // already in the template also counts.
                    if (includeOpeningBalance)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4",
                            ((strQuery.Contains("Having ") == false) ? " Having " : " And ") + " Sum(Case When TM.DebitCredit = 0 then TM.Amount else -TM.Amount end) <> 0 ");
                    }
                    else
                    {
                        // With the flag off, PARAM4 is simply removed.
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", "");

                    }
                    break;
                #endregion

                #region NonProductive
                case LANRERIAMenuMaster.Menu4445_NonProductive:

                    // With clearance on, only rows with a non-zero quantity in at least one
                    // production stage are kept. With it off, sWhere is still empty and PARAM2 is
                    // cleared.
                    if (clearance)
                    {
                        sWhere = " And (ISNULL(CuttingPanelQty_FTD,0) <> 0 OR ISNULL(CuttingQty_FTD,0) <> 0 OR ISNULL(HalfStitchQty_FTD,0) <> 0 OR ISNULL(StitchQty_FTD,0) <> 0 OR ISNULL(FinishQty_FTD,0) <> 0 OR ISNULL(PackedQty_FTD,0) <> 0) ";
                    }

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);


                    // The row-status choice for production order lines goes to PARAM3, independent
                    // of the clearance filter.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And EtProductionOrderDetail.RowStatus = 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And EtProductionOrderDetail.RowStatus = 1 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "");
                    }
                    break;
                #endregion

                #region Sales Order Billing Link
                case LANRERIAMenuMaster.Menu4323_SalesOrderBillingLink:
                    // Reset here as well. Any selector other than 0 or 1 leaves it empty, which
                    // clears the token.
                    sWhere = "";
                    if (iEmpTypeSearch == 0)
                    {
                        // 0 keeps orders with no linked bill, and 1 keeps billed ones.
                        sWhere = " And TBill.ID IS NULL ";
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        sWhere = " And TBill.ID IS NOT NULL ";
                    }
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    break;
                #endregion

                #region Purchase Requisition and Purchase Order Link
                case LANRERIAMenuMaster.Menu4591_PurchaseRequistionandPurchaseOrderLink:
                    //RequisitionLink
                    if (iEmpTypeSearch == 0)
                    {
                        sWhere = " And Req.ID IS NULL ";
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        sWhere = " And Req.ID IS NOT NULL ";
                    }

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    break;
                #endregion

                #region Buyer Delivery Tracker
                case LANRERIAMenuMaster.Menu4461_BuyerDeliveryTracker:

                    // 0 filters on the order date, and any other value filters on the expected
                    // delivery date. Both bounds are inclusive, and .Date drops any time part.
                    // Convert style 103 reads the string as day/month/year, so the text from
                    // LANRERIAConvert.ToDateTimeString has to follow that order.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And SO.VDate >= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate.Date) + "',103) And SO.VDate <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate.Date) + "',103) ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And EtDocumentDetailExtin.ExpectedDeliveryDate >= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate.Date) + "',103) And EtDocumentDetailExtin.ExpectedDeliveryDate <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate.Date) + "',103) ");
                    }

                    // NoOfDays chooses open or closed production lines, separately from the date
                    // choice.
                    if (iFromOperationStatus == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And PODet.RowStatus = 0 ");
                    }
                    else if (iFromOperationStatus == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And PODet.RowStatus = 1 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "");
                    }
                    break;
                #endregion

                #region ProductionTrackerExFact
                case LANRERIAMenuMaster.Menu4474_ProductionTrackerExFact:

                    // The order status filter applies only to the garment or hybrid business
                    // verticals. For any other vertical the token is cleared whatever the selector
                    // says.
                    if (InfoCluster.CompanyDivisionSetup.Basic.BusinessVertical == LANRERIABusinessVertical.Garment ||
                        InfoCluster.CompanyDivisionSetup.Basic.BusinessVertical == LANRERIABusinessVertical.Hybrid)
                    {

                        if (iEmpTypeSearch == 0)
                        {
                            // The enum GetHashCode gives the integer RowStatus code, so the filter
                            // keeps stock rows whose order has at least one production order line
                            // in that status.
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And ST.SubDetAttribID2 IN (Select Distinct OrderID From EtProductionOrderDetail Where RowStatus = " + LANRERIADocumentStatus.Active.GetHashCode() + ") ");
                        }
                        else if (iEmpTypeSearch == 1)
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And ST.SubDetAttribID2 IN (Select Distinct OrderID From EtProductionOrderDetail Where RowStatus = " + LANRERIADocumentStatus.Inactive.GetHashCode() + ") ");
                        }
                        else
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", "");
                        }
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", "");
                    }
                    break;

                #endregion

                #region OutsideOrderDateWise
                case LANRERIAMenuMaster.Menu4586_OutSideOrderStatus:
                    //OrderStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ODate >= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate.Date) + "',103) And ODate <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate.Date) + "',103) ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ExpectedDeliveryDate >= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate.Date) + "',103) And ExpectedDeliveryDate <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate.Date) + "',103) ");
                    }

                    // Keeps order lines linked through production order challans whose production
                    // line is open (0) or closed (1). Other values clear PARAM3.
                    if (iFromOperationStatus == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And OrderDetailID IN (Select EtLinkage.OrderItemID From EtLinkage LEFT OUTER JOIN EtProductionOrderDetail PODet ON PODet.ID = EtLinkage.DetailID Where EtLinkage.VType = " + LANRERIAMenuMaster.Menu28_ProductionOrderChallanInfo.GetHashCode() + " And PODet.RowStatus = 0) ");
                    }
                    else if (iFromOperationStatus == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And OrderDetailID IN (Select EtLinkage.OrderItemID From EtLinkage LEFT OUTER JOIN EtProductionOrderDetail PODet ON PODet.ID = EtLinkage.DetailID Where EtLinkage.VType = " + LANRERIAMenuMaster.Menu28_ProductionOrderChallanInfo.GetHashCode() + " And PODet.RowStatus = 1) ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "");
                    }
                    break;
                #endregion


                #region UniformIssueRegister
                case LANRERIAMenuMaster.Menu4336_UniformIssueRegister:
                    // The DocType parameter is written as a number and also used to look up that
                    // document type's header table. A blank lookup falls back to EtBillFile, so
                    // PARAM3 always receives a table name.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "" + LANRERIAConvert.ToInt32(docTypeParam.Value) + "");

                    sTableName = LANRERIAQueryUtility.GetTableName((LANRERIAMenuMaster)LANRERIAConvert.ToInt32(docTypeParam.Value), LANRERIARetrievalInfoType.Header);

                    if (string.IsNullOrWhiteSpace(sTableName))
                    {
                        sTableName = "EtBillFile";
                    }

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", sTableName);
                    break;
                #endregion


                #region ReOrder_Quantity
                case LANRERIAMenuMaster.Menu4576_POVsProductionOrder:
                    //ProductionStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And SODet.DocQty - ISNULL((Select Sum(DocQty) From EtLinkage Where VType = " + LANRERIAMenuMaster.Menu28_ProductionOrderChallanInfo.GetHashCode() + " And OrderItemID = SODet.ID),0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And SODet.DocQty - ISNULL((Select Sum(DocQty) From EtLinkage Where VType = " + LANRERIAMenuMaster.Menu28_ProductionOrderChallanInfo.GetHashCode() + " And OrderItemID = SODet.ID),0) <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion


                #region PendingAtIssue
                case LANRERIAMenuMaster.Menu4577_POVsFPPFMSPending:
                    //BalanceStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL((Select AllocateQty From WDEtRodAllocationDetail Where POItemID = PrdDet.ID),0) - ISNULL((Select Sum(Qty) From WDEtWDFMSDetail Where POItemID = PrdDet.ID),0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL((Select AllocateQty From WDEtRodAllocationDetail Where POItemID = PrdDet.ID),0) - ISNULL((Select Sum(Qty) From WDEtWDFMSDetail Where POItemID = PrdDet.ID),0) <= 0  ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion


                #region SWConcernedtatus
                case LANRERIAMenuMaster.Menu4541_TNAConcernedStatus:
                    //ConcernedTNADays
                    if (iFromOperationStatus == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " TNA.Company_ExpEndDate ");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " TNA.Company_ExpStartDate ");
                    }
                    else if (iFromOperationStatus == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " TNA.Buyer_ExpEndDate ");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " TNA.Buyer_ExpStartDate ");
                    }
                    else if (iFromOperationStatus == 2)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " TNA.Vendor_ExpEndDate ");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " TNA.Vendor_ExpStartDate ");
                    }


                    if (menuMaster == LANRERIAMenuMaster.Menu4541_TNAConcernedStatus)
                    {
                        //TNAStatus
                        if (iConcernedTNADays == 0)
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And TNA.ActualDate IS NULL ");
                        }
                        else if (iConcernedTNADays == 1)
                        {
                            // The '01/01/1754' literal is replaced after the switch by the
                            // to-date, so this keeps tasks whose expected end falls before the
                            // report's end date.
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And TNA.Company_ExpEndDate < '01/01/1754' And (TNA.ActualDate IS NULL OR TNA.ActualDate > TNA.Company_ExpEndDate) ");
                        }
                        else
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", "");
                        }
                    }

                    sWhere = string.Empty;

                    // This reads the class-level m_InfoCluster rather than the InfoCluster
                    // argument. For the super admin, or when m_InfoCluster is null, no user scope
                    // is applied, and the clear below removes PARAM5.
                    if (m_InfoCluster != null && m_InfoCluster.UserInfo.Basic.ID != LANRERIAGuidConstants.DefSuperAdminID)
                    {
                        // Lists the styles whose SKU designer is mapped to the current user. The
                        // query is run once only to see whether it returns rows, and then embedded
                        // as text in the report.
                        string strTNASelect = "Select MstStyle.ID as StyleID "
                                                    + " From MapCommon UserVsEmp "
                                                    + " LEFT OUTER JOIN MstItem MstStyle ON MstStyle.SKUDesignerID = UserVsEmp.ID2 "
                                                    + " Where UserVsEmp.Type = " + LANRERIAMappingType.UserVsSKUDesigner.GetHashCode() + " And UserVsEmp.ID1 = '" + m_InfoCluster.UserInfo.Basic.ID + "' And MstStyle.SKUDesignerID IS NOT NULL ";


                        // If the user has designer styles, rows are limited to those items.
                        // Otherwise they are limited to TNA tasks the user is responsible for.
                        if (!LANRERIAValidateData.IsNotValidDataSet(GetMisDataset(strTNASelect)))
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And MstItem.ID IN (" + strTNASelect + ") ");
                        }
                        else
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And TNA.ResponsibilityID = '" + m_InfoCluster.UserInfo.Basic.ID + "'");
                        }
                    }

                    // Clears PARAM5 when neither replacement above ran. When one of them did run,
                    // the token is already gone and this call changes nothing.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", "");

                    sWhere = string.Empty;

                    // A comma list from the DivisionLedger parameter becomes a quoted IN list, so
                    // a,b gives ('a','b'), with any quotes inside the values doubled first. Rows
                    // with no division pass either way.
                    if (!string.IsNullOrWhiteSpace(divisionID.Value))
                    {
                        sWhere += " And (Ord.DivisionID IS NULL OR Ord.DivisionID IN ('" + divisionID.Value.Replace("'", "''").Replace(",", "','") + "') ) ";
                    }
                    // The branch condition is always added, so a null or empty branch value
                    // produces IN ('').
                    sWhere += " And (Ord.BranchID IS NULL OR Ord.BranchID IN ('" + (branchID.Value ?? string.Empty).Replace("'", "''").Replace(",", "','") + "') ) ";

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM6", sWhere);
                    break;
                #endregion


                #region Overall Delay Status
                case LANRERIAMenuMaster.Menu4540_TNAConcernedDateStatus:
                case LANRERIAMenuMaster.Menu4542_TNAConcernedDeptWiseDateStatus:
                case LANRERIAMenuMaster.Menu4543_TNAConcernedDeptWiseDelayStatus:
                    //ConcernedTNADays
                    if (iFromOperationStatus == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " TNA.Company_ExpEndDate ");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " TNA.Company_ExpStartDate ");
                    }
                    else if (iFromOperationStatus == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " TNA.Buyer_ExpEndDate ");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " TNA.Buyer_ExpStartDate ");
                    }
                    else if (iFromOperationStatus == 2)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " TNA.Vendor_ExpEndDate ");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " TNA.Vendor_ExpStartDate ");
                    }


                    if (menuMaster == LANRERIAMenuMaster.Menu4541_TNAConcernedStatus)
                    {
                        //TNAStatus
                        if (iConcernedTNADays == 0)
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And TNA.ActualDate IS NULL ");
                        }
                        else if (iConcernedTNADays == 1)
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And TNA.Company_ExpEndDate < '01/01/1754' And (TNA.ActualDate IS NULL OR TNA.ActualDate > TNA.Company_ExpEndDate) ");
                        }
                        else
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", "");
                        }
                    }
                    else if (menuMaster == LANRERIAMenuMaster.Menu4540_TNAConcernedDateStatus)
                    {
                        sWhere = string.Empty;

                        if (!string.IsNullOrWhiteSpace(divisionID.Value))
                        {
                            sWhere += " And (Ord.DivisionID IS NULL OR Ord.DivisionID IN ('" + divisionID.Value.Replace("'", "''").Replace(",", "','") + "') ) ";
                        }
                        sWhere += " And (Ord.BranchID IS NULL OR Ord.BranchID IN ('" + (branchID.Value ?? string.Empty).Replace("'", "''").Replace(",", "','") + "') ) ";

                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    }
                    break;
                #endregion


                #region SalesOrdersNotProcessed
                case LANRERIAMenuMaster.Menu4537_SalesOrdersNotProcessed:

                    // 0 keeps sales orders with no matching B row, and 1 keeps those that have
                    // one.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And B.ID IS NULL ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And B.ID IS NOT NULL ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion


                #region PurchaseOrdersNotProcessed
                case LANRERIAMenuMaster.Menu4529_PurchaseOrdersNotProcessed:
                    //ProcessedStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And PurInv.ID IS NULL ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And PurInv.ID IS NOT NULL ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion


                #region InvoicesNotReceived
                case LANRERIAMenuMaster.Menu4532_InvoicesNotReceived:
                    //ProcessedStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And Inv.ID IS NULL ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And Inv.ID IS NOT NULL ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion


                #region CashPositionSummary
                case LANRERIAMenuMaster.Menu4516_CashPositionSummary:
                    // Keeps transactions posted to the three cash-in-hand default ledgers set for
                    // the company division, each id written in quotes.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashinHand].Ledger.id + "', '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashinHand_Locals].Ledger.id + "', '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashinHand_Jobwork].Ledger.id + "') ");
                    break;
                #endregion

                #region BankPositionSummary
                case LANRERIAMenuMaster.Menu4517_BankPositionSummary:
                    // The same approach for the three cash-at-bank default ledgers.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashAtBank].Ledger.id + "', '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashAtBank_Locals].Ledger.id + "', '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashAtBank_JobWork].Ledger.id + "') ");
                    break;
                #endregion

                #region campaignMapping
                case LANRERIAMenuMaster.Menu4479_CampaignMapping:
                    // The DocType parameter value is inserted as it stands, so the template
                    // decides how it is used.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", docTypeParam.Value);
                    break;

                #endregion


                #region PurchaseQuotation
                case LANRERIAMenuMaster.Menu4505_PurchaseQuotation:
                    //PartyType
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And DocType IS NULL");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And DocType IS Not NULL");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " ");
                    }
                    break;
                #endregion


                #region Order Plan
                case LANRERIAMenuMaster.Menu4481_OrderPlanReport:
                    //BalanceStatus
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(MD.DocQty,0) - ISNULL((Select Sum(DMD.DocQty) From EtDocumentMultiDetail DMD LEFT OUTER JOIN EtLinkage SOVsDisp ON SOVsDisp.DetailID = DMD.DocDetailID Where DMD.VType = " + LANRERIAMenuMaster.Menu21_DispatchSchedule.GetHashCode() + " And SOVsDisp.OrderItemID = SODet.ID And ISNULL(DMD.MultiDetValue1,'') = ISNULL(MD.MultiDetValue1,'') And ISNULL(DMD.MultiDetValue2,'') = ISNULL(MD.MultiDetValue2,'') ) ,0) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(MD.DocQty,0) - ISNULL((Select Sum(DMD.DocQty) From EtDocumentMultiDetail DMD LEFT OUTER JOIN EtLinkage SOVsDisp ON SOVsDisp.DetailID = DMD.DocDetailID Where DMD.VType = " + LANRERIAMenuMaster.Menu21_DispatchSchedule.GetHashCode() + " And SOVsDisp.OrderItemID = SODet.ID And ISNULL(DMD.MultiDetValue1,'') = ISNULL(MD.MultiDetValue1,'') And ISNULL(DMD.MultiDetValue2,'') = ISNULL(MD.MultiDetValue2,'') ) ,0) <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " ");
                    }
                    break;
                #endregion


                #region Buyer Delivery Status
                case LANRERIAMenuMaster.Menu4337_BuyerDeliveryStatus:

                    // One report id compares sales order quantity with dispatch quantity. Every
                    // other report under this menu tests whether a production order line exists.
                    if (ReportID.ToString() == "d3eac8a7-a168-427b-828f-4cef0b1b0281")
                    {
                        if (iEmpTypeSearch == 0)
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(SOQty,0) - ISNULL(DispatchQty,0) > 0 ");
                        }
                        else if (iEmpTypeSearch == 1)
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And ISNULL(SOQty,0) - ISNULL(DispatchQty,0) <= 0 ");
                        }
                    }
                    else
                    {
                        if (iEmpTypeSearch == 0)
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And PODet.ID IS NULL ");
                        }
                        else if (iEmpTypeSearch == 1)
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And PODet.ID IS NOT NULL ");
                        }

                    }
                    // Catches selector values other than 0 and 1, which filled nothing above, by
                    // turning the token into a space.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " ");
                    break;
                #endregion

                #region Dispatch Planning
                case LANRERIAMenuMaster.Menu4143_SalesOrderDispatchSchedule:

                    // NoOfDays chooses schedules with no next document (0) or with one (1), and
                    // other values leave a space.
                    if (iFromOperationStatus == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And NextDocID IS NULL ");
                    }
                    else if (iFromOperationStatus == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And NextDocID IS NOT NULL ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " ");
                    }

                    break;
                #endregion


                #region PCBPCSSummary
                case LANRERIAMenuMaster.Menu4022_PCBPCSSummary:

                    // Only 2 is an active choice here, and it keeps rows with a non-empty lot
                    // code. Every other value clears the token.
                    if (iFromOperationStatus == 2)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And ISNULL(JweleryLotCode,'') <> ''");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }

                    break;
                #endregion


                #region Requisition Purchase Order Invoice Receipt Link
                case LANRERIAMenuMaster.Menu4368_PO_GRN_INVOICE:
                    // Fixes which document types link requisition to order, order to receipt and
                    // receipt to invoice, each written as its integer code.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And ReqVsPO.VType IN (" + LANRERIAMenuMaster.Menu45_PurchaseOrderChallanInfo.GetHashCode() + ", " + LANRERIAMenuMaster.Menu191_StorePurchaseOrderChallanInfo.GetHashCode() + ")");
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "And POVsGRN.VType = " + LANRERIAMenuMaster.Menu49_ReceiptChallan.GetHashCode() + "");
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", "And GRNVsInv.VType = " + LANRERIAMenuMaster.Menu52_PurchaseChallanInfo.GetHashCode() + "");
                    break;
                #endregion
                #region Store Requisition Purchase Order Invoice Receipt Link
                case LANRERIAMenuMaster.Menu4439_StorePO_GRN_INVOICE:
                    // The store chain uses the store document types at the same three links.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And ReqVsPO.VType = " + LANRERIAMenuMaster.Menu70_StoreRequestorSlip.GetHashCode() + "");
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "And POVsGRN.VType = " + LANRERIAMenuMaster.Menu76_StoreMaterialReceiptSlip.GetHashCode() + "");
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", "And GRNVsInv.VType = " + LANRERIAMenuMaster.Menu80_StorePurchaseBillChallan.GetHashCode() + "");
                    break;
                #endregion


                #region LabReports
                case LANRERIAMenuMaster.Menu4286_LabReports:

                    // A range of 0 to 0 means no amount filter. Otherwise both bounds are
                    // inclusive, so 0 to 500 keeps TAmount from 0 through 500.
                    if (dTransactionAmountFrom == 0 && dTransactionAmountTo == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", string.Empty);
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And TAmount >= " + dTransactionAmountFrom + " And TAmount <= " + dTransactionAmountTo + "");
                    }
                    break;
                #endregion

                #region Date Replacement
                case LANRERIAMenuMaster.Menu4371_DPR:
                    // This template uses '01/31/1753' for its end date. The final replacements do
                    // not touch that literal, so it is replaced here.
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate.Date) + "',103)");
                    strQuery = strQuery.Replace("'01/31/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate.Date) + "',103)");
                    break;

                case LANRERIAMenuMaster.Menu4077_DPM:
                    // Replacing '01/01/1753' here with the to-date stops the step after the switch
                    // from putting the from-date there.
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate.Date) + "',103)");
                    break;

                case LANRERIAMenuMaster.Menu4004_TBWOcLNonOperational:
                    // '01/01/1753' becomes the accounting period start, '01/01/1754' the first day
                    // of the to-date's month, and '01/01/1755' the to-date itself. A to-date on
                    // day 17 moves back 16 days to day 1.
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom) + "',103)");
                    strQuery = strQuery.Replace("'01/01/1754'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate.AddDays(-(dtToDate.Day - 1))) + "',103)");
                    strQuery = strQuery.Replace("'01/01/1755'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    break;
                #endregion

                #region Stock Registers
                case LANRERIAMenuMaster.Menu4101_StockRegisterSerialWise:


                    // Each register level sets a matching ORDER BY and a select list for the
                    // appended opening-balance block. Columns finer than the level are filled with
                    // constant names and IDs so both halves of the UNION ALL keep the same column
                    // list. An unmatched ReportID leaves both strings empty.
                    if (ReportID == LANRERIAGuidConstants.RptDataRG1GroupLevel)
                    {
                        sOrderBy = " Order By GroupName , GroupID,Type, VDate,RITag, VNo ";

                        sSubClause = " '00000000-0000-0000-0000-000000000000' as ItemID, '' as TariffName, '00000000-0000-0000-0000-000000000000' as TarrifID, '' as SubItemName, '00000000-0000-0000-0000-000000000000' as SubItemID, '' as ItemName, '' as Item_SubGroupName, MstItemGroup.Name as Item_SubGroup_GroupName, '' as UnitName, '' as SubGroupName, '00000000-0000-0000-0000-000000000000' as SubGroupID, MstItemGroup.Name as GroupName, MstItemGroup.ID as GroupID, ";
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG1SubGroupLevel)
                    {
                        sOrderBy = " Order By GroupName , GroupID, SubGroupName , SubGroupID,Type, VDate,RITag, VNo ";

                        sSubClause = " '00000000-0000-0000-0000-000000000000' as ItemID, '' as TariffName, '00000000-0000-0000-0000-000000000000' as TarrifID, '' as SubItemName, '00000000-0000-0000-0000-000000000000' as SubItemID, '' as ItemName, '' as Item_SubGroupName, ( MstItemSubGroup.Name + ' - ' + MstItemGroup.Name) as Item_SubGroup_GroupName, '' as UnitName, MstItemSubGroup.Name as SubGroupName, MstItemSubGroup.ID as SubGroupID, MstItemGroup.Name as GroupName, MstItemGroup.ID as GroupID, ";
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG1ItemTariffLevel)
                    {
                        sOrderBy = " Order By TariffName , TarrifID,Type, VDate,RITag, VNo ";

                        sSubClause = " '00000000-0000-0000-0000-000000000000' as ItemID, MstItemTariff.Name as TariffName, MstItem.TarrifID, '' as SubItemName, '00000000-0000-0000-0000-000000000000' as SubItemID, '' as ItemName, '' as Item_SubGroupName, '' as Item_SubGroup_GroupName, '' as UnitName, '' as SubGroupName, '00000000-0000-0000-0000-000000000000' as SubGroupID, '' as GroupName, '00000000-0000-0000-0000-000000000000' as GroupID, ";
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG1ItemLevel || ReportID == Guid.Empty)
                    {
                        sOrderBy = " Order By GroupName , GroupID, SubGroupName , SubGroupID,ItemName,ItemID,Type, VDate,RITag, VNo ";

                        sSubClause = " MstItem.ID as ItemID, MstItemTariff.Name as TariffName, MstItem.TarrifID, '' as SubItemName, '00000000-0000-0000-0000-000000000000' as SubItemID, MstItem.Name as ItemName, (MstItem.Name + ' - ' + MstItemSubGroup.Name) as Item_SubGroupName, ( MstItemGroup.Name + ' - ' + MstItemSubGroup.Name + ' - ' + MstItem.Name) as Item_SubGroup_GroupName, MstItemUnit.Name as UnitName,  MstItemSubGroup.Name as SubGroupName, MstItemSubGroup.ID as SubGroupID, MstItemGroup.Name as GroupName, MstItemGroup.ID as GroupID, ";
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG1SubItemLevel)
                    {
                        sOrderBy = " Order By GroupName , GroupID, SubGroupName , SubGroupID,ItemName,ItemID,Type, VDate,RITag, VNo ";

                        sSubClause = " MstItem.ID as ItemID, MstItemTariff.Name as TariffName, MstItem.TarrifID, MstItemSub.Name as SubItemName, MstItemSub.ID as SubItemID, MstItem.Name as ItemName, (MstItem.Name + ' - ' + MstItemSubGroup.Name) as Item_SubGroupName, (MstItemGroup.Name + ' - ' + MstItemSubGroup.Name + ' - ' + MstItem.Name) as Item_SubGroup_GroupName, MstItemUnit.Name as UnitName,  MstItemSubGroup.Name as SubGroupName, MstItemSubGroup.ID as SubGroupID, MstItemGroup.Name as GroupName, MstItemGroup.ID as GroupID, ";
                    }

                    // An appended block that adds an opening row at the chosen level. It sums
                    // stock quantity before the from-date, counting receipts (RITag 0) as positive
                    // and issues as negative, and keeps only rows whose opening is not zero. Its
                    // PARAM3 is replaced below with the join that ties the sum to the current
                    // level.
                    sNewClause = " UNION ALL  (Select Distinct A.*, 0 as Closing From  (Select 0 as VType,'01/01/1753' as VDate, '' as VNo, " + sSubClause + " (Select Sum(Case When RITag = 0 then StockQty Else -StockQty End) From EtStockTransFile ST LEFT OUTER JOIN MstItem STItem ON STItem.ID = ST.ItemID LEFT OUTER JOIN MstItemSubGroup STSubGroup ON STSubGroup.ID = STItem.SubGroupID Where STItem.Exisable = 1 And STItem.Category = 1 LANRERIA_REPORT_PARAM3 LANRERIA_REPORT_PARAM2 And VDate < '01/01/1753') as Opening,0 as Type,0 as Received,  0 as RITag,0 as Issued, 0 as ManufacturedQty, 0 as Qty_RemovalWithDuty, 0 as AssValue_RemovalWithDuty, 0 as ExciseDuty_RemovalWithDuty, 0 as AED_RemovalWithDuty, 0 as EDU_RemovalWithDuty, 0 as SCess_RemovalWithDuty,0 as SCessPer_RemovalWithDuty,0 as ExciseDutyPer_RemovalWithDuty,0 as AEDPer_RemovalWithDuty, 0 as EDUPer_RemovalWithDuty,0 as Qty_ExportWithoutDuty,0 as AssValue_ExportWithoutDuty,0 as CaptiveConsumption "
                        + " From MstItem "
                        + " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID "
                        + " LEFT OUTER JOIN MstItemGroup ON MstItemGroup.ID = MstItemSubGroup.GroupID "
                        + " LEFT OUTER JOIN MstItemUnit ON MstItemUnit.ID = MstItem.InventoryUnitID "
                        + " LEFT OUTER JOIN MstItemTariff ON MstItemTariff.ID = MstItem.TarrifID "
                        + " LEFT OUTER JOIN MstItemSub ON MstItemSub.ItemID = MstItem.ID "
                        + " Where MstItem.Exisable = 1 And MstItem.Category = 1  LANRERIA_REPORT_PARAM1 ) as A Where A.Opening <> 0) ";

                    // The block and ORDER BY are appended only when the first 20 characters of the
                    // trimmed query do not contain "Top 1". A query starting "Select Top 1 * From"
                    // is left without them.
                    if (!LANRERIAConvert.LeftString(strQuery.Trim(), 20).Contains("Top 1"))
                    {
                        strQuery = strQuery + sNewClause + sOrderBy;
                    }
                    // These replacements run after the append, so the '01/01/1753' inside the
                    // opening block also becomes the from-date.
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103)");
                    strQuery = strQuery.Replace("'01/01/1754'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    // Ties the opening sum to the outer row at the chosen level: item, sub-group,
                    // group, sub-item or tariff.
                    if (ReportID == LANRERIAGuidConstants.RptDataRG1ItemLevel)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And ST.ItemID = MstItem.ID ");
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG1SubGroupLevel)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And STItem.SubGroupID = MstItemSubGroup.ID ");
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG1GroupLevel)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And STSubGroup.GroupID = MstItemGroup.ID ");
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG1SubItemLevel)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And ST.SubItemID = MstItemSub.ID ");
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG1ItemTariffLevel)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And STItem.TarrifID = MstItem.TarrifID ");
                    }
                    break;


                case LANRERIAMenuMaster.Menu4103_StockRegisterPart1StockSheet:

                    // Same level logic as the serial-wise register, but the template has tokens
                    // for the detail select list (PARAM4), the level select list (PARAM5) and the
                    // ORDER BY (PARAM6) instead of an appended block.
                    if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1GroupLevel)
                    {
                        sOrderBy = " Order By GroupName , GroupID, Type,VDate,RITag, VNo ";

                        sSubClause = " '00000000-0000-0000-0000-000000000000' as ItemID, '' as TariffName, '00000000-0000-0000-0000-000000000000' as TarrifID, '' as SubItemName, '00000000-0000-0000-0000-000000000000' as SubItemID, '' as ItemName, '' as Item_SubGroupName, MstItemGroup.Name as Item_SubGroup_GroupName, '' as UnitName, '' as SubGroupName, '00000000-0000-0000-0000-000000000000' as SubGroupID, MstItemGroup.Name as GroupName, MstItemGroup.ID as GroupID, ";
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1SubGroupLevel)
                    {
                        sOrderBy = " Order By GroupName , GroupID, SubGroupName , SubGroupID, Type,VDate,RITag, VNo ";
                        sSubClause = " '00000000-0000-0000-0000-000000000000' as ItemID, '' as TariffName, '00000000-0000-0000-0000-000000000000' as TarrifID, '' as SubItemName, '00000000-0000-0000-0000-000000000000' as SubItemID, '' as ItemName, '' as Item_SubGroupName, ( MstItemSubGroup.Name + ' - ' + MstItemGroup.Name) as Item_SubGroup_GroupName, '' as UnitName, MstItemSubGroup.Name as SubGroupName, MstItemSubGroup.ID as SubGroupID, MstItemGroup.Name as GroupName, MstItemGroup.ID as GroupID, ";
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1ItemTariffLevel)
                    {
                        sOrderBy = " Order By TariffName , TarrifID, Type,VDate,RITag, VNo ";

                        sSubClause = " '00000000-0000-0000-0000-000000000000' as ItemID, MstItemTariff.Name as TariffName, MstItem.TarrifID, '' as SubItemName, '00000000-0000-0000-0000-000000000000' as SubItemID, '' as ItemName, '' as Item_SubGroupName, '' as Item_SubGroup_GroupName, '' as UnitName, '' as SubGroupName, '00000000-0000-0000-0000-000000000000' as SubGroupID, '' as GroupName, '00000000-0000-0000-0000-000000000000' as GroupID, ";
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1ItemLevel)
                    {
                        sOrderBy = " Order By GroupName , GroupID, SubGroupName , SubGroupID,ItemName,ItemID,Type, VDate,RITag, VNo ";


                        sSubClause = " MstItem.ID as ItemID, MstItemTariff.Name as TariffName, MstItem.TarrifID, '' as SubItemName, '00000000-0000-0000-0000-000000000000' as SubItemID, MstItem.Name as ItemName, (MstItem.Name + ' - ' + MstItemSubGroup.Name) as Item_SubGroupName, (MstItem.Name + ' - ' + MstItemSubGroup.Name + ' - ' + MstItemGroup.Name) as Item_SubGroup_GroupName, MstItemUnit.Name as UnitName,  MstItemSubGroup.Name as SubGroupName, MstItemSubGroup.ID as SubGroupID, MstItemGroup.Name as GroupName, MstItemGroup.ID as GroupID, ";
                    }

                    else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1SubItemLevel)
                    {
                        sOrderBy = " Order By GroupName , GroupID, SubGroupName , SubGroupID,ItemName,ItemID,SubItemName,SubItemID,Type, VDate,RITag, VNo ";

                        sSubClause = " MstItem.ID as ItemID, MstItemTariff.Name as TariffName, MstItem.TarrifID, MstItemSub.Name as SubItemName, MstItemSub.ID as SubItemID, MstItem.Name as ItemName, (MstItem.Name + ' - ' + MstItemSubGroup.Name) as Item_SubGroupName, (MstItem.Name + ' - ' + MstItemSubGroup.Name + ' - ' + MstItemGroup.Name) as Item_SubGroup_GroupName, MstItemUnit.Name as UnitName,  MstItemSubGroup.Name as SubGroupName, MstItemSubGroup.ID as SubGroupID, MstItemGroup.Name as GroupName, MstItemGroup.ID as GroupID, ";
                    }

                    // The detail select list is the same at every level.
                    sNewSelectClause = " MstItem.ID as ItemID, MstItemTariff.Name as TariffName, MstItem.TarrifID, MstItemSub.Name as SubItemName, ST.SubItemID, MstItem.Name as ItemName, (MstItem.Name + ' - ' + MstItemSubGroup.Name) as Item_SubGroupName, (MstItem.Name + ' - ' + MstItemSubGroup.Name + ' - ' + MstItemGroup.Name) as Item_SubGroup_GroupName, MstItemUnit.Name as UnitName,  MstItemSubGroup.Name as SubGroupName, MstItemSubGroup.ID as SubGroupID, MstItemGroup.Name as GroupName, MstItemGroup.ID as GroupID, ";

                    // An unmatched ReportID leaves sSubClause and sOrderBy empty, so PARAM5 and
                    // PARAM6 are removed.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", sNewSelectClause)
                                    .Replace("LANRERIA_REPORT_PARAM5", sSubClause)
                                    .Replace("LANRERIA_REPORT_PARAM6", sOrderBy);

                    // Done here before PARAM3, and the same two sentinels would otherwise be
                    // handled after the switch with the same values.
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103)");
                    strQuery = strQuery.Replace("'01/01/1754'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1ItemLevel)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And ST.ItemID = MstItem.ID ");
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1SubGroupLevel)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And STItem.SubGroupID = MstItemSubGroup.ID ");
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1GroupLevel)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And STSubGroup.GroupID = MstItemGroup.ID ");
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1SubItemLevel)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And ST.SubItemID = MstItemSub.ID ");
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1ItemTariffLevel)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And STItem.TarrifID = MstItem.TarrifID ");
                    }
                    break;
                #endregion

                #region Rate and Discount Deviation
                case LANRERIAMenuMaster.Menu4344_InvoiceDocNo:
                case LANRERIAMenuMaster.Menu4345_StockDetailsDC:
                    // Rate reports keep rows whose billing rate differs from the proposed rate,
                    // and discount reports keep rows where either discount differs. Any other
                    // ReportID leaves the token.
                    if (ReportID == LANRERIAGuidConstants.RptDataSalesRateDeviation || ReportID == LANRERIAGuidConstants.RptDataPurchaseRateDeviation)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And ISNULL(A.BillingRate,0) <> ISNULL(A.ProposedRate,0)");
                    }
                    else if (ReportID == LANRERIAGuidConstants.RptDataSalesDiscountDeviation || ReportID == LANRERIAGuidConstants.RptDataPurchaseDiscountDeviation)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And (ISNULL(A.BillingDiscount1,0) <> ISNULL(A.ProposedDisc1,0) OR ISNULL(A.BillingDiscount2,0) <> ISNULL(A.ProposedDisc2,0))");
                    }
                    break;
                #endregion


                #region Material Requisition and Purchase
                case LANRERIAMenuMaster.Menu4364_MaterialRequisitionPurchaseLink:
                    // Limits the two halves of the link report to purchase order headers and
                    // receipt challan headers respectively.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And Header.VType IN (" + LANRERIAMenuMaster.Menu45_PurchaseOrderChallanInfo.GetHashCode() + ")")
                                       .Replace("LANRERIA_REPORT_PARAM5", " And Header.VType IN (" + LANRERIAMenuMaster.Menu49_ReceiptChallan.GetHashCode() + ")");
                    break;


                #endregion

                #region Material Request and Store Requestor
                case LANRERIAMenuMaster.Menu4363_MaterialRequest_StoreRequestor:
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And Header.VType IN (" + LANRERIAMenuMaster.Menu20_MaterialRequestSlip.GetHashCode() + ")")
                                       .Replace("LANRERIA_REPORT_PARAM5", " And Header.VType IN (" + LANRERIAMenuMaster.Menu21_DispatchSchedule.GetHashCode() + ")");
                    break;
                #endregion

                #region Store Purchase Order and MRI
                case LANRERIAMenuMaster.Menu4365_StorePurchaseOrder_MRI:
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And Header.VType IN (" + LANRERIAMenuMaster.Menu70_StoreRequestorSlip.GetHashCode() + ")")
                                       .Replace("LANRERIA_REPORT_PARAM5", " And Header.VType IN (" + LANRERIAMenuMaster.Menu76_StoreMaterialReceiptSlip.GetHashCode() + ")");
                    break;
                #endregion

                #region ChallanWOPurchaseBill
                case LANRERIAMenuMaster.Menu4366_ChallanWOPurchaseBill:
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And Header.VType IN (" + LANRERIAMenuMaster.Menu161_NormWOPOIssueChallanInfo.GetHashCode() + ")")
                                       .Replace("LANRERIA_REPORT_PARAM5", " And Header.VType IN (" + LANRERIAMenuMaster.Menu167_NormWOPOBillChallanInfo.GetHashCode() + ")");
                    break;
                #endregion

                #region ReOrder Level
                case LANRERIAMenuMaster.Menu4030_ICRVsSCR:
                    // The company's minimum reorder level setting chooses which location column
                    // ties stock and item rows to the level's MapMasterID. Any other setting
                    // clears both tokens.
                    if (InfoCluster.CompanyDivisionSetup.Inventory.MinimunReorderLevel == LANRERIAMinimumReOrderLevel.Branch)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And ST.BranchID = ItemLevel.MapMasterID");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And BI.BranchID = ItemLevel.MapMasterID");
                    }
                    else if (InfoCluster.CompanyDivisionSetup.Inventory.MinimunReorderLevel == LANRERIAMinimumReOrderLevel.Godown)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And ST.GodownID = ItemLevel.MapMasterID");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And BI.GodownID = ItemLevel.MapMasterID");
                    }
                    else if (InfoCluster.CompanyDivisionSetup.Inventory.MinimunReorderLevel == LANRERIAMinimumReOrderLevel.Division)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And ST.DivisionID = ItemLevel.MapMasterID");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And BI.DivisionID = ItemLevel.MapMasterID");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", "");
                    }
                    // Here the EmployeeType value is a day count. SQL Server subtracts that many
                    // days from GetDate(), so 30 keeps documents dated within the last 30 days.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And B.VDate >= GetDate() - " + iEmpTypeSearch + "");

                    break;


                case LANRERIAMenuMaster.Menu4031_SCRVsID:

                    // order is read as a ratio limit for OutQty / InQty, and rows with zero InQty
                    // count as ratio 0. Out 30 and in 40 give 0.75, which passes "<= 1" under
                    // selector 0 and fails "> 1" otherwise.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And (Case When A.InQty <> 0 then (A.OutQty / A.InQty) Else 0 End) <= " + LANRERIAConvert.ToDouble(order) + "");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And (Case When A.InQty <> 0 then (A.OutQty / A.InQty) Else 0 End) > " + LANRERIAConvert.ToDouble(order) + "");
                    }

                    break;
                #endregion

                #region Receivables and TDS
                case LANRERIAMenuMaster.Menu4406_TDSDeducted:

                    // Keeps only entries on the TDS default ledger.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Tax_TDS].Ledger.id + "'");

                    break;

                case LANRERIAMenuMaster.Menu4099_ReceivableBills:

                    // The two-digit tokens are replaced before PARAM2, PARAM3 and PARAM4 because
                    // each single-digit token is the start of a two-digit one. Replacing PARAM2
                    // first would turn PARAM22 into the PARAM2 clause followed by a stray 2.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM22", " And GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Ledger.id + "') " +
                                                                                                        " And ISNULL(SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Party_SubLedger.id + "')");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM33", " And GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Ledger.id + "') " +
                                                                                                        " And ISNULL(SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Party_SubLedger.id + "')");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM44", " And GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Ledger.id + "') " +
                                                                                                        " And ISNULL(SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Party_SubLedger.id + "')");


                    // A NULL SLID is compared as Guid.Empty, so such rows pass only when the
                    // configured party sub-ledger id is also Guid.Empty.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Ledger.id + "') " +
                                                                                                        " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Party_SubLedger.id + "')");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Ledger.id + "') " +
                                                                                                        " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Party_SubLedger.id + "')");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Ledger.id + "') " +
                                                                                                        " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Party_SubLedger.id + "')");


                    // PARAM5 combines the three ledger ids with no sub-ledger condition.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Ledger.id
                                                                             + "', '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Ledger.id
                                                                             + "', '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Ledger.id + "')");


                    break;

                case LANRERIAMenuMaster.Menu4104_ReceivablesBillsWeekly:

                    // PARAM2 covers all ten default ledgers at once, with the GL list and the
                    // sub-ledger list in the same order. The numbered tokens below select single
                    // ledgers or groups of them.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank].Ledger.id + "'" +
                                                                                          ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_JobWork].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Jobwork].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_Locals].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Locals].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors_Locals].Ledger.id + "') " +
                                                                                       " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_JobWork].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Jobwork].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_Locals].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Locals].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors_Locals].Party_SubLedger.id + "')");


                    // Each numbered token that filters on TM has a lettered twin that repeats the
                    // same ledger filter against the EtTransactionMaster table name, for parts of
                    // the template that use that table without the TM alias.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank].Ledger.id + "')" +
                                                                     " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank].Party_SubLedger.id + "') ");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_A", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank].Ledger.id + "')" +
                                                                     " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand].Ledger.id + "')" +
                                                                     " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_B", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand].Ledger.id + "')" +
                                                                     " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_Locals].Ledger.id + "')" +
                                                                     " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_Locals].Party_SubLedger.id + "') ");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_C", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_Locals].Ledger.id + "')" +
                                                                     " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_Locals].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM6", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Ledger.id + "')" +
                                                                     " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_D", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Ledger.id + "')" +
                                                                     " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors].Party_SubLedger.id + "') ");


                    // PARAM7 and PARAM_E group three ledgers, and PARAM8 and PARAM_F below group
                    // the other three.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM7", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_JobWork].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Locals].Ledger.id + "') " +
                                                                                     " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_JobWork].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Locals].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_E", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_JobWork].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Locals].Ledger.id + "') " +
                                                                                     " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashAtBank_JobWork].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Creditors].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Locals].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM8", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Jobwork].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors_Locals].Ledger.id + "') " +
                                                                                     " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Jobwork].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors_Locals].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_F", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Jobwork].Ledger.id + "'" +
                                                                                           ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors_Locals].Ledger.id + "') " +
                                                                                     " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Exports_Debtors].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_CashinHand_Jobwork].Party_SubLedger.id + "'" +
                                                                                                                                       ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Rpt_Sundry_Debtors_Locals].Party_SubLedger.id + "') ");
                    break;


                case LANRERIAMenuMaster.Menu4102_ReceivablesBillsMonthly:

                    // The monthly variant works the same way over the three sales ledgers: PARAM2
                    // takes all three, and each numbered/lettered pair takes one.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_BusinessSample].Ledger.id + "'" +
                                                                    ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales].Ledger.id + "'" +
                                                                    ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Taxable].Ledger.id + "') " +
                                                               " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_BusinessSample].Party_SubLedger.id + "'" +
                                                                                                               ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales].Party_SubLedger.id + "'" +
                                                                                                               ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Taxable].Party_SubLedger.id + "')");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_BusinessSample].Ledger.id + "')" +
                                                                    " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_BusinessSample].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_A", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_BusinessSample].Ledger.id + "')" +
                                                                    " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_BusinessSample].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales].Ledger.id + "')" +
                                                                    " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_B", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales].Ledger.id + "')" +
                                                                    " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Taxable].Ledger.id + "')" +
                                                                    " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Taxable].Party_SubLedger.id + "') ");


                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_C", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Taxable].Ledger.id + "')" +
                                                                    " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Taxable].Party_SubLedger.id + "') ");
                    break;


                case LANRERIAMenuMaster.Menu4105_ReceivablesBillsJobwork:

                    // The job-work variant uses four sales ledgers, with PARAM2 taking all four.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork].Ledger.id + "'" +
                                                                    ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Exports].Ledger.id + "'" +
                                                                    ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Locals].Ledger.id + "'" +
                                                                    ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Returnable].Ledger.id + "') " +
                                                               " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork].Party_SubLedger.id + "'" +
                                                                                                               ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Exports].Party_SubLedger.id + "'" +
                                                                                                               ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Locals].Party_SubLedger.id + "'" +
                                                                                                               ",  '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Returnable].Party_SubLedger.id + "')");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork].Ledger.id + "')" +
                                                                    " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork].Party_SubLedger.id + "') ");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_A", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork].Ledger.id + "')" +
                                                                    " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork].Party_SubLedger.id + "') ");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Locals].Ledger.id + "')" +
                                                                    " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Locals].Party_SubLedger.id + "') ");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_B", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Locals].Ledger.id + "')" +
                                                                    " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Locals].Party_SubLedger.id + "') ");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Returnable].Ledger.id + "')" +
                                                                    " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Returnable].Party_SubLedger.id + "') ");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_C", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Returnable].Ledger.id + "')" +
                                                                    " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sales_Jobwork_Returnable].Party_SubLedger.id + "') ");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM6", " And TM.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Exports].Ledger.id + "')" +
                                                                    " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Exports].Party_SubLedger.id + "') ");

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_D", " And EtTransactionMaster.GLID IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Exports].Ledger.id + "')" +
                                                                    " And ISNULL(EtTransactionMaster.SLID, '" + Guid.Empty + "') IN ('" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.GE_Receipe_Retail_Sales_Exports].Party_SubLedger.id + "') ");
                    break;
                #endregion

                #region Employee and Outstanding LRU
                case LANRERIAMenuMaster.Menu4201_EmployeeList:

                    // 0 keeps employees with no leave date, 1 those who have left, and other
                    // values keep everyone.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And LeaveDate IS NULL ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And LeaveDate IS NOT NULL ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4006_OutstandingLRU:

                    // Filters on PendingQty directly: 0 keeps positive values and 1 keeps zero or
                    // negative ones.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And PendingQty > 0");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And PendingQty <= 0");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;

                case LANRERIAMenuMaster.Menu4005_OutstandingLRUStatusPrint:
                case LANRERIAMenuMaster.Menu4016_OutstandingLRUStatus:

                    // The two status menus share one BalanceQty filter.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And BalanceQty > 0");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And BalanceQty <= 0");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion

                #region Payment and Reciept bills not matched
                case LANRERIAMenuMaster.Menu4382_BillsPending_Receivables:
                    // Each bills-pending report is fixed to one default ledger, written after
                    // "And" with no leading space, so the template has to supply one.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And TM.GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sundry_Debtors].Ledger.id + "'");
                    break;
                case LANRERIAMenuMaster.Menu4383_BillsPending_ExportsReceivables:
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And TM.GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Exports_Debtors].Ledger.id + "'");
                    break;
                case LANRERIAMenuMaster.Menu4381_BillsPending_Payables:
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And TM.GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Sundry_Creditors].Ledger.id + "'");
                    break;
                case LANRERIAMenuMaster.Menu4384_BillsPending_ImportsPayables:
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And TM.GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.Imports_Creditors].Ledger.id + "'");
                    break;
                case LANRERIAMenuMaster.Menu4380_BillsPending_Cash:
                    // The selector picks the cash account variant. Values other than 0, 1 and 2
                    // leave the token in place.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And TM.GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashinHand].Ledger.id + "'");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And TM.GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashinHand_Locals].Ledger.id + "'");
                    }
                    else if (iEmpTypeSearch == 2)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And TM.GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashinHand_Jobwork].Ledger.id + "'");
                    }
                    break;
                case LANRERIAMenuMaster.Menu4385_BillsPending_Bank:
                    // The same three-way choice among bank accounts.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And TM.GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashAtBank].Ledger.id + "'");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And TM.GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashAtBank_Locals].Ledger.id + "'");
                    }
                    else if (iEmpTypeSearch == 2)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And TM.GLID = '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.CashAtBank_JobWork].Ledger.id + "'");
                    }
                    break;
                #endregion

                #region Map Report
                case LANRERIAMenuMaster.Menu4314_MapReport:
                    sTableName = string.Empty;
                    sNewFromClause = string.Empty;
                    // The EmployeeType value is cast to a mapping type, which decides the two
                    // source expressions.
                    GetTableNameFormMappingRegister((LANRERIAMappingType)iEmpTypeSearch, out sTableName, out sNewFromClause);

                    // These Replace calls must match the template's subquery text exactly, so any
                    // change in spacing there stops the swap.
                    strQuery = strQuery.Replace("(Select * From MstBusinessPartner)", sTableName);
                    strQuery = strQuery.Replace("(Select * From MstBranchWarehouse Where MasterType = 1022)", sNewFromClause);
                    break;
                #endregion

                #region MonthWiseStyleColor
                case LANRERIAMenuMaster.Menu4438_MonthWiseStyleColorReport:
                    // Dates are replaced here explicitly with the same values the step after the
                    // switch would use.
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103)");
                    strQuery = strQuery.Replace("'01/01/1754'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    break;
                #endregion

                #region Monthly Wages Register & Monthly Payroll Register & Monthly Payslip
                case LANRERIAMenuMaster.Menu4207_EmployeeSalaryReport:
                    // Payroll period bounds come from GetPayrollMonthPeriod for the month, year
                    // and EmployeeType value. Replacing the sentinels here keeps the step after
                    // the switch from using the report dates.
                    LANRERIAPeriod payrollPeriod = GetPayrollMonthPeriod(iMonth, iYear, iEmpTypeSearch);

                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(payrollPeriod.FromDate) + "',103)");
                    strQuery = strQuery.Replace("'01/01/1754'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(payrollPeriod.ToDate) + "',103)");
                    break;
                #endregion

                #region AttributeName
                case LANRERIAMenuMaster.Menu4157_AttributeNameReport:
                    // Values 1 to 10 pick the matching numbered attribute column, so 3 gives
                    // FGLAttribID3, and 11 picks the employee column. Other values leave the
                    // token.
                    if (iFromOperationStatus >= 1 && iFromOperationStatus <= 10)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And FGLAttribID" + iFromOperationStatus + " IS NOT NULL ");
                    }
                    else if (iFromOperationStatus == 11)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And FEmpID IS NOT NULL ");
                    }
                    break;
                #endregion

                #region CBW
                case LANRERIAMenuMaster.Menu4066_CostBehaviourReportWithSalary:
                    // Splits activity at the accounting period start: before it (PARAM2), from it
                    // through the to-date (PARAM3), and up to the to-date (PARAM4).
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And TM.VDate < convert(datetime,'" + LANRERIAConvert.ToDateTimeString(InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom) + "',103)");
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And TM.VDate >= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom) + "',103) And TM.VDate <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And TM.VDate <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And EffectiveFrom <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    break;
                #endregion

                #region PTCreditDebitMonthly
                case LANRERIAMenuMaster.Menu4027_PTCreditDebitMonthly:
                    // The whole month given by iMonth and iYear: day 1, then one month on minus a
                    // day, so month 4 runs from day 1 to day 30.
                    dtFromDate = new DateTime(iYear, iMonth, 1);
                    dtToDate = dtFromDate.AddMonths(1).AddDays(-1);

                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103)");
                    // The '01/31/1753' end sentinel is handled only in this branch and the DPR
                    // branch.
                    strQuery = strQuery.Replace("'01/31/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    // Adds the same month as a Month/Year condition on VDate.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And Month(VDate) = " + iMonth + " And Year(VDate) = " + iYear);
                    break;
                #endregion

                #region ConnectiveBreak
                case LANRERIAMenuMaster.Menu4008_ConnectiveBreak:

                    // These short forms differ from '01/01/1753', so only this branch replaces
                    // them: '1/2/1753' by the to-date and '1/1/1753' by the accounting period
                    // start.
                    strQuery = strQuery.Replace("'1/2/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)")
                                        .Replace("'1/1/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom) + "',103)");

                    break;
                #endregion

                #region GodownPhysicalReconciliation
                case LANRERIAMenuMaster.Menu4009_GodownPhysicalReconciliation:
                    // Keeps rows with a non-zero balance or movement in any quantity column. With
                    // the flag on, only rows with a non-zero closing quantity remain.
                    sWhere = " And (ISNULL(GPRA.OpeningQty,0) <> 0  OR ISNULL(GPRA.PurchaseQty,0) <> 0  OR "
                                    + " ISNULL(GPRA.InterBranchReceiptQty,0) <> 0  OR ISNULL(GPRA.OtherReceiptQty,0) <> 0  OR "
                                    + " ISNULL(GPRA.SalesQty,0) <> 0  OR ISNULL(GPRA.InterBranchIssueQty,0) <> 0  OR "
                                    + " ISNULL(GPRA.OtherIssueQty,0) <> 0  OR ISNULL(GPRA.ClosingQty,0) <> 0) ";

                    if (includeOpeningBalance)
                    {
                        sWhere += " And ISNULL(GPRA.ClosingQty,0) <> 0 ";
                    }
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM7", sWhere);

                    break;
                #endregion

                #region SalesVsSalesReturn_VATVsCST_GSTVsIGST_GSTVsCGSTVsSGST
                case LANRERIAMenuMaster.Menu4097_SalesVsSalesReturn_VATVsCST:
                case LANRERIAMenuMaster.Menu4295_SalesVsSalesReturn_GSTVsIGST_GSTVsCGSTVsSGST:
                    // With a selector other than 0 or 1, sWhere is still empty and the token is
                    // cleared.
                    if (iEmpTypeSearch == 0)
                    {
                        sWhere = " And ISNULL(SalesInv.CombinedVNo,'') = '' ";
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        sWhere = " And ISNULL(SalesInv.CombinedVNo,'') <> '' ";
                    }
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    break;
                #endregion

                #region IssuesToPartyAndReciepts_VAT_CST_IGST_CGST_SGST
                case LANRERIAMenuMaster.Menu4096_IssuesToPartyAndReciepts_VAT_CST:

                    // 2 and 3 add a test on the purchase invoice's combined number. Other values
                    // clear the token.
                    if (iEmpTypeSearch == 0)
                    {
                        sWhere = " And ISNULL(IssToParty.CombinedVNo, '') = '' ";
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        sWhere = " And ISNULL(IssToParty.CombinedVNo, '') <> '' ";
                    }
                    else if (iEmpTypeSearch == 2)
                    {
                        sWhere = " And ISNULL(IssToParty.CombinedVNo, '') <> '' And ISNULL(PurInv.CombinedVNo, '') = '' ";

                    }
                    else if (iEmpTypeSearch == 3)
                    {
                        sWhere = " And ISNULL(IssToParty.CombinedVNo, '') <> '' And ISNULL(PurInv.CombinedVNo, '') <> '' ";
                    }
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    break;
                #endregion

                #region Age Wise Pending Sales Form C_Sales Form H_IGST C Form
                case LANRERIAMenuMaster.Menu4095_AgeWisePendingSalesForm_C:
                case LANRERIAMenuMaster.Menu4294_AgeWisePendingSalesForm_H_IGSTCForm:
                    // 0 keeps invoices with no rebate form number and 1 those with one.
                    if (iEmpTypeSearch == 0)
                    {
                        sWhere = " And ISNULL(EtDocumentExtin.RebateFormNo,'') = '' ";
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        sWhere = " And ISNULL(EtDocumentExtin.RebateFormNo,'') <> '' ";
                    }
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    break;
                #endregion

                #region CampaignRegister
                case LANRERIAMenuMaster.Menu4276_CampaignRegister:
                    LANRERIADataReportParameterInfo paramCategory = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Category);

                    LANRERIADataReportParameterInfo paramWeekDays = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.WeekDays);

                    // If any of the branch, category or project lists depends on another filter
                    // and has items, the query gets an always-false condition and is returned at
                    // once. This early return also skips the date replacements after the switch.
                    if ((branchID.ListItemCount > 0 && branchID.ListState == LANRERIADataReportListStateEnum.FilterDependent) || (paramCategory.ListItemCount > 0 && paramCategory.ListState == LANRERIADataReportListStateEnum.FilterDependent)
                           || (docTypeParam.ListItemCount > 0 && docTypeParam.ListState == LANRERIADataReportListStateEnum.FilterDependent))
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And 1=2 ");

                        return strQuery;
                    }

                    sIDList = string.Empty;

                    // Lists marked AnyOfDependent add no condition. For the others, each selected
                    // id must be mapped to the campaign in MapCommon under the matching mapping
                    // type.
                    if (branchID.ListState != LANRERIADataReportListStateEnum.AnyOfDependent)
                    {
                        sIDList = branchID.Value;
                        if (!string.IsNullOrWhiteSpace(sIDList))
                        {
                            // A list a,b becomes 'a','b', with quotes in the values doubled.
                            sIDList = "'" + sIDList.Replace("'", "''").Replace(",", "','") + "'";

                            sWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.EmployeeVsCampaign.GetHashCode() +
                                                        " And ID2 IN (" + sIDList + ") and ID1 = Camp.ID) ";
                        }
                    }

                    if (paramCategory.ListState != LANRERIADataReportListStateEnum.AnyOfDependent)
                    {
                        sIDList = paramCategory.Value;
                        if (!string.IsNullOrWhiteSpace(sIDList))
                        {
                            sIDList = "'" + sIDList.Replace("'", "''").Replace(",", "','") + "'";

                            sWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.CampaignVsEmpCategory.GetHashCode() +
                                                        " And ID2 IN (" + sIDList + ") and ID1 = Camp.ID) ";
                        }
                    }


                    if (docTypeParam.ListState != LANRERIADataReportListStateEnum.AnyOfDependent)
                    {
                        sIDList = docTypeParam.Value;
                        if (!string.IsNullOrWhiteSpace(sIDList))
                        {
                            sIDList = "'" + sIDList.Replace("'", "''").Replace(",", "','") + "'";

                            sWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.CampaignVsProject.GetHashCode() +
                                                       " And ID2 IN (" + sIDList + ") and ID1 = Camp.ID) ";
                        }
                    }

                    // Builds a seven-character weekday mask. Each selected index marks its
                    // position with 1, and every untouched letter then becomes 0.
                    sIDList = paramWeekDays.Value;
                    string asWeekDaysNew = "ABCDEFG";
                    if (!string.IsNullOrWhiteSpace(sIDList))
                    {
                        foreach (string item in sIDList.Split(new char[] { ',' }))
                        {
                            // Replace acts on the letter at that position: indexes 1 and 3 turn
                            // ABCDEFG into A1CDEFG and then A1C1EFG, and the lines below make it
                            // 0101000. A repeated index finds a 1 there and changes nothing, while
                            // an index outside 0–6 makes Substring throw.
                            asWeekDaysNew = asWeekDaysNew.Replace(asWeekDaysNew.Substring(LANRERIAConvert.ToInt32(item), 1), "1");
                        }
                    }

                    asWeekDaysNew = asWeekDaysNew.Replace('A', '0');
                    asWeekDaysNew = asWeekDaysNew.Replace('B', '0');
                    asWeekDaysNew = asWeekDaysNew.Replace('C', '0');
                    asWeekDaysNew = asWeekDaysNew.Replace('D', '0');
                    asWeekDaysNew = asWeekDaysNew.Replace('E', '0');
                    asWeekDaysNew = asWeekDaysNew.Replace('F', '0');
                    asWeekDaysNew = asWeekDaysNew.Replace('G', '0');

                    // The campaign must match the mask exactly, so with no days selected only
                    // campaigns stored as 0000000 pass.
                    sWhere += " And Camp.WeekDays = '" + asWeekDaysNew + "'";
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    break;
                #endregion

                #region LeavePostingReport
                case LANRERIAMenuMaster.Menu4262_LeavePostingReport:
                    // Puts the to-date, not the from-date, in the '01/01/1753' spot, before the
                    // step after the switch can.
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");

                    break;
                #endregion

                #region VoucherWiseOutstandingDetails
                case LANRERIAMenuMaster.Menu4068_VoucherWiseOutstandingDetails:
                    // The from-date is set here. '01/02/1753' is then resolved by the selector
                    // below.
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103)");

                    if (iEmpTypeSearch == 0)
                    {
                        // The inserted fallback keeps the '01/02/1753' literal, and the final
                        // replacements do not match it, so it stays as written.
                        strQuery = strQuery.Replace("'01/02/1753'", "ISNULL(T2.ClearingDate,'01/02/1753')");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("'01/02/1753'", "T2.VDate");
                    }
                    break;
                #endregion

                #region PartyWiseOutstandingSummary
                case LANRERIAMenuMaster.Menu4067_PartyWiseOutstandingSummary:
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103)");
                    break;
                #endregion

                #region PartyWiseBillWiseClearance
                case LANRERIAMenuMaster.Menu4069_PartyWiseBillWiseClearance:
                    //Clearance
                    sWhere = " And (TM.ClearingDate IS NULL OR Year(TM.ClearingDate) < 1900 OR TM.ClearingDate > convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103))";
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    break;
                #endregion

                #region FullandFinal
                case LANRERIAMenuMaster.Menu4248_FullandFinal:
                    // A SQL expression for the last day of the month. It builds day 1 of
                    // iMonth/iYear in day/month/year form, adds a month and subtracts a day, so
                    // month 4 gives day 30. It takes the place of '01/01/1753', so the step after
                    // the switch finds nothing to replace there.
                    sTableName = "DateAdd(d, -1, DateAdd(m, 1, convert(datetime, '01/'+cast(" + iMonth + " as varchar) +'/' + cast(" + iYear + " as varchar),103)))";
                    strQuery = strQuery.Replace("'01/01/1753'", sTableName);

                    // Keeps employees who joined that month with PF already started by its last
                    // day, or whose PF started that month.
                    sWhere = " And ((Month(Emp.JoiningDate) = " + iMonth + "  And Year(Emp.JoiningDate) = " + iYear + " And Emp.PFApplicable = 1 And Emp.PFStartDate <= "
                                    + "DateAdd(d, -1, DateAdd(m, 1, convert(datetime, '01/'+cast(" + iMonth + " as varchar) +'/' + cast(" + iYear + " as varchar),103))))"
                                    + " OR  (Month(Emp.PFStartDate) = " + iMonth + " And Year(Emp.PFStartDate) = " + iYear + ")) ";

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    break;

                #endregion


                #region FullandFinalLeave
                case LANRERIAMenuMaster.Menu4249_FullandFinalLeave:
                    sTableName = "DateAdd(d, -1, DateAdd(m, 1, convert(datetime, '01/'+cast(" + iMonth + " as varchar) +'/' + cast(" + iYear + " as varchar),103)))";
                    strQuery = strQuery.Replace("'01/01/1753'", sTableName);

                    // Keeps PF-applicable employees who left in the given month and year.
                    sWhere = " and Month(Emp.LeaveDate) = " + iMonth + " And Year(Emp.LeaveDate) = " + iYear + " And Emp.PFApplicable = 1 ";

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    break;

                #endregion

                #region TDSReport and PF12A
                case LANRERIAMenuMaster.Menu4237_PF12AReport:
                case LANRERIAMenuMaster.Menu4238_TDSReport:
                    // Keeps salary structures effective by the month's last day, using the same
                    // month-end expression, and ties PP rows to that month and year.
                    sWhere = " And EffectiveFrom <=  DateAdd(d, -1, DateAdd(m, 1, convert(datetime, '01/'+cast(" + iMonth + " as varchar) +'/' + cast(" + iYear + " as varchar),103)))";
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    sWhere = " And PP.Month=" + iMonth + " and PP.Year= " + iYear;
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    break;
                #endregion

                #region EmployeeWiseSalarySlip 
                case LANRERIAMenuMaster.Menu4240_EmployeeWisePaySlip:
                    // The pay slip uses the report's to-date as the effective cut-off, and PARAM5
                    // is removed.
                    sWhere = " And EffectiveFrom <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)";
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    sWhere = string.Empty;
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    break;
                #endregion

                #region SignatureSheet
                case LANRERIAMenuMaster.Menu4255_OTSheet:
                    // The same month-end cut-off, written to PARAM3.
                    sWhere = " And EffectiveFrom <=  DateAdd(d, -1, DateAdd(m, 1, convert(datetime, '01/'+cast(" + iMonth + " as varchar) +'/' + cast(" + iYear + " as varchar),103)))";
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", sWhere);
                    break;
                #endregion

                #region ConsultantAttendanceSummary_ConsultantAttendanceDetails
                case LANRERIAMenuMaster.Menu4231_ConsultantAttendanceSummary:
                    // Consultants active on the to-date: joined by then, not left before it, and
                    // with no daily attendance whose day, with the time removed by
                    // DateAdd/DateDiff, equals the to-date.
                    sWhere = " Where Emp.JoiningDate <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103) And (Emp.LeaveDate IS NULL OR Emp.LeaveDate >= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)) "
                                    + " And Emp.ID Not IN (Select EmpID From PayEtAttendenceDaily Where DateAdd(D,0,DateDiff(D,0,InDateTime)) = convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103) )";

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    break;

                case LANRERIAMenuMaster.Menu4230_ConsultantAttendanceDetails:
                    // Same active-on-the-to-date test, without the attendance exclusion.
                    sWhere = " Where Emp.JoiningDate <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103) And (Emp.LeaveDate IS NULL OR Emp.LeaveDate >= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)) ";

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");

                    break;
                #endregion

                #region insurancemanagementexpirywise
                case LANRERIAMenuMaster.Menu4588_InsuranceManagement:
                    // order is a number of days ahead. 0 or more adds an OR condition for LastDate
                    // up to the to-date plus that many days, so 15 reaches 15 days past it. A
                    // negative value leaves sWhere empty and clears the token.
                    if (LANRERIAConvert.ToInt32(order) >= 0)
                    {
                        sWhere = "  OR LastDate <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate.AddDays(LANRERIAConvert.ToInt32(order))) + "',103) ";
                    }

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    break;

                case LANRERIAMenuMaster.Menu4594_InsuranceManagementDateOfMaturity:
                    // There is no sign check here, so a negative order moves the limit before the
                    // to-date.
                    sWhere = "  And Latest.RenewUpTo <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate.AddDays(LANRERIAConvert.ToInt32(order))) + "',103) ";
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    break;
                #endregion


                #region EmployeeBYBirthdayAndAnniversaryDate
                case LANRERIAMenuMaster.Menu4202_MonthWiseEmpListOfBirthdayAndAnniversaryDate:
                    // sTableName holds the from-date as MMDD text, so day 5 of month 3 gives 0305.
                    // The SQL builds the same form from each date of birth and anniversary and
                    // compares the strings, which orders them by month and then day. If the from
                    // MMDD is greater than the to MMDD, no date meets both bounds.
                    sTableName = string.Format("{0:D2}", dtFromDate.Month) + string.Format("{0:D2}", dtFromDate.Day);
                    string r1Date = string.Format("{0:D2}", dtToDate.Month) + string.Format("{0:D2}", dtToDate.Day);
                    sWhere = " and (( right('00'+cast(Month(DOB) as Varchar),2)+right('00'+cast(Day(DOB) as Varchar),2)>='" + sTableName + "' and right('00'+cast(Month(DOB) as Varchar),2)+right('00'+cast(Day(DOB) as Varchar),2)<='" + r1Date + "') or  ( right('00'+cast(Month(AnniversaryDate) as Varchar),2)+right('00'+cast(Day(AnniversaryDate) as Varchar),2)>='" + sTableName + "' and right('00'+cast(Month(AnniversaryDate) as Varchar),2)+right('00'+cast(Day(AnniversaryDate) as Varchar),2)<='" + r1Date + "'))";

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);

                    // Same active, left or all employee choice as the employee list.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And LeaveDate IS NULL ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And LeaveDate IS NOT NULL ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "");
                    }
                    break;
                #endregion


                #region Godown and Transfer Godown
                case LANRERIAMenuMaster.Menu4023_GodownMaster:
                case LANRERIAMenuMaster.Menu4162_TransferGodown:
                case LANRERIAMenuMaster.Menu4175_TransferGodownDetailWise:
                    // Drops rows whose opening, closing, received and issued stock are all zero or
                    // NULL. The flag also requires non-zero closing stock.
                    sWhere = " Where Not (ISNULL(ClosingStock,0) = 0 And ISNULL(OpeningStock,0) = 0 "
                                + " And ISNULL(DuringRecStock,0) = 0 And ISNULL(DuringIssStock,0) = 0 ) ";
                    if (includeOpeningBalance)
                    {
                        sWhere += " And ISNULL(ClosingStock,0) <> 0 ";
                    }
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    break;
                #endregion

                #region Item Cost Center
                case LANRERIAMenuMaster.Menu4024_ItemCostCenter:
                    // Item cost center always keeps only non-zero closing stock.
                    sWhere = " Where ClosingStock <> 0 ";
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    break;
                #endregion

                #region Product Movement
                case LANRERIAMenuMaster.Menu4437_ProductMovement:
                    strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103)");

                    strQuery = strQuery.Replace("'01/01/1754'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    break;
                #endregion

                #region LedgerStatement
                case LANRERIAMenuMaster.Menu4049_LedgerReport:
                case LANRERIAMenuMaster.Menu4050_LedgerStatement_With_TransactionGrid:
                case LANRERIAMenuMaster.Menu4051_LedgerStatement_With_TransactionGrid_Only_Showing_LinkedAccounts:
                    //Closing
                    if (includeOpeningBalance)
                    {
                        sWhere = " Where ClosingBal <> 0  ";
                    }
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    break;
                #endregion

                #region OutstandingStatus
                case LANRERIAMenuMaster.Menu4073_OutstandingStatus_Receivables:
                case LANRERIAMenuMaster.Menu4078_OutstandingStatus_Payables:
                    //OSStatus
                    if (iEmpTypeSearch == 0)
                    {
                        // Rounding to 3 decimals makes tiny leftovers count as zero, so 0.0004
                        // rounds to 0 and counts as settled.
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And round(OSStatus.OSAmt,3) <> 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", " And round(OSStatus.OSAmt,3) = 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "");
                    }
                    break;
                #endregion

                #region CBS
                case LANRERIAMenuMaster.Menu4422_GrossMarginwithFGClosingValuation:
                    // Fixes the linkage and invoice document types for the finished goods margin,
                    // and the next case does the same for raw material.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " and EtLinkage.VType = " + LANRERIAMenuMaster.Menu25_SalesAllotmentChallanInfo.GetHashCode())
                                        .Replace("LANRERIA_REPORT_PARAM3", " and Invoice.VType = " + LANRERIAMenuMaster.Menu22_SalesInvoiceInfo.GetHashCode());
                    break;
                case LANRERIAMenuMaster.Menu4423_GrossMarginwithRawMaterialClosingValuation:
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " and EtLinkage.VType = " + LANRERIAMenuMaster.Menu55_InterBranchMaterialIssueSlip.GetHashCode())
                                        .Replace("LANRERIA_REPORT_PARAM3", " and Invoice.VType = " + LANRERIAMenuMaster.Menu52_PurchaseChallanInfo.GetHashCode());
                    break;
                #endregion


                #region OutstandingStatus With Ledger
                case LANRERIAMenuMaster.Menu4074_OutstandingStatus_ReceivablesWithLedger:
                case LANRERIAMenuMaster.Menu4075_OutstandingStatus_ReceivablesOnlyLedger:
                case LANRERIAMenuMaster.Menu4079_OutstandingStatus_PayablesWithLedger:
                case LANRERIAMenuMaster.Menu4080_OutstandingStatus_PayablesOnlyLedger:
                    //OSStatus
                    if (iEmpTypeSearch == 0)
                    {
                        if (includeOpeningBalance)
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And round(OSStatus.OSAmt,3) > 0 ");
                        }
                        else
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And round(OSStatus.OSAmt,3) <> 0 ");
                        }
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", " And round(OSStatus.OSAmt,3) = 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", "");
                    }

                    //Age On Basis of Bill
                    if (iFromOperationStatus == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And OS.VDate <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103) ");
                    }
                    else if (iFromOperationStatus == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And (Case When B.DueDate IS NULL then OS.BillDate else B.DueDate End) <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103) ");
                    }
                    else if (iFromOperationStatus == 2)
                    {
                        if (menuMaster == LANRERIAMenuMaster.Menu4079_OutstandingStatus_PayablesWithLedger
                            || menuMaster == LANRERIAMenuMaster.Menu4080_OutstandingStatus_PayablesOnlyLedger)
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", " And (Case When B.RefDate IS NULL then OS.BillDate else B.RefDate End) <= convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103) ");
                        }
                    }

                    // PARAM8 is filled only when the template has it. The nature is fixed by the
                    // FIFO ageing report id, and the flag then keeps positive amounts instead of
                    // any non-zero amount.
                    if (strQuery.Contains("LANRERIA_REPORT_PARAM8"))
                    {
                        sWhere = string.Empty;

                        if (ReportID == LANRERIAGuidConstants.RptDataCustomerAgeingFifoBasedDetail
                             || ReportID == LANRERIAGuidConstants.RptDataCustomerAgeingFifoBasedSummary)
                        {
                            sWhere = " And A.Nature = " + GLNatureType.Subkant.GetHashCode();
                        }
                        else if (ReportID == LANRERIAGuidConstants.RptDataVendorAgeingFifoBasedDetail
                                 || ReportID == LANRERIAGuidConstants.RptDataVendorAgeingFifoBasedSummary)
                        {
                            sWhere = " And A.Nature = " + GLNatureType.Jama.GetHashCode();
                        }

                        if (includeOpeningBalance)
                        {
                            sWhere += " And A.Amount > 0 ";
                        }
                        else
                        {
                            sWhere += " And A.Amount <> 0 ";
                        }

                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM8", sWhere);
                    }

                    // Clearance turns sub-party detail on: the lettered tokens add the join
                    // conditions, joins and columns for sub-parties. Without it all four are
                    // cleared, so the query has no sub-party columns.
                    if (clearance)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_D", " And SubPartyID=OSStatus.SubPartyID");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_E", " And OS.SubPartyID = MstSubParty.ID");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_F", " LEFT OUTER JOIN MstBusinessPartnerSub MstSubParty ON MstSubParty.PartyID = MstParty.ID "
                                                                            + " LEFT OUTER JOIN MstTerritory SubPartyTerritory ON SubPartyTerritory.ID = MstSubParty.TerritoryID "
                                                                            + " LEFT OUTER JOIN MstSalesTeam SubPartySalesman ON SubPartySalesman.ID = MstSubParty.SalesmanID ");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_G", " ,MstSubParty.ID as SubPartyID, MstSubParty.Name as SubPartyName, "
                                                                            + " SubPartyTerritory.Name as SubPartyTerritoryName, SubPartySalesman.Name as SubPartySalesmanName, "
                                                                            + " MstSubParty.CreditLimit, MstSubParty.CreditDays ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_D", "");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_E", "");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_F", "");
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_G", "");
                    }
                    break;
                #endregion

                #region Exp / Rec / Pym / Rec
                case LANRERIAMenuMaster.Menu4511_PaymentsInformation:
                case LANRERIAMenuMaster.Menu4512_ReceiptInformation:
                case LANRERIAMenuMaster.Menu4513_ExpenseInformation:
                case LANRERIAMenuMaster.Menu4514_IncomeInformation:
                    sWhere = "";
                    // The flag keeps only rows whose credit and debit amounts during the period
                    // differ. Otherwise PARAM5 is cleared.
                    if (includeOpeningBalance)
                    {
                        sWhere = " And (DurCrAmount - DurDrAmount <>0) ";
                    }
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);

                    // The test is strictly after the period start, so vouchers dated on the start
                    // day itself are not included.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_A", " And VDate > convert(datetime,'" + LANRERIAConvert.ToDateTimeString(InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom.Date) + "',103) ");
                    break;
                #endregion

                #region Outstanding Balance Information
                case LANRERIAMenuMaster.Menu4062_CrvsTransactionGrid:

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM_A", " And VDate > convert(datetime,'" + LANRERIAConvert.ToDateTimeString(InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom.Date) + "',103) ");
                    break;
                #endregion

                #region Cost Sheet
                case LANRERIAMenuMaster.Menu4116_CostSheet:
                    //ItemType
                    if (iEmpTypeSearch == 0)
                    {
                        // 0 selects the sales document types, and any other value selects the
                        // purchase types.
                        sWhere = " And B.VType IN (" + LANRERIAMenuMaster.Menu22_SalesInvoiceInfo.GetHashCode() + ", " + LANRERIAMenuMaster.Menu25_SalesAllotmentChallanInfo.GetHashCode() + ", " + LANRERIAMenuMaster.Menu23_POSCashInfo.GetHashCode() + ", " + LANRERIAMenuMaster.Menu24_POSCreditInfo.GetHashCode() + ")";
                    }
                    else
                    {
                        sWhere = " And B.VType IN (" + LANRERIAMenuMaster.Menu52_PurchaseChallanInfo.GetHashCode() + ", " + LANRERIAMenuMaster.Menu55_InterBranchMaterialIssueSlip.GetHashCode() + ", " + LANRERIAMenuMaster.Menu53_POSCashPurchaseInfo.GetHashCode() + ", " + LANRERIAMenuMaster.Menu54_POSCreditPurchaseInfo.GetHashCode() + ")";
                    }

                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                    break;
                #endregion

                #region Weaver Wages
                case LANRERIAMenuMaster.Menu4087_WeaverWages:

                    if (iEmpTypeSearch == 0)
                    {
                        // Pending is bill quantity minus linked quantity dated up to the end of
                        // the to-date, rounded to 2 decimals. The DateAdd/DateDiff pair removes
                        // the time part so the whole to-day is included.
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And Round(IBIDet.DocQty - Round(ISNULL((Select Sum(DocQty) From EtLinkage L Where L.BillItemID = IBIDet.ID And L.VType = 62 And L.VDate <= DateAdd(D,0,DateDiff(D,0,convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)))),0)    ,2),2 ) > 0 ");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And Round(IBIDet.DocQty - Round(ISNULL((Select Sum(DocQty) From EtLinkage L Where L.BillItemID = IBIDet.ID And L.VType = 62 And L.VDate <= DateAdd(D,0,DateDiff(D,0,convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)))),0),2),2 ) <= 0 ");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " ");
                    }
                    break;
                #endregion

                #region Employee Activity Report By Time
                case LANRERIAMenuMaster.Menu4328_EmployeeActivityReportByTime:
                    // Compares calendar days only: the in-time day must be on or after the
                    // from-date and the out-time day on or before the to-date.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And DateAdd(D,0,DateDiff(D,0,convert(datetime,datetimein,103))) >= DateAdd(D,0,DateDiff(D,0,convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103))) And DateAdd(D,0,DateDiff(D,0,convert(datetime,datetimeOut,103))) <= DateAdd(D,0,DateDiff(D,0,convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)))");
                    break;
                #endregion

                #region Daily Activity Report
                case LANRERIAMenuMaster.Menu4377_DailyActivityReport:
                    // This template's token is PARAM1, filtering StartTime by whole days.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM1", "And DateAdd(D,0,DateDiff(D,0,convert(datetime,StartTime,103))) >= DateAdd(D,0,DateDiff(D,0,convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103))) And DateAdd(D,0,DateDiff(D,0,convert(datetime,StartTime,103))) <= DateAdd(D,0,DateDiff(D,0,convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)))");
                    break;
                #endregion

                #region GpsVsDuration  
                case LANRERIAMenuMaster.Menu4358_GpsVsDuration:
                    // Same whole-day range on the GPS date.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "And DateAdd(D,0,DateDiff(D,0,convert(datetime,GPS.VDate,103))) >= DateAdd(D,0,DateDiff(D,0,convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103))) And DateAdd(D,0,DateDiff(D,0,convert(datetime,GPS.VDate,103))) <= DateAdd(D,0,DateDiff(D,0,convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)))");
                    break;
                #endregion

                #region Employee DWR
                case LANRERIAMenuMaster.Menu4349_EmployeeDWR:
                    // This template's '1/1/1753' literal is removed, not replaced, and the dates
                    // go into PARAM2 and PARAM3 instead.
                    strQuery = strQuery.Replace("'1/1/1753'", string.Empty);
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103)");
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");
                    break;
                #endregion

                #region Weavingplan  
                case LANRERIAMenuMaster.Menu4306_WeavingPlan:
                    // Division filtering applies only when the company uses divisions. Otherwise
                    // the token is cleared.
                    if (InfoCluster.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.No)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", string.Empty);
                    }
                    else
                    {
                        sIDList = divisionIDs;
                        if (!string.IsNullOrWhiteSpace(sIDList))
                        {
                            sIDList = "'" + sIDList.Replace("'", "''").Replace(",", "','") + "'";

                            // Keeps projects mapped in MapCommon to one of the selected divisions,
                            // with the mapping Type written as a number.
                            sWhere += " And Exists (Select ID From MapCommon Where Type = 41 and ID2 IN (" + sIDList + ") and ID1 = MstProject.ID) ";

                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", sWhere);
                        }
                        else
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", string.Empty);
                        }
                    }
                    break;
                #endregion

                #region ProductionPlan 
                case LANRERIAMenuMaster.Menu4305_ProductionPlan:
                    // Reset before the division list is read.
                    sIDList = string.Empty;
                    if (InfoCluster.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.No)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", string.Empty);
                    }
                    else
                    {
                        sIDList = divisionIDs;
                        if (!string.IsNullOrWhiteSpace(sIDList))
                        {
                            sIDList = "'" + sIDList.Replace("'", "''").Replace(",", "','") + "'";

                            // Keeps project groups that have at least one project mapped to a
                            // selected division.
                            sWhere = " And MstProjectGroup.ID IN"
                                                + "(Select Distinct ProjectGroupID From MstProject Where ID IN"
                                                + "(Select ID1 From MapCommon Where Type = 41 And ID2 IN("
                                                + sIDList
                                                + ") ) ) ";

                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", sWhere);
                        }
                        else
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM3", string.Empty);
                        }
                    }

                    // Party filter built from the MultiDetValue4 values. sWhere is assigned rather
                    // than appended, so each token gets only its own condition.
                    sIDList = multidetvalue4;
                    if (!string.IsNullOrWhiteSpace(sIDList))
                    {
                        sIDList = "'" + sIDList.Replace("'", "''").Replace(",", "','") + "'";

                        sWhere = " And MstProjectGroup.ID IN"
                                            + "(Select Distinct ProjectGroupID From MstProject Where PartyID IN"
                                            + "("
                                            + sIDList
                                            + ") ) ";

                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", sWhere);
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM4", string.Empty);
                    }

                    // Project filter built from the ClassType parameter values.
                    sIDList = projectMultiID;
                    if (!string.IsNullOrWhiteSpace(sIDList))
                    {
                        sIDList = "'" + sIDList.Replace("'", "''").Replace(",", "','") + "'";

                        sWhere = " And MstProjectGroup.ID IN"
                                            + "(Select Distinct ProjectGroupID From MstProject Where ID IN"
                                            + "("
                                            + sIDList
                                            + ") ) ";

                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", sWhere);
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM5", string.Empty);
                    }
                    break;
                #endregion

                #region Team Category             
                case LANRERIAMenuMaster.Menu4176_TeamCategory:
                    // Same division pattern, with a different mapping Type and the L alias.
                    if (InfoCluster.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.No)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", string.Empty);
                    }
                    else
                    {
                        sIDList = divisionIDs;
                        if (!string.IsNullOrWhiteSpace(sIDList))
                        {
                            sIDList = "'" + sIDList.Replace("'", "''").Replace(",", "','") + "'";

                            sWhere += " and Exists (Select ID From MapCommon Where Type = 11 and ID2 IN (" + sIDList + ") and ID1 = L.ID) ";

                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                        }
                        else
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", string.Empty);
                        }
                    }
                    break;

                case LANRERIAMenuMaster.Menu4177_Team:

                    // The team variant matches ID against MapCommon ID1 instead of using Exists.
                    if (InfoCluster.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.No)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", string.Empty);
                    }
                    else
                    {
                        sIDList = divisionIDs;
                        if (!string.IsNullOrWhiteSpace(sIDList))
                        {
                            sIDList = "'" + sIDList.Replace("'", "''").Replace(",", "','") + "'";

                            sWhere += " and ID IN(Select ID1 From MapCommon Where Type = 2 and ID2 IN (" + sIDList + ")) ";

                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", sWhere);
                        }
                        else
                        {
                            strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", string.Empty);
                        }
                    }
                    break;
                #endregion

                #region Payroll
                case LANRERIAMenuMaster.Menu4156_AttendanceSummary:
                case LANRERIAMenuMaster.Menu4159_AttendanceReport:
                case LANRERIAMenuMaster.Menu4170_DailyPayrollSheet:
                case LANRERIAMenuMaster.Menu4173_PayrollRegister:
                case LANRERIAMenuMaster.Menu4360_ProductionSummary:
                case LANRERIAMenuMaster.Menu4390_EsiReport:
                case LANRERIAMenuMaster.Menu4391_PfReport:
                    // These payroll reports need no extra condition, so the token is simply
                    // removed.
                    strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", string.Empty);
                    break;

                #endregion

                #region PPC
                case LANRERIAMenuMaster.Menu4394_GateEntryPendingFromYarnIssueChallanSlip:
                    // Pending gate entry quantity is its DocQty minus quantity linked by receipt
                    // challans, with none linked counting as 0.
                    if (iEmpTypeSearch == 0)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And GEDet.DocQty - ISNULL((Select Sum(DocQty) From EtLinkage Where ParentItemID = GEDet.ID And VType = " + LANRERIAMenuMaster.Menu49_ReceiptChallan.GetHashCode() + "),0) > 0");
                    }
                    else if (iEmpTypeSearch == 1)
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", " And GEDet.DocQty - ISNULL((Select Sum(DocQty) From EtLinkage Where ParentItemID = GEDet.ID And VType = " + LANRERIAMenuMaster.Menu49_ReceiptChallan.GetHashCode() + "),0) <= 0");
                    }
                    else
                    {
                        strQuery = strQuery.Replace("LANRERIA_REPORT_PARAM2", string.Empty);
                    }
                    break;
                #endregion
            }

            // A fallback for every branch that did not return early: sentinels still present
            // become the report dates, including dates a branch recomputed, such as the accounting
            // year or month range. Literals a branch inserted, such as in the camera count and TNA
            // filters, are turned into dates here too.
            strQuery = strQuery.Replace("'01/01/1753'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtFromDate) + "',103)");
            strQuery = strQuery.Replace("'01/01/1754'", "convert(datetime,'" + LANRERIAConvert.ToDateTimeString(dtToDate) + "',103)");

            // The returned text may still hold tokens that the chosen branch or selector left
            // unfilled.
            return strQuery;
        }
        #endregion
    }
    #endregion
}
