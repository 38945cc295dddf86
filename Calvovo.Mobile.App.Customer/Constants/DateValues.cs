using System.Collections.Generic;

namespace Calvovo.Mobile.App.Customer.Constants
{
    public static class DateValues
    {
        /// <summary>
        /// Month name, as "MMMM" writes it, to its number.
        /// </summary>
        public static readonly Dictionary<string, int> Months = new Dictionary<string, int>
        {
            { "January", 1 }, { "February", 2 }, { "March", 3 }, { "April", 4 },
            { "May", 5 }, { "June", 6 }, { "July", 7 }, { "August", 8 },
            { "September", 9 }, { "October", 10 }, { "November", 11 }, { "December", 12 }
        };
    }
}
