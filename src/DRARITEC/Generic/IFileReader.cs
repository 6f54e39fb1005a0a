/*
 * Opens a file as a TextReader, with a separate try variant.
 */
#region

using System.IO;

#endregion

namespace DRARITEC.Generic
{
	public interface IFileReader
	{
		TextReader OpenFile(string filename);
		TextReader TryOpenFile(string filename);
	}
}
