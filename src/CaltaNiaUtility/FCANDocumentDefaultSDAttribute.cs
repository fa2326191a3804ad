namespace CaltaNiaUtility
{
    /// <summary>
    /// A default sub-detail attribute of a document: the attribute at a 0-based position of an
    /// item group.
    /// </summary>
    public class FCANDocumentDefaultSDAttribute
    {
        public LANRERIAIDName group = new LANRERIAIDName();
        public int attribute_index;
        public LANRERIAIDName attribute = new LANRERIAIDName();
    }
}
