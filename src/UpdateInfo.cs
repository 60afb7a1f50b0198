using System;
using System.IO;
using GTC;
using GTC.Core;
using XmasCE.IO.Profile;
using XmasCE.OS;

namespace App.Updater
{
    /// <summary>
    /// 升级信息: what one update run reads from its "key=value;key=value" arguments, the service
    /// pack and the boot slots, and the results the steps store on it.
    /// </summary>
    public class UpdateInfo
    {
        public UpdateInfo(string arg, string startupFile)
        {
            Args = arg;
            ServicePath = iProfile.GetValueFrom(arg, "ServicePath");
            if (string.IsNullOrEmpty(ServicePath)) ServicePath = Utility.StartupPath;
            UpdateType = iProfile.GetValueFrom(arg, "UpdateType");

            // Update.ini (JSON) first, as Program reads it, then the arguments that name an option.
            Options = new UpdateOptions();
            string optionsFile = string.Format(@"{0}\Update.ini", ServicePath);
            try
            {
                if (File.Exists(optionsFile))
                {
                    using (FileStream stream = new FileStream(optionsFile, FileMode.Open))
                        Options = XmasCE.JSON.Converter.Deserialize<UpdateOptions>(stream, "_");
                }
            }
            catch (Exception) { }
            foreach (string name in new string[] { "ShowResult", "NeedConfirm", "MatchFirmware", "MatchHardware", "IsToolingUpdate" })
            {
                string value = iProfile.GetValueFrom(arg, name);
                if (!string.IsNullOrEmpty(value))
                    typeof(UpdateOptions).GetProperty(name).SetValue(Options, !value.Equals("False", StringComparison.OrdinalIgnoreCase), null);
            }

            AppExe = startupFile;
            DeviceType type;
            DeviceType = Enum.TryParse(Path.GetFileNameWithoutExtension(startupFile), true, out type) ? type : DeviceType.ATC;

            string root = iProfile.GetValueFrom(arg, "RootPath");
            if (string.IsNullOrEmpty(root)) root = FilePath.Root;
            AppUserDataPath = string.Format(@"{0}\userdata\Profiles", root);
            AppHostProfile = string.Format("{0}.Host", DeviceType);
            AppConfigProfile = string.Format("{0}.Config", DeviceType);
            ApplicationStartup = string.Format(@"{0}\{1}", root, BootDll.GetSlotName(BootDll.GetCurrentSlotIndex()));
            TargetApplicationStartup = string.Format(@"{0}\{1}", root, BootDll.GetSlotName(BootDll.GetBackupSlotIndex()));

            string localApp = string.Format(@"{0}\{1}", ApplicationStartup, AppExe);
            ServiceVersionInfo.LocalAppVersion = File.Exists(localApp) ? Native.GetProductVersionCe(localApp).ToString() : "N/A";
            VersionInfo = VersionHelper.GetVersions(ServicePath, Options.MatchFirmware, Options.MatchHardware, AppExe);
        }

        public string Args { get; private set; }

        public string ServicePath { get; private set; }

        public string UpdateType { get; private set; }

        public UpdateOptions Options { get; private set; }

        /// <summary>
        /// The application's startup file name, as boot.data names it.
        /// </summary>
        public string AppExe { get; private set; }

        public DeviceType DeviceType { get; private set; }

        public string AppUserDataPath { get; private set; }

        public string AppHostProfile { get; private set; }

        public string AppConfigProfile { get; private set; }

        /// <summary>
        /// The current boot slot's folder, where the running application is.
        /// </summary>
        public string ApplicationStartup { get; private set; }

        /// <summary>
        /// The backup boot slot's folder, which the application update fills.
        /// </summary>
        public string TargetApplicationStartup { get; private set; }

        public ServiceVersionInfo VersionInfo { get; private set; }

        public string FullFileNameFirmwareController { get; set; }

        public string FullFileNameFirmwareElectricity { get; set; }

        public UpdateResult AppUpdateResult { get; set; }

        public UpdateResult ControllerUpdateResult { get; set; }

        public UpdateResult ElectricityUpdateResult { get; set; }
    }
}
