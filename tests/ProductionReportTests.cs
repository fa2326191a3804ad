/*
 * Runs the production, garment, job work, pivot and register reports from test data and checks the
 * rows they lay out, cell by cell. Each test starts from Data, which files a report definition and
 * its Report table. It may then refile that definition under a given ID with FiledUnder and add
 * the further tables the report reads. Run then builds a cluster from the same data, lets the test
 * change it, and passes both to RunReport. Cells reads chosen cells as strings, and Register
 * builds the sales register shared by the pivot and division tests.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;
using static TestData;
using Name = CaltaNiaUtility.LANRERIADataReportParameterNameEnum;

/// <summary>
/// Production, garment, job work and other reports, run as the report screen runs them. The
/// report engine keeps its run in static fields, so its tests share one collection and run in turn.
/// </summary>
[Collection("Report engine")]
public class ProductionReportTests
{
    /// <summary>
    /// Fresh IDs on each run, so a test matches rows only through values it put in itself. Style is
    /// the ID that the requisition and job work rows carry in SubDetAttribID1, and the tests pass
    /// it back as the style parameter.
    /// </summary>
    static readonly Guid Report = Guid.NewGuid(), Style = Guid.NewGuid(), Order1 = Guid.NewGuid(), Order2 = Guid.NewGuid();
    /// <summary>
    /// A set division ID: the combined-division test expects amounts under it to be converted at
    /// each row's rate, while a fresh division ID leaves them as they are.
    /// </summary>
    static readonly Guid Combined = new Guid("cd981be8-46aa-5ace-8f71-f3540a9c831f");

    /// <summary>The report's definition and its rows (table Report); more tables are added by the caller.</summary>
    static SqlServerStandIn Data(string columns, params object[][] rows)
    {
        SqlServerStandIn data = new SqlServerStandIn();
        // Files the definition with a query over the Report table, so the rows added on the next
        // line are what the report reads.
        AddReport(data, Report, "Report", "From Report Where 1=1");
        data.AddTable("Report", columns.Split(' '), rows);
        return data;
    }

    /// <summary>The definition filed under a fixed report ID, for the reports customised by their ID.</summary>
    static SqlServerStandIn FiledUnder(SqlServerStandIn data, string reportID)
    {
        // The chained assignment writes the same ID to the first ReportDetail row and the first
        // ObjectWiseReportName row, both supplied by Data's AddReport call, so the definition and
        // its name stay matched under the new ID.
        data.Tables.Tables["ReportDetail"].Rows[0]["ReportID"] = data.Tables.Tables["ObjectWiseReportName"].Rows[0]["ID"] = reportID;
        return data;
    }

    static DataTable Run(SqlServerStandIn data, LANRERIAMenuMaster menu, Action<LANRERIAInfoCluster> setup = null, params LANRERIADataReportParameterInfo[] parameters)
    {
        LANRERIAInfoCluster cluster = Cluster(data);
        // The setup runs after the cluster is built and before the report, so options it sets,
        // such as a document's setup, are in place when the report reads them.
        setup?.Invoke(cluster);
        return RunReport(data, menu, cluster, parameters);
    }

    static string[] Cells(DataRow row, params string[] columns)
    {
        // ToString turns a DBNull cell into an empty string, which is how the tests write an empty
        // cell.
        return columns.Select(column => row[column].ToString()).ToArray();
    }

    /// <summary>
    /// The combo rows give Navy 40 + 60 = 100 and Grey 25, 125 in all. The requisition line's
    /// expected values match 42700 / 175 = 244, 1250 / 5 = 250, 42700 − 1250 = 41450 and 41450 −
    /// 43200 = −1750.
    /// </summary>
    [Fact]
    public void GarmentCostSheetLaysOutCombosBySizeAndCostsTheRequisitionsInBoldSections()
    {
        string header = "StyleCode StyleName Description BuyerName Destination ExPlanDate MDName1 MDName2 DocQty GroupHeading " + string.Join(" ", Enumerable.Range(1, 12).Select(i => "Col" + i));
        SqlServerStandIn data = Data(header, new object[] { "ST-101", "Polo Tee", "REF-88", "Harbor", "Rotterdam", "2026-08-20", "Navy", "S", 40 },
            new object[] { "ST-101", "Polo Tee", "REF-88", "Harbor", "Rotterdam", "2026-08-20", "Grey", "S", 25 }, new object[] { "ST-101", "Polo Tee", "REF-88", "Harbor", "Rotterdam", "2026-08-20", "Navy", "M", 60 });
        data.AddTable("EtRequisitionDetail", "VType SubDetAttribID1 ItemName ReqQty ReqRate ReqAmount PurchaseQty PurchaseValue RejectionQty RejectionValue".Split(' '),
            new object[] { (int)LANRERIAMenuMaster.Requisition, Style.ToString(), "Pique", 180, 240, 43200, 175, 42700, 5, 1250 });
        DataTable sheet = Run(data, LANRERIAMenuMaster.RptGarCostAnalysisMaterialBased, null, P(Name.StockQtyFrom, Style.ToString()), P(Name.StockQtyTo, ""));
        // combos[0] is the row naming the colours, and combos[3] is the total row that follows one
        // row for each size, S and M.
        DataRow[] combos = sheet.Select("GroupHeading = '02.Combo-Size wise Detail'");
        Assert.Equal(new[] { "Combo", "Navy", "Grey", "Total" }, Cells(combos[0], "Col1", "Col2", "Col3", "Col4"));
        Assert.Equal(new[] { "Total", "100", "25", "125" }, Cells(combos[3], "Col1", "Col2", "Col3", "Col4"));
        DataRow[] costs = sheet.Select("GroupHeading = '03.Requisition Detail'");
        // costs[0] is the heading row, styled bold on light grey, and costs[1] is the Pique
        // requisition's line.
        Assert.Equal(3, costs.Length);
        Assert.Equal(new[] { "Pique", "244", "250", "41450", "-1750" }, Cells(costs[1], "Col1", "Col6", "Col9", "Col11", "Col12"));
        // Row style and back colour are held as numbers, the FontStyle value and the colour's
        // ARGB, so they are compared in their string forms.
        Assert.Equal(new[] { ((int)FontStyle.Bold).ToString(), Color.LightGray.ToArgb().ToString() }, Cells(costs[0], "LANRERIARowStyle", "LANRERIARowBackColor"));
    }

    /// <summary>
    /// Two rows share the DetID and size S, so their 40 and 10 add up to 50 in the S cell. With M
    /// at 25 the total is 75, and the grid's first row carries the size names as headings.
    /// </summary>
    [Fact]
    public void BuyerOrderRegisterAddsEachColourAndSizeIntoItsCell()
    {
        string detail = Guid.NewGuid().ToString();
        SqlServerStandIn data = Data("DetID Color Size DocQty Total S1 S2", new object[] { detail, "Navy", "S", 40 }, new object[] { detail, "Navy", "M", 25 }, new object[] { detail, "Navy", "S", 10 });
        DataTable grid = Run(data, LANRERIAMenuMaster.RptGarBuyerOrderRegister);
        Assert.Equal(new[] { "S", "M", "Total" }, Cells(grid.Rows[0], "S1", "S2", "Total"));
        Assert.Equal(new[] { "50", "25", "75" }, Cells(grid.Rows[1], "S1", "S2", "Total"));
    }

    /// <summary>
    /// With PARA_PO empty, the job work section lists only the order whose SubDetAttribID1 is the
    /// style, leaving out the other style's collar order. The expected 18 is 125 − 110 + 3.
    /// </summary>
    [Fact]
    public void BuyerOrderStatusListsTheStylesJobworkOrdersWhenNoOrderIsPicked()
    {
        string header = "StyleCode StyleName Description BuyerName Destination ExPlanDate MDName1 MDName2 DocQty GroupHeading " + string.Join(" ", Enumerable.Range(1, 12).Select(i => "Col" + i));
        SqlServerStandIn data = Data(header, new object[] { "ST-101", "Polo Tee", "REF-88", "Harbor", "Rotterdam", "2026-08-20", "S", "Navy", 40 });
        data.AddTable("EtOrderFileItems", "ID VType SubDetAttribID1 ItemName SubItemName AvgQty BuyerOrderQty ReqQty SRNQty RejectionQty".Split(' '),
            new object[] { Guid.NewGuid().ToString(), (int)LANRERIAMenuMaster.TD_SUBCONTRACTOR_JOBWORK_ORDER, Style.ToString(), "Collar Knitting", "Navy", 1, 125, 125, 110, 3 },
            new object[] { Guid.NewGuid().ToString(), (int)LANRERIAMenuMaster.TD_SUBCONTRACTOR_JOBWORK_ORDER, Guid.NewGuid().ToString(), "Other Style Collar", "Navy", 1, 50, 50, 0, 0 });
        DataTable sheet = Run(data, LANRERIAMenuMaster.RptGarBuyerOrderStatusRegister, null, P(Name.PARA_STYLEID, Style.ToString()), P(Name.PARA_PO, ""));
        DataRow[] jobwork = sheet.Select("GroupHeading = '05.Jobwork Order Status'");
        // The section is a heading row, the one order line and a blank closing row.
        Assert.Equal(new[] { "Item", "Collar Knitting", "" }, jobwork.Select(row => row["Col1"].ToString()));
        Assert.Equal(new[] { "125", "110", "3", "18" }, Cells(jobwork[1], "Col5", "Col6", "Col7", "Col8"));
    }

    /// <summary>
    /// Kapoor's receipt and first invoice share a row, and the second invoice takes a row of its
    /// own with an empty receipt side. The Walk-in rows, whose PartyID is null, are not paired, so
    /// each gets its own row.
    /// </summary>
    [Fact]
    public void PartyMaterialStatusSetsEachKindOfDocumentSideBySideAndKeepsEveryDocument()
    {
        string party = Guid.NewGuid().ToString();
        // Each document kind gets its own seven columns, such as RMRecVNo or SerInvQty, which the
        // report fills side by side.
        string layout = string.Join(" ", new[] { "RMRec", "SerInv" }.SelectMany(kind => new[] { "VNo", "Date", "Item", "ProcessName", "SubProcessName", "Qty", "GrossWt" }.Select(field => kind + field)));
        SqlServerStandIn data = FiledUnder(Data("PartyID PartyName Type CombinedVNo DocQty VDate ItemName ProcessName SubProcessName GrossWt " + layout,
            new object[] { party, "Kapoor", "RM Received From Customer", "RMR/05", 100 }, new object[] { party, "Kapoor", "Service Invoice", "SI/201", 60 },
            new object[] { party, "Kapoor", "Service Invoice", "SI/202", 30 }, new object[] { null, "Walk-in", "RM Received From Customer", "RMR/07", 10 },
            new object[] { null, "Walk-in", "Service Invoice", "SI/205", 10 }), "adc888db-c617-4e13-bc12-c6ac8bb0485a");
        DataTable status = Run(data, LANRERIAMenuMaster.RptPartyMaterialStatus);
        Assert.Equal(new[] { "Kapoor RMR/05 SI/201", "Kapoor  SI/202", "Walk-in RMR/07 ", "Walk-in  SI/205" }, status.Rows.Cast<DataRow>().Select(row => row["PartyName"] + " " + row["RMRecVNo"] + " " + row["SerInvVNo"]));
    }

    /// <summary>
    /// Expects one requisition line, numbered 1, with its ReqQty of 130 in Col9 and its
    /// GarIndianPer of 2 in Col12. That holds only if the sheet's statement avoids the release
    /// filter, which the routing sends to an empty table.
    /// </summary>
    [Fact]
    public void AccessoriesSheetListsTheRequisitionsOfADivisionWithoutTheKnittingPlan()
    {
        string columns = "VType SubDetAttribID1 ItemName ItemCode Shade ConsPerPc UnitName ColorName SizeName MadeIn Remark SourceName GarIndianPer GarImportedPer ReqQty";
        SqlServerStandIn data = Data(string.Join(" ", Enumerable.Range(1, 20).Select(i => "Col" + i)));
        data.AddTable("EtRequisitionDetail", columns.Split(' '), new object[] { (int)LANRERIAMenuMaster.EtRequisition, Style.ToString(), "Main Label", "LBL-01", "White", 1, "Pcs", "Navy", null, "Indian", "Woven", "Local", 2, 5, 130 });
        // No order has a released plan line, so a statement holding the release filter finds no requisition.
        data.AddTable("StandInRoute", new[] { "Subtype", "Table", "When" }, new object[] { "EtRequisitionDetail", "ReleasedRequisitions", "GarKNPDetail.Release" });
        // Has the requisition table's columns but no rows.
        data.AddTable("ReleasedRequisitions", columns.Split(' '));
        DataTable sheet = Run(data, LANRERIAMenuMaster.RptGarAccessoriesRequirement, null, P(Name.StyleID, Style.ToString()), P(Name.POID, ""));
        Assert.Equal(new[] { "1", "Main Label", "130", "2" }, Cells(sheet.Rows[sheet.Rows.Count - 1], "Col1", "Col2", "Col9", "Col12"));
    }

    /// <summary>
    /// Order1's reels fall into two sections, one for each operation, numbered 07 and 08. Order2
    /// has only a Galvanising reel, and its section is numbered 07 again instead of carrying on
    /// from the first order.
    /// </summary>
    [Fact]
    public void WireDrawingSheetOpensEachOrdersReelSectionsAfresh()
    {
        // Description is the column where the sheet writes each section's heading, as the checks
        // below read it.
        SqlServerStandIn data = Data("ID OrderDate PartyName RefDocNo RefDate DocQty ItemName SizeName Remark ProcessName Description " + string.Join(" ", Enumerable.Range(1, 8).Select(i => "Col" + i)),
            new object[] { Order1.ToString(), "2026-05-02", "Kapoor", "PO-778", "2026-04-28", 2000, "MS Wire", "2.5 mm", "", "Drawing" },
            new object[] { Order2.ToString(), "2026-05-10", "Mehta", "PO-790", "2026-05-08", 500, "GI Wire", "1.6 mm", "", "Galvanising" });
        // Each reel is tied to its order through SOItemID.
        data.AddTable("WDEtReel", "Type SOItemID RNo RDate FMSNo FMSDate IDNo Quantity OperatorName QCNo OperationName".Split(' '),
            new object[] { 1, Order1.ToString(), "RL/05", "2026-05-08", "FMS/11", "2026-05-06", "R-7-01", 1000, "Ravi", "QC/40", "Annealing" },
            new object[] { 1, Order1.ToString(), "RL/06", "2026-05-09", "FMS/11", "2026-05-06", "R-7-01", 500, "Ravi", "QC/41", "Galvanising" },
            new object[] { 1, Order2.ToString(), "RL/09", "2026-05-14", "FMS/15", "2026-05-13", "R-9-01", 480, "Mohan", "QC/47", "Galvanising" });
        DataTable sheet = Run(FiledUnder(data, "2d7ac238-a29a-4906-8d4d-1969e668bbe6"), LANRERIAMenuMaster.RptWDOrderProcessSheet);
        Assert.Equal(new[] { "01.Order Detail", "07.Reel Detail - Annealing", "08.Reel Detail - Galvanising" }, sheet.Select("ID = '" + Order1 + "'").Select(row => row["Description"].ToString()).Distinct());
        DataRow[] reels = sheet.Select("ID = '" + Order2 + "' And Description Like '07.Reel Detail - Galvanising'");
        // The section holds a heading row, the reel RL/09 and a blank row, and the heading row is
        // the bold one.
        Assert.Equal(new[] { "Reel No", "RL/09", "" }, reels.Select(row => row["Col1"].ToString()));
        Assert.Equal(((int)FontStyle.Bold).ToString(), reels[0]["LANRERIARowStyle"].ToString());
    }


    /// <summary>
    /// RatePrefrence "1" is shown by its name, and the tax code ID by its TaxCodeBrowse name.
    /// ProductionIssueMethod, which the document's options lack, shows "--". The empty
    /// DefaultNarration option leaves the row's "Cash memo" in place.
    /// </summary>
    [Fact]
    public void DocumentPropertiesShowEachDocumentsOptionsAsTextAndMarkTheOnesItLacks()
    {
        SqlServerStandIn data = Data("ObjectID ObjectName DefaultNarration Value RatePrefrence ProductionIssueMethod AllowedDecimalPointForQuantity FirstTaxCode User1",
            new object[] { (int)LANRERIAMenuMaster.SalesInvoiceRetail, "Retail", "Cash memo" });
        data.AddTable("TaxCodeBrowse", new[] { "ID", "Name" }, new object[] { "99999999-9999-9999-9999-999999999991", "GST 12%" });
        DataRow row = Run(FiledUnder(data, "c93e7367-f7ce-45b5-a685-76890c29c055"), LANRERIAMenuMaster.RptDlgStandardReportProperties, cluster =>
        {
            // The options go straight into the cluster's applicable setup for the retail sales
            // invoice, the document named in ObjectID by the report's one row.
            var options = cluster.DocumentSetup.dicDocumentSetupApplicable[LANRERIAMenuMaster.SalesInvoiceRetail] = new System.Collections.Generic.Dictionary<LANRERIADocumentSetupType, LANRERIADocumentSetup.DocumentSetupTypeProperty>();
            foreach (var option in new[] { (LANRERIADocumentSetupType.RatePrefrence, "1"), (LANRERIADocumentSetupType.AllowedDecimalPointForQuantity, "3"), (LANRERIADocumentSetupType.FirstTaxCode, "99999999-9999-9999-9999-999999999991"),
                (LANRERIADocumentSetupType.DefaultNarration, ""), (LANRERIADocumentSetupType.User1, "Urgent") })
                options[option.Item1] = new LANRERIADocumentSetup.DocumentSetupTypeProperty(true, true, "") { Value = option.Item2 };
        }).Rows[0];
        Assert.Equal(new[] { "RateAsPerValuation", "--", "3", "GST 12%", "Urgent", "Cash memo" }, Cells(row, "RatePrefrence", "ProductionIssueMethod", "AllowedDecimalPointForQuantity", "FirstTaxCode", "User1", "DefaultNarration"));
    }

    /// <summary>
    /// One sales register of four lines, two of them Kapoor's shirts, with the pivot flag set from
    /// the argument. The pivot table names PartyName, ItemName and the value columns Qty and
    /// Amount, which the output turns into one row per party with Item_Value columns.
    /// </summary>
    static SqlServerStandIn Register(int pivot)
    {
        SqlServerStandIn data = Data("PartyName ItemName Qty Amount TaxAmount ConsolidatedConvRate", new object[] { "Kapoor", "Shirt", 10, 2500, 300, 1 },
            new object[] { "Kapoor", "Jeans", 5, 4000, 480, 2 }, new object[] { "Mehta", "Shirt", 4, 1000, 120, 1 }, new object[] { "Kapoor", "Shirt", 2, 500.5, 60, 1 });
        // The flag is written into the definition's ObjectWiseReportName row, so one builder
        // serves both the pivoted and the plain run.
        data.Tables.Tables["ObjectWiseReportName"].Rows[0]["IsLANRERIAPivot"] = pivot;
        data.AddTable("ReportObjectColumn", new[] { "ColumnName", "Caption", "DataType" }, new object[] { "PartyName", "Party", 7 }, new object[] { "ItemName", "Item", 7 },
            new object[] { "Qty", "Qty", 3 }, new object[] { "Amount", "Amount", 0 }, new object[] { "TaxAmount", "Tax", 0 }, new object[] { "ConsolidatedConvRate", "Rate", 3 });
        data.AddTable("LANRERIAPivotForReport", new[] { "Type", "Name" }, new object[] { 0, "PartyName" }, new object[] { 1, "ItemName" }, new object[] { 2, "ItemName" }, new object[] { 3, "Qty" }, new object[] { 3, "Amount" });
        return data;
    }

    /// <summary>
    /// Kapoor's two shirt lines merge into 10 + 2 = 12 and 2500 + 500.5 = 3000.5. Mehta has no
    /// jeans, so those cells stay empty. Run without the pivot, the same data keeps its four rows.
    /// </summary>
    [Fact]
    public void PivotMakesAColumnOfEachItemAndValueAndMergesThePartysRows()
    {
        DataTable register = Run(Register(1), LANRERIAMenuMaster.Sales_Invoice_Register);
        Assert.Equal(new[] { "Kapoor", "Mehta" }, register.Rows.Cast<DataRow>().Select(row => row["PartyName"].ToString()));
        Assert.Equal(new[] { "12", "3000.5", "5", "4000" }, Cells(register.Rows[0], "Shirt_Qty", "Shirt_Amount", "Jeans_Qty", "Jeans_Amount"));
        Assert.Equal(new[] { "4", "1000", "", "" }, Cells(register.Rows[1], "Shirt_Qty", "Shirt_Amount", "Jeans_Qty", "Jeans_Amount"));
        // Pivoted value columns are typed double, so 3000.5 keeps its fraction.
        Assert.Equal(typeof(double), register.Columns["Shirt_Amount"].DataType);
        Assert.Equal(4, Run(Register(0), LANRERIAMenuMaster.Sales_Invoice_Register).Rows.Count);
    }

    /// <summary>
    /// Row 1 is Kapoor's jeans at rate 2. Under the combined division, 4000 becomes 8000 and 480
    /// becomes 960 while Qty stays 5. Any other division keeps 4000 and 480.
    /// </summary>
    [Fact]
    public void CombinedDivisionConvertsTheAmountColumnsAtEachRowsRateAndOtherDivisionsKeepThem()
    {
        DataTable combined = Run(Register(0), LANRERIAMenuMaster.Purchase_Invoice_Register, null, P(Name.DivisionID, Combined.ToString()));
        Assert.Equal(new[] { "5", "8000", "960" }, Cells(combined.Rows[1], "Qty", "Amount", "TaxAmount"));
        DataTable division = Run(Register(0), LANRERIAMenuMaster.Purchase_Invoice_Register, null, P(Name.DivisionID, Guid.NewGuid().ToString()));
        Assert.Equal(new[] { "5", "4000", "480" }, Cells(division.Rows[1], "Qty", "Amount", "TaxAmount"));
    }
}
