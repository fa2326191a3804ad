/*
 * Holds item, voucher, party, location, currency and attribute IDs, together with a date, entry
 * type, quantity, amount and excise type, as public fields. ClearData resets most of them so an
 * instance can be reused.
 */
using System;
using CaltaNiaUtility;

namespace NorlaRex
{
    public class LANRERIAItemDataInput
    {
        public string LinkageItemID = string.Empty;
        public Guid ItemID = Guid.Empty;
        public Guid VoucherID = Guid.Empty;
        public Guid SubItemID = Guid.Empty;
        public Guid UPCID = Guid.Empty;
        public Guid PartyID = Guid.Empty;
        public Guid SubPartyID = Guid.Empty;
        public Guid BrandID = Guid.Empty;
        public Guid OnlineStateID = Guid.Empty;
        public Guid BranchID = Guid.Empty;
        public Guid DivisionID = Guid.Empty;
        public Guid CurrencyID = Guid.Empty;
        public Guid WarehouseID = Guid.Empty;
        public Guid ToWarehouseID = Guid.Empty;
        /// <summary>
        /// Ten slots. ClearData swaps in a new all-empty array rather than clearing this one, so a
        /// reference taken earlier keeps the old IDs.
        /// </summary>
        public Guid[] SDAttributeID = new Guid[10];
        public DateTime EffectiveFrom; 
        public LANRERIAMenuMaster EntryType;     
        public double Quantity;     
        public double Amount;
        public int ExciseType;

        /// <summary>
        /// ToWarehouseID and ExciseType are not reset. EffectiveFrom becomes
        /// LANRERIAConvert.DBMinimumDate, not the default DateTime that a new instance starts with.
        /// </summary>
        public void ClearData()
        {
            LinkageItemID = string.Empty;
            ItemID = Guid.Empty;
            VoucherID = Guid.Empty;
            SubItemID = Guid.Empty;
            BrandID = Guid.Empty;
            UPCID = Guid.Empty;
            PartyID = Guid.Empty;
            SubPartyID = Guid.Empty;
            OnlineStateID = Guid.Empty;
            BranchID = Guid.Empty;
            DivisionID = Guid.Empty;
            CurrencyID = Guid.Empty;
            WarehouseID = Guid.Empty;
            SDAttributeID = new Guid[10];
            EffectiveFrom = LANRERIAConvert.DBMinimumDate;
            EntryType = LANRERIAMenuMaster.Blank;
            Quantity = 0;
            Amount = 0;
        }
    }
}
