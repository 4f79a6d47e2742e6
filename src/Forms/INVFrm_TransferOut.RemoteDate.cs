/*
 * Decides whether the transfer-out form may continue, based on the entered date and on flags kept
 * under the current user's registry. CheckRemotDate reads two flags, seeding missing ones with
 * "0", and combines them with the result of CheckUserIFRemote. When the combination asks for a
 * check, it compares a stored date against the form's Hijri date field, falling back to its
 * Gregorian field. It returns false, usually after an error message, to block the operation.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Microsoft.Win32;
using RalteRex.SharedV;





namespace RalteRex.Forms
{
    public partial class INVFrm_TransferOut : Form
    {
        private bool CheckRemotDate()
        {
            try
            {
                // The user name "runsetting" skips every check and reaches the final return true.
                if (SharedSV.gUserName != "runsetting")
                {

                    bool vTypeRemot = CheckUserIFRemote();
                    // Both keys are opened writable so missing values can be seeded below; a null
                    // key only skips the block guarded by the next if.
                    RegistryKey regItIntelKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PROFHRDW\ItIntel", true);
                    RegistryKey regWinSystemOperationKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\WinSystemOperation", true);
                    long vRemotly = 0;
                    long vRemotly_New = 0;
                    if (regWinSystemOperationKey != null)
                    {
                        try
                        {
                            object val = regWinSystemOperationKey.GetValue("vRemotly");
                            // A missing or empty value is written as "0", so the long.Parse calls
                            // below get a number; the catch does the same when reading fails.
                            if (string.IsNullOrEmpty(Convert.ToString(val)))
                            {
                                regWinSystemOperationKey.CreateSubKey("vRemotly");
                                regWinSystemOperationKey.SetValue("vRemotly", "0");
                            }
                        }
                        catch
                        {
                            regWinSystemOperationKey.CreateSubKey("vRemotly");
                            regWinSystemOperationKey.SetValue("vRemotly", "0");
                        }
                        try
                        {
                            object val = regItIntelKey.GetValue("vRemotly_New");
                            if (string.IsNullOrEmpty(val.ToString()))
                            {
                                regItIntelKey.CreateSubKey("vRemotly_New");
                                regItIntelKey.SetValue("vRemotly_New", "0");
                            }
                        }
                        catch
                        {
                            regItIntelKey.CreateSubKey("vRemotly_New");
                            regItIntelKey.SetValue("vRemotly_New", "0");
                        }
                        // A stored value that is not a whole number makes Parse throw, which the
                        // outer catch turns into false with no message.
                        vRemotly = long.Parse(regWinSystemOperationKey.GetValue("vRemotly").ToString());
                        vRemotly_New = long.Parse(regItIntelKey.GetValue("vRemotly_New").ToString());

                    }

                    // This equals vTypeRemot || vRemotly == 1 || vRemotly_New == 1. For example,
                    // with vTypeRemot false, vRemotly 0 and vRemotly_New 1, the date check runs.
                    if (!(vTypeRemot == false && vRemotly != 1) || vRemotly_New == 1)
                    {
                        try
                        {
                            // The demo flag blocks the operation before any date is compared, and
                            // no message is shown.
                            if (SharedV.SharedSV.vDemo == true) return false;
                            try
                            {
                                // If the stored "vBackup_New" date is earlier than the form's
                                // Hijri date, the operation is refused. Any exception here, such
                                // as a missing value, moves to the Gregorian comparison below.
                                if (Convert.ToDateTime(n.GregToHijri(regItIntelKey.GetValue("vBackup_New").ToString(), "yyyy/MM/dd")) < Convert.ToDateTime(n.FormatHijri(txtHDate.Text, "yyyy/MM/dd")))
                                {
                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system"
                                             , RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                            catch
                            {
                                // This repeats the comparison using txtGDate. If it also throws,
                                // the outer catch shows the same message and returns false.
                                if (Convert.ToDateTime(n.FormatGreg(regItIntelKey.GetValue("vBackup_New").ToString(), "yyyy/MM/dd")) < Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")))
                                {
                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system"
                                            , RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }

                        }
                        catch
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system"
                                           , RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                    }
                }
            }
            catch
            {
                // An exception from registry access or parsing outside the inner handlers blocks
                // the operation without a message.
                return false;
            }
            // Reached when the check was skipped or the entered date did not pass the stored one.
            return true;
        }

        /// <summary>
        /// As written, the try block returns false, which feeds vTypeRemot in CheckRemotDate.
        /// </summary>
        private bool CheckUserIFRemote()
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
