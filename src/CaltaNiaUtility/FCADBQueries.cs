using System;
using System.Collections.Generic;
using System.Linq;

namespace CaltaNiaUtility
{
    /// <summary>
    /// Query texts of the library's own queries, by query type and subtype. Values travel as
    /// parameters: an IN list is a numbered placeholder whose value is passed separately.
    /// </summary>
    public static partial class FCADBQueries
    {
        /// <summary>
        /// The IN-list text for the comma-separated values of placeholder index: the values
        /// themselves go to the data access as search parameter index.
        /// </summary>
        public static string CommaSeperatedIDs(string values, int index)
        {
            return "Select Value From STRING_SPLIT(@InSearchParam" + index + ", ',')";
        }

        // Stock valuation: the stock lines (receipts and issues) up to {0}, narrowed by {1}.
        const string StockValuationBalanceQuery =
            " Select EtStockTransFile.ItemID, EtStockTransFile.SubItemID, EtStockTransFile.RITag, EtStockTransFile.StockQty From EtStockTransFile " +
            " LEFT OUTER JOIN MstItem ON MstItem.ID = EtStockTransFile.ItemID LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
            " Where ISNULL(EtStockTransFile.Exclude, 0) = 0 And EtStockTransFile.VDate <= LANRERIA_QUERY_FORMATDATE({0}) {1} ";
        // The receipts a valuation rate is taken from, with their extra cost: {0} the caller's
        // criteria (EtStockTransFile, MstGodown, MstItem), {1} the extra cost's criterion.
        const string StockValuationReceiptsQuery =
            " Select EtStockTransFile.ItemID, EtStockTransFile.SubItemID, EtStockTransFile.BranchID, EtStockTransFile.DivisionID, EtStockTransFile.VDate, EtStockTransFile.VType, " +
            " EtStockTransFile.StockQty, EtStockTransFile.ItemValue, ISNULL((Select Sum(Case When DebitCredit = 0 then ExtraCost Else -ExtraCost End) From EtStockTransFileExtraCost Where 1=1 {1}), 0) as ExtraCost " +
            " From EtStockTransFile LEFT OUTER JOIN MstBranchWarehouse MstGodown ON MstGodown.ID = EtStockTransFile.GodownID " +
            " LEFT OUTER JOIN MstItem ON MstItem.ID = EtStockTransFile.ItemID LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
            " Where ISNULL(EtStockTransFile.Exclude, 0) = 0 {0} Order By EtStockTransFile.VDate ";
        // The rate master's rates effective on {0}, narrowed by {1} (MstBranch, MstItem, MstItemSubGroup, MstItemGroup).
        const string StockValuationRateMasterQuery =
            " Select MstItemRate.ItemID, MstItemRate.BranchID, MstItemRate.EffectiveFrom, MstItemRate.Rate From MstItemRate " +
            " LEFT OUTER JOIN MstItem ON MstItem.ID = MstItemRate.ItemID LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
            " LEFT OUTER JOIN MstItemGroup ON MstItemGroup.ID = MstItemSubGroup.GroupID LEFT OUTER JOIN MstBranchWarehouse MstBranch ON MstBranch.ID = MstItemRate.BranchID " +
            " Where MstItemRate.EffectiveFrom <= LANRERIA_QUERY_FORMATDATE({0}) {1} Order By MstItemRate.EffectiveFrom ";
        // The items' tax rates effective on {0}, narrowed by {1} (MstItem, MstItemSubGroup).
        const string StockValuationTaxMasterQuery =
            " Select MstItemTaxRate.ItemID, MstItemTaxRate.EffectiveFrom, MstItemTaxRate.TaxRate From MstItemTaxRate " +
            " LEFT OUTER JOIN MstItem ON MstItem.ID = MstItemTaxRate.ItemID LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID " +
            " Where MstItemTaxRate.EffectiveFrom <= LANRERIA_QUERY_FORMATDATE({0}) {1} Order By MstItemTaxRate.EffectiveFrom ";

        static readonly Dictionary<LANRERIAGetQuerySubType, string> Queries = new Dictionary<LANRERIAGetQuerySubType, string>
        {
            [LANRERIAGetQuerySubType.StockValuationBalance] = StockValuationBalanceQuery,
            [LANRERIAGetQuerySubType.RptDataReportStockValuationItemRateDetailFromStockTransFile] = StockValuationReceiptsQuery,
            [LANRERIAGetQuerySubType.ItemPurchasePOSComboRates] = StockValuationReceiptsQuery,
            [LANRERIAGetQuerySubType.RptDataReportStockValuationItemRateFromItemPriceList] = StockValuationRateMasterQuery,
            [LANRERIAGetQuerySubType.ItemRateMasterBasedSTK] = StockValuationRateMasterQuery,
            [LANRERIAGetQuerySubType.RptDataReportStockValuationItemTaxRateFromItemPriceList] = StockValuationTaxMasterQuery,
            [LANRERIAGetQuerySubType.ItemWiseTaxDetail] = StockValuationTaxMasterQuery,
            // Item stock ageing: the receipts up to {0} ({1} the show mode, which the text does not
            // use), narrowed by {2} (ST, B the bill), {3} the extra cost, {4} the voucher types
            // the valuation leaves out; newest first.
            [LANRERIAGetQuerySubType.ReportQueryWithCount] =
                " Select ST.ItemID, ST.BranchID, ST.VDate, ST.StockQty, ST.Rate, {3} as ExtraCost From EtStockTransFile ST LEFT OUTER JOIN EtBillFile B ON B.ID = ST.VID " +
                " Where ISNULL(ST.Exclude, 0) = 0 And ST.RITag = 0 And ST.VType NOT IN {4} And ST.VDate <= LANRERIA_QUERY_FORMATDATE({0}) {2} Order By ST.VDate Desc ",
        };

        /// <summary>
        /// The query of a subtype with its parts (criteria and clauses the caller built) put in
        /// place; a subtype without a text of its own runs the text it is handed.
        /// </summary>
        public static string GetQuery(LANRERIAGetQueryType queryType, LANRERIAGetQuerySubType querySubType, ref string[] searchParameters, params object[] parts)
        {
            string query;
            if (!Queries.TryGetValue(querySubType, out query))
                return parts != null && parts.Length > 0 ? LANRERIAConvert.ToString(parts[0]) : string.Empty;
            // Dates go in as dd/MM/yyyy, the form the where-clause builder writes them in.
            return string.Format(query, (parts ?? new object[0]).Select(part => part is DateTime ? LANRERIAConvert.ToDateString((DateTime)part) : part).ToArray());
        }
    }
}
