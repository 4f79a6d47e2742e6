/*
 * Decides whether the invoice now on Frm_Combination may be saved. It reads the header controls,
 * the FlxInv item grid, the shared settings and user flags in SharedSV, and the database through
 * db. ValidData walks one chain of checks: header and payment fields, then every used grid row
 * (required cells, stock, expiry and make number, cost, goods-issued balances), then edit-only
 * rules, credit limits, posting accounts, accounting-entry flags, loyalty points, customer sale
 * restrictions and the fiscal year. It uses State and data_this to tell a new invoice from an
 * edited one, and to leave the edited invoice out of its own database totals. Besides returning
 * true or false it can change the form: it moves focus and tabs, zeroes a row quantity, fills
 * invalid dates and a due date, and replaces SharedSV.RepData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using Microsoft.SqlServer.Server;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;

namespace RalteRex.Forms
{
    public partial class Frm_Combination : Form
    {
        /// <summary>
        /// Runs every save check in a fixed order and stops at the first failure. On failure it
        /// shows a message in the current language, usually moves focus or the tab to the offending
        /// field, and returns false. It returns true either from the fiscal-year check at the end
        /// or through _return when that check is skipped. Later checks can assume that all earlier
        /// ones passed.
        /// </summary>
        private bool ValidData()
        {
            // It has no initial value. Each branch of the if/else chain that does not return
            // directly sets it, which C# definite assignment requires before the final return.
            bool _return;
            // Only the exact texts "0" and empty are refused here, so other text such as "00" or
            // spaces passes this test. The chain stops at the first matching branch, so one save
            // attempt reports one problem.
            if (textBox_ID.Text == "0" || textBox_ID.Text == "")
            {
                // In every message pair in this method, LangArEn 0 picks the first text and any
                // other value picks the English text. Every box uses SharedSV.ProdectNam as its
                // title.
                MessageBox.Show(LangArEn == 0
                    ? "لا يمكن الحفظ بدون رقم الفاتورة - السند"
                    : "Can not save without the invoice number", SharedSV.ProdectNam, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Focus goes back to the invoice number box so the number can be typed before
                // saving again.
                textBox_ID.Focus();
                _return = false;
            }
            else if (checkBox_Credit.Checked && txtCustNo.Text == "" && SharedV.SharedSV.SSSLev != "M")
            {
                // A credit invoice needs txtCustNo filled in. An SSSLev of "M" lifts this rule
                // here and in the other customer checks below.
                MessageBox.Show(LangArEn == 0
                    ? "لا يمكن حفظ فاتورة آجلة بدون رقم حساب العميل"
                    : "Can not save without the customer's account number.", SharedSV.ProdectNam, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                txtCustNo.Focus();
                _return = false;
            }

            else if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) == false &&
                     txtDueAmountLoc.Value == 0 && txtDueAmountLoc.Value == 0)
            {
                // This branch is reached when ChkStatShow returns false for flag 9 of UserPassQty
                // and the due amount is exactly 0. A true result for that flag lets a zero invoice
                // through.
                MessageBox.Show(LangArEn == 0
                    ? "لا يمكن الحفظ والصافي يساوي صفر"
                    : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // This sets _return without moving focus, and the method then ends through the
                // final return.
                _return = false;
            }
            else if (txtTotalQ.Value <= 0)
            {
                // Refuses an invoice whose total quantity is zero or negative before any grid row
                // is looked at.
                MessageBox.Show(LangArEn == 0
                    ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة"
                    : "We must not be empty value .. Please make sure there are items in the bill.",
                    SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _return = false;
            }
            else if (CmbLegate.SelectedIndex <= 0 && CmbInvSide.SelectedIndex == 1)
            {
                // Side index 1 requires a delegate, so SelectedIndex 0 or -1 (nothing chosen) is
                // refused. Because the chain stops here, side 1 always has a delegate index above
                // 0 when the delegate branches further down run.
                MessageBox.Show(LangArEn == 0
                    ? "يجب تحديد المندوب الخارجي لهذه البضاعة قبل إتمام عملية الحفظ"
                    : "You must specify the external representative of these goods ", SharedSV.ProdectNam,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Focus goes to the delegate list.
                CmbLegate.Focus();
                _return = false;
            }
            else if (CmbInvSide.SelectedIndex > 1 && txtCustNo.Text == "" && SharedV.SharedSV.SSSLev != "M")
            {
                // Side indexes above 1 need a customer or supplier number in txtCustNo unless
                // SSSLev is "M". The customer branches further down compare CusVenNo against this
                // text.
                MessageBox.Show(LangArEn == 0
                    ? "يجب تحديد العميل / المورد لهذه البضاعة قبل إتمام عملية الحفظ"
                    : "You must specify the Customer/Supplier of these goods ", SharedSV.ProdectNam,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtCustNo.Focus();
                _return = false;
            }
            else if (SharedSV.TString.ChkStatShow(_SysSetting.Seting, 7) && CmbLegate.SelectedIndex == 0)
            {
                // With flag 7 of _SysSetting.Seting on, a delegate must be chosen for any invoice,
                // not only for side 1.
                MessageBox.Show(LangArEn == 0
                    ? "يجب تحديد  المندوب  قبل إتمام عملية الحفظ"
                    : "You must specify the  delegate  before the completion of the process of Save",
                     SharedSV.ProdectNam,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                CmbLegate.Focus();
                _return = false;
            }
            else
            {
                // With setting 38, a credit invoice needs a customer unless SSSLev is "M".
                if (checkBox_Credit.Checked)
                {
                    if (SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 38) && txtCustNo.Text == "" && SharedV.SharedSV.SSSLev != "M")
                    {
                        // This check sits inside the final else, so it runs only after every
                        // header check above has passed. It returns directly instead of setting
                        // _return.
                        MessageBox.Show(LangArEn == 0
                            ? "يجب تحديد  العميل  قبل إتمام عملية الحفظ"
                            : "You must specify the  Customer  before the completion of the process of Save",
                             SharedSV.ProdectNam,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        txtCustNo.Focus();
                        return false;
                    }
                }

                // The cash, network and credit amounts must add up exactly to the net amount. When
                // tax is posted as its own entry (checkBox_CostGaidTax), the tax is left out.
                // Example: due 115 with tax 15 gives 100, so cash 60 plus network 40 plus credit 0
                // passes. Both sides are compared rounded to 2 places, so cash 60.1 plus network
                // 40.2 pays a net of 100.3.
                if (Math.Round(txtPaymentLoc.Value + doubleInput_NetWorkLoc.Value + doubleInput_CreditLoc.Value, 2) !=
                         Math.Round(checkBox_CostGaidTax.Checked ? txtDueAmountLoc.Value - txtTotTax.Value : txtDueAmountLoc.Value, 2))
                {
                    // Whichever of the three amounts is off, this message opens tab 1 and focuses
                    // the cash amount.
                    MessageBox.Show(LangArEn == 0
                        ? "يجب ان يكون مجموع المدفوعات النقدية والآجلة مساوية لصافي الفاتورة .. يرجى التاكد من المدفوعات!"
                        : "You must be the total cash payments and futures is equal to the net invoice .. Please confirm the payments!",
                         SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    superTabControl_Info.SelectedTabIndex = 1;
                    txtPaymentLoc.Focus();
                    _return = false;
                }
                else if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) == false && checkBox_Chash.Checked &&
                         txtPaymentLoc.Value <= 0 && doubleInput_NetWorkLoc.Value <= 0)
                {
                    // Cash invoices need a cash or network amount above zero, and the credit
                    // amount does not count. Example: due 100 with cash 0, network 0 and credit
                    // 100 passes the sum test above but stops here, unless ChkStatShow returns
                    // true for flag 9.
                    MessageBox.Show(LangArEn == 0
                        ? "لايمكن الحفظ كفاتورة نقدية واجمالي المدفوعات النقدية أصغر من او يساوي الصفر "
                        : "You can not save a bill in cash and total cash payments smaller than or equal to zero",
                         SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    superTabControl_Info.SelectedTabIndex = 1;
                    txtPaymentLoc.Focus();
                    _return = false;
                }
                else if (checkBox_Credit.Checked && doubleInput_CreditLoc.Value <= 0 &&
                         doubleInput_NetWorkLoc.Value <= 0)
                {
                    // Credit invoices need a credit or network amount above zero. Example: credit
                    // 0 with network 50 passes, and credit 0 with network 0 fails. Focus goes to
                    // the credit amount.
                    MessageBox.Show(LangArEn == 0
                        ? "لايمكن الحفظ كفاتورة آجلة واجمالي المدفوعات الآجلة أصغر من او يساوي الصفر "
                        : "You can not save a bill futures and futures total payments smaller than or equal to zero",
                         SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    superTabControl_Info.SelectedTabIndex = 1;
                    doubleInput_CreditLoc.Focus();
                    _return = false;
                }
                else
                {
                    try
                    {
                        // A MaxDiscountSals of 0 means no cap. If the value is null, reading
                        // .Value throws and the empty catch skips the check.
                        if (permission.MaxDiscountSals.Value > 0 &&
                            txtDiscountP.Value > permission.MaxDiscountSals.Value)
                        {
                            // Example: MaxDiscountSals 10 with txtDiscountP 12 refuses the save. A
                            // discount of exactly 10 passes because the test is strictly greater.
                            MessageBox.Show(LangArEn == 0
                                ? "لقد تجاوزت نسبة الخصم المسموحة لك .. يرجى تعديل نسبة الخصم والمحاولة مرة اخرى "
                                : "Error in Discount % .. check it and try again",  SharedSV.ProdectNam,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            txtDiscountP.Focus();
                            // Returning at once means none of the row checks run while the
                            // discount is over the cap.
                            return false;
                        }
                    }
                    catch { }

                    #region InvRows

                    // Row 0 is the grid header. Rows with an empty item number in column 1 are
                    // treated as blank and skipped by all row checks.
                    for (int iiCnt = 1; iiCnt < FlxInv.Rows.Count; iiCnt++)
                    {
                        // Appending "" turns a null cell into an empty string. Null and empty
                        // cells in column 1 are therefore treated alike, here and in the other
                        // cell tests below.
                        if (FlxInv.GetData(iiCnt, 1) + "" != "")
                        {
                            // Columns 1 to 6 are required on every used row. Focus moves to the
                            // first empty one.
                            for (int c = 1; c < 7; c++)
                            {
                                // Rows are checked from top to bottom, and the first empty cell
                                // found ends validation, so only one missing cell is reported per
                                // attempt.
                                if (FlxInv.GetData(iiCnt, c) + "" == "")
                                {
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن إتمام العملية .. تأكد من تعبئة جميع البيانات المطلوبة"
                                        : "We must not be empty value .. Please make sure there are items in the bill.",
                                         SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    // Setting the grid row and column before focusing puts the
                                    // cursor on the exact empty cell.
                                    FlxInv.Row = iiCnt;
                                    FlxInv.Col = c;
                                    FlxInv.Focus();
                                    // Returning here skips every later check, including those for
                                    // the remaining rows.
                                    return false;
                                }
                            }

                            // The quantity counts as missing when TEmpty of column 7 gives "0".
                            if (SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 7) + "") == "0")
                            {
                                // The text matches the header total-quantity message, and the
                                // cursor lands on column 7 of this row.
                                MessageBox.Show(LangArEn == 0
                                    ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة"
                                    : "We must not be empty value .. Please make sure there are items in the bill.",
                                     SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                FlxInv.Row = iiCnt;
                                FlxInv.Col = 7;
                                FlxInv.Focus();
                                return false;
                            }

                            // Blocked stores (_StorePr) are only enforced on new invoices, so an
                            // existing invoice that already uses a now-blocked store can still be
                            // edited.
                            if (
                                _StorePr.Contains(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")) &&
                                State == FormState.New)
                            {
                                // The store number shown is the TEmpty form of column 6, the same
                                // value tested against _StorePr.
                                MessageBox.Show(LangArEn == 0
                                    ? "تم حظر استخدام المستودع رقم  [ " +
                                      SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "") +
                                      " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  "
                                    : " The use of the repository has been blocked [" +
                                      SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "") +
                                      "] .. please see User Permissions", SharedSV.ProdectNam,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                FlxInv.Row = iiCnt;
                                FlxInv.Col = 6;
                                FlxInv.Focus();
                                return false;
                            }

                            // Only side index 0 or -1 runs the stock check against column 24.
                            // Goods-issued sides (index 1 and above) are checked against the
                            // side's own holdings in the ISales region instead.
                            if (CmbInvSide.SelectedIndex <= 0)
                            {
                                // Because the catch is empty, any parse or database failure in
                                // this block ends the stock check for this row without a message.
                                // Validation then goes on with the date checks.
                                try
                                {
                                    // Quantity the row takes from stock: the entered quantity
                                    // (column 7) times column 11. Example: 3 × 12 = 36. Columns 24
                                    // and 11 are parsed straight from the grid, so a non-numeric
                                    // value throws and is caught below.
                                    double qtySysWithEdit =
                                        double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 7) + "")) *
                                        double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 11) + ""));
                                    // Rows whose column 32 holds 3 skip the stock check entirely.
                                    if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 32) + "")) != 3)
                                    {
                                        // Column 24 holds the available quantity shown in the
                                        // message. Zero or negative stock takes this branch, where
                                        // only users without UserPassQty flag 1 are stopped.
                                        if (double.Parse(FlxInv.GetData(iiCnt, 24) + "") <= 0)
                                        {
                                            // When ChkStatShow returns true for flag 1, the user
                                            // may sell beyond stock, so the whole zero-stock
                                            // branch is skipped for them.
                                            if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 1) == false)
                                            {
                                                // On a new invoice any needed quantity fails when
                                                // column 24 is 0 or below. Example: column 24 = 0
                                                // with a needed quantity of 1 is refused. States
                                                // other than New and Edit pass both inner tests
                                                // unchecked.
                                                if (State == FormState.New)
                                                {
                                                    // These stock messages use the two-argument Show
                                                    // overload, so they have only an OK button and no
                                                    // icon.
                                                    MessageBox.Show(LangArEn == 0
                                                        ? "لا يمكن البيع بأكثر من الكمية  " +
                                                          +double.Parse(SharedSV.TString.TEmpty(
                                                              FlxInv.GetData(iiCnt, 24) + ""))
                                                          + "راجع صلاحيات المستخدمين"
                                                        : "Can't Sale More Than available Quantity " +
                                                          double.Parse(SharedSV.TString.TEmpty(
                                                              FlxInv.GetData(iiCnt, 24) + "")) + " Check the Users Authorizations",
                                                         SharedSV.ProdectNam);
                                                    // The row quantity is reset to 0 before returning,
                                                    // so the user has to enter it again after reading
                                                    // the message.
                                                    FlxInv.SetData(iiCnt, 7, 0);
                                                    // Returning right after the reset means later rows
                                                    // are checked only on the next save attempt.
                                                    return false;
                                                }
                                                if (State == FormState.Edit)
                                                {
                                                    // For an edited invoice, the quantity StockItmQtyInv
                                                    // reports for this invoice and item is added back
                                                    // before the comparison. Example: it returns 5,
                                                    // column 24 is 0 and 4 is needed, so 5 ≥ 4 passes,
                                                    // while a need of 6 fails.
                                                    if (db.StockItmQtyInv(data_this.InvHed_ID,
                                                            (FlxInv.GetData(iiCnt, 1) + "")) +
                                                        double.Parse((FlxInv.GetData(iiCnt, 24) + "")) < qtySysWithEdit)
                                                    {
                                                        MessageBox.Show(LangArEn == 0
                                                            ? "لا يمكن البيع بأكثر من الكمية  " +
                                                              +double.Parse(SharedSV.TString.TEmpty(
                                                                  FlxInv.GetData(iiCnt, 24) + ""))
                                                              + "راجع صلاحيات المستخدمين"
                                                            : "Can't Sale More Than available Quantity " +
                                                              double.Parse(SharedSV.TString.TEmpty(
                                                                  FlxInv.GetData(iiCnt, 24) + "")) + " Check the Users Authorizations",
                                                             SharedSV.ProdectNam);
                                                        // As in the new-invoice case, the row quantity is
                                                        // cleared before leaving.
                                                        FlxInv.SetData(iiCnt, 7, 0);
                                                        return false;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // When stock is positive, the row fails only if the
                                            // needed quantity (qtySysWithEdit) is more than column
                                            // 24 and the user lacks flag 1.
                                            if (double.Parse((FlxInv.GetData(iiCnt, 24) + "")) < qtySysWithEdit &&
                                                SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 1) == false)
                                            {
                                                // Example: column 24 = 10 and column 7 × column 11 =
                                                // 3 × 12 = 36, so 10 < 36 and a new invoice is
                                                // refused unless flag 1 is set.
                                                if (State == FormState.New)
                                                {
                                                    MessageBox.Show(LangArEn == 0
                                                        ? "لا يمكن البيع بأكثر من الكمية  " +
                                                          +double.Parse(SharedSV.TString.TEmpty(
                                                              FlxInv.GetData(iiCnt, 24) + ""))
                                                          + "راجع صلاحيات المستخدمين"
                                                        : "Can't Sale More Than available Quantity " +
                                                          double.Parse(SharedSV.TString.TEmpty(
                                                              FlxInv.GetData(iiCnt, 24) + "")) + " Check the Users Authorizations",
                                                         SharedSV.ProdectNam);
                                                    FlxInv.SetData(iiCnt, 7, 0);
                                                    return false;
                                                }
                                                if (State == FormState.Edit)
                                                {
                                                    // In edit mode, what StockItmQtyInv returns for this
                                                    // invoice and item is added to the available
                                                    // quantity before the needed quantity is compared
                                                    // against it.
                                                    if (db.StockItmQtyInv(data_this.InvHed_ID,
                                                            (FlxInv.GetData(iiCnt, 1) + "")) +
                                                        double.Parse((FlxInv.GetData(iiCnt, 24) + "")) <
                                                        qtySysWithEdit)
                                                    {
                                                        // The message shows only column 24, not the
                                                        // saved-invoice quantity that was added in the
                                                        // comparison.
                                                        MessageBox.Show(LangArEn == 0
                                                            ? "لا يمكن البيع بأكثر من الكمية  " +
                                                              +double.Parse(SharedSV.TString.TEmpty(
                                                                  FlxInv.GetData(iiCnt, 24) + ""))
                                                              + "راجع صلاحيات المستخدمين"
                                                            : "Can't Sale More Than available Quantity " +
                                                              double.Parse(SharedSV.TString.TEmpty(
                                                                  FlxInv.GetData(iiCnt, 24) + "")) + " Check the Users Authorizations",
                                                             SharedSV.ProdectNam);
                                                        FlxInv.SetData(iiCnt, 7, 0);
                                                        return false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }


                            #region Date

                            // Expiry and make-number checks run only while the expiry column 27 is
                            // visible. Each rule can be waived by its own user flag (7 and 8).
                            if (FlxInv.Cols[27].Visible)
                            {
                                // A valid expiry date requires a make number in column 35.
                                if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) == false &&
                                    SharedSV.CheckDate(FlxInv.GetData(iiCnt, 27) + "") &&
                                    FlxInv.GetData(iiCnt, 35) + "" == "")
                                {
                                    // Focus goes to column 35, the missing make number, not to the
                                    // date that set off the rule.
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم"
                                        : "Can not save the expiration date without Make No .. please see User Permissions",
                                         SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    FlxInv.Row = iiCnt;
                                    FlxInv.Col = 35;
                                    FlxInv.Focus();
                                    return false;
                                }

                                // A make number requires a valid expiry date.
                                if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) == false &&
                                    !SharedSV.CheckDate(FlxInv.GetData(iiCnt, 27) + "") &&
                                    FlxInv.GetData(iiCnt, 35) + "" != "")
                                {
                                    // Here the cursor lands on column 27, the expiry date that
                                    // CheckDate did not accept.
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم"
                                        : "Can not save the Make No without expiration date .. please see User Permissions",
                                         SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    FlxInv.Row = iiCnt;
                                    FlxInv.Col = 27;
                                    FlxInv.Focus();
                                    return false;
                                }
                            }

                            #endregion Date

                            #region CostForSaleUnit

                            // Runs per row but compares header totals, so the first used row
                            // decides it. A failure while reading the values is treated as a
                            // rejection, not a pass.
                            if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 12))
                            {
                                // Flags 1, 7, 8 and 9 above lift a check when ChkStatShow returns
                                // true. A true result for flag 12 does the opposite and turns this
                                // check on.
                                try
                                {
                                    // Example: a due amount of 90 against a cost of 100 is
                                    // refused. A due amount of 100 against a cost of 100 passes
                                    // because the test is strictly less.
                                    if (txtDueAmountLoc.Value < txtInvCost.Value)
                                    {
                                        MessageBox.Show(LangArEn == 0
                                            ? "لا يمكن حفظ فاتورة صافي قيمتها أقل من قيمة التكلفة"
                                            : "The net invoice can not be saved less than the cost value",
                                             SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        txtDueAmountLoc.Focus();
                                        return false;
                                    }
                                }
                                catch (Exception xc)
                                {
                                    // The exception is logged under "ValidData:" before the normal
                                    // cost message is shown, so an error and a real cost refusal
                                    // look the same to the user.
                                    SharedV.SharedSV.DebLog.writeLog("ValidData:", xc, true);

                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن حفظ فاتورة صافي قيمتها أقل من قيمة التكلفة"
                                        : "The net invoice can not be saved less than the cost value",
                                         SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    txtDueAmountLoc.Focus();
                                    return false;
                                }
                            }

                            #endregion CostForSaleUnit

                            #region ISales

                            // Goods-issued sides. CmbInvSide index 1 is a delegate, keyed by
                            // CmbLegate and MndNo. Index above 1 is a customer or supplier, keyed
                            // by txtCustNo and CusVenNo. Index 0 is a plain sale and skips this
                            // region.
                            if (CmbInvSide.SelectedIndex > 0)
                            {
                                // Edit mode compares database totals with this grid. New invoices
                                // use one StockStoreMndReturn or StockStoreCustReturn call per row
                                // further down.
                                if (State == FormState.Edit)
                                {
                                    // Side 1 keys every lookup by the delegate number taken from
                                    // CmbLegate.SelectedValue.
                                    if (CmbInvSide.SelectedIndex == 1)
                                    {
                                        // All three totals start at 0 for each row, so nothing
                                        // carries over between rows.
                                        double ReturnQty = 0;
                                        double salesReturnQty = 0;
                                        double sendStoreQty = 0;

                                        try
                                        {
                                            // Total quantity on non-deleted type-3 invoices for
                                            // this item, store and delegate, taken as an absolute
                                            // value. A query error or a NULL sum (no rows) gives
                                            // 0.
                                            ReturnQty = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x " +
                                                                                         "FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId " +
                                                                                         "where T_INVHED.InvTyp = 3 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0}" +
                                                                                         " and T_INVDET.StoreNo = {1}" +
                                                                                         " and T_INVHED.MndNo = {2} ;",
                                                                                         FlxInv.GetData(iiCnt, 1) + "",
                                                                                         int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")),
                                                                                         int.Parse(CmbLegate.SelectedValue.ToString())).First() + 0);
                                        }
                                        catch
                                        {
                                            // A failed query leaves the type-3 total at 0, which
                                            // makes the comparison below pass for this row.
                                            ReturnQty = 0;
                                        }

                                        try
                                        {
                                            // Sums column 12 over every grid row with the same
                                            // item and store, including the current row. Duplicate
                                            // lines for one item and store therefore count
                                            // together.
                                            for (int row = 1; row < this.FlxInv.Rows.Count; row++)
                                            {
                                                // Column 6 of each matching row is read with
                                                // ToString. A null store cell there throws, and the
                                                // catch below drops the whole grid total to 0, not
                                                // just that row's share.
                                                if (FlxInv.GetData(row, 1) + "" != "" &&
                                                    FlxInv.GetData(row, 1).ToString() == FlxInv.GetData(iiCnt, 1).ToString()
                                                    && FlxInv.GetData(row, 6).ToString() == FlxInv.GetData(iiCnt, 6).ToString())
                                                {
                                                    // Column 12 is summed here, not the entered quantity
                                                    // in column 7 that the stock check uses.
                                                    salesReturnQty += double.Parse(
                                                        (SharedSV.TString.TEmpty(FlxInv.GetData(row, 12) + "")));
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            // Any partial sum is discarded, so the grid total
                                            // becomes 0 on the first failure.
                                            salesReturnQty = 0;
                                        }

                                        try
                                        {
                                            // Total on other non-deleted type-1 invoices for the
                                            // same item, store and delegate. This invoice's own
                                            // saved lines are left out by its InvHed_ID so they
                                            // are not counted twice with the grid.
                                            sendStoreQty = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 1 and T_INVHED.IfDel = 0 and T_INVHED.InvHed_ID != {0}" +
                                                                                            " and T_INVDET.ItmNo = {1}" +
                                                                                            " and T_INVDET.StoreNo = {2}" +
                                                                                            " and T_INVHED.MndNo = {3} ;",
                                                                                            data_this.InvHed_ID,
                                                                                            FlxInv.GetData(iiCnt, 1) + "",
                                                                                            int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")),
                                                                                            int.Parse(CmbLegate.SelectedValue.ToString())).First() + 0);
                                        }
                                        catch
                                        {
                                            // When there are no other type-1 lines, or the query
                                            // fails, only the grid total is left to cover the
                                            // type-3 total.
                                            sendStoreQty = 0;
                                        }

                                        // The quantity issued elsewhere plus the quantity in this
                                        // grid must cover the type-3 total. Example: issued 10 +
                                        // grid 5 = 15 passes against 12 but fails against 16.
                                        double fullQty = sendStoreQty + salesReturnQty;

                                        if (fullQty < ReturnQty)
                                        {
                                            // The message names the grid row index iiCnt, which
                                            // counts from 1 because row 0 is the header. Unlike
                                            // the cell checks, this one does not move the grid
                                            // cursor.
                                            MessageBox.Show(LangArEn == 0
                                                ? "الصنف المدخل في السطر [ " + iiCnt + " ] عليه حركة مرتجع مبيعات لجهة صرف  "
                                                : "The line item entered in the line [" + iiCnt + "] has a sales return movement", SharedSV.ProdectNam,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            // The first failing row refuses the save for the whole
                                            // invoice.
                                            return false;
                                        }

                                        // At least one T_StoreMnds row must exist for this item,
                                        // delegate and store, otherwise the goods were never
                                        // issued to that side from this store.
                                        var issuedStock = db.T_StoreMnds.Where(er => er.itmNo == FlxInv.GetData(iiCnt, 1).ToString()).Where(er => er.MndNo == int.Parse(CmbLegate.SelectedValue.ToString())).Where(er => er.storeNo == int.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 6).ToString()))).OrderBy(er => er.itmNo).ToList();

                                        // Only whether a matching T_StoreMnds row exists matters.
                                        // The quantities stored in those rows are not read here.
                                        if (issuedStock.Count <= 0)
                                        {
                                            MessageBox.Show(LangArEn == 0
                                                ? "الصنف المدخل في السطر [ " + iiCnt + " ] لم يتم اصدار فاتورة صرف بضاعة  له حسب رقم المستودع  "
                                                : "Amount of product was introduced in the line [" + iiCnt + "] is greater than the actual amount, which is owned by the delegate", SharedSV.ProdectNam,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // Side index above 1 uses the same three totals, keyed by
                                        // the customer or supplier number instead of the delegate.
                                        double ReturnQty = 0;
                                        double salesReturnQty = 0;
                                        double sendStoreQty = 0;

                                        try
                                        {
                                            // Same as the delegate branch above, but keyed by
                                            // CusVenNo from txtCustNo.
                                            ReturnQty = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 3 and T_INVHED.IfDel = 0" +
                                                                                         "  and T_INVDET.ItmNo = {0}" +
                                                                                         " and T_INVDET.StoreNo = {1}" +
                                                                                         " and T_INVHED.CusVenNo = {2} ;",
                                                                                         FlxInv.GetData(iiCnt, 1) + "",
                                                                                         int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")),
                                                                                         txtCustNo.Text).First() + 0);
                                        }
                                        catch
                                        {
                                            // As in the delegate branch, a failed or empty query
                                            // gives 0, and this row then passes the comparison.
                                            ReturnQty = 0;
                                        }

                                        // This is the same grid sum over column 12 as in the
                                        // delegate branch, with the same reset to 0 on any
                                        // failure.
                                        try
                                        {
                                            for (int row = 1; row < this.FlxInv.Rows.Count; row++)
                                            {
                                                if (FlxInv.GetData(row, 1) + "" != "" &&
                                                    FlxInv.GetData(row, 1).ToString() == FlxInv.GetData(iiCnt, 1).ToString()
                                                    && FlxInv.GetData(row, 6).ToString() == FlxInv.GetData(iiCnt, 6).ToString())
                                                {
                                                    salesReturnQty += double.Parse(
                                                        (SharedSV.TString.TEmpty(FlxInv.GetData(row, 12) + "")));
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            salesReturnQty = 0;
                                        }

                                        try
                                        {
                                            // Other type-1 invoices of this customer or supplier
                                            // for the item and store are counted. This invoice is
                                            // left out by its InvHed_ID, and CusVenNo is matched
                                            // against the text of txtCustNo.
                                            sendStoreQty = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 1 and T_INVHED.IfDel = 0 and T_INVHED.InvHed_ID != {0}" +
                                                                                            " and T_INVDET.ItmNo = {1}" +
                                                                                            " and T_INVDET.StoreNo = {2}" +
                                                                                            " and T_INVHED.CusVenNo = {3} ;",
                                                                                            data_this.InvHed_ID,
                                                                                            FlxInv.GetData(iiCnt, 1) + "",
                                                                                            int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")),
                                                                                            txtCustNo.Text).First() + 0);
                                        }
                                        catch
                                        {
                                            sendStoreQty = 0;
                                        }

                                        // Example: other issues of 4 plus a grid total of 3 give
                                        // 7, which is refused against a type-3 total of 8.
                                        double fullQty = sendStoreQty + salesReturnQty;

                                        if (fullQty < ReturnQty)
                                        {
                                            MessageBox.Show(LangArEn == 0
                                                ? "الصنف المدخل في السطر [ " + iiCnt + " ] عليه حركة مرتجع مبيعات لجهة صرف  "
                                                : "The line item entered in the line [" + iiCnt + "] has a sales return movement", SharedSV.ProdectNam,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            return false;
                                        }

                                        // CusVenNo is compared with the text of txtCustNo as it
                                        // stands, with no trimming.
                                        var issuedStock = db.T_StoreMnds.Where(er => er.itmNo == FlxInv.GetData(iiCnt, 1).ToString()).Where(er => er.CusVenNo == txtCustNo.Text).Where(er => er.storeNo == int.Parse(SharedSV.TString.TEmpty("" + FlxInv.GetData(iiCnt, 6).ToString()))).OrderBy(er => er.itmNo).ToList();

                                        // An empty list means no T_StoreMnds row links this item
                                        // and store to this customer or supplier.
                                        if (issuedStock.Count <= 0)
                                        {
                                            MessageBox.Show(LangArEn == 0
                                                ? "الصنف المدخل في السطر [ " + iiCnt + " ] لم يتم اصدار فاتورة صرف بضاعة  له حسب رقم المستودع  "
                                                : "Amount of product was introduced in the line [" + iiCnt + "] is greater than the actual amount, which is owned by the delegate", SharedSV.ProdectNam,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            return false;
                                        }
                                    }
                                }
                                else
                                {
                                    // For side 1 on a new invoice, CmbLegate always has an index
                                    // above 0 here, because the header check refused anything
                                    // lower.
                                    if (CmbInvSide.SelectedIndex == 1)
                                    {
                                        // New invoices ask StockStoreMndReturn whether the
                                        // delegate holds at least the column-12 quantity of the
                                        // item in the row's store. A false result rejects the row.
                                        if (db.StockStoreMndReturn((FlxInv.GetData(iiCnt, 1) + ""),
                                            int.Parse(CmbLegate.SelectedValue.ToString()),
                                            double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 12) + "")),
                                            int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")), 0) == false)
                                        {
                                            // The message names the grid row, and the cursor also
                                            // moves to it, unlike the edit-mode side messages.
                                            MessageBox.Show(LangArEn == 0
                                                ? "كمية الصنف المدخلة في السطر [ " + iiCnt + " ] أكبر من الكمية الفعلية الذي يمتلكه هذا المندوب "
                                                : "Amount of product was introduced in the line [" + iiCnt + "] is greater than the actual amount, which is owned by the delegate",
                                                 SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            // Focus goes to the item number in column 1 of the
                                            // failing row.
                                            FlxInv.Row = iiCnt;
                                            FlxInv.Col = 1;
                                            FlxInv.Focus();
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // Same check against the customer or supplier through
                                        // StockStoreCustReturn.
                                        if (db.StockStoreCustReturn((FlxInv.GetData(iiCnt, 1) + ""), txtCustNo.Text,
                                            double.Parse(
                                                SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 12) + "")),
                                            int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")), 0) == false)
                                        {
                                            // The cursor is placed on column 1 of the row, as in
                                            // the delegate message.
                                            MessageBox.Show(LangArEn == 0
                                                ? "كمية الصنف المدخلة في السطر [ " + iiCnt + " ] أكبر من الكمية الفعلية الذي يمتلكه هذا العميل / المورد "
                                                : "Amount of product was introduced in the line [" + iiCnt + "] is greater than the actual amount, which is owned by the Cust / Supp",
                                                 SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            FlxInv.Row = iiCnt;
                                            FlxInv.Col = 1;
                                            FlxInv.Focus();
                                            return false;
                                        }
                                    }
                                }
                            }

                            #endregion ISales
                        }
                    }

                    #endregion InvRows

                    #region editInv

                    // Edit-only checks, run after all rows pass: the invoice number must stay
                    // unique, the goods-issued kind cannot change, and invoices tied to vouchers
                    // are locked.
                    if (State == FormState.Edit)
                    {
                        // The lookup is keyed by SharedSV.InvTyp and the typed number, so the
                        // duplicate test is made within that invoice type.
                        T_INVHED hed = db.StockInvHead(SharedSV.InvTyp, textBox_ID.Text);
                        // A header found for this number counts as a duplicate only if it is a
                        // different invoice. A hit on the invoice being edited is allowed.
                        if ((string.IsNullOrEmpty(hed.InvNo) == false || hed.InvHed_ID > 0) &&
                            hed.InvHed_ID != data_this.InvHed_ID)
                        {
                            MessageBox.Show(LangArEn == 0
                                ? " رقم الفاتورة مكرر يرجى تغييره"
                                : "Employee No It's a existing", 
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Focus returns to the invoice number so another number can be
                            // entered.
                            textBox_ID.Focus();
                            return false;
                        }

                        // A non-zero PaymentOrderTyp marks a goods-issued invoice. Such an invoice
                        // must keep a side selected.
                        if (data_this.PaymentOrderTyp.GetValueOrDefault() > 0 && CmbInvSide.SelectedIndex <= 0)
                        {
                            // GetValueOrDefault turns a null PaymentOrderTyp into 0. Side index 0
                            // or -1 counts as no side.
                            MessageBox.Show(LangArEn == 0
                                ? "هذه فاتورة مبيعات صرف بضاعة ولايمكن تغييرها الى مبيعات \n دون تحديد جهة الصرف - مندوب - عميل - مورد"
                                : "This is a commodity exchange sales invoice can not be changed to sales",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        // A plain sale (PaymentOrderTyp 0 or null) cannot be turned into a
                        // goods-issued invoice.
                        if (data_this.PaymentOrderTyp.GetValueOrDefault() <= 0 && CmbInvSide.SelectedIndex > 0)
                        {
                            // With the previous rule, the side may change between index 1 and
                            // higher values, but not between a plain sale and a goods-issued
                            // invoice.
                            MessageBox.Show(LangArEn == 0
                                ? "هذه فاتورة مبيعات ولايمكن تغييرها الى مبيعات صرف بضاعة"
                                : "These sales invoice can not be changed to a commodity exchange sales",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        // A voucher with a number linked to this invoice blocks any edit.
                        T_GDHEAD Hed = db.Ck_StockGaidInv(data_this.InvHed_ID + "");
                        // A null result means no voucher is linked, and the edit may go on. A
                        // linked voucher with an empty gdNo also passes.
                        if (Hed != null)
                        {
                            if (!String.IsNullOrEmpty(Hed.gdNo))
                            {
                                MessageBox.Show(LangArEn == 0
                                    ? "لا يمكن تعديل السجل .. لانه مرتبط بسندات قبض مدفوعة"
                                    : "The record can not be modified ... because it is linked to paid-up bills",
                                    SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;

                            }

                        }
                    }

                    #endregion editInv

                    #region CustomerCreditLimit

                    // Credit-limit check for the customer on credit invoices. The account must be
                    // a level-4 account with Sts 0, otherwise the save is refused as a suspended
                    // account. Debit and Credit are filled in as well, but only Balance feeds the
                    // limit test.
                    if (checkBox_Credit.Checked && SharedV.SharedSV.SSSLev != "M")
                    {
                        // AccDef_No must match txtCustNo exactly. An account with that number at
                        // another level or with another Sts is treated the same as a missing one.
                        List<T_AccDef> AccMap = db.T_AccDefs.Where(er => er.Lev == 4)
                            .Where(er => er.Sts == 0)
                            .Where(er => er.AccDef_No == txtCustNo.Text).OrderBy(er => er.AccDef_No).ToList();
                        if (AccMap.Count() <= 0)
                        {
                            MessageBox.Show(LangArEn == 0
                                ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف "
                                : "You can not complete the operation .. This is because the debtor's account does not work - Suspended",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        try
                        {
                            // Debit is the sum of positive gdValue lines on vouchers with gdLok 0.
                            // It is stored on the loaded entity and is not used in the limit test.
                            AccMap.First().Debit = db.ExecuteQuery<double>(
                                " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}",
                                AccMap.First().AccDef_No).FirstOrDefault();
                        }
                        catch
                        {
                            // A failed query sets Debit to 0. Debit does not feed the limit test,
                            // so this does not change the result.
                            AccMap.First().Debit = 0;
                        }

                        try
                        {
                            // Credit sums the negative lines and makes the total positive.
                            // Example: lines of -30 and -20 give 50.
                            AccMap.First().Credit = Math.Abs(db.ExecuteQuery<double>(
                                " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}",
                                AccMap.First().AccDef_No).FirstOrDefault());
                        }
                        catch
                        {
                            AccMap.First().Credit = 0;
                        }

                        try
                        {
                            // The balance is the signed sum of gdValue over lines whose voucher
                            // header has gdLok = 0. A query failure, including a NULL sum for an
                            // account with no lines, leaves the balance at 0.
                            AccMap.First().Balance = db.ExecuteQuery<double>(
                                " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}",
                                AccMap.First().AccDef_No).FirstOrDefault();
                        }
                        catch
                        {
                            AccMap.First().Balance = 0;
                        }

                        // AccMap[0] is the same object as AccMap.First(), so it carries the
                        // balance just set.
                        var XMaxAcc = AccMap[0];
                        // Rejects when the balance plus the new credit reaches or passes MaxLemt.
                        // Reaching the limit exactly also fails. A MaxLemt of 0 means no limit.
                        // Example: balance 800, credit 200, limit 1000 gives 1000 ≥ 1000, so the
                        // save is refused.
                        if ((XMaxAcc.Balance.Value + doubleInput_CreditLoc.Value >=
                             XMaxAcc.MaxLemt.Value) && (XMaxAcc.MaxLemt.Value != 0 ||
                                                        XMaxAcc.MaxLemt.Value != 0 &&
                                                        XMaxAcc.MaxLemt.Value != 0))
                        {
                            // Nothing is focused, and the same text is used for customer and
                            // supplier accounts.
                            MessageBox.Show(LangArEn == 0
                                ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى "
                                : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);

                            return false;
                        }
                    }

                    #endregion CustomerCreditLimit

                    #region

                    // Posting-account checks run only when character 1 of InvSetting is "1" and
                    // SSSTyp is not 0. Each payment kind that is above zero needs both a debit and
                    // a credit account.
                    if (_InvSetting.InvSetting.Substring(1, 1) == "1" && SharedSV.SSSTyp != 0)
                    {
                        #region creditDebit

                        // Cash (txtPaymentLoc) needs txtCredit1 and txtDebit1, credit needs
                        // txtCredit2 and txtDebit2, and network needs txtCredit3 and txtDebit3. A
                        // payment kind with a zero amount needs no accounts. Only IsNullOrEmpty is
                        // tested, so text made of spaces passes.
                        if (txtPaymentLoc.Value > 0 && string.IsNullOrEmpty(txtCredit1.Text))
                        {
                            MessageBox.Show(LangArEn == 0
                                ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد النقدي .. راجع تهيئة النظام "
                                : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Each of these messages opens tab 1 without moving focus.
                            superTabControl_Info.SelectedTabIndex = 1;
                            return false;
                        }

                        if (txtPaymentLoc.Value > 0 && string.IsNullOrEmpty(txtDebit1.Text))
                        {
                            MessageBox.Show(LangArEn == 0
                                ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد النقدي .. راجع تهيئة النظام "
                                : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            superTabControl_Info.SelectedTabIndex = 1;
                            return false;
                        }

                        // The credit-amount pair is tested credit side first and then debit side,
                        // as for cash.
                        if (doubleInput_CreditLoc.Value > 0 && string.IsNullOrEmpty(txtCredit2.Text))
                        {
                            MessageBox.Show(LangArEn == 0
                                ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد الآجل .. راجع تهيئة النظام "
                                : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            superTabControl_Info.SelectedTabIndex = 1;
                            return false;
                        }

                        if (doubleInput_CreditLoc.Value > 0 && string.IsNullOrEmpty(txtDebit2.Text))
                        {
                            MessageBox.Show(LangArEn == 0
                                ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد الآجل .. راجع تهيئة النظام "
                                : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            superTabControl_Info.SelectedTabIndex = 1;
                            return false;
                        }

                        // The network-amount pair comes last of the six, and the first empty box
                        // found ends validation.
                        if (doubleInput_NetWorkLoc.Value > 0 && string.IsNullOrEmpty(txtCredit3.Text))
                        {
                            MessageBox.Show(LangArEn == 0
                                ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد الشبكة .. راجع تهيئة النظام "
                                : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            superTabControl_Info.SelectedTabIndex = 1;
                            return false;
                        }

                        if (doubleInput_NetWorkLoc.Value > 0 && string.IsNullOrEmpty(txtDebit3.Text))
                        {
                            MessageBox.Show(LangArEn == 0
                                ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد الشبكة .. راجع تهيئة النظام "
                                : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            superTabControl_Info.SelectedTabIndex = 1;
                            return false;
                        }

                        #endregion creditDebit

                        #region MaxBalanceAccounts

                        // Each paid amount is tested against the limit of its debit account, read
                        // from the Tag of txtDebit1, 2 or 3, using the same balance and limit rule
                        // as the customer check; a null Tag finds no account. Any exception is swallowed
                        // and skips that account's check.
                        try
                        {
                            // This check runs only when a cash amount is entered, so a zero cash
                            // amount skips its account entirely.
                            if (txtPaymentLoc.Value > 0)
                            {
                                // The account number comes from txtDebit1.Tag, not from the text
                                // shown in the box.
                                List<T_AccDef> AccMap = db.T_AccDefs.Where(er => er.Lev == 4)
                                    .Where(er => er.Sts == 0)
                                    .Where(er => er.AccDef_No == Convert.ToString(txtDebit1.Tag))
                                    .OrderBy(er => er.AccDef_No).ToList();

                                // A missing or suspended account returns false from inside the
                                // try. The empty catch below only handles exceptions, so this
                                // refusal stands.
                                if (AccMap.Count() <= 0)
                                {
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف "
                                        : "You can not complete the operation .. This is because the debtor's account does not work - Suspended",
                                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }

                                try
                                {
                                    AccMap.First().Debit = db.ExecuteQuery<double>(
                                        " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}",
                                        AccMap.First().AccDef_No).FirstOrDefault();
                                }
                                catch
                                {
                                    AccMap.First().Debit = 0;
                                }

                                try
                                {
                                    AccMap.First().Credit = Math.Abs(db.ExecuteQuery<double>(
                                        " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}",
                                        AccMap.First().AccDef_No).FirstOrDefault());
                                }
                                catch
                                {
                                    AccMap.First().Credit = 0;
                                }

                                try
                                {
                                    AccMap.First().Balance = db.ExecuteQuery<double>(
                                        " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}",
                                        AccMap.First().AccDef_No).FirstOrDefault();
                                }
                                catch
                                {
                                    AccMap.First().Balance = 0;
                                }

                                // The cash amount, not the due amount, is added to this debit
                                // account's balance.
                                T_AccDef XMaxAcc = AccMap[0];
                                // Example: balance 500, cash 300 and limit 1000 give 800, which
                                // passes. Cash of 500 reaches 1000 and is refused.
                                if ((XMaxAcc.Balance.Value + txtPaymentLoc.Value >= XMaxAcc.MaxLemt.Value) && (XMaxAcc.MaxLemt.Value != 0 || XMaxAcc.MaxLemt.Value != 0 && XMaxAcc.MaxLemt.Value != 0))
                                {
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى "
                                        : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                        }
                        catch { }


                        try
                        {
                            if (doubleInput_CreditLoc.Value > 0)
                            {
                                // The credit amount is checked against the account in
                                // txtDebit2.Tag.
                                List<T_AccDef> AccMap = db.T_AccDefs.Where(er => er.Lev == 4)
                                    .Where(er => er.Sts == 0)
                                    .Where(er => er.AccDef_No == Convert.ToString(txtDebit2.Tag))
                                    .OrderBy(er => er.AccDef_No).ToList();
                                if (AccMap.Count() <= 0)
                                {
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف "
                                        : "You can not complete the operation .. This is because the debtor's account does not work - Suspended",
                                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }

                                try
                                {
                                    AccMap.First().Debit = db.ExecuteQuery<double>(
                                        " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}",
                                        AccMap.First().AccDef_No).FirstOrDefault();
                                }
                                catch
                                {
                                    AccMap.First().Debit = 0;
                                }

                                try
                                {
                                    AccMap.First().Credit = Math.Abs(db.ExecuteQuery<double>(
                                        " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}",
                                        AccMap.First().AccDef_No).FirstOrDefault());
                                }
                                catch
                                {
                                    AccMap.First().Credit = 0;
                                }

                                try
                                {
                                    AccMap.First().Balance = db.ExecuteQuery<double>(
                                        " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}",
                                        AccMap.First().AccDef_No).FirstOrDefault();
                                }
                                catch
                                {
                                    AccMap.First().Balance = 0;
                                }

                                T_AccDef XMaxAcc = AccMap[0];
                                // A negative balance leaves more room. Example: balance -200,
                                // credit 1000 and limit 900 give 800 < 900, so the save passes.
                                if ((XMaxAcc.Balance.Value + doubleInput_CreditLoc.Value >= XMaxAcc.MaxLemt.Value) && (XMaxAcc.MaxLemt.Value != 0 || XMaxAcc.MaxLemt.Value != 0 && XMaxAcc.MaxLemt.Value != 0))
                                {
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى "
                                        : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            if (doubleInput_NetWorkLoc.Value > 0)
                            {
                                // The network amount is checked against the account in
                                // txtDebit3.Tag.
                                List<T_AccDef> AccMap = db.T_AccDefs.Where(er => er.Lev == 4)
                                    .Where(er => er.Sts == 0)
                                    .Where(er => er.AccDef_No == Convert.ToString(txtDebit3.Tag))
                                    .OrderBy(er => er.AccDef_No).ToList();


                                if (AccMap.Count() <= 0)
                                {
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف "
                                        : "You can not complete the operation .. This is because the debtor's account does not work - Suspended",
                                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }

                                try
                                {
                                    AccMap.First().Debit = db.ExecuteQuery<double>(
                                        " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}",
                                        AccMap.First().AccDef_No).FirstOrDefault();
                                }
                                catch
                                {
                                    AccMap.First().Debit = 0;
                                }

                                try
                                {
                                    AccMap.First().Credit = Math.Abs(db.ExecuteQuery<double>(
                                        " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}",
                                        AccMap.First().AccDef_No).FirstOrDefault());
                                }
                                catch
                                {
                                    AccMap.First().Credit = 0;
                                }

                                try
                                {
                                    AccMap.First().Balance = db.ExecuteQuery<double>(
                                        " select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}",
                                        AccMap.First().AccDef_No).FirstOrDefault();
                                }
                                catch
                                {
                                    AccMap.First().Balance = 0;
                                }

                                var XMaxAcc = AccMap[0];
                                // With MaxLemt 0 the second part of the test is false, so the
                                // network amount is never refused here, whatever the balance.
                                if ((XMaxAcc.Balance.Value + doubleInput_NetWorkLoc.Value >= XMaxAcc.MaxLemt.Value) && (XMaxAcc.MaxLemt.Value != 0 || XMaxAcc.MaxLemt.Value != 0 && XMaxAcc.MaxLemt.Value != 0))
                                {
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى "
                                        : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                        }
                        catch { }


                        #endregion MaxBalanceAccounts
                    }

                    #endregion

                    #region GaidChecks

                    // These checks chain to the final else. If any of them fails, _return is false
                    // and the points, date and fiscal checks do not run.
                    if (checkBox_CostGaidTax.Checked && txtTotTax.Value <= 0)
                    {
                        // Posting tax as its own entry needs a positive tax total, and the same
                        // flag took the tax out of the payment sum check earlier. These three
                        // entry checks show tab 5 and set _return instead of returning.
                        MessageBox.Show(LangArEn == 0
                            ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر"
                            : "You can not set up an accounting support tax and the total tax is equal to zero.",
                            SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 5;
                        // Setting _return to false skips the remaining else, so the method ends
                        // through the final return.
                        _return = false;
                    }
                    else if (checkBox_GaidDis.Checked && txtTotDis.Value <= 0)
                    {
                        // The three entry checks form one else-if chain, so only the first failing
                        // one is reported.
                        MessageBox.Show(LangArEn == 0
                            ? "لايمكن انشاء سند محاسبي بقيمة الخصم واجمالي الخصم يساوي صفر"
                            : "You can not set up an accounting support Discount and the total Discount is equal to zero.",
                            SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // For the discount entry, tab 5 is shown as for the tax entry.
                        superTabControl_Info.SelectedTabIndex = 5;
                        _return = false;
                    }
                    else if (checkBox_GaidBankComm.Checked && txtTotBankComm.Value <= 0)
                    {
                        MessageBox.Show(LangArEn == 0
                            ? "لايمكن انشاء سند محاسبي بقيمة العمولة واجمالي العمولة يساوي صفر"
                            : "You can not set up an accounting support Commition and the total Commition is equal to zero.",
                            SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 5;
                        _return = false;
                    }

                    #endregion GaidChecks

                    else
                    {
                        #region Points

                        // Loyalty-point check. The points already held (TotPoints) plus points
                        // earned on earlier point invoices must cover txtPointCount.
                        if (txtDiscoundPoints.Value > 0 && !string.IsNullOrEmpty(txtCustNo.Text) && switchButton_PointActiv.Value)
                        {
                            // This starts at 0, and both the held points and the earned points are
                            // added into it below.
                            double custPoints = 0;
                            // A fresh RepShow is built on each validation, with Tables, Rule and
                            // Fields set before Save is called.
                            Library.RepShow.RepShow repShow = new Library.RepShow.RepShow();
                            // T_CATEGORY is reached through T_Items, so the points rates used
                            // below come from each item's category.
                            repShow.Tables =
                                " T_INVDET LEFT OUTER JOIN T_INVHED ON T_INVDET.InvId = T_INVHED.InvHed_ID LEFT OUTER JOIN T_INVSETTING ON T_INVHED.InvTyp = T_INVSETTING.InvID  LEFT OUTER JOIN T_Curency ON T_INVHED.CurTyp = T_Curency.Curency_ID LEFT OUTER JOIN T_CstTbl ON T_INVHED.InvCstNo = T_CstTbl.Cst_ID LEFT OUTER JOIN T_Mndob ON T_INVHED.MndNo = T_Mndob.Mnd_ID LEFT OUTER JOIN T_Items ON T_INVDET.ItmNo = T_Items.Itm_No LEFT OUTER JOIN T_CATEGORY ON T_Items.ItmCat = T_CATEGORY.CAT_ID LEFT OUTER JOIN T_SYSSETTING ON T_INVHED.CompanyID = T_SYSSETTING.SYSSETTING_ID ";
                            // Only type-1, non-deleted, IsPoints invoices of this customer count.
                            // In edit mode the current invoice is left out so it does not earn
                            // points toward its own redemption. Quotes in the customer number are
                            // doubled because it is concatenated into the SQL text.
                            repShow.Rule =
                                " Where T_INVHED.InvTyp = 1  and  T_INVHED.IfDel != 1 and T_INVHED.IsPoints = 1 and CusVenNo = '" +
                                txtCustNo.Text.Replace("'", "''") +
                                "' and T_CATEGORY.TotalPurchaes > 0 and T_CATEGORY.TotalPoint > 0 " +
                                (State != FormState.Edit ? " " : " and InvHed_ID != " + data_this.InvHed_ID) +
                                " group by T_items.ItmCat";
                            // With setting 49 on, amounts are rounded to the system decimal count,
                            // otherwise to 3 places.
                            int decimalNo = SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 49)
                                ? SharedSV.DecimalNo
                                : 3;
                            // Points per category are whole multiples of TotalPurchaes times
                            // TotalPoint, because CONVERT(INT) truncates. Example: amount 250,
                            // TotalPurchaes 100, TotalPoint 5 gives 2 × 5 = 10.
                            repShow.Fields =
                                " sum (Round(T_InvDet.Amount," + decimalNo +
                                ")) as Amount,T_items.ItmCat ,case when  CONVERT(INT,(sum(Round(T_InvDet.Amount," + decimalNo +
                                ")) / (select T_CATEGORY.TotalPurchaes from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat))) * (select T_CATEGORY.TotalPoint from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat) > 0 then  CONVERT(INT,(sum(Round(T_InvDet.Amount," + decimalNo +
                                ")) / (select T_CATEGORY.TotalPurchaes from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat))) * (select T_CATEGORY.TotalPoint from T_CATEGORY where T_CATEGORY.CAT_ID = T_items.ItmCat) else 0 end as PointsCount ";
                            try
                            {
                                // The returned RepShow replaces the local one, and its RepData
                                // overwrites SharedSV.RepData, which any other code reading that
                                // shared field then sees.
                                repShow = repShow.Save();
                                SharedSV.RepData = repShow.RepData;
                            }
                            catch (Exception ex)
                            {
                                // On failure only the message text is shown, without a title, and
                                // validation goes on. SharedSV.RepData then still holds its
                                // earlier contents, and the loop below reads those.
                                MessageBox.Show(ex.Message);
                            }

                            try
                            {
                                // A null TotPoints makes .Value throw, and the catch turns that
                                // into 0 along with any lookup error.
                                custPoints = db.StockAccDefWithOutBalance(txtCustNo.Text).TotPoints.Value;
                            }
                            catch
                            {
                                custPoints = 0;
                            }

                            // Column 0 is the Amount field and column 2 is PointsCount, in the
                            // order written in repShow.Fields.
                            if (SharedSV.RepData.Tables[0].Rows.Count > 0)
                            {
                                // Categories whose amount is 0 or below add nothing, even when
                                // PointsCount holds a value.
                                for (int i = 0; i < SharedSV.RepData.Tables[0].Rows.Count; i++)
                                {
                                    // Only categories with a positive total amount add their
                                    // points.
                                    if (double.Parse(SharedSV.TString.TEmpty(SharedSV.RepData.Tables[0].Rows[i][0].ToString())) > 0)
                                    {
                                        // PointsCount is already 0 for amounts under one
                                        // TotalPurchaes step. Example: 90 against a step of 100
                                        // truncates to 0.
                                        custPoints += double.Parse(SharedSV.TString.TEmpty(SharedSV.RepData.Tables[0].Rows[i][2].ToString()));
                                    }
                                }
                            }

                            // The points required are read from txtPointCount, while
                            // txtDiscoundPoints above 0 switches the check on. Example: 20 held
                            // plus 10 and 6 earned give 36, so 40 is refused and 36 passes.
                            if (custPoints < txtPointCount.Value)
                            {
                                MessageBox.Show(LangArEn == 0
                                    ? "إجمالي قيمة خصم النقاط .. أكبر من اجمالي النقاط المستحقة لهذا العميل "
                                    : "The total value of discount points .. greater than the total points hosted by that client",
                                    SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }

                        #endregion Points

                        #region CheckDateMov

                        // Invalid dates are replaced with the current date, so the fiscal-year
                        // check below always has a date to compare.
                        if (!SharedSV.CheckDate(txtGDate.Text))
                        {
                            // The replacement date is written as yyyy/MM/dd, the same pattern
                            // FormatGreg is asked for in the fiscal-year check.
                            txtGDate.Text = n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd");
                        }

                        if (!SharedSV.CheckDate(txtHDate.Text))
                        {
                            // The Hijri field is checked on its own, so a valid Gregorian date
                            // does not fill it. The Hijri text is used below only for a due date
                            // when Calendr is not 0.
                            txtHDate.Text = n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd");
                        }


                        // Cash or credit restrictions on the customer account apply only to new
                        // invoices.
                        if (SharedV.SharedSV.SSSLev != "M" && State == FormState.New)
                        {
                            // StopInvTyp 1 forbids cash sales and 2 forbids credit sales for this
                            // account, and any other value forbids neither. The lookup is made
                            // with the current txtCustNo text, even when that is empty.
                            var customer = db.StockAccDefWithOutBalance(txtCustNo.Text);
                            if (customer.StopInvTyp == 1)//لا يقبل بيع نقدى
                            {
                                // Only the cash box matters here, so an invoice with the cash box
                                // unchecked is not stopped by this rule.
                                if (checkBox_Chash.Checked)
                                {
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالنقدي "
                                        : "Can not complete the operation .. This is because the customer's account is not authorized to Cash Sales",
                                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                            else if (customer.StopInvTyp == 2)//لا يقبل بيع اجل
                            {
                                if (checkBox_Credit.Checked)
                                {
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالآجل "
                                        : "Can not complete the operation .. This is because the customer's account is not authorized to Future Sales",
                                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                        }


                        // On a new credit invoice without a valid due date, and with setting 63
                        // on, the due date defaults to the invoice date plus the number in AccCus.
                        // The calendar used depends on Calendr.
                        if ( SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 63) && !SharedSV.CheckDate(txtDueDate.Text) && State == FormState.New &&
                            checkBox_Credit.Checked)
                        {
                            try
                            {
                                // A blank AccCus leaves the due date as it is, and the save goes
                                // on. AccCus must parse as a whole number.
                                if (!string.IsNullOrEmpty(SharedSV.Settings_Sys.AccCus.Trim()))
                                {
                                    // Calendr 0 adds to the Gregorian date text and any other
                                    // value adds to the Hijri text, both through GDateAdd2.
                                    txtDueDate.Text = SharedSV.Settings_Sys.Calendr == 0
                                        ? n.GDateAdd2(txtGDate.Text,
                                            int.Parse(SharedSV.Settings_Sys.AccCus.Trim()))
                                        : n.GDateAdd2(txtHDate.Text, int.Parse(SharedSV.Settings_Sys.AccCus.Trim()));
                                }
                            }
                            catch (Exception xc)
                            {
                                // A parse or date error is only logged under "WritePayDate:". The
                                // save is not refused, and txtDueDate keeps its text.
                                SharedV.SharedSV.DebLog.writeLog("WritePayDate:", xc, true);

                            }
                        }


                        // Fiscal-year gate. The invoice Gregorian date must lie between AccSupDes
                        // (start) and AccCusDes (end), with both ends included. It only runs when
                        // both settings parse as dates. If either does not, this block is skipped
                        // and the method falls through to _return = true. Any conversion failure
                        // inside rejects the save.
                        try
                        {
                            // CheckDate is given trimmed text for both settings.
                            if (SharedV.SharedSV.CheckDate(SharedV.SharedSV.Settings_Sys.AccCusDes.Trim()) &&
                                SharedV.SharedSV.CheckDate(SharedV.SharedSV.Settings_Sys.AccSupDes.Trim()))
                            {
                                // The invoice date goes through FormatGreg before parsing, while
                                // the two setting strings are passed to Convert.ToDateTime
                                // untrimmed.
                                if (Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) <=
                                    Convert.ToDateTime(SharedV.SharedSV.Settings_Sys.AccCusDes)
                                    && Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) >=
                                    Convert.ToDateTime(SharedV.SharedSV.Settings_Sys.AccSupDes))
                                {
                                    // This early return is the normal success exit whenever both
                                    // fiscal dates are configured, so any check added after this
                                    // block will not run in that case.
                                    return true;
                                }
                                else
                                {
                                    MessageBox.Show(LangArEn == 0
                                        ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية "
                                        : "We can not complete the operation .. have you skip the fiscal year specified for the system",
                                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    // A date outside the range is refused with the same message
                                    // that the catch below shows for errors.
                                    return false;
                                }
                            }
                        }
                        catch
                        {
                            // Any exception in the gate, such as a string Convert.ToDateTime
                            // cannot parse, shows the fiscal-year message and refuses the save.
                            MessageBox.Show(LangArEn == 0
                                ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية "
                                : "We can not complete the operation .. have you skip the fiscal year specified for the system",
                                SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        #endregion CheckDateMov

                        // Reached only when the fiscal-date settings are not both valid dates.
                        _return = true;
                    }
                }
            }

            // Returns the value set by the first chain: false from a header or payment check,
            // false from an entry check, or true from the fallthrough after the date gate.
            return _return;
        }
    }
}
