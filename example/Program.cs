// The caller's part: loads the SQL Server stand-in from a DataSet XML file, creates the library's
// classes the way the application does, runs one job and prints its result.
using System;
using System.Globalization;
using System.Reflection;

static class Program
{
    static int Main(string[] args)
    {
        // The application's machines are day-first, and the library writes and reads dates so.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        if (args.Length < 2)
        {
            Console.WriteLine("usage: NorlaRexExample JOB DATA.xml [ARGS]");
            return 2;
        }
        MethodInfo job = typeof(Jobs).GetMethod(args[0], BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);
        if (job == null)
        {
            Console.WriteLine("unknown job " + args[0]);
            return 2;
        }
        SqlServerStandIn data = SqlServerStandIn.Load(args[1]);
        string[] jobArgs = new string[args.Length - 2];
        Array.Copy(args, 2, jobArgs, 0, jobArgs.Length);
        job.Invoke(null, new object[] { data, jobArgs });
        Console.WriteLine("-- calls the stand-in received:");
        data.Calls.ForEach(call => Console.WriteLine("   " + call));
        return 0;
    }
}
