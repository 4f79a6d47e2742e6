// Stand-in for the Framework.Data database helper (a library that no registry serves): it runs the
// program's stored procedures over SqlClient, each call with the parameters added before it, inside
// the transaction that StartTransaction opens and EndTransaction commits.
using System.Data;
using System.Data.SqlClient;

namespace Framework.Data
{
    public interface IDatabase
    {
        void StartTransaction();

        void ClearParameters();

        void AddParameter(string name, DbType type, object value);

        int ExecuteNonQueryWithoutCommit(bool storedProcedure, string command);

        void EndTransaction();
    }

    public static class Database
    {
        public static IDatabase GetDatabase(string connectionString)
        {
            return new SqlDatabase(connectionString);
        }

        private class SqlDatabase : IDatabase
        {
            private readonly string connectionString;
            private readonly SqlCommand command = new SqlCommand();
            private SqlConnection connection;

            public SqlDatabase(string connectionString)
            {
                this.connectionString = connectionString;
            }

            public void StartTransaction()
            {
                connection = new SqlConnection(connectionString);
                connection.Open();
                command.Connection = connection;
                command.Transaction = connection.BeginTransaction();
            }

            public void ClearParameters()
            {
                command.Parameters.Clear();
            }

            public void AddParameter(string name, DbType type, object value)
            {
                command.Parameters.Add(new SqlParameter("@" + name, value ?? System.DBNull.Value) { DbType = type });
            }

            public int ExecuteNonQueryWithoutCommit(bool storedProcedure, string text)
            {
                command.CommandType = storedProcedure ? CommandType.StoredProcedure : CommandType.Text;
                command.CommandText = text;
                return command.ExecuteNonQuery();
            }

            public void EndTransaction()
            {
                command.Transaction.Commit();
                connection.Dispose();
            }
        }
    }
}
