/*
 * Lets the user pick accounts for four debit and credit boxes on a car repair POS order form, maps
 * the shared invoice type to a number, and builds and shows a printed report. The four account
 * pickers share one flow. Each needs a loaded record, runs the edit button's handler, fills the
 * shared columns_Names_visible2 map and copies it into a search dialog, then sets SharedSV flags
 * and shows the dialog modally. The chosen account's number goes into the box's Tag and its Arabic
 * or English name into its Text. Carprint passes the order lines to getcats, which builds a
 * category table with getcatname, getflage and getMultiflage; the field cats is reset there and
 * filled as rows are built. Both tables are written to an XML file, read back and registered with
 * a FastReport template.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    public partial class CVFrm_CarFixingPOSOrders : Form
    {
        /// <summary>
        /// Picks the account for txtDebit6 and does nothing while textBox_ID is empty. The edit
        /// button's handler runs before the search opens, so the form has gone through that handler
        /// even if the user closes the search without choosing anything.
        /// </summary>
        private void txtDebit6_ButtonCustomClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(textBox_ID.Text))
            {
                Button_Edit_Click(sender, e);
                columns_Names_visible2.Clear();
                columns_Names_visible2.Clear();
                // The map is cleared first so every click starts from the same five entries. The
                // flag picks default columns: number, Arabic name and English name are on, while
                // AccDef_ID and Mobile are off.
                columns_Names_visible2.Add("AccDef_No", new ColumnDictinary("الرقم ", " No", true, ""));
                columns_Names_visible2.Add("Arb_Des", new ColumnDictinary("الاسم عربي", "Arabic Name", true, ""));
                columns_Names_visible2.Add("Eng_Des", new ColumnDictinary("الاسم الانجليزي", "English Name", true, ""));
                columns_Names_visible2.Add("AccDef_ID", new ColumnDictinary(" ", " ", false, ""));
                columns_Names_visible2.Add("Mobile", new ColumnDictinary("الجوال", "Mobile", false, ""));

                SFrm_Search Serach = new SFrm_Search();
                Serach.Tag = LangArEn;
                // Copies each entry into the dialog's own column map, turning each ColumnDictinary
                // into an SFrm_Search.SColumnDictinary with the same texts and flag.
                foreach (var item in columns_Names_visible2)
                {
                    Serach.columns_Names_visible.Add(item.Key, new SFrm_Search.SColumnDictinary(item.Value.AText, item.Value.EText, item.Value.IfDefault, ""));
                }

                // These static SharedSV values are set before ShowDialog so they are in place
                // while the dialog is open. When SSSTyp is 0, both SFrmTyp and AccTyp (5) are set.
                // In any other case only SFrmTyp changes, and AccTyp keeps whatever value earlier
                // code left there.
                if (RalteRex.SharedV.SharedSV.SSSTyp == 0)
                {
                    RalteRex.SharedV.SharedSV.SFrmTyp = "T_AccDef";
                    RalteRex.SharedV.SharedSV.AccTyp = 5;
                }
                else
                {
                    RalteRex.SharedV.SharedSV.SFrmTyp = "AccDefID_Setting";
                }

                Serach.TopMost = true;
                // ShowDialog blocks until the dialog closes, so the result is read only after the
                // user has finished searching.
                Serach.ShowDialog();

                try
                {
                    // No selection clears both Text and Tag. Otherwise the selected value is
                    // parsed as an int and the account fetched. Tag gets AccDef_No. Text gets
                    // Arb_Des when CurrentLang is "0" or "", and Eng_Des for any other value, for
                    // example 1.
                    if (Serach.SerachNo != "")
                    {
                        T_AccDef accounts = db.StockAccDefs(int.Parse(Serach.Serach_No));
                        txtDebit6.Tag = accounts.AccDef_No;
                        if (RalteRex.SharedV.SharedSV.CurrentLang.ToString() == "0" || RalteRex.SharedV.SharedSV.CurrentLang.ToString() == "")
                        {
                            txtDebit6.Text = accounts.Arb_Des;
                        }
                        else
                        {
                            txtDebit6.Text = accounts.Eng_Des;
                        }
                    }
                    else
                    {
                        txtDebit6.Text = "";
                        txtDebit6.Tag = "";
                    }
                }
                catch
                {
                    txtDebit6.Text = "";
                    txtDebit6.Tag = "";
                }
            }
        }

        /// <summary>
        /// Same flow as the txtDebit6 picker, writing the result to txtCredit6.
        /// </summary>
        private void txtCredit6_ButtonCustomClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(textBox_ID.Text))
            {
                Button_Edit_Click(sender, e);
                columns_Names_visible2.Clear();
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("AccDef_No", new ColumnDictinary("الرقم ", " No", true, ""));
                columns_Names_visible2.Add("Arb_Des", new ColumnDictinary("الاسم عربي", "Arabic Name", true, ""));
                columns_Names_visible2.Add("Eng_Des", new ColumnDictinary("الاسم الانجليزي", "English Name", true, ""));
                columns_Names_visible2.Add("AccDef_ID", new ColumnDictinary(" ", " ", false, ""));
                columns_Names_visible2.Add("Mobile", new ColumnDictinary("الجوال", "Mobile", false, ""));

                SFrm_Search Serach = new SFrm_Search();
                Serach.Tag = LangArEn;
                foreach (var item in columns_Names_visible2)
                {
                    Serach.columns_Names_visible.Add(item.Key, new SFrm_Search.SColumnDictinary(item.Value.AText, item.Value.EText, item.Value.IfDefault, ""));
                }

                if (RalteRex.SharedV.SharedSV.SSSTyp == 0)
                {
                    RalteRex.SharedV.SharedSV.SFrmTyp = "T_AccDef";
                    RalteRex.SharedV.SharedSV.AccTyp = 5;
                }
                else
                {
                    RalteRex.SharedV.SharedSV.SFrmTyp = "AccDefID_Setting";
                }

                Serach.TopMost = true;
                Serach.ShowDialog();

                try
                {
                    if (Serach.SerachNo != "")
                    {
                        T_AccDef accounts = db.StockAccDefs(int.Parse(Serach.Serach_No));
                        txtCredit6.Tag = accounts.AccDef_No;
                        if (RalteRex.SharedV.SharedSV.CurrentLang.ToString() == "0" || RalteRex.SharedV.SharedSV.CurrentLang.ToString() == "")
                        {
                            txtCredit6.Text = accounts.Arb_Des;
                        }
                        else
                        {
                            txtCredit6.Text = accounts.Eng_Des;
                        }
                    }
                    else
                    {
                        txtCredit6.Text = "";
                        txtCredit6.Tag = "";
                    }
                }
                catch
                {
                    txtCredit6.Text = "";
                    txtCredit6.Tag = "";
                }
            }
        }

        /// <summary>
        /// Same flow as the txtDebit6 picker, writing the result to txtDebit5.
        /// </summary>
        private void txtDebit5_ButtonCustomClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(textBox_ID.Text))
            {
                Button_Edit_Click(sender, e);
                columns_Names_visible2.Clear();
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("AccDef_No", new ColumnDictinary("الرقم ", " No", true, ""));
                columns_Names_visible2.Add("Arb_Des", new ColumnDictinary("الاسم عربي", "Arabic Name", true, ""));
                columns_Names_visible2.Add("Eng_Des", new ColumnDictinary("الاسم الانجليزي", "English Name", true, ""));
                columns_Names_visible2.Add("AccDef_ID", new ColumnDictinary(" ", " ", false, ""));
                columns_Names_visible2.Add("Mobile", new ColumnDictinary("الجوال", "Mobile", false, ""));

                SFrm_Search Serach = new SFrm_Search();
                Serach.Tag = LangArEn;
                foreach (var item in columns_Names_visible2)
                {
                    Serach.columns_Names_visible.Add(item.Key, new SFrm_Search.SColumnDictinary(item.Value.AText, item.Value.EText, item.Value.IfDefault, ""));
                }

                if (RalteRex.SharedV.SharedSV.SSSTyp == 0)
                {
                    RalteRex.SharedV.SharedSV.SFrmTyp = "T_AccDef";
                    RalteRex.SharedV.SharedSV.AccTyp = 5;
                }
                else
                {
                    RalteRex.SharedV.SharedSV.SFrmTyp = "AccDefID_Setting";
                }

                Serach.TopMost = true;
                Serach.ShowDialog();

                try
                {
                    if (Serach.SerachNo != "")
                    {
                        T_AccDef accounts = db.StockAccDefs(int.Parse(Serach.Serach_No));
                        txtDebit5.Tag = accounts.AccDef_No;
                        if (RalteRex.SharedV.SharedSV.CurrentLang.ToString() == "0" || RalteRex.SharedV.SharedSV.CurrentLang.ToString() == "")
                        {
                            txtDebit5.Text = accounts.Arb_Des;
                        }
                        else
                        {
                            txtDebit5.Text = accounts.Eng_Des;
                        }
                    }
                    else
                    {
                        txtDebit5.Text = "";
                        txtDebit5.Tag = "";
                    }
                }
                catch
                {
                    txtDebit5.Text = "";
                    txtDebit5.Tag = "";
                }
            }
        }

        /// <summary>
        /// Same flow as the txtDebit6 picker, writing the result to txtCredit5.
        /// </summary>
        private void txtCredit5_ButtonCustomClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(textBox_ID.Text))
            {
                Button_Edit_Click(sender, e);
                columns_Names_visible2.Clear();
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("AccDef_No", new ColumnDictinary("الرقم ", " No", true, ""));
                columns_Names_visible2.Add("Arb_Des", new ColumnDictinary("الاسم عربي", "Arabic Name", true, ""));
                columns_Names_visible2.Add("Eng_Des", new ColumnDictinary("الاسم الانجليزي", "English Name", true, ""));
                columns_Names_visible2.Add("AccDef_ID", new ColumnDictinary(" ", " ", false, ""));
                columns_Names_visible2.Add("Mobile", new ColumnDictinary("الجوال", "Mobile", false, ""));

                SFrm_Search Serach = new SFrm_Search();
                Serach.Tag = LangArEn;
                foreach (var item in columns_Names_visible2)
                {
                    Serach.columns_Names_visible.Add(item.Key, new SFrm_Search.SColumnDictinary(item.Value.AText, item.Value.EText, item.Value.IfDefault, ""));
                }

                if (RalteRex.SharedV.SharedSV.SSSTyp == 0)
                {
                    RalteRex.SharedV.SharedSV.SFrmTyp = "T_AccDef";
                    RalteRex.SharedV.SharedSV.AccTyp = 5;
                }
                else
                {
                    RalteRex.SharedV.SharedSV.SFrmTyp = "AccDefID_Setting";
                }

                Serach.TopMost = true;
                Serach.ShowDialog();

                try
                {
                    if (Serach.SerachNo != "")
                    {
                        T_AccDef accounts = db.StockAccDefs(int.Parse(Serach.Serach_No));
                        txtCredit5.Tag = accounts.AccDef_No;
                        if (RalteRex.SharedV.SharedSV.CurrentLang.ToString() == "0" || RalteRex.SharedV.SharedSV.CurrentLang.ToString() == "")
                        {
                            txtCredit5.Text = accounts.Arb_Des;
                        }
                        else
                        {
                            txtCredit5.Text = accounts.Eng_Des;
                        }
                    }
                    else
                    {
                        txtCredit5.Text = "";
                        txtCredit5.Tag = "";
                    }
                }
                catch
                {
                    txtCredit5.Text = "";
                    txtCredit5.Tag = "";
                }
            }
        }

        /// <summary>
        /// Puts the form's customer into txtCredit5 without a search. The customer number itself
        /// becomes the Tag, and the name comes from SelectAccRootByCode. An empty txtCustNo does
        /// nothing.
        /// </summary>
        private void button_CustC5_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCustNo.Text))
            {
                Button_Edit_Click(sender, e);
                txtCredit5.Tag = txtCustNo.Text;
                // Only one lookup runs: LangArEn 0 takes the Arabic description, and any other
                // value takes the English one.
                txtCredit5.Text = LangArEn == 0 ? db.SelectAccRootByCode(txtCustNo.Text).Arb_Des : db.SelectAccRootByCode(txtCustNo.Text).Eng_Des;
            }
        }

        /// <summary>
        /// Mirror of button_CustC5_Click, filling txtDebit5 from the customer number instead.
        /// </summary>
        private void button_CustD5_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCustNo.Text))
            {
                Button_Edit_Click(sender, e);
                txtDebit5.Tag = txtCustNo.Text;
                txtDebit5.Text = LangArEn == 0 ? db.SelectAccRootByCode(txtCustNo.Text).Arb_Des : db.SelectAccRootByCode(txtCustNo.Text).Eng_Des;
            }
        }

        /// <summary>
        /// Outside the Add state, every change to the due amount is copied into the payment field,
        /// so the payment follows the due amount. In the Add state the payment is left as entered.
        /// </summary>
        private void txtDueAmountLoc_ValueChanged(object sender, EventArgs e)
        {
            if (State != SharedV.FormState.Add)
            {
                txtPaymentLoc.Value = txtDueAmountLoc.Value;
            }
        }

        /// <summary>
        /// Returns a number chosen only by SharedSV.InvTyp and, for type 1, SharedSV._IsPOS.
        /// Examples: type 2 gives 5, type 14 gives 15, type 20 gives 23, and any type not listed,
        /// such as 10, gives 25.
        /// </summary>
        private int vStr(int vTy)
        {
            // For type 1 the POS flag decides: true gives 27 and false gives 1.
            if (RalteRex.SharedV.SharedSV.InvTyp == 1)
            {
                if (RalteRex.SharedV.SharedSV._IsPOS)
                {
                    return 27;
                }
                else
                    return 1;
            }
            else if (RalteRex.SharedV.SharedSV.InvTyp == 1)
                return 1;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 2)
                return 5;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 3)
                return 3;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 4)
                return 7;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 7)
                return 9;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 8)
                return 11;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 9)
                return 13;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 14)
                return 15;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 5)
                return 17;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 6)
                return 19;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 17)
                return 21;
            else if (RalteRex.SharedV.SharedSV.InvTyp == 20)
                return 23;
            else return 25;
        }

        /// <summary>
        /// Looks up a category's Arabic name by its number. The full category list is loaded once
        /// into LCat and reused while LCat is non-null, so later calls make no database trip. The
        /// match is an exact string comparison on CAT_No, and "" is returned when no category
        /// matches.
        /// </summary>
        private string getcatname(string catNo)
        {
            if (LCat == null)
            {
                LCat = db.T_CATEGORies.ToList();
            }

            string CatName = "";
            var query = from k in LCat
                        where k.CAT_No == catNo.ToString()
                        select k;

            if (query.Count() > 0)
            {
                CatName = query.FirstOrDefault().Arb_Des;
            }
            return CatName;
        }

        /// <summary>
        /// Builds CatTable with one row per item and unit, using the items returned by
        /// StockItemListcat. Each row holds the item's Arabic name at index 0, the unit name at
        /// index 1 and the category name at index 2. For example, an item with T_Unit and T_Unit1
        /// set but T_Unit2 to T_Unit4 null gives two rows. Flage marks units that appear in the
        /// order lines rr.
        /// </summary>
        private System.Data.DataTable getcats(System.Data.DataTable rr)
        {
            // cats must be reset before any getMultiflage call in the loop below, because that
            // method appends to it. The reset keeps categories from an earlier print out of this
            // one.
            cats = new List<string>();
            System.Data.DataTable dd = new System.Data.DataTable();
            System.Data.DataColumn ItemName = new System.Data.DataColumn("ItemName");
            dd.Columns.Add(ItemName);
            ItemName = new System.Data.DataColumn("Type");
            dd.Columns.Add(ItemName);
            ItemName = new System.Data.DataColumn("i");
            dd.Columns.Add(ItemName);
            ItemName = new System.Data.DataColumn("Code");
            dd.Columns.Add(ItemName);
            ItemName = new System.Data.DataColumn("Flage");
            ItemName.DataType = typeof(bool);
            dd.Columns.Add(ItemName);
            ItemName = new System.Data.DataColumn("MultiFlag");
            ItemName.DataType = typeof(bool);
            dd.Columns.Add(ItemName);
            dd.TableName = "CatTable";
            var results = db.StockItemListcat();
            foreach (var itt in results)
            {
                System.Data.DataRow r = dd.NewRow();
                r[0] = itt.Arb_Des;
                r[2] = getcatname(itt.ItmCat.ToString());
                r[1] = itt.T_Unit.Arb_Des;
                // Flage is true only when rr holds a line with this item number and this exact
                // unit name.
                r["Flage"] = getflage(itt.Itm_No, itt.T_Unit.Arb_Des, rr);
                r["MultiFlag"] = getMultiflage(itt);

                dd.Rows.Add(r);

                // Each of the extra units T_Unit1 to T_Unit4 adds a row only when it is set,
                // repeating the item and category name with that unit's name.
                if (itt.T_Unit1 != null)
                {
                    r = dd.NewRow();
                    r[0] = itt.Arb_Des;
                    r[2] = getcatname(itt.ItmCat.ToString());
                    r[1] = itt.T_Unit1.Arb_Des;
                    r["Flage"] = getflage(itt.Itm_No, itt.T_Unit1.Arb_Des, rr);
                    r["MultiFlag"] = getMultiflage(itt);
                    dd.Rows.Add(r);
                }
                if (itt.T_Unit2 != null)
                {
                    r = dd.NewRow();
                    r[0] = itt.Arb_Des;
                    r[2] = getcatname(itt.ItmCat.ToString());
                    r[1] = itt.T_Unit2.Arb_Des;
                    r["MultiFlag"] = getMultiflage(itt);
                    r["Flage"] = getflage(itt.Itm_No, itt.T_Unit2.Arb_Des, rr);
                    dd.Rows.Add(r);
                }
                if (itt.T_Unit3 != null)
                {
                    r = dd.NewRow();
                    r[0] = itt.Arb_Des;
                    r[2] = getcatname(itt.ItmCat.ToString());
                    r[1] = itt.T_Unit3.Arb_Des;
                    r["MultiFlag"] = getMultiflage(itt);
                    r["Flage"] = getflage(itt.Itm_No, itt.T_Unit3.Arb_Des, rr);
                    dd.Rows.Add(r);
                }
                if (itt.T_Unit4 != null)
                {
                    r = dd.NewRow();
                    r[0] = itt.Arb_Des;
                    r[2] = getcatname(itt.ItmCat.ToString());
                    r[1] = itt.T_Unit4.Arb_Des;
                    r["MultiFlag"] = getMultiflage(itt);
                    r["Flage"] = getflage(itt.Itm_No, itt.T_Unit4.Arb_Des, rr);
                    dd.Rows.Add(r);
                }
            }

            // Runs after all rows exist, so every row whose category name is in cats gets
            // MultiFlag true. This includes rows for single-unit items that share a category with
            // a multi-unit item. The match compares Arabic description text.
            foreach (System.Data.DataRow r in dd.Rows)
            {
                if (cats.Contains(r[2].ToString()))
                {
                    r["MultiFlag"] = true;
                }
            }
            return dd;
        }

        /// <summary>
        /// Counts how many of Unit1 to Unit5 are non-null. For example, Unit1 and Unit3 set gives
        /// 2, so the method returns true and records the item's category name in cats. Zero or one
        /// unit returns false and leaves cats unchanged.
        /// </summary>
        private bool getMultiflage(T_Item i)
        {
            int unitCount = 0;
            if (i.Unit1 != null)
            {
                unitCount++;
            }
            if (i.Unit2 != null)
            {
                unitCount++;
            }
            if (i.Unit3 != null)
            {
                unitCount++;
            }
            if (i.Unit4 != null)
            {
                unitCount++;
            }
            if (i.Unit5 != null)
            {
                unitCount++;
            }
            if (unitCount > 1)
            {
                // The Contains check keeps each category name in cats once, however many
                // multi-unit items it has.
                if (!cats.Contains(i.T_CATEGORY.Arb_Des))
                    cats.Add(i.T_CATEGORY.Arb_Des);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// itemNo is the item number (Itm_No) and unitName the unit's name. The match is an exact
        /// string comparison against the ItmNo and ItmUnt columns, so lines must contain both columns,
        /// and an empty table gives false.
        /// </summary>
        private bool getflage(string itemNo, string unitName, System.Data.DataTable lines)
        {
            bool flage = false;
            foreach (System.Data.DataRow line in lines.Rows)
            {
                // The loop stops at the first matching line, so duplicate lines do not change the
                // result.
                if (line["ItmNo"].ToString() == itemNo && line["ItmUnt"].ToString() == unitName)
                {
                    flage = true;
                    break;
                }
            }
            return flage;
        }

        /// <summary>
        /// Shows the printed order. The caller's table is renamed "item" in place, because dd is
        /// the same object as Repa, and getcats receives it to set the Flage values.
        /// </summary>
        private void Carprint(System.Data.DataTable Repa)
        {
            System.Data.DataTable dd = Repa;
            dd.TableName = "item";
            System.Data.DataTable d = getcats(dd);
            System.Data.DataSet ds = new System.Data.DataSet();
            // Copies are added because a DataTable can belong to only one DataSet at a time.
            ds.Tables.Add(dd.Copy());
            ds.Tables.Add(d.Copy());
            // Both tables are written to multiple.xml in the startup folder, replacing any earlier
            // file, and then read into a fresh DataSet that the report uses as its data.
            ds.WriteXml(System.Windows.Forms.Application.StartupPath + @"\multiple.xml");
            System.Data.DataSet st = new System.Data.DataSet();
            st.ReadXml(System.Windows.Forms.Application.StartupPath + @"\multiple.xml");
            FastReport.Report R = new FastReport.Report();
            // The template is loaded from Rpt\ReportsCar under the startup folder and must exist
            // there.
            R.Load(System.Windows.Forms.Application.StartupPath + @"\Rpt\ReportsCar\CarRepInvSal.frx");
            R.RegisterData(st);
            Forms.FrmReport frmr = new Forms.FrmReport();
            // Prepare builds the pages before Show renders them into FrmReport, which is then
            // opened without blocking the order form.
            R.Prepare();
            R.Show(frmr);
            frmr.Show();
        }
    }
}
