/*
 * Holds the selected deployment environment and string settings looked up by key.
 */
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    public interface IEnvironmentConfiguration
    {
        Environments Environment { get; set; }

        string this[string key] { get; }
    }
}
