/*
 * Adapts two settable delegates to ICommand: Execute ignores its parameter and runs CommandAction,
 * CanExecute is true when no CanExecuteFunc is set, and requery notices come from CommandManager.
 */
using System;
using System.Windows.Input;

namespace MelneTra
{
    public class DelegateCommand : ICommand
    {
        public Action CommandAction { get; set; }
        public Func<bool> CanExecuteFunc { get; set; }

        public void Execute(object parameter)
        {
            CommandAction();
        }

        public bool CanExecute(object parameter)
        {
            return CanExecuteFunc == null || CanExecuteFunc();
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
