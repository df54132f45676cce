/*
 * ICommand that runs a supplied delegate, reports executability through an optional predicate and
 * carries an optional Key in GestureKey.
 */
using System;
using System.Windows.Input;

namespace Syrovio.Tools.Mvvm
{
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// Forwards subscriptions to CommandManager.RequerySuggested, so WPF decides when bound
        /// controls re-query CanExecute; this class never raises it itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public Key GestureKey { get; set; }

        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null, Key? key = null)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this.execute = execute;
            this.canExecute = canExecute;

            // Without a key, GestureKey keeps its default, Key.None.
            if(key.HasValue)
            {
                GestureKey = key.Value;
            }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
