/*
 * Runs whole updater jobs against a device image that the constructor lays down fresh, then checks
 * the files, registry values, board firmware versions and slot marker the run leaves behind. Most
 * tests call Run with a callback that answers each form and an argument string built around a pack
 * from Pack and Firmware. Run returns the forms that appeared as type and caption, so an empty
 * result means the job finished without showing one. One test instead starts the updater as a
 * separate mono process and clicks its real window with xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static App.Updater.Tests.Device;

namespace App.Updater.Tests
{
    /// <summary>
    /// One test a job of the updater, each on a fresh device image.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Appended straight after the pack path, so its leading semicolon starts the next
        /// key=value pair; it switches off both the confirmation and the result screen, leaving
        /// nothing to answer.
        /// </summary>
        private const string Quiet = ";ShowResult=False;NeedConfirm=False";

        /// <summary>
        /// xUnit builds a new instance for every test, so Lay runs before each one and no test sees
        /// another's leftovers.
        /// </summary>
        public JobTests()
        {
            Lay();
        }

        [Fact]
        public void UpdateFromArgumentsFillsTheBackupSlotAndSwitchesToIt()
        {
            string pack = Pack();

            // An empty list proves the quiet run showed no form at all.
            Assert.Empty(Run(Ok, "ServicePath=" + pack + Quiet));

            Assert.True(File.Exists(Gtc + "/boot_b/ATC.exe"));
            // The slot reads "0" on a fresh image (see the cancel test), so "1" shows the switch
            // to boot_b.
            Assert.Equal("1", Slot());
            Assert.False(File.Exists(Profiles + "/UpdateLog/UpdateLog.ini"));
            // Single throws unless exactly one log file exists, so this also checks that one run
            // writes one log.
            string log = File.ReadAllText(Directory.GetFiles(Profiles + "/UpdateLog", "*.log").Single());
            Assert.Contains("======Update Completed!======", log);
        }

        [Fact]
        public void OldLayoutIsMovedIntoTheNewOneBeforeTheUpdate()
        {
            // Pointing Launch40 at the old folder is what makes this run take the old-layout path.
            Registry.LocalMachine.OpenSubKey("init", true).SetValue("Launch40", @"\FlashDisk\ATC\ATC.exe");
            // The old layout has no boot.data: the migration brings the updater's Bootloader folder.
            File.Delete(Gtc + "/boot.data");
            Directory.CreateDirectory("/FlashDisk/ATC/Profiles");
            File.WriteAllText("/FlashDisk/ATC/Profiles/Old.ini", "[General]");
            Directory.CreateDirectory("/FlashDisk/ATC/Log");
            File.WriteAllText("/FlashDisk/ATC/Log/old.log", "old");

            Assert.Empty(Run(Ok, "ServicePath=" + Pack() + Quiet));

            // Old Profiles content joins the new Profiles folder, while the old Log folder goes
            // under userdata.
            Assert.True(File.Exists(Profiles + "/Old.ini"));
            Assert.True(File.Exists(Gtc + "/userdata/Log/old.log"));
            Assert.True(File.Exists(Gtc + "/boot_b/ATC.exe"));

            // A folder that cannot be copied: the user goes on, and the update keeps its arguments.
            Lay();
            Registry.LocalMachine.OpenSubKey("init", true).SetValue("Launch40", @"\FlashDisk\ATC\ATC.exe");
            Directory.CreateDirectory("/FlashDisk/ATC/Log");
            // A file standing where the Log folder must be created makes that copy fail.
            File.WriteAllText(Gtc + "/userdata/Log", "not a folder");

            // Yes answers the question to go on; every other form gets OK.
            var seen = Run(form => form.DialogResult = form.Text == "Question" ? DialogResult.Yes : DialogResult.OK, "ServicePath=" + Pack() + Quiet);

            // The transfer message comes first, then the question, and the update still lands in
            // boot_b.
            Assert.Equal(new[] { "MessageBoxForm:A/B Transfer", "MessageBoxForm:Question" }, seen);
            Assert.True(File.Exists(Gtc + "/boot_b/ATC.exe"));
        }

        [Fact]
        public void RecoveryAppliesTheChosenPackWithoutConfirmationOrResult()
        {
            Zip(Pack(Firmware("Controller/c.bin", "CTRL V1.0", "CTRL V0.5")), "<ZIP_PASSWORD>");

            // No arguments, so the updater runs in recovery mode and finds the zipped pack itself.
            var seen = Run(OkFirst);

            Assert.Equal(new[] { "RecoveryTipForm:RecoveryTipForm", "PackSelectForm:PackSelectForm" }, seen);
            Assert.True(File.Exists(Gtc + "/boot_b/ATC.exe"));
            Assert.Equal("1", Slot());
            // Recovery matches no firmware: an older controller firmware is flashed too.
            Assert.Equal("CTRL V0.5", Board("Controller", "FWVersion"));
        }

        [Fact]
        public void ConfirmationShowsInstrumentAndPackageVersions()
        {
            // The board starts at firmware CTRL V1.0.0 on hardware CTRL V1.0; the pack offers CTRL
            // V2.0 for that hardware.
            string pack = Pack(Firmware("Controller/c.bin", "CTRL V1.0", "CTRL V2.0"));
            string[] cells = null;

            // Only the result screen is off, so the confirmation appears; its cells are read
            // before it is answered.
            Run(form => { cells = Cells(form); Ok(form); }, "ServicePath=" + pack + ";ShowResult=False");

            // Three header cells, then one row of three per part: each version cell holds the
            // firmware and, after a line break, the hardware version. Measurement shows N/A in the
            // package column because the pack holds no measurement file.
            Assert.Equal(new[] { "", "Instrument", "Package", "Application", "0.0.0.0", "1.0.0.0",
                "Controller", "CTRL V1.0.0\r\nCTRL V1.0", "CTRL V2.0\r\nCTRL V1.0",
                "Measurement", "MEAS V1.0.0\r\nMEAS V2.0", "N/A" }, cells);
            Assert.Equal("1", Slot());
        }

        [Fact]
        public void CancellingTheConfirmationLeavesTheInstrumentAsItWas()
        {
            string pack = Pack(Firmware("Controller/c.bin", "CTRL V1.0", "CTRL V2.0"));
            // Run answers forms in-process, so a real Cancel click needs the updater as its own
            // process.
            Process updater = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" \"ServicePath={1};ShowResult=False\"", Exe, pack)) { UseShellExecute = false });
            string window = "";
            // Polls up to 300 times, sleeping 100 ms between tries, so the window has about 30
            // seconds to appear; the loop stops once xdotool returns a window id.
            for (int i = 0; i < 300 && window == ""; i++, System.Threading.Thread.Sleep(100))
                window = Xdotool("search --name UpdateInfomationNew").Trim();

            // The tool bar's lower button, Cancel.
            Xdotool("mousemove --window " + window + " 590 430 click 1");

            // If the click had missed, the updater would still be waiting and this wait would time
            // out.
            Assert.True(updater.WaitForExit(30000));
            Assert.Empty(Directory.GetFiles(Gtc + "/boot_b"));
            Assert.Equal("0", Slot());
            // The firmware stays at the instrument's version, not the pack's CTRL V2.0.
            Assert.Equal("CTRL V1.0.0", Board("Controller", "FWVersion"));
        }

        private static string Xdotool(string arguments)
        {
            // Standard output is redirected so ReadToEnd can return the window id that search
            // prints.
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
                return xdotool.StandardOutput.ReadToEnd();
        }

        [Fact]
        public void FactoryRestoreClearsUserDataButTheProfilesAndUpdateLog()
        {
            File.WriteAllText(Profiles + "/ATC.Config", "");
            File.WriteAllText(Profiles + "/Other.ini", "");
            Directory.CreateDirectory(Profiles + "/Measurements");

            // The FactoryRestore flag comes only from Update.ini inside the pack.
            Run(Ok, "ServicePath=" + Pack(("Update.ini", "{ \"FactoryRestore\": true }")) + Quiet);

            // Other.ini and the Measurements folder are gone; ATC.Config stays beside ATC.Host and
            // UpdateLog. Ordinal ordering makes the expected order independent of culture.
            Assert.Equal(new[] { "ATC.Config", "ATC.Host", "UpdateLog" },
                Directory.GetFileSystemEntries(Profiles).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.True(File.Exists(Gtc + "/boot_b/ATC.exe"));
        }

        [Fact]
        public void NewestFirmwareForTheBoardsHardwareIsFlashed()
        {
            // The board's hardware is CTRL V1.0, so three controller files qualify: V0.9, V2.1 and
            // V2.0. The highest, V2.1 in new.bin, must win despite the file names. The V9.0 and
            // MEAS V9.0 files are for other hardware.
            string pack = Pack(
                Firmware("Controller/old.bin", "CTRL V1.0", "CTRL V0.9"),
                Firmware("Controller/new.bin", "CTRL V1.0", "CTRL V2.1"),
                Firmware("Controller/newer.bin", "CTRL V1.0", "CTRL V2.0"),
                Firmware("Controller/other.bin", "CTRL V9.0", "CTRL V3.0"),
                Firmware("Electricity/other.bin", "MEAS V9.0", "MEAS V5.0"));

            Run(Ok, "ServicePath=" + pack + Quiet);

            Assert.Equal("CTRL V2.1", Board("Controller", "FWVersion"));
            // The only measurement file does not match the board's hardware, so that board keeps
            // MEAS V1.0.0.
            Assert.Equal("MEAS V1.0.0", Board("Electricity", "FWVersion"));
        }

        [Fact]
        public void DeviceSettingsFromUpdateIniAreApplied()
        {
            // a.txt is listed for Mine and b.txt for Others; the assertions below show only Mine
            // holds this image's serial. Mode is given once by name and once by number.
            string ini = @"{ ""VID"": 11801, ""PID"": 875,
                ""LanguageOption"": { ""Language"": ""zh-CN"", ""LanguageAppend"": ""de-DE"" },
                ""SNLists"": ""Mine=SN0001;Others=SN9"",
                ""FileOptions"": [ { ""Path"": ""\\Files\\a.txt;\\FlashDisk\\a.txt"", ""Mode"": ""CopyFileRelativePath"", ""SNListName"": ""Mine"" },
                                   { ""Path"": ""\\Files\\a.txt;\\FlashDisk\\b.txt"", ""Mode"": 11, ""SNListName"": ""Others"" } ],
                ""ProfileOptions"": [ { ""Path"": ""\\FlashDisk\\Media.ini"", ""Section"": ""Media"", ""Key"": ""StoragePath"", ""Value"": ""\\SD"", ""OverWrite"": true } ] }";

            Run(Ok, "ServicePath=" + Pack(("Update.ini", ini), ("Logo/logo.bmp", "logo"), ("Files/a.txt", "a")) + Quiet);

            RegistryKey usb = Registry.LocalMachine.OpenSubKey(@"Drivers\USB\FunctionDrivers");
            // GetValue returns DWORD values as boxed ints, hence the object array.
            Assert.Equal(new object[] { 11801, 875 }, new[] { usb.GetValue("VID"), usb.GetValue("PID") });
            Assert.True(File.Exists("/FlashDisk/logo.bmp"));
            // 2052 is the Windows locale id for zh-CN, the Language chosen above.
            Assert.Equal(2052, Registry.CurrentUser.OpenSubKey("MUI").GetValue("CurLang"));
            Assert.Contains("Language=en-US,de-DE", File.ReadAllText(Profiles + "/ATC.Host"));
            Assert.True(File.Exists("/FlashDisk/a.txt"));
            Assert.False(File.Exists("/FlashDisk/b.txt"));
            // OverWrite is set, so the value is written even when the key already exists.
            Assert.Equal(@"\SD", new XmasCE.IO.Profile.iProfile(@"\FlashDisk\Media.ini").GetValue("Media", "StoragePath"));
        }

        [Fact]
        public void ResultScreenShowsEachOutcome()
        {
            // No firmware check: the single measurement file is taken though it is for other hardware.
            string pack = Pack(Firmware("Electricity/m.bin", "MEAS V9.0", "MEAS V5.0"));
            string[] cells = null;

            // Confirmation is off but the result screen stays on, and both version checks are
            // disabled.
            Run(form => { cells = Cells(form); Ok(form); }, "ServicePath=" + pack + ";NeedConfirm=False;MatchFirmware=False;MatchHardware=False");

            // The first three header cells are skipped; each row then gives name, versions and
            // outcome: a tick for success, N/A where nothing ran, an error text for the
            // measurement flash.
            Assert.Equal(new[] { "Application", "1.0.0.0", "√", "Controller", "CTRL V1.0.0\r\nCTRL V1.0", "N/A",
                "Measurement", "MEAS V5.0\r\nMEAS V9.0", "ERROR1" }, cells.Skip(3));

            UpdateInfo info = new UpdateInfo("ServicePath=" + pack, "ATC.exe");
            info.AppUpdateResult = UpdateResult.Fail;
            // Cell 5 is the application's outcome cell, so a failed application result shows a
            // cross.
            Assert.Equal("×", Cells(new UpdateInfomationNew(info))[5]);
        }

        [Fact]
        public void ToolingUpdateWipesTheUnitButKeepsWlan()
        {
            Directory.CreateDirectory(Profiles + "/Config");
            File.WriteAllText(Profiles + "/Config/WLAN.Config", "ssid");
            Directory.CreateDirectory(Gtc + "/userdata/Log");
            File.WriteAllText(Gtc + "/userdata/Log/a.log", "");

            // The tooling update shows no form even without Quiet.
            Assert.Empty(Run(Ok, "ServicePath=" + Pack() + ";IsToolingUpdate=True"));

            // WLAN.Config survives while ATC.Host, the logs and the old slot's files are wiped.
            Assert.Equal("ssid", File.ReadAllText(Profiles + "/Config/WLAN.Config"));
            Assert.False(File.Exists(Profiles + "/ATC.Host"));
            Assert.Empty(Directory.GetFileSystemEntries(Gtc + "/userdata/Log"));
            Assert.Empty(Directory.GetFiles(Gtc + "/boot_a"));
            Assert.True(File.Exists(Gtc + "/boot_b/ATC.exe"));
            Assert.Equal("1", Slot());
        }
    }
}
