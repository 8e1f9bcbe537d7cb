/*
 * Tests the main window. It checks the layout and title bar, the address and the back, forward and
 * reload buttons in the status strip, and that every menu item opens its own shop address. It also
 * checks that the search panel opens, searches and closes. The helpers from Prostredi prepare the
 * data and drive the controls. Navigation finishes only after the message loop is pumped, so the
 * tests check the "Načítám..." state before pumping and the final address after it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Xunit;
using static CalsaZa.Tests.Prostredi;

namespace CalsaZa.Tests
{
    public class HlavniOknoTests
    {
        [Fact]
        public void HlavniOkno_NaCelouPlochu_SeTitulkovouListou_UvodniStrankou_AStavovymRadkem()
        {
            Spust();
            // The window is built directly rather than through OtevriHlavniOkno, so the status can
            // be read before any messages are pumped.
            using (var okno = new MainForm())
            {
                okno.Show();
                var stav = okno.Controls.OfType<StatusStrip>().Single();
                var adresa = stav.Items.OfType<ToolStripStatusLabel>().Single();
                // The status shows "Načítám..." until the queued navigation completion runs.
                Assert.Equal("Načítám...", adresa.Text);
                Pumpuj();

                var web = Najdi<WebView2>(okno).Single();
                Assert.EndsWith("/index.html", web.Source.AbsoluteUri);
                Assert.Equal(web.Source.ToString(), adresa.Text);
                Assert.Equal(FormBorderStyle.None, okno.FormBorderStyle);
                // A borderless window that fills the primary screen's working area, which leaves
                // out the taskbar.
                Assert.Equal(Screen.PrimaryScreen.WorkingArea, okno.Bounds);
                var lista = okno.Controls.OfType<TitleBarForm>().Single();
                Assert.Contains("Velkoobchod second hand", Najdi<Label>(lista).Select(l => l.Text));
                // With the current directory moved to the temp folder, the second title bar must
                // still load its logo. The logo therefore cannot depend on the current directory.
                // The changed directory stays set until the next Spust restores it.
                Environment.CurrentDirectory = Path.GetTempPath();
                using (var jinaLista = new TitleBarForm(okno))
                {
                    Assert.NotNull(Najdi<PictureBox>(jinaLista).Single().Image);
                }

                // History is now the start page followed by /akce. Back returns to index.html,
                // Forward goes to /akce again, and Reload stays on /akce.
                okno.NavigateTo("https://shop.example/akce");
                Pumpuj();
                stav.Items.Cast<ToolStripItem>().Single(i => i.Text == "← Zpět").PerformClick();
                Pumpuj();
                Assert.EndsWith("/index.html", web.Source.AbsoluteUri);
                stav.Items.Cast<ToolStripItem>().Single(i => i.Text == "→ Vpřed").PerformClick();
                Pumpuj();
                Assert.Equal("https://shop.example/akce", web.Source.AbsoluteUri);
                stav.Items.Cast<ToolStripItem>().Single(i => i.Text == "⟳ Obnovit").PerformClick();
                // Reload shows "Načítám..." at once, before its completion has been pumped.
                Assert.Equal("Načítám...", adresa.Text);
                Pumpuj();
                Assert.Equal("https://shop.example/akce", adresa.Text);
            }
        }

        [Fact]
        public void Menu_KazdaPolozkaOtviraSvouAdresuObchodu()
        {
            // Captions in menu order, each paired with the shop path it must open. The cart
            // summary item also leads to kosik, and Kontakt maps to kontakt-2.
            var ocekavane = new[]
            {
                ("Úvod", "uvod"), ("O firmě", "o-firme"), ("Obchodní podmínky", "obchodni-podminky"),
                ("Ochrana osobních údajů", "ochrana-osobnich-udaju"), ("E-shop", "e-shop"), ("Kontakt", "kontakt-2"),
                ("Akce", "akce"), ("Ceník", "cenik"), ("Doprava", "doprava"), ("Novinky", "novinky"),
                ("Hodnocení produktů", "hodnoceni-produktu"), ("Můj účet", "muj-ucet"), ("Košík", "kosik"),
                ("Aplikace ke stažení", "stahovani"), ("🛒 0 položek – 0 Kč", "kosik")
            };
            Spust();
            // The first item (Úvod) gets its image from assets/home.png, so the file is copied in
            // before the window is built. The true argument overwrites a copy left by an earlier
            // run.
            File.Copy(Path.Combine("assets", "logo.png"), Path.Combine("assets", "home.png"), true);
            using (var okno = OtevriHlavniOkno())
            {
                var web = Najdi<WebView2>(okno).Single();
                // Flattens the menu into each top-level item followed by its drop-down items, then
                // drops the search item.
                var polozky = okno.MainMenuStrip.Items.Cast<ToolStripItem>()
                    .SelectMany(p => new[] { p }.Concat((p as ToolStripMenuItem)?.DropDownItems.Cast<ToolStripItem>() ?? new ToolStripItem[0]))
                    .Where(p => !p.Text.StartsWith("Hledat"))
                    .ToList();

                // Checks the exact captions and their order, all 15 of them.
                Assert.Equal(ocekavane.Select(o => o.Item1), polozky.Select(p => p.Text));
                Assert.NotNull(polozky[0].Image);
                foreach (var (text, stranka) in ocekavane)
                {
                    polozky.First(p => p.Text == text).PerformClick();
                    Pumpuj();
                    Assert.Equal("https://shop.example/" + stranka, web.Source.AbsoluteUri);
                }
            }
        }

        [Fact]
        public void Hledani_DotazOtevreVyhledavani_PrazdnyNic_KrizekAKlikMimoPanelZavrou()
        {
            Spust();
            using (var okno = OtevriHlavniOkno())
            {
                var web = Najdi<WebView2>(okno).Single();
                var hledat = okno.MainMenuStrip.Items.Cast<ToolStripItem>().Single(p => p.Text.StartsWith("Hledat"));
                // The panel is looked up by its control name, searchPanel.
                var panel = okno.Controls["searchPanel"];
                var pole = panel.Controls.OfType<TextBox>().Single();

                hledat.PerformClick();
                Assert.True(panel.Visible);
                // A query of only spaces does nothing: the panel stays open and the page does not
                // change.
                pole.Text = "  ";
                Klikni(panel, "Hledat");
                Assert.True(panel.Visible);
                Assert.EndsWith("/index.html", web.Source.AbsoluteUri);

                pole.Text = "bundy zimní";
                Klikni(panel, "Hledat");
                Assert.False(panel.Visible);
                // The query is URL-escaped: the space becomes %20 and í becomes its UTF-8 escape.
                Assert.Equal("https://shop.example/?s=bundy%20zimn%C3%AD", web.Source.AbsoluteUri);

                hledat.PerformClick();
                Klikni(panel, "❌");
                Assert.False(panel.Visible);

                hledat.PerformClick();
                // The real cursor is placed 100 px right of and below the panel, because the mouse
                // arguments passed below carry the point 0,0.
                Cursor.Position = okno.PointToScreen(new Point(panel.Right + 100, panel.Bottom + 100));
                // OnMouseDown is protected, so reflection is used to raise a left click on the
                // form itself.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(okno, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                Assert.False(panel.Visible);
            }
        }
    }
}
