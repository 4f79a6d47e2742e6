using Humanizer;
using System;
using System.Globalization;

namespace RalteRex.Forms
{
    /// <summary>An amount written in words, Arabic (ScriptNum) or English (TafEng): the whole part in words, the hundredths as a fraction.</summary>
    public class ScriptNumber
    {
        public string ScriptNum(decimal amount)
        {
            return Words(amount, new CultureInfo("ar"), " و ");
        }

        public string TafEng(decimal amount)
        {
            return Words(amount, new CultureInfo("en"), " and ");
        }

        private static string Words(decimal amount, CultureInfo culture, string and)
        {
            long whole = (long)Math.Truncate(amount);
            int hundredths = (int)Math.Round((amount - whole) * 100);
            return whole.ToWords(culture) + (hundredths != 0 ? and + hundredths + "/100" : "");
        }
    }
}
