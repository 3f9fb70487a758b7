using System.Collections.Generic;

namespace Eldelin
{
    /// <summary>
    /// It is just a dictionary with a default object type.
    /// </summary>
    public class JDictionary : Dictionary<object, object>
    {
        public JDictionary() : base() { }
        /// <summary>
        /// Copies the entries of d into a new dictionary; later changes to either do not affect the
        /// other.
        /// </summary>
        public JDictionary(JDictionary d) : base(d) { }

        public override string ToString() { return JSON.FormatJson(JSON.JsonEncode(this)); }

        // escape quote char in string. Need to escape the escape for the protocol string!
        public string ToString(char quote)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added in front
            // of each quote is not doubled again.
            return JSON.FormatJson(JSON.JsonEncode(this)).Replace("\\", "\\\\").Replace(quote.ToString(), "\\"+quote);
        }

        // convert to one line
        public string ToOneLine() { return JSON.JsonEncode(this); }

        // escape quote char in string. Need to escape the escape for the protocol string!
        public string ToOneLine(char quote) { return JSON.JsonEncode(this).Replace("\\", "\\\\").Replace(quote.ToString(), "\\"+quote); }

        // convert to one line, but escape HTML control characters to ensure it is safe to put inside html...
        public string ToOneHtmlLine()
        {
            // Ampersand must be replaced first, otherwise the ampersands of the entities added
            // after it would be escaped a second time.
            return JSON.JsonEncode(this).Replace("&", "&amp;")
                                        .Replace(">", "&gt;")
                                        .Replace("<", "&lt;")
                                        .Replace("'", "&apos;")
                                        .Replace("\"", "&quot;");
        }

    }  // end JDictionary class
}
