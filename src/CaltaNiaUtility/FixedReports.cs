namespace CaltaNiaUtility
{
    /// <summary>
    /// IDs of the fixed reports that the report engine customises by ID.
    /// </summary>
    public static class FixedReports
    {
        public const string ChildPartPurchasePlanning = "f3ee0d27-506b-5c1d-a149-2b28f17aa75b";
        public const string ChildPartPurchasePlanningOut = "e0d46b8c-5bfc-5388-bfca-5d1f9e7555a8";
    }
}
