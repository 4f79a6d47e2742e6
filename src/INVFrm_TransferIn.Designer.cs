using RalteRex.SharedV;
using System;
using System.Data;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    partial class INVFrm_TransferIn
    {
        private bool CheckRemotDate()
        {
            try

            {
                if (SharedSV.gUserName != "runsetting")
                {
                    bool Ch = this.CheckUserIFRemote();


                    Microsoft.Win32.RegistryKey RK = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PROFHRDW\ItIntel", true);
                    Microsoft.Win32.RegistryKey RGATH = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\WinSystemOperation", true);
                    long SMOD = 0;
                    long SMODC = 0;

                    if (RGATH != null)
                    {
                        try
                        {
                            object The = RGATH.GetValue("vRemotly");
                            if (string.IsNullOrEmpty(System.Convert.ToString(The)))
                            {
                                RGATH.CreateSubKey("vRemotly");
                                RGATH.SetValue("vRemotly", "0");
                            }
                        }
                        catch
                        {
                            RGATH.CreateSubKey("vRemotly");
                            RGATH.SetValue("vRemotly", "0");
                        }
                        try
                        {
                            object The1 = RK.GetValue("vRemotly_New");
                            if (string.IsNullOrEmpty(The1.ToString()))
                            {
                                RK.CreateSubKey("vRemotly_New");
                                RK.SetValue("vRemotly_New", "0");
                            }
                        }
                        catch
                        {
                            RK.CreateSubKey("vRemotly_New");
                            RK.SetValue("vRemotly_New", "0");
                        }
                        SMOD = long.Parse(RGATH.GetValue("vRemotly").ToString());
                        SMODC = long.Parse(RK.GetValue("vRemotly_New").ToString());
                    }

                    if (!(Ch == false && SMOD != 1) || SMODC == 1)
                    {
                        try
                        {
                            if (SharedSV.vDemo == true) return false;
                            
                            try
                            {
                                if (System.Convert.ToDateTime(
                                    n.GregToHijri(RK.GetValue("vBackup_New").ToString(), "yyyy/MM/dd")) 
                                    < System.Convert.ToDateTime(n.FormatHijri(txtHDate.Text, "yyyy/MM/dd")))
                                {

                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }

                            }
                            catch
                            {
                                
                                if (System.Convert.ToDateTime(
                                    n.FormatGreg(RK.GetValue("vBackup_New").ToString(), "yyyy/MM/dd"))
                                    < System.Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")))
                                {

                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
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
                return true;
            }
            catch { return false; }

        }
        private bool CheckUserIFRemote()
        {
            try
            {
                return false;
            }
            catch { return true; }
        }
    }
}
