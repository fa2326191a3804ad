/*
 * Sends log entries to the Trace listeners rather than to the Windows event log; the entry type
 * becomes only a text prefix of the message.
 */
using System;
using System.Diagnostics;

namespace CaltaNiaUtility
{
    /// <summary>
    /// Writes the library's event-log entries through System.Diagnostics.Trace.
    /// </summary>
    public static class LANRERIAMessageLogger
    {
        public static void LogMessage(string source, string message, EventLogEntryType entryType)
        {
            Trace.WriteLine(entryType + ": " + message, source);
        }

        public static void LogMessageException(string source, Exception exception)
        {
            // Logs the exception's full ToString text, stack trace included, as an Error entry.
            LogMessage(source, exception.ToString(), EventLogEntryType.Error);
        }
    }
}
