/*
 * Checks two DecodedCSV mappings on hand-built rows: fix and float map to OnPozId 2 in any case,
 * and SINGLE maps to 0.
 */
using System;
using Xunit;

namespace Torvoza.ReachViewCSVToEZSurvXMLProject.Tests
{
    public class DecodedCSVTests
    {
        [Theory]
        [InlineData("fix", 2)]
        [InlineData("FIX", 2)]
        [InlineData("FLOAT", 2)]
        [InlineData("SINGLE", 0)]
        public void SolutionStatusGivesOnPozId(string strSolution, int iExpected)
        {
            Assert.Equal(iExpected, new DecodedCSV { Solution = strSolution }.GetOnPOZSlnTypeID());
        }

        [Fact]
        public void StdDevSplitsLateralRMSAndIgnoresNonPositive()
        {
            // 0.02 squared is 0.0004; half of it for each axis gives sqrt(0.0002), about 0.01414.
            Assert.Equal(Math.Sqrt(0.0004 / 2.0), new DecodedCSV { LateralRMS = 0.02 }.GetStdDev(), 12);
            Assert.Equal(0.0, new DecodedCSV { LateralRMS = 0.0 }.GetStdDev());
            Assert.Equal(0.0, new DecodedCSV { LateralRMS = -0.5 }.GetStdDev());
        }
    }
}
