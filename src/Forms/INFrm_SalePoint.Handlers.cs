/*
 * Event handlers for the point-of-sale invoice form. They cover loading saved invoice lines into
 * the item grid, starting a sales return from an earlier invoice, saving by keyboard with or
 * without printing, customer and item lookups, the category tooltip and the discount cap. Several
 * handlers change shared form state (State, ItmMainParameter, From_DGV, OrgenalInv_no) that the
 * form's other handlers read. Much of the work is done by replaying grid edits through
 * FlxInv_AfterEdit, or by calling other event handlers with null arguments, so those handlers must
 * not depend on their sender or event arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using C1.Win.C1FlexGrid;
using System.Data.SqlClient;
using DevComponents.DotNetBar;

namespace RalteRex.Forms
{
    public partial class INFrm_SalePoint : System.Windows.Forms.Form

    {
        #region General Methods
        /// <summary>
        /// Switches the form into edit mode on click, but only when editing is permitted, the form
        /// is neither already editing nor creating a record, and a record ID is loaded. A click in
        /// any other case does nothing.
        /// </summary>
        private void TxtDetails_2_Click(object sender, EventArgs e)
        {
            if (CanEdit && State != FormState.Edit && State != FormState.New && !string.IsNullOrEmpty(textBox_ID.Text))
            {
                if (State != FormState.New)
                    State = FormState.Edit;
                ButOption.Tag = 0;
                SetReadOnly = false;
            }
        }
        /// <summary>
        /// The synchronisation form opens only when the local branch number is not "1". It is shown
        /// modeless, so this form stays usable.
        /// </summary>
        private void Btn_Syn_Click(object sender, EventArgs e)
        {
            if (Local_Cls_Functions.Get_Branch_no() != "1")
            {
                Clint_Frm_Syn clint_Frm_ = new Clint_Frm_Syn();
                clint_Frm_.Show();
            }
        }

        /// <summary>
        /// Rebuilds the item grid from saved invoice lines. Row 0 is the header, so line i goes in
        /// grid row i. Each item number is written and then FlxInv_AfterEdit runs as if the user
        /// had typed it, which lets the form's normal lookup fill the rest of the row. The saved
        /// unit, store, discount and quantity are then written over that, and each one's edit is
        /// replayed too.
        /// </summary>
        public void SetLinesShow(List<T_INVDET> listDet)
        {
            try
            {

                // Clears content in columns 1 to 39 from row 1 down, leaving the header row and
                // column 0 as they are.
                FlxInv.Clear(ClearFlags.Content, 1, 1, FlxInv.Rows.Count - 1, 39);
                FlxStkQty.Clear(ClearFlags.Content, 1, 1, 1, 1);
                // Example: with 3 saved lines the grid has 4 rows here, and after the padding
                // below it has 3 + 1 + LineOfInvoices rows.
                FlxInv.Rows.Count = listDet.Count + 1;
                // The expiry column (27) and the run code column (35) start hidden and are shown
                // only when some line carries one of those values.
                FlxInv.Cols[27].Visible = false;
                FlxInv.Cols[35].Visible = false;
                for (int index = 1; index <= listDet.Count; index++)
                {
                    _InvDet = listDet[index - 1];
                    FlxInv.Row = index;
                    FlxInv.SetData(index, 1, _InvDet.ItmNo.Trim());
                    // Replays the item-number edit so the item's data is loaded into this row
                    // before the saved values below are written.
                    FlxInv_AfterEdit(null, new RowColEventArgs(index, 1));
                    // When the item-number cell is empty after the replayed edit, the row is left
                    // with no further values and the loop goes on to the next line.
                    if (Convert.ToString(FlxInv.GetData(index, 1)) != string.Empty)
                    {
                        FlxInv.SetData(index, 6, _InvDet.StoreNo.Value);
                        FlxInv.SetData(index, 9, _InvDet.ItmDis);
                        FlxInv.SetData(index, 27, _InvDet.DatExper ?? string.Empty);
                        // An expiry date or a run code on any line makes both columns visible for
                        // the whole grid and puts 1 in column 28 of that row.
                        if ((_InvDet.DatExper ?? string.Empty) != string.Empty || (_InvDet.RunCod ?? string.Empty) != string.Empty)
                        {
                            FlxInv.Cols[27].Visible = true;
                            FlxInv.Cols[35].Visible = true;
                            FlxInv.SetData(index, 28, 1);
                        }
                        try
                        {
                            // ItmWight is nullable. When it has no value, reading Value throws and
                            // the catch stores false, so a missing weight flag counts as not
                            // weighed.
                            FlxInv.SetData(index, 33, _InvDet.ItmWight.Value != 0);
                        }
                        catch
                        {
                            FlxInv.SetData(index, 33, false);
                        }
                        // A line with no run code shows an empty one.
                        FlxInv.SetData(index, 35, (_InvDet.RunCod ?? string.Empty).Trim());
                        // Both unit fields are written first. Only one unit edit is then replayed,
                        // chosen by the current language: "0" or empty replays column 3, and any
                        // other value replays column 5.
                        FlxInv.SetData(index, 3, _InvDet.ItmUnt.ToString());
                        FlxInv.SetData(index, 5, _InvDet.ItmUntE.ToString());

                        if (SharedV.SharedSV.CurrentLang.ToString() == "0" || SharedV.SharedSV.CurrentLang.ToString() == string.Empty)
                        {
                            FlxInv_AfterEdit(null, new RowColEventArgs(index, 3));
                        }
                        else
                        {
                            FlxInv_AfterEdit(null, new RowColEventArgs(index, 5));
                        }

                        // The quantity is stored as an absolute value, so a line saved with -4
                        // shows as 4.
                        FlxInv.SetData(index, 7, Math.Abs(_InvDet.Qty.Value));

                        // Replays the quantity edit so that the values depending on quantity are
                        // worked out again from the saved amount.
                        FlxInv_AfterEdit(null, new RowColEventArgs(index, 7));
                    }
                }
                // Adds the configured number of blank rows after the filled lines so that new
                // items can be entered.
                FlxInv.Rows.Count += SharedV.SharedSV.Settings_Sys.LineOfInvoices.Value;
            }
            catch (Exception error)
            {
                MessageBox.Show(LangArEn == 0 ? "حدث خطأ أثناء تعبئة الأسطر .." : "An error occurred while filling lines ..", SharedSV.ProdectNam,
                     MessageBoxButtons.OK, MessageBoxIcon.Hand);
                SharedV.SharedSV.DebLog.writeLog("SetLinesShow:", error, true);
                // On any failure, the grid is emptied and reset to the configured number of rows.
                // Lines filled before the error are lost.
                FlxInv.Clear(ClearFlags.Content, 1, 1, FlxInv.Rows.Count - 1, 39);
                FlxInv.Rows.Count = SharedV.SharedSV.Settings_Sys.LineOfInvoices.Value;
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Loads the items of the clicked category tile. Invoice side 1 needs a representative to
        /// be chosen first. Any side above 1 needs a customer number, unless the shared level
        /// SSSLev is "M".
        /// </summary>
        private void CatSuperGrid_CellClick(object sender, DevComponents.DotNetBar.SuperGrid.GridCellClickEventArgs e)
        {
            try
            {
                if ((CmbLegate.SelectedIndex <= 0 && CmbInvSide.SelectedIndex == 1))
                {
                    MessageBox.Show(LangArEn == 0 ? "يجب تحديد المندوب الخارجي لهذه البضاعة قبل عرض الأصناف" : "You must specify the external representative of these goods ", SharedV.SharedSV.ProdectNam,
                                      MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    CmbLegate.Focus();
                    return;
                }
                if ((CmbInvSide.SelectedIndex > 1 && txtCustNo.Text == string.Empty && SharedSV.SSSLev != "M"))
                {
                    MessageBox.Show(LangArEn == 0 ? "يجب تحديد العميل / المورد لهذه البضاعة قبل عرض الأصناف" : "You must specify the Customer/Supplier of these goods ", SharedV.SharedSV.ProdectNam,
                                      MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    txtCustNo.Focus();
                    return;
                }
                var cell = e.GridCell;
                // An empty Tag clears ItmMainParameter and loads nothing. A null Tag throws here,
                // and the catch only writes a log entry.
                if (string.IsNullOrEmpty(cell.Tag.ToString()))
                {
                    ItmMainParameter = string.Empty;
                    return;
                }
                // ItmMainParameter is set before FillItmesMain runs.
                ItmMainParameter = cell.Tag.ToString();
                FillItmesMain(cell, false);
                this.Refresh();
                superGridControl1.Refresh();

            }
            catch (Exception error)
            {
                SharedV.SharedSV.DebLog.writeLog("metroTilePanel_Cat_ItemClick:", error, true);
            }
        }
        private void buttonItem_AlarmLocalOrder_Click(object sender, EventArgs e)
        {

        }
        private void buttonX1_Click(object sender, EventArgs e)
        {
            dot[this.ControlNo] = true;
        }
        /// <summary>
        /// Forwards to the main delete handler with null arguments.
        /// </summary>
        private void Button_Delete_Click_1(object sender, EventArgs e)
        {
            Button_Delete_Click(null, null);
        }
        /// <summary>
        /// Forwards the toggle to the value-changed handler with null arguments, so both events
        /// take the same path.
        /// </summary>
        private void switchButtonItem_IsReturn_Toggled(object sender, EventArgs e)
        {
            switchButtonItem_IsReturn_ValueChanged(null, null);
        }
        private void switchButton_PointActiv_Toggled(object sender, EventArgs e)
        {
            switchButton_PointActiv_ValueChanged(null, null);
        }
        /// <summary>
        /// Switches between maximized and normal size. On restore the window is also centred on the
        /// screen.
        /// </summary>
        private void bunifuImageButton1_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
                CenterToScreen();
            }
            else
                this.WindowState = FormWindowState.Maximized;
        }
        /// <summary>
        /// Begins a sales return. A date range is asked for first, then an earlier sales invoice in
        /// that range is chosen and its header is loaded as the basis of the return. The date
        /// dialog always opens, but nothing more happens unless the invoice side index is 0 and the
        /// form is creating a new record.
        /// </summary>
        private void ButReturn_Click(object sender, EventArgs e)
        {
            Frm_Date frm_Date = new RalteRex.Frm_Date();
            if (frm_Date.ShowDialog() == DialogResult.OK)
            {
                if (CmbInvSide.SelectedIndex > 0 || State != FormState.New)
                {
                    return;
                }
                // Defines the search columns as a key with its Arabic heading, its English heading
                // and whether it is shown by default. They are then copied into the search form's
                // own dictionary type.
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("InvNo", new ColumnDictinary("رقم الفاتورة", "Invoice No", true, string.Empty));
                columns_Names_visible2.Add("CusVenNm", new ColumnDictinary("إسم العميل", "Customer Name", true, string.Empty));
                columns_Names_visible2.Add("SalsManNo", new ColumnDictinary("رقم البائع", "SalsMan No", false, string.Empty));
                columns_Names_visible2.Add("HDat", new ColumnDictinary("التاريخ الهجري", "Date Hijri", true, string.Empty));
                columns_Names_visible2.Add("GDat", new ColumnDictinary("التاريخ الميلادي", "Date Gregorian", true, string.Empty));
                columns_Names_visible2.Add("InvTot", new ColumnDictinary("إجمالي الفاتورة", "Invoice Total", false, string.Empty));
                columns_Names_visible2.Add("InvNet", new ColumnDictinary("صافي الفاتورة", "Invoice Net", true, string.Empty));
                columns_Names_visible2.Add("InvQty", new ColumnDictinary("إجمالي الكمية", "Quantity Total", true, string.Empty));
                columns_Names_visible2.Add("InvDisPrs", new ColumnDictinary("الخصم نسبة", "Discount Percentage", false, string.Empty));
                columns_Names_visible2.Add("InvDisVal", new ColumnDictinary("الخصم قيمة", "Discount value", true, string.Empty));
                columns_Names_visible2.Add("Remark", new ColumnDictinary("الملاحظات", "Note", true, string.Empty));


                SFrm_Search sFrm_Search = new SFrm_Search();
                // The chosen dates are passed as yyyy/MM/dd strings.
                sFrm_Search.Date_From = frm_Date.txtMFromDate.Value.ToString("yyyy/MM/dd");
                sFrm_Search.Date_To = frm_Date.txtMToDate.Value.ToString("yyyy/MM/dd");
                sFrm_Search.Tag = LangArEn;
                foreach (KeyValuePair<string, ColumnDictinary> item in columns_Names_visible2)
                {
                    sFrm_Search.columns_Names_visible.Add(item.Key, new SFrm_Search.SColumnDictinary(item.Value.AText, item.Value.EText, item.Value.IfDefault, string.Empty));
                }
                // The search type and the return invoice type are set in shared state before the
                // search dialog opens.
                SharedV.SharedSV.SFrmTyp = "T_InvSalReturnMain";
                SharedV.SharedSV.InvTypRt = 1;
                sFrm_Search.TopMost = true;
                sFrm_Search.ShowDialog();
                // Cancelling the search, or choosing nothing, ends the return here and leaves the
                // form unchanged.
                if (sFrm_Search.SerachNo == string.Empty)
                {
                    return;
                }
                OrgenalInv_no = sFrm_Search.Serach_No;
                T_INVHED originalInvoice = dbReturn.StockInvHead(1, sFrm_Search.Serach_No);
                if (originalInvoice != null && !string.IsNullOrEmpty(originalInvoice.InvNo))
                {
                    // The side-change handler is detached while the form is cleared and the
                    // original invoice is assigned. It is attached again right after, so the
                    // loaded invoice's side does not set off that handler.
                    CmbInvSide.SelectedIndexChanged -= CmbInvSide_SelectedIndexChanged;
                    State = FormState.Saved;
                    Clear();
                    DataThisRe = originalInvoice;
                    // The return takes the original invoice's price-includes-tax setting. The
                    // checkbox is enabled again after Clear.
                    ChkPriceInTax.Value = originalInvoice.PriceIncludTax.Value;
                    ChkPriceInTax.Enabled = true;
                    CmbInvSide.SelectedIndexChanged += CmbInvSide_SelectedIndexChanged;

                    // The account text boxes and their Tags are emptied before the cost-tax and
                    // discount checkbox handlers and the automatic account step run.
                    txtDebit5.Text = string.Empty; txtDebit5.Tag = string.Empty;
                    txtCredit5.Text = string.Empty; txtCredit5.Tag = string.Empty;
                    checkBox_CostGaidTax_CheckedChanged(sender, e);

                    txtDebit6.Text = string.Empty; txtDebit6.Tag = string.Empty;
                    txtCredit6.Text = string.Empty; txtCredit6.Tag = string.Empty;

                    txtCredit1.Text = string.Empty; txtCredit1.Tag = string.Empty;
                    txtDebit1.Text = string.Empty; txtDebit1.Tag = string.Empty;
                    txtCredit2.Text = string.Empty; txtCredit2.Tag = string.Empty;
                    txtDebit2.Text = string.Empty; txtDebit2.Tag = string.Empty;
                    txtCredit3.Text = string.Empty; txtCredit3.Tag = string.Empty;
                    txtDebit3.Text = string.Empty; txtDebit3.Tag = string.Empty;

                    checkBox_GaidDis_CheckedChanged(sender, e);
                    // The POS build and the regular build use different automatic account
                    // routines. After either one, GetInvTot recomputes the totals.
                    if (SharedV.SharedSV._IsPOS)
                    {
                        AutoGaidAcc_POS();
                    }
                    else
                    {
                        AutoGaidAcc();
                    }
                    GetInvTot();
                }
                // The reference box gets the chosen invoice number even when no header was found
                // for it.
                txtRef.Text = OrgenalInv_no;
            }
        }
        /// <summary>
        /// Enter saves and prints. F2 saves without printing. The payment type is chosen from the
        /// entered amounts: a credit amount above 0 selects credit, otherwise a network amount
        /// above 0 selects network, otherwise cash. Example: credit 0 and network 50 selects
        /// network. On Enter, credit is not ticked while instalments is selected. F2 ticks credit
        /// whatever the instalment setting.
        /// </summary>
        private void doubleInput_NetWorkLoc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (FlxInv.Rows.Count > 0)
                {
                    if (doubleInput_CreditLoc.Value > 0)
                    {
                        if (!RB_instilments.Checked)
                        {
                            checkBox_Credit.Checked = true;
                        }
                    }
                    else if (doubleInput_NetWorkLoc.Value > 0)
                        checkBox_NetWork.Checked = true;
                    else
                        checkBox_Chash.Checked = true;
                    // P_isPrintSts must be set before Button_Save_Click, which is called with null
                    // arguments.
                    P_isPrintSts = true;
                    Button_Save_Click(null, null);
                }
                else
                {
                    MessageBox.Show("لايوجد بيانات لحفظها");
                }
                return;
            }
            // F2 With Out Priint
            else if (e.KeyCode == Keys.F2)
            {
                if (FlxInv.Rows.Count > 0)
                {
                    if (doubleInput_CreditLoc.Value > 0)
                    {
                        checkBox_Credit.Checked = true;
                    }
                    else if (doubleInput_NetWorkLoc.Value > 0)
                        checkBox_NetWork.Checked = true;
                    else
                        checkBox_Chash.Checked = true;
                    P_isPrintSts = false;
                    Button_Save_Click(null, null);
                }
                else
                {
                    MessageBox.Show("لايوجد بيانات لحفظها");
                }
            }
        }
        private void doubleInput_NetWorkLoc_ValueChanged(object sender, EventArgs e)
        {

        }

        private void INFrm_SalePoint_MinimumSizeChanged(object sender, EventArgs e)
        {
            Program.min(1);
        }

        /// <summary>
        /// Enter in the credit amount moves focus to the next control by sending a Tab key.
        /// </summary>
        private void doubleInput_CreditLoc_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
            return;
        }

        /// <summary>
        /// A customer number locks the name, phone, address and mobile fields, and fills the mobile
        /// number and the customer tax number from the account. Clearing the number unlocks those
        /// fields and empties the mobile number.
        /// </summary>
        private void txtCustNo_TextChanged(object sender, EventArgs e)
        {

            if (txtCustNo.Text != "")
            {
                txtCustName.ReadOnly = true;
                txtTele.ReadOnly = true;
                txtAddress.ReadOnly = true;
                text_Mobile.ReadOnly = true;
                try
                {
                    // Any lookup failure, including an unknown account number, is swallowed and
                    // empties the mobile and tax values.
                    T_AccDef account = db.StockAccDefsByAcNO(txtCustNo.Text);
                    text_Mobile.Text = account.Mobile;
                    // A missing tax number is stored as an empty string rather than null.
                    if (account.TaxNo == null)
                    {
                        p_TaxVan_Customer = "";
                    }
                    else
                    {
                        p_TaxVan_Customer = Convert.ToString(account.TaxNo);
                    }


                }
                catch (Exception) { text_Mobile.Text = p_TaxVan_Customer = ""; }
            }
            else
            {
                txtCustName.ReadOnly = false;
                txtTele.ReadOnly = false;
                txtAddress.ReadOnly = false;
                text_Mobile.Text = "";
                text_Mobile.ReadOnly = false;
            }



        }

        /// <summary>
        /// Adds an item chosen by search. Setting 93 in the system settings chooses the newer item
        /// search dialog over the generic one. Both paths add the line by putting the item's first
        /// barcode into the barcode box and running its Leave handler. From_DGV is 1 while this
        /// runs and is reset to 0 at the end.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            From_DGV = 1;
            if (SharedV.SharedSV.TString.ChkStatShow(SharedV.SharedSV.Settings_Sys.Seting, 93))
            {
                SFrm_Search_Items_New sFrm_Search_Items = new SFrm_Search_Items_New();
                sFrm_Search_Items.TopMost = true;
                if (sFrm_Search_Items.ShowDialog() == DialogResult.OK)
                {
                    if (sFrm_Search_Items.P_Itm_No != "")
                    {
                        this.listItems = new List<T_Item>();
                        try
                        {
                            // A failed fetch leaves the list empty.
                            this.listItems = this.db.FillItem_2(sFrm_Search_Items.P_Itm_No).ToList();
                        }
                        catch (Exception)
                        {
                        }
                        // When no fetched item matches the chosen number, the new empty T_Item
                        // supplies the barcode, so the barcode box gets that object's default
                        // BarCod1.
                        T_Item t_Itm = new T_Item();
                        for (int index = 0; index < this.listItems.Count; index++)
                        {
                            if (this.listItems[index].Itm_No == sFrm_Search_Items.P_Itm_No)
                            {
                                t_Itm = this.listItems[index];
                                break;
                            }
                        }
                        this.textBox_Barcode.Text = t_Itm.BarCod1;
                        this.textBox_Barcode_Leave(null, null);
                    }
                    // Applies the price-includes-tax setting to the last grid row. This step is
                    // skipped when the newer dialog is not closed with OK.
                    this.chkPriceIncludeTax_ValueChanged(FlxInv.Rows.Count - 1);
                }
              
            }
            else
            {
                // Uses the same column-dictionary format as the return search, with the T_Items
                // search type.
                columns_Names_visible.Clear();
                columns_Names_visible.Add("Itm_No", new ColumnDictinary("رقم الصنف", "Item No", true, ""));
                columns_Names_visible.Add("Arb_Des", new ColumnDictinary("الاسم عربي", "Arabic Name", true, ""));
                columns_Names_visible.Add("Eng_Des", new ColumnDictinary("الاسم الانجليزي", "English Name", false, ""));
                columns_Names_visible.Add("StartCost", new ColumnDictinary("التكلفةالافتتاحية", "Start Cost", false, ""));
                columns_Names_visible.Add("AvrageCost", new ColumnDictinary("متوسط التكلفة", "Average Cost", false, ""));
                columns_Names_visible.Add("LastCost", new ColumnDictinary("آخر تكلفة", "Last Cost", false, ""));
                columns_Names_visible.Add("Arb_Des_Cat", new ColumnDictinary("الاسم العربي لمجموعة الصنف", "CATEGORY Arabic Name", false, ""));
                columns_Names_visible.Add("Eng_Des_Cat", new ColumnDictinary("الاسم الانجليزي لمجموعة الصنف", "CATEGORY English Name", false, ""));
                columns_Names_visible.Add("BarCod1", new ColumnDictinary("رقم الباركود 1", "Barcode No 1", false, string.Empty));
                columns_Names_visible.Add("BarCod2", new ColumnDictinary("رقم الباركود 2", "Barcode No 2", false, string.Empty));
                columns_Names_visible.Add("BarCod3", new ColumnDictinary("رقم الباركود 3", "Barcode No 3", false, string.Empty));
                columns_Names_visible.Add("BarCod4", new ColumnDictinary("رقم الباركود 4", "Barcode No 4", false, string.Empty));
                SFrm_Search sFrm_Search = new SFrm_Search();
                sFrm_Search.Tag = LangArEn;
                foreach (KeyValuePair<string, ColumnDictinary> item in columns_Names_visible)
                {
                    sFrm_Search.columns_Names_visible.Add(item.Key, new SFrm_Search.SColumnDictinary(item.Value.AText, item.Value.EText, item.Value.IfDefault, ""));
                }
                SharedV.SharedSV.SFrmTyp = "T_Items";
                sFrm_Search.TopMost = true;
                sFrm_Search.ShowDialog();
                if (sFrm_Search.SerachNo != "")
                {
                    this.listItems = new List<T_Item>();
                    try
                    {
                        this.listItems = this.db.FillItem_2(sFrm_Search.Serach_No).ToList();
                    }
                    catch (Exception)
                    {
                    }
                    T_Item t_Itm = new T_Item();
                    for (int index = 0; index < this.listItems.Count; index++)
                    {
                        if (this.listItems[index].Itm_No == sFrm_Search.Serach_No)
                        {
                            t_Itm = this.listItems[index];
                            break;
                        }
                    }
                    this.textBox_Barcode.Text = t_Itm.BarCod1;
                    this.textBox_Barcode_Leave(null, null);
                }
                // On this path the tax step runs even when the search was cancelled.
                this.chkPriceIncludeTax_ValueChanged(FlxInv.Rows.Count - 1);
            }
            From_DGV = 0;
        }

        /// <summary>
        /// Shows a balloon tooltip with the category name of the item in the clicked row. The item
        /// number is passed as a query parameter, and a null number is sent as an empty string.
        /// </summary>
        private void FlxInv_CellButtonClick(object sender, RowColEventArgs e)
        {
            P_Itm_No = Convert.ToString(FlxInv.GetData(e.Row, 1));
            SqlConnection connection = new SqlConnection(db.Connection.ConnectionString + SharedV.SharedSV.pscomp);
            SqlDataAdapter adapter = new SqlDataAdapter("select c.Arb_Des from T_CATEGORY c where c.CAT_No in (select t.ItmCat from T_Items t where t.Itm_No=@ItmNo)", connection);
            adapter.SelectCommand.Parameters.AddWithValue("@ItmNo", P_Itm_No ?? string.Empty);
            DataTable table = new DataTable();
            if (connection.State == ConnectionState.Open)
                connection.Close();
            try
            {
                connection.Open();
                adapter.Fill(table);
                toolTip1.IsBalloon = true;
                // Tooltip timings are in milliseconds: shown for 3 seconds, after a 1 second
                // hover, with half a second before it shows again.
                toolTip1.AutoPopDelay = 3000;
                toolTip1.InitialDelay = 1000;
                toolTip1.ReshowDelay = 500;
                // Shows the Arabic name of the item's category. When there is no category row,
                // Rows[0] throws, and the catch closes the connection without any message.
                toolTip1.SetToolTip(FlxInv, "التصنيف: " + table.Rows[0][0].ToString());
                connection.Close();
                adapter.Dispose();
            }
            catch (Exception)
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Caps the discount percentage at the user's MaxDiscountSals permission. A permission of 0
        /// or less means no cap. Example: with a cap of 10, entering 15 shows the message and
        /// resets the value to 10. If that reset raises this handler again, 10 is not above 10, so
        /// no second message appears.
        /// </summary>
        private void txtDiscountP_ValueChanged(object sender, EventArgs e)
        {
            if (permission.MaxDiscountSals.Value > 0 && txtDiscountP.Value > permission.MaxDiscountSals.Value)
            {
                MessageBox.Show(LangArEn == 0 ? "لقد تجاوزت نسبة الخصم المسموحة لك .. يرجى تعديل نسبة الخصم والمحاولة مرة اخرى " : "Error in Discount % .. check it and try again", SharedV.SharedSV.ProdectNam,
                                  MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtDiscountP.Focus();
                txtDiscountP.Value = permission.MaxDiscountSals.Value;
            }
        }

        private void buttonX3_Click(object sender, EventArgs e)
        {
            panel_Table.Visible = false;
        }

        private void Button_SrchWaiter_Click_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the fast-items form as a modal dialog that stays on top.
        /// </summary>
        private void Btn_Item_Click(object sender, EventArgs e)
        {
            FRM_FastItems frm_FastItems = new FRM_FastItems();
            frm_FastItems.TopMost = true;
            frm_FastItems.ShowDialog();
        }

        /// <summary>
        /// Closing the driver panel sets the outside switch to on.
        /// </summary>
        private void buttonX2_Click_1(object sender, EventArgs e)
        {
            this.panel_Driver.Visible = false;
            this.switch_OutSide.Value = true;
        }

        /// <summary>
        /// The bank commission credit box is editable only while bank commission posting is ticked.
        /// </summary>
        private void checkBox_GaidBankComm_CheckedChanged_1(object sender, EventArgs e)
        {
            txtCredit7.Enabled = checkBox_GaidBankComm.Checked;
        }
        #endregion

    }
}
