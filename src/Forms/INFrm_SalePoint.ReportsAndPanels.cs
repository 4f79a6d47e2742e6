/*
 * Event handlers for the sale point form. Three of them check a user permission through
 * ChkStatShow, using a permission string and an index, before opening a modal dialog. On failure
 * they show a refusal message, in Arabic when LangArEn is 0 and otherwise in English, and return.
 * The other two handlers move the splitter's docking side and set which order menu items are
 * enabled.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
namespace RalteRex.Forms
{
    public partial class INFrm_SalePoint : System.Windows.Forms.Form
    {
        #region قائمة الريبورت
        private void buttonItem_RepItemMovement_Click(object sender, EventArgs e)
        {
            // حركة صنف
            if (switchButtonItem_IsReturn.IsOn)
            {
                if (!SharedV.SharedSV.TString.ChkStatShow(permission.StkRep, 9))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن اتمام هذه العملية .. الرجاء مراجعة صلاحيات المستخدمين !" : "Can not complete this process .. please see the powers of the users!", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                SharedV.SharedSV.InvType = 3;
            }
            else
            {
                if (!SharedV.SharedSV.TString.ChkStatShow(permission.StkRep, 8))
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن اتمام هذه العملية .. الرجاء مراجعة صلاحيات المستخدمين !" : "Can not complete this process .. please see the powers of the users!", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                SharedV.SharedSV.InvType = 1;
            }
            // The shared flag and InvType are set before the report form is created, so they are
            // already in place when it is constructed.
            SharedV.SharedSV.RepSalesPOS = true;
            RFrm_ItemsTransf frm = new RFrm_ItemsTransf();
            // Tag passes the language flag on to the opened form.
            frm.Tag = LangArEn;
            frm.StartPosition = FormStartPosition.CenterScreen;
            Utilites.addBars(frm);
            frm.ShowDialog();
            // ShowDialog blocks, so this line runs only after the report closes. It sets InvTyp
            // back to this form's P_InvTyp.
            SharedV.SharedSV.InvTyp = P_InvTyp;
        }
        #endregion
        #region الدفعات
        private void bubbleButton_RelayInvPoint_Click(object sender, EventArgs e)
        {
            // Opening the relay invoice form requires index 33 of SetStr.
            if (!SharedV.SharedSV.TString.ChkStatShow(permission.SetStr, 33))
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن اتمام هذه العملية .. الرجاء مراجعة صلاحيات المستخدمين !" : "Can not complete this process .. please see the powers of the users!", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            ACCFrm_RelayInv frm = new ACCFrm_RelayInv();
            frm.Tag = LangArEn;
            frm.TopMost = true;
            frm.ShowDialog();
        }
        #endregion
        #region إضافة عميل جديد
        private void button_SrchCustADD_Click(object sender, EventArgs e)
        {
            // Adding a customer requires index 33 of FilStr. This refusal message uses only the
            // product name as the caption and sets no buttons or icon.
            if (!SharedV.SharedSV.TString.ChkStatShow(permission.FilStr, 33))
            {
                MessageBox.Show(LangArEn == 0 ? "لايمكنك إضافة عميل جديد .. راجع صلاحيات المستخدمين" : "You can not add a new customer ... Check the Users Authorizations", SharedV.SharedSV.ProdectNam);
                return;
            }
            CFrm_Customer frm = new CFrm_Customer();
            frm.Tag = LangArEn;
            frm.TopMost = true;
            Utilites.addBars(frm);
            frm.ShowDialog();
            // Focus goes back to the barcode box once the customer dialog closes.
            textBox_Barcode.Focus();
        }
        #endregion
        #region ExpandableSplitter
        private void expandableSplitter1_ExpandedChanged(object sender,
            ExpandedChangeEventArgs e)
        {
            // The splitter docks to the top when expanded and to the bottom when collapsed.
            if (expandableSplitter1.Expanded)
            {
                expandableSplitter1.Dock = DockStyle.Top;
            }
            else
            {
                expandableSplitter1.Dock = DockStyle.Bottom;
            }
        }
        #endregion
        #region طلبات بيع / قبول امر بيع
        private void switchButtonItem_OrderSts_ValueChanged(object sender, EventArgs e)
        {
            // When the switch is on, approve is disabled and approve back, print and transfer to
            // sales are enabled. When it is off, the reverse applies.
            if (switchButtonItem_OrderSts.Value)
            {
                ToolStripMenuItem_ProveOrder.Enabled = false;
                ToolStripMenuItem_ProveOrderBack.Enabled = true;
                ToolStripMenuItem_PrintOrder.Enabled = true;
                ToolStripMenuItem_TransSales.Enabled = true;
            }
            else
            {
                ToolStripMenuItem_ProveOrder.Enabled = true;
                ToolStripMenuItem_ProveOrderBack.Enabled = false;
                ToolStripMenuItem_PrintOrder.Enabled = false;
                ToolStripMenuItem_TransSales.Enabled = false;
            }
            // The main grid is refilled on every switch change, after the menu states are set.
            Fill_DGV_Main();
        }
        #endregion

    }
}
