/*
 * Main window logic for opening screens, showing alarms, backing up databases and switching the
 * working database. Each screen button carries a parameterws in its Tag. The click handler copies
 * that entry's invoice type and POS flag into SharedSV, builds the form from its type name, and
 * shows it inside this window. Each alarm method queries the branch database and hands the rows to
 * ShowAlarm, along with the index of the alarms tab it belongs to. The backup and _OpenData
 * methods work through SharedSV's database name and connection strings.
 */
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
        /// <summary>
        /// 0 selects the Arabic message texts and any other value the English ones; every child
        /// window gets it through its Tag.
        /// </summary>
        private int LangArEn = 0;
        private T_Permissions permission;
        private HijriGregDates n = new HijriGregDates();

        public Frm_Main()
        {
            InitializeComponent();
            // SharedSV.UserID must be set before this window is created, since the permission row
            // is looked up by it.
            permission = Cls_EntityConnect.dbBranchRt.Get_PermissionID(SharedSV.UserID);
            Text = SharedSV.ProdectNam + " - " + SharedSV.DBNo;
            ShowBackground();
        }

        /// <summary>The screens that the main window opens, one button each.</summary>
        private static readonly parameterws[] Screens =
        {
            new parameterws("INVFrm_TransferIn") { vtitle = "تحويل وارد - Transfer in", invtype = 5, StockOnly = true },
            new parameterws("INVFrm_TransferOut") { vtitle = "تحويل صادر - Transfer out", invtype = 6, StockOnly = true },
            new parameterws("INFrm_MOpenQuantities") { vtitle = "كميات أول المدة - Opening quantities", invtype = 10, StockOnly = true },
            new parameterws("INFrm_MPaymentOrder") { vtitle = "أمر صرف - Issue order", invtype = 17, StockOnly = true },
            new parameterws("INFrm_MPaymentOReturn") { vtitle = "مرتجع أمر صرف - Issue order return", invtype = 20, StockOnly = true },
            new parameterws("INFrm_Fact") { vtitle = "فاتورة بالتكلفة - Cost invoice", invtype = 11 },
            new parameterws("INFrm_SalePoint") { vtitle = "نقطة البيع - Point of sale", invtype = 1, pos = true },
            new parameterws("Frm_Pos") { vtitle = "نقطة البيع السريعة - Quick point of sale", invtype = 1, pos = true },
            new parameterws("INFrm_SaleCar") { vtitle = "مبيعات سيارات - Car sales", invtype = 1 },
            new parameterws("Frm_Combination") { vtitle = "مبيعات مركبة - Combination sales", invtype = 1 },
            new parameterws("INFrm_SalesReturn") { vtitle = "مرتجع مبيعات - Sales return", invtype = 3 },
            new parameterws("INFrm_PuchaesReturn") { vtitle = "مرتجع مشتريات - Purchase return", invtype = 4 },
            new parameterws("INFrm_SuppQutation") { vtitle = "عرض سعر مورد - Supplier quotation", invtype = 8 },
            new parameterws("INVFrm_CustQutation") { vtitle = "عرض سعر عميل - Customer quotation", invtype = 7 },
            new parameterws("CVFrm_CarFixingOrder") { vtitle = "أمر إصلاح سيارة - Car repair order", invtype = 14 },
            new parameterws("CVFrm_CarFixingPOSOrders") { vtitle = "نقطة بيع الصيانة - Car repair POS order", invtype = 14, pos = true },
        };

        /// <summary>Opens the screen of the clicked button with the values its parameterws gives.</summary>
        private void button_Screen_Click(object sender, EventArgs e)
        {
            // A button whose Tag holds no parameterws fails here or on the next line.
            var screen = (parameterws)((Control)sender).Tag;
            // These shared values are written before the form is created, so its construction
            // already sees them; Frm_Pos, for example, gives InvTyp 1 and _IsPOS true.
            SharedSV.InvTyp = screen.invtype;
            SharedSV._IsPOS = screen.pos;
            // The type is looked up by its full name, so a name in Screens with no matching form
            // class gives a null type and CreateInstance throws.
            Form frm = (Form)Activator.CreateInstance(Type.GetType("RalteRex.Forms." + screen.name));
            frm.Text = screen.vtitle;
            frm.Tag = LangArEn;
            showChild(frm);
        }

        /// <summary>Shows a screen inside the main window.</summary>
        private void showChild(Form frm)
        {
            frm.MdiParent = this;
            frm.Show();
        }

        /// <summary>Opens the alarms window on tab with rows, or says that there is nothing to show.</summary>
        private void ShowAlarm(int tab, System.Collections.IList rows)
        {
            // An empty list shows a message instead of an empty window.
            if (rows.Count == 0)
            {
                MessageBox.Show(LangArEn == 0 ? "لا توجد تنبيهات" : "There are no alarms", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The tab index matches the order of the titles in SysFrm_AutoAlarm: 0 reorder level,
            // 1 expiry, 2 bank papers, 3 employee documents, 4 invoices.
            Forms.SysFrm_AutoAlarm frm = new Forms.SysFrm_AutoAlarm(tab, rows);
            frm.Tag = LangArEn;
            showChild(frm);
        }

        private static string DateAfter(int days)
        {
            // The invariant culture keeps the Gregorian calendar and the '/' separator whatever
            // the user's culture. The alarm queries compare stored date strings with this one as
            // text, which matches date order only for zero-padded year/month/day strings.
            return DateTime.Now.AddDays(days).ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Alarm: the items whose stock in all stores is at or under their reorder level.</summary>
        private void ItemDataImport()
        {
            // qty sums stkQty over every store of the item, and ?? 0 counts an item with no stock
            // rows as 0. For example, store quantities 3 and 2 with a reorder level of 5 give 5 <=
            // 5, so the item is listed. Items with no reorder level are left out.
            using (var db = Cls_EntityConnect.dbBranchCS)
                ShowAlarm(0, (from i in db.T_Items
                              let qty = db.T_STKSQTies.Where(s => s.itmNo == i.Itm_No).Sum(s => s.stkQty) ?? 0
                              where i.ReorderLevel != null && qty <= i.ReorderLevel
                              orderby i.Itm_No
                              select new { i.Itm_No, i.Arb_Des, i.Eng_Des, Qty = qty, i.ReorderLevel }).ToList());
        }

        /// <summary>Alarm: the lines of items whose expiry date has passed or comes within 30 days.</summary>
        private void AlarmDataExpitem()
        {
            // CompareTo <= 0 keeps both dates already passed and dates up to 30 days ahead.
            // Deleted invoices and lines without an expiry date are skipped, and Distinct drops
            // lines repeating the same five values.
            string limit = DateAfter(30);
            using (var db = Cls_EntityConnect.dbBranchCS)
                ShowAlarm(1, (from d in db.T_INVDETs
                              join h in db.T_INVHEDs on d.InvId equals h.InvHed_ID
                              where h.IfDel == 0 && d.DatExper != null && d.DatExper != "" && d.DatExper.CompareTo(limit) <= 0
                              orderby d.DatExper
                              select new { d.ItmNo, d.ItmDes, d.StoreNo, d.RunCod, d.DatExper }).Distinct().ToList());
        }

        /// <summary>Alarm: the bank papers (cheques) whose date has passed or comes within 30 days.</summary>
        private void AlarmPeaperBanksDate()
        {
            string limit = DateAfter(30);
            // Only documents with a cheque number count as bank papers.
            using (var db = Cls_EntityConnect.dbBranchCS)
                ShowAlarm(2, (from g in db.T_GDHEADs
                              where g.ChekNo != null && g.ChekNo != "" && g.gdGDate.CompareTo(limit) <= 0
                              orderby g.gdGDate
                              select new { g.gdNo, g.ChekNo, g.BName, g.gdGDate, g.gdTot }).ToList());
        }

        /// <summary>Alarm: the employees with a document that has ended or ends within 30 days.</summary>
        private void EmpDocAlarm()
        {
            string limit = DateAfter(30);
            // Employee numbers are made distinct in the query, then wrapped in ColumnDictinary in
            // memory. The alarms window then takes its EmpNo-column branch instead of binding the
            // list.
            using (var db = Cls_EntityConnect.dbBranchCS)
                ShowAlarm(3, db.T_EmpDocs.Where(d => d.DocEnd.CompareTo(limit) <= 0).Select(d => d.EmpNo).Distinct().ToList()
                    .Select(e => new Forms.SysFrm_AutoAlarm.ColumnDictinary(e)).ToList());
        }

        /// <summary>Alarm: the invoices whose due date has passed.</summary>
        private void InvoiceByDuoe()
        {
            // The comparison is strict, so an invoice due today is not yet listed.
            string today = DateAfter(0);
            using (var db = Cls_EntityConnect.dbBranchCS)
                ShowAlarm(4, (from h in db.T_INVHEDs
                              where h.IfDel == 0 && h.DueDate != null && h.DueDate != "" && h.DueDate.CompareTo(today) < 0
                              orderby h.DueDate
                              select new { h.InvNo, h.InvTyp, h.GDat, h.DueDate, h.CusVenNm, h.InvNet }).ToList());
        }

        /// <summary>
        /// Backs up the company database and then each branch database, in branch order, into one
        /// .bak file: set 1 is the company, set i+2 the branch i, as the restore reads them.
        /// </summary>
        private void DBBackup(bool ask)
        {
            // When ask is false no dialog is shown and the default name is used as it stands. The
            // path is read by SQL Server, not by this process.
            var dialog = new SaveFileDialog { Filter = "Data|*.bak", FileName = SharedSV.DBNo + "_" + DateTime.Now.ToString("yyyyMMdd") + ".bak" };
            if (ask && dialog.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                using (var db = Cls_EntityConnect.dbBranchRt)
                {
                    // INIT overwrites any backup sets already in the file, so the company is
                    // always set 1. The file name goes in as a command parameter, while the
                    // database name is joined into the text.
                    db.ExecuteCommand("BACKUP DATABASE [" + SharedSV.DBNo + "] TO DISK = {0} WITH INIT", dialog.FileName);
                    foreach (T_Branch branch in db.FillBranch_2("").ToList())
                        db.ExecuteCommand("BACKUP DATABASE [" + SharedSV.DBNo.Replace("DBPROERP", "PROERP") + "_" + branch.Branch_no + "] TO DISK = {0} WITH NOINIT", dialog.FileName);
                }
                // The success message shows only in interactive use; errors are reported either
                // way.
                if (ask)
                    MessageBox.Show(LangArEn == 0 ? "تم حفظ النسخة الإحتياطية بنجاح" : "The backup was saved", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // A failure on one branch stops the loop, leaving the sets written before it in
                // the file.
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
            // BranchCS is replaced before dbBranchCS is created, so the settings are read from the
            // new database. First throws if T_SYSSETTINGs has no row.
            SharedSV.BranchCS = SharedSV.ConnectionString(dataBase);
            using (var db = Cls_EntityConnect.dbBranchCS)
                SharedSV.Settings_Sys = db.T_SYSSETTINGs.First();
            Text = SharedSV.ProdectNam + " - " + dataBase;
        }
    }
}
