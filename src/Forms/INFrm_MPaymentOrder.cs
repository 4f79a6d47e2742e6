/*
 * Validates an order form before it is saved by reading the header controls, the C1FlexGrid lines
 * in FlxInv and the loaded record data_this, and by querying invoice and journal tables through
 * db. The checks that apply depend on shared state: State (New or Edit), the CmbInvSide index,
 * permission flags in SharedSV.UserPassQty, SharedSV.SSSLev and SSSTyp, _StorePr, _InvSetting and
 * the fiscal-year settings in SharedSV.Settings_Sys. In Edit mode each grid line is balanced
 * against summed quantities of several invoice types, grouped either by representative and store
 * or by customer. The line quantities come from the grid, while the other invoices' totals come
 * from SQL. Besides returning a result, the method can rewrite txtGDate and txtHDate, and it sets
 * Debit, Credit and Balance on the T_AccDef objects it loads.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Linq;
using System.Resources;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using System.Windows.Forms;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;

namespace RalteRex.Forms
{
    public partial class INFrm_MPaymentOrder : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs every check needed before the payment order is saved and returns true only if all
        /// of them pass. The checks run in order and stop at the first failure, which shows a
        /// message, usually moves focus to the offending control or grid cell, and returns false.
        /// Header fields are checked first, then each grid line, then the accounts, the tax and
        /// discount entries and the fiscal year.
        /// </summary>
        private bool ValidData()
        {
            // iiCnt is the grid row index for the line loop below. It is advanced by hand rather
            // than by a for header, so each path through the loop body must either return or
            // increment it.
            int iiCnt;
            // The local shares the method's name and is assigned on every path before the final
            // return. The header branches and the tax and discount branches rely on falling
            // through to that return instead of returning early.
            bool ValidData;
            // An ID of "0" or an empty box stops the save. The single | evaluates both
            // comparisons, which has no side effect here.
            if (textBox_ID.Text == "0" | textBox_ID.Text == "")
            {
                // LangArEn equal to 0 picks the Arabic text and any other value picks the English
                // text. Every later message except the account-number one follows this pattern.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBox_ID.Focus();
                ValidData = false;
            }
            else if (checkBox_Chash.Checked == false & txtCustNo.Text == "")
            {
                // Applies while checkBox_Chash is cleared. Unlike the other messages, this one
                // shows both languages in one string, with no icon and the default OK button.
                MessageBox.Show("عفواً لا يمكن حفظ الفاتورة بدون رقم الحساب \n Sorry , You Can't Save if The Account is off", SharedSV.ProdectNam);
                txtCustNo.Focus();
                ValidData = false;
            }
            else if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) && (txtDueAmountLoc.Value == 0 | txtDueAmountLoc.Value == 0))
            {
                // Blocks a zero due amount unless the user holds permission flag 9 in UserPassQty,
                // in which case this branch is skipped entirely. Focus is not moved for this
                // failure.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ValidData = false;
            }
            else if (CmbLegate.SelectedIndex <= 0 && CmbInvSide.SelectedIndex == 0)
            {
                // SelectedIndex 0 and -1 (no selection) both count as no representative. The rule
                // applies only while CmbInvSide is at index 0, the same index that later selects
                // the representative-and-store grouping of the Edit-mode balance checks.
                MessageBox.Show(
                    LangArEn == 0 ? "يجب تحديد المندوب الخارجي لهذه البضاعة قبل إتمام عملية الحفظ" : "You must specify the external representative of these goods ", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                CmbLegate.Focus();
                ValidData = false;
            }
            else if (CmbInvSide.SelectedIndex > 0 && txtCustNo.Text == "" && SharedSV.SSSLev != "M")
            {
                // Any CmbInvSide index above 0 requires a customer or supplier number in
                // txtCustNo, except when SSSLev is "M". This rule covers only indices above 0, so
                // it never overlaps the representative rule just before it.
                MessageBox.Show(LangArEn == 0 ? "يجب تحديد العميل / المورد لهذه البضاعة قبل إتمام عملية الحفظ" : "You must specify the Customer/Supplier of these goods ", SharedSV.ProdectNam,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtCustNo.Focus();
                ValidData = false;
            }
            else if (txtTotalQ.Value <= 0)
            {
                // A total quantity of zero or less in txtTotalQ refuses the save before any grid
                // line is inspected.
                MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ValidData = false;
            }
            else
            {
                // The duplicate-number lookup ignores the record being edited by comparing
                // InvHed_ID. A match is either a non-empty InvNo or a positive ID.
                if (State == FormState.Edit)
                {
                    T_INVHED EditInvC;
                    // Fetches the header stored under the current invoice type SharedSV.InvTyp and
                    // the number typed in textBox_ID, so the duplicate test compares numbers
                    // within one invoice type only.
                    EditInvC = db.StockInvHead(SharedSV.InvTyp, textBox_ID.Text);
                    if ((string.IsNullOrEmpty(EditInvC.InvNo) == false | EditInvC.InvHed_ID > 0) && EditInvC.InvHed_ID != data_this.InvHed_ID)
                    {
                        MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        textBox_ID.Focus();
                        ValidData = false;
                        // Returning here skips every grid, account and date check.
                        return ValidData;
                    }
                }

                // Rows.Count is read again on every pass, so the loop covers the rows as they
                // stand in the grid at validation time.
                iiCnt = 1;
                // Row 0 is the grid header. Lines with an empty item code in column 1 are skipped
                // as blank rows.
                while (iiCnt < FlxInv.Rows.Count)
                {
                    // These are per-line scratch values. CqInv, CqInv1 and the block-local CqInv2
                    // are reset before each query or sum, while alwCalStore from the first balance
                    // check is kept and reused as the bound in the second.
                    double CqInv, CqInv1, alwCalStore, alwRetStore;
                    // Appending "" turns a null cell value into an empty string, so cells that
                    // were never filled and cells that were cleared are treated alike throughout
                    // the method.
                    if (FlxInv.GetData(iiCnt, 1) + "" == "")
                    {
                        // The increment must come before continue; without it the loop would test
                        // the same blank row again and never advance.
                        iiCnt += 1;
                        continue;
                    }

                    // Columns 1 to 6 must all hold a value on every non-blank line. The first
                    // empty cell is focused.
                    for (int i = 1, loopTo = 6; i <= loopTo; i++)
                    {
                        // Example: a line with columns 1 to 3 filled but column 4 empty fails at i
                        // = 4, and the cursor lands on column 4 of that row.
                        if (FlxInv.GetData(iiCnt, i) + "" == "")
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من تعبئة جميع البيانات المطلوبة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Setting Row and Col before Focus places the grid cursor on the
                            // failing cell so the user can type into it directly. The same pattern
                            // is used by the other line checks.
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = i;
                            FlxInv.Focus();
                            ValidData = false;
                            return ValidData;
                        }
                    }


                    // TEmpty gives "0" for an empty quantity in column 7, so the line is rejected.
                    if (SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 7) + "") == "0")
                    {
                        // This check is per line and separate from the txtTotalQ check above, so a
                        // single empty quantity fails even when the order total is positive.
                        MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FlxInv.Row = iiCnt;
                        FlxInv.Col = 7;
                        FlxInv.Focus();
                        ValidData = false;
                        return ValidData;
                    }

                    // Blocked stores are enforced only when creating a record, so existing records
                    // that already use such a store can still be edited.
                    if (_StorePr.Contains(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")) & State == FormState.New)
                    {
                        // _StorePr is matched against the column 6 store number as text after
                        // TEmpty. Because of the single &, Contains is evaluated even in Edit
                        // mode, where its result is then discarded.
                        MessageBox.Show(LangArEn == 0 ? "تم حظر استخدام المستودع رقم  [ " + SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "") + " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  " : " The use of the repository has been blocked [" + SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "") + "] .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FlxInv.Row = iiCnt;
                        FlxInv.Col = 6;
                        FlxInv.Focus();
                        ValidData = false;
                        return ValidData;
                    }

                    // Expiry and batch rules apply only while column 27 is shown. The expiry date
                    // (column 27) and the make number (column 35) must be entered together.
                    // Permission flag 7 allows a date without a number, and flag 8 allows a number
                    // without a date.
                    if (FlxInv.Cols[27].Visible)
                    {
                        // Example: without flag 7, a valid date in column 27 with an empty column
                        // 35 fails, and the cursor moves to column 35, the missing field.
                        if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) && SharedSV.CheckDate(FlxInv.GetData(iiCnt, 27) + "") && FlxInv.GetData(iiCnt, 35) + "" == "")
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the expiration date without Make No .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = 35;
                            FlxInv.Focus();
                            ValidData = false;
                            return ValidData;
                        }

                        // Example: without flag 8, text in column 35 with a column 27 value that
                        // CheckDate rejects fails, and the cursor moves to column 27, the missing
                        // field.
                        if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) && SharedSV.CheckDate(FlxInv.GetData(iiCnt, 27) + "") == false && FlxInv.GetData(iiCnt, 35) + "" != "")
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the Make No without expiration date .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = 27;
                            FlxInv.Focus();
                            ValidData = false;
                            return ValidData;
                        }
                    }

                    // Stock on hand is checked only for new records. StockStoreMnd receives the
                    // item, the quantity from column 12 and the store from column 6. Lines whose
                    // column 32 equals 2 skip this check. int.Parse and double.Parse throw if
                    // TEmpty returns non-numeric text.
                    if (State == FormState.New && db.StockStoreMnd(FlxInv.GetData(iiCnt, 1) + "", double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 12) + ""))
                        , int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")) ) == false && int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 32) + "")) != 2)
                    {
                        // The line number in the message is the grid row index, and blank rows are
                        // counted, so it gives the row position rather than a count of filled
                        // lines. Because the condition uses &&, column 32 is parsed only after
                        // StockStoreMnd has returned false.
                        MessageBox.Show(LangArEn == 0 ? "كمية الصنف المدخلة في السطر [ " + iiCnt + " ] أكبر من الكمية الفعلية الموجودة في المستودع " : "Amount of product was introduced in the line [" + iiCnt + "] is greater than the actual amount in the warehouse.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FlxInv.Row = iiCnt;
                        // The cursor goes to column 1, the item code that was passed to
                        // StockStoreMnd.
                        FlxInv.Col = 1;
                        FlxInv.Focus();
                        ValidData = false;
                        return ValidData;
                    }

                    // In Edit mode each line goes through two balance checks, so that cutting
                    // quantities cannot leave less than what later movements already rely on. This
                    // branch groups by representative and store when CmbInvSide is at index 0, and
                    // by customer otherwise. The invoice totals are summed over T_INVHED rows with
                    // IfDel = 0 by InvTyp and taken as absolute values. Any exception, including a
                    // query that returns no sum, leaves a total at 0.
                    if (State == FormState.Edit)
                    {
                        if (CmbInvSide.SelectedIndex == 0)
                        {
                            // CqInv2 is declared inside each branch, so the representative branch
                            // and the customer branch each start with their own copy.
                            CqInv = 0;
                            CqInv1 = 0;
                            double CqInv2 = 0;
                            try
                            {
                                // The item code is passed as the {0} parameter of ExecuteQuery,
                                // while the store and representative numbers are parsed to int and
                                // joined into the text. A non-numeric or missing CmbLegate value
                                // throws inside the try and leaves CqInv at 0. Math.Abs applies to
                                // the total, not to each row: rows of -4 and -6 give -10, stored
                                // as 10.
                                CqInv = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 20 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")) + " and T_INVHED.MndNo = " + int.Parse(CmbLegate.SelectedValue.ToString()) + " ;", FlxInv.GetData(iiCnt, 1) + "").First() + 0);
                            }
                            catch
                            {
                                CqInv = 0;
                            }

                            try
                            {
                                // Adds column 12 of every grid line with the same item and store,
                                // so an item split over several lines is counted once as a total.
                                // If one value fails to parse, the whole sum falls back to 0.
                                for (int i = 1, loopTo1 = FlxInv.Rows.Count; i < loopTo1; i++)
                                {
                                    // Item and store are compared as text. The current row iiCnt
                                    // matches itself, so its own column 12 value is part of
                                    // CqInv1.
                                    if (FlxInv.GetData(i, 1) + "" != "" && FlxInv.GetData(i, 1) + "" == FlxInv.GetData(iiCnt, 1) + "" && FlxInv.GetData(i, 6) + "" == FlxInv.GetData(iiCnt, 6) + "")
                                    {
                                        // TEmpty turns an empty column 12 into "0", so such a line
                                        // adds nothing rather than throwing.
                                        CqInv1 += double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(i, 12) + ""));
                                    }
                                }
                            }
                            catch
                            {
                                CqInv1 = 0;
                            }

                            try
                            {
                                // The saved record is excluded by InvHed_ID so that its old
                                // quantities are not counted twice with the grid values in CqInv1.
                                CqInv2 = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 17 and T_INVHED.IfDel = 0 and T_INVHED.InvHed_ID != '" + data_this.InvHed_ID + "' and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")) + " and T_INVHED.MndNo = " + int.Parse(CmbLegate.SelectedValue.ToString()) + " ;", FlxInv.GetData(iiCnt, 1) + "").First() + 0);
                            }
                            catch
                            {
                                CqInv2 = 0;
                            }

                            // First check: the type 17 total from other invoices (CqInv2) plus
                            // this grid's quantity (CqInv1) must cover the type 20 total (CqInv).
                            // For example, 6 + 3 = 9 against a type 20 total of 10 fails.
                            alwCalStore = CqInv2 + CqInv1;
                            if (alwCalStore < CqInv)
                            {
                                MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt + " ] عليه حركة مرتجع مبيعات لجهة صرف  " : "The line item entered in the line [" + iiCnt + "] has a sales return movement", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // These balance failures set no grid cursor, so the user finds the
                                // line from the row number in the message.
                                ValidData = false;
                                return ValidData;
                            }


                            // The three sums are cleared for the second check, but alwCalStore
                            // still holds the first check's result and serves as the bound below.
                            CqInv = 0;
                            CqInv1 = 0;
                            CqInv2 = 0;
                            try
                            {
                                // The type 3 and type 1 queries have no InvHed_ID filter, unlike
                                // the type 17 query. Saved lines of this record are therefore
                                // included if its header carries either type.
                                CqInv = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 3 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")) + " and T_INVHED.MndNo = " + int.Parse(CmbLegate.SelectedValue.ToString()) + " ;", FlxInv.GetData(iiCnt, 1) + "").First() + 0);
                            }
                            catch
                            {
                                CqInv = 0;
                            }

                            try
                            {
                                CqInv2 = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 1 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")) + " and T_INVHED.MndNo = " + int.Parse(CmbLegate.SelectedValue.ToString()) + " ;", FlxInv.GetData(iiCnt, 1) + "").First() + 0);
                            }
                            catch
                            {
                                CqInv2 = 0;
                            }

                            // Second check: the type 1 total minus the type 3 total must not
                            // exceed the amount found in the first check. For example, 15 - 4 = 11
                            // against 9 fails, while 8 would pass.
                            alwRetStore = CqInv2 - CqInv;
                            if (alwRetStore > alwCalStore)
                            {
                                MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt + " ] عليه حركة مرتجع مبيعات لجهة صرف  " : "The line item entered in the line [" + iiCnt + "] has a sales return movement", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                return ValidData;
                            }


                            // Repeats both checks for every other store that this record's saved
                            // lines use for the same item and representative. Without this, moving
                            // the item to a different store in the grid would leave the old
                            // store's balance unchecked.
                            List<T_INVDET> DetList = data_this.T_INVDETs.Where(c => c.StoreNo.Value != int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + ""))).Where(c => c.ItmNo == FlxInv.GetData(iiCnt, 1) + "").Where(c => c.T_INVHED.MndNo == int.Parse(CmbLegate.SelectedValue.ToString())).ToList();
                            for (int i = 0; i <= DetList.Count - 1; i++)
                            {
                                CqInv = 0;
                                CqInv1 = 0;
                                CqInv2 = 0;
                                try
                                {
                                    // Example: the item was moved in the grid from store 2 to
                                    // store 3. For store 2 no grid line matches, so CqInv1 stays
                                    // 0, and the check passes only if type 17 totals from other
                                    // invoices cover the type 20 total.
                                    CqInv = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 20 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + DetList[i].StoreNo.Value + " and T_INVHED.MndNo = " + int.Parse(CmbLegate.SelectedValue.ToString()) + " ;", FlxInv.GetData(iiCnt, 1) + "").First() + 0);
                                }
                                catch
                                {
                                    CqInv = 0;
                                }

                                try
                                {
                                    for (int ii = 1, loopTo2 = FlxInv.Rows.Count; ii < loopTo2; ii++)
                                    {
                                        // The grid store text is compared with the saved store
                                        // number converted to text, so only grid lines now sitting
                                        // in the old store are added.
                                        if (FlxInv.GetData(ii, 1) + "" != "" && FlxInv.GetData(ii, 1) + "" == FlxInv.GetData(iiCnt, 1) + "" && FlxInv.GetData(ii, 6) + "" == DetList[i].StoreNo.Value + "")
                                        {
                                            CqInv1 += double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(ii, 12) + ""));
                                        }
                                    }
                                }
                                catch
                                {
                                    CqInv1 = 0;
                                }

                                try
                                {
                                    CqInv2 = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 17 and T_INVHED.IfDel = 0 and T_INVHED.InvHed_ID != '" + data_this.InvHed_ID + "' and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + DetList[i].StoreNo.Value + " and T_INVHED.MndNo = " + int.Parse(CmbLegate.SelectedValue.ToString()) + " ;", FlxInv.GetData(iiCnt, 1) + "").First() + 0);
                                }
                                catch
                                {
                                    CqInv2 = 0;
                                }

                                // This is the same first check for the old store: the grid sum for
                                // that store plus the type 17 total from other invoices must cover
                                // that store's type 20 total.
                                alwCalStore = CqInv2 + CqInv1;
                                if (alwCalStore < CqInv)
                                {
                                    MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt + " ] عليه حركة مرتجع مبيعات لجهة صرف  " : "The line item entered in the line [" + iiCnt + "] has a sales return movement", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    ValidData = false;
                                    return ValidData;
                                }


                                CqInv = 0;
                                CqInv1 = 0;
                                CqInv2 = 0;
                                try
                                {
                                    CqInv = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 3 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + DetList[i].StoreNo.Value + " and T_INVHED.MndNo = " + int.Parse(CmbLegate.SelectedValue.ToString()) + " ;", FlxInv.GetData(iiCnt, 1) + "").First() + 0);
                                }
                                catch
                                {
                                    CqInv = 0;
                                }

                                try
                                {
                                    CqInv2 = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 1 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + DetList[i].StoreNo.Value + " and T_INVHED.MndNo = " + int.Parse(CmbLegate.SelectedValue.ToString()) + " ;", FlxInv.GetData(iiCnt, 1) + "").First() + 0);
                                }
                                catch
                                {
                                    CqInv2 = 0;
                                }

                                // This is the same second check for the old store, bounded by the
                                // alwCalStore value just computed for it.
                                alwRetStore = CqInv2 - CqInv;
                                if (alwRetStore > alwCalStore)
                                {
                                    MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt + " ] عليه حركة مرتجع مبيعات لجهة صرف  " : "The line item entered in the line [" + iiCnt + "] has a sales return movement", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    ValidData = false;
                                    return ValidData;
                                }
                            }
                        }
                        else
                        {
                            // Customer branch: the same two checks are keyed by CusVenNo from
                            // txtCustNo, with no store filter. The grid sum therefore counts the
                            // item across all stores.
                            CqInv = 0;
                            CqInv1 = 0;
                            double CqInv2 = 0;
                            try
                            {
                                // Here the customer number from txtCustNo goes in as the {1}
                                // parameter next to the item code, and the store is not part of
                                // the filter.
                                CqInv = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 20 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVHED.CusVenNo = {1} ;", FlxInv.GetData(iiCnt, 1) + "", txtCustNo.Text).First() + 0);
                            }
                            catch
                            {
                                CqInv = 0;
                            }

                            try
                            {
                                for (int i = 1, loopTo3 = FlxInv.Rows.Count; i < loopTo3; i++)
                                {
                                    if (FlxInv.GetData(i, 1) + "" != "" && FlxInv.GetData(i, 1) + "" == FlxInv.GetData(iiCnt, 1) + "")
                                    {
                                        CqInv1 += double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(i, 12) + ""));
                                    }
                                }
                            }
                            catch
                            {
                                CqInv1 = 0;
                            }

                            try
                            {
                                CqInv2 = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 17 and T_INVHED.IfDel = 0 and T_INVHED.InvHed_ID != '" + data_this.InvHed_ID + "' and T_INVDET.ItmNo = {0} and T_INVHED.CusVenNo = {1} ;", FlxInv.GetData(iiCnt, 1) + "", txtCustNo.Text).First() + 0);
                            }
                            catch
                            {
                                CqInv2 = 0;
                            }

                            // Example: a type 20 total of 12, other type 17 invoices totalling 7
                            // and grid lines of the item totalling 4 give 11 < 12, so the save is
                            // refused.
                            alwCalStore = CqInv2 + CqInv1;
                            if (alwCalStore < CqInv)
                            {
                                MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt + " ] عليه حركة مرتجع مبيعات لجهة صرف  " : "The line item entered in the line [" + iiCnt + "] has a sales return movement", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                return ValidData;
                            }


                            // The sums are reset for the second customer check, while alwCalStore
                            // keeps the first result as the bound.
                            CqInv = 0;
                            CqInv1 = 0;
                            CqInv2 = 0;
                            try
                            {
                                CqInv = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 3 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVHED.CusVenNo = {1} ;", FlxInv.GetData(iiCnt, 1) + "", txtCustNo.Text).First() + 0);
                            }
                            catch
                            {
                                CqInv = 0;
                            }

                            try
                            {
                                CqInv2 = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 1 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVHED.CusVenNo = {1} ;", FlxInv.GetData(iiCnt, 1) + "", txtCustNo.Text).First() + 0);
                            }
                            catch
                            {
                                CqInv2 = 0;
                            }

                            // Example: a type 1 total of 20 and a type 3 total of 6 give 14, which
                            // is refused against the 11 found above.
                            alwRetStore = CqInv2 - CqInv;
                            if (alwRetStore > alwCalStore)
                            {
                                MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt + " ] عليه حركة مرتجع مبيعات لجهة صرف  " : "The line item entered in the line [" + iiCnt + "] has a sales return movement", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                return ValidData;
                            }


                            // Other stores of the saved lines for the same item and customer.
                            // These are checked per store, like the representative branch.
                            List<T_INVDET> DetList = data_this.T_INVDETs.Where(c => c.StoreNo.Value != int.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + ""))).Where(c => c.ItmNo == FlxInv.GetData(iiCnt, 1) + "").Where(c => c.T_INVHED.CusVenNo == txtCustNo.Text).ToList();
                            // Runs both checks for each saved line of this item and customer that
                            // sits in a store other than the current line's store.
                            for (int i = 0; i <= DetList.Count - 1; i++)
                            {
                                CqInv = 0;
                                CqInv1 = 0;
                                CqInv2 = 0;
                                try
                                {
                                    // Unlike the branch-wide customer check, these per-store
                                    // queries add a StoreNo filter, so each old store is balanced
                                    // on its own.
                                    CqInv = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 20 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + DetList[i].StoreNo.Value + " and T_INVHED.CusVenNo = {1} ;", FlxInv.GetData(iiCnt, 1) + "", txtCustNo.Text).First() + 0);
                                }
                                catch
                                {
                                    CqInv = 0;
                                }

                                try
                                {
                                    for (int ii = 1, loopTo4 = FlxInv.Rows.Count; ii < loopTo4; ii++)
                                    {
                                        if (FlxInv.GetData(ii, 1) + "" != "" && FlxInv.GetData(ii, 1) + "" == FlxInv.GetData(iiCnt, 1) + "" && FlxInv.GetData(ii, 6) + "" == DetList[i].StoreNo.Value + "")
                                        {
                                            CqInv1 += double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(ii, 12) + ""));
                                        }
                                    }
                                }
                                catch
                                {
                                    CqInv1 = 0;
                                }

                                try
                                {
                                    CqInv2 = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 17 and T_INVHED.IfDel = 0 and T_INVHED.InvHed_ID != '" + data_this.InvHed_ID + "' and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + DetList[i].StoreNo.Value + " and T_INVHED.CusVenNo = {1} ;", FlxInv.GetData(iiCnt, 1) + "", txtCustNo.Text).First() + 0);
                                }
                                catch
                                {
                                    CqInv2 = 0;
                                }

                                alwCalStore = CqInv2 + CqInv1;
                                if (alwCalStore < CqInv)
                                {
                                    MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt + " ] عليه حركة مرتجع مبيعات لجهة صرف  " : "The line item entered in the line [" + iiCnt + "] has a sales return movement", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    ValidData = false;
                                    return ValidData;
                                }


                                CqInv = 0;
                                CqInv1 = 0;
                                CqInv2 = 0;
                                try
                                {
                                    CqInv = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 3 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + DetList[i].StoreNo.Value + " and T_INVHED.CusVenNo = {1} ;", FlxInv.GetData(iiCnt, 1) + "", txtCustNo.Text).First() + 0);
                                }
                                catch
                                {
                                    CqInv = 0;
                                }

                                try
                                {
                                    CqInv2 = Math.Abs(db.ExecuteQuery<double>("select sum(T_INVDET.RealQty) as x FROM T_INVHED Right JOIN T_INVDET ON T_INVHED.InvHed_ID = T_INVDET.InvId where T_INVHED.InvTyp = 1 and T_INVHED.IfDel = 0  and T_INVDET.ItmNo = {0} and T_INVDET.StoreNo = " + DetList[i].StoreNo.Value + " and T_INVHED.CusVenNo = {1} ;", FlxInv.GetData(iiCnt, 1) + "", txtCustNo.Text).First() + 0);
                                }
                                catch
                                {
                                    CqInv2 = 0;
                                }

                                alwRetStore = CqInv2 - CqInv;
                                if (alwRetStore > alwCalStore)
                                {
                                    MessageBox.Show(LangArEn == 0 ? "الصنف المدخل في السطر [ " + iiCnt + " ] عليه حركة مرتجع مبيعات لجهة صرف  " : "The line item entered in the line [" + iiCnt + "] has a sales return movement", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    ValidData = false;
                                    return ValidData;
                                }
                            }
                        }
                    }

                    // Reached only when every check on this line passed.
                    iiCnt += 1;
                }

                // ListA and DebentureA are reused by the customer-account check and by the journal
                // debit-account check below.
                List<T_AccDef> ListA;
                T_AccDef DebentureA;
                // For credit sales the account must exist at level 4 with Sts 0, or it is treated
                // as suspended. Debit, credit and balance are computed from unlocked journal lines
                // (gdLok = 0). Credit is the absolute value of the negative lines.
                if (checkBox_Chash.Checked == false)
                {
                    // AccDef_No must equal txtCustNo exactly. An account at a level other than 4,
                    // or with an Sts other than 0, gives an empty list and the suspended message.
                    ListA = db.T_AccDefs.Where(er => er.Lev == 4).Where(er => er.Sts == 0).Where(er => er.AccDef_No == txtCustNo.Text).OrderBy(er => er.AccDef_No).ToList();
                    if (ListA.Count <= 0)
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ValidData = false;
                        return ValidData;
                    }

                    try
                    {
                        // Debit sums the account's positive journal lines. An empty result falls
                        // back to 0 through FirstOrDefault or the catch. The values are set on the
                        // T_AccDef object returned by the query.
                        ListA.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo ={0}", ListA.First().AccDef_No).FirstOrDefault();
                    }
                    catch
                    {
                        ListA.First().Debit = 0;
                    }

                    try
                    {
                        // Example: credit lines of -300 and -200 sum to -500, stored as 500.
                        ListA.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo ={0}", ListA.First().AccDef_No).FirstOrDefault());
                    }
                    catch
                    {
                        ListA.First().Credit = 0;
                    }

                    try
                    {
                        // Balance is the net of all unlocked lines: 1200 in debits and 500 in
                        // credits give 700. Only Balance is read by the limit check; Debit and
                        // Credit are not used later in this method.
                        ListA.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo ={0}", ListA.First().AccDef_No).FirstOrDefault();
                    }
                    catch
                    {
                        ListA.First().Balance = 0;
                    }

                    // DebentureA is the same object as ListA.First(), so the values just set are
                    // the ones tested.
                    DebentureA = ListA[0];
                    // A MaxLemt of 0 means no limit. Otherwise a balance at or above the limit
                    // blocks the save. For example, with a limit of 5000, a balance of 5000 blocks
                    // and 4999 passes.
                    if (DebentureA.Balance.Value >= DebentureA.MaxLemt.Value && (DebentureA.MaxLemt.Value != 0 & DebentureA.MaxLemt.Value != 0 ? true : false))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ValidData = false;
                        return ValidData;
                    }
                }

                // When the second character of InvSetting is "1" and SSSTyp is not 0, a positive
                // due amount needs both sides of the journal entry. Substring(1, 1) requires
                // InvSetting to be at least two characters long.
                if (_InvSetting.InvSetting.Substring(1, 1) == "1" && SharedSV.SSSTyp != 0)
                {
                    // Only a positive due amount needs the journal accounts. A zero amount skips
                    // both text checks and the debit-account lookup.
                    if (txtDueAmountLoc.Value > 0 && string.IsNullOrEmpty(txtCredit1.Text))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Both side checks switch superTabControl_Info to tab 1 before returning.
                        superTabControl_Info.SelectedTabIndex = 1;
                        ValidData = false;
                        return ValidData;
                    }

                    // This runs after the credit-side check, so when both are empty only the
                    // credit message appears.
                    if (txtDueAmountLoc.Value > 0 && string.IsNullOrEmpty(txtDebit1.Text))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 1;
                        ValidData = false;
                        return ValidData;
                    }

                    try
                    {
                        if (txtDueAmountLoc.Value > 0)
                        {
                            // The debit account number is read from txtDebit1.Tag, not from the
                            // text tested above. A filled text whose Tag matches no active level-4
                            // account still fails here with the suspended message.
                            ListA = db.T_AccDefs
                                .Where(er => er.Lev == 4)
                                .Where(er => er.Sts == 0)
                                .Where(er => er.AccDef_No == Convert.ToString(txtDebit1.Tag))
                                .OrderBy(er => er.AccDef_No)
                                .ToList();
                            if (ListA.Count <= 0)
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                return ValidData;
                            }

                            try
                            {
                                // Debit, credit and balance are computed for the debit account in
                                // the same way as for the customer account above.
                                ListA.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo ={0}", ListA.First().AccDef_No).FirstOrDefault();
                            }
                            catch
                            {
                                ListA.First().Debit = 0;
                            }

                            try
                            {
                                ListA.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo ={0}", ListA.First().AccDef_No).FirstOrDefault());
                            }
                            catch
                            {
                                ListA.First().Credit = 0;
                            }

                            try
                            {
                                ListA.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo ={0}", ListA.First().AccDef_No).FirstOrDefault();
                            }
                            catch
                            {
                                ListA.First().Balance = 0;
                            }

                            DebentureA = ListA[0];
                            // The check includes this order's due amount. For example, 4200 + 900
                            // = 5100 against a limit of 5000 blocks. Any exception in this block
                            // skips the debit-account checks and validation continues.
                            if (DebentureA.Balance.Value + txtDueAmountLoc.Value >= DebentureA.MaxLemt.Value && (DebentureA.MaxLemt.Value != 0 & DebentureA.MaxLemt.Value != 0 ? true : false))
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                return ValidData;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // A separate tax or discount entry is refused when its total is zero or negative.
                // Tab 5 is shown.
                if (checkBox_CostGaidTax.Checked && txtTotTax.Value <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر" : "You can not set up an accounting support tax and the total tax is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    superTabControl_Info.SelectedTabIndex = 5;
                    ValidData = false;
                }
                else if (checkBox_GaidDis.Checked && txtTotDis.Value <= 0)
                {
                    // Same rule for the discount entry: a checked box with txtTotDis at 0 or below
                    // refuses the save.
                    MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الخصم واجمالي الخصم يساوي صفر" : "You can not set up an accounting support Discount and the total Discount is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    superTabControl_Info.SelectedTabIndex = 5;
                    ValidData = false;
                }
                else
                {
                    // Invalid dates are replaced with the current system dates instead of being
                    // rejected.
                    if (!SharedSV.CheckDate(txtGDate.Text))
                    {
                        // The replacement is written back into txtGDate, so the user sees the
                        // corrected date and the fiscal-year check below uses it.
                        txtGDate.Text = n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd");
                    }

                    if (!SharedSV.CheckDate(txtHDate.Text))
                    {
                        // txtHDate is corrected in the same way from SharedSV.Hdate, but the Hijri
                        // date plays no part in the range check.
                        txtHDate.Text = n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd");
                    }

                    try
                    {
                        // The Gregorian date must fall inclusively between AccSupDes and
                        // AccCusDes, and passing returns true at once. If either setting is not a
                        // valid date, the range check is skipped and the method still returns
                        // true. A conversion exception shows the fiscal-year message.
                        if (SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) && SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()))
                        {
                            // Convert.ToDateTime parses both settings and the reformatted txtGDate
                            // text using the current culture. A parse failure falls into the catch
                            // below.
                            if (Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) <= Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes) && Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) >= Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes))
                            {
                                // Because this returns at once, the final assignment below is
                                // reached only when one of the two settings is not a valid date.
                                ValidData = true;
                                return ValidData;
                            }
                            else
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                return ValidData;
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ValidData = false;
                        return ValidData;
                    }

                    // Reached when the fiscal-year range could not be checked, so validation
                    // passes.
                    ValidData = true;
                }
            }

            // The header branches and the tax and discount branches arrive here with ValidData set
            // to false, and the date fallback arrives with true. Every other path has already
            // returned.
            return ValidData;
        }
    }
}
