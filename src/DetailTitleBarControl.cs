/*
 * A 40-pixel black title bar for a borderless detail window, with a caption label and a close
 * button docked at the right that closes the given form. Dragging the bar with the left button
 * moves that form: the bar releases the mouse capture and sends WM_NCLBUTTONDOWN with HT_CAPTION,
 * using the static ReleaseCapture and SendMessage of TitleBarForm, so Windows runs its normal
 * caption drag.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalsaZa
{
    public class DetailTitleBarControl : UserControl
    {
        /// <summary>
        /// Non-client left-button-down message; HT_CAPTION makes the window treat the press as one
        /// on its caption.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;

        public DetailTitleBarControl(Form detailForm)
        {
            Height = 40;
            BackColor = Color.Black;

            var titleLabel = new Label
            {
                Text = "Detail změny",
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                AutoSize = true,
                Location = new Point(10, 12)
            };

            var btnClose = new Button
            {
                Text = "✕",
                ForeColor = Color.White,
                BackColor = Color.Black,
                FlatStyle = FlatStyle.Flat,
                Width = 40,
                Dock = DockStyle.Right,
                Cursor = Cursors.Hand,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.Click += (s, e) => detailForm.Close();
            btnClose.MouseEnter += (s, e) => btnClose.BackColor = Color.Red;
            btnClose.MouseLeave += (s, e) => btnClose.BackColor = Color.Black;

            Controls.Add(titleLabel);
            Controls.Add(btnClose);

            // Tažením lišty se posouvá okno detailu, jako u TitleBarForm
            MouseDown += (s, e) =>
            {
                // Only a press on the bar itself starts a drag; the label is a child control and
                // gets its own mouse events.
                if (e.Button == MouseButtons.Left)
                {
                    // The press leaves the mouse captured by this control, and releasing it lets
                    // the window's move loop take the mouse.
                    TitleBarForm.ReleaseCapture();
                    TitleBarForm.SendMessage(detailForm.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                }
            };
        }
    }
}
