// Stand-in for the maker's XmasCE.IO.Profile library: INI files, key=value;key=value argument
// text and a recursive folder copy, with only the members the updater calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace XmasCE.IO.Profile
{
    public class iProfile
    {
        private readonly string _Path;

        public iProfile(string path)
        {
            _Path = path;
        }

        public string GetValue(string section, string key)
        {
            return GetValue(section, key, string.Empty);
        }

        public string GetValue(string section, string key, string defaultValue)
        {
            List<string> lines = ReadLines();
            int index = FindKey(lines, FindSection(lines, section), key);
            return index < 0 ? defaultValue : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        public void SetValue(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            if (start < 0)
            {
                lines.Add(string.Format("[{0}]", section));
                start = lines.Count;
            }
            int index = FindKey(lines, start, key);
            if (index >= 0) lines[index] = string.Format("{0}={1}", key, value);
            else
            {
                int end = start;
                while (end < lines.Count && !lines[end].TrimStart().StartsWith("[")) end++;
                while (end > start && lines[end - 1].Trim().Length == 0) end--;
                lines.Insert(end, string.Format("{0}={1}", key, value));
            }
            string folder = Path.GetDirectoryName(_Path);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            File.WriteAllLines(_Path, lines.ToArray());
        }

        /// <summary>
        /// The value of key in "key=value;key=value" text; empty when it is not there.
        /// </summary>
        public static string GetValueFrom(string text, string key)
        {
            foreach (string pair in (text ?? string.Empty).Split(';'))
            {
                int equal = pair.IndexOf('=');
                if (equal > 0 && pair.Substring(0, equal).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    return pair.Substring(equal + 1).Trim();
            }
            return string.Empty;
        }

        private List<string> ReadLines()
        {
            return string.IsNullOrEmpty(_Path) || !File.Exists(_Path) ? new List<string>() : new List<string>(File.ReadAllLines(_Path));
        }

        /// <summary>
        /// The line after the section's header, or -1.
        /// </summary>
        private static int FindSection(List<string> lines, string section)
        {
            int index = lines.FindIndex(line => line.Trim().Equals(string.Format("[{0}]", section), StringComparison.OrdinalIgnoreCase));
            return index < 0 ? -1 : index + 1;
        }

        private static int FindKey(List<string> lines, int start, string key)
        {
            for (int i = start; i >= 0 && i < lines.Count && !lines[i].TrimStart().StartsWith("["); i++)
            {
                int equal = lines[i].IndexOf('=');
                if (equal > 0 && lines[i].Substring(0, equal).Trim().Equals(key, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }
    }

    public static class DirectoryEx
    {
        /// <summary>
        /// Copies the folder's content into target, overwriting, making target when missing. A
        /// missing source copies nothing.
        /// </summary>
        public static void Copy(string source, string target)
        {
            if (!Directory.Exists(source)) return;
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (string folder in Directory.GetDirectories(source))
                Copy(folder, Path.Combine(target, Path.GetFileName(folder)));
        }
    }
}
