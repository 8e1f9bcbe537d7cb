// Náhrada třídy CoreWebView2 (Microsoft.Web.WebView2.Core) pro běh mimo Windows:
// drží historii adres a vyvolává události navigace, skripty nespouští.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        private readonly Control ovladac;
        private readonly List<string> historie = new List<string>();
        private int pozice = -1;

        public event EventHandler<EventArgs> NavigationStarting;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        internal CoreWebView2(Control ovladac)
        {
            this.ovladac = ovladac;
        }

        public void Navigate(string uri)
        {
            historie.RemoveRange(pozice + 1, historie.Count - pozice - 1);
            historie.Add(uri);
            pozice = historie.Count - 1;
            Nacti();
        }

        public void GoBack()
        {
            if (pozice > 0)
            {
                pozice--;
                Nacti();
            }
        }

        public void GoForward()
        {
            if (pozice < historie.Count - 1)
            {
                pozice++;
                Nacti();
            }
        }

        public void Reload()
        {
            if (pozice >= 0)
            {
                Nacti();
            }
        }

        // Skript bez hodnoty: WebView2 vrací "null"
        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            // Real WebView2 runs the script and returns its JSON result, while this stub never
            // runs it and always returns "null".
            return Task.FromResult("null");
        }

        // Navigace začne hned, dokončí se až ve frontě zpráv UI vlákna
        private void Nacti()
        {
            NavigationStarting?.Invoke(this, EventArgs.Empty);
            // Writes the address into the host control's Text, which real CoreWebView2 does not
            // do.
            ovladac.Text = historie[pozice];
            ovladac.BeginInvoke((Action)(() =>
                NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs())));
        }
    }
}
