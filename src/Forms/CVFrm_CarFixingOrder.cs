/*
 * Checks a car-fixing order form before it is saved and returns whether saving may go ahead. The
 * checks run in a fixed sequence: header fields and totals, permission-gated rules, a duplicate
 * invoice number in edit mode, every grid row, credit limits for the customer and debit accounts,
 * the tax and discount journal options, and finally the invoice date against the fiscal-year
 * range. Each failing check shows a bilingual message (LangArEn 0 picks Arabic), usually moves
 * focus or the tab to the offending control, and returns false at once. It reads form controls,
 * SharedSV settings and the db context, and writes only the date boxes and the
 * Debit/Credit/Balance of the account objects it loads.
 */
using C1.Win.C1FlexGrid;
using RalteRex.DbClasses.linqC;
using RalteRex.Properties;
using RalteRex.SharedV; 
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace RalteRex.Forms
{
    public partial class CVFrm_CarFixingOrder : Form
    { 
        /// <summary>
        /// Returns true only when every check passes, or when the date settings cannot be parsed.
        /// The first failing check decides the message and focus, so moving checks changes what the
        /// user sees. Side effect: invalid date boxes are overwritten with the current dates before
        /// the fiscal check.
        /// </summary>
        private bool ValidData()
        {

            if (CmbCarComp.Text == "")
            {
                MessageBox.Show(LangArEn == 0 ? "الرجاء ادخال بعض ماركات السيارات" : "Please iNsert some Car Companies", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                CmbCarComp.Focus();
                return false;

            }
            if (CmbCarType.Text == "")
            {
                MessageBox.Show(LangArEn == 0 ? "الرجاء تحديد نواع السيارة  " : "Please Specify the type of Car", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                CmbCarType.Focus();
                return false;

            }

            // Both an empty invoice number and the literal "0" count as missing.
            if (textBox_ID.Text == "0" || textBox_ID.Text == "")
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBox_ID.Focus();
                return false;
            }

            // A credit invoice needs a customer account number, unless SSSLev is "M".
            if (checkBox_Credit.Checked && txtCustNo.Text == "" && SharedSV.SSSLev != "M")
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة آجلة بدون رقم حساب العميل" : "Can not save without the customer's account number.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtCustNo.Focus();
                return false;
            }

            // The zero-net rule applies only when flag 9 of UserPassQty is not set according to
            // ChkStatShow; with the flag set, a zero net passes.
            if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9))
            {
                if ((txtDueAmountLoc.Value == 0) || (txtDueAmountLoc.Value == 0))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            // The total quantity must be strictly positive, so a form whose grid adds up to 0 is
            // rejected here before any row is inspected.
            if (txtTotalQ.Value <= 0)
            {
                MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Payments must equal the net due exactly: due 100 with payment 90 is rejected. Tab
            // index 1 is selected so the payment fields are visible.
            if (txtPaymentLoc.Value != txtDueAmountLoc.Value)
            {
                MessageBox.Show(LangArEn == 0 ? "يجب ان يكون مجموع المدفوعات النقدية والآجلة مساوية لصافي الفاتورة .. يرجى التاكد من المدفوعات!" : "You must be the total cash payments and futures is equal to the net invoice .. Please confirm the payments!", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.superTabControl_Info.SelectedTabIndex = 1;
                txtPaymentLoc.Focus(); 
                return false;
            }

            if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9))
            {
                // Under the same flag 9 gate, a cash invoice whose payment total is zero or
                // negative is rejected.
                if (checkBox_Chash.Checked && txtPaymentLoc.Value <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لايمكن الحفظ كفاتورة نقدية واجمالي المدفوعات النقدية أصغر من او يساوي الصفر " : "You can not save a bill in cash and total cash payments smaller than or equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.superTabControl_Info.SelectedTabIndex = 1;
                    txtPaymentLoc.Focus();
                  
                    return false;
                }
            }

            // Flag 12 turns on the below-cost rule. Any exception while comparing is logged and
            // treated as a failure, with the same message.
            if ((SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 12) ))
            {
                try
                {
                    if (txtDueAmountLoc.Value < txtInvCost.Value )
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة صافي قيمتها أقل من قيمة التكلفة" : "The net invoice can not be saved less than the cost value", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        txtDueAmountLoc.Focus();
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    SharedSV.DebLog.writeLog("ValidData:", ex, true);
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة صافي قيمتها أقل من قيمة التكلفة" : "The net invoice can not be saved less than the cost value", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtDueAmountLoc.Focus();
                    return false;
                }
            }


            // Only Edit mode searches for another invoice of the same type (SharedSV.InvTyp) and
            // number. A hit counts as a duplicate only if its InvHed_ID differs from the record
            // being edited: editing id 5 with a number owned by id 7 fails, while keeping id 5's
            // own number passes.
            if (this.State == FormState.Edit)
            {
                T_INVHED theinv = this.db.StockInvHead(SharedSV.InvTyp, textBox_ID.Text);

                if ((!string.IsNullOrEmpty(theinv.InvNo) || theinv.InvHed_ID > 0) && !(theinv.InvHed_ID == data_this.InvHed_ID))
                {
                    MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBox_ID.Focus();
                    return false;
                }


            }

            // Row scan starts at 1, so row 0 is never checked.
            int r = 1;

            while (r < FlxInv.Rows.Count)
            {
                // A row whose column 1 is empty is treated as blank and skipped. Appending ""
                // turns a null cell into "".
                if ((FlxInv.GetData(r, 1) + "") == "") { r += 1; continue; }

                // In every used row, columns 1 through 6 must all be filled. The first empty cell
                // receives the grid cursor.
                for (int c = 1; c < 7; c++)
                {
                    if ((FlxInv.GetData(r, c) + "") == "")
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من تعبئة جميع البيانات المطلوبة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FlxInv.Row = r;
                        FlxInv.Col = c;
                        this.FlxInv.Focus();
                        return false;
                    }
                }

                // A row is rejected with the quantity message when TEmpty of column 7 yields "0".
                if (SharedSV.TString.TEmpty(FlxInv.GetData(r, 7) + "") == "0")
                {

                    MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.FlxInv.Row = r;
                    this.FlxInv.Col = 7;
                    FlxInv.Focus();
                    return false;

                }

                // The store code in column 6 must not be in the _StorePr list. This applies only
                // to new forms, so existing invoices that use a listed store can still be edited.
                if (_StorePr.Contains(SharedSV.TString.TEmpty(FlxInv.GetData(r, 6).ToString() ?? "")) &&  (State == FormState.New))
                {
                    MessageBox.Show(LangArEn == 0 ? "تم حظر استخدام المستودع رقم  [ " + SharedSV.TString.TEmpty(FlxInv.GetData(r, 6).ToString() ?? "") + " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  " : " The use of the repository has been blocked [" + SharedSV.TString.TEmpty(FlxInv.GetData(r, 6).ToString() ?? "") + "] .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.FlxInv.Row = r;
                    this.FlxInv.Col = 6;
                    FlxInv.Focus();
                    return false;
                }

                // The pairing of column 27 (expiry date) with column 35 (make number) is enforced
                // only while column 27 is visible.
                if ((FlxInv.Cols[27].Visible))
                {
                    // A valid date in column 27 with an empty column 35 fails unless flag 7 is
                    // set. Focus goes to column 35.
                    if ((!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7)) && (SharedSV.CheckDate(FlxInv.GetData(r, 27) + "")) && FlxInv.GetData(r, 35) + "" == "")
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the expiration date without Make No .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FlxInv.Row = r;
                        FlxInv.Col = 35;
                        FlxInv.Focus();
                        return false;
                    }


                    // The reverse case: text in column 35 without a valid date in column 27 fails
                    // unless flag 8 is set. Focus goes to column 27.
                    if ((!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8)) && (!SharedSV.CheckDate(FlxInv.GetData(r, 27) + "")) && FlxInv.GetData(r, 35) + "" != "")
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the Make No without expiration date .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FlxInv.Row = r;
                        FlxInv.Col = 27;
                        FlxInv.Focus();
                        return false;
                    }
                }
                r += 1;
            }


            // For credit invoices outside level "M", the customer number must match a level-4
            // account with Sts 0. No match means the account is treated as suspended.
            if (this.checkBox_Credit.Checked && SharedSV.SSSLev != "M")
            {
                 
                var AccDef = (from er in db.T_AccDefs where er.Lev == 4 && er.Sts == 0 && er.AccDef_No == this.txtCustNo.Text orderby er.AccDef_No select er).ToList();
                if (AccDef.Count() <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                try
                {
                    // Debit is the sum of positive gdValue over journal lines whose head has gdLok
                    // 0. Any exception while running or reading the query sets it to 0.
                    AccDef.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", AccDef.First().AccDef_No).FirstOrDefault();
                }
                catch
                {
                    AccDef.First().Debit = 0;
                }

                try
                {
                    
                    AccDef.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", AccDef.First().AccDef_No).FirstOrDefault());
                }
                catch
                {
                    AccDef.First().Credit = 0;
                }

                try
                {
                    // Balance is the signed sum of all unlocked lines. It is the only one of the
                    // three values the limit check below reads.
                    AccDef.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", AccDef.First().AccDef_No).FirstOrDefault();
                }
                catch
                {
                    AccDef.First().Balance = 0;
                }
                T_AccDef account = AccDef[0];
                // A MaxLemt of 0 means no limit. Otherwise, a balance at or above the limit blocks
                // the sale: limit 1000 with balance 1000 is rejected.
                if (account.Balance.Value >= account.MaxLemt.Value && (account.MaxLemt.Value != 0.0 || account.MaxLemt.Value != 0.0 || account.MaxLemt.Value != 0.0))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            // The journal-account checks run only when the second character of InvSetting (index
            // 1) is "1" and SSSTyp is not 0.
            if (this._InvSetting.InvSetting.Substring(1, 1) == "1" && SharedSV.SSSTyp != 0)
            {
                // Once any payment exists, both the creditor side (txtCredit1) and the debtor side
                // (txtDebit1) of the entry must be filled in.
                if ((txtPaymentLoc.Value > 0) && (string.IsNullOrEmpty(txtCredit1.Text)))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                if ((txtPaymentLoc.Value > 0) && (string.IsNullOrEmpty(txtDebit1.Text)))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
                // Any exception inside this block is swallowed, and validation carries on as if
                // the debit-account check had passed.
                try
                {

                    if (txtPaymentLoc.Value > 0)
                    {

                        // The debit account is looked up by txtDebit1.Tag, not by its displayed
                        // text. It must be a level-4 account with Sts 0.
                        var AccDef = (from er in db.T_AccDefs where er.Lev == 4 && er.Sts == 0 && er.AccDef_No == Convert.ToString(this.txtDebit1.Tag) orderby er.AccDef_No select er).ToList();
                        if (AccDef.Count() <= 0)
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        try
                        {
                            AccDef.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", AccDef.First().AccDef_No).FirstOrDefault();
                        }
                        catch
                        {
                            AccDef.First().Debit = 0;
                        }
                        try
                        {
                            AccDef.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", AccDef.First().AccDef_No).FirstOrDefault());
                        }
                        catch
                        {
                            AccDef.First().Credit = 0;
                        }
                        try
                        {
                            AccDef.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", AccDef.First().AccDef_No).FirstOrDefault();
                        }
                        catch
                        {
                            AccDef.First().Balance = 0;
                        }
                        T_AccDef account = AccDef[0];

                        // Unlike the customer check, this one adds the pending payment first:
                        // balance 800 plus payment 300 reaches a limit of 1000 and is rejected. A
                        // limit of 0 again disables the check.
                        if (account.Balance.Value + txtPaymentLoc.Value >= account.MaxLemt.Value && (account.MaxLemt.Value != 0.0 || account.MaxLemt.Value != 0.0 || account.MaxLemt.Value != 0.0))
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }


                    }



                }
                catch { }

            }

            // Asking for a tax journal entry requires a positive total tax. Tab index 5 is
            // selected so the option is visible.
            if (checkBox_CostGaidTax.Checked && txtTotTax.Value <= 0)
            {
                MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر" : "You can not set up an accounting support tax and the total tax is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.superTabControl_Info.SelectedTabIndex = 5;
                return false;
            }

            // The same rule applies to the discount journal option, using the total discount.
            if (checkBox_GaidDis.Checked && txtTotDis.Value <= 0)
            {
                MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الخصم واجمالي الخصم يساوي صفر" : "You can not set up an accounting support Discount and the total Discount is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.superTabControl_Info.SelectedTabIndex = 5;
                return false;
            }


            
                // An unparseable Gregorian date is replaced with SharedSV.Gdate in yyyy/MM/dd
                // rather than rejected, so the fiscal check below always compares a usable date.
                if (SharedSV.CheckDate(this.txtGDate.Text) == false)
                {
                    this.txtGDate.Text = n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd");
                }

                if (SharedSV.CheckDate(this.txtHDate.Text) == false)
                {
                    // The Hijri box is corrected the same way from SharedSV.Hdate. It is not used
                    // in the fiscal-year comparison.
                    this.txtHDate.Text = n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd");
                }
                 try
                {
                    // The fiscal-year check runs only when both AccCusDes and AccSupDes parse as
                    // dates. The invoice date must lie between AccSupDes (lower bound) and
                    // AccCusDes (upper bound), both inclusive.
                    if ((SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) == true) && (SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()) == true))
                    {
                        if ((Convert.ToDateTime(n.FormatGreg(this.txtGDate.Text, "yyyy/MM/dd")) <= Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes)) && (Convert.ToDateTime(n.FormatGreg(this.txtGDate.Text, "yyyy/MM/dd")) >= Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes)))
                        {
                            // Passing the fiscal range is the last check, so success returns here.
                            return true;
                        }
                        else
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
                catch
                {
                    // A conversion exception in the date comparison is treated as being outside
                    // the fiscal year.
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
  
                // Reached when either fiscal setting is not a valid date, so the range check is
                // skipped and the form passes.
                return true;
        }
    }
}
