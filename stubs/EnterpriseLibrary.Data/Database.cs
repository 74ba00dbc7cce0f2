// Stand-in for Enterprise Library's data block (Microsoft.Practices.EnterpriseLibrary.Data), which
// no package registry serves. It holds only the members that the data layer calls, and runs the
// stored procedures on MariaDB through MySqlConnector, since SQL Server can't run on these machines.
using System;
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string connectionString;

        protected Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DbConnection CreateConnection()
        {
            return new MySqlConnection(connectionString);
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return new MySqlCommand(storedProcedureName) { CommandType = CommandType.StoredProcedure };
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            DataSet dataSet = new DataSet();
            Call(command, procedure => new MySqlDataAdapter(procedure).Fill(dataSet));
            return dataSet;
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            return Call(command, procedure => procedure.ExecuteNonQuery());
        }

        public object ExecuteScalar(DbCommand command)
        {
            return Call(command, procedure => procedure.ExecuteScalar());
        }

        /// <summary>
        /// Calls the stored procedure with every parameter it declares: one that the command leaves
        /// out goes as NULL, as a parameter default does on SQL Server, and one that the procedure
        /// doesn't declare is an error, as it is there.
        /// </summary>
        private T Call<T>(DbCommand command, Func<MySqlCommand, T> execute)
        {
            using (MySqlConnection connection = (MySqlConnection)CreateConnection())
            {
                connection.Open();
                MySqlCommand procedure = new MySqlCommand(command.CommandText, connection) { CommandType = CommandType.StoredProcedure };
                MySqlCommandBuilder.DeriveParameters(procedure);
                foreach (MySqlParameter parameter in procedure.Parameters)
                {
                    parameter.Value = DBNull.Value;
                }
                foreach (DbParameter given in command.Parameters)
                {
                    int index = procedure.Parameters.IndexOf(given.ParameterName);
                    if (index < 0)
                    {
                        throw new ArgumentException(command.CommandText + " has no parameter " + given.ParameterName);
                    }
                    procedure.Parameters[index].Value = given.Value;
                }
                return execute(procedure);
            }
        }
    }
}
