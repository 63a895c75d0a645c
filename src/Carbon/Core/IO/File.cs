using System.IO;
using System.Text;

namespace Carbon.Core.IO
{
	/// <summary>
	/// File access for the engine's data files (here over System.IO).
	/// </summary>
	public static class File
	{
		public static bool Exists(string path)
		{
			return System.IO.File.Exists(path);
		}

		/// <summary>
		/// Opens a UTF-8 text file for reading. With <paramref name="detectEncodingFromByteOrderMarks"/> a byte order
		/// mark at the start of the file selects the encoding instead.
		/// </summary>
		public static TextReader OpenText(string path, bool detectEncodingFromByteOrderMarks)
		{
			return new StreamReader(path, Encoding.UTF8, detectEncodingFromByteOrderMarks);
		}
	}
}
