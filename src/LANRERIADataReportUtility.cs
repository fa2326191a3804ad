/*
 * Builds SQL source text for the two sides of a mapping type and runs a query against the company
 * database. GetTableNameFormMappingRegister turns a mapping type into two parenthesized
 * derived-table strings, leaving a side empty when that type has no table for it. GetMisDataset
 * passes a raw query through the shared query builder, executes it on the company's database and
 * returns the resulting DataSet, or null on any failure. The two methods share no state, and
 * neither calls the other.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Every non-empty output is a parenthesized select exposing the columns ID and Name, so
        /// all sources have the same two-column shape whichever master table they read.
        /// </summary>
        private static void GetTableNameFormMappingRegister(CaltaNiaUtility.LANRERIAMappingType mappingType, out string strTable1, out string strTable2)
        {
            // Every switch branch below assigns both outputs again, so these first assignments are
            // the values only until the switch runs.
            strTable1 = string.Empty;
            strTable2 = string.Empty;
            string strTableProvider = "(Select ID, Name From MstBusinessPartner)";
            string strTableProviderSub = "(Select ID, Name From MstBusinessPartnerSub)";

            // Branches and warehouses live in the same MstBranchWarehouse table and are told apart
            // only by MasterType. The enum member is cast to int and concatenated as a number, so
            // the filter depends on those enum values matching what is stored in the table.
            string strTableBranch = "(Select ID, Name From MstBranchWarehouse Where MasterType = " + (int)CaltaNiaUtility.LANRERIAMenuMaster.MT_BranchMaster + ")";
            string strTableWarehouse = "(Select ID, Name From MstBranchWarehouse Where MasterType = " + (int)CaltaNiaUtility.LANRERIAMenuMaster.MT_WarehouseMaster + ")";

            string strTableDivision = "(Select ID, Name From MstDivision)";
            string strTableCurrency = "(Select ID, Name From MstCurrency)";
            string strTableItem = "(Select ID, Name From MstItem)";
            string strTableItemSub = "(Select ID, Name From MstItemSubGroup)";
            string strTableItemGrp = "(Select ID, Name From MstItemGroup)";

            // Each case pairs a first source with a second one. Division is the second source in
            // more cases than any other table, followed by Branch and then Currency.
            switch (mappingType)
            {
                case CaltaNiaUtility.LANRERIAMappingType.MT_T2Name:
                    strTable1 = strTableProvider;
                    strTable2 = strTableBranch;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_T3Name:
                    strTable1 = strTableProvider;
                    strTable2 = strTableDivision;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_T4Name:
                    strTable1 = strTableProvider;
                    strTable2 = strTableCurrency;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_T8Name:
                    strTable1 = strTableItem;
                    strTable2 = strTableDivision;
                    break;
                // Branch appears as the first source here and as the second source in the T2 and
                // warehouse mappings, so the same subquery text can fill either position.
                case CaltaNiaUtility.LANRERIAMappingType.MT_BranchDivision:
                    strTable1 = strTableBranch;
                    strTable2 = strTableDivision;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_WarehouseBranch:
                    strTable1 = strTableWarehouse;
                    strTable2 = strTableBranch;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_WarehouseDivision:
                    strTable1 = strTableWarehouse;
                    strTable2 = strTableDivision;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_ItemGroupDivision:
                    strTable1 = strTableItemGrp;
                    strTable2 = strTableDivision;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_ItemSubGroupDivision:
                    strTable1 = strTableItemSub;
                    strTable2 = strTableDivision;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_BusinessPartnerSubDivision:
                    strTable1 = strTableProviderSub;
                    strTable2 = strTableDivision;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_BusinessPartnerSubCurrency:
                    strTable1 = strTableProviderSub;
                    strTable2 = strTableCurrency;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_SubLedgerCode:
                    strTable1 = "(Select ID, Name From MstSubLedger)";
                    strTable2 = strTableDivision;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_EmployeeLeave:
                    strTable1 = "(Select ID, Name From PayMstEmployee)";
                    strTable2 = "(Select ID, Name From PayMstLeave)";
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_LedgerCurrency:
                    strTable1 = "(Select ID, Name From MstLedger)";
                    strTable2 = strTableCurrency;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_LeaveDivision:
                    strTable1 = "(Select ID, Name From PayMstLeave)";
                    strTable2 = strTableDivision;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_ProjectDivision:
                    strTable1 = "(Select ID, Name From MstProject)";
                    strTable2 = strTableDivision;
                    break;
                // All five BranchMapping types share one shape: no first source and branches as
                // the second. Changing one of them does not affect the others, because each has
                // its own case.
                case CaltaNiaUtility.LANRERIAMappingType.MT_BranchMapping1:
                    strTable1 = "";
                    strTable2 = strTableBranch;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_BranchMapping2:
                    strTable1 = "";
                    strTable2 = strTableBranch;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_BranchMapping3:
                    strTable1 = "";
                    strTable2 = strTableBranch;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_BranchMapping4:
                    strTable1 = "";
                    strTable2 = strTableBranch;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_BranchMapping5:
                    strTable1 = "";
                    strTable2 = strTableBranch;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_FirstApprovalIDCode:
                    // This source reads UserMaster from the LANRERIA_REPORT_COMPANYNAME database
                    // through a database-qualified name, and aliases UserName as Name to keep the
                    // ID, Name shape of the other sources.
                    strTable1 = "(Select ID, UserName as Name From LANRERIA_REPORT_COMPANYNAME..UserMaster)";
                    strTable2 = "(Select ID, Name From PayMstEmployee)";
                    break;
                // This is the only case with a first source and an empty second source.
                case CaltaNiaUtility.LANRERIAMappingType.MT_EmployeeActivation:
                    strTable1 = "(Select ID, Name From PayMstEmployee)";
                    strTable2 = "";
                    break;
                // Like the BranchMapping cases, this case has only a second source, and that
                // source is division.
                case CaltaNiaUtility.LANRERIAMappingType.MT_DivisionMapping:
                    strTable1 = "";
                    strTable2 = strTableDivision;
                    break;
                case CaltaNiaUtility.LANRERIAMappingType.MT_ProjectSiteMapping:
                    strTable1 = "";
                    strTable2 = "(Select ID, Name From MstProjectSite)";
                    break;
                // A type not listed above gets two empty strings, the same result as the cases
                // that name no table on either side.
                default:
                    strTable1 = "";
                    strTable2 = "";
                    break;
            }
        }

        /// <summary>
        /// Wraps the caller's SQL with FCADBQueries.GetQuery, using the general-query type and
        /// subtype, then runs it on the database named in the company's basic info.
        /// </summary>
        private static DataSet GetMisDataset(string query)
        {
            try
            {
                // Starts as null and is passed by ref, as the GetQuery signature requires.
                string[] arrParams = null;
                string strQry = CaltaNiaUtility.FCADBQueries.GetQuery(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.GenQuery,
                                                      CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.SubGenQuery1, ref arrParams, query);

                // No values are bound, but GetData still receives an empty, non-null array rather
                // than null.
                List<string> arrValues = new List<string>();
                // The result of GetData is cast to DataSet. If the result is some other type, the
                // cast throws inside the try block and the method returns null.
                return (DataSet)m_iUtilityDataAccess.GetData(strQry, m_InfoCluster.CompanyInfo.Basic.DBName, arrValues.ToArray());
            }
            catch
            {
                // Any exception from building the query, from data access or from the cast ends up
                // here. Callers must therefore treat null as "no data" and cannot tell the causes
                // apart.
                return null;
            }
        }
    }
}
