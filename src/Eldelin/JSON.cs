/*
 * Turns .NET values into one-line JSON text and lays JSON text out over several indented lines.
 * JsonEncode hands the value to Encode, which recurses into dictionaries and sequences and passes
 * text to EncodeString for quoting and escaping. FormatJson works on the text alone, one character
 * at a time. Outside strings it tracks the nesting depth, and it tracks escapes so that quotes
 * inside strings are not mistaken for the end of the string.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Eldelin
{
    public static class JSON
    {
        /// <summary>
        /// One-line JSON text of a value: dictionaries become objects, other non-string enumerables
        /// arrays, nested to any depth.
        /// </summary>
        public static string JsonEncode(object value)
        {
            var builder = new StringBuilder();
            Encode(value, builder);
            return builder.ToString();
        }

        private static void Encode(object value, StringBuilder builder)
        {
            // The order of the tests matters. A dictionary is also IEnumerable, so it must be
            // matched first or it would come out as an array of entries. A string is IEnumerable
            // too, so it is excluded from the array branch.
            if (value == null)
                builder.Append("null");
            else if (value is bool)
                builder.Append((bool)value ? "true" : "false");
            else if (value is IDictionary)
            {
                var dictionary = (IDictionary)value;
                var first = true;
                builder.Append('{');
                dictionary.Keys.Cast<object>().ForEach(key =>
                {
                    if (!first) builder.Append(',');
                    first = false;
                    // Keys are turned into text with the invariant culture and always quoted, so a
                    // numeric key 1.5 becomes "1.5" whatever the current culture.
                    EncodeString(Convert.ToString(key, CultureInfo.InvariantCulture), builder);
                    builder.Append(':');
                    Encode(dictionary[key], builder);
                });
                builder.Append('}');
            }
            else if (value is IEnumerable && !(value is string))
            {
                var first = true;
                builder.Append('[');
                ((IEnumerable)value).Cast<object>().ForEach(item =>
                {
                    if (!first) builder.Append(',');
                    first = false;
                    Encode(item, builder);
                });
                builder.Append(']');
            }
            else if ((value.GetType().IsPrimitive && !(value is char)) || value is decimal)
                builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            else
                EncodeString(Convert.ToString(value, CultureInfo.InvariantCulture), builder);
        }

        private static void EncodeString(string s, StringBuilder builder)
        {
            builder.Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\b': builder.Append("\\b"); break;
                    case '\f': builder.Append("\\f"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            builder.Append(c);
                        break;
                }
            }
            builder.Append('"');
        }

        /// <summary>
        /// Lays JSON text out with one member or element a line, each nesting level indented four
        /// spaces further. Text inside strings is left as it is.
        /// </summary>
        public static string FormatJson(string json)
        {
            var builder = new StringBuilder();
            var indent = 0;
            var inString = false;
            var escaped = false;
            for (var i = 0; i < json.Length; i++)
            {
                var c = json[i];
                if (inString)
                {
                    builder.Append(c);
                    // The escaped flag makes the character after a backslash be copied without
                    // being tested, so the \" in "a\"b" does not end the string.
                    if (escaped)
                        escaped = false;
                    else if (c == '\\')
                        escaped = true;
                    else if (c == '"')
                        inString = false;
                    continue;
                }

                switch (c)
                {
                    case '"':
                        inString = true;
                        builder.Append(c);
                        break;
                    case '{':
                    case '[':
                        builder.Append(c);
                        // An empty object or array stays on one line.
                        if (i + 1 < json.Length && (json[i + 1] == '}' || json[i + 1] == ']'))
                            builder.Append(json[++i]);
                        else
                            builder.Append('\n').Append(' ', ++indent * 4);
                        break;
                    case '}':
                    case ']':
                        // The input must be balanced. A closer without a matching opener makes
                        // indent negative, and Append with a negative repeat count throws
                        // ArgumentOutOfRangeException.
                        builder.Append('\n').Append(' ', --indent * 4).Append(c);
                        break;
                    case ',':
                        builder.Append(c).Append('\n').Append(' ', indent * 4);
                        break;
                    case ':':
                        // Only colons outside strings get the space after them. A colon inside a
                        // string value is copied by the string branch above.
                        builder.Append(": ");
                        break;
                    default:
                        // Whitespace outside strings is dropped, so text that is already formatted
                        // is laid out again from scratch rather than indented twice.
                        if (!char.IsWhiteSpace(c))
                            builder.Append(c);
                        break;
                }
            }
            return builder.ToString();
        }
    }
}
