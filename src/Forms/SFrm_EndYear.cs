/*
 * Archives the current branch database for the year chosen in the up-down box. It backs up the
 * database named by SharedSV.brNm to a .bak file beside its data file, restores that backup under
 * the archive name, and then deletes the .bak. A year whose archive already exists is refused
 * before anything is written.
 */
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>
    /// Closes a year: the branch database is kept as an archive database named
    /// DBNo_Endsyr_year.lck_branch, which "open a closed year" lists and opens.
    /// </summary>
    public partial class SFrm_EndYear : Form
    {
        private int LangArEn => Tag is int lang ? lang : 0;
        private NumericUpDown numericUpDown_Year = new NumericUpDown { Left = 20, Top = 40, Width = 120, Minimum = 2000, Maximum = 2100 };
        private Button button_Close = new Button { Left = 20, Top = 75, Width = 180, Text = "إقفال السنة - Close the year" };

        public SFrm_EndYear()
        {
            Text = "إقفال السنة - Close the year";
            Width = 360;
            Height = 160;
            Controls.Add(new Label { Left = 20, Top = 15, Width = 300, Text = "السنة - Year" });
            Controls.Add(numericUpDown_Year);
            Controls.Add(button_Close);
            numericUpDown_Year.Value = DateTime.Now.Year;
            button_Close.Click += button_Close_Click;
        }

        private void button_Close_Click(object sender, EventArgs e)
        {
            // With DBNo DB1 and branch 2, the name is DB1_Endsyr_<year>.lck_2, so each year and
            // branch get their own archive.
            string archive = SharedSV.DBNo + "_Endsyr_" + numericUpDown_Year.Value + ".lck_" + SharedSV.BranchNumber;
            using (var db = new User_DataDataContext(SharedSV.ConnectionString("master")))
            {
                if (db.ExecuteQuery<string>("SELECT name FROM sys.databases WHERE name = {0}", archive).Any())
                {
                    MessageBox.Show(LangArEn == 0 ? "هذه السنة مقفلة من قبل" : "This year is closed already", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // type = 0 picks the rows data file of the branch database, and First throws if no
                // database has that name. That file's folder holds the backup and the new
                // archive's files.
                string dataPath = db.ExecuteQuery<string>("SELECT physical_name FROM sys.master_files WHERE type = 0 and database_id = (SELECT database_id FROM sys.databases WHERE name = {0})", SharedSV.brNm).First();
                string folder = Path.GetDirectoryName(dataPath);
                string bak = Path.Combine(folder, archive + ".bak");
                db.ExecuteCommand("BACKUP DATABASE [" + SharedSV.brNm + "] TO DISK = {0} WITH INIT", bak);
                // FILELISTONLY gives the backup's logical file names. The restore MOVEs the first
                // two to new .mdf and _log.ldf paths, so the archive does not try to reuse the
                // physical files that the live database holds.
                var files = db.ExecuteQuery<string>("RESTORE FILELISTONLY FROM DISK = {0}", bak).ToList();
                db.ExecuteCommand("RESTORE DATABASE [" + archive + "] FROM DISK = {0} WITH FILE = 1, MOVE {1} TO {2}, MOVE {3} TO {4}",
                    bak, files[0], Path.Combine(folder, archive + ".mdf"), files[1], Path.Combine(folder, archive + "_log.ldf"));
                File.Delete(bak);
            }
            MessageBox.Show(LangArEn == 0 ? "تم إقفال السنة وحفظها في " + archive : "The year was closed and kept as " + archive, SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Information);
            Close();
        }
    }
}
