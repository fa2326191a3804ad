using System;
using CaltaNiaUtility;
using Xunit;

// The library keeps a report run and some caches in static fields, as the application does: the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The company, user and division rows a session context needs, built in code.</summary>
static class TestData
{
    public static readonly Guid Company = Guid.NewGuid(), User = Guid.NewGuid(), Division = Guid.NewGuid();

    public static SqlServerStandIn CompanyData(string dbName = "Data2026", bool exists = true, bool permitted = true)
    {
        SqlServerStandIn data = new SqlServerStandIn();
        data.AddTable("COMPANY_DETAILS_OWN", new[] { "DBName", "CompanyName", "DivisionApplicable", "AccountingPeriodFrom" }, new object[] { dbName, "Norla", "1", "2026-04-01" });
        foreach (string column in "PrnHeader Alias Address1 Address2 Address3 LCountry CityName CountryName StateName CountryID StateID PIN PhoneNo HomePage Email FaxNo BookPerFrom BookPerTo AccountingPeriodTo PermissionPerFrom PermissionPerTo ReportFrom ReportTo BusiNature CST EcoActCode PANAssessOfficer PANCircle PAN PANWard SerNature SerTaxNo TAN TDSPerson TIN VAT CustomGreenCard CustomLicNo CustomSecBondNo CustomWHLicNo ECC CEComm CEDivision Jurisdiction MftCode CERange CERegNo ESINo EstCode PFNo".Split(' '))
            data.Tables.Tables["COMPANY_DETAILS_OWN"].Columns.Add(column);
        if (exists)
            data.AddTable("DataBaseExists", new[] { "Name" }, new object[] { dbName });
        if (permitted)
            data.AddTable("PermittedCompany", new[] { "UserID" }, new object[] { User });
        return data;
    }

    /// <summary>A company whose division setup is already in the new form, with the given settings.</summary>
    public static SqlServerStandIn SessionData(params (LANRERIACompanyDivisionSetupType setting, object value)[] settings)
    {
        SqlServerStandIn data = CompanyData();
        data.AddTable("StandInRoute", new[] { "Subtype", "Table" }, new object[] { "LANRERIA_630_CompanyConfiguration", "ConCompanyConfig" });
        data.AddTable("ConCompanyConfig", new[] { "Type", "Subtype", "LANRERIAValue", "Name", "DivisionID", "BranchCount" });
        foreach (var setting in settings)
            data.AddTable("ConCompanyConfig", new string[0], new object[] { 100, (int)setting.setting, setting.value, setting.setting.ToString(), Division, 1 });
        return data;
    }
}
