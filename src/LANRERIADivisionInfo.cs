/*
 * Holds a division's identity and print details, along with the date ranges locked for that
 * division. It fills those ranges from a company database. A caller sets LoginDivisionID first,
 * because the load query uses it as its only parameter.
 */
using CaltaNiaUtility;
using System;
using System.Collections.Generic;
using System.Data;

namespace NorlaRex
{
    public class LANRERIADivisionInfo : IFCAUtilityData
    {
        public string Name { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Always reads true, and any assignment is ignored.
        /// </summary>
        public bool Initialized
        {
            get { return true; }
            set { }
        }
        public Guid LoginDivisionID { get; set; }
        public string PrintName { get; set; }
        public string Alias { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Phone { get; set; }

        public List<LANRERIAPeriod> ListLockPeriod { get; set; }

        public LANRERIADivisionInfo()
        {
            // Created here so the list is never null before the first load.
            ListLockPeriod = new List<LANRERIAPeriod>();
        }

        public void LoadLockPeriodInCompany(string strCompanyDBName, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            // A blank database name returns early, which keeps any previously loaded periods.
            if (string.IsNullOrWhiteSpace(strCompanyDBName))
                return;

            var objPara = new object[] { LoginDivisionID };
            DataSet ds = LANRERIAStaticDataAccessFunctions.GetDataSet
                (iUtilityDataAccess, CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.COMMON, CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.GETLOCKPERIODINFO_725, strCompanyDBName, objPara, true);
            // Cleared after the query, so a reload replaces the periods rather than appending to
            // them. If the data set fails validation, the list stays empty.
            ListLockPeriod.Clear();
            if (!LANRERIAValidateData.IsNotValidDataSet(ds))
            {
                // Only the first table is read, and each row becomes one period.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var period = new LANRERIAPeriod();
                    period.FromDate = LANRERIAConvert.ToDateTime(dr["PeriodFrom"]);
                    period.ToDate = LANRERIAConvert.ToDateTime(dr["PeriodTo"]);
                    ListLockPeriod.Add(period);
                }
            }

        }

    }
}
