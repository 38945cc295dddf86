// Stand-in for Prism's Prism.Common.IPageAware (Prism 6.3 shape), written from this app's callers.
using Xamarin.Forms;

namespace Prism.Common
{
    /// <summary>Implemented by the navigation service: the page it navigates from.</summary>
    public interface IPageAware
    {
        Page Page { get; set; }
    }
}
