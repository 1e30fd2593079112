/*
 * Runs the decoder and converter end to end against files in a fresh random folder under the temp
 * path. xUnit creates a new instance for each test, so each test gets its own folder, and Dispose
 * deletes it with its contents. The first test checks the written XML through XPath queries. The
 * second checks that a header missing a required column and a row with a bad number are both
 * refused.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace Torvoza.ReachViewCSVToEZSurvXMLProject.Tests
{
    public class ConversionTests : IDisposable
    {
        private const string Header = "name,longitude,latitude,height,collection start,collection end,solution status,lateral rms,sample count,antenna height,antenna height units";
        private readonly string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ConversionTests()
        {
            Directory.CreateDirectory(strFolder);
        }

        public void Dispose()
        {
            Directory.Delete(strFolder, true);
        }

        private string WriteCSV(params string[] lines)
        {
            // Every call writes the same points.csv, so a second call in one test replaces the
            // first file.
            string strFile = Path.Combine(strFolder, "points.csv");
            File.WriteAllLines(strFile, lines);
            return strFile;
        }

        [Fact]
        public void CSVConvertsToProjectXML()
        {
            // The decoder skips the blank middle line, so Convert reports 2 points.
            string strCSV = WriteCSV(Header,
                "P1,-71.2080,46.8139,55.123,2019-03-12 14:30:00.007 UTC+00:00,2019-03-12 14:31:00.000 UTC+00:00,FIX,0.02,60,1.800,m",
                "",
                "P2,-71.2090,46.8140,56.000,2019-03-12 16:40:00.000 UTC+02:00,2019-03-12 16:41:30.000 UTC+02:00,FLOAT,0.35,90,2.000,m");
            string strXML = Path.Combine(strFolder, "points.xml");

            Assert.Equal(2, ProjectConverter.Convert(strCSV, "rover.ubx", strXML));

            XmlDocument doc = new XmlDocument();
            doc.Load(strXML);
            Assert.Equal("rover.ubx", doc.SelectSingleNode("/GNSSProject/Rovers/Rover/@ObsFile").Value);
            XmlNodeList sites = doc.SelectNodes("/GNSSProject/Rovers/Rover/Sites/Site");
            Assert.Equal(2, sites.Count);

            Assert.Equal("P1", sites[0].Attributes["Id"].Value);
            Assert.Equal("2", sites[0].Attributes["OnPozId"].Value);
            Assert.Equal("2044", sites[0].SelectSingleNode("TimeCoverage/StartTime/@GPSWeek").Value);
            // 14:30:00.007 UTC on Tuesday is 225000.007 s into the GPS week; 18 leap seconds are
            // added. The end time of 14:31 gives 225078.
            Assert.Equal("225018.007", sites[0].SelectSingleNode("TimeCoverage/StartTime/@GPSSecond").Value);
            Assert.Equal("225078", sites[0].SelectSingleNode("TimeCoverage/EndTime/@GPSSecond").Value);
            Assert.Equal(Math.Sqrt(0.0002), double.Parse(sites[0].SelectSingleNode("StandardDeviation/@Latitude").Value), 12);
            // The heights 1.800 and 2.000 are written as 1.8 and 2.
            Assert.Equal("1.8", sites[0].SelectSingleNode("Antenna/@Height").Value);

            // 16:40 at +02:00 is 14:40 UTC.
            Assert.Equal("P2", sites[1].Attributes["Id"].Value);
            Assert.Equal("2", sites[1].Attributes["OnPozId"].Value);
            Assert.Equal("2044", sites[1].SelectSingleNode("TimeCoverage/EndTime/@GPSWeek").Value);
            // 14:40:00 and 14:41:30 UTC are 225600 and 225690 s into the week, plus 18 leap
            // seconds.
            Assert.Equal("225618", sites[1].SelectSingleNode("TimeCoverage/StartTime/@GPSSecond").Value);
            Assert.Equal("225708", sites[1].SelectSingleNode("TimeCoverage/EndTime/@GPSSecond").Value);
            Assert.Equal("2", sites[1].SelectSingleNode("Antenna/@Height").Value);
        }

        [Fact]
        public void CSVWithoutARequiredColumnOrWithABadNumberIsRefused()
        {
            // Only solution status is missing, so the header check throws before any data line is
            // read.
            string strCSV = WriteCSV("name,longitude,latitude,height,collection start,collection end");
            FormatException missing = Assert.Throws<FormatException>(() => CSVDecoder.Decode(strCSV));
            Assert.Contains("solution status", missing.Message);

            strCSV = WriteCSV(Header,
                "P1,-71.2080,46.8139,55.123,2019-03-12 14:30:00,2019-03-12 14:31:00,FIX,0.02,60,1.800,m",
                "P2,-71.2090,abc,56.000,2019-03-12 14:40:00,2019-03-12 14:41:00,FLOAT,0.35,90,2.000,m");
            FormatException badNumber = Assert.Throws<FormatException>(() => CSVDecoder.Decode(strCSV));
            Assert.Contains("Line 3", badNumber.Message);
        }
    }
}
