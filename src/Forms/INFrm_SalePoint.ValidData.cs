/*
 * Checks the point-of-sale invoice on the form before it is saved. ValidData runs a fixed sequence
 * of checks over the header fields, the payment split, the grid rows, stock held in the database,
 * account limits, journal accounts, loyalty points, and finally dates and table or delivery
 * details. It returns true only when no check rejects. Each rejection shows a message in the
 * language chosen by LangArEn, usually moves focus to the offending control, cell or tab, and
 * returns false at once, so the order of the checks decides which problem the user sees first. The
 * method also changes state: it can zero a grid quantity, clear the tax-journal box, fill in
 * dates, enable the table box and overwrite SharedSV.RepData.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.SuperGrid;
using Library.RepShow;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using RalteRex.SharedV;
using Font = System.Drawing.Font;
using PrintDialog = System.Windows.Forms.PrintDialog;
using TextBoxX = DevComponents.DotNetBar.Controls.TextBoxX;
using MessageBox = System.Windows.Forms.MessageBox;

namespace RalteRex.Forms
{
    public partial class INFrm_SalePoint : Form
    {

        /// <summary>
        /// Returns true when the invoice may be saved. When it returns false, a message has already
        /// been shown and focus moved. The outcome depends on FormState (New or Edit), SharedSV
        /// settings and permission flags, and queries through db and dbc.
        /// </summary>
        private bool ValidData()
        {
            // An invoice number of "0" counts as missing, the same as an empty box. Text made only
            // of spaces is not caught by this test.
            if (textBox_ID.Text == "0" || textBox_ID.Text == string.Empty)
            {
                // Every message in this method shows its first text when LangArEn is 0 and the
                // English text otherwise, with SharedSV.ProdectNam as the caption. The one
                // exception is the return-invoice message at the end.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                textBox_ID.Focus();
                return false;
            }
            // A credit invoice needs a customer account number. When SharedSV.SSSLev is "M", this
            // rule is skipped, along with the later customer checks that test the same value.
            if ((checkBox_Credit.Checked && txtCustNo.Text == string.Empty) && SharedSV.SSSLev != "M")
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة آجلة بدون رقم حساب العميل" : "Can not save without the customer's account number.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtCustNo.Focus();
                return false;
            }
            // An instalment sale needs an instalment method.
            if ((RB_instilments.Checked && Txt_Instilments_name.Text == string.Empty))
            {
                // Focus goes to the instalment-method box so the user can pick one straight away.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة آجلة تقسيط بدون اختيار طريقة التقسيط" : "Can not save an instalment invoice without choosing the instalment method.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Txt_Instilments_name.Focus();
                return false;
            }
            // A zero due amount blocks the save unless ChkStatShow reports flag 9 set in
            // SharedSV.UserPassQty. The same flag also lifts the cash-payment rule further down.
            if ((((txtDueAmountLoc.Value == 0) || (txtDueAmountLoc.Value == 0)) && !SharedSV.TString.ChkStatShow(SharedSV.UserPassQty,9)))
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                textBox_Barcode.Focus();
                return false;
            }
            // This tests the total-quantity box, not the rows. The per-row quantity test comes
            // later in the grid loop. A negative total also fails here.
            if (txtTotalQ.Value <= 0)
            {
                MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // When CmbInvSide is at index 1, a delegate must be chosen. CmbLegate at index 0 or
            // with no selection (-1) both fail. Indexes above 1 take the customer path tested
            // next.
            if ((CmbLegate.SelectedIndex <= 0 && CmbInvSide.SelectedIndex == 1))
            {
                MessageBox.Show(LangArEn == 0 ? "يجب تحديد المندوب الخارجي لهذه البضاعة قبل إتمام عملية الحفظ" : "You must specify the external representative of these goods ", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                CmbLegate.Focus();
                return false;
            }
            // For CmbInvSide indexes above 1, a customer or supplier number is required. This is
            // again waived when SharedSV.SSSLev is "M".
            if ((CmbInvSide.SelectedIndex > 1 && txtCustNo.Text == string.Empty) && SharedSV.SSSLev != "M")
            {
                MessageBox.Show(LangArEn == 0 ? "يجب تحديد العميل / المورد لهذه البضاعة قبل إتمام عملية الحفظ" : "You must specify the Customer/Supplier of these goods ", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtCustNo.Focus();
                return false;
            }
            // When flag 7 of _SysSetting.Seting is set, a delegate is required whatever the
            // invoice side. Only index 0 is rejected here, so a CmbLegate with no selection (-1)
            // passes this test.
            if ((SharedSV.TString.ChkStatShow(_SysSetting.Seting, 7) && CmbLegate.SelectedIndex == 0))
            {
                MessageBox.Show(LangArEn == 0 ? "يجب تحديد المندوب قبل إتمام عملية الحفظ" : "You must specify the delegate before the completion of the process of Save", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                CmbLegate.Focus();
                return false;
            }
            // Cash, network and credit together must equal the invoice total, both rounded to 2
            // places. For example, 30.13 cash + 20 network passes on 50.13, while 60 + 39.99 fails.
            if (!((Math.Round(txtPaymentLoc.Value + doubleInput_NetWorkLoc.Value + doubleInput_CreditLoc.Value, 2) == Math.Round(checkBox_CostGaidTax.Checked ? txtTotalAmLoc.Value : txtTotalAmLoc.Value, 2))))
            {
                MessageBox.Show(LangArEn == 0 ? "يجب ان يكون مجموع المدفوعات النقدية والآجلة مساوية لصافي الفاتورة .. يرجى التاكد من المدفوعات!" : "You must be the total cash payments and futures is equal to the net invoice .. Please confirm the payments!", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Tab 1 of superTabControl_Info is selected before focusing, so the focused
                // payment box is on the visible tab. The two payment checks that follow do the
                // same.
                superTabControl_Info.SelectedTabIndex = 1;
                txtPaymentLoc.Focus();
                return false;
            }
            // A cash invoice must carry a positive cash or network amount; a credit amount alone
            // does not satisfy this rule. Flag 9 of SharedSV.UserPassQty lifts the rule, just as
            // it lifts the zero-total rule.
            if ((!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty,9) && checkBox_Chash.Checked && ((txtPaymentLoc.Value <= 0) && (doubleInput_NetWorkLoc.Value <= 0))))
            {
                MessageBox.Show(LangArEn == 0 ? "لايمكن الحفظ كفاتورة نقدية واجمالي المدفوعات النقدية أصغر من او يساوي الصفر " : "You can not save a bill in cash and total cash payments smaller than or equal to zero", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                superTabControl_Info.SelectedTabIndex = 1;
                txtPaymentLoc.Focus();
                return false;
            }
            // A credit invoice must carry a positive credit or network amount. Unlike the cash
            // rule above, no permission flag bypasses this check.
            if ((checkBox_Credit.Checked && ((doubleInput_CreditLoc.Value <= 0) && (doubleInput_NetWorkLoc.Value <= 0))))
            {
                MessageBox.Show(LangArEn == 0 ? "لايمكن الحفظ كفاتورة آجلة واجمالي المدفوعات الآجلة أصغر من او يساوي الصفر " : "You can not save a bill futures and futures total payments smaller than or equal to zero", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                superTabControl_Info.SelectedTabIndex = 1;
                doubleInput_CreditLoc.Focus();
                return false;
            }
            try
            {
                // A MaxDiscountSals of 0 means no limit is applied. With a limit of 10, a discount
                // of 10 passes and 12 is rejected. If reading the permission or its limit throws,
                // the empty catch swallows it and the check is skipped.
                if ((permission.MaxDiscountSals.Value > 0) && (txtDiscountP.Value > permission.MaxDiscountSals.Value))
                {
                    MessageBox.Show(LangArEn == 0 ? "لقد تجاوزت نسبة الخصم المسموحة لك .. يرجى تعديل نسبة الخصم والمحاولة مرة اخرى " : "Error in Discount % .. check it and try again", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    txtDiscountP.Focus();
                    return false;
                }
            }
            catch { }
            // Walks the invoice grid from row 1; row 0 is never examined. Each row is checked in
            // full before the next, so the first bad cell in grid order is the one reported.
            for (var r = 1; r < FlxInv.Rows.Count; r++)
            {
                // Rows with an empty column 1 are skipped entirely, so blank trailing rows never
                // fail. Appending "" turns a null cell into an empty string, so the comparison
                // does not throw.
                if (((FlxInv.GetData(r, 1) + "") != string.Empty))
                {
                    // Columns 1 through 6 must all be non-empty for a used row. Column 7 is tested
                    // separately below.
                    for (var c = 1; c < 7; c++)
                    {
                        if (((FlxInv.GetData(r, c) + "")) == string.Empty)
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من تعبئة جميع البيانات المطلوبة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            // Setting Row and Col before Focus puts the grid cursor on the
                            // offending cell. The later row checks follow the same pattern.
                            FlxInv.Row = r;
                            FlxInv.Col = c;
                            FlxInv.Focus();
                            return false;
                        }
                    }
                    // A row is rejected as having no quantity when TEmpty returns "0" for its
                    // column 7 text. The parse of column 7 further down uses the same TEmpty
                    // result.
                    if (SharedSV.TString.TEmpty(FlxInv.GetData(r, 7) + "") == "0")
                    {
                        MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        FlxInv.Row = r;
                        FlxInv.Col = 7;
                        FlxInv.Focus();
                        return false;
                    }
                    // The store number in column 6 is looked up in _StorePr, which per the message
                    // holds stores blocked for this user. The block applies only to new invoices,
                    // so an edited invoice that already uses such a store still passes.
                    if ((this._StorePr.Contains(SharedSV.TString.TEmpty((FlxInv.GetData(r, 6)).ToString()))) && (this.State == FormState.New))
                    {
                        MessageBox.Show(LangArEn == 0 ? "تم حظر استخدام المستودع رقم  [ " + SharedSV.TString.TEmpty((FlxInv.GetData(r, 6)).ToString()) + " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  " : " The use of the repository has been blocked [" + SharedSV.TString.TEmpty((FlxInv.GetData(r, 6)).ToString()) + "] .. please see User Permissions", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        FlxInv.Row = r;
                        FlxInv.Col = 6;
                        FlxInv.Focus();
                        return false;
                    }
                    // The pairing rule for columns 27 and 35 runs only while column 27 is visible.
                    // When the column is hidden, both checks are skipped.
                    if (FlxInv.Cols[27].Visible == true)
                    {
                        // Without flag 7 of SharedSV.UserPassQty, a row with a valid date in
                        // column 27 but an empty column 35 is rejected. Because of the else-if, at
                        // most one of the two pairing messages appears per row.
                        if ((!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) && SharedSV.CheckDate(FlxInv.GetData(r, 27) + "") && (FlxInv.GetData(r, 35) + "") == string.Empty))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the expiration date without Make No .. please see User Permissions", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            FlxInv.Row = r;
                            FlxInv.Col = 35;
                            FlxInv.Focus();
                            return false;
                        }
                        else if ((!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) && !SharedSV.CheckDate(FlxInv.GetData(r, 27) + "") && (FlxInv.GetData(r, 35) + "") != string.Empty))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the Make No without expiration date .. please see User Permissions", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            FlxInv.Row = r;
                            FlxInv.Col = 27;
                            FlxInv.Focus();
                            return false;
                        }
                    }
                    // itmQty is column 7 times column 11; for 3 and 12 it is 36. Only the Edit
                    // branch of the available-quantity check below uses it. Both cells must parse
                    // as numbers after TEmpty, because this double.Parse has no surrounding try.
                    var itmQty = double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(r, 7) + "")) * double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(r, 11) + ""));
                    // Column 24 is checked only when it holds text; an empty cell skips the
                    // available-quantity rule. When present, the value is parsed directly, without
                    // TEmpty.
                    if (Convert.ToString(FlxInv.GetData(r, 24)) != "")
                    {
                        // The rule applies when column 24 is zero or negative, flag 1 of
                        // SharedSV.UserPassQty is off, and the return switch is off. Return
                        // invoices are never limited by this check.
                        if (((double.Parse(Convert.ToString(FlxInv.GetData(r, 24))) <= 0) && !SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 1) && !switchButtonItem_IsReturn.IsOn))
                        {
                            // For a new invoice, such a row is rejected straight away without
                            // consulting the database.
                            if (this.State == FormState.New)
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن البيع بأكثر من الكمية  " + double.Parse(SharedSV.TString.TEmpty((FlxInv.GetData(r, 24)).ToString())).ToString() + "راجع صلاحيات المستخدمين" : "Can't Sale More Than available Quantity " + double.Parse(SharedSV.TString.TEmpty((FlxInv.GetData(r, 24)).ToString())).ToString() + " Check the Users Authorizations", SharedSV.ProdectNam);
                                // Column 7 of the row is reset to 0 before returning, so the
                                // line's quantity must be entered again. This message box passes
                                // no button or icon arguments, so it shows the default OK box.
                                FlxInv.SetData(r, 7, 0);
                                return false;
                            }
                            else if ((this.State == FormState.Edit && (db.StockItmQtyInv(this.data_this.InvHed_ID, FlxInv.GetData(r, 1).ToString()) + double.Parse(FlxInv.GetData(r, 24).ToString())) < itmQty))
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن البيع بأكثر من الكمية  " + double.Parse(SharedSV.TString.TEmpty((FlxInv.GetData(r, 24)).ToString())).ToString() + "راجع صلاحيات المستخدمين" : "Can't Sale More Than available Quantity " + double.Parse(SharedSV.TString.TEmpty((FlxInv.GetData(r, 24)).ToString())).ToString() + " Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(r, 7, 0);
                                return false;
                            }
                        }
                    }
                    // With flag 12 set, the net due amount must not fall below txtInvCost. The
                    // test reads invoice totals rather than row values, so it gives the same
                    // answer on every row and fires on the first used row.
                    if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 12))
                    {
                        try
                        {
                            // Both values come from the form's numeric boxes; the test itself
                            // needs no grid data.
                            if (txtDueAmountLoc.Value < txtInvCost.Value)
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة صافي قيمتها أقل من قيمة التكلفة" : "The net invoice can not be saved less than the cost value", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK,
                                   MessageBoxIcon.Hand);
                                txtDueAmountLoc.Focus();
                                return false;
                            }
                        }
                        catch (Exception ex)
                        {
                            // If reading either value throws, the error is logged through DebLog
                            // and the save is refused with the same message. A failure here never
                            // lets the invoice through.
                            SharedSV.DebLog.writeLog("ValidData:", ex, true);
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة صافي قيمتها أقل من قيمة التكلفة" : "The net invoice can not be saved less than the cost value", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK,
                              MessageBoxIcon.Hand);
                            txtDueAmountLoc.Focus();
                            return false;
                        }
                    }
                    // CmbInvSide index 0 skips the stock-holder check. Index 1 checks stock held
                    // by the chosen delegate, and higher indexes check stock held by the customer
                    // or supplier. The quantity comes from column 12 and the store from column 6.
                    if (CmbInvSide.SelectedIndex > 0)
                    {
                        // On edit, the quantity this invoice already holds for the item is read
                        // and passed to the stock check as its last argument. The New branch
                        // passes 0 in that place.
                        if (this.State == FormState.Edit)
                        {
                            // currentQty stays 0 whenever the lookup below fails.
                            double currentQty = 0;
                            if (CmbInvSide.SelectedIndex == 1)
                            {

                                try
                                {
                                    // Sums RealQty of this item on this same invoice, counting
                                    // only a non-deleted head whose MndNo matches the selected
                                    // delegate. Any exception, including a failed parse of
                                    // SelectedValue, is caught and leaves currentQty at 0.
                                    currentQty = db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.IfDel = 0 and T_INVDET.ItmNo = {0} and T_INVHED.InvHed_ID = {1} and T_INVHED.MndNo = {2} ;", FlxInv.GetData(r, 1) + "", this.data_this.InvHed_ID, int.Parse(CmbLegate.SelectedValue.ToString())).First() + 0;
                                }
                                catch { currentQty = 0; }
                                // Math.Abs passes the stored quantity as a positive figure, so a
                                // stored negative RealQty counts by its size. A false result
                                // rejects the row and puts the cursor on the row's item cell in
                                // column 1.
                                if (!db.StockStoreMndInvSal(FlxInv.GetData(r, 1) + "", int.Parse(CmbLegate.SelectedValue.ToString()), double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(r, 12) + "")), int.Parse(SharedSV.TString.TEmpty((FlxInv.GetData(r, 6)).ToString())), Math.Abs(currentQty)))
                                {
                                    MessageBox.Show(LangArEn == 0 ? "كمية الصنف المدخلة في السطر [ " + r.ToString() + " ] أكبر من الكمية الفعلية الذي يمتلكه هذا المندوب " : "Amount of product was introduced in the line [" + r.ToString() + "] is greater than the actual amount, which is owned by the delegate", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    FlxInv.Row = r;
                                    FlxInv.Col = 1;
                                    FlxInv.Focus();
                                    return false;
                                }
                            }
                            else
                            {
                                try
                                {
                                    // Same sum as the delegate query, but it matches CusVenNo
                                    // against the customer number text instead of MndNo.
                                    currentQty = db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.IfDel = 0 and T_INVDET.ItmNo = {0} and T_INVHED.InvHed_ID = {1} and T_INVHED.CusVenNo = {2} ;", FlxInv.GetData(r, 1) + "", this.data_this.InvHed_ID, txtCustNo.Text).First() + 0;
                                }
                                catch { currentQty = 0; }
                                // StockStoreCustInvSal receives the customer number text, the
                                // column 12 quantity, the column 6 store and the absolute stored
                                // quantity. A false result rejects the row.
                                if (!db.StockStoreCustInvSal(FlxInv.GetData(r, 1) + "", txtCustNo.Text, double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(r, 12) + "")), int.Parse(SharedSV.TString.TEmpty((FlxInv.GetData(r, 6)).ToString())), Math.Abs(currentQty)))
                                {
                                    MessageBox.Show(LangArEn == 0 ? "كمية الصنف المدخلة في السطر [ " + r.ToString() + " ] أكبر من الكمية الفعلية الذي يمتلكه هذا العميل / المورد " : "Amount of product was introduced in the line [" + r.ToString() + "] is greater than the actual amount, which is owned by the Cust / Supp", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    FlxInv.Row = r;
                                    FlxInv.Col = 1;
                                    FlxInv.Focus();
                                    return false;
                                }
                            }

                        }
                        else
                        {
                            // A new invoice uses the Return variants with 0 as the last argument.
                            // Index 1 calls StockStoreMndReturn with the delegate; any other
                            // positive index calls StockStoreCustReturn with the customer number.
                            // Either failure points at column 1 of the row.
                            if (CmbInvSide.SelectedIndex == 1)
                            {
                                if (!db.StockStoreMndReturn(FlxInv.GetData(r, 1) + "", int.Parse(CmbLegate.SelectedValue.ToString()), double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(r, 12) + "")), int.Parse(SharedSV.TString.TEmpty((FlxInv.GetData(r, 6)).ToString())), 0))
                                {
                                    MessageBox.Show(LangArEn == 0 ? "كمية الصنف المدخلة في السطر [ " + r.ToString() + " ] أكبر من الكمية الفعلية الذي يمتلكه هذا المندوب " : "Amount of product was introduced in the line [" + r.ToString() + "] is greater than the actual amount, which is owned by the delegate", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    FlxInv.Row = r;
                                    FlxInv.Col = 1;
                                    FlxInv.Focus();
                                    return false;
                                }
                            }
                            else
                                if (!db.StockStoreCustReturn(FlxInv.GetData(r, 1) + "", txtCustNo.Text, double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(r, 12) + "")), int.Parse(SharedSV.TString.TEmpty((FlxInv.GetData(r, 6)).ToString())), 0))
                            {
                                MessageBox.Show(LangArEn == 0 ? "كمية الصنف المدخلة في السطر [ " + r.ToString() + " ] أكبر من الكمية الفعلية الذي يمتلكه هذا العميل / المورد " : "Amount of product was introduced in the line [" + r.ToString() + "] is greater than the actual amount, which is owned by the Cust / Supp", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                FlxInv.Row = r;
                                FlxInv.Col = 1;
                                FlxInv.Focus();
                                return false;
                            }
                        }
                    }
                }
            }
            // These header checks run only when editing a stored invoice.
            if (this.State == FormState.Edit)
            {
                // Looks up the invoice stored under SharedSV.InvTyp with the number now in
                // textBox_ID. A match with a non-empty InvNo or a positive id that is not this
                // invoice means the number is taken. When the edited record matches itself, the
                // check passes.
                T_INVHED headObj = db.StockInvHead(SharedSV.InvTyp, textBox_ID.Text);
                if ((!String.IsNullOrEmpty(headObj.InvNo) || headObj.InvHed_ID > 0) && headObj.InvHed_ID != this.data_this.InvHed_ID)
                {
                    MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.textBox_ID.Focus();
                    return false;
                }
                else if ((data_this.PaymentOrderTyp > 0 && CmbInvSide.SelectedIndex <= 0))
                {
                    // The branch above fires when the stored invoice has a positive
                    // PaymentOrderTyp but the side is now 0 or unselected. A null PaymentOrderTyp
                    // compares false with > 0, so it does not trigger that branch.
                    MessageBox.Show(LangArEn == 0 ? "هذه فاتورة مبيعات صرف بضاعة ولايمكن تغييرها الى مبيعات \n دون تحديد جهة الصرف - مندوب - عميل - مورد" : "This is a commodity exchange sales invoice can not be changed to sales", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                else if ((data_this.PaymentOrderTyp.GetValueOrDefault() <= 0 && CmbInvSide.SelectedIndex > 0))
                {
                    // The opposite change is blocked too: a stored PaymentOrderTyp that is null or
                    // not positive cannot be switched to a side above 0 (GetValueOrDefault gives 0
                    // for null). Together, these two branches keep the invoice kind fixed across
                    // edits.
                    MessageBox.Show(LangArEn == 0 ? "هذه فاتورة مبيعات ولايمكن تغييرها الى مبيعات صرف بضاعة" : "These sales invoice can not be changed to a commodity exchange sales", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            // For credit sales, the customer account itself is checked: it must exist, stay within
            // its credit limit and allow credit sales. SSSLev "M" skips the whole block.
            if ((checkBox_Credit.Checked && SharedSV.SSSLev != "M"))
            {
                // Only an account at Lev 4 with Sts 0 whose number equals the customer box
                // qualifies. Any other account gives an empty list and the suspended-account
                // message.
                List<T_AccDef> CutomerAcc = db.T_AccDefs.Where(er => er.Lev == 4 && er.Sts == 0 && er.AccDef_No == txtCustNo.Text).OrderBy(er => er.AccDef_No).ToList();
                if (!(CutomerAcc.Count() > 0))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                try
                {
                    // Debit is the sum of positive gdValue lines for the account, counting only
                    // journal heads whose gdLok is 0. If the query throws, Debit is set to 0.
                    CutomerAcc.First().Debit =
                    db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", CutomerAcc.First().AccDef_No).FirstOrDefault();
                }
                catch { CutomerAcc.First().Debit = 0; }
                try
                {
                    // Credit sums the negative lines and applies Math.Abs, so it is stored as a
                    // positive figure. Lines of -30 and -20 give 50.
                    CutomerAcc.First().Credit =
                    Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", CutomerAcc.First().AccDef_No).FirstOrDefault());
                }
                catch { CutomerAcc.First().Credit = 0; }
                try
                {
                    // Balance is the signed sum of all lines on unlocked heads. With the credit
                    // lines above and 80 of debit lines, it is 30. Only Balance is read in the
                    // limit test that follows.
                    CutomerAcc.First().Balance =
                    db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", CutomerAcc.First().AccDef_No).FirstOrDefault();
                }
                catch { CutomerAcc.First().Balance = 0; }
                var xdo = CutomerAcc[0];
                // The credit part of this invoice is added to the current balance and compared
                // with MaxLemt. With a balance of 800, MaxLemt 1000 and credit 200, 1000 >= 1000
                // is rejected, while 199.99 passes. A MaxLemt of 0 or null means no limit.
                if (((xdo.Balance ?? 0) + this.doubleInput_CreditLoc.Value >= (xdo.MaxLemt ?? 0) && ((xdo.MaxLemt ?? 0) != 0 || (xdo.MaxLemt ?? 0) != 0)))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                // StopInvTyp 1 bars cash sales for this account and 2 bars credit sales. This
                // block runs only when the credit box is checked, so a StopInvTyp of 2 always
                // rejects here. New invoices are checked again near the end of the method.
                if (xdo.StopInvTyp == 1)
                {
                    if (checkBox_Chash.Checked)
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالنقدي " : "Can not complete the operation .. This is because the customer's account is not authorized to Cash Sales", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }
                else if (xdo.StopInvTyp == 2)
                {
                    if (checkBox_Credit.Checked)
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالآجل " : "Can not complete the operation .. This is because the customer's account is not authorized to Future Sales", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }
            }
            // Fetches the current user's permission row through dbc. The journal-account checks
            // below run only when CreateGaid is 1 (null counts as 0) and SharedSV.SSSTyp is not 0.
            T_Permissions UserPer = this.dbc.Get_PermissionID(SharedSV.UserID);
            if ((((UserPer.CreateGaid == null) ? 0 : UserPer.CreateGaid.Value) == 1 && SharedSV.SSSTyp != 0))
            {
                // Each payment part with a positive amount needs both of its journal account boxes
                // filled. Cash uses txtCredit1 and txtDebit1, credit uses the boxes numbered 2,
                // and network uses the boxes numbered 3. For each pair, the credit side is tested
                // before the debit side.
                if (txtPaymentLoc.Value > 0 && String.IsNullOrEmpty(txtCredit1.Text))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد النقدي ..  تاكد من تعبئة الحسابات المطلوبة من شاشة تعيين نقاط البيع " : "You can not complete the operation .. Make sure the creditor under the party .. see set POS users Form", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                if (txtPaymentLoc.Value > 0 && String.IsNullOrEmpty(txtDebit1.Text))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد النقدي ..  تاكد من تعبئة الحسابات المطلوبة من شاشة تعيين نقاط البيع " : "You can not complete the operation .. Make sure the debtor under the party .. see set POS users Form", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                // A zero credit amount needs no accounts, so these boxes may stay empty on a pure
                // cash sale.
                if (doubleInput_CreditLoc.Value > 0 && String.IsNullOrEmpty(txtCredit2.Text))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد الآجل ..  تاكد من تعبئة الحسابات المطلوبة من شاشة تعيين نقاط البيع " : "You can not complete the operation .. Make sure the creditor under the party .. see set POS users Form", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                if (doubleInput_CreditLoc.Value > 0 && String.IsNullOrEmpty(txtDebit2.Text))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد الآجل ..  تاكد من تعبئة الحسابات المطلوبة من شاشة تعيين نقاط البيع " : "You can not complete the operation .. Make sure the debtor under the party .. see set POS users Form", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                // Likewise, the network boxes matter only when a network amount is entered.
                if (doubleInput_NetWorkLoc.Value > 0 && String.IsNullOrEmpty(txtCredit3.Text))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد الشبكة ..  تاكد من تعبئة الحسابات المطلوبة من شاشة تعيين نقاط البيع " : "You can not complete the operation .. Make sure the creditor under the party .. see set POS users Form", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                if (doubleInput_NetWorkLoc.Value > 0 && String.IsNullOrEmpty(txtDebit3.Text))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد الشبكة ..  تاكد من تعبئة الحسابات المطلوبة من شاشة تعيين نقاط البيع " : "You can not complete the operation .. Make sure the debtor under the party .. see set POS users Form", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                // The debit account is looked up by the Tag of its text box, not by its text. If
                // anything in this block throws, the empty catch lets the save (a null Tag finds no account)
                // continue without this check.
                try
                {
                    // For a positive cash amount, the cash debit account must be a Lev 4, Sts 0
                    // account and must stay under its MaxLemt once the cash amount is added.
                    if (txtPaymentLoc.Value > 0)
                    {
                        List<T_AccDef> Debitor = db.T_AccDefs.Where(er => er.Lev == 4 && er.Sts == 0).Where(er => er.AccDef_No == Convert.ToString(txtDebit1.Tag)).OrderBy(er => er.AccDef_No).ToList();
                        if (!(Debitor.Count() > 0))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                        // Debit, Credit and Balance are worked out with the same three ledger
                        // queries used for the customer account above, each falling back to 0 if
                        // it throws.
                        try
                        {
                            Debitor.First().Debit =
                            db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", Debitor.First().AccDef_No).FirstOrDefault();
                        }
                        catch { Debitor.First().Debit = 0; }
                        try
                        {
                            Debitor.First().Credit =
                            Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", Debitor.First().AccDef_No).FirstOrDefault());
                        }
                        catch { Debitor.First().Credit = 0; }
                        try
                        {
                            Debitor.First().Balance =
                            db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", Debitor.First().AccDef_No).FirstOrDefault();
                        }
                        catch { Debitor.First().Balance = 0; }
                        var xdo = Debitor[0];
                        // Only the cash amount, not the invoice total, is added to Balance. The
                        // same >= rule applies, and a zero MaxLemt again means no limit.
                        if (((xdo.Balance ?? 0) + this.txtPaymentLoc.Value >= (xdo.MaxLemt ?? 0) && ((xdo.MaxLemt ?? 0) != 0 || (xdo.MaxLemt ?? 0) != 0)))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                }
                catch { }
                try
                {
                    // The credit part repeats the debit-account check for the account held in
                    // txtDebit2.Tag, adding doubleInput_CreditLoc to its balance.
                    if (doubleInput_CreditLoc.Value > 0)
                    {
                        List<T_AccDef> Debitor = db.T_AccDefs.Where(er => er.Lev == 4 && er.Sts == 0).Where(er => er.AccDef_No == Convert.ToString(txtDebit2.Tag)).OrderBy(er => er.AccDef_No).ToList();
                        if (!(Debitor.Count() > 0))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                        try
                        {
                            Debitor.First().Debit =
                            db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", Debitor.First().AccDef_No).FirstOrDefault();
                        }
                        catch { Debitor.First().Debit = 0; }
                        try
                        {
                            Debitor.First().Credit =
                            Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", Debitor.First().AccDef_No).FirstOrDefault());
                        }
                        catch { Debitor.First().Credit = 0; }
                        try
                        {
                            Debitor.First().Balance =
                            db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", Debitor.First().AccDef_No).FirstOrDefault();
                        }
                        catch { Debitor.First().Balance = 0; }

                        var xdo = Debitor[0];
                        // With a balance of 500, MaxLemt 600 and credit 100, the sum reaches 600
                        // and the save is rejected.
                        if (((xdo.Balance ?? 0) + this.doubleInput_CreditLoc.Value >= (xdo.MaxLemt ?? 0) && ((xdo.MaxLemt ?? 0) != 0 || (xdo.MaxLemt ?? 0) != 0)))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                }
                catch { }
                try
                {
                    // The network part does the same for txtDebit3.Tag with
                    // doubleInput_NetWorkLoc. Its own empty catch likewise lets the save continue
                    // if anything throws.
                    if (doubleInput_NetWorkLoc.Value > 0)
                    {
                        List<T_AccDef> Debitor = db.T_AccDefs.Where(er => er.Lev == 4 && er.Sts == 0).Where(er => er.AccDef_No == Convert.ToString(txtDebit3.Tag)).OrderBy(er => er.AccDef_No).ToList();
                        if (!(Debitor.Count() > 0))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                        try
                        {
                            Debitor.First().Debit =
                            db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", Debitor.First().AccDef_No).FirstOrDefault();
                        }
                        catch { Debitor.First().Debit = 0; }
                        try
                        {
                            Debitor.First().Credit =
                            Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", Debitor.First().AccDef_No).FirstOrDefault());
                        }
                        catch { Debitor.First().Credit = 0; }
                        try
                        {
                            Debitor.First().Balance =
                            db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", Debitor.First().AccDef_No).FirstOrDefault();
                        }
                        catch { Debitor.First().Balance = 0; }

                        var xdo = Debitor[0];
                        // Same limit test as above, using the network amount.
                        if (((xdo.Balance ?? 0) + this.doubleInput_NetWorkLoc.Value >= (xdo.MaxLemt ?? 0) && ((xdo.MaxLemt ?? 0) != 0 || (xdo.MaxLemt ?? 0) != 0)))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                }
                catch { }
            }

            // Asking to post a tax journal with zero tax is a Yes/No question rather than a hard
            // stop. No returns false with tab 5 selected; Yes continues.
            if ((checkBox_CostGaidTax.Checked && txtTotTax.Value <= 0))
            {
                if ((MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر هل انت متأكد من حفظ الفاتورة؟" : "You can not set up an accounting support tax and the total tax is equal to zero.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.No))
                {
                    superTabControl_Info.SelectedTabIndex = 5;
                    return false;
                }
                // On Yes, the tax-journal box is cleared, so the save goes on without a tax
                // journal. This change stays on the form even if a later check fails.
                checkBox_CostGaidTax.Checked = false;
            }
            // A discount journal with zero discount is always refused, with no option to continue.
            if ((checkBox_GaidDis.Checked && txtTotDis.Value <= 0))
            {
                MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الخصم واجمالي الخصم يساوي صفر" : "You can not set up an accounting support Discount and the total Discount is equal to zero.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                superTabControl_Info.SelectedTabIndex = 5;
                return false;
            }
            // Loyalty points are checked only when a points discount is entered, a customer number
            // is given and the points switch is on. The amount compared at the end is
            // txtPointCount.
            if ((txtDiscoundPoints.Value > 0 && !(String.IsNullOrEmpty(txtCustNo.Text))) && switchButton_PointActiv.IsOn)
            {
                // qtyDue collects the points this customer is owed: the TotPoints stored on the
                // account plus the points earned on past invoices.
                double qtyDue = 0;
                var _Reportsitems = new RepShow();
                // Joins invoice lines to their heads and related tables. Besides T_INVHED, only
                // T_Items and T_CATEGORY take part in the filter and fields below.
                _Reportsitems.Tables = @" T_INVDET LEFT OUTER JOIN T_INVHED ON T_INVDET.InvId = T_INVHED.InvHed_ID LEFT OUTER JOIN T_INVSETTING ON T_INVHED.InvTyp = T_INVSETTING.InvID  LEFT OUTER JOIN T_Curency ON T_INVHED.CurTyp = T_Curency.Curency_ID LEFT OUTER JOIN T_CstTbl ON T_INVHED.InvCstNo = T_CstTbl.Cst_ID LEFT OUTER JOIN T_Mndob ON T_INVHED.MndNo = T_Mndob.Mnd_ID LEFT OUTER JOIN T_Items ON T_INVDET.ItmNo = T_Items.Itm_No LEFT OUTER JOIN T_CATEGORY ON T_Items.ItmCat = T_CATEGORY.CAT_ID LEFT OUTER JOIN T_SYSSETTING ON T_INVHED.CompanyID = T_SYSSETTING.SYSSETTING_ID ";
                // Selects non-deleted invoices of InvTyp 1 marked IsPoints for this customer, in
                // categories with positive TotalPurchaes and TotalPoint, grouped by item category.
                // Single quotes in the customer number are doubled so the value stays inside the
                // SQL literal. On edit, the invoice being saved is left out so its own lines are
                // not counted.
                _Reportsitems.Rule = " Where T_INVHED.InvTyp = 1  and  T_INVHED.IfDel != 1 and T_INVHED.IsPoints = 1 and CusVenNo = '" + txtCustNo.Text.Replace("'", "''") + @"' and T_CATEGORY.TotalPurchaes > 0 and T_CATEGORY.TotalPoint > 0 " + (this.State == FormState.Edit ? (" and InvHed_ID != " + this.data_this.InvHed_ID) : " ") + " group by T_items.ItmCat";
                // For each category, PointsCount is the whole number of TotalPurchaes steps in the
                // summed rounded amount, times TotalPoint, or 0 if that is not positive. For 250
                // of purchases, TotalPurchaes 100 and TotalPoint 5, CONVERT(INT, 2.5) gives 2, so
                // PointsCount is 10.
                _Reportsitems.Fields = @" sum (Round(T_InvDet.Amount,2)) as Amount,T_items.ItmCat ,case when  CONVERT(INT,(sum(Round(T_InvDet.Amount,2)) / (select T_CATEGORY.TotalPurchaes from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat))) * (select T_CATEGORY.TotalPoint from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat) > 0 then  CONVERT(INT,(sum(Round(T_InvDet.Amount,2)) / (select T_CATEGORY.TotalPurchaes from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat))) * (select T_CATEGORY.TotalPoint from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat) else 0 end as PointsCount ";
                try
                {
                    // Save runs the query and returns a RepShow whose RepData is copied into
                    // SharedSV.RepData, which the count below reads. A failure shows only the
                    // exception text and continues.
                    _Reportsitems = _Reportsitems.Save();
                    SharedSV.RepData = _Reportsitems.RepData;
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
                try
                {
                    // Starts from the TotPoints stored on the customer's account. Any exception,
                    // such as from a null TotPoints, leaves 0.
                    qtyDue = db.StockAccDefWithOutBalance(txtCustNo.Text).TotPoints.Value;
                }
                catch { qtyDue = 0; }
                if (SharedSV.RepData.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < SharedSV.RepData.Tables[0].Rows.Count; i++)
                    {
                        // Column 0 is the category amount and column 2 its PointsCount; only
                        // categories with a positive amount add their points. With 40 stored and
                        // categories giving 10 and 6, qtyDue is 56.
                        if (double.Parse(SharedSV.TString.TEmpty(SharedSV.RepData.Tables[0].Rows[i][0].ToString())) > 0)
                        {
                            qtyDue = qtyDue + double.Parse(SharedSV.TString.TEmpty(SharedSV.RepData.Tables[0].Rows[i][2].ToString()));
                        }
                    }
                }

                // The points asked for in txtPointCount must not exceed qtyDue. With qtyDue at 56,
                // 56 passes and 57 fails.
                if (qtyDue < txtPointCount.Value)
                {
                    MessageBox.Show(LangArEn == 0 ? "إجمالي قيمة خصم النقاط .. أكبر من اجمالي النقاط المستحقة لهذا العميل " : "The total value of discount points .. greater than the total points hosted by that client", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

            }

            {
                // The final block repairs dates rather than rejecting them: an invalid Gregorian
                // or Hijri date is replaced with SharedSV.Gdate or SharedSV.Hdate in yyyy/MM/dd
                // form.
                if ((!SharedSV.CheckDate(txtGDate.Text)))
                {
                    txtGDate.Text = n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd");
                }
                if ((!SharedSV.CheckDate(txtHDate.Text)))
                {
                    txtHDate.Text = n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd");
                }
                // For new invoices outside SSSLev "M", the customer's StopInvTyp is checked again
                // through StockAccDefWithOutBalance, so cash invoices are covered too, not only
                // credit ones. The lookup uses the customer box even when it is empty.
                if (SharedSV.SSSLev != "M" && this.State == FormState.New)
                {
                    var xdo = db.StockAccDefWithOutBalance(txtCustNo.Text);
                    if (xdo.StopInvTyp == 1)
                    {
                        if (checkBox_Chash.Checked)
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالنقدي " : "Can not complete the operation .. This is because the customer's account is not authorized to Cash Sales", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                    else if (xdo.StopInvTyp == 2)
                    {
                        if (checkBox_Credit.Checked)
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالآجل " : "Can not complete the operation .. This is because the customer's account is not authorized to Future Sales", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                }
                // The table and delivery rules apply only when SSSLev is R, C or H.
                if ((SharedSV.SSSLev == "R" || SharedSV.SSSLev == "C") || SharedSV.SSSLev == "H")
                {

                    // An inside order on a new invoice needs a non-zero table number, unless flag
                    // 36 of SharedSV.Settings_Sys.Seting is set. The table box is also enabled so
                    // it can be filled in.
                    if (switch_InSide.Value && txtTable.Value == 0 && this.State == FormState.New && !SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 36))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون تحديد رقم الطاولة" : "Can not save without Table No", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        txtTable.Focus();
                        txtTable.Enabled = true;
                        return false;
                    }
                    // A delivery needs a customer name, then a driver name; the name is checked
                    // first. Focus for a missing name goes to the customer number box.
                    if (switch_Dilevry.Value && txtCustName.Text == string.Empty)
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون إسم العميل" : "Can not save without the customer's Name.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        txtCustNo.Focus();
                        return false;
                    }

                    if (switch_Dilevry.Value && textBox_Driver.Text == string.Empty)
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون إسم السائق" : "Can not save without the Driver Name.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        textBox_Driver.Focus();
                        return false;
                    }
                }
                try
                {
                    // The fiscal-year window applies only when AccCusDes and AccSupDes both hold
                    // valid dates. The invoice date must lie between AccSupDes as the earliest and
                    // AccCusDes as the latest, with both ends included. Any exception, such as a
                    // date that fails to convert, skips this check.
                    if (SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) && SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()))
                    {
                        if (!((Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) <= Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes)) && (Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) >= Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes))))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                }
                catch
                {

                }
                // A return invoice needs a reference in txtRef to the sale it returns. Its message
                // has a single text and its own caption, without the LangArEn choice.
                if (switchButtonItem_IsReturn.IsOn)
                {
                    if (Convert.ToString(txtRef.Text).Length <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show("لم يتم حفظ الفاتورة يجب اختيار فاتورة البيع المراد ارجاع الاصناف فيها","تنبية",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        return false;
                    }
                }
            }
            // Reached only when no check above has returned false.
            return true;
        }

    }
}
