/*
 * Fills the header fields of a voucher document and checks a party's credit standing before a
 * voucher is accepted. The caller sets CurrentInput and calls the UpdateDataOn* method for the
 * field that changed. Each of those methods compares CurrentInput with PreviousInput, writes
 * lookup results into DocumentDataSet, raises the UpdatePostingGL or UpdateTaxCode flags, and
 * copies the handled field into PreviousInput, so calling it again with the same value returns
 * false. The public IsPartyCreditLimitExceed combines the party row, the ledger balance and the
 * voucher amount, then runs the private rule evaluator, which may show message boxes. All state
 * lives in the three public objects, and ClearData resets them between documents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CaltaNiaUtility;

namespace NorlaRex
{
    /// <summary>
    /// One instance serves one entry type: m_EntryType selects the document setup values, the
    /// resource strings and the item tag that every lookup below uses.
    /// </summary>
    public class LANRERIAProcessDocumentData
    {
        LANRERIAInfoCluster InfoCluster;
        /// <summary>
        /// Runs every query and shows every message box, so the class has no database or UI access
        /// of its own.
        /// </summary>
        IFCAUtilityDataAccess m_iUtilityDataAccess;
        /// <summary>
        /// Built in the constructor from the same info cluster and data access, so balances,
        /// default ledgers and tax codes come from the same company database as the direct queries.
        /// </summary>
        LANRERIADataRetrivals2 m_LANRERIADataRetrivals;
        LANRERIAMenuMaster m_EntryType;
        /// <summary>
        /// Holds the values that were last processed. The UpdateDataOn* methods change one field
        /// here only after acting on it, which is how they detect a change.
        /// </summary>
        public LANRERIADocumentDataInput PreviousInput = new LANRERIADocumentDataInput();
        /// <summary>
        /// Set by the caller before each UpdateDataOn* call or credit check. UpdateDataOnParty also
        /// writes to it by clearing SubPartyID.
        /// </summary>
        public LANRERIADocumentDataInput CurrentInput = new LANRERIADocumentDataInput();
        /// <summary>
        /// Receives every derived value. The UpdatePostingGL and UpdateTaxCode flags tell the
        /// caller which groups changed during the last call.
        /// </summary>
        public LANRERIADocumentData DocumentDataSet = new LANRERIADocumentData();

        /// <summary>
        /// Because this constructor is private, outside code cannot create an instance without the
        /// data access and info cluster that every method dereferences.
        /// </summary>
        private LANRERIAProcessDocumentData()
        { 
        }
        /// <summary>
        /// Stores the dependencies and builds the retrieval helper. None of the three public input
        /// or result objects is touched here; they keep their field initializers.
        /// </summary>
        public LANRERIAProcessDocumentData(LANRERIAMenuMaster EntryType, LANRERIAInfoCluster lanreriaCompanyInfoCluster, IFCAUtilityDataAccess iUtilityDataAccess)
        { 
            m_iUtilityDataAccess = iUtilityDataAccess;
            this.InfoCluster = lanreriaCompanyInfoCluster;
            this.m_LANRERIADataRetrivals = new LANRERIADataRetrivals2(lanreriaCompanyInfoCluster, iUtilityDataAccess);
            this.m_EntryType = EntryType;
        }
        /// <summary>
        /// Clears results and both inputs together. Because PreviousInput is cleared as well, the
        /// next UpdateDataOn* calls compare against the cleared values, not against the previous
        /// document.
        /// </summary>
        public void ClearData()
        {
            DocumentDataSet.ClearData();
            CurrentInput.ClearData();
            PreviousInput.ClearData();
        }
        /// <summary>
        /// Finds how many days the oldest unsettled amount has been open on the voucher date, and
        /// returns that amount through OSAmount. It returns 0, with OSAmount also 0, when there is
        /// no data or nothing is outstanding. Despite the parameter name, a true CalledFromParty
        /// queries by PartyID and a false one queries by SubPartyID.
        /// </summary>
        private int GetOutStandingDays(bool CalledFromParty, out double OSAmount)
        {
            OSAmount = 0;
            // The ledger nature decides which side counts as the opening side. Only Asset is
            // tested, and every other nature is handled like a liability.
            GLNatureType nature = (GLNatureType)LANRERIAConvert.ToInt32(LANRERIADataSetUtility.GetColumnValueParty(CurrentInput.PartyID, "LedgerNature", InfoCluster, m_iUtilityDataAccess));
            string addWhere = string.Empty;
            // When the voucher already has an ID (an edit), its own rows are excluded so the
            // voucher does not count against itself.
            if (LANRERIAValidateData.IsValidGUID(CurrentInput.VoucherID))
            {
                addWhere = " And VID <> '" + CurrentInput.VoucherID + "'";
            }
            DataSet dataSet = null;
            // Company setup chooses between matching debit rows against credit rows (bill-wise)
            // and reading per-bill balances from the query.
            if (InfoCluster.CompanyDivisionSetup.Basic.PartyCreditDaysCheckingBasedOn == LANRERIAPartyCreditDaysCheckingBasedOn.BillWise)
            {
                if (CalledFromParty)
                {
                    dataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, (FCADBQueries.LANRERIAGetQuerySubType)918, InfoCluster.CompanyInfo.Basic.DBName, new object[] { CurrentInput.PartyID, addWhere });
                }
                else
                {
                    dataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, (FCADBQueries.LANRERIAGetQuerySubType)1149, InfoCluster.CompanyInfo.Basic.DBName, new object[] { CurrentInput.SubPartyID, addWhere });
                }
                // An empty or invalid result set means nothing is outstanding, so the check that
                // uses these days passes.
                if (LANRERIAValidateData.IsNotValidDataSet(dataSet)) { return 0; }
                double balAmt = 0;
                // leNature is 0 for an asset party and 1 otherwise. Math.Abs(leNature - 1) is
                // therefore the opposite side: 1 for an asset party and 0 for a liability party.
                int leNature = nature == GLNatureType.Asset ? 0 : 1;
                // Sums the opposite-side rows first. This total is the amount available to settle
                // the opening-side rows that follow.
                DataRow[] dtRow = dataSet.Tables[0].Select("DebitCredit = " + Math.Abs(leNature - 1));
                if (dtRow != null && dtRow.Length > 0)
                {
                    foreach (DataRow dr in dtRow)
                    {
                        balAmt += LANRERIAConvert.ToDouble(dr["Amount"]);
                    }
                }
                // Uses up the available total against each opening-side row in the order the query
                // returns them. The first row that cannot be fully covered is the oldest open one.
                dtRow = dataSet.Tables[0].Select("DebitCredit = " + leNature);
                foreach (DataRow dr in dtRow)
                {
                    balAmt -= LANRERIAConvert.ToDouble(dr["Amount"]);
                    // Example for an asset party with 500 on the opposite side and opening rows of
                    // 300 and 400: after 300 the balance is 200, and after 400 it is -200.
                    // OSAmount becomes 200, and the days are counted from the second row's VDate.
                    if (balAmt < 0)
                    {
                        OSAmount = Math.Abs(balAmt);
                        // TimeSpan.Days gives whole days. A VDate later than the voucher date
                        // gives a negative count, which the caller treats as below the credit
                        // days.
                        return CurrentInput.VoucherDate.Subtract(LANRERIAConvert.ToDateTime(dr["VDate"])).Days;
                    }
                }
            }
            else
            {
                // Without bill-wise matching, the query also takes the voucher date and returns
                // amounts that are read directly, row by row.
                if (CalledFromParty)
                {
                    dataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, (FCADBQueries.LANRERIAGetQuerySubType)1123, InfoCluster.CompanyInfo.Basic.DBName, new object[] { CurrentInput.PartyID, CurrentInput.VoucherDate, addWhere });
                }
                else
                {
                    dataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, (FCADBQueries.LANRERIAGetQuerySubType)1150, InfoCluster.CompanyInfo.Basic.DBName, new object[] { CurrentInput.SubPartyID, CurrentInput.VoucherDate, addWhere });
                }
                // nat flips the sign so that an outstanding amount is always positive. For a
                // liability party, a row amount of -150 becomes 150 and qualifies.
                int nat = 1;
                if (nature != GLNatureType.Asset)
                {
                    nat = -1;
                }
                if (LANRERIAValidateData.IsNotValidDataSet(dataSet)) { return 0; }
                // The first qualifying row wins, so the query's row order decides which bill is
                // measured. Rows that are zero or on the other side are skipped.
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    if (LANRERIAConvert.ToDouble(dr["Amount"]) * nat > 0)
                    {
                        OSAmount = Math.Abs(LANRERIAConvert.ToDouble(dr["Amount"]) * nat);
                        return CurrentInput.VoucherDate.Subtract(LANRERIAConvert.ToDateTime(dr["BillDate"])).Days;
                    }
                }
            }
            // Reached when no row leaves a balance outstanding, so the credit-days rule sees 0
            // days.
            return 0;
        }
        /// <summary>
        /// Reads the party's ValidUpto column. A blank value means there is no expiry, so the party
        /// is valid.
        /// </summary>
        public bool IsPartyValid(bool showMessage)
        {
            string valString = LANRERIAConvert.ToString(LANRERIADataSetUtility.GetColumnValueParty(CurrentInput.PartyID, "ValidUpto", InfoCluster, m_iUtilityDataAccess));
            if (string.IsNullOrWhiteSpace(valString))
            {
                return true;
            }
            // ToSerializeDate parses the stored text. A value that parses to DBMinimumDate is
            // treated as expired, not as missing.
            DateTime valUpto = LANRERIAConvert.ToSerializeDate(valString);
            // The comparison is strict, so a party whose validity ends on the voucher date is
            // still accepted. The message box appears only when the caller asks for it.
            if (valUpto == LANRERIAConvert.DBMinimumDate || valUpto < CurrentInput.VoucherDate)
            {
                if (showMessage)
                {
                    m_iUtilityDataAccess.ShowMessageBox(LANRERIAResourceUtility.GetStringValue(m_EntryType.ToString(), "MsgPartyValidityExpires", StringType.Message.ToString()), "");
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Evaluates one rule. It returns true only when the voucher must be blocked; warnings
        /// return false after an optional message box. A zero credit days, credit limit or maximum
        /// limit disables that rule. exceedDays and exceedPercent are the extra tolerance taken
        /// from the user's authorization.
        /// </summary>
        private bool IsPartyCreditLimitExceed(LANRERIACreditLimitApply partyLimit, int creditDays, int graceDays, int exceedDays,
            bool showMessage,
            double partyConsumption, double creditLimit, double exceedPercent, double maxLimit, bool CalledFromParty, double outStanding)
        {
            string message = string.Empty;
            switch (partyLimit)
            { 
                case LANRERIACreditLimitApply.CreditDays:
                    // Example with creditDays 30, graceDays 10 and exceedDays 5: 29 days returns
                    // false silently. 30 days matches no branch and also returns false silently.
                    // 35 days shows the grace warning, 42 days shows the "option to proceed"
                    // warning, and 46 or more days blocks.
                    if (creditDays > 0)
                    {
                        
                        double osamt = 0;
                        // Days come from GetOutStandingDays, which returns 0 when nothing is open,
                        // so a party with no open bills always passes.
                        int outStandingDays = GetOutStandingDays(CalledFromParty, out osamt);
                        // The message text is built before the tests so every branch can show the
                        // same figures. Total OS is the balance read before this voucher's amount
                        // was added.
                        message = " [ Amount : " + Math.Round(osamt, 2) + " Outstanding since : " + outStandingDays + " Total OS : " + Math.Round(outStanding, 2) + " credit Days : " + creditDays + " Grace Days : " + graceDays + " User Allowed ExceedDays : " + exceedDays + " ]";
                        if (outStandingDays < creditDays)
                        {
                            return false;
                        }
                        // The block threshold is the sum of all three allowances. Days beyond
                        // credit plus grace, but within the user's extra days, only warn.
                        if (outStandingDays > creditDays + graceDays + exceedDays)
                        {
                            if (showMessage)
                            {
                                m_iUtilityDataAccess.ShowMessageBox(LANRERIAResourceUtility.GetStringValue("LANRERIADataRetrivals", "Party Credit Days And Grace Period Both Expired " + message, StringType.Message.ToString()), "");
                            }
                            return true;
                        }
                        else if (outStandingDays > creditDays + graceDays)
                        {
                            if (showMessage)
                            {
                                m_iUtilityDataAccess.ShowMessageBox(LANRERIAResourceUtility.GetStringValue("LANRERIADataRetrivals", "Party Credit Days And Grace Period Both Expired But You Have Option To Proceed " + message, StringType.Message.ToString()), "");
                            }
                            return false;
                        }
                        else if (outStandingDays > creditDays)
                        {
                            if (showMessage)
                            {
                                m_iUtilityDataAccess.ShowMessageBox(LANRERIAResourceUtility.GetStringValue("LANRERIADataRetrivals", "Party Credit Days Expired In Grace Period " + message, StringType.Message.ToString()), "");
                            }
                            return false;
                        }
                    }
                    break;
                case LANRERIACreditLimitApply.CreditLimit:
                    // Example with creditLimit 10000 and exceedPercent 10: the block ceiling is
                    // 11000. Consumption of 10000 or less passes silently. 10500 warns. 11000.004
                    // rounds to 11000.00, which is not above the ceiling, so it only warns. 11200
                    // blocks.
                    if (creditLimit > 0)
                    {
                        // Max Limit is rounded to a whole number in this text, while the other
                        // figures keep two decimals.
                        message = " [ OutStanding : " + Math.Round(outStanding, 2) + " creditLimit : " + Math.Round(creditLimit, 2) + " Max Limit : " + Math.Round(maxLimit) + " ] ";
                        // The early return covers consumption below the limit. Consumption exactly
                        // equal to the limit reaches no branch and falls through to break, so it
                        // also passes silently.
                        if (partyConsumption < creditLimit)
                        {
                            return false;
                        }
                        // Both sides are rounded to two decimals before comparing, so differences
                        // in floating-point noise cannot tip a value over the ceiling.
                        if (Math.Round(partyConsumption, 2) > Math.Round((creditLimit + ((creditLimit * exceedPercent) / 100)), 2))
                        {
                            if (showMessage)
                            {
                                m_iUtilityDataAccess.ShowMessageBox(LANRERIAResourceUtility.GetStringValue("LANRERIADataRetrivals", "Party Credit Limit Exceeds " + message, StringType.Message.ToString()), "");
                            }
                            return true;
                        }
                        else if (partyConsumption > creditLimit)
                        {
                            if (showMessage)
                            {
                                m_iUtilityDataAccess.ShowMessageBox(LANRERIAResourceUtility.GetStringValue("LANRERIADataRetrivals", "Party Credit Limit Exceed But You Have Option To Proceed" + message, StringType.Message.ToString()), "");
                            }
                            return false;
                        }
                    }
                    break;
                case LANRERIACreditLimitApply.MaximumLimit:
                    // Same rule as the credit limit, measured against MaxCredit. With maxLimit
                    // 20000 and exceedPercent 5, consumption above 21000 blocks, and consumption
                    // from just over 20000 up to 21000 only warns.
                    if (maxLimit > 0)
                    {
                        message = " [ OutStanding : " + Math.Round(outStanding, 2) + " creditLimit : " + Math.Round(creditLimit, 2) + " Max Limit : " + Math.Round(maxLimit) + " ] ";
                        if (partyConsumption < maxLimit)
                        {
                            return false;
                        }
                        // exceedPercent is the same user authorization value used for the credit
                        // limit, so one allowance widens both ceilings.
                        if (Math.Round(partyConsumption, 2) > Math.Round((maxLimit + ((maxLimit * exceedPercent) / 100)), 2))
                        {
                            if (showMessage)
                            {
                                m_iUtilityDataAccess.ShowMessageBox(LANRERIAResourceUtility.GetStringValue("LANRERIADataRetrivals", "Party Maximum Limit Exceeds " + message, StringType.Message.ToString()), "");
                            }
                            return true;
                        }
                        else if (partyConsumption > maxLimit)
                        {
                            if (showMessage)
                            {
                                m_iUtilityDataAccess.ShowMessageBox(LANRERIAResourceUtility.GetStringValue("LANRERIADataRetrivals", "Party Maximum Limit Exceed But You Have Option To Proceed " + message, StringType.Message.ToString()), "");
                            }
                            return false;
                        }
                    }
                    break;
            }
            // Rules other than the three handled here, and rules that were disabled by a zero
            // limit, never block.
            return false;
        }
        /// <summary>
        /// Public credit check for the voucher being entered. It returns true when the voucher must
        /// be stopped. message collects a diagnostic trail of the figures used.
        /// creditLimitExceedPercentage reports how far the maximum limit is exceeded, or -1 when it
        /// is not exceeded or when there is no maximum limit.
        /// </summary>
        public bool IsPartyCreditLimitExceed(double voucherAmount, int PartyDebitCredit, out double creditLimitExceedPercentage, out string message, bool showMessage = true)
        {
            message = string.Empty;
            message += "Voucher Amount = " + voucherAmount + "; ";
            // -1 is the value left in place when the maximum limit is zero or is not exceeded.
            creditLimitExceedPercentage = -1;
            Guid brandID = Guid.Empty;
            double osAmount = 0;
            // A brand is used only when the company runs brand-wise documents and this entry
            // type's setup value is exactly "1".
            if (InfoCluster.CompanyDivisionSetup.Inventory.BrandWiseDocument == LANRERIAYesNo.Yes && InfoCluster.DocumentSetup.GetValue(m_EntryType, LANRERIADocumentSetupType.IsBrandWiesRateInDocument) == "1")
            {
                brandID = CurrentInput.BrandID;
            }
            DataRow partyCreditRow = LANRERIADataSetUtility.GetPartyInfo(CurrentInput.PartyID, InfoCluster, m_iUtilityDataAccess);
            // A party with no info row is never blocked.
            if (partyCreditRow == null)
            {
                return false;
            }
            // The brand is dropped again unless the party's limits are brand-based, so non-brand
            // parties query their limits with Guid.Empty.
            if (LANRERIAConvert.ToInt32(partyCreditRow["CreditLimitBasedOn"]) != LANRERIACreditLimitBasedOn.BrandWise.GetHashCode()
                && LANRERIAConvert.ToInt32(partyCreditRow["CreditLimitBasedOn"]) != LANRERIACreditLimitBasedOn.BillWIse_BrandWise.GetHashCode())
            {
                brandID = Guid.Empty;
            }
            // Sub-party limits apply only when the party's limit mode is bill-wise or
            // bill-wise-and-brand-wise and its SubParty column is 1. Every other case is evaluated
            // at party level.
            bool calledFromParty = LANRERIAConvert.ToInt32(partyCreditRow["CreditLimitBasedOn"]) == LANRERIACreditLimitBasedOn.BillWise.GetHashCode()
                || LANRERIAConvert.ToInt32(partyCreditRow["CreditLimitBasedOn"]) == LANRERIACreditLimitBasedOn.BillWIse_BrandWise.GetHashCode()
                ? LANRERIAConvert.ToInt32(partyCreditRow["SubParty"]) == 1 : false;
            // A party limited by sub-party with no sub-party chosen yet is not checked at all.
            if (calledFromParty && CurrentInput.SubPartyID == Guid.Empty)
            {
                return false;
            }
            // The entry type's document setup decides which rule or rules to apply, such as credit
            // days, credit limit, maximum limit, all three, or none.
            LANRERIACreditLimitApply partyLimit = (LANRERIACreditLimitApply)LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(m_EntryType, LANRERIADocumentSetupType.PartyActivityRestrictOn));
            message += "Party Activity Restrict On = " + partyLimit.ToString() + "; ";
            // The balance is read for the sub-party or the party, matching the level the limits
            // come from.
            double ledgerBal = calledFromParty ? m_LANRERIADataRetrivals.GetLedgerBalance(GetBalanceType.SubPartyOS, CurrentInput.SubPartyID,
                                                "", "", CurrentInput.VoucherDate, CurrentInput.VoucherID, "",
            BalanceDisplayMode.OnlyThisVoucher)
                                                : m_LANRERIADataRetrivals.GetLedgerBalance(GetBalanceType.PartyOS, CurrentInput.PartyID,
                                                "", "", CurrentInput.VoucherDate, CurrentInput.VoucherID, "",
            BalanceDisplayMode.OnlyThisVoucher);
            // The nature is read separately from the party info row. Only Liability triggers the
            // sign flip below.
            GLNatureType nature = (GLNatureType)LANRERIAConvert.ToInt32(LANRERIADataSetUtility.GetColumnValueParty(CurrentInput.PartyID, "LedgerNature", InfoCluster, m_iUtilityDataAccess));
            message += "Party Consumption = " + ledgerBal + "; ";
            // osAmount keeps the balance before this voucher's amount is added. It becomes the
            // Total OS figure in the messages.
            osAmount = ledgerBal;
            // PartyDebitCredit 0 adds the voucher amount and any other value subtracts it.
            // Example: a balance of 5000 with a 2000 voucher gives 7000 for 0 and 3000 otherwise.
            if (PartyDebitCredit == 0)
            {
                ledgerBal += voucherAmount;
            }
            else
            {
                ledgerBal -= voucherAmount;
            }
            // For a liability party the result is negated. For example, -3000 plus 2000 gives
            // -1000, which becomes 1000 and is compared against the limits.
            if (nature == GLNatureType.Liability)
            {
                ledgerBal = -ledgerBal;
            }
            int creditDays = 0;
            int creditGracePeriod = 0;
            // The user's extra days and extra percentage come from the logged-in user's
            // authorization, not from the party, so the same party can be blocked for one user and
            // only warned for another.
            int creditDaysExceed = LANRERIAConvert.ToInt32(InfoCluster.UserInfo.Authorization.AllowCreditDaysExceed);
            double creditLimit = 0;
            double maxLimit = 0;
            double creditLimitsExceed = InfoCluster.UserInfo.Authorization.AllowCreditLimitsExceed;

            DataSet dtSet = null;
            DataRow drParty = null;
            // Party-level limits. The dated query runs first; when it returns nothing, the code
            // falls back to a brand-wise row for brand parties and finally to the plain party info
            // row.
            if (!calledFromParty)
            {
                dtSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, (FCADBQueries.LANRERIAGetQuerySubType)919,
                InfoCluster.CompanyInfo.Basic.DBName,
                    new object[] { CurrentInput.PartyID, CurrentInput.VoucherDate, brandID });
                if (LANRERIAValidateData.IsNotValidDataSet(dtSet))
                {
                    // Brand-wise lookup is skipped when there is no brand or when the party is
                    // party-wise, even though a brand may have been kept.
                    if (brandID == Guid.Empty || LANRERIAConvert.ToInt32(partyCreditRow["CreditLimitBasedOn"]) == LANRERIACreditLimitBasedOn.PartyWise.GetHashCode())
                    {
                        drParty = LANRERIADataSetUtility.GetPartyInfo(CurrentInput.PartyID, InfoCluster, m_iUtilityDataAccess);
                    }
                    else
                    {
                        drParty = GetPartyCreditLimitBrandWise(CurrentInput.PartyID, Guid.Empty, brandID);
                        if (drParty == null)
                        {
                            drParty = LANRERIADataSetUtility.GetPartyInfo(CurrentInput.PartyID, InfoCluster, m_iUtilityDataAccess);
                        }
                    }
                }
                else
                {
                    // Only the first row of the dated query is used, so its order decides which
                    // limit set applies.
                    drParty = dtSet.Tables[0].Rows[0];
                }
            }
            else
            {
                // Sub-party-level limits follow the same fallback chain. The brand-wise query
                // passes both IDs, and the final fallback is the sub-party's row in
                // BusinessPartnersSub.
                dtSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, (FCADBQueries.LANRERIAGetQuerySubType)1148,
                InfoCluster.CompanyInfo.Basic.DBName,
                    new object[] { CurrentInput.SubPartyID, CurrentInput.VoucherDate, brandID });
                if (LANRERIAValidateData.IsNotValidDataSet(dtSet))
                {
                    if (brandID == Guid.Empty || LANRERIAConvert.ToInt32(partyCreditRow["CreditLimitBasedOn"]) == LANRERIACreditLimitBasedOn.BillWise.GetHashCode())
                    {
                        drParty = LANRERIAApplicationMethod.GetRow(InfoCluster.BusinessPartnersSub, "ID", LANRERIAConvert.ToString(CurrentInput.SubPartyID));
                    }
                    else
                    {
                        drParty = GetPartyCreditLimitBrandWise(CurrentInput.PartyID, CurrentInput.SubPartyID, brandID);
                        if (drParty == null)
                        {
                            drParty = LANRERIAApplicationMethod.GetRow(InfoCluster.BusinessPartnersSub, "ID", LANRERIAConvert.ToString(CurrentInput.SubPartyID));
                        }
                    }
                }
                else
                {
                    drParty = dtSet.Tables[0].Rows[0];
                }
            }

            // With no limit row found, every limit stays 0, so each rule is disabled and the check
            // passes.
            if (drParty != null)
            {
                creditDays = LANRERIAConvert.ToInt32(drParty["CreditDays"]);
                creditGracePeriod = LANRERIAConvert.ToInt32(drParty["GracePeriod"]);
                creditLimit = LANRERIAConvert.ToDouble(drParty["CreditLimit"]);
                maxLimit = LANRERIAConvert.ToDouble(drParty["MaxCredit"]);
                message += "Credit Days = " + creditDays + "; ";
                message += "Grace Days = " + creditGracePeriod + "; ";
                message += "Credit Limit = " + creditLimit + "; ";
                message += "Max Limit = " + maxLimit + "; ";
            }
            
            // Example: ledgerBal 10000 with maxLimit 8000 gives ((10000 - 8000) / 8000) * 100 =
            // 25. The percentage is set before the early returns below, so it is reported even
            // when no rule runs.
            if (ledgerBal > maxLimit && maxLimit != 0)
            {
                creditLimitExceedPercentage = ((ledgerBal - maxLimit) / maxLimit) * 100;
            }
            // A negative consumption after the sign flip means the party is in credit, so no rule
            // is evaluated.
            if (partyLimit == LANRERIACreditLimitApply.Blank || partyLimit == LANRERIACreditLimitApply.NoLimits || ledgerBal < 0)
            {
                return false;
            }
            if (partyLimit == LANRERIACreditLimitApply.CreditDays || partyLimit == LANRERIACreditLimitApply.CreditLimit || partyLimit == LANRERIACreditLimitApply.MaximumLimit)
            {
                // The private evaluator receives !calledFromParty. For a party-level check
                // GetOutStandingDays therefore queries by PartyID, and for a sub-party check it
                // queries by SubPartyID.
                return IsPartyCreditLimitExceed(partyLimit, creditDays, creditGracePeriod, creditDaysExceed, showMessage,
                                                ledgerBal, creditLimit, creditLimitsExceed, maxLimit, !calledFromParty, osAmount);
            }
            else if (partyLimit == LANRERIACreditLimitApply.All)
            {
                // For All, the rules run in the order days, then limit, then maximum, and the
                // first block stops the chain. Earlier rules may already have shown warnings, so
                // several message boxes can appear for one check.
                if (IsPartyCreditLimitExceed(LANRERIACreditLimitApply.CreditDays, creditDays, creditGracePeriod, creditDaysExceed, showMessage,
                                                ledgerBal, creditLimit, creditLimitsExceed, maxLimit, !calledFromParty, osAmount))
                {
                    return true;
                }
                else if (IsPartyCreditLimitExceed(LANRERIACreditLimitApply.CreditLimit, creditDays, creditGracePeriod, creditDaysExceed, showMessage,
                                                ledgerBal, creditLimit, creditLimitsExceed, maxLimit, !calledFromParty, osAmount))
                {
                    return true;
                }
                else if (IsPartyCreditLimitExceed(LANRERIACreditLimitApply.MaximumLimit, creditDays, creditGracePeriod, creditDaysExceed, showMessage,
                                                ledgerBal, creditLimit, creditLimitsExceed, maxLimit, !calledFromParty, osAmount))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first row of the brand-wise limit query for the party, sub-party and brand,
        /// or null when the query returns nothing. Pass Guid.Empty as the sub-party for a
        /// party-level lookup.
        /// </summary>
        private DataRow GetPartyCreditLimitBrandWise(Guid partyID, Guid subPartyID, Guid brandID)
        {
            DataSet dtSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, (FCADBQueries.LANRERIAGetQuerySubType)1003,
            InfoCluster.CompanyInfo.Basic.DBName,
                    new object[] { partyID, subPartyID, brandID });
            if (LANRERIAValidateData.IsNotValidDataSet(dtSet))
            {
                return null;
            }
            return dtSet.Tables[0].Rows[0];
        }
        /// <summary>
        /// Refreshes the default ledgers and tax code when the division changes. Returns true only
        /// when a change was handled.
        /// </summary>
        public bool UpdateDataOnDivision()
        {
            LANRERIAItemTag objectType = this.InfoCluster.GetTagForObject(m_EntryType);
            // Both flags are reset at the start of every call, so after any call they describe
            // only that call.
            DocumentDataSet.UpdatePostingGL = false;
            DocumentDataSet.UpdateTaxCode = false;
            // Nothing is looked up when the division is unchanged, so repeat calls cost no
            // queries.
            if (PreviousInput.DivisionID != CurrentInput.DivisionID)
            {
                LANRERIALedger dtr = m_LANRERIADataRetrivals.GetDefaultLedger(objectType, CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, Guid.Empty, Guid.Empty, CurrentInput.GSTType, CurrentInput.ServiceInOutType);
                // On this path a missing default keeps the previous ledger, and UpdatePostingGL
                // becomes true only if at least one of the three lookups found a ledger. The
                // branch and godown versions reset to an empty ledger instead.
                if (dtr != null)
                {
                    DocumentDataSet.PostingLedger.CopyFrom(dtr);
                    DocumentDataSet.UpdatePostingGL = true;
                }
                // The inventory and COGS ledgers follow the company's GL setting mode.
                // IsReturnCase lets return-type entries resolve a separate default.
                dtr = m_LANRERIADataRetrivals.GetDefaultLedger(InfoCluster.CompanyDivisionSetup.Inventory.InventoryGLSetting, CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, Guid.Empty, Guid.Empty, CurrentInput.GSTType, LANRERIADefaultLedger.Inventory, m_LANRERIADataRetrivals.IsReturnCase(objectType.MenuButtonType));
                if (dtr != null)
                {
                    DocumentDataSet.InventoryLedger.CopyFrom(dtr);
                    DocumentDataSet.UpdatePostingGL = true;
                }
                dtr = m_LANRERIADataRetrivals.GetDefaultLedger(InfoCluster.CompanyDivisionSetup.Inventory.COGsGLSetting, CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, Guid.Empty, Guid.Empty, CurrentInput.GSTType, LANRERIADefaultLedger.COGS, m_LANRERIADataRetrivals.IsReturnCase(objectType.MenuButtonType));
                if (dtr != null)
                {
                    DocumentDataSet.COGsLedger.CopyFrom(dtr);
                    DocumentDataSet.UpdatePostingGL = true;
                }
                // The tax code is resolved from the full location, party, sub-party and state
                // context. When no tax ledger is found, the old TaxCode stays and UpdateTaxCode
                // stays false.
                LANRERIALedger ledger = m_LANRERIADataRetrivals.GetTaxCode(objectType.MenuButtonType,
                                        CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, CurrentInput.PartyID, CurrentInput.SubPartyID, CurrentInput.OnlineStateID, Guid.Empty,
                                        CurrentInput.VoucherDate, CurrentInput.ExciseType, false);
                if (ledger != null)
                {
                    DocumentDataSet.TaxCode = ledger.Ledger.name;
                    DocumentDataSet.TaxCodeID = LANRERIAConvert.ToGuid(ledger.Ledger.id);
                    DocumentDataSet.UpdateTaxCode = true;
                }
                // Recording the division marks it handled. Without this, every later call would
                // repeat the lookups.
                PreviousInput.DivisionID = CurrentInput.DivisionID;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Branch counterpart of UpdateDataOnDivision with the same lookups, but ledgers are always
        /// replaced.
        /// </summary>
        public bool UpdateDataOnBranch()
        {
            LANRERIAItemTag objectType = this.InfoCluster.GetTagForObject(m_EntryType);
            DocumentDataSet.UpdatePostingGL = false;
            DocumentDataSet.UpdateTaxCode = false;
            if (PreviousInput.BranchID != CurrentInput.BranchID)
            {
                LANRERIALedger dtr = m_LANRERIADataRetrivals.GetDefaultLedger(objectType, CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, Guid.Empty, Guid.Empty, CurrentInput.GSTType, CurrentInput.ServiceInOutType);
                if (dtr != null)
                {
                    DocumentDataSet.PostingLedger.CopyFrom(dtr);
                }
                else
                {
                    // A missing default becomes a new empty LANRERIALedger instance instead of
                    // keeping the previous branch's ledger.
                    DocumentDataSet.PostingLedger = new LANRERIALedger();
                }
                // UpdatePostingGL is set regardless of the lookup results, so the caller always
                // refreshes the posting fields after a branch change.
                DocumentDataSet.UpdatePostingGL = true;
                dtr = m_LANRERIADataRetrivals.GetDefaultLedger(InfoCluster.CompanyDivisionSetup.Inventory.InventoryGLSetting, CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, Guid.Empty, Guid.Empty, CurrentInput.GSTType, LANRERIADefaultLedger.Inventory, m_LANRERIADataRetrivals.IsReturnCase(objectType.MenuButtonType));
                if (dtr != null)
                {
                    DocumentDataSet.InventoryLedger.CopyFrom(dtr);
                }
                else
                {
                    DocumentDataSet.InventoryLedger = new LANRERIALedger();
                }
                DocumentDataSet.UpdatePostingGL = true;
                dtr = m_LANRERIADataRetrivals.GetDefaultLedger(InfoCluster.CompanyDivisionSetup.Inventory.COGsGLSetting, CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, Guid.Empty, Guid.Empty, CurrentInput.GSTType, LANRERIADefaultLedger.COGS, m_LANRERIADataRetrivals.IsReturnCase(objectType.MenuButtonType));
                if (dtr != null)
                {
                    DocumentDataSet.COGsLedger.CopyFrom(dtr);
                }
                else
                {
                    DocumentDataSet.COGsLedger = new LANRERIALedger();
                }

                DocumentDataSet.UpdatePostingGL = true;


                LANRERIALedger ledger = m_LANRERIADataRetrivals.GetTaxCode(objectType.MenuButtonType,
                                        CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, CurrentInput.PartyID, CurrentInput.SubPartyID, CurrentInput.OnlineStateID, Guid.Empty,
                                        CurrentInput.VoucherDate, CurrentInput.ExciseType, false);
                if (ledger != null)
                {
                    DocumentDataSet.TaxCode = ledger.Ledger.name;
                    DocumentDataSet.TaxCodeID = LANRERIAConvert.ToGuid(ledger.Ledger.id);
                    DocumentDataSet.UpdateTaxCode = true;
                }

                // Only BranchID is recorded. Division and godown changes are still tracked by
                // their own methods.
                PreviousInput.BranchID = CurrentInput.BranchID;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Godown counterpart of the branch update, including the same empty-ledger replacement.
        /// </summary>
        public bool UpdateDataOnGodown()
        {
            LANRERIAItemTag objectType = this.InfoCluster.GetTagForObject(m_EntryType);
            DocumentDataSet.UpdatePostingGL = false;
            DocumentDataSet.UpdateTaxCode = false;
            // When the posting-ledger-by-division setting is non-zero, godown changes are ignored.
            // The setting is read for the item tag's menu button type, not for m_EntryType.
            if (LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(objectType.MenuButtonType,LANRERIADocumentSetupType.PostingLedgerDivisionwise)) != 0)
            {
                // This early return does not record the godown, so the change is still detected if
                // the setting later becomes zero.
                return false;
            }
            if (PreviousInput.GodownID != CurrentInput.GodownID)
            {
                LANRERIALedger dtr = m_LANRERIADataRetrivals.GetDefaultLedger(objectType,
                    CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, Guid.Empty, Guid.Empty, CurrentInput.GSTType, CurrentInput.ServiceInOutType);
                if (dtr != null)
                {
                    DocumentDataSet.PostingLedger.CopyFrom(dtr);
                }
                else
                {
                    DocumentDataSet.PostingLedger = new LANRERIALedger();
                }
                DocumentDataSet.UpdatePostingGL = true;
                dtr = m_LANRERIADataRetrivals.GetDefaultLedger(InfoCluster.CompanyDivisionSetup.Inventory.InventoryGLSetting, CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, Guid.Empty, Guid.Empty, CurrentInput.GSTType, LANRERIADefaultLedger.Inventory, m_LANRERIADataRetrivals.IsReturnCase(objectType.MenuButtonType));
                if (dtr != null)
                {
                    DocumentDataSet.InventoryLedger.CopyFrom(dtr);
                }
                else
                {
                    DocumentDataSet.InventoryLedger = new LANRERIALedger();
                }
                DocumentDataSet.UpdatePostingGL = true;
                dtr = m_LANRERIADataRetrivals.GetDefaultLedger(InfoCluster.CompanyDivisionSetup.Inventory.COGsGLSetting, CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, Guid.Empty, Guid.Empty, CurrentInput.GSTType, LANRERIADefaultLedger.COGS, m_LANRERIADataRetrivals.IsReturnCase(objectType.MenuButtonType));
                if (dtr != null)
                {
                    DocumentDataSet.COGsLedger.CopyFrom(dtr);
                }
                else
                {
                    DocumentDataSet.COGsLedger = new LANRERIALedger();
                }
                DocumentDataSet.UpdatePostingGL = true;


                LANRERIALedger ledger = m_LANRERIADataRetrivals.GetTaxCode(objectType.MenuButtonType,
                                        CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, CurrentInput.PartyID, CurrentInput.SubPartyID, CurrentInput.OnlineStateID, Guid.Empty,
                                        CurrentInput.VoucherDate, CurrentInput.ExciseType, false);
                if (ledger != null)
                {
                    DocumentDataSet.TaxCode = ledger.Ledger.name;
                    DocumentDataSet.TaxCodeID = LANRERIAConvert.ToGuid(ledger.Ledger.id);
                    DocumentDataSet.UpdateTaxCode = true;
                }

                PreviousInput.GodownID = CurrentInput.GodownID;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Re-resolves only the tax code when the excise type changes; the ledgers are left alone.
        /// </summary>
        public bool UpdateDataOnExciseType()
        {
            LANRERIAItemTag objectType = this.InfoCluster.GetTagForObject(m_EntryType);
            DocumentDataSet.UpdateTaxCode = false;
            // The excise type is recorded even when no tax ledger is found, so an unresolved
            // lookup is not retried on the next call.
            if (PreviousInput.ExciseType != CurrentInput.ExciseType)
            {
                LANRERIALedger ledger = m_LANRERIADataRetrivals.GetTaxCode(objectType.MenuButtonType,
                                        CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, CurrentInput.PartyID, CurrentInput.SubPartyID, CurrentInput.OnlineStateID, Guid.Empty,
                                        CurrentInput.VoucherDate, CurrentInput.ExciseType, false);
                if (ledger != null)
                {
                    DocumentDataSet.TaxCode = ledger.Ledger.name;
                    DocumentDataSet.TaxCodeID = LANRERIAConvert.ToGuid(ledger.Ledger.id);
                    DocumentDataSet.UpdateTaxCode = true;
                }
                PreviousInput.ExciseType = CurrentInput.ExciseType;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Refreshes the conversion rate from the document currency to the company base currency
        /// for the voucher date.
        /// </summary>
        public bool UpdateDataOnCurrency()
        {
            // A date change alone also triggers a refresh, because the rate depends on the voucher
            // date. This is the only method that records VoucherDate in PreviousInput.
            if (PreviousInput.CurrencyID != CurrentInput.CurrencyID || PreviousInput.VoucherDate != CurrentInput.VoucherDate)
            {
                DocumentDataSet.ConversionRate = LANRERIAStaticDataAccessFunctions.GetCurrencyConversionRate(InfoCluster.CompanyInfo.Basic.DBName, CurrentInput.CurrencyID, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID, CurrentInput.VoucherDate, m_iUtilityDataAccess);
                PreviousInput.CurrencyID = CurrentInput.CurrencyID;
                PreviousInput.VoucherDate = CurrentInput.VoucherDate;
                return true;
            }
            return false;
        }
        /// <summary>
        /// True only when the billing setup contains the charge and maps its rate by party or by
        /// sub-party. Missing keys and other mapping modes return false.
        /// </summary>
        private bool IsPartyWiseMapping(LANRERIAMiscCharges charges, Dictionary<LANRERIAMiscCharges, LANRERIABillingSetupRow> DicBillSetup)
        {
            
            if (DicBillSetup.ContainsKey(charges))
            {
                if (DicBillSetup[charges].RateMappingOn == LANRERIABillSetupRateMapping.PartyWise
                    || DicBillSetup[charges].RateMappingOn == LANRERIABillSetupRateMapping.SubPartywise)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Refreshes everything derived from the party when the party changes: balance, tax code,
        /// address, salesman, agent, extra fields, credit days, tax numbers, transport and
        /// party-wise rates. It returns false when there is no party, no voucher date, or no
        /// change.
        /// </summary>
        public bool UpdateDataOnParty()
        {
            DataRow dr = null;
            LANRERIALedger taxLedger = null;
            // Only UpdateTaxCode is reset here; UpdatePostingGL keeps the value from an earlier
            // call.
            DocumentDataSet.UpdateTaxCode = false;
            LANRERIAItemTag objectType = this.InfoCluster.GetTagForObject(m_EntryType);
            // A DBMinimumDate voucher date means no date has been entered yet. Because the balance
            // and rates depend on the date, the update waits.
            if (CurrentInput.PartyID == Guid.Empty || CurrentInput.VoucherDate == LANRERIAConvert.DBMinimumDate)
            {
                return false;
            }
            if (PreviousInput.PartyID != CurrentInput.PartyID)
            {
                DocumentDataSet.PartyBalance = m_LANRERIADataRetrivals.GetLedgerBalance(GetBalanceType.PartyOS, CurrentInput.PartyID,
                    "", "", CurrentInput.VoucherDate, CurrentInput.VoucherID, "",
                    BalanceDisplayMode.OnlyLastVoucher);
                dr = LANRERIADataSetUtility.GetPartyInfo(CurrentInput.PartyID, InfoCluster, m_iUtilityDataAccess);

                // If the party row is missing, the document fields keep their old values but the
                // party is still recorded as handled.
                if (dr != null)
                {
                    // SubParty 0 means the party is used directly. A party with sub-parties gets
                    // its tax code, address and distance from UpdateDataOnSubParty.
                    if (LANRERIAConvert.ToInt32(dr["SubParty"]) == 0)
                    {
                        taxLedger = m_LANRERIADataRetrivals.GetTaxCode(objectType.MenuButtonType,
                                                CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, CurrentInput.PartyID, Guid.Empty, CurrentInput.OnlineStateID, Guid.Empty,
                                                CurrentInput.VoucherDate, CurrentInput.ExciseType, false);
                        if (taxLedger != null)
                        {
                            DocumentDataSet.TaxCode = taxLedger.Ledger.name;
                            DocumentDataSet.TaxCodeID = LANRERIAConvert.ToGuid(taxLedger.Ledger.id);
                            DocumentDataSet.UpdateTaxCode = true;
                        }
                    }
                    // Defaults come from the party row. The brand mapping below may override
                    // either of them.
                    Guid SalesmanId = LANRERIAConvert.ToGuid(dr["SalesmanID"]);
                    Guid AgentId = LANRERIAConvert.ToGuid(dr["AgentID"]);
                    if (LANRERIAConvert.ToInt32(dr["SubParty"]) == 0)
                    {
                        // The three address lines are joined with no separator. Example: Address1
                        // "A", city "C", state "S", PIN "P" and country "N" produce "A", then "C",
                        // then "S - P", then "N" on separate lines.
                        DocumentDataSet.Address = LANRERIAConvert.ToString(dr["Address1"]) + LANRERIAConvert.ToString(dr["Address2"]) + LANRERIAConvert.ToString(dr["Address3"]);
                        if (LANRERIAValidateData.IsValidString(dr["CityName"]))
                        {
                            DocumentDataSet.Address += Environment.NewLine + LANRERIAConvert.ToString(dr["CityName"]);
                        }
                        if (LANRERIAValidateData.IsValidString(dr["StateName"]))
                        {
                            DocumentDataSet.Address += Environment.NewLine + LANRERIAConvert.ToString(dr["StateName"]);
                        }
                        if (LANRERIAValidateData.IsValidString(dr["PIN"]))
                        {
                            DocumentDataSet.Address += " - " + LANRERIAConvert.ToString(dr["PIN"]);
                        }
                        if (LANRERIAValidateData.IsValidString(dr["CountryName"]))
                        {
                            DocumentDataSet.Address += Environment.NewLine + LANRERIAConvert.ToString(dr["CountryName"]);
                        }
                        DocumentDataSet.Distance = LANRERIAConvert.ToDouble(dr["Distance"]);
                    }

                    // The same brand-wise condition as the credit check, plus a chosen brand. It
                    // decides whether the party's brand salesman mapping replaces the defaults.
                    if (InfoCluster.CompanyDivisionSetup.Inventory.BrandWiseDocument == LANRERIAYesNo.Yes && InfoCluster.DocumentSetup.GetValue(m_EntryType, LANRERIADocumentSetupType.IsBrandWiesRateInDocument) == "1" && CurrentInput.BrandID != Guid.Empty)
                    {
                        DataSet dsSalesMtf = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_947_CompanyDivisionsetup,
                            InfoCluster.CompanyInfo.Basic.DBName,
                            new object[] { string.Concat(" Select SalesmanAgent, SalesmanID  From MstBPBrandSalesmanMapping "
                                    , " Where PartyID = '" , CurrentInput.PartyID , "' "
                                    , " And BrandID = '" , CurrentInput.BrandID , "' ") });
                        if (!LANRERIAValidateData.IsNotValidDataSet(dsSalesMtf))
                        {
                            foreach (DataRow drow in dsSalesMtf.Tables[0].Rows)
                            {
                                // Each row is either a salesman or an agent. With several rows of
                                // the same kind, the last one overwrites the earlier ones.
                                if (LANRERIAConvert.ToInt32(drow["SalesmanAgent"]) == (int)LANRERIASalesmanAgent.Salesman)
                                {
                                    SalesmanId = LANRERIAConvert.ToGuid(drow["SalesmanID"]);
                                }
                                else
                                {
                                    AgentId = LANRERIAConvert.ToGuid(drow["SalesmanID"]);
                                }
                            }
                        }
                    }
                    DocumentDataSet.SalesmanID = SalesmanId;
                    DocumentDataSet.AgentID = AgentId;

                    DocumentDataSet.Extin1 = LANRERIAConvert.ToString(dr["Extin1"]);
                    DocumentDataSet.Extin2 = LANRERIAConvert.ToString(dr["Extin2"]);
                    DocumentDataSet.Extin3 = LANRERIAConvert.ToString(dr["Extin3"]);
                    DocumentDataSet.Extin4 = LANRERIAConvert.ToString(dr["Extin4"]);
                    DocumentDataSet.Extin5 = LANRERIAConvert.ToString(dr["Extin5"]);
                    DocumentDataSet.Extin6 = LANRERIAConvert.ToString(dr["Extin6"]);
                    DocumentDataSet.Extin7 = LANRERIAConvert.ToString(dr["Extin7"]);
                    DocumentDataSet.Extin8 = LANRERIAConvert.ToString(dr["Extin8"]);
                    DocumentDataSet.Extin9 = LANRERIAConvert.ToString(dr["Extin9"]);
                    DocumentDataSet.Extin10 = LANRERIAConvert.ToString(dr["Extin10"]);
                    LANRERIACreditLimitBasedOn partyCreditLimitBasedOn = (LANRERIACreditLimitBasedOn)LANRERIAConvert.ToInt32(dr["CreditLimitBasedOn"]);
                    // Credit days come from the party row for party-wise parties, or from the
                    // brand-wise limit row for brand-wise parties. For any other mode
                    // DocumentDataSet.CreditDays keeps its previous value.
                    if (partyCreditLimitBasedOn == LANRERIACreditLimitBasedOn.PartyWise)
                    {
                        DocumentDataSet.CreditDays = LANRERIAConvert.ToInt32(dr["CreditDays"]);
                    }
                    else if (partyCreditLimitBasedOn == LANRERIACreditLimitBasedOn.BrandWise)
                    {
                        // The value is cleared first so a brand with no limit row shows 0 instead
                        // of the previous party's days.
                        DocumentDataSet.CreditDays = 0;
                        DataSet dtSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, (FCADBQueries.LANRERIAGetQuerySubType)1003,
                        InfoCluster.CompanyInfo.Basic.DBName,
                            new object[] { CurrentInput.PartyID, Guid.Empty, CurrentInput.BrandID });
                        if (!LANRERIAValidateData.IsNotValidDataSet(dtSet))
                        {
                            DocumentDataSet.CreditDays = LANRERIAConvert.ToInt32(dtSet.Tables[0].Rows[0]["CreditDays"]);
                        }
                    }
                    DocumentDataSet.CreditDaysBasedOn = (LANRERIACreditDaysBasedOn)LANRERIAConvert.ToInt32(dr["CreditDaysBasedOn"]);
                    DocumentDataSet.TINNo = LANRERIAConvert.ToString(dr["TINNo"]);
                    DocumentDataSet.CSTNo = LANRERIAConvert.ToString(dr["CSTNo"]);
                    DocumentDataSet.GSTNo = LANRERIAConvert.ToString(dr["GSTIN"]);
                    DocumentDataSet.GSTEffectiveFrom = LANRERIAConvert.ToDateTime(dr["GSTEffectiveFrom"]);
                    DocumentDataSet.TransporterName = LANRERIAConvert.ToString(dr["TransporterName"]);
                    DocumentDataSet.TransporterID = LANRERIAConvert.ToGuid(dr["TransporterID"]);
                    DocumentDataSet.Destination = LANRERIAConvert.ToString(dr["CityName"]);
                    // Runs while CurrentInput.SubPartyID still holds its earlier value, because
                    // the sub-party is cleared only after this call.
                    UpdatePartySubPartywiseRate();
                }
                // Recording the party and clearing the sub-party in both inputs forces the
                // sub-party to be chosen again. The next UpdateDataOnSubParty then sees a change
                // against Guid.Empty.
                PreviousInput.PartyID = CurrentInput.PartyID;
                PreviousInput.SubPartyID = Guid.Empty;
                CurrentInput.SubPartyID = Guid.Empty;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Loads party-wise or sub-party-wise misc charges and discounts from the rate register. It
        /// touches only the fields whose billing setup maps rates by party or by sub-party.
        /// </summary>
        void UpdatePartySubPartywiseRate()
        {
            DataRow partyCreditRow = LANRERIADataSetUtility.GetPartyInfo(CurrentInput.PartyID, InfoCluster, m_iUtilityDataAccess);
            // The billing setup for this entry type decides which fields are party-driven. If it
            // is null or empty, nothing changes.
            Dictionary<LANRERIAMiscCharges, LANRERIABillingSetupRow> dicResults = m_LANRERIADataRetrivals.SetApplicableBillingSetupAsperMode(m_EntryType);
            if (dicResults != null && dicResults.Count > 0)
            {
                // Maps the rate type to the register whose rates are read. Sales and purchase
                // invoices and packing slips use their own registers, and every other type falls
                // back to the price list.
                LANRERIAMenuMaster entryType = LANRERIAConvert.GetRateType(m_EntryType);

                LANRERIAItemTag objectType = this.InfoCluster.GetTagForObject(m_EntryType);
                LANRERIAMenuMaster lanreriaMenuMaster = LANRERIAMenuMaster.None;
                if (entryType == LANRERIAMenuMaster.Sales_Invoice)
                {
                    lanreriaMenuMaster = LANRERIAMenuMaster.Sales_Invoice_Register;
                }
                else if (entryType == LANRERIAMenuMaster.Purchase_Invoice)
                {
                    lanreriaMenuMaster = LANRERIAMenuMaster.Purchase_Invoice_Register;
                }
                else if (entryType == LANRERIAMenuMaster.CaltaNiaV2_PackingSlip)
                {
                    lanreriaMenuMaster = LANRERIAMenuMaster.CaltaNiaV2_PackingSlipLedger;
                }
                else
                {
                    lanreriaMenuMaster = LANRERIAMenuMaster.Price_List;
                }
                object[] parm = null;
                // The register is passed as its enum integer value, along with the voucher date,
                // party, branch, the party's price category and the current sub-party.
                parm = new object[] { lanreriaMenuMaster.GetHashCode(), CurrentInput.VoucherDate, CurrentInput.PartyID, CurrentInput.BranchID, LANRERIAConvert.ToGuid(partyCreditRow["PriceCategoryID"]), CurrentInput.SubPartyID };
                DataSet results = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, (FCADBQueries.LANRERIAGetQuerySubType)914,
        InfoCluster.CompanyInfo.Basic.DBName,
        parm);
                // Every mapped field is zeroed first, so when the rate query finds no row, the
                // previous party's charges do not carry over.
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges1, dicResults))
                {
                    DocumentDataSet.Misc[0] = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges2, dicResults))
                {
                    DocumentDataSet.Misc[1] = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges3, dicResults))
                {
                    DocumentDataSet.Misc[2] = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges4, dicResults))
                {
                    DocumentDataSet.Misc[3] = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges5, dicResults))
                {
                    DocumentDataSet.Misc[4] = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges6, dicResults))
                {
                    DocumentDataSet.Misc[5] = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges7, dicResults))
                {
                    DocumentDataSet.Misc[6] = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges8, dicResults))
                {
                    DocumentDataSet.Misc[7] = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges9, dicResults))
                {
                    DocumentDataSet.Misc[8] = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges10, dicResults))
                {
                    DocumentDataSet.Misc[9] = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Discount1, dicResults))
                {
                    DocumentDataSet.Discount1 = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.Discount2, dicResults))
                {
                    DocumentDataSet.Discount2 = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.PromotionDiscount1, dicResults))
                {
                    DocumentDataSet.PromotionDiscount1 = 0;
                }
                if (IsPartyWiseMapping(LANRERIAMiscCharges.CardDiscount, dicResults))
                {
                    DocumentDataSet.CardDiscount = 0;
                }
                // Values are copied only when the rate query returned rows; otherwise the zeros
                // set above remain.
                if (!LANRERIAValidateData.IsNotValidDataSet(results))
                {
                    DataRow dr = null;
                    // Row selection: with no party the first row is used. Otherwise the row whose
                    // PartyID matches is used, and when none matches the last row is used, because
                    // dr keeps the final row of the loop. Example: rows X, Y, Z with a match on Y
                    // give Y, and no match gives Z.
                    foreach (DataRow drP in results.Tables[0].Rows)
                    {
                        dr = drP;
                        if (CurrentInput.PartyID == Guid.Empty)
                        {
                            break;
                        }
                        if (LANRERIAConvert.ToGuid(drP["PartyID"]) == CurrentInput.PartyID)
                        {
                            break;
                        }
                    }
                    // Misc indexes 0 to 9 correspond to Charges1 to Charges10 and to the columns
                    // Misc1 to Misc10.
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges1, dicResults))
                    {
                        DocumentDataSet.Misc[0] = LANRERIAConvert.ToDouble(dr["Misc1"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges2, dicResults))
                    {
                        DocumentDataSet.Misc[1] = LANRERIAConvert.ToDouble(dr["Misc2"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges3, dicResults))
                    {
                        DocumentDataSet.Misc[2] = LANRERIAConvert.ToDouble(dr["Misc3"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges4, dicResults))
                    {
                        DocumentDataSet.Misc[3] = LANRERIAConvert.ToDouble(dr["Misc4"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges5, dicResults))
                    {
                        DocumentDataSet.Misc[4] = LANRERIAConvert.ToDouble(dr["Misc5"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges6, dicResults))
                    {
                        DocumentDataSet.Misc[5] = LANRERIAConvert.ToDouble(dr["Misc6"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges7, dicResults))
                    {
                        DocumentDataSet.Misc[6] = LANRERIAConvert.ToDouble(dr["Misc7"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges8, dicResults))
                    {
                        DocumentDataSet.Misc[7] = LANRERIAConvert.ToDouble(dr["Misc8"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges9, dicResults))
                    {
                        DocumentDataSet.Misc[8] = LANRERIAConvert.ToDouble(dr["Misc9"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Charges10, dicResults))
                    {
                        DocumentDataSet.Misc[9] = LANRERIAConvert.ToDouble(dr["Misc10"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Discount1, dicResults))
                    {
                        DocumentDataSet.Discount1 = LANRERIAConvert.ToDouble(dr["Disc1"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.Discount2, dicResults))
                    {
                        DocumentDataSet.Discount2 = LANRERIAConvert.ToDouble(dr["Disc2"]);
                    }
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.PromotionDiscount1, dicResults))
                    {
                        DocumentDataSet.PromotionDiscount1 = LANRERIAConvert.ToDouble(dr["PromDisc1"]);
                    }
                    // Card discount is read from the PromDisc2 column.
                    if (IsPartyWiseMapping(LANRERIAMiscCharges.CardDiscount, dicResults))
                    {
                        DocumentDataSet.CardDiscount = LANRERIAConvert.ToDouble(dr["PromDisc2"]);
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes sub-party-derived fields. It returns false when no sub-party is chosen or when
        /// the sub-party was already handled.
        /// </summary>
        public bool UpdateDataOnSubParty()
        {
            DocumentDataSet.UpdateTaxCode = false;
            if (CurrentInput.SubPartyID == Guid.Empty || CurrentInput.SubPartyID == PreviousInput.SubPartyID)
            {
                return false;
            }
            DataRow dr = null;
            // The balance is read for the sub-party, parallel to the party balance in
            // UpdateDataOnParty.
            DocumentDataSet.SubPartyBalance = m_LANRERIADataRetrivals.GetLedgerBalance(GetBalanceType.SubPartyOS, CurrentInput.SubPartyID,
                    "", "", CurrentInput.VoucherDate, CurrentInput.VoucherID, "",
                    BalanceDisplayMode.OnlyLastVoucher);
            // The sub-party row comes from the in-memory BusinessPartnersSub table, not from a
            // query.
            dr = LANRERIAApplicationMethod.GetRow(InfoCluster.BusinessPartnersSub, "ID", LANRERIAConvert.ToString(CurrentInput.SubPartyID));
            if (dr != null)
            {
                // The address is built with the same joining rules as the party address and
                // replaces whatever the party step wrote.
                DocumentDataSet.Address = LANRERIAConvert.ToString(dr["Address1"]) + LANRERIAConvert.ToString(dr["Address2"]) + LANRERIAConvert.ToString(dr["Address3"]);
                if (LANRERIAValidateData.IsValidString(dr["CityName"]))
                {
                    DocumentDataSet.Address += Environment.NewLine + LANRERIAConvert.ToString(dr["CityName"]);
                }
                if (LANRERIAValidateData.IsValidString(dr["StateName"]))
                {
                    DocumentDataSet.Address += Environment.NewLine + LANRERIAConvert.ToString(dr["StateName"]);
                }
                if (LANRERIAValidateData.IsValidString(dr["PIN"]))
                {
                    DocumentDataSet.Address += " - " + LANRERIAConvert.ToString(dr["PIN"]);
                }
                if (LANRERIAValidateData.IsValidString(dr["CountryName"]))
                {
                    DocumentDataSet.Address += Environment.NewLine + LANRERIAConvert.ToString(dr["CountryName"]);
                }
                // Bill-wise sub-parties take credit days from their own row. The
                // bill-wise-and-brand-wise mode reads the brand-wise limit row for the party,
                // sub-party and brand. Other modes leave the days unchanged.
                LANRERIACreditLimitBasedOn partyCreditLimitBasedOn = (LANRERIACreditLimitBasedOn)LANRERIAConvert.ToInt32(dr["CreditLimitBasedOn"]);
                if (partyCreditLimitBasedOn == LANRERIACreditLimitBasedOn.BillWise)
                {
                    DocumentDataSet.CreditDays = LANRERIAConvert.ToInt32(dr["CreditDays"]);
                }
                else if (partyCreditLimitBasedOn == LANRERIACreditLimitBasedOn.BillWIse_BrandWise)
                {
                    DocumentDataSet.CreditDays = 0;
                    DataSet dtSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, (FCADBQueries.LANRERIAGetQuerySubType)1003,
                    InfoCluster.CompanyInfo.Basic.DBName,
                        new object[] { CurrentInput.PartyID, CurrentInput.SubPartyID, CurrentInput.BrandID });
                    if (!LANRERIAValidateData.IsNotValidDataSet(dtSet))
                    {
                        DocumentDataSet.CreditDays = LANRERIAConvert.ToInt32(dtSet.Tables[0].Rows[0]["CreditDays"]);
                    }
                }
                DocumentDataSet.Distance = LANRERIAConvert.ToDouble(dr["Distance"]);
                // Only SalesmanID is overwritten from the sub-party row. AgentID keeps the value
                // that the party step or the brand mapping set.
                DocumentDataSet.SalesmanID = LANRERIAConvert.ToGuid(dr["SalesmanID"]);
                DocumentDataSet.TransporterName = LANRERIAConvert.ToString(dr["TransporterName"]);
                DocumentDataSet.TransporterID = LANRERIAConvert.ToGuid(dr["TransporterID"]);
                DocumentDataSet.Destination = LANRERIAConvert.ToString(dr["CityName"]);
                DocumentDataSet.GSTNo = LANRERIAConvert.ToString(dr["GSTIN"]);
                DocumentDataSet.GSTEffectiveFrom = LANRERIAConvert.ToDateTime(dr["GSTEffectiveFrom"]);

                UpdatePartySubPartywiseRate();
            }

            // Runs even when the sub-party row was not found, so the brand mapping can still set
            // the salesman and agent.
            if (InfoCluster.CompanyDivisionSetup.Inventory.BrandWiseDocument == LANRERIAYesNo.Yes && InfoCluster.DocumentSetup.GetValue(m_EntryType, LANRERIADocumentSetupType.IsBrandWiesRateInDocument) == "1" && CurrentInput.BrandID != Guid.Empty)
            {
                // The sub-party ID is matched against the mapping's PartyID column, so sub-parties
                // have their own brand salesman rows.
                DataSet dsSalesMtf = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonRetrivals, FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_947_CompanyDivisionsetup,
                    InfoCluster.CompanyInfo.Basic.DBName,
                    new object[] { string.Concat(" Select SalesmanAgent, SalesmanID  From MstBPBrandSalesmanMapping "
                        , " Where PartyID = '", CurrentInput.SubPartyID , "' "
                        , " And BrandID = '", CurrentInput.BrandID , "' ") });
                if (!LANRERIAValidateData.IsNotValidDataSet(dsSalesMtf))
                {
                    foreach (DataRow drow in dsSalesMtf.Tables[0].Rows)
                    {
                        if (LANRERIAConvert.ToInt32(drow["SalesmanAgent"]) == (int)LANRERIASalesmanAgent.Salesman)
                        {
                            DocumentDataSet.SalesmanID = LANRERIAConvert.ToGuid(drow["SalesmanID"]);
                        }
                        else
                        {
                            DocumentDataSet.AgentID = LANRERIAConvert.ToGuid(drow["SalesmanID"]);
                        }
                    }
                }
            }

            {
                // The tax code is refreshed even when the sub-party record was not found.
                LANRERIAItemTag objectType = this.InfoCluster.GetTagForObject(m_EntryType);
                // Uses both the party and the sub-party, unlike the party step, which passes
                // Guid.Empty for the sub-party.
                LANRERIALedger ledger = m_LANRERIADataRetrivals.GetTaxCode(objectType.MenuButtonType,
                                        CurrentInput.DivisionID, CurrentInput.BranchID, CurrentInput.GodownID, CurrentInput.PartyID, CurrentInput.SubPartyID, CurrentInput.OnlineStateID, Guid.Empty,
                                        CurrentInput.VoucherDate, CurrentInput.ExciseType, false);
                if (ledger != null)
                {
                    DocumentDataSet.TaxCode = ledger.Ledger.name;
                    DocumentDataSet.TaxCodeID = LANRERIAConvert.ToGuid(ledger.Ledger.id);
                    DocumentDataSet.UpdateTaxCode = true;
                }
            }
            // Recorded unconditionally, so a sub-party whose row was missing is not retried until
            // the selection changes.
            PreviousInput.SubPartyID = CurrentInput.SubPartyID;
            return true;
        }
    }
}
