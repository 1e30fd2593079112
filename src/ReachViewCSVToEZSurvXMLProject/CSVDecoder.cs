/*
 * Turns a comma-separated point export into DecodedCSV rows, one for each non-blank data line.
 * Decode reads the whole file and maps each trimmed header name to its column position, ignoring
 * case. It checks that every required name is present, then reads each later line through Field,
 * ParseDouble and ParseTime. A failure on any data line is rethrown as a FormatException with the
 * file's 1-based line number, so callers get one exception type for a bad header or a bad row.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

namespace Torvoza.ReachViewCSVToEZSurvXMLProject
{
    /// <summary>
    /// Reads the survey-point CSV that ReachView exports into DecodedCSV rows. The first line is
    /// the header; columns are found by name, so extra columns are ignored.
    /// </summary>
    class CSVDecoder
    {
        /// <summary>
        /// These are checked after the elevation alias is applied, so a header with only
        /// "elevation" passes the height check.
        /// </summary>
        private static readonly string[] RequiredColumns =
            { "name", "longitude", "latitude", "height", "collection start", "collection end", "solution status" };

        public static List<DecodedCSV> Decode(string strCSVFile)
        {
            List<DecodedCSV> listOfRows = new List<DecodedCSV>();
            string[] lines = File.ReadAllLines(strCSVFile);
            if (lines.Length == 0)
                throw new FormatException("The CSV file is empty.");

            Dictionary<string, int> columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            string[] header = lines[0].Split(',');
            // When a header name repeats, the position of its last occurrence wins.
            for (int i = 0; i < header.Length; i++)
                columns[header[i].Trim()] = i;

            // ReachView writes the height column as "elevation" too.
            if (!columns.ContainsKey("height") && columns.ContainsKey("elevation"))
                columns["height"] = columns["elevation"];

            foreach (string strColumn in RequiredColumns)
            {
                if (!columns.ContainsKey(strColumn))
                    throw new FormatException("The CSV header has no '" + strColumn + "' column.");
            }

            for (int iLine = 1; iLine < lines.Length; iLine++)
            {
                if (string.IsNullOrWhiteSpace(lines[iLine]))
                    continue;

                // Fields come from a plain split on every comma and are matched to columns by
                // position only.
                string[] fields = lines[iLine].Split(',');
                try
                {
                    DecodedCSV row = new DecodedCSV();
                    row.Index               = columns.ContainsKey("index") ? int.Parse(Field(fields, columns, "index"), CultureInfo.InvariantCulture) : listOfRows.Count + 1;
                    row.Name                = Field(fields, columns, "name");
                    row.LongitudeDD         = ParseDouble(Field(fields, columns, "longitude"));
                    row.LatitudeDD          = ParseDouble(Field(fields, columns, "latitude"));
                    row.HeightM             = ParseDouble(Field(fields, columns, "height"));
                    row.StartTime           = ParseTime(Field(fields, columns, "collection start"));
                    row.EndTime             = ParseTime(Field(fields, columns, "collection end"));
                    row.Solution            = Field(fields, columns, "solution status");
                    // Lateral RMS and antenna height are optional: a missing column gives an empty
                    // field and so 0.0.
                    row.LateralRMS          = ParseDouble(Field(fields, columns, "lateral rms"));
                    row.AntennaHeight       = ParseDouble(Field(fields, columns, "antenna height"));
                    row.AntennaHeightUnit   = Field(fields, columns, "antenna height units");
                    listOfRows.Add(row);
                }
                catch (Exception ex)
                {
                    throw new FormatException("Line " + (iLine + 1) + " of the CSV can't be read: " + ex.Message, ex);
                }
            }

            return listOfRows;
        }

        /// <summary>
        /// An optional column that the header lacks gives an empty field.
        /// </summary>
        private static string Field(string[] fields, Dictionary<string, int> columns, string strColumn)
        {
            int iColumn;
            if (!columns.TryGetValue(strColumn, out iColumn))
                return string.Empty;
            // A column that the header has but a short row lacks is an error, not an empty value.
            if (iColumn >= fields.Length)
                throw new FormatException("the '" + strColumn + "' column is missing.");

            return fields[iColumn].Trim();
        }

        private static double ParseDouble(string strValue)
        {
            if (strValue.Length == 0)
                return 0.0;

            return double.Parse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads "2019-03-12 14:30:00.000 UTC+02:00", or a time without a zone taken as UTC, into
        /// a DateTime of kind Utc.
        /// </summary>
        private static DateTime ParseTime(string strValue)
        {
            // Removing "UTC" leaves "2019-03-12 16:40:00.000 +02:00", which is parsed with its
            // offset; AdjustToUniversal then gives 14:40 UTC. A time with no offset is taken as
            // UTC unchanged.
            string strTime = strValue.Replace("UTC", string.Empty).Trim();

            return DateTime.Parse(strTime, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }
    }
}
