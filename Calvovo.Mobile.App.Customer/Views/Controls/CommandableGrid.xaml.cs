/*
 * A Grid that carries a bindable Command and CommandParameter and raises a Tapped event. Assigning
 * a command subscribes to its CanExecuteChanged and copies CanExecute(CommandParameter) into
 * IsEnabled. Replacing the command first unsubscribes the old one in OnPropertyChanging.
 * Handle_Tapped raises Tapped only, and only while the grid is enabled.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class CommandableGrid : Grid
	{
		/// <summary>
		/// Starts with an empty handler, so raising the event with no subscribers does nothing.
		/// </summary>
		public event EventHandler Tapped = (e, a) => { };

		public static readonly BindableProperty CommandProperty =
			BindableProperty.Create(
				nameof(Command),
				typeof(ICommand),
				typeof(CommandableGrid),
				default(ICommand),
				propertyChanged: (bindable, oldValue, newValue) => ((CommandableGrid)bindable).OnCommandChanged());

		public static readonly BindableProperty CommandParameterProperty =
			BindableProperty.Create(
				nameof(CommandParameter),
				typeof(object),
				typeof(CommandableGrid),
				default(object),
				propertyChanged: (bindable, oldvalue, newvalue) => ((CommandableGrid)bindable).CommandCanExecuteChanged(bindable, EventArgs.Empty));

		public CommandableGrid()
		{
			InitializeComponent();
		}

		public ICommand Command
		{
			get
			{
				return (ICommand)GetValue(CommandProperty);
			}

			set
			{
				SetValue(CommandProperty, value);
			}
		}

		public object CommandParameter
		{
			get
			{
				return GetValue(CommandParameterProperty);
			}

			set
			{
				SetValue(CommandParameterProperty, value);
			}
		}

		protected override void OnPropertyChanging(string propertyName = null)
		{
			// Runs before the new value is stored, so Command still returns the outgoing command
			// here. Unsubscribing it stops a replaced command from toggling IsEnabled.
			if (propertyName == CommandProperty.PropertyName)
			{
				var command = Command;
				if (command != null)
				{
					command.CanExecuteChanged -= CommandCanExecuteChanged;
				}
			}

			base.OnPropertyChanging(propertyName);
		}

		protected virtual void CommandCanExecuteChanged(object sender, EventArgs eventArgs)
		{
			var command = Command;
			if (command != null)
			{
				// A null command leaves IsEnabled at its last value.
				IsEnabled = command.CanExecute(CommandParameter);
			}
		}

		protected virtual void Handle_Tapped(object sender, EventArgs e)
		{
			if (IsEnabled == true)
			{
				// Queues the handlers on the UI thread rather than running them inline.
				Device.BeginInvokeOnMainThread(() =>
				{
					Tapped?.Invoke(sender, e);
				});
			}
		}

		protected virtual void OnCommandChanged()
		{
			if (Command != null)
			{
				Command.CanExecuteChanged += CommandCanExecuteChanged;
				// Sets IsEnabled straight away instead of waiting for the command's first
				// CanExecuteChanged.
				CommandCanExecuteChanged(this, EventArgs.Empty);
			}
		}
	}
}
