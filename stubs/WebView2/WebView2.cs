// Náhrada ovládacího prvku WebView2 (Microsoft.Web.WebView2.WinForms) pro běh mimo Windows:
// stránku nevykresluje, jen zobrazuje adresu, kterou právě drží.
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        private static readonly Font PismoAdresy = new Font("Segoe UI", 12);

        public CoreWebView2 CoreWebView2 { get; private set; }

        public Uri Source
        {
            get { return string.IsNullOrEmpty(Text) ? null : new Uri(Text); }
            // Before EnsureCoreWebView2Async has run, setting Source does nothing in this stub,
            // whereas the real WebView2 starts its own initialization.
            set { CoreWebView2?.Navigate(value.ToString()); }
        }

        public Color DefaultBackgroundColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public double ZoomFactor { get; set; } = 1.0;

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2(this);
            }
            return Task.CompletedTask;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, PismoAdresy, ClientRectangle, Color.Teal,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
