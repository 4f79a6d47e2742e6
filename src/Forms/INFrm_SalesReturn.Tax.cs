/*
 * Converts amounts between tax-inclusive and tax-exclusive values for the sales return form.
 * caltax divides tax out and Rcaltax multiplies it in, and both round through getround. Both
 * choose the rate the same way from the net-tax switch and box. Both also write the shared field
 * without: caltax stores its raw input and Rcaltax stores the taxed result.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.Editors;
using System;
using System.Timers;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    public partial class INFrm_SalesReturn : Form
    {        
        /// <summary>
        /// Strips tax from a tax-inclusive amount. When net-level tax is on and its box has a
        /// number, that rate replaces the line rate; e.g. 115 at 15% gives 115 / 1.15 = 100.
        /// </summary>
        private double caltax(double amount, double taxpercent) // Amount = value after tax invoice
        {
            without = amount;
            // The else belongs to the box check. With net tax on, an empty box and neither total
            // nor line tax on, the rate becomes 0. Text that does not parse keeps the line rate.
            if(switchButton_TaxByNet.Value)
                if (textBoxItem_TaxByNetValue.Text.ToString() != string.Empty)
                    taxpercent = Double.TryParse(textBoxItem_TaxByNetValue.Text, out double rate) ? rate : taxpercent;
                else if (!switchButton_TaxByTotal.Value && !switchButton_TaxLines.Value)
                    taxpercent = 0;

            if (!(taxpercent == 0))
            {
                taxpercent = taxpercent / 100;
                taxpercent = taxpercent + 1;
                return getround(amount / taxpercent);
            }
            else
                return getround(amount);
        }   
        private double Rcaltax(double amount, double taxpercent)
        {
            if (switchButton_TaxByNet.Value)
                if (textBoxItem_TaxByNetValue.Text.ToString() != string.Empty)
                    taxpercent = Double.TryParse(textBoxItem_TaxByNetValue.Text, out double rate) ? rate : taxpercent;
                else if (!switchButton_TaxByTotal.Value && !switchButton_TaxLines.Value)
                    taxpercent = 0;
            if (!(taxpercent == 0))
            {
                taxpercent = taxpercent / 100;
                taxpercent = taxpercent + 1;

                // For example, 100 at 15% gives 100 * 1.15 = 115, which is both stored in without
                // and returned.
                without = getround(amount * taxpercent);
                return getround(amount * taxpercent);
            }
            else
                return getround(amount);
        }
    }
}
