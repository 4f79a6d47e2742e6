/*
 * Handlers of the sale-point form that clear one of five held orders, look up an invoice by a
 * typed or scanned number, and set price state when an edit starts in the FlxInv grid. Each delete
 * handler puts a new empty T_INVHED in its order's header field, blanks the text and tag pairs
 * that ORDER_ACC holds for that order, and empties that order's grid. Every handler logs any
 * exception under its own name and then shows the message. The invoice search checks that the
 * number is a positive integer before it queries db, and writes the number into textBox_ID only
 * when a matching row exists. FlxInv_StartEdit sets kk, beforeeditprice and enteredtotal, and for
 * column 7 stores a tax-inclusive price through the without property.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
namespace RalteRex.Forms
{
    public partial class INFrm_SalePoint
    {
        #region  زر حذف طلب1
        /// <summary>
        /// Clears held order 1. Pairs 1, 2, 3, 5 and 6 are blanked on both the _D and _C sides,
        /// while pair 7 is blanked only on the _C side.
        /// </summary>
        private void buttonItem_Order1_Del_Click(object sender, EventArgs e)
        {
            // An exception partway through leaves the earlier steps done, so the order can end up
            // only partly cleared.
            try
            {
                // This assigns a new object rather than resetting the old one, so any other
                // reference to the previous header still sees its old values.
                data_this_ORDER1 = new RalteRex.DbClasses.linqC.T_INVHED();
                ORDER_ACC["ORDER_1"].ATxt1_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATag1_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt1_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag1_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt2_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATag2_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt2_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag2_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt3_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATag3_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt3_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag3_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt5_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATag5_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt5_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag5_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt6_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATag6_D = string.Empty;
                ORDER_ACC["ORDER_1"].ATxt6_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag6_C = string.Empty;

                ORDER_ACC["ORDER_1"].ATxt7_C = string.Empty;
                ORDER_ACC["ORDER_1"].ATag7_C = string.Empty;
                // C1FlexGrid counts fixed rows in Rows.Count, so setting it to 0 leaves the grid
                // with no rows at all.
                GraidORDER1.Rows.Count = 0;

            }
            catch (Exception x1)
            {
                // The handler name is the log prefix, which shows which of the five delete buttons
                // failed.
                RalteRex.SharedV.SharedSV.DebLog.writeLog("buttonItem_Order1_Del_Click:", x1, true);
                MessageBox.Show(x1.Message);
            }
        }
        #endregion

        #region  زر حذف طلب 2
        /// <summary>
        /// Same steps as order 1, applied to the "ORDER_2" entry, data_this_ORDER2 and GraidORDER2.
        /// </summary>
        private void buttonItem_Order2_Del_Click(object sender, EventArgs e)
        {
            try
            {
                data_this_ORDER2 = new RalteRex.DbClasses.linqC.T_INVHED();

                ORDER_ACC["ORDER_2"].ATxt1_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATag1_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt1_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag1_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt2_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATag2_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt2_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag2_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt3_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATag3_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt3_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag3_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt5_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATag5_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt5_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag5_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt6_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATag6_D = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt6_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag6_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATxt7_C = string.Empty;
                ORDER_ACC["ORDER_2"].ATag7_C = string.Empty;
                GraidORDER2.Rows.Count = 0;
            }
            catch (Exception x1)
            {
                RalteRex.SharedV.SharedSV.DebLog.writeLog("buttonItem_Order2_Del_Click:", x1, true);
                MessageBox.Show(x1.Message);
            }
        }
        #endregion

        #region  زر حذف طلب 3
        /// <summary>
        /// Same steps as order 1, applied to the "ORDER_3" entry, data_this_ORDER3 and GraidORDER3.
        /// </summary>
        private void buttonItem_Order3_Del_Click(object sender, EventArgs e)
        {
            try
            {
                data_this_ORDER3 = new RalteRex.DbClasses.linqC.T_INVHED();
                ORDER_ACC["ORDER_3"].ATxt1_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATag1_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt1_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag1_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt2_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATag2_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt2_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag2_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt3_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATag3_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt3_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag3_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt5_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATag5_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt5_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag5_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt6_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATag6_D = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt6_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag6_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATxt7_C = string.Empty;
                ORDER_ACC["ORDER_3"].ATag7_C = string.Empty;
                GraidORDER3.Rows.Count = 0;
            }
            catch (Exception x1)
            {
                RalteRex.SharedV.SharedSV.DebLog.writeLog("buttonItem_Order3_Del_Click:", x1, true);
                MessageBox.Show(x1.Message);
            }
        }
        #endregion

        #region  زر حذف طلب 4
        /// <summary>
        /// Same steps as order 1, applied to the "ORDER_4" entry, data_this_ORDER4 and GraidORDER4.
        /// </summary>
        private void buttonItem_Order4_Del_Click(object sender, EventArgs e)
        {
            try
            {
                data_this_ORDER4 = new RalteRex.DbClasses.linqC.T_INVHED();
                ORDER_ACC["ORDER_4"].ATxt1_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATag1_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt1_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag1_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt2_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATag2_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt2_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag2_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt3_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATag3_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt3_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag3_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt5_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATag5_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt5_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag5_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt6_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATag6_D = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt6_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag6_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATxt7_C = string.Empty;
                ORDER_ACC["ORDER_4"].ATag7_C = string.Empty;
                GraidORDER4.Rows.Count = 0;
            }
            catch (Exception x1)
            {
                RalteRex.SharedV.SharedSV.DebLog.writeLog("buttonItem_Order4_Del_Click:", x1, true);
                MessageBox.Show(x1.Message);
            }
        }
        #endregion

        #region  زر حذف طلب 5
        /// <summary>
        /// Same steps as order 1, applied to the "ORDER_5" entry, data_this_ORDER5 and GraidORDER5.
        /// </summary>
        private void buttonItem_Order5_Del_Click(object sender, EventArgs e)
        {
            try
            {
                data_this_ORDER5 = new RalteRex.DbClasses.linqC.T_INVHED();
                ORDER_ACC["ORDER_5"].ATxt1_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATag1_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt1_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag1_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt2_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATag2_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt2_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag2_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt3_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATag3_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt3_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag3_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt5_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATag5_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt5_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag5_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt6_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATag6_D = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt6_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag6_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATxt7_C = string.Empty;
                ORDER_ACC["ORDER_5"].ATag7_C = string.Empty;
                GraidORDER5.Rows.Count = 0;
            }
            catch (Exception x1)
            {
                RalteRex.SharedV.SharedSV.DebLog.writeLog("buttonItem_Order5_Del_Click:", x1, true);
                MessageBox.Show(x1.Message);
            }
        }
        #endregion

        #region  زر البحت رقم الفاتورة
        // زر البحت رقم الفاتورة
        private void button_SrchInvNoBarcod_Click(object sender, EventArgs e)
        {
            // LangArEn equal to 0 selects the Arabic prompt and title, and any other value selects
            // English. An empty or null reply ends the handler without a message.
            string vNewNo = GetInputSpace.GetINputDaialug.mostrar(INFrm_SalePoint.LangArEn == 0 ? "أدخل رقم الفاتورة او قم بقرائته هنا : " : "Insert Invoice No : ", INFrm_SalePoint.LangArEn == 0 ? "قراءة رقم الفاتورة" : "Invoice No Reading");
            if (string.IsNullOrEmpty(vNewNo))
            {
                return;
            }
            // int.Parse throws on letters, spaces or values outside the int range. Examples: "12a"
            // and "3000000000" both become 0, "-5" stays -5, and all three take the error branch
            // below.
            int vNewNumber = 0;
            try
            {
                vNewNumber = int.Parse(vNewNo);
            }
            catch
            {
                vNewNumber = 0;
            }
            // Zero and negative numbers are rejected the same way as input that is not a number.
            // Focus returns to textBox_ID so the user can try again.
            if (vNewNumber <= 0)
            {
                MessageBox.Show(INFrm_SalePoint.LangArEn == 0 ? " يجب ان يكون رقم الفاتورة رقمي فقط" : "Numbers must be used only to Reading the Invoice number", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBox_ID.Focus();
            }
            else
            {
                try
                {
                    // The match uses the raw string vNewNo, not the parsed number. So "007" passes
                    // the numeric check but is found only if InvNo is stored as "007". Rows must
                    // also have the current InvTyp, IfDel 0 and PaymentOrderTyp 0, and must belong
                    // to the logged-in salesman.
                    var invoices = db.T_INVHEDs
                        .Where(t => t.InvNo == vNewNo)
                        .Where(t => t.InvTyp == RalteRex.SharedV.SharedSV.InvTyp)
                        .Where(t => t.IfDel == 0)
                        .Where(t => t.SalsManNo == RalteRex.SharedV.SharedSV.UserNo)
                        .Where(t => t.PaymentOrderTyp == 0)
                        .ToList();

                    if (invoices.Count <= 0)
                    {
                        MessageBox.Show(INFrm_SalePoint.LangArEn == 0 ? " رقم الفاتورة غير موجود في النظام" : "The invoice number does not exist in the system", RalteRex.SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        textBox_ID.Focus();
                    }
                    else
                    {
                        // Writing the number into textBox_ID is this handler's only effect on
                        // success; the invoice rows are not loaded here.
                        textBox_ID.Text = vNewNo;
                    }
                }
                catch (Exception x1)
                {
                    // A failing query is logged and shown, and textBox_ID is left unchanged.
                    RalteRex.SharedV.SharedSV.DebLog.writeLog("button_SrchInvNoBarcod_Click:", x1, true);
                    MessageBox.Show(x1.Message);
                }
            }
        }

        #endregion

        /// <summary>
        /// Holds the price worked out when an edit starts in column 7. Setting exactly 1000 also
        /// sets fa to true, and no value sets it back to false. For example, 1000 followed by 115
        /// leaves _without at 115 and fa still true.
        /// </summary>
        public double without
        {
            get
            {

                return _without;

            }
            set
            {
                if (value == 1000) { fa = true; }

                _without = value;
            }


        }
        /// <summary>
        /// Returns its argument unchanged, so getround(12.345) is 12.345.
        /// </summary>
        double getround(double value)
        {
            return value;
        }
        /// <summary>
        /// Runs when a cell edit begins in FlxInv. kk is set to 1 on every call, and columns 7 and
        /// 8 both set beforeeditprice to 1.
        /// </summary>
        private void FlxInv_StartEdit(object sender, RowColEventArgs e)
        {

            kk = 1;

            if (e.Col == 8)
                beforeeditprice = 1;
            // Only column 7 also computes the tax-inclusive value, from the price in column 8 and
            // the rate in column 31 of the same row.
            if (e.Col == 7)
            {
                beforeeditprice = 1;
                // Worked example: a price of 100 in column 8 and a rate of 15 in column 31 give
                // 100 + 100 * 15 / 100 = 115, rounded to SharedSV.DecimalNo places. An empty cell,
                // or one holding null, counts as 0.
                double.TryParse(Convert.ToString(FlxInv.GetData(e.Row, 8)), out double price);
                double.TryParse(Convert.ToString(FlxInv.GetData(e.Row, 31)), out double rate);
                // Math.Round without a mode rounds halves to even. With DecimalNo 0, price 100 and
                // rate 0.5 give 100.5, which becomes 100, not 101. Price 800 and rate 25 give
                // exactly 1000, which also sets fa.
                without = Math.Round(price + (price * (rate / 100)), SharedV.SharedSV.DecimalNo);
            }
            // For column 38, enteredtotal keeps its value only while edit is true, in which case
            // beforeeditprice becomes 2. If edit is false, enteredtotal is reset to 0.
            if (e.Col == 38)
            {
                if (edit) beforeeditprice = 2; else enteredtotal = 0;
            }
            else
            {
                // Every column other than 38, including 7 and 8, resets enteredtotal to 0 when an
                // edit starts.
                enteredtotal = 0;
            }
        }

    }
}
