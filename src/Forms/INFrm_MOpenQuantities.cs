/*
 * Copies invoice detail records into the FlxInv grid and checks the voucher before it is saved.
 * SetLines writes each T_INVDET into grid row i and shows the expiry and run-code columns when any
 * line carries them. It also derives each line's stock before the voucher from T_STKSQTies.
 * ValidData checks the header, then every filled grid row, then the optional posting and
 * credit-limit rules, the tax and discount journal flags, and finally the fiscal-year range, in
 * that order. Both methods share the grid's fixed column layout, the db context and the LangArEn
 * language switch.
 */
using C1.Win.C1FlexGrid;
using MessageBox = System.Windows.Forms.MessageBox;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using SSSDateTime.Date.HijriGreg;

namespace RalteRex.Forms
{
    public partial class INFrm_MOpenQuantities : Form
    {
        /// <summary>
        /// Grid row i is filled from listDet[i - 1], because row 0 is the header. Any exception
        /// stops the loop, shows one error message and leaves the rows already written in place.
        /// This happens, for example, when a nullable field read through .Value is null or when
        /// T_Item is null.
        /// </summary>
        public void SetLines(List<T_INVDET> listDet)
        {
            try
            {
                // The row count is reset to the list size only when neither RepetitionSts nor
                // ReverseSts is set. Otherwise the existing rows are overwritten, and any rows
                // past the list keep their old data.
                if ((RepetitionSts == false) && (ReverseSts == false))
                    this.FlxInv.Rows.Count = listDet.Count + 1;
                // Columns 27 and 35 are hidden before the loop and shown again only when some line
                // has an expiry date or run code. Their visibility therefore reflects the whole
                // list, not the last line.
                this.FlxInv.Cols[27].Visible = false;
                this.FlxInv.Cols[35].Visible = false;
                for (int i = 1; i <= listDet.Count; i++)
                {
                    // _InvDet is a field, not a local, so after the call it still holds the last
                    // line written.
                    _InvDet = listDet[i - 1];
                    this.FlxInv.SetData(i, 0, _InvDet.InvSer.GetValueOrDefault().ToString());
                    this.FlxInv.SetData(i, 1, _InvDet.ItmNo.Trim());
                    this.FlxInv.SetData(i, 2, _InvDet.ItmDes.ToString());
                    this.FlxInv.SetData(i, 3, _InvDet.ItmUnt.ToString());
                    this.FlxInv.SetData(i, 4, _InvDet.ItmDesE.ToString());
                    this.FlxInv.SetData(i, 5, _InvDet.ItmUntE.ToString());
                    this.FlxInv.SetData(i, 6, _InvDet.StoreNo.Value);
                    // Quantities are shown as absolute values, so a stored quantity of -5 appears
                    // as 5. Column 12 does the same for RealQty.
                    this.FlxInv.SetData(i, 7, Math.Abs(_InvDet.Qty.Value));
                    this.FlxInv.SetData(i, 8, _InvDet.Price.Value);
                    this.FlxInv.SetData(i, 9, _InvDet.ItmDis);
                    this.FlxInv.SetData(i, 10, _InvDet.Cost.Value);
                    this.FlxInv.SetData(i, 11, _InvDet.ItmUntPak.Value);
                    this.FlxInv.SetData(i, 12, Math.Abs(_InvDet.RealQty.Value));
                    this.FlxInv.SetData(i, 13, _InvDet.itmInvDsc.Value);
                    this.FlxInv.SetData(i, 14, _InvDet.Cost.Value);
                    this.FlxInv.SetData(i, 15, _InvDet.ItmDes.ToString());
                    this.FlxInv.SetData(i, 16, _InvDet.Cost.Value);
                    // Default unit and prices 1 to 5 come from the linked T_Item record, not from
                    // the invoice line.
                    this.FlxInv.SetData(i, 18, _InvDet.T_Item.DefultUnit.Value);
                    this.FlxInv.SetData(i, 19, _InvDet.T_Item.Price1.Value);
                    this.FlxInv.SetData(i, 20, _InvDet.T_Item.Price2.Value);
                    this.FlxInv.SetData(i, 21, _InvDet.T_Item.Price3.Value);
                    this.FlxInv.SetData(i, 22, _InvDet.T_Item.Price4.Value);
                    this.FlxInv.SetData(i, 23, _InvDet.T_Item.Price5.Value);
                    this.FlxInv.SetData(i, 25, _InvDet.InvDet_ID);
                    // A null expiry date is written as an empty string so the cell never holds
                    // null.
                    this.FlxInv.SetData(i, 27, _InvDet.DatExper == null ? "" : _InvDet.DatExper);
                    // A line with either an expiry date or a run code makes both columns visible
                    // and sets column 28 to 1. Lines without them leave column 28 untouched.
                    if ((_InvDet.DatExper == null ? "" : _InvDet.DatExper) != "" || (_InvDet.RunCod == null ? "" : _InvDet.RunCod) != "")
                    {
                        this.FlxInv.Cols[27].Visible = true;
                        this.FlxInv.Cols[35].Visible = true;
                        this.FlxInv.SetData(i, 28, 1);
                    }
                    try
                    {
                        // Column 33 becomes true for any non-zero weight. Reading .Value on a null
                        // ItmWight throws, and the catch then stores false instead.
                        FlxInv.SetData(i, 33, _InvDet.ItmWight.Value == 0 ? false : true);
                    }
                    catch
                    {
                        FlxInv.SetData(i, 33, false);
                    }

                    FlxInv.SetData(i, 32, _InvDet.ItmTyp.Value);
                    FlxInv.SetData(i, 38, _InvDet.Amount.Value);
                    FlxInv.SetData(i, 35, (_InvDet.RunCod ?? "").Trim());
                    FlxInv.SetData(i, 36, (_InvDet.LineDetails ?? "").Trim());
                    FlxInv.SetData(i, 31, _InvDet.ItmTax.Value);
                    // This runs one query per line, matching on store number and trimmed item
                    // number.
                    listStkQty = db.T_STKSQTies.Where(t => t.storeNo == _InvDet.StoreNo.Value && t.itmNo == _InvDet.ItmNo.Trim()).ToList();
                    if (listStkQty.Count != 0)
                    {
                        _StksQty = listStkQty[0];
                        // Column 24 holds the current stock row for the same store and item less
                        // this line's real quantity: the stock before the voucher. Only the first
                        // matching stock row is used. When no stock row exists, column 24 is left as it was.
                        FlxInv.SetData(i, 24, _StksQty.stkQty.Value - _InvDet.RealQty.Value);
                    }
                }
            }
            catch
            {
                MessageBox.Show(LangArEn == 0 ? "حدث خطأ أثناء تعبئة الأسطر .." : "An error occurred while filling lines ..", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The checks run in a fixed order. Most failures show a message, move focus or the tab to
        /// the offending field and return false at once. The tax and discount failures fall through
        /// to the final return instead.
        /// </summary>
        private bool ValidData()
        {
            bool flag;

            // An empty invoice number or "0" is rejected before any other check.
            if (this.textBox_ID.Text == "0" || this.textBox_ID.Text == "")
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.textBox_ID.Focus();
                flag = false;
            }
            else if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) && txtDueAmountLoc.Value == 0 && txtDueAmountLoc.Value == 0)
            {
                // Reached when ChkStatShow on UserPassQty at position 9 returns false and the
                // local due amount is exactly zero.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                flag = false;
            }
            else if (txtTotalQ.Value <= 0)
            {
                // Reached when the total quantity is zero or negative, regardless of the per-row
                // checks that follow.
                MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                flag = false;
            }
            else
            {
                // The duplicate-number check runs only in Edit state. A header found by type and
                // number counts as a duplicate when it has a number or a positive ID that differs
                // from the record being edited.
                if (this.State == FormState.Edit)
                {
                    T_INVHED tINVHED = db.StockInvHead(SharedSV.InvTyp, this.textBox_ID.Text);
                    if ((!string.IsNullOrEmpty(tINVHED.InvNo) || tINVHED.InvHed_ID > 0) && tINVHED.InvHed_ID != data_this.InvHed_ID)
                    {
                        MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.textBox_ID.Focus();
                        flag = false;
                        return flag;
                    }
                }
                // Rows whose item number in column 1 is empty are skipped entirely, so blank
                // trailing rows never fail validation.
                for (int i = 1; i < this.FlxInv.Rows.Count; i++)
                {
                    if (this.FlxInv.GetData(i, 1) + "" != "")
                    {
                        // Columns 1 to 6 must be filled, except column 4. Appending "" turns a
                        // null cell into an empty string before the comparison.
                        for (int j = 1; j < 7; j++)
                        {
                            if (this.FlxInv.GetData(i, j) + "" == "" && j != 4)
                            {

                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من تعبئة جميع البيانات المطلوبة" : "The operation can not be completed .. make sure all the required data are filled", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                this.FlxInv.Row = i;
                                this.FlxInv.Col = j;
                                this.FlxInv.Focus();
                                flag = false;
                                return flag;
                            }
                        }
                        //اعتمدت عليهاه للتاكد من الكميه 

                        if (SharedSV.TString.TEmpty(this.FlxInv.GetData(i, 7) + "") == "0")
                        {

                            // The quantity check uses TEmpty on column 7 and rejects the row when
                            // the result is "0".
                            MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            this.FlxInv.Row = i;
                            this.FlxInv.Col = 7;
                            this.FlxInv.Focus();
                            flag = false;
                            return flag;
                        }
                        // A store listed in _StorePr blocks the row only when a new voucher is
                        // created. Saving an edited voucher does not run this check.
                        if (
                           _StorePr.Contains(SharedSV.TString.TEmpty(this.FlxInv.GetData(i, 6) + "")) && this.State == FormState.New)
                        {
                            MessageBox.Show(LangArEn == 0 ? "تم حظر استخدام المستودع رقم  [ " + SharedSV.TString.TEmpty(this.FlxInv.GetData(i, 6) + "") + " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  " : " The use of the repository has been blocked [" + SharedSV.TString.TEmpty(this.FlxInv.GetData(i, 6) + "") + "] .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            this.FlxInv.Row = i;
                            this.FlxInv.Col = 6;
                            this.FlxInv.Focus();
                            flag = false;
                            return flag;
                        }
                        // The expiry and run-code rules apply only while column 27 is visible,
                        // which SetLines controls.
                        if (FlxInv.Cols[27].Visible)
                        {
                            // Without the right at position 7, a valid date in column 27 with an
                            // empty run code in column 35 is refused, and focus goes to column 35.
                            if (
                         !SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) && SharedSV.CheckDate(this.FlxInv.GetData(i, 27) + "") && (this.FlxInv.GetData(i, 35) + "") == "")
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the expiration date without Make No .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                this.FlxInv.Row = i;
                                this.FlxInv.Col = 35;
                                this.FlxInv.Focus();
                                flag = false;
                                return flag;
                            }
                            // Without the right at position 8, the reverse case is refused: a run
                            // code with no valid expiry date. Focus then goes to column 27.
                            if (
                         !SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) && !SharedSV.CheckDate(this.FlxInv.GetData(i, 27) + "") && (this.FlxInv.GetData(i, 35) + "") != "")
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the Make No without expiration date .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                this.FlxInv.Row = i;
                                this.FlxInv.Col = 27;
                                this.FlxInv.Focus();
                                flag = false;
                                return flag;
                            }
                        }
                    }
                }
                // The posting checks run only when the second character of InvSetting is "1" and
                // SSSTyp is non-zero.
                if (this._InvSetting.InvSetting.Substring(1, 1) == "1" && SharedSV.SSSTyp != 0)
                {
                    // A positive due amount needs both a credit and a debit account. The credit
                    // account is checked first, and the accounting tab (index 1) is selected on
                    // failure.
                    if (txtDueAmountLoc.Value > 0 && string.IsNullOrEmpty(txtCredit1.Text))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.superTabControl_Info.SelectedTabIndex = 1;
                        flag = false;
                        return flag;
                    }
                    if (txtDueAmountLoc.Value > 0 && string.IsNullOrEmpty(txtDebit1.Text))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.superTabControl_Info.SelectedTabIndex = 1;
                        flag = false;
                        return flag;
                    }
                    // Any exception in this block is swallowed. The credit-limit check is then
                    // skipped silently and validation carries on with the tax and discount checks.
                    try
                    {
                        if (txtDueAmountLoc.Value > 0)
                        {
                            // The debit account is looked up by txtDebit1.Tag and must be at level
                            // 4 with Sts 0. If no such row exists, the save is refused as a
                            // suspended account.
                            List<T_AccDef> tAccDefList = (from  er in db.T_AccDefs
                                                          where er.Lev == 4 && er.Sts==0
                                                          where er.AccDef_No == Convert.ToString(txtDebit1.Tag)
                                                          orderby er.AccDef_No
                                                          select er).ToList();
                            if (tAccDefList.Count() > 0)
                            {
                                try
                                {
                                    // The totals are summed only over journal lines whose header
                                    // has gdLok = 0. Debit takes positive values, Credit the
                                    // absolute value of negative ones, and Balance the net sum.
                                    // Any failure in a query sets that value to 0.
                                    tAccDefList.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", new object[] { tAccDefList.First().AccDef_No }).FirstOrDefault<double>();
                                }
                                catch
                                {
                                    tAccDefList.First().Debit = 0;
                                }
                                try
                                {
                                    tAccDefList.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", new object[] { tAccDefList.First().AccDef_No }).FirstOrDefault<double>());
                                }
                                catch
                                {
                                    tAccDefList.First().Credit = 0;
                                }
                                try
                                {
                                    tAccDefList.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", new object[] { tAccDefList.First().AccDef_No }).FirstOrDefault<double>();
                                }
                                catch
                                {
                                    tAccDefList.First().Balance = 0;
                                }

                                T_AccDef account = tAccDefList[0];
                                // Rejected when balance plus this amount
                                // reaches the limit and the limit is not zero. A limit of 0 means
                                // no limit. For example, a balance of 900 plus a due amount of 150
                                // gives 1050, which is at or above a limit of 1000, so the save is
                                // refused.
                                if (account.Balance.Value + txtDueAmountLoc.Value >= account.MaxLemt.Value && account.MaxLemt.Value != 0)
                                {
                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    flag = false;
                                    return flag;
                                }
                            }
                            else
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                flag = false;
                                return flag;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Ticking the tax-journal box requires a positive total tax, and the discount box
                // requires a positive total discount. Both branches select tab 5 and leave flag
                // false for the final return.
                if (checkBox_CostGaidTax.Checked && txtTotTax.Value <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر" : "You can not set up an accounting support tax and the total tax is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.superTabControl_Info.SelectedTabIndex = 5; flag = false;
                }
                else if (checkBox_GaidDis.Checked && txtTotDis.Value <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الخصم واجمالي الخصم يساوي صفر" : "You can not set up an accounting support Discount and the total Discount is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.superTabControl_Info.SelectedTabIndex = 5; flag = false;
                }

                else
                {
                    // Invalid Gregorian or Hijri dates are replaced with the system's current
                    // dates. Validation therefore changes the text boxes even if it later fails.
                    if (!SharedSV.CheckDate(txtGDate.Text))
                    {
                        txtGDate.Text = n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd");
                    }
                    if (!SharedSV.CheckDate(txtHDate.Text))
                    {
                        txtHDate.Text = n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd");
                    }
                    try
                    {
                        // The fiscal-year check runs only when both AccCusDes and AccSupDes hold
                        // valid dates. The posting date must fall on or between AccSupDes (lower
                        // bound) and AccCusDes (upper bound), inclusive.
                        if (SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) && SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()))
                        {
                            if (Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) <= Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes) && Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) >= Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes))
                            {
                                flag = true;
                                return flag;
                            }
                            else
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                flag = false;
                                return flag;
                            }

                        }
                    }
                    catch
                    {
                        // A failed date conversion is reported with the same fiscal-year message
                        // as an out-of-range date.
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        flag = false;
                        return flag;
                    }
                    // Reached when the two fiscal-year settings are not both valid dates, so the
                    // range check is skipped and the data is accepted.
                    flag = true;
                }
            }
            // This single exit returns the outcome of the header checks and the tax and discount
            // branches. All other paths return earlier.
            return flag;

        }
    }
}
