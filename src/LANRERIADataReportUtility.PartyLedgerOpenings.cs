/*
 * Adds opening-balance rows to a party-ledger report table that has already been filled with
 * transactions. Each method turns the report parameters into a parameterised WHERE fragment,
 * builds a grouped SQL query that sums every signed amount dated before the From date, runs it,
 * and appends one opening row per result group to dsToModify.Tables[0]. The first method picks its
 * grouping columns from the trade-ledger parameter and the report sub-type, and can add
 * cheque-in-hand and PDC-in-hand detail rows after each party's opening row. The second method
 * builds a simpler per-party opening for the transaction-summary layout. Both end by handing the
 * modified table to UpdateDataset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Xml.XPath;
using System.Data;

using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Works on dsToModify.Tables[0] in place, so rows already present (the period's
        /// transactions) stay and opening rows are added after them. The query's grouping columns
        /// and the report columns filled per row must agree: every branch below selects PartyID,
        /// PartyIDName, PartyName, PartyCode, CityName, AreaName, SalesmanName, Amount and
        /// CurAmount, and the later filling code reads GLID, SubPartyID or CurID only for the
        /// sub-types whose query selects them. If the transaction query returns an invalid dataset,
        /// the method returns without changing the table.
        /// </summary>
        private void InsertOpeningRow_PartyLedger(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            // dtReport and dsToModify.Tables[0] are the same table object, so the Select lookups
            // further down see the rows added during this loop as well as the original ones.
            DataTable dtReport = dsToModify.Tables[0];
            // Both cheque datasets stay null unless ShowChequesOnHand is set and the query returns
            // a valid dataset; later code treats null as "no cheque rows to add".
            DataSet dsChequesOnHand = null;
            DataSet dsPDCOnHand = null;

            FCADataReportParameterInfo BranchParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNameBranch);
            FCADataReportParameterInfo DivisionParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNameDivision);
            FCADataReportParameterInfo GLParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNameGL);
            FCADataReportParameterInfo PartyParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNameParty);
            FCADataReportParameterInfo CategoryParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNamePartyCategory);
            FCADataReportParameterInfo TerritoryParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNamePartyTerritory);
            FCADataReportParameterInfo SalesmanParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNameSalesman);
            FCADataReportParameterInfo ReportSubTypeParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNameReportSubType);

            // From date bounds the opening sums; To date is used only as the argument of the
            // PDC-in-hand query.
            bool showChequeOnHand = FCAConvert.ToBoolean(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FCADRPNameShowChequesOnHand));
            DateTime FromDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FCADRPNameFromDate));
            DateTime ToDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FCADRPNameToDate));
            Guid TradeLedgerParam = FCAConvert.ToGuid(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FCADRPNameTradeLedger));
            // True when the trade-ledger parameter equals either of two fixed GUIDs, compared as
            // upper-case strings. When true the query groups by party and currency only, and the
            // sub-type parameter no longer picks the query.
            bool isTradeDebtors = (TradeLedgerParam.ToString().ToUpper() == "81000B49-3661-40C8-8748-4250E029CBF1".ToUpper() || TradeLedgerParam.ToString().ToUpper() == "491CF65A-F6C7-436D-9F88-1DC42CE6A918".ToUpper()) ? true : false;
            // When the logged-in division is the combined division, division columns are added to
            // the SELECT and GROUP BY, so each party gets one opening row per division instead of
            // one across all divisions.
            bool isCombinedDivision = (m_InfoCluster.DivisionInfo.LoginDivisionID == FCAGuidConstants.DefCombinedDivisionID) ? true : false;

            if (showChequeOnHand == true)
            {
                // Cheques in hand are fetched for the whole company with no date argument, and the
                // result is later filtered per party.
                dsChequesOnHand = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.FCAGetQueryTypeDataReport, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.FCAGetQueryGetChequesInHandForPartyLedger, m_InfoCluster.CompanyInfo.Basic.DBName, null);
                if (FCAValidateData.IsNotValidDataSet(dsChequesOnHand))
                    dsChequesOnHand = null;

                // PDC rows are fetched as of ToDate and are matched to parties by PartyID in the
                // loop, the same way as cheques in hand.
                dsPDCOnHand = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.FCAGetQueryTypeDataReport, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.FCAGetQueryGetPDCInHandForPartyLedger, m_InfoCluster.CompanyInfo.Basic.DBName, ToDate);
                if (FCAValidateData.IsNotValidDataSet(dsPDCOnHand))
                    dsPDCOnHand = null;
            }
            #region Where condition for parameters
            // Each filter appended below follows one pattern: a SQL IN list is built from the
            // parameter's value at the current ParamIndex, the raw value is added to
            // l_ParamValues, and the index advances. The position of a value in l_ParamValues must
            // therefore match the index passed to CommaSeperatedIDs; for example, with only GL and
            // Party filtered, GL uses index 0 and Party uses index 1.
            string WhereClause = string.Empty;
            List<String> l_ParamValues = new List<string>();
            int ParamIndex = 0;

            // A list set to "all" adds no condition, so no parameter value is consumed for it.
            if (GLParam.ListState != FCADataReportListStateEnum.FCADRLSAll)
            {
                WhereClause += " And TM.GLID IN (" + FCADBQueries.CommaSeperatedIDs(GLParam.Value, ParamIndex) + ") ";
                l_ParamValues.Add(GLParam.Value);
                ParamIndex += 1;
            }
            if (PartyParam.ListState != FCADataReportListStateEnum.FCADRLSAll)
            {
                WhereClause += " And TM.PartyID IN (" + FCADBQueries.CommaSeperatedIDs(PartyParam.Value, ParamIndex) + ") ";
                l_ParamValues.Add(PartyParam.Value);
                ParamIndex += 1;
            }
            // Category and territory filter on the party master row, not on the transaction, and
            // apply only when the parameter is visible on the report.
            if (CategoryParam.Visible == true && CategoryParam.ListState != FCADataReportListStateEnum.FCADRLSAll)
            {
                WhereClause += " And MstParty.CategoryID IN (" + FCADBQueries.CommaSeperatedIDs(CategoryParam.Value, ParamIndex) + ") ";
                l_ParamValues.Add(CategoryParam.Value);
                ParamIndex += 1;
            }
            // Territory also needs at least one list item, so an empty territory list never
            // produces an IN condition.
            if (TerritoryParam.Visible == true && TerritoryParam.ListState != FCADataReportListStateEnum.FCADRLSAll && TerritoryParam.ListItemCount > 0)
            {
                WhereClause += " And MstParty.TerritoryID IN (" + FCADBQueries.CommaSeperatedIDs(TerritoryParam.Value, ParamIndex) + ") ";
                l_ParamValues.Add(TerritoryParam.Value);
                ParamIndex += 1;
            }
            if (SalesmanParam.Visible == true && SalesmanParam.ListItemCount > 0)
            {
                // For users whose employee-data right is FCANonSalesmanData, the salesman filter
                // is applied even when every salesman is selected. For other users it is applied
                // only when the list is not set to "all".
                if (m_InfoCluster.UserDataRights.EmployeeData == CaltaNiaUtility.LANRERIAEmployeeData.FCANonSalesmanData ||
                    (SalesmanParam.ListState != FCADataReportListStateEnum.FCADRLSAll))
                {
                    WhereClause += " And MstParty.SalesmanID IN (" + FCADBQueries.CommaSeperatedIDs(SalesmanParam.Value, ParamIndex) + ") ";
                    l_ParamValues.Add(SalesmanParam.Value);
                    ParamIndex += 1;
                }
            }
            // The branch filter is driven by count, not list state: selecting as many branches as
            // the company has is treated as "all" and adds no condition.
            if (BranchParam.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                WhereClause += " And TM.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(BranchParam.Value, ParamIndex) + ") ";
                l_ParamValues.Add(BranchParam.Value);
                ParamIndex += 1;
            }
            // Division is filtered whenever the parameter is visible, regardless of how many
            // divisions are selected.
            if (DivisionParam.Visible == true)
            {
                WhereClause += " And TM.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(DivisionParam.Value, ParamIndex) + ") ";
                l_ParamValues.Add(DivisionParam.Value);
                ParamIndex += 1;
            }
            #endregion
            #region Actual whole Query
            string[] Replacements = null;
            string l_Query = string.Empty;
            // These two fragments must be used together. joinDivision adds the DivisionName and
            // DivisionID columns read when isCombinedDivision is true, and groupByDivision adds
            // the same columns to GROUP BY so the aggregate stays valid.
            string joinDivision = isCombinedDivision ? " MstDivision.Name as DivisionName, TM.DivisionID, " : "";
            string groupByDivision = isCombinedDivision ? " ,MstDivision.Name, TM.DivisionID " : "";

            // Every branch sums only transactions dated strictly before FromDate; later rows
            // contribute 0. DebitCredit 0 counts as positive and any other value as negative. For
            // example, a debit of 500 and a credit of 200 before FromDate give Amount 300, and a
            // credit-only 150 gives -150. Excluded rows and rows with no party are left out in
            // every branch.
            if (isTradeDebtors == true)
            {

                // Trade-debtor grouping: party, territory, salesman, city and currency, with no GL
                // or sub-party columns. That is why the row-filling code must not read GLID or
                // SubPartyID when isTradeDebtors is true.
                l_Query = " Select MstTerritory.Name as AreaName,MstSalesTeam.Name as SalesmanName,MstParty.ID as PartyID, MstParty.Name as PartyName, MstParty.Code as PartyCode, " +
                                "MstParty.IDName as PartyIDName,  MstCurrency.ID as CurID, MstCurrency.Name as CurName, MstCity.Name as CityName, " +
                                joinDivision +
                                " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then Amount Else -Amount End) Else 0 End) as Amount, " +
                                "  Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then CurAmount Else -CurAmount End) Else 0 End) as CurAmount " +
                                " From EtTransactionMaster TM " +
                                " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = TM.PartyID " +
                                " LEFT OUTER JOIN MstCurrency ON MstCurrency.ID = TM.CurID " +
                                " LEFT OUTER JOIN MstDivision ON MstDivision.ID = TM.DivisionID " +
                                " LEFT OUTER JOIN MstCity ON MstCity.ID = MstParty.CityID " +
                                " LEFT OUTER JOIN MstTerritory ON MstTerritory.ID = MstParty.TerritoryID " +
                                " LEFT OUTER JOIN MstSalesTeam ON MstSalesTeam.ID = MstParty.SalesmanID " +
                                " Where ISNULL(TM.Exclude,0) = 0 And TM.PartyID IS NOT NULL " + WhereClause +
                                " Group By MstTerritory.Name ,MstSalesTeam.Name ,MstParty.ID , MstParty.Name,MstParty.Code, MstParty.IDName,  MstCurrency.ID, MstCurrency.Name, MstCity.Name " + groupByDivision;
            }
            else if (FCAConvert.ToInt32(ReportSubTypeParam.Value) == 3)
            {
                // Sub-type 3 groups by party, currency and GL, so one opening row is produced for
                // each party, currency and ledger combination.
                l_Query = " Select MstTerritory.Name as AreaName,MstSalesTeam.Name as SalesmanName,MstParty.ID as PartyID, MstParty.Name as PartyName, MstParty.Code as PartyCode,MstParty.IDName as PartyIDName,  MstCurrency.ID as CurID, MstCurrency.Name as CurName, TM.GLID, MstLedger.Name as GLName, MstCity.Name as CityName, " +
                                joinDivision +
                                " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then Amount Else -Amount End) Else 0 End) as Amount, " +
                                "  Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then CurAmount Else -CurAmount End) Else 0 End) as CurAmount " +
                                " From EtTransactionMaster TM " +
                                " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = TM.PartyID " +
                                " LEFT OUTER JOIN MstCity ON MstCity.ID = MstParty.CityID " +
                                " LEFT OUTER JOIN MstCurrency ON MstCurrency.ID = TM.CurID " +
                                " LEFT OUTER JOIN MstLedger ON MstLedger.ID = TM.GLID " +
                                " LEFT OUTER JOIN MstDivision ON MstDivision.ID = TM.DivisionID " +
                                " LEFT OUTER JOIN MstTerritory ON MstTerritory.ID = MstParty.TerritoryID " +
                                " LEFT OUTER JOIN MstSalesTeam ON MstSalesTeam.ID = MstParty.SalesmanID " +
                                " Where ISNULL(TM.Exclude,0) = 0 And TM.PartyID IS NOT NULL " + WhereClause +
                                " Group By MstTerritory.Name ,MstSalesTeam.Name ,MstParty.ID , MstParty.Name,MstParty.Code, MstParty.IDName,  MstCurrency.ID, MstCurrency.Name, TM.GLID, MstLedger.Name, MstCity.Name " + groupByDivision;
            }
            else if (FCAConvert.ToInt32(ReportSubTypeParam.Value) == 0)
            {
                // Sub-type 0 groups by party only, with no GL, currency or sub-party columns,
                // giving one opening row per party (and per division when combined).
                l_Query = " Select MstTerritory.Name as AreaName,MstSalesTeam.Name as SalesmanName,MstParty.ID as PartyID, MstParty.Name as PartyName,MstParty.Code as PartyCode, " +
                                "MstParty.IDName as PartyIDName, MstCity.Name as CityName, " +
                                joinDivision +
                                " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then Amount Else -Amount End) Else 0 End) as Amount, " +
                                "  Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then CurAmount Else -CurAmount End) Else 0 End) as CurAmount " +
                                " From EtTransactionMaster TM " +
                                " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = TM.PartyID " +
                                " LEFT OUTER JOIN MstCity ON MstCity.ID = MstParty.CityID " +
                                " LEFT OUTER JOIN MstDivision ON MstDivision.ID = TM.DivisionID " +
                                " LEFT OUTER JOIN MstTerritory ON MstTerritory.ID = MstParty.TerritoryID " +
                                " LEFT OUTER JOIN MstSalesTeam ON MstSalesTeam.ID = MstParty.SalesmanID " +
                                " Where ISNULL(TM.Exclude,0) = 0 And TM.PartyID IS NOT NULL " + WhereClause +
                                " Group By MstTerritory.Name ,MstSalesTeam.Name ,MstParty.ID, MstParty.Name,MstParty.Code, MstParty.IDName, MstCity.Name " + groupByDivision;
            }
            else if (FCAConvert.ToInt32(ReportSubTypeParam.Value) == 1)
            {
                // Sub-type 1 groups by party and GL.
                l_Query = " Select MstTerritory.Name as AreaName,MstSalesTeam.Name as SalesmanName,MstParty.ID as PartyID, MstParty.Name as PartyName,MstParty.Code as PartyCode, " +
                                "MstParty.IDName as PartyIDName, TM.GLID, MstLedger.Name as GLName, MstCity.Name as CityName, " +
                                joinDivision +
                                " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then Amount Else -Amount End) Else 0 End) as Amount, " +
                                "  Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then CurAmount Else -CurAmount End) Else 0 End) as CurAmount " +
                                " From EtTransactionMaster TM " +
                                " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = TM.PartyID " +
                                " LEFT OUTER JOIN MstCity ON MstCity.ID = MstParty.CityID " +
                                " LEFT OUTER JOIN MstLedger ON MstLedger.ID = TM.GLID " +
                                " LEFT OUTER JOIN MstDivision ON MstDivision.ID = TM.DivisionID " +
                                " LEFT OUTER JOIN MstTerritory ON MstTerritory.ID = MstParty.TerritoryID " +
                                " LEFT OUTER JOIN MstSalesTeam ON MstSalesTeam.ID = MstParty.SalesmanID " +
                                " Where ISNULL(TM.Exclude,0) = 0 And TM.PartyID IS NOT NULL " + WhereClause +
                                " Group By MstTerritory.Name ,MstSalesTeam.Name ,MstParty.ID , MstParty.Name,MstParty.Code, MstParty.IDName,  TM.GLID, MstLedger.Name, MstCity.Name " + groupByDivision;
            }
            else if (FCAConvert.ToInt32(ReportSubTypeParam.Value) == 2)
            {
                // Sub-type 2 groups by party, sub-party and GL. The sub-party join is on the
                // transaction's SubPartyID, so transactions without a sub-party form their own
                // group with null sub-party columns.
                l_Query = " Select MstTerritory.Name as AreaName,MstSalesTeam.Name as SalesmanName,MstParty.ID as PartyID, MstParty.Name as PartyName,MstParty.Code as PartyCode, " +
                                "MstParty.IDName as PartyIDName,  MstSubParty.ID as SubPartyID, MstSubParty.Name as SubPartyName, TM.GLID, MstLedger.Name as GLName, MstCity.Name as CityName, " +
                                joinDivision +
                                " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then Amount Else -Amount End) Else 0 End) as Amount, " +
                                "  Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then CurAmount Else -CurAmount End) Else 0 End) as CurAmount " +
                                " From EtTransactionMaster TM " +
                                " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = TM.PartyID " +
                                " LEFT OUTER JOIN MstCity ON MstCity.ID = MstParty.CityID " +
                                " LEFT OUTER JOIN MstBusinessPartnerSub MstSubParty ON MstSubParty.ID = TM.SubPartyID " +
                                " LEFT OUTER JOIN MstLedger ON MstLedger.ID = TM.GLID " +
                                " LEFT OUTER JOIN MstDivision ON MstDivision.ID = TM.DivisionID " +
                                " LEFT OUTER JOIN MstTerritory ON MstTerritory.ID = MstParty.TerritoryID " +
                                " LEFT OUTER JOIN MstSalesTeam ON MstSalesTeam.ID = MstParty.SalesmanID " +
                                " Where ISNULL(TM.Exclude,0) = 0 And TM.PartyID IS NOT NULL " + WhereClause +
                                " Group By MstTerritory.Name ,MstSalesTeam.Name ,MstParty.ID , MstParty.Name,MstParty.Code, MstParty.IDName,  MstSubParty.ID, MstSubParty.Name, TM.GLID, MstLedger.Name, MstCity.Name " + groupByDivision;
            }
            else if (FCAConvert.ToInt32(ReportSubTypeParam.Value) == 4)
            {
                // Sub-type 4 is the finest grouping: party, sub-party, currency and GL. For any
                // sub-type other than 0 to 4 in the non-trade path, no branch runs and l_Query is
                // still empty when it is passed to GetQuery.
                l_Query = " Select MstTerritory.Name as AreaName,MstSalesTeam.Name as SalesmanName,MstParty.ID as PartyID, MstParty.Name as PartyName,MstParty.Code as PartyCode, " +
                                "MstParty.IDName as PartyIDName,  MstSubParty.ID as SubPartyID, MstSubParty.Name as SubPartyName, MstCurrency.ID as CurID, MstCurrency.Name as CurName, " +
                                "TM.GLID, MstLedger.Name as GLName, MstCity.Name as CityName, " +
                                joinDivision +
                                " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then Amount Else -Amount End) Else 0 End) as Amount, " +
                                "  Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then CurAmount Else -CurAmount End) Else 0 End) as CurAmount " +
                                " From EtTransactionMaster TM " +
                                " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = TM.PartyID " +
                                " LEFT OUTER JOIN MstBusinessPartnerSub MstSubParty ON MstSubParty.ID = TM.SubPartyID " +
                                " LEFT OUTER JOIN MstCity ON MstCity.ID = MstParty.CityID " +
                                " LEFT OUTER JOIN MstCurrency ON MstCurrency.ID = TM.CurID " +
                                " LEFT OUTER JOIN MstLedger ON MstLedger.ID = TM.GLID " +
                                " LEFT OUTER JOIN MstDivision ON MstDivision.ID = TM.DivisionID " +
                                " LEFT OUTER JOIN MstTerritory ON MstTerritory.ID = MstParty.TerritoryID " +
                                " LEFT OUTER JOIN MstSalesTeam ON MstSalesTeam.ID = MstParty.SalesmanID " +
                                " Where ISNULL(TM.Exclude,0) = 0 And TM.PartyID IS NOT NULL " + WhereClause +
                                " Group By MstTerritory.Name ,MstSalesTeam.Name ,MstParty.ID ,MstParty.Code, MstParty.Name, MstParty.IDName,  MstSubParty.ID, MstSubParty.Name, MstCurrency.ID, MstCurrency.Name, " +
                                "TM.GLID, MstLedger.Name, MstCity.Name " + groupByDivision;
            }

            // The raw text is wrapped by the shared query builder, which handles the
            // LANRERIA_QUERY_FORMATDATE markers before execution.
            l_Query = CaltaNiaUtility.FCADBQueries.GetQuery(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.FCAGetQueryTypeDataReport, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.FCAGetQueryExecuteSqlQuery, ref Replacements, l_Query);
            #endregion
            // The parameter array is passed in the same order the filters were appended, matching
            // the indices used while building WhereClause.
            DataSet dsTran = m_iUtilityDataAccess.GetData(l_Query, m_InfoCluster.CompanyInfo.Basic.DBName, l_ParamValues.ToArray());
            if (FCAValidateData.IsNotValidDataSet(dsTran))
                return;

            // newOpeningRow is reused for the opening row and for every cheque and PDC detail row
            // built inside the loop.
            DataRow newOpeningRow = null;
            // P and PDCP remember the party whose cheque and PDC rows were last appended.
            // Consecutive result rows for the same party (for example one per GL or currency)
            // therefore add those detail rows only once. The check compares only with the previous
            // party, so it suppresses repeats only when rows for one party come one after another.
            Guid P = Guid.Empty;
            Guid PDCP = Guid.Empty;
            double d_Amount = 0.0d;
            double d_CurAmount = 0.0d;

            foreach (DataRow dr in dsTran.Tables[0].Rows)
            {

                // Amount is the base-currency opening and CurAmount the foreign-currency one; both
                // keep the sign from the query.
                d_Amount = FCAConvert.ToDouble(dr["Amount"]);
                d_CurAmount = FCAConvert.ToDouble(dr["CurAmount"]);

                // A zero opening is kept only when the report already holds at least one row with
                // the same keys, so parties with no opening and no transactions in the period get
                // no row. Non-zero openings are always added.
                if (d_Amount == 0.0d)
                {
                    #region not to add a opening row if it's already exists in the record
                    // Builds a DataTable.Select filter on the report's F-prefixed key columns that
                    // mirrors the query's grouping. For sub-type 1 it becomes FPartyID = '<party>'
                    // And FGLID = '<gl>'; sub-type 2 adds FSubPartyID, and sub-type 3 adds FCurID.
                    string existParamValues = "FPartyID = '" + FCAConvert.ToGuid(dr["PartyID"]) + "'";
                    if (isTradeDebtors == false && FCAConvert.ToInt32(ReportSubTypeParam.Value) != 0) { existParamValues += " And FGLID = '" + FCAConvert.ToGuid(dr["GLID"]) + "'"; }
                    // The sub-type 3 and 4 arms add FCurID even for trade debtors, whose query
                    // also selects CurID. The sub-party key is added only outside the trade-debtor
                    // path, where SubPartyID exists.
                    if (isTradeDebtors == false && FCAConvert.ToInt32(ReportSubTypeParam.Value) == 2) { existParamValues += " And FSubPartyID = '" + FCAConvert.ToGuid(dr["SubPartyID"]) + "'"; }
                    else if (FCAConvert.ToInt32(ReportSubTypeParam.Value) == 3) { existParamValues += " And FCurID = '" + FCAConvert.ToGuid(dr["CurID"]) + "'"; }
                    else if (FCAConvert.ToInt32(ReportSubTypeParam.Value) == 4) { if (isTradeDebtors == false) { existParamValues += " And FSubPartyID = '" + FCAConvert.ToGuid(dr["SubPartyID"]) + "'"; } existParamValues += " And FCurID = '" + FCAConvert.ToGuid(dr["CurID"]) + "'"; }
                    DataRow[] existingRows = dsToModify.Tables[0].Select(existParamValues);
                    // Skips to the next result row without creating anything when no matching
                    // report row is found.
                    if (existingRows == null || existingRows.Length == 0) continue;
                    #endregion
                }
                newOpeningRow = dtReport.NewRow();

                // TVNo is set empty so the opening row carries no voucher number.
                UpdateColumn(newOpeningRow, "TVNo", "");
                UpdateColumn(newOpeningRow, "PartyIDName", dr["PartyIDName"]);
                UpdateColumn(newOpeningRow, "SalesmanName", dr["SalesmanName"]);
                UpdateColumn(newOpeningRow, "PartyCity", dr["CityName"]);
                UpdateColumn(newOpeningRow, "PartyTerritory", dr["AreaName"]);
                UpdateColumn(newOpeningRow, "FPartyID", dr["PartyID"]);


                // The name gets " - " plus the ID name only when the ID name is a valid string.
                // Party "Main" with ID name "P01" becomes "Main - P01"; with no ID name it stays
                // "Main".
                UpdateColumn(newOpeningRow, "PartyWithIDName", dr["PartyName"] + (FCAValidateData.IsValidString(dr["PartyIDName"]) ? (" - " + FCAConvert.ToString(dr["PartyIDName"])) : ""));
                // PartyWithCode is code then name, and PartyWithCodeCity is name, city and code,
                // each joined with " - ".
                UpdateColumn(newOpeningRow, "PartyWithCode", dr["PartyCode"] + " - " + FCAConvert.ToString(dr["PartyName"]));
                UpdateColumn(newOpeningRow, "PartyWithCodeCity", FCAConvert.ToString(dr["PartyName"]) + " - " + FCAConvert.ToString(dr["CityName"]) + " - " + dr["PartyCode"]);
                // The trade-debtor layout labels the opening in the month and voucher-type heading
                // columns and leaves VDate unset. The other layouts date the row at FromDate and
                // put the label in the contra-ledger column.
                if (isTradeDebtors == true)
                {
                    UpdateColumn(newOpeningRow, "TMonth", "   Opening");
                    UpdateColumn(newOpeningRow, "VTypeHeading", "   Opening");
                }
                else
                {
                    UpdateColumn(newOpeningRow, "VDate", FromDate);
                    UpdateColumn(newOpeningRow, "ContraLedgerName", "   Opening");
                }

                // Seeds the running-balance columns with the signed opening, so later balance
                // calculations start from it.
                UpdateColumn(newOpeningRow, "LANRERIARunningBalance", d_Amount);
                UpdateColumn(newOpeningRow, "LANRERIARunningBalanceFC", d_CurAmount);
                // A zero or positive opening goes to the debit columns. A negative one is negated
                // into the credit columns: Amount -150 gives CreditAmount 150. The
                // foreign-currency amount follows the base amount's side, even when its own sign
                // differs.
                if (d_Amount >= 0)
                {
                    UpdateColumn(newOpeningRow, "DebitAmount", d_Amount);
                    UpdateColumn(newOpeningRow, "FCDebitAmount", d_CurAmount);
                }
                else
                {
                    UpdateColumn(newOpeningRow, "CreditAmount", -d_Amount);
                    UpdateColumn(newOpeningRow, "FCCreditAmount", -d_CurAmount);
                }

                // GL columns are set only for non-trade sub-types other than 0, the cases whose
                // queries select GLID and GLName.
                if (isTradeDebtors == false && FCAConvert.ToInt32(ReportSubTypeParam.Value) != 0)
                {
                    UpdateColumn(newOpeningRow, "FGLID", dr["GLID"]);
                    UpdateColumn(newOpeningRow, "LedgerName", dr["GLName"]);
                }
                // These key columns mirror the ones used in the existence filter above, so
                // zero-balance lookups and the rows written use the same columns.
                if (isTradeDebtors == false && FCAConvert.ToInt32(ReportSubTypeParam.Value) == 2)
                {
                    UpdateColumn(newOpeningRow, "FSubPartyID", dr["SubPartyID"]);
                    UpdateColumn(newOpeningRow, "SubPartyName", dr["SubPartyName"]);
                }
                else if (FCAConvert.ToInt32(ReportSubTypeParam.Value) == 3)
                {
                    UpdateColumn(newOpeningRow, "FCurID", dr["CurID"]);
                    UpdateColumn(newOpeningRow, "CurrencyName", dr["CurName"]);
                }
                else if (FCAConvert.ToInt32(ReportSubTypeParam.Value) == 4)
                {
                    // The trade-debtors query has no sub-party columns; it does group by currency.
                    if (isTradeDebtors == false)
                    {
                        UpdateColumn(newOpeningRow, "FSubPartyID", dr["SubPartyID"]);
                        UpdateColumn(newOpeningRow, "SubPartyName", dr["SubPartyName"]);
                    }
                    UpdateColumn(newOpeningRow, "FCurID", dr["CurID"]);
                    UpdateColumn(newOpeningRow, "CurrencyName", dr["CurName"]);
                }

                // Division columns exist in the result only when joinDivision was added to the
                // query, so they must be read only under the same flag.
                if (isCombinedDivision)
                {
                    UpdateColumn(newOpeningRow, "FDivisionID", dr["DivisionID"]);
                    UpdateColumn(newOpeningRow, "DivisionName", dr["DivisionName"]);
                }

                // The opening row is added before any cheque or PDC rows for the same party, so
                // those detail rows follow it in table order.
                dtReport.Rows.Add(newOpeningRow);

                // The cheque rows for a party are added at most once for each run of consecutive
                // result rows with that party; P is updated even when the party has no cheques.
                if (showChequeOnHand == true && dsChequesOnHand != null && P != FCAConvert.ToGuid(dr["PartyID"]))
                {
                    // The filter compares PartyID as text, using the GUID's string form from the
                    // current result row.
                    DataRow[] rows = dsChequesOnHand.Tables[0].Select("PartyID = '" + dr["PartyID"] + "'");
                    P = FCAConvert.ToGuid(dr["PartyID"]);
                    if (rows != null && rows.Length > 0)
                    {
                        // d accumulates the party's cheque amounts so the last detail row can
                        // carry their total.
                        double d = 0.0d;
                        foreach (DataRow dr1 in rows)
                        {
                            // Each cheque becomes its own row dated at its present date and shown
                            // as a debit. It carries only the party key, not GL, currency or
                            // division keys.
                            newOpeningRow = dtReport.NewRow();
                            UpdateColumn(newOpeningRow, "FPartyID", dr["PartyID"]);
                            UpdateColumn(newOpeningRow, "VDate", dr1["PresentDate"]);
                            UpdateColumn(newOpeningRow, "TVNo", dr1["VNo"]);
                            UpdateColumn(newOpeningRow, "ContraLedgerName", "Cheques In Hand");
                            UpdateColumn(newOpeningRow, "ContraParty_SubLedger", "Cheques In Hand");
                            UpdateColumn(newOpeningRow, "TChequeNo", dr1["ChequeNo"]);

                            // The display name is built from the cheque dataset's own PartyName
                            // and IDName, then suffixed so these rows stand apart from the ledger
                            // rows.
                            UpdateColumn(newOpeningRow, "PartyWithIDName", dr1["PartyName"] + (FCAValidateData.IsValidString(dr1["IDName"]) ? (" - " + FCAConvert.ToString(dr1["IDName"])) : "") + " - Cheques In Hand");

                            UpdateColumn(newOpeningRow, "DebitAmount", dr1["Amount"]);
                            d += FCAConvert.ToDouble(dr1["Amount"]);
                            dtReport.Rows.Add(newOpeningRow);
                        }
                        // Only the last added row gets the total. With cheques of 1000 and 250,
                        // the second cheque row shows running balance 1250 and the first has none
                        // set.
                        UpdateColumn(dtReport.Rows[dtReport.Rows.Count - 1], "LANRERIARunningBalance", d);
                    }
                }



                // PDC rows are built the same way as cheque rows, using their own dataset and
                // last-party marker (PDCP), so a party can get both blocks one after the other.
                if (showChequeOnHand == true && dsPDCOnHand != null && PDCP != FCAConvert.ToGuid(dr["PartyID"]))
                {
                    // PDC rows are matched with the same PartyID text filter as cheques.
                    DataRow[] rows = dsPDCOnHand.Tables[0].Select("PartyID = '" + dr["PartyID"] + "'");
                    PDCP = FCAConvert.ToGuid(dr["PartyID"]);
                    if (rows != null && rows.Length > 0)
                    {
                        double d = 0.0d;
                        foreach (DataRow dr1 in rows)
                        {
                            newOpeningRow = dtReport.NewRow();
                            UpdateColumn(newOpeningRow, "FPartyID", dr["PartyID"]);
                            UpdateColumn(newOpeningRow, "VDate", dr1["PresentDate"]);
                            UpdateColumn(newOpeningRow, "TVNo", dr1["VNo"]);
                            UpdateColumn(newOpeningRow, "ContraLedgerName", "Cheques In Hand");
                            UpdateColumn(newOpeningRow, "ContraParty_SubLedger", "Cheques In Hand");
                            UpdateColumn(newOpeningRow, "TChequeNo", dr1["ChequeNo"]);
                            // The contra-ledger text is the same as for cheques in hand; only the
                            // name suffix " - PDC In Hand" tells PDC rows apart.
                            UpdateColumn(newOpeningRow, "PartyWithIDName", dr1["PartyName"] + (FCAValidateData.IsValidString(dr1["IDName"]) ? (" - " + FCAConvert.ToString(dr1["IDName"])) : "") + " - PDC In Hand");

                            UpdateColumn(newOpeningRow, "DebitAmount", dr1["Amount"]);
                            d += FCAConvert.ToDouble(dr1["Amount"]);
                            dtReport.Rows.Add(newOpeningRow);
                        }
                        // The PDC total for the party is written to the last PDC row added,
                        // mirroring the cheque block.
                        UpdateColumn(dtReport.Rows[dtReport.Rows.Count - 1], "LANRERIARunningBalance", d);
                    }
                }
            }
            // Runs after the loop, so it receives the table with every opening and detail row
            // added; if no transaction data came back, the early return skips this call.
            UpdateDataset(ref dsToModify, dtReport, "");

        }
        /// <summary>
        /// Adds one opening row per party for the transaction-summary layout, using the same
        /// parameter-to-WHERE pattern with only GL, party, branch and division filters. Unlike the
        /// party-ledger version, it has no sub-type grouping, no foreign-currency amount, no cheque
        /// rows and no zero-balance check, so every party returned gets a row even when its opening
        /// is 0.
        /// </summary>
        private void InsertOpeningRow_PartyLedgerTransactionSummary(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            DataTable dtReport = dsToModify.Tables[0];

            // Category, territory and salesman are not read here, so those report filters do not
            // narrow the summary openings.
            FCADataReportParameterInfo BranchParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNameBranch);
            FCADataReportParameterInfo DivisionParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNameDivision);
            FCADataReportParameterInfo GLParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNameGL);
            FCADataReportParameterInfo PartyParam = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FCADRPNameParty);


            // Only the From date is needed, since the query sums transactions before it and has no
            // upper bound.
            DateTime FromDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FCADRPNameFromDate));
            #region Where condition for parameters
            string WhereClause = string.Empty;
            List<String> l_ParamValues = new List<string>();
            int ParamIndex = 0;

            // The GL filter here tests the party master's GLID, not the transaction's GLID as in
            // the party-ledger method, so it selects parties by their own ledger.
            if (GLParam.ListState != FCADataReportListStateEnum.FCADRLSAll)
            {
                WhereClause += " And MstParty.GLID IN (" + FCADBQueries.CommaSeperatedIDs(GLParam.Value, ParamIndex) + ") ";
                l_ParamValues.Add(GLParam.Value);
                ParamIndex += 1;
            }
            if (PartyParam.ListState != FCADataReportListStateEnum.FCADRLSAll)
            {
                WhereClause += " And TM.PartyID IN (" + FCADBQueries.CommaSeperatedIDs(PartyParam.Value, ParamIndex) + ") ";
                l_ParamValues.Add(PartyParam.Value);
                ParamIndex += 1;
            }

            // As above, choosing every branch by count adds no branch condition.
            if (BranchParam.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                WhereClause += " And TM.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(BranchParam.Value, ParamIndex) + ") ";
                l_ParamValues.Add(BranchParam.Value);
                ParamIndex += 1;
            }
            // A visible division parameter always adds the division IN list.
            if (DivisionParam.Visible == true)
            {
                WhereClause += " And TM.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(DivisionParam.Value, ParamIndex) + ") ";
                l_ParamValues.Add(DivisionParam.Value);
                ParamIndex += 1;
            }
            #endregion
            #region Actual whole Query
            string[] Replacements = null;
            string l_Query = string.Empty;
            // Groups by party ID and name only, so divisions and ledgers are merged into one
            // signed base-currency sum per party; debits before FromDate add and credits subtract.
            l_Query = " Select MstParty.ID as PartyID, MstParty.Name as PartyName, " +
                                " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(FromDate.Date) + ") then (Case DebitCredit When 0 then Amount Else -Amount End) Else 0 End) as Amount " +
                                "  From EtTransactionMaster TM " +
                                " LEFT OUTER JOIN MstBusinessPartner MstParty ON MstParty.ID = TM.PartyID " +
                                " Where ISNULL(TM.Exclude,0) = 0 And TM.PartyID IS NOT NULL " + WhereClause +
                                " Group By MstParty.ID, MstParty.Name ";
            // The query goes through the same wrapper as the ledger version before execution.
            l_Query = CaltaNiaUtility.FCADBQueries.GetQuery(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.FCAGetQueryTypeDataReport, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.FCAGetQueryExecuteSqlQuery, ref Replacements, l_Query);
            #endregion
            // An invalid result returns early, leaving dsToModify unchanged.
            DataSet dsTran = m_iUtilityDataAccess.GetData(l_Query, m_InfoCluster.CompanyInfo.Basic.DBName, l_ParamValues.ToArray());
            if (FCAValidateData.IsNotValidDataSet(dsTran))
                return;

            DataRow newOpeningRow = null;
            double d_Amount = 0.0d;

            // One summary row is written per party returned, with no check against existing report
            // rows.
            foreach (DataRow dr in dsTran.Tables[0].Rows)
            {
                d_Amount = FCAConvert.ToDouble(dr["Amount"]);

                newOpeningRow = dtReport.NewRow();

                UpdateColumn(newOpeningRow, "FPartyID", dr["PartyID"]);
                UpdateColumn(newOpeningRow, "PartyName", dr["PartyName"]);
                // The summary layout marks openings in VTypeHeading with the bracketed label
                // rather than in the date or contra-ledger columns.
                UpdateColumn(newOpeningRow, "VTypeHeading", "[Opening]");

                // The opening is written to the during-period debit or credit column by sign, with
                // zero going to DuringDrAmount; an opening of -80 becomes DuringCrAmount 80.
                if (d_Amount >= 0)
                {
                    UpdateColumn(newOpeningRow, "DuringDrAmount", d_Amount);
                }
                else
                {
                    UpdateColumn(newOpeningRow, "DuringCrAmount", -d_Amount);
                }

                dtReport.Rows.Add(newOpeningRow);
            }
            // Passes back the same table that was modified in place, as the ledger method does.
            UpdateDataset(ref dsToModify, dtReport, "");

        }
    }
}
