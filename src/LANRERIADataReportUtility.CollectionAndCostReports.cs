/*
 * Rebuilds the first table of a report DataSet in place for three reports. Each method clears that
 * table's rows and refills them, so the incoming table must already have the columns the method
 * writes. The ageing method groups its own copied rows by branch and party into totals and
 * day-range buckets. The pending statistics method builds one SQL block per selected document
 * type, joins the blocks with UNION ALL and runs them in one GetData call. The cost analysis
 * method turns a style's rows into three labelled sections on generic Col columns; the third
 * section comes from a second query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;

using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// Collapses the bill rows into one row per branch and party, summing BillAmount and
        /// Payment. It also spreads each bill's amounts into BillAgeingN/PayAgeingN columns, chosen
        /// by the bill's age in days at the report's ToDate.
        /// </summary>
        private void Customize_BillCollectionSummary_Ageing(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            DataTable dtToModify = dsToModify.Tables[0];
            // The copy keeps the original rows to read while the live table is emptied and
            // refilled with the grouped rows.
            DataTable dtSource = dtToModify.Copy();
            dtToModify.Rows.Clear();

            DataRow drToAdd = null;
            Dictionary<string, DataRow> dictPartyBranctDR = new Dictionary<string, DataRow>();

            // Each entry is read as an inclusive day range: element 0 is the lower bound and
            // element 1 the upper bound.
            List<double[]> dblDayLimitList = GetAgeingList(ReportParameters);
            int iDay = 0;

            DateTime dtExPlanDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.ToDate));

            foreach (DataRow drCurrent in dtSource.Rows)
            {
                // The group key pairs branch and party, so the same party under two branches gives
                // two output rows.
                string strKEY = FCAConvert.ToGuid(drCurrent["BranchID"]) + "|" + FCAConvert.ToGuid(drCurrent["PartyID"]);

                // The age is measured from BillDate to ToDate in whole days. For example, a bill
                // dated ten days before ToDate gives 10; a bill dated after ToDate gives a
                // negative value.
                iDay = dtExPlanDate.Subtract(FCAConvert.ToDateTime(drCurrent["BillDate"])).Days;

                if (!dictPartyBranctDR.ContainsKey(strKEY))
                {
                    // The first source row of a group supplies every column that is not summed
                    // later, so text columns such as names come from that row.
                    drToAdd = dtToModify.NewRow();
                    // Copying ItemArray also copies this row's amounts, so the totals are reset
                    // next.
                    drToAdd.ItemArray = drCurrent.ItemArray;

                    dictPartyBranctDR.Add(strKEY, drToAdd);

                    // The totals are reset here because the additions below include the first row
                    // as well. Without the reset, that row's amounts would be counted twice.
                    drToAdd["BillAmount"] = 0;
                    drToAdd["Payment"] = 0;

                    dtToModify.Rows.Add(drToAdd);
                }

                dictPartyBranctDR[strKEY]["BillAmount"] = FCAConvert.ToDouble(dictPartyBranctDR[strKEY]["BillAmount"]) + FCAConvert.ToDouble(drCurrent["BillAmount"]);
                dictPartyBranctDR[strKEY]["Payment"] = FCAConvert.ToDouble(dictPartyBranctDR[strKEY]["Payment"]) + FCAConvert.ToDouble(drCurrent["Payment"]);

                // Bills with a negative age still count in BillAmount and Payment, but they go
                // into no ageing column.
                if (iDay >= 0)
                {
                    // A missing or empty range list, or an age above the last range's upper bound,
                    // sends the amounts to the seventh bucket. With ranges [0,30] and [31,60], an
                    // age of 90 goes to BillAgeing7.
                    if (dblDayLimitList == null || dblDayLimitList.Count <= 0 ||
                        iDay > dblDayLimitList[dblDayLimitList.Count - 1][1])
                    {
                        dictPartyBranctDR[strKEY]["BillAgeing7"] = FCAConvert.ToDouble(dictPartyBranctDR[strKEY]["BillAgeing7"]) + FCAConvert.ToDouble(drCurrent["BillAmount"]);
                        dictPartyBranctDR[strKEY]["PayAgeing7"] = FCAConvert.ToDouble(dictPartyBranctDR[strKEY]["PayAgeing7"]) + FCAConvert.ToDouble(drCurrent["Payment"]);
                    }
                    else
                    {
                        // iCounter is the zero-based position of the range, so the first range
                        // fills BillAgeing1/PayAgeing1.
                        int iCounter = 0;

                        foreach (double[] dblDayLimitData in dblDayLimitList)
                        {
                            // The first range that contains the age wins, and the loop stops
                            // there. With ranges [0,30] and [31,60], an age of 45 matches the
                            // second range and adds to BillAgeing2. An age that falls in no range
                            // and not past the last upper bound is added to no ageing column.
                            if (iDay >= dblDayLimitData[0] && iDay <= dblDayLimitData[1])
                            {
                                dictPartyBranctDR[strKEY]["BillAgeing" + (iCounter + 1)] = FCAConvert.ToDouble(dictPartyBranctDR[strKEY]["BillAgeing" + (iCounter + 1)]) + FCAConvert.ToDouble(drCurrent["BillAmount"]);
                                dictPartyBranctDR[strKEY]["PayAgeing" + (iCounter + 1)] = FCAConvert.ToDouble(dictPartyBranctDR[strKEY]["PayAgeing" + (iCounter + 1)]) + FCAConvert.ToDouble(drCurrent["Payment"]);
                                break;
                            }

                            iCounter++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds and runs a query that, for each selected document type and branch, gives how many
        /// documents fall in the date range (TotalCount). It also gives how many of them still have
        /// at least one detail line with an open quantity (PendingCount).
        /// </summary>
        private void Customize_PendingForStatistics(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            DataTable dtToModify = dsToModify.Tables[0];
            // The existing rows are dropped without being kept; every output row comes from the
            // query result.
            dtToModify.Rows.Clear();

            FCADataReportParameterInfo paramParentType = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.ParentType);
            DateTime dtFromDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.FromDate));
            DateTime dtToDate = FCAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(FCADataReportParameterNameEnum.ToDate));
            FCADataReportParameterInfo paramCBVTypeAndServiceMaterial = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.FromVType);

            // With no document types selected, the method returns and leaves the table empty.
            if (string.IsNullOrWhiteSpace(paramCBVTypeAndServiceMaterial.Value))
                return;

            // The values and their descriptions are split separately and paired by position, so
            // each value needs a description at the same index.
            string[] strVTypeAndServiceMaterialArr = paramCBVTypeAndServiceMaterial.Value.Split(",".ToCharArray());
            string[] strCBVTypeAndServiceMaterialDescArr = paramCBVTypeAndServiceMaterial.ValueDescription.Split(",".ToCharArray());

            string strQuery = string.Empty;
            string strComboQueries = string.Empty;
            string strBranchQuery = string.Empty;
            string[] strSplitData;
            string[] strParams = null;
            List<string> strCriteriaList = new List<string>();

            int iCounter = 0;
            // The branch filter is added only when fewer than all branches are selected. The
            // counter passed to CommaSeperatedIDs ties the generated list to the matching entry
            // that is added to strCriteriaList and passed to GetData.
            if (paramParentType.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                strBranchQuery += " And HeaderTable.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(paramParentType.Value, iCounter) + ") ";
                strCriteriaList.Add(paramParentType.Value);
                iCounter++;
            }

            int iConditionCounter = 0;
            foreach (string strVTypeAndServiceMaterial in strVTypeAndServiceMaterialArr)
            {
                // Each selected value has the form "documentType|linkageType" with an optional
                // third "|serviceType" part. -1 means no service type was given.
                strSplitData = strVTypeAndServiceMaterial.Split("|".ToCharArray());
                FCAMenuMaster MasterDocType = (FCAMenuMaster)FCAConvert.ToInt32(strSplitData[0]);
                FCAMenuMaster VTypeLinkage = (FCAMenuMaster)FCAConvert.ToInt32(strSplitData[1]);
                int iServieType = -1;
                if (strSplitData.Length > 2)
                {
                    iServieType = FCAConvert.ToInt32(strSplitData[2]);
                }

                string strTableName = FCAQueryUtility.GetTableName(MasterDocType, FCARetrievalInfoType.MasterTableName);
                string strDetailTableName = FCAQueryUtility.GetTableName(MasterDocType, FCARetrievalInfoType.DetailTableName);
                string strHeaderFieldName = FCAQueryUtility.GetTableName(MasterDocType, FCARetrievalInfoType.HeaderFieldName);
                string strAllowedQtyField = FCAQueryUtility.GetTableName(MasterDocType, FCARetrievalInfoType.AllowedQtyFieldName);
                // Names the detail-line ID column in EtLinkage that matches this document table.
                // Any table not listed below uses OrderItemID.
                string strOrderedDetailIDColumnName = "OrderItemID";
                if (strTableName == "EtDelivery")
                {
                    strOrderedDetailIDColumnName = "DeliveryItemID";
                }
                else if (strTableName == "EtBillFile")
                {
                    strOrderedDetailIDColumnName = "BillItemID";
                }
                else if (strTableName == "EtRequisition")
                {
                    strOrderedDetailIDColumnName = "ReqItemID";
                }
                else if (strTableName == "EtMaterialReceiptIssue")
                {
                    strOrderedDetailIDColumnName = "MRIItemID";
                }
                // A correlated scalar subquery: it counts the distinct headers of this branch
                // (H.BranchID = MstBranch.ID of the outer query) in the date range. Conditions on
                // open quantity are appended below, and the subquery is closed after them.
                string strPendingCountQuery = " (Select Count(*) " +
                                             "From   (Select Distinct " +
                                                            "H.ID " +
                                                     "From   " + strDetailTableName + " AS D " +
                                                     "LEFT OUTER JOIN " + strTableName + " AS H " +
                                                     "ON     H.ID = D." + strHeaderFieldName + " " +
                                                        "LEFT OUTER JOIN " + "EtOrderFileItemsRMFinishDetail" + " AS Fin " +
                                                     "ON (Fin.DetailID = D.ID And Fin.RawFinish = 1) " +
                                                     "Where  H.VType = " + (int)MasterDocType + " " +
                                                     "And    H.BranchID = MstBranch.ID " +
                                                     "And    H.VDate >= LANRERIA_QUERY_FORMATDATE(" + dtFromDate + ") And H.VDate <= LANRERIA_QUERY_FORMATDATE(" + dtToDate + ") ";

                string strStockQty = string.Empty;
                string strServiceMaterial = string.Empty;
                // Gives the total linked quantity for one detail line: the sum of EtLinkage DocQty
                // for the linkage type against that line, or 0 when no link exists. A line is
                // pending when its base quantity minus this amount is above zero.
                string strHeaderTableAddCondition = " ISNULL((Select Sum(DocQty) From EtLinkage Where VType = " + VTypeLinkage.GetHashCode() + " And " + strOrderedDetailIDColumnName + " = D.ID),0) ";

                // Requisitions compare ProcessQty against linked quantity. For example, ProcessQty
                // 100 with 60 linked leaves 40, so the requisition counts as pending.
                if (strTableName == "EtRequisition")
                {
                    strPendingCountQuery += " And D.ProcessQty - " + strHeaderTableAddCondition + " > 0 ";
                }
                else if (iServieType != -1)
                {
                    // With a service type, only headers whose ServiceMaterial matches (null read
                    // as 0) are counted, and the row label gets a suffix.
                    strPendingCountQuery += " And ISNULL(H.ServiceMaterial,0) = " + iServieType + "";
                    if (iServieType == 0)
                    {
                        strStockQty = " - Service";
                        // Service type 0 uses the scheduled quantity of the line as its base.
                        strPendingCountQuery += " And ISNULL((Select Sum(Qty) From EtOrderScheduling Where DetailID = D.ID),0) - " + strHeaderTableAddCondition + " > 0 ";
                    }
                    else
                    {
                        strStockQty = " - Material";
                        // Any other service type uses the Fin row's DocQty and subtracts quantity
                        // linked to that Fin row through OrderRFID, not to the detail line.
                        strPendingCountQuery += " And Fin.DocQty - ISNULL((Select Sum(DocQty) From EtLinkage Where VType = " + VTypeLinkage.GetHashCode() + " And OrderRFID = Fin.ID),0) > 0 ";
                    }
                    // The same ServiceMaterial filter is also applied to the outer total count, so
                    // TotalCount and PendingCount cover the same headers.
                    strServiceMaterial = " And ISNULL(HeaderTable.ServiceMaterial,0) = " + iServieType + "";
                }
                else
                {
                    // Without a service type, the base is the scheduled quantity when scheduling
                    // applies to the document type. Otherwise it is the document's
                    // allowed-quantity field.
                    if (m_InfoCluster.DocumentSetup.IsApplicable(MasterDocType, FCADocumentSetupType.Scheduling))
                    {
                        strPendingCountQuery += " And ISNULL((Select Sum(Qty) From EtOrderScheduling Where DetailID = D.ID),0) - " + strHeaderTableAddCondition + " > 0 ";
                    }
                    else
                    {
                        strPendingCountQuery += " And D." + strAllowedQtyField + "  - " + strHeaderTableAddCondition + " > 0 ";
                    }
                }

                // Closes the derived table of distinct header IDs and the scalar subquery around
                // it.
                strPendingCountQuery += "  ) as A ) ";

                // Yields one row per branch, grouped by branch name and ID. Single quotes in the
                // label are doubled so that it stays a valid SQL string literal.
                strQuery = " (Select'" + (strCBVTypeAndServiceMaterialDescArr[iConditionCounter] + strStockQty).Replace("'", "''") + "' as Linkage, MstBranch.Name, Count(*) as TotalCount, " + strPendingCountQuery + " as PendingCount " +
                               "From   " + strTableName + " AS HeaderTable " +
                            " LEFT OUTER JOIN MstBranchWarehouse MstBranch ON MstBranch.ID = HeaderTable.BranchID " +
                            " Where  HeaderTable.VType = " + MasterDocType.GetHashCode() + " And HeaderTable.VDate >= LANRERIA_QUERY_FORMATDATE(" + dtFromDate + ") And HeaderTable.VDate <= LANRERIA_QUERY_FORMATDATE(" + dtToDate + ") " + strBranchQuery + strServiceMaterial + " " +
                            " Group BY   MstBranch.Name, MstBranch.ID) ";


                // The raw block is passed through GetQuery before it is joined to the others.
                strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataFromTab, FCADBQueries.LANRERIAGetQuerySubType.GetPendingCountForStatistics, ref strParams, new object[] { strQuery });

                // UNION ALL keeps every row, so one document type with several branches
                // contributes several rows.
                if (strComboQueries == string.Empty)
                {
                    strComboQueries += strQuery;
                }
                else
                {
                    strComboQueries += Environment.NewLine + " UNION ALL " + Environment.NewLine + strQuery;
                }

                iConditionCounter++;
            }

            // Every block runs in a single call. strCriteriaList holds the branch value only when
            // the branch filter was added.
            DataSet dsTemp = m_iUtilityDataAccess.GetData(strComboQueries, m_InfoCluster.CompanyInfo.Basic.DBName, strCriteriaList.ToArray());

            // On an invalid result the table stays empty, because its rows were cleared at the
            // start.
            if (FCAValidateData.IsNotValidDataSet(dsTemp))
            {
                return;
            }

            DataRow drNewAdd = null;
            foreach (DataRow drCurrent in dsTemp.Tables[0].Rows)
            {
                drNewAdd = dtToModify.NewRow();

                drNewAdd["Linkage"] = drCurrent["Linkage"];
                // The query's Name column becomes BranchName in the report table.
                drNewAdd["BranchName"] = drCurrent["Name"];
                drNewAdd["TotalCount"] = drCurrent["TotalCount"];
                drNewAdd["PendingCount"] = drCurrent["PendingCount"];

                dtToModify.Rows.Add(drNewAdd);
            }
        }

        /// <summary>
        /// Reshapes the rows of one style into a three-section sheet on generic Col columns: style
        /// information, a size-by-combo quantity grid with totals, and requisition costs from a
        /// second query. GroupHeading sets the section of each row.
        /// </summary>
        private void Customize_GarCostAnalysisMaterialBased(ref DataSet dsToModify, FCADataReportParameters ReportParameters)
        {
            if (FCAValidateData.IsNotValidDataSet(dsToModify))
            {
                return;
            }

            // Called before the copy, so the copy and the live table have the same columns,
            // including the row style and back colour columns written below.
            AddRowFormatColumn(ref dsToModify);

            // The StockQtyFrom value is used as the material filter and the StockQtyTo value as
            // the production order detail filter of the second query.
            FCADataReportParameterInfo paramMaterial = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.StockQtyFrom);
            FCADataReportParameterInfo paramPO = ReportParameters.GetParamInfo(FCADataReportParameterNameEnum.StockQtyTo);

            DataTable dtSource = dsToModify.Tables[0].Copy();
            DataTable dtToModify = dsToModify.Tables[0];
            dtToModify.Rows.Clear();

            DataRow drToAdd = null;

            string strGroupHeading = string.Empty;

            // Section one reads only this row, so the table must hold at least one row here.
            DataRow drFirst = dtSource.Rows[0];

            // MDName1 holds the combo that becomes a grid column, and MDName2 holds the name that
            // becomes a grid row.
            int iDocumentCounter = 1;
            int iItemCounter = 2;


            List<string> strCriteriaList = new List<string>();
            string[] strParams = null;
            DataSet dsPendingTemp = null;
            string strQuery = string.Empty;
            //01.
            strGroupHeading = "01.Style Information (" + drFirst["StyleCode"] + ")";
            drToAdd = dtToModify.NewRow();
            drToAdd["GroupHeading"] = strGroupHeading;
            drToAdd["Col1"] = "Style";
            drToAdd["Col2"] = drFirst["StyleName"];
            drToAdd["Col4"] = "Ref.No.";
            drToAdd["Col5"] = drFirst["Description"];
            dtToModify.Rows.Add(drToAdd);

            drToAdd = dtToModify.NewRow();
            drToAdd["GroupHeading"] = strGroupHeading;
            drToAdd["Col1"] = "Buyer";
            drToAdd["Col2"] = drFirst["BuyerName"];
            dtToModify.Rows.Add(drToAdd);

            drToAdd = dtToModify.NewRow();
            drToAdd["GroupHeading"] = strGroupHeading;
            drToAdd["Col1"] = "Destination";
            drToAdd["Col2"] = drFirst["Destination"];
            drToAdd["Col4"] = "Ex.Plan Date";
            drToAdd["Col5"] = drFirst["ExPlanDate"];
            dtToModify.Rows.Add(drToAdd);

            drToAdd = dtToModify.NewRow();
            // Adds a row with only a heading set, as a blank spacer that ends the section.
            drToAdd["GroupHeading"] = strGroupHeading;
            dtToModify.Rows.Add(drToAdd);

            //02.
            strGroupHeading = "02.Combo-Size wise Detail";
            drToAdd = dtToModify.NewRow();
            drToAdd["GroupHeading"] = strGroupHeading;
            drToAdd["Col1"] = "Combo";

            Dictionary<string, string> dictColumn = new Dictionary<string, string>();
            Dictionary<string, double> dictSummary = new Dictionary<string, double>();

            // The combo columns start at Col2, because Col1 holds the row names.
            int iColumnCounter = 2;
            foreach (DataRow drCurrent in dtSource.Rows)
            {
                string strComboName = FCAConvert.ToString(drCurrent["MDName" + iDocumentCounter]);

                if (!dictColumn.ContainsKey(strComboName))
                {
                    // Each new combo takes the next Col column. For example, the combos Red and
                    // Blue take Col2 and Col3, and the total then goes in Col4. The report table
                    // needs enough Col columns for every combo plus the total.
                    dictColumn.Add(strComboName, "Col" + iColumnCounter);
                    dictSummary.Add(strComboName, 0);

                    drToAdd["Col" + iColumnCounter] = strComboName;
                    iColumnCounter++;
                }
            }

            int iTotalColumn = iColumnCounter;

            // The header row is only added after the loop, once the position of the total column
            // is known.
            drToAdd["Col" + iTotalColumn] = "Total";
            drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
            drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();
            dtToModify.Rows.Add(drToAdd);

            Dictionary<string, DataRow> dictRowStyle = new Dictionary<string, DataRow>();


            foreach (DataRow drCurrent in dtSource.Rows)
            {
                string strComboName = FCAConvert.ToString(drCurrent["MDName" + iDocumentCounter]);
                string strStyleName = FCAConvert.ToString(drCurrent["MDName" + iItemCounter]);

                // One grid row for each distinct MDName2 value; later source rows with the same
                // name add to that row.
                if (!dictRowStyle.ContainsKey(strStyleName))
                {
                    drToAdd = dtToModify.NewRow();
                    dictRowStyle.Add(strStyleName, drToAdd);
                    dtToModify.Rows.Add(drToAdd);
                }
                else
                {
                    drToAdd = dictRowStyle[strStyleName];
                }

                drToAdd["GroupHeading"] = strGroupHeading;

                drToAdd["Col1"] = strStyleName;
                // Each source row's DocQty goes into its grid row's combo cell, that combo's
                // column total and the grid row's total. For example, two rows (S, Red, 5) and (S,
                // Blue, 3) give row S the values Red 5, Blue 3 and Total 8.
                drToAdd[dictColumn[strComboName]] = FCAConvert.ToDouble(drToAdd[dictColumn[strComboName]]) + FCAConvert.ToDouble(drCurrent["DocQty"]);

                dictSummary[strComboName] = dictSummary[strComboName] + FCAConvert.ToDouble(drCurrent["DocQty"]);
                drToAdd["Col" + iTotalColumn] = FCAConvert.ToDouble(drToAdd["Col" + iTotalColumn]) + FCAConvert.ToDouble(drCurrent["DocQty"]);
            }

            drToAdd = dtToModify.NewRow();

            drToAdd["GroupHeading"] = strGroupHeading;
            drToAdd["Col1"] = "Total";
            // The bottom row takes the column totals from dictSummary. Its total cell is their
            // sum, which equals the sum of every DocQty.
            foreach (string strComboName in dictSummary.Keys)
            {
                drToAdd[dictColumn[strComboName]] = dictSummary[strComboName];

                drToAdd["Col" + iTotalColumn] = FCAConvert.ToDouble(drToAdd["Col" + iTotalColumn]) + dictSummary[strComboName];
            }
            drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
            dtToModify.Rows.Add(drToAdd);


            drToAdd = dtToModify.NewRow();
            drToAdd["GroupHeading"] = strGroupHeading;
            dtToModify.Rows.Add(drToAdd);

            // For each requisition line of the chosen material, this gets purchase and rejection
            // quantities and values. They are matched on item and on both detail attributes.
            // Purchase lines of type BillFile count negatively, and purchase value uses
            // ItemCostPrice (null read as 0).
            strQuery = " Select MstItem.Name as ItemName, ReqDet.StockQty as ReqQty, ReqDet.Rate as ReqRate, ReqDet.ItemValue as ReqAmount " +
                       ",(Select Sum(Case When Pur.VType = " + FCAMenuMaster.BillFile.GetHashCode() + " then -DocQty Else DocQty End)  " +
                       "  From EtBillFileItems Pur  " +
                       "  LEFT OUTER JOIN EtDocumentDetailExtin PurExt ON PurExt.ID = Pur.ID  " +
                       "  Where Pur.ItemID = ReqDet.ItemID  " +
                       "  And PurExt.SubDetAttribID1 = DetExt.SubDetAttribID1  " +
                       "  And PurExt.SubDetAttribID2 = DetExt.SubDetAttribID2  " +
                       "  And Pur.VType IN(" + FCAMenuMaster.CustomerWiseBill.GetHashCode() + ", " + FCAMenuMaster.BillFileAgainstStdProduct.GetHashCode() + ", " + FCAMenuMaster.BillFile.GetHashCode() + ") " +
                       ") as PurchaseQty " +
                       ",(Select Sum((Case When Pur.VType = " + FCAMenuMaster.BillFile.GetHashCode() + " then -DocQty Else DocQty End) * ISNULL(PurExt.ItemCostPrice,0))  " +
                       "  From EtBillFileItems Pur  " +
                       "  LEFT OUTER JOIN EtDocumentDetailExtin PurExt ON PurExt.ID = Pur.ID  " +
                       "  Where Pur.ItemID = ReqDet.ItemID  " +
                       "  And PurExt.SubDetAttribID1 = DetExt.SubDetAttribID1  " +
                       "  And PurExt.SubDetAttribID2 = DetExt.SubDetAttribID2  " +
                       "  And Pur.VType IN(" + FCAMenuMaster.CustomerWiseBill.GetHashCode() + ", " + FCAMenuMaster.BillFileAgainstStdProduct.GetHashCode() + ", " + FCAMenuMaster.BillFile.GetHashCode() + ") " +
                       ") as PurchaseValue " +
                       ",(Select Sum(DocQty)  " +
                       "  From EtDeliveryDetail RejDet  " +
                       "  LEFT OUTER JOIN EtDocumentDetailExtin RejExt ON RejExt.ID = RejDet.ID  " +
                       "  Where RejDet.ItemID = ReqDet.ItemID  " +
                       "  And RejExt.SubDetAttribID1 = DetExt.SubDetAttribID1  " +
                       "  And RejExt.SubDetAttribID2 = DetExt.SubDetAttribID2  " +
                       "  And RejDet.VType IN(" + FCAMenuMaster.Delivery.GetHashCode() + ") " +
                       ") as RejectionQty " +
                       ",(Select Sum(DocQty * Rate)  " +
                       "  From EtDeliveryDetail RejDet  " +
                       "  LEFT OUTER JOIN EtDocumentDetailExtin RejExt ON RejExt.ID = RejDet.ID  " +
                       "  Where RejDet.ItemID = ReqDet.ItemID  " +
                       "  And RejExt.SubDetAttribID1 = DetExt.SubDetAttribID1  " +
                       "  And RejExt.SubDetAttribID2 = DetExt.SubDetAttribID2  " +
                       "  And RejDet.VType IN(" + FCAMenuMaster.Delivery.GetHashCode() + ") " +
                       ") as RejectionValue " +
                       " From EtRequisitionDetail ReqDet " +
                       " LEFT OUTER JOIN MstItem ON MstItem.ID = ReqDet.ItemID " +
                       " LEFT OUTER JOIN MstItemSub ON MstItemSub.ID = ReqDet.SubItemID " +
                       " LEFT OUTER JOIN EtDocumentDetailExtin DetExt ON DetExt.ID = ReqDet.ID " +
                       " LEFT OUTER JOIN EtProductionOrder PO ON PO.ID = DetExt.SubDetAttribID2 " +
                       " LEFT OUTER JOIN EtProductionOrderDetail PODet ON PODet.ID = (Select Top 1 ID From EtProductionOrderDetail Where OrderID = PO.ID) " +
                       " Where  ReqDet.VType IN (" + FCAMenuMaster.Requisition.GetHashCode() + ", " + FCAMenuMaster.MaterialIssueRequest.GetHashCode() + ") " +
                       " And DetExt.SubDetAttribID1 IS NOT NULL And DetExt.SubDetAttribID2 IS NOT NULL " +
                       " And DetExt.SubDetAttribID1 = '" + (paramMaterial.Value ?? string.Empty).Replace("'", "''") + "' ";
            // The production order filter is added only when the value converts to a non-empty
            // Guid.
            if (FCAConvert.ToGuid(paramPO.Value) != Guid.Empty)
            {
                strQuery += " And PODet.ID = '" + paramPO.Value.Replace("'", "''") + "'";
            }
            strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataFromTab, FCADBQueries.LANRERIAGetQuerySubType.GetPendingCountForStatistics, ref strParams, new object[] { strQuery });

            // strCriteriaList is empty here; every filter value is written into the query text.
            dsPendingTemp = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, strCriteriaList.ToArray());

            //03.
            strGroupHeading = "03.Requisition Detail";
            // The section three header row is always added, even when the query returns no rows.
            drToAdd = dtToModify.NewRow();
            drToAdd["GroupHeading"] = strGroupHeading;
            drToAdd["Col1"] = "Req Item";
            drToAdd["Col2"] = "Req Qty";
            drToAdd["Col3"] = "Req Rate";
            drToAdd["Col4"] = "Req Amount";
            drToAdd["Col5"] = "Purchase Qty";
            drToAdd["Col6"] = "Purchase Rate";
            drToAdd["Col7"] = "Purchase Amount";
            drToAdd["Col8"] = "Rejection Qty";
            drToAdd["Col9"] = "Rejection Rate";
            drToAdd["Col10"] = "Rejection Amount";
            drToAdd["Col11"] = "Net Cost";
            drToAdd["Col12"] = "Short/Excess";
            drToAdd["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
            drToAdd["LANRERIARowBackColor"] = Color.LightGray.ToArgb();
            dtToModify.Rows.Add(drToAdd);

            if (!FCAValidateData.IsNotValidDataSet(dsPendingTemp))
            {
                foreach (DataRow drCurrent in dsPendingTemp.Tables[0].Rows)
                {
                    drToAdd = dtToModify.NewRow();
                    drToAdd["GroupHeading"] = strGroupHeading;

                    drToAdd["Col1"] = drCurrent["ItemName"];
                    drToAdd["Col2"] = drCurrent["ReqQty"];
                    drToAdd["Col3"] = drCurrent["ReqRate"];
                    drToAdd["Col4"] = drCurrent["ReqAmount"];

                    drToAdd["Col5"] = drCurrent["PurchaseQty"];
                    // The purchase rate is value divided by quantity, rounded to 3 places; 250
                    // over 100 gives 2.5. With zero quantity the cell stays blank rather than
                    // dividing by zero.
                    if (FCAConvert.ToDouble(drCurrent["PurchaseQty"]) != 0)
                    {
                        drToAdd["Col6"] = FCAConvert.ToFCARound(FCAConvert.ToDouble(drCurrent["PurchaseValue"]) / FCAConvert.ToDouble(drCurrent["PurchaseQty"]), 3);
                    }
                    drToAdd["Col7"] = drCurrent["PurchaseValue"];

                    drToAdd["Col8"] = drCurrent["RejectionQty"];
                    // The rejection rate is derived the same way and stays blank when the
                    // rejection quantity is zero.
                    if (FCAConvert.ToDouble(drCurrent["RejectionQty"]) != 0)
                    {
                        drToAdd["Col9"] = FCAConvert.ToFCARound(FCAConvert.ToDouble(drCurrent["RejectionValue"]) / FCAConvert.ToDouble(drCurrent["RejectionQty"]), 3);
                    }
                    drToAdd["Col10"] = drCurrent["RejectionValue"];

                    // Net cost is purchase value minus rejection value; for example, 1000 - 200 =
                    // 800. Short/Excess is net cost minus the requisition amount, so a requisition
                    // amount of 900 gives -100.
                    drToAdd["Col11"] = FCAConvert.ToDouble(drCurrent["PurchaseValue"]) - FCAConvert.ToDouble(drCurrent["RejectionValue"]);
                    drToAdd["Col12"] = FCAConvert.ToDouble(drToAdd["Col11"]) - FCAConvert.ToDouble(drCurrent["ReqAmount"]);

                    dtToModify.Rows.Add(drToAdd);
                }
            }

            //Blank Line
            drToAdd = dtToModify.NewRow();
            // The closing spacer row carries the section three heading so it groups with that
            // section.
            drToAdd["GroupHeading"] = strGroupHeading;
            dtToModify.Rows.Add(drToAdd);
        }
    }
}
