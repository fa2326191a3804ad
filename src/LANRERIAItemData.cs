/*
 * Holds one item's rates, discounts, excise, GST cess and service tax values, unit IDs and names,
 * and stock levels as public fields, plus a separate holder for balance quantities. Callers set
 * the fields directly, with no checks. ClearData puts most item fields back to zero, empty string
 * or Guid.Empty, so one instance can be reused from item to item.
 */
using System;
using System.Data;
using CaltaNiaUtility;

namespace NorlaRex
{
    public class LANRERIAItemData
    {
        /// <summary>
        /// Ten fixed slots. ClearData zeroes them in place with a hard-coded count of 10, so a
        /// shorter array assigned here would make it throw IndexOutOfRangeException.
        /// </summary>
        public double[] Misc = new double[10];

        public double ItemRate;
        public double MRP;
        public double MinRate;

        public double Discount1;
        public double Discount2;
        public double PromotionDiscount1;
        public double CardDiscount;

        public double BED;
        public double EDU;
        public double Cess;

        public double GSTCessRate;

        public double AED;
        public double Abatement;
        public bool ExciseInclusiveOnOrderItem;
        public bool TaxInclusiveOnOrderItem;

        public double ServiceTaxRate;
        public double ServiceTaxEDU;
        public double ServiceTaxCess;

        public string TaxCode;
        /// <summary>
        /// Backing field for TaxCodeID. It starts as Guid.Empty, and ClearData sets that value
        /// again through the property.
        /// </summary>
        private Guid m_TaxCodeID = Guid.Empty;
        public Guid TaxCodeID
        {
            get { return m_TaxCodeID; }
            set { m_TaxCodeID = value; }
        }

        public Guid DocUnitID;
        public string DocUnitName;

        public Guid GPackUnitID;
        public string GPackUnitName;

        public Guid PackUnitID;
        public string PackUnitName;

        public Guid InventoryUnitID;
        public string InventoryUnitName;

        public Guid PurchaseUnitID;
        public string PurchaseUnitName;
        public Guid SalesUnitID;

        public double RatePer;
        public double StockQty;
        public double ParentDocQuantity;
        public double ParentDocRate;

        /// <summary>
        /// Internal, so only code in the same assembly can reach it, and ClearData leaves it as it
        /// is.
        /// </summary>
        internal DataSet dsDocumentDetail;
        public double MinimumLevel;
        public double ReOrderLevel;

        public double JwlProductionWastagePer;
        public Guid RateListID = Guid.Empty;

        /// <summary>
        /// MinRate, StockQty, both inclusive flags, the three service tax fields and
        /// dsDocumentDetail are not reset, so they keep the previous item's values. String fields
        /// end up as string.Empty, while on a new instance they are null.
        /// </summary>
        public void ClearData()
        {
            for (int i = 0; i < 10; i++)
            {
                Misc[i] = 0;
            }
            ItemRate = 0;
            JwlProductionWastagePer = 0;
            MRP = 0;

            Discount1 = 0;
            Discount2 = 0;
            PromotionDiscount1 = 0;
            CardDiscount = 0;

            BED = 0;
            EDU = 0;
            Cess = 0;
            GSTCessRate = 0;
            Abatement = 0;
            AED = 0;

            TaxCode = string.Empty;
            TaxCodeID = Guid.Empty;

            DocUnitID = Guid.Empty;
            DocUnitName = string.Empty;
            GPackUnitID = Guid.Empty;
            GPackUnitName = string.Empty;
            PackUnitID = Guid.Empty;
            PackUnitName = string.Empty;
            InventoryUnitID = Guid.Empty;
            InventoryUnitName = string.Empty;
            PurchaseUnitID = Guid.Empty;
            SalesUnitID = Guid.Empty;
            PurchaseUnitName = string.Empty;

            RatePer = 0;
            ParentDocQuantity = 0;
            ParentDocRate = 0;
            MinimumLevel = 0;
            ReOrderLevel = 0;
            RateListID = Guid.Empty;
        }
    }

    /// <summary>
    /// Balance quantities at four levels (item, sub item, UPC and sub detail attribute), each in
    /// grand pack, pack and stock units. All start at 0, and nothing here resets them.
    /// </summary>
    public class LANRERIAItemBalanceQuantityType
    {
        public double ItemGrandPackQty;
        public double ItemPackQty;
        public double ItemStockQty;

        public double SubItemGrandPackQty;
        public double SubItemPackQty;
        public double SubItemStockQty;

        public double UPCGrandPackQty;
        public double UPCPackQty;
        public double UPCStockQty;

        public double SubDetailAttributeGrandPackQty;
        public double SubDetailAttributePackQty;
        public double SubDetailAttributeStockQty;
    }
}
