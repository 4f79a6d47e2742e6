/*
 * Decides whether the form may go on with an operation by reading flag values and a limit date
 * from the current user's registry. CheckRemotDate lets the user "runsetting" through at once. For
 * anyone else it makes sure two registry flag values exist, writing "0" where one is missing. Only
 * when CheckUserIFRemote or either flag reports 1 does it compare the stored vBackup_New date with
 * the form's Hijri date box, retrying with the Gregorian box if that comparison throws. It returns
 * false in demo mode, on a passed or unreadable date, or on any other exception, and true
 * otherwise.
 */
#region

using DevComponents.DotNetBar;
using SSSDateTime.Date.HijriGreg;
using RalteRex.SharedV;
using System;
using System.Data;
using System.Windows.Forms;

#endregion

// ReSharper disable LocalizableElement
namespace RalteRex.Forms
{
    public partial class INFrm_MPaymentOReturn : Form
    {
        /// <summary>
        /// Returns true when the operation may proceed. The flag reads sit inside the outer try, so
        /// a missing first key or a non-numeric flag value ends in the catch at the bottom and a
        /// false result.
        /// </summary>
        private bool CheckRemotDate()
        {
            try
            {
                // The user name "runsetting" skips every check and reaches the final return true.
                if (SharedSV.gUserName != "runsetting")
                {
                    var RemotlyUser = CheckUserIFRemote();
                    var regKeyN1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\CYNODOR\ItIntel",
                        true);
                    Microsoft.Win32.RegistryKey regKeyN2 =
                        Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\TELREVIO ANd Setting\WinSystemOperation",
                            true);
                    long vRemotly = 0;
                    long vRemotly_New = 0;
                    // Both flags stay 0 when the second key is absent, so the date check then
                    // rests only on CheckUserIFRemote. Only regKeyN2 is null-tested; if regKeyN1
                    // is missing, the calls on it throw and the method returns false.
                    if (regKeyN2 != null)
                    {
                        try
                        {
                            var VARemo = regKeyN2.GetValue("vRemotly");
                            // Convert.ToString turns a missing value into an empty string, so an
                            // absent flag is written as "0".
                            if (string.IsNullOrEmpty(System.Convert.ToString(VARemo)))
                            {
                                regKeyN2.CreateSubKey("vRemotly");
                                regKeyN2.SetValue("vRemotly", "0");
                            }
                        }
                        catch
                        {
                            regKeyN2.CreateSubKey("vRemotly");
                            regKeyN2.SetValue("vRemotly", "0");
                        }

                        try
                        {
                            var VARemo_New = regKeyN1.GetValue("vRemotly_New");
                            // Here a missing value makes ToString throw, and the catch below
                            // writes "0" instead.
                            if (string.IsNullOrEmpty(VARemo_New.ToString()))
                            {
                                regKeyN1.CreateSubKey("vRemotly_New");
                                regKeyN1.SetValue("vRemotly_New", "0");
                            }
                        }
                        catch
                        {
                            regKeyN1.CreateSubKey("vRemotly_New");
                            regKeyN1.SetValue("vRemotly_New", "0");
                        }

                        // Example: a stored "0" parses to 0 and leaves the date check off, and "1"
                        // parses to 1 and turns it on. Text such as "yes" makes long.Parse throw,
                        // which gives false.
                        vRemotly = long.Parse(regKeyN2.GetValue("vRemotly").ToString());
                        vRemotly_New = long.Parse(regKeyN1.GetValue("vRemotly_New").ToString());
                    }

                    if (RemotlyUser || vRemotly == 1 || vRemotly_New == 1)
                    {
                        try
                        {
                            // Demo mode refuses without showing a message.
                            if (SharedSV.vDemo) return false;
                            try
                            {
                                // The stored vBackup_New value goes through n.GregToHijri and is
                                // compared as a DateTime with the Hijri date box. The operation is
                                // refused when the stored date is the earlier one.
                                if (System.Convert.ToDateTime(n.GregToHijri(regKeyN1.GetValue("vBackup_New").ToString(),
                                        "yyyy/MM/dd")) <
                                    System.Convert.ToDateTime(n.FormatHijri(txtHDate.Text, "yyyy/MM/dd")))
                                {
                                    MessageBox.Show(LangArEn == 0
                                            ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة "
                                            : "We can not complete the operation .. have you skip the fiscal year specified for the system",
                                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                            catch
                            {
                                // If the Hijri path throws, the same comparison is tried again
                                // with the Gregorian date box.
                                if (System.Convert.ToDateTime(
                                        n.FormatGreg(regKeyN1.GetValue("vBackup_New").ToString(), "yyyy/MM/dd")) <
                                    System.Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")))
                                {
                                    MessageBox.Show(LangArEn == 0
                                            ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة "
                                            : "We can not complete the operation .. have you skip the fiscal year specified for the system",
                                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                        }
                        catch
                        {
                            // A failure in the Gregorian retry, such as a missing vBackup_New
                            // value, shows the same message and refuses.
                            MessageBox.Show(LangArEn == 0
                                    ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة "
                                    : "We can not complete the operation .. have you skip the fiscal year specified for the system",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        private bool CheckUserIFRemote()
        {
            try
            {
                // Returns false from the try, so the outcome depends on the registry flags alone.
                return false;
            }
            catch
            {
                return true;
            }
        }
    }
}
