using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GTC.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;

namespace App.Updater.Tests
{
    /// <summary>
    /// The stand-in device laid fresh for each test, service packs made for it, and the updater's
    /// Main run as the program runs it, with its dialogs answered from a timer on the same thread.
    /// </summary>
    static class Device
    {
        public const string Gtc = "/FlashDisk/GTC";
        public const string Profiles = Gtc + "/userdata/Profiles";
        public static readonly string Exe = typeof(UpdateInfo).Assembly.Location;
        public static readonly string Packs = Path.Combine(Path.GetDirectoryName(Exe), "UpdatePackages");

        /// <summary>
        /// Lays a fresh image. Mono's registry keeps the keys it opened: they are dropped first, so
        /// that the image's values are read again.
        /// </summary>
        public static void Lay()
        {
            Registry.LocalMachine.DeleteSubKeyTree("init", false);
            Registry.LocalMachine.DeleteSubKeyTree("Drivers", false);
            Registry.CurrentUser.DeleteSubKeyTree("MUI", false);
            string root = Path.GetDirectoryName(Exe);
            while (!File.Exists(Path.Combine(root, "stubs/device-image.sh"))) root = Path.GetDirectoryName(root);
            Process.Start("bash", Path.Combine(root, "stubs/device-image.sh")).WaitForExit();
            if (Directory.Exists(Packs)) Directory.Delete(Packs, true);
        }

        /// <summary>
        /// A service pack: Application\ATC.exe (a copy of the updater, version 1.0.0.0), then the
        /// given files, each "path" and its text.
        /// </summary>
        public static string Pack(params (string Path, string Text)[] files)
        {
            string pack = Path.Combine(Path.GetTempPath(), "pack-" + Guid.NewGuid());
            Directory.CreateDirectory(pack + "/Application");
            File.Copy(Exe, pack + "/Application/ATC.exe");
            foreach (var file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(pack, file.Path)));
                File.WriteAllText(Path.Combine(pack, file.Path), file.Text);
            }
            return pack;
        }

        public static (string, string) Firmware(string path, string hardware, string firmware)
        {
            return (path, string.Format("[Firmware]\nHardware={0}\nFirmware={1}\n", hardware, firmware));
        }

        /// <summary>
        /// Zips the pack into UpdatePackages beside the updater, with that password.
        /// </summary>
        public static void Zip(string pack, string password)
        {
            Directory.CreateDirectory(Packs);
            FastZip zip = new FastZip();
            zip.Password = password;
            zip.CreateZip(Path.Combine(Packs, "pack.zip"), pack, true, null);
        }

        /// <summary>
        /// Runs Main with args, answering its dialogs.
        /// </summary>
        public static List<string> Run(Action<Form> answer, params string[] args)
        {
            return Answer(answer, () => typeof(UpdateInfo).Assembly.GetType("App.Updater.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args }));
        }

        /// <summary>
        /// Runs the action; each dialog it opens is recorded as "type:text" and answered.
        /// </summary>
        public static List<string> Answer(Action<Form> answer, Action action)
        {
            List<string> seen = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && answered.Add(f)).ToList())
                {
                    seen.Add(form.GetType().Name + ":" + form.Text);
                    answer(form);
                }
            };
            timer.Start();
            try
            {
                action();
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
            finally
            {
                timer.Dispose();
            }
            return seen;
        }

        public static void Ok(Form form)
        {
            form.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Chooses the first entry of a list screen, and answers OK.
        /// </summary>
        public static void OkFirst(Form form)
        {
            foreach (ListBox list in form.Controls.OfType<ListBox>()) list.SelectedIndex = 0;
            Ok(form);
        }

        /// <summary>
        /// The texts of the form's table, heads first, row by row.
        /// </summary>
        public static string[] Cells(Form form)
        {
            return form.Controls.OfType<ucTable>().Single().Controls.Cast<Control>().Select(c => c.Text).ToArray();
        }

        public static string Slot()
        {
            return File.ReadAllLines(Gtc + "/boot.data")[1];
        }

        public static string Board(string board, string key)
        {
            return new XmasCE.IO.Profile.iProfile(@"\FlashDisk\Boards.ini").GetValue(board, key);
        }
    }
}
