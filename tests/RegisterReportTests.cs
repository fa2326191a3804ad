/*
 * Runs register, state tax form and order reports through RunReport on small hand-built tables and
 * checks the rows the engine hands back. Each test gets a data object from Report, which holds the
 * report definition and its source table. Some tests add side tables the engine reads, such as
 * column types, deliveries, stock, balances and transactions. The test then runs the menu with the
 * parameters the screen would send. Asserts read whole columns through Numbers, so row order is
 * part of every expectation.
 */
using System;
using System.Data;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;
using static TestData;
using Menu = CaltaNiaUtility.LANRERIAMenuMaster;
using Name = CaltaNiaUtility.LANRERIADataReportParameterNameEnum;

/// <summary>
/// Registers, state tax forms and order reports, run as the report screen runs them. The report
/// engine keeps its run in static fields, so its tests share one collection and run one at a time.
/// </summary>
[Collection("Report engine")]
public class RegisterReportTests
{
    /// <summary>
    /// Fresh tax-code IDs; the tax register names its spread columns after them, as in Gst18 +
    /// "_TaxAmount".
    /// </summary>
    static readonly Guid Gst18 = Guid.NewGuid(), Gst5 = Guid.NewGuid();
    /// <summary>
    /// Branch IDs written into transaction rows and passed as branch parameters, so rows and
    /// filters meet on the same text.
    /// </summary>
    const string Main = "44444444-0000-0000-0000-000000000001", Depot = "44444444-0000-0000-0000-000000000002";

    /// <summary>
    /// Tests that need a particular report ID pass it to the other overload; the rest get a new one
    /// on each call.
    /// </summary>
    static SqlServerStandIn Report(string table, string[] columns, params object[][] rows)
    {
        return Report(Guid.NewGuid(), table, columns, rows);
    }

    /// <summary>A stand-in holding the report's definition (all columns of its table) and its rows.</summary>
    static SqlServerStandIn Report(Guid reportID, string table, string[] columns, params object[][] rows)
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // The definition reads from the table added on the next line, so the two names must match.
        AddReport(data, reportID, table, "From " + table);
        data.AddTable(table, columns, rows);
        return data;
    }

    /// <summary>The report of the stand-in's definition, with the parameters the screen sends, in a company of two branches.</summary>
    static DataTable Run(Menu menu, SqlServerStandIn data, params LANRERIADataReportParameterInfo[] parameters)
    {
        return RunReport(data, menu, Cluster(data, 2), parameters);
    }

    /// <summary>
    /// Reads one column of every row as doubles, in row order, so an assert fixes both the values
    /// and the order of the rows.
    /// </summary>
    static double[] Numbers(DataTable table, string column)
    {
        return table.Rows.Cast<DataRow>().Select(row => LANRERIAConvert.ToDouble(row[column])).ToArray();
    }

    /// <summary>
    /// INV/1 and the credit note CN/1 fall under the 18% code and INV/2 under the 5% code; each
    /// code gets its own TaxID_column pair, rows of other codes read 0 there, and the credit note's
    /// figures come back negated.
    /// </summary>
    [Fact]
    public void TaxRegisterSpreadsEachTaxCodeIntoItsOwnColumnsAndTurnsTheContraRows()
    {
        SqlServerStandIn data = Report("VwTaxRegister", new[] { "VNo", "FvType", "TaxID", "TaxCodeName", "TaxableAmt", "TaxAmount" },
            new object[] { "INV/1", null, Gst18, "GST 18%", 1000, 180 }, new object[] { "INV/2", null, Gst5, "GST 5%", 2000, 100 },
            new object[] { "CN/1", (int)Menu.RptCreditNote, Gst18, "GST 18%", 200, 36 });
        // Lists the columns to spread per tax code, with their column types.
        data.AddTable("ReportObjectColumn", new[] { "ColumnName", "Caption", "DataType" },
            new object[] { "TaxableAmt", "Taxable", (int)LANRERIADataReportColumnDataType.TaxableValue }, new object[] { "TaxAmount", "Tax", (int)LANRERIADataReportColumnDataType.Amount });
        DataTable rows = Run(Menu.RptTaxRegister, data);
        // INV/1 keeps 1000, INV/2 belongs to the 5% code and reads 0, and CN/1's 200 turns to
        // -200.
        Assert.Equal(new[] { 1000.0, 0, -200 }, Numbers(rows, Gst18 + "_TaxableAmt"));
        Assert.Equal(new[] { 180.0, 0, -36 }, Numbers(rows, Gst18 + "_TaxAmount"));
        Assert.Equal(new[] { 0.0, 100, 0 }, Numbers(rows, Gst5 + "_TaxAmount"));
        // The plain TaxAmount column is turned for the credit note too: 180, 100 and -36.
        Assert.Equal(new[] { 180.0, 100, -36 }, Numbers(rows, "TaxAmount"));
    }

    /// <summary>
    /// Under the sales register, a row with no voucher type and a wholesale invoice keep their
    /// figures; a sale row has its amount negated and its taxable value set to 0; credit note,
    /// direct expenses and non-tax invoice rows have both negated.
    /// </summary>
    [Fact]
    public void RegistersNegateTheAmountsOfContraVoucherTypesAndZeroOrNegateTheirTaxableValue()
    {
        SqlServerStandIn data = Report("VwVoucherRegister", new[] { "FvType", "TaxableValue", "Amount", "Discount" },
            new object[] { null, 1000, 1180, 10 }, new object[] { (int)Menu.RptSale, 500, 590, 10 }, new object[] { (int)Menu.RptCreditNote, 200, 236, 10 },
            new object[] { (int)Menu.RptDirectExpenses, 300, 354, 10 }, new object[] { (int)Menu.RptNonTaxInvoice, 50, 50, 10 }, new object[] { (int)Menu.SalesInvoiceWholesale, 70, 70, 10 });
        data.AddTable("ReportObjectColumn", new[] { "ColumnName", "DataType" },
            new object[] { "TaxableValue", (int)LANRERIADataReportColumnDataType.TaxableValue }, new object[] { "Amount", (int)LANRERIADataReportColumnDataType.AmountEditable });
        DataTable rows = Run(Menu.RptSalesRegister, data);
        // 1180 kept; 590, 236, 354 and 50 negated; wholesale 70 kept.
        Assert.Equal(new[] { 1180.0, -590, -236, -354, -50, 70 }, Numbers(rows, "Amount"));
        Assert.Equal(new[] { 1000.0, 0, -200, -300, -50, 70 }, Numbers(rows, "TaxableValue"));
        // Discount is not among the declared columns and stays 10 in every row, whatever the
        // voucher type.
        Assert.All(Numbers(rows, "Discount"), discount => Assert.Equal(10, discount));
    }

    [Fact]
    public void RunningRegistersCarryEachClosingIntoTheNextOpeningAndRestartAtEachKey()
    {
        Guid sub1 = Guid.NewGuid(), sub2 = Guid.NewGuid();
        string[] columns = { "Type", "SubItemID", "VDate", "VNo", "Opening", "Received", "Issue", "QtyOutToProduction", "QtyOutWithDuty", "CaptiveConsumption", "Closing" };
        // Sub-item 1 has an opening of 40, a receipt of 10 and an issue of 15, also booked as 15
        // to production, all on one day; sub-item 2 has only a receipt of 8.
        SqlServerStandIn data = Report(LANRERIAGuidConstants.RptDataRG23APart1SubItemLevel, "VwRG23APartI", columns,
            new object[] { 0, sub1, "2026-04-01", "Opening", 40 }, new object[] { 1, sub1, "2026-04-05", "PB/1", null, 10 },
            new object[] { 1, sub1, "2026-04-05", "ISS/1", null, null, 15, 15 }, new object[] { 1, sub2, "2026-04-05", "PB/1", null, 8 });
        // With the day-wise summary on, the four source rows come back as three: the opening row,
        // one merged day row for sub-item 1 and one for sub-item 2.
        DataTable rows = Run(Menu.RptRG23APartI, data, P(Name.ShowDayWiseSummary, "True"));
        // Sub-item 1's day row opens at the 40 carried from its opening row; sub-item 2 restarts
        // at 0.
        Assert.Equal(new[] { 40.0, 40, 0 }, Numbers(rows, "Opening"));
        // Sub-item 1 closes at 40 + 10 - 15 = 35, so the 15 to production is not taken off a
        // second time; sub-item 2 closes at 0 + 8 = 8.
        Assert.Equal(new[] { 40.0, 35, 8 }, Numbers(rows, "Closing"));
        Assert.Equal(new[] { 0.0, 15, 0 }, Numbers(rows, "QtyOutToProduction"));

        // GSTR1 rows come in sections, each ended by a Total row that carries no figures of its
        // own.
        columns = new[] { "Type", "Description", "taxable", "amount", "TaxAmount", "igst_TaxAmount", "cgst_TaxAmount", "sgst_TaxAmount" };
        data = Report("VwGSTR1", columns, new object[] { "B2B", "INV/1", 1000, 1180, 180, 0, 90, 90 }, new object[] { "Credit/Debit Note", "CN/1", 200, 236, 36, 0, 18, 18 },
            new object[] { "HSN/SAC Summary", "5205", 1000, 1180, 180 }, new object[] { "Total" }, new object[] { "B2CS", "", 500, 525, 25, 25, 0, 0 }, new object[] { "Total" });
        rows = Run(Menu.RptGSTR1, data);
        // First Total: B2B 1000 less the credit note's 200 = 800, with the HSN/SAC summary's 1000
        // not added; the second Total covers only B2CS, 500.
        Assert.Equal(new[] { 800.0, 500 }, rows.Select("Type = 'Total'").Select(row => LANRERIAConvert.ToDouble(row["taxable"])));
        // CGST of the first Total is 90 - 18 = 72; the B2CS section has 0 CGST.
        Assert.Equal(new[] { 72.0, 0 }, rows.Select("Type = 'Total'").Select(row => LANRERIAConvert.ToDouble(row["cgst_TaxAmount"])));
    }

    [Fact]
    public void PunjabVatFormsFillTheColumnsOfTheirFormAndVatComputationOpensWithTheLedgerBalances()
    {
        string[] columns = { "TaxType", "UsedFor", "TaxRate", "TaxableAmt", "TaxAmount", "TINNo", "PNBVat23_Taxable", "PNBVat23_Exempted", "PNBVat24_PurFromOtherStateTaxable",
            "PNBVat31_OutputTax", "PNBVat31_SalesToConsValVAT", "PNBVat31_ExpOutofIndia0RateSale", "PNBVat31_ConOfBrTransferValVAT", "PNBVat31_ConOfBrTransferTax", "PNBVat31_InterStateSaleTotalSale" };
        // A TaxType 1 sale of 3000 with 150 tax, a TaxType 1 exempted purchase of 700, and a
        // TaxType 0 sale of 900 with 108 tax.
        object[][] rows = { new object[] { 1, (int)TaxUsedfor.Sale, 5, 3000, 150 }, new object[] { 1, (int)TaxUsedfor.PurchaseExempted, 0, 700, 0 }, new object[] { 0, (int)TaxUsedfor.Sale, 12, 900, 108 } };
        DataTable form23 = Run(Menu.RptFormPNBVAT23, Report("VwPNBVAT", columns, rows));
        // Form 23 sends the TaxType 1 sale to Taxable, the exempted purchase to Exempted and the
        // TaxType 0 row to the form 24 other-state column.
        Assert.Equal(new[] { 3000.0, 0, 0 }, Numbers(form23, "PNBVat23_Taxable"));
        Assert.Equal(new[] { 0.0, 700, 0 }, Numbers(form23, "PNBVat23_Exempted"));
        Assert.Equal(new[] { 0.0, 0, 900 }, Numbers(form23, "PNBVat24_PurFromOtherStateTaxable"));
        DataTable form31 = Run(Menu.RptFormPNBVAT31, Report("VwPNBVAT", columns, rows));
        // Form 31 puts every row's taxable value in OutputTax.
        Assert.Equal(new[] { 3000.0, 700, 900 }, Numbers(form31, "PNBVat31_OutputTax"));
        Assert.Equal(new[] { 0.0, 0, 900 }, Numbers(form31, "PNBVat31_ExpOutofIndia0RateSale"));
        // Only the TaxType 0 row fills these: 900 as taxable, and 900 + 108 = 1008 as total sale.
        Assert.Equal(new[] { 0.0, 0, 1008 }, Numbers(form31, "PNBVat31_InterStateSaleTotalSale"));
        // Form 25 leaves OutputTax at 0 in every row, though the same source feeds it.
        Assert.Empty(Numbers(Run(Menu.RptFormPNBVAT25, Report("VwPNBVAT", columns, rows)), "PNBVat31_OutputTax").Where(value => value != 0));

        Guid local = Guid.NewGuid(), central = Guid.NewGuid();
        SqlServerStandIn data = Report("VwVATComputation", new[] { "TaxType", "ApplicableIn", "TaxCodeName", "Net_TaxAmount" },
            new object[] { "01.Local", "Sale", "VAT 5%", -600 }, new object[] { "02.Central", "Purchase", "CST 2%", 40 });
        // Balances for both default ledgers, plus 9 on an unrelated ledger that must not show up.
        data.AddTable("GetBalanceDetails", new[] { "GLID", "Amount" }, new object[] { local.ToString(), 1500 }, new object[] { central.ToString(), 300 }, new object[] { Guid.NewGuid().ToString(), 9 });
        LANRERIAInfoCluster cluster = Cluster(data, 2);
        foreach (var ledger in new[] { (LANRERIADefaultLedger.VATonLocalPurchase, local), (LANRERIADefaultLedger.VATonCentralPurchase, central) })
        {
            cluster.CompanyDivisionSetup.General.DefaultAccounts[ledger.Item1] = new LANRERIALedger();
            cluster.CompanyDivisionSetup.General.DefaultAccounts[ledger.Item1].Ledger.SetValue(ledger.Item2.ToString(), "VAT");
        }
        DataTable vat = RunReport(data, Menu.RptVATComputation, cluster, P(Name.VoucherFromDate, "01/04/2026"));
        // The two report rows come first, then one row per default VAT ledger, tagged with the
        // matching TaxType.
        Assert.Equal(new[] { "01.Local", "02.Central", "01.Local", "02.Central" }, vat.Rows.Cast<DataRow>().Select(row => row["TaxType"].ToString()));
        // Ledger rows carry the balance negated, 1500 as -1500 and 300 as -300; the balance of 9
        // gives no row.
        Assert.Equal(new[] { -600.0, 40, -1500, -300 }, Numbers(vat, "Net_TaxAmount"));
    }

    [Fact]
    public void SalesOrderVsDispatchLaysOutOrderDispatchPendingStockAndBalanceInStyledRows()
    {
        Guid order = Guid.NewGuid(), dispatch = Guid.NewGuid(), vertical = new Guid("cd3ffaea-e31e-4c9a-b265-25fc5ba0c298");
        // One order line of 100 shirts in Blue, split 60 in M and 40 in L.
        SqlServerStandIn data = Report(vertical, "VwSOVsDispatch", new[] { "ID", "ItemName", "SONo", "SODate", "SOQty", "AttributeName", "MDAttributeName", "MDQty", "Status", "Description", "Qty1", "Qty2" },
            new object[] { order, "Shirt", "SO/1", "2026-05-02", 100, "Blue", "M", 60, "Pending" }, new object[] { order, "Shirt", "SO/1", "2026-05-02", 100, "Blue", "L", 40, "Clear" });
        // One delivery note sends 30 of M and 15 of L, 45 in all, against that order line.
        data.AddTable("EtDelivery", new[] { "VType", "ID", "OrderItemID", "DispNo", "DispDate", "MDAttributeName", "MDQty", "DDQty" },
            new object[] { (int)Menu.SalesDeliveryNote, dispatch, order, "DN/1", "2026-05-12", "M", 30, 45 }, new object[] { (int)Menu.SalesDeliveryNote, dispatch, order, "DN/1", "2026-05-12", "L", 15, 45 });
        data.AddTable("EtStockTransMultiDetail", new[] { "ItemName", "AttributeName", "MDAttributeName", "StkQty" }, new object[] { "Shirt", "Blue", "M", 20 });
        LANRERIADataReportParameterInfo all = P(Name.OrderItemID, "", LANRERIADataReportListStateEnum.All);
        DataTable rows = Run(Menu.RptSalesOrderVsDispatch, data, all, P(Name.OrderItemSubGroupID, "", LANRERIADataReportListStateEnum.All), P(Name.OrderItemGroupID, "", LANRERIADataReportListStateEnum.All));
        // A header row, the order row, then Dispatch, Total Dispatch, Pending Dispatch, Stock and
        // Balance.
        Assert.Equal(new[] { "", "", "Dispatch", "Total Dispatch", "Pending Dispatch", "Stock", "Balance" }, rows.Rows.Cast<DataRow>().Select(row => row["Description"].ToString()));
        // For M: ordered 60, dispatched 30, pending 60 - 30 = 30, stock 20, balance 30 - 20 = 10.
        Assert.Equal(new[] { "M", "60", "30", "30", "30", "20", "10" }, rows.Rows.Cast<DataRow>().Select(row => row["Qty1"].ToString()));
        // SOQty holds whole-line figures: ordered 100, dispatched 45, pending 100 - 45 = 55; the
        // header, stock and balance rows read 0.
        Assert.Equal(new[] { 0.0, 100, 45, 45, 55, 0, 0 }, Numbers(rows, "SOQty"));
        // Style 1 marks the header and every row from Total Dispatch down.
        Assert.Equal(new[] { "1", "", "", "1", "1", "1", "1" }, rows.Rows.Cast<DataRow>().Select(row => row["LANRERIARowStyle"].ToString()));
    }

    [Fact]
    public void SalesOrderVsFinishReceivedFindsTheStockOfAnItemWithAQuoteInItsName()
    {
        // The apostrophe in the item name must not stop the stock lookup from matching it.
        SqlServerStandIn data = Report("VwSOVsDispatch", new[] { "ID", "ItemName", "SOQty", "AttributeName", "MDAttributeName", "MDQty", "Status", "Description", "Qty1" },
            new object[] { Guid.NewGuid(), "Men's Shirt", 100, "Blue", "M", 100, "Pending" });
        data.AddTable("EtStockTransMultiDetail", new[] { "ItemName", "AttributeName", "MDAttributeName", "StkQty" }, new object[] { "Men's Shirt", "Blue", "M", 20 });
        LANRERIADataReportParameterInfo all(Name name) => P(name, "", LANRERIADataReportListStateEnum.All);
        DataTable rows = Run(Menu.RptSalesOrderVsDispatch, data, all(Name.Model), all(Name.SubGroup), all(Name.Group));
        // The Stock row finds the 20 held for the item in Blue M.
        Assert.Equal(20.0, LANRERIAConvert.ToDouble(rows.Rows.Cast<DataRow>().Single(row => row["Description"].ToString() == "Stock")["Qty1"]));
    }

    [Fact]
    public void PendingForStatisticsCountsEachLinkageOfThePeriodPerBranch()
    {
        // The report's own table holds a single row of nulls; the figures come from the
        // transaction rows.
        SqlServerStandIn data = Report("VwPendingStatistics", new[] { "Linkage", "BranchName", "TotalCount", "PendingCount" }, new object[4]);
        // Main has two sales order rows, the second past the To date, and one material purchase
        // order row; the Depot row is in a branch not asked for.
        data.AddTable("EtTransactionMaster", new[] { "VType", "BranchID", "VDate", "ServiceMaterial", "Linkage", "Name", "TotalCount", "PendingCount" },
            new object[] { (int)Menu.SalesOrder, Main, "2026-05-01", 0, "Order to Delivery", "Main", 12, 3 }, new object[] { (int)Menu.SalesOrder, Main, "2026-08-01", 0, "Order to Delivery", "Main", 9, 9 },
            new object[] { (int)Menu.PurchaseOrder, Main, "2026-05-01", 1, "Order to Receipt - Material", "Main", 7, 2 }, new object[] { (int)Menu.PurchaseOrder, Depot, "2026-05-01", 1, "Order to Receipt - Material", "Depot", 5, 0 });
        // Two comma-separated links, each a pipe-separated list of voucher types; the purchase
        // link has a third part, 1.
        LANRERIADataReportParameterInfo links = P(Name.FromVType, (int)Menu.SalesOrder + "|" + (int)Menu.DeliverytoCustomer + "," + (int)Menu.PurchaseOrder + "|" + (int)Menu.MaterialReceipt + "|1");
        links.ValueDescription = "Order to Delivery,Order to Receipt";
        DataTable rows = Run(Menu.RptPendingForStatistics, data, P(Name.ParentType, Main), P(Name.FromDate, "15/04/2026"), P(Name.ToDate, "30/06/2026"), links);
        // Only Main's rows inside the period come back, one per linkage; the later sales order row
        // and the Depot row are left out.
        Assert.Equal(new[] { "Order to Delivery Main 12 3", "Order to Receipt - Material Main 7 2" },
            rows.Rows.Cast<DataRow>().Select(row => string.Join(" ", row.ItemArray)));
        // The date bound goes into the query as a formatted-date call, and the links' queries are
        // joined by UNION ALL.
        Assert.Contains(data.Calls, call => call.Contains("HeaderTable.VDate >= LANRERIA_QUERY_FORMATDATE(") && call.Contains(" UNION ALL "));
    }

    [Fact]
    public void PlaRegisterRunsTheOpeningAheadOfADepositDatedOnTheFromDate()
    {
        Guid bed = Guid.NewGuid();
        // One deposit with a BED credit of 2000 on the From date, its BED opening left blank.
        SqlServerStandIn data = Report("VwPLARegister", "VDate VNo Narration BED_Opening BED_Credit BED_Debit BED_Closing EDU_Opening EDU_Credit EDU_Debit EDU_Closing SCess_Opening SCess_Credit SCess_Debit SCess_Closing".Split(' '),
            new object[] { new DateTime(2026, 4, 1), "TR6/01", "Deposit", null, 2000 });
        data.AddTable("EtTransactionMaster", new[] { "GLID", "SLID", "Amount", "CurAmount" }, new object[] { bed.ToString(), Guid.Empty.ToString(), 5000, 5000 });
        LANRERIAInfoCluster cluster = Cluster(data, 2);
        // Only the default ledger cast from 0 points at the ledger holding the 5000 balance; the
        // other two get fresh IDs with no balance.
        for (int type = 0; type < 3; type++)
        {
            LANRERIALedger ledger = new LANRERIALedger();
            ledger.Ledger.SetValue((type == 0 ? bed : Guid.NewGuid()).ToString(), "Duty " + type);
            // An empty sub-ledger, matching the SLID of the balance row.
            ledger.Party_SubLedger.SetValue(Guid.Empty.ToString(), "");
            cluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)type] = ledger;
        }
        DataTable rows = RunReport(data, Menu.RptPLARegister, cluster, P(Name.BranchID, Main + "," + Depot, selected: 2), P(Name.DivisionID, "", visible: false), P(Name.FromDate, "01/04/2026"));
        // The deposit row opens at the 5000 balance and closes at 5000 + 2000 = 7000; the Opening
        // row after it goes from 0 to 5000.
        Assert.Equal(new[] { "Deposit 5000 7000", "Opening 0 5000" }, rows.Rows.Cast<DataRow>().Select(row => row["Narration"] + " " + row["BED_Opening"] + " " + row["BED_Closing"]));
    }
}
