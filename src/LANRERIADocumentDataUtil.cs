/*
 * Holds the data carried for one document: an input bundle of IDs, voucher date and type codes; a
 * bundle of party, tax, transport, ledger, discount and miscellaneous values; and a lookup of
 * default sub-item and sub-detail attribute values keyed by screen and group. The two data classes
 * each offer ClearData, which resets most of their fields so an instance can be reused for another
 * document. The item-property class answers default-value questions in two steps: an
 * Is...Applicable check, then a Get... method that calls that check first and returns Guid.Empty
 * when it fails.
 */
using System;
using System.Collections.Generic;

using CaltaNiaUtility;

namespace NorlaRex
{
    public class LANRERIADocumentDataInput
    {
        public System.DateTime VoucherDate = DateTime.MinValue;
        public int GSTType = 0;
        public LANRERIAServiceInOutType ServiceInOutType;
        public int ExciseType = 0;

        /// <summary>
        /// Sets the ID fields to Guid.Empty and the type codes to 0, but leaves BrandID and
        /// ServiceInOutType as they are.
        /// </summary>
        public void ClearData()
        {
            CurrencyID = Guid.Empty;
            PartyID = Guid.Empty;
            SubPartyID = Guid.Empty;
            OnlineStateID = Guid.Empty;
            VoucherID = Guid.Empty;
            // ClearData sets the date to LANRERIAConvert.DBMinimumDate, while the field starts at
            // DateTime.MinValue, so a fresh instance and a cleared one can hold different dates.
            VoucherDate = LANRERIAConvert.DBMinimumDate;
            BranchID = Guid.Empty;
            DivisionID = Guid.Empty;
            GodownID = Guid.Empty;
            ExciseType = 0; 
            GSTType = 0;
        }

        public Guid CurrencyID = Guid.Empty;
        public Guid PartyID = Guid.Empty;
        public Guid BrandID = Guid.Empty;
        public Guid SubPartyID = Guid.Empty;
        public Guid OnlineStateID = Guid.Empty;
        public Guid VoucherID = Guid.Empty;
        public Guid DivisionID = Guid.Empty;
        public Guid BranchID = Guid.Empty;
        public Guid GodownID = Guid.Empty;
    }

    public class LANRERIADocumentData
    {
        public double ConversionRate = 0;
        public bool UpdatePostingGL = false;
        public bool UpdateTaxCode = false;

        /// <summary>
        /// Strings become empty, Guids become Guid.Empty and numbers become 0. AgentName,
        /// CreditDaysBasedOn, Distance, UpdatePostingGL and UpdateTaxCode are not touched, so they
        /// carry over into the next use of the instance.
        /// </summary>
        public void ClearData()
        {
            ConversionRate = 0;
            SalesTeamName =string.Empty; 
            SalesmanID =Guid.Empty; 
            AgentID =Guid.Empty;
            Extin1 = string.Empty;
            Extin2 = string.Empty;
            Extin3 = string.Empty;
            Extin4 = string.Empty;
            Extin5 = string.Empty;
            Extin6 = string.Empty;
            Extin7 = string.Empty;
            Extin8 = string.Empty;
            Extin9 = string.Empty;
            Extin10 = string.Empty;
            Address = string.Empty;
            TINNo = string.Empty;
            CSTNo = string.Empty;
            GSTNo = string.Empty;
            GSTEffectiveFrom = LANRERIAConvert.DBMinimumDate;
            TransporterName = string.Empty;
            TransporterID = Guid.Empty;
            Destination = string.Empty;
            // The three ledgers are replaced with new objects rather than cleared, so any other
            // holder of the old ledger objects still sees their previous values.
            PostingLedger = new LANRERIALedger();
            InventoryLedger = new LANRERIALedger();
            COGsLedger = new LANRERIALedger();
            Discount1 = 0;
            Discount2 = 0;
            PromotionDiscount1 = 0;
            CardDiscount = 0;
            PartyBalance = 0;
            SubPartyBalance = 0;
            CreditDays = 0;
            TaxCode = string.Empty;
            TaxCodeID = Guid.Empty;
            // Zeroes the existing Misc array in place and assumes it has at least ten elements. An
            // array shorter than ten would throw IndexOutOfRangeException here.
            for (int i = 0; i < 10; i++)
            {
                Misc[i] = 0;
            }
        } 

        public string SalesTeamName = string.Empty;
        public Guid SalesmanID = Guid.Empty;
        public string AgentName = string.Empty; 
        public Guid AgentID = Guid.Empty;
        public string Extin1 = string.Empty;
        public string Extin2 = string.Empty;
        public string Extin3 = string.Empty;
        public string Extin4 = string.Empty;
        public string Extin5 = string.Empty;
        public string Extin6 = string.Empty;
        public string Extin7 = string.Empty;
        public string Extin8 = string.Empty;
        public string Extin9 = string.Empty;
        public string Extin10 = string.Empty;
        public string Address = string.Empty;
        public string TINNo = string.Empty;
        public string CSTNo = string.Empty;
        public string GSTNo = string.Empty;
        /// <summary>
        /// Starts at the same DBMinimumDate value that ClearData writes, so a new instance and a
        /// cleared one agree on this date.
        /// </summary>
        public System.DateTime GSTEffectiveFrom = LANRERIAConvert.DBMinimumDate;
        public string TransporterName = string.Empty;
        public Guid TransporterID = Guid.Empty;
        public string Destination = string.Empty;
        public LANRERIALedger PostingLedger = new LANRERIALedger();
        public LANRERIALedger InventoryLedger = new LANRERIALedger();
        public LANRERIALedger COGsLedger = new LANRERIALedger();
        /// <summary>
        /// Ten general-purpose numeric slots; ClearData zeroes them without creating a new array.
        /// </summary>
        public double[] Misc = new double[10];
        public double Discount1 = 0;
        public double Discount2 = 0;
        public double PromotionDiscount1 = 0;
        public double CardDiscount = 0;
        public double PartyBalance = 0;
        public double SubPartyBalance = 0;
        public int CreditDays = 0;
        public LANRERIACreditDaysBasedOn CreditDaysBasedOn;
        public double Distance = 0;
        /// <summary>
        /// TaxCode has no initializer, so it is null on a new instance until ClearData sets it to
        /// string.Empty.
        /// </summary>
        public string TaxCode;
        public Guid TaxCodeID;
    }

    public class LANRERIADocumentItemProperty
    {
        /// <summary>
        /// AttribIndex is 1-based while the stored attribute_index is 0-based, so AttribIndex 3
        /// matches an entry with attribute_index 2. Returns false when the dictionary is null or
        /// empty, when the screen key is missing, or when that screen's list is null or empty.
        /// </summary>
        public bool IsSubDetailAttributeDefaultValueApplicable(LANRERIAMenuMaster ObjectID, Guid GroupID, int AttribIndex)
        {
            if (dicDefaultSDAttribute != null && dicDefaultSDAttribute.Count > 0)
            {
                if (dicDefaultSDAttribute.ContainsKey(ObjectID))
                {
                    if (dicDefaultSDAttribute[ObjectID].DefaultSDAttributeList_forGroup != null && dicDefaultSDAttribute[ObjectID].DefaultSDAttributeList_forGroup.Count > 0)
                    {
                        foreach (FCANDocumentDefaultSDAttribute x in dicDefaultSDAttribute[ObjectID].DefaultSDAttributeList_forGroup)
                        {
                            // The group id is converted with LANRERIAConvert.ToGuid before it is
                            // compared with GroupID.
                            if (LANRERIAConvert.ToGuid(x.group.id) == GroupID && x.attribute_index + 1 == AttribIndex)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The lookup is two-level, screen to group to default GUID. Only the presence of the keys
        /// is checked, not the stored value.
        /// </summary>
        public bool IsSubItemDefaultValueApplicable(LANRERIAMenuMaster ObjectID, Guid GroupID)
        {
            if (dicDefaultSubItem != null && dicDefaultSubItem.Count > 0)
            {
                if (dicDefaultSubItem.ContainsKey(ObjectID))
                {
                    if (dicDefaultSubItem[ObjectID].ContainsKey(GroupID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Because the not-applicable case also returns Guid.Empty, a caller cannot tell "no
        /// default" apart from a default that was stored as Guid.Empty.
        /// </summary>
        public Guid GetSubItemDefaultValue(LANRERIAMenuMaster ObjectID, Guid GroupID)
        {
            if (!IsSubItemDefaultValueApplicable(ObjectID, GroupID))
            {
                return Guid.Empty;
            }
            return dicDefaultSubItem[ObjectID][GroupID];
        }

        /// <summary>
        /// Runs the applicability check first, then scans the same list again with the same match
        /// rule, written as attribute_index == AttribIndex - 1. When several entries match, the
        /// first one in list order supplies the result.
        /// </summary>
        public Guid GetSubDetailAttributeDefaultValue(LANRERIAMenuMaster ObjectID, Guid GroupID, int AttribIndex)
        {
            if (!IsSubDetailAttributeDefaultValueApplicable(ObjectID, GroupID, AttribIndex))
            {
                return Guid.Empty;
            }
            foreach (FCANDocumentDefaultSDAttribute x in dicDefaultSDAttribute[ObjectID].DefaultSDAttributeList_forGroup)
            {
                if (LANRERIAConvert.ToGuid(x.group.id) == GroupID && x.attribute_index == AttribIndex - 1)
                {
                    return LANRERIAConvert.ToGuid(x.attribute.id);
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Maps each screen to an FCANDocumentItemProperty whose DefaultSDAttributeList_forGroup
        /// holds the group, attribute index and attribute entries that are searched above.
        /// </summary>
        public Dictionary<LANRERIAMenuMaster, FCANDocumentItemProperty> dicDefaultSDAttribute = new Dictionary<LANRERIAMenuMaster, FCANDocumentItemProperty>();
        /// <summary>
        /// Maps each screen to a dictionary from group ID to the default sub-item ID for that
        /// group.
        /// </summary>
        public Dictionary<LANRERIAMenuMaster, Dictionary<Guid, Guid>> dicDefaultSubItem = new Dictionary<LANRERIAMenuMaster, Dictionary<Guid, Guid>>();
        /// <summary>
        /// The default sub-detail attributes of the screen this property belongs to.
        /// </summary>
        public List<FCANDocumentDefaultSDAttribute> DefaultSDAttributeList_forGroup = new List<FCANDocumentDefaultSDAttribute>();

    }
}
