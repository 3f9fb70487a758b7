/*
 * Builds nested JDictionary and JList values with text that needs escaping. It then checks the
 * compact output, the indented output, the output escaped for single quotes and the output escaped
 * for HTML.
 */
using Eldelin;
using Xunit;

namespace Tests
{
    public class JDictionaryTests
    {
        [Fact]
        public void NestedValuesWriteAsJsonText()
        {
            var inner = new JDictionary { { "list", new JList { 1, 2.5, "x" } }, { "text", "a\"b\\c\nd'e" } };
            var d = new JDictionary { { "inner", inner }, { "ok", true }, { "none", null } };

            Assert.Equal(@"{""inner"":{""list"":[1,2.5,""x""],""text"":""a\""b\\c\nd'e""},""ok"":true,""none"":null}", d.ToOneLine());
            Assert.Equal(string.Join("\n",
                "{",
                @"    ""inner"": {",
                @"        ""list"": [",
                @"            1,",
                @"            2.5,",
                @"            ""x""",
                @"        ],",
                @"        ""text"": ""a\""b\\c\nd'e""",
                @"    },",
                @"    ""ok"": true,",
                @"    ""none"": null",
                "}"), d.ToString());
            // With a quote character given, the string value is escaped again: each backslash of
            // the JSON text is doubled, and the apostrophe becomes \'.
            Assert.Contains(@"""text"": ""a\\""b\\\\c\\nd\'e""", d.ToString('\''));
            // The HTML line form writes the double quote as &quot; and the apostrophe as &apos;.
            Assert.Contains("&quot;text&quot;:&quot;a\\&quot;b\\\\c\\nd&apos;e&quot;", d.ToOneHtmlLine());
        }
    }
}
