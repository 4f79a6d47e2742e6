// Stand-in for FastReport's report engine (a vendor library that no registry serves). It reads the
// report file's title and the data sources that its data bands name, and shows the registered data
// of those sources, one grid each, in the window that the report is shown in.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace FastReport
{
    public class Report
    {
        private string title = "";
        private List<string> sources = new List<string>();
        private DataSet data = new DataSet();
        private List<DataTable> pages = new List<DataTable>();

        public void Load(string fileName)
        {
            XDocument report;
            using (var file = File.OpenRead(fileName))
                report = XDocument.Load(file);
            title = (string)report.Root.Attribute("ReportInfo.Name") ?? "";
            sources = report.Descendants("DataBand").Select(band => (string)band.Attribute("DataSource")).ToList();
        }

        public void RegisterData(DataSet data)
        {
            this.data = data;
        }

        /// <summary>Takes the registered tables that the report's bands print, in band order.</summary>
        public bool Prepare()
        {
            pages = sources.Where(name => data.Tables.Contains(name)).Select(name => data.Tables[name]).ToList();
            return true;
        }

        /// <summary>Shows the prepared report in owner: its title, then a grid for each band's table.</summary>
        public void Show(Form owner)
        {
            owner.Text = title;
            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (DataTable table in pages)
            {
                var page = new TabPage(table.TableName);
                page.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = table, ReadOnly = true, AllowUserToAddRows = false });
                tabs.TabPages.Add(page);
            }
            owner.Controls.Add(tabs);
        }
    }
}
