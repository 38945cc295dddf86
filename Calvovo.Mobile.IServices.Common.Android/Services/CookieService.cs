/*
 * Clears every cookie in the Android WebView cookie store through the shared CookieManager.
 */
using Android.Webkit;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.IServices.Common.Android.Services
{
    public class CookieService : ICookieService
    {
        public void ClearAllCookies()
        {
            var manager = CookieManager.Instance;
            manager.RemoveAllCookie();
        }
    }
}
