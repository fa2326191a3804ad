/*
 * Adds detail and running balances to report tables that have already been loaded, working on the
 * first table of the passed data set. Two methods run extra SQL and spread each source row over
 * one output row per matching document line. The branch and division filters are added to the SQL
 * text and their values are passed to GetData in the same order. The two register methods carry an
 * opening and closing balance per stock key from row to row, and can merge rows into one per date
 * and key. Because each row is only compared with the one before it, rows must arrive grouped by
 * ID, key and date. The stock valuation method values each date once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        #region Customized Report Data

        /// <summary>
        /// Spreads each raw material issue row over the receipt lines recorded against that issue,
        /// adding the consumption, pending quantity and pending days worked out from those receipt
        /// lines. If the receipt query returns nothing, the table is left as it was.
        /// </summary>
        private void Customize_RawMaterialIssueVsFinishReceiveRegister(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            // Collects the optional branch and division conditions, which are added to the end of
            // the receipt query's Where clause.
            string WhereClause = string.Empty;

            LANRERIADataReportParameterInfo pInfoBranch = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Branch);
            LANRERIADataReportParameterInfo pInfoDivision = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Division);
            // As-on date from which PendingDays is counted back to each receipt date.
            DateTime paramAsOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AsOnDate));

            List<string> filterIDString = new List<string>();
            int filterParamCount = 0;

            // The branch condition is only added when some, not all, branches are selected.
            // filterParamCount gives each IN list its position, and filterIDString keeps the
            // values in that same order for GetData.
            if (pInfoBranch.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                WhereClause += " And SRN.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(pInfoBranch.Value, filterParamCount) + ") ";
                filterIDString.Add(pInfoBranch.Value);
                filterParamCount++;
            }
            // Unlike the branch filter, the division filter depends on whether the parameter is
            // visible, not on how many divisions are selected.
            if (pInfoDivision.Visible)
            {
                WhereClause += " And SRN.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(pInfoDivision.Value, filterParamCount) + ") ";
                filterIDString.Add(pInfoDivision.Value);
                filterParamCount++;
            }

            string[] DocTableFieldNames = null;

            // One row per receipt line of this voucher type. FinishToBeReceived sums the
            // quantities on the finish detail of the same issue, item and sub-item. FinishReceived
            // sums the delivery lines recorded against that issue for the same item and sub-item.
            // ISNULL to Guid.Empty lets a missing sub-item match a missing sub-item. The Order By
            // keeps each issue's receipts in date order.
            string strSQL = " Select SRN.CombinedVNo as SRNNo, SRN.VDate as SRNDate, MstItem.Name as ItemName, MstItemSub.Name as SubItemName, SRNDetExt.AgainstRMIssueID, SRNDet.DocQty, " +
                            " (Select Sum(DocQty) From EtOrderFileItemsRMFinishDetail F Where F.VID = SRNDetExt.AgainstRMIssueID And F.ItemID = SRNDet.ItemID And ISNULL(F.SubItemID, '" + Guid.Empty + "') = ISNULL(SRNDet.SubItemID, '" + Guid.Empty + "') ) as FinishToBeReceived, " +
                            " (Select Sum(DocQty) From EtDeliveryDetail LEFT OUTER JOIN EtDocumentDetailExtin ON EtDocumentDetailExtin.ID = EtDeliveryDetail.ID Where EtDocumentDetailExtin.AgainstRMIssueID = SRNDetExt.AgainstRMIssueID And EtDeliveryDetail.ItemID = SRNDet.ItemID And ISNULL(EtDeliveryDetail.SubItemID, '" + Guid.Empty + "') = ISNULL(SRNDet.SubItemID, '" + Guid.Empty + "') ) as FinishReceived " +
                            " From EtDelivery SRN " +
                            " LEFT OUTER JOIN EtDeliveryDetail SRNDet ON SRNDet.DeliveryID = SRN.ID " +
                            " LEFT OUTER JOIN MstItem ON MstItem.ID = SRNDet.ItemID " +
                            " LEFT OUTER JOIN MstItemSub ON MstItemSub.ID = SRNDet.SubItemID " +
                            " LEFT OUTER JOIN EtDocumentDetailExtin SRNDetExt ON SRNDetExt.ID = SRNDet.ID " +
                            " Where SRN.VType = " + LANRERIAMenuMaster.RawMaterialReceiptFromLabourReturn.GetHashCode() + WhereClause + " Order By SRNDate, SRNNo ";

            // The SQL text is passed through GetQuery with the DT_SWITCH type and the
            // RptDataFromTable sub-type before it runs.
            strSQL = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DT_SWITCH, (FCADBQueries.LANRERIAGetQuerySubType)DataTableQuerySubType.RptDataFromTable, ref DocTableFieldNames, strSQL);

            DataSet dSLinkData = m_iUtilityDataAccess.GetData(strSQL, m_InfoCluster.CompanyInfo.Basic.DBName, filterIDString.ToArray());

            if (LANRERIAValidateData.IsNotValidDataSet(dSLinkData))
                return;

            // The rows are taken from a copy because the next line clears the original table.
            // Reading the original rows would leave nothing to loop over.
            DataRowCollection rows = dsToModify.Tables[0].Copy().Rows;
            dsToModify.Tables[0].Rows.Clear();

            Guid IssueID = Guid.Empty;

            // Rows that repeat the previous row's ID are skipped, so each issue is expanded once.
            // Only neighbouring repeats are caught, so rows with the same ID must be adjacent.
            foreach (DataRow dRow_Parent in rows)
            {
                if (LANRERIAConvert.ToGuid(dRow_Parent["ID"]) == IssueID)
                    continue;

                IssueID = LANRERIAConvert.ToGuid(dRow_Parent["ID"]);

                // Picks this issue's receipt lines by matching AgainstRMIssueID as text against
                // the issue ID.
                DataRow[] dRows_Child = dSLinkData.Tables[0].Select("AgainstRMIssueID = '" + IssueID + "'");

                // An issue with no receipts is kept as a single row, copied unchanged.
                if (dRows_Child == null || dRows_Child.Length == 0)
                {
                    DataRow dRow_New = dsToModify.Tables[0].NewRow();
                    dRow_New.ItemArray = dRow_Parent.ItemArray;

                    dsToModify.Tables[0].Rows.Add(dRow_New);
                    continue;
                }

                // Each receipt line becomes its own row. The row starts as a copy of the issue
                // row, so the issue columns repeat on every receipt row.
                foreach (DataRow dRow_Child in dRows_Child)
                {
                    DataRow dRow_New = dsToModify.Tables[0].NewRow();

                    dRow_New.ItemArray = dRow_Parent.ItemArray;

                    dRow_New["SRNNo"] = dRow_Child["SRNNo"];
                    dRow_New["SRNDate"] = dRow_Child["SRNDate"];
                    dRow_New["SRNItemName"] = dRow_Child["ItemName"];
                    dRow_New["SRNSubItemName"] = dRow_Child["SubItemName"];
                    dRow_New["SRNQty"] = dRow_Child["DocQty"];

                    // Consumption is the receipt quantity spread over the finish due, times the
                    // finish received. For example, DocQty 50, FinishToBeReceived 100 and
                    // FinishReceived 40 give 50 / 100 × 40 = 20. When FinishToBeReceived is zero
                    // the division is skipped and the value copied from the issue row stays.
                    if (LANRERIAConvert.ToDouble(dRow_Child["FinishToBeReceived"]) != 0)
                        dRow_New["RMConsumption"] = (LANRERIAConvert.ToDouble(dRow_Child["DocQty"]) / LANRERIAConvert.ToDouble(dRow_Child["FinishToBeReceived"])) * LANRERIAConvert.ToDouble(dRow_Child["FinishReceived"]);

                    // For example, 100 due and 40 received leave 60 pending. At zero or below,
                    // PendingQty and PendingDays keep the values copied from the issue row.
                    Double PendingQty = LANRERIAConvert.ToDouble(dRow_Child["FinishToBeReceived"]) - LANRERIAConvert.ToDouble(dRow_Child["FinishReceived"]);

                    if (PendingQty > 0)
                    {
                        dRow_New["PendingQty"] = LANRERIAConvert.ToLANRERIARound(PendingQty, 2);
                        // Whole days from the receipt date to the as-on date. A receipt on the 1st
                        // with an as-on date of the 11th gives 10.
                        dRow_New["PendingDays"] = paramAsOnDate.Subtract(LANRERIAConvert.ToDateTime(dRow_Child["SRNDate"])).Days;
                    }

                    dsToModify.Tables[0].Rows.Add(dRow_New);
                }
            }
        }

        /// <summary>
        /// Fills Opening and Closing for each row by carrying a running balance per stock key. When
        /// ShowDayWiseSummary is on, it first rebuilds the table with one row per date and key.
        /// </summary>
        private void Customize_RG23APartIRegisterDayWiseSummary(Guid ReportID, ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify))
                return;

            // The switch is read by comparing its text value with "True". Any other text,
            // including "true", gives the row-by-row path.
            LANRERIADataReportParameterInfo pInfoSummary = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ShowDayWiseSummary);

            DateTime vLastDate = LANRERIAConvert.DBMinimumDate;
            DataRow dRowNew = null;
            Double PreviousBalance = 0;
            String StockBreakWise = String.Empty;

            // ReportID sets the column used as the stock key: group, sub-group, tariff, item or
            // sub-item. All balance breaks below compare this column.
            if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1GroupLevel)
                StockBreakWise = "GroupID";
            else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1SubGroupLevel)
                StockBreakWise = "SubGroupID";
            else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1ItemTariffLevel)
                StockBreakWise = "TarrifID";
            else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1ItemLevel)
                StockBreakWise = "ItemID";
            else if (ReportID == LANRERIAGuidConstants.RptDataRG23APart1SubItemLevel)
                StockBreakWise = "SubItemID";

            Guid IDTemp = Guid.Empty;

            // Row-by-row path. Rows are updated in place and none are added or removed.
            if (pInfoSummary.Value != "True")
            {
                #region Opening Balance

                foreach (DataRow dRow in dsToModify.Tables[0].Rows)
                {
                    // A Type 0 row carries the opening balance for its key, so the running balance
                    // restarts from its Opening. Any other row whose key differs from the last key
                    // seen starts again from zero.
                    if (LANRERIAConvert.ToInt(dRow["Type"]) == 0)
                    {
                        PreviousBalance = LANRERIAConvert.ToDouble(dRow["Opening"]);
                        IDTemp = LANRERIAConvert.ToGuid(dRow[StockBreakWise]);
                    }
                    else
                    {
                        if (LANRERIAConvert.ToGuid(dRow[StockBreakWise]) != IDTemp)
                        {
                            IDTemp = LANRERIAConvert.ToGuid(dRow[StockBreakWise]);
                            PreviousBalance = 0;
                        }
                    }

                    // Opening is the balance before this row. Closing adds Received and takes off
                    // Issue. For example, 100 + 30 − 10 gives 120, which becomes the next row's
                    // Opening.
                    dRow["Opening"] = PreviousBalance;
                    PreviousBalance = PreviousBalance + LANRERIAConvert.ToDouble(dRow["Received"]) - LANRERIAConvert.ToDouble(dRow["Issue"]);
                    dRow["Closing"] = PreviousBalance;
                }

                #endregion
            }
            else
            {
                #region Show Summary

                // Summary path. The rows are copied and the table is cleared, then one row is
                // written back for each run of rows that share a date and key.
                DataTable dtTemp = dsToModify.Tables[0].Copy();
                dsToModify.Tables[0].Clear();

                // These columns are added up over every row merged into a day's row. All other
                // columns keep the first row's values. Issue is not in this list but still moves
                // the balance.
                List<String> SummaryFieldList = new List<String>
                {
                    #region Summary Fields

                    "Received",
                    "QtyOutToProduction",
                    "QtyOutWithDuty",
                    "CaptiveConsumption"

                    #endregion
                };

                foreach (DataRow dRow in dtTemp.Rows)
                {
                    // A change of date or key starts a new merged row. Rows are only compared with
                    // the previous one, so the copy must be ordered by key and date.
                    if (LANRERIAConvert.ToDateTime(dRow["VDate"]) != vLastDate || LANRERIAConvert.ToGuid(dRow[StockBreakWise]) != IDTemp)
                    {
                        #region Opening Balance
                        if (LANRERIAConvert.ToInt(dRow["Type"]) == 0)
                        {
                            PreviousBalance = LANRERIAConvert.ToDouble(dRow["Opening"]);
                        }
                        else
                        {
                            // The balance is reset here only when the key changes without a Type 0
                            // row. A date change under the same key keeps it, so the previous
                            // day's closing becomes this day's opening.
                            if (LANRERIAConvert.ToGuid(dRow[StockBreakWise]) != IDTemp)
                                PreviousBalance = 0;
                        }
                        #endregion

                        // The key is stored only after the reset check above, because that check
                        // compares against the previous row's key.
                        IDTemp = LANRERIAConvert.ToGuid(dRow[StockBreakWise]);
                        dRowNew = dsToModify.Tables[0].NewRow();
                        dRowNew.ItemArray = dRow.ItemArray;

                        // VNo is blanked because a merged row can stand for several vouchers.
                        dRowNew["VNo"] = String.Empty;

                        dRowNew["Opening"] = PreviousBalance;
                        PreviousBalance = PreviousBalance + LANRERIAConvert.ToDouble(dRow["Received"]) - LANRERIAConvert.ToDouble(dRow["Issue"]);
                        dRowNew["Closing"] = PreviousBalance;

                        dsToModify.Tables[0].Rows.Add(dRowNew);

                        vLastDate = LANRERIAConvert.ToDateTime(dRow["VDate"]);
                    }
                    else
                    {
                        // A row with the same date and key as the previous one moves the merged
                        // row's Closing on. For example, opening 100 with rows of +30 and then +20
                        // −5 gives closing 130 and then 145, with Received summed to 50.
                        PreviousBalance = PreviousBalance + LANRERIAConvert.ToDouble(dRow["Received"]) - LANRERIAConvert.ToDouble(dRow["Issue"]);
                        dRowNew["Closing"] = PreviousBalance;

                        foreach (String Fields in SummaryFieldList)
                        {
                            dRowNew[Fields] = LANRERIAConvert.ToDouble(dRowNew[Fields]) + LANRERIAConvert.ToDouble(dRow[Fields]);
                        }
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Works like the RG23A method but on the Issued column and with its own summed columns. It
        /// also returns without changes when the first row's VNo is the "FCAHEADERROW" marker.
        /// </summary>
        private void Customize_RG1RegisterDayWiseSummary(Guid ReportID, ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify) || LANRERIAConvert.ToString(dsToModify.Tables[0].Rows[0]["VNo"]) == "FCAHEADERROW")
                return;

            DateTime vLastDate = LANRERIAConvert.DBMinimumDate;
            DataRow dRowNew = null;
            String StockBreakWise = String.Empty;

            // ReportID chooses the stock key column, using the RG1 report IDs in place of the
            // RG23A ones.
            if (ReportID == LANRERIAGuidConstants.RptDataRG1GroupLevel)
                StockBreakWise = "GroupID";
            else if (ReportID == LANRERIAGuidConstants.RptDataRG1SubGroupLevel)
                StockBreakWise = "SubGroupID";
            else if (ReportID == LANRERIAGuidConstants.RptDataRG1ItemTariffLevel)
                StockBreakWise = "TarrifID";
            else if (ReportID == LANRERIAGuidConstants.RptDataRG1ItemLevel)
                StockBreakWise = "ItemID";
            else if (ReportID == LANRERIAGuidConstants.RptDataRG1SubItemLevel)
                StockBreakWise = "SubItemID";

            Guid IDTemp = Guid.Empty;
            Double PreviousBalance = 0;

            LANRERIADataReportParameterInfo pInfoSummary = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ShowDayWiseSummary);

            // "True" turns on the day-wise merge. Any other value keeps one row per voucher and
            // only fills in the balances.
            if (pInfoSummary.Value != "True")
            {
                #region Opening Balance
                foreach (DataRow dRow in dsToModify.Tables[0].Rows)
                {
                    if (LANRERIAConvert.ToInt(dRow["Type"]) == 0)
                    {
                        PreviousBalance = LANRERIAConvert.ToDouble(dRow["Opening"]);
                        IDTemp = LANRERIAConvert.ToGuid(dRow[StockBreakWise]);
                    }
                    else
                    {
                        if (LANRERIAConvert.ToGuid(dRow[StockBreakWise]) != IDTemp)
                        {
                            IDTemp = LANRERIAConvert.ToGuid(dRow[StockBreakWise]);
                            PreviousBalance = 0;
                        }
                    }

                    // Opening holds the balance before the row and Closing the balance after
                    // Received minus Issued. For example, 50 + 20 − 5 gives 65.
                    dRow["Opening"] = PreviousBalance;
                    PreviousBalance = PreviousBalance + LANRERIAConvert.ToDouble(dRow["Received"]) - LANRERIAConvert.ToDouble(dRow["Issued"]);
                    dRow["Closing"] = PreviousBalance;
                }
                #endregion
            }
            else
            {
                #region Show Summary

                DataTable dtTemp = dsToModify.Tables[0].Copy();
                dsToModify.Tables[0].Clear();

                // Only these quantity and value columns are summed into a merged row. The duty
                // columns for each kind of removal are added separately.
                List<String> SummaryFieldList = new List<String>
                {
                    #region Summary Fields

                    "ManufacturedQty",
                    "Qty_RemovalWithDuty",
                    "AssValue_RemovalWithDuty",
                    "ExciseDuty_RemovalWithDuty",
                    "EDU_RemovalWithDuty",
                    "SCess_RemovalWithDuty",
                    "Qty_ExportWithoutDuty",
                    "AssValue_ExportWithoutDuty",
                    "CaptiveConsumption"

                    #endregion
                };

                foreach (DataRow dRow in dtTemp.Rows)
                {
                    if (LANRERIAConvert.ToDateTime(dRow["VDate"]) != vLastDate || LANRERIAConvert.ToGuid(dRow[StockBreakWise]) != IDTemp)
                    {
                        // The new row is added before its balance columns are set. Later writes to
                        // dRowNew still reach the table because they act on the row object that
                        // was added.
                        dRowNew = dsToModify.Tables[0].NewRow();
                        dRowNew.ItemArray = dRow.ItemArray;

                        dRowNew["VNo"] = String.Empty;

                        dsToModify.Tables[0].Rows.Add(dRowNew);

                        vLastDate = LANRERIAConvert.ToDateTime(dRow["VDate"]);

                        #region Opening Balance
                        // Type is read from the new row, which holds the same values as dRow
                        // because its ItemArray was just copied.
                        if (LANRERIAConvert.ToInt(dRowNew["Type"]) == 0)
                        {
                            PreviousBalance = LANRERIAConvert.ToDouble(dRow["Opening"]);
                        }
                        else
                        {
                            if (LANRERIAConvert.ToGuid(dRow[StockBreakWise]) != IDTemp)
                                PreviousBalance = 0;
                        }
                        // The key is stored after the reset check so that the check compares with
                        // the previous group's key.
                        IDTemp = LANRERIAConvert.ToGuid(dRow[StockBreakWise]);
                        dRowNew["Opening"] = PreviousBalance;
                        PreviousBalance = PreviousBalance + LANRERIAConvert.ToDouble(dRow["Received"]) - LANRERIAConvert.ToDouble(dRow["Issued"]);
                        dRowNew["Closing"] = PreviousBalance;
                        #endregion
                    }
                    else
                    {
                        // Further rows of the same date and key add their movement to the merged
                        // row's Closing and add the listed columns. Opening stays as set by the
                        // first row of the group.
                        PreviousBalance = PreviousBalance + LANRERIAConvert.ToDouble(dRow["Received"]) - LANRERIAConvert.ToDouble(dRow["Issued"]);
                        dRowNew["Closing"] = PreviousBalance;

                        foreach (String Fields in SummaryFieldList)
                        {
                            dRowNew[Fields] = LANRERIAConvert.ToDouble(dRowNew[Fields]) + LANRERIAConvert.ToDouble(dRow[Fields]);
                        }
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Values the stock of each day of the summary (VDate) by the valuation method of the
        /// setup: OpeningValue as on the day before, ClosingValue as on the day itself.
        /// </summary>
        private void Customize_DayWiseStockValuationSummary(ref DataSet dsToModify)
        {
            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }
            // Each date is valued once, so a day's closing serves as the next day's opening.
            Dictionary<DateTime, double> dicStockValue = new Dictionary<DateTime, double>();
            Dictionary<string, double> dicItemValue = null;
            // Each row needs two values: the previous day's value as its opening and its own day's
            // value as its closing. For example, rows for the 5th and the 6th need the 4th, 5th
            // and 6th, which takes three valuation calls.
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                // .Date drops the time, so rows on the same day at different times share one
                // valuation.
                DateTime day = LANRERIAConvert.ToDateTime(dr["VDate"]).Date;
                foreach (DateTime date in new DateTime[] { day.AddDays(-1), day })
                {
                    if (!dicStockValue.ContainsKey(date))
                    {
                        // The value comes from GetTotalStockValuation for this date, with the four
                        // string arguments left empty.
                        dicStockValue.Add(date, LANRERIAStaticDataAccessFunctions.GetTotalStockValuation(LANRERIAMenuMaster.RptDayWiseStockValuationSummary, m_InfoCluster, date,
                            string.Empty, string.Empty, string.Empty, string.Empty, out dicItemValue, m_iUtilityDataAccess));
                    }
                }
                // Both lookups always succeed, because the loop above has just added both dates.
                dr["OpeningValue"] = dicStockValue[day.AddDays(-1)];
                dr["ClosingValue"] = dicStockValue[day];
            }
        }

        /// <summary>
        /// Spreads each work order line over its linked bills and jobwork challans. The nth bill of
        /// each invoice type and the nth challan share the nth output row for that order line, so
        /// the different kinds sit side by side.
        /// </summary>
        private void Customize_ProjectManagementReport(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            // The source rows are copied; the table is cleared once the bill query has returned
            // rows. If it returns nothing, the method returns with the table as it was.
            DataTable dtTemp = dsToModify.Tables[0].Copy();

            // Both queries use the alias B, so the same conditions and the same parameter values
            // serve both queries.
            String WhereClause = String.Empty;

            LANRERIADataReportParameterInfo pInfoBranch = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Branch);
            LANRERIADataReportParameterInfo pInfoDivision = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Division);
            DateTime paramAsOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AsOnDate));

            List<string> filterIDString = new List<string>();
            int filterParamCount = 0;

            if (pInfoBranch.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                WhereClause += " And B.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(pInfoBranch.Value, filterParamCount) + ") ";
                filterIDString.Add(pInfoBranch.Value);
                filterParamCount++;
            }
            if (pInfoDivision.Visible)
            {
                WhereClause += " And B.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(pInfoDivision.Value, filterParamCount) + ") ";
                filterIDString.Add(pInfoDivision.Value);
                filterParamCount++;
            }

            string[] DocTableFieldNames = null;

            string strSQL = string.Empty;

            // Bill lines linked to an order item. BillNetAmount shares the bill's net amount out
            // by line value: a line of 400 on a bill of 1000 with a net of 1100 gets 440. A net
            // amount of zero falls back to the line value. The payment join gives one row per
            // payment, each with its receipt number.
            strSQL = " Select B.CombinedVNo as BillNo, B.Narration, B.VDate as BillDate, B.InvoiceType, BI.DocQty, BI.ItemValue as AmountLC,  (Case when B.BillNetAmount <> 0 then ((BI.ItemValue / B.ItemValue) * B.BillNetAmount) Else BI.ItemValue End) as BillNetAmount, (BI.ItemValue/B.LocalConvRate) as AmountFC, BI.Advance, BI.Retention1, BI.Retention2, BI.RetentionOther, " +
                     " (Select Top 1 CombinedVNo From EtTransactionMaster Where VID = ContEtPaymentDetail.VID) as RecNo, ContEtPaymentDetail.VDate as RecDate, ContEtPaymentDetail.Amount as RecAmountLC, ContEtPaymentDetail.CurAmount as RecAmountFC, EtLinkage.OrderItemID " +
                     " From EtBillFile B " +
                     " LEFT OUTER JOIN EtBillFileItems BI ON BI.VID = B.ID " +
                     " LEFT OUTER JOIN ContEtPaymentDetail ON ContEtPaymentDetail.BillDetailID = BI.ID " +
                     " LEFT OUTER JOIN EtLinkage ON EtLinkage.DetailID = BI.ID " +
                     " Where EtLinkage.OrderItemID IS NOT NULL " + WhereClause;

            strSQL = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DT_SWITCH, (FCADBQueries.LANRERIAGetQuerySubType)DataTableQuerySubType.RptDataFromTable, ref DocTableFieldNames, strSQL);

            DataSet dsPendingOrders1 = m_iUtilityDataAccess.GetData(strSQL, m_InfoCluster.CompanyInfo.Basic.DBName, filterIDString.ToArray());

            // Jobwork delivery challan lines linked to an order item. These fill the Unbilled
            // columns.
            strSQL = " Select B.CombinedVNo as BillNo, B.Narration, B.VDate as BillDate, BI.DocQty, BI.ItemValue as AmountLC, (BI.ItemValue/B.LocalConvRate) as AmountFC, EtLinkage.OrderItemID " +
                     " From EtDelivery B " +
                     " LEFT OUTER JOIN EtDeliveryDetail BI ON BI.DeliveryID = B.ID " +
                     " LEFT OUTER JOIN EtLinkage ON EtLinkage.DetailID = BI.ID " +
                     " Where B.VType = " + LANRERIAMenuMaster.DeliveryChallanForJobwork.GetHashCode() +
                     " And EtLinkage.OrderItemID IS NOT NULL " + WhereClause;

            strSQL = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DT_SWITCH, (FCADBQueries.LANRERIAGetQuerySubType)DataTableQuerySubType.RptDataFromTable, ref DocTableFieldNames, strSQL);

            DataSet dsPendingOrders2 = m_iUtilityDataAccess.GetData(strSQL, m_InfoCluster.CompanyInfo.Basic.DBName, filterIDString.ToArray());

            if (LANRERIAValidateData.IsNotValidDataSet(dsPendingOrders1))
                return;
            dsToModify.Tables[0].Clear();

            // The first output row for each order line is always a plain copy of it. Extra copies
            // are added only when a bill type or the challans need more rows than exist so far.
            foreach (DataRow dRow in dtTemp.Rows)
            {
                DataRow dRowNew = dsToModify.Tables[0].NewRow();
                dRowNew.ItemArray = dRow.ItemArray;
                dsToModify.Tables[0].Rows.Add(dRowNew);

                // Maps a row number, starting at 1, to the output row for this order line. Bills
                // and challans with the same count land on the same row.
                Dictionary<int, DataRow> dicNewRows = new Dictionary<int, DataRow>();
                dicNewRows.Add(1, dRowNew);

                // Counts how many bills of each invoice type have been placed so far, and challans
                // in entry 4. The array has five entries, so InvoiceType values are used as
                // indexes 0 to 4.
                int[] RowCountForBills = new int[5] { 0, 0, 0, 0, 0 };

                // Bills are matched to the order line by comparing OrderItemID with the source
                // row's WODetID.
                DataRow[] dRows_Child = dsPendingOrders1.Tables[0].Select("OrderItemID = '" + dRow["WODetID"] + "'");

                if (dRows_Child != null && dRows_Child.Length > 0)
                {
                    #region From ETBill
                    foreach (DataRow dRow_Child in dRows_Child)
                    {
                        int BillType = LANRERIAConvert.ToInt32(dRow_Child["InvoiceType"]);
                        // For example, two progressive bills and one advance bill give rows 1 and
                        // 2 for the progressive bills. The advance bill goes on row 1, so only one
                        // extra row is made.
                        RowCountForBills[BillType] = RowCountForBills[BillType] + 1;

                        if (!dicNewRows.ContainsKey(RowCountForBills[BillType]))
                        {
                            dRowNew = dsToModify.Tables[0].NewRow();
                            dRowNew.ItemArray = dRow.ItemArray;
                            dsToModify.Tables[0].Rows.Add(dRowNew);

                            dicNewRows.Add(RowCountForBills[BillType], dRowNew);
                        }
                        else
                        {
                            dRowNew = dicNewRows[RowCountForBills[BillType]];
                        }

                        // Only the column set for the bill's type is filled. A type outside these
                        // five branches still takes up a row number but writes nothing.
                        if (BillType == (Int32)InvoiceType.ProgressiveInvoice)
                        {
                            dRowNew["Prog_No"] = dRow_Child["BillNo"];
                            dRowNew["Prog_Date"] = dRow_Child["BillDate"];
                            dRowNew["Prog_SaleVale"] = dRow_Child["AmountLC"];
                            dRowNew["Prog_AdvAmount"] = dRow_Child["Advance"];
                            dRowNew["Prog_RetPAC"] = dRow_Child["Retention1"];
                            dRowNew["Prog_RetFAC"] = dRow_Child["Retention2"];
                            dRowNew["Prog_RetOther"] = dRow_Child["RetentionOther"];
                            dRowNew["Prog_BillNetAmount"] = dRow_Child["BillNetAmount"];
                            dRowNew["Prog_RecNo"] = dRow_Child["RecNo"];
                            dRowNew["Prog_RecAmountFC"] = dRow_Child["RecAmountFC"];
                            dRowNew["Prog_RecAmountLC"] = dRow_Child["RecAmountLC"];
                        }
                        else if (BillType == (Int32)InvoiceType.AdvanceInvoice)
                        {
                            dRowNew["Adv_InvoiceNo"] = dRow_Child["BillNo"];
                            dRowNew["Adv_InvoiceDate"] = dRow_Child["BillDate"];
                            dRowNew["Adv_Qty"] = dRow_Child["DocQty"];
                            dRowNew["Adv_AmountFC"] = dRow_Child["AmountFC"];
                            dRowNew["Adv_AmountLC"] = dRow_Child["AmountLC"];
                            dRowNew["Adv_RecDate"] = dRow_Child["RecDate"];
                            dRowNew["Adv_RecNo"] = dRow_Child["RecNo"];
                            dRowNew["Adv_RecAmountFC"] = dRow_Child["RecAmountFC"];
                            dRowNew["Adv_RecAmountLC"] = dRow_Child["RecAmountLC"];
                        }
                        else if (BillType == (Int32)InvoiceType.RetentionPACInvoice)
                        {
                            dRowNew["RetPAC_No"] = dRow_Child["BillNo"];
                            dRowNew["RetPAC_Date"] = dRow_Child["BillDate"];
                            dRowNew["RetPAC_Qty"] = dRow_Child["DocQty"];
                            dRowNew["RetPAC_AmountFC"] = dRow_Child["AmountFC"];
                            dRowNew["RetPAC_AmountLC"] = dRow_Child["AmountLC"];
                            dRowNew["RetPAC_RecDate"] = dRow_Child["RecDate"];
                            dRowNew["RetPAC_RecAmountFC"] = dRow_Child["RecAmountFC"];
                            dRowNew["RetPAC_RecAmountLC"] = dRow_Child["RecAmountLC"];
                        }
                        else if (BillType == (Int32)InvoiceType.RetentionFACInvoice)
                        {
                            dRowNew["RetFAC_No"] = dRow_Child["BillNo"];
                            dRowNew["RetFAC_Date"] = dRow_Child["BillDate"];
                            dRowNew["RetFAC_Qty"] = dRow_Child["DocQty"];
                            dRowNew["RetFAC_AmountFC"] = dRow_Child["AmountFC"];
                            dRowNew["RetFAC_AmountLC"] = dRow_Child["AmountLC"];
                            dRowNew["RetFAC_RecDate"] = dRow_Child["RecDate"];
                            dRowNew["RetFAC_RecAmountFC"] = dRow_Child["RecAmountFC"];
                            dRowNew["RetFAC_RecAmountLC"] = dRow_Child["RecAmountLC"];
                        }
                        else if (BillType == (Int32)InvoiceType.RetentionOtherInvoice)
                        {
                            dRowNew["RetOther_No"] = dRow_Child["BillNo"];
                            dRowNew["RetOther_Date"] = dRow_Child["BillDate"];
                            dRowNew["RetOther_Qty"] = dRow_Child["DocQty"];
                            dRowNew["RetOther_AmountFC"] = dRow_Child["AmountFC"];
                            dRowNew["RetOther_AmountLC"] = dRow_Child["AmountLC"];
                            dRowNew["RetOther_RecDate"] = dRow_Child["RecDate"];
                            dRowNew["RetOther_RecAmountFC"] = dRow_Child["RecAmountFC"];
                            dRowNew["RetOther_RecAmountLC"] = dRow_Child["RecAmountLC"];
                        }
                    }
                    #endregion
                }

                // Challans are matched to the order line the same way, by OrderItemID against
                // WODetID.
                dRows_Child = dsPendingOrders2.Tables[0].Select("OrderItemID = '" + dRow["WODetID"] + "'");

                if (dRows_Child != null && dRows_Child.Length > 0)
                {
                    #region From Challans
                    foreach (DataRow dRow_Child in dRows_Child)
                    {
                        // Challans count in entry 4 and fill rows from 1 upward. They reuse rows
                        // already made for bills before new ones are added.
                        RowCountForBills[4] = RowCountForBills[4] + 1;

                        if (!dicNewRows.ContainsKey(RowCountForBills[4]))
                        {
                            dRowNew = dsToModify.Tables[0].NewRow();
                            dRowNew.ItemArray = dRow.ItemArray;
                            dsToModify.Tables[0].Rows.Add(dRowNew);

                            dicNewRows.Add(RowCountForBills[4], dRowNew);
                        }
                        else
                        {
                            dRowNew = dicNewRows[RowCountForBills[4]];
                        }

                        dRowNew["Unbilled_No"] = dRow_Child["BillNo"];
                        dRowNew["Unbilled_Narration"] = dRow_Child["Narration"];
                        dRowNew["Unbilled_Date"] = dRow_Child["BillDate"];
                        dRowNew["Unbilled_Qty"] = dRow_Child["DocQty"];
                        dRowNew["Unbilled_AmountFC"] = dRow_Child["AmountFC"];
                        dRowNew["Unbilled_AmountLC"] = dRow_Child["AmountLC"];
                    }
                    #endregion
                }
            }
        }

        #endregion

    }
}
