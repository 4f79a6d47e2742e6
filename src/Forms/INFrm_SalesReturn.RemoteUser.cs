/*
 * Adds a remote-user check to the sales return form; its try block returns false directly, so
 * every caller receives false and treats the user as not remote.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid;
using System.Data.SqlClient;
using FastReport;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;

namespace RalteRex.Forms
{
    public partial class INFrm_SalesReturn : Form
    {


        bool CheckUserIFRemote()
        {
            try
            {
                return false;
            }
            catch
            {
                return true;
            }


        }


    }
}
