/*
 * Writes timestamped, level-tagged lines to a UTF-8 log file in the app's local folder and keeps
 * the previous run's file under a second name. The constructor starts file setup without awaiting
 * it, and lines written in the meantime are queued. Once the stream exists, setup drains that
 * queue under the same lock, so early lines stay ahead of later ones. If setup fails, later lines
 * are dropped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Windows.Storage;

namespace Base
{
    public class WindowsStoreAppLogger : ILogWriter
    {
        private readonly string _source;
        private Stream _logfile;
        private bool _hasError;
        private readonly Stopwatch _sw = Stopwatch.StartNew();
        private readonly Queue<byte[]> _initializationQueue = new Queue<byte[]>();
        private readonly object _lock = new object();

        public WindowsStoreAppLogger(string source)
        {
            // Setup runs asynchronously and is not awaited, so logging calls can arrive before the
            // stream is open; _Write handles this by queuing.
            InitializeLogs().Forget();
            _source = source;
        }

        private async Task InitializeLogs()
        {
            try
            {
                var root = ApplicationData.Current.LocalFolder;

                // Put the previous log file in the attic
                var logfile = await root.TryGetItemAsync("obrano.log.txt");
                var previous = logfile as StorageFile;
                if (previous != null)
                {
                    // Replacing the existing copy keeps only one earlier log.
                    var attic = await root.CreateFileAsync("obrano.log.previous.txt", CreationCollisionOption.ReplaceExisting);
                    await previous.MoveAndReplaceAsync(attic);
                }

                // Create the new file for writing logs.
                var createdfile = await root.CreateFileAsync("obrano.log.txt", CreationCollisionOption.ReplaceExisting);
                var s = await createdfile.OpenAsync(FileAccessMode.ReadWrite);

                lock (_lock)
                {
                    _logfile = s.AsStream();
                    // Draining while holding the lock means no _Write can reach the file between
                    // setting _logfile and flushing the backlog.
                    while (_initializationQueue.Any())
                    {
                        var buf = _initializationQueue.Dequeue();
                        _logfile.Write(buf, 0, buf.Length);
                    }
                    _logfile.Flush();
                }
            }
            catch (Exception)
            {
                // With this set, _Write stops queuing; lines already queued stay in memory
                // unwritten.
                _hasError = true;
            }
        }

        private string _FormatTime()
        {
            var t = _sw.Elapsed;
            // Time is measured from this logger's creation, and the day count appears only after
            // the first day; otherwise the output looks like "00:01:02.345 ".
            if (t.Days > 0)
                return string.Format("{0:00} days, {1:00}:{2:00}:{3:00}.{4:000} ", t.Days, t.Hours, t.Minutes, t.Seconds, t.Milliseconds);
            return string.Format("{1:00}:{2:00}:{3:00}.{4:000} ", t.Days, t.Hours, t.Minutes, t.Seconds, t.Milliseconds);
        }

        // Formats the current calling thread in a Debug.WriteLine-like fashion.
        private string _FormatThread()
        {
            return string.Format("(thread {0}) ", Environment.CurrentManagedThreadId);
        }

        private void _Write(string prefix, string msg)
        {
            // Source, time and thread are joined without separators beyond the trailing spaces the
            // formatters add.
            var log = _source + _FormatTime() + _FormatThread() + prefix + msg;
            try
            {
                var buf = Encoding.UTF8.GetBytes(log + '\n');
                lock (_lock)
                {
                    if (_logfile != null)
                    {
                        _logfile.Write(buf, 0, buf.Length);
                        // Flushing each line keeps the file current at the cost of one flush per
                        // write.
                        _logfile.Flush();
                        return;
                    }

                    if (!_hasError)
                        _initializationQueue.Enqueue(buf);
                }
            }
            catch (Exception)
            {
                // whatever, probably an IO error writing to the log file.
            }
        }

        public void WriteDebug(string s)
        {
            _Write("Debug: ", s);
        }

        public void WriteTrace(string s)
        {
            _Write("Trace: ", s);
        }

        public void WriteInfo(string s)
        {
            _Write("Info:  ", s);
        }

        public void WriteWarning(string s)
        {
            _Write("Warn:  ", s);
        }

        public void WriteError(string s)
        {
            _Write("Error: ", s);
        }

        public void WriteCritical(string s)
        {
            _Write("Crit:  ", s);
        }
    }
}
