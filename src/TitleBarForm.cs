/*
 * A borderless black strip with a logo, a title and close, maximise and minimise buttons that act
 * on another form rather than on the strip itself. The target form comes from the constructor or,
 * if none is given, from the first open form that is neither this strip nor another title bar.
 * Dragging the strip moves the target form. ApplyTheme switches the strip's colours between dark
 * and light.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CalsaZa
{
    public class TitleBarForm : Form
    {
        private Form mainForm;
        private Button btnClose, btnMaximize, btnMinimize;
        private Label titleLabel;
        private PictureBox logo;

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Sending this message with HT_CAPTION makes Windows treat the press as a press on the
        /// target form's title bar, which starts moving that form. ReleaseCapture first frees the
        /// mouse from this strip.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;

        public TitleBarForm()
        {
            Init(FindMainForm());
        }

        public TitleBarForm(Form parent)
        {
            Init(parent ?? FindMainForm());
        }

        private void Init(Form parent)
        {
            mainForm = parent;
            InitializeComponent();
        }

        /// <summary>
        /// Returns null when no such form is open. In that case maximise, minimise and dragging do
        /// nothing, while close still exits the application.
        /// </summary>
        private Form FindMainForm()
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f != this && !(f is TitleBarForm))
                {
                    return f;
                }
            }
            return null;
        }
        private void InitializeComponent()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.Height = 40;
            this.Dock = DockStyle.Top;
            this.BackColor = Color.Black;
            this.TopMost = true;

            logo = new PictureBox
            {
                Image = Image.FromFile(Path.Combine(Application.StartupPath, "assets", "logo.png")),
                SizeMode = PictureBoxSizeMode.Zoom,
                Size = new Size(28, 28),
                Location = new Point(10, 6)
            };

            titleLabel = new Label
            {
                Text = "Velkoobchod second hand",
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                AutoSize = true,
                Location = new Point(50, 12)
            };

            btnClose = CreateButton("✕", Color.Red, (s, e) => Application.Exit());
            btnMaximize = CreateButton("🗖", Color.DimGray, (s, e) =>
            {
                if (mainForm != null)
                    mainForm.WindowState = mainForm.WindowState == FormWindowState.Maximized
                        ? FormWindowState.Normal : FormWindowState.Maximized;
            });
            btnMinimize = CreateButton("—", Color.DimGray, (s, e) =>
            {
                if (mainForm != null)
                    mainForm.WindowState = FormWindowState.Minimized;
            });

            this.Controls.Add(logo);
            this.Controls.Add(titleLabel);
            this.Controls.Add(btnMinimize);
            this.Controls.Add(btnMaximize);
            this.Controls.Add(btnClose);
            PositionButtons();

            this.Resize += (s, e) => PositionButtons();
            this.MouseDown += (s, e) =>
            {
                if (e.Button == MouseButtons.Left && mainForm != null)
                {
                    ReleaseCapture();
                    SendMessage(mainForm.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                }
            };
        }

        /// <summary>
        /// Each button is 40 by 40 and anchored to the top right. hoverColor shows while the
        /// pointer is over the button, and the background returns to black when it leaves.
        /// </summary>
        private Button CreateButton(string text, Color hoverColor, EventHandler onClick)
        {
            Button btn = new Button
            {
                Text = text,
                ForeColor = Color.White,
                BackColor = Color.Black,
                FlatStyle = FlatStyle.Flat,
                Size = new Size(40, 40),
                Cursor = Cursors.Hand,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Anchor = AnchorStyles.Top | AnchorStyles.Right
            };
            btn.FlatAppearance.BorderSize = 0;
            btn.Click += onClick;
            btn.MouseEnter += (s, e) => btn.BackColor = hoverColor;
            btn.MouseLeave += (s, e) => btn.BackColor = Color.Black;
            return btn;
        }

        /// <summary>
        /// Lays the three buttons out from right to left with a 6-pixel right margin and no gaps
        /// between them. For a width of 800, close sits at X 754, maximise at 714 and minimise at
        /// 674. Runs again on every resize.
        /// </summary>
        private void PositionButtons()
        {
            int spacing = 6;
            int btnSize = 40;
            btnClose.Location = new Point(this.Width - btnSize - spacing, 0);
            btnMaximize.Location = new Point(this.Width - 2 * btnSize - spacing, 0);
            btnMinimize.Location = new Point(this.Width - 3 * btnSize - spacing, 0);
        }

        /// <summary>
        /// Recolours only the direct children, matched by type: buttons, labels and picture boxes.
        /// </summary>
        public void ApplyTheme(bool darkMode)
        {
            this.BackColor = darkMode ? Color.Black : Color.White;
            foreach (Control control in this.Controls)
            {
                if (control is Button b)
                {
                    b.ForeColor = darkMode ? Color.White : Color.Black;
                    b.BackColor = darkMode ? Color.Black : Color.White;
                }
                else if (control is Label l)
                {
                    l.ForeColor = darkMode ? Color.White : Color.Black;
                }
                else if (control is PictureBox pb)
                {
                    pb.BackColor = darkMode ? Color.Black : Color.White;
                }
            }
        }
    }
}
