using System;
using System.Collections.Generic;

namespace Calvovo.Mobile.IServices.Common.Models
{
    /// <summary>
    /// Remote settings, store links and builds keyed by lower-case platform, and outages.
    /// CacheExpires is stamped by the client, not sent by the server.
    /// </summary>
    public class RemoteConfig
    {
        public Dictionary<string, string> Properties { get; set; }
        public Dictionary<string, string> StoreUri { get; set; }
        public Dictionary<string, string> Build { get; set; }
        public List<Outage> Outages { get; set; }
        public DateTime CacheExpires { get; set; }
    }
}
