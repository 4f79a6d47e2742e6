/*
 * Guards closing of a form that holds up to five pending order slots, resets any one slot, and
 * opens search dialogs that either load a stored return invoice into the form or copy the lines of
 * a stored invoice into it. Each slot n spans data_this_ORDERn, the ORDER_ACC entry keyed
 * "ORDER_n" and the grid GraidORDERn, and the slot's InvNo is what the closing guard inspects. The
 * search handlers fill columns_Names_visible2, copy it into a new SFrm_Search, and set
 * SharedSV.SFrmTyp and the invoice type before ShowDialog. After the dialog closes, the chosen
 * number and that same type are passed to StockInvHead.
 */
using C1.Win.C1FlexGrid;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    public partial class Frm_Combination : Form
    {
        /// <summary>
        /// Chooses between two closing policies from
        /// SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 17). When it returns true, any slot
        /// with a non-empty InvNo blocks closing outright. Otherwise the user is asked about each
        /// pending slot. Each slot check sits in its own try with an empty catch, so a failing
        /// check, such as a null data_this_ORDERn throwing on .InvNo, silently skips that slot and
        /// does not stop the close.
        /// </summary>
        private void Frm_Combination_FormClosing(object sender, FormClosingEventArgs e)
        {
          
            if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 17))
            {
                // من دون تأكيد
                try
                {
                    // Slots are checked in order 1 to 5, and the return after the first pending
                    // slot means only one stop message is shown, naming no particular slot.
                    if (!string.IsNullOrEmpty(data_this_ORDER1.InvNo))
                    {
                        MessageBox.Show((LangArEn == 0 ? " لا يمكن اغلاق النافذة .. يرجى التأكد من انهاء الفواتير المعلقة" : "Can not close window .. Please make sure to end pending invoices"), SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        // Setting Cancel keeps the form open, and the user cannot override it in
                        // this mode.
                        e.Cancel = true;
                        return;
                    }
                }
                catch { }
                // Same blocking check for slot 2, reached only when slot 1 had no pending invoice
                // or its check threw.
                try
                {
                    if (!string.IsNullOrEmpty(data_this_ORDER2.InvNo))
                    {
                        MessageBox.Show((LangArEn == 0 ? " لا يمكن اغلاق النافذة .. يرجى التأكد من انهاء الفواتير المعلقة" : "Can not close window .. Please make sure to end pending invoices"), SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        e.Cancel = true;
                        return;
                    }
                }
                catch { }
                // Same blocking check for slot 3.
                try
                {
                    if (!string.IsNullOrEmpty(data_this_ORDER3.InvNo))
                    {
                        MessageBox.Show((LangArEn == 0 ? " لا يمكن اغلاق النافذة .. يرجى التأكد من انهاء الفواتير المعلقة" : "Can not close window .. Please make sure to end pending invoices"), SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        e.Cancel = true;
                        return;
                    }
                }
                catch { }
                // Same blocking check for slot 4.
                try
                {
                    if (!string.IsNullOrEmpty(data_this_ORDER4.InvNo))
                    {
                        MessageBox.Show((LangArEn == 0 ? " لا يمكن اغلاق النافذة .. يرجى التأكد من انهاء الفواتير المعلقة" : "Can not close window .. Please make sure to end pending invoices"), SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        e.Cancel = true;
                        return;
                    }
                }
                catch { }


                // Same blocking check for slot 5, the last one. If none of the five slots is
                // pending, Cancel is left untouched and the form closes.
                try
                {
                    if (!string.IsNullOrEmpty(data_this_ORDER5.InvNo))
                    {
                        MessageBox.Show((LangArEn == 0 ? " لا يمكن اغلاق النافذة .. يرجى التأكد من انهاء الفواتير المعلقة" : "Can not close window .. Please make sure to end pending invoices"), SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        e.Cancel = true;
                        return;
                    }
                }
                catch { }
            }
            else
            {
                // Confirmation mode. The && short-circuits, so the Yes/No box appears only for a
                // slot whose InvNo is non-empty, and a slot that was never filled is skipped.
                try
                {
                    if (!string.IsNullOrEmpty(data_this_ORDER1.InvNo) && MessageBox.Show((LangArEn == 0 ? " تنبيه .. توجد هناك فواتير معلقّة لم يتم حفظها ..! هل انت متأكد من اغلاق الشاشة" : "Alert .. There are outstanding unsaved invoices .. Are you sure the screen is closed"), SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        // There is no return here, so the remaining slots are still asked about,
                        // and a later Yes does not clear an earlier Cancel. Example: slots 1 and 3
                        // are pending and the answers are No, then Yes; two boxes appear and the
                        // form stays open.
                        e.Cancel = true;
                    }
                }
                catch { }
                // Same confirmation for slot 2, asked even if slot 1 already cancelled the close.
                try
                {
                    if (!string.IsNullOrEmpty(data_this_ORDER2.InvNo) && MessageBox.Show((LangArEn == 0 ? " تنبيه .. توجد هناك فواتير معلقّة لم يتم حفظها ..! هل انت متأكد من اغلاق الشاشة" : "Alert .. There are outstanding unsaved invoices .. Are you sure the screen is closed"), SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
                catch { }
                // Same confirmation for slot 3.
                try
                {
                    if (!string.IsNullOrEmpty(data_this_ORDER3.InvNo) && MessageBox.Show((LangArEn == 0 ? " تنبيه .. توجد هناك فواتير معلقّة لم يتم حفظها ..! هل انت متأكد من اغلاق الشاشة" : "Alert .. There are outstanding unsaved invoices .. Are you sure the screen is closed"), SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
                catch { }
                // Same confirmation for slot 4.
                try
                {
                    if (!string.IsNullOrEmpty(data_this_ORDER4.InvNo) && MessageBox.Show((LangArEn == 0 ? " تنبيه .. توجد هناك فواتير معلقّة لم يتم حفظها ..! هل انت متأكد من اغلاق الشاشة" : "Alert .. There are outstanding unsaved invoices .. Are you sure the screen is closed"), SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
                catch { }


                // Same confirmation for slot 5. The form closes only if every pending slot was
                // answered Yes.
                try
                {
                    if (!string.IsNullOrEmpty(data_this_ORDER5.InvNo) && MessageBox.Show((LangArEn == 0 ? " تنبيه .. توجد هناك فواتير معلقّة لم يتم حفظها ..! هل انت متأكد من اغلاق الشاشة" : "Alert .. There are outstanding unsaved invoices .. Are you sure the screen is closed"), SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Resets slot 1. It replaces its invoice header with a fresh T_INVHED, so the closing
        /// guard sees whatever InvNo a new instance carries. It then blanks the text/tag pairs of
        /// ORDER_ACC["ORDER_1"] for entries 1, 2, 3, 5 and 6 on both the _D and _C sides, and for
        /// entry 7 on the _C side only. Finally it empties the grid and calls
        /// buttonItem_SaveOrder_VisibleChanged so the form can react to the change.
        /// </summary>
        private void buttonItem_Order1_Del_Click(object sender, EventArgs e)
        {
            try
            {
                // The header is replaced first. If a later step throws, for example because the
                // dictionary has no "ORDER_1" key, this new header stays in place while the
                // remaining fields keep their old values.
                data_this_ORDER1 = new T_INVHED();
                ORDER_ACC["ORDER_1"].ATxt1_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATag1_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt1_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag1_C = string.Empty;

                ORDER_ACC["ORDER_1"].ATxt2_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATag2_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt2_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag2_C = string.Empty;

                ORDER_ACC["ORDER_1"].ATxt3_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATag3_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt3_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag3_C = string.Empty;

                ORDER_ACC["ORDER_1"].ATxt5_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATag5_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt5_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag5_C = string.Empty;

                ORDER_ACC["ORDER_1"].ATxt6_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATag6_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt6_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag6_C = string.Empty;

                ORDER_ACC["ORDER_1"].ATxt7_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag7_C = string.Empty;

                // The grid is cleared before the refresh call below, so that handler runs against
                // an empty slot.
                GraidORDER1.Rows.Count = 0;
                buttonItem_SaveOrder_VisibleChanged(sender, e);

            }
            catch (Exception ex)
            {
                // The failure is logged through the shared debug log and then shown to the user.
                // The handler swallows it, so the click never propagates an exception.
                SharedSV.DebLog.writeLog("buttonItem_Order1_Del_Click:", ex, true);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Same reset as slot 1, applied to data_this_ORDER2, the "ORDER_2" accounts and
        /// GraidORDER2, with the same fields cleared and the same partial-reset behaviour on
        /// failure.
        /// </summary>
        private void buttonItem_Order2_Del_Click(object sender, EventArgs e)
        {
            try
            {
                data_this_ORDER2 = new T_INVHED();
                ORDER_ACC["ORDER_2"].ATxt1_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATag1_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt1_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag1_C = string.Empty;

                ORDER_ACC["ORDER_2"].ATxt2_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATag2_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt2_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag2_C = string.Empty;

                ORDER_ACC["ORDER_2"].ATxt3_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATag3_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt3_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag3_C = string.Empty;

                ORDER_ACC["ORDER_2"].ATxt5_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATag5_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt5_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag5_C = string.Empty;

                ORDER_ACC["ORDER_2"].ATxt6_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATag6_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt6_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag6_C = string.Empty;

                ORDER_ACC["ORDER_2"].ATxt7_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag7_C = string.Empty;

                GraidORDER2.Rows.Count = 0;
                buttonItem_SaveOrder_VisibleChanged(sender, e);

            }
            catch (Exception ex)
            {
                SharedSV.DebLog.writeLog("buttonItem_Order2_Del_Click:", ex, true);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Same reset applied to slot 3: data_this_ORDER3, "ORDER_3" and GraidORDER3.
        /// </summary>
        private void buttonItem_Order3_Del_Click(object sender, EventArgs e)
        {
            try
            {
                data_this_ORDER3 = new T_INVHED();
                ORDER_ACC["ORDER_3"].ATxt1_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATag1_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt1_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag1_C = string.Empty;

                ORDER_ACC["ORDER_3"].ATxt2_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATag2_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt2_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag2_C = string.Empty;

                ORDER_ACC["ORDER_3"].ATxt3_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATag3_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt3_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag3_C = string.Empty;

                ORDER_ACC["ORDER_3"].ATxt5_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATag5_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt5_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag5_C = string.Empty;

                ORDER_ACC["ORDER_3"].ATxt6_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATag6_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt6_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag6_C = string.Empty;

                ORDER_ACC["ORDER_3"].ATxt7_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag7_C = string.Empty;

                GraidORDER3.Rows.Count = 0;
                buttonItem_SaveOrder_VisibleChanged(sender, e);

            }
            catch (Exception ex)
            {
                SharedSV.DebLog.writeLog("buttonItem_Order3_Del_Click:", ex, true);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Same reset applied to slot 4: data_this_ORDER4, "ORDER_4" and GraidORDER4.
        /// </summary>
        private void buttonItem_Order4_Del_Click(object sender, EventArgs e)
        {
            try
            {
                data_this_ORDER4 = new T_INVHED();
                ORDER_ACC["ORDER_4"].ATxt1_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATag1_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt1_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag1_C = string.Empty;

                ORDER_ACC["ORDER_4"].ATxt2_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATag2_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt2_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag2_C = string.Empty;

                ORDER_ACC["ORDER_4"].ATxt3_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATag3_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt3_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag3_C = string.Empty;

                ORDER_ACC["ORDER_4"].ATxt5_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATag5_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt5_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag5_C = string.Empty;

                ORDER_ACC["ORDER_4"].ATxt6_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATag6_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt6_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag6_C = string.Empty;

                ORDER_ACC["ORDER_4"].ATxt7_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag7_C = string.Empty;

                GraidORDER4.Rows.Count = 0;
                buttonItem_SaveOrder_VisibleChanged(sender, e);

            }
            catch (Exception ex)
            {
                SharedSV.DebLog.writeLog("buttonItem_Order4_Del_Click:", ex, true);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Same reset applied to slot 5: data_this_ORDER5, "ORDER_5" and GraidORDER5.
        /// </summary>
        private void buttonItem_Order5_Del_Click(object sender, EventArgs e)
        {
            try
            {
                data_this_ORDER5 = new T_INVHED();

                ORDER_ACC["ORDER_5"].ATxt1_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATag1_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt1_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag1_C = string.Empty;

                ORDER_ACC["ORDER_5"].ATxt2_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATag2_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt2_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag2_C = string.Empty;

                ORDER_ACC["ORDER_5"].ATxt3_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATag3_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt3_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag3_C = string.Empty;

                ORDER_ACC["ORDER_5"].ATxt5_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATag5_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt5_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag5_C = string.Empty;

                ORDER_ACC["ORDER_5"].ATxt6_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATag6_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt6_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag6_C = string.Empty;

                ORDER_ACC["ORDER_5"].ATxt7_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag7_C = string.Empty;

                GraidORDER5.Rows.Count = 0;
                buttonItem_SaveOrder_VisibleChanged(sender, e);
            }
            catch (Exception ex)
            {
                SharedSV.DebLog.writeLog("buttonItem_Order5_Del_Click:", ex, true);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Lets the user pick an invoice kind, search stored invoices of that kind and load the
        /// chosen one into the form as DataThisRe. Both the source-side selection and the form
        /// state gate it.
        /// </summary>
        private void ButReturnShow_Click(object sender, EventArgs e)
        {
            // Any source-side selection above index 0 ends the handler at once. Index 0, or -1
            // with nothing selected, continues.
            if (CmbInvSide.SelectedIndex > 0)
            {
                return;
            }
            // OfferPrice is reset before the state check, so it is false even when the handler
            // stops because the form is not in the New state.
            OfferPrice = false;
            if (State != FormState.New)
                return;
            // 7 فاتوره
            // 8 فاتورة مرتجع مبيعات
            FrmShowPriceOption frmS = new FrmShowPriceOption();
            frmS.Tag = LangArEn;
            frmS.TopMost = true;
            frmS.ShowDialog();
            // Closing the option dialog without confirming leaves SharedSV.InvTypRt unchanged and
            // searches nothing.
            if (!frmS.vSts_Op)
                return;
            // Only vSize_ values 0 and 1 set the type. Any other value keeps the InvTypRt left
            // from an earlier call, and that value is used in the lookup below.
            if (frmS.vSize_ == 0)
            {
                SharedSV.InvTypRt = 7;
            }
            else if (frmS.vSize_ == 1)
            {
                SharedSV.InvTypRt = 8;
            }
            // The column map is cleared and rebuilt on every click, so repeated searches start
            // from the same eleven columns. Each entry holds the Arabic header, the English header
            // and a flag that is copied into IfDefault.
            columns_Names_visible2.Clear();
            columns_Names_visible2.Add("InvNo", new ColumnDictinary("رقم الفاتورة", "Invoice No", true));
            columns_Names_visible2.Add("CusVenNm", new ColumnDictinary("إسم العميل", "Customer Name", true));
            columns_Names_visible2.Add("SalsManNo", new ColumnDictinary("رقم البائع", "SalsMan No", false));
            columns_Names_visible2.Add("HDat", new ColumnDictinary("التاريخ الهجري", "Date Hijri", true));
            columns_Names_visible2.Add("GDat", new ColumnDictinary("التاريخ الميلادي", "Date Gregorian", true));
            columns_Names_visible2.Add("InvTot", new ColumnDictinary("إجمالي الفاتورة", "Invoice Total", false));
            columns_Names_visible2.Add("InvNet", new ColumnDictinary("صافي الفاتورة", "Invoice Net", true));
            columns_Names_visible2.Add("InvQty", new ColumnDictinary("إجمالي الكمية", "Quantity Total", true));
            columns_Names_visible2.Add("InvDisPrs", new ColumnDictinary("الخصم نسبة", "Discount Percentage", false));
            columns_Names_visible2.Add("InvDisVal", new ColumnDictinary("الخصم قيمة", "Discount value", true));
            columns_Names_visible2.Add("Remark", new ColumnDictinary("الملاحظات", "Note", true));

            SFrm_Search FrmSer = new SFrm_Search();
            FrmSer.Tag = LangArEn;

            // The entries are copied into the search form's own column collection rather than
            // shared. Later edits to columns_Names_visible2 therefore do not reach a dialog that
            // is already built.
            foreach (KeyValuePair<string, ColumnDictinary> s in columns_Names_visible2)
            {
                FrmSer.columns_Names_visible.Add(s.Key, new SFrm_Search.SColumnDictinary(s.Value.AText, s.Value.EText, s.Value.IfDefault));
            }
            // SFrmTyp is set before ShowDialog so the value is in place while the search dialog is
            // open.
            SharedSV.SFrmTyp = "T_InvSalReturn";
            FrmSer.TopMost = true;
            FrmSer.ShowDialog();
            // An empty search number means nothing was chosen, and the form is left as it was.
            if (FrmSer.SerachNo != "")
            {
                try
                {
                    // The header is fetched with the kind chosen above. A null result, or one with
                    // an empty InvNo, skips the load, yet still passes through the resets that
                    // follow.
                    T_INVHED Dtt = dbReturn.StockInvHead(SharedSV.InvTypRt, FrmSer.Serach_No);
                    if (Dtt != null && !string.IsNullOrEmpty(Dtt.InvNo))
                    {
                        // The selection-changed handler is detached while the form is cleared and
                        // refilled. Any change Clear or the DataThisRe assignment makes to
                        // CmbInvSide then does not run CmbInvSide_SelectedIndexChanged, and the
                        // handler is reattached right after.
                        CmbInvSide.SelectedIndexChanged -= CmbInvSide_SelectedIndexChanged;
                        // State is set to Saved before Clear and before the data is loaded. The
                        // form then treats the loaded invoice as stored, and a second click
                        // returns early at the New-state check.
                        State = FormState.Saved;
                        Clear();
                        // OfferPrice is true only while DataThisRe is assigned and the accounting
                        // entries are built. It is put back to false on both the success and the
                        // failure path.
                        OfferPrice = true;
                        DataThisRe = Dtt;
                        CmbInvSide.SelectedIndexChanged += CmbInvSide_SelectedIndexChanged;
                        // Point-of-sale setups build the accounting entries with AutoGaidAcc_POS,
                        // and all others use AutoGaidAcc. Both run only after DataThisRe holds the
                        // loaded invoice.
                        if (SharedSV._IsPOS)
                        {
                            AutoGaidAcc_POS();

                        }
                        else
                        {
                            AutoGaidAcc();

                        }

                    }
                    OfferPrice = false;
                    // dbInstanceReturn is released after every lookup, whether or not an invoice
                    // was found.
                    dbInstanceReturn = null;

                }
                catch (Exception ex)
                {
                    // On failure OfferPrice is reset before logging, so the flag never stays true
                    // after an exception.
                    OfferPrice = false;
                    SharedSV.DebLog.writeLog("ButReturn_Click:", ex, true);
                    MessageBox.Show(ex.Message);
                }
            }
        }
        /// <summary>
        /// Searches invoices of type 2 and copies the chosen invoice's detail lines into the form
        /// through SetLinesShow. It does not load the header, and the current form state is not
        /// checked.
        /// </summary>
        private void ButPurchaseShow_Click(object sender, EventArgs e)
        {
            // The shared invoice type is saved here and restored after the try/catch. The restore
            // therefore runs even when the search or the load fails.
            int Old_Inv = SharedSV.InvTyp;
            try
            {
                // This column set shows local-currency totals, the reference number and GadeNo in
                // place of the customer name and discount percentage used for return searches.
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("InvNo", new ColumnDictinary("رقم الفاتورة", "Invoice No", true));
                columns_Names_visible2.Add("SalsManNo", new ColumnDictinary("رقم البائع", "SalsMan No", false));
                columns_Names_visible2.Add("HDat", new ColumnDictinary("التاريخ الهجري", "Date Hijri", true));
                columns_Names_visible2.Add("GDat", new ColumnDictinary("التاريخ الميلادي", "Date Gregorian", true));
                columns_Names_visible2.Add("InvTotLocCur", new ColumnDictinary("إجمالي الفاتورة", "Invoice Total", false));
                columns_Names_visible2.Add("InvNetLocCur", new ColumnDictinary("صافي الفاتورة", "Invoice Net", true));
                columns_Names_visible2.Add("InvQty", new ColumnDictinary("إجمالي الكمية", "Quantity Total", true));
                columns_Names_visible2.Add("RefNo", new ColumnDictinary("رقم المرجع", "Refrence No", false));
                columns_Names_visible2.Add("InvDisValLocCur", new ColumnDictinary("الخصم قيمة", "Discount value", true));
                columns_Names_visible2.Add("GadeNo", new ColumnDictinary("رقم القيد المحاسبي", "Gaid No", false));
                columns_Names_visible2.Add("CusVenAdd", new ColumnDictinary("الجوال", "Mobile", true));

                SFrm_Search FrmSer = new SFrm_Search();
                FrmSer.Tag = LangArEn;

                foreach (KeyValuePair<string, ColumnDictinary> s in columns_Names_visible2)
                {
                    FrmSer.columns_Names_visible.Add(s.Key, new SFrm_Search.SColumnDictinary(s.Value.AText, s.Value.EText, s.Value.IfDefault));
                }
                SharedSV.SFrmTyp = "T_Inv";
                // The type is written to the shared value before the dialog opens and is read back
                // as the first StockInvHead argument. Both therefore use type 2.
                SharedSV.InvTyp = 2;
                FrmSer.TopMost = true;
                FrmSer.ShowDialog();
                if (FrmSer.SerachNo != "")
                {
                    // A failing query or line load throws, and the catch shows its message.
                    T_INVHED Dtt = db.StockInvHead(SharedSV.InvTyp, FrmSer.SerachNo);

                    // The header's detail collection is materialized with ToList and handed over
                    // whole. A null header throws here and is reported by the catch.
                    SetLinesShow(Dtt.T_INVDETs.ToList());
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
            // Restoring the saved type leaves SharedSV.InvTyp as other code set it. Example: it
            // was 1 before the click, is 2 during the search, and is 1 again afterwards.
            SharedSV.InvTyp = Old_Inv;
        }
        /// <summary>
        /// Same flow as the type 2 search, but searching and loading invoices of type 5, with the
        /// same column set and the same save-and-restore of SharedSV.InvTyp.
        /// </summary>
        private void ButEnterGoodShow_Click(object sender, EventArgs e)
        {
            int Old_Inv = SharedSV.InvTyp;
            try
            {
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("InvNo", new ColumnDictinary("رقم الفاتورة", "Invoice No", true));
                columns_Names_visible2.Add("SalsManNo", new ColumnDictinary("رقم البائع", "SalsMan No", false));
                columns_Names_visible2.Add("HDat", new ColumnDictinary("التاريخ الهجري", "Date Hijri", true));
                columns_Names_visible2.Add("GDat", new ColumnDictinary("التاريخ الميلادي", "Date Gregorian", true));
                columns_Names_visible2.Add("InvTotLocCur", new ColumnDictinary("إجمالي الفاتورة", "Invoice Total", false));
                columns_Names_visible2.Add("InvNetLocCur", new ColumnDictinary("صافي الفاتورة", "Invoice Net", true));
                columns_Names_visible2.Add("InvQty", new ColumnDictinary("إجمالي الكمية", "Quantity Total", true));
                columns_Names_visible2.Add("RefNo", new ColumnDictinary("رقم المرجع", "Refrence No", false));
                columns_Names_visible2.Add("InvDisValLocCur", new ColumnDictinary("الخصم قيمة", "Discount value", true));
                columns_Names_visible2.Add("GadeNo", new ColumnDictinary("رقم القيد المحاسبي", "Gaid No", false));
                columns_Names_visible2.Add("CusVenAdd", new ColumnDictinary("الجوال", "Mobile", true));

                SFrm_Search FrmSer = new SFrm_Search();
                FrmSer.Tag = LangArEn;

                foreach (KeyValuePair<string, ColumnDictinary> s in columns_Names_visible2)
                {
                    FrmSer.columns_Names_visible.Add(s.Key, new SFrm_Search.SColumnDictinary(s.Value.AText, s.Value.EText, s.Value.IfDefault));
                }
                SharedSV.SFrmTyp = "T_Inv";
                // Type 5 is set before ShowDialog and reused for the header lookup.
                SharedSV.InvTyp = 5;
                FrmSer.TopMost = true;
                FrmSer.ShowDialog();
                if (FrmSer.SerachNo != "")
                {
                    T_INVHED Dtt = db.StockInvHead(SharedSV.InvTyp, FrmSer.SerachNo);
                    SetLinesShow(Dtt.T_INVDETs.ToList());
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
            // Restores the caller's invoice type even when the search or load threw.
            SharedSV.InvTyp = Old_Inv;

        }
        /// <summary>
        /// Same flow again for invoices of type 6. Only the type value differs from the other two
        /// line-copy searches.
        /// </summary>
        private void ButOutGoodShow_Click(object sender, EventArgs e)
        {
            int Old_Inv = SharedSV.InvTyp;
            try
            {
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("InvNo", new ColumnDictinary("رقم الفاتورة", "Invoice No", true));
                columns_Names_visible2.Add("SalsManNo", new ColumnDictinary("رقم البائع", "SalsMan No", false));
                columns_Names_visible2.Add("HDat", new ColumnDictinary("التاريخ الهجري", "Date Hijri", true));
                columns_Names_visible2.Add("GDat", new ColumnDictinary("التاريخ الميلادي", "Date Gregorian", true));
                columns_Names_visible2.Add("InvTotLocCur", new ColumnDictinary("إجمالي الفاتورة", "Invoice Total", false));
                columns_Names_visible2.Add("InvNetLocCur", new ColumnDictinary("صافي الفاتورة", "Invoice Net", true));
                columns_Names_visible2.Add("InvQty", new ColumnDictinary("إجمالي الكمية", "Quantity Total", true));
                columns_Names_visible2.Add("RefNo", new ColumnDictinary("رقم المرجع", "Refrence No", false));
                columns_Names_visible2.Add("InvDisValLocCur", new ColumnDictinary("الخصم قيمة", "Discount value", true));
                columns_Names_visible2.Add("GadeNo", new ColumnDictinary("رقم القيد المحاسبي", "Gaid No", false));
                columns_Names_visible2.Add("CusVenAdd", new ColumnDictinary("الجوال", "Mobile", true));

                SFrm_Search FrmSer = new SFrm_Search();
                FrmSer.Tag = LangArEn;

                foreach (KeyValuePair<string, ColumnDictinary> s in columns_Names_visible2)
                {
                    FrmSer.columns_Names_visible.Add(s.Key, new SFrm_Search.SColumnDictinary(s.Value.AText, s.Value.EText, s.Value.IfDefault));
                }
                SharedSV.SFrmTyp = "T_Inv";
                // Type 6 is set before ShowDialog and reused for the header lookup.
                SharedSV.InvTyp = 6;
                FrmSer.TopMost = true;
                FrmSer.ShowDialog();
                if (FrmSer.SerachNo != "")
                {
                    T_INVHED Dtt = db.StockInvHead(SharedSV.InvTyp, FrmSer.SerachNo);

                    // A header found with no detail lines passes an empty list to SetLinesShow.
                    SetLinesShow(Dtt.T_INVDETs.ToList());
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
            // Restores the caller's invoice type whatever happened above.
            SharedSV.InvTyp = Old_Inv;
        }
    }
}
