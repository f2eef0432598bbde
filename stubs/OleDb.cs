// Stand-in for the Microsoft Jet OLE DB provider behind System.Data.OleDb, which works only on
// Windows. Built in place of the System.Data.OleDb package off Windows, it declares only what
// AccessFiles calls and hands the work to SQLite: the Data Source of the connection string names
// an SQLite database file, which stands in for the .mdb file.
namespace System.Data.OleDb
{
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using Microsoft.Data.Sqlite;

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection
    {
        internal SqliteConnection Sqlite { get; private set; }

        public string ConnectionString { get; set; }

        /// <summary>
        /// Like Jet, it opens an existing file only; it does not create one.
        /// </summary>
        public void Open()
        {
            DbConnectionStringBuilder jet = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder { DataSource = (string)jet["Data Source"], Mode = SqliteOpenMode.ReadWrite };
            Sqlite = new SqliteConnection(sqlite.ToString());
            Sqlite.Open();
        }

        public void Close()
        {
            Sqlite.Dispose();
        }

        /// <summary>
        /// Shaped like the OLE DB schema rowsets at the columns AccessFiles reads: TABLE_NAME is
        /// column 2 of Tables (user tables only), COLUMN_NAME column 3 of Columns, restricted to the
        /// table named in the third restriction.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", schema == OleDbSchemaGuid.Columns ? "COLUMN_NAME" : "TABLE_TYPE" })
            {
                table.Columns.Add(column, typeof(string));
            }
            SqliteCommand command = Sqlite.CreateCommand();
            if (schema == OleDbSchemaGuid.Columns)
            {
                command.CommandText = "select @table, name from pragma_table_info(@table) order by cid";
                command.Parameters.AddWithValue("@table", restrictions[2]);
            }
            else
            {
                command.CommandText = "select name, 'TABLE' from sqlite_master where type = 'table' and substr(name, 1, 7) <> @internal order by name";
                command.Parameters.AddWithValue("@internal", "sqlite_");
            }
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    table.Rows.Add(null, null, reader.GetString(0), reader.GetString(1));
                }
            }
            return table;
        }
    }

    public class OleDbCommand : IDisposable
    {
        private readonly SqliteCommand command = new SqliteCommand();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public OleDbConnection Connection { get; set; }

        public string CommandText { get; set; }

        public SqliteParameterCollection Parameters
        {
            get { return command.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            return ForSqlite().ExecuteNonQuery();
        }

        internal SqliteCommand ForSqlite()
        {
            command.Connection = Connection.Sqlite;
            command.CommandText = JoinOperator(CommandText);
            return command;
        }

        /// <summary>
        /// Jet joins text with +, and a Null on either side gives Null; SQLite does the same with
        /// ||. Each + outside quoted strings and [bracketed] names becomes ||.
        /// </summary>
        private static string JoinOperator(string sql)
        {
            StringBuilder result = new StringBuilder();
            char closing = '\0';
            foreach (char c in sql)
            {
                if (closing != '\0')
                {
                    if (c == closing)
                    {
                        closing = '\0';
                    }
                    result.Append(c);
                }
                else if (c == '+')
                {
                    result.Append("||");
                }
                else
                {
                    closing = c == '\'' ? '\'' : c == '[' ? ']' : '\0';
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        public void Dispose()
        {
            command.Dispose();
        }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbCommand selectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        /// <summary>
        /// SQLite gives a column no type before its first value is read, so the rows are read first
        /// and each column takes the type of its first value that is not Null (text if none is).
        /// </summary>
        public void Fill(DataSet dataSet, string srcTable)
        {
            DataTable table = dataSet.Tables.Add(srcTable);
            List<object[]> rows = new List<object[]>();
            using (SqliteDataReader reader = selectCommand.ForSqlite().ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // A repeated name is numbered, as a data adapter does: Name, Name1, Name2.
                    string name = reader.GetName(i);
                    for (int n = 1; table.Columns.Contains(name); n++)
                    {
                        name = reader.GetName(i) + n;
                    }
                    table.Columns.Add(name);
                }
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            foreach (DataColumn column in table.Columns)
            {
                object first = rows.Select(row => row[column.Ordinal]).FirstOrDefault(value => value != DBNull.Value);
                if (first != null)
                {
                    column.DataType = first.GetType();
                }
            }
            foreach (object[] row in rows)
            {
                table.Rows.Add(row);
            }
        }
    }
}
