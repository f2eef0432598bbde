using System;
using System.Collections;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using UniversalMapper_05;
using Xunit;

namespace UniversalMapper_05.Tests
{
    /// <summary>
    /// Create Local Code Store (Window2) and Create Standard Code Store (Window3), on an SQLite file
    /// that stands in for the .mdb file.
    /// </summary>
    public class AccessFilesTests : IDisposable
    {
        private readonly string database = Path.GetTempFileName();
        private readonly AccessFiles access = new AccessFiles();

        public AccessFilesTests()
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                // The repeats are what the tests check: Labs has FLU/POS/North twice and CBC with
                // a Null Result, and Codes has the 100/Influenza row twice.
                command.CommandText =
                    "create table Labs ([Test Name] text, Result text, Site text);" +
                    "insert into Labs values ('FLU', 'POS', 'North'), ('FLU', 'POS', 'North'), ('FLU', 'NEG', 'South'), ('CBC', null, 'North');" +
                    "create table Codes (code text, name text, description text);" +
                    "insert into Codes values ('200', 'Measles', 'Rubeola'), ('100', 'Influenza', 'Flu'), ('100', 'Influenza', 'Flu');";
                command.ExecuteNonQuery();
            }
            SqliteConnection.ClearAllPools();
        }

        public void Dispose()
        {
            File.Delete(database);
        }

        [Fact]
        public void ListsTablesAndFieldsOfOneTable()
        {
            Assert.Equal(new object[] { "Codes", "Labs" }, access.GetTableNames(database).ToArray());
            Assert.Equal(new object[] { "Test Name", "Result", "Site" }, access.GetFieldName(database, "Labs").ToArray());
        }

        [Fact]
        public void LocalCodesOfOneColumnAreDistinctAndOrdered()
        {
            // The name holds a space, so it needs brackets. Test Name holds FLU three times and
            // CBC once, so the test expects two distinct codes, sorted with CBC first. The
            // placeholder columns hold one space.
            DataTable codes = access.LocalCodes(database, "Labs", "lclcd", "[Test Name]").Tables["Labs"];

            Assert.Equal(2, codes.Rows.Count);
            Assert.Equal("CBC", codes.Rows[0]["lclcd"]);
            Assert.Equal("FLU", codes.Rows[1]["lclcd"]);
            Assert.Equal(" ", codes.Rows[1]["Codesetname"]);
            Assert.Equal(" ", codes.Rows[1]["Codesetno"]);
        }

        [Fact]
        public void LocalCodesJoinColumnsWithSpacesAndEmptyCellEmptiesCode()
        {
            DataTable two = access.LocalCodes(database, "Labs", "lclcd", "[Test Name]", "[Result]").Tables["Labs"];
            Assert.Equal(3, two.Rows.Count);
            Assert.True(two.Rows[0].IsNull("lclcd"));
            Assert.Equal("FLU NEG", two.Rows[1]["lclcd"]);
            Assert.Equal("FLU POS", two.Rows[2]["lclcd"]);

            // Adding Site still gives three distinct values, because both FLU POS rows are North.
            // FLU POS North sorts last.
            DataTable three = access.LocalCodes(database, "Labs", "lclcd", "[Test Name]", "[Result]", "[Site]").Tables["Labs"];
            Assert.Equal(3, three.Rows.Count);
            Assert.Equal("FLU POS North", three.Rows[2]["lclcd"]);
            Assert.Equal(" ", three.Rows[2]["Codesetno"]);
        }

        [Fact]
        public void StandardCodesRenameColumnsAndKeepNoneLiteral()
        {
            // A quoted literal can be passed where a column is expected. Its value, NONE, fills
            // codesetnoalt on every row. The three Codes rows give two distinct rows, and 100
            // sorts first.
            DataTable codes = access.StandardCodes(database, "Codes", "[code]", "'NONE'", "[name]", "[description]").Tables["Codes"];

            Assert.Equal(2, codes.Rows.Count);
            Assert.Equal("100", codes.Rows[0]["codesetno"]);
            Assert.Equal("NONE", codes.Rows[0]["codesetnoalt"]);
            Assert.Equal("Influenza", codes.Rows[0]["codesetname"]);
            Assert.Equal("Flu", codes.Rows[0]["codesetdesc"]);
        }
    }
}
