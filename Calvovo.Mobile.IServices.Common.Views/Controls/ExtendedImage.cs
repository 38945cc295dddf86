/*
 * Image with an extra bindable string, BindableAutomationId, with no default; the get-only
 * AutomationId declared here hides the inherited property of that name.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
    public class ExtendedImage : Image
    {
        #region Dependency Properities

        public static readonly BindableProperty BindableAutomationIdProperty = BindableProperty.Create("BindableAutomationId", typeof(string), typeof(ExtendedImage));

        #endregion

        public string BindableAutomationId
        {
            get { return (string)GetValue(BindableAutomationIdProperty); }
            set { SetValue(BindableAutomationIdProperty, value); }
        }

        public string AutomationId { get; }
    }
}
