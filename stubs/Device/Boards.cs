// Stand-in for the instrument's controller and measurement boards. Each board's hardware and
// firmware versions are kept in a small INI of the stand-in's, \FlashDisk\Boards.ini; a firmware
// file is an INI whose [Firmware] section names the Hardware and Firmware versions it is for.
using System;
using XmasCE.IO.Profile;

namespace App.Updater
{
    public class ErrorMessage
    {
        public int ErrorCode;
    }

    public class Board<T>
    {
        private const string StateFile = @"\FlashDisk\Boards.ini";

        private static readonly string Section = typeof(T).Name;

        public static ErrorMessage Message = new ErrorMessage();

        public static iVersion FWVersion
        {
            get { return new iVersion(new iProfile(StateFile).GetValue(Section, "FWVersion")); }
        }

        /// <summary>
        /// Null when the board's state names no hardware.
        /// </summary>
        public static iVersion HWVersion
        {
            get
            {
                string text = new iProfile(StateFile).GetValue(Section, "HWVersion");
                return string.IsNullOrEmpty(text) ? null : new iVersion(text);
            }
        }

        public static iVersion GetLocalHardwareVersion(string fileName)
        {
            return new iVersion(new iProfile(fileName).GetValue("Firmware", "Hardware"));
        }

        public static iVersion GetLocalFirmwareVersion(string fileName)
        {
            return new iVersion(new iProfile(fileName).GetValue("Firmware", "Firmware"));
        }

        /// <summary>
        /// Flashes the file's firmware when the file is for this board's hardware; else error 1.
        /// </summary>
        public static bool Update(string fileName)
        {
            iVersion hardware = HWVersion;
            iVersion firmware = GetLocalFirmwareVersion(fileName);
            Message = new ErrorMessage();
            if (firmware == iVersion.Default || (hardware != null && hardware != GetLocalHardwareVersion(fileName)))
            {
                Message.ErrorCode = 1;
                return false;
            }
            new iProfile(StateFile).SetValue(Section, "FWVersion", firmware.Text);
            return true;
        }
    }

    public class Controller : Board<Controller>
    {
    }

    public class Electricity : Board<Electricity>
    {
        public static void PowerOff()
        {
            Console.WriteLine("The measurement board powers off.");
        }
    }
}
