/*
 * Event handlers for a sales-return form. The points discount comes from a customer-points dialog,
 * and its local value is rescaled by RateValue before GetInvTot recomputes totals. The checked
 * rows of the main grid can be printed in one pass, and an invoice can be opened by a typed or
 * scanned number. A printer dialog feeds the invoice settings. Handlers for the FlxInv grid record
 * edited cell values in shared fields such as pricel, ta, tot, without, edit and beforeeditprice.
 * Most handlers check State, and several call Button_Edit_Click before changing fields.
 */
using Microsoft.VisualBasic;
using RalteRex;
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    public partial class INFrm_SalesReturn : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs only when a customer number is entered and the points switch is on.
        /// Button_Edit_Click runs first, so the State tests on the next line see whatever that
        /// handler sets. The dialog gets the invoice header ID only in Edit state, and 0 otherwise.
        /// </summary>
        private void button_SrchCustPoints_Click(object sender, EventArgs e)
        {
            try
            {
               
                if (!string.IsNullOrEmpty(this.txtCustNo.Text) && this.switchButton_PointActiv.Value)
                {
                    this.Button_Edit_Click(sender, e);
                    CFrm_CustomerPointData frmMembers = new CFrm_CustomerPointData(false, this.State == SharedV.FormState.Edit, this.State == SharedV.FormState.Edit ? this.data_this.InvHed_ID : 0, this.txtDiscoundPoints.Value);
                    frmMembers.Tag = LangArEn;
                    frmMembers.txtCustNo.Text = this.txtCustNo.Text;
                    frmMembers.txtCustName.Text = this.txtCustName.Text;
                    // The current points discount is added back so the dialog sees the amount
                    // before points: a due of 90 with 10 in points is passed as 100.
                    frmMembers.txtDueAmountLoc.Value = this.txtDueAmountLoc.Value + this.txtDiscoundPoints.Value;
                    frmMembers.txtDiscoundPointsValue.Value = this.txtDiscoundPoints.Value;
                    
                    frmMembers.TopMost = true;

                    
                    frmMembers.ShowDialog();
                    
                    // The names cross here: the dialog's points value goes into txtDiscoundPoints,
                    // and its point count goes into txtPointCount.
                    if (frmMembers.IsDone)
                    {
                        this.txtDiscoundPoints.Value = frmMembers.txtDiscoundPointsValue.Value;
                        this.txtPointCount.Value = frmMembers.txtDiscoundPoints.Value;
                    }
                    
                }

            }
            catch (Exception eeee)
            {
                SharedV.SharedSV.DebLog.writeLog("button_SrchCustPoints_Click:" , eeee,true);
                // On any failure both fields go back to zero, so no half-applied discount stays on
                // the invoice.
                this.txtDiscoundPoints.Value = 0;
                this.txtPointCount.Value = 0;
                MessageBox.Show(eeee.Message);
            }
        }

        private void txtDiscoundPoints_ButtonClearClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                this.Button_Edit_Click(sender, e);
                // The value-changed handler runs before the count is reset, so the local amount
                // and totals are recomputed from the current points value.
                this.txtDiscoundPoints_ValueChanged(sender, e); this.txtPointCount.Value = 0;
            }
            catch (Exception eeee)
            {
                SharedV.SharedSV.DebLog.writeLog("txtDiscoundPoints_ButtonClearClick:", eeee, true);
                MessageBox.Show(eeee.Message);
            }
        }

        private void txtDiscoundPoints_ValueChanged(object sender, EventArgs e)
        {
            // While State is None the handler returns at once, so neither the local value nor the
            // totals are touched.
            if (State == SharedV.FormState.None)
            {
                return;
            }
            else
            {
                // The local value is points times rate, for example 10 × 0.5 = 5, and GetInvTot
                // then recomputes the totals from it.
                this.txtDiscoundPointsLoc.Value = this.txtDiscoundPoints.Value * RateValue;
                GetInvTot();
            }
        }

        private void Button_PrintTableMulti_Click(object sender, EventArgs e)
        {
            // Works only while browsing (State None) and with an invoice shown.
            if (this.State != SharedV.FormState.None || string.IsNullOrEmpty(this.textBox_ID.Text)) { return; }
            try
            {

                // The loop runs pkeys.Count times but reads grid rows by the same index. Each
                // checked row loads its header from the value in column 0 and prints it with
                // ifMultiPrint set.
                for (int i = 0; i < pkeys.Count; i++)
                {
                    try
                    {
                        var r = this.DGV_Main.PrimaryGrid.Rows[i] as DevComponents.DotNetBar.SuperGrid.GridRow;
                        if (r.Checked)
                        {
                            ifMultiPrint = true;
                            data_this = new DbClasses.linqC.T_INVHED();
                            this.data_this = this.db.StockInvHead(SharedV.SharedSV.InvTyp, this.DGV_Main.PrimaryGrid.GetCell(r.Index, 0).Value.ToString());
                            this.buttonItem_Print_Click(sender, e);
                            ifMultiPrint = false;
                        }
                    }
                    catch { ifMultiPrint = false; }
                }
            }
            catch { ifMultiPrint = false; }
            // data_this was replaced by each printed invoice, so textBox_ID_TextChanged is run
            // again to bring the form back in line with textBox_ID.
            this.textBox_ID_TextChanged(sender, e);
            }

        private void button_SrchInvNoBarcod_Click(object sender, EventArgs e)
        {
            string vNewNo = GetInputSpace.GetINputDaialug.mostrar(LangArEn == 0 ? "أدخل رقم الفاتورة او قم بقرائته هنا : " : "Insert Invoice No : ", LangArEn == 0 ? "قراءة رقم الفاتورة" : "Invoice No Reading");
            if (string.IsNullOrEmpty(vNewNo)) { return; }

            int number = 0;
            try
            {
                // Any text that does not parse, such as "12a", becomes 0 and is rejected below
                // along with negative numbers.
                number = int.Parse(vNewNo);
            }
            catch { number = 0; }
            if (number <= 0)
            {
                MessageBox.Show(LangArEn == 0 ? " يجب ان يكون رقم الفاتورة رقمي فقط" : "Numbers must be used only to Reading the Invoice number", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.textBox_ID.Focus();
                return;
            }
            try
            {

                // The query matches the entered text, not the parsed number, so "007" passes the
                // number check but only finds an invoice stored as "007". Deleted invoices (IfDel
                // not 0) and other invoice types are left out.
                var invoices = ((from t in db.T_INVHEDs where t.InvNo == vNewNo && t.InvTyp == SharedV.SharedSV.InvTyp && t.IfDel == 0 select t)).ToList();
                if (invoices.Count <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة غير موجود في النظام" : "The invoice number does not exist in the system", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.textBox_ID.Focus();
                    return;
                }
                else
                {
                    // Only a match found this way is copied into textBox_ID; every failure path
                    // returns focus to that box instead.
                    this.textBox_ID.Text = vNewNo;
                }
             
            }
            catch (Exception eee)
            {
                SharedV.SharedSV.DebLog.writeLog("button_SrchInvNoBarcod_Click:",eee,true);
                MessageBox.Show(eee.Message);
            }
        }

        private void switchButton_Lock_VisibleChanged(object sender, EventArgs e)
        {
            // The number-lookup button is shown exactly when the lock switch is shown.
            this.button_SrchInvNoBarcod.Visible = this.switchButton_Lock.Visible;
        }
        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void label10_Click(object sender, EventArgs e)
        {

        }

        private void label13_Click(object sender, EventArgs e)
        {

        }

        private void label15_Click(object sender, EventArgs e)
        {

        }

        private void CmbCostC_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void txtAddress_TextChanged(object sender, EventArgs e)
        {

        }

        private void text_Mobile_TextChanged(object sender, EventArgs e)
        {

        }

        private void ribbonBar1_ItemClick(object sender, EventArgs e)
        {

        }

        private void printersettings_Click(object sender, EventArgs e)
        {
            DroBoxSync.Frm_PrinterShow printerForm = new DroBoxSync.Frm_PrinterShow(SharedV.SharedSV.InvTyp);
            printerForm.TopMost = true;
            printerForm.ShowDialog();
            // Reads the invoice settings that the dialog saved, then copies its printer choice into them.
            db.Refresh(RefreshMode.OverwriteCurrentValues, this._InvSetting);
            // PLSetting is read from the dialog class itself after the modal dialog has closed.
            this._InvSetting.InvpRINTERInfo.nTyp = DroBoxSync.Frm_PrinterShow.PLSetting;
        }

        private void FlxInv_AfterDeleteRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {

        }

        private void FlxInv_CellChecked(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
        }
        
        private void FlxInv_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {
                // Column 8 always updates pricel and column 31 always updates ta, whether or not
                // edit is set.
                if (e.Col == 8)
                {
                    pricel = double.Parse(System.Convert.ToString(((C1.Win.C1FlexGrid.C1FlexGridBase)FlxInv).GetData(e.Row, e.Col)));
                }

                #region
                if (e.Col == 31) ta = double.Parse(System.Convert.ToString(((C1.Win.C1FlexGrid.C1FlexGridBase)FlxInv).GetData(e.Row, e.Col)));
                if (edit)
                {
                    if (e.Col == 8)
                    {

                        pricel = double.Parse(System.Convert.ToString(((C1.Win.C1FlexGrid.C1FlexGridBase)FlxInv).GetData(e.Row, e.Col)));
                        // A column-8 change during an edit copies the price into without, ends the
                        // edit and raises newprice. The checks below still run in this same call.
                        without =pricel;
                        edit = false;
                        newprice = true;
                    }
                    if (e.Col == 31)
                    {
                        ta = double.Parse(System.Convert.ToString(((C1.Win.C1FlexGrid.C1FlexGridBase)FlxInv).GetData(e.Row, e.Col)));
                        t1 = ta;
                    }
                    else
                        t1 = 0;
                    if (e.Col == 38)
                    {
                        tot = double.Parse(System.Convert.ToString(((C1.Win.C1FlexGrid.C1FlexGridBase)FlxInv).GetData(e.Row, e.Col)));
                    }
                    else tot = 0;

                }
                #endregion


                // Cells in columns 7, 8, 31 and 38 below the header row are rounded in place. The
                // places come from DecimalNo when setting 49 is on, and otherwise 3 (12.34567
                // becomes 12.346). Parse errors are swallowed.
                try { if (e.Row > 0&& (e.Col == 38 || e.Col == 8 || e.Col == 7||e.Col == 31)) FlxInv.SetData(e.Row, e.Col, Math.Round(double.Parse(System.Convert.ToString(((C1.Win.C1FlexGrid.C1FlexGridBase)FlxInv).GetData(e.Row, e.Col))), SharedV.SharedSV.TString.ChkStatShow(SharedV.SharedSV.Settings_Sys.Seting, 49) ? SharedV.SharedSV.DecimalNo : 3)); } catch { }


            }
            catch
            {
            }

        }

        private void FlxInv_LeaveEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            
            // kk is reset each time a cell edit ends, whatever the column.
            kk = 0;
            if (edit)
            {
                if (e.Col == 8 || e.Col == 38)
                {
                    // beforeeditprice picks which column to re-read: 1 copies column 8 into fs and
                    // without, and 2 copies column 38 into enteredtotal. Both then reset it to 0,
                    // so each setting is used once.
                    if (beforeeditprice == 1)
                    {
                        
                        fs =double.Parse(  SharedV.SharedSV.TString.TEmpty(FlxInv.GetData(e.Row, 8) + ""));
                        without = fs;
                        beforeeditprice = 0;

                    }
                    else if (beforeeditprice ==2)
                    {
                        enteredtotal = double.Parse(SharedV.SharedSV.TString.TEmpty(FlxInv.GetData(e.Row, 38) + ""));
                        beforeeditprice = 0;
                    }

                }
            }

        }

    }
}
