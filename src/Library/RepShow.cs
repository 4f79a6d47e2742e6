using RalteRex.SharedV;
using System.Data;
using System.Data.SqlClient;

namespace Library.RepShow
{
    /// <summary>A report query: its Fields selected from its Tables under its Rule (where, group by); Save runs it into RepData.</summary>
    public class RepShow
    {
        public string Tables = "";
        public string Rule = "";
        public string Fields = "";
        public DataSet RepData = new DataSet();

        public RepShow Save()
        {
            RepData = new DataSet();
            using (var adapter = new SqlDataAdapter("SELECT " + Fields + " FROM " + Tables + " " + Rule, SharedSV.BranchCS))
                adapter.Fill(RepData);
            return this;
        }
    }
}
