/*
 * Converts amounts between tax-inclusive and tax-exclusive values with a percentage that the
 * TaxByNet switch and its text box can replace. caltax removes tax from a gross amount, Rcaltax
 * adds tax to a net amount, and both store a value in without, whose setter raises fa when that
 * value is exactly 1000.
 */
using System.Windows.Forms;

namespace RalteRex.Forms
{
    public partial class Frm_Combination : System.Windows.Forms.Form
    {
        public double without
        {
            get { return _without; }
            set
            {
                // This setter only ever sets fa to true and never clears it.
                if (value == 1000) { fa = true; }

                _without = value;
            }
        }

        private double caltax(double amount, double taxpercent)
        {

            // Stores the gross input before any tax is removed.
            without = amount;
            // With TaxByNet on, a non-empty override text that is a number replaces the caller's
            // percentage; other text leaves it. An empty override zeroes the rate only when
            // neither total nor line tax is on.
            if (switchButton_TaxByNet.Value)
                if (textBoxItem_TaxByNetValue.Text.ToString() != "")
                {
                    taxpercent = double.TryParse(textBoxItem_TaxByNetValue.Text, out double rate) ? rate : taxpercent;
                }
                else
                    if (!switchButton_TaxByTotal.Value && !switchButton_TaxLines.Value) taxpercent = 0;
            if (taxpercent != 0)
            {
                // The rate becomes a divisor, so 115 at 15 gives 115 / 1.15 = 100.
                taxpercent = (double)taxpercent / 100;
                taxpercent = taxpercent + 1;
                return (double)amount / taxpercent;
            }
            else return getround(amount);
        }

        private double Rcaltax(double amount, double taxpercent)
        {

            if (switchButton_TaxByNet.Value)
                if (textBoxItem_TaxByNetValue.Text.ToString() != "")
                {
                    // The override follows the same rule as in caltax.
                    taxpercent = double.TryParse(textBoxItem_TaxByNetValue.Text, out double rate) ? rate : taxpercent;

                }
                else if (!switchButton_TaxByTotal.Value && !switchButton_TaxLines.Value) taxpercent = 0;
            if (taxpercent != 0)
            {
                taxpercent = (double)taxpercent / 100;
                taxpercent = taxpercent + 1;
                // Stores the rounded gross, so 100 at 15 stores 115.
                without = getround((double)amount * taxpercent);
                return getround((double)amount * taxpercent);
            }
            else return getround(amount);
        }
    }
}
