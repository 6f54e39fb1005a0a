/*
 * Builds a readable validation error: the table name, the cell or row in spreadsheet notation, the
 * cell value if it lies inside the table, then the message or a generic fallback.
 */
using System;
using System.Text;

namespace DRARITEC.Generic
{
  /// <summary> Formats validation message. </summary>
  public static class ConfigValidationMessage
  {
    private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    public static string Format(DRARITEC.Generic.Config.IConfigTable table, int row = -1, int column = -1,
        string msg = null)
    {
      var result = new StringBuilder();
      result.Append("Table ").Colorify(table.ReadableName);

      if (row >= 0 && column >= 0)
        result.Append(" cell [").Colorify(Row(row)).Append(", ").Colorify(Column(column)).Append("]");
      else if (row >= 0)
        result.Append(" row ").Colorify(Row(row));

      if (table.CheckCell(row, column))
        result.Append(" value '").Colorify(table.GetString(row, column)).Append("'");

      result.Append(" : ").Append(msg ?? "Validation failed");

      return result.ToString();
    }

    static StringBuilder Colorify(this StringBuilder sb, string str)
    {
      return sb.Append(str);
    }

    static String Column(int column)
    {
      String result = String.Empty;
      do
      {
        int n = column % Alphabet.Length;

        result = Alphabet[n] + result;

        // Subtracting 1 makes the letters bijective base-26; for 26: n=0 gives "A", column becomes
        // 0, giving "AA".
        column = column / Alphabet.Length - 1;
      } while (column >= 0);

      return result;
    }

    /// <summary>
    /// Adds one for 1-based numbering and one for the header row that LoadData strips.
    /// </summary>
    static String Row(int row) { return (row + 2).ToString(); }
  }
}
