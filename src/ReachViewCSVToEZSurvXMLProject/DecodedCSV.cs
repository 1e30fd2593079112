/*
 * One decoded CSV survey row. Its UTC start and end times are turned into GPS week and second for
 * the XML output classes. The solution text is mapped to a solution-type ID, and the lateral RMS
 * is turned into a per-axis standard deviation.
 */
using System;
using Torvoza.Framework.GNSS;

namespace Torvoza.ReachViewCSVToEZSurvXMLProject
{
    class DecodedCSV
    {
        public int      Index { get; set; }
        public string   Name { get; set; }
        public double   LongitudeDD { get; set; }
        public double   LatitudeDD { get; set; }
        public double   HeightM { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string   Solution { get; set; }

        public double   LateralRMS { get; set; }
        public double   AntennaHeight { get; set; }
        public string   AntennaHeightUnit { get; set; }

        public VGPSTime GetStartTime()
        {
            return VGPSTimeConverter.UTC2GPS(StartTime);
        }

        public VGPSTime GetEndTime()
        {
            return VGPSTimeConverter.UTC2GPS(EndTime);
        }

        /// <summary>
        /// The int week widens into the XML object's long GPSWeek. The second keeps millisecond
        /// precision.
        /// </summary>
        public GPSTimeInXML GetStartTimeXML()
        {
            VGPSTime vgpsTime = GetStartTime();

            GPSTimeInXML gpsTimeInXML = new GPSTimeInXML();
            gpsTimeInXML.GPSWeek    = vgpsTime.Week;
            gpsTimeInXML.GPSSecond  = vgpsTime.Second;

            return gpsTimeInXML;
        }
        
        public GPSTimeInXML GetEndTimeXML()
        {
            VGPSTime vgpsTime = GetEndTime();

            GPSTimeInXML gpsTimeInXML = new GPSTimeInXML();
            gpsTimeInXML.GPSWeek = vgpsTime.Week;
            gpsTimeInXML.GPSSecond = vgpsTime.Second;

            return gpsTimeInXML;
        }

        /// <summary>
        /// Case-insensitive through ToUpper. FIX and FLOAT both map to DIFFERENTIAL, and anything
        /// else maps to NO_SOLUTION. Solution must be non-null.
        /// </summary>
        public int GetOnPOZSlnTypeID()
        {
            if (Solution.ToUpper() == "FIX")
                return (int)Enums.OnPoz.SlnTypeStd.DIFFERENTIAL;
            else if (Solution.ToUpper() == "FLOAT")
                return (int)Enums.OnPoz.SlnTypeStd.DIFFERENTIAL;

            return (int)Enums.OnPoz.SlnTypeStd.NO_SOLUTION;
        }

        /// <summary>
        /// Equals LateralRMS / √2, so 0.02 gives about 0.01414. Zero or negative input gives 0.
        /// </summary>
        public double GetStdDev()
        {
            if (LateralRMS <= 0.0)
                return 0.0;

            return Math.Sqrt((LateralRMS * LateralRMS) / 2.0);
        }
    }
}
