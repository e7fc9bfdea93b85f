// Stand-in for the standalone file-browser plug-in (CYTATOR.StandaloneFileBrowser): the OS file dialogs become a question on the console.
using System;
using System.IO;
using System.Linq;

namespace CYTATOR.StandaloneFileBrowser
{
    /// <summary>
    /// A named group of file extensions offered by a dialog, e.g. ("Images", "png", "jpg").
    /// </summary>
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    /// <summary>
    /// File dialogs. Each prints its title, folder and choices to standard output and reads the
    /// path from one line of standard input. A relative answer is taken inside the offered folder.
    /// An empty answer, or no input left, means the dialog was cancelled: the result is "".
    /// </summary>
    public static class FileBrowser
    {
        /// <summary>
        /// Asks for a file to save to.
        /// </summary>
        public static string SaveFile(string title, string directory, string defaultName, string[] extensions)
        {
            return Ask("Save file", title, directory, defaultName, Describe(extensions));
        }

        /// <summary>
        /// Asks for a file to save to and passes the answer ("" when cancelled) to
        /// <paramref name="cb"/>.
        /// </summary>
        public static void SaveFileAsync(Action<string> cb, string title, string directory, string defaultName, string[] extensions)
        {
            string path = SaveFile(title, directory, defaultName, extensions);
            cb?.Invoke(path);
        }

        /// <summary>
        /// Asks for one existing file to open.
        /// </summary>
        public static string OpenSingleFile(string title, string directory, string[] extensions)
        {
            return Ask("Open file", title, directory, null, Describe(extensions));
        }

        /// <summary>
        /// Asks for one existing file to open.
        /// </summary>
        public static string OpenSingleFile(string title, string directory, ExtensionFilter[] extensions)
        {
            string filters = extensions == null
                ? string.Empty
                : string.Join("; ", extensions.Select(filter => filter.Name + " (" + Describe(filter.Extensions) + ")"));
            return Ask("Open file", title, directory, null, filters);
        }

        private static string Describe(string[] extensions)
        {
            return extensions == null ? string.Empty : string.Join(", ", extensions.Select(extension => "*." + extension));
        }

        private static string Ask(string kind, string title, string directory, string defaultName, string filters)
        {
            Console.Out.WriteLine("[" + kind + "] " + title);
            Console.Out.WriteLine("  Folder: " + directory);
            if (!string.IsNullOrEmpty(defaultName))
            {
                Console.Out.WriteLine("  Default name: " + defaultName);
            }
            if (!string.IsNullOrEmpty(filters))
            {
                Console.Out.WriteLine("  Types: " + filters);
            }
            Console.Out.Write("  Path (empty to cancel): ");
            Console.Out.Flush();

            string answer = Console.In.ReadLine();
            Console.Out.WriteLine();
            answer = answer?.Trim();
            if (string.IsNullOrEmpty(answer))
            {
                return string.Empty;
            }
            if (!Path.IsPathRooted(answer) && !string.IsNullOrEmpty(directory))
            {
                answer = Path.Combine(directory, answer);
            }
            return answer;
        }
    }
}
