using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Models
{
    /// <summary>
    /// Object that represents a Product Protection item in the Protections list.
    /// </summary>
    public class ProtectionItem
    {
        /// <summary>
        /// Display name of the Product Protection item.
        /// </summary>
        public string ProtectionName { get; set; }

        /// <summary>
        /// Current status of the Product Protection item.
        /// </summary>
        public string ProtectionStatus { get; set; }

        /// <summary>
        /// Text that describes or provides additional details on the cause of the current status of the Product Protection item, if applicable.
        /// </summary>
        public string ProtectionStatusReason { get; set; }

        /// <summary>
        /// Identifier for the Product Protection item.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets a FormattedString that matches the format of <see cref="ProtectionStatus"/> and <see cref="ProtectionStatusReason"/>.
        /// </summary>
        public FormattedString FormattedStatusReason
        {
            // Returns null unless both status and reason have text, so a consumer must handle a
            // missing value.
            get
            {
                if (!string.IsNullOrWhiteSpace(ProtectionStatus)
                    && !string.IsNullOrWhiteSpace(ProtectionStatusReason))
                {
                    // Status is semibold with ": " after it, then the reason in regular weight,
                    // e.g. "Active: " followed by the reason text.
                    var formattedString = new FormattedString();
                    formattedString.Spans.Add(new Span
                    {
                        FontFamily = Views.Fonts.OpenSansSemiBold,
                        Text = $"{ProtectionStatus}: "
                    });
                    formattedString.Spans.Add(new Span
                    {
                        FontFamily = Views.Fonts.OpenSansRegular,
                        // Text already begins with separation character, no reason to add more whitespace
                        Text = ProtectionStatusReason
                    });

                    return formattedString;
                }

                return null;
            }
        }
    }
}
