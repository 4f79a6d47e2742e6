/*
 * Supports the invoice form's item grid FlxInv in four ways: it fills a per-store stock grid for
 * an item, warns about or merges duplicate item lines, sets a line's price from a chosen item
 * cost, and validates the whole invoice before saving. The stock lookup reads the branch database
 * and writes the quantity for the current row's store into column 24. The merge adds the selected
 * row's quantity into another matching line, removes the selected row and recalculates through
 * GetInvTot. ValidData runs its checks in a fixed order and stops at the first failure, showing
 * the message in Arabic or English according to LangArEn.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using RalteRex.Properties;
using RalteRex.SharedV;

namespace RalteRex.Forms
{
    public partial class INFrm_Fact : Form
    {
        /// <summary>
        /// Fills column 1 of FlxStkQty with the item's quantity in each store, matching stock
        /// records to grid rows by the store number in column 0. It also stores the raw quantity
        /// for the invoice row's own store in FlxInv column 24. Any exception ends the work
        /// silently, so rows matched before the failure keep their values and later ones stay
        /// blank.
        /// </summary>
        private void BindDataOfStkQty(string ItmNo)
        {
            try
            {
                // Only column 1 from row 1 down is cleared, so the store numbers in column 0 stay
                // in place for the matching below.
                FlxStkQty.Clear(ClearFlags.Content, 1, 1, FlxStkQty.Rows.Count - 1, 1);
                using (var Db = new User_DataDataContext(SharedSV.BranchCS))
                {
                    // ToList runs the query before the using block disposes the context, so
                    // listStkQty can still be read after the connection is closed.
                    listStkQty = Db.T_STKSQTies.Where(t => t.itmNo == ItmNo).ToList();
                }
                // Column 24 is reset first, so an item with no record for the row's store shows
                // zero instead of the previous item's quantity.
                FlxInv.SetData(FlxInv.Row, 24, 0);
                for (var i = 0; i < listStkQty.Count; i++)
                {
                    _StksQty = listStkQty[i];
                    for (var j = 1; j < FlxStkQty.Rows.Count; j++)
                        if (_StksQty.storeNo.Value.ToString().Trim() == FlxStkQty.GetData(j, 0).ToString())
                        {
                            // The shown quantity is divided by column 11 of the current invoice
                            // row, the same column the merge in chekReptItem multiplies the
                            // quantity by. For example, a stock of 120 with 12 in column 11 shows
                            // 10. A column 11 value that does not parse throws here, and the catch
                            // swallows it.
                            FlxStkQty.SetData(j, 1,
                                _StksQty.stkQty / double.Parse(
                                    SharedSV.TString.TEmpty(FlxInv.GetData(FlxInv.Row, 11).ToString())));
                            // Column 6 of the selected invoice row holds the store compared here,
                            // so column 24 receives the undivided stock of that store only.
                            if (_StksQty.storeNo.Value.ToString().Trim() ==
                                FlxInv.GetData(FlxInv.RowSel, 6).ToString())
                                FlxInv.SetData(FlxInv.Row, 24, _StksQty.stkQty);
                        }
                }
            }
            catch
            {
            }
        }

        #region delegate show form

        //------------ check if item is recept in rows ------------------

        private void chekRept()
        {
            // Only warns. In edit mode, or when the selected column is not the item column 1,
            // nothing is checked, and a duplicate that is found is reported without changing any
            // row.
            if (State == FormState.Edit) return;
            if (FlxInv.ColSel != 1) return;
            // Rows with an empty column 1 are skipped, and the selected row is excluded so it
            // cannot match itself. The scan stops at the first duplicate, so the message appears
            // at most once.
            for (var i = 1; i < FlxInv.Rows.Count; i++)
                if (!string.IsNullOrEmpty(FlxInv.GetData(i, 1) + ""))
                    if (i != FlxInv.RowSel &&
                        FlxInv.GetData(i, 1).ToString() == FlxInv.GetData(FlxInv.RowSel, 1).ToString())
                    {
                        MessageBox.Show(LangArEn == 0
                                ? "تنبيه .. لقد قمت بأدخال هذا الصنف مسبقاً في هذه الفاتورة"
                                : "Alert .. You have entered already this product in this bill",
                            SharedSV.ProdectNam);
                        return;
                    }
        }

        /// <summary>
        /// Merges the selected row into another line with the same item (column 1), the same column
        /// 11 value and the same store (column 6), and returns true when such a line exists. It
        /// runs only outside edit mode, only when the selected column is 31, 7 or 8 or Col_1 is
        /// true, and only when system setting flag 17 is on; otherwise it returns false.
        /// </summary>
        private bool chekReptItem(bool Col_1)
        {
            if (State != FormState.Edit &&
                (FlxInv.ColSel == 31 || FlxInv.ColSel == 7 || FlxInv.ColSel == 8 || Col_1) &&
                SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 17))
            {
                var QtySel = 0.0;
                try
                {
                    // A quantity that cannot be parsed counts as zero, so the merge still happens
                    // but adds nothing to the matched line.
                    QtySel = double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(FlxInv.RowSel, 7).ToString()));
                }
                catch
                {
                    QtySel = 0;
                }

                // The first matching line found from row 1 down takes the quantity; any further
                // matches are left alone.
                for (var i = 1; i < FlxInv.Rows.Count; i++)
                    if (!string.IsNullOrEmpty(FlxInv.GetData(i, 1) + "") && i != FlxInv.RowSel &&
                        FlxInv.GetData(i, 1).ToString() == FlxInv.GetData(FlxInv.RowSel, 1).ToString() &&
                        FlxInv.GetData(i, 11).ToString() == FlxInv.GetData(FlxInv.RowSel, 11).ToString() &&
                        FlxInv.GetData(i, 6).ToString() == FlxInv.GetData(FlxInv.RowSel, 6).ToString())
                    {
                        var totalDisc = 0.0;
                        try
                        {
                            // If the matched line's own quantity cannot be parsed, the selected
                            // quantity replaces it instead of being added to it.
                            FlxInv.SetData(i, 7,
                                double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(i, 7).ToString())) + QtySel);
                        }
                        catch
                        {
                            FlxInv.SetData(i, 7, QtySel);
                        }

                        // The discount amount is quantity times price (column 8) times the
                        // percentage in column 9, using the already increased quantity. For
                        // example, 3 plus 2 selected gives 5, and with price 10 and 5 percent the
                        // discount is 5 × 10 × 0.05 = 2.5. It is read before the removal shifts
                        // any rows.
                        totalDisc = double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(i, 7) + "")) *
                                    double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(i, 8) + "")) *
                                    (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(i, 9) + "")) / 100);
                        // When there is no selected data row, the quantity is still added, but the
                        // row is not removed and the line totals are not recalculated, yet the
                        // method returns true.
                        if (FlxInv.RowSel > 0)
                        {
                            // The removal is done before the line values and invoice totals are
                            // recalculated, so GetInvTot never counts the merged quantity twice.
                            // Removing a row above the matched line moves that line up by one.
                            if (i > FlxInv.Row)
                                i--;
                            FlxInv.RemoveItem(FlxInv.Row);
                            // Column 12 becomes quantity times column 11, for example 5 × 12 = 60.
                            FlxInv.SetData(i, 12,
                                double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(i, 7) + "")) *
                                double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(i, 11) + "")));
                            // Column 31 holds the discounted line value, which is 5 × 10 − 2.5 =
                            // 47.5 in the example above.
                            FlxInv.SetData(i, 31,
                                double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(i, 7) + "")) *
                                double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(i, 8) + "")) - totalDisc);
                            GetInvTot();
                            FlxInv.Row = FlxInv.RowSel;
                            FlxInv.Col = 0;
                        }

                        return true;
                    }
            }

            return false;
        }

        #endregion

        #region item price of item

        /// <summary>
        /// Overwrites the current row's price (column 8) with the item cost chosen in CmbInvPrice:
        /// index 1 uses LastCost, 2 AvrageCost, 3 StartCost and 4 FirstCost. Index 0, any other
        /// index, or a zero cost leaves the existing price unchanged.
        /// </summary>
        private void BindDataofItemPrice()
        {
            // The cost is multiplied by Pack and divided by RateValue, so a cost of 40 with Pack 6
            // and RateValue 3.75 gives 64.
            if (CmbInvPrice.SelectedIndex == 1 && _Items.LastCost.Value != 0)
                FlxInv.SetData(FlxInv.Row, 8, _Items.LastCost.Value * Pack / RateValue);
            else if (CmbInvPrice.SelectedIndex == 2 && _Items.AvrageCost.Value != 0)
                FlxInv.SetData(FlxInv.Row, 8, _Items.AvrageCost.Value * Pack / RateValue);
            else if (CmbInvPrice.SelectedIndex == 3 && _Items.StartCost.Value != 0)
                FlxInv.SetData(FlxInv.Row, 8, _Items.StartCost.Value * Pack / RateValue);
            else if (CmbInvPrice.SelectedIndex == 4 && _Items.FirstCost.Value != 0)
                FlxInv.SetData(FlxInv.Row, 8, _Items.FirstCost.Value * Pack / RateValue);
        }

        #endregion

        #region Validite Data

        /// <summary>
        /// The checks run in a fixed order, and the first failure shows its message and returns
        /// false, so the user sees one problem per save attempt. True means every check passed.
        /// </summary>
        private bool ValidData()
        {
            if (textBox_ID.Text == "0" || textBox_ID.Text == "")
            {
                MessageBox.Show(LangArEn == 0
                        ? "لا يمكن الحفظ بدون رقم الفاتورة - السند"
                        : "Can not save without the invoice number",
                    SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                textBox_ID.Focus();
                return false;
            }

            // A net amount of zero is refused unless the user's permission flag 9 allows it.
            if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) &&
                (txtDueAmountLoc.Value == 0 || txtDueAmountLoc.Value == 0))
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero",
                    SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            if (txtTotalQ.Value == 0 || txtTotalQ.Value == 0 || txtTotalQ.Value == 0)
            {
                MessageBox.Show(LangArEn == 0
                        ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة"
                        : "We must not be empty value .. Please make sure there are items in the bill.",
                    SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // When system flag 7 requires a delegate, index 0 of CmbLegate counts as none chosen.
            if (SharedSV.TString.ChkStatShow(_SysSetting.Seting, 7) && CmbLegate.SelectedIndex == 0)
            {
                MessageBox.Show(
                    LangArEn == 0 ? "يجب تحديد  المندوب  قبل إتمام عملية الحفظ" : "You must specify the delegate before the completion of the process of Save",
                    SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                CmbLegate.Focus();
                return false;
            }

            // In edit mode the number is looked up among invoices of the same type. A header found
            // with a number or a positive ID that differs from this invoice's ID means another
            // invoice already uses the number.
            if (State == FormState.Edit)
            {
                var _rTblINVHed = db.StockInvHead(SharedSV.InvTyp, textBox_ID.Text);
                if ((!string.IsNullOrEmpty(_rTblINVHed.InvNo) || _rTblINVHed.InvHed_ID > 0) &&
                    _rTblINVHed.InvHed_ID != data_this.InvHed_ID)
                {
                    MessageBox.Show(
                        LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it",
                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    textBox_ID.Focus();
                    return false;
                }
            }

            // Rows with an empty item column are treated as blank lines and skipped. Every other
            // row needs columns 1 to 6 filled and a nonzero quantity, and the failing cell
            // receives the focus.
            for (var i = 1; i < FlxInv.Rows.Count; i++)
            {
                if (FlxInv.GetData(i, 1) + "" == "") continue;
                for (var j = 1; j < 7; j++)
                    if (FlxInv.GetData(i, j) + "" == "")
                    {
                        MessageBox.Show(LangArEn == 0
                                ? "لا يمكن إتمام العملية .. تأكد من تعبئة جميع البيانات المطلوبة"
                                : "We must not be empty value .. Please make sure there are items in the bill.",
                            SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        FlxInv.Row = i;
                        FlxInv.Col = j;
                        FlxInv.Focus();
                        return false;
                    }

                // The quantity is compared as text after TEmpty, so it fails only when it reads
                // exactly "0".
                if (SharedSV.TString.TEmpty(FlxInv.GetData(i, 7) + "") == "0")
                {
                    MessageBox.Show(LangArEn == 0
                            ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة"
                            : "We must not be empty value .. Please make sure there are items in the bill.",
                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    FlxInv.Row = i;
                    FlxInv.Col = 7;
                    FlxInv.Focus();
                    return false;
                }

                // The expiry date (column 27) and the make number (column 35) are checked only
                // when the expiry column is shown. A valid date without a make number needs user
                // flag 7, and a make number without a valid date needs flag 8.
                if (FlxInv.Cols[27].Visible)
                {
                    if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) &&
                        SharedSV.CheckDate(FlxInv.GetData(i, 27) + "") && FlxInv.GetData(i, 35) + "" == "")
                    {
                        MessageBox.Show(LangArEn == 0
                                ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم"
                                : "Can not save the expiration date without Make No .. please see User Permissions",
                            SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        FlxInv.Row = i;
                        FlxInv.Col = 35;
                        FlxInv.Focus();
                        return false;
                    }

                    if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) &&
                        !SharedSV.CheckDate(FlxInv.GetData(i, 27) + "") && FlxInv.GetData(i, 35) + "" != "")
                    {
                        MessageBox.Show(LangArEn == 0
                                ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم"
                                : "Can not save the Make No without expiration date .. please see User Permissions",
                            SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        FlxInv.Row = i;
                        FlxInv.Col = 27;
                        FlxInv.Focus();
                        return false;
                    }
                }
            }

            // When the second character of the invoice settings string is "1" and SSSTyp is
            // nonzero, an invoice with a positive net amount must have both credit and debit
            // accounts. Tab 1 of the info panel is opened so those fields can be filled.
            if (_InvSetting.InvSetting.Substring(1, 1) == "1" && SharedSV.SSSTyp != 0)
            {
                if (txtDueAmountLoc.Value > 0 && string.IsNullOrEmpty(txtCredit1.Text))
                {
                    MessageBox.Show(LangArEn == 0
                            ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد .. راجع تهيئة النظام "
                            : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration",
                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }

                if (txtDueAmountLoc.Value > 0 && string.IsNullOrEmpty(txtDebit1.Text))
                {
                    MessageBox.Show(LangArEn == 0
                            ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد .. راجع تهيئة النظام "
                            : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration",
                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    superTabControl_Info.SelectedTabIndex = 1;
                    return false;
                }
            }

            // Invalid dates are replaced with the current Gregorian and Hijri dates, so the fiscal
            // year test below uses today's date when the entered date was not valid.
            if (!SharedSV.CheckDate(txtGDate.Text)) txtGDate.Text = n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd");
            if (!SharedSV.CheckDate(txtHDate.Text)) txtHDate.Text = n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd");
            try
            {
                // The fiscal range is enforced only when both AccCusDes and AccSupDes hold valid
                // dates, and the invoice date must then lie between AccSupDes and AccCusDes
                // inclusive. If either one is not a valid date, validation falls through to true.
                if (SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) &&
                    SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()))
                {
                    if (Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) <=
                        Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes) &&
                        Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")) >=
                        Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes))
                        return true;
                    MessageBox.Show(LangArEn == 0
                            ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية "
                            : "We can not complete the operation .. have you skip the fiscal year specified for the system",
                        SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            catch
            {
                // Any exception while converting the dates is reported as the same fiscal year
                // message and blocks the save.
                MessageBox.Show(LangArEn == 0
                        ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية "
                        : "We can not complete the operation .. have you skip the fiscal year specified for the system",
                    SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }


            return true;
        }

        #endregion
    }
}
