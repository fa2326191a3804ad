namespace CaltaNiaUtility
{
    /// <summary>
    /// An ID and a name of a master record (ledger, sub-ledger, party, attribute …).
    /// </summary>
    public class LANRERIAIDName
    {
        public string id = string.Empty;
        public string name = string.Empty;

        public void SetValue(string strID, string strName)
        {
            id = strID;
            name = strName;
        }
    }

    /// <summary>
    /// A posting ledger: the ledger, the party or sub-ledger under it and the sub-party.
    /// </summary>
    public class LANRERIALedger
    {
        public LANRERIAIDName Ledger = new LANRERIAIDName();
        public LANRERIAIDName Party_SubLedger = new LANRERIAIDName();
        public LANRERIAIDName SubParty = new LANRERIAIDName();

        public void CopyFrom(LANRERIALedger source)
        {
            Ledger.SetValue(source.Ledger.id, source.Ledger.name);
            Party_SubLedger.SetValue(source.Party_SubLedger.id, source.Party_SubLedger.name);
            SubParty.SetValue(source.SubParty.id, source.SubParty.name);
        }
    }
}
