/*
 * Post-processes report DataSets in place. Two groups of methods share this file: one adds
 * opening-balance rows per party or ledger key, and the other spreads outstanding amounts or stock
 * quantities over ageing buckets or fills depreciation columns. Every method reads and changes
 * Tables[0] of the passed DataSet, and some then hand the result to UpdateDataset. GetAgeingList
 * turns the AgeingRange parameter into up to six day ranges. Customize_AgeingAnalysis uses those
 * ranges directly, while the stock ageing methods pass them to PlaceInAgeing. The stock methods
 * fetch stock transactions, walk each item's rows newest first and use up the item's closing
 * quantity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Adds one opening row each time FPartyID changes from the previous row, taking the amount
        /// from that row's OpeningBal. Only a change between neighbouring rows is detected, so rows
        /// must already be grouped by party: a party split into two runs gets two opening rows.
        /// Because PartyID starts as Guid.Empty, leading rows whose FPartyID converts to Guid.Empty
        /// get no opening row. The new rows are appended after all existing rows.
        /// </summary>
        private void InsertOpeningRow_LoyaltyDetails(ref DataSet dsToModify, LANRERIAMenuMaster menuMaster, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtToModify = dsToModify.Tables[0];

            DataSet dsTemp = new DataSet();

            Guid PartyID = Guid.Empty;

            DateTime Vdate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.FromDate));

            LANRERIADataReportParameterInfo ParamInfo_Mode = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Mode);

            DataRow NewRow = null;

            // New rows are collected here and added after the loop, because adding to
            // dtToModify.Rows while foreach enumerates it would throw an
            // InvalidOperationException.
            List<DataRow> lstDefRows = new List<DataRow>();

            foreach (DataRow dr in dtToModify.Rows)
            {
                if (LANRERIAConvert.ToGuid(dr["FPartyID"]) != PartyID)
                {
                    double Amount = LANRERIAConvert.ToDouble(dr["OpeningBal"]);

                    PartyID = LANRERIAConvert.ToGuid(dr["FPartyID"]);
                    NewRow = dtToModify.NewRow();
                    // FPartyID, CombinedVNo and the points columns are written without a column
                    // check, so the table must have them or the DataRow indexer throws. VDate,
                    // PartyName and the running balance are optional.
                    NewRow["FPartyID"] = PartyID;

                    NewRow["CombinedVNo"] = "     Opening";
                    if (dtToModify.Columns["VDate"] != null)
                        NewRow["VDate"] = Vdate;
                    if (dtToModify.Columns["PartyName"] != null)
                        NewRow["PartyName"] = dr["PartyName"];
                    if (dtToModify.Columns["LANRERIARunningBalance"] != null)
                        NewRow["LANRERIARunningBalance"] = Amount;

                    // A balance of zero or more is shown as credit points and a negative one as
                    // debit points in positive form. For example, -250 gives DebitPoints 250 and a
                    // running balance of -250, and 0 gives CreditPoints 0.
                    if (Amount >= 0)
                        NewRow["CreditPoints"] = Amount;
                    else
                        NewRow["DebitPoints"] = -Amount;

                    lstDefRows.Add(NewRow);
                }
            }

            foreach (DataRow dr in lstDefRows)
            {
                dtToModify.Rows.Add(dr);
            }

            UpdateDataset(ref dsToModify, dtToModify, "");
        }

        /// <summary>
        /// Same grouping and appending as InsertOpeningRow_LoyaltyDetails, but the opening balance
        /// goes to CreditAmount or DebitAmount instead of points columns.
        /// </summary>
        private void InsertOpeningRow_PrepaidCardDetails(ref DataSet dsToModify, LANRERIAMenuMaster menuMaster, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtToModify = dsToModify.Tables[0];

            DataSet dsTemp = new DataSet();

            Guid PartyID = Guid.Empty;

            DateTime Vdate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.FromDate));

            DataRow NewRow = null;

            List<DataRow> lstDefRows = new List<DataRow>();

            foreach (DataRow dr in dtToModify.Rows)
            {
                if (LANRERIAConvert.ToGuid(dr["FPartyID"]) != PartyID)
                {
                    double Amount = LANRERIAConvert.ToDouble(dr["OpeningBal"]);

                    PartyID = LANRERIAConvert.ToGuid(dr["FPartyID"]);
                    NewRow = dtToModify.NewRow();
                    NewRow["FPartyID"] = PartyID;

                    NewRow["CombinedVNo"] = "     Opening";
                    if (dtToModify.Columns["VDate"] != null)
                        NewRow["VDate"] = Vdate;
                    if (dtToModify.Columns["PartyName"] != null)
                        NewRow["PartyName"] = dr["PartyName"];
                    if (dtToModify.Columns["LANRERIARunningBalance"] != null)
                        NewRow["LANRERIARunningBalance"] = Amount;

                    // Sign rule as in the loyalty variant: 0 or more goes to CreditAmount, and a
                    // negative value goes to DebitAmount as its absolute value, so -80 gives
                    // DebitAmount 80.
                    if (Amount >= 0)
                        NewRow["CreditAmount"] = Amount;
                    else
                        NewRow["DebitAmount"] = -Amount;

                    lstDefRows.Add(NewRow);
                }
            }

            foreach (DataRow dr in lstDefRows)
            {
                dtToModify.Rows.Add(dr);
            }

            UpdateDataset(ref dsToModify, dtToModify, "");
        }

        /// <summary>
        /// Inserts an opening row before the first row of each run of rows sharing the same ledger,
        /// sub-ledger or party key. The balance is fetched as of the day before FromDate. Unlike
        /// the opening-row methods above, the row is inserted in place rather than appended, and no
        /// UpdateDataset call follows.
        /// </summary>
        private void InsertOpeningRow_DaywiseAccountsFlow(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtToModify = dsToModify.Tables[0];

            if (dtToModify.Rows.Count <= 0) return;

            // The first row's Type decides the key column and balance type for the whole table.
            // Any value other than Ledger, SubLedger or Party returns without changes.
            String Type = LANRERIAConvert.ToString(dtToModify.Rows[0]["Type"]);

            String Key = string.Empty;

            GetBalanceType balanceType = GetBalanceType.Ledger;

            DateTime vdate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.FromDate));

            if (Type == "Ledger")
            {
                Key = "GLID";
                balanceType = GetBalanceType.Ledger;
            }
            else if (Type == "SubLedger")
            {
                Key = "SLID";
                balanceType = GetBalanceType.SubLedger;
            }
            else if (Type == "Party")
            {
                Key = "PartyID";
                balanceType = GetBalanceType.Party;
            }
            else
                return;

            Guid iGuid = Guid.Empty;

            String CostCentreID = ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.CostCentres);

            // Turns a comma list into a quoted list for the balance lookup: a,b becomes 'a','b'.
            // An empty value stays empty.
            if (CostCentreID != String.Empty)
            {
                CostCentreID = "'" + CostCentreID.Replace(",", "','") + "'";
            }

            String DivisionID = ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.Divisions);

            if (DivisionID != String.Empty)
            {
                DivisionID = "'" + DivisionID.Replace(",", "','") + "'";
            }

            // An index loop is used because rows are inserted during the walk. After
            // InsertAt(insrow, i), the current row moves to i+1. The next pass reads it again, but
            // its key now equals iGuid, so it is skipped. Rows.Count grows with each insert, so
            // every original row is still visited.
            for (int i = 0; i < dtToModify.Rows.Count; i++)
            {
                DataRow dr = dtToModify.Rows[i];

                if (LANRERIAConvert.ToGuid(dr[Key]) != iGuid)
                {
                    iGuid = LANRERIAConvert.ToGuid(dr[Key]);
                    // The day before FromDate is used, so with FromDate on the 10th the balance
                    // covers postings up to the 9th. A balance of exactly 0 adds no row.
                    double OpBalance = m_DataRetrivals.GetLedgerBalance(balanceType, iGuid, CostCentreID, DivisionID, vdate.AddDays(-1), Guid.Empty, "", BalanceDisplayMode.LANRERIA, "",false);
                    if (OpBalance != 0)
                    {
                        DataRow insrow = dtToModify.NewRow();
                        insrow["VDate"] = vdate;
                        // GLID and GLName are always copied. When both a PartyName and an SLName
                        // column exist, only the party fields are filled.
                        insrow["GLID"] = LANRERIAConvert.ToGuid(dr["GLID"]);
                        insrow["GLName"] = LANRERIAConvert.ToString(dr["GLName"]);

                        if (dtToModify.Columns["PartyName"] != null)
                        {
                            insrow["PartyID"] = LANRERIAConvert.ToGuid(dr["PartyID"]);
                            insrow["PartyName"] = LANRERIAConvert.ToString(dr["PartyName"]);
                        }
                        else if (dtToModify.Columns["SLName"] != null)
                        {
                            insrow["SLID"] = LANRERIAConvert.ToGuid(dr["SLID"]);
                            insrow["SLName"] = LANRERIAConvert.ToString(dr["SLName"]);
                        }

                        // The sign convention here is the reverse of the loyalty rows: 500 goes to
                        // DrAmount 500, and -500 goes to CrAmount 500.
                        if (OpBalance >= 0)
                        {
                            insrow["DrAmount"] = OpBalance;
                        }
                        else
                        {
                            insrow["CrAmount"] = -OpBalance;
                        }
                        if (dtToModify.Columns["LANRERIARunningBalance"] != null)
                            insrow["LANRERIARunningBalance"] = OpBalance;

                        dtToModify.Rows.InsertAt(insrow, i);

                        // AcceptChanges commits every pending change in the table, so the inserted
                        // row and any earlier edits are marked Unchanged.
                        dtToModify.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>
        /// For each outstanding row, writes the currency Fluctuation and puts OSAmt into exactly
        /// one of NotDue, Ageing1 to Ageing6 or Ageing7. The age is measured from the report date
        /// to the bill, due or party date, depending on AgeingType.
        /// </summary>
        private void Customize_AgeingAnalysis(LANRERIAMenuMaster reportObject, ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtToModify = dsToModify.Tables[0];

            List<double[]> AgeingList = GetAgeingList(ReportParameters);
            DateTime reportDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportDate));
            int AgeingType = LANRERIAConvert.ToInt32(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AgeingType));

            // Caches the conversion rate per CurrencyID, so each currency is looked up once per
            // call instead of once per row.
            Dictionary<Guid, double> conversionRateDict = new Dictionary<Guid, double>();

            int ageingDays = 0;

            foreach (DataRow dr in dtToModify.Rows)
            {
                double currencyConvDays = 1;

                if (conversionRateDict.ContainsKey(LANRERIAConvert.ToGuid(dr["CurrencyID"])))
                {
                    currencyConvDays = conversionRateDict[LANRERIAConvert.ToGuid(dr["CurrencyID"])];
                }
                else
                {
                    currencyConvDays = LANRERIAStaticDataAccessFunctions.GetCurrencyConversionRate(m_InfoCluster.CompanyInfo.Basic.DBName, LANRERIAConvert.ToGuid(dr["CurrencyID"]),
                        m_InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID, reportDate.Date, m_iUtilityDataAccess);
                    conversionRateDict.Add(LANRERIAConvert.ToGuid(dr["CurrencyID"]), currencyConvDays);
                }

                // Fluctuation is the outstanding foreign amount times the gap between the row's
                // LocalConvRate and the rate on the report date. For example, 100 × (82 − 80)
                // gives 200.
                double curConvAmt = LANRERIAConvert.ToDouble(dr["OSCurAmt"]) * (LANRERIAConvert.ToDouble(dr["LocalConvRate"]) - currencyConvDays);

                dr["Fluctuation"] = curConvAmt;

                // -1 marks a row as not due. This covers an AgeingType other than 0 or 1, type 2
                // on any report other than the party-date sales report, and rows whose Type column
                // is not 1. A date after the report date also gives a negative age and lands in
                // NotDue.
                ageingDays = -1;

                if (AgeingType == 0)
                {
                    ageingDays = reportDate.Subtract(LANRERIAConvert.ToDateTime(dr["BillDate"])).Days;
                }
                else if (AgeingType == 1)
                {
                    ageingDays = reportDate.Subtract(LANRERIAConvert.ToDateTime(dr["DueDate"])).Days;
                }
                else if (AgeingType == 2 && reportObject == LANRERIAMenuMaster.SalesInvoiceConsolidatedBasedOnPartyDate)
                {
                    ageingDays = reportDate.Subtract(LANRERIAConvert.ToDateTime(dr["PartyDate"])).Days;
                }

                if (dr.Table.Columns.Contains("Type"))
                {
                    if (LANRERIAConvert.ToInt32(dr["Type"]) != 1)
                    {
                        ageingDays = -1;
                    }
                }
                if (ageingDays < 0)
                {
                    dr["NotDue"] = LANRERIAConvert.ToDouble(dr["OSAmt"]);
                }
                else if (AgeingList == null || AgeingList.Count <= 0 || ageingDays > AgeingList[(AgeingList.Count - 1)][1])
                {
                    dr["Ageing7"] = LANRERIAConvert.ToDouble(dr["OSAmt"]);
                }
                else
                {
                    // j counts ranges, so the first matching range fills column Ageing(j+1). An
                    // age that falls in a gap between ranges, such as 35 with 0-30|40-60, sets no
                    // column.
                    int j = 0;

                    foreach (double[] range in AgeingList)
                    {
                        if (ageingDays >= range[0] && ageingDays <= range[1])
                        {
                            dr["Ageing" + (j + 1)] = LANRERIAConvert.ToDouble(dr["OSAmt"]);
                            break;
                        }

                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Parses the AgeingRange parameter into [from, to] pairs, so 0-30|31-60|61-90 gives
        /// {0,30}, {31,60}, {61,90}. Only the first six segments are read and the rest are ignored.
        /// A segment without '-' keeps an upper bound of 0. Null parameters or a blank value give
        /// an empty list, never null.
        /// </summary>
        public static List<double[]> GetAgeingList(LANRERIADataReportParameters reportParameters)
        {
            var ageingList = new List<double[]>();

            if (reportParameters == null)
            {
                return ageingList;
            }

            string ageingRangeStr = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AgeingRange);

            if (string.IsNullOrWhiteSpace(ageingRangeStr))
            {
                return ageingList;
            }

            string[] ranges = ageingRangeStr.Split(new char[] { '|' });

            for (int i = 1; i <= 6; i++)
            {
                if (!string.IsNullOrWhiteSpace(ageingRangeStr) && ranges.Length > (i - 1))
                {
                    double[] ageRange = new double[2];
                    string[] range = ranges[i - 1].Split(new char[] { '-' });

                    if (range.Length >= 1)
                    {
                        // Each bound is converted as an integer and then stored in the double
                        // array.
                        ageRange[0] = LANRERIAConvert.ToInt32(range[0]);
                    }

                    if (range.Length >= 2)
                    {
                        ageRange[1] = LANRERIAConvert.ToInt32(range[1]);
                    }

                    ageingList.Add(ageRange);
                }
            }

            return ageingList;
        }

        /// <summary>
        /// Fills Depreciation_During, the closing depreciation and the net block columns for each
        /// asset row. Depreciation on the opening base is scaled by the share of the year elapsed.
        /// Fixed-asset transactions in the period are then added or subtracted at the same rate.
        /// </summary>
        private void Customize_DepreciationSchedule(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtToModify = dsToModify.Tables[0];

            DateTime toDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ToDate));
            int calcType = LANRERIAConvert.ToInt32(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.CalculationType));
            int depType = LANRERIAConvert.ToInt32(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.DepreciationType));

            double calciRatio = 0;
            double interestRateDivision = 0;
            double baseAmount = 0;
            double depreciatedAmount = 0;
            // accYear counts days from the accounting period start to ToDate. The division by 365
            // below is done in double, so 182 days gives a ratio of about 0.4986.
            double accYear = (toDate.Subtract(m_InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom).Days);

            // Restricts the query to fixed-asset ledgers dated from the period start to ToDate.
            // The DateTime values are inserted into the text as strings inside
            // LANRERIA_QUERY_FORMATDATE.
            String Condition = " And GLID IN (Select ID From MstLedger Where Nature = " + (int)GLNatureType.FixedAssets + ") ";
            Condition += " And VDate >= LANRERIA_QUERY_FORMATDATE(" + m_InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom + ") And VDate <= LANRERIA_QUERY_FORMATDATE(" + toDate + ")";

            Object[] driArgs = { Condition };
            DataSet StockTransFileDS = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Reports, FCADBQueries.LANRERIAGetQuerySubType.GetFixedAssetTransaction, m_InfoCluster.CompanyInfo.Basic.DBName, driArgs);

            foreach (DataRow dr in dtToModify.Rows)
            {
                double currDepreciation = 0;
                DataRow[] StockTransRows = null;

                // When the transaction set is not valid, StockTransRows stays null and only
                // depreciation on the opening base is computed.
                if (!LANRERIAValidateData.IsNotValidDataSet(StockTransFileDS))
                {
                    StockTransRows = StockTransFileDS.Tables[0].Select("GLID = '" + dr["GLID"] + "' ");
                }

                // CalculationType 0 uses the IncTax rates and any other value uses the ComAct
                // rates. DepreciationType 0 applies the SLM rate to the opening gross block.
                // Otherwise the WDM rate applies to the gross block less opening depreciation. For
                // example, gross 10000 at 15 over a full year gives 1500.
                if (calcType == 0)
                {
                    calciRatio = accYear / 365;

                    if (depType == 0)
                    {
                        interestRateDivision = LANRERIAConvert.ToDouble(dr["IncTaxSLM_Rate"]);
                        baseAmount = LANRERIAConvert.ToDouble(dr["GrossBlock_Opening"]);
                    }
                    else
                    {
                        interestRateDivision = LANRERIAConvert.ToDouble(dr["IncTaxWDM_Rate"]);
                        baseAmount = LANRERIAConvert.ToDouble(dr["GrossBlock_Opening"]) - LANRERIAConvert.ToDouble(dr["Depreciation_Opening"]);
                    }

                    currDepreciation = baseAmount * interestRateDivision / 100 * calciRatio;

                    if (StockTransRows != null && StockTransRows.Length != 0)
                    {
                        foreach (DataRow dri in StockTransRows)
                        {
                            // In this mode, a transaction dated more than six months after the
                            // period start earns half the rate, and an earlier one earns the full
                            // rate. DebitCredit 0 adds and any other value subtracts. An addition
                            // of 2000 at 15 after six months adds 150.
                            if (m_InfoCluster.CompanyInfo.Accounting.AcctPeriodFrom.AddMonths(6) < LANRERIAConvert.ToDateTime(dri["VDate"]))
                            {
                                calciRatio = 0.5;
                            }
                            else
                            {
                                calciRatio = 1;
                            }

                            depreciatedAmount = LANRERIAConvert.ToDouble(dri["Amount"]);

                            if (LANRERIAConvert.ToInt32(dri["DebitCredit"]) == 0)
                            {
                                currDepreciation += depreciatedAmount * interestRateDivision / 100 * calciRatio;
                            }
                            else
                            {
                                currDepreciation -= depreciatedAmount * interestRateDivision / 100 * calciRatio;
                            }
                        }
                    }
                }
                else
                {
                    calciRatio = accYear / 365;

                    if (depType == 0)
                    {
                        interestRateDivision = LANRERIAConvert.ToDouble(dr["ComActSLM_Rate"]);
                        baseAmount = LANRERIAConvert.ToDouble(dr["GrossBlock_Opening"]);
                    }
                    else
                    {
                        interestRateDivision = LANRERIAConvert.ToDouble(dr["ComActWDM_Rate"]);
                        baseAmount = LANRERIAConvert.ToDouble(dr["GrossBlock_Opening"]) - LANRERIAConvert.ToDouble(dr["Depreciation_Opening"]);
                    }

                    currDepreciation = baseAmount * interestRateDivision / 100 * calciRatio;

                    if (StockTransRows != null && StockTransRows.Length != 0)
                    {
                        foreach (DataRow dri in StockTransRows)
                        {
                            // Here the ratio is the days from the transaction to ToDate over 365.
                            // 73 days gives 0.2, so 2000 at 15 adds 60.
                            calciRatio = toDate.Subtract(LANRERIAConvert.ToDateTime(dri["VDate"])).Days / 365d;

                            depreciatedAmount = LANRERIAConvert.ToDouble(dri["Amount"]);

                            if (LANRERIAConvert.ToInt32(dri["DebitCredit"]) == 0)
                            {
                                currDepreciation += depreciatedAmount * interestRateDivision / 100 * calciRatio;
                            }
                            else
                            {
                                currDepreciation -= depreciatedAmount * interestRateDivision / 100 * calciRatio;
                            }
                        }
                    }
                }

                // The closing depreciation is opening plus during plus adjustment.
                // NetBlock_Closing reads the Depreciation_Closing value written just above, so
                // these two lines must stay in this order.
                dr["Depreciation_During"] = currDepreciation;
                dr["Depreciation_Closing"] = LANRERIAConvert.ToDouble(dr["Depreciation_Opening"]) + currDepreciation + LANRERIAConvert.ToDouble(dr["Depreciation_Adjustment"]);
                dr["NetBlock_Opening"] = LANRERIAConvert.ToDouble(dr["GrossBlock_Opening"]) - LANRERIAConvert.ToDouble(dr["Depreciation_Opening"]);
                dr["NetBlock_Closing"] = LANRERIAConvert.ToDouble(dr["GrossBlock_Closing"]) - LANRERIAConvert.ToDouble(dr["Depreciation_Closing"]);
            }
        }

        /// <summary>
        /// Ages each item's closing stock across all branches, valuing each portion at the
        /// transaction's own rate plus its share of extra cost. The conditions use numbered
        /// parameter placeholders, so each value added to parameters must match the paramIndex used
        /// in its placeholder.
        /// </summary>
        private void Customize_ItemStockAgeingAnalysisWithoutBranch(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtToModify = dsToModify.Tables[0];

            List<double[]> AgeingList = GetAgeingList(ReportParameters);
            String ShowMode = ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ShowMode);
            if (String.IsNullOrWhiteSpace(ShowMode)) ShowMode = "0";
            DateTime dtAsOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AsOnDate));
            LANRERIADataReportParameterInfo divisionParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchIDs);
            LANRERIADataReportParameterInfo godownParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.DivisionIDs);
            LANRERIADataReportParameterInfo itemParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.GodownIDs);
            LANRERIADataReportParameterInfo ItemsParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemID);
            LANRERIADataReportParameterInfo branchParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Branch);

            Boolean ExportsWithoutGST = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ExportsWithoutGST).Value == "True";

            String strCondition = String.Empty;
            List<String> parameters = new List<string>();
            int paramIndex = 0;
            // The branch filter is added only when the number of selected branches differs from
            // the company's branch count.
            if (divisionParam.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                strCondition += " And ST.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(divisionParam.Value, paramIndex) + ") ";
                parameters.Add(divisionParam.Value);
                paramIndex++;
            }
            if (godownParam.Visible)
            {
                strCondition += " And ST.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(godownParam.Value, paramIndex) + ") ";
                parameters.Add(godownParam.Value);
                paramIndex++;
            }
            if (ItemsParam.ListState != LANRERIADataReportListStateEnum.AllItems)
            {
                strCondition += " And ST.ItemID IN (" + FCADBQueries.CommaSeperatedIDs(ItemsParam.Value, paramIndex) + ") ";
                parameters.Add(ItemsParam.Value);
                paramIndex++;
            }

            // Builds a subquery for the extra cost per stock line, counting debits as positive and
            // credits as negative. When the PurchaseChallan LINKED setting is 1, the cost is
            // matched through EtLinkage to linked purchase invoice lines. Otherwise it is matched
            // to the line's own detail ID. A missing cost becomes 0.
            String strAddlCost = " ISNULL( (Select Sum(Case When DebitCredit = 0 then ExtraCost Else -ExtraCost End) From EtStockTransFileExtraCost Where 1=1 ";

            if (m_InfoCluster.DocumentSetup.GetValue(LANRERIAMenuMaster.PurchaseChallan, LANRERIADocumentSetupType.LINKED) == "1")
            {
                strAddlCost += " And DocumentDetailID in (Select DetailID From EtLinkage Where VType = " + (int)LANRERIAMenuMaster.PurchaseInvoice + " And DeliveryItemID = ST.VDetailID) ";
            }
            else
            {
                strAddlCost += " And DocumentDetailID = ST.VDetailID ";
            }

            strAddlCost += " ), 0) ";


            String ExcludeVTypeNotToAppear = "(" + GetExcludeVTypeForValuation(m_InfoCluster) + ")";

            String[] args = null;
            // Unless ExportsWithoutGST is the text True, purchases of the export GST type are
            // excluded.
            if (!ExportsWithoutGST)
                strCondition += " And ISNULL(B.GSTType, 0) <> " + (int)PurchaseGSTType.Exports;
            
            String strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Reports, FCADBQueries.LANRERIAGetQuerySubType.ReportQueryWithCount,
                ref args, dtAsOnDate, ShowMode, strCondition, strAddlCost, ExcludeVTypeNotToAppear);

            DataSet stockTransDS = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, parameters.ToArray());

            foreach (DataRow dr in dtToModify.Rows)
            {
                // The item's rows are sorted newest first, so the closing quantity is charged to
                // the most recent receipts first. With closing 15 and receipts of 10 (5 days old)
                // and 8 (40 days old), 10 units age at 5 days and 5 at 40 days, then the walk
                // stops.
                DataRow[] stockRows = stockTransDS.Tables[0].Select("ItemID = '" + dr["ItemID"] + "'", "VDate Desc");

                if (stockRows == null || stockRows.Length == 0)
                {
                    continue;
                }

                double closing = LANRERIAConvert.ToDouble(dr["ClosingBalance"]);

                int noOfDays = 0;

                foreach (DataRow stockRow in stockRows)
                {
                    noOfDays = dtAsOnDate.Subtract(LANRERIAConvert.ToDateTime(stockRow["Vdate"])).Days;
                    // A transaction dated after AsOnDate counts as 0 days old.
                    if (noOfDays < 0) noOfDays = 0;
                    double Qty = LANRERIAConvert.ToDouble(stockRow["StockQty"]);
                    double Amount = 0;

                    // Zero-quantity rows are skipped. Once closing reaches exactly 0, the next
                    // non-zero row takes the else branch, places 0 and ends the walk.
                    if (Qty != 0)
                    {
                        if (Qty <= closing)
                        {
                            // Qty × (Rate + ExtraCost/Qty) equals Qty × Rate + ExtraCost. In the
                            // partial case, the extra cost is shared in proportion: rate 10, extra
                            // cost 20 on 8 units and closing 5 gives 5 × 12.5 = 62.5.
                            Amount = Qty * (LANRERIAConvert.ToDouble(stockRow["Rate"]) + (LANRERIAConvert.ToDouble(stockRow["ExtraCost"]) / Qty));

                            PlaceInAgeing(dr, AgeingList, noOfDays, Qty, Amount);

                            closing -= Qty;
                        }
                        else
                        {
                            Amount = closing * (LANRERIAConvert.ToDouble(stockRow["Rate"]) + (LANRERIAConvert.ToDouble(stockRow["ExtraCost"]) / Qty));

                            PlaceInAgeing(dr, AgeingList, noOfDays, closing, Amount);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like the branch-less variant, but it matches transactions by both item and branch.
        /// It values each placed quantity at an average rate taken from the total stock valuation
        /// instead of transaction rates.
        /// </summary>
        private void Customize_ItemStockAgeingAnalysis(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtToModify = dsToModify.Tables[0];

            List<double[]> AgeingList = GetAgeingList(ReportParameters);
            String ShowMode = ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ShowMode);
            if (String.IsNullOrWhiteSpace(ShowMode)) ShowMode = "0";
            DateTime dtAsOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AsOnDate));
            LANRERIADataReportParameterInfo divisionParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchIDs);
            LANRERIADataReportParameterInfo godownParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.GodownIDs);
            LANRERIADataReportParameterInfo itemParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.DivisionIDs);
            LANRERIADataReportParameterInfo ItemsParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ItemID);
            LANRERIADataReportParameterInfo branchParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Branch);

            Boolean ExportsWithoutGST = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ExportsWithoutGST).Value == "True";

            String strCondition = String.Empty;
            List<String> parameters = new List<string>();
            int paramIndex = 0;
            // These values hold the raw selections only when the matching filter applies. They are
            // passed to GetTotalStockValuation so the valuation uses the same branches, godowns,
            // divisions and items as the query.
            string divisionValue = string.Empty;
            string godownValue = string.Empty;
            string itemValue = string.Empty;
            string itemValue2 = string.Empty;
            if (divisionParam.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                divisionValue = ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.BranchIDs);
                strCondition += " And ST.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(divisionParam.Value, paramIndex) + ") ";
                parameters.Add(divisionParam.Value);
                paramIndex++;
            }
            if (godownParam.Visible)
            {
                godownValue = ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.GodownIDs);
                strCondition += " And ST.GodownID IN (" + FCADBQueries.CommaSeperatedIDs(godownParam.Value, paramIndex) + ") ";
                parameters.Add(godownParam.Value);
                paramIndex++;
            }
            if (itemParam.Visible)
            {
                itemValue = ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.DivisionIDs);
                strCondition += " And ST.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(itemParam.Value, paramIndex) + ") ";
                parameters.Add(itemParam.Value);
                paramIndex++;
            }
            if (ItemsParam.ListState != LANRERIADataReportListStateEnum.AllItems)
            {
                itemValue2 = ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ItemID);
                strCondition += " And ST.ItemID IN (" + FCADBQueries.CommaSeperatedIDs(ItemsParam.Value, paramIndex) + ") ";
                parameters.Add(ItemsParam.Value);
                paramIndex++;
            }

            String strAddlCost = " ISNULL( (Select Sum(Case When DebitCredit = 0 then ExtraCost Else -ExtraCost End) From EtStockTransFileExtraCost Where 1=1 ";

            if (m_InfoCluster.DocumentSetup.GetValue(LANRERIAMenuMaster.PurchaseChallan, LANRERIADocumentSetupType.LINKED) == "1")
            {
                strAddlCost += " And DocumentDetailID in (Select DetailID From EtLinkage Where VType = " + (int)LANRERIAMenuMaster.PurchaseInvoice + " And DeliveryItemID = ST.VDetailID) ";
            }
            else
            {
                strAddlCost += " And DocumentDetailID = ST.VDetailID ";
            }

            strAddlCost += " ), 0) ";


            String ExcludeVTypeNotToAppear = "(" + GetExcludeVTypeForValuation(m_InfoCluster) + ")";

            String[] args = null;
            if (!ExportsWithoutGST)
                strCondition += " And ISNULL(B.GSTType, 0) <> " + (int)PurchaseGSTType.Exports;

            String strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Reports, FCADBQueries.LANRERIAGetQuerySubType.ReportQueryWithCount,
                ref args, dtAsOnDate, ShowMode, strCondition, strAddlCost, ExcludeVTypeNotToAppear);

            DataSet stockTransDS = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, parameters.ToArray());

            Dictionary<string, double> dictItemValue = null;

            LANRERIAStaticDataAccessFunctions.GetTotalStockValuation(LANRERIAMenuMaster.NONE, m_InfoCluster, dtAsOnDate.Date, divisionValue, godownValue, itemValue2, itemValue, out dictItemValue, m_iUtilityDataAccess);

            // The item's closing over all its rows (branches), which the item's value covers.
            Dictionary<string, double> dictItemClosing = dtToModify.Rows.Cast<DataRow>().GroupBy(row => LANRERIAConvert.ToString(row["ItemID"]))
                .ToDictionary(rows => rows.Key, rows => rows.Sum(row => LANRERIAConvert.ToDouble(row["ClosingBalance"])));

            foreach (DataRow dr in dtToModify.Rows)
            {
                // Transactions are matched to the row's own branch, newest first, so each branch
                // row consumes only that branch's receipts.
                DataRow[] stockRows = stockTransDS.Tables[0].Select("ItemID = '" + dr["ItemID"] + "' and BranchID = '" + dr["BranchID"] + "'", "VDate Desc");

                if (stockRows == null || stockRows.Length == 0)
                {
                    continue;
                }

                double closing = LANRERIAConvert.ToDouble(dr["ClosingBalance"]);
                // Rows with no closing quantity are skipped before any rate is computed.
                if (closing == 0)
                    continue;
                int noOfDays = 0;
                double itemrateValue = 0;
                if (dictItemValue.ContainsKey(LANRERIAConvert.ToString(dr["ItemID"])))
                {
                    // Average rate per unit, for example a value of 1500 over the item's total
                    // closing of 15 across all its rows gives 100. An item missing from the
                    // valuation keeps a rate of 0, so only quantities are placed.
                    double itemClosing = dictItemClosing[LANRERIAConvert.ToString(dr["ItemID"])];
                    // If the item's rows net to zero overall, as with +5 in one branch and -5 in
                    // another, the row's own closing is used instead, to avoid dividing by zero.
                    if (itemClosing == 0) itemClosing = closing;
                    itemrateValue = dictItemValue[LANRERIAConvert.ToString(dr["ItemID"])] / itemClosing;
                }

                foreach (DataRow stockRow in stockRows)
                {
                    noOfDays = dtAsOnDate.Subtract(LANRERIAConvert.ToDateTime(stockRow["Vdate"])).Days;
                    if (noOfDays < 0) noOfDays = 0;
                    double Qty = LANRERIAConvert.ToDouble(stockRow["StockQty"]);
                    double Amount = 0;

                    if (Qty != 0)
                    {
                        if (Qty <= closing)
                        {
                            // Every placed portion uses the same average rate, so 4 units at a
                            // rate of 100 place an amount of 400.
                            Amount = Qty * (itemrateValue);

                            PlaceInAgeing(dr, AgeingList, noOfDays, Qty, Amount);

                            closing -= Qty;
                        }
                        else
                        {
                            Amount = closing * (itemrateValue);

                            PlaceInAgeing(dr, AgeingList, noOfDays, closing, Amount);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ages serial-numbered stock by purchase date, placing quantities only with a zero amount.
        /// In detail mode, each row is placed and has its Qty added to its Balance. Otherwise rows
        /// are summarised per item and sub-item into a new table, which then replaces the report
        /// data.
        /// </summary>
        private void Customize_StockAgeingBasedOnSerialNo(ref DataSet dsToModify, Boolean IsDetail, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtToModify = dsToModify.Tables[0];

            List<double[]> AgeingList = GetAgeingList(ReportParameters);
            DateTime reportDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportDate));

            int ageingDays = 0;

            if (IsDetail)
            {
                foreach (DataRow dr in dtToModify.Rows)
                {
                    ageingDays = reportDate.Subtract(LANRERIAConvert.ToDateTime(dr["PurchaseDate"])).Days;

                    PlaceInAgeing(dr, AgeingList, ageingDays, LANRERIAConvert.ToDouble(dr["Qty"]), 0);

                    dr["Balance"] = LANRERIAConvert.ToDouble(dr["Balance"]) + LANRERIAConvert.ToDouble(dr["Qty"]);
                }
            }
            else
            {
                // Copy followed by Rows.Clear gives an empty table with the same columns for the
                // summary rows.
                DataTable copyDt = dtToModify.Copy();
                copyDt.Rows.Clear();

                Guid ItemID = Guid.Empty;
                Guid SubItemID = Guid.Empty;

                DataRow ItemRow = null;

                foreach (DataRow dr in dtToModify.Rows)
                {
                    // Only a change from the previous row starts a new summary row, so input must
                    // be grouped by ItemID and SubItemID. A pair that appears in two separate runs
                    // gets two summary rows.
                    if (ItemID != LANRERIAConvert.ToGuid(dr["ItemID"]) || SubItemID != LANRERIAConvert.ToGuid(dr["SubItemID"]))
                    {
                        ItemID = LANRERIAConvert.ToGuid(dr["ItemID"]);
                        SubItemID = LANRERIAConvert.ToGuid(dr["SubItemID"]);

                        ItemRow = copyDt.NewRow();
                        ItemRow["ItemID"] = dr["ItemID"];
                        ItemRow["SubItemID"] = dr["SubItemID"];
                        ItemRow["ItemName"] = dr["ItemName"];
                        ItemRow["SubItemName"] = dr["SubItemName"];

                        copyDt.Rows.Add(ItemRow);
                    }

                    // Balance and the ageing buckets build up on the current summary row across
                    // all rows of its run.
                    ItemRow["Balance"] = LANRERIAConvert.ToDouble(ItemRow["Balance"]) + LANRERIAConvert.ToDouble(dr["Qty"]);

                    ageingDays = reportDate.Subtract(LANRERIAConvert.ToDateTime(dr["PurchaseDate"])).Days;

                    PlaceInAgeing(ItemRow, AgeingList, ageingDays, LANRERIAConvert.ToDouble(dr["Qty"]), 0);
                }

                // The summary table replaces the original rows through UpdateDataset, so only the
                // copied name and ID fields, Balance and the placed ageing values appear in the
                // result.
                UpdateDataset(ref dsToModify, copyDt, "");
            }
        }
    }
}
