/*
 * Shows ItemSource as a horizontal row of labels and keeps one of them selected, restyled and
 * centred. Each item becomes a Label in a StackLayout whose width is auto-sized, so the row can be
 * wider than the picker and is slid sideways through its TranslationX. Tapping a label writes its
 * position to SelectedIndex. That property's changing hook sets selectedIndexChanging; its changed
 * hook restyles the old and new labels, animates the row, clears the flag and raises
 * SelectedIndexChanged. Reloading resets SelectedIndex to -1 and picks the middle label after 250
 * ms.
 */
using Xamarin.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
	public class HorizontalItemPicker : AbsoluteLayout
	{
		/// <summary>
		/// Assigning any new source, including null, rebuilds every label through LoadItems.
		/// Changes inside an existing collection do not trigger a reload.
		/// </summary>
		public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create (
			                                                                  "ItemSource",
			                                                                  typeof(IEnumerable),
			                                                                  typeof(HorizontalItemPicker),
			                                                                  null,
			                                                                  BindingMode.TwoWay,
			                                                                  null,
                                                                              (bindable, oldValue, newValue) => ((HorizontalItemPicker)bindable).LoadItems()
		                                                                  );
		/// <summary>
		/// The default is 44. The constructor copies it into the StackLayout because the changed
		/// hook runs only on later changes.
		/// </summary>
		public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create (
			                                                                  "ItemSpacing",
			                                                                  typeof(double),
			                                                                  typeof(HorizontalItemPicker),
			                                                                  44.0,
			                                                                  BindingMode.TwoWay,
			                                                                  null,
                                                                              (bindable, oldValue, newValue) => (bindable as HorizontalItemPicker).stackLayout.Spacing = (double)newValue
		                                                                  );
		/// <summary>
		/// Reformats existing labels in place. The i-th label is paired with the i-th item of a
		/// fresh enumeration, and the loop stops at the shorter of the two. A null or whitespace
		/// format falls back to Convert.ToString, so "{0:D2}" with item 5 gives "05", and clearing
		/// the format gives "5".
		/// </summary>
		public static readonly BindableProperty ItemStringFormatProperty = BindableProperty.Create (
			                                                                   "ItemStringFormat",
			                                                                   typeof(string),
			                                                                   typeof(HorizontalItemPicker),
			                                                                   null,
			                                                                   BindingMode.TwoWay,
			                                                                   null,
                                                                               (bindable, oldValue, newValue) =>
		                                                                   {
			                                                                   var l = bindable as HorizontalItemPicker;
			                                                                   if (l.ItemSource != null &&
				                                                                   l.stackLayout.Children.Any ())
			                                                                   {
				                                                                   var items = l.ItemSource.Cast<object> ().ToList ();
				                                                                   for (int i = 0; i < l.stackLayout.Children.Count && i < items.Count; i++)
				                                                                   {
					                                                                   Label label = l.stackLayout.Children [i] as Label;
					                                                                   label.Text = string.IsNullOrWhiteSpace (l.ItemStringFormat) ? Convert.ToString (items [i]) : string.Format (l.ItemStringFormat, items [i]);
				                                                                   }
			                                                                   }
		                                                                   }
		                                                                   );
		/// <summary>
		/// Applies the style to every label except the one at SelectedIndex, so the selected label
		/// keeps SelectedItemStyle. With SelectedIndex -1, every label gets it.
		/// </summary>
		public static readonly BindableProperty ItemStyleProperty = BindableProperty.Create (
			                                                            "ItemStyle",
			                                                            typeof(Style),
			                                                            typeof(HorizontalItemPicker),
			                                                            null,
			                                                            BindingMode.TwoWay,
			                                                            null,
                                                                        (bindable, oldValue, newValue) =>
		                                                            {
			                                                            HorizontalItemPicker picker = bindable as HorizontalItemPicker;
			                                                            var index = 0;
			                                                            foreach (var item in picker.stackLayout.Children)
			                                                            {
				                                                            if (picker.SelectedIndex != index)
					                                                            item.Style = (Style)newValue;
				                                                            index++;
			                                                            }
		                                                            }
		                                                            );
		/// <summary>
		/// The validator is null, the changing hook (the last delegate) runs before the value is
		/// stored, and the changed hook runs after. Both ignore -1, which means no selection, so
		/// setting -1 neither restyles, animates nor touches the flag.
		/// </summary>
		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create (
			                                                                "SelectedIndex",
			                                                                typeof(int),
			                                                                typeof(HorizontalItemPicker),
			                                                                -1,
			                                                                BindingMode.TwoWay,
			                                                                null,
                                                                            async (bindable, oldValue, newValue) =>
		                                                                {
			                                                                int temp;
			                                                                // The async lambda hands control back at its first
			                                                                // await, so SetValue returns before the slide
			                                                                // finishes.
			                                                                if ((temp = (int)newValue) == -1) return;
			                                                                await (bindable as HorizontalItemPicker).OnSelectedIndexChanged ((int)oldValue, (int)temp);
		                                                                },
                                                                            (bindable, oldValue, newValue) =>
		                                                                {
			                                                                int temp;
			                                                                if ((temp = (int)newValue) == -1) return;
			                                                                (bindable as HorizontalItemPicker).selectedIndexChanging = true;
		                                                                }
		                                                                );
		/// <summary>
		/// Restyles only the label at SelectedIndex and then stops. With -1, no label matches.
		/// </summary>
		public static readonly BindableProperty SelectedItemStyleProperty = BindableProperty.Create (
			                                                                    "SelectedItemStyle",
			                                                                    typeof(Style),
			                                                                    typeof(HorizontalItemPicker),
			                                                                    null,
			                                                                    BindingMode.TwoWay,
			                                                                    null,
                                                                                (bindable, oldValue, newValue) =>
		                                                                    {
			                                                                    HorizontalItemPicker picker = bindable as HorizontalItemPicker;
			                                                                    var index = 0;
			                                                                    foreach (var item in picker.stackLayout.Children)
			                                                                    {
				                                                                    if (picker.SelectedIndex == index)
				                                                                    {
					                                                                    item.Style = (Style)newValue;
					                                                                    break;
				                                                                    }
				
				                                                                    index++;
			                                                                    }
		                                                                    }
		                                                                    );

		/// <summary>
		/// Payload of SelectedIndexChanged, carrying the index selected once the slide has
		/// finished.
		/// </summary>
		public class IndexChangedEventArgs : EventArgs
		{
			public IndexChangedEventArgs (int index)
			{
				Index = index;
			}

			public int Index { get; }
		}

		public event EventHandler<IndexChangedEventArgs> SelectedIndexChanged;
		/// <summary>
		/// Holds one Label per item, in source order, so a child's position equals its item's
		/// index.
		/// </summary>
		readonly StackLayout stackLayout;
		/// <summary>
		/// One recognizer is shared by every label; the tapped label arrives as the sender of
		/// Tapped.
		/// </summary>
		readonly TapGestureRecognizer itemTappedGestureRecognizer;
		/// <summary>
		/// True from just before a non-negative SelectedIndex is stored until its slide animation
		/// ends.
		/// </summary>
		volatile bool selectedIndexChanging;

		public IEnumerable ItemSource {
			get { return (IEnumerable)GetValue (ItemSourceProperty); }
			set { SetValue (ItemSourceProperty, value); }
		}
		public double ItemSpacing {
			get { return (double)GetValue (ItemSpacingProperty); }
			set { SetValue (ItemSpacingProperty, value); }
		}
		public string ItemStringFormat {
			get { return (string)GetValue (ItemStringFormatProperty); }
			set { SetValue (ItemStringFormatProperty, value); }
		}
		public Style ItemStyle {
			get { return (Style)GetValue (ItemStyleProperty); }
			set { SetValue (ItemStyleProperty, value); }
		}
		public int SelectedIndex {
			get { return (int)GetValue (SelectedIndexProperty); }
			set { SetValue (SelectedIndexProperty, value); }
		}
		public Style SelectedItemStyle {
			get { return (Style)GetValue (SelectedItemStyleProperty); }
			set { SetValue (SelectedItemStyleProperty, value); }
		}

		public HorizontalItemPicker ()
		{
			stackLayout = new StackLayout {
				VerticalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal,
				Spacing = ItemSpacing
			};
			// X and y are absolute 0, and the height is proportional (1.0 is the full picker
			// height). The width is AutoSize, so the row takes its natural width.
			Children.Add (stackLayout, new Rectangle (0.0, 0.0, AbsoluteLayout.AutoSize, 1.0), AbsoluteLayoutFlags.HeightProportional);

			itemTappedGestureRecognizer = new TapGestureRecognizer ();
			itemTappedGestureRecognizer.Tapped += ItemTapped;
		}

		private void ItemTapped (object sender, EventArgs e)
		{
			View item;
            // Taps during a running selection are dropped. Otherwise the tapped label's position
            // becomes SelectedIndex.
            if ((item = sender as View) != null && !selectedIndexChanging)
				SelectedIndex = stackLayout.Children.IndexOf (item);
		}

		private void LoadItems ()
		{
			// Detaches the shared recognizer from the old labels before dropping them. Resetting
			// TranslationX then starts the new row unshifted.
			foreach (var item in stackLayout.Children)
				item.GestureRecognizers.Clear ();
			stackLayout.Children.Clear ();
            stackLayout.TranslationX = 0;

			if (ItemSource != null) {
				// Setting -1 skips both hooks. It also makes the delayed middle selection a real
				// change, so its changed hook fires with oldValue -1 and restyles no old label.
				SelectedIndex = -1;

				foreach (var item in ItemSource) {
					// A null ItemStringFormat is treated as "{0}" here. The ItemStringFormat hook
					// also treats whitespace as absent.
					var label = new Label {
						GestureRecognizers = { itemTappedGestureRecognizer },
						Style = ItemStyle,
						Text = string.Format (ItemStringFormat ?? "{0}", item)
					};

					stackLayout.Children.Add (label);
				}

				// A one-shot timer (its callback returns false) selects the middle label on the
				// main thread 250 ms after loading. Five labels and four labels both give index 2;
				// one label gives 0. The Count check skips an empty source.
				Device.StartTimer (TimeSpan.FromMilliseconds (250), () =>
					{
						Device.BeginInvokeOnMainThread (() =>
							{ if (stackLayout.Children.Count > 0) SelectedIndex = stackLayout.Children.Count / 2; });
						return false;
					});
			}
		}

		async Task OnSelectedIndexChanged (int oldValue, int newValue)
		{
			// With oldValue -1, no earlier label exists to restore. Otherwise the previous label
			// returns to ItemStyle.
			if (oldValue >= 0) {
				var item = stackLayout.Children [oldValue];
				item.Style = ItemStyle;
			}
            
            var newItem = stackLayout.Children [SelectedIndex];
            newItem.Style = SelectedItemStyle;

			// The TranslationX terms cancel, leaving Bounds.Center.X - newItem.Bounds.Center.X,
			// which centres the label under the picker's centre. For a picker at X 0 with width
			// 300 (centre 150) and a label centred at 220 in the row, the target is -70 wherever
			// the row currently sits.
			double translationX = Bounds.Center.X - (newItem.Bounds.Center.X + stackLayout.TranslationX) + stackLayout.TranslationX;
			await stackLayout.TranslateTo (translationX, 0.0, 250, Easing.SinIn);
			// The flag is cleared only after the 250 ms animation, so taps during the slide are
			// ignored. The event then passes the selected label as sender.
			selectedIndexChanging = false;
			SelectedIndexChanged?.Invoke (newItem, new IndexChangedEventArgs (SelectedIndex));
		}
	}
}
