/*
 * Checks that log lines reach obrano.log.txt in the local folder. A new WindowsStoreAppLogger is
 * expected to move that file to obrano.log.previous.txt and start the new file with its given
 * text. A listener that throws must not break the caller.
 */
using System;
using System.IO;
using Base;
using Windows.Storage;
using Xunit;

namespace Tests
{
    public class LogTests
    {
        private static string ReadLog(string name)
        {
            var path = Path.Combine(ApplicationData.Current.LocalFolder.Path, name);
            // FileShare.ReadWrite lets the file be read even while another handle has it open for
            // writing.
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        [Fact]
        public void LinesReachTheLogFileAndTheNextLoggerMovesItAside()
        {
            // A fresh GUID in each line keeps lines left by earlier runs from satisfying the
            // checks.
            var marker = Guid.NewGuid().ToString();
            Log.WriteInfo("{0} {1}", "first", marker);
            Assert.Contains("Info:  first " + marker + "\n", ReadLog("obrano.log.txt"));

            new WindowsStoreAppLogger("second ").WriteError(marker);
            Assert.Contains("Info:  first " + marker + "\n", ReadLog("obrano.log.previous.txt"));
            var current = ReadLog("obrano.log.txt");
            Assert.StartsWith("second ", current);
            Assert.Contains("Error: " + marker + "\n", current);
        }

        [Fact]
        public void AListenerThatThrowsDoesNotReachTheCaller()
        {
            var called = false;
            Action<string> listener = s => { called = true; throw new InvalidOperationException(s); };
            Log.LoggedWarning += listener;
            try
            {
                Log.WriteWarning("a warning");
            }
            finally
            {
                Log.LoggedWarning -= listener;
            }
            // Reaching this point shows the listener's exception was not passed on, and called
            // shows the listener did run.
            Assert.True(called);
        }
    }
}
