/*
 * Reshapes report data sets for the garment and real-estate registers before they are displayed.
 * Each Customize_ method takes the report's DataSet by ref. The style, booking-transfer and
 * key-ratio methods rewrite columns of table 0 in place. The KNP-parameter and buyer-order methods
 * build a new table and swap it in, and the demand-letter method appends rows fetched by a helper.
 * Extra data comes from queries run through m_iUtilityDataAccess against the company database
 * named in m_InfoCluster, with filter values passed as parameter arrays whose order must match the
 * placeholder indexes given to CommaSeperatedIDs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CaltaNiaUtility;
using static CaltaNiaUtility.FCADBQueries;

namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        #region KNP Parameter Report

        /// <summary>
        /// Replaces table 0 with a layout table. For each distinct style it emits instruction rows,
        /// element construction rows, per-PO size grids with computed averages, and a colour/size
        /// quantity breakup. Table 0 must hold one or more rows per style with StyleName, Buyer,
        /// WashInst and the construction columns. The output keeps the same schema, writes into
        /// generic Col1..Col20 cells, and marks header rows through LANRERIARowStyle and
        /// LANRERIARowBackColor.
        /// </summary>
        private void Customize_GarKNPParameterReport(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            // An invalid input data set leaves dsToModify untouched.
            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify))
                return;

            // Runs before Clone so that any columns it adds to table 0 are carried into
            // dtKNPParam; the header rows below write LANRERIARowStyle and LANRERIARowBackColor.
            AddRowFormatColumn(ref dsToModify);

            DataTable dtKNPParam = new DataTable();
            // Only the schema is copied; every output row is built by hand below.
            dtKNPParam = dsToModify.Tables[0].Clone();

            LANRERIADataReportParameterInfo Style = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.StyleID);
            LANRERIADataReportParameterInfo PO = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.POID);

            string Condition = string.Empty;
            List<string> value = new List<string>();
            // Increment is the placeholder index for the next ID list and advances once per list,
            // so each entry of value lines up with the parameter CommaSeperatedIDs names. With
            // both filters set, styles use index 0 and POs use index 1.
            int Increment = 0;

            // A filter is added only in the Specific state; otherwise all styles or POs are
            // included.
            if (Style.ListState == LANRERIADataReportListStateEnum.Specific)
            {
                Condition += " And E.StyleID IN (" + FCADBQueries.CommaSeperatedIDs(Style.Value, Increment) + ") ";
                value.Add(Style.Value);
                Increment++;
            }

            if (PO.ListState == LANRERIADataReportListStateEnum.Specific)
            {
                Condition += " And KNP.POID IN (" + FCADBQueries.CommaSeperatedIDs(PO.Value, Increment) + ") ";
                value.Add(PO.Value);
                Increment++;
            }

            string[] dependentQuery = null;
            // Fetches one row per element detail, PO and size, skipping POs whose status is 1 or
            // 2. Description shows dia/gauge/width unless KnitType is 2, when the size description
            // is used instead. Sequence is the size's position in the style-size mapping. The
            // ORDER BY matters because the loop below detects a new PO or element only by
            // comparing each row with the previous one.
            string query2 = " Select E.ID, E.StyleID, KNP.POID, PO.CombinedVNo as PONo, PODet.DocQty, EtDocumentExtin.UDF1 as Destination, EtDocumentExtin.UDF2 as ExPlanDate, PODet.ExtraTolerencePer, "
                          + " MstElement.Name as ElementName, MstSize.Name as SizeName, (Case When E.KnitType <> 2 then KNP.MachineDia + '/' + KNP.Gauge + '/' + KNP.Width Else KNP.SizeNo_Desc End) as Description, KNP.Average, KNP.CuttingWaste, "
                          + " (Case E.SlitLine When 1 then 'Yes' When 2 then 'No' else 'N/A' End) as SlitLine, (Select Top 1 Sequence From MapCommon Where Type = " + LANRERIAMappingType.StyleSize.GetHashCode() + " And ID1 = E.StyleID And ID2 = KNP.SizeID) as Sequence, "
                          + " E.BigWaste, E.ExtraCutting "
                          + " From GarMstKNPAverageDetail KNP "
                          + " LEFT OUTER JOIN EtProductionOrderDetail PODet ON PODet.ID = KNP.POID "
                          + " LEFT OUTER JOIN EtProductionOrder PO ON PO.ID = PODet.OrderID "
                          + " LEFT OUTER JOIN EtDocumentExtin ON EtDocumentExtin.ID = PO.ID "
                          + " LEFT OUTER JOIN MstCommon MstSize ON MstSize.ID = KNP.SizeID "
                          + " LEFT OUTER JOIN GarMstStyleElementDetail E ON E.ID = KNP.ElementDetailID "
                          + " LEFT OUTER JOIN MstCommon MstElement ON MstElement.ID = E.ElementID "
                          + " Where PO.Status Not IN (1, 2) " + Condition + " Order By KNP.StyleID, KNP.POID, KNP.ElementDetailID, Sequence ";

            // GetQuery wraps the raw SQL for the report query type; dependentQuery is passed by
            // ref and is reset to null before the second query.
            query2 = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataForReport, LANRERIAGetQuerySubType.REPORTQUERY, ref dependentQuery, query2);

            string ConnectionString = m_InfoCluster.CompanyInfo.Basic.DBName;
            var dsKNPData = m_iUtilityDataAccess.GetData(query2, ConnectionString, value.ToArray());

            // The filter is rebuilt from scratch because the second query filters on different
            // columns, and its parameter list must start again at index 0.
            Condition = string.Empty;
            value = new List<string>();
            Increment = 0;

            if (Style.ListState == LANRERIADataReportListStateEnum.Specific)
            {
                Condition += " And MD.ItemID IN (" + FCADBQueries.CommaSeperatedIDs(Style.Value, Increment) + ") ";
                value.Add(Style.Value);
                Increment++;
            }

            if (PO.ListState == LANRERIADataReportListStateEnum.Specific)
            {
                Condition += " And MD.DocDetailID IN (" + FCADBQueries.CommaSeperatedIDs(PO.Value, Increment) + ") ";
                value.Add(PO.Value);
                Increment++;
            }

            dependentQuery = null;
            // Sums production-order quantities per style, colour and size; ordering by colour then
            // size lets the breakup loop start a new row whenever the colour changes.
            query2 = " select MD.ItemID as StyleID, M2.Name as Color, M1.Name as Size, Sum(DocQty) as DocQty "
                   + " from EtDocumentMultiDetail MD  "
                   + " LEFT OUTER JOIN MstCommon M1 ON M1.ID = MD.MultiDetID1 "
                   + " LEFT OUTER JOIN MstCommon M2 ON M2.ID = MD.MultiDetID2 "
                   + " Where MD.VType = " + LANRERIAMenuMaster.EtProductionOrder.GetHashCode() + Condition
                   + " Group By MD.ItemID, M2.Name, M1.Name "
                   + " Order By Color, Size ";
            query2 = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataForReport, LANRERIAGetQuerySubType.REPORTQUERY, ref dependentQuery, query2);

            var dsColorSizeOrder = m_iUtilityDataAccess.GetData(query2, ConnectionString, value.ToArray());

            DataRow dr = null;
            Guid StyleID = Guid.Empty;
            // Table 0 can hold several rows per style, one per construction line; ProcessedStyleID
            // makes each style's block appear once, at that style's first row.
            List<Guid> ProcessedStyleID = new List<Guid>();

            // Maps a size name to its column index in the current PO's size grid. It is cleared at
            // each PO header and reused for the colour/size breakup, so the breakup uses the sizes
            // of the last grid built. A style with no KNP rows still sees the sizes left from an
            // earlier style.
            Dictionary<string, int> dictSize = new Dictionary<string, int>();

            foreach (DataRow row in dsToModify.Tables[0].Rows)
            {
                StyleID = LANRERIAConvert.ToGuid(row["StyleID"]);
                if (ProcessedStyleID.Contains(StyleID))
                    continue;

                ProcessedStyleID.Add(StyleID);

                // First block: a bold grey caption row, the buyer and wash values row, then a
                // blank spacer row.
                dr = dtKNPParam.NewRow();
                dr["StyleName"] = row["StyleName"];
                dr["Col1"] = "Buyer";
                dr["Col2"] = "Wash Inst.";
                dr["Col3"] = "Spl Inst.";
                dr["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                dr["LANRERIARowBackColor"] = Color.LightGray.ToArgb();
                dtKNPParam.Rows.Add(dr);

                dr = dtKNPParam.NewRow();
                dr["StyleName"] = row["StyleName"];
                dr["Col1"] = LANRERIAConvert.ToString(row["Buyer"]);
                dr["Col2"] = LANRERIAConvert.ToString(row["WashInst"]);
                dr["Col3"] = "";
                dtKNPParam.Rows.Add(dr);

                dr = dtKNPParam.NewRow();
                dr["StyleName"] = row["StyleName"];
                dtKNPParam.Rows.Add(dr);




                // Header for the construction table; its ten captions match the columns filled per
                // construction row below.
                dr = dtKNPParam.NewRow();
                dr["StyleName"] = row["StyleName"];
                dr["Col1"] = "Element";
                dr["Col2"] = "Fabric Structure";
                dr["Col3"] = "GSM";
                dr["Col4"] = "Count";
                dr["Col5"] = "Blend";
                dr["Col6"] = "Big Waste(%)";
                dr["Col7"] = "Process Loss";
                dr["Col8"] = "Print/Oth Loss";
                dr["Col9"] = "Knitting Loss";
                dr["Col10"] = "Yarn Loss";
                dr["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                dr["LANRERIARowBackColor"] = Color.LightGray.ToArgb();
                dtKNPParam.Rows.Add(dr);

                // All construction rows for the style in table order; consecutive rows sharing an
                // element detail ID form one element.
                var dsConstr = dsToModify.Tables[0].Select("StyleID = '" + StyleID + "'");
                string ElementDtlID = string.Empty;
                foreach (var constr in dsConstr)
                {
                    dr = dtKNPParam.NewRow();
                    dr["StyleName"] = row["StyleName"];

                    // Element name and loss percentages are written only on the first row of each
                    // run of equal IDs, so continuation rows show just the fabric details.
                    // Example: IDs A, A, B put element cells on rows 1 and 3.
                    if (LANRERIAConvert.ToString(constr["ID"]) != ElementDtlID)
                    {
                        dr["Col1"] = constr["ElementName"];

                        dr["Col6"] = constr["BigWaste"];
                        dr["Col7"] = constr["ProcessLoss"];
                        dr["Col8"] = constr["PrintLoss"];
                        dr["Col9"] = constr["KnitLoss"];
                        dr["Col10"] = constr["YarnLoss"];
                    }
                    dr["Col2"] = constr["KnitName"];
                    dr["Col3"] = constr["GSMName"];
                    dr["Col4"] = constr["YarnCountName"];
                    dr["Col5"] = constr["BlendName"];
                    ElementDtlID = LANRERIAConvert.ToString(constr["ID"]);

                    dtKNPParam.Rows.Add(dr);
                }

                // KNP rows for this style, still in query order: PO, then element detail, then
                // size sequence.
                var dsKNP = dsKNPData.Tables[0].Select("StyleID = '" + StyleID + "'");
                if (dsKNP != null && dsKNP.Length > 0)
                {
                    string POID = string.Empty;
                    string TmpElementDtlID = string.Empty;
                    double totalAvg = 0;
                    int cnt = 0;
                    foreach (var KNP in dsKNP)
                    {
                        // A change of POID starts a new PO section made of a spacer, a PO caption,
                        // a PO values row and a size header.
                        if (LANRERIAConvert.ToString(KNP["POID"]) != POID)
                        {
                            dr = dtKNPParam.NewRow();
                            dr["StyleName"] = row["StyleName"];
                            dtKNPParam.Rows.Add(dr);

                            dr = dtKNPParam.NewRow();
                            dr["StyleName"] = row["StyleName"];
                            dr["Col1"] = "PO No";
                            dr["Col2"] = "PO Qty";
                            dr["Col3"] = "Extra Cutting(%)";
                            dr["Col4"] = "Ex Plant Date";
                            dr["Col5"] = "Destination";
                            dr["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                            dr["LANRERIARowBackColor"] = Color.LightGray.ToArgb();
                            dtKNPParam.Rows.Add(dr);

                            dr = dtKNPParam.NewRow();
                            dr["StyleName"] = row["StyleName"];
                            dr["Col1"] = KNP["PONo"];
                            dr["Col2"] = KNP["DocQty"];
                            dr["Col3"] = KNP["ExtraTolerencePer"];
                            dr["Col4"] = KNP["ExPlanDate"];
                            dr["Col5"] = KNP["Destination"];
                            dtKNPParam.Rows.Add(dr);

                            // The size header takes its sizes from the rows with the same element
                            // detail ID and PO as this row, which is the first element of the PO,
                            // in Sequence order.
                            var dsKNPSize = dsKNPData.Tables[0].Select("ID = '" + KNP["ID"] + "' And POID = '" + LANRERIAConvert.ToString(KNP["POID"]) + "'");

                            // Sizes fill Col2 upward while Col1 holds the element and Col18–Col20
                            // are fixed. A grid with sizes S, M, L maps S→2, M→3, L→4.
                            // Dictionary.Add throws if one size name appears twice for that
                            // element.
                            int increment = 2;
                            dictSize.Clear();
                            dr = dtKNPParam.NewRow();
                            dr["StyleName"] = row["StyleName"];
                            foreach (var KNPSize in dsKNPSize)
                            {
                                dr["Col" + increment] = KNPSize["SizeName"];
                                dictSize.Add(LANRERIAConvert.ToString(KNPSize["SizeName"]), increment);
                                increment++;
                            }
                            dr["Col18"] = "Slit Line";
                            dr["Col19"] = "Table Avg";
                            dr["Col20"] = "Avg";
                            dr["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                            dr["LANRERIARowBackColor"] = Color.LightGray.ToArgb();

                            // Clearing TmpElementDtlID forces an element row after every PO
                            // header, so dr is an element row, never the size header, when size
                            // cells are written below.
                            TmpElementDtlID = string.Empty;
                            totalAvg = 0;
                            cnt = 0;

                            dtKNPParam.Rows.Add(dr);
                        }

                        // One row per element within the PO; the totals reset because Col20 is a
                        // per-element mean.
                        if (LANRERIAConvert.ToString(KNP["ID"]) != TmpElementDtlID)
                        {
                            dr = dtKNPParam.NewRow();
                            dr["StyleName"] = row["StyleName"];
                            dr["Col1"] = KNP["ElementName"];
                            dr["Col18"] = KNP["SlitLine"];
                            dr["Col19"] = KNP["Average"];
                            totalAvg = 0;
                            cnt = 0;

                            dtKNPParam.Rows.Add(dr);
                        }

                        // dr is the current element row. The description goes under the column its
                        // size got in the header, so the size must already be a key in dictSize.
                        dr["Col" + dictSize[LANRERIAConvert.ToString(KNP["SizeName"])]] = KNP["Description"];

                        // BigWaste and the tolerance are percentages turned into fractions. The
                        // PO's ExtraTolerencePer takes precedence, and the element's ExtraCutting
                        // is used only when that tolerance is 0.
                        double bigWaste = LANRERIAConvert.ToDouble(KNP["BigWaste"]) / 100;
                        double extraCutting = 0;

                        if (LANRERIAConvert.ToDouble(KNP["ExtraTolerencePer"]) != 0)
                            extraCutting = LANRERIAConvert.ToDouble(KNP["ExtraTolerencePer"]) / 100;
                        else
                            extraCutting = LANRERIAConvert.ToDouble(KNP["ExtraCutting"]) / 100;

                        double Average = LANRERIAConvert.ToDouble(KNP["Average"]);
                        double CuttingWaste = LANRERIAConvert.ToDouble(KNP["CuttingWaste"]);

                        // Grosses the average up for cutting waste, then big waste, then extra
                        // cutting. Example: Average 0.5, CuttingWaste 10, BigWaste 5, tolerance 0
                        // and ExtraCutting 3 give 0.5 / 0.9 × 1.05 × 1.03 ≈ 0.6008, which is added
                        // as 0.601.
                        double finalVal = Average / (1 - (CuttingWaste / 100)) * (1 + bigWaste) * (1 + extraCutting);

                        // Sizes with a zero average are left out of the mean, neither adding to
                        // the total nor counting toward the divisor.
                        if (Average != 0)
                        {
                            cnt++;
                            totalAvg += Math.Round(finalVal, 3);
                        }

                        // Rewritten after each size, so once the element's last size is processed
                        // Col20 holds the mean of the rounded values. Example: 0.601 and 0.655
                        // give 1.256 / 2 = 0.628.
                        dr["Col20"] = Math.Round(totalAvg / cnt, 3);

                        TmpElementDtlID = LANRERIAConvert.ToString(KNP["ID"]);
                        POID = LANRERIAConvert.ToString(KNP["POID"]);
                    }
                }

                // Two spacer rows separate the KNP grids from the colour/size breakup.
                dr = dtKNPParam.NewRow();
                dr["StyleName"] = row["StyleName"];
                dtKNPParam.Rows.Add(dr);
                dr = dtKNPParam.NewRow();
                dr["StyleName"] = row["StyleName"];
                dtKNPParam.Rows.Add(dr);


                dr = dtKNPParam.NewRow();
                dr["StyleName"] = row["StyleName"];
                dr["Col1"] = "Consolidated Combo/Size Breakup";
                // The breakup header reuses dictSize so each colour's quantities sit under the
                // same size columns as the KNP grid.
                foreach (var dic in dictSize.Keys)
                    dr["Col" + dictSize[dic]] = dic;
                dr["LANRERIARowStyle"] = FontStyle.Bold.GetHashCode();
                dr["LANRERIARowBackColor"] = Color.LightGray.ToArgb();
                dtKNPParam.Rows.Add(dr);

                var dsComboSizeOrd = dsColorSizeOrder.Tables[0].Select("StyleID = '" + StyleID + "'");
                if (dsComboSizeOrd != null && dsComboSizeOrd.Length > 0)
                {
                    string Color = string.Empty;
                    foreach (var knp in dsComboSizeOrd)
                    {
                        // Rows come ordered by colour, so a colour change starts a new row and the
                        // later sizes of that colour fill the same row.
                        if (LANRERIAConvert.ToString(knp["Color"]) != Color)
                        {
                            dr = dtKNPParam.NewRow();
                            dr["StyleName"] = row["StyleName"];
                            dr["Col1"] = knp["Color"];
                            dtKNPParam.Rows.Add(dr);
                        }

                        // Sizes missing from the size map are skipped, so their quantities are not
                        // shown.
                        if (dictSize.ContainsKey(LANRERIAConvert.ToString(knp["Size"])))
                        {
                            dr["Col" + dictSize[LANRERIAConvert.ToString(knp["Size"])]] = knp["DocQty"];
                        }

                        Color = LANRERIAConvert.ToString(knp["Color"]);
                    }
                }

                // A spacer row closes the style's block.
                dr = dtKNPParam.NewRow();
                dr["StyleName"] = row["StyleName"];
                dtKNPParam.Rows.Add(dr);
            }

            // All input tables are dropped and the built table becomes the only table in the data
            // set.
            dsToModify.Tables.Clear();
            dsToModify.Tables.Add(dtKNPParam);
        }

        #endregion

        #region Garment Buyer Order Register

        /// <summary>
        /// Rebuilds table 0 as a colour × size matrix per buyer order detail (DetID). Each input
        /// row carries one colour, size and DocQty. For each detail the output has a header row
        /// naming sizes in columns S1..Sn, one row per colour with quantities in those columns and
        /// a Total, and a closing row with per-size totals.
        /// </summary>
        private void Customize_GarBuyerOrderRegister(ref DataSet dsToModify)
        {
            #region Getting input data

            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify))
                return;
            #endregion Getting input data

            #region generating  local variable

            DataTable dt = new DataTable();
            dt = dsToModify.Tables[0].Clone();
            DataRow drTotal = dt.NewRow();

            // Keyed by DetID; once a key is present, that detail's block is built and later rows
            // of the same detail are skipped.
            Dictionary<string, DataRow> dict = new Dictionary<string, DataRow>();

            string buyerOrderDetID = string.Empty;

            #endregion generating  local variable

            foreach (DataRow row_mainDataset in dsToModify.Tables[0].Rows)
            {
                buyerOrderDetID = LANRERIAConvert.ToString(row_mainDataset["DetID"]);

                if (!dict.ContainsKey(buyerOrderDetID))
                {
                    var dependentRows = dsToModify.Tables[0].Select("DetID = '" + buyerOrderDetID + "'");

                    DataRow drColorSummaryTotal = dt.NewRow();
                    // The header row copies the detail's first row so its descriptive columns
                    // appear, with Color blanked and the literal "Total" as a caption in the Total
                    // column.
                    drColorSummaryTotal.ItemArray = row_mainDataset.ItemArray;

                    drColorSummaryTotal["Color"] = "";
                    drColorSummaryTotal["Total"] = "Total";

                    dict.Add(buyerOrderDetID, drColorSummaryTotal);

                    DataRow drSizeTotal = dt.NewRow();
                    // The closing row is also copied from the detail's first row, but it is added
                    // only after all colour rows so it appears last.
                    drSizeTotal.ItemArray = row_mainDataset.ItemArray;
                    drSizeTotal["Color"] = "Total";

                    #region Generating Size dict

                    Dictionary<string, int> dictSizeIndex = new Dictionary<string, int>();

                    // Sizes are numbered 1, 2, ... in order of first appearance among the detail's
                    // rows, and that number picks the S column. Example: sizes M, L, M, S give
                    // M→S1, L→S2, S→S3.
                    int i = 1;

                    foreach (DataRow row_dt in dependentRows)
                    {
                        string sizeName = LANRERIAConvert.ToString(row_dt["Size"]);

                        if (!dictSizeIndex.ContainsKey(sizeName))
                        {
                            dictSizeIndex.Add(sizeName, i);
                            drColorSummaryTotal["S" + i] = sizeName;
                            i++;
                        }
                    }

                    #endregion Generating Size dict

                    dt.Rows.Add(drColorSummaryTotal);

                    Dictionary<string, DataRow> dictOfColorRow = new Dictionary<string, DataRow>();
                    foreach (DataRow row in dependentRows)
                    {
                        string colorName = LANRERIAConvert.ToString(row["Color"]);
                        string sizeColIndex;

                        // The first row of each colour is copied to become that colour's output
                        // row and is added at once, so colour rows follow first-appearance order.
                        if (!dictOfColorRow.ContainsKey(colorName))
                        {
                            DataRow newRow = dt.NewRow();
                            newRow.ItemArray = row.ItemArray;

                            dictOfColorRow.Add(colorName, newRow);
                            dt.Rows.Add(newRow);
                        }

                        sizeColIndex = "S" + dictSizeIndex[LANRERIAConvert.ToString(row["Size"])];

                        // Each DocQty is added to the colour row, the detail's closing row and the
                        // grand total. Example: rows (Red, M, 10), (Red, L, 5), (Blue, M, 3), with
                        // copied cells converting to 0, give Red S1=10, S2=5, Total=15; Blue S1=3,
                        // Total=3; closing row S1=13, S2=5, Total=18.
                        dictOfColorRow[colorName][sizeColIndex] = LANRERIAConvert.ToDouble(dictOfColorRow[colorName][sizeColIndex]) + LANRERIAConvert.ToDouble(row["DocQty"]);
                        dictOfColorRow[colorName]["Total"] = LANRERIAConvert.ToDouble(dictOfColorRow[colorName]["Total"]) + LANRERIAConvert.ToDouble(row["DocQty"]);

                        drSizeTotal[sizeColIndex] = LANRERIAConvert.ToDouble(drSizeTotal[sizeColIndex]) + LANRERIAConvert.ToDouble(row["DocQty"]);
                        drSizeTotal["Total"] = LANRERIAConvert.ToDouble(drSizeTotal["Total"]) + LANRERIAConvert.ToDouble(row["DocQty"]);

                        drTotal[sizeColIndex] = LANRERIAConvert.ToDouble(drTotal[sizeColIndex]) + LANRERIAConvert.ToDouble(row["DocQty"]);
                        drTotal["Total"] = LANRERIAConvert.ToDouble(drTotal["Total"]) + LANRERIAConvert.ToDouble(row["DocQty"]);
                    }

                    dt.Rows.Add(drSizeTotal);
                }
            }

            // The original table is removed and the rebuilt one is appended, so the rebuilt table
            // ends up last in the Tables collection.
            dsToModify.Tables.Remove(dsToModify.Tables[0]);
            dsToModify.Tables.Add(dt);
        }

        #endregion

        #region Garment Style Register

        /// <summary>
        /// Fills ColorName, ShadeName and SizeName of each style row with the names mapped to that
        /// style. Each list is joined with ", " and keeps a trailing separator. Rows without
        /// mappings keep their values, and nothing changes if the mapping data set is invalid.
        /// </summary>
        private void Customize_GarStyleRegister(ref DataSet dsToModify)
        {
            #region Getting input data

            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify))
                return;

            var StyleMappingDataset = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.DataForReport, LANRERIAGetQuerySubType.LoadGarStyleSelectedData, m_InfoCluster.CompanyInfo.Basic.DBName, null);
            if (LANRERIAValidateData.IsNotValidDataSet(StyleMappingDataset))
                return;
            #endregion

            foreach (DataRow dr in dsToModify.Tables[0].Rows)
            {
                // Mapping rows whose ID1 is the row's style ID; Type tells whether the name is a
                // colour, shade or size, and other types are ignored. Example: colours Red and
                // Blue give "Red, Blue, ".
                var drStyleMapping = StyleMappingDataset.Tables[0].Select("ID1 = '" + dr["StyleID"] + "'");

                if (drStyleMapping != null && drStyleMapping.Length > 0)
                {
                    string Color = string.Empty;
                    string Shade = string.Empty;
                    string Size = string.Empty;

                    foreach (DataRow drInner in drStyleMapping)
                    {
                        if (LANRERIAConvert.ToInt32(drInner["Type"]) == LANRERIAMappingType.StyleColor.GetHashCode())
                        {
                            Color = Color + LANRERIAConvert.ToString(drInner["Name"]) + ", ";
                        }
                        else if (LANRERIAConvert.ToInt32(drInner["Type"]) == LANRERIAMappingType.StyleShade.GetHashCode())
                        {
                            Shade = Shade + LANRERIAConvert.ToString(drInner["Name"]) + ", ";
                        }
                        else if (LANRERIAConvert.ToInt32(drInner["Type"]) == LANRERIAMappingType.StyleSize.GetHashCode())
                        {
                            Size = Size + LANRERIAConvert.ToString(drInner["Name"]) + ", ";
                        }
                    }
                    dr["ColorName"] = Color;
                    dr["ShadeName"] = Shade;
                    dr["SizeName"] = Size;
                }
            }
        }

        #endregion

        #region KeyRatioAnalysis

        /// <summary>
        /// Sets each row's Value by evaluating its Calculation expression; component values are
        /// queried again for every row, even when rows share components.
        /// </summary>
        void Customize_KeyRatioAnalysis(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify))
                return;

            foreach (DataRow row in dsToModify.Tables[0].Rows)
                row["Value"] = GetKeyRatioAnalysisValue(LANRERIAConvert.ToString(row["Calculation"]), ReportParameters);
        }

        double GetKeyRatioAnalysisValue(string calculation, LANRERIADataReportParameters ReportParameters)
        {
            if (string.IsNullOrWhiteSpace(calculation))
                return 0;

            List<string> str = new List<string>();


            foreach (string name in m_InfoCluster.CompanyDivisionSetup.Basic.dicKeyRatioComponent.Keys)
                str.Add(name);

            // Names are sorted and walked from last to first, so they are checked in descending
            // order. Any name occurring as a substring of the calculation is valued. Because
            // Contains matches substrings, a name lying inside a longer one, such as "Sales"
            // within "NetSales", is valued as well.
            str.Sort();

            Dictionary<string, double> d = new Dictionary<string, double>();

            for (int i = str.Count - 1; i >= 0; i--)
            {
                if (calculation.Contains(str[i]))
                {
                    FCAKRAComponent comp = m_InfoCluster.CompanyDivisionSetup.Basic.dicKeyRatioComponent[str[i]];
                    d.Add(str[i], GetKeyRatioAnalysisValue(comp, ReportParameters));
                }
            }

            // StringEvaluation receives the calculation and the component values keyed by name;
            // its result is converted to double.
            return LANRERIAConvert.ToDouble(StringEvaluation(calculation, d));
        }

        /// <summary>
        /// Values one key ratio component. The component's ledger setup row chooses how debits and
        /// credits are summed and which ledgers count, and postings up to DateTo are totalled.
        /// Returns 0 when setup or result data is missing, and for the opening-balance function.
        /// </summary>
        double GetKeyRatioAnalysisValue(FCAKRAComponent comp, LANRERIADataReportParameters ReportParameters)
        {
            var dsLedger = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.DataForGrid, LANRERIAGetQuerySubType.GetLedgerOfKeyRatioComponent, m_InfoCluster.CompanyInfo.Basic.DBName, comp.GetHashCode());
            if (LANRERIAValidateData.IsNotValidDataSet(dsLedger))
                return 0;

            DateTime date = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.DateTo));

            LANRERIADataReportParameterInfo BranchInfo = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchID);
            LANRERIADataReportParameterInfo DivisionInfo = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Division);

            string[] dependentQuery = null;
            List<string> paramList = new List<string>();
            int increament = 0;
            // All postings on or before DateTo are included; there is no start date.
            string remainingCondition = " And TM.VDate <= LANRERIA_QUERY_FORMATDATE(" + date + ") ";

            // No branch filter is added when the selected count equals the company's branch count,
            // that is, when all branches are selected.
            if (BranchInfo.SelectedItemCount != m_InfoCluster.CompanyDivisionSetup.Basic.BranchCount)
            {
                remainingCondition += " And TM.BranchID IN (" + FCADBQueries.CommaSeperatedIDs(BranchInfo.Value, increament) + ") ";
                paramList.Add(BranchInfo.Value);
                increament++;
            }

            // The division filter applies only while the Division parameter is visible.
            if (DivisionInfo.Visible)
            {
                remainingCondition += " And TM.DivisionID IN (" + FCADBQueries.CommaSeperatedIDs(DivisionInfo.Value, increament) + ") ";
                paramList.Add(DivisionInfo.Value);
                increament++;
            }

            var row = dsLedger.Tables[0].Rows[0];

            string first = string.Empty;
            string second = string.Empty;

            // KRAFunction picks the aggregate. The first two net one DebitCredit value against the
            // other, with 0 or with 1 taken as positive. The next two sum only one side. A
            // function matching none of the branches leaves first empty.
            if (LANRERIAConvert.ToInt32(row["KRAFunction"]) == FCAKRAFunction.SUMOFDEBITANDCREDITOF.GetHashCode())
            {
                first = " Sum(Case When DebitCredit = 0 then Amount Else -Amount End) ";
            }
            else if (LANRERIAConvert.ToInt32(row["KRAFunction"]) == FCAKRAFunction.SUMOFCREDITANDDEBITOF.GetHashCode())
            {
                first = " Sum(Case When DebitCredit = 1 then Amount Else -Amount End) ";
            }
            else if (LANRERIAConvert.ToInt32(row["KRAFunction"]) == FCAKRAFunction.SUMOFONLYDEBIT.GetHashCode())
            {
                first = " Sum(Case When DebitCredit = 0 then Amount Else 0 End) ";
            }
            else if (LANRERIAConvert.ToInt32(row["KRAFunction"]) == FCAKRAFunction.SUMOFONLYCREDIT.GetHashCode())
            {
                first = " Sum(Case When DebitCredit = 1 then Amount Else 0 End) ";
            }
            else if (LANRERIAConvert.ToInt32(row["KRAFunction"]) == FCAKRAFunction.OBDAtGivenDate.GetHashCode())
            {
                // The opening-balance function yields 0 without querying postings.
                return 0;
            }

            // At level 0 the mapped IDs are ledger groups: a recursive CTE starts from the mapped
            // groups, adds ledgers whose group is already in the set, and postings are filtered to
            // those IDs. At other levels the mapped IDs are used directly as ledger IDs.
            if (LANRERIAConvert.ToInt32(row["KRALevel"]) == FCAKRALevel.LEVEL_0.GetHashCode())
            {
                second = " With LedgerGroup (ID) As " +
                         " (SELECT a.ID FROM MstLedgerGroup " +
                         " a LEFT OUTER JOIN MstLedgerGroup AS Parent ON a.ParentID = Parent.ID " +
                         " Where a.ID IN (Select LedgerID From MstKeyRatioLedgerMapping Where ComponentType = " + comp.GetHashCode() + ") " +
                         " Union All " +
                         "   (SELECT  a.ID " +
                         " FROM MstLedger AS a  INNER JOIN MstLedgerGroup AS b ON a.GLGroupID = b.ID  INNER JOIN LedgerGroup AS c ON a.GLGroupID = c.ID)) ";

                remainingCondition += " And GLID IN (Select ID from LedgerGroup) ";
            }
            else
            {
                remainingCondition += " And GLID IN (Select LedgerID From MstKeyRatioLedgerMapping Where ComponentType = " + comp.GetHashCode() + ")";
            }

            // GetQuery places the CTE, the aggregate and the conditions into the component-value
            // template; paramList supplies the branch and division IDs in the order of their
            // indexes.
            string query = FCADBQueries.GetQuery(FCADBQueries.LANRERIAGetQueryType.DataForReport, LANRERIAGetQuerySubType.REPORT_GETKEYRATIOCOMPONENTVALUE, ref dependentQuery, second, first, remainingCondition);
            var dsKRA = m_iUtilityDataAccess.GetData(query, m_InfoCluster.CompanyInfo.Basic.DBName, paramList.ToArray());

            if (LANRERIAValidateData.IsNotValidDataSet(dsKRA))
                return 0;

            // The Amount of the first result row is the component's value.
            return LANRERIAConvert.ToDouble(dsKRA.Tables[0].Rows[0]["Amount"]);
        }

        #endregion

        #region REBookingPaymentTransferRegister

        /// <summary>
        /// Fills ToBooking for each transfer row with the booking numbers mapped to its ID, joined
        /// with "," and keeping a trailing comma. Results are cached per transfer ID, so repeated
        /// rows of one transfer reuse the string; a transfer with no mapping gets an empty string.
        /// </summary>
        private void Customize_REBookingPaymentTransferRegister(ref DataSet dsToModify)
        {
            #region Getting input data

            if (LANRERIAValidateData.IsNotValidDataSet(dsToModify))
                return;

            var bookingtransferMappingDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.DataForReport, LANRERIAGetQuerySubType.REBookingTransferLoadData, m_InfoCluster.CompanyInfo.Basic.DBName, null);

            if (LANRERIAValidateData.IsNotValidDataSet(bookingtransferMappingDataSet))
                return;
            #endregion Getting input data

            Dictionary<Guid, string> dic = new Dictionary<Guid, string>();
            Guid TransferID = Guid.Empty;

            foreach (DataRow row in dsToModify.Tables[0].Rows)
            {
                TransferID = LANRERIAConvert.ToGuid(row["ID"]);
                if (!dic.ContainsKey(TransferID))
                {
                    string str = string.Empty;

                    var dr = bookingtransferMappingDataSet.Tables[0].Select("TransferID = '" + TransferID + "'");

                    if (dr != null && dr.Length > 0)
                    {
                        foreach (var BookingID in dr)
                        {
                            str = str + LANRERIAConvert.ToString(BookingID["BookingNo"]) + ",";
                        }
                    }

                    dic.Add(TransferID, str);
                }

                row["ToBooking"] = dic[TransferID];
            }
        }

        #endregion

        #region DemandLetterDueDt

        /// <summary>
        /// Appends one row to table 0 for each row GetRE_LetterDataset returns for the selected
        /// branches and DateTo. Unlike the other methods, it does not validate dsToModify first,
        /// and it keeps the existing rows.
        /// </summary>
        private void Customize_REDemandLetterDue(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            #region Getting input data
            DateTime UptoDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.DateTo));
            LANRERIADataReportParameterInfo BranchInfo = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.BranchID);
            LANRERIADataReportParameterInfo DivisionInfo = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.Division);
            LANRERIADataReportParameterInfo PartyInfo = ReportParameters.GetParamInfo(LANRERIADataReportParameterNameEnum.PartyID);
            // BranchInfo.Value is a comma-separated ID list; splitting it gives one entry per
            // selected branch.
            List<string> SelectedBranchID = BranchInfo.Value.Split(",".ToCharArray()).ToList();


            #endregion Getting input data

            DataSet ds = GetRE_LetterDataset(m_InfoCluster, m_iUtilityDataAccess, SelectedBranchID, UptoDate);


            DataRow dr = null;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                dr = dsToModify.Tables[0].NewRow();
                Guid BookingId = LANRERIAConvert.ToGuid(row["BookingID"]);
                dr["BranchName"] = row["BranchName"];
                dr["BookingNo"] = row["BookingNo"];
                dr["BookingDate"] = row["BookingDate"];
                dr["BookingID"] = row["BookingID"];
                dr["PartyName"] = row["PartyName"];
                dr["PartyID"] = row["PartyID"];
                dr["DueOn"] = row["DueOn"];
                // MainLetterType fills LetterType; ChargeTypeID and PendingAmount are converted to
                // Guid and double before assignment.
                dr["LetterType"] = row["MainLetterType"];
                dr["SubLetterType"] = row["SubLetterType"];
                dr["ChargeTypeName"] = row["ChargeTypeName"];
                dr["ChargeTypeID"] = LANRERIAConvert.ToGuid(row["ChargeTypeID"]);
                dr["InstNo"] = row["InstNo"];
                dr["SchduleAmount"] = row["SchduleAmount"];
                dr["PendingAmount"] = LANRERIAConvert.ToDouble(row["PendingAmount"]);
                dsToModify.Tables[0].Rows.Add(dr);
            }
        }
        #endregion
    }
}
