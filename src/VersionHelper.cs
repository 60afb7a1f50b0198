/*
 * Works out which parts of an unpacked service folder apply to this device and records them in a
 * ServiceVersionInfo. The app counts as updatable whenever the service's app folder exists.
 * Controller and electricity firmware are each chosen from their own subfolder. With version
 * checking on and the device's hardware version known, a file with the same hardware version is
 * picked: the newest firmware, or the first match when firmware matching is off. Otherwise a
 * single file is taken directly, or the user picks one in a dialog.
 */
using System;
using System.IO;

using GTC;
using XmasCE.OS;


namespace App.Updater
{
	public class VersionHelper
	{
		public static ServiceVersionInfo GetVersions(string servicePath, bool matchFirmware, bool matchHardware, string exeName)
		{
			/* 这里读取Version的过程涉及升级判断过程 */

			ServiceVersionInfo versionInfo = new ServiceVersionInfo();
			versionInfo.ServicePath = servicePath;

			// Captured from the caller's flags: either flag turns on hardware-matched selection
			// below.
			bool isUpdateCheck = matchFirmware || matchHardware;

			if (!matchHardware && matchFirmware) matchHardware = true;

			string appFolder = string.Format(@"{0}\{1}", servicePath, FilePathHelper.ServiceApp);

			if (Directory.Exists(appFolder))
			{
				// 获取应用程序版本号
				string fullAppName = string.Format(@"{0}\{1}", appFolder, exeName);

				if (File.Exists(fullAppName))
				{
					try
					{
						// A failed version read leaves AppVersion empty, and a missing executable
						// gives "N/A". IsAppUpdate is still true in both cases, because only the
						// folder's presence decides it.
						Version version = Native.GetProductVersionCe(fullAppName);
						versionInfo.AppVersion = version.ToString();
					}
					catch
					{
						versionInfo.AppVersion = string.Empty;
					}
				}
				else
				{
					versionInfo.AppVersion = "N/A";
				}

				versionInfo.IsAppUpdate = true;
			}
			else
			{
				versionInfo.IsAppUpdate = false;
			}


			iVersion localControllerHWVersion = Controller.HWVersion;
			string controllerFolder = string.Format(@"{0}\Controller\", servicePath);

			if (Directory.Exists(controllerFolder))
			{
				string[] fileNameArr = Directory.GetFiles(controllerFolder);

				if (fileNameArr.Length != 0)
				{
					// An unknown device hardware version, or both match flags off, sends selection
					// to the single-file or dialog path below.
					if (localControllerHWVersion != null && isUpdateCheck)
					{
						// Reset to empty so a check that finds no matching file reports empty
						// strings rather than null, while IsControllerUpdate stays false.
						versionInfo.ControllerFWVersion = string.Empty;
						versionInfo.ControllerHWVersion = string.Empty;
						versionInfo.ControllerFilePath = string.Empty;

						// Starts from a copy of the installed firmware version, and only a
						// strictly newer file replaces it. For example, installed V1.2 with
						// same-hardware files V1.1, V1.3 and V1.4 ends at V1.4; installed V1.5
						// picks nothing. With matchFirmware off, the first hardware match is taken
						// even if older, and the loop stops.
						iVersion localControllerFWVersion = Controller.FWVersion.Clone();
						string wantedControllerFilePath = string.Empty;

						for (int i = 0; i < fileNameArr.Length; i++)
						{
							iVersion pathControllerHWVersion = Controller.GetLocalHardwareVersion(fileNameArr[i]);
							// Hardware match uses iVersion equality: same category and the same
							// token values.
							if (pathControllerHWVersion == localControllerHWVersion)
							{
								iVersion pathControllerFWVersion = Controller.GetLocalFirmwareVersion(fileNameArr[i]);

								if (!matchFirmware || pathControllerFWVersion > localControllerFWVersion)
								{
									localControllerFWVersion = pathControllerFWVersion;
									wantedControllerFilePath = fileNameArr[i];
								}

								if (!matchFirmware)
								{
									break;
								}
							}
						}

						if (!string.IsNullOrEmpty(wantedControllerFilePath))
						{
							versionInfo.ControllerFWVersion = localControllerFWVersion.Text;
							versionInfo.ControllerHWVersion = localControllerHWVersion.ToString();
							versionInfo.ControllerFilePath = wantedControllerFilePath;
							versionInfo.IsControllerUpdate = true;
						}
					}
					else
					{
						// A single file is taken without checking its hardware version. With
						// several files the user chooses, and closing the dialog without a choice
						// leaves the controller not updated.
						if (fileNameArr.Length == 1)
						{
							versionInfo.ControllerFWVersion = Controller.GetLocalFirmwareVersion(fileNameArr[0]).Text;
							versionInfo.ControllerHWVersion = Controller.GetLocalHardwareVersion(fileNameArr[0]).Text;
							versionInfo.ControllerFilePath = fileNameArr[0];
							versionInfo.IsControllerUpdate = true;
						}
						else
						{
							FirmwareSelect firmwareSelect = new FirmwareSelect(fileNameArr);

							try
							{
								firmwareSelect.TopMost = true;
								firmwareSelect.ShowDialog();
								if (!string.IsNullOrEmpty(firmwareSelect.SelectedItem))
								{
									versionInfo.ControllerFWVersion = Controller.GetLocalFirmwareVersion(firmwareSelect.SelectedItem).Text;
									versionInfo.ControllerHWVersion = Controller.GetLocalHardwareVersion(firmwareSelect.SelectedItem).Text;
									versionInfo.ControllerFilePath = firmwareSelect.SelectedItem;
									versionInfo.IsControllerUpdate = true;
								}
							}
							finally
							{
								if(firmwareSelect != null) firmwareSelect.Dispose();
							}
						}
					}

					Log.WriteLine("UpdateHelper", "ControllerFilePath: " + versionInfo.ControllerFilePath);
				}
			}


			iVersion localElectricityHWVersion = Electricity.HWVersion;
			string electricityFolder = string.Format(@"{0}\Electricity\", servicePath);

			if (Directory.Exists(electricityFolder))
			{
				string[] fileNameArr = Directory.GetFiles(electricityFolder);

				if (fileNameArr.Length != 0)
				{
					if (localElectricityHWVersion != null && isUpdateCheck)
					{
						versionInfo.ElectricityFWVersion = string.Empty;
						versionInfo.ElectricityHWVersion = string.Empty;
						versionInfo.ElectricityFilePath = string.Empty;

						// Starts from Default unless the device reports a real firmware version.
						// Because any non-Default version is greater than Default, a device
						// without a readable firmware version accepts the first hardware-matching
						// file it meets and then any newer one.
						iVersion localElectricityFWVersion = iVersion.Default.Clone();

						if (Electricity.FWVersion != iVersion.Default) localElectricityFWVersion = Electricity.FWVersion.Clone();

						string wantedElectricityFilePath = string.Empty;

						for (int i = 0; i < fileNameArr.Length; i++)
						{
							iVersion pathElectricityHWVersion = Electricity.GetLocalHardwareVersion(fileNameArr[i]);
							if (pathElectricityHWVersion == localElectricityHWVersion)
							{
								iVersion pathElectricityFWVersion = Electricity.GetLocalFirmwareVersion(fileNameArr[i]);

								if (!matchFirmware || pathElectricityFWVersion > localElectricityFWVersion)
								{
									localElectricityFWVersion = pathElectricityFWVersion;
									wantedElectricityFilePath = fileNameArr[i];
								}

								if (!matchFirmware)
								{
									break;
								}
							}
						}

						if (!string.IsNullOrEmpty(wantedElectricityFilePath))
						{
							versionInfo.ElectricityFWVersion = localElectricityFWVersion.Text;
							versionInfo.ElectricityHWVersion = localElectricityHWVersion.ToString();
							versionInfo.ElectricityFilePath = wantedElectricityFilePath;
							versionInfo.IsElectricityUpdate = true;
						}
					}
					else
					{
						if (fileNameArr.Length == 1)
						{
							versionInfo.ElectricityFWVersion = Electricity.GetLocalFirmwareVersion(fileNameArr[0]).Text;
							versionInfo.ElectricityHWVersion = Electricity.GetLocalHardwareVersion(fileNameArr[0]).Text;
							versionInfo.ElectricityFilePath = fileNameArr[0];
							versionInfo.IsElectricityUpdate = true;
						}
						else
						{
							FirmwareSelect firmwareSelect = new FirmwareSelect(fileNameArr);

							try
							{
								firmwareSelect.TopMost = true;
								firmwareSelect.ShowDialog();
								if (!string.IsNullOrEmpty(firmwareSelect.SelectedItem))
								{
									versionInfo.ElectricityFWVersion = Electricity.GetLocalFirmwareVersion(firmwareSelect.SelectedItem).Text;
									versionInfo.ElectricityHWVersion = Electricity.GetLocalHardwareVersion(firmwareSelect.SelectedItem).Text;
									versionInfo.ElectricityFilePath = firmwareSelect.SelectedItem;
									versionInfo.IsElectricityUpdate = true;
								}
							}
							finally
							{
								if(firmwareSelect != null) firmwareSelect.Dispose();
							}
						}
					}

					// The logged path is empty when the version check found no matching file.
					Log.WriteLine("UpdateHelper", "ElectricityFilePath: " + versionInfo.ElectricityFilePath);
				}
			}

			return versionInfo;
		}
	}
}
