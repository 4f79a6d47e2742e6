/*
 * Declares a private holder of flags, numbers and strings nested inside the main form.
 */
using System.Windows.Forms;

namespace RalteRex
{
    public partial class Frm_Main : Form
    {

        private class parameterws
        {
            public bool pos;

            public string vtitle;

            public int intyp;

            public int invtype;

            public bool StockOnly;

            public int AccTyp;

            public int vTabAutoAlarm;

            public string name;

            /// <summary>
            /// Sets only name; the other fields stay false, zero or null until assigned directly.
            /// </summary>
            public parameterws(string s)
            {
                name = s;
            }
        }

    }
}
