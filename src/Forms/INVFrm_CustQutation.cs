/*
 * Decides whether the quotation form may go ahead by checking registry flags and a stored cutoff
 * date against the form's date. CheckRemotDate skips every check for the user "runsetting".
 * Otherwise it combines CheckUserIFRemote's result with two registry flags, writing "0" into
 * either flag when it is empty or unreadable. When any of these is set and demo mode is off, the
 * stored vBackup_New date is compared with the form's date, and a later form date blocks the
 * operation.
 */
using System;
using System.Windows.Forms;
using RalteRex.SharedV;
using RalteRex;
using Microsoft.Win32;

namespace RalteRex.Forms
{
    public partial class INVFrm_CustQutation : Form
    {
        bool CheckRemotDate()
        {
            try
            {
                if (SharedSV.gUserName != "runsetting")
                {
                    bool y = CheckUserIFRemote();

                    // Both keys are opened writable because missing flag values are written back
                    // below.
                    Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\PROFHRDW\\ItIntel", true);
                    Microsoft.Win32.RegistryKey k1F = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\PRF ANd Setting\\WinSystemOperation", true);

                    long Checked = 0;
                    long Checked1 = 0;

                    // When k1F is null both flags stay 0, so only CheckUserIFRemote can trigger
                    // the date check.
                    if (k1F != null)
                    {
                        try
                        {
                            object o = k1F.GetValue("vRemotly");
                            // A missing value gives null, which Convert.ToString turns into an
                            // empty string, so it is seeded with "0" here rather than in the
                            // catch.
                            if (string.IsNullOrEmpty(Convert.ToString(o)))
                            {
                                k1F.CreateSubKey("vRemotly");
                                k1F.SetValue("vRemotly", "0");
                            }
                        }
                        catch
                        {
                            k1F.CreateSubKey("vRemotly");
                            k1F.SetValue("vRemotly", "0");
                        }


                        try
                        {
                            object o = k.GetValue("vRemotly_New");
                            // Here a missing value makes ToString throw on null, so the catch does
                            // the seeding instead.
                            if (string.IsNullOrEmpty(o.ToString()))
                            {
                                k.CreateSubKey("vRemotly_New");
                                k.SetValue("vRemotly_New", "0");
                            }
                        }
                        catch
                        {
                            k.CreateSubKey("vRemotly_New");
                            k.SetValue("vRemotly_New", "0");
                        }

                        // A non-numeric stored value makes long.Parse throw, which the outer catch
                        // turns into false.
                        Checked = long.Parse(k1F.GetValue("vRemotly").ToString());
                        Checked1 = long.Parse(k.GetValue("vRemotly_New").ToString());
                    }
                    // For example, with Checked = 0 and Checked1 = 1 the date check still runs.
                    // With both 0 and y false, the method returns true.
                    if ((y || Checked == 1) || Checked1 == 1)
                    {
                        try
                        {
                            // Demo mode returns false without showing any message.
                            if (SharedSV.vDemo)
                            {
                                return false;
                            }
                            else
                            {
                                try
                                {

                                    // Strict comparison: a form date equal to the stored date
                                    // passes, and only a later one is blocked.
                                    if (Convert.ToDateTime(n.GregToHijri(k.GetValue("vBackup_New").ToString(), "yyyy/MM/dd")) < Convert.ToDateTime(n.FormatHijri(txtHDate.Text, "yyyy/MM/dd")))
                                    {
                                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return false;
                                    }
                                }
                                catch
                                {
                                    // Runs only if the Hijri conversion or parse threw. If this
                                    // Gregorian comparison also throws, the catch below shows the
                                    // same message and returns false.
                                    if (Convert.ToDateTime(n.FormatGreg(k.GetValue("vBackup_New").ToString(), "yyyy/MM/dd")) < Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")))
                                    {
                                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return false;
                                    }
                                }
                            }

                        }
                        catch
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
            }
            catch
            {
                // Any other exception, including registry access failures, is treated as not
                // allowed.
                return false;
            }
            return true;
        }

        /// <summary>
        /// As written the try returns false, so only the registry flags can trigger the date check.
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
