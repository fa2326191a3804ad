using System.Collections.Generic;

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

        static readonly Dictionary<LANRERIAGetQuerySubType, string> Queries = new Dictionary<LANRERIAGetQuerySubType, string>
        {
            // The party entries the FIFO ageing matches: {0} the caller's criteria, {1} the company database.
            { LANRERIAGetQuerySubType.RPT_OutstandingHeaderForAgeingFadDetail, "Select EtTransactionMaster.PartyID, EtTransactionMaster.SubPartyID, EtTransactionMaster.DebitCredit, EtTransactionMaster.Amount, EtTransactionMaster.VDate, EtTransactionMaster.CombinedVNo, VoucherType.Heading As VTypeHeading"
                + " From EtTransactionMaster Left Outer Join {1}..MstVoucherType VoucherType On VoucherType.VType = EtTransactionMaster.VType"
                + " Where ISNULL(EtTransactionMaster.Exclude, 0) = 0 And EtTransactionMaster.PartyID Is Not Null {0} Order By EtTransactionMaster.VDate, EtTransactionMaster.CombinedVNo" },
            // A key ratio component's amount: {0} the ledger group tree, {1} the sum, {2} the criteria.
            { LANRERIAGetQuerySubType.REPORT_GETKEYRATIOCOMPONENTVALUE, "{0} Select {1} As Amount From EtTransactionMaster TM Where ISNULL(TM.Exclude, 0) = 0 {2}" },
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
            return string.Format(query, parts ?? new object[0]);
        }
    }
}
