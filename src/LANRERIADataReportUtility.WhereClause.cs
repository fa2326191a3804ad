/*
 * Builds report WHERE-clause fragments from filter settings and the values chosen in report
 * parameters. FillControlDetail turns stored filter details into PrintControlProperty entries,
 * keeping only those the company, inventory and document setup allow through IsSetUpAllowed.
 * CreateWhereClause walks such a list and returns one fragment per ParamName. It fills an ordered
 * parameter list that "{n}" placeholders point into, and appends any collected ID lists after all
 * placeholder values. GetRecursiveChild expands selected IDs into related IDs through a database
 * query, and AddRowFormatColumn adds row-styling columns to a result table.
 */
using CaltaNiaUtility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Returns null, with queryParameters null, when a required input or the UserType parameter
        /// is missing. Otherwise it returns a dictionary keyed by ParamName whose values are
        /// strings of " And ..." conditions. A condition refers to a value either by "{n}", where n
        /// indexes queryParameters, or by "COMMA_SEPERATED_IN_PARAMETERS" plus k, where k indexes
        /// lstChildIds. Those lists are appended to queryParameters at the end.
        /// </summary>
        public static Dictionary<string, string> CreateWhereClause(string strQuery,
            LANRERIADataReportParameters reportParameters, List<PrintControlProperty> lstPrintControlProperty,
            string strDataDBName, IFCAUtilityDataAccess iLANRERIAUtilityDataAccess, LANRERIAInfoCluster infoCluster,
            out List<object> queryParameters)
        {
            queryParameters = null;
            if (reportParameters == null || lstPrintControlProperty == null ||
                String.IsNullOrWhiteSpace(strDataDBName) || iLANRERIAUtilityDataAccess == null)
                return null;
            // UserType is mandatory. Its integer value later decides whether a single selection in
            // a multi-select combo becomes an IN-list condition.
            var objPrintControlProperty = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.UserType);
            if (objPrintControlProperty == null)
                return null;
            LANRERIAServiceUserType userType = (LANRERIAServiceUserType)LANRERIAConvert.ToInt32(objPrintControlProperty.Value);
            Dictionary<string, string> dictionaryWhereClause = new Dictionary<string, string>();
            queryParameters = new List<object>();
            List<string> lstChildIds = new List<string>();
            // Every queryParameters.Add below is paired with one increment of this counter, so it
            // equals queryParameters.Count until the child ID lists are appended. That keeps each
            // "{n}" placeholder aligned with the value just added.
            int querParamCount = 0;
            var objPrintControlPropertyAgent = reportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.txtUSERID);
            // Defaults to Code when no txtUSERID parameter is supplied; only the value Name
            // changes how agent and performer filters are built.
            LANRERIAEmployeeData employeeKnownAs = LANRERIAEmployeeData.Code; 
            if(objPrintControlPropertyAgent!=null)
                employeeKnownAs = (LANRERIAEmployeeData)LANRERIAConvert.ToInt32(objPrintControlPropertyAgent.Value.ToString());
            foreach (var obj in lstPrintControlProperty)
            {
                // Filters with no FilterFieldName add no dictionary entry at all.
                if (!String.IsNullOrWhiteSpace(obj.FilterFieldName))
                {
                    // With no query text every filter gets an entry. With query text, a filter is
                    // skipped unless its ParamName occurs somewhere in the query, as a plain
                    // substring match.
                    if (String.IsNullOrWhiteSpace(strQuery))
                    {
                        if (!dictionaryWhereClause.ContainsKey(obj.ParamName))
                            dictionaryWhereClause.Add(obj.ParamName, String.Empty);
                    }
                    else
                    {
                        if (!strQuery.Contains(obj.ParamName))
                            continue;
                        if (!dictionaryWhereClause.ContainsKey(obj.ParamName))
                            dictionaryWhereClause.Add(obj.ParamName, String.Empty);
                    }
                    // Stays empty when ControlName does not parse to a known parameter name, so
                    // the entry still exists but gains nothing.
                    string strWhereClause = String.Empty;
                    LANRERIADataReportParameterNameEnum parameterName;
                    if (Enum.TryParse(obj.ControlName, out parameterName))
                    {
                        var infoControl = reportParameters.GetParamInfo(parameterName);
                        if (infoControl.ControlType == LANRERIADataReportParamControlTypeEnum.ComboItems)
                        {
                            if (obj.SelectionOption == LANRERIAReportFilterSelectionOption.Multiple)
                            {
                                // A multi-select filter that has a dependent child filter
                                // contributes nothing itself.
                                if (ChildFilterExist(reportParameters, parameterName))
                                    continue;

                                int selectedItemsCount = 0;
                                // Counts comma-separated selected values, so "A,B,C" gives 3 and
                                // an empty value gives 0.
                                if (!String.IsNullOrWhiteSpace(infoControl.Value))
                                {
                                    selectedItemsCount = infoControl.Value.Split(',').Count();
                                }

                                // Uses the ID-list form for division and branch, for agent or
                                // performer filters unless employees are shown by Name, for an ALL
                                // operator, and for exactly one selected item when the user type
                                // is not None.
                                if (parameterName == LANRERIADataReportParameterNameEnum.txtDivisionCode ||
                                    parameterName == LANRERIADataReportParameterNameEnum.txtBranchCode ||
                                    ((parameterName == LANRERIADataReportParameterNameEnum.txtPerformerCode ||
                                    obj.FltName == LANRERIAMasterListType.EmployeeMasterAgentKind.ToString() ||
                                    parameterName == LANRERIADataReportParameterNameEnum.txtAgentCode ||
                                    obj.FltName == LANRERIAMasterListType.AgentMaster.ToString()) &&
                                    employeeKnownAs != LANRERIAEmployeeData.Name) ||
                                    (LANRERIAConvert.ToString(obj.FieldOperator).ToUpper().Trim() == "ALL") ||
                                    (selectedItemsCount == 1 && userType != LANRERIAServiceUserType.None))
                                {
                                    // When the number of selected branches equals the company's
                                    // branch count, every branch is selected, so no branch
                                    // condition is added.
                                    if (parameterName == LANRERIADataReportParameterNameEnum.txtBranchCode
                                        && infoControl.SelectedItemCount == infoCluster.CompanyDivisionSetup.Basic.BranchCount)
                                        continue;
                                    // An empty or blank list yields " And 1=2 ", a condition no
                                    // row satisfies, so the report returns nothing instead of
                                    // everything.
                                    if(infoControl.ListItemCount <= 0 || infoControl.ListState==LANRERIADataReportListStateEnum.Blank)
                                    {
                                        strWhereClause = strWhereClause + " And 1=2 ";
                                    }
                                    else
                                    {
                                        // When IsRecursiveChild returns false, the selected value
                                        // itself is stored. Either way the condition uses the
                                        // index of the last lstChildIds entry, for example the
                                        // third list gets suffix 2.
                                        if (!IsRecursiveChild(parameterName, infoControl, strDataDBName, iLANRERIAUtilityDataAccess,
                                            lstChildIds,obj.SelectionOption == LANRERIAReportFilterSelectionOption.Multiple))
                                            lstChildIds.Add(infoControl.Value);
                                        strWhereClause = strWhereClause + " And " + obj.FilterFieldName +
                                            " IN COMMA_SEPERATED_IN_PARAMETERS" + (lstChildIds.Count - 1).ToString();
                                    }
                                }
                                else if (infoControl.ListState == LANRERIADataReportListStateEnum.NoSelectAll ||
                                    infoControl.ListState == LANRERIADataReportListStateEnum.Blank ||
                                    infoControl.ListItemCount <= 0)
                                {
                                    continue;
                                }
                                else if (obj.FltName == LANRERIAMasterListType.PriceList.ToString())
                                {
                                    queryParameters.Add(infoControl.Value);
                                    strWhereClause = strWhereClause + " And " + obj.FilterFieldName + " IN ({"
                                        + querParamCount.ToString() + "})";
                                    querParamCount++;
                                }
                                else
                                {
                                    if (!IsRecursiveChild(parameterName, infoControl, strDataDBName, iLANRERIAUtilityDataAccess,
                                        lstChildIds, obj.SelectionOption == LANRERIAReportFilterSelectionOption.Multiple))
                                        lstChildIds.Add(infoControl.Value);
                                    strWhereClause = strWhereClause + " And " + obj.FilterFieldName +
                                        " IN COMMA_SEPERATED_IN_PARAMETERS" + (lstChildIds.Count - 1).ToString();
                                }
                            }
                            else
                            {
                                // Single-select path. If IsRecursiveChild reports a match, the
                                // condition points at the last lstChildIds entry, and no
                                // placeholder value is added here.
                                if (IsRecursiveChild(parameterName, infoControl, strDataDBName, iLANRERIAUtilityDataAccess,
                                    lstChildIds, obj.SelectionOption == LANRERIAReportFilterSelectionOption.Multiple))
                                {
                                    strWhereClause = strWhereClause + " And " + obj.FilterFieldName +
                                        " IN COMMA_SEPERATED_IN_PARAMETERS" + (lstChildIds.Count - 1).ToString();
                                }
                                else if(obj.FltName == LANRERIAMasterListType.PriceList.ToString())
                                {
                                    queryParameters.Add(infoControl.Value);
                                    // This branch adds a value but does not increment the counter
                                    // itself; the check after the if-chain does that.
                                    strWhereClause = strWhereClause + " And " + obj.FilterFieldName + " = ({"
                                        + querParamCount.ToString() + "})";
                                    
                                }
                                else if(infoControl.SelectedItemCount > 0)
                                {
                                     // Transmission types are compared as quoted text: apostrophes
                                     // are doubled and the placeholder is wrapped in quotes. Other
                                     // masters wrap the placeholder in the
                                     // LANRERIA_QUERY_FORMATUNIQUEID token.
                                     if(obj.FltName==LANRERIAMasterListType.TransmissionType.ToString())
                                     {
                                         queryParameters.Add(infoControl.Value.Replace("'", "''"));
                                         strWhereClause = strWhereClause + " And " + obj.FilterFieldName + " = '{"
                                            + querParamCount.ToString() + "}'";
                                     }
                                    else
                                    {
                                        queryParameters.Add(infoControl.Value);
                                        strWhereClause = strWhereClause + " And " + obj.FilterFieldName + " = LANRERIA_QUERY_FORMATUNIQUEID({"
                                           + querParamCount.ToString() + "}) ";
                                    }

                                }
                                // Increments only when this single-select path added a value,
                                // which restores the counter invariant for all three adding
                                // branches and for the ones that add nothing.
                                if (queryParameters.Count > querParamCount)
                                    querParamCount++;
                            }
                        }
                        else if (infoControl.ControlType == LANRERIADataReportParamControlTypeEnum.Int)
                        {
                            // For these two parameters the value Both means no filter; any other
                            // value becomes an equality condition on its integer.
                            if (parameterName == LANRERIADataReportParameterNameEnum.SalaryWages ||
                                    parameterName == LANRERIADataReportParameterNameEnum.EmployeeType)
                            {
                                if ((parameterName == LANRERIADataReportParameterNameEnum.SalaryWages &&
                                     LANRERIAConvert.ToInt32(infoControl.Value) != (int)LANRERIASalaryWages.Both) ||
                                     (parameterName == LANRERIADataReportParameterNameEnum.EmployeeType &&
                                    LANRERIAConvert.ToInt32(infoControl.Value)!=(int)LANRERIAEmployeeType.Both))
                                {
                                    queryParameters.Add(LANRERIAConvert.ToInt32(infoControl.Value));
                                    strWhereClause = strWhereClause + " And " + obj.FilterFieldName + " = ({"
                                        + querParamCount.ToString() + "})";
                                    querParamCount++;
                                }
                            }
                            else
                            {
                                // Other integer parameters are always filtered, including when the
                                // value converts to zero.
                                queryParameters.Add(LANRERIAConvert.ToInt32(infoControl.Value));
                                strWhereClause = strWhereClause + " And " + obj.FilterFieldName + " = ({"
                                    + querParamCount.ToString() + "})";
                                querParamCount++;
                            }
                            
                        }
                        else if (infoControl.ControlType == LANRERIADataReportParamControlTypeEnum.LongInt)
                        {
                            // An ALL operator adds the IN condition even when the list state is
                            // NoSelectAll, which the next branch would otherwise skip.
                            if (LANRERIAConvert.ToString(obj.FieldOperator).ToUpper().Trim() == "ALL")
                            {
                                queryParameters.Add(infoControl.Value);
                                strWhereClause = strWhereClause + " And " + obj.FilterFieldName + " IN ({"
                                    + querParamCount.ToString() + "})";
                                querParamCount++;
                            }
                            else if (infoControl.ListState == LANRERIADataReportListStateEnum.NoSelectAll)
                            {
                                continue;
                            }
                            else
                            {
                                queryParameters.Add(infoControl.Value);
                                strWhereClause = strWhereClause + " And " + obj.FilterFieldName + " IN ({"
                                    + querParamCount.ToString() + "})";
                                querParamCount++;
                            }

                        }
                        else if (infoControl.ControlType == LANRERIADataReportParamControlTypeEnum.String)
                        {
                            // A blank operator defaults to "=". The comparison with LIKE ignores
                            // case and surrounding spaces.
                            string opretor = obj.FieldOperator;
                            if(String.IsNullOrWhiteSpace(opretor))
                                opretor = "=";

                            if (opretor.ToUpper().Trim() == "LIKE")
                            {
                                // A LIKE filter with an empty value adds nothing.
                                if (!String.IsNullOrWhiteSpace(infoControl.Value) &&
                                   !String.IsNullOrWhiteSpace(obj.FilterFieldName))
                                {
                                    // FilterFieldName may list several columns separated by
                                    // commas; all of them share one "%value%" parameter, joined
                                    // with "or".
                                    var flds = obj.FilterFieldName.Split(',');
                                    if (flds != null && flds.Length > 0)
                                    {
                                        // The stored value already contains its quotes and
                                        // wildcards, with inner apostrophes doubled, so "O'Neil"
                                        // becomes "'%O''Neil%'".
                                        queryParameters.Add("'%" + infoControl.Value.Replace("'", "''") + "%'");
                                        strWhereClause = strWhereClause + " And (";
                                        for (int j=0;j< flds.Length;j++) {
                                            strWhereClause = strWhereClause + flds[j].Trim() + " Like {"
                                                + querParamCount.ToString() + "} or ";
                                        }
                                        // Drops the trailing "or " from the last column. For
                                        // fields "A, B" and counter 0 this gives " And (A Like {0}
                                        // or B Like {0}  )".
                                        strWhereClause = strWhereClause.Remove(strWhereClause.Length - 3) + " )";
                                        querParamCount++;
                                    }
                                }
                            }
                            else
                            {
                                // Plain text values are skipped when empty and otherwise stored
                                // quoted, with apostrophes doubled.
                                if (infoControl.ControlSubType == LANRERIADataReportParamControlSubTypeEnum.None)
                                {
                                    if (String.IsNullOrWhiteSpace(infoControl.Value))
                                        continue;

                                    queryParameters.Add("'" + infoControl.Value.Replace("'", "''") + "'");
                                }
                                else
                                {
                                    // Only the Numeric, Money and Percentage subtypes are
                                    // filtered, as doubles; any other subtype adds no condition.
                                    if (infoControl.ControlSubType != LANRERIADataReportParamControlSubTypeEnum.Numeric &&
                                   infoControl.ControlSubType != LANRERIADataReportParamControlSubTypeEnum.Money &&
                                   infoControl.ControlSubType != LANRERIADataReportParamControlSubTypeEnum.Percentage)
                                        continue;

                                    double result = LANRERIAConvert.ToDouble(infoControl.Value);
                                    // For adjustment amount and financial year, zero means "not
                                    // entered", so no condition is added.
                                    if (parameterName == LANRERIADataReportParameterNameEnum.txtAdjustmentAmount
                                        || parameterName == LANRERIADataReportParameterNameEnum.txtFinYear)
                                    {
                                        if (result == 0)
                                            continue;
                                    }

                                    queryParameters.Add(result);
                                }

                                // The operator text is inserted as given, for example ">=" gives "
                                // And Field >= {2}".
                                strWhereClause = strWhereClause + " And " + obj.FilterFieldName + " " + opretor + " {" + querParamCount + "}";
                                querParamCount++;
                            }
                        }
                        else if (infoControl.ControlType == LANRERIADataReportParamControlTypeEnum.DateTime)
                        {
                            // A Blank criterion whose date converts to the database minimum date
                            // is treated as unset and skipped.
                            DateTime result = LANRERIAConvert.ToDateTimeFromString(infoControl.Value);
                            var opr = obj.FieldOperator;
                            if (obj.FltCriterion == "Blank" &&
                                result == LANRERIAConvert.DBMinimumDate)
                                continue;

                            // When no operator is configured, period-from parameters use ">=" and
                            // period-to parameters use "<=", making an inclusive range.
                            if (String.IsNullOrWhiteSpace(opr))
                            {
                                if (parameterName == LANRERIADataReportParameterNameEnum.txtFilterPeriodFrom ||
                                     parameterName == LANRERIADataReportParameterNameEnum.txtViewPeriodFrom)
                                    opr = ">=";
                                else if (parameterName == LANRERIADataReportParameterNameEnum.txtFilterPeriodTo ||
                                    parameterName == LANRERIADataReportParameterNameEnum.txtViewPeriodTo)
                                    opr = "<=";
                            }
                            queryParameters.Add(result);
                            strWhereClause = strWhereClause + " And " + obj.FilterFieldName + " " + opr + " LANRERIA_QUERY_FORMATDATE({"
                                    + querParamCount.ToString() + "})";
                            querParamCount++;
                        }
                    }
                    // Appends to the entry created earlier, so several filters that share a
                    // ParamName concatenate their conditions.
                    dictionaryWhereClause[obj.ParamName] += strWhereClause;
                }
            }

            // Child ID lists go after every "{n}" value. With two placeholder values and one list,
            // the list lands at queryParameters[2], which is querParamCount plus its suffix 0.
            foreach (string strID in lstChildIds)
            {
                queryParameters.Add(strID);
            }
            return dictionaryWhereClause;
        }

        /// <summary>
        /// Returns null when any required input is missing. Otherwise it returns one
        /// PrintControlProperty per filter detail whose ControlName parses to a known parameter and
        /// passes IsSetUpAllowed, copying the detail's fields across unchanged.
        /// </summary>
        public static List<PrintControlProperty> FillControlDetail(string strDataDBName,
            List<LANRERIAReportFilterDetail> filterdetail, LANRERIAInfoCluster infoCluster,
            LANRERIAMenuMaster menuMaster, IFCAUtilityDataAccess utilityDataAccess)
        {
            if (String.IsNullOrWhiteSpace(strDataDBName) || filterdetail == null ||
                infoCluster == null || utilityDataAccess == null)
                return null;

            // Both values stay 0 when attribute levels are Level0 or the lookup fails.
            // IsSetUpAllowed then rejects every numbered item-attribute or sub-detail filter,
            // except item attributes on the menus it exempts.
            int MaxItemAttribute = 0;
            int MaxSubDetailAttribute = 0;
            if (infoCluster.CompanyDivisionSetup.Inventory.AttributeBasedOn != LANRERIAItemPropertyAtLevel.Level0 
                || infoCluster.CompanyDivisionSetup.Inventory.SDAttributeBasedOn != LANRERIAItemPropertyAtLevel.Level0)
            {
                // One query serves both attribute kinds; its first table is filtered by Type
                // below.
                DataSet dsset = utilityDataAccess.GetData(
                           FCADBQueries.LANRERIAGetQueryType.Utility, FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_QUERY_AT_LEVELDETAILS, strDataDBName, null);
                DataRow[] drs = null;
                if (!LANRERIAValidateData.IsNotValidDataSet(dsset))
                {
                    if (infoCluster.CompanyDivisionSetup.Inventory.AttributeBasedOn != LANRERIAItemPropertyAtLevel.Level0)
                    {
                        // Takes MaxSeq from the first row of the matching Type as the highest
                        // attribute number in use.
                        drs = dsset.Tables[0].Select("Type = " + (int)LANRERIAMenuMaster.AttributeMode);
                        if (drs != null && drs.Length > 0)
                            MaxItemAttribute = LANRERIAConvert.ToInt32(drs[0]["MaxSeq"]);
                    }

                    if (infoCluster.CompanyDivisionSetup.Inventory.SDAttributeBasedOn != LANRERIAItemPropertyAtLevel.Level0)
                    {
                        drs = dsset.Tables[0].Select("Type = " + (int)LANRERIAMenuMaster.SubDetailAttributeMode);
                        if (drs != null && drs.Length > 0)
                            MaxSubDetailAttribute = LANRERIAConvert.ToInt32(drs[0]["MaxSeq"]);
                    }
                }
            }

            List<PrintControlProperty> LstControl = new List<PrintControlProperty>();
            
            foreach (var objFilterDetail in filterdetail)
            {
                LANRERIADataReportParameterNameEnum parameterName;
                // Details whose ControlName does not parse are silently dropped.
                if (Enum.TryParse(objFilterDetail.ControlName, out parameterName))
                {
                    if (IsSetUpAllowed(parameterName, MaxItemAttribute, MaxSubDetailAttribute, infoCluster.CompanyDivisionSetup,
                        infoCluster.CompanyInfo, menuMaster, infoCluster.DocumentSetup))
                    {
                        PrintControlProperty objControlDetail = new PrintControlProperty();
                        objControlDetail.ControlName = objFilterDetail.ControlName;
                        objControlDetail.ControlLabelCaption = objFilterDetail.Caption;
                        objControlDetail.FilterFieldName = objFilterDetail.FilterFieldName;
                        objControlDetail.SelectionOption = objFilterDetail.SelectionOption;
                        objControlDetail.FltName = objFilterDetail.FltName;
                        objControlDetail.FieldOperator = objFilterDetail.Operator;
                        objControlDetail.ParamName = objFilterDetail.ParamName;
                        objControlDetail.ComboItems = objFilterDetail.ComboItems;
                        objControlDetail.DefaultValue = objFilterDetail.DefaultValue;
                        objControlDetail.FltCriterion = objFilterDetail.FltCriterion;
                        LstControl.Add(objControlDetail);
                    }
                }
            }
            return LstControl;
        }

        /// <summary>
        /// Returns false as soon as a rule finds that the company, inventory, taxation or document
        /// setup disables the feature behind this parameter, and true when no rule applies.
        /// </summary>
        private static bool IsSetUpAllowed(LANRERIADataReportParameterNameEnum parameterName,
         int MaxItemAttribute, int MaxSubDetailAttribute, LANRERIACompanyDivisionSetup companyDivisionSetup,
         LANRERIACompanyInfo companyInfo, LANRERIAMenuMaster menuMaster, LANRERIADocumentSetup documentSetup)
        {
            // The parameter's enum name is needed to match numbered families such as item
            // attribute or sub-detail names with a trailing number.
            string keyName = System.Enum.GetName(typeof(LANRERIADataReportParameterNameEnum), parameterName);

            if (parameterName == LANRERIADataReportParameterNameEnum.txtDivisionCode && companyInfo.Basic.DivisionApplicable == LANRERIAYesNo.YesNo0)
                return false;

            if (parameterName == LANRERIADataReportParameterNameEnum.txtWTOriginWHGRPCode && companyDivisionSetup.Inventory.WHGroupRequired == LANRERIAYesNo.YesNo0)
                return false;

            if (parameterName == LANRERIADataReportParameterNameEnum.txtFromWarehouseCode || parameterName == LANRERIADataReportParameterNameEnum.txtToWarehouseCode)
            {
                if (companyDivisionSetup.General.WareHouseApplicable == LANRERIAYesNo.YesNo0)
                    return false;
            }

            // Barcode needs inventory Level3, while SIF needs at least Level2 and relies on the
            // enum's ordering.
            if (parameterName == LANRERIADataReportParameterNameEnum.txtBarcode && companyDivisionSetup.Inventory.InventoryLevel != LANRERIAInventoryLevel.Level3)
                return false;

            if (parameterName == LANRERIADataReportParameterNameEnum.txtSIF && companyDivisionSetup.Inventory.InventoryLevel < LANRERIAInventoryLevel.Level2)
                return false;

            if (parameterName == LANRERIADataReportParameterNameEnum.txtItemSubDetail && companyDivisionSetup.Inventory.InventoryLevel == LANRERIAInventoryLevel.Level0)
                return false;

            if (parameterName == LANRERIADataReportParameterNameEnum.txtUPC && companyDivisionSetup.Inventory.UseUPC == LANRERIAYesNo.YesNo0)
                return false;

            if (parameterName == LANRERIADataReportParameterNameEnum.txtBrandCode && companyDivisionSetup.Inventory.BrandWiseDocument == LANRERIAYesNo.YesNo0)
                return false;

            // For a sub-detail name with a number suffix, for example suffix 4, the filter is kept
            // only if sub-detail attributes are enabled and MaxSubDetailAttribute is at least 4.
            if (LANRERIAConvert.LeftString(keyName, "txtItemSubDetail".Length) == "txtItemSubDetail")
            {
                if (companyDivisionSetup.Inventory.SDAttributeBasedOn == LANRERIAItemPropertyAtLevel.Level0 ||
                    MaxSubDetailAttribute < LANRERIAConvert.ToInt32(keyName.Substring("txtItemSubDetail".Length)))
                    return false;
            }
            else if (LANRERIAConvert.LeftString(keyName, "txtItemAttribute".Length) == "txtItemAttribute")
            {
                // Item-attribute filters are always kept on the listed item and inventory menus.
                // On other menus they need attributes enabled and a suffix no greater than
                // MaxItemAttribute.
                if (menuMaster != LANRERIAMenuMaster.ItemStoreSudoWrapper && 
                    menuMaster != LANRERIAMenuMaster.ItemMaster &&
                    menuMaster != LANRERIAMenuMaster.ItemStoreList && 
                    menuMaster != LANRERIAMenuMaster.ItemAttribute &&
                    menuMaster != LANRERIAMenuMaster.InventoryMovement && 
                    menuMaster != LANRERIAMenuMaster.InventoryPlanning && 
                    (companyDivisionSetup.Inventory.AttributeBasedOn == LANRERIAItemPropertyAtLevel.Level0 ||
                    MaxItemAttribute < LANRERIAConvert.ToInt32(keyName.Substring("txtItemAttribute".Length))))
                    return false;
            }
            else if (parameterName == LANRERIADataReportParameterNameEnum.txtCurrency && companyDivisionSetup.General.MultipleCurrency == LANRERIAYesNo.YesNo0)
                return false;

            // Reference is allowed on purchase orders and requisitions only when that document's
            // UseShipping setting is "1"; on other menus it falls through to the later checks.
            if (parameterName == LANRERIADataReportParameterNameEnum.txtReference)
            {
                if (menuMaster == LANRERIAMenuMaster.PurchaseOrder ||
                menuMaster == LANRERIAMenuMaster.PurchaseRequisition)
                {
                    if ((menuMaster == LANRERIAMenuMaster.PurchaseOrder &&
                    documentSetup.GetValue(LANRERIAMenuMaster.PORef, LANRERIADocumentSetupType.UseShipping) == "1")
                    || (menuMaster == LANRERIAMenuMaster.PurchaseRequisition &&
                    documentSetup.GetValue(LANRERIAMenuMaster.PRRef, LANRERIADocumentSetupType.UseShipping) == "1"))
                        return true;
                    else
                        return false;
                }
            }
            if (parameterName == LANRERIADataReportParameterNameEnum.txtTax && companyDivisionSetup.Taxation.ExiceApplicable == LANRERIAYesNo.YesNo0)
                return false;

              return true;
        }

        /// <summary>
        /// Returns a comma-separated list of the ID column from the query result, or an empty
        /// string when an input is missing, the result is invalid or no rows come back.
        /// </summary>
        private static string GetRecursiveChild(string selectedIDs, string TableName, string strDataDBName,
            IFCAUtilityDataAccess iUtilityDataAccess)
        {
            if (String.IsNullOrWhiteSpace(selectedIDs) || String.IsNullOrWhiteSpace(TableName) ||
                String.IsNullOrWhiteSpace(strDataDBName) || iUtilityDataAccess == null)
                return String.Empty;
            // Doubles apostrophes and then quotes each ID, so "A,B" becomes "'A','B'" for use in
            // an IN list.
            selectedIDs = "'" + selectedIDs.Replace("'", "''") + "'";
            selectedIDs = selectedIDs.Replace(",", "','");
            DataSet dsResult = null;
            // The PayMstEmployeePosting table, matched without regard to case, uses its own
            // payroll query. Every other table goes through the generic query with the table name.
            if (TableName.ToUpper() == "PayMstEmployeePosting".ToUpper())
            {
                dsResult = iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utility,
                    FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_QUERY_RECCURSIVE_PAYROLL_MASTER_LIST_PAY_MST_EMPLOYEE_POSTING,
                    strDataDBName, selectedIDs);
            }
            else
            {
                dsResult = iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utility,
                    FCADBQueries.LANRERIAGetQuerySubType.LANRERIA_QUERY_RECCURSIVE_MASTER_LIST, strDataDBName, TableName, selectedIDs);
            }
            if (LANRERIAValidateData.IsNotValidDataSet(dsResult))
                return String.Empty;

            StringBuilder sbIds = new StringBuilder();
            bool rowFound = false;
            foreach (DataRow dr in dsResult.Tables[0].Rows)
            {
                sbIds.Append(dr["ID"] + ",");
                rowFound = true;
            }
            // Removes the trailing comma only when rows were appended, so "1,2," becomes "1,2".
            if (rowFound)
                sbIds.Remove(sbIds.Length - 1, 1);
            return sbIds.ToString();
        }

        /// <summary>
        /// Adds three string columns to the first table so its rows can carry a style, a fore color
        /// and a back color; the table must already exist.
        /// </summary>
        private void AddRowFormatColumn(ref DataSet dsToModify)
        {
            dsToModify.Tables[0].Columns.Add("LANRERIARowStyle");
            dsToModify.Tables[0].Columns.Add("LANRERIARowForeColor");
            dsToModify.Tables[0].Columns.Add("LANRERIARowBackColor");
        }
    }
}
