namespace Base
{
    public static class LongPath
    {
        /// <summary>
        /// Both '/' and '\\' count as separators, so mixed paths work, e.g. "a/b\\c.txt" gives
        /// "c.txt".
        /// </summary>
        public static string GetFileName(string fn)
        {
            var i = fn.LastIndexOf('/');
            if (i >= 0) fn = fn.Substring(i + 1);

            i = fn.LastIndexOf('\\');
            if (i >= 0) fn = fn.Substring(i + 1);

            return fn;
        }

        /// <summary>
        /// Returns the input unchanged when it has no separator; otherwise the part before the last
        /// '/' or '\\', e.g. "a/b\\c.txt" gives "a/b".
        /// </summary>
        public static string GetDirectoryName(string fn)
        {
            var i = fn.LastIndexOfAny(new[] { '/', '\\' });
            if (i >= 0) return fn.Substring(0, i);

            return fn;
        }

        public static string GetFileNameWithoutExtension(string fn)
        {
            fn = GetFileName(fn);
            // Only the last dot is removed, e.g. "a.tar.gz" gives "a.tar".
            var dot = fn.LastIndexOf('.');
            if (dot >= 0) return fn.Substring(0, dot);
            return fn;
        }
    }
}
