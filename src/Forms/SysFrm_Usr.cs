using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>
    /// Users and their permissions: one row a user. PassQty holds one flag a permission, "1" where
    /// the user has it (position 0 first).
    /// </summary>
    public partial class SysFrm_Usr : Form
    {
        private DataGridView dataGridView_Users = new DataGridView { Dock = DockStyle.Fill };
        private Button button_Save = new Button { Dock = DockStyle.Bottom, Text = "حفظ - Save" };
        private DataTable users = new DataTable();

        public SysFrm_Usr()
        {
            Text = "المستخدمين والصلاحيات - Users and permissions";
            Width = 700;
            Height = 400;
            Controls.Add(dataGridView_Users);
            Controls.Add(button_Save);
            // The table is built by hand so that rows typed into the grid can be saved as new
            // users.
            users.Columns.Add("UsrNo", typeof(int));
            users.Columns.Add("UsrNamA", typeof(string));
            users.Columns.Add("UsrNamE", typeof(string));
            users.Columns.Add("PassQty", typeof(string));
            using (var db = Cls_EntityConnect.dbBranchRt)
            {
                foreach (T_User user in db.T_Users.OrderBy(u => u.UsrNo))
                    users.Rows.Add(user.UsrNo, user.UsrNamA, user.UsrNamE, db.Get_PermissionID(user.UsrNo).PassQty);
            }
            dataGridView_Users.DataSource = users;
            button_Save.Click += button_Save_Click;
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            // Both steps push a cell still being typed into the DataTable; without them the last
            // edit is lost on save.
            dataGridView_Users.EndEdit();
            BindingContext[users].EndCurrentEdit();
            using (var db = Cls_EntityConnect.dbBranchRt)
            {
                foreach (DataRow row in users.Rows)
                {
                    // The state is tested first because reading a deleted row's fields throws.
                    // Deleting a grid row removes no user from the database. Rows with no number
                    // are skipped.
                    if (row.RowState == DataRowState.Deleted || row.IsNull("UsrNo"))
                        continue;
                    int no = (int)row["UsrNo"];
                    // SingleOrDefault throws if two users share a number.
                    T_User user = db.T_Users.SingleOrDefault(u => u.UsrNo == no);
                    if (user == null)
                        db.T_Users.InsertOnSubmit(user = new T_User { UsrNo = no });
                    // as string turns a DBNull cell into null.
                    user.UsrNamA = row["UsrNamA"] as string;
                    user.UsrNamE = row["UsrNamE"] as string;
                    T_Permissions permission = db.T_Permissions.SingleOrDefault(p => p.UsrNo == no);
                    if (permission == null)
                        db.T_Permissions.InsertOnSubmit(permission = new T_Permissions { UsrNo = no });
                    // PassQty is stored as typed, with no check of its length or characters.
                    permission.PassQty = row["PassQty"] as string;
                }
                // All the rows go in one SubmitChanges.
                db.SubmitChanges();
            }
            Close();
        }
    }
}
