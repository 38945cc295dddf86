// Stand-in for Prism's Prism.Services page dialog service and action-sheet buttons (Prism 6.3 shape), written from this app's callers.
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);

        Task DisplayActionSheetAsync(string title, params IActionSheetButton[] buttons);
    }

    public interface IActionSheetButton
    {
        string Text { get; }

        bool IsCancel { get; }

        bool IsDestroy { get; }
    }

    public class ActionSheetButton : IActionSheetButton
    {
        private readonly Action action;

        private ActionSheetButton(string text, Action action, bool isCancel, bool isDestroy)
        {
            Text = text;
            this.action = action;
            IsCancel = isCancel;
            IsDestroy = isDestroy;
        }

        public string Text { get; }

        public bool IsCancel { get; }

        public bool IsDestroy { get; }

        public static IActionSheetButton CreateButton(string text, Action action) => new ActionSheetButton(text, action, false, false);

        public static IActionSheetButton CreateCancelButton(string text, Action action) => new ActionSheetButton(text, action, true, false);

        internal void Press() => action?.Invoke();
    }

    /// <summary>Shows alerts and action sheets on Application.Current.MainPage.</summary>
    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, cancelButton);
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, acceptButton, cancelButton);
        }

        /// <summary>Runs the action of the button whose text the user picked.</summary>
        public async Task DisplayActionSheetAsync(string title, params IActionSheetButton[] buttons)
        {
            // Unlike Prism, which throws an ArgumentException when no non-null button is given,
            // this stub makes no such check: an array holding only nulls still goes on to
            // DisplayActionSheet, and a null array fails here in FirstOrDefault.
            var cancel = buttons.FirstOrDefault(b => b != null && b.IsCancel);
            var destroy = buttons.FirstOrDefault(b => b != null && b.IsDestroy);
            var others = buttons.Where(b => b != null && !b.IsCancel && !b.IsDestroy).Select(b => b.Text).ToArray();
            var pressed = await Application.Current.MainPage.DisplayActionSheet(title, cancel?.Text, destroy?.Text, others);
            (buttons.FirstOrDefault(b => b != null && b.Text == pressed) as ActionSheetButton)?.Press();
        }
    }
}
