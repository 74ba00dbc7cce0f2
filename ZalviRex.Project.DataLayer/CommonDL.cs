/*
 * Runs SQL Server stored procedures through the Enterprise Library data block and returns a
 * DataSet, a row count, the executed command or an integer scalar. Every method builds a fresh
 * SqlDatabase from the connection string that GetConnectionString reads from application
 * configuration. It then asks that database for a stored-procedure command named by the caller
 * and, in the overloads that take parameters, copies each dictionary entry into a DbParameter
 * before executing. No state is kept between calls. SQL errors are rethrown to the caller, and
 * other exception types propagate without entering the catch blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using ZalviRex.Project.Common;

namespace Zalvirex.Project.DataLayer
{
    /// <summary>
    /// Static helpers for the data-layer classes, which pass Dictionary&lt;object, object&gt;
    /// instances; these bind to the Dictionary&lt;dynamic, dynamic&gt; parameters because dynamic
    /// is object at runtime.
    /// </summary>
    public class CommonDL
    {
        /// <summary>
        /// To Get Data
        /// </summary>
        /// <param name="sp">string Stored Prodecure Name</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteDataSet(string SP)
        {
            DataSet ds = null;
            try
            {
                Database database = new SqlDatabase(GetConnectionString());
                using (DbConnection databaseConnection = database.CreateConnection())
                {
                    using (DbCommand sqlCommad = database.GetStoredProcCommand(SP))
                    {
                        // The command carries no parameters, so the procedure must supply defaults
                        // for any it declares. Each result set it returns becomes one table of the
                        // DataSet.
                        ds = database.ExecuteDataSet(sqlCommad);
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw ex;
            }

            return ds;
        }

        /// <summary>
        /// To Get Data with Parameters
        /// </summary>
        /// <param name="sp">string Stored Prodecure Name</param>
        /// <param name="Parameters">Dictionary stored parameter name and parameter value</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteDataSet(string SP, Dictionary<dynamic, dynamic> Parameters)
        {
            DataSet ds = null;
            try
            {
                Database database = new SqlDatabase(GetConnectionString());
                using (DbConnection databaseConnection = database.CreateConnection())
                {
                    using (DbCommand sqlCommad = database.GetStoredProcCommand(SP))
                    {

                        // Each key becomes a parameter name, such as "@UserId". Because the
                        // dictionary is dynamic, a non-string key fails at runtime with a binder
                        // exception rather than at compile time. A null Parameters throws
                        // NullReferenceException at this foreach. Every value passes through
                        // Utility.HandleNullValues before it is stored.
                        foreach (var item in Parameters)
                        {

                            // No DbType is set, so the provider infers each parameter's SQL type
                            // from the runtime type of its value.
                            DbParameter parameter = sqlCommad.CreateParameter();
                            parameter.ParameterName = item.Key;
                            parameter.Value = Utility.HandleNullValues(item.Value);
                            sqlCommad.Parameters.Add(parameter);
                        }

                        ds = database.ExecuteDataSet(sqlCommad);
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw ex;
            }

            return ds;
        }

        /// <summary>
        /// To Execute Non Query with Parameters
        /// </summary>
        /// <param name="sp">string Stored Prodecure Name</param>
        /// <param name="Parameters">Dictionary stored parameter name and parameter value</param>
        /// <returns>int</returns>
        public static int ExecuteNonQuery(string SP, Dictionary<dynamic, dynamic> Parameters)
        {
            int irow;
            try
            {
                Database database = new SqlDatabase(GetConnectionString());
                using (DbConnection databaseConnection = database.CreateConnection())
                {
                    using (DbCommand sqlCommad = database.GetStoredProcCommand(SP))
                    {

                        foreach (var item in Parameters)
                        {

                            DbParameter parameter = sqlCommad.CreateParameter();
                            parameter.ParameterName = item.Key;
                            parameter.Value = Utility.HandleNullValues(item.Value);
                            sqlCommad.Parameters.Add(parameter);

                        }

                        // This is the provider's rows-affected count. SQL Server reports -1 when
                        // the procedure suppresses counts, for example with SET NOCOUNT ON, and
                        // LogOut treats that as success.
                        irow = database.ExecuteNonQuery(sqlCommad);
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw ex;
            }

            return irow;
        }

        /// <summary>
        /// To Execute Non Query with Parameters
        /// </summary>
        /// <param name="sp">string Stored Prodecure Name</param>
        /// <param name="Parameters">Dictionary stored parameter name and parameter value</param>
        /// <returns>DbCommand</returns>
        public static DbCommand ExecuteNonQueryCommand(string SP, Dictionary<dynamic, dynamic> Parameters)
        {
            DbCommand sqlCommad;
            try
            {
                Database database = new SqlDatabase(GetConnectionString());
                using (DbConnection databaseConnection = database.CreateConnection())
                {
                    using (databaseConnection.CreateCommand())
                    {
                        sqlCommad = database.GetStoredProcCommand(SP);

                        foreach (var item in Parameters)
                        {

                            DbParameter parameter = sqlCommad.CreateParameter();
                            parameter.ParameterName = item.Key;
                            parameter.Value = Utility.HandleNullValues(item.Value);
                            sqlCommad.Parameters.Add(parameter);

                        }

                        // The rows-affected count is dropped; the caller receives the executed
                        // command with the parameters it was given.
                        database.ExecuteNonQuery(sqlCommad);
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw ex;
            }

            return sqlCommad;
        }

        /// <summary>
        /// To Execute Scalar with Parameters
        /// </summary>
        /// <param name="sp">string Stored Prodecure Name</param>
        /// <param name="Parameters">Dictionary stored parameter name and parameter value</param>
        /// <returns>int</returns>
        public static int ExecuteScalar(string sp, Dictionary<dynamic, dynamic> parameters)
        {
            int sqlResult;
            try
            {
                Database database = new SqlDatabase(GetConnectionString());
                using (DbConnection databaseConnection = database.CreateConnection())
                {
                    using (DbCommand databaseCommand = database.GetStoredProcCommand(sp))
                    {
                        foreach (var item in parameters)
                        {
                            DbParameter parameter = databaseCommand.CreateParameter();
                            parameter.ParameterName = item.Key;
                            parameter.Value = Utility.HandleNullValues(item.Value);
                            databaseCommand.Parameters.Add(parameter);
                        }
                        // Convert.ToInt32 turns the first column of the first row into the result.
                        // A procedure that returns no rows gives null, which becomes 0. A value of
                        // 5 or the string "5" becomes 5. DBNull or a non-numeric string throws,
                        // and the exception propagates because only SqlException is caught.
                        sqlResult = Convert.ToInt32(database.ExecuteScalar(databaseCommand));
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw ex;
            }

            return sqlResult;
        }

        /// <summary>
        /// To Get Connection Sting
        /// </summary>
        /// <returns>string</returns>
        public static string GetConnectionString()
        {
            // Reads the "ZalviRex" entry of the connectionStrings section. If the entry is absent,
            // the indexer returns null and reading ConnectionString throws NullReferenceException.
            return System.Configuration.ConfigurationManager.ConnectionStrings["ZalviRex"].ConnectionString;
        }

        
    }
}
