/*
 * Carries the single token string of an IVR token response.
 */
namespace Calvovo.Mobile.App.Customer.Models
{
    public class IvrTokenResponse
    {
        public string Token { get; set; }
    }
}
