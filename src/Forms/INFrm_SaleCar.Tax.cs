/*
 * Converts amounts between tax-inclusive and tax-exclusive form for the sale form. caltax divides
 * a gross amount by one plus the rate, Rcaltax multiplies a net amount by it, and both round
 * through getround. When the net-tax switch is on, a numeric rate typed in the net box overrides
 * the passed rate. caltax always writes the without property and Rcaltax writes it only for a
 * nonzero rate; its setter raises fa when given exactly 1000.
 */
using System;
using System.Data.SqlClient;
using System.Security.Policy;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using CheckBox = System.Windows.Forms.CheckBox;
using ComboBox = System.Windows.Forms.ComboBox;
using System.Data.SqlTypes;

namespace RalteRex.Forms
{
    public partial class INFrm_SaleCar : Form
    {

        #region Variables

        public double without
        {
            get { return _without; }
            // The setter only ever sets fa to true, so any later value leaves it set.
            set
            {
                if (value == 1000)
                {
                    fa = true;
                }
                _without = value;
            }

        }
        #endregion


                #region Fun


                private double caltax(double amount,double taxpercent)
                {
                   
                    // Stores the gross input, not the result, before the rate is resolved.
                    without = amount;
                    if (switchButton_TaxByNet.Value)
                    {
                        // A non-empty net rate that is a number replaces the line rate; other
                        // text leaves it. With the rate empty and no other taxing mode on, the
                        // rate becomes zero.
                        if (textBoxItem_TaxByNetValue.Text.ToString() != "") taxpercent = Double.TryParse(textBoxItem_TaxByNetValue.Text, out double rate) ? rate : taxpercent;
                        else if (!switchButton_TaxByTotal.Value && !switchButton_TaxLines.Value)
                            taxpercent = 0;
                    }
                    
                    // Example: an amount of 115 at rate 15 gives divisor 1.15 and 100 before
                    // rounding; a zero rate returns the amount, only rounded.
                    if (taxpercent != 0)
                    {
                        taxpercent = taxpercent / 100;
                        taxpercent = taxpercent + 1;
                        return getround(amount / taxpercent);
                    }
                    return getround(amount);
                }


                private double Rcaltax(double amount, double taxpercent)
                {
                    // Same rate resolution as caltax, so both directions agree on the rate in use.
                    if (switchButton_TaxByNet.Value)
                    {
                        if (textBoxItem_TaxByNetValue.Text.ToString() != "") taxpercent = Double.TryParse(textBoxItem_TaxByNetValue.Text, out double rate) ? rate : taxpercent;
                        else if (!switchButton_TaxByTotal.Value && !switchButton_TaxLines.Value)
                            taxpercent = 0;
                    }

                    if (taxpercent != 0)
                    {
                        taxpercent = taxpercent / 100;
                        taxpercent = taxpercent + 1;
                        // Example: 100 at rate 15 gives 115; without is updated only on this
                        // nonzero-rate path.
                        without = getround(amount * taxpercent);
                        return getround(amount * taxpercent);
                    }
                    return getround(amount);
                }






        #endregion
    }
}
