/*
 * Reads a report's filter definition rows into one object per row, in table order. Column is the
 * shared cell reader used both here and by the column configuration, and it tolerates tables that
 * lack some columns.
 */
using System.Collections.Generic;
using System.Data;

namespace CaltaNiaUtility
{
    /// <summary>
    /// A filter of a report's definition (a row of the report's filter table).
    /// </summary>
    public class LANRERIAReportFilterDetail
    {
        public string ControlName;
        public string Caption;
        public string ComboItems;
        public string DefaultValue;
        public string FilterFieldName;
        public string FltCriterion;
        public string FltName;
        public string Operator;
        public string ParamName;
        /// <summary>
        /// Filled by a plain cast from the integer in the SelectionOption cell, so a number outside
        /// the enum's members is kept as it is.
        /// </summary>
        public LANRERIAReportFilterSelectionOption SelectionOption;

        /// <summary>One filter per row of the first table; an empty list when there is none.</summary>
        public static List<LANRERIAReportFilterDetail> ConvertDSToReportFilterDeatil(DataSet dataSet)
        {
            List<LANRERIAReportFilterDetail> filters = new List<LANRERIAReportFilterDetail>();
            // An invalid data set yields an empty list rather than null, so callers can iterate
            // the result directly.
            if (LANRERIAValidateData.IsNotValidDataSet(dataSet))
                return filters;
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                filters.Add(new LANRERIAReportFilterDetail
                {
                    ControlName = Column(row, "ControlName"),
                    Caption = Column(row, "Caption"),
                    ComboItems = Column(row, "ComboItems"),
                    DefaultValue = Column(row, "DefaultValue"),
                    FilterFieldName = Column(row, "FilterFieldName"),
                    FltCriterion = Column(row, "FltCriterion"),
                    FltName = Column(row, "FltName"),
                    Operator = Column(row, "Operator"),
                    ParamName = Column(row, "ParamName"),
                    SelectionOption = (LANRERIAReportFilterSelectionOption)LANRERIAConvert.ToInt32(Column(row, "SelectionOption")),
                });
            }
            return filters;
        }

        /// <summary>
        /// Gives empty text when the table has no column of that name, so a definition table with
        /// fewer columns still converts; otherwise the cell goes through LANRERIAConvert.ToString.
        /// </summary>
        internal static string Column(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) ? LANRERIAConvert.ToString(row[column]) : string.Empty;
        }
    }
}
