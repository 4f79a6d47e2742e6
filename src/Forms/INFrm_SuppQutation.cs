/*
 * Checks a supplier quotation form before it is saved and, in one setup, rebuilds its item grid.
 * ValidData runs a chain of checks in a fixed order: header fields, totals and payments, each grid
 * line, account limits, voucher settings and the fiscal-year window. It reads the form's controls,
 * the shared SharedSV settings and the user permission string, and queries the database context
 * db. At the first failure it shows a message in two languages, usually moves focus to the control
 * at fault, and returns false. When SecriptStons.dll is present for a new document, grid lines are
 * split into rows of at most 500 units before true is returned, so anything that reads the grid
 * afterwards sees the split lines.
 */
using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Image = System.Drawing.Image;
using Regex = System.Text.RegularExpressions.Regex;

namespace RalteRex.Forms
{
    public partial class INFrm_SuppQutation : Form
    {

        /// <summary>
        /// Returns true only when every check passes. The first failing check shows its message
        /// (the first text when LangArEn is 0, the second otherwise) and ends the method. Later
        /// checks can therefore rely on earlier ones having held; for example, the grid scan runs
        /// only after the totals and payments match.
        /// </summary>
        private bool ValidData()
        {
            // Every path assigns this before reaching the rety label, because the return there
            // reads it. Any new branch that jumps to rety must set it first.
            bool _bolret;
            // An ID of "0" counts as missing, the same as an empty box.
            if (this.textBox_ID.Text == "0" || (this.textBox_ID.Text == string.Empty))
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.textBox_ID.Focus();
                _bolret = false;
            }
            else if (this.checkBox_Credit.Checked == true && (this.txtCustNo.Text == string.Empty) == true && SharedSV.SSSLev != "M")
            {
                // Reached when the credit box is checked, txtCustNo is empty and SSSLev is not
                // "M".
                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة آجلة بدون رقم حساب المورد" : "Can not save without the Supplier's account number.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.txtCustNo.Focus();
                _bolret = false;
            }
            else if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) && (this.txtDueAmountLoc.Value == 0 || this.txtDueAmountLoc.Value == 0))
            {
                // Reached when ChkStatShow reports position 9 of UserPassQty unset and the local
                // net due amount is zero. When that position is set, a zero net passes this check.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _bolret = false;
            }
            else if (this.txtTotalQ.Value <= 0)
            {
                // txtTotalQ must be above zero whatever the user's permissions, so a total of 0 or
                // less always blocks the save.
                MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _bolret = false;
            }
            else if (SharedSV.TString.ChkStatShow(_SysSetting.Seting, 7) == true && this.CmbLegate.SelectedIndex == 0)
            {
                // When position 7 of _SysSetting.Seting is on, index 0 of CmbLegate counts as no
                // delegate chosen.
                MessageBox.Show(LangArEn == 0 ? "يجب تحديد المندوب قبل إتمام عملية الحفظ" : "You must specify the delegate before the completion of the process of Save", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.CmbLegate.Focus();
                _bolret = false;
            }
            else if (!(this.txtPaymentLoc.Value == this.txtDueAmountLoc.Value))
            {
                // Payments must equal the net due exactly. For example, a net of 100 with payments
                // of 99.5 fails, and tab 1 is selected so the payments can be corrected.
                MessageBox.Show(LangArEn == 0 ? "يجب ان يكون مجموع المدفوعات النقدية والآجلة مساوية لصافي الفاتورة .. يرجى التاكد من المدفوعات!" : "You must be the total cash payments and futures is equal to the net invoice .. Please confirm the payments!", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.superTabControl_Info.SelectedTabIndex = 1;
                this.txtPaymentLoc.Focus();
                _bolret = false;
            }
            else if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) && this.checkBox_Chash.Checked == true && this.txtPaymentLoc.Value <= 0)
            {
                // A cash document needs a positive payment total unless position 9 of UserPassQty
                // is set. This is the same position that waives the zero-net check above.
                MessageBox.Show(LangArEn == 0 ? "لايمكن الحفظ كفاتورة نقدية واجمالي المدفوعات النقدية أصغر من او يساوي الصفر " : "You can not save a bill in cash and total cash payments smaller than or equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.superTabControl_Info.SelectedTabIndex = 1;
                this.txtPaymentLoc.Focus();
                _bolret = false;
            }
            else
            {
                // Only edits look for a duplicate number here. If a header is found for this type
                // and number with an ID that differs from the loaded record's, another document
                // already uses the number. Saving under the record's own number passes because the
                // IDs match.
                if (this.State == FormState.Edit)
                {
                    T_INVHED t = db.StockInvHead(SharedSV.InvTyp, this.textBox_ID.Text);
                    if ((string.IsNullOrEmpty(t.InvNo) == false || t.InvHed_ID > 0) && !(t.InvHed_ID == this.data_this.InvHed_ID))
                    {
                        MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.textBox_ID.Focus();
                        _bolret = false;
                        goto rety;
                    }
                }

                // With position 12 of UserPassQty set, the net due may not fall below the invoice
                // cost; a net of 90 against a cost of 100 is blocked. An exception while reading
                // the values is logged and treated as the same failure.
                if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 12) == true)
                {
                    try
                    {
                        if (this.txtDueAmountLoc.Value < this.txtInvCost.Value)
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة صافي قيمتها أقل من قيمة التكلفة" : "The net invoice can not be saved less than the cost value", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.txtDueAmountLoc.Focus();
                            _bolret = false;
                            goto rety;
                        }
                    }
                    catch (Exception ex)
                    {
                        SharedSV.DebLog.writeLog("ValidData:", ex, true);
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة صافي قيمتها أقل من قيمة التكلفة" : "The net invoice can not be saved less than the cost value", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.txtDueAmountLoc.Focus();
                        _bolret = false;
                        goto rety;
                    }
                }

                // Scans grid rows from 1 upward, so row 0 is never checked. A row whose column 1
                // is empty counts as unused and is skipped entirely, so blank lines between items
                // do not fail validation.
                for (System.Int32 i = 1; i < this.FlxInv.Rows.Count; i++)
                {
                    if (!(Convert.ToString(this.FlxInv.GetData(i, 1)) != string.Empty)) continue;
                    // Columns 1 to 6 of a used row must all be non-empty. The first empty cell is
                    // selected so the user lands on it.
                    for (System.Int32 j = 1; j < 7; j++)
                        if (Convert.ToString(this.FlxInv.GetData(i, j)) == string.Empty)
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من تعبئة جميع البيانات المطلوبة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.FlxInv.Row = i; this.FlxInv.Col = j;
                            this.FlxInv.Focus();
                            _bolret = false;
                            goto rety;
                        }
                    // Column 7 is checked on its own: the row fails when TEmpty turns its text
                    // into "0".
                    if (SharedSV.TString.TEmpty(Convert.ToString(this.FlxInv.GetData(i, 7))) == "0")
                    {
                        MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.FlxInv.Row = i; this.FlxInv.Col = 7;
                        this.FlxInv.Focus();
                        _bolret = false;
                        goto rety;
                    }
                    // _StorePr holds store numbers refused to this user. The store in column 6 is
                    // refused only on new documents, so editing an existing document that uses
                    // such a store still passes.
                    if ((this._StorePr.Contains(SharedSV.TString.TEmpty(this.FlxInv.GetData(i, 6).ToString() ?? string.Empty)) && this.State == FormState.New))
                    {
                        MessageBox.Show(LangArEn == 0 ? "تم حظر استخدام المستودع رقم  [ " + SharedSV.TString.TEmpty(this.FlxInv.GetData(i, 6).ToString() ?? string.Empty) + " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  " : " The use of the repository has been blocked [" + SharedSV.TString.TEmpty(this.FlxInv.GetData(i, 6).ToString() ?? string.Empty) + "] .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.FlxInv.Row = i; this.FlxInv.Col = 6;
                        this.FlxInv.Focus();
                        _bolret = false;
                        goto rety;
                    }

                    // The expiry date (column 27) and make number (column 35) rules apply only
                    // while column 27 is visible. Unless position 7 is set, a valid date needs a
                    // make number. Unless position 8 is set, a make number needs a valid date.
                    if ((this.FlxInv.Cols[27]).Visible == true)
                    {
                        if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) == false && SharedSV.CheckDate(Convert.ToString(this.FlxInv.GetData(i, 27))) == true && Convert.ToString(this.FlxInv.GetData(i, 35)) == string.Empty)
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the expiration date without Make No .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.FlxInv.Row = i; this.FlxInv.Col = 35;
                            this.FlxInv.Focus();
                            _bolret = false;
                            goto rety;
                        }
                        else if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) == false && SharedSV.CheckDate(Convert.ToString(this.FlxInv.GetData(i, 27))) == false && Convert.ToString(this.FlxInv.GetData(i, 35)) != string.Empty)
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the Make No without expiration date .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.FlxInv.Row = i; this.FlxInv.Col = 27;
                            this.FlxInv.Focus();
                            _bolret = false;
                            goto rety;
                        }
                    }

                }


                // For credit documents, the supplier account in txtCustNo must match a row with
                // Lev 4 and Sts 0, or the save is refused.
                if (this.checkBox_Credit.Checked && SharedSV.SSSLev != "M")
                {
                    var _AccDef2 = (from er in db.T_AccDefs where er.Lev == 4 && er.Sts == 0 where (er.AccDef_No == this.txtCustNo.Text) orderby er.AccDef_No select er).ToList();
                    if (!(_AccDef2.Count() > 0))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        _bolret = false;
                        goto rety;
                    }
                    // Debit, Credit and Balance are filled on the loaded account row from sums
                    // over voucher lines whose header has gdLok 0. If a query throws, that value
                    // is set to 0 and validation continues.
                    try { _AccDef2.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", _AccDef2.First().AccDef_No).FirstOrDefault(); }
                    catch { _AccDef2.First().Debit = 0; }
                    try { _AccDef2.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", _AccDef2.First().AccDef_No).FirstOrDefault()); }
                    catch { _AccDef2.First().Credit = 0; }
                    try { _AccDef2.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", _AccDef2.First().AccDef_No).FirstOrDefault(); }
                    catch { _AccDef2.First().Balance = 0; }
                    var _Acc2 = _AccDef2[0];
                    // The condition reduces to: MaxLemt is not zero and Balance has reached it.
                    // With a limit of 1000, a balance of 1000 is refused and 999 passes. A limit
                    // of 0 never refuses.
                    if (_Acc2.Balance.Value >= _Acc2.MaxLemt.Value && (_Acc2.MaxLemt.Value != 0 && _Acc2.MaxLemt.Value != 0 || _Acc2.MaxLemt.Value != 0))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        _bolret = false; goto rety;
                    }

                }

                // Applies when the second character of InvSetting is "1" and SSSTyp is not 0. If
                // anything is paid, both sides of the payment entry must be filled.
                if (this._InvSetting.InvSetting.Substring(1, 1) == "1" && SharedSV.SSSTyp != 0)
                {
                    if (this.txtPaymentLoc.Value > 0 && string.IsNullOrEmpty(this.txtCredit1.Text))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.superTabControl_Info.SelectedTabIndex = 1;
                        _bolret = false; goto rety;
                    }
                    if (this.txtPaymentLoc.Value > 0 && string.IsNullOrEmpty(this.txtDebit1.Text))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.superTabControl_Info.SelectedTabIndex = 1;
                        _bolret = false; goto rety;
                    }
                    // Any exception inside this block is discarded and validation continues, so a
                    // failed lookup here does not block the save.
                    try
                    {

                        if (this.txtPaymentLoc.Value > 0)
                        {
                            // The account checked here comes from txtDebit1.Tag, not from its
                            // text.
                            var _AccDef2 = (from er in db.T_AccDefs where er.Lev == 4 && er.Sts == 0 where (er.AccDef_No == Convert.ToString(this.txtDebit1.Tag)) orderby er.AccDef_No select er).ToList();
                            if (!(_AccDef2.Count() > 0))
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                _bolret = false;
                                goto rety;
                            }
                            try { _AccDef2.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", _AccDef2.First().AccDef_No).FirstOrDefault(); }
                            catch { _AccDef2.First().Debit = 0; }
                            try { _AccDef2.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", _AccDef2.First().AccDef_No).FirstOrDefault()); }
                            catch { _AccDef2.First().Credit = 0; }
                            try { _AccDef2.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", _AccDef2.First().AccDef_No).FirstOrDefault(); }
                            catch { _AccDef2.First().Balance = 0; }
                            var _Acc2 = _AccDef2[0];
                            // Here the payment is added before the comparison. A balance of 800
                            // plus a payment of 300 against a limit of 1000 gives 1100, so it is
                            // refused. With a limit of 0, no amount is refused.
                            if (_Acc2.Balance.Value + this.txtPaymentLoc.Value >= _Acc2.MaxLemt.Value && (_Acc2.MaxLemt.Value != 0 && _Acc2.MaxLemt.Value != 0 || _Acc2.MaxLemt.Value != 0))
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                _bolret = false; goto rety;
                            }

                        }

                    }
                    catch { }
                }

                

                // These two checks do not jump to rety. As the last branches, they fall through to
                // the return with false.
                if (this.checkBox_CostGaidTax.Checked == true && this.txtTotTax.Value <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر" : "You can not set up an accounting support tax and the total tax is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.superTabControl_Info.SelectedTabIndex = 5;
                    _bolret = false;
                }
                else if (this.checkBox_GaidDis.Checked == true && this.txtTotDis.Value <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الخصم واجمالي الخصم يساوي صفر" : "You can not set up an accounting support Discount and the total Discount is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.superTabControl_Info.SelectedTabIndex = 5;
                    _bolret = false;
                }
                else
                {
                    // An invalid date box is replaced with the current shared date before the
                    // fiscal-year check reads it, so that check never sees bad text from these
                    // boxes.
                    if (!SharedSV.CheckDate(this.txtGDate.Text)) { this.txtGDate.Text = n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd"); }
                    if (!SharedSV.CheckDate(this.txtHDate.Text)) { this.txtHDate.Text = n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd"); }
                    try
                    {
                        // The range check runs only when both bounds in the settings are valid
                        // dates; otherwise it is skipped. Any exception, such as a date that fails
                        // conversion, is treated as falling outside the fiscal year.
                        if (SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) == true && (SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()) == true))
                        {
                            // The Gregorian date must fall inside the range from AccSupDes to
                            // AccCusDes, with both ends included. Passing this check carries on to
                            // the script-file checks and lot splitting below.
                            if (Convert.ToDateTime(n.FormatGreg(this.txtGDate.Text, "yyyy/MM/dd")) <= Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes) && Convert.ToDateTime(n.FormatGreg(this.txtGDate.Text, "yyyy/MM/dd")) >= Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes))
                            {
                                _bolret = true;
                            }
                            else
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                _bolret = false;
                                goto rety;
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        _bolret = false;
                        goto rety;
                    }

                    

                    // When SecriptInvitationCards.dll exists, txtCustNo2 must be filled. If it is
                    // empty, the method returns false without showing a message or moving focus.
                    if (System.IO.File.Exists(Application.StartupPath + @"\Script\SecriptInvitationCards.dll") && string.IsNullOrEmpty(this.txtCustNo2.Text))
                    {
                        _bolret = false;
                    }
                    else
                    {
                        // Lot splitting runs only for new documents and only when this script file
                        // is present.
                        if (System.IO.File.Exists(Application.StartupPath + @"\Script\SecriptStons.dll") && State == FormState.New)
                        {
                            try
                            {
                                // The grid is copied cell by cell, row 0 included, into a scratch
                                // grid. This is needed because the live grid is cleared and then
                                // rebuilt from the copy.
                                C1.Win.C1FlexGrid.C1FlexGrid FlxInv2 = new C1.Win.C1FlexGrid.C1FlexGrid();
                                FlxInv2.Rows.Count = this.FlxInv.Rows.Count;
                                FlxInv2.Cols.Count = this.FlxInv.Cols.Count;

                                for (int i = 0; i < FlxInv2.Rows.Count; i++)
                                {
                                    for (int j = 0; j < FlxInv2.Cols.Count; j++)
                                    {
                                        FlxInv2.SetData(i, j, this.FlxInv.GetData(i, j));
                                    }
                                }



                                // Clears content from row 1 and column 1 through column 38, then
                                // sets the row count to LineOfInvoices. Rows are added later if
                                // the pieces need more.
                                this.FlxInv.Clear(ClearFlags.Content, 1, 1, this.FlxInv.Rows.Count - 1, 38); this.FlxInv.Rows.Count = SharedSV.Settings_Sys.LineOfInvoices.Value;
                                int irow = 1;
                                for (int i = 1; i < FlxInv2.Rows.Count; i++)
                                {
                                    // As in the scan above, rows with an empty column 1 are
                                    // dropped, so the rebuilt grid has its used lines packed from
                                    // row 1.
                                    if (!(Convert.ToString(FlxInv2.GetData(i, 1)) != string.Empty)) continue;
                                    int Nz = 1;
                                    // Nz is 1 when the quantity divided by 500 is at most 1, and 2
                                    // otherwise. The while loop below does the splitting either
                                    // way, so the pieces depend only on the quantity.
                                    double _result = (double.Parse(FlxInv2.GetData(i, 7).ToString())) / 500;
                                    if (_result <= 1) { Nz = 1; } else { Nz = Nz + 1; }


                                    List<double> doubleList = new List<double>();

                                    // The quantity is split into pieces of 500 with the remainder
                                    // last. For 1200, the loop adds 500 (700 left), 500 (200 left)
                                    // and then 200, giving three rows. Exactly 500 gives one piece
                                    // of 500. A quantity of 0 or less gives no piece, so that line
                                    // disappears. A quantity that does not parse throws and is
                                    // caught below.
                                    double Nzm = double.Parse(FlxInv2.GetData(i, 7).ToString());
                                    for (int nz = 0; nz < Nz; nz++)
                                    {
                                        while (Nzm > 500)
                                        {
                                            doubleList.Add(500);
                                            Nzm = Nzm - 500;
                                        }
                                        if (Nzm > 0)
                                        {
                                            doubleList.Add(Nzm);
                                            Nzm = 0;
                                        }

                                    }
                                    // Each piece becomes its own grid row. The row copies every
                                    // column of the source line, and only the quantity in column 7
                                    // is replaced. Rows are written one after another from row 1,
                                    // and the grid grows by a row when the pieces pass its
                                    // configured line count.
                                    for (int d = 0; d < doubleList.Count; d++)
                                    {
                                        if (irow == FlxInv.Rows.Count) FlxInv.Rows.Count++;
                                        for (int j = 0; j < FlxInv.Cols.Count; j++)
                                        {
                                            FlxInv.SetData(irow, j, FlxInv2.GetData(i, j));

                                        }
                                        FlxInv.SetData(irow, 7, doubleList[d]);
                                        irow++;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure while splitting is logged and shown with the raw
                                // exception text. The grid is not restored from the copy, so it
                                // may already be cleared or partly rebuilt.
                                SharedSV.DebLog.writeLog("Validation_ScriptStone:", ex, true);
                                MessageBox.Show(ex.Message);
                                _bolret = false;
                                goto rety;
                            }
                        }
                        // The true set by the fiscal-year check is not the final result; the
                        // script-file branches here decide it. This line is reached after the
                        // split, or directly when the split does not apply.
                        _bolret = true;


                    }

                }

            }
            // Single exit point: every goto lands here and returns whatever _bolret holds.
            rety:
            return _bolret;
        }


    }



}
