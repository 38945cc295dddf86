using System;
using System.Collections.Generic;

namespace Calvovo.Mobile.App.Customer.Constants
{
    /// <summary>
    /// Upload document categories: the name the picker shows, then the category identifier sent
    /// with the file.
    /// </summary>
    public static class Maps
    {
        public static readonly IEnumerable<Tuple<string, string>> DocumentCategory = new List<Tuple<string, string>>
        {
            Tuple.Create("Medical", "Medical"),
            Tuple.Create("Authorization", "AUTH"),
            Tuple.Create("Accommodation (ADA)", "ADA"),
            Tuple.Create("Other", "Other")
        };
    }
}
