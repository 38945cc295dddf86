/*
 * Adds two bindable View slots, CustomExtendedMenu and CustomTabMenu, to a tabbed page, each
 * stored through its BindableProperty; nothing in this class lays them out or reacts when they
 * change.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
    public class CustomTabbedPage : TabbedPage
    {
        #region Dependency Properities

        /// <summary>
        /// Both are registered with TabbedPage as the declaring type and no default value, so they
        /// read null until assigned.
        /// </summary>
        public static readonly BindableProperty CustomExtendedMenuProperty = BindableProperty.Create("CustomExtendedMenu", typeof(View), typeof(TabbedPage));
        public static readonly BindableProperty CustomTabMenuProperty = BindableProperty.Create("CustomTabMenu", typeof(View), typeof(TabbedPage));

        public View CustomExtendedMenu
        {
            get { return (View)GetValue(CustomExtendedMenuProperty); }
            set { SetValue(CustomExtendedMenuProperty, value); }
        }

        public View CustomTabMenu
        {
            get { return (View)GetValue(CustomTabMenuProperty); }
            set { SetValue(CustomTabMenuProperty, value); }
        }

        #endregion
    }
}
