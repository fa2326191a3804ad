// The jobs the example runs: one public static method a job, named after it.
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
    /// These are database names passed to every library call, not connection strings.
    /// </summary>
    public static readonly string CompanyDB = "CompanyDB", DataDB = "DataDB";
    public static readonly Guid CompanyID = new Guid("11111111-1111-1111-1111-111111111111");
    public static readonly Guid UserID = new Guid("22222222-2222-2222-2222-222222222222");
    public static readonly Guid DivisionID = new Guid("33333333-3333-3333-3333-333333333333");

    static string Arg(string[] args, int index, string otherwise)
    {
        // A missing argument at the given index yields the fallback; for example, Arg(new
        // string[0], 0, "admin") returns "admin".
        return args.Length > index ? args[index] : otherwise;
    }

    /// <summary>
    /// The session context as the application builds it after login: the library loads the
    /// company, the division setup and the number formats; the application itself fills the
    /// user, the billing setup, the document options and the menu tags.
    /// </summary>
    public static LANRERIAInfoCluster SessionContext(SqlServerStandIn data, Guid divisionID)
    {
        // The null first argument asks for a new cluster. The Cluster job passes an existing one
        // to test refilling.
        LANRERIAInfoCluster cluster = LANRERIAInfoCluster.CreateOrFillInfoCluster(null, CompanyDB, DataDB, CompanyID, divisionID, UserID, LANRERIAServiceUserType.None, data);
        LANRERIAUserInfo user;
        // The login always uses the name "admin" and today's date. If validation returns any
        // error, the cluster keeps whatever user CreateOrFillInfoCluster set.
        if (LANRERIAUserInfo.CheckUserValidity(CompanyDB, "admin", DateTime.Today, data, out user) == LANRERIAUserLoginErrorType.None)
            cluster.UserInfo = user;
        // When loading returns null, ?? keeps the billing setup already in the cluster.
        cluster.CompanyBillingSetup = FCACompanyBillingSetup.LoadCompanyBillingSetup(DataDB, divisionID, data) ?? cluster.CompanyBillingSetup;
        FillDocumentOptions(cluster.DocumentSetup, data);
        // The MenuTag table is optional. Without it no tags are added here, and GetTagForObject
        // answers from whatever the cluster holds.
        if (data.Tables.Tables.Contains("MenuTag"))
            foreach (DataRow row in data.Tables.Tables["MenuTag"].Rows)
            {
                // Enum.Parse throws on a document, sale/purchase or movement name that the enums
                // do not define, so one bad row stops the session build.
                LANRERIAMenuMaster document = (LANRERIAMenuMaster)Enum.Parse(typeof(LANRERIAMenuMaster), row["Document"].ToString());
                // Tags are assigned by key, so a later row for the same document takes the place
                // of the earlier one.
                cluster.DictionaryMenuItem[document] = new LANRERIAItemTag
                {
                    MenuButtonType = document,
                    SaleOrPurchase = (LANRERIASalePurchaseType)Enum.Parse(typeof(LANRERIASalePurchaseType), row["SaleOrPurchase"].ToString()),
                    StockInOrOut = (LANRERIADocMovement)Enum.Parse(typeof(LANRERIADocMovement), row["StockInOrOut"].ToString()),
                };
            }
        return cluster;
    }

    /// <summary>The document options the application registers, from the DocumentSetup table.</summary>
    static void FillDocumentOptions(LANRERIADocumentSetup setup, SqlServerStandIn data)
    {
        // Without a DocumentSetup table the setup is left as it was.
        if (!data.Tables.Tables.Contains("DocumentSetup"))
            return;
        foreach (DataRow row in data.Tables.Tables["DocumentSetup"].Rows)
        {
            LANRERIAMenuMaster document = (LANRERIAMenuMaster)Enum.Parse(typeof(LANRERIAMenuMaster), row["Document"].ToString());
            // The inner dictionary is created only the first time a document appears, so all of
            // that document's options go into one dictionary.
            if (!setup.dicDocumentSetupApplicable.ContainsKey(document))
                setup.dicDocumentSetupApplicable.Add(document, new Dictionary<LANRERIADocumentSetupType, LANRERIADocumentSetup.DocumentSetupTypeProperty>());
            // Options are assigned by key, so a repeated document and option pair keeps only the
            // last row. The row's Value overrides the value built from Default.
            setup.dicDocumentSetupApplicable[document][(LANRERIADocumentSetupType)Enum.Parse(typeof(LANRERIADocumentSetupType), row["Option"].ToString())]
                = new LANRERIADocumentSetup.DocumentSetupTypeProperty(true, true, row["Default"].ToString()) { Value = row["Value"].ToString() };
        }
    }

    public static void Division(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        for (int load = 1; load <= 2; load++)
        {
            // The first pass reads the setup already held by the cluster. The second loads it
            // again directly, so the two sets of printed values can be compared.
            LANRERIACompanyDivisionSetup setup = load == 1 ? cluster.CompanyDivisionSetup
                : LANRERIACompanyDivisionSetup.GetCompanyDivisionSetup(DataDB, DivisionID, Guid.Empty, data, cluster);
            Console.WriteLine("load {0}: initialised {1}, branches {2}, base currency {3}, inventory GL {4}, sales GL {5}, purchase GL {6}, lookup {7}",
                load, setup.Initialized, setup.Basic.BranchCount, setup.Basic.BaseCurrencyID, setup.Inventory.InventoryGLSetting, setup.Inventory.SalesGLSetting,
                setup.Inventory.PurchaseGLSetting, string.Join(",", setup.Inventory.LookupPriority));
        }
        // Counts the recorded calls that start with this prefix.
        Console.WriteLine("{0} settings written", data.Calls.FindAll(call => call.StartsWith("SetData CommonData/LANRERIA_114")).Count);
    }

    public static void Cluster(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        // The call count is taken after the first session build, so the difference printed next
        // counts only the queries made by the refill.
        int queried = data.Calls.Count;
        // Passing the existing cluster as the first argument asks the library to fill that
        // cluster. ReferenceEquals then shows whether the same object came back.
        LANRERIAInfoCluster again = LANRERIAInfoCluster.CreateOrFillInfoCluster(cluster, CompanyDB, DataDB, CompanyID, DivisionID, UserID, LANRERIAServiceUserType.None, data);
        Console.WriteLine("company {0}, division {1}, user {2}; a second fill kept the cluster: {3}, queried again: {4}",
            again.CompanyInfo.Basic.Name, again.DivisionInfo.LoginDivisionID, again.UserInfo.Basic.Name, ReferenceEquals(again, cluster), data.Calls.Count - queried);
        foreach (var list in new[] { ("sales GL mappings", cluster.SalesGLMapping), ("purchase GL mappings", cluster.PurchaseGLMapping), ("items", cluster.ItemProperty),
            ("tax codes", cluster.TaxCode), ("branches and godowns", cluster.BranchGodownProperty), ("sub-parties", cluster.BusinessPartnersSub) })
            Console.WriteLine("{0}: {1}", list.Item1, list.Item2.Tables.Count == 0 ? 0 : list.Item2.Tables[0].Rows.Count);
        queried = data.Calls.Count;
        int items = cluster.ItemProperty.Tables[0].Rows.Count;
        cluster.ItemPropertyRemoveRow("77777777-7777-7777-7777-777777777772");
        Console.WriteLine("items cached again without a query: {0}; after removing one: {1}; added back: {2}",
            data.Calls.Count == queried, cluster.ItemProperty.Tables[0].Rows.Count, cluster.ItemPropertyAddRow("77777777-7777-7777-7777-777777777772")?["Name"]);
        // With no tag registered for SalesInvoiceRetail, ?. and ?? print "none registered" instead
        // of throwing.
        Console.WriteLine("tag of SalesInvoiceRetail: {0}", cluster.GetTagForObject(LANRERIAMenuMaster.SalesInvoiceRetail)?.SaleOrPurchase.ToString() ?? "none registered");
    }

    public static void Items(SqlServerStandIn data, string[] args)
    {
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        Guid shirt = new Guid("77777777-7777-7777-7777-777777777771"), party = new Guid("aaaaaaaa-0000-0000-0000-000000000001");
        // Covers three lookups besides the name: a whole row, a column that does not exist, and an
        // empty ID, which is checked only for null.
        Console.WriteLine("item {0}: {1}, unit {2}, unknown column '{3}', empty ID row {4}", shirt, LANRERIADataSetUtility.GetItemInfo(shirt, "Name", cluster),
            LANRERIADataSetUtility.GetItemInfo(shirt, cluster)["SalesUnitName"], LANRERIADataSetUtility.GetItemInfo(shirt, "NoSuchColumn", cluster), LANRERIADataSetUtility.GetItemInfo("", cluster) == null ? "null" : "found");
        DataSet bom = LANRERIADataSetUtility.GetCompositeChildItems(shirt, cluster, data);
        // Rows[0] requires the shirt's bill of materials to have at least one line. The fabric's
        // result is only tested for null.
        Console.WriteLine("bill of materials of the shirt: {0} line(s), first {1} x {2}; of the fabric (not composite): {3}", bom.Tables[0].Rows.Count, bom.Tables[0].Rows[0]["ItemID"], bom.Tables[0].Rows[0]["Quantity"],
            LANRERIADataSetUtility.GetCompositeChildItems(new Guid("77777777-7777-7777-7777-777777777772"), cluster, data) == null ? "null" : "rows");
        Console.WriteLine("party {0}: credit days {1}, GSTIN {2}, unknown column {3}", LANRERIADataSetUtility.GetPartyInfo(party, cluster, data)["Name"],
            LANRERIADataSetUtility.GetColumnValueParty(party, "CreditDays", cluster, data), LANRERIADataSetUtility.GetColumnValueParty(party, "GSTIN", cluster, data), LANRERIADataSetUtility.GetColumnValueParty(party, "NoSuchColumn", cluster, data) ?? "null");
        // The party's static data row is refreshed before the price and discount categories are
        // read from it.
        LANRERIADataSetUtility.UpdateStaticDataRow(party, cluster, data);
        // The third argument picks price (true, with no sub-party) or discount (false, with the
        // sub-party), as the label says.
        Console.WriteLine("price category (party based) {0}, discount category (sub-party based) {1}", LANRERIADataSetUtility.GetPriceDiscountCategoryID(party, Guid.Empty, true, cluster, data),
            LANRERIADataSetUtility.GetPriceDiscountCategoryID(party, new Guid("aaaaaaaa-0000-0000-0000-000000000011"), false, cluster, data));
        Console.WriteLine("ledger attribute index {0}", LANRERIADataSetUtility.GetLedgerAttributeIndex((LANRERIADocumentBased)0, cluster, data));
    }

    public static void ItemCache(SqlServerStandIn data, string[] args)
    {
        Guid garments = new Guid("33333333-3333-3333-3333-333333333334");
        // This division ID is used only by this job; its item cache is what gets tested.
        LANRERIAInfoCluster first = SessionContext(data, garments);
        Console.WriteLine("customisation {0}: {1} item(s) from the database", first.CompanyDivisionSetup.Basic.CustomizationFor, first.ItemProperty.Tables[0].Rows.Count);
        int queried = data.Calls.Count;
        LANRERIAInfoCluster next = SessionContext(data, garments);
        int items = next.ItemProperty.Tables[0].Rows.Count;
        Console.WriteLine("next session: {0} item(s), item query run again: {1}", items, data.Calls.Skip(queried).Any(call => call.Contains("ItemPropertyBrowse")));
        // Lists the files in the static folder whose names start with "IP_", then this division's
        // ID, then an underscore.
        foreach (string file in System.IO.Directory.GetFiles(LANRERIAResourceUtility.GetPath(LANRERIAPath.StaticFolder), "IP_" + garments + "_*"))
            Console.WriteLine("cache file " + System.IO.Path.GetFileName(file));
    }

    public static void Company(SqlServerStandIn data, string[] args)
    {
        // The first argument is parsed as a user GUID. new Guid throws FormatException on text
        // that is not a GUID.
        LANRERIACompanyInfo company = LANRERIACompanyInfo.GetCompanyInfo(CompanyDB, CompanyID, new Guid(Arg(args, 0, UserID.ToString())), data);
        Console.WriteLine(company == null ? "no company" : string.Format("{0} ({1}), database {2}, division applicable {3}, accounts {4:yyyy-MM-dd} to {5:yyyy-MM-dd}",
            company.Basic.Name, company.Basic.Alias, company.Basic.DBName, company.Basic.DivisionApplicable, company.Accounting.AcctPeriodFrom, company.Accounting.AcctPeriodTo));
    }

    public static void Login(SqlServerStandIn data, string[] args)
    {
        // The server date defaults to today. It is written as yyyy-MM-dd and read back with the
        // same exact format.
        DateTime serverDate = DateTime.ParseExact(Arg(args, 1, DateTime.Today.ToString("yyyy-MM-dd")), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        LANRERIAUserInfo user;
        LANRERIAUserLoginErrorType result = LANRERIAUserInfo.CheckUserValidity(CompanyDB, Arg(args, 0, "admin"), serverDate, data, out user);
        // User details are printed only when a user object came back, whatever result code was
        // returned.
        Console.WriteLine("login: " + result + (user == null ? "" : string.Format(", {0} ({1}), hours {2:HH:mm} to {3:HH:mm}, credit limit exceed {4} %",
            user.Basic.FullName, user.Basic.Email, user.Basic.TimeFrom, user.Basic.TimeTo, user.Authorization.AllowCreditLimitsExceed)));
    }

    public static void LockPeriods(SqlServerStandIn data, string[] args)
    {
        // The division info holds only its ID before lock periods are loaded into it.
        LANRERIADivisionInfo division = new LANRERIADivisionInfo { LoginDivisionID = DivisionID };
        division.LoadLockPeriodInCompany(CompanyDB, data);
        foreach (LANRERIAPeriod period in division.ListLockPeriod)
            Console.WriteLine("locked {0:yyyy-MM-dd} to {1:yyyy-MM-dd}", period.FromDate, period.ToDate);
        Console.WriteLine(division.ListLockPeriod.Count + " lock period(s)");
    }

    public static void Billing(SqlServerStandIn data, string[] args)
    {
        FCACompanyBillingSetup billing = FCACompanyBillingSetup.LoadCompanyBillingSetup(DataDB, DivisionID, data);
        // A null setup stops the job before any section is read.
        if (billing == null)
        {
            Console.WriteLine("billing setup not loaded");
            return;
        }
        // Six sections are printed, each with one line per charge and that charge's posting ledger
        // name.
        foreach (var document in new[] { ("Sales", billing.Sales), ("Purchase", billing.Purchase), ("ServiceIn", billing.ServiceIn), ("ServiceOut", billing.ServiceOut), ("POSSales", billing.POSSales), ("Transporter", billing.Transporter) })
            foreach (var charge in document.Item2)
                Console.WriteLine("{0} {1}: {2} {3} % {4}, ledger {5}", document.Item1, charge.Key, charge.Value.Description, charge.Value.DefaultRate, charge.Value.AddDeduct, charge.Value.PostingLedger.Ledger.name);
    }

    public static void DocOptions(SqlServerStandIn data, string[] args)
    {
        // A fresh setup filled only from the table, separate from any cluster, so only the rows of
        // the DocumentSetup table can be applicable.
        LANRERIADocumentSetup setup = new LANRERIADocumentSetup();
        FillDocumentOptions(setup, data);
        // The printed values for SalesOrderAmendment show whether this value was stored.
        setup.SetValue(LANRERIAMenuMaster.SalesOrderAmendment, LANRERIADocumentSetupType.User1, "ignored");
        // Three documents times three options gives nine lines.
        foreach (LANRERIAMenuMaster document in new[] { LANRERIAMenuMaster.SalesOrder, LANRERIAMenuMaster.SalesOrderAmendment, LANRERIAMenuMaster.PurchaseOrder })
            foreach (LANRERIADocumentSetupType option in new[] { LANRERIADocumentSetupType.User1, LANRERIADocumentSetupType.User2, LANRERIADocumentSetupType.DirectPrint })
                Console.WriteLine("{0} {1}: applicable {2}, value '{3}'", document, option, setup.IsApplicable(document, option), setup.GetValue(document, option));
    }

    public static void Holders(SqlServerStandIn data, string[] args)
    {
        // Each object gets a few values set before the clear. The prints after the clear show
        // which of those values remain.
        LANRERIAItemDataInput itemInput = new LANRERIAItemDataInput { ItemID = Guid.NewGuid(), Quantity = 5, ExciseType = 2 };
        LANRERIAItemData item = new LANRERIAItemData { ItemRate = 12.5, MRP = 20 };
        LANRERIADocumentDataInput documentInput = new LANRERIADocumentDataInput { PartyID = Guid.NewGuid(), ExciseType = 1 };
        LANRERIADocumentData document = new LANRERIADocumentData { ConversionRate = 1.5, CreditDays = 30 };
        // All four ClearData calls run before anything is printed.
        itemInput.ClearData(); item.ClearData(); documentInput.ClearData(); document.ClearData();
        Console.WriteLine("item input: item {0}, quantity {1}, excise type kept {2}, entry {3}", itemInput.ItemID, itemInput.Quantity, itemInput.ExciseType, itemInput.EntryType);
        Console.WriteLine("item data: rate {0}, MRP {1}", item.ItemRate, item.MRP);
        Console.WriteLine("document input: party {0}, date {1:yyyy-MM-dd}", documentInput.PartyID, documentInput.VoucherDate);
        Console.WriteLine("document data: conversion rate {0}, credit days {1}", document.ConversionRate, document.CreditDays);
    }
}
