// Stand-in for the SQL Server databases that the application's own data access reaches. It is
// not SQL Server and runs no SQL: it answers from the tables it is loaded with (a DataSet XML
// file or tables added in code), keeps what it is given and records every call, so that the
// library's jobs can run where no SQL Server is.
//
// - Columns of the XML file whose values are all whole numbers read as numbers, the rest as text.
// - A query type answers with copies of the table named after its subtype (then _1, _2 …), or
//   of the table that the optional StandInRoute table (Subtype, Table) names for it.
// - A criterion handed in as text ("And …" or "Where …") narrows the rows by each of its "And"
//   parts that reads as a DataTable filter; parts that do not (Exists, sub-queries) are passed over.
//   The rows kept stay in the table's order.
// - A statement handed in as text, or passed as SQL, answers with the table after its first
//   top-level FROM, narrowed by its top-level WHERE in the same way (an empty table when it
//   holds no such table, as a query that finds nothing answers) and sorted by the columns of its
//   top-level ORDER BY that the table holds (others are passed over). Its IN lists of search
//   parameters (STRING_SPLIT(@InSearchParamN, ',')) read as the lists passed with it. Parts
//   joined by a top-level UNION ALL answer with the rows of each part.
// - A statement that reads from a bracketed sub-query (From (Select …) As A), or that is
//   bracketed itself (as the parts of a UNION are), answers as its first bracketed statement.
// - A StandInRoute row with a When text sends a statement on its Subtype table that holds that
//   text to its Table, so that statements of different shapes on one table read their own rows.
// - LANRERIA_QUERY_FORMATDATE(x) and Convert(DateTime, 'x', 103) (day first, in any case) in a
//   criterion read as the date x written yyyy-MM-dd (as the sample data writes dates),
//   LANRERIA_QUERY_FORMATUNIQUEID(x) as the text 'x'.
// - SetData keeps its values as a row of the subtype's (or routed) table; a statement handed to
//   it is recorded only.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CaltaNiaUtility;
using NorlaRex;

public class SqlServerStandIn : IFCAUtilityDataAccess
{
    static readonly CultureInfo DayFirst = new CultureInfo("en-GB");
    public DataSet Tables = new DataSet("StandIn");
    public List<string> Calls = new List<string>();
    public List<string> Messages = new List<string>();

    public static SqlServerStandIn Load(string dataSetXmlFile)
    {
        SqlServerStandIn standIn = new SqlServerStandIn();
        standIn.ReadXml(dataSetXmlFile);
        return standIn;
    }

    /// <summary>Adds the tables (or the rows, to tables it holds) of a DataSet XML file.</summary>
    public void ReadXml(string dataSetXmlFile)
    {
        DataSet text = new DataSet();
        text.ReadXml(dataSetXmlFile);
        foreach (DataTable table in text.Tables)
        {
            DataTable typed = Tables.Tables.Contains(table.TableName) ? Tables.Tables[table.TableName] : Tables.Tables.Add(table.TableName);
            foreach (DataColumn column in table.Columns.Cast<DataColumn>().Where(c => !typed.Columns.Contains(c.ColumnName)))
            {
                long number;
                string[] values = table.Rows.Cast<DataRow>().Select(row => row[column].ToString()).Where(value => value != "").ToArray();
                bool whole = values.Length > 0 && values.All(value => long.TryParse(value, out number));
                typed.Columns.Add(column.ColumnName, whole ? typeof(long) : typeof(string));
            }
            foreach (DataRow row in table.Rows)
            {
                DataRow added = typed.NewRow();
                foreach (DataColumn column in table.Columns)
                    if (!(row[column] is string && (string)row[column] == ""))
                        added[column.ColumnName] = row[column];
                typed.Rows.Add(added);
            }
        }
    }

    /// <summary>Adds a table with the given columns and rows (or rows to it), and returns it.</summary>
    public DataTable AddTable(string name, string[] columns, params object[][] rows)
    {
        DataTable table = Tables.Tables.Contains(name) ? Tables.Tables[name] : Tables.Tables.Add(name);
        foreach (string column in columns.Where(c => !table.Columns.Contains(c)))
            table.Columns.Add(column, typeof(object));
        foreach (object[] row in rows)
            table.Rows.Add(row);
        return table;
    }

    string TableOf(string subType, string statement = null)
    {
        if (Tables.Tables.Contains("StandInRoute"))
            foreach (DataRow route in Tables.Tables["StandInRoute"].Rows)
            {
                string when = route.Table.Columns.Contains("When") ? route["When"].ToString() : "";
                if (route["Subtype"].ToString() == subType && (statement == null ? when == "" : when != "" && statement.Contains(when)))
                    return route["Table"].ToString();
            }
        return subType;
    }

    public DataSet GetData(FCADBQueries.LANRERIAGetQueryType queryType, FCADBQueries.LANRERIAGetQuerySubType querySubType, string strDBName, params object[] objParameters)
    {
        Calls.Add(string.Format("GetData {0}/{1} on {2} ({3})", queryType, querySubType, strDBName, Show(objParameters)));
        string statement = objParameters != null && objParameters.Length > 0 ? objParameters[0] as string : null;
        if (statement != null && Regex.IsMatch(statement, @"^\s*(Select|With)\b", RegexOptions.IgnoreCase))
            return Answer(statement);
        DataSet result = new DataSet();
        string name = TableOf(querySubType.ToString());
        for (int i = 0; Tables.Tables.Contains(i == 0 ? name : name + "_" + i); i++)
        {
            DataTable table = Tables.Tables[i == 0 ? name : name + "_" + i];
            foreach (string criterion in (objParameters ?? new object[0]).OfType<string>().Where(p => Regex.IsMatch(p, @"^\s*(And|Where)\s", RegexOptions.IgnoreCase)))
                table = Narrow(table, Regex.Replace(criterion, @"^\s*(And|Where)\s", "", RegexOptions.IgnoreCase));
            result.Tables.Add(table.Copy());
        }
        return result;
    }

    public DataSet GetData(string strQuery, string strDBName, string[] inSearchParams)
    {
        Calls.Add(string.Format("GetData SQL on {0}: {1} ({2})", strDBName, strQuery, Show(inSearchParams)));
        string statement = Regex.Replace(strQuery ?? string.Empty, @"Select Value From STRING_SPLIT\(@InSearchParam(\d+), ','\)", list => inSearchParams == null || int.Parse(list.Groups[1].Value) >= inSearchParams.Length ? list.Value
            : "'" + string.Join("','", inSearchParams[int.Parse(list.Groups[1].Value)].Split(',').Select(id => id.Trim(' ', '\'').Replace("'", "''"))) + "'");
        return Answer(statement);
    }

    /// <summary>The table after the statement's first top-level FROM, narrowed by its top-level WHERE.</summary>
    DataSet Answer(string statement)
    {
        DataSet result = new DataSet();
        string topLevel = TopLevel(statement);
        Match union = Regex.Match(topLevel, @"\bUNION\s+ALL\b", RegexOptions.IgnoreCase);
        if (union.Success)
        {
            result = Answer(statement.Substring(0, union.Index));
            foreach (DataRow row in Answer(statement.Substring(union.Index + union.Length)).Tables[0].Rows)
                result.Tables[0].ImportRow(row);
            return result;
        }
        Match inner = Regex.Match(topLevel, @"^\s*\(|\bFROM\s*\(|\bFROM\b", RegexOptions.IgnoreCase);
        if (inner.Success && inner.Value.EndsWith("("))
        {
            int open = inner.Index + inner.Length - 1, close = open + 1;
            for (int depth = 1; depth > 0 && close < statement.Length; close++)
                depth += statement[close] == '(' ? 1 : statement[close] == ')' ? -1 : 0;
            return Answer(statement.Substring(open + 1, close - open - 2));
        }
        Match from = Regex.Match(topLevel, @"\bFROM\s+(?:\[?\w+\]?\.\.?)*\[?(\w+)\]?", RegexOptions.IgnoreCase);
        string name = from.Success ? TableOf(from.Groups[1].Value, statement) : "Table";
        if (!Tables.Tables.Contains(name))
        {
            result.Tables.Add(name);
            return result;
        }
        DataTable table = Tables.Tables[name];
        Match where = Regex.Match(topLevel, @"\bWHERE\b", RegexOptions.IgnoreCase);
        if (where.Success)
        {
            string criterion = statement.Substring(where.Index + 5);
            Match end = Regex.Match(TopLevel(criterion), @"\b(GROUP|ORDER)\s+BY\b", RegexOptions.IgnoreCase);
            table = Narrow(table, end.Success ? criterion.Substring(0, end.Index) : criterion);
        }
        Match order = Regex.Match(topLevel, @"\bORDER\s+BY\b", RegexOptions.IgnoreCase);
        if (order.Success)
            table = Ordered(table, statement.Substring(order.Index + order.Length));
        result.Tables.Add(table.Copy());
        return result;
    }

    /// <summary>
    /// The rows sorted by the columns of an ORDER BY list that the table holds, in turn (the rest
    /// of the list is passed over): nulls first, texts without regard to case, rows that tie in
    /// the table's order.
    /// </summary>
    static DataTable Ordered(DataTable table, string orderBy)
    {
        IOrderedEnumerable<DataRow> rows = null;
        foreach (string item in orderBy.Split(','))
        {
            Match key = Regex.Match(item, @"^\s*(?:\w+\.)?\[?(\w+)\]?(\s+(?:ASC|DESC))?\s*$", RegexOptions.IgnoreCase);
            if (!key.Success || !table.Columns.Contains(key.Groups[1].Value))
                continue;
            string column = key.Groups[1].Value;
            bool descending = key.Groups[2].Value.Trim().Equals("DESC", StringComparison.OrdinalIgnoreCase);
            Func<DataRow, object> value = row => row[column];
            rows = rows == null ? (descending ? table.Rows.Cast<DataRow>().OrderByDescending(value, SqlOrder) : table.Rows.Cast<DataRow>().OrderBy(value, SqlOrder))
                : descending ? rows.ThenByDescending(value, SqlOrder) : rows.ThenBy(value, SqlOrder);
        }
        if (rows == null)
            return table;
        DataTable sorted = table.Clone();
        foreach (DataRow row in rows.ToList())
            sorted.ImportRow(row);
        return sorted;
    }

    static readonly IComparer<object> SqlOrder = Comparer<object>.Create((x, y) =>
        x is DBNull || y is DBNull ? (y is DBNull ? 1 : 0) - (x is DBNull ? 1 : 0)
        : x is string || y is string ? string.Compare(x.ToString(), y.ToString(), StringComparison.OrdinalIgnoreCase)
        : x.GetType() == y.GetType() ? System.Collections.Comparer.Default.Compare(x, y) : Convert.ToDouble(x).CompareTo(Convert.ToDouble(y)));

    /// <summary>The statement with what stands inside brackets blanked out, so positions stay.</summary>
    static string TopLevel(string statement)
    {
        char[] text = statement.ToCharArray();
        int depth = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '(') depth++;
            else if (text[i] == ')') depth--;
            else if (depth > 0) text[i] = ' ';
        }
        return new string(text);
    }

    /// <summary>
    /// Keeps the rows that meet each top-level "And" part of the criterion that reads as a
    /// DataTable filter (table qualifiers dropped); parts that do not read so are passed over.
    /// </summary>
    DataTable Narrow(DataTable table, string criterion)
    {
        string topLevel = TopLevel(criterion);
        List<string> parts = new List<string>();
        int start = 0;
        if (!Regex.IsMatch(topLevel, @"\bOr\b", RegexOptions.IgnoreCase))
            foreach (Match and in Regex.Matches(topLevel, @"\bAnd\b", RegexOptions.IgnoreCase))
            {
                parts.Add(criterion.Substring(start, and.Index - start));
                start = and.Index + and.Length;
            }
        parts.Add(criterion.Substring(start));
        foreach (string part in parts.Where(p => p.Trim().Length > 0))
        {
            string filter = Regex.Replace(part, @"LANRERIA_QUERY_FORMATDATE\(\s*([^)]*?)\s*\)", date => "'" + LANRERIAConvert.ToDateTimeFromString(date.Groups[1].Value).ToString("yyyy-MM-dd") + "'");
            filter = Regex.Replace(filter, @"LANRERIA_QUERY_FORMATUNIQUEID\(\s*([^)]*?)\s*\)", id => "'" + id.Groups[1].Value.Trim('\'') + "'");
            try
            {
                filter = Regex.Replace(filter, @"Convert\s*\(\s*DateTime\s*,\s*'([^']*)'\s*,\s*103\s*\)", date => "'" + DateTime.Parse(date.Groups[1].Value, DayFirst).ToString("yyyy-MM-dd") + "'", RegexOptions.IgnoreCase);
                HashSet<DataRow> kept = new HashSet<DataRow>(table.Select(Regex.Replace(filter, @"\b[A-Za-z_]\w*\.(?=[A-Za-z_])", "")));
                DataTable narrowed = table.Clone();
                foreach (DataRow row in table.Rows.Cast<DataRow>().Where(kept.Contains))
                    narrowed.ImportRow(row);
                table = narrowed;
            }
            catch (Exception exception) when (exception is EvaluateException || exception is SyntaxErrorException || exception is ArgumentException || exception is FormatException || exception is InvalidCastException)
            {
            }
        }
        return table;
    }

    public int SetData(FCADBQueries.LANRERIASetQueryType QueryType, FCADBQueries.LANRERIASetQuerySubType setQuerySubType, string strDBName, object[] objParameters, byte[][] arrBinaryData = null)
    {
        Calls.Add(string.Format("SetData {0}/{1} on {2} ({3})", QueryType, setQuerySubType, strDBName, Show(objParameters)));
        objParameters = objParameters ?? new object[0];
        if (objParameters.Length == 1 && objParameters[0] is string && Regex.IsMatch((string)objParameters[0], @"^\s*(Delete|Update|Insert)\b", RegexOptions.IgnoreCase))
            return 1;
        DataTable table = AddTable(TableOf(setQuerySubType.ToString()), new string[0]);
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
