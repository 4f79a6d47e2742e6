// Stand-in for the SSSDateTime date library (not served by any registry): today's date and
// conversions between the Gregorian and the Hijri (Umm al-Qura) calendars.
using System;

namespace SSSDateTime.Date.HijriGreg
{
    public class HijriGregDates
    {
        public string GDateNow(string format)
        {
            return DateTime.Now.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
