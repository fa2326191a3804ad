using System;
using System.Data;

namespace CaltaNiaUtility
{
    /// <summary>
    /// Tells whether a result or a value can be used.
    /// </summary>
    public static class LANRERIAValidateData
    {
        /// <summary>True when there is no first table or it has no rows.</summary>
        public static bool IsNotValidDataSet(DataSet dataSet)
        {
            return dataSet == null || dataSet.Tables.Count == 0 || IsNotValidDataTable(dataSet.Tables[0]);
        }

        public static bool IsNotValidDataTable(DataTable dataTable)
        {
            return dataTable == null || dataTable.Rows.Count == 0;
        }

        public static bool IsValidString(object value)
        {
            return !string.IsNullOrWhiteSpace(LANRERIAConvert.ToString(value));
        }

        public static bool IsValidGUID(object value)
        {
            return LANRERIAConvert.ToGuid(value) != Guid.Empty;
        }
    }
}
