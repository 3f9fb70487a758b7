using System.Collections.Generic;

namespace Eldelin
{
    /// <summary>
    /// It is just a List with a default object type.
    /// </summary>
    public class JList : List<object>
    {
        /// <summary>
        /// Adds no behaviour beyond List&lt;object&gt;, so any value type is boxed on insert.
        /// </summary>
        public JList() : base() { }
    }
}
