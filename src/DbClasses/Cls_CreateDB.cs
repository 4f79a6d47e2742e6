/*
 * Creates SQL Server databases through the master database. Exists asks sys.databases about a
 * name. CreateCompany creates the given database and a branch database derived from its name, and
 * loads each one with the shipped Schema script. The first database is filled before the second is
 * created, so a failure on the second leaves the first in place.
 */
using RalteRex.SharedV;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RalteRex.DbClasses
{
    /// <summary>Creates company databases on the server from the schema that ships with the program.</summary>
    public static class Cls_CreateDB
    {
        public static bool Exists(string dataBase)
        {
            using (var con = new SqlConnection(SharedSV.ConnectionString("master")))
            using (var cmd = new SqlCommand("SELECT COUNT(*) FROM sys.databases WHERE name = @name", con))
            {
                cmd.Parameters.AddWithValue("@name", dataBase);
                con.Open();
                return (int)cmd.ExecuteScalar() > 0;
            }
        }

        /// <summary>Creates the company database dbNo and the database of its first branch.</summary>
        public static void CreateCompany(string dbNo)
        {
            Create(dbNo);
            // "DBPROERP5" becomes "PROERP5_1"; a name without DBPROERP only gains "_1".
            Create(dbNo.Replace("DBPROERP", "PROERP") + "_1");
        }

        private static void Create(string dataBase)
        {
            using (var con = new SqlConnection(SharedSV.ConnectionString("master")))
            {
                con.Open();
                new SqlCommand("CREATE DATABASE [" + dataBase + "]", con).ExecuteNonQuery();
                con.ChangeDatabase(dataBase);
                string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "RalteRex.sql"));
                // GO is a client batch separator, not T-SQL, so the script is split on lines
                // holding only GO and each piece runs alone; empty pieces, such as the one after a
                // final GO, are skipped.
                foreach (string batch in Regex.Split(schema, @"^\s*GO\s*$", RegexOptions.Multiline))
                {
                    if (batch.Trim().Length > 0)
                        new SqlCommand(batch, con).ExecuteNonQuery();
                }
            }
        }
    }
}
