/*
 * Compares a file's extension with the given one after stripping leading dots from both, using a
 * case-sensitive ordinal comparison.
 */
using System.IO;


public static class FileInfoExtension
{
	public static bool EqualsExtension(this FileInfo fileInfo, string extension)
	{
		return fileInfo.Extension.TrimStart('.').Equals(extension.TrimStart('.'));
	}
}
