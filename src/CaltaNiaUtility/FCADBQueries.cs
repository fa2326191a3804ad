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

        // The overdue installments of the bookings: {0} the caller's criteria, {1} the as-on date.
        const string OverDueInstallments = " From REEtBookingInstallment I Inner Join REEtBooking On REEtBooking.ID = I.BookingID" +
            " Left Outer Join MstBranchWarehouse On MstBranchWarehouse.ID = REEtBooking.BranchID Left Outer Join MstParty On MstParty.ID = REEtBooking.PartyID" +
            " Left Outer Join MstREChargeType On MstREChargeType.ID = I.ChargeTypeID" +
            " Where I.DueOn <= LANRERIA_QUERY_FORMATDATE({1}) And I.Amount - ISNULL(I.ReceivedAmount, 0) > 0{0}";
        const string BookingColumns = "Select REEtBooking.ID As BookingID, REEtBooking.CombinedVNo As BookingNo, REEtBooking.VDate As BookingDate, REEtBooking.BranchID," +
            " MstBranchWarehouse.Name As BranchName, REEtBooking.PartyID, MstParty.Name As PartyName, I.ChargeTypeID, MstREChargeType.Name As ChargeTypeName, I.InstNo," +
            " I.Amount As SchduleAmount, I.DueOn, ";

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
            { LANRERIAGetQuerySubType.UTL_Query_LetterReport_SelectOverDueList_Not_Parameterised, BookingColumns +
                "I.Amount - ISNULL(I.ReceivedAmount, 0) As PendingAmount, (Select Top 1 L.DefaultFormat From RELetterSetting L Where L.BranchID = REEtBooking.BranchID" +
                " And L.LetterType = 0) As DefaultFormat" + OverDueInstallments + " Order By BranchName, BookingNo, I.DueOn" },
            { LANRERIAGetQuerySubType.UTL_Query_LetterReport_SelectLetterCatalog_Not_Parameterised,
                "Select LetterType, OverDueDays, DuePer, DefaultFormat From RELetterSetting Where Inactive = 0{0} Order By LetterType" },
            { LANRERIAGetQuerySubType.UTL_Query_LetterReport_SelectOverDueListByBookingID_Not_Parameterised, BookingColumns +
                "ISNULL(I.ReceivedAmount, 0) As ReceiptAmount, DateDiff(Day, I.DueOn, LANRERIA_QUERY_FORMATDATE({1})) As DueDays," +
                " (Select Sum(S.Amount) From REEtBookingInstallment S Where S.BookingID = I.BookingID And S.InstNo = I.InstNo) As InstallmentAmount," +
                " (Select Sum(ISNULL(S.ReceivedAmount, 0)) From REEtBookingInstallment S Where S.BookingID = I.BookingID And S.InstNo = I.InstNo) As InstallmentReceipt," +
                " ISNULL(I.LastLetterType, 0) As LastLetterType, ISNULL(I.LastLetterType, 0) As CurLetterType" + OverDueInstallments + " Order By REEtBooking.ID, I.DueOn" },
            // The party entries the FIFO ageing matches: {0} the caller's criteria, {1} the company database.
            { LANRERIAGetQuerySubType.RPT_OutstandingHeaderForAgeingFadDetail, "Select EtTransactionMaster.PartyID, EtTransactionMaster.SubPartyID, EtTransactionMaster.DebitCredit, EtTransactionMaster.Amount, EtTransactionMaster.VDate, EtTransactionMaster.CombinedVNo, VoucherType.Heading As VTypeHeading"
                + " From EtTransactionMaster Left Outer Join {1}..MstVoucherType VoucherType On VoucherType.VType = EtTransactionMaster.VType"
                + " Where ISNULL(EtTransactionMaster.Exclude, 0) = 0 And EtTransactionMaster.PartyID Is Not Null {0} Order By EtTransactionMaster.VDate, EtTransactionMaster.CombinedVNo" },
            // A key ratio component's amount: {0} the ledger group tree, {1} the sum, {2} the criteria.
            { LANRERIAGetQuerySubType.REPORT_GETKEYRATIOCOMPONENTVALUE, "{0} Select {1} As Amount From EtTransactionMaster TM Where ISNULL(TM.Exclude, 0) = 0 {2}" },
            { LANRERIAGetQuerySubType.StockValuationBalance, StockValuationBalanceQuery },
            { LANRERIAGetQuerySubType.RptDataReportStockValuationItemRateDetailFromStockTransFile, StockValuationReceiptsQuery },
            { LANRERIAGetQuerySubType.ItemPurchasePOSComboRates, StockValuationReceiptsQuery },
            { LANRERIAGetQuerySubType.RptDataReportStockValuationItemRateFromItemPriceList, StockValuationRateMasterQuery },
            { LANRERIAGetQuerySubType.ItemRateMasterBasedSTK, StockValuationRateMasterQuery },
            { LANRERIAGetQuerySubType.RptDataReportStockValuationItemTaxRateFromItemPriceList, StockValuationTaxMasterQuery },
            { LANRERIAGetQuerySubType.ItemWiseTaxDetail, StockValuationTaxMasterQuery },
            // Item stock ageing: the receipts up to {0} ({1} the show mode, which the text does not
            // use), narrowed by {2} (ST, B the bill), {3} the extra cost, {4} the voucher types
            // the valuation leaves out; newest first.
            { LANRERIAGetQuerySubType.ReportQueryWithCount,
                " Select ST.ItemID, ST.BranchID, ST.VDate, ST.StockQty, ST.Rate, {3} as ExtraCost From EtStockTransFile ST LEFT OUTER JOIN EtBillFile B ON B.ID = ST.VID " +
                " Where ISNULL(ST.Exclude, 0) = 0 And ST.RITag = 0 And ST.VType NOT IN {4} And ST.VDate <= LANRERIA_QUERY_FORMATDATE({0}) {2} Order By ST.VDate Desc " },
            // Cash and bank book openings: {0} the from-date, {1} the caller's conditions (TM,
            // MstLedger). The net of the postings before the from-date, debits adding.
            { LANRERIAGetQuerySubType.GetCashBankBookOpeningForSLLedgerWiseReport,
                " Select TM.GLID, MstLedger.Name as GLName, TM.SLID, MstSubLedger.Name as SLName, " +
                " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE({0}) then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, " +
                " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE({0}) then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount " +
                " From EtTransactionMaster TM " +
                " LEFT OUTER JOIN MstLedger ON MstLedger.ID = TM.GLID " +
                " LEFT OUTER JOIN MstSubLedger ON MstSubLedger.ID = TM.SLID " +
                " Where ISNULL(TM.Exclude, 0) = 0 {1} " +
                " Group By TM.GLID, MstLedger.Name, TM.SLID, MstSubLedger.Name " },
        };

        /// <summary>
        /// The query of a subtype with its parts (criteria and clauses the caller built) put in
        /// place, dates as dd/MM/yyyy; a subtype without a text of its own runs the text it is handed.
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
