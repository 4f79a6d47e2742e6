/*
 * Builds a form of labelled boxes stacked top to bottom. On Save it inserts one account row from
 * them and closes. A blank or already used account number shows an error and leaves the form open
 * with nothing written.
 */
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Adds a customer account (level 4, working) with its names, mobile and tax number.</summary>
    public partial class CFrm_Customer : Form
    {
        private TextBox txtAccDef_No = new TextBox(), txtArb_Des = new TextBox { Width = 200 }, txtEng_Des = new TextBox { Width = 200 }, txtMobile = new TextBox(), txtTaxNo = new TextBox();
        private Button button_Save = new Button { Text = "حفظ - Save" };

        public CFrm_Customer()
        {
            Text = "عميل جديد - New customer";
            Width = 320;
            Height = 360;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            // Each caption goes in as a label just above its box, in the order of this array.
            foreach (var (caption, box) in new[] { ("رقم الحساب - Account no", txtAccDef_No), ("الاسم عربي - Arabic name", txtArb_Des), ("الاسم انجليزي - English name", txtEng_Des), ("الجوال - Mobile", txtMobile), ("الرقم الضريبي - Tax no", txtTaxNo) })
                panel.Controls.AddRange(new Control[] { new Label { Text = caption, AutoSize = true }, box });
            panel.Controls.Add(button_Save);
            Controls.Add(panel);
            button_Save.Click += button_Save_Click;
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            // The form's Tag picks the message language: Arabic unless Tag is an int other than 0,
            // so a form opened without a Tag speaks Arabic.
            bool arabic = !(Tag is int lang) || lang == 0;
            using (var db = new User_DataDataContext(SharedSV.BranchCS))
            {
                // The number is trimmed for both tests, so " 101 " is checked as "101".
                if (txtAccDef_No.Text.Trim() == "" || db.T_AccDefs.Any(a => a.AccDef_No == txtAccDef_No.Text.Trim()))
                {
                    MessageBox.Show(arabic ? "رقم الحساب فارغ أو مستخدم" : "The account number is empty or used", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Only the account number is saved trimmed; the names, mobile and tax number go in
                // exactly as typed.
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = txtAccDef_No.Text.Trim(), Arb_Des = txtArb_Des.Text, Eng_Des = txtEng_Des.Text, Mobile = txtMobile.Text, TaxNo = txtTaxNo.Text, Lev = 4, Sts = 0, AccCat = 4 });
                db.SubmitChanges();
            }
            Close();
        }
    }
}
