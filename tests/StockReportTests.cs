using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;
using static TestData;
using Method = CaltaNiaUtility.LANRERIAStockValuation;
using Name = CaltaNiaUtility.LANRERIADataReportParameterNameEnum;

/// <summary>
/// Tests in the same xUnit collection run one after another, so these tests never run at the same
/// time as others in "Report engine".
/// </summary>
[Collection("Report engine")]
public class StockReportTests
{
    /// <summary>
    /// New IDs are made on each test run, and all tests in the class share them: Shirt is the item,
    /// Main the branch, Report the report ID that Run reuses.
    /// </summary>
    static readonly Guid Shirt = Guid.NewGuid(), Main = Guid.NewGuid(), Report = Guid.NewGuid();
    /// <summary>
    /// Each row in Receipts and StockData lists its values in this column order. RITag is 0 on
    /// receipts and 1 on the issue.
    /// </summary>
    static readonly string[] StockColumns = { "ItemID", "SubItemID", "VDate", "VType", "RITag", "StockQty", "ItemValue", "ExtraCost", "Exclude" };
    // The shirt's receipts: an opening balance and two purchases, the first with extra cost.
    static readonly object[][] Receipts = { new object[] { Shirt, Guid.Empty, "2026-03-31", (int)LANRERIAMenuMaster.OpeningBalance, 0, 30, 2700, 0, 0 },
        new object[] { Shirt, Guid.Empty, "2026-04-10", (int)LANRERIAMenuMaster.PurchaseChallan, 0, 100, 10000, 500, 0 },
        new object[] { Shirt, Guid.Empty, "2026-05-10", (int)LANRERIAMenuMaster.PurchaseChallan, 0, 50, 5500, 250, 0 } };

    /// <summary>A filled session context with the valuation method, opening balances left out of valuation or not.</summary>
    static LANRERIAInfoCluster Cluster(SqlServerStandIn data, Method method = Method.ActualFIFO, bool openingLeftOut = true)
    {
        // The context is built with a branch count of 3.
        LANRERIAInfoCluster cluster = TestData.Cluster(data, 3);
        cluster.CompanyDivisionSetup.Inventory.StockValuationMethod = method;
        // Replaces the whole setup of the opening-balance document with this single entry. Its
        // Value is "1" when openings are left out of valuation and "0" when they are not.
        cluster.DocumentSetup.dicDocumentSetupApplicable[LANRERIAMenuMaster.OpeningBalance] = new Dictionary<LANRERIADocumentSetupType, LANRERIADocumentSetup.DocumentSetupTypeProperty>
            { { LANRERIADocumentSetupType.LeftOutFromValuation, new LANRERIADocumentSetup.DocumentSetupTypeProperty(true, true, "0") { Value = openingLeftOut ? "1" : "0" } } };
        return cluster;
    }

    /// <summary>The shirt's stock lines (its receipts and an issue), its rate and its tax rate.</summary>
    static SqlServerStandIn StockData()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // The issue of 85 on June 1 leaves 30 + 100 + 50 − 85 = 95 in stock, the figure the
        // valuation tests rely on.
        data.AddTable("EtStockTransFile", StockColumns, Receipts.Concat(new[] { new object[] { Shirt, Guid.Empty, "2026-06-01", (int)LANRERIAMenuMaster.Challan, 1, 85, 9350, 0, 0 } }).ToArray());
        // The rate row has no branch. At the 25 % tax rate below, its 150 is 120 net of tax (150 /
        // 1.25), the figure the sales-rate and left-out-opening cases expect.
        data.AddTable("MstItemRate", new[] { "ItemID", "BranchID", "EffectiveFrom", "Rate" }, new object[] { Shirt, null, "2026-01-01", 150 });
        data.AddTable("MstItemTaxRate", new[] { "ItemID", "EffectiveFrom", "TaxRate" }, new object[] { Shirt, "2026-01-01", 25 });
        return data;
    }

    static DataTable Run(SqlServerStandIn data, LANRERIAMenuMaster menu, string view, params LANRERIADataReportParameterInfo[] parameters)
    {
        // Every call adds another report row under the same Report ID. RunReport takes the last
        // row, so only this call's query is run. The query's "Where 1=1" leaves a place for the
        // parameter clause.
        AddReport(data, Report, menu.ToString(), "From " + view + " Where 1=1 LANRERIA_REPORT_PARAM1");
        return RunReport(data, menu, Cluster(data), parameters);
    }

    [Fact]
    public void StockLedgerAddsTheOpeningOfItsBranchAndItemBeforeTheRunningBalanceCopy()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        string[] ledger = { "FItemID", "ItemName", "VDate", "PartyName", "RecdStockQuantity", "RecdRate", "RecdAmount", "LANRERIARunningBalance", "LANRERIARunningBalanceFC" };
        data.AddTable("VwStockLedger", ledger, new object[] { Shirt, "Shirt", "2026-04-10", "Mehta", 100, 100, 10000, 100, 10000 });
        // This table has columns of its own, different from StockColumns: the opening of 30 at
        // 2700 for the main branch, which gives the rate of 90 expected below.
        data.AddTable("EtStockTransFile", new[] { "BranchID", "ItemID", "ItemCode", "ItemName", "ItemCodeName", "ItemSGName", "StockQty", "ItemValue", "Exclude" }, new object[] { Main, Shirt, "SH", "Shirt", "SH-Shirt", "Shirts", 30, 2700, 0 });
        // Dates are day-first, matching the en-GB culture that TestData sets. The hidden empty
        // filters and the exclude-all lists for sub-item and lot code are the inputs the ledger is
        // run with.
        DataTable rows = Run(data, LANRERIAMenuMaster.RptStockLedger, "VwStockLedger", P(Name.BranchID, Main.ToString()), P(Name.ItemName, Shirt.ToString()),
            P(Name.DivisionID, "", visible: false), P(Name.GodownID, "", visible: false), P(Name.PItemGroup, "", visible: false), P(Name.PItemCategory, "", visible: false),
            P(Name.SubItemName, "", LANRERIADataReportListStateEnum.ExcludeAll), P(Name.ItemLotCode, "", LANRERIADataReportListStateEnum.ExcludeAll), P(Name.PShowReportWith, "1"),
            P(Name.FilterRecords, "False"), P(Name.FromDate, "01/04/2026"), P(Name.ToDate, "30/06/2026"));
        // The test expects the opening line at index 1, dated on the report's FromDate.
        DataRow opening = rows.Rows[1];
        Assert.Equal(new object[] { "   Opening", new DateTime(2026, 4, 1), 30.0, 90.0, 2700.0, 30.0, 2700.0, 30.0 },
            new[] { "PartyName", "VDate", "RecdStockQuantity", "RecdRate", "RecdAmount", "LANRERIARunningBalance", "LANRERIARunningBalanceFC", "LANRERIARunningBalance_Actual" }.Select(column => opening[column]));
        // The call log must show a query on the stock table aliased ST that ends with the branch
        // and item of the parameters, in that order.
        Assert.Contains(data.Calls, call => call.Contains("From EtStockTransFile ST") && call.EndsWith("(" + Main + ", " + Shirt + ")"));
    }

    [Fact]
    public void StockValuationValuesEachItemsWholeBalanceAtTheNewestReceiptsTheValuationKeeps()
    {
        SqlServerStandIn data = StockData();
        // The two godown rows total 95, the item's whole balance. Rate and Amount start empty, and
        // the report is expected to fill them.
        data.AddTable("VwStockValuation", new[] { "ItemID", "SubItemID", "UPCID", "BranchID", "DivisionID", "GodownID", "ClosingStock", "Rate", "Amount" },
            new object[] { Shirt, null, null, Main, null, Guid.NewGuid(), 60, null, null }, new object[] { Shirt, null, null, Main, null, Guid.NewGuid(), 35, null, null });
        DataTable rows = Run(data, LANRERIAMenuMaster.RptStockValuationReport, "VwStockValuation", P(Name.ToDate, "30/06/2026"), P(Name.Item, Shirt.ToString()));
        // 95 in stock: the 50 of May at 115 and 45 of the 100 of April at 105.
        Assert.All(rows.Rows.Cast<DataRow>(), row => Assert.Equal(new[] { 10475 / 95.0, (int)row["ClosingStock"] * 10475 / 95.0 }, new[] { (double)row["Rate"], (double)row["Amount"] }, new Rounded()));
    }

    [Fact]
    public void PosStockUnderTheInwardOutwardAverageIsValuedAtItsPurchaseBills()
    {
        SqlServerStandIn data = StockData();
        // Appends a purchase bill of 20 at 2600, i.e. 130 each, on June 5. The expected value of
        // 10 × 130 shows the POS stock takes this bill's rate, not the rates of the purchase
        // challans.
        data.AddTable("EtStockTransFile", new string[0], new object[] { Shirt, Guid.Empty, "2026-06-05", (int)LANRERIAMenuMaster.PurchaseBill, 0, 20, 2600, 0, 0 });
        data.AddTable("VwPOSStock", new[] { "ItemID", "BranchID", "SubItemID", "ClosingStock", "StockValue" }, new object[] { Shirt, Main, null, 10, null });
        // The heading differs from the menu name, so the report is defined and run directly rather
        // than through Run.
        AddReport(data, Report, "POS Stock", "From VwPOSStock Where 1=1 LANRERIA_REPORT_PARAM1");
        DataTable rows = RunReport(data, LANRERIAMenuMaster.RptPOSStockSalesAnalysis, Cluster(data, Method.MovingInwardOutwardWeightedAverage), P(Name.BranchID, ""), P(Name.ItemID, ""));
        Assert.Equal(10 * 130.0, LANRERIAConvert.ToDouble(rows.Rows[0]["StockValue"]));
    }

    [Fact]
    public void ItemStockAgeingValuesTheStockOfTheSelectedBranchOnly()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        Guid other = Guid.NewGuid();
        // Two receipts of the same item in different branches at different rates: 100 at 100 in
        // the main branch and 50 at 150 in the other. Branch IDs are stored as strings here.
        data.AddTable("EtStockTransFile", new[] { "ItemID", "BranchID", "VDate", "VType", "RITag", "StockQty", "ItemValue", "ExtraCost", "Exclude", "Rate" },
            new object[] { Shirt, Main.ToString(), "2026-05-10", (int)LANRERIAMenuMaster.PurchaseChallan, 0, 100, 10000, 0, 0, 100 }, new object[] { Shirt, other.ToString(), "2026-05-20", (int)LANRERIAMenuMaster.PurchaseChallan, 0, 50, 7500, 0, 0, 150 });
        // Only the main branch has a view row. The bucket columns start empty, to be filled by the
        // report.
        data.AddTable("VwItemStockAgeing", "ItemID BranchID ClosingBalance NotDue Ageing1 Ageing2 Ageing3 Ageing7 NotDueValue Ageing1Value Ageing2Value Ageing3Value Ageing7Value".Split(' '), new object[] { Shirt, Main, 100 });
        // On June 30 the May 10 receipt is 51 days old, so it falls in the second range, 31-60,
        // which is Ageing2.
        DataRow row = Run(data, LANRERIAMenuMaster.RptItemStockAgeingAnalysis, "VwItemStockAgeing", P(Name.ShowMode, "0"), P(Name.AsOnDate, "30/06/2026"), P(Name.BranchIDs, Main.ToString()),
            P(Name.DivisionIDs, "", visible: false), P(Name.GodownIDs, "", visible: false), P(Name.ItemID, "", LANRERIADataReportListStateEnum.AllItems), P(Name.Branch, ""),
            P(Name.ExportsWithoutGST, "False"), P(Name.AgeingRange, "0-30|31-60|61-90")).Rows[0];
        // The 100 of the main branch, 51 days old, at its own receipt's 100.
        Assert.Equal(new[] { 100.0, 10000 }, new[] { "Ageing2", "Ageing2Value" }.Select(column => LANRERIAConvert.ToDouble(row[column])));
    }

    [Fact]
    public void ItemStockAgeingOverTwoBranchesSplitsTheItemsValueOverBothBranches()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        Guid other = Guid.NewGuid();
        data.AddTable("EtStockTransFile", new[] { "ItemID", "BranchID", "VDate", "VType", "RITag", "StockQty", "ItemValue", "ExtraCost", "Exclude", "Rate" },
            new object[] { Shirt, Main.ToString(), "2026-05-10", (int)LANRERIAMenuMaster.PurchaseChallan, 0, 100, 10000, 0, 0, 100 }, new object[] { Shirt, other.ToString(), "2026-05-20", (int)LANRERIAMenuMaster.PurchaseChallan, 0, 50, 7500, 0, 0, 150 });
        // The other branch's May 20 receipt is 41 days old, so it also lands in Ageing2.
        data.AddTable("VwItemStockAgeing", "ItemID BranchID ClosingBalance NotDue Ageing1 Ageing2 Ageing3 Ageing7 NotDueValue Ageing1Value Ageing2Value Ageing3Value Ageing7Value".Split(' '),
            new object[] { Shirt, Main, 100 }, new object[] { Shirt, other, 50 });
        // selected: 2 marks both branches as chosen from the list of three.
        DataTable rows = Run(data, LANRERIAMenuMaster.RptItemStockAgeingAnalysis, "VwItemStockAgeing", P(Name.ShowMode, "0"), P(Name.AsOnDate, "30/06/2026"), P(Name.BranchIDs, Main + "," + other, selected: 2),
            P(Name.DivisionIDs, "", visible: false), P(Name.GodownIDs, "", visible: false), P(Name.ItemID, "", LANRERIADataReportListStateEnum.AllItems), P(Name.Branch, ""),
            P(Name.ExportsWithoutGST, "False"), P(Name.AgeingRange, "0-30|31-60|61-90"));
        // The item's 17500 over its 150 in both branches: 100 and 50 at 116.67 each, together the item's value.
        Assert.Equal(new[] { 100 * 17500 / 150.0, 50 * 17500 / 150.0 }, rows.Rows.Cast<DataRow>().Select(row => LANRERIAConvert.ToDouble(row["Ageing2Value"])), new Rounded());
    }

    /// <summary>
    /// Compares doubles with an absolute tolerance of 1e-6, so values computed by division match
    /// their expected fractions.
    /// </summary>
    class Rounded : IEqualityComparer<double>
    {
        public bool Equals(double x, double y) { return Math.Abs(x - y) < 1e-6; }
        /// <summary>
        /// A constant hash puts every value in the same bucket, so Equals alone decides. Any other
        /// hash could set apart values that Equals treats as equal.
        /// </summary>
        public int GetHashCode(double value) { return 0; }
    }

    [Fact]
    public void TheRateFollowsTheMethodOfTheSetupOrOfTheItem()
    {
        SqlServerStandIn data = StockData();
        // Receipts here mean RITag 0 rows that are not opening balances: the two purchase
        // challans, 100 at 10000 + 500 and 50 at 5500 + 250.
        DataSet receipts = data.GetData("Select * From EtStockTransFile Where RITag = 0 And VType <> " + (int)LANRERIAMenuMaster.OpeningBalance, "Data2026", null);
        DataSet master = data.GetData("Select * From MstItemRate", "Data2026", null), taxes = data.GetData("Select * From MstItemTaxRate", "Data2026", null);
        // Every method is asked for the rate of a balance of 120 as at June 30, using the same
        // three data sets.
        Func<LANRERIAInfoCluster, double> rate = cluster => LANRERIAStaticDataAccessFunctions.GetItemRateAsPerValuation(cluster, new LANRERIAItemRateValuationInput
            { ItemID = Shirt, balance = "120", EffectiveFrom = new DateTime(2026, 6, 30), DsItemRateFromStock = receipts, DsItemRateMasterBased = master, DsItemTaxMasterBased = taxes }, data);
        // 100 at 105 (with extra cost) in April, 50 at 115 in May; the rate master's 150 holds 25 % tax.
        Dictionary<Method, double> expected = new Dictionary<Method, double>
        {
            [Method.ActualFIFO] = (50 * 115 + 70 * 105) / 120.0, [Method.LIFO] = (100 * 105 + 20 * 115) / 120.0, [Method.Moving] = (10500 + 5750) / 150.0,
            [Method.ByLatestPurchaseRate] = 110, [Method.ByLatestPurchaseRateWithExtraCost] = 115, [Method.BySalesRateBeforeStockDate] = 120, [Method.NAV] = 120,
        };
        // Each method's rate must match its expectation to 9 decimals. FIFO gives 13100 / 120 ≈
        // 109.17, LIFO 12800 / 120 ≈ 106.67, and Moving 16250 / 150 ≈ 108.33.
        foreach (KeyValuePair<Method, double> method in expected)
            Assert.Equal(method.Value, rate(Cluster(data, method.Key)), 9);
        // With this method, the rate comes from the method stored for the item in m_ItemProperty.
        // That table matches the item by ID and sets it to the latest purchase rate without extra
        // cost, 5500 / 50 = 110.
        LANRERIAInfoCluster byItem = Cluster(data, Method.ValuationMethodStockMaster);
        byItem.m_ItemProperty = new DataSet();
        byItem.m_ItemProperty.Tables.Add().Columns.AddRange(new[] { new DataColumn("ID"), new DataColumn("ValuationMethod") });
        byItem.m_ItemProperty.Tables[0].Rows.Add(Shirt.ToString(), (int)Method.ByLatestPurchaseRate);
        Assert.Equal(110, rate(byItem));
    }

    [Fact]
    public void StockIsValuedFromTheReceiptsTheValuationKeepsElseFromTheRateMaster()
    {
        SqlServerStandIn data = StockData();
        Dictionary<string, double> values;
        // March 31 holds only the opening balance. June 30 holds the full history after the issue.
        DateTime march = new DateTime(2026, 3, 31), june = new DateTime(2026, 6, 30);
        // Left out of valuation, the opening balance takes the rate master's rate net of its tax.
        Assert.Equal(30 * 120.0, LANRERIAStaticDataAccessFunctions.GetTotalStockValuation(LANRERIAMenuMaster.Profit_and_Loss, Cluster(data), march, "", "", Shirt.ToString(), "", out values, data));
        // When openings are kept in valuation, the opening is valued at its own 2700 / 30 = 90.
        // The values are keyed by item ID alone.
        Assert.Equal(30 * 90.0, LANRERIAStaticDataAccessFunctions.GetTotalStockValuation(LANRERIAMenuMaster.Profit_and_Loss, Cluster(data, openingLeftOut: false), march, "", "", "", "", out values, data));
        Assert.Equal(new[] { Shirt.ToString() }, values.Keys);
        // For the stock trial with value, the June balance of 95 is worth 10475, the FIFO total.
        // Keys join the item and sub-item IDs with "|".
        Assert.Equal(95 * 10475 / 95.0, LANRERIAStaticDataAccessFunctions.GetTotalStockValuation(LANRERIAMenuMaster.Stock_Trial_with_Value, Cluster(data), june, "", "", "", "", out values, data), 6);
        Assert.Equal(new[] { Shirt + "|" + Guid.Empty }, values.Keys);
        // A document line hands in no rows: the item's receipts are read, without the ones left out.
        data.AddTable("ItemValuationRate", StockColumns, Receipts);
        // No balance is handed in here, and the opening is left out, so the expected rate is the
        // two purchases' 16250 over their 150 units, about 108.33.
        Assert.Equal((10500 + 5750) / 150.0, LANRERIAStaticDataAccessFunctions.GetItemRateAsPerValuation(Cluster(data), new LANRERIAItemRateValuationInput { ItemID = Shirt }, data), 9);
    }
}
