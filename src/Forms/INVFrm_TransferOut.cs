/*
 * Checks a voucher on this form before it is saved. The voucher has a source store
 * (txtStoreOutNo), a destination store (txtStoreInOn) and item rows in the FlxInv grid. The first
 * rule that fails shows a message box and returns false, and usually moves focus to the control or
 * grid cell at fault. The checks run in order: header fields, every filled grid row, account
 * status and limits through the db data context, and last the fiscal-year window. Permission flags
 * read with SharedSV.TString.ChkStatShow on SharedSV.UserPassQty turn several rules off. Some
 * values are also changed along the way: grid column 12, two checkboxes and the two date boxes.
 */
using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Windows.Forms;
using RalteRex;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;

namespace RalteRex.Forms
{
    public partial class INVFrm_TransferOut : Form
    {

        /// <summary>
        /// Returns true only when every rule that applies passes. Checks stop at the first failure,
        /// so values set later in the method are not touched. Any value already changed, such as
        /// column 12 of an edited row, keeps its new value.
        /// </summary>
        bool ValidData()
        {
            // Grid rows are examined from index 1 upward, so row 0 is never checked.
            int iiCnt;
            iiCnt = 1;
            // An ID of "0" is rejected just like an empty one.
            if (textBox_ID.Text == "0" || textBox_ID.Text == "")
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBox_ID.Focus();
                return false;
            }
            else if (checkBox_Chash.Checked == true & txtStoreOutNo.Text == "")
            {
                // Both store fields are required only while checkBox_Chash is checked. With it
                // unchecked, an empty store passes these two tests.
                MessageBox.Show(" عفواً يجب أدخال المستودع  \n You Should Enter The Store", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtStoreOutNo.Focus();
                return false;
            }
            else if (checkBox_Chash.Checked == true & txtStoreInOn.Text == "")
            {
                MessageBox.Show(" عفواً يجب أدخال المستودع  \n You Should Enter The Store", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtStoreInOn.Focus();
                return false;
            }
            else if ((SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) == false & (txtDueAmountLoc.Value == 0 | txtDueAmountLoc.Value == 0)))
            {
                // The condition comes down to txtDueAmountLoc.Value being zero. It blocks the save
                // only when permission 9 is off, so with that permission a zero-total voucher gets
                // past this step.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (txtTotalQ.Value <= 0)
            {
                // A total quantity of zero or less is rejected even when the permission above
                // allowed a zero amount.
                MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                // The number clash check runs only while editing. A new voucher's number is not
                // compared with existing headers here.
                if (State == FormState.Edit)
                {
                    T_INVHED existing = db.StockInvHead(SharedSV.InvTyp, textBox_ID.Text);
                    // A header returned by StockInvHead counts as found when it has a nonempty
                    // InvNo or a positive InvHed_ID. It is a clash only if it is a different
                    // header from data_this.
                    if (!String.IsNullOrEmpty(existing.InvNo) || existing.InvHed_ID > 0)
                    {
                        if (existing.InvHed_ID != data_this.InvHed_ID)
                        {

                            MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            textBox_ID.Focus();
                            return false;
                        }
                    }
                }

                // Rows whose column 1 is empty are skipped entirely. All other rows must pass
                // every row rule below.
                while (iiCnt < FlxInv.Rows.Count)
                {
                    if (FlxInv.GetData(iiCnt, 1) + "" == "")
                    {
                    }
                    else
                    {
                        // Columns 1 to 6 must all be filled. For example, if row 3 has column 4
                        // empty, the error focuses cell (3, 4).
                        for (int i = 1; i < 7; i++)
                        {
                            if ((FlxInv.GetData(iiCnt, i) + "") == "")
                            {
                                MessageBox.Show("عفواً , بيانات ناقصة   \n Sorry , Wrong Entry", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                FlxInv.Row = iiCnt;
                                FlxInv.Col = i;
                                FlxInv.Focus();
                                return false;
                            }


                        }

                        // The stock sufficiency checks are skipped when permission 13 is on.
                        if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 13) == false)
                        {
                            if (State == FormState.New)
                            {
                                // For a new voucher, the row passes if any stock record exists for
                                // this item in the source store whose stkQty is at least the value
                                // in column 12. Column 12 is read as it stands here, because it is
                                // recalculated only in the edit branch. int.Parse on txtStoreOutNo
                                // is not inside a try, so non-numeric store text throws out of
                                // ValidData.
                                List<T_STKSQTY> DokTem = (from t in db.T_STKSQTies
                                                                where t.itmNo == FlxInv.GetData(iiCnt, 1) + ""
                                                                   && t.stkQty >= double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 12) + ""))
                                                                   && t.storeNo == int.Parse(txtStoreOutNo.Text)
                                                                select t).ToList();
                                if (!(DokTem.Count > 0))
                                {
                                    MessageBox.Show("الكمية المدخلة اكبر من الكمية الموجودة \n Quantity input is greater than the amount found ", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    FlxInv.Row = iiCnt;
                                    FlxInv.Col = 7;
                                    FlxInv.Focus();
                                    return false;
                                }

                            }
                            else if (State == FormState.Edit)
                            {
                                // While editing, the quantity this voucher already holds for the
                                // item is added to the store's stock. This lets the row keep or
                                // reuse its own earlier quantity.
                                double qtyOnThisVoucher = 0, stockInStore = 0;
                                try
                                {
                                    // Sums stkQty over every matching stock record. Any exception
                                    // in the query or the sum leaves stockInStore at 0.
                                    List<T_STKSQTY> DokTemq = (from t in db.T_STKSQTies
                                                                     where t.itmNo == FlxInv.GetData(iiCnt, 1) + ""
                                                                     && t.storeNo == int.Parse(txtStoreOutNo.Text)
                                                                     select t).ToList();
                                    if (DokTemq.Count > 0)
                                    { stockInStore = DokTemq.Sum(g => g.stkQty.Value); }

                                }
                                catch {  stockInStore = 0; }
                                try
                                {
                                    // Reads this header's own detail lines for the item in the
                                    // source store, restricted to InvTyp 6 and IfDel 0. Math.Abs
                                    // makes the total positive whatever sign RealQty is stored
                                    // with.
                                    List<T_INVDET> DokTem = (from t in db.T_INVDETs
                                                                   where t.ItmNo == FlxInv.GetData(iiCnt, 1) + ""
                                                                   && t.T_INVHED.InvTyp == 6
                                                                   && t.T_INVHED.IfDel == 0
                                                                        && t.StoreNo == int.Parse(txtStoreOutNo.Text)
                                                                        && t.InvId.Value == data_this.InvHed_ID
                                                                    select t).ToList();
                                    if (DokTem.Count > 0)
                                    {
                                        qtyOnThisVoucher = Math.Abs(DokTem.Sum(g => g.RealQty.Value));
                                    }


                                }
                                catch
                                {
                                    // A failed lookup counts as nothing held by this voucher,
                                    // which makes the later comparison stricter.
                                    qtyOnThisVoucher = 0;
                                }
                                // Column 12 is recalculated as column 7 times column 11. For
                                // example, 3 × 12 gives 36, and that stored result is what gets
                                // compared with the stock.
                                FlxInv.SetData(iiCnt, 12, (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 7) + "")) * (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 11) + "")))));
                                // Example: the store holds 10 and the voucher already holds 4, so
                                // 14 is available. A column 12 value of 14 passes and 15 is
                                // rejected.
                                if (stockInStore + qtyOnThisVoucher < double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 12) + "")))
                                {
                                    MessageBox.Show("الكمية المدخلة اكبر من الكمية الموجودة \n Quantity input is greater than the amount found ", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    FlxInv.Row = iiCnt;
                                    FlxInv.Col = 7;
                                    FlxInv.Focus();
                                    return false;
                                }
                            }
                        }
                        // A column 7 value that TEmpty returns as "0" is rejected, and focus goes
                        // to the quantity column.
                        if (SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 7) + "") == "0")
                        {
                            MessageBox.Show("يجب أدخال أصناف في الفاتورة أو أن الكمية فارغة \n You Should Enter Items in The Invoice or The Quantity is Empty ", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = 7;
                            FlxInv.Focus();
                            return false;
                        }
                        // A row whose column 6 store is found in _StorePr is refused only for new
                        // vouchers. Editing an existing voucher is not stopped by this rule.
                        if ((_StorePr).Contains(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")) & State == FormState.New)
                        {
                            MessageBox.Show(LangArEn == 0 ? "تم حظر استخدام المستودع رقم  [ " + SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "") + " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  " : " The use of the repository has been blocked [" + SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "") + "] .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = 6;
                            FlxInv.Focus();
                            return false;
                        }
                        // The pairing rules between column 27 and column 35 apply only while
                        // column 27 is visible.
                        if (FlxInv.Cols[27].Visible == true)
                        {
                            // With permission 7 off, a valid date in column 27 with an empty
                            // column 35 is rejected.
                            if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) == false)
                            {
                                if (SharedSV.CheckDate(FlxInv.GetData(iiCnt, 27) + "") & FlxInv.GetData(iiCnt, 35) + "" == "")
                                {
                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the expiration date without Make No .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    FlxInv.Row = iiCnt;
                                    FlxInv.Col = 35;
                                    FlxInv.Focus();
                                    return false;
                                }
                            }
                            // With permission 8 off, a filled column 35 is rejected unless column
                            // 27 holds a valid date.
                            if (SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) == false)
                            {
                                if (SharedSV.CheckDate(FlxInv.GetData(iiCnt, 27) + "") == false & FlxInv.GetData(iiCnt, 35) + "" != "")
                                {
                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the Make No without expiration date .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    FlxInv.Row = iiCnt;
                                    FlxInv.Col = 27;
                                    FlxInv.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                    iiCnt++;
                }
                // With checkBox_Chash unchecked, the source store number must match an account at
                // Lev 4 with Sts 0. If no such account exists, the save is refused.
                if (checkBox_Chash.Checked == false)
                {
                    #region On SHBDTA.T_ACCDEF
                    var TDeb = (from er in db.T_AccDefs where er.Lev == 4 && er.Sts == 0 && er.AccDef_No == txtStoreOutNo.Text orderby er.AccDef_No select er).ToList();
                    if (!(TDeb.Count() > 0))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // The three figures come from T_GDDET lines whose header has gdLok 0. Debit is
                    // the sum of positive values, Credit is the absolute sum of negative values,
                    // and Balance is the net sum. If any of these queries fails, that figure is
                    // set to 0.
                    try { TDeb.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", TDeb.First().AccDef_No).FirstOrDefault(); } catch { TDeb.First().Debit = 0; }
                    try { TDeb.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", TDeb.First().AccDef_No).FirstOrDefault()); ; } catch { TDeb.First().Credit = 0; }
                    try { TDeb.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", TDeb.First().AccDef_No).FirstOrDefault(); } catch { TDeb.First().Balance = 0; }
                    var TDebt = TDeb[0];
                    // When MaxLemt is 0, the conditional yields false, so a zero limit turns the
                    // check off. Otherwise the save is refused once Balance reaches MaxLemt. For
                    // example, a limit of 5000 with a balance of 5000 is rejected.
                    if (TDebt.Balance.Value >= TDebt.MaxLemt.Value && (TDebt.MaxLemt.Value == 0 && TDebt.MaxLemt.Value == 0 ? TDebt.MaxLemt.Value != 0 : true))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    #endregion
                }


                #region On SHBDTA.T_ACCDEFt-start
                if (checkBox_Chash.Checked == false)
                {
                    // Runs the same account lookup and limit test again with identical conditions
                    // and fresh queries.
                    var TDeb = (from er in db.T_AccDefs where er.Lev == 4 && er.Sts == 0 && er.AccDef_No == txtStoreOutNo.Text orderby er.AccDef_No select er).ToList();
                    if (!(TDeb.Count() > 0))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    try { TDeb.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", TDeb.First().AccDef_No).FirstOrDefault(); } catch { TDeb.First().Debit = 0; }
                    try { TDeb.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", TDeb.First().AccDef_No).FirstOrDefault()); ; } catch { TDeb.First().Credit = 0; }
                    try { TDeb.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", TDeb.First().AccDef_No).FirstOrDefault(); } catch { TDeb.First().Balance = 0; }
                    var TDebt = TDeb[0];
                    if (TDebt.Balance.Value >= TDebt.MaxLemt.Value && (TDebt.MaxLemt.Value == 0 && TDebt.MaxLemt.Value == 0 ? TDebt.MaxLemt.Value != 0 : true))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                }
                #endregion



                #region SHBDTA.T_ACCDEF
                // Runs only when the second character of _InvSetting.InvSetting is "1" and
                // SharedSV.SSSTyp is nonzero.
                if (_InvSetting.InvSetting.Substring(1, 1) == "1")
                {
                    if (SharedSV.SSSTyp != 0)
                    {
                        if (txtDueAmountLoc.Value > 0 && string.IsNullOrEmpty(txtCredit1.Text) == true)
                        {
                            // With a positive due amount, both txtCredit1 and txtDebit1 must have
                            // text. On failure, the tab at index 1 is selected so the user can see
                            // them.
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            superTabControl_Info.SelectedTabIndex = 1;
                            return false;
                        }
                        if (txtDueAmountLoc.Value > 0 && string.IsNullOrEmpty(txtDebit1.Text) == true)
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            superTabControl_Info.SelectedTabIndex = 1;
                            return false;
                        }





                        // Any exception in this block is swallowed by the empty catch, and
                        // validation then continues as if the account check had passed.
                        try
                        {
                            if (txtDueAmountLoc.Value > 0)
                            {
                                // The debit account is looked up by txtDebit1.Tag, not by its
                                // displayed text.
                                var TDeb = (from er in db.T_AccDefs where er.Lev == 4 && er.Sts == 0 && er.AccDef_No == Convert.ToString(txtDebit1.Tag) orderby er.AccDef_No select er).ToList();
                                if (!(TDeb.Count() > 0))
                                {
                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                } 
                                
                                try { TDeb.First().Debit = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", TDeb.First().AccDef_No).FirstOrDefault(); } catch { TDeb.First().Debit = 0; }
                                try { TDeb.First().Credit = Math.Abs(db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", TDeb.First().AccDef_No).FirstOrDefault()); ; } catch { TDeb.First().Credit = 0; }
                                try { TDeb.First().Balance = db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", TDeb.First().AccDef_No).FirstOrDefault(); } catch { TDeb.First().Balance = 0; }
                                var TDebt = TDeb[0];
                                // Unlike the store-account checks above, this limit includes the
                                // pending amount. For example, a balance of 4000 plus 1500 gives
                                // 5500, which is at least a limit of 5000, so the save is
                                // rejected. A zero MaxLemt again turns the check off.
                                if (TDebt.Balance.Value + txtDueAmountLoc.Value >= TDebt.MaxLemt.Value && (TDebt.MaxLemt.Value == 0 && TDebt.MaxLemt.Value == 0 ? TDebt.MaxLemt.Value != 0 : true))
                                {
                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                            #endregion
                        }
                        catch
                        {
                        }



                    }
                }
                if (checkBox_CostGaidTax.Checked == true)
                {
                    if (txtTotTax.Value <= 0)
                    {
                        // The tax-posting option is cleared when there is no positive tax total.
                        // The change stays on the form even if a later check fails.
                        checkBox_CostGaidTax.Checked = false;
                    }
                }
                if (checkBox_GaidDis.Checked == true)
                {
                    if (txtTotDis.Value <= 0)
                    {
                        // The discount option is cleared in the same way when the discount total
                        // is not positive.
                        checkBox_GaidDis.Checked = false;
                    }
                }
                if (!SharedSV.CheckDate(txtGDate.Text))
                {
                    // An invalid Gregorian date is replaced by SharedSV.Gdate, formatted as
                    // yyyy/MM/dd.
                    txtGDate.Text = n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd");
                }
                if (!SharedSV.CheckDate(txtHDate.Text))
                {
                    // An invalid Hijri date is replaced by SharedSV.Hdate, formatted the same way.
                    txtHDate.Text = n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd");
                }
                try
                {
                    // The fiscal window is enforced only when both AccCusDes and AccSupDes hold
                    // valid dates. Otherwise control falls through to the final return true.
                    if (SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) && SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()))
                    {
                        // txtGDate must lie between AccSupDes as the lower bound and AccCusDes as
                        // the upper bound, both inclusive. For example, with bounds 2020/01/01 and
                        // 2020/12/31, 2020/12/31 passes and 2021/01/01 is rejected.
                        if (Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) <= Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes) && Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) >= Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes))
                        {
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
                    // Any exception while converting these dates is reported as the same
                    // fiscal-year error and blocks the save.
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }



            }

            // Reached when the fiscal-year settings do not both hold valid dates, so that check is
            // skipped.
            return true;
        }
    }
}
