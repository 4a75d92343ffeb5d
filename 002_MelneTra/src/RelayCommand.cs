/*
 * Wraps a required execute delegate and an optional predicate as an ICommand and passes the
 * command parameter to both. WPF asks CanExecute again whenever CommandManager raises
 * RequerySuggested.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace MelneTra
{
    public class RelayCommand : ICommand
    {

        #region Construct

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // A null execute is rejected here, so Execute can call _execute without a check.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion // Constructors

        #region Members

        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        [DebuggerStepThrough]
        public bool CanExecute(object parameters)
        {
            // With no predicate the command is always enabled, whatever the parameter.
            return _canExecute == null ? true : _canExecute(parameters);
        }

        public event EventHandler CanExecuteChanged
        {
            // Requery: a prefer method than CommandManager.InvalidateRequerySuggested
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameters)
        {
            _execute(parameters);
        }

        #endregion // Members

    }
}
