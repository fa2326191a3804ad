/*
 * Holds a user's default branch, brand, warehouse and division IDs, the allowed-scope strings,
 * employee data and a grace-period day count as plain settable properties, with no logic of its
 * own.
 */
using System;
using CaltaNiaUtility;


namespace NorlaRex
{
    public class LANRERIAUserDataRights
    {
        public LANRERIAEmployeeData EmployeeData { get; set; }
        public Guid DefaultBranchID { get; set; }
        public Guid DefaultBrandID { get; set; }
        public Guid DefaultWarehouseID { get; set; }
        public Guid DefaultDivisionID { get; set; }

        public string AllowedDivisions { get; set; }
        public string AllowedWarehouses { get; set; }
        public string AllowedItemGroups { get; set; }        
        public string AllowedBranch { get; set; }

        public int GracePeriodExceedDays { get; set; }

    }
}
