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
        /// Must equal the generated resource ids of the plugin layout, or FindViewById returns null
        /// and the next line throws.
        /// </summary>
        const int CancelButtonId = 2131230851;
        const int DescriptionTextId = 2131230854;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            SpannableStringBuilder sb = new SpannableStringBuilder($"{AppResources.Login_Title_TouchAttempt_AppName}{System.Environment.NewLine}{AppResources.Login_Title_TouchAttempt}");

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var cancelButton = view.FindViewById<Button>(CancelButtonId);
            cancelButton.Visibility = ViewStates.Gone;

            // Bolds characters 0 to 15, so the combined text must be at least 15 characters long
            // or SetSpan throws.
            sb.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, 15, SpanTypes.ExclusiveExclusive);

            var txtView = view.FindViewById<TextView>(DescriptionTextId);
            txtView.TextFormatted = sb;

            return view;
        }
    }
}
