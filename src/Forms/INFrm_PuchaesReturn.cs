/*
 * Decides whether the invoice on this form may be saved by running a fixed sequence of checks:
 * header fields, the payment split, every used grid row, account limits, posting accounts, the
 * cost, tax and discount flags, supplier purchase restrictions and the fiscal period. The first
 * check that fails shows an Arabic or English message, often moves the tab or focus to the field
 * at fault, and ends with false. The checks read form controls, SharedSV settings and permission
 * results, and query the database through db, including summing journal lines to get an account
 * balance. The method can also change the form: it fills invalid date boxes with the current dates
 * and may clear the tax-posting box after the user confirms. It returns true only when no check
 * refuses the invoice.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using RalteRex.SharedV;
using DevComponents.DotNetBar;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using C1.Win.C1FlexGrid;
using System.Web;
using System.Runtime.Remoting.Messaging;
using System.Data.Linq.SqlClient;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Net.Mail;
using RalteRex.Properties;
using System.Security.Principal;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace RalteRex.Forms
{
    public partial class INFrm_PuchaesReturn : Form
    {


        /// <summary>
        /// التحقق من اكتمال البيانات
        /// </summary>
        /// <returns></returns>
        bool ValidData()
        {
            // The result starts false and turns true only at the fiscal-period check or at the
            // last assignment in the innermost else; every refusal sets false again before
            // leaving.
            bool ValidData = false;
            // An invoice number of "0" or an empty number is refused first, before any other check
            // or database query runs.
            if ((this.textBox_ID.Text == "0") || (this.textBox_ID.Text == string.Empty))
            {

                // LangArEn == 0 selects the Arabic text and any other value the English; every
                // message in this method follows that pattern and uses SharedSV.ProdectNam as the
                // caption.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.textBox_ID.Focus();
                ValidData = false;
            }
            else if ((checkBox_Credit.Checked == true) && (this.txtCustNo.Text == string.Empty) && (SharedSV.SSSLev != "M"))
            {
                // Reached when credit is checked, no supplier account number is entered and
                // SharedSV.SSSLev is not "M"; with SSSLev "M" a credit invoice passes this step
                // without an account.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة آجلة بدون رقم حساب المورد" : "Can not save without the Supplier's account number.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.txtCustNo.Focus();
                ValidData = false;
            }
            else if ((SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) == false) && ((this.txtDueAmountLoc.Value == 0) || (this.txtDueAmountLoc.Value==0)))
            {
                // Refused when ChkStatShow returns false for index 9 of SharedSV.UserPassQty and
                // the net due amount is zero; when that index returns true, a zero-net invoice
                // passes this step.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ValidData = false;
            }
            else if ((this.txtTotalQ.Value <= 0))
            {
                // A total quantity of zero or less is refused here, before the row-by-row scan of
                // the grid starts.
                MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ValidData = false;
            }

            else if (Math.Round(this.txtPaymentLoc.Value + this.doubleInput_NetWorkLoc.Value + this.doubleInput_CreditLoc.Value, 2) != Math.Round(this.txtTotalAmLoc.Value, 2))
            {
                // The cash, network and credit amounts are summed and rounded to two decimals
                // before comparing with the rounded total, so tiny fractions do not fail it: 60 +
                // 15.004 + 25 = 100.004 rounds to 100.00 and matches a total of 100.00, while 60 +
                // 15 + 24.99 = 99.99 is refused.
                MessageBox.Show(LangArEn == 0 ? "يجب ان يكون مجموع المدفوعات النقدية والآجلة مساوية لصافي الفاتورة .. يرجى التاكد من المدفوعات!" : "You must be the total cash payments and futures is equal to the net invoice .. Please confirm the payments!", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The tab is switched to index 1 before focusing the payment box, as in the other
                // payment refusals below.
                superTabControl_Info.SelectedTabIndex = 1;
                this.txtPaymentLoc.Focus();
                ValidData = false;
            }
            else if ((SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) == false) && ((this.checkBox_Chash.Checked == true) && (this.txtPaymentLoc.Value <= 0) && (this.doubleInput_NetWorkLoc.Value <= 0)))
            {
                // With cash checked, the cash or the network amount must be above zero; the same
                // index-9 result from ChkStatShow that allows a zero net also lifts this rule.
                MessageBox.Show(LangArEn == 0 ? "لايمكن الحفظ كفاتورة نقدية واجمالي المدفوعات النقدية أصغر من او يساوي الصفر " : "You can not save a bill in cash and total cash payments smaller than or equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                superTabControl_Info.SelectedTabIndex = 1;
                this.txtPaymentLoc.Focus();
                ValidData = false;
            }
            else if (((this.checkBox_Credit.Checked == true)) && ((this.doubleInput_CreditLoc.Value <= 0) && (this.doubleInput_NetWorkLoc.Value <= 0)))
            {
                // With credit checked, the credit or the network amount must be above zero; unlike
                // the cash rule, no permission index lifts this one.
                MessageBox.Show(LangArEn == 0 ? "لايمكن الحفظ كفاتورة آجلة واجمالي المدفوعات الآجلة أصغر من او يساوي الصفر " : "You can not save a bill futures and futures total payments smaller than or equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                superTabControl_Info.SelectedTabIndex = 1;
                this.doubleInput_CreditLoc.Focus();
                ValidData = false;
            }
            else
            {
                // From here on, each failure uses goto amr to stop at once. The duplicate-number
                // lookup runs only in Edit state.
                if (State == FormState.Edit)
                {
                    T_INVHED _INVHED = db.StockInvHead(SharedSV.InvTyp, textBox_ID.Text);
                    // The lookup by SharedSV.InvTyp and number counts as a hit when InvNo is
                    // non-empty or InvHed_ID is positive; the hit is a duplicate only if its ID
                    // differs from data_this, so re-saving an invoice under its own number passes.
                    if ((!string.IsNullOrEmpty(_INVHED.InvNo) || _INVHED.InvHed_ID > 0) && _INVHED.InvHed_ID != data_this.InvHed_ID)
                    {
                        MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.textBox_ID.Focus();
                        ValidData = false;
                        goto amr;
                    }

                }
                // Rows are scanned from index 1, skipping row 0; a row whose column 1 is empty is
                // skipped entirely, so blank rows in the grid do not block saving.
                for (int iR = 1; iR < this.FlxInv.Rows.Count; iR++)
                {
                    if (Convert.ToString(FlxInv.GetData(iR, 1)) != string.Empty)
                    {
                        // Columns 1 to 6 must all be non-empty on a used row; the first empty cell
                        // gets the grid cursor and ends validation.
                        for (int iC = 1; iC < 7; iC++)
                        {
                            if (Convert.ToString(FlxInv.GetData(iR, iC)) == string.Empty )
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من تعبئة جميع البيانات المطلوبة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // Row and column are set before Focus so the grid opens on the
                                // offending cell; the other grid refusals below do the same.
                                FlxInv.Row = iR;
                                FlxInv.Col = iC;
                                FlxInv.Focus();
                                ValidData = false;
                                goto amr;
                            }
                        }
                        // Column 7 is passed through TEmpty, and a result of "0" is refused with
                        // the empty-quantity message.
                        if (SharedSV.TString.TEmpty(Convert.ToString(FlxInv.GetData(iR, 7))) == "0")
                        {
                            MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FlxInv.Row = iR;
                            FlxInv.Col = 7;
                            FlxInv.Focus();
                            ValidData = false;
                            goto amr;
                        }
                        // Column 6 is already known to be non-empty here, so ToString does not
                        // meet a null. A store number listed in _StorePr is refused only for a New
                        // invoice; in Edit state a listed store passes.
                        if (( _StorePr.Contains(SharedSV.TString.TEmpty(FlxInv.GetData(iR, 6).ToString()) )) && (State == FormState.New))
                        {

                            MessageBox.Show(LangArEn == 0 ? "تم حظر استخدام المستودع رقم  [ " + SharedSV.TString.TEmpty(FlxInv.GetData(iR, 6).ToString()) + " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  " : " The use of the repository has been blocked [" + SharedSV.TString.TEmpty(FlxInv.GetData(iR, 6).ToString()) + "] .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FlxInv.Row = iR;
                            FlxInv.Col = 6;
                            FlxInv.Focus();
                            ValidData = false;
                            goto amr;
                        }




                        // The expiry-date and make-number pairing rules apply only while column 27
                        // is visible; with it hidden, neither column 27 nor column 36 is checked.
                        if (FlxInv.Cols[27].Visible == true)
                        {

                            // A valid date in column 27 with an empty column 36 is refused unless
                            // ChkStatShow returns true for index 7.
                            if ((SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) == false) && (SharedSV.CheckDate(Convert.ToString(FlxInv.GetData(iR, 27))) == true) && (Convert.ToString(FlxInv.GetData(iR, 36)) == string.Empty))
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the expiration date without Make No .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                FlxInv.Row = iR;
                                FlxInv.Col = 36;
                                FlxInv.Focus();
                                ValidData = false;
                                goto amr;

                            }
                            // The reverse case, a filled column 36 without a valid date in column
                            // 27, is refused unless ChkStatShow returns true for index 8; both
                            // filled or both empty passes.
                            if ((SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) == false) && (SharedSV.CheckDate(Convert.ToString(FlxInv.GetData(iR, 27))) == false) && (Convert.ToString(FlxInv.GetData(iR, 36)) != string.Empty))
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the Make No without expiration date .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                FlxInv.Row = iR;
                                FlxInv.Col = 27;
                                FlxInv.Focus();
                                ValidData = false;
                                goto amr;
                            }

                        }


                    }

                }
                // The supplier limit test runs only for credit invoices and only when
                // SharedSV.SSSLev is not "M", matching the account-number rule at the top.
                if (checkBox_Credit.Checked == true && SharedSV.SSSLev != "M")
                {
                    
                    // Only an account with Lev 4 and Sts 0 whose number equals txtCustNo counts;
                    // no match, which includes an account with any other Sts, leads to the
                    // suspended-account refusal below.
                    var _AccDef = db.T_AccDefs.Where(er => er.Lev == 4).Where(er => er.Sts == 0).Where(er => er.AccDef_No == this.txtCustNo.Text).OrderBy(er => er.AccDef_No).ToList();
                    if (_AccDef.Count() > 0)
                    {
                        #region حالة الحساب

                        try
                        {
                            // Debit sums this account's positive journal lines whose header has
                            // gdLok 0; Credit below is the absolute value of the sum of the
                            // negative lines, and Balance is the sum of all of them. If a query
                            // throws, its catch sets that figure to zero.
                            _AccDef.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault();
                        }
                        catch
                        {
                            _AccDef.First().Debit = 0;
                        }
                        try
                        {
                            _AccDef.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault()); ;
                        }
                        catch
                        {
                            _AccDef.First().Credit = 0;
                        }
                        try
                        {
                            _AccDef.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault();

                        }
                        catch
                        {
                            _AccDef.First().Balance = 0;
                        }
                        #endregion
                        T_AccDef dr = _AccDef[0];
                        // The credit amount is added to the balance and compared with MaxLemt, and
                        // a MaxLemt of 0 disables the test. Example: balance 900, credit 150,
                        // limit 1000 gives 1050 >= 1000 and is refused; because the test is >=,
                        // landing exactly on the limit is refused too.
                        if ((dr.Balance.Value + (this.doubleInput_CreditLoc.Value) >= dr.MaxLemt.Value) && ((dr.MaxLemt.Value != 0) || (dr.MaxLemt.Value != 0)))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ValidData = false;
                            goto amr;
                        }
                    }
                    else
                    {
                        // Reached when no Lev 4, Sts 0 account matches the entered supplier
                        // number.
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ValidData = false;
                        goto amr;
                    }
                }
                // Posting-account checks run only when the second character of
                // _InvSetting.InvSetting is "1" and SharedSV.SSSTyp is not 0. Each of the cash,
                // credit and network amounts needs both its credit and debit account boxes filled
                // whenever it is above zero; an amount of zero skips its pair.
                if ((_InvSetting.InvSetting.Substring(1, 1) == "1") && (SharedSV.SSSTyp != 0))
                {




                    // The cash amount pairs with txtCredit1 and txtDebit1; only emptiness of the
                    // text is tested here, and the debit-side account is looked up further down.
                    if (((txtPaymentLoc.Value > 0) && (string.IsNullOrEmpty(txtCredit1.Text))))
                    {

                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد النقدي .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 1;
                        ValidData = false;
                        goto amr;
                    }
                    if (((txtPaymentLoc.Value > 0) && (string.IsNullOrEmpty(txtDebit1.Text))))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد النقدي .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 1;
                        ValidData = false;
                        goto amr;
                    }
                    // The credit amount pairs with txtCredit2 and txtDebit2.
                    if (((doubleInput_CreditLoc.Value > 0) && (string.IsNullOrEmpty(txtCredit2.Text))))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد الآجل .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 1;
                        ValidData = false;
                        goto amr;


                    }
                    if (((doubleInput_CreditLoc.Value > 0) && (string.IsNullOrEmpty(txtDebit2.Text))))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد الآجل .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 1;
                        ValidData = false;
                        goto amr;
                    }
                    // The network amount pairs with txtCredit3 and txtDebit3.
                    if (((doubleInput_NetWorkLoc.Value > 0) && (string.IsNullOrEmpty(txtCredit3.Text))))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد الشبكة .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 1;
                        ValidData = false;
                        goto amr;


                    }
                    if (((doubleInput_NetWorkLoc.Value > 0) && (string.IsNullOrEmpty(txtDebit3.Text))))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد الشبكة .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 1;
                        ValidData = false;
                        goto amr;
                    }
                    #region حاله الحساب لطرف المدين النقدي


                    #region determine Debit

                    // Same limit test as for the supplier, applied to the debit-side account of
                    // the cash posting. The account number is read from txtDebit1.Tag, not from
                    // its Text; a Tag with no account is refused as a suspended account. Any
                    // exception in this block is caught, and validation then carries on to the
                    // next posting.
                    try
                    {

                        if (txtPaymentLoc.Value > 0)
                        {
                            #region حالة الحساب
                            var det = db.T_AccDefs.Where(er => er.Lev == 4).Where(er => er.Sts == 0);
                            var _AccDef = det.Where(er => er.AccDef_No == Convert.ToString(txtDebit1.Tag)).OrderBy(er => er.AccDef_No).ToList();
                            if (_AccDef.Count() > 0)
                            {
                                try
                                {
                                    _AccDef.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault();
                                }
                                catch
                                {
                                    _AccDef.First().Debit = 0;
                                }
                                try
                                {
                                    _AccDef.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault()); ;
                                }
                                catch
                                {
                                    _AccDef.First().Credit = 0;
                                }

                                try
                                {
                                    _AccDef.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault();

                                }
                                catch
                                {
                                    _AccDef.First().Balance = 0;
                                }
                            #endregion
                                T_AccDef dr = _AccDef[0];
                                // Same rule as the supplier test: the cash amount plus the balance
                                // must stay below MaxLemt, which is ignored when zero. The goto
                                // leaves the try directly, so the empty catch does not hide this
                                // refusal.
                                if ((dr.Balance.Value + (txtPaymentLoc.Value) >= dr.MaxLemt.Value) && ((dr.MaxLemt.Value != 0) || (dr.MaxLemt.Value != 0)))
                                {
                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    ValidData = false;
                                    goto amr;
                                }
                            }
                            else
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                goto amr;
                            }
                        }

                    }
                    catch
                    {

                    }
                    #endregion determine Debit
                    #region determine Debit
                    try
                    {


                        // Same lookup and limit test as the cash block above, here for the credit
                        // amount against the account in txtDebit2.Tag.
                        if (doubleInput_CreditLoc.Value > 0)
                        {
                            var det = db.T_AccDefs.Where(er => er.Lev == 4).Where(er => er.Sts == 0);
                            var _AccDef = det.Where(er => er.AccDef_No == Convert.ToString(txtDebit2.Tag)).OrderBy(er => er.AccDef_No).ToList();
                            if (_AccDef.Count() > 0)
                            {
                                try
                                {
                                    _AccDef.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault();
                                }
                                catch
                                {
                                    _AccDef.First().Debit = 0;
                                }
                                try
                                {
                                    _AccDef.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault()); ;
                                }
                                catch
                                {
                                    _AccDef.First().Credit = 0;
                                }

                                try
                                {
                                    _AccDef.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault();

                                }
                                catch
                                {
                                    _AccDef.First().Balance = 0;
                                }

                                T_AccDef dr = _AccDef[0];
                                if ((dr.Balance.Value + (doubleInput_CreditLoc.Value) >= dr.MaxLemt.Value) && ((dr.MaxLemt.Value != 0) || (dr.MaxLemt.Value != 0)))
                                {
                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    ValidData = false;
                                    goto amr;
                                }
                            }
                            else
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                goto amr;
                            }
                        }

                    }
                    catch
                    {

                    }
                    #endregion determine Debit
                    #region determine Debit
                    try
                    {
                        // Same lookup and limit test again, for the network amount against the
                        // account in txtDebit3.Tag.
                        if (doubleInput_NetWorkLoc.Value > 0)
                        {
                            var det = db.T_AccDefs.Where(er => er.Lev == 4).Where(er => er.Sts == 0);
                            var _AccDef = det.Where(er => er.AccDef_No == Convert.ToString(txtDebit3.Tag)).OrderBy(er => er.AccDef_No).ToList();
                            if (_AccDef.Count() > 0)
                            {
                                try
                                {
                                    _AccDef.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault();
                                }
                                catch
                                {
                                    _AccDef.First().Debit = 0;
                                }
                                try
                                {
                                    _AccDef.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault()); ;
                                }
                                catch
                                {
                                    _AccDef.First().Credit = 0;
                                }

                                try
                                {
                                    _AccDef.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", _AccDef.First().AccDef_No).FirstOrDefault();

                                }
                                catch
                                {
                                    _AccDef.First().Balance = 0;
                                }

                                T_AccDef dr = _AccDef[0];
                                if ((dr.Balance.Value + (doubleInput_NetWorkLoc.Value) >= dr.MaxLemt.Value) && ((dr.MaxLemt.Value != 0) || (dr.MaxLemt.Value != 0)))
                                {
                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    ValidData = false;
                                    goto amr;
                                }
                            }
                            else
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                goto amr;
                            }
                        }

                    }
                    catch
                    {

                    }
                    #endregion determine Debit
                    #endregion
                }
             // The cost, tax and discount flags are checked in that order. A failed external-cost
             // check sets false without a goto, but the else branch holding every later check is
             // skipped, so the method still returns false.
             if (checkBox_CostGaid.Checked == true && txtTotCostLocExtrnal.Value <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي للتكلفة الخارجية واجمالي التكلفة يساوي صفر" : "You can not set up an accounting support external cost and the total cost is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    superTabControl_Info.SelectedTabIndex = 4;
                    ValidData = false;
                }
                else
                {
                // A zero tax total with tax posting checked asks Yes or No: No refuses and opens
                // tab 5, while Yes clears checkBox_CostGaidTax and validation continues. The form
                // keeps the cleared box.
                if (checkBox_CostGaidTax.Checked == true && txtTotTax.Value <= 0)
                {
                    if (MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر هل انت متأكد من حفظ الفاتورة؟" : "You can not set up an accounting support tax and the total tax is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
                    {
                        this.superTabControl_Info.SelectedTabIndex = 5;
                        ValidData = false;
                        goto amr;
                    }
                    else
                        checkBox_CostGaidTax.Checked = false;
                }
                // Like the cost check, a refusal here leaves ValidData false and skips the else,
                // so no goto is needed.
                if (checkBox_GaidDis.Checked == true && txtTotDis.Value <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الخصم واجمالي الخصم يساوي صفر" : "You can not set up an accounting support Discount and the total Discount is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.superTabControl_Info.SelectedTabIndex = 5;
                    ValidData = false;
                }



                else
                {


                    // Dates that fail SharedSV.CheckDate are replaced with SharedSV.Gdate and
                    // SharedSV.Hdate in yyyy/MM/dd form, so later steps have a date to work with;
                    // the boxes keep the replacement even if a later check refuses the invoice.
                    if (!SharedSV.CheckDate(txtGDate.Text))
                    {  txtGDate.Text =  n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd"); }
                    if (!SharedSV.CheckDate(txtHDate.Text))
                    { txtHDate.Text = n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd"); }

                   
                   // Supplier purchase-type restrictions apply only to New invoices and only when
                   // SSSLev is not "M". StopInvTyp 1 forbids cash, 2 forbids credit, and null or
                   // any other value sets no restriction.
                   if ( SharedSV.SSSLev != "M" && State == FormState.New)
                    {
                        T_AccDef AccDef = db.StockAccDefWithOutBalance(txtCustNo.Text);
                        if ((AccDef.StopInvTyp ?? 0) == 1)
                        {
                            if (checkBox_Chash.Checked == true)
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المورد غير مصرح له الشراء بالنقدي " : "Can not complete the operation .. This is because the Supplier's account is not authorized to Cash purchase", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;

                                goto amr;
                            }
                        }
                        else if ((AccDef.StopInvTyp ?? 0) == 2)
                        {
                            if (checkBox_Credit.Checked == true)
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المورد غير مصرح له الشراء بالآجل " : "Can not complete the operation .. This is because the Supplier's account is not authorized to Future purchase", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                goto amr;
                            }
                        }
                    }

                    try
                    {
                        // The period check only runs when both settings parse as dates; if either
                        // one does not, execution falls through to ValidData = true below, so the
                        // invoice is accepted without a period check. A conversion that throws
                        // inside this try is refused as a date outside the fiscal year.
                        if (SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) && SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()))
                        {

                            // Both bounds are inclusive: AccSupDes is the earliest and AccCusDes
                            // the latest accepted date, and txtGDate is reformatted to yyyy/MM/dd
                            // before conversion.
                            if (Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) <= Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes) && Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) >= Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes))
                            {
                                ValidData = true;
                                goto amr;
                            }
                            else
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ValidData = false;
                                goto amr;
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ValidData = false;
                        goto amr;
                    }

                    ValidData = true;
                }
                }

            }

        // The single exit of the method: every refusal jumps here with ValidData false, and a date
        // inside the fiscal period jumps here with true.
        amr:
            return ValidData;
        }





    }
}
