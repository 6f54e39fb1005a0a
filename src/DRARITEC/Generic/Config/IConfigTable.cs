/*
 * A table of string cells loaded from a jagged string array, optionally with source files, then
 * validated, processed and read by row and column.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace DRARITEC.Generic.Config
{
	public interface IConfigTable
	{
		/// <summary>
		/// Raised with the table, two integers and a string whenever validation reports a failure.
		/// </summary>
		event Action<IConfigTable, int, int, string> ValidationFailed;

		string Type { get; }
		string ReadableName { get; }
		IEnumerable<string[]> Rows { get; }
		string[] Header { get; }
		IEnumerable<string> SourceFiles { get; }

		void LoadData(string[][] stringTable, IEnumerable<string> sourceFiles);
		void LoadData(string[][] stringTable);
		bool Validate();
		void Process();
		void DropData();

		int GetInt(int row, int column);
		float GetFloat(int row, int column);
		string GetString(int row, int column);
		bool CheckCell(int row, int column);
	}
}
