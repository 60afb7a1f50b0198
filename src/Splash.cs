using System.Drawing;
using System.Windows.Forms;
using GTC.UI.Components;
using GTC.Windows.Forms;

namespace App.Updater
{
    /// <summary>
    /// 升级进度画面: shows each step's message.
    /// </summary>
    public class Splash : ucForm
    {
        private static Splash _Entity = null;

        private ucLabel lblMessage = new ucLabel();

        /// <summary>
        /// Made and shown on first use.
        /// </summary>
        public static Splash Entity
        {
            get
            {
                if (_Entity == null || _Entity.IsDisposed)
                {
                    _Entity = new Splash();
                    _Entity.Show();
                }
                return _Entity;
            }
        }

        private Splash()
        {
            this.SuspendLayout();
            this.ClientSize = new Size(640, 480);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Text = "Splash";
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.lblMessage.Parent = this;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the text at once: Main runs no message loop, so the form is painted here.
        /// </summary>
        public void ShowMessage(string message)
        {
            this.lblMessage.Text = message;
            this.Refresh();
        }
    }
}
