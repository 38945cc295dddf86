using System.Collections.Generic;

namespace Calvovo.Mobile.IServices.Common.Models
{
    /// <summary>
    /// Collects directory attribute changes (e.g. "mail", "userpassword"); DataService sends them
    /// together as one JSON Patch document.
    /// </summary>
    public class UserUpdate
    {
        internal List<KeyValuePair<string, string>> StagedUpdates { get; } = new List<KeyValuePair<string, string>>();

        public void StagePropertyUpdate(string name, string value)
        {
            StagedUpdates.Add(new KeyValuePair<string, string>(name, value));
        }
    }
}
