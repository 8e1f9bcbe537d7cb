// Náhrada argumentů události NavigationCompleted (Microsoft.Web.WebView2.Core) pro běh mimo Windows.
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
    }
}
