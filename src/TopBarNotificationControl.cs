/*
 * A rounded notification box, hidden by default, laid out in a four-column table: an icon, a
 * message label, a button that opens the news dialog, and a close button. KontrolniDatum drives
 * the count. AktualizujNotifikaci asks ZmenaAnalyzer for messages that are not read, deleted or
 * ignored, keeps those dated on or after that date, and either shows the count or hides the box.
 * The news button opens a modal FormAktuality at the right edge of the owning form and recounts
 * after the dialog closes. ShowNotification and AktualizujPocetZprav set free text or a text with
 * a count-dependent noun form instead.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace CalsaZa
{
    public class TopBarNotificationControl : UserControl
    {
        private Label lblMessage;
        private PictureBox iconPictureBox;
        private Button btnClose;
        private Button aktualityButton;

        // Kontrolní datum pro počítání "novinek"
        public DateTime KontrolniDatum { get; set; } = DateTime.Now;

        public TopBarNotificationControl()
        {
            // Upravíme velikost, ať má místo na všechny prvky
            Size = new Size(300, 70);
            BackColor = Color.Blue; // podklad
            BorderStyle = BorderStyle.FixedSingle;
            // Stays invisible until one of the show methods sets Visible, so an empty box never
            // appears on its own.
            Visible = false;

            // Přilepit vpravo nahoře
            Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // The containing form may set its own Location. The Top|Right anchor then keeps the
            // right margin fixed on resize.
            Location = new Point(500, 10);

            // Zaoblené rohy
            int radius = 12;
            // The region is built from the size at construction time, 300×70, so the rounded
            // outline matches only that size.
            var rect = new Rectangle(0, 0, Width, Height);
            var path = new GraphicsPath();
            // Each AddArc draws a quarter circle in a 12 px box at one corner, clockwise from
            // top-left (180°), top-right (270°), bottom-right (0°) to bottom-left (90°).
            // CloseAllFigures joins them with straight edges.
            path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
            path.AddArc(rect.Right - radius, rect.Y, radius, radius, 270, 90);
            path.AddArc(rect.Right - radius, rect.Bottom - radius, radius, radius, 0, 90);
            path.AddArc(rect.X, rect.Bottom - radius, radius, radius, 90, 90);
            path.CloseAllFigures();
            Region = new Region(path);

            // TableLayout: ikona, text, tlačítko, zavřít
            var tableLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 4,
                RowCount = 1,
                BackColor = Color.Teal,
                Padding = new Padding(5)
            };

            // Sloupce
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30)); // ikona
            // The label column takes all width left after the two fixed 30 px columns and the
            // auto-sized button column.
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100)); // text
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));    // tlačítko
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30)); // "×"

            // Ikona
            iconPictureBox = new PictureBox
            {
                SizeMode = PictureBoxSizeMode.Zoom,
                Dock = DockStyle.Fill
            };
            // Image.FromFile throws for a missing or unreadable file. The catch leaves the cell
            // gray so construction still succeeds.
            try
            {
                iconPictureBox.Image = Image.FromFile($@"{Application.StartupPath}\assets\icon_info.png");
            }
            catch
            {
                iconPictureBox.BackColor = Color.Gray;
            }
            tableLayout.Controls.Add(iconPictureBox, 0, 0);

            // Label
            lblMessage = new Label
            {
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleLeft
            };
            tableLayout.Controls.Add(lblMessage, 1, 0);

            // Tlačítko
            aktualityButton = new Button
            {
                Text = "📰 Zobrazit\nzprávy",
                Font = new Font("Segoe UI", 9f, FontStyle.Bold),
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Anchor = AnchorStyles.None,
                BackColor = Color.Orange,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Padding = new Padding(8, 4, 8, 4),
                Margin = new Padding(5)
            };

            // Zaoblené rohy
            aktualityButton.FlatAppearance.BorderSize = 0;
            aktualityButton.Cursor = Cursors.Hand;
            // The button is AutoSize, so its final size is known only after layout resizes it. The
            // rounded region is therefore rebuilt with a 10 px radius on each resize.
            aktualityButton.Resize += (s, e) =>
            {
                int r = 10;
                var rctBtn = aktualityButton.ClientRectangle;
                var pathBtn = new GraphicsPath();
                pathBtn.AddArc(rctBtn.X, rctBtn.Y, r, r, 180, 90);
                pathBtn.AddArc(rctBtn.Right - r, rctBtn.Y, r, r, 270, 90);
                pathBtn.AddArc(rctBtn.Right - r, rctBtn.Bottom - r, r, r, 0, 90);
                pathBtn.AddArc(rctBtn.X, rctBtn.Bottom - r, r, r, 90, 90);
                pathBtn.CloseAllFigures();
                aktualityButton.Region = new Region(pathBtn);
                pathBtn.Dispose();
            };
            aktualityButton.MouseEnter += (s, e) => aktualityButton.BackColor = Color.MediumSlateBlue;
            aktualityButton.MouseLeave += (s, e) => aktualityButton.BackColor = Color.MediumSlateBlue;

            // Klik na tlačítko => otevře FormAktuality
            aktualityButton.Click += (s, e) =>
            {
                // FindForm returns null if the control is not on a form yet. In that case the
                // dialog keeps its default manual position.
                var hlavniForm = FindForm();

                // Načtení zpráv, které uživatel skutečně vidí
                var zpravyKZobrazeni = ZmenaAnalyzer.ZiskejNoveZpravyKZobrazeni()
                    .Where(z => z.CasSmazani == null && z.Datum >= KontrolniDatum)
                    .OrderByDescending(z => z.Datum)
                    .ToList();

                var aktualityForm = new FormAktuality(this)
                {
                    StartPosition = FormStartPosition.Manual
                };

                if (hlavniForm != null)
                {
                    aktualityForm.Load += (sender, args) =>
                    {
                        // Done in Load, once the dialog's size is known. It right-aligns the
                        // dialog 10 px inside the main form and centres it vertically; e.g. a form
                        // with Top 0 and Height 1000 and a 600 px dialog gives y = 200.
                        int x = hlavniForm.Right - aktualityForm.Width - 10;
                        int y = hlavniForm.Top + (hlavniForm.Height - aktualityForm.Height) / 2;
                        aktualityForm.Location = new Point(x, y);
                    };
                }

                // ShowDialog blocks until the dialog closes, so the recount on the next line sees
                // whatever was read or deleted in it.
                aktualityForm.ShowDialog();
                AktualizujNotifikaci();
            };

            tableLayout.Controls.Add(aktualityButton, 2, 0);

            // Close ("×")
            btnClose = new Button
            {
                Text = "×",
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                Dock = DockStyle.Fill,
                BackColor = Color.Teal,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat
            };
            btnClose.FlatAppearance.BorderSize = 0;
            // Only hides the box; the next AktualizujNotifikaci or ShowNotification call can show
            // it again.
            btnClose.Click += (s, e) => this.Visible = false;
            tableLayout.Controls.Add(btnClose, 3, 0);

            // Přidáme do hlavního panelu
            Controls.Add(tableLayout);
        }

        public void ShowNotification(string message)
        {
            lblMessage.Text = message;
            Visible = true;
        }

        /// <summary>
        /// Chooses a noun form by count: 1 gets the first, 2–4 the second, 5–100 the third, and 0,
        /// negatives or counts above 100 get the fallback.
        /// </summary>
        public string ZpravaSkloňuj(int pocet)
        {
            if (pocet == 1)
                return "novou zprávu";
            else if (pocet >= 2 && pocet <= 4)
                return "nové zprávy";
            else if (pocet >= 5 && pocet <= 100)
                return "nových zpráv";

            // Jinak vrať default hodnotu
            return "zpráv";
        }

        private void ZobrazNotifikaci(int pocet)
        {
            lblMessage.Text = $"Nové zprávy: {pocet}";
            lblMessage.Visible = true;
            this.Visible = true;
        }

        private void SkryjNotifikaci()
        {
            this.Visible = false;
        }

        public void AktualizujNotifikaci()
        {
            // ZiskejNoveZpravyKZobrazeni has already removed read, deleted and ignored messages.
            // Only the date filter is applied here, so messages older than KontrolniDatum are
            // never counted.
            var noveZpravy = ZmenaAnalyzer.ZiskejNoveZpravyKZobrazeni()
                .Where(z => z.Datum >= KontrolniDatum)
                .ToList();

            if (noveZpravy.Count > 0)
            {
                ZobrazNotifikaci(noveZpravy.Count);
            }
            else
            {
                SkryjNotifikaci();
            }
        }

        public void AktualizujPocetZprav(int pocet)
        {
            // A count of zero or less hides the box instead of showing an empty message.
            if (pocet > 0)
            {
                string zprava = $"Máte {pocet} {ZpravaSkloňuj(pocet)}";
                ShowNotification(zprava);
            }
            else
            {
                this.Visible = false;
            }
        }
    }
}
