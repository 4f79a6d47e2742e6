using System.Collections;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>
    /// The alarms window: one tab an alarm (reorder level, expiry dates, bank papers, employee
    /// documents, invoices past due), opened on the tab of the alarm that the main window asks for.
    /// </summary>
    public partial class SysFrm_AutoAlarm : Form
    {
        private TabControl tabControl_Alarms = new TabControl { Dock = DockStyle.Fill };

        public SysFrm_AutoAlarm(int vTabAutoAlarm, IList rows)
        {
            Text = "التنبيهات - Alarms";
            Width = 800;
            Height = 450;
            Controls.Add(tabControl_Alarms);
            string[] titles = { "حد الطلب - Reorder level", "انتهاء الصلاحية - Expiry dates", "الأوراق البنكية - Bank papers", "وثائق الموظفين - Employee documents", "الفواتير المستحقة - Invoices past due" };
            foreach (string title in titles)
                tabControl_Alarms.TabPages.Add(new TabPage(title));
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            tabControl_Alarms.TabPages[vTabAutoAlarm].Controls.Add(grid);
            tabControl_Alarms.SelectedIndex = vTabAutoAlarm;
            if (rows.Count > 0 && rows[0] is ColumnDictinary)
            {
                grid.Columns.Add("EmpNo", "EmpNo");
                foreach (ColumnDictinary employee in rows)
                    grid.Rows.Add(employee.EmpNo);
            }
            else
                grid.DataSource = rows;
        }
    }
}
