/*
 * Scheme prefixes for building telephone and email links from addresses.
 */
namespace Calvovo.Mobile.IServices.Common.Constants
{
    public static class UriPrefixes
    {
        public const string Telephone = "tel:";
        public const string Email = "mailto:";
    }
}
