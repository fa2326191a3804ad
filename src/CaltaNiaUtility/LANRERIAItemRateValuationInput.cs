using System;
using System.Data;

namespace CaltaNiaUtility
{
    /// <summary>
    /// What a stock valuation rate is asked for: the item and where, when and from which data.
    /// </summary>
    public class LANRERIAItemRateValuationInput
    {
        public Guid ItemID;
        public Guid SubItemID;
        public Guid UPCID;
        public Guid SDAttribID1;
        public Guid SDAttribID2;
        public Guid DivisionID;
        public Guid BranchID;
        public Guid GodownID;
        public Guid CurrencyID;
        public Guid PartyID;
        public Guid SubPartyID;
        public Guid VoucherID;
        public DateTime EffectiveFrom;
        public string balance;
        public DataSet DsItemRateFromStock;
        public DataSet DsItemRateMasterBased;
        public DataSet DsItemTaxMasterBased;
    }
}
