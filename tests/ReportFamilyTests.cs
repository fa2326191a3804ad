using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;
using Name = CaltaNiaUtility.LANRERIADataReportParameterNameEnum;
using State = CaltaNiaUtility.LANRERIADataReportListStateEnum;

/// <summary>Ledgers with opening rows and interest statements, run the way the report screen runs them.</summary>
// The report engine keeps its run in static fields, so its tests run one at a time.
[Collection("Report engine")]
public class ReportFamilyTests
{
    static readonly Guid Cash = Guid.NewGuid(), Sales = Guid.NewGuid(), Kapoor = Guid.NewGuid(), Mehta = Guid.NewGuid();

    static LANRERIADataReportParameterInfo P(Name name, string value = "", State state = State.Selected, bool visible = true)
    {
        return new LANRERIADataReportParameterInfo { Name = name, Value = value, ListState = state, Visible = visible, SelectedItemCount = 3 };
    }

    /// <summary>Postings: date, ledger, party, 0 for a debit, amount, excluded.</summary>
    static SqlServerStandIn Postings(params object[][] rows)
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("EtTransactionMaster", new[] { "VDate", "GLID", "PartyID", "DebitCredit", "Amount", "Exclude", "CurAmount" },
            rows.Select(row => row.Select(value => value is Guid ? value.ToString() : value).Concat(new[] { row[4] }).ToArray()).ToArray());
        data.AddTable("MstLedger", new[] { "ID", "Name", "Type" }, new object[] { Cash.ToString(), "Cash", 1 }, new object[] { Sales.ToString(), "Sales", 0 });
        data.AddTable("MstBusinessPartner", new[] { "ID", "Name" }, new object[] { Kapoor.ToString(), "Kapoor" }, new object[] { Mehta.ToString(), "Mehta" });
        return data;
    }

    /// <summary>The report's first table after GenerateDataSetForDataReport, its query and parameters as given.</summary>
    static DataTable Run(SqlServerStandIn data, LANRERIAMenuMaster menu, string select, string query, Guid reportID, params LANRERIADataReportParameterInfo[] parameters)
    {
        data.AddTable("ReportDetail", new[] { "ReportID", "DataQuerySelectClause", "DataQuery", "QueryExecutionType", "WhereInColumn" }, new object[] { reportID.ToString(), select, query, 0, "" });
        data.AddTable("ObjectWiseReportName", new[] { "ID", "Heading", "Inactive", "IsLANRERIAPivot", "ViewClientType", "PrintUserName", "PrintDateTime" }, new object[] { reportID.ToString(), menu.ToString(), 0, 0, 0, 0, 0 });
        StringWriter xml = new StringWriter();
        new XmlSerializer(typeof(LANRERIADataReportParameters)).Serialize(xml, new LANRERIADataReportParameters { Parameters = parameters.Concat(new[] { P(Name.UserType, "0"), P(Name.ReportID, reportID.ToString()) }).ToList() });
        LANRERIAInfoCluster cluster = new LANRERIAInfoCluster(data) { CompanyInfo = new LANRERIACompanyInfo(data) { Initialized = true } };
        cluster.CompanyInfo.Basic.DBName = "Data2026";
        cluster.CompanyDivisionSetup.Initialized = true;
        cluster.CompanyDivisionSetup.Basic.BranchCount = 3;
        cluster.CurrencyNumberInfo.Initialized = true;
        int ledgerIndex = 0;
        return new LANRERIADataReportUtility().GenerateDataSetForDataReport(menu, cluster, xml.ToString(), "CompanyDB", "DataDB", data, ref ledgerIndex).Tables[0];
    }

    const string Lines = "Select TM.GLID as FGLID, TM.PartyID as FPartyID, TM.VDate, '' as ContraLedgerName, TM.Amount as DebitAmount, 0 as CreditAmount, TM.Amount as LANRERIARunningBalance";
    const string InPeriod = "From EtTransactionMaster TM LEFT OUTER JOIN MstLedger ON MstLedger.ID = TM.GLID Where TM.VDate >= '2026-04-01' Order By VDate";

    static DataRow Opening(DataTable table, string key, Guid id)
    {
        return table.Rows.Cast<DataRow>().Single(row => row["ContraLedgerName"].ToString() == "   Opening" && LANRERIAConvert.ToGuid(row[key]) == id);
    }

    [Fact]
    public void GeneralLedgerOpensEachLedgerAtItsBalanceAndStartsTheRunningBalanceThere()
    {
        SqlServerStandIn data = Postings(new object[] { "2026-03-20", Cash, null, 0, 5000, 0 }, new object[] { "2026-03-25", Sales, null, 1, 3000, 0 }, new object[] { "2026-04-05", Cash, null, 0, 700, 0 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptGeneralLedger, Lines, InPeriod, Guid.NewGuid(), new[] { P(Name.rptPrm_BranchIDs), P(Name.rptPrm_DivisionIDs, visible: false),
            P(Name.rptPrm_GLGroupIDs, state: State.ExcludeIDs), P(Name.rptPrm_EmpIDs, visible: false), P(Name.rptPrm_GLIDs, state: State.ExcludeIDs), P(Name.rptPrm_GroupPrimaryKey, "0"),
            P(Name.rptPrm_PeriodFrom, "01/04/2026"), P(Name.rptPrm_GroupID) }.Concat(Enumerable.Range(1, 10).Select(i => P((Name)Enum.Parse(typeof(Name), "rptPrm_LedgerAttributeIDs" + i), visible: false))).ToArray());
        Assert.Equal(3, table.Rows.Count);
        DataRow cash = Opening(table, "FGLID", Cash);
        Assert.Equal(new object[] { new DateTime(2026, 4, 1), 5000.0, 5000.0, 5000.0 }, new[] { "VDate", "DebitAmount", "LANRERIARunningBalance", "LANRERIARunningBalance_Actual" }.Select(column => cash[column]));
        Assert.Equal(-3000.0, Opening(table, "FGLID", Sales)["LANRERIARunningBalance"]);
    }

    [Fact]
    public void OpeningIsTheNetOfThePostingsBeforeTheFromDate()
    {
        // Cash and bank book: a posting on the from-date belongs to the period, an excluded one to nothing.
        SqlServerStandIn data = Postings(new object[] { "2026-03-20", Cash, null, 0, 5000, 0 }, new object[] { "2026-03-31", Cash, null, 1, 1200, 0 },
            new object[] { "2026-04-01", Cash, null, 1, 800, 0 }, new object[] { "2026-03-29", Cash, null, 0, 999, 1 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptCashBook, Lines, InPeriod, Guid.NewGuid(), P(Name.Branch), P(Name.Division, visible: false),
            P(Name.SLInfo, state: State.AllItemsSelected), P(Name.GLInfo, state: State.AllItemsSelected), P(Name.FromDate, "01/04/2026"));
        Assert.Equal(3800.0, Opening(table, "FGLID", Cash)["DebitAmount"]);
    }

    [Fact]
    public void ACreditBalanceOpensOnTheCreditSideAndANilOneOnlyWhereThePeriodHasRows()
    {
        SqlServerStandIn data = Postings(new object[] { "2026-03-10", Sales, Kapoor, 0, 400, 0 }, new object[] { "2026-03-12", Cash, Kapoor, 1, 1000, 0 },
            new object[] { "2026-03-15", Sales, Mehta, 0, 300, 0 }, new object[] { "2026-03-16", Cash, Mehta, 1, 300, 0 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptPartyLedgerTransaction, Lines, InPeriod, Guid.NewGuid(), P(Name.FCADRPNameBranch), P(Name.FCADRPNameDivision, visible: false),
            P(Name.FCADRPNameGL, state: State.FCADRLSAll), P(Name.FCADRPNameParty, state: State.FCADRLSAll), P(Name.FCADRPNamePartyCategory, visible: false),
            P(Name.FCADRPNamePartyTerritory, visible: false), P(Name.FCADRPNameSalesman, visible: false), P(Name.FCADRPNameReportSubType, "0"), P(Name.FCADRPNameShowChequesOnHand, "False"),
            P(Name.FCADRPNameFromDate, "01/04/2026"), P(Name.FCADRPNameToDate, "30/04/2026"), P(Name.FCADRPNameTradeLedger));
        DataRow kapoor = Opening(table, "FPartyID", Kapoor);
        Assert.Equal(new object[] { 600.0, DBNull.Value, -600.0 }, new[] { "CreditAmount", "DebitAmount", "LANRERIARunningBalance" }.Select(column => kapoor[column]));
        Assert.Single(table.Rows);
    }

    [Fact]
    public void BankInterestRunsEachBalanceToTheNextDateAndTheLastToTheToDate()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("VwBankBalance", new[] { "VDate", "Amount", "Days", "DrCr", "InterPerAnum" }, new object[] { "2026-04-01", 73000 }, new object[] { "2026-04-11", -36500 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptBankInterestDetail, "Select *", "From VwBankBalance", Guid.NewGuid(),
            P(Name.ParamLabelDebitPobInterestRate, "10"), P(Name.ParamLabelCreditPobInterestRate, "4"), P(Name.ParamDateTo, "30/04/2026"));
        Assert.Equal(new object[] { 10, "Debit", 73000.0, 200.0, 19, "Credit", 36500.0, 76.0 }, table.Rows.Cast<DataRow>().SelectMany(row =>
            new[] { row["Days"], row["DrCr"], row["Amount"], Math.Round(LANRERIAConvert.ToDouble(row["InterPerAnum"]), 6) }));
    }

    [Fact]
    public void PartyInterestRunsAnUnpaidBillToTheToDate()
    {
        // FIFO form: the opening is paid first, the bill's rest has no payment left and runs to the to-date.
        SqlServerStandIn data = new SqlServerStandIn();
        string[] columns = "PartyID Nature InterestRate Opening VID CombinedVNo VDate DebitCredit Amount TotalPayment BillNo BillDate BillAmount PayNo PayDate PayAmount DelayAmount Days InterestAmount".Split(' ');
        data.AddTable("Bills", columns, new object[] { Kapoor.ToString(), 3, 18, 1000, null, "SI/1", "2026-05-10", 0, 7300, 7300 },
            new object[] { Kapoor.ToString(), 3, 18, 1000, null, "BR/1", "2026-06-01", 1, 2000, 2000 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptPartyInterestStatement, "Select *", "From Bills", Guid.NewGuid(), P(Name.VoucherFromDate, "01/04/2026"), P(Name.VoucherToDate, "30/06/2026"));
        Assert.Equal(new[] { "Opening|61|1000", "SI/1|22|1000", "SI/1|51|6300" }, table.Rows.Cast<DataRow>().Select(row => row["BillNo"] + "|" + row["Days"] + "|" + row["DelayAmount"]));
        Assert.Equal(6300 * 0.18 * 51 / 365, LANRERIAConvert.ToDouble(table.Rows[2]["InterestAmount"]), 6);
    }
}
