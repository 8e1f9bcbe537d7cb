/*
 * Tests the news notification bar, the news window and the change-detail window by working the
 * real WinForms controls. Most tests first call Spust to write the feeds and data, then open the
 * main window. They find controls by type with Najdi and press buttons by their exact caption with
 * Klikni. Each step is followed by Pumpuj, so that completions queued on the UI message loop have
 * run before anything is checked.
 */
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Xunit;
using static CalsaZa.Tests.Prostredi;

namespace CalsaZa.Tests
{
    public class AktualityTests
    {
        private static string TextNotifikace(TopBarNotificationControl notifikace)
        {
            // Single throws unless the notification contains exactly one Label, so any extra label
            // there breaks these tests.
            return Najdi<Label>(notifikace).Single().Text;
        }

        private static string[] Titulky(FormAktuality okno)
        {
            // Message titles are the labels that start with "[", such as "[Produkt] Džíny mix";
            // this filter leaves out the window's other labels.
            return Najdi<Label>(okno).Select(l => l.Text).Where(t => t.StartsWith("[")).ToArray();
        }

        [Fact]
        public void Notifikace_UkazujePocetNovychZprav_KrizekJiSkryje_BezZpravJeSkryta()
        {
            Spust();
            using (var okno = OtevriHlavniOkno())
            {
                var notifikace = Najdi<TopBarNotificationControl>(okno).Single();
                Assert.True(notifikace.Visible);
                // The default feeds yield three kept items (n-2, p-2 and p-1), so the bar shows 3.
                Assert.Equal("Nové zprávy: 3", TextNotifikace(notifikace));
                var tlacitko = Najdi<Button>(notifikace).Single(b => b.Text.StartsWith("📰"));
                // The button's Region must survive a repaint as the very same object, so painting
                // must not replace it.
                var oblast = tlacitko.Region;
                tlacitko.Refresh();
                Assert.NotNull(oblast);
                Assert.Same(oblast, tlacitko.Region);
                Klikni(notifikace, "×");
                Assert.False(notifikace.Visible);
            }

            // With both feeds empty there are no messages, and the bar starts hidden.
            Spust(PrazdnyFeed, PrazdnyFeed);
            using (var okno = OtevriHlavniOkno())
            {
                Assert.False(Najdi<TopBarNotificationControl>(okno).Single().Visible);
            }
        }

        [Fact]
        public void OknoZprav_ZobrazitSmazatIgnorovat_OdeberouZpravu_ObnovitIgnorovaneJiVrati()
        {
            Spust();
            using (var okno = OtevriHlavniOkno())
            {
                var notifikace = Najdi<TopBarNotificationControl>(okno).Single();
                ExceptionDispatchInfo chyba = null;
                // This is a WinForms timer, so Tick runs on the UI thread inside the message loop.
                // The checks below therefore run while the click on the bar's button has not yet
                // returned.
                var casovac = new Timer { Interval = 50 };
                casovac.Tick += (s, e) =>
                {
                    casovac.Stop();
                    var zpravy = Application.OpenForms.OfType<FormAktuality>().Single();
                    try
                    {
                        // Newest first: the product from 1 Dec, then the news item from 20 Nov,
                        // then the product from 10 Nov.
                        Assert.Equal(new[] { "[Produkt] Bundy zimní mix", "[Novinka] Nová kolekce", "[Produkt] Džíny mix" }, Titulky(zpravy));

                        // Zobrazit acts on the top message (Bundy) and opens its link in the
                        // detail window. Once the message is viewed it leaves the list, and the
                        // bar's count drops to 2.
                        Klikni(zpravy, "Zobrazit");
                        var detail = Application.OpenForms.OfType<FormDetailZmeny>().Single();
                        Assert.Equal("https://shop.example/produkt/bundy", Najdi<WebView2>(detail).Single().Source.AbsoluteUri);
                        detail.Close();
                        Assert.Equal(new[] { "[Novinka] Nová kolekce", "[Produkt] Džíny mix" }, Titulky(zpravy));
                        Assert.Equal("Máte 2 nové zprávy", TextNotifikace(notifikace));

                        Klikni(zpravy, "Smazat");
                        Assert.Equal(new[] { "[Produkt] Džíny mix" }, Titulky(zpravy));
                        Assert.Equal("Máte 1 novou zprávu", TextNotifikace(notifikace));

                        // Ignoring the last message empties the list, shows the empty-state label
                        // and hides the bar.
                        Klikni(zpravy, "Ignorovat");
                        Assert.Empty(Titulky(zpravy));
                        Assert.Contains("Žádné nové zprávy", Najdi<Label>(zpravy).Select(l => l.Text));
                        Assert.False(notifikace.Visible);

                        Klikni(zpravy, "Obnovit ignorované");
                        Assert.Equal(new[] { "[Produkt] Džíny mix" }, Titulky(zpravy));
                    }
                    catch (Exception ex)
                    {
                        // The failure is kept and not thrown here, because an exception inside
                        // Tick would not reach the test method.
                        chyba = ExceptionDispatchInfo.Capture(ex);
                    }
                    finally
                    {
                        // Closing the window in finally lets the click that opened it return even
                        // when an assertion fails.
                        zpravy.Close();
                    }
                };
                casovac.Start();

                Klikni(notifikace, "📰 Zobrazit\nzprávy");

                // Rethrows the captured failure with its original stack trace.
                chyba?.Throw();
                // After the window closes, only the restored message counts as new.
                Assert.Equal("Nové zprávy: 1", TextNotifikace(notifikace));
            }
        }

        /// <summary>
        /// Czech plural forms: 2–4 take "nové zprávy", 5 and more take "nových zpráv", and 101
        /// gives the shorter "Máte 101 zpráv".
        /// </summary>
        [Theory]
        [InlineData(4, "Máte 4 nové zprávy")]
        [InlineData(5, "Máte 5 nových zpráv")]
        [InlineData(101, "Máte 101 zpráv")]
        public void PocetZprav_SklonujePodleCisla(int pocet, string text)
        {
            // The control is made standalone, with no main window and no data files.
            var notifikace = new TopBarNotificationControl();
            notifikace.AktualizujPocetZprav(pocet);
            Assert.Equal(text, TextNotifikace(notifikace));
        }

        [Fact]
        public void DetailZmeny_OtevreAdresuSTitulkovouListou_KrizekJejZavre()
        {
            var detail = new FormDetailZmeny("https://shop.example/produkt/bundy");
            detail.Show();
            // Navigation completes only once the message loop runs, so Source is checked after
            // pumping.
            Pumpuj();

            Assert.Equal("https://shop.example/produkt/bundy", Najdi<WebView2>(detail).Single().Source.AbsoluteUri);
            var lista = detail.Controls.OfType<DetailTitleBarControl>().Single();
            Klikni(lista, "✕");
            // A shown, non-modal form is disposed on Close, so IsDisposed shows that the ✕ button
            // closed it.
            Assert.True(detail.IsDisposed);
        }
    }
}
