using System;
using System.Data;
using System.Linq;

namespace CaltaNiaUtility
{
    /// <summary>
    /// Lookups in the cached master lists (first table of a DataSet).
    /// </summary>
    public static class LANRERIAApplicationMethod
    {
        /// <summary>The first row whose searchColumn holds searchValue, or null.</summary>
        public static DataRow GetRow(DataSet dataSet, string searchColumn, string searchValue)
        {
            if (LANRERIAValidateData.IsNotValidDataSet(dataSet) || !dataSet.Tables[0].Columns.Contains(searchColumn))
                return null;
            return dataSet.Tables[0].Rows.Cast<DataRow>().FirstOrDefault(row =>
                string.Equals(LANRERIAConvert.ToString(row[searchColumn]), searchValue, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The returnColumn of the row found by GetRow, or defaultValue.</summary>
        public static string GetColumnValue(DataSet dataSet, string searchColumn, string searchValue, string returnColumn, string defaultValue = "")
        {
            DataRow row = GetRow(dataSet, searchColumn, searchValue);
            if (row == null || !row.Table.Columns.Contains(returnColumn))
                return defaultValue;
            return LANRERIAConvert.ToString(row[returnColumn]);
        }

        /// <summary>How the value of a document-setup attribute is stored.</summary>
        public static FCATypeOfDocumentSetupType GetTypeofDocumentSetupType(LANRERIADocumentSetupType documentSetupType)
        {
            return FCAApplicationEnum.GetDocumentSetupAttributeValueEnumType(documentSetupType) != null
                || documentSetupType.ToString().StartsWith("AllowedDecimalPoint")
                ? FCATypeOfDocumentSetupType.Numeric : FCATypeOfDocumentSetupType.AlphaNumeric;
        }
    }
}
