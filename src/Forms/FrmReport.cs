using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>The window that a printed report is shown in.</summary>
    public partial class FrmReport : Form
    {
        public FrmReport()
        {
            Width = 800;
            Height = 500;
        }
    }
}
