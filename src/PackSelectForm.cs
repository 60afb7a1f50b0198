using System;
using System.IO;

namespace App.Updater
{
    /// <summary>
    /// Recovery: the packs of UpdatePackages on the firmware choice screen; SelectedItem is the
    /// chosen pack's full path.
    /// </summary>
    public class PackSelectForm : FirmwareSelect
    {
        public PackSelectForm(FileSystemInfo[] packs)
            : base(Array.ConvertAll(packs, pack => pack.FullName))
        {
        }
    }
}
