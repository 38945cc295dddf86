/*
 * An Editor that requests a new measure on every text change, so its size can follow its content.
 * Its bindable EntryAutomationId is copied into AutomationId.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
    public class PlainEditor : Editor
    {
		public static readonly BindableProperty EntryAutomationIdProperty =
	BindableProperty.Create
	(
	    propertyName: "EntryAutomationId",
	    returnType: typeof(string),
	    declaringType: typeof(PlainEditor),
	    defaultValue: default(string),
        defaultBindingMode : BindingMode.TwoWay,
	    propertyChanged: (bindable, oldValue, newValue) =>
	    {
		    var view = bindable as PlainEditor;
            // A null or non-string value sets AutomationId to null.
            view.AutomationId = newValue as string;
	    }
	);

		public PlainEditor()
		{
            this.TextChanged +=OnTextChanged;
		}

        public string EntryAutomationId
        {
            get
            {
                return (string)GetValue(EntryAutomationIdProperty);
            }
            set
            {
                SetValue(EntryAutomationIdProperty, value);
            }
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Makes the parent lay the editor out again from its new text.
            this.InvalidateMeasure();
        }
    }
}
