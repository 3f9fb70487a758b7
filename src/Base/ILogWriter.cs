/*
 * Contract for log sinks, with one string-writing method per severity level.
 */
namespace Base {
    public interface ILogWriter {
        void WriteDebug(string s);
        void WriteTrace(string s);
        void WriteInfo(string s);
        void WriteWarning(string s);
        void WriteError(string s);
        void WriteCritical(string s);
    }
}
