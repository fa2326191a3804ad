/*
 * Reworks report result sets in place after they are loaded: each Customize_ method takes the
 * first table of a DataSet passed by ref and fills or rewrites its computed columns, returning
 * early when IsNotValidDataSet rejects the set. Two methods first build an extra query from filter
 * fragments and an ordered list of filter values, pass it through FCADBQueries.GetQuery and run it
 * through m_iUtilityDataAccess, then match the result to each row with DataTable.Select. The
 * others compute running balances, group totals, leave balances and split configuration strings,
 * or pivot voucher rows into side-by-side column groups. Several of them read rows strictly in
 * table order, so their results depend on how the incoming rows are grouped and sorted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Fills MinimumLevel, ReorderLevel, ReqQty, InProduction and NetReq for each raw-material
        /// row. For the two child-part report IDs the daily usage rate comes from a separate sales
        /// query; for any other report ID each row's own SalesPerDay column is used. MinimumLevel
        /// is rate times the row's DefaultLeadTime, ReorderLevel is rate times the planning days,
        /// and the later columns build on those two, so the steps inside the loop must keep their
        /// order.
        /// </summary>
        private void Customize_ChildPartPurchasePlanning(ref DataSet dsToModify, Guid reportID, FCADataReportParameters ReportParameters)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }
            DataSet dsMinReorder = null;
            bool blnMinReorder = false;
            // FixedInteger4 is the length of the sales window in days, which is also the divisor
            // for the daily rate; FixedInteger5 is the number of planning days that ReorderLevel
            // covers.
            int    intSalesDays    = FCAConvert.ToInt32(ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FixedInteger4).Value);
            int    intPlanningDays = FCAConvert.ToInt32(ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FixedInteger5).Value);
            DateTime dtTo          = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.EndDate));
            // The finished item must always be InHouse in the query; this value sets which
            // procurement type the raw material must have, and only the Out report switches it to
            // External.
            FCAItemProcurementType rmProcType = FCAItemProcurementType.InHouse;
            FCADataReportParameterInfo divisionParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Division);
            FCADataReportParameterInfo bomItemParam  = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.BOMItem);

            if (reportID == FCAConvert.ToGuid(FixedReports.ChildPartPurchasePlanningOut) || reportID == FCAConvert.ToGuid(FixedReports.ChildPartPurchasePlanning))
            {
                string[] fieldNames = null;
                List<string> lstToFilterIDs = new List<string>();
                string strCondition = string.Empty;
                // intIDNo numbers each filter fragment passed to CommaSeperatedIDs, and the
                // matching value is added to lstToFilterIDs at the same moment, so fragment n and
                // list element n always refer to the same parameter.
                int intIDNo = 0;
                // The division filter is added only while the Division parameter is visible.
                if (divisionParam.Visible == true)
                {
                    strCondition += " And MstDivision.ID IN (" + FCADBQueries.CommaSeperatedIDs(divisionParam.Value, intIDNo) + ") ";
                    lstToFilterIDs.Add(divisionParam.Value);
                    intIDNo += 1;
                }
                // This filter restricts the finished items (MstFinItem) whose sales are counted,
                // not the raw materials, and is skipped when the whole list is selected.
                if (bomItemParam.ListState != FCADataReportListStateEnum.SHOW_ALL)
                {
                    strCondition += " And MstFinItem.ID IN (" + FCADBQueries.CommaSeperatedIDs(bomItemParam.Value, intIDNo) + ") ";
                    lstToFilterIDs.Add(bomItemParam.Value);
                    intIDNo += 1;
                }

                // Set only inside this branch, so for any other report ID the loop below falls
                // back to the SalesPerDay column already in each row.
                blnMinReorder = true;
                if (reportID == FCAConvert.ToGuid(FixedReports.ChildPartPurchasePlanningOut))
                {
                    rmProcType = FCAItemProcurementType.External;
                }

                // The inner query explodes each sold line through the sold item's Finished BOM:
                // raw materials share the BOM's MasterItemID, and their usage is RM.Quantity
                // divided by FIN.Quantity (a zero FIN.Quantity is treated as 1), multiplied by the
                // sold StockQty. For example, a BOM making 2 finished units from 6 raw units, with
                // 10 sold, gives 30. Only sale and GST bills dated from dtTo minus intSalesDays
                // through dtTo count, with dates written in style 103. The outer query sums per
                // raw item, sub-item and unit and divides by intSalesDays, so 300 over 30 days
                // gives 10 per day.
                string strQuery = " Select A.RMItemID, A.RMSubItemID, A.RMUnitID, A.RMUnitName, " +
                                " (Sum(CPSalesQty)  / Cast(" + intSalesDays + " as Float)) as SalesPerDay " +
                                " From " +
                                " (Select RM.ItemID as RMItemID, RM.SubItemID as RMSubItemID, RM.UnitID as RMUnitID, MstRMUnit.Name as RMUnitName, " +
                                " ((RM.Quantity / (Case When FIN.Quantity <> 0 then FIN.Quantity Else 1 End)) * BI.StockQty) as CPSalesQty " +
                                " From EtBillFileItems BI " +
                                " LEFT OUTER JOIN EtBillFile B ON B.ID = BI.VID " +
                                " LEFT OUTER JOIN MstDivision ON MstDivision.ID = BI.DivisionID " +
                                " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = B.PartyID " +
                                " LEFT OUTER JOIN MstItemBillOfMaterial FIN " +
                                " ON (FIN.MasterType = " + FCAMenuMaster.BillOfMaterial.GetHashCode() + " And FIN.Type = " + BOMType.Finished.GetHashCode() + " And FIN.ItemID = BI.ItemID) " +
                                " LEFT OUTER JOIN MstItem MstFinItem ON MstFinItem.ID = FIN.ItemID " +
                                " LEFT OUTER JOIN MstItemSub MstFinSubItem ON MstFinSubItem.ID = FIN.SubItemID " +
                                " LEFT OUTER JOIN MstItemSubGroup MstFinSubGroup ON MstFinSubGroup.ID = MstFinItem.SubGroupID " +
                                " LEFT OUTER JOIN MstItemGroup MstFinGroup ON MstFinGroup.ID = MstFinSubGroup.GroupID " +
                                " LEFT OUTER JOIN MstItemBillOfMaterial RM " +
                                " ON (RM.MasterItemID = FIN.MasterItemID And RM.Type = " + BOMType.RawMaterial.GetHashCode() + ") " +
                                " LEFT OUTER JOIN MstItem MstRMItem ON MstRMItem.ID = RM.ItemID " +
                                " LEFT OUTER JOIN MstItemSub MstRMSubItem ON MstRMSubItem.ID = RM.SubItemID " +
                                " LEFT OUTER JOIN MstItemUnit MstRMUnit ON MstRMUnit.ID = RM.UnitID " +
                                " LEFT OUTER JOIN MstItemSubGroup MstRMSubGroup ON MstRMSubGroup.ID = MstRMItem.SubGroupID " +
                                " LEFT OUTER JOIN MstItemGroup MstRMGroup ON MstRMGroup.ID = MstRMSubGroup.GroupID " +
                                " Where B.VType IN (" + FCAMenuMaster.SaleBill.GetHashCode() + ", " + FCAMenuMaster.GSTBill.GetHashCode() + ") " +
                                " And B.VDate <= Convert(DateTime, '" + FCAConvert.ToDateTimeString(dtTo) + "', 103) " +
                                " And B.Vdate >= dateAdd(d, -" + intSalesDays + ", Convert(DateTime, '" + FCAConvert.ToDateTimeString(dtTo) + "', 103)) " +
                                " And FIN.ID IS NOT NULL " +
                                " And ISNULL(MstFinItem.ProcurementType,0) = " + FCAItemProcurementType.InHouse.GetHashCode() +
                                " And ISNULL(MstRMItem.ProcurementType,0) = " + rmProcType.GetHashCode() + strCondition + ") As A " +
                                " Where 1=1 " +
                                " Group By A.RMItemID, A.RMSubItemID, A.RMUnitID, A.RMUnitName ";
                strQuery  = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportQuery, FCADBQueries.LANRERIAGetQuerySubType.WithValues, ref fieldNames, strQuery);
                // The result has one row per raw item, sub-item and unit with its SalesPerDay, and
                // the filter values are passed in the same order their fragments were appended.
                dsMinReorder = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, lstToFilterIDs.ToArray());
            }

            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                if (blnMinReorder == true)
                {
                    if (dsMinReorder != null)
                    {
                        // A null sub-item in the sales result and the row's sub-item converted
                        // with ToGuid are compared as GUIDs, so rows without a sub-item match
                        // result rows without one. Only the first match is used; when nothing
                        // matches, MinimumLevel and ReorderLevel keep their incoming values.
                        DataRow[] rows = dsMinReorder.Tables[0].Select("RMItemID = '" + dr["RMItemID"] + "' And ISNULL(RMSubItemID,'" + Guid.Empty + "') = '" + FCAConvert.ToGuid(dr["RMSubItemID"]) + "'");
                        if (rows != null && rows.Length > 0)
                        {
                            // Example: 10 per day with a lead time of 7 gives a minimum of 70, and
                            // 15 planning days gives a reorder level of 150, each rounded to 2
                            // places.
                            dr["MinimumLevel"] = FCAConvert.ToFCARound((FCAConvert.ToDouble(rows[0]["SalesPerDay"]) * FCAConvert.ToDouble(dr["DefaultLeadTime"])), 2);
                            dr["ReorderLevel"] = FCAConvert.ToFCARound((FCAConvert.ToDouble(rows[0]["SalesPerDay"]) * intPlanningDays), 2);
                        }
                    }
                }
                else
                {
                    // The same formulas, but the rate is the row's own SalesPerDay column.
                    dr["MinimumLevel"] = FCAConvert.ToFCARound((FCAConvert.ToDouble(dr["SalesPerDay"]) * FCAConvert.ToDouble(dr["DefaultLeadTime"])), 2);
                    dr["ReorderLevel"] = FCAConvert.ToFCARound((FCAConvert.ToDouble(dr["SalesPerDay"]) * intPlanningDays), 2);
                }

                // PendingSO is filled only in report layouts that have that column; it mirrors
                // PendingOrder rounded to 2 places.
                if (dsToModify.Tables[0].Columns.Contains("PendingSO"))
                {
                    dr["PendingSO"] = FCAConvert.ToFCARound(FCAConvert.ToDouble(dr["PendingOrder"]), 2);
                }
                // ReqQty is left unrounded; with PendingOrder 20 and the example levels above it
                // becomes 20 + 70 + 150 = 240.
                dr["ReqQty"]       = FCAConvert.ToDouble(dr["PendingOrder"]) + FCAConvert.ToDouble(dr["MinimumLevel"]) + FCAConvert.ToDouble(dr["ReorderLevel"]);
                dr["StockInHand"]  = FCAConvert.ToFCARound(FCAConvert.ToDouble(dr["StockInHand"]),2);
                // Quantity in production is reduced by the force-closed quantity and written back
                // to the same column, which must happen before NetReq reads it.
                dr["InProduction"] = FCAConvert.ToFCARound(FCAConvert.ToDouble(dr["InProduction"]) - FCAConvert.ToDouble(dr["ForceClose"]), 2);
                // With stock 100 and net in-production 40 the example gives 240 - 100 - 40 = 100;
                // a negative result means stock and production already cover the requirement.
                dr["NetReq"]       = FCAConvert.ToFCARound(FCAConvert.ToDouble(dr["ReqQty"]) - FCAConvert.ToDouble(dr["StockInHand"]) - FCAConvert.ToDouble(dr["InProduction"]), 2);
            }
        }

        /// <summary>
        /// Fills Opening and Closing as a running stock balance per HSN code. The opening for each
        /// code comes from a query that sums stock movements dated before AsOnDate, and the balance
        /// is then carried from row to row. Rows must arrive grouped by HSN code, and within a code
        /// in the order the balance should run, because the carry restarts only when the code
        /// changes.
        /// </summary>
        private void Customize_HSNWiseDayWiseStockSummary(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }
            
            string[] fieldNames = null;
            DateTime dtAsOn = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.AsOnDate));
            FCADataReportParameterInfo divisionParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Division);
            FCADataReportParameterInfo branchParam   = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Branch);
            FCADataReportParameterInfo godownParam   = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Godown);
            FCADataReportParameterInfo hsnParam      = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.HSNCode);

            List<string> lstToFilterIDs = new List<string>();
            string strCondition = string.Empty;
            int intIDNo = 0;

            if (divisionParam.Visible == true)
            {
                strCondition += " And ST.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(divisionParam.Value, intIDNo) + ") ";
                lstToFilterIDs.Add(divisionParam.Value);
                intIDNo += 1;
            }
            // The branch filter is skipped when the selected branch count equals the company's
            // total branch count, since that selection already covers every branch.
            if (branchParam.Visible == true && branchParam.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                strCondition += " And ST.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(branchParam.Value, intIDNo) + ") ";
                lstToFilterIDs.Add(branchParam.Value);
                intIDNo += 1;
            }
            if (godownParam.Visible == true && godownParam.ListState != FCADataReportListStateEnum.SHOW_ALL)
            {
                strCondition += " And ST.GodownID IN (" + FCADBQueries.CommaSeperatedIDs(godownParam.Value, intIDNo) + ") ";
                lstToFilterIDs.Add(godownParam.Value);
                intIDNo += 1;
            }
            // Unlike the other filters, the HSN filter does not depend on the parameter being
            // visible.
            if (hsnParam.ListState != FCADataReportListStateEnum.SHOW_ALL)
            {
                strCondition += " And MstItem.HSNCodeID IN (" + FCADBQueries.CommaSeperatedIDs(hsnParam.Value, intIDNo) + ") ";
                lstToFilterIDs.Add(hsnParam.Value);
                intIDNo += 1;
            }

            // RITag 0 adds the quantity and any other tag subtracts it, giving the net stock per
            // HSN code strictly before the as-on date; movements with the Exclude flag set are
            // left out.
            string strQuery = " Select MstItem.HSNCodeID, " +
                              " Sum(Case When ST.RITag = 0 then ST.StockQty Else -ST.StockQty End) as Opening " +
                              " From EtStockTransFile ST " +
                              " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                              " Where ST.VDate < Convert(DateTime, '" + FCAConvert.ToDateTimeString(dtAsOn) + "', 103) And ISNULL(ST.Exclude,0) = 0 " + strCondition +
                              " Group By MstItem.HSNCodeID ";
            strQuery          = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportQuery, FCADBQueries.LANRERIAGetQuerySubType.WithValues, ref fieldNames, strQuery);
            DataSet dsOpening = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, lstToFilterIDs.ToArray());

            // Starts as "NA" so that the first row, unless its code is also "NA", triggers the
            // opening lookup.
            string strHSNCodeID = "NA";
            double dblBal       = 0;
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                string strCurHSNCodeID = FCAConvert.ToString(dr["HSNCodeID"]);
                // On each new code the balance restarts from that code's opening, or from 0 when
                // the query returned none. ISNULL turns a null code in the opening set into an
                // empty string so that it can match rows whose code converts to an empty string.
                if (strCurHSNCodeID != strHSNCodeID)
                {
                    dblBal = 0;
                    DataRow[] rows = dsOpening.Tables[0].Select("ISNULL(HSNCodeID, '') = '" + strCurHSNCodeID + "'");
                    if (rows != null && rows.Length > 0)
                    {
                        dblBal = FCAConvert.ToDouble(rows[0]["Opening"]);
                    }
                    strHSNCodeID = strCurHSNCodeID;
                }

                // Example: an opening of 50 with receipt 20 and issue 5 gives a closing of 65, and
                // 65 becomes the opening of the next row with the same code.
                dr["Opening"] = dblBal;
                dr["Closing"] = dblBal + FCAConvert.ToDouble(dr["Receipt"]) - FCAConvert.ToDouble(dr["Issue"]);
                dblBal = FCAConvert.ToDouble(dr["Closing"]);
            }
        }

        /// <summary>
        /// Overwrites each "Total" row with the signed sums of every row since the previous Total
        /// row, then starts the sums again from zero. The Total row's own incoming values are added
        /// before the overwrite, and rows after the last Total row are summed but written nowhere.
        /// </summary>
        private void Customize_GSTR1(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }

            double dblTotTaxableAmount = 0;
            double dblTotAmount        = 0;
            double dblTotTaxAmount     = 0;
            double dblTotIGST          = 0;
            double dblTotCGST          = 0;
            double dblTotSGST          = 0;
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                string strType = FCAConvert.ToString(dr["Type"]);
                // HSN/SAC Summary rows neither add to the running sums nor reset them.
                if (strType == "HSN/SAC Summary")
                {
                    continue;
                }
                // Credit and debit note rows are subtracted; for example, an invoice with taxable
                // 1000 and a credit note with taxable 200 give a Total taxable of 800.
                double dblMulFactor = (strType == "Credit/Debit Note" || strType == "Credit/Debit Note Unregister") ? -1 : 1;

                dblTotTaxableAmount += (dblMulFactor * FCAConvert.ToDouble(dr["taxable"]));
                dblTotAmount        += (dblMulFactor * FCAConvert.ToDouble(dr["amount"]));
                dblTotTaxAmount     += (dblMulFactor * FCAConvert.ToDouble(dr["TaxAmount"]));
                dblTotIGST          += (dblMulFactor * FCAConvert.ToDouble(dr["igst_TaxAmount"]));
                dblTotCGST          += (dblMulFactor * FCAConvert.ToDouble(dr["cgst_TaxAmount"]));
                dblTotSGST          += (dblMulFactor * FCAConvert.ToDouble(dr["sgst_TaxAmount"]));

                if (strType == "Total")
                {
                    dr["taxable"]          = dblTotTaxableAmount;
                    dr["amount"]           = dblTotAmount;
                    dr["TaxAmount"]        = dblTotTaxAmount;
                    dr["igst_TaxAmount"]   = dblTotIGST;
                    dr["cgst_TaxAmount"]   = dblTotCGST;
                    dr["sgst_TaxAmount"]   = dblTotSGST;

                    dblTotTaxableAmount = 0;
                    dblTotAmount        = 0;
                    dblTotTaxAmount     = 0;
                    dblTotIGST          = 0;
                    dblTotCGST          = 0;
                    dblTotSGST          = 0;
                }
            }
        }

        /// <summary>
        /// Turns each row's ValuePrefix and ValueSuffix strings into readable multi-line cells.
        /// Each string holds parts separated by ';', and each part holds fields separated by ','.
        /// For every part, field 0 goes to the Value column, field 1 is shown as an
        /// FCAPrefixDependency name, field 2 as an FCANameStyle name, and field 3 as-is. One line
        /// is appended per part, so the n-th line of each target column describes the n-th part.
        /// </summary>
        private void Customize_VoucherConfigurationRegister(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                // Pass 1 handles the prefix and pass 2 the suffix; the source column is "Value"
                // plus the word, while the targets are the word plus Value, Component, NameStyle
                // or Characters.
                for (int i = 1; i <= 2; ++i)
                {
                    string strPrefixSuffix = i == 1 ? "Prefix" : "Suffix";
                    // An empty source string still splits into one empty part, so the Value column
                    // gets a single blank line for it.
                    string[] prefixSuffixParts = FCAConvert.ToString(dr["Value" + strPrefixSuffix]).Split(";".ToCharArray());
                    foreach (string strPart in prefixSuffixParts)
                    {
                        string[] prefixSuffixDetails = strPart.Split(",".ToCharArray());
                        if (prefixSuffixDetails.Length > 0)
                        {
                            // Appending keeps whatever the target column already held and adds one
                            // line per part.
                            dr[strPrefixSuffix + "Value"] = FCAConvert.ToString(dr[strPrefixSuffix + "Value"]) + prefixSuffixDetails[0] + Environment.NewLine;
                        }
                        if (prefixSuffixDetails.Length > 1)
                        {
                            // The number is cast to the enum and printed by name; a number with no
                            // named member prints as the number itself.
                            dr[strPrefixSuffix + "Component"] = FCAConvert.ToString(dr[strPrefixSuffix + "Component"]) + ((FCAPrefixDependency)FCAConvert.ToInt32(prefixSuffixDetails[1])).ToString() + Environment.NewLine;
                        }
                        if (prefixSuffixDetails.Length > 2)
                        {
                            dr[strPrefixSuffix + "NameStyle"] = FCAConvert.ToString(dr[strPrefixSuffix + "NameStyle"]) + ((FCANameStyle)FCAConvert.ToInt32(prefixSuffixDetails[2])).ToString() + Environment.NewLine;
                        }
                        if (prefixSuffixDetails.Length > 3)
                        {
                            dr[strPrefixSuffix + "Characters"] = FCAConvert.ToString(dr[strPrefixSuffix + "Characters"]) + prefixSuffixDetails[3] + Environment.NewLine;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the table as one block of rows per sale order. It copies the order row, then
        /// lays out each kind of linked voucher (rows with the same SOID) in its own column group,
        /// with the n-th voucher of every kind on the n-th row of the block. When a kind has more
        /// vouchers than the block has rows, further copies of the order row are added. For
        /// example, 3 receipts and 1 issue give three rows: the receipts fill all three and the
        /// issue only the first.
        /// </summary>
        private void Customize_PartyMaterialStatus_OrderWise(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }

            // The rows are copied first because Clear empties the table that is then refilled,
            // while all reading is done from the copy.
            DataTable dtToModify = dsToModify.Tables[0].Copy();
            dsToModify.Tables[0].Rows.Clear();

            DataRow[] rows = dtToModify.Select("VType = " + FCAMenuMaster.SaleOrder.GetHashCode());
            // With no sale-order rows the table is returned empty.
            if (rows == null || rows.Length == 0)
            {
                return;
            }

            DataRow drToModify = null;
            foreach (DataRow drSO in rows)
            {
                drToModify = dsToModify.Tables[0].NewRow();
                dsToModify.Tables[0].Rows.Add(drToModify);
                // Copying ItemArray repeats the order's own values in every row of its block, so
                // the block's extra rows carry the same order details.
                drToModify.ItemArray = drSO.ItemArray;

                List<DataRow> lstDestRow = new List<DataRow>();
                // lstDestRow holds this order's output rows in creation order and is shared by all
                // voucher kinds, which is how each kind restarts at the block's first row.
                lstDestRow.Add(drToModify);
                // Filter only source rows related to above SO
                DataTable dtSource = dtToModify.Select("SOID = '" + FCAConvert.ToGuid(drSO["SOID"]) + "'").CopyToDataTable();

                // RM Received RMRec
                DataRow[] searchRow = dtSource.Select("VType = " + FCAMenuMaster.RawMaterialReceiveChallan.GetHashCode() + " OR VType = " + FCAMenuMaster.RawMaterialReceiveNote.GetHashCode() + " ");
                if (searchRow != null && searchRow.Length > 0)
                {
                    int intCount = 1;
                    foreach (DataRow dr in searchRow)
                    {
                        // intCount is 1-based: while it is within the rows made so far, the
                        // existing row is reused; otherwise a new copy of the order row is added
                        // and remembered.
                        if (intCount <= lstDestRow.Count)
                        {
                            drToModify = lstDestRow[intCount - 1];
                        }
                        else
                        {
                            drToModify           = dsToModify.Tables[0].NewRow();
                            dsToModify.Tables[0].Rows.Add(drToModify);
                            drToModify.ItemArray = drSO.ItemArray;
                            lstDestRow.Add(drToModify);
                        }
                        drToModify["RecNo"]     = dr["CombinedVNo"];
                        drToModify["RecDate"]   = dr["VDate"];
                        drToModify["RecParty"]  = dr["PartyName"];
                        drToModify["RecItem"]   = dr["Item"];
                        drToModify["RecSubDet1"] = dr["SubDet1"];
                        drToModify["RecSubDet2"] = dr["SubDet2"];
                        drToModify["RecQty"]    = dr["Qty"];
                        intCount += 1;
                    }
                }

                // RM Issue Back - IssBack
                searchRow = dtSource.Select("VType = " + FCAMenuMaster.RawMaterialIssueBackChallan.GetHashCode() + " ");
                if (searchRow != null && searchRow.Length > 0)
                {
                    int intCount = 1;
                    foreach (DataRow dr in searchRow)
                    {
                        if (intCount <= lstDestRow.Count)
                        {
                            drToModify = lstDestRow[intCount - 1];
                        }
                        else
                        {
                            drToModify           = dsToModify.Tables[0].NewRow();
                            dsToModify.Tables[0].Rows.Add(drToModify);
                            drToModify.ItemArray = drSO.ItemArray;
                            lstDestRow.Add(drToModify);
                        }
                        drToModify["IssBackNo"]     = dr["CombinedVNo"];
                        drToModify["IssBackDate"]   = dr["VDate"];
                        drToModify["IssBackItem"]   = dr["Item"];
                        drToModify["IssBackSubDet1"] = dr["SubDet1"];
                        drToModify["IssBackSubDet2"] = dr["SubDet2"];
                        drToModify["IssBackQty"]    = dr["Qty"];
                        intCount += 1;
                    }
                }

                // SRN RM Cons
                searchRow = dtSource.Select("VType = " + FCAMenuMaster.SubConReceiveNote.GetHashCode() + " And SubType = 0 ");
                if (searchRow != null && searchRow.Length > 0)
                {
                    int intCount = 1;
                    foreach (DataRow dr in searchRow)
                    {
                        if (intCount <= lstDestRow.Count)
                        {
                            drToModify = lstDestRow[intCount - 1];
                        }
                        else
                        {
                            drToModify           = dsToModify.Tables[0].NewRow();
                            dsToModify.Tables[0].Rows.Add(drToModify);
                            drToModify.ItemArray = drSO.ItemArray;
                            lstDestRow.Add(drToModify);
                        }
                        drToModify["SRNConsNo"]     = dr["CombinedVNo"];
                        drToModify["SRNConsDate"]   = dr["VDate"];
                        drToModify["SRNConsParty"]  = dr["PartyName"];
                        drToModify["SRNConsItem"]   = dr["Item"];
                        drToModify["SRNConsSubDet1"] = dr["SubDet1"];
                        drToModify["SRNConsSubDet2"] = dr["SubDet2"];
                        drToModify["SRNConsQty"]    = dr["Qty"];
                        intCount += 1;
                    }
                }

                // SRN FIN RCPT
                searchRow = dtSource.Select("VType = " + FCAMenuMaster.SubConReceiveNote.GetHashCode() + " And SubType = 1 ");
                if (searchRow != null && searchRow.Length > 0)
                {
                    int intCount = 1;
                    foreach (DataRow dr in searchRow)
                    {
                        if (intCount <= lstDestRow.Count)
                        {
                            drToModify = lstDestRow[intCount - 1];
                        }
                        else
                        {
                            drToModify           = dsToModify.Tables[0].NewRow();
                            dsToModify.Tables[0].Rows.Add(drToModify);
                            drToModify.ItemArray = drSO.ItemArray;
                            lstDestRow.Add(drToModify);
                        }
                        drToModify["SRNFinNo"]       = dr["CombinedVNo"];
                        drToModify["SRNFinDate"]     = dr["VDate"];
                        drToModify["SRNFinParty"]    = dr["PartyName"];
                        drToModify["SRNFinItem"]     = dr["Item"];
                        drToModify["SRNFinSubDet1"]  = dr["SubDet1"];
                        drToModify["SRNFinSubDet2"]  = dr["SubDet2"];
                        drToModify["SRNFinQty"]      = dr["Qty"];
                        // Only the finished-receipt and raw-material issue groups also carry gross
                        // and net quantities.
                        drToModify["SRNFinGrossQty"] = dr["GrossQty"];
                        drToModify["SRNFinNetQty"]   = dr["NetQty"];
                        intCount += 1;
                    }
                }

                // RM Issue RMIss
                searchRow = dtSource.Select("VType = " + FCAMenuMaster.RawMaterialIssueChallan.GetHashCode() + " ");
                if (searchRow != null && searchRow.Length > 0)
                {
                    int intCount = 1;
                    foreach (DataRow dr in searchRow)
                    {
                        if (intCount <= lstDestRow.Count)
                        {
                            drToModify = lstDestRow[intCount - 1];
                        }
                        else
                        {
                            drToModify           = dsToModify.Tables[0].NewRow();
                            dsToModify.Tables[0].Rows.Add(drToModify);
                            drToModify.ItemArray = drSO.ItemArray;
                            lstDestRow.Add(drToModify);
                        }
                        drToModify["RMIssNo"]     = dr["CombinedVNo"];
                        drToModify["RMIssDate"]   = dr["VDate"];
                        drToModify["RMIssParty"]  = dr["PartyName"];
                        drToModify["RMIssItem"]   = dr["Item"];
                        drToModify["RMIssSubDet1"] = dr["SubDet1"];
                        drToModify["RMIssSubDet2"] = dr["SubDet2"];
                        drToModify["RMIssQty"]    = dr["Qty"];
                        drToModify["RMIssGrossQty"] = dr["GrossQty"];
                        drToModify["RMIssNetQty"] = dr["NetQty"];
                        intCount += 1;
                    }
                }

                // RM Receive Return RMRecBack
                searchRow = dtSource.Select("VType = " + FCAMenuMaster.RawMaterialReceiveReturnChallan.GetHashCode() + " ");
                if (searchRow != null && searchRow.Length > 0)
                {
                    int intCount = 1;
                    foreach (DataRow dr in searchRow)
                    {
                        if (intCount <= lstDestRow.Count)
                        {
                            drToModify = lstDestRow[intCount - 1];
                        }
                        else
                        {
                            drToModify           = dsToModify.Tables[0].NewRow();
                            dsToModify.Tables[0].Rows.Add(drToModify);
                            drToModify.ItemArray = drSO.ItemArray;
                            lstDestRow.Add(drToModify);
                        }
                        drToModify["RMRecBackNo"]     = dr["CombinedVNo"];
                        drToModify["RMRecBackDate"]   = dr["VDate"];
                        drToModify["RMRecBackParty"]  = dr["PartyName"];
                        drToModify["RMRecBackItem"]   = dr["Item"];
                        drToModify["RMRecBackSubDet1"] = dr["SubDet1"];
                        drToModify["RMRecBackSubDet2"] = dr["SubDet2"];
                        drToModify["RMRecBackQty"]    = dr["Qty"];
                        intCount += 1;
                    }
                }

                // Job - JobNo
                searchRow = dtSource.Select("VType = " + FCAMenuMaster.Job.GetHashCode() + " ");
                if (searchRow != null && searchRow.Length > 0)
                {
                    int intCount = 1;
                    foreach (DataRow dr in searchRow)
                    {
                        if (intCount <= lstDestRow.Count)
                        {
                            drToModify = lstDestRow[intCount - 1];
                        }
                        else
                        {
                            drToModify           = dsToModify.Tables[0].NewRow();
                            dsToModify.Tables[0].Rows.Add(drToModify);
                            drToModify.ItemArray = drSO.ItemArray;
                            lstDestRow.Add(drToModify);
                        }
                        drToModify["JobNo"]     = dr["CombinedVNo"];
                        drToModify["JobDate"]   = dr["VDate"];
                        drToModify["JobItem"]   = dr["Item"];
                        drToModify["JobSubDet1"] = dr["SubDet1"];
                        drToModify["JobSubDet2"] = dr["SubDet2"];
                        drToModify["JobQty"]    = dr["Qty"];
                        intCount += 1;
                    }
                }
                
                // Disp - DispNo
                searchRow = dtSource.Select("VType = " + FCAMenuMaster.Dispatch.GetHashCode() + " ");
                if (searchRow != null && searchRow.Length > 0)
                {
                    int intCount = 1;
                    foreach (DataRow dr in searchRow)
                    {
                        if (intCount <= lstDestRow.Count)
                        {
                            drToModify = lstDestRow[intCount - 1];
                        }
                        else
                        {
                            drToModify           = dsToModify.Tables[0].NewRow();
                            dsToModify.Tables[0].Rows.Add(drToModify);
                            drToModify.ItemArray = drSO.ItemArray;
                            lstDestRow.Add(drToModify);
                        }
                        drToModify["DispNo"]     = dr["CombinedVNo"];
                        drToModify["DispDate"]   = dr["VDate"];
                        drToModify["DispItem"]   = dr["Item"];
                        drToModify["DispSubDet1"] = dr["SubDet1"];
                        drToModify["DispSubDet2"] = dr["SubDet2"];
                        drToModify["DispQty"]    = dr["Qty"];
                        intCount += 1;
                    }
                }
            }
        }
        
        /// <summary>
        /// Pivots rows grouped by party and then by Type into one row set per party, where each
        /// Type has its own column group. intPartyPointer counts the output rows created for the
        /// current party, and intPointer is the position within the current run of one Type. Each
        /// run restarts at the party's first row and reuses rows until it needs more. Example: 2
        /// receipts then 3 issues give three rows, with the receipts on rows 1 and 2 and the issues
        /// on rows 1 to 3. The input must be sorted by party and then Type; a Type that reappears
        /// later for the same party starts again at the first row.
        /// </summary>
        private void Customize_PartyMaterialStatus(ref DataSet dsToModify, Guid reportID)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }
            
            DataTable dtToModify = dsToModify.Tables[0].Copy();
            dsToModify.Tables[0].Rows.Clear();

            Guid          guildPartyID = Guid.Empty;
            string        strVTypeDesc = string.Empty;
            int           intPartyPointer = 0;
            int           intPointer = 0;
            string        strPartyName = string.Empty;
            try
            {
                foreach (DataRow dr in dtToModify.Rows)
                {
                    DataRow drToModify = null;
                    bool blnAddNewRow = false;

                    Guid guildCurPartyID  = FCAConvert.ToGuid(dr["PartyID"]);
                    string strCurVTypeDesc = FCAConvert.ToString(dr["Type"]);

                    // A new party resets both counters; a new Type only moves the position back to
                    // the party's first row.
                    if (guildCurPartyID != guildPartyID)
                    {
                        intPartyPointer = 0;
                        intPointer      = 0;
                    }
                    if (strCurVTypeDesc != strVTypeDesc)
                    {
                        intPointer = 0;
                    }
                    guildPartyID = guildCurPartyID;
                    strVTypeDesc = strCurVTypeDesc;

                    // Add new row if necessary
                    if (intPointer >= intPartyPointer)
                    {
                        blnAddNewRow = true;
                    }

                    if (blnAddNewRow)
                    {
                        intPartyPointer += 1;
                        drToModify       = dsToModify.Tables[0].NewRow();
                    }
                    else
                    {
                        // Otherwise the row at position intPointer among this party's rows already
                        // in the table is reused. If fewer rows are found, a new row is made
                        // without raising intPartyPointer.
                        DataRow[] rows = dsToModify.Tables[0].Select("PartyID = '" + guildCurPartyID + "'");
                        if (rows == null || rows.Length <= intPointer)
                        {
                            drToModify = dsToModify.Tables[0].NewRow();
                            blnAddNewRow = true;
                        }
                        else
                        {
                            drToModify    = rows[intPointer];
                        }
                    }
                    // The position moves on after each input row, so the next row of the same Type
                    // goes one output row lower.
                    intPointer++;

                    drToModify["PartyName"] = dr["PartyName"];
                    // Kept outside the loop so the error message can name the party being
                    // processed when the failure happened.
                    strPartyName            = FCAConvert.ToString(dr["PartyName"]);

                    drToModify["PartyID"] = dr["PartyID"];

                    // Types are matched by their exact description text; a row with any other Type
                    // still sets PartyName and PartyID and, if new, is still added.
                    if (strVTypeDesc == "RM Received From Customer")
                    {
                        drToModify["RMRecVNo"]         = dr["CombinedVNo"];
                        drToModify["RMRecDate"]        = dr["VDate"];
                        drToModify["RMRecItem"]        = dr["ItemName"];
                        drToModify["RMRecProcessName"] = dr["ProcessName"];
                        drToModify["RMRecSubProcessName"] = dr["SubProcessName"];
                        drToModify["RMRecQty"]         = dr["DocQty"];
                        drToModify["RMRecGrossWt"]     = dr["GrossWt"];
                    }
                    else if (strVTypeDesc == "RM Return Back To Customer")
                    {
                        drToModify["RMRetVNo"]         = dr["CombinedVNo"];
                        drToModify["RMRetDate"]        = dr["VDate"];
                        drToModify["RMRetItem"]        = dr["ItemName"];
                        drToModify["RMRetProcessName"] = dr["ProcessName"];
                        drToModify["RMRetSubProcessName"] = dr["SubProcessName"];
                        drToModify["RMRetQty"]         = dr["DocQty"];
                        drToModify["RMRetGrossWt"]     = dr["GrossWt"];
                    }
                    else if (strVTypeDesc == "RM Issue To Vendor")
                    {
                        drToModify["RMIssVNo"]         = dr["CombinedVNo"];
                        drToModify["RMIssDate"]        = dr["VDate"];
                        drToModify["RMIssItem"]        = dr["ItemName"];
                        drToModify["RMIssProcessName"] = dr["ProcessName"];
                        drToModify["RMIssSubProcessName"] = dr["SubProcessName"];
                        drToModify["RMIssQty"]         = dr["DocQty"];
                        drToModify["RMIssGrossWt"]     = dr["GrossWt"];
                    }
                    else if (strVTypeDesc == "SRN RM Consumption")
                    {
                        drToModify["SRNRMVNo"]         = dr["CombinedVNo"];
                        drToModify["SRNRMDate"]        = dr["VDate"];
                        drToModify["SRNRMItem"]        = dr["ItemName"];
                        drToModify["SRNRMProcessName"] = dr["ProcessName"];
                        drToModify["SRNRMSubProcessName"] = dr["SubProcessName"];
                        drToModify["SRNRMQty"]         = dr["DocQty"];
                        drToModify["SRNRMGrossWt"]     = dr["GrossWt"];
                    }
                    else if (strVTypeDesc == "SRN Finish Received")
                    {
                        drToModify["SRNFinVNo"]        = dr["CombinedVNo"];
                        drToModify["SRNFinDate"]       = dr["VDate"];
                        drToModify["SRNFinItem"]       = dr["ItemName"];
                        drToModify["SRNFinProcessName"] = dr["ProcessName"];
                        drToModify["SRNFinSubProcessName"] = dr["SubProcessName"];
                        drToModify["SRNFinQty"]        = dr["DocQty"];
                        drToModify["SRNFinGrossWt"]    = dr["GrossWt"];
                    }
                    else if (strVTypeDesc == "Job Card")
                    {
                        drToModify["JobCardVNo"]       = dr["CombinedVNo"];
                        drToModify["JobCardDate"]      = dr["VDate"];
                        drToModify["JobCardItem"]      = dr["ItemName"];
                        drToModify["JobCardProcessName"] = dr["ProcessName"];
                        drToModify["JobCardSubProcessName"] = dr["SubProcessName"];
                        drToModify["JobCardQty"]       = dr["DocQty"];
                        drToModify["JobCardGrossWt"]   = dr["GrossWt"];
                    }
                    else if (strVTypeDesc == "Service Invoice")
                    {
                        drToModify["SerInvVNo"]        = dr["CombinedVNo"];
                        drToModify["SerInvDate"]       = dr["VDate"];
                        drToModify["SerInvItem"]       = dr["ItemName"];
                        drToModify["SerInvProcessName"] = dr["ProcessName"];
                        drToModify["SerInvSubProcessName"] = dr["SubProcessName"];
                        drToModify["SerInvQty"]        = dr["DocQty"];
                        drToModify["SerInvGrossWt"]    = dr["GrossWt"];
                    }

                    // New rows are added only after they are filled, and each one is then visible
                    // to the PartyID lookup for later input rows.
                    if (blnAddNewRow)
                    {
                        dsToModify.Tables[0].Rows.Add(drToModify);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure shows its message with the party name in a message box and ends the
                // loop; rows already built stay in the table and later input rows are dropped.
                System.Windows.Forms.MessageBox.Show(ex.Message + Environment.NewLine + "Party: " + strPartyName);
            }
        }

        /// <summary>
        /// Reads the leave slab only from the first row's Slab value, then gives every row the same
        /// TotalLeave and a Pending value of TotalLeave minus Taken.
        /// </summary>
        private void Customize_SlabBasedLeaveSummary(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }

            DataRow drSlabInfo = dsToModify.Tables[0].Rows[0];
            double dblTotalLeave = 0;
            if (!string.IsNullOrWhiteSpace(FCAConvert.ToString(drSlabInfo["Slab"])))
            {
                // The slab text is '|'-separated, and its third field holds ranges separated by
                // ';', each with ',' fields. The second field of a range whose third field is 0
                // becomes the total, and the last such range wins. Example: a third field of
                // "0,6,12;12,12,0" gives a total of 12.
                string[] arrSlabInfo = FCAConvert.ToString(drSlabInfo["Slab"]).Split(new char[] { '|' });
                if (arrSlabInfo.Length >= 3)
                {
                    string[] slabSeperators = arrSlabInfo[2].Split(new char[] { ';' });
                    foreach (string strRangeInfo in slabSeperators)
                    {
                        string[] setInfo = strRangeInfo.Split(new char[] { ',' });
                        if (setInfo.Length > 2 && FCAConvert.ToDouble(setInfo[2]) == 0)
                        {
                            dblTotalLeave = FCAConvert.ToDouble(setInfo[1]);
                        }
                    }
                }
            }
            // When no range qualifies, TotalLeave stays 0 and Pending becomes minus Taken; with a
            // total of 12 and Taken 5, Pending is 7.
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                dr["TotalLeave"] = dblTotalLeave;
                dr["Pending"]    = dblTotalLeave - FCAConvert.ToDouble(dr["Taken"]);
            }
        }
    }
}
