/*
 * Builds the top menu strip and a hidden search panel, and wires every clickable entry to the
 * navigate callback, so loading pages is left to the caller. BuildMenu creates the strip, adds
 * items whose icons come from LoadIcon, and places the search panel inside the parent control.
 * Clicking the search item moves that panel just under itself and shows it. PlasticMenuRenderer is
 * set as the strip's renderer and paints the item backgrounds and text. Each call adds another
 * search panel to parent, so call it once per parent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CalsaZa
{
    public static class MenuBuilder
    {
        /// <summary>
        /// Win32 edit-control message that sets the grey cue text shown while the box is empty.
        /// </summary>
        private const int EM_SETCUEBANNER = 0x1501;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

        private static void SetPlaceholder(TextBox textBox, string placeholder)
        {
            // Reading Handle creates the native window if it does not exist yet, so this works
            // before the box is placed on a form. A wParam of 0 makes the cue text disappear once
            // the box gets focus.
            SendMessage(textBox.Handle, EM_SETCUEBANNER, 0, placeholder);
        }

        /// <summary>
        /// Looks up fileName in the assets folder beside the executable and returns null when the
        /// file is absent. Menu items accept null as "no icon", so a missing file only leaves that
        /// item bare.
        /// </summary>
        private static Image LoadIcon(string fileName)
        {
            string iconFolder = Path.Combine(Application.StartupPath, "assets");

            string fullPath = Path.Combine(iconFolder, fileName);
            return File.Exists(fullPath) ? Image.FromFile(fullPath) : null;
        }

        /// <summary>
        /// Returns the finished strip without adding it to any form. navigate receives a full
        /// address on each click. parent must be the control in whose client coordinates the search
        /// panel is placed.
        /// </summary>
        public static MenuStrip BuildMenu(Action<string> navigate, Control parent)
        {
            var menuStrip = new MenuStrip
            {
                BackColor = Color.Teal,
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                GripStyle = ToolStripGripStyle.Hidden,
                Renderer = new PlasticMenuRenderer()
            };

            // Local helper for leaf items: each click passes the item's fixed address to navigate.
            // Items are appended, so the order of calls sets the left-to-right order.
            void AddSimpleMenuItem(string text, string icon, string url)
            {
                var item = new ToolStripMenuItem(text, LoadIcon(icon), (s, e) => navigate(url));
                menuStrip.Items.Add(item);
            }

            AddSimpleMenuItem("Úvod", "home.png", "https://shop.example/uvod");

            var oFirmeItem = new ToolStripMenuItem("O firmě", LoadIcon("about_us.png"));
            oFirmeItem.Click += (s, e) => navigate("https://shop.example/o-firme");
            // Opens the submenu on hover as well as on click, and the Visible check avoids
            // reopening it while it is shown. Clicking the parent item still navigates to its own
            // page.
            oFirmeItem.MouseEnter += (s, e) => { if (!oFirmeItem.DropDown.Visible) oFirmeItem.ShowDropDown(); };
            // Closes the submenu when the pointer leaves the dropdown itself, not when it leaves
            // the parent item.
            oFirmeItem.DropDown.MouseLeave += (s, e) => { oFirmeItem.HideDropDown(); };
            oFirmeItem.DropDownItems.Add(new ToolStripMenuItem("Obchodní podmínky", LoadIcon("conditions.png"), (s, e) => navigate("https://shop.example/obchodni-podminky")));
            oFirmeItem.DropDownItems.Add(new ToolStripMenuItem("Ochrana osobních údajů", LoadIcon("gdpr.png"), (s, e) => navigate("https://shop.example/ochrana-osobnich-udaju")));
            menuStrip.Items.Add(oFirmeItem);

            AddSimpleMenuItem("E-shop", "eshop.png", "https://shop.example/e-shop");
            AddSimpleMenuItem("Kontakt", "contact.png", "https://shop.example/kontakt-2");
            AddSimpleMenuItem("Akce", "sale.png", "https://shop.example/akce");
            AddSimpleMenuItem("Ceník", "price_list.png", "https://shop.example/cenik");
            AddSimpleMenuItem("Doprava", "transport.png", "https://shop.example/doprava");
            AddSimpleMenuItem("Novinky", "news.png", "https://shop.example/novinky");
            AddSimpleMenuItem("Hodnocení produktů", "hodnoceni.png", "https://shop.example/hodnoceni-produktu");
            AddSimpleMenuItem("Můj účet", "account.png", "https://shop.example/muj-ucet");
            AddSimpleMenuItem("Košík", "shopping_cart.png", "https://shop.example/kosik");
            AddSimpleMenuItem("Aplikace ke stažení", "downloads.png", "https://shop.example/stahovani");

            // Vyhledávací panel (umístěný pod menu)
            var searchPanel = new Panel
            {
                Name = "searchPanel",
                Size = new Size(400, 50),
                Visible = false,
                BackColor = Color.WhiteSmoke,
                BorderStyle = BorderStyle.FixedSingle
            };

            var searchBox = new TextBox
            {
                Width = 280,
                Location = new Point(10, 10),
                Font = new Font("Segoe UI", 10)
            };

            SetPlaceholder(searchBox, "Zadejte hledaný výraz...");

            var searchButton = new Button
            {
                Text = "Hledat",
                Location = new Point(290, 8),
                Width = 80,
                Height = 30,
                Font = new Font("Segoe UI", 9, FontStyle.Bold),
                BackColor = Color.Teal,
                ForeColor = Color.White
            };

            // Whitespace-only input is ignored and the panel stays open. Otherwise the trimmed
            // query is escaped and sent as the s parameter; for example, "a b&c" becomes
            // "a%20b%26c". After navigate returns, the panel is hidden and the box is cleared.
            searchButton.Click += (s, e) =>
            {
                string query = searchBox.Text.Trim();
                if (!string.IsNullOrEmpty(query))
                {
                    string searchUrl = $"https://shop.example/?s={Uri.EscapeDataString(query)}";
                    navigate(searchUrl);
                    searchPanel.Visible = false;
                    searchBox.Text = "";
                }
            };

            // Positioned from the panel's fixed width of 400, giving X = 370, so the button sits
            // at the right edge only while the panel keeps that size.
            var closeSearchButton = new Button
            {
                Text = "❌",
                Location = new Point(searchPanel.Width - 30, 5),
                Size = new Size(25, 25),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.Transparent,
                ForeColor = Color.DarkRed,
                Font = new Font("Segoe UI", 9, FontStyle.Bold)
            };
            closeSearchButton.FlatAppearance.BorderSize = 0;
            closeSearchButton.Click += (s, e) => searchPanel.Visible = false;

            searchPanel.Controls.Add(searchBox);
            searchPanel.Controls.Add(searchButton);
            searchPanel.Controls.Add(closeSearchButton);

            // The panel is a child of parent, so the Location set in the click handler below is in
            // parent's client coordinates.
            parent.Controls.Add(searchPanel);

            var searchItem = new ToolStripMenuItem("Hledat 🔍", LoadIcon("search.png"));
            searchItem.Click += (s, e) =>
            {
                // Converts the item's position from strip coordinates to parent client
                // coordinates, then moves the panel down by the item's height. Example: the item
                // is at (500, 0) with height 25, the strip sits at parent's origin, and parent's
                // client origin is at (100, 200) on screen. Then screenPos is (600, 200) and
                // relativePos is (500, 25), directly under the item.
                Rectangle searchMenuBounds = searchItem.Bounds;
                Point screenPos = menuStrip.PointToScreen(searchMenuBounds.Location);
                Point formPos = parent.PointToScreen(Point.Empty);

                Point relativePos = new Point(
                    screenPos.X - formPos.X,
                    screenPos.Y - formPos.Y + searchMenuBounds.Height
                );

                searchPanel.Location = relativePos;
                searchPanel.Visible = true;
                // Focus goes to the box so the user can type at once, which also hides the cue
                // text.
                searchBox.Focus();
            };
            menuStrip.Items.Add(searchItem);

            // Right alignment pushes the label to the far end of the strip, however many items
            // come before it.
            var cartTotalLabel = new ToolStripLabel("🛒 0 položek – 0 Kč")
            {
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Alignment = ToolStripItemAlignment.Right
            };
            cartTotalLabel.Click += (s, e) => navigate("https://shop.example/kosik");
            menuStrip.Items.Add(cartTotalLabel);

            return menuStrip;
        }
    }

    /// <summary>
    /// Replaces the default professional look with gradient item backgrounds, fixed white centred
    /// text and no strip border.
    /// </summary>
    public class PlasticMenuRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            // Drawing coordinates start at the item's own top-left corner, so the rectangle starts
            // at Point.Empty rather than at Bounds.
            Rectangle rect = new Rectangle(Point.Empty, e.Item.Size);

            // Selected items get a lighter gradient (an angle of 90 runs top to bottom). Other
            // items get a darker gradient plus a light top line and a dark bottom line.
            if (e.Item.Selected)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect,
                    Color.MediumTurquoise, Color.Teal, 90f))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            else
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect,
                    Color.Teal, Color.DarkSlateGray, 90f))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }

                using (Pen light = new Pen(Color.LightCyan, 1))
                    e.Graphics.DrawLine(light, rect.Left, rect.Top, rect.Right, rect.Top);

                // Bottom is exclusive, so Bottom - 1 is the last visible row of pixels.
                using (Pen dark = new Pen(Color.DarkCyan, 1))
                    e.Graphics.DrawLine(dark, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
            }
        }

        /// <summary>
        /// Draws the text of every item in one bold white font, centred in the text rectangle, and
        /// ignores the font and colour set on the item or the strip.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            Rectangle rect = e.TextRectangle;
            TextRenderer.DrawText(
                e.Graphics,
                e.Text,
                new Font("Segoe UI", 10, FontStyle.Bold),
                rect,
                Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter
            );
        }

        /// <summary>
        /// Left empty so that no border line is drawn around the strip.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) { }
    }
}
