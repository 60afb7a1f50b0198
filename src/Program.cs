/*
 * Entry point of the updater, which builds a semicolon-separated key=value argument string and
 * then runs an update from it. With no arguments it runs a recovery flow: after a confirmation
 * dialog, the user picks a package from UpdatePackages under the startup folder, which is
 * extracted into a fresh folder under \Temp\Update. With an argument it uses args[0] as given. If
 * the init registry key's Launch40 value does not point to Bootloader.exe, it first migrates the
 * old install into the new directory layout. Both paths then load Update.ini from the service
 * folder. They then dispatch to either the tooling update or the normal update, which may swap
 * boot.data and asks for confirmation when required.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GTC;
using GTC.Core;
using GTC.UI.Components;
using Microsoft.Win32;
using XmasCE.Conversion;
using XmasCE.Diagnostics;
using XmasCE.IO.Profile;
using XmasCE.IO.Zip;
using XmasCE.JSON;
using XmasCE.OS;

namespace App.Updater
{
    static class Program
    {
    #region Method

        [MTAThread]
        static void Main(string[] args)
        {
            Cursor.Hide();

			// 提前关了任务栏 和 输入法面板
			Native.HideTaskBar();
			Native.HideIMPanel();


			// 用来保存传入的参数

			string arg = string.Empty;

			// 参数数量为0 则启动Recovery流程;
			if (args == null || args.Length == 0)
			{
				//================================Recovery 启动流程========================================
				// Pack文件存放路径在启动目录下的UpdatePackages目录, 选择后解压到Temp目录, 再以相应参数执行升级

				if (!File.Exists(FilePathHelper.Boot_Dll))
				{
					// Recovery cannot proceed without the boot dll, so it stops here before any
					// dialog or process kill.
					IMessageBox.Show(Resources.GetString("Update_CannotFoundBoot"), 
						Resources.GetString("Update"), 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);
					return;
				}

				// The splash is lowered and cleared so the tip dialog, made TopMost, shows above
				// it; the splash is raised again once the argument string has been built.
				Splash.Entity.TopMost = false;
				Splash.Entity.ShowMessage(string.Empty);

				RecoveryTipForm tipForm = new RecoveryTipForm();

				tipForm.TopMost = true;

				// Cancelling the tip exits before any application is killed or any file is
				// touched.
				if (tipForm.ShowDialog() != DialogResult.OK) return;

				tipForm.TopMost = false;
				tipForm.Dispose();

				//杀应用
				UpdateEntity.KillApp();

				// 查找路径下的文件
				DirectoryInfo packDirectory = new DirectoryInfo(string.Format(@"{0}\UpdatePackages", Utility.StartupPath));
				// GetFileSystemInfos returns subdirectories as well as files, so every entry in
				// UpdatePackages is offered for selection.
				FileSystemInfo[] packInfos = packDirectory.GetFileSystemInfos();
				string packFileName = string.Empty;

				if (packInfos.Length > 0)
				{
					PackSelectForm packSelectForm = new PackSelectForm(packInfos);

					if (packSelectForm.ShowDialog() == DialogResult.OK)
					{
						// 拿到文件名
						packFileName = packSelectForm.SelectedItem;

                        // The selection form is disposed on both the accept and the cancel branch.
                        packSelectForm.Dispose();
					}
					else
					{
                        packSelectForm.Dispose();
						return;
					}
				}
				else
				{
					IMessageBox.Show(Resources.GetString("Update_ServicePackUnavailableMessage"),
						Resources.GetString("Recovery"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					return;
				}

				Splash.Entity.ShowMessage(Resources.GetString("AppUpdater_Extracting"));

				// 清空临时解压目录
				if (Directory.Exists(@"\Temp\Update")) Directory.Delete(@"\Temp\Update", true);

				// 创建目录名
				string serviceDirName = string.Format(@"\Temp\Update\{0}", Guid.NewGuid().ToString());

				// 查找到文件，解压
				ZipHelper zipHelper = new ZipHelper();
				// The selected item is passed as the archive path, and a false result is reported
				// to the user as an unavailable package.
				bool ret = zipHelper.Extract(packFileName, "<ZIP_PASSWORD>", serviceDirName);

				Splash.Entity.ShowMessage(string.Empty);

				if (ret)
				{
					List<string> parameters = new List<string>();

					// 1. "服务"解压目录
					parameters.Add(string.Format("ServicePath={0}", serviceDirName));
					// 2. ATC40根目录（FilePath.Root）
					parameters.Add(string.Format("RootPath={0}", FilePath.Root));
					// 3. 结果中不显示消息框
					parameters.Add("ShowResult=False");
					// 4. 不需要确认
					parameters.Add("NeedConfirm=False");
					// 5. 不用匹配固件
					parameters.Add("MatchFirmware=False");
					// 6. 不用匹配硬件
					parameters.Add("MatchHardware=False");
					// 7. 升级模式为"USB"
					parameters.Add("UpdateType=USB");

					// Produces for example
					// "ServicePath=\Temp\Update\<guid>;RootPath=...;ShowResult=False;...". This is
					// the same key=value format a caller passes in args[0], so the code below
					// reads both through iProfile.GetValueFrom.
					arg = string.Join(";", parameters.ToArray());
				}
				else
				{
					IMessageBox.Show(Resources.GetString("Update_ServicePackUnavailableMessage"),
									 Resources.GetString("Recovery"),
									 MessageBoxButtons.OK,
									 MessageBoxIcon.Error);
					return;
				}

				Splash.Entity.TopMost = true;
			}
			else
			{
				// A/B启动方式: 若Launch40项不是Bootloader.exe, 则先将项目复制到目标目录

				RegistryKey launch40RK = Registry.LocalMachine.OpenSubKey("init", true);

				// OpenSubKey returns null when the init key does not exist, and the update is
				// abandoned.
				if (launch40RK == null)
				{
					IMessageBox.Show("Init key is null", 
						Resources.GetString("Update"), 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);
					return;
				}

				// A missing Launch40 value leaves launchValue null. The Contains call below then
				// throws inside the try and lands in the catch, whose question mentions Launch40.
				string launchValue = (string)launch40RK.GetValue("Launch40");
				launch40RK.Close();

				// Only the first argument is used; any further arguments are ignored.
				arg = args[0];

				try
				{
					// When Launch40 already starts Bootloader.exe, only the boot dll's presence is
					// checked. Otherwise the device still runs from the old location and is
					// migrated first.
					if (launchValue.Contains("Bootloader.exe"))
					{
						// 判断boot是否存在
						if (!File.Exists(FilePathHelper.Boot_Dll))
						{
							IMessageBox.Show(Resources.GetString("Update_CannotFoundBoot"),
								Resources.GetString("Update"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
							return;
						}
					}
					else
					{
						Splash.Entity.ShowMessage("Updating...");

						//杀应用
						UpdateEntity.KillApp();

						// 停止旧路径下运行中的应用，并移除旧路径下的字型资源
						FileInfo[] appList = UpdateEntity.SearchFiles("*.exe", FilePathHelper.OldATC);

						// Any executable under the old folder that is still running is killed
						// before its fonts are removed and its folders are copied.
						foreach (FileInfo fileInfo in appList)
						{
							if (CEProcess.IsRunning(fileInfo.FullName)) CEProcess.Kill(fileInfo.FullName);
						}

						FontManager.RemoveFontResources($@"{FilePathHelper.OldATC}\Fonts");

						if (!Directory.Exists(FilePath.Root)) Directory.CreateDirectory(FilePath.Root);
						if (!Directory.Exists(FilePath.Registry)) Directory.CreateDirectory(FilePath.Registry);
						if (!Directory.Exists(FilePath.System)) Directory.CreateDirectory(FilePath.System);
						if (!Directory.Exists(FilePath.UserData)) Directory.CreateDirectory(FilePath.UserData);
						if (!Directory.Exists(FilePath.Boot_A)) Directory.CreateDirectory(FilePath.Boot_A);
						if (!Directory.Exists(FilePath.Boot_B)) Directory.CreateDirectory(FilePath.Boot_B);

						// Bootloader and Registry are copied from folders next to this executable,
						// while IME, fonts, sounds, logs, profiles and update logs come from the
						// old install.
						string projectPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

						// 复制Bootloader，Registy，Ime ==> 根据ATC路径复制
						DirectoryEx.Copy($@"{projectPath}\Bootloader", FilePath.Root);
						DirectoryEx.Copy($@"{projectPath}\Registry", FilePath.Registry);
						DirectoryEx.Copy(FilePathHelper.OldATC_IME, FilePath.IME);
						DirectoryEx.Copy($@"{FilePathHelper.OldATC}\Fonts", FilePath.Font);
						DirectoryEx.Copy($@"{FilePathHelper.OldATC}\Waves", FilePath.Waves);
						DirectoryEx.Copy($@"{FilePathHelper.OldATC}\Log", FilePath.Log);
						DirectoryEx.Copy($@"{FilePathHelper.OldATC}\Profiles", FilePath.Profiles);
						DirectoryEx.Copy($@"{FilePathHelper.OldATC}\UpdateLog", FilePath.UpdateLog);
					}
				}
				catch (Exception ex)
				{
					IMessageBox.Show(ex.Message, "A/B Transfer", MessageBoxButtons.OK, MessageBoxIcon.Warning);

					// After a migration error, answering Yes continues the update with whatever
					// was copied, and No ends the program.
					if (DialogResult.No ==
						IMessageBox.Show("Launch40 is not exist, A/B upgrade failed, Continue?", "Question",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						return;
					}
				}
			}

	        UpdateOptions updateOptions = new UpdateOptions();

	        try
	        {
				// 读取Update.ini
				string servicePath = iProfile.GetValueFrom(arg, "ServicePath");

				if (string.IsNullOrEmpty(servicePath)) servicePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

				if (File.Exists(string.Format(@"{0}\Update.ini", servicePath)))
				{
					// Update.ini is parsed with the JSON deserializer. A read or parse failure
					// shows a warning and keeps the default UpdateOptions.
					using (FileStream psStream = new FileStream(string.Format(@"{0}\Update.ini", servicePath), FileMode.Open))
						updateOptions = XmasCE.JSON.Converter.Deserialize<UpdateOptions>(psStream, "_");
				}
	        }
	        catch (Exception ex)
	        {
				IMessageBox.Show(ex.Message, "Update.ini", MessageBoxButtons.OK, MessageBoxIcon.Warning);
	        }

			// An IsToolingUpdate key in the argument overrides the ini value. Any value other than
			// "False", compared case-insensitively, turns tooling on; for example
			// "IsToolingUpdate=0" gives true. An empty value leaves the ini setting.
			if (!string.IsNullOrEmpty(iProfile.GetValueFrom(arg, "IsToolingUpdate")))
			{
				updateOptions.IsToolingUpdate = !iProfile.GetValueFrom(arg, "IsToolingUpdate").Equals("False", StringComparison.OrdinalIgnoreCase);
			}

			if (updateOptions.IsToolingUpdate)
			{
				UpdateForTooling(arg);
			}
			else
			{
				// 要在BOOT基础上覆盖BOOT + ReplaceBoot，然后获取的路径要在BOOT上获取，根据ReplaceBoot获取BOOT，还要复制回来

				string startupFile = BootDll.GetStartupFileName();
				bool isBootDataReplaced = false;
				string tempFilePath = $@"{FilePath.Root}\boot2.data";

				// When the boot configuration names GTC.EXE as the startup file, the current
				// boot.data is moved aside to boot2.data. It is replaced by the copy shipped in
				// the Bootloader folder, and the startup file is read again from that copy.
				if (startupFile.ToUpper() == "GTC.EXE")
				{
					isBootDataReplaced = true;

					if (File.Exists(tempFilePath)) File.Delete(tempFilePath);

					// 先复制一次
					File.Move(FilePathHelper.Boot_Data, tempFilePath);

					string projectPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					File.Copy($@"{projectPath}\Bootloader\boot.data", FilePathHelper.Boot_Data, true);

					startupFile = BootDll.GetStartupFileName();
				}

				// USB升级 message Update_ParsingInfo
				Splash.Entity.ShowMessage(Resources.GetString("Update_ParsingInfo"));

				UpdateInfo updateInfo = new UpdateInfo(arg, startupFile);

		        if (updateInfo.Options.NeedConfirm)
		        {
		            UpdateInfomationNew updateInfomation = new UpdateInfomationNew(updateInfo.VersionInfo);

		            updateInfomation.TopMost = true;

		            Splash.Entity.ShowMessage("");

				    // Declining restores the original boot.data from boot2.data and kills this
				    // process, so nothing is updated.
				    if (updateInfomation.ShowDialog() != DialogResult.OK)
				    {
				        if (isBootDataReplaced)
				        {
				            File.Copy(tempFilePath, FilePathHelper.Boot_Data, true);
				            File.Delete(tempFilePath);
				        }
				        
				        Process.GetCurrentProcess().Kill();
				    }
                    
                    updateInfomation.Dispose();
		        }

				// Once past the confirmation, the saved copy is deleted and the shipped boot.data
				// stays in place.
				if (isBootDataReplaced)
				{
					File.Delete(tempFilePath);
				}

				// Firmware files chosen by VersionHelper are copied into the UpdateInfo firmware
				// file name fields before UpdateHelper.Update runs.
				if (updateInfo.VersionInfo.IsControllerUpdate) updateInfo.FullFileNameFirmwareController = updateInfo.VersionInfo.ControllerFilePath;
				if (updateInfo.VersionInfo.IsElectricityUpdate) updateInfo.FullFileNameFirmwareElectricity = updateInfo.VersionInfo.ElectricityFilePath;

				Splash.Entity.ShowMessage(Resources.GetString("Upate_Start"));
				UpdateHelper.Update(updateInfo);
			}
        }

	    /// <summary>
		/// A/B升级时工装升级
		/// </summary>
		/// <param name="arg"></param>
		private static void UpdateForTooling(string arg)
		{
            // 复制boot
            string startupFile = BootDll.GetStartupFileName();

            // 先复制一次
            string projectPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Unlike the normal path, tooling always overwrites boot.data with the shipped copy,
            // with no backup and no confirmation dialog. The startup file read before the copy is
            // discarded.
            File.Copy($@"{projectPath}\Bootloader\boot.data", FilePathHelper.Boot_Data, true);
            
		    startupFile = BootDll.GetStartupFileName();

			// USB升级 message Update_ParsingInfo
			Splash.Entity.ShowMessage(Resources.GetString("Update_ParsingInfo"));

			UpdateInfo updateInfo = new UpdateInfo(arg, startupFile);

			if (updateInfo.VersionInfo.IsControllerUpdate) updateInfo.FullFileNameFirmwareController = updateInfo.VersionInfo.ControllerFilePath;
			if (updateInfo.VersionInfo.IsElectricityUpdate) updateInfo.FullFileNameFirmwareElectricity = updateInfo.VersionInfo.ElectricityFilePath;

			Splash.Entity.ShowMessage(Resources.GetString("Upate_Start"));
			UpdateHelper.ToolingUpdate(updateInfo);
		}

    #endregion
    }
}
