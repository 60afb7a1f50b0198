namespace App.Updater
{
    /// <summary>
    /// 文件操作帮助类
    /// </summary>
    public class FilePathHelper
    {
        /// <summary>
        /// The device paths are rooted, starting with a backslash; the names below them are relative.
        /// </summary>
        public static readonly string FlashDisk = "\\FlashDisk";
        /// <summary>
        /// Boot.Dll文件路径
        /// </summary>
        public static readonly string Boot_Dll = @"\FlashDisk\GTC\boot.dll";
        /// <summary>
        ///  Boot.Data文件路径
        /// </summary>
        public static readonly string Boot_Data = @"\FlashDisk\GTC\boot.data";
        public static readonly string UpdateLog = "UpdateLog";
        /// <summary>
        /// Evaluates to "UpdateLog\UpdateLog.ini". Static initializers run in textual order, so
        /// UpdateLog must stay declared above this line.
        /// </summary>
        public static readonly string UpdateLogIni = string.Format(@"{0}\UpdateLog.ini", UpdateLog);   
        /// <summary>
        /// Startup
        /// </summary>
        public static readonly string StartupPath = @"\FlashDisk\StartUp";

        /// <summary>
        /// logo
        /// </summary>
        public static readonly string LogoPath = @"Logo";
        /// <summary>
        /// app
        /// </summary>
        public static readonly string ServiceApp = "Application";
        public static readonly string OldATC = @"\FlashDisk\ATC";
        public static readonly string OldATC_IME = @"\FlashDisk\IME";
    }
}
