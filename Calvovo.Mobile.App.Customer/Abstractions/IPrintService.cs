namespace Calvovo.Mobile.App.Customer.Abstractions
{
    /// <summary>
    /// Prints a file through the platform; the platform registers the implementation.
    /// </summary>
    public interface IPrintService
    {
        void Print(string filePath);
    }
}
