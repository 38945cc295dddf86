using System;
using System.Collections.Generic;

namespace Calvovo.Mobile.IServices.Common.Models
{
    /// <summary>
    /// A planned outage; times are UTC. Two outages are equal when their alert, begin and end
    /// times are, so a refreshed copy keeps the Dismissed date of the cached one.
    /// </summary>
    public class Outage
    {
        public DateTime AlertAfterDateTime { get; set; }
        public DateTime BeginDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public DateTime Dismissed { get; set; }
        public List<OutageMessage> Messages { get; set; }

        public override bool Equals(object obj)
        {
            return obj is Outage other
                && AlertAfterDateTime == other.AlertAfterDateTime
                && BeginDateTime == other.BeginDateTime
                && EndDateTime == other.EndDateTime;
        }

        public override int GetHashCode()
        {
            return AlertAfterDateTime.GetHashCode() ^ BeginDateTime.GetHashCode() ^ EndDateTime.GetHashCode();
        }
    }

    /// <summary>
    /// The outage texts in one language, e.g. "en-US".
    /// </summary>
    public class OutageMessage
    {
        public string Language { get; set; }
        public string Alert { get; set; }
        public string Blocked { get; set; }
    }
}
