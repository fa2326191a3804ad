using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;
using Name = CaltaNiaUtility.LANRERIADataReportParameterNameEnum;
using State = CaltaNiaUtility.LANRERIADataReportListStateEnum;

// The library keeps a report run and some caches in static fields, as the application does: the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

/// <summary>The company, user and division rows a session context needs, built in code, and the report runs of the report tests.</summary>
static class TestData
{
    public static readonly Guid Company = Guid.NewGuid(), User = Guid.NewGuid(), Division = Guid.NewGuid();

    /// <summary>The application's machines are day-first, and the library writes and reads dates so: the tests run under en-GB.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void DayFirst()
    {
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
    }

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

    /// <summary>A session context the caller has filled: company, division setup with its branch count, and number formats.</summary>
    public static LANRERIAInfoCluster Cluster(SqlServerStandIn data, int branchCount = 0)
    {
        LANRERIAInfoCluster cluster = new LANRERIAInfoCluster(data) { CompanyInfo = new LANRERIACompanyInfo(data) { Initialized = true } };
        cluster.CompanyInfo.Basic.DBName = "Data2026";
        cluster.CompanyDivisionSetup.Initialized = true;
        cluster.CompanyDivisionSetup.Basic.BranchCount = branchCount;
        cluster.CurrencyNumberInfo.Initialized = true;
        return cluster;
    }

    /// <summary>Adds a report's definition: its stored query and its row in the report catalog.</summary>
    public static void AddReport(SqlServerStandIn data, Guid reportID, string heading, string query, string select = "Select *")
    {
        data.AddTable("ReportDetail", new[] { "ReportID", "DataQuerySelectClause", "DataQuery", "QueryExecutionType", "WhereInColumn" }, new object[] { reportID.ToString(), select, query, 0, "" });
        data.AddTable("ObjectWiseReportName", new[] { "ID", "Heading", "IsLANRERIAPivot", "ViewClientType", "PrintUserName", "PrintDateTime" }, new object[] { reportID.ToString(), heading, 0, 0, 0, 0 });
    }

    /// <summary>A report parameter as the screen sends it: from a list of three, one item selected unless told otherwise.</summary>
    public static LANRERIADataReportParameterInfo P(Name name, string value = "", State state = State.Selected, int selected = 1, bool visible = true,
        LANRERIADataReportParamControlTypeEnum type = LANRERIADataReportParamControlTypeEnum.ComboItems)
    {
        return new LANRERIADataReportParameterInfo { Name = name, Value = value, ListState = state, SelectedItemCount = selected, ListItemCount = 3, Visible = visible, ControlType = type };
    }

    /// <summary>The data set of a report run through the entry point with the parameters as given (null where the run is refused).</summary>
    public static DataSet Generate(SqlServerStandIn data, LANRERIAMenuMaster menu, LANRERIAInfoCluster cluster, LANRERIADataReportParameters parameters, LANRERIADataReportUtility report = null)
    {
        StringWriter xml = new StringWriter();
        new XmlSerializer(typeof(LANRERIADataReportParameters)).Serialize(xml, parameters);
        int ledgerIndex = 0;
        return (report ?? new LANRERIADataReportUtility()).GenerateDataSetForDataReport(menu, cluster, xml.ToString(), "CompanyDB", "DataDB", data, ref ledgerIndex);
    }

    /// <summary>The first table of the report last defined in the stand-in, run as the report screen runs it: the parameters, then the user type and the report ID.</summary>
    public static DataTable RunReport(SqlServerStandIn data, LANRERIAMenuMaster menu, LANRERIAInfoCluster cluster, params LANRERIADataReportParameterInfo[] parameters)
    {
        DataTable reports = data.Tables.Tables["ReportDetail"];
        string reportID = reports.Rows[reports.Rows.Count - 1]["ReportID"].ToString();
        return Generate(data, menu, cluster, new LANRERIADataReportParameters { Parameters = parameters.Concat(new[] { P(Name.UserType, "0"), P(Name.ReportID, reportID) }).ToList() }).Tables[0];
    }
}
