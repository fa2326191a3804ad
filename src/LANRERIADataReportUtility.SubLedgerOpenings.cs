/*
 * Builds the opening-balance rows that head four accounting and payroll statements, writing them
 * into the first table of the report's DataSet. The three ledger methods share one pattern: they
 * turn the report parameters into SQL filter text plus a matching list of selected values, run a
 * grouped query that nets each group's transactions dated before the from date, and append one row
 * per group carrying that net as running balance and as a debit or credit. The loan method instead
 * works on rows already in the table, inserting a row ahead of each loan's group from that loan's
 * own OpeningBal column. When the validity check on the data fails, each method returns without
 * adding rows.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        #region For Report purpose Opening Row Insert
        //Accounts => Statement => Sub Ledger Wise Ledger Detail
        //Accounts => Statement => Sub Ledger Summary
        private void InsertOpeningRow_SubLedger(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            // dtTemp is the report's own first table, not a copy, so every row added below lands
            // directly in dsToModify.Tables[0], after the rows already there.
            DataTable dtTemp = dsToModify.Tables[0];
            FCADataReportParameterInfo paramBranch = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Branch);
            FCADataReportParameterInfo paramDivision = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Division);
            FCADataReportParameterInfo paramGLInfo = null;
            FCADataReportParameterInfo paramSLInfo = null;
            DateTime dFromDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FromDate));
            FCADataReportParameterInfo paramGroupBy = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.GroupBySLJournalDetailed);
            Guid FormID = FCAConvert.ToGuid(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FormID_ReportTypeWise_FormName));
            // bFCASL is true only when the form ID, compared as upper-case text, equals one of two
            // fixed IDs; it forces the currency-grouped query and moves the opening label into the
            // TMonth and VTypeHeading columns.
            bool bFCASL = (FormID.ToString().ToUpper() == "D69A5DC2-9200-4386-A77F-54597DD10A3C".ToUpper() || FormID.ToString().ToUpper() == "DCAA3748-4EA9-49CB-A9FC-358F9085BDEB".ToUpper());

            string sCondition = string.Empty;
            List<string> lstSelectedValues = new List<string>();

            // nIndex counts the values added to lstSelectedValues so far and goes to
            // CommaSeperatedIDs with each filter, pairing each condition with the position of its
            // own value; every block below appends the condition, adds the value and increments
            // the index together, and changing that order would misalign conditions and values.
            int nIndex = 0;

            // The branch filter is added only when the selected count differs from the company's
            // branch count; with every branch selected it is left out of the query.
            if (paramBranch.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                sCondition += " And TM.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(paramBranch.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramBranch.Value);
                nIndex++;
            }

            // The division filter depends only on the parameter being visible, not on how many
            // divisions are selected.
            if (paramDivision.Visible)
            {
                sCondition += " And TM.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(paramDivision.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramDivision.Value);
                nIndex++;
            }

            paramGLInfo = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.GLInfo);
            paramSLInfo = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.SLInfo);

            // Each list filter is skipped when its list state is AllItemsSelected, so the query
            // then covers every entry of that list.
            if (paramSLInfo.ListState != FCADataReportListStateEnum.AllItemsSelected)
            {
                sCondition += " And TM.GLID IN (" + FCADBQueries.CommaSeperatedIDs(paramSLInfo.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramSLInfo.Value);
                nIndex++;
            }

            if (paramGLInfo.ListState != FCADataReportListStateEnum.AllItemsSelected)
            {
                sCondition += " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN (" + FCADBQueries.CommaSeperatedIDs(paramGLInfo.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramGLInfo.Value);
                nIndex++;
            }

            string[] strQueryParams = null;
            string sFCGroupByValue = string.Empty;

            // The single | evaluates both sides, and bFCASL alone is enough to choose the
            // currency-grouped query whatever the group-by value is.
            if ((FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalDetailedListViewGroupByEnum.FC) | bFCASL)
            {
                // Each Sum keeps only transactions dated before the from date and signs them:
                // DebitCredit 0 adds the amount, any other value subtracts it. For example debits
                // of 500 and a credit of 200 before the from date net to 300, while later
                // transactions add 0. Grouping by currency gives one row per sub ledger and
                // currency.
                sFCGroupByValue = @" 
                    Select TM.SLID, MstSubLedger.Name as SLName, TM.CurID, MstCurrency.Name as CurName, 
                    Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(dFromDate.Date) + @") then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, 
                    Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(dFromDate.Date) + @") then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount 
                    From EtTransactionMaster TM 
                    LEFT OUTER JOIN MstSubLedger ON MstSubLedger.ID = TM.SLID 
                    LEFT OUTER JOIN MstCurrency ON MstCurrency.ID = TM.CurID 
                    Where ISNULL(Exclude,0) = 0 And TM.SLID IS NOT NULL " + sCondition + " Group By TM.SLID, MstSubLedger.Name, TM.CurID, MstCurrency.Name ";
            }
            else if (FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalDetailedListViewGroupByEnum.NonFC)
            {
                // Same netting without the currency join, so each sub ledger yields one row whose
                // CurAmount is summed across all its currencies.
                sFCGroupByValue = @" 
                    Select TM.SLID, MstSubLedger.Name as SLName, 
                    Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(dFromDate.Date) + @") then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, 
                    Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(dFromDate.Date) + @") then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount 
                    From EtTransactionMaster TM 
                    LEFT OUTER JOIN MstSubLedger ON MstSubLedger.ID = TM.SLID 
                    Where ISNULL(Exclude,0) = 0 And TM.SLID IS NOT NULL " + sCondition + " Group By TM.SLID, MstSubLedger.Name ";
            }

            // The SELECT built above goes to GetQuery with the query type and subtype, and the
            // returned text is what runs; when neither branch above applies, the text passed in is
            // still empty.
            sFCGroupByValue = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.MasterForms_LedgerSL_LedgerSLOpeningBalance, FCADBQueries.LANRERIAGetQuerySubType.GetSubLedgerOpeningBalance, ref strQueryParams, sFCGroupByValue);

            // The selected values are passed in the order their conditions were appended, matching
            // the indexes handed to CommaSeperatedIDs.
            DataSet dsTemp = m_iUtilityDataAccess.GetData(sFCGroupByValue, m_InfoCluster.CompanyInfo.Basic.DBName, lstSelectedValues.ToArray());

            // No usable result means no opening rows; the report table is left as it was.
            if (FCAValidateData.IsNotValidDataSet(dsTemp))
                return;

            DataRow drNew = null;
            double dOPAmount = 0;
            double dOPFCAmount = 0;

            // One new report row per grouped result, including groups that net to zero; unlike the
            // sub party method, there is no check for existing rows here.
            foreach (DataRow dr in dsTemp.Tables[0].Rows)
            {
                dOPAmount = FCAConvert.ToDouble(dr["Amount"]);
                dOPFCAmount = FCAConvert.ToDouble(dr["CurAmount"]);

                drNew = dtTemp.NewRow();

                UpdateColumn(drNew, "FSLID", dr["SLID"]);
                UpdateColumn(drNew, "SubLedgerName", dr["SLName"]);
                // The row is dated at the from date, the first day of the period it opens.
                UpdateColumn(drNew, "VDate", dFromDate);

                if (bFCASL)
                {
                    // For the two fixed forms the label goes in the month and heading columns; for
                    // every other form it sits in the contra ledger column.
                    UpdateColumn(drNew, "TMonth", "   Opening");
                    UpdateColumn(drNew, "VTypeHeading", "   Opening");
                }
                else
                {
                    UpdateColumn(drNew, "ContraLedgerName", "   Opening");
                }

                // The net opening becomes the starting running balance, in base and in foreign
                // currency.
                UpdateColumn(drNew, "LANRERIARunningBalance", dOPAmount);
                UpdateColumn(drNew, "LANRERIARunningBalanceFC", dOPFCAmount);

                // The sign of the base amount alone decides the side and the foreign amount
                // follows it: a base net of -150 with a foreign net of -20 gives CreditAmount 150
                // and FCCreditAmount 20, while a zero net lands in DebitAmount as 0.
                if (dOPAmount >= 0)
                {
                    UpdateColumn(drNew, "DebitAmount", dOPAmount);
                    UpdateColumn(drNew, "FCDebitAmount", dOPFCAmount);
                }
                else
                {
                    UpdateColumn(drNew, "CreditAmount", -dOPAmount);
                    UpdateColumn(drNew, "FCCreditAmount", -dOPFCAmount);
                }

                // Currency ID and name are copied only when the group-by value itself is FC.
                if (FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalDetailedListViewGroupByEnum.FC)
                {
                    UpdateColumn(drNew, "FCurID", dr["CurID"]);
                    UpdateColumn(drNew, "CurrencyName", dr["CurName"]);
                }

                dtTemp.Rows.Add(drNew);

            }

            // dtTemp goes back through UpdateDataset with the opening rows appended after the
            // existing report rows.
            UpdateDataset(ref dsToModify, dtTemp);
        }

        //Accounts => Statement => Sub Party Wise Ledger Detail
        //Accounts => Statement => Sub Party Summary        
        private void InsertOpeningRow_SubPartyLedger(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            DataTable dtTemp = dsToModify.Tables[0];
            FCADataReportParameterInfo paramBranch = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Branch);
            FCADataReportParameterInfo paramDivision = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Division);
            FCADataReportParameterInfo paramSubParty = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.SubParty);
            FCADataReportParameterInfo paramParty = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Party);
            FCADataReportParameterInfo paramTerritory = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Territory);
            DateTime dFromDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FromDate));
            FCADataReportParameterInfo paramGroupBy = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.GroupByJournalSubParty);
            Guid FormID = FCAConvert.ToGuid(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FormID_ReportTypeWise_FormName));
            // bFCSPL is true only for two fixed form IDs; like the sub ledger flag it forces the
            // currency-grouped query and moves the label into TMonth and VTypeHeading.
            bool bFCSPL = (FormID.ToString().ToUpper() == "27D71155-FEE0-4754-A6C6-C791DB18C997".ToUpper() || FormID.ToString().ToUpper() == "C36A1E98-F8AE-4B97-A2A8-0922B6B6DA40".ToUpper());

            string sCondition = string.Empty;
            List<string> lstSelectedValues = new List<string>();

            int nIndex = 0;

            if (paramBranch.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                sCondition += " And TM.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(paramBranch.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramBranch.Value);
                nIndex++;
            }

            if (paramDivision.Visible)
            {
                sCondition += " And TM.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(paramDivision.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramDivision.Value);
                nIndex++;
            }
            if (paramParty.ListState != FCADataReportListStateEnum.AllItemsSelected)
            {
                sCondition += " And TM.PartyID IN (" + FCADBQueries.CommaSeperatedIDs(paramParty.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramParty.Value);
                nIndex++;
            }

            // The territory filter needs the parameter visible, a partial selection and a
            // non-empty item list; it tests the territory of the business partner joined as
            // MstParty.
            if (paramTerritory.Visible && paramTerritory.ListState != FCADataReportListStateEnum.AllItemsSelected && paramTerritory.ListItemCount > 0)
            {
                sCondition += " And MstParty.TerritoryID IN (" + FCADBQueries.CommaSeperatedIDs(paramTerritory.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramTerritory.Value);
                nIndex++;
            }

            if (paramSubParty.ListState != FCADataReportListStateEnum.AllItemsSelected)
            {
                sCondition += " And TM.SubPartyID IN (" + FCADBQueries.CommaSeperatedIDs(paramSubParty.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramSubParty.Value);
                nIndex++;
            }

            string[] strQueryParams = null;
            string sFCGroupByValue = string.Empty;

            // The three query shapes differ only in grouping: FC groups by sub party and currency,
            // NonFC by sub party, currency and ledger, None by sub party alone. All net amounts
            // before the from date the same way as the sub ledger query, and bFCSPL forces the FC
            // shape.
            if ((FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalSubPartyGroupByEnum.FC) | bFCSPL)
            {
                sFCGroupByValue = @" 
                Select  MstTerritory.Name as AreaName,MstSalesTeam.Name as SalesmanName,MstCity.Name as Cityname,TM.PartyID, MstParty.Name as PartyName, TM.SubPartyID as SubPartyID, MstSubParty.Name as SubPartyName, TM.CurID, MstCurrency.Name as CurName,MstSubParty.IdName as SubPartyIDName,
                Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(dFromDate.Date) + @") then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, 
                Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(dFromDate.Date) + @") then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount 
                From EtTransactionMaster TM 
                LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = TM.PartyID 
                LEFT OUTER JOIN MstBusinessPartnerSub MstSubParty ON MstSubParty.ID = TM.SubPartyID 
                LEFT OUTER JOIN MstCurrency ON MstCurrency.ID = TM.CurID 
                LEFT OUTER JOIN MstTerritory ON MstTerritory.ID = MstSubParty.TerritoryID 
                LEFT OUTER JOIN MstSalesTeam ON MstSalesTeam.ID = MstSubParty.SalesmanID 
                LEFT OUTER JOIN MstCity ON MstCity.ID = MstSubParty.CityID 
                Where ISNULL(Exclude,0) = 0 And TM.SubPartyID IS NOT NULL " + sCondition + @" 
                Group By MstSubParty.IdName,MstTerritory.Name ,MstSalesTeam.Name ,MstCity.Name ,TM.PartyID, MstParty.Name, TM.SubPartyID, MstSubParty.Name, TM.CurID, MstCurrency.Name ";
            }
            else if (FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalSubPartyGroupByEnum.NonFC)
            {
                sFCGroupByValue = @" 
                Select  MstTerritory.Name as AreaName,MstSalesTeam.Name as SalesmanName,MstCity.Name as Cityname,TM.PartyID, MstParty.Name as PartyName, TM.SubPartyID as SubPartyID, MstSubParty.Name as SubPartyName, TM.CurID, MstCurrency.Name as CurName, TM.GLID, MstLedger.Name as GLName,MstSubParty.IdName as SubPartyIDName,
                Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(dFromDate.Date) + @") then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, 
                Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(dFromDate.Date) + @") then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount 
                From EtTransactionMaster TM 
                LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = TM.PartyID 
                LEFT OUTER JOIN MstBusinessPartnerSub MstSubParty ON MstSubParty.ID = TM.SubPartyID 
                LEFT OUTER JOIN MstCurrency ON MstCurrency.ID = TM.CurID 
                LEFT OUTER JOIN MstLedger ON MstLedger.ID = TM.GLID 
                LEFT OUTER JOIN MstTerritory ON MstTerritory.ID = MstSubParty.TerritoryID 
                LEFT OUTER JOIN MstSalesTeam ON MstSalesTeam.ID = MstSubParty.SalesmanID 
                LEFT OUTER JOIN MstCity ON MstCity.ID = MstSubParty.CityID 
                Where ISNULL(Exclude,0) = 0 And TM.SubPartyID IS NOT NULL " + sCondition + @" 
                Group By MstSubParty.IdName,MstTerritory.Name ,MstSalesTeam.Name ,MstCity.Name ,TM.PartyID, MstParty.Name, TM.SubPartyID, MstSubParty.Name, TM.CurID, MstCurrency.Name, TM.GLID, MstLedger.Name ";
            }
            else if (FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalSubPartyGroupByEnum.None)
            {
                sFCGroupByValue = @" 
                Select  MstTerritory.Name as AreaName,MstSalesTeam.Name as SalesmanName,MstCity.Name as Cityname,TM.PartyID, MstParty.Name as PartyName, TM.SubPartyID as SubPartyID, MstSubParty.Name as SubPartyName,MstSubParty.IdName as SubPartyIDName, 
                Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(dFromDate.Date) + @") then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, 
                Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(dFromDate.Date) + @") then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount 
                From EtTransactionMaster TM 
                LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = TM.PartyID 
                LEFT OUTER JOIN MstBusinessPartnerSub MstSubParty ON MstSubParty.ID = TM.SubPartyID 
                LEFT OUTER JOIN MstTerritory ON MstTerritory.ID = MstSubParty.TerritoryID 
                LEFT OUTER JOIN MstSalesTeam ON MstSalesTeam.ID = MstSubParty.SalesmanID 
                LEFT OUTER JOIN MstCity ON MstCity.ID = MstSubParty.CityID 
                Where ISNULL(Exclude,0) = 0 And TM.SubPartyID IS NOT NULL " + sCondition + @" 
                Group By MstSubParty.IdName,MstTerritory.Name ,MstSalesTeam.Name ,MstCity.Name ,TM.PartyID, MstParty.Name, TM.SubPartyID, MstSubParty.Name ";
            }
            // Only the FC, NonFC and None values build a query; for any other group-by value the
            // text reaching GetQuery is empty.
            sFCGroupByValue = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.MasterForms_LedgerSL_LedgerSLOpeningBalance, FCADBQueries.LANRERIAGetQuerySubType.GetSubLedgerOpeningBalance, ref strQueryParams, sFCGroupByValue);

            DataSet dsTemp = m_iUtilityDataAccess.GetData(sFCGroupByValue, m_InfoCluster.CompanyInfo.Basic.DBName, lstSelectedValues.ToArray());

            if (FCAValidateData.IsNotValidDataSet(dsTemp))
                return;

            DataRow drNew = null;
            double dOPAmount = 0;
            double dOPFCAmount = 0;

            foreach (DataRow dr in dsTemp.Tables[0].Rows)
            {
                dOPAmount = FCAConvert.ToDouble(dr["Amount"]);
                dOPFCAmount = FCAConvert.ToDouble(dr["CurAmount"]);

                // A group netting to zero is kept only if the report already holds rows for it, so
                // a sub party with no opening balance and no movement in the period gets no
                // opening row. The filter mirrors the grouping of the query that ran: sub party
                // always, ledger only for NonFC, currency for FC and NonFC.
                if (dOPAmount == 0)
                {
                    string sCondition1 = string.Empty;
                    sCondition1 += " FSubPartyID = '" + FCAConvert.ToGuid(dr["SubPartyID"]) + "'";
                    // The !bFCSPL test is needed because bFCSPL switches to the FC query, whose
                    // rows carry no GLID column.
                    if (FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalSubPartyGroupByEnum.NonFC && !bFCSPL)
                    {
                        sCondition1 += " And FGLID = '" + FCAConvert.ToGuid(dr["GLID"]) + "'";
                    }
                    // The None query returns no CurID, so currency joins the filter only for the
                    // FC and NonFC shapes or when bFCSPL forced FC.
                    if ((FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalSubPartyGroupByEnum.FC || FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalSubPartyGroupByEnum.NonFC) | bFCSPL)
                    {
                        sCondition1 += " And FCurID = '" + FCAConvert.ToGuid(dr["CurID"]) + "'";
                    }

                    // Select takes a DataTable filter expression in which each Guid is written as
                    // a quoted literal; no match means the zero group is dropped.
                    DataRow[] drTemp = dsToModify.Tables[0].Select(sCondition1);
                    if (drTemp == null || drTemp.Length == 0)
                        continue;
                }

                drNew = dtTemp.NewRow();

                // Party, salesman, city and territory are copied for every shape, since all three
                // queries return them.
                UpdateColumn(drNew, "FPartyID", dr["PartyID"]);
                UpdateColumn(drNew, "PartyName", dr["PartyName"]);
                UpdateColumn(drNew, "SubPartyIDName", dr["SubPartyIDName"]);
                UpdateColumn(drNew, "SubPartySalesmanName", dr["SalesmanName"]);
                UpdateColumn(drNew, "SubPartyCity", dr["CityName"]);
                UpdateColumn(drNew, "SubPartyTerritory", dr["AreaName"]);

                UpdateColumn(drNew, "FSubPartyID", dr["SubPartyID"]);
                UpdateColumn(drNew, "SubPartyName", dr["SubPartyName"]);
                UpdateColumn(drNew, "VDate", dFromDate);

                if (bFCSPL)
                {
                    UpdateColumn(drNew, "TMonth", "   Opening");
                    UpdateColumn(drNew, "VTypeHeading", "   Opening");
                }
                else
                {
                    UpdateColumn(drNew, "ContraLedgerName", "   Opening");
                }

                // Ledger columns are copied only when the NonFC query ran, the one query that
                // returns GLID and GLName.
                if (FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalSubPartyGroupByEnum.NonFC && !bFCSPL)
                {
                    UpdateColumn(drNew, "FGLID", dr["GLID"]);
                    UpdateColumn(drNew, "LedgerName", dr["GLName"]);
                }
                // Currency columns are filled for the FC and NonFC shapes and whenever bFCSPL
                // forced FC; the None query has no currency columns to copy.
                if ((FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalSubPartyGroupByEnum.FC || FCAConvert.ToInt32(paramGroupBy.Value) == (int)FCALedgerJournalSubPartyGroupByEnum.NonFC) | bFCSPL)
                {
                    UpdateColumn(drNew, "FCurID", dr["CurID"]);
                    UpdateColumn(drNew, "CurrencyName", dr["CurName"]);
                }

                UpdateColumn(drNew, "LANRERIARunningBalance", dOPAmount);
                UpdateColumn(drNew, "LANRERIARunningBalanceFC", dOPFCAmount);

                // Same side rule as the sub ledger rows: a zero or positive base net is written as
                // a debit, a negative one as a positive credit.
                if (dOPAmount >= 0)
                {
                    UpdateColumn(drNew, "DebitAmount", dOPAmount);
                    UpdateColumn(drNew, "FCDebitAmount", dOPFCAmount);
                }
                else
                {
                    UpdateColumn(drNew, "CreditAmount", -dOPAmount);
                    UpdateColumn(drNew, "FCCreditAmount", -dOPFCAmount);
                }

                dtTemp.Rows.Add(drNew);

            }

            // The table, now holding the opening rows after the existing ones, goes back through
            // UpdateDataset.
            UpdateDataset(ref dsToModify, dtTemp);
        }

        //Accounts => Statement => Cash Book Detail
        //Accounts => Statement => Bank Book Detail
        private void InsertOpeningRow_CashBankBook(ref DataSet dsToModify, FCAMenuMaster menuMaster, FCADataReportParameters ReportParameters)
        {
            DataTable dtTemp = dsToModify.Tables[0];
            FCADataReportParameterInfo paramBranch = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Branch);
            FCADataReportParameterInfo paramDivision = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.Division);
            FCADataReportParameterInfo paramSLInfo = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.SLInfo);
            FCADataReportParameterInfo paramGLInfo = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.GLInfo);
            DateTime dFromDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FromDate));

            string[] arrQueryParams = null;
            string strQuery = string.Empty;
            string strCondition = string.Empty;

            List<string> lstSelectedValues = new List<string>();
            int nIndex = 0;

            // Ledger's Type = 1 for cash and 2 for bank.
            strCondition += " And MstLedger.Type IN (1,2) ";

            // Branch and division filters follow the same rules as in the two methods above.
            if (paramBranch.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                strCondition += " And TM.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(paramBranch.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramBranch.Value);
                nIndex++;
            }

            if (paramDivision.Visible)
            {
                strCondition += " And TM.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(paramDivision.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramDivision.Value);
                nIndex++;
            }

            // A partial GLInfo selection filters TM.SLID and then SLInfo is not applied at all;
            // only when GLInfo covers every item does a partial SLInfo selection filter TM.GLID,
            // so at most one of the two lists narrows the query.
            if (paramGLInfo.ListState != FCADataReportListStateEnum.AllItemsSelected)
            {
                // ISNULL gives rows without a sub ledger a value to compare, since a null SLID can
                // never satisfy an IN test.
                strCondition += " And ISNULL(TM.SLID, '" + Guid.Empty + "') IN (" + FCADBQueries.CommaSeperatedIDs(paramGLInfo.Value, nIndex) + ") ";
                lstSelectedValues.Add(paramGLInfo.Value);
                nIndex++;
            }
            else
            {
                if (paramSLInfo.ListState != FCADataReportListStateEnum.AllItemsSelected)
                {
                    strCondition += " And TM.GLID IN (" + FCADBQueries.CommaSeperatedIDs(paramSLInfo.Value, nIndex) + ") ";
                    lstSelectedValues.Add(paramSLInfo.Value);
                    nIndex++;
                }
            }

            // Here the SELECT is not built locally: GetQuery receives the from date and the
            // condition text and returns the query, whose result must carry GLID, GLName, SLID,
            // SLName, Amount and CurAmount for the loop below.
            strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.MasterForms_LedgerSL_LedgerSLOpeningBalance,
                FCADBQueries.LANRERIAGetQuerySubType.GetCashBankBookOpeningForSLLedgerWiseReport, ref arrQueryParams,
                dFromDate, strCondition);

            DataSet dsTemp = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, lstSelectedValues.ToArray());

            if (FCAValidateData.IsNotValidDataSet(dsTemp))
                return;

            DataRow drNew = null;
            double dOPAmount = 0;
            double dOPFCAmount = 0;

            // One row per result, including zero nets; there is no check against existing report
            // rows as in the sub party method.
            foreach (DataRow dr in dsTemp.Tables[0].Rows)
            {
                dOPAmount = FCAConvert.ToDouble(dr["Amount"]);
                dOPFCAmount = FCAConvert.ToDouble(dr["CurAmount"]);

                drNew = dtTemp.NewRow();

                // TVNo is set explicitly to empty text, and both ledger and sub ledger identity
                // are copied onto the opening row.
                UpdateColumn(drNew, "TVNo", string.Empty);

                UpdateColumn(drNew, "FGLID", dr["GLID"]);
                UpdateColumn(drNew, "LedgerName", dr["GLName"]);

                UpdateColumn(drNew, "FSLID", dr["SLID"]);
                UpdateColumn(drNew, "SubLedgerName", dr["SLName"]);

                UpdateColumn(drNew, "VDate", dFromDate);
                UpdateColumn(drNew, "ContraLedgerName", "   Opening");

                UpdateColumn(drNew, "LANRERIARunningBalance", dOPAmount);
                UpdateColumn(drNew, "LANRERIARunningBalanceFC", dOPFCAmount);

                // A zero or positive base net is a debit, a negative one is written as a positive
                // credit, with the foreign amount following the base sign.
                if (dOPAmount >= 0)
                {
                    UpdateColumn(drNew, "DebitAmount", dOPAmount);
                    UpdateColumn(drNew, "FCDebitAmount", dOPFCAmount);
                }
                else
                {
                    UpdateColumn(drNew, "CreditAmount", -dOPAmount);
                    UpdateColumn(drNew, "FCCreditAmount", -dOPFCAmount);
                }

                dtTemp.Rows.Add(drNew);
            }

            // The opening rows end up after the existing report rows in the table passed to
            // UpdateDataset.
            UpdateDataset(ref dsToModify, dtTemp);
        }

        //Payroll => Loan => Pending Loan Detail
        /// <summary>
        /// Puts an opening row in front of the rows of each loan, carrying the loan's OpeningBal
        /// (the amount still pending when the period starts). Rows must arrive grouped by FLoanID;
        /// a loan with no pending opening amount gets no row.
        /// </summary>
        private void InsertOpeningRow_HRPendingLoanDetail(ref DataSet dsToModify)
        {
            // When the report DataSet fails the validity check, no row is inserted.
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
                return;

            DataTable dtTemp = dsToModify.Tables[0];
            // loanID holds the loan of the group last started; a row whose FLoanID matches it
            // belongs to a group already handled.
            Guid loanID = Guid.Empty;

            // After InsertAt(i) the loan's own row moves to i+1 and is visited next; its loan ID is
            // the current one, so it adds no second opening row.
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                DataRow dr = dtTemp.Rows[i];

                // Rows after the first of a loan's group are skipped, so OpeningBal is read only
                // from that first row. For rows A, A, B with A's OpeningBal 1000 and B's 0: i=0
                // inserts A's opening at 0, i=1 and i=2 are A's rows and are skipped, i=3 is B
                // with 0, leaving four rows.
                if (FCAConvert.ToGuid(dr["FLoanID"]) == loanID)
                    continue;

                loanID = FCAConvert.ToGuid(dr["FLoanID"]);
                double dOPAmount = FCAConvert.ToDouble(dr["OpeningBal"]);

                // A zero opening means nothing was pending, so the loan gets no row; loanID is
                // already updated, so its later rows are still skipped.
                if (dOPAmount == 0)
                    continue;

                DataRow drNew = dtTemp.NewRow();

                // The loan's identity is repeated on its opening row.
                foreach (string column in new string[] { "FEmpID", "EmployeeCodeName", "FLoanID", "LoanNo", "LoanDate" })
                {
                    // Columns absent from the table are skipped rather than copied.
                    if (dtTemp.Columns.Contains(column))
                        drNew[column] = dr[column];
                }

                // The label goes in VNo here, not in the contra ledger column used by the ledger
                // statements.
                UpdateColumn(drNew, "VNo", "   Opening");
                UpdateColumn(drNew, "LANRERIARunningBalance", dOPAmount);

                // A pending amount is a debit on the employee; an amount recovered in excess is a
                // credit, shown as its absolute value.
                if (dOPAmount >= 0)
                    UpdateColumn(drNew, "DebitAmount", dOPAmount);
                else
                    UpdateColumn(drNew, "CreditAmount", -dOPAmount);

                // InsertAt places the row in front of the loan's first row, shifting it and all
                // later rows down by one and growing Rows.Count, which the loop condition rereads
                // on each pass.
                dtTemp.Rows.InsertAt(drNew, i);
            }

            // AcceptChanges marks the inserted rows as unchanged, so the table reports no pending
            // additions afterwards.
            dtTemp.AcceptChanges();
        }
        #endregion
    }
}
