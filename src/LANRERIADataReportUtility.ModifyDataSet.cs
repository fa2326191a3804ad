/*
 * Post-processes a report's result DataSet before it is shown, working through a ref parameter so
 * each step sees what the step before it left. ModifyDataSet first applies steps shared by every
 * report: consolidated-division handling, an optional pivot chosen from a lookup table, and
 * T-format handling. It then picks one report-specific routine from the menu value and, for
 * several menus, also from the report GUID read out of the report parameters. Its last step,
 * AddLANRERIARunningBalanceColumn, copies each running-balance column into an "_Actual" twin, so
 * those copies hold the values left by all the earlier steps.
 */
using CaltaNiaUtility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        private void ModifyDataSet(ref DataSet dsToModify, LANRERIAMenuMaster menuMaster, Guid ReportID, LANRERIADataReportParameters ReportParameters, Dictionary<string, LANRERIAReportColumnConfiguration> dicColumnConfiguration, DataSet dsDataReportObjectWiseReportName, ref int ledgerIndex)
        {
            // guid is the report ID taken from the parameter set. It drives the pivot lookup below
            // and every GUID comparison inside the switch.
            Guid guid = LANRERIAConvert.ToGuid(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportID));
            // Runs for every report before anything else, so the pivot and all report-specific
            // routines work on the data set as this step leaves it.
            CustomizeForConsolidatedDivision(ref dsToModify, dicColumnConfiguration, ReportParameters);
            // Looks up the row for this report in the first table of the per-report lookup set,
            // using a filter expression on its ID column. An empty result simply skips the pivot
            // step.
            DataRow[] array = dsDataReportObjectWiseReportName.Tables[0].Select($"ID = '{guid}'");
            // The pivot step runs only when the row's IsLANRERIAPivot value is 1. The view client
            // type read from the same row is passed on with it.
            if (array.Length != 0 && LANRERIAConvert.ToInt32(array[0]["IsLANRERIAPivot"]) == 1)
            {
                // The integer read from the ViewClientType column is cast straight to the
                // view-client enum and handed to the pivot routine together with the column
                // configuration and menu value.
                CustomizeForLANRERIAPivot(ref dsToModify, guid, dicColumnConfiguration, ReportParameters, menuMaster, (LANRERIADataReportViewClientType)LANRERIAConvert.ToInt32(array[0]["ViewClientType"]));
            }
            // Runs for every menu after the optional pivot, so T-format handling sees pivoted data
            // when a pivot took place.
            CustomizeFor_T_Format(menuMaster, ref dsToModify);
            // Holds the first table as it stands before the switch. It is read only by the
            // sales/purchase register branch further down.
            DataTable dataTable = dsToModify.Tables[0];
            switch (menuMaster)
            {
                case LANRERIAMenuMaster.RptHSNWiseDayWiseStockSummary:
                    Customize_HSNWiseDayWiseStockSummary(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptGSTR1:
                case LANRERIAMenuMaster.RptGSTR1Summary:
                    Customize_GSTR1(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptVoucherConfigurationRegister:
                    Customize_VoucherConfigurationRegister(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptPartyMaterialStatus:
                    // For this menu, only two report GUIDs get a customization, each a different
                    // routine. Any other GUID leaves the data set as the shared steps left it.
                    if (guid == LANRERIAConvert.ToGuid("c97d31fc-7d57-418b-95be-1a7b91ff53f3"))
                    {
                        Customize_PartyMaterialStatus_OrderWise(ref dsToModify);
                    }
                    else if (guid == LANRERIAConvert.ToGuid("adc888db-c617-4e13-bc12-c6ac8bb0485a"))
                    {
                        Customize_PartyMaterialStatus(ref dsToModify, guid);
                    }
                    break;
                case LANRERIAMenuMaster.RptChildPartPurchasePlanning:
                    Customize_ChildPartPurchasePlanning(ref dsToModify, guid, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptSlabBasedLeaveSummary:
                    Customize_SlabBasedLeaveSummary(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptGarIssueToCutterRegister:
                    Customize_GarIssueToCutterRegister(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptGarRIBasedProductionRegister:
                    // Every report under this menu is customized except the one with this GUID,
                    // which is left unchanged.
                    if (guid != LANRERIAConvert.ToGuid("41db2939-49c7-489a-9935-6571de8b4275"))
                    {
                        Customize_GarRIBasedProdutionRegister(ref dsToModify);
                    }
                    break;
                case LANRERIAMenuMaster.RptStockValuationDetail:
                    Customize_StockValuationDetail(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptGarCuttingRegister:
                case LANRERIAMenuMaster.RptGarStitchingRegister:
                case LANRERIAMenuMaster.RptGarFinishingRegister:
                case LANRERIAMenuMaster.RptGarPackingRegister:
                case LANRERIAMenuMaster.RptGarEmbroideryRegister:
                case LANRERIAMenuMaster.RptGarWashingRegister:
                    Customize_GarProductionRegister(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptCartonInStock:
                    Customize_CartonInStock(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptCartonInTransit:
                    Customize_CartonInTransit(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptCustomerPartyExceedingCreditLimit:
                    Customize_CustomerPartyExceedingCreditLimit(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptGarStyleKNPStatusReport:
                    Customize_GarStyleKNPStatusReport(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptServiceTaxRegister:
                    Customize_ServiceTaxServiceTaxRegister(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptRG23APartII:
                    Customize_RG23APartII(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptRG23CPartII:
                    Customize_RG23CPartII(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptUserMasterAndPrivileges:
                    Customize_UserMasterAndPrivileges(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptBillCollectionSummary:
                    Customize_BillCollectionSummary_Ageing(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptPendingForStatistics:
                    Customize_PendingForStatistics(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptGarBuyerOrderStatusRegister:
                    Customize_GarBuyerOrderStatusRegister(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptGarCostAnalysisMaterialBased:
                    Customize_GarCostAnalysisMaterialBased(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptPartyLedgerSummaryWithAgeing:
                    // The GUID is upper-cased and compared as a string with an upper-case literal.
                    // Only that one report is customized, and other reports under this menu pass
                    // through unchanged.
                    if (guid.ToString().ToUpper() == "05876F87-7388-4FA0-AB21-2CF5395B1AC8")
                    {
                        Customize_PartyLedgerSummaryWithAgeing(ref dsToModify, ReportParameters);
                    }
                    break;
                case LANRERIAMenuMaster.RptSalesOrderVsDispatch:
                    // The report with this GUID gets the dispatch routine. Every other report
                    // under this menu falls to the finish-receipt-from-production routine.
                    if (guid.ToString().ToUpper() == "CD3FFAEA-E31E-4C9A-B265-25FC5BA0C298")
                    {
                        Customize_SalesOrderVsDispatchVerticle(ref dsToModify, ReportParameters);
                    }
                    else
                    {
                        Customize_SalesOrderVsFinishRecFromProductionVerticle(ref dsToModify, ReportParameters);
                    }
                    break;
                case LANRERIAMenuMaster.RptWDOrderProcessSheet:
                    // Both sides are upper-cased, so the lower-case literal still matches. Only
                    // this one report under the menu is customized.
                    if (guid.ToString().ToUpper() == "2d7ac238-a29a-4906-8d4d-1969e668bbe6".ToUpper())
                    {
                        Customize_WDOrderProcessSheet(ref dsToModify);
                    }
                    break;
                case LANRERIAMenuMaster.RptServerOrderRMSRNDetail:
                    Customize_ServerOrderRMSRNDetail(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptGarAccessoriesRequirement:
                    Customize_GarAccessoriesRequirement(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptGarKNPConsolidation:
                    Customize_GarKNPConsolidation(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptGarKNPParameterReport:
                    Customize_GarKNPParameterReport(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptGarBuyerOrderRegister:
                    Customize_GarBuyerOrderRegister(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptGarStyleRegister:
                    Customize_GarStyleRegister(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptKeyRatioAnalysis:
                    Customize_KeyRatioAnalysis(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptREBookingPaymentTransferRegister:
                    Customize_REBookingPaymentTransferRegister(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptREDemandLetterDue:
                    Customize_REDemandLetterDue(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptRawMaterialIssueVsFinishReceiveRegister:
                    Customize_RawMaterialIssueVsFinishReceiveRegister(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptRG1Register:
                    // One of the two branches that pass the caller's ReportID rather than the guid
                    // from parameters.
                    Customize_RG1RegisterDayWiseSummary(ReportID, ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptRG23APartI:
                    Customize_RG23APartIRegisterDayWiseSummary(ReportID, ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptDayWiseStockValuationSummary:
                    Customize_DayWiseStockValuationSummary(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptPRMusterRollRegister:
                    Customize_PRMusterRollRegister(ref dsToModify, dicColumnConfiguration);
                    break;
                case LANRERIAMenuMaster.RptProjectManagementReport:
                    Customize_ProjectManagementReport(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptPLARegister:
                    Customize_PLARegister(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptHaryanaVATReportsOnSales:
                case LANRERIAMenuMaster.RptHaryanaVATReportsOnPurchase:
                    {
                        // Sales and purchase VAT reports are customized unless their GUID is one
                        // of the seven constants listed. Those seven pass through unchanged. Both
                        // sides of each comparison are upper-case strings, so letter case in the
                        // GUID text does not matter.
                        string reportID = guid.ToString().ToUpper();
                        if (reportID != LANRERIAGuidConstants.RptDataHaryanaVATReportsonSalesLS_9A_WithoutForm.ToString().ToUpper()
                            && reportID != LANRERIAGuidConstants.RptDataHaryanaVATReportsonSalesLS_9B_WithForm.ToString().ToUpper()
                            && reportID != LANRERIAGuidConstants.RptDataHaryanaVATReportsonSalesLS_9C_ToConsumer.ToString().ToUpper()
                            && reportID != LANRERIAGuidConstants.RptDataHaryanaVATReportsonSalesLS_9D_LocalSalesSummary.ToString().ToUpper()
                            && reportID != LANRERIAGuidConstants.RptDataHaryanaVATReportsonSalesLP_7_PartA_WithoutForm.ToString().ToUpper()
                            && reportID != LANRERIAGuidConstants.RptDataHaryanaVATReportsonSalesLP_7_PartB_WithForm.ToString().ToUpper()
                            && reportID != LANRERIAGuidConstants.RptDataHaryanaVATReportsonSalesLP_7_PartD_WithoutTaz.ToString().ToUpper())
                        {
                            Customize_HaryanaVATReports_SalesPurchase(ref dsToModify, guid, ReportParameters);
                        }
                        break;
                    }
                case LANRERIAMenuMaster.RptHaryanaVATReportsOnStock:
                    // Unlike the sales and purchase menus above, every stock report under this
                    // menu goes to the same routine, with no GUID exclusion.
                    Customize_HaryanaVATReports_SalesPurchase(ref dsToModify, guid, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptSalesOrderSchedulingDetail:
                    Customize_SalesOrderSchedulingDetail(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptVATComputation:
                    Customize_VATComputation(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptPartyInterestStatement:
                    // The report with this GUID gets the plain interest-statement routine. Any
                    // other report under this menu gets the FIFO variant.
                    if (guid.ToString().ToUpper() == "F922C9FD-8F4B-42F3-9611-8FCE21B81F84")
                    {
                        Customize_PartyInterestStatement(ref dsToModify, ReportParameters);
                    }
                    else
                    {
                        Customize_PartyInterestStatementFIFO(ref dsToModify, ReportParameters);
                    }
                    break;
                case LANRERIAMenuMaster.RptHRBalanceLeaveSummary:
                    Customize_HRBalanceLeaveSummary(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptGroupInventoryReports:
                    Customize_BusinessAbstract(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptStockTrialWithValue:
                    Customize_StockTrialWithValue(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptGroupInventoryAnalyses:
                    {
                        Guid otherObjectID = LANRERIAConvert.ToGuid(guid);
                        // The double negation reduces to an equality test. The gross-profit
                        // stock-valuation routine runs only when guid matches this constant, and
                        // other reports under this menu are left unchanged.
                        if (!((otherObjectID.ToString().ToUpper() != LANRERIAGuidConstants.RptGPRatioAnalyses_DataStockValuationMethod.ToString().ToUpper()) ? true : false))
                        {
                            Customize_GrossProfitRatioAnalyses_StockValuation(ref dsToModify, ReportParameters);
                        }
                        break;
                    }
                case LANRERIAMenuMaster.RptDlgStandardReportProperties:
                    // The upper-cased GUID string is handed over as the document identifier
                    // instead of the Guid value.
                    Customize_DocumentProperties(ref dsToModify, guid.ToString().ToUpper());
                    break;
                case LANRERIAMenuMaster.RptREInterestDetail:
                    Customize_REInterestReport(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptFormUPVAT24AnnexAB:
                    Customize_UPVATForm24AnnexAB(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptBrandwiseProfitAndLoss:
                    // The only branch that passes the per-report lookup set on to a
                    // report-specific routine.
                    Customize_BrandwiseProfitAndLoss(ref dsToModify, dsDataReportObjectWiseReportName, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptFormPNBVAT23:
                case LANRERIAMenuMaster.RptFormPNBVAT24:
                case LANRERIAMenuMaster.RptFormPNBVAT25:
                case LANRERIAMenuMaster.RptFormPNBVAT26:
                case LANRERIAMenuMaster.RptFormPNBVAT30:
                case LANRERIAMenuMaster.RptFormPNBVAT31:
                    // The nested conditional maps the report menu to the menu the routine expects:
                    // RptFormPNBVAT23 becomes FormPNBVat23, RptFormPNBVAT24 becomes FormPNBVat24,
                    // and RptFormPNBVAT31 becomes VATForm31. RptFormPNBVAT25, 26 and 30 are passed
                    // through as they are. For example, RptFormPNBVAT30 reaches the routine as
                    // RptFormPNBVAT30 itself.
                    Customize_FormPNBVat23_24_31(menuMaster == LANRERIAMenuMaster.RptFormPNBVAT23 ? LANRERIAMenuMaster.FormPNBVat23 : menuMaster == LANRERIAMenuMaster.RptFormPNBVAT24 ? LANRERIAMenuMaster.FormPNBVat24 : menuMaster == LANRERIAMenuMaster.RptFormPNBVAT31 ? LANRERIAMenuMaster.VATForm31 : menuMaster, ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptREBrokerageStatement:
                    Customize_REBrokerageStatement(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptStockValuationReport:
                    Customize_StockValuation(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptPOSStockSalesAnalysis:
                    Customize_POSStockWithSalesAnalysis(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptBillwiseCustomerOutstanding:
                case LANRERIAMenuMaster.RptBillwiseVendorOutstanding:
                    // Customer and vendor outstanding share one routine, which tells them apart by
                    // the menu value passed in.
                    Customize_BillOutstandingSummary(menuMaster, ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptUnbilledReceivable:
                case LANRERIAMenuMaster.RptRetentionReceivable:
                case LANRERIAMenuMaster.RptAdvanceReceived:
                    // Every report under these three menus except the one with this GUID goes to
                    // the unbilled-receivable routine. The excepted report uses the
                    // advance-received routine instead.
                    if (guid.ToString().ToUpper() != "887a1072-27d7-4df5-8f5f-40a589fff221".ToUpper())
                    {
                        string reportID = guid.ToString().ToUpper();
                        // isDetail is true only for the three detail-report constants. For
                        // example, a guid equal to RptDataRetentionReceivableDetail gives true,
                        // and any other GUID here gives false, i.e. the summary form.
                        bool isDetail = reportID == LANRERIAGuidConstants.RptDataUnbilledReceivableDetail.ToString().ToUpper()
                            || reportID == LANRERIAGuidConstants.RptDataRetentionReceivableDetail.ToString().ToUpper()
                            || reportID == LANRERIAGuidConstants.RptDataAdvanceReceivedDetail.ToString().ToUpper();
                        Customize_UnbilledReceivable(ref dsToModify, isDetail, ReportParameters);
                    }
                    else
                    {
                        Customize_AdvanceReceived(ref dsToModify, ReportParameters);
                    }
                    break;
                case LANRERIAMenuMaster.RptRetentionPayable:
                case LANRERIAMenuMaster.RptAdvanceToVendor:
                case LANRERIAMenuMaster.RptBillsDueFromVendor:
                    // Same pattern as the receivable side. All reports except this GUID go to the
                    // vendor routine, which also receives guid, and this GUID goes to the
                    // advance-received routine.
                    if (guid.ToString().ToUpper() != "6AE1E538-2EC8-4851-A575-623053718CA7")
                    {
                        string reportID = guid.ToString().ToUpper();
                        // True only for the retention-payable, advance-to-vendor and
                        // bills-due-from-vendor detail constants. Any other GUID is handled as the
                        // summary form.
                        bool isDetail = reportID == LANRERIAGuidConstants.RptDataRetentionPayableDetail.ToString().ToUpper()
                            || reportID == LANRERIAGuidConstants.RptDataAdvanceToVendorDetail.ToString().ToUpper()
                            || reportID == LANRERIAGuidConstants.RptDataBillsDueFromVendorDetail.ToString().ToUpper();
                        Customize_BillDueFromVendor(ref dsToModify, isDetail, guid, ReportParameters);
                    }
                    else
                    {
                        Customize_AdvanceReceived(ref dsToModify, ReportParameters);
                    }
                    break;
                case LANRERIAMenuMaster.RptCustomerCollectionProjection:
                    Customize_CustomerCollectionProjection(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptCustomerAgeingAnalysis:
                case LANRERIAMenuMaster.RptVendorAgeingAnalysis:
                    {
                        Guid otherObjectID10 = LANRERIAConvert.ToGuid(guid);
                        // Each negated "!= ? true : false" test is an equality test. The tests run
                        // in order: customer or vendor summary first, then the four FIFO-based
                        // detail or summary reports, then the two invoice-type-wise reports. Any
                        // other GUID gets the general ageing routine. Because of this order, a
                        // GUID matching an earlier constant never reaches a later branch.
                        if (!((otherObjectID10.ToString().ToUpper() != LANRERIAGuidConstants.RptDataCustomerAgeingSummary.ToString().ToUpper()) ? true : false) || !((otherObjectID10.ToString().ToUpper() != LANRERIAGuidConstants.RptDataVendorAgeingSummary.ToString().ToUpper()) ? true : false))
                        {
                            Customize_AgeingSummary(menuMaster, ref dsToModify, ReportParameters);
                        }
                        else if (!((otherObjectID10.ToString().ToUpper() != LANRERIAGuidConstants.RptDataCustomerAgeingAnalysis_CustomerAgeingFifoBasedDetail.ToString().ToUpper()) ? true : false) || !((otherObjectID10.ToString().ToUpper() != LANRERIAGuidConstants.RptDataCustomerAgeingFifoBasedSummary.ToString().ToUpper()) ? true : false) || !((otherObjectID10.ToString().ToUpper() != LANRERIAGuidConstants.RptDataVendorAgeingFifoBasedDetail.ToString().ToUpper()) ? true : false) || !((otherObjectID10.ToString().ToUpper() != LANRERIAGuidConstants.RptDataVendorAgeingFifoBasedSummary.ToString().ToUpper()) ? true : false))
                        {
                            Customize_AgeingFifoBasedDetail(menuMaster, ref dsToModify, ReportParameters);
                        }
                        else if (!((otherObjectID10.ToString().ToUpper() != LANRERIAGuidConstants.RptDataCustomerAgeingInvoiceTypeWise.ToString().ToUpper()) ? true : false) || !((otherObjectID10.ToString().ToUpper() != LANRERIAGuidConstants.RptDataVendorAgeingInvoiceTypeWise.ToString().ToUpper()) ? true : false))
                        {
                            // The boolean is true for the customer invoice-type-wise report and
                            // false for the vendor one, which is the only other GUID that reaches
                            // this branch.
                            Customize_AgeingInvoiceTypeWise(menuMaster, ref dsToModify, (otherObjectID10.ToString().ToUpper() == LANRERIAGuidConstants.RptDataCustomerAgeingInvoiceTypeWise.ToString().ToUpper()) ? true : false, ReportParameters);
                        }
                        else
                        {
                            Customize_AgeingAnalysis(menuMaster, ref dsToModify, ReportParameters);
                        }
                        break;
                    }
                case LANRERIAMenuMaster.RptStockAgeingBasedOnSerialNo:
                    // Passes true only when guid equals the detail-report constant. Every other
                    // report under this menu is treated as the non-detail form.
                    Customize_StockAgeingBasedOnSerialNo(ref dsToModify, (guid.ToString().ToUpper() == LANRERIAGuidConstants.RptDataStockAgeingBasedOnSerialNo_Detail.ToString().ToUpper()) ? true : false, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptItemStockAgeingAnalysis:
                    // Guid.ToString() with no format gives lower-case hyphenated text, so the
                    // literal must stay lower-case for this match to hold. On a match the
                    // branch-less routine runs, and any other GUID uses the routine with branches.
                    if (guid.ToString() == "70ff6fde-e955-4814-a1a4-2ac019036f52")
                    {
                        Customize_ItemStockAgeingAnalysisWithoutBranch(ref dsToModify, ReportParameters);
                    }
                    else
                    {
                        Customize_ItemStockAgeingAnalysis(ref dsToModify, ReportParameters);
                    }
                    break;
                case LANRERIAMenuMaster.RptBillwisePaymentOutsdanding:
                case LANRERIAMenuMaster.RptBillwiseVendorPaymentOutstanding:
                    // Both bill-wise payment outstanding menus share this routine. It is the only
                    // one given ledgerIndex, by ref, so its updates reach ModifyDataSet's caller.
                    Customize_BillwisePaymentOutstanding(ref dsToModify, ReportParameters, ref ledgerIndex);
                    break;
                case LANRERIAMenuMaster.RptBankInterestDetail:
                    Customize_BankInterestStatement(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptLoanInterestDetail:
                    Customize_LoanInterestStatement(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptDLGDayWiseAccountsFlow:
                    // From here to the loyalty and prepaid-card cases, each ledger-style menu gets
                    // its own routine for inserting an opening row.
                    InsertOpeningRow_DaywiseAccountsFlow(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptCashBook:
                    // The menu value is passed on, so the cash/bank routine receives the menu it
                    // was called for.
                    InsertOpeningRow_CashBankBook(ref dsToModify, menuMaster, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptGeneralLedger:
                    InsertOpeningRow_GeneralLedger(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptAttributeLedgerReport:
                    InsertOpeningRow_AttributeLedger(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptSubLedger:
                    InsertOpeningRow_SubLedger(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptSubPartyLedger:
                    InsertOpeningRow_SubPartyLedger(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptStockLedger:
                case LANRERIAMenuMaster.RptItemStockLedger:
                    // Stock ledger and item stock ledger share one opening-row routine.
                    InsertOpeningRow_StockLedger(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptServiceInwardVendorStockLedger:
                    InsertOpeningRow_ServiceInwardVendorStockLedger(ref dsToModify, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptHRPendingLoanDetail:
                    InsertOpeningRow_HRPendingLoanDetail(ref dsToModify);
                    break;
                case LANRERIAMenuMaster.RptPartyLedgerTransaction:
                    {
                        Guid otherObjectID2 = LANRERIAConvert.ToGuid(guid);
                        // The report with this GUID gets the summary opening-row routine. Every
                        // other party-ledger report gets the plain party-ledger one.
                        if (otherObjectID2.ToString().ToUpper() == "CE463CEF-C578-415E-B164-D04302B8AFD4")
                        {
                            InsertOpeningRow_PartyLedgerTransactionSummary(ref dsToModify, ReportParameters);
                        }
                        else
                        {
                            InsertOpeningRow_PartyLedger(ref dsToModify, ReportParameters);
                        }
                        break;
                    }
                case LANRERIAMenuMaster.RptLoyaltyPointsTransaction:
                    InsertOpeningRow_LoyaltyDetails(ref dsToModify, menuMaster, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptPrepaidCardTransaction:
                    InsertOpeningRow_PrepaidCardDetails(ref dsToModify, menuMaster, ReportParameters);
                    break;
                case LANRERIAMenuMaster.RptSalesRegister:
                case LANRERIAMenuMaster.RptPurchaseRegister:
                case LANRERIAMenuMaster.RptDebitNoteRegister:
                case LANRERIAMenuMaster.RptCreditNoteRegister:
                case LANRERIAMenuMaster.RptTaxRegister:
                case LANRERIAMenuMaster.RptTaxRegisterSummary:
                case LANRERIAMenuMaster.RptTaxRegisterWithAttribute:
                case LANRERIAMenuMaster.RptTaxRegisterWithAttributeSummary:
                case LANRERIAMenuMaster.RptExpensesRegister:
                case LANRERIAMenuMaster.RptJournalAdjustmentRegister:
                    // The whole register branch does nothing when no column configuration was
                    // supplied, because the sign handling below reads each column's data type from
                    // it.
                    if (dicColumnConfiguration != null)
                    {
                        // Only the two tax-register menus get Customize_TaxRegister. It runs
                        // before the sign handling, so that handling sees its output.
                        if (menuMaster == LANRERIAMenuMaster.RptTaxRegister || menuMaster == LANRERIAMenuMaster.RptTaxRegisterWithAttribute)
                        {
                            Customize_TaxRegister(ref dsToModify, dicColumnConfiguration);
                        }
                        // Rows are adjusted only when the first table carries an FvType column.
                        // Its integer value is turned into a menu value per row.
                        if (dataTable.Columns["FvType"] != null)
                        {
                            foreach (DataRow row in dataTable.Rows)
                            {
                                LANRERIAMenuMaster lanreRiaMenuMaster = LANRERIAConvert.IntToMenuMaster(LANRERIAConvert.ToInt(row["FvType"]));
                                // Only rows whose FvType maps to one of these eight menu values
                                // are adjusted. Rows of any other voucher type keep their values.
                                if (lanreRiaMenuMaster == LANRERIAMenuMaster.RptSale || lanreRiaMenuMaster == LANRERIAMenuMaster.RptPurchase || lanreRiaMenuMaster == LANRERIAMenuMaster.RptDebitNote || lanreRiaMenuMaster == LANRERIAMenuMaster.RptCreditNote || lanreRiaMenuMaster == LANRERIAMenuMaster.RptExpenses || lanreRiaMenuMaster == LANRERIAMenuMaster.RptDirectExpenses || lanreRiaMenuMaster == LANRERIAMenuMaster.RptJournalAdjustment || lanreRiaMenuMaster == LANRERIAMenuMaster.RptNonTaxInvoice)
                                {
                                    foreach (DataColumn column in dataTable.Columns)
                                    {
                                        // Only columns that have an entry in the configuration,
                                        // keyed by column name, are considered. Columns not in the
                                        // configuration keep their values.
                                        if (dicColumnConfiguration.ContainsKey(column.ColumnName) && row[column] != null)
                                        {
                                            LANRERIAReportColumnConfiguration lanreRiaReportColumnConfiguration = dicColumnConfiguration[column.ColumnName];
                                            // Amount and editable-amount columns are negated for
                                            // every qualifying row, whatever the voucher type. For
                                            // example, a Sale row's Amount of 100 becomes -100.
                                            if (lanreRiaReportColumnConfiguration.DataType == LANRERIADataReportColumnDataType.Amount || lanreRiaReportColumnConfiguration.DataType == LANRERIADataReportColumnDataType.AmountEditable)
                                            {
                                                row[column] = (-1.0 * LANRERIAConvert.ToDouble(row[column]));
                                            }
                                            // For direct-expense and credit-note rows, a
                                            // TaxableValue column is negated as well, and continue
                                            // then skips the TaxableValue rules further down for
                                            // this column. For example, a credit note with
                                            // TaxableValue 500 ends at -500.
                                            if (lanreRiaMenuMaster == LANRERIAMenuMaster.RptDirectExpenses || lanreRiaMenuMaster == LANRERIAMenuMaster.RptCreditNote)
                                            {
                                                if (lanreRiaReportColumnConfiguration.DataType == LANRERIADataReportColumnDataType.TaxableValue)
                                                {
                                                    row[column] = (-1.0 * LANRERIAConvert.ToDouble(row[column]));
                                                }
                                                continue;
                                            }
                                            // Reached by the other six voucher types. A non-tax
                                            // invoice has its TaxableValue negated, while Sale,
                                            // Purchase, DebitNote, Expenses and JournalAdjustment
                                            // rows have it set to zero. For example, a Sale row
                                            // with TaxableValue 500 ends at 0.
                                            if (lanreRiaReportColumnConfiguration.DataType == LANRERIADataReportColumnDataType.TaxableValue)
                                            {
                                                if (lanreRiaMenuMaster == LANRERIAMenuMaster.RptNonTaxInvoice)
                                                {
                                                    row[column] = (-1.0 * LANRERIAConvert.ToDouble(row[column]));
                                                }
                                                else
                                                {
                                                    row[column] = 0;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case LANRERIAMenuMaster.RptDepreciationSchedule:
                    Customize_DepreciationSchedule(ref dsToModify, ReportParameters);
                    break;
            }
            // Runs after every branch, including menus with no case in the switch. The "_Actual"
            // copies therefore reflect all changes made above.
            AddLANRERIARunningBalanceColumn(ref dsToModify);
        }

        /// <summary>
        /// Keeps a copy of every running-balance column in the first table. It runs last in
        /// ModifyDataSet, so any later change to a running-balance column can still be compared
        /// with or restored from the "_Actual" copy. It returns without change when the data set
        /// fails LANRERIAValidateData.IsNotValidDataSet.
        /// </summary>
        private void AddLANRERIARunningBalanceColumn(ref DataSet dsToModify)
        {
            // An invalid data set, as judged by LANRERIAValidateData.IsNotValidDataSet, returns at
            // once, before the first table is read.
            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }
            // Maps each running-balance column name to its twin's name. The names are gathered
            // first and the columns added in a separate loop, because adding to a
            // DataColumnCollection while enumerating it makes the enumeration throw.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (DataColumn column in dsToModify.Tables[0].Columns)
            {
                if (column.ColumnName.StartsWith("LANRERIARunningBalance"))
                {
                    // Every column whose name starts with "LANRERIARunningBalance" gets a twin
                    // with "_Actual" appended, e.g. "LANRERIARunningBalance1" gets
                    // "LANRERIARunningBalance1_Actual". A table that already holds such a twin
                    // matches the prefix too, so it would get a "..._Actual_Actual" column as
                    // well.
                    dictionary.Add(column.ColumnName, (column.ColumnName + "_Actual"));
                }
            }
            // With no running-balance columns, the table is left exactly as it was.
            if (dictionary.Count <= 0)
            {
                return;
            }
            foreach (string key in dictionary.Keys)
            {
                DataColumn dataColumn = new DataColumn();
                dataColumn.ColumnName = dictionary[key];
                // The twin takes the source column's data type, so copying values across needs no
                // conversion.
                dataColumn.DataType = dsToModify.Tables[0].Columns[key].DataType;
                dsToModify.Tables[0].Columns.Add(dataColumn);
            }
            // Copies each row's running-balance values into their twins. For example, a row with
            // LANRERIARunningBalance1 = 250.75 gets LANRERIARunningBalance1_Actual = 250.75. A
            // DBNull value is copied as DBNull.
            foreach (DataRow row in dsToModify.Tables[0].Rows)
            {
                foreach (string key in dictionary.Keys)
                {
                    row[dictionary[key]] = row[key];
                }
            }
        }
    }
}
