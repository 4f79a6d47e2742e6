// Stand-in for the SSSDateTime date library (not served by any registry): today's date and
// conversions between the Gregorian and the Hijri (Umm al-Qura) calendars.
using System;
using System.Globalization;
using System.Text;

namespace SSSDateTime.Date.HijriGreg
{
    public class HijriGregDates
    {
        private static readonly UmAlQuraCalendar UmAlQura = new UmAlQuraCalendar();
        private static readonly HijriCalendar Hijri = new HijriCalendar();

        public string GDateNow(string format = "yyyy/MM/dd")
        {
            return DateTime.Now.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>A Gregorian date ("yyyy/MM/dd") moved by a number of days.</summary>
        public string GDateAdd2(string date, int days)
        {
            return DateTime.ParseExact(date, "yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture).AddDays(days).ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        public string HDateNow(string format = "yyyy/MM/dd")
        {
            return ToHijriText(DateTime.Today, format);
        }

        public string FormatGreg(string date, string format)
        {
            DateTime value;
            return ParseGreg(date, out value) ? value.ToString(format, CultureInfo.InvariantCulture) : "";
        }

        public string FormatHijri(string date, string format)
        {
            DateTime value;
            return ParseHijri(date, out value) ? ToHijriText(value, format) : "";
        }

        public string GregToHijri(string date, string format)
        {
            DateTime value;
            return ParseGreg(date, out value) ? ToHijriText(value, format) : "";
        }

        // Splits "yyyy/MM/dd" (or with '-', one-digit month and day allowed) into its numbers.
        private static bool Split(string date, out int year, out int month, out int day)
        {
            year = month = day = 0;
            string[] parts = (date ?? "").Trim().Split('/', '-');
            return parts.Length == 3
                && int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out year)
                && int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out month)
                && int.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out day);
        }

        private static bool ParseGreg(string date, out DateTime value)
        {
            value = DateTime.MinValue;
            int year, month, day;
            if (!Split(date, out year, out month, out day))
                return false;
            try
            {
                value = new DateTime(year, month, day);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        // Reads a Hijri date: Umm al-Qura for the years it covers, the tabular Hijri calendar outside them.
        private static bool ParseHijri(string date, out DateTime value)
        {
            value = DateTime.MinValue;
            int year, month, day;
            if (!Split(date, out year, out month, out day))
                return false;
            bool inUmAlQura = year >= UmAlQura.GetYear(UmAlQura.MinSupportedDateTime)
                && year <= UmAlQura.GetYear(UmAlQura.MaxSupportedDateTime);
            Calendar calendar = inUmAlQura ? (Calendar)UmAlQura : Hijri;
            try
            {
                value = calendar.ToDateTime(year, month, day, 0, 0, 0, 0);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        // Writes the Hijri date of value, putting its year, month and day in place of the format's
        // yyyy, MM, dd, M and d; other characters are copied.
        private static string ToHijriText(DateTime value, string format)
        {
            Calendar calendar = value >= UmAlQura.MinSupportedDateTime && value <= UmAlQura.MaxSupportedDateTime
                ? (Calendar)UmAlQura : Hijri;
            int year, month, day;
            try
            {
                year = calendar.GetYear(value);
                month = calendar.GetMonth(value);
                day = calendar.GetDayOfMonth(value);
            }
            catch (ArgumentException)
            {
                return "";
            }
            var text = new StringBuilder();
            for (int i = 0; i < format.Length;)
            {
                char c = format[i];
                int run = 1;
                while (i + run < format.Length && format[i + run] == c)
                    run++;
                if (c == 'y')
                    text.Append(year.ToString("D4", CultureInfo.InvariantCulture));
                else if (c == 'M')
                    text.Append(month.ToString(run > 1 ? "D2" : "D", CultureInfo.InvariantCulture));
                else if (c == 'd')
                    text.Append(day.ToString(run > 1 ? "D2" : "D", CultureInfo.InvariantCulture));
                else
                    text.Append(c, run);
                i += run;
            }
            return text.ToString();
        }
    }
}
