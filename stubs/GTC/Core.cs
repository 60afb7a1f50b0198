// Stand-in for the maker's GTC and GTC.Core libraries: the device's folders, the updater's own
// folder and culture support. Fonts belong to the CE shell, which is not here.
using System;
using System.Globalization;
using System.IO;

namespace GTC
{
    public static class Utility
    {
        /// <summary>
        /// The updater's own folder.
        /// </summary>
        public static string StartupPath
        {
            get { return Path.GetDirectoryName(typeof(Utility).Assembly.Location); }
        }
    }

    public static class CultureInfoHelper
    {
        public static bool IsSupport(int lcid)
        {
            try
            {
                return new CultureInfo(lcid) != null;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}

namespace GTC.Core
{
    public static class FilePath
    {
        public static readonly string Root = @"\FlashDisk\GTC";
        public static readonly string Registry = Root + @"\registry";
        public static readonly string System = Root + @"\system";
        public static readonly string UserData = Root + @"\userdata";
        public static readonly string Boot_A = Root + @"\boot_a";
        public static readonly string Boot_B = Root + @"\boot_b";
        public static readonly string Profiles = UserData + @"\Profiles";
        public static readonly string UpdateLog = Profiles + @"\UpdateLog";
        public static readonly string Log = UserData + @"\Log";
        public static readonly string IME = Root + @"\IME";
        public static readonly string Font = Root + @"\Font";
        public static readonly string Waves = Root + @"\Waves";
    }

    public static class FontManager
    {
        public static void RemoveFontResources(string folder)
        {
        }
    }
}

namespace GTC.Core.Platform
{
    public class AM335xGPIO
    {
    }

    public static class GPIO
    {
        public static void Initialize(AM335xGPIO gpio)
        {
        }
    }

    public static class PlatformHelper
    {
        /// <summary>
        /// Says that the device reboots; this machine goes on.
        /// </summary>
        public static void ReBoot()
        {
            Console.WriteLine("The device reboots.");
        }
    }
}
