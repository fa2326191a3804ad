using System.Linq;

namespace CaltaNiaUtility
{
    public static class LANRERIAQueryUtility
    {
        /// <summary>
        /// The final text of a report query; the values of its IN-list placeholders travel
        /// separately, in placeholder order, as the search parameters.
        /// </summary>
        public static string BuildQuery(string prefix, string query, ref string[] searchParameters, object[] values)
        {
            searchParameters = (values ?? new object[0]).Select(LANRERIAConvert.ToString).ToArray();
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
