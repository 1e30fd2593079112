/*
 * Holds GPS time as a week number plus whole milliseconds into the week, with ordering, equality,
 * rounding and week normalization. The leap-second lookups share one static table that the first
 * call loads from LeapSecond.cfg in the roaming app-data GNSS folder. Resolving that path through
 * TorvozaFiles also creates the folder. FractionOfSecond depends on that table, so its result
 * changes with the file's contents. UTC conversion is delegated to VGPSTimeConverter in both
 * directions. The ordering operators compare absolute seconds, while == and Equals compare the
 * stored week and millisecond fields.
 */
using System;
using System.Collections.Generic;

using Torvoza.Framework.Foundation.IO.Directory;

namespace Torvoza.Framework.GNSS
{
    /// <summary>
    /// Exposes only static members; the private constructor stops instances from being created.
    /// </summary>
    public sealed class LeapSecond
    {
        private LeapSecond()
        {
        }
        #region implementation
        /// <summary>
        /// Returned whenever no table entry lies at or before the time, which includes a missing or
        /// empty file.
        /// </summary>
        private const int ciDefaultLeapSecond = 18;     // default leap seconds since Jan 2017
        private const double cdOneMillisec = 0.001001;  // arbitrary millisecond

        /// <summary>
        /// Filled lazily by the first lookup. Initialized stays true even when the file is absent,
        /// so later lookups never re-read it.
        /// </summary>
        static private List<LeapSecondData> ListLeapSecond;
        static private bool Initialized = false;
        #endregion

        #region API
        /// <summary>
        /// Scans from the last entry backwards, so entries must be in ascending time order. Take
        /// entries 17 at (1,0) and 18 at (2,0). Time (2,0) exactly equals an entry and returns 18 -
        /// 0.001001 = 17.998999. Time (2,5) returns 18. Time (1,5) returns 17. Time (0,0) falls
        /// through to the default.
        /// </summary>
        static public double GetLeapSecondFor(VGPSTime time)
        {
            if (!Initialized)
            {
                ListLeapSecond = new List<LeapSecondData>();
                ReadLeapSecondFile();
                Initialized = true;
            }

            int count = ListLeapSecond.Count;

            for (int i = count - 1; i >= 0; i--)
            {
                if (time == ListLeapSecond[i].Time)
                    return ListLeapSecond[i].LeapSecond - cdOneMillisec;
                if (time > ListLeapSecond[i].Time)
                    return ListLeapSecond[i].LeapSecond;
            }

            return ciDefaultLeapSecond;
        }

        /// <summary>
        /// The input is shifted by each entry's count before comparing with that entry's time. For
        /// example, with an entry of 18 at (2,0), input (2,10) becomes (2,28), which is later, so
        /// 18 is returned. An exact hit after adding the count minus 0.001 returns the count minus
        /// 0.001.
        /// </summary>
        static public double GetReverseLeapSecondFor(VGPSTime time)
        {
            if (!Initialized)
            {
                ListLeapSecond = new List<LeapSecondData>();
                ReadLeapSecondFile();
                Initialized = true;
            }

            int count = ListLeapSecond.Count;

            for (int i = count - 1; i >= 0; i--)
            {
                VGPSTime tempTimeA = new VGPSTime(time.Week, time.Second);
                tempTimeA.Second += ListLeapSecond[i].LeapSecond - 0.001;

                if (tempTimeA == ListLeapSecond[i].Time)
                    return ListLeapSecond[i].LeapSecond - 0.001;
                
                VGPSTime tempTimeB = new VGPSTime(time.Week, time.Second);
                tempTimeB.Second += ListLeapSecond[i].LeapSecond;
                
                if (tempTimeB > ListLeapSecond[i].Time)
                    return ListLeapSecond[i].LeapSecond;
            }

            return ciDefaultLeapSecond;
        }

        /// <summary>
        /// Any failure leaves the table with whatever rows were read so far, and callers then rely
        /// on the default. Rows are appended in file order.
        /// </summary>
        static private void ReadLeapSecondFile()
        {
            // reads a Leap Second file
            TorvozaFiles files = new TorvozaFiles();
            string strFile = files.GetAppDataFile("GNSS", "LeapSecond.cfg");

            try
            {
                if (!System.IO.File.Exists(strFile))
                    return;

                using (System.IO.StreamReader reader = new System.IO.StreamReader(strFile))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Lines whose trimmed text starts with ';' are skipped. Every other line
                        // is split on commas: field 0 is the count, field 1 is ignored, field 2 is
                        // the week and field 3 is whole seconds. For example, "18,note,2000,0"
                        // means 18 at week 2000, second 0.
                        if (!(line.Trim().StartsWith(";", StringComparison.OrdinalIgnoreCase)))
                        {
                            string[] strParsed = line.Split(',');
                            if (strParsed.Length >= 4) // no author, comment coloumn
                            {
                                try
                                {
                                    LeapSecondData data = new LeapSecondData();
                                    // A non-integer field makes Convert throw, and that row alone
                                    // is skipped.
                                    data.LeapSecond =   Convert.ToInt32(strParsed[0], System.Globalization.CultureInfo.InvariantCulture);
                                    data.Time.Week =    Convert.ToInt32(strParsed[2], System.Globalization.CultureInfo.InvariantCulture);
                                    data.Time.Second =  Convert.ToInt32(strParsed[3], System.Globalization.CultureInfo.InvariantCulture);
                                    ListLeapSecond.Add(data);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
    }
    #region LeapSecondData class

    /// <summary>
    /// The constructor gives Time an instance so the reader can assign Week and Second straight
    /// onto it.
    /// </summary>
    class LeapSecondData
    {
        public LeapSecondData()
        {
            Time = new VGPSTime();
        }

        public int LeapSecond { get; set; }
        public VGPSTime Time { get; set; }
    }

    #endregion

    /// <summary>
    /// Omni-purpose GPS Time
    /// </summary>
    public class VGPSTime : IComparable
    {
        private const double cdMSecs = 1000.0;
        /// <summary>
        /// 604800 seconds in one week.
        /// </summary>
        private const double cdGPSSecondPerWeek = 7.0 * 24.0 * 3600.0;

        /// <summary>
        /// Time is held as whole milliseconds in the week, so seconds are rounded to the
        /// nearest millisecond when set.
        /// </summary>
        private short iGPSWeek;
        private long iGPSMillisecond;
        /// <summary>
        /// Returns a new instance each call, so changing one result leaves other callers
        /// unaffected.
        /// </summary>
        static public VGPSTime Zero { get { return new VGPSTime(); } }

        #region Accessors
        public int Week
        {
            get { return iGPSWeek; }
            // Narrowed to short, so only weeks from -32768 to 32767 round-trip.
            set { iGPSWeek = (short)value; }
        }

        public double Second
        {
            get { return iGPSMillisecond / cdMSecs; }
            // Rounded, not truncated: 1.001 * 1000 is 1000.9999999999999 in a double.
            set { iGPSMillisecond = (long)Math.Round(value * cdMSecs); }
        }

        /// <summary>
        /// Raw access that bypasses the rounding done by Second.
        /// </summary>
        public long Millisecond
        {
            get { return iGPSMillisecond; }
            set { iGPSMillisecond = value; }
        }

        /// <summary>
        /// Fractional second, shifted by the leap value's fractional part. With leap 18 the offset
        /// is 0, and 1234 ms gives remainder 234, so 0.234. With 1700 ms, IEEERemainder gives -300,
        /// which becomes 700, so 0.7. At an exact boundary, leap 17.998999 makes the offset
        /// (int)1.001 = 1 ms.
        /// </summary>
        public double FractionOfSecond
        {
            get
            {
                double dLeapSecond = LeapSecond.GetLeapSecondFor(this);
                int iOffsetMSec = (int)(cdMSecs * (Math.Ceiling(dLeapSecond) - dLeapSecond));

                int iFraction = (int)Math.IEEERemainder(iGPSMillisecond, cdMSecs);
                iFraction += iOffsetMSec;
                if (iFraction < 0)
                    iFraction = 1000 + iFraction;
                return iFraction / cdMSecs;
            }
        }


        public bool Empty { get { return iGPSWeek == 0 && iGPSMillisecond == 0; } }


        #endregion
        #region Construction
        public VGPSTime()
        {
            Week = 0;
            Second = 0;
        }

        /// <summary>
        /// Second is rounded to the millisecond but not normalized, so (1, 604801) stays in week 1
        /// until Normalize is called.
        /// </summary>
        public VGPSTime(int iWeek, double dSecond)
        {
            Week = iWeek;
            Second = dSecond;
        }
        #endregion
        #region Services
        /// <summary>
        /// Week × 604800 + Second. The ordering operators, Compare and GetHashCode all use this
        /// value.
        /// </summary>
        public double SecondsSinceWeek0
        {
            get { return iGPSWeek * cdGPSSecondPerWeek + Second; }
        }

        /// <summary>
        /// Throws on null. The copy goes through Second, which reapplies rounding to an
        /// already-whole millisecond.
        /// </summary>
        public void CopyFrom(VGPSTime sCopy)
        {
            if (object.ReferenceEquals(sCopy, null))
                throw new ArgumentNullException("sCopy");
            Week = sCopy.Week;
            Second = sCopy.Second;
        }

        public void Reset()
        {
            iGPSWeek = 0;
            iGPSMillisecond = 0;
        }

        /// <summary>
        /// Rounds half up to a whole second, then normalizes. For example, (3, 604799.6) becomes
        /// (4, 0).
        /// </summary>
        public void Align()
        {
            double fSecond = Second;
            Second = Math.Floor(fSecond + 0.5);
            Normalize();
        }

        /// <summary>
        /// Folds the second into [0, 604800) and shifts the week. For example, (3, -10) becomes (2,
        /// 604790). If the week did not change, fSecond did not either, so no write-back is needed.
        /// </summary>
        public void Normalize()
        {
            double fSecond = Second;
            int iWeek = Week;
            while (fSecond < 0)
            {
                fSecond += cdGPSSecondPerWeek;
                iWeek--;
            }

            while (fSecond >= cdGPSSecondPerWeek)
            {
                fSecond -= cdGPSSecondPerWeek;
                iWeek++;
            }

            if (Week != iWeek)
            {
                Week = iWeek;
                Second = fSecond;
            }
        }

        /// <summary>
        /// The ordering operators throw on null, unlike ==.
        /// </summary>
        static public bool operator <(VGPSTime Time1, VGPSTime Time2)
        {
            if (object.ReferenceEquals(Time1, null))
                throw new ArgumentNullException("Time1");
            if (object.ReferenceEquals(Time2, null))
                throw new ArgumentNullException("Time2");
            return Time1.SecondsSinceWeek0 < Time2.SecondsSinceWeek0;
        }

        public DateTime UTC
        {
            get { return VGPSTimeConverter.GPS2UTC(this); }
            // Overwrites this instance in place with the converted week and second.
            set { CopyFrom(VGPSTimeConverter.UTC2GPS(value)); }
        }

        static public bool operator <=(VGPSTime Time1, VGPSTime Time2)
        {
            if (object.ReferenceEquals(Time1, null))
                throw new ArgumentNullException("Time1");
            if (object.ReferenceEquals(Time2, null))
                throw new ArgumentNullException("Time2");
            return Time1.SecondsSinceWeek0 <= Time2.SecondsSinceWeek0;
        }

        static public bool operator >=(VGPSTime Time1, VGPSTime Time2)
        {
            if (object.ReferenceEquals(Time1, null))
                throw new ArgumentNullException("Time1");
            if (object.ReferenceEquals(Time2, null))
                throw new ArgumentNullException("Time2");
            return Time1.SecondsSinceWeek0 >= Time2.SecondsSinceWeek0;
        }

        static public bool operator >(VGPSTime Time1, VGPSTime Time2)
        {
            if (object.ReferenceEquals(Time1, null))
                throw new ArgumentNullException("Time1");
            if (object.ReferenceEquals(Time2, null))
                throw new ArgumentNullException("Time2");
            return Time1.SecondsSinceWeek0 > Time2.SecondsSinceWeek0;
        }

        /// <summary>
        /// Null-safe: two nulls are equal, one null is unequal. Fields are compared as stored, so
        /// unnormalized (1, 604800) is not == (2, 0), even though the ordering operators see them
        /// as equal.
        /// </summary>
        static public bool operator ==(VGPSTime Time1, VGPSTime Time2)
        {
            if (object.ReferenceEquals(Time1, Time2))    // account for both !=null, but same object
                return true;
            if ((object)Time1 == null || (object)Time2 == null)         // is any null?
                return false;
            return Time1.iGPSWeek == Time2.iGPSWeek && Time1.iGPSMillisecond == Time2.iGPSMillisecond;
        }
        static public bool operator !=(VGPSTime Time1, VGPSTime Time2)
        {
            return !(Time1 == Time2);
        }

        /// <summary>
        /// obj must be null or a VGPSTime; any other type makes the cast throw.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            VGPSTime pv = (VGPSTime)obj;

            if (object.ReferenceEquals(pv, null))
            {
                return false;
            }

            return (iGPSWeek == pv.iGPSWeek) && (iGPSMillisecond == pv.iGPSMillisecond);
        }
        /// <summary>
        /// Times that are equal by fields have equal absolute seconds, so they hash alike.
        /// Sub-second parts are truncated before the modulo.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)((long)SecondsSinceWeek0 % int.MaxValue);
        }
        static public int Compare(VGPSTime Time1, VGPSTime Time2)
        {
            if (object.ReferenceEquals(Time1, null))
                throw new ArgumentNullException("Time1");
            if (object.ReferenceEquals(Time2, null))
                throw new ArgumentNullException("Time2");
            double dDeltaSecond = Time1.SecondsSinceWeek0 - Time2.SecondsSinceWeek0;
            if (dDeltaSecond < 0.0)
                return -1;
            else if (dDeltaSecond == 0)
                return 0;
            else
                return 1;
        }
        /// <summary>
        /// A null obj casts to null, and Compare then throws ArgumentNullException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return Compare(this, (VGPSTime)obj);
        }
        #endregion
    }
}
