using System;
using System.Collections.Generic;
using System.Data;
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

        /// <summary>The criterion that keeps extra-cost vouchers out of stock rates (none by default).</summary>
        public static object GetExtraCostCrit(NorlaRex.LANRERIAInfoCluster infoCluster)
        {
            return string.Empty;
        }

        /// <summary>
        /// The valuation rate of an item: the weighted average of its stock receipts (handed in, or
        /// read when nothing is handed in), else its rate in the rate master.
        /// </summary>
        public static double GetItemRateAsPerValuation(NorlaRex.LANRERIAInfoCluster infoCluster, LANRERIAItemRateValuationInput input, IFCAUtilityDataAccess dataAccess)
        {
            string itemFilter = "ItemID = '" + input.ItemID + "'";
            // A document line hands in no rows: its item's stock receipts are read here.
            if (input.DsItemRateFromStock == null && input.DsItemRateMasterBased == null)
                input.DsItemRateFromStock = dataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Inventory, FCADBQueries.LANRERIAGetQuerySubType.ItemValuationRate, infoCluster.CompanyInfo.Basic.DBName,
                    input.ItemID, input.SubItemID, input.BranchID, input.EffectiveFrom, input.VoucherID);
            if (!LANRERIAValidateData.IsNotValidDataSet(input.DsItemRateFromStock) && input.DsItemRateFromStock.Tables[0].Columns.Contains("ItemID"))
            {
                double quantity = 0, amount = 0;
                foreach (DataRow row in input.DsItemRateFromStock.Tables[0].Select(itemFilter))
                {
                    quantity += LANRERIAConvert.ToDouble(row["Qty"]);
                    amount += LANRERIAConvert.ToDouble(row["Amount"]);
                }
                if (quantity != 0)
                    return amount / quantity;
            }
            if (!LANRERIAValidateData.IsNotValidDataSet(input.DsItemRateMasterBased) && input.DsItemRateMasterBased.Tables[0].Columns.Contains("ItemID"))
            {
                DataRow[] rows = input.DsItemRateMasterBased.Tables[0].Select(itemFilter);
                if (rows.Length > 0)
                    return LANRERIAConvert.ToDouble(rows[0]["Rate"]);
            }
            return 0;
        }

        /// <summary>
        /// The value of the stock on a date, in total and per item, from the valuation rows of the
        /// selected groups and items.
        /// </summary>
        public static double GetTotalStockValuation(LANRERIAMenuMaster menuMaster, NorlaRex.LANRERIAInfoCluster infoCluster, DateTime asOnDate, string groupIDs, string subGroupIDs, string itemIDs, string nameType,
            out Dictionary<string, double> itemValues, IFCAUtilityDataAccess dataAccess, StockValuationLevelinProfitLoss level = StockValuationLevelinProfitLoss.ItemWise)
        {
            itemValues = new Dictionary<string, double>();
            DataSet stock = dataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Reports, FCADBQueries.LANRERIAGetQuerySubType.GetStockBalance, infoCluster.CompanyInfo.Basic.DBName, asOnDate, groupIDs, subGroupIDs, itemIDs, nameType);
            double total = 0;
            if (LANRERIAValidateData.IsNotValidDataSet(stock))
                return total;
            foreach (DataRow row in stock.Tables[0].Rows)
            {
                string key = LANRERIAConvert.ToString(row["ItemID"]);
                double value = LANRERIAConvert.ToDouble(row["Qty"]) * LANRERIAConvert.ToDouble(row["Rate"]);
                itemValues[key] = (itemValues.ContainsKey(key) ? itemValues[key] : 0) + value;
                total += value;
            }
            return total;
        }
    }
}
