using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NorlaRex;

namespace CaltaNiaUtility
{
    /// <summary>
    /// Reads that the library makes itself, through the data access its caller hands in.
    /// </summary>
    public static class LANRERIAStaticDataAccessFunctions
    {
        /// <summary>
        /// Runs a stored query; with validate set, a result without rows comes back as null.
        /// </summary>
        public static DataSet GetDataSet(IFCAUtilityDataAccess dataAccess, FCADBQueries.LANRERIAGetQueryType queryType,
            FCADBQueries.LANRERIAGetQuerySubType querySubType, string strDBName, object[] parameters, bool validate)
        {
            DataSet dataSet = dataAccess.GetData(queryType, querySubType, strDBName, parameters);
            return validate && LANRERIAValidateData.IsNotValidDataSet(dataSet) ? null : dataSet;
        }

        /// <summary>True when the server that holds strCompanyDBName has a database named strDBName.</summary>
        public static bool IsDataBaseExists(string strDBName, string strCompanyDBName, IFCAUtilityDataAccess dataAccess)
        {
            return !LANRERIAValidateData.IsNotValidDataSet(dataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonQueries,
                FCADBQueries.LANRERIAGetQuerySubType.DataBaseExists, strCompanyDBName, strDBName));
        }

        /// <summary>True when the user may open the company.</summary>
        public static bool IsPermittedCompany(Guid companyID, Guid userID, string strCompanyDBName, IFCAUtilityDataAccess dataAccess)
        {
            return !LANRERIAValidateData.IsNotValidDataSet(dataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonQueries,
                FCADBQueries.LANRERIAGetQuerySubType.PermittedCompany, strCompanyDBName, companyID, userID));
        }
        /// <summary>The rate that turns an amount in fromCurrency into toCurrency on a date; 1 for the same currency or when no rate is kept.</summary>
        public static double GetCurrencyConversionRate(string strDBName, Guid fromCurrencyID, Guid toCurrencyID, DateTime date, IFCAUtilityDataAccess dataAccess)
        {
            if (fromCurrencyID == Guid.Empty || toCurrencyID == Guid.Empty || fromCurrencyID == toCurrencyID)
                return 1;
            DataSet rates = dataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonQueries, FCADBQueries.LANRERIAGetQuerySubType.CurrencyConversionRate, strDBName, fromCurrencyID, toCurrencyID, date);
            double rate = LANRERIAValidateData.IsNotValidDataSet(rates) ? 0 : LANRERIAConvert.ToDouble(rates.Tables[0].Rows[0]["Rate"]);
            return rate == 0 ? 1 : rate;
        }

        /// <summary>The ID of the currency with that name (or code).</summary>
        public static Guid GetCurrencyID(string currencyName, string strCompanyDBName, string strDataDBName, IFCAUtilityDataAccess dataAccess)
        {
            DataSet currency = dataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonQueries, FCADBQueries.LANRERIAGetQuerySubType.CurrencyID, strDataDBName, currencyName);
            return LANRERIAValidateData.IsNotValidDataSet(currency) ? Guid.Empty : LANRERIAConvert.ToGuid(currency.Tables[0].Rows[0]["ID"]);
        }

        /// <summary>
        /// The criterion that ties the extra cost (freight, duty …) of a stock line to it in the
        /// rate queries: the cost booked on the purchase invoice of a linked purchase challan line,
        /// else the cost booked on the line itself.
        /// </summary>
        public static object GetExtraCostCrit(NorlaRex.LANRERIAInfoCluster infoCluster)
        {
            if (infoCluster.DocumentSetup.GetValue(LANRERIAMenuMaster.PurchaseChallan, LANRERIADocumentSetupType.LINKED) == "1")
                return " And DocumentDetailID IN (Select DetailID From EtLinkage Where VType = " + (int)LANRERIAMenuMaster.PurchaseInvoice + " And DeliveryItemID = EtStockTransFile.VDetailID) ";
            return " And DocumentDetailID = EtStockTransFile.VDetailID ";
        }

        /// <summary>
        /// The valuation rate of an item by the valuation method of the setup (under the stock
        /// master and point-of-sale methods, the item's own method): from its receipts (stock rows
        /// with StockQty, ItemValue and ExtraCost, handed in, or read when nothing is handed in;
        /// only those on or before EffectiveFrom), else from the rate master (Rate, taken out of
        /// the item's TaxRate in the tax master when it has one). FIFO values the balance at the
        /// newest receipts that make it up and LIFO at the oldest (all receipts when no balance is
        /// given); the moving methods take the average of all receipts; the latest-purchase methods
        /// the last receipt; the sales-rate and NAV methods the rate master.
        /// </summary>
        public static double GetItemRateAsPerValuation(NorlaRex.LANRERIAInfoCluster infoCluster, LANRERIAItemRateValuationInput input, IFCAUtilityDataAccess dataAccess)
        {
            // A document line hands in no rows: its item's stock receipts are read here.
            if (input.DsItemRateFromStock == null && input.DsItemRateMasterBased == null)
                input.DsItemRateFromStock = dataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Inventory, FCADBQueries.LANRERIAGetQuerySubType.ItemValuationRate, infoCluster.CompanyInfo.Basic.DBName,
                    input.ItemID, input.SubItemID, input.BranchID, input.EffectiveFrom, input.VoucherID, " And VType NOT IN (" + LANRERIADataReportUtility.GetExcludeVTypeForValuation(infoCluster) + ")");
            LANRERIAStockValuation method = infoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod;
            if (method == LANRERIAStockValuation.ValuationMethodStockMaster || method == LANRERIAStockValuation.PointOfSale)
                method = (LANRERIAStockValuation)LANRERIAConvert.ToInt32(LANRERIADataSetUtility.GetItemInfo(input.ItemID, "ValuationMethod", infoCluster));
            List<DataRow> receipts = RowsOf(input.DsItemRateFromStock, input, "VDate");
            bool extraCost = method != LANRERIAStockValuation.ByLatestPurchaseRate;
            double balance = LANRERIAConvert.ToDouble(input.balance);
            switch (method)
            {
                case LANRERIAStockValuation.BySalesRateBeforeStockDate:
                case LANRERIAStockValuation.MicrosoftDynamicsNav:
                case LANRERIAStockValuation.NAV:
                    receipts.Clear();
                    break;
                case LANRERIAStockValuation.ByLatestPurchaseRate:
                case LANRERIAStockValuation.ByLatestPurchaseRateWithExtraCost:
                case LANRERIAStockValuation.ByLatestPurchaseRateWithExtraCostOrSalesRate:
                    receipts.RemoveRange(0, Math.Max(0, receipts.Count - 1));
                    break;
                case LANRERIAStockValuation.Moving:
                case LANRERIAStockValuation.MovingInwardOutwardWeightedAverage:
                    balance = 0;
                    break;
                case LANRERIAStockValuation.LIFO:
                    break;
                default:
                    receipts.Reverse();
                    break;
            }
            double quantity = 0, amount = 0;
            foreach (DataRow row in receipts)
            {
                double rowQuantity = LANRERIAConvert.ToDouble(row["StockQty"]);
                double taken = balance > 0 ? Math.Min(rowQuantity, balance - quantity) : rowQuantity;
                if (rowQuantity == 0 || taken <= 0)
                    continue;
                quantity += taken;
                amount += taken / rowQuantity * (LANRERIAConvert.ToDouble(row["ItemValue"]) + (extraCost && row.Table.Columns.Contains("ExtraCost") ? LANRERIAConvert.ToDouble(row["ExtraCost"]) : 0));
            }
            if (quantity != 0)
                return amount / quantity;
            List<DataRow> rates = RowsOf(input.DsItemRateMasterBased, input, "EffectiveFrom", true);
            if (rates.Count == 0)
                return 0;
            List<DataRow> taxes = RowsOf(input.DsItemTaxMasterBased, input, "EffectiveFrom");
            double taxRate = taxes.Count == 0 ? 0 : LANRERIAConvert.ToDouble(taxes[taxes.Count - 1]["TaxRate"]);
            return LANRERIAConvert.ToDouble(rates[rates.Count - 1]["Rate"]) / (1 + taxRate / 100);
        }

        /// <summary>
        /// The rows of the input's item (and sub-item, where the rows and the input have one; and
        /// with byBranch, the rows of its branch or of none) dated on or before its EffectiveFrom,
        /// in date order.
        /// </summary>
        static List<DataRow> RowsOf(DataSet rows, LANRERIAItemRateValuationInput input, string dateColumn, bool byBranch = false)
        {
            if (LANRERIAValidateData.IsNotValidDataSet(rows) || !rows.Tables[0].Columns.Contains("ItemID"))
                return new List<DataRow>();
            DataColumnCollection columns = rows.Tables[0].Columns;
            return rows.Tables[0].Rows.Cast<DataRow>().Where(row => LANRERIAConvert.ToGuid(row["ItemID"]) == input.ItemID
                    && (input.SubItemID == Guid.Empty || !columns.Contains("SubItemID") || LANRERIAConvert.ToGuid(row["SubItemID"]) == input.SubItemID)
                    && (!byBranch || !columns.Contains("BranchID") || LANRERIAConvert.ToGuid(row["BranchID"]) == Guid.Empty || LANRERIAConvert.ToGuid(row["BranchID"]) == input.BranchID)
                    && (!columns.Contains(dateColumn) || input.EffectiveFrom == DateTime.MinValue || LANRERIAConvert.ToDateTime(row[dateColumn]).Date <= input.EffectiveFrom.Date))
                .OrderBy(row => columns.Contains(dateColumn) ? LANRERIAConvert.ToDateTime(row[dateColumn]) : DateTime.MinValue).ToList();
        }

        /// <summary>
        /// The value of the stock on a date, in total and per item (per item and sub-item for the
        /// stock trial, whose rows are sub-items), of the selected item groups, sub-groups, items
        /// and categories (sub-groups), or, for a caller that names no menu (the item stock
        /// ageing), of the selected branches, godowns, items and divisions: each balance (receipts
        /// less issues up to the date) at the rate GetItemRateAsPerValuation gives by the valuation
        /// method of the setup, from the receipts up to the date that the valuation does not leave
        /// out, or from the rate master.
        /// </summary>
        public static double GetTotalStockValuation(LANRERIAMenuMaster menuMaster, NorlaRex.LANRERIAInfoCluster infoCluster, DateTime asOnDate, string groupIDs, string subGroupIDs, string itemIDs, string nameType,
            out Dictionary<string, double> itemValues, IFCAUtilityDataAccess dataAccess, StockValuationLevelinProfitLoss level = StockValuationLevelinProfitLoss.ItemWise)
        {
            itemValues = new Dictionary<string, double>();
            string database = infoCluster.CompanyInfo.Basic.DBName, stockCriteria = string.Empty, masterCriteria = string.Empty;
            List<string> lists = new List<string>();
            string[][] selections = menuMaster == LANRERIAMenuMaster.NONE
                ? new[] { new[] { groupIDs, "EtStockTransFile.BranchID", "" }, new[] { subGroupIDs, "EtStockTransFile.GodownID", "" }, new[] { itemIDs, "EtStockTransFile.ItemID", "MstItem.ID" }, new[] { nameType, "EtStockTransFile.DivisionID", "" } }
                : new[] { new[] { groupIDs, "MstItemSubGroup.GroupID", "MstItemSubGroup.GroupID" }, new[] { subGroupIDs, "MstItem.SubGroupID", "MstItem.SubGroupID" },
                    new[] { itemIDs, "EtStockTransFile.ItemID", "MstItem.ID" }, new[] { nameType, "MstItem.SubGroupID", "MstItem.SubGroupID" } };
            foreach (string[] selection in selections)
                if (!string.IsNullOrWhiteSpace(selection[0]))
                {
                    stockCriteria += " And " + selection[1] + " IN (" + FCADBQueries.CommaSeperatedIDs(selection[0], lists.Count) + ")";
                    if (selection[2] != string.Empty)
                        masterCriteria += " And " + selection[2] + " IN (" + FCADBQueries.CommaSeperatedIDs(selection[0], lists.Count) + ")";
                    lists.Add(selection[0]);
                }
            string[] queryParameters = null;
            DataSet stock = dataAccess.GetData(FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportQueries, FCADBQueries.LANRERIAGetQuerySubType.StockValuationBalance, ref queryParameters, asOnDate, stockCriteria), database, lists.ToArray());
            double total = 0;
            if (LANRERIAValidateData.IsNotValidDataSet(stock))
                return total;
            LANRERIAItemRateValuationInput input = new LANRERIAItemRateValuationInput { EffectiveFrom = asOnDate, CurrencyID = infoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID };
            input.DsItemRateFromStock = dataAccess.GetData(FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportQueries, FCADBQueries.LANRERIAGetQuerySubType.RptDataReportStockValuationItemRateDetailFromStockTransFile, ref queryParameters,
                stockCriteria + " And EtStockTransFile.VDate <= LANRERIA_QUERY_FORMATDATE(" + LANRERIAConvert.ToDateString(asOnDate) + ") And RITag = 0 And VType NOT IN (" + LANRERIADataReportUtility.GetExcludeVTypeForValuation(infoCluster) + ") And ISNULL(MstGodown.SkipForValuation, 0) = 0 ",
                GetExtraCostCrit(infoCluster)), database, lists.ToArray());
            input.DsItemRateMasterBased = dataAccess.GetData(FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportQueries, FCADBQueries.LANRERIAGetQuerySubType.RptDataReportStockValuationItemRateFromItemPriceList, ref queryParameters, asOnDate, masterCriteria), database, lists.ToArray());
            input.DsItemTaxMasterBased = dataAccess.GetData(FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportQueries, FCADBQueries.LANRERIAGetQuerySubType.RptDataReportStockValuationItemTaxRateFromItemPriceList, ref queryParameters, asOnDate, masterCriteria), database, lists.ToArray());
            // Receipts add and issues take away, per item, or per item and sub-item in the stock trial.
            bool subItemWise = menuMaster == LANRERIAMenuMaster.Stock_Trial_with_Value;
            Dictionary<string, double> balances = new Dictionary<string, double>();
            foreach (DataRow row in stock.Tables[0].Rows)
            {
                string key = LANRERIAConvert.ToGuid(row["ItemID"]) + (subItemWise ? "|" + LANRERIAConvert.ToGuid(row["SubItemID"]) : string.Empty);
                balances[key] = (balances.ContainsKey(key) ? balances[key] : 0) + (LANRERIAConvert.ToInt32(row["RITag"]) == 0 ? 1 : -1) * LANRERIAConvert.ToDouble(row["StockQty"]);
            }
            foreach (KeyValuePair<string, double> balance in balances)
            {
                input.ItemID = LANRERIAConvert.ToGuid(balance.Key.Split('|')[0]);
                input.SubItemID = subItemWise ? LANRERIAConvert.ToGuid(balance.Key.Split('|')[1]) : Guid.Empty;
                input.balance = balance.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                itemValues[balance.Key] = balance.Value * GetItemRateAsPerValuation(infoCluster, input, dataAccess);
                total += itemValues[balance.Key];
            }
            return total;
        }
    }
}
