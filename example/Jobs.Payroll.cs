// The report engine's two public calls of the payroll, HR and real estate issue: the message an
// SMS scheduler sends, and the demand letters due on the bookings of some branches.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CaltaNiaUtility;
using NorlaRex;

static partial class Jobs
{
    /// <summary>The messages of the given schedulers (default: every scheduler in ConSchedulerMaster) by cell number.</summary>
    public static void SmsMessage(SqlServerStandIn data, string[] args)
    {
        IEnumerable<string> schedulers = args.Length > 0 ? args : data.Tables.Tables["ConSchedulerMaster"].Rows.Cast<DataRow>().Select(row => row["ID"].ToString()).ToArray();
        foreach (string scheduler in schedulers)
        {
            Dictionary<string, string> messages = new Dictionary<string, string>();
            string dbName;
            bool composed = new LANRERIADataReportUtility().GetSMSSchedulerMessage(LANRERIAConvert.ToGuid(scheduler), data, CompanyDB, messages, out dbName);
            Console.WriteLine("scheduler {0}: {1}, database '{2}'", scheduler, composed, dbName);
            foreach (KeyValuePair<string, string> message in messages)
                Console.WriteLine("   to {0}: {1}", message.Key, message.Value);
        }
    }

    /// <summary>The demand letters due: [MORE-DATA.xml [dd/MM/yyyy [BRANCHID,…]]], by default as on 30/06/2026 for the main branch.</summary>
    public static void ReLetters(SqlServerStandIn data, string[] args)
    {
        if (args.Length > 0)
            data.ReadXml(args[0]);
        LANRERIAInfoCluster cluster = SessionContext(data, DivisionID);
        List<string> branches = Arg(args, 2, "44444444-0000-0000-0000-000000000001").Split(',').ToList();
        DataSet letters = LANRERIADataReportUtility.GetRE_LetterDataset(cluster, data, branches, LANRERIAConvert.ToDateTimeFromString(Arg(args, 1, "30/06/2026")));
        if (letters == null)
        {
            Console.WriteLine("no letter data set");
            return;
        }
        string[] columns = { "BranchName", "BookingNo", "PartyName", "MainLetterType", "SubLetterType", "FormatID", "ChargeTypeName", "InstNo", "SchduleAmount", "PendingAmount", "DueOn" };
        Console.WriteLine(string.Join(" | ", columns));
        foreach (DataRow row in letters.Tables[0].Rows)
            Console.WriteLine(string.Join(" | ", columns.Select(column => row[column] is DateTime ? ((DateTime)row[column]).ToString("yyyy-MM-dd") : row[column].ToString())));
        Console.WriteLine("{0} row(s)", letters.Tables[0].Rows.Count);
    }
}
