/*
 * Exercises the shared GNSS time helpers and the app-data path helper. The time tests fix the
 * expected GPS week and second for one UTC instant, with and without leap seconds. They also check
 * VGPSTime normalization, rounding and ordering. The path test checks the folder layout under the
 * user's application data and that the folder exists afterwards.
 */
using System;
using System.IO;
using Torvoza.Framework.GNSS;
using Torvoza.Framework.Foundation.IO.Directory;
using Xunit;

namespace Torvoza.ReachViewCSVToEZSurvXMLProject.Tests
{
    // These run without a LeapSecond.cfg, so the default of 18 leap seconds applies.
    public class FrameworkTests
    {
        [Fact]
        public void UTCConvertsToGPSWeekAndSecondAndBack()
        {
            // Tuesday 14:30 is 2 * 86400 + 52200 = 225000 s into GPS week 2044; UTC2GPS adds 18
            // leap seconds to give 225018.
            DateTime utc = new DateTime(2019, 3, 12, 14, 30, 0, DateTimeKind.Utc);

            VGPSTime gps = VGPSTimeConverter.UTC2GPS(utc);
            Assert.Equal(2044, gps.Week);
            Assert.Equal(225018.0, gps.Second);

            VGPSTime noLeap = VGPSTimeConverter.UTC2GPSWithoutApplyingLeapSecond(utc);
            Assert.Equal(2044, noLeap.Week);
            Assert.Equal(225000.0, noLeap.Second);

            // GPS2UTC removes the 18 s again. DateTime equality ignores Kind, so the expected
            // values need no Utc kind.
            Assert.Equal(new DateTime(2019, 3, 12, 14, 30, 0), VGPSTimeConverter.GPS2UTC(new VGPSTime(2044, 225018)));
            Assert.Equal(new DateTime(2019, 3, 12, 14, 30, 0, 1), VGPSTimeConverter.GPS2UTC(new VGPSTime(2044, 225018.001)));

            // Saturday 23:59:50 UTC plus 18 s is second 8 of the next week.
            VGPSTime weekEnd = VGPSTimeConverter.UTC2GPS(new DateTime(2019, 3, 16, 23, 59, 50, DateTimeKind.Utc));
            // Saturday 23:59:50 is 604790 s; adding 18 s passes 604800, so the week rolls over.
            Assert.Equal(2045, weekEnd.Week);
            Assert.Equal(8.0, weekEnd.Second);
        }

        [Fact]
        public void VGPSTimeNormalizesAlignsAndCompares()
        {
            VGPSTime before = new VGPSTime(10, -1);
            before.Normalize();
            Assert.Equal(9, before.Week);
            Assert.Equal(604799.0, before.Second);

            VGPSTime after = new VGPSTime(10, 2 * 604800 + 5);
            after.Normalize();
            Assert.Equal(12, after.Week);
            Assert.Equal(5.0, after.Second);

            VGPSTime half = new VGPSTime(10, 604799.5);
            // Align rounds to the whole second, with .5 going up: 604799.5 becomes 604800, which
            // carries into week 11 at second 0. A value of 20.499 rounds down to 20.
            half.Align();
            Assert.Equal(11, half.Week);
            Assert.Equal(0.0, half.Second);

            VGPSTime belowHalf = new VGPSTime(10, 20.499);
            belowHalf.Align();
            Assert.Equal(20.0, belowHalf.Second);

            VGPSTime same = new VGPSTime(9, 604799);
            // After Normalize, before holds (9, 604799), so same equals it under every operator
            // and Compare returns 0.
            Assert.False(same < before);
            Assert.True(same <= before && same >= before);
            Assert.True(same == before);
            Assert.Equal(0, VGPSTime.Compare(same, before));
            Assert.True(before < after && after > before && before != after);
            Assert.Equal(-1, VGPSTime.Compare(before, after));
            Assert.Equal(1, VGPSTime.Compare(after, before));
        }

        [Fact]
        public void AppDataFileLiesInTheTorvozaFolderWhichIsCreated()
        {
            string strFile = new TorvozaFiles().GetAppDataFile("GNSS", "LeapSecond.cfg");

            string strFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Torvoza", "GNSS");
            Assert.Equal(Path.Combine(strFolder, "LeapSecond.cfg"), strFile);
            Assert.True(Directory.Exists(strFolder));
        }
    }
}
