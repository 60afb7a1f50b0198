/*
 * Tests the updater's building blocks one at a time on a freshly laid device image: version
 * parsing and comparison, serial-number and category matching, each file option mode, language
 * merging and firmware choice. The last three tests go through Run like the job tests and check
 * the early exits when boot.dll, a usable pack or Launch40 is missing.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static App.Updater.Tests.Device;

namespace App.Updater.Tests
{
    /// <summary>
    /// The rules the jobs rest on, and their error paths.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test starts on a fresh image.
        /// </summary>
        public RuleTests()
        {
            Lay();
        }

        [Fact]
        public void VersionTextIsParsedAndCompared()
        {
            iVersion version = new iVersion("CTRL V1.2.3");
            Assert.Equal("CTRL", version.Category);
            // The token is padded with zeros to four parts.
            Assert.Equal(new[] { 1, 2, 3, 0 }, version.Token);
            // Text without a V number yields an empty token.
            Assert.Empty(new iVersion("no version").Token);
            Assert.Equal("N/A", iVersion.Default.ToString());

            // Parts compare as numbers, so 10 beats 9 where text order would not.
            Assert.True(new iVersion("CTRL V1.10") > new iVersion("CTRL V1.9"));
            Assert.True(new iVersion("CTRL V1.9") < new iVersion("CTRL V1.10"));
            // Padding makes V1.0 and V1.0.0 equal, so neither is greater.
            Assert.False(new iVersion("CTRL V1.0") > new iVersion("CTRL V1.0.0"));
            Assert.True(new iVersion("CTRL V1.0") == new iVersion("CTRL V1.0.0"));
            // Different categories are unequal and neither is greater.
            Assert.True(new iVersion("CTRL V1.0") != new iVersion("MEAS V1.0"));
            Assert.False(new iVersion("CTRL V2.0") > new iVersion("MEAS V1.0"));
            // Default, shown as N/A, ranks below any real version.
            Assert.True(new iVersion("CTRL V0.1") > iVersion.Default);
            Assert.True(iVersion.Default < new iVersion("CTRL V0.1"));
        }

        [Fact]
        public void SerialNumberListsAndCategoriesSelectOptions()
        {
            // Lists are separated by semicolons; a list is either comma-separated serials, where
            // spacing and case do not matter (sn2 matches SN2), or a Regex{...} pattern.
            const string lists = @"Few=SN1, sn2;Many=Regex{^SN\d+$}";
            // Results: 1 for a match, 0 for no match or an unknown list, -1 when there is no list
            // text, no list name or a "?" serial.
            Assert.Equal(1, UpdateEntity.MatchSerialNumber(lists, "Few", "SN2"));
            Assert.Equal(0, UpdateEntity.MatchSerialNumber(lists, "Few", "SN3"));
            Assert.Equal(1, UpdateEntity.MatchSerialNumber(lists, "Many", "SN42"));
            Assert.Equal(0, UpdateEntity.MatchSerialNumber(lists, "Many", "XX42"));
            Assert.Equal(0, UpdateEntity.MatchSerialNumber(lists, "Missing", "SN1"));
            Assert.Equal(-1, UpdateEntity.MatchSerialNumber(null, "Few", "SN1"));
            Assert.Equal(-1, UpdateEntity.MatchSerialNumber(lists, "", "SN1"));
            Assert.Equal(-1, UpdateEntity.MatchSerialNumber(lists, "Few", "?"));

            // The category pattern is a case-insensitive regex; with no pattern the result is -1.
            Assert.Equal(1, UpdateEntity.MatchCategory("^ctrl", "CTRL V1.0"));
            Assert.Equal(0, UpdateEntity.MatchCategory("^MEAS", "CTRL V1.0"));
            Assert.Equal(-1, UpdateEntity.MatchCategory(null, "CTRL V1.0"));
        }

        [Fact]
        public void EachFileOptionModeDoesItsWork()
        {
            // old.txt and olddir exist so the delete modes have something to remove.
            string pack = Pack(("dir/d.txt", "d"), ("a.txt", "a"), ("out/old.txt", "old"), ("out/olddir/x.txt", "x"));
            string output = pack + "/out/";
            UpdateOptions options = new UpdateOptions();
            options.FileOptions = new[]
            {
                new FileOption { Mode = FileOptionMode.CopyFile, Path = pack + "/a.txt;" + output + "copy/a.txt" },
                new FileOption { Mode = FileOptionMode.CopyDirectory, Path = pack + "/dir," + output + "dir" },
                new FileOption { Mode = FileOptionMode.DeleteFile, Path = output + "old.txt" },
                new FileOption { Mode = FileOptionMode.DeleteDirectory, Path = output + "olddir" },
                new FileOption { Mode = FileOptionMode.CopyFileRelativePath, Path = @"\a.txt;" + output + "ra.txt" },
                new FileOption { Mode = FileOptionMode.CopyDirectoryRelativePath, Path = @"\dir;" + output + "rdir" },
                new FileOption { Mode = FileOptionMode.CopyFile, Path = pack + "/a.txt" },
                new FileOption { Mode = FileOptionMode.CopyFile, Path = pack + "/a.txt;" + output + "meas.txt", Category = "^MEAS" },
            }.ToList();

            // The pack is passed as the base that the relative-path modes resolve against.
            FileOptionHelper.UpdateFileOptions(Profiles, options, pack, "ATC.Host");

            // ra.txt and rdir come from the relative modes, old.txt and olddir are gone, and
            // nothing else is written: neither the CopyFile with no target nor the one whose ^MEAS
            // category does not match on this image.
            Assert.Equal(new[] { "copy/a.txt", "dir/d.txt", "ra.txt", "rdir/d.txt" },
                Directory.GetFiles(output, "*", SearchOption.AllDirectories).Select(f => f.Substring(output.Length)).OrderBy(f => f));
        }

        [Fact]
        public void AppendedLanguagesAreMergedAndOrdered()
        {
            // EN-us must be normalised to en-US, the unknown xx dropped, and the LanguageOrder
            // entries put first.
            LanguageOption option = new LanguageOption { LanguageAppend = "de-DE, EN-us, xx, zh-CN", LanguageOrder = "zh-CN,de-DE" };

            LanguageHelper.UpdateLanguage(option, Profiles, "ATC.Host");

            Assert.Equal("zh-CN,de-DE,en-US", new XmasCE.IO.Profile.iProfile(Profiles + "/ATC.Host").GetValue("General", "Language"));
        }

        [Fact]
        public void FirmwareChoiceFollowsTheVersionCheck()
        {
            // The board runs CTRL V1.0.0 on CTRL V1.0 hardware; old.bin is older firmware for that
            // hardware and other.bin is for different hardware.
            string pack = Pack(Firmware("Controller/old.bin", "CTRL V1.0", "CTRL V0.5"), Firmware("Controller/other.bin", "CTRL V9.0", "CTRL V3.0"));

            // Firmware check: nothing newer for this hardware. Hardware check only: its file, older or not.
            Assert.False(VersionHelper.GetVersions(pack, true, false, "ATC.exe").IsControllerUpdate);
            Assert.EndsWith("old.bin", VersionHelper.GetVersions(pack, false, true, "ATC.exe").ControllerFilePath);

            // No check: the choice screen lists every file; cancelling it takes none.
            string[] listed = null;
            ServiceVersionInfo chosen = null;
            // Answer runs the action and hands each form that opens to the callback.
            Answer(form =>
            {
                ListBox list = form.Controls.OfType<ListBox>().Single();
                listed = list.Items.Cast<string>().OrderBy(f => f).ToArray();
                // Choosing other.bin overrides the hardware mismatch, as the V3.0 result shows.
                list.SelectedItem = "other.bin";
                Ok(form);
            }, () => chosen = VersionHelper.GetVersions(pack, false, false, "ATC.exe"));
            Assert.Equal(new[] { "old.bin", "other.bin" }, listed);
            Assert.Equal("CTRL V3.0", chosen.ControllerFWVersion);
            // Cancelling the choice leaves no controller update.
            Answer(form => form.DialogResult = DialogResult.Cancel, () => chosen = VersionHelper.GetVersions(pack, false, false, "ATC.exe"));
            Assert.False(chosen.IsControllerUpdate);
        }

        [Fact]
        public void WithoutBootDllNeitherUpdateNorRecoveryStarts()
        {
            // With boot.dll gone, both an update with a ServicePath and a recovery with no
            // arguments stop at a single message.
            File.Delete(Gtc + "/boot.dll");

            Assert.Equal(new[] { "MessageBoxForm:Update" }, Run(Ok, "ServicePath=" + Pack()));
            Assert.Equal(new[] { "MessageBoxForm:Update" }, Run(Ok));
            Assert.Empty(Directory.GetFiles(Gtc + "/boot_b"));
        }

        [Fact]
        public void RecoveryStopsWithoutAUsablePack()
        {
            // An empty packs folder gives recovery nothing to offer after its tip screen.
            Directory.CreateDirectory(Packs);
            Assert.Equal(new[] { "RecoveryTipForm:RecoveryTipForm", "MessageBoxForm:Recovery" }, Run(Ok));

            // A zip this updater cannot open also ends with the recovery message and writes
            // nothing.
            Zip(Pack(), "another password");
            var seen = Run(OkFirst);
            Assert.Equal("MessageBoxForm:Recovery", seen.Last());
            Assert.Empty(Directory.GetFiles(Gtc + "/boot_b"));
        }

        [Fact]
        public void WithoutLaunch40TheUserMayStop()
        {
            Registry.LocalMachine.OpenSubKey("init", true).DeleteValue("Launch40");

            // Without Launch40 the question appears after the transfer message; No stops the
            // update before boot_b is filled.
            var seen = Run(form => form.DialogResult = form.Text == "Question" ? DialogResult.No : DialogResult.OK, "ServicePath=" + Pack());

            Assert.Equal(new[] { "MessageBoxForm:A/B Transfer", "MessageBoxForm:Question" }, seen);
            Assert.Empty(Directory.GetFiles(Gtc + "/boot_b"));
        }
    }
}
