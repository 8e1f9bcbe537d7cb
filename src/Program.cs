/*
 * Runs startup checks in a fixed order before the main window opens. The checks are: index.html
 * beside the executable, the WebView2 runtime, file initialisation by AktualityManager, and the
 * KontrolniDatum setting, which is then used to fetch and store changes. Each step writes a line
 * to startup_diagnostics.log. The first failure shows a message box and returns from Main, so the
 * window never opens. Application.Run is called inside the using block, so the log writer stays
 * open until the main window closes.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace CalsaZa
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            string logPath = Path.Combine(Application.StartupPath, "startup_diagnostics.log");

            try
            {
                // Passing false overwrites the previous log, so the file describes only the latest
                // start.
                using (StreamWriter sw = new StreamWriter(logPath, false))
                {
                    sw.WriteLine($"Spuštění aplikace: {DateTime.Now}");

                    // Kontrola index.html
                    string indexPath = Path.Combine(Application.StartupPath, "index.html");
                    if (!File.Exists(indexPath))
                    {
                        sw.WriteLine("❌ Soubor index.html nebyl nalezen.");
                        MessageBox.Show("Soubor index.html chybí. Aplikace nemůže pokračovat.", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    sw.WriteLine("✅ index.html nalezen.");

                    // Kontrola WebView2
                    try
                    {
                        // Creating an environment with default folder and options serves as the
                        // availability test. Wait blocks startup until creation finishes, and any
                        // failure arrives wrapped in an AggregateException, which the catch below
                        // handles like any other exception.
                        var task = Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(null, null, null);
                        task.Wait();
                        sw.WriteLine("✅ WebView2 Runtime je dostupný.");
                    }
                    catch (Exception wex)
                    {
                        sw.WriteLine("❌ WebView2 Runtime není dostupný.");
                        sw.WriteLine(wex.ToString());
                        MessageBox.Show("WebView2 není nainstalovaný. Aplikace nemůže pokračovat.", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Inicializace manageru
                    try
                    {
                        AktualityManager.InicializujSoubory();
                        sw.WriteLine("✅ Inicializace souborů proběhla.");
                    }
                    catch (Exception iex)
                    {
                        sw.WriteLine("❌ Chyba při inicializaci souborů.");
                        sw.WriteLine(iex.ToString());
                        MessageBox.Show("Chyba při inicializaci souborů.", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Kontrolní datum
                    string kontrolniDatumStr = ConfigurationManager.AppSettings["KontrolniDatum"];
                    // A missing key yields null, which TryParse rejects, just as it rejects text
                    // that is not a date in the current culture. Both cases end startup.
                    if (DateTime.TryParse(kontrolniDatumStr, out DateTime kontrolniDatum))
                    {
                        // The changes found since the control date are stored before MainForm is
                        // created.
                        var zmeny = AktualityManager.ZiskejVsechnyZmeny(kontrolniDatum);
                        AktualityManager.UlozZmeny(zmeny);
                        sw.WriteLine("✅ Kontrolní datum načteno a změny uloženy.");
                    }
                    else
                    {
                        sw.WriteLine("❌ Nepodařilo se načíst KontrolniDatum z konfigurace.");
                        MessageBox.Show("Nepodařilo se načíst KontrolniDatum z konfigurace.", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Spuštění hlavního okna
                    sw.WriteLine("✅ Spouštím hlavní formulář.");
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new MainForm());
                }
            }
            catch (Exception ex)
            {
                // Replaces the whole log with the exception text. By the time this runs, the using
                // block has already disposed the writer, so the file can be rewritten.
                File.WriteAllText(logPath, $"❌ Neočekávaná výjimka: {ex}");
                MessageBox.Show("Došlo k chybě při spuštění aplikace. Podrobnosti jsou v souboru startup_diagnostics.log", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
