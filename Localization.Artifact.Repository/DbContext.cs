/*
 * Runs SQL Server stored procedures through one reusable command. A caller names the procedure,
 * via the constructor or by setting _procName before NewCommand, adds input and output parameters,
 * then runs one of the execute or fill methods. Each of those calls opens a fresh connection and
 * stores it in the dbConnection field, which Dispose closes if still open. Reader methods hand
 * connection ownership to the returned reader, while the others close it before returning.
 */
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.Win32.SafeHandles;

namespace Localization.Artifact.Repository
{
    public class DbContext : IDisposable
    {
        /// <summary>
        /// Static and shared by every instance; each new connection reads it at creation.
        /// </summary>
        public static string ConnectionString = "Server=.;Initial Catalog=db_sample;User ID=sa;Password=<password>";
        private SqlConnection dbConnection;
        private bool disposed;
        internal DbCommand cmd;
        internal string _procName;

        public void Dispose()
        {
            if (dbConnection.State == ConnectionState.Open)
            {
                dbConnection.Close();
            }
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls no-ops; managed cleanup runs only when called
        /// from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);


        /// <summary>
        /// Leaves cmd null, so NewCommand must run before Add, AddOut or any execute method.
        /// </summary>
        public DbContext()
        {
            dbConnection = new SqlConnection();
            dbConnection.ConnectionString = ConnectionString;
        }

        public DbContext(string procName)
        {
            dbConnection = new SqlConnection();
            dbConnection.ConnectionString = ConnectionString;

            _procName = procName;
            NewCommand();
        }

        /// <summary>
        /// Replaces the dbConnection field on each call, so Dispose only sees the most recent
        /// connection.
        /// </summary>
        private SqlConnection GetOpenDbConnection()
        {
            dbConnection = new SqlConnection(ConnectionString);
            dbConnection.Open();
            return dbConnection;
        }

        internal void DataAdapter(DataTable dataTable)
        {
            // Each call opens a connection of its own, so disposing it here leaves the context
            // ready for a later call.
            using (DbConnection dbConnection = GetOpenDbConnection())
            {
                cmd.Connection = dbConnection;

                using (DbDataAdapter dataAdapter = new SqlDataAdapter())
                {
                    dataAdapter.SelectCommand = cmd;

                    // Fill adds rows to whatever dataTable already holds rather than replacing
                    // them.
                    dataAdapter.Fill(dataTable);
                }
            }
        }

        internal void NewCommand()
        {
            // A new command drops any parameters added for a previous call.
            cmd = new SqlCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = _procName;
            cmd.Parameters.Clear();
        }

        internal IDataReader ExecuteReader()
        {
            DbConnection conn = GetOpenDbConnection();
            cmd.Connection = conn;
            // CloseConnection ties the connection's life to the reader: the caller must close or
            // dispose the reader to release it.
            IDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            return reader;
        }

        internal void Add(string name, object value, SqlDbType dbType)
        {
            SqlParameter param = new SqlParameter();

            param.Direction = ParameterDirection.Input;
            param.ParameterName = name;
            param.SqlDbType = dbType;
            param.Value = value;

            cmd.Parameters.Add(param);
        }

        /// <summary>
        /// The returned parameter's Value is filled only after execution; Size bounds
        /// variable-length outputs such as nvarchar.
        /// </summary>
        internal SqlParameter AddOut(string name, SqlDbType dbType, int size)
        {
            SqlParameter param = new SqlParameter();

            param.Direction = ParameterDirection.Output;
            param.ParameterName = name;
            param.SqlDbType = dbType;
            param.Size = size;

            cmd.Parameters.Add(param);

            return param;
        }

        internal async Task<IDataReader> ExecuteReaderAsync()
        {
            DbConnection conn = GetOpenDbConnection();
            cmd.Connection = conn;
            return await cmd.ExecuteReaderAsync(CommandBehavior.CloseConnection);
        }

        internal int ExecuteNonQuery()
        {
            int ret = 0;
            using (DbConnection conn = GetOpenDbConnection())
            {
                cmd.Connection = conn;
                // Returns the affected-row count the server reports, which procedures using SET
                // NOCOUNT ON report as -1.
                ret = cmd.ExecuteNonQuery();
            }
            return ret;
        }

        internal async Task<int> ExecuteNonQueryAsync()
        {
            int ret = 0;
            using (DbConnection conn = GetOpenDbConnection())
            {
                cmd.Connection = conn;
                ret = await cmd.ExecuteNonQueryAsync();
            }
            return ret;
        }
    }
}
