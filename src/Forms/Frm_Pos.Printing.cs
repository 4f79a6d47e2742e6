/*
 * Prints an invoice once for each network printer mapped to a category of its items.
 * P_GetItmcatInvo finds the invoice's distinct item categories, and P_PrintInv sends each category
 * and printer pair to _PrintInv_rest, both querying through con1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    public partial class Frm_Pos : Form
    {
        public void P_GetItmcatInvo(string P_inv_no, string _UserNo)
        {
            // Joins invoice lines to items so each category appears once, however many lines share
            // it.
            string qur = " select distinct i.ItmCat from T_INVDET t ,T_Items i " +
                        " where t.ItmNo=i.Itm_No and t.invid=@invid ";
            SqlDataAdapter da = new SqlDataAdapter(qur, con1);
            da.SelectCommand.Parameters.AddWithValue("@invid", P_inv_no);
            var data = new DataTable();
            da.Fill(data);
            da.Dispose();
            // With no matching lines, nothing is printed.
            if (data.Rows.Count > 0)
            {
                P_PrintInv(data, P_inv_no, _UserNo);
            }
        }
        public void P_PrintInv(DataTable dt, string P_inv_no,string _UserNo)
        {
            // Reset first so a previous invoice's flag can't carry over; it turns true when the
            // customer tax number is blank.
            Local_Cls_Functions.Is_Percon_Inv = false;
            if (p_TaxVan_Customer.Trim().Length <= 0) { Local_Cls_Functions.Is_Percon_Inv = true; }
            foreach(DataRow rows in dt.Rows)
            {
                string qur = " select n.Net_Print_Name from T_Net_Printer "+
                            " n where n.CAT_No=@catNo ";
                SqlDataAdapter da = new SqlDataAdapter(qur, con1);
                da.SelectCommand.Parameters.AddWithValue("@catNo", rows["ItmCat"]);
                var data = new DataTable();
                da.Fill(data);
                da.Dispose();

                // A category mapped to two printers prints twice; one with none prints nowhere.
                foreach (DataRow drow in data.Rows)
                {
                    _PrintInv_rest(P_inv_no,  _UserNo, rows["ItmCat"].ToString(), drow["Net_Print_Name"].ToString());
                }
            }
        }
    }
}
