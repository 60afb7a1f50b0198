using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GTC.UI.Components;
using GTC.Windows.Forms;

namespace App.Updater
{
    /// <summary>
    /// 固件选择: lists the files by name; the tool bar's top button takes the chosen one.
    /// </summary>
    public class FirmwareSelect : ucForm
    {
        private ucTitleBar titleBar = new ucTitleBar();
        private ucToolBar toolBar = new ucToolBar();
        private ListBox lstFiles = new ListBox();
        private string[] files;

        public FirmwareSelect(string[] files)
        {
            this.files = files;
            this.SuspendLayout();
            this.ClientSize = new Size(640, 480);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Text = GetType().Name;
            this.titleBar.Title = GetType().Name;
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Parent = this;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Parent = this;
            this.lstFiles.Bounds = new Rectangle(5, 55, 530, 400);
            this.lstFiles.Items.AddRange(Array.ConvertAll(files, file => (object)Path.GetFileName(file)));
            this.lstFiles.Parent = this;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The chosen file's path; empty when none is chosen or the screen is cancelled.
        /// </summary>
        public string SelectedItem
        {
            get { return DialogResult == DialogResult.OK && lstFiles.SelectedIndex >= 0 ? files[lstFiles.SelectedIndex] : string.Empty; }
        }
    }
}
