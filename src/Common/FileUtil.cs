using System;
using System.IO;

namespace CYTATOR.Syverio.Common
{
	public static class FileUtil
	{
		public static readonly string ProgramFiles = Environment.ExpandEnvironmentVariables("%ProgramW6432%");
		public static readonly string ProgramFilesx86 = Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%");

		/// <summary>
		/// Normalises to forward slashes with a trailing slash, except UNC paths ("//srv/share"
		/// becomes "\\srv\share/"), which get backslashes after the server name. Leading and
		/// trailing whitespace is trimmed first.
		/// </summary>
		public static string FormatedPath(string path)
		{
			path = path.Trim().Replace('\\', '/');

			if (path.StartsWith("//"))
			{
				// Splitting into at most two parts keeps the rest of the path intact after the
				// server name.
				string[] server = path.Split(new[] { '/' }, 2, StringSplitOptions.RemoveEmptyEntries); // Get the server name
				path = @"\\" + server[0] + @"\" + (server.Length > 1 ? server[1] : string.Empty);
			}

			if (!path.EndsWith("/"))
			{
				path += "/";
			}

			return path;
		}

		/// <summary>
		/// Returns the full path of the executable, or null when it is found neither as given nor
		/// in a PATH folder. Environment variables in the name are expanded first.
		/// </summary>
		public static string FindExePath(string executableName)
		{
			executableName = Environment.ExpandEnvironmentVariables(executableName);

			if (File.Exists(executableName))
			{
				return Path.GetFullPath(executableName);
			}

			// PATH is only searched for a bare file name, never for a relative or absolute path
			// that already names a folder.
			if (Path.GetDirectoryName(executableName).Length == 0)
			{
				// Now search in the PATH variable
				var paths = (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(new[] { ';' });
				for (int i = 0; i < paths.Length; ++i)
				{
					var path = paths[i].Trim();
					if (!string.IsNullOrEmpty(path))
					{
						path = Path.Combine(path, executableName);
						if (File.Exists(path))
						{
							return Path.GetFullPath(path);
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns "name_N" with the first N that has no existing folder. A name already ending in
		/// "_number" continues from that number plus one, so "Take_3" yields at least "Take_4".
		/// </summary>
		public static string GetUntakenFolderName(string path, string folderName)
		{
			int takeNumber = 1;
			int underscoreIndex = folderName.LastIndexOf('_');

			// If the suffix does not parse, TryParse resets takeNumber to 0, so the search starts
			// at "name_0" and the underscore stays in the name.
			if (underscoreIndex >= 0 && int.TryParse(folderName.Substring(underscoreIndex).Replace("_", string.Empty), out takeNumber))
			{
				takeNumber++;
				folderName = folderName.Substring(0, underscoreIndex);
			}

			// path is concatenated directly, so it must already end with a separator, as
			// FormatedPath guarantees.
			while (Directory.Exists(path + folderName + "_" + takeNumber))
			{
				takeNumber++;
			}

			return folderName + "_" + takeNumber;
		}

		/// <summary>
		/// Generates a pseudo random name with regard to the prefix, date and a random 8 digits number.
		/// </summary>
		/// <param name="prefix">Prefix of the name to generate.</param>
		/// <param name="date">Date of the name to generate.</param>
		/// <returns>The generated name with the following format "[prefix]-[date]-[random8DigitsNumber]".</returns>
		public static string GenerateRandomPrefixedName(string prefix, string date)
		{
			// Seeding from the clock means two calls within the same tick give the same number.
			Random random = new Random((int) DateTime.Now.Ticks);
			prefix = prefix + '-';
			date = date + '-';
			// The upper bound is exclusive, so the value never exceeds 99999998, and D8 pads it to
			// eight digits.
			return prefix + date + random.Next(0, 99999999).ToString("D8");
		}

		/// <summary>
		/// Compute an available name in the specified <paramref name="path"/> folder from the prefixed name
		/// </summary>
		/// <param name="path">Folder to search in</param>
		/// <param name="fileName">File name to search in the folder</param>
		public static string GetUntakenFileName(string path, string fileName)
		{
			int counter = 1;
			string file = fileName;

			while(File.Exists(Path.Combine(path, file)))
			{
				file = Path.GetFileNameWithoutExtension(fileName) + "(" + counter + ")" + Path.GetExtension(fileName);
				
				counter++;
			}

			return file;
		}

		/// <summary>
		/// Generates a pseudo random name file with regard to the prefix and a random number of up to 8 digits.
		/// </summary>
		/// <param name="prefix">Prefix of the name to generate.</param>
        /// <param name="extension">Extension of the name to generate.</param>
        /// <returns>The generated name with the following format "[prefix]-[randomNumber].[extension]".</returns>
        public static string GeneratePrefixedNameFile(string prefix, string extension)
		{
			Random random = new Random((int)DateTime.Now.Ticks);
			prefix = prefix + '-';
			extension = '.' + extension;
			// Unlike GenerateRandomPrefixedName, the number is not padded, so its length varies.
			return prefix + random.Next(0, 99999999).ToString() + extension;
		}

		/// <summary>
		/// Strips characters that are invalid in file names, then trims the surrounding whitespace.
		/// </summary>
		public static string CheckFileName(string name)
		{
			return StringExtension.Remove(name, Path.GetInvalidFileNameChars()).Trim();
		}

		public static bool IsDirectoryEmpty(string path)
		{
			return Directory.GetDirectories(path).Length + Directory.GetFiles(path).Length == 0;
		}

		/// <summary>
		/// Check if a directory exists
		/// </summary>
		/// <param name="directory">Directory to check</param>
		/// <returns>The result of the check</returns>
		public static bool CheckDirectory(string directory)
		{
			return !string.IsNullOrEmpty(directory) && Directory.Exists(directory);
		}

        /// <summary>
        /// Check if a file exists
        /// </summary>
        /// <param name="path">File to check</param>
        /// <returns>The result of the check</returns>
        public static bool CheckFile(this string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Delete a file from a specified path
        /// </summary>
        /// <param name="path">The file to delete</param>
        /// <returns>A boolean that indicates whether the operation is successful or not.</returns>
        public static bool DeleteFile(string path)
		{
			var file = new FileInfo(path);

			// A locked file is left in place and reported as false rather than throwing.
			if (file.Exists && !IsFileLocked(file))
			{
				file.Delete();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Delete a folder from a specified path
		/// </summary>
		/// <param name="path">The folder to delete</param>
        /// <returns>A boolean that indicates whether the operation is successful or not.</returns>
        public static bool DeleteFolder(string path)
		{
            bool deleted = false;

            if (Directory.Exists(path))
            {
                try
                {
                    // Recursive delete. A locked file or folder only turns the result into false,
                    // but other exceptions still propagate.
                    Directory.Delete(path, true);
                    deleted = true;
                }
                catch (IOException)
                {
                    // In case the folder is locked
                }
            }

            return deleted;
        }

		public static void DeleteFileByExtension(string path, string extension)
		{
			var directory = new DirectoryInfo(path);
			FileInfo[] files = directory.GetFiles();

			foreach(FileInfo file in files)
			{
				// The comparison is case-sensitive and includes the dot, as in ".bin".
				if(file.Extension.Equals(extension))
					file.Delete();
			}
		}

		/// <summary>
		/// The file counts as locked when it cannot be opened exclusively for reading, which
		/// includes the case where it no longer exists.
		/// </summary>
		public static bool IsFileLocked(FileInfo file)
		{
			FileStream stream = null;
			try
			{
				stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
			}
			catch (IOException)
			{
				//the file is unavailable because it is:
				//still being written to
				//or being processed by another thread
				//or does not exist (has already been processed)
				return true;
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}

			//file is not locked
			return false;
		}

		/// <summary>
		/// Returns the float value in megaoctet unit from a stored byte unit value.
		/// </summary>
		public static float FromBytesToMegaOctet(float bytes)
		{
			return bytes / (float)Math.Pow(1024, 2);
		}

		/// <summary>
		/// Returns the float value in gigaoctet unit from a stored byte unit value.
		/// </summary>
		public static float FromBytesToGigaOctet(float bytes)
		{
			return bytes / (float)Math.Pow(1024, 3);
		}

		/// <summary>
		/// Convert a value in byte to human readble number
		/// </summary>
		/// <param name="bytes">Bytes value to convert</param>
		/// <returns>A formated with <paramref name="bytes"/> value, to be more precise in Mb/Gb</returns>
		public static string BytesAsFormatedString(float bytes)
		{
			// Example: 1610612736 bytes is 1.5 GB and is shown as "1.50 GB". Exactly 1024^3 bytes
			// stays in MB and is shown as "1,024.00 MB".
			bool isOverGigaOctet = bytes > Math.Pow(1024, 3);
			return isOverGigaOctet ? GetGigabyteFormated(bytes) : GetMegabyteFormated(bytes);
		}

		private static string GetGigabyteFormated(float bytes)
		{
			return I18n.Tr("{0} GB", FromBytesToGigaOctet(bytes).ToString("n2"));
		}

		private static string GetMegabyteFormated(float bytes)
		{
			return I18n.Tr("{0} MB", FromBytesToMegaOctet(bytes).ToString("n2"));
		}
	}
}
