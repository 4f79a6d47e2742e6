/*
 * Decides whether the car-fixing POS orders form may go on with an operation by checking registry
 * flags and a stored cut-off date against the form's dates. CheckRemotDate reads two registry
 * values under the current user, writing "0" where a value is empty or unreadable. It combines
 * them with CheckUserIFRemote to choose whether the date check applies. When it does, demo mode or
 * a form date past the stored date shows an error in Arabic or English and returns false;
 * otherwise it returns true.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Microsoft.Win32;
using RalteRex.SharedV;
using System.Data.SqlClient;
using System.Management;
using SSSDateTime.Date;
using FastReport;

namespace RalteRex.Forms
{
    public partial class CVFrm_CarFixingPOSOrders : Form
    {

        /// <summary>
        /// Returns true to allow the operation; any exception that escapes the inner handlers also
        /// ends in false.
        /// </summary>
        private bool CheckRemotDate()
        {
            try
            {
                // The "runsetting" user skips every check and falls through to true.
                if (SharedSV.gUserName != "runsetting")
                {
                    bool v_userremote = CheckUserIFRemote();

                    RegistryKey sysKey6 = Registry.CurrentUser.OpenSubKey(@"Software\PROFHRDW\ItIntel", true);
                    RegistryKey sysKey5 = Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\WinSystemOperation", true);

                    // Both flags stay 0 when the first key is missing, so the date check then runs
                    // only if CheckUserIFRemote reports true.
                    long VRemotly = 0, VRemotly2 = 0;
                    if (sysKey5 != null)
                    {
                        try
                        {
                            var VRemotly5 = sysKey5.GetValue("vRemotly");
                            if (string.IsNullOrEmpty(Convert.ToString(VRemotly5)))
                            {
                                // Seeds an empty value with "0" so the long.Parse calls below read
                                // a number.
                                sysKey5.CreateSubKey("vRemotly");
                                sysKey5.SetValue("vRemotly", "0");
                            }
                        }
                        catch
                        {
                            sysKey5.CreateSubKey("vRemotly");
                            sysKey5.SetValue("vRemotly", "0");
                        }

                        try
                        {
                            // This key is only read when the first key exists; if it is missing,
                            // the calls in the catch also throw and the outer handler returns
                            // false.
                            var VRemotly6 = sysKey6.GetValue("vRemotly_New");
                            if (string.IsNullOrEmpty(VRemotly6.ToString()))
                            {
                                sysKey6.CreateSubKey("vRemotly_New");
                                sysKey6.SetValue("vRemotly_New", "0");
                            }
                        }
                        catch
                        {
                            sysKey6.CreateSubKey("vRemotly_New");
                            sysKey6.SetValue("vRemotly_New", "0");
                        }


                        // A non-numeric stored value makes long.Parse throw, which the outer catch
                        // turns into false.
                        VRemotly = long.Parse(sysKey5.GetValue("vRemotly").ToString());
                        VRemotly2 = long.Parse(sysKey6.GetValue("vRemotly_New").ToString());
                    }

                    // Equivalent to v_userremote || VRemotly == 1 || VRemotly2 == 1; for example,
                    // VRemotly 0 and VRemotly2 1 still runs the date check.
                    if (!(!v_userremote && VRemotly != 1) || (VRemotly2 == 1))
                        try
                        {
                            // In demo mode the date comparison is skipped and the operation is
                            // refused.
                            if (SharedSV.vDemo == true)
                            {
                                return false;
                            }
                            else
                            {
                                try
                                {
                                    // Converts the stored Gregorian date to Hijri and compares it
                                    // with the Hijri date box; for example, a stored 2025/12/31
                                    // against an entered date one day later refuses the operation.
                                    if (Convert.ToDateTime(n.GregToHijri(sysKey6.GetValue("vBackup_New").ToString(), "yyyy/MM/dd")) < Convert.ToDateTime(n.FormatHijri(txtHDate.Text, "yyyy/MM/dd")))
                                    {
                                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n"
                                            + " يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system",
                                            SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return false;
                                    }
                                }
                                catch
                                {
                                    // Used when the Hijri path throws; compares the stored date
                                    // with the Gregorian date box instead.
                                    if (Convert.ToDateTime(n.FormatGreg(sysKey6.GetValue("vBackup_New").ToString(), "yyyy/MM/dd")) < Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")))
                                    {
                                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n"
                                              + " يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system",
                                            SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return false;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // A missing stored date or unparseable text lands here and is treated
                            // the same as passing the limit.
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n"
                                + " يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                }
            }
            catch
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// As written the try body only returns false, so the remote status comes from the registry
        /// flags alone.
        /// </summary>
        bool CheckUserIFRemote()
        {
            try
            {

                return false;
            }
            catch
            {

                return true;
            }
        }

    }
}
