// The report jobs: a report run the way the report screen runs it, and the report helpers on
// their own. A report's data file holds the session context rows, the report's definition and
// data, and the parameters XML the screen sends (table ReportParameterXml).
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;

static partial class Jobs
{
    /// <summary>The parameters the screen sends: the row for the menu (MENU or MENU:VARIANT) where the table has a Menu column.</summary>
    static string ReportParameterXml(SqlServerStandIn data, string menu)
    {
        DataTable parameters = data.Tables.Tables["ReportParameterXml"];
        DataRow row = parameters.Columns.Contains("Menu") ? parameters.Select("Menu = '" + menu + "'").First() : parameters.Rows[0];
        return row["Xml"].ToString();
    }

    static LANRERIAMenuMaster Menu(string[] args)
    {
        return (LANRERIAMenuMaster)Enum.Parse(typeof(LANRERIAMenuMaster), Arg(args, 0, "StockDetail").Split(':')[0]);
    }

    /// <summary>Runs a report: MENU [REPORT-DATA.xml], the report's own rows added to the data file's.</summary>
    public static void Report(SqlServerStandIn data, string[] args)
    {
        if (args.Length > 1)
            data.ReadXml(args[1]);
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        Trace.Listeners.Add(new ConsoleTraceListener());
        LANRERIADataReportUtility report = new LANRERIADataReportUtility();
        int ledgerIndex = 0;
        DataSet result = report.GenerateDataSetForDataReport(Menu(args), cluster, ReportParameterXml(data, Arg(args, 0, "StockDetail")), CompanyDB, DataDB, data, ref ledgerIndex);
        Console.WriteLine("heading: {0}\nfilters: {1}\nprint info: {2}", report.GetReportHeading(), report.GetReportDetailString(), report.GetReportPrintExtraInfoString());
        if (result == null)
        {
            Console.WriteLine("no data set");
            return;
        }
        DataTable table = result.Tables[0];
        Console.WriteLine(string.Join(" | ", table.Columns.Cast<DataColumn>().Select(column => column.ColumnName)));
        foreach (DataRow row in table.Rows)
            Console.WriteLine(string.Join(" | ", row.ItemArray.Select(value => value.ToString())));
        Console.WriteLine("{0} row(s)", table.Rows.Count);
    }

    public static void ReportHelpers(SqlServerStandIn data, string[] args)
    {
        LANRERIAMenuMaster menu = Menu(args);
        if (args.Length > 1)
            data.ReadXml(args[1]);
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        LANRERIADataReportParameters parameters = (LANRERIADataReportParameters)FCAXMLUtility.ReadObjectFromString(typeof(LANRERIADataReportParameters), ReportParameterXml(data, Arg(args, 0, "StockDetail")));
        Guid reportID = LANRERIAConvert.ToGuid(parameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportID));
        string query = LANRERIADataReportUtility.CustomizeDataQuery(menu, reportID, data.Tables.Tables["ReportDetail"].Rows[0]["DataQuery"].ToString(), parameters, cluster);
        Console.WriteLine("customised query: " + query);
        List<PrintControlProperty> filters = LANRERIADataReportUtility.FillControlDetail(DataDB, LANRERIAReportFilterDetail.ConvertDSToReportFilterDeatil(
            data.GetData(FCADBQueries.LANRERIAGetQueryType.DML, FCADBQueries.LANRERIAGetQuerySubType.ObjectWiseReportFilters, CompanyDB, (int)menu)), cluster, menu, data);
        Console.WriteLine("filters: " + string.Join(", ", filters.Select(filter => filter.ControlName + " on " + filter.FilterFieldName + " in " + filter.ParamName)));
        List<object> values;
        foreach (KeyValuePair<string, string> where in LANRERIADataReportUtility.CreateWhereClause(query, parameters, filters, DataDB, data, cluster, out values))
            Console.WriteLine("where clause for {0}:{1}", where.Key, where.Value);
        Console.WriteLine("values: " + string.Join("; ", values.Select(value => value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd") : value.ToString())));
        Console.WriteLine("filter summary: " + LANRERIADataReportUtility.ReportDetailString(parameters));
        Console.WriteLine("ageing ranges: [{0}]; with blank ranges: {1} range(s)", string.Join("] [", LANRERIADataReportUtility.GetAgeingList(parameters).Select(range => range[0] + "-" + range[1])),
            LANRERIADataReportUtility.GetAgeingList(new LANRERIADataReportParameters()).Count);
        Console.WriteLine("voucher types left out of valuation: " + LANRERIADataReportUtility.GetExcludeVTypeForValuation(cluster));
    }
}
