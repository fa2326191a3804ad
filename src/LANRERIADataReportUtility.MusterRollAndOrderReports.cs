/*
 * Reshapes the first table of a report dataset in place before it is shown, with one routine per
 * report. Each routine takes the dataset by ref and edits Tables[0]. One adds columns and
 * registers their column configurations. The others clear the table and rebuild it from a copy of
 * its original rows, or fill calculated columns on the existing rows. Two routines build a
 * parameterized filter from the report parameters, pass the query through FCADBQueries.GetQuery,
 * run it with m_iUtilityDataAccess against the company database, and merge the fetched rows into
 * the report rows.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CaltaNiaUtility;
using static CaltaNiaUtility.FCADBQueries;
using System.Xml.Serialization;


namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        #region Customization Of Report

        /// <summary>
        /// Adds one Double column named Custom_&lt;Seq&gt; for each miscellaneous head in master
        /// data and registers a column configuration for it. It then copies each worker's
        /// Misc&lt;n&gt; value into the matching Custom_&lt;n&gt; column. Heads with AddDeduct 0
        /// are added before heads with AddDeduct 1, so additions come first in column order. For
        /// example, a head with Seq 3 produces column Custom_3, which is filled from Misc3.
        /// </summary>
        private void Customize_PRMusterRollRegister(ref DataSet dsToModify, Dictionary<string, FCAReportColumnConfiguration> dicColumnConfiguration)
        {
            // Without a configuration dictionary the new columns could not be registered, so the
            // dataset is returned unchanged.
            if (dicColumnConfiguration == null)
            {
                return;
            }
            // Reads the heads for the company database and the division the user logged in to.
            DataSet dsAddDeduct = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.GetMaster, LANRERIAGetQuerySubType.MiscHead, m_InfoCluster.CompanyInfo.Basic.DBName,
                                            m_InfoCluster.DivisionInfo.LoginDivisionID);
            // When there are no heads, no columns are added and the Misc values are not copied.
            if (FCAValidateData.IsNotValidDataSet(dsAddDeduct))
            {
                return;
            }
            DataColumn newColumn = null;
            // Two passes over the heads: 0 selects additions and 1 selects deductions, which
            // decides their group below.
            for (int addDeduct = 0; addDeduct <= 1; addDeduct++)
            {
                DataRow[] arrFilteredRow = dsAddDeduct.Tables[0].Select("AddDeduct = " + addDeduct);
                if (arrFilteredRow != null && arrFilteredRow.Length > 0)
                {
                    foreach (DataRow row in arrFilteredRow)
                    {
                        // DataColumnCollection.Add throws if a column of this name already exists,
                        // for example when two heads share the same Seq.
                        newColumn = dsToModify.Tables[0].Columns.Add("Custom_" + FCAConvert.ToInt32(row["Seq"]), typeof(Double));
                        newColumn.Caption = FCAConvert.ToString(row["Description"]);

                        // Any existing configuration for this column is dropped first so that the
                        // Add call below cannot fail on a duplicate key.
                        if (dicColumnConfiguration.ContainsKey(newColumn.ColumnName) == true)
                        {
                            dicColumnConfiguration.Remove(newColumn.ColumnName);
                        }
                        FCAReportColumnConfiguration config = new FCAReportColumnConfiguration();
                        config.Caption = FCAConvert.ToString(row["Description"]);
                        config.ColumnName = newColumn.ColumnName;
                        config.visible = true;
                        // Addition and deduction columns are placed in two separately captioned
                        // groups, and both are summed per group and in the grand total.
                        config.GroupCaption = (addDeduct == 0) ? "Earned wage and other allowances" : "Deductions";
                        config.GroupName = (addDeduct == 0) ? "Addition" : "Deduction";
                        config.DataType = FCADataReportColumnDataType.Amount;
                        config.DecimalPoints = 2;
                        config.GrandSummaryType = FCADataReportGroupOperation.Sum;
                        config.GroupSummaryType = FCADataReportGroupOperation.Sum;
                        config.IsUnbound = false;
                        dicColumnConfiguration.Add(config.ColumnName,config);
                    }
                }
            }
            // Only Custom_1 through Custom_20 are filled, each from Misc<n> of the same row, so
            // the source table must contain a Misc<n> column for each of these. A head whose Seq
            // is outside 1..20 gets a column that stays empty.
            for (int cntWorker = 0; cntWorker < dsToModify.Tables[0].Rows.Count; cntWorker++)
            {
                DataRow rowWorker = dsToModify.Tables[0].Rows[cntWorker];
                for (int cntHead = 1; cntHead <= 20; cntHead++)
                {
                    if (rowWorker.Table.Columns.Contains("Custom_" + cntHead))
                    {
                        rowWorker["Custom_" + cntHead] = rowWorker["Misc" + cntHead];
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the table so that the raw-material lines (RawFinish 0) and finished lines of
        /// each SODetID appear side by side. Assuming the copied RMItem and FinItem cells start
        /// empty, the first RM line and the first FIN line of an order detail share one row. Later
        /// lines of either kind each start a new row. Example: for RM a, RM b, FIN x, FIN y the
        /// rows are (a, x), (b), (y).
        /// </summary>
        private void Customize_ServerOrderRMSRNDetail(ref DataSet dsToModify)
        {
            // The copy keeps the original rows to read from while the live table, with its schema
            // unchanged, is cleared and refilled.
            DataTable dtOrigin = dsToModify.Tables[0].Copy();
            DataTable dt = dsToModify.Tables[0];
            dt.Rows.Clear();

            DataRow row = null;
            // For each SODetID, "RM" and "FIN" point to the row that currently receives
            // raw-material values and finished values. Both start as the same row.
            Dictionary<Guid, Dictionary<string, DataRow>> dicDataRow = new Dictionary<Guid, Dictionary<string, DataRow>>();

            foreach (DataRow originRow in dtOrigin.Rows)
            {
                Guid sODetID = FCAConvert.ToGuid(originRow["SODetID"]);
                if (dicDataRow.ContainsKey(sODetID) == false)
                {
                    row = dt.NewRow();
                    dicDataRow.Add(sODetID, new Dictionary<string, DataRow>());
                    dicDataRow[sODetID].Add("RM", row);
                    dicDataRow[sODetID].Add("FIN", row);
                    row.ItemArray = originRow.ItemArray;
                    dt.Rows.Add(row);
                }
                // RawFinish 0 marks a raw-material line; any other value is treated as finished.
                if (FCAConvert.ToInt32(originRow["RawFinish"]) == 0) //RM
                {
                    // If the current RM row already holds an item, this line opens a new row
                    // copied from the source, and later RM lines fill that row.
                    if (string.IsNullOrWhiteSpace(FCAConvert.ToString(dicDataRow[sODetID]["RM"]["RMItem"])) == false)
                    {
                        row = dt.NewRow();
                        row.ItemArray = originRow.ItemArray;
                        dicDataRow[sODetID]["RM"] = row;
                        dt.Rows.Add(row);
                    }

                    dicDataRow[sODetID]["RM"]["RMItem"] = originRow["RFItemName"];
                    // The sub-item is copied only when both the target column and the source
                    // column exist, so reports without sub-item columns still work.
                    if (dt.Columns.Contains("RMSubItem") == true && dt.Columns.Contains("RFSubItemName") == true)
                    {
                        dicDataRow[sODetID]["RM"]["RMSubItem"] = originRow["RFSubItemName"];
                    }
                    dicDataRow[sODetID]["RM"]["RMToBeIssue"] = originRow["RFQty"];
                    dicDataRow[sODetID]["RM"]["RMIssue"] = originRow["RMIssQty"];
                    dicDataRow[sODetID]["RM"]["RMRecBack"] = originRow["RMBackQty"];
                    dicDataRow[sODetID]["RM"]["RMRemark"] = originRow["Remark"];
                    // Pending equals quantity to issue minus quantity issued plus quantity
                    // returned. For example 100 - 80 + 5 = 25. This value is not rounded.
                    dicDataRow[sODetID]["RM"]["Pending"] = FCAConvert.ToDouble(originRow["RFQty"]) - FCAConvert.ToDouble(originRow["RMIssQty"])
                                                            + FCAConvert.ToDouble(originRow["RMBackQty"]);
                }
                else
                {
                    // Same rule as for RM: a filled FinItem on the current FIN row causes a new
                    // row to be opened.
                    if (string.IsNullOrWhiteSpace(FCAConvert.ToString(dicDataRow[sODetID]["FIN"]["FinItem"])) == false)
                    {
                        row = dt.NewRow();
                        row.ItemArray = originRow.ItemArray;
                        dicDataRow[sODetID]["FIN"] = row;
                        dt.Rows.Add(row);
                    }

                    dicDataRow[sODetID]["FIN"]["FinItem"] = originRow["RFItemName"];
                    dicDataRow[sODetID]["FIN"]["FinItemCode"] = originRow["RFItemCode"];
                    if (dt.Columns.Contains("FinSubItem") == true && dt.Columns.Contains("RFSubItemName") == true)
                    {
                        dicDataRow[sODetID]["FIN"]["FinSubItem"] = originRow["RFSubItemName"];
                    }
                    dicDataRow[sODetID]["FIN"]["FinToBeRec"] = originRow["RFQty"];
                    dicDataRow[sODetID]["FIN"]["FinRec"] = originRow["SRNQty"];
                    dicDataRow[sODetID]["FIN"]["FinRecBack"] = originRow["SRNRejQty"];
                    dicDataRow[sODetID]["FIN"]["FinRemark"] = originRow["Remark"];
                    // FinPending equals quantity to receive minus quantity received plus quantity
                    // rejected, rounded to 2 places. For example 50 - 42.5 + 2 = 9.5.
                    dicDataRow[sODetID]["FIN"]["FinPending"] = FCAConvert.ToFCARound(FCAConvert.ToDouble(originRow["RFQty"]) - FCAConvert.ToDouble(originRow["SRNQty"])
                                                            + FCAConvert.ToDouble(originRow["SRNRejQty"]), 2);
                }
            }
        }

        /// <summary>
        /// For each party, computes a running balance over its report rows. When the balance is a
        /// net debit, the balance is aged: it is spread over the party's debit vouchers, newest
        /// first, into 0–30, 31–60, 61–90, 91–120 and over-120 day buckets counted back from the
        /// as-on date. A net credit is written to OSBalCredit instead. Every row of a party
        /// receives the same final figures.
        /// </summary>
        private void Customize_PartyLedgerSummaryWithAgeing(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            Guid partyID = Guid.Empty;

            DataTable dtFilteredDataSet = dsToModify.Tables[0];
            Dictionary<Guid, string> dicFilteredParty = new Dictionary<Guid, string>();

            DataRow[] arrFilteredRow = null;
            DataRow[] arrPartyWiseData = null;

            // The as-on date is the reference point for the day count of each voucher.
            DateTime calAsOnDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.AsOnDate));

            string where = string.Empty;

            int index = 0;
            string selectQuery = string.Empty;

            List<string> paramValues = new List<string>();

            string[] queryParameter = null;


            FCADataReportParameterInfo paramBranch = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Branch);
            FCADataReportParameterInfo paramDiv = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Division);
            FCADataReportParameterInfo paramLedger = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Ledger);
            FCADataReportParameterInfo paramParty = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Party);

            DateTime asOnDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.AsOnDate));


            // A branch filter is added only when not every branch is selected. Each filter passes
            // the current index to CommaSeperatedIDs and appends its value to paramValues, so
            // index and the order of paramValues must stay in step.
            if (paramBranch.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                where += " And TM.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(paramBranch.Value, index) + ") ";
                paramValues.Add(paramBranch.Value);
                index++;
            }
            // The division filter applies only when the division parameter is visible.
            if (paramDiv.Visible)
            {
                where += " And TM.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(paramDiv.Value, index) + ") ";
                paramValues.Add(paramDiv.Value);
                index++;
            }

            // Ledger and party filters are added only when the list is not set to All.
            if (paramLedger.ListState != FCADataReportListStateEnum.All)
            {
                where += " And TM.GLID IN (" + FCADBQueries.CommaSeperatedIDs(paramLedger.Value, index) + ") ";
                paramValues.Add(paramLedger.Value);
                index++;
            }
            if (paramParty.ListState != FCADataReportListStateEnum.All)
            {
                where += " And TM.PartyID IN (" + FCADBQueries.CommaSeperatedIDs(paramParty.Value, index) + ") ";
                paramValues.Add(paramParty.Value);
                index++;
            }

            where += " And VDate <= LANRERIA_QUERY_FORMATDATE(" + asOnDate + ") ";

            // Fetches every non-excluded debit voucher (DebitCredit 0) that has a party, up to the
            // as-on date, in ascending date order. The ageing loop walks this result from the end,
            // so the ordering is required.
            selectQuery = " Select PartyID,TM.Amount as DebitAmount,TM.VDate " +
                           " From EtTransactionMaster TM " +
                           " Where ISNULL(Exclude, 0) = 0 " +
                           " And DebitCredit = 0 " +
                           " And PartyID is not Null " + where + " Order by Vdate";

            selectQuery = FCADBQueries.GetQuery(LANRERIAGetQueryType.GetVouchers, LANRERIAGetQuerySubType.Others, ref queryParameter, selectQuery);
            // Fetched once for all parties and filtered per party inside the loop.
            DataSet dsAllParty = m_iUtilityDataAccess.GetData(selectQuery, m_InfoCluster.CompanyInfo.Basic.DBName, paramValues.ToArray());
            //start of main foreach
            foreach (DataRow row in dtFilteredDataSet.Rows)
            {
                partyID = FCAConvert.ToGuid(row["PartyID"]);
                // dicFilteredParty records parties already handled, so each party is processed
                // once, when its first row is reached.
                if (dicFilteredParty.ContainsKey(partyID) == false)
                {
                    dicFilteredParty.Add(partyID, string.Empty);
                    arrFilteredRow = dtFilteredDataSet.Select("PartyID = '" + partyID + "' ");

                    // The running total follows the table's row order as debit minus credit. For
                    // example, rows with debit 500, credit 200 and debit 100 give 500, 300 and
                    // 400.
                    double runningTotal = 0;

                    foreach (DataRow row1 in arrFilteredRow)
                    {
                        runningTotal = runningTotal + FCAConvert.ToDouble(row1["DebitAmount"]) - FCAConvert.ToDouble(row1["CreditAmount"]);
                        row1["RunningTotal"] = runningTotal;
                    }


                    double oSBal0_30 = 0;
                    double oSBal31_60 = 0;
                    double oSBal61_90 = 0;
                    double oSBal91_120 = 0;
                    double oSBal121_ = 0;
                    double remainingBalance = 0;
                    double availableBalance = 0;
                    double applicableAmount = 0;
                    // Only a positive final balance is aged. A zero balance leaves every bucket at
                    // 0.
                    if (runningTotal > 0)
                    {

                        arrPartyWiseData = dsAllParty.Tables[0].Select("PartyID = '" + partyID + "' ");


                        remainingBalance = runningTotal;

                        // Walking from the newest debit backwards means older debits are treated
                        // as settled first.
                        for (int cnt = arrPartyWiseData.Length - 1; cnt >= 0; cnt--)
                        {
                            applicableAmount = 0;
                            DataRow rowSingle = arrPartyWiseData[cnt];
                            // Vouchers whose debit amount is zero or negative are skipped.
                            if (FCAConvert.ToDouble(rowSingle["DebitAmount"]) <= 0)
                            {
                                continue;
                            }
                            // A voucher absorbs its full amount while the balance covers it,
                            // otherwise only what remains. Example: a balance of 400 against a 300
                            // voucher 10 days old and a 250 voucher 45 days old puts 300 into 0–30
                            // and 100 into 31–60.
                            if(remainingBalance >= FCAConvert.ToDouble(rowSingle["DebitAmount"]))
                            {
                                applicableAmount = FCAConvert.ToDouble(rowSingle["DebitAmount"]);
                                remainingBalance = remainingBalance - applicableAmount;
                            }
                            else
                            {
                                applicableAmount = remainingBalance;
                                remainingBalance =0;
                            }


                            // Whole days between the voucher date and the as-on date decide the
                            // bucket. For example, 30 days falls in 0–30 and 31 days falls in
                            // 31–60.
                            int days = ((DateTime) calAsOnDate).Subtract(FCAConvert.ToDateTime(rowSingle["VDate"])).Days;
                            if (days <= 30)
                            {
                                oSBal0_30 = oSBal0_30 + applicableAmount;
                            }
                            else if ((days >= 31) && (days <= 60))
                            {
                                oSBal31_60 = oSBal31_60 + applicableAmount;
                            }
                            else if ((days >= 61) && (days <= 90))
                            {
                                oSBal61_90 = oSBal61_90 + applicableAmount;
                            }
                            else if ((days >= 91) && (days <= 120))
                            {
                                oSBal91_120 = oSBal91_120 + applicableAmount;
                            }
                            else
                            {
                                oSBal121_ = oSBal121_ + applicableAmount;
                            }

                            // Stops once the whole balance is allocated. If the vouchers run out
                            // first, the unallocated part is in no bucket, so the buckets can sum
                            // to less than OSBalTotal.
                            if (remainingBalance <= 0)
                            {
                                break;
                            }


                        }

                    }
                    // The same figures are written to every row of the party. A negative balance
                    // fills only OSBalCredit, with its sign removed.
                    foreach (DataRow row1 in arrFilteredRow)
                    {
                        if (runningTotal < 0)
                        {
                            row1["OSBalCredit"] = Math.Abs(runningTotal);
                        }
                        else
                        {
                            row1["OSBal0_30"] = oSBal0_30;
                            row1["OSBal31_60"] = oSBal31_60;
                            row1["OSBal61_90"] = oSBal61_90;
                            row1["OSBal91_120"] = oSBal91_120;
                            row1["OSBal121_"] = oSBal121_;
                            row1["OSBalTotal"] = runningTotal;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Builds a vertical block of rows for each order item. The block has a bold grey header
        /// row of attribute names and an order row with the ordered quantities. It then has one
        /// Received row for each receipt document, followed by Total Received, Pending for Receive,
        /// Stock and Balance rows. Attribute names are mapped per item to Qty&lt;n&gt; columns, so
        /// every row of the block lines up under the same attribute.
        /// </summary>
        private void Customize_SalesOrderVsFinishRecFromProductionVerticle(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            // The row format columns have to exist before the table is copied, because the rows
            // built below set LANRERIARowStyle and LANRERIARowBackColor.
            this.AddRowFormatColumn(ref dsToModify);

            DataTable dtOrigin = dsToModify.Tables[0].Copy();
            DataTable dt = dsToModify.Tables[0];
            dt.Rows.Clear();

            DataRow row = null;
            // For each order item ID, maps an attribute name to the number n of its Qty<n> column.
            Dictionary<Guid, Dictionary<string, int>> dicDataColumn = new Dictionary<Guid, Dictionary<string, int>>();

            string selectQuery = string.Empty;
            string where = string.Empty;
            string[] queryParameter = null;
            List<string> paramValues = new List<string>();
            int cnt = 0;

            FCADataReportParameterInfo paramModel = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Model);
            FCADataReportParameterInfo paramSubGroup = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.SubGroup);
            FCADataReportParameterInfo paramGroup = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Group);

            // Only the most specific selected filter among model, subgroup and group is applied.
            // Both queries below reuse the same where text and parameter values, so both must join
            // the item tables under these names.
            if (paramModel.ListState == FCADataReportListStateEnum.Selected)
            {
                where += " And MstItem.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramModel.Value, cnt) + ") ";
                paramValues.Add(paramModel.Value);
                cnt++;
            }
            else if (paramSubGroup.ListState == FCADataReportListStateEnum.Selected)
            {
                where += " And MstItemSubGroup.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramSubGroup.Value, cnt) + ") ";
                paramValues.Add(paramSubGroup.Value);
                cnt++;
            }
            else if (paramGroup.ListState == FCADataReportListStateEnum.Selected)
            {
                where += " And MstItemGroup.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramGroup.Value, cnt) + ") ";
                paramValues.Add(paramGroup.Value);
                cnt++;
            }

            // Receipt detail lines linked to an order item, with one row per multi-detail
            // attribute and its quantity.
            selectQuery = " Select DD.ID, SOVsDisp.OrderItemID, D.CombinedVNo as DispNo, D.VDate as DispDate, " +
                          " MD.MultiDetValue1 + (Case When ISNULL(MD.MultiDetValue2, '') <> '' then '/' " +
                          " + MD.MultiDetValue2 Else '' End) as MDAttributeName, MD.DocQty as MDQty, DD.StockQty as DDQty " +
                          " From EtMaterialReceiptIssue D " +
                          " LEFT OUTER JOIN EtMaterialReceiptIssueDetail DD ON DD.VID = D.ID " +
                          " LEFT OUTER JOIN MstItem ON MstItem.ID = DD.ItemID " +
                          " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                          " LEFT OUTER JOIN MstItemGroup ON MstItemGroup.ID = MstItemSubGroup.GroupID " +
                          " LEFT OUTER JOIN EtDocumentMultiDetail MD ON MD.DocDetailID = DD.ID " +
                          " LEFT OUTER JOIN EtLinkage SOVsDisp ON SOVsDisp.DetailID = DD.ID " +
                          " Where DD.VType = " + ((int)FCAMenuMaster.LFMaterialReceiptIssue) + " " +
                          " And SOVsDisp.OrderItemID IS NOT NULL " + where;

            selectQuery = FCADBQueries.GetQuery(LANRERIAGetQueryType.GetVouchers, LANRERIAGetQuerySubType.Others, ref queryParameter, selectQuery);
            DataSet dsDispatch = m_iUtilityDataAccess.GetData(selectQuery, m_InfoCluster.CompanyInfo.Basic.DBName, paramValues.ToArray());


            #region Query 3
            // Stock is summed per item name, attribute combination text and multi-detail
            // attribute. RITag 0 adds the quantity and any other value subtracts it.
            selectQuery = " Select MstItem.Name as ItemName, STMD.MultiDetValue1 + (Case When ISNULL(STMD.MultiDetValue2, '') <> '' then '/' " +
                          " + STMD.MultiDetValue2 Else '' End) as MDAttributeName, " +
                          " A1.Name + (Case When ISNULL(A2.Name, '') <> '' then ' - ' + A2.Name Else '' End) " +
                          " + (Case When ISNULL(A3.Name, '') <> '' then ' - ' + A3.Name Else '' End) " +
                          " + (Case When ISNULL(A4.Name, '') <> '' then ' - ' + A4.Name Else '' End) " +
                          " + (Case When ISNULL(A5.Name, '') <> '' then ' - ' + A5.Name Else '' End) " +
                          " + (Case When ISNULL(A6.Name, '') <> '' then ' - ' + A6.Name Else '' End) " +
                          " + (Case When ISNULL(A7.Name, '') <> '' then ' - ' + A7.Name Else '' End) " +
                          " + (Case When ISNULL(A8.Name, '') <> '' then ' - ' + A8.Name Else '' End) " +
                          " + (Case When ISNULL(A9.Name, '') <> '' then ' - ' + A9.Name Else '' End) " +
                          " + (Case When ISNULL(A10.Name, '') <> '' then ' - ' + A10.Name Else '' End) as AttributeName, " +
                          " Sum(Case When ST.RITag = 0 then STMD.StkQty Else -STMD.StkQty End) as StkQty " +
                          " From EtStockTransMultiDetail STMD " +
                          " LEFT OUTER JOIN EtStockTransFile ST ON ST.ID = STMD.StockTransID " +
                          " LEFT OUTER JOIN MstItemAttribute A1 ON A1.ID = ST.SubDetAttribID1 " +
                          " LEFT OUTER JOIN MstItemAttribute A2 ON A2.ID = ST.SubDetAttribID2 " +
                          " LEFT OUTER JOIN MstItemAttribute A3 ON A3.ID = ST.SubDetAttribID3 " +
                          " LEFT OUTER JOIN MstItemAttribute A4 ON A4.ID = ST.SubDetAttribID4 " +
                          " LEFT OUTER JOIN MstItemAttribute A5 ON A5.ID = ST.SubDetAttribID5 " +
                          " LEFT OUTER JOIN MstItemAttribute A6 ON A6.ID = ST.SubDetAttribID6 " +
                          " LEFT OUTER JOIN MstItemAttribute A7 ON A7.ID = ST.SubDetAttribID7 " +
                          " LEFT OUTER JOIN MstItemAttribute A8 ON A8.ID = ST.SubDetAttribID8 " +
                          " LEFT OUTER JOIN MstItemAttribute A9 ON A9.ID = ST.SubDetAttribID9 " +
                          " LEFT OUTER JOIN MstItemAttribute A10 ON A10.ID = ST.SubDetAttribID10 " +
                          " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                          " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                          " LEFT OUTER JOIN MstItemGroup ON MstItemGroup.ID = MstItemSubGroup.GroupID " +
                          " Where 1=1 " + where +
                          " Group By MstItem.Name, STMD.MultiDetValue1 + (Case When ISNULL(STMD.MultiDetValue2, '') <> '' then '/' " +
                          " + STMD.MultiDetValue2 Else '' End), " +
                          " A1.Name + (Case When ISNULL(A2.Name, '') <> '' then ' - ' + A2.Name Else '' End) " +
                          " + (Case When ISNULL(A3.Name, '') <> '' then ' - ' + A3.Name Else '' End) " +
                          " + (Case When ISNULL(A4.Name, '') <> '' then ' - ' + A4.Name Else '' End) " +
                          " + (Case When ISNULL(A5.Name, '') <> '' then ' - ' + A5.Name Else '' End) " +
                          " + (Case When ISNULL(A6.Name, '') <> '' then ' - ' + A6.Name Else '' End) " +
                          " + (Case When ISNULL(A7.Name, '') <> '' then ' - ' + A7.Name Else '' End) " +
                          " + (Case When ISNULL(A8.Name, '') <> '' then ' - ' + A8.Name Else '' End) " +
                          " + (Case When ISNULL(A9.Name, '') <> '' then ' - ' + A9.Name Else '' End) " +
                          " + (Case When ISNULL(A10.Name, '') <> '' then ' - ' + A10.Name Else '' End) ";
            #endregion

            selectQuery = FCADBQueries.GetQuery(LANRERIAGetQueryType.GetVouchers, LANRERIAGetQuerySubType.Others, ref queryParameter, selectQuery);
            DataSet dsStock = m_iUtilityDataAccess.GetData(selectQuery, m_InfoCluster.CompanyInfo.Basic.DBName, paramValues.ToArray());

            DataRow rowSO = null;
            DataRow rowRec = null;
            DataRow rowSum = null;
            DataRow rowPending = null;
            DataRow rowStock = null;

            // Each distinct ID in the source is one order item, and its source rows are that
            // item's attribute lines.
            foreach (DataRow originRow in dtOrigin.Rows)
            {
                Guid itemID = FCAConvert.ToGuid(originRow["ID"]);
                if (dicDataColumn.ContainsKey(itemID) == false)
                {
                    dicDataColumn.Add(itemID, new Dictionary<string, int>());
                    DataRow[] arrSORow = dtOrigin.Select("ID = '" + itemID + "'");

                    // The header row shows attribute names in the Qty columns, in bold on a light
                    // grey background.
                    rowSO = dt.NewRow();
                    rowSO["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    rowSO["LANRERIARowBackColor"] = Color.LightGray.ToArgb();
                    rowSO["ItemName"] = originRow["ItemName"];
                    dt.Rows.Add(rowSO);

                    // The order row starts as a copy of the item's first source line, and its Qty
                    // columns then receive the ordered quantity of each attribute.
                    rowRec = dt.NewRow();
                    rowRec.ItemArray = originRow.ItemArray;
                    rowRec["ItemName"] = originRow["ItemName"];
                    dt.Rows.Add(rowRec);

                    // cnt is reused here as the column counter starting at 1, so the first
                    // attribute goes to Qty1. Dictionary.Add throws if one item lists the same
                    // attribute name twice.
                    cnt = 1;
                    bool isPending = false;
                    foreach (DataRow OrderRow in arrSORow)
                    {
                        rowSO["Qty" + cnt] = OrderRow["MDAttributeName"];
                        rowRec["Qty" + cnt] = OrderRow["MDQty"];
                        // The order row shows Pending if any of the item's lines is Pending,
                        // otherwise Clear.
                        if (FCAConvert.ToString(OrderRow["Status"]) == "Pending")
                        {
                            isPending = true;
                        }
                        dicDataColumn[itemID].Add(FCAConvert.ToString(OrderRow["MDAttributeName"]), cnt);
                        cnt++;
                    }
                    rowRec["Status"] = isPending ? "Pending" : "Clear";


                    // The Total Received row is created here, but it is added to the table only
                    // when receipt lines exist. Its sums are still used for the pending row.
                    rowSum = dt.NewRow();
                    rowSum["Description"] = "Total Received";
                    rowSum["ItemName"] = originRow["ItemName"];
                    rowSum["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    if (FCAValidateData.IsNotValidDataSet(dsDispatch) == false)
                    {
                        arrSORow = dsDispatch.Tables[0].Select("OrderItemID = '" + itemID + "'");
                        if (arrSORow != null && arrSORow.Length > 0)
                        {
                            // One Received row is created for each distinct detail ID. Further
                            // attribute lines of the same detail add into that row.
                            Dictionary<Guid, DataRow> dicSOID = new Dictionary<Guid, DataRow>();
                            foreach (DataRow SORow in arrSORow)
                            {
                                Guid soId = FCAConvert.ToGuid(SORow["ID"]);
                                if (dicSOID.ContainsKey(soId) == false)
                                {
                                    row = dt.NewRow();
                                    row["Description"] = "Received";
                                    row["SONo"] = SORow["DispNo"];
                                    row["SODate"] = SORow["DispDate"];
                                    row["SOQty"] = SORow["DDQty"];
                                    row["ItemName"] = originRow["ItemName"];

                                    // The SOQty total adds DDQty once for each detail, not once
                                    // for each attribute line.
                                    rowSum["SOQty"] = FCAConvert.ToDouble(rowSum["SOQty"]) + FCAConvert.ToDouble(SORow["DDQty"]);
                                    dt.Rows.Add(row);
                                    dicSOID.Add(soId, row);
                                }
                                // Attribute lines with a zero quantity are ignored.
                                if (FCAConvert.ToDouble(SORow["MDQty"]) != 0)
                                {
                                    string attribName = FCAConvert.ToString(SORow["MDAttributeName"]);
                                    // A known attribute adds its quantity both to the detail's row
                                    // and to the total row.
                                    if (dicDataColumn[itemID].ContainsKey(attribName))
                                    {
                                        dicSOID[soId]["Qty" + dicDataColumn[itemID][attribName]] = FCAConvert.ToDouble(dicSOID[soId]["Qty" + dicDataColumn[itemID][attribName]])
                                                                                                + FCAConvert.ToDouble(SORow["MDQty"]);
                                        rowSum["Qty" + dicDataColumn[itemID][attribName]] = FCAConvert.ToDouble(rowSum["Qty" + dicDataColumn[itemID][attribName]])
                                                                                                + FCAConvert.ToDouble(SORow["MDQty"]);

                                    }
                                    else if (FCAConvert.ToInt32(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.IsShowMoreAttributInSORecVsFin)) != 0)
                                    {
                                        // An unknown attribute is added only when the show-more
                                        // parameter is nonzero, as the next column after the
                                        // existing ones. For example, an item with three
                                        // attributes gets the new one in Qty4, and its name is
                                        // written into the header row. Otherwise its quantity is
                                        // dropped.
                                        int attribindex = dicDataColumn[itemID].Count + 1;
                                        rowSO["Qty" + attribindex] = attribName;
                                        dicDataColumn[itemID].Add(attribName, attribindex);
                                        dicSOID[soId]["Qty" + attribindex] = SORow["MDQty"];
                                        rowSum["Qty" + attribindex] = FCAConvert.ToDouble(rowSum["Qty" + attribindex])
                                                                                                + FCAConvert.ToDouble(SORow["MDQty"]);
                                    }
                                }
                            }
                            dt.Rows.Add(rowSum);
                        }
                    }
                    rowPending = dt.NewRow();
                    rowPending["Description"] = "Pending for Receive";
                    rowPending["ItemName"] = originRow["ItemName"];
                    rowPending["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    // Pending equals ordered minus total received, both for SOQty and for each
                    // attribute. For example, 10 ordered and 4 received gives 6.
                    rowPending["SOQty"] = FCAConvert.ToDouble(rowRec["SOQty"]) - FCAConvert.ToDouble(rowSum["SOQty"]);
                    foreach (string attribName in dicDataColumn[itemID].Keys)
                    {
                        rowPending["Qty" + dicDataColumn[itemID][attribName]] = FCAConvert.ToDouble(rowRec["Qty" + dicDataColumn[itemID][attribName]])
                                                               - FCAConvert.ToDouble(rowSum["Qty" + dicDataColumn[itemID][attribName]]);
                    }
                    dt.Rows.Add(rowPending);

                    rowStock = dt.NewRow();
                    rowStock["Description"] = "Stock";
                    rowStock["ItemName"] = originRow["ItemName"];
                    rowStock["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    dt.Rows.Add(rowStock);
                    // Stock is matched on the order row's item name, attribute text and
                    // multi-detail attribute name, and only the first match is used. Quotes are
                    // doubled to suit DataTable.Select filter syntax.
                    if (FCAValidateData.IsNotValidDataSet(dsStock) == false)
                    {
                        foreach (string attribName in dicDataColumn[itemID].Keys)
                        {
                            arrSORow = dsStock.Tables[0].Select("ItemName = '" + FCAConvert.ToString(rowRec["ItemName"]).Replace("'", "''") + "' " +
                                        " And AttributeName = '" + FCAConvert.ToString(rowRec["AttributeName"]).Replace("'", "''") + "' " +
                                        " And MDAttributeName = '" + attribName.Replace("'", "''") + "'");
                            if (arrSORow != null && arrSORow.Length > 0)
                            {
                                rowStock["Qty" + dicDataColumn[itemID][attribName]] = arrSORow[0]["StkQty"];
                            }
                        }
                    }

                    // rowSum is reused for the Balance row after the Total Received row has
                    // already been added. Balance equals pending minus stock. For example, 6
                    // pending with 8 in stock gives -2.
                    rowSum = dt.NewRow();
                    rowSum["Description"] = "Balance";
                    rowSum["ItemName"] = originRow["ItemName"];
                    rowSum["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    foreach (string attribName in dicDataColumn[itemID].Keys)
                    {
                        rowSum["Qty" + dicDataColumn[itemID][attribName]] = FCAConvert.ToDouble(rowPending["Qty" + dicDataColumn[itemID][attribName]])
                                                               - FCAConvert.ToDouble(rowStock["Qty" + dicDataColumn[itemID][attribName]]);
                    }
                    dt.Rows.Add(rowSum);

                }
            }
        }
        #endregion Customization Of Report
    }
}
