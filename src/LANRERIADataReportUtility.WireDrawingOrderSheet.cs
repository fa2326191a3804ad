/*
 * Rebuilds the first table of a report data set into a wire-drawing order process sheet: each
 * incoming order line becomes a run of numbered sections that follow it from order details through
 * job cards, planning, rod allocation, drawing, FMS, reels, weighment and dispatch. The method
 * copies the incoming rows, clears the live table, and for each copied row appends a bold grey
 * caption row, data rows and a closing row per section. Every section except Order Detail gets its
 * rows from a SQL query keyed on the order line's ID, and is written only when FCAValidateData
 * accepts the result. Col1 to Col8 hold different fields in each section, as its caption row
 * shows.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Works in place: the table inside dsToModify is emptied and refilled, so the caller sees
        /// the rebuilt sheet through the same data set. Each source row must provide ID, OrderDate,
        /// PartyName, RefDocNo, RefDate, DocQty, ItemName, SizeName, Remark and ProcessName. The
        /// table also needs Description, Col1 to Col8 and the two LANRERIA format columns, because
        /// every section writes to these by name.
        /// </summary>
        private void Customize_WDOrderProcessSheet(ref DataSet dsToModify)
        {
            // Add Column for RowStyle & RowBackColor
            AddRowFormatColumn(ref dsToModify);

            // The snapshot is taken after the format columns are added and before the rows are
            // cleared. It therefore has the same column layout as dtReport, so assigning a
            // header's ItemArray to a new report row lines up position by position. It also stays
            // intact while dtReport is emptied.
            DataTable dtToModify = dsToModify.Tables[0].Copy();

            DataTable dtReport = dsToModify.Tables[0];
            // From here on dtReport only receives generated rows; the loop below reads the
            // original order lines from the copy, never from this table.
            dtReport.Rows.Clear();

            DataRow drToAdd = null;

            string strDescriptionInitializer = string.Empty;

            // Stays empty, so every GetData call below receives an empty output-parameter array.
            List<string> strOutputParameter = new List<string>();
            string[] strTableHeaders = null;


            DataSet dsDetails = null;

            string strQueryToExecute = string.Empty;

            string strOperation = string.Empty;


            // Section counter, formatted with "D2" into the two-digit prefix of each Description,
            // for example k = 3 gives "03.WDFMS Planning".
            int k = 1;
            foreach (DataRow drHeader in dtToModify.Rows)
            {
                // Numbering restarts for each order line, so every order's first section is always
                // "01.Order Detail".
                k = 1;
                // Clearing the last seen reel operation here is what makes each order's first reel
                // row start a fresh Reel Detail section.
                strOperation = string.Empty;

                #region Order Detail

                // Order Detail is written unconditionally with the first number. Every later
                // section takes its number before its query runs, so an empty section still uses
                // up a number. For example, with no job cards the sheet goes from 01 straight to
                // 03.
                strDescriptionInitializer = k.ToString("D2") + ".Order Detail";
                k++;

                drToAdd = dtReport.NewRow();
                // Each generated row starts as a full copy of the source order row, so header
                // fields repeat on every row. Only Description and the Col fields set afterwards
                // differ.
                drToAdd.ItemArray = drHeader.ItemArray;

                drToAdd["Description"] = strDescriptionInitializer;

                drToAdd["Col1"] = "Order Date";
                drToAdd["Col2"] = "Party";
                drToAdd["Col3"] = "RefNo & Date";
                drToAdd["Col4"] = "Quantity";
                drToAdd["Col5"] = "Item";
                drToAdd["Col6"] = "Special Instruction";
                drToAdd["Col7"] = "Process";


                // Caption rows are marked by storing the integer value of FontStyle.Bold and the
                // packed ARGB value of LightGray in the format columns. Data rows keep whatever
                // the header copy carried in those columns.
                drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();

                dtReport.Rows.Add(drToAdd);

                drToAdd = dtReport.NewRow();
                drToAdd.ItemArray = drHeader.ItemArray;

                drToAdd["Description"] = strDescriptionInitializer;

                // Dates go through a string and back to DateTime, then are shown with
                // ToShortDateString, so their format follows the current culture.
                drToAdd["Col1"] = FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drHeader["OrderDate"])).ToShortDateString();
                drToAdd["Col2"] = FCAConvert.ToString(drHeader["PartyName"]);
                // Builds "RefDocNo - short RefDate" in one cell, for example a reference "R12"
                // dated on the first of March shows as "R12 - " followed by that short date.
                drToAdd["Col3"] = FCAConvert.ToString(drHeader["RefDocNo"]) + " - " + FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drHeader["RefDate"])).ToShortDateString();
                drToAdd["Col4"] = drHeader["DocQty"];
                drToAdd["Col5"] = drHeader["ItemName"] + " - " + drHeader["SizeName"];
                drToAdd["Col6"] = drHeader["Remark"];
                drToAdd["Col7"] = drHeader["ProcessName"];

                dtReport.Rows.Add(drToAdd);

                // Closing row of the section: it carries the header copy and the section's
                // Description but no new Col values. Every section that is written ends the same
                // way.
                drToAdd = dtReport.NewRow();
                drToAdd.ItemArray = drHeader.ItemArray;

                drToAdd["Description"] = strDescriptionInitializer;

                dtReport.Rows.Add(drToAdd);

                #endregion Order Detail


                #region Job Card

                // From here on each section follows one pattern: query, then caption row, detail
                // rows and closing row, all only if the result set passes the validity check.
                strDescriptionInitializer = k.ToString("D2") + ".Job Card Detail";
                k++;

                // The WHERE conditions on the joined production-order and linkage columns keep
                // only production-order detail lines that are linked to this order line's ID and
                // whose voucher type is EtProductionOrder. Rows come back sorted by date, then
                // number.
                strQueryToExecute = " Select PO.CombinedVNo as PONo, PO.VDate as PODate, PODet.DocQty " +
                                    " From EtProductionOrderDetail PODet " +
                                    " LEFT OUTER JOIN EtProductionOrder PO ON PO.ID = PODet.OrderID " +
                                    " LEFT OUTER JOIN EtLinkage SOVsPO ON SOVsPO.DetailID = PODet.ID " +
                                    " Where PO.VType = " + (int) FCAMenuMaster.EtProductionOrder +
                                    " And SOVsPO.OrderItemID = '" + FCAConvert.ToGuid(drHeader["ID"]) +
                                    "' Order By PODate, PONo ";

                // The raw SQL goes through FCADBQueries.GetQuery with the NonStandard type and
                // subtype. The text it returns is what GetData runs against the company database
                // named in m_InfoCluster.
                strQueryToExecute =
                    FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.NonStandard, FCADBQueries.LANRERIAGetQuerySubType.NonStandard, ref strTableHeaders, strQueryToExecute);
                dsDetails = m_iUtilityDataAccess.GetData(strQueryToExecute, m_InfoCluster.CompanyInfo.Basic.DBName,
                    strOutputParameter.ToArray());

                // When the helper rejects the data set, the whole Job Card section, caption and
                // closing row included, is left out, but k has already advanced.
                if (!FCAValidateData.IsNotValidDataSet(dsDetails))
                {
                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    drToAdd["Col1"] = "JC No.";
                    drToAdd["Col2"] = "Date";
                    drToAdd["Col3"] = "Quantity";

                    drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();

                    dtReport.Rows.Add(drToAdd);

                    // One report row per production-order line, in the query's date and number
                    // order.
                    foreach (DataRow drDetails in dsDetails.Tables[0].Rows)
                    {
                        drToAdd = dtReport.NewRow();
                        drToAdd.ItemArray = drHeader.ItemArray;

                        drToAdd["Description"] = strDescriptionInitializer;

                        drToAdd["Col1"] = drDetails["PONo"];
                        drToAdd["Col2"] = FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drDetails["PODate"])).ToShortDateString();
                        drToAdd["Col3"] = drDetails["DocQty"];

                        dtReport.Rows.Add(drToAdd);
                    }

                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    dtReport.Rows.Add(drToAdd);
                }

                #endregion Job Card


                #region WDFMS Planning

                // Planning rows are tied to the order line directly through SOItemID, with no
                // linkage table involved.
                strDescriptionInitializer = k.ToString("D2") + ".WDFMS Planning";
                k++;

                // The machine is joined by ID only to show its name; planning entries without a
                // matching machine still appear, with no machine name.
                strQueryToExecute = " Select P.VDate, MstMachine.Name as MachineName, P.PlanQty " +
                                    " From WDEtWDFMSPlanning P " +
                                    " LEFT OUTER JOIN MstMachine ON MstMachine.ID = P.MachineID " +
                                    " Where P.SOItemID = '" + FCAConvert.ToGuid(drHeader["ID"]) +
                                    "' Order By VDate ";

                strQueryToExecute = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.NonStandard, FCADBQueries.LANRERIAGetQuerySubType.NonStandard, ref strTableHeaders, strQueryToExecute);
                dsDetails = m_iUtilityDataAccess.GetData(strQueryToExecute, m_InfoCluster.CompanyInfo.Basic.DBName, strOutputParameter.ToArray());

                // Same skip rule as the Job Card section: no accepted result means no rows for
                // this section, but the number is still used up.
                if (!FCAValidateData.IsNotValidDataSet(dsDetails))
                {
                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    drToAdd["Col1"] = "Date";
                    drToAdd["Col2"] = "Machine";
                    drToAdd["Col3"] = "Plan Qty";

                    drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();

                    dtReport.Rows.Add(drToAdd);

                    foreach (DataRow drDetails in dsDetails.Tables[0].Rows)
                    {
                        drToAdd = dtReport.NewRow();
                        drToAdd.ItemArray = drHeader.ItemArray;

                        drToAdd["Description"] = strDescriptionInitializer;

                        drToAdd["Col1"] = FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drDetails["VDate"])).ToShortDateString();
                        drToAdd["Col2"] = drDetails["MachineName"];
                        drToAdd["Col3"] = drDetails["PlanQty"];

                        dtReport.Rows.Add(drToAdd);
                    }

                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    dtReport.Rows.Add(drToAdd);
                }

                #endregion WDFMS Planning


                #region WDFMS Sheet (Rod Aloocation)

                // Numbered after WDFMS Planning whether or not the planning section was written.
                strDescriptionInitializer = k.ToString("D2") + ".WDFMS Sheet (Rod Allocation)";
                k++;

                // One row per allocation detail line for this order line; operator and shift names
                // come from the employee and shift masters.
                strQueryToExecute = " Select RA.CombinedVNo as RANo, RA.VDate as RADate, RA.RodNo," +
                                    " MstOperator.Name as OperatorName, PayMstShift.Name as ShiftName, RADet.AllocateQty " +
                                    " From WDEtRodAllocation RA " +
                                    " LEFT OUTER JOIN PayMstEmployee MstOperator ON MstOperator.ID = RA.OperatorID " +
                                    " LEFT OUTER JOIN PayMstShift ON PayMstShift.ID = RA.ShiftID " +
                                    " LEFT OUTER JOIN WDEtRodAllocationDetail RADet ON RADet.VID = RA.ID " +
                                    " Where RADet.SOItemID = '" + FCAConvert.ToGuid(drHeader["ID"]) + "' " +
                                    " Order By RADate, RANo ";

                strQueryToExecute = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.NonStandard, FCADBQueries.LANRERIAGetQuerySubType.NonStandard, ref strTableHeaders, strQueryToExecute);
                dsDetails = m_iUtilityDataAccess.GetData(strQueryToExecute, m_InfoCluster.CompanyInfo.Basic.DBName, strOutputParameter.ToArray());

                // Section is written only when the allocation query result passes the validity
                // check.
                if (!FCAValidateData.IsNotValidDataSet(dsDetails))
                {
                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    drToAdd["Col1"] = "VNo";
                    drToAdd["Col2"] = "Date";
                    drToAdd["Col3"] = "Rod No.";
                    drToAdd["Col4"] = "Operator";
                    drToAdd["Col5"] = "Shift";
                    drToAdd["Col6"] = "Allocated Qty";

                    drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();

                    dtReport.Rows.Add(drToAdd);

                    // Col1 to Col6 follow the captions just written: voucher number, short date,
                    // rod number, operator, shift and allocated quantity.
                    foreach (DataRow drDetails in dsDetails.Tables[0].Rows)
                    {
                        drToAdd = dtReport.NewRow();
                        drToAdd.ItemArray = drHeader.ItemArray;

                        drToAdd["Description"] = strDescriptionInitializer;

                        drToAdd["Col1"] = drDetails["RANo"];
                        drToAdd["Col2"] = FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drDetails["RADate"])).ToShortDateString();
                        drToAdd["Col3"] = drDetails["RodNo"];
                        drToAdd["Col4"] = drDetails["OperatorName"];
                        drToAdd["Col5"] = drDetails["ShiftName"];
                        drToAdd["Col6"] = drDetails["AllocateQty"];

                        dtReport.Rows.Add(drToAdd);
                    }

                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    dtReport.Rows.Add(drToAdd);
                }

                #endregion WDFMS Sheet (Rod Aloocation)


                #region WDFMS Detail Insert (Drawing)

                // Drawing entries are matched through their detail rows' SOItemID, so a drawing
                // voucher can show up once per detail line that belongs to this order.
                strDescriptionInitializer = k.ToString("D2") + ".WDFMS Detail Insert (Drawing)";
                k++;

                // The ID number shown is built in SQL from the drawing voucher's RodNo and the
                // detail's IDNo with the + operator. The rod allocation number is joined from the
                // allocation the drawing voucher refers to.
                strQueryToExecute = " Select Drw.CombinedVNo as DrwNo, Drw.VDate as DrwDate, RA.CombinedVNo as RANo, (Drw.RodNo + DrwDet.IDNo) as IDNo, MstOperator.Name as OperatorName, " +
                                    " PayMstShift.Name as ShiftName, DrwDet.Qty " +
                                    " From WDEtWDFMS Drw " +
                                    " LEFT OUTER JOIN WDEtWDFMSDetail DrwDet ON DrwDet.VID = Drw.ID " +
                                    " LEFT OUTER JOIN WDEtRodAllocation RA ON RA.ID = Drw.RodAllocationID " +
                                    " LEFT OUTER JOIN PayMstEmployee MstOperator ON MstOperator.ID = DrwDet.OperatorID " +
                                    " LEFT OUTER JOIN PayMstShift ON PayMstShift.ID = DrwDet.ShiftID " +
                                    " Where DrwDet.SOItemID = '" + FCAConvert.ToGuid(drHeader["ID"]) + "' " +
                                    " Order By DrwDate, DrwNo ";

                strQueryToExecute = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.NonStandard, FCADBQueries.LANRERIAGetQuerySubType.NonStandard, ref strTableHeaders, strQueryToExecute);
                dsDetails = m_iUtilityDataAccess.GetData(strQueryToExecute, m_InfoCluster.CompanyInfo.Basic.DBName, strOutputParameter.ToArray());

                // Drawing section, with seven caption columns, is written only for an accepted
                // result.
                if (!FCAValidateData.IsNotValidDataSet(dsDetails))
                {
                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    drToAdd["Col1"] = "VNo";
                    drToAdd["Col2"] = "Date";
                    drToAdd["Col3"] = "RA No.";
                    drToAdd["Col4"] = "ID No.";
                    drToAdd["Col5"] = "Operator";
                    drToAdd["Col6"] = "Shift";
                    drToAdd["Col7"] = "Qty";

                    drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();

                    dtReport.Rows.Add(drToAdd);

                    foreach (DataRow drDetails in dsDetails.Tables[0].Rows)
                    {
                        drToAdd = dtReport.NewRow();
                        drToAdd.ItemArray = drHeader.ItemArray;

                        drToAdd["Description"] = strDescriptionInitializer;

                        drToAdd["Col1"] = drDetails["DrwNo"];
                        drToAdd["Col2"] = FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drDetails["DrwDate"])).ToShortDateString();
                        drToAdd["Col3"] = drDetails["RANo"];
                        drToAdd["Col4"] = drDetails["IDNo"];
                        drToAdd["Col5"] = drDetails["OperatorName"];
                        drToAdd["Col6"] = drDetails["ShiftName"];
                        drToAdd["Col7"] = drDetails["Qty"];

                        dtReport.Rows.Add(drToAdd);
                    }

                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    dtReport.Rows.Add(drToAdd);
                }

                #endregion WDFMS Detail Insert (Drawing)


                #region FMS Sheet

                // FMS Sheet is numbered after the drawing section, which puts it at 06 for every
                // order line.
                strDescriptionInitializer = k.ToString("D2") + ".FMS Sheet";
                k++;

                // Quantity comes from the linked drawing detail, not from the FMS row. The NOT IN
                // subquery drops any IDNo that already appears in a reel detail of Type 1 for the
                // same order line, so rods that have reached the Reel section are not listed here
                // again.
                strQueryToExecute = " Select FMS.CombinedVNo as FMSNo, FMS.VDate as FMSDate, FMSDet.IDNo," +
                                    " MstOperation.Name as OperationName, DrwDet.Qty " +
                                    " From WDEtFMS FMS " +
                                    " LEFT OUTER JOIN WDEtFMSDetail FMSDet ON FMSDet.VID = FMS.ID " +
                                    " LEFT OUTER JOIN MstCommon MstOperation ON MstOperation.ID = FMS.OperationID " +
                                    " LEFT OUTER JOIN WDEtWDFMSDetail DrwDet ON DrwDet.ID = FMSDet.WDFMSItemID " +
                                    " Where FMSDet.SOItemID = '" + FCAConvert.ToGuid(drHeader["ID"]) + "' " +
                                    " And FMSDet.IDNo Not IN (Select IDNo From WDEtReelDetail Where SOItemID = FMSDet.SOItemID And Type = 1) " +
                                    " Order By FMSDate, FMSNo ";

                strQueryToExecute = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.NonStandard, FCADBQueries.LANRERIAGetQuerySubType.NonStandard, ref strTableHeaders, strQueryToExecute);
                dsDetails = m_iUtilityDataAccess.GetData(strQueryToExecute, m_InfoCluster.CompanyInfo.Basic.DBName, strOutputParameter.ToArray());

                // When every FMS line has already been reeled, the query may return no rows, and
                // this section is skipped.
                if (!FCAValidateData.IsNotValidDataSet(dsDetails))
                {
                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    drToAdd["Col1"] = "VNo";
                    drToAdd["Col2"] = "Date";
                    drToAdd["Col3"] = "Rod No.";
                    drToAdd["Col4"] = "Operation";
                    drToAdd["Col5"] = "Qty";

                    drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();

                    dtReport.Rows.Add(drToAdd);

                    foreach (DataRow drDetails in dsDetails.Tables[0].Rows)
                    {
                        drToAdd = dtReport.NewRow();
                        drToAdd.ItemArray = drHeader.ItemArray;

                        drToAdd["Description"] = strDescriptionInitializer;

                        drToAdd["Col1"] = drDetails["FMSNo"];
                        drToAdd["Col2"] = FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drDetails["FMSDate"])).ToShortDateString();
                        drToAdd["Col3"] = drDetails["IDNo"];
                        drToAdd["Col4"] = drDetails["OperationName"];
                        drToAdd["Col5"] = drDetails["Qty"];

                        dtReport.Rows.Add(drToAdd);
                    }

                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    dtReport.Rows.Add(drToAdd);
                }

                #endregion FMS Sheet


                #region Reel

                // Only reel details of Type 1 are read, the same type the FMS query excludes. The
                // quality-check number is joined on IDNo alone.
                strQueryToExecute = " Select R.CombinedVNo as RNo, R.VDate as RDate, FMS.CombinedVNo as FMSNo, FMS.VDate as FMSDate,  RD.IDNo, RD.Quantity," +
                                    " MstOperator.Name as OperatorName, QC.CombinedVNo as QCNo, MstOperation.Name as OperationName " +
                                    " From WDEtReel R " +
                                    " LEFT OUTER JOIN WDEtReelDetail RD ON RD.VID = R.ID " +
                                    " LEFT OUTER JOIN WDEtFMS FMS ON FMS.ID = R.FMSID " +
                                    " LEFT OUTER JOIN PayMstEmployee MstOperator ON MstOperator.ID = R.OperatorID " +
                                    " LEFT OUTER JOIN WDEtQualityChecking QC ON QC.IDNo = RD.IDNo " +
                                    " LEFT OUTER JOIN MstCommon MstOperation ON MstOperation.ID =  R.OperationID " +
                                    " Where RD.Type = 1 And RD.SOItemID = '" + FCAConvert.ToGuid(drHeader["ID"]) + "' " +
                                    " Order By RDate, RNo, IDNo ";

                strQueryToExecute = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.NonStandard, FCADBQueries.LANRERIAGetQuerySubType.NonStandard, ref strTableHeaders, strQueryToExecute);
                dsDetails = m_iUtilityDataAccess.GetData(strQueryToExecute, m_InfoCluster.CompanyInfo.Basic.DBName, strOutputParameter.ToArray());

                // Reel sections are numbered inside the loop below rather than before the query,
                // so an order with no reels uses up no number here.
                if (!FCAValidateData.IsNotValidDataSet(dsDetails))
                {
                    // Rows are sorted by reel date, reel number and ID number, not by operation. A
                    // new numbered section starts whenever OperationName differs from the previous
                    // row. For example, operations A, A, B, A give sections 07 A, 08 B and 09 A.
                    foreach (DataRow drDetails in dsDetails.Tables[0].Rows)
                    {
                        // strOperation restarts with each order line, so an order's first reel
                        // always opens a section of its own.
                        if (FCAConvert.ToString(drDetails["OperationName"]) != strOperation)
                        {
                            strDescriptionInitializer = k.ToString("D2") + ".Reel Detail - " +
                                                        FCAConvert.ToString(drDetails["OperationName"]);
                            // The counter advances once per operation change, so the following
                            // Weighment number depends on how many reel sections were opened.
                            k++;

                            strOperation = FCAConvert.ToString(drDetails["OperationName"]);

                            drToAdd = dtReport.NewRow();
                            drToAdd.ItemArray = drHeader.ItemArray;

                            drToAdd["Description"] = strDescriptionInitializer;

                            drToAdd["Col1"] = "Reel No";
                            drToAdd["Col2"] = "Date";
                            drToAdd["Col3"] = "FSM No.";
                            drToAdd["Col4"] = "Date";
                            drToAdd["Col5"] = "Rod No";
                            drToAdd["Col6"] = "QC No";
                            drToAdd["Col7"] = "Operator";
                            drToAdd["Col8"] = "Qty.";

                            drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                            drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();

                            dtReport.Rows.Add(drToAdd);
                        }

                        // Each reel detail row becomes one report row under the most recent Reel
                        // Detail caption.
                        drToAdd = dtReport.NewRow();
                        drToAdd.ItemArray = drHeader.ItemArray;

                        drToAdd["Description"] = strDescriptionInitializer;

                        drToAdd["Col1"] = drDetails["RNo"];
                        drToAdd["Col2"] = FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drDetails["RDate"])).ToShortDateString();
                        drToAdd["Col3"] = drDetails["FMSNo"];
                        drToAdd["Col4"] = FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drDetails["FMSDate"])).ToShortDateString();
                        drToAdd["Col5"] = drDetails["IDNo"];
                        drToAdd["Col6"] = drDetails["QCNo"];
                        drToAdd["Col7"] = drDetails["OperatorName"];
                        drToAdd["Col8"] = drDetails["Quantity"];

                        dtReport.Rows.Add(drToAdd);
                    }

                    // A single closing row follows all reel rows, carrying the Description of the
                    // last operation section. The sections before it get no closing row of their
                    // own.
                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    dtReport.Rows.Add(drToAdd);
                }

                #endregion Reel


                #region Weighment

                // Weighment takes the next number after the last Reel Detail section, or 07 when
                // no reel section was opened.
                strDescriptionInitializer = k.ToString("D2") + ".Weighment";
                k++;

                // Party, item and size are looked up through the order file line named by the
                // weighment's SOItemID. Rows are sorted by IDNo, then reel number.
                strQueryToExecute = " Select W.CombinedRealNo as ReelNo, W.IDNo, W.VDate as WDate, MstParty.Name as PartyName, MstItem.Name as ItemName, " +
                                    " MstItemSub.Name as SubItemName, W.GrossWeight, W.TareWeight " +
                                    " From WDEtWeighment W " +
                                    " LEFT OUTER JOIN EtOrderFileItems SODet ON SODet.ID = W.SOItemID " +
                                    " LEFT OUTER JOIN EtOrderFile SO ON SO.ID = SODet.OrderID " +
                                    " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = SO.PartyID " +
                                    " LEFT OUTER JOIN MstItem ON MstItem.ID = SODet.ItemID " +
                                    " LEFT OUTER JOIN MstItemSub ON MstItemSub.ID = SODet.SubItemID " +
                                    " Where W.SOItemID = '" + FCAConvert.ToGuid(drHeader["ID"]) +
                                    "'  Order By IDNo, ReelNo ";

                strQueryToExecute = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.NonStandard, FCADBQueries.LANRERIAGetQuerySubType.NonStandard, ref strTableHeaders, strQueryToExecute);
                dsDetails = m_iUtilityDataAccess.GetData(strQueryToExecute, m_InfoCluster.CompanyInfo.Basic.DBName, strOutputParameter.ToArray());

                // Weighment section is written only when the query result passes the validity
                // check.
                if (!FCAValidateData.IsNotValidDataSet(dsDetails))
                {
                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    drToAdd["Col1"] = "Reel No.";
                    drToAdd["Col2"] = "Rod No.";
                    drToAdd["Col3"] = "Date";
                    drToAdd["Col4"] = "Party";
                    drToAdd["Col5"] = "Item";
                    drToAdd["Col6"] = "Size";
                    drToAdd["Col7"] = "Gross";
                    drToAdd["Col8"] = "Tare";

                    drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();

                    dtReport.Rows.Add(drToAdd);

                    foreach (DataRow drDetails in dsDetails.Tables[0].Rows)
                    {
                        drToAdd = dtReport.NewRow();
                        drToAdd.ItemArray = drHeader.ItemArray;

                        drToAdd["Description"] = strDescriptionInitializer;

                        drToAdd["Col1"] = drDetails["ReelNo"];
                        // The column captioned "Rod No." holds the weighment's IDNo.
                        drToAdd["Col2"] = drDetails["IDNo"];
                        drToAdd["Col3"] = FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drDetails["WDate"])).ToShortDateString();
                        drToAdd["Col4"] = drDetails["PartyName"];
                        drToAdd["Col5"] = drDetails["ItemName"];
                        drToAdd["Col6"] = drDetails["SubItemName"];
                        // Gross and tare weights are copied as stored; no net weight is worked out
                        // here.
                        drToAdd["Col7"] = drDetails["GrossWeight"];
                        drToAdd["Col8"] = drDetails["TareWeight"];

                        dtReport.Rows.Add(drToAdd);
                    }

                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    dtReport.Rows.Add(drToAdd);
                }

                #endregion Weighment


                #region Dispatch

                // Dispatch is the last section for each order line and takes the highest number
                // used for it.
                strDescriptionInitializer = k.ToString("D2") + ".Dispatch";
                k++;

                // Delivery detail lines are tied to the order line through the linkage table, the
                // same way production orders are in the Job Card section. Only deliveries whose
                // VType equals FCAMenuMaster.EtDelivery are kept.
                strQueryToExecute = " Select D.CombinedVNo as DispNo, D.VDate as DispDate, MstParty.Name as PartyName, MstItem.Name as ItemName," +
                                    " MstItemSub.Name as SubItemName, DD.DocQty " +
                                    " From EtDeliveryDetail DD  " +
                                    " LEFT OUTER JOIN EtDelivery D ON D.ID = DD.DeliveryID " +
                                    " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = D.PartyID " +
                                    " LEFT OUTER JOIN MstItem ON MstItem.ID = DD.ItemID " +
                                    " LEFT OUTER JOIN MstItemSub ON MstItemSub.ID = DD.SubItemID " +
                                    " LEFT OUTER JOIN EtLinkage SOVsDisp ON SOVsDisp.DetailID = DD.ID " +
                                    " Where D.VType = " + (int) FCAMenuMaster.EtDelivery + " And SOVsDisp.OrderItemID = '" + FCAConvert.ToGuid(drHeader["ID"]) +
                                    "'  Order By DispDate, DispNo ";

                strQueryToExecute = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.NonStandard, FCADBQueries.LANRERIAGetQuerySubType.NonStandard, ref strTableHeaders, strQueryToExecute);
                dsDetails = m_iUtilityDataAccess.GetData(strQueryToExecute, m_InfoCluster.CompanyInfo.Basic.DBName, strOutputParameter.ToArray());

                // Dispatch section is written only for an accepted result, like every section
                // after Order Detail.
                if (!FCAValidateData.IsNotValidDataSet(dsDetails))
                {
                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    drToAdd["Col1"] = "V No.";
                    drToAdd["Col2"] = "Date";
                    drToAdd["Col3"] = "Party";
                    drToAdd["Col4"] = "Item";
                    drToAdd["Col5"] = "Size";
                    drToAdd["Col6"] = "Qty";

                    drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();

                    dtReport.Rows.Add(drToAdd);

                    foreach (DataRow drDetails in dsDetails.Tables[0].Rows)
                    {
                        drToAdd = dtReport.NewRow();
                        drToAdd.ItemArray = drHeader.ItemArray;

                        drToAdd["Description"] = strDescriptionInitializer;

                        drToAdd["Col1"] = drDetails["DispNo"];
                        drToAdd["Col2"] = FCAConvert.ToDateTimeFromString(FCAConvert.ToString(drDetails["DispDate"])).ToShortDateString();
                        drToAdd["Col3"] = drDetails["PartyName"];
                        drToAdd["Col4"] = drDetails["ItemName"];
                        drToAdd["Col5"] = drDetails["SubItemName"];
                        drToAdd["Col6"] = drDetails["DocQty"];

                        dtReport.Rows.Add(drToAdd);
                    }

                    // Closing row of the Dispatch section. After it the loop moves on to the next
                    // copied order line, which starts again at 01.
                    drToAdd = dtReport.NewRow();
                    drToAdd.ItemArray = drHeader.ItemArray;

                    drToAdd["Description"] = strDescriptionInitializer;

                    dtReport.Rows.Add(drToAdd);
                }

                #endregion Dispatch
            }
        }
    }
}
