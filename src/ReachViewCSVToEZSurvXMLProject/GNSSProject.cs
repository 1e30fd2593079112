/*
 * Object model that XmlSerializer writes out as a GNSSProject document. The root holds platform,
 * collector and hardware descriptions plus a list of rovers. Each rover has an observation file,
 * an antenna, a reference time, and separate lists of points and sites. Attribute-marked
 * properties become XML attributes, and the rest become child elements. Save serializes the whole
 * tree to a file.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace Torvoza.ReachViewCSVToEZSurvXMLProject
{
    [Serializable, ComVisible(false)]
    public class GPSTimeInXML
    {
        /// <summary>
        /// The week is a long here, so GPS weeks from the int-based time class widen on assignment.
        /// </summary>
        [XmlAttribute]
        public long GPSWeek { get; set; }
        [XmlAttribute]
        public double GPSSecond { get; set; }

        public GPSTimeInXML()
        {
            GPSWeek = 0;
            GPSSecond = 0;
        }
    }

    [Serializable, ComVisible(false)]
    public class TimeCoverageClass
    {
        /// <summary>
        /// Renamed so the XML reads StartTime and EndTime rather than the property names.
        /// </summary>
        [XmlElement("StartTime")]
        public GPSTimeInXML Start { get; set; }

        [XmlElement("EndTime")]
        public GPSTimeInXML End { get; set; }
    }

    [Serializable, ComVisible(false)]
    public class LatLonHgtClass
    {
        [XmlAttribute]
        public double Latitude { get; set; }
        [XmlAttribute]
        public double Longitude { get; set; }
        [XmlAttribute]
        public double Height { get; set; }

        public LatLonHgtClass()
        {
            Latitude = Longitude = Height = 0.0;
        }
    }

    [Serializable, ComVisible(false)]
    public class PointClass
    {
        [XmlAttribute]
        public string Id            { get; set; }
        [XmlAttribute]
        public string Code          { get; set; }
        [XmlAttribute]
        public int    OnPozId      { get; set; }

        [XmlElement]
        public LatLonHgtClass Position          { get; set; }
        
        [XmlElement]
        public TimeCoverageClass TimeCoverage   { get; set; }
        
        /// <summary>
        /// Reuses the position shape, so the per-axis deviations are written as Latitude, Longitude
        /// and Height attributes.
        /// </summary>
        [XmlElement]
        public LatLonHgtClass StandardDeviation { get; set; }

        public PointClass()
        {
            Id = string.Empty;
            Code = string.Empty;
            OnPozId = 0;
        }
    }
    
    /// <summary>
    /// Inherits every PointClass attribute and element, and adds Reference and an optional Antenna.
    /// </summary>
    [Serializable, ComVisible(false)]
    public class SiteClass : PointClass
    {
        [XmlAttribute]
        public string Reference     { get; set; }
        
        public SiteClass()
        {
            Reference = string.Empty;
        }

        [XmlElement]
        public AntennaClass Antenna { get; set; }

        /// <summary>
        /// XmlSerializer reads this Name+Specified property to decide whether to write Antenna. A
        /// null antenna therefore produces no element.
        /// </summary>
        [XmlIgnore]
        public bool AntennaSpecified
        {
            get { return (Antenna != null); }
        }
    }

    [Serializable, ComVisible(false)]
    public class AntennaClass
    {
        [XmlAttribute]
        public double Height        { get; set; }
        
        [XmlAttribute]
        public string Model         { get; set; }

        /// <summary>
        /// The Model attribute is omitted when it is empty or whitespace. That is its state after
        /// construction.
        /// </summary>
        [XmlIgnore]
        public bool ModelSpecified
        {
            get { return !string.IsNullOrWhiteSpace(Model); }
        }

        public AntennaClass()
        {
            Height = 0.0;
            Model = string.Empty;
        }
    }
    
    [Serializable, ComVisible(false)]
    public class Rover
    {
        [XmlAttribute]
        public string ObsFile { get; set; }

        [XmlElement]
        public AntennaClass Antenna      { get; set; }

        [XmlElement]
        public GPSTimeInXML RefTime      { get; set; }

        /// <summary>
        /// Created eagerly and exposed with a getter only. XmlSerializer writes its items and, when
        /// reading, adds into this existing instance, so the list is never null.
        /// </summary>
        private Collection<PointClass> PointsList = new Collection<PointClass>();
        [XmlArray("Points"), XmlArrayItem("Point", typeof(PointClass))]
        public Collection<PointClass> ListOfPoints
        {
            get { return PointsList; }
        }

        private Collection<SiteClass> SitesList = new Collection<SiteClass>();
        [XmlArray("Sites"), XmlArrayItem("Site", typeof(SiteClass))]
        public Collection<SiteClass> ListOfSites
        {
            get { return SitesList; }
        }

        public Rover()
        {
            ObsFile = string.Empty;
        }
    }

    [Serializable, ComVisible(false)]
    public class PlatformClass
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Version { get; set; }

        public PlatformClass()
        {
            Name = Version = string.Empty;
        }
    }

    [Serializable, ComVisible(false)]
    public class CollectorClass
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Version { get; set; }

        public CollectorClass()
        {
            Name = Version = string.Empty;
        }
    }

    [Serializable, ComVisible(false)]
    public class HardwareClass
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Brand { get; set; }

        public HardwareClass()
        {
            Name = Brand = string.Empty;
        }
    }

    [Serializable, ComVisible(false), XmlRoot("GNSSProject")]
    public class GNSSProject
    {
        [XmlElement]
        public PlatformClass Platform { get; set; }
        
        [XmlElement]
        public CollectorClass Collector { get; set; }

        [XmlElement]
        public HardwareClass Hardware { get; set; }

        private Collection<Rover> RoversList = new Collection<Rover>();
        [XmlArray("Rovers"), XmlArrayItem("Rover", typeof(Rover))]
        public Collection<Rover> ListOfRovers
        {
            get { return RoversList; }
        }

        /// <summary>
        /// StreamWriter replaces any existing file at the path, and the using block closes it even
        /// if serialization throws.
        /// </summary>
        public void Save(string strSaveTo)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GNSSProject));
            using (TextWriter writer = new StreamWriter(strSaveTo))
            {
                serializer.Serialize(writer, this);
            }
        }
    }
}
