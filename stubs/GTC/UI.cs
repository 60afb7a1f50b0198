// Stand-in for the maker's GTC UI libraries: the device's form, title bar, tool bar, label,
// table, message box, theme and images, made of plain Windows Forms controls.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GTC.Resources
{
    public class Theme
    {
        public Color BackColor = Color.White;
    }

    public static class ThemesManager
    {
        public static readonly Theme Theme = new Theme();
    }

    public static class ImagesManager
    {
        /// <summary>
        /// The art is not here: a blank placeholder.
        /// </summary>
        public static readonly Image RightArrow = new Bitmap(48, 48);
    }
}

namespace GTC.Windows.Forms
{
    public class ucForm : Form
    {
        public ucForm()
        {
            this.StartPosition = FormStartPosition.Manual;
            this.Location = Point.Empty;
            this.BackColor = GTC.Resources.ThemesManager.Theme.BackColor;
        }
    }

    /// <summary>
    /// Shows each column head and cell as a label.
    /// </summary>
    public class ucTable : Panel
    {
        private readonly List<int> _Widths = new List<int>();
        private int _Top = 0;

        public int ColumnHeadHeight { get; set; }

        public bool ColumnHeadAlwaysVisible { get; set; }

        public void AddColumn(string text, int width)
        {
            AddCell(text, new Rectangle(_Widths.Sum(), 0, width, ColumnHeadHeight));
            _Widths.Add(width);
            _Top = ColumnHeadHeight;
        }

        public void AddRow(int height, params string[] cells)
        {
            int left = 0;
            for (int i = 0; i < cells.Length && i < _Widths.Count; i++)
            {
                AddCell(cells[i], new Rectangle(left, _Top, _Widths[i], height));
                left += _Widths[i];
            }
            _Top += height;
        }

        private void AddCell(string text, Rectangle bounds)
        {
            Label cell = new Label();
            cell.Text = text;
            cell.Bounds = bounds;
            cell.TextAlign = ContentAlignment.MiddleCenter;
            cell.BorderStyle = BorderStyle.FixedSingle;
            cell.Parent = this;
        }
    }
}

namespace GTC.UI.Components
{
    public enum TitleButtons
    {
        Both,
        LeftButton
    }

    /// <summary>
    /// The 100-wide bar at the form's right: its top button closes the form with OK, the one
    /// below with Cancel.
    /// </summary>
    public class ucToolBar : Panel
    {
        public readonly Button TopButton = new Button();
        private readonly Button _BottomButton = new Button();

        public ucToolBar()
        {
            this.Size = new Size(100, 480);
            AddButton(TopButton, "OK", DialogResult.OK, AnchorStyles.Top);
            AddButton(_BottomButton, "Cancel", DialogResult.Cancel, AnchorStyles.Bottom);
        }

        public TitleButtons TitleButtons
        {
            get { return _BottomButton.Visible ? TitleButtons.Both : TitleButtons.LeftButton; }
            set { _BottomButton.Visible = value == TitleButtons.Both; }
        }

        private void AddButton(Button button, string text, DialogResult result, AnchorStyles anchor)
        {
            button.Text = text;
            button.Bounds = new Rectangle(0, anchor == AnchorStyles.Top ? 0 : Height - 100, 100, 100);
            button.Anchor = anchor;
            button.Click += (sender, e) => FindForm().DialogResult = result;
            button.Parent = this;
        }
    }

    public class ucTitleBar : Control
    {
        public ucTitleBar()
        {
            this.Size = new Size(540, 50);
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; Invalidate(); }
        }

        public Image Image { get; set; }

        public string LocalizableTitleKeyword { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Image != null) e.Graphics.DrawImage(Image, 0, 0);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }
    }

    public class ucLabel : Label
    {
    }

    public static class IMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
