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
        private IFCAUtilityDataAccess m_iUtilityDataAccess;

        public static Dictionary<string, DataRow> dicGetAddition_Surcharge_TaxRate = new Dictionary<string, DataRow>();
        public static Dictionary<string, DataRow> dicGetTaxCode = new Dictionary<string, DataRow>();

        #region Documents Extin initialisation class

        public class DocumentExtin
        {
            public String AgOrderNo = String.Empty;
            public DateTime AgOrderDate = CaltaNiaUtility.FCAConvert.DBMinimumDate;
            public String AgBillNo = String.Empty;
            public DateTime AgBillDate = CaltaNiaUtility.FCAConvert.DBMinimumDate;
            public String AgDeliveryNo = String.Empty;
            public DateTime AgDeliveryDate = CaltaNiaUtility.FCAConvert.DBMinimumDate;
            public String AgMRINo = String.Empty;
            public DateTime AgMRIDate = CaltaNiaUtility.FCAConvert.DBMinimumDate;
            public String AgReqNo = String.Empty;
            public DateTime AgReqDate = CaltaNiaUtility.FCAConvert.DBMinimumDate;
            public String AgGENo = String.Empty;
            public DateTime AgGEDate = CaltaNiaUtility.FCAConvert.DBMinimumDate;
            public Guid AgGEID = Guid.Empty;
            public String AgAlertNo = String.Empty;
            public DateTime AgAlertDate = CaltaNiaUtility.FCAConvert.DBMinimumDate;
            public Guid AgAlertID = Guid.Empty;
            public Guid AgBillID = Guid.Empty;
            public Guid VoucherID = Guid.Empty;
            public CaltaNiaUtility.FCAMenuMaster EntryType;
            public Guid DocumentGateEntryID = Guid.Empty;
            public object BranchID;
            public object DivisionID;
            public bool VatInclusive;
            public CaltaNiaUtility.FCAPostingOption PostingOption = CaltaNiaUtility.FCAPostingOption.Post;
            public DateTime AutoExpiredOn = CaltaNiaUtility.FCAConvert.DBMinimumDate;
            public Guid ClassificationCodeID = Guid.Empty;
            public DateTime VoucherDate = CaltaNiaUtility.FCAConvert.DBMinimumDate;
            public Guid RateListID = Guid.Empty;
            public Guid DiscountCategoryID = Guid.Empty;
            public Guid DeliveryStateID = Guid.Empty;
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
        public DataRow GetGiftVoucher_PPC_Detail(String cardNo, CaltaNiaUtility.FCAMenuMaster entryType, Guid StoreID, Guid BrandID)
        {
            if (String.IsNullOrWhiteSpace(cardNo))
                return null;

            string condition = string.Empty;

            CaltaNiaUtility.FCAMappingType StoreMapping = entryType == CaltaNiaUtility.FCAMenuMaster.GiftVoucherSales ? CaltaNiaUtility.FCAMappingType.GiftVoucherSales_Store : CaltaNiaUtility.FCAMappingType.GiftVoucherConsumption_Store;
            CaltaNiaUtility.FCAMappingType BrandMapping = entryType == CaltaNiaUtility.FCAMenuMaster.GiftVoucherSales ? CaltaNiaUtility.FCAMappingType.GiftVoucherSales_Brand : CaltaNiaUtility.FCAMappingType.GiftVoucherConsumption_Brand;


            if (StoreID != Guid.Empty)
            {
                condition += " And POSEtGVPrepaidCardSNo.VID IN (Select ID1 From MapCommon Where Type = " + StoreMapping.GetHashCode() + " and ID2 = '" + StoreID + "') ";
            }                

            if (BrandID != Guid.Empty)
            {
                condition += " And POSEtGVPrepaidCardSNo.VID IN (Select ID1 From MapCommon Where Type = " + BrandMapping.GetHashCode() + " and ID2 = '" + BrandID + "') ";
            }                

            DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.FCAGetQueryType.CommonQueries,CaltaNiaUtility.FCADBQueries.FCAGetQuerySubType.GiftVoucherPPCDetails, InfoCluster.CompanyInfo.Basic.DBName, new Object[] { cardNo,entryType.GetHashCode(),condition });

            if (!CaltaNiaUtility.FCAValidateData.IsNotValidDataSet(ds))
                return ds.Tables[0].Rows[0];
            return null;
        }

        /// <summary>
        /// Check If Raw Finish Panel Is Applicable Or Not
        /// </summary>
        /// <param name="entryType">Entry Type</param>
        /// <param name="ServiceInOutType">Service In-Out-Type</param>
        /// <returns>True or False</returns>
        public bool IsRawFinishPanelApplicable(CaltaNiaUtility.FCAMenuMaster entryType, CaltaNiaUtility.FCAServiceInOutType ServiceInOutType)
        {
            if (entryType == CaltaNiaUtility.FCAMenuMaster.ProductionOrder)
            {
                if (CaltaNiaUtility.FCAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.ProductionIssueMethod)) == CaltaNiaUtility.FCAProductionIssueMethod.Panel.GetHashCode())
                {
                    return true;
                }
                return false;
            }

            if (ServiceInOutType == CaltaNiaUtility.FCAServiceInOutType.None) return false;

            if (entryType == CaltaNiaUtility.FCAMenuMaster.ConsumptionTracking || entryType == CaltaNiaUtility.FCAMenuMaster.RawPanelWeb ||
                entryType == CaltaNiaUtility.FCAMenuMaster.PanelInward || entryType == CaltaNiaUtility.FCAMenuMaster.PanelStitchingInward||
                entryType == CaltaNiaUtility.FCAMenuMaster.DeliveryOrder || entryType == CaltaNiaUtility.FCAMenuMaster.GSTProcessOutwardPanel || 
                entryType == CaltaNiaUtility.FCAMenuMaster.FabricDesignMaster)
            {
                return true;
            }

            if (entryType == CaltaNiaUtility.FCAMenuMaster.ProducationSlip || entryType == CaltaNiaUtility.FCAMenuMaster.CuttingOrder || entryType == CaltaNiaUtility.FCAMenuMaster.ProductionInvoice)
            {
                if (CaltaNiaUtility.FCAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.ProductionIssueMethod)) != CaltaNiaUtility.FCAProductionIssueMethod.None.GetHashCode() && CaltaNiaUtility.FCAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.OtherMenu)) == 0)
                {
                    return true;
                }
                return false;
            }

            if (entryType == CaltaNiaUtility.FCAMenuMaster.SpinningPackingList)
            {
                if (CaltaNiaUtility.FCAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.OtherMenu)) == CaltaNiaUtility.FCAMenuMaster.PanelInward.GetHashCode() && CaltaNiaUtility.FCAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.RawPanelMainRawQty)) == 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check If Documents is Selected In Integrated With Finance Setting Or Not
        /// </summary>
        /// <param name="entryType">Entry Type</param>
        /// <returns>True or False</returns>
        public bool IsIntegratedWithFinance(CaltaNiaUtility.FCAMenuMaster entryType)
        {
            if (entryType == CaltaNiaUtility.FCAMenuMaster.ServiceDispatchNote || entryType == CaltaNiaUtility.FCAMenuMaster.ServiceDispatchNoteDept ||
                entryType == CaltaNiaUtility.FCAMenuMaster.ServiceDispatchNoteSupply || entryType == CaltaNiaUtility.FCAMenuMaster.ServiceDispatchNoteWork ||
                entryType == CaltaNiaUtility.FCAMenuMaster.SpinningPackingList)
            {
                if (CaltaNiaUtility.FCAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.IntegratedWithFinance)) == 0)
                    return false;
            }

            if (InfoCluster.CompanyDivisionSetup.Inventory.IntegrateInventoryWithFinance == CaltaNiaUtility.FCAYesNo.Yes)
                return true;

            if (entryType == CaltaNiaUtility.FCAMenuMaster.ReceiptCreditNote || entryType == CaltaNiaUtility.FCAMenuMaster.PaymentDebitNote ||
                entryType == CaltaNiaUtility.FCAMenuMaster.JournalEntry || entryType == CaltaNiaUtility.FCAMenuMaster.ItemOpeningBalance ||
                entryType == CaltaNiaUtility.FCAMenuMaster.ItemOpeningBalance_USN || entryType == CaltaNiaUtility.FCAMenuMaster.ContraEntry)
                return false;
             
            if (InfoCluster.DocumentSetup.IsApplicable(entryType, CaltaNiaUtility.FCADocumentSetupType.IntegratedWithFinance)
                    && InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.IntegratedWithFinance) == "1")
                return true;

            return false;
        }

        /// <summary>
        /// Check If Finance in Delivery Or Not
        /// </summary>
        /// <param name="entryType">Entry Type</param>
        /// <param name="serviceInOutType">Service In-Out-Type</param>
        /// <returns>True or False</returns>
        public bool IsFinancialInDelivery(CaltaNiaUtility.FCAMenuMaster entryType, CaltaNiaUtility.FCAServiceInOutType serviceInOutType)
        {
            if (!IsIntegratedWithFinance(entryType)) return false;

            CaltaNiaUtility.FCAMenuMaster SelectedothMenu = CaltaNiaUtility.FCAConvert.IntToMenuMaster(CaltaNiaUtility.FCAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.OtherMenu)));
            bool postInDelivery = InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.PostingInDelivery) == "1";

            switch (entryType)
            {
                case CaltaNiaUtility.FCAMenuMaster.DeliveryChallan:
                case CaltaNiaUtility.FCAMenuMaster.PackingSlip:
                    if (InfoCluster.CompanyDivisionSetup.Inventory.IntegrateInventoryWithFinance == CaltaNiaUtility.FCAYesNo.Yes && postInDelivery ||
                    InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.IntegratedWithFinance) == "1")
                        return true;
                    break;
                case CaltaNiaUtility.FCAMenuMaster.JobworkInvoice:
                case CaltaNiaUtility.FCAMenuMaster.MaterialIssue:
                case CaltaNiaUtility.FCAMenuMaster.ConsumptionSlip:
                case CaltaNiaUtility.FCAMenuMaster.Production:
                case CaltaNiaUtility.FCAMenuMaster.StockReconciliation:
                case CaltaNiaUtility.FCAMenuMaster.SizeSortOrder:
                case CaltaNiaUtility.FCAMenuMaster.ItemCompositionJW:
                    if (postInDelivery)
                        return true;
                    break;
                case CaltaNiaUtility.FCAMenuMaster.SpinningPackingList:
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWorkWeb:
                    return true;
                case CaltaNiaUtility.FCAMenuMaster.JobworkChallan:
                    if (InfoCluster.DocumentSetup.GetValue(CaltaNiaUtility.FCAMenuMaster.JobworkInvoice, CaltaNiaUtility.FCADocumentSetupType.PostingInDelivery) == "1" && SelectedothMenu == CaltaNiaUtility.FCAMenuMaster.JobworkInvoice)
                        return true;
                    break;
                case CaltaNiaUtility.FCAMenuMaster.ExportInvoice:
                    if (InfoCluster.DocumentSetup.GetValue(CaltaNiaUtility.FCAMenuMaster.JobworkInvoice, CaltaNiaUtility.FCADocumentSetupType.PostingInDelivery) == "1" && SelectedothMenu == CaltaNiaUtility.FCAMenuMaster.JobworkChallan)
                        return true;
                    break;
                case CaltaNiaUtility.FCAMenuMaster.Service_InWeb:
                    if (InfoCluster.DocumentSetup.GetValue(CaltaNiaUtility.FCAMenuMaster.SpinningPackingList, CaltaNiaUtility.FCADocumentSetupType.PostingInDelivery) == "1" && SelectedothMenu == CaltaNiaUtility.FCAMenuMaster.SpinningPackingList)
                        return true;
                    break;
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWeb:
                    if (InfoCluster.DocumentSetup.GetValue(CaltaNiaUtility.FCAMenuMaster.SpinningPackingList, CaltaNiaUtility.FCADocumentSetupType.PostingInDelivery) == "1" && SelectedothMenu == CaltaNiaUtility.FCAMenuMaster.Service_InWeb)
                        return true;
                    if (serviceInOutType == CaltaNiaUtility.FCAServiceInOutType.None)
                        return true;
                    break;
            }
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
            SurchargeRate = 0;
            BranchAddtionalTaxRate = 0;

            String key = taxCodeID + "|" + branchID;
            DataRow dr = null;
            if (!dicGetAddition_Surcharge_TaxRate.ContainsKey(key))
            {
                DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.FCAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.FCAGetQuerySubType.GetAddition_Surcharge_TaxRate, InfoCluster.CompanyInfo.Basic.DBName, new Object[] { taxCodeID, branchID });

                if (CaltaNiaUtility.FCAValidateData.IsNotValidDataSet(ds))
                {
                    dicGetAddition_Surcharge_TaxRate.Add(key, null);
                    return;
                }

                dr = ds.Tables[0].Rows[0];
                dicGetAddition_Surcharge_TaxRate.Add(key, dr);
            }
            else
            {
                dr = dicGetAddition_Surcharge_TaxRate[key];
            }

            if (dr == null) return;

            SurchargeRate = CaltaNiaUtility.FCAConvert.ToDouble(dr["SurchargeRate"]);
            BranchAddtionalTaxRate = CaltaNiaUtility.FCAConvert.ToDouble(dr["AdditionalTaxRate"]);
        }

        /// <summary>
        /// Check Whether VAT or Is GST Case
        /// </summary>
        /// <param name="vdate">Voucher Date</param>
        /// <returns>True or False</returns>
        public bool IsGSTCase(DateTime vdate)
        {
            if (InfoCluster.CompanyDivisionSetup.General.GSTEffectiveFrom == CaltaNiaUtility.FCAConvert.DBMinimumDate || vdate < InfoCluster.CompanyDivisionSetup.General.GSTEffectiveFrom)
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
        public CaltaNiaUtility.FCALedger GetTaxCode(Guid ItemID, DateTime VDate)
        {
            if (ItemID == Guid.Empty)
                return null;

            DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.FCAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.FCAGetQuerySubType.GetGSTTaxCode, InfoCluster.CompanyInfo.Basic.DBName, new Object[] { ItemID, VDate, Guid.Empty });

            if (CaltaNiaUtility.FCAValidateData.IsNotValidDataSet(ds))
            {
                return null;
            }


            CaltaNiaUtility.FCALedger tax = new CaltaNiaUtility.FCALedger();

            DataRow dr = ds.Tables[0].Rows[0];

            tax.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["ID"]), CaltaNiaUtility.FCAConvert.ToString(dr["Name"]));
            tax.SubParty.name = CaltaNiaUtility.FCAConvert.ToString(dr["CessRate"]);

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
        public CaltaNiaUtility.FCALedger GetTaxCode(CaltaNiaUtility.FCAMenuMaster entryType, Guid DivisionID, Guid BranchID, Guid GodownID, Guid PartyID, Guid SubPartyID, Guid OnlineStateID, Guid ItemID, DateTime VDate, int ExciseType, bool VATFormRequired = false)
        {
            if (IsGSTCase(InfoCluster.CompanyDivisionSetup.General.ServerCurrentDate))
            {
                return GetTaxCode(ItemID, VDate);
            }

            CaltaNiaUtility.FCATaxMappingBasedOn TaxCodeMapping = GetTaxCodeMapping(entryType);

            if (TaxCodeMapping == CaltaNiaUtility.FCATaxMappingBasedOn.None)
            {
                return null;
            }

            CaltaNiaUtility.FCALedger taxCode = null;

            if (((entryType == CaltaNiaUtility.FCAMenuMaster.SalesInvoiceWholesale) && (ExciseType == CaltaNiaUtility.SalesExciseType.NoTaxCode.GetHashCode())) ||
                ((entryType == CaltaNiaUtility.FCAMenuMaster.PurchaseBill) && (ExciseType == CaltaNiaUtility.PurchaseExciseType.NoTaxCode.GetHashCode())))
            {
                taxCode = new CaltaNiaUtility.FCALedger();
                taxCode.Ledger.id = CaltaNiaUtility.FCAConvert.ToString(InfoCluster.DocumentSetup.GetValue(entryType, CaltaNiaUtility.FCADocumentSetupType.TaxCodeIDIfExciseType0));
                taxCode.Ledger.name = CaltaNiaUtility.FCAApplicationMethod.GetColumnValue(InfoCluster.TaxCode, "ID", taxCode.Ledger.id, "Name", "");

                return taxCode;
            }

            int TaxCaseID = 0;
            Guid MappedWithID = new Guid();
            Object[] value = null;

            switch (entryType)
            {
                case CaltaNiaUtility.FCAMenuMaster.SalesOrder:
                case CaltaNiaUtility.FCAMenuMaster.DeliveryChallan:
                case CaltaNiaUtility.FCAMenuMaster.SalesInvoiceWholesale:
                case CaltaNiaUtility.FCAMenuMaster.SalesInvoiceRetail:
                case CaltaNiaUtility.FCAMenuMaster.SalesOrderEntry:
                case CaltaNiaUtility.FCAMenuMaster.SalesReturnCreditNote:
                case CaltaNiaUtility.FCAMenuMaster.SalesBoundary:
                case CaltaNiaUtility.FCAMenuMaster.ServiceInvoice:
                case CaltaNiaUtility.FCAMenuMaster.SalesProforma:
                case CaltaNiaUtility.FCAMenuMaster.DispatchTracker:
                case CaltaNiaUtility.FCAMenuMaster.Time_IQ_Attendance:
                case CaltaNiaUtility.FCAMenuMaster.PackingSlip:
                case CaltaNiaUtility.FCAMenuMaster.Commission:
                    TaxCaseID = CaltaNiaUtility.FCATaxCase.SalesCase.GetHashCode();
                    break;

                case CaltaNiaUtility.FCAMenuMaster.PurchaseOrder:
                case CaltaNiaUtility.FCAMenuMaster.ImportInvoice:
                case CaltaNiaUtility.FCAMenuMaster.JobworkInvoice:
                case CaltaNiaUtility.FCAMenuMaster.PurchaseBill:
                case CaltaNiaUtility.FCAMenuMaster.TransferIn:
                case CaltaNiaUtility.FCAMenuMaster.TransferOut:
                case CaltaNiaUtility.FCAMenuMaster.PurchaseReturn:
                case CaltaNiaUtility.FCAMenuMaster.ServiceReturnInvoice:
                case CaltaNiaUtility.FCAMenuMaster.ItemCompositionJW:
                case CaltaNiaUtility.FCAMenuMaster.SpinningMachineStatus:
                    TaxCaseID = CaltaNiaUtility.FCATaxCase.PurchaseCase.GetHashCode();
                    break;

                case CaltaNiaUtility.FCAMenuMaster.PanelInward:
                case CaltaNiaUtility.FCAMenuMaster.DeliveryOrder:
                case CaltaNiaUtility.FCAMenuMaster.SpinningPackingList:
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWeb:
                case CaltaNiaUtility.FCAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.FCAMenuMaster.ProductionOrder:
                case CaltaNiaUtility.FCAMenuMaster.PanelStitchingInward:
                case CaltaNiaUtility.FCAMenuMaster.CuttingOrder:
                    TaxCaseID = CaltaNiaUtility.FCATaxCase.ServiceInCase.GetHashCode();
                    break;

                case CaltaNiaUtility.FCAMenuMaster.ConsumptionTracking:
                case CaltaNiaUtility.FCAMenuMaster.RawPanelWeb:
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWorkWeb:
                case CaltaNiaUtility.FCAMenuMaster.ProductionInvoice:
                case CaltaNiaUtility.FCAMenuMaster.KanInvoice:
                    TaxCaseID = CaltaNiaUtility.FCATaxCase.ServiceOutCase.GetHashCode();
                    break;

                case CaltaNiaUtility.FCAMenuMaster.MemoSales:
                case CaltaNiaUtility.FCAMenuMaster.POSSalesWeb:
                    TaxCaseID = CaltaNiaUtility.FCATaxCase.POSSalesCase.GetHashCode();
                    break;
            }

            if ((TaxCodeMapping == CaltaNiaUtility.FCATaxMappingBasedOn.ItemWise) ||
                (TaxCodeMapping == CaltaNiaUtility.FCATaxMappingBasedOn.CityWiseState) ||
                (TaxCodeMapping == CaltaNiaUtility.FCATaxMappingBasedOn.Branch) ||
                (TaxCodeMapping == CaltaNiaUtility.FCATaxMappingBasedOn.Division) ||
                (TaxCodeMapping == CaltaNiaUtility.FCATaxMappingBasedOn.Godown))
            {
                if (ItemID == Guid.Empty)
                    return null;
            }

            switch (TaxCodeMapping)
            {
                case CaltaNiaUtility.FCATaxMappingBasedOn.Branch:
                case CaltaNiaUtility.FCATaxMappingBasedOn.CityWiseBranch:
                    if (BranchID == Guid.Empty)
                        return null;
                    MappedWithID = BranchID;
                    break;

                case CaltaNiaUtility.FCATaxMappingBasedOn.Party:
                    if (PartyID == Guid.Empty)
                        return null;
                    MappedWithID = PartyID;
                    break;

                case CaltaNiaUtility.FCATaxMappingBasedOn.SubParty:
                    if (PartyID == Guid.Empty)
                        return null;

                    if (SubPartyID != Guid.Empty)
                        MappedWithID = SubPartyID;
                    else
                        MappedWithID = PartyID;
                    break;

                case CaltaNiaUtility.FCATaxMappingBasedOn.CityWiseState:
                case CaltaNiaUtility.FCATaxMappingBasedOn.CityWiseCountryState:
                    if (BranchID == Guid.Empty)
                        return null;
                    MappedWithID = CaltaNiaUtility.FCAConvert.ToGuid(CaltaNiaUtility.FCAApplicationMethod.GetColumnValue(InfoCluster.BranchGodownProperty, "ID", BranchID.ToString(), "StateID", ""));
                    break;

                case CaltaNiaUtility.FCATaxMappingBasedOn.Division:
                case CaltaNiaUtility.FCATaxMappingBasedOn.CityWiseDivision:
                    if (DivisionID == Guid.Empty)
                        return null;
                    MappedWithID = DivisionID;
                    break;

                case CaltaNiaUtility.FCATaxMappingBasedOn.Godown:
                case CaltaNiaUtility.FCATaxMappingBasedOn.CityWiseGodown:
                    if (GodownID == Guid.Empty)
                        return null;
                    MappedWithID = GodownID;
                    break;

                case CaltaNiaUtility.FCATaxMappingBasedOn.ItemWise:
                    MappedWithID = Guid.Empty;
                    break;

                default: break;
            }

            if (MappedWithID == Guid.Empty && ItemID == Guid.Empty)
                return null;

            value = new object[] { ItemID, MappedWithID, TaxCaseID, BranchID, PartyID, SubPartyID };
            String key = ItemID + "|" + MappedWithID + "|" + TaxCaseID + "|" + BranchID + "|" + PartyID + "|" + SubPartyID + "|" + OnlineStateID;
            DataRow dr = null;
            if (!dicGetTaxCode.ContainsKey(key))
            {
                DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.FCAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.FCAGetQuerySubType.GetTaxCodeNew, InfoCluster.CompanyInfo.Basic.DBName, value);

                if (CaltaNiaUtility.FCAValidateData.IsNotValidDataSet(ds))
                {
                    if (TaxCodeMapping == CaltaNiaUtility.FCATaxMappingBasedOn.SubParty && SubPartyID != Guid.Empty)
                    {
                        value[1] = PartyID;
                        key = ItemID + "|" + MappedWithID + "|" + TaxCaseID + "|" + BranchID + "|" + PartyID + "|" + SubPartyID + "|" + OnlineStateID;
                        ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.FCAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.FCAGetQuerySubType.GetTaxCodeNew, InfoCluster.CompanyInfo.Basic.DBName, value);

                        if (CaltaNiaUtility.FCAValidateData.IsNotValidDataSet(ds))
                        {
                            dicGetTaxCode.Add(key, null);
                            return null;
                        }
                    }
                    else
                    {
                        dicGetTaxCode.Add(key, null);
                        return null;
                    }
                }

                dr = ds.Tables[0].Rows[0];
                dicGetTaxCode.Add(key, dr);
            }
            else
            {
                dr = dicGetTaxCode[key];
            }
            if (dr == null)
                return null;

            taxCode = new CaltaNiaUtility.FCALedger();

            if (entryType == CaltaNiaUtility.FCAMenuMaster.MemoSales || entryType == CaltaNiaUtility.FCAMenuMaster.POSSalesWeb)
            {
                if (CaltaNiaUtility.FCAConvert.ToInt32(dr["RebatForm"]) == 0)
                    taxCode.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIDVat"]), CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeNameVat"]));
                else
                    taxCode.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIDVatWithForm"]), CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeNameVatWithForm"]));
            }
            else
            {

                Guid PartyCountry = CaltaNiaUtility.FCAConvert.ToGuid(dr["PartyCountry"]);
                Guid PartyState = CaltaNiaUtility.FCAConvert.ToGuid(dr["PartyState"]);
                if (CaltaNiaUtility.FCAConvert.ToInt32(FCADataSetUtility.GetColumnValueParty(PartyID, "SubParty", InfoCluster, m_iUtilityDataAccess)) == 1)
                {
                    PartyCountry = CaltaNiaUtility.FCAConvert.ToGuid(dr["SubPartyCountry"]);
                    PartyState = CaltaNiaUtility.FCAConvert.ToGuid(dr["SubPartyState"]);
                }

                if (OnlineStateID != Guid.Empty)
                    PartyState = OnlineStateID;

                if (TaxCodeMapping == CaltaNiaUtility.FCATaxMappingBasedOn.Party || TaxCodeMapping == CaltaNiaUtility.FCATaxMappingBasedOn.SubParty)
                {
                    taxCode.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIDVat"]), CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeNameVat"]));
                }
                else if (CaltaNiaUtility.FCAConvert.ToInt32(dr["FirmType"]) == CaltaNiaUtility.FCAFirmType.RAJ.GetHashCode())
                {
                    if (CaltaNiaUtility.FCAConvert.ToGuid(dr["BranchState"]) == PartyState)
                    {
                        taxCode.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIBTLocalID"]), CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIBTLocalName"]));
                    }
                    else
                    {
                        taxCode.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIBTCentralID"]), CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIBTCentralName"]));
                    }
                }
                else if (PartyCountry != Guid.Empty && CaltaNiaUtility.FCAConvert.ToGuid(dr["BranchCountry"]) != Guid.Empty && CaltaNiaUtility.FCAConvert.ToGuid(dr["BranchCountry"]) != PartyCountry)
                {
                    taxCode.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeImportExportID"]), CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeImportExportName"]));
                }
                else if (CaltaNiaUtility.FCAConvert.ToGuid(dr["BranchState"]) == PartyState || VATFormRequired)
                {
                    if (CaltaNiaUtility.FCAConvert.ToInt32(dr["RebatForm"]) == 0)
                        taxCode.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIDVat"]), CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeNameVat"]));
                    else
                        taxCode.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIDVatWithForm"]), CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeNameVatWithForm"]));
                }
                else
                {
                    if (CaltaNiaUtility.FCAConvert.ToInt32(dr["RebatForm"]) == 0)
                        taxCode.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIDCST"]), CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeNameCST"]));
                    else
                        taxCode.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeIDCSTWithForm"]), CaltaNiaUtility.FCAConvert.ToString(dr["TaxCodeNameCSTWithForm"]));
                }

            }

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
            List<Guid> lstid = new List<Guid>();
            lstid.Add(ID);

            Dictionary<Guid, double> balance = GetLedgerBalance(BalanceType, lstid, BranchIDs, DivisionIDs, VDate, VoucherID, LedgerIDs, DisplayMode, criteria, PartyARAPGLOnly);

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
            if (DisplayMode == CaltaNiaUtility.BalanceDisplayMode.Header)
            {
                m_iUtilityDataAccess.StatusBarMessage(CaltaNiaUtility.FCAStatusBarElement.User1, "");
            }

            if (IDList == null || IDList.Count <= 0)
                return null;

            string criteria1 = criteria;
            string queryFilter = string.Empty;

            if (!String.IsNullOrWhiteSpace(BranchIDs))
                criteria1 += " And BranchID IN (" + BranchIDs + ") ";

            if (!String.IsNullOrWhiteSpace(DivisionIDs))
                criteria1 += " And DivisionID IN (" + DivisionIDs + ") ";


            criteria1 += " And VDate <= FCA_QUERY_FORMATDATE(" + VDate + ") ";

            if (VoucherID != Guid.Empty)
                criteria1 += " And VID <> '" + VoucherID + "'";

            StringBuilder sb = new StringBuilder(string.Empty);

            foreach (Guid s in IDList)
            {
                if (s != Guid.Empty)
                    sb.Append("'" + s.ToString() + "'" + ",");
            }
            string idStr = sb.ToString();

            if (String.IsNullOrWhiteSpace(idStr))
                return null;

            idStr = idStr.Remove(idStr.Length - 1);

            switch (BalanceType)
            {
                case CaltaNiaUtility.GetBalanceType.Group:
                    criteria1 += " And GLID IN (With LedgerGroup (ID) As (" +
                                   "SELECT a.ID FROM MstLedgerGroup a LEFT OUTER JOIN MstLedgerGroup AS Parent ON a.ParentID = Parent.ID where Parent.ID = '" + IDList[0] + "' " +
                                   "Union All " +
                                   " (SELECT  a.ID " +
                                   " FROM MstLedger AS a INNER JOIN MstLedgerGroup AS b ON a.GLGroupID = b.ID INNER JOIN LedgerGroup AS c ON a.GLGroupID = c.ID))" +
                                   "Select * from LedgerGroup) ";
                    queryFilter = "0";
                    break;

                case CaltaNiaUtility.GetBalanceType.GL:
                    criteria1 += " And GLID IN (" + idStr + ")";
                    queryFilter = "GLID";
                    break;

                case CaltaNiaUtility.GetBalanceType.SL:
                    criteria1 += " And SLID IN (" + idStr + ")";
                    queryFilter = "SLID";
                    break;

                case CaltaNiaUtility.GetBalanceType.Party:
                    criteria1 += " And PartyID IN (" + idStr + ")";
                    queryFilter = "PartyID";

                    if (PartyARAPGLOnly)
                    {
                        criteria1 += " And GLID = (Select GLID From MstBusinessPartner Where ID = EtTransactionMaster.PartyID) ";
                    }
                    else
                    {
                        if (!String.IsNullOrWhiteSpace(LedgerIDs))
                            criteria1 += " And GLID IN (" + LedgerIDs + ")";
                        else
                        {
                            criteria1 += " And GLID IN (Select GLID From MstBusinessPartner Where ID = EtTransactionMaster.PartyID ";

                            if (CaltaNiaUtility.FCAValidateData.IsValidGUID(InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.FCADefaultLedger.TransporterFreight].Ledger.id))
                                criteria1 += " UNION ALL Select '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.FCADefaultLedger.TransporterFreight].Ledger.id + "' ";

                            if (CaltaNiaUtility.FCAValidateData.IsValidGUID(InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.FCADefaultLedger.TransporterCheck].Ledger.id))
                                criteria1 += " UNION ALL Select '" + InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.FCADefaultLedger.TransporterCheck].Ledger.id + "'";

                            criteria1 += ") ";
                        }
                    }
                    break;

                case CaltaNiaUtility.GetBalanceType.SubParty:
                    criteria1 += " And SubPartyID IN (" + idStr + ")";
                    queryFilter = "SubPartyID";
                    break;
            }

            DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.FCAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.FCAGetQuerySubType.GetBalanceDetails, InfoCluster.CompanyInfo.Basic.DBName, new object[] { criteria1, queryFilter });

            Dictionary<Guid, double> balanceArray = new Dictionary<Guid, double>();

            if (CaltaNiaUtility.FCAValidateData.IsNotValidDataSet(ds))
            {
                balanceArray.Add(IDList[0], 0);
            }
            else
            {
                if (BalanceType == CaltaNiaUtility.GetBalanceType.Group)
                {
                    balanceArray.Add(IDList[0], CaltaNiaUtility.FCAConvert.ToDouble(ds.Tables[0].Rows[0]["Amount"]));
                }
                else
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        balanceArray.Add(CaltaNiaUtility.FCAConvert.ToGuid(row[queryFilter]), CaltaNiaUtility.FCAConvert.ToDouble(row["Amount"]));
                    }
                }
            }

            if (DisplayMode != CaltaNiaUtility.BalanceDisplayMode.None && balanceArray.Count == 1)
            {
                string msg = BalanceType.ToString() + " Balance: ";

                switch (InfoCluster.CompanyDivisionSetup.General.BalanceDisplayType)
                {
                    case CaltaNiaUtility.FCABalanceFigure.Minus_Debit_Credit:
                        if (balanceArray[IDList[0]] < 0)
                            msg += "(" + CaltaNiaUtility.FCAConvert.ToCurrencyFormat(Math.Abs(balanceArray[IDList[0]]).ToString(), InfoCluster.CurrencyNumberInfo, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID) + ")";
                        else
                            msg += CaltaNiaUtility.FCAConvert.ToCurrencyFormat(Math.Abs(balanceArray[IDList[0]]).ToString(), InfoCluster.CurrencyNumberInfo, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID);
                        break;

                    case CaltaNiaUtility.FCABalanceFigure.Minus:
                        msg += CaltaNiaUtility.FCAConvert.ToCurrencyFormat(CaltaNiaUtility.FCAConvert.ToString(balanceArray[IDList[0]]), InfoCluster.CurrencyNumberInfo, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID);
                        break;

                    case CaltaNiaUtility.FCABalanceFigure.Dr_Cr:
                        if (balanceArray[IDList[0]] < 0)
                            msg += CaltaNiaUtility.FCAConvert.ToCurrencyFormat(Math.Abs(balanceArray[IDList[0]]).ToString(), InfoCluster.CurrencyNumberInfo, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID) + " Cr.";
                        else
                            msg += CaltaNiaUtility.FCAConvert.ToCurrencyFormat(Math.Abs(balanceArray[IDList[0]]).ToString(), InfoCluster.CurrencyNumberInfo, InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID) + " Dr.";
                        break;

                    default: break;
                }

                if (DisplayMode == CaltaNiaUtility.BalanceDisplayMode.Header)
                {
                    m_iUtilityDataAccess.StatusBarMessage(CaltaNiaUtility.FCAStatusBarElement.User1, msg);
                }
                else if (DisplayMode == CaltaNiaUtility.BalanceDisplayMode.MessageBox)
                {
                    m_iUtilityDataAccess.ShowMessageBox(msg, "");
                }
            }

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
            if (!CaltaNiaUtility.FCAValidateData.IsValidGUID(ItemID) || AsOnDate == CaltaNiaUtility.FCAConvert.DBMinimumDate)
                return null;

            String OnlyFinancial = String.Empty;
            StringBuilder sb = new StringBuilder(String.Empty);
            FCAItemBalanceQuantityType StockBalance = new FCAItemBalanceQuantityType();
            StockBalance.ItemGrandPackQty = 0;
            StockBalance.ItemPackQty = 0;
            StockBalance.ItemStockQty = 0;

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

            if (arrSubDetailAttributeIDs != null)
            {
                int i = 1;
                foreach (Guid c in arrSubDetailAttributeIDs)
                {
                    Object x = c;
                    if (CaltaNiaUtility.FCAValidateData.IsValidGUID(x))
                        sb.Append(" And ST.SubDetAttribID" + CaltaNiaUtility.FCAConvert.ToString(i) + " IN ('" + x + "')");
                    i++;
                }
            }

            OnlyFinancial = sb.ToString();

            DataSet ds = m_iUtilityDataAccess.GetData(CaltaNiaUtility.FCADBQueries.FCAGetQueryType.CommonQueries, CaltaNiaUtility.FCADBQueries.FCAGetQuerySubType.GetStockBalance, InfoCluster.CompanyInfo.Basic.DBName, new object[] { ItemID, VoucherID, AsOnDate, OnlyFinancial });

            if (!CaltaNiaUtility.FCAValidateData.IsNotValidDataSet(ds))
            {
                StockBalance.ItemGrandPackQty = CaltaNiaUtility.FCAConvert.ToDouble(ds.Tables[0].Rows[0]["GPQty"]);
                StockBalance.ItemPackQty = CaltaNiaUtility.FCAConvert.ToDouble(ds.Tables[0].Rows[0]["PackQty"]);
                StockBalance.ItemStockQty = CaltaNiaUtility.FCAConvert.ToDouble(ds.Tables[0].Rows[0]["StockQty"]);
            }
            return StockBalance;
        }

        /// <summary>
        /// Check Whether Tax is InclusiveInRate or Not
        /// </summary>
        /// <param name="EntryMode">Entry Mode</param>
        /// <returns>True or False</returns>
        public bool IsTaxInclusive(CaltaNiaUtility.FCAMenuMaster EntryMode)
        {
            Dictionary<CaltaNiaUtility.FCAMiscCharges, FCABillingSetupRow> BillingSetup = SetApplicableBillingSetupAsperMode(EntryMode);

            if (BillingSetup == null || BillingSetup.Count <= 0 || !BillingSetup.ContainsKey(CaltaNiaUtility.FCAMiscCharges.Tax))
                return false;

            return BillingSetup[CaltaNiaUtility.FCAMiscCharges.Tax].InclusiveInRate;
        }

        /// <summary>
        /// set Applicable Billing Setup As per Mode
        /// </summary>
        /// <param name="EntryMode">Entry Mode</param>
        /// <returns>Returns Dictionary<FCAMiscCharges, FCABillingSetupRow></returns>
        public Dictionary<CaltaNiaUtility.FCAMiscCharges, FCABillingSetupRow> SetApplicableBillingSetupAsperMode(CaltaNiaUtility.FCAMenuMaster EntryMode)
        {
            switch (CaltaNiaUtility.FCAConvert.GetBillingSetupDocumentType(EntryMode))
            {
                case CaltaNiaUtility.FCABillSetupDocumentType.Sales:
                    return InfoCluster.CompanyBillingSetup.Sales;
                case CaltaNiaUtility.FCABillSetupDocumentType.Purchase:
                    return InfoCluster.CompanyBillingSetup.Purchase;
                case CaltaNiaUtility.FCABillSetupDocumentType.ServiceIn:
                    return InfoCluster.CompanyBillingSetup.ServiceIn;
                case CaltaNiaUtility.FCABillSetupDocumentType.ServiceOut:
                    return InfoCluster.CompanyBillingSetup.ServiceOut;
                case CaltaNiaUtility.FCABillSetupDocumentType.POSSales:
                    return InfoCluster.CompanyBillingSetup.POSSales;
                case CaltaNiaUtility.FCABillSetupDocumentType.Transporter:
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
        public CaltaNiaUtility.FCALedger GetDefaultLedger(CaltaNiaUtility.FCALedgerMappingBasedOn postingBasedOn, Guid DivisionID, Guid BranchID, Guid WarehouseID, Guid TaxCodeID, Guid ItemID, int GSTType, CaltaNiaUtility.FCADefaultLedger defaultLedger, bool IsReturnCase)
        {
            if (IsGSTCase(InfoCluster.CompanyDivisionSetup.General.ServerCurrentDate))
            {
                if ((defaultLedger == CaltaNiaUtility.FCADefaultLedger.Sales && GSTType == CaltaNiaUtility.SalesGSTType.Export.GetHashCode()) ||
                    (defaultLedger == CaltaNiaUtility.FCADefaultLedger.Purchase && GSTType == CaltaNiaUtility.PurchaseGSTType.Import.GetHashCode()))
                {
                    if (defaultLedger == CaltaNiaUtility.FCADefaultLedger.Sales)
                        return InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.FCADefaultLedger.ExportLedgerForGST];
                    else
                        return InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[CaltaNiaUtility.FCADefaultLedger.ImportLedgerForGST];

                }
            }

            DataRow itemdr = FCADataSetUtility.GetItemInfo(ItemID, InfoCluster);

            switch (postingBasedOn)
            {
                case CaltaNiaUtility.FCALedgerMappingBasedOn.CompanyWise:
                    return InfoCluster.CompanyDivisionSetup.General.DefaultAccounts[defaultLedger];

                case CaltaNiaUtility.FCALedgerMappingBasedOn.BranchWise:
                    if (BranchID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(Guid.Empty, BranchID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.DivisionWise:
                    if (DivisionID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(Guid.Empty, DivisionID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.TaxCode:
                    if (TaxCodeID == Guid.Empty)
                        return null;

                    return GetPostingLedger(Guid.Empty, TaxCodeID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.WarehouseWise:
                    if (WarehouseID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(Guid.Empty, WarehouseID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.CityWise:
                    Guid StateID = CaltaNiaUtility.FCAConvert.ToGuid(CaltaNiaUtility.FCAApplicationMethod.GetColumnValue(InfoCluster.BranchGodownProperty, "ID", BranchID.ToString(), "StateID", ""));
                    if (StateID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(Guid.Empty, StateID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.BranchItemWise:
                    if (BranchID == Guid.Empty || ItemID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(ItemID, BranchID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.DivisionItemWise:
                    if (DivisionID == Guid.Empty || ItemID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(ItemID, DivisionID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.WarehouseItemWise:
                    if (WarehouseID == Guid.Empty || ItemID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(ItemID, WarehouseID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.ItemWise:
                    if (ItemID == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(ItemID, (Guid.Empty), defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.ItemSalesMaster:
                    if (ItemID == Guid.Empty || itemdr == null)
                        return null;

                    CaltaNiaUtility.FCALedger salesledger = new CaltaNiaUtility.FCALedger();

                    salesledger.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(itemdr["SalesGLID"]),
                        CaltaNiaUtility.FCAConvert.ToString(itemdr["SalesGLName"]));

                    salesledger.Party_SubLedger.SetValue(
                        CaltaNiaUtility.FCAConvert.ToString(itemdr["SalesSLID"]),
                        CaltaNiaUtility.FCAConvert.ToString(itemdr["SalesSLName"]));

                    return salesledger;

                case CaltaNiaUtility.FCALedgerMappingBasedOn.ItemGroup:
                    if (ItemID == Guid.Empty || itemdr == null || CaltaNiaUtility.FCAConvert.ToGuid(itemdr["GroupID"]) == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(CaltaNiaUtility.FCAConvert.ToGuid(itemdr["GroupID"]), (Guid.Empty), defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.ItemGroupWarehouseWise:
                    if (WarehouseID == Guid.Empty || ItemID == Guid.Empty || itemdr == null || CaltaNiaUtility.FCAConvert.ToGuid(itemdr["GroupID"]) == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(CaltaNiaUtility.FCAConvert.ToGuid(itemdr["GroupID"]), WarehouseID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.ItemGroupBranchWise:
                    if (BranchID == Guid.Empty || ItemID == Guid.Empty || itemdr == null || CaltaNiaUtility.FCAConvert.ToGuid(itemdr["GroupID"]) == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(CaltaNiaUtility.FCAConvert.ToGuid(itemdr["GroupID"]), BranchID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.ItemGroupDivisionWise:
                    if (DivisionID == Guid.Empty || ItemID == Guid.Empty || itemdr == null || CaltaNiaUtility.FCAConvert.ToGuid(itemdr["GroupID"]) == Guid.Empty)
                        return null;
                    else
                        return GetPostingLedger(CaltaNiaUtility.FCAConvert.ToGuid(itemdr["GroupID"]), DivisionID, defaultLedger, IsReturnCase);

                case CaltaNiaUtility.FCALedgerMappingBasedOn.None:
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
        public bool IsReturnCase(CaltaNiaUtility.FCAMenuMaster entryType)
        {
            if (entryType == CaltaNiaUtility.FCAMenuMaster.PurchaseReturn || entryType == CaltaNiaUtility.FCAMenuMaster.SalesReturnCreditNote)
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
        public CaltaNiaUtility.FCALedger GetDefaultLedger(CaltaNiaUtility.FCAItemTag MenuItemTag, Guid DivisionID, Guid BranchID, Guid WarehouseID, Guid TaxCodeID, Guid ItemID, int GSTType, CaltaNiaUtility.FCAServiceInOutType serviceInOutType)
        {
            CaltaNiaUtility.FCADefaultLedger defaultLedger = GetDefaultLedgerMode(MenuItemTag, serviceInOutType);
            CaltaNiaUtility.FCALedgerMappingBasedOn postingBasedOn = GetPostingBasedOn(MenuItemTag);

            return GetDefaultLedger(postingBasedOn, DivisionID, BranchID, WarehouseID, TaxCodeID, ItemID, GSTType, defaultLedger, IsReturnCase(MenuItemTag.MenuButtonType));
        }

        /// <summary>
        /// Get Default Ledger Mode
        /// </summary>
        /// <param name="MenuItemTag">Item Tag</param>
        /// <param name="serviceInOutType">Service In-Out-Type</param>
        /// <returns>FCADefaultLedger</returns>
        public CaltaNiaUtility.FCADefaultLedger GetDefaultLedgerMode(CaltaNiaUtility.FCAItemTag MenuItemTag, CaltaNiaUtility.FCAServiceInOutType serviceInOutType)
        {
            switch (MenuItemTag.MenuButtonType)
            {
                case CaltaNiaUtility.FCAMenuMaster.MemoSales:
                    return CaltaNiaUtility.FCADefaultLedger.POSSales;
                case CaltaNiaUtility.FCAMenuMaster.ExportInvoice:
                    return CaltaNiaUtility.FCADefaultLedger.ExportSales;
                case CaltaNiaUtility.FCAMenuMaster.ReceiptCreditNote:
                    return CaltaNiaUtility.FCADefaultLedger.DevenueReceipt;
                case CaltaNiaUtility.FCAMenuMaster.PaymentDebitNote:
                    return CaltaNiaUtility.FCADefaultLedger.ExpensesPayment;
                case CaltaNiaUtility.FCAMenuMaster.ItemOpeningBalance:
                    return CaltaNiaUtility.FCADefaultLedger.LedgerForOpnStock;
                case CaltaNiaUtility.FCAMenuMaster.ItemOpeningBalance_USN:
                    return CaltaNiaUtility.FCADefaultLedger.LedgerForOpnStockUSN;
                case CaltaNiaUtility.FCAMenuMaster.DebitNote:
                    return CaltaNiaUtility.FCADefaultLedger.LedgerForDrCrNotes;
                case CaltaNiaUtility.FCAMenuMaster.MaterialReceipt:
                    return CaltaNiaUtility.FCADefaultLedger.CompanyDefineStock;
                case CaltaNiaUtility.FCAMenuMaster.Service_InWeb:
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWeb:
                    return CaltaNiaUtility.FCADefaultLedger.ServicePurchase;
                case CaltaNiaUtility.FCAMenuMaster.SpinningPackingList:
                    if (serviceInOutType == CaltaNiaUtility.FCAServiceInOutType.Rollover || serviceInOutType == CaltaNiaUtility.FCAServiceInOutType.Rollback)
                        return CaltaNiaUtility.FCADefaultLedger.CompanyDefineStock;
                    return CaltaNiaUtility.FCADefaultLedger.ServicePurchase;
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWorkWeb:
                    if (serviceInOutType == CaltaNiaUtility.FCAServiceInOutType.Rollover || serviceInOutType == CaltaNiaUtility.FCAServiceInOutType.Rollback)
                        return CaltaNiaUtility.FCADefaultLedger.CompanyDefineStock;
                    return CaltaNiaUtility.FCADefaultLedger.ServiceSales;
                case CaltaNiaUtility.FCAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.FCAMenuMaster.ProductionOrder:
                case CaltaNiaUtility.FCAMenuMaster.CuttingOrder:
                    return CaltaNiaUtility.FCADefaultLedger.ServicePurchase;
                case CaltaNiaUtility.FCAMenuMaster.ProductionInvoice:
                    return CaltaNiaUtility.FCADefaultLedger.ServiceSales;
                case CaltaNiaUtility.FCAMenuMaster.PackagingSlip:
                    return CaltaNiaUtility.FCADefaultLedger.Purchase;

                default:
                    if (MenuItemTag.SaleOrPurchase == CaltaNiaUtility.FCASalePurchaseType.Purchase)
                        return CaltaNiaUtility.FCADefaultLedger.Purchase;
                    else
                        return CaltaNiaUtility.FCADefaultLedger.Sales;
            }
        }

        /// <summary>
        /// Get Tax Code Mapping
        /// </summary>
        /// <param name="entryType">EntryType</param>
        /// <returns>TaxCodeMapping</returns>
        public CaltaNiaUtility.FCATaxMappingBasedOn GetTaxCodeMapping(CaltaNiaUtility.FCAMenuMaster entryType)
        {
            switch (entryType)
            {
                case CaltaNiaUtility.FCAMenuMaster.SalesOrder:
                case CaltaNiaUtility.FCAMenuMaster.DeliveryChallan:
                case CaltaNiaUtility.FCAMenuMaster.SalesInvoiceWholesale:
                case CaltaNiaUtility.FCAMenuMaster.SalesInvoiceRetail:
                case CaltaNiaUtility.FCAMenuMaster.SalesOrderEntry:
                case CaltaNiaUtility.FCAMenuMaster.SalesReturnCreditNote:
                case CaltaNiaUtility.FCAMenuMaster.SalesBoundary:
                case CaltaNiaUtility.FCAMenuMaster.ServiceInvoice:
                case CaltaNiaUtility.FCAMenuMaster.SalesProforma:
                case CaltaNiaUtility.FCAMenuMaster.DispatchTracker:
                case CaltaNiaUtility.FCAMenuMaster.Time_IQ_Attendance:
                case CaltaNiaUtility.FCAMenuMaster.PackingSlip:
                case CaltaNiaUtility.FCAMenuMaster.Commission:
                    return InfoCluster.CompanyDivisionSetup.Taxation.SalesTaxCodeMappingBasedOn;

                case CaltaNiaUtility.FCAMenuMaster.PurchaseOrder:
                case CaltaNiaUtility.FCAMenuMaster.ImportInvoice:
                case CaltaNiaUtility.FCAMenuMaster.JobworkInvoice:
                case CaltaNiaUtility.FCAMenuMaster.PurchaseBill:
                case CaltaNiaUtility.FCAMenuMaster.TransferIn:
                case CaltaNiaUtility.FCAMenuMaster.TransferOut:
                case CaltaNiaUtility.FCAMenuMaster.PurchaseReturn:
                case CaltaNiaUtility.FCAMenuMaster.ServiceReturnInvoice:
                case CaltaNiaUtility.FCAMenuMaster.ItemCompositionJW:
                case CaltaNiaUtility.FCAMenuMaster.SpinningMachineStatus:
                    return InfoCluster.CompanyDivisionSetup.Taxation.PurchaseTaxCodeMappingBasedOn;

                case CaltaNiaUtility.FCAMenuMaster.PanelInward:
                case CaltaNiaUtility.FCAMenuMaster.DeliveryOrder:
                case CaltaNiaUtility.FCAMenuMaster.SpinningPackingList:
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWeb:
                case CaltaNiaUtility.FCAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.FCAMenuMaster.ProductionOrder:
                case CaltaNiaUtility.FCAMenuMaster.PanelStitchingInward:
                case CaltaNiaUtility.FCAMenuMaster.CuttingOrder:
                    return InfoCluster.CompanyDivisionSetup.Taxation.ServiceInTaxCodeMappingBasedOn;

                case CaltaNiaUtility.FCAMenuMaster.ConsumptionTracking:
                case CaltaNiaUtility.FCAMenuMaster.RawPanelWeb:
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWorkWeb:
                case CaltaNiaUtility.FCAMenuMaster.ProductionInvoice:
                case CaltaNiaUtility.FCAMenuMaster.KanInvoice:
                    return InfoCluster.CompanyDivisionSetup.Taxation.ServiceOutTaxCodeMappingBasedOn;

                case CaltaNiaUtility.FCAMenuMaster.MemoSales:
                case CaltaNiaUtility.FCAMenuMaster.POSSalesWeb:
                    return InfoCluster.CompanyDivisionSetup.Taxation.POSSalesTaxCodeMappingBasedOn;

                default:
                    return InfoCluster.CompanyDivisionSetup.Taxation.SalesTaxCodeMappingBasedOn;
            }
        }

        /// <summary>
        /// Get Posting Based On
        /// </summary>
        /// <param name="MenuItemTag">Item Tag</param>
        /// <returns>PostingBasedOn</returns>
        public CaltaNiaUtility.FCALedgerMappingBasedOn GetPostingBasedOn(CaltaNiaUtility.FCAItemTag MenuItemTag)
        {
            switch (MenuItemTag.MenuButtonType)
            {
                case CaltaNiaUtility.FCAMenuMaster.ReceiptCreditNote:
                case CaltaNiaUtility.FCAMenuMaster.PaymentDebitNote:
                case CaltaNiaUtility.FCAMenuMaster.DebitNote:
                case CaltaNiaUtility.FCAMenuMaster.ItemOpeningBalance:
                case CaltaNiaUtility.FCAMenuMaster.ItemOpeningBalance_USN:
                    return CaltaNiaUtility.FCALedgerMappingBasedOn.CompanyWise;
                case CaltaNiaUtility.FCAMenuMaster.JobworkInvoice:
                case CaltaNiaUtility.FCAMenuMaster.SpinningPackingList:
                case CaltaNiaUtility.FCAMenuMaster.MaterialIssue:
                case CaltaNiaUtility.FCAMenuMaster.ConsumptionSlip:
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWorkWeb:
                case CaltaNiaUtility.FCAMenuMaster.ItemCompositionJW:
                case CaltaNiaUtility.FCAMenuMaster.SpinningMachineStatus:
                    return InfoCluster.CompanyDivisionSetup.Inventory.InventoryGLSetting;
                case CaltaNiaUtility.FCAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.FCAMenuMaster.ProductionOrder:
                case CaltaNiaUtility.FCAMenuMaster.CuttingOrder:
                    return InfoCluster.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;
                case CaltaNiaUtility.FCAMenuMaster.ProductionInvoice:
                    return InfoCluster.CompanyDivisionSetup.Inventory.ServiceOutwardGLSetting;
                case CaltaNiaUtility.FCAMenuMaster.PackagingSlip:
                    return InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                default:
                    if (MenuItemTag.SaleOrPurchase == CaltaNiaUtility.FCASalePurchaseType.Purchase)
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
        private CaltaNiaUtility.FCALedger GetPostingLedger(Guid itemID, Guid mapMasterID, CaltaNiaUtility.FCADefaultLedger type, bool IsReturnCase)
        {
            CaltaNiaUtility.FCALedger ledgers = null;

            DataSet mappingds = null;

            switch (type)
            {
                case CaltaNiaUtility.FCADefaultLedger.Sales:
                case CaltaNiaUtility.FCADefaultLedger.POSSales:
                    mappingds = InfoCluster.SalesGLMapping;
                    break;
                case CaltaNiaUtility.FCADefaultLedger.Purchase:
                    mappingds = InfoCluster.PurchaseGLMapping;
                    break;
                case CaltaNiaUtility.FCADefaultLedger.ServicePurchase:
                    mappingds = InfoCluster.ServiceInGLMapping;
                    break;
                case CaltaNiaUtility.FCADefaultLedger.ServiceSales:
                    mappingds = InfoCluster.ServiceOutGLMapping;
                    break;
                case CaltaNiaUtility.FCADefaultLedger.CompanyDefineStock:
                    mappingds = InfoCluster.InventoryGLMapping;
                    break;
                case CaltaNiaUtility.FCADefaultLedger.COGS:
                    mappingds = InfoCluster.COGsGLMapping;
                    break;
            }

            if (CaltaNiaUtility.FCAValidateData.IsNotValidDataSet(mappingds))
                return null;

            string condition = " ISNULL(MapMasterID,'" + Guid.Empty + "') = '" + mapMasterID + "'";
            if (itemID != Guid.Empty)
                condition += " And ISNULL(ItemID,'" + Guid.Empty + "') = '" + itemID + "' ";

            DataRow[] drseatch = mappingds.Tables[0].Select(condition);

            if (drseatch == null || drseatch.Length == 0)
                return null;

            DataRow dr = drseatch[0];

            ledgers = new CaltaNiaUtility.FCALedger();

            if (!IsReturnCase)
            {
                ledgers.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["GLID"]), CaltaNiaUtility.FCAConvert.ToString(dr["GLName"]));
                ledgers.Party_SubLedger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["SLID"]), CaltaNiaUtility.FCAConvert.ToString(dr["SLName"]));
            }
            else
            {
                ledgers.Ledger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["GLIDRet"]), CaltaNiaUtility.FCAConvert.ToString(dr["GLNameRet"]));
                ledgers.Party_SubLedger.SetValue(CaltaNiaUtility.FCAConvert.ToString(dr["SLIDRet"]), CaltaNiaUtility.FCAConvert.ToString(dr["SLNameRet"]));
            }

            return ledgers;
        }

        /// <summary>
        /// Check If Tax Code Is Item Wise Or Not
        /// </summary>
        /// <param name="VType">Voucher Type</param>
        /// <returns>True or False</returns>
        public bool IsItemwiseTax(CaltaNiaUtility.FCAMenuMaster VType)
        {
            if (VType == CaltaNiaUtility.FCAMenuMaster.ReceiptCreditNote || VType == CaltaNiaUtility.FCAMenuMaster.ItemOpeningBalance ||
                VType == CaltaNiaUtility.FCAMenuMaster.ContraEntry || VType == CaltaNiaUtility.FCAMenuMaster.PaymentDebitNote ||
                VType == CaltaNiaUtility.FCAMenuMaster.ItemOpeningBalance_USN || VType == CaltaNiaUtility.FCAMenuMaster.JournalEntry)
            {
                return false;
            }
            return CaltaNiaUtility.FCAConvert.IsTaxcodeItemWise(GetTaxCodeMapping(VType));
        }

        /// <summary>
        /// Get Posting GL Mapping
        /// </summary>
        /// <param name="ItemTag">Item Tag</param>
        /// <returns>FCALedgerMappingBasedOn</returns>
        public CaltaNiaUtility.FCALedgerMappingBasedOn GetPostingGLMapping(CaltaNiaUtility.FCAItemTag ItemTag)
        {
            switch (ItemTag.MenuButtonType)
            {
                case CaltaNiaUtility.FCAMenuMaster.DeliveryChallan:
                case CaltaNiaUtility.FCAMenuMaster.JobworkInvoice:
                case CaltaNiaUtility.FCAMenuMaster.SpinningPackingList:
                case CaltaNiaUtility.FCAMenuMaster.MaterialIssue:
                case CaltaNiaUtility.FCAMenuMaster.ConsumptionSlip:
                case CaltaNiaUtility.FCAMenuMaster.Production:
                case CaltaNiaUtility.FCAMenuMaster.StockReconciliation:
                case CaltaNiaUtility.FCAMenuMaster.ConsumptionTrackingWeb:
                case CaltaNiaUtility.FCAMenuMaster.CompositionItemCreation:
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWorkWeb:
                case CaltaNiaUtility.FCAMenuMaster.BinTransfer:
                case CaltaNiaUtility.FCAMenuMaster.ItemCompositionJW:
                case CaltaNiaUtility.FCAMenuMaster.PackingSlip:
                case CaltaNiaUtility.FCAMenuMaster.Commission:
                case CaltaNiaUtility.FCAMenuMaster.SpinningMachineStatus:
                case CaltaNiaUtility.FCAMenuMaster.DirectEntry:
                    return InfoCluster.CompanyDivisionSetup.Inventory.InventoryGLSetting;

                case CaltaNiaUtility.FCAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.FCAMenuMaster.CuttingOrder:
                    return InfoCluster.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;

                case CaltaNiaUtility.FCAMenuMaster.ProductionInvoice:
                    return InfoCluster.CompanyDivisionSetup.Inventory.ServiceOutwardGLSetting;

                default:
                    if (ItemTag.SaleOrPurchase == CaltaNiaUtility.FCASalePurchaseType.Sale)
                        return InfoCluster.CompanyDivisionSetup.Inventory.SalesGLSetting;
                    else if (ItemTag.SaleOrPurchase == CaltaNiaUtility.FCASalePurchaseType.Purchase)
                        return InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                    else
                        return CaltaNiaUtility.FCALedgerMappingBasedOn.CompanyWise;
            }
        }

        /// <summary>
        /// Check Inventroy Posting GL Is Item Wise Or Not
        /// </summary>
        /// <returns>True or False</returns>
        public bool IsItemWiseInventoryGL()
        {
            return CaltaNiaUtility.FCAConvert.IsItemWiseGLMapping(InfoCluster.CompanyDivisionSetup.Inventory.InventoryGLSetting);
        }

        /// <summary>
        /// Check COGS Posting GL Is Item Wise Or Not
        /// </summary>
        /// <returns>True or False</returns>
        public bool IsItemWiseCOGsGL()
        {
            return CaltaNiaUtility.FCAConvert.IsItemWiseGLMapping(InfoCluster.CompanyDivisionSetup.Inventory.COGsGLSetting);
        }
        
        /// <summary>
        /// Check Posting GL Is Item Wise Or Not
        /// </summary>
        /// <param name="ItemTag">Item Tag</param>
        /// <returns>True or False</returns>
        public bool IsItemWisePostingGL(CaltaNiaUtility.FCAItemTag ItemTag)
        {
            CaltaNiaUtility.FCALedgerMappingBasedOn PostingGLMapping = CaltaNiaUtility.FCALedgerMappingBasedOn.CompanyWise;

            switch (ItemTag.MenuButtonType)
            {
                case CaltaNiaUtility.FCAMenuMaster.ContraEntry:
                case CaltaNiaUtility.FCAMenuMaster.ExportInvoice:
                case CaltaNiaUtility.FCAMenuMaster.ReceiptCreditNote:
                case CaltaNiaUtility.FCAMenuMaster.PaymentDebitNote:
                case CaltaNiaUtility.FCAMenuMaster.JournalEntry:
                case CaltaNiaUtility.FCAMenuMaster.Service_OutWeb:
                case CaltaNiaUtility.FCAMenuMaster.DebitNote:
                case CaltaNiaUtility.FCAMenuMaster.ItemOpeningBalance:
                case CaltaNiaUtility.FCAMenuMaster.ItemOpeningBalance_USN:
                    return false;

                case CaltaNiaUtility.FCAMenuMaster.JobworkChallan:
                    if (InfoCluster.CompanyDivisionSetup.Inventory.IntegrateInventoryWithFinance == CaltaNiaUtility.FCAYesNo.Yes)
                        return false;
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                    break;
                case CaltaNiaUtility.FCAMenuMaster.Service_InWeb:
                    if (InfoCluster.CompanyDivisionSetup.Inventory.IntegrateInventoryWithFinance == CaltaNiaUtility.FCAYesNo.Yes)
                        return false;
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;
                    break;

                case CaltaNiaUtility.FCAMenuMaster.SpinningPackingList:
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;
                    break;

                case CaltaNiaUtility.FCAMenuMaster.ProducationSlip:
                case CaltaNiaUtility.FCAMenuMaster.ProductionOrder:
                case CaltaNiaUtility.FCAMenuMaster.CuttingOrder:
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.ServiceInwardGLSetting;
                    break;

                case CaltaNiaUtility.FCAMenuMaster.Service_OutWorkWeb:
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.ServiceOutwardGLSetting;
                    break;

                case CaltaNiaUtility.FCAMenuMaster.ProductionInvoice:
                case CaltaNiaUtility.FCAMenuMaster.KanInvoice:
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.ServiceOutwardGLSetting;
                    break;

                case CaltaNiaUtility.FCAMenuMaster.PackagingSlip:
                    PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                    break;

                default:
                    if (ItemTag.SaleOrPurchase == CaltaNiaUtility.FCASalePurchaseType.Sale || ItemTag.SaleOrPurchase == CaltaNiaUtility.FCASalePurchaseType.Purchase)
                    {
                        if (ItemTag.SaleOrPurchase == CaltaNiaUtility.FCASalePurchaseType.Sale)
                            PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.SalesGLSetting;
                        else if (ItemTag.SaleOrPurchase == CaltaNiaUtility.FCASalePurchaseType.Purchase)
                            PostingGLMapping = InfoCluster.CompanyDivisionSetup.Inventory.PurchaseGLSetting;
                    }
                    break;
            }

            return CaltaNiaUtility.FCAConvert.IsItemWiseGLMapping(PostingGLMapping);
        }

    }
}
