/*
 * Adds small-phone and small-tablet values to OnIdiom<T>, which the SizingUtilities screen checks
 * select when the object is converted to T.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    public class OnIdiomExtended<T> : OnIdiom<T>
    {
        public T SmallPhone
        {
            get
            {
                return smallPhone;
            }
            set
            {
                smallPhone = value;
                // The flag, not the value, records that a small variant was given, so default(T)
                // can still be a deliberate setting.
                smallPhoneSet = true;
            }
        }

        public T SmallTablet
        {
            get
            {
                return smallTablet;
            }
            set
            {
                smallTablet = value;
                smallTabletSet = true;
            }
        }

        bool smallPhoneSet;
        bool smallTabletSet;
        T smallPhone;
        T smallTablet;

        public static implicit operator T(OnIdiomExtended<T> onIdiom)
        {
            if (SizingUtilities.IsSmallPhone() && onIdiom.smallPhoneSet)
                return onIdiom.SmallPhone;

            if (SizingUtilities.IsSmallTablet() && onIdiom.smallTabletSet)
                return onIdiom.SmallTablet;

            // Without a usable small variant, the base OnIdiom<T> conversion picks a value by
            // Device.Idiom, so a small tablet with only Tablet set gets the Tablet value.
            return (OnIdiom<T>)onIdiom;
        }
    }
}
