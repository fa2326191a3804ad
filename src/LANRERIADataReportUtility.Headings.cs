/*
 * Builds the text printed around a data report and, separately, the dataset behind overdue demand
 * letters. ReportHeading is the entry point for the text: it sets m_ReportHeading from the catalog
 * row and date parameters, then fills m_ReportDetailString through ReportDetailString, and ends by
 * calling ReportPrintExtraInfo for m_ReportPrintExtraInfoString. A single ReportHeading call
 * therefore refreshes all three fields. GetRE_LetterDataset is static and independent of them: it
 * runs three queries for the given branches and merges the results into one letter table. The
 * remaining helpers decide how filter parameters appear in the detail line, expand hierarchy
 * filters into their children, and report whether a parent material filter is in select-option
 * mode.
 */
#region Using Directives

using System;
using System.Data;
using System.Text;
using System.Collections.Generic;

using CaltaNiaUtility;
#endregion

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        #region Functions - Print-Report Extra Info

        /// <summary>
        /// Rebuilds the print footer from the catalog row's PrintUserName and PrintDateTime flags,
        /// using the logged-in user's full name from m_InfoCluster and the ViewType parameter.
        /// </summary>
        private void ReportPrintExtraInfo(Guid ReportID, DataSet dsDataReportObjectWiseReportName, LANRERIADataReportParameters reportParameters)
        {
            // Cleared first, so a report with no matching catalog row, or with both flags off,
            // ends up with an empty footer and not the previous report's text.
            m_ReportPrintExtraInfoString = string.Empty;
            // The catalog is filtered on the ID column with the Guid's string form, and only the
            // first matching row is read.
            DataRow[] drReportCatalog = dsDataReportObjectWiseReportName.Tables[0].Select("ID='" + ReportID + "'");

            if (drReportCatalog.Length != 0)
            {
                if (LANRERIAConvert.ToBoolean(drReportCatalog[0]["PrintUserName"]))
                {
                    m_ReportPrintExtraInfoString += "User Name - " + m_InfoCluster.UserInfo.Basic.FullName;
                }

                if (LANRERIAConvert.ToBoolean(drReportCatalog[0]["PrintDateTime"]))
                {
                    // ViewType is optional: a null lookup only drops the view name, and the
                    // timestamp below is still added.
                    LANRERIADataReportParameterInfo reportParamInfo = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ViewType);  

                    if (!(reportParamInfo == null))
                    {
                        m_ReportPrintExtraInfoString += "View Name - " + reportParamInfo.ValueDescription;
                    }

                    // The timestamp is added whenever PrintDateTime is set, in day-first order,
                    // for example " (<day>/<month>/<year> <hh>:<mm>:<ss>)" after the view name.
                    m_ReportPrintExtraInfoString += " (" + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + ")";
                }
            }
        }
        #endregion Functions - Print-Report Extra Info

        #region Functions - Report Heading

        /// <summary>
        /// Composes the heading from the menu, the catalog Heading column and whichever date
        /// parameters are visible, then refreshes the detail and footer strings.
        /// </summary>
        private void ReportHeading(LANRERIAMenuMaster menuMaster, Guid ReportID, DataSet dsDataReportObjectWiseReportName, LANRERIADataReportParameters reportParameters)
        {
            // Both dates are read and converted even when their controls are hidden, but they are
            // only used in the heading when the matching visibility flag below is true.
            string fromDateStr = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.BaseAsOnFromDate);
            string toDateStr = reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.AsOnToDate);

            DateTime fromDate = LANRERIAConvert.ToDateTimeFromString(fromDateStr);
            DateTime toDate = LANRERIAConvert.ToDateTimeFromString(toDateStr);//To'Date

            bool bBaseDateControl = reportParameters.GetParamVisibility(LANRERIADataReportParameterNameEnum.BaseAsOnFromDate);
            bool bAsOnToDateControl = reportParameters.GetParamVisibility(LANRERIADataReportParameterNameEnum.AsOnToDate);

            // The KarigarID parameter is only read in the KarigarIssueReceipt branch, where its
            // ValueDescription names the party in the heading.
            LANRERIADataReportParameterInfo reportParamInfo = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.KarigarID);

            // A ReportType of 0 gives an issue heading, and any other value gives a receipt
            // heading.
            int reportType = LANRERIAConvert.ToInt32(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.ReportType));//For'Issue or Receipt

            // When no catalog row matches, m_ReportHeading is not assigned here and keeps its
            // earlier value, while the detail and footer strings are still rebuilt below.
            DataRow[] drReportCatalog = dsDataReportObjectWiseReportName.Tables[0].Select("ID='" + ReportID + "'");
            if (drReportCatalog.Length != 0)
            {
                if (menuMaster == LANRERIAMenuMaster.KarigarIssueReceipt)
                {
                    if (reportType == 0)
                    {
                        m_ReportHeading = "Issue To ";
                    }
                    else
                    {
                        m_ReportHeading = "Received From ";
                    }
                    // For example, a ReportType of 1 and a karigar described as "K1" give
                    // "Received From K1".
                    m_ReportHeading += reportParamInfo.ValueDescription;

                }
                else
                {
                    // Every other menu takes its heading text from the resource lookup, keyed by
                    // the catalog row's Heading value.
                    m_ReportHeading = LANRERIAResourceUtility.GetStringValue("None", LANRERIAConvert.ToString(drReportCatalog[0]["Heading"]), "ReportHeading");
                }

                // With both date controls visible the suffix is a range, " From <from> To <to>".
                // With only one visible it is " As On " plus that date. With neither visible, no
                // date is added.
                if (bBaseDateControl && bAsOnToDateControl != false)
                {
                    m_ReportHeading += " From " + LANRERIAConvert.ToDateString(fromDate) + " To " + LANRERIAConvert.ToDateString(toDate);
                }
                else if (bBaseDateControl)
                {
                    m_ReportHeading += " As On " + LANRERIAConvert.ToDateString(fromDate);
                }
                else if (bAsOnToDateControl)
                {
                    m_ReportHeading += " As On " + LANRERIAConvert.ToDateString(toDate);
                }
            }

            // Runs after the heading is set and does not depend on it; the footer is built last,
            // and it resets its own field.
            m_ReportDetailString = ReportDetailString(reportParameters);

            ReportPrintExtraInfo(ReportID, dsDataReportObjectWiseReportName, reportParameters);
        }

        /// <summary>
        /// Returns one table of letter rows for overdue installments in the given branches as of
        /// dtAsOn. It first adds a row of letter type None for every overdue installment. It then
        /// adds rows carrying the highest demand-letter level that each booking qualifies for.
        /// </summary>
        public static DataSet GetRE_LetterDataset(LANRERIAInfoCluster infoCluster, IFCAUtilityDataAccess utilityDataAccess, List<string> lstbranchIDs, DateTime dtAsOn)
        {
            // Invalid input returns null, not an empty dataset, so callers must check for null
            // before reading Tables[0].
            if (infoCluster == null || utilityDataAccess == null || lstbranchIDs == null || lstbranchIDs.Count <= 0 || dtAsOn == LANRERIAConvert.DBMinimumDate)
            {
                return null;
            }

            // Both passes below fill this same schema, so any column added here has to be set in
            // both row-building loops.
            DataSet dsLetterList = new DataSet();

            dsLetterList.Tables.Add();
            dsLetterList.Tables[0].Columns.Add("ID", typeof(Guid));
            dsLetterList.Tables[0].Columns.Add("BranchName", typeof(String));
            dsLetterList.Tables[0].Columns.Add("BranchID", typeof(Guid));

            dsLetterList.Tables[0].Columns.Add("BookingNo", typeof(string));
            dsLetterList.Tables[0].Columns.Add("BookingDate", typeof(DateTime));
            dsLetterList.Tables[0].Columns.Add("BookingID", typeof(Guid));

            dsLetterList.Tables[0].Columns.Add("PartyName", typeof(String));
            dsLetterList.Tables[0].Columns.Add("PartyID", typeof(Guid));

            dsLetterList.Tables[0].Columns.Add("MainLetterType", typeof(string));
            dsLetterList.Tables[0].Columns.Add("MainLetterTypeValue", typeof(int));
            dsLetterList.Tables[0].Columns.Add("FormatID", typeof(Guid));

            dsLetterList.Tables[0].Columns.Add("SubLetterType", typeof(string));
            dsLetterList.Tables[0].Columns.Add("SubLetterTypeValue", typeof(int));
            //Installment
            dsLetterList.Tables[0].Columns.Add("ChargeTypeName", typeof(String));
            dsLetterList.Tables[0].Columns.Add("ChargeTypeID", typeof(Guid));

            dsLetterList.Tables[0].Columns.Add("InstNo", typeof(Int32));
            dsLetterList.Tables[0].Columns.Add("SchduleAmount", typeof(float));
            //Pending Amount(EMI)
            dsLetterList.Tables[0].Columns.Add("PendingAmount", typeof(float));
            dsLetterList.Tables[0].Columns.Add("DueOn", typeof(DateTime));

            string queryFilter = string.Empty;
            string query = string.Empty;
            string[] queryParams = null;

            List<string> inParameterList = new List<string>();
            string strbranchIDs = string.Empty;
            // Joins the branch IDs into one comma-separated string; the guard above ensures at
            // least one ID, so removing the last character only drops the trailing comma.
            foreach (string branchID in lstbranchIDs)
            {
                strbranchIDs += branchID + ",";
            }
            strbranchIDs = strbranchIDs.Remove(strbranchIDs.Length - 1);
            int bindCount = 0;

            // GetHashCode on these enums gives their numeric values, so bookings in the New and
            // InComplete statuses are left out.
            queryFilter += " And REEtBooking.Status NOT IN(" + LANRERIADocumentStatus.New.GetHashCode() + ", " + LANRERIADocumentStatus.InComplete.GetHashCode() + ") ";
            // CommaSeperatedIDs builds the IN-list placeholder at binding position bindCount, and
            // the joined ID string is passed separately through inParameterList.
            queryFilter += " And REEtBooking.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(strbranchIDs, bindCount) + ") ";
            inParameterList.Add(strbranchIDs);
            bindCount++;
            // The query template is filled with the filter text and the as-on date, which decides
            // which installments count as overdue.
            query = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.UTL_Query, FCADBQueries.LANRERIAGetQuerySubType.UTL_Query_LetterReport_SelectOverDueList_Not_Parameterised, ref queryParams, new object[] { queryFilter, dtAsOn });
            //All
            DataSet dsAllOverDueData = utilityDataAccess.GetData(query, infoCluster.CompanyInfo.Basic.DBName, inParameterList.ToArray());
            //Installment
            if (!LANRERIAValidateData.IsNotValidDataSet(dsAllOverDueData))
            {
                // First pass: each overdue row is copied as a None letter using the booking's
                // DefaultFormat, and PendingAmount is taken directly from the query.
                foreach (DataRow drInfo in dsAllOverDueData.Tables[0].Rows)
                {
                    Guid bookingID = LANRERIAConvert.ToGuid(drInfo["BookingID"]);

                    DataRow drLetter;
                    drLetter = dsLetterList.Tables[0].NewRow();
                    drLetter["ID"] = Guid.NewGuid();
                    drLetter["BranchName"] = drInfo["BranchName"];
                    drLetter["BranchID"] = drInfo["BranchID"];
                    drLetter["BookingNo"] = drInfo["BookingNo"];
                    drLetter["BookingID"] = drInfo["BookingID"];
                    drLetter["BookingDate"] = drInfo["BookingDate"];
                    drLetter["PartyName"] = drInfo["PartyName"];
                    drLetter["PartyID"] = drInfo["PartyID"];

                    drLetter["MainLetterType"] = ((LANRERIADemandLetterType)LANRERIADemandLetterType.None).ToString();
                    drLetter["MainLetterTypeValue"] = ((int)LANRERIADemandLetterType.None);

                    drLetter["FormatID"] = LANRERIAConvert.ToGuid(drInfo["DefaultFormat"]);
                    drLetter["SubLetterType"] = ((LANRERIADemandLetterType)LANRERIADemandLetterType.None).ToString();
                    drLetter["SubLetterTypeValue"] = ((int)LANRERIADemandLetterType.None);
                    //Installment
                    drLetter["ChargeTypeName"] = drInfo["ChargeTypeName"];
                    drLetter["ChargeTypeID"] = drInfo["ChargeTypeID"];
                    drLetter["InstNo"] = drInfo["InstNo"];
                    drLetter["SchduleAmount"] = drInfo["SchduleAmount"];
                    //PendingAmount(EMI)
                    drLetter["PendingAmount"] = drInfo["PendingAmount"];
                    drLetter["DueOn"] = drInfo["DueOn"];
                    dsLetterList.Tables[0].Rows.Add(drLetter);
                }
            }
            // Second query: the letter catalog for these branches, excluding type None. Each
            // catalog row gives a level's OverDueDays threshold, DuePer percentage and
            // DefaultFormat.
            queryFilter = string.Empty;
            bindCount = 0;
            queryFilter += " And BranchID IN (" + FCADBQueries.CommaSeperatedIDs(strbranchIDs, bindCount) + ") ";
            inParameterList.Add(strbranchIDs);
            bindCount++;
            queryFilter += " And LetterType <> " + LANRERIADemandLetterType.None.GetHashCode();
            query = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.UTL_Query, FCADBQueries.LANRERIAGetQuerySubType.UTL_Query_LetterReport_SelectLetterCatalog_Not_Parameterised, ref queryParams, new object[] { queryFilter });
            DataSet dsAllLetters = utilityDataAccess.GetData(query, infoCluster.CompanyInfo.Basic.DBName, inParameterList.ToArray());

            // Third query: overdue installments with the same status and branch filter as the
            // first query, this time carrying LastLetterType, DueDays and receipt amounts for the
            // level checks.
            queryFilter = string.Empty;
            bindCount = 0;
            queryFilter += " And REEtBooking.Status NOT IN(" + LANRERIADocumentStatus.New.GetHashCode() + ", " + LANRERIADocumentStatus.InComplete.GetHashCode() + ") ";
            queryFilter += " And REEtBooking.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(strbranchIDs, bindCount) + ") ";
            inParameterList.Add(strbranchIDs);
            bindCount++;

            query = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.UTL_Query, FCADBQueries.LANRERIAGetQuerySubType.UTL_Query_LetterReport_SelectOverDueListByBookingID_Not_Parameterised, ref queryParams, new object[] { queryFilter, dtAsOn });
            DataSet dsOverDueList = utilityDataAccess.GetData(query, infoCluster.CompanyInfo.Basic.DBName, inParameterList.ToArray());

            // Letter levels are assigned only when both the catalog and the overdue list are
            // valid; otherwise the result holds only first-pass rows.
            if (!LANRERIAValidateData.IsNotValidDataSet(dsAllLetters) && !LANRERIAValidateData.IsNotValidDataSet(dsOverDueList))
            {
                // Groups the installment rows by booking. The ContainsKey check makes each
                // booking's Select run once, even though the outer loop visits every one of its
                // rows.
                Dictionary<Guid, DataRow[]> bookingIDOverDueInstallmentDict = new Dictionary<Guid, DataRow[]>();
                foreach (DataRow drOverDueInstallment in dsOverDueList.Tables[0].Rows)
                {
                    Guid bookingID = LANRERIAConvert.ToGuid(drOverDueInstallment["BookingID"]);

                    if (bookingIDOverDueInstallmentDict.ContainsKey(bookingID) == false)
                    {
                        bookingIDOverDueInstallmentDict.Add(bookingID, dsOverDueList.Tables[0].Select("BookingID = '" + bookingID + "'"));
                    }
                }

                // Across a booking's installments, letterType only ever rises, so it ends at the
                // highest level any installment reached, and newOrgLetterTemp holds that level's
                // format.
                foreach (Guid bookingID in bookingIDOverDueInstallmentDict.Keys)
                {
                    LANRERIADemandLetterType letterType = LANRERIADemandLetterType.None;
                    Guid newOrgLetterTemp = Guid.Empty;
                    foreach (DataRow drOverDueInstallment in bookingIDOverDueInstallmentDict[bookingID])
                    {
                        // Levels are tried from 5 down to 1, and the break stops at the first
                        // success, so each installment takes the highest level that qualifies.
                        for (int letter = 5; letter >= 1; letter--)
                        {

                            //Last Letter is Less than Cur Order(i.e may be None or 1)
                            if (LANRERIAConvert.ToInt32(drOverDueInstallment["LastLetterType"]) < letter)
                            {
                                // Only levels above the installment's last letter are tried, and
                                // only the first catalog row for a level is used.
                                DataRow[] drSelLetters = dsAllLetters.Tables[0].Select(("LetterType = " + letter));
                                if (drSelLetters != null && drSelLetters.Length > 0)
                                {
                                    //Pending
                                    if (LANRERIAConvert.ToInt32(drOverDueInstallment["DueDays"]) > LANRERIAConvert.ToInt32(drSelLetters[0]["OverDueDays"]))
                                    {
                                        // Threshold amount is InstallmentAmount times DuePer
                                        // percent, for example 10000 at 50 percent gives 5000.
                                        // With 40 due days against an OverDueDays of 30, a receipt
                                        // of 3000 qualifies.
                                        double overdueDue = LANRERIAConvert.ToDouble(drOverDueInstallment["InstallmentAmount"]) * LANRERIAConvert.ToDouble(drSelLetters[0]["DuePer"]) / 100;
                                        // A level also has to exceed the booking's current
                                        // letterType. An installment that only qualifies for a
                                        // lower level than another installment already set is not
                                        // marked, and its CurLetterType stays as the query
                                        // returned it.
                                        if (LANRERIAConvert.ToDouble(drOverDueInstallment["InstallmentReceipt"]) < overdueDue && letterType.GetHashCode() < letter)
                                        {
                                            letterType = (LANRERIADemandLetterType)letter;
                                            newOrgLetterTemp = LANRERIAConvert.ToGuid(drSelLetters[0]["DefaultFormat"]);
                                            // Written back into the query row so the row-building
                                            // loop below can read each installment's own level as
                                            // its sub letter.
                                            drOverDueInstallment["CurLetterType"] = letter;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Bookings where no installment qualified add nothing in this pass and remain
                    // only as None rows.
                    if (letterType != LANRERIADemandLetterType.None)
                    {
                        // Every installment of a qualifying booking gets a row, with the booking's
                        // highest level as the main letter and its own CurLetterType as the sub
                        // letter.
                        foreach (DataRow drOverDueInstallment in bookingIDOverDueInstallmentDict[bookingID])
                        {
                            DataRow drNewBooking = null;
                            drNewBooking = dsLetterList.Tables[0].NewRow();
                            drNewBooking["ID"] = Guid.NewGuid();
                            drNewBooking["BranchName"] = drOverDueInstallment["BranchName"];
                            drNewBooking["BranchID"] = drOverDueInstallment["BranchID"];
                            drNewBooking["BookingNo"] = drOverDueInstallment["BookingNo"];
                            drNewBooking["BookingID"] = drOverDueInstallment["BookingID"];
                            drNewBooking["BookingDate"] = drOverDueInstallment["BookingDate"];
                            drNewBooking["PartyName"] = drOverDueInstallment["PartyName"];
                            drNewBooking["PartyID"] = drOverDueInstallment["PartyID"];
                            drNewBooking["MainLetterType"] = ((LANRERIADemandLetterType)letterType).ToString();
                            drNewBooking["MainLetterTypeValue"] = letterType;
                            // The format belongs to the booking's highest level, not to each
                            // installment's sub level.
                            drNewBooking["FormatID"] = newOrgLetterTemp;
                            drNewBooking["SubLetterType"] = ((LANRERIADemandLetterType)LANRERIAConvert.ToInt32(drOverDueInstallment["CurLetterType"])).ToString();
                            drNewBooking["SubLetterTypeValue"] = LANRERIAConvert.ToInt32(drOverDueInstallment["CurLetterType"]);
                            //Installment
                            drNewBooking["ChargeTypeName"] = drOverDueInstallment["ChargeTypeName"];
                            drNewBooking["ChargeTypeID"] = drOverDueInstallment["ChargeTypeID"];
                            drNewBooking["InstNo"] = drOverDueInstallment["InstNo"];
                            // Unlike the first pass, the PendingAmount set next is computed as
                            // SchduleAmount minus ReceiptAmount, for example 10000 - 3000 = 7000.
                            drNewBooking["SchduleAmount"] = drOverDueInstallment["SchduleAmount"];
                            //PendingAmount(EMI)
                            drNewBooking["PendingAmount"] = LANRERIAConvert.ToDouble(drOverDueInstallment["SchduleAmount"]) - LANRERIAConvert.ToDouble(drOverDueInstallment["ReceiptAmount"]);
                            drNewBooking["DueOn"] = drOverDueInstallment["DueOn"];
                            dsLetterList.Tables[0].Rows.Add(drNewBooking);
                        }
                    }

                }
            }
            // The table may have no rows when the queries return nothing; only invalid input
            // produces null.
            return dsLetterList;
        }
        #endregion Functions - Report Heading

        #region Functions - Report Detail String

        /// <summary>
        /// Concatenates the display text of a fixed list of 20 filter parameters in this order;
        /// parameters that are missing or hidden contribute nothing.
        /// </summary>
        public static string ReportDetailString(LANRERIADataReportParameters reportParameters)
        {
            StringBuilder strReportDetailString = new StringBuilder(string.Empty);

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.CompanyID)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BasedOnDate)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.LocationID)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.DepartmentID)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.AsOnDate)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BrokerPartyTypeID)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Receipt)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ShowReceipt)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ReportFor)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ProductID)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.DesignID)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PartyTypeID)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PartyID)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchID)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.MaterialItem)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.MaterialType)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.MaterialCategory)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.StockFilter)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.SaleBrokation)));

            strReportDetailString.Append(GetFLTDisplayValue(reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.ShowSaleBrokation)));

            // Each visible segment ends in ", ", so a non-empty result keeps that trailing
            // separator, and the result is empty when nothing is visible.
            return strReportDetailString.ToString();
        }

        /// <summary>
        /// Formats one filter as "&lt;DisplayText&gt;: &lt;value&gt;, " or returns an empty string
        /// when the parameter is absent, not visible, or in the Invisible list state.
        /// </summary>
        private static string GetFLTDisplayValue(LANRERIADataReportParameterInfo paramInfo)
        {
            if (paramInfo == null || !paramInfo.Visible || paramInfo.ListState == LANRERIADataReportListStateEnum.Invisible)
            {
                return string.Empty;
            }

            string swritevalue = string.Empty;
            swritevalue = paramInfo.DisplayText;
            swritevalue = swritevalue + ": ";

            // Combo-mode parameters always show their chosen description, whatever their selection
            // count.
            if (paramInfo.ListState == LANRERIADataReportListStateEnum.ComboMode)
            {
                swritevalue = swritevalue + paramInfo.ValueDescription;
                return swritevalue + ", ";
            }
            else if ((paramInfo.Name == LANRERIADataReportParameterNameEnum.LocationID || paramInfo.Name == LANRERIADataReportParameterNameEnum.DepartmentID || paramInfo.Name == LANRERIADataReportParameterNameEnum.CompanyID) && paramInfo.SelectedItemCount == 1)
            {
                // Location, department and company show their description when exactly one item is
                // selected. This test comes before the AllMode check, so it applies even in all
                // mode.
                swritevalue = swritevalue + paramInfo.ValueDescription;
            }
            else if (paramInfo.ListState == LANRERIADataReportListStateEnum.AllMode)
            {
                // For example, a party filter in all mode gives "Party: All, ".
                swritevalue = swritevalue + "All";
                return swritevalue + ", ";
            }
            else
            {
                string strValues = paramInfo.Value;
                // One selected item shows its description, and any other count shows "Multiple",
                // for example "Party: Multiple, " when three parties are chosen.
                if (paramInfo.SelectedItemCount == 1)
                {
                    swritevalue = swritevalue + paramInfo.ValueDescription;
                }
                else
                {
                    swritevalue = swritevalue + "Multiple";
                }
            }

            return swritevalue + ", ";
        }

        #endregion Functions - Report Detail String

        #region Functions - Recursive Children

        /// <summary>
        /// Get the selected parent and its recursive children values and add it to the inParameterList
        /// </summary>
        /// <param name="paramNameEnum">Name of the report parameter</param>
        /// <param name="paramInfo">Reference to the report parameter</param>
        /// <param name="strDataDBName">Database to read the children from</param>
        /// <param name="iLANRERIAUtilityDataAccess">Data access used to read the children</param>
        /// <param name="inParameterList">Parameter list to which the new parameter value will be added</param>
        /// <param name="IsMultiSelect">true if the parameter value already holds quoted ids</param>
        /// <returns>true if it's a tree type filter field else returns false</returns>
        private static bool IsRecursiveChild(LANRERIADataReportParameterNameEnum paramNameEnum, LANRERIADataReportParameterInfo paramInfo, string strDataDBName, IFCAUtilityDataAccess iLANRERIAUtilityDataAccess, List<string> inParameterList, bool IsMultiSelect)
        {
            // Check for hiearachy filters
            if (paramNameEnum == LANRERIADataReportParameterNameEnum.BranchID || paramNameEnum == LANRERIADataReportParameterNameEnum.PartyTypeID || paramNameEnum == LANRERIADataReportParameterNameEnum.PartyID || paramNameEnum == LANRERIADataReportParameterNameEnum.DesignerID || paramNameEnum == LANRERIADataReportParameterNameEnum.BrokerPartyTypeID)
            {
                // Only these five parameters are treated as hierarchies; the expanded ID list is
                // added as a single entry to inParameterList.
                string strValue = string.Empty;
                string strMasterTable = paramInfo.MasterListTableName;
                // Designer children are read from "PayMstEmployeePosting" instead of the
                // parameter's own master list table.
                if (paramNameEnum == LANRERIADataReportParameterNameEnum.DesignerID)
                {
                    strMasterTable = "PayMstEmployeePosting";
                }
                // A single-select value is wrapped in single quotes here, while a multi-select
                // value is passed as it stands.
                strValue = GetRecursiveChild(IsMultiSelect ? paramInfo.Value : ("'" + paramInfo.Value + "'"), strMasterTable, strDataDBName, iLANRERIAUtilityDataAccess);
                inParameterList.Add(strValue);
                return true;
            }
            // Any other parameter leaves inParameterList untouched, so the caller has to bind that
            // value itself.
            return false;
        }

        #endregion Functions - Recursive Children

        #region Functions - Child Filter Related

        /// <summary>
        /// Checks whether a parent filter of the given parameter is in select-option mode
        /// </summary>
        /// <param name="reportParameters"></param>
        /// <param name="paramNameEnum"></param>
        /// <returns></returns>
        private static bool ChildFilterExist(LANRERIADataReportParameters reportParameters, LANRERIADataReportParameterNameEnum paramNameEnum)
        {
            // Material filters form a chain: category is the parent of type, and category and type
            // are both parents of item.
            if (paramNameEnum == LANRERIADataReportParameterNameEnum.MaterialType)
            {
                LANRERIADataReportParameterInfo materialCategory = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.MaterialCategory);
                if (materialCategory != null && materialCategory.ListState == LANRERIADataReportListStateEnum.SelectOptionMode)
                {
                    return true;
                }
            }
            else if (paramNameEnum == LANRERIADataReportParameterNameEnum.MaterialItem)
            {
                // An item filter has a parent in select-option mode when either the category or
                // the type is in that mode; the category is checked first.
                LANRERIADataReportParameterInfo StocFilter = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.MaterialCategory);
                if (StocFilter != null && StocFilter.ListState == LANRERIADataReportListStateEnum.SelectOptionMode)
                {
                    return true;
                }

                StocFilter = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.MaterialType);
                if (StocFilter != null && StocFilter.ListState == LANRERIADataReportListStateEnum.SelectOptionMode)
                {
                    return true;
                }
            }
            // Parameters outside the material chain, and parents that are missing or not in
            // select-option mode, give false.
            return false;
        }
        #endregion Functions - Child Filter Related
    }
}
