/*
 * Fills columns in place on the first table of a report DataSet, one Customize_ routine per
 * report. The brand-wise profit and loss routine runs a brand-wise stock valuation report twice,
 * at the start date and at the end date, and writes the per-brand totals into the opening and
 * closing stock rows. The VAT form routines either derive period fields from the report date or
 * spread each row's taxable and tax amounts into form-specific columns, chosen by tax type, usage
 * and rate. The stock valuation routine loads rate source data according to the company's
 * valuation method, then prices each stock row, caching the rate and balance per valuation key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Replaces the Amount of the "1.Opening Stock" and "4.Closing Stock" rows with brand-wise
        /// stock valuation totals. Each total is computed by generating the StockValuationBrandWise
        /// report through GenerateDataSet with the ToDate parameter moved to the relevant date.
        /// </summary>
        private void Customize_BrandwiseProfitAndLoss(ref DataSet dsToModify, DataSet dsDataReportObjectWiseReportName, LANRERIADataReportParameters ReportParameters)
        {
            // Fixed report ID, used both to filter the report form query and as the report passed
            // to GenerateDataSet, so both calls describe the same data report.
            Guid DataReportID = new Guid("C17CF37A-AB19-4a00-8E87-6769EC4DBF8B");
            DataSet dsReportForms = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.DataReportQueries, FCADBQueries.LANRERIAGetQuerySubType.InfoClusterReportFormDetail, m_strCompanyDBName, new object[] { " And RptDataReportDetail.ReportID = '" + DataReportID + "'" });
            // The filter list and the control list built from it are loaded once and reused for
            // both passes; the menu value is passed as the enum's numeric value.
            List<LANRERIAReportFilterDetail> lstFilterDetails = LANRERIAReportFilterDetail.ConvertDSToReportFilterDeatil(m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.ReportQueries, FCADBQueries.LANRERIAGetQuerySubType.ReportFilterMasterList, m_strCompanyDBName, new object[] { LANRERIAMenuMaster.StockValuationBrandWise.GetHashCode() }));
            List<PrintControlProperty> ControlList = FillControlDetail(m_strDataDBName, lstFilterDetails, m_InfoCluster, LANRERIAMenuMaster.StockValuationBrandWise, m_iUtilityDataAccess);
            // RJE is passed by ref to GenerateDataSet on each pass, so a value set in the first
            // pass is seen by the second.
            int RJE = 0;
            // Index 0 holds FromDate and index 1 holds ToDate, matching the loop counter. Pass 0
            // values opening stock at the start date and pass 1 values closing stock at the end
            // date.
            List<String> dateParameters = new List<string>()
            {
                ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.FromDate).Value,
                ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ToDate).Value
            };

            // Two passes: i = 0 handles opening stock, i = 1 handles closing stock.
            for (int i = 0; i <= 1; i++)
            {
                String strStockDescription = (i == 0) ? "1.Opening Stock" : "4.Closing Stock";
                // DataTable.Select with a quoted literal; only rows whose Description matches the
                // text exactly are changed.
                DataRow[] drStockRows = dsToModify.Tables[0].Select("Description = '" + strStockDescription + "'");
                // With no matching stock rows, the valuation report is not generated for that pass
                // and ToDate is left as it was.
                if (drStockRows == null || drStockRows.Length == 0)
                {
                    continue;
                }
                // Overwrites ToDate on ReportParameters before generating. In pass 0 it becomes
                // FromDate, and pass 1 sets it back to the original ToDate only if that pass gets
                // past the row check above.
                ReportParameters.SetParamValue(LANRERIADataReportParameterNameEnum.ToDate, dateParameters[i]);
                DataSet dsStockValuation = GenerateDataSet(LANRERIAMenuMaster.StockValuationBrandWise, DataReportID, ReportParameters, dsReportForms, dsDataReportObjectWiseReportName, null, ControlList, "", ref RJE);
                // An empty or invalid valuation result skips this pass and leaves those stock rows
                // unchanged.
                if (LANRERIAValidateData.IsNotValidDataSet(dsStockValuation))
                {
                    continue;
                }
                // Without a BrandID column the method returns at once, so if the opening pass hits
                // this, the closing pass is skipped too.
                if (!dsStockValuation.Tables[0].Columns.Contains("BrandID"))
                {
                    return;
                }
                // Sums Amount per BrandID across all valuation rows. For example, two rows for one
                // brand with 300 and 200 give a total of 500.
                Dictionary<Guid, double> dicBrandWiseStockAmount = new Dictionary<Guid, double>();
                foreach (DataRow dr in dsStockValuation.Tables[0].Rows)
                {
                    Guid BrandID = LANRERIAConvert.ToGuid(dr["BrandID"]);
                    if (!dicBrandWiseStockAmount.ContainsKey(BrandID))
                    {
                        dicBrandWiseStockAmount.Add(BrandID, 0);
                    }
                    dicBrandWiseStockAmount[BrandID] += LANRERIAConvert.ToDouble(dr["Amount"]);
                }
                // Each opening or closing row for a brand is set to the same brand total. Brands
                // with no valuation rows keep their existing Amount.
                foreach (DataRow drStock in drStockRows)
                {
                    Guid BrandID = LANRERIAConvert.ToGuid(drStock["BrandID"]);
                    if (dicBrandWiseStockAmount.ContainsKey(BrandID))
                    {
                        // Opening stock is stored negated and closing stock positive. A brand
                        // total of 500 becomes -500 on the opening row and 500 on the closing row.
                        drStock["Amount"] = ((i == 0) ? -1 : 1) * dicBrandWiseStockAmount[BrandID];
                    }
                }
            }
        }

        /// <summary>
        /// Stamps every row with the dealer TIN, financial year, month and quarter for the form.
        /// The quarter is derived from how far the report's FromDate lies past the start of the
        /// accounting period.
        /// </summary>
        private void Customize_UPVATForm24AnnexAB(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtReport = dsToModify.Tables[0];
            int taxPeriod = 0;
            DateTime dtReportDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.FromDate));
            // Whole days are divided by 30 using integer division. For example, 91 days gives 3,
            // which maps to quarter 2. The division truncates toward zero, so a date up to 29 days
            // before the period start still gives 0 and quarter 1.
            int monthDifference = dtReportDate.Subtract(m_InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom).Days / 30;
            // Differences of 0–2, 3–5, 6–8 and 9–11 map to quarters 1–4. A negative value below
            // -29 days, or 360 days or more, leaves taxPeriod at 0.
            if (monthDifference >= 0 && monthDifference <= 2)
            {
                taxPeriod = 1;
            }
            else if (monthDifference >= 3 && monthDifference <= 5)
            {
                taxPeriod = 2;
            }
            else if (monthDifference >= 6 && monthDifference <= 8)
            {
                taxPeriod = 3;
            }
            else if (monthDifference >= 9 && monthDifference <= 11)
            {
                taxPeriod = 4;
            }

            foreach (DataRow dr in dtReport.Rows)
            {
                UpdateColumn(dr, "DealerTin", m_InfoCluster.CompanyInfo.Statutory.CSTNo);
                // Written as "<start year> - <end year>" from the accounting period bounds.
                UpdateColumn(dr, "FinancialYear", m_InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom.Year + " - " + m_InfoCluster.CompanyInfo.Accounting.AcctPeriodTo.Year);
                // TaxPeriod is passed the constant 2 for every row; the computed quarter goes to
                // BQuarter instead.
                UpdateColumn(dr, "TaxPeriod", 2);
                UpdateColumn(dr, "BMonth", dtReportDate.Month);
                UpdateColumn(dr, "BQuarter", taxPeriod);
            }
        }

        /// <summary>
        /// Spreads each row's TaxableAmt, TaxAmount and TaxRate into form-specific columns, chosen
        /// by menuMaster, the row's TaxType and UsedFor, and for some forms the rate, TIN or rebate
        /// form number. Menus outside the handled ones leave the rows untouched.
        /// </summary>
        private void Customize_FormPNBVat23_24_31(LANRERIAMenuMaster menuMaster, ref DataSet dsToModify)
        {
            DataTable dtReport = dsToModify.Tables[0];

            foreach (DataRow dr in dtReport.Rows)
            {
                // TaxType and UsedFor are read as integers and cast to their enums, so an unlisted
                // number just fails every comparison below.
                LANRERIATaxType TaxType = (LANRERIATaxType)LANRERIAConvert.ToInt32(dr["TaxType"]);
                TaxUsedfor UsedFor = (TaxUsedfor)LANRERIAConvert.ToInt32(dr["UsedFor"]);
                String ColumnNameToUpdate = string.Empty;
                if (menuMaster == LANRERIAMenuMaster.VATForm31)
                {
                    if (UsedFor == TaxUsedfor.SaleExport)
                    {
                        // An export row with a non-zero rate fills the invoice and export VAT
                        // value columns; a zero-rate export row only passes its rate, which is 0,
                        // to the VAT percent column.
                        if (LANRERIAConvert.ToDouble(dr["TaxRate"]) != 0)
                        {
                            UpdateColumn(dr, "PNBVat31_InvoiceValue", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                            UpdateColumn(dr, "PNBVat31_ExpOutofIndiaValVAT", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        }
                        else
                        {
                            UpdateColumn(dr, "PNBVat31_ExpOutofIndiaVATPer", LANRERIAConvert.ToDouble(dr["TaxRate"]));
                        }
                    }
                    // An inter-state sale is a sale row with IGST.
                    if (UsedFor == TaxUsedfor.Sale && TaxType == LANRERIATaxType.IGST)
                    {
                        UpdateColumn(dr, "PNBVat31_InterStateSaleValCST", LANRERIAConvert.ToDouble(dr["TaxRate"]));
                        UpdateColumn(dr, "PNBVat31_ExpOutofIndia0RateSale", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                    }
                    if (UsedFor == TaxUsedfor.BranchTransferSale)
                    {
                        UpdateColumn(dr, "PNBVat31_ConOfBrTransferValVAT", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        UpdateColumn(dr, "PNBVat31_ConOfBrTransferTax", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                    }
                    // Every VATForm31 row, whatever its usage, passes TaxableAmt to the output tax
                    // column.
                    UpdateColumn(dr, "PNBVat31_OutputTax", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                    // A row with a TIN is treated as a sale to a taxable person, and one without
                    // as a sale to a consumer. Each row lands in exactly one of the two column
                    // pairs.
                    if (LANRERIAValidateData.IsValidString(dr["TINNo"]))
                    {
                        UpdateColumn(dr, "PNBVat31_SaleOfTaxablePersonVatPer", LANRERIAConvert.ToDouble(dr["TaxRate"]));
                        UpdateColumn(dr, "PNBVat31_SaleOfTaxablePersonValVAT", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                    }
                    else
                    {
                        UpdateColumn(dr, "PNBVat31_SalesToConsValPer", LANRERIAConvert.ToDouble(dr["TaxRate"]));
                        UpdateColumn(dr, "PNBVat31_SalesToConsValVAT", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                    }
                    if (UsedFor == TaxUsedfor.Sale && TaxType == LANRERIATaxType.IGST)
                    {
                        // Reads the row's ExpOutofIndia0RateSale column, which the earlier
                        // IGST-sale block passes to UpdateColumn, and adds TaxAmount. That earlier
                        // block must therefore stay ahead of this one.
                        UpdateColumn(dr, "PNBVat31_InterStateSaleTotalSale", LANRERIAConvert.ToDouble(dr["PNBVat31_ExpOutofIndia0RateSale"])
                            + LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                    }
                    // ConOfBrTransferTax is set here to the row's tax amount, replacing the
                    // TaxableAmt written by the earlier branch-transfer block.
                    if (UsedFor == TaxUsedfor.BranchTransferSale)
                    {
                        UpdateColumn(dr, "PNBVat31_ConOfBrTransferTax", LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                    }
                }
                else if (menuMaster == LANRERIAMenuMaster.FormPNBVat23 || menuMaster == LANRERIAMenuMaster.FormPNBVat24)
                {
                    // IGST is checked before the form-specific mapping. For both form 23 and form
                    // 24, an IGST row always goes to an other-state column, tax-free or taxable,
                    // and never to the form's own columns.
                    if (TaxType == LANRERIATaxType.IGST)
                    {
                        if (UsedFor == TaxUsedfor.PurchaseTaxFree)
                        {
                            ColumnNameToUpdate = "PNBVat24_PurFromOtherStateTaxFree";
                        }
                        else
                        {
                            ColumnNameToUpdate = "PNBVat24_PurFromOtherStateTaxable";
                        }
                    }
                    else if (menuMaster == LANRERIAMenuMaster.FormPNBVat23)
                    {
                        if (UsedFor == TaxUsedfor.PurchaseExempted)
                        {
                            ColumnNameToUpdate = "PNBVat23_Exempted";
                        }
                        else if (UsedFor == TaxUsedfor.PurchaseTaxFree)
                        {
                            ColumnNameToUpdate = "PNBVat23_TaxFree";
                        }
                        else
                        {
                            ColumnNameToUpdate = "PNBVat23_Taxable";
                        }
                    }
                    else if (menuMaster == LANRERIAMenuMaster.FormPNBVat24)
                    {
                        // Form 24 mapping: branch transfer goes to stock transfer, SaleExport to
                        // the imports column, exempted and tax-free purchases to their own
                        // columns, and everything else to taxable.
                        if (UsedFor == TaxUsedfor.BranchTransferSale)
                        {
                            ColumnNameToUpdate = "PNBVat24_StockTransfer";
                        }
                        else if (UsedFor == TaxUsedfor.SaleExport)
                        {
                            ColumnNameToUpdate = "PNBVat24_Imports";
                        }
                        else if (UsedFor == TaxUsedfor.PurchaseExempted)
                        {
                            ColumnNameToUpdate = "PNBVat24_Exempted";
                        }
                        else if (UsedFor == TaxUsedfor.PurchaseTaxFree)
                        {
                            ColumnNameToUpdate = "PNBVat24_TaxFree";
                        }
                        else
                        {
                            ColumnNameToUpdate = "PNBVat24_Taxable";
                        }
                    }
                    // Uses direct assignment, guarded by Columns.Contains. A chosen column that is
                    // absent from the table leaves the row unchanged instead of throwing.
                    if (dtReport.Columns.Contains(ColumnNameToUpdate))
                    {
                        dr[ColumnNameToUpdate] = LANRERIAConvert.ToDouble(dr["TaxableAmt"]);
                    }
                }
                else if (menuMaster == LANRERIAMenuMaster.RAJVAT08 || menuMaster == LANRERIAMenuMaster.RAJVAT08II || menuMaster == LANRERIAMenuMaster.RAJVATAnnex08_09)
                {
                    // All three Rajasthan menus first pass TaxableAmt as the gross amount
                    // excluding VAT; the branches below add form-specific columns.
                    UpdateColumn(dr, "RAJVAT0809_GrossAmtExclVAT", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                    if (menuMaster == LANRERIAMenuMaster.RAJVAT08)
                    {
                        if (UsedFor == TaxUsedfor.PurchaseExempted)
                            UpdateColumn(dr, "RAJVAT08_ExemptedSale", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        // Rates are compared exactly as doubles against 1, 4 and 12.5. Each
                        // bucket's Per column receives TaxAmount and its Tax column receives
                        // TaxableAmt. For example, a 4% row with taxable 1000 and tax 40 passes 40
                        // to Amt4Per and 1000 to Amt4Tax.
                        if (LANRERIAConvert.ToDouble(dr["TaxRate"]) == 1)
                        {
                            UpdateColumn(dr, "RAJVAT0809_Amt1Per", LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                            UpdateColumn(dr, "RAJVAT0809_Amt1Tax", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        }
                        else if (LANRERIAConvert.ToDouble(dr["TaxRate"]) == 4)
                        {
                            UpdateColumn(dr, "RAJVAT0809_Amt4Per", LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                            UpdateColumn(dr, "RAJVAT0809_Amt4Tax", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        }
                        else if (LANRERIAConvert.ToDouble(dr["TaxRate"]) == 12.5)
                        {
                            UpdateColumn(dr, "RAJVAT0809_Amt125Per", LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                            UpdateColumn(dr, "RAJVAT0809_Amt125Tax", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        }
                        else
                        {
                            UpdateColumn(dr, "RAJVAT0809_AmtOtherPer", LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                            UpdateColumn(dr, "RAJVAT0809_AmtOtherTax", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        }
                    }
                    else if (menuMaster == LANRERIAMenuMaster.RAJVAT08II)
                    {
                        if (UsedFor == TaxUsedfor.PurchaseExempted)
                            UpdateColumn(dr, "RAJVAT08II_ExemptSale", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        // Export and branch transfer are exclusive here; the exempted check above
                        // is independent, so it can also apply to the same row.
                        if (UsedFor == TaxUsedfor.SaleExport)
                            UpdateColumn(dr, "RAJVAT08II_ExportSale", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        else if (UsedFor == TaxUsedfor.BranchTransferSale)
                            UpdateColumn(dr, "RAJVAT08II_StockTransfer", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));

                        // A non-empty RebateFormNo puts the row in the C-form taxable sale
                        // columns; otherwise it goes to the without-form columns.
                        if (LANRERIAValidateData.IsValidString(dr["RebateFormNo"]))
                        {
                            UpdateColumn(dr, "RAJVAT08II_TaxableSaleCForm", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                            UpdateColumn(dr, "RAJVAT08II_TaxableSaleCFormTaxAmt", LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                        }
                        else
                        {
                            UpdateColumn(dr, "RAJVAT08II_TaxableSaleWithoutForm", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                            UpdateColumn(dr, "RAJVAT08II_TaxableSaleWithoutFormTaxAmt", LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                        }
                    }
                    else
                    {
                        // The annex uses the same three rate buckets as RAJVAT08 but has no
                        // "other" bucket. Rows at any other rate get only the gross amount column.
                        if (LANRERIAConvert.ToDouble(dr["TaxRate"]) == 1)
                        {
                            UpdateColumn(dr, "RAJVAT0809_Amt1Per", LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                            UpdateColumn(dr, "RAJVAT0809_Amt1Tax", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        }
                        else if (LANRERIAConvert.ToDouble(dr["TaxRate"]) == 4)
                        {
                            UpdateColumn(dr, "RAJVAT0809_Amt4Per", LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                            UpdateColumn(dr, "RAJVAT0809_Amt4Tax", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        }
                        else if (LANRERIAConvert.ToDouble(dr["TaxRate"]) == 12.5)
                        {
                            UpdateColumn(dr, "RAJVAT0809_Amt125Per", LANRERIAConvert.ToDouble(dr["TaxAmount"]));
                            UpdateColumn(dr, "RAJVAT0809_Amt125Tax", LANRERIAConvert.ToDouble(dr["TaxableAmt"]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets Rate and Amount on every stock row. It first loads whichever rate sources the
        /// company's valuation method needs, then asks GetItemRateAsPerValuation for a rate per
        /// valuation key and multiplies it by ClosingStock.
        /// </summary>
        private void Customize_StockValuation(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtReport = dsToModify.Tables[0];
            // Despite its name, this holds the report's ToDate. It is the date passed to the price
            // list queries and used as EffectiveFrom for every rate lookup.
            DateTime dtFromDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ToDate));
            
            DataSet dsItemRateFromStockValuation = null, dsItemRateMasterBased = null, dsItemTaxMasterBased = null, dsItemRateFromPurOrSalesChallan = null;
            // Stock transaction rates are loaded when the company uses the stock master method or
            // any method other than latest purchase rate, latest purchase rate with extra cost, or
            // sales rate before stock date. Under the stock master method, per-item methods can
            // differ, so every source is loaded.
            if (m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod == LANRERIAStockValuation.ValuationMethodStockMaster 
                || (m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod != LANRERIAStockValuation.ByLatestPurchaseRateWithExtraCost 
                && m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod != LANRERIAStockValuation.ByLatestPurchaseRate
                && m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod != LANRERIAStockValuation.BySalesRateBeforeStockDate))
            {
                String strItemCriteria = string.Empty;
                List<string> FinalItemCriteria = new List<string>();
                // index counts the values already added to FinalItemCriteria and is passed to
                // CommaSeperatedIDs with each one, keeping the query text and the parameter array
                // given to GetData in step.
                int index = 0;
                LANRERIADataReportParameterInfo paramItem = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Item);
                // The item filter applies only when the item parameter has a list state and a
                // non-blank value; otherwise all items are read.
                if (paramItem.ListState != LANRERIADataReportListStateEnum.None && !String.IsNullOrWhiteSpace(paramItem.Value))
                {
                    strItemCriteria += " And EtStockTransFile.ItemID IN (" + FCADBQueries.CommaSeperatedIDs(paramItem.Value, index) + ")";
                    FinalItemCriteria.Add(paramItem.Value);
                    index += 1;
                }

                String[] ProcedureParameters = null; String queryCriteria = string.Empty;
                queryCriteria = " and Vtype not in (" + GetExcludeVTypeForValuation(m_InfoCluster) + ")";
                queryCriteria += " And ISNULL(MstGodown.SkipForValuation,0) = 0 ";
                // Reads rates from stock transactions with RITag = 0, excluding the voucher types
                // from GetExcludeVTypeForValuation and godowns marked SkipForValuation; the
                // extra-cost criterion comes from the company setup.
                String strtemp = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportQueries, FCADBQueries.LANRERIAGetQuerySubType.RptDataReportStockValuationItemRateDetailFromStockTransFile, ref ProcedureParameters, new object[] { strItemCriteria + " And RITag =0 " + queryCriteria, LANRERIAStaticDataAccessFunctions.GetExtraCostCrit(m_InfoCluster) });
                dsItemRateFromStockValuation = m_iUtilityDataAccess.GetData(strtemp, m_InfoCluster.CompanyInfo.Basic.DBName, FinalItemCriteria.ToArray());

                if (m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod == LANRERIAStockValuation.ValuationMethodStockMaster 
                    || m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod == LANRERIAStockValuation.ByLatestPurchaseRateWithExtraCostOrSalesRate)
                {
                    // A second read of the same query restricted to challan vouchers, used only by
                    // the purchase-rate-with-extra-cost-or-sales-rate method. It keeps the item
                    // filter but drops the RITag, voucher-exclusion and godown criteria.
                    strtemp = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportQueries, FCADBQueries.LANRERIAGetQuerySubType.RptDataReportStockValuationItemRateDetailFromStockTransFile, ref ProcedureParameters, 
                        new object[] { strItemCriteria + " And VType = " + LANRERIAMenuMaster.Challan.GetHashCode() , LANRERIAStaticDataAccessFunctions.GetExtraCostCrit(m_InfoCluster) });
                    dsItemRateFromPurOrSalesChallan = m_iUtilityDataAccess.GetData(strtemp, m_InfoCluster.CompanyInfo.Basic.DBName, FinalItemCriteria.ToArray());
                }
            }
            
            // Price list rates and price list tax rates are loaded only for the stock master and
            // sales-rate-before-stock-date methods; for other methods both datasets stay null.
            if (m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod == LANRERIAStockValuation.ValuationMethodStockMaster 
                || m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod == LANRERIAStockValuation.BySalesRateBeforeStockDate)
            {
                String strCriteria = string.Empty;
                List<string> FinalCriteria = new List<string>();
                int index = 0;
                LANRERIADataReportParameterInfo paramBranch = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Branch),
                    paramItem = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Item),
                    paramSubGroup = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemSubGroup),
                    paramGroup = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemGroup);
                
                // The branch filter is added only when branches are chosen and not all of them are
                // selected, so selecting every branch queries without a branch condition.
                if (!String.IsNullOrWhiteSpace(paramBranch.Value) && paramBranch.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
                {
                    strCriteria += " And MstBranch.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramBranch.Value, index) + ")";
                    FinalCriteria.Add(paramBranch.Value);
                    index += 1;
                }
                
                // Item, sub-group and group filters are alternatives in that order of precedence.
                // Only the most specific one given is applied.
                if (paramItem.ListState != LANRERIADataReportListStateEnum.None && !String.IsNullOrWhiteSpace(paramItem.Value))
                {
                    strCriteria += " And MstItem.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramItem.Value, index) + ")";
                    FinalCriteria.Add(paramItem.Value);
                    index += 1;
                }
                else if(paramSubGroup.ListState != LANRERIADataReportListStateEnum.None && !String.IsNullOrWhiteSpace(paramSubGroup.Value))
                {
                    strCriteria += " And MstItemSubGroup.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramSubGroup.Value, index) + ")";
                    FinalCriteria.Add(paramSubGroup.Value);
                    index += 1;
                }
                else if(paramGroup.ListState != LANRERIADataReportListStateEnum.None && !String.IsNullOrWhiteSpace(paramGroup.Value))
                {
                    strCriteria += " And MstItemGroup.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramGroup.Value, index) + ")";
                    FinalCriteria.Add(paramGroup.Value);
                    index += 1;
                }

                String[] ProcedureParameters = null;
                String strItemRateFromPrice = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportQueries, FCADBQueries.LANRERIAGetQuerySubType.RptDataReportStockValuationItemRateFromItemPriceList
                    , ref ProcedureParameters, new object[] { dtFromDate, strCriteria });
                dsItemRateMasterBased = m_iUtilityDataAccess.GetData(strItemRateFromPrice, m_InfoCluster.CompanyInfo.Basic.DBName, FinalCriteria.ToArray());

                // The tax rate query is rebuilt from scratch with no branch filter, and it filters
                // a group through MstItemSubGroup.GroupID instead of MstItemGroup.
                strCriteria = string.Empty;
                index = 0;
                FinalCriteria.Clear();

                if(paramItem.ListState != LANRERIADataReportListStateEnum.None && !String.IsNullOrWhiteSpace(paramItem.Value))
                {
                    strCriteria += " And MstItem.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramItem.Value, index) + ")";
                    FinalCriteria.Add(paramItem.Value);
                    index += 1;
                }
                else if(paramSubGroup.ListState != LANRERIADataReportListStateEnum.None && !String.IsNullOrWhiteSpace(paramSubGroup.Value))
                {
                    strCriteria += " And MstItemSubGroup.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramSubGroup.Value, index) + ")";
                    FinalCriteria.Add(paramSubGroup.Value);
                    index += 1;
                }
                else if(paramGroup.ListState != LANRERIADataReportListStateEnum.None && !String.IsNullOrWhiteSpace(paramGroup.Value))
                {
                    strCriteria += " And MstItemSubGroup.GroupID IN (" + FCADBQueries.CommaSeperatedIDs(paramGroup.Value, index) + ")";
                    FinalCriteria.Add(paramGroup.Value);
                    index += 1;
                }

                ProcedureParameters = null;
                String strItemTaxFromPrice = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportQueries, FCADBQueries.LANRERIAGetQuerySubType.RptDataReportStockValuationItemTaxRateFromItemPriceList
                    , ref ProcedureParameters, new object[] { dtFromDate, strCriteria });
                dsItemTaxMasterBased = m_iUtilityDataAccess.GetData(strItemTaxFromPrice, m_InfoCluster.CompanyInfo.Basic.DBName, FinalCriteria.ToArray());
            }

            // Starts as the company method. When the company uses the stock master method, it is
            // replaced per row by the item's own ValuationMethod; otherwise it keeps the company
            // value for every row.
            LANRERIAStockValuation StockValuationMethod = m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod;
            // Both caches are keyed by GetStockValuationKey, so rows sharing a key get a single
            // balance lookup and rate calculation; the balance cache is only stored and read back
            // here.
            Dictionary<String, double> dicRateAsPerValuationMethod = new Dictionary<string, double>();
            Dictionary<String, double> dicBalanceAfterAdjustment = new Dictionary<string, double>();
            foreach (DataRow drItemWiseStock in dtReport.Rows)
            {
                if(m_InfoCluster.CompanyDivisionSetup.Inventory.StockValuationMethod == LANRERIAStockValuation.ValuationMethodStockMaster)
                {
                    StockValuationMethod = (LANRERIAStockValuation)LANRERIAConvert.ToInt32(LANRERIADataSetUtility.GetItemInfo(drItemWiseStock["ItemID"], "ValuationMethod", m_InfoCluster));
                }
                LANRERIAItemRateValuationInput itemRateValuationInput = new LANRERIAItemRateValuationInput();
                itemRateValuationInput.BranchID = LANRERIAConvert.ToGuid(drItemWiseStock["BranchID"]);
                itemRateValuationInput.CurrencyID = m_InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID;
                itemRateValuationInput.DivisionID= LANRERIAConvert.ToGuid(drItemWiseStock["DivisionID"]);
                // The challan-based rates feed only the
                // purchase-rate-with-extra-cost-or-sales-rate method; every other method gets the
                // general stock transaction rates, which may be null when they were not loaded.
                if (StockValuationMethod == LANRERIAStockValuation.ByLatestPurchaseRateWithExtraCostOrSalesRate)
                {
                    itemRateValuationInput.DsItemRateFromStock = dsItemRateFromPurOrSalesChallan;
                }
                else
                {
                    itemRateValuationInput.DsItemRateFromStock = dsItemRateFromStockValuation;
                }
                itemRateValuationInput.DsItemRateMasterBased = dsItemRateMasterBased;
                itemRateValuationInput.DsItemTaxMasterBased = dsItemTaxMasterBased;
                itemRateValuationInput.EffectiveFrom = dtFromDate;
                itemRateValuationInput.GodownID = LANRERIAConvert.ToGuid(drItemWiseStock["GodownID"]);
                itemRateValuationInput.ItemID = LANRERIAConvert.ToGuid(drItemWiseStock["ItemID"]);
                // PartyID is left empty, so the rate is not tied to any party.
                itemRateValuationInput.PartyID = Guid.Empty;
                itemRateValuationInput.SubItemID = LANRERIAConvert.ToGuid(drItemWiseStock["SubItemID"]);
                itemRateValuationInput.UPCID = LANRERIAConvert.ToGuid(drItemWiseStock["UPCID"]);

                double dItemRate = 0, dStockBalance = 0;
                string strStockValuationKey = GetStockValuationKey(itemRateValuationInput);
                // For a key seen earlier, the cached rate and balance are reused and no new lookup
                // is made.
                if (dicRateAsPerValuationMethod.ContainsKey(strStockValuationKey))
                {
                    dItemRate = dicRateAsPerValuationMethod[strStockValuationKey];
                    dStockBalance = dicBalanceAfterAdjustment[strStockValuationKey];
                }
                else
                {
                    // The first row for a key computes the balance over the whole report table for
                    // that key and hands it to the rate lookup as a string before the rate is
                    // cached.
                    dStockBalance = GetStockValuationBalance(dsToModify.Tables[0], strStockValuationKey);
                    dicBalanceAfterAdjustment.Add(strStockValuationKey, dStockBalance);
                    itemRateValuationInput.balance = dStockBalance.ToString();
                    dItemRate = LANRERIAStaticDataAccessFunctions.GetItemRateAsPerValuation(m_InfoCluster, itemRateValuationInput, m_iUtilityDataAccess);
                    dicRateAsPerValuationMethod.Add(strStockValuationKey, dItemRate);
                }

                drItemWiseStock["Rate"] = dItemRate;
                // Amount is ClosingStock times the rate. For example, 12 units at a rate of 40.5
                // give 486; a rate of 0 gives 0.
                drItemWiseStock["Amount"] = (LANRERIAConvert.ToDouble(drItemWiseStock["ClosingStock"]) * dItemRate);
            }
        }
    }
}
