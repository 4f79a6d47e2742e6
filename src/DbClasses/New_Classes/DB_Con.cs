using RalteRex.SharedV;
using System;
using System.Data.SqlClient;

namespace RalteRex.DbClasses.New_Classes
{
    /// <summary>Single values read from the branch database.</summary>
    public static class DB_Con
    {
        /// <summary>The column of the first row of the table that matches the condition, as text ("" when no row matches).</summary>
        public static string Get_VAl_Col(string table, string column, string condition)
        {
            using (var connection = new SqlConnection(SharedSV.BranchCS))
            using (var command = new SqlCommand("SELECT " + column + " FROM " + table + " WHERE " + condition, connection))
            {
                connection.Open();
                return Convert.ToString(command.ExecuteScalar());
            }
        }
    }
}
