/*
 * Turns the rows of a report's column table into column settings keyed by column name. Each cell
 * is read through LANRERIAReportFilterDetail.Column, so a column that the table lacks yields empty
 * text rather than an exception. The conversion never sets GrandSummaryType, GroupSummaryType,
 * IsAddedByLANRERIACustomize or IsUnbound, so these keep their defaults.
 */
using System.Collections.Generic;
using System.Data;

namespace CaltaNiaUtility
{
    /// <summary>
    /// How a report shows one column: caption, data type, grouping and summaries.
    /// </summary>
    public class LANRERIAReportColumnConfiguration
    {
        public string ColumnName;
        public string Caption;
        public LANRERIADataReportColumnDataType DataType;
        public string DataTypeDepCol;
        public int DecimalPoints;
        public string DrillDataColumnName;
        public string DrillObjectColumnName;
        public string Expression;
        public FCADataReportGroupOperation GrandSummaryType;
        public FCADataReportGroupOperation GroupSummaryType;
        public string GroupCaption;
        public string GroupName;
        public string SummaryDependentColumn;
        public bool IsAddedByLANRERIACustomize;
        public bool IsUnbound;
        public int Sequence;
        /// <summary>
        /// This is the only field with a non-default initial value. The conversion hides a column
        /// only when its Visible text is exactly "0", so an empty or missing Visible cell leaves
        /// the column shown.
        /// </summary>
        public bool visible = true;

        /// <summary>
        /// Read-only second name for IsAddedByLANRERIACustomize; it has no storage of its own.
        /// </summary>
        public bool IsAddedByFCACustomize
        {
            get { return IsAddedByLANRERIACustomize; }
        }

        /// <summary>The report's column rows (first table), keyed by column name.</summary>
        public static Dictionary<string, LANRERIAReportColumnConfiguration> ConvertDSToReportColumnConfigration(DataSet dataSet)
        {
            Dictionary<string, LANRERIAReportColumnConfiguration> columns = new Dictionary<string, LANRERIAReportColumnConfiguration>();
            // An invalid data set gives an empty dictionary, never null.
            if (LANRERIAValidateData.IsNotValidDataSet(dataSet))
                return columns;
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                LANRERIAReportColumnConfiguration column = new LANRERIAReportColumnConfiguration
                {
                    ColumnName = LANRERIAReportFilterDetail.Column(row, "ColumnName"),
                    Caption = LANRERIAReportFilterDetail.Column(row, "Caption"),
                    DataType = (LANRERIADataReportColumnDataType)LANRERIAConvert.ToInt32(LANRERIAReportFilterDetail.Column(row, "DataType")),
                    DataTypeDepCol = LANRERIAReportFilterDetail.Column(row, "DataTypeDepCol"),
                    DecimalPoints = LANRERIAConvert.ToInt32(LANRERIAReportFilterDetail.Column(row, "DecimalPoints")),
                    DrillDataColumnName = LANRERIAReportFilterDetail.Column(row, "DrillDataColumnName"),
                    DrillObjectColumnName = LANRERIAReportFilterDetail.Column(row, "DrillObjectColumnName"),
                    Expression = LANRERIAReportFilterDetail.Column(row, "Expression"),
                    GroupCaption = LANRERIAReportFilterDetail.Column(row, "GroupCaption"),
                    GroupName = LANRERIAReportFilterDetail.Column(row, "GroupName"),
                    SummaryDependentColumn = LANRERIAReportFilterDetail.Column(row, "SummaryDependentColumn"),
                    Sequence = LANRERIAConvert.ToInt32(LANRERIAReportFilterDetail.Column(row, "Sequence")),
                    visible = LANRERIAReportFilterDetail.Column(row, "Visible") != "0",
                };
                // Indexer assignment is used here, not Add, so a repeated column name replaces the
                // earlier row instead of throwing, and the last row wins. A table without a
                // ColumnName column stores every row under the empty key and keeps only the last
                // one.
                columns[column.ColumnName] = column;
            }
            return columns;
        }
    }
}
