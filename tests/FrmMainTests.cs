/*
 * Checks the main window's registration and path-settings menu items by what they leave in the
 * current user's registry and in the application settings, with user 1 as the default and user 2
 * as the one that must not activate.
 */
using Microsoft.Win32;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.Forms;
using RalteRex.Properties;
using RalteRex.SharedV;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RalteRex.Tests
{
    [Collection("program")]
    public class FrmMainTests
    {
        private readonly ProgramFixture program;

        public FrmMainTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Reads the activation counter from the registration key; a missing key or value makes
        /// this throw, which fails the calling test.
        /// </summary>
        private static string Counter()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\TalsaRen\Register"))
                return key.GetValue("SSSActivationNo").ToString();
        }

        /// <summary>
        /// The key tree is deleted first so the counter starts fresh. The first opening of
        /// registration seeds it at 1, and the second raises it to 2. The activation number -1 is
        /// refused with a message.
        /// </summary>
        [Fact]
        public void Registration_SeedsTheCounter_CountsEachOpening_AndRefusesActivation()
        {
            // The parent key is created so that it exists; passing false lets the delete go
            // through quietly when the subtree is absent.
            Registry.CurrentUser.CreateSubKey(@"Software\PRF ANd Setting");
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\PRF ANd Setting\TalsaRen", false);
            using (var main = new Frm_Main())
            {
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Reg"), form => Assert.IsType<SFrm_Registration>(form));
                Assert.Equal("1", Counter());
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Reg"), form =>
                {
                    Ui.All<TextBox>(form).First().Text = "-1";
                    Ui.Run(() => Ui.Click("Activate")(form));
                    Assert.Contains("رقم التفعيل غير صحيح", Ui.Seen.Single());
                });
                Assert.Equal("2", Counter());
            }
        }

        [Fact]
        public void Registration_ForAnotherUser_DisablesActivation()
        {
            // User 2 sees the registration form with its single button disabled. UserID returns to
            // 1 in finally, because the rest of the collection runs as user 1.
            SharedSV.UserID = 2;
            try
            {
                Registry.CurrentUser.CreateSubKey(@"Software\PRF ANd Setting");
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\PRF ANd Setting\TalsaRen", false);
                using (var main = new Frm_Main())
                    Ui.Run(() => Ui.Menu(main, "radialMenuItem_Reg"), shown => Assert.False(Ui.All<Button>(shown).Single().Enabled));
            }
            finally
            {
                SharedSV.UserID = 1;
            }
        }

        /// <summary>
        /// Saves twice, first "secret" and then an empty password. Reload rereads the stored
        /// settings, so each pass checks that the password persisted and that SmsGateway kept the
        /// value read before the test.
        /// </summary>
        [Fact]
        public void PathSettings_SaveReachesTheNextStart_AndSavesTwice()
        {
            string address = Settings.Default.SmsGateway;
            using (var main = new Frm_Main())
            {
                main.Show();
                foreach (string password in new[] { "secret", "" })
                {
                    Ui.Menu(main, "radialMenuItem_PathSetting");
                    var form = main.MdiChildren.OfType<Check_Data.Forms.DBPServerSetting>().Last();
                    Ui.All<TextBox>(form).Last().Text = password;
                    Ui.Run(() => Ui.Click("Save")(form));
                    Settings.Default.Reload();
                    Assert.Equal(password, Settings.Default.UserPass);
                    Assert.Equal(address, Settings.Default.SmsGateway);
                }
                main.Close();
            }
        }
    }
}
