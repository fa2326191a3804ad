/*
 * Holds one session's company, division, user and setup objects, along with DataSets for item, GL
 * mapping, tax, currency, unit, branch and party data, each queried through IFCAUtilityDataAccess
 * on first read. CreateOrFillInfoCluster builds an instance or completes one. It records the
 * company database name and login division, then loads company info, then division setup, then
 * currency number info. That last step reads CurrencyInfo and ItemUnitInfo, so CompanyInfo must
 * already be in place. Each DataSet property is filtered by CompanyInfo,
 * DivisionInfo.LoginDivisionID and UserInfo.Basic.ID as they stand at first read, and the result
 * is kept until the property's setter replaces it. For one customization, item properties are also
 * cached in a daily JSON file per division and user.
 */
using CaltaNiaUtility;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using LANRERIAGetQueryType = CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType;
using LANRERIAGetQuerySubType = CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType;

namespace NorlaRex
{
    public class LANRERIAInfoCluster
    {

        #region declarations

        /// <summary>
        /// CompanyInfo starts null, unlike the setup objects below. Every lazy DataSet property
        /// except StringConversion reads CompanyInfo.Basic.DBName, so CompanyInfo must be assigned
        /// before any of them is read.
        /// </summary>
        public LANRERIACompanyInfo CompanyInfo;
        /// <summary>
        /// Created empty so that CreateOrFillInfoCluster can read its General.ConsolidationCurrency
        /// on the first fill, before the loaded setup replaces it.
        /// </summary>
        public LANRERIACompanyDivisionSetup CompanyDivisionSetup = new LANRERIACompanyDivisionSetup();
        public LANRERIAUserInfo UserInfo = new LANRERIAUserInfo();
        public LANRERIAUserDataRights UserDataRights = new LANRERIAUserDataRights();
        public LANRERIADocumentSetup DocumentSetup = new LANRERIADocumentSetup();
        public LANRERIADocumentItemProperty DocumentItemProperty = new LANRERIADocumentItemProperty();
        public LANRERIADivisionInfo DivisionInfo = new LANRERIADivisionInfo();
        public LANRERIACompanyBillingSetup CompanyBillingSetup = new LANRERIACompanyBillingSetup();
        public LANRERIACompanyPayrollSetup CompanyPayrollSetup = new LANRERIACompanyPayrollSetup();
        public LANRERIACurrencyNumberInfo CurrencyNumberInfo = new LANRERIACurrencyNumberInfo();

        /// <summary>
        /// The data access object every lazy property queries through. It is set only by the public
        /// constructor.
        /// </summary>
        private IFCAUtilityDataAccess m_iUtilityDataAccess;
        /// <summary>
        /// Each m_ DataSet below stays null until its property first loads it. If the query itself
        /// returns null, the field stays null and the next get queries again.
        /// </summary>
        private DataSet m_SalesGLMapping;
        private DataSet m_PurchaseGLMapping;
        private DataSet m_ServiceInGLMapping;
        private DataSet m_ServiceOutGLMapping;
        private DataSet m_InventoryGLMapping;
        private DataSet m_COGsGLMapping;
        /// <summary>
        /// This field is public, so callers can read or replace the cached item properties without
        /// going through the ItemProperty getter or its file cache.
        /// </summary>
        public DataSet m_ItemProperty;
        private DataSet m_TaxCode;
        private DataSet m_CurrencyInfo;
        private DataSet m_ItemUnitInfo;
        private DataSet m_BPSub;
        private DataSet m_BranchGodownProperty;
        private DataSet m_StringConversion = null;
        /// <summary>
        /// Lookup from menu master to tag, read by GetTagForObject.
        /// </summary>
        public Dictionary<LANRERIAMenuMaster, LANRERIAItemTag> DictionaryMenuItem = new Dictionary<LANRERIAMenuMaster, LANRERIAItemTag>();
        public DataSet m_PayRollPostingGL;

        public Dictionary<Guid, DataRow> dicStaticDatasetParty = new Dictionary<Guid, DataRow>();
        #endregion
        /// <summary>
        /// Parameterless construction is private. Outside callers must use CreateOrFillInfoCluster
        /// or the constructor that takes a data access object.
        /// </summary>
        private LANRERIAInfoCluster()
        {
        }

        /// <summary>
        /// Returns the given cluster completed, or a new one when it is null. CompanyDBName and the
        /// login division are overwritten on every call. CompanyInfo, CompanyDivisionSetup and
        /// CurrencyNumberInfo are loaded only when missing or not Initialized, so repeat calls
        /// reuse them. The three loads run in dependency order.
        /// </summary>
        public static LANRERIAInfoCluster CreateOrFillInfoCluster(LANRERIAInfoCluster partiallyFilledInfoCluster, string strCompanyDBName, string strDataDBName, Guid companyID, Guid divisionID, Guid userID, LANRERIAServiceUserType userType, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            if (partiallyFilledInfoCluster == null)
            {
                // Only a new cluster stores iUtilityDataAccess for its lazy queries. An existing
                // cluster keeps its own stored object, while the loaders below use the argument.
                partiallyFilledInfoCluster = new LANRERIAInfoCluster(iUtilityDataAccess);
            }

            // Set before anything loads, so StringConversion, which queries by CompanyDBName, can
            // load even when CompanyInfo cannot.
            partiallyFilledInfoCluster.CompanyDBName = strCompanyDBName;
            // Changing the login division here does not clear DataSets already cached on this
            // instance. They keep the rows filtered for the division in effect when they were
            // first read, until their setters are given null.
            partiallyFilledInfoCluster.DivisionInfo.LoginDivisionID = divisionID;

            if (partiallyFilledInfoCluster.CompanyInfo == null || !partiallyFilledInfoCluster.CompanyInfo.Initialized)
            {
                // Company info comes from the database named by strCompanyDBName, while the
                // division setup below comes from strDataDBName.
                partiallyFilledInfoCluster.CompanyInfo = LANRERIACompanyInfo.GetCompanyInfo(strCompanyDBName, companyID, userID, iUtilityDataAccess);
            }

            if (partiallyFilledInfoCluster.CompanyDivisionSetup == null || !partiallyFilledInfoCluster.CompanyDivisionSetup.Initialized)
            {
                // The consolidation currency passed in is read from the setup object being
                // replaced; on a fresh cluster that is the default-constructed one. The cluster
                // itself is passed too, so the loader can read from it.
                partiallyFilledInfoCluster.CompanyDivisionSetup = LANRERIACompanyDivisionSetup.GetCompanyDivisionSetup(strDataDBName, divisionID, partiallyFilledInfoCluster.CompanyDivisionSetup.General.ConsolidationCurrency, iUtilityDataAccess, partiallyFilledInfoCluster);
            }

            if (partiallyFilledInfoCluster.CurrencyNumberInfo == null || !partiallyFilledInfoCluster.CurrencyNumberInfo.Initialized)
            {
                // Reading CurrencyInfo and ItemUnitInfo here runs their first queries if they are
                // not yet cached. Both use CompanyInfo's DBName, which is why company info is
                // loaded first.
                partiallyFilledInfoCluster.CurrencyNumberInfo = LANRERIACurrencyNumberInfo.GetCurrencyNumberInfo(partiallyFilledInfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID, partiallyFilledInfoCluster.CurrencyInfo, partiallyFilledInfoCluster.ItemUnitInfo);
            }
            return partiallyFilledInfoCluster;
        }

        public LANRERIAInfoCluster(IFCAUtilityDataAccess iUtilityDataAccess)
        {
            this.m_iUtilityDataAccess = iUtilityDataAccess;
        }

        /// <summary>
        /// Set on every CreateOrFillInfoCluster call. In this class only StringConversion reads it.
        /// </summary>
        public string CompanyDBName { get;set;}

        /// <summary>
        /// Sales GL mappings, taken from MapItemGL rows of the Sales ledger type and loaded once.
        /// The WHERE fragment is built in three layers, each starting with " And " so it can be
        /// appended to the browse query's own conditions: division restriction, then user
        /// item-group rights, then ledger type. The other five GL mapping properties repeat this
        /// pattern with their own setting and ledger type.
        /// </summary>
        public DataSet SalesGLMapping
        {
            get
            {
                if (m_SalesGLMapping == null)
                {
                    string strItemConditionalWhere = string.Empty;
                    
                    // The sales setting in the division's inventory setup decides which
                    // restrictions apply.
                    LANRERIALedgerMappingBasedOn lanreRiaLedgerMappingBasedOn = this.CompanyDivisionSetup.Inventory.SalesGLSetting;

                    // Only item-wise mapping settings get the division and user filters. Any other
                    // setting filters by ledger type alone.
                    if (LANRERIAConvert.IsItemWiseGLMapping(lanreRiaLedgerMappingBasedOn))
                    {
                        if (this.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.Yes)
                        {
                            // Division-wise settings match items through DivisionVsItemGL
                            // mappings, and plain item-wise settings through DivisionVsItem
                            // mappings. A setting in neither list adds no division filter, even
                            // when divisions apply.
                            if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemMaster || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemSubGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemType)
                            {
                                // Guids are written into the SQL as quoted text in their standard
                                // hyphenated form.
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItemGL.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                            else if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemGroupWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemMasterWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemTypeWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemSubGroupWise)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItem.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                        }

                        // An item counts as allowed when the user has a rights row for its group.
                        // The group is taken from MstItemSubGroup.GroupID when that is not null,
                        // otherwise from MstItemGroup.ID.
                        strItemConditionalWhere += " And Exists (Select ID From MapUserData Where UserID = '" + this.UserInfo.Basic.ID + "' And Type = " + LANRERIAUserVsAllowedMaster.ItemGroup.GetHashCode() + " And MapMasterID = (Case When MstItemSubGroup.GroupID IS NOT NULL then MstItemSubGroup.GroupID Else MstItemGroup.ID End) )";
                    }

                    // The enum's numeric value is written into the SQL text. Renumbering
                    // LANRERIADefaultLedger would change which rows every stored mapping matches.
                    strItemConditionalWhere += " And MapItemGL.Type = " + LANRERIADefaultLedger.Sales.GetHashCode();

                    // Queries the database named in CompanyInfo, not CompanyDBName. The fragment
                    // is never empty, because the ledger-type filter is always appended.
                    m_SalesGLMapping = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.ItemGLMappingBrowse, this.CompanyInfo.Basic.DBName, strItemConditionalWhere);
                }
                return m_SalesGLMapping;
            }
            // Assigning null discards the cache, so the next get rebuilds the filter and queries
            // again. Any other value is returned as is. The other setters in this class behave the
            // same way.
            set
            {
                m_SalesGLMapping = value;
            }
        }

        /// <summary>
        /// Built the same way as SalesGLMapping, driven by PurchaseGLSetting.
        /// </summary>
        public DataSet PurchaseGLMapping
        {
            get
            {
                if (m_PurchaseGLMapping == null)
                {
                    string strItemConditionalWhere = string.Empty;

                    LANRERIALedgerMappingBasedOn lanreRiaLedgerMappingBasedOn = this.CompanyDivisionSetup.Inventory.PurchaseGLSetting;

                    if (LANRERIAConvert.IsItemWiseGLMapping(lanreRiaLedgerMappingBasedOn))
                    {
                        if (this.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.Yes)
                        {
                            if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemMaster || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemSubGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemType)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItemGL.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                            else if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemGroupWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemMasterWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemTypeWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemSubGroupWise)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItem.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                        }

                        strItemConditionalWhere += " And Exists (Select ID From MapUserData Where UserID = '" + this.UserInfo.Basic.ID + "' And Type = " + LANRERIAUserVsAllowedMaster.ItemGroup.GetHashCode() + " And MapMasterID = (Case When MstItemSubGroup.GroupID IS NOT NULL then MstItemSubGroup.GroupID Else MstItemGroup.ID End) )";
                    }

                    // Only this ledger-type value differs from SalesGLMapping's final filter. The
                    // rest of the fragment is built identically.
                    strItemConditionalWhere += " And MapItemGL.Type = " + LANRERIADefaultLedger.Purchases.GetHashCode();

                    m_PurchaseGLMapping = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.ItemGLMappingBrowse, this.CompanyInfo.Basic.DBName, strItemConditionalWhere);
                }
                return m_PurchaseGLMapping;
            }
            set
            {
                m_PurchaseGLMapping = value;
            }
        }

        /// <summary>
        /// Built the same way as SalesGLMapping, driven by ServiceInwardGLSetting and limited to
        /// the ServicePurchases ledger type.
        /// </summary>
        public DataSet ServiceInGLMapping
        {
            get
            {
                if (m_ServiceInGLMapping == null)
                {
                    string strItemConditionalWhere = string.Empty;

                    LANRERIALedgerMappingBasedOn lanreRiaLedgerMappingBasedOn = this.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;

                    if (LANRERIAConvert.IsItemWiseGLMapping(lanreRiaLedgerMappingBasedOn))
                    {
                        if (this.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.Yes)
                        {
                            if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemMaster || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemSubGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemType)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItemGL.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                            else if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemGroupWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemMasterWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemTypeWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemSubGroupWise)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItem.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                        }
                        strItemConditionalWhere += " And Exists (Select ID From MapUserData Where UserID = '" + this.UserInfo.Basic.ID + "' And Type = " + LANRERIAUserVsAllowedMaster.ItemGroup.GetHashCode() + " And MapMasterID = (Case When MstItemSubGroup.GroupID IS NOT NULL then MstItemSubGroup.GroupID Else MstItemGroup.ID End) )";
                    }

                    strItemConditionalWhere += " And MapItemGL.Type = " + LANRERIADefaultLedger.ServicePurchases.GetHashCode();

                    m_ServiceInGLMapping = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.ItemGLMappingBrowse, this.CompanyInfo.Basic.DBName, strItemConditionalWhere);
                }
                return m_ServiceInGLMapping;
            }
            set
            {
                m_ServiceInGLMapping = value;
            }
        }

        /// <summary>
        /// Built the same way as SalesGLMapping, driven by ServiceOutwardGLSetting and limited to
        /// the ServiceSales ledger type.
        /// </summary>
        public DataSet ServiceOutGLMapping
        {
            get
            {
                if (m_ServiceOutGLMapping == null)
                {
                    string strItemConditionalWhere = string.Empty;

                    LANRERIALedgerMappingBasedOn lanreRiaLedgerMappingBasedOn = this.CompanyDivisionSetup.Inventory.ServiceOutwardGLSetting;

                    if (LANRERIAConvert.IsItemWiseGLMapping(lanreRiaLedgerMappingBasedOn))
                    {
                        if (this.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.Yes)
                        {
                            if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemMaster || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemSubGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemType)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItemGL.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                            else if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemGroupWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemMasterWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemTypeWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemSubGroupWise)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItem.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                        }

                        strItemConditionalWhere += " And Exists (Select ID From MapUserData Where UserID = '" + this.UserInfo.Basic.ID + "' And Type = " + LANRERIAUserVsAllowedMaster.ItemGroup.GetHashCode() + " And MapMasterID = (Case When MstItemSubGroup.GroupID IS NOT NULL then MstItemSubGroup.GroupID Else MstItemGroup.ID End) )";
                    }

                    strItemConditionalWhere += " And MapItemGL.Type = " + LANRERIADefaultLedger.ServiceSales.GetHashCode();

                    m_ServiceOutGLMapping = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.ItemGLMappingBrowse, this.CompanyInfo.Basic.DBName, strItemConditionalWhere);
                }
                return m_ServiceOutGLMapping;
            }
            set
            {
                m_ServiceOutGLMapping = value;
            }
        }

        /// <summary>
        /// Built the same way as SalesGLMapping, driven by InventoryGLSetting and limited to the
        /// Inventory ledger type.
        /// </summary>
        public DataSet InventoryGLMapping
        {
            get
            {
                if (m_InventoryGLMapping == null)
                {
                    string strItemConditionalWhere = string.Empty;

                    LANRERIALedgerMappingBasedOn lanreRiaLedgerMappingBasedOn = this.CompanyDivisionSetup.Inventory.InventoryGLSetting;

                    if (LANRERIAConvert.IsItemWiseGLMapping(lanreRiaLedgerMappingBasedOn))
                    {
                        if (this.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.Yes)
                        {
                            if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemMaster || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemSubGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemType)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItemGL.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                            else if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemGroupWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemMasterWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemTypeWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemSubGroupWise)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItem.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                        }

                        strItemConditionalWhere += " And Exists (Select ID From MapUserData Where UserID = '" + this.UserInfo.Basic.ID + "' And Type = " + LANRERIAUserVsAllowedMaster.ItemGroup.GetHashCode() + " And MapMasterID = (Case When MstItemSubGroup.GroupID IS NOT NULL then MstItemSubGroup.GroupID Else MstItemGroup.ID End) )";
                    }

                    strItemConditionalWhere += " And MapItemGL.Type = " + LANRERIADefaultLedger.Inventory.GetHashCode();

                    m_InventoryGLMapping = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.ItemGLMappingBrowse, this.CompanyInfo.Basic.DBName, strItemConditionalWhere);
                }
                return m_InventoryGLMapping;
            }
            set
            {
                m_InventoryGLMapping = value;
            }
        }

        /// <summary>
        /// Built the same way as SalesGLMapping, driven by COGsGLSetting and limited to the COGS
        /// ledger type.
        /// </summary>
        public DataSet COGsGLMapping
        {
            get
            {
                if (m_COGsGLMapping == null)
                {
                    string strItemConditionalWhere = string.Empty;

                    LANRERIALedgerMappingBasedOn lanreRiaLedgerMappingBasedOn = this.CompanyDivisionSetup.Inventory.COGsGLSetting;

                    if (LANRERIAConvert.IsItemWiseGLMapping(lanreRiaLedgerMappingBasedOn))
                    {
                        if (this.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.Yes)
                        {
                            if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemMaster || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemSubGroup || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.DivisionWiseItemType)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItemGL.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                            else if (lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemGroupWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemMasterWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemTypeWise || lanreRiaLedgerMappingBasedOn == LANRERIALedgerMappingBasedOn.ItemSubGroupWise)
                            {
                                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItem.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MapItemGL.ItemID ) ";
                            }
                        }

                        strItemConditionalWhere += " And Exists (Select ID From MapUserData Where UserID = '" + this.UserInfo.Basic.ID + "' And Type = " + LANRERIAUserVsAllowedMaster.ItemGroup.GetHashCode() + " And MapMasterID = (Case When MstItemSubGroup.GroupID IS NOT NULL then MstItemSubGroup.GroupID Else MstItemGroup.ID End) )";
                    }

                    strItemConditionalWhere += " And MapItemGL.Type = " + LANRERIADefaultLedger.COGS.GetHashCode();

                    m_COGsGLMapping = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.ItemGLMappingBrowse, this.CompanyInfo.Basic.DBName, strItemConditionalWhere);
                }
                return m_COGsGLMapping;
            }
            set
            {
                m_COGsGLMapping = value;
            }
        }

        /// <summary>
        /// Removes the item's row from the first table of ItemProperty, matching the ID column
        /// against the string form of ItemID. Nothing happens when no row matches. Reading
        /// ItemProperty loads it first if needed, so a removal can trigger the full query or file
        /// read.
        /// </summary>
        public void ItemPropertyRemoveRow(object ItemID)
        {
            DataRow drItemProperty = LANRERIAApplicationMethod.GetRow(this.ItemProperty, "ID", LANRERIAConvert.ToString(ItemID));
            if (drItemProperty != null)
            {
                this.ItemProperty.Tables[0].Rows.Remove(drItemProperty);
            }
        }

        /// <summary>
        /// Reloads one item from the database and puts it into the cached ItemProperty table,
        /// replacing any existing row for it. Returns the new row, or null when ItemID is not a
        /// valid GUID or the query gives no usable data.
        /// </summary>
        public DataRow ItemPropertyAddRow(object ItemID)
        {
            if (!LANRERIAValidateData.IsValidGUID(ItemID))
            {
                return null;
            }

            string strItemConditionalWhere = string.Empty;

            // Unlike the ItemProperty getter, this query has no user item-group rights filter and
            // no Inactive filter. An item left out of the full load can still be added here if it
            // belongs to the division.
            if (this.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.Yes)
            {
                strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItem.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MstItem.ID) ";
            }
            strItemConditionalWhere += " And MstItem.ID = '" + LANRERIAConvert.ToGuid(ItemID)  + "'";

            DataSet dsData = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.ItemPropertyBrowse, this.CompanyInfo.Basic.DBName, strItemConditionalWhere);

            if (!LANRERIAValidateData.IsNotValidDataSet(dsData))
            {
                // Removing first keeps at most one row per ID in the cached table.
                this.ItemPropertyRemoveRow(ItemID);
                DataRow drNewRow = this.ItemProperty.Tables[0].NewRow();
                // Copying ItemArray assumes the single-item query returns the same columns, in the
                // same order, as the cached table. Only the first result row is used.
                drNewRow.ItemArray = dsData.Tables[0].Rows[0].ItemArray;
                // The change stays in memory; the daily cache file is not rewritten here.
                this.ItemProperty.Tables[0].Rows.Add(drNewRow);
                return drNewRow;
            }
            return null;
        }

        /// <summary>
        /// Item properties visible to this division and user, loaded once. For the RALLETRO
        /// customisation, a daily file cache is checked before the database is queried.
        /// </summary>
        public DataSet ItemProperty
        {
            get
            {
                // On a cache miss under the RALLETRO customization, today's file is tried first.
                // Otherwise, or when the file yields nothing, the database is queried.
                if (m_ItemProperty == null)
                {
                    if (CompanyDivisionSetup.Basic.CustomizationFor == LANRERIACustomizationFor.RALLETRO)
                    {
                        // The file is keyed by division, user and date, so each user reads only
                        // rows filtered by their own rights.
                        m_ItemProperty = GetStaticFromFile(LANRERIAMenuMaster.ItemProperty, this.DivisionInfo.LoginDivisionID);

                        // A null result means no file, a blank file, or a table the validator
                        // rejects. In each case the code falls through to the database query.
                        if (m_ItemProperty != null)
                        {
                            return m_ItemProperty;
                        }
                    }
                    string strItemConditionalWhere = string.Empty;

                    if (this.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.Yes)
                    {
                        strItemConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.DivisionVsItem.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' And ID1 = MstItem.ID) ";
                    }
                    // This rights check uses MstItemGroup.ID directly, not the subgroup's group as
                    // the GL mapping filters do.
                    strItemConditionalWhere += " And Exists (Select ID From MapUserData Where UserID = '" + this.UserInfo.Basic.ID + "' And Type = " + LANRERIAUserVsAllowedMaster.ItemGroup.GetHashCode() + " And MapMasterID = MstItemGroup.ID)";
                    // Items whose Inactive is null are treated as active.
                    strItemConditionalWhere += " And ISNULL(MstItem.Inactive, 0) = 0 ";
                    m_ItemProperty = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.ItemPropertyBrowse, this.CompanyInfo.Basic.DBName, strItemConditionalWhere);

                    if (CompanyDivisionSetup.Basic.CustomizationFor == LANRERIACustomizationFor.RALLETRO)
                    {
                        // The database result is written back so that a later cluster for the same
                        // division and user can read the file on the same day.
                        SetStaticToFile(LANRERIAMenuMaster.ItemProperty, this.DivisionInfo.LoginDivisionID, m_ItemProperty);
                    }
                }
                return m_ItemProperty;
            }
            set
            {
                m_ItemProperty = value;
            }
        }

        /// <summary>
        /// Reads the cached item property table from today's file. The name has the form
        /// IP_&lt;division id&gt;_&lt;user id&gt;_dd_MM_yyyy.txt and uses the local date, so the file in use
        /// changes at local midnight. Any other master type returns null.
        /// </summary>
        private DataSet GetStaticFromFile(LANRERIAMenuMaster MasterType, Guid DivisionID)
        {
            // The folder comes from the resource utility and is joined to the file name with a
            // backslash.
            string strFilePath = LANRERIAResourceUtility.GetPath(LANRERIAPath.StaticFolder) + "\\";

            if (MasterType == LANRERIAMenuMaster.ItemProperty)
            {
                strFilePath = strFilePath + "IP_" + DivisionID + "_" + this.UserInfo.Basic.ID + "_" + System.DateTime.Now.ToString("dd_MM_yyyy") + ".txt";
            }
            else
            {
                return null;
            }

            // Files from earlier days never match, because the date is part of the name.
            // SetStaticToFile removes them on its next write.
            if (!File.Exists(strFilePath))
            {
                return null;
            }

            string jsonText = File.ReadAllText(strFilePath);
            if (string.IsNullOrWhiteSpace(jsonText))
            {
                return null;
            }

            DataTable dt = LANRERIAConvert.JsonToDataTable(jsonText);

            if (LANRERIAValidateData.IsNotValidDataTable(dt))
            {
                return null;
            }

            // The table is wrapped in a new DataSet so callers get the same Tables[0] shape that
            // the database query returns.
            return new DataSet { Tables = { dt.Copy() } };
        }

        /// <summary>
        /// Writes the first table of ds as JSON to today's cache file for this division and the
        /// current user. When ds fails validation or the master type is not ItemProperty, nothing
        /// is written and no old files are deleted.
        /// </summary>
        private void SetStaticToFile(LANRERIAMenuMaster MasterType, Guid DivisionID, DataSet ds)
        {
            if (LANRERIAValidateData.IsNotValidDataSet(ds))
            {
                return;
            }

            string strFolderPath = LANRERIAResourceUtility.GetPath(LANRERIAPath.StaticFolder);
            string strFileName = "";

            if (MasterType == LANRERIAMenuMaster.ItemProperty)
            {
                strFileName = "IP_" + DivisionID + "_" + this.UserInfo.Basic.ID + "_";
            }
            else
            {
                return;
            }

            // Before writing, every file in the folder whose name starts with IP_<division id>_<user id>_ is
            // deleted, including today's. At most one cache file per division and user is left afterwards.
            string[] strFiles = Directory.GetFiles(strFolderPath);

            // Guids are written in their fixed-length hyphenated form, so the prefix
            // IP_<division>_<user>_ cannot match another division's or user's file.
            if (strFiles != null && strFiles.Length > 0)
            {
                foreach (string FileName in strFiles)
                {
                    // Directory.GetFiles returns full paths. Stripping the folder and the
                    // backslash leaves the bare file name for the prefix test.
                    if (FileName.Replace(strFolderPath + "\\", "").StartsWith(strFileName))
                    {
                        File.Delete(FileName);
                    }
                }
            }

            // Only Tables[0] is serialized; any other tables in ds are not saved.
            File.WriteAllText(strFolderPath + "\\" +  strFileName + System.DateTime.Now.ToString("dd_MM_yyyy") + ".txt", LANRERIAConvert.DataTableToJSon(ds.Tables[0]));
        }

        /// <summary>
        /// Loads default rows for the login division from DefDivisionBrowse once, and keeps them
        /// until the setter replaces them.
        /// </summary>
        public DataSet PayrollPostingGL
        {
            get
            {
                if (m_PayRollPostingGL == null)
                {
                    m_PayRollPostingGL = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Data, LANRERIAGetQuerySubType.DefDivisionBrowse, this.CompanyInfo.Basic.DBName, this.DivisionInfo.LoginDivisionID);
                }
                return m_PayRollPostingGL;
            }
            set
            {
                m_PayRollPostingGL = value;
            }
        }

        public DataSet TaxCode
        {
            get
            {
                if (m_TaxCode == null)
                {
                    // The tax code query receives the login division and an empty extra filter.
                    m_TaxCode = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.TaxCodeBrowse, this.CompanyInfo.Basic.DBName, this.DivisionInfo.LoginDivisionID, string.Empty);
                }
                return m_TaxCode;
            }
            set
            {
                m_TaxCode = value;
            }
        }

        public DataSet CurrencyInfo
        {
            get
            {
                if (m_CurrencyInfo == null)
                {
                    // Also read by CreateOrFillInfoCluster when building CurrencyNumberInfo, so it
                    // is usually loaded during setup.
                    m_CurrencyInfo = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.CurrencyInfoBrowse, this.CompanyInfo.Basic.DBName, string.Empty);
                }
                return m_CurrencyInfo;
            }
            set
            {
                m_CurrencyInfo = value;
            }
        }

        public DataSet ItemUnitInfo
        {
            get
            {
                if (m_ItemUnitInfo == null)
                {
                    // Likewise read during CreateOrFillInfoCluster. This query takes no filter
                    // argument.
                    m_ItemUnitInfo = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.ItemUnitConversionBrowse, this.CompanyInfo.Basic.DBName);
                }
                return m_ItemUnitInfo;
            }
            set
            {
                m_ItemUnitInfo = value;
            }
        }

        public DataSet BranchGodownProperty
        {
            get
            {
                if (m_BranchGodownProperty == null)
                {
                    // Loaded with an empty condition string, so there is no division or user
                    // restriction.
                    m_BranchGodownProperty = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.BranchGodownPropertyBrowse, this.CompanyInfo.Basic.DBName, string.Empty);
                }
                return m_BranchGodownProperty;
            }
            set
            {
                m_BranchGodownProperty = value;
            }
        }

        /// <summary>
        /// Sub-parties, restricted to the login division through PartyType mappings only when
        /// divisions apply. No user rights filter is added.
        /// </summary>
        public DataSet BusinessPartnersSub
        {
            get
            {
                if (m_BPSub == null)
                {
                    string strSubPartyConditionalWhere = string.Empty;

                    if (this.CompanyInfo.Basic.DivisionApplicable == LANRERIAYesNo.Yes)
                    {
                        strSubPartyConditionalWhere += " And Exists (Select ID From MapCommon Where Type = " + LANRERIAMappingType.PartyType.GetHashCode() + " And ID2 = '" + this.DivisionInfo.LoginDivisionID + "' and ID1 = MstSubParty.ID) ";
                    }

                    m_BPSub = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.SubPartyBrowse, this.CompanyInfo.Basic.DBName, strSubPartyConditionalWhere);
                }

                return m_BPSub;
            }
            set
            {
                m_BPSub = value;
            }
        }

        /// <summary>
        /// Looks up the tag for a menu master, returning null instead of throwing when the key is
        /// absent.
        /// </summary>
        public LANRERIAItemTag GetTagForObject(LANRERIAMenuMaster menumaster)
        {
            if (!DictionaryMenuItem.ContainsKey(menumaster))
            {
                return null;
            }
            return DictionaryMenuItem[menumaster];
        }


        /// <summary>
        /// Uses CompanyDBName rather than CompanyInfo.Basic.DBName, so it can load before
        /// CompanyInfo exists, but only after CompanyDBName is set. The filter argument passed is
        /// null.
        /// </summary>
        public DataSet StringConversion
        {
            get
            {
                if (m_StringConversion == null)
                {
                    m_StringConversion = m_iUtilityDataAccess.GetData(LANRERIAGetQueryType.Inventory, LANRERIAGetQuerySubType.StringConversionBrowse, CompanyDBName, null);
                }
                return m_StringConversion;
            }
            set
            {
                m_StringConversion = value;
            }
        }
    }
}
