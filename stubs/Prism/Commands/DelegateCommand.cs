// Stand-in for Prism's Prism.Commands (DelegateCommand, DelegateCommand<T>; Prism 6.3 shape), written from this app's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;
        private readonly HashSet<string> observedProperties = new HashSet<string>();

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged() => OnCanExecuteChanged();

        protected virtual void OnCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null) return;
            if (synchronizationContext != null && synchronizationContext != SynchronizationContext.Current)
                synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
            else
                handler(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);

        void ICommand.Execute(object parameter) => Execute(parameter);

        protected abstract bool CanExecute(object parameter);

        protected abstract void Execute(object parameter);

        /// <summary>
        /// Raises CanExecuteChanged whenever the owner of the property in <c>() => owner.Property</c>
        /// (usually <c>this</c>) raises PropertyChanged for it.
        /// </summary>
        protected internal void ObservesPropertyInternal<T>(Expression<Func<T>> propertyExpression)
        {
            if (!(propertyExpression.Body is MemberExpression member))
                throw new ArgumentException("Expected a property access such as () => this.Property.", nameof(propertyExpression));
            var owner = member.Expression == null ? null : Expression.Lambda<Func<object>>(Expression.Convert(member.Expression, typeof(object))).Compile()();
            if (!(owner is INotifyPropertyChanged notifier))
                throw new ArgumentException("The property's owner does not implement INotifyPropertyChanged.", nameof(propertyExpression));
            var name = member.Member.Name;
            if (!observedProperties.Add(name)) throw new ArgumentException($"{name} is already being observed.");
            notifier.PropertyChanged += (sender, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name) RaiseCanExecuteChanged();
            };
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action executeMethod;
        private Func<bool> canExecuteMethod;

        public DelegateCommand(Action executeMethod) : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute() => executeMethod();

        public bool CanExecute() => canExecuteMethod();

        protected override void Execute(object parameter) => Execute();

        protected override bool CanExecute(object parameter) => CanExecute();

        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            ObservesPropertyInternal(propertyExpression);
            return this;
        }

        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            canExecuteMethod = canExecuteExpression.Compile();
            ObservesPropertyInternal(canExecuteExpression);
            return this;
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> executeMethod;

        /// <summary>
        /// Accepts any T, value types included, and a null parameter runs the action with
        /// default(T) (0 for int); Prism's DelegateCommand&lt;T&gt; constructor throws
        /// InvalidCastException when T is a value type that is not Nullable.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        protected override void Execute(object parameter) => executeMethod(parameter == null ? default(T) : (T)parameter);

        /// <summary>
        /// Always true, because this stub's generic command takes no canExecute delegate, which
        /// Prism's DelegateCommand&lt;T&gt; accepts.
        /// </summary>
        protected override bool CanExecute(object parameter) => true;
    }
}
