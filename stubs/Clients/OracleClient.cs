// Stand-in for Oracle.ManagedDataAccess.Client (only the .Core package is served, not for net48):
// hands on to MySqlConnector, MariaDB stands in for Oracle. A failed open throws OracleException.
using MySqlConnector;
using ZenroZa.Stubs;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : StandInConnection
    {
        public OracleConnection(string connectionString) : base(connectionString) { }

        public override void Open()
        {
            try
            {
                base.Open();
            }
            catch (MySqlException ex)
            {
                // Number carries the MariaDB error number from MySqlConnector, whereas the real
                // OracleException.Number holds the Oracle (ORA) error code.
                throw new OracleException(ex.Message, ex.Number);
            }
        }
    }

    public sealed class OracleCommand : StandInCommand
    {
        public OracleCommand(string query, OracleConnection connection) : base(query, connection) { }

        public OracleDataReader ExecuteReader() => new OracleDataReader(Command.ExecuteReader());
    }

    public sealed class OracleDataReader : StandInDataReader
    {
        internal OracleDataReader(MySqlDataReader reader) : base(reader) { }
    }

    public sealed class OracleException : Exception
    {
        public OracleException(string message, int number) : base(message) => Number = number;

        public int Number { get; }
    }
}
