using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Wrapper for a group of <see cref="ICommand"/>s. The <see cref="CanExecute(object)"/> 
    /// and <see cref="Execute(object)"/> functions are performed to all children of this group.
    /// </summary>
    public class GroupingCommand : ICommand, IDisposable
    {
        private List<ICommand> commands;

        /// <summary>
        /// Creates a new <see cref="GroupingCommand"/>
        /// </summary>
        /// <param name="commands">The <see cref="ICommand"/>s to group</param>
        public GroupingCommand(IEnumerable<ICommand> commands)
        {
            // Copied, so later changes to the source sequence do not affect the group.
            this.commands = commands.ToList();
            // The children hold references to this group through these handlers until Dispose
            // removes them.
            this.commands.ForEach(x => x.CanExecuteChanged += Command_CanExecuteChanged);
        }

        private void Command_CanExecuteChanged(object sender, EventArgs e)
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        #region ICommand

        /// <inheritdoc/>
        public event EventHandler CanExecuteChanged;

        /// <inheritdoc/>
        public bool CanExecute(object parameter)
        {
            // True for an empty group; a single child that cannot execute disables the whole
            // group.
            return commands.All(x => x.CanExecute(parameter));
        }

        /// <inheritdoc/>
        public void Execute(object parameter)
        {
            // Children run in the given order; if one throws, the ones after it are not executed.
            commands.ForEach(x => x.Execute(parameter));
        }
        #endregion

        #region Disposing
        /// <summary>
        /// Indicates whether this instance is already disposed
        /// </summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Clean up the event registrations
        /// </summary>
        public void Dispose()
        {
            if (!this.IsDisposed)
            {
                this.commands.ForEach(x => x.CanExecuteChanged -= Command_CanExecuteChanged);
                IsDisposed = true;
            }
        }
        #endregion
    }
}
