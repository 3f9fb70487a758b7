/*
 * Checks that LongPath splits a path mixing / and \ at the last separator of either kind, and that
 * GetDirectoryName of a bare file name returns that name.
 */
using Base;
using Xunit;

namespace Tests
{
    public class LongPathTests
    {
        [Fact]
        public void MixedSeparatorsSplitAtTheLastOne()
        {
            Assert.Equal("c.txt", LongPath.GetFileName("a/b\\c.txt"));
            Assert.Equal("a/b", LongPath.GetDirectoryName("a/b\\c.txt"));
            Assert.Equal("c", LongPath.GetFileNameWithoutExtension("a/b\\c.txt"));
            Assert.Equal("c.txt", LongPath.GetDirectoryName("c.txt"));
        }
    }
}
