// Enumerations of the utility layer, with the members that the project's files use.
namespace CaltaNiaUtility
{
    /// <summary>
    /// BOMType declares no base type, and neither does any other enum here, so each is stored as an
    /// int. A cast such as (BOMType)7 succeeds without error even though no member has that value.
    /// Enum.IsDefined returns false for it and ToString prints "7". Finished is 0, so an unassigned
    /// BOMType field reads as Finished.
    /// </summary>
    public enum BOMType
    {
        Finished = 0,
        RawMaterial = 1,
    }

    /// <summary>
    /// The values run from 0 to 8 in declaration order with no holes. (BalanceDisplayMode)8 is
    /// LANRERIA, and 9 or higher has no name. Because None is 0, it is also the value of any field
    /// that was never set.
    /// </summary>
    public enum BalanceDisplayMode
    {
        None = 0,
        OnlyThisVoucher = 1,
        Header = 2,
        MessageBox = 3,
        OnlyLastVoucher = 4,
        ForControls = 5,
        BranchWise = 6,
        CreditPlus = 7,
        LANRERIA = 8,
    }

    /// <summary>
    /// The only member is 0, which is also default(DataTableQuerySubType). An unset field and an
    /// explicit RptDataFromTable therefore hold the same value and cannot be told apart.
    /// </summary>
    public enum DataTableQuerySubType
    {
        RptDataFromTable = 0,
    }

    /// <summary>
    /// With no members, a value can only come from default, which is 0, or from a cast.
    /// Enum.GetValues returns an empty array, and Enum.IsDefined is false for every value,
    /// including 0.
    /// </summary>
    public enum FCABillSetupRoundOff
    {
    }

    /// <summary>
    /// Fixed is 0 and so is the default. The three Slab members follow as 1, 2 and 3, so a range
    /// test like value &gt;= SlabBookingAmount picks out exactly the slab kinds among the named
    /// values.
    /// </summary>
    public enum FCABrokerageType
    {
        Fixed = 0,
        SlabBookingAmount = 1,
        SlabRate = 2,
        SlabFlatCount = 3,
    }

    /// <summary>
    /// Sum is the only named value and equals default, so an unset field already holds Sum.
    /// </summary>
    public enum FCADataReportGroupOperation
    {
        Sum = 0,
    }

    /// <summary>
    /// RAJ is 1 and no member is 0. default(FCAFirmType), which is what an unset field holds, is
    /// therefore an unnamed value: ToString gives "0", and a switch with only case RAJ falls
    /// through to its default branch for it.
    /// </summary>
    public enum FCAFirmType
    {
        RAJ = 1,
    }

    /// <summary>
    /// None is 0, so a newly created object with a field of this type starts at None without an
    /// explicit assignment.
    /// </summary>
    public enum FCAIQCBasedOn
    {
        None = 0,
    }

    /// <summary>
    /// InHouse is 0 and External is 1, so an unset field reads as InHouse.
    /// </summary>
    public enum FCAItemProcurementType
    {
        InHouse = 0,
        External = 1,
    }

    /// <summary>
    /// The 26 members run from 0 to 25 without holes, one per line. Enum.GetValues returns 26
    /// entries. For example, (FCAKRAComponent)18 is Inventory, and 26 has no name.
    /// </summary>
    public enum FCAKRAComponent
    {
        GrossProfit = 0,
        NetSales = 1,
        COGS = 2,
        OperatingIncome = 3,
        NetProfit = 4,
        Interest = 5,
        ServiceExpense = 6,
        TotalAsset = 7,
        Equity = 8,
        FixedAsset = 9,
        WorkingCapital = 10,
        EBIDTA = 11,
        InterestCoverage = 12,
        NetIncomeAsPerIncomeStmt = 13,
        Revenue = 14,
        NetDebt = 15,
        CurrentAsset = 16,
        CurrentLiability = 17,
        Inventory = 18,
        PropertyPlantEquipment = 19,
        CommonShares = 20,
        OperatingCost = 21,
        ProvisionForDepreciation = 22,
        NotGivenInDemo = 23,
        Purchase = 24,
        TotalLiability = 25,
    }

    /// <summary>
    /// The first two names differ only in whether DEBIT or CREDIT comes first, but they are
    /// distinct values, 0 and 1. OBDAtGivenDate is 4, the last value.
    /// </summary>
    public enum FCAKRAFunction
    {
        SUMOFDEBITANDCREDITOF = 0,
        SUMOFCREDITANDDEBITOF = 1,
        SUMOFONLYDEBIT = 2,
        SUMOFONLYCREDIT = 3,
        OBDAtGivenDate = 4,
    }

    /// <summary>
    /// The single member is 0, so it equals the default of any field of this type.
    /// </summary>
    public enum FCAKRALevel
    {
        LEVEL_0 = 0,
    }

    /// <summary>
    /// FC is 0 and NonFC is 1, the same numbers that the sub-party grouping enum below gives to the
    /// same names. A cast between the two keeps these two names.
    /// </summary>
    public enum FCALedgerJournalDetailedListViewGroupByEnum
    {
        FC = 0,
        NonFC = 1,
    }

    /// <summary>
    /// FC and NonFC match the numbers of the detailed-list enum above, and None is an extra value,
    /// 2. Casting None to the detailed-list enum gives
    /// (FCALedgerJournalDetailedListViewGroupByEnum)2, which has no name there. The default of this
    /// enum is FC, not None.
    /// </summary>
    public enum FCALedgerJournalSubPartyGroupByEnum
    {
        FC = 0,
        NonFC = 1,
        None = 2,
    }

    /// <summary>
    /// No members are declared, so Enum.TryParse fails for any name but accepts a numeric string
    /// such as "3", and yields the unnamed value 3.
    /// </summary>
    public enum FCANameStyle
    {
    }

    /// <summary>
    /// None is 0 and equals the default, so an unset markup field compares equal to
    /// FCAPOSMarkup.None.
    /// </summary>
    public enum FCAPOSMarkup
    {
        None = 0,
    }

    /// <summary>
    /// Post is 0, so an unset option already equals Post.
    /// </summary>
    public enum FCAPostingOption
    {
        Post = 0,
    }

    /// <summary>
    /// Declares no members. Any value of this type is either the default 0 or a number cast in, and
    /// neither is named.
    /// </summary>
    public enum FCAPrefixDependency
    {
    }

    /// <summary>
    /// Panel is 0 and None is 1. An unset field therefore reads as Panel, not None, and a check
    /// against None will not catch a value that was never assigned.
    /// </summary>
    public enum FCAProductionIssueMethod
    {
        Panel = 0,
        None = 1,
    }

    /// <summary>
    /// No members: Enum.GetNames returns an empty array, and ToString on any value prints its
    /// number.
    /// </summary>
    public enum FCAQuantityAmount
    {
    }

    /// <summary>
    /// Normal is 0 and doubles as the default.
    /// </summary>
    public enum FCAReportDesignMode
    {
        Normal = 0,
    }

    /// <summary>
    /// None is 0, the default value.
    /// </summary>
    public enum FCASMSEmail
    {
        None = 0,
    }

    /// <summary>
    /// The five cases are 0 to 4. ServiceInCase (2) and ServiceOutCase (3) share their numbers with
    /// ServiceIn and ServiceOut in LANRERIABillSetupDocumentType. SalesCase is 0 while that enum's
    /// Sales is 7, so an int cast between the two enums keeps the numbers and only some of the
    /// names.
    /// </summary>
    public enum FCATaxCase
    {
        SalesCase = 0,
        PurchaseCase = 1,
        ServiceInCase = 2,
        ServiceOutCase = 3,
        POSSalesCase = 4,
    }

    /// <summary>
    /// Numeric is 0 and AlphaNumeric is 1, so Numeric is what an unset field holds.
    /// </summary>
    public enum FCATypeOfDocumentSetupType
    {
        Numeric = 0,
        AlphaNumeric = 1,
    }

    /// <summary>
    /// The three members are 0, 1 and 2. BED is the default.
    /// </summary>
    public enum FCAVATDefaultLedger
    {
        BED = 0,
        EduCessonBED = 1,
        SHECessonBED = 2,
    }

    /// <summary>
    /// The members are declared as 3, 1, 2, but Enum.GetValues sorts by value and returns ItemWise,
    /// SubItemWise, LotWise. No member is 0, so default(FPShowReportEnum) is unnamed and prints
    /// "0".
    /// </summary>
    public enum FPShowReportEnum
    {
        LotWise = 3,
        ItemWise = 1,
        SubItemWise = 2,
    }

    /// <summary>
    /// Values 0 to 4 follow declaration order. Asset, at 0, is the default.
    /// </summary>
    public enum GLNatureType
    {
        Asset = 0,
        Liability = 1,
        Subkant = 2,
        Jama = 3,
        FixedAssets = 4,
    }

    /// <summary>
    /// Twelve members run from 0 to 11. SubPartyOS, at 0, is the default, and Ledger (10) and
    /// SubLedger (11) come after AllBalancesIncludingAll_ALL (9) in value order.
    /// </summary>
    public enum GetBalanceType
    {
        SubPartyOS = 0,
        PartyOS = 1,
        Group = 2,
        GL = 3,
        SL = 4,
        Party = 5,
        SubParty = 6,
        ClosingBalance = 7,
        SupplierBalance = 8,
        AllBalancesIncludingAll_ALL = 9,
        Ledger = 10,
        SubLedger = 11,
    }

    /// <summary>
    /// The values 0 to 4 are consecutive. The three Retention kinds occupy 2, 3 and 4, so a test
    /// such as value &gt;= RetentionPACInvoice covers exactly those three among the named values.
    /// </summary>
    public enum InvoiceType
    {
        ProgressiveInvoice = 0,
        AdvanceInvoice = 1,
        RetentionPACInvoice = 2,
        RetentionFACInvoice = 3,
        RetentionOtherInvoice = 4,
    }

    /// <summary>
    /// None, at 0, is the only member and the default.
    /// </summary>
    public enum LANRERIAAlignBookItemLevel
    {
        None = 0,
    }

    /// <summary>
    /// None is 0, which every unset field of this type already holds.
    /// </summary>
    public enum LANRERIAAllowPOSCounter
    {
        None = 0,
    }

    /// <summary>
    /// No members, so Enum.IsDefined returns false for every value, including the default 0.
    /// </summary>
    public enum LANRERIAAttendance
    {
    }

    /// <summary>
    /// Six formats run from 0 to 5. Minus_Debit_Credit is 0 and therefore the default, and Dr_Cr
    /// (2) and CrDr (3) are separate values.
    /// </summary>
    public enum LANRERIABalanceFigure
    {
        Minus_Debit_Credit = 0,
        Minus = 1,
        Dr_Cr = 2,
        CrDr = 3,
        CrBal = 4,
        DrOrCr = 5,
    }

    /// <summary>
    /// Interim is 0 and is the only named value.
    /// </summary>
    public enum LANRERIABankReconciallationOption
    {
        Interim = 0,
    }

    /// <summary>
    /// Add is 0; no other member is declared.
    /// </summary>
    public enum LANRERIABillSetupAddDeduct
    {
        Add = 0,
    }

    /// <summary>
    /// The values start at 2 and skip 4, so 0, 1 and 4 have no names.
    /// default(LANRERIABillSetupDocumentType) is 0 and matches none of the members, which makes a
    /// switch need a default branch to cover an unset field.
    /// </summary>
    public enum LANRERIABillSetupDocumentType
    {
        ServiceIn = 2,
        ServiceOut = 3,
        Transporter = 5,
        Normal = 6,
        Sales = 7,
        Purchase = 8,
        POSSales = 9,
    }

    /// <summary>
    /// ItemWise is 0 and the default. The other five follow as 1 to 5 in declaration order.
    /// </summary>
    public enum LANRERIABillSetupRateMapping
    {
        ItemWise = 0,
        GroupwiseWithGroupBySetup = 1,
        ItemWiseWithGroupBySetup = 2,
        InBillingItemSetup = 3,
        PartyWise = 4,
        SubPartywise = 5,
    }

    /// <summary>
    /// Disable is 0, so an unset setting reads as Disable.
    /// </summary>
    public enum LANRERIABudgetConfiguration
    {
        Disable = 0,
    }

    /// <summary>
    /// General is 0 and the default. Garment and Hybrid are 1 and 2.
    /// </summary>
    public enum LANRERIABusinessVertical
    {
        General = 0,
        Garment = 1,
        Hybrid = 2,
    }

    /// <summary>
    /// None, at 0, is the sole member.
    /// </summary>
    public enum LANRERIACashDiscountOnBill
    {
        None = 0,
    }

    /// <summary>
    /// None is 0 and the only member.
    /// </summary>
    public enum LANRERIAChronologyInBatchIssue
    {
        None = 0,
    }

    /// <summary>
    /// Declares no members; only default and casts produce values.
    /// </summary>
    public enum LANRERIACommonWeeklyOff
    {
    }

    /// <summary>
    /// Order is 0 and the only member.
    /// </summary>
    public enum LANRERIACompanyConfigType
    {
        Order = 0,
    }

    /// <summary>
    /// The 143 members run from 0 to 142 without holes, one per line, so a member's value is its
    /// position. For example, taxation_SurchargeApplicable is 19 and inventory_InventoryLevel is
    /// 38. Inserting a line in the middle would shift every later value by one.
    /// </summary>
    public enum LANRERIACompanyDivisionSetupType
    {
        basicInformation_UseLogDisplay = 0,
        basicInformation_ManageDocumentHistory = 1,
        basicInformation_MultiLanguage = 2,
        basicInformation_BusinessVertical = 3,
        basicInformation_ExpenseBudget = 4,
        basicInformation_PostUnAuthorizedFinancial = 5,
        basicInformation_BaseCurrencyID = 6,
        basicInformation_PartyCreditDaysCheckingBasedOn = 7,
        basicInformation_BankReceiptPaymentAsJournal = 8,
        basicInformation_SalesTeamReportingRequired = 9,
        basicInformation_PartyAdvanceControlThroughOrder = 10,
        basicInformation_ManagePartyReconciliation = 11,
        basicInformation_RevenueBudget = 12,
        basicInformation_UseRollingMillProduction = 13,
        basicInformation_UseLCCustomer = 14,
        basicInformation_UseLCVendor = 15,
        basicInformation_TemplateBasedDiscountStructureInSales = 16,
        basicInformation_VehicleGateEntry = 17,
        basicInformation_BankReconciallationOption = 18,
        /// <summary>
        /// The taxation_ prefix starts at 19 right after the basicInformation_ block (0 to 18). The
        /// excise_ block follows at 28.
        /// </summary>
        taxation_SurchargeApplicable = 19,
        taxation_SalesTaxCodeMappingBasedOn = 20,
        taxation_PurchaseTaxCodeMappingBasedOn = 21,
        taxation_ReduceRateByTaxRateInSales = 22,
        taxation_ReduceRateByTaxRateInPurchase = 23,
        taxation_AdditionalTaxRateComponent = 24,
        taxation_ServiceInTaxCodeMappingBasedOn = 25,
        taxation_ServiceOutTaxCodeMappingBasedOn = 26,
        taxation_POSSalesTaxCodeMappingBasedOn = 27,
        excise_ExiceApplicable = 28,
        excise_ExiceType = 29,
        excise_TDSApplicable = 30,
        excise_ServiceTaxApplicable = 31,
        excise_TCSTaxApplicable = 32,
        excise_ReduceRateByExciseRateInSales = 33,
        excise_ReduceRateByExciseRateInPurchase = 34,
        /// <summary>
        /// A taxation_ member sits at 35 between excise_ members. Sorting by value therefore does
        /// not keep the prefixes together, and neither does a range test over 28 to 37.
        /// </summary>
        taxation_SwachBharatCessComponent = 35,
        excise_KrishiVikasCessComponent = 36,
        excise_TDSRoundOff = 37,
        inventory_InventoryLevel = 38,
        inventory_LookupPriority = 39,
        inventory_useUPC = 40,
        inventory_GLSetting = 41,
        inventory_StockCosting = 42,
        inventory_SalesGLSetting = 43,
        inventory_MinimunReorderLevel = 44,
        inventory_ExtraFieldBasedOn = 45,
        inventory_AttributeBasedOn = 46,
        inventory_SDAttributeBasedOn = 47,
        inventory_MDAttributeBasedOn = 48,
        inventory_PurchaseGLSetting = 49,
        inventory_InwardRateOn = 50,
        inventory_OutwardRateOn = 51,
        inventory_ServiceInType = 52,
        inventory_ServiceOutType = 53,
        inventory_COGsGLSetting = 54,
        inventory_StockChecking = 55,
        inventory_UseMultiDetailAsSerialNumber = 56,
        inventory_BrandWiseDocument = 57,
        inventory_LookupLength = 58,
        inventory_PostUnAuthorizedStock = 59,
        inventory_ServiceInwardGLSetting = 60,
        inventory_ServiceOutwardGLSetting = 61,
        inventory_IntegrateInventoryWithFinance = 62,
        inventory_SecondarySalesRegistration = 63,
        inventory_UseWarrantySystem = 64,
        inventory_ChronologyInSerialIssue = 65,
        inventory_StockValuationMethod = 66,
        inventory_QuantityConversion = 67,
        inventory_StockCheckingItemLevel = 68,
        inventory_ItemBalanceDisplayConfig = 69,
        inventory_ItemRateDecimal = 70,
        inventory_PlantCapacityPerDayBasedOn = 71,
        inventory_ItemBalanceString = 72,
        inventory_CartonWiseIssueDetail = 73,
        inventory_POSOrderBooking = 74,
        inventory_MarkupRateRoundOff = 75,
        inventory_WHGroupRequired = 76,
        inventory_CustomerItemGroupBrandBinding = 77,
        inventory_PartyLookupPriority = 78,
        inventory_IQCBasedOn = 79,
        inventory_QualityParameterBasedOn = 80,
        inventory_IssueSFGOnPackagingLine = 81,
        inventory_KitBasedMaterialHandling = 82,
        inventory_MinimunReorderItemLevel = 83,
        inventory_SkipActiveOrderCheckingOn = 84,
        inventory_PurchaseExtraCostAllocationMethod = 85,
        inventory_UseBinQC = 86,
        inventory_UpdateSaleOfAlignBooks = 87,
        inventory_POSMarkup = 88,
        /// <summary>
        /// The realEstate members, 89 to 93, carry no underscore after their prefix, unlike the
        /// blocks above. The garment members (94 to 98) and aligousIntegration members (99 to 103)
        /// follow the same form.
        /// </summary>
        realEstateServiceTaxSpecialRateArea = 89,
        realEstateServiceTaxSpecialRateAmount = 90,
        realEstateVATSpecialRateArea = 91,
        realEstateVATSpecialRateAmount = 92,
        realEstatePostFinancialOnDue = 93,
        garmentUseKNP = 94,
        garmentGenerateMultiDetailUPC = 95,
        garmentStyleDetailAtComponentLevel = 96,
        garmentUseLayerCard = 97,
        garmentBuyerOrderBasedStock = 98,
        aligousIntegrationBaseURL = 99,
        aligousIntegrationUserName = 100,
        aligousIntegrationPassword = 101,
        aligousIntegrationAPIKey = 102,
        aligousIntegrationCutOffDate = 103,
        /// <summary>
        /// The general_ block covers 104 to 136 and is followed by two inventory_ members at 137
        /// and 138. This places them far from the main inventory_ run of 38 to 88.
        /// </summary>
        general_MultipleCurrency = 104,
        general_ConsolidationCurrency = 105,
        general_TimeFormat = 106,
        general_DateStyle = 107,
        general_DateSeparator = 108,
        general_NegativeAmountReverseTransaction = 109,
        general_AllowSameSeriesInMultipleDocument = 110,
        general_WareHouseApplicable = 111,
        general_BillWiseOutstanding = 112,
        general_BalanceDisplayType = 113,
        general_BillWiseOutstandingAt = 114,
        general_MailServer = 115,
        general_SMSServer = 116,
        general_SenderID = 117,
        general_MailPassword = 118,
        general_MailVia = 119,
        general_BillsOSAllowNegativeAdjustment = 120,
        general_BarcodeDefaultSuffixCharacter = 121,
        general_MaxCashPayment = 122,
        general_SeperateDBForLog = 123,
        general_DefaultGLDivisionWise = 124,
        general_ApplyPartyTypeWiseUserRight = 125,
        general_BajajFinanceSecuritykey = 126,
        general_ManageTimeLog = 127,
        general_CashDiscountOnBill = 128,
        general_ManageSecondarySales = 129,
        general_GSTEffectiveFrom = 130,
        general_WebServiceURL = 131,
        general_MobiKwikSetup_ProcessURL = 132,
        general_MobiKwikSetup_MID = 133,
        general_MobiKwikSetup_MerchantName = 134,
        general_MobiKwikSetup_SecretKey = 135,
        general_MobiKwikSetup_SIEnabled = 136,
        inventory_TransporterRateAttributes = 137,
        inventory_TransporterRateQty = 138,
        /// <summary>
        /// The last four members, 139 to 142, have neither an underscore prefix nor a single shared
        /// leading word. Code that sorts members by their name prefix will not group them with the
        /// aligousIntegration block at 99 to 103.
        /// </summary>
        AligousIntegrationItemLevel = 139,
        AlignousIntegrationEnterpriseID = 140,
        AlingousIntegrationCompanyID = 141,
        AlingousIntegrationUserID = 142,
    }

    /// <summary>
    /// The seven names match the prefixes used in the division setup enum above, numbered 0 to 6 in
    /// the order those blocks first appear. That enum's general_ prefix has no counterpart here.
    /// </summary>
    public enum LANRERIACompanyGenralSetupSubType
    {
        basicInformation = 0,
        taxation = 1,
        excise = 2,
        inventory = 3,
        realEstate = 4,
        garment = 5,
        aligousIntegration = 6,
    }

    /// <summary>
    /// Division is 0 and Migration is 1. Division is the default.
    /// </summary>
    public enum LANRERIACompanyGenralSetupType
    {
        Division = 0,
        Migration = 1,
    }

    /// <summary>
    /// The four levels run from 0 to 3. None is 0 and the default.
    /// </summary>
    public enum LANRERIAConsolidationLevel
    {
        None = 0,
        Consolidated = 1,
        BranchWise = 2,
        Godownwise = 3,
    }

    /// <summary>
    /// No members are declared, so Enum.GetValues yields nothing.
    /// </summary>
    public enum LANRERIACreditDaysBasedOn
    {
    }

    /// <summary>
    /// Blank is 0 but is declared fourth. Enum.GetValues returns Blank, CreditDays, CreditLimit,
    /// MaximumLimit, NoLimits, All, and default reads as Blank.
    /// </summary>
    public enum LANRERIACreditLimitApply
    {
        CreditDays = 1,
        CreditLimit = 2,
        MaximumLimit = 3,
        Blank = 0,
        NoLimits = 4,
        All = 5,
    }

    /// <summary>
    /// The members are 0 to 3 in declaration order. BrandWise is the default.
    /// </summary>
    public enum LANRERIACreditLimitBasedOn
    {
        BrandWise = 0,
        BillWIse_BrandWise = 1,
        BillWise = 2,
        PartyWise = 3,
    }

    /// <summary>
    /// None is 0 and the only member.
    /// </summary>
    public enum LANRERIACustomerItemGroupBrandBinding
    {
        None = 0,
    }

    /// <summary>
    /// General is 0 and declared last. An unset field is General, and Enum.GetValues lists General
    /// first.
    /// </summary>
    public enum LANRERIACustomizationFor
    {
        RETAILSHOE = 1,
        RALLETRO = 2,
        General = 0,
    }

    /// <summary>
    /// Ten data types run from 0 to 9. Amount is 0 and the default, and AmountEditable (8) is not
    /// adjacent to Amount.
    /// </summary>
    public enum LANRERIADataReportColumnDataType
    {
        Amount = 0,
        NumericWithoutPoints = 1,
        NumericWithPointsForeign = 2,
        NumericWithPointsLocal = 3,
        Date = 4,
        ListDate = 5,
        Boolean = 6,
        Text = 7,
        AmountEditable = 8,
        TaxableValue = 9,
    }

    /// <summary>
    /// Twenty-five members run from 0 to 24. None is 7 and Blank is 20, so an unset field holds
    /// ExpectedSelected (0), not None. All (9), AllItems (23), AllItemsSelected (4) and AllMode
    /// (17) are four separate values.
    /// </summary>
    public enum LANRERIADataReportListStateEnum
    {
        ExpectedSelected = 0,
        Specific = 1,
        IncludeIDs = 2,
        ExcludeIDs = 3,
        AllItemsSelected = 4,
        Party = 5,
        FCADRLSAll = 6,
        None = 7,
        ExcludeList = 8,
        All = 9,
        Selected = 10,
        CheckedList = 11,
        SHOW_ALL = 12,
        FilterDependent = 13,
        AnyOfDependent = 14,
        Invisible = 15,
        ComboMode = 16,
        AllMode = 17,
        SelectOptionMode = 18,
        NonSelection = 19,
        Blank = 20,
        NoSelectAll = 21,
        ExcludeAll = 22,
        AllItems = 23,
        Include = 24,
    }

    /// <summary>
    /// The four subtypes run from 0 to 3. None is the default.
    /// </summary>
    public enum LANRERIADataReportParamControlSubTypeEnum
    {
        None = 0,
        Numeric = 1,
        Money = 2,
        Percentage = 3,
    }

    /// <summary>
    /// ComboItems is 0, so an unset control type reads as ComboItems, not as any of the primitive
    /// kinds.
    /// </summary>
    public enum LANRERIADataReportParamControlTypeEnum
    {
        ComboItems = 0,
        Int = 1,
        LongInt = 2,
        String = 3,
        DateTime = 4,
    }

    /// <summary>
    /// The values climb by one from 0 but skip 140, 165 and 202.
    /// (LANRERIADataReportParameterNameEnum)140 is a valid cast with no name, and Enum.GetValues
    /// returns 204 entries for the 207 numbers from 0 to 206.
    /// </summary>
    public enum LANRERIADataReportParameterNameEnum
    {
        BalanceDate = 0,
        PrintSetting = 1,
        PrintSubPartyYN = 2,
        ToDate = 3,
        DivisionID = 4,
        MainGroupID = 5,
        ItemID = 6,
        NewItemGroupID = 7,
        ItemCategoryID = 8,
        ItemCodeDescRadio = 9,
        FromDate = 10,
        PARA_STYLEID = 11,
        PARA_PO = 12,
        StyleID = 13,
        POID = 14,
        DateTo = 15,
        BranchID = 16,
        Division = 17,
        PartyID = 18,
        Branch = 19,
        AsOnDate = 20,
        ShowDayWiseSummary = 21,
        rptPrm_BranchIDs = 22,
        rptPrm_DivisionIDs = 23,
        rptPrm_GLIDs = 24,
        rptPrm_SLIDs = 25,
        rptPrm_EmployeeIDs = 26,
        rptPrm_LedgerAttributeIDs1 = 27,
        rptPrm_LedgerAttributeIDs2 = 28,
        rptPrm_LedgerAttributeIDs3 = 29,
        rptPrm_LedgerAttributeIDs4 = 30,
        rptPrm_LedgerAttributeIDs5 = 31,
        rptPrm_GroupPrimaryKey = 32,
        rptPrm_GroupLedger = 33,
        rptPrm_PeriodFrom = 34,
        rptPrm_LedgerAttributeIDs6 = 35,
        rptPrm_LedgerAttributeIDs7 = 36,
        rptPrm_LedgerAttributeIDs8 = 37,
        rptPrm_LedgerAttributeIDs9 = 38,
        rptPrm_LedgerAttributeIDs10 = 39,
        rptPrm_GLGroupIDs = 40,
        rptPrm_EmpIDs = 41,
        rptPrm_GroupID = 42,
        GroupBySLJournalDetailed = 43,
        FormID_ReportTypeWise_FormName = 44,
        GLInfo = 45,
        SLInfo = 46,
        SummarisedOn = 47,
        VoucherFromDate = 48,
        VoucherToDate = 49,
        SubParty = 50,
        Party = 51,
        Territory = 52,
        GroupByJournalSubParty = 53,
        AccountIDInComma = 54,
        FCADRPNameBranch = 55,
        FCADRPNameDivision = 56,
        FCADRPNameGL = 57,
        FCADRPNameParty = 58,
        FCADRPNamePartyCategory = 59,
        FCADRPNamePartyTerritory = 60,
        FCADRPNameSalesman = 61,
        FCADRPNameReportSubType = 62,
        FCADRPNameShowChequesOnHand = 63,
        FCADRPNameFromDate = 64,
        FCADRPNameToDate = 65,
        FCADRPNameTradeLedger = 66,
        Item = 67,
        ItemSubGroup = 68,
        ItemGroup = 69,
        ItemSubGroupID = 70,
        ItemGroupID = 71,
        EffectiveDate = 72,
        BranchIDCommon = 73,
        CostCategoryID = 74,
        AgingTypeOption = 75,
        ReportWise16 = 76,
        ReportWise24 = 77,
        Ledger = 78,
        Model = 79,
        SubGroup = 80,
        Group = 81,
        IsShowMoreAttributInSORecVsFin = 82,
        OrderItemID = 83,
        OrderItemSubGroupID = 84,
        OrderItemGroupID = 85,
        SeparateDispRows = 86,
        FixedInteger4 = 87,
        FixedInteger5 = 88,
        EndDate = 89,
        BOMItem = 90,
        Godown = 91,
        HSNCode = 92,
        IncludeZeroOpeningBalance = 93,
        AcctMonth = 94,
        AcctYear = 95,
        Style = 96,
        Order = 97,
        Lot = 98,
        DivisionLedger = 99,
        MultiDetValue4 = 100,
        ClassType = 101,
        EmployeeType = 102,
        NoOfDays = 103,
        PresentDays = 104,
        FromAmount = 105,
        ToAmount = 106,
        DocType = 107,
        BranchLedger = 108,
        Clearance = 109,
        ReportID = 110,
        Category = 111,
        WeekDays = 112,
        ViewType = 113,
        BaseAsOnFromDate = 114,
        AsOnToDate = 115,
        KarigarID = 116,
        ReportType = 117,
        CompanyID = 118,
        BasedOnDate = 119,
        LocationID = 120,
        DepartmentID = 121,
        BrokerPartyTypeID = 122,
        Receipt = 123,
        ShowReceipt = 124,
        ReportFor = 125,
        ProductID = 126,
        DesignID = 127,
        PartyTypeID = 128,
        MaterialItem = 129,
        MaterialType = 130,
        MaterialCategory = 131,
        StockFilter = 132,
        SaleBrokation = 133,
        ShowSaleBrokation = 134,
        DesignerID = 135,
        TillDate = 136,
        GroupID = 137,
        SubGroupID = 138,
        PartyDivision = 139,
        /// <summary>
        /// txtUSERID is 141 because PartyDivision ends at 139 and 140 is skipped.
        /// </summary>
        txtUSERID = 141,
        txtDivisionCode = 142,
        txtBranchCode = 143,
        txtPerformerCode = 144,
        txtAgentCode = 145,
        SalaryWages = 146,
        txtAdjustmentAmount = 147,
        txtFinYear = 148,
        txtFilterPeriodFrom = 149,
        txtViewPeriodFrom = 150,
        txtFilterPeriodTo = 151,
        txtViewPeriodTo = 152,
        txtWTOriginWHGRPCode = 153,
        txtFromWarehouseCode = 154,
        txtToWarehouseCode = 155,
        txtBarcode = 156,
        txtSIF = 157,
        txtItemSubDetail = 158,
        txtUPC = 159,
        txtBrandCode = 160,
        txtCurrency = 161,
        txtReference = 162,
        txtTax = 163,
        PartyName = 164,
        /// <summary>
        /// ParentType is 166, one past the skipped 165. The next members continue from there
        /// without further holes until 201.
        /// </summary>
        ParentType = 166,
        FromVType = 167,
        ParamLabelDebitPobInterestRate = 168,
        ParamLabelCreditPobInterestRate = 169,
        ParamDateTo = 170,
        ParamRdoLabelSortOptions = 171,
        ParamLabelMasterLedgers = 172,
        ParamBooleanShowBalance = 173,
        ParamChequeInHand = 174,
        StockQtyFrom = 175,
        StockQtyTo = 176,
        UserType = 177,
        UserID = 178,
        LoginDivisionID = 179,
        LoginBranchCode = 180,
        GodownID = 181,
        PItemGroup = 182,
        PItemCategory = 183,
        ItemName = 184,
        SubItemName = 185,
        PShowReportWith = 186,
        ItemLotCode = 187,
        FilterRecords = 188,
        Mode = 189,
        CostCentres = 190,
        Divisions = 191,
        ReportDate = 192,
        AgeingType = 193,
        AgeingRange = 194,
        CalculationType = 195,
        DepreciationType = 196,
        ShowMode = 197,
        BranchIDs = 198,
        DivisionIDs = 199,
        GodownIDs = 200,
        ExportsWithoutGST = 201,
        /// <summary>
        /// Branches is 203, following ExportsWithoutGST at 201 with 202 left unnamed. The list ends
        /// at IsAmountDecomposition, 206.
        /// </summary>
        Branches = 203,
        MultiPartyIds = 204,
        MultiAccountIds = 205,
        IsAmountDecomposition = 206,
    }

    /// <summary>
    /// GraphUniverseWeb is 0 and the only client type.
    /// </summary>
    public enum LANRERIADataReportViewClientType
    {
        GraphUniverseWeb = 0,
    }

    /// <summary>
    /// Hyphen is 0, so an unset separator already equals Hyphen.
    /// </summary>
    public enum LANRERIADateMaskSeperator
    {
        Hyphen = 0,
    }

    /// <summary>
    /// DDMMYYYY, at 0, is the sole member and the default.
    /// </summary>
    public enum LANRERIADateTimeType
    {
        DDMMYYYY = 0,
    }

    /// <summary>
    /// Has no members, so any value, including default, is unnamed.
    /// </summary>
    public enum LANRERIADaysInMonth
    {
    }

    /// <summary>
    /// Fifty ledgers run from 0 to 49 without holes. Inventory is 0 and therefore the default.
    /// Purchases (18) and Purchase (5), and CashinHand (22) and Rpt_CashinHand (33), are distinct
    /// values.
    /// </summary>
    public enum LANRERIADefaultLedger
    {
        Inventory = 0,
        COGS = 1,
        TransporterFreight = 2,
        TransporterCheck = 3,
        Sales = 4,
        Purchase = 5,
        ExportLedgerForGST = 6,
        ImportLedgerForGST = 7,
        POSSales = 8,
        ExportSales = 9,
        DevenueReceipt = 10,
        ExpensesPayment = 11,
        LedgerForOpnStock = 12,
        LedgerForOpnStockUSN = 13,
        LedgerForDrCrNotes = 14,
        CompanyDefineStock = 15,
        ServicePurchase = 16,
        ServiceSales = 17,
        Purchases = 18,
        ServicePurchases = 19,
        VATonLocalPurchase = 20,
        VATonCentralPurchase = 21,
        CashinHand = 22,
        CashinHand_Locals = 23,
        CashinHand_Jobwork = 24,
        CashAtBank = 25,
        CashAtBank_Locals = 26,
        CashAtBank_JobWork = 27,
        Tax_TDS = 28,
        Rpt_Sundry_Debtors = 29,
        Rpt_Sundry_Creditors = 30,
        Rpt_Exports_Debtors = 31,
        Rpt_CashAtBank = 32,
        Rpt_CashinHand = 33,
        Rpt_CashAtBank_JobWork = 34,
        Rpt_CashinHand_Jobwork = 35,
        Rpt_CashAtBank_Locals = 36,
        Rpt_CashinHand_Locals = 37,
        Rpt_Sundry_Debtors_Locals = 38,
        Sales_BusinessSample = 39,
        GE_Receipe_Retail_Sales = 40,
        GE_Receipe_Retail_Sales_Taxable = 41,
        Sales_Jobwork = 42,
        GE_Receipe_Retail_Sales_Exports = 43,
        Sales_Jobwork_Locals = 44,
        Sales_Jobwork_Returnable = 45,
        Sundry_Debtors = 46,
        Exports_Debtors = 47,
        Sundry_Creditors = 48,
        Imports_Creditors = 49,
    }

    /// <summary>
    /// None is 0 and the sole member.
    /// </summary>
    public enum LANRERIADemandLetterType
    {
        None = 0,
    }

    /// <summary>
    /// Out is 0 and None is 1. An unset field reads as Out, so testing for None does not detect a
    /// value that was never assigned.
    /// </summary>
    public enum LANRERIADocMovement
    {
        Out = 0,
        None = 1,
    }

    /// <summary>
    /// NotApplicable is 0 and the default.
    /// </summary>
    public enum LANRERIADocWiseOutstanding
    {
        NotApplicable = 0,
    }

    /// <summary>
    /// No members; Enum.Parse fails on any name but accepts a number string.
    /// </summary>
    public enum LANRERIADocumentBased
    {
    }

    /// <summary>
    /// The seventy-one members run from 0 to 70 without holes. ProductionIssueMethod, at 0, is the
    /// default.
    /// </summary>
    public enum LANRERIADocumentSetupType
    {
        ProductionIssueMethod = 0,
        OtherMenu = 1,
        RawPanelMainRawQty = 2,
        RatePrefrence = 3,
        IntegratedWithFinance = 4,
        PostingInDelivery = 5,
        RefType = 6,
        TaxPrefrence = 7,
        TaxCodeIDIfExciseType0 = 8,
        IsBrandWiesRateInDocument = 9,
        PartyActivityRestrictOn = 10,
        PostingLedgerDivisionwise = 11,
        User1 = 12,
        User2 = 13,
        /// <summary>
        /// User9 is placed between User2 and User3, so the User numbers do not follow the values:
        /// User3 is 15, not 14, and User8 is 20.
        /// </summary>
        User9 = 14,
        User3 = 15,
        User4 = 16,
        User5 = 17,
        User6 = 18,
        User7 = 19,
        User8 = 20,
        AllowedDecimalPointForQuantity = 21,
        AllowedDecimalPointForRate = 22,
        AllowedDecimalPointForAmount = 23,
        HardCopyPrintSetup = 24,
        DirectPrint = 25,
        EmailPrintSetup = 26,
        BeforeSaveCalculateWeight = 27,
        Balance = 28,
        NormalLumberItemCode = 29,
        SaveChangeItemCode = 30,
        SaveChangeItemCost = 31,
        ChangeItemCodeReloadQuantityAndPrice = 32,
        ChangeItemCodeRemoveOldQuantityAndPrice = 33,
        ChangeItemCodeRemoveRelateItem = 34,
        ChangeCustomerChangePrice = 35,
        ChangeCustomerReCalculatePirce = 36,
        ChangeCustomerReCalculateQuantity = 37,
        AutoCreateLaborWhenInput = 38,
        HideCancelItem = 39,
        DisableSaveCodeMatch = 40,
        DisableAddNewItemCode = 41,
        MaximumForm = 42,
        ItemAllowEditQuantity = 43,
        DifferentSelectQuantityRule = 44,
        AutoFocusItemQuantity = 45,
        DisableAutoComplete = 46,
        ShowSpecialNote = 47,
        WordForSpecialNote = 48,
        LifeTimeForSpecialNote = 49,
        SpecialNoteLayout = 50,
        NoteTextBoxColor = 51,
        SpecialNoteFont = 52,
        TotalAttributes = 53,
        CustomeDocumentSetupName = 54,
        ObjectName = 55,
        DefaultNarration = 56,
        FirstTaxCode = 57,
        SecondTaxCode = 58,
        DefaultItem = 59,
        DefaultBranchID = 60,
        SalesBranchID = 61,
        DefaultGodownID = 62,
        SalesGodownID = 63,
        EtDocumentExtin = 64,
        UserGrid = 65,
        PostingRules = 66,
        UseShipping = 67,
        Scheduling = 68,
        LeftOutFromValuation = 69,
        LINKED = 70,
    }

    /// <summary>
    /// The declaration order is 2, 1, 0, 3, 4, 5. Enum.GetValues returns Active, Canceled, Closed,
    /// Inactive, New, InComplete, and an unset status is Active.
    /// </summary>
    public enum LANRERIADocumentStatus
    {
        Closed = 2,
        Canceled = 1,
        Active = 0,
        Inactive = 3,
        New = 4,
        InComplete = 5,
    }

    /// <summary>
    /// None is 0 and the only member.
    /// </summary>
    public enum LANRERIAEmailClientType
    {
        None = 0,
    }

    /// <summary>
    /// FCANonSalesmanData is 0 and the default. Code and Name are 1 and 2.
    /// </summary>
    public enum LANRERIAEmployeeData
    {
        FCANonSalesmanData = 0,
        Code = 1,
        Name = 2,
    }

    /// <summary>
    /// Both is 0, the default.
    /// </summary>
    public enum LANRERIAEmployeeType
    {
        Both = 0,
    }

    /// <summary>
    /// None is 0 and equals the default.
    /// </summary>
    public enum LANRERIAExciseType
    {
        None = 0,
    }

    /// <summary>
    /// GARMENTITEMTYPE_FABRIC is 0, so an unset item type reads as fabric rather than standard.
    /// </summary>
    public enum LANRERIAGarmentItemType
    {
        GARMENTITEMTYPE_FABRIC = 0,
        GARMENTITEMTYPE_STANDARD = 1,
    }

    /// <summary>
    /// Weft is 0 and the sole member.
    /// </summary>
    public enum LANRERIAGarmentKnitType
    {
        Weft = 0,
    }

    /// <summary>
    /// The digit in a level name does not match its value. Level3 is 1, Level2 is 2 and Level0 is
    /// 3, and no Level1 exists. Comparisons such as level &gt; Level2 order by value, so only
    /// Level0 is above Level2.
    /// </summary>
    public enum LANRERIAInventoryLevel
    {
        ItemLevel = 0,
        Level3 = 1,
        Level2 = 2,
        Level0 = 3,
    }

    /// <summary>
    /// Level0 is 1 here, while in LANRERIAInventoryLevel it is 3. Casting one enum to the other
    /// through int keeps the number, not the name:
    /// (LANRERIAInventoryLevel)LANRERIAItemPropertyAtLevel.Level0 is Level3.
    /// </summary>
    public enum LANRERIAItemPropertyAtLevel
    {
        None = 0,
        Level0 = 1,
    }

    /// <summary>
    /// Absolute is 0 and the only member.
    /// </summary>
    public enum LANRERIAItemPropertyCorrectionFactorBasedOn
    {
        Absolute = 0,
    }

    /// <summary>
    /// DecimalRate, at 0, is the only member.
    /// </summary>
    public enum LANRERIAItemRateDecimal
    {
        DecimalRate = 0,
    }

    /// <summary>
    /// English is 0 and the default.
    /// </summary>
    public enum LANRERIALanguageType
    {
        English = 0,
    }

    /// <summary>
    /// Invalid is 0, so an unset field holds Invalid. The two real bases are 1 and 2.
    /// </summary>
    public enum LANRERIALeaveDeductionBasedOn
    {
        Invalid = 0,
        LeaveWages = 1,
        FixedNumberOfDaysInAMonth = 2,
    }

    /// <summary>
    /// The values run from 0 to 24 without holes, but None is 15. An unset field therefore reads as
    /// CompanyWise, not None.
    /// </summary>
    public enum LANRERIALedgerMappingBasedOn
    {
        CompanyWise = 0,
        BranchWise = 1,
        DivisionWise = 2,
        TaxCode = 3,
        WarehouseWise = 4,
        CityWise = 5,
        BranchItemWise = 6,
        DivisionItemWise = 7,
        WarehouseItemWise = 8,
        ItemWise = 9,
        ItemSalesMaster = 10,
        ItemGroup = 11,
        ItemGroupWarehouseWise = 12,
        ItemGroupBranchWise = 13,
        ItemGroupDivisionWise = 14,
        None = 15,
        DivisionWiseItemMaster = 16,
        DivisionWiseItemGroup = 17,
        DivisionWiseItemSubGroup = 18,
        DivisionWiseItemType = 19,
        ItemGroupWise = 20,
        ItemMasterWise = 21,
        ItemTypeWise = 22,
        ItemSubGroupWise = 23,
        Item = 24,
    }

    /// <summary>
    /// ItemCode is 0 and the only member.
    /// </summary>
    public enum LANRERIALookupPriority
    {
        ItemCode = 0,
    }

    /// <summary>
    /// None is 0, the sole value.
    /// </summary>
    public enum LANRERIAManageDocumentHistory
    {
        None = 0,
    }

    /// <summary>
    /// The numbers are not in declaration order and are not all used. After 0 and 1 the list jumps
    /// to 3. The value 2 appears later as MT_BranchDivision, 11 as MT_SubLedgerCode and 41 as
    /// MT_ProjectDivision, while 39 and 40 have no names.
    /// </summary>
    public enum LANRERIAMappingType
    {
        GiftVoucherSales_Store = 0,
        GiftVoucherConsumption_Store = 1,
        GiftVoucherSales_Brand = 3,
        GiftVoucherConsumption_Brand = 4,
        DivisionVsItemGL = 5,
        DivisionVsItem = 6,
        GarMstStyleSize = 7,
        PartyType = 8,
        StyleSize = 9,
        StyleColor = 10,
        StyleShade = 12,
        UserVsSKUDesigner = 13,
        EmployeeVsCampaign = 14,
        CampaignVsEmpCategory = 15,
        CampaignVsProject = 16,
        MT_T2Name = 17,
        MT_T3Name = 18,
        MT_T4Name = 19,
        MT_T8Name = 20,
        /// <summary>
        /// MT_BranchDivision takes 2, the value skipped between GiftVoucherConsumption_Store (1)
        /// and GiftVoucherSales_Brand (3). Enum.GetValues therefore lists it third.
        /// </summary>
        MT_BranchDivision = 2,
        MT_WarehouseBranch = 21,
        MT_WarehouseDivision = 22,
        MT_ItemGroupDivision = 23,
        MT_ItemSubGroupDivision = 24,
        MT_BusinessPartnerSubDivision = 25,
        MT_BusinessPartnerSubCurrency = 26,
        /// <summary>
        /// MT_SubLedgerCode is 11, the value between StyleColor (10) and StyleShade (12).
        /// </summary>
        MT_SubLedgerCode = 11,
        MT_EmployeeLeave = 27,
        MT_LedgerCurrency = 28,
        MT_LeaveDivision = 29,
        /// <summary>
        /// MT_ProjectDivision is 41 although it is declared before 30 to 38. No member uses 39 or
        /// 40.
        /// </summary>
        MT_ProjectDivision = 41,
        MT_BranchMapping1 = 30,
        MT_BranchMapping2 = 31,
        MT_BranchMapping3 = 32,
        MT_BranchMapping4 = 33,
        MT_BranchMapping5 = 34,
        MT_FirstApprovalIDCode = 35,
        MT_EmployeeActivation = 36,
        MT_DivisionMapping = 37,
        MT_ProjectSiteMapping = 38,
    }

    /// <summary>
    /// The four list types run from 0 to 3. EmployeeMasterAgentKind is the default.
    /// </summary>
    public enum LANRERIAMasterListType
    {
        EmployeeMasterAgentKind = 0,
        AgentMaster = 1,
        PriceList = 2,
        TransmissionType = 3,
    }

    /// <summary>
    /// The largest enum here. NoDefaultUI is 0 and therefore the default. None (148), NONE (361),
    /// ALL_NONE (36) and Blank (159) are four different values, so a test against one does not
    /// match the others.
    /// </summary>
    public enum LANRERIAMenuMaster
    {
        NoDefaultUI = 0,
        GiftVoucherSales = 1,
        ProductionOrder = 2,
        ConsumptionTracking = 3,
        RawPanelWeb = 4,
        PanelInward = 5,
        PanelStitchingInward = 6,
        DeliveryOrder = 7,
        GSTProcessOutwardPanel = 8,
        FabricDesignMaster = 9,
        ProducationSlip = 10,
        CuttingOrder = 11,
        ProductionInvoice = 12,
        SpinningPackingList = 13,
        INVOICEORDERGIVENSALE = 14,
        ServiceDispatchNote = 15,
        ServiceDispatchNoteDept = 16,
        ServiceDispatchNoteSupply = 17,
        ServiceDispatchNoteWork = 18,
        ReceiptCreditNote = 19,
        PaymentDebitNote = 26,
        JournalEntry = 27,
        ItemOpeningBalance = 29,
        ItemOpeningBalance_USN = 30,
        ContraEntry = 31,
        NEWS_NAMEPAGE = 32,
        ART_MATERIAL_REQUIREMENT = 33,
        ECOMMERCE_DRIVER_COST_ADJUSTMENT = 34,
        ECOMMERCE_DRIVER_COST_ADJUSTMENT_REFLECTED_IN_RECEIPTS = 35,
        ALL_NONE = 36,
        VALUATIONRATE = 37,
        AUCTION_SALEORDER = 38,
        DELIVERY_CHALLAN = 39,
        ADVERTISEMENT_SPACE_ON_ADV_PORTAL = 40,
        GOODSERVICEINVOICE_WOORDER = 41,
        RECEIPTINVOICE_SERVICETAX = 42,
        RECEIPTINVOICE_GOODS = 43,
        RECEIPTINVOICE_SERVICETAX_WITHOUTORDER = 44,
        RECEIPTINVOICE_GOODS_WITHOUTORDER = 46,
        RECEIPTINVOICE_CIF = 47,
        INVOICEORDERTAKENSALE = 48,
        SALESCHALLAN = 50,
        INVOICEWITHORDER = 51,
        DeliveryChallan = 56,
        PackingSlip = 57,
        JobworkInvoice = 58,
        MaterialIssue = 59,
        ConsumptionSlip = 60,
        Production = 61,
        StockReconciliation = 62,
        SizeSortOrder = 63,
        ItemCompositionJW = 64,
        Service_OutWorkWeb = 65,
        JobworkChallan = 66,
        ExportInvoice = 67,
        Service_InWeb = 68,
        Service_OutWeb = 69,
        Customer_Distribution_Ageing_Summary = 71,
        CHALLANORDERTAKEN = 72,
        INDENT_SHEET = 73,
        CHALLANORDERGIVEN = 74,
        EtProductionOrder = 75,
        EtDelivery = 77,
        GODOWNINVOICE = 78,
        COMPACTDISCSCHEMEORDERTAKENFORSALE = 79,
        INVOICESALERETURN = 81,
        BILLSCOLLECTEDFORREMITTANCE = 82,
        INVOICECHALLANSALERETURN = 83,
        PACKINGLISTSALERETURN = 84,
        PACKINGLISTWITHORDER = 85,
        PACKINGLISTWITHOUTORDER = 86,
        ADVERTISING_BILLING = 87,
        RECEIPTCHALLAN = 88,
        RECEIPTINVOICERETURN = 89,
        RECEIPTCHALLANWITHORDER = 90,
        PURCHASEINVOICEWITHORDER = 91,
        RECEIPTCHALLANWITHOUTORDER = 92,
        QUOTATIONTAKEN = 93,
        ProfitLoss = 94,
        Trading = 95,
        BalanceSheet = 96,
        ManufacturingAccount = 97,
        Total_Trading = 98,
        Total_P_On = 99,
        Total_P_N = 100,
        Total_ProfitLoss = 101,
        PURCHASEORDER = 102,
        PURCHASECHALLANORDER = 103,
        GOODSRECEIPTORDER = 104,
        MATERIALISSUERETURN = 105,
        STORES = 106,
        MATERIALISSUERETURNWITHOUTREQUEST = 107,
        Profit_and_Loss = 108,
        SalesInvoiceWholesale = 109,
        PurchaseBill = 110,
        SalesOrder = 111,
        SalesInvoiceRetail = 112,
        SalesOrderEntry = 113,
        SalesReturnCreditNote = 114,
        SalesBoundary = 115,
        ServiceInvoice = 116,
        SalesProforma = 117,
        DispatchTracker = 118,
        Time_IQ_Attendance = 119,
        Commission = 120,
        PurchaseOrder = 121,
        ImportInvoice = 122,
        TransferIn = 123,
        TransferOut = 124,
        PurchaseReturn = 125,
        ServiceReturnInvoice = 126,
        SpinningMachineStatus = 127,
        KanInvoice = 128,
        MemoSales = 129,
        POSSalesWeb = 130,
        Revenue_Auditor_Summary = 131,
        Stock_Trial_with_Value = 132,
        TD_PURCHASE_ORDER = 133,
        TD_GOODS_RECEIPT_NOTE = 134,
        TD_GOODS_REJECTION = 135,
        TD_MATERIAL_ISSUE_TO_PROCESS = 136,
        TD_MATERIAL_REQ_FABRIC = 137,
        TD_MATERIAL_REQ_ACCESSORY = 138,
        TD_GAR_PRODUCTION_HALF_STITCHING = 139,
        TD_GAR_PRODUCTION_STITCH_COMPLETED = 140,
        TD_GAR_PRODUCTION_FINISHING_COMPLETED = 141,
        TD_GAR_PRODUCTION_PACKAGING_COMPLETED = 142,
        TD_DELIVERY_NOTE_DETAILS = 143,
        TD_GAR_PRODUCTION_COMPLETED = 144,
        TD_SUBCONTRACTOR_RECEIPT_JOBWORK_INWARD = 145,
        TD_SUBCONTRACTOR_RECEIPT_JOBWORK_REJECTION = 146,
        TD_SUBCONTRACTOR_JOBWORK_ORDER = 147,
        None = 148,
        Sales_Invoice = 149,
        Sales_Invoice_Register = 150,
        Purchase_Invoice = 151,
        Purchase_Invoice_Register = 152,
        CaltaNiaV2_PackingSlip = 153,
        CaltaNiaV2_PackingSlipLedger = 154,
        Price_List = 155,
        DebitNote = 156,
        MaterialReceipt = 157,
        PackagingSlip = 158,
        Blank = 159,
        EtRequisition = 160,
        Gross_Profit_Ratio_Analyses_StockValuation = 162,
        ConsumptionTrackingWeb = 163,
        CompositionItemCreation = 164,
        BinTransfer = 165,
        DirectEntry = 166,
        ItemProperty = 168,
        MasterParameter = 169,
        MasterItemBOM = 170,
        Default = 171,
        RawMaterialReceiptFromLabourReturn = 172,
        DeliveryChallanForJobwork = 173,
        DeliverytoCustomer = 174,
        StockValuationBrandWise = 175,
        VATForm31 = 176,
        FormPNBVat23 = 177,
        FormPNBVat24 = 178,
        RAJVAT08 = 179,
        RAJVAT08II = 180,
        RAJVATAnnex08_09 = 181,
        Challan = 182,
        BillOutstandingCreditorSummary = 183,
        LFMaterialReceiptIssue = 184,
        SalesDeliveryNote = 185,
        BillOfMaterial = 186,
        SaleBill = 187,
        GSTBill = 188,
        SaleOrder = 189,
        RawMaterialReceiveChallan = 190,
        RawMaterialReceiveNote = 192,
        RawMaterialIssueBackChallan = 193,
        SubConReceiveNote = 194,
        RawMaterialIssueChallan = 195,
        RawMaterialReceiveReturnChallan = 196,
        Job = 197,
        Dispatch = 198,
        /// <summary>
        /// Each member named MenuNNNN_ has the number from its name as its value; for example,
        /// Menu4758_LetterOfCreditSchedule is 4758. These members are declared in no numeric order.
        /// </summary>
        Menu4758_LetterOfCreditSchedule = 4758,
        Menu1013_STPAttribute = 1013,
        Menu2136_STPLetterofCreditRegister = 2136,
        Menu4326_MisGrid = 4326,
        Menu4760_TransferProductionToWarehouseWise = 4760,
        Menu4761_TransferProductionCompanyWise = 4761,
        Menu4343_ProductionBom = 4343,
        Menu4701_PackingAdvice = 4701,
        Menu4713_CustomerInvoiceReportPendingQty = 4713,
        Menu4710_OrderAndDispatchDue = 4710,
        Menu4711_OrderAndDispatchDueBalanceToAdvise = 4711,
        Menu4017_ReceiptsNotConvertedToSalesOrder = 4017,
        Menu4690_StoreRequisitionSlip = 4690,
        Menu4553_MaterialRequisitionSlip = 4553,
        Menu4683_StockAnalysisBranchWise = 4683,
        Menu4685_StockAnalysisCompanyWise = 4685,
        Menu4623_JobWorkIssuePendingStatusDetails = 4623,
        Menu4688_JobWorkReceivePendingStatusDetails = 4688,
        Menu4666_BlockCuttingAverageFactor = 4666,
        Menu4565_FabricStitchingMasterVsGateEntry = 4565,
        Menu4643_CameraCount = 4643,
        Menu4644_DailyWorkersInOut = 4644,
        Menu4641_ExportOSToSubParty = 4641,
        Menu4626_PendingAtOperation = 4626,
        Menu4645_PendingProductionFromLastOperation = 4645,
        Menu4635_TransitOrReworkPendingReport = 4635,
        Menu4637_JobWorkReceivablePendingReport = 4637,
        Menu4615_CreditNoteLetter = 4615,
        Menu4614_Balance = 4614,
        Menu4445_NonProductive = 4445,
        Menu4323_SalesOrderBillingLink = 4323,
        Menu4591_PurchaseRequistionandPurchaseOrderLink = 4591,
        Menu4461_BuyerDeliveryTracker = 4461,
        Menu4474_ProductionTrackerExFact = 4474,
        Menu4586_OutSideOrderStatus = 4586,
        /// <summary>
        /// Menu28_ProductionOrderChallanInfo takes 28, which the plain members skip between
        /// JournalEntry (27) and ItemOpeningBalance (29). Menu20 to Menu25, Menu45, Menu49, Menu52
        /// to Menu55, Menu70, Menu76, Menu80, Menu161, Menu167 and Menu191 likewise take values
        /// that the other members leave open.
        /// </summary>
        Menu28_ProductionOrderChallanInfo = 28,
        Menu4336_UniformIssueRegister = 4336,
        Menu4576_POVsProductionOrder = 4576,
        Menu4577_POVsFPPFMSPending = 4577,
        Menu4541_TNAConcernedStatus = 4541,
        Menu4540_TNAConcernedDateStatus = 4540,
        Menu4542_TNAConcernedDeptWiseDateStatus = 4542,
        Menu4543_TNAConcernedDeptWiseDelayStatus = 4543,
        Menu4537_SalesOrdersNotProcessed = 4537,
        Menu4529_PurchaseOrdersNotProcessed = 4529,
        Menu4532_InvoicesNotReceived = 4532,
        Menu4516_CashPositionSummary = 4516,
        Menu4517_BankPositionSummary = 4517,
        Menu4479_CampaignMapping = 4479,
        Menu4505_PurchaseQuotation = 4505,
        Menu4481_OrderPlanReport = 4481,
        Menu21_DispatchSchedule = 21,
        Menu4337_BuyerDeliveryStatus = 4337,
        Menu4143_SalesOrderDispatchSchedule = 4143,
        Menu4022_PCBPCSSummary = 4022,
        Menu4368_PO_GRN_INVOICE = 4368,
        Menu45_PurchaseOrderChallanInfo = 45,
        Menu191_StorePurchaseOrderChallanInfo = 191,
        Menu49_ReceiptChallan = 49,
        Menu52_PurchaseChallanInfo = 52,
        Menu4439_StorePO_GRN_INVOICE = 4439,
        Menu70_StoreRequestorSlip = 70,
        Menu76_StoreMaterialReceiptSlip = 76,
        Menu80_StorePurchaseBillChallan = 80,
        Menu4286_LabReports = 4286,
        Menu4371_DPR = 4371,
        Menu4077_DPM = 4077,
        Menu4004_TBWOcLNonOperational = 4004,
        Menu4101_StockRegisterSerialWise = 4101,
        Menu4103_StockRegisterPart1StockSheet = 4103,
        Menu4344_InvoiceDocNo = 4344,
        Menu4345_StockDetailsDC = 4345,
        Menu4364_MaterialRequisitionPurchaseLink = 4364,
        Menu4363_MaterialRequest_StoreRequestor = 4363,
        Menu20_MaterialRequestSlip = 20,
        Menu4365_StorePurchaseOrder_MRI = 4365,
        Menu4366_ChallanWOPurchaseBill = 4366,
        Menu161_NormWOPOIssueChallanInfo = 161,
        Menu167_NormWOPOBillChallanInfo = 167,
        Menu4030_ICRVsSCR = 4030,
        Menu4031_SCRVsID = 4031,
        Menu4406_TDSDeducted = 4406,
        Menu4099_ReceivableBills = 4099,
        Menu4104_ReceivablesBillsWeekly = 4104,
        Menu4102_ReceivablesBillsMonthly = 4102,
        Menu4105_ReceivablesBillsJobwork = 4105,
        Menu4201_EmployeeList = 4201,
        Menu4006_OutstandingLRU = 4006,
        Menu4005_OutstandingLRUStatusPrint = 4005,
        Menu4016_OutstandingLRUStatus = 4016,
        Menu4382_BillsPending_Receivables = 4382,
        Menu4383_BillsPending_ExportsReceivables = 4383,
        Menu4381_BillsPending_Payables = 4381,
        Menu4384_BillsPending_ImportsPayables = 4384,
        Menu4380_BillsPending_Cash = 4380,
        Menu4385_BillsPending_Bank = 4385,
        Menu4314_MapReport = 4314,
        Menu4438_MonthWiseStyleColorReport = 4438,
        Menu4207_EmployeeSalaryReport = 4207,
        Menu4157_AttributeNameReport = 4157,
        Menu4066_CostBehaviourReportWithSalary = 4066,
        Menu4027_PTCreditDebitMonthly = 4027,
        Menu4008_ConnectiveBreak = 4008,
        Menu4009_GodownPhysicalReconciliation = 4009,
        Menu4097_SalesVsSalesReturn_VATVsCST = 4097,
        Menu4295_SalesVsSalesReturn_GSTVsIGST_GSTVsCGSTVsSGST = 4295,
        Menu4096_IssuesToPartyAndReciepts_VAT_CST = 4096,
        Menu4095_AgeWisePendingSalesForm_C = 4095,
        Menu4294_AgeWisePendingSalesForm_H_IGSTCForm = 4294,
        Menu4276_CampaignRegister = 4276,
        Menu4262_LeavePostingReport = 4262,
        Menu4068_VoucherWiseOutstandingDetails = 4068,
        Menu4067_PartyWiseOutstandingSummary = 4067,
        Menu4069_PartyWiseBillWiseClearance = 4069,
        Menu4248_FullandFinal = 4248,
        Menu4249_FullandFinalLeave = 4249,
        Menu4237_PF12AReport = 4237,
        Menu4238_TDSReport = 4238,
        Menu4240_EmployeeWisePaySlip = 4240,
        Menu4255_OTSheet = 4255,
        Menu4231_ConsultantAttendanceSummary = 4231,
        Menu4230_ConsultantAttendanceDetails = 4230,
        Menu4588_InsuranceManagement = 4588,
        Menu4594_InsuranceManagementDateOfMaturity = 4594,
        Menu4202_MonthWiseEmpListOfBirthdayAndAnniversaryDate = 4202,
        Menu4023_GodownMaster = 4023,
        Menu4162_TransferGodown = 4162,
        Menu4175_TransferGodownDetailWise = 4175,
        Menu4024_ItemCostCenter = 4024,
        Menu4437_ProductMovement = 4437,
        Menu4049_LedgerReport = 4049,
        Menu4050_LedgerStatement_With_TransactionGrid = 4050,
        Menu4051_LedgerStatement_With_TransactionGrid_Only_Showing_LinkedAccounts = 4051,
        Menu4073_OutstandingStatus_Receivables = 4073,
        Menu4078_OutstandingStatus_Payables = 4078,
        Menu4422_GrossMarginwithFGClosingValuation = 4422,
        Menu25_SalesAllotmentChallanInfo = 25,
        Menu22_SalesInvoiceInfo = 22,
        Menu4423_GrossMarginwithRawMaterialClosingValuation = 4423,
        Menu55_InterBranchMaterialIssueSlip = 55,
        Menu4074_OutstandingStatus_ReceivablesWithLedger = 4074,
        Menu4075_OutstandingStatus_ReceivablesOnlyLedger = 4075,
        Menu4079_OutstandingStatus_PayablesWithLedger = 4079,
        Menu4080_OutstandingStatus_PayablesOnlyLedger = 4080,
        Menu4511_PaymentsInformation = 4511,
        Menu4512_ReceiptInformation = 4512,
        Menu4513_ExpenseInformation = 4513,
        Menu4514_IncomeInformation = 4514,
        Menu4062_CrvsTransactionGrid = 4062,
        Menu4116_CostSheet = 4116,
        Menu23_POSCashInfo = 23,
        Menu24_POSCreditInfo = 24,
        Menu53_POSCashPurchaseInfo = 53,
        Menu54_POSCreditPurchaseInfo = 54,
        Menu4087_WeaverWages = 4087,
        Menu4328_EmployeeActivityReportByTime = 4328,
        Menu4377_DailyActivityReport = 4377,
        Menu4358_GpsVsDuration = 4358,
        Menu4349_EmployeeDWR = 4349,
        Menu4306_WeavingPlan = 4306,
        Menu4305_ProductionPlan = 4305,
        Menu4176_TeamCategory = 4176,
        Menu4177_Team = 4177,
        Menu4156_AttendanceSummary = 4156,
        Menu4159_AttendanceReport = 4159,
        Menu4170_DailyPayrollSheet = 4170,
        Menu4173_PayrollRegister = 4173,
        Menu4360_ProductionSummary = 4360,
        Menu4390_EsiReport = 4390,
        Menu4391_PfReport = 4391,
        Menu4394_GateEntryPendingFromYarnIssueChallanSlip = 4394,
        /// <summary>
        /// KarigarIssueReceipt is 199 and continues the plain numbering after Dispatch (198). The
        /// run is only interrupted by the Menu-prefixed block with its own values.
        /// </summary>
        KarigarIssueReceipt = 199,
        Sales_Return = 200,
        AttributeMode = 201,
        SubDetailAttributeMode = 202,
        ItemStoreSudoWrapper = 203,
        ItemMaster = 204,
        ItemStoreList = 205,
        ItemAttribute = 206,
        InventoryMovement = 207,
        InventoryPlanning = 208,
        PurchaseRequisition = 209,
        PORef = 210,
        PRRef = 211,
        RptHSNWiseDayWiseStockSummary = 212,
        RptGSTR1 = 213,
        RptGSTR1Summary = 214,
        RptVoucherConfigurationRegister = 215,
        RptPartyMaterialStatus = 216,
        RptChildPartPurchasePlanning = 217,
        RptSlabBasedLeaveSummary = 218,
        RptGarIssueToCutterRegister = 219,
        RptGarRIBasedProductionRegister = 220,
        RptStockValuationDetail = 221,
        RptGarCuttingRegister = 222,
        RptGarStitchingRegister = 223,
        RptGarFinishingRegister = 224,
        RptGarPackingRegister = 225,
        RptGarEmbroideryRegister = 226,
        RptGarWashingRegister = 227,
        RptCartonInStock = 228,
        RptCartonInTransit = 229,
        RptCustomerPartyExceedingCreditLimit = 230,
        RptGarStyleKNPStatusReport = 231,
        RptServiceTaxRegister = 232,
        RptRG23APartII = 233,
        RptRG23CPartII = 234,
        RptUserMasterAndPrivileges = 235,
        RptBillCollectionSummary = 236,
        RptPendingForStatistics = 237,
        RptGarBuyerOrderStatusRegister = 238,
        RptGarCostAnalysisMaterialBased = 239,
        RptPartyLedgerSummaryWithAgeing = 240,
        RptSalesOrderVsDispatch = 241,
        RptWDOrderProcessSheet = 242,
        RptServerOrderRMSRNDetail = 243,
        RptGarAccessoriesRequirement = 244,
        RptGarKNPConsolidation = 245,
        RptGarKNPParameterReport = 246,
        RptGarBuyerOrderRegister = 247,
        RptGarStyleRegister = 248,
        RptKeyRatioAnalysis = 249,
        RptREBookingPaymentTransferRegister = 250,
        RptREDemandLetterDue = 251,
        RptRawMaterialIssueVsFinishReceiveRegister = 252,
        RptRG1Register = 253,
        RptRG23APartI = 254,
        RptDayWiseStockValuationSummary = 255,
        RptPRMusterRollRegister = 256,
        RptProjectManagementReport = 257,
        RptPLARegister = 258,
        RptHaryanaVATReportsOnSales = 259,
        RptHaryanaVATReportsOnPurchase = 260,
        RptHaryanaVATReportsOnStock = 261,
        RptSalesOrderSchedulingDetail = 262,
        RptVATComputation = 263,
        RptPartyInterestStatement = 264,
        RptHRBalanceLeaveSummary = 265,
        RptGroupInventoryReports = 266,
        RptStockTrialWithValue = 267,
        RptGroupInventoryAnalyses = 268,
        RptDlgStandardReportProperties = 269,
        RptREInterestDetail = 270,
        RptFormUPVAT24AnnexAB = 271,
        RptBrandwiseProfitAndLoss = 272,
        RptFormPNBVAT23 = 273,
        RptFormPNBVAT24 = 274,
        RptFormPNBVAT25 = 275,
        RptFormPNBVAT26 = 276,
        RptFormPNBVAT30 = 277,
        RptFormPNBVAT31 = 278,
        RptREBrokerageStatement = 279,
        RptStockValuationReport = 280,
        RptPOSStockSalesAnalysis = 281,
        RptBillwiseCustomerOutstanding = 282,
        RptBillwiseVendorOutstanding = 283,
        RptUnbilledReceivable = 284,
        RptRetentionReceivable = 285,
        RptAdvanceReceived = 286,
        RptRetentionPayable = 287,
        RptAdvanceToVendor = 288,
        RptBillsDueFromVendor = 289,
        RptCustomerCollectionProjection = 290,
        RptCustomerAgeingAnalysis = 291,
        RptVendorAgeingAnalysis = 292,
        RptStockAgeingBasedOnSerialNo = 293,
        RptItemStockAgeingAnalysis = 294,
        RptBillwisePaymentOutsdanding = 295,
        RptBillwiseVendorPaymentOutstanding = 296,
        RptBankInterestDetail = 297,
        RptLoanInterestDetail = 298,
        RptDLGDayWiseAccountsFlow = 299,
        RptCashBook = 300,
        RptGeneralLedger = 301,
        RptAttributeLedgerReport = 302,
        RptSubLedger = 303,
        RptSubPartyLedger = 304,
        RptStockLedger = 305,
        RptItemStockLedger = 306,
        RptServiceInwardVendorStockLedger = 307,
        RptHRPendingLoanDetail = 308,
        RptPartyLedgerTransaction = 309,
        RptLoyaltyPointsTransaction = 310,
        RptPrepaidCardTransaction = 311,
        RptSalesRegister = 312,
        RptPurchaseRegister = 313,
        RptDebitNoteRegister = 314,
        RptCreditNoteRegister = 315,
        RptTaxRegister = 316,
        RptTaxRegisterSummary = 317,
        RptTaxRegisterWithAttribute = 318,
        RptTaxRegisterWithAttributeSummary = 319,
        RptExpensesRegister = 320,
        RptJournalAdjustmentRegister = 321,
        RptSale = 322,
        RptPurchase = 323,
        RptDebitNote = 324,
        RptCreditNote = 325,
        RptExpenses = 326,
        RptDirectExpenses = 327,
        RptJournalAdjustment = 328,
        RptNonTaxInvoice = 329,
        RptDepreciationSchedule = 330,
        BillFile = 331,
        CustomerWiseBill = 332,
        BillFileAgainstStdProduct = 333,
        Delivery = 334,
        Requisition = 335,
        MaterialIssueRequest = 336,
        OpeningBalance = 337,
        IssueForProduction = 338,
        ReceiptFromProduction = 339,
        Consume = 340,
        ReceiptOfByProduct = 341,
        BatchProcessCost = 342,
        PongaForCapital = 343,
        StockDetail = 344,
        GeneralLedger = 345,
        AccountComparison = 346,
        StockLedger = 347,
        PartyLedger = 348,
        SubPartyLedger = 349,
        MaterialBalanceConfirmationSendReceive = 350,
        AdvanceRequestFIFOMonitoring = 351,
        PartyWiseHoldingAndSuggestedLedgerAccount = 352,
        PartyWiseHoldingAndSuggestedLedgerAccounting = 353,
        AdvanceAdjustmentDetail = 354,
        CompareBalanceandPODueDetails = 355,
        SuggestionView = 356,
        BalanceConfirmationLetterDetail = 357,
        SalesInvoiceConsolidatedBasedOnPartyDate = 358,
        PurchaseChallan = 359,
        PurchaseInvoice = 360,
        NONE = 361,
        Vendor = 362,
        Customer = 363,
        /// <summary>
        /// MT_BranchMaster and MT_WarehouseMaster jump to 1022 and 1023. The two members after
        /// them, SalesOrderAmendment and PurchaseOrderAmendment, return to 364 and 365.
        /// </summary>
        MT_BranchMaster = 1022,
        MT_WarehouseMaster = 1023,
        SalesOrderAmendment = 364,
        PurchaseOrderAmendment = 365,
    }

    /// <summary>
    /// ItemWise is 0 and None is 1, so an unset field reads as ItemWise.
    /// </summary>
    public enum LANRERIAMinimumReOrderItemLevel
    {
        ItemWise = 0,
        None = 1,
    }

    /// <summary>
    /// The eight levels run from 0 to 7. BranchWise (2) and Branch (5), DivisionWise (3) and
    /// Division (7), and WareHouseWise (4) and Godown (6) are distinct values, so matching one does
    /// not match its look-alike.
    /// </summary>
    public enum LANRERIAMinimumReOrderLevel
    {
        None = 0,
        CompanyWise = 1,
        BranchWise = 2,
        DivisionWise = 3,
        WareHouseWise = 4,
        Branch = 5,
        Godown = 6,
        Division = 7,
    }

    /// <summary>
    /// The values run from 1 to 28 and none is 0, so default(LANRERIAMiscCharges) has no name.
    /// Misc1 to Misc10 equal their digits; for example, Misc7 is 7.
    /// </summary>
    public enum LANRERIAMiscCharges
    {
        Misc1 = 1,
        Misc2 = 2,
        Misc3 = 3,
        Misc4 = 4,
        Misc5 = 5,
        Misc6 = 6,
        Misc7 = 7,
        Misc8 = 8,
        Misc9 = 9,
        Misc10 = 10,
        Service_EDU_Cess = 11,
        Service_EDU_CessOnEDU = 12,
        HS_EDU_Cess = 13,
        Discount1 = 14,
        Discount2 = 15,
        Tax = 16,
        Charges1 = 17,
        Charges2 = 18,
        Charges3 = 19,
        Charges4 = 20,
        Charges5 = 21,
        Charges6 = 22,
        Charges7 = 23,
        Charges8 = 24,
        Charges9 = 25,
        Charges10 = 26,
        PromotionDiscount1 = 27,
        CardDiscount = 28,
    }

    /// <summary>
    /// Quantity is 0 and the only member.
    /// </summary>
    public enum LANRERIAMiscDiscountBasedOn
    {
        Quantity = 0,
    }

    /// <summary>
    /// None is 0, the sole value.
    /// </summary>
    public enum LANRERIANegativeBankAction
    {
        None = 0,
    }

    /// <summary>
    /// No members are declared. Casting any int gives an unnamed value.
    /// </summary>
    public enum LANRERIAOverTimeEnum
    {
    }

    /// <summary>
    /// None is 0 and the only member.
    /// </summary>
    public enum LANRERIAPartyAdvanceControlThroughOrder
    {
        None = 0,
    }

    /// <summary>
    /// BillWise is 0 and None is 1, so an unset field means BillWise, not None.
    /// </summary>
    public enum LANRERIAPartyCreditDaysCheckingBasedOn
    {
        BillWise = 0,
        None = 1,
    }

    /// <summary>
    /// None is 0 and the default.
    /// </summary>
    public enum LANRERIAPartyLookupPriority
    {
        None = 0,
    }

    /// <summary>
    /// Part is 0 and the only member.
    /// </summary>
    public enum LANRERIAPartyWiseOutstanding
    {
        Part = 0,
    }

    /// <summary>
    /// StaticFolder is 0 and the only member.
    /// </summary>
    public enum LANRERIAPath
    {
        StaticFolder = 0,
    }

    /// <summary>
    /// Declares no members; Enum.GetNames returns an empty array.
    /// </summary>
    public enum LANRERIAPayPostingGLBasedOn
    {
    }

    /// <summary>
    /// Has no members, so every value of this type is unnamed.
    /// </summary>
    public enum LANRERIAPaySuppressHolidayWOffFor
    {
    }

    /// <summary>
    /// The values 0 to 3 follow declaration order. AverageAmount, not Rows, is the default.
    /// </summary>
    public enum LANRERIAPivotType
    {
        AverageAmount = 0,
        Rows = 1,
        Columns = 2,
        Values = 3,
    }

    /// <summary>
    /// None is 0 and the sole member.
    /// </summary>
    public enum LANRERIAPlantCapacityPerDayBasedOn
    {
        None = 0,
    }

    /// <summary>
    /// Party is 0, the only value.
    /// </summary>
    public enum LANRERIAPrice_DiscountCategoryBasedOn
    {
        Party = 0,
    }

    /// <summary>
    /// ByMRPValue is 0 and the only member.
    /// </summary>
    public enum LANRERIAPurchaseExtraCostAllocationMethod
    {
        ByMRPValue = 0,
    }

    /// <summary>
    /// Fixed is 0, the sole member.
    /// </summary>
    public enum LANRERIAQuantityConversion
    {
        Fixed = 0,
    }

    /// <summary>
    /// None, SubItem and UPC are 0, 1 and 2. None is the default.
    /// </summary>
    public enum LANRERIARateItemLevelOn
    {
        None = 0,
        SubItem = 1,
        UPC = 2,
    }

    /// <summary>
    /// Seven rate sources run from 0 to 6. LastTransactionRateInvoiceWiseOther is 0, so an unset
    /// preference reads as that source.
    /// </summary>
    public enum LANRERIARatePrefrence
    {
        LastTransactionRateInvoiceWiseOther = 0,
        RateAsPerValuation = 1,
        ListRateByAppliedDiscountMarkup = 2,
        LastTransactionRateInvoiceWiseOwn = 3,
        MasterRateLinkedWithLastPurchaseRate = 4,
        BRTRate = 5,
        TemplateBasedRate = 6,
    }

    /// <summary>
    /// None is 2, not 0, so an unset field reads as OnDocumentOrItem.
    /// </summary>
    public enum LANRERIAReduceRate
    {
        OnDocumentOrItem = 0,
        OnOrderItem = 1,
        None = 2,
    }

    /// <summary>
    /// Multiple, at 0, is the only option.
    /// </summary>
    public enum LANRERIAReportFilterSelectionOption
    {
        Multiple = 0,
    }

    /// <summary>
    /// None is 0 and the sole member.
    /// </summary>
    public enum LANRERIARestrictAction
    {
        None = 0,
    }

    /// <summary>
    /// The five members run from 0 to 4. Header is the default.
    /// </summary>
    public enum LANRERIARetrievalInfoType
    {
        Header = 0,
        MasterTableName = 1,
        DetailTableName = 2,
        HeaderFieldName = 3,
        AllowedQtyFieldName = 4,
    }

    /// <summary>
    /// FourPlace is 0 and NoRounding is 1, so an unset field reads as FourPlace rather than
    /// NoRounding.
    /// </summary>
    public enum LANRERIARoundOFF
    {
        FourPlace = 0,
        NoRounding = 1,
    }

    /// <summary>
    /// No members; any value reached is unnamed.
    /// </summary>
    public enum LANRERIASalaryComoponentType
    {
    }

    /// <summary>
    /// Both is 0 and the only member.
    /// </summary>
    public enum LANRERIASalaryWages
    {
        Both = 0,
    }

    /// <summary>
    /// Sales is 0 and Sale is 2; they are separate values, so a check for one does not match the
    /// other. Purchase is 1.
    /// </summary>
    public enum LANRERIASalePurchaseType
    {
        Sales = 0,
        Purchase = 1,
        Sale = 2,
    }

    /// <summary>
    /// Salesman is 0, the sole value.
    /// </summary>
    public enum LANRERIASalesmanAgent
    {
        Salesman = 0,
    }

    /// <summary>
    /// None is 0 and the only member.
    /// </summary>
    public enum LANRERIASalesmanType
    {
        None = 0,
    }

    /// <summary>
    /// None is 0, the default.
    /// </summary>
    public enum LANRERIASecondarySaleRegistration
    {
        None = 0,
    }

    /// <summary>
    /// None is 0, and Rollover and Rollback are 1 and 2.
    /// </summary>
    public enum LANRERIAServiceInOutType
    {
        None = 0,
        Rollover = 1,
        Rollback = 2,
    }

    /// <summary>
    /// None is 0 and the sole member.
    /// </summary>
    public enum LANRERIAServiceInOutTypeOnSetup
    {
        None = 0,
    }

    /// <summary>
    /// None, at 0, is the only value.
    /// </summary>
    public enum LANRERIAServiceUserType
    {
        None = 0,
    }

    /// <summary>
    /// None is 0 and the only member.
    /// </summary>
    public enum LANRERIASkipActiveOrderCheckingOn
    {
        None = 0,
    }

    /// <summary>
    /// User1 is 0 here, so it is also the default value.
    /// </summary>
    public enum LANRERIAStatusBarElement
    {
        User1 = 0,
    }

    /// <summary>
    /// None is 0, the only member.
    /// </summary>
    public enum LANRERIAStockCheckingItemLevel
    {
        None = 0,
    }

    /// <summary>
    /// Twelve methods run from 0 to 11 without holes. ActualFIFO is 0 and therefore the default,
    /// and LIFO is the highest at 11.
    /// </summary>
    public enum LANRERIAStockValuation
    {
        ActualFIFO = 0,
        ValuationMethodStockMaster = 1,
        ByLatestPurchaseRateWithExtraCost = 2,
        ByLatestPurchaseRate = 3,
        BySalesRateBeforeStockDate = 4,
        ByLatestPurchaseRateWithExtraCostOrSalesRate = 5,
        Moving = 6,
        MovingInwardOutwardWeightedAverage = 7,
        MicrosoftDynamicsNav = 8,
        NAV = 9,
        PointOfSale = 10,
        LIFO = 11,
    }

    /// <summary>
    /// Twelve bases run from 0 to 11. None is 0 and the default, and the five CityWise members are
    /// scattered at 2, 6, 9, 10 and 11.
    /// </summary>
    public enum LANRERIATaxMappingBasedOn
    {
        None = 0,
        ItemWise = 1,
        CityWiseState = 2,
        Branch = 3,
        Division = 4,
        Godown = 5,
        CityWiseBranch = 6,
        Party = 7,
        SubParty = 8,
        CityWiseCountryState = 9,
        CityWiseDivision = 10,
        CityWiseGodown = 11,
    }

    /// <summary>
    /// None is 0 and the only member.
    /// </summary>
    public enum LANRERIATaxPrefrence
    {
        None = 0,
    }

    /// <summary>
    /// IGST is 0 and the only member, so an unset field is IGST.
    /// </summary>
    public enum LANRERIATaxType
    {
        IGST = 0,
    }

    /// <summary>
    /// Hour24 is 0 and the sole member.
    /// </summary>
    public enum LANRERIATimeFormat
    {
        Hour24 = 0,
    }

    /// <summary>
    /// Declares no members; Enum.IsDefined rejects every value.
    /// </summary>
    public enum LANRERIATimeSheetEnteredBy
    {
    }

    /// <summary>
    /// OSAmount is 1 and no member is 0, so default(LANRERIATransactionTypesEnum) is unnamed and
    /// prints "0".
    /// </summary>
    public enum LANRERIATransactionTypesEnum
    {
        OSAmount = 1,
    }

    /// <summary>
    /// None is 0 and the only member.
    /// </summary>
    public enum LANRERIATransportationBasedOn
    {
        None = 0,
    }

    /// <summary>
    /// No members; values come only from default or casts.
    /// </summary>
    public enum LANRERIATransporterRateAttribute
    {
    }

    /// <summary>
    /// None is 6, while 0 is IserNameOrPasswordError. An unset field therefore reports that error
    /// kind rather than None.
    /// </summary>
    public enum LANRERIAUserLoginErrorType
    {
        IserNameOrPasswordError = 0,
        UserGroupInactive = 1,
        UserInactive = 2,
        UserWorkDayError = 3,
        UserWorkTimeError = 4,
        UserValidityError = 5,
        None = 6,
    }

    /// <summary>
    /// ItemGroup, at 0, is the only member.
    /// </summary>
    public enum LANRERIAUserVsAllowedMaster
    {
        ItemGroup = 0,
    }

    /// <summary>
    /// NotAvaliable is 0 and the only member.
    /// </summary>
    public enum LANRERIAVehicleGateEntry
    {
        NotAvaliable = 0,
    }

    /// <summary>
    /// No is 0 and Yes is 1, as with a bool converted by Convert.ToInt32. YesNo0 is a third value,
    /// 2, which no bool maps to.
    /// </summary>
    public enum LANRERIAYesNo
    {
        No = 0,
        Yes = 1,
        YesNo0 = 2,
    }

    /// <summary>
    /// NoTaxCode is 0 and the only member.
    /// </summary>
    public enum PurchaseExciseType
    {
        NoTaxCode = 0,
    }

    /// <summary>
    /// Import is 2 and Exports is 1, declared in that order, and no member is 0. An unset field is
    /// unnamed, and Enum.GetValues returns Exports before Import.
    /// </summary>
    public enum PurchaseGSTType
    {
        Import = 2,
        Exports = 1,
    }

    /// <summary>
    /// NoTaxCode is 0 and the only member, matching the purchase-side enum's single member.
    /// </summary>
    public enum SalesExciseType
    {
        NoTaxCode = 0,
    }

    /// <summary>
    /// Export is 1 and no member is 0. (PurchaseGSTType)SalesGSTType.Export is Exports, since both
    /// are 1.
    /// </summary>
    public enum SalesGSTType
    {
        Export = 1,
    }

    /// <summary>
    /// ItemWise, at 0, is the only member.
    /// </summary>
    public enum StockValuationLevelinProfitLoss
    {
        ItemWise = 0,
    }

    /// <summary>
    /// Message is 0 and DataBaseMessage is 1, so Message is the default.
    /// </summary>
    public enum StringType
    {
        Message = 0,
        DataBaseMessage = 1,
    }

    /// <summary>
    /// Five uses run from 0 to 4. SaleExport is 0 and therefore the default, not Sale, which is 1.
    /// </summary>
    public enum TaxUsedfor
    {
        SaleExport = 0,
        Sale = 1,
        BranchTransferSale = 2,
        PurchaseTaxFree = 3,
        PurchaseExempted = 4,
    }

    /// <summary>
    /// No members are declared, so Enum.GetValues returns an empty array.
    /// </summary>
    public enum ZennorexTransportationMode
    {
    }

    /// <summary>
    /// Declares no members; any value cast in has no name.
    /// </summary>
    public enum ZennorexVehicleType
    {
    }

    /// <summary>
    /// Only the first deduction and the first addition have explicit values. Every other member
    /// takes the previous value plus one, so the two blocks are 1 to 20 and 101 to 120, and 21 to
    /// 100 have no names. No member is 0, so the default is unnamed.
    /// </summary>
    public enum gcPayProcess
    {
        /// <summary>
        /// Counting continues across the line break. DeductionMisc11 on the next line is 11, and
        /// DeductionMisc20 ends at 20. Inserting a member anywhere in this block would shift every
        /// later deduction by one.
        /// </summary>
        DeductionMisc1 = 1, DeductionMisc2, DeductionMisc3, DeductionMisc4, DeductionMisc5, DeductionMisc6, DeductionMisc7, DeductionMisc8, DeductionMisc9, DeductionMisc10,
        DeductionMisc11, DeductionMisc12, DeductionMisc13, DeductionMisc14, DeductionMisc15, DeductionMisc16, DeductionMisc17, DeductionMisc18, DeductionMisc19, DeductionMisc20,
        /// <summary>
        /// AdditionMisc1 restarts the count at 101. For example, AdditionMisc15 is 115 and
        /// AdditionMisc20 is 120.
        /// </summary>
        AdditionMisc1 = 101, AdditionMisc2, AdditionMisc3, AdditionMisc4, AdditionMisc5, AdditionMisc6, AdditionMisc7, AdditionMisc8, AdditionMisc9, AdditionMisc10,
        AdditionMisc11, AdditionMisc12, AdditionMisc13, AdditionMisc14, AdditionMisc15, AdditionMisc16, AdditionMisc17, AdditionMisc18, AdditionMisc19, AdditionMisc20,
    }
}
