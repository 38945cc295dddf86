/*
 * Holds a single W2 preference code as a validatable property and reports whether it matches one
 * of two recognised codes. The callback given to the property raises PropertyChanged for the three
 * derived flags. It then runs a partial IsValid(false), which sets or clears the
 * required-preference error.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Calvovo.Mobile.App.Customer.Abstractions;

namespace Calvovo.Mobile.App.Customer.Models;

internal class W2CommunicationPreference : BaseValidatableModel, INotifyPropertyChanged
{
    private readonly List<IValidatableProperty> fullPropertyList;

    public W2CommunicationPreference()
    {
        W2PreferenceCode = new ValidatableProperty<string>(W2PreferenceCodeChanged, nameof(W2PreferenceCode));

        fullPropertyList = new List<IValidatableProperty>
        {
            W2PreferenceCode
        };

        W2PreferenceCode.Value = string.Empty;
        W2PreferenceCode.Value = "3";   //Sets the value to NotSet when the DefaultConstructor is initialized
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public override List<IValidatableProperty> FullPropertyList
    {
        get { return fullPropertyList; }
    }

    public bool IsW2PreferenceMail => W2PreferenceCode.Value?.Equals("8450") ?? false;

    /// <summary>
    /// Besides the default set in the constructor, any value other than the two recognised codes,
    /// including null and empty, counts as not set.
    /// </summary>
    public bool IsW2PreferenceNotSet => (W2PreferenceCode.Value?.Equals("3") ?? false) || (!IsW2PreferenceMail && !IsW2PreferencePaperless);

    public bool IsW2PreferencePaperless => W2PreferenceCode.Value?.Equals("8449") ?? false;

    public override string ModelName
    {
        get { return "W2CommunicationPreference"; }
    }

    public ValidatableProperty<string> W2PreferenceCode { get; }

    public bool IsValid(bool fullValidation = true)
    {
        // Unless a full check is requested, the error is recomputed only when the property reports
        // IsDirty; a full check flags the default value as missing.
        if (fullValidation || W2PreferenceCode.IsDirty)
        {
            if (string.IsNullOrWhiteSpace(W2PreferenceCode.Value) || IsW2PreferenceNotSet)
            {
                W2PreferenceCode.Error = Views.AppResources.CommunicationPreferencesInterrupter_ValidationError_W2PreferenceRequired;
            }
            else
            {
                W2PreferenceCode.Error = null;
            }
        }

        return !HasAnyErrors;
    }

    private void RaisePropertyChanged(string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void W2PreferenceCodeChanged()
    {
        RaisePropertyChanged(nameof(IsW2PreferenceMail));
        RaisePropertyChanged(nameof(IsW2PreferenceNotSet));
        RaisePropertyChanged(nameof(IsW2PreferencePaperless));

        IsValid(false);
    }
}
