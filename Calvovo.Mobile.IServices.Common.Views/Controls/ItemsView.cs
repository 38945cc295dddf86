/*
 * Rebuilds the layout's children from ItemsSource whenever the source, either template or the
 * binding context changes. Each item's template must yield a ViewCell, whose View is bound to the
 * item, given a numbered AutomationId and added. When a separator template is set, a separator
 * view follows each item and the trailing one is removed.
 */
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
	public class ItemsView : StackLayout
	{
		public static readonly BindableProperty ItemSeparatorTemplateProperty =
			BindableProperty.Create ("ItemSeparatorTemplate", typeof (DataTemplate), typeof (ItemsView), default (DataTemplate), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => (bindable as ItemsView).BuildView ());

		public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create ("ItemsSource", typeof (IEnumerable), typeof (ItemsView), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) => (bindable as ItemsView).BuildView ());

		public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create ("ItemTemplate", typeof (DataTemplate), typeof (ItemsView), default(DataTemplate), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => (bindable as ItemsView).BuildView ());

		public DataTemplate ItemSeparatorTemplate
		{ 
			get { return (DataTemplate)GetValue (ItemSeparatorTemplateProperty); } 
			set { SetValue (ItemSeparatorTemplateProperty, value); }
		}

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue (ItemsSourceProperty); }
			set
			{
				SetValue (ItemsSourceProperty, value);
			}
		}

		public DataTemplate ItemTemplate
		{
			get { return (DataTemplate)GetValue (ItemTemplateProperty); }
			set
			{ 
				SetValue (ItemTemplateProperty, value);
			}
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			BuildView ();
		}

		void BuildView ()
		{
            // A null source leaves the current children in place. A source with no ItemTemplate
            // clears the children and adds nothing.
            if (ItemsSource != null)
            {
                Children.Clear();
                if (ItemsSource != null && ItemTemplate != null)
                {
                    bool hasSep = false;
                    int count = 1;

                    foreach (var item in ItemsSource)
                    {
                        // A template producing anything other than a ViewCell adds no view for
                        // that item. The count still advances, and a separator may still be added.
                        var viewCell = ItemTemplate.CreateContent() as ViewCell;
                        if (viewCell != null)
                        {
                            viewCell.View.BindingContext = item;
                            // Ids are numbered from 1 by position in the source. With AutomationId
                            // "Orders", the second item gets "OrdersItemsView_Item_2"; with none
                            // set, it gets "ItemsView_Item_2".
                            viewCell.View.AutomationId = (base.AutomationId ?? string.Empty) + $"ItemsView_Item_{count}";
                            Children.Add(viewCell.View);
                        }

                        if (ItemSeparatorTemplate != null)
                        {
                            var viewCellS = ItemSeparatorTemplate.CreateContent() as ViewCell;
                            if (viewCellS != null)
                            {
                                hasSep = true;
                                Children.Add(viewCellS.View);
                            }
                        }

                        count++;
                    }

                    // For three items the children go from I S I S I S to I S I S I.
                    if (hasSep)
                    {
                        Children.Remove(Children.Last());
                    }
                }
            }
        }
	}
}
