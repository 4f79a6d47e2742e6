/*
 * Finds the item categories on a sale invoice and, if there are any, looks up each network printer
 * the given user has linked to those categories. It then calls _PrintInv_rest once per printer,
 * passing that printer's category list. Both methods run their queries on the form's shared con1
 * connection, and P_GetItmcatInvo is the entry point that leads into P_PrintInv.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using SSSDateTime.Date.HijriGreg;

namespace RalteRex.Forms
{
    public partial class INFrm_SalePoint : Form
    {
        private HijriGregDates n;

        public string p_TaxVan_Customer;

        private SqlConnection con1;

        public void P_GetItmcatInvo(string P_inv_no, string _UserNo)
        {
            string strSQL = " select distinct i.ItmCat from T_INVDET t ,T_Items i  where t.ItmNo=i.Itm_No and t.invid=@InvId ";
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(strSQL, con1);
            // A null invoice number is sent as DBNull, and comparing to NULL in SQL matches no
            // rows, so nothing is printed.
            sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@InvId", (object)P_inv_no ?? DBNull.Value);
            DataTable dataTable = new DataTable();
            sqlDataAdapter.Fill(dataTable);
            sqlDataAdapter.Dispose();
            // An invoice whose items have no category match skips printing entirely.
            if (dataTable.Rows.Count > 0)
            {
                P_PrintInv(dataTable, P_inv_no, _UserNo);
            }
        }

        public void P_PrintInv(DataTable dt, string P_inv_no, string _UserNo)
        {
            // An empty or all-blank customer tax number sets the flag to true; p_TaxVan_Customer
            // must be assigned before this call, or Trim throws.
            Local_Cls_Functions.Is_Percon_Inv = p_TaxVan_Customer.Trim().Length <= 0;
            // DISTINCT returns each printer name once, even if several of the invoice's categories
            // map to it.
            string str = " select distinct n.Net_Print_Name from T_Net_Printer  n where n.CAT_No in (  select distinct i.ItmCat from T_INVDET t , T_Items i  where t.ItmNo = i.Itm_No and t.invid = @InvId  ) and n.user_no=@UserNo ";
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(str, con1);
            sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@InvId", (object)P_inv_no ?? DBNull.Value);
            sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@UserNo", (object)_UserNo ?? DBNull.Value);
            DataTable dataTable = new DataTable();
            sqlDataAdapter.Fill(dataTable);
            sqlDataAdapter.Dispose();
            foreach (DataRow row in dataTable.Rows)
            {
                // FOR XML PATH joins the rows as ", 3, 7", and STUFF then removes the first two
                // characters to give "3, 7".
                str = "SELECT STUFF(( SELECT ', ' + CONVERT( varchar,[CAT_No])  FROM [dbo].[T_Net_Printer] where [Net_Print_Name]=@PrintName and [user_no]=@UserNo  FOR XML PATH('')), 1, 2, '') AS CAT_No;";
                sqlDataAdapter = new SqlDataAdapter(str, con1);
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@PrintName", row["Net_Print_Name"].ToString());
                sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@UserNo", (object)_UserNo ?? DBNull.Value);
                DataTable dataTable2 = new DataTable();
                sqlDataAdapter.Fill(dataTable2);
                sqlDataAdapter.Dispose();
                // Each printer gets the full comma-separated list of every category that the user
                // linked to its name, not only the categories on this invoice.
                _PrintInv_rest(P_inv_no, _UserNo, dataTable2.Rows[0]["CAT_No"].ToString(), row["Net_Print_Name"].ToString());
            }
        }
    }
}
