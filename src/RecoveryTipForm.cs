/*
 * Shows a borderless 640x480 prompt asking whether to start recovery. After the designer setup,
 * the constructor places a toolbar at x=540 and a fixed English question label, which is not read
 * from Resources. Both are attached by setting Parent inside a SuspendLayout/ResumeLayout pair.
 */
using App.Updater.Properties;
using GTC.UI.Components;
using GTC.Windows.Forms;
using System.Drawing;
using System.Windows.Forms;
using GTC.Resources;

namespace App.Updater
{
    public partial class RecoveryTipForm : ucForm
    {
        private ucToolBar toolBar = new ucToolBar();
        private ucLabel lblInfo = new ucLabel();

        public RecoveryTipForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            this.toolBar.Location = new Point(540,0);
            this.toolBar.Parent = this;
            this.lblInfo.Size = new Size(440, 200);
            this.lblInfo.Location = new Point(50, 140); 
            this.lblInfo.Text = "Do you want to start the recovery procedure?";
            this.lblInfo.Parent = this;
            this.ResumeLayout(false);
        }
    }
}
