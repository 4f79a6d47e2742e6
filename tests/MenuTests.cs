/*
 * Drives the main window's radial menu items for settings, permissions, alarms, year closing,
 * company databases, attach, backup, restore and database change. Results are checked on the
 * server through sys.databases, in the branch tables and in SharedSV. Tests that need another
 * user, branch number or connection set the SharedSV value and restore it in finally, since the
 * whole "program" collection shares that static state. Tests that end in a restart run inside the
 * restart helper and compare the command line it returns with this process's own arguments.
 */
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.Forms;
using RalteRex.SharedV;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RalteRex.Tests
{
    /// <summary>The main window's radial settings menu, item by item, on the stand-in database.</summary>
    [Collection("program")]
    public class MenuTests
    {
        private readonly ProgramFixture program;

        public MenuTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Lists every database name on the server by querying sys.databases over the master
        /// connection.
        /// </summary>
        private static string[] DataBases()
        {
            using (var db = new User_DataDataContext(SharedSV.ConnectionString("master")))
                return db.ExecuteQuery<string>("SELECT name FROM sys.databases").ToArray();
        }

        /// <summary>
        /// Alarm screens open as MDI children; the newest is the last in MdiChildren and must hold
        /// exactly one DataGridView, or Single throws.
        /// </summary>
        private static DataGridView AlarmGrid(Frm_Main main)
        {
            var alarm = main.MdiChildren.OfType<SysFrm_AutoAlarm>().Last();
            return Ui.All<DataGridView>(alarm).Single();
        }

        /// <summary>
        /// Ticking the settings form's one check box saves IsNotBackground and removes the
        /// background; unticking brings it back. A PassQty of 19 zeros followed by 1, which is 20
        /// characters with only index 19 set, hides the background on the next settings save even
        /// though the box is left as it is. PassQty is emptied at the end so later tests start
        /// without that flag.
        /// </summary>
        [Fact]
        public void Settings_TheBackgroundFollowsTheSavedSetting_AndPermission19()
        {
            using (var main = new Frm_Main())
            {
                Assert.NotNull(main.BackgroundImage);
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Setting"), form =>
                {
                    Ui.All<CheckBox>(form).Single().Checked = true;
                    Ui.Click("Save")(form);
                });
                Assert.Null(main.BackgroundImage);
                Assert.True(Cls_EntityConnect.dbBranchCS.T_SYSSETTINGs.First().IsNotBackground);

                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Setting"), form =>
                {
                    Ui.All<CheckBox>(form).Single().Checked = false;
                    Ui.Click("Save")(form);
                });
                Assert.NotNull(main.BackgroundImage);

                // new string('0', 19) + "1" sets only the twentieth position, the one the menu
                // name calls permission 19.
                string hideBackground = new string('0', 19) + "1";
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Permisson"), form =>
                {
                    var users = (DataTable)Ui.All<DataGridView>(form).Single().DataSource;
                    users.Rows[0]["PassQty"] = hideBackground;
                    Ui.Click("Save")(form);
                });
                Assert.Equal(hideBackground, Cls_EntityConnect.dbBranchRt.Get_PermissionID(1).PassQty);
                // Clicking Save with nothing changed lets permission 19 alone decide the
                // background.
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Setting"), Ui.Click("Save"));
                Assert.Null(main.BackgroundImage);
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Permisson"), form =>
                {
                    ((DataTable)Ui.All<DataGridView>(form).Single().DataSource).Rows[0]["PassQty"] = "";
                    Ui.Click("Save")(form);
                });
            }
        }

        /// <summary>
        /// Each alarm gets one row it must list and rows it must skip. Reorder: A1 holds 2 and 3
        /// against level 5, A2 holds 6, and A3 has no level. Expiry: B1 is past on a live invoice,
        /// B2 is 90 days ahead, and B3 is past on a deleted one. Bank papers: C7 past, C8 ahead,
        /// and gdNo 9 has no cheque. Due invoices: 1 is live and overdue, 2 is deleted, and 3 is
        /// not yet due.
        /// </summary>
        [Fact]
        public void Alarms_ListWhatTheirNamesSay_AndTheEmployeeDocumentsAlarmIsRefusedInTheDemo()
        {
            string past = DateTime.Now.AddDays(-3).ToString("yyyy/MM/dd");
            string far = DateTime.Now.AddDays(90).ToString("yyyy/MM/dd");
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_Items.InsertAllOnSubmit(new[]
                {
                    new T_Item { Itm_No = "A1", Arb_Des = "low", ReorderLevel = 5 },
                    new T_Item { Itm_No = "A2", Arb_Des = "enough", ReorderLevel = 5 },
                    new T_Item { Itm_No = "A3", Arb_Des = "no level" },
                });
                db.T_STKSQTies.InsertAllOnSubmit(new[]
                {
                    new T_STKSQTY { itmNo = "A1", storeNo = 1, stkQty = 2 },
                    new T_STKSQTY { itmNo = "A1", storeNo = 2, stkQty = 3 },
                    new T_STKSQTY { itmNo = "A2", storeNo = 1, stkQty = 6 },
                });
                var live = new T_INVHED { InvNo = "1", InvTyp = 1, IfDel = 0, DueDate = past, InvNet = 10 };
                var deleted = new T_INVHED { InvNo = "2", InvTyp = 1, IfDel = 1, DueDate = past };
                var later = new T_INVHED { InvNo = "3", InvTyp = 1, IfDel = 0, DueDate = far };
                db.T_INVHEDs.InsertAllOnSubmit(new[] { live, deleted, later });
                // This first SubmitChanges gives the three headers their InvHed_ID values, which
                // the detail rows below need for InvId.
                db.SubmitChanges();
                db.T_INVDETs.InsertAllOnSubmit(new[]
                {
                    new T_INVDET { InvId = live.InvHed_ID, ItmNo = "A1", DatExper = past, RunCod = "B1" },
                    new T_INVDET { InvId = live.InvHed_ID, ItmNo = "A2", DatExper = far, RunCod = "B2" },
                    new T_INVDET { InvId = deleted.InvHed_ID, ItmNo = "A3", DatExper = past, RunCod = "B3" },
                });
                db.T_GDHEADs.InsertAllOnSubmit(new[]
                {
                    new T_GDHEAD { gdNo = "7", ChekNo = "C7", gdGDate = past },
                    new T_GDHEAD { gdNo = "8", ChekNo = "C8", gdGDate = far },
                    new T_GDHEAD { gdNo = "9", gdGDate = past },
                });
                db.SubmitChanges();
            }
            using (var main = new Frm_Main())
            {
                main.Show();
                Ui.Menu(main, "radialMenuItem_AlarmRequest");
                Assert.Equal("A1", AlarmGrid(main).Rows.Cast<DataGridViewRow>().Single().Cells["Itm_No"].Value);
                Ui.Menu(main, "radialMenuItem_AlarmDateExp");
                Assert.Equal("B1", AlarmGrid(main).Rows.Cast<DataGridViewRow>().Single().Cells["RunCod"].Value);
                Ui.Menu(main, "radialMenuItem_AlArmBankPeaper");
                Assert.Equal("C7", AlarmGrid(main).Rows.Cast<DataGridViewRow>().Single().Cells["ChekNo"].Value);
                Ui.Menu(main, "radialMenuItem_AlArmDueoInvoic");
                Assert.Equal("1", AlarmGrid(main).Rows.Cast<DataGridViewRow>().Single().Cells["InvNo"].Value);
                int open = main.MdiChildren.Length;
                // The employee documents item shows a refusal message, and the unchanged
                // MdiChildren count proves it opened no screen.
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_AlArmEmpDoc"));
                Assert.StartsWith("يرجى تفعيل", Ui.Seen.Single());
                Assert.Equal(open, main.MdiChildren.Length);
                main.Close();
            }
        }
    
        /// <summary>
        /// BranchNumber 12 gives the archive the .lck_12 suffix after the current year, and a
        /// second close of the same year is refused. With BranchNumber moved to 1, opening the
        /// archive sets it back to 12. It also disables branch selection, points BranchCS at the
        /// archive and sets brNm to PROERP_default_1. The finally block restores BranchNumber and
        /// BranchCS.
        /// </summary>
        [Fact]
        public void CloseTheYear_KeepsAnArchive_ThatOpenAClosedYearOpens_WithItsBranchNumber()
        {
            string branchCS = SharedSV.BranchCS;
            // The name is built from the running year, matching the year the close uses.
            string archive = "DBPROERP_default_Endsyr_" + DateTime.Now.Year + ".lck_12";
            SharedSV.BranchNumber = "12";
            try
            {
                using (var main = new Frm_Main())
                {
                    main.Show();
                    Ui.Menu(main, "radialMenuItem_CloseTheYear");
                    Ui.Run(() => Ui.Click("Close the year")(main.MdiChildren.OfType<SFrm_EndYear>().Single()));
                    Assert.Contains(archive, DataBases());
                    Ui.Menu(main, "radialMenuItem_CloseTheYear");
                    Ui.Run(() => Ui.Click("Close the year")(main.MdiChildren.OfType<SFrm_EndYear>().Single()));
                    Assert.Equal("هذه السنة مقفلة من قبل", Ui.Seen.Single());

                    SharedSV.BranchNumber = "1";
                    Ui.Run(() => Ui.Menu(main, "radialMenuItem_OpenCloseTheYear"), form =>
                    {
                        Ui.All<ListBox>(form).Single().SelectedItem = archive;
                        Ui.Click("Open")(form);
                    });
                    Assert.Equal("12", SharedSV.BranchNumber);
                    Assert.False(main.Controls.Find("bubbleButton_SelectBranch", true)[0].Enabled);
                    Assert.Contains(archive, SharedSV.BranchCS);
                    Assert.Equal("PROERP_default_1", SharedSV.brNm);
                    main.Close();
                }
            }
            finally
            {
                SharedSV.BranchNumber = "1";
                SharedSV.BranchCS = branchCS;
            }
        }

        /// <summary>
        /// Creates shop2 and shop23, whose names share a prefix, so deleting shop2 must drop
        /// DBPROERP_shop2 and PROERP_shop2_1 while PROERP_shop23_1 stays. The delete list leaves
        /// out DBPROERP_default and every year archive. As user 2, both menu items show a message
        /// and open no screen.
        /// </summary>
        [Fact]
        public void NewDataBase_CreatesACompanyWithItsBranch_AndDeleteDataBaseDeletesBoth_ButTheDemoGatesOtherUsers()
        {
            using (var main = new Frm_Main())
            {
                main.Show();
                foreach (string company in new[] { "shop2", "shop23" })
                {
                    Ui.Menu(main, "radialMenuItem_NewDataBase");
                    var create = main.MdiChildren.OfType<SFrm_NewDB>().Single();
                    Ui.All<TextBox>(create).Single().Text = company;
                    Ui.Run(() => Ui.Click("Create")(create));
                }
                Assert.Contains("DBPROERP_shop2", DataBases());
                Assert.Contains("PROERP_shop2_1", DataBases());

                Ui.Menu(main, "radialMenuItem_DeleteDataBase");
                var delete = main.MdiChildren.OfType<SFrm_DeleteDataBase>().Single();
                var names = Ui.All<ListBox>(delete).Single();
                Assert.DoesNotContain("DBPROERP_default", names.Items.Cast<string>());
                Assert.DoesNotContain(names.Items.Cast<string>(), n => n.Contains("_Endsyr_"));
                names.SelectedItem = "DBPROERP_shop2";
                // Delete asks for a confirmation, answered Yes before the server list is checked.
                Ui.Run(() => Ui.Click("Delete")(delete), Ui.Click("Yes"));
                Assert.DoesNotContain("DBPROERP_shop2", DataBases());
                Assert.DoesNotContain("PROERP_shop2_1", DataBases());
                Assert.Contains("PROERP_shop23_1", DataBases());

                int open = main.MdiChildren.Length;
                SharedSV.UserID = 2;
                try
                {
                    foreach (string item in new[] { "radialMenuItem_NewDataBase", "radialMenuItem_DeleteDataBase" })
                    {
                        Ui.Run(() => Ui.Menu(main, item));
                        Assert.StartsWith("هذه النسخة غير مفعلة", Ui.Seen.Single());
                    }
                    Assert.Equal(open, main.MdiChildren.Length);
                }
                finally
                {
                    SharedSV.UserID = 1;
                }
                main.Close();
            }
        }

        /// <summary>
        /// Copies the default mdf under a new name with an empty log file beside it. Attaching
        /// lists DBPROERP_copy on the server with a settings row of id 1. Attaching the same file
        /// again is refused with a message.
        /// </summary>
        [Fact]
        public void Attach_AddsAnMdfToTheServer_OnceOnly()
        {
            string folder = Path.Combine(program.DataFolder, "copy");
            Directory.CreateDirectory(folder);
            string mdf = Path.Combine(folder, "DBPROERP_copy.mdf");
            File.Copy(Path.Combine(program.DataFolder, "DBPROERP_default.mdf"), mdf);
            File.WriteAllText(Path.Combine(folder, "DBPROERP_copy_log.ldf"), "");
            using (var main = new Frm_Main())
            {
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Attachment"), Ui.File(mdf));
                // The messages shown are joined into the failure text, so a refused attach reports
                // its reason.
                Assert.True(DataBases().Contains("DBPROERP_copy"), string.Join("|", Ui.Seen));
                using (var db = new User_DataDataContext(SharedSV.ConnectionString("DBPROERP_copy")))
                    Assert.Equal(1, db.T_SYSSETTINGs.Single().SYSSETTING_ID);
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Attachment"), Ui.File(mdf));
                Assert.Contains("بنفس الاسم", Ui.Seen.Last());
            }
        }
    
        /// <summary>
        /// After the backup, user 5 is added through dbBranchRt and item AFTER through dbBranchCS.
        /// Restore with two confirmations must remove both rows and restart with this process's
        /// arguments, so both the company and the branch data came back from the file.
        /// </summary>
        [Fact]
        public void Backup_ThenRestore_PutsBackTheCompanyAndBranchData_AndRestartsWithTheSameArguments()
        {
            string bak = Path.Combine(program.DataFolder, "backup.bak");
            using (var main = new Frm_Main())
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Backup"), Ui.File(bak));
            Assert.Contains("بنجاح", Ui.Seen.Last());
            using (var db = Cls_EntityConnect.dbBranchRt)
            {
                db.T_Users.InsertOnSubmit(new T_User { UsrNo = 5, UsrNamE = "after the backup" });
                db.SubmitChanges();
            }
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_Items.InsertOnSubmit(new T_Item { Itm_No = "AFTER" });
                db.SubmitChanges();
            }

            string restarted = Ui.Restarted(main =>
            {
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Restore"), Ui.File(bak), Ui.Click("Yes"), Ui.Click("Yes"));
                Assert.Contains("بنجاح", Ui.Seen.Last());
            });

            Assert.Contains(string.Join(" ", Environment.GetCommandLineArgs().Skip(1)), restarted);
            Assert.Null(Cls_EntityConnect.dbBranchRt.T_Users.SingleOrDefault(u => u.UsrNo == 5));
            Assert.Null(Cls_EntityConnect.dbBranchCS.T_Items.SingleOrDefault(i => i.Itm_No == "AFTER"));
        }

        [Fact]
        public void Restore_FromADamagedBackup_SaysNotRestored_AndDoesNotRestart()
        {
            string bak = Path.Combine(program.DataFolder, "damaged.bak");
            using (var main = new Frm_Main())
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Backup"), Ui.File(bak));
            // Cutting the backup to a third of its length makes it unreadable, so restore fails
            // with a message and restarted stays null, meaning no restart took place.
            using (var file = File.OpenWrite(bak))
                file.SetLength(file.Length / 3);

            string restarted = Ui.Restarted(main =>
            {
                Ui.Run(() => Ui.Menu(main, "radialMenuItem_Restore"), Ui.File(bak), Ui.Click("Yes"));
                Assert.StartsWith("لم يتم استرجاع قاعدة البيانات بنجاح", Ui.Seen.Last());
            });
            Assert.Null(restarted);
        }

        [Fact]
        public void ChangeDataBase_RestartsTheProgramWithTheSameArguments()
        {
            // The menu item needs no form input; the returned command line must contain the test
            // process's arguments after the executable.
            string restarted = Ui.Restarted(main => Ui.Menu(main, "radialMenuItem_ChangeDataBase"));
            Assert.Contains(string.Join(" ", Environment.GetCommandLineArgs().Skip(1)), restarted);
        }
    }
}
