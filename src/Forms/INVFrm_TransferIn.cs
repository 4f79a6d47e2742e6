/*
 * Checks the form's document before it is saved: header fields, each grid line, quantities moved
 * between the out and in stores, account limits, and the fiscal-year window. ValidData runs these
 * checks in a fixed order and stops at the first failure. On failure it shows an error message,
 * often moves focus or the selected tab to the input at fault, and returns false; it returns true
 * only after every check passes. It reads the form controls, the grid FlxInv, the current record
 * data_this and shared settings in SharedSV, and it queries through db. While reading stock-in
 * quantities it can swap SharedSV.BranchNumber to the branch chosen in CmbBranch and clear
 * dbInstance, then put the saved branch number back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;

namespace RalteRex.Forms
{
    public partial class INVFrm_TransferIn : Form
    {
        /// <summary>
        /// Each failing check either returns false at once or leaves bRtn false and falls through
        /// to the final return. True is returned only from the fiscal-year block at the end.
        /// </summary>
        bool ValidData()
        {
            bool bRtn = false;

            // An ID of "0" is treated the same as an empty one, so a zero invoice number can never
            // be saved.
            if (textBox_ID.Text == "0" || textBox_ID.Text == "")
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBox_ID.Focus();
                bRtn = false;
            }
            else if (checkBox_Chash.Checked == true && txtStoreOutNo.Text == "")
            {
                // Both store numbers are required only when checkBox_Chash is checked. When it is
                // unchecked, txtStoreOutNo is looked up as an account number further down instead.
                MessageBox.Show(" عفواً يجب أدخال المستودع  \n You Should Enter The Store", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtStoreOutNo.Focus();
                bRtn = false;
            }
            else if (checkBox_Chash.Checked == true && txtStoreInOn.Text == "")
            {
                MessageBox.Show(" عفواً يجب أدخال المستودع  \n You Should Enter The Store", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtStoreInOn.Focus();
                bRtn = false;
            }
            else if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) && (txtDueAmountLoc.Value == 0.0 || txtDueAmountLoc.Value == 0.0))
            {
                // When ChkStatShow reports flag 9 set in SharedSV.UserPassQty, this
                // zero-due-amount check is skipped.
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bRtn = false;
            }
            else if (this.txtTotalQ.Value <= 0.0)
            {
                // A total quantity of zero or less is rejected before any grid row is examined.
                MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bRtn = false;
            }
            else
            {
                // In edit mode the number may already belong to this same record. Only a stored
                // header with a different InvHed_ID counts as a duplicate. A lookup that finds
                // nothing, with an empty InvNo and an ID of 0, passes.
                if (State == FormState.Edit)
                {
                    var existing = db.StockInvHead(SharedSV.InvTyp, textBox_ID.Text);

                    if ((!string.IsNullOrEmpty(existing.InvNo) || existing.InvHed_ID > 0) && existing.InvHed_ID != data_this.InvHed_ID)
                    {
                        MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        textBox_ID.Focus();
                        bRtn = false;
                        return bRtn;
                    }
                }
            #region Flex


            // Scanning starts at row 1, so row 0 of the grid is never checked.
            var iiCnt = 1;


                while (iiCnt < this.FlxInv.Rows.Count)
                {
                    // A row with no value in column 1 is treated as blank and skipped. Empty rows
                    // therefore never trip the required-cell check below.
                    if (FlxInv.GetData(iiCnt, 1) + "" == "") { iiCnt++; continue; }//الباركود
                    // On a non-blank row, columns 1 through 6 must all be filled. The first empty
                    // cell is selected and focused before returning false.
                    for (int j = 1; j < 7; j++)
                    {
                        if (FlxInv.GetData(iiCnt, j) + "" == "")
                        {
                            MessageBox.Show("عفواً , بيانات ناقصة   \n Sorry , Wrong Entry", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = j;
                            FlxInv.Focus();
                            bRtn = false;
                            return bRtn;
                        }
                    }

                    // Unless flag 13 is set, the entered amount is checked against store
                    // movements. Qty is the summed RealQty of type-6 rows into txtStoreInOn. Qty2
                    // is the summed RealQty of type-5 rows out of txtStoreOutNo. Qty3, in edit
                    // mode only, is this record's own type-5 rows from that same store. Each sum
                    // is taken as an absolute value, and a failed parse or query leaves that sum
                    // at 0.
                    if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 13))
                    {
                        double Qty = 0, Qty2 = 0, Qty3 = 0; string tempBrnNo = SharedSV.BranchNumber;

                        #region تعديل
                        try
                        {
                            if (State == FormState.Edit)
                            {
                                // Qty2 below also counts this record's own type-5 rows. Adding
                                // them back here as Qty3 keeps an edited document from being
                                // counted against its own earlier quantities.
                                List<T_INVDET> dtInvDet = db.T_INVDETs.Where(t => t.ItmNo == FlxInv.GetData(iiCnt, 1).ToString()
                                    && t.T_INVHED.InvTyp == 5
                                    && t.T_INVHED.IfDel == 0
                                    && t.T_INVHED.InvHed_ID == data_this.InvHed_ID
                                    && t.StoreNo == int.Parse(txtStoreOutNo.Text)).ToList();
                                if (dtInvDet.Count > 0)
                                {
                                    Qty3 = Math.Abs(dtInvDet.Sum(g => g.RealQty.Value));
                                }
                            }
                        }
                        catch
                        {
                            Qty3 = 0;
                        }
                        #endregion
                        #region من
                        try
                        {
                            List<T_INVDET> dtInvDet = db.T_INVDETs.Where(t => t.ItmNo == FlxInv.GetData(iiCnt, 1).ToString()
                                        && t.T_INVHED.InvTyp == 5
                                        && t.T_INVHED.IfDel == 0
                                        && t.StoreNo == int.Parse(txtStoreOutNo.Text)).ToList(); if (dtInvDet.Count > 0)
                            {
                                Qty2 = Math.Abs(dtInvDet.Sum(g => g.RealQty.Value));
                            }
                        }
                        catch
                        {
                            Qty2 = 0;
                        }
                        #endregion
                        #region الي
                        try
                        {
                            // When switchButton_TransTyp is on and CmbBranch holds a positive
                            // number, the global branch number is swapped and dbInstance cleared
                            // before the stock-in query. A non-numeric selection is swallowed, and
                            // the query then runs on the current branch.
                            if (switchButton_TransTyp.Value == true)
                            {
                                if (int.Parse(CmbBranch.SelectedValue.ToString()) > 0)
                                {
                                    SharedSV.BranchNumber = CmbBranch.SelectedValue.ToString();
                                    dbInstance = null;
                                }
                            }
                        }
                        catch { }
                        try
                        {
                            List<T_INVDET> dtInvDet = db.T_INVDETs.Where(t => t.ItmNo == FlxInv.GetData(iiCnt, 1).ToString()
                                        && t.T_INVHED.InvTyp == 6
                                        && t.T_INVHED.IfDel == 0
                                        && t.StoreNo == int.Parse(txtStoreInOn.Text)).ToList(); if (dtInvDet.Count > 0)
                            {
                                Qty = Math.Abs(dtInvDet.Sum(g => g.RealQty.Value));
                            }
                        }
                        catch
                        {
                            Qty = 0;
                        }
                        // This sits outside any try block, so tempBrnNo is restored even if the
                        // stock-in query threw. The restore runs whenever the switch is on, even
                        // if the branch was never changed.
                        if (switchButton_TransTyp.Value == true)
                        {
                            dbInstance = null;
                            SharedSV.BranchNumber = tempBrnNo;
                        }
                        #endregion

                        // The row passes while Qty3 + (Qty - Qty2) covers the value in column 12.
                        // Example: Qty 100, Qty2 60 and Qty3 10 give 50. An entry of 55 is
                        // rejected and focus goes to column 7; an entry of 50 passes.
                        if ((Qty3 + (Qty - Qty2)) < double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 12) + "")))
                        {
                            MessageBox.Show(LangArEn == 0 ? "كمية الصنف المدخلة في السطر [ " + iiCnt + " ] أكبر من إجمالي الكمية الفعلية التي تم إخراجها من المستودع [ " + txtStoreInNam.Text + " ] .. يرجى التأكد من الكميات " : "Amount of product was introduced in the line [" + iiCnt + "] is greater than the Quantity of Exited from [" + txtStoreInNam.Text + "], which is owned by the delegate", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = 7;
                            FlxInv.Focus();
                            bRtn = false;
                            return bRtn;
                        }
                    }
                    
                    // A row whose column 7 yields "0" through TEmpty is rejected as having no
                    // quantity.
                    if (SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 7) + "") == "0")
                    {
                        MessageBox.Show("يجب أدخال أصناف في الفاتورة أو أن الكمية فارغة \n You Should Enter Items in The Invoice or The Quantity is Empty ", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FlxInv.Row = iiCnt;
                        FlxInv.Col = 7;
                        FlxInv.Focus();
                        bRtn = false;
                        return bRtn;
                    }
                    // Stores listed in _StorePr are blocked for this user only while creating a
                    // new document. Editing an existing document with such a store passes this
                    // check.
                    if (_StorePr.Contains(SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "")) && State == FormState.New)
                    {
                        MessageBox.Show(LangArEn == 0 ? "تم حظر استخدام المستودع رقم  [ " + SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "") + " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  " : " The use of the repository has been blocked [" + SharedSV.TString.TEmpty(FlxInv.GetData(iiCnt, 6) + "") + "] .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FlxInv.Row = iiCnt;
                        FlxInv.Col = 6;
                        FlxInv.Focus();
                        bRtn = false;
                        return bRtn;
                    }

                    #region تغيير رقم التصنيع وتاريخ الصلاحية
                    // These checks run only when column 27 is visible. Column 27 is tested with
                    // CheckDate, and column 35 must be empty or filled to match it. Flag 7 allows
                    // a date without a value in column 35. Flag 8 allows a value in column 35
                    // without a valid date.
                    if (FlxInv.Cols[27].Visible)
                    {
                        if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) && SharedSV.CheckDate(FlxInv.GetData(iiCnt, 27) + "") && FlxInv.GetData(iiCnt, 35) + "" == "")
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the expiration date without Make No .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = 35;
                            FlxInv.Focus();
                            bRtn = false;
                            return bRtn;
                        }
                        if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) && !SharedSV.CheckDate(FlxInv.GetData(iiCnt, 27) + "") && FlxInv.GetData(iiCnt, 35) + "" != "")
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the Make No without expiration date .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            FlxInv.Row = iiCnt;
                            FlxInv.Col = 27;
                            FlxInv.Focus();
                            bRtn = false;
                            return bRtn;
                        }
                    }
                    #endregion
                    // The row counter advances only after all row checks pass, because every
                    // failure above returns directly.
                    iiCnt++;
                }
            #endregion
            #region محاسب 
            // With checkBox_Chash unchecked, txtStoreOutNo must match an account with Lev 4 and
            // Sts 0. That account's ledger balance must also stay below its limit.
            if (checkBox_Chash.Checked == false)//تجز الحسابات
                {
                    List<T_AccDef> dtAccN = db.T_AccDefs.Where(er => er.Lev == 4 && er.Sts == 0 && er.AccDef_No == txtStoreOutNo.Text).OrderBy(er => er.AccDef_No).ToList();
                    if (dtAccN.Count() <= 0)
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        bRtn = false;
                        return bRtn;
                    }
                    try
                    {
                        // Debit, Credit and Balance are summed from ledger detail rows whose
                        // header has gdLok = 0. Debit takes the positive values, Credit the
                        // absolute value of the negative ones, and Balance all of them. A failed
                        // query sets its figure to 0.0. Only Balance is read by the limit check.
                        dtAccN.First().Debit = db.ExecuteQuery<double>(@" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", dtAccN.First().AccDef_No).FirstOrDefault();

                    }
                    catch { dtAccN.First().Debit = 0.0; }


                    try
                    {
                        dtAccN.First().Credit = Math.Abs(db.ExecuteQuery<double>(@" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", dtAccN.First().AccDef_No).FirstOrDefault());
                    }
                    catch { dtAccN.First().Credit = 0.0; }


                    try
                    {
                        dtAccN.First().Balance = db.ExecuteQuery<double>(@" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", dtAccN.First().AccDef_No).FirstOrDefault();
                    }
                    catch { dtAccN.First().Balance = 0.0; }

                    var account = dtAccN[0];
                    // A MaxLemt of 0 disables the check. Otherwise, reaching the limit rejects the
                    // save: with MaxLemt 5000, a balance of 5000 fails and 4999 passes.
                    if (account.Balance.Value >= account.MaxLemt.Value && (account.MaxLemt.Value != 0 && account.MaxLemt.Value != 0))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        bRtn = false;
                        return bRtn;
                    }
                }
             


                // This block runs only when the second character of InvSetting is "1" and
                // SharedSV.SSSTyp is not 0. Every check inside it also requires a positive due
                // amount.
                if (_InvSetting.InvSetting.Substring(1, 1) == "1" && SharedSV.SSSTyp != 0)
                {
                    // Both sides of the entry must be filled. A missing side switches
                    // superTabControl_Info to tab 1 before returning false.
                    if (txtDueAmountLoc.Value > 0 && string.IsNullOrEmpty(txtCredit1.Text))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 1;
                        bRtn = false;
                        return bRtn;
                    }

                    if (txtDueAmountLoc.Value > 0 && string.IsNullOrEmpty(txtDebit1.Text))
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        superTabControl_Info.SelectedTabIndex = 1;
                        bRtn = false;
                        return bRtn;
                    }                    
                    // Any exception inside this try is swallowed, and validation continues as if
                    // the debit account's limit check had passed.
                    try
                    {
                        if (txtDueAmountLoc.Value > 0)
                        {
                            // The debit account is looked up by txtDebit1.Tag, not by its text,
                            // using the same Lev 4 and Sts 0 filter as above.
                            var dtAccN = db.T_AccDefs.Where(er => er.Lev == 4 && er.Sts == 0).Where(er => er.AccDef_No == Convert.ToString(txtDebit1.Tag)).OrderBy(er => er.AccDef_No).ToList();
                            if (dtAccN.Count() <= 0)
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                bRtn = false;
                                return bRtn;
                            }
                            try
                            {
                                dtAccN.First().Debit = db.ExecuteQuery<double>(@" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", dtAccN.First().AccDef_No).FirstOrDefault();

                            }
                            catch { dtAccN.First().Debit = 0.0; }


                            try
                            {
                                dtAccN.First().Credit = Math.Abs(db.ExecuteQuery<double>(@" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", dtAccN.First().AccDef_No).FirstOrDefault());
                            }
                            catch { dtAccN.First().Credit = 0.0; }


                            try
                            {
                                dtAccN.First().Balance = db.ExecuteQuery<double>(@" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", dtAccN.First().AccDef_No).FirstOrDefault();
                            }
                            catch { dtAccN.First().Balance = 0.0; }

                            var account = dtAccN[0];
                            // Unlike the earlier check, the due amount is added to the balance
                            // first. With Balance 4000, due 1000 and MaxLemt 5000, the sum of 5000
                            // reaches the limit and is rejected; a due of 999 passes.
                            if (account.Balance.Value + txtDueAmountLoc.Value >= account.MaxLemt.Value && (account.MaxLemt.Value != 0 && account.MaxLemt.Value != 0))
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                bRtn = false;
                                return bRtn;
                            }
                        }
                    }
                    catch { }

                }
                #endregion

                // Posting tax or a discount through these check boxes needs a positive total.
                // These two failures select tab 5 and fall through to the final return with bRtn
                // still false.
                if (checkBox_CostGaidTax.Checked && txtTotTax.Value <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر" : "You can not set up an accounting support tax and the total tax is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    superTabControl_Info.SelectedTabIndex = 5;
                    bRtn = false;
                }
                else if (checkBox_GaidDis.Checked && txtTotDis.Value <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الخصم واجمالي الخصم يساوي صفر" : "You can not set up an accounting support Discount and the total Discount is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    superTabControl_Info.SelectedTabIndex = 5;
                    bRtn = false;
                }
                else
                {
                    // An invalid date text is replaced by SharedSV.Gdate or SharedSV.Hdate,
                    // formatted as yyyy/MM/dd, before the fiscal-year comparison.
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
                        // AccSupDes is the lower bound and AccCusDes the upper bound, and a date
                        // equal to either bound passes. If either setting is not a valid date, the
                        // window is skipped and the method returns true at the end.
                        if (SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) && SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()))
                        {
                            if (Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) <= Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes) && Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) >= Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes))
                            {
                                bRtn = true;
                                return bRtn;
                            }
                            else
                            {
                                MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                bRtn = false;
                                return bRtn;
                            }
                        }

                    }
                    catch
                    {
                        // A conversion failure while comparing dates gets the same fiscal-year
                        // message and rejects the save.
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        bRtn = false;
                        return bRtn;
                    }

                    // Reached only when the fiscal-year settings are not both valid dates.
                    bRtn = true;
                }
            }
            // Ends here with false after the header, tax or discount failures that do not return
            // early.
            return bRtn;
        }

    }
}
