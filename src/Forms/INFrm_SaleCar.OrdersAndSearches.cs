/*
 * Implements the sale-car form's account-balance hover pop-ups, its guard against closing while
 * held invoices remain, clearing of the five held order slots, and three search dialogs that load
 * a return invoice or copy purchase or goods-receipt lines into the form. The five slots each pair
 * a header field (data_this_ORDER1 to data_this_ORDER5) with an ORDER_ACC entry keyed "ORDER_1" to
 * "ORDER_5" and a grid, and the closing check and the delete buttons work on those same fields.
 * The search handlers first fill columns_Names_visible2, copy it into a new SFrm_Search, and set
 * shared SharedSV values before the modal dialog opens; the purchase and goods handlers put the
 * shared InvTyp back afterwards.
 */
using C1.Win.C1FlexGrid;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    public partial class INFrm_SaleCar : Form
    {
        /// <summary>
        /// Shows the balance of the account whose key is held in txtDebit1.Tag. GetBalance receives
        /// the Tag text, and its result goes into the bottom balance box with default ToString
        /// formatting before the panel is made visible. If the Tag is an empty string nothing is
        /// shown and nothing is hidden, so the panel keeps whatever state it had.
        /// </summary>
        private void txtDebit1_MouseHover(object sender, EventArgs e)
        {
            try
            {
                // A null Tag makes ToString throw here, and so does any failure in GetBalance;
                // both cases end in the catch block instead of leaving the pop-up half filled.
                if (!string.IsNullOrEmpty(this.txtDebit1.Tag.ToString()))
                {
                    this.textBox_AccBalanceBottom.Text = this.GetBalance(this.txtDebit1.Tag.ToString()).ToString();
                    this.panelBalanceBottom.Visible = true;
                    return;
                }
            }
            catch
            {
                // On any failure the handler reuses the customer-number MouseLeave handler,
                // passing this control's own sender and event args.
                this.txtCustNo_MouseLeave(sender, e);
            }
        }
        /// <summary>
        /// Same flow as the first debit box, but the account key is read from txtDebit2.Tag; all
        /// six debit and credit boxes share the one bottom balance box and panel.
        /// </summary>
        private void txtDebit2_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtDebit2.Tag.ToString()))
                {
                    this.textBox_AccBalanceBottom.Text = this.GetBalance(this.txtDebit2.Tag.ToString()).ToString();
                    this.panelBalanceBottom.Visible = true;
                    return;
                }
            }
            catch
            {
                this.txtCustNo_MouseLeave(sender, e);
            }
        }
        /// <summary>
        /// Same flow for the third debit box, reading its account key from txtDebit3.Tag.
        /// </summary>
        private void txtDebit3_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtDebit3.Tag.ToString()))
                {
                    this.textBox_AccBalanceBottom.Text = this.GetBalance(this.txtDebit3.Tag.ToString()).ToString();
                    this.panelBalanceBottom.Visible = true;
                    return;
                }
            }
            catch
            {
                this.txtCustNo_MouseLeave(sender, e);
            }
        }
        /// <summary>
        /// Credit-side counterpart of the debit hovers, reading the account key from
        /// txtCredit1.Tag.
        /// </summary>
        private void txtCredit1_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtCredit1.Tag.ToString()))
                {
                    this.textBox_AccBalanceBottom.Text = this.GetBalance(this.txtCredit1.Tag.ToString()).ToString();
                    this.panelBalanceBottom.Visible = true;
                    return;
                }
            }
            catch
            {
                this.txtCustNo_MouseLeave(sender, e);
            }
        }
        /// <summary>
        /// Same flow for the second credit box, reading its account key from txtCredit2.Tag.
        /// </summary>
        private void txtCredit2_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtCredit2.Tag.ToString()))
                {
                    this.textBox_AccBalanceBottom.Text = this.GetBalance(this.txtCredit2.Tag.ToString()).ToString();
                    this.panelBalanceBottom.Visible = true;
                    return;
                }
            }
            catch
            {
                this.txtCustNo_MouseLeave(sender, e);
            }
        }
        /// <summary>
        /// Same flow for the third credit box, reading its account key from txtCredit3.Tag.
        /// </summary>
        private void txtCredit3_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtCredit3.Tag.ToString()))
                {
                    this.textBox_AccBalanceBottom.Text = this.GetBalance(this.txtCredit3.Tag.ToString()).ToString();
                    this.panelBalanceBottom.Visible = true;
                    return;
                }
            }
            catch
            {
                this.txtCustNo_MouseLeave(sender, e);
            }
        }

        /// <summary>
        /// Decides whether the form may close while any of the five held order slots has an invoice
        /// number. The result of ChkStatShow with code 17 picks the mode: when it is false the user
        /// is asked once for each held slot, and when it is true closing is refused outright.
        /// </summary>
        private void INFrm_Sale_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When this returns false the prompting branch runs, and a No answer to any slot's
            // question cancels the close.
            if (!SharedV.SharedSV.TString.ChkStatShow(SharedV.SharedSV.UserPassQty, 17))
            {
                // انهاء الفواتير المعلقة  
                try
                {
                    // Each slot is checked in its own try block, so a null header or any other
                    // exception only skips that slot and the remaining slots are still checked.
                    if (!string.IsNullOrEmpty(this.data_this_ORDER1.InvNo))
                    {
                        // There is no early return in this branch, so with three held slots the
                        // same question appears three times. Once any answer is No, e.Cancel stays
                        // true, because a later Yes never sets it back to false.
                        if (MessageBox.Show(((this.LangArEn == 0) ? " تنبيه .. توجد هناك فواتير معلقّة لم يتم حفظها ..! هل انت متأكد من اغلاق الشاشة" : "Alert .. There are outstanding unsaved invoices .. Are you sure the screen is closed"), SharedV.SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
                catch { }
                try
                {
                    if (!string.IsNullOrEmpty(this.data_this_ORDER2.InvNo))
                    {
                        if (MessageBox.Show(((this.LangArEn == 0) ? " تنبيه .. توجد هناك فواتير معلقّة لم يتم حفظها ..! هل انت متأكد من اغلاق الشاشة" : "Alert .. There are outstanding unsaved invoices .. Are you sure the screen is closed"), SharedV.SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
                catch { }
                try
                {
                    if (!string.IsNullOrEmpty(this.data_this_ORDER3.InvNo))
                    {
                        if (MessageBox.Show(((this.LangArEn == 0) ? " تنبيه .. توجد هناك فواتير معلقّة لم يتم حفظها ..! هل انت متأكد من اغلاق الشاشة" : "Alert .. There are outstanding unsaved invoices .. Are you sure the screen is closed"), SharedV.SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
                catch { }
                try
                {
                    if (!string.IsNullOrEmpty(this.data_this_ORDER4.InvNo))
                    {
                        if (MessageBox.Show(((this.LangArEn == 0) ? " تنبيه .. توجد هناك فواتير معلقّة لم يتم حفظها ..! هل انت متأكد من اغلاق الشاشة" : "Alert .. There are outstanding unsaved invoices .. Are you sure the screen is closed"), SharedV.SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
                catch { }
                try
                {
                    if (!string.IsNullOrEmpty(this.data_this_ORDER5.InvNo))
                    {
                        // The fifth slot is the last prompt. If every answer was Yes, e.Cancel is
                        // left as the caller passed it and the form closes.
                        if (MessageBox.Show(((this.LangArEn == 0) ? " تنبيه .. توجد هناك فواتير معلقّة لم يتم حفظها ..! هل انت متأكد من اغلاق الشاشة" : "Alert .. There are outstanding unsaved invoices .. Are you sure the screen is closed"), SharedV.SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
                catch { }

            }
            else
            {
                // Strict mode: the first slot found with an invoice number shows a stop message,
                // cancels the close and returns, so the user sees at most one message. For
                // example, if slots 2 and 4 are held, only slot 2 is reported.
                try
                {
                    if (!string.IsNullOrEmpty(this.data_this_ORDER1.InvNo))
                    {
                        MessageBox.Show(((this.LangArEn == 0) ? " لا يمكن اغلاق النافذة .. يرجى التأكد من انهاء الفواتير المعلقة" : "Can not close window .. Please make sure to end pending invoices"), SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand); e.Cancel = true;
                        return;
                    }
                }
                catch { }
                try
                {
                    if (!string.IsNullOrEmpty(this.data_this_ORDER2.InvNo))
                    {
                        MessageBox.Show(((this.LangArEn == 0) ? " لا يمكن اغلاق النافذة .. يرجى التأكد من انهاء الفواتير المعلقة" : "Can not close window .. Please make sure to end pending invoices"), SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand); e.Cancel = true;
                        return;
                    }
                }
                catch { }
                try
                {
                    if (!string.IsNullOrEmpty(this.data_this_ORDER3.InvNo))
                    {
                        MessageBox.Show(((this.LangArEn == 0) ? " لا يمكن اغلاق النافذة .. يرجى التأكد من انهاء الفواتير المعلقة" : "Can not close window .. Please make sure to end pending invoices"), SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand); e.Cancel = true;
                        return;
                    }
                }
                catch { }
                try
                {
                    if (!string.IsNullOrEmpty(this.data_this_ORDER4.InvNo))
                    {
                        MessageBox.Show(((this.LangArEn == 0) ? " لا يمكن اغلاق النافذة .. يرجى التأكد من انهاء الفواتير المعلقة" : "Can not close window .. Please make sure to end pending invoices"), SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand); e.Cancel = true;
                        return;
                    }
                }
                catch { }
                try
                {
                    // This is the last slot, so the check stops here on its own and no return is
                    // needed after cancelling.
                    if (!string.IsNullOrEmpty(this.data_this_ORDER5.InvNo))
                    {
                        MessageBox.Show(((this.LangArEn == 0) ? " لا يمكن اغلاق النافذة .. يرجى التأكد من انهاء الفواتير المعلقة" : "Can not close window .. Please make sure to end pending invoices"), SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand); e.Cancel = true;
                    }
                }
                catch { }

            }
        }
        /// <summary>
        /// Clears held order slot 1 without saving anything: the header field gets a new T_INVHED,
        /// the slot's account texts and tags are blanked, and its grid is emptied. Because the
        /// closing check reads InvNo from this same field, it now sees the new header instead of
        /// the held invoice.
        /// </summary>
        private void buttonItem_Order1_Del_Click(object sender, EventArgs e)
        {
            try
            {
                // مسح فاتورة مؤقتاً
                this.data_this_ORDER1 = new T_INVHED();
                // The cleared pairs are numbers 1, 2, 3, 5 and 6 on both the debit (_D) and credit
                // (_C) sides, plus 7 on the credit side only. Each Txt value is blanked together
                // with its matching Tag.
                this.ORDER_ACC["ORDER_1"].ATxt1_D = "";
                this.ORDER_ACC["ORDER_1"].ATag1_D = "";
                this.ORDER_ACC["ORDER_1"].ATxt1_C = "";
                this.ORDER_ACC["ORDER_1"].ATag1_C = "";
                this.ORDER_ACC["ORDER_1"].ATxt2_D = "";
                this.ORDER_ACC["ORDER_1"].ATag2_D = "";
                this.ORDER_ACC["ORDER_1"].ATxt2_C = "";
                this.ORDER_ACC["ORDER_1"].ATag2_C = "";
                this.ORDER_ACC["ORDER_1"].ATxt3_D = "";
                this.ORDER_ACC["ORDER_1"].ATag3_D = "";
                this.ORDER_ACC["ORDER_1"].ATxt3_C = "";
                this.ORDER_ACC["ORDER_1"].ATag3_C = "";
                this.ORDER_ACC["ORDER_1"].ATxt5_D = "";
                this.ORDER_ACC["ORDER_1"].ATag5_D = "";
                this.ORDER_ACC["ORDER_1"].ATxt5_C = "";
                this.ORDER_ACC["ORDER_1"].ATag5_C = "";
                this.ORDER_ACC["ORDER_1"].ATxt6_D = "";
                this.ORDER_ACC["ORDER_1"].ATag6_D = "";
                this.ORDER_ACC["ORDER_1"].ATxt6_C = "";
                this.ORDER_ACC["ORDER_1"].ATag6_C = "";
                this.ORDER_ACC["ORDER_1"].ATxt7_C = "";
                this.ORDER_ACC["ORDER_1"].ATag7_C = "";
                // Setting Rows.Count to zero removes every row of the slot's grid, including any
                // fixed rows.
                this.GraidORDER1.Rows.Count = 0;
                // The save-order VisibleChanged handler is called directly, passing this click's
                // sender and args, after the slot has been emptied.
                this.buttonItem_SaveOrder_VisibleChanged(sender, e);
            }
            catch (Exception ex)
            {
                // If a step above throws, the header has already been replaced but later fields
                // may still hold old values. The error is logged and its message shown, and the
                // slot is not restored.
                SharedSV.DebLog.writeLog("buttonItem_Order1_Del_Click:", ex, true);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Same clearing steps as slot 1, applied to data_this_ORDER2, ORDER_ACC["ORDER_2"] and
        /// GraidORDER2.
        /// </summary>
        private void buttonItem_Order2_Del_Click(object sender, EventArgs e)
        {
            try
            {
                // مسح فاتورة مؤقتاً
                this.data_this_ORDER2 = new T_INVHED();
                this.ORDER_ACC["ORDER_2"].ATxt1_D = "";
                this.ORDER_ACC["ORDER_2"].ATag1_D = "";
                this.ORDER_ACC["ORDER_2"].ATxt1_C = "";
                this.ORDER_ACC["ORDER_2"].ATag1_C = "";
                this.ORDER_ACC["ORDER_2"].ATxt2_D = "";
                this.ORDER_ACC["ORDER_2"].ATag2_D = "";
                this.ORDER_ACC["ORDER_2"].ATxt2_C = "";
                this.ORDER_ACC["ORDER_2"].ATag2_C = "";
                this.ORDER_ACC["ORDER_2"].ATxt3_D = "";
                this.ORDER_ACC["ORDER_2"].ATag3_D = "";
                this.ORDER_ACC["ORDER_2"].ATxt3_C = "";
                this.ORDER_ACC["ORDER_2"].ATag3_C = "";
                this.ORDER_ACC["ORDER_2"].ATxt5_D = "";
                this.ORDER_ACC["ORDER_2"].ATag5_D = "";
                this.ORDER_ACC["ORDER_2"].ATxt5_C = "";
                this.ORDER_ACC["ORDER_2"].ATag5_C = "";
                this.ORDER_ACC["ORDER_2"].ATxt6_D = "";
                this.ORDER_ACC["ORDER_2"].ATag6_D = "";
                this.ORDER_ACC["ORDER_2"].ATxt6_C = "";
                this.ORDER_ACC["ORDER_2"].ATag6_C = "";
                this.ORDER_ACC["ORDER_2"].ATxt7_C = "";
                this.ORDER_ACC["ORDER_2"].ATag7_C = "";
                this.GraidORDER2.Rows.Count = 0;
                this.buttonItem_SaveOrder_VisibleChanged(sender, e);
            }
            catch (Exception ex)
            {
                SharedSV.DebLog.writeLog("buttonItem_Order2_Del_Click:", ex, true);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Same clearing steps for slot 3, using data_this_ORDER3, ORDER_ACC["ORDER_3"] and
        /// GraidORDER3.
        /// </summary>
        private void buttonItem_Order3_Del_Click(object sender, EventArgs e)
        {
            try
            {
                // مسح فاتورة مؤقتاً
                this.data_this_ORDER3 = new T_INVHED();
                this.ORDER_ACC["ORDER_3"].ATxt1_D = "";
                this.ORDER_ACC["ORDER_3"].ATag1_D = "";
                this.ORDER_ACC["ORDER_3"].ATxt1_C = "";
                this.ORDER_ACC["ORDER_3"].ATag1_C = "";
                this.ORDER_ACC["ORDER_3"].ATxt2_D = "";
                this.ORDER_ACC["ORDER_3"].ATag2_D = "";
                this.ORDER_ACC["ORDER_3"].ATxt2_C = "";
                this.ORDER_ACC["ORDER_3"].ATag2_C = "";
                this.ORDER_ACC["ORDER_3"].ATxt3_D = "";
                this.ORDER_ACC["ORDER_3"].ATag3_D = "";
                this.ORDER_ACC["ORDER_3"].ATxt3_C = "";
                this.ORDER_ACC["ORDER_3"].ATag3_C = "";
                this.ORDER_ACC["ORDER_3"].ATxt5_D = "";
                this.ORDER_ACC["ORDER_3"].ATag5_D = "";
                this.ORDER_ACC["ORDER_3"].ATxt5_C = "";
                this.ORDER_ACC["ORDER_3"].ATag5_C = "";
                this.ORDER_ACC["ORDER_3"].ATxt6_D = "";
                this.ORDER_ACC["ORDER_3"].ATag6_D = "";
                this.ORDER_ACC["ORDER_3"].ATxt6_C = "";
                this.ORDER_ACC["ORDER_3"].ATag6_C = "";
                this.ORDER_ACC["ORDER_3"].ATxt7_C = "";
                this.ORDER_ACC["ORDER_3"].ATag7_C = "";
                this.GraidORDER3.Rows.Count = 0;
                this.buttonItem_SaveOrder_VisibleChanged(sender, e);
            }
            catch (Exception ex)
            {
                SharedSV.DebLog.writeLog("buttonItem_Order3_Del_Click:", ex, true);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Same clearing steps for slot 4, using data_this_ORDER4, ORDER_ACC["ORDER_4"] and
        /// GraidORDER4.
        /// </summary>
        private void buttonItem_Order4_Del_Click(object sender, EventArgs e)
        {
            try
            {
                // مسح فاتورة مؤقتاً
                this.data_this_ORDER4 = new T_INVHED();
                this.ORDER_ACC["ORDER_4"].ATxt1_D = "";
                this.ORDER_ACC["ORDER_4"].ATag1_D = "";
                this.ORDER_ACC["ORDER_4"].ATxt1_C = "";
                this.ORDER_ACC["ORDER_4"].ATag1_C = "";
                this.ORDER_ACC["ORDER_4"].ATxt2_D = "";
                this.ORDER_ACC["ORDER_4"].ATag2_D = "";
                this.ORDER_ACC["ORDER_4"].ATxt2_C = "";
                this.ORDER_ACC["ORDER_4"].ATag2_C = "";
                this.ORDER_ACC["ORDER_4"].ATxt3_D = "";
                this.ORDER_ACC["ORDER_4"].ATag3_D = "";
                this.ORDER_ACC["ORDER_4"].ATxt3_C = "";
                this.ORDER_ACC["ORDER_4"].ATag3_C = "";
                this.ORDER_ACC["ORDER_4"].ATxt5_D = "";
                this.ORDER_ACC["ORDER_4"].ATag5_D = "";
                this.ORDER_ACC["ORDER_4"].ATxt5_C = "";
                this.ORDER_ACC["ORDER_4"].ATag5_C = "";
                this.ORDER_ACC["ORDER_4"].ATxt6_D = "";
                this.ORDER_ACC["ORDER_4"].ATag6_D = "";
                this.ORDER_ACC["ORDER_4"].ATxt6_C = "";
                this.ORDER_ACC["ORDER_4"].ATag6_C = "";
                this.ORDER_ACC["ORDER_4"].ATxt7_C = "";
                this.ORDER_ACC["ORDER_4"].ATag7_C = "";
                this.GraidORDER4.Rows.Count = 0;
                this.buttonItem_SaveOrder_VisibleChanged(sender, e);
            }
            catch (Exception ex)
            {
                SharedSV.DebLog.writeLog("buttonItem_Order4_Del_Click:", ex, true);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Same clearing steps for slot 5, using data_this_ORDER5, ORDER_ACC["ORDER_5"] and
        /// GraidORDER5.
        /// </summary>
        private void buttonItem_Order5_Del_Click(object sender, EventArgs e)
        {
            try
            {
                // مسح فاتورة مؤقتاً
                this.data_this_ORDER5 = new T_INVHED();
                this.ORDER_ACC["ORDER_5"].ATxt1_D = "";
                this.ORDER_ACC["ORDER_5"].ATag1_D = "";
                this.ORDER_ACC["ORDER_5"].ATxt1_C = "";
                this.ORDER_ACC["ORDER_5"].ATag1_C = "";
                this.ORDER_ACC["ORDER_5"].ATxt2_D = "";
                this.ORDER_ACC["ORDER_5"].ATag2_D = "";
                this.ORDER_ACC["ORDER_5"].ATxt2_C = "";
                this.ORDER_ACC["ORDER_5"].ATag2_C = "";
                this.ORDER_ACC["ORDER_5"].ATxt3_D = "";
                this.ORDER_ACC["ORDER_5"].ATag3_D = "";
                this.ORDER_ACC["ORDER_5"].ATxt3_C = "";
                this.ORDER_ACC["ORDER_5"].ATag3_C = "";
                this.ORDER_ACC["ORDER_5"].ATxt5_D = "";
                this.ORDER_ACC["ORDER_5"].ATag5_D = "";
                this.ORDER_ACC["ORDER_5"].ATxt5_C = "";
                this.ORDER_ACC["ORDER_5"].ATag5_C = "";
                this.ORDER_ACC["ORDER_5"].ATxt6_D = "";
                this.ORDER_ACC["ORDER_5"].ATag6_D = "";
                this.ORDER_ACC["ORDER_5"].ATxt6_C = "";
                this.ORDER_ACC["ORDER_5"].ATag6_C = "";
                this.ORDER_ACC["ORDER_5"].ATxt7_C = "";
                this.ORDER_ACC["ORDER_5"].ATag7_C = "";
                this.GraidORDER5.Rows.Count = 0;
                this.buttonItem_SaveOrder_VisibleChanged(sender, e);
            }
            catch (Exception ex)
            {
                SharedSV.DebLog.writeLog("buttonItem_Order5_Del_Click:", ex, true);
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Lets the user choose a return type and a saved return invoice, then loads that invoice
        /// into the form through DataThisRe and builds its accounting entry. It runs only when the
        /// side combo is at index 0 or has no selection, and only when the form is in the New
        /// state.
        /// </summary>
        private void ButReturnShow_Click(object sender, EventArgs e)
        {
            // Any side other than index 0 leaves the handler before OfferPrice is touched.
            if (CmbInvSide.SelectedIndex > 0)
            {
                return;
            }
            // OfferPrice is reset before the state check, so a form that is not in the New state
            // still ends with OfferPrice false.
            OfferPrice = false;
            if (State != FormState.New)
            {
                return;
            }
            var ff = new FrmShowPriceOption();
            ff.Tag = LangArEn;
            ff.TopMost = true;
            ff.ShowDialog();
            // Unless the option dialog reports vSts_Op as true, nothing else happens.
            if (ff.vSts_Op != true)
            {
                return;
            }
            else
            {
                // A vSize_ of 0 selects return type 7 and 1 selects type 8. Any other value leaves
                // SharedSV.InvTypRt as it was, and the later query uses that older value.
                if (ff.vSize_ == 0) SharedSV.InvTypRt = 7; // مرتجع من العملاء
                else if (ff.vSize_ == 1) SharedSV.InvTypRt = 8; // مرتجع الى الموردين
            }
            // The list is cleared first because each Add below uses a fixed key; adding it to a
            // list that still held the previous search's columns would duplicate keys.
            this.columns_Names_visible2.Clear();
            this.columns_Names_visible2.Add("InvNo", new ColumnDictinary("رقم الفاتورة", "Invoice No", true, ""));
            this.columns_Names_visible2.Add("CusVenNm", new ColumnDictinary("إسم العميل", "Customer Name", true, ""));
            this.columns_Names_visible2.Add("SalsManNo", new ColumnDictinary("رقم البائع", "SalsMan No", false, ""));
            this.columns_Names_visible2.Add("HDat", new ColumnDictinary("التاريخ الهجري", "Date Hijri", true, ""));
            this.columns_Names_visible2.Add("GDat", new ColumnDictinary("التاريخ الميلادي", "Date Gregorian", true, ""));
            this.columns_Names_visible2.Add("InvTot", new ColumnDictinary("إجمالي الفاتورة", "Invoice Total", false, ""));
            this.columns_Names_visible2.Add("InvNet", new ColumnDictinary("صافي الفاتورة", "Invoice Net", true, ""));
            this.columns_Names_visible2.Add("InvQty", new ColumnDictinary("إجمالي الكمية", "Quantity Total", true, ""));
            this.columns_Names_visible2.Add("InvDisPrs", new ColumnDictinary("الخصم نسبة", "Discount Percentage", false, ""));
            this.columns_Names_visible2.Add("InvDisVal", new ColumnDictinary("الخصم قيمة", "Discount value", true, ""));
            this.columns_Names_visible2.Add("Remark", new ColumnDictinary("الملاحظات", "Note", true, ""));
            SFrm_Search SFORM = new SFrm_Search();
            SFORM.Tag = this.LangArEn;
            foreach (KeyValuePair<string, ColumnDictinary> r in columns_Names_visible2)
            {
                // Each column is copied into the search form's own column list with the Arabic
                // text, the English text and the IfDefault flag. The fourth argument is always
                // passed as an empty string.
                SFORM.columns_Names_visible.Add(r.Key, new SFrm_Search.SColumnDictinary(r.Value.AText, r.Value.EText, r.Value.IfDefault, ""));
            }
            // SFrmTyp is set just before the search dialog opens.
            SharedV.SharedSV.SFrmTyp = "T_InvSalReturn";
            SFORM.TopMost = true;
            SFORM.ShowDialog();
            // An empty search number means the dialog returned no choice, and the form is left
            // untouched.
            if (SFORM.SerachNo != "")
            {
                try
                {
                    // Uses the return type chosen above. A null header, or one with an empty
                    // InvNo, skips the loading steps but still reaches the OfferPrice and
                    // dbInstanceReturn resets below.
                    var returnHead = dbReturn.StockInvHead(SharedV.SharedSV.InvTypRt, SFORM.Serach_No);
                    if (returnHead != null && !string.IsNullOrEmpty(returnHead.InvNo))
                    {
                        // The combo's SelectedIndexChanged handler is detached while the form is
                        // cleared and refilled, so any index change made during those steps does
                        // not run it. It is attached again right after DataThisRe is set.
                        CmbInvSide.SelectedIndexChanged -= new EventHandler(this.CmbInvSide_SelectedIndexChanged);
                        // State is set to Saved before Clear runs, and OfferPrice becomes true
                        // before DataThisRe is assigned, so both values are already in place while
                        // the returned invoice is loaded.
                        this.State = FormState.Saved;
                        this.Clear();
                        this.OfferPrice = true;
                        this.DataThisRe = returnHead;
                        CmbInvSide.SelectedIndexChanged += new EventHandler(this.CmbInvSide_SelectedIndexChanged);
                        // Point-of-sale setups use AutoGaidAcc_POS and all others use AutoGaidAcc;
                        // both run with OfferPrice still true.
                        if (SharedV.SharedSV._IsPOS)
                        {
                            this.AutoGaidAcc_POS();
                        }
                        else
                        {
                            this.AutoGaidAcc();
                        }
                    }
                    // OfferPrice goes back to false and dbInstanceReturn is set to null whether or
                    // not a header was loaded.
                    OfferPrice = false;
                    dbInstanceReturn = null;
                }
                catch (Exception ex)
                {
                    OfferPrice = false;
                    // Removing and then adding the handler leaves exactly one subscription
                    // wherever the exception happened. If it was thrown while the handler was
                    // detached, the removal does nothing and the add restores it; if it was
                    // attached, the removal and add cancel out.
                    CmbInvSide.SelectedIndexChanged -= new EventHandler(this.CmbInvSide_SelectedIndexChanged);
                    CmbInvSide.SelectedIndexChanged += new EventHandler(this.CmbInvSide_SelectedIndexChanged);
                    SharedSV.DebLog.writeLog("ButReturn_Click:", ex, true);
                    MessageBox.Show(ex.Message);
                }
            }
        }
        /// <summary>
        /// Lets the user pick a saved purchase invoice (type 2) and copies its detail lines into
        /// the form through SetLinesShow. The columns offered show local-currency totals, the
        /// reference number, the accounting entry number and the mobile number.
        /// </summary>
        private void ButPurchaseShow_Click(object sender, EventArgs e)
        {
            // The shared invoice type is saved here because the search and the header query below
            // need type 2, and the form's own value must come back afterwards.
            int savedInvTyp = SharedSV.InvTyp;
            try
            {
                this.columns_Names_visible2.Clear();
                this.columns_Names_visible2.Add("InvNo", new ColumnDictinary("رقم الفاتورة", "Invoice No", true, ""));
                this.columns_Names_visible2.Add("SalsManNo", new ColumnDictinary("رقم البائع", "SalsMan No", false, ""));
                this.columns_Names_visible2.Add("HDat", new ColumnDictinary("التاريخ الهجري", "Date Hijri", true, ""));
                this.columns_Names_visible2.Add("GDat", new ColumnDictinary("التاريخ الميلادي", "Date Gregorian", true, ""));
                this.columns_Names_visible2.Add("InvTotLocCur", new ColumnDictinary("إجمالي الفاتورة", "Invoice Total", false, ""));
                this.columns_Names_visible2.Add("InvNetLocCur", new ColumnDictinary("صافي الفاتورة", "Invoice Net", true, ""));
                this.columns_Names_visible2.Add("InvQty", new ColumnDictinary("إجمالي الكمية", "Quantity Total", true, ""));
                this.columns_Names_visible2.Add("RefNo", new ColumnDictinary("رقم المرجع", "Refrence No", false, ""));
                this.columns_Names_visible2.Add("InvDisValLocCur", new ColumnDictinary("الخصم قيمة", "Discount value", true, ""));
                this.columns_Names_visible2.Add("GadeNo", new ColumnDictinary("رقم القيد المحاسبي", "Gaid No", false, ""));
                this.columns_Names_visible2.Add("CusVenAdd", new ColumnDictinary("الجوال", "Mobile", true, ""));
                SFrm_Search SFORM = new SFrm_Search();
                SFORM.Tag = this.LangArEn;
                foreach (KeyValuePair<string, ColumnDictinary> r in columns_Names_visible2)
                {
                    SFORM.columns_Names_visible.Add(r.Key, new SFrm_Search.SColumnDictinary(r.Value.AText, r.Value.EText, r.Value.IfDefault, ""));
                }
                SharedV.SharedSV.SFrmTyp = "T_Inv";
                // InvTyp is set before the dialog opens and is also the type passed to
                // StockInvHead below.
                SharedV.SharedSV.InvTyp = 2;
                SFORM.TopMost = true;
                SFORM.ShowDialog();
                // A null header or a failing query throws inside the try block and shows its
                // message, and no lines are added.
                if (SFORM.SerachNo != "")
                {
                    // The header is looked up by type 2 and the chosen number, and all of its
                    // T_INVDETs lines go to SetLinesShow as a list.
                    T_INVHED datodirect = db.StockInvHead(SharedV.SharedSV.InvTyp, SFORM.SerachNo);
                    this.SetLinesShow(datodirect.T_INVDETs.ToList());
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
            // This line sits outside the try block and the catch swallows every exception, so the
            // saved type is restored after a success, a cancelled search or a failure.
            SharedV.SharedSV.InvTyp = savedInvTyp;
        }
        /// <summary>
        /// Same flow as the purchase search, with the same columns, but for goods-receipt invoices
        /// of type 5; the selected invoice's lines are copied with SetLinesShow.
        /// </summary>
        private void ButEnterGoodShow_Click(object sender, EventArgs e)
        {
            int savedInvTyp = SharedSV.InvTyp;
            try
            {
                this.columns_Names_visible2.Clear();
                this.columns_Names_visible2.Add("InvNo", new ColumnDictinary("رقم الفاتورة", "Invoice No", true, ""));
                this.columns_Names_visible2.Add("SalsManNo", new ColumnDictinary("رقم البائع", "SalsMan No", false, ""));
                this.columns_Names_visible2.Add("HDat", new ColumnDictinary("التاريخ الهجري", "Date Hijri", true, ""));
                this.columns_Names_visible2.Add("GDat", new ColumnDictinary("التاريخ الميلادي", "Date Gregorian", true, ""));
                this.columns_Names_visible2.Add("InvTotLocCur", new ColumnDictinary("إجمالي الفاتورة", "Invoice Total", false, ""));
                this.columns_Names_visible2.Add("InvNetLocCur", new ColumnDictinary("صافي الفاتورة", "Invoice Net", true, ""));
                this.columns_Names_visible2.Add("InvQty", new ColumnDictinary("إجمالي الكمية", "Quantity Total", true, ""));
                this.columns_Names_visible2.Add("RefNo", new ColumnDictinary("رقم المرجع", "Refrence No", false, ""));
                this.columns_Names_visible2.Add("InvDisValLocCur", new ColumnDictinary("الخصم قيمة", "Discount value", true, ""));
                this.columns_Names_visible2.Add("GadeNo", new ColumnDictinary("رقم القيد المحاسبي", "Gaid No", false, ""));
                this.columns_Names_visible2.Add("CusVenAdd", new ColumnDictinary("الجوال", "Mobile", true, ""));
                SFrm_Search SFORM = new SFrm_Search();
                SFORM.Tag = this.LangArEn;
                foreach (KeyValuePair<string, ColumnDictinary> r in columns_Names_visible2)
                {
                    SFORM.columns_Names_visible.Add(r.Key, new SFrm_Search.SColumnDictinary(r.Value.AText, r.Value.EText, r.Value.IfDefault, ""));
                }
                SharedV.SharedSV.SFrmTyp = "T_Inv";
                // Type 5 is used both for the search and for the StockInvHead lookup; a null
                // header or a failing query throws and its message is shown.
                SharedV.SharedSV.InvTyp = 5;
                SFORM.TopMost = true;
                SFORM.ShowDialog();
                if (SFORM.SerachNo != "")
                {
                    T_INVHED datodirect = db.StockInvHead(SharedV.SharedSV.InvTyp, SFORM.SerachNo);
                    this.SetLinesShow(datodirect.T_INVDETs.ToList());
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
            // Puts the saved type back on every path, in the same way as the purchase search does.
            SharedV.SharedSV.InvTyp = savedInvTyp;
        }
    }
}
