/*
 * Holds a named event with string properties; Properties starts empty, so callers add to it
 * directly.
 */
using System.Collections.Generic;

namespace Calvovo.Mobile.IServices.Common.Models
{
    public class TrackableEvent
    {
        public string Name { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    }
}
