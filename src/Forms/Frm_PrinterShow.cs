/*
 * Lists the installed printers and two print kinds, preselects those stored in the T_INVSETTING
 * row for the given invoice type, and on Save writes both back and puts the kind in the static
 * PLSetting.
 */
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace DroBoxSync
{
    /// <summary>Chooses the printer and the print kind of an invoice type and keeps them in its T_INVSETTING row; PLSetting holds the kind chosen.</summary>
    public class Frm_PrinterShow : Form
    {
        /// <summary>
        /// Shared by every instance and set as soon as the form opens, so it holds the stored kind
        /// even when the user closes without saving.
        /// </summary>
        public static int? PLSetting;

        private readonly int invTyp;
        private ComboBox comboBox_Printer = new ComboBox { Width = 260 };
        /// <summary>
        /// DropDownList limits the kind to the two listed items, while the printer box also accepts
        /// typed text.
        /// </summary>
        private ComboBox comboBox_Kind = new ComboBox { Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
        private Button button_Save = new Button { Text = "حفظ - Save" };

        public Frm_PrinterShow(int invTyp)
        {
            this.invTyp = invTyp;
            Text = "الطابعة - Printer";
            Width = 300;
            Height = 180;
            foreach (string printer in PrinterSettings.InstalledPrinters)
                comboBox_Printer.Items.Add(printer);
            comboBox_Kind.Items.AddRange(new object[] { "A4", "إيصال - Receipt" });
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { comboBox_Printer, comboBox_Kind, button_Save });
            Controls.Add(panel);
            using (var db = new User_DataDataContext(SharedSV.BranchCS))
            {
                // First throws when no row matches, so invTyp needs an existing setting row.
                T_INVSETTING setting = db.T_INVSETTINGs.First(s => s.InvID == invTyp);
                comboBox_Printer.Text = setting.defPrn;
                // A null kind falls back to index 0, A4.
                comboBox_Kind.SelectedIndex = setting.nTyp ?? 0;
            }
            PLSetting = comboBox_Kind.SelectedIndex;
            button_Save.Click += button_Save_Click;
        }

        private void button_Save_Click(object sender, System.EventArgs e)
        {
            using (var db = new User_DataDataContext(SharedSV.BranchCS))
            {
                // Read again in a new context because the constructor's context was disposed.
                T_INVSETTING setting = db.T_INVSETTINGs.First(s => s.InvID == invTyp);
                setting.defPrn = comboBox_Printer.Text;
                setting.nTyp = PLSetting = comboBox_Kind.SelectedIndex;
                db.SubmitChanges();
            }
            Close();
        }
    }
}
