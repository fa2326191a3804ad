/*
 * Holds report-specific post-processing for a partial report-utility class, plus a small formula
 * evaluator. CalculatePayroll maps aliases to a row's values and hands the formula to
 * StringEvaluation, which substitutes the numbers into the text and calls EvalExpression to
 * compute it through a DataTable computed column. Each Customize_ method rewrites columns of the
 * first table of the DataSet it receives, in place. The stock reports take an opening valuation as
 * of the day before FromDate and a closing valuation as of ToDate; the stock trial also prices
 * issues with GetIssueValue. The methods share m_InfoCluster and m_iUtilityDataAccess with the
 * rest of the class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CaltaNiaUtility;
using System.Windows.Forms;
using System.Linq;



namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {

        /// <summary>
        /// Builds an alias-to-number dictionary from the setup rows and the payroll row, then
        /// evaluates Calculation against it; a blank or failing formula yields 0 through
        /// StringEvaluation's "0" result.
        /// </summary>
        private double CalculatePayroll(string Calculation, DataRow dr, DataSet dsSetup)
        {
            Dictionary<string, double> dic = new Dictionary<string, double>();

            int i = 1;
            gcPayProcess enumVal;
           
            
            // Setup rows are paired with row columns by position: the first setup row reads
            // MiscValue1, the second MiscValue2 and so on, so the order of setup rows must follow
            // the column numbering.
            foreach (DataRow dSetup in dsSetup.Tables[0].Rows)
            {
                if (FCAConvert.ToInt32(dSetup["AddDeduct"]) == FCABillSetupAddDeduct.Add.GetHashCode())
                    Enum.TryParse("DeductionMisc" + i, out enumVal);
                else
                    Enum.TryParse("AdditionMisc" + i, out enumVal);
                // Dictionary.Add throws ArgumentException if two setup rows carry the same Alias.
                dic.Add(FCAConvert.ToString(dSetup["Alias"]), FCAConvert.ToDouble(dr["MiscValue"+i]));
                i++;
            }
            // The fixed keys are added after the setup loop, so a setup Alias equal to ES, PF, PT,
            // OT or LW makes one of these Add calls throw.
            dic.Add("ES", FCAConvert.ToDouble(dr["ESIValue"]));
            dic.Add("PF", FCAConvert.ToDouble(dr["PFValue"]));
            dic.Add("PT", FCAConvert.ToDouble(dr["ProfTaxValue"]));
            // OT and LW are always 0 here, so any formula term using them contributes nothing.
            dic.Add("OT", 0);
            dic.Add("LW", 0);
           return FCAConvert.ToDouble(StringEvaluation(Calculation, dic));
        }


        /// <summary>
        /// Upper-cases the formula, replaces each alias with its number, and evaluates the result.
        /// Aliases are substituted longest first (4 characters down to 1), so a long alias is
        /// replaced before a shorter one that is part of it. Example: aliases BASI=1000 and BA=50,
        /// formula "basi*2+ba" becomes "BASI*2+BA", then "1000*2+BA", then "1000*2+50", giving
        /// "2050". Done the other way round, BASI would become "50SI". Aliases longer than 4
        /// characters after Trim are never substituted.
        /// </summary>
        private string StringEvaluation(string formula, Dictionary<string, double> dicValues)
            {
                // Blank formulas short-circuit to "0" without touching the evaluator.
                if (string.IsNullOrWhiteSpace(formula))
                    return "0";
                // Upper-casing both the formula and each alias below makes alias matching
                // case-insensitive; the dictionary lookup still uses the original key.
                formula = formula.ToUpper();

                if (dicValues != null && dicValues.Count > 0)
                {
                    for (int iKeyLength = 4; iKeyLength >= 1; iKeyLength--)
                    {
                        foreach (string sAlias in dicValues.Keys)
                        {
                            if (sAlias.ToUpper().Trim().Length == iKeyLength)
                            {
                                // Replacement is plain text, so an alias also matches inside any
                                // longer word of the formula that contains it.
                                formula = formula.Replace(sAlias.ToUpper().Trim(), FCAConvert.ToString(dicValues[sAlias]));
                            }
                        }
                    }
                }
                object result = null;
                // Any evaluation exception is logged with the already-substituted formula and
                // turned into "0", so callers see the same value for a broken formula as for a
                // true zero.
                try
                {
                    result = EvalExpression(formula);
                }
                catch
                {
                    Exception ex = new Exception("Incorrect Formula: " + formula);
                    FCAMessageLogger.LogMessageException("CaltaNiaFunctions.StringEvaluation", ex);

                    return "0";
                }
                // A null result gives an empty string rather than "0".
                if (result == null)
                    return string.Empty;
                else
                    return result.ToString();
            }

        /// <summary>
        /// Evaluates an arithmetic expression using System.Data's DataColumn expression syntax,
        /// typed as double. Example: "1000*2+50" returns 2050. Blank input returns 0.
        /// </summary>
        private double EvalExpression(string expression)
            {
                if (string.IsNullOrWhiteSpace(expression))
                {
                    return 0;
                }
                else
                {

                    DataTable dt = new DataTable();
                    // The expression is parsed when the column is added; bad syntax throws here,
                    // and StringEvaluation catches it.
                    dt.Columns.Add("Expr", typeof(double), expression);
                    // A computed column only yields a value per row, so one empty row is added to
                    // read the result from.
                    dt.Rows.Add(dt.NewRow());
                    return FCAConvert.ToDouble(dt.Rows[0]["Expr"]);
                }
            }

        /// <summary>
        /// Sets AsOn_Amount on the first row whose Description is exactly "Inventory" to the total
        /// stock valuation as of the day before ToDate; the loop breaks after that row, so later
        /// matches and all other rows are left unchanged.
        /// </summary>
        private void Customize_BusinessAbstract(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
            {
                DataTable dt = dsToModify.Tables[0];
                DateTime ToDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.ToDate));

                foreach (DataRow dr in dt.Rows)
                {
                    if (FCAConvert.ToString(dr["Description"]) == "Inventory")
                    {
                        Dictionary<string, double> StockQty = null;
                        // The valuation date is ToDate's date minus one day, with no group, item
                        // or category filters, valued item-wise.
                        double dblCLStockValue = FCAStaticDataAccessFunctions.GetTotalStockValuation(FCAMenuMaster.Profit_and_Loss, m_InfoCluster, ToDate.Date.AddDays(-1), string.Empty, string.Empty, string.Empty, string.Empty, out StockQty, m_iUtilityDataAccess, StockValuationLevelinProfitLoss.ItemWise);
                        dr["AsOn_Amount"] = dblCLStockValue;
                        break;
                    }
                }
            }

        /// <summary>
        /// Fills value and rate columns of the stock trial. It fetches opening and closing
        /// valuations keyed "ItemID|SubItemID", and loads the period's ledger rows once. Then, for
        /// each report row, it zeroes the derived columns, copies in the matching valuations,
        /// prices issues with GetIssueValue and derives each rate as value divided by quantity.
        /// </summary>
        private void Customize_StockTrialWithValue(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
            {
                DataTable dt = dsToModify.Tables[0];
                // MainGroupID is always used as a filter; the item, group and category filters
                // apply only when their parameter is visible and otherwise stay empty.
                string strStockGroupID = ReportParameters.GetParamValue(FCADataReportParameterNameEnum.MainGroupID);
                string strSubGroupID = string.Empty;
                string strItemID = string.Empty;

                FCADataReportParameterInfo FCAParamProductID = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.ItemID);
                FCADataReportParameterInfo FCAParamProductGroupID = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.NewItemGroupID);
                FCADataReportParameterInfo FCAParamCategoryID = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.ItemCategoryID);

                int intProductNameFormat = FCAConvert.ToInt32(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.ItemCodeDescRadio));

                string strNameType = string.Empty;

                /*1000 SelectedItem Count For In Condition 
                If Item Is Selected Then ItemID Is In Condition Otherwise Item Group Id Is IN Condition*/

                if (FCAParamProductID.Visible)
                {
                    if (FCAParamProductID.SelectedItemCount <= 1000)
                        strItemID = FCAParamProductID.Value;

                }
                if (FCAParamProductGroupID.Visible)
                    strSubGroupID = FCAParamProductGroupID.Value;
                if (FCAParamCategoryID.Visible)
                    strNameType = FCAParamCategoryID.Value;

                DateTime FromDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FromDate));
                DateTime ToDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.ToDate));

                Dictionary<string, double> dicOpeningValues = null;
                Dictionary<string, double> dicClosingValues = null;
                // Opening values are taken as of the day before FromDate, so they reflect stock
                // held before the period starts; the closing call below uses ToDate.
                FCAStaticDataAccessFunctions.GetTotalStockValuation(FCAMenuMaster.Stock_Trial_with_Value, m_InfoCluster, FromDate.Date.AddDays(-1), strStockGroupID, strSubGroupID, strItemID, strNameType, out dicOpeningValues, m_iUtilityDataAccess ,StockValuationLevelinProfitLoss.ItemWise );
                FCAStaticDataAccessFunctions.GetTotalStockValuation(FCAMenuMaster.Stock_Trial_with_Value, m_InfoCluster, ToDate, strStockGroupID, strSubGroupID, strItemID, strNameType, out dicClosingValues,m_iUtilityDataAccess,StockValuationLevelinProfitLoss.ItemWise );

                // Ledger rows with RITag = 0 between FromDate and ToDate inclusive. A null
                // SubItemID becomes Guid.Empty so it can match report rows whose SubItemID
                // converts to the empty GUID. SQL Server style 103 reads dates as day/month/year,
                // so the formatted date strings must be in that order.
                DataSet dsLedgerDetails = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.UTILITY_SP, (FCADBQueries.LANRERIAGetQuerySubType)FCADBQueries.FCADBUtilityQuerySubType.LEDGER_QUERY, m_InfoCluster.CompanyInfo.Basic.DBName, " Select VDate, ItemID, ISNULL(SubItemID, '" + Guid.Empty + "') as SubItemID, StockQty, Rate "
                                                                            + " From EtStockTransFile " + " Where RITag = 0 "
                                                                            + " And VDate >= Convert(DateTime, '" + FCAConvert.ToDateTimeString(FromDate.Date) + "', 103) And VDate <= Convert(DateTime, '" + FCAConvert.ToDateTimeString(ToDate.Date) + "', 103) ");


                        foreach (DataRow dr in dt.Rows)
                        {

                            // Every derived column is reset first, so a row with no matching
                            // valuation or a zero quantity shows 0 instead of a value left from
                            // the source query.
                            dr["OpeningValue"] = 0;
                            dr["ClosingValue"] = 0;
                            dr["IssValue"] = 0;
                            dr["OpeningRate"] = 0;
                            dr["RecRate"] = 0;
                            dr["IssRate"] = 0;
                            dr["ClosingRate"] = 0;
                            // This key must match the "ItemID|SubItemID" format used by the
                            // valuation dictionaries, or the values stay 0.
                            string key = FCAConvert.ToGuid(dr["ItemID"]) + "|" + FCAConvert.ToGuid(dr["SubItemID"]);

                            if (dicOpeningValues.ContainsKey(key))
                            {
                                dr["OpeningValue"] = dicOpeningValues[key];
                            }
                            if (dicClosingValues.ContainsKey(key))
                            {
                                dr["ClosingValue"] = dicClosingValues[key];
                            }

                            // Issues are priced only when there is an issue quantity. The ledger
                            // filter is sorted by VDate ascending, so GetIssueValue uses the
                            // earliest receipts first.
                            if (FCAConvert.ToDouble(dr["DuringIssStock"]) != 0)
                            {
                                DataRow[] filter = null;
                                if (!FCAValidateData.IsNotValidDataSet(dsLedgerDetails))
                                {
                                    filter = dsLedgerDetails.Tables[0].Select("ItemID = '" + FCAConvert.ToGuid(dr["ItemID"]) + "' And SubItemID = '" + FCAConvert.ToGuid(dr["SubItemID"]) + "'", "VDate");
                                }
                                // This reads the OpeningValue just written above, so the valuation
                                // lookups must run before this step.
                                dr["IssValue"] = GetIssueValue(FCAConvert.ToDouble(dr["OpeningStock"]), FCAConvert.ToDouble(dr["OpeningValue"]), FCAConvert.ToDouble(dr["DuringIssStock"]), filter);
                            }
                            if (FCAConvert.ToDouble(dr["OpeningStock"]) != 0)
                            {
                                // Example: OpeningValue 500 over OpeningStock 50 gives OpeningRate
                                // 10. Each rate is computed only when its quantity is non-zero,
                                // which avoids division by zero.
                                dr["OpeningRate"] = (FCAConvert.ToDouble(dr["OpeningValue"]) / FCAConvert.ToDouble(dr["OpeningStock"]));
                            }
                            if (FCAConvert.ToDouble(dr["DuringRecStock"]) != 0)
                            {
                                dr["RecRate"] = FCAConvert.ToDouble(dr["RecValue"]) / FCAConvert.ToDouble(dr["DuringRecStock"]);
                            }
                            if (FCAConvert.ToDouble(dr["DuringIssStock"]) != 0)
                            {
                                // IssRate depends on the IssValue set above, so this must stay
                                // after the GetIssueValue step.
                                dr["IssRate"] = FCAConvert.ToDouble(dr["IssValue"]) / FCAConvert.ToDouble(dr["DuringIssStock"]);
                            }
                            if (FCAConvert.ToDouble(dr["ClosingStock"]) != 0)
                            {
                                dr["ClosingRate"] = FCAConvert.ToDouble(dr["ClosingValue"]) / FCAConvert.ToDouble(dr["ClosingStock"]);
                            }
                        }
                    }

        /// <summary>
        /// Values an issue quantity. If the opening stock covers it, the result is the issue
        /// quantity times the average opening cost. Otherwise the result starts from the whole
        /// OpeningValue and adds StockQty times Rate from the ledger rows in order, taking only the
        /// part of the last row that is needed. Example: opening 10 units worth 100, issue 25, rows
        /// (8 @ 12) and (20 @ 15). That leaves 15 to cover: 100+96=196 with 7 left, then
        /// 196+7*15=301.
        /// </summary>
        private double GetIssueValue(double OpeningStock, double OpeningValue, double DuringIssStock, DataRow[] drArray)
            {
                if (DuringIssStock == 0)
                    return 0;

                double avgCost = 0;
                // When opening stock is zero or negative the average cost stays 0, so the division
                // is skipped.
                if (OpeningStock > 0)
                {
                    avgCost = (OpeningValue / OpeningStock);
                }
                if (OpeningStock >= DuringIssStock)
                {
                    return (DuringIssStock * avgCost);
                }
                else
                {
                    double StockValueToAdd = (DuringIssStock - OpeningStock);
                    double totalValue = OpeningValue;
                    // A null array, which happens when no ledger data was loaded, is treated as
                    // empty.
                    foreach (DataRow dr in drArray ?? new DataRow[0])
                    {
                        double stockQty = FCAConvert.ToDouble(dr["StockQty"]);
                        // This row covers the rest, so only the still-needed quantity is priced
                        // and the total is returned.
                        if (stockQty >= StockValueToAdd)
                        {
                            totalValue = totalValue + (StockValueToAdd * FCAConvert.ToDouble(dr["Rate"]));
                            return totalValue;
                        }
                        totalValue = totalValue + (stockQty * FCAConvert.ToDouble(dr["Rate"]));
                        StockValueToAdd = StockValueToAdd - stockQty;
                    }
                    // If the ledger rows run out before the issue quantity is covered, the result
                    // is 0, not a partial total.
                    return 0;
                }
            }

        /// <summary>
        /// Adds opening and closing stock amounts per item, computes gross profit and its
        /// percentage of sales, and, when ShowOnlyTotal is 1, collapses item rows into one total
        /// row per GroupID. GP = closing + sales + inter-branch issue + other issue - opening -
        /// purchase - inter-branch receipt - other receipt. Example: closing 200, sales 1000,
        /// opening 150, purchase 800 and the rest 0 gives GP 250 and GPPer 25.
        /// </summary>
        private void Customize_GrossProfitRatioAnalyses_StockValuation(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
            {
                DataTable dt = dsToModify.Tables[0];
                string strStockGroupID = ReportParameters.GetParamValue(FCADataReportParameterNameEnum.MainGroupID);
                string strSubGroupID = string.Empty;
                string strItemID = string.Empty;
                FCADataReportParameterInfo FCAParamProductID = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.ItemID);
                FCADataReportParameterInfo FCAParamProductGroupID = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.NewItemGroupID);
                FCADataReportParameterInfo FCAParamCategoryID = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.ItemCategoryID);
                // The ItemCodeDescRadio parameter value decides the mode here: 1 means group
                // totals only.
                int ShowOnlyTotal = FCAConvert.ToInt32(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.ItemCodeDescRadio));
                string strNameType = string.Empty;

                if (FCAParamProductID.Visible)
                {
                    if (FCAParamProductID.SelectedItemCount <= 1000)
                        strItemID = FCAParamProductID.Value;
                }
                if (FCAParamProductGroupID.Visible)
                    strSubGroupID = FCAParamProductGroupID.Value;
                if (FCAParamCategoryID.Visible)
                    strNameType = FCAParamCategoryID.Value;

                DateTime FromDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FromDate));
                DateTime ToDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.ToDate));

                Dictionary<string, double> dicOpeningValues = null;
                Dictionary<string, double> dicClosingValues = null;
                FCAStaticDataAccessFunctions.GetTotalStockValuation(FCAMenuMaster.Gross_Profit_Ratio_Analyses_StockValuation, m_InfoCluster, FromDate.Date.AddDays(-1), strStockGroupID, strSubGroupID, strItemID, strNameType, out dicOpeningValues, m_iUtilityDataAccess ,StockValuationLevelinProfitLoss.ItemWise );
                FCAStaticDataAccessFunctions.GetTotalStockValuation(FCAMenuMaster.Gross_Profit_Ratio_Analyses_StockValuation, m_InfoCluster, ToDate, strStockGroupID, strSubGroupID, strItemID, strNameType, out dicClosingValues,m_iUtilityDataAccess,StockValuationLevelinProfitLoss.ItemWise );

                foreach (DataRow dr in dt.Rows)
                {
                    // Lookups here use the ItemID text alone, unlike the composite key in the
                    // stock trial, so the valuation keys must be plain ItemID strings to match.
                    string itemID = FCAConvert.ToString(dr["ItemID"]);
                    if (dicOpeningValues.ContainsKey(itemID))
                    {
                        dr["OpeningAmount"] = dicOpeningValues[itemID];
                    }
                    if (dicClosingValues.ContainsKey(itemID))
                    {
                        dr["ClosingAmount"] = dicClosingValues[itemID];
                    }
                    dr["GP"] = FCAConvert.ToDouble(dr["ClosingAmount"]) + FCAConvert.ToDouble(dr["SalesAmount"]) + FCAConvert.ToDouble(dr["InterBranchIssueAmount"]) + FCAConvert.ToDouble(dr["OtherIssueAmount"])
                                        - FCAConvert.ToDouble(dr["OpeningAmount"]) - FCAConvert.ToDouble(dr["PurchaseAmount"]) - FCAConvert.ToDouble(dr["InterBranchReceiptAmount"]) - FCAConvert.ToDouble(dr["OtherReceiptAmount"]);
                    // GPPer is written only when sales are non-zero; otherwise the row keeps
                    // whatever GPPer it already had.
                    if (FCAConvert.ToDouble(dr["SalesAmount"]) != 0)
                        dr["GPPer"] = FCAConvert.ToFCARound(((FCAConvert.ToDouble(dr["GP"]) / FCAConvert.ToDouble(dr["SalesAmount"])) * 100), 2);

                }
                // The table is rebuilt: the first row seen for each GroupID becomes that group's
                // total row, and later rows add their quantities, amounts and GP into it. Output
                // rows follow the order in which each group first appears. Columns not summed keep
                // the first row's values.
                if (ShowOnlyTotal == 1)
                {
                    // The copy is needed because dt's rows are cleared and dt is reused for the
                    // output.
                    DataTable dtCopy = dt.Copy();
                    dt.Rows.Clear();

                    Dictionary<Guid, DataRow> DicStrings = new Dictionary<Guid, DataRow>();
                    foreach (DataRow dr in dtCopy.Rows)
                    {
                        Guid groupId = FCAConvert.ToGuid(dr["GroupID"]);
                        if (!DicStrings.ContainsKey(groupId))
                        {
                            DataRow newDr = dt.NewRow();
                            // Copying the whole ItemArray seeds the sums with the first row's
                            // figures, including its GP.
                            newDr.ItemArray = dr.ItemArray;
                            newDr["ItemID"] = DBNull.Value;
                            newDr["ItemName"] = DBNull.Value;
                            newDr["SubGroupName"] = DBNull.Value;
                            // The dictionary holds the live output row, so the additions below
                            // update dt directly.
                            DicStrings.Add(groupId, newDr);
                            dt.Rows.Add(newDr);
                        }
                        else
                        {
                            DicStrings[groupId]["OpeningQty"] = FCAConvert.ToDouble(DicStrings[groupId]["OpeningQty"]) + FCAConvert.ToDouble(dr["OpeningQty"]);
                            DicStrings[groupId]["OpeningAmount"] = FCAConvert.ToDouble(DicStrings[groupId]["OpeningAmount"]) + FCAConvert.ToDouble(dr["OpeningAmount"]);

                            DicStrings[groupId]["PurchaseQty"] = FCAConvert.ToDouble(DicStrings[groupId]["PurchaseQty"]) + FCAConvert.ToDouble(dr["PurchaseQty"]);
                            DicStrings[groupId]["PurchaseAmount"] = FCAConvert.ToDouble(DicStrings[groupId]["PurchaseAmount"]) + FCAConvert.ToDouble(dr["PurchaseAmount"]);

                            DicStrings[groupId]["InterBranchReceiptQty"] = FCAConvert.ToDouble(DicStrings[groupId]["InterBranchReceiptQty"]) + FCAConvert.ToDouble(dr["InterBranchReceiptQty"]);
                            DicStrings[groupId]["InterBranchReceiptAmount"] = FCAConvert.ToDouble(DicStrings[groupId]["InterBranchReceiptAmount"]) + FCAConvert.ToDouble(dr["InterBranchReceiptAmount"]);

                            DicStrings[groupId]["OtherReceiptQty"] = FCAConvert.ToDouble(DicStrings[groupId]["OtherReceiptQty"]) + FCAConvert.ToDouble(dr["OtherReceiptQty"]);
                            DicStrings[groupId]["OtherReceiptAmount"] = FCAConvert.ToDouble(DicStrings[groupId]["OtherReceiptAmount"]) + FCAConvert.ToDouble(dr["OtherReceiptAmount"]);

                            DicStrings[groupId]["SalesQty"] = FCAConvert.ToDouble(DicStrings[groupId]["SalesQty"]) + FCAConvert.ToDouble(dr["SalesQty"]);
                            DicStrings[groupId]["SalesAmount"] = FCAConvert.ToDouble(DicStrings[groupId]["SalesAmount"]) + FCAConvert.ToDouble(dr["SalesAmount"]);

                            DicStrings[groupId]["InterBranchIssueQty"] = FCAConvert.ToDouble(DicStrings[groupId]["InterBranchIssueQty"]) + FCAConvert.ToDouble(dr["InterBranchIssueQty"]);
                            DicStrings[groupId]["InterBranchIssueAmount"] = FCAConvert.ToDouble(DicStrings[groupId]["InterBranchIssueAmount"]) + FCAConvert.ToDouble(dr["InterBranchIssueAmount"]);

                            DicStrings[groupId]["OtherIssueQty"] = FCAConvert.ToDouble(DicStrings[groupId]["OtherIssueQty"]) + FCAConvert.ToDouble(dr["OtherIssueQty"]);
                            DicStrings[groupId]["OtherIssueAmount"] = FCAConvert.ToDouble(DicStrings[groupId]["OtherIssueAmount"]) + FCAConvert.ToDouble(dr["OtherIssueAmount"]);

                            DicStrings[groupId]["ClosingQty"] = FCAConvert.ToDouble(DicStrings[groupId]["ClosingQty"]) + FCAConvert.ToDouble(dr["ClosingQty"]);
                            DicStrings[groupId]["ClosingAmount"] = FCAConvert.ToDouble(DicStrings[groupId]["ClosingAmount"]) + FCAConvert.ToDouble(dr["ClosingAmount"]);

                            // Summing each row's GP gives the same figure as recomputing GP from
                            // the summed columns, since GP is a plain sum and difference of them.
                            DicStrings[groupId]["GP"] = FCAConvert.ToDouble(DicStrings[groupId]["GP"]) + FCAConvert.ToDouble(dr["GP"]);
                        }
                        // GPPer is recomputed after every merge from the running totals. Example:
                        // rows with GP 100 and sales 500, and GP 50 and sales 250, end with
                        // 150/750*100 = 20.
                        if (FCAConvert.ToDouble(DicStrings[groupId]["SalesAmount"]) != 0)
                            DicStrings[groupId]["GPPer"] = FCAConvert.ToFCARound(((FCAConvert.ToDouble(DicStrings[groupId]["GP"]) / FCAConvert.ToDouble(DicStrings[groupId]["SalesAmount"])) * 100), 2);
                    }
                }
            }



        /// <summary>
        /// Writes document-setup values into same-named columns. For the one listed reportID, each
        /// row gets the setup value for its ObjectID, turned into display text: enum values through
        /// resource strings, tax codes, items, branches and godowns through their names, and
        /// numeric types as double. Every other reportID fills only the UserWise_ types, parsed
        /// from the row's Value text. Types not applicable to the row's ObjectID show "--". Any
        /// exception stops all remaining rows and shows a message box.
        /// </summary>
        private void Customize_DocumentProperties(ref DataSet dsToModify, string reportID)
            {
                // Declared outside the try so the catch can name the setup type that was being
                // processed.
                FCADocumentSetupType enumDocSetupType = FCADocumentSetupType.TotalAttributes;

                DataTable dtToModify = dsToModify.Tables[0];

                try
                {
                    string strValue = string.Empty;

                    // Only this reportID reads the company-wide setup values; every other reportID
                    // takes the UserWise_ branch below.
                    if (reportID == "C93E7367-F7CE-45B5-A685-76890C29C055")
                    {
                        foreach (var drRow in dtToModify.Rows)
                        {
                            DataRow dr = (DataRow)drRow;
                            strValue = string.Empty;

                            foreach (var obj in Enum.GetValues(typeof(FCADocumentSetupType)))
                            {
                                enumDocSetupType = (FCADocumentSetupType)obj;
                                switch (enumDocSetupType)
                                {
                                    case FCADocumentSetupType.CustomeDocumentSetupName:
                                    case FCADocumentSetupType.ObjectName:
                                    case FCADocumentSetupType.TotalAttributes:
                                        // Inside the switch, continue moves straight to the next
                                        // enum value.
                                        continue;
                                    default:
                                        // Types with no column of the same name are skipped, so
                                        // the dr[...] writes below never target a missing column.
                                        if (enumDocSetupType.ToString().StartsWith("UserWise_") || !dtToModify.Columns.Contains(enumDocSetupType.ToString()))
                                        {
                                            continue;
                                        }

                                        if (!m_InfoCluster.DocumentSetup.IsApplicable((FCAMenuMaster)FCAConvert.ToInt32(dr["ObjectID"]), enumDocSetupType))
                                        {
                                            dr[enumDocSetupType.ToString()] = "--";

                                            continue;
                                        }

                                        Type shortcutEnumType = FCAApplicationEnum.GetDocumentSetupAttributeValueEnumType(enumDocSetupType);

                                        FCATypeOfDocumentSetupType typeOfDocSetupType = FCAApplicationMethod.GetTypeofDocumentSetupType(enumDocSetupType);

                                        strValue = m_InfoCluster.DocumentSetup.GetValue(FCAConvert.IntToMenuMaster(FCAConvert.ToInt32(dr["ObjectID"])), enumDocSetupType);

                                        if (shortcutEnumType != null)
                                        {
                                            // The stored value is the integer of a member of the
                                            // type's value enum; Enum.GetName turns it into the
                                            // member name, which is used as the resource key.
                                            dr[enumDocSetupType.ToString()] = FCAResourceUtility.GetStringValue("FCADataReportDSModification", Enum.GetName(shortcutEnumType, FCAConvert.ToInt32(strValue)), StringType.DataBaseMessage.ToString());
                                        }
                                        else if (enumDocSetupType == FCADocumentSetupType.DefaultNarration)
                                        {
                                            dr[enumDocSetupType.ToString()] = dr["DefaultNarration"];
                                        }
                                        else if (enumDocSetupType == FCADocumentSetupType.FirstTaxCode || enumDocSetupType == FCADocumentSetupType.SecondTaxCode)
                                        {
                                            // Looks up the stored ID in the tax-code data and
                                            // writes its Name, with an empty string as the
                                            // fallback.
                                            dr[enumDocSetupType.ToString()] = FCAApplicationMethod.GetColumnValue(m_InfoCluster.TaxCode, "ID", strValue, "Name", string.Empty);
                                        }
                                        else if (enumDocSetupType == FCADocumentSetupType.DefaultItem)
                                        {
                                            dr[enumDocSetupType.ToString()] = FCADataSetUtility.GetItemInfo(strValue, "Name", m_InfoCluster);
                                        }
                                        else if (enumDocSetupType == FCADocumentSetupType.DefaultBranchID || enumDocSetupType == FCADocumentSetupType.SalesBranchID || enumDocSetupType == FCADocumentSetupType.DefaultGodownID || enumDocSetupType == FCADocumentSetupType.SalesGodownID)
                                        {
                                            dr[enumDocSetupType.ToString()] = FCAApplicationMethod.GetColumnValue(m_InfoCluster.BranchGodownProperty, "ID", strValue, "Name", string.Empty);
                                        }
                                        else if (typeOfDocSetupType == FCATypeOfDocumentSetupType.Numeric)
                                        {
                                            // Numeric types are stored as double so the column
                                            // holds a number rather than text.
                                            dr[enumDocSetupType.ToString()] = FCAConvert.ToDouble(strValue);
                                        }
                                        else if (typeOfDocSetupType == FCATypeOfDocumentSetupType.AlphaNumeric)
                                        {
                                            dr[enumDocSetupType.ToString()] = strValue;
                                        }
                                        else
                                        {
                                            dr[enumDocSetupType.ToString()] = strValue;
                                        }

                                        // This break leaves the switch only; the loop goes on to
                                        // the next setup type.
                                        break;
                                }
                            }

                        }

                    }
                    else
                    {
                        foreach (var drRow in dtToModify.Rows)
                        {
                            DataRow dr = (DataRow)drRow;

                            foreach (var obj in Enum.GetValues(typeof(FCADocumentSetupType)))
                            {
                                enumDocSetupType = (FCADocumentSetupType)obj;
                                // This branch has no Columns.Contains check, so the table needs a
                                // column for every UserWise_ type; a missing one throws and is
                                // reported by the catch.
                                if (enumDocSetupType.ToString().StartsWith("UserWise_"))
                                {
                                    if (!m_InfoCluster.DocumentSetup.IsApplicable((FCAMenuMaster)FCAConvert.ToInt32(dr["ObjectID"]), enumDocSetupType))
                                    {
                                        dr[enumDocSetupType.ToString()] = "--";

                                        continue;
                                    }

                                    // Value holds entries split by '|', each shaped
                                    // "typeNumber^parts" with the parts split by ';'. Example:
                                    // "12^3;Text" applies to the setup type whose integer is 12,
                                    // with parts "3" and "Text".
                                    strValue = FCAConvert.ToString(dr["Value"]);
                                    if (!string.IsNullOrWhiteSpace(strValue))
                                    {

                                        foreach (string strUPValue in strValue.Split("|".ToCharArray()))
                                        {
                                            string[] strUPValues = strUPValue.Split("^".ToCharArray());

                                            // When several entries match the same type, the last
                                            // one written wins.
                                            if (strUPValues.Length > 1 && enumDocSetupType == (FCADocumentSetupType)(FCAConvert.ToInt32(strUPValues[0])))
                                            {
                                                string[] strUPVTValues = strUPValues[1].Split(";".ToCharArray());

                                                Type shortcutEnumType = FCAApplicationEnum.GetDocumentSetupAttributeValueEnumType(enumDocSetupType);

                                                if (shortcutEnumType != null)
                                                {
                                                    // If the type has a value enum, the first part is
                                                    // read as that enum's integer and shown through its
                                                    // resource string; otherwise the second part is
                                                    // shown, which requires at least two ';' parts.
                                                    dr[enumDocSetupType.ToString()] = FCAResourceUtility.GetStringValue("FCADataReportDSModification", Enum.GetName(shortcutEnumType, FCAConvert.ToInt32(strUPVTValues[0])), StringType.DataBaseMessage.ToString());
                                                }
                                                else
                                                {
                                                    dr[enumDocSetupType.ToString()] = strUPVTValues[1];
                                                }
                                            }


                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // The message shows the setup type in progress and the exception text.
                    MessageBox.Show(enumDocSetupType.ToString() + "  " + ex.Message.ToString());
                }
            }
        /// <summary>
        /// Computes each row's brokerage. It loads the size-wise rate setup once, then picks a
        /// rate, either fixed or from slabs by booking amount, area or flat count. Next it adds the
        /// agent discount to the base amount. When payment landmarks exist, it works out the
        /// payable share from the collection percentage and the balance still due.
        /// </summary>
        private void Customize_REBrokerageStatement(ref System.Data.DataSet dsToModify)
        {
            DataTable dt = dsToModify.Tables[0];
            DataSet FlatsSizeWiseRateSetup = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.UTILITY_SP, (FCADBQueries.LANRERIAGetQuerySubType)FCADBQueries.FCADBUtilityQuerySubType.SIZEWISERATE, m_InfoCluster.CompanyInfo.Basic.DBName, null);
            DataRow[] FlatsRows = null;
            foreach (DataRow dr in dt.Rows)
            {
                FCABrokerageType shortcutType = (FCABrokerageType)FCAConvert.ToInt32(dr["BrokerageType"]);
                double dblBrokerageRate = 0;
                if (shortcutType != FCABrokerageType.Fixed)
                {
                    // Slabs for the row's template are sorted by Upto descending, so the first
                    // slab whose Upto is at or below the measure is the highest threshold reached.
                    // Example: slabs 0→1, 50→1.5, 100→2 and a measure of 75 skip 100 and stop at
                    // 50, giving rate 1.5. A measure below every Upto leaves the rate at 0.
                    FlatsRows = FlatsSizeWiseRateSetup.Tables[0].Select("MasterID = '" + FCAConvert.ToGuid(dr["TemplateID"])+ "'", "upto desc");
                }
                switch (shortcutType)
                {
                    case FCABrokerageType.Fixed:
                        dblBrokerageRate = FCAConvert.ToDouble(dr["BrokerageRate"]);
                        break;
                    case FCABrokerageType.SlabBookingAmount:
                        // The column is read as AgentToatlBooingAmount, spelled as it stands in
                        // the data.
                        if (FlatsRows != null && FlatsRows.Length > 0)
                        {
                            foreach (DataRow rowValue in FlatsRows)
                            {
                                if (FCAConvert.ToDouble(dr["AgentToatlBooingAmount"]) >= (FCAConvert.ToDouble(rowValue["Upto"])))
                                {
                                    dblBrokerageRate = FCAConvert.ToDouble(rowValue["Rate"]);
                                    break;
                                }
                            }
                        }
                        break;
                    case FCABrokerageType.SlabRate:
                        if (FlatsRows != null && FlatsRows.Length > 0)
                        {
                            foreach (DataRow rowValue in FlatsRows)
                            {
                                if (FCAConvert.ToDouble(dr["AgentTotalArea"]) >= (FCAConvert.ToDouble(rowValue["Upto"])))
                                {
                                    dblBrokerageRate = FCAConvert.ToDouble(rowValue["Rate"]);
                                    break;
                                }
                            }
                        }
                        break;

                    case FCABrokerageType.SlabFlatCount:
                        if (FlatsRows != null && FlatsRows.Length > 0)
                        {
                            foreach (DataRow rowValue in FlatsRows)
                            {
                                if (FCAConvert.ToDouble(dr["AgentTotalCount"]) >= (FCAConvert.ToDouble(rowValue["Upto"])))
                                {
                                    dblBrokerageRate = FCAConvert.ToDouble(rowValue["Rate"]);
                                    break;
                                }
                            }
                        }
                        break;

                }

                // The chosen rate is written back even when it is 0.
                dr["BrokerageRate"] = dblBrokerageRate;
                double dblBrokerageOn = FCAConvert.ToDouble(dr["BrokerageOn"]);
                double dblAdditionalDiscount = 0;

                #region AdditionalDiscount
                // The discount is a per-unit amount times SuperArea. It is added to BrokerageOn
                // here and subtracted again as TADiscount below. Example: BrokerageOn 1,000,000,
                // AgentDiscountAmount 10, SuperArea 1000: discount 10,000, base 1,010,000. At rate
                // 2, TBrokrage is 20,200 and TNetBrokrage is 10,200.
                dblAdditionalDiscount = FCAConvert.ToDouble(dr["AgentDiscountAmount"]) * FCAConvert.ToDouble(dr["SuperArea"]);
                dr["AgentDiscount"] = dblAdditionalDiscount;
                dblBrokerageOn = dblBrokerageOn + dblAdditionalDiscount;
                dr["BrokerageOn"] = dblBrokerageOn;
                #endregion

                // Without a PaymentLandmark, the brokerage total, payable and balance columns are
                // left as they were.
                if (FCAValidateData.IsValidString(dr["PaymentLandmark"]))
                {
                    // Landmarks look like "[threshold][percent]" separated by '|'. Turning "]["
                    // into '|' and dropping the brackets splits each entry into threshold and
                    // percent. Example: "[25][40]|[50][70]" with CollectionPercentage 60 qualifies
                    // for both thresholds and picks 70. At 10, neither threshold qualifies and the
                    // payable percent is 0.
                    string[] paymentLandmarks = FCAConvert.ToString(dr["PaymentLandmark"]).Split(new char[] { '|' });
                    double payableBrokeragePercentage = 0;
                    // Starting at double.MinValue lets the first qualifying landmark be accepted,
                    // and the highest qualifying threshold wins in any order.
                    double forCalculation = double.MinValue;
                    foreach (var v in paymentLandmarks)
                    {
                        if (!string.IsNullOrWhiteSpace(v))
                        {
                            string[] temp = v.Replace("][", "|").Replace("[", "").Replace("]", "").Split(new char[] { '|' });
                            if (FCAConvert.ToDouble(dr["CollectionPercentage"]) >= FCAConvert.ToDouble(temp[0]))
                            {
                                if (FCAConvert.ToDouble(temp[0]) > forCalculation)
                                {
                                    payableBrokeragePercentage = FCAConvert.ToDouble(temp[1]);
                                    forCalculation = FCAConvert.ToDouble(temp[0]);

                                }
                            }

                        }
                    }
                    dr["PayableBrokeragePercent"] = payableBrokeragePercentage;
                    double tBrokrage = dblBrokerageOn * dblBrokerageRate / 100;
                    double tNetBrokrage = tBrokrage - FCAConvert.ToDouble(dr["AgentDiscount"]);
                    dr["TBrokrage"] = tBrokrage;
                    dr["TADiscount"] = FCAConvert.ToDouble(dr["AgentDiscount"]);
                    dr["TNetBrokrage"] = tNetBrokrage;
                    // Continuing the example, a net of 10,200 at 70 percent gives a
                    // PayableBrokerage of 7,140, from which AlreadyCredited is subtracted to get
                    // BalanceDue.
                    dr["PayableBrokerage"] = tNetBrokrage * payableBrokeragePercentage / 100;
                    dr["BalanceDue"] = FCAConvert.ToDouble(dr["PayableBrokerage"]) - FCAConvert.ToDouble(dr["AlreadyCredited"]);
                }

            }
        }

        /// <summary>
        /// Charges simple interest on late receipts. The due date is DueOn plus CreditDays. The
        /// delay runs to ReceivedDate, or to the report's ToDate when ReceivedDate equals
        /// FCAConvert.DBMinimumDate. Only rows with a positive delay are updated. Example:
        /// ReceivedAmount 100,000 at 18 percent for 30 days gives 18,000/365*30 ≈ 1479.45, and
        /// InterestPending is that less InterestDebited.
        /// </summary>
        private void Customize_REInterestReport(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            DataTable dt = dsToModify.Tables[0];

            DateTime ToDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.ToDate));

            foreach (DataRow dr in dt.Rows)
            {
                // TimeSpan.Days counts whole days only, so part days are dropped.
                DateTime duedate = FCAConvert.ToDateTime(dr["DueOn"]).AddDays(FCAConvert.ToInt32(dr["CreditDays"]));
                int days = 0;
                if (FCAConvert.ToDateTime(dr["ReceivedDate"]) == FCAConvert.DBMinimumDate)
                    days = ToDate.Subtract(duedate).Days;
                else
                    days = FCAConvert.ToDateTime(dr["ReceivedDate"]).Subtract(duedate).Days;

                if (days > 0)
                {
                    UpdateColumn(dr, "DelayDays", days);
                    double dblInterestReceivable = (FCAConvert.ToDouble(dr["ReceivedAmount"]) * FCAConvert.ToDouble(dr["InterestPercent"])) / 100;
                    // Uses a 365-day year for every period.
                    dblInterestReceivable = (dblInterestReceivable / 365) * days;
                    UpdateColumn(dr, "InterestReceivable", dblInterestReceivable);
                    UpdateColumn(dr, "InterestPending", dblInterestReceivable - FCAConvert.ToDouble(dr["InterestDebited"]));
                }
            }
        }
    }
}
