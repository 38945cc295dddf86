namespace Calvovo.Mobile.App.Customer.Abstractions
{
    /// <summary>
    /// The untyped face of ValidatableProperty&lt;T&gt;, so models can check and reset all their
    /// fields in one list.
    /// </summary>
    public interface IValidatableProperty
    {
        string Error { get; set; }

        bool IsDirty { get; }

        string PropertyName { get; }

        void AcceptChanges();

        void ResetToOriginalValue();
    }
}
