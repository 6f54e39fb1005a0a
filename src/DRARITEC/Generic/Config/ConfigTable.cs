using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DRARITEC.Generic.Extensions;
using DRARITEC.Generic.Monads;

namespace DRARITEC.Generic.Config
{
  /// <summary>
  /// Configuration table base class. It offers service for operations at the one:many table (list).
  /// </summary>
  public abstract class ConfigTable : IConfigTable
  {
    /// <summary> Errors handler. </summary>
    public event Action<IConfigTable, int, int, string> ValidationFailed;

    /// <summary> The string tables contents. </summary>
    protected string[][] _table;

    /// <summary> Source header. </summary>
    protected string[] _header;

    /// <summary> Headers to validate. </summary>
    protected virtual string[] HeaderToValidate { get; set; }

    /// <summary> Number of rows in the table. </summary>
    public int RowsCount { get; protected set; }

    /// <summary> Maximum columns number of the table. </summary>
    public int ColumnsCount { get; protected set; }

    /// <summary> Config type. </summary>
    public string Type { get { return GetType().ToString(); } }

    /// <summary> Config name. </summary>
    public string ReadableName { get { return String.Join(", ", SourceFiles.ToArray()); } }

    /// <summary> The table contents. </summary>
    public IEnumerable<string[]> Rows { get { return _table.ToList(); } }

    /// <summary> The table Header. </summary>
    public string[] Header { get { return _header; } }

    /// <summary> Sources of config file paths + names. </summary>
    protected string[] _sourceFiles = new string[0];

    /// <summary> Sources of config file paths + names. </summary>
    public IEnumerable<string> SourceFiles { get { return _sourceFiles; } }

    /// <summary> Parses string2d into table. </summary>
    public virtual void LoadData(string[][] stringTable, IEnumerable<string> sourceFiles)
    {
      // Row 0 is the header and data starts after it, so data index 0 is spreadsheet row 2. Empty
      // input gives an empty header and no rows.
      _header = stringTable.Length > 0 ? stringTable[0] : new string[] { };
      _table = stringTable.Length > 1 ? stringTable.Skip(1).ToArray() : new string[][] { };
      _sourceFiles = sourceFiles != null ? sourceFiles.ToArray() : new string[] { };
      RowsCount = _table.Length;
      // Width compares the header with the first data row only. Later rows may differ in length,
      // which CheckCell handles per row.
      ColumnsCount = RowsCount > 0 ? Mathf.Max(_header.Length, _table[0].Length) : _header.Length;
    }

    /// <summary> Parses string2d into table. </summary>
    public virtual void LoadData(string[][] stringTable)
    {
      LoadData(stringTable, null);
    }

    /// <summary> Checks if all data in the correct format. </summary>
    public virtual bool Validate()
    {
      // A header problem throws ConfigValidationException instead of raising ValidationFailed.
      // Otherwise this always returns true.
      ValidateHeader();

      return true;
    }

    /// <summary> Processes the data after validation (optional). </summary>
    public virtual void Process() { }

    /// <summary> Frees the data after validation (optional). </summary>
    public void DropData()
    {
      // After this, Rows, CheckCell, the getters and ToString have no table to read.
      _table = null;
      _header = null;
    }

    /// <summary> Checks the cell for exceeding the dimensions of the table. </summary>
    public bool CheckCell(int row, int column)
    {
      // Rows can be ragged, so the column is checked against that row's own length.
      return row >= 0 && row < _table.Length && column >= 0 && column < _table[row].Length;
    }

    /// <summary> Checks the cell for emptiness (except exceeding the crop table). </summary>
    public bool CellIsEmpty(int row, int column)
    {
      // A cell outside the table counts as empty.
      return !CheckCell(row, column) || _table[row][column].IsBlank();
    }

    /// <summary> Returns Int value at the cell. </summary>
    public int GetInt(int row, int column)
    {
      try
      {
        // Only format and range errors are wrapped. A number beyond Int32 throws OverflowException
        // unchanged.
        return Int32.Parse(_table[row][column]);
      }
      catch (FormatException ex)
      {
        throw new ConfigValidationException(this, row, column, "Can't parse as Integer : " + ex.Message);
      }
      catch (IndexOutOfRangeException)
      {
        throw new ConfigValidationException(this, row, column, "Out of table range");
      }
    }

    /// <summary> Returns Float value at the cell. </summary>
    public float GetFloat(int row, int column)
    {
      try
      {
        return Parse.ToFloat(_table[row][column]);
      }
      catch (FormatException ex)
      {
        throw new ConfigValidationException(this, row, column, "Can't parse as Float : " + ex.Message);
      }
      catch (IndexOutOfRangeException)
      {
        throw new ConfigValidationException(this, row, column, "Out of table range");
      }
    }

    /// <summary> Returns String value at the cell. </summary>
    public string GetString(int row, int column)
    {
      try
      {
        return _table[row][column];
      }
      catch (IndexOutOfRangeException)
      {
        throw new ConfigValidationException(this, row, column, "Out of table range");
      }
    }

    /// <summary> Returns ID-string value at the cell. </summary>
    public StringID GetID(int row, int column)
    {
      try
      {
        return new StringID(_table[row][column]);
      }
      catch (IndexOutOfRangeException)
      {
        throw new ConfigValidationException(this, row, column, "Out of table range");
      }
    }

    /// <summary> Returns DateTime value at the cell. </summary>
    public DateTime GetDate(int row, int column)
    {
      // The IndexOutOfRangeException handler must stay ahead of the general one, or C# rejects the
      // order.
      try
      {
        // Only whole serial numbers parse, so a fractional cell is reported as a Date error. Minus
        // 2 maps serial 2 to the base day and serial 3 to the next.
        Int32 val = Int32.Parse(_table[row][column]); // Excel keeps DateTime as fractional days since 1900-like date.
        return new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddDays(val - 2);
      }
      catch (IndexOutOfRangeException)
      {
        throw new ConfigValidationException(this, row, column, "Out of table range");
      }
      catch (Exception ex)
      {
        throw new ConfigValidationException(this, row, column, "Can't parse as Date : " + ex.Message);
      }
    }

    /// <summary> Returns TimeSpan value at the cell. </summary>
    public TimeSpan GetTimeSpan(int row, int column)
    {
      try
      {
        // Only a FormatException from the numeric route falls through to TimeSpan.Parse. Other
        // failures go to the outer handlers.
        try
        {
          float cntDays = Parse.ToFloat(_table[row][column]);  // Excel keeps time as fractional days (0.25 = 1/4)
          // Each unit takes the fraction of the unit above, truncated by the casts: 1.5 gives 1
          // day 12 hours, 0.25 gives 6 hours.
          float cntHours = 24f * MathUtils.Fpart(cntDays);
          float cntMinutes = 60f * MathUtils.Fpart(cntHours);
          float cntSeconds = 60f * MathUtils.Fpart(cntMinutes);

          return new TimeSpan((int)cntDays, (int)cntHours, (int)cntMinutes, (int)cntSeconds);
        }
        catch (FormatException) { }

        return TimeSpan.Parse(_table[row][column]);  // In case it is parsable as TimeSpan
      }
      catch (IndexOutOfRangeException)
      {
        throw new ConfigValidationException(this, row, column, "Out of table range");
      }
      catch (Exception ex)
      {
        throw new ConfigValidationException(this, row, column, "Can't parse as TimeSpan : " + ex.Message);
      }
    }

    /// <summary> Returns strongly typed Enum value at the cell. </summary>
    public T GetEnum<T>(int row, int column)
    {
      try
      {
        Type enumType = typeof(T);
        int result = 0;

        // Names in a [Flags] cell such as "A | B" are ORed, matched case-sensitively. The int
        // casts need an enum whose underlying type is int.
        foreach (string s in EnumStrings<T>(_table[row][column]))
          result |= (int)Enum.Parse(enumType, s);

        return (T)(object)result;
      }
      catch (ArgumentException)
      {
        throw new ConfigValidationException(this, row, column, "Can't parse as enum " + typeof(T).Name);
      }
      catch (IndexOutOfRangeException)
      {
        throw new ConfigValidationException(this, row, column, "Out of table range");
      }
    }

    /// <summary> Returns Range value at the cell. </summary>
    public Range GetRange(int row, int column)
    {
      try
      {
        return Range.Parse(GetString(row, column));
      }
      catch (FormatException ex)
      {
        throw new ConfigValidationException(this, row, column, "Can't parse as Range : " + ex.Message);
      }
      catch (IndexOutOfRangeException)
      {
        throw new ConfigValidationException(this, row, column, "Out of table range");
      }
    }

    /// <summary> Returns Range values at the cell. </summary>
    public FloatRange GetFloatRange(int row, int column)
    {
      try
      {
        return FloatRange.Parse(GetString(row, column));
      }
      catch (FormatException ex)
      {
        throw new ConfigValidationException(this, row, column, "Can't parse as FloatRange : " + ex.Message);
      }
      catch (IndexOutOfRangeException)
      {
        throw new ConfigValidationException(this, row, column, "Out of table range");
      }
    }

    /// <summary>
    /// Returns key values as dictionary of string.
    /// The format is "Key1=Value1, Key2=Value2"
    /// </summary>
    public MultiValueDictionary<string, string> GetKeyValueList(int row, int col)
    {
      try
      {
        var dict = new MultiValueDictionary<string, string>();
        // Entries split on commas and empty ones are dropped. Keys are trimmed and lower-cased,
        // values are trimmed, and text after a second '=' is ignored: "Hp = 10=x" gives hp -> 10.
        _table[row][col].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(x => x.Split('='))
                        .ForEach(x => dict.Add(x[0].Trim().ToLower(), x[1].Trim()));

        return dict;
      }
      catch (IndexOutOfRangeException) when (!CheckCell(row, col))
      {
        throw new ConfigValidationException(this, row, col, "Out of table range");
      }
      catch (Exception ex)
      {
        throw new ConfigValidationException(this, row, col,
            "Can't parse as Name=Value, [Name=Value] ... : " + ex.Message);
      }
    }

    #region String Validation

    protected bool ValidateFilename(string value)
    {
      // Needs exactly three ASCII letters after the dot: "icon_1.png" passes, "icon.jpeg" fails.
      return new System.Text.RegularExpressions.Regex(@"^[\w,\s-]+\.[A-Za-z]{3}$").IsMatch(value);
    }

    protected bool ValidateString(string value) { return value.Length > 0; }
    protected bool ValidateID(string value)
    {
      // Must be non-empty. char.IsLetterOrDigit also admits non-ASCII letters and digits.
      return value.Length > 0 && value.All(x => char.IsLetterOrDigit(x) || x == '-' || x == '_');
    }

    protected bool ValidateUniqueID(string value, HashSet<string> set)
    {
      // On success the lower-cased ID is added to the set, so a repeat fails whatever its case. An
      // invalid ID is rejected before it is recorded.
      return ValidateID(value) && set.Add(value.ToLower());
    }


    #endregion // String

    #region Numeric Validation

    protected bool ValidateInt(string value)
    {
      int tmp;
      return Int32.TryParse(value, out tmp);
    }

    protected bool ValidatePositiveInt(string value)
    {
      int tmp;
      // Zero passes here.
      return Int32.TryParse(value, out tmp) && tmp >= 0;
    }

    protected bool ValidateIntOrEmpty(string value)
    {
      return value.IsBlank() || ValidateInt(value);
    }

    protected bool ValidateFloat(string value)
    {
      return Utils.Try(() => Parse.ToFloat(value));
    }

    protected bool ValidatePositiveFloat(string value)
    {
      // Zero fails here, unlike ValidatePositiveInt.
      return ValidateFloat(value) && Parse.ToFloat(value) > 0;
    }

    protected bool ValidateFloatOrEmpty(string value)
    {
      return value.IsBlank() || Utils.Try(() => Parse.ToFloat(value));
    }

    protected bool ValidateDouble(string value)
    {
      return Utils.Try(() => Parse.ToDouble(value));
    }

    protected bool ValidateDoubleOrEmpty(string value)
    {
      return value.IsBlank() || Utils.Try(() => Parse.ToDouble(value));
    }

    protected bool ValidateDecimal(string value)
    {
      decimal tmp;
      return decimal.TryParse(value, out tmp);
    }

    protected bool ValidateBinaryInt(string value)
    {
      int tmp;
      return Int32.TryParse(value, out tmp) && (tmp == 0 || tmp == 1);
    }

    #endregion // Numeric

    #region Specific Validation
    protected bool ValidateBool(string value)
    {
      bool tmp;
      // Only "true" or "false" in any letter case pass; "1" fails.
      return bool.TryParse(value, out tmp);
    }

    protected bool ValidateEnum<T>(string value)
    {
      // Every '|' part must be a defined name, case-sensitive. Numeric text fails.
      foreach (string s in EnumStrings<T>(value))
        if (!Enum.IsDefined(typeof(T), s))
          return false;

      return true;
    }

    protected bool ValidateRange(string value)
    {
      return Utils.Try(() => Range.Parse(value));
    }

    protected bool ValidateFloatRange(string value)
    {
      return Utils.Try(() => FloatRange.Parse(value));
    }

    /// <summary> Validates an array, separating with a custom char. </summary>
    protected bool ValidateIntArray(string value, char separator)
    {
      int dummyInt; // i would use int.tryparse( xx, out _ ), but compiler does not support C#7
      string[] separatedValues = value.Split(separator);

      // Split always yields at least one part, and an empty part fails, so "" and "1,2," are
      // rejected. Surrounding spaces are allowed, so "1, 2" passes with ','.
      return separatedValues.Length > 0 && separatedValues.Select(s => int.TryParse(s, out dummyInt)).Aggregate((b1, b2) => b1 & b2);
    }

    /// <summary> "Numeric or String" value. </summary>
    protected bool ValidateEnumFromInt<T>(string value)
    {
      // A cell that parses whole as an integer passes whatever its value. Otherwise each part must
      // be a defined name.
      foreach (string s in EnumStrings<T>(value))
        if (!ValidateInt(value) && !Enum.IsDefined(typeof(T), s))
          return false;

      return true;
    }

    protected bool ValidateEnumOrEmpty<T>(string value)
    {
      // There is no '|' splitting here, so flag combinations fail. Whitespace-only text is not
      // treated as empty.
      return string.IsNullOrEmpty(value) || Enum.IsDefined(typeof(T), value);
    }

    protected bool ValidateDate(string value)
    {
      int val;
      // Only positive whole numbers pass, matching GetDate's integer parse.
      return Int32.TryParse(value, out val) && val > 0;
    }

    protected bool ValidateTimeSpan(string value)
    {
      TimeSpan tmp;
      // Accepts either route GetTimeSpan takes: day fractions, then TimeSpan text.
      return Utils.Try(() => Parse.ToFloat(value))
        || TimeSpan.TryParse(value, out tmp);
    }

    /// <summary>
    /// Validates key values for.
    /// The format is "Key1=Value1, Key2=Value2"
    /// </summary>
    public bool ValidateKeyValueList(string value)
    {
      // Each entry needs an '=' and an ID-shaped key; values are not checked. An empty string
      // passes.
      foreach (var keyVal in value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('=')))
      {
        if (keyVal.Length < 2)
          return false;

        if (!ValidateID(keyVal[0].Trim()))
          return false;
      }

      return true;
    }

    #endregion // Specyfic
    #region Table Validation

    /// <summary> Validates the table cell according the assigned rules </summary>
    protected bool Validation(int row, int col, Predicate<string> validator)
    {
      // Failures go to ValidationFailed and return false instead of throwing, so one pass reports
      // every bad cell. With no subscriber they go unseen.
      if (!CheckCell(row, col))
      {
        DispatchOnValidationFailedEvent(this, row, col, "Out of table range");
        return false;
      }

      string val = _table[row][col];
      if (!validator(val))
      {
        // The message comes from the validator's method name, so ValidateInt reports "Int".
        ValidationFail(row, col, "Can't validate as " + validator.Method.Name.TrimStart("Validate", StringComparison.InvariantCulture));
        return false;
      }

      return true;
    }

    /// <summary> Validates the table cell according the assigned rules </summary>
    protected bool Validation(int row, int col, Func<int, int, bool> validator)
    {
      if (!CheckCell(row, col))
      {
        DispatchOnValidationFailedEvent(this, row, col, "Out of table range");
        return false;
      }

      if (!validator(row, col))
      {
        ValidationFail(row, col, "Can't validate as " + validator.Method.Name.TrimStart("Validate", StringComparison.InvariantCulture));
        return false;
      }

      return true;
    }

    /// <summary> Validates custom condition. </summary>
    protected bool Validation(int row, int col, Func<bool> validator, string msg)
    {
      // There is no bounds check here; row and column only place the report.
      if (!validator())
      {
        ValidationFail(row, col, msg);
        return false;
      }

      return true;
    }

    /// <summary> Validation failed, "negative" version for short syntax. </summary>
    protected bool ValidationFail(int row, int column, string msg = null)
    {
      DispatchOnValidationFailedEvent(this, row, column, msg);

      // Always false, so callers can write return ValidationFail(...).
      return false;
    }

    protected void DispatchOnValidationFailedEvent(IConfigTable table, int row, int column, string msg = null)
    {
      if (ValidationFailed != null)
        this.ValidationFailed(this, row, column, msg);
    }

    #endregion Validation

    /// <summary> Returns string array of enum values.</summary>
    private static string[] EnumStrings<T>(string str)
    {
      Type enumType = typeof(T);
      // Splitting happens only for [Flags] enums whose text holds '|'. Spaces split too, so "A |
      // B" yields A and B. Other text stays one item.
      if (enumType.GetCustomAttributes(typeof(FlagsAttribute), true).Any() && str.IndexOf('|') != -1)
        return str.Split(new[] { '|', ' ' }, StringSplitOptions.RemoveEmptyEntries);
      else
        return new[] { str };
    }

    /// <summary>
    /// Checks the header field names by the rules of standard
    /// </summary>
    protected void ValidateHeader()
    {
      if (HeaderToValidate == null) return;

      // Only the header side is lower-cased, so HeaderToValidate entries must be lower case. Extra
      // columns and order are not checked. The first missing name throws.
      var lowerHeader = Header.Map(h => h.ToLower()).ToList();
      HeaderToValidate.ForEach((h, i) =>
      {
        if (!lowerHeader.Contains(h))
          throw new ConfigValidationException(this, -1, -1,
              string.Format("Headers are not valid! Missing value {0}!", h.ToUpper()));
      });
    }

    public override string ToString()
    {
      string res = string.Empty;

      // Covers data rows only, not the header. Each cell is followed by a space.
      for (var r = 0; r < _table.Length; r++)
      {
        for (var c = 0; c < _table[r].Length; c++)
        {
          res += _table[r][c] + " ";
        }
        res += "\n";
      }

      return res;
    }

    // converting excel notation into code indexes
    protected static int CI(char alpha) { return alpha - 'A'; } // column 1 -> A
    /// <summary>
    /// CI('A') is 0 and CI('C') is 2, for single letters only. RI(2) is 0 because spreadsheet row 1
    /// holds the header.
    /// </summary>
    protected static int RI(int row) { return row - 2; }                 // row 1 -> row 0 ; row 3 -> row 2 (skipping header)
  };

  /// <summary> Configuration validation exception. </summary>
  public class ConfigValidationException : Exception
  {
    private readonly IConfigTable _table;
    private readonly string _message;
    private readonly int _row = -1;
    private readonly int _column = -1;

    /// <summary>
    /// A value of -1 means no row or column; the message then names only the table.
    /// </summary>
    public ConfigValidationException(IConfigTable table, int row = -1, int column = -1,
        string message = null)
    {
      _table = table;
      _row = row;
      _column = column;
      _message = message;
    }

    public override string Message
    {
      get
      {
        // Formatted on every read, quoting the cell from the table as it stands then.
        return ConfigValidationMessage.Format(_table, _row, _column, _message);
      }
    }

    public IConfigTable Table { get { return _table; } }
    public int Row { get { return _row; } }
    public int Column { get { return _column; } }

    /// <summary>
    /// The text without table name or cell position.
    /// </summary>
    public string ShortMessage { get { return _message; } }
  }
}
