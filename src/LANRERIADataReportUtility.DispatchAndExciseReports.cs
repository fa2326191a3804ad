/*
 * Reshapes report DataSets in place after their main query has run, with each method reading and
 * rewriting dsToModify.Tables[0]. The sales-order-versus-dispatch routine rebuilds the table into
 * one vertical block per order item. It runs two further queries, for dispatch details and for
 * signed stock totals, through m_iUtilityDataAccess with one shared item, sub-group or group
 * filter, and pivots attribute quantities into numbered Qty columns. The two register routines
 * turn per-row credits and debits into running opening, available-credit and closing balances
 * seeded from the first row. The carton routine stamps each row with the count of distinct cartons
 * sharing its route key. The production-register routine pivots size rows into SizeCol columns
 * under header and colour rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        #region Sales Order Vs Dispatch - Verticle Customize Function
        /// <summary>
        /// Replaces the rows of the first table with a block for each distinct order item ID. Each
        /// block holds a grey header row with attribute names in Qty1..QtyN, the order row, one row
        /// per dispatch detail, a Total Dispatch row, then Pending Dispatch, Stock and Balance
        /// rows. The order rows' attribute sequence fixes each item's Qty column positions, so
        /// every derived row lines up under its header. ReportParameters supplies the item filter
        /// and the SeparateDispRows switch.
        /// </summary>
        private void Customize_SalesOrderVsDispatchVerticle(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            //*** Add Row Format Column to Datatable
            AddRowFormatColumn(ref dsToModify);
            //*** Variable Declaration
            DataTable dtNew = dsToModify.Tables[0].Copy();
            // dtTrans is the same table object as dsToModify.Tables[0], so clearing it empties the
            // caller's result, while dtNew is the separate copy the loop reads from. The rows
            // built below write LANRERIARowStyle and LANRERIARowBackColor, so those columns must
            // exist by this point.
            DataTable dtTrans = dsToModify.Tables[0];
            dtTrans.Rows.Clear();
            DataRow drTrans = null;
            // For each order item ID, maps an attribute name to its 1-based Qty column number. It
            // is filled from the order rows and can grow when SeparateDispRows adds attributes
            // seen only on dispatches.
            Dictionary<Guid, Dictionary<string, int>> GroupResults = new Dictionary<Guid, Dictionary<string, int>>();
            String StrQuery = String.Empty;
            String WhereCon = String.Empty;
            String[] Params = null;
            List<string> ParamList = new List<string>();
            // Used first as the index of the next query parameter passed to CommaSeperatedIDs, and
            // reused later as the Qty column counter.
            int ListCnt = 0;
            CaltaNiaUtility.LANRERIADataReportParameterInfo m_ReportParameters_Id = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.OrderItemID);
            CaltaNiaUtility.LANRERIADataReportParameterInfo m_ReportParameters_SubGrp = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.OrderItemSubGroupID);
            CaltaNiaUtility.LANRERIADataReportParameterInfo m_ReportParameters_Grp = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.OrderItemGroupID);

            //*** Set Where Condition Values
            if (m_ReportParameters_Id.ListState == FCADataReportListStateEnum.CheckedList)
            {
                // Only one filter level applies, checked in the order item, sub-group, then group,
                // so a checked item list overrides any sub-group or group selection. The ID list
                // goes into ParamList and CommaSeperatedIDs gets parameter index ListCnt (0 here),
                // so the same WhereCon and ParamList serve both queries below.
                WhereCon = WhereCon + " And MstItem.ID IN (" + FCADBQueries.CommaSeperatedIDs(m_ReportParameters_Id.Value, ListCnt) + ") ";
                ParamList.Add(m_ReportParameters_Id.Value);
                ListCnt++;
            }
            else if (m_ReportParameters_SubGrp.ListState == FCADataReportListStateEnum.CheckedList)
            {
                WhereCon = WhereCon + " And MstItemSubGroup.ID IN (" + FCADBQueries.CommaSeperatedIDs(m_ReportParameters_SubGrp.Value, ListCnt) + ") ";
                ParamList.Add(m_ReportParameters_SubGrp.Value);
                ListCnt++;
            }
            else if (m_ReportParameters_Grp.ListState == FCADataReportListStateEnum.CheckedList)
            {
                WhereCon = WhereCon + " And MstItemGroup.ID IN (" + FCADBQueries.CommaSeperatedIDs(m_ReportParameters_Grp.Value, ListCnt) + ") ";
                ParamList.Add(m_ReportParameters_Grp.Value);
                ListCnt++;
            }

            //*** Get Dispatch Data
            StrQuery = " Select DD.ID, SOVsDisp.OrderItemID, D.CombinedVNo as DispNo, D.VDate as DispDate, "
                     + " MD.MultiDetValue1 + (Case When ISNULL(MD.MultiDetValue2,'') <> '' then '/' + MD.MultiDetValue2 Else '' End) as MDAttributeName, "
                     + " MD.DocQty as MDQty, DD.DocQty as DDQty"
                     + " From EtDelivery D "
                     + " LEFT OUTER JOIN EtDeliveryDetail DD ON DD.DeliveryID = D.ID "
                     + " LEFT OUTER JOIN MstItem ON MstItem.ID = DD.ItemID "
                     + " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID "
                     + " LEFT OUTER JOIN MstItemGroup ON MstItemGroup.ID = MstItemSubGroup.GroupID "
                     + " LEFT OUTER JOIN EtDocumentMultiDetail MD ON MD.DocDetailID = DD.ID "
                     + " LEFT OUTER JOIN EtLinkage SOVsDisp ON SOVsDisp.DetailID = DD.ID "
                     + " Where DD.VType = " + (int)FCAMenuMaster.SalesDeliveryNote + " And SOVsDisp.OrderItemID IS NOT NULL " + WhereCon;

            // The report type, subtype and built SQL go to GetQuery, and its result replaces
            // StrQuery. Params is passed by ref and is shared with the stock query.
            StrQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.FCA_DATA_REPORT, FCADBQueries.LANRERIAGetQuerySubType.FCA_DATA_REPORT_SOVERSUS_VERSAND_DISPATCH, ref Params, StrQuery);
            // Yields a row for each multi-detail entry of each sales delivery detail linked to an
            // order item, so one dispatch detail ID (DD.ID) can repeat once per attribute. The
            // dispatch loop below depends on that shape.
            DataSet dsDispatch = m_iUtilityDataAccess.GetData(StrQuery, m_InfoCluster.CompanyInfo.Basic.DBName, ParamList.ToArray());

            //*** Get Stock Data
            StrQuery = " Select MstItem.Name as ItemName, STMD.MultiDetValue1 + (Case When ISNULL(STMD.MultiDetValue2,'') <> '' then '/' + STMD.MultiDetValue2 Else '' End) as MDAttributeName, "
                     + " A1.Name + (Case When ISNULL(A2.Name,'') <> '' then ' - ' + A2.Name Else '' End) + (Case When ISNULL(A3.Name,'') <> '' then ' - ' + A3.Name Else '' End) "
                     + " + (Case When ISNULL(A4.Name,'') <> '' then ' - ' + A4.Name Else '' End) + (Case When ISNULL(A5.Name,'') <> '' then ' - ' + A5.Name Else '' End) "
                     + " + (Case When ISNULL(A6.Name,'') <> '' then ' - ' + A6.Name Else '' End) + (Case When ISNULL(A7.Name,'') <> '' then ' - ' + A7.Name Else '' End) "
                     + " + (Case When ISNULL(A8.Name,'') <> '' then ' - ' + A8.Name Else '' End) + (Case When ISNULL(A9.Name,'') <> '' then ' - ' + A9.Name Else '' End) "
                     + " + (Case When ISNULL(A10.Name,'') <> '' then ' - ' + A10.Name Else '' End) as AttributeName, "
                     + " Sum(Case When ST.RITag = 0 then STMD.StkQty Else -STMD.StkQty End) as StkQty "
                     + " From EtStockTransMultiDetail STMD "
                     + " LEFT OUTER JOIN EtStockTransFile ST ON ST.ID = STMD.StockTransID "
                     + " LEFT OUTER JOIN MstItemAttribute A1 ON A1.ID = ST.SubDetAttribID1 "
                     + " LEFT OUTER JOIN MstItemAttribute A2 ON A2.ID = ST.SubDetAttribID2 "
                     + " LEFT OUTER JOIN MstItemAttribute A3 ON A3.ID = ST.SubDetAttribID3 "
                     + " LEFT OUTER JOIN MstItemAttribute A4 ON A4.ID = ST.SubDetAttribID4 "
                     + " LEFT OUTER JOIN MstItemAttribute A5 ON A5.ID = ST.SubDetAttribID5 "
                     + " LEFT OUTER JOIN MstItemAttribute A6 ON A6.ID = ST.SubDetAttribID6 "
                     + " LEFT OUTER JOIN MstItemAttribute A7 ON A7.ID = ST.SubDetAttribID7 "
                     + " LEFT OUTER JOIN MstItemAttribute A8 ON A8.ID = ST.SubDetAttribID8 "
                     + " LEFT OUTER JOIN MstItemAttribute A9 ON A9.ID = ST.SubDetAttribID9 "
                     + " LEFT OUTER JOIN MstItemAttribute A10 ON A10.ID = ST.SubDetAttribID10 "
                     + " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID "
                     + " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID "
                     + " LEFT OUTER JOIN MstItemGroup ON MstItemGroup.ID = MstItemSubGroup.GroupID "
                     + " Where 1=1 " + WhereCon
                     + " Group By MstItem.Name, STMD.MultiDetValue1 + (Case When ISNULL(STMD.MultiDetValue2,'') <> '' then '/' + STMD.MultiDetValue2 Else '' End), "
                     + " A1.Name + (Case When ISNULL(A2.Name,'') <> '' then ' - ' + A2.Name Else '' End) + (Case When ISNULL(A3.Name,'') <> '' then ' - ' + A3.Name Else '' End) "
                     + " + (Case When ISNULL(A4.Name,'') <> '' then ' - ' + A4.Name Else '' End) + (Case When ISNULL(A5.Name,'') <> '' then ' - ' + A5.Name Else '' End) "
                     + " + (Case When ISNULL(A6.Name,'') <> '' then ' - ' + A6.Name Else '' End) + (Case When ISNULL(A7.Name,'') <> '' then ' - ' + A7.Name Else '' End) "
                     + " + (Case When ISNULL(A8.Name,'') <> '' then ' - ' + A8.Name Else '' End) + (Case When ISNULL(A9.Name,'') <> '' then ' - ' + A9.Name Else '' End) "
                     + " + (Case When ISNULL(A10.Name,'') <> '' then ' - ' + A10.Name Else '' End) ";

            // Stock is summed per item name, multi-detail attribute text and joined attribute
            // chain, counting rows with RITag 0 as positive and all others as negative. It is
            // matched back to order items by those three texts, not by ID.
            StrQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.FCA_DATA_REPORT, FCADBQueries.LANRERIAGetQuerySubType.FCA_DATA_REPORT_SOVERSUS_VERSAND_DISPATCH, ref Params, StrQuery);
            // Uses the same ParamList as the dispatch query because both queries embed the same
            // WhereCon.
            DataSet dsStock = m_iUtilityDataAccess.GetData(StrQuery, m_InfoCluster.CompanyInfo.Basic.DBName, ParamList.ToArray());

            DataRow drTotal, drDispatch, drPending, drStock, drBalance;
            // An order item can appear in dtNew once per attribute. Only its first occurrence
            // builds the block, pulling all of that item's rows with Select; GroupResults marks it
            // as done.
            foreach (DataRow dr in dtNew.Rows)
            {
                Guid OrdItemID = FCAConvert.ToGuid(dr["ID"]);
                if (!GroupResults.ContainsKey(OrdItemID))
                {
                    GroupResults.Add(OrdItemID, new Dictionary<string, int>());
                    // The matched rows keep their dtNew order, and that order sets the Qty column
                    // numbering.
                    DataRow[] drAttribs = dtNew.Select("ID = '" + OrdItemID + "'");
                    //*** Copy Item Details
                    drTrans = dtTrans.NewRow();
                    // The header row stores the Bold enum as an integer and LightGray as an ARGB
                    // int, so it renders as a bold grey caption. Its Qty cells receive attribute
                    // names in the loop below.
                    drTrans["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    drTrans["LANRERIARowBackColor"] = System.Drawing.Color.LightGray.ToArgb();
                    drTrans["ItemName"] = dr["ItemName"];
                    dtTrans.Rows.Add(drTrans);

                    //*** Order Row
                    drDispatch = dtTrans.NewRow();
                    // The order row starts as a full copy of the item's first source row,
                    // including the SOQty and AttributeName values that the Pending and Stock
                    // steps read.
                    drDispatch.ItemArray = dr.ItemArray;
                    drDispatch["ItemName"] = dr["ItemName"];
                    dtTrans.Rows.Add(drDispatch);

                    // Qty column numbering restarts at 1 for each item.
                    ListCnt = 1;
                    bool HasPending = false;
                    //*** Copy Qty Details
                    foreach (DataRow drInner in drAttribs)
                    {
                        // Example: order rows with attributes Red/S then Red/M put Red/S in Qty1
                        // and Red/M in Qty2, with the names on the header row and the ordered
                        // MDQty on the order row.
                        drTrans["Qty" + ListCnt] = drInner["MDAttributeName"];
                        drDispatch["Qty" + ListCnt] = drInner["MDQty"];
                        // The item shows Pending if any of its attribute rows is Pending,
                        // otherwise Clear.
                        if (FCAConvert.ToString(drInner["Status"]) == "Pending")
                        {
                            HasPending = true;
                        }
                        // Dictionary.Add throws if two order rows of one item carry the same
                        // attribute name, so attribute names must be unique per item.
                        GroupResults[OrdItemID].Add(FCAConvert.ToString(drInner["MDAttributeName"]), ListCnt);
                        ListCnt++;
                    }
                    drDispatch["Status"] = (HasPending == true) ? "Pending" : "Clear";

                    //*** Total Row
                    drTotal = dtTrans.NewRow();
                    // Accumulates SOQty once per distinct dispatch detail and each Qty column from
                    // the attribute quantities.
                    drTotal["Description"] = "Total Dispatch";
                    drTotal["ItemName"] = dr["ItemName"];
                    drTotal["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();

                    // The Total row joins the table only when dispatch rows exist for this item.
                    // Without them it stays detached, and Pending is computed against its unset
                    // cells.
                    if (!FCAValidateData.IsNotValidDataSet(dsDispatch))
                    {
                        drAttribs = dsDispatch.Tables[0].Select("OrderItemID = '" + OrdItemID + "'");
                        if (drAttribs != null && drAttribs.Length > 0)
                        {
                            //*** Calculate Dispatch To Date
                            Dictionary<Guid, DataRow> dspRow = new Dictionary<Guid, DataRow>();
                            // Maps a dispatch detail ID to its report row, so repeated query rows
                            // for the same detail add to one row instead of creating new ones.
                            foreach (DataRow drDsp in drAttribs)
                            {
                                Guid DispID = FCAConvert.ToGuid(drDsp["ID"]);
                                // DDQty is copied and added to the total only on the first
                                // sighting of a detail ID, because the join repeats it for every
                                // attribute row. SONo, SODate and SOQty carry the dispatch number,
                                // date and quantity so dispatch rows share the order row's
                                // columns.
                                if (!dspRow.ContainsKey(DispID))
                                {
                                    //*** Copy Dispatch Details
                                    DataRow drDispRow = dtTrans.NewRow();
                                    drDispRow["Description"] = "Dispatch";
                                    drDispRow["SONo"] = drDsp["DispNo"];
                                    drDispRow["SODate"] = drDsp["DispDate"];
                                    drDispRow["SOQty"] = drDsp["DDQty"];
                                    drDispRow["ItemName"] = dr["ItemName"];
                                    drTotal["SOQty"] = FCAConvert.ToDouble(drTotal["SOQty"]) + FCAConvert.ToDouble(drDsp["DDQty"]);
                                    dtTrans.Rows.Add(drDispRow);
                                    dspRow.Add(DispID, drDispRow);
                                }
                                // Zero attribute quantities are skipped. A known attribute adds to
                                // its existing column on both the dispatch row and the total.
                                if (FCAConvert.ToDouble(drDsp["MDQty"]) != 0)
                                {
                                    string AttributeName = FCAConvert.ToString(drDsp["MDAttributeName"]);
                                    if (GroupResults[OrdItemID].ContainsKey(AttributeName))
                                    {
                                        dspRow[DispID]["Qty" + GroupResults[OrdItemID][AttributeName]] = FCAConvert.ToDouble(dspRow[DispID]["Qty" + GroupResults[OrdItemID][AttributeName]]) + FCAConvert.ToDouble(drDsp["MDQty"]);
                                        drTotal["Qty" + GroupResults[OrdItemID][AttributeName]] = FCAConvert.ToDouble(drTotal["Qty" + GroupResults[OrdItemID][AttributeName]]) + FCAConvert.ToDouble(drDsp["MDQty"]);
                                    }
                                    else if (FCAConvert.ToInt32(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.SeparateDispRows)) != 0)
                                    {
                                        // With SeparateDispRows set, an attribute not on the order
                                        // gets the next free column. Example: with Qty1 and Qty2
                                        // taken, Count is 2, so it becomes Qty3. It is named on
                                        // the header and registered, so later rows for it take the
                                        // branch above. Without the switch, its quantity goes into
                                        // no Qty column.
                                        int ParentQty = GroupResults[OrdItemID].Count + 1;
                                        drTrans["Qty" + ParentQty] = AttributeName;
                                        GroupResults[OrdItemID].Add(AttributeName, ParentQty);
                                        dspRow[DispID]["Qty" + ParentQty] = drDsp["MDQty"];
                                        drTotal["Qty" + ParentQty] = FCAConvert.ToDouble(drTotal["Qty" + ParentQty]) + FCAConvert.ToDouble(drDsp["MDQty"]);
                                    }
                                }
                            }
                            // Added only after all dispatch rows, so the total follows them in the
                            // output.
                            dtTrans.Rows.Add(drTotal);
                        }
                    }

                    //*** Pending Row
                    drPending = dtTrans.NewRow();
                    drPending["Description"] = "Pending Dispatch";
                    drPending["ItemName"] = dr["ItemName"];
                    drPending["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    // Pending is ordered minus dispatched, for SOQty and for each mapped Qty
                    // column. Example: Qty1 ordered 10 with 4 dispatched gives 6.
                    drPending["SOQty"] = FCAConvert.ToDouble(drDispatch["SOQty"]) - FCAConvert.ToDouble(drTotal["SOQty"]);
                    foreach (string AttributeName in GroupResults[OrdItemID].Keys)
                    {
                        drPending["Qty" + GroupResults[OrdItemID][AttributeName]] = FCAConvert.ToDouble(drDispatch["Qty" + GroupResults[OrdItemID][AttributeName]]) - FCAConvert.ToDouble(drTotal["Qty" + GroupResults[OrdItemID][AttributeName]]);
                    }
                    dtTrans.Rows.Add(drPending);

                    //*** Stock Row
                    drStock = dtTrans.NewRow();
                    drStock["Description"] = "Stock";
                    drStock["ItemName"] = dr["ItemName"];
                    drStock["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    // The row is added before its cells are filled; cells of a row already in the
                    // table can still be set, so its position in the output does not change.
                    dtTrans.Rows.Add(drStock);

                    if (!FCAValidateData.IsNotValidDataSet(dsStock))
                    {
                        foreach (string AttributeName in GroupResults[OrdItemID].Keys)
                        {
                            // Single quotes are doubled so names containing an apostrophe stay
                            // valid inside DataTable.Select literals. Stock is matched on the
                            // order row's item name and attribute chain plus each mapped
                            // attribute. Only the first match's StkQty is used, and columns with
                            // no match stay unset.
                            drAttribs = dsStock.Tables[0].Select("ItemName = '" + Convert.ToString(drDispatch["ItemName"]).Replace("'", "''") + "' "
                                                                + " And AttributeName = '" + Convert.ToString(drDispatch["AttributeName"]).Replace("'", "''") + "' "
                                                                + " And MDAttributeName = '" + AttributeName.Replace("'", "''") + "'");
                            if (drAttribs != null && drAttribs.Length > 0)
                            {
                                drStock["Qty" + GroupResults[OrdItemID][AttributeName]] = drAttribs[0]["StkQty"];
                            }
                        }
                    }

                    //*** Balance Row
                    drBalance = dtTrans.NewRow();
                    drBalance["Description"] = "Balance";
                    drBalance["ItemName"] = dr["ItemName"];
                    drBalance["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                    foreach (string AttributeName in GroupResults[OrdItemID].Keys)
                    {
                        // Balance is pending minus stock for each mapped Qty column; pending 6
                        // with 4 in stock gives 2. SOQty is not set on this row.
                        drBalance["Qty" + GroupResults[OrdItemID][AttributeName]] = FCAConvert.ToDouble(drPending["Qty" + GroupResults[OrdItemID][AttributeName]]) - FCAConvert.ToDouble(drStock["Qty" + GroupResults[OrdItemID][AttributeName]]);
                    }
                    dtTrans.Rows.Add(drBalance);
                }
            }
        }
        #endregion

        #region RG23APartII - Customize Function
        /// <summary>
        /// Turns per-row credits and debits for six duty heads into running balances in row order,
        /// seeded from the first row's Opening columns. Rows must already be in the order the
        /// register is meant to run in.
        /// </summary>
        private void Customize_RG23APartII(ref DataSet dsToModify)
        {
            // Returns without changes when the helper reports the dataset as not valid.
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
                return;
            //*** Variable declaration.
            double dblOpeningBED = 0, dblOpeningAED = 0, dblOpeningCVD = 0, dblOpeningSerTax = 0, dblOpeningEDU = 0, dblOpeningSCess = 0;
            double dblClosingBED = 0, dblClosingAED = 0, dblClosingCVD = 0, dblClosingSerTax = 0, dblClosingEDU = 0, dblClosingSCess = 0;

            // Only the first row's opening values are read. Every later row's Opening columns are
            // overwritten with the previous row's closing.
            dblOpeningBED = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["BED_Opening"]);
            dblOpeningAED = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["AED_Opening"]);
            dblOpeningCVD = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["CVD_Opening"]);
            dblOpeningSerTax = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["ServiceTax_Opening"]);
            dblOpeningEDU = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["EDU_Opening"]);
            dblOpeningSCess = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["SCess_Opening"]);

            // For each head, Opening is the carried balance, Available Credit is opening plus
            // credit, and Closing is opening plus credit minus debit; the closing becomes the next
            // row's opening. Example: opening 100, credit 50, debit 30 gives available 150 and
            // closing 120, and the next row opens at 120.
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                //*** Set Opening Values.
                dr["BED_Opening"] = dblOpeningBED;
                dr["AED_Opening"] = dblOpeningAED;
                dr["CVD_Opening"] = dblOpeningCVD;
                dr["ServiceTax_Opening"] = dblOpeningSerTax;
                dr["EDU_Opening"] = dblOpeningEDU;
                dr["SCess_Opening"] = dblOpeningSCess;

                //*** Calculate Closings
                dblClosingBED = dblOpeningBED + FCAConvert.ToDouble(dr["BED_Credit"]) - FCAConvert.ToDouble(dr["BED_Debit"]);
                dblClosingAED = dblOpeningAED + FCAConvert.ToDouble(dr["AED_Credit"]) - FCAConvert.ToDouble(dr["AED_Debit"]);
                dblClosingCVD = dblOpeningCVD + FCAConvert.ToDouble(dr["CVD_Credit"]) - FCAConvert.ToDouble(dr["CVD_Debit"]);
                dblClosingSerTax = dblOpeningSerTax + FCAConvert.ToDouble(dr["ServiceTax_Credit"]) - FCAConvert.ToDouble(dr["ServiceTax_Debit"]);
                dblClosingEDU = dblOpeningEDU + FCAConvert.ToDouble(dr["EDU_Credit"]) - FCAConvert.ToDouble(dr["EDU_Debit"]);
                dblClosingSCess = dblOpeningSCess + FCAConvert.ToDouble(dr["SCess_Credit"]) - FCAConvert.ToDouble(dr["SCess_Debit"]);

                //*** set Available Credit.
                dr["BED_AvailableCredit"] = dblOpeningBED + FCAConvert.ToDouble(dr["BED_Credit"]);
                dr["AED_AvailableCredit"] = dblOpeningAED + FCAConvert.ToDouble(dr["AED_Credit"]);
                dr["CVD_AvailableCredit"] = dblOpeningCVD + FCAConvert.ToDouble(dr["CVD_Credit"]);
                dr["ServiceTax_AvailableCredit"] = dblOpeningSerTax + FCAConvert.ToDouble(dr["ServiceTax_Credit"]);
                dr["EDU_AvailableCredit"] = dblOpeningEDU + FCAConvert.ToDouble(dr["EDU_Credit"]);
                dr["SCess_AvailableCredit"] = dblOpeningSCess + FCAConvert.ToDouble(dr["SCess_Credit"]);

                //*** Set Closings
                dr["BED_Closing"] = dblClosingBED;
                dr["AED_Closing"] = dblClosingAED;
                dr["CVD_Closing"] = dblClosingCVD;
                dr["ServiceTax_Closing"] = dblClosingSerTax;
                dr["EDU_Closing"] = dblClosingEDU;
                dr["SCess_Closing"] = dblClosingSCess;

                //*** Set Opening for next row
                dblOpeningBED = dblClosingBED;
                dblOpeningAED = dblClosingAED;
                dblOpeningCVD = dblClosingCVD;
                dblOpeningSerTax = dblClosingSerTax;
                dblOpeningEDU = dblClosingEDU;
                dblOpeningSCess = dblClosingSCess;
            }
        }
        #endregion

        #region RG23CPartII - Customize Function
        /// <summary>
        /// Runs the same running-balance pass as the RG23A Part II routine, for four heads (BED,
        /// EDU, SCess, AED) instead of six.
        /// </summary>
        private void Customize_RG23CPartII(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
                return;
            //*** Variable declaration.
            double dblOpeningBED = 0, dblOpeningAED = 0, dblOpeningEDU = 0, dblOpeningSCess = 0;
            double dblClosingBED = 0, dblClosingAED = 0, dblClosingEDU = 0, dblClosingSCess = 0;

            // Seeds the four carried balances from the first row only.
            dblOpeningBED = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["BED_Opening"]);
            dblOpeningEDU = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["EDU_Opening"]);
            dblOpeningSCess = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["SCess_Opening"]);
            dblOpeningAED = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["AED_Opening"]);

            // Example: BED opening 0, and row one with credit 40 and debit 0 closes at 40. Row
            // two, with credit 0 and debit 15, opens at 40, shows available 40 and closes at 25.
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                //*** Set Opening Values.
                dr["BED_Opening"] = dblOpeningBED;
                dr["EDU_Opening"] = dblOpeningEDU;
                dr["SCess_Opening"] = dblOpeningSCess;
                dr["AED_Opening"] = dblOpeningAED;

                //*** Calculate Closings
                dblClosingBED = dblOpeningBED + FCAConvert.ToDouble(dr["BED_Credit"]) - FCAConvert.ToDouble(dr["BED_Debit"]);
                dblClosingEDU = dblOpeningEDU + FCAConvert.ToDouble(dr["EDU_Credit"]) - FCAConvert.ToDouble(dr["EDU_Debit"]);
                dblClosingSCess = dblOpeningSCess + FCAConvert.ToDouble(dr["SCess_Credit"]) - FCAConvert.ToDouble(dr["SCess_Debit"]);
                dblClosingAED = dblOpeningAED + FCAConvert.ToDouble(dr["AED_Credit"]) - FCAConvert.ToDouble(dr["AED_Debit"]);

                //*** set Available Credit.
                dr["BED_AvailableCredit"] = dblOpeningBED + FCAConvert.ToDouble(dr["BED_Credit"]);
                dr["EDU_AvailableCredit"] = dblOpeningEDU + FCAConvert.ToDouble(dr["EDU_Credit"]);
                dr["SCess_AvailableCredit"] = dblOpeningSCess + FCAConvert.ToDouble(dr["SCess_Credit"]);
                dr["AED_AvailableCredit"] = dblOpeningAED + FCAConvert.ToDouble(dr["AED_Credit"]);

                //*** Set Closings
                dr["BED_Closing"] = dblClosingBED;
                dr["EDU_Closing"] = dblClosingEDU;
                dr["SCess_Closing"] = dblClosingSCess;
                dr["AED_Closing"] = dblClosingAED;

                //*** Set Opening for next row
                dblOpeningBED = dblClosingBED;
                dblOpeningEDU = dblClosingEDU;
                dblOpeningSCess = dblClosingSCess;
                dblOpeningAED = dblClosingAED;
            }
        }
        #endregion

        #region Carton In Transit - Customize Function
        /// <summary>
        /// Writes into CartonCount, on every row, the number of distinct carton numbers among rows
        /// that share division, branch, godown, transporter, destination branch and destination
        /// godown.
        /// </summary>
        private void Customize_CartonInTransit(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
                return;
            //*** Variable decalration
            string Key = string.Empty;
            string CartonNo = string.Empty;
            Dictionary<string, List<string>> SummRows = new Dictionary<string, List<string>>();
            //*** Get Carton Count
            foreach (DataRow drData in dsToModify.Tables[0].Rows)
            {
                // Joins the six IDs as Guid strings separated by '|', so each route combination
                // forms one group.
                Key = FCAConvert.ToGuid(drData["DivisionID"]) + "|" + FCAConvert.ToGuid(drData["BranchID"]) + "|" + FCAConvert.ToGuid(drData["GodownID"]) + "|"
                    + FCAConvert.ToGuid(drData["TransporterID"]) + "|" + FCAConvert.ToGuid(drData["ToBranchID"]) + "|" + FCAConvert.ToGuid(drData["ToGodownID"]);
                CartonNo = FCAConvert.ToString(drData["CartonNo"]);
                if (!SummRows.ContainsKey(Key))
                {
                    SummRows.Add(Key, new System.Collections.Generic.List<string>());
                }
                // Duplicate carton numbers within a group count once. Example: rows with C1, C1
                // and C2 on one key give a count of 2.
                if (!SummRows[Key].Contains(CartonNo))
                {
                    SummRows[Key].Add(CartonNo);
                }
            }
            //*** Add Carton Count to Datatable
            foreach (DataRow drData in dsToModify.Tables[0].Rows)
            {
                // The key is rebuilt exactly as in the first pass, so every row finds its group
                // and every row of a group gets the same count.
                Key = FCAConvert.ToGuid(drData["DivisionID"]) + "|" + FCAConvert.ToGuid(drData["BranchID"]) + "|" + FCAConvert.ToGuid(drData["GodownID"]) + "|"
                    + FCAConvert.ToGuid(drData["TransporterID"]) + "|" + FCAConvert.ToGuid(drData["ToBranchID"]) + "|" + FCAConvert.ToGuid(drData["ToGodownID"]);
                if (SummRows.ContainsKey(Key))
                {
                    drData["CartonCount"] = SummRows[Key].Count;
                }
            }
        }
        #endregion

        #region Garment RI Based Production Register - Customize Function
        /// <summary>
        /// Rebuilds the first table with one primary row per DetailID, whose SizeCol{Sequence}
        /// cells hold size names, followed by one row per colour whose SizeCol{Sequence} cells hold
        /// summed quantities. A new primary or colour row starts whenever DetailID or ColorID
        /// differs from the previous source row, so rows must arrive grouped by detail and then by
        /// colour.
        /// </summary>
        private void Customize_GarRIBasedProdutionRegister(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
                return;

            // The copy holds the old rows to read from, while the original table keeps its schema
            // and is emptied and refilled.
            DataTable dtOld = dsToModify.Tables[0].Copy();
            dsToModify.Tables[0].Clear();
            DataRow drPrimary = null, drChild = null;
            Guid LastDetailID = Guid.Empty, LastColorID = Guid.Empty;
            foreach (DataRow dr in dtOld.Rows)
            {
                if (FCAConvert.ToGuid(dr["DetailID"]) != LastDetailID)
                {
                    LastDetailID = FCAConvert.ToGuid(dr["DetailID"]);
                    drPrimary = dsToModify.Tables[0].NewRow();
                    drPrimary.ItemArray = dr.ItemArray;
                    // The primary row copies the detail's first row with colour, colour-wise
                    // quantity and row total cleared, because it acts as the size header rather
                    // than a colour line. ParentColorWiseQty is cleared only when that column
                    // exists.
                    drPrimary["ColorName"] = DBNull.Value;
                    if (dtOld.Columns.Contains("ParentColorWiseQty"))
                    { 
                        drPrimary["ParentColorWiseQty"] = DBNull.Value;
                    }
                    drPrimary["RowTotal"] = DBNull.Value;
                    dsToModify.Tables[0].Rows.Add(drPrimary);
                    // Resetting the colour makes the first colour under each new detail start its
                    // own row, even if it matches the previous detail's last colour.
                    LastColorID = Guid.Empty;
                }
                int Sequence = FCAConvert.ToInt32(dr["Sequence"]);
                // Every source row writes its size name into the primary row at its Sequence
                // position. Example: Sequence 2 with size M sets SizeCol2 to M.
                drPrimary["SizeCol" + Sequence] = dr["SizeName"];
                if (FCAConvert.ToGuid(dr["ColorID"]) != LastColorID)
                {
                    LastColorID = FCAConvert.ToGuid(dr["ColorID"]);
                    drChild = dsToModify.Tables[0].NewRow();
                    // A colour row begins as a copy of the source row that introduced that colour.
                    drChild.ItemArray = dr.ItemArray;
                    dsToModify.Tables[0].Rows.Add(drChild);
                }
                // Quantities for the same colour and size add onto the colour row's current
                // SizeCol{Sequence} value. Example: two Red rows at Sequence 1 with Qty 5 and 3
                // add 8 to SizeCol1.
                drChild["SizeCol" + Sequence] = FCAConvert.ToDouble(drChild["SizeCol" + Sequence]) + FCAConvert.ToDouble(dr["Qty"]);
            }
        }
        #endregion        
    }
}
