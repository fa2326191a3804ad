/*
 * Builds opening-balance rows for two ledger reports and adds them to the first table of the
 * report dataset. Each method turns the report's filter parameters into extra WHERE clauses,
 * keeping a running parameter number and a list of values in the same order. It then assembles one
 * grouped SQL query, passes it through FCADBQueries.GetQuery and runs it against the company
 * database through m_iUtilityDataAccess. The query nets debits against credits dated before
 * PeriodFrom into one signed amount per group, in both base and foreign currency. Each result row
 * becomes a new report row dated PeriodFrom and labelled as an opening, with its amount on the
 * debit or credit side by sign; UpdateDataset is called last with the extended table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlTypes;
using CaltaNiaUtility;

namespace NorlaRex
{
    /// <summary>
    /// FCA Report Utility Class, Encapsulates all Data Report Functions to Generate User Reports
    /// </summary>
    public partial class LANRERIADataReportUtility
    {
        #region ReportDataSetup

        #region Ledger Book

        #region Attribute Ledger Book

        /// <summary>
        /// Inserts Opening Balance Rows for GL Attributes
        /// </summary>
        private void InsertOpeningRow_AttributeLedger(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            // Opening rows are created from, and added back to, the first table of the incoming
            // dataset. They therefore have exactly its columns and end up beside the transaction
            // rows already in it.
            DataTable dtNewRows = dsToModify.Tables[0];
            FCADataReportParameterInfo branchIDPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_BranchIDs);
            FCADataReportParameterInfo divisionIDPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_DivisionIDs);
            FCADataReportParameterInfo glIDsPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_GLIDs);
            FCADataReportParameterInfo slIDsPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_SLIDs);
            FCADataReportParameterInfo empIDsPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_EmployeeIDs);

            // Only attribute lists 1 to 5 are read here as general filters; attributes 6 to 10 are
            // filtered only when one of them is the grouped attribute chosen below.
            FCADataReportParameterInfo attributeIDs1Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs1);
            FCADataReportParameterInfo attributeIDs2Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs2);
            FCADataReportParameterInfo attributeIDs3Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs3);
            FCADataReportParameterInfo attributeIDs4Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs4);
            FCADataReportParameterInfo attributeIDs5Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs5);

            // Set by the switch on AttribNo to the parameter of the attribute the openings are
            // grouped by; its list state decides whether that column gets its own filter.
            FCADataReportParameterInfo LedgerAttributeParToModify = null;

            // The group primary key value picks the grouping column: 1 to 10 select a ledger
            // attribute and 11 selects the employee. The group ledger value picks which ledger,
            // sub-ledger or currency columns are added to the grouping.
            FCADataReportParameterInfo GroupAttributePar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_GroupPrimaryKey);
            FCADataReportParameterInfo GroupLedgerPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_GroupLedger);

            // PeriodFrom is the report start date. Every transaction dated before it counts toward
            // the opening, and each new row is stamped with it.
            DateTime PeriodFrom = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.rptPrm_PeriodFrom));

            // Collects the optional WHERE clauses. Each clause starts with " And " so the whole
            // string can follow the fixed conditions of the query as it is.
            string strChkCondition = string.Empty;

            List<string> lstParamValues = new List<string>();

            // Counts the clauses emitted so far. Each clause passes the current paramNo to
            // CommaSeperatedIDs and then appends its value to lstParamValues, so a value's
            // position in the list equals the number used for its clause. For example, with branch
            // and division filters active, branch uses 0 and division uses 1, and the next clause
            // would get 2.
            int paramNo = 0;
            // Both values are parsed once here as integers and drive the two switches below.
            int AttribNo = FCAConvert.ToInt32(GroupAttributePar.Value);
            int GroupByTypeNo = FCAConvert.ToInt32(GroupLedgerPar.Value);

            // The branch clause is added only when the number of selected branches differs from
            // the company's BranchCount. With every branch selected, no clause is emitted and no
            // value is queued, so paramNo stays unchanged for the filters that follow.
            if (branchIDPar.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                strChkCondition += " And EtTransactionMaster.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(branchIDPar.Value, paramNo) + ") ";
                lstParamValues.Add(branchIDPar.Value);
                paramNo++;
            }

            // The division filter depends only on visibility, not on a list state.
            if (divisionIDPar.Visible)
            {
                strChkCondition += " And EtTransactionMaster.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(divisionIDPar.Value, paramNo) + ") ";
                lstParamValues.Add(divisionIDPar.Value);
                paramNo++;
            }

            // In this method the GL, SL, employee and first five attribute lists narrow the query
            // only when they are visible and in the IncludeIDs state. A list in any other state
            // adds nothing.
            if (glIDsPar.Visible && glIDsPar.ListState == FCADataReportListStateEnum.IncludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLID IN (" + FCADBQueries.CommaSeperatedIDs(glIDsPar.Value, paramNo) + ") ";
                lstParamValues.Add(glIDsPar.Value);
                paramNo++;
            }

            if (slIDsPar.Visible && slIDsPar.ListState == FCADataReportListStateEnum.IncludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.SLID IN (" + FCADBQueries.CommaSeperatedIDs(slIDsPar.Value, paramNo) + ") ";
                lstParamValues.Add(slIDsPar.Value);
                paramNo++;
            }

            if (empIDsPar.Visible && empIDsPar.ListState == FCADataReportListStateEnum.IncludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.EmpID IN (" + FCADBQueries.CommaSeperatedIDs(empIDsPar.Value, paramNo) + ") ";
                lstParamValues.Add(empIDsPar.Value);
                paramNo++;
            }

            // All five attribute filters have the same shape and differ only in the column
            // GLAttribID1 to GLAttribID5 and the parameter they read.
            if (attributeIDs1Par.Visible && attributeIDs1Par.ListState == FCADataReportListStateEnum.IncludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID1 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs1Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs1Par.Value);
                paramNo++;
            }
            if (attributeIDs2Par.Visible && attributeIDs2Par.ListState == FCADataReportListStateEnum.IncludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID2 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs2Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs2Par.Value);
                paramNo++;
            }
            if (attributeIDs3Par.Visible && attributeIDs3Par.ListState == FCADataReportListStateEnum.IncludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID3 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs3Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs3Par.Value);
                paramNo++;
            }
            if (attributeIDs4Par.Visible && attributeIDs4Par.ListState == FCADataReportListStateEnum.IncludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID4 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs4Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs4Par.Value);
                paramNo++;
            }
            if (attributeIDs5Par.Visible && attributeIDs5Par.ListState == FCADataReportListStateEnum.IncludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID5 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs5Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs5Par.Value);
                paramNo++;
            }

            // These are three names for the chosen attribute. attributefieldID is the SQL column
            // that is filtered and grouped on, attributefieldIDinSelect is the report column that
            // receives the ID, and attributefield is the report column that receives the name.
            string attributefieldID = string.Empty;
            string attributefield = string.Empty;
            string attributefieldIDinSelect = string.Empty;

            // Example: AttribNo 3 groups and filters on GLAttribID3, writes the ID into
            // FGLAttribID3 and writes the name into GLAttrib3. Value 11 switches to EmpID, with
            // FEmpID and EmployeeCodeName as the report columns.
            switch (AttribNo)
            {
                case 1:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs1);

                    attributefieldID = "EtTransactionMaster.GLAttribID1";
                    attributefieldIDinSelect = "FGLAttribID1";
                    attributefield = "GLAttrib1";

                    break;

                case 2:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs2);

                    attributefieldID = "EtTransactionMaster.GLAttribID2";
                    attributefieldIDinSelect = "FGLAttribID2";
                    attributefield = "GLAttrib2";

                    break;

                case 3:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs3);

                    attributefieldID = "EtTransactionMaster.GLAttribID3";
                    attributefieldIDinSelect = "FGLAttribID3";
                    attributefield = "GLAttrib3";

                    break;

                case 4:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs4);

                    attributefieldID = "EtTransactionMaster.GLAttribID4";
                    attributefieldIDinSelect = "FGLAttribID4";
                    attributefield = "GLAttrib4";

                    break;

                case 5:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs5);

                    attributefieldID = "EtTransactionMaster.GLAttribID5";
                    attributefieldIDinSelect = "FGLAttribID5";
                    attributefield = "GLAttrib5";

                    break;

                case 6:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs6);

                    attributefieldID = "EtTransactionMaster.GLAttribID6";
                    attributefieldIDinSelect = "FGLAttribID6";
                    attributefield = "GLAttrib6";

                    break;

                case 7:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs7);

                    attributefieldID = "EtTransactionMaster.GLAttribID7";
                    attributefieldIDinSelect = "FGLAttribID7";
                    attributefield = "GLAttrib7";

                    break;

                case 8:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs8);

                    attributefieldID = "EtTransactionMaster.GLAttribID8";
                    attributefieldIDinSelect = "FGLAttribID8";
                    attributefield = "GLAttrib8";

                    break;

                case 9:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs9);

                    attributefieldID = "EtTransactionMaster.GLAttribID9";
                    attributefieldIDinSelect = "FGLAttribID9";
                    attributefield = "GLAttrib9";

                    break;

                case 10:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs10);

                    attributefieldID = "EtTransactionMaster.GLAttribID10";
                    attributefieldIDinSelect = "FGLAttribID10";
                    attributefield = "GLAttrib10";

                    break;

                case 11:

                    LedgerAttributeParToModify = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_EmployeeIDs);

                    attributefieldID = "EtTransactionMaster.EmpID";
                    attributefieldIDinSelect = "FEmpID";
                    attributefield = "EmployeeCodeName";

                    break;
            }

            // The chosen attribute's own parameter filters its column unless that parameter is in
            // the ExcludeIDs state. Unlike the filters above, this one does not check Visible and
            // does not require IncludeIDs.
            if (LedgerAttributeParToModify.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And " + attributefieldID + " IN (" + FCADBQueries.CommaSeperatedIDs(LedgerAttributeParToModify.Value, paramNo) + ") ";
                lstParamValues.Add(LedgerAttributeParToModify.Value);
                paramNo++;
            }

            // Load related Variable
            string[] strVariableList = null;

            string sqlQueryToModify = string.Empty;

            string strJoinPart = string.Empty;
            // Either table is joined under the alias Attribute. This lets the select and group-by
            // read Attribute.Name, and Attribute.Code for employees, without knowing which table
            // was joined.
            if (AttribNo >= 1 && AttribNo <= 10)
            {
                strJoinPart = " LEFT OUTER JOIN MstLedgerAttribute Attribute ON Attribute.ID = " + attributefieldID + " ";
            }
            else
            {
                strJoinPart = " LEFT OUTER JOIN PayMstEmployee Attribute ON Attribute.ID = " + attributefieldID + " ";
            }

            string strPrimaryKeySelList = string.Empty;
            string strPrimaryKeyGroupbyList = string.Empty;

            // The select piece ends with a comma because the Sum columns follow it, and the
            // group-by piece starts with one because it follows the attribute name. Value 1 adds
            // ledger, 2 adds currency, 3 adds both, and 4 adds ledger, sub-ledger and currency.
            // Any other value leaves both pieces empty, so openings are grouped by attribute
            // alone.
            switch (GroupByTypeNo)
            {
                case 1:

                    strPrimaryKeySelList = " EtTransactionMaster.GLID, MstLedger.Name as GLName, ";
                    strPrimaryKeyGroupbyList = " ,EtTransactionMaster.GLID, MstLedger.Name ";
                    break;

                case 2:
                    strPrimaryKeySelList = " EtTransactionMaster.CurID, MstCurrency.Name as CurName, ";
                    strPrimaryKeyGroupbyList = " ,EtTransactionMaster.CurID, MstCurrency.Name ";
                    break;

                case 3:
                    strPrimaryKeySelList = " EtTransactionMaster.GLID, MstLedger.Name as GLName,EtTransactionMaster.CurID, MstCurrency.Name as CurName, ";
                    strPrimaryKeyGroupbyList = " ,EtTransactionMaster.GLID, MstLedger.Name,EtTransactionMaster.CurID, MstCurrency.Name ";
                    break;

                case 4:
                    strPrimaryKeySelList = " EtTransactionMaster.GLID, MstLedger.Name as GLName, EtTransactionMaster.SLID, MstSubLedger.Name as SLName ,EtTransactionMaster.CurID, MstCurrency.Name as CurName, ";
                    strPrimaryKeyGroupbyList = " ,EtTransactionMaster.GLID, MstLedger.Name, EtTransactionMaster.SLID, MstSubLedger.Name,EtTransactionMaster.CurID, MstCurrency.Name ";
                    break;
            }

            // Each sum adds Amount when DebitCredit is 0 and subtracts it otherwise, counting only
            // rows dated before PeriodFrom. Example: debits of 500 and a credit of 200 before the
            // start give 300. Later rows still pass the WHERE but add 0, so a group with only
            // later activity yields an opening of 0. The name expression is repeated exactly in
            // Group By because SQL requires every non-aggregated select expression to appear
            // there; change both together.
            sqlQueryToModify = " Select " + attributefieldID + " as ID, " + ((AttribNo == 11) ? "Attribute.Code + '-' + Attribute.Name" : "Attribute.Name") + " as Name, " + strPrimaryKeySelList +
               " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(PeriodFrom) + ") then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, " +
               " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(PeriodFrom) + ") then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount " + // Foreign Currency
               " From EtTransactionMaster " + strJoinPart +
               " LEFT OUTER JOIN MstLedger ON MstLedger.ID = EtTransactionMaster.GLID " +
               " LEFT OUTER JOIN MstSubLedger ON MstSubLedger.ID = EtTransactionMaster.SLID " +
               " LEFT OUTER JOIN MstCurrency ON MstCurrency.ID = EtTransactionMaster.CurID " + // Foreign Currency
               " Where ISNULL(Exclude,0) = 0 And " + attributefieldID + " IS NOT NULL " + strChkCondition +
               " Group By " + attributefieldID + ", " + ((AttribNo == 11) ? "Attribute.Code + '-' + Attribute.Name" : "Attribute.Name") + " " + strPrimaryKeyGroupbyList;


            // The hand-built query goes through GetQuery with the opening-row subtype before it
            // runs, and only the returned text is executed. The LANRERIA_QUERY_FORMATDATE markers in
            // the query are part of that text.
            sqlQueryToModify = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportUtility, FCADBQueries.LANRERIAGetQuerySubType.FCARptUtility_OpeningRowInsertion, ref strVariableList, sqlQueryToModify);

            // Get Dataset
            DataSet dtOpenings = m_iUtilityDataAccess.GetData(sqlQueryToModify, m_InfoCluster.CompanyInfo.Basic.DBName, lstParamValues.ToArray());

            // Check Data is Available
            if (FCAValidateData.IsNotValidDataSet(dtOpenings))
            {
                // With no opening data the method returns before adding any rows or calling
                // UpdateDataset.
                return;
            }

            // Insert into First Dataset
            DataRow drNewRow = null;
            // Reassigned for every result row. The base and foreign amounts are handled in
            // parallel throughout.
            double dAmount = 0.0;
            double dAmountFC = 0.0; // Foreign Currency

            // The result's columns reveal which grouping the query used, because GLName, SLName
            // and CurName are returned only for certain GroupByTypeNo values. These columns are
            // checked below instead of re-reading the parameter.
            DataColumnCollection dtColCollection = dtOpenings.Tables[0].Columns;

            foreach (DataRow Row in dtOpenings.Tables[0].Rows)
            {
                dAmount = FCAConvert.ToDouble(Row["Amount"]);
                dAmountFC = FCAConvert.ToDouble(Row["CurAmount"]);

                drNewRow = dtNewRows.NewRow();

                // The ID and name go into the report columns chosen by the AttribNo switch, so the
                // opening lands under the same attribute as that attribute's transactions.
                UpdateColumn(drNewRow, attributefieldIDinSelect, Row["ID"]);
                UpdateColumn(drNewRow, attributefield, Row["Name"]); // Required Name should be the one used for Sorting

                UpdateColumn(drNewRow, "VDate", PeriodFrom); // To Make Sure Opening Comes in Top of Sorted List
                UpdateColumn(drNewRow, "ContraLedgerName", "   Opening"); // Leading 3 spaces are to allow also first voucher type opening balance
                // The signed opening amounts are written to the running-balance columns in both
                // currencies as they are, with their sign kept.
                UpdateColumn(drNewRow, "LANRERIARunningBalance", dAmount);
                UpdateColumn(drNewRow, "LANRERIARunningBalanceFC", dAmountFC);

                // A positive or zero amount goes to the debit side as is. A negative amount goes
                // to the credit side made positive, so -150 becomes CreditAmount 150. The side for
                // the foreign amount follows the sign of the base amount, not its own sign.
                if (dAmount >= 0)
                {
                    UpdateColumn(drNewRow, "DebitAmount", dAmount);
                    UpdateColumn(drNewRow, "FCDebitAmount", dAmountFC);
                }
                else
                {
                    UpdateColumn(drNewRow, "CreditAmount", -dAmount);
                    UpdateColumn(drNewRow, "FCCreditAmount", -dAmountFC);
                }

                // GLName is returned for GroupByTypeNo 1, 3 and 4, SLName only for 4, and CurName
                // for 2, 3 and 4. Each report name column is filled only when its source exists.
                if (dtColCollection.Contains("GLName"))
                {
                    UpdateColumn(drNewRow, "LedgerName", Row["GLName"]);
                }

                if (dtColCollection.Contains("SLName"))
                {
                    UpdateColumn(drNewRow, "SubLedgerName", Row["SLName"]);
                }

                if (dtColCollection.Contains("CurName"))
                {
                    UpdateColumn(drNewRow, "CurrencyName", Row["CurName"]);
                }

                // The row joins the same table that holds the loaded transactions, which is the
                // table later passed to UpdateDataset.
                dtNewRows.Rows.Add(drNewRow);
            }

            // Called once after all openings are added, with the extended first table and an empty
            // string as the third argument.
            UpdateDataset(ref dsToModify, dtNewRows, "");
        }

        #endregion

        #region General Ledger (Common)

        /// <summary>
        /// Inserts Opening Rows for General Ledgers
        /// </summary>
        private void InsertOpeningRow_GeneralLedger(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            // As in the attribute ledger, opening rows are built from and added to the first table
            // of the incoming dataset.
            DataTable dtNewRows = dsToModify.Tables[0];
            FCADataReportParameterInfo branchIDPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_BranchIDs);
            FCADataReportParameterInfo divisionIDPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_DivisionIDs);
            // In this method the ledger-group and ledger lists filter whenever they are not in the
            // ExcludeIDs state, even when hidden. The employee list and all ten attribute lists
            // must be visible as well as not excluded.
            FCADataReportParameterInfo glGroupIDsPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_GLGroupIDs);
            FCADataReportParameterInfo empIDsPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_EmpIDs);
            FCADataReportParameterInfo glIDPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_GLIDs);

            FCADataReportParameterInfo attributeIDs1Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs1);
            FCADataReportParameterInfo attributeIDs2Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs2);
            FCADataReportParameterInfo attributeIDs3Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs3);
            FCADataReportParameterInfo attributeIDs4Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs4);
            FCADataReportParameterInfo attributeIDs5Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs5);
            FCADataReportParameterInfo attributeIDs6Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs6);
            FCADataReportParameterInfo attributeIDs7Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs7);
            FCADataReportParameterInfo attributeIDs8Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs8);
            FCADataReportParameterInfo attributeIDs9Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs9);
            FCADataReportParameterInfo attributeIDs10Par = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_LedgerAttributeIDs10);

            // Its integer value selects the query shape: 0 groups per ledger, 1 per ledger and
            // sub-ledger, and 2 per ledger and currency.
            FCADataReportParameterInfo GroupPrimaryKeyPar = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.rptPrm_GroupPrimaryKey);
            DateTime PeriodFrom = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.rptPrm_PeriodFrom));

            // Parsed from the group parameter and compared with two fixed IDs below to set
            // IsStockLedger.
            System.Guid groupID = FCAConvert.ToGuid(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.rptPrm_GroupID));

            string strChkCondition = string.Empty;
            List<string> lstParamValues = new List<string>();

            // The same numbering rule as the attribute ledger applies: each clause uses the
            // current paramNo, then its value is appended to lstParamValues, keeping both in step.
            int paramNo = 0;

            // No branch clause is added when every branch of the company is selected.
            if (branchIDPar.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                strChkCondition += " And EtTransactionMaster.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(branchIDPar.Value, paramNo) + ") ";
                lstParamValues.Add(branchIDPar.Value);
                paramNo++;
            }

            if (divisionIDPar.Visible)
            {
                strChkCondition += " And EtTransactionMaster.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(divisionIDPar.Value, paramNo) + ") ";
                lstParamValues.Add(divisionIDPar.Value);
                paramNo++;
            }

            // This clause refers to MstLedger.GLGroupID. It works only because each of the three
            // query shapes below joins MstLedger; a new shape must keep that join.
            if (glGroupIDsPar.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And MstLedger.GLGroupID IN (" + FCADBQueries.CommaSeperatedIDs(glGroupIDsPar.Value, paramNo) + ") ";
                lstParamValues.Add(glGroupIDsPar.Value);
                paramNo++;
            }

            // Both checks are needed here: a hidden employee list adds no filter even when it is
            // not excluded.
            if (empIDsPar.Visible && empIDsPar.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.EmpID IN (" + FCADBQueries.CommaSeperatedIDs(empIDsPar.Value, paramNo) + ") ";
                lstParamValues.Add(empIDsPar.Value);
                paramNo++;
            }

            if (glIDPar.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And GLID IN (" + FCADBQueries.CommaSeperatedIDs(glIDPar.Value, paramNo) + ") ";
                lstParamValues.Add(glIDPar.Value);
                paramNo++;
            }

            // The ten attribute filters differ only in the column GLAttribID1 to GLAttribID10 and
            // the parameter read. Each one appends after the previous one, so paramNo keeps rising
            // in this order.
            if (attributeIDs1Par.Visible && attributeIDs1Par.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID1 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs1Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs1Par.Value);
                paramNo++;
            }
            if (attributeIDs2Par.Visible && attributeIDs2Par.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID2 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs2Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs2Par.Value);
                paramNo++;
            }
            if (attributeIDs3Par.Visible && attributeIDs3Par.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID3 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs3Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs3Par.Value);
                paramNo++;
            }
            if (attributeIDs4Par.Visible && attributeIDs4Par.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID4 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs4Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs4Par.Value);
                paramNo++;
            }
            if (attributeIDs5Par.Visible && attributeIDs5Par.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID5 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs5Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs5Par.Value);
                paramNo++;
            }

            if (attributeIDs6Par.Visible && attributeIDs6Par.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID6 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs6Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs6Par.Value);
                paramNo++;
            }
            if (attributeIDs7Par.Visible && attributeIDs7Par.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID7 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs7Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs7Par.Value);
                paramNo++;
            }
            if (attributeIDs8Par.Visible && attributeIDs8Par.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID8 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs8Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs8Par.Value);
                paramNo++;
            }
            if (attributeIDs9Par.Visible && attributeIDs9Par.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID9 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs9Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs9Par.Value);
                paramNo++;
            }
            if (attributeIDs10Par.Visible && attributeIDs10Par.ListState != FCADataReportListStateEnum.ExcludeIDs)
            {
                strChkCondition += " And EtTransactionMaster.GLAttribID10 IN (" + FCADBQueries.CommaSeperatedIDs(attributeIDs10Par.Value, paramNo) + ") ";
                lstParamValues.Add(attributeIDs10Par.Value);
                paramNo++;
            }

            // Load related Variable
            string[] strVariableList = null;

            string sqlQueryToModify = string.Empty;

            // When set, this forces the ledger-and-currency query and changes which columns
            // receive the opening label.
            bool IsStockLedger = false;

            // The text of groupID is compared with two fixed ID strings. Both sides are
            // upper-cased so that letter case in the GUID text cannot cause a mismatch.
            if (groupID.ToString().ToUpper() == "5F8B4B2C-11F4-4FBE-AB12-FABCA38E981B".ToUpper() || groupID.ToString().ToUpper() == "4B4FDC49-31A3-42FD-898D-BB26B6DBEC17".ToUpper())
            {
                IsStockLedger = true;
            }

            // Combined mode holds when the login division is the default combined division.
            bool IsCombinedDivisionMode = (m_InfoCluster.DivisionInfo.LoginDivisionID == FCAGuidConstants.DefCombinedDivisionID) ? true : false;

            // In combined mode the division name and ID are added to both the select and the
            // group-by lists. This gives one opening per ledger per division instead of one across
            // all divisions; outside that mode both pieces are empty strings.
            string strCombinedDivSelectionSelectPart = (IsCombinedDivisionMode) ? " MstDivision.Name as DivisionName, EtTransactionMaster.DivisionID, " : "";
            string strCombinedDivSelectionGroupByPart = (IsCombinedDivisionMode) ? " ,MstDivision.Name, EtTransactionMaster.DivisionID " : "";


            // The stock flag takes this branch whatever the key value is. All three shapes return
            // the same column names, filling unused SLID and CurID with the empty Guid as text and
            // their names with '' where a shape does not group on them. This lets the loop below
            // read GLID, GLName, Amount and CurAmount the same way for every shape.
            if ((FCAConvert.ToInt32(GroupPrimaryKeyPar.Value) == 2) || IsStockLedger)
            {
                // Ledger with Curr. as Primary Grouping  or Stock Ledger
                sqlQueryToModify = " Select EtTransactionMaster.GLID, MstLedger.Name as GLName, '" + System.Guid.Empty + "' as SLID, '' as SLName, " +
                    " EtTransactionMaster.CurID, MstCurrency.Name as CurName, " + strCombinedDivSelectionSelectPart +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(PeriodFrom) + ") then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(PeriodFrom) + ") then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount " + // Foreign Currency
                    " From EtTransactionMaster " +
                    " LEFT OUTER JOIN MstLedger ON MstLedger.ID = EtTransactionMaster.GLID " +
                    " LEFT OUTER JOIN MstCurrency ON MstCurrency.ID = EtTransactionMaster.CurID " + // Foreign Currency
                    " LEFT OUTER JOIN MstDivision ON MstDivision.ID = EtTransactionMaster.DivisionID " +
                    " Where ISNULL(Exclude,0) = 0 And EtTransactionMaster.GLID IS NOT NULL " + strChkCondition +
                    " Group By EtTransactionMaster.GLID, MstLedger.Name, EtTransactionMaster.CurID, MstCurrency.Name " + strCombinedDivSelectionGroupByPart;
            }
            else if (FCAConvert.ToInt32(GroupPrimaryKeyPar.Value) == 0)
            {
                // Ledger or Stock Ledger Grouping
                sqlQueryToModify = " Select EtTransactionMaster.GLID, MstLedger.Name as GLName, '" + System.Guid.Empty + "' as SLID, '' as SLName, " +
                    " '" + System.Guid.Empty + "' as CurID, '' as CurName, " + strCombinedDivSelectionSelectPart +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(PeriodFrom) + ") then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(PeriodFrom) + ") then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount " + // Foreign Currency
                    " From EtTransactionMaster " +
                    " LEFT OUTER JOIN MstLedger ON MstLedger.ID = EtTransactionMaster.GLID " +
                    " LEFT OUTER JOIN MstDivision ON MstDivision.ID = EtTransactionMaster.DivisionID " +
                    " Where ISNULL(Exclude,0) = 0 And EtTransactionMaster.GLID IS NOT NULL " + strChkCondition +
                    " Group By EtTransactionMaster.GLID, MstLedger.Name " + strCombinedDivSelectionGroupByPart;
            }
            else if (FCAConvert.ToInt32(GroupPrimaryKeyPar.Value) == 1)
            {
                // Sub-Ledger Grouping
                sqlQueryToModify = " Select EtTransactionMaster.GLID, MstLedger.Name as GLName, EtTransactionMaster.SLID as SLID, MstSubLedger.Name as SLName, " +
                    " '" + System.Guid.Empty + "' as CurID, '' as CurName, " + strCombinedDivSelectionSelectPart +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(PeriodFrom) + ") then (Case When DebitCredit = 0 then Amount else -Amount End) Else 0 End) as Amount, " +
                    " Sum(Case When VDate < LANRERIA_QUERY_FORMATDATE(" + FCAConvert.ToDateString(PeriodFrom) + ") then (Case When DebitCredit = 0 then CurAmount else -CurAmount End) Else 0 End) as CurAmount " + // Foreign Currency
                    " From EtTransactionMaster " +
                    " LEFT OUTER JOIN MstLedger ON MstLedger.ID = EtTransactionMaster.GLID " +
                    " LEFT OUTER JOIN MstSubLedger ON MstSubLedger.ID = EtTransactionMaster.SLID " +
                    " LEFT OUTER JOIN MstDivision ON MstDivision.ID = EtTransactionMaster.DivisionID " +
                    " Where ISNULL(Exclude,0) = 0 And EtTransactionMaster.GLID IS NOT NULL " + strChkCondition +
                    " Group By EtTransactionMaster.GLID, MstLedger.Name, EtTransactionMaster.SLID, MstSubLedger.Name " + strCombinedDivSelectionGroupByPart;
            }

            // The same query type and subtype as the attribute-ledger method are used, so both
            // kinds of opening query are prepared the same way before GetData runs them with the
            // queued parameter values.
            sqlQueryToModify = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataReportUtility, FCADBQueries.LANRERIAGetQuerySubType.FCARptUtility_OpeningRowInsertion, ref strVariableList, sqlQueryToModify);

            // Get Dataset
            DataSet dtOpenings = m_iUtilityDataAccess.GetData(sqlQueryToModify, m_InfoCluster.CompanyInfo.Basic.DBName, lstParamValues.ToArray());

            // Check Data is Available
            if (FCAValidateData.IsNotValidDataSet(dtOpenings))
            {
                // No rows are added and UpdateDataset is not called when the query returns nothing
                // usable.
                return;
            }

            // Insert into First Dataset
            DataRow drNewRow = null;
            // The base and foreign amounts are reassigned for each result row.
            double dAmount = 0.0;
            double dAmountFC = 0.0; // Foreign Currency

            foreach (DataRow Row in dtOpenings.Tables[0].Rows)
            {
                dAmount = FCAConvert.ToDouble(Row["Amount"]);
                dAmountFC = FCAConvert.ToDouble(Row["CurAmount"]);

                drNewRow = dtNewRows.NewRow();

                // Every query shape returns GLID and GLName, so the ledger ID and name are always
                // copied.
                UpdateColumn(drNewRow, "FGLID", Row["GLID"]);
                UpdateColumn(drNewRow, "LedgerName", Row["GLName"]);

                UpdateColumn(drNewRow, "VDate", PeriodFrom); // To Make Sure Opening Comes in Top of Sorted List

                // Stock rows carry the opening label in TMonth and VTypeHeading, while other
                // ledgers carry it in ContraLedgerName. The column used depends on the flag set
                // from groupID, not on the grouping key.
                if (IsStockLedger)
                {
                    UpdateColumn(drNewRow, "TMonth", "   Opening"); // Leading 3 spaces are to allow also first voucher type opening balance
                    UpdateColumn(drNewRow, "VTypeHeading", "   Opening");
                }
                else
                {
                    UpdateColumn(drNewRow, "ContraLedgerName", "   Opening"); // Leading 3 spaces are to allow also first voucher type opening balance
                }

                // The signed amounts go to the running-balance columns in both currencies, with
                // their sign kept.
                UpdateColumn(drNewRow, "LANRERIARunningBalance", dAmount);
                UpdateColumn(drNewRow, "LANRERIARunningBalanceFC", dAmountFC);

                // This uses the same split as the attribute ledger: zero or more goes to debit as
                // is, and a negative amount goes to credit made positive. The foreign side follows
                // the base amount's sign.
                if (dAmount >= 0)
                {
                    UpdateColumn(drNewRow, "DebitAmount", dAmount);
                    UpdateColumn(drNewRow, "FCDebitAmount", dAmountFC);
                }
                else
                {
                    UpdateColumn(drNewRow, "CreditAmount", -dAmount);
                    UpdateColumn(drNewRow, "FCCreditAmount", -dAmountFC);
                }

                // Sub-ledger columns are copied only for key 1 and currency columns only for key
                // 2. On the stock path with any other key the query still groups by currency, but
                // the currency is not copied into the row.
                if (FCAConvert.ToInt32(GroupPrimaryKeyPar.Value) == 1)
                {
                    UpdateColumn(drNewRow, "FSLID", Row["SLID"]);
                    UpdateColumn(drNewRow, "SubLedgerName", Row["SLName"]);
                }
                else if (FCAConvert.ToInt32(GroupPrimaryKeyPar.Value) == 2)
                {
                    UpdateColumn(drNewRow, "FCurID", Row["CurID"]);
                    UpdateColumn(drNewRow, "CurrencyName", Row["CurName"]);
                }

                // Division columns are filled only in combined mode, matching the extra columns
                // selected by the query in that mode.
                if (IsCombinedDivisionMode)
                {
                    UpdateColumn(drNewRow, "FDivisionID", Row["DivisionID"]);
                    UpdateColumn(drNewRow, "DivisionName", Row["DivisionName"]);
                }

                dtNewRows.Rows.Add(drNewRow);
            }

            // The extended first table is passed to UpdateDataset once, after every opening row
            // has been added.
            UpdateDataset(ref dsToModify, dtNewRows, "");
        }

        #endregion

        #endregion

        #endregion ReportDataSetup
    }
}
