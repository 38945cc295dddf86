/*
 * Per-employer splash-screen customisation, looked up first by employer name and then by a
 * ValueKeys entry. The static constructor fills the table once, before its first use, and
 * registers a single employer entry.
 */
using System.Collections.Generic;

namespace Calvovo.Mobile.IServices.Common.Constants
{
    public static class EmployerCustomization
    {
        public static Dictionary<string,Dictionary<string,string>> Values { get; private set; }
        public const string Alreza = "Alreza";

        static EmployerCustomization()
        {
            Values = new Dictionary<string, Dictionary<string, string>>();
            // Dictionary.Add throws on a repeated key, so each employer added here needs its own
            // distinct constant.
            Values.Add(Alreza, new Dictionary<string, string> {
                { ValueKeys.Logo, "logoAlreza.png" },
                { ValueKeys.Title, "EmployerCustomSplash_Label_Title_Alreza" },
                { ValueKeys.Description, "EmployerCustomSplash_Label_Description_Alreza" },
                { ValueKeys.OkButtonText, "Text_Ok" },
                { ValueKeys.CancelButtonText, "EmployerCustomSplash_Button_Logout_Alreza" }
            });
        }

        /// <summary>
        /// Inner keys for each employer's dictionary. Indexing with any other key throws
        /// KeyNotFoundException.
        /// </summary>
        public static class ValueKeys
        {
            public const string Logo = "Logo";
            public const string Title = "Title";
            public const string Description = "Description";
            public const string OkButtonText = "OkButtonText";
            public const string CancelButtonText = "CancelButtonText";
        }
    }
}
