// Stand-in for the maker's XmasCE libraries around the operating system. The CE shell, its
// windows and the USB function driver are not here: FindWindow finds no window, SendMessage and
// the Hide calls do nothing, and USBFn keeps the two ids in the registry.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace XmasCE.OS
{
    public static class OSThread
    {
        public static void Sleep(int milliseconds)
        {
            System.Threading.Thread.Sleep(milliseconds);
        }
    }

    public enum WM
    {
        COPYDATA = 0x004A
    }

    public struct COPYDATASTRUCT
    {
        public int dwData;
        public int cbData;
        public IntPtr lpData;
    }

    public static class Native
    {
        /// <summary>
        /// The file's product version; 0.0.0.0 for a file that carries none.
        /// </summary>
        public static Version GetProductVersionCe(string fileName)
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileName);
            return new Version(info.ProductMajorPart, info.ProductMinorPart, info.ProductBuildPart, info.ProductPrivatePart);
        }

        public static IntPtr FindWindow(string className, string windowName)
        {
            return IntPtr.Zero;
        }

        public static int SendMessage(IntPtr handle, WM message, IntPtr wParam, ref COPYDATASTRUCT data)
        {
            return 0;
        }

        public static void HideTaskBar()
        {
        }

        public static void HideIMPanel()
        {
        }
    }
}

namespace XmasCE.OS.Platform
{
    public static class USBFn
    {
        private const string KeyName = @"Drivers\USB\FunctionDrivers";

        public static void GetVIDPID(out ushort vid, out ushort pid)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyName))
            {
                vid = Convert.ToUInt16(key.GetValue("VID", 0));
                pid = Convert.ToUInt16(key.GetValue("PID", 0));
            }
        }

        public static void SetVIDPID(ushort vid, ushort pid)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyName))
            {
                key.SetValue("VID", (int)vid, RegistryValueKind.DWord);
                key.SetValue("PID", (int)pid, RegistryValueKind.DWord);
            }
        }
    }
}

namespace XmasCE.Diagnostics
{
    /// <summary>
    /// Processes started from a file: those whose command line names its full path.
    /// </summary>
    public static class CEProcess
    {
        public static bool IsRunning(string fileName)
        {
            return Find(fileName).Any();
        }

        public static void Kill(string fileName)
        {
            foreach (Process process in Find(fileName)) process.Kill();
        }

        private static IEnumerable<Process> Find(string fileName)
        {
            string fullName = Path.GetFullPath(fileName.Replace('\\', '/'));
            foreach (Process process in Process.GetProcesses())
            {
                string commandLine;
                try { commandLine = File.ReadAllText(string.Format("/proc/{0}/cmdline", process.Id)); }
                catch (Exception) { continue; }
                if (commandLine.Split('\0').Contains(fullName)) yield return process;
            }
        }
    }
}

namespace XmasCE.Conversion
{
    public static class TextConverter
    {
        public static bool IsInteger(string text)
        {
            int value;
            return int.TryParse(text, out value);
        }
    }
}

namespace XmasCE.Win32
{
}
