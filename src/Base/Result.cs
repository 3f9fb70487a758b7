/*
 * Result carries a Status and optional error text, and Result<T> adds a value that can be read
 * only on success; implicit conversions let methods return a bare Status or value.
 */
namespace Base {
    public class Result {
        public Status Status { get; private set; }

        public string ErrorText { get; private set; }

        /// <summary>
        /// Only Success counts as success; Pending, NotModified and every other status, including
        /// custom strings, make IsFailure true.
        /// </summary>
        public bool IsSuccess { get { return Status == Status.Success; } }
        public bool IsFailure { get { return Status != Status.Success; } }

        /// <summary>
        /// Copies status and text, for example to re-wrap a failed Result&lt;T&gt; as a plain
        /// Result.
        /// </summary>
        public Result(Result result) : this(result.Status, result.ErrorText) { }
        public Result(Status status) : this(status, null) { }
        public Result(Status status, string errortext) {
            Status    = status;
            ErrorText = errortext;
        }

        public override string ToString() {
            if (ErrorText != null) {
                return string.Format("Result[Status={0}, ErrorText={1}]", Status, ErrorText);
            }

            return string.Format("Result[Status={0}]", Status);
        }

        public static implicit operator Result(Status s) {
            return new Result(s);
        }
    }

    public class Result<T> : Result {
        private T _value;
        public Result(T            val)       : base(Status.Success, null) { _value = val;                          }
        /// <summary>
        /// Carries another result's status and text into this type without a value; if that result
        /// succeeded, Value returns default(T).
        /// </summary>
        public Result(Result       status)    : base(status.Status, status.ErrorText) { }
        public Result(Status       status)    : base(status, null)    { }
        public Result(Status       status, string errortext) : base(status, errortext) { }

        public T Value {
            get {
                // Throws on any non-success status, so check IsSuccess before reading.
                if(!IsSuccess) throw new System.InvalidOperationException();
                return _value;
            }
        }

        public static implicit operator Result<T>(Status s) {
            return new Result<T>(s);
        }

        public static implicit operator Result<T>(T s) {
            return new Result<T>(s);
        }
    }
}
