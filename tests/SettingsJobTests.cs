/*
 * Exercises the session and setup loaders against SqlServerStandIn objects filled in code. Each
 * loader gets the data it needs, and each test checks the result. Most tests first build a row
 * that passes every check, then change one value at a time to break one check and assert the
 * outcome. The company and user IDs come from TestData, so they match the permission rows that
 * TestData.CompanyData writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;

public class SettingsJobTests
{
    /// <summary>
    /// Company and User are shared with TestData, so the PermittedCompany row it builds names this
    /// user. Division is new on each run.
    /// </summary>
    static readonly Guid Company = TestData.Company, User = TestData.User, Division = Guid.NewGuid();

    [Fact]
    public void CompanyJobReturnsTheFilledRecord()
    {
        LANRERIACompanyInfo company = LANRERIACompanyInfo.GetCompanyInfo("CompanyDB", Company, User, TestData.CompanyData());
        Assert.True(company.Initialized);
        Assert.Equal("Data2026", company.Basic.DBName);
        // The company row holds "1" for DivisionApplicable, and the loader is expected to turn
        // that into Yes.
        Assert.Equal(LANRERIAYesNo.Yes, company.Basic.DivisionApplicable);
        Assert.Equal(new DateTime(2026, 4, 1), company.Accounting.AcctPeriodFrom);
    }

    [Fact]
    public void CompanyChecksGiveNull()
    {
        // Each call breaks one check: an empty company ID, data with no tables, a blank DB name,
        // no DataBaseExists row, or no PermittedCompany row. Every one must give null.
        Assert.Null(LANRERIACompanyInfo.GetCompanyInfo("CompanyDB", Guid.Empty, User, TestData.CompanyData()));
        Assert.Null(LANRERIACompanyInfo.GetCompanyInfo("CompanyDB", Company, User, new SqlServerStandIn()));
        Assert.Null(LANRERIACompanyInfo.GetCompanyInfo("CompanyDB", Company, User, TestData.CompanyData(dbName: " ")));
        Assert.Null(LANRERIACompanyInfo.GetCompanyInfo("CompanyDB", Company, User, TestData.CompanyData(exists: false)));
        Assert.Null(LANRERIACompanyInfo.GetCompanyInfo("CompanyDB", Company, User, TestData.CompanyData(permitted: false)));
    }

    /// <summary>
    /// The defaults make a user who passes every login check, so a test overrides just the value
    /// for the check it wants to fail.
    /// </summary>
    static SqlServerStandIn UserData(string groupStatus = "1", string status = "1", string weekDays = "1111111", string toTime = "1900-01-01T23:59:59", string validUpto = "2099-12-31", string font = "Arial,9")
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("FCAGGetQueryTypeSubUserSelection",
            "ID UserName FullName UserGroupStatus Status WeekDays FromTime ToTime ValidUpto FontName AuthoritySetup".Split(' '),
            new object[] { User, "asha", "Asha Verma", groupStatus, status, weekDays, "1900-01-01T00:00:00", toTime, validUpto, font, "1|1|10|5|0|1|0|0|0|0|0|0" });
        // These columns are added after the row, so that row holds DBNull in each of them.
        // Tables[0] works only because the user table is the first one added.
        foreach (string column in "CellNo DefCompany EmailID UserGroupID ThemeID AutoLaunchUIID Password WebThemeID CreationDate PassExpDays MailThrough SMSThrough MailVia MailServerURL PortNo SSLRequired TimeOut SMSURL EmailPassword MailServer SMSServer".Split(' '))
            data.Tables.Tables[0].Columns.Add(column);
        return data;
    }

    [Fact]
    public void LoginJobReturnsTheProfile()
    {
        LANRERIAUserInfo user;
        Assert.Equal(LANRERIAUserLoginErrorType.None, LANRERIAUserInfo.CheckUserValidity("CompanyDB", "asha", DateTime.Today, UserData(), out user));
        Assert.Equal(User, user.Basic.ID);
        Assert.Equal("Asha Verma", user.Basic.FullName);
        // ToTime is stored with the date 1900-01-01, so only its time of day is compared.
        Assert.Equal(new TimeSpan(23, 59, 59), user.Basic.TimeTo.Value.TimeOfDay);
        Assert.Equal(10, user.Authorization.AllowCreditLimitsExceed);

        // A font that is not installed leaves the profile without one; the login still goes through.
        Assert.Equal(LANRERIAUserLoginErrorType.None, LANRERIAUserInfo.CheckUserValidity("CompanyDB", "asha", DateTime.Today, UserData(font: "No Such Font,9"), out user));
        Assert.Null(user.Basic.Font);
    }

    [Fact]
    public void LoginChecksStayInForce()
    {
        LANRERIAUserInfo user;
        // WeekDays holds one flag per day, indexed by DayOfWeek. On a Wednesday (index 3) this
        // gives "1110111", which closes only today.
        string closedToday = new string('1', 7).Remove((int)DateTime.Today.DayOfWeek, 1).Insert((int)DateTime.Today.DayOfWeek, "0");
        // Each entry pairs the error expected with data that breaks only that check. Empty data
        // means no user row is found at all.
        var cases = new Dictionary<LANRERIAUserLoginErrorType, SqlServerStandIn>
        {
            { LANRERIAUserLoginErrorType.IserNameOrPasswordError, new SqlServerStandIn() },
            { LANRERIAUserLoginErrorType.UserGroupInactive, UserData(groupStatus: "0") },
            { LANRERIAUserLoginErrorType.UserInactive, UserData(status: "0") },
            { LANRERIAUserLoginErrorType.UserWorkDayError, UserData(weekDays: closedToday) },
            { LANRERIAUserLoginErrorType.UserWorkTimeError, UserData(toTime: "1900-01-01T00:00:00") },
            { LANRERIAUserLoginErrorType.UserValidityError, UserData(validUpto: DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")) },
        };
        foreach (var expected in cases)
        {
            Assert.Equal(expected.Key, LANRERIAUserInfo.CheckUserValidity("CompanyDB", "asha", DateTime.Today, expected.Value, out user));
            // On every failure the out profile must come back null.
            Assert.Null(user);
        }
        // A blank user name is refused with the same error even when the data holds a valid row.
        Assert.Equal(LANRERIAUserLoginErrorType.IserNameOrPasswordError, LANRERIAUserInfo.CheckUserValidity("CompanyDB", " ", DateTime.Today, UserData(), out user));
    }

    [Fact]
    public void LockPeriodJobLoadsThePeriodsOfTheLoginDivision()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("GETLOCKPERIODINFO_725", new[] { "PeriodFrom", "PeriodTo" }, new object[] { "2026-04-01", "2026-06-30" });
        LANRERIADivisionInfo division = new LANRERIADivisionInfo { LoginDivisionID = Division };
        // With an empty company DB name the list stays empty.
        division.LoadLockPeriodInCompany("", data);
        Assert.Empty(division.ListLockPeriod);
        division.LoadLockPeriodInCompany("CompanyDB", data);
        Assert.Equal(new DateTime(2026, 6, 30), division.ListLockPeriod.Single().ToDate);
        // Single() shows that the run with the empty name recorded no call. The one recorded call
        // must carry the login division's ID.
        Assert.Contains(Division.ToString(), data.Calls.Single());
    }

    [Fact]
    public void BillingJobSplitsChargesByDocumentTypeAndRejectsDuplicates()
    {
        SqlServerStandIn data = new SqlServerStandIn();
        string[] columns = "Type CompIndex Description Component CompAlias ItemWise RoundOff RateDecimal DefRate LeveidOnPer Calculation AddDeduct QtyAmt InclusiveInRate SepLedger UserWiseChange GLID Ledger SLID SubLedger CapitalGoodsGLID CapitalGoodsGLName CapitalGoodsSLID CapitalGoodsSLName".Split(' ');
        // Only the type, component index and rate vary between rows. The fourteenth value, 1, sets
        // InclusiveInRate, and rate fills DefRate.
        DataRowMaker row = (type, index, rate) => new object[] { type, index, "Freight", "", "", 0, 0, 2, rate, 100, "", 0, 1, 1, 1, 0, Guid.Empty, "Freight", "", "", "", "", "", "" };
        // Both rows use component 1 but different document types, so each lands in its own
        // dictionary without a clash.
        data.AddTable("LoadAllBillingSetup", columns, row((int)LANRERIABillSetupDocumentType.Sales, 1, 2.5), row((int)LANRERIABillSetupDocumentType.Purchase, 1, 3));
        FCACompanyBillingSetup billing = FCACompanyBillingSetup.LoadCompanyBillingSetup("DataDB", Division, data);
        Assert.Equal(2.5, billing.Sales[(LANRERIAMiscCharges)1].DefaultRate);
        Assert.True(billing.Sales[(LANRERIAMiscCharges)1].InclusiveInRate);
        Assert.Equal(3, billing.Purchase[(LANRERIAMiscCharges)1].DefaultRate);

        // This adds another Sales row for component 1, and with that duplicate the whole load must
        // return null.
        data.AddTable("LoadAllBillingSetup", columns, row((int)LANRERIABillSetupDocumentType.Sales, 1, 4));
        Assert.Null(FCACompanyBillingSetup.LoadCompanyBillingSetup("DataDB", Division, data));
    }

    delegate object[] DataRowMaker(int type, int index, double rate);

    [Fact]
    public void DocumentOptionsReadRegisteredValuesDefaultsAndTheParentOfAnAmendment()
    {
        LANRERIADocumentSetup setup = new LANRERIADocumentSetup();
        // SalesOrder gets User1 registered with the value "Normal".
        setup.dicDocumentSetupApplicable[LANRERIAMenuMaster.SalesOrder] = new Dictionary<LANRERIADocumentSetupType, LANRERIADocumentSetup.DocumentSetupTypeProperty>
        {
            { LANRERIADocumentSetupType.User1, new LANRERIADocumentSetup.DocumentSetupTypeProperty(true, true, "Normal") },
        };
        Assert.Equal("Normal", setup.GetValue(LANRERIAMenuMaster.SalesOrder, LANRERIADocumentSetupType.User1));
        // A value set on the amendment is dropped. Reading from the amendment then gives the
        // parent SalesOrder's value, as the next line shows.
        setup.SetValue(LANRERIAMenuMaster.SalesOrderAmendment, LANRERIADocumentSetupType.User1, "ignored");
        setup.SetValue(LANRERIAMenuMaster.SalesOrder, LANRERIADocumentSetupType.User1, "Urgent");
        Assert.Equal("Urgent", setup.GetValue(LANRERIAMenuMaster.SalesOrderAmendment, LANRERIADocumentSetupType.User1));
        // An option type that was never registered reads as an empty string, and a menu with no
        // entry is not applicable.
        Assert.Equal("", setup.GetValue(LANRERIAMenuMaster.SalesOrder, LANRERIADocumentSetupType.User2));
        Assert.False(setup.IsApplicable(LANRERIAMenuMaster.PurchaseOrder, LANRERIADocumentSetupType.User1));
    }

    [Fact]
    public void HoldersClearWhatTheirCommentsSay()
    {
        LANRERIAItemDataInput input = new LANRERIAItemDataInput { ItemID = Guid.NewGuid(), Quantity = 5, ExciseType = 2 };
        LANRERIAItemData item = new LANRERIAItemData { ItemRate = 12.5 };
        LANRERIADocumentDataInput documentInput = new LANRERIADocumentDataInput { PartyID = Guid.NewGuid() };
        LANRERIADocumentData document = new LANRERIADocumentData { ConversionRate = 2, CreditDays = 30 };
        // ClearData resets most fields to zero or empty. ExciseType stays at 2, and VoucherDate is
        // reset to DBMinimumDate rather than to default(DateTime).
        input.ClearData(); item.ClearData(); documentInput.ClearData(); document.ClearData();
        Assert.Equal(Guid.Empty, input.ItemID);
        Assert.Equal(2, input.ExciseType);
        Assert.Equal(0, item.ItemRate);
        Assert.Equal(LANRERIAConvert.DBMinimumDate, documentInput.VoucherDate);
        Assert.Equal(0, document.CreditDays);
    }
}
