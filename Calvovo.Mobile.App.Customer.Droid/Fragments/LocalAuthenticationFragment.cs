/*
 * Changes the plugin's fingerprint dialog after the base class inflates its layout. The cancel
 * button is hidden, and the reason text is replaced with the app name and the touch prompt on two
 * lines, the first part in bold.
 */
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Plugin.Fingerprint.Dialog;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Droid.Fragments
{
    public class LocalAuthenticationFragment : FingerprintDialogFragment
    {
        /// <summary>
        /// The plugin layout's views, by their generated resource ids, which follow each rebuild.
        /// </summary>
        const int CancelButtonId = Resource.Id.fingerprint_btnCancel;
        const int DescriptionTextId = Resource.Id.fingerprint_txtReason;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Built first so the span set below can refer to it once the view exists.
            SpannableStringBuilder sb = new SpannableStringBuilder($"{AppResources.Login_Title_TouchAttempt_AppName}{System.Environment.NewLine}{AppResources.Login_Title_TouchAttempt}");

            // The base call inflates the plugin layout; the lookups below only work on the view it
            // returns.
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var cancelButton = view.FindViewById<Button>(CancelButtonId);
            // Gone takes the button out of the layout, so the dialog offers no cancel button.
            cancelButton.Visibility = ViewStates.Gone;

            // Bolds a fixed 15 characters (indices 0 to 14, end exclusive), whatever the actual
            // length of the app name string.
            sb.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, 15, SpanTypes.ExclusiveExclusive);

            var txtView = view.FindViewById<TextView>(DescriptionTextId);
            txtView.TextFormatted = sb;

            return view;
        }
    }
}
