/*
 * Reshapes the first table of a report DataSet in place before display, and several methods also
 * rewrite the column configuration dictionary so that it matches the new columns. The tax register
 * gets one column per tax and amount kind. The ageing summary and the collection projection
 * collapse detail rows into one row per party, with amounts put into day buckets. The T format
 * splits a financial statement into left and right halves built as indented trees. The pivot
 * spreads value fields into one column per item. The consolidated division step scales amount
 * columns by a per-row rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CaltaNiaUtility;
namespace NorlaRex
{
    public partial class LANRERIADataReportUtility
    {
        #region =============== Methods ==================

		/// <summary>
		/// Adds, for each distinct non-empty TaxID, one double column per configured tax amount
		/// column, named "&lt;TaxID&gt;_&lt;column&gt;", and registers a configuration for it
		/// grouped under the tax code name. It then copies each row's amount into its own tax's
		/// columns. Example: two taxes with TaxableAmt and TaxAmount configured gives four new
		/// columns, and a row of tax A fills only A_TaxableAmt and A_TaxAmount, leaving the B
		/// columns null.
		/// </summary>
		private void Customize_TaxRegister(ref DataSet dsToModify, Dictionary<string, LANRERIAReportColumnConfiguration> dicColumnConfiguration)
        {
            if (dicColumnConfiguration == null)
                return;
            // Only the four base amount columns that are present in the configuration are spread.
            // If none of them is present, the method returns and leaves the table unchanged.
            List<string> lstTaxColumnNames = new List<string>();
            if (dicColumnConfiguration.ContainsKey("TaxableAmt"))
                lstTaxColumnNames.Add("TaxableAmt");
            if (dicColumnConfiguration.ContainsKey("TaxAmount"))
                lstTaxColumnNames.Add("TaxAmount");
            if (dicColumnConfiguration.ContainsKey("Surcharge"))
                lstTaxColumnNames.Add("Surcharge");
            if (dicColumnConfiguration.ContainsKey("AdditionalTax"))
                lstTaxColumnNames.Add("AdditionalTax");
            if (lstTaxColumnNames.Count <= 0)
                return;
            DataTable dtModify = dsToModify.Tables[0];
            Dictionary<Guid, string> dicTaxes = new Dictionary<Guid, string>();
            // The first pass collects the distinct taxes. The first TaxCodeName seen for a TaxID
            // is kept as its group name, and rows with an empty TaxID are ignored.
            foreach (DataRow drRow in dtModify.Rows)
            {
                Guid taxID = LANRERIAConvert.ToGuid(drRow["TaxID"]);
                if (taxID == Guid.Empty || dicTaxes.ContainsKey(taxID))
                    continue;
                dicTaxes.Add(taxID, LANRERIAConvert.ToString(drRow["TaxCodeName"]));
            }
            LANRERIAReportColumnConfiguration columnConfiguration = null;
            DataColumn dataColumn = null;
            foreach (Guid taxID in dicTaxes.Keys)
            {
                foreach (string taxColumnName in lstTaxColumnNames)
                {
                    // The table must not already hold a column of this name, because
                    // DataColumnCollection.Add throws on a duplicate name.
                    dataColumn = dsToModify.Tables[0].Columns.Add(LANRERIAConvert.ToString(taxID) + "_" + taxColumnName, typeof(double));
                    dataColumn.Caption = taxColumnName;
                    // Any existing entry under the generated name is dropped so that the Add at
                    // the end of this loop does not throw on a repeated key.
                    if (dicColumnConfiguration.ContainsKey(dataColumn.ColumnName))
                        dicColumnConfiguration.Remove(dataColumn.ColumnName);
                    columnConfiguration = new LANRERIAReportColumnConfiguration();
                    // Caption, type, decimals and summary types come from the base column's entry,
                    // so the base key must stay in the dictionary; only the generated key is
                    // replaced.
                    columnConfiguration.Caption = dicColumnConfiguration[taxColumnName].Caption;
                    columnConfiguration.ColumnName = dataColumn.ColumnName;
                    columnConfiguration.visible = true;
                    columnConfiguration.GroupCaption = dicTaxes[taxID];
                    columnConfiguration.GroupName = dicTaxes[taxID];
                    columnConfiguration.DataType = dicColumnConfiguration[taxColumnName].DataType;
                    columnConfiguration.DecimalPoints = dicColumnConfiguration[taxColumnName].DecimalPoints;
                    columnConfiguration.GrandSummaryType = dicColumnConfiguration[taxColumnName].GrandSummaryType;
                    columnConfiguration.GroupSummaryType = dicColumnConfiguration[taxColumnName].GroupSummaryType;
                    columnConfiguration.IsUnbound = false;
                    dicColumnConfiguration.Add(columnConfiguration.ColumnName, columnConfiguration);
                }
            }
            // The second pass fills the new columns. Rows with an empty TaxID leave every per-tax
            // column null.
            foreach (DataRow drRow in dtModify.Rows)
            {
                Guid taxID = LANRERIAConvert.ToGuid(drRow["TaxID"]);
                if (taxID == Guid.Empty)
                    continue;
                foreach (string taxColumnName in lstTaxColumnNames)
                {
                    drRow[LANRERIAConvert.ToString(taxID) + "_" + taxColumnName] = drRow[taxColumnName];
                }
            }
        }

		/// <summary>
		/// Rebuilds the first table as summary rows. It copies the detail rows, clears the table,
		/// then walks the copy and starts a new summary row whenever PartyID changes, or SubPartyID
		/// too when PrintSubPartyYN is set. Each summary row adds up OSAmt and OSCurAmt, and adds
		/// each row's OSAmt to NotDue or to one Ageing column. The input must be ordered by party
		/// (and sub-party); otherwise a party is split over several output rows.
		/// </summary>
		private void Customize_AgeingSummary(LANRERIAMenuMaster reportObject, ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
			// The copy is the row source because Clear empties the original table. New rows come
			// from the original's NewRow, so they keep its schema.
			DataTable dtAgeingInvidual = dsToModify.Tables[0].Copy();
			dsToModify.Tables[0].Clear();

			List<double[]> lstAgeing = GetAgeingList(ReportParameters);

			int lngDays = 0;
			Guid PartyID = Guid.Empty;
			Guid SubPartyID = Guid.Empty;
			DataRow drAgeingInvidual = null;
			DateTime dtBalanceDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.BalanceDate));
			int iPrintSetting = LANRERIAConvert.ToInt32(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.PrintSetting));
			bool blnPrintSubParty = LANRERIAConvert.ToBoolean(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.PrintSubPartyYN));

			foreach (DataRow drAgeingRow in dtAgeingInvidual.Rows)
			{
				// PrintSetting chooses the reference date: 0 is the bill date measured against the
				// full balance date and time, 1 is the due date against the balance date's day,
				// and 2 is the party date, only for Customer_Distribution_Ageing_Summary. Days
				// truncates toward zero, so 22 hours counts as 0 days. Any other setting leaves
				// lngDays at its value from the previous row.
				if (iPrintSetting == 0)
					lngDays = dtBalanceDate.Subtract(LANRERIAConvert.ToDateTime(drAgeingRow["BillDate"])).Days;
				else if (iPrintSetting == 1)
					lngDays = dtBalanceDate.Date.Subtract(LANRERIAConvert.ToDateTime(drAgeingRow["DueDate"])).Days;
				else if (iPrintSetting == 2 && reportObject == LANRERIAMenuMaster.Customer_Distribution_Ageing_Summary)
					lngDays = dtBalanceDate.Date.Subtract(LANRERIAConvert.ToDateTime(drAgeingRow["PartyDate"])).Days;
				// Rows that are not of the outstanding-amount type get -1, so they go to NotDue
				// whatever their date.
				if (LANRERIAConvert.ToInt32(drAgeingRow["Type"]) != (int)LANRERIATransactionTypesEnum.OSAmount)
					lngDays = -1;

				// On a party change, the accumulated row is flushed, except before the first
				// party, where PartyID is still empty. A fresh row is then seeded from the current
				// detail row with its totals and Ageing buckets zeroed.
				if (LANRERIAConvert.ToGuid(drAgeingRow["PartyID"]) != PartyID)
				{
					if (PartyID != Guid.Empty)
						dsToModify.Tables[0].Rows.Add(drAgeingInvidual);
					drAgeingInvidual = dsToModify.Tables[0].NewRow();
					drAgeingInvidual.ItemArray = drAgeingRow.ItemArray;

					drAgeingInvidual["OSAmt"] = 0;
					drAgeingInvidual["OSCurAmt"] = 0;
					drAgeingInvidual["Ageing1"] = 0;
					drAgeingInvidual["Ageing2"] = 0;
					drAgeingInvidual["Ageing3"] = 0;
					drAgeingInvidual["Ageing4"] = 0;
					drAgeingInvidual["Ageing5"] = 0;
					drAgeingInvidual["Ageing6"] = 0;
					drAgeingInvidual["Ageing7"] = 0;
					PartyID = LANRERIAConvert.ToGuid(drAgeingRow["PartyID"]);
					// SubPartyID is taken here so that the sub-party check below does not open a
					// second row for the first row of a party.
					SubPartyID = LANRERIAConvert.ToGuid(drAgeingRow["SubPartyID"]);
				}
				// With sub-party printing, a sub-party change inside the same party flushes and
				// restarts, giving one row per party and sub-party run.
				if (blnPrintSubParty)
				{
					if (LANRERIAConvert.ToGuid(drAgeingRow["SubPartyID"]) != SubPartyID)
					{
						if (drAgeingInvidual != null)
							dsToModify.Tables[0].Rows.Add(drAgeingInvidual);
						drAgeingInvidual = dsToModify.Tables[0].NewRow();
						drAgeingInvidual.ItemArray = drAgeingRow.ItemArray;

						drAgeingInvidual["OSAmt"] = 0;
						drAgeingInvidual["OSCurAmt"] = 0;
						drAgeingInvidual["Ageing1"] = 0;
						drAgeingInvidual["Ageing2"] = 0;
						drAgeingInvidual["Ageing3"] = 0;
						drAgeingInvidual["Ageing4"] = 0;
						drAgeingInvidual["Ageing5"] = 0;
						drAgeingInvidual["Ageing6"] = 0;
						drAgeingInvidual["Ageing7"] = 0;
						SubPartyID = LANRERIAConvert.ToGuid(drAgeingRow["SubPartyID"]);
					}
				}
				// The totals grow for every row, whichever bucket the row's amount goes to.
				drAgeingInvidual["OSAmt"] = LANRERIAConvert.ToDouble(drAgeingInvidual["OSAmt"]) + LANRERIAConvert.ToDouble(drAgeingRow["OSAmt"]);
				drAgeingInvidual["OSCurAmt"] = LANRERIAConvert.ToDouble(drAgeingInvidual["OSCurAmt"]) + LANRERIAConvert.ToDouble(drAgeingRow["OSCurAmt"]);
				// Negative days go to NotDue. No ranges, or more days than the last range's upper
				// bound, goes to Ageing7. Otherwise the first inclusive [from, to] range holding
				// the day count gets the amount. Example: with ranges [0,30], [31,60] and [61,90],
				// 45 days goes to Ageing2 and 120 days goes to Ageing7. A day count that falls in
				// no range adds only to the totals.
				if (lngDays < 0)
				{
					drAgeingInvidual["NotDue"] = LANRERIAConvert.ToDouble(drAgeingInvidual["NotDue"]) + LANRERIAConvert.ToDouble(drAgeingRow["OSAmt"]);
				}
				else if (lstAgeing == null || lstAgeing.Count <= 0
					|| lngDays > lstAgeing[lstAgeing.Count - 1][1])
				{
					drAgeingInvidual["Ageing7"] = LANRERIAConvert.ToDouble(drAgeingInvidual["Ageing7"]) + LANRERIAConvert.ToDouble(drAgeingRow["OSAmt"]);
				}
				else
				{
					// Index is the range's position in the list, and it maps to Ageing1..Ageing7,
					// so the list must hold at most seven ranges.
					int Index = 0;
					foreach (double[] Ageing in lstAgeing)
					{
						if (lngDays >= Ageing[0] && lngDays <= Ageing[1])
						{
							drAgeingInvidual["Ageing" + (Index + 1).ToString()] = LANRERIAConvert.ToDouble(drAgeingInvidual["Ageing" + (Index + 1).ToString()]) + LANRERIAConvert.ToDouble(drAgeingRow["OSAmt"]);
							break;
						}
						Index++;
					}
				}
			}
			// The last party's row is added only here, since rows are otherwise added only when
			// the party changes.
			if (PartyID != Guid.Empty)
				dsToModify.Tables[0].Rows.Add(drAgeingInvidual);
        }

        /// <summary>
        ///  Format Customization for Customer Collection Projection
        /// </summary>
        /// <param name="dsToModify">DataSet To Modify</param>
        /// <param name="ReportParameters">Report Parameters</param>
        private void Customize_CustomerCollectionProjection(ref DataSet dsToModify, LANRERIADataReportParameters ReportParameters)
        {
            // Works like the ageing summary but looks forward from the balance date to each due
            // date. It keeps one row per party and has no sub-party split. The original table is
            // copied and cleared for the same reason as in the ageing summary.
            DataTable dtCollectionProjection = dsToModify.Tables[0].Copy();
            dsToModify.Tables[0].Clear();

            List<double[]> lstAgeing = GetAgeingList(ReportParameters);

            int lngDays = 0;
            Guid PartyID = Guid.Empty;
            DataRow drCollectionProjection = null;

            DateTime dtBalanceDate = LANRERIAConvert.ToDateTimeFromString(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.BalanceDate));
            int iPrintSetting = LANRERIAConvert.ToInt32(ReportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.PrintSetting));

            foreach (DataRow drCollectionProjectionRow in dtCollectionProjection.Rows)
            {
                // Only the due date is used here, measured in whole days from the balance date's
                // day.
                lngDays = dtBalanceDate.Date.Subtract(LANRERIAConvert.ToDateTime(drCollectionProjectionRow["DueDate"])).Days;

                // Negated so that due dates after the balance date count as days ahead. Example: a
                // due date 10 days after the balance date gives -10, which becomes 10 and is
                // bucketed as future collection. Already overdue items become negative and go to
                // NotDue. Non-outstanding rows are set to -1 after negation, so they go to NotDue
                // as well, as in the ageing.
                lngDays = -1 * lngDays;
                if (LANRERIAConvert.ToInt32(drCollectionProjectionRow["Type"]) != (int)LANRERIATransactionTypesEnum.OSAmount)
                    lngDays = -1;
                // The input must be ordered by PartyID; each change flushes the previous row and
                // starts a new one with zeroed totals and buckets.
                if (LANRERIAConvert.ToGuid(drCollectionProjectionRow["PartyID"]) != PartyID)
                {
                    if (PartyID != Guid.Empty)
                        dsToModify.Tables[0].Rows.Add(drCollectionProjection);
                    drCollectionProjection = dsToModify.Tables[0].NewRow();
                    drCollectionProjection.ItemArray = drCollectionProjectionRow.ItemArray;

                    drCollectionProjection["OSAmt"] = 0;
					drCollectionProjection["OSCurAmt"] = 0;
                    drCollectionProjection["Ageing1"] = 0;
                    drCollectionProjection["Ageing2"] = 0;
                    drCollectionProjection["Ageing3"] = 0;
                    drCollectionProjection["Ageing4"] = 0;
                    drCollectionProjection["Ageing5"] = 0;
                    drCollectionProjection["Ageing6"] = 0;
                    drCollectionProjection["Ageing7"] = 0;
                    PartyID = LANRERIAConvert.ToGuid(drCollectionProjectionRow["PartyID"]);
                }
                drCollectionProjection["OSAmt"] = LANRERIAConvert.ToDouble(drCollectionProjection["OSAmt"]) + LANRERIAConvert.ToDouble(drCollectionProjectionRow["OSAmt"]);
                drCollectionProjection["OSCurAmt"] = LANRERIAConvert.ToDouble(drCollectionProjection["OSCurAmt"]) + LANRERIAConvert.ToDouble(drCollectionProjectionRow["OSCurAmt"]);
                // The buckets are the same as in the ageing summary but count days ahead. Example:
                // an amount due 10 days after the balance date with range [0,30] goes to Ageing1,
                // and one already 5 days overdue goes to NotDue.
                if (lngDays < 0)
                {
                    drCollectionProjection["NotDue"] = LANRERIAConvert.ToDouble(drCollectionProjection["NotDue"]) + LANRERIAConvert.ToDouble(drCollectionProjectionRow["OSAmt"]);
                }
                else if (lstAgeing == null || lstAgeing.Count <= 0
                    || lngDays > lstAgeing[lstAgeing.Count - 1][1])
                {
                    drCollectionProjection["Ageing7"] = LANRERIAConvert.ToDouble(drCollectionProjection["Ageing7"]) + LANRERIAConvert.ToDouble(drCollectionProjectionRow["OSAmt"]);
                }
                else
                {                    
                    int Index = 0;
                    foreach (double[] Ageing in lstAgeing)
                    {
                        if (lngDays >= Ageing[0] && lngDays <= Ageing[1])
                        {
                            drCollectionProjection["Ageing" + (Index + 1).ToString()] = LANRERIAConvert.ToDouble(drCollectionProjection["Ageing" + (Index + 1).ToString()]) + LANRERIAConvert.ToDouble(drCollectionProjectionRow["OSAmt"]);
                            break;                       
                        }
                        Index++;
                    }
                }
            }
            // This flushes the final party's row, which would otherwise be lost.
            if (PartyID != Guid.Empty)
                dsToModify.Tables[0].Rows.Add(drCollectionProjection);
        }

		/// <summary>
		/// Applies only to the four statement menus. Result rows are moved to the side their sign
		/// belongs on. Each side is then built as an indented tree with rolled-up amounts.
		/// Right-side rows fill the plain columns and left-side rows fill the "_Right" columns of
		/// the same row index, so the two sides sit next to each other.
		/// </summary>
		private void CustomizeFor_T_Format(LANRERIAMenuMaster menuMaster, ref DataSet dsToModify)
		{
			if (menuMaster != LANRERIAMenuMaster.ProfitLoss &&
				menuMaster != LANRERIAMenuMaster.Trading &&
				menuMaster != LANRERIAMenuMaster.BalanceSheet &&
				menuMaster != LANRERIAMenuMaster.ManufacturingAccount
			   )
				return;

			Guid rightSideID = Guid.Empty;
			Guid leftSideID = Guid.Empty;

			//Keeping "Left/Right Side fake top parent groups"
			DataRow[] drChildRows = dsToModify.Tables[0].Select("MainGroupType IN (1, 3, 5, 7) and Sequence<>\'9999\' and Sequence<>\'0000\' and ParentID is NULL");
			if (drChildRows != null && drChildRows.Length > 0)
				leftSideID = LANRERIAConvert.ToGuid(drChildRows[0]["ID"]);

			// The same lookup over the right types (2, 4, 6, 8) gives the parent for result rows
			// placed on the right.
			drChildRows = dsToModify.Tables[0].Select("MainGroupType IN (2, 4, 6, 8) and Sequence<>\'9999\' and Sequence<>\'0000\' and ParentID is NULL ");
			if (drChildRows != null && drChildRows.Length > 0)
				rightSideID = LANRERIAConvert.ToGuid(drChildRows[0]["ID"]);


			//Checking profit loss top parent records and separating it from groups
			foreach (DataRow drRow in dsToModify.Tables[0].Rows)
			{
				// Total_* FVType values are mapped to their statement's own value. GetHashCode on
				// an int-backed enum returns its numeric value.
				int FVType = LANRERIAConvert.ToInt32(drRow["FVType"]);

				if (FVType == LANRERIAMenuMaster.Total_Trading.GetHashCode())
				{
					FVType = LANRERIAMenuMaster.Trading.GetHashCode();
				}
				else if (FVType == LANRERIAMenuMaster.Total_P_On.GetHashCode())
				{
					FVType = LANRERIAMenuMaster.ManufacturingAccount.GetHashCode();
				}
				else if (FVType == LANRERIAMenuMaster.Total_P_N.GetHashCode())
				{
					FVType = LANRERIAMenuMaster.BalanceSheet.GetHashCode();
				}
				else if (FVType == LANRERIAMenuMaster.Total_ProfitLoss.GetHashCode())
				{
					FVType = LANRERIAMenuMaster.ProfitLoss.GetHashCode();
				}
				drRow["FVType"] = FVType;

				// Result rows are recognized by Name together with Sequence 9999 or 0000.
				// MainGroupType decides which side a row lands on in the split below, while
				// ParentID decides which tree it hangs under. For 9999, a positive amount moves to
				// the right; otherwise the amount is made positive, the name becomes a loss and
				// the row goes left. Example: Gross Profit 9999 with -500 becomes Gross Loss 500
				// under the left root.
				if (LANRERIAConvert.ToString(drRow["Name"]) == "**Manufacturing Profit**" && LANRERIAConvert.ToString(drRow["Sequence"]) == "9999")
				{
					//Manufacturing Profit / **Manufacturing Loss** 
					if (LANRERIAConvert.ToDouble(drRow["Amount"]) > 0)
					{
						drRow["MainGroupType"] = 4;
						drRow["ParentID"] = rightSideID;
					}
					else
					{
						drRow["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(drRow["Amount"]));
						drRow["Name"] = "**Manufacturing Loss**";
						drRow["ParentID"] = leftSideID;
					}
				}

				// For 0000 rows the test is reversed: a negative amount becomes a positive loss
				// moved to the right with MainGroupType 6, and any other amount stays on the left.
				if (LANRERIAConvert.ToString(drRow["Name"]) == "**Manufacturing Profit**" && LANRERIAConvert.ToString(drRow["Sequence"]) == "0000")
				{
					//Manufacturing Profit / **Manufacturing Loss** 
					if (LANRERIAConvert.ToDouble(drRow["Amount"]) < 0)
					{
						drRow["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(drRow["Amount"]));
						drRow["Name"] = "**Manufacturing Loss**";
						drRow["MainGroupType"] = 6;
						drRow["ParentID"] = rightSideID;
					}
					else
					{
						drRow["ParentID"] = leftSideID;
					}
				}

				// A gross result at 9999 that is positive moves to the right with MainGroupType 6;
				// otherwise it becomes Gross Loss under the left root.
				if (LANRERIAConvert.ToString(drRow["Name"]) == "**Gross Profit**" && LANRERIAConvert.ToString(drRow["Sequence"]) == "9999")
				{
					//Gross Profit / Gross Loss
					if (LANRERIAConvert.ToDouble(drRow["Amount"]) > 0)
					{
						//Gross Profit
						drRow["MainGroupType"] = 6;
						drRow["ParentID"] = rightSideID;
					}
					else
					{
						drRow["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(drRow["Amount"]));
						drRow["Name"] = "**Gross Loss**";
						drRow["ParentID"] = leftSideID;
					}
				}

				// A negative gross result at 0000 becomes Gross Loss on the right with
				// MainGroupType 8; otherwise it hangs under the left root.
				if (LANRERIAConvert.ToString(drRow["Name"]) == "**Gross Profit**" && LANRERIAConvert.ToString(drRow["Sequence"]) == "0000")
				{
					//Gross Profit / Gross Loss
					if (LANRERIAConvert.ToDouble(drRow["Amount"]) < 0)
					{
						drRow["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(drRow["Amount"]));
						drRow["Name"] = "**Gross Loss**";
						drRow["MainGroupType"] = 8;
						drRow["ParentID"] = rightSideID;
					}
					else
					{
						drRow["ParentID"] = leftSideID;
					}
				}

				// A positive net result at 9999 goes right with MainGroupType 8; otherwise it
				// becomes Net Loss on the left.
				if (LANRERIAConvert.ToString(drRow["Name"]) == "**Net Profit**" && LANRERIAConvert.ToString(drRow["Sequence"]) == "9999")
				{
					//Net Profit / Net Loss
					if (LANRERIAConvert.ToDouble(drRow["Amount"]) > 0)
					{
						drRow["MainGroupType"] = 8;
						drRow["ParentID"] = rightSideID;
					}
					else
					{
						drRow["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(drRow["Amount"]));
						drRow["Name"] = "**Net Loss**";
						drRow["ParentID"] = leftSideID;
					}
				}

				// Unlike the other 9999 cases, a loss here also sets MainGroupType 1, so the row
				// is split onto the left side and not only hung under the left root.
				if (LANRERIAConvert.ToString(drRow["Name"]) == "**Profit for the year**" && LANRERIAConvert.ToString(drRow["Sequence"]) == "9999")
				{
					//Profit for the year
					if (LANRERIAConvert.ToDouble(drRow["Amount"]) > 0)
					{
						//Profit for the year
						drRow["MainGroupType"] = 2;
						drRow["ParentID"] = rightSideID;
					}
					else
					{
						drRow["MainGroupType"] = 1;
						drRow["Amount"] = Math.Abs(LANRERIAConvert.ToDouble(drRow["Amount"]));
						drRow["Name"] = "**Net Loss**";
						drRow["ParentID"] = leftSideID;
					}
				}
			}




			//Seprating Left and Right hand side groups

			DataTable dtLeft = null;
			DataTable dtRight = null;

			// The split reads from a copy because the source table is cleared next. Rows whose
			// MainGroupType is outside 1 to 8 fall into neither side and are dropped.
			DataTable dtAllChild = dsToModify.Tables[0].Copy();

			DataRow[] drRight = dtAllChild.Select("MainGroupType IN (2, 4, 6, 8)");
			if (drRight != null && drRight.Length > 0)
				dtRight = drRight.CopyToDataTable<DataRow>();

			DataRow[] drLeft = dtAllChild.Select("MainGroupType IN (1, 3, 5, 7)");
			if (drLeft != null && drLeft.Length > 0)
				dtLeft = drLeft.CopyToDataTable<DataRow>();


			string parentID = string.Empty;
			DataTable dtCopy = null;
			// Clear removes the rows but keeps every column, including the "_Right" ones filled
			// below.
			dsToModify.Tables[0].Clear();//Deleting all From source

			//To add tree right sided ledgers
			if (dtRight != null)
			{
				parentID = string.Empty;
				// The copy becomes the lookup source for AddChildTree, and the emptied side table
				// is refilled in depth-first tree order.
				dtCopy = dtRight.Copy();
				dtRight.Rows.Clear();//removing all row from source
				AddChildTree(menuMaster, dtRight, dtCopy, parentID, string.Empty);
				// Each right-side row fills every column except the "_Right" ones, matched by
				// name, because CopyToDataTable gives the side table the same columns.
				foreach (DataRow drAddRow in dtRight.Rows)
				{
					DataRow drNew = dsToModify.Tables[0].NewRow();
					foreach (DataColumn dcNew in dsToModify.Tables[0].Columns)
					{
						if (!dcNew.ColumnName.EndsWith("_Right"))
							drNew[dcNew.ColumnName] = drAddRow[dcNew.ColumnName];
					}
					dsToModify.Tables[0].Rows.Add(drNew);
				}
			}

			//To add tree left sided ledgers
			if (dtLeft != null)
			{
				parentID = string.Empty;
				dtCopy = dtLeft.Copy();
				dtLeft.Rows.Clear();//removing all row from source
				AddChildTree(menuMaster, dtLeft, dtCopy, parentID, string.Empty);

				int iRowCount = 0;

				// The nth left row is written into the nth output row, pairing it with the nth
				// right row. Column "X_Right" takes the left row's "X". When the left side has
				// more rows, new rows are appended with only their "_Right" columns set.
				foreach (DataRow drAddRow in dtLeft.Rows)
				{
					DataRow drAddedRow = null;
					if (dsToModify.Tables[0].Rows.Count > iRowCount)
					{
						drAddedRow = dsToModify.Tables[0].Rows[iRowCount];
					}
					else
					{
						drAddedRow = dsToModify.Tables[0].NewRow();
						dsToModify.Tables[0].Rows.Add(drAddedRow);
					}
					foreach (DataColumn dcAddedRow in dsToModify.Tables[0].Columns)
					{
						if (dcAddedRow.ColumnName.EndsWith("_Right"))
							drAddedRow[dcAddedRow.ColumnName] = drAddRow[dcAddedRow.ColumnName.Replace("_Right", string.Empty)];
					}
					iRowCount++;
				}
			}
		}

		/// <summary>
		/// Adds the children of parentID depth first, with roots where parentID is empty, indenting
		/// Name by four spaces per level. After recursing, it adds each direct child's Amount to
		/// the parent. Children finish first, so their amounts already include their own subtrees.
		/// Example: A(0) with children B(100) and C(50), where C has child D(20), gives C = 70 and
		/// A = 170.
		/// </summary>
		private void AddChildTree(LANRERIAMenuMaster menuMaster, DataTable dtTable, DataTable dtCopy, string parentID, string level)
		{
			if (dtCopy == null || dtCopy.Rows.Count <= 0)
				return;

			// Roots are rows whose ParentID is null, so a row whose ParentID holds an empty Guid
			// is not treated as a root.
			DataRow[] drChild = dtCopy.Select((parentID == string.Empty) ? "ParentID is NULL" : "ParentID = '" + parentID + "'");

			if (drChild == null || drChild.Length == 0)
				return;


			foreach (DataRow drChildRow in drChild)
			{
				DataRow drNew = dtTable.NewRow();
				drNew.ItemArray = drChildRow.ItemArray;
				drNew["Name"] = level + LANRERIAConvert.ToString(drChildRow["Name"]);
				int FVType = LANRERIAConvert.ToInt32(drChildRow["FVType"]);
				dtTable.Rows.Add(drNew);
				AddChildTree(menuMaster, dtTable, dtCopy, LANRERIAConvert.ToString(drChildRow["ID"]), level + "    ");

				// The lookup runs on dtTable, not dtCopy, so it sees the child rows just added,
				// whose amounts have already been rolled up.
				DataRow[] drActualChild = dtTable.Select("ParentID = '" + drNew["ID"] + "'");
				foreach (DataRow drRow in drActualChild)
				{
					drNew["Amount"] = LANRERIAConvert.ToDouble(drNew["Amount"]) + LANRERIAConvert.ToDouble(drRow["Amount"]);
				}
			}
		}

		/// <summary>
		/// Reads the pivot definition stored for reportID. AverageAmount rows name the grouping key
		/// fields, the first Rows row names the item field, the first Columns row names the item's
		/// group field, and Values rows name the value fields. The method adds an
		/// "&lt;item&gt;_&lt;value&gt;" column per distinct item and value field, rebuilds the
		/// configuration, then merges rows with equal keys into the per-item columns.
		/// </summary>
		private void CustomizeForLANRERIAPivot(ref DataSet dsToModify, Guid reportID, Dictionary<string, LANRERIAReportColumnConfiguration> dicColumnConfiguration, LANRERIADataReportParameters reportParameters, LANRERIAMenuMaster MenuType, LANRERIADataReportViewClientType ViewClientType)
		{
			if (dicColumnConfiguration == null)
				return;
			if (reportID == Guid.Empty || LANRERIAValidateData.IsNotValidDataSet(dsToModify) || dicColumnConfiguration == null || dicColumnConfiguration.Count <= 0)
				return;



			DataSet dsPuvit = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Reports,
				FCADBQueries.LANRERIAGetQuerySubType.LANRERIAPivotForReport,
				m_strCompanyDBName, reportID);
			if (LANRERIAValidateData.IsNotValidDataSet(dsPuvit))
				return;

			DataRow[] drAverageAllowdedAmont = dsPuvit.Tables[0].Select("Type = " + (int)LANRERIAPivotType.AverageAmount);
			DataRow[] drRows = dsPuvit.Tables[0].Select("Type = " + (int)LANRERIAPivotType.Rows);
			DataRow[] drColumns = dsPuvit.Tables[0].Select("Type = " + (int)LANRERIAPivotType.Columns);
			DataRow[] drValues = dsPuvit.Tables[0].Select("Type = " + (int)LANRERIAPivotType.Values);

			// All four kinds of definition row must be present; if any is missing, the data and
			// configuration stay as they are.
			if (drAverageAllowdedAmont == null || drAverageAllowdedAmont.Length == 0 ||
				drRows == null || drRows.Length == 0 ||
				drColumns == null || drColumns.Length == 0 ||
				drValues == null || drValues.Length == 0)
				return;
			string itemColumFieldName = LANRERIAConvert.ToString(drRows[0]["Name"]);
			string groupColumFieldName = LANRERIAConvert.ToString(drColumns[0]["Name"]);

			Dictionary<string, string> dicColumns = new Dictionary<string, string>();
			// This maps each distinct item value to the group value of the first row holding it.
			// With a blank item field the map stays empty, so no columns are added and values are
			// later written to the base columns.
			if (!string.IsNullOrWhiteSpace(itemColumFieldName))
			{
				foreach (DataRow drRow in dsToModify.Tables[0].Rows)
				{
					string key = LANRERIAConvert.ToString(drRow[itemColumFieldName]);
					if (!dicColumns.ContainsKey(key))
					{
						dicColumns.Add(key, LANRERIAConvert.ToString(drRow[groupColumFieldName]));
					}
				}
			}

			LANRERIAReportColumnConfiguration columnConfiguration = null;
			DataColumn dataColumn = null;
			List<LANRERIAReportColumnConfiguration> lstSortColumnConfiguration = new List<LANRERIAReportColumnConfiguration>();

			// Entries flagged as added by this customization are left out, so the rebuilt
			// dictionary holds only base entries and the columns created in this call.
			foreach (string caption in dicColumnConfiguration.Keys)
			{
				if (!dicColumnConfiguration[caption].IsAddedByLANRERIACustomize)
					lstSortColumnConfiguration.Add(dicColumnConfiguration[caption]);
			}
			foreach (string columnName in dicColumns.Keys)
			{
				foreach (DataRow drValue in drValues)
				{
					string caption = LANRERIAConvert.ToString(drValue["Name"]);
					// Value fields missing from the configuration, and columns that already exist,
					// are skipped.
					if (dicColumnConfiguration.ContainsKey(caption) && !dsToModify.Tables[0].Columns.Contains(columnName + "_" + caption))
					{
						// The base value column is hidden because its data is now shown spread
						// across the per-item columns.
						dicColumnConfiguration[caption].visible = false;
						switch (dicColumnConfiguration[caption].DataType)
						{
							case LANRERIADataReportColumnDataType.Amount:
							case LANRERIADataReportColumnDataType.NumericWithoutPoints:
							case LANRERIADataReportColumnDataType.NumericWithPointsForeign:
							case LANRERIADataReportColumnDataType.NumericWithPointsLocal:
								dataColumn = dsToModify.Tables[0].Columns.Add(columnName + "_" + caption, typeof(double));
								break;
							case LANRERIADataReportColumnDataType.Date:
							case LANRERIADataReportColumnDataType.ListDate:
								dataColumn = dsToModify.Tables[0].Columns.Add(columnName + "_" + caption, typeof(DateTime));
								break;
							case LANRERIADataReportColumnDataType.Boolean:
							case LANRERIADataReportColumnDataType.Text:
								dataColumn = dsToModify.Tables[0].Columns.Add(columnName + "_" + caption, typeof(string));
								break;
							default:
								dataColumn = dsToModify.Tables[0].Columns.Add(columnName + "_" + caption, typeof(string));
								break;
						}
						dataColumn.Caption = caption;

						columnConfiguration = new LANRERIAReportColumnConfiguration();
						columnConfiguration.ColumnName = dataColumn.ColumnName;
						columnConfiguration.visible = true;
						// For Revenue_Auditor_Summary or the GraphUniverseWeb client, columns are
						// grouped by value field and captioned with the item's group. Otherwise
						// they are grouped by the item's group with the caption "<value group
						// caption> - <group>" and keep the value field's caption.
						if (MenuType == LANRERIAMenuMaster.Revenue_Auditor_Summary || ViewClientType == LANRERIADataReportViewClientType.GraphUniverseWeb)
						{
							columnConfiguration.GroupCaption = dicColumnConfiguration[caption].Caption;
							columnConfiguration.GroupName = dicColumnConfiguration[caption].Caption;
							columnConfiguration.Caption = dicColumns[columnName];
						}
						else
						{
							columnConfiguration.GroupCaption = dicColumnConfiguration[caption].GroupCaption + " - " + dicColumns[columnName];
							columnConfiguration.GroupName = dicColumns[columnName];
							columnConfiguration.Caption = dicColumnConfiguration[caption].Caption;
						}
						columnConfiguration.DataType = dicColumnConfiguration[caption].DataType;
						columnConfiguration.DecimalPoints = dicColumnConfiguration[caption].DecimalPoints;
						columnConfiguration.GrandSummaryType = dicColumnConfiguration[caption].GrandSummaryType;
						columnConfiguration.GroupSummaryType = dicColumnConfiguration[caption].GroupSummaryType;
						columnConfiguration.IsUnbound = false;
						columnConfiguration.IsAddedByLANRERIACustomize = true;

						columnConfiguration.Sequence = dicColumnConfiguration.Count;

						lstSortColumnConfiguration.Add(columnConfiguration);
					}
				}
			}
			// The dictionary is refilled keyed by ColumnName, base entries first in their
			// enumeration order and then the new columns.
			dicColumnConfiguration.Clear();

			foreach (LANRERIAReportColumnConfiguration configuration in lstSortColumnConfiguration)
			{
				dicColumnConfiguration.Add(configuration.ColumnName, configuration);
			}


			// The rows are merged from a copy, because the output table is cleared and refilled.
			DataTable dtCopy = dsToModify.Tables[0].Copy();
			dsToModify.Tables[0].Clear();

			string itemKey = string.Empty;
			DataRow drForHandling = null;
			Dictionary<string, DataRow> dicData = new Dictionary<string, DataRow>();
			bool recordAdded = false;
			foreach (DataRow drFrom in dtCopy.Rows)
			{
				itemKey = string.Empty;

				foreach (DataRow drRow in drAverageAllowdedAmont)
				{
					// The merge key joins the AverageAmount fields with "|". Example: customer C1
					// and month Jan give "C1|Jan|". The first row with a key becomes the output
					// row, carrying all its values.
					itemKey = itemKey + LANRERIAConvert.ToString(drFrom[LANRERIAConvert.ToString(drRow["Name"])]) + "|";
				}
				if (!dicData.ContainsKey(itemKey))
				{
					drForHandling = dsToModify.Tables[0].NewRow();
					drForHandling.ItemArray = drFrom.ItemArray;
					dsToModify.Tables[0].Rows.Add(drForHandling);
					dicData.Add(itemKey, drForHandling);
					recordAdded = true;
				}
				else
				{
					recordAdded = false;
				}

				foreach (DataRow drColumn in drValues)
				{
					string col = LANRERIAConvert.ToString(drColumn["Name"]);
					string key = string.Empty;
					if (!string.IsNullOrWhiteSpace(itemColumFieldName))
					{
						// Each source row writes its value field only into the column of its own
						// item. Example: item P1 with Qty 5 goes to "P1_Qty".
						key = LANRERIAConvert.ToString(drFrom[itemColumFieldName]) + "_" + col;
					}
					else
					{
						key = col;
					}

					if (drForHandling.Table.Columns.Contains(key))
					{
						if ((drForHandling.Table.Columns[key].DataType == typeof(int)) ||
							(drForHandling.Table.Columns[key].DataType == typeof(long)) ||
							(drForHandling.Table.Columns[key].DataType == typeof(double)) ||
							(drForHandling.Table.Columns[key].DataType == typeof(float)) ||
							(drForHandling.Table.Columns[key].DataType == typeof(byte)) ||
							(drForHandling.Table.Columns[key].DataType == typeof(short))
						   )
						{
							// The row that created the output row assigns its value; later rows
							// with the same key add to it. Example: Qty 5 and then 3 for the same
							// key and item gives 8. Non-numeric columns keep the last row's value.
							if (recordAdded)
								dicData[itemKey][key] = LANRERIAConvert.ToDouble(drFrom[col]);
							else
								dicData[itemKey][key] = LANRERIAConvert.ToDouble(dicData[itemKey][key]) + LANRERIAConvert.ToDouble(drFrom[col]);
						}
						else
						{
							dicData[itemKey][key] = drFrom[col];
						}
					}
				}
			}
		}


		/// <summary>
		/// Multiplies Amount type columns with ConsolidatedConvRate column, to be used for "Consolidated" (DefCombinedDivisionID) report.
		/// </summary>
		/// <param name="reportParameters">LANRERIADataReportParameters</param>
		/// <param name="dsToModify">Datas et to Modify</param>
		private void CustomizeForConsolidatedDivision(ref DataSet dsToModify, Dictionary<string, LANRERIAReportColumnConfiguration> dicColumnConfiguration, LANRERIADataReportParameters reportParameters)
		{

			if (dicColumnConfiguration == null)
				return;

			// Runs only for the combined division and only when the table has
			// ConsolidatedConvRate; otherwise nothing changes.
			if (LANRERIAConvert.ToGuid(reportParameters.GetParamValue(LANRERIADataReportParameterNameEnum.DivisionID))
				!= LANRERIAGuidConstants.DefCombinedDivisionID || !dsToModify.Tables[0].Columns.Contains("ConsolidatedConvRate"))
				return;
			List<string> lstAmountColumnName = new List<string>();
			// The targets are the ColumnName of every configuration entry typed Amount, whatever
			// key the entry is stored under.
			foreach (string columnName in dicColumnConfiguration.Keys)
			{
				if (dicColumnConfiguration[columnName].DataType == LANRERIADataReportColumnDataType.Amount)
				{
					lstAmountColumnName.Add(dicColumnConfiguration[columnName].ColumnName);
				}
			}
			if (lstAmountColumnName.Count <= 0)
				return;
			foreach (DataRow drRow in dsToModify.Tables[0].Rows)
			{
				foreach (string columnName in lstAmountColumnName)
				{
					// Each amount is scaled in place by its own row's rate. Example: 100 with rate
					// 0.5 becomes 50. A second call would scale the amounts again.
					drRow[columnName] = LANRERIAConvert.ToDouble(drRow[columnName]) * LANRERIAConvert.ToDouble(drRow["ConsolidatedConvRate"]);
				}
			}
		}

        #endregion
    }
}
