/*
 * Declares the contracts through which report code reaches data and the user interface.
 * IFCAUtilityData exposes only an Initialized flag. IFCAUtilityDataAccess fetches DataSets either
 * by query type and subtype or from a raw query string, writes data with optional binary payloads,
 * and posts status-bar and message-box text.
 */
#region Using
using CaltaNiaUtility;
using System;
using System.Data;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
#endregion
namespace NorlaRex
{
    //----------- Interfaces To Data Access

    public interface IFCAUtilityData
    {
        /// <summary>
        /// Must be true after the successfull initialization of implementation.
        /// </summary>
        bool Initialized { get; set; }
    }

    public interface IFCAUtilityDataAccess
    {
        DataSet GetData(FCADBQueries.LANRERIAGetQueryType queryType, FCADBQueries.LANRERIAGetQuerySubType querySubType, string strDBName, params object[] objParameters);
        /// <summary>
        /// In the callers shown, each entry of inSearchParams sits at the index that was passed to
        /// FCADBQueries.CommaSeperatedIDs when that IN clause was built into strQuery.
        /// </summary>
        DataSet GetData(string strQuery, string strDBName, string[] inSearchParams);
        int SetData(FCADBQueries.LANRERIASetQueryType QueryType, FCADBQueries.LANRERIASetQuerySubType setQuerySubType,
                           string strDBName, object[] objParameters, Byte[][] arrBinaryData = null);
        void StatusBarMessage(LANRERIAStatusBarElement element, string message);
        void ShowMessageBox(string strTitle, string strMessage = "");
    }
}
