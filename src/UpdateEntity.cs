/*
 * Carries out the steps of a device update: closing the running applications, recording the update
 * arguments, deleting startup links, rewriting the USB IDs, copying logo and application files,
 * editing INI profiles, flashing controller and electricity firmware, showing the result and
 * rebooting. Every method is static and no fields are declared, so a caller sequences the steps
 * and state passes through the UpdateInfo and UpdateOptions arguments and through files on disk.
 * One example is the update-log INI, which Initialize writes and DeleteTempLog removes. The
 * copy-based updaters return UpdateResult.None when their source or target folder is absent and
 * Success after copying, while the firmware updaters can also return Fail. Reboot reads
 * AppUpdateResult to decide whether to switch the boot slot.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using GTC.Core.Platform;
using GTC.UI.Components;
using Microsoft.Win32;
using XmasCE.Diagnostics;
using XmasCE.IO.Profile;
using XmasCE.OS;
using XmasCE.OS.Platform;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace App.Updater
{
    public class UpdateEntity
    {
        #region Methods
        /// <summary>
        /// Asks each of the four application windows (ATC, UTC, RTC, GTC) to exit by sending it its
        /// own text notification through Kill. A window that is not found gives IntPtr.Zero and is
        /// skipped. The closing 500 ms sleep gives the receivers time to act before the caller
        /// continues, but nothing here confirms that any of them actually exited.
        /// </summary>
        public static void KillApp()
        {
            // The window is found by its window class together with its exact caption, so a window
            // whose caption differs is not reached.
            IntPtr ptr = Native.FindWindow("#NETCF_AGL_BASE_", "ATC");
            string data = "EXIT_ATC_EXE_NOTIFY";
            Kill(ptr, data);

            ptr = Native.FindWindow("#NETCF_AGL_BASE_", "UTC");
            data = "EXIT_UTC_EXE_NOTIFY";
            Kill(ptr, data);

            ptr = Native.FindWindow("#NETCF_AGL_BASE_", "RTC");
            data = "EXIT_RTC_EXE_NOTIFY";
            Kill(ptr, data);

            ptr = Native.FindWindow("#NETCF_AGL_BASE_", "GTC");
            data = "EXIT_GTC_EXE_NOTIFY";
            Kill(ptr, data);

            System.Threading.Thread.Sleep(500);
        }
        /// <summary>
        /// Packs the text into a WM_COPYDATA message, encoding it in the system default code page
        /// with no terminating null and setting dwData to 0. For example, "EXIT_GTC_EXE_NOTIFY" is
        /// 19 characters, so cbData is 19. SendMessage does not return until the receiver has
        /// handled the message, so the buffer is freed only after the receiver could read it.
        /// </summary>
        private static void Kill(IntPtr handle, string data)
        {
            if (handle != IntPtr.Zero)
            {
                byte[] bytes = Encoding.Default.GetBytes(data);
                int length = bytes.Length;
                // The bytes go into unmanaged memory so that the address placed in lpData stays
                // fixed while the message is handled.
                IntPtr buffer = Marshal.AllocHGlobal(length);
                Marshal.Copy(bytes, 0, buffer, length);
                COPYDATASTRUCT cds = new COPYDATASTRUCT();
                cds.dwData = 0;
                cds.cbData = length;
                cds.lpData = buffer;
                Native.SendMessage(handle, WM.COPYDATA, IntPtr.Zero, ref cds);
                Marshal.FreeHGlobal(buffer);
            }
        }
        /// <summary>
        /// Sets up GPIO with the AM335x implementation, stops the main application exe if it is
        /// running, and then writes the update arguments to the update-log INI under the user-data
        /// path. DeleteTempLog later removes that same file. Each 1-second sleep gives the hardware
        /// setup and the process kill time to settle before the next step.
        /// </summary>
        public static void Initialize(UpdateInfo updateInfo)
        {
            // Lets pending window messages be processed before the blocking GPIO setup and sleeps.
            Application.DoEvents();
            Log.WriteLine("Program", "GPIO Initialize");
            GPIO.Initialize(new AM335xGPIO());
            Log.WriteLine("Program", "GPIO Initialize Completed");
            OSThread.Sleep(1000);

            //強制關閉運行中的 ExE
            if (CEProcess.IsRunning(string.Format(@"{0}\{1}", updateInfo.ApplicationStartup, updateInfo.AppExe)))
            {
                Log.WriteLine("Program", string.Format("killing {0}", updateInfo.AppExe));
                CEProcess.Kill(string.Format(@"{0}\{1}", updateInfo.ApplicationStartup, updateInfo.AppExe));
                OSThread.Sleep(1000);
                Log.WriteLine("Program", string.Format("{0} Killed", updateInfo.AppExe));
            }

            // The values go into the "UpdateArgs" section under the keys Args, ServicePath and
            // UpdatedBy, and UpdatedBy is filled from UpdateType.
            iProfile profile = new iProfile(string.Format(@"{0}\{1}", updateInfo.AppUserDataPath, FilePathHelper.UpdateLogIni));
            profile.SetValue("UpdateArgs", "Args", updateInfo.Args);
            profile.SetValue("UpdateArgs", "ServicePath", updateInfo.ServicePath);
            profile.SetValue("UpdateArgs", "UpdatedBy", updateInfo.UpdateType);
            Log.WriteLine("UpdateArgs", updateInfo.Args);
            Log.WriteLine("ServicePath", updateInfo.ServicePath);
            Log.WriteLine("UpdateBy", updateInfo.UpdateType);
            Log.WriteLine("ApplicationStartup", updateInfo.ApplicationStartup);
            Log.WriteLine("TargetApplicationStartup", updateInfo.TargetApplicationStartup);
        }
        /// <summary>
        /// Removes the .lnk shortcuts at the top level of the startup folder; subfolders are not
        /// searched, and a missing folder does nothing. An exception stops the loop and is only
        /// logged, so links after the failing one remain.
        /// </summary>
        public static void DeleteStartupLinks()
        {
            try
            {
                if (Directory.Exists(FilePathHelper.StartupPath))
                {
                    string[] lnks = Directory.GetFiles(FilePathHelper.StartupPath, "*.lnk");
                    foreach (string lnk in lnks)
                    {
                        Log.WriteLine("Program", "Delete startup link:" + lnk);
                        File.Delete(lnk);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine("Program", "Delete startup link:" + ex.Message);
            }
        }
        /// <summary>
        /// Has two modes. When vid and pid are both zero, no custom IDs exist, so the fixed vendor
        /// ID 0x2E19 is used with a product ID chosen by type, and the pair is written only if it
        /// differs from the current one. Any other pair, even vid 0 with a nonzero pid, is written
        /// exactly as given and without comparing. For example, with type UTC and a current pair of
        /// 0x2E19/0x036B, newPid becomes 0x518B, which differs, so the new pair is written.
        /// </summary>
        public static void UpdateDeviceId(ushort vid, ushort pid, DeviceType type)
        {
            //查無任何自定義的VID暨PID，則直接以預設值改寫
            if (vid == 0 && pid == 0)
            {
                ushort oldVid;
                ushort oldPid;
                USBFn.GetVIDPID(out oldVid, out oldPid);
                // Any DeviceType not listed in the switch keeps this default product ID.
                ushort newPid = 0x036B;
                switch (type)
                {
                    case DeviceType.ATC: newPid = 0x036B; break;
                    case DeviceType.UTC: newPid = 0x518B; break;
                    case DeviceType.RTC: newPid = 0x036E; break;
                }

                if (oldVid != 0x2E19 || oldPid != newPid)
                {
                    // The IDs are logged in decimal, because ToString is given no format, so
                    // 0x2E19 appears as 11801.
                    Log.WriteLine("Program", "Uppdate  Vid:" + 0x2E19.ToString() + " Pid:" + newPid.ToString());
                    USBFn.SetVIDPID(0x2E19, newPid);
                }
            }
            else  //若有自定義的VID暨PID，則依照客戶指定的值改寫
            {
                Log.WriteLine("Program", "Uppdate  Vid:" + vid.ToString() + " Pid:" + pid.ToString());
                USBFn.SetVIDPID(vid, pid);
            }
        }
        /// <summary>
        /// Copies the logo folder from the service package to the flash disk root only when both
        /// directories exist. Otherwise nothing happens and no message is shown.
        /// </summary>
        public static void CopyLogo(string servicePath)
        {
            if (Directory.Exists(servicePath + "\\" + FilePathHelper.LogoPath)
                && Directory.Exists(FilePathHelper.FlashDisk))
            {
                Splash.Entity.ShowMessage(Resources.GetString("Update_CopyLogo"));
                Log.WriteLine("Program", "Uppdate Logo Start.");
                Log.WriteLine("Program", "Copy Files.");
                DirectoryEx.Copy(servicePath + "\\" + FilePathHelper.LogoPath, FilePathHelper.FlashDisk);
                Log.WriteLine("Program", "Uppdate Logo Commpleted.");
            }
        }
        /// <summary>
        /// Writes Section/Key=Value from each ProfileOption into the INI file at option.Path.
        /// Options missing a section, key or value are skipped, and so are options that a
        /// serial-number list or a firmware category excludes. An option without OverWrite only
        /// fills an empty key in a file that already exists. An exception ends the whole pass, and
        /// it is only logged, so the options after it are not applied.
        /// </summary>
        public static void UpdateProfiles(string userdataPath, UpdateOptions updateOptions, string appHostProfile)
        {
            try
            {
                List<ProfileOption> profileOptions = updateOptions.ProfileOptions;
                if (profileOptions == null || profileOptions.Count == 0)
                    return;

                Log.WriteLine("Program", "Update Profiles.");

                iProfile host = new iProfile(userdataPath + "\\" + appHostProfile);
                // Uses "?" when the host profile has no serial number; MatchSerialNumber returns
                // -1 for "?", so serial-number filters are then ignored.
                string snNum = host.GetValue("General", "SerialNumber", "?").Trim();

                foreach (ProfileOption option in profileOptions)
                {
                    if (string.IsNullOrEmpty(option.Section) || string.IsNullOrEmpty(option.Key) || option.Value == null)
                    {
                        continue;
                    }

                    // Only a result of 0 skips the option; -1 means no list or category applies,
                    // so the option is still written. For example, if the option's list is "S1,
                    // S2", a device serial of "s2" gives 1 and the option is kept, while "S3"
                    // gives 0 and it is skipped.
                    if (MatchSerialNumber(updateOptions.SNLists, option.SNListName, snNum) == 0  // 排除該序號
                        || MatchCategory(option.Category, Controller.FWVersion.ToString()) == 0) // 不更新該 FW 內容
                    {
                        continue;
                    }

                    // 在 4.5.0.0  BSP 中，MediaLib.ini 文件中 StoragePath 在首次啟動後，會被 APP 重置為 \FlashDisk\ 原 B3 cff 上的設定仍被保留下來；
                    // 導致客制修改了的 StoragePath 被還原；因此在這裡防止客制指定和更新的檔案不存在的檔不被更動
                    if (!File.Exists(option.Path) && !option.OverWrite)
                    {
                        continue;
                    }

                    // Reached when the target file exists or OverWrite is set.
                    iProfile profile = new iProfile(option.Path);

                    // Without OverWrite, a non-empty existing value is kept; only a missing or
                    // empty key receives the new value.
                    if (!option.OverWrite)
                    {
                        // 設定內容不覆蓋原始內容
                        if (!string.IsNullOrEmpty(profile.GetValue(option.Section, option.Key)))
                        {
                            continue;
                        }
                    }

                    profile.SetValue(option.Section, option.Key, option.Value);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine("Program", "UpdateProfiles Exception:" + ex.Message);
            }
        }
        /// <summary>
        /// Removes the update-log INI that Initialize wrote. A failure to delete it is silently
        /// ignored.
        /// </summary>
        public static void DeleteTempLog(string userdataPath)
        {
            try
            {
                //清除暫存檔案
                if (File.Exists(userdataPath + "\\" + FilePathHelper.UpdateLogIni))
                {
                    File.Delete(userdataPath + "\\" + FilePathHelper.UpdateLogIni);
                    Log.WriteLine("Program", "UpdateLog Deleted.");
                }
            }
            catch { }
        }
        /// <summary>
        /// Shows a modal, topmost result form that blocks until it is closed and is then disposed.
        /// </summary>
        public static void ShowResult(UpdateInfo updateInfo)
        {
            //是否顯示升級結果
            if (updateInfo.Options.ShowResult)
            {
                UpdateInfomationNew resultForm = new UpdateInfomationNew(updateInfo);
                resultForm.TopMost = true;
                resultForm.ShowDialog();
                resultForm.Dispose();
            }
        }
        /// <summary>
        /// Works in a set order. It marks reboot_by_update = 1 as a DWORD under HKLM\init\BootVars,
        /// and on a successful application update it makes the backup slot the current boot slot.
        /// It then calls Electricity.PowerOff and waits 2 seconds. After that it either starts the
        /// InitialRegistry tool with reboot arguments, when LinkStart is set, or reboots directly.
        /// A result of None or Fail leaves the boot slot unchanged.
        /// </summary>
        public static void Reboot(UpdateInfo info)
        {
            RegistryKey bootVarsKey = Registry.LocalMachine.OpenSubKey("init\\BootVars", true);
            bootVarsKey.SetValue("reboot_by_update", 1, RegistryValueKind.DWord);
            bootVarsKey.Close();

            if (info.AppUpdateResult == UpdateResult.Success)
                BootDll.SetCurrentSlot(BootDll.GetBackupSlotIndex());

            Electricity.PowerOff();

            System.Threading.Thread.Sleep(2000);
            if (info.Options.LinkStart)
                System.Diagnostics.Process.Start(@"\FlashDisk\GTC\registry\App.InitialRegistry.exe", "InitialRegistry=True;Reboot=True;");
            else
                PlatformHelper.ReBoot();
        }
        /// <summary>
        /// Returns a tri-state result. It gives -1 when the lists text or the list name is empty,
        /// or the serial is "?", meaning the filter does not apply. Otherwise it looks up the named
        /// list within SNLists. It returns 1 when the serial is on that list and 0 when it is not.
        /// </summary>
        public static int MatchSerialNumber(string SNLists, string SNListName, string serialNumber)
        {
            if (!string.IsNullOrEmpty(SNLists) && !string.IsNullOrEmpty(SNListName) && serialNumber != "?")
            {
                string optionValue = iProfile.GetValueFrom(SNLists, SNListName);

                // A list value that contains "Regex" anywhere, in any letter case, is treated as a
                // pattern; any other value is read as a comma-separated list.
                if (optionValue.IndexOf("Regex", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    // The greedy group runs up to the last closing brace, so "Regex{^AB\d{4}$}"
                    // yields the pattern "^AB\d{4}$".
                    Regex reg = new Regex(@"Regex\s*\{(?<pattern>.+)\}\s*", RegexOptions.IgnoreCase);
                    Match m = reg.Match(optionValue);
                    string pattern = m.Groups["pattern"].Value;

                    // The match is unanchored and case-sensitive, so the pattern "AB" matches the
                    // serial "XAB1" but not "xab1".
                    return Regex.IsMatch(serialNumber, pattern) ? 1 : 0;
                }
                else
                {
                    string[] serialNumbers = optionValue.Split(',');
                    // Split always returns at least one element, so the empty-value check is what
                    // prevents an empty list from matching an empty serial.
                    if (serialNumbers.Length > 0 && !string.IsNullOrEmpty(optionValue))
                    {
                        foreach (var sn in serialNumbers)
                        {
                            // Entries are trimmed and compared case-insensitively for an exact
                            // match, so " s2 " matches "S2".
                            if (serialNumber.Equals(sn.Trim(), StringComparison.OrdinalIgnoreCase))
                            {
                                return 1;
                            }
                        }
                    }
                    return 0;
                }
            }
            else return -1;
        }

        public static int MatchCategory(string category, string version)
        {
            if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(version))
                return -1;
            else
                return Regex.IsMatch(version, category, RegexOptions.IgnoreCase) ? 1 : 0;
        }
        /// <summary>
        /// Recursively collects the files under path whose names match a wildcard pattern. It
        /// returns null when the directory does not exist.
        /// </summary>
        public static FileInfo[] SearchFiles(string searchPattern, string path)
        {
            List<FileInfo> fileInfos = new List<FileInfo>();
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            if (!dirInfo.Exists)
            {
                return null;
            }
            FileSystemInfo[] fileSysInfos = dirInfo.GetFileSystemInfos();
            if (fileSysInfos == null)
            {
                return null;
            }
            //將通配符型樣轉換成正則表示式型樣
            string regexPattern = "^" + Regex.Escape(searchPattern).Replace(@"\*", ".*") + "$";
            foreach (FileSystemInfo fileSysInfo in fileSysInfos)
            {
                if (fileSysInfo is DirectoryInfo)
                {
                    // Descends into every subdirectory with no depth limit and merges its results.
                    FileInfo[] fileInfosTemp = SearchFiles(searchPattern, fileSysInfo.FullName);
                    fileInfos.AddRange(fileInfosTemp);
                }
                else if (fileSysInfo is FileInfo)
                {
                    Match match = Regex.Match(fileSysInfo.Name, regexPattern, RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        fileInfos.Add((FileInfo)fileSysInfo);
                    }
                }
            }
            return fileInfos.ToArray();
        }
        /// <summary>
        /// Requires both the package's ServiceApp folder and the target startup folder to exist, or
        /// it returns None. It stops every running exe found under ApplicationStartup, optionally
        /// performs a factory restore, and then copies the package into TargetApplicationStartup.
        /// Success is set only after the copy returns, and an exception from the copy reaches the
        /// caller.
        /// </summary>
        public static UpdateResult UpdateApplication(UpdateInfo info)
        {
            UpdateResult result = UpdateResult.None;
            if (Directory.Exists(info.ServicePath + "\\" + FilePathHelper.ServiceApp) && Directory.Exists(info.TargetApplicationStartup))
            {
                Log.WriteLine("Program", "Uppdate Application Start.");

                //強制關閉目標路徑內運行中的Exe
                FileInfo[] fileinfos = SearchFiles("*.exe", info.ApplicationStartup);
                foreach (FileInfo fileinfo in fileinfos)
                {
                    if (CEProcess.IsRunning(fileinfo.FullName))
                    {
                        Log.WriteLine("Program", "Killing " + fileinfo.FullName);
                        CEProcess.Kill(fileinfo.FullName);
                        Log.WriteLine("Program", "Killed.");
                    }
                }

                // Runs after the processes are stopped and before the new files are copied.
                FactoryRestore(info.Options.FactoryRestore, info.AppUserDataPath, info.AppHostProfile, info.AppConfigProfile);

                Splash.Entity.ShowMessage(Resources.GetString("AppUpdater_UpdatingApplicationMessage"));
                Log.WriteLine("Program", "Copy Files.");
                DirectoryEx.Copy(info.ServicePath + "\\" + FilePathHelper.ServiceApp, info.TargetApplicationStartup);
                result = UpdateResult.Success;
                Log.WriteLine("Program", "Uppdate Application Commpleted.");
            }
            return result;
        }
        /// <summary>
        /// Stops the running executables the same way as UpdateApplication. It then always clears
        /// boot_a, boot_b, Profiles and Log under the flash disk's GTC folder, copies the package,
        /// and restores WLAN.Config into Profiles\Config afterwards. The WLAN file is parked in the
        /// userdata root while the clearing and copying happen.
        /// </summary>
        public static UpdateResult UpdateApplicationForTooling(UpdateInfo info)
        {
            UpdateResult result = UpdateResult.None;
            if (Directory.Exists(info.ServicePath + "\\" + FilePathHelper.ServiceApp) && Directory.Exists(info.TargetApplicationStartup))
            {
                Log.WriteLine("Program", "Uppdate Application Start.");

                //強制關閉目標路徑內運行中的Exe
                FileInfo[] fileinfos = SearchFiles("*.exe", info.ApplicationStartup);
                foreach (FileInfo fileinfo in fileinfos)
                {
                    if (CEProcess.IsRunning(fileinfo.FullName))
                    {
                        Log.WriteLine("Program", "Killing " + fileinfo.FullName);
                        CEProcess.Kill(fileinfo.FullName);
                        Log.WriteLine("Program", "Killed.");
                    }
                }

                // 暫時保存 Wlan 配置
                string bootA = string.Format(@"{0}\GTC\boot_a", FilePathHelper.FlashDisk);
                string bootB = string.Format(@"{0}\GTC\boot_b", FilePathHelper.FlashDisk);
                string userDataPath = string.Format(@"{0}\GTC\userdata", FilePathHelper.FlashDisk);
                string profilePath = string.Format(@"{0}\Profiles", userDataPath);
                string logPath = string.Format(@"{0}\Log", userDataPath);

                string wlanConfigInProfile = string.Format(@"{0}\Config\WLAN.Config", profilePath);
                string wlanConfig = string.Format(@"{0}\WLAN.Config", userDataPath);
                if (File.Exists(wlanConfigInProfile))
                {
                    if (!Directory.Exists(userDataPath))
                        Directory.CreateDirectory(userDataPath);
                    // The userdata root itself is not cleared (only its Profiles and Log
                    // subfolders are), so the parked copy survives the wipe below.
                    File.Copy(wlanConfigInProfile, wlanConfig, true);
                }

                // 恢复出厂配置
                ClearDirectory(bootA);
                ClearDirectory(bootB);
                ClearDirectory(profilePath);
                ClearDirectory(logPath);

                // 升级系统
                Splash.Entity.ShowMessage(Resources.GetString("AppUpdater_UpdatingApplicationMessage"));
                Log.WriteLine("Program", "Copy Files.");
                DirectoryEx.Copy(info.ServicePath + "\\" + FilePathHelper.ServiceApp, info.TargetApplicationStartup);
                result = UpdateResult.Success;
                Log.WriteLine("Program", "Uppdate Application Commpleted.");

                // 还原保存的 Wlan 配置信息
                string configDir = string.Format(@"{0}\Config", profilePath);
                if (!Directory.Exists(configDir))
                    Directory.CreateDirectory(configDir);
                if (File.Exists(wlanConfig))
                    File.Move(wlanConfig, wlanConfigInProfile);
            }
            return result;
        }

        /// <summary>
        /// Deletes everything inside the directory, including subfolders, but keeps the directory
        /// itself. A missing directory does nothing, and exceptions reach the caller.
        /// </summary>
        public static void ClearDirectory(string dirPath)
        {
            if (Directory.Exists(dirPath))
            {
                string[] fileList = Directory.GetFileSystemEntries(dirPath);
                foreach (string file in fileList)
                {
                    if (Directory.Exists(file))
                    {
                        DirectoryInfo folder = new DirectoryInfo(file);
                        folder.Delete(true);
                    }
                    else
                    {
                        File.Delete(file);
                    }
                }
            }
        }
        /// <summary>
        /// When restore is set, deletes the contents of the user-data folder except the "updatelog"
        /// subfolder and the host and config profile files. Names are compared case-insensitively.
        /// The host profile therefore survives, and UpdateProfiles reads the serial number from it.
        /// An error ends the loop and is only logged.
        /// </summary>
        private static void FactoryRestore(bool restore, string userdataPath, string appHostProfile, string appConfigProfile)
        {
            if (!restore)
                return;

            try
            {
                Splash.Entity.ShowMessage(Resources.GetString("Update_FactoryRestore"));

                string[] fileList = Directory.GetFileSystemEntries(userdataPath);
                foreach (string file in fileList)
                {
                    if (Directory.Exists(file))
                    {
                        DirectoryInfo folder = new DirectoryInfo(file);
                        if (folder.Name.ToLower() != "updatelog")
                            folder.Delete(true);
                    }
                    else
                    {
                        FileInfo f = new FileInfo(file);
                        if (f.Name.ToLower() != appHostProfile.ToLower()
                            && f.Name.ToLower() != appConfigProfile.ToLower())
                            File.Delete(file);
                    }
                }
                Log.WriteLine("Program", "Factory Reset!");
            }
            catch (Exception ex)
            {
                Log.WriteLine("Program", "Factory Reset Exception:" + ex.Message);
            }
        }
        /// <summary>
        /// Returns None when the path is empty or the file is missing. Otherwise it returns Success
        /// or Fail according to Controller.Update.
        /// </summary>
        public static UpdateResult UpdateController(string fullFileNameFirmwareController)
        {
            UpdateResult result = UpdateResult.None;
            if (!string.IsNullOrEmpty(fullFileNameFirmwareController) && File.Exists(fullFileNameFirmwareController))
            {
                Log.WriteLine("Program", "Uppdate Controller Start.");
                Log.WriteLine("Program", "FileName:" + fullFileNameFirmwareController);

                if (Controller.Update(fullFileNameFirmwareController))
                {
                    result = UpdateResult.Success;
                }
                else
                {
                    result = UpdateResult.Fail;
                }
                Log.WriteLine("Program", "Uppdate Controller Commpleted.");
            }
            return result;
        }
        /// <summary>
        /// Follows the same None/Success/Fail rule as UpdateController, but calls
        /// Electricity.Update.
        /// </summary>
        public static UpdateResult UpdateElectricity(string fullFileNameFirmwareElectricity)
        {
            UpdateResult result = UpdateResult.None;
            if (!string.IsNullOrEmpty(fullFileNameFirmwareElectricity) && File.Exists(fullFileNameFirmwareElectricity))
            {
                Log.WriteLine("Program", "Uppdate Electricity MCU Start.");
                Log.WriteLine("Program", "FileName:" + fullFileNameFirmwareElectricity);

                if (Electricity.Update(fullFileNameFirmwareElectricity))
                {
                    result = UpdateResult.Success;
                }
                else
                {
                    result = UpdateResult.Fail;
                }
                Log.WriteLine("Program", "Uppdate Electricity MCU Commpleted.");
            }
            return result;
        }
        #endregion Methods
    }
}
