/*
 * Wraps delegates as WPF commands: Execute runs the action only when CanExecute allows it, and
 * both classes hand CanExecuteChanged to CommandManager.RequerySuggested, so WPF asks again after
 * input changes or RaiseCanExecuteChanged. The generic form converts the command parameter to T
 * before passing it to either delegate.
 */
using System;
using System.Windows.Input;

namespace Common
{
    /// <summary>A command that runs an action; WPF asks it again whether it can run when the input state changes.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are held by CommandManager.RequerySuggested, so the command keeps no list
            // of its own.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter = null)
        {
            // Without a canExecute delegate, the command can always run.
            return canExecute == null || canExecute();
        }

        public void Execute(object parameter = null)
        {
            // A direct call from code is also checked, so it does nothing while the command cannot
            // run.
            if (CanExecute(parameter))
                execute();
        }

        /// <summary>Makes WPF ask every command again whether it can run.</summary>
        public void RaiseCanExecuteChanged()
        {
            // This requeries every command in the application, not only this one.
            CommandManager.InvalidateRequerySuggested();
        }
    }

    /// <summary>A command that runs an action with the command parameter, cast to T.</summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute(Cast(parameter));
        }

        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        private static T Cast(object parameter)
        {
            // A null parameter becomes default(T), for example 0 for int.
            if (parameter == null) return default(T);
            if (parameter is T typed) return typed;
            // For a nullable T such as int?, conversion targets int, so "5" becomes 5.
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            // Enum values come from a name or numeric text, for example "3".
            if (target.IsEnum) return (T)Enum.Parse(target, parameter.ToString());
            // The invariant culture makes "1.5" convert the same under any locale.
            return (T)Convert.ChangeType(parameter, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
