/*
 * A Picker behavior that stores an item in the attached SafeSelectedItem property and restores it
 * as the Picker's SelectedItem. It re-applies that item whenever the binding context, the
 * ItemsSource, or the contents of an observable ItemsSource change. When the user picks an item,
 * the item is copied into the attached property, so a two-way binding can carry it out. Only one
 * observable collection is subscribed at a time. Its reference is kept so it can be unsubscribed
 * when ItemsSource changes or the behavior detaches.
 */
using System;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public class SafeSelectedItemBehavior : Behavior<Picker>
    {
        #region "Private Fields"

        /// <summary>
        /// This is set in OnAttachedTo, and every handler reads it, so one behavior instance serves
        /// a single Picker.
        /// </summary>
        private Picker _Picker;
        /// <summary>
        /// This is null until an ItemsSource that implements INotifyCollectionChanged has been
        /// seen.
        /// </summary>
        private INotifyCollectionChanged _NotifyCollectionChanged;

        #endregion

        #region "Public Static Members"

        public static object GetSafeSelectedItem(BindableObject view)
        {
            return view.GetValue(SafeSelectedItemProperty);
        }

        public static void SetSafeSelectedItem(BindableObject view, object value)
        {
            view.SetValue(SafeSelectedItemProperty, value);
        }

        /// <summary>
        /// The attached property is registered with Picker as the owner type, defaults to null and
        /// binds two-way.
        /// </summary>
        public static BindableProperty SafeSelectedItemProperty =
            BindableProperty.CreateAttached(
                "SafeSelectedItem",
                typeof(object),
                typeof(Picker),
                null,
                BindingMode.TwoWay);

        #endregion

        #region "Overrides"

        /// <summary>
        /// Removes the same three Picker handlers that OnAttachedTo added, and removes the
        /// collection handler only when one was subscribed.
        /// </summary>
        protected override void OnDetachingFrom(Picker bindable)
        {
            _Picker.BindingContextChanged -= Picker_BindingContextChanged;
            _Picker.PropertyChanged -= Bindable_PropertyChanged;
            _Picker.SelectedIndexChanged -= _Picker_SelectedIndexChanged;
            if (_NotifyCollectionChanged != null)
            {
                _NotifyCollectionChanged.CollectionChanged -= NotifyCollectionChanged_CollectionChanged;
            }

            base.OnDetachingFrom(bindable);
        }

        protected override void OnAttachedTo(Picker bindable)
        {
            base.OnAttachedTo(bindable);
            _Picker = bindable;
            _Picker.BindingContextChanged += Picker_BindingContextChanged;
            _Picker.PropertyChanged += Bindable_PropertyChanged;
            _Picker.SelectedIndexChanged += _Picker_SelectedIndexChanged;
        }

        #endregion

        #region "Event Handlers"

        private void _Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection, such as index -1 after the items are cleared, does not overwrite
            // the stored item. That lets the item be restored if it comes back.
            if (_Picker.SelectedItem != null)
            {
                SetSafeSelectedItem(_Picker, _Picker.SelectedItem);
                Refresh();
            }
        }

        private void Picker_BindingContextChanged(object sender, EventArgs e)
        {
            AttachINotifyCollectionChangedHandler();
            Refresh();
        }

        private void Bindable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every other property change on the Picker is ignored.
            if (e.PropertyName == Picker.ItemsSourceProperty.PropertyName)
            {
                AttachINotifyCollectionChangedHandler();
                Refresh();
            }
        }

        private void NotifyCollectionChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        #endregion

        #region "Private Methods"

        private void AttachINotifyCollectionChangedHandler()
        {
            // The old collection is unsubscribed first, so swapping ItemsSource never leaves two
            // collection handlers active.
            if (_NotifyCollectionChanged != null)
            {
                _NotifyCollectionChanged.CollectionChanged -= NotifyCollectionChanged_CollectionChanged;
            }

            if (_Picker.ItemsSource is INotifyCollectionChanged)
            {
                _NotifyCollectionChanged = _Picker.ItemsSource as INotifyCollectionChanged;
                _NotifyCollectionChanged.CollectionChanged += NotifyCollectionChanged_CollectionChanged;
            }
        }

        private void Refresh()
        {
            var safeItem = GetSafeSelectedItem(_Picker);
            // With nothing stored there is nothing to restore, and the current selection is left
            // alone.
            if (safeItem == null)
            {
                return;
            }

            // The stored item is applied only if the list contains it and it is not already
            // selected. For example, with "B" stored, items [A, B] and A selected, the selection
            // becomes B. With items [A] it stays unchanged.
            if (_Picker.ItemsSource != null &&
                _Picker.ItemsSource.Contains(safeItem) &&
                !safeItem.Equals(_Picker.SelectedItem))
            {
                _Picker.SelectedItem = safeItem;
            }
        }

        #endregion
    }
}
