/*
 * Date picker that raises DateChosen with its current Date each time it loses focus, whether or
 * not the date was changed.
 */
using System;
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
    public class ExtendedDatePicker : DatePicker
    {
        public ExtendedDatePicker()
        {
            Unfocused += Handle_Unfocused;
        }

        void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            // Subscribers get only the current date, not the previous one.
            DateChosen?.Invoke(this, new DateChosenEventArgs(Date));
        }

        public class DateChosenEventArgs : EventArgs
        {
            public DateChosenEventArgs(DateTime chosenDate)
            {
                ChosenDate = chosenDate;
            }

            public DateTime ChosenDate { get; }
        }

        public event EventHandler<DateChosenEventArgs> DateChosen;
    }
}
