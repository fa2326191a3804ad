/*
 * Fills in computed columns of report data sets before display. The two interest methods walk
 * dated transactions in stored order. Each row's day count runs to the next row's VDate, or to the
 * report's ParamDateTo date for the last row, and the row's sign picks the debit or credit rate
 * before the amount is made positive. The two bill methods work on payment rows: they tag party
 * names with ledger balances, count days past due and append cheque-in-hand and post-dated-cheque
 * rows for the same parties. When a sort option is set, they also wrap the caller's ledger index
 * and rebuild the data set through UpdateDataset.
 */
using CaltaNiaUtility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;


namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        #region Customize_BankInterestStatement
        /// <summary>
        /// Rows of table 0 are treated as one sequence in their stored order; each row's Days,
        /// DrCr, Amount and InterPerAnum are overwritten in place, and the dsToModify reference
        /// itself is not replaced.
        /// </summary>
        private void Customize_BankInterestStatement(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify)) { return; }

            DataTable dtTransactions = dsToModify.Tables[0];
            int i = 0;
            int nDays = 0;
            // Both rates are percentages per year; the debit rate applies to non-negative amounts
            // and the credit rate to negative ones.
            double dbInterestPobPlus = LANRERIAConvert.ToDouble(ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ParamLabelDebitPobInterestRate).Value);
            double dbInterestPobMinus = LANRERIAConvert.ToDouble(ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ParamLabelCreditPobInterestRate).Value);
            DateTime TransactionDate = LANRERIAConvert.DBMinimumDate, PreTransactionDate = LANRERIAConvert.DBMinimumDate;
            double dInterestRate = 0;

            // Starts at 1 so each pass fills the previous row from the gap to the current one; i
            // is declared outside the loop because its final value (the row count, or 1 for a
            // single row) locates the last row afterwards.
            for (i = 1; i < dtTransactions.Rows.Count; i++)
            {
                TransactionDate = LANRERIAConvert.ToDateTime(dtTransactions.Rows[i]["VDate"]);
                PreTransactionDate = LANRERIAConvert.ToDateTime(dtTransactions.Rows[i - 1]["VDate"]);
                // Whole days between the two value dates; 1 March to 31 March gives 30.
                nDays = TransactionDate.Subtract(PreTransactionDate).Days;
                dtTransactions.Rows[i - 1]["Days"] = nDays;
                // The sign is read here, before Amount is replaced by its absolute value two lines
                // down; swapping that order would class every row as Debit and apply the debit
                // rate.
                dtTransactions.Rows[i - 1]["DrCr"] = LANRERIAConvert.ToDouble(dtTransactions.Rows[i - 1]["Amount"]) < 0 ? "Credit" : "Debit";
                dInterestRate = LANRERIAConvert.ToDouble(dtTransactions.Rows[i - 1]["Amount"]) < 0 ? dbInterestPobMinus : dbInterestPobPlus;
                dtTransactions.Rows[i - 1]["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(dtTransactions.Rows[i - 1]["Amount"]));
                // Simple interest for the period: Amount 10000 at rate 4 over 30 days gives
                // 10000*4/100 = 400, times 30/365, about 32.88. The 365.00d divisor makes the
                // division floating point, so short periods do not truncate to zero.
                dtTransactions.Rows[i - 1]["InterPerAnum"] = (LANRERIAConvert.ToDouble(dtTransactions.Rows[i - 1]["Amount"]) * dInterestRate / 100) * (nDays / 365.00d);

            }
            // The last row has no successor, so its period ends at the report's ParamDateTo date
            // instead.
            TransactionDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ParamDateTo).Value);
            PreTransactionDate = LANRERIAConvert.ToDateTime(dtTransactions.Rows[i - 1]["VDate"]);
            nDays = TransactionDate.Subtract(PreTransactionDate).Days;
            dtTransactions.Rows[i - 1]["Days"] = nDays;
            dtTransactions.Rows[i - 1]["DrCr"] = LANRERIAConvert.ToDouble(dtTransactions.Rows[i - 1]["Amount"]) < 0 ? "Credit" : "Debit";
            dInterestRate = LANRERIAConvert.ToDouble(dtTransactions.Rows[i - 1]["Amount"]) < 0 ? dbInterestPobMinus : dbInterestPobPlus;
            dtTransactions.Rows[i - 1]["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(dtTransactions.Rows[i - 1]["Amount"]));
            dtTransactions.Rows[i - 1]["InterPerAnum"] = (LANRERIAConvert.ToDouble(dtTransactions.Rows[i - 1]["Amount"]) * dInterestRate / 100) * (nDays / 365.00d);
        }

        /// <summary>
        /// Same interest rule as the bank statement, but applied separately to each LedgerName
        /// group and written to the Interest column; each group's last row runs to ParamDateTo.
        /// </summary>
        private void Customize_LoanInterestStatement(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify)) { return; }

            DataTable dtTransactions = dsToModify.Tables[0];
            int i = 0;
            int nDays = 0;
            double dbInterestPobPlus = LANRERIAConvert.ToDouble(ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ParamLabelDebitPobInterestRate).Value);
            double dbInterestPobMinus = LANRERIAConvert.ToDouble(ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ParamLabelCreditPobInterestRate).Value);
            DateTime TransactionDate = LANRERIAConvert.DBMinimumDate, PreTransactionDate = LANRERIAConvert.DBMinimumDate;
            double dInterestRate = 0;

            string LedgerName = string.Empty;
            // LedgerName holds the group just processed; a row whose ledger matches it is skipped,
            // so a run of consecutive rows for one ledger triggers a single pass.
            foreach (DataRow row in dtTransactions.Rows)
            {
                string sFLN = LANRERIAConvert.ToString(row["LedgerName"]);
                DataRow[] drLedgers = null;
                if (sFLN != LedgerName)
                {
                    // Doubling single quotes keeps names with an apostrophe valid in the filter
                    // expression. The returned rows belong to dtTransactions, so writes through
                    // drLedgers change the table itself, and day gaps are measured between
                    // neighbours in the order Select returns them.
                    drLedgers = dtTransactions.Select("LedgerName = '" + sFLN.Replace("'", "''") + "'");
                    // Same pairing as the bank loop; afterwards i - 1 indexes the group's last
                    // row, and for a one-row group the body is skipped and i - 1 is 0.
                    for (i = 1; i <= drLedgers.Length - 1; i++)
                    {
                        TransactionDate = LANRERIAConvert.ToDateTime(drLedgers[i]["VDate"]);
                        PreTransactionDate = LANRERIAConvert.ToDateTime(drLedgers[i - 1]["VDate"]);
                        nDays = TransactionDate.Subtract(PreTransactionDate).Days;
                        drLedgers[i - 1]["Days"] = nDays;
                        drLedgers[i - 1]["DrCr"] = LANRERIAConvert.ToDouble(drLedgers[i - 1]["Amount"]) < 0 ? "Credit" : "Debit";
                        dInterestRate = LANRERIAConvert.ToDouble(drLedgers[i - 1]["Amount"]) < 0 ? dbInterestPobMinus : dbInterestPobPlus;
                        drLedgers[i - 1]["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(drLedgers[i - 1]["Amount"]));
                        drLedgers[i - 1]["Interest"] = (LANRERIAConvert.ToDouble(drLedgers[i - 1]["Amount"]) * dInterestRate / 100) * (nDays / 365.00d);

                    }
                    // The group's closing period runs to the report end date.
                    TransactionDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ParamDateTo).Value);
                    PreTransactionDate = LANRERIAConvert.ToDateTime(drLedgers[i - 1]["VDate"]);
                    nDays = TransactionDate.Subtract(PreTransactionDate).Days;
                    drLedgers[i - 1]["Days"] = nDays;
                    drLedgers[i - 1]["DrCr"] = LANRERIAConvert.ToDouble(drLedgers[i - 1]["Amount"]) < 0 ? "Credit" : "Debit";
                    dInterestRate = LANRERIAConvert.ToDouble(drLedgers[i - 1]["Amount"]) < 0 ? dbInterestPobMinus : dbInterestPobPlus;
                    drLedgers[i - 1]["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(drLedgers[i - 1]["Amount"]));
                    drLedgers[i - 1]["Interest"] = (LANRERIAConvert.ToDouble(drLedgers[i - 1]["Amount"]) * dInterestRate / 100) * (nDays / 365.00d);

                    // Recorded only after the whole group is done, so the next differing name
                    // starts a new pass.
                    LedgerName = sFLN;
                }
            }
        }
        #endregion

        /// <summary>
        /// Keeps the rows of dataTable that match FilterCondition (an empty filter matches all) and
        /// replaces dsToModify with a new data set holding only them. Copying is needed because a
        /// DataTable can belong to only one DataSet, and dataTable usually comes from dsToModify.
        /// </summary>
        static void UpdateDataset(ref DataSet dsToModify, DataTable dataTable, string FilterCondition = "")
        {
            DataRow[] drRows = dataTable.Select(FilterCondition);
            if (drRows != null && drRows.Length > 0)
            {
                dataTable = drRows.CopyToDataTable();
            }
            else
            {
                // With no matches, an empty table is built with the column names of dsToModify's
                // first table, so the report still sees its expected columns; these columns take
                // the default string type, not the source types.
                dataTable = new DataTable();
                foreach (DataColumn dc in dsToModify.Tables[0].Columns)
                {
                    dataTable.Columns.Add(dc.ColumnName);
                }
            }
            DataSet dsNew = new DataSet();
            // Marks the copied rows as Unchanged, so the new data set carries no pending additions
            // or edits.
            dataTable.AcceptChanges();
            dsNew.Tables.Add(dataTable);
            dsToModify = dsNew;
        }

        #region Customize_BillPayable
        /// <summary>
        /// Works on payment rows in table 0. Added rows go straight into dtPayments, so they remain
        /// even when the method returns early on sort option 0; the data set is rebuilt only when a
        /// sort option is set.
        /// </summary>
        private void Customize_BillDueSinceMoreThan(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters, ref int ledgerIndex)
        {
            DataTable dtPayments = dsToModify.Tables[0];
            LANRERIADataReportParameterInfo SortOption = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ParamRdoLabelSortOptions);
            LANRERIADataReportParameterInfo MasterLedgers = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ParamLabelMasterLedgers);
            DateTime AsOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ParamDateTo));
            Guid al_Guid = Guid.Empty;
            bool bShowBalance = LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ParamBooleanShowBalance));
            // One entry per distinct PartyID, holding the balance when balances are shown and 0
            // otherwise; the keys also drive the cheque lookups below.
            Dictionary<Guid, double> dynguidmapdouble = new Dictionary<Guid, double>();
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                al_Guid = LANRERIAConvert.ToGuid(dr["PartyID"]);
                if (!dynguidmapdouble.ContainsKey(al_Guid))
                {
                    if (bShowBalance)
                    {
                        // The balance is fetched once per party as of ParamDateTo, so repeat rows
                        // for that party reuse the cached value.
                        dynguidmapdouble.Add(al_Guid, m_DataRetrivals.GetLedgerBalance(GetBalanceType.AllBalancesIncludingAll_ALL, al_Guid, "", "", AsOnDate, Guid.Empty, "", BalanceDisplayMode.CreditPlus, "", true));
                    }
                    else
                    {
                        dynguidmapdouble.Add(al_Guid, 0);
                    }

                }
                if (bShowBalance)
                {
                    // The formatted balance is appended to the name on every row of the party, not
                    // just its first row.
                    dr["PartyName"] = dr["PartyName"] + " - Balance: " + GetFormatedCurrency((dynguidmapdouble.ContainsKey(al_Guid) ? dynguidmapdouble[al_Guid] : 0));
                }
                // DBMinimumDate marks a row with no due date, and that row's Days is left as it
                // was. Otherwise Days counts from the due date to the as-on date: due 10 May and
                // as on 25 May gives 15, and a due date after the as-on date gives a negative
                // count.
                if (LANRERIAConvert.ToDateTime(dr["DueDate"]) != LANRERIAConvert.DBMinimumDate)
                {
                    dr["Days"] = AsOnDate.Subtract(LANRERIAConvert.ToDateTime(dr["DueDate"])).Days;
                }
            }

            // Each cheque-in-hand record for a party already present becomes a new payment row
            // labelled "Cheques In Hand"; only the listed columns are set, and the rest keep
            // NewRow's defaults.
            if (LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ParamChequeInHand)))
            {
                DataSet dsChequeInHand = null;
                dsChequeInHand = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.RecvPayDayBook, FCADBQueries.LANRERIAGetQuerySubType.GetDayBookCIRQuery, m_InfoCluster.CompanyInfo.Basic.DBName);

                if (!LANRERIAValidateData.IsNotValidDataSet(dsChequeInHand))
                {
                    foreach (Guid item in dynguidmapdouble.Keys)
                    {
                        // The Guid is formatted into the filter as a quoted string and compared
                        // against PartyID.
                        DataRow[] drRows = dsChequeInHand.Tables[0].Select("PartyID = '" + item + "'");
                        if (drRows != null && drRows.Length > 0)
                        {
                            foreach (DataRow dr in drRows)
                            {
                                DataRow NewRow = dtPayments.NewRow();
                                UpdateColumn(NewRow, "PartyID", item);
                                UpdateColumn(NewRow, "VDate", dr["PresentDate"]);
                                UpdateColumn(NewRow, "VNo", dr["VNo"]);
                                UpdateColumn(NewRow, "ChequeNo", dr["ChequeNo"]);
                                UpdateColumn(NewRow, "PartyName", dr["PartyName"] + " - " + dr["IDName"] + " - Cheques In Hand");
                                UpdateColumn(NewRow, "PayAmount", dr["Amount"]);
                                dtPayments.Rows.Add(NewRow);
                            }
                        }
                    }
                }
            }

            // Post-dated cheques are gated by the same ParamChequeInHand flag, fetched as of
            // AsOnDate and added the same way with a "PDC In Hand" label.
            if (LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ParamChequeInHand)))
            {
                DataSet dsChequeInHand = null;
                dsChequeInHand = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.RecvPayDayBook, FCADBQueries.LANRERIAGetQuerySubType.GetPartyPDCInHand, m_InfoCluster.CompanyInfo.Basic.DBName, new object[] { AsOnDate });

                if (!LANRERIAValidateData.IsNotValidDataSet(dsChequeInHand))
                {
                    foreach (Guid item in dynguidmapdouble.Keys)
                    {
                        DataRow[] drRows = dsChequeInHand.Tables[0].Select("PartyID = '" + item + "'");
                        if (drRows != null && drRows.Length > 0)
                        {
                            foreach (DataRow dr in drRows)
                            {
                                DataRow NewRow = dtPayments.NewRow();
                                UpdateColumn(NewRow, "PartyID", item);
                                UpdateColumn(NewRow, "VDate", dr["PresentDate"]);
                                UpdateColumn(NewRow, "VNo", dr["VNo"]);
                                UpdateColumn(NewRow, "ChequeNo", dr["ChequeNo"]);
                                UpdateColumn(NewRow, "PartyName", dr["PartyName"] + " - " + dr["IDName"] + " - PDC In Hand");
                                UpdateColumn(NewRow, "PayAmount", dr["Amount"]);
                                dtPayments.Rows.Add(NewRow);
                            }
                        }
                    }

                }
            }

            // Sort option 0 leaves dsToModify holding the original table with the rows added
            // above.
            if (LANRERIAConvert.ToInt32(SortOption.Value) == 0)
            { return; }

            // ledgerIndex wraps around the selected master ledgers: -1 becomes the last index, and
            // one past the last becomes 0, so with 3 ledgers an index of 3 returns 0. The caller
            // sees the wrapped value through ref.
            if (MasterLedgers.SelectedItemCount > 0)
            {
                string[] sa = MasterLedgers.Value.Split(',');
                int j = ledgerIndex;
                if (j < 0)
                {
                    j = MasterLedgers.SelectedItemCount - 1;
                }
                else if (j > (MasterLedgers.SelectedItemCount - 1))
                {
                    j = 0;
                }
                ledgerIndex = j;
                al_Guid = LANRERIAConvert.ToGuid(sa[j]);
            }
            // Rebuilds the data set from all rows of dtPayments, both original and added.
            UpdateDataset(ref dsToModify, dtPayments);
        }
        #endregion

        #region Customize_BillwisePaymentOutstanding
        /// <summary>
        /// Same steps as Customize_BillDueSinceMoreThan on the payment rows of table 0:
        /// balance-tagged party names, days past due and appended cheque and post-dated cheque
        /// rows, then index wrapping and a rebuild when a sort option is set.
        /// </summary>
        private void Customize_BillwisePaymentOutstanding(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters, ref int ledgerIndex)
        {
            DataTable dtPayments = dsToModify.Tables[0];
            LANRERIADataReportParameterInfo SortOption = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ParamRdoLabelSortOptions);
            LANRERIADataReportParameterInfo MasterLedgers = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ParamLabelMasterLedgers);
            DateTime AsOnDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ParamDateTo));
            Guid al_Guid = Guid.Empty;
            bool bShowBalance = LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ParamBooleanShowBalance));
            // Distinct parties, each with its cached balance or 0; the keys choose which cheque
            // records are added.
            Dictionary<Guid, double> dynguidmapdouble = new Dictionary<Guid, double>();
            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                al_Guid = LANRERIAConvert.ToGuid(dr["PartyID"]);
                if (!dynguidmapdouble.ContainsKey(al_Guid))
                {
                    if (bShowBalance)
                    {
                        dynguidmapdouble.Add(al_Guid, m_DataRetrivals.GetLedgerBalance(GetBalanceType.AllBalancesIncludingAll_ALL, al_Guid, "", "", AsOnDate, Guid.Empty, "", BalanceDisplayMode.CreditPlus, "", true));
                    }
                    else
                    {
                        dynguidmapdouble.Add(al_Guid, 0);
                    }

                }
                if (bShowBalance)
                {
                    dr["PartyName"] = dr["PartyName"] + " - Balance: " + GetFormatedCurrency((dynguidmapdouble.ContainsKey(al_Guid) ? dynguidmapdouble[al_Guid] : 0));
                }
                // Rows whose DueDate converts to DBMinimumDate keep their Days value; others get
                // the as-on date minus the due date in whole days.
                if (LANRERIAConvert.ToDateTime(dr["DueDate"]) != LANRERIAConvert.DBMinimumDate)
                {
                    dr["Days"] = AsOnDate.Subtract(LANRERIAConvert.ToDateTime(dr["DueDate"])).Days;
                }
            }

            // Cheque-in-hand records are copied in only for parties that already have a payment
            // row.
            if (LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ParamChequeInHand)))
            {
                DataSet dsChequeInHand = null;
                dsChequeInHand = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.RecvPayDayBook, FCADBQueries.LANRERIAGetQuerySubType.GetDayBookCIRQuery, m_InfoCluster.CompanyInfo.Basic.DBName);

                if (!LANRERIAValidateData.IsNotValidDataSet(dsChequeInHand))
                {
                    foreach (Guid item in dynguidmapdouble.Keys)
                    {
                        DataRow[] drRows = dsChequeInHand.Tables[0].Select("PartyID = '" + item + "'");
                        if (drRows != null && drRows.Length > 0)
                        {
                            foreach (DataRow dr in drRows)
                            {
                                DataRow NewRow = dtPayments.NewRow();
                                UpdateColumn(NewRow, "PartyID", item);
                                UpdateColumn(NewRow, "VDate", dr["PresentDate"]);
                                UpdateColumn(NewRow, "VNo", dr["VNo"]);
                                UpdateColumn(NewRow, "ChequeNo", dr["ChequeNo"]);
                                UpdateColumn(NewRow, "PartyName", dr["PartyName"] + " - " + dr["IDName"] + " - Cheques In Hand");
                                UpdateColumn(NewRow, "PayAmount", dr["Amount"]);
                                dtPayments.Rows.Add(NewRow);
                            }
                        }
                    }
                }
            }

            // The same ParamChequeInHand flag gates the post-dated cheque query, which takes
            // AsOnDate as its argument.
            if (LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ParamChequeInHand)))
            {
                DataSet dsChequeInHand = null;
                dsChequeInHand = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.RecvPayDayBook, FCADBQueries.LANRERIAGetQuerySubType.GetPartyPDCInHand, m_InfoCluster.CompanyInfo.Basic.DBName, new object[] { AsOnDate });

                if (!LANRERIAValidateData.IsNotValidDataSet(dsChequeInHand))
                {
                    foreach (Guid item in dynguidmapdouble.Keys)
                    {
                        DataRow[] drRows = dsChequeInHand.Tables[0].Select("PartyID = '" + item + "'");
                        if (drRows != null && drRows.Length > 0)
                        {
                            foreach (DataRow dr in drRows)
                            {
                                DataRow NewRow = dtPayments.NewRow();
                                UpdateColumn(NewRow, "PartyID", item);
                                UpdateColumn(NewRow, "VDate", dr["PresentDate"]);
                                UpdateColumn(NewRow, "VNo", dr["VNo"]);
                                UpdateColumn(NewRow, "ChequeNo", dr["ChequeNo"]);
                                UpdateColumn(NewRow, "PartyName", dr["PartyName"] + " - " + dr["IDName"] + " - PDC In Hand");
                                UpdateColumn(NewRow, "PayAmount", dr["Amount"]);
                                dtPayments.Rows.Add(NewRow);
                            }
                        }
                    }

                }
            }

            // With sort option 0, the caller gets the in-place table, including the appended rows.
            if (LANRERIAConvert.ToInt32(SortOption.Value) == 0)
            { return; }

            if (MasterLedgers.SelectedItemCount > 0)
            {
                string[] sa = MasterLedgers.Value.Split(',');
                int j = ledgerIndex;
                // Wraps ledgerIndex at either end of the selected ledgers and hands it back
                // through ref.
                if (j < 0)
                {
                    j = MasterLedgers.SelectedItemCount - 1;
                }
                else if (j > (MasterLedgers.SelectedItemCount - 1))
                {
                    j = 0;
                }
                ledgerIndex = j;
                al_Guid = LANRERIAConvert.ToGuid(sa[j]);
            }
            // Copies every row into a fresh data set with row states accepted.
            UpdateDataset(ref dsToModify, dtPayments);
        }
        #endregion
    }
}
