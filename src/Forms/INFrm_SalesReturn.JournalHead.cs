/*
 * Builds the journal header for this sales return by filling the form's shared _GdHead object from
 * the form controls and the session values, then returning that same object. One net total feeds
 * gdTot and both amount-in-words fields, so they agree. getdata reads a number from the invoice
 * grid.
 */
using System;

namespace RalteRex.Forms
{
    public partial class INFrm_SalesReturn
    {
        private RalteRex.DbClasses.linqC.T_GDHEAD GetDataGd()
        {
            decimal T_FTot;
            T_FTot = 0;
            // When checked, tax is taken off the total: "1150" less "150" gives 1000. The "0"
            // prefix makes an empty textbox parse as 0.
            if (checkBox_CostGaidTax.Checked == true)
            {
                T_FTot = decimal.Parse("0" + txtTotalAmLoc.Text) - Convert.ToDecimal("0" + txtTotTax.Text);
            }
            else
            {
                T_FTot = decimal.Parse("0" + txtTotalAmLoc.Text);
            }
            _GdHead.gdHDate = txtHDate.Text;
            _GdHead.gdGDate = txtGDate.Text;
            _GdHead.gdNo = textBox_ID.Text;
            _GdHead.ArbTaf = ScriptNumber1.ScriptNum(T_FTot);
            _GdHead.BName = _GdHead.BName;
            _GdHead.ChekNo = _GdHead.ChekNo;
            _GdHead.CurTyp = int.Parse(CmbCurr.SelectedValue.ToString());
            _GdHead.EngTaf = ScriptNumber1.TafEng(T_FTot);
            _GdHead.gdCstNo = int.Parse(CmbCostC.SelectedValue.ToString());
            _GdHead.gdID = 0;
            _GdHead.gdLok = false;
            _GdHead.gdMem = txtRemark.Text;
            // Index 0 counts as no selection and stores null instead of an ID.
            if (CmbLegate.SelectedIndex > 0)
            {
                _GdHead.gdMnd = int.Parse(CmbLegate.SelectedValue.ToString());
            }
            else
                _GdHead.gdMnd = null;
            // Keeps any receipt ID already set and uses 0 only when none is set.
            _GdHead.gdRcptID = _GdHead.gdRcptID ?? 0;
            _GdHead.gdTot = Convert.ToDouble(T_FTot);
            _GdHead.gdTp = _GdHead.gdTp ?? 0;
            _GdHead.gdTyp = SharedV.SharedSV.InvTyp;
            _GdHead.AdminLock = switchButton_Lock.Value;
            _GdHead.RefNo = Convert.ToString(txtRef.Text);
            _GdHead.DATE_MODIFIED = DateTime.Now;
            _GdHead.salMonth = string.Empty;
            _GdHead.gdUser = SharedV.SharedSV.UserNumber;
            _GdHead.gdUserNam = SharedV.SharedSV.UserNameA;
            _GdHead.CompanyID = 1;

            return _GdHead;
        }
        /// <summary>
        /// Returns column 8 of row r as a double, whatever c and f are. It returns null for row 0
        /// or an empty cell.
        /// </summary>
        private object getdata(int r, int c, int f)
        {
            if (r > 0 && FlxInv.GetData(r, 8) != null)
            {
                double VP;
                VP = 0;
                VP = double.Parse(FlxInv.GetData(r, 8).ToString());
                return VP;
            }
            return null;
        }
    }
}
