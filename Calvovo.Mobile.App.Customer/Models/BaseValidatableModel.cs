/*
 * Supplies list-driven bookkeeping for validatable models: dirty and error checks, accepting
 * changes, clearing errors and resetting all loop over FullPropertyList, which subclasses override
 * to expose their properties. The base list is empty, so without an override nothing is dirty,
 * nothing has an error and the loops do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvovo.Mobile.App.Customer.Abstractions;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal abstract class BaseValidatableModel
    {
        public virtual List<IValidatableProperty> FullPropertyList
        {
            get
            {
                // Returns a new empty list on each call. Subclasses return one stored list so that
                // every member works on the same properties.
                return new List<IValidatableProperty>();
            }
        }

        public bool HasAnyErrors
        {
            get
            {
                // Any property whose Error is not null or whitespace counts as an error.
                return FullPropertyList.Where(p => !string.IsNullOrWhiteSpace(p.Error)).Count() > 0;
            }
        }

        public virtual bool IsDirty
        {
            get
            {
                return FullPropertyList.Where(p => p.IsDirty).Count() > 0;
            }
        }

        public virtual string ModelName
        {
            get
            {
                // Uses the runtime type name, so a subclass instance reports the subclass name.
                return GetType().Name;
            }
        }

        public virtual void AcceptChanges()
        {
            foreach (IValidatableProperty p in FullPropertyList)
            {
                p.AcceptChanges();
            }
        }

        public virtual void ClearErrors()
        {
            foreach (IValidatableProperty p in FullPropertyList)
            {
                p.Error = null;
            }
        }

        public virtual void ResetToInitialState()
        {
            foreach (IValidatableProperty p in FullPropertyList)
            {
                p.ResetToOriginalValue();
            }
        }
    }
}
