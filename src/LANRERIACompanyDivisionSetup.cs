/*
 * Loads one division's settings into a single object made of nested groups, after first converting
 * older packed storage into one row per setting. GetCompanyDivisionSetup calls
 * SaveCompanyDivisionSetupInVerticalStructure before anything else. That method reads the
 * pipe-delimited Division and Migration records of ConCompanyConfig, maps each slot position to a
 * LANRERIACompanyDivisionSetupType key through AddInDic, and writes those keys as Type 100 rows
 * for the division. GetCompanyDivisionSetup then reads the Type 100 rows back and casts each value
 * into its property in Basic, Taxation, Inventory, RealEstate, Garment, AlignBooksIntegration or
 * General, or applies fixed defaults when the division has no rows. It finishes by loading default
 * ledgers, the server date and the order-config customization, filling the key-ratio code table
 * and setting Initialized.
 */
using System;
using System.Collections.Generic;
using CaltaNiaUtility;
using System.Data;

namespace NorlaRex
{
    /// <summary>
    /// Holds one division's settings in seven group fields: Basic, Taxation, Inventory, RealEstate,
    /// Garment, AlignBooksIntegration and General. Field initializers create each group, so a new
    /// instance has no null group unless a caller replaces one, since the fields are public.
    /// Instances filled from storage come from GetCompanyDivisionSetup. An instance built with new
    /// has only CLR default values inside its groups, and null lists in Inventory.
    /// </summary>
    public class LANRERIACompanyDivisionSetup : IFCAUtilityData
    {
        /// <summary>
        /// Set to true only as the last step of GetCompanyDivisionSetup, after every query there
        /// has returned without throwing. It stays false on an instance built with new that never
        /// went through that method.
        /// </summary>
        public bool Initialized
        {
            get;
            set;
        }

        /// <summary>
        /// Adds one setting to the migration dictionary, and the first write for a key wins. A
        /// second value for a key already present is dropped and only logged as an error naming the
        /// key, so a duplicate never throws and never overwrites. For example, adding
        /// basicInformation_UseLogDisplay with "1" and then with "0" keeps "1", and one Type 100
        /// row holding "1" is written later.
        /// </summary>
        static void AddInDic(Dictionary<LANRERIACompanyDivisionSetupType, string> dicSetup, LANRERIACompanyDivisionSetupType Key, string Value)
        {
            if (dicSetup.ContainsKey(Key) == false)
            {
                dicSetup.Add(Key, Value);
            }
            else
            {
                // Logging instead of throwing keeps the migration of the division going. The
                // caller gets no return value or exception telling it that a value was discarded.
                LANRERIAMessageLogger.LogMessage("AddInDic", "Key: " + Key.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Basic-tab settings. Most properties come from the packed basicInformation record through
        /// their own Type 100 rows. Three do not: CustomizationFor comes from the order config in
        /// the company database, BranchCount from a column of the first Type 100 row, and
        /// BaseCurrencyName from a currency lookup keyed by BaseCurrencyID.
        /// </summary>
        public class BasicInfo
        {
            /// <summary>
            /// Packed basicInformation slot 0; Yes in the no-rows defaults. Like every
            /// LANRERIAYesNo flag here, the stored text is converted to an int and cast to the
            /// enum. A C# enum cast does not check the range, so a number outside the enum is kept
            /// without error.
            /// </summary>
            public LANRERIAYesNo UseLogDisplay
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 1; None in the no-rows defaults.
            /// </summary>
            public LANRERIAManageDocumentHistory ManageDocumentHistory
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 2; No in the no-rows defaults.
            /// </summary>
            public LANRERIAYesNo MultiLanguage
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 3; General in the no-rows defaults.
            /// </summary>
            public LANRERIABusinessVertical BusinessVertical
            {
                get;
                set;
            }

            /// <summary>
            /// Never read from the Type 100 rows. GetCompanyDivisionSetup sets it from the first
            /// Order-type row of the company database's order config, overriding the General
            /// default. When stored rows exist but there is no order config, it keeps the enum's
            /// zero value.
            /// </summary>
            public LANRERIACustomizationFor CustomizationFor
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 4; Disable in the no-rows defaults. RevenueBudget uses
            /// the same enum but comes from slot 12, not from the slot that follows.
            /// </summary>
            public LANRERIABudgetConfiguration ExpenseBudget
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 12, which comes after ManagePartyReconciliation;
            /// Disable in the no-rows defaults.
            /// </summary>
            public LANRERIABudgetConfiguration RevenueBudget
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 5; No in the no-rows defaults.
            /// </summary>
            public LANRERIAYesNo PostUnAuthorizedFinancial
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 6, but only a valid GUID is kept. A missing or invalid
            /// slot is replaced by the ConsolidationCurrency argument, both during migration and
            /// again during the read, so a division without its own currency takes the caller's.
            /// Guid.Empty in the no-rows defaults.
            /// </summary>
            public Guid BaseCurrencyID
            {
                get;
                set;
            }

            /// <summary>
            /// Not a stored setting. It is read from the BranchCount column of the first Type 100
            /// row, so the row query is expected to return that column on its rows. It is 0 in the
            /// no-rows defaults.
            /// </summary>
            public int BranchCount
            {
                get;
                set;
            }

            /// <summary>
            /// Name of the currency whose ID equals BaseCurrencyID, taken from the company currency
            /// list. It is set only when that lookup finds a row. Otherwise it keeps its earlier
            /// value: String.Empty in the no-rows defaults, and null when stored rows exist.
            /// </summary>
            public string BaseCurrencyName
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 7; None in the no-rows defaults.
            /// </summary>
            public LANRERIAPartyCreditDaysCheckingBasedOn PartyCreditDaysCheckingBasedOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 8; No in the no-rows defaults.
            /// </summary>
            public LANRERIAYesNo BankReceiptPaymentAsJournal
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 9; No in the no-rows defaults.
            /// </summary>
            public LANRERIAYesNo SalesTeamReportingRequired
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 10; None in the no-rows defaults.
            /// </summary>
            public LANRERIAPartyAdvanceControlThroughOrder PartyAdvanceControlThroughOrder
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 11; No in the no-rows defaults.
            /// </summary>
            public LANRERIAYesNo ManagePartyReconciliation
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 13; No in the no-rows defaults.
            /// </summary>
            public LANRERIAYesNo UseRollingMillProduction
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 14. UseLCVendor follows in slot 15. Both are No in the
            /// no-rows defaults.
            /// </summary>
            public LANRERIAYesNo UseLCCustomer
            {
                get;
                set;
            }

            public LANRERIAYesNo UseLCVendor
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 17, which comes after the discount template flag in
            /// slot 16; NotAvaliable in the no-rows defaults.
            /// </summary>
            public LANRERIAVehicleGateEntry VehicleGateEntry
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 18, the last basicInformation slot the migration reads;
            /// Interim in the no-rows defaults.
            /// </summary>
            public LANRERIABankReconciallationOption BankReconciallationOption
            {
                get;
                set;
            }

            /// <summary>
            /// Packed basicInformation slot 16, placed before VehicleGateEntry even though it is
            /// declared after it; No in the no-rows defaults.
            /// </summary>
            public LANRERIAYesNo TemplateBasedDiscountStructureInSales
            {
                get;
                set;
            }

            /// <summary>
            /// Maps short text codes to FCAKRAComponent values. GetCompanyDivisionSetup rebuilds it
            /// at the end of every load from a fixed list in code, never from storage.
            /// </summary>
            public Dictionary<string, FCAKRAComponent> dicKeyRatioComponent = new Dictionary<string, FCAKRAComponent>();
        }

        /// <summary>
        /// Taxation and excise settings kept in one group. The taxation_ keys come from the packed
        /// taxation record and the excise_ keys from the packed excise record. The excise record
        /// also feeds one taxation_ key, SwachBharatCessComponent.
        /// </summary>
        public class TaxationInfo
        {
            /// <summary>
            /// Packed taxation slot 2. Slot 0 of the taxation record is never read, so the taxation
            /// mapping starts at slot 1 with SurchargeApplicable.
            /// </summary>
            public LANRERIATaxMappingBasedOn SalesTaxCodeMappingBasedOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed taxation slot 3.
            /// </summary>
            public LANRERIATaxMappingBasedOn PurchaseTaxCodeMappingBasedOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed taxation slot 7. ServiceOutTaxCodeMappingBasedOn is slot 8. Neither is set by
            /// the no-rows defaults, so both keep the enum's zero value there.
            /// </summary>
            public LANRERIATaxMappingBasedOn ServiceInTaxCodeMappingBasedOn
            {
                get;
                set;
            }

            public LANRERIATaxMappingBasedOn ServiceOutTaxCodeMappingBasedOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed taxation slot 9, the last taxation slot the migration reads.
            /// </summary>
            public LANRERIATaxMappingBasedOn POSSalesTaxCodeMappingBasedOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed taxation slot 4. ReduceRateByTaxRateInPurchase is slot 5.
            /// </summary>
            public LANRERIAReduceRate ReduceRateByTaxRateInSales
            {
                get;
                set;
            }

            /// <summary>
            /// Packed taxation slot 6, kept as a plain int without an enum cast. The no-rows
            /// defaults do not set it, so it is 0 there.
            /// </summary>
            public int AdditionalTaxRateComponent
            {
                get;
                set;
            }

            public LANRERIAReduceRate ReduceRateByTaxRateInPurchase
            {
                get;
                set;
            }

            /// <summary>
            /// Packed taxation slot 1, the first taxation slot read; No in the no-rows defaults.
            /// </summary>
            public LANRERIAYesNo SurchargeApplicable
            {
                get;
                set;
            }

            /// <summary>
            /// Packed excise slot 5. Its purchase counterpart is excise slot 6. Both default to
            /// None.
            /// </summary>
            public LANRERIAReduceRate ReduceRateByExciseRateInSales
            {
                get;
                set;
            }

            public LANRERIAReduceRate ReduceRateByExciseRateInPurchase
            {
                get;
                set;
            }

            /// <summary>
            /// Packed excise slot 7, stored under the taxation_SwachBharatCessComponent key. The
            /// read switch handles that same key, so the value reaches this property. Plain int, 0
            /// by default.
            /// </summary>
            public int SwachBharatCessComponent
            {
                get;
                set;
            }

            /// <summary>
            /// Packed excise slot 8, stored under excise_KrishiVikasCessComponent. Plain int, 0 by
            /// default.
            /// </summary>
            public int KrishiVikasCessComponent
            {
                get;
                set;
            }

            /// <summary>
            /// Packed excise slot 9, the last excise slot read; FourPlace in the no-rows defaults.
            /// </summary>
            public LANRERIARoundOFF TDSRoundOff
            {
                get;
                set;
            }

            /// <summary>
            /// Packed excise slot 4; No in the no-rows defaults.
            /// </summary>
            public LANRERIAYesNo TCSTaxApplicable
            {
                get;
                set;
            }

            /// <summary>
            /// Packed excise slot 0. ExiceType is excise slot 1, with None by default.
            /// </summary>
            public LANRERIAYesNo ExiceApplicable
            {
                get;
                set;
            }

            public LANRERIAExciseType ExiceType
            {
                get;
                set;
            }

            public LANRERIADocMovement ExiceItemWise
            {
                get;
                set;
            }

            /// <summary>
            /// Packed excise slot 2. ServiceTaxApplicable follows in slot 3. Both are No by
            /// default.
            /// </summary>
            public LANRERIAYesNo TDSApplicable
            {
                get;
                set;
            }

            public LANRERIAYesNo ServiceTaxApplicable
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Garment settings from the packed garment record. Slots 0 to 4 hold UseKNP,
        /// GenerateMultiDetailUPC, StyleDetailAtComponentLevel, UseLayerCard and
        /// BuyerOrderBasedStock, in that order.
        /// </summary>
        public class GarmentInfo
        {
            public LANRERIAYesNo UseKNP
            {
                get;
                set;
            }

            public LANRERIAYesNo GenerateMultiDetailUPC
            {
                get;
                set;
            }

            public LANRERIAYesNo StyleDetailAtComponentLevel
            {
                get;
                set;
            }

            public LANRERIAYesNo UseLayerCard
            {
                get;
                set;
            }

            /// <summary>
            /// Yes in the no-rows defaults, and also when its stored value is blank or whitespace.
            /// So an empty slot 4 in the packed garment record reads back as Yes. When the division
            /// has stored rows but none for this key, it keeps the enum's zero value.
            /// </summary>
            public LANRERIAYesNo BuyerOrderBasedStock
            {
                get;
                set;
            }
        }

        public class RealEstateInfo
        {
            public double ServiceTaxSpecialRate_Area
            {
                get;
                set;
            }

            public double ServiceTaxSpecialRate_Amount
            {
                get;
                set;
            }

            public double VATSpecialRate_Area
            {
                get;
                set;
            }

            public double VATSpecialRate_Amount
            {
                get;
                set;
            }

            /// <summary>
            /// Packed realEstate slot 4; No by default.
            /// </summary>
            public LANRERIAYesNo PostFinancialOnDue
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Inventory settings from the packed inventory record. It is the longest record, mapping
        /// positions 0 to 55 with gaps at 21, 22, 27, 35 and 38. The four list properties start
        /// null on construction. GetCompanyDivisionSetup allocates them before applying defaults or
        /// rows, because the read switch calls Clear and Add on them.
        /// </summary>
        public class InventoryInfo
        {
            /// <summary>
            /// Packed inventory slot 0; ItemLevel by default.
            /// </summary>
            public LANRERIAInventoryLevel InventoryLevel
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 1, stored as one comma-separated string of numbers and split
            /// on commas when read. Each piece is cast to LANRERIALookupPriority, in order. For
            /// example, "2,1" yields two entries in that order. The default is the single entry
            /// ItemCode.
            /// </summary>
            public List<LANRERIALookupPriority> LookupPriority
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 45, stored and read the same way as LookupPriority. The
            /// default is the single entry None.
            /// </summary>
            public List<LANRERIAPartyLookupPriority> PartyLookupPriority
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 34. It is split on '#' when read and kept as strings. An empty
            /// stored value yields one empty entry, because String.Split returns at least one
            /// element. It is an empty list by default.
            /// </summary>
            public List<string> ItemBalanceDisplayConfig
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 2, stored under the key inventory_useUPC; No by default.
            /// </summary>
            public LANRERIAYesNo UseUPC
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 4. StockChecking uses the same enum and comes from slot 17.
            /// Both are None by default.
            /// </summary>
            public LANRERIAConsolidationLevel StockCosting
            {
                get;
                set;
            }

            public LANRERIAConsolidationLevel StockChecking
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 33; None by default.
            /// </summary>
            public LANRERIAStockCheckingItemLevel StockCheckingItemLevel
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 3, stored under inventory_GLSetting. The other GL settings use
            /// slots 5 (sales), 11 (purchase), 16 (COGS), 24 (service inward) and 25 (service
            /// outward). All six default to Item.
            /// </summary>
            public LANRERIALedgerMappingBasedOn InventoryGLSetting
            {
                get;
                set;
            }

            public LANRERIALedgerMappingBasedOn COGsGLSetting
            {
                get;
                set;
            }

            public LANRERIALedgerMappingBasedOn ServiceInwardGLSetting
            {
                get;
                set;
            }

            public LANRERIALedgerMappingBasedOn ServiceOutwardGLSetting
            {
                get;
                set;
            }

            public LANRERIALedgerMappingBasedOn SalesGLSetting
            {
                get;
                set;
            }

            public LANRERIALedgerMappingBasedOn PurchaseGLSetting
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 12. OutwardRateOn is slot 13. Both are None by default.
            /// </summary>
            public LANRERIARateItemLevelOn InwardRateOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 14, under the key inventory_ServiceInType. ServiceOutwardType
            /// is slot 15, under inventory_ServiceOutType. Both are None by default.
            /// </summary>
            public LANRERIAServiceInOutTypeOnSetup ServiceInwardType
            {
                get;
                set;
            }

            public LANRERIAServiceInOutTypeOnSetup ServiceOutwardType
            {
                get;
                set;
            }

            public LANRERIARateItemLevelOn OutwardRateOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 18; No by default.
            /// </summary>
            public LANRERIAYesNo UseMultiDetailAsSerialNumber
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 6. Its item-level counterpart, MinimunReorderItemLevel, is
            /// slot 50. Both are None by default.
            /// </summary>
            public LANRERIAMinimumReOrderLevel MinimunReorderLevel
            {
                get;
                set;
            }

            public LANRERIAMinimumReOrderItemLevel MinimunReorderItemLevel
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 7. AttributeBasedOn, SDAttributeBasedOn and MDAttributeBasedOn
            /// follow in slots 8, 9 and 10, and QualityParameterBasedOn is slot 47. The no-rows
            /// defaults set only SDAttributeBasedOn and QualityParameterBasedOn, to None.
            /// </summary>
            public LANRERIAItemPropertyAtLevel ExtraFieldBasedOn
            {
                get;
                set;
            }

            public LANRERIAItemPropertyAtLevel AttributeBasedOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 39, kept as raw text without splitting; String.Empty by
            /// default.
            /// </summary>
            public string ItemBalanceString
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 19; No by default.
            /// </summary>
            public LANRERIAYesNo BrandWiseDocument
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 55, the last inventory slot the migration reads; None by
            /// default.
            /// </summary>
            public FCAPOSMarkup POSMarkup
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 20, a plain int; 0 by default.
            /// </summary>
            public int LookupLength
            {
                get;
                set;
            }

            public LANRERIAItemPropertyAtLevel SDAttributeBasedOn
            {
                get;
                set;
            }

            public LANRERIAItemPropertyAtLevel MDAttributeBasedOn
            {
                get;
                set;
            }

            public LANRERIAItemPropertyAtLevel QualityParameterBasedOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 23, the first slot after the gap at 21 and 22; No by default.
            /// </summary>
            public LANRERIAYesNo PostUnAuthorizedStock
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 26. Slot 27 is never read.
            /// </summary>
            public LANRERIAYesNo IntegrateInventoryWithFinance
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 28; None by default.
            /// </summary>
            public LANRERIASecondarySaleRegistration SecondarySalesRegistration
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 29; No by default.
            /// </summary>
            public LANRERIAYesNo UseWarrantySystem
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 30; None by default.
            /// </summary>
            public LANRERIAChronologyInBatchIssue ChronologyInSerialIssue
            {
                get;
                set;
            }

            /// <summary>
            /// Has no packed slot, so it is set only from an inventory_TransporterRateAttributes
            /// Type 100 row. That row holds comma-separated numbers, each cast to the enum. A blank
            /// value gives an empty list.
            /// </summary>
            public List<LANRERIATransporterRateAttribute> TransporterRateAttributes
            {
                get;
                set;
            }

            /// <summary>
            /// Like TransporterRateAttributes, it is set only from its own Type 100 row, since the
            /// migration never writes it; None by default.
            /// </summary>
            public LANRERIATransportationBasedOn TransporterRateQty
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 31; ActualFIFO in the no-rows defaults.
            /// </summary>
            public LANRERIAStockValuation StockValuationMethod
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 32; Fixed by default.
            /// </summary>
            public LANRERIAQuantityConversion QuantityConversion
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 36, which comes after the gap at 35; DecimalRate by default.
            /// </summary>
            public LANRERIAItemRateDecimal ItemRateDecimal
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 37. Slot 38 is never read.
            /// </summary>
            public LANRERIAPlantCapacityPerDayBasedOn PlantCapacityPerDayBasedOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 40. POSOrderBooking, MarkupRateRoundOff, WHGroupRequired and
            /// CustomerItemGroupBrandBinding follow in slots 41 to 44.
            /// </summary>
            public LANRERIAYesNo CartonWiseIssueDetail
            {
                get;
                set;
            }

            public LANRERIAYesNo POSOrderBooking
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 42; NoRounding by default. It shares the LANRERIARoundOFF enum
            /// with TDSRoundOff, whose default is FourPlace.
            /// </summary>
            public LANRERIARoundOFF MarkupRateRoundOff
            {
                get;
                set;
            }

            public LANRERIAYesNo WHGroupRequired
            {
                get;
                set;
            }

            public LANRERIACustomerItemGroupBrandBinding CustomerItemGroupBrandBinding
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 46; None by default.
            /// </summary>
            public FCAIQCBasedOn IQCBasedOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 48. It is the only inventory flag whose no-rows default is
            /// Yes.
            /// </summary>
            public LANRERIAYesNo IssueSFGOnPackagingLine
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 49; No by default.
            /// </summary>
            public LANRERIAYesNo KitBasedMaterialHandling
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 51; None by default.
            /// </summary>
            public LANRERIASkipActiveOrderCheckingOn SkipActiveOrderCheckingOn
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 52; ByMRPValue by default.
            /// </summary>
            public LANRERIAPurchaseExtraCostAllocationMethod PurchaseExtraCostAllocationMethod
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 53; No by default.
            /// </summary>
            public LANRERIAYesNo UseBinQC
            {
                get;
                set;
            }

            /// <summary>
            /// Packed inventory slot 54, stored under the key inventory_UpdateSaleOfAlignBooks; No
            /// by default.
            /// </summary>
            public LANRERIAYesNo UpdateSalesInAlignBooks
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Five text settings, each starting as string.Empty. They are filled only from the five
        /// general_MobiKwikSetup_ keys. The read puts a fixed fallback in place of any blank value,
        /// and the migration writes the same fallbacks when its source column is empty. When no
        /// such rows exist, the fields stay empty.
        /// </summary>
        public class LANRERIAMobiKwikSetup
        {
            public string MID = string.Empty;
            public string MerchantName = string.Empty;
            public string ProcessURL = string.Empty;
            /// <summary>
            /// Kept as text rather than a flag. Its fallback for a blank value is "0".
            /// </summary>
            public string SIEnabled = string.Empty;
            public string SecretKey = string.Empty;
        }

        /// <summary>
        /// General-tab settings from the company-wide Migration record, slots 1 to 28. Three
        /// members are filled after the Type 100 read instead: DefaultAccounts, ServerCurrentDate
        /// and the MobiKwikSetup group.
        /// </summary>
        public class GeneralInfo
        {
            /// <summary>
            /// Packed migration slot 1. Slot 0 of that record is never read.
            /// </summary>
            public LANRERIAYesNo MultipleCurrency
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 2, stored as text. On read, GetCurrencyID resolves it to an ID
            /// against the company and data databases. Guid.Empty by default.
            /// </summary>
            public Guid ConsolidationCurrency
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 3; Hour24 by default. DateStyle and DateSeparator follow in
            /// slots 4 and 5, with DDMMYYYY and Hyphen as defaults.
            /// </summary>
            public LANRERIATimeFormat TimeFormat
            {
                get;
                set;
            }

            public LANRERIADateMaskSeperator DateSeparator
            {
                get;
                set;
            }

            public LANRERIADateTimeType DateStyle
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 8; No by default.
            /// </summary>
            public LANRERIAYesNo WareHouseApplicable
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 24; No by default.
            /// </summary>
            public LANRERIAYesNo ManageTimeLog
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 25; None by default.
            /// </summary>
            public LANRERIACashDiscountOnBill CashDiscountOnBill
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 26; No by default.
            /// </summary>
            public LANRERIAYesNo ManageSecondarySales
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 27, parsed with ToDateTimeFromString. When the user's default
            /// branch lies in the state with ISID 10, the migration stores an empty value and the
            /// read sets DBMinimumDate whatever is stored. DBMinimumDate is also the no-rows
            /// default.
            /// </summary>
            public DateTime GSTEffectiveFrom
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 9. BillWiseOutstandingAt is slot 11. Their defaults are
            /// NotApplicable and Part.
            /// </summary>
            public LANRERIADocWiseOutstanding BillWiseOutstanding
            {
                get;
                set;
            }

            public LANRERIAPartyWiseOutstanding BillWiseOutstandingAt
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slots 12 to 15 hold MailServer, SMSServer, SenderID and
            /// MailPassword as plain text. The no-rows defaults set none of them, so they stay null
            /// there.
            /// </summary>
            public string MailServer
            {
                get;
                set;
            }

            public string SMSServer
            {
                get;
                set;
            }

            public string SenderID
            {
                get;
                set;
            }

            public string MailPassword
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 16. It is read with ToInt32 on the raw value, while the other
            /// general enums go through ToString first.
            /// </summary>
            public LANRERIAEmailClientType MailVia
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 17; No by default.
            /// </summary>
            public LANRERIAYesNo BillsOSAllowNegativeAdjustment
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 18, plain text; String.Empty by default.
            /// </summary>
            public string BarcodeDefaultSuffixCharacter
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 23, plain text; String.Empty by default.
            /// </summary>
            public string BajajFinanceSecuritykey
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 28, the last migration slot read; String.Empty by default.
            /// </summary>
            public string WebServiceURL
            {
                get;
                set;
            }

            public double MaxCashPayment
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 6; No by default.
            /// </summary>
            public LANRERIAYesNo NegativeAmountReverseTransaction
            {
                get;
                set;
            }
            
            /// <summary>
            /// Packed migration slot 7. The no-rows defaults do not set it, so it keeps the enum's
            /// zero value there.
            /// </summary>
            public LANRERIAYesNo AllowSameSeriesInMultipleDocument
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 10; CrDr by default.
            /// </summary>
            public LANRERIABalanceFigure BalanceDisplayType
            {
                get;
                set;
            }
            /// <summary>
            /// Packed migration slot 22; No by default.
            /// </summary>
            public LANRERIAYesNo ApplyPartyTypeWiseUserRight
            {
                get;
                set;
            }

            /// <summary>
            /// Filled after the settings with the database server's date. When that query returns
            /// no dataset, the local DateTime.Today is used instead.
            /// </summary>
            public DateTime ServerCurrentDate
            {
                get;
                set;
            }

            /// <summary>
            /// Packed migration slot 20; No by default.
            /// </summary>
            public LANRERIAYesNo SeperateDBForLog
            {
                get;
                set;
            }

            /// <summary>
            /// Filled after the settings so that it holds one entry per LANRERIADefaultLedger
            /// value. Each entry is an empty LANRERIALedger unless a stored default account of that
            /// type replaced it.
            /// </summary>
            public Dictionary<LANRERIADefaultLedger, LANRERIALedger> DefaultAccounts = new Dictionary<LANRERIADefaultLedger, LANRERIALedger>();
            /// <summary>
            /// Created with the group, so it is never null on a new instance. Only the
            /// general_MobiKwikSetup_ rows fill it.
            /// </summary>
            public LANRERIAMobiKwikSetup MobiKwikSetup = new LANRERIAMobiKwikSetup();

            /// <summary>
            /// Packed migration slot 21. GetCompanyDivisionSetup reads it before loading
            /// DefaultAccounts. Yes loads the selected division's ledgers; any other value passes
            /// Guid.Empty.
            /// </summary>
            public LANRERIAYesNo DefaultGLDivisionWise
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The group objects are created with the instance, so GetCompanyDivisionSetup can assign
        /// into them without null checks.
        /// </summary>
        public LANRERIACompanyDivisionSetup.BasicInfo Basic = new LANRERIACompanyDivisionSetup.BasicInfo();
        public LANRERIACompanyDivisionSetup.TaxationInfo Taxation = new LANRERIACompanyDivisionSetup.TaxationInfo();
        public LANRERIACompanyDivisionSetup.InventoryInfo Inventory = new LANRERIACompanyDivisionSetup.InventoryInfo();
        public LANRERIACompanyDivisionSetup.RealEstateInfo RealEstate = new LANRERIACompanyDivisionSetup.RealEstateInfo();
        public LANRERIACompanyDivisionSetup.GarmentInfo Garment = new LANRERIACompanyDivisionSetup.GarmentInfo();
        /// <summary>
        /// The connection settings of the division's integration.
        /// </summary>
        public class LANRERIAAlignBooksIntegration
        {
            /// <summary>
            /// Public fields rather than properties. BaseURL, UserName, Password, APIKey and
            /// CutOffDate come from slots 0 to 4 of the packed integration record, with APIKey
            /// placed after Password. ItemLevel, EnterpriseID, CompanyID and UserID have no packed
            /// slot and are set only from their own Type 100 rows. CutOffDate stays text and is not
            /// parsed as a date.
            /// </summary>
            public string BaseURL;
            public string APIKey;
            public string UserName;
            public string Password;
            public string EnterpriseID;
            public string CompanyID;
            public string UserID;
            public string CutOffDate;
            public LANRERIAAlignBookItemLevel ItemLevel;
        }
        public FCANCompanyDivisionSetup.LANRERIAAlignBooksIntegration AlignBooksIntegration = new FCANCompanyDivisionSetup.LANRERIAAlignBooksIntegration();
        public LANRERIACompanyDivisionSetup.GeneralInfo General = new LANRERIACompanyDivisionSetup.GeneralInfo();

        /// <summary>
        /// Copies the packed settings of the selected division into one Type 100 row per setting.
        /// It runs three reads first: the gate query, the division row carrying the state ISID of
        /// the user's default branch, and every Division- and Migration-type config row. Then,
        /// inside a try for each division row, it deletes that division's Type 100 rows, builds a
        /// key-to-text dictionary through AddInDic and inserts each entry. Failures inside the loop
        /// are logged rather than thrown, so GetCompanyDivisionSetup still goes on to its read.
        /// </summary>
        private static void SaveCompanyDivisionSetupInVerticalStructure(string strDataDBName, Guid selectedDivisionID, Guid ConsolidationCurrency, IFCAUtilityDataAccess objUtilityDataAccess, LANRERIAInfoCluster infoCluster)
        {
            // The migration is gated on the selected division only. If any Type 100 row already
            // exists for it, nothing is rebuilt. Otherwise only that division is rebuilt.
            DataSet alreadLogMigrationSetupSubtype = LANRERIAStaticDataAccessFunctions.GetDataSet(objUtilityDataAccess, FCADBQueries.LANRERIAGetQueryType.CommonData, FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_947_CompanyDivisionsetup,
                                    strDataDBName, new object[] { " Select Top 1 ID from ConCompanyConfig Where Type = 100 And DivisionID = '" + selectedDivisionID + "'" }, false);
            // Because of this early return, later changes to the packed records are not copied
            // again once a division has any Type 100 row.
            if (LANRERIAValidateData.IsNotValidDataSet(alreadLogMigrationSetupSubtype) == false)
            {
                return;
            }

            // Fetches only the selected division's row, so the loop below runs at most once. If
            // the division ID matches nothing, no rows are deleted or written. StateISID comes
            // from the user's default branch, not from the division, and the left join gives a
            // null ISID for a branch without a state.
            DataSet dsBranchDivision = LANRERIAStaticDataAccessFunctions.GetDataSet(objUtilityDataAccess, FCADBQueries.LANRERIAGetQueryType.CommonData, FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_947_CompanyDivisionsetup,
                                    strDataDBName, new object[] { " Select ID, Name, (Select MstState.ISID From MstBranchWarehouse LEFT OUTER JOIN MstState ON MstState.ID = MstBranchWarehouse.StateID Where MstBranchWarehouse.ID = '" + infoCluster.UserDataRights.DefaultBranchID + "') as StateISID  from MstDivision Where ID = '" + selectedDivisionID + "' " }, false);
            
            // Loads the Division- and Migration-type rows for every division at once, and the loop
            // narrows them with DataTable.Select. The enum's GetHashCode supplies the numeric type
            // code in the filter. Every key written at the end uses the same call for its subtype
            // number.
            DataSet DSCompanyConfiguration = LANRERIAStaticDataAccessFunctions.GetDataSet(objUtilityDataAccess, FCADBQueries.LANRERIAGetQueryType.CommonData, FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_630_CompanyConfiguration,
                                    strDataDBName, new object[] { " And Type IN (" + LANRERIACompanyGenralSetupType.Division.GetHashCode() + ", " + LANRERIACompanyGenralSetupType.Migration.GetHashCode() + ") ", "" }, false);
            
            // The try sits inside the loop, so a failure for one division is logged with its name
            // and does not end the method.
            foreach (DataRow drow in dsBranchDivision.Tables[0].Rows)
            {
                try
                {
                    // Clears the division's Type 100 rows before rewriting them, so the inserts
                    // below start from an empty set for that division.
                    objUtilityDataAccess.SetData(FCADBQueries.LANRERIASetQueryType.CommonData, FCADBQueries.LANRERIASetQuerySubType.LANRERIA_1892_CompanyDivisionSetupVerticalStructure, strDataDBName,
                                        new object[] { "Delete From ConCompanyConfig Where Type = 100 And DivisionID = '" + LANRERIAConvert.ToGuid(drow["ID"]) + "'" }, null);

                    #region Save CompanyDivisionSetup
                    // Keys collected for this division. AddInDic keeps the first text for each
                    // key, and each entry becomes one row at the end.
                    Dictionary<LANRERIACompanyDivisionSetupType, string> dicCompanyDivisionSetup = new Dictionary<LANRERIACompanyDivisionSetupType, string>();
                    // Records which Subtype values have been parsed. Only the first Division row
                    // of each subtype contributes, and later rows with the same subtype are
                    // skipped entirely.
                    Dictionary<string, string> dicSetupType = new Dictionary<string, string>();
                    // DataTable.Select filter on this division's ID and the Division type. When
                    // nothing matches, only the Migration settings are written.
                    DataRow[] drowCompanySetup = DSCompanyConfiguration.Tables[0].Select("DivisionID = '" + LANRERIAConvert.ToGuid(drow["ID"]) + "' And Type = " + LANRERIACompanyGenralSetupType.Division.GetHashCode());
                    if (drowCompanySetup != null && drowCompanySetup.Length > 0)
                    {
                        // Reused for each subtype. String.Split returns at least one element, so
                        // an empty stored value still gives one empty slot 0. That slot is written
                        // as an empty string for subtypes that map slot 0.
                        string[] allValues = null;
                        foreach (DataRow drowCompanySeup in drowCompanySetup)
                        {
                            // The subtype number in text form serves as the key for the duplicate
                            // check.
                            string strSetupSubtype = LANRERIAConvert.ToInt(drowCompanySeup["Subtype"]).ToString();

                            if (dicSetupType.ContainsKey(strSetupSubtype) == false)
                            {
                                dicSetupType.Add(strSetupSubtype, "");

                                // Splits the packed record on '|'. Each setting's meaning comes
                                // only from its position. For example, "1|0|0" has Length 3, so
                                // the basicInformation case writes slots 0, 1 and 2 and skips
                                // everything from slot 3 on.
                                allValues = LANRERIAConvert.ToString(drowCompanySeup["LANRERIAValue"]).Split('|');

                                // Dispatches on the kind of packed record. Each case writes a slot
                                // only when the array is long enough, so a shorter record simply
                                // yields fewer keys, and those settings keep their CLR defaults on
                                // read.
                                switch ((LANRERIACompanyGenralSetupSubType)LANRERIAConvert.ToInt(drowCompanySeup["Subtype"]))
                                {
                                    // Nineteen positions, 0 to 18. The key order does not follow
                                    // declaration order: slot 12 is RevenueBudget, slot 16 the
                                    // discount template flag, and slot 17 VehicleGateEntry.
                                    case LANRERIACompanyGenralSetupSubType.basicInformation:
                                        if (allValues != null)
                                        {
                                            if (allValues.Length >= 1)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_UseLogDisplay, allValues[0]);
                                            }

                                            if (allValues.Length >= 2)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_ManageDocumentHistory, allValues[1]); 
                                            }

                                            if (allValues.Length >= 3)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_MultiLanguage, allValues[2]);
                                            }

                                            if (allValues.Length >= 4)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_BusinessVertical, allValues[3]);
                                            }

                                            if (allValues.Length >= 5)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_ExpenseBudget, allValues[4]);
                                            }

                                            if (allValues.Length >= 6)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_PostUnAuthorizedFinancial, allValues[5]);
                                            }

                                            // The only slot the migration falls back on. With
                                            // fewer than 7 slots, or an invalid GUID at slot 6,
                                            // the ConsolidationCurrency argument is stored
                                            // instead. For example, a 6-slot record still yields a
                                            // basicInformation_BaseCurrencyID row holding that
                                            // argument's text.
                                            if (allValues.Length >= 7 && LANRERIAValidateData.IsValidGUID(allValues[6]) == true)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_BaseCurrencyID, allValues[6]);
                                            }
                                            else
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_BaseCurrencyID, ConsolidationCurrency.ToString());
                                            }

                                            if (allValues.Length >= 8)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_PartyCreditDaysCheckingBasedOn, allValues[7]);
                                            }

                                            if (allValues.Length >= 9)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_BankReceiptPaymentAsJournal, allValues[8]);
                                            }

                                            if (allValues.Length >= 10)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_SalesTeamReportingRequired, allValues[9]);
                                            }

                                            if (allValues.Length >= 11)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_PartyAdvanceControlThroughOrder, allValues[10]);
                                            }

                                            if (allValues.Length >= 12)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_ManagePartyReconciliation, allValues[11]);
                                            }

                                            if (allValues.Length >= 13)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_RevenueBudget, allValues[12]);
                                            }

                                            if (allValues.Length >= 14)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_UseRollingMillProduction, allValues[13]);
                                            }

                                            if (allValues.Length >= 15)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_UseLCCustomer, allValues[14]);
                                            }

                                            if (allValues.Length >= 16)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_UseLCVendor, allValues[15]);
                                            }

                                            if (allValues.Length >= 17)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_TemplateBasedDiscountStructureInSales, allValues[16]);
                                            }

                                            if (allValues.Length >= 18)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_VehicleGateEntry, allValues[17]);
                                            }

                                            if (allValues.Length >= 19)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.basicInformation_BankReconciallationOption, allValues[18]);
                                            }
                                        }

                                        break;
                                    // Slot 0 of the taxation record is skipped, and positions 1 to
                                    // 9 are mapped. For example, a 2-slot record "x|1" writes only
                                    // taxation_SurchargeApplicable with "1".
                                    case LANRERIACompanyGenralSetupSubType.taxation:
                                        if (allValues != null)
                                        {
                                            if (allValues.Length >= 2)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.taxation_SurchargeApplicable, allValues[1]);
                                            }

                                            if (allValues.Length >= 3)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.taxation_SalesTaxCodeMappingBasedOn, allValues[2]);
                                            }

                                            if (allValues.Length >= 4)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.taxation_PurchaseTaxCodeMappingBasedOn, allValues[3]);
                                            }

                                            if (allValues.Length >= 5)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.taxation_ReduceRateByTaxRateInSales, allValues[4]);
                                            }

                                            if (allValues.Length >= 6)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.taxation_ReduceRateByTaxRateInPurchase, allValues[5]);
                                            }

                                            if (allValues.Length >= 7)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.taxation_AdditionalTaxRateComponent, allValues[6]);
                                            }

                                            if (allValues.Length >= 8)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.taxation_ServiceInTaxCodeMappingBasedOn, allValues[7]);
                                            }

                                            if (allValues.Length >= 9)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.taxation_ServiceOutTaxCodeMappingBasedOn, allValues[8]);
                                            }

                                            if (allValues.Length >= 10)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.taxation_POSSalesTaxCodeMappingBasedOn, allValues[9]);
                                            }
                                        }

                                        break;
                                    // Ten positions, 0 to 9. Slot 7 goes under a taxation_ key
                                    // while its neighbours use excise_ keys. The read switch
                                    // handles that same taxation_ key, so the value still reaches
                                    // SwachBharatCessComponent.
                                    case LANRERIACompanyGenralSetupSubType.excise:
                                        if (allValues != null)
                                        {
                                            if (allValues.Length >= 1)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.excise_ExiceApplicable, allValues[0]);
                                            }

                                            if (allValues.Length >= 2)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.excise_ExiceType, allValues[1]);
                                            }

                                            if (allValues.Length >= 3)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.excise_TDSApplicable, allValues[2]);
                                            }

                                            if (allValues.Length >= 4)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.excise_ServiceTaxApplicable, allValues[3]);
                                            }

                                            if (allValues.Length >= 5)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.excise_TCSTaxApplicable, allValues[4]);
                                            }

                                            if (allValues.Length >= 6)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.excise_ReduceRateByExciseRateInSales, allValues[5]);
                                            }

                                            if (allValues.Length >= 7)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.excise_ReduceRateByExciseRateInPurchase, allValues[6]);
                                            }

                                            if (allValues.Length >= 8)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.taxation_SwachBharatCessComponent, allValues[7]);
                                            }

                                            if (allValues.Length >= 9)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.excise_KrishiVikasCessComponent, allValues[8]);
                                            }

                                            if (allValues.Length >= 10)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.excise_TDSRoundOff, allValues[9]);
                                            }
                                        }

                                        break;
                                    // Positions 0 to 55, and 21, 22, 27, 35 and 38 are never read.
                                    // Each check compares with the index plus one; for example,
                                    // Length >= 24 guards allValues[23]. A 22-slot record
                                    // therefore stops at LookupLength, slot 20.
                                    case LANRERIACompanyGenralSetupSubType.inventory:
                                        if (allValues != null)
                                        {
                                            if (allValues.Length >= 1)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_InventoryLevel, allValues[0]);
                                            }

                                            if (allValues.Length >= 2)
                                            {
                                                // Written as the raw slot text. The read splits it
                                                // on commas, so this slot must itself hold a
                                                // comma-separated list of numbers; a pipe inside it
                                                // would shift every later slot.
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_LookupPriority, allValues[1]);
                                            }

                                            if (allValues.Length >= 3)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_useUPC, allValues[2]);
                                            }

                                            if (allValues.Length >= 4)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_GLSetting, allValues[3]);
                                            }

                                            if (allValues.Length >= 5)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_StockCosting, allValues[4]);
                                            }

                                            if (allValues.Length >= 6)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_SalesGLSetting, allValues[5]);
                                            }

                                            if (allValues.Length >= 7)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_MinimunReorderLevel, allValues[6]);
                                            }

                                            if (allValues.Length >= 8)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_ExtraFieldBasedOn, allValues[7]);
                                            }

                                            if (allValues.Length >= 9)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_AttributeBasedOn, allValues[8]);
                                            }

                                            if (allValues.Length >= 10)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_SDAttributeBasedOn, allValues[9]);
                                            }

                                            if (allValues.Length >= 11)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_MDAttributeBasedOn, allValues[10]);
                                            }

                                            if (allValues.Length >= 12)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_PurchaseGLSetting, allValues[11]);
                                            }

                                            if (allValues.Length >= 13)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_InwardRateOn, allValues[12]);
                                            }

                                            if (allValues.Length >= 14)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_OutwardRateOn, allValues[13]);
                                            }

                                            if (allValues.Length >= 15)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_ServiceInType, allValues[14]);
                                            }

                                            if (allValues.Length >= 16)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_ServiceOutType, allValues[15]);
                                            }

                                            if (allValues.Length >= 17)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_COGsGLSetting, allValues[16]);
                                            }

                                            if (allValues.Length >= 18)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_StockChecking, allValues[17]);
                                            }

                                            if (allValues.Length >= 19)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_UseMultiDetailAsSerialNumber, allValues[18]);
                                            }

                                            if (allValues.Length >= 20)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_BrandWiseDocument, allValues[19]);
                                            }

                                            if (allValues.Length >= 21)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_LookupLength, allValues[20]);
                                            }

                                            if (allValues.Length >= 24)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_PostUnAuthorizedStock, allValues[23]);
                                            }

                                            if (allValues.Length >= 25)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_ServiceInwardGLSetting, allValues[24]);
                                            }

                                            if (allValues.Length >= 26)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_ServiceOutwardGLSetting, allValues[25]);
                                            }

                                            if (allValues.Length >= 27)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_IntegrateInventoryWithFinance, allValues[26]);
                                            }

                                            if (allValues.Length >= 29)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_SecondarySalesRegistration, allValues[28]);
                                            }

                                            if (allValues.Length >= 30)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_UseWarrantySystem, allValues[29]);
                                            }

                                            if (allValues.Length >= 31)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_ChronologyInSerialIssue, allValues[30]);
                                            }

                                            if (allValues.Length >= 32)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_StockValuationMethod, allValues[31]);
                                            }

                                            if (allValues.Length >= 33)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_QuantityConversion, allValues[32]);
                                            }

                                            if (allValues.Length >= 34)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_StockCheckingItemLevel, allValues[33]);
                                            }

                                            if (allValues.Length >= 35)
                                            {
                                                // Written as raw text. The read splits it on '#'
                                                // into separate strings.
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_ItemBalanceDisplayConfig, allValues[34]);
                                            }

                                            if (allValues.Length >= 37)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_ItemRateDecimal, allValues[36]);
                                            }

                                            if (allValues.Length >= 38)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_PlantCapacityPerDayBasedOn, allValues[37]);
                                            }

                                            if (allValues.Length >= 40)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_ItemBalanceString, allValues[39]);
                                            }

                                            if (allValues.Length >= 41)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_CartonWiseIssueDetail, allValues[40]);
                                            }

                                            if (allValues.Length >= 42)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_POSOrderBooking, allValues[41]);
                                            }

                                            if (allValues.Length >= 43)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_MarkupRateRoundOff, allValues[42]);
                                            }

                                            if (allValues.Length >= 44)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_WHGroupRequired, allValues[43]);
                                            }

                                            if (allValues.Length >= 45)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_CustomerItemGroupBrandBinding, allValues[44]);
                                            }

                                            if (allValues.Length >= 46)
                                            {
                                                // A comma-separated list like LookupPriority, split
                                                // when read.
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_PartyLookupPriority, allValues[45]);
                                            }

                                            if (allValues.Length >= 47)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_IQCBasedOn, allValues[46]);
                                            }

                                            if (allValues.Length >= 48)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_QualityParameterBasedOn, allValues[47]);
                                            }

                                            if (allValues.Length >= 49)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_IssueSFGOnPackagingLine, allValues[48]);
                                            }

                                            if (allValues.Length >= 50)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_KitBasedMaterialHandling, allValues[49]);
                                            }

                                            if (allValues.Length >= 51)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_MinimunReorderItemLevel, allValues[50]);
                                            }

                                            if (allValues.Length >= 52)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_SkipActiveOrderCheckingOn, allValues[51]);
                                            }

                                            if (allValues.Length >= 53)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_PurchaseExtraCostAllocationMethod, allValues[52]);
                                            }

                                            if (allValues.Length >= 54)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_UseBinQC, allValues[53]);
                                            }

                                            if (allValues.Length >= 55)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_UpdateSaleOfAlignBooks, allValues[54]);
                                            }

                                            if (allValues.Length >= 56)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.inventory_POSMarkup, allValues[55]);
                                            }
                                        }

                                        break;
                                    // Five positions, in the declaration order of RealEstateInfo.
                                    case LANRERIACompanyGenralSetupSubType.realEstate:
                                        if (allValues != null)
                                        {
                                            if (allValues.Length >= 1)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.realEstateServiceTaxSpecialRateArea, allValues[0]);
                                            }

                                            if (allValues.Length >= 2)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.realEstateServiceTaxSpecialRateAmount, allValues[1]);
                                            }

                                            if (allValues.Length >= 3)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.realEstateVATSpecialRateArea, allValues[2]);
                                            }

                                            if (allValues.Length >= 4)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.realEstateVATSpecialRateAmount, allValues[3]);
                                            }

                                            if (allValues.Length >= 5)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.realEstatePostFinancialOnDue, allValues[4]);
                                            }
                                        }

                                        break;
                                    // Five positions. An empty slot 4 reads back as Yes for
                                    // BuyerOrderBasedStock.
                                    case LANRERIACompanyGenralSetupSubType.garment:
                                        if (allValues != null)
                                        {
                                            if (allValues.Length >= 1)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.garmentUseKNP, allValues[0]);
                                            }
                                            
                                            if (allValues.Length >= 2)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.garmentGenerateMultiDetailUPC, allValues[1]);
                                            }

                                            if (allValues.Length >= 3)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.garmentStyleDetailAtComponentLevel, allValues[2]);
                                            }

                                            if (allValues.Length >= 4)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.garmentUseLayerCard, allValues[3]);
                                            }

                                            if (allValues.Length >= 5)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.garmentBuyerOrderBasedStock, allValues[4]);
                                            }
                                        }
                                        break;
                                    // Five positions, with APIKey at slot 3 after Password. The
                                    // remaining integration fields have no slot in this record.
                                    case LANRERIACompanyGenralSetupSubType.aligousIntegration:
                                        if (allValues != null)
                                        {
                                            if (allValues.Length >= 1)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.aligousIntegrationBaseURL, allValues[0]);
                                            }

                                            if (allValues.Length >= 2)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.aligousIntegrationUserName, allValues[1]);
                                            }

                                            if (allValues.Length >= 3)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.aligousIntegrationPassword, allValues[2]);
                                            }

                                            if (allValues.Length >= 4)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.aligousIntegrationAPIKey, allValues[3]);
                                            }

                                            if (allValues.Length >= 5)
                                            {
                                                AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.aligousIntegrationCutOffDate, allValues[4]);
                                            }
                                        }
                                        break;
                                    // Other subtypes are marked as seen in dicSetupType but add no
                                    // keys.
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    // The Migration record is company-wide. The filter names no division, and only
                    // the first matching row is used, so the same general settings are copied into
                    // every division that migrates.
                    DataRow[] drowClientLogMigrationSetup = DSCompanyConfiguration.Tables[0].Select("Type = " + LANRERIACompanyGenralSetupType.Migration.GetHashCode());
                    if (drowClientLogMigrationSetup != null && drowClientLogMigrationSetup.Length > 0)
                    {
                        // Slot 0 is skipped, and positions 1 to 28 are mapped. For example, a
                        // 4-slot record writes MultipleCurrency, ConsolidationCurrency and
                        // TimeFormat from slots 1 to 3.
                        string[] allValues = LANRERIAConvert.ToString(drowClientLogMigrationSetup[0]["LANRERIAValue"]).Split('|');
                        if (allValues.Length >= 2)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MultipleCurrency, allValues[1]);
                        }

                        if (allValues.Length >= 3)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_ConsolidationCurrency, allValues[2]);
                        }

                        if (allValues.Length >= 4)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_TimeFormat, allValues[3]);
                        }

                        if (allValues.Length >= 5)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_DateStyle, allValues[4]);
                        }

                        if (allValues.Length >= 6)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_DateSeparator, allValues[5]);
                        }

                        if (allValues.Length >= 7)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_NegativeAmountReverseTransaction, allValues[6]);
                        }

                        if (allValues.Length >= 8)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_AllowSameSeriesInMultipleDocument, allValues[7]);
                        }

                        if (allValues.Length >= 9)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_WareHouseApplicable, allValues[8]);
                        }

                        if (allValues.Length >= 10)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_BillWiseOutstanding, allValues[9]);
                        }

                        if (allValues.Length >= 11)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_BalanceDisplayType, allValues[10]);
                        }

                        if (allValues.Length >= 12)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_BillWiseOutstandingAt, allValues[11]);
                        }

                        if (allValues.Length >= 13)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MailServer, allValues[12]);
                        }

                        if (allValues.Length >= 14)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_SMSServer, allValues[13]);
                        }

                        if (allValues.Length >= 15)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_SenderID, allValues[14]);
                        }

                        if (allValues.Length >= 16)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MailPassword, allValues[15]);
                        }

                        if (allValues.Length >= 17)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MailVia, allValues[16]);
                        }

                        if (allValues.Length >= 18)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_BillsOSAllowNegativeAdjustment, allValues[17]);
                        }

                        if (allValues.Length >= 19)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_BarcodeDefaultSuffixCharacter, allValues[18]);
                        }

                        if (allValues.Length >= 20)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MaxCashPayment, allValues[19]);
                        }

                        if (allValues.Length >= 21)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_SeperateDBForLog, allValues[20]);
                        }

                        if (allValues.Length >= 22)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_DefaultGLDivisionWise, allValues[21]);
                        }

                        if (allValues.Length >= 23)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_ApplyPartyTypeWiseUserRight, allValues[22]);
                        }

                        if (allValues.Length >= 24)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_BajajFinanceSecuritykey, allValues[23]);
                        }

                        if (allValues.Length >= 25)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_ManageTimeLog, allValues[24]);
                        }

                        if (allValues.Length >= 26)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_CashDiscountOnBill, allValues[25]);
                        }

                        if (allValues.Length >= 27)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_ManageSecondarySales, allValues[26]);
                        }

                        // StateISID comes from the subquery on the user's default branch. For ISID
                        // 10, an empty GST date is stored whatever slot 27 holds, and the read
                        // ignores the stored value for that state as well.
                        if (LANRERIAConvert.ToInt32(drow["StateISID"]) == 10)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_GSTEffectiveFrom, "");
                        }
                        else if (allValues.Length >= 28)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_GSTEffectiveFrom, allValues[27]);
                        }

                        if (allValues.Length >= 29)
                        {
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_WebServiceURL, allValues[28]);
                        }

                        // The five MobiKwikSetup values sit in a separate MobiKwickConfiguration
                        // column of bytes. The as-cast yields null for DBNull or any value that is
                        // not a byte array, and the result is then converted to text.
                        string compressedConfigString = LANRERIAConvert.ByteArrayToString(drowClientLogMigrationSetup[0]["MobiKwickConfiguration"] as byte[]);
                        if (string.IsNullOrWhiteSpace(compressedConfigString) == false)
                        {
                            // Positions 0 to 4 hold ProcessURL, MID, MerchantName, SecretKey and
                            // SIEnabled. This order differs from the order in which the fields are
                            // declared.
                            string[] configValues = compressedConfigString.Split(new char[] { '|' });
                            if (configValues != null)
                            {
                                if (configValues.Length >= 1)
                                {
                                    AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_ProcessURL, configValues[0]);
                                }

                                if (configValues.Length >= 2)
                                {
                                    AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_MID, configValues[1]);
                                }

                                if (configValues.Length >= 3)
                                {
                                    AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_MerchantName, configValues[2]);
                                }

                                if (configValues.Length >= 4)
                                {
                                    AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_SecretKey, configValues[3]);
                                }

                                if (configValues.Length >= 5)
                                {
                                    AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_SIEnabled, configValues[4]);
                                }
                            }
                        }
                        else
                        {
                            // A blank column stores the same fixed fallback values that the read
                            // puts in place of blank rows, so both paths end with the same
                            // MobiKwikSetup contents.
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_ProcessURL, "https://test.mobikwik.com/mobikwik/");
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_MID, "YOUR_MOBIKWIK_MID");
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_MerchantName, "TestMerchant");
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_SecretKey, "YOUR_MOBIKWIK_SECRET_KEY");
                            AddInDic(dicCompanyDivisionSetup, LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_SIEnabled, "0");
                        }
                    }

                    // One insert per collected key, carrying Type 100, the key's numeric value as
                    // Subtype, the text, the key name and the division ID. Dictionary enumeration
                    // order is unspecified, but the rows are independent, so the order does not
                    // matter.
                    foreach (LANRERIACompanyDivisionSetupType divisonSetupType in dicCompanyDivisionSetup.Keys)
                    {
                        objUtilityDataAccess.SetData(FCADBQueries.LANRERIASetQueryType.CommonData, FCADBQueries.LANRERIASetQuerySubType.LANRERIA_114_DivisionFixValue, strDataDBName,
                                            new object[] { 100, divisonSetupType.GetHashCode(), dicCompanyDivisionSetup[divisonSetupType], divisonSetupType.ToString(), LANRERIAConvert.ToGuid(drow["ID"]) }, null);
                    }

                    #endregion
                }
                catch (Exception exc)
                {
                    // Rows inserted for this division before the exception stay in place. The gate
                    // query at the top then finds them on the next call.
                    LANRERIAMessageLogger.LogMessageException("SaveCompanyDivisionSetupInVerticalStructure Division: " + LANRERIAConvert.ToString(drow["Name"]), exc);
                }
            }
        }

        /// <summary>
        /// Returns the settings of one division, or null when objUtilityDataAccess is null. It runs
        /// the migration first, then reads the division's Type 100 rows and either applies fixed
        /// defaults, when there are no rows, or casts each row into its property. Afterwards it
        /// loads default ledgers, the server date, the order-config customization and the key-ratio
        /// codes. ConsolidationCurrency is the fallback for an invalid base currency. infoCluster
        /// supplies the default branch, the company ID and the company database name.
        /// </summary>
        public static LANRERIACompanyDivisionSetup GetCompanyDivisionSetup(string strDataDBName, Guid selectedDivisionID, Guid ConsolidationCurrency, IFCAUtilityDataAccess objUtilityDataAccess, LANRERIAInfoCluster infoCluster)
        {
            // Checked before the migration, since every later step needs data access.
            if (objUtilityDataAccess == null)
            {
                return null;
            }

            # region Save CompanyDivisionSetup in New Structure

            // Must come before the read. The query below only sees Type 100 rows, and the
            // migration creates them for a division that has none.
            SaveCompanyDivisionSetupInVerticalStructure(strDataDBName, selectedDivisionID, ConsolidationCurrency, objUtilityDataAccess, infoCluster);

            #endregion

            // Every stored Type 100 setting row of the selected division, one row per key.
            DataSet dsSetup = LANRERIAStaticDataAccessFunctions.GetDataSet(objUtilityDataAccess, FCADBQueries.LANRERIAGetQueryType.CommonData, FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_630_CompanyConfiguration,
                                                                                        strDataDBName, new object[] { " And Type = 100 And DivisionID = '" + selectedDivisionID + "' ", "" }, false);

            // Stays null when the query returns no usable dataset, which leads to the defaults
            // branch below.
            DataRow[] drowCompanyLanguage = null;
            if (LANRERIAValidateData.IsNotValidDataSet(dsSetup) == false)
            {
                drowCompanyLanguage = dsSetup.Tables[0].Select();
            }

            LANRERIACompanyDivisionSetup companyDivisionSetup = new LANRERIACompanyDivisionSetup();
            #region All Tabs Default Values Setting

            // Allocated before the branch because only the defaults branch seeds these lists,
            // while the read switch calls Clear and Add on them. When stored rows exist but none
            // for a list, that list stays empty.
            companyDivisionSetup.Inventory.LookupPriority = new List<LANRERIALookupPriority>();
            companyDivisionSetup.Inventory.PartyLookupPriority = new List<LANRERIAPartyLookupPriority>();
            companyDivisionSetup.Inventory.ItemBalanceDisplayConfig = new List<string>();
            companyDivisionSetup.Inventory.TransporterRateAttributes = new List<LANRERIATransporterRateAttribute>();

            // The defaults apply only when the division has no rows at all. When any rows are
            // stored, a setting with no row of its own keeps its CLR default, such as the enum's
            // zero value or a null string, rather than the value listed here.
            if (drowCompanyLanguage == null || drowCompanyLanguage.Length == 0)
            {
                // Basic Tab
                companyDivisionSetup.Basic.UseLogDisplay = LANRERIAYesNo.Yes;
                companyDivisionSetup.Basic.ManageDocumentHistory = LANRERIAManageDocumentHistory.None;
                companyDivisionSetup.Basic.MultiLanguage = LANRERIAYesNo.No;
                companyDivisionSetup.Basic.BusinessVertical = LANRERIABusinessVertical.General;
                companyDivisionSetup.Basic.CustomizationFor = LANRERIACustomizationFor.General;
                companyDivisionSetup.Basic.ExpenseBudget = LANRERIABudgetConfiguration.Disable;
                companyDivisionSetup.Basic.RevenueBudget = LANRERIABudgetConfiguration.Disable;
                companyDivisionSetup.Basic.PostUnAuthorizedFinancial = LANRERIAYesNo.No;
                companyDivisionSetup.Basic.BaseCurrencyID = Guid.Empty;
                companyDivisionSetup.Basic.BaseCurrencyName = String.Empty;
                companyDivisionSetup.Basic.PartyCreditDaysCheckingBasedOn = LANRERIAPartyCreditDaysCheckingBasedOn.None;
                companyDivisionSetup.Basic.BankReceiptPaymentAsJournal = LANRERIAYesNo.No;
                companyDivisionSetup.Basic.SalesTeamReportingRequired = LANRERIAYesNo.No;
                companyDivisionSetup.Basic.PartyAdvanceControlThroughOrder = LANRERIAPartyAdvanceControlThroughOrder.None;
                companyDivisionSetup.Basic.ManagePartyReconciliation = LANRERIAYesNo.No;
                companyDivisionSetup.Basic.UseRollingMillProduction = LANRERIAYesNo.No;
                companyDivisionSetup.Basic.UseLCCustomer = LANRERIAYesNo.No;
                companyDivisionSetup.Basic.UseLCVendor = LANRERIAYesNo.No;
                companyDivisionSetup.Basic.VehicleGateEntry = LANRERIAVehicleGateEntry.NotAvaliable;
                companyDivisionSetup.Basic.BankReconciallationOption = LANRERIABankReconciallationOption.Interim;
                companyDivisionSetup.Basic.TemplateBasedDiscountStructureInSales = LANRERIAYesNo.No;
                // Replaced only in the stored-rows branch, from the BranchCount column.
                companyDivisionSetup.Basic.BranchCount = 0;

                // Excise Tab
                companyDivisionSetup.Taxation.SurchargeApplicable = LANRERIAYesNo.No;
                companyDivisionSetup.Taxation.TCSTaxApplicable = LANRERIAYesNo.No;
                companyDivisionSetup.Taxation.ReduceRateByExciseRateInSales = LANRERIAReduceRate.None;
                companyDivisionSetup.Taxation.ExiceApplicable = LANRERIAYesNo.No;
                companyDivisionSetup.Taxation.ExiceType = LANRERIAExciseType.None;
                companyDivisionSetup.Taxation.ExiceItemWise = LANRERIADocMovement.None;
                companyDivisionSetup.Taxation.TDSApplicable = LANRERIAYesNo.No;
                companyDivisionSetup.Taxation.ServiceTaxApplicable = LANRERIAYesNo.No;
                companyDivisionSetup.Taxation.ReduceRateByExciseRateInPurchase = LANRERIAReduceRate.None;
                companyDivisionSetup.Taxation.SwachBharatCessComponent = 0;
                companyDivisionSetup.Taxation.KrishiVikasCessComponent = 0;
                // FourPlace is the TDS rounding default. MarkupRateRoundOff further down uses the
                // same enum, with NoRounding.
                companyDivisionSetup.Taxation.TDSRoundOff = LANRERIARoundOFF.FourPlace;

                // Inventory Tab
                companyDivisionSetup.Inventory.SDAttributeBasedOn = LANRERIAItemPropertyAtLevel.None;
                companyDivisionSetup.Inventory.QualityParameterBasedOn = LANRERIAItemPropertyAtLevel.None;
                companyDivisionSetup.Inventory.InventoryLevel = LANRERIAInventoryLevel.ItemLevel;
                companyDivisionSetup.Inventory.LookupPriority.Add(LANRERIALookupPriority.ItemCode);
                companyDivisionSetup.Inventory.PartyLookupPriority.Add(LANRERIAPartyLookupPriority.None);
                companyDivisionSetup.Inventory.UseUPC = LANRERIAYesNo.No;
                companyDivisionSetup.Inventory.StockCosting = LANRERIAConsolidationLevel.None;
                companyDivisionSetup.Inventory.StockChecking = LANRERIAConsolidationLevel.None;
                companyDivisionSetup.Inventory.StockCheckingItemLevel = LANRERIAStockCheckingItemLevel.None;
                companyDivisionSetup.Inventory.InventoryGLSetting = LANRERIALedgerMappingBasedOn.Item;
                companyDivisionSetup.Inventory.COGsGLSetting = LANRERIALedgerMappingBasedOn.Item;
                companyDivisionSetup.Inventory.ServiceInwardGLSetting = LANRERIALedgerMappingBasedOn.Item;
                companyDivisionSetup.Inventory.ServiceOutwardGLSetting = LANRERIALedgerMappingBasedOn.Item;
                companyDivisionSetup.Inventory.ServiceInwardType = LANRERIAServiceInOutTypeOnSetup.None;
                companyDivisionSetup.Inventory.ServiceOutwardType = LANRERIAServiceInOutTypeOnSetup.None;
                companyDivisionSetup.Inventory.SalesGLSetting = LANRERIALedgerMappingBasedOn.Item;
                companyDivisionSetup.Inventory.PurchaseGLSetting = LANRERIALedgerMappingBasedOn.Item;
                companyDivisionSetup.Inventory.MinimunReorderLevel = LANRERIAMinimumReOrderLevel.None;
                companyDivisionSetup.Inventory.MinimunReorderItemLevel = LANRERIAMinimumReOrderItemLevel.None;
                // Replaces the list allocated above with another empty list.
                companyDivisionSetup.Inventory.TransporterRateAttributes = new List<LANRERIATransporterRateAttribute>();
                companyDivisionSetup.Inventory.TransporterRateQty = LANRERIATransportationBasedOn.None;
                companyDivisionSetup.Inventory.POSMarkup = FCAPOSMarkup.None;
                companyDivisionSetup.Inventory.InwardRateOn = LANRERIARateItemLevelOn.None;
                companyDivisionSetup.Inventory.OutwardRateOn = LANRERIARateItemLevelOn.None;
                companyDivisionSetup.Inventory.UseMultiDetailAsSerialNumber = LANRERIAYesNo.No;
                companyDivisionSetup.Inventory.BrandWiseDocument = LANRERIAYesNo.No;
                companyDivisionSetup.Inventory.ItemBalanceString = String.Empty;
                companyDivisionSetup.Inventory.LookupLength = 0;

                companyDivisionSetup.Inventory.PostUnAuthorizedStock = LANRERIAYesNo.No;
                companyDivisionSetup.Inventory.IntegrateInventoryWithFinance = LANRERIAYesNo.No;
                companyDivisionSetup.Inventory.SecondarySalesRegistration = LANRERIASecondarySaleRegistration.None;
                companyDivisionSetup.Inventory.UseWarrantySystem = LANRERIAYesNo.No;
                companyDivisionSetup.Inventory.ChronologyInSerialIssue = LANRERIAChronologyInBatchIssue.None;
                companyDivisionSetup.Inventory.StockValuationMethod = LANRERIAStockValuation.ActualFIFO;
                companyDivisionSetup.Inventory.QuantityConversion = LANRERIAQuantityConversion.Fixed;
                companyDivisionSetup.Inventory.ItemRateDecimal = LANRERIAItemRateDecimal.DecimalRate;
                companyDivisionSetup.Inventory.PlantCapacityPerDayBasedOn = LANRERIAPlantCapacityPerDayBasedOn.None;
                companyDivisionSetup.Inventory.CartonWiseIssueDetail = LANRERIAYesNo.No;
                companyDivisionSetup.Inventory.POSOrderBooking = LANRERIAYesNo.No;
                companyDivisionSetup.Inventory.MarkupRateRoundOff = LANRERIARoundOFF.NoRounding;
                companyDivisionSetup.Inventory.WHGroupRequired = LANRERIAYesNo.No;
                companyDivisionSetup.Inventory.CustomerItemGroupBrandBinding = LANRERIACustomerItemGroupBrandBinding.None;
                companyDivisionSetup.Inventory.IQCBasedOn = FCAIQCBasedOn.None;
                companyDivisionSetup.Inventory.IssueSFGOnPackagingLine = LANRERIAYesNo.Yes;
                companyDivisionSetup.Inventory.KitBasedMaterialHandling = LANRERIAYesNo.No;

                companyDivisionSetup.Inventory.SkipActiveOrderCheckingOn = LANRERIASkipActiveOrderCheckingOn.None;
                companyDivisionSetup.Inventory.PurchaseExtraCostAllocationMethod = LANRERIAPurchaseExtraCostAllocationMethod.ByMRPValue;
                companyDivisionSetup.Inventory.UseBinQC = LANRERIAYesNo.No;
                companyDivisionSetup.Inventory.UpdateSalesInAlignBooks = LANRERIAYesNo.No;

                // Real ESTATE
                companyDivisionSetup.RealEstate.ServiceTaxSpecialRate_Area = 0;
                companyDivisionSetup.RealEstate.ServiceTaxSpecialRate_Amount = 0;
                companyDivisionSetup.RealEstate.VATSpecialRate_Area = 0;
                companyDivisionSetup.RealEstate.VATSpecialRate_Amount = 0;
                companyDivisionSetup.RealEstate.PostFinancialOnDue = LANRERIAYesNo.No;

                // Garment Tab
                companyDivisionSetup.Garment.UseKNP = LANRERIAYesNo.No;
                companyDivisionSetup.Garment.UseLayerCard = LANRERIAYesNo.No;
                companyDivisionSetup.Garment.BuyerOrderBasedStock = LANRERIAYesNo.Yes;
                companyDivisionSetup.Garment.GenerateMultiDetailUPC = LANRERIAYesNo.No;
                companyDivisionSetup.Garment.StyleDetailAtComponentLevel = LANRERIAYesNo.No;

                // The integration strings start empty here. EnterpriseID, CompanyID and UserID are
                // not set, so they stay null.
                companyDivisionSetup.AlignBooksIntegration.BaseURL = string.Empty;
                companyDivisionSetup.AlignBooksIntegration.UserName = string.Empty;
                companyDivisionSetup.AlignBooksIntegration.Password = string.Empty;
                companyDivisionSetup.AlignBooksIntegration.APIKey = string.Empty;
                companyDivisionSetup.AlignBooksIntegration.CutOffDate = string.Empty;
                companyDivisionSetup.AlignBooksIntegration.ItemLevel = LANRERIAAlignBookItemLevel.None;

                // General Tab
                companyDivisionSetup.General.MultipleCurrency = LANRERIAYesNo.No;
                // Guid.Empty here. With stored rows, the value comes from GetCurrencyID.
                companyDivisionSetup.General.ConsolidationCurrency = Guid.Empty;
                companyDivisionSetup.General.TimeFormat = LANRERIATimeFormat.Hour24;
                companyDivisionSetup.General.DateStyle = LANRERIADateTimeType.DDMMYYYY;
                companyDivisionSetup.General.DateSeparator = LANRERIADateMaskSeperator.Hyphen;
                companyDivisionSetup.General.NegativeAmountReverseTransaction = LANRERIAYesNo.No;
                companyDivisionSetup.General.SeperateDBForLog = LANRERIAYesNo.No;
                companyDivisionSetup.General.DefaultGLDivisionWise = LANRERIAYesNo.No;
                companyDivisionSetup.General.ApplyPartyTypeWiseUserRight = LANRERIAYesNo.No;
                companyDivisionSetup.General.WareHouseApplicable = LANRERIAYesNo.No;
                companyDivisionSetup.General.ManageTimeLog = LANRERIAYesNo.No;
                companyDivisionSetup.General.BillWiseOutstanding = LANRERIADocWiseOutstanding.NotApplicable;
                companyDivisionSetup.General.BillsOSAllowNegativeAdjustment = LANRERIAYesNo.No;
                companyDivisionSetup.General.BillWiseOutstandingAt = LANRERIAPartyWiseOutstanding.Part;
                companyDivisionSetup.General.BalanceDisplayType = LANRERIABalanceFigure.CrDr;
                companyDivisionSetup.General.BarcodeDefaultSuffixCharacter = String.Empty;
                companyDivisionSetup.General.BajajFinanceSecuritykey = String.Empty;
                companyDivisionSetup.General.WebServiceURL = String.Empty;
                companyDivisionSetup.General.MaxCashPayment = 0;
                companyDivisionSetup.General.CashDiscountOnBill = LANRERIACashDiscountOnBill.None;
                companyDivisionSetup.General.ManageSecondarySales = LANRERIAYesNo.No;
                // The same DBMinimumDate that the read assigns for state ISID 10.
                companyDivisionSetup.General.GSTEffectiveFrom = LANRERIAConvert.DBMinimumDate;
            }
            else
            {
                if (drowCompanyLanguage.Length > 0)
                {
                    // Looks up the state ISID of the user's default branch once for the whole
                    // read. It is used only for the GSTEffectiveFrom row.
                    DataSet dsDivision = LANRERIAStaticDataAccessFunctions.GetDataSet(objUtilityDataAccess, FCADBQueries.LANRERIAGetQueryType.CommonData, FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_947_CompanyDivisionsetup,
                                    strDataDBName, new object[] { " Select MstState.ISID From MstBranchWarehouse LEFT OUTER JOIN MstState ON MstState.ID = MstBranchWarehouse.StateID Where MstBranchWarehouse.ID = '" + infoCluster.UserDataRights.DefaultBranchID + "' " }, false);
                    int stateIsID = 0;
                    if (LANRERIAValidateData.IsNotValidDataSet(dsDivision) == false)
                    {
                        // Only the first row's ISID is used. stateIsID stays 0 when the query
                        // returns nothing.
                        stateIsID = LANRERIAConvert.ToInt32(dsDivision.Tables[0].Rows[0]["ISID"]);
                    }

                    // BranchCount is a column returned with each setting row, and only the first
                    // row's value is used.
                    companyDivisionSetup.Basic.BranchCount = LANRERIAConvert.ToInt32(drowCompanyLanguage[0]["BranchCount"]);

                    foreach (DataRow drow in drowCompanyLanguage)
                    {
                        // Subtype holds the key's numeric value, as the migration wrote it. A
                        // number that matches no case is ignored, because the switch has no
                        // default branch.
                        LANRERIACompanyDivisionSetupType companyDivisionSetupType = (LANRERIACompanyDivisionSetupType)LANRERIAConvert.ToInt(drow["Subtype"]);
                        switch (companyDivisionSetupType)
                        {
                            case LANRERIACompanyDivisionSetupType.basicInformation_UseLogDisplay:
                                // Every enum setting is read the same way: text to int, then a
                                // cast that does not check the range, so an out-of-range number is
                                // kept without error.
                                companyDivisionSetup.Basic.UseLogDisplay = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_ManageDocumentHistory:
                                companyDivisionSetup.Basic.ManageDocumentHistory = (LANRERIAManageDocumentHistory)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_MultiLanguage:
                                companyDivisionSetup.Basic.MultiLanguage = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_BusinessVertical:
                                companyDivisionSetup.Basic.BusinessVertical = (LANRERIABusinessVertical)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_ExpenseBudget:
                                companyDivisionSetup.Basic.ExpenseBudget = (LANRERIABudgetConfiguration)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;
                            case LANRERIACompanyDivisionSetupType.basicInformation_PostUnAuthorizedFinancial:
                                companyDivisionSetup.Basic.PostUnAuthorizedFinancial = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;
                            case LANRERIACompanyDivisionSetupType.basicInformation_BaseCurrencyID:
                                // A stored value that is not a valid GUID falls back to the
                                // ConsolidationCurrency argument, the same fallback the migration
                                // uses.
                                if (LANRERIAValidateData.IsValidGUID(drow["LANRERIAValue"]) == true)
                                {
                                    companyDivisionSetup.Basic.BaseCurrencyID = LANRERIAConvert.ToGuid(drow["LANRERIAValue"]);
                                }
                                else
                                {
                                    companyDivisionSetup.Basic.BaseCurrencyID = ConsolidationCurrency;
                                }

                                // Loads the full company currency list to find the name. This
                                // happens once per basicInformation_BaseCurrencyID row.
                                DataSet dsCurrency = LANRERIAStaticDataAccessFunctions.GetDataSet(objUtilityDataAccess, FCADBQueries.LANRERIAGetQueryType.CommonData, FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_854_CompanyCurrency,
                                                                                            strDataDBName, new object[] { String.Empty }, true);

                                // Both early breaks leave BaseCurrencyName unset, which is null in
                                // this branch, while BaseCurrencyID is already assigned.
                                if (LANRERIAValidateData.IsNotValidDataSet(dsCurrency) == true)
                                {
                                    break;
                                }

                                DataRow[] drowCurrency = dsCurrency.Tables[0].Select("ID = '" + companyDivisionSetup.Basic.BaseCurrencyID + "'");
                                if (drowCurrency == null || drowCurrency.Length == 0)
                                {
                                    break;
                                }

                                companyDivisionSetup.Basic.BaseCurrencyName = LANRERIAConvert.ToString(drowCurrency[0]["Name"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_PartyCreditDaysCheckingBasedOn:
                                companyDivisionSetup.Basic.PartyCreditDaysCheckingBasedOn = (LANRERIAPartyCreditDaysCheckingBasedOn)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_BankReceiptPaymentAsJournal:
                                companyDivisionSetup.Basic.BankReceiptPaymentAsJournal = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_SalesTeamReportingRequired:
                                companyDivisionSetup.Basic.SalesTeamReportingRequired = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_PartyAdvanceControlThroughOrder:
                                companyDivisionSetup.Basic.PartyAdvanceControlThroughOrder = (LANRERIAPartyAdvanceControlThroughOrder)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_ManagePartyReconciliation:
                                companyDivisionSetup.Basic.ManagePartyReconciliation = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_RevenueBudget:
                                companyDivisionSetup.Basic.RevenueBudget = (LANRERIABudgetConfiguration)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_UseRollingMillProduction:
                                companyDivisionSetup.Basic.UseRollingMillProduction = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_UseLCCustomer:
                                companyDivisionSetup.Basic.UseLCCustomer = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_UseLCVendor:
                                companyDivisionSetup.Basic.UseLCVendor = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_TemplateBasedDiscountStructureInSales:
                                companyDivisionSetup.Basic.TemplateBasedDiscountStructureInSales = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_VehicleGateEntry:
                                companyDivisionSetup.Basic.VehicleGateEntry = (LANRERIAVehicleGateEntry)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.basicInformation_BankReconciallationOption:
                                companyDivisionSetup.Basic.BankReconciallationOption = (LANRERIABankReconciallationOption)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.taxation_SurchargeApplicable:
                                companyDivisionSetup.Taxation.SurchargeApplicable = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.taxation_SalesTaxCodeMappingBasedOn:
                                companyDivisionSetup.Taxation.SalesTaxCodeMappingBasedOn = (LANRERIATaxMappingBasedOn)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.taxation_PurchaseTaxCodeMappingBasedOn:
                                companyDivisionSetup.Taxation.PurchaseTaxCodeMappingBasedOn = (LANRERIATaxMappingBasedOn)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.taxation_ReduceRateByTaxRateInSales:
                                companyDivisionSetup.Taxation.ReduceRateByTaxRateInSales = (LANRERIAReduceRate)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.taxation_ReduceRateByTaxRateInPurchase:
                                companyDivisionSetup.Taxation.ReduceRateByTaxRateInPurchase = (LANRERIAReduceRate)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.taxation_AdditionalTaxRateComponent:
                                // This and the two cess components are plain ints and skip the
                                // enum cast.
                                companyDivisionSetup.Taxation.AdditionalTaxRateComponent = LANRERIAConvert.ToInt(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.taxation_ServiceInTaxCodeMappingBasedOn:
                                companyDivisionSetup.Taxation.ServiceInTaxCodeMappingBasedOn = (LANRERIATaxMappingBasedOn)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.taxation_ServiceOutTaxCodeMappingBasedOn:
                                companyDivisionSetup.Taxation.ServiceOutTaxCodeMappingBasedOn = (LANRERIATaxMappingBasedOn)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.taxation_POSSalesTaxCodeMappingBasedOn:
                                companyDivisionSetup.Taxation.POSSalesTaxCodeMappingBasedOn = (LANRERIATaxMappingBasedOn)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.excise_ExiceApplicable:
                                companyDivisionSetup.Taxation.ExiceApplicable = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.excise_ExiceType:
                                companyDivisionSetup.Taxation.ExiceType = (LANRERIAExciseType)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.excise_TDSApplicable:
                                companyDivisionSetup.Taxation.TDSApplicable = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.excise_ServiceTaxApplicable:
                                companyDivisionSetup.Taxation.ServiceTaxApplicable = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.excise_TCSTaxApplicable:
                                companyDivisionSetup.Taxation.TCSTaxApplicable = (LANRERIAYesNo)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.excise_ReduceRateByExciseRateInSales:
                                companyDivisionSetup.Taxation.ReduceRateByExciseRateInSales = (LANRERIAReduceRate)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.excise_ReduceRateByExciseRateInPurchase:
                                companyDivisionSetup.Taxation.ReduceRateByExciseRateInPurchase = (LANRERIAReduceRate)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.taxation_SwachBharatCessComponent:
                                companyDivisionSetup.Taxation.SwachBharatCessComponent = LANRERIAConvert.ToInt(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.excise_KrishiVikasCessComponent:
                                companyDivisionSetup.Taxation.KrishiVikasCessComponent = LANRERIAConvert.ToInt(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.excise_TDSRoundOff:
                                companyDivisionSetup.Taxation.TDSRoundOff = (LANRERIARoundOFF)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_InventoryLevel:
                                companyDivisionSetup.Inventory.InventoryLevel = (LANRERIAInventoryLevel)(LANRERIAConvert.ToInt(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_LookupPriority:
                                // Cleared before appending, so a second row for this key replaces
                                // the list rather than extending it. For example, a stored "3,1"
                                // leaves exactly two entries, 3 and 1, cast to
                                // LANRERIALookupPriority.
                                companyDivisionSetup.Inventory.LookupPriority.Clear();
                                foreach (string sValue in LANRERIAConvert.ToString(drow["LANRERIAValue"]).Split(','))
                                {
                                    companyDivisionSetup.Inventory.LookupPriority.Add((LANRERIALookupPriority)LANRERIAConvert.ToInt32(sValue));
                                }
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_useUPC:
                                companyDivisionSetup.Inventory.UseUPC = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_GLSetting:
                                companyDivisionSetup.Inventory.InventoryGLSetting = (LANRERIALedgerMappingBasedOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_StockCosting:
                                companyDivisionSetup.Inventory.StockCosting = (LANRERIAConsolidationLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_SalesGLSetting:
                                companyDivisionSetup.Inventory.SalesGLSetting = (LANRERIALedgerMappingBasedOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_MinimunReorderLevel:
                                companyDivisionSetup.Inventory.MinimunReorderLevel = (LANRERIAMinimumReOrderLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_ExtraFieldBasedOn:
                                companyDivisionSetup.Inventory.ExtraFieldBasedOn = (LANRERIAItemPropertyAtLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_AttributeBasedOn:
                                companyDivisionSetup.Inventory.AttributeBasedOn = (LANRERIAItemPropertyAtLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_SDAttributeBasedOn:
                                companyDivisionSetup.Inventory.SDAttributeBasedOn = (LANRERIAItemPropertyAtLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_MDAttributeBasedOn:
                                companyDivisionSetup.Inventory.MDAttributeBasedOn = (LANRERIAItemPropertyAtLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_PurchaseGLSetting:
                                companyDivisionSetup.Inventory.PurchaseGLSetting = (LANRERIALedgerMappingBasedOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_InwardRateOn:
                                companyDivisionSetup.Inventory.InwardRateOn = (LANRERIARateItemLevelOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_OutwardRateOn:
                                companyDivisionSetup.Inventory.OutwardRateOn = (LANRERIARateItemLevelOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_TransporterRateAttributes:
                                {
                                    string strField = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                    // A fresh list for each row. A blank value leaves it empty
                                    // rather than adding an entry for zero.
                                    companyDivisionSetup.Inventory.TransporterRateAttributes = new List<LANRERIATransporterRateAttribute>();
                                    if (String.IsNullOrWhiteSpace(strField) == false)
                                    {
                                        foreach (var itemField in strField.Split(','))
                                        {
                                            companyDivisionSetup.Inventory.TransporterRateAttributes.Add((LANRERIATransporterRateAttribute)LANRERIAConvert.ToInt32(itemField));
                                        }
                                    }
                                }
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_TransporterRateQty:
                                companyDivisionSetup.Inventory.TransporterRateQty = (LANRERIATransportationBasedOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_ServiceInType:
                                companyDivisionSetup.Inventory.ServiceInwardType = (LANRERIAServiceInOutTypeOnSetup)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_ServiceOutType:
                                companyDivisionSetup.Inventory.ServiceOutwardType = (LANRERIAServiceInOutTypeOnSetup)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;


                            case LANRERIACompanyDivisionSetupType.inventory_COGsGLSetting:
                                companyDivisionSetup.Inventory.COGsGLSetting = (LANRERIALedgerMappingBasedOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));

                                break;
                            case LANRERIACompanyDivisionSetupType.inventory_StockChecking:
                                companyDivisionSetup.Inventory.StockChecking = (LANRERIAConsolidationLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_UseMultiDetailAsSerialNumber:
                                companyDivisionSetup.Inventory.UseMultiDetailAsSerialNumber = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_BrandWiseDocument:
                                companyDivisionSetup.Inventory.BrandWiseDocument = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_LookupLength:
                                companyDivisionSetup.Inventory.LookupLength = LANRERIAConvert.ToInt32(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_PostUnAuthorizedStock:
                                companyDivisionSetup.Inventory.PostUnAuthorizedStock = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_ServiceInwardGLSetting:
                                companyDivisionSetup.Inventory.ServiceInwardGLSetting = (LANRERIALedgerMappingBasedOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_ServiceOutwardGLSetting:
                                companyDivisionSetup.Inventory.ServiceOutwardGLSetting = (LANRERIALedgerMappingBasedOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_IntegrateInventoryWithFinance:
                                companyDivisionSetup.Inventory.IntegrateInventoryWithFinance = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_SecondarySalesRegistration:
                                companyDivisionSetup.Inventory.SecondarySalesRegistration = (LANRERIASecondarySaleRegistration)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_UseWarrantySystem:
                                companyDivisionSetup.Inventory.UseWarrantySystem = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_ChronologyInSerialIssue:
                                companyDivisionSetup.Inventory.ChronologyInSerialIssue = (LANRERIAChronologyInBatchIssue)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_StockValuationMethod:
                                companyDivisionSetup.Inventory.StockValuationMethod = (LANRERIAStockValuation)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_QuantityConversion:
                                companyDivisionSetup.Inventory.QuantityConversion = (LANRERIAQuantityConversion)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_StockCheckingItemLevel:
                                companyDivisionSetup.Inventory.StockCheckingItemLevel = (LANRERIAStockCheckingItemLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_ItemBalanceDisplayConfig:
                                // Split on '#', unlike the comma-separated priority lists, and the
                                // entries stay strings. For example, "A#B" gives two entries, and
                                // an empty value gives one empty entry.
                                companyDivisionSetup.Inventory.ItemBalanceDisplayConfig.Clear();
                                foreach (string sValue in LANRERIAConvert.ToString(drow["LANRERIAValue"]).Split('#'))
                                {
                                    companyDivisionSetup.Inventory.ItemBalanceDisplayConfig.Add(sValue);
                                }
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_ItemRateDecimal:
                                companyDivisionSetup.Inventory.ItemRateDecimal = (LANRERIAItemRateDecimal)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_PlantCapacityPerDayBasedOn:
                                companyDivisionSetup.Inventory.PlantCapacityPerDayBasedOn = (LANRERIAPlantCapacityPerDayBasedOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_ItemBalanceString:
                                companyDivisionSetup.Inventory.ItemBalanceString = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_CartonWiseIssueDetail:
                                companyDivisionSetup.Inventory.CartonWiseIssueDetail = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_POSOrderBooking:
                                companyDivisionSetup.Inventory.POSOrderBooking = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_MarkupRateRoundOff:
                                companyDivisionSetup.Inventory.MarkupRateRoundOff = (LANRERIARoundOFF)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_WHGroupRequired:
                                companyDivisionSetup.Inventory.WHGroupRequired = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_CustomerItemGroupBrandBinding:
                                companyDivisionSetup.Inventory.CustomerItemGroupBrandBinding = (LANRERIACustomerItemGroupBrandBinding)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_PartyLookupPriority:
                                // Same comma format and clearing as LookupPriority.
                                companyDivisionSetup.Inventory.PartyLookupPriority.Clear();
                                foreach (string sValue in LANRERIAConvert.ToString(drow["LANRERIAValue"]).Split(','))
                                {
                                    companyDivisionSetup.Inventory.PartyLookupPriority.Add((LANRERIAPartyLookupPriority)LANRERIAConvert.ToInt32(sValue));
                                }
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_IQCBasedOn:
                                companyDivisionSetup.Inventory.IQCBasedOn = (FCAIQCBasedOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_QualityParameterBasedOn:
                                companyDivisionSetup.Inventory.QualityParameterBasedOn = (LANRERIAItemPropertyAtLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_IssueSFGOnPackagingLine:
                                companyDivisionSetup.Inventory.IssueSFGOnPackagingLine = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;
                            case LANRERIACompanyDivisionSetupType.inventory_KitBasedMaterialHandling:
                                companyDivisionSetup.Inventory.KitBasedMaterialHandling = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;
                            case LANRERIACompanyDivisionSetupType.inventory_MinimunReorderItemLevel:
                                companyDivisionSetup.Inventory.MinimunReorderItemLevel = (LANRERIAMinimumReOrderItemLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;
                            case LANRERIACompanyDivisionSetupType.inventory_SkipActiveOrderCheckingOn:
                                companyDivisionSetup.Inventory.SkipActiveOrderCheckingOn = (LANRERIASkipActiveOrderCheckingOn)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_PurchaseExtraCostAllocationMethod:
                                companyDivisionSetup.Inventory.PurchaseExtraCostAllocationMethod = (LANRERIAPurchaseExtraCostAllocationMethod)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_UseBinQC:
                                companyDivisionSetup.Inventory.UseBinQC = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_UpdateSaleOfAlignBooks:
                                companyDivisionSetup.Inventory.UpdateSalesInAlignBooks = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.inventory_POSMarkup:
                                companyDivisionSetup.Inventory.POSMarkup = (FCAPOSMarkup)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.realEstateServiceTaxSpecialRateArea:
                                companyDivisionSetup.RealEstate.ServiceTaxSpecialRate_Area = LANRERIAConvert.ToDouble(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.realEstateServiceTaxSpecialRateAmount:
                                companyDivisionSetup.RealEstate.ServiceTaxSpecialRate_Amount = LANRERIAConvert.ToDouble(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.realEstateVATSpecialRateArea:
                                companyDivisionSetup.RealEstate.VATSpecialRate_Area = LANRERIAConvert.ToDouble(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.realEstateVATSpecialRateAmount:
                                companyDivisionSetup.RealEstate.VATSpecialRate_Amount = LANRERIAConvert.ToDouble(drow["LANRERIAValue"]);
                                break;


                            case LANRERIACompanyDivisionSetupType.realEstatePostFinancialOnDue:
                                companyDivisionSetup.RealEstate.PostFinancialOnDue = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.garmentUseKNP:
                                companyDivisionSetup.Garment.UseKNP = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;
                            case LANRERIACompanyDivisionSetupType.garmentGenerateMultiDetailUPC:
                                companyDivisionSetup.Garment.GenerateMultiDetailUPC = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;
                            case LANRERIACompanyDivisionSetupType.garmentStyleDetailAtComponentLevel:
                                companyDivisionSetup.Garment.StyleDetailAtComponentLevel = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;
                            case LANRERIACompanyDivisionSetupType.garmentUseLayerCard:
                                companyDivisionSetup.Garment.UseLayerCard = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;
                            case LANRERIACompanyDivisionSetupType.garmentBuyerOrderBasedStock:
                                // A blank value counts as Yes here. The other flags convert their
                                // text straight to a number.
                                if (String.IsNullOrWhiteSpace(LANRERIAConvert.ToString(drow["LANRERIAValue"])) == true)
                                {
                                    companyDivisionSetup.Garment.BuyerOrderBasedStock = LANRERIAYesNo.Yes;
                                }
                                else
                                {
                                    companyDivisionSetup.Garment.BuyerOrderBasedStock = (LANRERIAYesNo)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                }
                                break;
                            case LANRERIACompanyDivisionSetupType.aligousIntegrationBaseURL:
                                // Integration values are copied as plain text, with no fallbacks.
                                companyDivisionSetup.AlignBooksIntegration.BaseURL = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;
                            case LANRERIACompanyDivisionSetupType.aligousIntegrationUserName:
                                companyDivisionSetup.AlignBooksIntegration.UserName = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;
                            case LANRERIACompanyDivisionSetupType.aligousIntegrationPassword:
                                companyDivisionSetup.AlignBooksIntegration.Password = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;
                            case LANRERIACompanyDivisionSetupType.aligousIntegrationAPIKey:
                                companyDivisionSetup.AlignBooksIntegration.APIKey = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;
                            case LANRERIACompanyDivisionSetupType.aligousIntegrationCutOffDate:
                                companyDivisionSetup.AlignBooksIntegration.CutOffDate = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;

                            // ItemLevel, EnterpriseID, CompanyID and UserID are filled only here,
                            // since the migration writes no rows for them.
                            case LANRERIACompanyDivisionSetupType.AligousIntegrationItemLevel:
                                companyDivisionSetup.AlignBooksIntegration.ItemLevel = (LANRERIAAlignBookItemLevel)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;
                            case LANRERIACompanyDivisionSetupType.AlignousIntegrationEnterpriseID:
                                companyDivisionSetup.AlignBooksIntegration.EnterpriseID = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;
                            case LANRERIACompanyDivisionSetupType.AlingousIntegrationCompanyID:
                                companyDivisionSetup.AlignBooksIntegration.CompanyID = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;
                            case LANRERIACompanyDivisionSetupType.AlingousIntegrationUserID:
                                companyDivisionSetup.AlignBooksIntegration.UserID = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.general_MultipleCurrency:
                                // General enums convert the value with ToString before ToInt.
                                // MailVia is the exception and uses ToInt32 on the raw value.
                                companyDivisionSetup.General.MultipleCurrency = (LANRERIAYesNo)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_ConsolidationCurrency:
                                // The stored value is text that GetCurrencyID resolves to an ID,
                                // using both the company database name and the data database name.
                                // The raw text itself is not kept.
                                Guid ConsolidationCurrencyID = LANRERIAStaticDataAccessFunctions.GetCurrencyID(LANRERIAConvert.ToString(drow["LANRERIAValue"]), infoCluster.CompanyDBName, strDataDBName, objUtilityDataAccess);
                                companyDivisionSetup.General.ConsolidationCurrency = ConsolidationCurrencyID;
                                break;

                            case LANRERIACompanyDivisionSetupType.general_TimeFormat:
                                companyDivisionSetup.General.TimeFormat = (LANRERIATimeFormat)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_DateStyle:
                                companyDivisionSetup.General.DateStyle = (LANRERIADateTimeType)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_DateSeparator:
                                companyDivisionSetup.General.DateSeparator = (LANRERIADateMaskSeperator)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_NegativeAmountReverseTransaction:
                                companyDivisionSetup.General.NegativeAmountReverseTransaction = (LANRERIAYesNo)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;
                            case LANRERIACompanyDivisionSetupType.general_AllowSameSeriesInMultipleDocument:
                                companyDivisionSetup.General.AllowSameSeriesInMultipleDocument = (LANRERIAYesNo)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_WareHouseApplicable:
                                companyDivisionSetup.General.WareHouseApplicable = (LANRERIAYesNo)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_BillWiseOutstanding:
                                companyDivisionSetup.General.BillWiseOutstanding = (LANRERIADocWiseOutstanding)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_BalanceDisplayType:
                                companyDivisionSetup.General.BalanceDisplayType = (LANRERIABalanceFigure)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_BillWiseOutstandingAt:
                                companyDivisionSetup.General.BillWiseOutstandingAt = (LANRERIAPartyWiseOutstanding)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;
                            case LANRERIACompanyDivisionSetupType.general_MailServer:
                                companyDivisionSetup.General.MailServer = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;
                            case LANRERIACompanyDivisionSetupType.general_SMSServer:
                                companyDivisionSetup.General.SMSServer = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;
                            case LANRERIACompanyDivisionSetupType.general_SenderID:
                                companyDivisionSetup.General.SenderID = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;
                            case LANRERIACompanyDivisionSetupType.general_MailPassword:
                                companyDivisionSetup.General.MailPassword = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;
                            case LANRERIACompanyDivisionSetupType.general_MailVia:
                                companyDivisionSetup.General.MailVia = (LANRERIAEmailClientType)(LANRERIAConvert.ToInt32(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_BillsOSAllowNegativeAdjustment:
                                companyDivisionSetup.General.BillsOSAllowNegativeAdjustment = (LANRERIAYesNo)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_BarcodeDefaultSuffixCharacter:
                                companyDivisionSetup.General.BarcodeDefaultSuffixCharacter = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.general_MaxCashPayment:
                                // Parsed as a double from the text form of the value.
                                companyDivisionSetup.General.MaxCashPayment = LANRERIAConvert.ToDouble(LANRERIAConvert.ToString(drow["LANRERIAValue"]));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_SeperateDBForLog:
                                companyDivisionSetup.General.SeperateDBForLog = (LANRERIAYesNo)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_DefaultGLDivisionWise:
                                companyDivisionSetup.General.DefaultGLDivisionWise = (LANRERIAYesNo)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_ApplyPartyTypeWiseUserRight:
                                companyDivisionSetup.General.ApplyPartyTypeWiseUserRight = (LANRERIAYesNo)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_BajajFinanceSecuritykey:
                                companyDivisionSetup.General.BajajFinanceSecuritykey = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.general_ManageTimeLog:
                                companyDivisionSetup.General.ManageTimeLog = (LANRERIAYesNo)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_CashDiscountOnBill:
                                companyDivisionSetup.General.CashDiscountOnBill = (LANRERIACashDiscountOnBill)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_ManageSecondarySales:
                                companyDivisionSetup.General.ManageSecondarySales = (LANRERIAYesNo)(LANRERIAConvert.ToInt(LANRERIAConvert.ToString(drow["LANRERIAValue"])));
                                break;

                            case LANRERIACompanyDivisionSetupType.general_GSTEffectiveFrom:
                                // For the state with ISID 10, the stored date is ignored and
                                // DBMinimumDate is set whatever the row holds, including the empty
                                // value the migration writes for that state.
                                if (stateIsID == 10)
                                {
                                    companyDivisionSetup.General.GSTEffectiveFrom = LANRERIAConvert.DBMinimumDate;
                                }
                                else
                                {
                                    // For other states, the stored text is parsed. The migration
                                    // copies it unchanged from slot 27.
                                    companyDivisionSetup.General.GSTEffectiveFrom = LANRERIAConvert.ToDateTimeFromString(LANRERIAConvert.ToString(drow["LANRERIAValue"]));
                                }
                                break;
                            case LANRERIACompanyDivisionSetupType.general_WebServiceURL:
                                companyDivisionSetup.General.WebServiceURL = LANRERIAConvert.ToString(drow["LANRERIAValue"]);
                                break;

                            case LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_ProcessURL:
                                // Each MobiKwikSetup field falls back to a fixed value when its
                                // row holds only whitespace. SIEnabled falls back to "0".
                                companyDivisionSetup.General.MobiKwikSetup.ProcessURL = (!string.IsNullOrWhiteSpace(LANRERIAConvert.ToString(drow["LANRERIAValue"]))) ? LANRERIAConvert.ToString(drow["LANRERIAValue"]) : "https://test.mobikwik.com/mobikwik/";
                                break;

                            case LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_MID:
                                companyDivisionSetup.General.MobiKwikSetup.MID = (!string.IsNullOrWhiteSpace(LANRERIAConvert.ToString(drow["LANRERIAValue"]))) ? LANRERIAConvert.ToString(drow["LANRERIAValue"]) : "YOUR_MOBIKWIK_MID";
                                break;

                            case LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_MerchantName:
                                companyDivisionSetup.General.MobiKwikSetup.MerchantName = (!string.IsNullOrWhiteSpace(LANRERIAConvert.ToString(drow["LANRERIAValue"]))) ? LANRERIAConvert.ToString(drow["LANRERIAValue"]) : "TestMerchant";
                                break;

                            case LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_SecretKey:
                                companyDivisionSetup.General.MobiKwikSetup.SecretKey = (!string.IsNullOrWhiteSpace(LANRERIAConvert.ToString(drow["LANRERIAValue"]))) ? LANRERIAConvert.ToString(drow["LANRERIAValue"]) : "YOUR_MOBIKWIK_SECRET_KEY";
                                break;

                            case LANRERIACompanyDivisionSetupType.general_MobiKwikSetup_SIEnabled:
                                companyDivisionSetup.General.MobiKwikSetup.SIEnabled = (!string.IsNullOrWhiteSpace(LANRERIAConvert.ToString(drow["LANRERIAValue"]))) ? LANRERIAConvert.ToString(drow["LANRERIAValue"]) : "0";
                                break;
                        }
                    }
                }
            }

            // The default ledgers, of the division when they are kept division-wise, else of the
            // company: every LANRERIADefaultLedger has an entry, empty when none is stored.
            foreach (LANRERIADefaultLedger defaultLedger in Enum.GetValues(typeof(LANRERIADefaultLedger)))
            {
                // The indexer assigns rather than adds, so neither the seeding nor the later
                // overrides throw on an existing key.
                companyDivisionSetup.General.DefaultAccounts[defaultLedger] = new LANRERIALedger();
            }
            // Depends on DefaultGLDivisionWise having been read from the settings above. Moved any
            // earlier, this call would always pass Guid.Empty.
            DataSet dsDefaultAccounts = LANRERIAStaticDataAccessFunctions.GetDataSet(objUtilityDataAccess, FCADBQueries.LANRERIAGetQueryType.CommonData, FCADBQueries.LANRERIAGetQuerySubType.DefaultAccounts,
                                                                    strDataDBName, new object[] { companyDivisionSetup.General.DefaultGLDivisionWise == LANRERIAYesNo.Yes ? selectedDivisionID : Guid.Empty }, false);
            if (LANRERIAValidateData.IsNotValidDataSet(dsDefaultAccounts) == false)
            {
                foreach (DataRow drow in dsDefaultAccounts.Tables[0].Rows)
                {
                    LANRERIALedger ledger = new LANRERIALedger();
                    // GLID and GLName fill the ledger part, and SLID and SLName the party
                    // sub-ledger part. Both go through SetValue, with the ID and the name as text.
                    ledger.Ledger.SetValue(LANRERIAConvert.ToString(drow["GLID"]), LANRERIAConvert.ToString(drow["GLName"]));
                    ledger.Party_SubLedger.SetValue(LANRERIAConvert.ToString(drow["SLID"]), LANRERIAConvert.ToString(drow["SLName"]));
                    // The Type column maps the row to its enum key. A later row of the same type
                    // replaces an earlier one, and a number outside the enum adds an extra entry.
                    companyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)LANRERIAConvert.ToInt32(drow["Type"])] = ledger;
                }
            }

            // The server's date decides, among others, whether GST applies.
            DataSet dsServerDate = LANRERIAStaticDataAccessFunctions.GetDataSet(objUtilityDataAccess, FCADBQueries.LANRERIAGetQueryType.CommonQueries, FCADBQueries.LANRERIAGetQuerySubType.ServerCurrentDate,
                                                                    strDataDBName, new object[0], true);
            // A null dataset falls back to the local date. Otherwise the ServerDate column of the
            // first row is used.
            companyDivisionSetup.General.ServerCurrentDate = dsServerDate == null ? DateTime.Today : LANRERIAConvert.ToDateTime(dsServerDate.Tables[0].Rows[0]["ServerDate"]);

            // Unlike the other queries, this one runs against the company database
            // (infoCluster.CompanyDBName). It filters on the Order config type, the selected
            // division and the company's ID.
            object[] parameters = new object[1] { " And configType = " + LANRERIACompanyConfigType.Order.GetHashCode() + " And DivisionID = '" + selectedDivisionID + "'  And CompanyID = '" + infoCluster.CompanyInfo.Basic.ID + "'" };
            DataSet dsOrder = LANRERIAStaticDataAccessFunctions.GetDataSet(objUtilityDataAccess, FCADBQueries.LANRERIAGetQueryType.CommonData, FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_685_CompanyOrderConfig,
                                                                    infoCluster.CompanyDBName, parameters, false);

            if (LANRERIAValidateData.IsNotValidDataSet(dsOrder) == false)
            {
                // Only the first row's configValue is used. With no row, CustomizationFor keeps
                // General from the defaults, or the enum's zero value when stored rows exist.
                companyDivisionSetup.Basic.CustomizationFor = (LANRERIACustomizationFor)(LANRERIAConvert.ToInt32(dsOrder.Tables[0].Rows[0]["configValue"]));
            }

            // Cleared first because Dictionary.Add throws on a repeated key.
            companyDivisionSetup.Basic.dicKeyRatioComponent.Clear();
            // Short codes mapped to FCAKRAComponent values. They are fixed in code and not read
            // from storage.
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("GP", FCAKRAComponent.GrossProfit);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("NS", FCAKRAComponent.NetSales);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("CG", FCAKRAComponent.COGS);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("OI", FCAKRAComponent.OperatingIncome);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("NP", FCAKRAComponent.NetProfit);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("NI", FCAKRAComponent.Interest);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("SE", FCAKRAComponent.ServiceExpense);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("TAS", FCAKRAComponent.TotalAsset);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("EQ", FCAKRAComponent.Equity);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("FA", FCAKRAComponent.FixedAsset);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("WC", FCAKRAComponent.WorkingCapital);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("EB", FCAKRAComponent.EBIDTA);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("IC", FCAKRAComponent.InterestCoverage);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("NIE", FCAKRAComponent.NetIncomeAsPerIncomeStmt);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("RV", FCAKRAComponent.Revenue);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("ND", FCAKRAComponent.NetDebt);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("CA", FCAKRAComponent.CurrentAsset);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("CL", FCAKRAComponent.CurrentLiability);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("INV", FCAKRAComponent.Inventory);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("PP", FCAKRAComponent.PropertyPlantEquipment);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("CMS", FCAKRAComponent.CommonShares);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("OC", FCAKRAComponent.OperatingCost);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("TD", FCAKRAComponent.ProvisionForDepreciation);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("AR", FCAKRAComponent.NotGivenInDemo);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("PUR", FCAKRAComponent.Purchase);
            companyDivisionSetup.Basic.dicKeyRatioComponent.Add("TLB", FCAKRAComponent.TotalLiability);

            // Set last, after every step above has run.
            companyDivisionSetup.Initialized = true;
            return companyDivisionSetup;
            #endregion
        }

    }
}
