// Stand-in for the maker's application framework: view-model base, commands and the debounce
// and throttle helpers.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;

namespace ZallavoFramework.Core.Common
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}

namespace ZallavoFramework.Core.Common.Command
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> execute;

        public DelegateCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }

    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Re-queried whenever WPF suggests it (after input, focus changes and the like), as WPF's
        /// own commands are.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public void Execute(object parameter) => execute(parameter);
    }
}

namespace ZallavoFramework.Core.Tools
{
    /// <summary>
    /// Runs the last action given once no other came for the interval (milliseconds).
    /// </summary>
    public class DebounceDispatcher
    {
        private readonly int interval;
        private Timer timer;

        public DebounceDispatcher(int interval)
        {
            this.interval = interval;
        }

        public void Debounce(Action action)
        {
            var next = new Timer(_ => action(), null, Timeout.Infinite, Timeout.Infinite);
            Interlocked.Exchange(ref timer, next)?.Dispose();
            next.Change(interval, Timeout.Infinite);
        }
    }

    /// <summary>
    /// Runs an action at once, and drops those given again within the interval (milliseconds).
    /// </summary>
    public class ThrottleDispatcher
    {
        private readonly int interval;
        private DateTime last = DateTime.MinValue;

        public ThrottleDispatcher(int interval)
        {
            this.interval = interval;
        }

        public void Throttle(Action action)
        {
            var now = DateTime.Now;
            if ((now - last).TotalMilliseconds < interval) return;
            last = now;
            action();
        }
    }
}
