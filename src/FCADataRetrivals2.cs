/*
 * Answers setup-driven questions for document entry screens: which tax code and posting ledger
 * apply to a document type, whether it posts to finance, and what ledger or stock balance stands
 * as of a date. Most methods only read settings held by the injected InfoCluster, such as document
 * setup, company and division setup, billing setup and GL mapping tables. The balance, tax and
 * card methods build SQL filter text and pass it with a query sub-type to the injected data-access
 * object's GetData, then read the first table of the result. Two public static dictionaries
 * remember tax rows by pipe-joined input IDs and are shared by every instance. The item-tag
 * GetDefaultLedger chains GetDefaultLedgerMode and GetPostingBasedOn into the main overload, which
 * may end in the private GetPostingLedger.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

#endregion

namespace NorlaRex
{
    /// <summary>
    /// The class holds functions to retrieve some standard data that are not available in infocluster
    /// </summary>
    public class FCADataRetrivals2
    {
        // Declare Local Variables For class
        private FCAInfoCluster InfoCluster;
        /// <summary>
        /// Every database read, status-bar message and message box in this class goes through this
        /// object. The constructor sets it once, and no method checks it for null before use.
        /// </summary>
        private IFCAUtilityDataAccess m_iUtilityDataAccess;

        /// <summary>
        /// Remembers GetAddition_Surcharge_TaxRate results under the key "taxCodeID|branchID". A
        /// null value records a lookup that returned no row, so that pair is not queried again.
        /// Being static, one dictionary serves every instance; this class only adds entries and
        /// never removes or refreshes them, so a rate changed in the database after the first
        /// lookup is not seen through it.
        /// </summary>
        public static Dictionary<string, DataRow> dicGetAddition_Surcharge_TaxRate = new Dictionary<string, DataRow>();
        /// <summary>
        /// Remembers the raw row behind the non-GST GetTaxCode overload under a seven-part
        /// pipe-joined key, with null for lookups that found nothing. Like the rate cache, it is
        /// static and this class only adds to it, checking ContainsKey first because Dictionary.Add
        /// throws on a duplicate key.
        /// </summary>
        public static Dictionary<string, DataRow> dicGetTaxCode = new Dictionary<string, DataRow>();

        #region Documents Extin initialisation class

        /// <summary>
        /// Plain holder for document header references: linked order, bill, delivery, MRI,
        /// requisition, gate-entry and alert numbers with their dates and IDs, plus branch,
        /// division, posting and transport choices and twenty spare text slots. Nothing in this
        /// class reads or fills it; it only fixes the starting values.
        /// </summary>
        public class DocumentExtin
        {
            public String AgOrderNo = String.Empty;
            /// <summary>
            /// Every date field starts at DBMinimumDate, the value this class elsewhere treats as a
            /// date that is not set (see IsGSTCase and GetItemBalance), rather than at
            /// DateTime.MinValue.
            /// </summary>
            public DateTime AgOrderDate = CaltaNiaUtility.LANRERIAConvert.DBMinimumDate;
            public String AgBillNo = String.Empty;
            public DateTime AgBillDate = CaltaNiaUtility.LANRERIAConvert.DBMinimumDate;
            public String AgDeliveryNo = String.Empty;
            public DateTime AgDeliveryDate = CaltaNiaUtility.LANRERIAConvert.DBMinimumDate;
            public String AgMRINo = String.Empty;
            public DateTime AgMRIDate = CaltaNiaUtility.LANRERIAConvert.DBMinimumDate;
            public String AgReqNo = String.Empty;
            public DateTime AgReqDate = CaltaNiaUtility.LANRERIAConvert.DBMinimumDate;
            public String AgGENo = String.Empty;
            public DateTime AgGEDate = CaltaNiaUtility.LANRERIAConvert.DBMinimumDate;
            /// <summary>
            /// Reference IDs start as Guid.Empty, the value the methods below use to mean "no ID
            /// given" and skip before querying.
            /// </summary>
            public Guid AgGEID = Guid.Empty;
            public String AgAlertNo = String.Empty;
            public DateTime AgAlertDate = CaltaNiaUtility.LANRERIAConvert.DBMinimumDate;
            public Guid AgAlertID = Guid.Empty;
            public Guid AgBillID = Guid.Empty;
            public Guid VoucherID = Guid.Empty;
            /// <summary>
            /// No initialiser, so EntryType holds the enum's zero value until a caller assigns it.
            /// </summary>
            public CaltaNiaUtility.LANRERIAMenuMaster EntryType;
            public Guid DocumentGateEntryID = Guid.Empty;
            /// <summary>
            /// Typed as object, so both fields start as null, not as Guid.Empty like the other ID
            /// fields.
            /// </summary>
            public object BranchID;
            public object DivisionID;
            /// <summary>
            /// Starts false, meaning rates are not treated as VAT-inclusive unless a caller sets
            /// it.
            /// </summary>
            public bool VatInclusive;
            /// <summary>
            /// Defaults to the Post option, so a new holder asks for posting unless told otherwise.
            /// </summary>
            public CaltaNiaUtility.FCAPostingOption PostingOption = CaltaNiaUtility.FCAPostingOption.Post;
            public DateTime AutoExpiredOn = CaltaNiaUtility.LANRERIAConvert.DBMinimumDate;
            public Guid ClassificationCodeID = Guid.Empty;
            public DateTime VoucherDate = CaltaNiaUtility.LANRERIAConvert.DBMinimumDate;
            public Guid RateListID = Guid.Empty;
            public Guid DiscountCategoryID = Guid.Empty;
            public Guid DeliveryStateID = Guid.Empty;
            /// <summary>
            /// Extin1 to Extin20 are free text slots that all start as empty strings, never null.
            /// </summary>
            public String Extin1 = String.Empty;
            public String Extin2 = String.Empty;
            public String Extin3 = String.Empty;
            public String Extin4 = String.Empty;
            public String Extin5 = String.Empty;
            public String Extin6 = String.Empty;
            public String Extin7 = String.Empty;
            public String Extin8 = String.Empty;
            public String Extin9 = String.Empty;
            public String Extin10 = String.Empty;
            public String Extin11 = String.Empty;
            public String Extin12 = String.Empty;
            public String Extin13 = String.Empty;
            public String Extin14 = String.Empty;
            public String Extin15 = String.Empty;
            public String Extin16 = String.Empty;
            public String Extin17 = String.Empty;
            public String Extin18 = String.Empty;
            public String Extin19 = String.Empty;
            public String Extin20 = String.Empty;
            /// <summary>
            /// The two transport enums start at their zero values and KanDestination at the default
            /// Guid, which equals Guid.Empty.
            /// </summary>
            public CaltaNiaUtility.ZennorexTransportationMode KanTransportationMode;
            public CaltaNiaUtility.ZennorexVehicleType KanVehicleType;
            public Guid KanDestination;
        }

        #endregion

        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="fcaInfoCluster">InfoCluster</param>
        public FCADataRetrivals2(FCAInfoCluster fcaInfoCluster, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            // Both references are kept as given and shared with the caller; every later method
            // reads them, so the constructor must get non-null objects.
            InfoCluster = fcaInfoCluster;
            m_iUtilityDataAccess = iUtilityDataAccess;
        }

        /// <summary>
        /// Get Gift Voucher PPC Details
        /// </summary>
        /// <param name="cardNo">Card No</param>
        /// <param name="entryType">Entry Type</param>
        /// <param name="StoreID">Store ID</param>
        /// <param name="BrandID">Brand ID</param>
        /// <returns>DataRow</returns>
        public DataRow GetGiftVoucher_PPC_Detail(String cardNo, CaltaNiaUtility.LANRERIAMenuMaster entryType, Guid StoreID, Guid BrandID)
        {
            // A null, empty or whitespace card number returns null at once, with no database call.
            if (String.IsNullOrWhiteSpace(cardNo))
                return null;

            // Starts empty, so when both store and brand are Guid.Empty the query gets an empty
            // extra filter and the card is found across every store and brand.
            string condition = string.Empty;

            // Only GiftVoucherSales picks the sales mapping types; any other entry type, not just
            // consumption, falls to the consumption store and brand mappings.
            CaltaNiaUtility.LANRERIAMappingType StoreMapping = entryType == CaltaNiaUtility.LANRERIAMenuMaster.GiftVoucherSales ? CaltaNiaUtility.LANRERIAMappingType.GiftVoucherSales_Store : CaltaNiaUtility.LANRERIAMappingType.GiftVoucherConsumption_Store;
            CaltaNiaUtility.LANRERIAMappingType BrandMapping = entryType == CaltaNiaUtility.LANRERIAMenuMaster.GiftVoucherSales ? CaltaNiaUtility.LANRERIAMappingType.GiftVoucherSales_Brand : CaltaNiaUtility.LANRERIAMappingType.GiftVoucherConsumption_Brand;


            if (StoreID != Guid.Empty)
            {
                // Limits the card to vouchers whose VID appears as ID1 in MapCommon rows of the
                // chosen mapping type with the store as ID2. The enum goes in as its integer via
                // GetHashCode, and the GUID goes in quoted in its hyphenated text form.
                condition += " And POSEtGVPrepaidCardSNo.VID IN (Select ID1 From MapCommon Where Type = " + StoreMapping.GetHashCode() + " and ID2 = '" + StoreID + "') ";
            }                

            if (BrandID != Guid.Empty)
            {
                // Added after the store filter with its own leading And, so giving both IDs
                // requires the voucher to be mapped to the store and to the brand.
                condition += " And POSEtGVPrepaidCardSNo.VID IN (Select ID1 From MapCommon Where Type = " + BrandMapping.GetHashCode() + " and ID2 = '" + BrandID + "') ";
            }                

            // Parameters go in this order: card number, entry type as its integer, then the filter
            // text; the query stored under the GiftVoucherPPCDetails sub-type consumes them.
            DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.CommonQueries,CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.GiftVoucherPPCDetails, InfoCluster.CompanyInfo.Basic.DBName, new Object[] { cardNo,entryType.GetHashCode(),condition });

            // IsNotValidDataSet is false when data came back, so the negation means "has rows";
            // only the first row is returned even if the card matches several.
            if (!CaltaNiaUtility.LANRERIAValidateData.IsNotValidDataSet(ds))
                return ds.Tables[0].Rows[0];
            // No matching row also yields null, so callers cannot tell a blank card from an
            // unknown one.
            return null;
        }

        /// <summary>
        /// Check If Raw Finish Panel Is Applicable Or Not
        /// </summary>
        /// <param name="entryType">Entry Type</param>
        /// <param name="ServiceInOutType">Service In-Out-Type</param>
        /// <returns>True or False</returns>
        public bool IsRawFinishPanelApplicable(CaltaNiaUtility.LANRERIAMenuMaster entryType, CaltaNiaUtility.LANRERIAServiceInOutType ServiceInOutType)
        {
            // ProductionOrder is settled before the service-type check, so it can return true even
            // when ServiceInOutType is None, as long as its ProductionIssueMethod setup equals
            // Panel.
            if (entryType == CaltaNiaUtility.LANRERIAMenuMaster.ProductionOrder)
            {
                // The setup value comes back as text and is turned into an integer, then compared
                // with the Panel enum's integer value.
                if (CaltaNiaUtility.LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.ProductionIssueMethod)) == CaltaNiaUtility.FCAProductionIssueMethod.Panel.GetHashCode())
                {
                    return true;
                }
                return false;
            }

            // For every entry type other than ProductionOrder, a service type of None means no
            // raw/finish panel.
            if (ServiceInOutType == CaltaNiaUtility.LANRERIAServiceInOutType.None) return false;

            // These seven entry types always get the panel once a service type is set; no setup
            // value is read for them.
            if (entryType == CaltaNiaUtility.LANRERIAMenuMaster.ConsumptionTracking || entryType == CaltaNiaUtility.LANRERIAMenuMaster.RawPanelWeb ||
                entryType == CaltaNiaUtility.LANRERIAMenuMaster.PanelInward || entryType == CaltaNiaUtility.LANRERIAMenuMaster.PanelStitchingInward||
                entryType == CaltaNiaUtility.LANRERIAMenuMaster.DeliveryOrder || entryType == CaltaNiaUtility.LANRERIAMenuMaster.GSTProcessOutwardPanel || 
                entryType == CaltaNiaUtility.LANRERIAMenuMaster.FabricDesignMaster)
            {
                return true;
            }

            // These three need a ProductionIssueMethod other than None and an OtherMenu setting of
            // 0. Example: issue method Panel with OtherMenu pointing at another menu gives false.
            if (entryType == CaltaNiaUtility.LANRERIAMenuMaster.ProducationSlip || entryType == CaltaNiaUtility.LANRERIAMenuMaster.CuttingOrder || entryType == CaltaNiaUtility.LANRERIAMenuMaster.ProductionInvoice)
            {
                if (CaltaNiaUtility.LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.ProductionIssueMethod)) != CaltaNiaUtility.FCAProductionIssueMethod.None.GetHashCode() && CaltaNiaUtility.LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.OtherMenu)) == 0)
                {
                    return true;
                }
                return false;
            }

            // SpinningPackingList needs both OtherMenu equal to PanelInward's integer and
            // RawPanelMainRawQty equal to 1; failing either falls through to the final false.
            if (entryType == CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList)
            {
                if (CaltaNiaUtility.LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.OtherMenu)) == CaltaNiaUtility.LANRERIAMenuMaster.PanelInward.GetHashCode() && CaltaNiaUtility.LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.RawPanelMainRawQty)) == 1)
                {
                    return true;
                }
            }
            // Any entry type not named above returns false.
            return false;
        }

        /// <summary>
        /// Check If Documents is Selected In Integrated With Finance Setting Or Not
        /// </summary>
        /// <param name="entryType">Entry Type</param>
        /// <returns>True or False</returns>
        public bool IsIntegratedWithFinance(CaltaNiaUtility.LANRERIAMenuMaster entryType)
        {
            // For these five document types, an IntegratedWithFinance setup of 0 returns false
            // before the company-wide switch is checked. Example: company integration Yes,
            // SpinningPackingList setup 0 gives false.
            if (entryType == CaltaNiaUtility.LANRERIAMenuMaster.ServiceDispatchNote || entryType == CaltaNiaUtility.LANRERIAMenuMaster.ServiceDispatchNoteDept ||
                entryType == CaltaNiaUtility.LANRERIAMenuMaster.ServiceDispatchNoteSupply || entryType == CaltaNiaUtility.LANRERIAMenuMaster.ServiceDispatchNoteWork ||
                entryType == CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList)
            {
                // ToInt32 is applied to the setup text, so only a value that converts to 0
                // triggers the early false here.
                if (CaltaNiaUtility.LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.IntegratedWithFinance)) == 0)
                    return false;
            }

            // With company inventory integration on, every remaining entry type counts as
            // integrated, including the pure accounting vouchers checked next.
            if (InfoCluster.CompanyDivisionSetup.Inventory.IntegrateInventoryWithFinance == CaltaNiaUtility.LANRERIAYesNo.Yes)
                return true;

            // With company integration off, receipts, payments, journals, contra entries and
            // opening balances are never integrated, whatever their own setup says.
            if (entryType == CaltaNiaUtility.LANRERIAMenuMaster.ReceiptCreditNote || entryType == CaltaNiaUtility.LANRERIAMenuMaster.PaymentDebitNote ||
                entryType == CaltaNiaUtility.LANRERIAMenuMaster.JournalEntry || entryType == CaltaNiaUtility.LANRERIAMenuMaster.ItemOpeningBalance ||
                entryType == CaltaNiaUtility.LANRERIAMenuMaster.ItemOpeningBalance_USN || entryType == CaltaNiaUtility.LANRERIAMenuMaster.ContraEntry)
                return false;
             
            // Otherwise the document's own IntegratedWithFinance option must be applicable and
            // hold exactly the text "1"; any other text gives false.
            if (InfoCluster.DocumentSetup.IsApplicable(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.IntegratedWithFinance)
                    && InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.IntegratedWithFinance) == "1")
                return true;

            return false;
        }

        /// <summary>
        /// Check If Finance in Delivery Or Not
        /// </summary>
        /// <param name="entryType">Entry Type</param>
        /// <param name="serviceInOutType">Service In-Out-Type</param>
        /// <returns>True or False</returns>
        public bool IsFinancialInDelivery(CaltaNiaUtility.LANRERIAMenuMaster entryType, CaltaNiaUtility.LANRERIAServiceInOutType serviceInOutType)
        {
            // Posting in delivery is only possible for a document that IsIntegratedWithFinance
            // accepts.
            if (!IsIntegratedWithFinance(entryType)) return false;

            // The document's OtherMenu setup, converted to a menu value; the chained cases below
            // test it to see which document this one is linked to.
            CaltaNiaUtility.LANRERIAMenuMaster SelectedothMenu = CaltaNiaUtility.LANRERIAConvert.IntToMenuMaster(CaltaNiaUtility.LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.OtherMenu)));
            // True only when the PostingInDelivery setup text is exactly "1".
            bool postInDelivery = InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.PostingInDelivery) == "1";

            switch (entryType)
            {
                case CaltaNiaUtility.LANRERIAMenuMaster.DeliveryChallan:
                case CaltaNiaUtility.LANRERIAMenuMaster.PackingSlip:
                    // && binds tighter than ||, so this is true when company integration is Yes
                    // and postInDelivery is set, or when the document's IntegratedWithFinance text
                    // is "1". Example: company No, IntegratedWithFinance "1", PostingInDelivery
                    // "0" gives true.
                    if (InfoCluster.CompanyDivisionSetup.Inventory.IntegrateInventoryWithFinance == CaltaNiaUtility.LANRERIAYesNo.Yes && postInDelivery ||
                    InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.IntegratedWithFinance) == "1")
                        return true;
                    break;
                // These seven document types post in delivery only on their own PostingInDelivery
                // flag.
                case CaltaNiaUtility.LANRERIAMenuMaster.JobworkInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.MaterialIssue:
                case CaltaNiaUtility.LANRERIAMenuMaster.ConsumptionSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.Production:
                case CaltaNiaUtility.LANRERIAMenuMaster.StockReconciliation:
                case CaltaNiaUtility.LANRERIAMenuMaster.SizeSortOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemCompositionJW:
                    if (postInDelivery)
                        return true;
                    break;
                // These two always post in delivery once they passed the integration check.
                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList:
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWorkWeb:
                    return true;
                // JobworkChallan reads the JobworkInvoice setup's PostingInDelivery flag, not its
                // own, and also needs its OtherMenu to point at JobworkInvoice.
                case CaltaNiaUtility.LANRERIAMenuMaster.JobworkChallan:
                    if (InfoCluster.DocumentSetup.GetValue(CaltaNiaUtility.LANRERIAMenuMaster.JobworkInvoice, CaltaNiaUtility.LANRERIADocumentSetupType.PostingInDelivery) == "1" && SelectedothMenu == CaltaNiaUtility.LANRERIAMenuMaster.JobworkInvoice)
                        return true;
                    break;
                // ExportInvoice also reads the JobworkInvoice flag, but requires its OtherMenu to
                // point at JobworkChallan.
                case CaltaNiaUtility.LANRERIAMenuMaster.ExportInvoice:
                    if (InfoCluster.DocumentSetup.GetValue(CaltaNiaUtility.LANRERIAMenuMaster.JobworkInvoice, CaltaNiaUtility.LANRERIADocumentSetupType.PostingInDelivery) == "1" && SelectedothMenu == CaltaNiaUtility.LANRERIAMenuMaster.JobworkChallan)
                        return true;
                    break;
                // Service_InWeb follows the SpinningPackingList flag and must be linked to
                // SpinningPackingList through OtherMenu.
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_InWeb:
                    if (InfoCluster.DocumentSetup.GetValue(CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList, CaltaNiaUtility.LANRERIADocumentSetupType.PostingInDelivery) == "1" && SelectedothMenu == CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList)
                        return true;
                    break;
                // Service_OutWeb follows the SpinningPackingList flag when linked to
                // Service_InWeb; failing that, a service type of None still returns true.
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWeb:
                    if (InfoCluster.DocumentSetup.GetValue(CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList, CaltaNiaUtility.LANRERIADocumentSetupType.PostingInDelivery) == "1" && SelectedothMenu == CaltaNiaUtility.LANRERIAMenuMaster.Service_InWeb)
                        return true;
                    if (serviceInOutType == CaltaNiaUtility.LANRERIAServiceInOutType.None)
                        return true;
                    break;
            }
            // Entry types without a case, and cases whose conditions failed, end here as false.
            return false;
        }

        /// <summary>
        /// Get Addition Surcharge TaxRate
        /// </summary>
        /// <param name="taxCodeID">Tax Code ID</param>
        /// <param name="branchID">Branch ID</param>
        /// <param name="SurchargeRate">Surcharge Rate</param>
        /// <param name="BranchAddtionalTaxRate">Branch Additional Tax Rate</param>
        public void GetAddition_Surcharge_TaxRate(Guid taxCodeID, Guid branchID, out double SurchargeRate, out double BranchAddtionalTaxRate)
        {
            // Both outputs are zeroed first so every early return, whether a miss or a cached
            // null, leaves callers with 0.
            SurchargeRate = 0;
            BranchAddtionalTaxRate = 0;

            // Cache key from the two GUIDs in text form. Example: tax code A and branch B give
            // "A|B"; swapping them would be a different key.
            String key = taxCodeID + "|" + branchID;
            DataRow dr = null;
            // Only the first request for a pair reaches the database; later requests from any
            // instance reuse the cached row or cached null.
            if (!dicGetAddition_Surcharge_TaxRate.ContainsKey(key))
            {
                DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.GetAddition_Surcharge_TaxRate, InfoCluster.CompanyInfo.Basic.DBName, new Object[] { taxCodeID, branchID });

                if (CaltaNiaUtility.LANRERIAValidateData.IsNotValidDataSet(ds))
                {
                    // A miss is cached as null before returning, so the pair is not looked up
                    // again and keeps returning zeros.
                    dicGetAddition_Surcharge_TaxRate.Add(key, null);
                    return;
                }

                // Only the first row of the first table is kept and cached.
                dr = ds.Tables[0].Rows[0];
                dicGetAddition_Surcharge_TaxRate.Add(key, dr);
            }
            else
            {
                dr = dicGetAddition_Surcharge_TaxRate[key];
            }

            // Reached when the cache held a null recorded by an earlier miss.
            if (dr == null) return;

            // Read from the SurchargeRate and AdditionalTaxRate columns of the cached row and
            // converted to double.
            SurchargeRate = CaltaNiaUtility.LANRERIAConvert.ToDouble(dr["SurchargeRate"]);
            BranchAddtionalTaxRate = CaltaNiaUtility.LANRERIAConvert.ToDouble(dr["AdditionalTaxRate"]);
        }

        /// <summary>
        /// Check Whether VAT or Is GST Case
        /// </summary>
        /// <param name="vdate">Voucher Date</param>
        /// <returns>True or False</returns>
        public bool IsGSTCase(DateTime vdate)
        {
            // Not GST when GSTEffectiveFrom is unset (DBMinimumDate) or the date falls before it.
            // A voucher dated on the effective day itself counts as GST, since only a strictly
            // earlier date fails.
            if (InfoCluster.CompanyDivisionSetup.General.GSTEffectiveFrom == CaltaNiaUtility.LANRERIAConvert.DBMinimumDate || vdate < InfoCluster.CompanyDivisionSetup.General.GSTEffectiveFrom)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get Tax Code
        /// </summary>
        /// <param name="ItemID">Item ID</param>
        /// <param name="VDate">VDate</param>
        /// <returns>FCALedger</returns>
        public CaltaNiaUtility.LANRERIALedger GetTaxCode(Guid ItemID, DateTime VDate)
        {
            // An empty item ID returns null without a query.
            if (ItemID == Guid.Empty)
                return null;

            // Sends item, date and Guid.Empty as the third parameter to the GetGSTTaxCode query;
            // no cache is used here, so every call queries.
            DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.GetGSTTaxCode, InfoCluster.CompanyInfo.Basic.DBName, new Object[] { ItemID, VDate, Guid.Empty });

            // No row means no GST tax code for the item on that date.
            if (CaltaNiaUtility.LANRERIAValidateData.IsNotValidDataSet(ds))
            {
                return null;
            }


            CaltaNiaUtility.LANRERIALedger tax = new CaltaNiaUtility.LANRERIALedger();

            DataRow dr = ds.Tables[0].Rows[0];

            // The ledger ID and name come from the ID and Name columns of the first row.
            tax.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["ID"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["Name"]));
            // The cess rate is carried as text in SubParty.name, so callers read it from there
            // rather than from a numeric field.
            tax.SubParty.name = CaltaNiaUtility.LANRERIAConvert.ToString(dr["CessRate"]);

            return tax;
        }

        /// <summary>
        /// Get Tax Code
        /// </summary>
        /// <param name="entryType">EntryType</param>
        /// <param name="DivisionID">DivisionID</param>
        /// <param name="BranchID">BranchID</param>
        /// <param name="GodownID">GodownID</param>
        /// <param name="PartyID">PartyID</param>
        /// <param name="SubPartyID">SubPartyID</param>
        /// <param name="OnlineStateID">OnlineStateID</param>
        /// <param name="ItemID">ItemID</param>
        /// <param name="VDate">VDate</param>
        /// <param name="ExciseType">ExciseType</param>
        /// <returns>FCALedger</returns>
        public CaltaNiaUtility.LANRERIALedger GetTaxCode(CaltaNiaUtility.LANRERIAMenuMaster entryType, Guid DivisionID, Guid BranchID, Guid GodownID, Guid PartyID, Guid SubPartyID, Guid OnlineStateID, Guid ItemID, DateTime VDate, int ExciseType, bool VATFormRequired = false)
        {
            // The GST choice uses the server's current date, not VDate. Once today is on or after
            // the GST effective date, every call takes the item-only path and the entry type,
            // branch, party and excise arguments are not used; VDate then only feeds the item
            // lookup.
            if (IsGSTCase(InfoCluster.CompanyDivisionSetup.General.ServerCurrentDate))
            {
                return GetTaxCode(ItemID, VDate);
            }

            // The mapping basis comes from company taxation setup for the entry type's group; None
            // ends the lookup with null.
            CaltaNiaUtility.LANRERIATaxMappingBasedOn TaxCodeMapping = GetTaxCodeMapping(entryType);

            if (TaxCodeMapping == CaltaNiaUtility.LANRERIATaxMappingBasedOn.None)
            {
                return null;
            }

            CaltaNiaUtility.LANRERIALedger taxCode = null;

            // Wholesale sales and purchase bills whose excise type is the NoTaxCode value skip the
            // mapping lookup entirely and take the tax code set for that case in document setup.
            if (((entryType == CaltaNiaUtility.LANRERIAMenuMaster.SalesInvoiceWholesale) && (ExciseType == CaltaNiaUtility.SalesExciseType.NoTaxCode.GetHashCode())) ||
                ((entryType == CaltaNiaUtility.LANRERIAMenuMaster.PurchaseBill) && (ExciseType == CaltaNiaUtility.PurchaseExciseType.NoTaxCode.GetHashCode())))
            {
                taxCode = new CaltaNiaUtility.LANRERIALedger();
                // The ID is the TaxCodeIDIfExciseType0 setup value; the name is looked up by that
                // ID in the InfoCluster tax code table, with an empty string as the fallback.
                taxCode.Ledger.id = CaltaNiaUtility.LANRERIAConvert.ToString(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.LANRERIADocumentSetupType.TaxCodeIDIfExciseType0));
                taxCode.Ledger.name = CaltaNiaUtility.LANRERIAApplicationMethod.GetColumnValue(InfoCluster.TaxCode, "ID", taxCode.Ledger.id, "Name", "");

                return taxCode;
            }

            // TaxCaseID stays 0 for entry types not in the switch below and is still sent to the
            // query; MappedWithID starts as Guid.Empty.
            int TaxCaseID = 0;
            Guid MappedWithID = new Guid();
            Object[] value = null;

            // These groups match the entry-type groups in GetTaxCodeMapping one for one, so the
            // tax case sent to the query agrees with the setup that chose the mapping basis.
            switch (entryType)
            {
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.DeliveryChallan:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesInvoiceWholesale:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesInvoiceRetail:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesOrderEntry:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesReturnCreditNote:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesBoundary:
                case CaltaNiaUtility.LANRERIAMenuMaster.ServiceInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesProforma:
                case CaltaNiaUtility.LANRERIAMenuMaster.DispatchTracker:
                case CaltaNiaUtility.LANRERIAMenuMaster.Time_IQ_Attendance:
                case CaltaNiaUtility.LANRERIAMenuMaster.PackingSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.Commission:
                    // Sales documents use the sales tax case, passed as the enum's integer.
                    TaxCaseID = CaltaNiaUtility.FCATaxCase.SalesCase.GetHashCode();
                    break;

                case CaltaNiaUtility.LANRERIAMenuMaster.PurchaseOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.ImportInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.JobworkInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.PurchaseBill:
                case CaltaNiaUtility.LANRERIAMenuMaster.TransferIn:
                case CaltaNiaUtility.LANRERIAMenuMaster.TransferOut:
                case CaltaNiaUtility.LANRERIAMenuMaster.PurchaseReturn:
                case CaltaNiaUtility.LANRERIAMenuMaster.ServiceReturnInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemCompositionJW:
                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningMachineStatus:
                    // Purchase, transfer and job-work documents use the purchase tax case.
                    TaxCaseID = CaltaNiaUtility.FCATaxCase.PurchaseCase.GetHashCode();
                    break;

                case CaltaNiaUtility.LANRERIAMenuMaster.PanelInward:
                case CaltaNiaUtility.LANRERIAMenuMaster.DeliveryOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList:
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.PanelStitchingInward:
                case CaltaNiaUtility.LANRERIAMenuMaster.CuttingOrder:
                    // Inward service and production documents use the service-in tax case.
                    TaxCaseID = CaltaNiaUtility.FCATaxCase.ServiceInCase.GetHashCode();
                    break;

                case CaltaNiaUtility.LANRERIAMenuMaster.ConsumptionTracking:
                case CaltaNiaUtility.LANRERIAMenuMaster.RawPanelWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWorkWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.KanInvoice:
                    // Outward service and production invoices use the service-out tax case.
                    TaxCaseID = CaltaNiaUtility.FCATaxCase.ServiceOutCase.GetHashCode();
                    break;

                case CaltaNiaUtility.LANRERIAMenuMaster.MemoSales:
                case CaltaNiaUtility.LANRERIAMenuMaster.POSSalesWeb:
                    // Memo and web POS sales use the POS tax case, which also picks the POS branch
                    // when the row is read below.
                    TaxCaseID = CaltaNiaUtility.FCATaxCase.POSSalesCase.GetHashCode();
                    break;
            }

            // These five mapping bases need an item, so an empty item ID returns null here. Party,
            // SubParty and the other city-wise bases may continue without an item as long as their
            // mapped ID is found.
            if ((TaxCodeMapping == CaltaNiaUtility.LANRERIATaxMappingBasedOn.ItemWise) ||
                (TaxCodeMapping == CaltaNiaUtility.LANRERIATaxMappingBasedOn.CityWiseState) ||
                (TaxCodeMapping == CaltaNiaUtility.LANRERIATaxMappingBasedOn.Branch) ||
                (TaxCodeMapping == CaltaNiaUtility.LANRERIATaxMappingBasedOn.Division) ||
                (TaxCodeMapping == CaltaNiaUtility.LANRERIATaxMappingBasedOn.Godown))
            {
                if (ItemID == Guid.Empty)
                    return null;
            }

            // Picks the ID the tax mapping is keyed on; a missing required ID returns null before
            // any query.
            switch (TaxCodeMapping)
            {
                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.Branch:
                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.CityWiseBranch:
                    // Both Branch and CityWiseBranch key on the branch itself.
                    if (BranchID == Guid.Empty)
                        return null;
                    MappedWithID = BranchID;
                    break;

                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.Party:
                    if (PartyID == Guid.Empty)
                        return null;
                    MappedWithID = PartyID;
                    break;

                // SubParty mapping still needs a party; it keys on the sub-party when one is given
                // and falls back to the party otherwise.
                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.SubParty:
                    if (PartyID == Guid.Empty)
                        return null;

                    if (SubPartyID != Guid.Empty)
                        MappedWithID = SubPartyID;
                    else
                        MappedWithID = PartyID;
                    break;

                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.CityWiseState:
                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.CityWiseCountryState:
                    if (BranchID == Guid.Empty)
                        return null;
                    // State-based mappings key on the branch's StateID, read from the
                    // BranchGodownProperty table by matching the branch ID in its ID column.
                    MappedWithID = CaltaNiaUtility.LANRERIAConvert.ToGuid(CaltaNiaUtility.LANRERIAApplicationMethod.GetColumnValue(InfoCluster.BranchGodownProperty, "ID", BranchID.ToString(), "StateID", ""));
                    break;

                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.Division:
                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.CityWiseDivision:
                    // Division mappings need a division ID and key on it directly.
                    if (DivisionID == Guid.Empty)
                        return null;
                    MappedWithID = DivisionID;
                    break;

                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.Godown:
                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.CityWiseGodown:
                    // Godown mappings need a godown ID and key on it directly.
                    if (GodownID == Guid.Empty)
                        return null;
                    MappedWithID = GodownID;
                    break;

                case CaltaNiaUtility.LANRERIATaxMappingBasedOn.ItemWise:
                    // Item-wise mapping keys on the item alone, with no mapped ID.
                    MappedWithID = Guid.Empty;
                    break;

                // Any other mapping basis leaves MappedWithID empty, so only the item can drive
                // the lookup.
                default: break;
            }

            // At least one of mapped ID and item must be set. Example: Party mapping with no item
            // but a party continues with MappedWithID equal to the party.
            if (MappedWithID == Guid.Empty && ItemID == Guid.Empty)
                return null;

            // Six query parameters in this order; OnlineStateID is not sent, yet it is part of the
            // cache key, so each online state keeps its own copy of the same row.
            value = new object[] { ItemID, MappedWithID, TaxCaseID, BranchID, PartyID, SubPartyID };
            String key = ItemID + "|" + MappedWithID + "|" + TaxCaseID + "|" + BranchID + "|" + PartyID + "|" + SubPartyID + "|" + OnlineStateID;
            DataRow dr = null;
            // First sight of a key queries the database; later calls with equal arguments reuse
            // the cached row or cached null.
            if (!dicGetTaxCode.ContainsKey(key))
            {
                DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.GetTaxCodeNew, InfoCluster.CompanyInfo.Basic.DBName, value);

                if (CaltaNiaUtility.LANRERIAValidateData.IsNotValidDataSet(ds))
                {
                    // When a SubParty mapping keyed on a sub-party finds nothing, the lookup is
                    // retried keyed on the party instead.
                    if (TaxCodeMapping == CaltaNiaUtility.LANRERIATaxMappingBasedOn.SubParty && SubPartyID != Guid.Empty)
                    {
                        // Index 1 is the MappedWithID slot, so only the mapping key changes for
                        // the retry.
                        value[1] = PartyID;
                        // The rebuilt key has the same parts as the first, so the retry's row, or
                        // its null, is cached under the original arguments and later calls skip
                        // both queries.
                        key = ItemID + "|" + MappedWithID + "|" + TaxCaseID + "|" + BranchID + "|" + PartyID + "|" + SubPartyID + "|" + OnlineStateID;
                        ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.GetTaxCodeNew, InfoCluster.CompanyInfo.Basic.DBName, value);

                        if (CaltaNiaUtility.LANRERIAValidateData.IsNotValidDataSet(ds))
                        {
                            // Both attempts found nothing, so the miss is cached as null.
                            dicGetTaxCode.Add(key, null);
                            return null;
                        }
                    }
                    else
                    {
                        // A miss for any other mapping basis is cached as null straight away, with
                        // no retry.
                        dicGetTaxCode.Add(key, null);
                        return null;
                    }
                }

                // The first row of either the first query or the retry is cached and used below.
                dr = ds.Tables[0].Rows[0];
                dicGetTaxCode.Add(key, dr);
            }
            else
            {
                dr = dicGetTaxCode[key];
            }
            // A cached miss from an earlier call returns null.
            if (dr == null)
                return null;

            taxCode = new CaltaNiaUtility.LANRERIALedger();

            // POS sales pick only between the plain VAT and the VAT-with-form codes, by the row's
            // RebatForm value; the states and countries are not compared.
            if (entryType == CaltaNiaUtility.LANRERIAMenuMaster.MemoSales || entryType == CaltaNiaUtility.LANRERIAMenuMaster.POSSalesWeb)
            {
                if (CaltaNiaUtility.LANRERIAConvert.ToInt32(dr["RebatForm"]) == 0)
                    taxCode.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIDVat"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeNameVat"]));
                else
                    taxCode.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIDVatWithForm"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeNameVatWithForm"]));
            }
            else
            {

                // Party country and state from the row; if the party's SubParty column reads 1,
                // the sub-party's country and state from the row are used instead.
                Guid PartyCountry = CaltaNiaUtility.LANRERIAConvert.ToGuid(dr["PartyCountry"]);
                Guid PartyState = CaltaNiaUtility.LANRERIAConvert.ToGuid(dr["PartyState"]);
                // This party lookup runs on every non-POS call, after the cache check, so it is
                // not covered by the tax code cache.
                if (CaltaNiaUtility.LANRERIAConvert.ToInt32(FCADataSetUtility.GetColumnValueParty(PartyID, "SubParty", InfoCluster, m_iUtilityDataAccess)) == 1)
                {
                    PartyCountry = CaltaNiaUtility.LANRERIAConvert.ToGuid(dr["SubPartyCountry"]);
                    PartyState = CaltaNiaUtility.LANRERIAConvert.ToGuid(dr["SubPartyState"]);
                }

                // A given online state overrides the party state only; the country stays as read.
                if (OnlineStateID != Guid.Empty)
                    PartyState = OnlineStateID;

                // The checks run in this order and the first match wins: Party or SubParty mapping
                // takes the plain VAT code; a RAJ firm picks IBT local or central by state;
                // different known countries take import/export; same state or VATFormRequired
                // takes VAT; everything else takes CST.
                if (TaxCodeMapping == CaltaNiaUtility.LANRERIATaxMappingBasedOn.Party || TaxCodeMapping == CaltaNiaUtility.LANRERIATaxMappingBasedOn.SubParty)
                {
                    // Party-based mappings always take the plain VAT code, without looking at
                    // RebatForm, state or country.
                    taxCode.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIDVat"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeNameVat"]));
                }
                else if (CaltaNiaUtility.LANRERIAConvert.ToInt32(dr["FirmType"]) == CaltaNiaUtility.FCAFirmType.RAJ.GetHashCode())
                {
                    // For a RAJ firm, equal branch and party states give the IBT local code,
                    // different states the IBT central code; the country check is not reached.
                    if (CaltaNiaUtility.LANRERIAConvert.ToGuid(dr["BranchState"]) == PartyState)
                    {
                        // Branch and party in the same state take the IBT local code.
                        taxCode.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIBTLocalID"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIBTLocalName"]));
                    }
                    else
                    {
                        // Branch and party in different states take the IBT central code.
                        taxCode.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIBTCentralID"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIBTCentralName"]));
                    }
                }
                else if (PartyCountry != Guid.Empty && CaltaNiaUtility.LANRERIAConvert.ToGuid(dr["BranchCountry"]) != Guid.Empty && CaltaNiaUtility.LANRERIAConvert.ToGuid(dr["BranchCountry"]) != PartyCountry)
                {
                    // Only when both countries are known and differ; an empty party or branch
                    // country skips this and falls to the state comparison.
                    taxCode.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeImportExportID"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeImportExportName"]));
                }
                else if (CaltaNiaUtility.LANRERIAConvert.ToGuid(dr["BranchState"]) == PartyState || VATFormRequired)
                {
                    // Same state, or a caller forcing VATFormRequired, gives VAT; RebatForm 0
                    // picks the plain code, any other value the with-form code.
                    if (CaltaNiaUtility.LANRERIAConvert.ToInt32(dr["RebatForm"]) == 0)
                        taxCode.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIDVat"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeNameVat"]));
                    else
                        taxCode.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIDVatWithForm"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeNameVatWithForm"]));
                }
                else
                {
                    // Different state inside the same country gives CST. Example: non-RAJ firm,
                    // equal countries, different states, VATFormRequired false, RebatForm 1 gives
                    // the CST-with-form code.
                    if (CaltaNiaUtility.LANRERIAConvert.ToInt32(dr["RebatForm"]) == 0)
                        taxCode.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIDCST"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeNameCST"]));
                    else
                        taxCode.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeIDCSTWithForm"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["TaxCodeNameCSTWithForm"]));
                }

            }

            // By here the ledger was filled by exactly one branch above.
            return taxCode;
        }

        /// <summary>
        /// Get Ledger Balance
        /// </summary>
        /// <param name="BalanceType">Balance Type</param>
        /// <param name="ID">ID</param>
        /// <param name="BranchIDs">Branch IDs</param>
        /// <param name="DivisionIDs">Division IDs</param>
        /// <param name="VDate">VDate</param>
        /// <param name="VoucherID">VoucherID</param>
        /// <param name="LedgerIDs">LedgerIDs</param>
        /// <param name="DisplayMode">DisplayMode</param>
        /// <param name="criteria">criteria</param>
        /// <param name="PartyARAPGLOnly">PartyARAPGLOnly</param>
        /// <returns></returns>
        public double GetLedgerBalance(CaltaNiaUtility.GetBalanceType BalanceType, Guid ID, String BranchIDs, String DivisionIDs, DateTime VDate, Guid VoucherID, String LedgerIDs = "", CaltaNiaUtility.BalanceDisplayMode DisplayMode = CaltaNiaUtility.BalanceDisplayMode.None, string criteria = "", bool PartyARAPGLOnly = false)
        {
            // Wraps the one ID in a list and delegates, so both overloads build the same query and
            // the same status-bar message.
            List<Guid> lstid = new List<Guid>();
            lstid.Add(ID);

            Dictionary<Guid, double> balance = GetLedgerBalance(BalanceType, lstid, BranchIDs, DivisionIDs, VDate, VoucherID, LedgerIDs, DisplayMode, criteria, PartyARAPGLOnly);

            // Returns 0 when the list overload gave null (for example an empty ID), an empty
            // dictionary, or no entry for this ID.
            if (balance == null || balance.Count <= 0 || !balance.ContainsKey(ID))
                return 0;

            return balance[ID];

        }

        /// <summary>
        /// Get Ledger Balance
        /// </summary>
        /// <param name="BalanceType">Balance Type</param>
        /// <param name="IDList">ID List</param>
        /// <param name="BranchIDs">Branch IDs</param>
        /// <param name="DivisionIDs">Division IDs</param>
        /// <param name="VDate">VDate</param>
        /// <param name="VoucherID">VoucherID</param>
        /// <param name="LedgerIDs">LedgerIDs</param>
        /// <param name="DisplayMode">Display Mode</param>
        /// <param name="criteria">criteria</param>
        /// <param name="PartyARAPGLOnly">PartyARAPGLOnly</param>
        /// <returns></returns>
        public Dictionary<Guid, double> GetLedgerBalance(CaltaNiaUtility.GetBalanceType BalanceType, List<Guid> IDList, String BranchIDs, String DivisionIDs, DateTime VDate, Guid VoucherID, String LedgerIDs = "", CaltaNiaUtility.BalanceDisplayMode DisplayMode = CaltaNiaUtility.BalanceDisplayMode.None, string criteria = "", bool PartyARAPGLOnly = false)
        {
            // Header mode clears the status-bar element before any input check, so even a call
            // that returns null wipes the previous balance text.
            if (DisplayMode == CaltaNiaUtility.BalanceDisplayMode.Header)
            {
                m_iUtilityDataAccess.StatusBarMessage(CaltaNiaUtility.LANRERIAStatusBarElement.User1, "");
            }

            // A null or empty ID list returns null without a query.
            if (IDList == null || IDList.Count <= 0)
                return null;

            // Filter text grows from the caller's criteria; every fragment added here begins with
            // " And", so the result is one chain of AND conditions.
            string criteria1 = criteria;
            string queryFilter = string.Empty;

            // BranchIDs and DivisionIDs go inside IN (...) verbatim, so they must already be
            // quoted, comma-separated lists.
            if (!String.IsNullOrWhiteSpace(BranchIDs))
                criteria1 += " And BranchID IN (" + BranchIDs + ") ";

            if (!String.IsNullOrWhiteSpace(DivisionIDs))
                criteria1 += " And DivisionID IN (" + DivisionIDs + ") ";


            // Rows dated on or before VDate count, so the balance includes the as-on day; the date
            // goes in as text through the LANRERIA_QUERY_FORMATDATE token.
            criteria1 += " And VDate <= LANRERIA_QUERY_FORMATDATE(" + CaltaNiaUtility.LANRERIAConvert.ToDateString(VDate) + ") ";

            // When a voucher ID is given, that voucher's own rows are left out of the balance.
            if (VoucherID != Guid.Empty)
                criteria1 += " And VID <> '" + VoucherID + "'";

            StringBuilder sb = new StringBuilder(string.Empty);

            // Builds a quoted, comma-joined ID list, skipping empty GUIDs. Example: IDs A, empty
            // and B give "'A','B',", and the trailing comma is cut below.
            foreach (Guid s in IDList)
            {
                if (s != Guid.Empty)
                    sb.Append("'" + s.ToString() + "'" + ",");
            }
            string idStr = sb.ToString();

            // Reached when every ID was empty, so no ID filter can be built.
            if (String.IsNullOrWhiteSpace(idStr))
                return null;

            // Cuts the trailing comma left by the loop.
            idStr = idStr.Remove(idStr.Length - 1);

            // Each balance type sets the filter column and the column the result is keyed on; a
            // type without a case adds no ID filter and leaves queryFilter empty.
            switch (BalanceType)
            {
                case CaltaNiaUtility.GetBalanceType.Group:
                    // Group balance uses only IDList[0]. The CTE starts from groups whose parent
                    // is that group, and its recursive part adds the IDs of ledgers whose
                    // GLGroupID is already in the set; GLID must fall in that set.
                    criteria1 += " And GLID IN (With LedgerGroup (ID) As (" +
                                   "SELECT a.ID FROM MstLedgerGroup a LEFT OUTER JOIN MstLedgerGroup AS Parent ON a.ParentID = Parent.ID where Parent.ID = '" + IDList[0] + "' " +
                                   "Union All " +
                                   " (SELECT  a.ID " +
                                   " FROM MstLedger AS a INNER JOIN MstLedgerGroup AS b ON a.GLGroupID = b.ID INNER JOIN LedgerGroup AS c ON a.GLGroupID = c.ID))" +
                                   "Select * from LedgerGroup) ";
                    // "0" is sent where the key column name goes; the group result is read only
                    // from the first row's Amount below, not keyed by column.
                    queryFilter = "0";
                    break;

                case CaltaNiaUtility.GetBalanceType.ClosingBalance:
                case CaltaNiaUtility.GetBalanceType.GL:
                case CaltaNiaUtility.GetBalanceType.Ledger:
                    // GL, ledger and closing balances filter and key on GLID.
                    criteria1 += " And GLID IN (" + idStr + ")";
                    queryFilter = "GLID";
                    break;

                case CaltaNiaUtility.GetBalanceType.SL:
                case CaltaNiaUtility.GetBalanceType.SubLedger:
                    // Sub-ledger balances filter and key on SLID.
                    criteria1 += " And SLID IN (" + idStr + ")";
                    queryFilter = "SLID";
                    break;

                case CaltaNiaUtility.GetBalanceType.Party:
                case CaltaNiaUtility.GetBalanceType.PartyOS:
                case CaltaNiaUtility.GetBalanceType.AllBalancesIncludingAll_ALL:
                case CaltaNiaUtility.GetBalanceType.SupplierBalance:
                    // Party balances filter and key on PartyID and also restrict which GL rows
                    // count.
                    criteria1 += " And PartyID IN (" + idStr + ")";
                    queryFilter = "PartyID";

                    if (PartyARAPGLOnly)
                    {
                        // Only rows posted to the party's own GL from MstBusinessPartner count,
                        // matched per row through EtTransactionMaster.PartyID.
                        criteria1 += " And GLID = (Select GLID From MstBusinessPartner Where ID = EtTransactionMaster.PartyID) ";
                    }
                    else
                    {
                        // Otherwise a caller's LedgerIDs list wins; without it the party's GL is
                        // used plus the transporter freight and check default ledgers that hold
                        // valid GUIDs.
                        if (!String.IsNullOrWhiteSpace(LedgerIDs))
                            criteria1 += " And GLID IN (" + LedgerIDs + ")";
                        else
                        {
                            criteria1 += " And GLID IN (Select GLID From MstBusinessPartner Where ID = EtTransactionMaster.PartyID ";

                            if (CaltaNiaUtility.LANRERIAValidateData.IsValidGUID(InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.LANRERIADefaultLedger.TransporterFreight].Ledger.id))
                                criteria1 += " UNION ALL Select '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.LANRERIADefaultLedger.TransporterFreight].Ledger.id + "' ";

                            if (CaltaNiaUtility.LANRERIAValidateData.IsValidGUID(InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.LANRERIADefaultLedger.TransporterCheck].Ledger.id))
                                criteria1 += " UNION ALL Select '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.LANRERIADefaultLedger.TransporterCheck].Ledger.id + "'";

                            // Closes the IN list opened above, whichever defaults were added.
                            criteria1 += ") ";
                        }
                    }
                    break;

                case CaltaNiaUtility.GetBalanceType.SubParty:
                case CaltaNiaUtility.GetBalanceType.SubPartyOS:
                    // Sub-party balances filter and key on SubPartyID.
                    criteria1 += " And SubPartyID IN (" + idStr + ")";
                    queryFilter = "SubPartyID";
                    break;
            }

            // Sends the whole filter text and the key column name to the GetBalanceDetails query.
            DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.GetBalanceDetails, InfoCluster.CompanyInfo.Basic.DBName, new object[] { criteria1, queryFilter });

            Dictionary<Guid, double> balanceArray = new Dictionary<Guid, double>();

            if (CaltaNiaUtility.LANRERIAValidateData.IsNotValidDataSet(ds))
            {
                // No rows gives a single zero balance for the first ID, even when several IDs were
                // asked for.
                balanceArray.Add(IDList[0], 0);
            }
            else
            {
                if (BalanceType == CaltaNiaUtility.GetBalanceType.Group)
                {
                    // Group balance is one total, taken from the first row and stored under the
                    // group ID.
                    balanceArray.Add(IDList[0], CaltaNiaUtility.LANRERIAConvert.ToDouble(ds.Tables[0].Rows[0]["Amount"]));
                }
                else
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // One entry per returned row, keyed by the queryFilter column; IDs with no
                        // rows are left out, and a repeated ID in the result would make Add throw.
                        balanceArray.Add(CaltaNiaUtility.LANRERIAConvert.ToGuid(row[queryFilter]), CaltaNiaUtility.LANRERIAConvert.ToDouble(row["Amount"]));
                    }
                }
            }

            // Text is built only when a display mode is asked for and exactly one balance came
            // back; it formats the balance stored under the first ID.
            if (DisplayMode != CaltaNiaUtility.BalanceDisplayMode.None && balanceArray.Count == 1)
            {
                // The label starts with the balance type's enum name, for example "Party Balance:
                // ".
                string msg = BalanceType.ToString() + " Balance: ";

                switch (InfoCluster.CompanyDivisionSetup.General.BalanceDisplayType)
                {
                    case CaltaNiaUtility.LANRERIABalanceFigure.Minus_Debit_Credit:
                        // Negative balances show as the formatted absolute value in parentheses.
                        // Example: -1500 shows as the formatted 1500 inside brackets; 1500 shows
                        // without them.
                        if (balanceArray[IDList[0]] < 0)
                            msg += "(" + CaltaNiaUtility.LANRERIAConvert.ToCurrencyFormat(Math.Abs(balanceArray[IDList[0]]).ToString(), InfoCluster.CurrencyNumberInfo, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID) + ")";
                        else
                            msg += CaltaNiaUtility.LANRERIAConvert.ToCurrencyFormat(Math.Abs(balanceArray[IDList[0]]).ToString(), InfoCluster.CurrencyNumberInfo, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID);
                        break;

                    case CaltaNiaUtility.LANRERIABalanceFigure.Minus:
                        // The signed value is formatted as is, so a negative balance keeps its
                        // minus sign.
                        msg += CaltaNiaUtility.LANRERIAConvert.ToCurrencyFormat(CaltaNiaUtility.LANRERIAConvert.ToString(balanceArray[IDList[0]]), InfoCluster.CurrencyNumberInfo, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID);
                        break;

                    case CaltaNiaUtility.LANRERIABalanceFigure.Dr_Cr:
                        // Negative balances get " Cr." and zero or positive ones " Dr.", both as
                        // absolute values. Example: 0 shows as the formatted 0 followed by " Dr.".
                        if (balanceArray[IDList[0]] < 0)
                            msg += CaltaNiaUtility.LANRERIAConvert.ToCurrencyFormat(Math.Abs(balanceArray[IDList[0]]).ToString(), InfoCluster.CurrencyNumberInfo, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID) + " Cr.";
                        else
                            msg += CaltaNiaUtility.LANRERIAConvert.ToCurrencyFormat(Math.Abs(balanceArray[IDList[0]]).ToString(), InfoCluster.CurrencyNumberInfo, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID) + " Dr.";
                        break;

                    // Other display types leave only the label.
                    default: break;
                }

                // Header writes to the status bar, MessageBox shows a dialog; any other non-None
                // mode builds the text and shows nothing.
                if (DisplayMode == CaltaNiaUtility.BalanceDisplayMode.Header)
                {
                    m_iUtilityDataAccess.StatusBarMessage(CaltaNiaUtility.LANRERIAStatusBarElement.User1, msg);
                }
                else if (DisplayMode == CaltaNiaUtility.BalanceDisplayMode.MessageBox)
                {
                    m_iUtilityDataAccess.ShowMessageBox(msg, "");
                }
            }

            // Returned to the caller; the single-ID overload reads its own ID from it.
            return balanceArray;

        }

        /// <summary>
        /// Get Item Balance
        /// </summary>
        /// <param name="ItemID">ItemID</param>
        /// <param name="AsOnDate">AsOnDate</param>
        /// <param name="VoucherID">Voucher ID</param>
        /// <param name="BranchIDs">Branch IDs</param>
        /// <param name="DivisionIDs">Division IDs</param>
        /// <param name="GodownIDs">Godown IDs</param>
        /// <param name="PartyIDs">Party IDs</param>
        /// <param name="SubItemIDs">Sub Items IDs</param>
        /// <param name="UPCIDs">UPC IDs</param>
        /// <param name="arrSubDetailAttributeIDs">Sub Details Attribute IDs</param>
        /// <returns>FCAItemBalanceQuantityType</returns>
        public FCAItemBalanceQuantityType GetItemBalance(Guid ItemID, DateTime AsOnDate, Guid VoucherID, String BranchIDs = "", String DivisionIDs = "", String GodownIDs = "", String PartyIDs = "", String SubItemIDs = "", String UPCIDs = "", Guid[] arrSubDetailAttributeIDs = null)
        {
            // An invalid item or an unset date returns null, not a zero balance object.
            if (!CaltaNiaUtility.LANRERIAValidateData.IsValidGUID(ItemID) || AsOnDate == CaltaNiaUtility.LANRERIAConvert.DBMinimumDate)
                return null;

            String OnlyFinancial = String.Empty;
            StringBuilder sb = new StringBuilder(String.Empty);
            FCAItemBalanceQuantityType StockBalance = new FCAItemBalanceQuantityType();
            // Quantities start at zero so a query with no rows still returns a usable object.
            StockBalance.ItemGrandPackQty = 0;
            StockBalance.ItemPackQty = 0;
            StockBalance.ItemStockQty = 0;

            // Each ID list is added only if text remains after removing empty GUIDs and quotes; a
            // list holding just the empty GUID in quotes is skipped, while a mixed list goes in
            // unchanged.
            if (!String.IsNullOrWhiteSpace(BranchIDs.Replace(Guid.Empty.ToString(), "").Replace("'", "")))
                sb.Append(" And ST.BranchID IN (" + BranchIDs + ")");

            if (!String.IsNullOrWhiteSpace(DivisionIDs.Replace(Guid.Empty.ToString(), "").Replace("'", "")))
                sb.Append(" And ST.DivisionID IN (" + DivisionIDs + ")");

            if (!String.IsNullOrWhiteSpace(GodownIDs.Replace(Guid.Empty.ToString(), "").Replace("'", "")))
                sb.Append(" And ST.GodownID IN (" + GodownIDs + ")");

            if (!String.IsNullOrWhiteSpace(PartyIDs.Replace(Guid.Empty.ToString(), "").Replace("'", "")))
                sb.Append(" And ST.PartyID IN (" + PartyIDs + ")");

            if (!String.IsNullOrWhiteSpace(SubItemIDs.Replace(Guid.Empty.ToString(), "").Replace("'", "")))
                sb.Append(" And ST.SubItemID IN (" + SubItemIDs + ")");

            if (!String.IsNullOrWhiteSpace(UPCIDs.Replace(Guid.Empty.ToString(), "").Replace("'", "")))
                sb.Append(" And ST.UPCID IN (" + UPCIDs + ")");

            // Attribute IDs are positional: array index 0 filters column SubDetAttribID1, index 1
            // SubDetAttribID2, and so on.
            if (arrSubDetailAttributeIDs != null)
            {
                int i = 1;
                foreach (Guid c in arrSubDetailAttributeIDs)
                {
                    Object x = c;
                    // Invalid GUIDs add no filter but still advance the counter, so each position
                    // keeps its column. Example: [empty, X] adds only "SubDetAttribID2 IN ('X')".
                    if (CaltaNiaUtility.LANRERIAValidateData.IsValidGUID(x))
                        sb.Append(" And ST.SubDetAttribID" + CaltaNiaUtility.LANRERIAConvert.ToString(i) + " IN ('" + x + "')");
                    i++;
                }
            }

            // Despite the name, this holds every filter built above and is sent as the query's
            // fourth parameter.
            OnlyFinancial = sb.ToString();

            // Parameters in order: item, voucher, as-on date, filter text.
            DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.GetStockBalance, InfoCluster.CompanyInfo.Basic.DBName, new object[] { ItemID, VoucherID, AsOnDate, OnlyFinancial });

            if (!CaltaNiaUtility.LANRERIAValidateData.IsNotValidDataSet(ds))
            {
                // Grand-pack, pack and stock quantities are read from the first row's GPQty,
                // PackQty and StockQty columns.
                StockBalance.ItemGrandPackQty = CaltaNiaUtility.LANRERIAConvert.ToDouble(ds.Tables[0].Rows[0]["GPQty"]);
                StockBalance.ItemPackQty = CaltaNiaUtility.LANRERIAConvert.ToDouble(ds.Tables[0].Rows[0]["PackQty"]);
                StockBalance.ItemStockQty = CaltaNiaUtility.LANRERIAConvert.ToDouble(ds.Tables[0].Rows[0]["StockQty"]);
            }
            return StockBalance;
        }

        /// <summary>
        /// Check Whether Tax is InclusiveInRate or Not
        /// </summary>
        /// <param name="EntryMode">Entry Mode</param>
        /// <returns>True or False</returns>
        public bool IsTaxInclusive(CaltaNiaUtility.LANRERIAMenuMaster EntryMode)
        {
            // The billing setup for the entry's document type decides; no setup or no Tax entry
            // means not inclusive.
            Dictionary<CaltaNiaUtility.LANRERIAMiscCharges, FCABillingSetupRow> BillingSetup = SetApplicableBillingSetupAsperMode(EntryMode);

            if (BillingSetup == null || BillingSetup.Count <= 0 || !BillingSetup.ContainsKey(CaltaNiaUtility.LANRERIAMiscCharges.Tax))
                return false;

            return BillingSetup[CaltaNiaUtility.LANRERIAMiscCharges.Tax].InclusiveInRate;
        }

        /// <summary>
        /// set Applicable Billing Setup As per Mode
        /// </summary>
        /// <param name="EntryMode">Entry Mode</param>
        /// <returns>Returns Dictionary<FCAMiscCharges, FCABillingSetupRow></returns>
        public Dictionary<CaltaNiaUtility.LANRERIAMiscCharges, FCABillingSetupRow> SetApplicableBillingSetupAsperMode(CaltaNiaUtility.LANRERIAMenuMaster EntryMode)
        {
            // Maps the entry type to a billing document type; types with no case here get the
            // sales setup.
            switch (CaltaNiaUtility.LANRERIAConvert.GetBillingSetupDocumentType(EntryMode))
            {
                case CaltaNiaUtility.LANRERIABillSetupDocumentType.Sales:
                    return InfoCluster.CompanyBillingSetup.Sales;
                case CaltaNiaUtility.LANRERIABillSetupDocumentType.Purchase:
                    return InfoCluster.CompanyBillingSetup.Purchase;
                case CaltaNiaUtility.LANRERIABillSetupDocumentType.ServiceIn:
                    return InfoCluster.CompanyBillingSetup.ServiceIn;
                case CaltaNiaUtility.LANRERIABillSetupDocumentType.ServiceOut:
                    return InfoCluster.CompanyBillingSetup.ServiceOut;
                case CaltaNiaUtility.LANRERIABillSetupDocumentType.POSSales:
                    return InfoCluster.CompanyBillingSetup.POSSales;
                case CaltaNiaUtility.LANRERIABillSetupDocumentType.Transporter:
                    return InfoCluster.CompanyBillingSetup.Transporter;
            }
            return InfoCluster.CompanyBillingSetup.Sales;
        }

        /// <summary>
        /// Get Default Ledger
        /// </summary>
        /// <param name="postingBasedOn">Posting Based On</param>
        /// <param name="DivisionID">Division ID</param>
        /// <param name="BranchID">Branch ID</param>
        /// <param name="WarehouseID">Warehouse ID</param>
        /// <param name="TaxCodeID">Tax Code ID</param>
        /// <param name="ItemID">Item ID</param>
        /// <param name="GSTType">GST Type</param>
        /// <param name="defaultLedger">Default Ledger</param>
        /// <param name="IsReturnCase">IsReturnCase</param>
        /// <returns>FCALedger</returns>
        public CaltaNiaUtility.LANRERIALedger GetDefaultLedger(CaltaNiaUtility.LANRERIALedgerMappingBasedOn postingBasedOn, Guid DivisionID, Guid BranchID, Guid WarehouseID, Guid TaxCodeID, Guid ItemID, int GSTType, CaltaNiaUtility.LANRERIADefaultLedger defaultLedger, bool IsReturnCase)
        {
            // When today's server date is in GST, export sales and import purchases take the GST
            // export or import default accounts, before the posting basis is looked at.
            if (IsGSTCase(InfoCluster.CompanyDivisionSetup.General.ServerCurrentDate))
            {
                if ((defaultLedger == CaltaNiaUtility.LANRERIADefaultLedger.Sales && GSTType == CaltaNiaUtility.SalesGSTType.Export.GetHashCode()) ||
                    (defaultLedger == CaltaNiaUtility.LANRERIADefaultLedger.Purchase && GSTType == CaltaNiaUtility.PurchaseGSTType.Import.GetHashCode()))
                {
                    if (defaultLedger == CaltaNiaUtility.LANRERIADefaultLedger.Sales)
                        return InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.LANRERIADefaultLedger.ExportLedgerForGST];
                    else
                        return InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.LANRERIADefaultLedger.ImportLedgerForGST];

                }
            }

            // The item row is fetched for every call, but only the item sales master and item
            // group cases read it, and they null-check it first.
            DataRow itemdr = FCADataSetUtility.GetItemInfo(ItemID, InfoCluster);

            switch (postingBasedOn)
            {
                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.CompanyWise:
                    // Company-wise posting returns the company default account for the ledger
                    // kind, with no mapping table lookup.
                    return InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[defaultLedger];

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.BranchWise:
                    // Branch, division, tax code and warehouse bases need their own ID; it is
                    // passed as the map master with no item.
                    if (BranchID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(Guid.Empty, BranchID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.DivisionWise:
                    if (DivisionID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(Guid.Empty, DivisionID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.TaxCode:
                    if (TaxCodeID == Guid.Empty)
                        return null;

                    return GetPostingLedger(Guid.Empty, TaxCodeID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.WarehouseWise:
                    if (WarehouseID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(Guid.Empty, WarehouseID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.CityWise:
                    // City-wise posting keys on the branch's StateID from BranchGodownProperty and
                    // returns null when no state comes back.
                    Guid StateID = CaltaNiaUtility.LANRERIAConvert.ToGuid(CaltaNiaUtility.LANRERIAApplicationMethod.GetColumnValue(InfoCluster.BranchGodownProperty, "ID", BranchID.ToString(), "StateID", ""));
                    if (StateID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(Guid.Empty, StateID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.BranchItemWise:
                    // Item-and-master bases need both IDs, and the mapping row must match both.
                    if (BranchID == Guid.Empty || ItemID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(ItemID, BranchID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.DivisionItemWise:
                    if (DivisionID == Guid.Empty || ItemID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(ItemID, DivisionID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.WarehouseItemWise:
                    if (WarehouseID == Guid.Empty || ItemID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(ItemID, WarehouseID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.ItemWise:
                    // Item-wise posting sends an empty map master, so only rows with no master
                    // match for the item.
                    if (ItemID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(ItemID, (Guid.Empty), defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.ItemSalesMaster:
                    // The item sales master reads sales GL and SL straight from the item row and
                    // ignores IsReturnCase.
                    if (ItemID == Guid.Empty || itemdr == null)
                        return null;

                    CaltaNiaUtility.LANRERIALedger salesledger = new CaltaNiaUtility.LANRERIALedger();

                    salesledger.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(itemdr["SalesGLID"]),
                        CaltaNiaUtility.LANRERIAConvert.ToString(itemdr["SalesGLName"]));

                    salesledger.Party_SubLedger.SetValue(
                        CaltaNiaUtility.LANRERIAConvert.ToString(itemdr["SalesSLID"]),
                        CaltaNiaUtility.LANRERIAConvert.ToString(itemdr["SalesSLName"]));

                    return salesledger;

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.ItemGroup:
                    // Item-group bases pass the item's GroupID in the item slot of
                    // GetPostingLedger and need a non-empty group.
                    if (ItemID == Guid.Empty || itemdr == null || CaltaNiaUtility.LANRERIAConvert.ToGuid(itemdr["GroupID"]) == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(CaltaNiaUtility.LANRERIAConvert.ToGuid(itemdr["GroupID"]), (Guid.Empty), defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.ItemGroupWarehouseWise:
                    if (WarehouseID == Guid.Empty || ItemID == Guid.Empty || itemdr == null || CaltaNiaUtility.LANRERIAConvert.ToGuid(itemdr["GroupID"]) == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(CaltaNiaUtility.LANRERIAConvert.ToGuid(itemdr["GroupID"]), WarehouseID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.ItemGroupBranchWise:
                    if (BranchID == Guid.Empty || ItemID == Guid.Empty || itemdr == null || CaltaNiaUtility.LANRERIAConvert.ToGuid(itemdr["GroupID"]) == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(CaltaNiaUtility.LANRERIAConvert.ToGuid(itemdr["GroupID"]), BranchID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.ItemGroupDivisionWise:
                    if (DivisionID == Guid.Empty || ItemID == Guid.Empty || itemdr == null || CaltaNiaUtility.LANRERIAConvert.ToGuid(itemdr["GroupID"]) == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(CaltaNiaUtility.LANRERIAConvert.ToGuid(itemdr["GroupID"]), DivisionID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.LANRERIALedgerMappingBasedOn.None:
                    // None and any unlisted basis give no ledger.
                    return null;

                default:
                    return null;
            }

        }

        /// <summary>
        /// IsReturn Case
        /// </summary>
        /// <param name="entryType">EntryType</param>
        /// <returns>True or False</returns>
        public bool IsReturnCase(CaltaNiaUtility.LANRERIAMenuMaster entryType)
        {
            // Only purchase returns and sales return credit notes count as returns;
            // GetPostingLedger then reads the return columns.
            if (entryType == CaltaNiaUtility.LANRERIAMenuMaster.PurchaseReturn || entryType == CaltaNiaUtility.LANRERIAMenuMaster.SalesReturnCreditNote)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get Default Ledger
        /// </summary>
        /// <param name="MenuItemTag">Item Tag</param>
        /// <param name="DivisionID">DivisionID</param>
        /// <param name="BranchID">BranchID</param>
        /// <param name="WarehouseID">WarehouseID</param>
        /// <param name="TaxCodeID">TaxCodeID</param>
        /// <param name="ItemID">ItemID</param>
        /// <param name="GSTType">GST TYpe</param>
        /// <param name="serviceInOutType">ServiceInOutType</param>
        /// <returns>FCALedger</returns>
        public CaltaNiaUtility.LANRERIALedger GetDefaultLedger(CaltaNiaUtility.LANRERIAItemTag MenuItemTag, Guid DivisionID, Guid BranchID, Guid WarehouseID, Guid TaxCodeID, Guid ItemID, int GSTType, CaltaNiaUtility.LANRERIAServiceInOutType serviceInOutType)
        {
            // Works out the ledger kind and posting basis from the menu tag, then defers to the
            // main overload; the return flag comes from the tag's menu type.
            CaltaNiaUtility.LANRERIADefaultLedger defaultLedger = GetDefaultLedgerMode(MenuItemTag, serviceInOutType);
            CaltaNiaUtility.LANRERIALedgerMappingBasedOn postingBasedOn = GetPostingBasedOn(MenuItemTag);

            return GetDefaultLedger(postingBasedOn, DivisionID, BranchID, WarehouseID, TaxCodeID, ItemID, GSTType, defaultLedger, IsReturnCase(MenuItemTag.MenuButtonType));
        }

        /// <summary>
        /// Get Default Ledger Mode
        /// </summary>
        /// <param name="MenuItemTag">Item Tag</param>
        /// <param name="serviceInOutType">Service In-Out-Type</param>
        /// <returns>FCADefaultLedger</returns>
        public CaltaNiaUtility.LANRERIADefaultLedger GetDefaultLedgerMode(CaltaNiaUtility.LANRERIAItemTag MenuItemTag, CaltaNiaUtility.LANRERIAServiceInOutType serviceInOutType)
        {
            // Maps the menu type to a default ledger kind; GetPostingLedger uses the kind to pick
            // its mapping table.
            switch (MenuItemTag.MenuButtonType)
            {
                case CaltaNiaUtility.LANRERIAMenuMaster.MemoSales:
                    return CaltaNiaUtility.LANRERIADefaultLedger.POSSales;
                case CaltaNiaUtility.LANRERIAMenuMaster.ExportInvoice:
                    return CaltaNiaUtility.LANRERIADefaultLedger.ExportSales;
                case CaltaNiaUtility.LANRERIAMenuMaster.ReceiptCreditNote:
                    return CaltaNiaUtility.LANRERIADefaultLedger.DevenueReceipt;
                case CaltaNiaUtility.LANRERIAMenuMaster.PaymentDebitNote:
                    return CaltaNiaUtility.LANRERIADefaultLedger.ExpensesPayment;
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemOpeningBalance:
                    return CaltaNiaUtility.LANRERIADefaultLedger.LedgerForOpnStock;
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemOpeningBalance_USN:
                    return CaltaNiaUtility.LANRERIADefaultLedger.LedgerForOpnStockUSN;
                case CaltaNiaUtility.LANRERIAMenuMaster.DebitNote:
                    return CaltaNiaUtility.LANRERIADefaultLedger.LedgerForDrCrNotes;
                case CaltaNiaUtility.LANRERIAMenuMaster.MaterialReceipt:
                    return CaltaNiaUtility.LANRERIADefaultLedger.CompanyDefineStock;
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_InWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWeb:
                    return CaltaNiaUtility.LANRERIADefaultLedger.ServicePurchase;
                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList:
                    // Rollover and rollback service types post to company stock; other service
                    // types use service purchase.
                    if (serviceInOutType == CaltaNiaUtility.LANRERIAServiceInOutType.Rollover || serviceInOutType == CaltaNiaUtility.LANRERIAServiceInOutType.Rollback)
                        return CaltaNiaUtility.LANRERIADefaultLedger.CompanyDefineStock;
                    return CaltaNiaUtility.LANRERIADefaultLedger.ServicePurchase;
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWorkWeb:
                    // Same rollover and rollback rule, but the fallback here is service sales.
                    if (serviceInOutType == CaltaNiaUtility.LANRERIAServiceInOutType.Rollover || serviceInOutType == CaltaNiaUtility.LANRERIAServiceInOutType.Rollback)
                        return CaltaNiaUtility.LANRERIADefaultLedger.CompanyDefineStock;
                    return CaltaNiaUtility.LANRERIADefaultLedger.ServiceSales;
                case CaltaNiaUtility.LANRERIAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.CuttingOrder:
                    return CaltaNiaUtility.LANRERIADefaultLedger.ServicePurchase;
                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionInvoice:
                    return CaltaNiaUtility.LANRERIADefaultLedger.ServiceSales;
                case CaltaNiaUtility.LANRERIAMenuMaster.PackagingSlip:
                    return CaltaNiaUtility.LANRERIADefaultLedger.Purchase;

                default:
                    // Unlisted menu types use Purchase only when the tag says purchase; every
                    // other value, including neither, gets Sales.
                    if (MenuItemTag.SaleOrPurchase == CaltaNiaUtility.LANRERIASalePurchaseType.Purchase)
                        return CaltaNiaUtility.LANRERIADefaultLedger.Purchase;
                    else
                        return CaltaNiaUtility.LANRERIADefaultLedger.Sales;
            }
        }

        /// <summary>
        /// Get Tax Code Mapping
        /// </summary>
        /// <param name="entryType">EntryType</param>
        /// <returns>TaxCodeMapping</returns>
        public CaltaNiaUtility.LANRERIATaxMappingBasedOn GetTaxCodeMapping(CaltaNiaUtility.LANRERIAMenuMaster entryType)
        {
            // Maps entry types to the company taxation setup's mapping basis; GetTaxCode and
            // IsItemwiseTax both rely on it.
            switch (entryType)
            {
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.DeliveryChallan:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesInvoiceWholesale:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesInvoiceRetail:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesOrderEntry:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesReturnCreditNote:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesBoundary:
                case CaltaNiaUtility.LANRERIAMenuMaster.ServiceInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.SalesProforma:
                case CaltaNiaUtility.LANRERIAMenuMaster.DispatchTracker:
                case CaltaNiaUtility.LANRERIAMenuMaster.Time_IQ_Attendance:
                case CaltaNiaUtility.LANRERIAMenuMaster.PackingSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.Commission:
                    return InfoCluster.CompanyDivisionSetup.Taxation.SalesTaxCodeMappingBasedOn;

                case CaltaNiaUtility.LANRERIAMenuMaster.PurchaseOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.ImportInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.JobworkInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.PurchaseBill:
                case CaltaNiaUtility.LANRERIAMenuMaster.TransferIn:
                case CaltaNiaUtility.LANRERIAMenuMaster.TransferOut:
                case CaltaNiaUtility.LANRERIAMenuMaster.PurchaseReturn:
                case CaltaNiaUtility.LANRERIAMenuMaster.ServiceReturnInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemCompositionJW:
                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningMachineStatus:
                    return InfoCluster.CompanyDivisionSetup.Taxation.PurchaseTaxCodeMappingBasedOn;

                case CaltaNiaUtility.LANRERIAMenuMaster.PanelInward:
                case CaltaNiaUtility.LANRERIAMenuMaster.DeliveryOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList:
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.PanelStitchingInward:
                case CaltaNiaUtility.LANRERIAMenuMaster.CuttingOrder:
                    return InfoCluster.CompanyDivisionSetup.Taxation.ServiceInTaxCodeMappingBasedOn;

                case CaltaNiaUtility.LANRERIAMenuMaster.ConsumptionTracking:
                case CaltaNiaUtility.LANRERIAMenuMaster.RawPanelWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWorkWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.KanInvoice:
                    return InfoCluster.CompanyDivisionSetup.Taxation.ServiceOutTaxCodeMappingBasedOn;

                case CaltaNiaUtility.LANRERIAMenuMaster.MemoSales:
                case CaltaNiaUtility.LANRERIAMenuMaster.POSSalesWeb:
                    return InfoCluster.CompanyDivisionSetup.Taxation.POSSalesTaxCodeMappingBasedOn;

                // Entry types not listed use the sales mapping basis.
                default:
                    return InfoCluster.CompanyDivisionSetup.Taxation.SalesTaxCodeMappingBasedOn;
            }
        }

        /// <summary>
        /// Get Posting Based On
        /// </summary>
        /// <param name="MenuItemTag">Item Tag</param>
        /// <returns>PostingBasedOn</returns>
        public CaltaNiaUtility.LANRERIALedgerMappingBasedOn GetPostingBasedOn(CaltaNiaUtility.LANRERIAItemTag MenuItemTag)
        {
            // Picks which inventory setup setting gives the posting basis for the main
            // GetDefaultLedger overload.
            switch (MenuItemTag.MenuButtonType)
            {
                case CaltaNiaUtility.LANRERIAMenuMaster.ReceiptCreditNote:
                case CaltaNiaUtility.LANRERIAMenuMaster.PaymentDebitNote:
                case CaltaNiaUtility.LANRERIAMenuMaster.DebitNote:
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemOpeningBalance:
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemOpeningBalance_USN:
                    // Accounting vouchers and opening balances always post company-wise.
                    return CaltaNiaUtility.LANRERIALedgerMappingBasedOn.CompanyWise;
                case CaltaNiaUtility.LANRERIAMenuMaster.JobworkInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList:
                case CaltaNiaUtility.LANRERIAMenuMaster.MaterialIssue:
                case CaltaNiaUtility.LANRERIAMenuMaster.ConsumptionSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWorkWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemCompositionJW:
                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningMachineStatus:
                    // These stock-moving documents follow the inventory GL setting.
                    return InfoCluster.CompanyDivisionSetup.Inventory.InventoryGLSetting;
                case CaltaNiaUtility.LANRERIAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.CuttingOrder:
                    return InfoCluster.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;
                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionInvoice:
                    return InfoCluster.CompanyDivisionSetup.Inventory.ServiceOutwardGLSetting;
                case CaltaNiaUtility.LANRERIAMenuMaster.PackagingSlip:
                    return InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                // Unlisted types follow the purchase setting only when the tag says purchase,
                // otherwise the sales setting.
                default:
                    if (MenuItemTag.SaleOrPurchase == CaltaNiaUtility.LANRERIASalePurchaseType.Purchase)
                        return InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                    else
                        return InfoCluster.CompanyDivisionSetup.Inventory.SalesGLSetting;
            }
        }

        /// <summary>
        /// Get Posting Ledger
        /// </summary>
        /// <param name="itemID">ItemID</param>
        /// <param name="mapMasterID">Map Master ID</param>
        /// <param name="type">Default Ledger Type</param>
        /// <param name="IsReturnCase">IsReturnCase</param>
        /// <returns>FCALedger</returns>
        private CaltaNiaUtility.LANRERIALedger GetPostingLedger(Guid itemID, Guid mapMasterID, CaltaNiaUtility.LANRERIADefaultLedger type, bool IsReturnCase)
        {
            CaltaNiaUtility.LANRERIALedger ledgers = null;

            DataSet mappingds = null;

            // The ledger kind picks the mapping table; kinds without a case leave the table unset,
            // and the validity check below decides.
            switch (type)
            {
                case CaltaNiaUtility.LANRERIADefaultLedger.Sales:
                case CaltaNiaUtility.LANRERIADefaultLedger.POSSales:
                    mappingds = InfoCluster.SalesGLMapping;
                    break;
                case CaltaNiaUtility.LANRERIADefaultLedger.Purchase:
                    mappingds = InfoCluster.PurchaseGLMapping;
                    break;
                case CaltaNiaUtility.LANRERIADefaultLedger.ServicePurchase:
                    mappingds = InfoCluster.ServiceInGLMapping;
                    break;
                case CaltaNiaUtility.LANRERIADefaultLedger.ServiceSales:
                    mappingds = InfoCluster.ServiceOutGLMapping;
                    break;
                case CaltaNiaUtility.LANRERIADefaultLedger.Inventory:
                case CaltaNiaUtility.LANRERIADefaultLedger.CompanyDefineStock:
                    mappingds = InfoCluster.InventoryGLMapping;
                    break;
                case CaltaNiaUtility.LANRERIADefaultLedger.COGS:
                    mappingds = InfoCluster.COGsGLMapping;
                    break;
            }

            if (CaltaNiaUtility.LANRERIAValidateData.IsNotValidDataSet(mappingds))
                return null;

            // A DataTable.Select filter: ISNULL treats a null MapMasterID as the empty GUID, so
            // passing Guid.Empty matches rows with no master.
            string condition = " ISNULL(MapMasterID,'" + Guid.Empty + "') = '" + mapMasterID + "'";
            // The item test is added only for a non-empty item, so an empty item matches rows for
            // any item. Example: ItemWise sends (item, empty) and gets rows for that item with no
            // master.
            if (itemID != Guid.Empty)
                condition += " And ISNULL(ItemID,'" + Guid.Empty + "') = '" + itemID + "' ";

            DataRow[] drseatch = mappingds.Tables[0].Select(condition);

            if (drseatch == null || drseatch.Length == 0)
                return null;

            // Only the first matching row is used, in table order, since Select is called without
            // a sort.
            DataRow dr = drseatch[0];

            ledgers = new CaltaNiaUtility.LANRERIALedger();

            // Normal documents read GLID/SLID and their names; return documents read the "Ret"
            // columns of the same row.
            if (!IsReturnCase)
            {
                ledgers.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["GLID"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["GLName"]));
                ledgers.Party_SubLedger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["SLID"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["SLName"]));
            }
            else
            {
                ledgers.Ledger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["GLIDRet"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["GLNameRet"]));
                ledgers.Party_SubLedger.SetValue(CaltaNiaUtility.LANRERIAConvert.ToString(dr["SLIDRet"]), CaltaNiaUtility.LANRERIAConvert.ToString(dr["SLNameRet"]));
            }

            return ledgers;
        }

        /// <summary>
        /// Check If Tax Code Is Item Wise Or Not
        /// </summary>
        /// <param name="VType">Voucher Type</param>
        /// <returns>True or False</returns>
        public bool IsItemwiseTax(CaltaNiaUtility.LANRERIAMenuMaster VType)
        {
            // These accounting voucher types never carry item-wise tax; all others follow the tax
            // mapping basis from GetTaxCodeMapping.
            if (VType == CaltaNiaUtility.LANRERIAMenuMaster.ReceiptCreditNote || VType == CaltaNiaUtility.LANRERIAMenuMaster.ItemOpeningBalance ||
                VType == CaltaNiaUtility.LANRERIAMenuMaster.ContraEntry || VType == CaltaNiaUtility.LANRERIAMenuMaster.PaymentDebitNote ||
                VType == CaltaNiaUtility.LANRERIAMenuMaster.ItemOpeningBalance_USN || VType == CaltaNiaUtility.LANRERIAMenuMaster.JournalEntry)
            {
                return false;
            }
            return CaltaNiaUtility.LANRERIAConvert.IsTaxcodeItemWise(GetTaxCodeMapping(VType));
        }

        /// <summary>
        /// Get Posting GL Mapping
        /// </summary>
        /// <param name="ItemTag">Item Tag</param>
        /// <returns>FCALedgerMappingBasedOn</returns>
        public CaltaNiaUtility.LANRERIALedgerMappingBasedOn GetPostingGLMapping(CaltaNiaUtility.LANRERIAItemTag ItemTag)
        {
            // Inventory-moving documents report the inventory GL setting, production slips and
            // cutting orders the inward service setting, and production invoices the outward one.
            switch (ItemTag.MenuButtonType)
            {
                case CaltaNiaUtility.LANRERIAMenuMaster.DeliveryChallan:
                case CaltaNiaUtility.LANRERIAMenuMaster.JobworkInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList:
                case CaltaNiaUtility.LANRERIAMenuMaster.MaterialIssue:
                case CaltaNiaUtility.LANRERIAMenuMaster.ConsumptionSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.Production:
                case CaltaNiaUtility.LANRERIAMenuMaster.StockReconciliation:
                case CaltaNiaUtility.LANRERIAMenuMaster.ConsumptionTrackingWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.CompositionItemCreation:
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWorkWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.BinTransfer:
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemCompositionJW:
                case CaltaNiaUtility.LANRERIAMenuMaster.PackingSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.Commission:
                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningMachineStatus:
                case CaltaNiaUtility.LANRERIAMenuMaster.DirectEntry:
                    return InfoCluster.CompanyDivisionSetup.Inventory.InventoryGLSetting;

                case CaltaNiaUtility.LANRERIAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.CuttingOrder:
                    return InfoCluster.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;

                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionInvoice:
                    return InfoCluster.CompanyDivisionSetup.Inventory.ServiceOutwardGLSetting;

                default:
                    // Other types follow the tag's sale or purchase side, and fall back to
                    // company-wise when the tag is neither.
                    if (ItemTag.SaleOrPurchase == CaltaNiaUtility.LANRERIASalePurchaseType.Sales)
                        return InfoCluster.CompanyDivisionSetup.Inventory.SalesGLSetting;
                    else if (ItemTag.SaleOrPurchase == CaltaNiaUtility.LANRERIASalePurchaseType.Purchase)
                        return InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                    else
                        return CaltaNiaUtility.LANRERIALedgerMappingBasedOn.CompanyWise;
            }
        }

        /// <summary>
        /// Check Inventroy Posting GL Is Item Wise Or Not
        /// </summary>
        /// <returns>True or False</returns>
        public bool IsItemWiseInventoryGL()
        {
            // True when the inventory GL setting is an item-wise mapping basis.
            return CaltaNiaUtility.LANRERIAConvert.IsItemWiseGLMapping(InfoCluster.CompanyDivisionSetup.Inventory.InventoryGLSetting);
        }

        /// <summary>
        /// Check COGS Posting GL Is Item Wise Or Not
        /// </summary>
        /// <returns>True or False</returns>
        public bool IsItemWiseCOGsGL()
        {
            // Same test applied to the COGS GL setting.
            return CaltaNiaUtility.LANRERIAConvert.IsItemWiseGLMapping(InfoCluster.CompanyDivisionSetup.Inventory.COGsGLSetting);
        }
        
        /// <summary>
        /// Check Posting GL Is Item Wise Or Not
        /// </summary>
        /// <param name="ItemTag">Item Tag</param>
        /// <returns>True or False</returns>
        public bool IsItemWisePostingGL(CaltaNiaUtility.LANRERIAItemTag ItemTag)
        {
            // Starts as company-wise, which stays in place for default-case tags that are neither
            // sales nor purchase.
            CaltaNiaUtility.LANRERIALedgerMappingBasedOn PostingGLMapping = CaltaNiaUtility.LANRERIALedgerMappingBasedOn.CompanyWise;

            switch (ItemTag.MenuButtonType)
            {
                // These voucher types never use item-wise posting GL.
                case CaltaNiaUtility.LANRERIAMenuMaster.ContraEntry:
                case CaltaNiaUtility.LANRERIAMenuMaster.ExportInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.ReceiptCreditNote:
                case CaltaNiaUtility.LANRERIAMenuMaster.PaymentDebitNote:
                case CaltaNiaUtility.LANRERIAMenuMaster.JournalEntry:
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWeb:
                case CaltaNiaUtility.LANRERIAMenuMaster.DebitNote:
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemOpeningBalance:
                case CaltaNiaUtility.LANRERIAMenuMaster.ItemOpeningBalance_USN:
                    return false;

                case CaltaNiaUtility.LANRERIAMenuMaster.JobworkChallan:
                    // With company inventory integration on, job-work challans and web service
                    // inwards are not item-wise; otherwise they follow purchase and inward
                    // settings.
                    if (InfoCluster.CompanyDivisionSetup.Inventory.IntegrateInventoryWithFinance == CaltaNiaUtility.LANRERIAYesNo.Yes)
                        return false;
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                    break;
                case CaltaNiaUtility.LANRERIAMenuMaster.Service_InWeb:
                    if (InfoCluster.CompanyDivisionSetup.Inventory.IntegrateInventoryWithFinance == CaltaNiaUtility.LANRERIAYesNo.Yes)
                        return false;
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;
                    break;

                case CaltaNiaUtility.LANRERIAMenuMaster.SpinningPackingList:
                    // Here SpinningPackingList follows the inward service setting, while
                    // GetPostingBasedOn gives it the inventory setting.
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;
                    break;

                case CaltaNiaUtility.LANRERIAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionOrder:
                case CaltaNiaUtility.LANRERIAMenuMaster.CuttingOrder:
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;
                    break;

                case CaltaNiaUtility.LANRERIAMenuMaster.Service_OutWorkWeb:
                    // Outward service documents and production and Kan invoices follow the outward
                    // service setting.
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.ServiceOutwardGLSetting;
                    break;

                case CaltaNiaUtility.LANRERIAMenuMaster.ProductionInvoice:
                case CaltaNiaUtility.LANRERIAMenuMaster.KanInvoice:
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.ServiceOutwardGLSetting;
                    break;

                case CaltaNiaUtility.LANRERIAMenuMaster.PackagingSlip:
                    // Packaging slips follow the purchase setting, as in GetPostingBasedOn.
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                    break;

                default:
                    if (ItemTag.SaleOrPurchase == CaltaNiaUtility.LANRERIASalePurchaseType.Sales || ItemTag.SaleOrPurchase == CaltaNiaUtility.LANRERIASalePurchaseType.Purchase)
                    {
                        if (ItemTag.SaleOrPurchase == CaltaNiaUtility.LANRERIASalePurchaseType.Sales)
                            PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.SalesGLSetting;
                        else if (ItemTag.SaleOrPurchase == CaltaNiaUtility.LANRERIASalePurchaseType.Purchase)
                            PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                    }
                    break;
            }

            // The chosen setting is item-wise or not according to IsItemWiseGLMapping.
            return CaltaNiaUtility.LANRERIAConvert.IsItemWiseGLMapping(PostingGLMapping);
        }

    }
}
