/*
 * Converts between DateTime values and GPS week plus second-of-week, passing through a Julian day
 * number and seconds-into-day held in JulianTemps. Going to GPS, UTC2Julian then Julian2GPS are
 * chained; going back, GPS2Julian then Julian2UTC. Each public method just picks a direction and
 * turns the leap-second correction on or off. Normalize keeps second-of-week inside one week by
 * moving whole weeks, and it applies the LeapSecond offset in both directions.
 */
using System;

namespace Torvoza.Framework.GNSS
{
    public sealed class VGPSTimeConverter
    {
        private const long lSECONDES_MINUTE = 60;                   //60 
        private const long lSECONDES_HEURE = lSECONDES_MINUTE * 60;                   //3 600 
        private const long lSECONDES_JOURNEE = lSECONDES_HEURE * 24;                   //86 400 
        private const long lSECONDES_SEMAINE = lSECONDES_JOURNEE * 7;                   //604 800 
        /// <summary>
        /// Julian day numbers taken mod 7 give 0 for Monday, so this base gives 6 (a Sunday), which
        /// begins GPS week 0.
        /// </summary>
        private const long lGPS_JULIAN_BASE = 2444245;         //jour Julien du 6-01-1980 

        private const long clMINUTES_HOUR = 60;
        private const long clHOURS_DAY = 24;
        private const long clDAYS_WEEK = 7;
        private const long clHOURS_WEEK = clHOURS_DAY * clDAYS_WEEK;  // 168 
        private const long clMINUTES_DAY = clMINUTES_HOUR * clHOURS_DAY;  // 1440 

        private const long clYEARS_LEAP = 4;                 // correction des annees bissextiles 1900 pas bissextile. 
        private const long clYEARS_CENTURY = 100;               // correction des annes centaines 2000 bissextile 
        private const long clYEARS_CENTURY_LEAP = 400;               // correction des annes centaines 2000 bissextile 

        //Default Leap Second 
        private const int ciDefaultLeapSecond = 16;


        private VGPSTimeConverter()
        { }

        /// <summary>
        /// Julian day number mod 7 with Monday as 0; the base day 2444245 gives 6.
        /// </summary>
        private static int DayOfWeek(long dayJul)
        {
            return (int)(dayJul % clDAYS_WEEK);
        }

        /// <summary>
        /// Shifting by one makes Sunday 0 and Saturday 6, e.g. base day 6 becomes 0.
        /// </summary>
        private static int DayGPS(long dayJul)
        {
            //GPS Day start on sunday
            return (int)((DayOfWeek(dayJul) + 1) % clDAYS_WEEK);
        }

        /// <summary>
        /// Works on a copy and keeps the fraction apart so whole weeks move as integers; e.g.
        /// second 604790 with delta 18 gives 604808, so seconds 8 and Week+1.
        /// </summary>
        private static VGPSTime Normalize(VGPSTime time, double delta)
        {
            var result = new VGPSTime(0, 0);
            result.CopyFrom(time);

            //modify Gps time in function of delta 
            double newDuree = result.Second + delta;
            long seconds = (long)newDuree;
            double partialSecond = newDuree - seconds;

            //test if seconde goes outside (-)
            while (seconds < 0)
            {
                seconds += lSECONDES_SEMAINE;
                result.Week--;
            }
            //test if second goes outside (+)
            while (seconds >= lSECONDES_SEMAINE)
            {
                seconds -= lSECONDES_SEMAINE;
                result.Week++;
            }

            //return seconde + remainder
            result.Second = seconds + partialSecond;
            return result;
        }

        /// <summary>
        /// Integer calendar formula where every division truncates, so (lMonth - 14) / 12 is -1 for
        /// January and February and 0 otherwise; 6 Jan 1980 gives 6 - 32075 + 2476029 + 336 - 51 =
        /// 2444245.
        /// </summary>
        private static JulianTemps UTC2Julian(DateTime gregorian)
        {
            var julian = new JulianTemps();
            long lMonth = gregorian.Month;
            long lDay = gregorian.Day;
            long lYear = gregorian.Year;

            julian.JulianDate = lDay - 32075 + 1461 * (lYear + 4800 + (lMonth - 14) / 12) / clYEARS_LEAP +
                                367 * (lMonth - 2 - (lMonth - 14) / 12 * 12) / 12 - 3 * ((lYear + 4900 + (lMonth - 14) / 12) / clYEARS_CENTURY) / 4;


            // Seconds since midnight with milliseconds as a fraction, e.g. 12:00:00.250 gives
            // 43200.25.
            julian.Second = gregorian.Hour * lSECONDES_HEURE + gregorian.Minute * lSECONDES_MINUTE + gregorian.Second + gregorian.Millisecond / 1000.0;
            return julian;
        }

        /// <summary>
        /// Inverse of the formula in UTC2Julian; JD 2444245 traces to L=68, N=79, J=11, day 6,
        /// month 1, year 1980.
        /// </summary>
        private static DateTime Julian2UTC(JulianTemps julian)
        {
            long Q, L, N, J;

            Q = julian.JulianDate + 68569;
            L = 4 * Q / 146097;
            Q = Q - (146097 * L + 3) / 4;
            N = 4000 * (Q + 1) / 1461001;
            Q = Q - 1461 * N / 4 + 31;
            J = 80 * Q / 2447;
            int iDay = (int)(Q - 2447 * J / 80);

            // Whole days held in Second advance only the day-of-month; month and year come from
            // JulianDate alone.
            int iExtraDays = (int)(julian.Second / lSECONDES_JOURNEE);
            iDay += iExtraDays;
            Q = J / 11;

            int iMonth = (int)(J + 2 - 12 * Q);
            int iYear = (int)(clYEARS_CENTURY * (L - 49) + N + Q);

            // This is the seconds elapsed within the day; the hour is iSecondOfDay / 3600 and the
            // minute comes from the rest.
            int iSecondOfDay = (int)(julian.Second % lSECONDES_JOURNEE);

            int iSecondOfHour = (int)(iSecondOfDay % lSECONDES_HEURE);
            int iSecondOfMinute = (int)(iSecondOfHour % lSECONDES_MINUTE);
            // IEEERemainder yields a fraction in [-0.5, 0.5], so 12.7 seconds gives -300 here,
            // which becomes 700 below, while iSecondOfMinute already truncated to 12.
            int iMillisecond = (int)Math.Round(1000 * Math.IEEERemainder(julian.Second, 1));

            if (iMillisecond < 0)
            {
                iMillisecond = 1000 + iMillisecond;
            }

            return new DateTime(iYear, iMonth, iDay, (int)(iSecondOfDay / lSECONDES_HEURE), (int)(iSecondOfHour / lSECONDES_MINUTE), iSecondOfMinute, iMillisecond);
        }

        private static VGPSTime Julian2GPS(JulianTemps julian, bool ApplyLeapSec)
        {
            VGPSTime gpsTemps = new VGPSTime(0, 0);
            try
            {
                long daysSinceEpoch = julian.JulianDate - lGPS_JULIAN_BASE;
                long tmpJulian = julian.JulianDate;
                double julianSecond = julian.Second;
                //Adjust day if second > 86400 or < 0 
                if (julianSecond > lSECONDES_JOURNEE)
                {
                    julianSecond -= lSECONDES_JOURNEE;
                    daysSinceEpoch += 1;
                    tmpJulian += 1;
                }
                else if (julianSecond < 0)
                {
                    julianSecond += lSECONDES_JOURNEE;
                    daysSinceEpoch -= 1;
                    tmpJulian -= 1;
                }


                //Adjust day if daysSinceEpoch is less then 0 
                if (daysSinceEpoch < 0)
                {
                    // Subtracting 6 before truncating division rounds down, so -1 day gives week
                    // -1 instead of 0.
                    daysSinceEpoch -= clDAYS_WEEK - 1; //6;
                }

                gpsTemps.Week = (ushort)(daysSinceEpoch / clDAYS_WEEK);
                // Day-in-week comes from the Julian day number itself, Sunday being 0.
                long day = DayGPS(tmpJulian);

                gpsTemps.Second = julianSecond + day * lSECONDES_JOURNEE; // 86400; avec les secondes

                // The offset is looked up with the not yet shifted GPS time; Normalize carries any
                // overflow into Week.
                double leapSec = ApplyLeapSec ? LeapSecond.GetReverseLeapSecondFor(gpsTemps) : 0;

                return Normalize(gpsTemps, leapSec);
            }
            catch (System.Exception)
            {
            }

            // Reached only if an exception was caught, returning whatever Week and Second were set
            // so far, without leap-second or wrap.
            return gpsTemps;
        }

        private static JulianTemps GPS2Julian(VGPSTime gpsTemps, bool ApplyLeapSec)
        {
            JulianTemps julian = new JulianTemps();
            // Removing the offset through Normalize lets a step back past the start of a week
            // borrow from Week before days are counted.
            double leapSec = ApplyLeapSec ? LeapSecond.GetLeapSecondFor(gpsTemps) : 0;

            //modify Gps time in function of deltaTime 
            VGPSTime newGPSTemps = Normalize(gpsTemps, -leapSec);

            // E.g. week 1, second 90000 gives day 1, nbrDay 8, JD 2444253 and second 3600.
            long daysIntoWeek = (long)(newGPSTemps.Second / lSECONDES_JOURNEE);

            long nbrDay = (newGPSTemps.Week * clDAYS_WEEK) + daysIntoWeek;
            julian.JulianDate = nbrDay + lGPS_JULIAN_BASE;

            julian.Second = newGPSTemps.Second % lSECONDES_JOURNEE;

            return julian;
        }

        public static VGPSTime UTC2GPSWithoutApplyingLeapSecond(DateTime gregorian)
        {
            return Julian2GPS(UTC2Julian(gregorian), false);
        }

        public static VGPSTime UTC2GPS(DateTime gregorian)
        {
            return Julian2GPS(UTC2Julian(gregorian), true);
        }

        public static DateTime GPS2UTCWithoutApplyingLeapSecond(VGPSTime gpsTemps)
        {
            return Julian2UTC(GPS2Julian(gpsTemps, false));
        }

        public static DateTime GPS2UTC(VGPSTime gpsTemps)
        {
            return Julian2UTC(GPS2Julian(gpsTemps, true));
        }

    }

    /// <summary>
    /// Julian day number paired with seconds into that day; both converter directions fill and read
    /// it field by field.
    /// </summary>
    public sealed class JulianTemps
    {
        private long julianDate;
        private double second;

        public JulianTemps()
        {

        }

        public long JulianDate
        {
            get { return julianDate; }
            set { julianDate = value; }
        }

        public double Second
        {
            get { return second; }
            set { second = value; }
        }
    }


}
