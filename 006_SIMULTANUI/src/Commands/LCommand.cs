using System;
using System.Windows.Input;

namespace SIMULTAN.UI
{
    /// <summary>
    /// A command that runs a delegate. Whether it can run is asked from a second, optional delegate.
    /// <see cref="CanExecuteChanged"/> is raised whenever WPF requeries its commands and when
    /// <see cref="RaiseExecuteChanged"/> is called.
    /// </summary>
    public class LCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        /// <summary>
        /// Raised when the result of <see cref="CanExecute(object)"/> may have changed
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
                this.canExecuteChanged += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
                this.canExecuteChanged -= value;
            }
        }
        private event EventHandler canExecuteChanged;

        /// <summary>
        /// Creates a new command
        /// </summary>
        /// <param name="execute">The action that runs when the command is executed. Receives the command parameter</param>
        /// <param name="canExecute">Decides whether the command can run. When null, the command can always run</param>
        public LCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute(parameter);
        }

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            this.execute(parameter);
        }

        /// <summary>
        /// Raises <see cref="CanExecuteChanged"/>, so that bound controls ask <see cref="CanExecute(object)"/> again
        /// </summary>
        public void RaiseExecuteChanged()
        {
            this.canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
