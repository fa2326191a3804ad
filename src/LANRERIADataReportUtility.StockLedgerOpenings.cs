/*
 * Builds the "Opening" rows that start two stock ledger reports: one grouped by vendor party and
 * one grouped by item, sub item or lot. Each method reads its filters from the report parameters
 * and builds a where clause with numbered placeholders. The matching values go into keyValue in
 * the same order. It then picks a grouped query by the "show report with" value and sums signed
 * stock before the from date. The text goes through FCADBQueries.GetQuery and
 * m_iUtilityDataAccess.GetData, and one new row per result group is appended to the first table of
 * dsToModify before UpdateDataset is called. Both methods read the branch count and database name
 * from m_InfoCluster, and the where clause must be complete before the query text that embeds it
 * is built.
 */
using System;
using System.Collections.Generic;
using System.Data;

using CaltaNiaUtility;


namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Adds opening rows for the vendor stock ledger, grouped by party and, depending on the
        /// report type, by item and one or two sub-detail attributes; with no valid result it
        /// leaves dsToModify as it was.
        /// </summary>
        private void InsertOpeningRow_ServiceInwardVendorStockLedger(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            // Opening rows are added to this first table, and the same table is handed back to
            // UpdateDataset at the end.
            DataTable FDataTable = dsToModify.Tables[0];

            Guid FOpeningRowID = Guid.Empty;

            // Each parameter info supplies the Value, Visible, ListState or SelectedItemCount that
            // decides below whether its filter is added to the where clause.
            LANRERIADataReportParameterInfo FPBranchID = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchID);
            LANRERIADataReportParameterInfo FPDivisionID = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.DivisionID);
            LANRERIADataReportParameterInfo FPGodownID = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.GodownID);
            LANRERIADataReportParameterInfo FPItemGroup = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PItemGroup);
            LANRERIADataReportParameterInfo FPItemCategory = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PItemCategory);
            LANRERIADataReportParameterInfo FPItemName = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemName);
            LANRERIADataReportParameterInfo FPSubItemName = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.SubItemName);
            LANRERIADataReportParameterInfo FPPartyName = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PartyName);
            LANRERIADataReportParameterInfo FPShowReportWith = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PShowReportWith);
            // The from date is both the cutoff for the opening sums and the date written on every
            // opening row.
            DateTime DFromDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.FromDate));
            // whereClause, keyValue and keyCount move together: each filter passes the current
            // keyCount to CommaSeperatedIDs, then adds its value and increments. So the value of
            // the n-th applied filter sits at index n of the array given to GetData. For example,
            // if the branch filter is skipped and division and godown apply, division uses index 0
            // and godown index 1.
            string whereClause = string.Empty;
            List<string> keyValue = new List<string>();
            int keyCount = 0;

            #region Where Clause

            // The branch condition is added only when the selection does not cover every branch of
            // the company; when the counts are equal, all branches are included with no condition.
            if (FPBranchID.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                whereClause += " And ST.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(FPBranchID.Value, keyCount) + ") ";
                keyValue.Add(FPBranchID.Value);
                keyCount += 1;
            }

            // Division and godown filters depend on the parameter being visible, not on its list
            // state.
            if (FPDivisionID.Visible)
            {
                whereClause += " And ST.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(FPDivisionID.Value, keyCount) + ") ";
                keyValue.Add(FPDivisionID.Value);
                keyCount += 1;
            }

            if (FPGodownID.Visible)
            {
                whereClause += " And ST.GodownID IN (" + FCADBQueries.CommaSeperatedIDs(FPGodownID.Value, keyCount) + ") ";
                keyValue.Add(FPGodownID.Value);
                keyCount += 1;
            }

            // The item-level filters exclude each other: a selected item list wins over category,
            // and category wins over group, so only one of the three conditions is ever added. The
            // group branch checks visibility alone.
            if (FPItemName.ListState != LANRERIADataReportListStateEnum.ExcludeAll)
            {
                whereClause += " And ST.ItemID IN (" + FCADBQueries.CommaSeperatedIDs(FPItemName.Value, keyCount) + ") ";
                keyValue.Add(FPItemName.Value);
                keyCount += 1;
            }
            else if (FPItemCategory.Visible && FPItemCategory.ListState != LANRERIADataReportListStateEnum.ExcludeAll)
            {
                // These conditions use MstItem and MstItemSubGroup, so every query below must keep
                // those joins even when it does not select item columns.
                whereClause += " And MstItem.SubGroupID IN (" + FCADBQueries.CommaSeperatedIDs(FPItemCategory.Value, keyCount) + ") ";
                keyValue.Add(FPItemCategory.Value);
                keyCount += 1;
            }
            else if (FPItemGroup.Visible)
            {
                whereClause += " And MstItemSubGroup.GroupID IN (" + FCADBQueries.CommaSeperatedIDs(FPItemGroup.Value, keyCount) + ") ";
                keyValue.Add(FPItemGroup.Value);
                keyCount += 1;
            }

            // The sub item filter is checked separately, so it can combine with whichever
            // item-level condition was chosen.
            if (FPSubItemName.ListState != LANRERIADataReportListStateEnum.ExcludeAll)
            {
                whereClause += " And ST.SubItemID IN (" + FCADBQueries.CommaSeperatedIDs(FPSubItemName.Value, keyCount) + ") ";
                keyValue.Add(FPSubItemName.Value);
                keyCount += 1;
            }

            // The party filter adds a condition only when the party list state is not ExcludeAll.
            if (FPPartyName.ListState != LANRERIADataReportListStateEnum.ExcludeAll)
            {
                whereClause += " And ST.PartyID IN (" + FCADBQueries.CommaSeperatedIDs(FPPartyName.Value, keyCount) + ") ";
                keyValue.Add(FPPartyName.Value);
                keyCount += 1;
            }

            // These conditions are always appended last: rows with Exclude set are dropped (a null
            // Exclude counts as 0), rows with no party are dropped, and only the listed voucher
            // types are kept.
            whereClause += " And ISNULL(ST.Exclude,0) = 0 " +
                " And ST.PartyID IS NOT NULL " +
                " And ST.VType IN (72, 73, 74, 75, 76, 78, 79, 80, 81, 82, 83, 1031) ";

            #endregion Where Clause

            // FDBParameterInfo is passed by reference into GetQuery below.
            string[] FDBParameterInfo = null;
            string Query = string.Empty;
            // The report type picks the grouping: 0 groups by party; 1 by party and item; 2 adds
            // the first sub-detail attribute; 3 adds both attributes; 4 groups by party and the
            // first attribute without the item. For any other value Query stays empty when it
            // reaches GetQuery.
            int FPReportType = LANRERIAConvert.ToInt32(FPShowReportWith.Value);
            if (FPReportType == 0)
            {
                // Each sum keeps only rows dated before the from date. RITag 0 adds the quantity
                // or value, and any other tag subtracts it. For example, receipts of 10 and 5 and
                // an issue of 4 give 11. "Where 1=1" lets whereClause, which begins with " And",
                // be appended directly.
                Query =
                    " Select ST.PartyID, MstParty.Name as PartyName, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then StockQty else -StockQty End) Else 0 End) as StockQty, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then ItemValue else -ItemValue End) Else 0 End) as ItemValue " +
                    " From EtStockTransFile ST " +
                    " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                    " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                    " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = ST.PartyID " +
                    " Where 1=1 " + whereClause +
                    " Group By ST.PartyID, MstParty.Name ";
            }
            else if (FPReportType == 1)
            {
                // This is the same sum as type 0, but the item ID and name are added to the select
                // and group lists so each party-item pair gets its own opening balance.
                Query =
                    " Select ST.PartyID, MstParty.Name as PartyName, ST.ItemID, MstItem.Name as ItemName, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then StockQty else -StockQty End) Else 0 End) as StockQty, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then ItemValue else -ItemValue End) Else 0 End) as ItemValue " +
                    " From EtStockTransFile ST " +
                    " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = ST.PartyID " +
                    " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                    " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                    " Where 1=1 " + whereClause +
                    " Group By ST.PartyID, MstParty.Name, ST.ItemID, MstItem.Name ";
            }
            else if (FPReportType == 2)
            {
                // MstItemAttribute is joined as A1 to give the first sub-detail attribute its
                // name, and it is grouped by both its ID and name.
                Query =
                    " Select ST.PartyID, MstParty.Name as PartyName, ST.ItemID, MstItem.Name as ItemName, ST.SubDetAttribID1, A1.Name as SubDetAttribName1, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then StockQty else -StockQty End) Else 0 End) as StockQty, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then ItemValue else -ItemValue End) Else 0 End) as ItemValue " +
                    " From EtStockTransFile ST " +
                    " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = ST.PartyID " +
                    " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                    " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                    " LEFT OUTER JOIN MstItemAttribute A1 ON A1.ID = ST.SubDetAttribID1 " +
                    " Where 1=1 " + whereClause +
                    " Group By ST.PartyID, MstParty.Name, ST.ItemID, MstItem.Name, ST.SubDetAttribID1, A1.Name ";
            }
            else if (FPReportType == 3)
            {
                // The attribute table is joined twice, as A1 and A2, one alias for each sub-detail
                // attribute column.
                Query =
                    " Select ST.PartyID, MstParty.Name as PartyName, ST.ItemID, MstItem.Name as ItemName, ST.SubDetAttribID1, A1.Name as SubDetAttribName1, ST.SubDetAttribID2, A2.Name as SubDetAttribName2, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then StockQty else -StockQty End) Else 0 End) as StockQty, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then ItemValue else -ItemValue End) Else 0 End) as ItemValue " +
                    " From EtStockTransFile ST " +
                    " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = ST.PartyID " +
                    " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                    " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                    " LEFT OUTER JOIN MstItemAttribute A1 ON A1.ID = ST.SubDetAttribID1 " +
                    " LEFT OUTER JOIN MstItemAttribute A2 ON A2.ID = ST.SubDetAttribID2 " +
                    " Where 1=1 " + whereClause +
                    " Group By ST.PartyID, MstParty.Name, ST.ItemID, MstItem.Name, ST.SubDetAttribID1, A1.Name, ST.SubDetAttribID2, A2.Name ";
            }
            else if (FPReportType == 4)
            {
                // The item joins stay here even though no item column is selected, because the
                // item-level conditions in whereClause refer to MstItem and MstItemSubGroup.
                Query =
                    " Select ST.PartyID, MstParty.Name as PartyName, ST.SubDetAttribID1, A1.Name as SubDetAttribName1, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then StockQty else -StockQty End) Else 0 End) as StockQty, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then ItemValue else -ItemValue End) Else 0 End) as ItemValue " +
                    " From EtStockTransFile ST " +
                    " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = ST.PartyID " +
                    " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                    " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                    " LEFT OUTER JOIN MstItemAttribute A1 ON A1.ID = ST.SubDetAttribID1 " +
                    " Where 1=1 " + whereClause +
                    " Group By ST.PartyID, MstParty.Name, ST.SubDetAttribID1, A1.Name ";
            }

            // GetQuery turns the assembled text into the statement for the opening-balance query
            // type, and its result replaces Query as the text that GetData runs.
            Query = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DBTransaction, FCADBQueries.LANRERIAGetQuerySubType.GetOpeningBalance, ref FDBParameterInfo, Query);

            // The placeholder values are passed in the order they were added, against the company
            // database named in m_InfoCluster.
            DataSet FDataSet = m_iUtilityDataAccess.GetData(Query, m_InfoCluster.CompanyInfo.Basic.DBName, keyValue.ToArray());
            // On an invalid result set the method returns before adding any row, and UpdateDataset
            // is not called.
            if (LANRERIAValidateData.IsNotValidDataSet(FDataSet))
            {
                return;
            }

            DataRow FDataRow = null;

            double StockQty = 0;
            double ItemValue = 0;

            // Each grouped result row becomes exactly one opening row.
            foreach (DataRow row in FDataSet.Tables[0].Rows)
            {
                StockQty = LANRERIAConvert.ToDouble(row["StockQty"]);
                ItemValue = LANRERIAConvert.ToDouble(row["ItemValue"]);

                // NewRow gives a row with the target table's columns, but it only joins the table
                // at Rows.Add.
                FDataRow = FDataTable.NewRow();

                // Party columns are set for every report type. Item and attribute columns are set
                // only for the types whose query selects them, because reading a column missing
                // from the result row would throw.
                UpdateColumn(FDataRow, "FPartyID", row["PartyID"]);
                UpdateColumn(FDataRow, "PartyName", row["PartyName"]);

                if (FPReportType == 1) // Item Wise
                {
                    UpdateColumn(FDataRow, "FItemID", row["ItemID"]);
                    UpdateColumn(FDataRow, "ItemName", row["ItemName"]);
                }
                else if (FPReportType == 2) // Item with S/D 1 Wise
                {
                    UpdateColumn(FDataRow, "FItemID", row["ItemID"]);
                    UpdateColumn(FDataRow, "ItemName", row["ItemName"]);
                    UpdateColumn(FDataRow, "FSDID1", row["SubDetAttribID1"]);
                    UpdateColumn(FDataRow, "SD1", row["SubDetAttribName1"]);
                }
                else if (FPReportType == 3) // Item with S/D 1 Wise & S/D 2 Wise
                {
                    UpdateColumn(FDataRow, "FItemID", row["ItemID"]);
                    UpdateColumn(FDataRow, "ItemName", row["ItemName"]);
                    UpdateColumn(FDataRow, "FSDID1", row["SubDetAttribID1"]);
                    UpdateColumn(FDataRow, "SD1", row["SubDetAttribName1"]);
                    UpdateColumn(FDataRow, "FSDID2", row["SubDetAttribID2"]);
                    UpdateColumn(FDataRow, "SD2", row["SubDetAttribName2"]);
                }
                else if (FPReportType == 4) // S/D 1 Wise
                {
                    UpdateColumn(FDataRow, "FSDID1", row["SubDetAttribID1"]);
                    UpdateColumn(FDataRow, "SD1", row["SubDetAttribName1"]);
                }

                // The opening row takes the from date as its voucher date and a fixed text, with
                // leading spaces, as its voucher number.
                UpdateColumn(FDataRow, "VDate", DFromDate);
                UpdateColumn(FDataRow, "VNo", "   Opening");
                // The running balance columns start from the opening quantity and value, so later
                // ledger rows can accumulate onto them.
                UpdateColumn(FDataRow, "LANRERIARunningBalance", StockQty);
                UpdateColumn(FDataRow, "LANRERIARunningBalanceFC", ItemValue);
                // The quantity's sign chooses the side. Zero or more goes to the received columns
                // as is. A negative quantity goes to the issue column negated, and the amount is
                // copied unchanged. For example, StockQty -3 with ItemValue -150 gives
                // IssueStockQuantity 3 and IssueAmount -150.
                if (StockQty >= 0)
                {
                    UpdateColumn(FDataRow, "RecdStockQuantity", StockQty);
                    UpdateColumn(FDataRow, "RecdAmount", ItemValue);
                }
                else
                {
                    UpdateColumn(FDataRow, "IssueStockQuantity", -StockQty);
                    UpdateColumn(FDataRow, "IssueAmount", ItemValue);
                }

                // Rows are added one at a time inside the loop; the data set is updated only once,
                // after the loop ends.
                FDataTable.Rows.Add(FDataRow);
            }
            // The modified first table is passed back to UpdateDataset with an empty string
            // argument.
            UpdateDataset(ref dsToModify, FDataTable, string.Empty);
        }

        /// <summary>
        /// Adds opening rows for the stock ledger grouped by item, by item and sub item, or by lot.
        /// Unlike the vendor ledger, it has no party or voucher-type conditions and can optionally
        /// drop groups with no opening and no movement.
        /// </summary>
        private void InsertOpeningRow_StockLedger(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable FDataTable = dsToModify.Tables[0];

            Guid FOpeningRowID = Guid.Empty;

            LANRERIADataReportParameterInfo FPBranchID = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchID);
            LANRERIADataReportParameterInfo FPDivisionID = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.DivisionID);
            LANRERIADataReportParameterInfo FPGodownID = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.GodownID);
            LANRERIADataReportParameterInfo FPItemGroup = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PItemGroup);
            LANRERIADataReportParameterInfo FPItemCategory = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PItemCategory);
            LANRERIADataReportParameterInfo FPItemName = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemName);
            LANRERIADataReportParameterInfo FPSubItemName = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.SubItemName);
            ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PartyName);
            LANRERIADataReportParameterInfo FPItemLotCode = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemLotCode);
            LANRERIADataReportParameterInfo FPShowReportWith = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PShowReportWith);
            // The filter-records parameter decides whether the Having clause below is added.
            LANRERIADataReportParameterInfo oFPChkFilterRecords = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.FilterRecords);
            DateTime DFromDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.FromDate));
            // The to date is used only by the Having clause, to count movement within the report
            // range.
            DateTime FToDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ToDate));

            string whereClause = string.Empty;
            List<string> keyValue = new List<string>();
            int keyCount = 0;

            #region Where Clause

            // Branch, division, godown, item-level and sub item filters follow the same rules and
            // placeholder numbering as in the vendor ledger method.
            if (FPBranchID.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                whereClause += " And ST.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(FPBranchID.Value, keyCount) + ") ";
                keyValue.Add(FPBranchID.Value);
                keyCount += 1;
            }

            if (FPDivisionID.Visible)
            {
                whereClause += " And ST.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(FPDivisionID.Value, keyCount) + ") ";
                keyValue.Add(FPDivisionID.Value);
                keyCount += 1;
            }

            if (FPGodownID.Visible)
            {
                whereClause += " And ST.GodownID IN (" + FCADBQueries.CommaSeperatedIDs(FPGodownID.Value, keyCount) + ") ";
                keyValue.Add(FPGodownID.Value);
                keyCount += 1;
            }

            if (FPItemName.ListState != LANRERIADataReportListStateEnum.ExcludeAll)
            {
                whereClause += " And ST.ItemID IN (" + FCADBQueries.CommaSeperatedIDs(FPItemName.Value, keyCount) + ") ";
                keyValue.Add(FPItemName.Value);
                keyCount += 1;
            }
            else if (FPItemCategory.Visible && FPItemCategory.ListState != LANRERIADataReportListStateEnum.ExcludeAll)
            {
                whereClause += " And MstItem.SubGroupID IN (" + FCADBQueries.CommaSeperatedIDs(FPItemCategory.Value, keyCount) + ") ";
                keyValue.Add(FPItemCategory.Value);
                keyCount += 1;
            }
            else if (FPItemGroup.Visible)
            {
                whereClause += " And MstItemSubGroup.GroupID IN (" + FCADBQueries.CommaSeperatedIDs(FPItemGroup.Value, keyCount) + ") ";
                keyValue.Add(FPItemGroup.Value);
                keyCount += 1;
            }

            if (FPSubItemName.ListState != LANRERIADataReportListStateEnum.ExcludeAll)
            {
                whereClause += " And ST.SubItemID IN (" + FCADBQueries.CommaSeperatedIDs(FPSubItemName.Value, keyCount) + ") ";
                keyValue.Add(FPSubItemName.Value);
                keyCount += 1;
            }

            // A lot code condition is added only when lots are selected and the report is
            // lot-wise; in other modes a lot selection is ignored.
            if (FPItemLotCode.ListState != LANRERIADataReportListStateEnum.ExcludeAll && LANRERIAConvert.ToInt32(FPShowReportWith.Value) == (int)FPShowReportEnum.LotWise)
            {
                whereClause += " And ST.JweleryLotCode IN (" + FCADBQueries.CommaSeperatedIDs(FPItemLotCode.Value, keyCount) + ") ";
                keyValue.Add(FPItemLotCode.Value);
                keyCount += 1;
            }
            #endregion Where Clause

            string[] FDBParameterInfo = null;
            string Query = string.Empty;
            // Only ItemWise, SubItemWise and LotWise build a query. Here the Where starts with the
            // Exclude check, so whereClause can still be appended with its leading " And".
            if (LANRERIAConvert.ToInt32(FPShowReportWith.Value) == (int)FPShowReportEnum.ItemWise)
            {
                Query =
                    " Select MstItemSubGroup.Name as ItemSGName, ST.ItemID, (MstItem.Code + '-' + MstItem.Name) as ItemCodeName, MstItem.Name as ItemName, MstItem.Code as ItemCode, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then StockQty else -StockQty End) Else 0 End) as StockQty, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then ItemValue else -ItemValue End) Else 0 End) as ItemValue " +
                    " From EtStockTransFile ST " +
                    " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                    " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                    " Where ISNULL(ST.Exclude,0) = 0 " + whereClause +
                    " Group By MstItemSubGroup.Name ,ST.ItemID, (MstItem.Code + '-' + MstItem.Name), MstItem.Name, MstItem.Code ";

            }
            else if (LANRERIAConvert.ToInt32(FPShowReportWith.Value) == (int)FPShowReportEnum.SubItemWise)
            {
                // SubItemWise adds the MstItemSub join and groups by sub item as well, giving one
                // opening balance per item and sub item pair.
                Query =
                    " Select MstItemSubGroup.Name as ItemSGName,ST.ItemID, (MstItem.Code + '-' + MstItem.Name) as ItemCodeName, MstItem.Name as ItemName, MstItem.Code as ItemCode, ST.SubItemID, MstItemSub.Name as SubItemName, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then StockQty else -StockQty End) Else 0 End) as StockQty, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then ItemValue else -ItemValue End) Else 0 End) as ItemValue " +
                    " From EtStockTransFile ST " +
                    " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                    " LEFT OUTER JOIN MstItemSub ON MstItemSub.ID = ST.SubItemID " +
                    " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                    " Where ISNULL(ST.Exclude,0) = 0 " + whereClause +
                    " Group By MstItemSubGroup.Name , ST.ItemID, (MstItem.Code + '-' + MstItem.Name), MstItem.Name, MstItem.Code, ST.SubItemID, MstItemSub.Name ";
            }
            else if (LANRERIAConvert.ToInt32(FPShowReportWith.Value) == (int)FPShowReportEnum.LotWise)
            {
                // Lot-wise sums three signed columns before the from date: PackQty as Nos,
                // StockQty as Carat, and ItemValue. Columns are qualified with ST, and rows whose
                // lot code is null or empty are left out.
                Query =
                    " Select MstItemSubGroup.Name as ItemSGName,ST.JweleryLotCode, ST.ItemID, MstItem.Name as ItemName, (MstItem.Code + '-' + MstItem.Name) as ItemCodeName, MstItem.Code as ItemCode, " +
                    " Sum(Case When ST.VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When ST.RITag = 0 then ST.PackQty else -ST.PackQty End) Else 0 End) as Nos, " +
                    " Sum(Case When ST.VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When ST.RITag = 0 then ST.StockQty else -ST.StockQty End) Else 0 End) as Carat, " +
                    " Sum(Case When ST.VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When ST.RITag = 0 then ST.ItemValue else -ST.ItemValue End) Else 0 End) as ItemValue " +
                    " From EtStockTransFile ST " +
                    " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                    " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                    " Where ISNULL(ST.Exclude,0) = 0 And ISNULL(ST.JweleryLotCode,'') <> '' " + whereClause +
                    " Group By MstItemSubGroup.Name,ST.JweleryLotCode, ST.ItemID, MstItem.Name, (MstItem.Code + '-' + MstItem.Name), MstItem.Code ";
            }

            // The string comparison is exact and case-sensitive, so only the text "True" adds the
            // Having clause.
            if (oFPChkFilterRecords.Value == "True")
            {
                // Keeps a group unless its opening quantity is zero and the group itself has no
                // rows from the start date to the end date. The count is taken over the group's
                // own rows, so each group is judged on its own movement.
                // The clause is added after the Group By, so it must stay the last part appended
                // to Query.
                Query = Query + " Having Not(Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") then (Case When RITag = 0 then StockQty else -StockQty End) Else 0 End) = 0 " +
                        " And Sum(Case When VDate >= LANRERIA_QUERY_FORMATDATE(" + DFromDate + ") And VDate <= LANRERIA_QUERY_FORMATDATE(" + FToDate + ") then 1 Else 0 End) = 0) ";
            }

            // As in the vendor ledger method, GetQuery produces the final text run by GetData,
            // including any Having clause already appended.
            Query = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DBTransaction, FCADBQueries.LANRERIAGetQuerySubType.GetOpeningBalance, ref FDBParameterInfo, Query);

            DataSet FDataSet = m_iUtilityDataAccess.GetData(Query, m_InfoCluster.CompanyInfo.Basic.DBName, keyValue.ToArray());
            // With no valid result set, the method returns and dsToModify gets no opening rows.
            if (LANRERIAValidateData.IsNotValidDataSet(FDataSet))
            {
                return;
            }

            DataRow FDataRow = null;

            double StockQty = 0;
            double ItemValue = 0;
            double Nos = 0;
            double Carat = 0;
            // Rate is reset to zero for each row whose quantity is zero, so a value from an
            // earlier row never carries over.
            double Rate = 0;

            // Lot-wise reads different result columns (Nos and Carat instead of StockQty), so it
            // has its own loop.
            if (LANRERIAConvert.ToInt32(FPShowReportWith.Value) == (int)FPShowReportEnum.LotWise)
            {
                foreach (DataRow row in FDataSet.Tables[0].Rows)
                {
                    Nos = LANRERIAConvert.ToDouble(row["Nos"]);
                    Carat = LANRERIAConvert.ToDouble(row["Carat"]);
                    ItemValue = LANRERIAConvert.ToDouble(row["ItemValue"]);

                    FDataRow = FDataTable.NewRow();

                    UpdateColumn(FDataRow, "FItemID", row["ItemID"]);
                    UpdateColumn(FDataRow, "ItemName", row["ItemName"]);
                    UpdateColumn(FDataRow, "ItemCode", row["ItemCode"]);
                    UpdateColumn(FDataRow, "ItemCodeName", row["ItemCodeName"]);
                    // The lot code is copied so each opening row matches the lot of the ledger
                    // rows. Here the "   Opening" text goes into PartyName, not VNo.
                    UpdateColumn(FDataRow, "JweleryLotCode", row["JweleryLotCode"]);
                    UpdateColumn(FDataRow, "VDate", DFromDate);
                    UpdateColumn(FDataRow, "PartyName", "   Opening");
                    UpdateColumn(FDataRow, "ItemSGName", row["ItemSGName"]);

                    // The running quantity balance starts from the carat sum, and the value
                    // balance from ItemValue.
                    UpdateColumn(FDataRow, "LANRERIARunningBalance", Carat);
                    UpdateColumn(FDataRow, "LANRERIARunningBalanceFC", ItemValue);

                    // The rate is the absolute value divided by the carat sum, rounded to two
                    // places, and it is zero when the carat sum is zero. For example, ItemValue
                    // 1000 and Carat 8 give 125.
                    if (Carat != 0)
                    {
                        Rate = Math.Round((Math.Abs(ItemValue) / Carat), 2);
                    }
                    else
                    {
                        Rate = 0;
                    }
                    // A carat sum of zero or more fills the received columns. A negative sum fills
                    // the issue columns, with Nos and Carat negated and the amount and rate copied
                    // as they are.
                    if (Carat >= 0)
                    {
                        UpdateColumn(FDataRow, "RecdPackQty", Nos);
                        UpdateColumn(FDataRow, "RecdStockQuantity", Carat);
                        UpdateColumn(FDataRow, "RecdAmount", ItemValue);
                        UpdateColumn(FDataRow, "RecdRate", Rate);
                    }
                    else
                    {
                        UpdateColumn(FDataRow, "IssuePackQty", -Nos);
                        UpdateColumn(FDataRow, "IssueStockQuantity", -Carat);
                        UpdateColumn(FDataRow, "IssueAmount", ItemValue);
                        UpdateColumn(FDataRow, "IssueRate", Rate);
                    }

                    FDataTable.Rows.Add(FDataRow);
                }
            }
            else
            {
                // This loop serves both ItemWise and SubItemWise, since both queries return
                // StockQty and ItemValue.
                foreach (DataRow row in FDataSet.Tables[0].Rows)
                {
                    StockQty = LANRERIAConvert.ToDouble(row["StockQty"]);
                    ItemValue = LANRERIAConvert.ToDouble(row["ItemValue"]);

                    FDataRow = FDataTable.NewRow();

                    UpdateColumn(FDataRow, "FItemID", row["ItemID"]);
                    UpdateColumn(FDataRow, "ItemName", row["ItemName"]);
                    UpdateColumn(FDataRow, "ItemCode", row["ItemCode"]);
                    UpdateColumn(FDataRow, "ItemCodeName", row["ItemCodeName"]);
                    UpdateColumn(FDataRow, "VDate", DFromDate);
                    UpdateColumn(FDataRow, "PartyName", "   Opening");
                    UpdateColumn(FDataRow, "LANRERIARunningBalance", StockQty);
                    UpdateColumn(FDataRow, "ItemSGName", row["ItemSGName"]);
                    UpdateColumn(FDataRow, "LANRERIARunningBalanceFC", ItemValue);

                    // The rate is computed as in the lot loop; for example, ItemValue 250 over
                    // StockQty 10 gives 25, and a zero quantity gives a rate of zero.
                    if (StockQty != 0)
                    {
                        Rate = Math.Round((Math.Abs(ItemValue) / StockQty), 2);
                    }
                    else
                    {
                        Rate = 0;
                    }

                    // The side is chosen as in the lot loop: a quantity of zero or more goes to
                    // the received columns, and a negative quantity is negated into the issue
                    // columns.
                    if (StockQty >= 0)
                    {
                        UpdateColumn(FDataRow, "RecdStockQuantity", StockQty);
                        UpdateColumn(FDataRow, "RecdAmount", ItemValue);
                        UpdateColumn(FDataRow, "RecdRate", Rate);
                    }
                    else
                    {
                        UpdateColumn(FDataRow, "IssueStockQuantity", -StockQty);
                        UpdateColumn(FDataRow, "IssueAmount", ItemValue);
                        UpdateColumn(FDataRow, "IssueRate", Rate);
                    }

                    // Sub item columns are filled only in SubItemWise, because only that query
                    // selects SubItemID and SubItemName.
                    if (LANRERIAConvert.ToInt32(FPShowReportWith.Value) == (int)FPShowReportEnum.SubItemWise)
                    {
                        UpdateColumn(FDataRow, "FSubItemID", row["SubItemID"]);
                        UpdateColumn(FDataRow, "ItemSubName", row["SubItemName"]);
                    }

                    FDataTable.Rows.Add(FDataRow);
                }
            }
            // The table with the appended opening rows is handed to UpdateDataset to write back
            // into dsToModify.
            UpdateDataset(ref dsToModify, FDataTable, string.Empty);
        }
    }
}
