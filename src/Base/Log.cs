/*
 * Static logging front end that sends every message to one shared ILogWriter held in a static
 * field, which starts as a WindowsStoreAppLogger. Warning, error and critical messages also raise
 * a matching event after the writer call. An exception thrown by a subscriber is caught and
 * written as a warning through the same writer, so a failing handler does not reach the caller.
 * The params overloads format first and then go through the plain overloads, so they raise the
 * same events.
 */
using System;

namespace Base
{
    public static class Log
    {
        static public bool IsLoggingToConsole { get { return _logwriter is IConsoleLogWriter; } }
        static public ILogWriter LogWriter { get { return _logwriter; } }

        static public void WriteDebug(string s)    { _logwriter.WriteDebug(s);   }
        static public void WriteTrace(string s)    { _logwriter.WriteTrace(s);   }
        static public void WriteInfo(string s)     { _logwriter.WriteInfo(s);    }
        /// <summary>
        /// The writer call sits outside the try, so an exception from the writer itself reaches the
        /// caller and the event is not raised; only subscriber exceptions are caught.
        /// </summary>
        static public void WriteWarning(string s)  { _logwriter.WriteWarning(s); try { if (LoggedWarning != null) LoggedWarning(s); } catch (Exception e) { LogWriter.WriteWarning("[logging] error in cb: " + e); } }
        static public void WriteError(string s)    { _logwriter.WriteError(s);   try { if (LoggedError != null) LoggedError(s); } catch (Exception e) { LogWriter.WriteWarning("[logging] error in cb: " + e); } }
        static public void WriteCritical(string s) { _logwriter.WriteCritical(s);try { if(LoggedCritical!=null) LoggedCritical(s);} catch (Exception e) { LogWriter.WriteWarning("[logging] error in cb: " + e);     }  }

        /// <summary>
        /// A call with just a string binds to the plain overload, so braces there are never parsed;
        /// here, WriteDebug("{0} of {1}", 3, 5) logs "3 of 5".
        /// </summary>
        static public void WriteDebug(string s, params object[] args)    { WriteDebug(String.Format(s, args)); }
        static public void WriteTrace(string s, params object[] args)    { WriteTrace(String.Format(s, args)); }
        static public void WriteInfo(string s, params object[] args)     { WriteInfo(String.Format(s, args)); }
        static public void WriteWarning(string s, params object[] args)  { WriteWarning(String.Format(s, args)); }
        static public void WriteError(string s, params object[] args)    { WriteError(String.Format(s, args)); }
        static public void WriteCritical(string s, params object[] args) { WriteCritical(String.Format(s, args)); }

        static ILogWriter _logwriter = new WindowsStoreAppLogger(null);

        // any exceptions that are caught are logged here by whatever error handling the exception handler uses
        static public event Action<string,Exception> LoggedException;
        // any critical errors are logged here (ie: if the server will crash)
        static public event Action<string>           LoggedCritical;
        // any errors are logged here
        static public event Action<string>           LoggedError;
        // any warning messages are logged here
        static public event Action<string>           LoggedWarning;

        static int _didinit = 0;

        //  this function should be used in all exception catch blocks
        public static void WriteException(string s, Exception e)
        {
            // Calls the writer directly rather than WriteCritical, so LoggedCritical is not
            // raised; a writer failure is swallowed so LoggedException still fires.
            try { _logwriter.WriteCritical(String.Format("{0}: {1}", s, e)); } catch { }
            try { if (LoggedException != null) LoggedException(s, e); } catch (Exception ee) { LogWriter.WriteWarning("[logging] error in cb: " + ee); }
        }

    } // end Log class
}
