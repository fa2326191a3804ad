// The document and item processing jobs: a document screen's calls into the processing classes
// as the user fills a sales invoice header, checks the party and enters item lines.
using System;
using CaltaNiaUtility;
using NorlaRex;

static partial class Jobs
{
    /// <summary>
    /// Mehta and Sharma are the two parties compared in PartyChecks. Mehta is also the party of
    /// every item line built by Line. The other party and sub-party IDs are the shared ones
    /// declared in Jobs.Retrievals.cs.
    /// </summary>
    static readonly Guid Mehta = new Guid("aaaaaaaa-0000-0000-0000-000000000002"), Sharma = new Guid("aaaaaaaa-0000-0000-0000-000000000003");
    /// <summary>
    /// This is the tax code passed to each UpdateDataOnSubItem and ReduceRate call below.
    /// Retrievals' TaxCode job looks up surcharge and additional tax for the same GUID.
    /// </summary>
    static readonly Guid TaxCode12 = new Guid("99999999-9999-9999-9999-999999999991");
    /// <summary>
    /// The fixed date used both as the default invoice date and as the effective date of every item
    /// line, so headers and lines are priced on the same day.
    /// </summary>
    static readonly DateTime InvoiceDate = new DateTime(2026, 6, 15);

    /// <summary>A sales invoice header with its division, branch and date entered.</summary>
    static LANRERIAProcessDocumentData Invoice(LANRERIAInfoCluster cluster, SqlServerStandIn data, DateTime date)
    {
        // Every header built here is a wholesale sales invoice, whatever job asks for it.
        LANRERIAProcessDocumentData document = new LANRERIAProcessDocumentData(LANRERIAMenuMaster.SalesInvoiceWholesale, cluster, data);
        // ClearData runs before the inputs are set, so it cannot wipe the division, branch and
        // date entered just below.
        document.ClearData();
        document.CurrentInput.DivisionID = DivisionID;
        document.CurrentInput.BranchID = Branch;
        document.CurrentInput.VoucherDate = date;
        return document;
    }

    /// <summary>An item line of the given document for Mehta Fabrics, with its item entered.</summary>
    static LANRERIAProcessItemData Line(LANRERIAInfoCluster cluster, SqlServerStandIn data, LANRERIAMenuMaster document, Guid item)
    {
        // The line object is independent of any document object. It is tied to a document type
        // only through EntryType.
        LANRERIAProcessItemData line = new LANRERIAProcessItemData(cluster, data);
        line.ClearData();
        // This is the only input that varies by caller. Party, currency and effective date are the
        // same for every line.
        line.CurrentInput.EntryType = document;
        line.CurrentInput.DivisionID = DivisionID;
        line.CurrentInput.BranchID = Branch;
        line.CurrentInput.PartyID = Mehta;
        // The currency comes from the division setup loaded into the cluster, not from any invoice
        // header.
        line.CurrentInput.CurrencyID = cluster.CompanyDivisionSetup.Basic.BaseCurrencyID;
        line.CurrentInput.EffectiveFrom = InvoiceDate;
        line.CurrentInput.ItemID = item;
        return line;
    }

    public static void DocumentHeader(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        LANRERIAProcessDocumentData document = Invoice(cluster, data, InvoiceDate);
        // result is read once, before any update. Each later print reads this same reference after
        // the update calls have run on the document.
        LANRERIADocumentData result = document.DocumentDataSet;
        // C# evaluates arguments left to right, so UpdateDataOnDivision runs before the posting
        // GL, COGS ledger and tax code fields are read in the same statement.
        Console.WriteLine("division: changed {0}, posting GL updated {1} (cost of goods sold: {2}), tax code {3} (updated {4}; the code of excise type 0)", document.UpdateDataOnDivision(), result.UpdatePostingGL,
            result.COGsLedger.Ledger.name, result.TaxCode, result.UpdateTaxCode);
        Console.WriteLine("branch: changed {0}, posting GL updated {1}, tax code {2}", document.UpdateDataOnBranch(), result.UpdatePostingGL, result.TaxCode);
        document.CurrentInput.GodownID = Godown;
        Console.WriteLine("godown: changed {0}, tax code {1}", document.UpdateDataOnGodown(), result.TaxCode);
        // Excise type is changed only after the division, branch and godown steps, so the printed
        // tax code reflects that whole header.
        document.CurrentInput.ExciseType = 1;
        // The second UpdateDataOnExciseType call comes after result.UpdateTaxCode is read and sees
        // unchanged input. This shows what the update reports when nothing changed.
        Console.WriteLine("excise type 1: changed {0}, tax code updated {1} (this division keeps tax codes by branch and item); unchanged: changed {2}",
            document.UpdateDataOnExciseType(), result.UpdateTaxCode, document.UpdateDataOnExciseType());
        // A currency other than the division's base currency, so the conversion rate printed next
        // comes from this currency.
        document.CurrentInput.CurrencyID = new Guid("66666666-6666-6666-6666-666666666662");
        Console.WriteLine("currency: changed {0}, conversion rate {1}", document.UpdateDataOnCurrency(), result.ConversionRate);
        document.CurrentInput.PartyID = Mehta;
        Console.WriteLine("party Mehta Fabrics: changed {0}, balance {1}, salesman {2}, agent {3}, credit days {4}, TIN {5}, GSTIN {6}, transporter {7}, destination {8}, extra field 1 '{9}'",
            document.UpdateDataOnParty(), result.PartyBalance, result.SalesmanID, result.AgentID, result.CreditDays, result.TINNo, result.GSTNo, result.TransporterName, result.Destination, result.Extin1);
        Console.WriteLine("   address: " + result.Address.Replace(Environment.NewLine, ", "));
        Console.WriteLine("   party-wise charges: cartage {0}, trade discount {1} %", result.Misc[0], result.Discount1);
        // Each call repeats an input that was already processed. Party is called before division,
        // in argument order.
        Console.WriteLine("same party again: changed {0}; same division again: changed {1}", document.UpdateDataOnParty(), document.UpdateDataOnDivision());
        document.CurrentInput.PartyID = Party;
        // Switching to the party with sub-parties. StartsWith only tests whether the address still
        // begins with the text shown, not the whole address.
        Console.WriteLine("party Kapoor Traders (with sub-parties): changed {0}, balance {1}, address kept for the sub-party: {2}", document.UpdateDataOnParty(), result.PartyBalance, result.Address.StartsWith("14 Clock Tower"));
        // The sub-party is set after its parent party has been processed on the same document.
        document.CurrentInput.SubPartyID = SubParty;
        Console.WriteLine("sub-party Jalandhar: changed {0}, balance {1}, distance {2}, destination {3}; again: changed {4}",
            document.UpdateDataOnSubParty(), result.SubPartyBalance, result.Distance, result.Destination, document.UpdateDataOnSubParty());
    }

    public static void PartyChecks(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        foreach (Guid party in new[] { Mehta, Sharma })
        {
            // Each party gets a fresh invoice, so no state from the previous party carries over.
            LANRERIAProcessDocumentData document = Invoice(cluster, data, InvoiceDate);
            document.CurrentInput.PartyID = party;
            Console.WriteLine("party {0}: valid on {1:yyyy-MM-dd}: {2}", LANRERIADataSetUtility.GetColumnValueParty(party, "Name", cluster, data), InvoiceDate, document.IsPartyValid(true));
        }
        Console.WriteLine("Mehta Fabrics: balance 42000, credit limit 50000, maximum 80000, 30 credit days + 10 grace; the user may exceed by {0} % and {1} days",
            cluster.UserInfo.Authorization.AllowCreditLimitsExceed, cluster.UserInfo.Authorization.AllowCreditDaysExceed);
        // Each tuple pairs a voucher date with an invoice amount. Three use 2026-05-20 with
        // growing amounts (5000, 10000, 20000). One uses the invoice date with 5000, to separate
        // the date effect from the amount effect.
        foreach (var check in new[] { (new DateTime(2026, 5, 20), 5000.0), (InvoiceDate, 5000.0), (new DateTime(2026, 5, 20), 10000.0), (new DateTime(2026, 5, 20), 20000.0) })
        {
            // A new document for each check keeps earlier checks from affecting later ones.
            LANRERIAProcessDocumentData document = Invoice(cluster, data, check.Item1);
            document.CurrentInput.PartyID = Mehta;
            // The message count is taken before the check, so the difference printed below counts
            // only messages added during this one call.
            int seen = data.Messages.Count;
            double exceedPercentage;
            string figures;
            // The second argument is passed as 0 in every check. The two out values are received
            // but not printed.
            bool blocked = document.IsPartyCreditLimitExceed(check.Item2, 0, out exceedPercentage, out figures);
            Console.WriteLine("invoice of {0} on {1:yyyy-MM-dd}: blocked {2}, messages shown {3}", check.Item2, check.Item1, blocked, data.Messages.Count - seen);
        }
    }

    public static void LinePrice(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        LANRERIAProcessItemData line = Line(cluster, data, LANRERIAMenuMaster.INVOICEORDERTAKENSALE, Fabric);
        foreach (LANRERIARatePrefrence preference in new[] { LANRERIARatePrefrence.LastTransactionRateInvoiceWiseOwn, LANRERIARatePrefrence.MasterRateLinkedWithLastPurchaseRate, LANRERIARatePrefrence.RateAsPerValuation, LANRERIARatePrefrence.BRTRate })
        {
            // The document option is rewritten for each preference before the line is updated, so
            // every pass prices under a different rate preference.
            cluster.DocumentSetup.SetValue(LANRERIAMenuMaster.INVOICEORDERTAKENSALE, LANRERIADocumentSetupType.RatePrefrence, ((int)preference).ToString());
            // IsItemChange is set to true before every UpdateDataOnSubItem call in this job,
            // including the one after the loop.
            line.IsItemChange = true;
            bool changed = line.UpdateDataOnSubItem(TaxCode12, Guid.Empty, false, true, false, null, Guid.Empty, Guid.Empty);
            // ItemDataSet is read after the update, so the fields printed are those the update
            // left.
            LANRERIAItemData item = line.ItemDataSet;
            Console.WriteLine("{0}: changed {1}, rate {2:0.00}, MRP {3}, discount {4} %, charges {5}, {6}; reorder levels {7}/{8}",
                preference, changed, item.ItemRate, item.MRP, item.Discount1, item.Misc[0], item.Misc[1], item.MinimumLevel, item.ReOrderLevel);
        }
        line.IsItemChange = true;
        line.UpdateDataOnSubItem(TaxCode12, Guid.Empty, false, true, false, null, new Guid("ffffffff-0000-0000-0000-000000000001"), Guid.Empty);
        Console.WriteLine("rate list: rate {0:0.00} (list rate 140), MRP {1}, minimum {2}", line.ItemDataSet.ItemRate, line.ItemDataSet.MRP, line.ItemDataSet.MinRate);
        Console.WriteLine("excise BED {0} %, EDU {1} %, cess {2} % of BED; tax 12 % with a 5 % surcharge on it and 1 % additional tax", line.ItemDataSet.BED, line.ItemDataSet.EDU, line.ItemDataSet.Cess);
        // The three ReduceRate calls differ in one argument each: with tax code 12, with
        // Guid.Empty as tax code, and on a sales challan instead of the invoice.
        Console.WriteLine("inclusive rate 180 reduced: {0:0.00}; without tax code: {1:0.00}; on a sales challan: {2:0.00}",
            line.ReduceRate(LANRERIAMenuMaster.INVOICEORDERTAKENSALE, 180, TaxCode12, Branch, false, true, Guid.Empty, Guid.Empty, Fabric, 0),
            line.ReduceRate(LANRERIAMenuMaster.INVOICEORDERTAKENSALE, 180, Guid.Empty, Branch, false, true, Guid.Empty, Guid.Empty, Fabric, 0),
            line.ReduceRate(LANRERIAMenuMaster.SALESCHALLAN, 180, TaxCode12, Branch, false, true, Guid.Empty, Guid.Empty, Fabric, 0));
        // IsItemChange is not set again here, and the inputs match the previous update, so the
        // printed flag shows the result for an unchanged line.
        Console.WriteLine("same line again: changed {0}", line.UpdateDataOnSubItem(TaxCode12, Guid.Empty, false, true, false, null, Guid.Empty, Guid.Empty));
    }

    public static void LineDefaults(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        LANRERIAProcessItemData line = Line(cluster, data, LANRERIAMenuMaster.MemoSales, Fabric);
        // item is taken before UpdateDataOnItem, which runs first among the arguments of the next
        // statement; its fields are then read from this reference.
        LANRERIAItemData item = line.ItemDataSet;
        Console.WriteLine("cash memo line: changed {0}, unit {1}, stock unit {2}, rate per {3}, tax code {4}, excise BED {5} EDU {6} cess {7} abatement {8} %",
            line.UpdateDataOnItem(), item.DocUnitName, item.InventoryUnitName, item.RatePer, item.TaxCode, item.BED, item.EDU, item.Cess, item.Abatement);
        // BED is overwritten by hand before UpdateExciseRate is called with true. The print then
        // shows whether 12 survived and what abatement was loaded.
        item.BED = 12;
        Console.WriteLine("abatement only: loaded {0}, BED kept {1}, abatement {2}", line.UpdateExciseRate(Fabric, line.CurrentInput.EffectiveFrom, true), item.BED, item.Abatement);
    }

    public static void SlabDiscount(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        LANRERIAProcessItemData line = Line(cluster, data, LANRERIAMenuMaster.INVOICEORDERTAKENSALE, Fabric);
        // 0.5 tests a fractional quantity, and 800 the largest value tried. The repeated 250 shows
        // the update result when quantity and amount are unchanged.
        foreach (double quantity in new[] { 0.5, 50, 250, 250, 800 })
        {
            line.CurrentInput.Quantity = quantity;
            // The amount always follows the quantity at a rate of 180; for example, quantity 250
            // gives amount 45000.
            line.CurrentInput.Amount = quantity * 180;
            Console.WriteLine("quantity {0}: changed {1}, discount {2} %", quantity, line.UpdateDataOnAmount(), line.ItemDataSet.Discount1);
        }
    }

    public static void ProcessingClear(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        LANRERIAProcessDocumentData document = Invoice(cluster, data, InvoiceDate);
        // The party is processed before the line is built, so there is header data for the clear
        // below to reset.
        document.CurrentInput.PartyID = Mehta;
        document.UpdateDataOnParty();
        LANRERIAProcessItemData line = Line(cluster, data, LANRERIAMenuMaster.INVOICEORDERTAKENSALE, Fabric);
        line.UpdateDataOnSubItem(TaxCode12, Guid.Empty, false, true, false, null, Guid.Empty, Guid.Empty);
        Console.WriteLine("before: party {0}, credit days {1}, salesman {2}; line item {3}, rate {4:0.00}", document.PreviousInput.PartyID, document.DocumentDataSet.CreditDays,
            document.DocumentDataSet.SalesmanID, line.PreviousInput.ItemID, line.ItemDataSet.ItemRate);
        // Both objects are cleared. The before and after prints read the same fields, including
        // PreviousInput, to show what ClearData resets.
        document.ClearData();
        line.ClearData();
        Console.WriteLine("after:  party {0}, credit days {1}, salesman {2}; line item {3}, rate {4:0.00}", document.PreviousInput.PartyID, document.DocumentDataSet.CreditDays,
            document.DocumentDataSet.SalesmanID, line.PreviousInput.ItemID, line.ItemDataSet.ItemRate);
        // Party and voucher date are entered again after the clear, as Invoice does after its own
        // ClearData, before the party update is repeated.
        document.CurrentInput.PartyID = Mehta;
        document.CurrentInput.VoucherDate = InvoiceDate;
        Console.WriteLine("the same party after clearing: changed {0}, credit days {1}", document.UpdateDataOnParty(), document.DocumentDataSet.CreditDays);
    }
}
