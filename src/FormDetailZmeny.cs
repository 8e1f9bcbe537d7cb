/*
 * Shows one page in a borderless, always-on-top 1024×768 window centred on screen, with a custom
 * title bar above an embedded WebView2 browser. The URL given to the constructor is stored until
 * the form's Load event. That event first initialises the WebView2 core and then navigates to the
 * URL. After every completed navigation, a script hides a fixed list of page elements (menus,
 * header rows, logo, footer) and gives the body a small top padding.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;

namespace CalsaZa
{
    public class FormDetailZmeny : Form
    {
        private WebView2 webView;
        private string urlToLoad;

        public FormDetailZmeny(string url)
        {
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            Text = string.Empty;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(1024, 768);
            TopMost = true;
            ShowInTaskbar = true;
            BackColor = Color.White;
            urlToLoad = url;

            // Titulkový panel
            var titleBar = new DetailTitleBarControl(this)
            {
                Dock = DockStyle.Top
            };
            Controls.Add(titleBar);

            // WebView2
            webView = new WebView2
            {
                Dock = DockStyle.Fill
            };
            Controls.Add(webView);

            Load += async (sender, e) =>
            {
                // CoreWebView2 is null until this await finishes, so setting Source and
                // subscribing to NavigationCompleted must come after it.
                await webView.EnsureCoreWebView2Async();
                webView.Source = new Uri(urlToLoad);

                // Fires for every navigation inside this view, including links followed from the
                // page, so the hiding is reapplied to each new document.
                webView.CoreWebView2.NavigationCompleted += async (navSender, navArgs) =>
                {
                    // querySelector returns only the first match, so each selector hides at most
                    // one element, and selectors that match nothing are skipped.
                    string js = @"(function() {
                const selectors = [
                    '.nav-menu-footer',
                    '.footer-wrapper',
                    '.header--row-inner',
                    '.header-main-inner',
                    '.row--wrapper',
                    '.builder-item--logo',
                    '.site-logo',
                    '.nav-menu-primary',
                    '.nv-nav-wrap',
                    '.dgwt-wcas-menu-item-4401'
                ];
                selectors.forEach(sel => {
                    const el = document.querySelector(sel);
                    if (el) {
                        el.style.display = 'none';
                    }
                });

                const nativeMenuOffset = 5;
                document.body.style.paddingTop = `${nativeMenuOffset}px`;
            })();";

                    await webView.CoreWebView2.ExecuteScriptAsync(js);
                };
            };
        }
    }
}
