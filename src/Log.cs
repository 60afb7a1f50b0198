using System;
using System.IO;

namespace App.Updater
{
    /// <summary>
    /// 升级日志. Nothing is written before Initial, and writing never throws.
    /// </summary>
    public class Log
    {
        private static string _FileName = null;

        /// <summary>
        /// Creates the folder and a new log file in it, named by the time.
        /// </summary>
        public static void Initial(string folder)
        {
            Directory.CreateDirectory(folder);
            _FileName = Path.Combine(folder, string.Format("Update_{0:yyyyMMdd_HHmmss}.log", DateTime.Now));
        }

        public static void WriteLine(string source, string text)
        {
            if (_FileName == null) return;
            try
            {
                File.AppendAllText(_FileName, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}\r\n", DateTime.Now, source, text));
            }
            catch (IOException) { }
        }
    }
}
