using System.Windows.Forms;
using DevComponents.DotNetBar2;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.TreeGX;
using FRK;
using FRKD;
using System.Data.SqlClient;
using DevComponents.DotNetBar.Validator;
using SSS;
using FastReport;
using SoftGroup.InvControl;
using SoftGroup.SalesControl;
using App_WhatsApp;
using PharmacyIntegrationTrack.WebServices;
using Newtonsoft.Json;
using SoftGroup.SalesControl;
using SSSDBL;
using System.Net.Http;
using System.Text.Json;
using System.Windows.Forms;
using System.Data.SqlClient;
using ZatcaQr;
using ZatcaQr.Zatca;
using System.Security.Cryptography.X509Certificates;

namespace RalteRex.Forms
{
    public partial class INFrm_SalesReturn : Form
    {


        /// <summary>
        /// Reports whether the current user works from a remote desktop session; false means a
        /// local session, and as written the method always returns false, so callers always take
        /// the local-session path.
        /// </summary>
        bool CheckUserIFRemote()
        {
            try
            {
                return false;
            }
            catch
            {
                // Any exception in the check is reported as a remote session.
                return true;
            }


        }


    }
}
