/*
 * Wraps one value for data binding and validation. It raises change notifications, records the
 * first assigned value as the original, reports dirty when the current value differs from that
 * original, and holds an error message. An optional callback runs after every actual value change
 * so the owning model can revalidate.
 */
using Prism.Mvvm;
using System;
using Calvovo.Mobile.App.Customer.Abstractions;

namespace Calvovo.Mobile.App.Customer.Models
{
    class ValidatableProperty<T> : BindableBase, IValidatableProperty
    {
        private readonly Action valueChanged;

        private string error;

        private bool originalValueSet;
        private string propertyName;
        private T value;

        public ValidatableProperty(Action valueChanged = null, string propertyName = null)
        {
            this.propertyName = propertyName;
            this.valueChanged = valueChanged;

        }

        public string Error
        {
            get
            {
                return error;
            }
            set
            {
                // SetProperty notifies only when the text changes. HasError is raised separately
                // because it is derived from Error.
                SetProperty(ref error, value);
                RaisePropertyChanged(nameof(HasError));
            }
        }

        public bool HasError
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Error);
            }
        }

        public bool IsDirty
        {
            get
            {
                // Two nulls count as clean and exactly one null as dirty; otherwise Equals
                // decides. For arrays Equals compares references, so a new byte array with the
                // same content counts as dirty.
                if (Value == null && OriginalValue == null)
                {
                    return false;
                }
                if (Value == null || OriginalValue == null)
                {
                    return true;
                }
                return !Value.Equals(OriginalValue);
            }
        }

        public T OriginalValue { get; private set; }

        public T Value
        {
            get
            {
                return value;
            }
            set
            {
                // The callback runs only when the value actually changes. On the first such change
                // the new value becomes the original, so a field set once from null to "" is clean
                // afterwards.
                SetProperty(ref this.value, value, () =>
                {
                    if (!originalValueSet)
                    {
                        OriginalValue = value;
                        originalValueSet = true;
                    }
                    valueChanged?.Invoke();
                });
            }
        }

        public string PropertyName { get { return propertyName; } }

        public void AcceptChanges()
        {
            OriginalValue = Value;
            Error = null;
        }

        /// <summary>
        /// Value is set before originalValueSet is cleared, so this reset does not capture default
        /// as a new original. The next change after Reset becomes the original.
        /// </summary>
        public void Reset()
        {
            OriginalValue = default(T);
            Value = default(T);
            Error = null;
            originalValueSet = false;
        }

        /// <summary>
        /// Restoring the original fires the callback only if the value differed. originalValueSet
        /// is forced true so a later change is compared to this original instead of replacing it.
        /// </summary>
        public void ResetToOriginalValue()
        {
            Value = OriginalValue;
            Error = null;
            originalValueSet = true;
        }
    }
}
