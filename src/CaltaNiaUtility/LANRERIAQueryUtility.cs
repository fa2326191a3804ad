using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace CaltaNiaUtility
{
    public static class LANRERIAQueryUtility
    {
        /// <summary>
        /// The final text of a report query. The values come as the where-clause builder lists
        /// them: first one value for each placeholder {n}, then one comma-separated list for each
        /// COMMA_SEPERATED_IN_PARAMETERSk. Placeholder {n} takes value n as the builder wrote it
        /// (dates as dd/MM/yyyy); list k becomes the IN list of search parameter k, and the lists
        /// travel separately, in that order, as the search parameters.
        /// </summary>
        public static string BuildQuery(string prefix, string query, ref string[] searchParameters, object[] values)
        {
            values = values ?? new object[0];
            MatchCollection lists = Regex.Matches(query, @"COMMA_SEPERATED_IN_PARAMETERS(\d+)");
            int listCount = lists.Count == 0 ? 0 : lists.Cast<Match>().Max(list => int.Parse(list.Groups[1].Value)) + 1;
            int valueCount = Math.Max(0, values.Length - listCount);
            searchParameters = values.Skip(valueCount).Select(LANRERIAConvert.ToString).ToArray();
            query = Regex.Replace(query, @"COMMA_SEPERATED_IN_PARAMETERS(\d+)", list => "(" + FCADBQueries.CommaSeperatedIDs(null, int.Parse(list.Groups[1].Value)) + ")");
            query = Regex.Replace(query, @"\{(\d+)\}", placeholder =>
            {
                int index = int.Parse(placeholder.Groups[1].Value);
                if (index >= values.Length)
                    return placeholder.Value;
                return values[index] is DateTime ? LANRERIAConvert.ToDateString((DateTime)values[index]) : LANRERIAConvert.ToString(values[index]);
            });
            return prefix + query;
        }

        /// <summary>The tables and fields that hold a document type.</summary>
        public static string GetTableName(LANRERIAMenuMaster documentType, LANRERIARetrievalInfoType retrievalInfoType)
        {
            switch (retrievalInfoType)
            {
                case LANRERIARetrievalInfoType.Header:
                case LANRERIARetrievalInfoType.MasterTableName:
                    return "EtTransactionMaster";
                case LANRERIARetrievalInfoType.DetailTableName:
                    return "EtTransactionDetail";
                case LANRERIARetrievalInfoType.HeaderFieldName:
                    return "MasterID";
                default:
                    return "DocQty";
            }
        }
    }
}
