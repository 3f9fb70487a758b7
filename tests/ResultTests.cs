/*
 * Checks that an int converts implicitly to a successful Result. A Result built from a failed
 * Result<string> keeps its failure and error text, and reading its Value throws. Status values
 * compare equal, with == and != and against strings, by their text.
 */
using System;
using Base;
using Xunit;

namespace Tests
{
    public class ResultTests
    {
        [Fact]
        public void AFailedResultHasNoValue()
        {
            Result<int> ok = 5;
            Assert.Equal(5, ok.Value);

            var failed = new Result<int>(new Result<string>(Status.NotFound, "gone"));
            Assert.True(failed.IsFailure);
            Assert.Equal("gone", failed.ErrorText);
            Assert.Throws<InvalidOperationException>(() => failed.Value);
        }

        [Fact]
        public void StatusesCompareByTheirText()
        {
            var status = new Status("Not" + "Found");
            Assert.Equal(Status.NotFound, status);
            Assert.True(status == Status.NotFound);
            Assert.True(status == "NotFound");
            Assert.True(status != "Success");
        }
    }
}
