/*
 * Holds the result of VersionHelper.GetVersions: the service folder, plus an update flag, versions
 * and, for firmware, the chosen file path for each of the app, controller and electricity parts.
 */
namespace App.Updater
{
	public class ServiceVersionInfo
	{
		public string ServicePath = null;

		public bool IsAppUpdate = false;
		public string AppVersion = null;

		public bool IsControllerUpdate = false;
		public string ControllerFWVersion = null;
		public string ControllerHWVersion = null;
		public string ControllerFilePath = null;

		public bool IsElectricityUpdate = false;
		public string ElectricityFWVersion = null;
		public string ElectricityHWVersion = null;
		public string ElectricityFilePath = null;

		public static string LocalAppVersion = null;
	}
}
