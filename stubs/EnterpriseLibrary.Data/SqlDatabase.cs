// Stand-in for Enterprise Library's SqlDatabase: see Database.cs.
namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString) : base(connectionString)
        {
        }
    }
}
