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
            return string.Format(query, (parts ?? new object[0]).Select(part => part is DateTime ? LANRERIAConvert.ToDateString((DateTime)part) : part).ToArray());
        }
    }
}
