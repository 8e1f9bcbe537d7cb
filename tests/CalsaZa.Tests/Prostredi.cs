/*
 * Shared helpers that repeat the program's startup steps on test feeds, open the main window, pump
 * the message loop, and find and click controls. The data folder and the current directory are
 * shared by all tests, so test parallelization is turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalsaZa.Tests
{
    // Program ve složce testů: feedy zapsané testem, data/ vedle programu
    internal static class Prostredi
    {
        /// <summary>
        /// With the configured control date, only n-2 from this feed is kept, as ZmenyTests
        /// expects.
        /// </summary>
        public const string Novinky = @"<rss version=""2.0""><channel>
<item><title>Nová kolekce</title><link>https://shop.example/novinky/kolekce</link><guid>n-2</guid><pubDate>Fri, 20 Nov 2026 09:00:00 GMT</pubDate></item>
<item><title>Podzimní výprodej</title><link>https://shop.example/novinky/vyprodej</link><guid>n-1</guid><pubDate>Tue, 20 Oct 2026 10:00:00 GMT</pubDate></item>
</channel></rss>";

        /// <summary>
        /// The g: namespace carries each product's id and availability.
        /// </summary>
        public const string Produkty = @"<rss version=""2.0"" xmlns:g=""http://base.google.com/ns/1.0""><channel>
<item><title>Bundy zimní mix</title><link>https://shop.example/produkt/bundy</link><guid>p-2</guid><pubDate>Tue, 01 Dec 2026 07:00:00 GMT</pubDate><g:id>102</g:id><g:availability>in stock</g:availability></item>
<item><title>Džíny mix</title><link>https://shop.example/produkt/dziny</link><guid>p-1</guid><pubDate>Tue, 10 Nov 2026 12:00:00 GMT</pubDate><g:id>101</g:id><g:availability>out of stock</g:availability></item>
</channel></rss>";

        public const string PrazdnyFeed = @"<rss version=""2.0""><channel></channel></rss>";

        /// <summary>
        /// Built from the base directory rather than the current directory, so it stays right after
        /// a test changes CurrentDirectory.
        /// </summary>
        public static string Data => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        // Kroky Program.Main před otevřením hlavního okna
        public static void Spust(string novinky = Novinky, string produkty = Produkty, bool noveData = true)
        {
            // Restores the current directory that HlavniOknoTests moves to the temp folder. The
            // relative feed files below are written there.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // With noveData false the data folder is kept, so read and deleted marks survive, as
            // after a restart.
            if (noveData && Directory.Exists(Data)) Directory.Delete(Data, true);
            File.WriteAllText("novinky_test.xml", novinky);
            File.WriteAllText("produkty_test.xml", produkty);

            AktualityManager.InicializujSoubory();
            // Parse throws if the KontrolniDatum setting is missing from the configuration.
            var kontrolniDatum = DateTime.Parse(ConfigurationManager.AppSettings["KontrolniDatum"]);
            AktualityManager.UlozZmeny(AktualityManager.ZiskejVsechnyZmeny(kontrolniDatum));
        }

        public static MainForm OtevriHlavniOkno()
        {
            var okno = new MainForm();
            okno.Show();
            Pumpuj();
            return okno;
        }

        public static void Pumpuj()
        {
            // Five DoEvents passes run the navigation completion that the stub queues with
            // BeginInvoke. Work chained more deeply than that may still be pending.
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }

        public static IEnumerable<T> Najdi<T>(Control rodic) where T : Control
        {
            // Depth-first search that yields each parent before its nested children.
            foreach (Control c in rodic.Controls)
            {
                if (c is T nalezeny) yield return nalezeny;
                foreach (var vnoreny in Najdi<T>(c)) yield return vnoreny;
            }
        }

        public static void Klikni(Control rodic, string text)
        {
            // The caption must match exactly, including any newline. First throws when no button
            // matches.
            Najdi<Button>(rodic).First(b => b.Text == text).PerformClick();
            Pumpuj();
        }
    }
}
