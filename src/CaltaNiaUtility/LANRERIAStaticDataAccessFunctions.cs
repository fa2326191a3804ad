using System;
using System.Data;
using NorlaRex;

namespace CaltaNiaUtility
{
    /// <summary>
    /// Reads that the library makes itself, through the data access its caller hands in.
    /// </summary>
    public static class LANRERIAStaticDataAccessFunctions
    {
        /// <summary>
        /// Runs a stored query; with validate set, a result without rows comes back as null.
        /// </summary>
        public static DataSet GetDataSet(IFCAUtilityDataAccess dataAccess, FCADBQueries.LANRERIAGetQueryType queryType,
            FCADBQueries.LANRERIAGetQuerySubType querySubType, string strDBName, object[] parameters, bool validate)
        {
            DataSet dataSet = dataAccess.GetData(queryType, querySubType, strDBName, parameters);
            return validate && LANRERIAValidateData.IsNotValidDataSet(dataSet) ? null : dataSet;
        }

        /// <summary>True when the server that holds strCompanyDBName has a database named strDBName.</summary>
        public static bool IsDataBaseExists(string strDBName, string strCompanyDBName, IFCAUtilityDataAccess dataAccess)
        {
            return !LANRERIAValidateData.IsNotValidDataSet(dataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonQueries,
                FCADBQueries.LANRERIAGetQuerySubType.DataBaseExists, strCompanyDBName, strDBName));
        }

        /// <summary>True when the user may open the company.</summary>
        public static bool IsPermittedCompany(Guid companyID, Guid userID, string strCompanyDBName, IFCAUtilityDataAccess dataAccess)
        {
            return !LANRERIAValidateData.IsNotValidDataSet(dataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.CommonQueries,
                FCADBQueries.LANRERIAGetQuerySubType.PermittedCompany, strCompanyDBName, companyID, userID));
        }
    }
}
