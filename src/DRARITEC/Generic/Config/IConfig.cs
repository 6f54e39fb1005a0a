/*
 * Loads, validates and serves config tables by type, or by type and name, and parses a single
 * table from a StreamReader.
 */
#region

using System;
using System.IO;

#endregion

namespace DRARITEC.Generic.Config
{
	public interface IConfig
	{
		T GetTable<T>() where T : class, IConfigTable;
		T GetTable<T>(string name) where T : class, INamedConfigTable;
		void LoadAll();
		bool ValidateAll(Action<string> errorHandler);
		T LoadTable<T>(StreamReader reader) where T : class, IConfigTable, new();
	}
}
