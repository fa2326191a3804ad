/*
 * Loads one division's billing charge setup into six dictionaries, one per document type, each
 * keyed by charge component. LoadCompanyBillingSetup fetches a single DataSet of all setup rows.
 * It filters the first table by its Type column once for each document type and turns each
 * matching row into an FCABillingSetupRow through GetBillingSetupRow. Each call builds a new setup
 * object. Any exception during loading is logged and gives null, while a DataSet that
 * FCAValidateData rejects gives a setup with all six dictionaries empty.
 */
using CaltaNiaUtility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NorlaRex
{
    public class FCACompanyBillingSetup
    {
        public static FCACompanyBillingSetup LoadCompanyBillingSetup(string strDataDBName, Guid divisionID, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            FCACompanyBillingSetup objCompBillSetup = new FCACompanyBillingSetup();
            objCompBillSetup.Sales.Clear();
            objCompBillSetup.Purchase.Clear();
            objCompBillSetup.ServiceIn.Clear();
            objCompBillSetup.ServiceOut.Clear();
            objCompBillSetup.POSSales.Clear();
            objCompBillSetup.Transporter.Clear();
            DataSet objDataSet;
            try
            {
                // One query returns every document type's rows for the division. Only Tables[0] is
                // read, and it is re-filtered below instead of being queried once per type.
                objDataSet = iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.Company, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.LoadAllBillingSetup,
                    strDataDBName, new object[] { divisionID, string.Empty });
                if (FCAValidateData.IsNotValidDataSet(objDataSet))
                    return objCompBillSetup;

                // For an int-based enum, GetHashCode returns its underlying value. If Sales were
                // 1, for example, the filter string would be "Type = 1".
                foreach (DataRow dataRow in objDataSet.Tables[0].Select("Type = " + FCABillSetupDocumentType.Sales.GetHashCode()))
                {
                    // The key is the row's CompIndex cast to FCAMiscCharges. Two rows of the same
                    // Type with the same CompIndex make Add throw, and the catch then discards the
                    // whole setup and returns null.
                    objCompBillSetup.Sales.Add((FCAMiscCharges)FCAConvert.ToInt32(dataRow["CompIndex"]), GetBillingSetupRow(dataRow));
                }

                foreach (DataRow dataRow in objDataSet.Tables[0].Select("Type = " + FCABillSetupDocumentType.Purchase.GetHashCode()))
                {
                    objCompBillSetup.Purchase.Add((FCAMiscCharges)FCAConvert.ToInt32(dataRow["CompIndex"]), GetBillingSetupRow(dataRow));
                }

                foreach (DataRow dataRow in objDataSet.Tables[0].Select("Type = " + FCABillSetupDocumentType.ServiceIn.GetHashCode()))
                {
                    objCompBillSetup.ServiceIn.Add((FCAMiscCharges)FCAConvert.ToInt32(dataRow["CompIndex"]), GetBillingSetupRow(dataRow));
                }

                foreach (DataRow dataRow in objDataSet.Tables[0].Select("Type = " + FCABillSetupDocumentType.ServiceOut.GetHashCode()))
                {
                    objCompBillSetup.ServiceOut.Add((FCAMiscCharges)FCAConvert.ToInt32(dataRow["CompIndex"]), GetBillingSetupRow(dataRow));
                }

                foreach (DataRow dataRow in objDataSet.Tables[0].Select("Type = " + FCABillSetupDocumentType.POSSales.GetHashCode()))
                {
                    objCompBillSetup.POSSales.Add((FCAMiscCharges)FCAConvert.ToInt32(dataRow["CompIndex"]), GetBillingSetupRow(dataRow));
                }

                foreach (DataRow dataRow in objDataSet.Tables[0].Select("Type = " + FCABillSetupDocumentType.Transporter.GetHashCode()))
                {
                    objCompBillSetup.Transporter.Add((FCAMiscCharges)FCAConvert.ToInt32(dataRow["CompIndex"]), GetBillingSetupRow(dataRow));
                }
            }
            catch (Exception ex)
            {
                // Callers must tell a null result (a load failure) apart from an empty setup (no
                // valid data).
                FCAMessageLogger.LogMessageException("FCAStaticDataSet.LoadCompanyBillingSetUp", ex);
                return null;
            }
            return objCompBillSetup;
        }

        /// <summary>
        /// Maps one setup row's columns onto a new FCABillingSetupRow. ComponentIndex repeats the
        /// value used as the dictionary key. RateMappingOn comes from the "ItemWise" column and is
        /// cast to FCABillSetupRateMapping. InclusiveInRate is true only when that column converts
        /// to exactly 1, so a value of 2 gives false.
        /// </summary>
        private static FCABillingSetupRow GetBillingSetupRow(DataRow dataRow)
        {
            FCABillingSetupRow objBillingSetupRow = new FCABillingSetupRow()
            {
                Description = FCAConvert.ToString(dataRow["Description"]),
                Component = FCAConvert.ToString(dataRow["Component"]),
                Alias = FCAConvert.ToString(dataRow["CompAlias"]),
                ComponentIndex = FCAConvert.ToInt32(dataRow["CompIndex"]),
                RateMappingOn = (FCABillSetupRateMapping)FCAConvert.ToInt32(dataRow["ItemWise"]),
                RoundOff = (FCABillSetupRoundOff)FCAConvert.ToInt32(dataRow["RoundOff"]),
                RoundOffinRate = (FCABillSetupRoundOff)FCAConvert.ToInt32(dataRow["RateDecimal"]),
                DefaultRate = FCAConvert.ToDouble(dataRow["DefRate"]),
                LeveidOnPer = FCAConvert.ToDouble(dataRow["LeveidOnPer"]),
                Calculation = FCAConvert.ToString(dataRow["Calculation"]),
                AddDeduct = (FCABillSetupAddDeduct)FCAConvert.ToInt32(dataRow["AddDeduct"]),
                QtyAmount = (FCAQuantityAmount)FCAConvert.ToInt32(dataRow["QtyAmt"]),
                InclusiveInRate = FCAConvert.ToInt32(dataRow["InclusiveInRate"]) == 1,
                SeperateLedger = (FCAYesNo)FCAConvert.ToInt32(dataRow["SepLedger"]),
                ApplyUserRights = (FCAYesNo)FCAConvert.ToInt32(dataRow["UserWiseChange"])
            };
            // These ledger values are set after the initializer on the FCALedger instances that
            // the row's field initializers create. Each SetValue receives the ID column first and
            // the name column second.
            objBillingSetupRow.PostingLedger.Ledger.SetValue(FCAConvert.ToString(dataRow["GLID"]), FCAConvert.ToString(dataRow["Ledger"]));
            objBillingSetupRow.PostingLedger.Party_SubLedger.SetValue(FCAConvert.ToString(dataRow["SLID"]), FCAConvert.ToString(dataRow["SubLedger"]));
            objBillingSetupRow.CapitalGoodsLedger.Ledger.SetValue(FCAConvert.ToString(dataRow["CapitalGoodsGLID"]), FCAConvert.ToString(dataRow["CapitalGoodsGLName"]));
            objBillingSetupRow.CapitalGoodsLedger.Party_SubLedger.SetValue(FCAConvert.ToString(dataRow["CapitalGoodsSLID"]), FCAConvert.ToString(dataRow["CapitalGoodsSLName"]));
            return objBillingSetupRow;
        }
        /// <summary>
        /// These dictionaries start empty and are filled only by LoadCompanyBillingSetup, which
        /// uses the Type column to choose the dictionary and CompIndex for the key.
        /// </summary>
        public Dictionary<FCAMiscCharges, FCABillingSetupRow> Sales = new Dictionary<FCAMiscCharges, FCABillingSetupRow>();
        public Dictionary<FCAMiscCharges, FCABillingSetupRow> Purchase = new Dictionary<FCAMiscCharges, FCABillingSetupRow>();
        public Dictionary<FCAMiscCharges, FCABillingSetupRow> ServiceIn = new Dictionary<FCAMiscCharges, FCABillingSetupRow>();
        public Dictionary<FCAMiscCharges, FCABillingSetupRow> ServiceOut = new Dictionary<FCAMiscCharges, FCABillingSetupRow>();
        public Dictionary<FCAMiscCharges, FCABillingSetupRow> POSSales = new Dictionary<FCAMiscCharges, FCABillingSetupRow>();
        public Dictionary<FCAMiscCharges, FCABillingSetupRow> Transporter = new Dictionary<FCAMiscCharges, FCABillingSetupRow>();
    }

    public class FCABillingSetupRow
    {
        /// <summary>
        /// Derived on each read from RateMappingOn rather than stored, so it changes whenever
        /// RateMappingOn changes. It is true for ItemWise, GroupwiseWithGroupBySetup and
        /// ItemWiseWithGroupBySetup, and false for every other mapping value.
        /// </summary>
        public bool ItemWise
        {
            get { return RateMappingOn == FCABillSetupRateMapping.ItemWise || RateMappingOn == FCABillSetupRateMapping.GroupwiseWithGroupBySetup || RateMappingOn == FCABillSetupRateMapping.ItemWiseWithGroupBySetup; }
        }
        public string Component { get; set; }
        public string Description { get; set; }
        public string Alias { get; set; }
        public int ComponentIndex { get; set; }        
        public FCABillSetupRateMapping RateMappingOn { get; set; }
        public FCABillSetupRoundOff RoundOff { get; set; }
        /// <summary>
        /// Filled from the InclusiveInRate column as a 0/1 comparison rather than through an enum.
        /// </summary>
        public Boolean InclusiveInRate { get; set; }
        public FCABillSetupRoundOff RoundOffinRate { get; set; }
        public double DefaultRate { get; set; }
        public double LeveidOnPer { get; set; }
        public string Calculation { get; set; }
        public FCABillSetupAddDeduct AddDeduct { get; set; }
        public FCAQuantityAmount QtyAmount { get; set; }
        public FCAYesNo SeperateLedger { get; set; }
        public FCAYesNo ApplyUserRights { get; set; }
        /// <summary>
        /// Both ledgers are created with the row, so the loader can call SetValue on their Ledger
        /// and Party_SubLedger parts without a null check.
        /// </summary>
        public FCALedger PostingLedger = new FCALedger();
        public FCALedger CapitalGoodsLedger = new FCALedger();

    }
}
