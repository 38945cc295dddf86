using Newtonsoft.Json;

namespace Calvovo.Mobile.IServices.Common.Models
{
    /// <summary>
    /// The sign-in reply: an OAuth token on success, or an ErrorCode such as "52e" on a 400.
    /// </summary>
    public class TokenResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        public string ErrorCode { get; set; }
    }
}
