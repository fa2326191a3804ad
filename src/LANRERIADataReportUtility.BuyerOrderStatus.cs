/*
 * Rewrites the first table of a report data set in place into a sectioned buyer order status
 * sheet. A copy of the source rows is taken, the table is cleared, and new rows are written that
 * hold a GroupHeading and label or value text in generic ColN columns. Sections come in this
 * order: style details, a combo by size quantity grid, fabric and accessory requisition status,
 * production status per color, and jobwork order status. The last three sections come from SQL
 * queries that filter by the style parameter and, when it is set, by the order parameter. Header
 * rows are set bold with a gray back color, and a blank row with the same heading closes each
 * section.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        /// <summary>
        /// The data set is passed by ref, but the method changes dsToModify.Tables[0] in place. The
        /// caller sees the rebuilt rows in the same table object.
        /// </summary>
        private void Customize_GarBuyerOrderStatusRegister(ref DataSet dsToModify, CaltaNiaUtility.LANRERIADataReportParameters ReportParameters)
        {
            // An invalid data set returns at once, and the table is left as it was.
            if (CaltaNiaUtility.LANRERIAValidateData.IsNotValidDataSet(dsToModify))
                return;

            // This call comes before any row is written, because header and total rows later set
            // the LANRERIARowStyle and LANRERIARowBackColor columns.
            AddRowFormatColumn(ref dsToModify);

            // The style parameter filters every query below. The order parameter adds a filter
            // only when it does not convert to Guid.Empty.
            CaltaNiaUtility.LANRERIADataReportParameterInfo ReportParaStyleID = ReportParameters.GetParamInfo(CaltaNiaUtility.LANRERIADataReportParameterNameEnum.PARA_STYLEID);
            CaltaNiaUtility.LANRERIADataReportParameterInfo ReportParaOreaderID = ReportParameters.GetParamInfo(CaltaNiaUtility.LANRERIADataReportParameterNameEnum.PARA_PO);

            // The copy is the read-only source for every section below. Without it, the Rows.Clear
            // on the next table would erase the data before it is read.
            DataTable dt = dsToModify.Tables[0].Copy();
            DataTable dtToModify = dsToModify.Tables[0];

            dtToModify.Rows.Clear();
            DataRow drNew = null;
            string strGroupHeading = string.Empty;

            // Only this first source row feeds the style detail section. The grid section reads
            // every row.
            DataRow dr = dt.Rows[0];
            // The size name is read from column "MDName1" and the combo name from "MDName2". Both
            // names are built by appending these numbers.
            int nColMDNameNo = 1;
            int nColMDName2No = 2;

            List<string> lstParam = new List<string>();
            string[] arrQryParams = null;
            DataSet dsStatus = null;

            string strQuery = string.Empty;

            //// Style Details
            strGroupHeading = "01.Style Information (" + dr["StyleCode"] + ")";
            // In the style rows a label sits in Col1 or Col4 and its value in the column to its
            // right.
            drNew = dtToModify.NewRow();
            drNew["GroupHeading"] = strGroupHeading;
            drNew["Col1"] = "Style"; drNew["Col2"] = dr["StyleName"];
            drNew["Col4"] = "Ref.No."; drNew["Col5"] = dr["Description"];
            dtToModify.Rows.Add(drNew);
            drNew = dtToModify.NewRow();
            drNew["GroupHeading"] = strGroupHeading;
            drNew["Col1"] = "Buyer"; drNew["Col2"] = dr["BuyerName"];
            dtToModify.Rows.Add(drNew);
            drNew = dtToModify.NewRow();
            drNew["GroupHeading"] = strGroupHeading;
            drNew["Col1"] = "Destination"; drNew["Col2"] = dr["Destination"];
            drNew["Col4"] = "Ex.Plan Date"; drNew["Col5"] = dr["ExPlanDate"];
            dtToModify.Rows.Add(drNew);
            // This row is blank apart from the heading, so it spaces the sections without starting
            // a new group.
            drNew = dtToModify.NewRow();
            drNew["GroupHeading"] = strGroupHeading;
            dtToModify.Rows.Add(drNew);

            strGroupHeading = "02.Combo-Size wise Detail";
            // The grid header row is filled by the loop below and added to the table only once
            // every size column is known.
            drNew = dtToModify.NewRow();
            drNew["GroupHeading"] = strGroupHeading;
            drNew["Col1"] = "Combo";
            // Size columns start at Col2 because Col1 holds the combo name.
            int nColSizeStart = 2;   

            // dicSize maps each size to its ColN column in order of first appearance, and
            // dicSizeQty keeps that size's running total. For example, source sizes S, M, S, L
            // give S→Col2, M→Col3 and L→Col4, with Total in Col5. The table must already have a
            // ColN column for each distinct size plus Total, or the DataRow indexer throws.
            Dictionary<string, string> dicSize = new Dictionary<string, string>();
            Dictionary<string, double> dicSizeQty = new Dictionary<string, double>();
            
            foreach (DataRow drDetail in dt.Rows)
            {
                string strSizeName = LANRERIAConvert.ToString(drDetail["MDName" + nColMDNameNo]);

                // A size that repeats keeps its first column, so each distinct size gets exactly
                // one header cell.
                if(!dicSize.ContainsKey(strSizeName))
                {
                    dicSize.Add(strSizeName, "Col" + nColSizeStart);
                    dicSizeQty.Add(strSizeName, 0.0);

                    drNew["Col" + nColSizeStart] = strSizeName;
                    nColSizeStart++;
                }
            }

            // The Total column is the next free column after the last size.
            int nTotalColStart = nColSizeStart;
            drNew["Col" + nTotalColStart] = "Total";
            drNew["LANRERIARowStyle"] = ((int)System.Drawing.FontStyle.Bold);
            drNew["LANRERIARowBackColor"] = System.Drawing.Color.LightGray.ToArgb();


            dtToModify.Rows.Add(drNew);



            //// Size Detail
            Dictionary<string,DataRow> dicRow = new Dictionary<string,DataRow>();

            // This second pass turns the source rows into a grid. Each distinct combo (MDName2)
            // gets one output row, and each source quantity is added into that row's size cell and
            // Total cell.
            foreach (DataRow drDetail in dt.Rows)
            {
                string strSizeName = LANRERIAConvert.ToString(drDetail["MDName" + nColMDNameNo]);
                string strMDName2 = LANRERIAConvert.ToString(drDetail["MDName" + nColMDName2No]);
                // dicRow keeps the output row for each combo. When a combo repeats, its cells
                // accumulate on the existing row and no new row is added. A row is placed in the
                // table when it is created and is edited in place afterwards, so combo rows appear
                // in order of first appearance.
                if (!dicRow.ContainsKey(strMDName2))
                {
                    drNew = dtToModify.NewRow();
                    dicRow.Add(strMDName2, drNew);
                    dtToModify.Rows.Add(drNew);
                }
                else {
                    drNew = dicRow[strMDName2];
                }
                drNew["GroupHeading"] = strGroupHeading;
                drNew["Col1"] = strMDName2;

                // The size cell adds to whatever it already holds, so repeated combo and size
                // lines are summed. For example, source lines Red/S 10, Red/S 4 and Red/M 5 give a
                // Red row with Col2=14 and Col3=5.
                drNew[dicSize[strSizeName]] = LANRERIAConvert.ToDouble(drNew[dicSize[strSizeName]]) +LANRERIAConvert.ToDouble(drDetail["DocQty"]);
                // Each size's column total builds up across all combos and feeds the grand total
                // row.
                dicSizeQty[strSizeName] = dicSizeQty[strSizeName] + LANRERIAConvert.ToDouble(drDetail["DocQty"]);
                // The row total takes every quantity of the combo. In the example above, Total for
                // Red is 19.
                drNew["Col" + nTotalColStart] = LANRERIAConvert.ToDouble(drNew["Col" + nTotalColStart]) + LANRERIAConvert.ToDouble(drDetail["DocQty"]);
            }

            // The grand total row copies each size's column total. Its Total cell sums those
            // column totals, which equals the sum of every DocQty in the source.
            drNew=dtToModify.NewRow();
            drNew["GroupHeading"] = strGroupHeading;
            drNew["Col1"] = "Total";

            foreach (string strKey in dicSizeQty.Keys)
            {
                drNew[dicSize[strKey]] = dicSizeQty[strKey];
                drNew["Col" + nTotalColStart] = LANRERIAConvert.ToDouble(drNew["Col" + nTotalColStart]) + dicSizeQty[strKey];
            }
            // The total row is bold but keeps the default back color, unlike the header rows.
            drNew["LANRERIARowStyle"] = ((int)System.Drawing.FontStyle.Bold);

            dtToModify.Rows.Add(drNew);

            drNew = dtToModify.NewRow();
            drNew["GroupHeading"] = strGroupHeading;
            dtToModify.Rows.Add(drNew);


            //// Requisition Status
            strQuery = @" Select ReqDet.VType, MstItem.GarmentItemType, MstItem.Name as ItemName, MstItemSub.Name as SubItemName, ReqDet.StockQty as ReqQty, (Case When ISNULL(DetExt.JwlMetalWeight,0) = 0 then 1 else DetExt.JwlMetalWeight End) as AvgQty,  PODet.DocQty as BuyerOrderQty,   "
                                     + " (Select Sum(DocQty) From EtOrderFileItems PurOrd LEFT OUTER JOIN EtDocumentDetailExtin ON EtDocumentDetailExtin.ID = PurOrd.ID Where PurOrd.VType = " + (int)LANRERIAMenuMaster.TD_PURCHASE_ORDER + " And EtDocumentDetailExtin.SubDetAttribID2 = PO.ID And PurOrd.ItemID = ReqDet.ItemID And ISNULL(PurOrd.SubItemID, '" + Guid.Empty + "') = ISNULL(ReqDet.SubItemID, '" + Guid.Empty + "') ) as PurOrderQty,  "
                                     + " (Select Sum(DocQty) From EtDeliveryDetail GRN LEFT OUTER JOIN EtDocumentDetailExtin ON EtDocumentDetailExtin.ID = GRN.ID Where GRN.VType = " + (int)LANRERIAMenuMaster.TD_GOODS_RECEIPT_NOTE + " And EtDocumentDetailExtin.SubDetAttribID2 = PO.ID And GRN.ItemID = ReqDet.ItemID And ISNULL(GRN.SubItemID, '" + Guid.Empty + "') = ISNULL(ReqDet.SubItemID, '" + Guid.Empty + "')) as GRNQty,  "
                                     + " (Select Sum(DocQty) From EtDeliveryDetail GRN LEFT OUTER JOIN EtDocumentDetailExtin ON EtDocumentDetailExtin.ID = GRN.ID Where GRN.VType = " + (int)LANRERIAMenuMaster.TD_GOODS_REJECTION + " And EtDocumentDetailExtin.SubDetAttribID2 = PO.ID And GRN.ItemID = ReqDet.ItemID And ISNULL(GRN.SubItemID, '" + Guid.Empty + "') = ISNULL(ReqDet.SubItemID, '" + Guid.Empty + "')) as RejectionQty,  "
                                     + " (Select Sum(StockQty) From EtMaterialReceiptIssueDetail PF LEFT OUTER JOIN EtDocumentDetailExtin ON EtDocumentDetailExtin.ID = PF.ID Where PF.VType = " + (int)LANRERIAMenuMaster.TD_MATERIAL_ISSUE_TO_PROCESS + " And EtDocumentDetailExtin.SubDetAttribID2 = PO.ID And PF.ItemID = ReqDet.ItemID And ISNULL(PF.SubItemID, '" + Guid.Empty + "') = ISNULL(ReqDet.SubItemID, '" + Guid.Empty + "')) as IssToPFQty "

                                     + " From EtRequisitionDetail ReqDet "
                                     + " LEFT OUTER JOIN MstItem ON MstItem.ID = ReqDet.ItemID "
                                     + " LEFT OUTER JOIN MstItemSub ON MstItemSub.ID = ReqDet.SubItemID "
                                     + " LEFT OUTER JOIN EtDocumentDetailExtin DetExt ON DetExt.ID = ReqDet.ID "
                                     + " LEFT OUTER JOIN EtProductionOrder PO ON PO.ID = DetExt.SubDetAttribID2 "
                                     + " LEFT OUTER JOIN EtProductionOrderDetail PODet ON PODet.ID = (Select Top 1 ID From EtProductionOrderDetail Where OrderID = PO.ID And ItemID = DetExt.SubDetAttribID1) "
                                     + " Where ReqDet.VType IN (" + (int)LANRERIAMenuMaster.TD_MATERIAL_REQ_FABRIC + ", " + (int)LANRERIAMenuMaster.TD_MATERIAL_REQ_ACCESSORY + ") " 
                                     + " And DetExt.SubDetAttribID1 IS NOT NULL And DetExt.SubDetAttribID2 IS NOT NULL "
                                     + " And DetExt.SubDetAttribID1 = '" + LANRERIAConvert.ToGuid(ReportParaStyleID.Value) + "' ";

            // The requisition query reads fabric and accessory requisition lines for the style.
            // Correlated subqueries sum purchase order, GRN, rejection and issue-to-process
            // quantities. Each subquery uses lines tied to the same production order through
            // EtDocumentDetailExtin.SubDetAttribID2 and matched on item, with sub items compared
            // through ISNULL on both sides so lines without a sub item match each other. AvgQty
            // falls back to 1 when the metal weight is null or zero. With an order given, only
            // requisitions whose production order detail is that ID remain.
            if (LANRERIAConvert.ToGuid(ReportParaOreaderID.Value) != System.Guid.Empty)
            {
                strQuery += " And PODet.ID = '" + LANRERIAConvert.ToGuid(ReportParaOreaderID.Value) + "'";
            }
                                     

            // GetQuery prepares the text for direct select execution. All filter values are
            // already written into the SQL text, and the parameter list passed to GetData is
            // empty.
            strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.GETQUERY_DIRECT_EXECQUERY, FCADBQueries.LANRERIAGetQuerySubType.DB_QRY_SELECT, ref arrQryParams, strQuery);
             dsStatus = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, lstParam.ToArray());

             DataRow[] drNRows = null;

             // Both requisition sections read the single requisition result set. This one keeps
             // the fabric item type rows.
             strGroupHeading = "03.Fabric Requisition";
             drNew = dtToModify.NewRow();
             drNew["GroupHeading"] = strGroupHeading;
             drNew["Col1"] = "Item"; drNew["Col2"] = "SubItem";
             drNew["Col3"] = "OrderQty"; drNew["Col4"] = "AvgQty"; drNew["Col5"] = "ReqQty"; drNew["Col6"] = "Purchase Order"; drNew["Col7"] = "GRN"; drNew["Col8"] = "Rejection"; drNew["Col9"] = "Iss.To Prod."; drNew["Col10"] = "Shortage";
             drNew["LANRERIARowStyle"] = ((int)System.Drawing.FontStyle.Bold);
             drNew["LANRERIARowBackColor"] = System.Drawing.Color.LightGray.ToArgb();
             // The header row is added before the data check, so a section with no data still
             // shows its header and blank closing row.
             dtToModify.Rows.Add(drNew);
             if (!LANRERIAValidateData.IsNotValidDataSet(dsStatus))
             {
                 // The rows are filtered with a DataTable.Select expression on the GarmentItemType
                 // column returned by the query.
                 drNRows = dsStatus.Tables[0].Select("GarmentItemType = " + (int)LANRERIAGarmentItemType.GARMENTITEMTYPE_FABRIC);

                 if (drNRows != null && drNRows.Length > 0)
                 {
                     foreach (DataRow drStatus in drNRows)
                     {
                         drNew = dtToModify.NewRow();
                         drNew["GroupHeading"] = strGroupHeading;
                         drNew["Col1"] = drStatus["ItemName"];
                         drNew["Col2"] = drStatus["SubItemName"];
                         drNew["Col3"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["BuyerOrderQty"]));
                         drNew["Col4"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["AvgQty"]));
                         drNew["Col5"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["ReqQty"]));
                         drNew["Col6"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["PurOrderQty"]));
                         drNew["Col7"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["GRNQty"]));
                         drNew["Col8"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["RejectionQty"]));
                         drNew["Col9"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["IssToPFQty"]));
                         // Shortage is ReqQty − GRNQty + RejectionQty on the raw values, rounded
                         // once at the end. Purchase order and issued quantities do not enter it.
                         // For example, Req 100, GRN 80 and Rejection 5 give a shortage of 25.
                         drNew["Col10"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["ReqQty"]) - LANRERIAConvert.ToDouble(drStatus["GRNQty"]) + LANRERIAConvert.ToDouble(drStatus["RejectionQty"]));

                         dtToModify.Rows.Add(drNew);
                     }
                 }
             }
             drNew = dtToModify.NewRow();
             drNew["GroupHeading"] = strGroupHeading;
             dtToModify.Rows.Add(drNew);

             // The accessory section reuses the requisition result set and keeps the rows of the
             // standard item type. It lays out the same ten columns as the fabric section.
             strGroupHeading = "03.Accessories Requisition";
             drNew = dtToModify.NewRow();
             drNew["GroupHeading"] = strGroupHeading;
             drNew["Col1"] = "Item"; drNew["Col2"] = "SubItem";
             drNew["Col3"] = "OrderQty"; drNew["Col4"] = "AvgQty"; drNew["Col5"] = "ReqQty"; drNew["Col6"] = "Purchase Order"; drNew["Col7"] = "GRN"; drNew["Col8"] = "Rejection";  drNew["Col9"] = "Iss.To Prod."; drNew["Col10"] = "Shortage"; 
             drNew["LANRERIARowStyle"] = ((int)System.Drawing.FontStyle.Bold);
             drNew["LANRERIARowBackColor"] = System.Drawing.Color.LightGray.ToArgb();
             dtToModify.Rows.Add(drNew);
             if (!LANRERIAValidateData.IsNotValidDataSet(dsStatus))
             {
                 drNRows = dsStatus.Tables[0].Select("GarmentItemType = " + (int)LANRERIAGarmentItemType.GARMENTITEMTYPE_STANDARD);

                 if (drNRows != null && drNRows.Length > 0)
                 {
                     foreach (DataRow drStatus in drNRows)
                     {
                         drNew = dtToModify.NewRow();
                         drNew["GroupHeading"] = strGroupHeading;
                         drNew["Col1"] = drStatus["ItemName"];
                         drNew["Col2"] = drStatus["SubItemName"];
                         drNew["Col3"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["BuyerOrderQty"]));
                         drNew["Col4"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["AvgQty"]));
                         drNew["Col5"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["ReqQty"]));
                         drNew["Col6"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["PurOrderQty"]));
                         drNew["Col7"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["GRNQty"]));
                         drNew["Col8"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["RejectionQty"]));
                         drNew["Col9"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["IssToPFQty"]));
                         // This is the same shortage rule as the fabric rows: ReqQty − GRNQty +
                         // RejectionQty.
                         drNew["Col10"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["ReqQty"]) - LANRERIAConvert.ToDouble(drStatus["GRNQty"]) + LANRERIAConvert.ToDouble(drStatus["RejectionQty"]));


                         dtToModify.Rows.Add(drNew);
                     }
                 }
             }

             drNew = dtToModify.NewRow();
             drNew["GroupHeading"] = strGroupHeading;
             dtToModify.Rows.Add(drNew);

             // The production section has one row per color, with a stage quantity in each of Col2
             // to Col6.
             strGroupHeading = "04.Production Status";
             drNew = dtToModify.NewRow();
             drNew["GroupHeading"] = strGroupHeading;
             drNew["Col1"] = "Color"; drNew["Col2"] = "Cutting"; drNew["Col3"] = "Stitching"; drNew["Col4"] = "Finishing"; drNew["Col5"] = "Packaging"; drNew["Col6"] = "Dispatch"; 
             drNew["LANRERIARowStyle"] = ((int)System.Drawing.FontStyle.Bold);
             drNew["LANRERIARowBackColor"] = System.Drawing.Color.LightGray.ToArgb();
             dtToModify.Rows.Add(drNew);

             // There are three condition strings because each part of the production query filters
             // the order through a different alias. S is used by the stage subqueries, C by the
             // main table, and DExt by the dispatch subquery.
             string strCondition = string.Empty;
             string strCondition2 = string.Empty;
             string strCondition3 = string.Empty;

             if (LANRERIAConvert.ToGuid(ReportParaOreaderID.Value) != System.Guid.Empty)
             {
                 strCondition += " And S.ProductionOrderItemID = '" + LANRERIAConvert.ToGuid(ReportParaOreaderID.Value) + "' "; 
                 strCondition2 += " And C.ProductionOrderItemID = '" + LANRERIAConvert.ToGuid(ReportParaOreaderID.Value) + "' ";
                 // Dispatch lines carry the production order on their detail extension rather than
                 // the order detail, so the order ID is looked up from the given detail ID.
                 strCondition3 += " And DExt.SubDetAttribID2 = (Select OrderID From EtProductionOrderDetail Where ID = '"+ LANRERIAConvert.ToGuid(ReportParaOreaderID.Value) + "') ";
             }

             // The main rows are production-completed lines for the style, grouped by color, and
             // their summed Qty becomes CuttingQty. For each color, subqueries sum stitch,
             // finishing and packaging lines of the same style, and dispatch takes delivery note
             // detail quantities whose MultiDetID2 is the color. A color with no
             // production-completed line gives no row, even if other stages have quantities.
             strQuery = @" Select MstColor.Name as ColorName, C.ColorID, Sum(Qty) as CuttingQty,  (Select Sum(Qty) From GarEtProductionDetail S Where S.VType = " + (int)LANRERIAMenuMaster.TD_GAR_PRODUCTION_HALF_STITCHING + " And S.StyleID = '" + LANRERIAConvert.ToGuid(ReportParaStyleID.Value) + "' " + strCondition+" And S.ColorID = C.ColorID) as HalfStitchQty,  "
                              + " (Select Sum(Qty) From GarEtProductionDetail S Where S.VType = " + (int)LANRERIAMenuMaster.TD_GAR_PRODUCTION_STITCH_COMPLETED + " And S.StyleID = '" + LANRERIAConvert.ToGuid(ReportParaStyleID.Value) + "' " + strCondition + " And S.ColorID = C.ColorID) as StitchQty,  "
                              + " (Select Sum(Qty) From GarEtProductionDetail S Where S.VType = " + (int)LANRERIAMenuMaster.TD_GAR_PRODUCTION_FINISHING_COMPLETED + " And S.StyleID = '" + LANRERIAConvert.ToGuid(ReportParaStyleID.Value) + "' " + strCondition + " And S.ColorID = C.ColorID) as FinishQty,  "
                              + " (Select Sum(Qty) From GarEtProductionDetail S Where S.VType = " + (int)LANRERIAMenuMaster.TD_GAR_PRODUCTION_PACKAGING_COMPLETED + " And S.StyleID = '" + LANRERIAConvert.ToGuid(ReportParaStyleID.Value) + "' " + strCondition + " And S.ColorID = C.ColorID) as PackagingQty,  "
                              + " (Select Sum(MD.DocQty) From EtDocumentMultiDetail MD LEFT OUTER JOIN EtDeliveryDetail D ON D.ID = MD.DocDetailID LEFT OUTER JOIN EtDocumentDetailExtin DExt ON DExt.ID = D.ID Where MD.VType = " + (int)LANRERIAMenuMaster.TD_DELIVERY_NOTE_DETAILS + " And DExt.SubDetAttribID1 = '" + LANRERIAConvert.ToGuid(ReportParaStyleID.Value) + "' "+ strCondition3 + " And MD.MultiDetID2 = C.ColorID) as DispatchQty "

                              + " From GarEtProductionDetail C "
                              + " LEFT OUTER JOIN MstCommon MstColor ON MstColor.ID = C.ColorID "
                              + " Where C.VType = " + (int)LANRERIAMenuMaster.TD_GAR_PRODUCTION_COMPLETED + " And C.StyleID = '" + LANRERIAConvert.ToGuid(ReportParaStyleID.Value) + "' " + strCondition2
                              + " Group By MstColor.Name, C.ColorID ";

             strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.GETQUERY_DIRECT_EXECQUERY, FCADBQueries.LANRERIAGetQuerySubType.DB_QRY_SELECT, ref arrQryParams, strQuery);
             dsStatus = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, lstParam.ToArray());

             if (!LANRERIAValidateData.IsNotValidDataSet(dsStatus))
             {

                 // Rows are written in the order the query returns them, because the query has no
                 // ORDER BY.
                 foreach (DataRow drStatus in dsStatus.Tables[0].Rows)
                 {
                     drNew = dtToModify.NewRow();
                     drNew["GroupHeading"] = strGroupHeading;
                     drNew["Col1"] = drStatus["ColorName"];
                     // The Cutting column shows CuttingQty, which is the grouped sum of the
                     // production-completed lines.
                     drNew["Col2"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["CuttingQty"]));
                     drNew["Col3"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["StitchQty"]));
                     drNew["Col4"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["FinishQty"]));
                     drNew["Col5"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["PackagingQty"]));
                     drNew["Col6"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["DispatchQty"]));

                     dtToModify.Rows.Add(drNew);
                 }
             }  
             // The blank row is added even when the production query returned nothing.
             drNew = dtToModify.NewRow();
             drNew["GroupHeading"] = strGroupHeading;
             dtToModify.Rows.Add(drNew);



             // Jobwork lines are filtered by style, and by PODet.ID only when an order is given,
             // as in the sections above.
             strQuery = @" Select MstItem.Name as ItemName, MstItemSub.Name as SubItemName, (Case When ISNULL(DetExt.JwlMetalWeight,0) = 0 then 1 else DetExt.JwlMetalWeight End) as AvgQty, PODet.DocQty as BuyerOrderQty, ODet.DocQty as ReqQty, " + System.Environment.NewLine
                            + " (Select Sum(DocQty) From EtDeliveryDetail SRN LEFT OUTER JOIN EtDocumentDetailExtin ON EtDocumentDetailExtin.ID = SRN.ID Where SRN.VType = " + (int)LANRERIAMenuMaster.TD_SUBCONTRACTOR_RECEIPT_JOBWORK_INWARD + " And EtDocumentDetailExtin.SubDetAttribID2 = PO.ID And SRN.ItemID = ODet.ItemID And ISNULL(SRN.SubItemID, '" + Guid.Empty + "') = ISNULL(ODet.SubItemID, '" + Guid.Empty + "')) as SRNQty, " + System.Environment.NewLine
                            + " (Select Sum(DocQty) From EtDeliveryDetail SRN LEFT OUTER JOIN EtDocumentDetailExtin ON EtDocumentDetailExtin.ID = SRN.ID Where SRN.VType = " + (int)LANRERIAMenuMaster.TD_SUBCONTRACTOR_RECEIPT_JOBWORK_REJECTION + " And EtDocumentDetailExtin.SubDetAttribID2 = PO.ID And SRN.ItemID = ODet.ItemID And ISNULL(SRN.SubItemID, '" + Guid.Empty + "') = ISNULL(ODet.SubItemID, '" + Guid.Empty + "')) as RejectionQty " + System.Environment.NewLine
                            + " From EtOrderFileItems ODet " + System.Environment.NewLine
                            + " LEFT OUTER JOIN EtOrderFile O ON O.ID = ODet.OrderID " + System.Environment.NewLine
                            + " LEFT OUTER JOIN MstItem ON MstItem.ID = ODet.ItemID " + System.Environment.NewLine
                            + " LEFT OUTER JOIN MstItemSub ON MstItemSub.ID = ODet.SubItemID " + System.Environment.NewLine
                            + " LEFT OUTER JOIN EtDocumentDetailExtin DetExt ON DetExt.ID = ODet.ID " + System.Environment.NewLine
                            + " LEFT OUTER JOIN EtProductionOrder PO ON PO.ID = DetExt.SubDetAttribID2 " + System.Environment.NewLine
                            + " LEFT OUTER JOIN EtProductionOrderDetail PODet ON PODet.ID = (Select Top 1 ID From EtProductionOrderDetail Where OrderID = PO.ID And ItemID = DetExt.SubDetAttribID1) " + System.Environment.NewLine
                            + " Where ODet.VType = " + (int)LANRERIAMenuMaster.TD_SUBCONTRACTOR_JOBWORK_ORDER + " " + System.Environment.NewLine
                                + " And DetExt.SubDetAttribID1 = '" + LANRERIAConvert.ToGuid(ReportParaStyleID.Value) + "' ";

             // The order filter is appended after the style condition, so the query keeps its
             // single WHERE clause.
             if (LANRERIAConvert.ToGuid(ReportParaOreaderID.Value) != System.Guid.Empty)
             {
                 strQuery += " And PODet.ID = '" + LANRERIAConvert.ToGuid(ReportParaOreaderID.Value) + "' ";
             }

             // The jobwork query reads subcontractor jobwork order lines, using the order line's
             // own DocQty as ReqQty. It sums jobwork inward receipts as SRNQty and jobwork
             // rejections as RejectionQty for the same production order, item and sub item. The
             // NewLine pieces only split the SQL text onto lines.
             strQuery = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.GETQUERY_DIRECT_EXECQUERY, FCADBQueries.LANRERIAGetQuerySubType.DB_QRY_SELECT, ref arrQryParams, strQuery);
             dsStatus = m_iUtilityDataAccess.GetData(strQuery, m_InfoCluster.CompanyInfo.Basic.DBName, lstParam.ToArray());

            // The header row is written after the query has run, but dsStatus is only read after
            // this, so the order has no effect on the output.
            strGroupHeading = "05.Jobwork Order Status";
             drNew = dtToModify.NewRow();
             drNew["GroupHeading"] = strGroupHeading;
             drNew["Col1"] = "Item"; drNew["Col2"] = "SubItem";
             drNew["Col3"] = "OrderQty"; drNew["Col4"] = "AvgQty"; drNew["Col5"] = "ReqQty"; drNew["Col6"] = "SRN"; drNew["Col7"] = "Rejection"; drNew["Col8"] = "Shortage";
             drNew["LANRERIARowStyle"] = ((int)System.Drawing.FontStyle.Bold);
             drNew["LANRERIARowBackColor"] = System.Drawing.Color.LightGray.ToArgb();
             dtToModify.Rows.Add(drNew);
             // Each returned jobwork line becomes one row, with no filter by item type.
             if (!LANRERIAValidateData.IsNotValidDataSet(dsStatus))
             {
                foreach (DataRow drStatus in dsStatus.Tables[0].Rows)
                {
                    drNew = dtToModify.NewRow();
                    drNew["GroupHeading"] = strGroupHeading;
                    drNew["Col1"] = drStatus["ItemName"];
                    drNew["Col2"] = drStatus["SubItemName"];
                    drNew["Col3"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["BuyerOrderQty"]));
                    drNew["Col4"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["AvgQty"]));
                    drNew["Col5"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["ReqQty"]));
                    drNew["Col6"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["SRNQty"]));
                    drNew["Col7"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["RejectionQty"]));
                    // Jobwork shortage is ReqQty − SRNQty + RejectionQty. For example, Req 50, SRN
                    // 45 and Rejection 3 give 8.
                    drNew["Col8"] = LANRERIAConvert.ToLANRERIARound(LANRERIAConvert.ToDouble(drStatus["ReqQty"]) - LANRERIAConvert.ToDouble(drStatus["SRNQty"]) + LANRERIAConvert.ToDouble(drStatus["RejectionQty"]));

                    dtToModify.Rows.Add(drNew);
                }
             }
             // The last section also gets a closing blank row, so every section ends the same way.
             drNew = dtToModify.NewRow();
             drNew["GroupHeading"] = strGroupHeading;
             dtToModify.Rows.Add(drNew);

        }

    }
}
