/*
 * Runs payroll, real estate, letter and SMS scheduler reports over tables held in a
 * SqlServerStandIn and checks the figures they work out. Most tests add a table and run a menu's
 * report over it through Run; others use AddReport and RunReport with their own query text and
 * parameters, or call the LANRERIADataReportUtility methods directly. Whole columns are compared,
 * so both row order and each computed value are checked. Bookings and Schedulers build the shared
 * data for the letter and SMS tests, and Installment lays out each instalment row in
 * InstallmentColumns order.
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

// The report engine keeps each run's state in static fields, so report tests run one at a time.
[Collection("Report engine")]
public class PayrollReportTests
{
    /// <summary>
    /// Branch IDs are kept as text, because the tables and the branch lists passed to the letter
    /// data set hold them as strings.
    /// </summary>
    const string Main = "44444444-0000-0000-0000-000000000001", Depot = "44444444-0000-0000-0000-000000000002", Other = "44444444-0000-0000-0000-000000000003";
    static readonly Guid LoanA = Guid.NewGuid(), LoanB = Guid.NewGuid(), LoanC = Guid.NewGuid();

    /// <summary>Runs the report of the menu over the rows of the given table, as the report screen runs it.</summary>
    static DataTable Run(SqlServerStandIn data, LANRERIAMenuMaster menu, string table, LANRERIAInfoCluster cluster = null, params LANRERIADataReportParameterInfo[] parameters)
    {
        // Each run registers a fresh report ID, so the report's query text is just a FROM on the
        // given table.
        AddReport(data, Guid.NewGuid(), menu.ToString(), "From " + table);
        return RunReport(data, menu, cluster ?? Cluster(data), parameters);
    }

    /// <summary>
    /// Returns the values in row order, so an assertion checks order as well as content.
    /// </summary>
    static object[] Column(DataTable table, string column)
    {
        return table.Rows.Cast<DataRow>().Select(row => row[column]).ToArray();
    }

    [Fact]
    public void PayrollRegistersShowTheMiscHeadsAndOpenEachPendingLoan()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // Each misc head's Seq picks the MiscN column it captions: Seq 1 is Overtime and Seq 3 is
        // Canteen. No head has Seq 2.
        data.AddTable("MiscHead", new[] { "AddDeduct", "Seq", "Description" }, new object[] { 1, 3, "Canteen" }, new object[] { 0, 1, "Overtime" });
        data.AddTable("VwMusterRoll", new[] { "Employee", "Misc1", "Misc2", "Misc3" }, new object[] { "Ravi", 1200.0, 50.0, 450.0 });
        DataTable muster = Run(data, LANRERIAMenuMaster.RptPRMusterRollRegister, "VwMusterRoll");
        // Misc1 (1200) becomes Custom_1 and Misc3 (450) becomes Custom_3, each captioned with its
        // head's description. Misc2 has no head, so it gets no Custom_2 column.
        Assert.Equal(new object[] { 1200.0, 450.0 }, new[] { "Custom_1", "Custom_3" }.Select(column => muster.Rows[0][column]));
        Assert.Equal(new[] { "Overtime", "Canteen" }, new[] { "Custom_1", "Custom_3" }.Select(column => muster.Columns[column].Caption));
        Assert.False(muster.Columns.Contains("Custom_2"));

        data = new SqlServerStandIn();
        // LoanA has two repayments against an opening of 20000. LoanB is issued within the period
        // and opens at 0. LoanC opens at -500.
        data.AddTable("VwLoans", new[] { "FLoanID", "LoanNo", "VNo", "DebitAmount", "CreditAmount", "OpeningBal", "LANRERIARunningBalance" },
            new object[] { LoanA, "LN/1", "PAY/04", 0, 2000, 20000, -2000 }, new object[] { LoanA, "LN/1", "PAY/05", 0, 2000, 20000, -2000 },
            new object[] { LoanB, "LN/7", "LN/7", 15000, 0, 0, 15000 }, new object[] { LoanC, "LN/9", "PAY/05", 500, 0, -500, 500 });
        DataTable loans = Run(data, LANRERIAMenuMaster.RptHRPendingLoanDetail, "VwLoans");
        // An "   Opening" row comes before each loan whose opening balance is not zero (LoanA and
        // LoanC). LoanB, opening at 0, gets none.
        Assert.Equal(new object[] { "   Opening", "PAY/04", "PAY/05", "LN/7", "   Opening", "PAY/05" }, Column(loans, "VNo"));
        Assert.Equal(new object[] { "LN/1", "LN/1", "LN/1", "LN/7", "LN/9", "LN/9" }, Column(loans, "LoanNo"));
        // Row 0 carries LoanA's 20000 as a debit, with its running balance starting at 20000. Row
        // 4 carries LoanC's -500 as a credit of 500, with its running balance at -500.
        Assert.Equal(new object[] { 20000.0, DBNull.Value, 20000.0, DBNull.Value, 500.0, -500.0 }, new[] { 0, 4 }.SelectMany(row => new[] { "DebitAmount", "CreditAmount", "LANRERIARunningBalance" }.Select(column => loans.Rows[row][column])));
        // LANRERIARunningBalance_Actual must equal the running balance on every row.
        Assert.Equal(Column(loans, "LANRERIARunningBalance"), Column(loans, "LANRERIARunningBalance_Actual"));
    }

    [Fact]
    public void FullAndFinalKeepsTheReportsOwnFilterBesideTheMonthsJoinersAndPFStarters()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // The report's own text filters Emp to the Main branch and leaves LANRERIA_REPORT_PARAM5
        // for the run to fill in.
        AddReport(data, Guid.NewGuid(), "Full and Final", "From Emp Where Emp.BranchID = '" + Main + "' LANRERIA_REPORT_PARAM5");
        data.AddTable("Emp", new[] { "Name", "BranchID", "JoiningDate", "PFApplicable", "PFStartDate" },
            new object[] { "Asha", Main, "2026-04-10", 1, "2026-04-10" }, new object[] { "Ravi", Depot, "2026-04-12", 1, "2026-04-12" });
        // Both employees joined and started PF in April 2026, so only the branch filter can drop
        // Ravi. Asha alone shows that the report's filter survives beside the month's conditions.
        DataTable employees = RunReport(data, LANRERIAMenuMaster.Menu4248_FullandFinal, Cluster(data), P(Name.AcctMonth, "4"), P(Name.AcctYear, "2026"));
        Assert.Equal(new object[] { "Asha" }, Column(employees, "Name"));
    }

    [Fact]
    public void PayrollFormulaValuesTheLeaveAtTheEmployeesDayRate()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // HRA and RA are addition heads whose aliases the formulas use, written there in lower
        // case.
        data.AddTable("Utility_GetEmployeePayroll", new[] { "AddDeduct", "Alias" }, new object[] { 0, "HRA" }, new object[] { 0, "RA" });
        string[] leave = "Opening DuringCredit DuringDebit Closing LeaveAccrual LeaveWithPayroll LeaveWithVoucher LeaveEncash LeaveAdjustment".Split(' ');
        // Row one's formula works out only if hra reads MiscValue1, ra reads MiscValue2 and pf
        // reads PFValue. The other rows test a product, a name that is no head, and an empty
        // formula.
        data.AddTable("VwLeaveBalance", new[] { "Calculation", "LeaveDeductionBasedOn", "MiscValue1", "MiscValue2", "ESIValue", "PFValue", "ProfTaxValue", "CurrentRate", "Opening_CurRate", "Closing_CurRate" }.Concat(leave).ToArray(),
            new object[] { "hra+ra-pf+es+ot", 1, 10000, 28300, 0, 1800, 200, null, null, null, 10, 0, 0, 5, 0, 0, 0, 0, 0 },
            new object[] { "RA*2", 0, 0, 13000, 0, 0, 0, null, null, null, 3, 0, 0, 2, 0, 0, 0, 0, 0 },
            new object[] { "RA+BONUS", 2, 0, 13000, 0, 0, 0, null, null, null, 3, 0, 0, 2, 0, 0, 0, 0, 0 },
            new object[] { "", 1, 0, 13000, 0, 0, 0, null, null, null, 3, 0, 0, 2, 0, 0, 0, 0, 0 });
        LANRERIAInfoCluster cluster = Cluster(data);
        // The company setup uses a fixed 26 days a month, and row two's day rate divides by it.
        cluster.CompanyPayrollSetup.Configuration.NoOfFixedDays = 26;
        cluster.CompanyPayrollSetup.Configuration.LeaveDeductionBasedOn = LANRERIALeaveDeductionBasedOn.FixedNumberOfDaysInAMonth;
        DataTable rows = Run(data, LANRERIAMenuMaster.RptHRBalanceLeaveSummary, "VwLeaveBalance", cluster, P(Name.LoginDivisionID, Guid.NewGuid().ToString()));
        // Row one gives 10000 + 28300 - 1800 + 0 + 0 = 36500, and row two gives 13000 × 2 = 26000.
        // BONUS names no head, so its row gives 0; the empty formula leaves DBNull.
        Assert.Equal(new object[] { 36500.0, 26000.0, 0.0, DBNull.Value }, Column(rows, "CurrentRate"));
        // Opening days are valued at the day rate. Row one gives 10 × 1200 = 12000, where 1200 =
        // 36500 × 12 / 365. Row two gives 3 × 26000 / 26 = 3000, and row three, at rate 0, gives
        // 0.
        Assert.Equal(new[] { 12000.0, 3000.0, 0 }, Column(rows, "Opening_CurRate").Take(3).Select(value => Math.Round((double)value, 6)));
        // Row one's closing is 5 days × 1200 = 6000.
        Assert.Equal(6000.0, (double)rows.Rows[0]["Closing_CurRate"], 6);
    }

    [Fact]
    public void LeaveSlabGivesTheTotalOfTheLastClosedSlabToEveryRow()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // After its prefix, the slab text holds entries of three comma-separated numbers split by
        // semicolons. The second row has no slab text of its own.
        data.AddTable("VwSlab", new[] { "Slab", "Taken", "TotalLeave", "Pending" }, new object[] { "1|Years|0,12,0;5,15,0;10,18,1", 4, null, null }, new object[] { "", 9, null, null });
        DataTable rows = Run(data, LANRERIAMenuMaster.RptSlabBasedLeaveSummary, "VwSlab");
        // Both rows get 15, the value of the middle entry. Pending is that total less Taken: 15 -
        // 4 = 11 and 15 - 9 = 6.
        Assert.Equal(new object[] { 15.0, 15.0, 11.0, 6.0 }, Column(rows, "TotalLeave").Concat(Column(rows, "Pending")));
        data = new SqlServerStandIn();
        data.AddTable("VwSlab", new[] { "Slab", "Taken", "TotalLeave", "Pending" }, new object[] { "1|Years", 4, null, null });
        rows = Run(data, LANRERIAMenuMaster.RptSlabBasedLeaveSummary, "VwSlab");
        // With no entries the total is 0, so pending is 0 - 4 = -4.
        Assert.Equal(new object[] { 0.0, -4.0 }, new[] { "TotalLeave", "Pending" }.Select(column => rows.Rows[0][column]));
    }

    [Fact]
    public void RealEstateReportsWorkOutBrokerageAndDelayInterest()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        Guid template = Guid.NewGuid();
        // The template's size-wise tiers are 1% from 0, 1.5% from 2,500,000 and 2% from 5,000,000.
        data.AddTable("SIZEWISERATE", new[] { "MasterID", "Upto", "Rate" }, new object[] { template.ToString(), 0, 1.0 }, new object[] { template.ToString(), 2500000, 1.5 }, new object[] { template.ToString(), 5000000, 2.0 });
        string[] outputs = "AgentDiscount PayableBrokeragePercent TBrokrage TADiscount TNetBrokrage PayableBrokerage BalanceDue".Split(' ');
        // Row one has its own rate and a landmark list of [collection %][payable %] pairs. Row two
        // takes its rate from the template tiers, using its 3,200,000 booking amount.
        data.AddTable("VwBrokerage", new[] { "BrokerageType", "TemplateID", "BrokerageRate", "AgentToatlBooingAmount", "AgentTotalArea", "AgentTotalCount", "BrokerageOn", "AgentDiscountAmount", "SuperArea",
            "PaymentLandmark", "CollectionPercentage", "AlreadyCredited" }.Concat(outputs).ToArray(),
            new object[] { 0, null, 2.5, 0, 0, 0, 1000000.0, 5, 1000, "[25][10]|[50][40]", 60, 2000 }, new object[] { 1, template.ToString(), 0, 3200000, 0, 0, 1600000.0, 0, 0, "[30][50]|[100][100]", 30, 0 });
        DataTable brokerage = Run(data, LANRERIAMenuMaster.RptREBrokerageStatement, "VwBrokerage");
        // Row one keeps 2.5, and row two's 3,200,000 falls in the 2,500,000 tier, giving 1.5.
        Assert.Equal(new object[] { 2.5, 1.5 }, Column(brokerage, "BrokerageRate"));
        // The agent discount of 5 × 1000 area = 5000 is added to give 1,005,000, and 2.5% of that
        // is 25125. Less the 5000 discount leaves 20125. Collection 60 passes the 50 landmark, so
        // 40% is payable, 8050, and less the 2000 already credited, 6050 is due.
        Assert.Equal(new object[] { 1005000.0, 5000.0, 40.0, 25125.0, 20125.0, 8050.0, 6050.0 }, new[] { "BrokerageOn", "AgentDiscount", "PayableBrokeragePercent", "TBrokrage", "TNetBrokrage", "PayableBrokerage", "BalanceDue" }.Select(column => brokerage.Rows[0][column]));
        // 1,600,000 × 1.5% = 24000. Collection 30 reaches the 30 landmark, so 50% of that, 12000,
        // is payable.
        Assert.Equal(12000.0, brokerage.Rows[1]["PayableBrokerage"]);

        data = new SqlServerStandIn();
        // Each row falls due on DueOn plus CreditDays. The third row is not received, so its delay
        // runs to the ToDate passed below.
        data.AddTable("VwInterest", new[] { "DueOn", "CreditDays", "ReceivedDate", "ReceivedAmount", "InterestPercent", "InterestDebited", "DelayDays", "InterestReceivable", "InterestPending" },
            new object[] { "2026-03-15", 15, "2026-04-29", 100000, 12, 0 }, new object[] { "2026-04-15", 15, "2026-04-20", 20000, 12, 0 }, new object[] { "2026-06-15", 0, null, 0, 12, 0 });
        DataTable interest = Run(data, LANRERIAMenuMaster.RptREInterestDetail, "VwInterest", null, P(Name.ToDate, "30/06/2026"));
        // Due 30/03 and received 29/04 gives 30 days. Due 30/04 but received on 20/04 gives no
        // delay (DBNull). Due 15/06 and still open on 30/06 gives 15.
        Assert.Equal(new object[] { 30, DBNull.Value, 15 }, Column(interest, "DelayDays"));
        // 100000 × 12% × 30 / 365 = 986.30.
        Assert.Equal(986.30, (double)interest.Rows[0]["InterestReceivable"], 2);

        // A work order not billed yet keeps its lines.
        data = new SqlServerStandIn();
        data.AddTable("VwREWorkOrderLines", new[] { "WODetID", "WONo" }, new object[] { Guid.NewGuid().ToString(), "WO/21" });
        // Runs with an empty, unselected branch, a hidden division and an as-on date.
        DataTable project = Run(data, LANRERIAMenuMaster.RptProjectManagementReport, "VwREWorkOrderLines", null, P(Name.Branch, "", selected: 0), P(Name.Division, "", visible: false), P(Name.AsOnDate, "30/06/2026"));
        Assert.Equal(new object[] { "WO/21" }, Column(project, "WONo"));
    }

    [Fact]
    public void BrokerageLandmarkAtNilCollectionIsPayable()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // The landmark at 0% collection is met, and at a collection of 40 the 50% landmark is not.
        data.AddTable("VwBrokerage", new[] { "BrokerageType", "BrokerageRate", "BrokerageOn", "AgentDiscountAmount", "SuperArea", "AgentDiscount", "PaymentLandmark", "CollectionPercentage", "AlreadyCredited",
            "PayableBrokeragePercent", "TBrokrage", "TADiscount", "TNetBrokrage", "PayableBrokerage", "BalanceDue" }, new object[] { 0, 2.0, 1000000.0, 0, 0, null, "[0][20]|[50][100]", 40, 0 });
        DataTable brokerage = Run(data, LANRERIAMenuMaster.RptREBrokerageStatement, "VwBrokerage");
        // 1,000,000 × 2% = 20000, and 20% of that is 4000.
        Assert.Equal(new object[] { 20.0, 4000.0 }, new[] { "PayableBrokeragePercent", "PayableBrokerage" }.Select(column => brokerage.Rows[0][column]));
    }

    static readonly string[] InstallmentColumns = "BookingID BookingNo BookingDate Status BranchID BranchName PartyID PartyName ChargeTypeID ChargeTypeName InstNo DueOn Amount ReceivedAmount SchduleAmount PendingAmount ReceiptAmount DueDays InstallmentAmount InstallmentReceipt LastLetterType CurLetterType DefaultFormat".Split(' ');

    static object[] Installment(string booking, string branch, int instNo, string dueOn, double amount, double received, int dueDays, int lastLetter = 0, int status = 0)
    {
        // The booking ID ends with the booking number's last character, so BK/1 gives ...0001.
        // SchduleAmount and InstallmentAmount repeat the amount, and ReceiptAmount and
        // InstallmentReceipt repeat the received sum. PendingAmount is amount less received, and
        // both letter types start at lastLetter.
        return new object[] { "b0000000-0000-0000-0000-00000000000" + booking.Last(), booking, null, status, branch, branch == Main ? "Main" : "Depot", null, "Party " + booking, null, "Instalment", instNo, dueOn, amount, received, amount, amount - received, received, dueDays, amount, received, lastLetter, lastLetter, "F0" };
    }

    /// <summary>Bookings as the overdue queries return them as on 30/06/2026, and the letter settings.</summary>
    static SqlServerStandIn Bookings()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // BK/1 has one instalment 76 days overdue with 80000 pending, one 15 days overdue and one
        // not yet due. BK/3 is in the Other branch, BK/4 is still New and BK/5 is fully paid.
        data.AddTable("REEtBookingInstallment", InstallmentColumns, Installment("BK/1", Main, 3, "2026-04-15", 100000, 20000, 76, lastLetter: 1), Installment("BK/1", Main, 4, "2026-06-15", 100000, 0, 15),
            Installment("BK/1", Main, 5, "2026-07-15", 100000, 0, -15), Installment("BK/2", Depot, 2, "2026-06-10", 50000, 45000, 20), Installment("BK/3", Other, 1, "2026-03-01", 80000, 0, 121),
            Installment("BK/4", Main, 1, "2026-06-05", 60000, 0, 25, status: (int)LANRERIADocumentStatus.New), Installment("BK/5", Main, 1, "2026-03-01", 10000, 10000, 121));
        // Main's letter settings are type 1 after 15 overdue days, type 2 after 45 and type 3
        // after 90.
        data.AddTable("RELetterSetting", new[] { "BranchID", "LetterType", "OverDueDays", "DuePer", "DefaultFormat", "Inactive" },
            new object[] { Main, 1, 15, 100, "F1", 0 }, new object[] { Main, 2, 45, 75, "F2", 0 }, new object[] { Main, 3, 90, 50, "F3", 0 });
        return data;
    }

    static string[] Letters(DataSet letters)
    {
        // Builds one string per row from main letter, booking, instalment, sub letter and pending.
        // The strings are sorted so the check does not depend on row order.
        return letters.Tables[0].Rows.Cast<DataRow>().Select(row => string.Join(" ", row["MainLetterType"], row["BookingNo"], row["InstNo"], row["SubLetterType"], row["PendingAmount"])).OrderBy(letter => letter).ToArray();
    }

    [Fact]
    public void LetterDataSetListsTheOverdueInstallmentsThenTheHighestLetterEachBookingHasEarned()
    {
        SqlServerStandIn data = Bookings();
        DataSet letters = LANRERIADataReportUtility.GetRE_LetterDataset(Cluster(data), data, new List<string> { Main, Depot }, new DateTime(2026, 6, 30));
        // The None rows are the pending instalments of the listed branches, with BK/3, BK/4, BK/5
        // and BK/1's July instalment left out. The other rows give each booking's letter: BK/1
        // reaches type 2 through instalment 3, whose 76 days pass 45 but not 90.
        Assert.Equal(new[] { "1 BK/2 2 1 5000", "2 BK/1 3 2 80000", "2 BK/1 4 None 100000", "None BK/1 3 None 80000", "None BK/1 4 None 100000", "None BK/2 2 None 5000" }, Letters(letters));
        Assert.Equal(19, letters.Tables[0].Columns.Count);
    }

    [Fact]
    public void LetterDataSetTakesTheBranchesAndTheDateItIsGiven()
    {
        SqlServerStandIn data = Bookings();
        LANRERIAInfoCluster cluster = Cluster(data);
        // An empty branch list, or the minimum date, gives null rather than an empty data set.
        Assert.Null(LANRERIADataReportUtility.GetRE_LetterDataset(cluster, data, new List<string>(), new DateTime(2026, 6, 30)));
        Assert.Null(LANRERIADataReportUtility.GetRE_LetterDataset(cluster, data, new List<string> { Main }, LANRERIAConvert.DBMinimumDate));
        // Only BK/3 belongs to Other, and it earns no letter.
        Assert.Equal(new[] { "None BK/3 1 None 80000" }, Letters(LANRERIADataReportUtility.GetRE_LetterDataset(cluster, data, new List<string> { Other }, new DateTime(2026, 6, 30))));
        // As at 31/05, BK/1's June instalment is not yet due, leaving instalment 3 as the only
        // None row.
        Assert.Equal(new[] { "None BK/1 3 None 80000" }, Letters(LANRERIADataReportUtility.GetRE_LetterDataset(cluster, data, new List<string> { Main }, new DateTime(2026, 5, 31))).Where(letter => letter.StartsWith("None")));
        // The logged call shows the date written into the query as
        // LANRERIA_QUERY_FORMATDATE(dd/MM/yyyy), and the branch list passed as the search
        // parameter at its end.
        Assert.Contains(data.Calls, call => call.Contains("Where I.DueOn <= LANRERIA_QUERY_FORMATDATE(31/05/2026)") && call.EndsWith("(" + Main + ")"));
    }

    static SqlServerStandIn Schedulers()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // The first scheduler puts its query rows at <Query> for its own cell numbers. The second
        // scheduler splits its rows by the Cell column named in SendToField.
        data.AddTable("ConSchedulerMaster", new[] { "ID", "Message", "Query", "CellNos", "PeriodFrom", "PeriodTo", "DBName", "SendToField" },
            new object[] { "5c4ed000-0000-0000-0000-000000000001", "Dues: <Query>", "Select Party, Amount From VwDues", "9800000000", "2026-06-01", "2026-06-30", "Data2026", "" },
            new object[] { "5c4ed000-0000-0000-0000-000000000002", "Dues", "Select Cell, Party, Amount From VwSalesmanDues", "9800000000", "2026-06-01", "2026-06-30", "Data2026", "Cell" });
        data.AddTable("VwDues", new[] { "Party", "Amount" }, new object[] { "Kapoor", 1500 }, new object[] { "Mehta", 900 });
        data.AddTable("VwSalesmanDues", new[] { "Cell", "Party", "Amount" }, new object[] { "9811", "Kapoor", 1500 }, new object[] { "9822", "Gupta", 400 }, new object[] { "9811", "Mehta", 900 });
        return data;
    }

    [Fact]
    public void SchedulerMessagePutsTheQueryRowsIntoTheMessageForItsCellNumbers()
    {
        SqlServerStandIn data = Schedulers();
        Dictionary<string, string> messages = new Dictionary<string, string>();
        string dbName;
        // The scheduler's DBName comes back through the out parameter, and the logged call shows
        // its query ran on that database.
        Assert.True(new LANRERIADataReportUtility().GetSMSSchedulerMessage(new Guid("5c4ed000-0000-0000-0000-000000000001"), data, "CompanyDB", messages, out dbName));
        Assert.Equal("Data2026", dbName);
        // The rows text is the column names joined by " * ", then "=> ", then each row's values
        // joined by " * " and ended by "; ".
        Assert.Equal("Dues: Party * Amount=> Kapoor * 1500; Mehta * 900; ", messages["9800000000"]);
        Assert.Contains("GetData DDL/SMS on Data2026 (Select Party, Amount From VwDues)", data.Calls);
        // An unknown scheduler ID gives false.
        Assert.False(new LANRERIADataReportUtility().GetSMSSchedulerMessage(Guid.NewGuid(), data, "CompanyDB", new Dictionary<string, string>(), out dbName));
    }

    [Fact]
    public void SchedulerMessageIsComposedPerSendToField()
    {
        Dictionary<string, string> messages = new Dictionary<string, string>();
        string dbName;
        Assert.True(new LANRERIADataReportUtility().GetSMSSchedulerMessage(new Guid("5c4ed000-0000-0000-0000-000000000002"), Schedulers(), "CompanyDB", messages, out dbName));
        // Rows are grouped by their Cell value, and each key is that cell followed by the
        // scheduler's CellNos. The Cell column is left out of the text, and the message holds the
        // rows text alone.
        Assert.Equal(new Dictionary<string, string> { { "9811,9800000000", "Party * Amount=> Kapoor * 1500; Mehta * 900; " }, { "9822,9800000000", "Party * Amount=> Gupta * 400; " } }, messages);
    }
}
