/*
 * Checks that a ConfigTable loaded from rows of strings reports its size, header and name, parses
 * typed cells, and reports failures with spreadsheet-style cell names. The first row is the
 * header, so data row 0 is sheet row 2, and the pear row is short, with only three cells.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Generic;
using DRARITEC.Generic.Config;
using Xunit;
using Assert = Xunit.Assert;

namespace Tests.Generic
{
    public class ConfigTableTests
    {
        [Flags]
        private enum Kind { A = 1, B = 2, C = 4 }

        /// <summary>
        /// Table sets the required headers and exposes int validation of a single cell to the
        /// tests.
        /// </summary>
        private class Table : ConfigTable
        {
            public Table(params string[] header)
            {
                HeaderToValidate = header;
            }

            public bool CheckInt(int row, int col) { return Validation(row, col, ValidateInt); }
        }

        /// <summary>
        /// The given names become the required headers; the rows loaded are the header, two data
        /// rows and the readable name.
        /// </summary>
        private static Table Load(params string[] header)
        {
            var table = new Table(header);
            table.LoadData(new[]
            {
                new[] { "ID", "Count", "Rate", "Date", "Time", "Kind", "Range", "Props" },
                new[] { "apple", "3", "1,5", "3", "0.25", "A | C", "(4;1)", "Hp = 10, hp=2,, Speed=x" },
                new[] { "pear", "x", " " },
            }, new[] { "items.csv" });
            return table;
        }

        [Fact]
        public void LoadsStringTable()
        {
            var table = Load();

            Assert.Equal(2, table.RowsCount);
            Assert.Equal(8, table.ColumnsCount);
            Assert.Equal("ID", table.Header[0]);
            Assert.Equal("items.csv", table.ReadableName);
            // Cell (1,2) holds only a space and (1,5) lies past the short row's end, so both count
            // as empty, while 'x' does not.
            Assert.True(table.CellIsEmpty(1, 2));
            Assert.True(table.CellIsEmpty(1, 5));
            Assert.False(table.CellIsEmpty(1, 1));
            // Validate passes because this table was built with no required headers.
            Assert.True(table.Validate());
        }

        [Fact]
        public void TypedGetters()
        {
            var table = Load();

            Assert.Equal(3, table.GetInt(0, 1));
            // "1,5" parses as 1.5, so a comma is taken as the decimal sign.
            Assert.Equal(1.5f, table.GetFloat(0, 2));
            Assert.Equal("apple", table.GetString(0, 0));
            Assert.Equal(new StringID("APPLE"), table.GetID(0, 0));
            // Date cell 3 becomes 2 January 1900, a day count from a spreadsheet-style base.
            Assert.Equal(new DateTime(1900, 1, 2), table.GetDate(0, 3));
            // Time 0.25 is a fraction of a day: 0.25 × 24 = 6 hours.
            Assert.Equal(TimeSpan.FromHours(6), table.GetTimeSpan(0, 4));
            // Flag names are joined by '|', with spaces allowed around them.
            Assert.Equal(Kind.A | Kind.C, table.GetEnum<Kind>(0, 5));
            var range = table.GetRange(0, 6);
            // "(4;1)" gives lower 1 and upper 4, so the bounds are ordered whatever order they are
            // written in.
            Assert.Equal(new[] { 1, 4 }, new[] { range.Lower, range.Upper });
            Assert.Equal(new FloatRange(1, 4), table.GetFloatRange(0, 6));
            var props = table.GetKeyValueList(0, 7);
            // Keys are lower-cased, so 'Hp' and 'hp' merge into one list in order, and the empty
            // item between the double comma adds no value to either.
            Assert.Equal(new List<string> { "10", "2" }, props["hp"]);
            Assert.Equal(new List<string> { "x" }, props["speed"]);
        }

        [Fact]
        public void ValidationMessagesNameSpreadsheetCells()
        {
            var table = Load();
            var failures = new List<string>();
            table.ValidationFailed += (t, row, col, msg) => failures.Add(ConfigValidationMessage.Format(t, row, col, msg));

            Assert.True(table.CheckInt(0, 1));
            // Row 1 column 1 holds 'x', and row 1 column 7 lies past the short row, which gives
            // the two messages below through the ValidationFailed handler.
            Assert.False(table.CheckInt(1, 1));
            Assert.False(table.CheckInt(1, 7));
            // Cell names count rows from 1 with the header first, so data row 1 is 3, and name
            // columns by letter, so 1 is B and 7 is H.
            Assert.Equal(new[]
            {
                "Table items.csv cell [3, B] value 'x' : Can't validate as Int",
                "Table items.csv cell [3, H] : Out of table range",
            }, failures);

            var error = Assert.Throws<ConfigValidationException>(() => table.GetInt(1, 1));
            Assert.StartsWith("Table items.csv cell [3, B] value 'x' : Can't parse as Integer : ", error.Message);
            // Column 26 is past Z and is named AA, as in spreadsheets.
            Assert.Equal("Table items.csv cell [2, AA] : Out of table range", ConfigValidationMessage.Format(table, 0, 26, "Out of table range"));
            Assert.Equal("Table items.csv row 3 : Validation failed", ConfigValidationMessage.Format(table, 1));
            // Missing headers are reported in upper case and matching ignores case: 'id' is found
            // as ID, but 'weight' is not found.
            Assert.Equal("Table items.csv : Headers are not valid! Missing value WEIGHT!",
                Assert.Throws<ConfigValidationException>(() => Load("id", "weight").Validate()).Message);
            // Typed getters throw on text that is not an enum name or a date instead of returning
            // a default.
            Assert.Throws<ConfigValidationException>(() => table.GetEnum<Kind>(0, 0));
            Assert.Throws<ConfigValidationException>(() => table.GetDate(0, 2));
        }
    }
}
