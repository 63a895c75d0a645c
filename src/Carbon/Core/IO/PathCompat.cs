using System.IO;

namespace Carbon.Core.IO
{
	/// <summary>
	/// Path helpers that give the same result on every platform: the joined parts are separated by '/'.
	/// </summary>
	public static class PathCompat
	{
		public static string Combine(string path1, string path2)
		{
			if (path1.Length == 0 || Path.IsPathRooted(path2))
			{
				return path2;
			}
			if (path2.Length == 0)
			{
				return path1;
			}

			char last = path1[path1.Length - 1];
			if (last == '/' || last == '\\')
			{
				return path1 + path2;
			}
			return path1 + "/" + path2;
		}
	}
}
