/*
 * Decodes the CSV first, so a bad file throws before any project is built or written. The platform
 * name and version come from this assembly, and collector and hardware are fixed strings. One
 * Rover holds the observation path and one Site for each decoded row, in file order. The row count
 * is returned as the number of points written.
 */
using System.Reflection;
using System.Collections.Generic;

namespace Torvoza.ReachViewCSVToEZSurvXMLProject
{
    /// <summary>
    /// Builds a GNSSProject with one rover from the rows of a ReachView CSV and saves it.
    /// </summary>
    class ProjectConverter
    {
        /// <summary>
        /// Returns the number of points written.
        /// </summary>
        public static int Convert(string strCSVFile, string strObsFile, string strXMLFile)
        {
            List<DecodedCSV> listOfRows = CSVDecoder.Decode(strCSVFile);
            AssemblyName assemblyName = typeof(ProjectConverter).Assembly.GetName();

            GNSSProject project = new GNSSProject();
            project.Platform            = new PlatformClass();
            project.Platform.Name       = assemblyName.Name;
            project.Platform.Version    = assemblyName.Version.ToString();
            project.Collector           = new CollectorClass();
            project.Collector.Name      = "ReachView";
            project.Hardware            = new HardwareClass();
            project.Hardware.Name       = "Reach";
            project.Hardware.Brand      = "Emlid";

            Rover rover = new Rover();
            rover.ObsFile = strObsFile;
            // RefTime comes from the first row's start time and stays unset when there are no data
            // rows. The project is still saved in that case.
            if (listOfRows.Count > 0)
                rover.RefTime = listOfRows[0].GetStartTimeXML();

            foreach (DecodedCSV row in listOfRows)
            {
                SiteClass site = new SiteClass();
                site.Id         = row.Name;
                site.OnPozId    = row.GetOnPOZSlnTypeID();

                site.Position           = new LatLonHgtClass();
                site.Position.Latitude  = row.LatitudeDD;
                site.Position.Longitude = row.LongitudeDD;
                site.Position.Height    = row.HeightM;

                site.TimeCoverage       = new TimeCoverageClass();
                site.TimeCoverage.Start = row.GetStartTimeXML();
                site.TimeCoverage.End   = row.GetEndTimeXML();

                // Both horizontal deviations take the same value derived from the lateral RMS; the
                // height deviation is not set.
                site.StandardDeviation              = new LatLonHgtClass();
                site.StandardDeviation.Latitude     = row.GetStdDev();
                site.StandardDeviation.Longitude    = row.GetStdDev();

                site.Antenna        = new AntennaClass();
                site.Antenna.Height = row.AntennaHeight;

                rover.ListOfSites.Add(site);
            }

            project.ListOfRovers.Add(rover);
            // Saving happens only after every site is added, so the XML holds the complete rover.
            project.Save(strXMLFile);

            return listOfRows.Count;
        }
    }
}
