/*
 * Handles the main window's settings radial menu, with one branch per item Name. Each branch opens
 * a settings, user, year-end, registration or database form, runs an alarm or backup routine,
 * restores a backup, or attaches a database file on the SQL Server. ShowBackground rebuilds the
 * window background from the shared settings row, and the system-settings branch calls it again
 * once that dialog closes. The restore branch is the longest path. It reads the backup's logical
 * file names, restores the main database from backup set 1, then restores one database per branch
 * row from the following sets, and finally restarts the application. Shared state comes from the
 * SharedSV statics (database name, server name, user id, demo flag) and the form's own permission
 * and LangArEn fields. LangArEn 0 selects the Arabic message texts and any other value the English
 * ones. Errors not handled inside a branch reach the outer catch, which shows and logs them.
 */
using DevComponents.DotNetBar;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.Forms;
using RalteRex.Properties;
using RalteRex.SharedV;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace RalteRex
{
    public partial class Frm_Main : Form
    {
        /// <summary>Shows the stored background of the settings row on the main window, as permission 19 allows.</summary>
        private void ShowBackground()
        {
            // Any failure in this block, such as picture bytes that are not a valid image, lands
            // in the catch, which shows the bundled default background instead.
            try
            {
                // A background is drawn only when IsNotBackground is false and ChkStatShow returns
                // false for permission 19 on PassQty. In every other case the image is cleared.
                if (!RalteRex.SharedV.SharedSV.Settings_Sys.IsNotBackground.Value
                               && !RalteRex.SharedV.SharedSV.TString.ChkStatShow(permission.PassQty, 19))
                {
                    // A picture stored in the settings row takes priority over the built-in
                    // resource.
                    if (RalteRex.SharedV.SharedSV.Settings_Sys.BackgroundPic != null)
                    {
                        // convert byte[] to Image
                        byte[] data = RalteRex.SharedV.SharedSV.Settings_Sys.BackgroundPic.ToArray();
                        // The stream is not closed here because Image.FromStream needs the stream
                        // to stay open for as long as the image is used.
                        MemoryStream mem = new MemoryStream(data);
                        BackgroundImage = System.Drawing.Image.FromStream(mem);
                    }
                    else
                    {
                        // With no stored picture, the resource image is used as the fallback.
                        BackgroundImage = (System.Drawing.Image)Resources.sssBackground;
                    }
                }
                else { BackgroundImage = null; }
            }
            catch { BackgroundImage = Resources.sssBackground; }

            // Layout and refresh run on every path, including after the catch, so a new, default
            // or cleared background is redrawn at once.
            BackgroundImageLayout = ImageLayout.Stretch;
            Refresh();
        }

        /// <summary>
        /// Dispatches on the Name of the clicked radial item, and only the first matching branch
        /// runs. A name that matches no branch does nothing. Branches that return early skip
        /// everything after them, because no code follows the chain.
        /// </summary>
        private void radialMenu_Setting_ItemClick(object sender, EventArgs e)
        {
            try
            {
                // A null sender leaves rdb null, so the first Name check throws and the outer
                // catch shows the error.
                RadialMenuItem rdb = sender == null ? null : (RadialMenuItem)sender;
                #region radialMenuItem_Setting

                // Names are compared exactly and are case-sensitive, so renaming an item in the
                // designer silently disconnects its branch.
                if (rdb.Name == "radialMenuItem_Setting")
                {
                    // The settings dialog is modal. ShowBackground runs only after it closes, so a
                    // changed background picture or background flag appears right away.
                    Forms.SysFrm_SystemSetting frmSic = new Forms.SysFrm_SystemSetting();
                    frmSic.Tag = LangArEn;
                    frmSic.ShowDialog();

                    ShowBackground();
                }

                #endregion radialMenuItem_Setting
                #region radialMenuItem_Permisson

                else if (rdb.Name == "radialMenuItem_Permisson")
                {
                    // The user and permission dialog is modal, and the next line runs once it has
                    // closed.
                    Forms.SysFrm_Usr frmu = new Forms.SysFrm_Usr();
                    frmu.Tag = LangArEn;
                    frmu.ShowDialog();
                    // Permissions are reloaded for the current UserID, so changes made in the
                    // dialog apply at once, for example to the permission 19 check in
                    // ShowBackground.
                    permission = Cls_EntityConnect.dbBranchRt.Get_PermissionID(RalteRex.SharedV.SharedSV.UserID);
                }

                #endregion radialMenuItem_Permisson
                #region radialMenuItem_AlarmRequest

                else if (rdb.Name == "radialMenuItem_AlarmRequest")
                {
                    // Runs the routine that ItemDataImport implements for this alarm item.
                    ItemDataImport();
                }

                #endregion radialMenuItem_AlarmRequest
                #region radialMenuItem_AlarmDateExp

                else if (rdb.Name == "radialMenuItem_AlarmDateExp")
                {
                    // Runs the expiry-date alarm routine.
                    AlarmDataExpitem();
                }

                #endregion radialMenuItem_AlarmDateExp
                #region radialMenuItem_AlArmBankPeaper

                else if (rdb.Name == "radialMenuItem_AlArmBankPeaper")
                {
                    // Runs the bank paper date alarm routine.
                    AlarmPeaperBanksDate();
                }

                #endregion radialMenuItem_AlArmBankPeaper
                #region radialMenuItem_AlArmEmpDoc
                else if (rdb.Name == "radialMenuItem_AlArmEmpDoc")
                {
                    // This demo check has no UserID exception, unlike the other demo checks in
                    // this handler, so even user 1 is blocked here.
                    if (RalteRex.SharedV.SharedSV.vDemo == true)
                    {
                        // The message box uses DefaultDesktopOnly, so it appears on the active
                        // desktop rather than being owned by this form.
                        MessageBox.Show(LangArEn == 0 ? "يرجى تفعيل نسختك التجريبة للإستفادة من هذه الخدمة" + "\n " + "لايمكن عرض وثائق الموظفين الآن ..  " : "Please activate your free trial to take advantage of this service " + "\n " + "can't show Employee Documents Now ..", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        return;
                    }
                    // Employee document alarms run only when the demo flag is off.
                    EmpDocAlarm();

                }
                #endregion radialMenuItem_AlArmEmpDoc
                #region radialMenuItem_AlArmDueoInvoic

                else if (rdb.Name == "radialMenuItem_AlArmDueoInvoic")
                {
                    // Runs the due-invoice routine.
                    InvoiceByDuoe();
                }

                #endregion radialMenuItem_AlArmDueoInvoic
                #region radialMenuItem_CloseTheYear

                else if (rdb.Name == "radialMenuItem_CloseTheYear")
                {
                    // In a demo version only UserID 1 may close the year.
                    if (RalteRex.SharedV.SharedSV.vDemo == true && RalteRex.SharedV.SharedSV.UserID != 1)
                    {
                        MessageBox.Show(LangArEn == 0 ? "يرجى تفعيل نسختك التجريبة للإستفادة من هذه الخدمة" : "Please activate your free trial to take advantage of this service..", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        return;
                    }
                    // The year-end form goes through showChild rather than ShowDialog, and the
                    // handler returns as soon as it is shown.
                    Forms.SFrm_EndYear frm = new Forms.SFrm_EndYear();
                    frm.Tag = LangArEn;
                    frm.TopMost = true;
                    showChild(frm);
                }

                #endregion radialMenuItem_CloseTheYear
                #region radialMenuItem_Backup

                else if (rdb.Name == "radialMenuItem_Backup")
                {
                    // Runs the backup routine, which owns its own messages and errors.
                    DBBackup(true);
                }

                #endregion radialMenuItem_Backup
                #region radialMenuItem_Restore

                else if (rdb.Name == "radialMenuItem_Restore")
                {
                    // In a demo version only UserID 1 may restore a backup.
                    if (RalteRex.SharedV.SharedSV.vDemo == true && RalteRex.SharedV.SharedSV.UserID != 1)
                    {
                        MessageBox.Show(LangArEn == 0 ? "يرجى تفعيل نسختك التجريبة للإستفادة من هذه الخدمة" + "\n " + "لم تتم عملية الإسترجاع بنجاح..  " : "Please activate your free trial to take advantage of this service " + "\n " + "Restore process has not been successfully ..", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        return;
                    }
                    // The paths hold the server's current physical files of the target database,
                    // and the names hold the logical file names read from the backup. The MOVE
                    // clause below pairs them.
                    int DbIdOld = 0;
                    String DbsamleDataPath = "";
                    String DbsamleLofPath = "";
                    String DbsamleDataName = "";
                    String DbsamleLogName = "";
                    String restorepath = "";

                    // Step 1 Get Old Path sample Data Base

                    OpenFileDialog openFIleDialog = new OpenFileDialog();
                    // Only .bak files are offered in the dialog.
                    openFIleDialog.Filter = "Data|*.bak";
                    try
                    {
                        // For the runsetting user the dialog starts at a fixed shell location, and
                        // any error while setting it is ignored.
                        if (RalteRex.SharedV.SharedSV.gUserName == "runsetting") { openFIleDialog.InitialDirectory = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}"; }
                    }
                    catch { }

                    // The dialog result is not checked. Cancelling leaves FileName empty, and the
                    // next check ends the branch quietly.
                    openFIleDialog.ShowDialog();
                    restorepath = openFIleDialog.FileName;
                    if (string.IsNullOrEmpty(restorepath) || !File.Exists(restorepath))
                    { return; }
                    try
                    {
                        //CR09262017-001
                        List<int> Resultdb = new List<int>();
                        // TryCount counts failed lookups. The same retry pattern is used several
                        // times below.
                        int TryCount = 0;
                        //These Code for handel crash the server 
                        while (true)
                        {
                            try
                            {
                                // The lookup is tried at most six times, while TryCount goes from
                                // 0 to 5. If every try throws, Resultdb stays empty and the code
                                // falls to the failure message after the restore block.
                                if (TryCount > 5)
                                    break;
                                // The name is passed as the query parameter {0}. The query yields
                                // the id of the main database named DBNo, or no rows if the server
                                // has no such database.
                                Resultdb = Cls_EntityConnect.dbBranchCS.ExecuteQuery<int>("SELECT database_id FROM sys.databases WHERE name={0}", RalteRex.SharedV.SharedSV.DBNo).ToList();
                            }
                            catch
                            {
                                TryCount = TryCount + 1;
                                continue;
                            }
                            // The first lookup that does not throw leaves the loop.
                            break;
                        }
                        // End 

                        if (Resultdb.Count > 0)
                        {
                            // The id from sys.databases is the key used to find the database's
                            // files in sys.master_files.
                            DbIdOld = Resultdb.First();
                            if (DbIdOld > 0)
                            {
                                // In sys.master_files, type 0 marks data files and type 1 marks
                                // log files. Only the first row of each type is kept. If there is
                                // none, that path stays empty.
                                var ResultDbLog = Cls_EntityConnect.dbBranchCS.ExecuteQuery<String>("SELECT physical_name FROM sys.master_files WHERE type = 0 and database_id=" + DbIdOld).ToList();
                                if (ResultDbLog.Count > 0)
                                {
                                    DbsamleDataPath = ResultDbLog.First().ToString();
                                }
                                ResultDbLog = Cls_EntityConnect.dbBranchCS.ExecuteQuery<String>("SELECT physical_name FROM sys.master_files WHERE type = 1 and database_id=" + DbIdOld).ToList();
                                if (ResultDbLog.Count > 0)
                                {
                                    DbsamleLofPath = ResultDbLog.First().ToString();
                                }
                            }

                            DialogResult res = DialogResult.None;
                            // The user must confirm before anything on the server is changed.
                            // Answering No ends the branch with the database untouched.
                            res = MessageBox.Show(LangArEn == 0 ? " سيتم إستبدال قاعدة البيانات بالنسخة الإحتياطية " + "\n" + "  هل حقاً تريد المتابعة ؟" : " Will be Replace data base "+"\n"+"  do you really want to continue? ", "تثبيت قاعدة البيانات", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                            if (res == DialogResult.No) { return; }


                            string filepath = restorepath;
                            // RESTORE FILELISTONLY returns one row per file in the backup, and
                            // ExecuteQuery<String> maps the first column, the logical name. Row 0
                            // is taken as the data file and row 1 as the log file. A one-row list
                            // makes BackupList[1] throw, and the outer catch reports the failure.
                            var BackupList = Cls_EntityConnect.dbBranchCS.ExecuteQuery<String>("RESTORE FILELISTONLY FROM DISK = {0}", filepath).ToList();
                            // An empty file list leaves both logical names empty.
                            if (BackupList.Count > 0)
                            {
                                DbsamleDataName = BackupList[0];
                                DbsamleLogName = BackupList[1];
                            }
                            string Restartqery = "";
                            // Example: data name X and path C:\d\X.mdf give " Move 'X' TO
                            // 'C:\d\X.mdf',Move ...". MOVE places each restored logical file over
                            // the current physical file. REPLACE lets RESTORE overwrite the
                            // existing database. Single quotes are doubled so a name or path that
                            // contains one stays inside its SQL literal.
                            Restartqery = " Move '" + DbsamleDataName.Replace("'", "''") + "' TO '" + DbsamleDataPath.Replace("'", "''") + "',Move '" + DbsamleLogName.Replace("'", "''") + "' TO '" + DbsamleLofPath.Replace("'", "''") + "'";
                            Restartqery = Restartqery + ",REPLACE";
                            // A separate context on BranchCS with a 120-second connect timeout
                            // carries out the restore, and the using block disposes it afterwards.
                            using (User_DataDataContext dbSec = new User_DataDataContext(RalteRex.SharedV.SharedSV.BranchCS + ";Connect Timeout=120"))
                            {
                                //CR09262017-001
                                //These Code for handel crash the server 
                                TryCount = 0;
                                while (true)
                                {
                                    try
                                    {
                                        // A failure in any step retries all three steps. TryCount
                                        // runs 0 to 5, so there are six attempts at most. After
                                        // that the last error ends the restore with the failure
                                        // message of the catch below, and nothing restarts. A
                                        // failure puts the database back into MULTI_USER first.
                                        // SINGLE_USER WITH ROLLBACK IMMEDIATE drops the other
                                        // connections and rolls back their open work so RESTORE
                                        // can take the database. The pauses give the server time
                                        // between steps. MULTI_USER at the end reopens it to other
                                        // users.
                                        dbSec.ExecuteCommand("USE [master] ALTER DATABASE [" + RalteRex.SharedV.SharedSV.DBNo + "] SET SINGLE_USER WITH Rollback IMMEDIATE ");
                                        Thread.Sleep(5000);
                                        // FILE = 1 selects the first backup set in the .bak file,
                                        // which holds the main database. The branch databases come
                                        // from the later sets.
                                        dbSec.ExecuteCommand("USE [master] RESTORE DATABASE [" + RalteRex.SharedV.SharedSV.DBNo + "] FROM DISK = '" + filepath.Replace("'", "''") + "' WITH FILE = 1 , " + Restartqery);
                                        Thread.Sleep(5000);
                                        dbSec.ExecuteCommand("USE [master] ALTER DATABASE [" + RalteRex.SharedV.SharedSV.DBNo + "] SET MULTI_USER");

                                    }
                                    catch
                                    {
                                        try
                                        {
                                            // The MULTI_USER reset has its own empty catch, so a
                                            // failure there does not hide the restore error or
                                            // stop the retry.
                                            dbSec.ExecuteCommand("USE [master] ALTER DATABASE [" + RalteRex.SharedV.SharedSV.DBNo + "] SET MULTI_USER");
                                        }
                                        catch { }
                                        TryCount = TryCount + 1;
                                        if (TryCount > 5)
                                            throw;
                                        continue;
                                    }
                                    break;
                                }
                                // End 
                            }
                            // RemoveDataBase runs after the main restore has succeeded and before
                            // the branch rows are read.
                            RemoveDataBase();
                            //CR09262017-001
                            //These Code for handel crash the server 

                            int FillBranchTry = 0;
                            // The branch rows drive the per-branch restores below.
                            var itemBranch = new List<T_Branch>();
                            while (true)
                            {
                                try
                                {
                                    if (FillBranchTry > 5)
                                        break;
                                    // The branch rows are read with up to six attempts. If all of
                                    // them throw, the list stays empty, no branch database is
                                    // restored, and the success message and restart still follow.
                                    itemBranch = Cls_EntityConnect.dbBranchRt.FillBranch_2("").ToList();
                                }
                                catch
                                {
                                    FillBranchTry = FillBranchTry + 1;
                                    continue;
                                }
                                break;
                            }
                            // CR09262017-001 End
                            int HandelTry = 0;
                            int backslashIndex = 0;
                            string ServerN = "";
                            // ServerN becomes the name of a folder under the application's startup
                            // path.
                            if (RalteRex.SharedV.SharedSV.gUserName == "runsetting")
                            {
                                // For runsetting, the "MACHINE\" prefix is stripped from the
                                // server name. On a machine named PC, "PC\SQLEXPRESS" becomes
                                // "SQLEXPRESS".
                                ServerN = RalteRex.SharedV.SharedSV.gServerName.Replace(Environment.MachineName + "\\", "").Trim();
                            }
                            else
                            {
                                // For other users the instance part is taken as the text after the
                                // first backslash.
                                backslashIndex = 0;
                                // ServerN is the text after the first backslash of gServerName, so
                                // "PC\SQLEXPRESS" gives "SQLEXPRESS". With no backslash, backslashIndex
                                // equals the length, Substring throws, and ServerN becomes empty.
                                while (backslashIndex < RalteRex.SharedV.SharedSV.gServerName.Length)
                                {
                                    if (RalteRex.SharedV.SharedSV.gServerName.Substring(backslashIndex, 1) == "\\")
                                    {
                                        break;
                                    }
                                    backslashIndex = backslashIndex + 1;
                                }
                                try
                                {
                                    ServerN = RalteRex.SharedV.SharedSV.gServerName.Substring(backslashIndex + 1);
                                }
                                catch { ServerN = ""; }
                            }


                            // When no instance name was found, the folder is named after DBNo with
                            // "DBPROERP_" removed, so "DBPROERP_A" gives "A".
                            if (string.IsNullOrEmpty(ServerN))
                            {
                                ServerN = RalteRex.SharedV.SharedSV.DBNo.Replace("DBPROERP_", "");
                            }
                            try
                            {
                                // The folder is created when it is missing, and any failure to
                                // create it is ignored.
                                if (!Directory.Exists(Application.StartupPath + @"\" + ServerN))
                                {
                                    Directory.CreateDirectory(Application.StartupPath + @"\" + ServerN);
                                }
                            }
                            catch { }
                            try
                            {
                                // A DB subfolder is then created for the current Windows user
                                // name, and any error is ignored in the same way.
                                if (!Directory.Exists(Application.StartupPath + @"\" + ServerN + @"\DB\" + Environment.UserName))
                                {
                                    Directory.CreateDirectory(Application.StartupPath + @"\" + ServerN + @"\DB\" + Environment.UserName);
                                }
                            }
                            catch { }



                            // Each branch row is handled in turn. Its index i also chooses the
                            // backup set i + 2 used in the RESTORE below.
                            for (int i = 0; i < itemBranch.Count; i++)
                            {

                                // The lookup retry counter starts again at zero for every branch.
                                HandelTry = 0;
                                try
                                {
                                    // This loop retries the whole lookup, confirm and restore
                                    // sequence when a step throws. After six throwing attempts it
                                    // breaks and moves on to the next branch.
                                    while (true)
                                    {
                                        //CR09262017-001
                                        //These Code for handel crash the server 
                                        try
                                        {
                                            if (HandelTry > 5)
                                                break;
                                            // The branch database name replaces "DBPROERP" in DBNo
                                            // with "PROERP" and appends "_" plus Branch_no. DBNo
                                            // "DBPROERP_A" with branch 1 gives "PROERP_A_1".
                                            Resultdb = Cls_EntityConnect.dbBranchCS.ExecuteQuery<int>("SELECT database_id FROM sys.databases WHERE name={0}", RalteRex.SharedV.SharedSV.DBNo.Replace("DBPROERP", "PROERP") + "_" + itemBranch[i].Branch_no).ToList();
                                            if (Resultdb.Count > 0)
                                            {
                                                DbIdOld = Resultdb.First();
                                                if (DbIdOld > 0)
                                                {
                                                    // The same type 0 and type 1 lookup as for the main
                                                    // database finds this branch database's current data
                                                    // and log paths.
                                                    var ResultDbLog = Cls_EntityConnect.dbBranchCS.ExecuteQuery<String>("SELECT physical_name FROM sys.master_files WHERE type = 0 and database_id=" + DbIdOld).ToList();
                                                    if (ResultDbLog.Count > 0)
                                                    {
                                                        DbsamleDataPath = ResultDbLog.First().ToString();
                                                    }
                                                    ResultDbLog = Cls_EntityConnect.dbBranchCS.ExecuteQuery<String>("SELECT physical_name FROM sys.master_files WHERE type = 1 and database_id=" + DbIdOld).ToList();
                                                    if (ResultDbLog.Count > 0)
                                                    {
                                                        DbsamleLofPath = ResultDbLog.First().ToString();
                                                    }
                                                }

                                                res = DialogResult.None;
                                                // Each branch asks for its own confirmation, showing
                                                // Branch_Name or Branch_NameE depending on LangArEn.
                                                res = MessageBox.Show(LangArEn == 0 ? " سيتم إستبدال بيانات الفرع [ " + itemBranch[i].Branch_Name + " ] ببيانات النسخة الإحتياطية " + "\n" + "  هل حقاً تريد المتابعة ؟" : " Will be Replace data base the branch [ " + itemBranch[i].Branch_NameE + " ] "+"\n"+"  do you really want to continue? ", "تثبيت قاعدة البيانات", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                                                if (res == DialogResult.No)
                                                {
                                                    // No skips only this branch and goes on to the next
                                                    // one. The main database stays restored.
                                                    break;
                                                }
                                                filepath = restorepath;
                                                // The file list is read again from the same .bak
                                                // file, and the branch logical names are derived
                                                // from its first two rows.
                                                BackupList = Cls_EntityConnect.dbBranchCS.ExecuteQuery<String>("RESTORE FILELISTONLY FROM DISK = {0}", filepath).ToList();
                                                if (BackupList.Count > 0)
                                                {
                                                    // Derivation example for branch 2: data name
                                                    // "DBPROERP_A" gives "PROERP_A_2". Log name
                                                    // "DBPROERP_A_log" loses "_log", becomes "PROERP_A"
                                                    // and then "PROERP_A_2_log".
                                                    DbsamleDataName = BackupList[0].Replace("DBPROERP", "PROERP") + "_" + itemBranch[i].Branch_no;
                                                    DbsamleLogName = BackupList[1].Replace("_log", "").Replace("DBPROERP", "PROERP") + "_" + itemBranch[i].Branch_no + "_log";
                                                }
                                                Restartqery = "";
                                                // The MOVE and REPLACE clause is built the same way
                                                // as for the main database, with quotes doubled.
                                                Restartqery = " Move '" + DbsamleDataName.Replace("'", "''") + "' TO '" + DbsamleDataPath.Replace("'", "''") + "',Move '" + DbsamleLogName.Replace("'", "''") + "' TO '" + DbsamleLofPath.Replace("'", "''") + "'";
                                                Restartqery = Restartqery + ",REPLACE";
                                                // Each branch gets its own context, with the same
                                                // BranchCS connection and 120-second timeout.
                                                using (User_DataDataContext dbSec = new User_DataDataContext(RalteRex.SharedV.SharedSV.BranchCS + ";Connect Timeout=120"))
                                                {
                                                    //CR09262017-001
                                                    //These Code for handel crash the server 
                                                    TryCount = 0;
                                                    while (true)
                                                    {
                                                        try
                                                        {
                                                            // Unlike the main restore, this loop never rethrows.
                                                            // After six failures TryCount ends at 6 and the loop
                                                            // breaks, and the check below turns that into the
                                                            // error message.
                                                            if (TryCount > 5)
                                                                break;
                                                            dbSec.ExecuteCommand("USE [master] ALTER DATABASE [" + RalteRex.SharedV.SharedSV.DBNo.Replace("DBPROERP", "PROERP") + "_" + itemBranch[i].Branch_no + "] SET SINGLE_USER WITH Rollback IMMEDIATE ");
                                                            // The pauses here are longer than for the main
                                                            // database: 7 seconds before RESTORE and 10 seconds
                                                            // after it.
                                                            Thread.Sleep(7000);
                                                            // The branch at index 0 restores backup set 2 and
                                                            // index 1 restores set 3, because set 1 holds the
                                                            // main database.
                                                            dbSec.ExecuteCommand("USE [master] RESTORE DATABASE [" + RalteRex.SharedV.SharedSV.DBNo.Replace("DBPROERP", "PROERP") + "_" + itemBranch[i].Branch_no + "] FROM DISK = '" + filepath.Replace("'", "''") + "' WITH FILE = " + (i + 2).ToString() + "," + Restartqery);
                                                            Thread.Sleep(10000);
                                                            dbSec.ExecuteCommand("USE [master] ALTER DATABASE [" + RalteRex.SharedV.SharedSV.DBNo.Replace("DBPROERP", "PROERP") + "_" + itemBranch[i].Branch_no + "] SET MULTI_USER");
                                                        }
                                                        catch
                                                        {
                                                            try
                                                            {
                                                                // A failed attempt puts the branch database back
                                                                // into MULTI_USER before retrying, and errors in
                                                                // that reset are ignored.
                                                                dbSec.ExecuteCommand("USE [master] ALTER DATABASE [" + RalteRex.SharedV.SharedSV.DBNo.Replace("DBPROERP", "PROERP") + "_" + itemBranch[i].Branch_no + "] SET MULTI_USER");

                                                            }
                                                            catch { }
                                                            TryCount = TryCount + 1;
                                                            // Every failure counts toward the limit of six
                                                            // restore attempts for this branch.
                                                            continue;
                                                        }
                                                        // A complete SINGLE_USER, RESTORE and MULTI_USER
                                                        // sequence leaves the restore loop.
                                                        break;
                                                    }
                                                    // End 

                                                }
                                                // A successful branch leaves the retry loop here. A
                                                // branch whose six tries all failed, or a branch
                                                // database that is not found on the server, falls
                                                // through to the error message and return, which
                                                // stops the remaining branches and skips the restart.
                                                if (TryCount <= 5)
                                                    break;
                                            }

                                            // Handel Old version 
                                            MessageBox.Show(LangArEn == 0 ? "لم يتم استرجاع قاعدة البيانات بنجاح .. تأكد من صحة بيانات النسخة الإحتياطية" : "Error ! Not Restore the database successfully .. make sure the backup path", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                                            // Before returning, two fixed database names,
                                            // DBPROERP_default and PROERP_default_1, are set back
                                            // to MULTI_USER, and each attempt ignores its own
                                            // errors.
                                            try
                                            {
                                                using (User_DataDataContext dbSec = new User_DataDataContext(RalteRex.SharedV.SharedSV.BranchCS + ";Connect Timeout=120"))
                                                {
                                                    try
                                                    {
                                                        // This statement runs through the same BranchCS
                                                        // connection as the restores.
                                                        dbSec.ExecuteCommand("USE [master] ALTER DATABASE [DBPROERP_default] SET MULTI_USER");
                                                    }
                                                    catch { }
                                                    try
                                                    {
                                                        dbSec.ExecuteCommand("USE [master] ALTER DATABASE [PROERP_default_1] SET MULTI_USER");
                                                    }
                                                    catch { }
                                                }
                                            }
                                            catch { }
                                            //End Handel Old version 

                                            return;
                                        }
                                        catch
                                        {
                                            // The HandelTry count limits these retries. Each retry
                                            // repeats the branch lookup and may ask for the
                                            // confirmation again.
                                            HandelTry = HandelTry + 1;
                                        }
                                    }
                                }
                                catch { }
                            }


                            // This message appears after every branch has been handled, including
                            // branches skipped with No and the case where the branch list is
                            // empty.
                            MessageBox.Show(LangArEn == 0 ? " تم إسترجاع قاعدة البيانات بنجاح.. سيتم إعادة تشغيل النظام الان " : "Restore Data Base Path is successfully .. will be Restart the system now ", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                            // Codr For Restart 
                            string argus = string.Empty;
                            // args[0] is the executable path, so the loop starts at 1 and appends
                            // each later argument followed by a space.
                            string[] args = System.Environment.GetCommandLineArgs();
                            for (int i = 1; i < args.Length; i++)
                                argus = argus + args[i] + " ";
                            // ExitThread ends this UI thread's message loop, and a new process of
                            // the same executable is then started with the rebuilt arguments.
                            Application.ExitThread();
                            Process.Start(Application.ExecutablePath, argus);
                            // Returning here skips the failure message that follows the if block.
                            return;
                        }
                        //Handel Old Version 
                        MessageBox.Show(LangArEn == 0 ? "لم يتم استرجاع قاعدة البيانات بنجاح .. تأكد من صحة بيانات النسخة الإحتياطية" : "Error ! Not Restore the database successfully .. make sure the backup path", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        //End Handel Old Version 
                    }
                    catch (Exception ex)
                    {
                        // The failure message adds the exception text, and the error is logged
                        // under the restore button's tag.
                        MessageBox.Show(LangArEn == 0 ? "لم يتم استرجاع قاعدة البيانات بنجاح .. تأكد من مسار و صحة النسخة الإحتياطية " + "\n " + ex.Message : "Error ! Not Restore the database successfully .. make sure the backup path"+" \n"+ex.Message, RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        RalteRex.SharedV.SharedSV.DebLog.writeLog("buttonItem_Restore_Click:", ex, true);

                    }
                }

                #endregion radialMenuItem_Restore
                #region radialMenuItem_Attachment

                else if (rdb.Name == "radialMenuItem_Attachment")
                {
                    // open and attachment database
                    string path = "";
                    // Attaching expects the data file, so only .mdf files are offered.
                    OpenFileDialog openFIleDialog = new OpenFileDialog();
                    openFIleDialog.Filter = "DataBase|*.mdf";
                    try
                    {
                        // For the runsetting user the dialog uses the same fixed start location as
                        // the restore dialog, and any error is ignored.
                        if (RalteRex.SharedV.SharedSV.gUserName == "runsetting") { openFIleDialog.InitialDirectory = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}"; }
                    }
                    catch { }

                    // As with restore, the dialog result is not read. Only the chosen FileName
                    // matters.
                    openFIleDialog.ShowDialog();
                    path = openFIleDialog.FileName;
                    // The file name must start with "DBPROERP_" or "PROERP_". An empty path, for
                    // example after Cancel, also gets this error message.
                    if (string.IsNullOrEmpty(path) || (!Path.GetFileName(openFIleDialog.FileName).StartsWith("DBPROERP_") && !Path.GetFileName(openFIleDialog.FileName).StartsWith("PROERP_"))) { MessageBox.Show(LangArEn == 0 ? "خطأ .. لم يتم الاتصال بقاعدة البيانات المحددة بنجاح .. تأكد من مسار قاعدة البيانات" : "Error ! Not connect to the database successfully .. Make sure the specified path of the database", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly); return; }
                    // A name that passes the prefix check but does not exist on disk ends the
                    // branch without a message.
                    if (!File.Exists(path))
                    { return; }
                    try
                    {
                        // The database name is the file name without ".mdf", so "DBPROERP_A.mdf"
                        // gives "DBPROERP_A". If the server already has a database with that name,
                        // the attach is refused.
                        var resultCheked = Cls_EntityConnect.dbBranchCS.ExecuteQuery<string>("SELECT name FROM sys.databases WHERE name={0}", Path.GetFileName(openFIleDialog.FileName).Replace(".mdf", "")).ToList();
                        if (resultCheked.Count > 0) { MessageBox.Show(LangArEn == 0 ? "خطأ .. لايمكن الاتصال بقاعدة البيانات المحددة ! لان السيرفر الحالي يحتوي على قاعدة بيانات بنفس الاسم " : "Error .. can not connect to the database specified! Because the current server contains a database with the same name", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly); return; }
                        // The connection string is built from gServerName, UsrName and UsrPass,
                        // with the password wrapped in Qut on both sides. Database is left empty,
                        // so no database is named.
                        using (User_DataDataContext dbSec = new User_DataDataContext("Server=" + RalteRex.SharedV.SharedSV.gServerName + ";Database=;UID=" + RalteRex.SharedV.SharedSV.UsrName + ";PWD=" + RalteRex.SharedV.SharedSV.Qut + RalteRex.SharedV.SharedSV.UsrPass + RalteRex.SharedV.SharedSV.Qut))
                        {
                            // sp_attach_db takes the new database name, the .mdf path and the log
                            // path. The log path is the .mdf path with ".mdf" replaced, so
                            // "C:\d\DBPROERP_A.mdf" expects "C:\d\DBPROERP_A_log.ldf" next to it.
                            dbSec.ExecuteCommand(@"EXEC sp_attach_db @dbname = {0}, 
                                                                                          @filename1 = 
                                                                                      {1}, 
                                                                                          @filename2 = 
                                                                                      {2};", Path.GetFileName(openFIleDialog.FileName).Replace(".mdf", ""), path, path.Replace(".mdf", "_log.ldf"));
                        }
                        // Success is reported right after the attach command returns.
                        MessageBox.Show(LangArEn == 0 ? "تم إضافة قاعدة البيانات المحددة الى السيرفر الحالي بنجاح .. " : "Added database specific to the current server ..", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        return;
                    }
                    //Handel Old Version 
                    catch (Exception ex)
                    {
                        // Failure shows a general message, logs the exception under another
                        // handler's tag, and then shows the raw exception text.
                        MessageBox.Show(LangArEn == 0 ? "حدث خطأ .. أثناء محاولة الاتصال بقاعدة البيانات الجديدة .. يرجى التأكد من اسم قاعدة البيانات ثم المحاولة مرة اخرى" : "An error occurred while trying to connect .. the new database .. Please make sure the name of the database and then try again", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        RalteRex.SharedV.SharedSV.DebLog.writeLog("Button_Sav_Click:", ex, true);
                        MessageBox.Show(ex.Message, RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                    }
                    //End
                    return;
                }
                #endregion radialMenuItem_Attachment
                #region radialMenuItem_Reg

                else if (rdb.Name == "radialMenuItem_Reg")
                {
                    // contIsOpend records whether a registration form has already been shown, so
                    // the block at the end shows one only when none was.
                    bool contIsOpend = false;
                    // Opened writable so the counter can be updated. The result is null when the
                    // Register key does not exist.
                    Microsoft.Win32.RegistryKey Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\TalsaRen\Register", true);
                    // When Register is missing, any missing keys in the chain are created, DT and
                    // SSSActivationNo are written, and the registration form is shown.
                    if (Regcurrnt == null)
                    {
                        // The next step depends on whether the top key already exists.
                        Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting", true);
                        if (Regcurrnt != null)
                        {
                            Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\TalsaRen", true);
                            if (Regcurrnt == null)
                            {
                                Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting", true);
                                // The key returned by CreateSubKey is not used. Instead, the new
                                // child key is reopened as writable by path.
                                Regcurrnt.CreateSubKey("TalsaRen");
                                Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\TalsaRen", true);
                                Regcurrnt.CreateSubKey("Register");
                                Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\TalsaRen\Register", true);
                                // DT receives the value n.GDateNow returns for the "yyyy/MM/dd"
                                // pattern, and the counter SSSActivationNo starts at "1".
                                Regcurrnt.SetValue("DT", n.GDateNow("yyyy/MM/dd"));
                                Regcurrnt.SetValue("SSSActivationNo", "1");
                                Regcurrnt.Close();

                            }
                            else
                            {
                                // TalsaRen exists here, so only Register may still be missing.
                                Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\TalsaRen\Register", true);
                                if (Regcurrnt == null)
                                {
                                    Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\TalsaRen", true);
                                    Regcurrnt.CreateSubKey("Register");
                                    Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\TalsaRen\Register", true);
                                    Regcurrnt.SetValue("DT", n.GDateNow("yyyy/MM/dd"));
                                    Regcurrnt.SetValue("SSSActivationNo", "1");
                                    Regcurrnt.Close();
                                }
                            }
                        }
                        else
                        {
                            // If Software itself cannot be opened, nothing is created, but the
                            // form below is still shown.
                            Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software", true);
                            if (Regcurrnt != null)
                            {
                                Regcurrnt.CreateSubKey("PRF ANd Setting");
                                Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting", true);
                                Regcurrnt.CreateSubKey("TalsaRen");
                                Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\TalsaRen", true);
                                Regcurrnt.CreateSubKey("Register");
                                Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\TalsaRen\Register", true);
                                Regcurrnt.SetValue("DT", n.GDateNow("yyyy/MM/dd"));
                                Regcurrnt.SetValue("SSSActivationNo", "1");
                                Regcurrnt.Close();
                            }
                        }
                        // This form is shown whichever key-creation path ran. For users other than
                        // 1, disableactivation is called first.
                        Forms.SFrm_Registration frm = new Forms.SFrm_Registration();
                        frm.TopMost = true;
                        contIsOpend = true;
                        if (RalteRex.SharedV.SharedSV.UserID != 1)
                            frm.disableactivation();
                        frm.ShowDialog();
                    }
                    else
                    {

                        // Parsing throws if SSSActivationNo is missing or not numeric. The outer
                        // catch then shows the error instead of the form.
                        long xtimev = long.Parse(Regcurrnt.GetValue("SSSActivationNo").ToString());
                        // strUUID stays empty if WMI fails or no "C:" disk is listed, and that
                        // empty value is then passed to RetScrt1.
                        string strUUID = "";
                        try
                        {
                            // WMI lists the logical disks, and the first one whose Caption is "C:"
                            // supplies the values.
                            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk");
                            foreach (ManagementObject wmi in searcher.Get())
                            {
                                if (wmi["Caption"] + "" == "C:")
                                {
                                    // The serial is parsed as hex, made non-negative and written
                                    // in decimal: "0000001F" gives "31" and "FFFFFFFF" gives "1".
                                    // "80000000" parses to int.MinValue, so Math.Abs throws and
                                    // the outer catch leaves strUUID empty.
                                    strUUID = Math.Abs(Convert.ToInt32(wmi["VolumeSerialNumber"].ToString().Trim(), 16)).ToString();
                                    try
                                    {
                                        // The OS major version is appended as text, so serial 31
                                        // on major version 10 gives "3110".
                                        strUUID = strUUID + Environment.OSVersion.Version.Major.ToString();
                                    }
                                    catch
                                    {
                                        strUUID = strUUID;
                                    }
                                    break;
                                }
                            }
                        }
                        catch { }

                        // The stored counter is compared with the number RetScrt1 returns for
                        // strUUID. If that text is not numeric, the parse throws to the outer
                        // catch.
                        if (xtimev != long.Parse(Utilites.RetScrt1(strUUID)))
                        {
                            // A mismatch increments the stored counter. A long is written as a
                            // string value, which the ToString and long.Parse above read back.
                            Regcurrnt.SetValue("SSSActivationNo", xtimev + 1);
                            // This form is shown without the disableactivation call that the other
                            // two paths make for users other than 1.
                            Forms.SFrm_Registration frm2 = new Forms.SFrm_Registration();
                            frm2.TopMost = true;
                            contIsOpend = true;
                            frm2.ShowDialog();
                        }
                    }
                    // When the counter matches, no form has been shown yet, so the form is shown
                    // here with the same UserID rule as the key-creation path.
                    if (!contIsOpend)
                    {
                        RalteRex.Forms.SFrm_Registration frm = new RalteRex.Forms.SFrm_Registration();
                        frm.TopMost = true;
                        if (RalteRex.SharedV.SharedSV.UserID != 1)
                            frm.disableactivation();
                        frm.ShowDialog();
                    }
                }
                #endregion radialMenuItem_Reg
                #region radialMenuItem_NewDataBase

                else if (rdb.Name == "radialMenuItem_NewDataBase")
                {
                    // In a demo version only UserID 1 may create databases.
                    if (RalteRex.SharedV.SharedSV.vDemo == true && RalteRex.SharedV.SharedSV.UserID != 1)
                    {
                        MessageBox.Show(LangArEn == 0 ? "هذه النسخة غير مفعلة لذلك لا يمكنك الإضافة والتحكم في قواعد البيانات .. " : "This version is disabled so you can not add and control the databases ..", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        return;
                    }
                    try
                    {
                        // A non-empty vPaid value also blocks the branch. A missing key or value
                        // makes this code throw, and the empty catch then lets the form open.
                        Microsoft.Win32.RegistryKey Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\WinSystemOperation", true);
                        object value1 = Regcurrnt.GetValue("vPaid");
                        if (!string.IsNullOrEmpty(value1.ToString()))
                        {
                            MessageBox.Show(LangArEn == 0 ? "هذه النسخة غير مفعلة لذلك لا يمكنك الإضافة والتحكم في قواعد البيانات .. " : "This version is disabled so you can not add and control the databases ..", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                            return;
                        }
                    }
                    catch { }
                    // The new-database form is shown through showChild and sends the language
                    // selector in Tag.
                    Forms.SFrm_NewDB frm = new Forms.SFrm_NewDB();
                    frm.Tag = LangArEn;
                    frm.TopMost = true;
                    showChild(frm);
                }

                #endregion radialMenuItem_NewDataBase
                #region radialMenuItem_DeleteDataBase

                else if (rdb.Name == "radialMenuItem_DeleteDataBase")
                {
                    // The same demo and vPaid checks as for creating a database guard deletion.
                    if (RalteRex.SharedV.SharedSV.vDemo == true && RalteRex.SharedV.SharedSV.UserID != 1)
                    {
                        MessageBox.Show(LangArEn == 0 ? "هذه النسخة غير مفعلة لذلك لا يمكنك الإضافة والتحكم في قواعد البيانات .. " : "This version is disabled so you can not add and control the databases ..", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        return;
                    }
                    try
                    {
                        // As above, a missing key or value falls to the empty catch and does not
                        // block.
                        Microsoft.Win32.RegistryKey Regcurrnt = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\WinSystemOperation", true);
                        object value1 = Regcurrnt.GetValue("vPaid");
                        if (!string.IsNullOrEmpty(value1.ToString()))
                        {
                            MessageBox.Show(LangArEn == 0 ? "هذه النسخة غير مفعلة لذلك لا يمكنك الإضافة والتحكم في قواعد البيانات .. " : "This version is disabled so you can not add and control the databases ..", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                            return;
                        }
                    }
                    catch { }
                    // The candidates are DBPROERP_ databases, excluding names containing _Endsyr_
                    // and the current DBNo, sorted by name. In LIKE the underscore matches any
                    // single character, so these patterns are looser than they read.
                    var databaseNames = Cls_EntityConnect.dbBranchRt.ExecuteQuery<string>("select name From master..sysdatabases Where name like 'DBPROERP_%' and name not like '%_Endsyr_%' and name <> {0} order by name ", RalteRex.SharedV.SharedSV.DBNo).ToList();
                    // The deletion form receives the list and works only with those names.
                    Forms.SFrm_DeleteDataBase frm = new Forms.SFrm_DeleteDataBase(databaseNames);
                    frm.Tag = LangArEn;
                    frm.TopMost = true;
                    showChild(frm);
                }

                #endregion radialMenuItem_DeleteDataBase
                #region radialMenuItem_ChangeDataBase

                else if (rdb.Name == "radialMenuItem_ChangeDataBase")
                {
                    // In a demo version only UserID 1 may switch databases.
                    if (RalteRex.SharedV.SharedSV.vDemo == true && RalteRex.SharedV.SharedSV.UserID != 1)
                    {
                        MessageBox.Show(LangArEn == 0 ? "هذه النسخة غير مفعلة لذلك لا يمكنك الإضافة والتحكم في قواعد البيانات .. " : "This version is disabled so you can not add and control the databases ..", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        return;
                    }
                    // Switching is done by relaunching the executable with the same arguments,
                    // built the same way as after a restore.
                    string argus = string.Empty;
                    string[] args = Environment.GetCommandLineArgs();
                    for (int i = 1; i < args.Length; i++)
                        argus = argus + args[i] + " ";
                    // ExitThread stops this form's message loop before the new process starts.
                    Application.ExitThread();
                    Process.Start(Application.ExecutablePath, argus);


                }

                #endregion radialMenuItem_ChangeDataBase
                #region radialMenuItem_PathSetting

                else if (rdb.Name == "radialMenuItem_PathSetting")
                {
                    // The server path settings form comes from the Check_Data assembly and is
                    // shown through showChild.
                    Check_Data.Forms.DBPServerSetting frm = new Check_Data.Forms.DBPServerSetting();
                    frm.Tag = LangArEn;
                    frm.TopMost = true;
                    showChild(frm);
                }

                #endregion radialMenuItem_PathSetting
                #region radialMenuItem_OpenCloseTheYear

                else if (rdb.Name == "radialMenuItem_OpenCloseTheYear")
                {
                    // brNm is saved before the dialog and put back after _OpenData, so any value
                    // the dialog leaves in it is used only for this one open.
                    string DbOld = RalteRex.SharedV.SharedSV.brNm;
                    Forms.SFrm_EndYearsFiles frm5 = new Forms.SFrm_EndYearsFiles();
                    frm5.Tag = LangArEn;
                    // The dialog is modal, and the branch-number parsing below reads brNm only
                    // after it closes.
                    frm5.ShowDialog();
                    try
                    {
                        string BranchNum = "";
                        // Characters are collected from the end of brNm backwards until the last
                        // '.', so BranchNum holds the text after it: "a.lck_12" gives "lck_12".
                        // If there is no '.', Substring(-1) throws and the empty catch skips
                        // setting the branch.
                        int charIndex = RalteRex.SharedV.SharedSV.brNm.Length - 1;
                        while (charIndex < 10000)
                        {
                            if (RalteRex.SharedV.SharedSV.brNm.Substring(charIndex, 1) == ".")
                            {
                                break;
                            }
                            BranchNum = RalteRex.SharedV.SharedSV.brNm.Substring(charIndex, 1) + BranchNum;
                            charIndex = charIndex - 1;
                        }
                        // Only a suffix longer than four characters is used. "lck_12" becomes
                        // branch "12" and disables branch selection, while "x.12" gives "12",
                        // which is too short, so nothing changes.
                        if (!string.IsNullOrEmpty(BranchNum) && BranchNum.Length > 4)
                        {
                            RalteRex.SharedV.SharedSV.BranchNumber = BranchNum.Replace("lck_", "").Trim();
                            bubbleButton_SelectBranch.Enabled = false;

                        }
                    }
                    catch { }

                    // _OpenData is called with brNm as it stands after the dialog, whether or not
                    // a branch number was parsed.
                    _OpenData(RalteRex.SharedV.SharedSV.brNm);
                    RalteRex.SharedV.SharedSV.brNm = DbOld;

                }

                #endregion radialMenuItem_OpenCloseTheYear
                // End Case Radial Menu Item
            }
            catch (Exception ex)
            {
                // Any error not handled inside a branch is shown with a stop icon and logged under
                // this handler's name.
                MessageBox.Show(ex.Message, RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                RalteRex.SharedV.SharedSV.DebLog.writeLog("radialMenu_Setting_ItemClick:", ex, true);
            }
        }
    }
}
