namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    /// <summary>
    /// Interface for managing cookies
    /// </summary>
    public interface ICookieService
    {
        /// <summary>
        /// Remove all saved cookies
        /// </summary>
        void ClearAllCookies();
    }
}
