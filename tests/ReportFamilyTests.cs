/*
 * Runs the ledger, day-wise flow and interest reports over test data and checks the opening rows
 * and running figures they produce. Ledger files the period's lines and routes the statement that
 * sums postings before the from-date to an Openings table, so each test decides what the opening
 * balances are. Tests that need other opening columns build the same routing by hand. Run files a
 * definition named after the menu with the query given and runs it with a three-item cluster.
 * Opening picks out the opening row of one ledger or party.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;
using static TestData;
using Name = CaltaNiaUtility.LANRERIADataReportParameterNameEnum;
using State = CaltaNiaUtility.LANRERIADataReportListStateEnum;

/// <summary>Ledgers with opening rows, the day-wise flow and interest statements, run the way the report screen runs them.</summary>
public class ReportFamilyTests
{
    /// <summary>
    /// Fresh IDs on each run; the tests find their rows by these IDs.
    /// </summary>
    static readonly Guid Cash = Guid.NewGuid(), Sales = Guid.NewGuid(), Kapoor = Guid.NewGuid(), Mehta = Guid.NewGuid();

    /// <summary>The shared parameter with all three items of its list selected.</summary>
    static LANRERIADataReportParameterInfo P(Name name, string value = "", State state = State.Selected, bool visible = true)
    {
        // The defaults let a test name just the parameter, adding a value, another state or
        // visible: false only where the report needs it.
        return TestData.P(name, value, state, 3, visible);
    }

    /// <summary>
    /// A ledger's lines as its query returns them (ledger, party, date, debit, credit), and the rows its
    /// opening statement returns (ledger, party, amount) when it sums the postings before 1 April 2026.
    /// </summary>
    static SqlServerStandIn Ledger(object[][] lines, params object[][] openings)
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("LedgerLines", new[] { "FGLID", "FPartyID", "VDate", "DebitAmount", "CreditAmount", "ContraLedgerName", "LANRERIARunningBalance" }, lines);
        // A statement over EtTransactionMaster that carries this date filter is answered from
        // Openings.
        data.AddTable("StandInRoute", new[] { "Subtype", "Table", "When" }, new object[] { "EtTransactionMaster", "Openings", "VDate < LANRERIA_QUERY_FORMATDATE(01/04/2026)" });
        data.AddTable("Openings", new[] { "GLID", "PartyID", "Amount", "CurAmount", "GLName", "PartyName", "PartyIDName", "PartyCode", "SalesmanName", "CityName", "AreaName" }, openings);
        return data;
    }

    /// <summary>The report's first table after GenerateDataSetForDataReport, its query and parameters as given.</summary>
    static DataTable Run(SqlServerStandIn data, LANRERIAMenuMaster menu, string query, params LANRERIADataReportParameterInfo[] parameters)
    {
        // A fresh report ID on each call, so definitions from different runs never meet.
        AddReport(data, Guid.NewGuid(), menu.ToString(), query);
        return RunReport(data, menu, Cluster(data, 3), parameters);
    }

    static DataRow Opening(DataTable table, string key, Guid id)
    {
        // Opening rows are marked by "   Opening", with three leading spaces, in ContraLedgerName.
        // Single fails the test if a ledger or party has no such row or more than one.
        return table.Rows.Cast<DataRow>().Single(row => row["ContraLedgerName"].ToString() == "   Opening" && LANRERIAConvert.ToGuid(row[key]) == id);
    }

    /// <summary>
    /// One April line and two openings make three rows. Cash opens on the from-date with 5000 on
    /// the debit side, and its running balance starts at 5000; Sales opens at −3000.
    /// </summary>
    [Fact]
    public void GeneralLedgerOpensEachLedgerAtItsBalanceBeforeTheFromDateAndStartsTheRunningBalanceThere()
    {
        // The openings answer only a statement that sums the postings dated before 1 April 2026.
        SqlServerStandIn data = Ledger(new[] { new object[] { Cash, null, new DateTime(2026, 4, 5), 700, 0, "Sales", 700 } },
            new object[] { Cash, null, 5000 }, new object[] { Sales, null, -3000 });
        // The ten ledger attribute parameters are built by name, rptPrm_LedgerAttributeIDs1 to
        // rptPrm_LedgerAttributeIDs10, all hidden. Enum.Parse throws if any of those names is
        // missing from the enum.
        DataTable table = Run(data, LANRERIAMenuMaster.RptGeneralLedger, "From LedgerLines", new[] { P(Name.rptPrm_BranchIDs), P(Name.rptPrm_DivisionIDs, visible: false),
            P(Name.rptPrm_GLGroupIDs, state: State.ExcludeIDs), P(Name.rptPrm_EmpIDs, visible: false), P(Name.rptPrm_GLIDs, state: State.ExcludeIDs), P(Name.rptPrm_GroupPrimaryKey, "0"),
            P(Name.rptPrm_PeriodFrom, "01/04/2026"), P(Name.rptPrm_GroupID) }.Concat(Enumerable.Range(1, 10).Select(i => P((Name)Enum.Parse(typeof(Name), "rptPrm_LedgerAttributeIDs" + i), visible: false))).ToArray());
        Assert.Equal(3, table.Rows.Count);
        DataRow cash = Opening(table, "FGLID", Cash);
        Assert.Equal(new object[] { new DateTime(2026, 4, 1), 5000.0, 5000.0, 5000.0 }, new[] { "VDate", "DebitAmount", "LANRERIARunningBalance", "LANRERIARunningBalance_Actual" }.Select(column => cash[column]));
        Assert.Equal(-3000.0, Opening(table, "FGLID", Sales)["LANRERIARunningBalance"]);
    }

    /// <summary>
    /// Under report sub type 1 the opening row is found by TMonth, and the −600 balance shows as a
    /// credit of 600.
    /// </summary>
    [Fact]
    public void TradeDebtorsLedgerOpensEachPartyUnderALedgerSubType()
    {
        // The trade-debtors opening statement groups by party and currency: its rows have no ledger columns.
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("LedgerLines", new[] { "FPartyID", "TMonth", "DebitAmount", "CreditAmount", "LANRERIARunningBalance" }, new object[] { Kapoor, "April", 700, 0, 700 });
        data.AddTable("StandInRoute", new[] { "Subtype", "Table", "When" }, new object[] { "EtTransactionMaster", "Openings", "VDate < LANRERIA_QUERY_FORMATDATE(01/04/2026)" });
        data.AddTable("Openings", new[] { "PartyID", "PartyName", "PartyCode", "PartyIDName", "CurID", "CurName", "CityName", "SalesmanName", "AreaName", "Amount", "CurAmount" },
            new object[] { Kapoor, "Kapoor", "C001", "KT", Guid.Empty, "INR", null, null, null, -600, -600 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptPartyLedgerTransaction, "From LedgerLines", P(Name.FCADRPNameBranch), P(Name.FCADRPNameDivision, visible: false),
            P(Name.FCADRPNameGL, state: State.FCADRLSAll), P(Name.FCADRPNameParty, state: State.FCADRLSAll), P(Name.FCADRPNamePartyCategory, visible: false),
            P(Name.FCADRPNamePartyTerritory, visible: false), P(Name.FCADRPNameSalesman, visible: false), P(Name.FCADRPNameReportSubType, "1"), P(Name.FCADRPNameShowChequesOnHand, "False"),
            P(Name.FCADRPNameFromDate, "01/04/2026"), P(Name.FCADRPNameToDate, "30/04/2026"), P(Name.FCADRPNameTradeLedger, "81000b49-3661-40c8-8748-4250e029cbf1"));
        Assert.Equal(600.0, table.Rows.Cast<DataRow>().Single(row => row["TMonth"].ToString() == "   Opening")["CreditAmount"]);
    }

    /// <summary>
    /// Kapoor's −600 opens as a credit of 600 with no debit and a running balance of −600. Mehta's
    /// nil balance, with no lines in the period, gives no row, so the table holds only Kapoor's.
    /// </summary>
    [Fact]
    public void ACreditBalanceOpensOnTheCreditSideAndANilOneOnlyWhereThePeriodHasRows()
    {
        SqlServerStandIn data = Ledger(new object[0][], new object[] { Sales, Kapoor, -600 }, new object[] { Sales, Mehta, 0 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptPartyLedgerTransaction, "From LedgerLines", P(Name.FCADRPNameBranch), P(Name.FCADRPNameDivision, visible: false),
            P(Name.FCADRPNameGL, state: State.FCADRLSAll), P(Name.FCADRPNameParty, state: State.FCADRLSAll), P(Name.FCADRPNamePartyCategory, visible: false),
            P(Name.FCADRPNamePartyTerritory, visible: false), P(Name.FCADRPNameSalesman, visible: false), P(Name.FCADRPNameReportSubType, "0"), P(Name.FCADRPNameShowChequesOnHand, "False"),
            P(Name.FCADRPNameFromDate, "01/04/2026"), P(Name.FCADRPNameToDate, "30/04/2026"), P(Name.FCADRPNameTradeLedger));
        DataRow kapoor = Opening(table, "FPartyID", Kapoor);
        Assert.Equal(new object[] { 600.0, DBNull.Value, -600.0 }, new[] { "CreditAmount", "DebitAmount", "LANRERIARunningBalance" }.Select(column => kapoor[column]));
        Assert.Single(table.Rows);
    }

    /// <summary>
    /// The subparty's 5000 opens as a debit dated 1 April, the from-date.
    /// </summary>
    [Fact]
    public void SubPartyLedgerOfTheCurrencyFormOpensEachSubPartyWhateverTheGrouping()
    {
        // The form's per-currency opening statement runs even under the NonFC grouping: its rows have no ledger columns.
        Guid amritsar = Guid.NewGuid();
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("LedgerLines", new[] { "FSubPartyID", "FCurID", "VDate", "DebitAmount", "CreditAmount", "LANRERIARunningBalance" }, new object[] { amritsar, Guid.Empty, new DateTime(2026, 4, 5), 700, 0, 700 });
        data.AddTable("StandInRoute", new[] { "Subtype", "Table", "When" }, new object[] { "EtTransactionMaster", "Openings", "VDate < LANRERIA_QUERY_FORMATDATE(01/04/2026)" });
        data.AddTable("Openings", new[] { "PartyID", "PartyName", "SubPartyID", "SubPartyName", "SubPartyIDName", "SalesmanName", "CityName", "AreaName", "CurID", "CurName", "Amount", "CurAmount" },
            new object[] { Kapoor, "Kapoor", amritsar, "Amritsar", "KT-AMR", null, null, null, Guid.Empty, "INR", 5000, 5000 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptSubPartyLedger, "From LedgerLines", P(Name.Branch), P(Name.Division, visible: false), P(Name.Party, state: State.AllItemsSelected),
            P(Name.SubParty, state: State.AllItemsSelected), P(Name.Territory, visible: false), P(Name.FromDate, "01/04/2026"), P(Name.GroupByJournalSubParty, "1"),
            P(Name.FormID_ReportTypeWise_FormName, "27d71155-fee0-4754-a6c6-c791db18c997"));
        Assert.Equal(5000.0, table.Rows.Cast<DataRow>().Single(row => (DateTime)row["VDate"] == new DateTime(2026, 4, 1))["DebitAmount"]);
    }

    /// <summary>
    /// Each ledger's opening row comes before its lines. Cash's 5000 sits in DrAmount; Sales's
    /// −3000 shows as 3000 in CrAmount with an empty debit. Each running balance starts from that
    /// opening.
    /// </summary>
    [Fact]
    public void DayWiseFlowOpensEachLedgerBlockAtItsBalanceOfTheDayBefore()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("VwDayWiseFlow", new[] { "Type", "GLID", "GLName", "VDate", "DrAmount", "CrAmount", "LANRERIARunningBalance" },
            new object[] { "Ledger", Cash, "Cash", new DateTime(2026, 4, 3), 700, 0, 700 }, new object[] { "Ledger", Sales, "Sales", new DateTime(2026, 4, 3), 0, 700, -700 });
        // Opening balances keyed by GLID as text.
        data.AddTable("GetBalanceDetails", new[] { "GLID", "Amount" }, new object[] { Cash.ToString(), 5000 }, new object[] { Sales.ToString(), -3000 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptDLGDayWiseAccountsFlow, "From VwDayWiseFlow", P(Name.FromDate, "01/04/2026"));
        Assert.Equal(new[] { "Cash|5000||5000", "Cash|700|0|700", "Sales||3000|-3000", "Sales|0|700|-700" },
            table.Rows.Cast<DataRow>().Select(row => row["GLName"] + "|" + row["DrAmount"] + "|" + row["CrAmount"] + "|" + row["LANRERIARunningBalance"]));
    }

    /// <summary>
    /// The 73000 debit balance runs 10 days, 1 to 11 April, at 10%: 73000 × 0.10 × 10 / 365 = 200.
    /// The −36500 runs 19 days to 30 April at the 4% credit rate: 36500 × 0.04 × 19 / 365 = 76, and
    /// it shows as a Credit of 36500.
    /// </summary>
    [Fact]
    public void BankInterestRunsEachBalanceToTheNextDateAndTheLastToTheToDate()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("VwBankBalance", new[] { "VDate", "Amount", "Days", "DrCr", "InterPerAnum" }, new object[] { "2026-04-01", 73000 }, new object[] { "2026-04-11", -36500 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptBankInterestDetail, "From VwBankBalance",
            P(Name.ParamLabelDebitPobInterestRate, "10"), P(Name.ParamLabelCreditPobInterestRate, "4"), P(Name.ParamDateTo, "30/04/2026"));
        // Interest is rounded to six places so float error from the division by 365 does not break
        // the match.
        Assert.Equal(new object[] { 10, "Debit", 73000.0, 200.0, 19, "Credit", 36500.0, 76.0 }, table.Rows.Cast<DataRow>().SelectMany(row =>
            new[] { row["Days"], row["DrCr"], row["Amount"], Math.Round(LANRERIAConvert.ToDouble(row["InterPerAnum"]), 6) }));
    }

    /// <summary>
    /// The 2000 receipt of 1 June first clears the 1000 opening, which ran 61 days from 1 April. It
    /// then pays 1000 of SI/1 after 22 days from 10 May, and the other 6300 runs 51 days to 30
    /// June.
    /// </summary>
    [Fact]
    public void PartyInterestRunsAnUnpaidBillToTheToDate()
    {
        // FIFO form: the opening is paid first, the bill's rest has no payment left and runs to the to-date.
        SqlServerStandIn data = new SqlServerStandIn();
        string[] columns = "PartyID Nature InterestRate Opening VID CombinedVNo VDate DebitCredit Amount TotalPayment BillNo BillDate BillAmount PayNo PayDate PayAmount DelayAmount Days InterestAmount".Split(' ');
        data.AddTable("Bills", columns, new object[] { Kapoor.ToString(), 3, 18, 1000, null, "SI/1", "2026-05-10", 0, 7300, 7300 },
            new object[] { Kapoor.ToString(), 3, 18, 1000, null, "BR/1", "2026-06-01", 1, 2000, 2000 });
        DataTable table = Run(data, LANRERIAMenuMaster.RptPartyInterestStatement, "From Bills", P(Name.VoucherFromDate, "01/04/2026"), P(Name.VoucherToDate, "30/06/2026"));
        Assert.Equal(new[] { "Opening|61|1000", "SI/1|22|1000", "SI/1|51|6300" }, table.Rows.Cast<DataRow>().Select(row => row["BillNo"] + "|" + row["Days"] + "|" + row["DelayAmount"]));
        // 6300 × 0.18 × 51 / 365, compared to six decimal places.
        Assert.Equal(6300 * 0.18 * 51 / 365, LANRERIAConvert.ToDouble(table.Rows[2]["InterestAmount"]), 6);
    }
}
