using System;
using System.Windows.Input;

namespace SIMULTAN.UI
{
    /// <summary>
    /// A command that is created once and shared by all items of a type (for example all rows of a tree),
    /// instead of one command per item. The item the command acts on is the command parameter.
    /// Parameters of another type can neither execute the command nor run it.
    /// </summary>
    /// <typeparam name="T">The type of the items the command acts on</typeparam>
    public class OptimizedMenuCommand<T> : ICommand where T : class
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        /// <summary>
        /// Raised whenever WPF requeries its commands and when <see cref="RaiseExecuteChanged"/> is called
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
        /// <param name="execute">The action that runs for the item given as command parameter</param>
        /// <param name="canExecute">Decides whether the command can run for an item. When null, it can run for every item</param>
        public OptimizedMenuCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            if (parameter is T item)
                return this.canExecute == null || this.canExecute(item);
            return false;
        }

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            if (parameter is T item)
                this.execute(item);
        }

        /// <summary>
        /// Raises <see cref="CanExecuteChanged"/>, so that all controls bound to the command ask
        /// <see cref="CanExecute(object)"/> again
        /// </summary>
        public void RaiseExecuteChanged()
        {
            this.canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Marks items whose menu commands are shared <see cref="OptimizedMenuCommand{T}"/>s. Menus of these items
    /// pass the item itself as command parameter
    /// </summary>
    public interface IOptimizedMenuCommandParameter
    {
    }
}
