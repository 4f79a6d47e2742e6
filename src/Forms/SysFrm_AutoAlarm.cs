/*
 * Nests in the form a class whose constructor stores one EmpNo string.
 */
using System.Windows.Forms;

namespace RalteRex.Forms
{
    public partial class SysFrm_AutoAlarm : Form
    {
        public class ColumnDictinary
        {
            public string EmpNo;
            public ColumnDictinary(string empNo)
            {
                // Null or empty values are stored unchecked.
                EmpNo = empNo;
            }
        }
    }
}
