/*
 * Adapts two delegates to ICommand. CanExecuteChanged subscribers are forwarded to
 * CommandManager.RequerySuggested, so WPF re-queries CanExecute whenever the CommandManager
 * suggests it.
 */
using System;
using System.Windows.Input;

namespace XhtmlToTiff.ViewModel
{
    /// <summary>
    /// A command of two delegates, requeried when CommandManager suggests it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // Both delegates must be non-null; the constructor stores them unchecked and these
            // calls invoke them directly.
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
