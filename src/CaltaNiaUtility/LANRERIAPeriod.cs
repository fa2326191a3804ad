using System;

namespace CaltaNiaUtility
{
    /// <summary>
    /// A date range, both ends included.
    /// </summary>
    public class LANRERIAPeriod
    {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
    }
}
