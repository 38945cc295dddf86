using System.Threading.Tasks;

namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    public interface ISimpleStorage
    {
		/// <summary>
		/// Reads are synchronous while writes and removals are asynchronous. A read made before a
		/// write's task completes may see the old value.
		/// </summary>
		string GetValue(string key);

		/// <summary>
		/// Set the value of the given key
		/// </summary>
		/// <param name="key">the setting's key</param>
		/// <param name="value">the value to set</param>
		/// <returns>a task that should be awaited</returns>
        Task SetValueAsync(string key, string value);

		/// <summary>
		/// Removes the setting represented by the given key
		/// </summary>
		/// <param name="key">the setting's key</param>
		/// <returns>a task that should be awaited</returns>
        Task RemoveValueAsync(string key);
    }
}
