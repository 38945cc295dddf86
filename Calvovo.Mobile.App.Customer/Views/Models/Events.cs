using System;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Prism.Events;

namespace Calvovo.Mobile.App.Customer.Views.Models
{
    /// <summary>
    /// Shows (true) or hides (false) the primary navigation's tab bar.
    /// </summary>
    public class ToggleNavVisibilityEvent : PubSubEvent<bool> { }

    /// <summary>
    /// Asks the primary navigation to open a path modally: the path, and whether to animate.
    /// </summary>
    public class NavigateModalEvent : PubSubEvent<Tuple<string, bool>> { }

    /// <summary>
    /// Asks the primary navigation to switch to the tab with this index and pop it to its root.
    /// </summary>
    public class NavigateToRootTabEvent : PubSubEvent<int> { }

    /// <summary>
    /// Asks the primary navigation's view model to look for interrupter pages to show.
    /// </summary>
    public class CheckForInterruptersEvent : PubSubEvent { }

    /// <summary>
    /// Asks the outstanding items page to open the date picker for this item's button.
    /// </summary>
    public class FocusOutstandingItemsDatePickerEvent : PubSubEvent<CustomButton> { }
}
