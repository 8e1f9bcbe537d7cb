// Náhrada třídy CoreWebView2Environment (Microsoft.Web.WebView2.Core) pro běh mimo Windows:
// prostředí je vždy k dispozici.
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null,
            string userDataFolder = null, object options = null)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }
    }
}
