// Stand-in base for the SQL Server and Oracle clients of this folder: neither client can be had
// for net48 here and no SQL Server or Oracle runs, so both hand on to MySqlConnector and MariaDB
// stands in for both servers. The connection string is passed through as it is.
using System.Data;
using MySqlConnector;

namespace ZenroZa.Stubs
{
    public abstract class StandInConnection : IDisposable
    {
        internal readonly MySqlConnection Connection;

        protected StandInConnection(string connectionString) => Connection = new MySqlConnection(connectionString);

        public virtual void Open() => Connection.Open();
        public void Close() => Connection.Close();
        public void Dispose() => Connection.Dispose();
    }

    public abstract class StandInCommand : IDisposable
    {
        protected readonly MySqlCommand Command;

        protected StandInCommand(string query, StandInConnection connection) => Command = new MySqlCommand(query, connection.Connection);

        public void Dispose() => Command.Dispose();
    }

    public abstract class StandInDataReader : IDisposable
    {
        private readonly MySqlDataReader reader;

        protected StandInDataReader(MySqlDataReader reader) => this.reader = reader;

        public bool HasRows => reader.HasRows;
        public int FieldCount => reader.FieldCount;
        public bool Read() => reader.Read();
        public string GetName(int ordinal) => reader.GetName(ordinal);
        public int GetOrdinal(string name) => reader.GetOrdinal(name);
        public string GetString(int ordinal) => reader.GetString(ordinal);
        public bool GetBoolean(int ordinal) => reader.GetBoolean(ordinal);
        public DateTime GetDateTime(int ordinal) => reader.GetDateTime(ordinal);
        public int GetInt32(int ordinal) => reader.GetInt32(ordinal);
        public bool IsDBNull(int ordinal) => reader.IsDBNull(ordinal);
        public DataTable GetSchemaTable() => reader.GetSchemaTable();
        public void Dispose() => reader.Dispose();
    }
}
