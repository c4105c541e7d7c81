/*
 * Checks the rules beneath the jobs directly, without the screens. It covers how CellInfoEx builds
 * and compares a Cell ID, how Util.GetCellInfos filters the radio's cells, and CDRLib's lookups
 * and parsers for networks, circles, operators and numbers. The GetCellInfos test sets its own
 * phone conditions through JobTests.Run. It then puts back the SIM and API level that the JobTests
 * constructor uses.
 */
using System.Linq;
using Android.Telephony;
using CDRLib.Shared;
using StandIn;
using Xunit;

namespace Mobile_Tower_CellID_Tracker.Tests
{
    /// <summary>
    /// The rules the jobs rest on: Cell ID formats, reading the radio, and CDRLib's lookups.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Traced values: 70000 − 65536 = 4464 on 2G. 0x12345 pads to 0012345 for Jio 4G and to
        /// 000012345 for 5G. 25857 = 101 × 256 + 1, so Vodafone 4G writes 101 then 1. A network
        /// outside the table keeps the full 4G cid 70000.
        /// </summary>
        [Theory]
        [InlineData(404, 10, 1234, 70000, MyNetType._2G, "404-10-1234-4464")]   // generic, 2G/3G cut to 16 bits
        [InlineData(405, 861, 4660, 0x12345, MyNetType._4G, "4058610012345")]   // Jio 4G: 7 hex digits
        [InlineData(405, 861, 4660, 0x12345, MyNetType._5G, "405861000012345")] // Jio 5G: 9 hex digits
        [InlineData(404, 20, 100, 25857, MyNetType._4G, "404-20-100-1011")]     // Vodafone 4G: high part, low byte
        [InlineData(404, 10, 1234, 123456789, MyNetType._5G, "404-10-1234-123456789")] // Airtel 5G
        [InlineData(404, 34, 1, 5, MyNetType._5G, null)]                        // BSNL 5G: no format
        [InlineData(310, 260, 1, 70000, MyNetType._4G, "310-260-1-70000")]      // unknown network, 4G not cut
        public void CellInfoEx_Cgi(int mcc, int mnc, int lac, long cid, MyNetType type, string cgi)
        {
            Assert.Equal(cgi, new CellInfoEx(mcc, mnc, lac, cid, 20, type).Cgi);
        }

        [Fact]
        public void CellInfoEx_EqualsByCgiOnly()
        {
            // Cids 70000 and 4464 give the same Cgi after the 16-bit cut, so the cells are equal
            // despite signals of 20 and 31. Cid 4465 gives a different Cgi.
            var cell = new CellInfoEx(404, 10, 1234, 70000, 20, MyNetType._2G);
            Assert.True(cell.Equals(new CellInfoEx(404, 10, 1234, 4464, 31, MyNetType._2G)));
            Assert.False(cell.Equals(new CellInfoEx(404, 10, 1234, 4465, 20, MyNetType._2G)));
            // A 5G cell with no format has no Cgi, yet hashes like any other.
            Assert.Single(new[] { new CellInfoEx(404, 34, 1, 5, 20, MyNetType._5G) }.ToHashSet());
        }

        [Fact]
        public void GetCellInfos_DropsPlaceholders_SplitsServingAndNeighbours()
        {
            // Puts a new TelephonyManager and Global.Default back into Global, so settings from
            // other tests don't carry over.
            Global.TM = new TelephonyManager();
            Global.GetAllCellInfo = Global.Default;
            // The first five cells carry LAC 0 or 65535, or cid 0, 65535 or 2147483647, and all
            // must be dropped. Of the last two, the one marked n is a neighbour.
            JobTests.Run("sim ready", "api 27",
                "cells lte 404 10 0 5 1; gsm 404 10 65535 5 1; lte 404 10 1 0 1; wcdma 404 10 1 65535 1; lte 404 10 1 2147483647 1; " +
                "lte 404 10 1234 25857 30; gsm 404 10 1234 5678 12 n");

            Assert.True(Util.GetCellInfos(out var main, out var neighbors));
            Assert.Equal(new[] { "404-10-1234-25857" }, main.Select(c => c.Cgi));
            Assert.Equal(new[] { "404-10-1234-5678" }, neighbors.Select(c => c.Cgi));
            // Given a neighbour, this overload still returns one cell, the serving one.
            Assert.True(Util.GetCellInfos(out main));
            Assert.Single(main);

            // Without a SIM the call fails and still hands back an empty list.
            JobTests.Run("sim absent");
            Assert.False(Util.GetCellInfos(out main, out neighbors));
            Assert.Empty(main);
            JobTests.Run("sim ready", "api 29");
        }

        [Fact]
        public void NetworkManager_LooksUpBothWays()
        {
            Assert.True(NetworkManager.TryGetValueFromMccMnc(404, 10, out var network));
            Assert.Equal((Circle.DL, Operator.Airtel), (network.Circle, network.Operator));
            // A failed lookup leaves the output null.
            Assert.False(NetworkManager.TryGetValueFromMccMnc(404, 999, out network));
            Assert.Null(network);
            Assert.True(NetworkManager.TryGetValueFromCircleOperator(Circle.KA, Operator.Jio, out network));
            Assert.Equal((405, 861), (network.Mcc, network.Mnc));
        }

        [Fact]
        public void Network_TryParse_TwoDigitMncFirst_ThreeOnlyFor405()
        {
            // A two-digit MNC is tried first: 405250 reads as MNC 25 and uses 5 characters, while
            // 405854 falls to three digits, 854, using all 6. Both 310260 and 4041 are rejected.
            Assert.True(Network.TryParse("405250", out var network, out var length));
            Assert.Equal((25, 5), (network.Mnc, length));
            Assert.True(Network.TryParse("405854", out network, out length));
            Assert.Equal((854, 6), (network.Mnc, length));
            Assert.False(Network.TryParse("310260", out network));
            Assert.False(Network.TryParse("4041", out network));

            // TryParseEx accepts a dash or an underscore between MCC and MNC, but not a space.
            Assert.True(Network.TryParseEx("405-854", out network));
            Assert.Equal(Operator.Jio, network.Operator);
            Assert.True(Network.TryParseEx("404_10", out network));
            Assert.False(Network.TryParseEx("404 10", out network));
        }

        [Fact]
        public void CircleOperator_AndNames()
        {
            // Looking up by the numbers 5 and 2 returns the very same instance as looking up by DL
            // and Airtel.
            Assert.Same(CircleOperator.Get(Circle.DL, Operator.Airtel), CircleOperator.Get(5, 2));
            Assert.Equal("Delhi, Airtel", CircleOperator.Get(5, 2).ToString());
            Assert.Equal(("N/A", "N/A"), (Circle.Name(-1), Operator.Name(-1)));
            Assert.Equal(("UP (East)", "Tata"), (Circle.UE.CircleNameAndroid(), Operator.OperatorNameAndroid(Operator.Tata)));
        }

        [Fact]
        public void IntEx_LongEx_RejectNonDigitsWithZero()
        {
            // A failed parse sets the output to 0.
            Assert.False(IntEx.TryParse("12a", out var i));
            Assert.Equal(0, i);
            Assert.False(LongEx.TryParse("9x", out var l));
            Assert.Equal(0, l);
            // Hex parsing ignores case. An empty string fails, yet the overload with two more ints
            // accepts it.
            Assert.True(IntEx.TryParseHex("1aF", out i));
            Assert.Equal(0x1AF, i);
            Assert.False(IntEx.TryParseHex("", out i));
            Assert.False(LongEx.TryParseHex("", out l));
            Assert.True(IntEx.TryParseHex("", 0, 0, out i));
        }
    }
}
