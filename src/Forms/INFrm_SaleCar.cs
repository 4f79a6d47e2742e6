/*
 * Checks a car sale invoice before it is saved. It returns false at the first rule that fails,
 * after showing a message in Arabic or English. ValidData reads the header controls, the FlxInv
 * item grid, the user flags in SharedSV.UserPassQty, the system settings, and database sums
 * through db. Header and payment rules run first, then each filled grid row, then the edit locks,
 * account limits, points, dates and the fiscal year. Some rules change the form: a refused stock
 * line loses its quantity, invalid dates are replaced, a due date may be filled in, and
 * SharedSV.RepData is overwritten.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using C1.Win.C1FlexGrid;
using System.Drawing.Printing;
using Library.RepShow;
using RalteRex.SharedV;
using RalteRex.DbClasses.linqC;
using System.Linq;
using DevComponents.DotNetBar;
using System.Net.Http;
using System.Transactions;

namespace RalteRex.Forms
{
    public partial class INFrm_SaleCar : Form
    {
        /// <summary>
        /// Runs every pre-save rule for the sale invoice in order and stops at the first failure.
        /// It shows a message in Arabic or English according to LangArEn, usually focuses the
        /// offending control, and returns false. The method returns true only when every rule
        /// passes.
        /// </summary>
        private bool ValidData()
        {
            // Text holding a single space is treated as empty.
            if (CmbCarComp.Text == "" || CmbCarComp.Text == " ")
            {
                // Every message below follows the same pattern. LangArEn equal to 0 picks the
                // Arabic text and any other value picks English, SharedSV.ProdectNam is the
                // caption, and the Hand icon marks a blocking error. The header rules form one
                // else-if chain, so only the first failing header rule is reported.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "الرجاء ادخال بعض ماركات السيارات" : "Please iNsert some Car Companies", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                // Focus sends the user back to the combo that failed. The next save attempt runs
                // the whole chain again from the first rule.
                CmbCarComp.Focus();
                return false;
            }
            else if (CmbCarType.Text == "" || CmbCarType.Text == " ")
            {
                // Reached only when a car company is filled. The car type combo is then required,
                // and a single space again counts as empty.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "الرجاء تحديد نواع السيارة  " : "Please Specify the type of Car", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                CmbCarType.Focus();
                return false;
            }
            else if (textBox_ID.Text == "0" || textBox_ID.Text == "")
            {
                // Only the exact texts "0" and "" are refused here. Any other text in the number
                // box, numeric or not, moves on to the next rule.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                textBox_ID.Focus();
                return false;
            }
            else if (checkBox_Credit.Checked && txtCustNo.Text == "" && SharedSV.SSSLev != "M")
            {
                // A credit invoice without a customer number stops here, except for users whose
                // SSSLev is "M". A cash invoice needs no customer at this step.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة آجلة بدون رقم حساب العميل" : "Can not save without the customer's account number.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                txtCustNo.Focus();
                return false;
            }
            else if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) && (txtDueAmountLoc.Value == 0 || txtDueAmountLoc.Value == 0))
            {
                // Reached when the user lacks quantity flag 9 and the local net amount is zero. A
                // user holding flag 9 can save a zero-net invoice. No control receives focus for
                // this rule.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }
            else if (txtTotalQ.Value <= 0)
            {
                // The total quantity must be above zero for every user. No permission flag relaxes
                // this rule, and it runs before any grid row is inspected.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }
            else if (CmbLegate.SelectedIndex <= 0 && CmbInvSide.SelectedIndex == 1)
            {
                // Side index 1 is the delegate side. A delegate combo at index 0, or with no
                // selection (index -1), counts as no delegate here.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب تحديد المندوب الخارجي لهذه البضاعة قبل إتمام عملية الحفظ" : "You must specify the external representative of these goods ", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                CmbLegate.Focus();
                return false;
            }
            else if (CmbInvSide.SelectedIndex > 1 && txtCustNo.Text == "" && SharedSV.SSSLev != "M")
            {
                // Every side index above 1 is treated as a customer/supplier side and needs
                // txtCustNo filled, except for users at level "M".
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب تحديد العميل / المورد لهذه البضاعة قبل إتمام عملية الحفظ" : "You must specify the Customer/Supplier of these goods ", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                txtCustNo.Focus();
                return false;
            }
            else if (SharedSV.TString.ChkStatShow(_SysSetting.Seting, 7) && CmbLegate.SelectedIndex == 0)
            {
                // System setting 7 requires a delegate on every invoice, whatever the side. In
                // this rule only index 0 triggers the message, so an index of -1 passes.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب تحديد  المندوب  قبل إتمام عملية الحفظ" : "You must specify the  delegate  before the completion of the process of Save", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                CmbLegate.Focus();
                return false;
            }
            else if (SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 38) && txtCustNo.Text == "" && SharedSV.SSSLev != "M")
            {
                // Setting 38 of SharedSV.Settings_Sys requires a customer on every invoice. It is
                // again waived for level "M" users.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب تحديد  العميل  قبل إتمام عملية الحفظ" : "You must specify the  Customer  before the completion of the process of Save", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                txtCustNo.Focus();
                return false;
            }
            else if (Math.Round(txtPaymentLoc.Value + doubleInput_NetWorkLoc.Value + doubleInput_CreditLoc.Value, 2) != Math.Round(checkBox_CostGaidTax.Checked ? txtDueAmountLoc.Value-txtTotTax.Value : txtDueAmountLoc.Value, 2))
            {
                // Reached when cash plus network plus credit, rounded to two decimals, differs
                // from the net due. With checkBox_CostGaidTax checked, the tax is removed from the
                // target first. For example, 115 due with 15 tax needs payments of 100, such as 60
                // cash plus 40 network. Because both sides are rounded, 99.999 and 100 compare as
                // equal.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب ان يكون مجموع المدفوعات النقدية والآجلة مساوية لصافي الفاتورة .. يرجى التاكد من المدفوعات!" : "You must be the total cash payments and futures is equal to the net invoice .. Please confirm the payments!", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                // Tab 1 of superTabControl_Info is brought forward before the focus call. The
                // other payment rules below select the same tab.
                superTabControl_Info.SelectedTabIndex = 1;
                txtPaymentLoc.Focus();
                return false;
            }
            else if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) && checkBox_Chash.Checked && txtPaymentLoc.Value <= 0 && doubleInput_NetWorkLoc.Value <= 0)
            {
                // A cash invoice needs some cash or network payment above zero, so a cash invoice
                // paid only through the credit box is refused. Quantity flag 9 lifts this rule, as
                // it does for the zero-net rule above.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لايمكن الحفظ كفاتورة نقدية واجمالي المدفوعات النقدية أصغر من او يساوي الصفر " : "You can not save a bill in cash and total cash payments smaller than or equal to zero", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                superTabControl_Info.SelectedTabIndex = 1;
                txtPaymentLoc.Focus();
                return false;
            }
            else if (checkBox_Credit.Checked && doubleInput_CreditLoc.Value <= 0 && doubleInput_NetWorkLoc.Value <= 0)
            {
                // A credit invoice needs a positive credit or network amount. No permission flag
                // waives this rule.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لايمكن الحفظ كفاتورة آجلة واجمالي المدفوعات الآجلة أصغر من او يساوي الصفر " : "You can not save a bill futures and futures total payments smaller than or equal to zero", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                superTabControl_Info.SelectedTabIndex = 1;
                doubleInput_CreditLoc.Focus();
                return false;
            }


            // The discount cap applies only when MaxDiscountSals is positive. A null permission or
            // value throws an exception, which is swallowed, so the cap is skipped.
            try
            {
                // The cap is a strict upper bound. With MaxDiscountSals at 10, a discount of
                // exactly 10 is accepted and 10.5 is refused.
                if (permission.MaxDiscountSals.Value > 0 && txtDiscountP.Value > permission.MaxDiscountSals.Value)
                {
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لقد تجاوزت نسبة الخصم المسموحة لك .. يرجى تعديل نسبة الخصم والمحاولة مرة اخرى " : "Error in Discount % .. check it and try again", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    txtDiscountP.Focus();
                    return false;
                }

            }
            catch { }
            #region Validate all Records
            // iiCnt is the grid row being checked. It advances only at the bottom of the loop
            // body, and every failing rule returns, so each row is visited once, from top to
            // bottom.
            int iiCnt = 1;

            // Row 0 is the grid header. Rows whose item cell (column 1) is empty are skipped, so
            // trailing blank rows do not block the save.
            while (iiCnt < FlxInv.Rows.Count)
            {
                // Prefixing with "" turns a null cell into an empty string, so both null and blank
                // item cells mark the row as unused without throwing.
                if ("" + FlxInv.GetData(iiCnt, 1) != "")
                {

                    // Columns 1 through 6 must all be filled for an item row.
                    for (int x = 1; x < 7; x++)
                    {
                        // The first empty cell among columns 1 to 6, scanning left to right, is
                        // the one reported and selected.
                        if ("" + FlxInv.GetData(iiCnt, x) == "")
                        {
                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من تعبئة جميع البيانات المطلوبة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            // Setting Row and Col moves the grid cursor onto the missing cell
                            // before focus, so the user lands directly on it.
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = x;
                            FlxInv.Focus();
                            return false;
                        }
                    }
                    // TEmpty maps an empty cell to "0", so an empty quantity and a zero quantity
                    // are both rejected.
                    if (SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 7)) == "0")
                    {
                        // The cursor goes to column 7, the quantity cell. The stock rules further
                        // down multiply this same cell by the unit factor.
                        System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        FlxInv.Row = iiCnt;
                        FlxInv.Col = 7;
                        FlxInv.Focus();
                        return false;
                    }

                    // Stores listed in _StorePr are blocked for this user. The block applies only
                    // to new invoices, so existing invoices that use those stores can still be
                    // edited.
                    if (_StorePr.Contains(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6).ToString())) && State == FormState.New)
                    {
                        // Column 6 holds the store number and was already required to be non-empty
                        // above, so ToString here has a value. The store number is normalized by
                        // TEmpty before the lookup, and the same text appears in brackets in the
                        // message.
                        System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "تم حظر استخدام المستودع رقم  [ " + SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6).ToString()) + " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  " : " The use of the repository has been blocked [" + SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6).ToString()) + "] .. please see User Permissions", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        FlxInv.Row = iiCnt;
                        FlxInv.Col = 6;
                        FlxInv.Focus();
                        return false;
                    }
                    // Stock availability is checked only for plain sales. Delivery-side invoices
                    // are checked further down against the goods held by the delegate or customer.
                    if (CmbInvSide.SelectedIndex <= 0)
                    {
                        // Any exception inside this block is caught silently, such as text in
                        // columns 7, 11, 24 or 32 that does not parse as a number. The row then
                        // moves on to the later rules without a stock result.
                        try
                        {
                            // Requested base quantity for the line: the entered quantity (column
                            // 7) times the unit factor in column 11. For example, 2 units with a
                            // factor of 12 require 24 base units in stock.
                            double dblQty = double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 7))) * double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 11)));
                            // Lines whose column 32 holds 3 skip the stock check entirely. Any
                            // other value, including an empty cell read as 0, is checked against
                            // the available quantity in column 24.
                            if (double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 32))) != 3)
                            {
                                #region Server contral
                                // With nothing available (column 24 at zero or below), a new
                                // invoice is always rejected unless the user holds quantity flag
                                // 1. An edited invoice also counts what this invoice already took
                                // from stock, through StockItmQtyInv.
                                if (double.Parse(FlxInv.GetData(iiCnt, 24).ToString()) <= 0)
                                {
                                    // Quantity flag 1 in SharedSV.UserPassQty allows selling with
                                    // no stock. Users holding it skip both the new and the edit
                                    // checks in this branch.
                                    if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 1))
                                    {
                                        if (State == FormState.New)
                                        {
                                            // For a new invoice, any requested quantity fails here
                                            // because nothing is in stock. The message repeats the
                                            // column 24 figure, for example 0 or -3.
                                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن البيع بأكثر من الكمية  " + double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 24))).ToString() + "راجع صلاحيات المستخدمين" : "Can't Sale More Than available Quantity " + double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 24))).ToString() + " Check the Users Authorizations", SharedSV.ProdectNam);
                                            // The line quantity is reset to zero before returning,
                                            // so the user has to re-enter it before saving again.
                                            FlxInv.SetData(iiCnt, 7, 0);
                                            // Returning right after column 7 is cleared means the
                                            // next save attempt stops at the quantity rule above
                                            // until a new quantity is typed.
                                            return false;
                                        }

                                        // In edit mode, the stock this saved invoice already took
                                        // (StockItmQtyInv for InvHed_ID and the item in column 1)
                                        // is added to column 24. For example, 0 available plus 4
                                        // already on the invoice allows a request of up to 4 base
                                        // units, and 5 is refused.
                                        if (State == FormState.Edit && db.StockItmQtyInv(data_this.InvHed_ID, FlxInv.GetData(iiCnt, 1).ToString()) + double.Parse(FlxInv.GetData(iiCnt, 24).ToString()) < dblQty)
                                        {
                                            // The message and the reset of column 7 match the
                                            // new-invoice case.
                                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن البيع بأكثر من الكمية  " + double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 24))).ToString() + "راجع صلاحيات المستخدمين" : "Can't Sale More Than available Quantity " + double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 24))).ToString() + " Check the Users Authorizations", SharedSV.ProdectNam);
                                            FlxInv.SetData(iiCnt, 7, 0);
                                            return false;
                                        }
                                    }
                                }
                                else if (double.Parse(FlxInv.GetData(iiCnt, 24).ToString()) < dblQty && !SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 1))
                                {
                                    // Reached when some stock is available but less than the
                                    // requested base quantity, and the user lacks flag 1. A new
                                    // invoice is refused outright, for example 5 available against
                                    // a request of 24.
                                    if (State == FormState.New)
                                    {
                                        // The message quotes only the available figure from column
                                        // 24, not the requested base quantity.
                                        System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن البيع بأكثر من الكمية  " + double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 24))).ToString() + "راجع صلاحيات المستخدمين" : "Can't Sale More Than available Quantity " + double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 24))).ToString() + " Check the Users Authorizations", SharedSV.ProdectNam);
                                        FlxInv.SetData(iiCnt, 7, 0);
                                        return false;
                                    }

                                    // When editing, the quantity this invoice already consumed is
                                    // added back before comparing. For example, 5 available plus 3
                                    // already on this invoice allows up to 8 base units.
                                    if (State == FormState.Edit && db.StockItmQtyInv(data_this.InvHed_ID, FlxInv.GetData(iiCnt, 1).ToString()) + double.Parse(FlxInv.GetData(iiCnt, 24).ToString()) < dblQty)
                                    {
                                        // As in the zero-stock branch, the cleared quantity forces
                                        // the user to re-enter column 7 before another save
                                        // attempt.
                                        System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن البيع بأكثر من الكمية  " + double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 24))).ToString() + "راجع صلاحيات المستخدمين" : "Can't Sale More Than available Quantity " + double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 24))).ToString() + " Check the Users Authorizations", SharedSV.ProdectNam);
                                        FlxInv.SetData(iiCnt, 7, 0);
                                        return false;
                                    }
                                }

                                #endregion
                            }
                        }
                        catch { }
                    }
                    // Expiry date (column 27) and batch number (column 35) are checked only when
                    // the expiry column is shown. Quantity flag 7 allows an expiry date without a
                    // batch number, and flag 8 allows a batch number without an expiry date.
                    if (FlxInv.Cols[27].Visible)
                    {
                        // Reached when the user lacks flag 7, column 27 holds a valid date and
                        // column 35 is empty. The cursor goes to the batch cell, because that is
                        // the missing half.
                        if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) && SharedSV.CheckDate("" + FlxInv.GetData(iiCnt, 27)) && "" + FlxInv.GetData(iiCnt, 35) == "")
                        {
                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the expiration date without Make No .. please see User Permissions", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = 35;
                            FlxInv.Focus();
                            return false;
                        }
                        // The mirror case: without flag 8, a batch number with an empty or invalid
                        // expiry date is refused, and the cursor goes to the expiry cell.
                        if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) && !SharedSV.CheckDate("" + FlxInv.GetData(iiCnt, 27)) && "" + FlxInv.GetData(iiCnt, 35) != "")
                        {
                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the Make No without expiration date .. please see User Permissions", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = 27;
                            FlxInv.Focus();
                            return false;
                        }
                    }

                    // Quantity flag 12 forbids a net total below cost. A failure while reading the
                    // values is logged and treated as a breach.
                    if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 12))
                    {
                        try
                        {
                            // The comparison uses invoice totals, not this row, so it gives the
                            // same answer on every row. It sits inside the row loop, so it runs
                            // only after a filled item row is reached, and the first such row
                            // decides the result.
                            if (txtDueAmountLoc.Value < txtInvCost.Value)
                            {
                                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة صافي قيمتها أقل من قيمة التكلفة" : "The net invoice can not be saved less than the cost value", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                                txtDueAmountLoc.Focus();
                                return false;
                            }
                        }
                        catch (Exception ee)
                        {
                            // The log entry is tagged "ValidData:". The user sees the same
                            // below-cost message as for a real breach, and the save stops.
                            SharedSV.DebLog.writeLog("ValidData:", ee, true);
                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة صافي قيمتها أقل من قيمة التكلفة" : "The net invoice can not be saved less than the cost value", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            txtDueAmountLoc.Focus();
                            return false;
                        }
                    }
                    #region Update СAR Sales Return
                    // Delivery-side lines (delegate or customer) go through return and issue
                    // checks. Edits recheck the totals against posted invoices, while new invoices
                    // ask the stock layer.
                    if (CmbInvSide.SelectedIndex > 0)
                    {
                        // In edit mode this invoice's old figures are already in the database. The
                        // rules therefore recompute sums from posted invoices instead of asking
                        // the stock layer.
                        if (State == FormState.Edit)
                        {
                            // Index 1 keys every query in this branch on the delegate number from
                            // CmbLegate. The other side indexes use the customer number instead.
                            if (CmbInvSide.SelectedIndex == 1)
                            {
                                // The three totals start at zero, so any step that fails below
                                // leaves its figure at zero rather than stopping the save.
                                double invMndSales = 0;
                                double invMndSalesRev = 0;
                                double invMndQty = 0;
                                #region  Invoice have Qty .. Try Or Catch

                                // ExecuteQuery receives the values for {0} to {2} as parameters
                                // rather than pasting them into the SQL text. int.Parse on the
                                // store or delegate value throws for non-numeric input, and the
                                // catch turns that into zero.
                                try
                                {
                                    // Total returned to this delegate for the item and store on
                                    // live type 3 invoices. Math.Abs is applied because the stored
                                    // quantity may carry a sign. A query failure, including a NULL
                                    // sum, counts as zero.
                                    invMndSales = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 3 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = {1} and T_INVHED.MndNo = {2} ;", FlxInv.GetData(iiCnt, 1).ToString(), int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6).ToString())), int.Parse(CmbLegate.SelectedValue.ToString())).First() + 0);

                                }
                                catch
                                {
                                    // A zero return total makes the balance rule below easier to
                                    // pass, because returns are the side that must be covered.
                                    invMndSales = 0;
                                }
                                // The loop sums over the whole grid, so splitting one item and
                                // store across several rows gives the same total as a single row.
                                try
                                {
                                    // Adds column 12 across all grid rows that share this row's
                                    // item (column 1) and store (column 6), not only the current
                                    // row.
                                    for (int ii = 1; ii < FlxInv.Rows.Count; ii++)
                                    {
                                        // Rows with an empty item cell are skipped first. The "" +
                                        // test keeps the ToString calls that follow from running
                                        // on null cells.
                                        if ("" + FlxInv.GetData(ii, 1) != "" && FlxInv.GetData(ii, 1).ToString() == FlxInv.GetData(iiCnt, 1).ToString() && FlxInv.GetData(ii, 6).ToString() == FlxInv.GetData(iiCnt, 6).ToString())
                                        {
                                            // TEmpty maps an empty column 12 to 0, so a row
                                            // without a quantity there adds nothing. Text that
                                            // does not parse throws, and the catch resets the
                                            // whole sum to zero.
                                            invMndSalesRev += double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(ii, 12)));
                                        }
                                    }
                                }
                                catch
                                {
                                    invMndSalesRev = 0;
                                }

                                // In this edit branch, data_this.InvHed_ID supplies {0} and is the
                                // saved invoice's own key. The item, store and delegate fill {1}
                                // to {3}.
                                try
                                {
                                    // Delegate sales for the item and store on live type 1
                                    // invoices, excluding this invoice itself so that its old
                                    // figures are not counted twice.
                                    invMndQty = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 1 and T_INVHED.IfDel = 0 and T_INVHED.InvHed_ID != {0} and T_INVDET.ItmNo = {1} and T_INVDET.StoreNo = {2} and T_INVHED.MndNo = {3} ;", data_this.InvHed_ID, FlxInv.GetData(iiCnt, 1).ToString(), int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6).ToString())), int.Parse(CmbLegate.SelectedValue.ToString())).First() + 0);
                                }
                                catch
                                {
                                    invMndQty = 0;
                                }
                                #endregion
                                // Delegate case: the quantity the delegate already sold on other
                                // live invoices of type 1, plus the return quantities of every
                                // grid row with the same item and store, must cover the total
                                // returned on live type 3 invoices. Otherwise this edit would
                                // leave the returns larger than the sales.
                                double totalSold = invMndQty + invMndSalesRev;
                                // For example, 10 sold elsewhere plus 5 on this grid against 12
                                // returned passes, because 15 is not below 12. Reducing this grid
                                // to 1 gives 11 and is refused. Equality passes.
                                if (totalSold < invMndSales)
                                {
                                    // The message names the grid row number iiCnt, counting from 1
                                    // after the header. No cell is selected for this rule.
                                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt.ToString() + " ] عليه حركة مرتجع مبيعات لجهة صرف  " : "The line item entered in the line [" + iiCnt.ToString() + "] has a sales return movement", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                                    return false;
                                }


                                // There must be at least one issue record (T_StoreMnds) for this
                                // item, delegate and store. Otherwise the goods were never issued
                                // to the delegate and the line is refused.
                                var eT = db.T_StoreMnds
                                 .Where(er => er.itmNo == FlxInv.GetData(iiCnt, 1).ToString())
                                 .Where(er => er.MndNo == int.Parse(CmbLegate.SelectedValue.ToString()));

                                // eT is still a query at this point. Adding the store filter and
                                // calling ToList runs it once against the database. The store text
                                // is normalized by TEmpty before int.Parse.
                                var trans = eT.Where(er => er.storeNo == (int.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 6).ToString()))))
                                 .OrderBy(er => er.itmNo).ToList();
                                // The empty branch means success: any matching issue record lets
                                // the row pass, whatever its quantity.
                                if (trans.Count > 0)
                                {

                                }
                                else
                                {
                                    // No cell is selected, so the row number in the message is the
                                    // only pointer back to the grid.
                                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt.ToString() + " ] لم يتم اصدار فاتورة صرف بضاعة  له حسب رقم المستودع  " : "Amount of product was introduced in the line [" + iiCnt.ToString() + "] is greater than the actual amount, which is owned by the delegate", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                                    return false;
                                }

                            }
                            else
                            {
                                // Customer/supplier side in edit mode. The same three totals are
                                // built, with CusVenNo matched to the text of txtCustNo instead of
                                // MndNo.
                                double invMndSales = 0;
                                double invMndSalesRev = 0;
                                double invMndQty = 0;
                                #region  Invoice have Qty .. Try Or Catch
                                try
                                {
                                    // The customer number goes in as a parameter exactly as typed.
                                    // An empty box is compared as an empty string like any other
                                    // value.
                                    invMndSales = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 3 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = {1} and T_INVHED.CusVenNo = {2} ;", FlxInv.GetData(iiCnt, 1).ToString(), int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6).ToString())), txtCustNo.Text).First() + 0);
                                }
                                catch
                                {
                                    invMndSales = 0;
                                }
                                try
                                {
                                    // Same whole-grid sum of column 12 by item and store as in the
                                    // delegate branch.
                                    for (int ii = 1; ii < FlxInv.Rows.Count; ii++)
                                    {
                                        if ("" + FlxInv.GetData(ii, 1) != "" && FlxInv.GetData(ii, 1).ToString() == FlxInv.GetData(iiCnt, 1).ToString() && FlxInv.GetData(ii, 6).ToString() == FlxInv.GetData(iiCnt, 6).ToString())
                                        {
                                            invMndSalesRev += double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(ii, 12)));
                                        }
                                    }
                                }
                                catch
                                {
                                    invMndSalesRev = 0;
                                }

                                try
                                {
                                    // This invoice is excluded by InvHed_ID, as in the delegate
                                    // branch, so its old sales are not counted together with its
                                    // new grid values.
                                    invMndQty = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 1 and T_INVHED.IfDel = 0 and T_INVHED.InvHed_ID != {0} and T_INVDET.ItmNo = {1} and T_INVDET.StoreNo = {2} and T_INVHED.CusVenNo = {3} ;", data_this.InvHed_ID, FlxInv.GetData(iiCnt, 1).ToString(), int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6).ToString())), txtCustNo.Text).First() + 0);
                                }
                                catch
                                {
                                    invMndQty = 0;
                                }
                                #endregion
                                // Same balance rule as the delegate branch, keyed on the
                                // customer/supplier number in txtCustNo instead of the delegate.
                                double totalSold = invMndQty + invMndSalesRev;
                                // Example: 0 other sales plus 3 on this grid, against 4 returned
                                // to the same customer, gives 3 < 4 and stops the save.
                                if (totalSold < invMndSales)
                                {
                                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt.ToString() + " ] عليه حركة مرتجع مبيعات لجهة صرف  " : "The line item entered in the line [" + iiCnt.ToString() + "] has a sales return movement", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                                    return false;
                                }


                                // At least one issue record must exist for this item, customer and
                                // store.
                                var eT = db.T_StoreMnds
                                 .Where(er => er.itmNo == FlxInv.GetData(iiCnt, 1).ToString())
                                 .Where(er => er.CusVenNo == txtCustNo.Text);

                                // Issue records are matched on item, CusVenNo and store, and one
                                // record is enough to pass.
                                var trans = eT.Where(er => er.storeNo == (int.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 6).ToString()))))
                                 .OrderBy(er => er.itmNo).ToList();
                                if (trans.Count > 0)
                                {

                                }
                                else
                                {
                                    // Same refusal as in the delegate branch, reported by row
                                    // number only.
                                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt.ToString() + " ] لم يتم اصدار فاتورة صرف بضاعة  له حسب رقم المستودع  " : "Amount of product was introduced in the line [" + iiCnt.ToString() + "] is greater than the actual amount, which is owned by the delegate", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            if (CmbInvSide.SelectedIndex == 1)
                            {
                                // For a new invoice, the stock layer decides whether the delegate
                                // still holds enough of the item in this store to cover the
                                // quantity in column 12. A false result blocks the save.
                                if (!db.StockStoreMndReturn("" + FlxInv.GetData(iiCnt, 1).ToString(), int.Parse(CmbLegate.SelectedValue.ToString()), double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 12))), int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6).ToString())), 0))
                                {
                                    // On refusal the cursor goes to the item cell in column 1. The
                                    // edit-mode branches above select no cell.
                                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "كمية الصنف المدخلة في السطر [ " + iiCnt.ToString() + " ] أكبر من الكمية الفعلية الذي يمتلكه هذا المندوب " : "Amount of product was introduced in the line [" + iiCnt.ToString() + "] is greater than the actual amount, which is owned by the delegate", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                                    FlxInv.Row = iiCnt;
                                    FlxInv.Col = 1;
                                    FlxInv.Focus();
                                    return false;
                                }
                            }
                            else
                            {
                                // Same check for goods held by the customer/supplier, using
                                // txtCustNo as the account.
                                if (!db.StockStoreCustReturn("" + FlxInv.GetData(iiCnt, 1).ToString(), txtCustNo.Text, double.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 12))), int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6).ToString())), 0))
                                {
                                    // Same cursor handling as the delegate case, for the
                                    // customer/supplier helper.
                                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "كمية الصنف المدخلة في السطر [ " + iiCnt.ToString() + " ] أكبر من الكمية الفعلية الذي يمتلكه هذا العميل / المورد " : "Amount of product was introduced in the line [" + iiCnt.ToString() + "] is greater than the actual amount, which is owned by the Cust / Supp", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                                    FlxInv.Row = iiCnt;
                                    FlxInv.Col = 1;
                                    FlxInv.Focus();
                                    return false;
                                }

                            }
                        }
                    }
                    #endregion
                }
                // Rows with an empty item cell come straight to this step, so blank rows at the
                // end of the grid never block the save.
                iiCnt += 1;
            }
            #endregion
            // These header rules run only after every grid row has passed, and only when an
            // existing invoice is being edited.
            if (State == FormState.Edit)
            {
                // The lookup uses the current invoice type in SharedSV.InvTyp and the number typed
                // in textBox_ID, so a changed number is checked against the other invoices of that
                // type.
                T_INVHED sameNumberHead = db.StockInvHead(SharedSV.InvTyp, textBox_ID.Text);
                // The invoice number must not belong to another header of the same invoice type.
                // The row found here is compared by ID, so the invoice's own number is allowed.
                if ((!(string.IsNullOrEmpty(sameNumberHead.InvNo)) || sameNumberHead.InvHed_ID > 0) && sameNumberHead.InvHed_ID != data_this.InvHed_ID)
                {
                    // A found row counts when it has a number or a positive ID. If it is the
                    // invoice being edited, its ID matches data_this and the rule passes. For
                    // example, renumbering to a number already held by invoice ID 57 is refused.
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "Employee No It's a existing", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    textBox_ID.Focus();
                    return false;
                }
                // An invoice's kind is fixed after creation. A goods-issue invoice
                // (PaymentOrderTyp > 0) must keep a delivery side, and a plain sale cannot gain
                // one.
                if (data_this.PaymentOrderTyp > 0 && CmbInvSide.SelectedIndex <= 0)
                {
                    // Reached when the saved invoice has a PaymentOrderTyp above 0 but the side
                    // combo is now at 0 or has no selection.
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "هذه فاتورة مبيعات صرف بضاعة ولايمكن تغييرها الى مبيعات \n دون تحديد جهة الصرف - مندوب - عميل - مورد" : "This is a commodity exchange sales invoice can not be changed to sales", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return false;
                }
                // GetValueOrDefault treats a null PaymentOrderTyp as 0. An invoice with no stored
                // type therefore counts as a plain sale and cannot gain a side.
                if (data_this.PaymentOrderTyp.GetValueOrDefault() <= 0 && CmbInvSide.SelectedIndex > 0)
                {
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "هذه فاتورة مبيعات ولايمكن تغييرها الى مبيعات صرف بضاعة" : "These sales invoice can not be changed to a commodity exchange sales", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return false;
                }
                // Once a journal voucher linked to this invoice exists, the invoice is locked
                // against edits.
                T_GDHEAD linkedEntry = db.Ck_StockGaidInv("" + data_this.InvHed_ID);
                // A null result or an empty gdNo both mean no linked voucher, and the edit may
                // continue.
                if (linkedEntry != null && !(string.IsNullOrEmpty(linkedEntry.gdNo)))
                {
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن تعديل السجل .. لانه مرتبط بسندات قبض مدفوعة" : "The record can not be modified ... because it is linked to paid-up bills", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return false;
                }
            }
            #region فحص الرصيد المدين للعميل
            // The customer account and limit check runs for credit invoices of every user except
            // level "M", for new and edited invoices alike.
            if (checkBox_Credit.Checked && SharedSV.SSSLev != "M")
            {
                // A credit sale needs the customer as an active (Sts 0) level 4 account. A missing
                // or suspended account stops the save.
                List<T_AccDef> ee = db.T_AccDefs.Where(er => er.Lev == 4).Where(er => er.Sts == 0)
                    .Where(er => er.AccDef_No == txtCustNo.Text).OrderBy(er => er.AccDef_No).ToList();
                // An empty customer number, an account not at level 4, or an account whose Sts is
                // not 0 all give an empty list and stop the save here.
                if (!(ee.Count() > 0))
                {
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return false;
                }
                // The three sums set Debit, Credit and Balance on the first list entry in memory.
                // Only Balance is used by the limit rule below.
                try
                {
                    // Debit, credit and balance are rebuilt from unlocked journal details (gdLok =
                    // 0). Positive gdValue counts as debit and negative as credit. Any failure,
                    // including a NULL sum, sets the figure to zero.
                    ee.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault();
                }
                catch { ee.First().Debit = 0; }
                try
                {
                    // Math.Abs turns the negative credit sum positive. For example, credits
                    // summing to -300 give Credit 300.
                    ee.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault());
                }
                catch { ee.First().Credit = 0; }
                try
                {
                    // Balance sums both signs, so 500 of debits and -300 of credits give a balance
                    // of 200.
                    ee.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault();
                }
                catch { ee.First().Balance = 0; }
                // ee[0] is the same object whose fields were just set, so accCont.Balance carries
                // the recomputed figure.
                T_AccDef accCont = ee[0];
                // The credit limit applies only when MaxLemt is non-zero; zero means no limit. The
                // check uses >=, so reaching the limit exactly is already refused. For example, a
                // balance of 900 plus 100 on credit against a limit of 1000 is rejected.
                if (accCont.Balance.Value + doubleInput_CreditLoc.Value >= accCont.MaxLemt.Value && (accCont.MaxLemt.Value != 0 && accCont.MaxLemt.Value != 0))
                {
                    // Only the credit part of this invoice is added to the balance. Cash and
                    // network amounts do not count toward the customer's limit.
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return false;
                }
            }
            #endregion
            // The posting-account checks run only when position 1 of the invoice setting string is
            // "1" and SSSTyp is non-zero. Each payment type that carries an amount needs both
            // sides of its journal entry filled in.
            if (_InvSetting.InvSetting.Substring(1, 1) == "1" && SharedSV.SSSTyp != 0)
            {
                #region فحص الرصيد المدين للمستودعات
                // The three pairs of boxes hold the cash, credit and network entries in that
                // order. Each payment type with an amount needs both its credit side and its debit
                // side filled.
                if (txtPaymentLoc.Value > 0 && string.IsNullOrEmpty(txtCredit1.Text))
                {
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد النقدي .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                // The debit side is tested after the credit side, so when both are empty the user
                // sees the credit-side message first.
                if (txtPaymentLoc.Value > 0 && string.IsNullOrEmpty(txtDebit1.Text))
                {
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد النقدي .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }

                // Deferred credit amounts use the second pair of account boxes.
                if (doubleInput_CreditLoc.Value > 0 && string.IsNullOrEmpty(txtCredit2.Text))
                {
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد الآجل .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                if (doubleInput_CreditLoc.Value > 0 && string.IsNullOrEmpty(txtDebit2.Text))
                {
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد الآجل .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }


                // Network payments use the third pair of account boxes.
                if (doubleInput_NetWorkLoc.Value > 0 && string.IsNullOrEmpty(txtCredit3.Text))
                {
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد الشبكة .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                if (doubleInput_NetWorkLoc.Value > 0 && string.IsNullOrEmpty(txtDebit3.Text))
                {
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد الشبكة .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                // Each payment type's debit account (read from the Tag of its text box) must be an
                // active level 4 account and stay below its limit once the amount is added. The
                // surrounding catch means an exception lets the save (a null Tag finds no account)
                // continue.
                try
                {

                    // Each payment type has its own try block. An exception in the cash check
                    // skips only that check, and the credit and network checks still run.
                    if (txtPaymentLoc.Value > 0)
                    {
                        // The debit account number comes from the Tag of txtDebit1 rather than the
                        // box text, and it must be an active level 4 account.
                        var ee = db.T_AccDefs.Where(er => er.Lev == 4).Where(er => er.Sts == 0).Where(er => er.AccDef_No == Convert.ToString(txtDebit1.Tag)).OrderBy(er => er.AccDef_No).ToList();
                        if (!(ee.Count() > 0))
                        {
                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            return false;
                        }
                        try
                        {
                            ee.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault();
                        }
                        catch { ee.First().Debit = 0; }
                        try
                        {
                            ee.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault());
                        }
                        catch { ee.First().Credit = 0; }
                        try
                        {
                            ee.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault();
                        }
                        catch { ee.First().Balance = 0; }
                        T_AccDef accCont = ee[0];
                        // Here the cash amount is added to the debit account's balance before
                        // comparing with its limit. The >= comparison and the rule that zero means
                        // no limit match the customer check.
                        if (accCont.Balance.Value + txtPaymentLoc.Value >= accCont.MaxLemt.Value && (accCont.MaxLemt.Value != 0 && accCont.MaxLemt.Value != 0))
                        {
                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                }
                catch { }
                try
                {
                    if (doubleInput_CreditLoc.Value > 0)
                    {
                        // Same account rules for the credit entry's debit account, taken from the
                        // Tag of txtDebit2.
                        var ee = db.T_AccDefs.Where(er => er.Lev == 4).Where(er => er.Sts == 0).Where(er => er.AccDef_No == Convert.ToString(txtDebit2.Tag)).OrderBy(er => er.AccDef_No).ToList();
                        if (!(ee.Count() > 0))
                        {
                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            return false;
                        }
                        try
                        {
                            ee.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault();
                        }
                        catch { ee.First().Debit = 0; }
                        try
                        {
                            ee.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault());
                        }
                        catch { ee.First().Credit = 0; }
                        try
                        {
                            ee.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault();
                        }
                        catch { ee.First().Balance = 0; }
                        T_AccDef accCont = ee[0];
                        // For example, a balance of 1500 plus 500 on credit reaches a limit of
                        // 2000 and is refused.
                        if (accCont.Balance.Value + doubleInput_CreditLoc.Value >= accCont.MaxLemt.Value && (accCont.MaxLemt.Value != 0 && accCont.MaxLemt.Value != 0))
                        {
                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                }
                catch { }




                try
                {
                    if (doubleInput_NetWorkLoc.Value > 0)
                    {
                        // Network payments check the debit account in the Tag of txtDebit3 the
                        // same way.
                        var ee = db.T_AccDefs.Where(er => er.Lev == 4).Where(er => er.Sts == 0).Where(er => er.AccDef_No == Convert.ToString(txtDebit3.Tag)).OrderBy(er => er.AccDef_No).ToList();
                        if (!(ee.Count() > 0))
                        {
                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            return false;
                        }
                        try
                        {
                            ee.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault();
                        }
                        catch { ee.First().Debit = 0; }
                        try
                        {
                            ee.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault());
                        }
                        catch { ee.First().Credit = 0; }
                        try
                        {
                            ee.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", ee.First().AccDef_No).FirstOrDefault();
                        }
                        catch { ee.First().Balance = 0; }
                        T_AccDef accCont = ee[0];
                        // Only the network amount is added here. Each payment type is tested
                        // against its own account on its own, even when two types share one
                        // account.
                        if (accCont.Balance.Value + doubleInput_NetWorkLoc.Value >= accCont.MaxLemt.Value && (accCont.MaxLemt.Value != 0 && accCont.MaxLemt.Value != 0))
                        {
                            System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                }
                catch { }

                #endregion
            }
            // Posting a separate tax, discount or bank-commission entry requires a positive total
            // for that entry.
            if (checkBox_CostGaidTax.Checked && txtTotTax.Value <= 0)
            {
                // Reached when a separate tax entry is requested but the tax total is zero or
                // below. Tab 5 of the info control is brought forward.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر" : "You can not set up an accounting support tax and the total tax is equal to zero.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                superTabControl_Info.SelectedTabIndex = 5;
                return false;
            }
            if (checkBox_GaidDis.Checked && txtTotDis.Value <= 0)
            {
                // Same rule for a separate discount entry, tested against the discount total.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الخصم واجمالي الخصم يساوي صفر" : "You can not set up an accounting support Discount and the total Discount is equal to zero.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                superTabControl_Info.SelectedTabIndex = 5;
                return false;
            }
            if (checkBox_GaidBankComm.Checked && txtTotBankComm.Value <= 0)
            {
                // Same rule for a separate bank-commission entry, tested against the commission
                // total.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة العمولة واجمالي العمولة يساوي صفر" : "You can not set up an accounting support Commition and the total Commition is equal to zero.", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                superTabControl_Info.SelectedTabIndex = 5;
                return false;
            }

            // Point redemption is checked only when a positive points discount is entered, a
            // customer is set and the points switch is on.
            if (txtDiscoundPoints.Value > 0 && !string.IsNullOrEmpty(txtCustNo.Text) && switchButton_PointActiv.Value)
            {
                // PointsCount collects the customer's available points. It starts at zero, so a
                // failed account lookup leaves only the report points.
                double PointsCount = 0;
                // The RepShow object is given the join in Tables, the filter in Rule and the
                // select list in Fields before Save is called.
                RepShow rp = new RepShow();
                rp.Tables = @" T_INVDET LEFT OUTER JOIN T_INVHED ON T_INVDET.InvId = T_INVHED.InvHed_ID LEFT OUTER JOIN T_INVSETTING ON T_INVHED.InvTyp = T_INVSETTING.InvID  LEFT OUTER JOIN T_Curency ON T_INVHED.CurTyp = T_Curency.Curency_ID LEFT OUTER JOIN T_CstTbl ON T_INVHED.InvCstNo = T_CstTbl.Cst_ID LEFT OUTER JOIN T_Mndob ON T_INVHED.MndNo = T_Mndob.Mnd_ID LEFT OUTER JOIN T_Items ON T_INVDET.ItmNo = T_Items.Itm_No LEFT OUTER JOIN T_CATEGORY ON T_Items.ItmCat = T_CATEGORY.CAT_ID LEFT OUTER JOIN T_SYSSETTING ON T_InvHed.CompanyID = T_SYSSETTING.SYSSETTING_ID ";
                // Loyalty points earned on the customer's other point-bearing sales (type 1, not
                // deleted, IsPoints), grouped by category. When editing, this invoice is excluded
                // so its own sales do not count toward its redemption. Quotes in the customer
                // number are doubled before being embedded in the SQL text.
                rp.Rule = " Where T_InvHed.InvTyp = 1  and  T_InvHed.IfDel != 1 and T_InvHed.IsPoints = 1 and CusVenNo = '" + txtCustNo.Text.Replace("'", "''") + "' and T_CATEGORY.TotalPurchaes > 0 and T_CATEGORY.TotalPoint > 0 " + ((State == FormState.Edit) ? (" and InvHed_ID != " + data_this.InvHed_ID) : " ") + " group by T_items.ItmCat";
                // Points per category are whole multiples of TotalPurchaes times TotalPoint, and
                // never negative. For example, 2,500 spent with TotalPurchaes 1,000 and TotalPoint
                // 5 gives 2 × 5 = 10 points.
                rp.Fields = " sum (Round(T_InvDet.Amount,2)) as Amount,T_items.ItmCat ,case when  CONVERT(INT,(sum(Round(T_InvDet.Amount,2)) / (select T_CATEGORY.TotalPurchaes from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat))) * (select T_CATEGORY.TotalPoint from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat) > 0 then  CONVERT(INT,(sum(Round(T_InvDet.Amount,2)) / (select T_CATEGORY.TotalPurchaes from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat))) * (select T_CATEGORY.TotalPoint from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat) else 0 end as PointsCount ";
                try
                {
                    // A report failure only shows its message. The rows are then read from
                    // whatever SharedSV.RepData already held.
                    rp = rp.Save();
                    // After a successful Save, the shared SharedSV.RepData holds this report's
                    // rows in place of what it held before.
                    SharedSV.RepData = rp.RepData;
                }
                catch (Exception ee)
                {
                    // Only the exception text is shown, with no caption and no language choice.
                    System.Windows.Forms.MessageBox.Show(ee.Message);
                }
                try
                {
                    // Starts from the stored point total on the customer account, then adds each
                    // category row whose amount is positive.
                    PointsCount = db.StockAccDefWithOutBalance(txtCustNo.Text).TotPoints.Value;
                }
                catch { PointsCount = 0; }
                // Rows come back in the order of Fields: column 0 is the amount, column 1 the
                // category and column 2 the points.
                if (SharedSV.RepData.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < SharedSV.RepData.Tables[0].Rows.Count; i++)
                    {
                        // A category whose summed amount is zero or negative adds nothing, even if
                        // its points column is non-zero.
                        if (double.Parse(SharedSV.TString.TEmpty(SharedSV.RepData.Tables[0].Rows[i][0].ToString())) > 0)
                        {
                            // For example, a stored total of 20 plus category rows of 10 and 5
                            // gives 35 available points.
                            PointsCount += double.Parse(SharedSV.TString.TEmpty(SharedSV.RepData.Tables[0].Rows[i][2].ToString()));
                        }
                    }
                }
                // Redeemed points may not exceed the points available. Equality is allowed.
                if (PointsCount < txtPointCount.Value)
                {
                    // The comparison uses txtPointCount, the point count, not the money value in
                    // txtDiscoundPoints. With 35 available, redeeming 35 passes and 36 is refused.
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "إجمالي قيمة خصم النقاط .. أكبر من اجمالي النقاط المستحقة لهذا العميل " : "The total value of discount points .. greater than the total points hosted by that client", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return false;
                }
            }

            // Invalid invoice dates are not rejected. They are replaced with the current Gregorian
            // and Hijri dates, so the fiscal-year check below always sees a date.
            if (!SharedSV.CheckDate(txtGDate.Text))
            {
                // n.FormatGreg writes SharedSV.Gdate as yyyy/MM/dd. The fiscal-year rule below
                // parses this replaced text.
                txtGDate.Text = n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd");
            }
            if (!SharedSV.CheckDate(txtHDate.Text))
            {
                // The Hijri box is fixed on its own, so a valid Gregorian date can sit next to a
                // freshly replaced Hijri date.
                txtHDate.Text = n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd");
            }

            // Only new invoices are checked against the account's StopInvTyp: 1 forbids cash sales
            // and 2 forbids credit sales. Users at level "M" skip this check.
            if (SharedSV.SSSLev != "M" && State == FormState.New)
            {
                // The account is looked up even when txtCustNo is empty, and only its StopInvTyp
                // is read.
                T_AccDef customerAccount = db.StockAccDefWithOutBalance(txtCustNo.Text);
                // StopInvTyp 1 blocks cash sales only, so a credit invoice for the same account
                // passes.
                if (customerAccount.StopInvTyp == 1)
                {
                    if (checkBox_Chash.Checked)
                    {
                        System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالنقدي " : "Can not complete the operation .. This is because the customer's account is not authorized to Cash Sales", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        return false;
                    }
                }
                else if (customerAccount.StopInvTyp == 2)
                {
                    // StopInvTyp 2 blocks credit sales only. Any other value, including 0, allows
                    // both kinds.
                    if (checkBox_Credit.Checked)
                    {
                        System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالآجل " : "Can not complete the operation .. This is because the customer's account is not authorized to Future Sales", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        return false;
                    }
                }
            }

            // When setting 63 is on and a new credit invoice has no valid due date, the due date
            // is the invoice date plus the number of days in AccCus. The Hijri date is used when
            // Calendr is non-zero.
            if (SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 63) && !SharedSV.CheckDate(txtDueDate.Text) && State == FormState.New && checkBox_Credit.Checked)
            {
                // A failure, such as AccCus text that is not a whole number, is logged under
                // "WritePayDate:". The due date then stays as it was and the save is not stopped.
                try
                {
                    // An empty or all-space AccCus leaves the due date unset.
                    if (!string.IsNullOrEmpty(SharedSV.Settings_Sys.AccCus.Trim()))
                    {
                        // For example, with AccCus 30 the due date becomes 30 days after the
                        // invoice date. When Calendr is set, the same GDateAdd2 helper is called
                        // with the Hijri text.
                        txtDueDate.Text = SharedSV.Settings_Sys.Calendr == 0 || SharedSV.Settings_Sys.Calendr == null ? n.GDateAdd2(txtGDate.Text, int.Parse(SharedSV.Settings_Sys.AccCus.Trim())) : n.GDateAdd2(txtHDate.Text, int.Parse(SharedSV.Settings_Sys.AccCus.Trim()));
                    }
                }
                catch (Exception ee)
                {
                    SharedSV.DebLog.writeLog("WritePayDate:", ee, true);
                }
            }
            try
            {
                // The Gregorian invoice date must lie between AccSupDes and AccCusDes inclusive.
                // If either bound is not a valid date, the range check is skipped and the method
                // falls through to success.
                if (SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) && SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()))
                {
                    // Both ends are inclusive, so an invoice dated on either bound passes. The
                    // invoice date is reformatted by n.FormatGreg before Convert.ToDateTime parses
                    // it under the current culture.
                    if (Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) <= Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes) && Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) >= Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes))
                    {
                        // This is the normal successful exit when the fiscal range is configured.
                        // It skips the final return.
                        return true;
                    }
                    else
                    {
                        // A date outside the range is refused, and no control receives focus.
                        System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        return false;
                    }
                }
            }
            catch
            {
                // An exception while parsing any of the three dates is reported with the same
                // fiscal-year message, and the save is refused.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }
            // Reached only when one of the fiscal bounds is not a valid date, so no range applies
            // and every earlier rule has passed.
            return true;
        }
    }
}
