using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using SSSDateTime.Date.HijriGreg;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex
{
    public partial class Frm_Main : Form
    {
        private int LangArEn = 0;
        private T_Permissions permission;
        private HijriGregDates n = new HijriGregDates();

        public Frm_Main()
        {
            InitializeComponent();
            permission = Cls_EntityConnect.dbBranchRt.Get_PermissionID(SharedSV.UserID);
            Text = SharedSV.ProdectNam + " - " + SharedSV.DBNo;
        }

        /// <summary>Shows a screen inside the main window.</summary>
        private void showChild(Form frm)
        {
            frm.MdiParent = this;
            frm.Show();
        }

        private void ItemDataImport()
        {
        }

        private void AlarmDataExpitem()
        {
        }

        private void AlarmPeaperBanksDate()
        {
        }

        private void EmpDocAlarm()
        {
        }

        private void InvoiceByDuoe()
        {
        }

        /// <summary>
        /// Backs up the company database and then each branch database, in branch order, into one
        /// .bak file: set 1 is the company, set i+2 the branch i, as the restore reads them.
        /// </summary>
        private void DBBackup(bool ask)
        {
            var dialog = new SaveFileDialog { Filter = "Data|*.bak", FileName = SharedSV.DBNo + "_" + DateTime.Now.ToString("yyyyMMdd") + ".bak" };
            if (ask && dialog.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                using (var db = Cls_EntityConnect.dbBranchRt)
                {
                    db.ExecuteCommand("BACKUP DATABASE [" + SharedSV.DBNo + "] TO DISK = {0} WITH INIT", dialog.FileName);
                    foreach (T_Branch branch in db.FillBranch_2("").ToList())
                        db.ExecuteCommand("BACKUP DATABASE [" + SharedSV.DBNo.Replace("DBPROERP", "PROERP") + "_" + branch.Branch_no + "] TO DISK = {0} WITH NOINIT", dialog.FileName);
                }
                if (ask)
                    MessageBox.Show(LangArEn == 0 ? "تم حفظ النسخة الإحتياطية بنجاح" : "The backup was saved", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                SharedSV.DebLog.writeLog("DBBackup:", ex, true);
            }
        }

        /// <summary>Drops the pooled connections, which still point at the database that a restore replaced.</summary>
        private void RemoveDataBase()
        {
            SqlConnection.ClearAllPools();
        }

        /// <summary>Works on the given branch or archive database from now on.</summary>
        private void _OpenData(string dataBase)
        {
            SharedSV.BranchCS = SharedSV.ConnectionString(dataBase);
            using (var db = Cls_EntityConnect.dbBranchCS)
                SharedSV.Settings_Sys = db.T_SYSSETTINGs.First();
            Text = SharedSV.ProdectNam + " - " + dataBase;
        }
    }
}
