using System.Collections.Generic;

namespace Calvovo.Mobile.IServices.Common.Models
{
    /// <summary>
    /// One stored account: a user name and its named properties (e.g. "access_token").
    /// </summary>
    public class Account
    {
        public string Username { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    }
}
