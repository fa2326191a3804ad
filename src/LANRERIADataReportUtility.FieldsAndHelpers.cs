/*
 * Report post-processing for LANRERIADataReportUtility that rewrites the first table of an already
 * fetched DataSet. Customize_POSStockWithSalesAnalysis fetches rate data sets chosen by the stock
 * valuation method. It then prices each stock row, caching a rate and a balance under a DataTable
 * filter string built by GetStockValuationKey. Customize_BillOutstandingSummary fills ageing days.
 * Behind report flags, it also appends ledger balances to party names and adds cheque-in-hand and
 * PDC rows. Both methods read shared static state (m_InfoCluster, m_iUtilityDataAccess,
 * m_DataRetrivals), which must be assigned before either runs.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;
using CaltaNiaUtility;

#endregion

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
         //================================================================
        #region "Data Members"
         //================================================================

         //------------------Support data for printing data ----------
         private static IFCAUtilityDataAccess m_iUtilityDataAccess = null;
         /// <summary>
         /// These fields are static, so every instance of the class shares one copy of this
         /// context.
         /// </summary>
         private static string m_strCompanyDBName = string.Empty;
         private static string m_strDataDBName = string.Empty;
         private static string m_ReportHeading = string.Empty;
         private static string m_ReportSubHeading = string.Empty;
         private static string m_ReportDetailString = string.Empty;
         private static string m_ReportPrintExtraInfoString = string.Empty;

         private static Guid m_UserID = Guid.Empty;
         private static LANRERIAServiceUserType m_UserType = LANRERIAServiceUserType.None;
         private static Guid m_LoginDivisionID = Guid.Empty;
         private static LANRERIAInfoCluster m_InfoCluster = null;
        /// <summary>
        /// GetLedgerBalance is called on this field only when the ReportWise16 flag is set, and it
        /// must be non-null in that case.
        /// </summary>
        private static LANRERIADataRetrivals2 m_DataRetrivals = null;
        #endregion
        #region "Customize Getdata for Individual Result for Reports"
        //================================================================
        private void Customize_POSStockWithSalesAnalysis(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            // The first table must carry ItemID, BranchID, SubItemID, ClosingStock and StockValue
            // columns, because the loop below reads or writes each of them.
            DataTable dtStock = dsToModify.Tables[0];
            // Master-based rate and tax lookups and every valuation input use the current moment,
            // not a date taken from the report parameters.
            DateTime EffectiveFrom = DateTime.Now;
            DataSet dsItemRatesFromStock = null;
            DataSet dsItemRateMasterBased = null;
            DataSet dsItemTaxMasterBased = null;
            DataSet dsItemRatesFromStockPurchaseInvoice = null;
            // Rates taken from stock transactions are needed only for valuation methods other than
            // Moving and the two NAV variants. For those three methods this data set stays null.
            if (m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod != LANRERIAStockValuation.Moving
                && m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod != LANRERIAStockValuation.MicrosoftDynamicsNav
                && m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod != LANRERIAStockValuation.NAV)
            {
                string strCriteria1 = string.Empty;
                List<string> strInSearchValues1 = new List<string>();
                int i = 0;
                LANRERIADataReportParameterInfo paramInstanceBranch = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchID);
                LANRERIADataReportParameterInfo paramInstanceItem = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemID);

				// Selecting every branch adds no filter. A blank value or a full selection both
				// leave branches unrestricted.
				if (!string.IsNullOrWhiteSpace(paramInstanceBranch.Value) && paramInstanceBranch.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
				{
					// i is the placeholder index handed to CommaSeperatedIDs. The matching value
					// is added to strInSearchValues1 at the same position, so the two must advance
					// together.
					strCriteria1 += " And EtStockTransFile.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(paramInstanceBranch.Value, i) + ")";
					strInSearchValues1.Add(paramInstanceBranch.Value);
					++i;
				}
				// An exclude-list item parameter adds no filter here, so rates come back for all
				// items in the chosen branches.
				if (paramInstanceItem.ListState != LANRERIADataReportListStateEnum.ExcludeList && !string.IsNullOrWhiteSpace(paramInstanceItem.Value))
				{
					strCriteria1 += " And EtStockTransFile.ItemID IN (" + FCADBQueries.CommaSeperatedIDs(paramInstanceItem.Value, i) + ")";
					strInSearchValues1.Add(paramInstanceItem.Value);
					++i;
				}    
                string[] paramArray = null;
                // Beyond the user filters, the query drops rows with a non-zero RITag, voucher
                // types excluded for valuation, and godowns flagged SkipForValuation.
                string strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Report, FCADBQueries.LANRERIAGetQuerySubType.ItemPurchasePOSComboRates, ref paramArray, strCriteria1 + " And RITag =0 And Vtype not in ("+GetExcludeVTypeForValuation(m_InfoCluster)+")  And ISNULL(MstGodown.SkipForValuation,0) = 0 ", LANRERIAStaticDataAccessFunctions.GetExtraCostCrit(m_InfoCluster));
                dsItemRatesFromStock = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, strInSearchValues1.ToArray());
                // The purchase-bill-only rates are fetched only when the company-level method is
                // MovingInwardOutwardWeightedAverage. The loop hands them to rows valued by that
                // method.
                if (m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod == LANRERIAStockValuation.MovingInwardOutwardWeightedAverage)
                {
                    strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Report, FCADBQueries.LANRERIAGetQuerySubType.ItemPurchasePOSComboRates, ref paramArray, strCriteria1 + " And VType = " + LANRERIAMenuMaster.PurchaseBill.GetHashCode(), LANRERIAStaticDataAccessFunctions.GetExtraCostCrit(m_InfoCluster));
                    dsItemRatesFromStockPurchaseInvoice = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, strInSearchValues1.ToArray());
                }
            }
            // The NAV methods price from rate and tax masters instead of stock transactions. Only
            // one item-level filter applies, in priority order: item, then sub-group, then group.
            if (m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod == LANRERIAStockValuation.MicrosoftDynamicsNav  ||
                    m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod == LANRERIAStockValuation.NAV )
            {
                string strCriteria1 = string.Empty;
                List<string> strInSearchValues1 = new List<string>();
                int i = 0;

                LANRERIADataReportParameterInfo paramInstanceBranch = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchID);
                LANRERIADataReportParameterInfo paramInstanceItem = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemID);
                LANRERIADataReportParameterInfo paramInstanceITemSubGrp = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemSubGroupID);
                LANRERIADataReportParameterInfo paramInstanceITemGrp = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemGroupID);

                if (!string.IsNullOrWhiteSpace(paramInstanceBranch.Value) && paramInstanceBranch.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
                {
                    strCriteria1 += " And MstBranch.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramInstanceBranch.Value, i) + ")";
                    strInSearchValues1.Add(paramInstanceBranch.Value);
                    ++i;
                }
                if (paramInstanceItem.ListState != LANRERIADataReportListStateEnum.ExcludeList && !string.IsNullOrWhiteSpace(paramInstanceItem.Value))
                {
                    strCriteria1 += " And MstItem.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramInstanceItem.Value, i) + ")";
                    strInSearchValues1.Add(paramInstanceItem.Value);
                    ++i;
                }
                else if (paramInstanceITemSubGrp.ListState != LANRERIADataReportListStateEnum.ExcludeList && !string.IsNullOrWhiteSpace(paramInstanceITemSubGrp.Value))
                {
                    strCriteria1 += " And MstItemSubGroup.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramInstanceITemSubGrp.Value, i) + ")";
                    strInSearchValues1.Add(paramInstanceITemSubGrp.Value);
                    ++i;
                }
                else if (paramInstanceITemGrp.ListState != LANRERIADataReportListStateEnum.ExcludeList && !string.IsNullOrWhiteSpace(paramInstanceITemGrp.Value))
                {
                    strCriteria1 += " And MstItemGroup.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramInstanceITemGrp.Value, i) + ")";
                    strInSearchValues1.Add(paramInstanceITemGrp.Value);
                    ++i;
                }
                string[] paramArray = null;
                string strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Report, FCADBQueries.LANRERIAGetQuerySubType.ItemRateMasterBasedSTK,ref paramArray,EffectiveFrom,strCriteria1);
                dsItemRateMasterBased = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, strInSearchValues1.ToArray());
                
                // The tax query is rebuilt without any branch filter. Its group filter goes
                // through the sub-group's GroupID column instead of MstItemGroup.ID.
                strCriteria1 = string.Empty;
                strInSearchValues1.Clear();
                i = 0;             
                if (paramInstanceItem.ListState != LANRERIADataReportListStateEnum.ExcludeList && !string.IsNullOrWhiteSpace(paramInstanceItem.Value))
                {
                    strCriteria1 += " And MstItem.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramInstanceItem.Value, i) + ")";
                    strInSearchValues1.Add(paramInstanceItem.Value);
                    ++i;
                }
                else if (paramInstanceITemSubGrp.ListState != LANRERIADataReportListStateEnum.ExcludeList && !string.IsNullOrWhiteSpace(paramInstanceITemSubGrp.Value))
                {
                    strCriteria1 += " And MstItemSubGroup.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramInstanceITemSubGrp.Value, i) + ")";
                    strInSearchValues1.Add(paramInstanceITemSubGrp.Value);
                    ++i;
                }
                else if (paramInstanceITemGrp.ListState != LANRERIADataReportListStateEnum.ExcludeList && !string.IsNullOrWhiteSpace(paramInstanceITemGrp.Value))
                {
                    strCriteria1 += " And MstItemSubGroup.GroupID IN (" + FCADBQueries.CommaSeperatedIDs(paramInstanceITemGrp.Value, i) + ")";
                    strInSearchValues1.Add(paramInstanceITemGrp.Value);
                    ++i;
                }
                paramArray = null;
                strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Report, FCADBQueries.LANRERIAGetQuerySubType.ItemWiseTaxDetail, ref paramArray, EffectiveFrom, strCriteria1);
                dsItemTaxMasterBased = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, strInSearchValues1.ToArray());
            }

            // This starts as the company method. Under PointOfSale it is replaced on each row by
            // the item's own ValuationMethod.
            LANRERIAStockValuation dsStockValuation = m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod;
            // Both caches are keyed by the filter string from GetStockValuationKey. Rows that
            // share a key reuse one balance and one rate. For example, under Consolidated costing
            // the same item in two branches is priced once.
            Dictionary<string, double> ItemRateTable = new Dictionary<string, double>();
            Dictionary<string, double> ItemRateTableBalance = new Dictionary<string, double>();
            foreach (DataRow drStock in dtStock.Rows)
            {
                if (m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod == LANRERIAStockValuation.PointOfSale)
                {
                    dsStockValuation = (LANRERIAStockValuation)LANRERIAConvert.ToInt32(LANRERIADataSetUtility.GetItemInfo(drStock["ItemID"],"ValuationMethod",m_InfoCluster));
                }
                LANRERIAItemRateValuationInput itemRateValuationInput = new LANRERIAItemRateValuationInput();
                itemRateValuationInput.BranchID = LANRERIAConvert.ToGuid(drStock["BranchID"]);
                itemRateValuationInput.CurrencyID = m_InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID;
                itemRateValuationInput.DivisionID = m_InfoCluster.DivisionInfo.LoginDivisionID;
                if (dsStockValuation == LANRERIAStockValuation.MovingInwardOutwardWeightedAverage)
                {
                    itemRateValuationInput.DsItemRateFromStock = dsItemRatesFromStockPurchaseInvoice;
                }
                else
                {
                    itemRateValuationInput.DsItemRateFromStock = dsItemRatesFromStock;
                }
                itemRateValuationInput.DsItemRateMasterBased = dsItemRateMasterBased;
                itemRateValuationInput.DsItemTaxMasterBased = dsItemTaxMasterBased;
                itemRateValuationInput.EffectiveFrom = EffectiveFrom;

                // GodownID and UPCID are always empty here, so the UPC clause of the key is never
                // added for these rows.
                itemRateValuationInput.GodownID = Guid.Empty;
                itemRateValuationInput.ItemID = LANRERIAConvert.ToGuid(drStock["ItemID"]);
                itemRateValuationInput.PartyID = Guid.Empty;
                itemRateValuationInput.SubItemID = LANRERIAConvert.ToGuid(drStock["SubItemID"]);
                itemRateValuationInput.UPCID = Guid.Empty;

                double ItemRate = 0;
                double Balance = 0;
                string key = GetStockValuationKey(itemRateValuationInput);
                if (ItemRateTable.ContainsKey(key))
                {
                    ItemRate = ItemRateTable[key];
                    Balance = ItemRateTableBalance[key];
                }
                else
                {
                    // The balance passed to the valuation is the total ClosingStock of every row
                    // matching the key, not just this row's stock. It goes to the valuation input
                    // as a string.
                    Balance = GetStockValuationBalance(dsToModify.Tables[0], key);
                    ItemRateTableBalance.Add(key, Balance);
                    itemRateValuationInput.balance = Balance.ToString();
                    ItemRate = LANRERIAStaticDataAccessFunctions.GetItemRateAsPerValuation(m_InfoCluster, itemRateValuationInput, m_iUtilityDataAccess);
                    ItemRateTable.Add(key, ItemRate);
                }
                // For example, a ClosingStock of 10 at a rate of 2.5 gives a StockValue of 25.
                drStock["StockValue"] = LANRERIAConvert.ToDouble(drStock["ClosingStock"]) * ItemRate;
            }
        }
        /// <summary>
        /// Returns the sum of ClosingStock over the rows that match crit, which is a
        /// DataTable.Select filter expression. It returns 0 for a null table or when no row
        /// matches.
        /// </summary>
        private double GetStockValuationBalance(DataTable dtStock, string crit)
        {
            if(dtStock==null)
            {
                return 0;
            }
            DataRow[] drRows = dtStock.Select(crit);
            if(drRows==null || drRows.Length == 0 )
            {
                return 0;
            }
            double balance = 0;
            foreach(DataRow dr in drRows)
            {
                balance+=LANRERIAConvert.ToDouble(dr["ClosingStock"]);
            }
            return balance;
        }
        /// <summary>
        /// Builds a DataTable.Select filter that defines the grouping level for stock costing. For
        /// example, BranchWise costing with inward rates on sub-items yields " ItemID = 'X' And
        /// DivisionID = 'D' And BranchID = 'B' And SubItemID = 'S'". Consolidated costing without
        /// divisions yields only the ItemID clause.
        /// </summary>
        private string GetStockValuationKey(LANRERIAItemRateValuationInput itemRateValuationInput)
        {
            string key = string.Empty;
            key += " ItemID = '" + itemRateValuationInput.ItemID + "'";
            if (m_InfoCluster.CompanyDivisionSetup.Inventory.StockCosting == LANRERIAConsolidationLevel.Consolidated)
            {
                if (m_InfoCluster.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.Yes)
                {
                    key += " And DivisionID = '" + itemRateValuationInput.DivisionID + "'";
                }
            }
            else if (m_InfoCluster.CompanyDivisionSetup.Inventory.StockCosting == LANRERIAConsolidationLevel.BranchWise)
            {
                key += " And DivisionID = '" + itemRateValuationInput.DivisionID + "'";
                key += " And BranchID = '" + itemRateValuationInput.BranchID + "'";
            }
            else if (m_InfoCluster.CompanyDivisionSetup.Inventory.StockCosting == LANRERIAConsolidationLevel.Godownwise && m_InfoCluster.CompanyDivisionSetup.General.WareHouseApplicable == LANRERIAYesNo.Yes)
            {
                key += " And DivisionID = '" + itemRateValuationInput.DivisionID + "'";
                key += " And BranchID = '" + itemRateValuationInput.BranchID + "'";
                key += " And GodownID = '" + itemRateValuationInput.GodownID + "'";
            }

            // A sub-item or UPC clause is added only when that ID is non-empty, so items without
            // sub-items group at the item level.
            if (m_InfoCluster.CompanyDivisionSetup.Inventory.InwardRateOn == LANRERIARateItemLevelOn.SubItem && itemRateValuationInput.SubItemID != Guid.Empty)
            {
                key += " And SubItemID = '" + itemRateValuationInput.SubItemID + "'";
            }
            else if (m_InfoCluster.CompanyDivisionSetup.Inventory.InwardRateOn == LANRERIARateItemLevelOn.UPC && itemRateValuationInput.UPCID != Guid.Empty)
            {
                key += " And UPCID = '" + itemRateValuationInput.UPCID + "'";
            }
            return key;
        }
        private void Customize_BillOutstandingSummary(LANRERIAMenuMaster reportObject, ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtBillOutstanding = dsToModify.Tables[0];
            // Without a Days column the method returns at once. Ledger balances and cheque rows
            // are then skipped as well.
            if (!dtBillOutstanding.Columns.Contains("Days"))
            {
                return;
            }
            // dptValue is declared outside the loop. A row that matches no ageing branch, such as
            // option 2 on another report, receives the previous row's value, or 0 if it is the
            // first.
            int dptValue = 0;
            List<Guid> partyIds = new List<Guid>();
            Guid partyID =Guid.Empty;
            DateTime dtEffectiveDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.EffectiveDate));
            LANRERIADataReportParameterInfo paramInstanceGodown = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchIDCommon);
            LANRERIADataReportParameterInfo paramInstanceBranch = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchID);
            LANRERIADataReportParameterInfo paramInstanceCC = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.CostCategoryID);
            int BillAgeingOption = LANRERIAConvert.ToInt32(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AgingTypeOption));

            bool hasTransDate = dtBillOutstanding.Columns.Contains("PartyDate");

            foreach (DataRow dr in dtBillOutstanding.Rows)
            {
                partyID = LANRERIAConvert.ToGuid(dr["PartyID"]);
                // Parties are collected before the OSAmt test, so parties with no positive
                // outstanding still get ledger balances and cheque rows.
                if (partyID != Guid.Empty && !partyIds.Contains(partyID))
                {
                    partyIds.Add(partyID);
                }
                // Rows with zero or negative outstanding keep whatever Days value they already
                // hold.
                if (LANRERIAConvert.ToDouble(dr["OSAmt"]) <= 0)
                {
                    continue;
                }
                if (BillAgeingOption == 0)//BillDate
                {
                    // Days counts whole days up to the effective date. A bill dated ten days
                    // earlier gives 10, and a date after the effective date gives a negative
                    // count.
                    TimeSpan time = dtEffectiveDate.Subtract(LANRERIAConvert.ToDateTime(dr["BillDate"]));
                    dptValue = time.Days;
                }
                else if (BillAgeingOption == 1)//DueDate
                {
                    TimeSpan time = dtEffectiveDate.Subtract(LANRERIAConvert.ToDateTime(dr["DueDate"]));
                    dptValue = time.Days;
                }
                else if (BillAgeingOption == 2 && reportObject == LANRERIAMenuMaster.BillOutstandingCreditorSummary)//Supplier wise billDate and transDate
                {
                    // When the table lacks a PartyDate column, supplier ageing falls back to the
                    // bill date.
                    if (hasTransDate)
                    {
                        TimeSpan time = dtEffectiveDate.Subtract(LANRERIAConvert.ToDateTime(dr["PartyDate"]));
                        dptValue = time.Days;
                    }
                    else
                    {
                        TimeSpan time = dtEffectiveDate.Subtract(LANRERIAConvert.ToDateTime(dr["BillDate"]));
                        dptValue = time.Days;
                    }
                }
                dr["Days"] = dptValue;

            }
            // The BranchID parameter's comma list becomes a quoted IN list, for example a,b
            // becomes 'a','b'.
            string partyIDInCritWithSingleQuote = paramInstanceBranch.Value;
            if (partyIDInCritWithSingleQuote != string.Empty)
            {
                partyIDInCritWithSingleQuote = ToQuotedInList(partyIDInCritWithSingleQuote);
            }
            string accLedgerInCrit = paramInstanceCC.Value;
            if (accLedgerInCrit != string.Empty)
            {
                accLedgerInCrit = ToQuotedInList(accLedgerInCrit);
            }
            string costCatInCrit = string.Empty;
            // The BranchIDCommon selection is used only when something is selected and the list is
            // not an exclude list. Otherwise an empty criterion is passed.
            if (paramInstanceGodown.SelectedItemCount > 0 && paramInstanceGodown.ListState != LANRERIADataReportListStateEnum.ExcludeList)
            {
                costCatInCrit = paramInstanceGodown.Value;
                costCatInCrit = ToQuotedInList(costCatInCrit);
                
            }
            // With ReportWise16 set, each row's PartyName gets the party's supplier ledger balance
            // appended. Parties missing from the result show 0.
            if (LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportWise16)))
            {
                Dictionary<Guid, double> personWiseLedgerBalances = m_DataRetrivals.GetLedgerBalance(GetBalanceType.SupplierBalance, partyIds, partyIDInCritWithSingleQuote, accLedgerInCrit, dtEffectiveDate, Guid.Empty, costCatInCrit, BalanceDisplayMode.BranchWise, string.Empty, true);
                foreach (DataRow drBillOutstanding in dtBillOutstanding.Rows)
                {
                    
                    partyID = LANRERIAConvert.ToGuid(drBillOutstanding["PartyID"]);
                    drBillOutstanding["PartyName"] = LANRERIAConvert.ToString(drBillOutstanding["PartyName"]) + "  - Ledger Balance: " + GetFormatedCurrency(personWiseLedgerBalances.ContainsKey(partyID) ? personWiseLedgerBalances[partyID] : 0);

                }

            }//Show Ledger
            // ReportWise24 gates both the cheque-in-hand block and the PDC block below, so the two
            // row sets always appear together.
            bool showChek = LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportWise24));
            DataSet dsCheques = null;
            if(showChek)
            {
                // The cheque-in-hand query receives no parameters. Only the PDC query below is
                // given the effective date.
                dsCheques = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Report, FCADBQueries.LANRERIAGetQuerySubType.ChequeInhand, m_InfoCluster.CompanyInfo.Basic.DBName, null);
                if (LANRERIAValidateData.IsNotValidDataSet(dsCheques))
                {
                    dsCheques = null;
                }
                if (dsCheques != null)
                {
                    foreach (Guid pId in partyIds)
                    {
                        // Cheques are added only for parties already present in the report rows.
                        // Cheques of other parties are ignored.
                        DataRow[] drs = dsCheques.Tables[0].Select("PartyID = '" + pId + "'");
                        if (drs != null && drs.Length > 0)
                        {
                            foreach (DataRow dr in drs)
                            {
                                // The appended rows come after the ageing loop, so their Days
                                // stays at the column default. Columns missing from the table are
                                // skipped by UpdateColumn.
                                DataRow drNew = dtBillOutstanding.NewRow();
                                UpdateColumn(drNew, "PartyID", pId);
                                UpdateColumn(drNew, "BillDate", dr["PresentDate"]);
                                UpdateColumn(drNew, "BillNo", dr["VNo"]);
                                UpdateColumn(drNew, "ChequeNo", dr["ChequeNo"]);
                                UpdateColumn(drNew, "PartyGL", dr["GLName"]);
                                UpdateColumn(drNew, "PartyName", dr["PartyName"] + " - " + dr["IDName"] + " - Cheques In Hand");
                                UpdateColumn(drNew, "BillAmount", dr["Amount"]);
                                dtBillOutstanding.Rows.Add(drNew);
                            }
                        }
                    }
                }
            }
            
            showChek = LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportWise24));
            if (showChek)
            {
                // Same row construction as the cheque block, but for post-dated cheques as of the
                // effective date, labelled "PDC In Hand".
                DataSet ds = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Report, FCADBQueries.LANRERIAGetQuerySubType.PDCInhand, m_InfoCluster.CompanyInfo.Basic.DBName, new object[] { dtEffectiveDate });
                if (!LANRERIAValidateData.IsNotValidDataSet(ds))
                {
                    foreach (Guid pId in partyIds)
                    {
                        DataRow[] drs = ds.Tables[0].Select("PartyID = '" + pId + "'");
                        if (drs != null && drs.Length > 0)
                        {
                            foreach (DataRow dr in drs)
                            {
                                DataRow drNew = dtBillOutstanding.NewRow();
                                UpdateColumn(drNew, "PartyID", pId);
                                UpdateColumn(drNew, "BillDate", dr["PresentDate"]);
                                UpdateColumn(drNew, "BillNo", dr["VNo"]);
                                UpdateColumn(drNew, "ChequeNo", dr["ChequeNo"]);
                                UpdateColumn(drNew, "PartyGL", dr["GLName"]);
                                UpdateColumn(drNew, "PartyName", dr["PartyName"] + " - " + dr["IDName"] + " - PDC In Hand");
                                UpdateColumn(drNew, "BillAmount", dr["Amount"]);
                                dtBillOutstanding.Rows.Add(drNew);
                            }
                        }
                    }
                }
            }
            
        }
        /// <summary>
        /// Formats a balance according to BalanceDisplayType. CrBal negates the amount before
        /// formatting. DrOrCr wraps a negative result in parentheses, so -500 becomes "(" plus the
        /// formatted amount plus ")".
        /// </summary>
        private string GetFormatedCurrency(double amount)
        {
            if (m_InfoCluster.CompanyDivisionSetup.General.BalanceDisplayType == LANRERIABalanceFigure.CrBal)
            {
                amount = -amount;
            }
            string amountInWordsString = m_InfoCluster.CurrencyNumberInfo.GetFormatedCurrency(amount, m_InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID, false, (m_InfoCluster.CompanyDivisionSetup.General.BalanceDisplayType == LANRERIABalanceFigure.CrBal), false, true);
            if (m_InfoCluster.CompanyDivisionSetup.General.BalanceDisplayType == LANRERIABalanceFigure.DrOrCr && amount < 0)
            {
                amountInWordsString = "(" + amountInWordsString + ")";
            }
            return amountInWordsString;
        }
        /// <summary>
        /// Doubles embedded single quotes, then turns each comma into a quote-comma-quote. For
        /// example, a,b becomes 'a','b', O'N becomes 'O''N', and an empty string becomes ''.
        /// </summary>
        private static string ToQuotedInList(string commaSeparatedValues)
        {
            return "'" + commaSeparatedValues.Replace("'", "''").Replace(",", "','") + "'";
        }
        /// <summary>
        /// Writes a value only when the column exists, so the added cheque rows fit tables whose
        /// schema lacks some of these columns.
        /// </summary>
        private static void UpdateColumn(DataRow dr, string columnName, object value)
        {
            if (dr.Table.Columns.Contains(columnName))
            {
                dr[columnName] = value;
            }
        }
        #endregion // "Customize Getdata for Individual Result for Reports"
    }
}
