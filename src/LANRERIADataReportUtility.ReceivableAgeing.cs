/*
 * Fills the ageing columns of receivable and payable report data sets. Each Customize_ method
 * reads the as-on date and the day ranges from the report parameters and works out how many days
 * old each open amount is. It then hands the amount to PlaceInAgeing, which adds it to NotDue, to
 * one of the numbered Ageing columns, or to the overflow column Ageing7 of a given row. The
 * bill-due, unbilled and FIFO methods copy table 0, clear it and write new rows, matching debit
 * entries against credit entries in row order so only unmatched remainders are aged; the other two
 * methods add to the existing rows in place.
 */
namespace NorlaRex
{
    using CaltaNiaUtility;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public partial class LANRERIADataReportUtility
    {
        private void PlaceInAgeing(DataRow dr, List<double[]> listAgeing, int days, double Amount, double Amount2 = 0)
        {
            // Nothing is added when there is no row to write to.
            if (dr == null)
            {
                return;
            }

            // days is the as-on date minus the entry's date, so a negative count means the entry's
            // date is after the as-on date.
            if (days < 0)
            {
                // Amount is added to whatever NotDue already holds; several entries can land in
                // the same row.
                dr["NotDue"] = LANRERIAConvert.ToDouble(dr["NotDue"]) + Amount;

                if (Amount2 != 0)
                {
                    dr["NotDueValue"] = LANRERIAConvert.ToDouble(dr["NotDueValue"]) + Amount2;
                }
            }
            else if (listAgeing == null || listAgeing.Count <= 0 || days > listAgeing[listAgeing.Count - 1][1])
            {
                // Reached when there are no ranges, or when days is beyond the last range's upper
                // bound. The overflow goes to Ageing7 whatever the number of ranges. Example: with
                // ranges up to 90 days, days 91 goes to Ageing7.
                dr["Ageing7"] = LANRERIAConvert.ToDouble(dr["Ageing7"]) + Amount;

                if (Amount2 != 0)
                {
                    dr["Ageing7Value"] = LANRERIAConvert.ToDouble(dr["Ageing7Value"]) + Amount2;
                }
            }
            else
            {
                // i counts the ranges passed, so the first range maps to Ageing1, the second to
                // Ageing2, and so on. Only the first range that holds days is used. If days falls
                // in a gap between ranges, or below the first range's start, the loop ends without
                // adding anything.
                int i = 0;
                foreach (double[] arr in listAgeing)
                {
                    if (days >= arr[0] && days <= arr[1])
                    {
                        dr["Ageing" + (i + 1)] = LANRERIAConvert.ToDouble(dr["Ageing" + (i + 1)]) + Amount;

                        if (Amount2 != 0)
                        {
                            dr["Ageing" + (i + 1) + "Value"] = LANRERIAConvert.ToDouble(dr["Ageing" + (i + 1) + "Value"]) + Amount2;
                        }

                        // Leaving at the first match keeps an amount from being counted twice when
                        // two ranges overlap.
                        break;
                    }

                    i++;
                }
            }
        }

        /// <summary>
        ///     Customize AgeingInvoiceTypeWise LANRERIAReport Data Set if needed.
        /// </summary>
        /// <param name="reportObject">LANRERIAMenuMaster object of report.</param>
        /// <param name="dsToModify">Data Set to Modify</param>
        private void Customize_AgeingInvoiceTypeWise(LANRERIAMenuMaster reportObject, ref DataSet dsToModify, bool IsCustomer, LANRERIADataReportParameters ReportParameters)
        {
            // Rows of table 0 are updated in place. Their bucket columns and Fluctuation are added
            // to, and no rows are added or removed.
            DataTable dtOSDueDate = dsToModify.Tables[0];
            List<double[]> listAgeing = GetAgeingList(ReportParameters);
            DateTime dAsOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AsOnDate));
            // The extra SQL condition leaves out entries whose VType equals the hash code of the
            // Vendor or the Customer menu entry, and entries dated after the as-on date.
            string query = " And OS.VType Not IN (" + LANRERIAMenuMaster.Vendor.GetHashCode() + ", " + LANRERIAMenuMaster.Customer.GetHashCode() + ") ";
            query += " And OS.VDate <= LANRERIA_QUERY_FORMATDATE(" + dAsOnDate + ")";

            // One query fetches the outstanding entries of every party at once. Each report row
            // below then picks its own entries from this result with a DataTable filter instead of
            // querying again.
            DataSet dsGetOutStandingForDueDateWise = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.AccRpt, FCADBQueries.LANRERIAGetQuerySubType.AccSq_GetOutstandingWithConversionRate, m_InfoCluster.CompanyInfo.Basic.DBName, new object[] { query });

            int days = 0;
            // Customer amounts keep their sign and other amounts are negated. This applies to both
            // the aged amount and the fluctuation.
            int modifier = (IsCustomer) ? 1 : -1;
            string filterExpression = string.Empty;
            foreach (DataRow drAgeingAmt in dtOSDueDate.Rows)
            {
                // Entries are matched on party and currency. The sub-party is added to the filter
                // only when the row has a non-empty one, so a row without a sub-party collects the
                // entries of every sub-party of that party and currency.
                filterExpression = "PartyID = '" + LANRERIAConvert.ToString(drAgeingAmt["PartyID"]) + "'  And CurID = '" + LANRERIAConvert.ToString(drAgeingAmt["CurID"]) + "'";

                if (LANRERIAConvert.ToGuid(drAgeingAmt["SubPartyID"]) != Guid.Empty)
                {
                    filterExpression += " And SubPartyID = '" + LANRERIAConvert.ToString(drAgeingAmt["SubPartyID"]) + "'";
                }

                DataRow[] rows = dsGetOutStandingForDueDateWise.Tables[0].Select(filterExpression);
                // Rates are cached per currency, but a new cache is made for each report row, so
                // the same currency is looked up again for the next row.
                Dictionary<Guid, double> dictExchangeDate = new Dictionary<Guid, double>();

                if (rows != null && rows.Length != 0)
                {
                    foreach (DataRow drDueDate in rows)
                    {
                        double dRate = 1;
                        if (dictExchangeDate.ContainsKey(LANRERIAConvert.ToGuid(drDueDate["CurID"])))
                        {
                            dRate = dictExchangeDate[LANRERIAConvert.ToGuid(drDueDate["CurID"])];
                        }
                        else
                        {
                            // This is the rate from the entry's currency to the division's base
                            // currency on the as-on date. It is looked up once per currency within
                            // the row's entries.
                            dRate = LANRERIAStaticDataAccessFunctions.GetCurrencyConversionRate(m_InfoCluster.CompanyInfo.Basic.DBName, LANRERIAConvert.ToGuid(drDueDate["CurID"]), m_InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID, dAsOnDate.Date, m_iUtilityDataAccess);
                            dictExchangeDate.Add(LANRERIAConvert.ToGuid(drDueDate["CurID"]), dRate);
                        }

                        // This is the difference between the rate stored on the entry and the rate
                        // on the report date. Example: ConvRate 82, current rate 80, CurAmount
                        // 100, customer report: Fluctuation grows by 100 × 1 × 2 = 200.
                        double dConvRateDifference = LANRERIAConvert.ToDouble(drDueDate["ConvRate"]) - dRate;
                        // Ageing here counts from the due date, not the voucher date, so an entry
                        // due after the as-on date lands in NotDue.
                        days = dAsOnDate.Subtract(LANRERIAConvert.ToDateTime(drDueDate["DueDate"])).Days;
                        
                        double dAmount = 0;
                        dAmount = LANRERIAConvert.ToDouble(drDueDate["Amount"]) * modifier;
                        drAgeingAmt["Fluctuation"] = LANRERIAConvert.ToDouble(drAgeingAmt["Fluctuation"]) + LANRERIAConvert.ToDouble(drDueDate["CurAmount"]) * modifier * dConvRateDifference;

                        // Only the base amount is aged. Amount2 stays at its default of zero, so
                        // no Value column changes.
                        PlaceInAgeing(drAgeingAmt, listAgeing, days, dAmount);
                    }
                }
            }
        }

        /// <summary>
        ///     Customize BillDueFromVendor LANRERIAReport Data Set if needed.
        /// </summary>
        /// <param name="dsToModify">Data Set to Modify</param>
        /// <param name="IsDetail">whether each open entry gets its own row</param>
        private void Customize_BillDueFromVendor(ref DataSet dsToModify, bool IsDetail, Guid reportID, LANRERIADataReportParameters ReportParameters)
        {
            //  Copy The Data for Processing
            DataTable dtRef = dsToModify.Tables[0].Copy();

            //  Clear the Data
            dsToModify.Tables[0].Clear();

            // The copy keeps the original rows to read from after the live table is cleared. The
            // cleared table keeps its columns, and the new rows are built on it.
            DataTable dtDestination = dsToModify.Tables[0];

            // dPartyReferenceID holds the party of the current output row. Together with bNew it
            // decides whether a remainder starts a new row or is added to drDestination.
            Guid dPartyReferenceID = Guid.Empty;
            Guid dOrderID = Guid.Empty;
            DataRow drDestination = null;
            // These hold the debit amount still unmatched while it is set against credits:
            // dAdvanceAmount in the base amount and dAdvanceAmount2 in the entry currency.
            double dAdvanceAmount = 0.0;
            double dAdvanceAmount2 = 0.0;
            int days = 0;
            bool bNew = true;

            List<double[]> listAgeing = GetAgeingList(ReportParameters);
            DateTime dAsOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AsOnDate));

            string rowFilter = string.Empty;
            string rowFilterPrevious = string.Empty;

            foreach (DataRow drBillDue in dtRef.Rows)
            {
                // This is the key for a party, order and currency group. A row whose key equals
                // the previous row's key is skipped, because the Select below already handled the
                // whole group when the first of those rows came up.
                rowFilter = LANRERIAConvert.ToString(drBillDue["PartyID"]) + "|" + LANRERIAConvert.ToString(drBillDue["OrderID"]) + "|" + LANRERIAConvert.ToString(drBillDue["CurID"]);
                if (rowFilter == rowFilterPrevious)
                {
                    continue;
                }

                rowFilterPrevious = rowFilter;
                // A null OrderID is compared as the empty GUID on both sides, so entries without
                // an order form one group per party and currency.
                DataRow[] rowsFilteredByFirstSelection = dtRef.Select("PartyID = '" + LANRERIAConvert.ToString(drBillDue["PartyID"]) + "'  And ISNULL(OrderID, '" + Guid.Empty + "') = '" + LANRERIAConvert.ToString(LANRERIAConvert.ToGuid(drBillDue["OrderID"])) + "' And CurID = '" + LANRERIAConvert.ToString(drBillDue["CurID"]) + "'");

                if (rowsFilteredByFirstSelection != null && rowsFilteredByFirstSelection.Length != 0)
                {
                    // The group is copied into its own table. Reducing credit amounts during
                    // matching then changes only these copies and not dtRef.
                    DataTable dtFirstSelection = rowsFilteredByFirstSelection.CopyToDataTable<DataRow>();
                    DataRow[] rowsDebit = null;
                    DataRow[] rowsCredit = null;

                    // For the two advance-to-vendor report IDs, DebitCredit 0 entries are the
                    // amounts to settle and DebitCredit 1 entries are set against them. Every
                    // other report uses the reverse sides.
                    if (reportID.ToString().ToUpper() == LANRERIAGuidConstants.RptDataAdvanceToVendorDetail.ToString().ToUpper() || reportID.ToString().ToUpper() == LANRERIAGuidConstants.RptDataAdvanceToVendorSummary.ToString().ToUpper())
                    {
                        rowsDebit = dtFirstSelection.Select("DebitCredit = 0");
                        rowsCredit = dtFirstSelection.Select("DebitCredit = 1");
                    }
                    else
                    {
                        rowsDebit = dtFirstSelection.Select("DebitCredit = 1");
                        rowsCredit = dtFirstSelection.Select("DebitCredit = 0");
                    }
                    
                    if ((rowsDebit != null && rowsDebit.Length != 0) || (rowsCredit != null && rowsCredit.Length != 0))
                    {
                        dAdvanceAmount = 0;
                        dAdvanceAmount2 = 0;
                        days = 0;

                        // A new output row is due when the party changes, or for every remainder
                        // in detail mode. In summary mode all groups of one party, including other
                        // orders or currencies, add to one row. That row keeps the order,
                        // currency, voucher number and date of the remainder that created it.
                        if (((dPartyReferenceID != LANRERIAConvert.ToGuid(drBillDue["PartyID"])) | IsDetail))
                        {
                            bNew = true;
                            dPartyReferenceID = LANRERIAConvert.ToGuid(drBillDue["PartyID"]);
                            dOrderID = LANRERIAConvert.ToGuid(drBillDue["OrderID"]);
                        }

                        // Each debit is matched against the credits in row order. A credit that is
                        // used up is set to zero and skipped for later debits. A credit larger
                        // than what is left of the debit is reduced, and the debit drops to zero.
                        // Example: debits 100 and 50 with one credit 70 leave 30 and 50 to age.
                        foreach (DataRow drDebit in rowsDebit)
                        {
                            dAdvanceAmount = LANRERIAConvert.ToDouble(drDebit["Amount"]);
                            dAdvanceAmount2 = LANRERIAConvert.ToDouble(drDebit["CurAmount"]);

                            foreach (DataRow drCredit in rowsCredit)
                            {
                                if (LANRERIAConvert.ToDouble(drCredit["Amount"]) != 0)
                                {
                                    // Only the base Amount decides the branch; the entry-currency
                                    // amount is reduced in the same branch alongside it.
                                    if (dAdvanceAmount >= LANRERIAConvert.ToDouble(drCredit["Amount"]))
                                    {
                                        dAdvanceAmount -= LANRERIAConvert.ToDouble(drCredit["Amount"]);
                                        dAdvanceAmount2 -= LANRERIAConvert.ToDouble(drCredit["CurAmount"]);

                                        drCredit["Amount"] = 0;
                                        drCredit["CurAmount"] = 0;
                                    }
                                    else
                                    {
                                        // The credit keeps its excess for the next debit. Example:
                                        // a credit of 80 against a remaining debit of 50 is left
                                        // at 30.
                                        drCredit["Amount"] = LANRERIAConvert.ToDouble(drCredit["Amount"]) - dAdvanceAmount;
                                        drCredit["CurAmount"] = LANRERIAConvert.ToDouble(drCredit["CurAmount"]) - dAdvanceAmount2;

                                        dAdvanceAmount = 0;
                                        dAdvanceAmount2 = 0;
                                    }

                                    // The loop stops at the first credit that uses up the debit,
                                    // so later credits stay whole for the next debits.
                                    if (dAdvanceAmount == 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            // Only an unmatched remainder is reported. It is aged from the debit's
                            // voucher date, not from a due date.
                            if (dAdvanceAmount != 0)
                            {
                                days = dAsOnDate.Subtract(LANRERIAConvert.ToDateTime(drDebit["VDate"])).Days;

                                // In summary mode only the first remainder of a party creates a
                                // row; later remainders take the else branch and are added to it.
                                if (bNew | IsDetail)
                                {
                                    drDestination = dtDestination.NewRow();

                                    drDestination["PartyID"] = drBillDue["PartyID"];
                                    drDestination["PartyName"] = drBillDue["PartyName"];
                                    drDestination["OrderID"] = drBillDue["OrderID"];
                                    drDestination["OrderNo"] = drBillDue["OrderNo"];
                                    drDestination["OrderDate"] = drBillDue["OrderDate"];
                                    drDestination["CurID"] = drBillDue["CurID"];
                                    drDestination["CurName"] = drBillDue["CurName"];

                                    // The voucher number and date come from the entry that created
                                    // the row. Amounts added to the row later in summary mode
                                    // leave them unchanged.
                                    drDestination["CombinedVNo"] = drDebit["CombinedVNo"];
                                    drDestination["VDate"] = drDebit["VDate"];
                                    drDestination["Amount"] = dAdvanceAmount;
                                    drDestination["CurAmount"] = dAdvanceAmount2;

                                    // Only the base amount is aged. The currency amount is stored
                                    // in CurAmount but is not passed on to any Value column.
                                    PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount);
                                    dtDestination.Rows.Add(drDestination);

                                    bNew = false;
                                }
                                else
                                {
                                    // bNew is cleared only after a row has been created, so in
                                    // this branch the party's current row is normally set.
                                    if (drDestination != null)
                                    {
                                        drDestination["Amount"] = LANRERIAConvert.ToDouble(drDestination["Amount"]) + dAdvanceAmount;
                                        drDestination["CurAmount"] = LANRERIAConvert.ToDouble(drDestination["CurAmount"]) + dAdvanceAmount2;

                                        PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount);
                                    }
                                }
                            }
                        }

                        // Credits still non-zero after matching are reported as negative amounts,
                        // aged from their own voucher date. Example: a credit of 80 against a
                        // debit of 50 leaves 30, written as -30.
                        foreach (DataRow drCredit in rowsCredit)
                        {
                            dAdvanceAmount = -LANRERIAConvert.ToDouble(drCredit["Amount"]);
                            dAdvanceAmount2 = -LANRERIAConvert.ToDouble(drCredit["CurAmount"]);

                            if (dAdvanceAmount != 0)
                            {
                                days = dAsOnDate.Subtract(LANRERIAConvert.ToDateTime(drCredit["VDate"])).Days;

                                if (bNew | IsDetail)
                                {
                                    drDestination = dtDestination.NewRow();

                                    drDestination["PartyID"] = drBillDue["PartyID"];
                                    drDestination["PartyName"] = drBillDue["PartyName"];
                                    drDestination["OrderID"] = drBillDue["OrderID"];
                                    drDestination["OrderNo"] = drBillDue["OrderNo"];
                                    drDestination["OrderDate"] = drBillDue["OrderDate"];
                                    drDestination["CurID"] = drBillDue["CurID"];
                                    drDestination["CurName"] = drBillDue["CurName"];

                                    drDestination["CombinedVNo"] = drCredit["CombinedVNo"];
                                    drDestination["VDate"] = drCredit["VDate"];
                                    drDestination["Amount"] = dAdvanceAmount;
                                    drDestination["CurAmount"] = dAdvanceAmount2;

                                    PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount);
                                    dtDestination.Rows.Add(drDestination);

                                    bNew = false;
                                }
                                else
                                {
                                    if (drDestination != null)
                                    {
                                        drDestination["Amount"] = LANRERIAConvert.ToDouble(drDestination["Amount"]) + dAdvanceAmount;
                                        drDestination["CurAmount"] = LANRERIAConvert.ToDouble(drDestination["CurAmount"]) + dAdvanceAmount2;

                                        PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ages each row's Balance in place by the days from AdvanceDate to the as-on date. Rows
        /// are neither added nor removed; only their bucket columns are added to, and no Value
        /// column changes.
        /// </summary>
        private void Customize_AdvanceReceived(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            List<double[]> listAgeing = GetAgeingList(ReportParameters);
            DateTime dAsOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AsOnDate));

            int days = 0;
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                days = dAsOnDate.Subtract(LANRERIAConvert.ToDateTime(dr["AdvanceDate"])).Days;
                PlaceInAgeing(dr, listAgeing, days, LANRERIAConvert.ToDouble(dr["Balance"]));
            }
        }

        /// <summary>
        ///     Customize UnbilledReceivable LANRERIAReport Data Set if needed.
        /// </summary>
        /// <param name="dsToModify">Data Set to Modify</param>
        /// <param name="IsDetail">whether each open entry gets its own row</param>
        private void Customize_UnbilledReceivable(ref DataSet dsToModify, bool IsDetail, LANRERIADataReportParameters ReportParameters)
        {
            //  Copy The Data for Processing
            DataTable dtRef = dsToModify.Tables[0].Copy();

            //  Clear the Data
            dsToModify.Tables[0].Clear();

            // Rebuilt the same way as the bill-due data. Rows of the copy are read, matched by
            // side, and written as new rows to the cleared table.
            DataTable dtDestination = dsToModify.Tables[0];

            Guid dPartyReferenceID = Guid.Empty;
            // In summary mode, output rows are grouped by party and project, and these hold the
            // pair of the current output row.
            Guid dProjectReferenceID = Guid.Empty;
            DataRow drDestination = null;
            double dAdvanceAmount = 0.0;
            double dAdvanceAmount2 = 0.0;
            int days = 0;
            bool bNew = true;

            List<double[]> listAgeing = GetAgeingList(ReportParameters);
            DateTime dAsOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AsOnDate));

            string rowFilter = string.Empty;
            string rowFilterPrevious = string.Empty;
            // partyAndProject and dtPartyAndProjectWise cache the entries of the current party and
            // project. dtRef is searched again only when that pair differs from the previous row's
            // pair.
            string partyAndProject = string.Empty;
            DataTable dtPartyAndProjectWise = null;
            foreach (DataRow drUnbilledReceivable in dtRef.Rows)
            {
                // This is the group key over party, project, work order, site, activity and
                // currency. A row with the same key as the previous row is skipped, because its
                // group was already handled.
                rowFilter = LANRERIAConvert.ToString(drUnbilledReceivable["PartyID"])
                            + "|" + LANRERIAConvert.ToString(drUnbilledReceivable["ProjectID"])
                            + "|" + LANRERIAConvert.ToString(drUnbilledReceivable["WorkOrderID"])
                            + "|" + LANRERIAConvert.ToString(drUnbilledReceivable["SiteID"])
                            + "|" + LANRERIAConvert.ToString(drUnbilledReceivable["ActivityID"])
                            + "|" + LANRERIAConvert.ToString(drUnbilledReceivable["CurID"]);

                if (rowFilter == rowFilterPrevious)
                {
                    continue;
                }

                rowFilterPrevious = rowFilter;

                // The cache key joins the party and project text with no separator between them.
                if (partyAndProject != (LANRERIAConvert.ToString(drUnbilledReceivable["PartyID"]) + LANRERIAConvert.ToString(drUnbilledReceivable["ProjectID"]))) {
                    // As in the bill-due method, a null ProjectID is compared as the empty GUID on
                    // both sides.
                    DataRow[] rowsPartyAndProject = dtRef.Select("PartyID = '" + LANRERIAConvert.ToString(drUnbilledReceivable["PartyID"]) + "' and ISNULL(ProjectID, '" + Guid.Empty + "') = '" + LANRERIAConvert.ToString(LANRERIAConvert.ToGuid(drUnbilledReceivable["ProjectID"])) +  "'");
                    partyAndProject = LANRERIAConvert.ToString(drUnbilledReceivable["PartyID"]) + LANRERIAConvert.ToString(drUnbilledReceivable["ProjectID"]);

                    if (rowsPartyAndProject == null || rowsPartyAndProject.Length < 1)
                    {
                        continue;
                    }

                    dtPartyAndProjectWise = rowsPartyAndProject.CopyToDataTable<DataRow>();
                }

                // This narrows the cached party and project rows to the current work order, site,
                // activity and currency. Unlike ProjectID, these columns are compared without
                // ISNULL.
                DataRow[] rowsFilteredByFirstSelection = dtPartyAndProjectWise.Select("WorkOrderID = '" + LANRERIAConvert.ToString(drUnbilledReceivable["WorkOrderID"])
                                                                                + "' And SiteID = '" + LANRERIAConvert.ToString(drUnbilledReceivable["SiteID"])
                                                                                + "' And ActivityID = '" + LANRERIAConvert.ToString(drUnbilledReceivable["ActivityID"])
                                                                                + "' And CurID = '" + LANRERIAConvert.ToString(drUnbilledReceivable["CurID"]) + "'");
                DataTable dtFirstSelection = null;

                if (rowsFilteredByFirstSelection != null && rowsFilteredByFirstSelection.Length != 0)
                {
                    // The copy keeps the credit reductions during matching out of dtRef and out of
                    // the cached party and project table.
                    dtFirstSelection = rowsFilteredByFirstSelection.CopyToDataTable<DataRow>();
                    DataRow[] rowsDebit = null;
                    DataRow[] rowsCredit = null;

                    // Unlike the bill-due method, the sides are fixed here: DebitCredit 0 entries
                    // are settled by DebitCredit 1 entries for every report.
                    rowsDebit = dtFirstSelection.Select("DebitCredit = 0");
                    rowsCredit = dtFirstSelection.Select("DebitCredit = 1");


                    if ((rowsDebit != null && rowsDebit.Length != 0) || (rowsCredit != null && rowsCredit.Length != 0))
                    {
                        dAdvanceAmount = 0;
                        dAdvanceAmount2 = 0;
                        days = 0;

                        // A new output row starts when the party or the project changes, or for
                        // every remainder in detail mode. In summary mode one row collects every
                        // work order, site, activity and currency of that party and project.
                        if ((dPartyReferenceID != LANRERIAConvert.ToGuid(drUnbilledReceivable["PartyID"]) || dProjectReferenceID != LANRERIAConvert.ToGuid(drUnbilledReceivable["ProjectID"])) | IsDetail)
                        {
                            bNew = true;
                            dPartyReferenceID = LANRERIAConvert.ToGuid(drUnbilledReceivable["PartyID"]);
                            dProjectReferenceID = LANRERIAConvert.ToGuid(drUnbilledReceivable["ProjectID"]);
                        }

                        // This uses the same in-order matching as Customize_BillDueFromVendor:
                        // used-up credits are zeroed, and a larger credit keeps its excess for the
                        // next debit.
                        foreach (DataRow drDebit in rowsDebit)
                        {
                            dAdvanceAmount = LANRERIAConvert.ToDouble(drDebit["Amount"]);
                            dAdvanceAmount2 = LANRERIAConvert.ToDouble(drDebit["CurAmount"]);

                            foreach (DataRow drCredit in rowsCredit)
                            {
                                if (LANRERIAConvert.ToDouble(drCredit["Amount"]) != 0)
                                {
                                    if (dAdvanceAmount >= LANRERIAConvert.ToDouble(drCredit["Amount"]))
                                    {
                                        dAdvanceAmount -= LANRERIAConvert.ToDouble(drCredit["Amount"]);
                                        dAdvanceAmount2 -= LANRERIAConvert.ToDouble(drCredit["CurAmount"]);

                                        drCredit["Amount"] = 0;
                                        drCredit["CurAmount"] = 0;
                                    }
                                    else
                                    {
                                        drCredit["Amount"] = LANRERIAConvert.ToDouble(drCredit["Amount"]) - dAdvanceAmount;
                                        drCredit["CurAmount"] = LANRERIAConvert.ToDouble(drCredit["CurAmount"]) - dAdvanceAmount2;

                                        dAdvanceAmount = 0;
                                        dAdvanceAmount2 = 0;
                                    }

                                    if (dAdvanceAmount == 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (dAdvanceAmount != 0)
                            {
                                // The remainder is aged from the debit's voucher date.
                                days = dAsOnDate.Subtract(LANRERIAConvert.ToDateTime(drDebit["VDate"])).Days;

                                if (bNew | IsDetail)
                                {
                                    drDestination = dtDestination.NewRow();

                                    // This copies every column of the current source row, which
                                    // works because dtRef is a Copy of the destination table with
                                    // the same columns in the same order. Bucket values already on
                                    // the source row are carried over too, and PlaceInAgeing adds
                                    // to them.
                                    drDestination.ItemArray = drUnbilledReceivable.ItemArray;

                                    drDestination["CombinedVNo"] = drDebit["CombinedVNo"];
                                    drDestination["VDate"] = drDebit["VDate"];
                                    drDestination["Amount"] = dAdvanceAmount;
                                    drDestination["CurAmount"] = dAdvanceAmount2;

                                    PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount);
                                    dtDestination.Rows.Add(drDestination);

                                    bNew = false;
                                }
                                else
                                {
                                    if (drDestination != null)
                                    {
                                        drDestination["Amount"] = LANRERIAConvert.ToDouble(drDestination["Amount"]) + dAdvanceAmount;
                                        drDestination["CurAmount"] = LANRERIAConvert.ToDouble(drDestination["CurAmount"]) + dAdvanceAmount2;

                                        PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount);
                                    }
                                }
                            }
                        }

                        foreach (DataRow drCredit in rowsCredit)
                        {
                            // Credits left after matching are negated. Example: 30 left on a
                            // credit becomes -30 in Amount and in the bucket.
                            dAdvanceAmount = -LANRERIAConvert.ToDouble(drCredit["Amount"]);
                            dAdvanceAmount2 = -LANRERIAConvert.ToDouble(drCredit["CurAmount"]);

                            if (dAdvanceAmount != 0)
                            {
                                days = dAsOnDate.Subtract(LANRERIAConvert.ToDateTime(drCredit["VDate"])).Days;

                                if (bNew | IsDetail)
                                {
                                    drDestination = dtDestination.NewRow();

                                    drDestination.ItemArray = drUnbilledReceivable.ItemArray;

                                    drDestination["CombinedVNo"] = drCredit["CombinedVNo"];
                                    drDestination["VDate"] = drCredit["VDate"];
                                    drDestination["Amount"] = dAdvanceAmount;
                                    drDestination["CurAmount"] = dAdvanceAmount2;

                                    PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount);
                                    dtDestination.Rows.Add(drDestination);

                                    bNew = false;
                                }
                                else
                                {
                                    if (drDestination != null)
                                    {
                                        drDestination["Amount"] = LANRERIAConvert.ToDouble(drDestination["Amount"]) + dAdvanceAmount;
                                        drDestination["CurAmount"] = LANRERIAConvert.ToDouble(drDestination["CurAmount"]) + dAdvanceAmount2;

                                        PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds table 0 from the party's debit and credit entries fetched up to the as-on date.
        /// It writes either one row per unmatched entry or one row per source row collecting all of
        /// that row's remainders.
        /// </summary>
        private void Customize_AgeingFifoBasedDetail(LANRERIAMenuMaster reportObject, ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            // bIsCustomer decides that every unmatched entry gets its own output row. It is set
            // only for the two report IDs tested below.
            bool bIsCustomer = false;
            
            Guid reportID = LANRERIAConvert.ToGuid(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportID));
            if (reportID.ToString().ToUpper() == LANRERIAGuidConstants.RptDataCustomerAgeingAnalysis_CustomerAgeingFifoBasedDetail.ToString().ToUpper()
                || reportID.ToString().ToUpper() == LANRERIAGuidConstants.RptDataCustomerAgeingAnalysis_VendorAgeingFifoBasedDetail.ToString().ToUpper())
            {// Customer Detail
                bIsCustomer = true;
            }

            //  Copy The Data for Processing
            DataTable dtRef = dsToModify.Tables[0].Copy();

            //  Clear the Data
            dsToModify.Tables[0].Clear();

            // The copy is read below after the live table is cleared. Its rows are copied whole
            // into new rows through ItemArray, so both share one column layout.
            DataTable dtDestination = dsToModify.Tables[0];

            List<double[]> listAgeing = GetAgeingList(ReportParameters);

            string query = string.Empty;
            List<string> lstParamValue = new List<string>();
            // count is passed to FCADBQueries.CommaSeperatedIDs with each filter and then
            // increased, in step with the values added to lstParamValue. A filter that adds one
            // must also add the other, so the array given to GetData matches the condition text.
            int count = 0;
            LANRERIADataReportParameterInfo divisionParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Divisions);
            LANRERIADataReportParameterInfo branchParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Branches);
            LANRERIADataReportParameterInfo partyParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.MultiPartyIds);
            LANRERIADataReportParameterInfo accountParam = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.MultiAccountIds);
            DateTime dAsoOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AsOnDate));
            bool isAmountDecomposition = LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.IsAmountDecomposition));

            // The as-on date limits the entries to those dated on or before it.
            query += " And EtTransactionMaster.VDate <= LANRERIA_QUERY_FORMATDATE(" + dAsoOnDate + ")";
            
            if (!string.IsNullOrWhiteSpace(divisionParam.Value))
            {
                query += " And EtTransactionMaster.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(divisionParam.Value, count) + ")";
                lstParamValue.Add(divisionParam.Value);
                ++count;
            }

            // The branch filter is left out when the number of selected branches equals the
            // company's branch count, so selecting every branch adds no condition.
            if (!string.IsNullOrWhiteSpace(branchParam.Value) && branchParam.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                query += " And EtTransactionMaster.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(branchParam.Value, count) + ")";
                lstParamValue.Add(branchParam.Value);
                ++count;
            }

            // Accounts and parties filter only when their list state is Include. Any other state
            // adds no condition here.
            if (accountParam.ListState == LANRERIADataReportListStateEnum.Include && !string.IsNullOrWhiteSpace(accountParam.Value))
            {
                query += " And EtTransactionMaster.GLID IN (" + FCADBQueries.CommaSeperatedIDs(accountParam.Value, count) + ")";
                lstParamValue.Add(accountParam.Value);
                ++count;
            }

            if (partyParam.ListState == LANRERIADataReportListStateEnum.Include && !string.IsNullOrWhiteSpace(partyParam.Value))
            {
                query += " And EtTransactionMaster.PartyID IN (" + FCADBQueries.CommaSeperatedIDs(partyParam.Value, count) + ")";
                lstParamValue.Add(partyParam.Value);
                ++count;
            }

            // To get The outstanding 
            string[] lstEntity = null;

            // The condition text and the company database name are passed into the header query.
            // lstEntity is filled by reference and is not used further.
            string fetchQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.AccRpt, FCADBQueries.LANRERIAGetQuerySubType.RPT_OutstandingHeaderForAgeingFadDetail, ref lstEntity, new object[] {query,m_InfoCluster.CompanyDBName });
      
           DataSet dsGetHeader = m_iUtilityDataAccess.GetData(fetchQuery, m_InfoCluster.CompanyInfo.Basic.DBName, lstParamValue.ToArray());

            // With no usable header data the method returns after the table was already cleared,
            // so the report receives no rows.
            if (LANRERIAValidateData.IsNotValidDataSet(dsGetHeader))
            {
                return;
            }


            // IsAmountPositive is false only for the vendor FIFO detail and summary reports. It
            // flips which DebitCredit side is treated as the amount to settle.
            bool IsAmountPositive = true;
            
            string reportCustomerOrVender = ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportID).ToUpper();
            if (reportCustomerOrVender == LANRERIAGuidConstants.RptDataVendorAgeingFifoBasedDetail.ToString().ToUpper()
                || reportCustomerOrVender == LANRERIAGuidConstants.RptDataVendorAgeingFifoBasedSummary.ToString().ToUpper())
            {
                IsAmountPositive = false;
            }
            else
            {
                IsAmountPositive = true;
            }

            DataRow drDestination = null;

            foreach (DataRow dr in dtRef.Rows)
            {
                DataRow[] rowsDebit = null;
                DataRow[] rowsCredit = null;
                int positiveNegativeSign = 0;

                // With amount decomposition on, a source row's entries are further limited to its
                // own sub-party.
                string appendCondition = (isAmountDecomposition) ? " And SubPartyID = '"+ LANRERIAConvert.ToString(dr["SubPartyID"]) +"'" : "";

                DataRow[] Rows = dsGetHeader.Tables[0].Select("PartyID = '" + LANRERIAConvert.ToString(dr["PartyID"]) + "'" + appendCondition);


                if (Rows != null && Rows.Length != 0)
                {
                    DataTable dtFilteredByRDW = Rows.CopyToDataTable<DataRow>();

                    // The sign of the source row's Amount picks the sides. When IsAmountPositive,
                    // a positive Amount settles DebitCredit 0 entries with DebitCredit 1 entries
                    // and keeps the sign, while a zero or negative Amount swaps the sides and
                    // negates results. Vendor reports use the opposite sides. Example: vendor
                    // report, Amount -500: DebitCredit 0 entries are settled, and a remainder of
                    // 200 becomes OSAmount -200.
                    if (IsAmountPositive)
                    {
                        if (LANRERIAConvert.ToDouble(dr["Amount"]) > 0)
                        {
                            positiveNegativeSign = 1;
                            rowsDebit = dtFilteredByRDW.Select("DebitCredit = 0 ");
                            rowsCredit = dtFilteredByRDW.Select("DebitCredit = 1 ");
                        }
                        else
                        {
                            positiveNegativeSign = -1;
                            rowsDebit = dtFilteredByRDW.Select("DebitCredit = 1 ");
                            rowsCredit = dtFilteredByRDW.Select("DebitCredit = 0 ");
                        }
                    }
                    else
                    {
                        if (LANRERIAConvert.ToDouble(dr["Amount"]) > 0)
                        {
                            positiveNegativeSign = 1;
                            rowsDebit = dtFilteredByRDW.Select("DebitCredit = 1 ");
                            rowsCredit = dtFilteredByRDW.Select("DebitCredit = 0 ");

                        }
                        else
                        {
                            positiveNegativeSign = -1;
                            rowsDebit = dtFilteredByRDW.Select("DebitCredit = 0 ");
                            rowsCredit = dtFilteredByRDW.Select("DebitCredit = 1 ");
                        }
                    }

                    if ((rowsDebit != null && rowsDebit.Length != 0) || (rowsCredit != null && rowsCredit.Length != 0))
                    {
                        // bNew is reset for each source row. Outside the per-entry mode, each
                        // source row therefore gets at most one output row that collects all of
                        // its remainders.
                        double dAdvanceAmount = 0;
                        int days = 0;
                        bool bNew = true;
                        // Matching works on the base Amount only; no currency amount is kept here.
                        // The header rows were copied per source row, so each source row matches
                        // against fresh amounts.
                        foreach (DataRow drDebit in rowsDebit)
                        {
                            dAdvanceAmount = LANRERIAConvert.ToDouble(drDebit["Amount"]);

                            foreach (DataRow drCredit in rowsCredit)
                            {
                                if (LANRERIAConvert.ToDouble(drCredit["Amount"]) != 0)
                                {
                                    if (dAdvanceAmount >= LANRERIAConvert.ToDouble(drCredit["Amount"]))
                                    {
                                        dAdvanceAmount -= LANRERIAConvert.ToDouble(drCredit["Amount"]);

                                        drCredit["Amount"] = 0;
                                    }
                                    else
                                    {
                                        drCredit["Amount"] = LANRERIAConvert.ToDouble(drCredit["Amount"]) - dAdvanceAmount;

                                        dAdvanceAmount = 0;
                                    }

                                    if (dAdvanceAmount == 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (dAdvanceAmount != 0)
                            {
                                // The remainder is aged from the debit's voucher date.
                                days = dAsoOnDate.Subtract(LANRERIAConvert.ToDateTime(drDebit["VDate"])).Days;

                                if (bNew | bIsCustomer)
                                {
                                    drDestination = dtDestination.NewRow();

                                    // The new row starts from a full copy of the source row,
                                    // including its Amount. The voucher type heading, document
                                    // number, date and outstanding amount are then overwritten.
                                    drDestination.ItemArray = dr.ItemArray;
                                    drDestination["VTypeHeading"] = drDebit["VTypeHeading"];
                                    drDestination["DocNo"] = drDebit["CombinedVNo"];
                                    drDestination["VDate"] = drDebit["VDate"];
                                    drDestination["OSAmount"] = dAdvanceAmount * positiveNegativeSign;

                                    // The same signed amount goes to OSAmount and to the bucket,
                                    // so the bucket columns of a row add up to its OSAmount within
                                    // the ranges covered.
                                    PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount * positiveNegativeSign);
                                    dtDestination.Rows.Add(drDestination);

                                    bNew = false;
                                }
                                else
                                {
                                    if (drDestination != null)
                                    {
                                        drDestination["OSAmount"] = LANRERIAConvert.ToDouble(drDestination["OSAmount"]) + dAdvanceAmount * positiveNegativeSign;

                                        PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount * positiveNegativeSign);
                                    }
                                }
                            }
                        }

                        // A credit still non-zero after matching is negated and then multiplied by
                        // the sign. Example: 30 left on a credit with sign -1 gives dAdvanceAmount
                        // -30 and OSAmount +30.
                        foreach (DataRow drCredit in rowsCredit)
                        {
                            dAdvanceAmount = -LANRERIAConvert.ToDouble(drCredit["Amount"]);

                            if (dAdvanceAmount != 0)
                            {
                                days = dAsoOnDate.Subtract(LANRERIAConvert.ToDateTime(drCredit["VDate"])).Days;

                                // The rule is the same as for debits: a new row for each entry
                                // when bIsCustomer, otherwise added to the source row's single
                                // output row.
                                if (bNew | bIsCustomer)
                                {
                                    drDestination = dtDestination.NewRow();

                                    drDestination.ItemArray = dr.ItemArray;
                                    drDestination["VTypeHeading"] = drCredit["VTypeHeading"];
                                    drDestination["DocNo"] = drCredit["CombinedVNo"];
                                    drDestination["VDate"] = drCredit["VDate"];
                                    drDestination["OSAmount"] = dAdvanceAmount * positiveNegativeSign;

                                    PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount * positiveNegativeSign);
                                    dtDestination.Rows.Add(drDestination);

                                    bNew = false;
                                }
                                else
                                {
                                    if (drDestination != null)
                                    {
                                        drDestination["OSAmount"] = LANRERIAConvert.ToDouble(drDestination["OSAmount"]) + dAdvanceAmount * positiveNegativeSign;

                                        PlaceInAgeing(drDestination, listAgeing, days, dAdvanceAmount * positiveNegativeSign);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
