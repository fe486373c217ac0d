/*
 * Checks that TextToNumberComparer orders numeric strings by value: ascending by default, and
 * descending when constructed with false.
 */
using System.Collections.Generic;
using PelriTia;
using Xunit;

namespace PelriTia.Tests
{
    public class TextToNumberComparerTests
    {
        [Fact]
        public void SortsNumbersByValueNotText()
        {
            var list = new List<string> { "10", "2", "1" };
            list.Sort(new TextToNumberComparer());
            Assert.Equal(new[] { "1", "2", "10" }, list);
            list.Sort(new TextToNumberComparer(false));
            Assert.Equal(new[] { "10", "2", "1" }, list);
        }
    }
}
