/*
 * Runs a device update as one fixed, ordered sequence of static calls, mostly to UpdateEntity, all
 * driven by a single UpdateInfo. Both entry points stop the application, initialize, remove
 * startup links, set the device ID and copy the logo before any update. They then record the
 * application, controller and electricity results on that UpdateInfo and finish with a reboot.
 * ToolingUpdate leaves out log setup, language, file options, profiles and the result display.
 */
using System.Windows.Forms;

namespace App.Updater
{
    public class UpdateHelper
    {
        /// <summary>
        /// Every step runs even when an earlier update records a fail result, because results are
        /// stored, not checked.
        /// </summary>
        public static void Update(UpdateInfo updateInfo)
        {
            Log.Initial(string.Format("{0}\\{1}", updateInfo.AppUserDataPath, FilePathHelper.UpdateLog));
            Log.WriteLine("Program", "======Update Start!======");

            // Stops the application before any of its files or settings are changed.
            UpdateEntity.KillApp();
            UpdateEntity.Initialize(updateInfo);
            UpdateEntity.DeleteStartupLinks();
            UpdateEntity.UpdateDeviceId(updateInfo.Options.VID, updateInfo.Options.PID, updateInfo.DeviceType);
            UpdateEntity.CopyLogo(updateInfo.ServicePath);
            LanguageHelper.UpdateLanguage(updateInfo.Options.LanguageOption, updateInfo.AppUserDataPath, updateInfo.AppHostProfile);
            FileOptionHelper.UpdateFileOptions(updateInfo.AppUserDataPath, updateInfo.Options, updateInfo.ServicePath, updateInfo.AppHostProfile);
            UpdateEntity.UpdateProfiles(updateInfo.AppUserDataPath, updateInfo.Options, updateInfo.AppHostProfile);
            // Results go onto updateInfo, which ShowResult and Reboot later receive.
            updateInfo.AppUpdateResult = UpdateEntity.UpdateApplication(updateInfo);
            updateInfo.ControllerUpdateResult = UpdateEntity.UpdateController(updateInfo.FullFileNameFirmwareController);
            updateInfo.ElectricityUpdateResult = UpdateEntity.UpdateElectricity(updateInfo.FullFileNameFirmwareElectricity);
            UpdateEntity.DeleteTempLog(updateInfo.AppUserDataPath);
            UpdateEntity.ShowResult(updateInfo);
            Log.WriteLine("Program", "======Update Completed!======");
            UpdateEntity.Reboot(updateInfo);
        }

        /// <summary>
        /// Writes to the log without calling Log.Initial itself.
        /// </summary>
        public static void ToolingUpdate(UpdateInfo updateInfo)
        {
            Log.WriteLine("Program", "======Tooling Update Start!======");

            UpdateEntity.KillApp();
            UpdateEntity.Initialize(updateInfo);
            UpdateEntity.DeleteStartupLinks();
            UpdateEntity.UpdateDeviceId(updateInfo.Options.VID, updateInfo.Options.PID, updateInfo.DeviceType);
            UpdateEntity.CopyLogo(updateInfo.ServicePath);
            // Uses the tooling variant of the application update.
            updateInfo.AppUpdateResult = UpdateEntity.UpdateApplicationForTooling(updateInfo);
            updateInfo.ControllerUpdateResult = UpdateEntity.UpdateController(updateInfo.FullFileNameFirmwareController);
            updateInfo.ElectricityUpdateResult = UpdateEntity.UpdateElectricity(updateInfo.FullFileNameFirmwareElectricity);
            UpdateEntity.DeleteTempLog(updateInfo.AppUserDataPath);
            Log.WriteLine("Program", "======Update Completed!======");
            UpdateEntity.Reboot(updateInfo);
        }
    }
}
