using System;
using System.Windows.Input;

namespace Syrovio.Tools.Mvvm
{
    /// <summary>
    /// ICommand over delegates. With no predicate the command is always executable.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="Execute">The execute.</param>
        public DelegateCommand(Action<object> Execute)
          : this(Execute, null)
        {            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="Execute">The execute.</param>
        /// <param name="CanExecute">The can execute.</param>
        /// <exception cref="System.ArgumentNullException">Execute</exception>
        public DelegateCommand(Action<object> Execute, Predicate<object> CanExecute)
        {
            // Rejecting null here lets Execute call the delegate without a check.
            if (Execute == null)
                throw new ArgumentNullException("Execute");

            execute = Execute;
            canExecute = CanExecute;
        }

        #region ICommand Members

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <param name="Parameter">The parameter.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object Parameter)
        {
            return canExecute == null ? true : canExecute(Parameter);
        }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Handlers go to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its
            // own input events and there is no way to raise the event by hand. CommandManager
            // holds handlers weakly, so subscribers must keep their own reference.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Executes the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void Execute(object parameter)
        {
            execute(parameter);
        }

        #endregion
    }
}
