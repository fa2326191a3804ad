/*
 * Holds fixed identifiers as static readonly Guid fields, parsed once when the class is first
 * used. Two pairs of names share a value, so code that compares against either name of a pair
 * matches the same report. A Guid cannot be a const, so these values cannot appear in switch case
 * labels or attribute arguments; callers compare them with == or Equals.
 */
using System;

namespace CaltaNiaUtility
{
    /// <summary>
    /// Fixed IDs: the combined division, the super administrator and the report IDs that the
    /// report engine treats specially.
    /// </summary>
    public static class LANRERIAGuidConstants
    {
        /// <summary>
        /// Each field is parsed by new Guid(string) during type initialization. A malformed literal
        /// would throw there, and then every member of the class would fail with
        /// TypeInitializationException, so any edit to these strings breaks the whole class if it
        /// is not a valid Guid.
        /// </summary>
        public static readonly Guid DefCombinedDivisionID = new Guid("cd981be8-46aa-5ace-8f71-f3540a9c831f");
        /// <summary>
        /// The readonly modifier bars reassignment after type initialization, and Guid is an
        /// immutable value type, so no caller can change a stored ID.
        /// </summary>
        public static readonly Guid DefSuperAdminID = new Guid("50eaf36b-d39a-5c5e-b299-7507ae51620d");
        /// <summary>
        /// The report IDs from here on are ordered alphabetically by name. The order matters only
        /// for the two aliases, whose initializers read fields declared above them.
        /// </summary>
        public static readonly Guid RptDataAdvanceReceivedDetail = new Guid("ca405df3-b044-531d-9b88-a7a0b3faf27e");
        public static readonly Guid RptDataAdvanceToVendorDetail = new Guid("b924e957-b743-5fe7-8422-0abcc3af8b93");
        public static readonly Guid RptDataAdvanceToVendorSummary = new Guid("692e960c-d0e9-57c1-add5-f52a9e92c1e4");
        public static readonly Guid RptDataBillsDueFromVendorDetail = new Guid("166f6d78-deb7-5d9b-a7af-7d42b0a1d520");
        /// <summary>
        /// This is the source of the alias RptDataCustomerAgeingFifoBasedDetail. Static
        /// initializers run in textual order, so this declaration must stay above the alias or the
        /// alias would read Guid.Empty.
        /// </summary>
        public static readonly Guid RptDataCustomerAgeingAnalysis_CustomerAgeingFifoBasedDetail = new Guid("373268b0-df91-559e-8183-b330f0edbae1");
        /// <summary>
        /// This is likewise the source of RptDataVendorAgeingFifoBasedDetail, which must remain
        /// declared after it.
        /// </summary>
        public static readonly Guid RptDataCustomerAgeingAnalysis_VendorAgeingFifoBasedDetail = new Guid("eda70534-52df-552d-b0f2-419f1fc29500");
        // The FIFO ageing detail reports go under two names each: the ageing analysis menu's and their own.
        public static readonly Guid RptDataCustomerAgeingFifoBasedDetail = RptDataCustomerAgeingAnalysis_CustomerAgeingFifoBasedDetail;
        /// <summary>
        /// The summary report of the FIFO pair has its own literal; only the detail reports are
        /// aliased.
        /// </summary>
        public static readonly Guid RptDataCustomerAgeingFifoBasedSummary = new Guid("64eb8cea-6a2b-502c-9e33-a52178f9bf20");
        public static readonly Guid RptDataCustomerAgeingInvoiceTypeWise = new Guid("e6626c6a-daf8-50b2-a51c-8105fb123d1f");
        public static readonly Guid RptDataCustomerAgeingSummary = new Guid("e7f8d0ee-ac1f-54f7-9944-033b59407003");
        public static readonly Guid RptDataHaryanaVATReportsonPurchase_LP8_Return_DN_CN = new Guid("fe484179-d7e8-5551-9c82-f8f846f70c1f");
        public static readonly Guid RptDataHaryanaVATReportsonSalesLP_7_PartA_WithoutForm = new Guid("8fdad283-7479-5b73-a438-3c0cf1a7b606");
        public static readonly Guid RptDataHaryanaVATReportsonSalesLP_7_PartB_WithForm = new Guid("008e2338-e905-5378-b340-e34aa3993ce3");
        public static readonly Guid RptDataHaryanaVATReportsonSalesLP_7_PartD_WithoutTaz = new Guid("4bbd6e0e-0532-59d2-9d5a-223e9aeaca31");
        public static readonly Guid RptDataHaryanaVATReportsonSalesLS_10_Return_DN_CN = new Guid("6e08e51f-1e2f-5963-9908-a1c7af7823ac");
        public static readonly Guid RptDataHaryanaVATReportsonSalesLS_9A_WithoutForm = new Guid("e8f7e90b-8892-5d8e-bc60-f39b704f4e65");
        public static readonly Guid RptDataHaryanaVATReportsonSalesLS_9B_WithForm = new Guid("46903689-25e2-5dde-8657-fa844af5e81b");
        public static readonly Guid RptDataHaryanaVATReportsonSalesLS_9C_ToConsumer = new Guid("8d80b560-64d1-59eb-a773-058725b253de");
        public static readonly Guid RptDataHaryanaVATReportsonSalesLS_9D_LocalSalesSummary = new Guid("af4b2893-1dd7-5a58-8c47-ae711ccc0bcf");
        public static readonly Guid RptDataPurchaseDiscountDeviation = new Guid("fc546872-5508-55ae-9a6d-10a9c957f18f");
        public static readonly Guid RptDataPurchaseRateDeviation = new Guid("10425a6d-8f60-590f-bade-e5b2dad971b5");
        public static readonly Guid RptDataRetentionPayableDetail = new Guid("e08d4bea-7209-545c-ab2d-eb378723b288");
        public static readonly Guid RptDataRetentionReceivableDetail = new Guid("16f54a29-0687-5e91-bfd6-52786f2c1913");
        /// <summary>
        /// The RG1 and RG23APart1 families each come in five levels (group, sub-group, item,
        /// sub-item and item tariff), and each level has its own literal.
        /// </summary>
        public static readonly Guid RptDataRG1GroupLevel = new Guid("e381591e-450e-57ab-9ee3-e69067f455f9");
        public static readonly Guid RptDataRG1ItemLevel = new Guid("d45b4c9d-325e-542c-a9de-5693629cdd1f");
        public static readonly Guid RptDataRG1ItemTariffLevel = new Guid("49faab6e-853b-582e-acb8-0e1c5367dd0d");
        public static readonly Guid RptDataRG1SubGroupLevel = new Guid("7f157f18-3b55-5b42-b3d1-d8ef5b0aa621");
        public static readonly Guid RptDataRG1SubItemLevel = new Guid("b44cce29-da78-5bb5-a9a1-017c2021b404");
        public static readonly Guid RptDataRG23APart1GroupLevel = new Guid("361233ea-0a92-571f-8743-08c15ba56e71");
        public static readonly Guid RptDataRG23APart1ItemLevel = new Guid("46409ff8-d321-55d3-9fd9-c1ca4add7acf");
        public static readonly Guid RptDataRG23APart1ItemTariffLevel = new Guid("33278466-99e3-53fc-af95-12206daeb111");
        public static readonly Guid RptDataRG23APart1SubGroupLevel = new Guid("07f1afbc-c7a4-59a2-b384-f44c436f18fa");
        public static readonly Guid RptDataRG23APart1SubItemLevel = new Guid("c34f9bf4-8c1a-5fdb-bd91-c54571481186");
        public static readonly Guid RptDataSalesDiscountDeviation = new Guid("67a39bc8-71bb-5bf7-95e1-05c915e49fac");
        public static readonly Guid RptDataSalesRateDeviation = new Guid("f4ae079a-78e8-5699-8f10-c45342f46028");
        public static readonly Guid RptDataStockAgeingBasedOnSerialNo_Detail = new Guid("a9b335d1-6cf5-5f0d-a048-3972e8c3df51");
        public static readonly Guid RptDataUnbilledReceivableDetail = new Guid("4c2fff70-ad6e-5bd3-9312-21f948ce3b53");
        /// <summary>
        /// Alias of the vendor ageing analysis detail ID. The two names compare equal, so a check
        /// for either one treats both reports as one. If its source were declared below it, this
        /// field would stay Guid.Empty.
        /// </summary>
        public static readonly Guid RptDataVendorAgeingFifoBasedDetail = RptDataCustomerAgeingAnalysis_VendorAgeingFifoBasedDetail;
        public static readonly Guid RptDataVendorAgeingFifoBasedSummary = new Guid("9b6ffb7d-6649-5e32-bce9-dab00b22802a");
        public static readonly Guid RptDataVendorAgeingInvoiceTypeWise = new Guid("bc8e6c5b-ea49-5170-8099-c3c7a172c51e");
        public static readonly Guid RptDataVendorAgeingSummary = new Guid("a37f3e1a-2ac0-5183-acec-e4d37a0a0020");
        public static readonly Guid RptGPRatioAnalyses_DataStockValuationMethod = new Guid("f08e77f1-7822-503e-8790-cf2319224875");
    }
}
