// Stand-in for the SQL Server databases that the application's own data access reaches. It is
// not SQL Server and runs no SQL: it answers from the tables it is loaded with (a DataSet XML
// file or tables added in code), keeps what it is given and records every call, so that the
// library's jobs can run where no SQL Server is.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using CaltaNiaUtility;
using NorlaRex;

public class SqlServerStandIn : IFCAUtilityDataAccess
{
    public DataSet Tables = new DataSet("StandIn");
    public List<string> Calls = new List<string>();
    public List<string> Messages = new List<string>();

    public static SqlServerStandIn Load(string dataSetXmlFile)
    {
        SqlServerStandIn standIn = new SqlServerStandIn();
        standIn.Tables.ReadXml(dataSetXmlFile);
        return standIn;
    }

    /// <summary>Adds a table with the given columns and rows, and returns it.</summary>
    public DataTable AddTable(string name, string[] columns, params object[][] rows)
    {
        DataTable table = Tables.Tables.Contains(name) ? Tables.Tables[name] : Tables.Tables.Add(name);
        foreach (string column in columns.Where(c => !table.Columns.Contains(c)))
            table.Columns.Add(column, typeof(object));
        foreach (object[] row in rows)
            table.Rows.Add(row);
        return table;
    }

    public DataSet GetData(FCADBQueries.LANRERIAGetQueryType queryType, FCADBQueries.LANRERIAGetQuerySubType querySubType, string strDBName, params object[] objParameters)
    {
        Calls.Add(string.Format("GetData {0}/{1} on {2} ({3})", queryType, querySubType, strDBName, Show(objParameters)));
        DataSet result = new DataSet();
        string name = querySubType.ToString();
        for (int i = 0; Tables.Tables.Contains(i == 0 ? name : name + "_" + i); i++)
            result.Tables.Add(Tables.Tables[i == 0 ? name : name + "_" + i].Copy());
        return result;
    }

    public DataSet GetData(string strQuery, string strDBName, string[] inSearchParams)
    {
        Calls.Add(string.Format("GetData SQL on {0}: {1} ({2})", strDBName, strQuery, Show(inSearchParams)));
        DataSet result = new DataSet();
        Match match = Regex.Match(strQuery ?? string.Empty, @"\bFROM\s+(?:\[?\w+\]?\.\.?)*\[?(\w+)\]?", RegexOptions.IgnoreCase);
        if (match.Success && Tables.Tables.Contains(match.Groups[1].Value))
            result.Tables.Add(Tables.Tables[match.Groups[1].Value].Copy());
        return result;
    }

    public int SetData(FCADBQueries.LANRERIASetQueryType QueryType, FCADBQueries.LANRERIASetQuerySubType setQuerySubType, string strDBName, object[] objParameters, byte[][] arrBinaryData = null)
    {
        Calls.Add(string.Format("SetData {0}/{1} on {2} ({3})", QueryType, setQuerySubType, strDBName, Show(objParameters)));
        objParameters = objParameters ?? new object[0];
        DataTable table = AddTable(setQuerySubType.ToString(), new string[0]);
        for (int i = table.Columns.Count; i < objParameters.Length; i++)
            table.Columns.Add("Column" + (i + 1), typeof(object));
        table.Rows.Add(objParameters);
        return 1;
    }

    public void StatusBarMessage(LANRERIAStatusBarElement element, string message)
    {
        Messages.Add(element + ": " + message);
        Console.WriteLine("[status " + element + "] " + message);
    }

    public void ShowMessageBox(string strTitle, string strMessage = "")
    {
        Messages.Add(strTitle + (string.IsNullOrEmpty(strMessage) ? "" : " | " + strMessage));
        Console.WriteLine("[message] " + strTitle + (string.IsNullOrEmpty(strMessage) ? "" : " | " + strMessage));
    }

    static string Show(IEnumerable<object> values)
    {
        return values == null ? "" : string.Join(", ", values.Select(v => v == null ? "null" : v.ToString()));
    }
}
