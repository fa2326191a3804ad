/*
 * Builds two garment reports by clearing the first table of the passed DataSet and refilling it
 * from SQL queries against the company database. The accessories routine writes a free-form grid
 * into the generic Col1..Col20 columns: an order header, a shade-by-size quantity matrix with
 * plain and with-extra totals, then a numbered accessory requisition list, with bold grey header
 * rows and blank separator rows between blocks. The consolidation routine fills named columns from
 * five queries, and each section writes from the first row down, adding rows when it runs longer
 * than the table. Both routines take the style and the optional PO selection from the report
 * parameters. When the division setup uses KNP, the accessories queries keep only data whose
 * latest KNP detail is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Drawing;

using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        #region Customize - Garment

        #region Bom Of Styles

        /// <summary>
        /// Replaces the first table's contents with a stacked, spreadsheet-like layout in which
        /// column meaning changes from block to block, so Col2 is the buyer in the order block, a
        /// size in the matrix and the item name in the accessories list. The style parameter is
        /// always applied. The PO filter is added only when the PO list state is ExpectedSelected;
        /// otherwise every order for the style is included.
        /// </summary>
        private void Customize_GarAccessoriesRequirement(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            //Add
            AddRowFormatColumn(ref dsToModify);

            DataTable tableData = dsToModify.Tables[0];
            // Existing rows are discarded; only the table's column schema is reused for the
            // generated layout.
            tableData.Rows.Clear();

            LANRERIADataReportParameterInfo paramInfoStyle = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.StyleID);
            LANRERIADataReportParameterInfo paramInfoPo = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.POID);

            DataRow row = null;

            #region PO Bom Header

            row = tableData.NewRow();
            row["Col1"] = "Style";
            row["Col2"] = "Buyer";
            row["Col3"] = "PONo";
            // GetHashCode on an enum returns its underlying integer, so the bold style is stored
            // as a number that can be read back as a FontStyle.
            row["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
            // ToArgb stores the colour as a single integer. The same pair of values marks every
            // header row in this report.
            row["LANRERIARowBackColor"] = Color.LightGray.ToArgb(); ;
            tableData.Rows.Add(row);

            #endregion

            #region PO Bom

            string sWhere = string.Empty;
            List<string> alArguments = new List<string>();

            int intPara = 0;

            // The style filter applies to production order detail lines whose ItemID is the chosen
            // style.
            sWhere += " And PODet.ItemID = '" + paramInfoStyle.Value.ToGuid() + "' ";

            if (paramInfoPo.ListState == LANRERIADataReportListStateEnum.ExpectedSelected)
            {
                // intPara is post-incremented, so this first and only list is built with index 0.
                // Its value goes into alArguments, which is passed with the query.
                sWhere += " And PODet.ID IN (" + FCADBQueries.CommaSeperatedIDs(paramInfoPo.Value, intPara++) + ") ";
                alArguments.Add(paramInfoPo.Value);
            }

            string[] strParameters = null;
            string sSql = @" Select MstStyle.Code as StyleCode, MstBuyer.Name as BuyerName, PO.Description as PONo " +
                            " From EtProductionOrderDetail PODet " +
                            " LEFT OUTER JOIN EtProductionOrder PO ON PO.ID = PODet.OrderID " +
                            " LEFT OUTER JOIN MstItem MstStyle ON MstStyle.ID = PODet.ItemID " +
                            " LEFT OUTER JOIN MstBusinessPartner MstBuyer ON MstBuyer.ID = PODet.PartyID " +
                            " Where 1=1 " + sWhere;

            if (m_InfoCluster.CompanyDivisionSetup.Garment.UseKNP == LANRERIAYesNo.Yes)
            {
                // Keeps a PO line only if its newest GarKNPDetail row, by RowVersion, has Release
                // = 1. A line with no KNP detail gets 0 from ISNULL and is dropped.
                sSql += " And ISNULL((Select Top 1 Release From GarKNPDetail Where POItemID = PODet.ID Order By RowVersion Desc),0) = 1 ";
            }

            sSql += " Order By StyleCode, PONo ";

            // strParameters is passed by reference and is reused by every later GetQuery call in
            // this method.
            sSql = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.CaltaNiaQuery, FCADBQueries.LANRERIAGetQuerySubType.ExecuteSql, ref strParameters, sSql);

            DataSet dsPodet = m_iUtilityDataAccess.GetData(sSql, m_InfoCluster.CompanyInfo.Basic.DBName, alArguments.ToArray());
            // IsNotValidDataSet is negated, so rows are copied only when the query returned usable
            // data; otherwise the header row stands alone.
            if (!LANRERIAValidateData.IsNotValidDataSet(dsPodet))
            {
                foreach (DataRow r in dsPodet.Tables[0].Rows)
                {
                    row = tableData.NewRow();
                    row["Col1"] = r["StyleCode"];
                    row["Col2"] = r["BuyerName"];
                    row["Col3"] = r["PONo"];

                    tableData.Rows.Add(row);
                }
            }

            #endregion

            // Adding a row with no values inserts a blank separator row between blocks.
            tableData.Rows.Add();

            #region PO Bom Color Size Header

            row = tableData.NewRow();
            row["Col1"] = "Shade/Size";
            row["Col20"] = "Total";
            tableData.Rows.Add(row);

            #endregion

            #region PO Bom Color Size

            sWhere = string.Empty;
            // A new argument list is built for this query, so the earlier PO value is not passed
            // twice.
            alArguments = new List<string>();

            intPara = 0;

            sWhere += " And MD.ItemID = '" + paramInfoStyle.Value.ToGuid() + "' ";

            if (paramInfoPo.ListState == LANRERIADataReportListStateEnum.ExpectedSelected)
            {
                sWhere += " And MD.DocDetailID IN (" + FCADBQueries.CommaSeperatedIDs(paramInfoPo.Value, intPara++) + ") ";
                alArguments.Add(paramInfoPo.Value);
            }

            // Each result row is one colour-size quantity of a production order line. ExtraCutting
            // is the smallest non-zero value on the style's element details, or 0 when there is
            // none. Sequence is the style's size order from MapCommon, used after ColorName for
            // sorting.
            sSql = " Select MstStyle.Code as StyleCode, MstColor.ID as ColorID, MstColor.Name as ColorName, MstSize.ID as SizeID, MstSize.Name as SizeName, MD.DocQty, " +
                        " PODet.ExtraTolerencePer,  " +
                        " isnull((Select Top 1 ExtraCutting From GarMstStyleElementDetail Where StyleID = MstStyle.ID  and isnull(ExtraCutting,0)<>0  order by ExtraCutting),0) as ExtraCutting,  " +
                        " (Select Top 1 Sequence From MapCommon Where Type = " + LANRERIAMappingType.GarMstStyleSize.GetHashCode() +
                            " And ID1 = MstStyle.ID And ID2 = MstSize.ID) as Sequence " +
                            " From EtDocumentMultiDetail MD " +
                        " LEFT OUTER JOIN MstCommon MstColor ON MstColor.ID = MD.MultiDetID2 " +
                        " LEFT OUTER JOIN MstCommon MstSize ON MstSize.ID = MD.MultiDetID1 " +
                        " LEFT OUTER JOIN MstItem MstStyle ON MstStyle.ID = MD.ItemID " +
                        " LEFT OUTER JOIN EtProductionOrderDetail PODet ON PODet.ID = MD.DocDetailID " +
                        " Where MD.VType = " + LANRERIAMenuMaster.EtProductionOrder.GetHashCode() +
                        sWhere;

            if (m_InfoCluster.CompanyDivisionSetup.Garment.UseKNP == LANRERIAYesNo.Yes)
            {
                sSql += " And ISNULL((Select Top 1 Release From GarKNPDetail Where POItemID = PODet.ID Order By RowVersion Desc),0) = 1 ";
            }

            // Rows must arrive grouped by ColorName, because the body loop starts a new grid row
            // only when the colour changes.
            sSql += " Order By ColorName, Sequence ";

            sSql = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.CaltaNiaQuery, FCADBQueries.LANRERIAGetQuerySubType.ExecuteSql, ref strParameters, sSql);

            DataSet dsData = m_iUtilityDataAccess.GetData(sSql, m_InfoCluster.CompanyInfo.Basic.DBName, alArguments.ToArray());

            // dicSize maps each size name to its grid column number. dicPOQty and dicPOExtraQty
            // accumulate the per-size totals for the Total and With Extra rows.
            Dictionary<string, int> dicSize = new Dictionary<string, int>();
            Dictionary<string, double> dicPOQty = new Dictionary<string, double>();
            Dictionary<string, double> dicPOExtraQty = new Dictionary<string, double>();

            if (!LANRERIAValidateData.IsNotValidDataSet(dsData))
            {
                // Size columns start at Col2 because Col1 holds the shade name. Sizes S, M, L, in
                // order of first appearance, would get Col2, Col3 and Col4.
                int counter = 2;
                foreach (DataRow r in dsData.Tables[0].Rows)
                {
                    // A size appears once per colour in the result, so only its first occurrence
                    // claims a column.
                    if (!dicSize.ContainsKey(LANRERIAConvert.ToString(r["SizeName"])))
                    {
                        dicSize.Add(LANRERIAConvert.ToString(r["SizeName"]), counter);
                        dicPOQty.Add(LANRERIAConvert.ToString(r["SizeName"]), 0);
                        dicPOExtraQty.Add(LANRERIAConvert.ToString(r["SizeName"]), 0);
                        counter++;
                    }
                }

                foreach (string key in dicSize.Keys)
                {
                    // row still refers to the Shade/Size header row already added to the table, so
                    // these writes fill in that header.
                    row["Col" + dicSize[key]] = key;
                }

                row["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                row["LANRERIARowBackColor"] = Color.LightGray.ToArgb(); ;

                #region Table Body

                // Starts empty, so the first result row always opens a new colour row unless its
                // colour name is also empty.
                string sColor = string.Empty;

                foreach (DataRow r in dsData.Tables[0].Rows)
                {
                    // When the colour is unchanged, row stays on the current colour row and the
                    // quantities below accumulate into it.
                    if (LANRERIAConvert.ToString(r["ColorName"]) != sColor)
                    {
                        row = tableData.NewRow();
                        row["Col1"] = LANRERIAConvert.ToString(r["ColorName"]);
                        tableData.Rows.Add(row);
                    }

                    // Adds the quantity to the cell for this size on the current colour row. Col20
                    // keeps the running total for the colour across all its sizes.
                    row["Col" + dicSize[LANRERIAConvert.ToString(r["SizeName"])]] = row["Col" + dicSize[LANRERIAConvert.ToString(r["SizeName"])]].ToDouble() + r["DocQty"].ToDouble();
                    row["Col20"] = row["Col20"].ToDouble() + r["DocQty"].ToDouble();

                    dicPOQty[LANRERIAConvert.ToString(r["SizeName"])] += r["DocQty"].ToDouble();

                    // The style's extra cutting percentage takes precedence. The PO line's
                    // tolerance is used only when that value is 0.
                    double dBomExtraPer = r["ExtraCutting"].ToDouble();

                    if (dBomExtraPer == 0)
                        dBomExtraPer = r["ExtraTolerencePer"].ToDouble();

                    // Example: DocQty 100, ExtraCutting 0 and tolerance 5 give 100 × (1 + 5/100) =
                    // 105 added to this size's with-extra total.
                    dicPOExtraQty[LANRERIAConvert.ToString(r["SizeName"])] += r["DocQty"].ToDouble() * (1 + dBomExtraPer / 100);

                    sColor = LANRERIAConvert.ToString(r["ColorName"]);
                }
                #endregion
            }

            #region Bom Qty

            tableData.Rows.Add();

            row = tableData.NewRow();
            // Per-size totals across all colours. Col20 is their sum, which equals the sum of the
            // colour rows' Col20 values.
            row["Col1"] = "Total";
            double totalDisplayQty = 0;
            foreach (string key in dicSize.Keys)
            {
                row["Col" + dicSize[key]] = dicPOQty[key];
                totalDisplayQty += dicPOQty[key];
            }
            row["Col20"] = totalDisplayQty;
            tableData.Rows.Add(row);

            row = tableData.NewRow();
            // Same layout as the Total row but using quantities raised by each line's extra
            // percentage. If the matrix query returned nothing, both rows show only their label
            // and a zero total.
            row["Col1"] = "With Extra";
            totalDisplayQty = 0;
            foreach (string key in dicSize.Keys)
            {
                row["Col" + dicSize[key]] = dicPOExtraQty[key];
                totalDisplayQty += dicPOExtraQty[key];
            }
            row["Col20"] = totalDisplayQty;
            tableData.Rows.Add(row);

            #endregion

            #endregion

            tableData.Rows.Add();

            #region Accessories Header

            // The accessories block reuses Col1..Col13 with its own meanings, so it needs its own
            // header row.
            row = tableData.NewRow();
            row["Col1"] = "SN";
            row["Col2"] = "Particular";
            row["Col3"] = "Code";
            row["Col4"] = "Color";
            row["Col5"] = "Size";
            row["Col6"] = "Shade";
            row["Col7"] = "Cons./PCS";
            row["Col8"] = "UOM";
            row["Col9"] = "Quantity";
            row["Col10"] = "Source";
            row["Col11"] = "IND/IMP";
            row["Col12"] = "Extra(%)";
            row["Col13"] = "Remark";
            row["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
            row["LANRERIARowBackColor"] = Color.LightGray.ToArgb();
            tableData.Rows.Add(row);

            #endregion

            #region Accessories Bom

            sWhere = string.Empty;
            alArguments = new List<string>();

            intPara = 0;

            // On the extension record, SubDetAttribID1 holds the style and SubDetAttribID2 holds a
            // production order header ID.
            sWhere += " And Ext.SubDetAttribID1 = '" + paramInfoStyle.Value.ToGuid() + "' ";

            if (paramInfoPo.ListState == LANRERIADataReportListStateEnum.ExpectedSelected)
            {
                // The PO selection holds order detail IDs, so they are mapped to their parent
                // OrderID to match SubDetAttribID2.
                sWhere += " And Ext.SubDetAttribID2 IN (Select OrderID From EtProductionOrderDetail Where ID IN (" + FCADBQueries.CommaSeperatedIDs(paramInfoPo.Value, intPara++) + ")) ";
                alArguments.Add(paramInfoPo.Value);
            }

            // Requisition detail quantities (StockQty) are summed for each distinct combination of
            // item, shade, colour, size, unit, source, origin, remark and requisition percentages.
            // A requisition that differs in GarIndianPer or GarImportedPer therefore produces a
            // separate line. UrgencyLevel 1 is labelled Imported and any other value, including
            // null, is labelled Indian.
            sSql = " Select MstItem.Name as ItemName, MstItem.Code as ItemCode, MstItemSub.Name as Shade, Ext.JwlMetalWeight as ConsPerPc, " +
                    " MstItemUnit.Name as UnitName, MstColor.Name as ColorName, MstSize.Name as SizeName, " +
                    " (Case When ISNULL(Ext.UrgencyLevel, 0) = 1 then 'Imported' else 'Indian' End) as MadeIn, Ext.Remark, " +
                    " MstSource.Name as SourceName, Req.GarIndianPer, Req.GarImportedPer, Sum(ReqDet.StockQty) as ReqQty " +
                    " From EtRequisitionDetail ReqDet " +
                    " LEFT OUTER JOIN EtRequisition Req ON Req.ID = ReqDet.VID " +
                    " LEFT OUTER JOIN MstItem ON MstItem.ID = ReqDet.ItemID " +
                    " LEFT OUTER JOIN MstItemSub ON MstItemSub.ID = ReqDet.SubItemID " +
                    " LEFT OUTER JOIN EtDocumentDetailExtin Ext ON Ext.ID = ReqDet.ID " +
                    " LEFT OUTER JOIN MstItemUnit ON MstItemUnit.ID = ReqDet.UnitID " +
                    " LEFT OUTER JOIN MstCommon MstSource ON MstSource.ID = Ext.SubDetAttribID3 " +
                    " LEFT OUTER JOIN MstCommon MstColor ON MstColor.ID = Ext.BinID " +
                    " LEFT OUTER JOIN MstCommon MstSize ON MstSize.ID = Ext.RackID " +
                    " Where ReqDet.VType = " + LANRERIAMenuMaster.EtRequisition.GetHashCode() +
                    (m_InfoCluster.CompanyDivisionSetup.Garment.UseKNP == LANRERIAYesNo.Yes ?
                    " And ISNULL((Select Top 1 GarKNPDetail.Release From GarKNPDetail LEFT OUTER JOIN EtProductionOrderDetail ON EtProductionOrderDetail.ID = GarKNPDetail.POItemID " +
                                " LEFT OUTER JOIN EtProductionOrder ON EtProductionOrder.ID = EtProductionOrderDetail.OrderID Where EtProductionOrder.ID = Ext.SubDetAttribID2 Order By GarKNPDetail.RowVersion Desc),0) = 1 " : "") +
                    sWhere +
                    " Group By MstItem.Name, MstItem.Code, MstItemSub.Name, Ext.JwlMetalWeight, MstItemUnit.Name, " +
                    " (Case When ISNULL(Ext.UrgencyLevel, 0) = 1 then 'Imported' else 'Indian' End), Ext.Remark, " +
                    " MstSource.Name, MstColor.Name, MstSize.Name, Req.GarIndianPer, Req.GarImportedPer ";

            sSql = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.CaltaNiaQuery, FCADBQueries.LANRERIAGetQuerySubType.ExecuteSql, ref strParameters, sSql);

            dsData = m_iUtilityDataAccess.GetData(sSql, m_InfoCluster.CompanyInfo.Basic.DBName, alArguments.ToArray());
            if (!LANRERIAValidateData.IsNotValidDataSet(dsData))
            {
                // Serial numbers start at 1 and follow the order in which the grouped query
                // returns its rows.
                int intCount = 1;
                foreach (DataRow r in dsData.Tables[0].Rows)
                {
                    row = tableData.NewRow();
                    row["Col1"] = intCount++;
                    row["Col2"] = r["ItemName"];
                    row["Col3"] = r["ItemCode"];
                    row["Col4"] = r["ColorName"];
                    row["Col5"] = r["SizeName"];
                    row["Col6"] = r["Shade"];
                    row["Col7"] = r["ConsPerPc"];
                    row["Col8"] = r["UnitName"];
                    row["Col9"] = r["ReqQty"];
                    row["Col10"] = r["SourceName"];
                    row["Col11"] = r["MadeIn"];
                    // The extra percentage shown depends on the row's origin label: GarImportedPer
                    // for Imported and GarIndianPer for Indian.
                    row["Col12"] = LANRERIAConvert.ToString(r["MadeIn"]) == "Imported" ? r["GarImportedPer"] : r["GarIndianPer"];
                    row["Col13"] = r["Remark"];

                    tableData.Rows.Add(row);
                }
            }

            #endregion
        }

        #endregion

        #region KNP Consolidation

        /// <summary>
        /// Fills named report columns rather than Col1..Col20. Five independent result sets are
        /// written side by side: orders, yarn requirement, greige fabric, processed fabric and
        /// garment quantity by combo. Rows are matched only by position, so row N of one section
        /// has no relation to row N of another.
        /// </summary>
        private void Customize_GarKNPConsolidation(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            DataTable table = dsToModify.Tables[0];
            table.Rows.Clear();

            LANRERIADataReportParameterInfo paramInfoStyle = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.StyleID);
            LANRERIADataReportParameterInfo paramInfoPo = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.POID);

            string sWhere = string.Empty;
            // sWhere filters the KNP-based queries. sWhere1 filters only the last query, which
            // reads production order multi-detail rows and has no KNP table to filter on.
            string sWhere1 = string.Empty;

            List<string> alArguments = new List<string>();

            int intPara = 0;

            sWhere += " And MstStyle.ID = '" + paramInfoStyle.Value.ToGuid() + "' ";
            sWhere1 += " And MstStyle.ID = '" + paramInfoStyle.Value.ToGuid() + "' ";

            if (paramInfoPo.ListState == LANRERIADataReportListStateEnum.ExpectedSelected)
            {
                // Both lists use the same parameter index because each query contains only one of
                // them and all queries share the same single-argument list.
                sWhere += " And KNP.POItemID IN (" + FCADBQueries.CommaSeperatedIDs(paramInfoPo.Value, intPara) + ") ";
                sWhere1 += " And MD.DocDetailID IN (" + FCADBQueries.CommaSeperatedIDs(paramInfoPo.Value, intPara) + ") ";
                alArguments.Add(paramInfoPo.Value);
                intPara++;
            }

            string[] strParameters = null;
            // Distinct collapses repeated KNP detail rows for the same order line into one. Orders
            // whose status is Closed or Canceled are excluded, and a null status counts as 0 and
            // is kept.
            string sSql = @" Select Distinct MstStyle.Name as StyleName, MstStyle.Code as StyleCode, PO.RefDocNo as BuyerPONo, PO.CombinedVNo as OrderNo, MstBuyer.Name as BuyerName, Ext.UDF2 as ExPlanDate, PODet.DocQty " +
                            " From GarKNPDetail KNP " +
                            " LEFT OUTER JOIN MstItem MstStyle ON MstStyle.ID = KNP.StyleID " +
                            " LEFT OUTER JOIN EtProductionOrderDetail PODet ON PODet.ID = KNP.POItemID " +
                            " LEFT OUTER JOIN EtProductionOrder PO ON PO.ID = PODet.OrderID " +
                            " LEFT OUTER JOIN EtDocumentExtin Ext ON Ext.ID = PO.ID " +
                            " LEFT OUTER JOIN MstBusinessPartner MstBuyer ON MstBuyer.ID = PODet.PartyID " +
                            " Where ISNULL(PO.Status,0) Not In (" + LANRERIADocumentStatus.Closed.GetHashCode() + ", " + LANRERIADocumentStatus.Canceled.GetHashCode() + ")  " +
                            sWhere + " Order By OrderNo ";

            sSql = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.CaltaNiaQuery, FCADBQueries.LANRERIAGetQuerySubType.ExecuteSql, ref strParameters, sSql);

            DataSet dsData = m_iUtilityDataAccess.GetData(sSql, m_InfoCluster.CompanyInfo.Basic.DBName, alArguments.ToArray());
            if (!LANRERIAValidateData.IsNotValidDataSet(dsData))
            {
                DataRow row = null;

                foreach (DataRow r in dsData.Tables[0].Rows)
                {
                    row = table.NewRow();
                    // StyleName is shown as code and name joined by " : ". Later sections
                    // overwrite it with the same format on each row they touch.
                    row["StyleName"] = LANRERIAConvert.ToString(r["StyleCode"]) + " : " + LANRERIAConvert.ToString(r["StyleName"]);
                    row["OrderNo"] = r["OrderNo"];
                    row["BuyerPONo"] = r["BuyerPONo"];
                    row["BuyerName"] = r["BuyerName"];
                    row["OrderQty"] = r["DocQty"];
                    row["ExPlanDate"] = r["ExPlanDate"];
                    table.Rows.Add(row);
                }
            }

            // Sums YarnReq from KNP details for each yarn type, count, blend, shade and knit type
            // combination. The order filter comes from sWhere, so closed or canceled orders are
            // not excluded here.
            sSql = " Select MstStyle.Name as StyleName, MstStyle.Code as StyleCode, MstYarnType.Name as YarnTypeName, " +
                            " MstCount.Name as CountName, MstBlend.Name as BlendName, MstShade.Name as ShadeName, E.KnitType," +
                            " Sum(YarnReq) as Qty " +
                            " From GarKNPDetail KNP " +
                            " LEFT OUTER JOIN MstItem MstStyle ON MstStyle.ID = KNP.StyleID " +
                            " LEFT OUTER JOIN MstCommon MstYarnType ON MstYarnType.ID = KNP.YarnTypeID " +
                            " LEFT OUTER JOIN MstCommon MstCount ON MstCount.ID = KNP.YarnCountID " +
                            " LEFT OUTER JOIN MstCommon MstBlend ON MstBlend.ID = KNP.FabricBlendID " +
                            " LEFT OUTER JOIN MstCommon MstShade ON MstShade.ID = KNP.YarnShadeID " +
                            " LEFT OUTER JOIN GarMstStyleElementDetail E ON E.ID = KNP.ElementDetID " +
                            " Where 1=1 " +
                            sWhere +
                            " Group By MstStyle.Name, MstStyle.Code, MstYarnType.Name, MstCount.Name, MstBlend.Name, MstShade.Name, E.KnitType ";

            sSql = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.CaltaNiaQuery, FCADBQueries.LANRERIAGetQuerySubType.ExecuteSql, ref strParameters, sSql);

            dsData = m_iUtilityDataAccess.GetData(sSql, m_InfoCluster.CompanyInfo.Basic.DBName, alArguments.ToArray());
            if (!LANRERIAValidateData.IsNotValidDataSet(dsData))
            {
                int intCount = 1;
                DataRow row = null;
                foreach (DataRow r in dsData.Tables[0].Rows)
                {
                    // Reuses the existing row at this position while one exists, and appends a new
                    // row once this section outgrows the table. Example: 2 order rows and 3 yarn
                    // rows leave the third row with only the style and yarn columns filled.
                    if (intCount <= table.Rows.Count)
                    {
                        row = table.Rows[intCount - 1];
                    }
                    else
                    {
                        row = table.NewRow();
                        table.Rows.Add(row);
                    }

                    row["StyleName"] = LANRERIAConvert.ToString(r["StyleCode"]) + " : " + LANRERIAConvert.ToString(r["StyleName"]);
                    row["YarnType"] = r["YarnTypeName"];
                    row["YarnCount"] = r["CountName"];
                    row["YarnBlend"] = r["BlendName"];
                    row["YarnShade"] = r["ShadeName"];
                    // Rounded to two decimals for display.
                    row["YarnReq"] = r["Qty"].ToDouble().ToLANRERIARound(2);
                    intCount++;
                }
            }

            // Type and combo names come from the fabric yarn type and fabric yarn shade when those
            // names are non-empty, falling back to the KNP yarn type and fabric shade. Weft knit
            // elements sum GrossQtyKG and are labelled KG; every other knit type sums GrossQtyMtr
            // and is labelled Mtr.
            sSql = " Select MstStyle.Name as StyleName, MstStyle.Code as StyleCode, (case when isnull(MstFabricYarnType.Name,'')='' then  MstYarnType.Name else MstFabricYarnType.Name end ) as YarnTypeName, " +
                            " (case when isnull(MstFabricShade.Name,'')='' then  MstShade.Name else MstFabricShade.Name end) as ComboName, MstElement.Name as ElementName, E.KnitType, Sum(Case When  E.KnitType= " + LANRERIAGarmentKnitType.Weft.GetHashCode() + " then  GrossQtyKG else GrossQtyMtr end ) as Qty," +
                            " (Case When  E.KnitType= " + LANRERIAGarmentKnitType.Weft.GetHashCode() + " then 'KG' else 'Mtr' end ) as Unit " +
                            " From GarKNPDetail KNP " +
                            " LEFT OUTER JOIN MstItem MstStyle ON MstStyle.ID = KNP.StyleID " +
                            " LEFT OUTER JOIN MstCommon MstYarnType ON MstYarnType.ID = KNP.YarnTypeID " +
                            " LEFT OUTER JOIN MstCommon MstShade ON MstShade.ID = KNP.FabricShadeID " +
                            " LEFT OUTER JOIN MstCommon MstFabricYarnType ON MstFabricYarnType.ID = KNP.FabricYarnTypeID " +
                            " LEFT OUTER JOIN MstCommon MstFabricShade ON MstFabricShade.ID = KNP.FabricYarnShadeID " +
                            " LEFT OUTER JOIN GarMstStyleElementDetail E ON E.ID = KNP.ElementDetID " +
                            " LEFT OUTER JOIN MstCommon MstElement ON MstElement.ID = E.ElementID " +
                            " Where 1=1 " +
                            sWhere +
                            " Group By MstStyle.Name, MstStyle.Code,(case when isnull(MstFabricYarnType.Name,'')='' then  MstYarnType.Name else MstFabricYarnType.Name end ),(case when isnull(MstFabricShade.Name,'')='' then  MstShade.Name else MstFabricShade.Name end), MstElement.Name, E.KnitType," +
                            " (Case When  E.KnitType= " + LANRERIAGarmentKnitType.Weft.GetHashCode() + " then 'KG' else 'Mtr' end ) ";

            sSql = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.CaltaNiaQuery, FCADBQueries.LANRERIAGetQuerySubType.ExecuteSql, ref strParameters, sSql);

            dsData = m_iUtilityDataAccess.GetData(sSql, m_InfoCluster.CompanyInfo.Basic.DBName, alArguments.ToArray());
            if (!LANRERIAValidateData.IsNotValidDataSet(dsData))
            {
                int intCount = 1;
                DataRow row = null;

                foreach (DataRow r in dsData.Tables[0].Rows)
                {
                    if (intCount <= table.Rows.Count)
                    {
                        row = table.Rows[intCount - 1];
                    }
                    else
                    {
                        row = table.NewRow();
                        table.Rows.Add(row);
                    }

                    row["StyleName"] = LANRERIAConvert.ToString(r["StyleCode"]) + " : " + LANRERIAConvert.ToString(r["StyleName"]);
                    row["GreighType"] = r["YarnTypeName"];
                    row["GreighCombo"] = r["ComboName"];
                    // Shown as the element name followed by its unit, so weft and non-weft
                    // quantities stay distinguishable in one column.
                    row["GreighKnitFab"] = LANRERIAConvert.ToString(r["ElementName"]) + " " + LANRERIAConvert.ToString(r["Unit"]);
                    row["GreighGrossReq"] = r["Qty"].ToDouble().ToLANRERIARound(2);

                    intCount++;
                }
            }

            // Mirrors the greige query but sums the net quantities and always uses the fabric
            // shade for the combo, with no fabric yarn shade fallback.
            sSql = " Select MstStyle.Name as StyleName, MstStyle.Code as StyleCode, (case when isnull(MstFabricYarnType.Name,'')='' then  MstYarnType.Name else MstFabricYarnType.Name end ) as YarnTypeName, " +
                            "MstShade.Name as ComboName, MstElement.Name as ElementName, E.KnitType, Sum(Case When  E.KnitType= " + LANRERIAGarmentKnitType.Weft.GetHashCode() + " then NetQtyKG else NetQtyMtr end ) as Qty," +
                            " (Case When  E.KnitType= " + LANRERIAGarmentKnitType.Weft.GetHashCode() + " then 'KG' else 'Mtr' end ) as Unit " +
                            " From GarKNPDetail KNP " +
                            " LEFT OUTER JOIN MstItem MstStyle ON MstStyle.ID = KNP.StyleID " +
                            " LEFT OUTER JOIN MstCommon MstYarnType ON MstYarnType.ID = KNP.YarnTypeID " +
                            " LEFT OUTER JOIN MstCommon MstShade ON MstShade.ID = KNP.FabricShadeID " +
                            " LEFT OUTER JOIN MstCommon MstFabricYarnType ON MstFabricYarnType.ID = KNP.FabricYarnTypeID " +
                            " LEFT OUTER JOIN GarMstStyleElementDetail E ON E.ID = KNP.ElementDetID " +
                            " LEFT OUTER JOIN MstCommon MstElement ON MstElement.ID = E.ElementID " +
                            " Where 1=1 " +
                            sWhere +
                            " Group By MstStyle.Name, MstStyle.Code, (case when isnull(MstFabricYarnType.Name,'')='' then  MstYarnType.Name else MstFabricYarnType.Name end ), MstShade.Name, MstElement.Name, E.KnitType," +
                            " (Case When  E.KnitType= " + LANRERIAGarmentKnitType.Weft.GetHashCode() + " then 'KG' else 'Mtr' end ) ";

            sSql = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.CaltaNiaQuery, FCADBQueries.LANRERIAGetQuerySubType.ExecuteSql, ref strParameters, sSql);

            dsData = m_iUtilityDataAccess.GetData(sSql, m_InfoCluster.CompanyInfo.Basic.DBName, alArguments.ToArray());
            if (!LANRERIAValidateData.IsNotValidDataSet(dsData))
            {
                int intCount = 1;
                DataRow row = null;

                foreach (DataRow r in dsData.Tables[0].Rows)
                {
                    if (intCount <= table.Rows.Count)
                    {
                        row = table.Rows[intCount - 1];
                    }
                    else
                    {
                        row = table.NewRow();
                        table.Rows.Add(row);
                    }

                    row["StyleName"] = LANRERIAConvert.ToString(r["StyleCode"]) + " : " + LANRERIAConvert.ToString(r["StyleName"]);
                    row["ProFabType"] = r["YarnTypeName"];
                    row["ProFabCombo"] = r["ComboName"];
                    row["ProFabKnitFab"] = LANRERIAConvert.ToString(r["ElementName"]) + " " + LANRERIAConvert.ToString(r["Unit"]);
                    row["ProFabGrossReq"] = r["Qty"].ToDouble().ToLANRERIARound(2);

                    intCount++;
                }
            }

            // Garment quantity per combo comes straight from production order multi-detail rows,
            // with MultiDetID2 read as the combo and DocQty summed for the chosen style.
            sSql = " Select MstStyle.Name as StyleName, MstStyle.Code as StyleCode, MstCombo.Name as ComboName, " +
                            " Sum(DocQty) as Qty " +
                            " From EtDocumentMultiDetail MD " +
                            " LEFT OUTER JOIN MstItem MstStyle ON MstStyle.ID = MD.ItemID " +
                            " LEFT OUTER JOIN MstCommon MstCombo ON MstCombo.ID = MD.MultiDetID2 " +
                            " Where MD.VType = " + LANRERIAMenuMaster.EtProductionOrder.GetHashCode() +
                            sWhere1 +
                            " Group By MstStyle.Name, MstStyle.Code, MstCombo.Name ";

            sSql = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.CaltaNiaQuery, FCADBQueries.LANRERIAGetQuerySubType.ExecuteSql, ref strParameters, sSql);

            dsData = m_iUtilityDataAccess.GetData(sSql, m_InfoCluster.CompanyInfo.Basic.DBName, alArguments.ToArray());
            if (!LANRERIAValidateData.IsNotValidDataSet(dsData))
            {
                int intCount = 1;
                DataRow row = null;

                foreach (DataRow r in dsData.Tables[0].Rows)
                {
                    if (intCount <= table.Rows.Count)
                    {
                        row = table.Rows[intCount - 1];
                    }
                    else
                    {
                        row = table.NewRow();
                        table.Rows.Add(row);
                    }

                    // The same positional fill as the sections above, so the combo list also
                    // starts at the first row.
                    row["StyleName"] = LANRERIAConvert.ToString(r["StyleCode"]) + " : " + LANRERIAConvert.ToString(r["StyleName"]);
                    row["GarmentCombo"] = r["ComboName"];
                    row["GarmentQty"] = r["Qty"];

                    intCount++;
                }
            }
        }

        #endregion

        #endregion
    }


}
