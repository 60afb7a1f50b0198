/*
 * Builds the update-information screen as a table with three rows (app, controller and electricity
 * measure), each 100 pixels high, under a 110-wide label column and two 210-wide columns. The
 * constructor taking ServiceVersionInfo compares the installed versions with the package versions
 * and shows "N/A" for components the package does not update. The constructor taking UpdateInfo
 * shows the version now in effect and a result per component from GetResult, and sets the toolbar
 * to a left button with a right-arrow image. In both, the table is created in code after
 * InitializeComponent and attached by setting Parent.
 */
using System.Text;
using GTC.Resources;
using GTC.Windows.Forms;
using GTC.UI.Components;

namespace App.Updater
{
    public partial class UpdateInfomationNew : ucForm
    {
        
        public UpdateInfomationNew(ServiceVersionInfo serviceInfo)
        {
            InitializeComponent();
            this.SuspendLayout();
            this.titleBar.Title = Resources.GetString("AppUpdate_UpdateInformation");
            // The designer only declares the table field as null, so it must be created here
            // before any column or row is added.
            this.table = new ucTable();
            this.table.BackColor = ThemesManager.Theme.BackColor;
            this.table.Location = new System.Drawing.Point(5, 55);
            this.table.Size = new System.Drawing.Size(530, 400);
            this.table.Parent = this;
            this.table.ColumnHeadHeight = 55;
            this.table.ColumnHeadAlwaysVisible = false;
            this.table.AddColumn("", 110);
            this.table.AddColumn(Resources.GetString("UpateVersion_Instrument"), 210);
            this.table.AddColumn(Resources.GetString("Upate_Pacakge"), 210);
            this.table.AddRow(100,
                Resources.GetString("AppUpdate_App"),
                ServiceVersionInfo.LocalAppVersion,
                serviceInfo.IsAppUpdate ? serviceInfo.AppVersion : "N/A");
            this.table.AddRow(100,
                Resources.GetString("AppUpdate_Controller"),
                string.Format("{0}\r\n{1}", Controller.FWVersion, Controller.HWVersion),
                serviceInfo.IsControllerUpdate ? string.Format("{0}\r\n{1}", serviceInfo.ControllerFWVersion, serviceInfo.ControllerHWVersion) : "N/A");
            this.table.AddRow(100, 
                Resources.GetString("AppUpdate_Electricity_Measure"),
                string.Format ("{0}\r\n{1}", Electricity.FWVersion, Electricity.HWVersion),
                serviceInfo.IsElectricityUpdate ? string.Format("{0}\r\n{1}", serviceInfo.ElectricityFWVersion, serviceInfo.ElectricityHWVersion) : "N/A");
            this.ResumeLayout(false);
        }

        public UpdateInfomationNew(UpdateInfo updateInfo)
        {
            InitializeComponent();
            this.SuspendLayout();
            ServiceVersionInfo info = updateInfo.VersionInfo;
            this.titleBar.Title = Resources.GetString("AppUpdate_UpdateInformation");
            this.toolBar.TitleButtons = TitleButtons.LeftButton;
            this.toolBar.TopButton.Image = ImagesManager.RightArrow;
            this.table = new ucTable();
            this.table.BackColor = ThemesManager.Theme.BackColor;
            this.table.Location = new System.Drawing.Point(5, 55);
            this.table.Size = new System.Drawing.Size(530, 400);
            this.table.Parent = this;
            this.table.ColumnHeadHeight = 55;
            this.table.ColumnHeadAlwaysVisible = false;
            this.table.AddColumn("", 110);
            this.table.AddColumn(Resources.GetString("UpateVersion_Instrument"), 210);
            this.table.AddColumn(Resources.GetString("Upate_Result"), 210);
            this.table.AddRow(100,
                Resources.GetString("AppUpdate_App"),
                info.IsAppUpdate ? info.AppVersion : ServiceVersionInfo.LocalAppVersion,
                GetResult(updateInfo.AppUpdateResult, new ErrorMessage()));
            this.table.AddRow(100,
                Resources.GetString("AppUpdate_Controller"),
                info.IsControllerUpdate ? string.Format("{0}\r\n{1}", info.ControllerFWVersion, info.ControllerHWVersion) : string.Format("{0}\r\n{1}", Controller.FWVersion, Controller.HWVersion),
                GetResult(updateInfo.ControllerUpdateResult, Controller.Message));
            this.table.AddRow(100,
                Resources.GetString("AppUpdate_Electricity_Measure"),
                info.IsElectricityUpdate ? string.Format("{0}\r\n{1}", info.ElectricityFWVersion, info.ElectricityHWVersion) : string.Format("{0}\r\n{1}", Electricity.FWVersion, Electricity.HWVersion),
                GetResult(updateInfo.ElectricityUpdateResult, Electricity.Message));
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Maps Success to "√" and Fail to "×", or to "ERROR" plus the code when the code is
        /// nonzero; any other result gives "N/A". For example, Fail with code 5 gives "ERROR5".
        /// </summary>
        private string GetResult(UpdateResult result, ErrorMessage message)
        {
            string strResult = "N/A";
            if (result == UpdateResult.Success)
            {
                strResult = "√";
            }
            else if (result == UpdateResult.Fail)
            {
                strResult = "×";
                if (message.ErrorCode != 0) strResult = string.Format("ERROR{0}", message.ErrorCode);
            }
            return strResult;
        }
    }
}
