// Stand-in for Microsoft.Data.SqlClient (not to be had for net48 here): hands on to MySqlConnector,
// MariaDB stands in for SQL Server. See StandInDatabase.cs.
using MySqlConnector;
using ZenroZa.Stubs;

namespace Microsoft.Data.SqlClient
{
    public sealed class SqlConnection : StandInConnection
    {
        public SqlConnection(string connectionString) : base(connectionString) { }
    }

    public sealed class SqlCommand : StandInCommand
    {
        public SqlCommand(string query, SqlConnection connection) : base(query, connection) { }

        public SqlDataReader ExecuteReader() => new SqlDataReader(Command.ExecuteReader());
    }

    public sealed class SqlDataReader : StandInDataReader
    {
        internal SqlDataReader(MySqlDataReader reader) : base(reader) { }
    }
}
