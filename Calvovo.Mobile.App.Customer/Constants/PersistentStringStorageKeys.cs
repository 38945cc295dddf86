namespace Calvovo.Mobile.App.Customer.Constants
{
    /// <summary>
    /// Keys of values kept in the app's simple storage.
    /// </summary>
    public static class PersistentStringStorageKeys
    {
        public const string RecentlySearchedItems = nameof(RecentlySearchedItems);
    }
}
