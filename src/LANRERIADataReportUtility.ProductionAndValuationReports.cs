/*
 * Reshapes the first table of report DataSets after they are loaded: some methods rebuild rows
 * into header, detail and total layouts, others fill computed columns in place. Each returns early
 * when IsNotValidDataSet rejects its input. The rebuilding methods copy table 0, clear the
 * original so its schema stays, and add new rows from the copy. Methods that need more data build
 * a filter string plus a matching paramValuesList, where cnt numbers each CommaSeperatedIDs
 * placeholder group in the order values are added. They then run the SQL through GetQuery and
 * m_iUtilityDataAccess against the company database named in m_InfoCluster.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CaltaNiaUtility;
using System.Linq;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Splits flat issue rows into one header row per ID and one detail row per
        /// LayerCardDetailID, with quantities spread over 20 size columns. Grouping compares each
        /// row only with the previous one, so the input must arrive ordered by ID and then by
        /// detail ID. For example, three rows for one detail with SizeID equal to SizeID1, SizeID4
        /// and SizeID7 fill SizeCol1, SizeCol4 and SizeCol7 of a single detail row.
        /// </summary>
        private void Customize_GarIssueToCutterRegister(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify)) return;

            // The copy is the read source; clearing the original keeps its columns, so NewRow
            // below yields rows of the same shape.
            DataTable retTable = dsToModify.Tables[0].Copy();
            dsToModify.Tables[0].Clear();

            // Both trackers start at Guid.Empty, so the first row opens a header only if its ID is
            // not empty.
            Guid sg_LayerCardID = Guid.Empty, sg_LayerDetID = Guid.Empty;
            DataRow tempRow = null;
            foreach (DataRow dr in retTable.Rows)
            {
                // A new ID starts a header row. It clears LayerIssueQty and puts the size names
                // into SizeCol1..20 as column captions.
                if (FCAConvert.ToGuid(dr["ID"]) != sg_LayerCardID)
                {
                    sg_LayerCardID = FCAConvert.ToGuid(dr["ID"]);
                    tempRow = dsToModify.Tables[0].NewRow();
                    tempRow.ItemArray = dr.ItemArray;
                    tempRow["LayerIssueQty"] = DBNull.Value;
                    for (int i = 1; i <= 20; i++)
                    {
                        tempRow["SizeCol" + i] = dr["SizeName" + i];
                    }
                    dsToModify.Tables[0].Rows.Add(tempRow);
                }
                // A new detail ID starts a detail row, and tempRow then points at it so the size
                // loop below writes quantities there.
                if (FCAConvert.ToGuid(dr["LayerCardDetailID"]) != sg_LayerDetID)
                {
                    sg_LayerDetID = FCAConvert.ToGuid(dr["LayerCardDetailID"]);
                    tempRow = dsToModify.Tables[0].NewRow();
                    tempRow.ItemArray = dr.ItemArray;
                    dsToModify.Tables[0].Rows.Add(tempRow);
                }
                // The row's Qty goes into the column whose SizeID slot matches the row's SizeID.
                // Rows of the same detail with other sizes fill the other columns of that same
                // detail row.
                for (int i = 1; i <= 20; i++)
                {
                    if (FCAConvert.ToGuid(dr["SizeID"]) == FCAConvert.ToGuid(dr["SizeID" + i]))
                    {
                        tempRow["SizeCol" + i] = dr["Qty"];
                    }
                }
            }
        }

        /// <summary>
        /// Values stock as of TillDate per valuation key. It takes each key's balance quantity and
        /// consumes stock transaction layers in LIFO or FIFO order until that balance is covered,
        /// writing one row per layer. Afterwards it stamps each item's pooled TotalValue and
        /// EffectiveRate on every row of that item.
        /// </summary>
        private void Customize_StockValuationDetail(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify)) return;

            DateTime AsOnDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.TillDate));

            FCADataReportParameterInfo pParamInfo_GroupID = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.GroupID);
            FCADataReportParameterInfo pParamInfo_SubGroupID = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.SubGroupID);
            FCADataReportParameterInfo pParamInfo_ItemID = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.ItemID);
            FCADataReportParameterInfo pParamInfo_Division = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.PartyDivision);
            FCADataReportParameterInfo pParamInfo_Branch = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Branch);
            FCADataReportParameterInfo pParamInfo_Godown = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Godown);

            DataTable retTable = dsToModify.Tables[0].Copy();
            dsToModify.Tables[0].Clear();

            string[] tables = null;
            List<string> paramValuesList = new List<string>();
            FCAStockValuation StockValuationType = FCAStockValuation.LIFO;

            Dictionary<string, double> dicItemBalance = new Dictionary<string, double>();

            string strCondition = string.Empty;
            int cnt = 0;

            // Group, subgroup and item filters are exclusive. Only the first one that applies is
            // used, with group taking precedence over subgroup and subgroup over item.
            if (pParamInfo_GroupID.Visible && pParamInfo_GroupID.ListState != FCADataReportListStateEnum.NonSelection)
            {
                strCondition += " And MstItemSubGroup.GroupID IN (" + FCADBQueries.CommaSeperatedIDs(pParamInfo_GroupID.Value, cnt) + ") ";
                paramValuesList.Add(pParamInfo_GroupID.Value);
                cnt++;
            }
            else if (pParamInfo_SubGroupID.Visible && pParamInfo_SubGroupID.ListState != FCADataReportListStateEnum.NonSelection)
            {
                strCondition += " And MstItem.SubGroupID IN (" + FCADBQueries.CommaSeperatedIDs(pParamInfo_SubGroupID.Value, cnt) + ") ";
                paramValuesList.Add(pParamInfo_SubGroupID.Value);
                cnt++;
            }
            else if (pParamInfo_ItemID.ListState != FCADataReportListStateEnum.NonSelection)
            {
                strCondition += " And ST.ItemID IN (" + FCADBQueries.CommaSeperatedIDs(pParamInfo_ItemID.Value, cnt) + ") ";
                paramValuesList.Add(pParamInfo_ItemID.Value);
                cnt++;
            }

            if (pParamInfo_Division.Visible)
            {
                strCondition += " And ST.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(pParamInfo_Division.Value, cnt) + ") ";
                paramValuesList.Add(pParamInfo_Division.Value);
                cnt++;
            }

            // The branch filter is skipped when the number of selected branches equals the
            // company's branch count, since selecting every branch needs no restriction.
            if (pParamInfo_Branch.Visible && pParamInfo_Branch.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                strCondition += " And ST.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(pParamInfo_Branch.Value, cnt) + ") ";
                paramValuesList.Add(pParamInfo_Branch.Value);
                cnt++;
            }

            if (pParamInfo_Godown.Visible && pParamInfo_Godown.ListState != FCADataReportListStateEnum.NonSelection)
            {
                strCondition += " And ST.GodownID IN (" + FCADBQueries.CommaSeperatedIDs(pParamInfo_Godown.Value, cnt) + ") ";
                paramValuesList.Add(pParamInfo_Godown.Value);
                cnt++;
            }

            // Voucher types from GetExcludeVTypeForValuation and godowns flagged SkipForValuation
            // never contribute layers.
            strCondition += " And ST.Vtype not in (" + GetExcludeVTypeForValuation(m_InfoCluster) + ")";
            strCondition += " And ISNULL(MstGodown.SkipForValuation,0) = 0 ";

            // This correlated subquery sums extra cost per transaction detail. Rows with
            // DebitCredit 0 add and the rest subtract, and ISNULL turns "no rows" into 0.
            string strExtraCost = " ISNULL( (Select Sum(Case When DebitCredit = 0 then ExtraCost Else -ExtraCost End) From EtStockTransFileExtraCost Where 1=1 ";
            // When the Sales_Return posting rule is "1", extra cost is taken from the detail rows
            // that the Purchase_Invoice linkage ties to this stock detail. Otherwise it is matched
            // directly on VDetailID.
            if (m_InfoCluster.DocumentSetup.GetValue(FCAMenuMaster.Sales_Return, FCADocumentSetupType.PostingRules) == "1")
            {
                strExtraCost += " And DocumentDetailID in (Select DetailID From EtLinkage Where VType = " + FCAMenuMaster.Purchase_Invoice.GetHashCode() + " And DeliveryItemID = ST.VDetailID) ";
            }
            else
            {
                strExtraCost += " And DocumentDetailID = ST.VDetailID ";
            }
            strExtraCost += " ), 0) ";

            // PurchaseDetail is filled only for Sales_Return transactions. It joins the first
            // linked purchase invoice's number, its date as dd/mm/yyyy, the reference number, the
            // reference date and the party name with " | ".
            string query = " Select ST.ItemID, ST.BranchID, ST.GodownID, ST.DivisionID, ST.SubItemID, ST.CombinedVNo, ST.VDate, ST.StockQty, ST.ItemValue, " +
                    " " + strExtraCost + " as ExtraCost, " +
                        " (Case When ST.VType = " + FCAMenuMaster.Sales_Return.GetHashCode() + " then " +
                            " (Select Top 1 Inv.CombinedVNo + ' | ' + " +
                                " Right('0'+Cast(Day(Inv.VDate) as nVarchar(2)),2) + '/' + Right('0'+Cast(Month(Inv.VDate) as nVarchar(2)),2) + '/' + Cast(Year(Inv.VDate) as nVarchar(4)) + ' | ' + " +
                                " ISNULL(Inv.RefDocNo, '') + (Case When Inv.RefDate IS NOT NULL then ' | ' + Right('0'+Cast(Day(Inv.RefDate) as nVarchar(2)),2) + '/' + Right('0'+Cast(Month(Inv.RefDate) as nVarchar(2)),2) + '/' + Cast(Year(Inv.RefDate) as nVarchar(4)) End) + ' | ' + " +
                                " MstParty.Name " +
                            " From EtLinkage GRNVsInv " +
                            " LEFT OUTER JOIN EtBillFile Inv ON Inv.ID = GRNVsInv.VoucherID " +
                            " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = Inv.PartyID " +
                            " Where GRNVsInv.VType = " + FCAMenuMaster.Purchase_Invoice.GetHashCode() +
                                " And GRNVsInv.DeliveryItemID = ST.VDetailID) " +
                        " else '' End) as PurchaseDetail " +
                    " From EtStockTransFile ST " +
                    " LEFT OUTER JOIN MstItem ON MstItem.ID = ST.ItemID " +
                    " LEFT OUTER JOIN MstBranchWarehouse mstGodown ON mstGodown.ID = ST.GodownID " +
                    " LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
                    " LEFT OUTER JOIN MstItemGroup ON MstItemGroup.ID = MstItemSubGroup.GroupID " +
                    " Where 1=1 " + strCondition +
                    " And ST.RITag = 0 " +
                    " And ISNULL(ST.Exclude,0) = 0 " +
                    " And ST.VID Not IN (Select Distinct VID From EtStockTransFile Where ISNULL(CancelFlag, 0) = 1) " +
                    " And ST.VDate <= Convert(DateTime, '" + FCAConvert.ToDateTimeString(AsOnDate) + "', 103) ";

            // LIFO orders newest first so the latest receipts are consumed first, and FIFO orders
            // oldest first. The tie-break on CombinedVNo and RowVersion keeps same-day rows in a
            // stable order.
            if (StockValuationType == FCAStockValuation.LIFO)
            {
                query += " Order By VDate Desc, CombinedVNo Desc, ST.RowVersion Desc ";
            }
            else
            {
                query += " Order By VDate, CombinedVNo, ST.RowVersion ";
            }

            query = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Q_SP, FCADBQueries.LANRERIAGetQuerySubType.Q_TempQuery, ref tables, query);

            DataSet tempStockDataSet = m_iUtilityDataAccess.GetData(query, m_InfoCluster.CompanyInfo.Basic.DBName, paramValuesList.ToArray());
            // Returning here leaves the report table empty, because it was already cleared above.
            if (FCAValidateData.IsNotValidDataSet(tempStockDataSet)) return;

            // Keyed by ItemID. Slot 0 accumulates value plus extra cost and slot 1 accumulates
            // quantity across every layer written for the item.
            Dictionary<Guid, List<double>> dicLastPurchaseValue = new Dictionary<Guid, List<double>>();
            foreach (DataRow drItem in retTable.Rows)
            {
                Guid sg_ItemID = FCAConvert.ToGuid(drItem["ItemID"]);

                FCAItemRateValuationInput pItemRateValuationInput = new FCAItemRateValuationInput();
                pItemRateValuationInput.BranchID = FCAConvert.ToGuid(drItem["BranchID"]);
                pItemRateValuationInput.CurrencyID = m_InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID;
                pItemRateValuationInput.DivisionID = FCAConvert.ToGuid(drItem["DivisionID"]);
                pItemRateValuationInput.EffectiveFrom = AsOnDate;
                pItemRateValuationInput.GodownID = FCAConvert.ToGuid(drItem["GodownID"]);
                pItemRateValuationInput.ItemID = sg_ItemID;
                pItemRateValuationInput.SubItemID = FCAConvert.ToGuid(drItem["SubItemID"]);
                pItemRateValuationInput.UPCID = FCAConvert.ToGuid(drItem["UPCID"]);

                // The key serves both as the dictionary key and as the filter expression for
                // DataTable.Select below, so GetStockValuationKey must return a valid filter.
                string sg_ItemKey = GetStockValuationKey(pItemRateValuationInput);
                // Only the first report row for a key is copied to the output. Later rows with the
                // same key add nothing, because their balance already came from
                // GetStockValuationBalance over the whole table.
                if (!dicItemBalance.ContainsKey(sg_ItemKey))
                {
                    double sg_ItemBalance = GetStockValuationBalance(retTable, sg_ItemKey);
                    dicItemBalance.Add(sg_ItemKey, sg_ItemBalance);

                    // This copy of the report row takes the first layer when its VNo is blank.
                    // Every further layer gets a fresh copy.
                    DataRow tmpDr = dsToModify.Tables[0].NewRow();
                    tmpDr.ItemArray = drItem.ItemArray;
                    dsToModify.Tables[0].Rows.Add(tmpDr);

                    DataRow[] drs = null;
                    if (StockValuationType == FCAStockValuation.LIFO)
                    {
                        drs = tempStockDataSet.Tables[0].Select(sg_ItemKey, "VDate DESC, CombinedVNo DESC ");
                    }
                    else
                    {
                        drs = tempStockDataSet.Tables[0].Select(sg_ItemKey, "VDate, CombinedVNo ");
                    }

                    // A key with no matching transactions keeps just its copied row and adds
                    // nothing to dicLastPurchaseValue.
                    if (drs == null || drs.Length == 0) continue;
                    DataRow tempDr = null;
                    foreach (DataRow dr in drs)
                    {
                        // Once the first layer writes VNo into tmpDr, this test fails for later
                        // layers, so each later layer adds a new row.
                        if (string.IsNullOrWhiteSpace(FCAConvert.ToString(tmpDr["VNo"])))
                        {
                            tempDr = tmpDr;
                        }
                        else
                        {
                            tempDr = dsToModify.Tables[0].NewRow();
                            tempDr.ItemArray = drItem.ItemArray;
                            dsToModify.Tables[0].Rows.Add(tempDr);
                        }

                        double sg_StockQty = FCAConvert.ToDouble(dr["StockQty"]);

                        // A layer that fits in the remaining balance is taken whole. Otherwise it
                        // is prorated: with balance 30 and a layer of 50 qty, 1000 value and 100
                        // extra cost, the row gets Qty 30, ItemValue 600 and ExtraCost 60.
                        if (sg_ItemBalance >= sg_StockQty)
                        {
                            tempDr["Qty"] = sg_StockQty;
                            tempDr["ItemValue"] = FCAConvert.ToDouble(dr["ItemValue"]);
                            tempDr["ExtraCost"] = FCAConvert.ToDouble(dr["ExtraCost"]);
                        }
                        else
                        {
                            tempDr["Qty"] = sg_ItemBalance;
                            tempDr["ItemValue"] = (sg_ItemBalance / sg_StockQty) * FCAConvert.ToDouble(dr["ItemValue"]);
                            tempDr["ExtraCost"] = (sg_ItemBalance / sg_StockQty) * FCAConvert.ToDouble(dr["ExtraCost"]);
                        }
                        tempDr["VNo"] = dr["CombinedVNo"];
                        tempDr["VDate"] = dr["VDate"];
                        tempDr["PurchaseDetail"] = dr["PurchaseDetail"];

                        if (!dicLastPurchaseValue.ContainsKey(sg_ItemID))
                        {
                            dicLastPurchaseValue.Add(sg_ItemID, new List<double> { 0, 0 });
                        }
                        // Totals pool by ItemID only, so the same item in different branches,
                        // godowns or sub items shares one TotalValue and one EffectiveRate.
                        dicLastPurchaseValue[sg_ItemID][0] += FCAConvert.ToDouble(tempDr["ItemValue"]) + FCAConvert.ToDouble(tempDr["ExtraCost"]);
                        dicLastPurchaseValue[sg_ItemID][1] += FCAConvert.ToDouble(tempDr["Qty"]);

                        // The full layer quantity is subtracted even when only part of it was
                        // used, which drives the balance to zero or below and ends the walk.
                        // Balance 120 over layers of 50, 40 and 60 gives 50, then 40, then 30.
                        sg_ItemBalance -= sg_StockQty;
                        if (sg_ItemBalance <= 0) break;
                    }
                }
            }

            // Every output row of an item gets the same totals. With value 1500 over qty 120 the
            // EffectiveRate is 12.5. A zero quantity total leaves EffectiveRate as it is to avoid
            // dividing by zero.
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                Guid sg_ItemID = FCAConvert.ToGuid(dr["ItemID"]);
                if (dicLastPurchaseValue.ContainsKey(sg_ItemID))
                {
                    dr["TotalValue"] = dicLastPurchaseValue[sg_ItemID][0];
                    if (dicLastPurchaseValue[sg_ItemID][1] != 0)
                        dr["EffectiveRate"] = dicLastPurchaseValue[sg_ItemID][0] / dicLastPurchaseValue[sg_ItemID][1];
                }
            }
        }

        /// <summary>
        /// Builds a production grid per ID. Each ID gets a caption row of size names, then one row
        /// per color with ForTheDay summed into S1..S12 and ColorTotal, then a "Total" row. For
        /// example, ID A with colors Red and Blue yields a caption row, Red, Blue and then Total.
        /// </summary>
        private void Customize_GarProductionRegister(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify)) return;

            DataTable retTable = dsToModify.Tables[0].Copy();
            dsToModify.Tables[0].Clear();

            // dicRows holds the first source row seen for each ID and color. Later rows of that ID
            // and color add their quantities onto it, so the stored row is changed in place.
            Dictionary<string, DataRow> dicRows = new Dictionary<string, DataRow>();
            Dictionary<string, List<DataRow>> dicTotalRows = new Dictionary<string, List<DataRow>>();
            foreach (DataRow dr in retTable.Rows)
            {
                string key = FCAConvert.ToString(dr["ID"]);
                string colorKey = key + "|" + FCAConvert.ToString(dr["ColorID"]);
                if (!dicRows.ContainsKey(colorKey))
                {
                    dicRows.Add(colorKey, dr);
                }

                // Two detached copies of the first row of an ID act as templates: index 0 collects
                // size names as captions and index 1 collects the ID's totals. They are never
                // added to retTable.
                if (!dicTotalRows.ContainsKey(key))
                {
                    dicTotalRows.Add(key, new List<DataRow>());

                    DataRow dr1 = retTable.NewRow();
                    DataRow dr2 = retTable.NewRow();
                    dr1.ItemArray = dr.ItemArray;
                    dr2.ItemArray = dr.ItemArray;
                    dicTotalRows[key].Add(dr1);
                    dicTotalRows[key].Add(dr2);
                }

                int sequence = FCAConvert.ToInt32(dr["Sequence"]);
                // Sequences outside 1..12 have no S column, so those rows add to no size and to no
                // total.
                if (sequence >= 1 && sequence <= 12)
                {
                    dicTotalRows[key][0]["S" + sequence] = dr["SizeName"];
                    dicRows[colorKey]["S" + sequence] = FCAConvert.ToDouble(dicRows[colorKey]["S" + sequence]) + FCAConvert.ToDouble(dr["ForTheDay"]);
                    dicRows[colorKey]["ColorTotal"] = FCAConvert.ToDouble(dicRows[colorKey]["ColorTotal"]) + FCAConvert.ToDouble(dr["ForTheDay"]);
                    dicTotalRows[key][1]["S" + sequence] = FCAConvert.ToDouble(dicTotalRows[key][1]["S" + sequence]) + FCAConvert.ToDouble(dr["ForTheDay"]);
                    dicTotalRows[key][1]["ColorTotal"] = FCAConvert.ToDouble(dicTotalRows[key][1]["ColorTotal"]) + FCAConvert.ToDouble(dr["ForTheDay"]);
                }
            }

            string tempKey = string.Empty;
            DataRow tempDr = null;
            foreach (string colorKey in dicRows.Keys)
            {
                string key = FCAConvert.ToString(dicRows[colorKey]["ID"]);

                // When the ID changes from the previous key, the previous ID's total row is
                // written first, then the new ID's caption row with a blank ColorName.
                if (key != tempKey)
                {
                    if (tempKey != "")
                    {
                        tempDr = dsToModify.Tables[0].NewRow();
                        tempDr.ItemArray = dicTotalRows[tempKey][1].ItemArray;
                        tempDr["ColorName"] = "Total";
                        dsToModify.Tables[0].Rows.Add(tempDr);
                    }

                    tempDr = dsToModify.Tables[0].NewRow();
                    tempDr.ItemArray = dicTotalRows[key][0].ItemArray;
                    tempDr["ColorName"] = "";
                    dsToModify.Tables[0].Rows.Add(tempDr);
                }

                tempDr = dsToModify.Tables[0].NewRow();
                tempDr.ItemArray = dicRows[colorKey].ItemArray;
                dsToModify.Tables[0].Rows.Add(tempDr);

                tempKey = key;
            }

            // Writes the total row of the last ID, which the loop only emits when a following ID
            // starts.
            if (tempKey != "")
            {
                tempDr = dsToModify.Tables[0].NewRow();
                tempDr.ItemArray = dicTotalRows[tempKey][1].ItemArray;
                tempDr["ColorName"] = "Total";
                dsToModify.Tables[0].Rows.Add(tempDr);
            }
        }

        /// <summary>
        /// Writes into every row the number of distinct CartonNo values found in that row's
        /// division, branch and godown. Two passes are needed because the count is known only after
        /// every row has been seen. Rows carrying cartons C1, C1 and C2 in one godown each get 2.
        /// </summary>
        private void Customize_CartonInStock(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify)) return;

            string key = string.Empty, cartonKey = string.Empty;
            Dictionary<string, List<string>> dicCartonInDivBranchGodown = new Dictionary<string, List<string>>();
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                key = FCAConvert.ToGuid(dr["DivisionID"]) + "|" + FCAConvert.ToGuid(dr["BranchID"]) + "|" + FCAConvert.ToGuid(dr["GodownID"]);
                cartonKey = FCAConvert.ToString(dr["CartonNo"]);

                if (!dicCartonInDivBranchGodown.ContainsKey(key))
                {
                    dicCartonInDivBranchGodown.Add(key, new List<string>());
                }
                if (!dicCartonInDivBranchGodown[key].Contains(cartonKey))
                {
                    dicCartonInDivBranchGodown[key].Add(cartonKey);
                }
            }

            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                key = FCAConvert.ToGuid(dr["DivisionID"]) + "|" + FCAConvert.ToGuid(dr["BranchID"]) + "|" + FCAConvert.ToGuid(dr["GodownID"]);
                if (dicCartonInDivBranchGodown.ContainsKey(key))
                {
                    dr["CartonCount"] = dicCartonInDivBranchGodown[key].Count;
                }
            }
        }

        /// <summary>
        /// Reports how many days before TillDate a party's credit limit was first exceeded.
        /// Headroom starts as CreditLimit plus all DebitCredit 1 amounts, and DebitCredit 0 amounts
        /// are then subtracted in date order. The first amount that pushes headroom below zero sets
        /// DaysExceedCredit.
        /// </summary>
        private void Customize_CustomerPartyExceedingCreditLimit(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify)) return;

            // Both columns are read or written below, so reports without them are left untouched.
            if (!dsToModify.Tables[0].Columns.Contains("DaysExceedCredit") || !dsToModify.Tables[0].Columns.Contains("CreditLimit")) return;

            string query = string.Empty, strCondition = string.Empty;
            string[] tables = null;
            List<string> paramValuesList = new List<string>();
            int cnt = 0;
            FCADataReportParameterInfo pParamInfo_Parties = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.PartyName);
            DateTime AsOnDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.TillDate));

            if (pParamInfo_Parties.ListState != FCADataReportListStateEnum.NonSelection)
            {
                strCondition += " And EtTransactionMaster.PartyID IN (" + FCADBQueries.CommaSeperatedIDs(pParamInfo_Parties.Value, cnt) + ") ";
                paramValuesList.Add(pParamInfo_Parties.Value);
                cnt++;
            }

            // The query orders by VDate, and DataTable.Select without a sort returns rows in table
            // order, which keeps the subtraction chronological.
            query = " Select DebitCredit, Amount, VDate, PartyID, SubPartyID " +
                        " From EtTransactionMaster " +
                        " Where 1=1 " + strCondition +
                        " And VDate <= Convert(DateTime, '" + FCAConvert.ToDateTimeString(AsOnDate) + "', 103) " +
                    " Order By DebitCredit, VDate ";

            query = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Q_SP, FCADBQueries.LANRERIAGetQuerySubType.Q_TempQuery, ref tables, query);

            DataSet tempDataSet = m_iUtilityDataAccess.GetData(query, m_InfoCluster.CompanyInfo.Basic.DBName, paramValuesList.ToArray());

            if (FCAValidateData.IsNotValidDataSet(tempDataSet)) return;

            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                DataRow[] drs = null;
                // A row with a sub party matches only transactions of that sub party. ISNULL maps
                // missing SubPartyIDs to the empty Guid, so they never match. Other rows match on
                // PartyID. This reuses strCondition, because the SQL filter is no longer needed.
                if (FCAConvert.ToGuid(dr["SubPartyID"]) != Guid.Empty)
                {
                    strCondition = "ISNULL(SubPartyID, '" + Guid.Empty + "') = '" + FCAConvert.ToGuid(dr["SubPartyID"]) + "'";
                }
                else
                {
                    strCondition = "PartyID = '" + FCAConvert.ToGuid(dr["PartyID"]) + "'";
                }
                drs = tempDataSet.Tables[0].Select(strCondition + " And DebitCredit = 1 ");

                Double amount = FCAConvert.ToDouble(dr["CreditLimit"]);
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr1 in drs)
                    {
                        amount += FCAConvert.ToDouble(dr1["Amount"]);
                    }
                }
                drs = tempDataSet.Tables[0].Select(strCondition + " And DebitCredit = 0 ");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr1 in drs)
                    {
                        amount -= FCAConvert.ToDouble(dr1["Amount"]);
                        // For example, limit 10000 and receipts 2000 give 12000. Debits of 5000
                        // and then 8000 leave -1000 at the second debit, and if TillDate is 25
                        // days after that debit, DaysExceedCredit becomes 25. If headroom never
                        // goes negative, the column keeps its loaded value.
                        if (amount < 0)
                        {
                            dr["DaysExceedCredit"] = AsOnDate.Subtract(FCAConvert.ToDateTime(dr1["VDate"])).Days;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills each style element row's Percentage with its fabric percentages joined by ", " and
        /// its Shade with shade names joined by " / ". Both come from one UNION query where Type 1
        /// rows carry shades with a ComboID and Type 2 rows carry percentages.
        /// </summary>
        private void Customize_GarStyleKNPStatusReport(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify)) return;

            FCADataReportParameterInfo pParamInfo_Style = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Style);
            string styleCondition = string.Empty;

            List<string> paramValuesList = new List<string>();
            int cnt = 0;
            if (pParamInfo_Style.ListState != FCADataReportListStateEnum.NonSelection)
            {
                styleCondition += " And SD.StyleID IN (" + FCADBQueries.CommaSeperatedIDs(pParamInfo_Style.Value, cnt) + ") ";
                paramValuesList.Add(pParamInfo_Style.Value);
                cnt++;
            }

            string[] tables = null;
            // The same styleCondition text, and so the same placeholders, appears in both halves
            // of the UNION, while paramValuesList holds a single entry. The SD alias names a
            // different table in each half, so both tables need a StyleID column.
            string query = " (Select 1 as Type, ElementDetailID, Shade.Name, SD.ComboID " +
                            " From GarMstFabricShadeDetail SD " +
                            " LEFT OUTER JOIN MstCommon Shade ON Shade.ID = SD.YarnShadeID " +
                            " Where 1=1 " + styleCondition + ") " +
                        " UNION ALL " +
                            " (Select 2 as Type, SD.ID as ElementDetailID, Cast(F.Percentage as nvarchar) as Name,Null as ComboID " +
                            " From GarMstStyleElementFabricDetail F " +
                            " LEFT OUTER JOIN GarMstStyleElementDetail SD ON SD.ID = F.DetailID " +
                            " Where 1=1 " + styleCondition + ") ";
            query = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Q_SP, FCADBQueries.LANRERIAGetQuerySubType.Q_TempQuery, ref tables, query);

            DataSet tempDataSet = m_iUtilityDataAccess.GetData(query, m_InfoCluster.CompanyInfo.Basic.DBName, paramValuesList.ToArray());

            if (FCAValidateData.IsNotValidDataSet(tempDataSet)) return;

            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                DataRow[] drs = null;
                string strFabricPercentage = string.Empty;
                drs = tempDataSet.Tables[0].Select("Type = 2 And ElementDetailID = '" + dr["ElementDetID"] + "'");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr1 in drs)
                    {
                        strFabricPercentage += FCAConvert.ToString(dr1["Name"]) + ", ";
                    }
                }
                // Removes the trailing ", ", which is 2 characters, so percentages 60 and 40
                // become "60, 40".
                if (!string.IsNullOrWhiteSpace(strFabricPercentage))
                {
                    strFabricPercentage = strFabricPercentage.Remove(strFabricPercentage.Length - 2);
                }
                dr["Percentage"] = strFabricPercentage;

                string strFabricShade = string.Empty;
                // Shades must match both the element detail and the row's ComboID. Percentages
                // match the element detail only.
                drs = tempDataSet.Tables[0].Select("Type = 1 And ElementDetailID = '" + dr["ElementDetID"] + "'" + " and ComboID = '" + dr["ComboID"] + "'");
                if (drs != null && drs.Length > 0)
                {
                    foreach (DataRow dr1 in drs)
                    {
                        strFabricShade += FCAConvert.ToString(dr1["Name"]) + " / ";
                    }
                }
                // Removes the trailing " / ", which is 3 characters, so Red and Blue become "Red /
                // Blue".
                if (!string.IsNullOrWhiteSpace(strFabricShade))
                {
                    strFabricShade = strFabricShade.Remove(strFabricShade.Length - 3);
                }
                dr["Shade"] = strFabricShade;
            }
        }

        /// <summary>
        /// Runs three parallel running balances, one for service tax and one for each cess, down
        /// the rows in table order, so rows must already be chronological. Only the first row's
        /// openings are used as a seed. Every later row's opening is the previous row's closing.
        /// </summary>
        private void Customize_ServiceTaxServiceTaxRegister(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify)) return;

            Double sg_OpeningST = 0, sg_OpeningEduC = 0, sg_OpeningSheC = 0;
            Double sg_ClosingST = 0, sg_ClosingEduC = 0, sg_ClosingSheC = 0;
            sg_OpeningST = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["ServiceTax_Opening"]);
            sg_OpeningEduC = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["EduCess_Opening"]);
            sg_OpeningSheC = FCAConvert.ToDouble(dsToModify.Tables[0].Rows[0]["SheCess_Opening"]);

            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                dr["ServiceTax_Opening"] = sg_OpeningST;
                dr["EduCess_Opening"] = sg_OpeningEduC;
                dr["SheCess_Opening"] = sg_OpeningSheC;

                // Closing is opening plus credit minus debit, and available credit is opening plus
                // credit. Opening 1000 with credit 200 and debit 500 gives available 1200 and
                // closing 700, and the next row then opens at 700.
                sg_ClosingST = sg_OpeningST + FCAConvert.ToDouble(dr["ServiceTax_Credit"]) - FCAConvert.ToDouble(dr["ServiceTax_Debit"]);
                sg_ClosingEduC = sg_OpeningEduC + FCAConvert.ToDouble(dr["EduCess_Credit"]) - FCAConvert.ToDouble(dr["EduCess_Debit"]);
                sg_ClosingSheC = sg_OpeningSheC + FCAConvert.ToDouble(dr["SheCess_Credit"]) - FCAConvert.ToDouble(dr["SheCess_Debit"]);

                dr["ServiceTax_AvailableCredit"] = sg_OpeningST + FCAConvert.ToDouble(dr["ServiceTax_Credit"]);
                dr["EduCess_AvailableCredit"] = sg_OpeningEduC + FCAConvert.ToDouble(dr["EduCess_Credit"]);
                dr["SheCess_AvailableCredit"] = sg_OpeningSheC + FCAConvert.ToDouble(dr["SheCess_Credit"]);

                dr["ServiceTax_Closing"] = sg_ClosingST;
                dr["EduCess_Closing"] = sg_ClosingEduC;
                dr["SheCess_Closing"] = sg_ClosingSheC;

                sg_OpeningST = sg_ClosingST;
                sg_OpeningEduC = sg_ClosingEduC;
                sg_OpeningSheC = sg_ClosingSheC;
            }
        }

        /// <summary>
        /// Expands the pipe-separated AuthoritySetup string into display columns by position.
        /// Fields missing from the end of a shorter string leave their columns unchanged.
        /// </summary>
        private void Customize_UserMasterAndPrivileges(ref DataSet dsToModify)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify)) return; 

            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                // Split always returns at least one element, so AllowBackDate is set even for an
                // empty setup, to an empty string in that case.
                string[] settings = FCAConvert.ToString(dr["AuthoritySetup"]).Split('|');
                if (settings.Length >= 1)
                {
                    dr["AllowBackDate"] = settings[0];
                }
                if (settings.Length >= 2)
                {
                    dr["AllowPostDate"] = settings[1];
                }
                if (settings.Length >= 3)
                {
                    dr["CreditLimit"] = settings[2];
                }
                if (settings.Length >= 4)
                {
                    dr["CreditDays"] = settings[3];
                }
                if (settings.Length >= 5)
                {
                    dr["AllowRecuringPosting"] = FCAConvert.ToInt32(settings[4]) == 1 ? "Yes" : "No";
                }
                if (settings.Length >= 6)
                {
                    dr["PendingActivityAlert"] = FCAConvert.ToInt32(settings[5]) == 1 ? "Yes" : "No";
                }
                if (settings.Length >= 7)
                {
                    // Codes 2 and 1 map to the two allowed modes, and any other value maps to
                    // "Don't Allow". The negative cash and budget fields use the same mapping, and
                    // negative bank balance uses its own labels for the overdraft limit.
                    dr["NegStock"] = FCAConvert.ToInt32(settings[6]) == 2 ? "Allow With Message" : FCAConvert.ToInt32(settings[6]) == 1 ? "Allow" : "Don't Allow";
                }
                if (settings.Length >= 8)
                {
                    dr["NegCashBalance"] = FCAConvert.ToInt32(settings[7]) == 2 ? "Allow With Message" : FCAConvert.ToInt32(settings[7]) == 1 ? "Allow" : "Don't Allow";
                }
                if (settings.Length >= 9)
                {
                    dr["NegBankBalance"] = FCAConvert.ToInt32(settings[8]) == 2 ? "Beyond OD Limit" : FCAConvert.ToInt32(settings[8]) == 1 ? "Upto OD Limit" : "Don't Allow";
                }
                if (settings.Length >= 10)
                {
                    dr["BudgetExceed"] = FCAConvert.ToInt32(settings[9]) == 2 ? "Allow With Message" : FCAConvert.ToInt32(settings[9]) == 1 ? "Allow" : "Don't Allow";
                }
                if (settings.Length >= 11)
                {
                    dr["AllowAutoReqBasedOnLevel"] = FCAConvert.ToInt32(settings[10]) == 1 ? "Yes" : "No";
                }
                if (settings.Length >= 12)
                {
                    dr["POSCounter"] = FCAConvert.ToInt32(settings[11]) == 1 ? "Store" : "Machine";
                }
            }
        }

    }
}
