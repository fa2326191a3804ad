// The data-retrieval jobs (FCADataRetrivals2): balances, stock, tax codes, posting ledgers,
// document flags and gift vouchers, each run the way a document screen calls them.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;

static partial class Jobs
{
    /// <summary>
    /// These IDs are shared with Jobs.Processing.cs: Fabric, Branch, Godown, Party and SubParty are
    /// used there as well.
    /// </summary>
    public static readonly Guid Shirt = new Guid("77777777-7777-7777-7777-777777777771"), Fabric = new Guid("77777777-7777-7777-7777-777777777772"),
        LinenShirt = new Guid("77777777-7777-7777-7777-777777777774"), Branch = new Guid("44444444-0000-0000-0000-000000000001"),
        Godown = new Guid("44444444-0000-0000-0000-000000000002"), Party = new Guid("aaaaaaaa-0000-0000-0000-000000000001"),
        SubParty = new Guid("aaaaaaaa-0000-0000-0000-000000000011"), Haryana = new Guid("cccccccc-0000-0000-0000-000000000004");

    /// <summary>
    /// The cluster is passed back through out, so callers can read setup values from the same
    /// cluster the retrieval object was built with.
    /// </summary>
    static FCADataRetrivals2 Retrievals(SqlServerStandIn data, out LANRERIAInfoCluster cluster)
    {
        cluster = SessionContext(data, DivisionID);
        return new FCADataRetrivals2(cluster, data);
    }

    /// <summary>
    /// ParseExact with the invariant culture accepts only yyyy-MM-dd and throws FormatException
    /// otherwise. A missing argument falls back to the given date.
    /// </summary>
    static DateTime Date(string[] args, int index, DateTime otherwise)
    {
        return args.Length > index ? DateTime.ParseExact(args[index], "yyyy-MM-dd", CultureInfo.InvariantCulture) : otherwise;
    }

    static string Show(LANRERIALedger ledger)
    {
        // Null prints "null". Otherwise the sub-ledger and the ID are added only when non-empty;
        // for example, name Sales with no sub-ledger and ID S1 gives "Sales (S1)".
        return ledger == null ? "null" : ledger.Ledger.name + (string.IsNullOrEmpty(ledger.Party_SubLedger.name) ? "" : " / " + ledger.Party_SubLedger.name)
            + (string.IsNullOrEmpty(ledger.Ledger.id) ? "" : " (" + ledger.Ledger.id + ")");
    }

    public static void Balance(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        DateTime date = Date(args, 0, cluster.CompanyDivisionSetup.General.ServerCurrentDate);
        Guid sales = new Guid("55555555-5555-5555-5555-5555555555a4"), cash = new Guid("55555555-5555-5555-5555-5555555555c1");
        // The division is passed as a quoted ID string, the same form the branch strings take in
        // Stock.
        string division = "'" + DivisionID + "'";
        Console.WriteLine("GL balance of the sales ledger (status bar): {0}", retrievals.GetLedgerBalance(GetBalanceType.GL, sales, "", division, date, Guid.Empty, "", BalanceDisplayMode.Header));
        // The list overload returns a dictionary keyed by ledger ID, which is printed as ID =
        // balance pairs.
        Dictionary<Guid, double> ledgers = retrievals.GetLedgerBalance(GetBalanceType.GL, new List<Guid> { sales, cash }, "", division, date, Guid.Empty);
        Console.WriteLine("GL balances of sales and cash: {0}", string.Join(", ", ledgers.Select(pair => pair.Key + " = " + pair.Value)));
        Console.WriteLine("party outstanding (message box): {0}", retrievals.GetLedgerBalance(GetBalanceType.PartyOS, Party, "", "", date, Guid.Empty, "", BalanceDisplayMode.MessageBox));
        Console.WriteLine("sub-party outstanding: {0}", retrievals.GetLedgerBalance(GetBalanceType.SubPartyOS, SubParty, "", "", date, Guid.Empty, "", BalanceDisplayMode.OnlyLastVoucher));
        // This is the only call that passes the trailing empty string and true. The label calls it
        // the party's own-ledger balance.
        Console.WriteLine("party balance on its own ledger only: {0}", retrievals.GetLedgerBalance(GetBalanceType.Party, Party, "", "", date, Guid.Empty, "", BalanceDisplayMode.None, "", true));
        // The two edge cases are an empty list and a list holding only Guid.Empty. Each prints
        // "null" or "a result" depending on what comes back.
        Console.WriteLine("empty ID list: {0}; only empty IDs: {1}", retrievals.GetLedgerBalance(GetBalanceType.GL, new List<Guid>(), "", "", date, Guid.Empty) == null ? "null" : "a result",
            retrievals.GetLedgerBalance(GetBalanceType.GL, new List<Guid> { Guid.Empty }, "", "", date, Guid.Empty) == null ? "null" : "a result");
    }

    public static void Stock(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        DateTime date = Date(args, 0, cluster.CompanyDivisionSetup.General.ServerCurrentDate);
        // Each tuple holds a printed branch label and the quoted branch ID that is passed on. The
        // second branch is written as a literal GUID.
        foreach (var branch in new[] { ("Ludhiana branch", "'" + Branch + "'"), ("Jalandhar branch", "'44444444-0000-0000-0000-000000000003'") })
        {
            LANRERIAItemBalanceQuantityType balance = retrievals.GetItemBalance(Shirt, date, Guid.Empty, branch.Item2, "'" + DivisionID + "'");
            Console.WriteLine("cotton shirt as on {0:yyyy-MM-dd}, {1}: grand packs {2}, packs {3}, stock {4}", date, branch.Item1, balance.ItemGrandPackQty, balance.ItemPackQty, balance.ItemStockQty);
        }
        // The edge cases are an empty item ID and the database minimum date. Each result is tested
        // for null rather than printed.
        Console.WriteLine("no item: {0}; no date: {1}", retrievals.GetItemBalance(Guid.Empty, date, Guid.Empty) == null ? "null" : "a balance",
            retrievals.GetItemBalance(Shirt, LANRERIAConvert.DBMinimumDate, Guid.Empty) == null ? "null" : "a balance");
    }

    public static void TaxCode(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        // date is the argument or else the server date, and gstDate is fixed. IsGSTCase is asked
        // about both the server date and gstDate.
        DateTime server = cluster.CompanyDivisionSetup.General.ServerCurrentDate, date = Date(args, 0, server), gstDate = new DateTime(2026, 8, 1);
        Console.WriteLine("server date {0:yyyy-MM-dd}, GST from {1:yyyy-MM-dd}: GST case on the server date {2}, on {3:yyyy-MM-dd} {4}", server, cluster.CompanyDivisionSetup.General.GSTEffectiveFrom,
            retrievals.IsGSTCase(server), gstDate, retrievals.IsGSTCase(gstDate));
        foreach (LANRERIAMenuMaster document in new[] { LANRERIAMenuMaster.SalesInvoiceWholesale, LANRERIAMenuMaster.PurchaseBill, LANRERIAMenuMaster.MemoSales, LANRERIAMenuMaster.ProductionOrder, LANRERIAMenuMaster.JournalEntry })
            Console.WriteLine("{0}: mapping {1}, item-wise tax {2}", document, retrievals.GetTaxCodeMapping(document), retrievals.IsItemwiseTax(document));
        Console.WriteLine("sales, Ludhiana branch, party in Punjab: {0}", Show(retrievals.GetTaxCode(LANRERIAMenuMaster.SalesInvoiceWholesale, DivisionID, Branch, Godown, Party, SubParty, Guid.Empty, Shirt, date, 1)));
        Console.WriteLine("sales, online order to Haryana: {0}", Show(retrievals.GetTaxCode(LANRERIAMenuMaster.SalesInvoiceWholesale, DivisionID, Branch, Godown, Party, SubParty, Haryana, Shirt, date, 1)));
        Console.WriteLine("sales without excise (the document's tax code): {0}", Show(retrievals.GetTaxCode(LANRERIAMenuMaster.SalesInvoiceWholesale, DivisionID, Branch, Godown, Party, SubParty, Guid.Empty, Shirt, date, 0)));
        Console.WriteLine("purchase, party mapping: {0}", Show(retrievals.GetTaxCode(LANRERIAMenuMaster.PurchaseBill, DivisionID, Branch, Godown, Party, Guid.Empty, Guid.Empty, Shirt, date, 1)));
        Console.WriteLine("memo sale, item-wise: {0}", Show(retrievals.GetTaxCode(LANRERIAMenuMaster.MemoSales, DivisionID, Branch, Godown, Party, Guid.Empty, Guid.Empty, Shirt, date, 1)));
        Console.WriteLine("sales without a branch: {0}; production order (no mapping): {1}",
            Show(retrievals.GetTaxCode(LANRERIAMenuMaster.SalesInvoiceWholesale, DivisionID, Guid.Empty, Godown, Party, SubParty, Guid.Empty, Shirt, date, 1)),
            Show(retrievals.GetTaxCode(LANRERIAMenuMaster.ProductionOrder, DivisionID, Branch, Godown, Party, Guid.Empty, Guid.Empty, Shirt, date, 1)));
        // This two-argument overload takes only item and date. The cess printed next is read from
        // the result's SubParty name, and is printed as empty when the result is null.
        LANRERIALedger gst = retrievals.GetTaxCode(Shirt, gstDate);
        Console.WriteLine("GST tax code of the shirt on {0:yyyy-MM-dd}: {1}, cess {2}", gstDate, Show(gst), gst == null ? "" : gst.SubParty.name);
        double surcharge, additional;
        // The GUID is the same tax code as TaxCode12 in Jobs.Processing.cs. Both rates come back
        // through out parameters.
        retrievals.GetAddition_Surcharge_TaxRate(new Guid("99999999-9999-9999-9999-999999999991"), Branch, out surcharge, out additional);
        Console.WriteLine("surcharge {0} %, branch additional tax {1} %", surcharge, additional);
    }

    public static void PostingLedger(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        Console.WriteLine("item-wise inventory GL {0}, item-wise COGS GL {1}", retrievals.IsItemWiseInventoryGL(), retrievals.IsItemWiseCOGsGL());
        foreach (LANRERIAMenuMaster document in new[] { LANRERIAMenuMaster.SalesInvoiceWholesale, LANRERIAMenuMaster.PurchaseBill, LANRERIAMenuMaster.SalesReturnCreditNote, LANRERIAMenuMaster.ReceiptCreditNote })
        {
            // The tag comes from the cluster's menu tags, which SessionContext fills from the
            // MenuTag table when that table exists.
            LANRERIAItemTag tag = cluster.GetTagForObject(document);
            // Every lookup in this line uses the same tag, so the ledger mode, mapping and default
            // ledger can be compared document by document.
            Console.WriteLine("{0}: ledger {1}, posting based on {2}, GL mapping {3}, item-wise posting GL {4}, return {5}: {6}", document, retrievals.GetDefaultLedgerMode(tag, LANRERIAServiceInOutType.None),
                retrievals.GetPostingBasedOn(tag), retrievals.GetPostingGLMapping(tag), retrievals.IsItemWisePostingGL(tag), retrievals.IsReturnCase(document),
                Show(retrievals.GetDefaultLedger(tag, DivisionID, Branch, Godown, Guid.Empty, Shirt, 0, LANRERIAServiceInOutType.None)));
        }
        // Each mapping basis is paired with the ID it is tried with. Item group uses Fabric, item
        // sales master uses LinenShirt, division-wise uses Guid.Empty, and the rest use Shirt.
        foreach (var mapping in new[] { (LANRERIALedgerMappingBasedOn.ItemWise, Shirt), (LANRERIALedgerMappingBasedOn.ItemGroup, Fabric), (LANRERIALedgerMappingBasedOn.DivisionWise, Guid.Empty),
            (LANRERIALedgerMappingBasedOn.DivisionItemWise, Shirt), (LANRERIALedgerMappingBasedOn.ItemSalesMaster, LinenShirt), (LANRERIALedgerMappingBasedOn.CompanyWise, Shirt),
            (LANRERIALedgerMappingBasedOn.BranchWise, Shirt), (LANRERIALedgerMappingBasedOn.None, Shirt) })
            Console.WriteLine("sales ledger based on {0}: {1}", mapping.Item1, Show(retrievals.GetDefaultLedger(mapping.Item1, DivisionID, Branch, Godown, Guid.Empty, mapping.Item2, 0, LANRERIADefaultLedger.Sales, false)));
        // This call matches the item-wise call in the loop except that the last argument is true,
        // which the label calls the return ledger.
        Console.WriteLine("sales return ledger, item-wise: {0}", Show(retrievals.GetDefaultLedger(LANRERIALedgerMappingBasedOn.ItemWise, DivisionID, Branch, Godown, Guid.Empty, Shirt, 0, LANRERIADefaultLedger.Sales, true)));
        Console.WriteLine("branch-wise without a branch: {0}", Show(retrievals.GetDefaultLedger(LANRERIALedgerMappingBasedOn.BranchWise, DivisionID, Guid.Empty, Godown, Guid.Empty, Shirt, 0, LANRERIADefaultLedger.Sales, false)));
        // These two calls take their mapping basis from the division's inventory and COGS settings
        // instead of a fixed value.
        Console.WriteLine("inventory ledger of the shirt: {0}; COGS ledger (company-wise): {1}",
            Show(retrievals.GetDefaultLedger(cluster.CompanyDivisionSetup.Inventory.InventoryGLSetting, DivisionID, Branch, Godown, Guid.Empty, Shirt, 0, LANRERIADefaultLedger.Inventory, false)),
            Show(retrievals.GetDefaultLedger(cluster.CompanyDivisionSetup.Inventory.COGsGLSetting, DivisionID, Branch, Godown, Guid.Empty, Shirt, 0, LANRERIADefaultLedger.COGS, false)));
    }

    public static void DocumentFlags(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        Console.WriteLine("inventory integrated with finance in the division setup: {0}", cluster.CompanyDivisionSetup.Inventory.IntegrateInventoryWithFinance);
        // Each tuple pairs a document with a service in/out type. Consumption tracking is tried
        // with both types.
        foreach (var panel in new[] { (LANRERIAMenuMaster.ProductionOrder, LANRERIAServiceInOutType.None), (LANRERIAMenuMaster.ConsumptionTracking, LANRERIAServiceInOutType.Rollover),
            (LANRERIAMenuMaster.ConsumptionTracking, LANRERIAServiceInOutType.None), (LANRERIAMenuMaster.CuttingOrder, LANRERIAServiceInOutType.Rollover) })
            Console.WriteLine("raw/finish panel in {0} ({1}): {2}", panel.Item1, panel.Item2, retrievals.IsRawFinishPanelApplicable(panel.Item1, panel.Item2));
        foreach (LANRERIAMenuMaster document in new[] { LANRERIAMenuMaster.DeliveryChallan, LANRERIAMenuMaster.PackingSlip, LANRERIAMenuMaster.SalesInvoiceWholesale, LANRERIAMenuMaster.JournalEntry })
            Console.WriteLine("{0}: integrated with finance {1}, financial in delivery {2}", document, retrievals.IsIntegratedWithFinance(document), retrievals.IsFinancialInDelivery(document, LANRERIAServiceInOutType.None));
        foreach (LANRERIAMenuMaster document in new[] { LANRERIAMenuMaster.SalesInvoiceWholesale, LANRERIAMenuMaster.PurchaseBill, LANRERIAMenuMaster.MemoSales, LANRERIAMenuMaster.POSSalesWeb })
        {
            // The billing setup applicable to each document is returned keyed by charge, and only
            // each row's description is printed.
            Dictionary<LANRERIAMiscCharges, FCABillingSetupRow> billing = retrievals.SetApplicableBillingSetupAsperMode(document);
            Console.WriteLine("{0}: billing type {1}, charges {2}, tax inclusive {3}", document, LANRERIAConvert.GetBillingSetupDocumentType(document),
                string.Join(", ", billing.Values.Select(row => row.Description)), retrievals.IsTaxInclusive(document));
        }
    }

    public static void GiftVoucher(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster;
        FCADataRetrivals2 retrievals = Retrievals(data, out cluster);
        // The card number defaults to GV-1001. A null row prints "no card"; otherwise every column
        // is printed with its value.
        DataRow card = retrievals.GetGiftVoucher_PPC_Detail(Arg(args, 0, "GV-1001"), LANRERIAMenuMaster.GiftVoucherSales, Branch, Guid.Empty);
        Console.WriteLine(card == null ? "no card" : string.Join(", ", card.Table.Columns.Cast<DataColumn>().Select(column => column.ColumnName + " " + card[column])));
        // A blank card number, with another document type and empty branch and godown, is checked
        // only for null.
        Console.WriteLine("blank card number: {0}", retrievals.GetGiftVoucher_PPC_Detail(" ", LANRERIAMenuMaster.MemoSales, Guid.Empty, Guid.Empty) == null ? "null" : "a row");
    }
}
