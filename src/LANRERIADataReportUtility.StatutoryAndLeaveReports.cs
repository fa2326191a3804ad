/*
 * Reshapes report DataSets in place before they are shown, each Customize_ method working on the
 * first table for one kind of report. Some add opening or summary rows and carry running balances.
 * Others collapse duplicate rows, split bills across payments to compute interest, merge dispatch
 * details into order schedules, or value leave balances at a payroll rate. The methods that query
 * the database build a condition string and a parameter-value list side by side, run the query
 * through m_iUtilityDataAccess, and read configuration from m_InfoCluster. Several copy the table,
 * clear it and rebuild it from the copy so the source rows stay readable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Appends an "Opening" row holding the pre-period balances of the BED, EDU and SCess
        /// default accounts. It then walks every row in date order and turns each row's credits and
        /// debits into running Opening and Closing columns. Rows are only added and updated, never
        /// removed.
        /// </summary>
        private void Customize_PLARegister(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            // dtPLA is the caller's own table, so the row added below appears in the caller's
            // DataSet.
            DataTable dtPLA = dsToModify.Tables[0];

            string strCondition = string.Empty;

            LANRERIADataReportParameterInfo pBranchParamInfo = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchID);
            LANRERIADataReportParameterInfo pDivisionParamInfo = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.DivisionID);

            DateTime FromDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.FromDate));

            List<string> lstParamValues = new List<string>();

            // Passed to CommaSeperatedIDs and advanced each time a value is added to
            // lstParamValues, keeping placeholders and values in step however many filters apply.
            Int32 i32ParamNumber = 0;

            //Address the Branch Condition
            if (pBranchParamInfo.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                // The branch filter is added only when a subset of branches is chosen; with every
                // branch selected the query is not restricted by branch.
                strCondition += " And EtTransactionMaster.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(pBranchParamInfo.Value, i32ParamNumber) + ") ";

                lstParamValues.Add(pBranchParamInfo.Value);

                i32ParamNumber = i32ParamNumber + 1;
            }

            //Address the Division Condition
            if (pDivisionParamInfo.Visible)
            {
                // The division filter applies whenever the division parameter is visible, however
                // many divisions are selected.
                strCondition += " And EtTransactionMaster.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(pDivisionParamInfo.Value, i32ParamNumber) + ") ";

                lstParamValues.Add(pDivisionParamInfo.Value);

                i32ParamNumber = i32ParamNumber + 1;
            }

            // Restricts the sums to the ledgers configured for BED, EduCessonBED and SHECessonBED;
            // their ids go into the text as literals rather than parameters.
            strCondition += " And GLID IN ('" + m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.BED].Ledger.id + "', '" + m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.EduCessonBED].Ledger.id + "', '" + m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.SHECessonBED].Ledger.id + "') ";
            // ISNULL maps a missing SLID to Guid.Empty so such rows can still be compared against
            // the configured sub-ledger ids.
            strCondition += " And ISNULL(SLID, '" + Guid.Empty + "') IN ('" + m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.BED].Party_SubLedger.id + "', '" + m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.EduCessonBED].Party_SubLedger.id + "', '" + m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.SHECessonBED].Party_SubLedger.id + "') ";

            string[] objArrQuery = null;

            string strSQLQuery = string.Empty;

            // Each sum counts only rows dated before FromDate, treating DebitCredit 0 as positive
            // and other values as negative; later rows add 0, so a group can return Amount 0.
            // Example: 500 at DebitCredit 0 and 200 at DebitCredit 1 before FromDate give Amount
            // 300.
            strSQLQuery = " Select EtTransactionMaster.GLID, EtTransactionMaster.SLID, " +
            " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FromDate + ") then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, " +
            " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FromDate + ") then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount  " +
            "  From EtTransactionMaster  " +
            "  Where ISNULL(Exclude,0) = 0 " + strCondition +
            "  Group By EtTransactionMaster.GLID, EtTransactionMaster.SLID ";

            // The returned text replaces strSQLQuery and is what actually runs; the parameter
            // values travel separately in lstParamValues.
            strSQLQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Common, (FCADBQueries.LANRERIAGetQuerySubType)FCADBQueries.commonquerymntables.Utility_Customize_DataReportUtilityDataTables, ref objArrQuery, strSQLQuery);

            DataSet dsOpening = m_iUtilityDataAccess.GetData(strSQLQuery, m_InfoCluster.CompanyInfo.Basic.DBName, lstParamValues.ToArray());

            // The opening row is created whether or not the query returns data; with no data it
            // carries only Narration and VDate.
            DataRow drOpening = dtPLA.NewRow();

            drOpening["Narration"] = "Opening";
            drOpening["VDate"] = FromDate.Date;

            if (!LANRERIAValidateData.IsNotValidDataSet(dsOpening))
            {
                // A result row changes the opening row only when both its GLID and its SLID match
                // one account's configured pair; any other row falls through all three branches.
                foreach (DataRow dr in dsOpening.Tables[0].Rows)
                {
                    if (LANRERIAConvert.ToGuid(dr["GLID"]) == LANRERIAConvert.ToGuid(m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.BED].Ledger.id) && LANRERIAConvert.ToGuid(dr["SLID"]) == LANRERIAConvert.ToGuid(m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.BED].Party_SubLedger.id))
                    {
                        // A positive net goes to the Credit column, and zero or negative goes,
                        // negated, to Debit. Amount 300 sets BED_Credit 300, and Amount -40 sets
                        // BED_Debit 40.
                        if (LANRERIAConvert.ToDouble(dr["Amount"]) > 0)
                        {
                            drOpening["BED_Credit"] = LANRERIAConvert.ToDouble(dr["Amount"]);
                        }
                        else
                        {
                            drOpening["BED_Debit"] = -LANRERIAConvert.ToDouble(dr["Amount"]);
                        }
                    }
                    else if (LANRERIAConvert.ToGuid(dr["GLID"]) == LANRERIAConvert.ToGuid(m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.EduCessonBED].Ledger.id) && LANRERIAConvert.ToGuid(dr["SLID"]) == LANRERIAConvert.ToGuid(m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.EduCessonBED].Party_SubLedger.id))
                    {
                        if (LANRERIAConvert.ToDouble(dr["Amount"]) > 0)
                        {
                            drOpening["EDU_Credit"] = LANRERIAConvert.ToDouble(dr["Amount"]);
                        }
                        else
                        {
                            drOpening["EDU_Debit"] = -LANRERIAConvert.ToDouble(dr["Amount"]);
                        }
                    }
                    else if (LANRERIAConvert.ToGuid(dr["GLID"]) == LANRERIAConvert.ToGuid(m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.SHECessonBED].Ledger.id) && LANRERIAConvert.ToGuid(dr["SLID"]) == LANRERIAConvert.ToGuid(m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[(LANRERIADefaultLedger)FCAVATDefaultLedger.SHECessonBED].Party_SubLedger.id))
                    {
                        if (LANRERIAConvert.ToDouble(dr["Amount"]) > 0)
                        {
                            drOpening["SCess_Credit"] = LANRERIAConvert.ToDouble(dr["Amount"]);
                        }
                        else
                        {
                            drOpening["SCess_Debit"] = -LANRERIAConvert.ToDouble(dr["Amount"]);
                        }
                    }

                    // These closing values are recomputed after every result row, and the
                    // running-balance loop below overwrites them on the opening row.
                    drOpening["BED_Closing"] = LANRERIAConvert.ToDouble(drOpening["BED_Credit"]) - LANRERIAConvert.ToDouble(drOpening["BED_Debit"]);
                    drOpening["EDU_Closing"] = LANRERIAConvert.ToDouble(drOpening["EDU_Credit"]) - LANRERIAConvert.ToDouble(drOpening["EDU_Debit"]);
                    drOpening["SCess_Closing"] = LANRERIAConvert.ToDouble(drOpening["SCess_Credit"]) - LANRERIAConvert.ToDouble(drOpening["SCess_Debit"]);
                }
            }

            // Added before sorting so it takes part in the running balance as the first row.
            dtPLA.Rows.Add(drOpening);

            Double d64BED_Opening = 0;
            Double d64EDU_Opening = 0;
            Double d64SCess_Opening = 0;

            Double d64BED_Closing = 0;
            Double d64EDU_Closing = 0;
            Double d64SCess_Closing = 0;

            // Sorting by VDate, with the opening row moved first, puts it ahead of every other row.
            // The running balance depends on this order.
            DataRow[] drRows = dsToModify.Tables[0].Select("", "VDate").OrderBy(r => r == drOpening ? 0 : 1).ToArray();

            // The seed balances come from the first row after sorting, which is the opening row;
            // this method never writes its Opening columns before this point.
            d64BED_Opening = LANRERIAConvert.ToDouble(drRows[0]["BED_Opening"]);
            d64EDU_Opening = LANRERIAConvert.ToDouble(drRows[0]["EDU_Opening"]);
            d64SCess_Opening = LANRERIAConvert.ToDouble(drRows[0]["SCess_Opening"]);

            // Each row's Opening is the previous row's Closing. Example: with a seed of 0, the
            // opening row's BED_Credit 300 gives Closing 300, and a next row with BED_Debit 100
            // gets Opening 300 and Closing 200.
            foreach (DataRow dr in drRows)
            {
                dr["BED_Opening"] = d64BED_Opening;
                dr["EDU_Opening"] = d64EDU_Opening;
                dr["SCess_Opening"] = d64SCess_Opening;

                d64BED_Closing = d64BED_Opening + LANRERIAConvert.ToDouble(dr["BED_Credit"]) - LANRERIAConvert.ToDouble(dr["BED_Debit"]);
                d64EDU_Closing = d64EDU_Opening + LANRERIAConvert.ToDouble(dr["EDU_Credit"]) - LANRERIAConvert.ToDouble(dr["EDU_Debit"]);
                d64SCess_Closing = d64SCess_Opening + LANRERIAConvert.ToDouble(dr["SCess_Credit"]) - LANRERIAConvert.ToDouble(dr["SCess_Debit"]);

                dr["BED_Closing"] = d64BED_Closing;
                dr["EDU_Closing"] = d64EDU_Closing;
                dr["SCess_Closing"] = d64SCess_Closing;

                d64BED_Opening = d64BED_Closing;
                d64EDU_Opening = d64EDU_Closing;
                d64SCess_Opening = d64SCess_Closing;
            }
        }

        /// <summary>
        /// Leaves the two DN/CN return reports untouched. For every other report it collapses the
        /// table to one row per ID and fills DescriptionOfGoods with the distinct names found
        /// across that ID's rows.
        /// </summary>
        private void Customize_HaryanaVATReports_SalesPurchase(ref DataSet dsToModify, Guid reportID, LANRERIADataReportParameters ReportParameters)
        {
            if (reportID.ToString().ToUpper() == LANRERIAGuidConstants.RptDataHaryanaVATReportsonPurchase_LP8_Return_DN_CN.ToString().ToUpper() ||
                reportID.ToString().ToUpper() == LANRERIAGuidConstants.RptDataHaryanaVATReportsonSalesLS_10_Return_DN_CN.ToString().ToUpper())
                return;

            // The copy keeps the original rows readable after the live table is cleared and
            // rebuilt.
            DataTable dtTemp = dsToModify.Tables[0].Copy();
            dsToModify.Tables[0].Rows.Clear();

            // 0 describes goods by ItemName, 1 by SubGroupName and 2 by GroupName. Any other value
            // leaves every name empty, so DescriptionOfGoods becomes a single newline.
            Int32 i32SummarisedOn = LANRERIAConvert.ToInt32(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.SummarisedOn));

            List<Guid> lstIDs = new List<Guid>();
            // Output rows keep the order in which each ID first appears; every column except
            // DescriptionOfGoods is taken from that first row.
            foreach (DataRow dr in dtTemp.Rows)
            {
                if (!lstIDs.Contains(LANRERIAConvert.ToGuid(dr["ID"])))
                {
                    lstIDs.Add(LANRERIAConvert.ToGuid(dr["ID"]));

                    DataRow drNew = dsToModify.Tables[0].NewRow();
                    drNew.ItemArray = dr.ItemArray;

                    StringBuilder sbDescription = new StringBuilder();

                    DataRow[] drRows = dtTemp.Select("ID = '" + dr["ID"] + "'");
                    List<string> lstDescriptions = new List<string>();
                    foreach (DataRow drInner in drRows)
                    {
                        string strDescription = string.Empty;
                        if (i32SummarisedOn == 0)
                        {
                            strDescription = LANRERIAConvert.ToString(drInner["ItemName"]);
                        }
                        else if (i32SummarisedOn == 1)
                        {
                            strDescription = LANRERIAConvert.ToString(drInner["SubGroupName"]);
                        }
                        else if (i32SummarisedOn == 2)
                        {
                            strDescription = LANRERIAConvert.ToString(drInner["GroupName"]);
                        }

                        // Repeated names within one ID are dropped, and each kept name ends with a
                        // newline; item names A, B, A give "A\nB\n".
                        if (!lstDescriptions.Contains(strDescription))
                        {
                            lstDescriptions.Add(strDescription);

                            sbDescription.Append(strDescription + "\n");
                        }
                    }
                    drNew["DescriptionOfGoods"] = sbDescription.ToString();
                    dsToModify.Tables[0].Rows.Add(drNew);
                }
            }
        }

        /// <summary>
        /// Builds a FIFO interest schedule per party. Bills are settled in date order against
        /// vouchers on the opposite DebitCredit side. Each matched portion, or any unpaid
        /// remainder, becomes an output row with delay days and interest. The table is rebuilt from
        /// a copy.
        /// </summary>
        private void Customize_PartyInterestStatementFIFO(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DateTime VoucherDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.VoucherFromDate));
            // OpeningDate comes from VoucherToDate and is the end date charged for unpaid
            // remainders; VoucherDate is the from-date stamped on the synthetic opening entry.
            DateTime OpeningDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.VoucherToDate));
            DataTable dtTemp = dsToModify.Tables[0].Copy();
            dsToModify.Tables[0].Clear();
            Guid PartyGUID = Guid.Empty;
            foreach (DataRow dr in dtTemp.Rows)
            {
                // A party is processed each time its ID differs from the previous row's, so one
                // party's rows need to be contiguous to be handled once. dr, the party's first
                // row, is the template for all its output rows.
                if (LANRERIAConvert.ToGuid(dr["PartyID"]) != PartyGUID)
                {
                    PartyGUID = LANRERIAConvert.ToGuid(dr["PartyID"]);
                    // Nature 3 treats DebitCredit 0 rows as the bills to settle; any other Nature
                    // treats DebitCredit 1 rows as bills. Math.Abs(DebitCredit - 1) picks the
                    // opposite side as settlements (0 gives 1, 1 gives 0). Sorting both lists by
                    // VDate gives the FIFO order.
                    Int32 DebitCredit = LANRERIAConvert.ToInt32(dr["Nature"]) == 3 ? 0 : 1;
                    List<DataRow> drBillToBillPendingVoucher = dtTemp.Select("PartyID = '" + PartyGUID + "' And DebitCredit = " + DebitCredit, "VDate").ToList();
                    List<DataRow> drBillToBillVoucher = dtTemp.Select("PartyID = '" + PartyGUID + "' And DebitCredit = " + Math.Abs(DebitCredit - 1), "VDate").ToList();
                    // A nonzero Opening becomes a synthetic voucher dated VoucherDate. It goes
                    // first in the bill list when positive and first in the settlement list when
                    // negative. It is never added to the table; it only feeds the matching.
                    if (LANRERIAConvert.ToDouble(dr["Opening"]) != 0)
                    {
                        DataRow drNewOpening = dsToModify.Tables[0].NewRow();
                        drNewOpening.ItemArray = dr.ItemArray;
                        drNewOpening["CombinedVNo"] = "Opening";
                        drNewOpening["VDate"] = VoucherDate;
                        drNewOpening["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(dr["Opening"]));
                        drNewOpening["TotalPayment"] = Math.Abs(LANRERIAConvert.ToDouble(dr["Opening"]));
                        drNewOpening["Days"] = (OpeningDate.Subtract(VoucherDate).Days);
                        if (LANRERIAConvert.ToDouble(dr["Opening"]) >= 0)
                        {
                            drBillToBillPendingVoucher.Insert(0, drNewOpening);
                        }
                        else
                        {
                            drBillToBillVoucher.Insert(0, drNewOpening);
                        }
                    }

                    DataRow drNewOpenBalance = null;
                    foreach (DataRow drInvoice in drBillToBillPendingVoucher)
                    {
                        Double InvoiceAmount = LANRERIAConvert.ToDouble(drInvoice["Amount"]);
                        // Each pass adds one output row pairing the bill with at most one
                        // settlement; the loop repeats until the bill's remaining amount reaches
                        // 0.
                        while (InvoiceAmount > 0)
                        {
                            drNewOpenBalance = dsToModify.Tables[0].NewRow();
                            drNewOpenBalance.ItemArray = dr.ItemArray;
                            dsToModify.Tables[0].Rows.Add(drNewOpenBalance);
                            drNewOpenBalance["VID"] = drInvoice["VID"];
                            drNewOpenBalance["BillNo"] = drInvoice["CombinedVNo"];
                            drNewOpenBalance["BillDate"] = drInvoice["VDate"];
                            drNewOpenBalance["BillAmount"] = drInvoice["Amount"];
                            // DBMinimumDate marks a row with no settlement and stays only if no
                            // settlement with a balance is found.
                            drNewOpenBalance["PayDate"] = LANRERIAConvert.DBMinimumDate;
                            Double Temp = InvoiceAmount;
                            // Settlements are scanned in order, and the first with a nonzero
                            // balance is used before the loop breaks. Its Amount is reduced in
                            // place, on the dtTemp row or the opening row, so later bills see only
                            // what is left.
                            foreach (DataRow drBillToBill in drBillToBillVoucher)
                            {
                                if (LANRERIAConvert.ToDouble(drBillToBill["Amount"]) != 0)
                                {
                                    drNewOpenBalance["PayNo"] = drBillToBill["CombinedVNo"];
                                    drNewOpenBalance["PayDate"] = drBillToBill["VDate"];
                                    drNewOpenBalance["TotalPayment"] = drBillToBill["TotalPayment"];
                                    Double BillToBillAmount = LANRERIAConvert.ToDouble(drBillToBill["Amount"]);
                                    // Example at InterestRate 12: a 1000 bill on day 1 against
                                    // settlements of 600 on day 11 and 300 on day 21 gives rows of
                                    // 600 for 10 days and 300 for 20 days, each with interest of
                                    // about 1.97. A third row then covers the unpaid 100.
                                    if (InvoiceAmount >= BillToBillAmount)
                                    {
                                        drNewOpenBalance["PayAmount"] = BillToBillAmount;
                                        drNewOpenBalance["DelayAmount"] = BillToBillAmount;
                                        drNewOpenBalance["Days"] = LANRERIAConvert.ToDateTime(drBillToBill["VDate"]).Subtract(LANRERIAConvert.ToDateTime(drInvoice["VDate"])).Days;
                                        InvoiceAmount -= BillToBillAmount;
                                        drBillToBill["Amount"] = 0;
                                    }
                                    else
                                    {
                                        drNewOpenBalance["PayAmount"] = InvoiceAmount;
                                        drNewOpenBalance["DelayAmount"] = InvoiceAmount;
                                        drNewOpenBalance["Days"] = LANRERIAConvert.ToDateTime(drBillToBill["VDate"]).Subtract(LANRERIAConvert.ToDateTime(drInvoice["VDate"])).Days;
                                        BillToBillAmount -= InvoiceAmount;
                                        drBillToBill["Amount"] = BillToBillAmount;
                                        InvoiceAmount = 0;
                                    }
                                    // Simple interest: DelayAmount times rate/100 times Days/365.
                                    drNewOpenBalance["InterestAmount"] = LANRERIAConvert.ToDouble(drNewOpenBalance["DelayAmount"]) * (LANRERIAConvert.ToDouble(dr["InterestRate"]) / 100) * (LANRERIAConvert.ToDouble(drNewOpenBalance["Days"]) / 365);
                                    break;
                                }
                            }

                            // An unchanged remaining amount means no settlement had a balance
                            // left. The remainder is then charged from the bill date to
                            // OpeningDate, and the while loop ends.
                            if (InvoiceAmount == Temp)
                            {
                                drNewOpenBalance["DelayAmount"] = InvoiceAmount;
                                drNewOpenBalance["Days"] = OpeningDate.Subtract(LANRERIAConvert.ToDateTime(drInvoice["VDate"])).Days;
                                drNewOpenBalance["InterestAmount"] = LANRERIAConvert.ToDouble(drNewOpenBalance["DelayAmount"]) * (LANRERIAConvert.ToDouble(dr["InterestRate"]) / 100) * (LANRERIAConvert.ToDouble(drNewOpenBalance["Days"]) / 365);
                                InvoiceAmount = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes interest on each bill row and groups the rows per party. Rows due before
        /// VoucherDate are summed into one "Opening" row for the party, and later rows are copied
        /// as they are. Each opening row sits where its party first appears.
        /// </summary>
        private void Customize_PartyInterestStatement(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DateTime VoucherDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.VoucherFromDate));
            DateTime OpeningDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.VoucherToDate));
            DataTable dtTemp = dsToModify.Tables[0].Copy();
            dsToModify.Tables[0].Clear();

            Dictionary<Guid, DataRow> dictPartiesOpening = new Dictionary<Guid, DataRow>();

            foreach (DataRow dr in dtTemp.Rows)
            {
                // Interest on the outstanding amount for the row's Days column, at the Interest
                // percentage per 365 days.
                Double InterestAmount = (LANRERIAConvert.ToDouble(dr["OSAmt"])) * (LANRERIAConvert.ToDouble(dr["Interest"]) / 100) * (LANRERIAConvert.ToDouble(dr["Days"]) / 365);
                Int32 Days = 0;
                // For rows with a real payment date, a late payment adds interest on PayAmount for
                // the days from DueDate to VDate; 365d forces floating division because Days is an
                // integer. Example: PayAmount 5000 at Interest 18, paid 30 days late, adds 5000
                // times 0.18 times 30/365, about 73.97.
                if (LANRERIAConvert.ToDateTime(dr["VDate"]) != LANRERIAConvert.DBMinimumDate)
                {
                    Days = LANRERIAConvert.ToDateTime(dr["VDate"]).Subtract(LANRERIAConvert.ToDateTime(dr["DueDate"])).Days;
                    if (Days > 0)
                    {
                        InterestAmount += (LANRERIAConvert.ToDouble(dr["PayAmount"])) * (LANRERIAConvert.ToDouble(dr["Interest"]) / 100) * (Days / 365d);
                    }
                }
                // The result is written onto the dtTemp row, so any row copied from it below
                // carries it.
                dr["InterestAmount"] = InterestAmount;
                // For fully settled rows, Days is replaced by the payment delay, which may be zero
                // or negative; when VDate is DBMinimumDate it becomes 0.
                if (LANRERIAConvert.ToDouble(dr["OSAmt"]) == 0)
                {
                    dr["Days"] = Days;
                }

                Guid PartyID = LANRERIAConvert.ToGuid(dr["PartyID"]);
                // The opening row starts from the party's first row with amounts and Days zeroed,
                // both dates set to VoucherDate and the bill identifiers cleared; all other
                // columns keep that first row's values.
                if (!dictPartiesOpening.ContainsKey(PartyID))
                {
                    DataRow dcRevalue = dsToModify.Tables[0].NewRow();
                    dcRevalue.ItemArray = dr.ItemArray;
                    dcRevalue["Days"] = 0;
                    dcRevalue["InterestAmount"] = 0;
                    dcRevalue["BillAmount"] = 0;
                    dcRevalue["OSAmt"] = 0;
                    dcRevalue["PayAmount"] = 0;
                    dcRevalue["VDate"] = VoucherDate.Date;
                    dcRevalue["DueDate"] = VoucherDate.Date;
                    dcRevalue["BillNo"] = "Opening";
                    dcRevalue["BillID"] = DBNull.Value;
                    dcRevalue["VNo"] = DBNull.Value;
                    dictPartiesOpening.Add(PartyID, dcRevalue);
                    dsToModify.Tables[0].Rows.Add(dcRevalue);
                }

                // The opening row is reached through the dictionary after it has been added to the
                // table, so later rows of the same party keep accumulating into it.
                if (LANRERIAConvert.ToDateTime(dr["DueDate"]) < VoucherDate)
                {
                    dictPartiesOpening[PartyID]["InterestAmount"] = LANRERIAConvert.ToDouble(dictPartiesOpening[PartyID]["InterestAmount"]) + InterestAmount;
                    dictPartiesOpening[PartyID]["BillAmount"] = LANRERIAConvert.ToDouble(dictPartiesOpening[PartyID]["BillAmount"]) + LANRERIAConvert.ToDouble(dr["BillAmount"]);
                    dictPartiesOpening[PartyID]["OSAmt"] = LANRERIAConvert.ToDouble(dictPartiesOpening[PartyID]["OSAmt"]) + LANRERIAConvert.ToDouble(dr["OSAmt"]);
                    dictPartiesOpening[PartyID]["PayAmount"] = LANRERIAConvert.ToDouble(dictPartiesOpening[PartyID]["PayAmount"]) + LANRERIAConvert.ToDouble(dr["PayAmount"]);
                }
                else
                {
                    DataRow dcRevalue = dsToModify.Tables[0].NewRow();
                    dcRevalue.ItemArray = dr.ItemArray;
                    dsToModify.Tables[0].Rows.Add(dcRevalue);
                }
            }
        }
        
        /// <summary>
        /// Spreads dispatch details across each order item's schedule rows: the n-th dispatch found
        /// for an item goes into its n-th schedule row, and any extra dispatches get new rows.
        /// Returns with the table unchanged when it is empty or when no dispatch rows come back.
        /// </summary>
        private void Customize_SalesOrderSchedulingDetail(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }

            LANRERIADataReportParameterInfo pBranchParamInfo = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchID);
            LANRERIADataReportParameterInfo pDispatch = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.AccountIDInComma);

            DataSet dsUtility = null;
            string strCondition = string.Empty;
            List<string> lstParamValues = new List<string>();
            Int32 i32ParamNumber = 0;
            string strQuery = string.Empty;

            //Address the Branch Condition
            if (!string.IsNullOrWhiteSpace(pBranchParamInfo.Value) && pBranchParamInfo.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                // Branch filter only when a branch value is given and not every branch is
                // selected.
                strCondition += " And OrdVsDisp.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(pBranchParamInfo.Value, i32ParamNumber) + ")";

                lstParamValues.Add(pBranchParamInfo.Value);

                i32ParamNumber = i32ParamNumber + 1;
            }

            // The party filter applies only when the list holds parties. Because it tests D, it
            // also drops linkage rows with no matching delivery, which the outer join would
            // otherwise keep.
            if (pDispatch.ListState == LANRERIADataReportListStateEnum.Party && !string.IsNullOrWhiteSpace(pDispatch.Value))
            {
                strCondition += " And D.PartyID IN (" + FCADBQueries.CommaSeperatedIDs(pDispatch.Value, i32ParamNumber) + ")";

                lstParamValues.Add(pDispatch.Value);

                i32ParamNumber = i32ParamNumber + 1;
            }

            // Fetches the dispatches linked to order items; DispatchNo and DispatchDate come back
            // null for linkage rows with no matching delivery.
            strQuery = " Select OrdVsDisp.OrderItemID, D.CombinedVNo as DispatchNo, D.VDate as DispatchDate, OrdVsDisp.DocQty as DispatchQty " +
                " From EtLinkage OrdVsDisp " +
                " LEFT OUTER JOIN EtDelivery D ON D.ID = OrdVsDisp.VoucherID " +
                " Where OrdVsDisp.VType = " + LANRERIAMenuMaster.DeliverytoCustomer.GetHashCode() + " " + strCondition;

            string[] objArrQuery = null;

            strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.Common,
                (FCADBQueries.LANRERIAGetQuerySubType)FCADBQueries.commonquerymntables.Utility_Customize_DataReportUtilityDataTables,
                ref objArrQuery, strQuery);

            dsUtility = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, lstParamValues.ToArray());

            if (LANRERIAValidateData.IsNotValidDataSet(dsUtility))
            {
                return;
            }

            // Iterating a copy lets new rows be added to the live table inside the loop.
            DataTable dtTemp = dsToModify.Tables[0].Copy();
            Dictionary<string, Int32> orderItemToIndex = new Dictionary<string, int>();

            foreach (DataRow dr in dtTemp.Rows)
            {
                string strOrderItemID = LANRERIAConvert.ToString(dr["OrderItemID"]);

                // The dictionary only records which order items are done, so each item is handled
                // once even when it has several schedule rows.
                if (!orderItemToIndex.ContainsKey(strOrderItemID))
                {
                    DataRow[] drsUtility = dsUtility.Tables[0].Select("OrderItemID = '" + strOrderItemID + "'");
                    // Read from the live table so the item's existing rows are updated in place.
                    DataRow[] drsModify = dsToModify.Tables[0].Select("OrderItemID = '" + strOrderItemID + "'");

                    orderItemToIndex.Add(strOrderItemID, 0);

                    if (drsUtility != null && drsUtility.Length > 0)
                    {
                        for (Int32 i32DRUtility = 0; i32DRUtility < drsUtility.Length; i32DRUtility++)
                        {
                            DataRow drNew = null;

                            // Example: two schedule rows and three dispatches fill both rows with
                            // the first two dispatches. A third row is added as a copy of the
                            // current row with ScheduleQty 0 and ScheduleDate DBMinimumDate. With
                            // more schedule rows than dispatches, the extra rows keep their
                            // original dispatch columns.
                            if (i32DRUtility < drsModify.Length)
                            {
                                drNew = drsModify[i32DRUtility];
                            }
                            else
                            {
                                drNew = dsToModify.Tables[0].NewRow();
                                dsToModify.Tables[0].Rows.Add(drNew);
                                drNew.ItemArray = dr.ItemArray;
                                drNew["ScheduleQty"] = 0;
                                drNew["ScheduleDate"] = LANRERIAConvert.DBMinimumDate;
                            }

                            drNew["DispatchNo"] = drsUtility[i32DRUtility]["DispatchNo"];
                            drNew["DispatchDate"] = drsUtility[i32DRUtility]["DispatchDate"];
                            drNew["DispatchQty"] = drsUtility[i32DRUtility]["DispatchQty"];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an opening row for the local and for the central tax type, holding the negated
        /// closing balance of the matching VAT purchase ledger. A row is added only when the table
        /// has a row of that type and the ledger id is not Guid.Empty.
        /// </summary>
        private void Customize_VATComputation(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable dtVAT = dsToModify.Tables[0];
            // The balance date is read from the VoucherFromDate parameter.
            DateTime dtToDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.VoucherFromDate));
            // Index 0 is local and 1 is central; the flags keep each balance from being fetched
            // more than once.
            Double[] balance = new Double[2]; bool[] balanceAdded = new bool[2];
            foreach (DataRow dr in dtVAT.Rows)
            {
                if (LANRERIAConvert.ToString(dr["TaxType"]) == "01.Local" &&
                    LANRERIAConvert.ToGuid(m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.VATonLocalPurchase].Ledger.id) != Guid.Empty && !balanceAdded[0])
                {
                    balanceAdded[0] = true;
                    // The closing balance is negated, so a balance of 2500 becomes Net_TaxAmount
                    // -2500.
                    balance[0] = -1 * m_DataRetrivals.GetLedgerBalance(GetBalanceType.ClosingBalance, LANRERIAConvert.ToGuid(m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.VATonLocalPurchase].Ledger.id), string.Empty, string.Empty, dtToDate, Guid.Empty, "", BalanceDisplayMode.ForControls, "", false);
                }

                else if (LANRERIAConvert.ToString(dr["TaxType"]) == "02.Central" &&
                   LANRERIAConvert.ToGuid(m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.VATonCentralPurchase].Ledger.id) != Guid.Empty && !balanceAdded[1])
                {
                    balanceAdded[1] = true;
                    balance[1] = -1 * m_DataRetrivals.GetLedgerBalance(GetBalanceType.ClosingBalance, LANRERIAConvert.ToGuid(m_InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[LANRERIADefaultLedger.VATonCentralPurchase].Ledger.id), string.Empty, string.Empty, dtToDate, Guid.Empty, "", BalanceDisplayMode.ForControls, "", false);
                }
                // The scan stops early once both balances are fetched.
                if (balanceAdded[0] && balanceAdded[1])
                    break;
            }
            // Rows are added after the scan, so the table is not changed while it is being
            // enumerated.
            for (int i = 0; i < 2; i++)
            {
                if (balanceAdded[i])
                {
                    DataRow drNew = dtVAT.NewRow();
                    // Local opening rows get "00.Opening" and central ones "05.Opening" in both
                    // TaxCodeName and ApplicableIn.
                    UpdateColumn(drNew, "TaxCodeName", i == 0 ? "00.Opening" : "05.Opening");
                    UpdateColumn(drNew, "ApplicableIn", i == 0 ? "00.Opening" : "05.Opening");
                    UpdateColumn(drNew, "TaxType", i == 0 ? "01.Local" : "02.Central");
                    UpdateColumn(drNew, "Net_TaxAmount", balance[i]);
                    dtVAT.Rows.Add(drNew);
                }
            }
        }

        /// <summary>
        /// Values leave balances in money for each row with a payroll Calculation. The rate comes
        /// from the payroll data, is scaled by the leave payment factor, and is then multiplied
        /// into each leave quantity column. Rows with a blank Calculation are left as they are.
        /// </summary>
        private void Customize_HRBalanceLeaveSummary(ref DataSet dsToModify)
        {
            DataTable dtTemp = dsToModify.Tables[0];
            // Payroll data is loaded once for the login division and shared by all rows; with no
            // data the table is left unchanged.
            DataSet dsPayroll = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Common, (FCADBQueries.LANRERIAGetQuerySubType)FCADBQueries.commonquery.Utility_GetEmployeePayroll, m_InfoCluster.CompanyInfo.Basic.DBName, m_LoginDivisionID);

            if (LANRERIAValidateData.IsNotValidDataSet(dsPayroll))
            {
                return;
            }

            foreach (DataRow dr in dtTemp.Rows)
            {
                string strCalculation = LANRERIAConvert.ToString(dr["Calculation"]);
                if (!string.IsNullOrWhiteSpace(strCalculation))
                {
                    Double d64CurrentRate = CalculatePayroll(strCalculation, dr, dsPayroll);

                    // CurrentRate keeps the unscaled rate; only the _CurRate columns use the
                    // scaled one.
                    UpdateColumn(dr, "CurrentRate", d64CurrentRate);

                    // Example: a rate of 36500 with factor 12/365 becomes 1200 per unit, so
                    // Opening 5 gives Opening_CurRate 6000.
                    d64CurrentRate *= GetLeavePaymentRateFactor(dr);

                    UpdateColumn(dr, "Opening_CurRate", d64CurrentRate * LANRERIAConvert.ToDouble(dr["Opening"]));
                    UpdateColumn(dr, "DuringCredit_CurRate", d64CurrentRate * LANRERIAConvert.ToDouble(dr["DuringCredit"]));
                    UpdateColumn(dr, "DuringDebit_CurRate", d64CurrentRate * LANRERIAConvert.ToDouble(dr["DuringDebit"]));
                    UpdateColumn(dr, "Closing_CurRate", d64CurrentRate * LANRERIAConvert.ToDouble(dr["Closing"]));

                    UpdateColumn(dr, "LeaveAccrual_CurRate", d64CurrentRate * LANRERIAConvert.ToDouble(dr["LeaveAccrual"]));
                    UpdateColumn(dr, "LeaveWithPayroll_CurRate", d64CurrentRate * LANRERIAConvert.ToDouble(dr["LeaveWithPayroll"]));
                    UpdateColumn(dr, "LeaveWithVoucher_CurRate", d64CurrentRate * LANRERIAConvert.ToDouble(dr["LeaveWithVoucher"]));
                    UpdateColumn(dr, "LeaveEncash_CurRate", d64CurrentRate * LANRERIAConvert.ToDouble(dr["LeaveEncash"]));
                    UpdateColumn(dr, "LeaveAdjustment_CurRate", d64CurrentRate * LANRERIAConvert.ToDouble(dr["LeaveAdjustment"]));
                }
            }
        }

        /// <summary>
        /// Uses the row's LeaveDeductionBasedOn when the row exists, has that column and holds a
        /// value other than Invalid; otherwise falls back to the company payroll configuration.
        /// </summary>
        private static LANRERIALeaveDeductionBasedOn GetLeaveDeductionBasedOn(DataRow dr)
        {
            if (dr == null || !dr.Table.Columns.Contains("LeaveDeductionBasedOn") ||
                LANRERIAConvert.ToInt32(dr["LeaveDeductionBasedOn"]) == (Int32)LANRERIALeaveDeductionBasedOn.Invalid)
            {
                return m_InfoCluster.CompanyPayrollSetup.Configuration.LeaveDeductionBasedOn;
            }

            return (LANRERIALeaveDeductionBasedOn)LANRERIAConvert.ToInt32(dr["LeaveDeductionBasedOn"]);
        }

        /// <summary>
        /// Gives 1/NoOfFixedDays for the fixed-days basis when that count is nonzero, so 26 gives
        /// 1/26, and 12/365 in every other case. The nonzero check keeps the double division from
        /// yielding infinity.
        /// </summary>
        private static double GetLeavePaymentRateFactor(DataRow dr)
        {
            LANRERIALeaveDeductionBasedOn lddNature = GetLeaveDeductionBasedOn(dr);

            if (lddNature == LANRERIALeaveDeductionBasedOn.LeaveWages)
            {
                return 12d / 365d;
            }
            else if (lddNature == LANRERIALeaveDeductionBasedOn.FixedNumberOfDaysInAMonth
                && m_InfoCluster.CompanyPayrollSetup.Configuration.NoOfFixedDays != 0)
            {
                return 1d / m_InfoCluster.CompanyPayrollSetup.Configuration.NoOfFixedDays;
            }
            else
            {
                return 12d / 365d;
            }
        }
    }
}
