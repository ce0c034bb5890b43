/*
 * Checks that the serialisable GUID holds the same sixteen bytes as System.Guid, in System.Guid's
 * own byte order, and converts back to it without change. It also checks that formatting matches
 * System.Guid, that equality and hashing compare the bytes, and that any other length is rejected.
 * The assembly attribute runs all test collections one at a time, because the tests share the
 * static App state.
 */
using System;
using Garvedex.SerialisableGuid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garvedex.Tests
{
    public class GuidTests
    {
        /// <summary>
        /// Every byte of this sample is different, so the checks below fail if the bytes are moved
        /// around in any way.
        /// </summary>
        private static readonly Guid Sample = Guid.Parse("00112233-4455-6677-8899-aabbccddeeff");

        [Fact]
        public void RoundTripsThroughSystemGuidInItsByteOrder()
        {
            GUID guid = GUID.FromGuid_Alloc(Sample);

            // ToByteArray stores the first three groups little-endian, so the span has to match
            // that mixed order and not the order of the text.
            Assert.Equal(Sample.ToByteArray(), guid.AsSpan().ToArray());
            Assert.Equal(Sample, guid.AsGuid_Alloc());
            Assert.Equal("00112233445566778899aabbccddeeff", guid.ToString());
            Assert.Equal(Sample.ToString("B"), guid.ToString("B", null));
        }

        [Fact]
        public void EqualityAndHashFollowTheBytes()
        {
            GUID a = GUID.FromGuid_Alloc(Sample);
            GUID b = new GUID(Sample.ToByteArray());
            GUID other = GUID.NewGUID();

            Assert.True(a == b);
            Assert.True(a == Sample && Sample == a);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.True(a != other);
            // With == the GUID matches a System.Guid, but object Equals given a boxed System.Guid
            // returns false.
            Assert.False(a.Equals((object)Sample));
            Assert.True(default(GUID).IsEmpty);
            Assert.False(a.IsEmpty);
        }

        [Theory]
        [InlineData(15)]
        [InlineData(17)]
        public void OnlySixteenBytesMakeAGuid(int length)
        {
            // The two lengths are one below and one above sixteen.
            Assert.Throws<ArgumentException>(() => new GUID(new byte[length]));
        }
    }
}
