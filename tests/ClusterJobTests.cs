/*
 * Checks the session cluster built over a SqlServerStandIn. The tests cover how the cluster
 * migrates and reads back the division setup, keeps one instance, loads its cached lists once with
 * their filters, answers the data-set lookups, and writes and reuses a per-user item property
 * file. Each test adds tables to its data, calls Cluster with the shared company, division and
 * user, and then checks the cluster's values and the Calls log. Each Calls entry lists the call's
 * parameters, so a Guid or a filter text inside an entry shows what was asked or written.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;
using Xunit;

public class ClusterJobTests
{
    static readonly Guid Division = TestData.Division;

    /// <summary>
    /// Builds a new cluster, since the null first argument gives CreateOrFillInfoCluster no cluster
    /// to fill. The company and data database names, company, division and user are the shared test
    /// values.
    /// </summary>
    static LANRERIAInfoCluster Cluster(SqlServerStandIn data)
    {
        return LANRERIAInfoCluster.CreateOrFillInfoCluster(null, "CompanyDB", "DataDB", TestData.Company, Division, TestData.User, LANRERIAServiceUserType.None, data);
    }

    [Fact]
    public void DivisionSetupMigratesTheOldRowsAndReadsBackWhatItWrote()
    {
        SqlServerStandIn data = TestData.SessionData();
        // The route row sends the LANRERIA_114_DivisionFixValue subtype to ConCompanyConfig, so
        // the setup reads and writes the same table.
        data.AddTable("StandInRoute", new string[0], new object[] { "LANRERIA_114_DivisionFixValue", "ConCompanyConfig" });
        data.AddTable("MstDivision", new[] { "ID", "Name", "StateISID" }, new object[] { Division, "Textiles", 3 });
        // An old-form row for the login division whose value is pipe-separated; its fourth field,
        // ItemWise, is expected to come back as the inventory GL setting.
        data.AddTable("ConCompanyConfig", new string[0], new object[] { (int)LANRERIACompanyGenralSetupType.Division, (int)LANRERIACompanyGenralSetupSubType.inventory, "0|0|0|" + (int)LANRERIALedgerMappingBasedOn.ItemWise, "", Division, 0 });

        LANRERIAInfoCluster cluster = Cluster(data);
        Assert.True(cluster.CompanyDivisionSetup.Initialized);
        Assert.Equal(LANRERIALedgerMappingBasedOn.ItemWise, cluster.CompanyDivisionSetup.Inventory.InventoryGLSetting);
        // The migration is expected to make four writes. The count is kept so the second read
        // below can show it adds none.
        int written = data.Calls.Count(call => call.StartsWith("SetData CommonData/LANRERIA_114"));
        Assert.Equal(4, written);

        // Reading the setup again from the migrated rows must give the same setting without a
        // further LANRERIA_114 write.
        LANRERIACompanyDivisionSetup again = LANRERIACompanyDivisionSetup.GetCompanyDivisionSetup("DataDB", Division, Guid.Empty, data, cluster);
        Assert.Equal(LANRERIALedgerMappingBasedOn.ItemWise, again.Inventory.InventoryGLSetting);
        Assert.Equal(written, data.Calls.Count(call => call.StartsWith("SetData CommonData/LANRERIA_114")));
    }

    [Fact]
    public void DivisionSetupMigrationLeavesTheRowsOfOtherDivisionsAlone()
    {
        SqlServerStandIn data = TestData.SessionData();
        Guid other = Guid.NewGuid();
        data.AddTable("StandInRoute", new string[0], new object[] { "LANRERIA_114_DivisionFixValue", "ConCompanyConfig" });
        data.AddTable("MstDivision", new[] { "ID", "Name", "StateISID" }, new object[] { Division, "Textiles", 3 }, new object[] { other, "Garments", 3 });
        // The first row is in the old form and belongs to the login division. The second already
        // holds an inventory_GLSetting value, for the other division.
        data.AddTable("ConCompanyConfig", new string[0], new object[] { (int)LANRERIACompanyGenralSetupType.Division, (int)LANRERIACompanyGenralSetupSubType.inventory, "0|0|0|" + (int)LANRERIALedgerMappingBasedOn.ItemWise, "", Division, 0 },
            new object[] { 100, (int)LANRERIACompanyDivisionSetupType.inventory_GLSetting, (int)LANRERIALedgerMappingBasedOn.Item, "inventory_GLSetting", other, 0 });

        Cluster(data);
        // Writes must name the login division's Guid and never the other division's, so only the
        // login division's rows are migrated.
        Assert.Contains(data.Calls, call => call.StartsWith("SetData") && call.Contains(Division.ToString()));
        Assert.DoesNotContain(data.Calls, call => call.StartsWith("SetData") && call.Contains(other.ToString()));
    }

    [Fact]
    public void ClusterKeepsWhatIsInitialisedAndItsLoginDivision()
    {
        SqlServerStandIn data = TestData.SessionData();
        LANRERIAInfoCluster cluster = Cluster(data);
        int calls = data.Calls.Count;
        // Handing the existing cluster back returns that same instance, and the unchanged call
        // count shows that nothing is read again.
        Assert.Same(cluster, LANRERIAInfoCluster.CreateOrFillInfoCluster(cluster, "CompanyDB", "DataDB", TestData.Company, Division, TestData.User, LANRERIAServiceUserType.None, data));
        Assert.Equal(calls, data.Calls.Count);
        Assert.Equal(Division, cluster.DivisionInfo.LoginDivisionID);
        Assert.True(cluster.CurrencyNumberInfo.Initialized);
    }

    [Fact]
    public void CachedListsLoadOnceWithTheDivisionAndItemGroupFilters()
    {
        // The session data sets the sales GL setting to DivisionWiseItemGroup for this test.
        SqlServerStandIn data = TestData.SessionData((LANRERIACompanyDivisionSetupType.inventory_SalesGLSetting, (int)LANRERIALedgerMappingBasedOn.DivisionWiseItemGroup));
        data.AddTable("ItemGLMappingBrowse", new[] { "Type", "ItemID", "GLName" }, new object[] { (int)LANRERIADefaultLedger.Sales, Guid.NewGuid(), "Sales" }, new object[] { (int)LANRERIADefaultLedger.Purchases, Guid.NewGuid(), "Purchase" });
        LANRERIAInfoCluster cluster = Cluster(data);
        // The user ID is set before SalesGLMapping is first read, so the query's MapUserData
        // filter carries this user.
        cluster.UserInfo.Basic.ID = TestData.User;

        // Only the Sales row comes back from the two mapping rows.
        Assert.Equal("Sales", cluster.SalesGLMapping.Tables[0].Rows.Cast<DataRow>().Single()["GLName"]);
        // Two reads give the same instance, and the single ItemGLMappingBrowse call below shows
        // the list was loaded once and then kept.
        Assert.Same(cluster.SalesGLMapping, cluster.SalesGLMapping);
        string query = data.Calls.Single(call => call.Contains("ItemGLMappingBrowse"));
        Assert.Contains("Type = " + (int)LANRERIAMappingType.DivisionVsItemGL + " And ID2 = '" + Division + "'", query);
        Assert.Contains("MapUserData Where UserID = '" + TestData.User + "'", query);

        // Reading ItemProperty is enough to trigger its load; the logged query must leave out
        // inactive items.
        cluster.ItemProperty.ToString();
        Assert.Contains("ISNULL(MstItem.Inactive, 0) = 0", data.Calls.Single(call => call.Contains("ItemPropertyBrowse")));
        Assert.Null(cluster.GetTagForObject(LANRERIAMenuMaster.SalesOrder));
    }

    [Fact]
    public void DataSetUtilityFindsItemsPartiesAndBillsOfMaterial()
    {
        SqlServerStandIn data = TestData.SessionData();
        Guid shirt = Guid.NewGuid(), fabric = Guid.NewGuid(), party = Guid.NewGuid(), subParty = Guid.NewGuid();
        data.AddTable("ItemPropertyBrowse", new[] { "ID", "Name", "CompositeItem" }, new object[] { shirt, "Shirt", 1 }, new object[] { fabric, "Fabric", 0 });
        data.AddTable("MstItemBillOfMaterial", new[] { "MasterType", "FinItemID", "ItemID", "Quantity" }, new object[] { (int)LANRERIAMenuMaster.MasterItemBOM, shirt, fabric, 1.8 });
        data.AddTable("GetBusinessPartner", new[] { "ID", "CreditDays", "PriceCategoryBasedOn", "PriceCategoryID", "DiscountCategoryBasedOn", "DiscountCategoryID" }, new object[] { party, 30, 0, Guid.Empty, 1, Guid.Empty });
        data.AddTable("SubPartyBrowse", new[] { "ID", "DiscountCategoryID" }, new object[] { subParty, shirt });
        LANRERIAInfoCluster cluster = Cluster(data);

        // An unknown column gives an empty string rather than null, while an empty item ID gives
        // null.
        Assert.Equal("Shirt", LANRERIADataSetUtility.GetItemInfo(shirt, "Name", cluster));
        Assert.Equal("", LANRERIADataSetUtility.GetItemInfo(shirt, "NoSuchColumn", cluster));
        Assert.Null(LANRERIADataSetUtility.GetItemInfo("", cluster));
        // Shirt is marked CompositeItem 1, so its bill of material yields Fabric. Fabric is marked
        // 0, so it yields null.
        Assert.Equal(fabric, LANRERIAConvert.ToGuid(LANRERIADataSetUtility.GetCompositeChildItems(shirt, cluster, data).Tables[0].Rows[0]["ItemID"]));
        Assert.Null(LANRERIADataSetUtility.GetCompositeChildItems(fabric, cluster, data));

        Assert.Equal(30, LANRERIAConvert.ToInt32(LANRERIADataSetUtility.GetColumnValueParty(party, "CreditDays", cluster, data)));
        Assert.Null(LANRERIADataSetUtility.GetColumnValueParty(Guid.Empty, "CreditDays", cluster, data));
        // With a sub-party, the category comes from the sub-party's row, which holds the shirt
        // Guid here. Without one, the party's own value, Guid.Empty, is returned.
        Assert.Equal(shirt, LANRERIADataSetUtility.GetPriceDiscountCategoryID(party, subParty, false, cluster, data));
        Assert.Equal(Guid.Empty, LANRERIADataSetUtility.GetPriceDiscountCategoryID(party, Guid.Empty, false, cluster, data));
        Assert.Equal(0, LANRERIADataSetUtility.GetLedgerAttributeIndex((LANRERIADocumentBased)0, cluster, data));
    }

    [Fact]
    public void ItemPropertyCacheFileIsWrittenAfterALoadAndReadByTheNextCluster()
    {
        SqlServerStandIn data = TestData.SessionData();
        data.AddTable("LANRERIA_685_CompanyOrderConfig", new[] { "configValue" }, new object[] { (int)LANRERIACustomizationFor.RALLETRO });
        data.AddTable("ItemPropertyBrowse", new[] { "ID", "Name" }, new object[] { Guid.NewGuid(), "Shirt" });
        // Each call builds a new cluster for the given user. After the rows are cleared, a later
        // call can therefore only find them through the file the first load wrote.
        Func<Guid, DataTable> items = user => { LANRERIAInfoCluster cluster = Cluster(data); cluster.UserInfo.Basic.ID = user; return cluster.ItemProperty.Tables[0]; };
        Assert.Equal(1, items(TestData.User).Rows.Count);
        // The cache file name joins the division, the user and today's date written as dd_MM_yyyy.
        string file = Path.Combine(LANRERIAResourceUtility.GetPath(LANRERIAPath.StaticFolder), "IP_" + Division + "_" + TestData.User + "_" + DateTime.Now.ToString("dd_MM_yyyy") + ".txt");
        Assert.True(File.Exists(file));

        // With the source rows gone, the same user still reads Shirt from the file. Another user
        // has no file and gets no rows.
        data.Tables.Tables["ItemPropertyBrowse"].Rows.Clear();
        Assert.Equal("Shirt", items(TestData.User).Rows[0]["Name"]);
        Assert.Equal(0, items(Guid.NewGuid()).Rows.Count);
        File.Delete(file);
    }
}
