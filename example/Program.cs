// The caller's part: loads the SQL Server stand-in from a DataSet XML file, creates the library's
// classes the way the application does, runs one job and prints its result.
using System;
using System.Globalization;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;

static class Program
{
    static readonly string CompanyDB = "CompanyDB", DataDB = "DataDB";
    static readonly Guid CompanyID = new Guid("11111111-1111-1111-1111-111111111111");
    static readonly Guid UserID = new Guid("22222222-2222-2222-2222-222222222222");
    static readonly Guid DivisionID = new Guid("33333333-3333-3333-3333-333333333333");

    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: NorlaRexExample JOB DATA.xml [ARGS]");
            return 2;
        }
        SqlServerStandIn data = SqlServerStandIn.Load(args[1]);
        string arg = args.Length > 2 ? args[2] : null;
        switch (args[0])
        {
            case "company":
                LANRERIACompanyInfo company = LANRERIACompanyInfo.GetCompanyInfo(CompanyDB, CompanyID, arg == null ? UserID : new Guid(arg), data);
                Console.WriteLine(company == null ? "no company" : string.Format("{0} ({1}), database {2}, division applicable {3}, accounts {4:d} to {5:d}",
                    company.Basic.Name, company.Basic.Alias, company.Basic.DBName, company.Basic.DivisionApplicable, company.Accounting.AcctPeriodFrom, company.Accounting.AcctPeriodTo));
                break;
            case "login":
                DateTime serverDate = args.Length > 3 ? DateTime.ParseExact(args[3], "yyyy-MM-dd", CultureInfo.InvariantCulture) : DateTime.Today;
                LANRERIAUserInfo user;
                LANRERIAUserLoginErrorType result = LANRERIAUserInfo.CheckUserValidity(CompanyDB, arg ?? "admin", serverDate, data, out user);
                Console.WriteLine("login: " + result + (user == null ? "" : string.Format(", {0} ({1}), hours {2:t} to {3:t}, credit limit exceed {4} %",
                    user.Basic.FullName, user.Basic.Email, user.Basic.TimeFrom, user.Basic.TimeTo, user.Authorization.AllowCreditLimitsExceed)));
                break;
            case "lockperiods":
                LANRERIADivisionInfo division = new LANRERIADivisionInfo { LoginDivisionID = DivisionID };
                division.LoadLockPeriodInCompany(CompanyDB, data);
                foreach (LANRERIAPeriod period in division.ListLockPeriod)
                    Console.WriteLine("locked {0:yyyy-MM-dd} to {1:yyyy-MM-dd}", period.FromDate, period.ToDate);
                Console.WriteLine(division.ListLockPeriod.Count + " lock period(s)");
                break;
            case "billing":
                FCACompanyBillingSetup billing = FCACompanyBillingSetup.LoadCompanyBillingSetup(DataDB, DivisionID, data);
                if (billing == null)
                    Console.WriteLine("billing setup not loaded");
                else
                    foreach (var document in new[] { ("Sales", billing.Sales), ("Purchase", billing.Purchase), ("ServiceIn", billing.ServiceIn), ("ServiceOut", billing.ServiceOut), ("POSSales", billing.POSSales), ("Transporter", billing.Transporter) })
                        foreach (var charge in document.Item2)
                            Console.WriteLine("{0} {1}: {2} {3} % {4}, ledger {5}", document.Item1, charge.Key, charge.Value.Description, charge.Value.DefaultRate, charge.Value.AddDeduct, charge.Value.PostingLedger.Ledger.name);
                break;
            case "docoptions":
                LANRERIADocumentSetup setup = new LANRERIADocumentSetup();
                foreach (System.Data.DataRow row in data.Tables.Tables["DocumentSetup"].Rows)
                {
                    LANRERIAMenuMaster document = (LANRERIAMenuMaster)Enum.Parse(typeof(LANRERIAMenuMaster), row["Document"].ToString());
                    if (!setup.dicDocumentSetupApplicable.ContainsKey(document))
                        setup.dicDocumentSetupApplicable.Add(document, new System.Collections.Generic.Dictionary<LANRERIADocumentSetupType, LANRERIADocumentSetup.DocumentSetupTypeProperty>());
                    setup.dicDocumentSetupApplicable[document][(LANRERIADocumentSetupType)Enum.Parse(typeof(LANRERIADocumentSetupType), row["Option"].ToString())]
                        = new LANRERIADocumentSetup.DocumentSetupTypeProperty(true, true, row["Default"].ToString()) { Value = row["Value"].ToString() };
                }
                setup.SetValue(LANRERIAMenuMaster.SalesOrderAmendment, LANRERIADocumentSetupType.User1, "ignored");
                foreach (LANRERIAMenuMaster document in new[] { LANRERIAMenuMaster.SalesOrder, LANRERIAMenuMaster.SalesOrderAmendment, LANRERIAMenuMaster.PurchaseOrder })
                    foreach (LANRERIADocumentSetupType option in new[] { LANRERIADocumentSetupType.User1, LANRERIADocumentSetupType.User2, LANRERIADocumentSetupType.DirectPrint })
                        Console.WriteLine("{0} {1}: applicable {2}, value '{3}'", document, option, setup.IsApplicable(document, option), setup.GetValue(document, option));
                break;
            case "holders":
                LANRERIAItemDataInput itemInput = new LANRERIAItemDataInput { ItemID = Guid.NewGuid(), Quantity = 5, ExciseType = 2 };
                LANRERIAItemData item = new LANRERIAItemData { ItemRate = 12.5, MRP = 20 };
                LANRERIADocumentDataInput documentInput = new LANRERIADocumentDataInput { PartyID = Guid.NewGuid(), ExciseType = 1 };
                LANRERIADocumentData document2 = new LANRERIADocumentData { ConversionRate = 1.5, CreditDays = 30 };
                itemInput.ClearData(); item.ClearData(); documentInput.ClearData(); document2.ClearData();
                Console.WriteLine("item input: item {0}, quantity {1}, excise type kept {2}, entry {3}", itemInput.ItemID, itemInput.Quantity, itemInput.ExciseType, itemInput.EntryType);
                Console.WriteLine("item data: rate {0}, MRP {1}", item.ItemRate, item.MRP);
                Console.WriteLine("document input: party {0}, date {1:yyyy-MM-dd}", documentInput.PartyID, documentInput.VoucherDate);
                Console.WriteLine("document data: conversion rate {0}, credit days {1}", document2.ConversionRate, document2.CreditDays);
                break;
            default:
                Console.WriteLine("unknown job " + args[0]);
                return 2;
        }
        Console.WriteLine("-- calls the stand-in received:");
        data.Calls.ForEach(call => Console.WriteLine("   " + call));
        return 0;
    }
}
