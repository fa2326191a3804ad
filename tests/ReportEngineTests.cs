/*
 * Tests LANRERIADataReportUtility piece by piece. A whole job runs the party ledger ageing report,
 * and other tests cover the checks that make a run give null, CustomizeDataQuery's token
 * replacement, CreateWhereClause, and the helpers for filter setup, detail text, ageing ranges and
 * valuation exclusions. Every parameter is built through the local P, which also fills the caption
 * and value description that ReportDetailString reads. AgeingReport and AgeingParameters set up
 * the one report the job tests run, while the other tests call the static methods directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;
using static TestData;
using Name = CaltaNiaUtility.LANRERIADataReportParameterNameEnum;

// The report engine keeps a run's state in static fields, so its tests run one at a time.
[Collection("Report engine")]
public class ReportEngineTests
{
    /// <summary>
    /// Ageing is a fixed report ID, and the ageing columns asserted below are filled for a run
    /// under it; Party and Shirt are fresh.
    /// </summary>
    static readonly Guid Ageing = new Guid("05876f87-7388-4fa0-ab21-2cf5395b1ac8"), Party = Guid.NewGuid(), Shirt = Guid.NewGuid();
    /// <summary>
    /// Other is not among the selected branches, so its rows must be filtered out.
    /// </summary>
    const string Main = "44444444-0000-0000-0000-000000000001", Depot = "44444444-0000-0000-0000-000000000002", Other = "44444444-0000-0000-0000-000000000003";

    /// <summary>The shared parameter with the caption and value description the screen shows for it.</summary>
    static LANRERIADataReportParameterInfo P(Name name, string value, LANRERIADataReportParamControlTypeEnum type = LANRERIADataReportParamControlTypeEnum.ComboItems,
        int selected = 1, LANRERIADataReportListStateEnum state = LANRERIADataReportListStateEnum.Selected, bool visible = true)
    {
        // DisplayText becomes the enum name and ValueDescription the raw value, the two texts
        // ReportDetailString prints.
        LANRERIADataReportParameterInfo parameter = TestData.P(name, value, state, selected, visible, type);
        parameter.DisplayText = name.ToString();
        parameter.ValueDescription = value;
        return parameter;
    }

    static LANRERIADataReportParameters Parameters(params LANRERIADataReportParameterInfo[] parameters)
    {
        return new LANRERIADataReportParameters { Parameters = parameters.ToList() };
    }

    static PrintControlProperty Filter(string control, string field, string operation = "", int selection = 0, string token = "LANRERIA_REPORT_PARAM1")
    {
        // Defaults to no operator, selection option 0 and the PARAM1 token, the placeholder in the
        // query that the filter's condition replaces.
        return new PrintControlProperty { ControlName = control, FilterFieldName = field, FieldOperator = operation, SelectionOption = (LANRERIAReportFilterSelectionOption)selection, ParamName = token };
    }

    static SqlServerStandIn AgeingReport()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // The definition's condition ends with the PARAM1 token, where the branch and date filters
        // are put.
        AddReport(data, Ageing, "Ageing", "From VwPartyLedger Where 1=1 LANRERIA_REPORT_PARAM1", "Select PartyID, DebitAmount, CreditAmount, OSBal0_30, OSBal31_60, OSBalTotal");
        data.AddTable("ObjectWiseReportFilters", new[] { "ControlName", "FilterFieldName", "Operator", "ParamName" },
            new object[] { "Branch", "BranchID", "", "LANRERIA_REPORT_PARAM1" }, new object[] { "AsOnDate", "VDate", "<=", "LANRERIA_REPORT_PARAM1" });
        // Thirteen columns; each row below gives the first five and eight nulls for the columns
        // the job fills.
        string[] columns = "PartyID BranchID VDate DebitAmount CreditAmount RunningTotal OSBal0_30 OSBal31_60 OSBal61_90 OSBal91_120 OSBal121_ OSBalTotal OSBalCredit".Split(' ');
        // A debit of 1000 at Main, 50 at Other, a credit of 400 at Main and a later debit of 70 at
        // Main.
        data.AddTable("VwPartyLedger", columns, new object[] { Party, Main, "2026-05-01", 1000, 0 }.Concat(new object[8]).ToArray(),
            new object[] { Party, Other, "2026-06-01", 50, 0 }.Concat(new object[8]).ToArray(), new object[] { Party, Main, "2026-06-20", 0, 400 }.Concat(new object[8]).ToArray(),
            new object[] { Party, Main, "2026-07-05", 70, 0 }.Concat(new object[8]).ToArray());
        data.AddTable("EtTransactionMaster", new[] { "PartyID", "BranchID", "VDate", "DebitCredit", "DebitAmount" },
            new object[] { Party, Main, "2026-05-01", 0, 1000 }, new object[] { Party, Main, "2026-07-05", 0, 70 });
        return data;
    }

    static LANRERIADataReportParameters AgeingParameters(string reportID = null, bool userType = true)
    {
        List<LANRERIADataReportParameterInfo> parameters = new List<LANRERIADataReportParameterInfo> { P(Name.ReportID, reportID ?? Ageing.ToString()),
            P(Name.Branch, Main + "," + Depot, selected: 2), P(Name.Division, "", visible: false), P(Name.Ledger, "", state: LANRERIADataReportListStateEnum.All),
            P(Name.Party, "", state: LANRERIADataReportListStateEnum.All), P(Name.AsOnDate, "30/06/2026", LANRERIADataReportParamControlTypeEnum.DateTime) };
        // A run without UserType gives null, as ReportChecksGiveNull asserts.
        if (userType)
            parameters.Add(P(Name.UserType, "0"));
        return new LANRERIADataReportParameters { Parameters = parameters };
    }

    static DataSet Generate(SqlServerStandIn data, LANRERIADataReportParameters parameters, LANRERIADataReportUtility report = null)
    {
        // report, when given, lets a test read the utility's state after the run.
        return TestData.Generate(data, LANRERIAMenuMaster.RptPartyLedgerSummaryWithAgeing, Cluster(data, 3), parameters, report);
    }

    [Fact]
    public void ReportJobBuildsTheQueryFetchesAndAgesByTheReportID()
    {
        SqlServerStandIn data = AgeingReport();
        LANRERIADataReportUtility report = new LANRERIADataReportUtility();
        // The Other row fails the branch filter and the 70 debit fails the As On filter, leaving
        // two rows.
        DataTable rows = Generate(data, AgeingParameters(), report).Tables[0];
        Assert.Equal(2, rows.Rows.Count);
        // Both rows show the 1000 debit less the 400 credit, 600, all in the 31-60 bucket.
        Assert.All(rows.Rows.Cast<DataRow>(), row => Assert.Equal(new[] { 0.0, 600, 600 }, new[] { "OSBal0_30", "OSBal31_60", "OSBalTotal" }.Select(column => LANRERIAConvert.ToDouble(row[column]))));
        Assert.Equal("Ageing", report.GetReportHeading());
        // The branch list goes in as STRING_SPLIT over @InSearchParam0, whose value ends the
        // logged call, while the date is written into the SQL.
        Assert.Contains(data.Calls, call => call.StartsWith("GetData SQL on DataDB: Select PartyID") && call.EndsWith("Where 1=1   And BranchID IN (Select Value From STRING_SPLIT(@InSearchParam0, ',')) And VDate <= LANRERIA_QUERY_FORMATDATE(30/06/2026) (" + Main + "," + Depot + ")"));

        // The definition's own condition goes in before the filters.
        data.Tables.Tables["ReportDetail"].Rows[0]["WhereInColumn"] = "And DebitAmount > 0";
        Generate(data, AgeingParameters());
        Assert.Contains(data.Calls, call => call.StartsWith("GetData SQL on DataDB: Select PartyID") && call.Contains("Where 1=1 And DebitAmount > 0  And BranchID IN"));
    }

    [Fact]
    public void ReportChecksGiveNull()
    {
        // Collects Trace output so the message for the bad report ID can be checked.
        StringWriter log = new StringWriter();
        TraceListener listener = new TextWriterTraceListener(log);
        Trace.Listeners.Add(listener);
        try
        {
            Assert.Null(Generate(AgeingReport(), AgeingParameters(userType: false)));
            // An empty report ID also gives null and traces the Invalid report ID message.
            Assert.Null(Generate(AgeingReport(), AgeingParameters(reportID: "")));
        }
        finally
        {
            // Removed in finally so the listener never outlives this test, even when an assert
            // fails.
            Trace.Listeners.Remove(listener);
        }
        listener.Flush();
        Assert.Contains("Invalid report ID", log.ToString());
    }

    [Fact]
    public void CustomizeDataQueryReplacesTheMenusTokensAndTheDateSentinels()
    {
        LANRERIADataReportParameters parameters = Parameters(P(Name.Order, "5"), P(Name.AcctMonth, "4"), P(Name.AcctYear, "2026"), P(Name.FromDate, "01/04/2026"), P(Name.ToDate, "30/06/2026"));
        // For this menu PARAM2 takes the Order value with a space each side, and the two date
        // sentinels become convert calls, style 103, around the From and To dates.
        Assert.Equal("Select Qty - 5 From PackingAdvice Where VDate Between convert(datetime,'" + new DateTime(2026, 4, 1) + "',103) And convert(datetime,'" + new DateTime(2026, 6, 30) + "',103)",
            LANRERIADataReportUtility.CustomizeDataQuery(LANRERIAMenuMaster.Menu4701_PackingAdvice, Guid.Empty, "Select Qty -LANRERIA_REPORT_PARAM2From PackingAdvice Where VDate Between '01/01/1753' And '01/01/1754'", parameters, null));
        // For this menu @0 and @1 take the accounting month and year.
        Assert.Equal("Where AcctMonth = 4 And AcctYear = 2026", LANRERIADataReportUtility.CustomizeDataQuery(LANRERIAMenuMaster.Menu4760_TransferProductionToWarehouseWise, Guid.Empty, "Where AcctMonth = @0 And AcctYear = @1", parameters, null));
        // With no parameters the date sentinel stays as written.
        Assert.Equal("Where VDate >= '01/01/1753'", LANRERIADataReportUtility.CustomizeDataQuery(LANRERIAMenuMaster.Menu4701_PackingAdvice, Guid.Empty, "Where VDate >= '01/01/1753'", null, null));

        // Divisions apply but none is picked: the plan's division token goes, with no division filter.
        LANRERIAInfoCluster cluster = Cluster(new SqlServerStandIn());
        cluster.CompanyInfo.Basic.DivisionApplicable = LANRERIAYesNo.Yes;
        Assert.Equal("From MstProject Where 1=1 ", LANRERIADataReportUtility.CustomizeDataQuery(LANRERIAMenuMaster.Menu4306_WeavingPlan, Guid.Empty, "From MstProject Where 1=1 LANRERIA_REPORT_PARAM3", parameters, cluster));
    }

    [Fact]
    public void WhereClauseNumbersEachPlaceholderByItsOwnValueAndListsTheTreesLast()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // Answers the recursive master list query with Main and Depot, so the branch tree under
        // Main expands to both.
        data.AddTable("LANRERIA_QUERY_RECCURSIVE_MASTER_LIST", new[] { "ID" }, new object[] { Main }, new object[] { Depot });
        LANRERIADataReportParameterInfo branch = P(Name.BranchID, Main);
        // Setting a master list table makes this branch parameter a tree, expanded through the
        // query above.
        branch.MasterListTableName = "MstBranchWarehouse";
        LANRERIADataReportParameters parameters = Parameters(P(Name.UserType, "0"), branch, P(Name.ItemID, Shirt.ToString()), P(Name.BaseAsOnFromDate, "01/04/2026", LANRERIADataReportParamControlTypeEnum.DateTime));
        // The last filter uses PARAM9, a token the query lacks, so it adds nothing.
        List<PrintControlProperty> filters = new List<PrintControlProperty> { Filter("BranchID", "BranchID", selection: 1), Filter("ItemID", "ItemID", selection: 1), Filter("BaseAsOnFromDate", "VDate", ">="), Filter("ItemID", "ItemID", token: "LANRERIA_REPORT_PARAM9") };
        List<object> values;
        Dictionary<string, string> where = LANRERIADataReportUtility.CreateWhereClause("From Stock Where 1=1 LANRERIA_REPORT_PARAM1", parameters, filters, "DataDB", data, Cluster(data, 3), out values);
        // One entry, for PARAM1: the branch list becomes COMMA_SEPERATED_IN_PARAMETERS0, and the
        // item and date are numbered {0} and {1}.
        Assert.Equal(" And BranchID IN COMMA_SEPERATED_IN_PARAMETERS0 And ItemID = LANRERIA_QUERY_FORMATUNIQUEID({0})  And VDate >= LANRERIA_QUERY_FORMATDATE({1})", where.Single().Value);
        // Plain values come first in order; the expanded branch list comes last.
        Assert.Equal(new object[] { Shirt.ToString(), new DateTime(2026, 4, 1), Main + "," + Depot }, values);
        // A query with no token, whose parameters also lack UserType, gives null.
        Assert.Null(LANRERIADataReportUtility.CreateWhereClause("From Stock", Parameters(P(Name.BranchID, Main)), filters, "DataDB", data, Cluster(data, 3), out values));

        // Filters whose operator is not set: text compares for equality, lists and numbers take their own forms.
        where = LANRERIADataReportUtility.CreateWhereClause("From Stock Where 1=1 LANRERIA_REPORT_PARAM1", Parameters(P(Name.UserType, "0"), P(Name.Style, "ST-01", LANRERIADataReportParamControlTypeEnum.String),
            P(Name.ItemID, Shirt.ToString()), P(Name.Order, "5", LANRERIADataReportParamControlTypeEnum.LongInt)),
            new List<PrintControlProperty> { Filter("Style", "StyleNo", null), Filter("ItemID", "ItemID", null), Filter("Order", "OrderNo", null) }, "DataDB", data, Cluster(data, 3), out values);
        // Text Style gives = {0}, the item ID takes the list form, and the LongInt Order gives IN
        // ({1}).
        Assert.Equal(" And StyleNo = {0} And ItemID IN COMMA_SEPERATED_IN_PARAMETERS0 And OrderNo IN ({1})", where.Single().Value);
        // The text value comes quoted; the item ID, as a list, comes last.
        Assert.Equal(new object[] { "'ST-01'", "5", Shirt.ToString() }, values);
    }

    [Fact]
    public void ListFiltersOfBlankListsMatchNothingAndOfUnselectedOrWholeListsAreLeftOut()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        LANRERIADataReportParameters parameters = Parameters(P(Name.UserType, "0"), P(Name.PartyID, "", state: LANRERIADataReportListStateEnum.Blank),
            P(Name.ItemID, Shirt.ToString(), state: LANRERIADataReportListStateEnum.NoSelectAll), P(Name.txtBranchCode, Main + "," + Depot + "," + Other, selected: 3));
        List<PrintControlProperty> filters = new List<PrintControlProperty> { Filter("PartyID", "PartyID", "ALL", token: "P_A"), Filter("ItemID", "ItemID", token: "P_B"), Filter("txtBranchCode", "BranchID", token: "P_C") };
        List<object> values;
        Dictionary<string, string> where = LANRERIADataReportUtility.CreateWhereClause("P_A P_B P_C", parameters, filters, "DataDB", data, Cluster(data, 3), out values);
        // The blank list matches nothing through 1=2; the NoSelectAll list and the fully selected
        // branch list add nothing.
        Assert.Equal(new[] { " And 1=2 ", "", "" }, new[] { "P_A", "P_B", "P_C" }.Select(token => where[token]));
        Assert.Empty(values);
    }

    [Fact]
    public void FillControlDetailKeepsTheFiltersTheSetupAllows()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        List<LANRERIAReportFilterDetail> details = new[] { "BranchID", "txtBarcode", "NoSuchControl" }.Select(name => new LANRERIAReportFilterDetail { ControlName = name, Caption = name, FilterFieldName = "F", ParamName = "P", Operator = "=" }).ToList();
        // Only BranchID survives for the stock detail menu; Single fails if any other is kept.
        PrintControlProperty kept = LANRERIADataReportUtility.FillControlDetail("DataDB", details, Cluster(data, 3), LANRERIAMenuMaster.StockDetail, data).Single();
        // Caption is copied to the label caption and Operator to FieldOperator.
        Assert.Equal(new[] { "BranchID", "BranchID", "F", "P", "=" }, new[] { kept.ControlName, kept.ControlLabelCaption, kept.FilterFieldName, kept.ParamName, kept.FieldOperator });
        Assert.Null(LANRERIADataReportUtility.FillControlDetail("DataDB", details, null, LANRERIAMenuMaster.StockDetail, data));
    }

    [Fact]
    public void ReportDetailStringSummarisesTheVisibleFiltersInItsOwnOrder()
    {
        LANRERIADataReportParameters parameters = Parameters(P(Name.BranchID, "Main"), P(Name.PartyID, "", state: LANRERIADataReportListStateEnum.AllMode), P(Name.LocationID, "a,b", selected: 2),
            P(Name.AsOnDate, "30/06/2026", visible: false), P(Name.CompanyID, "Norla", state: LANRERIADataReportListStateEnum.Invisible));
        // A multi-selection shows Multiple, AllMode shows All and a single choice its value;
        // hidden and Invisible ones are left out, and entries come in reverse of the list, each
        // ending with a comma and a space.
        Assert.Equal("LocationID: Multiple, PartyID: All, BranchID: Main, ", LANRERIADataReportUtility.ReportDetailString(parameters));
    }

    [Fact]
    public void AgeingListReadsUpToSixRangesAndBlankRangesGiveNone()
    {
        // Ranges split on | and bounds on -; a range with no upper bound gets 0.
        Assert.Equal(new[] { new double[] { 0, 30 }, new double[] { 31, 60 }, new double[] { 90, 0 } }, LANRERIADataReportUtility.GetAgeingList(Parameters(P(Name.AgeingRange, "0-30|31-60|90"))));
        // Seven ranges given, six kept.
        Assert.Equal(6, LANRERIADataReportUtility.GetAgeingList(Parameters(P(Name.AgeingRange, "1-2|3-4|5-6|7-8|9-10|11-12|13-14"))).Count);
        Assert.Empty(LANRERIADataReportUtility.GetAgeingList(Parameters(P(Name.AgeingRange, " "))));
        Assert.Empty(LANRERIADataReportUtility.GetAgeingList(null));
    }

    [Fact]
    public void ValuationLeavesOutTheVoucherTypesTheirSetupMarks()
    {
        LANRERIAInfoCluster cluster = Cluster(new SqlServerStandIn(), 3);
        // With nothing marked the list is just 0.
        Assert.Equal("0", LANRERIADataReportUtility.GetExcludeVTypeForValuation(cluster));
        foreach (LANRERIAMenuMaster document in new[] { LANRERIAMenuMaster.OpeningBalance, LANRERIAMenuMaster.Consume })
            cluster.DocumentSetup.dicDocumentSetupApplicable[document] = new Dictionary<LANRERIADocumentSetupType, LANRERIADocumentSetup.DocumentSetupTypeProperty>
                { { LANRERIADocumentSetupType.LeftOutFromValuation, new LANRERIADocumentSetup.DocumentSetupTypeProperty(true, true, "0") { Value = "1" } } };
        // The marked types come first, then PongaForCapital, then the 0.
        Assert.Equal(string.Join(",", (int)LANRERIAMenuMaster.OpeningBalance, (int)LANRERIAMenuMaster.Consume, (int)LANRERIAMenuMaster.PongaForCapital, 0), LANRERIADataReportUtility.GetExcludeVTypeForValuation(cluster));
    }
}
