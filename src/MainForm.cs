/*
 * Builds the main borderless window over the primary monitor's working area, with a menu, a custom
 * title bar, a WebView2 browser and a status strip holding back, forward and reload buttons plus
 * the current address. InitializeComponent creates the controls. MainForm_Load does everything
 * that needs the loaded form or awaits WebView2: it places the news overlay and gives it the check
 * date from App.config, creates the browser with its own user-data folder, and opens the local
 * index.html. After each navigation, the element-hiding script runs and the status label shows the
 * address.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using System.Configuration;
using MELSANO_shop;
using System.Collections.Generic;
using CalsaZa.Models;

namespace CalsaZa
{
    public class MainForm : Form
    {
        private WebView2 webView;
        private MenuStrip menuStrip;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel urlLabel;
        private ToolStripButton backButton;
        private ToolStripButton forwardButton;
        private ToolStripButton reloadButton;
        private TopBarNotificationControl topBarNotification;

        public MainForm()
        {
            InitializeComponent();

            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            Text = string.Empty;
            StartPosition = FormStartPosition.Manual;

            // Získáme pracovní plochu primárního monitoru
            Rectangle screenBounds = Screen.PrimaryScreen.WorkingArea;

            // Okno roztáhneme na celý monitor
            Location = screenBounds.Location;
            // WorkingArea excludes the taskbar, so the window fills the screen without covering
            // it.
            Size = screenBounds.Size;

            // Zbytek až v Load
            Load += MainForm_Load;
        }

        private async void MainForm_Load(object sender, EventArgs e)
        {
            // TopBarNotification jako statický overlay
            topBarNotification = new TopBarNotificationControl();
            // Placed 320 px from the right edge of the current client width and anchored
            // Top|Right, so the 300 px wide overlay keeps that distance when the window is
            // resized.
            topBarNotification.Location = new Point(ClientSize.Width - 320, 70);
            topBarNotification.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Controls.Add(topBarNotification);
            topBarNotification.BringToFront();

            // Nastav základní "KontrolniDatum" na datum z App.config
            topBarNotification.KontrolniDatum = DateTime.Parse(ConfigurationManager.AppSettings["KontrolniDatum"]);

            // Both values come from the same setting. DateTime.Parse throws if the setting is
            // missing or is not a valid date.
            DateTime posledniDatum = DateTime.Parse(ConfigurationManager.AppSettings["KontrolniDatum"]);
            List<Zmena> globalniZmeny = new List<Zmena>();
            globalniZmeny.AddRange(AktualityManager.ZiskejZmenyZNovinek(posledniDatum));
            globalniZmeny.AddRange(AktualityManager.ZiskejZmenyZFeedu(posledniDatum));

            // Pokud jsou vůbec nějaké zprávy, ukažme TopBar
            if (globalniZmeny.Count > 0)
            {
                // Runs only when the raw change lists are non-empty. AktualizujNotifikaci then
                // applies its own filtering and may still hide the overlay.
                topBarNotification.AktualizujNotifikaci();
            }

            // Zbytek okna
            string indexPath = Path.Combine(Application.StartupPath, "index.html");

            // TitleBarForm
            var titleBar = new TitleBarForm(this);
            // A Form can be hosted inside another control only when TopLevel is false, so this
            // must be set before it is added to Controls.
            titleBar.TopLevel = false;
            titleBar.Dock = DockStyle.Top;
            Controls.Add(titleBar);
            titleBar.Show();

            statusStrip.Dock = DockStyle.Bottom;
            Controls.Add(statusStrip);

            if (!File.Exists(indexPath))
            {
                topBarNotification.ShowNotification("Soubor index.html nebyl nalezen. Zkontrolujte instalaci.");
                // Returning here leaves WebView2 uninitialised, so every later NavigateTo call
                // does nothing.
                return;
            }

            string userDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                                 "Valratra_WebView");
            var env = await CoreWebView2Environment.CreateAsync(
                browserExecutableFolder: null,
                userDataFolder: userDataFolder,
                options: null
            );
            // CoreWebView2 is non-null only after this await, so the event subscriptions and the
            // first navigation must follow it.
            await webView.EnsureCoreWebView2Async(env);

            webView.CoreWebView2.NavigationStarting += (s, args) =>
            {
                urlLabel.Text = "Načítám...";
                // Looks the panel up by name; if no control named searchPanel exists, only the
                // label changes.
                var searchPanel = Controls["searchPanel"];
                if (searchPanel != null) searchPanel.Visible = false;
            };

            webView.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;

            string fileUrl = "file:///" + indexPath.Replace("\\", "/");
            NavigateTo(fileUrl);

            this.MouseDown += (s, mouseArgs) =>
            {
                var searchPanel = Controls["searchPanel"];
                if (searchPanel != null && searchPanel.Visible)
                {
                    // Cursor.Position is in screen coordinates, so it is converted to client
                    // coordinates before it is compared with the panel's Bounds.
                    if (!searchPanel.Bounds.Contains(PointToClient(Cursor.Position)))
                        searchPanel.Visible = false;
                }
            };
        }

        private async void CoreWebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            string js = @"
(function() {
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
})();
";
            await webView.CoreWebView2.ExecuteScriptAsync(js);

            urlLabel.Text = webView.Source?.ToString() ?? "Neznámá adresa";
        }

        public void NavigateTo(string url)
        {
            // Calls made before the browser is initialised, for example from the menu built in
            // InitializeComponent, are silently dropped.
            if (webView?.CoreWebView2 == null)
                return;

            webView.CoreWebView2.Navigate(url);
        }

        private void InitializeComponent()
        {
            webView = new WebView2
            {
                Dock = DockStyle.Fill,
                DefaultBackgroundColor = Color.Black,
                ZoomFactor = 1.0
            };

            menuStrip = MenuBuilder.BuildMenu(NavigateTo, this);
            MainMenuStrip = menuStrip;

            statusStrip = new StatusStrip
            {
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                BackColor = Color.Black,
                ForeColor = Color.White
            };

            backButton = new ToolStripButton("← Zpět")
            {
                ForeColor = Color.White,
                BackColor = Color.Black
            };
            forwardButton = new ToolStripButton("→ Vpřed")
            {
                ForeColor = Color.White,
                BackColor = Color.Black
            };
            reloadButton = new ToolStripButton("⟳ Obnovit")
            {
                ForeColor = Color.White,
                BackColor = Color.Black
            };

            backButton.Click += (s, e) => webView?.CoreWebView2?.GoBack();
            forwardButton.Click += (s, e) => webView?.CoreWebView2?.GoForward();
            reloadButton.Click += (s, e) => webView?.CoreWebView2?.Reload();

            urlLabel = new ToolStripStatusLabel("Připraven")
            {
                Spring = true,
                TextAlign = ContentAlignment.MiddleLeft,
                ForeColor = Color.White,
                BackColor = Color.Black
            };

            var separator = new ToolStripSeparator
            {
                Margin = new Padding(10, 0, 50, 0),
                Width = 40
            };

            statusStrip.Items.Add(backButton);
            statusStrip.Items.Add(forwardButton);
            statusStrip.Items.Add(reloadButton);
            statusStrip.Items.Add(separator);
            statusStrip.Items.Add(urlLabel);

            Controls.Add(webView);
            Controls.Add(menuStrip);
            Controls.Add(statusStrip);

            // Menší inicializace:
            ClientSize = new Size(1200, 800);

            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            Text = string.Empty;
            StartPosition = FormStartPosition.Manual;

            Rectangle screenBounds = Screen.PrimaryScreen.WorkingArea;
            Location = screenBounds.Location;
            Size = screenBounds.Size;
        }
    }
}
