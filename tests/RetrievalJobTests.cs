/*
 * Drives FCADataRetrivals2's lookups for balances, stock, tax codes, posting ledgers, document
 * flags and gift vouchers against test data, checking both the results and the statements sent.
 * Retrievals builds a cluster over the data, loads its division setup for the Division ID and
 * wraps both in a retrievals object. Tests then change settings on that cluster between calls, so
 * the order of calls in a test decides which setting each check sees. The data's Calls and
 * Messages record the statement text sent and the messages shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;

public class RetrievalJobTests
{
    /// <summary>
    /// Fresh IDs kept as strings; G turns them into Guids where a call needs one.
    /// </summary>
    static readonly string Division = Guid.NewGuid().ToString(), Item = Guid.NewGuid().ToString(), Group = Guid.NewGuid().ToString(),
        Branch = Guid.NewGuid().ToString(), Party = Guid.NewGuid().ToString(), SubParty = Guid.NewGuid().ToString();
    /// <summary>
    /// The rows built from these columns put the division in MapMasterID, the item or its group in
    /// ItemID, and the return ledger in the Ret columns.
    /// </summary>
    static readonly string[] MappingColumns = "Type MapMasterID ItemID GLID GLName SLID SLName GLIDRet GLNameRet SLIDRet SLNameRet".Split(' ');

    /// <summary>The retrievals over a session whose division setup is read from the stand-in, as the cluster reads it.</summary>
    static FCADataRetrivals2 Retrievals(SqlServerStandIn data, out LANRERIAInfoCluster cluster)
    {
        // The tax code cache is static, so it is cleared first; otherwise codes cached by an
        // earlier test would answer this one.
        FCADataRetrivals2.dicGetTaxCode.Clear();
        // CompanyInfo is built over the same data, so the setup and every lookup read one set of
        // tables.
        cluster = new LANRERIAInfoCluster(data) { CompanyInfo = new LANRERIACompanyInfo(data) };
        cluster.CompanyInfo.Basic.DBName = "Data";
        // Loaded through the data, so values such as the server date come from tables the test
        // added.
        cluster.CompanyDivisionSetup = LANRERIACompanyDivisionSetup.GetCompanyDivisionSetup("Data", new Guid(Division), Guid.Empty, data, cluster);
        return new FCADataRetrivals2(cluster, data);
    }

    static Guid G(string id) => new Guid(id);

    /// <summary>
    /// Each ID sits in its own column of GetBalanceDetails: GLID, PartyID or SubPartyID.
    /// </summary>
    [Fact]
    public void BalanceJobGivesTheBalanceOfEachIdAndShowsIt()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        string ledger = Guid.NewGuid().ToString();
        string cash = Guid.NewGuid().ToString();
        data.AddTable("GetBalanceDetails", "GLID PartyID SubPartyID Amount VDate".Split(' '), new object[] { ledger, "", "", -500.0, "2026-04-01" }, new object[] { "", Party, "", 250.0, "2026-04-01" },
            new object[] { "", "", SubParty, 75.0, "2026-04-01" }, new object[] { cash, "", "", 72410.75, "2026-05-10" });
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        // With Dr_Cr display, the −500 shows as "500.00 Cr." and the 250 as "250.00 Dr.", both
        // without a sign.
        cluster.CompanyDivisionSetup.General.BalanceDisplayType = LANRERIABalanceFigure.Dr_Cr;
        Assert.Equal(-500, retrievals.GetLedgerBalance(GetBalanceType.GL, G(ledger), "", "", DateTime.Today, Guid.Empty, "", BalanceDisplayMode.Header));
        // Header mode sends two messages, a blank one and then the balance.
        Assert.Equal(new[] { "User1: ", "User1: GL Balance: 500.00 Cr." }, data.Messages);
        Assert.Equal(250, retrievals.GetLedgerBalance(GetBalanceType.PartyOS, G(Party), "", "", DateTime.Today, Guid.Empty, "", BalanceDisplayMode.MessageBox));
        Assert.Equal("PartyOS Balance: 250.00 Dr.", data.Messages.Last());
        // The list form returns a dictionary keyed by each ID.
        Assert.Equal(75, retrievals.GetLedgerBalance(GetBalanceType.SubPartyOS, new List<Guid> { G(SubParty) }, "", "", DateTime.Today, Guid.Empty)[G(SubParty)]);
        // Postings after the as-on date are not counted.
        Assert.Equal(0, retrievals.GetLedgerBalance(GetBalanceType.GL, G(cash), "", "", new DateTime(2026, 4, 30), Guid.Empty));
        // A posting dated on the as-on day itself is counted.
        Assert.Equal(72410.75, retrievals.GetLedgerBalance(GetBalanceType.GL, G(cash), "", "", new DateTime(2026, 5, 10), Guid.Empty));
        // An empty list, or one holding only Guid.Empty, gives null rather than an empty
        // dictionary.
        Assert.Null(retrievals.GetLedgerBalance(GetBalanceType.GL, new List<Guid>(), "", "", DateTime.Today, Guid.Empty));
        Assert.Null(retrievals.GetLedgerBalance(GetBalanceType.GL, new List<Guid> { Guid.Empty }, "", "", DateTime.Today, Guid.Empty));
    }

    /// <summary>
    /// Only the row of the branch passed counts, giving 2, 40 and 480; the other branch's row is
    /// left out.
    /// </summary>
    [Fact]
    public void StockJobGivesTheItemQuantitiesAsOnADate()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("GetStockBalance", "BranchID GPQty PackQty StockQty".Split(' '), new object[] { Branch, 2, 40, 480 }, new object[] { Guid.NewGuid().ToString(), 1, 10, 120 });
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        LANRERIAItemBalanceQuantityType balance = retrievals.GetItemBalance(G(Item), DateTime.Today, Guid.Empty, "'" + Branch + "'");
        Assert.Equal(new[] { 2.0, 40, 480 }, new[] { balance.ItemGrandPackQty, balance.ItemPackQty, balance.ItemStockQty });
        // The quoted branch list lands in the statement as an IN filter on ST.BranchID.
        Assert.Contains("And ST.BranchID IN ('" + Branch + "')", data.Calls.Last());
        // An empty item ID, or the minimum database date, gives null.
        Assert.Null(retrievals.GetItemBalance(Guid.Empty, DateTime.Today, Guid.Empty));
        Assert.Null(retrievals.GetItemBalance(G(Item), LANRERIAConvert.DBMinimumDate, Guid.Empty));
    }

    /// <summary>
    /// One GetTaxCodeNew row with a VAT code and a CST code, whose party and branch share the same
    /// state and country, plus the party's GetBusinessPartner row.
    /// </summary>
    static SqlServerStandIn TaxData()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        string punjab = Guid.NewGuid().ToString(), india = Guid.NewGuid().ToString();
        data.AddTable("GetTaxCodeNew", "RebatForm TaxCodeIDVat TaxCodeNameVat PartyCountry PartyState FirmType BranchState BranchCountry TaxCodeIDCST TaxCodeNameCST".Split(' '),
            new object[] { 0, Guid.NewGuid().ToString(), "VAT 5%", india, punjab, 0, punjab, india, Guid.NewGuid().ToString(), "CST 2%" });
        data.AddTable("GetBusinessPartner", new[] { "ID", "SubParty" }, new object[] { Party, 0 });
        return data;
    }

    /// <summary>
    /// Under branch mapping with no online state, the party's state matches the branch's and the
    /// sale gets VAT 5%. A different online state gets CST 2%, and an empty branch gives null. The
    /// production order has no mapping, so it gets None and a null code. Item-wise tax holds only
    /// where that document's setting says ItemWise.
    /// </summary>
    [Fact]
    public void TaxCodeJobResolvesTheCodeOfTheMapping()
    {
        LANRERIAInfoCluster cluster;
        SqlServerStandIn data = TaxData();
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        cluster.CompanyDivisionSetup.Taxation.SalesTaxCodeMappingBasedOn = LANRERIATaxMappingBasedOn.Branch;
        // Only the branch and the online state change between calls.
        Func<Guid, Guid, LANRERIALedger> sales = (branch, onlineState) => retrievals.GetTaxCode(LANRERIAMenuMaster.SalesInvoiceWholesale, G(Division), branch, Guid.Empty, G(Party), Guid.Empty, onlineState, G(Item), DateTime.Today, 1);
        Assert.Equal("VAT 5%", sales(G(Branch), Guid.Empty).Ledger.name);
        // A fresh online state differs from the state in the row, which turns the sale to CST.
        Assert.Equal("CST 2%", sales(G(Branch), Guid.NewGuid()).Ledger.name);
        Assert.Null(sales(Guid.Empty, Guid.Empty));
        Assert.Equal(LANRERIATaxMappingBasedOn.None, retrievals.GetTaxCodeMapping(LANRERIAMenuMaster.ProductionOrder));
        Assert.Null(retrievals.GetTaxCode(LANRERIAMenuMaster.ProductionOrder, G(Division), G(Branch), Guid.Empty, G(Party), Guid.Empty, Guid.Empty, G(Item), DateTime.Today, 1));
        Assert.False(retrievals.IsItemwiseTax(LANRERIAMenuMaster.SalesInvoiceWholesale));
        cluster.CompanyDivisionSetup.Taxation.POSSalesTaxCodeMappingBasedOn = LANRERIATaxMappingBasedOn.ItemWise;
        // The POS setting governs memo sales, while the journal entry stays outside every mapping.
        Assert.True(retrievals.IsItemwiseTax(LANRERIAMenuMaster.MemoSales));
        Assert.False(retrievals.IsItemwiseTax(LANRERIAMenuMaster.JournalEntry));
    }

    [Fact]
    public void TaxCodeMappingsNeedTheirIdAndSubPartyFallsBackToTheParty()
    {
        LANRERIAInfoCluster cluster;
        SqlServerStandIn data = TaxData();
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        LANRERIACompanyDivisionSetup.TaxationInfo taxation = cluster.CompanyDivisionSetup.Taxation;
        Func<Guid, Guid, Guid, LANRERIALedger> purchase = (division, subParty, item) => retrievals.GetTaxCode(LANRERIAMenuMaster.PurchaseBill, division, G(Branch), Guid.Empty, G(Party), subParty, Guid.Empty, item, DateTime.Today, 1);
        taxation.PurchaseTaxCodeMappingBasedOn = LANRERIATaxMappingBasedOn.ItemWise;
        // Item-wise mapping needs the item ID: with it the lookup finds VAT 5%, and without it the
        // result is null.
        Assert.Equal("VAT 5%", purchase(G(Division), Guid.Empty, G(Item)).Ledger.name);
        Assert.Null(purchase(G(Division), Guid.Empty, Guid.Empty));
        taxation.PurchaseTaxCodeMappingBasedOn = LANRERIATaxMappingBasedOn.Division;
        // Division mapping likewise needs the division ID.
        Assert.Null(purchase(Guid.Empty, Guid.Empty, G(Item)));
        Assert.Equal("VAT 5%", purchase(G(Division), Guid.Empty, G(Item)).Ledger.name);
        // The lookup's text passes the item, the division and the purchase case, in that order.
        Assert.Contains("(" + Item + ", " + Division + ", " + (int)FCATaxCase.PurchaseCase + ", ", data.Calls.Last(c => c.Contains("GetTaxCodeNew")));

        taxation.PurchaseTaxCodeMappingBasedOn = LANRERIATaxMappingBasedOn.SubParty;
        // With the table renamed no lookup finds a row, so the subparty lookup fails and is
        // retried for the party before null comes back.
        data.Tables.Tables["GetTaxCodeNew"].TableName = "Hidden";
        Assert.Null(purchase(G(Division), G(SubParty), G(Item)));
        // Skip(2) drops the lookups made under the earlier mappings; the remaining ones pass
        // SubParty and then Party as their second argument.
        Assert.Equal(new[] { SubParty, Party }, data.Calls.Where(c => c.Contains("GetTaxCodeNew")).Skip(2).Select(c => c.Split(',')[1].Trim()));
    }

    /// <summary>
    /// The server date is read from ServerCurrentDate when the setup loads. Before GSTEffectiveFrom
    /// is set, even that date is not a GST case, and once it is set to 1 July, 30 June still falls
    /// outside it. The tax code then comes from GetGSTTaxCode, with its cess rate carried in
    /// SubParty.name.
    /// </summary>
    [Fact]
    public void TaxCodeFromTheServerDateOnIsGstWithCessAndSurcharge()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("ServerCurrentDate", new[] { "ServerDate" }, new object[] { "2026-08-01" });
        data.AddTable("GetGSTTaxCode", "ID Name CessRate".Split(' '), new object[] { Guid.NewGuid().ToString(), "GST 5%", 1 });
        data.AddTable("GetAddition_Surcharge_TaxRate", new[] { "SurchargeRate", "AdditionalTaxRate" }, new object[] { 5, 1 });
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        Assert.Equal(new DateTime(2026, 8, 1), cluster.CompanyDivisionSetup.General.ServerCurrentDate);
        Assert.False(retrievals.IsGSTCase(cluster.CompanyDivisionSetup.General.ServerCurrentDate));
        cluster.CompanyDivisionSetup.General.GSTEffectiveFrom = new DateTime(2026, 7, 1);
        Assert.False(retrievals.IsGSTCase(new DateTime(2026, 6, 30)));
        LANRERIALedger gst = retrievals.GetTaxCode(LANRERIAMenuMaster.SalesInvoiceWholesale, G(Division), G(Branch), Guid.Empty, G(Party), Guid.Empty, Guid.Empty, G(Item), DateTime.Today, 1);
        Assert.Equal(new[] { "GST 5%", "1" }, new[] { gst.Ledger.name, gst.SubParty.name });
        // With Guid.Empty as its ID, the two-argument lookup gives null.
        Assert.Null(retrievals.GetTaxCode(Guid.Empty, DateTime.Today));
        double surcharge, additional;
        // Both rates come back through out parameters from the one GetAddition_Surcharge_TaxRate
        // row.
        retrievals.GetAddition_Surcharge_TaxRate(Guid.NewGuid(), G(Branch), out surcharge, out additional);
        Assert.Equal(new[] { 5.0, 1 }, new[] { surcharge, additional });
    }

    /// <summary>
    /// Two default accounts and an item whose own master names "Sales - Linen" and whose group is
    /// Group. It adds mapping rows for the item, its group, the division, and the division with the
    /// item. Each row has its own ledger name, so a test can tell which one answered; only the
    /// item's sales row has a return ledger.
    /// </summary>
    static SqlServerStandIn PostingData()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("DefaultAccounts", "Type GLID GLName SLID SLName".Split(' '), new object[] { (int)LANRERIADefaultLedger.Sales, Guid.NewGuid().ToString(), "Sales Account", "", "" },
            new object[] { (int)LANRERIADefaultLedger.ExportLedgerForGST, Guid.NewGuid().ToString(), "Export Sales", "", "" });
        data.AddTable("ItemPropertyBrowse", "ID GroupID SalesGLID SalesGLName SalesSLID SalesSLName".Split(' '), new object[] { Item, Group, Guid.NewGuid().ToString(), "Sales - Linen", "", "" });
        data.AddTable("ItemGLMappingBrowse", MappingColumns,
            new object[] { 4, null, Item, Guid.NewGuid().ToString(), "Sales - Item", "", "", Guid.NewGuid().ToString(), "Returns - Item", "", "" },
            new object[] { 4, null, Group, Guid.NewGuid().ToString(), "Sales - Group", "", "", "", "", "", "" },
            new object[] { 4, Division, null, Guid.NewGuid().ToString(), "Sales - Division", "", "", "", "", "", "" },
            new object[] { 4, Division, Item, Guid.NewGuid().ToString(), "Sales - Division Item", "", "", "", "", "", "" },
            new object[] { 0, null, Item, Guid.NewGuid().ToString(), "Stock - Item", "", "", "", "", "", "" });
        return data;
    }

    /// <summary>
    /// With sales and inventory set item-wise, a wholesale sale posts to the item's "Sales - Item"
    /// and a return credit note to its "Returns - Item". A receipt credit note is company-wise and,
    /// with no default account of its kind, gets an empty ledger ID.
    /// </summary>
    [Fact]
    public void PostingLedgerJobResolvesTheDocumentsLedgerFromTheSetup()
    {
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(PostingData(), out cluster);
        SetGLSettings(cluster, LANRERIALedgerMappingBasedOn.ItemWise);
        LANRERIAItemTag sales = new LANRERIAItemTag { MenuButtonType = LANRERIAMenuMaster.SalesInvoiceWholesale, SaleOrPurchase = LANRERIASalePurchaseType.Sales };
        Assert.Equal(LANRERIADefaultLedger.Sales, retrievals.GetDefaultLedgerMode(sales, LANRERIAServiceInOutType.None));
        Assert.Equal(LANRERIALedgerMappingBasedOn.ItemWise, retrievals.GetPostingBasedOn(sales));
        Assert.Equal(LANRERIALedgerMappingBasedOn.ItemWise, retrievals.GetPostingGLMapping(sales));
        Assert.True(retrievals.IsItemWisePostingGL(sales) && retrievals.IsItemWiseInventoryGL() && !retrievals.IsItemWiseCOGsGL());
        Assert.Equal("Sales - Item", retrievals.GetDefaultLedger(sales, G(Division), G(Branch), Guid.Empty, Guid.Empty, G(Item), 0, LANRERIAServiceInOutType.None).Ledger.name);
        // Changing only the menu type on the same tag turns it into a return.
        sales.MenuButtonType = LANRERIAMenuMaster.SalesReturnCreditNote;
        Assert.Equal("Returns - Item", retrievals.GetDefaultLedger(sales, G(Division), G(Branch), Guid.Empty, Guid.Empty, G(Item), 0, LANRERIAServiceInOutType.None).Ledger.name);
        LANRERIAItemTag receipt = new LANRERIAItemTag { MenuButtonType = LANRERIAMenuMaster.ReceiptCreditNote };
        Assert.Equal(LANRERIALedgerMappingBasedOn.CompanyWise, retrievals.GetPostingBasedOn(receipt));
        Assert.Equal("", retrievals.GetDefaultLedger(receipt, G(Division), G(Branch), Guid.Empty, Guid.Empty, G(Item), 0, LANRERIAServiceInOutType.None).Ledger.id);
    }

    /// <summary>
    /// Sales and inventory follow the mapping given, while COGs stays company-wise, which is what
    /// IsItemWiseCOGsGL is checked against.
    /// </summary>
    static void SetGLSettings(LANRERIAInfoCluster cluster, LANRERIALedgerMappingBasedOn mapping)
    {
        cluster.CompanyDivisionSetup.Inventory.SalesGLSetting = cluster.CompanyDivisionSetup.Inventory.InventoryGLSetting = mapping;
        cluster.CompanyDivisionSetup.Inventory.COGsGLSetting = LANRERIALedgerMappingBasedOn.CompanyWise;
    }

    /// <summary>
    /// Each mapping picks a different row. ItemGroup reaches the group through the item's GroupID,
    /// and ItemSalesMaster takes the ledger named on the item itself. CompanyWise takes the Sales
    /// default account, and the Inventory type takes the item's Type 0 row.
    /// </summary>
    [Fact]
    public void PostingLedgerIsMappedOnItemGroupDivisionOrCompanyAndNeedsItsIds()
    {
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(PostingData(), out cluster);
        Func<LANRERIALedgerMappingBasedOn, Guid, Guid, LANRERIADefaultLedger, bool, LANRERIALedger> ledger = (mapping, division, item, type, isReturn) =>
            retrievals.GetDefaultLedger(mapping, division, G(Branch), Guid.Empty, Guid.Empty, item, 0, type, isReturn);
        Assert.Equal(new[] { "Sales - Item", "Sales - Group", "Sales - Division", "Sales - Division Item", "Sales - Linen", "Sales Account", "Stock - Item" },
            new[] { ledger(LANRERIALedgerMappingBasedOn.ItemWise, G(Division), G(Item), LANRERIADefaultLedger.Sales, false), ledger(LANRERIALedgerMappingBasedOn.ItemGroup, G(Division), G(Item), LANRERIADefaultLedger.Sales, false),
                ledger(LANRERIALedgerMappingBasedOn.DivisionWise, G(Division), G(Item), LANRERIADefaultLedger.Sales, false), ledger(LANRERIALedgerMappingBasedOn.DivisionItemWise, G(Division), G(Item), LANRERIADefaultLedger.Sales, false),
                ledger(LANRERIALedgerMappingBasedOn.ItemSalesMaster, G(Division), G(Item), LANRERIADefaultLedger.Sales, false), ledger(LANRERIALedgerMappingBasedOn.CompanyWise, G(Division), G(Item), LANRERIADefaultLedger.Sales, false),
                ledger(LANRERIALedgerMappingBasedOn.ItemWise, G(Division), G(Item), LANRERIADefaultLedger.Inventory, false) }.Select(l => l.Ledger.name));
        // For a return, the item row gives its return ledger; the group row has none, so the name
        // comes back empty.
        Assert.Equal("Returns - Item", ledger(LANRERIALedgerMappingBasedOn.ItemWise, G(Division), G(Item), LANRERIADefaultLedger.Sales, true).Ledger.name);
        Assert.Equal("", ledger(LANRERIALedgerMappingBasedOn.ItemGroup, G(Division), G(Item), LANRERIADefaultLedger.Sales, true).Ledger.name);
        // A missing division or item ID, or no mapping at all, gives null.
        Assert.Null(ledger(LANRERIALedgerMappingBasedOn.DivisionWise, Guid.Empty, G(Item), LANRERIADefaultLedger.Sales, false));
        Assert.Null(ledger(LANRERIALedgerMappingBasedOn.ItemWise, G(Division), Guid.Empty, LANRERIADefaultLedger.Sales, false));
        Assert.Null(ledger(LANRERIALedgerMappingBasedOn.None, G(Division), G(Item), LANRERIADefaultLedger.Sales, false));
        Assert.True(retrievals.IsReturnCase(LANRERIAMenuMaster.PurchaseReturn) && !retrievals.IsReturnCase(LANRERIAMenuMaster.PurchaseBill));

        // With GST in force, an export sale takes the ExportLedgerForGST default account even
        // though the item has its own mapped ledger.
        cluster.CompanyDivisionSetup.General.ServerCurrentDate = DateTime.Today;
        cluster.CompanyDivisionSetup.General.GSTEffectiveFrom = DateTime.Today.AddYears(-1);
        Assert.Equal("Export Sales", retrievals.GetDefaultLedger(LANRERIALedgerMappingBasedOn.ItemWise, G(Division), G(Branch), Guid.Empty, Guid.Empty, G(Item), (int)SalesGSTType.Export, LANRERIADefaultLedger.Sales, false).Ledger.name);
    }

    [Fact]
    public void DocumentFlagsComeFromTheOptionsTheDivisionAndTheBillingSetup()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        string[] columns = "Type CompIndex Description Component CompAlias ItemWise RoundOff RateDecimal DefRate LeveidOnPer Calculation AddDeduct QtyAmt InclusiveInRate SepLedger UserWiseChange GLID Ledger SLID SubLedger CapitalGoodsGLID CapitalGoodsGLName CapitalGoodsSLID CapitalGoodsSLName".Split(' ');
        // Builds one tax row of the billing setup for a document type; the inclusive argument
        // fills InclusiveInRate.
        Func<LANRERIABillSetupDocumentType, int, object[]> tax = (type, inclusive) => new object[] { (int)type, (int)LANRERIAMiscCharges.Tax, type + " Tax", "", "", 0, 0, 2, 5, 100, "", 0, 1, inclusive, 1, 0, "", "", "", "", "", "", "", "" };
        data.AddTable("LoadAllBillingSetup", columns, tax(LANRERIABillSetupDocumentType.Sales, 0), tax(LANRERIABillSetupDocumentType.Purchase, 0), tax(LANRERIABillSetupDocumentType.POSSales, 1));
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        cluster.CompanyBillingSetup = FCACompanyBillingSetup.LoadCompanyBillingSetup("Data", G(Division), data);
        // Memo sales and web POS sales both take the POS sales setup, which is the only one marked
        // inclusive.
        Assert.Equal(new[] { "Sales Tax", "Purchase Tax", "POSSales Tax", "POSSales Tax" }, new[] { LANRERIAMenuMaster.SalesInvoiceWholesale, LANRERIAMenuMaster.PurchaseBill, LANRERIAMenuMaster.MemoSales, LANRERIAMenuMaster.POSSalesWeb }
            .Select(document => retrievals.SetApplicableBillingSetupAsperMode(document)[LANRERIAMiscCharges.Tax].Description));
        Assert.True(retrievals.IsTaxInclusive(LANRERIAMenuMaster.MemoSales) && !retrievals.IsTaxInclusive(LANRERIAMenuMaster.SalesInvoiceWholesale));

        // Replaces the document's whole option dictionary with the one option given.
        Action<LANRERIAMenuMaster, LANRERIADocumentSetupType, string> option = (document, type, value) =>
            cluster.DocumentSetup.dicDocumentSetupApplicable[document] = new Dictionary<LANRERIADocumentSetupType, LANRERIADocumentSetup.DocumentSetupTypeProperty> { { type, new LANRERIADocumentSetup.DocumentSetupTypeProperty(true, true, "") { Value = value } } };
        option(LANRERIAMenuMaster.ProductionOrder, LANRERIADocumentSetupType.ProductionIssueMethod, ((int)FCAProductionIssueMethod.Panel).ToString());
        // The panel issue method applies to the production order; consumption tracking gets the
        // panel only under Rollover.
        Assert.True(retrievals.IsRawFinishPanelApplicable(LANRERIAMenuMaster.ProductionOrder, LANRERIAServiceInOutType.None));
        Assert.True(retrievals.IsRawFinishPanelApplicable(LANRERIAMenuMaster.ConsumptionTracking, LANRERIAServiceInOutType.Rollover));
        Assert.False(retrievals.IsRawFinishPanelApplicable(LANRERIAMenuMaster.ConsumptionTracking, LANRERIAServiceInOutType.None));
        option(LANRERIAMenuMaster.PackingSlip, LANRERIADocumentSetupType.PostingInDelivery, "1");
        // PostingInDelivery alone is not enough: while inventory is not integrated with finance,
        // neither flag holds.
        Assert.False(retrievals.IsIntegratedWithFinance(LANRERIAMenuMaster.PackingSlip) || retrievals.IsFinancialInDelivery(LANRERIAMenuMaster.PackingSlip, LANRERIAServiceInOutType.None));
        cluster.CompanyDivisionSetup.Inventory.IntegrateInventoryWithFinance = LANRERIAYesNo.Yes;
        Assert.True(retrievals.IsIntegratedWithFinance(LANRERIAMenuMaster.PackingSlip) && retrievals.IsFinancialInDelivery(LANRERIAMenuMaster.PackingSlip, LANRERIAServiceInOutType.None));
        // The spinning packing list stays out even once integration is on.
        Assert.False(retrievals.IsIntegratedWithFinance(LANRERIAMenuMaster.SpinningPackingList));
    }

    /// <summary>
    /// The card's row comes back whole, and the call carries the card number, the menu and a filter
    /// on POSEtGVPrepaidCardSNo.VID. A blank card number gives null, and so does a card once the
    /// tables are cleared and no row answers it.
    /// </summary>
    [Fact]
    public void GiftVoucherJobGivesTheCardsRow()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("GiftVoucherPPCDetails", new[] { "CardNo", "BalanceAmount" }, new object[] { "GV-1", 1500 });
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        Assert.Equal(1500, retrievals.GetGiftVoucher_PPC_Detail("GV-1", LANRERIAMenuMaster.GiftVoucherSales, G(Branch), Guid.Empty)["BalanceAmount"]);
        Assert.Contains("(GV-1, " + (int)LANRERIAMenuMaster.GiftVoucherSales + ",  And POSEtGVPrepaidCardSNo.VID IN", data.Calls.Last());
        Assert.Null(retrievals.GetGiftVoucher_PPC_Detail(" ", LANRERIAMenuMaster.GiftVoucherSales, Guid.Empty, Guid.Empty));
        data.Tables.Tables.Clear();
        Assert.Null(retrievals.GetGiftVoucher_PPC_Detail("GV-2", LANRERIAMenuMaster.GiftVoucherSales, Guid.Empty, Guid.Empty));
    }
}
