/*
 * Stores string settings in the Xamarin.Forms application property dictionary and saves that
 * dictionary after every write or removal. Application.Current must exist whenever any of these
 * methods runs.
 */
using System;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Services
{
    class AppSimpleStorageService : ISimpleStorage
    {
        public string GetValue(string key)
        {
            // A missing key or a stored null both give null. Any other stored object is returned
            // through ToString.
            if (Application.Current.Properties.ContainsKey(key))
            {
                var value = Application.Current.Properties[key];

                if (value != null)
                    return value.ToString();
            }

            return null;
        }

        public async Task RemoveValueAsync(string key)
        {
            Application.Current.Properties.Remove(key);

            await Application.Current.SavePropertiesAsync();
        }

        public async Task SetValueAsync(string key, string value)
        {
            Application.Current.Properties[key] = value;

            await Application.Current.SavePropertiesAsync();
        }
    }
}
