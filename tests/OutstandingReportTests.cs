using System;
using System.Data;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;
using static TestData;
using Name = CaltaNiaUtility.LANRERIADataReportParameterNameEnum;

/// <summary>Outstanding, ageing and financial-statement reports, run as the report screen runs them.</summary>
[Collection("Report engine")]
public class OutstandingReportTests
{
    /// <summary>
    /// Party IDs as GUID texts, used both in the PartyID columns and as the values of party
    /// filters.
    /// </summary>
    const string Kapoor = "aaaaaaaa-0000-0000-0000-000000000001", Mehta = "aaaaaaaa-0000-0000-0000-000000000002", Sharma = "aaaaaaaa-0000-0000-0000-000000000003";
    /// <summary>
    /// AsOn is written day first, as the report parameters take it. Buckets names the ageing
    /// columns in order, NotDue first; the tests expect days beyond the last given range to land in
    /// Ageing7, not in the next unused bucket.
    /// </summary>
    const string AsOn = "30/06/2026", Buckets = "NotDue Ageing1 Ageing2 Ageing3 Ageing4 Ageing5 Ageing6 Ageing7";

    /// <summary>A table as the stand-in reads one from its data file: whole numbers as numbers, the rest as text, "" as null.</summary>
    static void Table(SqlServerStandIn data, string name, string columns, params string[] rows)
    {
        // Each row is padded with one empty string per column, so a short row reads its missing
        // trailing columns as null; the extra cells are dropped again when the row is added.
        string[][] values = rows.Select(row => row.Split('|').Concat(Enumerable.Repeat("", columns.Split(' ').Length)).ToArray()).ToArray();
        DataTable table = data.Tables.Tables.Add(name);
        // Only an out target for TryParse; its value is never read.
        long number;
        // A column is typed long only when at least one row fills it and every filled value parses
        // as a whole number. A column no row fills, such as each bucket column here, is typed
        // string.
        foreach (var column in columns.Split(' ').Select((text, index) => new { text, index }))
            table.Columns.Add(column.text, values.Any(v => v[column.index] != "") && values.All(v => v[column.index] == "" || long.TryParse(v[column.index], out number)) ? typeof(long) : typeof(string));
        // Empty cells go in as DBNull, so a report sees them as null rather than as empty text.
        foreach (string[] row in values)
            table.Rows.Add(row.Take(table.Columns.Count).Select(value => value == "" ? (object)DBNull.Value : value).ToArray());
    }

    /// <summary>The shared parameter with as many items selected as its value lists.</summary>
    static LANRERIADataReportParameterInfo P(Name name, string value, LANRERIADataReportListStateEnum state = LANRERIADataReportListStateEnum.Selected)
    {
        // The selected count is 0 for an empty value, otherwise the number of comma-separated
        // items; for example, "a,b" counts 2.
        return TestData.P(name, value, state, value == "" ? 0 : value.Split(',').Length);
    }

    /// <summary>Runs the report of the menu on its view through the entry point, with a session context the caller has filled.</summary>
    static DataTable Run(SqlServerStandIn data, LANRERIAMenuMaster menu, Guid reportID, string view, params LANRERIADataReportParameterInfo[] parameters)
    {
        AddReport(data, reportID, menu.ToString(), "From " + view);
        return RunReport(data, menu, Cluster(data), parameters);
    }

    static object[] Values(DataRow row, string columns)
    {
        // Each cell becomes a double, or null for DBNull, so asserts match whether the column was
        // typed long or string.
        return columns.Split(' ').Select(column => row[column] is DBNull ? null : (object)LANRERIAConvert.ToDouble(row[column])).ToArray();
    }

    /// <summary>
    /// Kapoor's bills are 107 and 10 days old on the as-on date. Mehta's bill has nothing
    /// outstanding, and the cheque in hand follows as a fourth row.
    /// </summary>
    [Fact]
    public void BillOutstandingAgesOpenBillsFromTheEffectiveDateAndAddsChequesInHand()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        Table(data, "VwBillOutstanding", "PartyID PartyName BillNo BillDate OSAmt Days BillAmount ChequeNo",
            Kapoor + "|Kapoor Traders|INV/031|2026-03-15|1000", Kapoor + "|Kapoor Traders|INV/140|2026-06-20|500", Mehta + "|Mehta Mills|INV/077|2026-05-02|0");
        Table(data, "ChequeInhand", "PartyID PartyName IDName GLName VNo ChequeNo PresentDate Amount", Kapoor + "|Kapoor Traders|HDFC Bank|Debtors|RCT/060|HD-4512|2026-06-28|400");
        Table(data, "GetBalanceDetails", "PartyID Amount", Kapoor + "|1500", Mehta + "|-300");
        // The two ReportWise switches are the ones under which the expected party heading with its
        // ledger balance and the cheques-in-hand row appear.
        DataTable rows = Run(data, LANRERIAMenuMaster.RptBillwiseCustomerOutstanding, Guid.NewGuid(), "VwBillOutstanding", P(Name.EffectiveDate, AsOn), P(Name.AgingTypeOption, "0"),
            P(Name.BranchIDCommon, ""), P(Name.BranchID, ""), P(Name.CostCategoryID, ""), P(Name.ReportWise16, "True"), P(Name.ReportWise24, "True"));
        Assert.Equal("Kapoor Traders  - Ledger Balance: 1,500.00", rows.Rows[0]["PartyName"]);
        // Only the two bill rows carry Days; the next two rows have none.
        Assert.Equal(new object[] { 107.0, 10.0, null, null }, rows.Rows.Cast<DataRow>().Select(row => Values(row, "Days")[0]));
        Assert.Equal(new[] { "Kapoor Traders - HDFC Bank - Cheques In Hand", "RCT/060", "HD-4512", "400" }, new[] { "PartyName", "BillNo", "ChequeNo", "BillAmount" }.Select(column => rows.Rows[3][column].ToString()));
    }

    /// <summary>
    /// With ranges 0-30|31-60|61-90, bills 10, 59 and 107 days old fall in Ageing1, Ageing2 and
    /// Ageing7. A type 2 receipt goes to NotDue.
    /// </summary>
    [Fact]
    public void AgeingSummaryBucketsEachPartysBillsByAgeAndKeepsReceiptsNotDue()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        Table(data, "VwCustomerAgeing", "PartyID SubPartyID PartyName BillDate Type OSAmt OSCurAmt " + Buckets,
            Kapoor + "||Kapoor Traders|2026-03-15|1|700|700", Kapoor + "||Kapoor Traders|2026-06-20|1|800|800",
            Mehta + "||Mehta Mills|2026-05-02|1|500|500", Mehta + "||Mehta Mills|2026-06-10|2|-900|-900");
        DataTable rows = Run(data, LANRERIAMenuMaster.RptCustomerAgeingAnalysis, LANRERIAGuidConstants.RptDataCustomerAgeingSummary, "VwCustomerAgeing",
            P(Name.BalanceDate, AsOn), P(Name.PrintSetting, "0"), P(Name.PrintSubPartyYN, "False"), P(Name.AgeingRange, "0-30|31-60|61-90"));
        // Kapoor 700 + 800 = 1500. Empty buckets in a row that has other entries read 0, but
        // NotDue stays null when that party has no receipt.
        Assert.Equal(new object[] { 1500.0, null, 800.0, 0.0, 700.0 }, Values(rows.Rows[0], "OSAmt NotDue Ageing1 Ageing2 Ageing7"));
        // Mehta 500 − 900 = −400: the receipt sits in NotDue, the 59-day bill in Ageing2.
        Assert.Equal(new object[] { -400.0, -900.0, 0.0, 500.0, 0.0 }, Values(rows.Rows[1], "OSAmt NotDue Ageing1 Ageing2 Ageing7"));
        Assert.Equal(2, rows.Rows.Count);

        // The collection projection buckets the days ahead of the due date; receipts stay NotDue there too.
        data = new SqlServerStandIn();
        // Here the days are counted up to the due date. The bill due 10 days after the as-on date
        // goes to Ageing1.
        Table(data, "VwCollectionProjection", "PartyID SubPartyID PartyName DueDate Type OSAmt OSCurAmt " + Buckets,
            Mehta + "||Mehta Mills|2026-07-10|1|500|500", Mehta + "||Mehta Mills|2026-06-10|2|-900|-900");
        rows = Run(data, LANRERIAMenuMaster.RptCustomerCollectionProjection, Guid.NewGuid(), "VwCollectionProjection", P(Name.BalanceDate, AsOn), P(Name.AgeingRange, "0-30|31-60"));
        Assert.Equal(new object[] { -400.0, -900.0, 500.0 }, Values(rows.Rows.Cast<DataRow>().Single(), "OSAmt NotDue Ageing1"));
    }

    /// <summary>
    /// Days past due are −5, 0, 30, 35, 60 and 61 against ranges 0-30|40-60. A negative count is
    /// NotDue, 35 lies between the ranges and fills no bucket, and 61 goes past the last range into
    /// Ageing7.
    /// </summary>
    [Fact]
    public void AgeingPutsEachBillInTheFirstRangeHoldingItsDaysPastDue()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // Due 5 days after the report date, on it, 30, 35 (between the ranges), 60 and 61 days before it, and an advance.
        Table(data, "VwVendorAgeing", "BillNo DueDate CurrencyID LocalConvRate Type OSAmt OSCurAmt Fluctuation " + Buckets,
            "B1|2026-07-05||1|1|10|10", "B2|2026-06-30||1|1|20|20", "B3|2026-05-31||1|1|30|30", "B4|2026-05-26||1|1|40|40",
            "B5|2026-05-01||1|1|50|50", "B6|2026-04-30||1|1|60|60", "A1|2026-01-01||1|2|-70|-70");
        DataTable rows = Run(data, LANRERIAMenuMaster.RptVendorAgeingAnalysis, Guid.NewGuid(), "VwVendorAgeing",
            P(Name.ReportDate, AsOn), P(Name.AgeingType, "1"), P(Name.AgeingRange, "0-30|40-60"));
        // The first filled bucket of each row, or "" when none is filled, in the table's row
        // order.
        Assert.Equal(new[] { "NotDue", "Ageing1", "Ageing1", "", "Ageing2", "Ageing7", "NotDue" },
            rows.Rows.Cast<DataRow>().Select(row => Buckets.Split(' ').FirstOrDefault(column => !(row[column] is DBNull)) ?? ""));
    }

    /// <summary>
    /// Under FIFO a party's opposite-side entries settle its oldest open entries first. The invoice
    /// dated after the as-on date is expected not to appear.
    /// </summary>
    [Fact]
    public void FifoAgeingSettlesTheOldestEntriesFirstAndAgesWhatIsLeftOpen()
    {
        string entries = "PartyID SubPartyID VTypeHeading CombinedVNo VDate DebitCredit Amount";
        string[] customers = { Kapoor + "||Sales Invoice|INV/031|2026-03-15|0|1000", Mehta + "||Sales Invoice|INV/077|2026-05-02|0|500", Mehta + "||Receipt|RCT/049|2026-06-10|1|900",
            Kapoor + "||Sales Invoice|INV/140|2026-06-20|0|800", Kapoor + "||Receipt|RCT/052|2026-06-25|1|300", Kapoor + "||Sales Invoice|INV/160|2026-07-10|0|700" };
        string[] vendors = { Sharma + "||Purchase Bill|PB/012|2026-05-10|1|2500", Sharma + "||Payment|PMT/020|2026-06-01|0|500", Sharma + "||Purchase Bill|PB/019|2026-06-25|1|900" };
        string balances = "PartyID SubPartyID PartyName Amount VTypeHeading DocNo VDate OSAmount " + Buckets;
        // Builds the filter parameters for the given comma-joined parties. Their account list is
        // left at All.
        Func<string, LANRERIADataReportParameterInfo[]> filters = parties => new[] { P(Name.Divisions, ""), P(Name.Branches, ""), P(Name.MultiPartyIds, parties, LANRERIADataReportListStateEnum.Include),
            P(Name.MultiAccountIds, "", LANRERIADataReportListStateEnum.All), P(Name.AsOnDate, AsOn), P(Name.AgeingRange, "0-30|31-60|61-90") };

        // The customer detail report: one row for each open entry.
        SqlServerStandIn data = new SqlServerStandIn();
        Table(data, "EtTransactionMaster", entries, customers);
        Table(data, "VwPartyBalance", balances, Kapoor + "||Kapoor Traders|1500", Mehta + "||Mehta Mills|-400");
        // Kapoor's 300 receipt takes 300 off INV/031, leaving 700 aged 107 days; INV/140 stays
        // open at 800, aged 10 days. Mehta's 900 receipt clears INV/077's 500 and leaves −400,
        // aged 20 days.
        DataTable rows = Run(data, LANRERIAMenuMaster.RptCustomerAgeingAnalysis, LANRERIAGuidConstants.RptDataCustomerAgeingFifoBasedDetail, "VwPartyBalance", filters(Kapoor + "," + Mehta));
        Assert.Equal(new[] { "INV/031 700 Ageing7", "INV/140 800 Ageing1", "RCT/049 -400 Ageing1" },
            rows.Rows.Cast<DataRow>().Select(row => row["DocNo"] + " " + row["OSAmount"] + " " + Buckets.Split(' ').Single(column => !(row[column] is DBNull))));

        // The vendor summary report: bills are the open side, and each party's open entries add into one row.
        data = new SqlServerStandIn();
        Table(data, "EtTransactionMaster", entries, vendors);
        Table(data, "VwPartyBalance", balances, Sharma + "||Sharma Yarns|2900");
        // For vendors, purchase bills are credits. The 500 payment leaves 2000 of the 51-day bill
        // in Ageing2, and the 5-day bill's 900 goes in Ageing1, for 2900 in all.
        rows = Run(data, LANRERIAMenuMaster.RptVendorAgeingAnalysis, LANRERIAGuidConstants.RptDataVendorAgeingFifoBasedSummary, "VwPartyBalance", filters(Sharma));
        Assert.Equal(new object[] { 2900.0, 900.0, 2000.0 }, Values(rows.Rows.Cast<DataRow>().Single(), "OSAmount Ageing1 Ageing2"));
    }

    /// <summary>
    /// The 1500 debit passes the 1000 limit 10 days before the till date. The 600 receipt falls
    /// after the till date, so it is not counted.
    /// </summary>
    [Fact]
    public void CreditLimitDaysCountOnlyEntriesUpToTheTillDate()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        Table(data, "VwPartyCreditLimit", "PartyID SubPartyID PartyName CreditLimit DaysExceedCredit", Kapoor + "||Kapoor Traders|1000");
        // Over the limit from 20 June; a receipt dated after the till date does not count.
        Table(data, "EtTransactionMaster", "PartyID SubPartyID DebitCredit VDate Amount", Kapoor + "||0|2026-06-20|1500", Kapoor + "||1|2026-07-05|600");
        DataTable rows = Run(data, LANRERIAMenuMaster.RptCustomerPartyExceedingCreditLimit, Guid.NewGuid(), "VwPartyCreditLimit", P(Name.TillDate, AsOn), P(Name.PartyName, Kapoor));
        Assert.Equal(new object[] { 10.0 }, Values(rows.Rows[0], "DaysExceedCredit"));
    }

    /// <summary>
    /// With sub-parties printed, the entry without a sub-party keeps its own row, so the party
    /// gives two rows.
    /// </summary>
    [Fact]
    public void AgeingSummaryBySubPartyKeepsThePartysEntriesWithoutASubParty()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        Table(data, "VwCustomerAgeing", "PartyID SubPartyID PartyName BillDate Type OSAmt OSCurAmt " + Buckets,
            Kapoor + "||Kapoor Traders|2026-03-15|1|700|700", Kapoor + "|cccccccc-0000-0000-0000-000000000001|Kapoor Traders|2026-06-20|1|800|800");
        DataTable rows = Run(data, LANRERIAMenuMaster.RptCustomerAgeingAnalysis, LANRERIAGuidConstants.RptDataCustomerAgeingSummary, "VwCustomerAgeing",
            P(Name.BalanceDate, AsOn), P(Name.PrintSetting, "0"), P(Name.PrintSubPartyYN, "True"), P(Name.AgeingRange, "0-30|31-60|61-90"));
        Assert.Equal(new[] { 700.0, 800.0 }, rows.Rows.Cast<DataRow>().Select(row => LANRERIAConvert.ToDouble(row["OSAmt"])));
    }

    /// <summary>
    /// Two entries with no project, on different work orders, add into one row: 600 + 900 = 1500,
    /// both 20 days old, so in Ageing1.
    /// </summary>
    [Fact]
    public void UnbilledReceivableAgesAPartysEntriesWithoutAProject()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        Table(data, "VwProjectReceivable", "PartyID PartyName ProjectID WorkOrderID SiteID ActivityID CurID DebitCredit CombinedVNo VDate Amount CurAmount " + Buckets,
            Mehta + "|Mehta Mills||W1|S1|A1|INR|0|WD/020|2026-06-10|600|600", Mehta + "|Mehta Mills||W2|S1|A1|INR|0|WD/021|2026-06-10|900|900");
        DataTable rows = Run(data, LANRERIAMenuMaster.RptUnbilledReceivable, Guid.NewGuid(), "VwProjectReceivable", P(Name.AsOnDate, AsOn), P(Name.AgeingRange, "0-30|31-60|61-90"));
        Assert.Equal(new object[] { 1500.0, 1500.0 }, Values(rows.Rows.Cast<DataRow>().Single(), "Amount Ageing1"));
    }

    [Fact]
    public void ProfitAndLossSetsBothSidesSideBySideWithGroupTotalsAndTheNetProfit()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // Each row's {n} placeholders are filled with GUID texts, so ParentID links a child to its
        // group row.
        Table(data, "VwFinalAccounts", "ID ParentID Name Amount MainGroupType Sequence FVType Name_Right Amount_Right", new[] {
            "{0}||Expenditure||2|100|94", "{1}|{0}|Salaries|30000|2|110|94", "{2}|{0}|Rent|12000|2|120|94",
            "{3}||Income||1|200|94", "{4}|{3}|Sales|55000|1|210|94", "{5}|{3}|Commission|5000|1|220|94", "{6}||**Net Profit**|18000|7|9999|101" }
            .Select(row => string.Format(row, Enumerable.Range(1, 7).Select(id => (object)("ffffffff-0000-0000-0000-00000000000" + id)).ToArray())).ToArray());
        DataTable rows = Run(data, LANRERIAMenuMaster.ProfitLoss, Guid.NewGuid(), "VwFinalAccounts");
        // Children are indented by four spaces and set beside the other side's rows in order. The
        // Expenditure total 60000 includes the net profit: 30000 + 12000 + 18000. Income is 55000
        // + 5000. The net-profit row has nothing on the right.
        Assert.Equal(new[] { "Expenditure 60000 | Income 60000", "    Salaries 30000 |     Sales 55000", "    Rent 12000 |     Commission 5000", "    **Net Profit** 18000 |  " },
            rows.Rows.Cast<DataRow>().Select(row => row["Name"] + " " + row["Amount"] + " | " + row["Name_Right"] + " " + row["Amount_Right"]));
    }
}
