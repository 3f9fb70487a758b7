namespace Base {
    /// <summary>
    /// A log writer that writes to the console.
    /// </summary>
    public interface IConsoleLogWriter : ILogWriter {
    }
}
