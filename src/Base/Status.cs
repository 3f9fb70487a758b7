/*
 * Status is a string-backed value type: the static fields are predefined codes, any string
 * converts implicitly into a new code, and equality and hashing compare the underlying strings, so
 * equal text means equal status.
 */
namespace Base {
    public struct Status {
        public static readonly Status Success         = new Status("Success");
        public static readonly Status Duplicate       = new Status("Duplicate");
        public static readonly Status NotFound        = new Status("NotFound");
        public static readonly Status NotModified     = new Status("NotModified");
        public static readonly Status NotImplemented  = new Status("NotImplemented");
        public static readonly Status NotSupported    = new Status("NotSupported");
        public static readonly Status NotLoggedIn     = new Status("NotLoggedIn");
        public static readonly Status NetworkError    = new Status("NetworkError");
        public static readonly Status InvalidArgument = new Status("InvalidArgument");
        public static readonly Status NetworkTimeout  = new Status("NetworkTimeout");
        public static readonly Status Unauthorized    = new Status("Unauthorized");
        public static readonly Status MissingMethod   = new Status("MissingMethod");
        public static readonly Status NotAvailable    = new Status("NotAvailable");
        public static readonly Status UnexpectedError = new Status("UnexpectedError");
        public static readonly Status Canceled        = new Status("Canceled");
        public static readonly Status Pending         = new Status("Pending");

        /// <summary>
        /// Further codes, defined the same way and compared by text like the rest.
        /// </summary>
        public static readonly Status InvalidProtocolVersion = new Status("InvalidProtocolVersion");
        public static readonly Status InvalidRequest = new Status("InvalidRequest");
        public static readonly Status InvalidRemoteData = new Status("InvalidRemoteData");
        public static readonly Status QuotaExceeded = new Status("QuotaExceeded");

        /// <summary>
        /// Null for default(Status), because a struct's default value skips the constructor.
        /// </summary>
        private string _str;

        public Status(string s) {
            _str = s;
        }

        /// <summary>
        /// Lets callers write Status s = "Custom"; the result equals any other Status built from
        /// the same text.
        /// </summary>
        public static implicit operator Status(string s) {
            return new Status(s);
        }

        public static implicit operator string(Status s) {
            return s._str;
        }

        public override string ToString() {
            return _str;
        }

        /// <summary>
        /// Returns false for non-Status objects, including raw strings, even though the ==
        /// overloads accept strings.
        /// </summary>
        public override bool Equals(object other) {
            return other is Status && (((Status)other)._str == _str);
        }

        /// <summary>
        /// Matches Equals: both use the string, so equal statuses hash alike in dictionaries and
        /// sets.
        /// </summary>
        public override int GetHashCode() { return _str.GetHashCode(); }

        /// <summary>
        /// String comparison is ordinal and case-sensitive, so "notfound" does not equal NotFound.
        /// </summary>
        public static bool operator==(Status a, Status b) { return a._str == b._str; }
        /// <summary>
        /// Mixed overloads let code compare a Status with a literal, for example Status.Success ==
        /// "Success" is true.
        /// </summary>
        public static bool operator==(string a, Status b) { return a == b._str; }
        public static bool operator==(Status a, string b) { return a._str == b; }
        public static bool operator!=(Status a, Status b) { return a._str != b._str; }
        public static bool operator!=(string a, Status b) { return a != b._str; }
        public static bool operator!=(Status a, string b) { return a._str != b; }
    }
}
